using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PmxLib
{
    /// <summary>
    /// A .vmd motion file: a 30-byte header, the model name (20 bytes, 10 in version 1), then a
    /// count and the records of bone, morph, camera, light, self-shadow and visible/IK keys in
    /// that order. Older files may end after any list; the missing lists stay empty.
    /// </summary>
    class Vmd
    {
        public enum VmdVersion
        {
            Ver1,
            Ver2,
        }

        public const string HeaderText_Ver1 = "Vocaloid Motion Data file";
        public const string HeaderText_Ver2 = "Vocaloid Motion Data 0002";
        private const int HeaderBytes = 30;
        private const int ModelNameBytes_Ver1 = 10;
        private const int ModelNameBytes_Ver2 = 20;

        public VmdVersion Version;
        public string ModelName = "";
        public List<VmdMotion> MotionList = new List<VmdMotion>();
        public List<VmdMorph> MorphList = new List<VmdMorph>();
        public List<VmdCamera> CameraList = new List<VmdCamera>();
        public List<VmdLight> LightList = new List<VmdLight>();
        public List<VmdSelfShadow> SelfShadowList = new List<VmdSelfShadow>();
        public List<VmdVisibleIK> VisibleIKList = new List<VmdVisibleIK>();

        public Vmd()
        {
            Version = VmdVersion.Ver2;
        }

        public Vmd(string path)
            : this()
        {
            FromFile(path);
        }

        public void Clear()
        {
            Version = VmdVersion.Ver2;
            ModelName = "";
            MotionList.Clear();
            MorphList.Clear();
            CameraList.Clear();
            LightList.Clear();
            SelfShadowList.Clear();
            VisibleIKList.Clear();
        }

        public void FromFile(string path)
        {
            FromBytes(File.ReadAllBytes(path));
        }

        public void ToFile(string path)
        {
            File.WriteAllBytes(path, ToBytes());
        }

        public void FromBytes(byte[] bytes)
        {
            // Clearing first means a failed read leaves only the lists read so far, never data
            // from an earlier file.
            Clear();
            if (bytes.Length < HeaderBytes)
            {
                throw new InvalidDataException("VMDファイルではありません.");
            }
            byte[] head = new byte[HeaderBytes];
            Array.Copy(bytes, 0, head, 0, HeaderBytes);
            string headText = BytesStringProc.GetString(head, 0);
            int nameBytes;
            // Version 2 is tested first. The header that matches decides the width of the model
            // name that follows.
            if (headText.StartsWith(HeaderText_Ver2))
            {
                Version = VmdVersion.Ver2;
                nameBytes = ModelNameBytes_Ver2;
            }
            else if (headText.StartsWith(HeaderText_Ver1))
            {
                Version = VmdVersion.Ver1;
                nameBytes = ModelNameBytes_Ver1;
            }
            else
            {
                throw new InvalidDataException("VMDファイルではありません.");
            }
            int i = HeaderBytes;
            if (bytes.Length < i + nameBytes)
            {
                throw new InvalidDataException("VMDファイルが途中で終わっています.");
            }
            byte[] nameBuf = new byte[nameBytes];
            Array.Copy(bytes, i, nameBuf, 0, nameBytes);
            ModelName = BytesStringProc.GetString(nameBuf, 0);
            i += nameBytes;

            // The lists must be read in this order, the same order ToBytes writes them.
            i = ReadList(bytes, i, MotionList);
            i = ReadList(bytes, i, MorphList);
            i = ReadList(bytes, i, CameraList);
            i = ReadList(bytes, i, LightList);
            i = ReadList(bytes, i, SelfShadowList);
            i = ReadList(bytes, i, VisibleIKList);
        }

        /// <summary>
        /// Reads a count and that many records; returns the index after them. At the end of the
        /// bytes the list is left empty.
        /// </summary>
        private static int ReadList<T>(byte[] bytes, int i, List<T> list)
            where T : IBytesConvert, new()
        {
            // Fewer than 4 bytes left ends the file here. The list stays empty and 1 to 3 trailing
            // bytes are ignored.
            if (i + sizeof(int) > bytes.Length)
            {
                return i;
            }
            int count = BitConverter.ToInt32(bytes, i);
            i += sizeof(int);
            // A negative count is rejected. A count that is too large fails at the first record
            // that runs past the end.
            if (count < 0)
            {
                throw new InvalidDataException("VMDのキー数が不正です.");
            }
            for (int n = 0; n < count; n++)
            {
                T key = new T();
                // Variable-size records (visible/IK) know their size only after reading.
                if (i + key.ByteCount > bytes.Length)
                {
                    throw new InvalidDataException("VMDファイルが途中で終わっています.");
                }
                // The first check uses a fresh record's size, for example 9 bytes for a visible/IK
                // key with no entries. The second check uses the size just read.
                key.FromBytes(bytes, i);
                if (i + key.ByteCount > bytes.Length)
                {
                    throw new InvalidDataException("VMDファイルが途中で終わっています.");
                }
                i += key.ByteCount;
                list.Add(key);
            }
            return i;
        }

        public byte[] ToBytes()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] head = new byte[HeaderBytes];
                // Ver1 writes its own header and a 10-byte name. Any other version writes the Ver2
                // header and a 20-byte name.
                int nameBytes = ModelNameBytes_Ver2;
                if (Version == VmdVersion.Ver1)
                {
                    BytesStringProc.SetString(head, HeaderText_Ver1, 0, 0);
                    nameBytes = ModelNameBytes_Ver1;
                }
                else
                {
                    BytesStringProc.SetString(head, HeaderText_Ver2, 0, 0);
                }
                ms.Write(head, 0, head.Length);
                byte[] nameBuf = new byte[nameBytes];
                BytesStringProc.SetString(nameBuf, ModelName, 0, 0xFD);
                ms.Write(nameBuf, 0, nameBuf.Length);

                // All six lists are always written, an empty one as a count of 0, so FromBytes
                // gets every list back even for Ver1.
                WriteList(ms, MotionList);
                WriteList(ms, MorphList);
                WriteList(ms, CameraList);
                WriteList(ms, LightList);
                WriteList(ms, SelfShadowList);
                WriteList(ms, VisibleIKList);
                return ms.ToArray();
            }
        }

        private static void WriteList<T>(Stream s, List<T> list)
            where T : IBytesConvert
        {
            // The count is a 4-byte int, then each record's own bytes follow with nothing between
            // records.
            byte[] buf = BitConverter.GetBytes(list.Count);
            s.Write(buf, 0, buf.Length);
            for (int n = 0; n < list.Count; n++)
            {
                buf = list[n].ToBytes();
                s.Write(buf, 0, buf.Length);
            }
        }
    }
}
