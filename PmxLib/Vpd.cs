using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// A .vpd pose file (text, Shift_JIS on disk):
    /// "Vocaloid Pose Data file", the model file name ("name.osm;"), the bone count, then
    /// BoneN{name / x,y,z; / x,y,z,w; } blocks and MorphN{name / weight; } blocks.
    /// "//" starts a comment that runs to the end of the line.
    /// </summary>
    class Vpd
    {
        public const string HeaderText = "Vocaloid Pose Data file";
        private const string ModelFileExt = ".osm";

        public class PoseData
        {
            public string BoneName;
            public Quaternion Rotation;
            public Vector3 Translation;

            public PoseData(string boneName, Quaternion rot, Vector3 trans)
            {
                BoneName = boneName;
                Rotation = rot;
                Translation = trans;
            }
        }

        public class MorphData
        {
            public string MorphName;
            public float Value;

            public MorphData(string morphName, float value)
            {
                MorphName = morphName;
                Value = value;
            }
        }

        public string ModelName = "";
        public List<PoseData> PoseList = new List<PoseData>();
        public List<MorphData> MorphList = new List<MorphData>();

        public Vpd()
        {
        }

        /// <summary>
        /// True when the first line of the text is the VPD header.
        /// </summary>
        public static bool IsVpdText(string text)
        {
            if (text == null) return false;
            string[] lines = SplitLines(text);
            // Comments and blank lines are stripped first, so a header with trailing spaces or a
            // "//" comment still matches.
            return (lines.Length > 0 && lines[0] == HeaderText);
        }

        /// <summary>
        /// Comments removed, each line trimmed, empty lines dropped.
        /// </summary>
        private static string[] SplitLines(string text)
        {
            List<string> list = new List<string>();
            string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string s = lines[i];
                // Everything from the first "//" is dropped, even inside a bone or morph name.
                int c = s.IndexOf("//");
                if (c >= 0)
                {
                    s = s.Substring(0, c);
                }
                s = s.Trim();
                if (s.Length > 0)
                {
                    list.Add(s);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// 数値の並び "a,b,c;" を読む
        /// </summary>
        private static float[] ParseValues(string line, int count)
        {
            // All trailing ';' go, then the count must match exactly: "1, 2, 3;" with count 3
            // gives {1, 2, 3}; any other count throws.
            string s = line.TrimEnd(';').Trim();
            string[] v = s.Split(',');
            if (v.Length != count)
            {
                throw new FormatException(line);
            }
            float[] ret = new float[count];
            for (int i = 0; i < count; i++)
            {
                // Invariant culture: the decimal point is always '.', whatever the system locale.
                ret[i] = float.Parse(v[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            return ret;
        }

        /// <summary>
        /// Replaces the contents with the pose in the text. Returns false (contents cleared) when
        /// the text is not a VPD or a block is broken.
        /// </summary>
        public bool FromText(string text)
        {
            // Cleared first so that every false return leaves the object empty.
            ModelName = "";
            PoseList.Clear();
            MorphList.Clear();
            if (!IsVpdText(text))
            {
                return false;
            }
            try
            {
                string[] lines = SplitLines(text);
                // Index 0 holds the header, already checked by IsVpdText.
                int i = 1;
                // モデルファイル名
                if (i < lines.Length && !lines[i].Contains("{"))
                {
                    string name = lines[i].TrimEnd(';').Trim();
                    if (name.EndsWith(ModelFileExt, StringComparison.OrdinalIgnoreCase))
                    {
                        name = name.Substring(0, name.Length - ModelFileExt.Length);
                    }
                    ModelName = name;
                    i++;
                }
                // ボーン数(ブロックの数から数えるので読み飛ばす)
                if (i < lines.Length && !lines[i].Contains("{"))
                {
                    i++;
                }
                while (i < lines.Length)
                {
                    // A block opens with "Kind{name"; the kind only needs to start with "Bone" or
                    // "Morph", its number is not checked, and blocks keep file order.
                    string line = lines[i++];
                    int b = line.IndexOf('{');
                    if (b < 0)
                    {
                        throw new FormatException(line);
                    }
                    string kind = line.Substring(0, b);
                    string name = line.Substring(b + 1).Trim();
                    if (kind.StartsWith("Bone"))
                    {
                        // Translation comes before rotation, read as x,y,z,w. Running out of lines
                        // throws, caught below.
                        float[] t = ParseValues(lines[i++], 3);
                        float[] q = ParseValues(lines[i++], 4);
                        PoseList.Add(new PoseData(name, new Quaternion(q[0], q[1], q[2], q[3]), new Vector3(t[0], t[1], t[2])));
                    }
                    else if (kind.StartsWith("Morph"))
                    {
                        float[] w = ParseValues(lines[i++], 1);
                        MorphList.Add(new MorphData(name, w[0]));
                    }
                    else
                    {
                        throw new FormatException(line);
                    }
                    // The closing '}' must be a line of its own.
                    if (i >= lines.Length || lines[i] != "}")
                    {
                        throw new FormatException(name);
                    }
                    i++;
                }
            }
            catch (Exception)
            {
                // Any exception, including a bad number or running out of lines, discards
                // everything read so far.
                ModelName = "";
                PoseList.Clear();
                MorphList.Clear();
                return false;
            }
            return true;
        }

        /// <summary>
        /// VPDテキスト
        /// </summary>
        public override string ToString()
        {
            // Output uses '.' and six decimals, so 0.1234567 is written as 0.123457 and reads back
            // at that precision.
            CultureInfo ci = CultureInfo.InvariantCulture;
            StringBuilder sb = new StringBuilder();
            sb.Append(HeaderText + "\r\n");
            sb.Append("\r\n");
            sb.Append(ModelName + ModelFileExt + ";\t\t// 親ファイル名\r\n");
            // Only bones are counted; FromText skips this number.
            sb.Append(PoseList.Count.ToString(ci) + ";\t\t\t\t// 総ポーズボーン数\r\n");
            sb.Append("\r\n");
            for (int i = 0; i < PoseList.Count; i++)
            {
                PoseData p = PoseList[i];
                // Blocks are renumbered from 0 in list order.
                sb.Append("Bone" + i.ToString(ci) + "{" + p.BoneName + "\r\n");
                sb.Append(string.Format(ci, "  {0:0.000000},{1:0.000000},{2:0.000000};\t\t\t\t// trans x,y,z\r\n",
                    p.Translation.X, p.Translation.Y, p.Translation.Z));
                sb.Append(string.Format(ci, "  {0:0.000000},{1:0.000000},{2:0.000000},{3:0.000000};\t\t// Quaternion x,y,z,w\r\n",
                    p.Rotation.X, p.Rotation.Y, p.Rotation.Z, p.Rotation.W));
                sb.Append("}\r\n");
                sb.Append("\r\n");
            }
            for (int i = 0; i < MorphList.Count; i++)
            {
                MorphData m = MorphList[i];
                sb.Append("Morph" + i.ToString(ci) + "{" + m.MorphName + "\r\n");
                sb.Append(string.Format(ci, "  {0:0.000000};\t\t\t\t// weight\r\n", m.Value));
                sb.Append("}\r\n");
                sb.Append("\r\n");
            }
            return sb.ToString();
        }
    }
}
