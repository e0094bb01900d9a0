using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using PmxEditor;
using PmxLib;
using SlimDX;
using Xunit;

namespace PmxEditor.Tests
{
    /// <summary>
    /// The main window's jobs. PmxForm itself can't load under Mono (its WPF list fields), so each
    /// test runs the logic its menu or tab-page handler runs, with the same arguments, on a small
    /// model made here.
    /// </summary>
    public class EditorTests
    {
        /// <summary>
        /// Four vertices in two triangles and two materials, three bones (one IK), a vertex and a
        /// group morph, a display frame, two bodies with a joint and a soft body.
        /// </summary>
        static PmxS Model()
        {
            var p = new PmxS();
            p.ModelInfo.ModelName = "test";
            p.ModelInfo.Comment = "comment";
            for (int i = 0; i < 4; i++)
            {
                var v = new PmxVertex();
                v.Position = new Vector3(i, i % 2, 0);
                v.Normal = new Vector3(0, 0, -1);
                v.UV = new Vector2(i * 0.25f, 0);
                v.Deform = PmxVertex.DeformType.BDEF1;
                v.Weight[0].Bone = i < 2 ? 0 : 1;
                v.Weight[0].Value = 1;
                p.VertexList.Add(v);
            }
            p.FaceList.AddRange(new[] { 0, 1, 2, 0, 2, 3 });
            p.MaterialList.Add(new PmxMaterial { Name = "m0", FaceCount = 3, Diffuse = new Color4(1, 1, 1, 1) });
            p.MaterialList.Add(new PmxMaterial { Name = "m1", FaceCount = 3, Diffuse = new Color4(1, 0.5f, 0.5f, 0.5f) });

            p.BoneList.Add(new PmxBone { Name = "センター", Parent = -1 });
            p.BoneList.Add(new PmxBone { Name = "腕", Parent = 0, Position = new Vector3(0, 1, 0) });
            var ik = new PmxBone { Name = "腕IK", Parent = 0, Position = new Vector3(0, 2, 0) };
            ik.SetFlag(PmxBone.BoneFlags.IK, true);
            ik.IK.Target = 1;
            ik.IK.LoopCount = 10;
            ik.IK.Angle = 1;
            ik.IK.LinkList.Add(new PmxIK.IKLink { Bone = 0 });
            p.BoneList.Add(ik);

            var smile = new PmxMorph { Name = "smile", Kind = PmxMorph.OffsetKind.Vertex, Panel = 3 };
            smile.OffsetList.Add(new PmxVertexMorph(1, new Vector3(0, 0.5f, 0)));
            p.MorphList.Add(smile);
            var group = new PmxMorph { Name = "group", Kind = PmxMorph.OffsetKind.Group, Panel = 4 };
            group.OffsetList.Add(new PmxGroupMorph(0, 1));
            p.MorphList.Add(group);

            p.NodeList[0].ElementList.Add(PmxNode.NodeElement.BoneElement(0));
            p.NodeList[1].ElementList.Add(PmxNode.NodeElement.MorphElement(0));
            p.NodeList[1].ElementList.Add(PmxNode.NodeElement.MorphElement(1));
            var arm = new PmxNode { Name = "arm" };
            arm.ElementList.Add(PmxNode.NodeElement.BoneElement(1));
            arm.ElementList.Add(PmxNode.NodeElement.BoneElement(2));
            p.NodeList.Add(arm);

            p.BodyList.Add(new PmxBody { Name = "rb0", Bone = 0, BoxSize = new Vector3(1, 1, 1) });
            p.BodyList.Add(new PmxBody { Name = "rb1", Bone = 1, BoxSize = new Vector3(1, 2, 1), Position = new Vector3(0, 1, 0) });
            p.JointList.Add(new PmxJoint { Name = "j0", BodyA = 0, BodyB = 1 });
            p.SoftBodyList.Add(new PmxSoftBody { Name = "sb0", Material = 1 });
            return p;
        }

        static byte[] Bytes(Pmx p)
        {
            using (var ms = new MemoryStream())
            {
                p.ToStreamEx(ms);
                return ms.ToArray();
            }
        }

        static void Has(string text, string part)
        {
            Assert.True(text.IndexOf(part, StringComparison.Ordinal) >= 0, part + " not in:" + Environment.NewLine + text);
        }

        static string Temp(string ext)
        {
            return Path.Combine(Path.GetTempPath(), "EditorTests_" + Guid.NewGuid().ToString("N") + ext);
        }

        /// <summary>
        /// The multi-selection edit path of the tab pages (PmxForm.MultiUpdate_Common): snapshot
        /// every target, copy the one edited item from the template, register one undo step.
        /// </summary>
        static void MultiUpdate<T>(LegacyUndoManager um, LegacyUndoType undo, PmxEditItem item, T src,
            Action<PmxEditItem, T, T> update, List<T> list, params int[] ix)
        {
            var us = new List<LegacyUndoBuffer>();
            foreach (int num in ix)
            {
                us.Add(um.ConvertUndoBuffer(undo, num));
                update(item, src, list[num]);
            }
            um.SetUndo(us.ToArray());
        }

        /// <summary>Undo gives back the bytes from before the edit, Redo the ones after it.</summary>
        static void AssertUndoRedo(LegacyUndoManager um, PmxS p, byte[] before)
        {
            byte[] after = Bytes(p);
            Assert.NotEqual(before, after);
            um.Undo();
            Assert.Equal(before, Bytes(p));
            um.Redo();
            Assert.Equal(after, Bytes(p));
        }

        #region File menu

