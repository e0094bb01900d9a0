/*
 * Holds one toon texture name and moves it between a fixed 100-byte block (ToBytes and FromBytes)
 * and a stream (the v1 string helpers). Static helpers build the default name table. Clone and the
 * copy constructor copy only Name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using pmxlib = PmxLib;

using PmxLib;

namespace PmxEditor
{
    class PMD_ToonName : IBytesConvert, IPmxStreamIO, ICloneable
    {
        public const int NameBytes = 100;

        public string Name { get; set; }

        //名前一覧のデフォルト
        public static string GetDefaultToonName(int n)
        {
            // n is zero-based: n = 0 gives toon01.bmp and n = 9 gives toon10.bmp.
            return "toon" + (n + 1).ToString("00") + ".bmp";
        }
        public static Dictionary<string, int> GetDefaultToonTable()
        {
            var toons = new Dictionary<string, int>(MMD_Pmd.ToonCount);
            for (int t = 0; t < MMD_Pmd.ToonCount; t++)
            {
                // Maps each default name back to its zero-based index. Distinct indices give
                // distinct names, so Add never meets a duplicate key.
                toons.Add(GetDefaultToonName(t), t);

            }
            return toons;
        }

        public PMD_ToonName()
        {
            this.Clear();
        }

        public PMD_ToonName(string name)
        {
            this.Name = name;
        }

        public PMD_ToonName(PMD_ToonName toonName)
        {
            this.Name = toonName.Name;
        }

        public void Clear()
        {
            this.Name = "";
        }

        public int ByteCount
        {
            // ByteCount reports UnitBytes, while ToBytes and FromBytes size their buffers by
            // NameBytes; both are 100 here.
            get { return UnitBytes; }
        }

        public static readonly int UnitBytes = 100;

        public byte[] ToBytes()
        {
            byte[] bytes = new byte[NameBytes];

            BytesStringProc.SetString(bytes, this.Name, 0, 0xFD);

            return bytes;
        }

        public void FromBytes(byte[] bytes, int startIndex)
        {
            byte[] name_bytes = new byte[NameBytes];
            // Array.Copy throws if fewer than 100 bytes remain after startIndex.
            Array.Copy(bytes, startIndex, name_bytes, 0, name_bytes.Length);
            this.Name = BytesStringProc.GetString(name_bytes, 0);
        }
        public void FromStreamEx(System.IO.Stream s, PmxElementFormat f = null)
        {
            this.Name = PmxStreamHelper.ReadString_v1(s);
        }

        public void ToStreamEx(System.IO.Stream s, PmxElementFormat f = null)
        {
            PmxStreamHelper.WriteString_v1(s, this.Name);
        }
        

        object ICloneable.Clone()
        {
            return new PMD_ToonName(this);
        }

        public PMD_ToonName Clone()
        {
            return new PMD_ToonName(this);
        }
    }

}
