/*
 * Holds one key of a struct track as an array of VmxValueKey members, one per member description
 * of its IVmxStructDescription. SetDescription sizes and fills that array, and both Value
 * overloads rely on its order matching the description. ReadBuffer and WriteBuffer walk the
 * members in order. Each member reads or writes its own bytes against the member description at
 * the same index. A stream is therefore read back correctly only with a description that has the
 * same members in the same order.
 */
using System;

using System.IO;
using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    internal class VmxStructKey :
        VmxSystemKey,
        IVmxStructKey
    {
        protected VmxValueKey[] Values = null;

        #region IVmxStructKey メンバ

        public IVmxStructDescription Description { get; protected set; }

        public IVmxValueKey Value(int index)
        {
            return CP.SafeGet(Values, index);
        }

        public IVmxValueKey Value(string name)
        {
            var d = Description as VmxStructDescription;
            // The by-name lookup casts Description to the concrete VmxStructDescription, so
            // Description must be that class. Names are compared exactly, the first match wins,
            // and the method returns null when no member has the name.
            for (int i = 0; i < d.ValueCount; i++)
            {
                if (d.GetValueDescription(i).ValueName == name)
                {
                    return CP.SafeGet(Values, i);
                }
            }
            return null;
        }

        #endregion

        #region コンストラクタ

        public VmxStructKey()
        {
            SetDescription(new VmxStructDescription());
        }

        public VmxStructKey(IVmxStructDescription desc)
        {
            SetDescription(desc);
        }

        /// <summary>
        /// Shares the description object with the source but copies each member value through
        /// VmxValueKey.Clone. That clone copies both value fields and clones the Bezier points, so
        /// editing the copy leaves the source's values untouched.
        /// </summary>
        public VmxStructKey(VmxStructKey k)
            : base(k)
        {
            Description = k.Description;
            // 構造体要素
            Values = new VmxValueKey[k.Values.Length];
            for (int i = 0; i < Values.Length; i++)
            {
                Values[i] = k.Values[i].Clone();
            }
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// Replaces the description and resets every member to a fresh VmxValueKey, discarding
        /// values held before. The array length becomes desc.ValueCount.
        /// </summary>
        public void SetDescription(IVmxStructDescription desc)
        {
            Description = desc;
            // 構造体要素
            Values = new VmxValueKey[desc.ValueCount];
            for (int i = 0; i < Values.Length; i++)
            {
                Values[i] = new VmxValueKey(); 
            }
        }

        #endregion


        #region サブクラスが実装
        /**
         *----------------------------------------------------------------------
         * サブクラスでメソッドを実装
         *----------------------------------------------------------------------
        **/

        public override void ReadBuffer(Stream s, IVmxKeyDescription d)
        {
            // 読込用ディスクリプション
            var desc = d as IVmxStructDescription;
            // A description of any other kind leaves the key unchanged and reads nothing from the
            // stream.
            if (desc == null)
                return;
            // 構造体要素
            Values = new VmxValueKey[desc.ValueCount];
            for (int i = 0; i < Values.Length; i++)
            {
                var vd = desc.GetValueDescription(i);
                // If a member description is missing, reading stops at that index and the
                // remaining slots of the new array stay null.
                if (vd == null)
                    return;
                Values[i] = new VmxValueKey();
                Values[i].ReadStream(s, vd);
            }
        }

        public override void WriteBuffer(Stream s, IVmxKeyDescription d)
        {
            // 書込用ディスクリプション
            var desc = d as IVmxStructDescription;
            // A description of any other kind writes nothing.
            if (desc == null)
                return;
            // 構造体要素
            for (int i = 0; i < Values.Length; i++)
            {
                // Writes as many members as this key holds, taking each member's type and
                // interpolation from the description at the same index.
                var vd = desc.GetValueDescription(i);
                if (vd == null)
                    return;
                Values[i].WriteStream(s, vd);
            }
        }


        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new VmxStructKey(this);
        }

        public new VmxStructKey Clone()
        {
            return new VmxStructKey(this);
        }

        #endregion
    }
}
