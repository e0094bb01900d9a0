/*
 * Holds one soft body anchor, made of a Body, a Vertex and a Near flag, with cloning through a
 * copy constructor. Clear resets the two references to null and Near to false.
 */
using System;
using SlimDX;
using PEPlugin.Pmx;

namespace PXCPlugin.Pmx
{
    // ソフトボディアンカー
    class PXCSoftBodyAnchor : IPXSoftBodyAnchor, ICloneable
    {
        public PXCSoftBodyAnchor()
        {
            Clear();
        }

        /// <summary>
        /// Body and Vertex are copied as references, so a clone points at the same body and vertex
        /// objects.
        /// </summary>
        public PXCSoftBodyAnchor(PXCSoftBodyAnchor ac)
        {
            Body = ac.Body;
            Vertex = ac.Vertex;
            Near = ac.Near;
        }

        public void Clear()
        {
            Body = null;
            Vertex = null;
            Near = false;
        }

        public IPXBody Body { get; set; }
        public IPXVertex Vertex { get; set; }
        public bool Near { get; set; }

        // IClone

        object ICloneable.Clone()
        {
            return new PXCSoftBodyAnchor(this);
        }

        public PXCSoftBodyAnchor Clone()
        {
            return new PXCSoftBodyAnchor(this);
        }
    }
}
