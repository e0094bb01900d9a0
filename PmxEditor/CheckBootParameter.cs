/*
 * Reads startup settings. Command-line arguments are scanned for a model file (.pmd or .pmx), a
 * motion file (.vmd) and switch words starting with '-' or '/'. The switches are then checked for
 * the effect-compile option. GetToonPath reads a settings file and returns its first non-comment
 * line as a path, made absolute against the application folder.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace PmxEditor
{
    class DeviceInitializeParameter
    {
        /// <summary>
        /// Set to true by a -fxc or /fxc switch, and false otherwise.
        /// </summary>
        public bool EffectCompile;
    }

    static class CheckBootParameter
    {
        /// <summary>
        /// コマンドラインの引数を取得して判断する。
        /// </summary>
        public static DeviceInitializeParameter GetBootParameter(ref string bootModelFile, ref string boolVmdFile)
        {
            // GetCommandLineArgs puts the program path first. Its extension is neither a model nor
            // a motion type, so it never fills either output.
            string[] args = System.Environment.GetCommandLineArgs();
            return GetBootParameter(args, ref bootModelFile, ref boolVmdFile);
        }

        /// <summary>
        /// 指定した引数を解析。
        /// </summary>
        public static DeviceInitializeParameter GetBootParameter(string[] args, ref string bootModelFile, ref string bootVmdFile)
        {
            DeviceInitializeParameter ip = new DeviceInitializeParameter();
            // The model output is always reset to an empty string. The motion output keeps its
            // incoming value unless a .vmd argument is found.
            bootModelFile = "";

            if (args.Length > 0)
            {
                int length = args.Length;
                List<string> parameterList = new List<string>();
                for (int i = 0; i < length; i++)
                {
                    string path = args[i].Trim();
                    // The extension is lower-cased, so ".PMX" and ".pmx" match alike. When several
                    // model or motion files are given, the last one of each kind wins.
                    string ext = Path.GetExtension(path).ToLower();
                    if (string.IsNullOrEmpty(ext) == false)
                    {
                        if (ext == ".pmd" || ext == ".pmx")
                        {
                            bootModelFile = path;
                        }
                        // VMD
                        if (ext == ".vmd")
                        {
                            bootVmdFile = path;
                        }
                    }

                    if (string.IsNullOrEmpty(path) == false)
                    {
                        char c = path[0];
                        // Any argument starting with '-' or '/' is kept as a switch. This runs
                        // independently of the extension check, so one argument can count as both.
                        if (c == '-' || c == '/')
                        {
                            parameterList.Add(path);
                        }
                    } 
                }

                // パラメーター文字列列挙
                if (parameterList.Count > 0)
                {
                    // With no switches, CheckParameterString is not called and EffectCompile keeps
                    // its default of false.
                    CheckParameterString(parameterList.ToArray(), ref ip);
                }
            }
            return ip;
        }

        private static void CheckParameterString(string[] args, ref DeviceInitializeParameter ip)
        {
            ip.EffectCompile = false;
            if (args != null && args.Length > 0)
            {
                // パラメーター文字列列挙
                for (int i = 0, l = args.Length; i < l; i++)
                {
                    string word = args[i].Trim().ToLower();
                    // Matching is case-insensitive after trimming, so "-FXC" and "/Fxc" also turn
                    // compilation on. Unknown switches are ignored.
                    if (word == "-fxc" || word == "/fxc")
                    {
                        ip.EffectCompile = true;
                    }
                }
            }
        }

        /// <summary>
        /// トゥーンテクスチャを取得。
        /// </summary>
        public static string GetToonPath()
        {
            string path = CommonDataPath.ToonPath;
            string toonPath = ""; 
            if (File.Exists(path))
            {
                // The file is decoded as Shift_JIS.
                string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("shift_jis"));
                for (int i = 0, l = lines.Length; i < l; i++)
                {
                    string pp = lines[i].Trim();
                    // コメント
                    if (pp.Length > 0 && pp[0] != ';')
                    {
                        // The first trimmed, non-empty line that does not start with ';' is the
                        // result. Later lines are never read.
                        toonPath = pp;
                        break;
                    }
                }
            }

            if (toonPath != "")
            {
                // A relative entry is joined to the application's startup folder with a backslash.
                // For example, "toon\a.bmp" becomes "<startup folder>\toon\a.bmp". An empty result
                // stays empty.
                if (Path.IsPathRooted(toonPath) == false)
                {
                    toonPath = Application.StartupPath + "\\" + toonPath;
                }
            }

            return toonPath;
        }
    }
}
