using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PmxLib;
using PmxPhysicsClass;
using PmxViewForm;
using SlimDX;
using Xunit;

namespace PmxEditor.Tests
{
    /// <summary>
    /// Physics: the transform view's physics switch builds a scene from the model's rigid bodies and
    /// joints (TransformPhysics over PmxPhysics over the native engine's stand-in), each realtime
    /// tick steps it and writes the bodies back to their bones, and switching off stops that.
    /// </summary>
    public class PhysicsTests
    {
        // root (0,0,0); tail (0,2,0) has no parent bone, tip (0,4,0) hangs on tail.
        // body 0 follows root at (0,1,0), body 1 is simulated on tail at (0,3,0), joint 0 joins them.
        // withSide adds side (0,4,0) on tail, with body 1 at (0,5,0) in "physics + bone position" mode
        // put before tail's body (now 2) in the list and jointed to it.
        static PmxS ChainModel(bool withSide)
        {
            var pmx = new PmxS();
            pmx.BoneList.Add(new PmxBone { Name = "root", Position = new Vector3(0, 0, 0) });
            pmx.BoneList.Add(new PmxBone { Name = "tail", Position = new Vector3(0, 2, 0) });
            pmx.BoneList.Add(new PmxBone { Name = "tip", Position = new Vector3(0, 4, 0), Parent = 1 });
            pmx.BodyList.Add(new PmxBody { Name = "b0", Bone = 0, Position = new Vector3(0, 1, 0), Mode = PmxBody.ModeType.Static });
            pmx.BodyList.Add(new PmxBody { Name = "b1", Bone = 1, Position = new Vector3(0, 3, 0), Mode = PmxBody.ModeType.Dynamic });
            pmx.JointList.Add(new PmxJoint { Name = "j0", BodyA = 0, BodyB = 1, Position = new Vector3(0, 2, 0) });
            if (withSide)
            {
                pmx.BoneList.Add(new PmxBone { Name = "side", Position = new Vector3(0, 4, 0), Parent = 1 });
                pmx.BodyList.Insert(1, new PmxBody { Name = "b2", Bone = 3, Position = new Vector3(0, 5, 0), Mode = PmxBody.ModeType.DynamicWithBone });
                pmx.JointList[0].BodyB = 2;
                pmx.JointList.Add(new PmxJoint { Name = "j1", BodyA = 2, BodyB = 1, Position = new Vector3(0, 4, 0) });
            }
            return pmx;
        }

        // The transform view over a view's drawing of the model, as PMXView sets it up (SetParent,
        // then shown; it reads the model on UpdateModel).
        static TransformView OpenTransform(PmxS pmx)
        {
            var owner = new Form();
            var pict = new PictureBox();
            owner.Controls.Add(pict);
            var draw = new PMXDraw(owner, pict);
            draw.InitializeDevice();
            draw.SetPMX(pmx, null);
            var tv = new TransformView();
            tv.SetParent(null, draw);
            tv.Visible = true;
            Application.DoEvents();
            tv.UpdateModel();
            return tv;
        }

        static void Close(TransformView tv)
        {
            var draw = tv.ParentDraw;
            tv.TransDraw.RealtimeUpdate = false;
            Application.DoEvents();
            tv.Close();
            tv.Dispose();
            draw.Dispose();
            draw.ControlForm.Dispose();
        }

        // What the engine holds for body i, as TransformPhysics hands it the 16 floats.
        static Matrix EngineBody(TransformPhysics physics, int i)
        {
            var engine = (PmxPhysics)typeof(TransformPhysics).GetField("m_physics", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(physics);
            var a = engine.GetBodyMatrix(i);
            var m = new Matrix();
            m.M11 = a[0]; m.M12 = a[1]; m.M13 = a[2]; m.M14 = a[3];
            m.M21 = a[4]; m.M22 = a[5]; m.M23 = a[6]; m.M24 = a[7];
            m.M31 = a[8]; m.M32 = a[9]; m.M33 = a[10]; m.M34 = a[11];
            m.M41 = a[12]; m.M42 = a[13]; m.M43 = a[14]; m.M44 = a[15];
            return m;
        }

        // The stand-in's scene made for the engine with the given id.
        static object Scene(int id)
        {
            var table = (IDictionary)typeof(bulletScene).GetField("s_table", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return table.Values.Cast<bulletScene>().Single(s => s.ID == id);
        }

        static IList SceneList(object scene, string name)
        {
            return (IList)scene.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scene);
        }

        static float[] Floats(Matrix m)
        {
            return new[] { m.M11, m.M12, m.M13, m.M14, m.M21, m.M22, m.M23, m.M24, m.M31, m.M32, m.M33, m.M34, m.M41, m.M42, m.M43, m.M44 };
        }

        static void AssertNear(Matrix expected, Matrix actual)
        {
            var e = Floats(expected);
            var a = Floats(actual);
            for (int i = 0; i < 16; i++)
            {
                Assert.True(Math.Abs(e[i] - a[i]) < 1e-3f, "expected " + expected + " got " + actual);
            }
        }

        static void AssertNear(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).Length() < 1e-3f, "expected " + expected + " got " + actual);
        }

