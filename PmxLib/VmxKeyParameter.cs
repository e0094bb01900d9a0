/*
 * Per-key parameter with an ID and a selection flag, defaulting to ID -1 and not selected. Both
 * Clone methods return a new object with both fields copied through the copy constructor.
 */
using System;

namespace PmxLib
{
    class VmxKeyParameter : MarshalByRefObject, ICloneable
    {
        public int ID;
        public bool Selected;

        public VmxKeyParameter()
        {
            ID = -1;
            Selected = false;
        }
        public VmxKeyParameter( VmxKeyParameter p )
        {
            ID = p.ID;
            Selected = p.Selected;
        }

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new VmxKeyParameter( this );
        }

        public VmxKeyParameter Clone()
        {
            return new VmxKeyParameter( this );
        }

        #endregion
    }
}
