/*
 * Loads per-bone rotation limits from a Shift_JIS text file into a table keyed by bone name. Each
 * data line is split on commas into a name and six numbers. The numbers are stored as low and high
 * vectors after passing through D2R.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using SlimDX;
using PEPlugin.SDX;

namespace PmxEditor
{
    internal static class PmxIKAngleLimit
    {
        /// <summary>
        /// Keeps its contents between loads, except that a successful file read clears it first.
        /// </summary>
        public static Dictionary<string, LimitAngle> AngleTable { get; private set; }

        static PmxIKAngleLimit()
        {
            AngleTable = new Dictionary<string, LimitAngle>();
        }

        public static void LoadFromFile(string path)
        {
            try
            {
                // A missing file returns before the clear, so any previously loaded limits stay in
                // place.
                if (!File.Exists(path))
                {
                    return;
                }
                string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("shift_jis"));

                AngleTable.Clear();
                for (int i = 0, l = lines.Length; i < l; i++)
                {
                    string line = lines[i];
                    // Empty lines and lines whose first character is ';' are skipped. Unlike the
                    // toon file, lines are not trimmed, so a leading space stops a line from being
                    // treated as a comment.
                    if (line.Length > 0 && line[0] != ';')
                    {
                        string[] args = line.Split(',');
                        // A line needs exactly seven fields. Field order is name, low X, high X,
                        // low Y, high Y, low Z, high Z. For example, "Arm,-90,90,0,0,-45,45" gives
                        // Low (-90, 0, -45) and High (90, 0, 45) before D2R.
                        if (args.Length != 7)
                        {
                            continue;
                        }
                        string bonename = args[0];
                        // The first line for a bone name wins, and later duplicates are ignored.
                        if (AngleTable.ContainsKey(bonename))
                        {
                            continue;
                        }
                        LimitAngle angle;
                        angle.Low = new Vector3();
                        angle.High = new Vector3();
                        // A value that fails to parse leaves its component at 0, because TryParse
                        // writes 0 on failure. Parsing uses the invariant culture, so the decimal
                        // separator is always '.'.
                        float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out angle.Low.X);
                        float.TryParse(args[2], NumberStyles.Float, CultureInfo.InvariantCulture, out angle.High.X);
                        float.TryParse(args[3], NumberStyles.Float, CultureInfo.InvariantCulture, out angle.Low.Y);
                        float.TryParse(args[4], NumberStyles.Float, CultureInfo.InvariantCulture, out angle.High.Y);
                        float.TryParse(args[5], NumberStyles.Float, CultureInfo.InvariantCulture, out angle.Low.Z);
                        float.TryParse(args[6], NumberStyles.Float, CultureInfo.InvariantCulture, out angle.High.Z);

                        // Low and High are kept per axis as read. Nothing here checks that Low is
                        // at most High.
                        angle.Low = angle.Low.D2R();
                        angle.High = angle.High.D2R();

                        AngleTable.Add(bonename, angle);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Per-axis lower and upper limits for one bone, in the form produced by D2R.
        /// </summary>
        public struct LimitAngle
        {
            public Vector3 Low;
            public Vector3 High;
        }
    }
}
