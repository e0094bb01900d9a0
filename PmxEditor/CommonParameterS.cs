/*
 * Holds a process-wide toon path setting, which starts as an empty string.
 */
namespace PmxEditor
{
    internal static class CommonParameterS
    {
        // Toon
        public static string ToonPath { get; set; }

        static CommonParameterS()
        {
            ToonPath = "";
        }
    }
}
