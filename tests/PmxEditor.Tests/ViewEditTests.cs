using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PEPlugin.SDX;
using PmxLib;
using PmxViewForm;
using SlimDX;
using Xunit;
using static PmxEditor.Tests.ViewTests;

namespace PmxEditor.Tests
{
    /// <summary>
    /// Edits made in the 3D view (PMXView's menus and its edit tool): their undo, and the commands
    /// that work on the face selection.
    /// </summary>
    public class ViewEditTests
    {
        // a square of two triangles (0,1,2) in material m0 and (0,2,3) in m1; root (0,0,0) <- arm (0,1,0),
        // the upper vertices hang on the arm; body rb0 on the root, rb1 on the arm, joint j0 between them
        static PmxS Quad()
        {
            var pmx = new PmxS();
            pmx.BoneList.Add(new PmxBone { Name = "root", Position = new Vector3(0, 0, 0) });
            pmx.BoneList.Add(new PmxBone { Name = "arm", Position = new Vector3(0, 1, 0), Parent = 0 });
            foreach (var p in new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 0) })
            {
                var v = new PmxVertex { Position = p, Normal = new Vector3(0, 1, 0), Deform = PmxVertex.DeformType.BDEF1 };
                v.Weight[0].Bone = p.Y > 0 ? 1 : 0;
                v.Weight[0].Value = 1f;
                pmx.VertexList.Add(v);
            }
            pmx.FaceList.AddRange(new[] { 0, 1, 2, 0, 2, 3 });
            pmx.MaterialList.Add(new PmxMaterial { Name = "m0", FaceCount = 3 });
            pmx.MaterialList.Add(new PmxMaterial { Name = "m1", FaceCount = 3 });
            pmx.BodyList.Add(new PmxBody { Name = "rb0", Bone = 0, BoxSize = new Vector3(1, 1, 1) });
            pmx.BodyList.Add(new PmxBody { Name = "rb1", Bone = 1, BoxSize = new Vector3(1, 1, 1), Position = new Vector3(0, 1, 0) });
            pmx.JointList.Add(new PmxJoint { Name = "j0", BodyA = 0, BodyB = 1 });
            return pmx;
        }

        // Runs a menu command, answering its confirmation ("确认") Yes; any other box is closed and its caption returned.
        static List<string> Run(PMXView view, string menuItem)
        {
            var others = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        if (f.Text != "确认") others.Add(f.Text);
                        f.DialogResult = f.Text == "确认" ? DialogResult.Yes : DialogResult.Cancel;
                    }
                };
                timer.Start();
                Click(Member(view, menuItem));
            }
            Application.DoEvents();
            return others;
        }

        [Fact]
        public void UndoOfViewEditsRestoresTheLists()
        {
            using (new Locks())
            {
                var pmx = Quad();
                var view = OpenView(pmx);
                try
                {
                    var draw = view.PmxDraw;
                    // the edit tool moves the arm bone; undo puts it back
                    draw.EnableSelect_Bone = true;
                    draw.SetSelectedIndex(PMXDraw.SelectObjectType.Bone, 1);
                    view.EditView.Move(new V3(3, 0, 0));
                    AssertNear(new Vector3(3, 1, 0), pmx.BoneList[1].Position);
                    Run(view, "MenuItem_Undo");
                    AssertNear(new Vector3(0, 1, 0), pmx.BoneList[1].Position);
                    // so does aligning it to the guide position
                    view.GuideView.SetGuidePosition(new Vector3(3, 0, 0));
                    Run(view, "MenuItem_SetObjectPos_GuidPos_XYZ");
                    AssertNear(new Vector3(3, 0, 0), pmx.BoneList[1].Position);
                    Run(view, "MenuItem_Undo");
                    AssertNear(new Vector3(0, 1, 0), pmx.BoneList[1].Position);

                    // deleting the arm hands its vertices to the root and unbinds its body; undo gives all back
                    Assert.Empty(Run(view, "MenuItem_RemoveBBJ"));
                    Assert.Single(pmx.BoneList);
                    Run(view, "MenuItem_Undo");
                    Assert.Equal(new[] { "root", "arm" }, pmx.BoneList.Select(b => b.Name).ToArray());
                    Assert.Equal(new[] { 0, 0, 1, 1 }, pmx.VertexList.Select(v => v.Weight[0].Bone).ToArray());
                    Assert.Equal(1, pmx.BodyList[1].Bone);

                    // deleting rb0 unbinds j0 from it and renumbers rb1; then deleting j0 itself
                    Func<int[]> jointBodies = () => new[] { pmx.JointList[0].BodyA, pmx.JointList[0].BodyB };
                    draw.SetSelectedIndex(PMXDraw.SelectObjectType.Bone, -1);
                    draw.SetSelectedIndex(PMXDraw.SelectObjectType.Body, 0);
                    Assert.Empty(Run(view, "MenuItem_RemoveBBJ"));
                    Assert.Equal(new[] { -1, 0 }, jointBodies());
                    Run(view, "MenuItem_Undo");
                    Assert.Equal(new[] { "rb0", "rb1" }, pmx.BodyList.Select(b => b.Name).ToArray());
                    Assert.Equal(new[] { 0, 1 }, jointBodies());
                    draw.SetSelectedIndex(PMXDraw.SelectObjectType.Body, -1);
                    draw.SetSelectedIndex(PMXDraw.SelectObjectType.Joint, 0);
                    Assert.Empty(Run(view, "MenuItem_RemoveBBJ"));
                    Assert.Empty(pmx.JointList);
                    Run(view, "MenuItem_Undo");
                    Assert.Equal(new[] { 0, 1 }, jointBodies());

                    // deleting the face of m1, and moving the face of m0 to a new material
                    draw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, new[] { 3 });
                    Assert.Empty(Run(view, "MenuItem_SelectFace_Delete"));
                    Assert.Equal(new[] { 3, 0 }, pmx.MaterialList.Select(m => m.FaceCount).ToArray());
                    Run(view, "MenuItem_Undo");
                    Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, pmx.FaceList.ToArray());
                    Assert.Equal(new[] { 3, 3 }, pmx.MaterialList.Select(m => m.FaceCount).ToArray());
                    draw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, new[] { 0 });
                    Assert.Empty(Run(view, "MenuItem_SelectFace_Truncate"));
                    Assert.Equal(3, pmx.MaterialList.Count);
                    Run(view, "MenuItem_Undo");
                    Assert.Equal(new[] { "m0", "m1" }, pmx.MaterialList.Select(m => m.Name).ToArray());
                    Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, pmx.FaceList.ToArray());
                }
                finally { view.Close(); view.Dispose(); }
            }
        }

        [Fact]
        public void BoneTypeMenuSetsTheSelectedBonesAndUndoResetsThem()
        {
            using (new Locks())
            {
                var pmx = Quad();
                var view = OpenView(pmx);
                try
                {
                    // type 1 (rotate/move) on the arm only; undo makes it a rotate bone again
                    view.PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Bone, 1);
                    ((ComboBox)Member(view.EditExtensionView, "cmbBoneType")).SelectedIndex = 1;
                    Click(Member(view.EditExtensionView, "MenuItem_Bone_SetType"));
                    Assert.True(pmx.BoneList[1].GetFlag(PmxBone.BoneFlags.Translation));
                    Assert.False(pmx.BoneList[0].GetFlag(PmxBone.BoneFlags.Translation));
                    Run(view, "MenuItem_Undo");
                    Assert.False(pmx.BoneList[1].GetFlag(PmxBone.BoneFlags.Translation));
                }
                finally { view.Close(); view.Dispose(); }
            }
        }

        [Fact]
        public void CancelledNearVertexNormalAverageChangesNothing()
        {
            using (new Locks())
            {
                var pmx = Quad();
                var view = OpenView(pmx);
                try
                {
                    view.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, new[] { 0, 1 });
                    // the distance box is cancelled, so no result box follows
                    Assert.Equal(new[] { "邻近顶点距离" }, Run(view, "MenuItem_Normal_NearAvg").ToArray());
                }
                finally { view.Close(); view.Dispose(); }
            }
        }

        [Fact]
        public void FaceCommandsActOnTheSelectedFaces()
        {
            using (new Locks())
            {
                var pmx = Quad();
                var view = OpenView(pmx);
                try
                {
                    var draw = view.PmxDraw;
                    // a face is selected as its three face-list entries; add-ons get face numbers
                    draw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, new[] { 4 });
                    Assert.Equal(new[] { 3, 4, 5 }, draw.GetSelectedIndices(PMXDraw.SelectObjectType.Face));
                    Assert.Equal(new[] { 1 }, ((PEPlugin.View.IPEPMDViewConnector)view).GetSelectedFaceIndices());

                    // the vertices of face (0,2,3) take the normal of the faces about them; v1 keeps its own
                    Assert.Empty(Run(view, "MenuItem_SelectFace_SetVertex_FaceNormal"));
                    AssertNear(new Vector3(0, 0, 1), pmx.VertexList[0].Normal);
                    AssertNear(new Vector3(0, 0, 1), pmx.VertexList[3].Normal);
                    AssertNear(new Vector3(0, 1, 0), pmx.VertexList[1].Normal);

                    // the two faces turn to the other diagonal, 1-3
                    draw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, new[] { 0, 3 });
                    Assert.Empty(Run(view, "MenuItem_SelectFace_SwapDiag"));
                    Assert.Equal(new[] { 1, 2, 3, 3, 0, 1 }, pmx.FaceList.ToArray());

                    // face (3,0,1) goes to a new material with its own copies of the shared vertices 1 and 3
                    // (the view's redraw of the larger model is not checked here)
                    draw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, new[] { 3 });
                    Run(view, "MenuItem_SelectFace_Truncate_SeparateVertex");
                    Assert.Equal(3, pmx.MaterialList.Count);
                    Assert.Equal(6, pmx.VertexList.Count);
                    Assert.Equal(new[] { 1, 2, 3, 5, 0, 4 }, pmx.FaceList.ToArray());
                }
                finally { view.Close(); view.Dispose(); }
            }
        }
    }
}
