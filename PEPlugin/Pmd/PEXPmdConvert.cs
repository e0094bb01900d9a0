/*
 * Converts a model whose parts refer to each other by object (PEXPmd) into one that refers by list
 * position (PEPmd). It clones and normalizes the input, then builds position maps for the
 * vertices, bones, expressions and bodies. Each section is then converted in turn, and every
 * reference is replaced with the position looked up in these maps. A reference that cannot be
 * resolved falls back to a default index, or is dropped from lists. The other methods hand
 * conversion back, or normalization, straight to PEXPmd.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PEPlugin.Pmd
{
    internal class PEXPmdConvert
    {
        static public PEPmd ConvertToPmd(PEXPmd pex)
        {
            // Work happens on a normalized clone, so the caller's model is not normalized by this
            // call.
            var pe = new PEPmd();
            PEXPmd pex_ = (PEXPmd)pex.Clone();
            Normalize(pex_);

            // Every map is filled before any section is converted, because later sections point
            // forward and backward into the lists. Dictionary.Add throws if the same object
            // appears twice in a list.
            var tVertex = new Dictionary<PEXVertex, int>(pex_.Vertex.Count);
            var tBone = new Dictionary<PEXBone, int>(pex_.Bone.Count);
            var tExp = new Dictionary<PEXExpression, int>(pex_.Expression.Count);
            var tBody = new Dictionary<PEXBody, int>(pex_.Body.Count);
            var tJoint = new Dictionary<PEXJoint, int>(pex_.Joint.Count);
            int count = pex_.Vertex.Count;
            for (int i = 0; i < count; i++) { tVertex.Add((PEXVertex)(pex_.Vertex[i]), i); }
            count = pex_.Bone.Count;
            for (int i = 0; i < count; i++) { tBone.Add((PEXBone)(pex_.Bone[i]), i); }
            // This second bone map holds the same positions, keyed by the PmxBone type that
            // RefAppendParent returns.
            var tBone2 = new Dictionary<PmxLib.PmxBone, int>(count);
            for (int i = 0; i < count; i++) { tBone2.Add((PmxLib.PmxBone)(pex_.Bone[i]), i); }
            count = pex_.Expression.Count;
            for (int i = 0; i < count; i++) { tExp.Add((PEXExpression)(pex_.Expression[i]), i); }
            count = pex_.Body.Count;
            for (int i = 0; i < count; i++) { tBody.Add((PEXBody)(pex_.Body[i]), i); }
            count = pex_.Joint.Count;
            for (int i = 0; i < count; i++) { tJoint.Add((PEXJoint)(pex_.Joint[i]), i); }

            pe.Header = pex_.Header;

            count = pex_.Vertex.Count;
            (pe.Vertex as List<IPEVertex>).Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var m = (PEXVertex)(pex_.Vertex[i]);
                var v = (PEVertex)(m);
                // A bone reference that cannot be resolved becomes index 0, not -1.
                v.Bone1 = 0;
                PEXBone b1 = (PEXBone)(m.Bone1);
                if (b1 != null && tBone.ContainsKey(b1))
                {
                    v.Bone1 = tBone[b1];
                }
                v.Bone2 = 0;
                PEXBone b2 = (PEXBone)(m.Bone2);
                if (b2 != null && tBone.ContainsKey(b2))
                {
                    v.Bone2 = tBone[b2];
                }
                pe.Vertex.Add(v);
            }

            count = pex_.Material.Count;
            (pe.Material as List<IPEMaterial>).Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var m = (PEXMaterial)(pex_.Material[i]);
                var m2 = (PEMaterial)(m);
                // Faces are flattened into pe.Face as three vertex indices each, appended material
                // by material. For example, a material with 2 faces adds 6 entries and gets
                // FaceVertexCount 6, so each material's faces sit right after the previous
                // material's.
                var faceCount = m.Faces.Count;
                for (int j = 0; j < faceCount; j++)
                {
                    var face1 = (PEXVertex)(m.Faces[j].Vertex1);
                    var face2 = (PEXVertex)(m.Faces[j].Vertex2);
                    var face3 = (PEXVertex)(m.Faces[j].Vertex3);
                    int index1 = 0, index2 = 0, index3 = 0;
                    // A vertex missing from the map is written as index 0.
                    if (tVertex.ContainsKey(face1)) { index1 = tVertex[face1]; }
                    if (tVertex.ContainsKey(face2)) { index2 = tVertex[face2]; }
                    if (tVertex.ContainsKey(face3)) { index3 = tVertex[face3]; }
                    pe.Face.Add(index1); pe.Face.Add(index2); pe.Face.Add(index3);
                }
                m2.FaceVertexCount = faceCount * 3;
                pe.Material.Add(m2);
            }

            int count2 = pex_.Bone.Count;
            (pe.Bone as List<IPEBone>).Capacity = count2;
            for (int i = 0; i < count2; i++)
            {
                var m = (pex_.Bone[i]);
                var v = (PEBone)(m);
                var parent = (PEXBone)(m.Parent);
                var to = (PEXBone)(m.To);
                var ikParent = (PEXBone)(m.IKParent);
                // Parent uses -1 for "none", while To and IKParent fall back to 0.
                v.Parent = -1;
                if (parent != null && tBone.ContainsKey(parent))
                {
                    v.Parent = tBone[parent];
                }
                v.To = 0;
                if (to != null && tBone.ContainsKey(to))
                {
                    v.To = tBone[to];
                }
                v.IKParent = 0;
                if (ikParent != null && tBone.ContainsKey(ikParent))
                {
                    v.IKParent = tBone[ikParent];
                }
                // AppendParent is only overwritten when the reference resolves; otherwise it keeps
                // whatever the conversion produced.
                var append = ((v as PmxLib.PmxBone).RefAppendParent);
                if (append != null && tBone2.ContainsKey(append))
                {
                    (v as PmxLib.PmxBone).AppendParent = tBone2[append];
                }
                BoneKind type = m.Kind;
                // This runs after IKParent was resolved and overwrites it for this bone kind, so
                // the field holds RotationRatio instead of a bone index.
                if (type == BoneKind.WrittenWithTargetBone)
                {
                    v.IKParent = m.RotationRatio;
                }
                pe.Bone.Add(v);
            }

            count = pex_.IK.Count;
            (pe.IK as List<IPEIK>).Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var k = pex_.IK[i];
                var k2 = (PEIK)(k);
                var bone1 = (PEXBone)(k.IK);
                k2.IK = 0;
                if (bone1 != null && tBone.ContainsKey(bone1))
                {
                    k2.IK = tBone[bone1];
                }
                var bone2 = (PEXBone)(k.Target);
                k2.Target = 0;
                if (bone2 != null && tBone.ContainsKey(bone2))
                {
                    k2.Target = tBone[bone2];
                }
                // Links are rebuilt from the source references. Unresolved ones are skipped, so
                // the resulting list can be shorter than the source.
                k2.Links.Clear();
                int linkCount = k.Links.Count;
                for (int j = 0; j < linkCount; j++)
                {
                    var link = (PEXBone)(k.Links[j]);
                    if (link != null && tBone.ContainsKey(link))
                    {
                        k2.Links.Add(tBone[link]);
                    }
                }

                // The PmxIK link list is kept in step with the resolved indices. If the counts
                // match, only the bone index of each existing IKLink is updated, keeping its other
                // data. If they differ, the list is rebuilt with fresh IKLink entries. For
                // example, 3 source links with 1 unresolved gives 2 links, so the list is rebuilt.
                var k3 = (IPEIK)(k2);
                linkCount = k3.Links.Count;
                var plk = (k as PmxLib.PmxIK);
                if (plk.LinkList.Count == linkCount)
                {
                    for (int j = 0; j < plk.LinkList.Count; j++)
                    {
                        plk.LinkList[j].Bone = k3.Links[j];
                    }
                }
                else
                {
                    plk.LinkList.Clear();
                    for (int j = 0; j < linkCount; j++)
                    {
                        plk.LinkList.Add(new PmxLib.PmxIK.IKLink());
                        plk.LinkList[j].Bone = k3.Links[j];
                    }
                }

                pe.IK.Add(k2);
            }

            int count4 = pex_.Expression.Count;
            (pe.Expression as List<IPEExpression>).Capacity = count4;
            for (int i = 0; i < count4; i++)
            {
                var m = pex_.Expression[i];
                var v = (PEExpression)m;
                // Each offset's Index becomes the position of its vertex, or 0 if the vertex is
                // not in the map.
                v.Offsets.Clear();
                foreach (var o in m.Offsets)
                {
                    var o2 = (PEExpressionOffset)o;
                    {
                        o2.Index = 0;
                        if (o.Vertex != null && tVertex.ContainsKey((PEXVertex)(o.Vertex)))
                        {
                            o2.Index = tVertex[(PEXVertex)(o.Vertex)];
                        }
                    }
                    v.Offsets.Add(o2);
                }
                pe.Expression.Add(v);
            }
            // Frame expressions that are not in the expression list are silently dropped, so
            // pe.FrameExpression can be shorter than the source.
            int count5 = pex_.FrameExpression.Count;
            for (int i = 0; i < count5; i++)
            {
                var exp = (PEXExpression)(pex_.FrameExpression[i]);
                if (tExp.ContainsKey(exp))
                {
                    pe.FrameExpression.Add(tExp[exp]);
                }
            }

            count = pex_.FrameBone.Count;
            (pe.FrameBone as List<IPEFrameBone>).Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var b = pex_.FrameBone[i];
                var b2 = (PEFrameNode)(b);
                // Frame bone entries keep only the bones that resolve; the others are dropped.
                b2.Bones.Clear();
                var boneCount = b.Bones.Count;
                for (int j = 0; j < boneCount; j++)
                {
                    var bone = (PEXBone)(b.Bones[j]);
                    if (bone != null && tBone.ContainsKey(bone))
                    {
                        b2.Bones.Add(tBone[bone]);
                    }
                }
                pe.FrameBone.Add(b2);
            }

            // Only the overlapping slots are copied. Extra source names are ignored, and extra
            // target slots keep their existing values.
            count = Math.Min(pex_.ToonName.Length, pe.ToonName.Length);
            for (int i = 0; i < count; i++)
            {
                pe.ToonName[i] = pex_.ToonName[i];
            }

            count = pex_.Body.Count;
            (pe.Body as List<IPEBody>).Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var v = pex_.Body[i];
                var v2 = (PEBody)(v);
                var b = (PEXBone)(v.Bone);
                // -1 marks a body not attached to any bone.
                v2.Bone = -1;
                if (b != null && tBone.ContainsKey(b))
                {
                    v2.Bone = tBone[b];
                }
                pe.Body.Add(v2);
            }

            count = pex_.Joint.Count;
            (pe.Joint as List<IPEJoint>).Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var j = pex_.Joint[i];
                var j2 = (PEJoint)(j);
                var a = (PEXBody)(j.BodyA);
                // Each joint end that cannot be resolved to a body stays -1.
                j2.BodyA = -1;
                if (a != null && tBody.ContainsKey(a))
                {
                    j2.BodyA = tBody[a];
                }
                var b = (PEXBody)(j.BodyB);
                j2.BodyB = -1;
                if (b != null && tBody.ContainsKey(b))
                {
                    j2.BodyB = tBody[b];
                }
                pe.Joint.Add(j2);
            }

            return pe;
        }

        /// <summary>
        /// The reverse direction is done entirely by the PEXPmd constructor.
        /// </summary>
        static public PEXPmd ConvertFromPmd(PEPmd pe)
        {
            return new PEXPmd(pe);
        }

        /// <summary>
        /// ConvertToPmd calls this on its clone before building the position maps.
        /// </summary>
        static public void Normalize(PEXPmd pex)
        {
            PEXPmd.Normalize(pex);
        }

        static public void Normalize2(PEXPmd pex)
        {
            PEXPmd.Normalize2(pex);
        }
    }
}
