using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PmxLib;
using SlimDX;
using Xunit;

namespace PmxEditor.Tests
{
    /// <summary>
    /// Opening and saving models the way PmxForm does: a .pmx opens with new PmxS(path) and is
    /// saved with ToFile after the version menu has set SaveVersion; a .pmd goes through MMD_Pmd
    /// and PmxConvert both ways.
    /// </summary>
    [Collection("Locks")]
    public class PmxFileTests
    {
        /// <summary>
        /// The "N" Guid gives 32 hex digits with no dashes, so every call names a new file and
        /// tests never share one.
        /// </summary>
        static string TempPath(string ext)
        {
            return Path.Combine(Path.GetTempPath(), "PmxFileTests_" + Guid.NewGuid().ToString("N") + ext);
        }

        /// <summary>
        /// Save as the File menu does (version first, then SavePMX's ToFile) and open as
        /// PmxForm.FileToPmx does.
        /// </summary>
        static PmxS SaveAndOpen(PmxS pmx, PmxSaveVersion ver)
        {
            string path = TempPath(".pmx");
            try
            {
                // SaveVersion is set before ToFile because ToFile writes the version it holds at
                // that moment.
                pmx.SaveVersion = ver;
                Assert.True(pmx.ToFile(path));
                return new PmxS(path);
            }
            finally
            {
                // The file is gone before the caller sees the model, so everything the tests check
                // must come from what the PmxS constructor read.
                File.Delete(path);
            }
        }

