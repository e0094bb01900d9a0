/*
 * Reads and writes the header of a VMX stream: the key, a version, and four settings bytes giving
 * string encoding, key sort type and the byte sizes used for key IDs and frames. WriteStream emits
 * the layout that ReadStream checks, so a written header reads back with the same values as long
 * as each setting fits in a byte. The two sizes stay 0 after construction until SetByteSize or
 * ReadStream sets them, and Initialize resets only version, encoding and sort type.
 */
using System;
using System.Text;
using System.IO;

namespace PmxLib
{
    /// <summary>
    /// Header layout when read: a 4-byte "VMX " key, a float version, a one-byte size, then size bytes
    /// of settings. Only the first four settings bytes are used.
    /// </summary>
    class VmxHeader : MarshalByRefObject, IVmxHeader, ICloneable
    {
        public const string VmxKey = "VMX ";
        public const float LastVersion = 1.0f;
        public float Version { get; protected set; }
        public int StringEncode { get; set; }
        public VmxKeySortType KeySortType { get; set; }
        public int KeyIDByteSize { get; protected set; }
        public int FrameByteSize { get; protected set; }

        public VmxHeader()
        {
            Initialize();
        }
        public VmxHeader( VmxHeader h )
        {
            // Copies all five settings, including the two sizes that Initialize does not touch.
            Version = h.Version;
            StringEncode = h.StringEncode;
            KeySortType = h.KeySortType;
            KeyIDByteSize = h.KeyIDByteSize;
            FrameByteSize = h.FrameByteSize;
        }

        public void Initialize()
        {
            Version = LastVersion;
            StringEncode = 1;
            KeySortType = VmxKeySortType.None;
        }

        public void SetByteSize( int keyID , int frame )
        {
            KeyIDByteSize = keyID;
            FrameByteSize = frame;
        }

        public virtual void ReadStream( Stream s )
        {
            byte[] fKeyByte = new byte[4];
            s.Read( fKeyByte, 0, fKeyByte.Length );
            string fKey = Encoding.ASCII.GetString( fKeyByte );
            // Any other four bytes stop the read with an exception before any property is set.
            if ( !fKey.Equals( VmxKey ) )
            {
                throw new Exception( "ファイル形式が異なります." );
            }

            Version = PmxStreamHelper.ReadElement_Float( s );
            // Versions newer than LastVersion (1.0) are rejected, and older ones are accepted.
            if ( Version > LastVersion )
            {

                throw new Exception( "未対応のverです." );

            }
            int size = PmxStreamHelper.ReadElement_Int32( s, 1, false );
            // The block must hold at least the four used bytes, and on a seekable stream it must
            // fit in what is left; for example, a size of 10 with 6 bytes left is rejected.
            if ( size < 4 || ( s.CanSeek && size > s.Length - s.Position ) )
            {
                throw new Exception( "ファイル形式が異なります." );
            }

            fKeyByte = new byte[size];
            s.Read( fKeyByte, 0, fKeyByte.Length );

            // Bytes past the fourth are read so the stream moves past the whole block, but they
            // are then ignored.
            StringEncode = fKeyByte[0];
            KeySortType = (VmxKeySortType)fKeyByte[1];
            KeyIDByteSize = fKeyByte[2];
            FrameByteSize = fKeyByte[3];

        }

        public virtual void WriteStream( Stream s )
        {
            byte[] fKeyByte = Encoding.ASCII.GetBytes( VmxKey );
            s.Write( fKeyByte, 0, fKeyByte.Length );

            PmxStreamHelper.WriteElement_Float( s, Version );

            fKeyByte = new byte[4];
            for ( int i = 0 ; i < fKeyByte.Length ; i++ )
            {
                fKeyByte[i] = 0;
            }
            // Each setting is cast to byte, so only its low 8 bits are stored; a FrameByteSize of
            // 300 would read back as 44.
            fKeyByte[0] = (byte)StringEncode;
            fKeyByte[1] = (byte)KeySortType;
            fKeyByte[2] = (byte)KeyIDByteSize;
            fKeyByte[3] = (byte)FrameByteSize;
            // The settings are preceded by their size in one byte, as ReadStream reads them.
            PmxStreamHelper.WriteElement_Int32( s, fKeyByte.Length, 1, false );
            s.Write( fKeyByte, 0, fKeyByte.Length );


        }


        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new VmxHeader( this );
        }

        /// <summary>
        /// Typed clone for callers that hold a VmxHeader; the ICloneable version above returns the
        /// same kind of copy as object.
        /// </summary>
        public VmxHeader Clone()
        {
            return new VmxHeader( this );
        }

        #endregion
    }
}
