using System;
using System.Collections.Generic;
using System.IO;

namespace PmxLib
{
    /// <summary>
    /// The texture table of the file: materials hold names, the file holds indices into this.
    /// </summary>
    internal class PmxTextureTable
    {
        public List<string> Names { get; private set; }
        Dictionary<string, int> m_table;

        /// <summary>
        /// The format the materials after an inline table are read with.
        /// </summary>
        public PmxElementFormat Format { get; private set; }

        public PmxTextureTable()
        {
            this.Names = new List<string>();
            this.m_table = new Dictionary<string, int>();
        }

        /// <summary>
        /// Adds a name once; empty names and shared toon names get no entry.
        /// </summary>
        public void Add(string name)
        {
            if (string.IsNullOrEmpty(name) || SystemToon.IsSystemToon(name) || this.m_table.ContainsKey(name))
            {
                return;
            }
            this.m_table.Add(name, this.Names.Count);
            this.Names.Add(name);
        }

        public void AddMaterialTextures(List<PmxMaterial> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                this.Add(list[i].Tex);
                this.Add(list[i].Sphere);
                this.Add(list[i].Toon);
            }
        }

        public int GetIndex(string name)
        {
            if (string.IsNullOrEmpty(name) || !this.m_table.ContainsKey(name))
            {
                return -1;
            }
            return this.m_table[name];
        }

        public string GetName(int ix)
        {
            return CP.InRange(this.Names, ix) ? this.Names[ix] : "";
        }

        public void FromStreamEx(Stream s, PmxElementFormat f)
        {
            this.Names.Clear();
            this.m_table.Clear();
            int count = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            for (int i = 0; i < count; i++)
            {
                string name = PmxStreamHelper.ReadString(s, (int)f.StringEnc);
                this.Names.Add(name);
                if (!this.m_table.ContainsKey(name))
                {
                    this.m_table.Add(name, i);
                }
            }
        }

        public void ToStreamEx(Stream s, PmxElementFormat f)
        {
            PmxStreamHelper.WriteElement_Int32(s, this.Names.Count, 4, true);
            for (int i = 0; i < this.Names.Count; i++)
            {
                PmxStreamHelper.WriteString(s, this.Names[i], (int)f.StringEnc);
            }
        }

        /// <summary>
        /// Reads a table written by WriteInline (one material's own textures, indices 4 bytes).
        /// </summary>
        public static PmxTextureTable Inline(Stream s, PmxElementFormat f)
        {
            PmxTextureTable tx = new PmxTextureTable();
            tx.Format = new PmxElementFormat(f ?? new PmxElementFormat());
            tx.Format.TexSize = 4;
            tx.FromStreamEx(s, tx.Format);
            return tx;
        }

        public void WriteInline(Stream s, PmxElementFormat f)
        {
            this.ToStreamEx(s, f);
        }
    }
}
