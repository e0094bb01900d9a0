/*
 * Defines the scene-change system key. Its description serializes only the inherited Attribute,
 * and each key stores one VmxSceneChangeItem. Each value is written with WriteElement_Int32 and
 * read back with ReadElement_Int32 using the same size argument. Every Clone goes through the
 * matching copy constructor.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SlimDX;

namespace PmxLib
{
    internal class VmxSceneChangeDescription : VmxSystemKeyDescription, IVmxSceneChangeDescription 
    {
        public VmxSceneChangeDescription() 
        {
            KeyName = SystemKeyName(VmxSystemKeyType.SceneChange);
            KeyType = VmxSystemKeyType.SceneChange;
            Clear();
        }
        public VmxSceneChangeDescription(VmxSceneChangeDescription d) : base(d)
        {
        }
        //ヘッダをSTREAMから読込む
        public override void ReadBuffer(Stream s, VmxHeader h)
        {
            Clear();
            // The header consists of the Attribute element alone; WriteBuffer must emit exactly
            // this one element so the two stay symmetric.
            Attribute = (VmxSystemKeyAttribute)PmxStreamHelper.ReadElement_Int32(s, 1);
        }
        //ヘッダをSTREAMに書込む
        public override void WriteBuffer(Stream s, VmxHeader h)
        {
            PmxStreamHelper.WriteElement_Int32(s, (int)Attribute, 1);
        }
        //Clone用
        object ICloneable.Clone()
        {
            return new VmxSceneChangeDescription(this);
        }
        public VmxSceneChangeDescription Clone()
        {
            return new VmxSceneChangeDescription(this);
        }
    }
    internal class VmxSceneChangeKey : VmxSystemKey, IVmxSceneChangeKey 
    {
        public VmxSceneChangeItem SceneChange { get; set; }

        public VmxSceneChangeKey() 
        {
            Clear();
        }
        public VmxSceneChangeKey(VmxSceneChangeKey k)
            : base(k)
        {
            SceneChange = k.SceneChange;
        }
        public override void Clear()
        {
            // Begin is the value for a new key and the state ReadBuffer starts from before it
            // overwrites it.
            SceneChange = VmxSceneChangeItem.Begin;
        }
        //バッファを読み込んで（されて）値を初期化
        public override void ReadBuffer(Stream s, IVmxKeyDescription d)
        {
            Clear();
            // The stored integer is cast straight to the enum, so a value outside the named items
            // is kept as is and written back unchanged; the description d is not used.
            SceneChange = (VmxSceneChangeItem)PmxStreamHelper.ReadElement_Int32(s, 1);
        }
        //バッファに書き出し
        public override void WriteBuffer(Stream s, IVmxKeyDescription d)
        {
            PmxStreamHelper.WriteElement_Int32(s, (int)SceneChange, 1);
        }
        //Clone用
        object ICloneable.Clone() {
            return new VmxSceneChangeKey(this);
        }
        public VmxSceneChangeKey Clone() {
            return new VmxSceneChangeKey(this);
        }
    }
}
