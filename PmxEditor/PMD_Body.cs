/*
 * Holds one rigid body and converts it to and from two serialized forms. The fixed record
 * (ToBytes/FromBytes) stores the body's position as an offset from its bone. The stream form
 * (FromStreamEx/ToStreamEx) stores the absolute Position and sizes the bone index by a
 * PmxElementFormat. NormalizePosition and NormalizePositionFromBone convert between the two
 * against a bone list, so after FromBytes, Position is only valid once NormalizePosition runs. The
 * sixteen pass-group flags live in a bool array and are packed into an inverted 16-bit mask
 * whenever either form is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SlimDX;
using System.IO;
using PmxLib;

namespace PmxEditor
{
    // 剛体

    class PMD_Body : IBytesConvert, IPmxStreamIO, ICloneable, INXName
    {
        public const int NameBytes = 20;
        
        /// 剛体種類
        /// 0:球, 1:箱, 2:カプセル
        public enum BoxKind
        {
            Sphere,
            Box,
            Capsule,
        };
        public static String NullBoneName = "-不-";

        /// 計算種類
        /// 0 : ボーン追従(static)
        /// 1 : 物理演算(dynamic)
        /// 2 : 物理演算 + Bone位置合わせ
        public enum ModeType
        {
            Static,
            Dynamic,
            DynamicWithBone,
        }

        /// <summary>
        /// Length of PassGroup and number of mask bits packed and unpacked; both loops index up to
        /// this count, so a shorter flag array throws.
        /// </summary>
        private const int PassGroupCount = 16;

        /// 追従ボーン
        public int Bone;
        public String Name{ get; set; }
        public int Group;
        private UInt16 m_passGroupFlag;
        public bool[] PassGroup;
        public BoxKind BoxType{ get; set; }
        public Vector3 BoxSize;
        public Vector3 Position;
        public Vector3 PositionFromBone;
        public Vector3 Rotation;
        public float Mass;
        public float PositionDamping;
        public float RotationDamping;
        public float Restitution;
        public float Friction;
        public ModeType Mode{ get; set; }

        /// <summary>
        /// Packs the first sixteen flags so that a set bit means the flag is false: all true except
        /// index 2 gives 0x0004, and all true gives 0.
        /// </summary>
        public static UInt16 GetPassGroupFlagBits( bool[] flags )
        {
            int flag1 = 0x0001;

            int bits = 0;
            int count = PassGroupCount;
            for (int i = 0; i < count; i++)
            {
                if (flags[i] == false)
                {
                    bits |= flag1 << i;
                }
            }

            return (UInt16)bits;
        }

        /// <summary>
        /// Inverse of GetPassGroupFlagBits, returning a new sixteen-entry array with entry i true
        /// when bit i is clear, so 0x0004 yields all true except index 2.
        /// </summary>
        private bool[] GetPassGroupFlags( UInt16 bits )
        {
            int count = PassGroupCount;
            bool[] flags = new bool[count];

            UInt16 flag1 = 0x0001;
            for ( int i = 0; i < count; i++ )
            {
                flags[i] = ( bits & flag1 << i ) <= 0;
            }

            return flags;
        }

        /// <summary>
        /// Lists the true entries as one-based numbers, each followed by a space, so entries 0 and
        /// 3 give "1 4 " and none gives an empty string; SetPassGroup_FromText reads this form
        /// back.
        /// </summary>
        public String GetPassGroupText()
        {
            StringBuilder sb = new StringBuilder();

            int count = PassGroup.Length;
            for ( int i = 0; i < count; i++ )
            {
                if ( PassGroup[i] )
                {
                    sb.Append( (i + 1).ToString() + " " );
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Rebuilds PassGroup from space-separated one-based numbers, skipping tokens that don't
        /// parse or fall outside 1 to the array length, so "1 4 99 x" sets only entries 0 and 3.
        /// </summary>
        public void SetPassGroup_FromText( String text )
        {
            try
            {
                // The split runs before the clearing loop, so a null text throws here, the catch
                // swallows it, and PassGroup keeps its old values.
                String[] vals = text.Split( new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries );
                int count = PassGroup.Length;
                for ( int i = 0; i < count; i++ )
                {
                    // Clearing first makes every number missing from the text end up false instead
                    // of keeping its previous state.
                    PassGroup[i] = false;
                }

                int tmp;
                int valCount = vals.Length;
                for ( int i = 0; i < valCount; i++ )
                {
                    if ( int.TryParse( vals[i], out tmp ) )
                    {
                        tmp--;
                        if ( ( 0 <= tmp ) && ( tmp < count ) )
                        {
                            PassGroup[tmp] = true;
                        }
                    }
                }
            }
            catch ( Exception )
            {
            }
        }

        /// <summary>
        /// Absolute position is the bone's position plus the stored offset; a negative Bone falls
        /// back to bone 0, so the list must hold at least one bone.
        /// </summary>
        public void NormalizePosition( List<PMD_Bone> boneList )
        {
            int index = Bone < 0 ? 0 : Bone;
            Position = boneList[index].Position + PositionFromBone;
        }

        /// <summary>
        /// Stores the current Position as an offset from the bone, with the same bone-0 fallback;
        /// ToBytes writes this offset, not Position.
        /// </summary>
        public void NormalizePositionFromBone( List<PMD_Bone> boneList )
        {
            int index = Bone < 0 ? 0 : Bone;
            PositionFromBone = Position - boneList[index].Position;
        }

        /// <summary>
        /// Fixed record size: 26 bytes for name, bone, group, mask and shape kind, three vectors
        /// for size, offset and rotation, five floats, then the mode byte, in the order ToBytes
        /// writes them.
        /// </summary>
        public static readonly int UnitBytes = NameBytes + 2 + 1 + 2 + 1
            + V3_BytesConvert.UnitBytes + V3_BytesConvert.UnitBytes + V3_BytesConvert.UnitBytes
            + 4 + 4 + 4 + 4 + 4 + 1;

        /// <summary>
        /// New bodies get the default physics values and a 2 x 2 x 2 box, while Bone, Group, the
        /// vectors and both enums stay zero and every pass-group flag is false.
        /// </summary>
        public PMD_Body()
        {
            Name = "";
            PassGroup = new bool[PassGroupCount];

            InitializeCalcParameter();

            // ボックスのデフォルトサイズ
            BoxSize.X = 2.0f;
            BoxSize.Y = 2.0f;
            BoxSize.Z = 2.0f;
        }

        /// <summary>
        /// The flags are copied element by element into the fresh array made by this(), so the two
        /// bodies never share an array; the source must hold at least sixteen flags.
        /// </summary>
        public PMD_Body( PMD_Body body )
            : this()
        {
            Name = body.Name;
            Bone = body.Bone;
            Group = body.Group;
            for ( int i = 0; i < PassGroupCount; i++ )
            {
                PassGroup[i] = body.PassGroup[i];
            }
            BoxType = body.BoxType;
            BoxSize = body.BoxSize;
            Position = body.Position;
            PositionFromBone = body.PositionFromBone;
            Rotation = body.Rotation;
            Mass = body.Mass;
            PositionDamping = body.PositionDamping;
            RotationDamping = body.RotationDamping;
            Restitution = body.Restitution;
            Friction = body.Friction;
            Mode = body.Mode;
        }

        /// 剛体物理計算のデフォルト値をセットする
        public void InitializeCalcParameter()
        {
            Mass = 1.0f;
            PositionDamping = 0.5f;
            RotationDamping = 0.5f;
            Restitution = 0.0f;
            Friction = 0.5f;
        }
        #region IBytesConvert メンバ

        public int ByteCount
        {
            get { return UnitBytes; }
        }

        public byte[] ToBytes()
        {
            List<byte> data = new List<byte>();

            byte[] nameBytes = new byte[NameBytes];
            BytesStringProc.SetString( nameBytes, Name, 0x00, 0xfd ); // 20
            data.AddRange( nameBytes );
            // Bone is narrowed to 16 bits, so -1 survives but values outside the Int16 range wrap;
            // Group keeps only its low byte.
            data.AddRange( BitConverter.GetBytes( (Int16)Bone ) ); // 2
            data.Add( (byte)Group ); // 1
            m_passGroupFlag = GetPassGroupFlagBits( PassGroup );
            data.AddRange( BitConverter.GetBytes( m_passGroupFlag ) ); // 2
            data.Add( (byte)BoxType ); // 1
            data.AddRange( V3_BytesConvert.ToBytes( BoxSize ) );
            data.AddRange( V3_BytesConvert.ToBytes( PositionFromBone ) );
            data.AddRange( V3_BytesConvert.ToBytes( Rotation ) );
            data.AddRange( BitConverter.GetBytes( Mass ) ); // 4
            data.AddRange( BitConverter.GetBytes( PositionDamping ) ); // 4
            data.AddRange( BitConverter.GetBytes( RotationDamping ) ); // 4
            data.AddRange( BitConverter.GetBytes( Restitution ) ); // 4
            data.AddRange( BitConverter.GetBytes( Friction ) ); // 4
            data.Add( (byte)Mode ); // 1

            return data.ToArray();
        }

        /// <summary>
        /// Reads one record at startIndex in ToBytes order, and the array must hold UnitBytes bytes
        /// from there. It sets only PositionFromBone, leaving Position stale until
        /// NormalizePosition runs.
        /// </summary>
        public void FromBytes( byte[] bytes, int startIndex )
        {
            int cur = startIndex;

            // 名前
            byte[] nameBytes = new byte[NameBytes];
            Array.Copy( bytes, cur, nameBytes, 0, nameBytes.Length );
            Name = BytesStringProc.GetString( nameBytes, 0x00 );
            cur += nameBytes.Length;

            // Read as signed, so a stored 0xFFFF becomes -1, which the normalize methods treat as
            // bone 0.
            Bone = BitConverter.ToInt16( bytes, cur );
            cur += 2;

            Group = bytes[cur];
            cur += 1;

            m_passGroupFlag = BitConverter.ToUInt16( bytes, cur );
            cur += 2;

            PassGroup = GetPassGroupFlags( m_passGroupFlag );

            BoxType = (BoxKind)bytes[cur];
            cur += 1;

            BoxSize = V3_BytesConvert.FromBytes( bytes, cur );
            cur += V3_BytesConvert.ByteCount;

            PositionFromBone = V3_BytesConvert.FromBytes( bytes, cur );
            cur += V3_BytesConvert.ByteCount;

            Rotation = V3_BytesConvert.FromBytes( bytes, cur );
            cur += V3_BytesConvert.ByteCount;

            Mass = BitConverter.ToSingle( bytes, cur );
            cur += 4;

            PositionDamping = BitConverter.ToSingle( bytes, cur );
            cur += 4;

            RotationDamping = BitConverter.ToSingle( bytes, cur );
            cur += 4;

            Restitution = BitConverter.ToSingle( bytes, cur );
            cur += 4;

            Friction = BitConverter.ToSingle( bytes, cur );
            cur += 4;

            Mode = (ModeType)bytes[cur];
        }

        #endregion

        #region IPmxStreamIO メンバ

        /// <summary>
        /// Reads the stream layout, which carries the absolute Position and reads the bone index at
        /// f.BoneSize bytes, so f must be given. PositionFromBone is left untouched.
        /// </summary>
        public void FromStreamEx( Stream s, PmxElementFormat f = null )
        {
            Name = PmxStreamHelper.ReadString_v1( s );
            Bone = PmxStreamHelper.ReadElement_Int32( s, f.BoneSize, true );
            Group = PmxStreamHelper.ReadElement_Int32( s, 1, true );
            byte[] passGroup = new byte[2];
            s.Read( passGroup, 0, passGroup.Length );
            UInt16 passGroupFlag = BitConverter.ToUInt16( passGroup, 0 );
            PassGroup = GetPassGroupFlags( passGroupFlag );
            BoxType = (BoxKind)s.ReadByte();
            BoxSize = V3_BytesConvert.FromStream( s );
            Position = V3_BytesConvert.FromStream( s );
            Rotation = V3_BytesConvert.FromStream( s );

            byte[] b = new byte[4];
            s.Read( b, 0, b.Length );
            Mass = BitConverter.ToSingle( b, 0 );

            // The two damping values, restitution and friction sit back to back and are read as
            // one vector in X, Y, Z, W order.
            Vector4 v4 = V4_BytesConvert.FromStream( s );
            PositionDamping = v4.X;
            RotationDamping = v4.Y;
            Restitution = v4.Z;
            Friction = v4.W;

            Mode = (ModeType)s.ReadByte();
        }

        /// <summary>
        /// Writes fields in exactly the order FromStreamEx reads them, packing the same four floats
        /// into one vector.
        /// </summary>
        public void ToStreamEx( Stream s, PmxElementFormat f = null )
        {
            PmxStreamHelper.WriteString_v1( s, Name );
            PmxStreamHelper.WriteElement_Int32( s, Bone, f.BoneSize, true );
            PmxStreamHelper.WriteElement_Int32( s, Group, 1, true );
            UInt16 passGroupFlag = GetPassGroupFlagBits( PassGroup );
            byte[] bytes = BitConverter.GetBytes( passGroupFlag );
            s.Write( bytes, 0, bytes.Length );
            s.WriteByte( (byte)BoxType );
            V3_BytesConvert.ToStream( s, BoxSize );
            V3_BytesConvert.ToStream( s, Position );
            V3_BytesConvert.ToStream( s, Rotation );
            bytes = BitConverter.GetBytes( Mass );
            s.Write( bytes, 0, bytes.Length );
            V4_BytesConvert.ToStream( s, new Vector4( PositionDamping, RotationDamping, Restitution, Friction ) );
            s.WriteByte( (byte)Mode );
        }

        #endregion

        #region INXName メンバ

        public string NXName
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PMD_Body( this );
        }

        public PMD_Body Clone()
        {
            return new PMD_Body( this );
        }

        #endregion
    }
}