        [Fact]
        public void New_EmptiesModelToTheCenterBoneAndTheSystemFramesAndClearsUndo()
        {
            using (new Locks())
            {
                // PmxForm.Initialize: m_pmx.Initialize(); UndoManager.Clear();
                var p = Model();
                var um = new LegacyUndoManager(p);
                um.SetUndo(LegacyUndoType.All, -1);
                p.Initialize();
                um.Clear();

                Assert.Empty(p.VertexList);
                Assert.Empty(p.FaceList);
                Assert.Empty(p.MaterialList);
                Assert.Equal("センター", Assert.Single(p.BoneList).Name);
                Assert.Empty(p.MorphList);
                Assert.Empty(p.BodyList);
                Assert.Empty(p.JointList);
                Assert.Empty(p.SoftBodyList);
                Assert.Equal(new[] { Pmx.RootNodeName, Pmx.ExpNodeName }, p.NodeList.Select(n => n.Name));
                Assert.All(p.NodeList, n => Assert.True(n.SystemNode));
                Assert.Equal(0, Assert.Single(p.RootNode.ElementList).Index);
                Assert.Empty(p.ExpNode.ElementList);
                Assert.Equal("", p.ModelInfo.ModelName ?? "");
                Assert.Equal(0, um.UndoCount);
            }
        }

        [Fact]
        public void Csv_SaveAllThenLoadAll_GivesTheSameModel_AndUndoEmptiesItAgain()
        {
            using (new Locks())
            {
                // TextCopyEvent_SaveAll to a file, then LoadFromCSV into a new model; an impulse
                // morph's rows come before the rows of the bodies it names.
                var a = Model();
                var push = new PmxMorph { Name = "push", Kind = PmxMorph.OffsetKind.Impulse, Panel = 4 };
                push.OffsetList.Add(new PmxImpulseMorph { Index = 1, Velocity = new Vector3(0, 1, 0) });
                a.MorphList.Add(push);
                string path = Temp(".csv");
                try
                {
                    var sb = new StringBuilder();
                    foreach (var line in PmxTextConvert.ToLineList(PmxObject.Basic, a)) sb.AppendLine(line);
                    File.WriteAllText(path, sb.ToString(), Encoding.GetEncoding("shift_jis"));

                    var b = new PmxS();
                    var um = new LegacyUndoManager(b);
                    byte[] empty = Bytes(b);
                    LegacyUndoBuffer lineUb = um.ConvertUndoBuffer(LegacyUndoType.ResetAll);
                    PmxTextConvert.UpdateToPmx(b, File.ReadAllLines(path, Encoding.GetEncoding("shift_jis")), PmxObject.Basic);
                    um.SetUndo(lineUb);

                    Assert.Equal(Bytes(a), Bytes(b));
                    um.Undo();
                    Assert.Equal(empty, Bytes(b));
                }
                finally { File.Delete(path); }
            }
        }

        [Fact]
        public void UndoRedo_SingleItemEdit()
        {
            using (new Locks())
            {
                // PmxForm.UpdateFromPage_Proc on the vertex page: snapshot, edit, SetUndo.
                var p = Model();
                var um = new LegacyUndoManager(p);
                byte[] before = Bytes(p);
                var ub = um.ConvertUndoBuffer(LegacyUndoType.PmxVertex, 1);
                p.VertexList[1].Position = new Vector3(5, 6, 7);
                um.SetUndo(ub);

                um.Undo();
                Assert.Equal(before, Bytes(p));
                Assert.Equal(new Vector3(1, 1, 0), p.VertexList[1].Position);
                Assert.Equal(0, um.UndoCount);
                Assert.Equal(1, um.RedoCount);
                um.Redo();
                Assert.Equal(new Vector3(5, 6, 7), p.VertexList[1].Position);
                Assert.Equal(1, um.UndoCount);
                // A new edit drops the redo history.
                um.Undo();
                um.SetUndo(LegacyUndoType.PmxVertex, 0);
                Assert.Equal(0, um.RedoCount);
            }
        }

        [Fact]
        public void Import_JoinsAModelFile_MergesSameNameBones_AndUndoRemovesIt()
        {
            using (new Locks())
            {
                // ImportFiles in Add mode: SetUndo(Pmx), then JoinFile (PMX branch, mergeBone on).
                var p = Model();
                var add = Model();
                add.MaterialList[0].Name = "a0";
                add.MaterialList[1].Name = "a1";
                string path = Temp(".pmx");
                try
                {
                    Assert.True(add.ToFile(path));
                    var um = new LegacyUndoManager(p);
                    byte[] before = Bytes(p);
                    um.SetUndo(LegacyUndoType.Pmx);

                    PmxS pmx = new PmxS(path);
                    PmxS joined = CE.JoinPmxModel(p, pmx);
                    p.FromPmxS(joined);
                    Dictionary<string, int> names;
                    List<int> order;
                    if (CE.FindSameNameBone(p, out names, out order)) CE.MergeSameNameBones(p, names, order);

                    Assert.Equal(8, p.VertexList.Count);
                    Assert.Equal(new[] { 0, 1, 2, 0, 2, 3, 4, 5, 6, 4, 6, 7 }, p.FaceList);
                    Assert.Equal(new[] { "m0", "m1", "a0", "a1" }, p.MaterialList.Select(m => m.Name));
                    // The added bones were merged into the ones of the same name.
                    Assert.Equal(3, p.BoneList.Count);
                    Assert.Equal(1, p.VertexList[7].Weight[0].Bone);
                    Assert.Equal(1, p.BodyList[3].Bone);
                    // The added vertex morph now moves the added vertex.
                    Assert.Equal(4, p.MorphList.Count);
                    Assert.Equal(5, ((PmxVertexMorph)p.MorphList[2].OffsetList[0]).Index);
                    Assert.Equal(new[] { 2, 3 }, new[] { p.JointList[1].BodyA, p.JointList[1].BodyB });
                    Assert.Equal(3, p.SoftBodyList[1].Material);

                    um.Undo();
                    Assert.Equal(before, Bytes(p));
                }
                finally { File.Delete(path); }
            }
        }