        /// <summary>
        /// A model with one item of each kind the PMX 2.0 format holds.
        /// </summary>
        static PmxS MakeModel()
        {
            PmxS pmx = new PmxS();
            // The Japanese names and the CRLF in the comment check that the text encoding and line
            // breaks come back unchanged.
            pmx.ModelInfo.ModelName = "試験モデル";
            pmx.ModelInfo.ModelNameE = "Test model";
            pmx.ModelInfo.Comment = "コメント\r\n二行目";
            pmx.ModelInfo.CommentE = "comment";

            // bones: a root that moves, a bone with axis / local frame / external parent, an
            // append bone and an IK bone with a limited and an unlimited link
            PmxBone root = new PmxBone() { Name = "全ての親", NameE = "master", To_Bone = 1 };
            root.SetFlag(PmxBone.BoneFlags.Translation, true);
            PmxBone upper = new PmxBone() { Name = "上半身", NameE = "upper", Position = new Vector3(0f, 10f, 0.5f), Parent = 0, Level = 1 };
            // With ToBone off, the tail is stored as To_Offset rather than as a bone index.
            upper.SetFlag(PmxBone.BoneFlags.ToBone, false);
            upper.To_Offset = new Vector3(0f, 2.5f, 0f);
            upper.SetFlag(PmxBone.BoneFlags.FixAxis | PmxBone.BoneFlags.LocalFrame | PmxBone.BoneFlags.ExtParent | PmxBone.BoneFlags.AfterPhysics, true);
            upper.Axis = new Vector3(0f, 1f, 0f);
            upper.LocalX = new Vector3(0f, 0f, 1f);
            upper.LocalZ = new Vector3(-1f, 0f, 0f);
            // ExtKey is written only because the ExtParent flag is set above.
            upper.ExtKey = 7;
            PmxBone arm = new PmxBone() { Name = "腕", NameE = "arm", Position = new Vector3(2f, 12f, 0f), Parent = 1, To_Bone = -1 };
            arm.SetFlag(PmxBone.BoneFlags.AppendRotation | PmxBone.BoneFlags.AppendTranslation, true);
            arm.AppendParent = 1;
            arm.AppendRatio = 0.5f;
            PmxBone ik = new PmxBone() { Name = "腕ＩＫ", NameE = "arm IK", Position = new Vector3(4f, 8f, 0f), Parent = 0, Level = 2 };
            ik.SetFlag(PmxBone.BoneFlags.IK | PmxBone.BoneFlags.Translation, true);
            ik.IK.Target = 2;
            ik.IK.LoopCount = 7;
            ik.IK.Angle = 0.25f;
            ik.IK.LinkList.Add(new PmxIK.IKLink() { Bone = 1, IsLimit = true, Low = new Vector3(-1.5f, 0f, -0.25f), High = new Vector3(0.5f, 0f, 0.25f) });
            // This second link has no limit, so Low and High are left unset.
            ik.IK.LinkList.Add(new PmxIK.IKLink() { Bone = 0 });
            pmx.BoneList.AddRange(new[] { root, upper, arm, ik });

            // vertices: BDEF1, BDEF2, BDEF4, SDEF; two additional UVs in use
            PmxVertex v0 = Vertex(0, PmxVertex.DeformType.BDEF1, new[] { 0 }, new[] { 1f });
            // v0 uses UVA[0] and v1 uses UVA[1], so two additional UVs are in use; the 2.0 test
            // expects UVACount to be 2.
            v0.UVA[0] = new Vector4(0.25f, 0.5f, 0.75f, 1f);
            PmxVertex v1 = Vertex(1, PmxVertex.DeformType.BDEF2, new[] { 1, 0 }, new[] { 0.75f, 0.25f });
            v1.UVA[1] = new Vector4(-1f, 2f, -3f, 4f);
            // The four weights sum to 1: 0.5 + 0.25 + 0.125 + 0.125.
            PmxVertex v2 = Vertex(2, PmxVertex.DeformType.BDEF4, new[] { 0, 1, 2, 3 }, new[] { 0.5f, 0.25f, 0.125f, 0.125f });
            PmxVertex v3 = Vertex(3, PmxVertex.DeformType.SDEF, new[] { 1, 2 }, new[] { 0.625f, 0.375f });
            v3.SDEF = true;
            v3.C0 = new Vector3(1f, 11f, 0f);
            v3.R0 = new Vector3(0.5f, 10.5f, 0f);
            v3.R1 = new Vector3(1.5f, 11.5f, 0f);
            v3.EdgeScale = 0.5f;
            pmx.VertexList.AddRange(new[] { v0, v1, v2, v3 });
            // Six indices make two triangles, and each material's FaceCount of 3 covers one of
            // them; the counts must add up to FaceList's length.
            pmx.FaceList.AddRange(new[] { 0, 1, 2, 1, 3, 2 });

            // materials: textures shared through the table, a shared toon and an own toon
            PmxMaterial m0 = new PmxMaterial()
            {
                Name = "肌", NameE = "skin",
                Diffuse = new Color4(0.5f, 0.25f, 0.75f, 1f),
                Specular = new Color3(0.125f, 0.25f, 0.375f),
                Power = 5f,
                Ambient = new Color3(0.5f, 0.5f, 0.25f),
                Flags = PmxMaterial.MaterialFlags.DrawBoth | PmxMaterial.MaterialFlags.Shadow | PmxMaterial.MaterialFlags.SelfShadow | PmxMaterial.MaterialFlags.Edge,
                EdgeColor = new Color4(1f, 0.25f, 0f, 0.5f),
                EdgeSize = 1.5f,
                Tex = "tex\\skin.png", Sphere = "tex\\skin.spa", SphereMode = PmxMaterial.SphereModeType.Add,
                Toon = "toon03.bmp", Memo = "メモ", FaceCount = 3,
            };
            // m1 uses the same texture as m0, so both materials must point to one entry in the
            // texture table.
            PmxMaterial m1 = new PmxMaterial()
            {
                Name = "服", NameE = "cloth",
                Flags = PmxMaterial.MaterialFlags.SelfShadowMap,
                Tex = "tex\\skin.png", Sphere = "", SphereMode = PmxMaterial.SphereModeType.None,
                Toon = "mytoon.bmp", FaceCount = 3,
            };
            pmx.MaterialList.AddRange(new[] { m0, m1 });

            // morphs of each 2.0 kind
            PmxMorph mv = new PmxMorph() { Name = "あ", NameE = "a", Panel = 3, Kind = PmxMorph.OffsetKind.Vertex };
            mv.OffsetList.Add(new PmxVertexMorph(1, new Vector3(0f, -0.5f, 0.25f)));
            mv.OffsetList.Add(new PmxVertexMorph(3, new Vector3(1f, 0f, 0f)));
            PmxMorph muv = new PmxMorph() { Name = "UV", Panel = 4, Kind = PmxMorph.OffsetKind.UV };
            muv.OffsetList.Add(new PmxUVMorph(2, new Vector4(0.5f, -0.5f, 0f, 0f)));
            PmxMorph muva = new PmxMorph() { Name = "追加UV2", Panel = 4, Kind = PmxMorph.OffsetKind.UVA2 };
            muva.OffsetList.Add(new PmxUVMorph(1, new Vector4(1f, 2f, 3f, 4f)));
            PmxMorph mb = new PmxMorph() { Name = "腕上げ", Panel = 4, Kind = PmxMorph.OffsetKind.Bone };
            // The rotation is a unit quaternion: 0.6² + 0.6 … 0.36 + 0.64 = 1.
            mb.OffsetList.Add(new PmxBoneMorph(2, new Vector3(0f, 1f, 0f), new Quaternion(0f, 0.6f, 0f, 0.8f)));
            PmxMorph mm = new PmxMorph() { Name = "赤", Panel = 4, Kind = PmxMorph.OffsetKind.Material };
            PmxMaterialMorph mmo = new PmxMaterialMorph() { Index = 1, Op = PmxMaterialMorph.OpType.Add };
            // Data is cleared for the Add operation before the deltas are set, so the fields not
            // set here hold the values that Clear gives.
            mmo.Data.Clear(PmxMaterialMorph.OpType.Add);
            mmo.Data.Diffuse = new Vector4(0.5f, -0.25f, 0f, 0f);
            mmo.Data.Power = 2f;
            mmo.Data.EdgeSize = -0.5f;
            mmo.Data.Toon = new Vector4(0f, 0f, 0.25f, 1f);
            mm.OffsetList.Add(mmo);
            // An offset with Index -1 is kept as written; the round trip must neither drop it nor
            // remap it.
            mm.OffsetList.Add(new PmxMaterialMorph() { Index = -1 });
            PmxMorph mg = new PmxMorph() { Name = "まとめ", Panel = 1, Kind = PmxMorph.OffsetKind.Group };
            mg.OffsetList.Add(new PmxGroupMorph(0, 0.5f));
            // The group points at morph 4, the material morph, with a negative weight, so a signed
            // ratio must survive.
            mg.OffsetList.Add(new PmxGroupMorph(4, -1f));
            pmx.MorphList.AddRange(new[] { mv, muv, muva, mb, mm, mg });

            // display frames: the two system frames and one of the user's
            pmx.RootNode.ElementList.Add(PmxNode.NodeElement.BoneElement(0));
            pmx.ExpNode.ElementList.Add(PmxNode.NodeElement.MorphElement(0));
            PmxNode node = new PmxNode() { Name = "体", NameE = "body" };
            node.ElementList.Add(PmxNode.NodeElement.BoneElement(1));
            // Morph 5 is the group morph, so this frame mixes bone and morph entries and must keep
            // their order.
            node.ElementList.Add(PmxNode.NodeElement.MorphElement(5));
            node.ElementList.Add(PmxNode.NodeElement.BoneElement(3));
            pmx.NodeList.Add(node);

            // rigid bodies and a joint between them
            PmxBody b0 = new PmxBody()
            {
                Name = "上半身", NameE = "upper", Bone = 1, Group = 3, BoxType = PmxBody.BoxKind.Capsule,
                BoxSize = new Vector3(1f, 2f, 0f), Position = new Vector3(0f, 11f, 0f), Rotation = new Vector3(0f, 0.5f, 0f),
                Mass = 2f, PositionDamping = 0.25f, RotationDamping = 0.75f, Restitution = 0.125f, Friction = 0.5f,
                Mode = PmxBody.ModeType.DynamicWithBone,
            };
            // Flags 0 and 15 set both ends of the 16 collision groups.
            b0.PassGroup.Flags[0] = true;
            b0.PassGroup.Flags[15] = true;
            // Bone -1 gives a body that is tied to no bone.
            PmxBody b1 = new PmxBody() { Name = "腕", Bone = -1, BoxType = PmxBody.BoxKind.Sphere, Mode = PmxBody.ModeType.Dynamic, Mass = 1f };
            pmx.BodyList.AddRange(new[] { b0, b1 });
            pmx.JointList.Add(new PmxJoint()
            {
                Name = "肩", NameE = "shoulder", Kind = PmxJoint.JointKind.Spring6DOF, BodyA = 0, BodyB = 1,
                Position = new Vector3(1f, 12f, 0f), Rotation = new Vector3(0f, 0f, 0.25f),
                Limit_MoveLow = new Vector3(-1f, -2f, -3f), Limit_MoveHigh = new Vector3(1f, 2f, 3f),
                Limit_AngleLow = new Vector3(-0.5f, 0f, 0f), Limit_AngleHigh = new Vector3(0.5f, 0f, 0f),
                SpConst_Move = new Vector3(10f, 0f, 0f), SpConst_Rotate = new Vector3(0f, 20f, 0f),
            });
            return pmx;
        }

