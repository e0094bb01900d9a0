namespace PmxLib
{
    // VMX記述子/キーをXML化する際の名前空間.
    internal static class XmlV
    {
        /// <summary>
        /// Namespace URIs are compared as exact strings, so any change alters every element name.
        /// </summary>
        public const string MainNamespace = "urn:PmxLib:Vmx";
    }
}
