using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// SoftBodyの物理設定のプリセット(名前・材質・アンカー等は含まない).<br/>
    /// テキストは1行: 名前,Flags,BendingLinkDistance,ClusterCount,TotalMass,Margin,Config各値,MaterialConfig各値
    /// </summary>
    class SoftBodyTemplate
    {
        /// <summary>
        /// Numbers are written and read with the invariant culture, so the decimal mark is always
        /// '.'. Under a culture that uses ',' as its decimal mark, a float would otherwise split
        /// into two fields of this comma-separated line.
        /// </summary>
        private static readonly CultureInfo IC = CultureInfo.InvariantCulture;

        /// <summary>
        /// プリセット名
        /// </summary>
        public string Name { get; private set; }

        private PmxSoftBody m_value;

        private SoftBodyTemplate(string name, PmxSoftBody value)
        {
            this.Name = name;
            m_value = value;
        }

        /// <summary>
        /// SoftBodyの現在の設定からプリセットを作る
        /// </summary>
        public static SoftBodyTemplate Create(string name, PmxSoftBody sb)
        {
            // The preset holds a new PmxSoftBody built from sb rather than sb itself.
            return new SoftBodyTemplate(name, new PmxSoftBody(sb));
        }

        /// <summary>
        /// プリセットの設定をSoftBodyへ写す
        /// </summary>
        public void SetValue(PmxSoftBody sb)
        {
            // Only physics settings are written. The name, material and anchors of sb stay as they
            // are.
            sb.Flags = m_value.Flags;
            sb.BendingLinkDistance = m_value.BendingLinkDistance;
            sb.ClusterCount = m_value.ClusterCount;
            sb.TotalMass = m_value.TotalMass;
            sb.Margin = m_value.Margin;
            // Values are copied into sb's existing Config and MaterialConfig objects field by
            // field. Those objects are not replaced.
            CopyFields(m_value.Config, sb.Config);
            CopyFields(m_value.MaterialConfig, sb.MaterialConfig);
        }

        private static void CopyFields(object src, object dst)
        {
            // Fields are taken from the type of src. dst must have the same fields, and only
            // public instance fields are copied; properties and private fields are not.
            foreach (FieldInfo fi in src.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                fi.SetValue(dst, fi.GetValue(src));
            }
        }

        /// <summary>
        /// プリセットファイルの1行の形
        /// </summary>
        public static string ToText(SoftBodyTemplate t)
        {
            PmxSoftBody v = t.m_value;
            StringBuilder sb = new StringBuilder();
            // Commas would shift every column, so they become '_'. A name such as "a,b" therefore
            // comes back as "a_b".
            sb.Append(t.Name.Replace(",", "_"));
            sb.Append("," + (int)v.Flags + "," + v.BendingLinkDistance + "," + v.ClusterCount);
            // The "R" format writes enough digits for float.Parse to give back the same value.
            sb.Append("," + v.TotalMass.ToString("R", IC) + "," + v.Margin.ToString("R", IC));
            foreach (object config in new object[] { v.Config, v.MaterialConfig })
            {
                // Column order comes from reflection over the public fields of Config and then
                // MaterialConfig. ToText and FromText enumerate the same types, so they stay
                // aligned. Adding, removing or reordering a field changes the line layout, and
                // older lines then come back as null from FromText.
                foreach (FieldInfo fi in config.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object o = fi.GetValue(config);
                    // FromText reads every non-float field with int.Parse, so only float and int
                    // fields round-trip. A field written here in any other form makes the whole
                    // line unreadable.
                    sb.Append("," + (o is float ? ((float)o).ToString("R", IC) : Convert.ToString(o, IC)));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// ToTextの1行を読む.形が合わなければnull
        /// </summary>
        public static SoftBodyTemplate FromText(string line)
        {
            // A null line, a missing column or an unparsable number all end in the catch and give
            // null, so callers only need a null check.
            try
            {
                string[] items = line.Split(',');
                int p = 0;
                PmxSoftBody v = new PmxSoftBody();
                string name = items[p++].Trim();
                v.Flags = (PmxSoftBody.SoftBodyFlags)int.Parse(items[p++], IC);
                v.BendingLinkDistance = int.Parse(items[p++], IC);
                v.ClusterCount = int.Parse(items[p++], IC);
                v.TotalMass = float.Parse(items[p++], NumberStyles.Float, IC);
                v.Margin = float.Parse(items[p++], NumberStyles.Float, IC);
                foreach (object config in new object[] { v.Config, v.MaterialConfig })
                {
                    foreach (FieldInfo fi in config.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        if (fi.FieldType == typeof(float)) fi.SetValue(config, float.Parse(items[p++], NumberStyles.Float, IC));
                        else fi.SetValue(config, int.Parse(items[p++], IC));
                    }
                }
                // Too few columns already throw inside the try and give null. This check rejects
                // extra columns: a line with one value too many has p one short of items.Length. A
                // name that is blank after trimming is also rejected.
                if (p != items.Length || name.Length == 0) return null;
                return new SoftBodyTemplate(name, v);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
