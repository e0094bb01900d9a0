using System;
using System.Collections.Generic;
using System.IO;

namespace PmxLib
{
    /// <summary>
    /// A display frame. The model's first two frames, Root and the expression frame, are system
    /// frames (the special flag of the file).
    /// </summary>
    internal class PmxNode : IPmxObjectKey, IPmxStreamIO, ICloneable, INXName
    {
        /// <summary>
        /// The values are the one-byte element type in the file.
        /// </summary>
        public enum ElementType
        {
            Bone = 0,
            Morph = 1,

            BONE = Bone,
            MORPH = Morph,
        }

        /// <summary>
        /// One entry of a display frame: a bone or morph index. The stream methods do not read or
        /// write RefBone and RefMorph.
        /// </summary>
        public class NodeElement : ICloneable
        {
            public ElementType ElementType;
            public int Index;
            public PmxBone RefBone;
            public PmxMorph RefMorph;

            public NodeElement()
            {
                this.ElementType = ElementType.Bone;
                // -1 until an index is set.
                this.Index = -1;
            }

            /// <summary>
            /// Copies the RefBone and RefMorph references, so a copy points at the same bone and
            /// morph objects.
            /// </summary>
            public NodeElement(NodeElement e)
            {
                this.ElementType = e.ElementType;
                this.Index = e.Index;
                this.RefBone = e.RefBone;
                this.RefMorph = e.RefMorph;
            }

            public static NodeElement BoneElement(int index)
            {
                return new NodeElement() { ElementType = ElementType.Bone, Index = index };
            }

            public static NodeElement MorphElement(int index)
            {
                return new NodeElement() { ElementType = ElementType.Morph, Index = index };
            }

            public void FromStreamEx(Stream s, PmxElementFormat f)
            {
                this.ElementType = (ElementType)PmxStreamHelper.ReadElement_Int32(s, 1, false);
                // The type byte is read first because it picks the index width: BoneSize for
                // bones, MorphSize for any other value.
                this.Index = PmxStreamHelper.ReadElement_Int32(s, (this.ElementType == ElementType.Bone) ? f.BoneSize : f.MorphSize, true);
            }

            public void ToStreamEx(Stream s, PmxElementFormat f)
            {
                PmxStreamHelper.WriteElement_Int32(s, (int)this.ElementType, 1, false);
                // Must make the same width choice as FromStreamEx, or every later field in the
                // file shifts.
                PmxStreamHelper.WriteElement_Int32(s, this.Index, (this.ElementType == ElementType.Bone) ? f.BoneSize : f.MorphSize, true);
            }

            object ICloneable.Clone()
            {
                return new NodeElement(this);
            }

            public NodeElement Clone()
            {
                return new NodeElement(this);
            }
        }

        public string Name { get; set; }
        public string NameE { get; set; }
        public bool SystemNode { get; set; }
        public List<NodeElement> ElementList { get; set; }

        PmxObject IPmxObjectKey.ObjectKey
        {
            get { return PmxObject.NodeList; }
        }

        public string NXName
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        public PmxNode()
        {
            this.Name = "";
            this.NameE = "";
            this.SystemNode = false;
            this.ElementList = new List<NodeElement>();
        }

        /// <summary>
        /// this() runs first, so with nonStr the names stay "".
        /// </summary>
        public PmxNode(PmxNode node, bool nonStr = false)
            : this()
        {
            this.FromPmxNode(node, nonStr);
        }

        public void FromPmxNode(PmxNode node, bool nonStr = false)
        {
            if (!nonStr)
            {
                this.Name = node.Name;
                this.NameE = node.NameE;
            }
            this.SystemNode = node.SystemNode;
            // A fresh list of cloned elements. The clones still share RefBone and RefMorph with
            // the source.
            this.ElementList = new List<NodeElement>(node.ElementList.Count);
            for (int i = 0; i < node.ElementList.Count; i++)
            {
                this.ElementList.Add(node.ElementList[i].Clone());
            }
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            int enc = (int)f.StringEnc;
            this.Name = PmxStreamHelper.ReadString(s, enc);
            this.NameE = PmxStreamHelper.ReadString(s, enc);
            this.SystemNode = PmxStreamHelper.ReadElement_Bool(s);
            int count = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            this.ElementList.Clear();
            // A negative count makes the Capacity setter throw ArgumentOutOfRangeException.
            this.ElementList.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                NodeElement e = new NodeElement();
                e.FromStreamEx(s, f);
                this.ElementList.Add(e);
            }
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            int enc = (int)f.StringEnc;
            PmxStreamHelper.WriteString(s, this.Name, enc);
            PmxStreamHelper.WriteString(s, this.NameE, enc);
            PmxStreamHelper.WriteElement_Bool(s, this.SystemNode);
            PmxStreamHelper.WriteElement_Int32(s, this.ElementList.Count, 4, true);
            for (int i = 0; i < this.ElementList.Count; i++)
            {
                this.ElementList[i].ToStreamEx(s, f);
            }
        }

        object ICloneable.Clone()
        {
            return new PmxNode(this);
        }

        public PmxNode Clone()
        {
            return new PmxNode(this);
        }
    }
}
