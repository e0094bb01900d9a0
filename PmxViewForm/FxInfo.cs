/*
 * Holds effect-file settings, an FX path plus enable, default, watch and edge-draw flags, and
 * reads or writes them to a file through SerializeHelper, with the caller passing the path each
 * time.
 */
using System;
using CommonLib.Serialize;


namespace PmxViewForm
{
    [Serializable]
    public class FxInfo
    {
        public bool Enable { get; set; }
        public bool IsDefault { get; set; }
        public bool WatchFx { get; set; }
        public bool EdgeDraw { get; set; }
        public string FxPath { get; set; }

        public static FxInfo Load(string path)
        {
            return SerializeHelper.DeSerialize<FxInfo>(path);
        }

        public static void Save(string path, FxInfo info)
        {
            SerializeHelper.Serialize<FxInfo>(path, info);
        }
    }
}