        static Matrix RotationPart(Matrix m)
        {
            m.M41 = 0f; m.M42 = 0f; m.M43 = 0f;
            return m;
        }

        [Fact]
        public void SwitchOnBuildsTheSceneAndATickMovesTheSimulatedBoneWithItsBody()
        {
            using (new Locks())
            {
                var tv = OpenTransform(ChainModel(false));
                try
                {
                    var td = tv.TransDraw;
                    tv.SetPhysics(true);
                    int id = (int)typeof(TransformPhysics).GetField("s_id", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) - 1;
                    var scene = Scene(id);
                    Assert.Equal(2, SceneList(scene, "m_bodies").Count);
                    var joints = SceneList(scene, "m_joints");
                    Assert.Single(joints);
                    Assert.Equal(new[] { 0, 1 }, new[] { "A", "B" }.Select(f => (int)joints[0].GetType().GetField(f).GetValue(joints[0])).ToArray());

                    // turn the root (which body 0 follows) and let one realtime tick run
                    td.TransformRotate(PMXDrawTransform.TransformAxis.Z, 90f, 0);
                    td.RealtimeUpdateTransform();

                    var model = td.TransformModel;
                    Matrix root = model[0].TransformMatrix;
                    AssertNear(Matrix.RotationQuaternion(model[0].Rotation), root);
                    // tail has no parent bone: only its body, carried by the joint, moves it
                    Matrix body1 = EngineBody(td.Physics, 1);
                    AssertNear(Matrix.Translation(0, 3, 0) * root, body1);
                    AssertNear(Matrix.Invert(Matrix.Translation(0, 3, 0)) * body1, model[1].TransformMatrix);
                    AssertNear(Vector3.TransformCoordinate(new Vector3(0, 2, 0), root), model[1].GetTransformedBonePosition());
                    // the tip, without a body, follows the tail
                    AssertNear(Vector3.TransformCoordinate(new Vector3(0, 4, 0), root), model[2].GetTransformedBonePosition());
                }
                finally { Close(tv); }
            }
        }

        [Fact]
        public void SwitchOffReturnsTheSimulatedBonesToTheirOwnPose()
        {
            using (new Locks())
            {
                var tv = OpenTransform(ChainModel(false));
                try
                {
                    var td = tv.TransDraw;
                    tv.SetPhysics(true);
                    td.TransformRotate(PMXDrawTransform.TransformAxis.Z, 90f, 0);
                    td.RealtimeUpdateTransform();
                    Assert.NotEqual(new Vector3(0, 2, 0), td.TransformModel[1].GetTransformedBonePosition());

                    tv.SetPhysics(false);
                    td.RealtimeUpdateTransform();
                    Assert.False(td.EnablePhysics);
                    AssertNear(Matrix.RotationQuaternion(td.TransformModel[0].Rotation), td.TransformModel[0].TransformMatrix);
                    AssertNear(Matrix.Identity, td.TransformModel[1].TransformMatrix);
                    AssertNear(new Vector3(0, 4, 0), td.TransformModel[2].GetTransformedBonePosition());
                }
                finally { Close(tv); }
            }
        }

        [Fact]
        public void EachBodyModeWritesItsBoneBackItsOwnWay()
        {
            using (new Locks())
            {
                var tv = OpenTransform(ChainModel(true));
                try
                {
                    var td = tv.TransDraw;
                    tv.SetPhysics(true);
                    td.TransformRotate(PMXDrawTransform.TransformAxis.Z, 90f, 0);
                    td.TransformTranslate(PMXDrawTransform.TransformAxis.X, 5f, 3);
                    td.RealtimeUpdateTransform();

                    var model = td.TransformModel;
                    Matrix root = Matrix.RotationQuaternion(model[0].Rotation);
                    // bone follow: the bone keeps its own pose and the body is put on it
                    AssertNear(root, model[0].TransformMatrix);
                    AssertNear(Matrix.Translation(0, 1, 0) * root, EngineBody(td.Physics, 0));
                    // physics: the bone takes the whole of its body's move
                    AssertNear(root, model[1].TransformMatrix);
                    // physics + bone position: the body's turn, at the bone's own place on its
                    // (simulated) parent, though its body comes first in the list
                    AssertNear(RotationPart(root), RotationPart(model[3].BoneMatrix));
                    AssertNear(Vector3.TransformCoordinate(new Vector3(5, 4, 0), root), model[3].GetTransformedBonePosition());
                }
                finally { Close(tv); }
            }
        }
    }
}