        [Fact]
        public void Export_WritesAScaledCopy_AsPmxAndPmd_LeavingTheModelAsItIs()
        {
            using (new Locks())
            {
                // ExportFile with a scale of 2 from the export dialog.
                var p = Model();
                byte[] before = Bytes(p);
                string pmxPath = Temp(".pmx"), pmdPath = Temp(".pmd");
                try
                {
                    PmxS pmx = new PmxS(p);
                    CE.ChangeModelSize(pmx, 2, false);
                    pmx.ToFile(pmxPath);
                    PmxConvert.PmxToPmd(pmx).ToFile(pmdPath);

                    Assert.Equal(before, Bytes(p));
                    var back = new PmxS(pmxPath);
                    Assert.Equal(new Vector3(6, 2, 0), back.VertexList[3].Position);
                    Assert.Equal(new Vector3(0, 4, 0), back.BoneList[2].Position);
                    Assert.Equal(new Vector3(0, 1, 0), ((PmxVertexMorph)back.MorphList[0].OffsetList[0]).Offset);

                    var pmd = PmxConvert.PmdToPmx(new MMD_Pmd(pmdPath));
                    Assert.Equal(4, pmd.VertexList.Count);
                    Assert.Equal(new Vector3(6, 2, 0), pmd.VertexList[3].Position);
                    Assert.Equal(p.FaceList, pmd.FaceList);
                    Assert.Equal(new[] { "センター", "腕", "腕IK" }, pmd.BoneList.Select(b => b.Name));
                }
                finally { File.Delete(pmxPath); File.Delete(pmdPath); }
            }
        }

        [Fact]
        public void Archive_PushKeepsACopy_AndSelectingItRestoresTheModelWithUndo()
        {
            using (new Locks())
            {
                var p = Model();
                p.FilePath = "model.pmx";
                PmxStoreForm.PmxArchives = new List<PmxStoreForm.PMXStoreInfo>();
                // PushArchive_CurrentPmx
                PmxStoreForm.PmxArchives.Add(new PmxStoreForm.PMXStoreInfo { Pmx = p.Clone(), Path = p.FilePath, Time = DateTime.Now });
                byte[] pushed = Bytes(p);

                p.VertexList[0].Position = new Vector3(9, 9, 9);
                p.BoneList.RemoveAt(2);
                Assert.Equal(pushed, Bytes(PmxStoreForm.PmxArchives[0].Pmx));
                Assert.Equal("model.pmx", PmxStoreForm.PmxArchives[0].Path);

                // SelectFromArchive, replacing the model (not joining).
                var um = new LegacyUndoManager(p);
                byte[] edited = Bytes(p);
                var reserve = PmxStoreForm.PmxArchives[0];
                um.SetUndo(LegacyUndoType.All, -1);
                p.FromPmxS(reserve.Pmx);
                Assert.Equal(pushed, Bytes(p));
                um.Undo();
                Assert.Equal(edited, Bytes(p));
            }
        }

        #endregion

        #region Tab pages

        [Fact]
        public void EditInfoPage_HeaderAndModelInfo_OneUndoStep()
        {
            using (new Locks())
            {
                // UpdateFromPage(TabPage.Info)
                var p = Model();
                var um = new LegacyUndoManager(p);
                var header = um.ConvertUndoBuffer(LegacyUndoType.PmxHeader, -1);
                var modelinfo = um.ConvertUndoBuffer(LegacyUndoType.PmxModelInfo, -1);
                p.Header.ElementFormat.StringEnc = PmxElementFormat.StringEncType.UTF8;
                p.Header.ElementFormat.UVACount = 2;
                p.ModelInfo.ModelName = "renamed";
                p.ModelInfo.Comment = "new comment";
                um.SetUndo(new[] { header, modelinfo });

                Assert.Equal(1, um.UndoCount);
                um.Undo();
                Assert.Equal(PmxElementFormat.StringEncType.UTF16, p.Header.ElementFormat.StringEnc);
                Assert.Equal(0, p.Header.ElementFormat.UVACount);
                Assert.Equal("test", p.ModelInfo.ModelName);
                Assert.Equal("comment", p.ModelInfo.Comment);
                um.Redo();
                Assert.Equal(PmxElementFormat.StringEncType.UTF8, p.Header.ElementFormat.StringEnc);
                Assert.Equal(2, p.Header.ElementFormat.UVACount);
                Assert.Equal("renamed", p.ModelInfo.ModelName);
            }
        }

        [Fact]
        public void EditVertexAndFacePages_MultiSelection()
        {
            using (new Locks())
            {
                var p = Model();
                var um = new LegacyUndoManager(p);
                byte[] before = Bytes(p);

                // MultiUpdate_Vertex: the X box alone is copied onto vertices 1 and 3.
                var vtx = new PmxVertex { Position = new Vector3(8, 8, 8) };
                MultiUpdate(um, LegacyUndoType.Vertex, PmxEditItem.Vertex_Position_X, vtx, PmxEdit.UpdateItem_Vertex, p.VertexList, 1, 3);
                Assert.Equal(new Vector3(8, 1, 0), p.VertexList[1].Position);
                Assert.Equal(new Vector3(8, 1, 0), p.VertexList[3].Position);
                Assert.Equal(new Vector3(0, 0, 0), p.VertexList[0].Position);
                AssertUndoRedo(um, p, before);

                // MultiUpdate_Face: the first corner of face 1 (entries 3..5).
                before = Bytes(p);
                var us = new List<LegacyUndoBuffer>();
                for (int k = 0; k < 3; k++) us.Add(um.ConvertUndoBuffer(LegacyUndoType.Face0, 3 + k));
                PmxEdit.UpdateItem_Face(PmxEditItem.Face_V0, 1, 9, 9, p.FaceList, 3);
                um.SetUndo(us.ToArray());
                Assert.Equal(new[] { 0, 1, 2, 1, 2, 3 }, p.FaceList);
                AssertUndoRedo(um, p, before);
            }
        }