        /// <summary>
        /// Position is (n, 2n, -n) and UV is (0.25n, 1 - 0.25n); for n = 3 that gives (3, 6, -3)
        /// and (0.75, 0.25), so each vertex differs from the others.
        /// </summary>
        static PmxVertex Vertex(int n, PmxVertex.DeformType deform, int[] bones, float[] weights)
        {
            PmxVertex v = new PmxVertex()
            {
                Position = new Vector3(n, n * 2f, -n),
                Normal = new Vector3(0f, 0f, -1f),
                UV = new Vector2(n * 0.25f, 1f - n * 0.25f),
                Deform = deform,
            };
            // bones and weights must have the same length, one entry for each weight slot used.
            for (int i = 0; i < bones.Length; i++)
            {
                v.Weight[i].Bone = bones[i];
                v.Weight[i].Value = weights[i];
            }
            return v;
        }

        /// <summary>
        /// The 2.1 items on top: a QDEF vertex, flip and impulse morphs, a joint of a 2.1 kind, the
        /// 2.1 material flags and a soft body.
        /// </summary>
        static PmxS MakeModel21()
        {
            PmxS pmx = MakeModel();
            // QDEF exists only in 2.1, and the added triangle uses the new vertex so that it stays
            // referenced.
            pmx.VertexList.Add(Vertex(4, PmxVertex.DeformType.QDEF, new[] { 3, 2, 1, 0 }, new[] { 0.25f, 0.25f, 0.25f, 0.25f }));
            pmx.FaceList.AddRange(new[] { 2, 3, 4 });
            // With the triangle 2, 3, 4 added, FaceList holds 9 indices, so the two materials'
            // counts must sum to 9: 3 + 6.
            pmx.MaterialList[1].FaceCount = 6;
            pmx.MaterialList[1].Flags |= PmxMaterial.MaterialFlags.VertexColor | PmxMaterial.MaterialFlags.LineDraw;

            PmxMorph flip = new PmxMorph() { Name = "反転", Panel = 4, Kind = PmxMorph.OffsetKind.Flip };
            // The flip offsets are group offsets, so at 2.0 they can move into a group morph
            // unchanged.
            flip.OffsetList.Add(new PmxGroupMorph(0, 1f));
            flip.OffsetList.Add(new PmxGroupMorph(1, 0.5f));
            PmxMorph impulse = new PmxMorph() { Name = "衝撃", Panel = 4, Kind = PmxMorph.OffsetKind.Impulse };
            impulse.OffsetList.Add(new PmxImpulseMorph() { Index = 1, Local = true, Velocity = new Vector3(0f, 5f, 0f), Torque = new Vector3(0.5f, 0f, -0.5f) });
            pmx.MorphList.AddRange(new[] { flip, impulse });

            // A hinge joint is a 2.1 kind; at 2.0 it turns into a spring joint, and its position
            // is checked after the save.
            pmx.JointList.Add(new PmxJoint() { Name = "蝶番", Kind = PmxJoint.JointKind.Hinge, BodyA = 1, BodyB = 0, Position = new Vector3(0f, 1f, 2f) });

            PmxSoftBody sb = new PmxSoftBody()
            {
                Name = "スカート", NameE = "skirt", Shape = PmxSoftBody.ShapeKind.Rope, Material = 1, Group = 5,
                Flags = PmxSoftBody.SoftBodyFlags.GenerateClusters | PmxSoftBody.SoftBodyFlags.RandomizeConstraints,
                BendingLinkDistance = 3, ClusterCount = 4, TotalMass = 2.5f, Margin = 0.125f,
            };
            sb.PassGroup.Flags[2] = true;
            sb.Config.AeroModel = 2;
            sb.Config.VCF = 0.5f;
            sb.Config.LF = 1.5f;
            sb.Config.SS_SPLT_CL = 0.75f;
            sb.Config.V_IT = 3;
            sb.Config.C_IT = 9;
            sb.MaterialConfig.LST = 0.25f;
            sb.MaterialConfig.VST = 0.5f;
            // Vertex 4 is the QDEF vertex added above.
            sb.BodyAnchorList.Add(new PmxSoftBody.BodyAnchor() { Body = 0, Vertex = 4, IsNear = true });
            sb.BodyAnchorList.Add(new PmxSoftBody.BodyAnchor() { Body = 1, Vertex = 2, IsNear = false });
            sb.VertexPinList.Add(new PmxSoftBody.VertexPin() { Vertex = 3 });
            pmx.SoftBodyList.Add(sb);
            return pmx;
        }

