/*
 * Abstract remotable base whose subclasses each supply an array of class names.
 */
using System;

namespace PXCPlugin
{
    public abstract class RegisterBase : MarshalByRefObject
    {
        public abstract string[] ClassNames
        {
            get;
        }
    }
}
