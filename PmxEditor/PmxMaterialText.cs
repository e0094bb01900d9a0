/*
 * Converts a PMX material to and from a line-based text block. The block starts with a
 * [PMX_MATERIAL_TEXT] header line and has one tagged line per property, with numbers in the
 * invariant culture and paths and memo in double quotes. ToText(PmxMaterial) emits the lines in a
 * fixed order through ToText(MaterialType, ...). FromText checks the header with IsMaterialText,
 * then runs a separate regex for each tag over the whole block. Because each tag is matched on its
 * own, tag order on input does not matter, and a missing tag leaves that property of the material
 * as it was.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PmxLib;
using SlimDX;

namespace PmxEditor
{
    internal static class PmxMaterialText
    {
        /// <summary>
        /// Tag strings are both the text written out and, once escaped by ToMatchText, the regex
        /// anchors used by FromText, so changing one changes both formats.
        /// </summary>
        private const string Header = "[PMX_MATERIAL_TEXT]";
        private const string Name = "[Name]";
        private const string NameE = "[NameE]";
        private const string Diffuse = "[Diffuse]";
        private const string Specular = "[Specular]";
        private const string Ambient = "[Ambient]";
        private const string Mode = "[Mode]";
        private const string Edge = "[Edge]";
        private const string Texture = "[Texture]";
        private const string Sphere = "[Sphere]";
        private const string Toon = "[Toon]";
        private const string Memo = "[Memo]";

        #region tool method
        //色要素を文字として転送 (RGB)
        private static string ToText(Color3 col)
        {
            // Writes floats in the invariant culture so the decimal separator never clashes with
            // the field separators.
            return string.Join(",", new float[] { col.Red, col.Green, col.Blue }.Select(v => v.ToString(CultureInfo.InvariantCulture)));
        }

        //色要素を文字として転送 (RGBA)
        private static string ToText(Color4 col)
        {
            // Order is red, green, blue, alpha, which ToCol4 reads back from the same positions.
            return string.Join(",", new float[] { col.Red, col.Green, col.Blue, col.Alpha }.Select(v => v.ToString(CultureInfo.InvariantCulture)));
        }

        //文字列から色要素へ (RGB)
        private static Color3 ToCol3(string s)
        {
            // A component that fails to parse becomes 0, because TryParse writes 0 to its out
            // field on failure.
            Color3 col = new Color3(0, 0, 0);
            string[] vs = s.Split(',');
            // With fewer than three comma-separated values, indexing vs throws and the catch keeps
            // the components already read; e.g. "0.2,0.4" gives (0.2, 0.4, 0).
            try
            {
                float.TryParse(vs[0], NumberStyles.Float, CultureInfo.InvariantCulture, out col.Red);
                float.TryParse(vs[1], NumberStyles.Float, CultureInfo.InvariantCulture, out col.Green);
                float.TryParse(vs[2], NumberStyles.Float, CultureInfo.InvariantCulture, out col.Blue);
            }
            catch
            {
                ;
            }
            return col;
        }

        //文字列から色要素へ (RGBA)
        private static Color4 ToCol4(string s)
        {
            // Fields not reached in the text keep the values this constructor gives them, so a
            // three-value string leaves alpha at its constructed value.
            Color4 col = new Color4(1, 0, 0, 0);
            string[] vs = s.Split(',');
            try
            {
                float.TryParse(vs[0], NumberStyles.Float, CultureInfo.InvariantCulture, out col.Red);
                float.TryParse(vs[1], NumberStyles.Float, CultureInfo.InvariantCulture, out col.Green);
                float.TryParse(vs[2], NumberStyles.Float, CultureInfo.InvariantCulture, out col.Blue);
                float.TryParse(vs[3], NumberStyles.Float, CultureInfo.InvariantCulture, out col.Alpha);
            }
            catch
            {
                ;
            }
            return col;
        }

        //マッチするように文字を補整
        private static string ToMatchText(string s)
        {
            // Escapes the square brackets of a tag so it matches literally in a regex; the tags
            // hold only letters, underscores and brackets, so these are the only characters
            // escaped.
            return s.Replace("[", "\\[").Replace("]", "\\]");
        }


        #endregion

        // PmxMaterialTextであるか?
        public static bool IsMaterialText(string s)
        { 
            // The input is trimmed first, so the header must be the first non-blank text of the
            // string; letter case is ignored.
            Regex r = new Regex("^" + ToMatchText(Header) + ".*", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            Match m = r.Match(s.Trim());
            return (m.Success);
        }

        //プロパティをテキストに変換
        public static string ToText(PmxMaterial material, bool name = true)
        {
            StringBuilder builder = new StringBuilder();

            // The header line comes first so that IsMaterialText accepts the result, and each
            // property gets its own line because the unquoted patterns in FromText end their
            // captures at a line break.
            builder.AppendLine(ToText(MaterialType.Header, material));
            // With name false the name lines are left out, and since FromText only changes tags it
            // finds, applying such text to another material keeps that material's names.
            if (name)
            {
                builder.AppendLine(ToText(MaterialType.Name, material));
                builder.AppendLine(ToText(MaterialType.NameE, material));
            }
            builder.AppendLine(ToText(MaterialType.Diffuse, material));
            builder.AppendLine(ToText(MaterialType.Specular, material));
            builder.AppendLine(ToText(MaterialType.Ambient, material));
            builder.AppendLine(ToText(MaterialType.Mode, material));
            builder.AppendLine(ToText(MaterialType.Edge, material));
            builder.AppendLine(ToText(MaterialType.Texture, material));
            builder.AppendLine(ToText(MaterialType.Sphere, material));
            builder.AppendLine(ToText(MaterialType.Toon, material));
            builder.AppendLine(ToText(MaterialType.Memo, material));

            return builder.ToString();
        }

        /// <summary>
        /// Selects one property for ToText; Flag is another name for Mode with the same value, so
        /// Edge and the later members keep the numbers they would have without it.
        /// </summary>
        public enum MaterialType
        {
            Header,
            Name,
            NameE,
            Diffuse,
            Specular,
            Ambient,
            Mode,
            Flag = Mode,
            Edge,
            Texture,
            Sphere,
            Toon,
            Memo
        }

        //指定したプロパティをテキストに変換
        public static string ToText(MaterialType type, PmxMaterial m)
        {
            // An enum value outside the cases below yields an empty string.
            string s = "";
            switch (type)
            {
                case MaterialType.Header:
                    s = Header;
                    break;
                case MaterialType.Name:
                    s = Name + " " + m.Name;
                    break;
                case MaterialType.NameE:
                    s = NameE + " " + m.NameE;
                    break;
                case MaterialType.Diffuse:
                    s = Diffuse + " " + ToText(m.Diffuse);
                    break;
                case MaterialType.Specular:
                    // Power is appended as a fourth value, so the line reads like an RGBA color;
                    // FromText parses it with ToCol4 and takes alpha back as Power.
                    s = Specular + " " + ToText(m.Specular) + "," + m.Power.ToString(CultureInfo.InvariantCulture);
                    break;
                case MaterialType.Ambient:
                    s = Ambient + " " + ToText(m.Ambient);
                    break;
                case MaterialType.Mode:
                    // Six fields in order: Cull, FloorShadow, GroundShadow, SelfShadowMap, a
                    // three-state field (1 if Independence1 is set, checked first, else 2 if
                    // Independence2 is set, else 0), and SelfShadow; FromText reads the same
                    // positions.
                    string[] strs = new string[]{
                        (m.GetFlag(PmxMaterial.MaterialFlags.Cull)             ? "1" : "0") ,
                        (m.GetFlag(PmxMaterial.MaterialFlags.FloorShadow)      ? "1" : "0") ,
                        (m.GetFlag(PmxMaterial.MaterialFlags.GroundShadow)     ? "1" : "0") ,
                        (m.GetFlag(PmxMaterial.MaterialFlags.SelfShadowMap)    ? "1" : "0") ,
                        (m.GetFlag(PmxMaterial.MaterialFlags.Independence1)    ? "1" :
                         m.GetFlag(PmxMaterial.MaterialFlags.Independence2)    ? "2" : "0") ,
                        (m.GetFlag(PmxMaterial.MaterialFlags.SelfShadow)       ? "1" : "0")} ; 
                    s = Mode + " " + string.Join(",", strs);
                    break;
                case MaterialType.Edge:
                    // Written as draw flag, edge size, then the four edge-color values, six in
                    // all, which is the exact count FromText needs before it applies any of them.
                    s = Edge + " "
                        + (m.GetFlag(PmxMaterial.MaterialFlags.DrawEdge) ? "1" : "0") + ","
                        + m.EdgeSize.ToString(CultureInfo.InvariantCulture) + "," + ToText(m.EdgeColor);
                    break;
                case MaterialType.Texture:
                    // Texture, toon and memo patterns read from the opening quote to the next
                    // quote, so these values can hold brackets or commas but not a quote.
                    s = Texture + " \"" + m.Tex + "\"";
                    break;
                case MaterialType.Sphere:
                    // The sphere mode is written as its integer value after the closing quote,
                    // e.g. "sph.spa",1.
                    s = Sphere + " \"" + m.Sphere + "\"," + ((int)m.SphereMode).ToString();
                    break;
                case MaterialType.Toon:
                    s = Toon + " \"" + m.Toon + "\"";
                    break;
                case MaterialType.Memo:
                    s = Memo + " \"" + m.Memo + "\"";
                    break;
            }
            return s;
        }

        //テキストから読み取った値を材質に反映
        public static PmxMaterial FromText(PmxMaterial m, string s)
        {
            //パターン判定
            if (IsMaterialText(s) == false)
            {
                // Without the header nothing is changed and null is returned; otherwise m itself
                // is modified and returned.
                return null;
            }

            // group objects
            string namePat = ToMatchText(Name) + @"\s*(?<name>[^\n\[$]+)";
            string nameEPat = ToMatchText(NameE) + @"\s*(?<nameE>[^\n\[$]+)";
            string difPat = ToMatchText(Diffuse) + @"\s*(?<dif>[^\n\[$]+)";
            string spePat = ToMatchText(Specular) + @"\s*(?<spe>[^\n\[$]+)";
            string ambPat = ToMatchText(Ambient) + @"\s*(?<amb>[^\n\[$]+)";
            string modPat = ToMatchText(Mode) + @"\s*(?<mode>[^\n\[$]+)";
            string edgPat = ToMatchText(Edge) + @"\s*(?<edge>[^\n\[$]+)";
            // Quoted patterns start after the opening quote, and because [^"]* also matches line
            // breaks, a value can span lines up to the closing quote.
            string texPat = ToMatchText(Texture) + @"\s*""(?<tex>[^""]*)";
            // Unlike the other quoted tags, the sphere capture runs to the end of the line, so it
            // also takes the closing quote and the mode number after it.
            string sphPat = ToMatchText(Sphere) + @"\s*""(?<sph>[^\n\[$]+)";
            string toonPat = ToMatchText(Toon) + @"\s*""(?<toon>[^""]*)";
            string memoPat = ToMatchText(Memo) + @"\s*""(?<memo>[^""]*)";

            // Multiline lets a tag be found on any line of the block, and IgnoreCase accepts tags
            // in any letter case.
            RegexOptions ops = RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled;

            //Name
            Regex r = new Regex(namePat, ops);
            Match match = r.Match(s.Trim());
            // Match returns only the first occurrence, so a tag repeated in the text is read from
            // its earliest line.
            if (match.Groups["name"].Success)
            {
                try
                {
                    m.Name = match.Groups["name"].Value.Trim();
                }
                catch
                {
                    ;
                }
            }

            //NameE
            r = new Regex(nameEPat, ops);
            match = r.Match(s.Trim());
            if (match.Groups["nameE"].Success)
            {
                try
                {
                    m.NameE = match.Groups["nameE"].Value.Trim();
                }
                catch
                {
                    ;
                }
            }

            //Diffuse
            r = new Regex(difPat, ops);
            match = r.Match(s.Trim());
            if (match.Groups["dif"].Success)
            {
                m.Diffuse = ToCol4(match.Groups["dif"].Value.Trim());
            }

            //Specular
            r = new Regex(spePat, ops);
            match = r.Match(s.Trim());
            if (match.Groups["spe"].Success)
            {
                // e.g. "0.5,0.5,0.5,12" sets Specular to (0.5, 0.5, 0.5) and Power to 12.
                Color4 col = ToCol4(match.Groups["spe"].Value.Trim());
                m.Specular = col.ToColor3();
                m.Power = col.Alpha;
            }

            //Ambient
            r = new Regex(ambPat, ops);
            match = r.Match(s.Trim());
            if (match.Groups["amb"].Success)
            {
                // Ambient has three components, so any value after the third is ignored.
                m.Ambient = ToCol3(match.Groups["amb"].Value.Trim());
            }

            //ModePat
            r = new Regex(modPat, ops);
            match = r.Match(s.Trim());
            if (match.Groups["mode"].Success)
            {
                // Only as many flags as there are values are set, so a shorter list leaves the
                // remaining flags as they were; any value other than "1" clears a two-state flag.
                string[] vs = match.Groups["mode"].Value.Split(',');
                if (vs.Length >= 1)
                    m.SetFlag(PmxMaterial.MaterialFlags.Cull, (vs[0].Trim() == "1"));
                if (vs.Length >= 2)
                    m.SetFlag(PmxMaterial.MaterialFlags.FloorShadow, (vs[1].Trim() == "1"));
                if (vs.Length >= 3)
                    m.SetFlag(PmxMaterial.MaterialFlags.GroundShadow, (vs[2].Trim() == "1"));
                if (vs.Length >= 4)
                    m.SetFlag(PmxMaterial.MaterialFlags.SelfShadowMap, (vs[3].Trim() == "1"));
                if (vs.Length >= 5)
                {
                    // A value other than 0, 1 or 2 leaves both Independence flags unchanged.
                    string stype = vs[4].Trim();
                    if (stype == "0")
                    {
                        m.SetFlag(PmxMaterial.MaterialFlags.Independence1, false);
                        m.SetFlag(PmxMaterial.MaterialFlags.Independence2, false);
                    }
                    else if (stype == "1")
                    {
                        m.SetFlag(PmxMaterial.MaterialFlags.Independence1, true);
                        m.SetFlag(PmxMaterial.MaterialFlags.Independence2, false);
                    }
                    else if (stype == "2")
                    {
                        m.SetFlag(PmxMaterial.MaterialFlags.Independence1, false);
                        m.SetFlag(PmxMaterial.MaterialFlags.Independence2, true);
                    }
                }
                if (vs.Length >= 6)
                    m.SetFlag(PmxMaterial.MaterialFlags.SelfShadow, (vs[5].Trim() == "1"));
            }

            //EdgePat
            r = new Regex(edgPat, ops);
            match = r.Match(s.Trim());
            if (match.Groups["edge"].Success)
            {
                string[] vs = match.Groups["edge"].Value.Trim().Split(',');
                // Any count other than six skips the whole edge line; within it, a number that
                // fails to parse becomes 0 through TryParse's out argument.
                if (vs.Length == 6)
                {
                    m.SetFlag(PmxMaterial.MaterialFlags.DrawEdge, vs[0].Trim() == "1");
                    float.TryParse(vs[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out m.EdgeSize);
                    float.TryParse(vs[2].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out m.EdgeColor.Red);
                    float.TryParse(vs[3].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out m.EdgeColor.Green);
                    float.TryParse(vs[4].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out m.EdgeColor.Blue);
                    float.TryParse(vs[5].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out m.EdgeColor.Alpha);
                }
            }

            //Texture
            r = new Regex(texPat, ops);
            match = r.Match(s.Trim());
            if (match.Groups["tex"].Success)
            {
                // An empty pair of quotes still matches and sets Tex to an empty string; the same
                // holds for Toon and Memo.
                m.Tex = match.Groups["tex"].Value.Trim();
            }

            // SphereTexture
            r = new Regex(sphPat, ops);
            match = r.Match(s.Trim());
            if (match.Groups["sph"].Success)
            {
                string st = match.Groups["sph"].Value.Trim();
                // For sph.spa",1 the last comma is at index 8, so Substring(0, i - 1) keeps the
                // seven characters before the closing quote, giving sph.spa, and the text after
                // the comma parses to mode 1; a non-numeric mode becomes 0, and with no comma
                // nothing is changed.
                int i = st.LastIndexOf(',');
                if (i >= 0)
                {
                    m.Sphere = st.Substring(0, i - 1);
                    int j = 0;
                    int.TryParse(st.Substring(i + 1, st.Length - i - 1).Trim(), out j);
                    m.SphereMode = (PmxMaterial.SphereModeType)j;
                }
            }
            
            // Toon
            r = new Regex(toonPat, ops);
            match = r.Match(s.Trim());
            if (match.Groups["toon"].Success)
            {
                m.Toon = match.Groups["toon"].Value.Trim();
            }
            
            // Memo
            r = new Regex(memoPat, ops);
            match = r.Match(s.Trim());
            if (match.Groups["memo"].Success)
            {
                // The memo is not trimmed, so leading spaces and line breaks inside the quotes are
                // kept.
                m.Memo = match.Groups["memo"].Value;
            }

            return m;
        }
    }
}