        /// <summary>
        /// Compares every element list field by field (public fields and properties, nested
        /// objects and lists), leaving out the working references (Ref*) that files don't hold.
        /// </summary>
        static void AssertSameModel(Pmx expected, Pmx actual, params string[] skip)
        {
            // Names starting with "Ref" are always skipped; skip adds further member names for a
            // single comparison.
            Func<string, bool> skipName = (name) => name.StartsWith("Ref") || skip.Contains(name);
            AssertSame(expected.ModelInfo, actual.ModelInfo, "ModelInfo", skipName);
            AssertSame(expected.VertexList, actual.VertexList, "VertexList", skipName);
            AssertSame(expected.FaceList, actual.FaceList, "FaceList", skipName);
            AssertSame(expected.MaterialList, actual.MaterialList, "MaterialList", skipName);
            AssertSame(expected.BoneList, actual.BoneList, "BoneList", skipName);
            AssertSame(expected.MorphList, actual.MorphList, "MorphList", skipName);
            AssertSame(expected.NodeList, actual.NodeList, "NodeList", skipName);
            AssertSame(expected.BodyList, actual.BodyList, "BodyList", skipName);
            AssertSame(expected.JointList, actual.JointList, "JointList", skipName);
            AssertSame(expected.SoftBodyList, actual.SoftBodyList, "SoftBodyList", skipName);
        }

