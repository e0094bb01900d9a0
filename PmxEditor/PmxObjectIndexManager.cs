using System;
using System.Collections.Generic;
using System.Linq;

using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// Keeps the model's index references and object references in step around an edit that
    /// reorders, adds or removes elements: UpdateRef turns the stored indices of everything that
    /// points at a kind of element into object references, and after the edit UpdateIndex turns
    /// them back into indices against the edited lists (a reference to an element that is gone
    /// gives -1). The tables map each element to its position in the lists as they were when
    /// CreateTable_IxToRef ran.
    /// </summary>
    internal class PmxObjectIndexManager
    {
        /// <summary>
        /// Each kind is a single bit, so kinds can be combined into one mask for the methods below.
        /// </summary>
        [Flags]
        public enum ObjectType
        {
            None = 0x0000,
            Vertex = 0x0001,
            Material = 0x0002,
            Bone = 0x0004,
            Morph = 0x0008,
            Body = 0x0010,
            Anchor = 0x0020,
            /// <summary>
            /// HasAnchor treats Anchor_Index exactly like Anchor. It is left out of All, but All
            /// still covers the anchors through the Anchor bit.
            /// </summary>
            Anchor_Index = 0x0040,

            All = Vertex | Material | Bone | Morph | Body | Anchor,
        }

        public Dictionary<PmxVertex, int> VertexIxTable { get; private set; }
        public Dictionary<PmxMaterial, int> MaterialIxTable { get; private set; }
        public Dictionary<PmxBone, int> BoneIxTable { get; private set; }
        public Dictionary<PmxMorph, int> MorphIxTable { get; private set; }
        public Dictionary<PmxBody, int> BodyIxTable { get; private set; }
        public Dictionary<Anchor, int> AnchorIxTable { get; private set; }

        public PmxObjectIndexManager()
        {
            this.ClearTable();
        }

        /// <summary>
        /// New dictionaries are assigned rather than the old ones cleared, so a table fetched from
        /// a property earlier keeps its contents.
        /// </summary>
        public void ClearTable()
        {
            this.VertexIxTable = new Dictionary<PmxVertex, int>();
            this.MaterialIxTable = new Dictionary<PmxMaterial, int>();
            this.BoneIxTable = new Dictionary<PmxBone, int>();
            this.MorphIxTable = new Dictionary<PmxMorph, int>();
            this.BodyIxTable = new Dictionary<PmxBody, int>();
            this.AnchorIxTable = new Dictionary<Anchor, int>();
        }

        /// <summary>
        /// True when the two masks share any bit, so a combined mask such as All matches every kind
        /// it contains.
        /// </summary>
        static bool Has(ObjectType obj, ObjectType t)
        {
            return (obj & t) != 0;
        }

        static bool HasAnchor(ObjectType obj)
        {
            return Has(obj, ObjectType.Anchor) || Has(obj, ObjectType.Anchor_Index);
        }

        /// <summary>
        /// Null when the model has no skeleton or no anchor manager. Every caller checks for this
        /// and skips the anchors.
        /// </summary>
        static List<Anchor> GetAnchorList(PmxS pmx)
        {
            if (pmx.Skeleton == null || pmx.Skeleton.AnchorManager == null)
            {
                return null;
            }
            return pmx.Skeleton.AnchorManager.AnchorList;
        }

        /// <summary>
        /// Builds the element-to-position tables of the given kinds from the current lists.
        /// </summary>
        public void CreateTable_IxToRef(PmxS pmx, ObjectType obj)
        {
            // Only the tables for the requested kinds are replaced; the others keep what an
            // earlier call or ClearTable left. This mask must therefore cover every kind
            // UpdateIndex will later be asked for.
            if (Has(obj, ObjectType.Vertex))
            {
                this.VertexIxTable = CP.ListToTable(pmx.VertexList);
            }
            if (Has(obj, ObjectType.Material))
            {
                this.MaterialIxTable = CP.ListToTable(pmx.MaterialList);
            }
            if (Has(obj, ObjectType.Bone))
            {
                this.BoneIxTable = CP.ListToTable(pmx.BoneList);
            }
            if (Has(obj, ObjectType.Morph))
            {
                this.MorphIxTable = CP.ListToTable(pmx.MorphList);
            }
            if (Has(obj, ObjectType.Body))
            {
                this.BodyIxTable = CP.ListToTable(pmx.BodyList);
            }
            if (HasAnchor(obj))
            {
                List<Anchor> anchors = GetAnchorList(pmx);
                // Without an anchor list the table is still replaced, by an empty one. Anchor
                // lookups then give -1 rather than positions left from an earlier model.
                this.AnchorIxTable = (anchors != null) ? CP.ListToTable(anchors) : new Dictionary<Anchor, int>();
            }
        }

        /// <summary>
        /// A null reference and an element the table does not hold both give -1. Afterwards a
        /// removed element cannot be told apart from a reference that was never set.
        /// </summary>
        static int IndexOf<T>(Dictionary<T, int> table, T item) where T : class
        {
            if (item == null || !table.ContainsKey(item))
            {
                return -1;
            }
            return table[item];
        }

        /// <summary>
        /// The new list has one entry per index and the same length as the index list, so positions
        /// line up. An entry with no element stays in its slot as null.
        /// </summary>
        static List<T> RefList<T>(List<T> list, List<int> indices)
        {
            List<T> refs = new List<T>(indices.Count);
            for (int i = 0; i < indices.Count; i++)
            {
                refs.Add(CP.SafeGet(list, indices[i]));
            }
            return refs;
        }

        /// <summary>
        /// The index list is rewritten in place, so the list object the anchor holds stays the same
        /// one. A null reference list leaves the indices untouched. Otherwise references that are
        /// null or missing from the table are dropped, so the list can come back shorter: three
        /// references, one to a removed element, give two indices.
        /// </summary>
        static void IndexList<T>(Dictionary<T, int> table, List<T> refs, List<int> indices) where T : class
        {
            if (refs == null)
            {
                return;
            }
            indices.Clear();
            for (int i = 0; i < refs.Count; i++)
            {
                int ix = IndexOf(table, refs[i]);
                if (ix >= 0)
                {
                    indices.Add(ix);
                }
            }
        }

        /// <summary>
        /// Sets the object references of everything that points at the given kinds from the
        /// stored indices. An index outside the list gives null.
        /// </summary>
        public void UpdateRef(PmxS pmx, ObjectType obj)
        {
            // Each kind is handled on its own. A kind left out of the mask keeps its references as
            // they were, even if its indices have changed.
            if (Has(obj, ObjectType.Vertex))
            {
                List<PmxVertex> vx = pmx.VertexList;
                // Only vertex and UV offsets refer to vertices; other offset kinds in the same
                // morph are left alone here.
                foreach (PmxMorph m in pmx.MorphList)
                {
                    foreach (PmxBaseMorph o in m.OffsetList)
                    {
                        if (o is PmxVertexMorph)
                        {
                            ((PmxVertexMorph)o).RefVertex = CP.SafeGet(vx, o.Index);
                        }
                        else if (o is PmxUVMorph)
                        {
                            ((PmxUVMorph)o).RefVertex = CP.SafeGet(vx, o.Index);
                        }
                    }
                }
                foreach (PmxSoftBody sb in pmx.SoftBodyList)
                {
                    foreach (PmxSoftBody.BodyAnchor a in sb.BodyAnchorList)
                    {
                        a.RefVertex = CP.SafeGet(vx, a.Vertex);
                    }
                    foreach (PmxSoftBody.VertexPin p in sb.VertexPinList)
                    {
                        p.RefVertex = CP.SafeGet(vx, p.Vertex);
                    }
                }
                List<Anchor> anchors = GetAnchorList(pmx);
                if (anchors != null)
                {
                    foreach (Anchor ac in anchors)
                    {
                        // Each call assigns a fresh reference list in place of whatever the anchor
                        // held before.
                        ac.RefMaskVertexList = RefList(vx, ac.MaskVertexList);
                        ac.RefExceptVertexList = RefList(vx, ac.ExceptVertexList);
                    }
                }
            }

            if (Has(obj, ObjectType.Material))
            {
                List<PmxMaterial> mt = pmx.MaterialList;
                foreach (PmxMorph m in pmx.MorphList)
                {
                    foreach (PmxBaseMorph o in m.OffsetList)
                    {
                        PmxMaterialMorph mm = o as PmxMaterialMorph;
                        if (mm != null)
                        {
                            // An index of -1 on a material morph means all materials. It becomes
                            // the RefAllMaterial sentinel instead of a lookup, and UpdateIndex
                            // turns that sentinel back into -1.
                            mm.RefMaterial = (mm.Index == -1) ? PmxMaterialMorph.RefAllMaterial : CP.SafeGet(mt, mm.Index);
                        }
                    }
                }
                foreach (PmxSoftBody sb in pmx.SoftBodyList)
                {
                    sb.RefMaterial = CP.SafeGet(mt, sb.Material);
                }
                List<Anchor> anchors = GetAnchorList(pmx);
                if (anchors != null)
                {
                    foreach (Anchor ac in anchors)
                    {
                        ac.RefMaskMaterialList = RefList(mt, ac.MaskMaterialList);
                        ac.RefExceptMaterialList = RefList(mt, ac.ExceptMaterialList);
                    }
                }
            }

            if (Has(obj, ObjectType.Bone))
            {
                List<PmxBone> bn = pmx.BoneList;
                foreach (PmxVertex v in pmx.VertexList)
                {
                    for (int i = 0; i < v.Weight.Length; i++)
                    {
                        v.Weight[i].RefBone = CP.SafeGet(bn, v.Weight[i].Bone);
                    }
                }
                foreach (PmxBone b in bn)
                {
                    b.RefParent = CP.SafeGet(bn, b.Parent);
                    b.RefTo_Bone = CP.SafeGet(bn, b.To_Bone);
                    b.RefAppendParent = CP.SafeGet(bn, b.AppendParent);
                    b.IK.RefTarget = CP.SafeGet(bn, b.IK.Target);
                    foreach (PmxIK.IKLink link in b.IK.LinkList)
                    {
                        link.RefBone = CP.SafeGet(bn, link.Bone);
                    }
                }
                foreach (PmxMorph m in pmx.MorphList)
                {
                    foreach (PmxBaseMorph o in m.OffsetList)
                    {
                        PmxBoneMorph bm = o as PmxBoneMorph;
                        if (bm != null)
                        {
                            bm.RefBone = CP.SafeGet(bn, bm.Index);
                        }
                    }
                }
                foreach (PmxNode n in pmx.NodeList)
                {
                    foreach (PmxNode.NodeElement e in n.ElementList)
                    {
                        // A node element's Index means a bone or a morph depending on ElementType.
                        // Only bone elements are touched here; morph elements are handled under
                        // the Morph kind.
                        if (e.ElementType == PmxNode.ElementType.Bone)
                        {
                            e.RefBone = CP.SafeGet(bn, e.Index);
                        }
                    }
                }
                foreach (PmxBody b in pmx.BodyList)
                {
                    b.RefBone = CP.SafeGet(bn, b.Bone);
                }
                List<Anchor> anchors = GetAnchorList(pmx);
                if (anchors != null)
                {
                    foreach (Anchor ac in anchors)
                    {
                        ac.RefBone = CP.SafeGet(bn, ac.Bone);
                    }
                }
            }

            if (Has(obj, ObjectType.Morph))
            {
                List<PmxMorph> mp = pmx.MorphList;
                foreach (PmxMorph m in mp)
                {
                    foreach (PmxBaseMorph o in m.OffsetList)
                    {
                        PmxGroupMorph gm = o as PmxGroupMorph;
                        if (gm != null)
                        {
                            gm.RefMorph = CP.SafeGet(mp, gm.Index);
                        }
                    }
                }
                foreach (PmxNode n in pmx.NodeList)
                {
                    foreach (PmxNode.NodeElement e in n.ElementList)
                    {
                        if (e.ElementType == PmxNode.ElementType.Morph)
                        {
                            e.RefMorph = CP.SafeGet(mp, e.Index);
                        }
                    }
                }
            }

            if (Has(obj, ObjectType.Body))
            {
                List<PmxBody> bd = pmx.BodyList;
                foreach (PmxJoint j in pmx.JointList)
                {
                    j.RefBodyA = CP.SafeGet(bd, j.BodyA);
                    j.RefBodyB = CP.SafeGet(bd, j.BodyB);
                }
                foreach (PmxMorph m in pmx.MorphList)
                {
                    foreach (PmxBaseMorph o in m.OffsetList)
                    {
                        PmxImpulseMorph im = o as PmxImpulseMorph;
                        if (im != null)
                        {
                            im.RefBody = CP.SafeGet(bd, im.Index);
                        }
                    }
                }
                foreach (PmxSoftBody sb in pmx.SoftBodyList)
                {
                    foreach (PmxSoftBody.BodyAnchor a in sb.BodyAnchorList)
                    {
                        a.RefBody = CP.SafeGet(bd, a.Body);
                    }
                }
            }

            if (HasAnchor(obj))
            {
                List<Anchor> anchors = GetAnchorList(pmx);
                if (anchors != null)
                {
                    foreach (Anchor ac in anchors)
                    {
                        // Parent and mirror anchors are positions in the anchor list itself, so
                        // they are resolved against that list.
                        ac.RefParentAnchor = CP.SafeGet(anchors, ac.ParentAnchor);
                        ac.RefMirrorAnchor = CP.SafeGet(anchors, ac.MirrorAnchor);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the stored indices of everything that points at the given kinds from the object
        /// references, through the tables. A null reference or one no table holds gives -1; in
        /// the index lists of the anchors it is dropped.
        /// </summary>
        public void UpdateIndex(PmxS pmx, ObjectType obj)
        {
            // This reads the tables, not the lists, so CreateTable_IxToRef must run on the edited
            // lists before this call. Tables built before the edit would give every element its
            // old position.
            if (Has(obj, ObjectType.Vertex))
            {
                var t = this.VertexIxTable;
                foreach (PmxMorph m in pmx.MorphList)
                {
                    foreach (PmxBaseMorph o in m.OffsetList)
                    {
                        if (o is PmxVertexMorph)
                        {
                            o.Index = IndexOf(t, ((PmxVertexMorph)o).RefVertex);
                        }
                        else if (o is PmxUVMorph)
                        {
                            o.Index = IndexOf(t, ((PmxUVMorph)o).RefVertex);
                        }
                    }
                }
                foreach (PmxSoftBody sb in pmx.SoftBodyList)
                {
                    foreach (PmxSoftBody.BodyAnchor a in sb.BodyAnchorList)
                    {
                        a.Vertex = IndexOf(t, a.RefVertex);
                    }
                    foreach (PmxSoftBody.VertexPin p in sb.VertexPinList)
                    {
                        p.Vertex = IndexOf(t, p.RefVertex);
                    }
                }
                List<Anchor> anchors = GetAnchorList(pmx);
                if (anchors != null)
                {
                    foreach (Anchor ac in anchors)
                    {
                        IndexList(t, ac.RefMaskVertexList, ac.MaskVertexList);
                        IndexList(t, ac.RefExceptVertexList, ac.ExceptVertexList);
                    }
                }
            }

            if (Has(obj, ObjectType.Material))
            {
                var t = this.MaterialIxTable;
                foreach (PmxMorph m in pmx.MorphList)
                {
                    foreach (PmxBaseMorph o in m.OffsetList)
                    {
                        PmxMaterialMorph mm = o as PmxMaterialMorph;
                        if (mm != null)
                        {
                            // The sentinel is checked before the lookup so it always goes back to
                            // -1. A material that has left the table also gives -1, through
                            // IndexOf.
                            mm.Index = (mm.RefMaterial == PmxMaterialMorph.RefAllMaterial) ? -1 : IndexOf(t, mm.RefMaterial);
                        }
                    }
                }
                foreach (PmxSoftBody sb in pmx.SoftBodyList)
                {
                    sb.Material = IndexOf(t, sb.RefMaterial);
                }
                List<Anchor> anchors = GetAnchorList(pmx);
                if (anchors != null)
                {
                    foreach (Anchor ac in anchors)
                    {
                        IndexList(t, ac.RefMaskMaterialList, ac.MaskMaterialList);
                        IndexList(t, ac.RefExceptMaterialList, ac.ExceptMaterialList);
                    }
                }
            }

            if (Has(obj, ObjectType.Bone))
            {
                var t = this.BoneIxTable;
                foreach (PmxVertex v in pmx.VertexList)
                {
                    for (int i = 0; i < v.Weight.Length; i++)
                    {
                        v.Weight[i].Bone = IndexOf(t, v.Weight[i].RefBone);
                    }
                }
                foreach (PmxBone b in pmx.BoneList)
                {
                    b.Parent = IndexOf(t, b.RefParent);
                    b.To_Bone = IndexOf(t, b.RefTo_Bone);
                    b.AppendParent = IndexOf(t, b.RefAppendParent);
                    b.IK.Target = IndexOf(t, b.IK.RefTarget);
                    foreach (PmxIK.IKLink link in b.IK.LinkList)
                    {
                        link.Bone = IndexOf(t, link.RefBone);
                    }
                }
                foreach (PmxMorph m in pmx.MorphList)
                {
                    foreach (PmxBaseMorph o in m.OffsetList)
                    {
                        PmxBoneMorph bm = o as PmxBoneMorph;
                        if (bm != null)
                        {
                            bm.Index = IndexOf(t, bm.RefBone);
                        }
                    }
                }
                foreach (PmxNode n in pmx.NodeList)
                {
                    foreach (PmxNode.NodeElement e in n.ElementList)
                    {
                        if (e.ElementType == PmxNode.ElementType.Bone)
                        {
                            e.Index = IndexOf(t, e.RefBone);
                        }
                    }
                }
                foreach (PmxBody b in pmx.BodyList)
                {
                    b.Bone = IndexOf(t, b.RefBone);
                }
                List<Anchor> anchors = GetAnchorList(pmx);
                if (anchors != null)
                {
                    foreach (Anchor ac in anchors)
                    {
                        ac.Bone = IndexOf(t, ac.RefBone);
                    }
                }
            }

            if (Has(obj, ObjectType.Morph))
            {
                var t = this.MorphIxTable;
                foreach (PmxMorph m in pmx.MorphList)
                {
                    foreach (PmxBaseMorph o in m.OffsetList)
                    {
                        PmxGroupMorph gm = o as PmxGroupMorph;
                        if (gm != null)
                        {
                            gm.Index = IndexOf(t, gm.RefMorph);
                        }
                    }
                }
                foreach (PmxNode n in pmx.NodeList)
                {
                    foreach (PmxNode.NodeElement e in n.ElementList)
                    {
                        if (e.ElementType == PmxNode.ElementType.Morph)
                        {
                            e.Index = IndexOf(t, e.RefMorph);
                        }
                    }
                }
            }

            if (Has(obj, ObjectType.Body))
            {
                var t = this.BodyIxTable;
                foreach (PmxJoint j in pmx.JointList)
                {
                    j.BodyA = IndexOf(t, j.RefBodyA);
                    j.BodyB = IndexOf(t, j.RefBodyB);
                }
                foreach (PmxMorph m in pmx.MorphList)
                {
                    foreach (PmxBaseMorph o in m.OffsetList)
                    {
                        PmxImpulseMorph im = o as PmxImpulseMorph;
                        if (im != null)
                        {
                            im.Index = IndexOf(t, im.RefBody);
                        }
                    }
                }
                foreach (PmxSoftBody sb in pmx.SoftBodyList)
                {
                    foreach (PmxSoftBody.BodyAnchor a in sb.BodyAnchorList)
                    {
                        a.Body = IndexOf(t, a.RefBody);
                    }
                }
            }

            if (HasAnchor(obj))
            {
                List<Anchor> anchors = GetAnchorList(pmx);
                if (anchors != null)
                {
                    // Parent and mirror links go through the anchor table, so it too must come
                    // from the edited anchor list for these indices to match it.
                    var t = this.AnchorIxTable;
                    foreach (Anchor ac in anchors)
                    {
                        ac.ParentAnchor = IndexOf(t, ac.RefParentAnchor);
                        ac.MirrorAnchor = IndexOf(t, ac.RefMirrorAnchor);
                    }
                }
            }
        }
    }
}
