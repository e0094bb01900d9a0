/*
 * Holds one joint that links two rigid bodies by index, with its position, rotation, lower and
 * upper movement and rotation limits, and spring constants. It converts the joint to and from two
 * serialized forms. The fixed record (ToBytes/FromBytes) stores both body indices as 32-bit
 * integers, while the stream form (FromStreamEx/ToStreamEx) sizes them by the PmxElementFormat's
 * BodySize. Both forms keep the same field order: name, BodyA, BodyB, then the eight vectors from
 * Position to SpConst_Rotate.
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
    // Joint 物理演算で使うジョイント
    class PMD_Joint : IBytesConvert, IPmxStreamIO, ICloneable, INXName
    {
        public const int NameBytes = 20;

        /// <summary>
        /// Fixed record size: the 20-byte name, two 4-byte body indices and eight vectors, matching
        /// what ToBytes produces.
        /// </summary>
        public static readonly int UnitBytes = NameBytes
            + 4 + 4 + V3_BytesConvert.UnitBytes + V3_BytesConvert.UnitBytes
            + V3_BytesConvert.UnitBytes + V3_BytesConvert.UnitBytes
            + V3_BytesConvert.UnitBytes + V3_BytesConvert.UnitBytes
            + V3_BytesConvert.UnitBytes + V3_BytesConvert.UnitBytes;

        /// ジョイント名
        public String Name { get; set; }

        /// 剛体A
        public int BodyA;

        /// 剛体B
        public int BodyB;

        /// ジョイント位置
        public Vector3 Position;

        /// ジョイント角度
        public Vector3 Rotation;

        /// 移動制限（下）
        public Vector3 Limit_MoveLow;

        /// 移動制限（上）
        public Vector3 Limit_MoveHigh;

        /// 回転制限（下）
        public Vector3 Limit_AngleLow;

        /// 回転制限（上）
        public Vector3 Limit_AngleHigh;

        /// バネ定数（移動）
        public Vector3 SpConst_Move;

        /// バネ定数（回転）
        public Vector3 SpConst_Rotate;

        /// <summary>
        /// Only the name needs setting; both body indices start at 0 and every vector at zero.
        /// </summary>
        public PMD_Joint()
        {
            Name = "";
        }

        /// <summary>
        /// Copies every field of another joint; the vectors are SlimDX value types, so nothing
        /// mutable is shared with the source.
        /// </summary>
        public PMD_Joint( PMD_Joint joint )
            : this()
        {
            Name = joint.Name;
            BodyA = joint.BodyA;
            BodyB = joint.BodyB;
            Position = joint.Position;
            Rotation = joint.Rotation;
            Limit_MoveLow = joint.Limit_MoveLow;
            Limit_MoveHigh = joint.Limit_MoveHigh;
            Limit_AngleLow = joint.Limit_AngleLow;
            Limit_AngleHigh = joint.Limit_AngleHigh;
            SpConst_Move = joint.SpConst_Move;
            SpConst_Rotate = joint.SpConst_Rotate;
        }

        #region IBytesConvert メンバ

        public int ByteCount
        {
            get { return UnitBytes; }
        }

        /// <summary>
        /// Builds one fixed record in which the body indices are written at full 32-bit width, with
        /// no narrowing.
        /// </summary>
        public byte[] ToBytes()
        {
            List<byte> data = new List<byte>();

            byte[] nameBytes = new byte[NameBytes];
            // The buffer size fixes the name field at NameBytes bytes whatever the name's length,
            // keeping every later offset constant.
            BytesStringProc.SetString( nameBytes, Name, 0x00, 0xfd );
            data.AddRange( nameBytes );
            data.AddRange( BitConverter.GetBytes( BodyA ) );
            data.AddRange( BitConverter.GetBytes( BodyB ) );
            data.AddRange( V3_BytesConvert.ToBytes( Position ) );
            data.AddRange( V3_BytesConvert.ToBytes( Rotation ) );
            data.AddRange( V3_BytesConvert.ToBytes( Limit_MoveLow ) );
            data.AddRange( V3_BytesConvert.ToBytes( Limit_MoveHigh ) );
            data.AddRange( V3_BytesConvert.ToBytes( Limit_AngleLow ) );
            data.AddRange( V3_BytesConvert.ToBytes( Limit_AngleHigh ) );
            data.AddRange( V3_BytesConvert.ToBytes( SpConst_Move ) );
            data.AddRange( V3_BytesConvert.ToBytes( SpConst_Rotate ) );

            return data.ToArray();
        }

        /// <summary>
        /// Reads one record at startIndex in ToBytes order; the array must hold UnitBytes bytes
        /// from that point, or the copy or conversions throw.
        /// </summary>
        public void FromBytes( byte[] bytes, int startIndex )
        {
            int cur = startIndex;

            // 名前
            byte[] nameBytes = new byte[NameBytes];
            Array.Copy( bytes, cur, nameBytes, 0, nameBytes.Length );
            Name = BytesStringProc.GetString( nameBytes, 0x00 );
            cur += nameBytes.Length;

            BodyA = BitConverter.ToInt32( bytes, cur );
            cur += 4;

            BodyB = BitConverter.ToInt32( bytes, cur );
            cur += 4;

            Position = V3_BytesConvert.FromBytes( bytes, cur );
            cur += V3_BytesConvert.ByteCount;

            Rotation = V3_BytesConvert.FromBytes( bytes, cur );
            cur += V3_BytesConvert.ByteCount;

            Limit_MoveLow = V3_BytesConvert.FromBytes( bytes, cur );
            cur += V3_BytesConvert.ByteCount;

            Limit_MoveHigh = V3_BytesConvert.FromBytes( bytes, cur );
            cur += V3_BytesConvert.ByteCount;

            Limit_AngleLow = V3_BytesConvert.FromBytes( bytes, cur );
            cur += V3_BytesConvert.ByteCount;

            Limit_AngleHigh = V3_BytesConvert.FromBytes( bytes, cur );
            cur += V3_BytesConvert.ByteCount;

            SpConst_Move = V3_BytesConvert.FromBytes( bytes, cur );
            cur += V3_BytesConvert.ByteCount;

            SpConst_Rotate = V3_BytesConvert.FromBytes( bytes, cur );
            cur += V3_BytesConvert.ByteCount;
        }

        #endregion

        #region IPmxStreamIO メンバ

        /// <summary>
        /// Reads the stream layout, in which f supplies the width of each body index, so a format
        /// must be given.
        /// </summary>
        public void FromStreamEx( Stream s, PmxElementFormat f = null )
        {
            Name = PmxStreamHelper.ReadString_v1( s );
            // Each body index takes f.BodySize bytes in the stream, rather than the fixed 4 bytes
            // of the record form.
            BodyA = PmxStreamHelper.ReadElement_Int32( s, f.BodySize, true );
            BodyB = PmxStreamHelper.ReadElement_Int32( s, f.BodySize, true );
            Position = V3_BytesConvert.FromStream( s );
            Rotation = V3_BytesConvert.FromStream( s );
            Limit_MoveLow = V3_BytesConvert.FromStream( s );
            Limit_MoveHigh = V3_BytesConvert.FromStream( s );
            Limit_AngleLow = V3_BytesConvert.FromStream( s );
            Limit_AngleHigh = V3_BytesConvert.FromStream( s );
            SpConst_Move = V3_BytesConvert.FromStream( s );
            SpConst_Rotate = V3_BytesConvert.FromStream( s );
        }

        /// <summary>
        /// Writes in the same order FromStreamEx reads, so a joint written here reads back field
        /// for field.
        /// </summary>
        public void ToStreamEx( Stream s, PmxElementFormat f = null )
        {
            PmxStreamHelper.WriteString_v1( s, Name );
            PmxStreamHelper.WriteElement_Int32( s, BodyA, f.BodySize, true );
            PmxStreamHelper.WriteElement_Int32( s, BodyB, f.BodySize, true );
            V3_BytesConvert.ToStream( s, Position );
            V3_BytesConvert.ToStream( s, Rotation );
            V3_BytesConvert.ToStream( s, Limit_MoveLow );
            V3_BytesConvert.ToStream( s, Limit_MoveHigh );
            V3_BytesConvert.ToStream( s, Limit_AngleLow );
            V3_BytesConvert.ToStream( s, Limit_AngleHigh );
            V3_BytesConvert.ToStream( s, SpConst_Move );
            V3_BytesConvert.ToStream( s, SpConst_Rotate );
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

        /// <summary>
        /// Both clone paths go through the copy constructor, so the ICloneable form and the typed
        /// form return equal, independent joints.
        /// </summary>
        object ICloneable.Clone()
        {
            return new PMD_Joint( this );
        }

        public PMD_Joint Clone()
        {
            return new PMD_Joint( this );
        }

        #endregion
    }
}