        internal static void AssertSame(object a, object b, string path, Func<string, bool> skip)
        {
            // Two nulls count as the same; a null against a value fails with both shown.
            if (a == null || b == null)
            {
                Assert.True(a == b, path + ": " + (a ?? "null") + " <> " + (b ?? "null"));
                return;
            }
            Type t = a.GetType();
            // The runtime types must match, so an offset or item of the wrong kind fails here
            // before its fields are compared.
            Assert.True(t == b.GetType(), path + ": " + t.Name + " <> " + b.GetType().Name);
            // A string is caught here, before the IEnumerable branch, which would otherwise walk
            // it as a list of chars and report a count mismatch instead of the two texts.
            if (t.IsPrimitive || t.IsEnum || a is string)
            {
                // Floats are compared with Equals, so they are exact: a value that passes through
                // a conversion must come back bit for bit, not just close.
                Assert.True(a.Equals(b), path + ": " + a + " <> " + b);
                return;
            }
            IEnumerable ea = a as IEnumerable;
            if (ea != null)
            {
                // Lists are compared by position, so the round trip must keep the order as well as
                // the count.
                List<object> la = ea.Cast<object>().ToList();
                List<object> lb = ((IEnumerable)b).Cast<object>().ToList();
                Assert.True(la.Count == lb.Count, path + ".Count: " + la.Count + " <> " + lb.Count);
                for (int i = 0; i < la.Count; i++)
                {
                    AssertSame(la[i], lb[i], path + "[" + i + "]", skip);
                }
                return;
            }
            // Only public instance fields and properties are compared, so state kept in private
            // members is not checked.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!skip(f.Name)) AssertSame(f.GetValue(a), f.GetValue(b), path + "." + f.Name, skip);
            }
            // SlimDX values are compared by their fields only.
            if (t.Namespace == "SlimDX") return;
            foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Indexers are skipped because GetValue with no index arguments cannot read them.
                if (p.CanRead && p.GetIndexParameters().Length == 0 && !skip(p.Name))
                {
                    AssertSame(p.GetValue(a, null), p.GetValue(b, null), path + "." + p.Name, skip);
                }
            }
        }

        [Fact]
        public void Pmx20_SavedAndOpened_KeepsEveryItem()
        {
            using (new Locks())
            {
                PmxS pmx = MakeModel();
                PmxS back = SaveAndOpen(pmx, PmxSaveVersion.Ver2_0);

                Assert.Equal(2.0f, back.Header.Ver);
                Assert.Equal(2, back.Header.ElementFormat.UVACount);
                AssertSameModel(pmx, back);
                // the shared toon is stored as its number, the own toon through the texture table
                Assert.Equal("toon03.bmp", back.MaterialList[0].Toon);
                Assert.Equal("mytoon.bmp", back.MaterialList[1].Toon);
            }
        }

        [Fact]
        public void Pmx21_SavedAndOpened_KeepsSoftBodyQdefFlipAndImpulse()
        {
            using (new Locks())
            {
                PmxS pmx = MakeModel21();
                PmxS back = SaveAndOpen(pmx, PmxSaveVersion.Ver2_1);

                Assert.Equal(2.1f, back.Header.Ver);
                AssertSameModel(pmx, back);
                Assert.Equal(PmxVertex.DeformType.QDEF, back.VertexList[4].Deform);
                Assert.Single(back.SoftBodyList);
            }
        }

        [Fact]
        public void SaveAs20_Turns21ItemsInto20Ones_AndAutoPicksTheVersion()
        {
            using (new Locks())
            {
                PmxS pmx = MakeModel21();
                PmxS back = SaveAndOpen(pmx, PmxSaveVersion.Ver2_0);

                Assert.Equal(2.0f, back.Header.Ver);
                // QDEF is written as BDEF4 with the same bones and weights
                Assert.Equal(PmxVertex.DeformType.BDEF4, back.VertexList[4].Deform);
                // The bones and weights must come back as they were, even though the deform kind
                // changes.
                AssertSame(pmx.VertexList[4].Weight, back.VertexList[4].Weight, "Weight", n => n.StartsWith("Ref"));
                // every joint becomes a spring 6DOF joint
                Assert.All(back.JointList, j => Assert.Equal(PmxJoint.JointKind.Spring6DOF, j.Kind));
                Assert.Equal(pmx.JointList[1].Position, back.JointList[1].Position);
                // the morph count stays, so every morph index stays valid: a flip morph becomes a
                // group morph with its offsets, an impulse morph an empty group morph
                Assert.Equal(pmx.MorphList.Count, back.MorphList.Count);
                // MakeModel has six morphs at 0 to 5, so the flip morph is at 6 and the impulse
                // morph at 7.
                PmxMorph flip = back.MorphList[6];
                Assert.Equal(PmxMorph.OffsetKind.Group, flip.Kind);
                AssertSame(pmx.MorphList[6].OffsetList, flip.OffsetList, "Flip", n => n.StartsWith("Ref"));
                Assert.Equal(PmxMorph.OffsetKind.Group, back.MorphList[7].Kind);
                Assert.Empty(back.MorphList[7].OffsetList);
                // soft bodies and the 2.1 material flags are left out
                Assert.Empty(back.SoftBodyList);
                // Only SelfShadowMap is left, so VertexColor and LineDraw were dropped.
                Assert.Equal(PmxMaterial.MaterialFlags.SelfShadowMap, back.MaterialList[1].Flags);
                // the model in the editor is not changed by saving
                Assert.Equal(PmxMorph.OffsetKind.Impulse, pmx.MorphList[7].Kind);
                Assert.Single(pmx.SoftBodyList);

                // Auto (the menu's default) writes 2.1 only for a model that needs it
                Assert.Equal(2.1f, SaveAndOpen(MakeModel21(), PmxSaveVersion.Auto).Header.Ver);
                Assert.Equal(2.0f, SaveAndOpen(MakeModel(), PmxSaveVersion.Auto).Header.Ver);
            }
        }

        /// <summary>
        /// A model the old format can hold as it is: BDEF2 weights in whole percents, shared toons,
        /// a rotate/move bone, an IK bone with its target and link, vertex morphs in the expression
        /// frame, bone frames, bodies and a spring joint.
        /// </summary>
        static Exception Catch(Action a)
        {
            // Returns the exception the action threw, or null if it ran through, so a test can
            // check the exception's type.
            try
            {
                a();
            }
            catch (Exception e)
            {
                return e;
            }
            return null;
        }

        static PmxS MakePmdModel()
        {
            PmxS pmx = new PmxS();
            pmx.ModelInfo.ModelName = "旧形式";
            pmx.ModelInfo.ModelNameE = "old";
            pmx.ModelInfo.Comment = "コメント";
            pmx.ModelInfo.CommentE = "comment";

            PmxBone center = new PmxBone() { Name = "センター", NameE = "center", Position = new Vector3(0f, 8f, 0f), To_Bone = 1 };
            center.SetFlag(PmxBone.BoneFlags.Translation, true);
            PmxBone leg = new PmxBone() { Name = "足", NameE = "leg", Position = new Vector3(1f, 6f, 0f), Parent = 0, To_Bone = 2 };
            PmxBone foot = new PmxBone() { Name = "足首", NameE = "ankle", Position = new Vector3(1f, 1f, 0f), Parent = 1, To_Bone = -1 };
            foot.SetFlag(PmxBone.BoneFlags.Visible, false);
            PmxBone ik = new PmxBone() { Name = "足ＩＫ", NameE = "leg IK", Position = new Vector3(1f, 1f, 0.5f), Parent = 0, To_Bone = -1, Level = 1 };
            ik.SetFlag(PmxBone.BoneFlags.IK | PmxBone.BoneFlags.Translation, true);
            ik.IK.Target = 2;
            ik.IK.LoopCount = 40;
            ik.IK.Angle = 2f;
            ik.IK.LinkList.Add(new PmxIK.IKLink() { Bone = 1 });
            pmx.BoneList.AddRange(new[] { center, leg, foot, ik });

            pmx.VertexList.Add(Vertex(0, PmxVertex.DeformType.BDEF2, new[] { 1, 0 }, new[] { 0.75f, 0.25f }));
            pmx.VertexList.Add(Vertex(1, PmxVertex.DeformType.BDEF2, new[] { 2, 1 }, new[] { 0.5f, 0.5f }));
            pmx.VertexList.Add(Vertex(2, PmxVertex.DeformType.BDEF2, new[] { 0, 2 }, new[] { 0.75f, 0.25f }));
            // One vertex has EdgeScale 0 and the others keep the default, so each vertex's edge
            // setting must survive the old format.
            pmx.VertexList[2].EdgeScale = 0f;
            pmx.FaceList.AddRange(new[] { 0, 1, 2, 2, 1, 0 });

            // These are the material flags the old format can hold; DrawBoth is set below by the
            // alpha marker.
            const PmxMaterial.MaterialFlags all = PmxMaterial.MaterialFlags.Edge | PmxMaterial.MaterialFlags.Shadow | PmxMaterial.MaterialFlags.SelfShadow | PmxMaterial.MaterialFlags.SelfShadowMap;
            pmx.MaterialList.Add(new PmxMaterial()
            {
                Diffuse = new Color4(1f, 0.5f, 0.25f, 0.75f), Specular = new Color3(0.25f, 0.25f, 0.25f), Power = 8f,
                Ambient = new Color3(0.5f, 0.25f, 0.125f), Flags = all,
                Tex = "face.bmp", Sphere = "face.sph", SphereMode = PmxMaterial.SphereModeType.Mul, Toon = "toon02.bmp", FaceCount = 3,
            });
            pmx.MaterialList.Add(new PmxMaterial()
            {
                Diffuse = new Color4(1f, 1f, 1f, 1f), Flags = PmxMaterial.MaterialFlags.None,
                Tex = "", Sphere = "", SphereMode = PmxMaterial.SphereModeType.None, Toon = "toon05.bmp", FaceCount = 3,
            });
            // a no-self-shadow material has the old format's marker alpha
            pmx.MaterialList[1].Diffuse.Alpha = 0.98f;
            // DrawBoth is added after the alpha is set because it goes with the 0.98 marker.
            pmx.MaterialList[1].SetFlag(PmxMaterial.MaterialFlags.DrawBoth, true);

            PmxMorph m0 = new PmxMorph() { Name = "まばたき", NameE = "blink", Panel = 2, Kind = PmxMorph.OffsetKind.Vertex };
            m0.OffsetList.Add(new PmxVertexMorph(0, new Vector3(0f, -0.25f, 0f)));
            m0.OffsetList.Add(new PmxVertexMorph(2, new Vector3(0.5f, 0f, 0f)));
            PmxMorph m1 = new PmxMorph() { Name = "あ", NameE = "a", Panel = 3, Kind = PmxMorph.OffsetKind.Vertex };
            m1.OffsetList.Add(new PmxVertexMorph(1, new Vector3(0f, 0f, 1f)));
            pmx.MorphList.AddRange(new[] { m0, m1 });

            // The morphs are listed in reverse order so the round trip shows the frame's order is
            // kept, not rebuilt from morph indices.
            pmx.ExpNode.ElementList.Add(PmxNode.NodeElement.MorphElement(1));
            pmx.ExpNode.ElementList.Add(PmxNode.NodeElement.MorphElement(0));
            PmxNode node = new PmxNode() { Name = "足", NameE = "legs" };
            node.ElementList.Add(PmxNode.NodeElement.BoneElement(1));
            node.ElementList.Add(PmxNode.NodeElement.BoneElement(3));
            pmx.NodeList.Add(node);

            PmxBody b0 = new PmxBody()
            {
                Name = "足", Bone = 1, Group = 2, BoxType = PmxBody.BoxKind.Capsule, BoxSize = new Vector3(0.5f, 3f, 0f),
                Position = new Vector3(1f, 4.5f, 0.25f), Rotation = new Vector3(0f, 0f, 0.5f), Mass = 1.5f,
                PositionDamping = 0.5f, RotationDamping = 0.5f, Restitution = 0.25f, Friction = 0.75f, Mode = PmxBody.ModeType.Dynamic,
            };
            b0.PassGroup.Flags[1] = true;
            PmxBody b1 = new PmxBody() { Name = "センター", Bone = 0, Position = new Vector3(0f, 8f, 0f), Mass = 4f };
            pmx.BodyList.AddRange(new[] { b0, b1 });
            pmx.JointList.Add(new PmxJoint()
            {
                Name = "股", BodyA = 1, BodyB = 0, Position = new Vector3(1f, 6f, 0f),
                Limit_AngleLow = new Vector3(-0.5f, 0f, 0f), Limit_AngleHigh = new Vector3(0.5f, 0f, 0f), SpConst_Rotate = new Vector3(0f, 0f, 100f),
            });
            return pmx;
        }

        [Fact]
        public void Pmd_ExportedOpenedAndSavedAsPmx_KeepsTheModel()
        {
            using (new Locks())
            {
                PmxS pmx = MakePmdModel();
                string path = TempPath(".pmd");
                try
                {
                    // PmxForm.ExportFile
                    MMD_Pmd pmd = PmxConvert.PmxToPmd(new PmxS(pmx));
                    pmd.ToFile(path);
                    // PmxForm.FileToPmx
                    MMD_Pmd read = new MMD_Pmd(path);
                    PmxS back = PmxConvert.PmdToPmx(read);
                    // The expected materials have no names, so the names the conversion gives them
                    // are cleared before the model is compared.
                    back.ClearMaterialNames();

                    AssertSameModel(pmx, back);
                    // the IK bone's level and the target's hiding come back from the bone kinds
                    Assert.Equal(1, back.BoneList[3].Level);
                    Assert.False(back.BoneList[2].GetFlag(PmxBone.BoneFlags.Visible));

                    // and the opened model saved as .pmx
                    AssertSameModel(pmx, SaveAndOpen(back, PmxSaveVersion.Auto));
                }
                finally
                {
                    File.Delete(path);
                }
            }
        }

        [Fact]
        public void OpeningAFileThatIsNoModel_Throws_ButAPmdNamedPmxOpens()
        {
            using (new Locks())
            {
                string pmxPath = TempPath(".pmx");
                string pmdPath = TempPath(".pmd");
                string pmdAsPmx = TempPath(".pmx");
                try
                {
                    // PmxS reads a stream without the "PMX " key as the old format, which fails on
                    // text; the form's open handler catches it and keeps the current model.
                    File.WriteAllText(pmxPath, "not a model");
                    Assert.NotNull(Catch(() => { new PmxS(pmxPath); }));
                    // the base class refuses it outright
                    Assert.IsType<InvalidDataException>(Catch(() => { new Pmx(pmxPath); }));
                    // a .pmd without the "Pmd" key
                    File.WriteAllBytes(pmdPath, new byte[512]);
                    Assert.IsType<InvalidDataException>(Catch(() => { new MMD_Pmd(pmdPath); }));

                    // a real PMD file under a .pmx name is read as PMD
                    PmxConvert.PmxToPmd(MakePmdModel()).ToFile(pmdAsPmx);
                    PmxS opened = new PmxS(pmdAsPmx);
                    Assert.Equal("旧形式", opened.ModelInfo.ModelName);
                    // MakePmdModel has 4 bones and 3 vertices, so these counts show the whole
                    // model was read, not just its header.
                    Assert.Equal(4, opened.BoneList.Count);
                    Assert.Equal(3, opened.VertexList.Count);
                }
                finally
                {
                    File.Delete(pmxPath);
                    File.Delete(pmdPath);
                    File.Delete(pmdAsPmx);
                }
            }
        }
    }
}
