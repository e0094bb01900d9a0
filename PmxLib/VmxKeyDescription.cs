/*
 * Base description that carries only a key name. Its virtual ToBytes returns an empty array and
 * FromBytes reads nothing, both ignoring the header, so a derived type has to override them to
 * store anything.
 */
using System;

namespace PmxLib
{
    class VmxKeyDescription : MarshalByRefObject, IVmxKeyDescription, ICloneable
    {
        public string KeyName { get; set; }

        public VmxKeyDescription()
        {
            KeyName = "";
        }
        public VmxKeyDescription( VmxKeyDescription d )
        {
            KeyName = d.KeyName;
        }

        public virtual byte[] ToBytes( IVmxHeader h )
        {
            return new byte[0];
        }

        public virtual void FromBytes( byte[] buf , IVmxHeader h )
        {
        }

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new VmxKeyDescription( this );
        }

        public VmxKeyDescription Clone()
        {
            return new VmxKeyDescription( this );
        }

        #endregion
    }
}
