namespace PmxLib
{
    /// <summary>
    /// One triangle as vertex references, for the per-material face lists.
    /// </summary>
    internal class PmxFace
    {
        public PmxVertex V0 { get; set; }
        public PmxVertex V1 { get; set; }
        public PmxVertex V2 { get; set; }

        public PmxFace()
        {
        }

        public PmxFace(PmxVertex v0, PmxVertex v1, PmxVertex v2)
        {
            this.V0 = v0;
            this.V1 = v1;
            this.V2 = v2;
        }
    }
}
