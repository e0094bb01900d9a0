/*
 * Lists the assemblies found in the global assembly cache folders. CheckAssembly must run first:
 * it collects the .dll paths from the GAC, GAC_MSIL and GAC_32 folders (or Mono's single gac
 * folder) into three arrays and drops DirectX paths. EnumAssemblies then loads each path with a
 * per-file progress callback, keeps one entry per assembly full name and stores the result, sorted
 * by short name, in AssemblyData.
 */
namespace PESystemPlugin.CSScript {
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime;

    /// <summary>
    /// GACより一覧を取得する
    /// </summary>
    internal class GACEnumHelper {

        ///====================================================================
        /// <summary>Gac 情報を格納しています</summary>
        /// <history>
        /// <para>(0.0.1.0) 2010/10/02 Create</para>
        /// </history>
        ///====================================================================
        public struct GACDataType {
            /// <summary>
            /// Marks which GAC folder an entry came from; SetGacData stamps it from the folder
            /// being scanned.
            /// </summary>
            public enum CultureType {
                GAC,
                GAC_MSIL,
                GAC_32
            }
            public CultureType Culture;
            public string Location;
            public string DllName;
            public string FullName;
            public string Name;
            public Version Version;

            /// <summary>
            /// Converting an entry to text yields only the short assembly name, without version or
            /// culture.
            /// </summary>
            public override string ToString() {
                return this.Name;
            }
        }

        public GACDataType[] AssemblyData;

        private string[] m_gacFiles;
        private string[] m_gac32Files;
        private string[] m_gacMsilFiles;

        public int AssemblyCount {
            get {
                // Counts the file paths collected by CheckAssembly, not assemblies that loaded; it
                // stays 0 until all three arrays are set.
                if (m_gacFiles == null || m_gac32Files == null || m_gacMsilFiles == null) return 0;
                return m_gacFiles.Length + m_gac32Files.Length + m_gacMsilFiles.Length;
            }
        }

        /// <summary>
        /// アセンブリを読み込む前にこちらを呼び出してください.
        /// </summary>
        public int CheckAssembly() {
            // On Windows the three cache folders sit under %SystemRoot%\assembly.
            string win = Environment.ExpandEnvironmentVariables("%SystemRoot%") + @"\assembly";

            string gacDir = win + @"\GAC";
            string gac32Dir = win + @"\GAC_32";
            string gacMsilDir = win + @"\GAC_MSIL";

            // Mono keeps one GAC, <prefix>/lib/mono/gac, beside the profile folder holding
            // mscorlib (<prefix>/lib/mono/4.5); it has no GAC_32 or GAC_MSIL.
            bool mono = Type.GetType("Mono.Runtime") != null;
            if (mono) {
                gacDir = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(typeof(object).Assembly.Location)), "gac");
            }
            // Searching all subfolders reaches the dlls nested in the cache's name and version
            // folders; a missing folder makes GetFiles throw out of this method.
            string[] gacFiles = Directory.GetFiles(gacDir, "*.dll", SearchOption.AllDirectories);
            // Empty arrays on Mono keep the counts and the later loop working without GAC_32 or
            // GAC_MSIL.
            this.m_gac32Files = mono ? new string[0] : Directory.GetFiles(gac32Dir, "*.dll", SearchOption.AllDirectories);
            this.m_gacMsilFiles = mono ? new string[0] : Directory.GetFiles(gacMsilDir, "*.dll", SearchOption.AllDirectories);

            //DirectXは除外
            List<string> gacList = new List<string>(gacFiles.Length);
            string dx = "Microsoft.DirectX";
            for (int i = 0; i < gacFiles.Length; i++) {
                // The match is a substring test on the whole path, so any path containing the text
                // is dropped.
                if (gacFiles[i].Contains(dx)) continue;
                gacList.Add(gacFiles[i]);
            }
            this.m_gacFiles = gacList.ToArray();

            return this.m_gacFiles.Length +
                this.m_gac32Files.Length + this.m_gacMsilFiles.Length;
        }

        /// <summary>
        /// アセンブリを読み込みを行います.
        /// </summary>
        /// <param name="loopProc">1ループ毎に呼ばれるメソッド(プログレスバー用)</param>
        public List<GACDataType> EnumAssemblies(Action<int> loopProc) {
            // Returns null when CheckAssembly has not completed, since m_gacFiles is assigned only
            // at its end.
            if (m_gacFiles == null || m_gac32Files == null || m_gacMsilFiles == null) return null;

            List<GACDataType> gacList = new List<GACDataType>();
            Dictionary<string, int> nameTable = new Dictionary<string, int>();

            // Order matters: with duplicates removed by full name, an assembly found in both
            // GAC_MSIL and GAC_32 keeps its GAC_MSIL entry.
            SetGacData(this.m_gacFiles, GACDataType.CultureType.GAC, gacList, nameTable, loopProc);
            SetGacData(this.m_gacMsilFiles, GACDataType.CultureType.GAC_MSIL, gacList, nameTable, loopProc);
            SetGacData(this.m_gac32Files, GACDataType.CultureType.GAC_32, gacList, nameTable, loopProc);

            // Sorting happens after all three folders, so list order is by short name, not by
            // folder.
            gacList.Sort((a, b) => { return string.Compare(a.Name, b.Name); });
            AssemblyData = gacList.ToArray();

            return gacList;
        }

        private void SetGacData(
            string[] files,
            GACDataType.CultureType cul,
            List<GACDataType> gacList,
            Dictionary<string, int> nameTable,
            Action<int> loopProc) {
            int count = files.Length;
            for (int i = 0; i < count; i++) {
                string filepath = files[i];
                if (loopProc != null) {
                    // The index restarts at 0 for each folder array, e.g. 3 GAC files then 2 MSIL
                    // files report 0,1,2,0,1; it is reported before loading, so files that fail
                    // still advance progress.
                    loopProc(i);
                }

                // A file that cannot be loaded adds no entry and the loop goes on with the next
                // path.
                try {
                    Assembly a = Assembly.LoadFrom(filepath);
                    GACDataType g = new GACDataType();
                    g.Culture = cul;
                    g.Location = a.Location;
                    g.DllName = Path.GetFileName(a.Location);
                    g.FullName = a.FullName;
                    g.Name = a.GetName().Name;
                    g.Version = (Version)a.GetName().Version.Clone();

                    // Full name includes version, culture and public key token, so different
                    // versions of one name are all kept.
                    if (!nameTable.ContainsKey(g.FullName)) {
                        gacList.Add(g);
                        nameTable.Add(g.FullName, gacList.Count - 1);
                    }

                    a = null;
                }
                catch (Exception) {
                }
            }
        }
    }
}
