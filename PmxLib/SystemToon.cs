using System;
using System.Collections.Generic;

namespace PmxLib
{
    /// <summary>
    /// The ten shared toon textures toon01.bmp to toon10.bmp (index 0 to 9), and the toon table
    /// of the old format built from a material list.
    /// </summary>
    internal class SystemToon
    {
        public const int ToonCount = 10;

        public class ToonInfo
        {
            /// <summary>
            /// The ten toon names of the old format's table.
            /// </summary>
            public string[] ToonNames;
            /// <summary>
            /// Toon table index per material.
            /// </summary>
            public int[] MaterialToon;
            /// <summary>
            /// True when the materials use more distinct toons than the table holds, so some
            /// were left out.
            /// </summary>
            public bool IsRejection;
        }

        public static string GetToonName(int n)
        {
            return "toon" + (n + 1).ToString("00") + ".bmp";
        }

        /// <summary>
        /// 0 to 9 for a shared toon name, -1 for any other name.
        /// </summary>
        public static int GetToonIndex(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return -1;
            }
            for (int i = 0; i < ToonCount; i++)
            {
                if (string.Compare(name, GetToonName(i), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        public static bool IsSystemToon(string name)
        {
            return GetToonIndex(name) >= 0;
        }

        /// <summary>
        /// The old format keeps ten toon names. Shared toons keep their own slot; other toon
        /// textures take the slots of shared toons that no material uses, in order of first use.
        /// A material without toon gets -1 (0xFF in the file).
        /// </summary>
        public ToonInfo GetToonInfo(List<PmxMaterial> materials)
        {
            ToonInfo info = new ToonInfo();
            info.ToonNames = new string[ToonCount];
            info.MaterialToon = new int[materials.Count];
            info.IsRejection = false;

            bool[] used = new bool[ToonCount];
            for (int i = 0; i < ToonCount; i++)
            {
                info.ToonNames[i] = GetToonName(i);
            }
            for (int i = 0; i < materials.Count; i++)
            {
                int ix = GetToonIndex(materials[i].Toon);
                if (ix >= 0)
                {
                    used[ix] = true;
                }
            }

            var table = new Dictionary<string, int>();
            for (int i = 0; i < materials.Count; i++)
            {
                string toon = materials[i].Toon;
                int ix = GetToonIndex(toon);
                if (ix < 0 && !string.IsNullOrEmpty(toon))
                {
                    if (table.ContainsKey(toon))
                    {
                        ix = table[toon];
                    }
                    else
                    {
                        ix = Array.IndexOf(used, false);
                        if (ix >= 0)
                        {
                            used[ix] = true;
                            info.ToonNames[ix] = toon;
                            table.Add(toon, ix);
                        }
                        else
                        {
                            info.IsRejection = true;
                        }
                    }
                }
                info.MaterialToon[i] = ix;
            }
            return info;
        }
    }
}
