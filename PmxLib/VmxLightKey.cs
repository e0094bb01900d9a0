/*
 * Defines the light system key. The description carries only the key name and type derived from
 * VmxSystemKeyType.Light. The key holds a color and a direction vector, read and written as two
 * consecutive Vector3 elements through PmxStreamHelper. Both Clone methods on each type go through
 * its copy constructor.
 */
using System;
using System.IO;
using SlimDX;

namespace PmxLib
{
    internal class VmxLightDescription : VmxSystemKeyDescription, IVmxLightDescription 
    {
        //------------------
        //コンストラクタ
        public VmxLightDescription() 
        {
            // The key name is derived from the same enum value that is assigned to KeyType, so the
            // two cannot disagree.
            KeyName = SystemKeyName(VmxSystemKeyType.Light);
            KeyType = VmxSystemKeyType.Light;
            Clear();
        }
        //------------------
        //Clone用
        public VmxLightDescription(VmxLightDescription d) : base(d)
        {
        }
        //------------------
        public override void ReadBuffer(Stream s, VmxHeader h)
        {
        }
        public override void WriteBuffer(Stream s, VmxHeader h)
        {
        }
        //Clone用
        object ICloneable.Clone() {
            return new VmxLightDescription(this);
        }
        public VmxLightDescription Clone() {
            return new VmxLightDescription(this);
        }
    }
    internal class VmxLightKey : VmxSystemKey, IVmxLightKey 
    {
        public Vector3 Color { get; set; }
        public Vector3 Direction { get; set; }

        //------------------
        //コンストラクタ
        public VmxLightKey() 
        {
            Clear();
        }
        //------------------
        //Clone用
        public VmxLightKey(VmxLightKey k) : base(k)
        {
            // Vector3 is a struct, so these assignments copy the values and the clone shares no
            // vector state with k.
            Color = k.Color;
            Direction = k.Direction;
        }
        //------------------
        //初期化
        public override void Clear()
        {
            Color = Vector3.Zero;
            Direction = Vector3.Zero;
        }
        //バッファを読み込んで（されて）値を初期化
        public override void ReadBuffer(Stream s, IVmxKeyDescription d)
        {
            // The description d is not used; the element order, Color then Direction, must stay
            // the same as in WriteBuffer.
            Clear();
            Color = PmxStreamHelper.ReadElement_Vector3(s);
            Direction = PmxStreamHelper.ReadElement_Vector3(s);
        }
        //バッファに書き出し
        public override void WriteBuffer(Stream s, IVmxKeyDescription d)
        {
            PmxStreamHelper.WriteElement_Vector3(s, Color);
            PmxStreamHelper.WriteElement_Vector3(s, Direction);
        }
        //Clone用
        object ICloneable.Clone() {
            return new VmxLightKey(this);
        }
        public VmxLightKey Clone() {
            return new VmxLightKey(this);
        }
    }
}