        [Fact]
        public void EditMaterialAndBonePages_WithIK()
        {
            using (new Locks())
            {
                var p = Model();
                p.MaterialList[0].Power = 5;
                p.MaterialList[1].Power = 20;
                var um = new LegacyUndoManager(p);
                byte[] before = Bytes(p);

                var mat = new PmxMaterial { Diffuse = new Color4(0.25f, 0.1f, 0.2f, 0.3f) };
                MultiUpdate(um, LegacyUndoType.Material, PmxEditItem.Material_Diffuse_A, mat, PmxEdit.UpdateItem_Material, p.MaterialList, 0, 1);
                Assert.Equal(0.25f, p.MaterialList[0].Diffuse.Alpha);
                Assert.Equal(1f, p.MaterialList[0].Diffuse.Red);
                Assert.Equal(0.25f, p.MaterialList[1].Diffuse.Alpha);
                AssertUndoRedo(um, p, before);

                // The specular swatch with both selected (PictClicked): the colour goes into a
                // fresh template, and only the colour is copied.
                before = Bytes(p);
                var spe = new PmxMaterial { Specular = new Color3(0.5f, 0.25f, 1) };
                MultiUpdate(um, LegacyUndoType.Material, PmxEditItem.Material_Specular, spe, PmxEdit.UpdateItem_Material, p.MaterialList, 0, 1);
                Assert.Equal(new[] { 0.5f, 0.5f }, p.MaterialList.Select(m => m.Specular.Red));
                Assert.Equal(new[] { 5f, 20f }, p.MaterialList.Select(m => m.Power));
                AssertUndoRedo(um, p, before);

                // The IK bone's target, then its link (an IK-link edit is undone through the bone).
                before = Bytes(p);
                var bone = new PmxBone();
                bone.IK.Target = 0;
                MultiUpdate(um, LegacyUndoType.Bone, PmxEditItem.IK_Target, bone, PmxEdit.UpdateItem_Bone, p.BoneList, 2);
                Assert.Equal(0, p.BoneList[2].IK.Target);
                AssertUndoRedo(um, p, before);

                before = Bytes(p);
                var lub = um.ConvertUndoBuffer(LegacyUndoType.PmxBone, 2);
                var link = new PmxIK.IKLink { Bone = 1, IsLimit = true, Low = new Vector3(-1, 0, 0), High = new Vector3(1, 0, 0) };
                PmxEdit.UpdateItem_IKLink(PmxEditItem.IKLink_Bone, link, p.BoneList[2].IK.LinkList[0]);
                PmxEdit.UpdateItem_IKLink(PmxEditItem.IKLink_IsLimit, link, p.BoneList[2].IK.LinkList[0]);
                PmxEdit.UpdateItem_IKLink(PmxEditItem.IKLink_X, link, p.BoneList[2].IK.LinkList[0]);
                um.SetUndo(lub);
                var l0 = p.BoneList[2].IK.LinkList[0];
                Assert.Equal(1, l0.Bone);
                Assert.True(l0.IsLimit);
                Assert.Equal(new[] { -1f, 1f }, new[] { l0.Low.X, l0.High.X });
                AssertUndoRedo(um, p, before);
            }
        }

        [Fact]
        public void MaterialCopiedAsTextUnderACommaLocale_PastesBackItsValues()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            using (new Locks())
            {
                try
                {
                    // CMenuItem_Material_Copy / _Paste: ToText, then FromText onto the target.
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                    var src = new PmxMaterial { Diffuse = new Color4(1, 0.25f, 0.5f, 0.75f), Power = 2.5f, EdgeSize = 1.5f };
                    var m = PmxMaterialText.FromText(new PmxMaterial(), PmxMaterialText.ToText(src));
                    Assert.Equal(new[] { 0.25f, 0.5f, 0.75f, 2.5f, 1.5f }, new[] { m.Diffuse.Red, m.Diffuse.Green, m.Diffuse.Blue, m.Power, m.EdgeSize });
                }
                finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
            }
        }

        [Fact]
        public void EditMorphOffsetAndFramePages()
        {
            using (new Locks())
            {
                var p = Model();
                var um = new LegacyUndoManager(p);
                byte[] before = Bytes(p);

                MultiUpdate(um, LegacyUndoType.Morph, PmxEditItem.Morph_Panel, new PmxMorph { Panel = 1 }, PmxEdit.UpdateItem_Morph, p.MorphList, 0, 1);
                Assert.Equal(new[] { 1, 1 }, p.MorphList.Select(m => m.Panel));
                AssertUndoRedo(um, p, before);

                // A morph-offset edit is undone through its morph.
                before = Bytes(p);
                var lub = um.ConvertUndoBuffer(LegacyUndoType.PmxMorph, 0);
                PmxEdit.UpdateItem_MorphOffset(PmxEditItem.VertexMorph_Offset_Y, PmxMorph.OffsetKind.Vertex,
                    new PmxVertexMorph(0, new Vector3(7, 2, 7)), p.MorphList[0].OffsetList[0]);
                um.SetUndo(lub);
                Assert.Equal(new Vector3(0, 2, 0), ((PmxVertexMorph)p.MorphList[0].OffsetList[0]).Offset);
                AssertUndoRedo(um, p, before);

                before = Bytes(p);
                MultiUpdate(um, LegacyUndoType.Node, PmxEditItem.Node_Name, new PmxNode { Name = "腕" }, PmxEdit.UpdateItem_Node, p.NodeList, 2);
                Assert.Equal("腕", p.NodeList[2].Name);
                AssertUndoRedo(um, p, before);
            }
        }

