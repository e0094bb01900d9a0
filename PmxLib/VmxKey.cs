/*
 * Base key with a frame number and an optional parameter. Its byte conversion does nothing here
 * and is virtual, so derived key types can supply a format that uses the key description.
 */
using System;

namespace PmxLib
{
    class VmxKey : MarshalByRefObject, IVmxKey, ICloneable
    {
        public int Frame { get; set; }
        public VmxKeyParameter Parameter { get; set; }

        public VmxKey()
        {
            Frame = 0;
            Parameter = null;
        }
        public VmxKey( VmxKey k )
        {
            Frame = k.Frame;
            // The parameter is cloned rather than shared, so editing a copy's parameter leaves the
            // original's alone; a null parameter stays null.
            if ( k.Parameter != null )
            {
                Parameter = k.Parameter.Clone();
            }
        }


        public virtual byte[] ToBytes( IVmxKeyDescription d )
        {
            return new byte[0];
        }

        public virtual void FromBytes( byte[] buf , IVmxKeyDescription d )
        {
        }

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new VmxKey( this );
        }

        public VmxKey Clone()
        {
            return new VmxKey( this );
        }

        #endregion
    }
}