        [Fact]
        public void EditBodyJointAndSoftBodyPages()
        {
            using (new Locks())
            {
                var p = Model();
                var um = new LegacyUndoManager(p);
                byte[] before = Bytes(p);

                MultiUpdate(um, LegacyUndoType.Body, PmxEditItem.Body_Mode, new PmxBody { Mode = PmxBody.ModeType.Dynamic }, PmxEdit.UpdateItem_Body, p.BodyList, 0, 1);
                Assert.All(p.BodyList, b => Assert.Equal(PmxBody.ModeType.Dynamic, b.Mode));
                Assert.Equal(new Vector3(1, 2, 1), p.BodyList[1].BoxSize);
                AssertUndoRedo(um, p, before);

                before = Bytes(p);
                var j = new PmxJoint { Limit_AngleLow = new Vector3(-0.5f, 0, 0), Limit_AngleHigh = new Vector3(0.5f, 0, 0) };
                MultiUpdate(um, LegacyUndoType.Joint, PmxEditItem.Joint_Limit_AngleX, j, PmxEdit.UpdateItem_Joint, p.JointList, 0);
                Assert.Equal(new[] { -0.5f, 0.5f }, new[] { p.JointList[0].Limit_AngleLow.X, p.JointList[0].Limit_AngleHigh.X });
                AssertUndoRedo(um, p, before);

                before = Bytes(p);
                MultiUpdate(um, LegacyUndoType.SoftBody, PmxEditItem.SoftBody_Material, new PmxSoftBody { Material = 0 }, PmxEdit.UpdateItem_SoftBody, p.SoftBodyList, 0);
                Assert.Equal(0, p.SoftBodyList[0].Material);
                AssertUndoRedo(um, p, before);
            }
        }

        #endregion

        #region Edit menu

        [Fact]
        public void NormalizeWeights_SortsAndScalesToOneWhenTheSumItemIsChecked()
        {
            using (new Locks())
            {
                // MenuItem_Vertex_Normalize_Click, the weight-sum item checked (its default)
                var p = Model();
                var v = p.VertexList[2];
                v.Deform = PmxVertex.DeformType.BDEF4;
                v.Weight[0].Bone = 0; v.Weight[0].Value = 1;
                v.Weight[1].Bone = 1; v.Weight[1].Value = 3;
                v.Weight[2].Bone = 2; v.Weight[2].Value = 4;
                var um = new LegacyUndoManager(p);
                byte[] before = Bytes(p);
                um.SetUndo(LegacyUndoType.VertexList, 0);
                p.NormalizeVertex_SDEF_C0();
                for (int i = 0; i < p.VertexList.Count; ++i) p.VertexList[i].NormalizeWeight(true);

                Assert.Equal(PmxVertex.DeformType.BDEF4, v.Deform);
                Assert.Equal(new[] { 2, 1, 0, -1 }, v.Weight.Select(w => w.Bone));
                Assert.Equal(new[] { 0.5f, 0.375f, 0.125f, 0f }, v.Weight.Select(w => w.Value));
                Assert.Equal(1f, p.VertexList[0].Weight[0].Value);
                AssertUndoRedo(um, p, before);

                // Unchecked, the weights are sorted but keep their sum.
                v.ClearWeight();
                v.Weight[0].Bone = 0; v.Weight[0].Value = 0.25f;
                v.Weight[1].Bone = 1; v.Weight[1].Value = 0.5f;
                v.NormalizeWeight(false);
                Assert.Equal(PmxVertex.DeformType.BDEF2, v.Deform);
                Assert.Equal(new[] { 1, 0 }, new[] { v.Weight[0].Bone, v.Weight[1].Bone });
                Assert.Equal(new[] { 0.5f, 0.25f }, new[] { v.Weight[0].Value, v.Weight[1].Value });
            }
        }

        [Fact]
        public void RepairInvalidNormals_FromTheFacesAround()
        {
            using (new Locks())
            {
                // MenuItem_VertexRepairInvalidNormal_Click
                var p = Model();
                p.VertexList[1].Normal = Vector3.Zero;
                p.VertexList[3].Normal = new Vector3(0, 0, -2);
                List<int> err = CE.CheckInvalidVertexNormal(p.VertexList);
                Assert.Equal(new[] { 1 }, err);
                // Checking already set the long normal to unit length.
                Assert.Equal(new Vector3(0, 0, -1), p.VertexList[3].Normal);

                var um = new LegacyUndoManager(p);
                byte[] before = Bytes(p);
                um.SetUndo(LegacyUndoType.VertexList, 0);
                CE.RepairInvalidVertexNormal(p, err);
                // Face 0,1,2 lies in the z = 0 plane.
                Assert.Equal(1f, Math.Abs(p.VertexList[1].Normal.Z), 5);
                Assert.Equal(0f, p.VertexList[1].Normal.X, 5);
                AssertUndoRedo(um, p, before);
            }
        }

        [Fact]
        public void JoinMaterials_AllIntoOne_AndSameOnes()
        {
            using (new Locks())
            {
                // MenuItem_Material_JoinMono_Click -> JoinMaterials(all)
                var p = Model();
                var um = new LegacyUndoManager(p);
                byte[] before = Bytes(p);
                Assert.True(PmxEdit.JoinMaterials(p, new[] { 0, 1 }, um));
                Assert.Equal("m0", p.MaterialList.Single().Name);
                Assert.Equal(6, p.MaterialList[0].FaceCount);
                Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, p.FaceList);
                // The soft body on the removed material moves to the joined one.
                Assert.Equal(0, p.SoftBodyList[0].Material);
                AssertUndoRedo(um, p, before);

                // MenuItem_Material_JoinSame_Click -> JoinSameMaterial(1/256, ...): only equal colours join.
                p = Model();
                p.MaterialList.Add(new PmxMaterial { Name = "m2", FaceCount = 3, Diffuse = new Color4(1, 1, 1, 1.001f) });
                p.FaceList.AddRange(new[] { 1, 2, 3 });
                p.SoftBodyList.Clear();
                um = new LegacyUndoManager(p);
                before = Bytes(p);
                Assert.True(PmxEdit.JoinSameMaterial(p, 1 / 256f, false, um));
                Assert.Equal(new[] { "m0", "m1" }, p.MaterialList.Select(m => m.Name));
                Assert.Equal(new[] { 6, 3 }, p.MaterialList.Select(m => m.FaceCount));
                Assert.Equal(new[] { 0, 1, 2, 1, 2, 3, 0, 2, 3 }, p.FaceList);
                AssertUndoRedo(um, p, before);
            }
        }

        [Fact]
        public void MergeSameNameBones_MovesEveryReferenceToTheFirst()
        {
            using (new Locks())
            {
                // MenuItem_Bone_Merge_Click
                var p = Model();
                p.BoneList.Add(new PmxBone { Name = "腕", Parent = 0 });
                p.BoneList.Add(new PmxBone { Name = "hand", Parent = 3 });
                p.VertexList[3].Weight[0].Bone = 3;
                p.BodyList[1].Bone = 3;
                p.NodeList[2].ElementList.Add(PmxNode.NodeElement.BoneElement(3));
                Dictionary<string, int> dic;
                List<int> list;
                Assert.True(CE.FindSameNameBone(p, out dic, out list));
                Assert.Equal(new[] { 3 }, list);

                var um = new LegacyUndoManager(p);
                byte[] before = Bytes(p);
                um.SetUndo(LegacyUndoType.All, -1);
                CE.MergeSameNameBones(p, dic, list);

                Assert.Equal(new[] { "センター", "腕", "腕IK", "hand" }, p.BoneList.Select(b => b.Name));
                Assert.Equal(1, p.BoneList[3].Parent);
                Assert.Equal(1, p.VertexList[3].Weight[0].Bone);
                Assert.Equal(1, p.BodyList[1].Bone);
                Assert.Equal(new[] { 1, 2 }, p.NodeList[2].ElementList.Select(e => e.Index));
                AssertUndoRedo(um, p, before);
            }
        }

        [Fact]
        public void MergeSameNameMorphs_JoinsOffsets_AndUndoRestoresTheModel()
        {
            using (new Locks())
            {
                // MenuItem_Skin_Merge_Click
                var p = Model();
                var dup = new PmxMorph { Name = "smile", Kind = PmxMorph.OffsetKind.Vertex, Panel = 3 };
                dup.OffsetList.Add(new PmxVertexMorph(1, new Vector3(0, 0.25f, 0)));
                dup.OffsetList.Add(new PmxVertexMorph(2, new Vector3(1, 0, 0)));
                p.MorphList.Insert(1, dup);
                p.NodeList[1].ElementList.Clear();
                for (int i = 0; i < 3; i++) p.NodeList[1].ElementList.Add(PmxNode.NodeElement.MorphElement(i));

                var d = new Dictionary<string, int>();
                var r = new List<int>();
                for (int i = 0; i < p.MorphList.Count; ++i)
                {
                    if (!d.ContainsKey(p.MorphList[i].Name)) d.Add(p.MorphList[i].Name, i); else r.Add(i);
                }
                var um = new LegacyUndoManager(p);
                byte[] before = Bytes(p);
                LegacyUndoBuffer u0 = um.ConvertUndoBuffer(LegacyUndoType.Morph_Vertex, -1);
                LegacyUndoBuffer u1 = um.ConvertUndoBuffer(LegacyUndoType.Morph_Node, -1);
                um.SetUndo(um.CreateGroupBuffer(new[] { u0, u1 }));
                for (int i = r.Count - 1; i >= 0; --i)
                    CE.JoinMorph(p, new[] { d[p.MorphList[r[i]].Name], r[i] }, true);

                Assert.Equal(new[] { "smile", "group" }, p.MorphList.Select(m => m.Name));
                var offsets = p.MorphList[0].OffsetList.Cast<PmxVertexMorph>().ToArray();
                Assert.Equal(new[] { 1, 2 }, offsets.Select(o => o.Index));
                Assert.Equal(new Vector3(0, 0.75f, 0), offsets[0].Offset);
                // The expression frame drops the removed morph and follows the shift of the next.
                Assert.Equal(new[] { 0, 1 }, p.NodeList[1].ElementList.Select(e => e.Index));
                AssertUndoRedo(um, p, before);
            }
        }

        [Fact]
        public void AddParentBone_BecomesRootOfTheFormerRoots()
        {
            using (new Locks())
            {
                // MenuItem_Bone_AddParent_Click
                var p = Model();
                var um = new LegacyUndoManager(p);
                byte[] before = Bytes(p);
                PmxBone bone = new PmxBone();
                bone.Name = "全ての親";
                bone.Parent = -1;
                bone.SetFlag(PmxBone.BoneFlags.To_Bone, true);
                bone.To_Bone = 1;
                bone.SetFlag(PmxBone.BoneFlags.Translation, true);
                Assert.True(PmxEdit.InsertBone(p, bone, 0, um));
                for (int i = 1; i < p.BoneList.Count; ++i)
                    if (p.BoneList[i].Parent == -1) p.BoneList[i].Parent = 0;

                Assert.Equal(new[] { "全ての親", "センター", "腕", "腕IK" }, p.BoneList.Select(b => b.Name));
                Assert.Equal(new[] { -1, 0, 1, 1 }, p.BoneList.Select(b => b.Parent));
                Assert.Equal(1, p.BoneList[0].To_Bone);
                Assert.Equal(new[] { 2, 1 }, new[] { p.BoneList[3].IK.Target, p.BoneList[3].IK.LinkList[0].Bone });
                Assert.Equal(2, p.VertexList[3].Weight[0].Bone);
                Assert.Equal(new[] { 1, 2 }, p.BodyList.Select(b => b.Bone));
                Assert.Equal(new[] { 2, 3 }, p.NodeList[2].ElementList.Select(e => e.Index));
                AssertUndoRedo(um, p, before);
            }
        }

        [Fact]
        public void BoneOrderCheck_FlagsAParentDeformedAfterItsChild()
        {
            using (new Locks())
            {
                // SetCtrl_Bone with the order check on: CE.IsCorrectOrderBone(list, parent, ix).
                var list = Model().BoneList;
                Assert.True(CE.IsCorrectOrderBone(list, list[1].Parent, 1));
                list[1].Parent = 2;
                Assert.False(CE.IsCorrectOrderBone(list, list[1].Parent, 1));
                // A higher deform level puts the child after its parent again.
                list[1].Level = 1;
                Assert.True(CE.IsCorrectOrderBone(list, list[1].Parent, 1));
                // A parent deformed after physics comes after a child deformed before it.
                list[2].SetFlag(PmxBone.BoneFlags.AfterPhysics, true);
                Assert.False(CE.IsCorrectOrderBone(list, list[1].Parent, 1));
                // No parent is never out of order.
                Assert.True(CE.IsCorrectOrderBone(list, -1, 1));
            }
        }

        [Fact]
        public void BoneLevelSort_PutsBonesInDeformOrder_KeepingEveryReference()
        {
            using (new Locks())
            {
                // MenuItem_Bone_LebelSort_Click
                var p = Model();
                p.BoneList[0].Level = 1;
                TransformModel tTransform = new TransformModel(p);
                var tNew = tTransform.OrderA.Concat(tTransform.OrderB).Select(t => t.Bone).ToList();
                Assert.Equal(p.BoneList.Count, tNew.Count);

                var um = new LegacyUndoManager(p);
                byte[] before = Bytes(p);
                um.SetUndo(LegacyUndoType.All, 0);
                p.EditWithRefIndex(pmx =>
                {
                    pmx.BoneList.Clear();
                    for (int i = 0; i < tNew.Count; i++)
                    {
                        tNew[i].Level = 0;
                        pmx.BoneList.Add(tNew[i]);
                    }
                }, PmxObjectIndexManager.ObjectType.Bone);

                Assert.Equal(new[] { "腕", "腕IK", "センター" }, p.BoneList.Select(b => b.Name));
                Assert.All(p.BoneList, b => Assert.Equal(0, b.Level));
                Assert.Equal(new[] { 2, 2, -1 }, p.BoneList.Select(b => b.Parent));
                Assert.Equal(new[] { 0, 2 }, new[] { p.BoneList[1].IK.Target, p.BoneList[1].IK.LinkList[0].Bone });
                Assert.Equal(new[] { 2, 2, 0, 0 }, p.VertexList.Select(v => v.Weight[0].Bone));
                Assert.Equal(new[] { 2, 0 }, p.BodyList.Select(b => b.Bone));
                Assert.Equal(new[] { 0, 1 }, p.NodeList[2].ElementList.Select(e => e.Index));
                AssertUndoRedo(um, p, before);
            }
        }

        #endregion

        #region Name repair, data check

        [Fact]
        public void NameRepair_ReplacesBoneNames_AndUndoRestoresThem()
        {
            using (new Locks())
            using (var form = new NameRepairForm())
            {
                // PmxForm.RepairName around NameRepairForm.btnRepair_Click (bones, replace J -> J).
                var p = Model();
                var um = new LegacyUndoManager(p);
                byte[] before = Bytes(p);
                var toss = um.ConvertUndoBuffer(LegacyUndoType.All, 0);
                form.SetPMX(p);

                var t = typeof(NameRepairForm);
                var flags = BindingFlags.NonPublic | BindingFlags.Instance;
                string[] lines = { "腕, arm", "\"腕\", hand", "センター,", "", "腕IK , armIK" };
                var names = (string[])t.GetMethod("GetReplacedNames", flags).Invoke(form, new object[] {
                    p, NameRepairForm.RepairObject.Bone, NameRepairForm.RepairType.Replace, NameRepairForm.SetType.JP, lines });
                t.GetMethod("NameRepair", flags).Invoke(form, new object[] { p, NameRepairForm.RepairObject.Bone, NameRepairForm.SetType.JP, names });
                um.SetUndo(toss);

                Assert.Equal(new[] { "センター", "arm", "armIK" }, p.BoneList.Select(b => b.Name));
                AssertUndoRedo(um, p, before);
            }
        }

        [Fact]
        public void DataCheck_ReportsAKnownFault()
        {
            using (new Locks())
            {
                // Event_InfoView_ProcClick: PmxAnalyzeText.InfoText(m_pmx)
                var p = Model();
                string ok = PmxAnalyzeText.InfoText(p);
                Assert.True(ok.IndexOf("×", StringComparison.Ordinal) < 0, ok);

                p.BoneList[2].Name = "腕";
                p.JointList[0].BodyB = 5;
                string text = PmxAnalyzeText.InfoText(p);
                Has(text, "骨骼名重複数 : 1 | ... × Bad!");
                Has(text, "以下骨骼的名称重复了." + Environment.NewLine + "(2)");
                Has(text, "剛体B参照不正确 : 1 | ... × Bad!");
            }
        }

        [Fact]
        public void DataCheck_ReportsMaterialFaceSumAndSystemFrameFaults()
        {
            using (new Locks())
            {
                var p = Model();
                p.MaterialList[1].FaceCount = 6;
                p.NodeList.RemoveAt(1);
                var data = new PmxAnalyzeData(p);
                Assert.True(data.InvalidMaterialSumFace);
                Assert.True(data.IllegalSystemNode);
                Assert.False(data.ContainBoneExpNode);
                string text = PmxAnalyzeText.InfoText(data);
                Has(text, "材质面的总数 : 3 | ... × Bad!");
                Has(text, "系统枠状況 : ... × Bad!");
                Has(text, "表情枠注册 : ... ○ OK");
            }
        }

        #endregion

        #region Morph conversion, undo of bone and morph commands

        [Fact]
        public void JoinToGroupAndFlipMorph_MakeTheirKinds()
        {
            using (new Locks())
            {
                // CMenuItem_Morph_JoinToFlip / _JoinToGroup -> PmxForm.JoinToGroupMorph(indices, true / false)
                var p = Model();
                var um = new LegacyUndoManager(p);
                byte[] before = Bytes(p);
                Assert.True(PmxEdit.JoinToGroupMorph(p, new[] { 0, 1 }, true, um));
                Assert.Equal(PmxMorph.OffsetKind.Flip, p.MorphList[2].Kind);
                Assert.Equal(new[] { 0, 1 }, p.MorphList[2].OffsetList.Select(o => o.BaseIndex));
                AssertUndoRedo(um, p, before);

                Assert.True(PmxEdit.JoinToGroupMorph(p, new[] { 0 }, false, um));
                Assert.Equal(PmxMorph.OffsetKind.Group, p.MorphList[3].Kind);
            }
        }

        [Fact]
        public void UndoOfToOffsetAndOfANewMorph_RestoresEveryReference()
        {
            using (new Locks())
            {
                // MenuItem_Bone_ToOffset_Click: the hidden, unreferenced 手先 (3) becomes 手's offset
                // and is removed, which moves 手 and everything on it from 4 to 3.
                var p = Model();
                var tip = new PmxBone { Name = "手先", Parent = 4, Position = new Vector3(0, 4, 0) };
                tip.SetFlag(PmxBone.BoneFlags.CanVisible, false);
                p.BoneList.Add(tip);
                var hand = new PmxBone { Name = "手", Parent = 1, Position = new Vector3(0, 3, 0), To_Bone = 3 };
                hand.SetFlag(PmxBone.BoneFlags.To_Bone, true);
                p.BoneList.Add(hand);
                p.VertexList[3].Weight[0].Bone = 4;
                p.BodyList[1].Bone = 4;
                p.NodeList[2].ElementList.Add(PmxNode.NodeElement.BoneElement(4));
                var um = new LegacyUndoManager(p);
                byte[] before = Bytes(p);
                um.SetUndo(LegacyUndoType.All, 0);
                hand.To_Offset = p.BoneList[hand.To_Bone].Position - hand.Position;
                hand.SetFlag(PmxBone.BoneFlags.To_Bone, false);
                Assert.True(PmxEdit.RemoveBones(p, new[] { 3 }, true, null));

                Assert.Equal(new[] { "センター", "腕", "腕IK", "手" }, p.BoneList.Select(b => b.Name));
                Assert.Equal(new Vector3(0, 1, 0), p.BoneList[3].To_Offset);
                Assert.Equal(3, p.VertexList[3].Weight[0].Bone);
                Assert.Equal(3, p.BodyList[1].Bone);
                AssertUndoRedo(um, p, before);

                // EditVertexMorph(-1), OK in MorphEditForm: the new morph is added last and entered
                // in the expression frame; one Undo takes both away.
                p = Model();
                um = new LegacyUndoManager(p);
                before = Bytes(p);
                LegacyUndoBuffer buffer1 = um.ConvertUndoBuffer(LegacyUndoType.MorphBool, 0);
                LegacyUndoBuffer buffer2 = um.ConvertUndoBuffer(LegacyUndoType.AddMorph, 0);
                var morph = new PmxMorph { Name = "new", Kind = PmxMorph.OffsetKind.Vertex, Panel = 3 };
                morph.OffsetList.Add(new PmxVertexMorph(2, new Vector3(1, 0, 0)));
                p.MorphList.Add(morph);
                p.ExpNode.ElementList.Add(new PmxNode.NodeElement() { ElementType = PmxNode.ElementType.Morph, Index = p.MorphList.Count - 1 });
                um.SetUndo(um.CreateGroupBuffer(buffer1, buffer2));
                Assert.Equal(new[] { 0, 1, 2 }, p.ExpNode.ElementList.Select(e => e.Index));
                AssertUndoRedo(um, p, before);
            }
        }

        #endregion

        #region Motion key list

        [Fact]
        public void KeyList_InsertInFront_GivesTheNextKeyItsNewPredecessor()
        {
            var list = new VmdBoneKeyList();
            list.Add(new VmdBoneKey { FrameIndex = 30, Position = new Vector3(30, 0, 0) });
            list.Insert(0, new VmdBoneKey { FrameIndex = 0 });
            Assert.Equal(0, list[1].PreFrameIndex);
            Assert.Equal(new Vector3(15, 0, 0), list.GetTranslate(15));
        }

        #endregion
    }
}
