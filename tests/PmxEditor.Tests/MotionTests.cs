using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using PmxLib;
using PmxViewForm;
using SlimDX;
using Xunit;

namespace PmxEditor.Tests
{
    /// <summary>
    /// Motions (.vmd) and poses (.vpd): writing and reading them, the key interpolation, and a
    /// motion from the view's motion list applied to a model.
    /// </summary>
    [Collection("Locks")]
    public class MotionTests
    {
        static string TempPath(string ext)
        {
            return Path.Combine(Path.GetTempPath(), "MotionTests_" + Guid.NewGuid().ToString("N") + ext);
        }

        static VmdIplData Ipl(int x1, int y1, int x2, int y2)
        {
            return new VmdIplData() { P1 = new Point(x1, y1), P2 = new Point(x2, y2) };
        }

        static readonly Quaternion Turn90 = new Quaternion(0f, (float)Math.Sin(Math.PI / 4), 0f, (float)Math.Cos(Math.PI / 4));

        /// <summary>
        /// "センター" moves from (0,0,0) at frame 0 to (30,60,-90) at frame 30 and turns 90 degrees
        /// about Y; X on the linear curve, Y, Z and the rotation on three other curves. A blink
        /// morph goes from 0 to 1 over the same frames.
        /// </summary>
        static Vmd MakeMotion()
        {
            Vmd vmd = new Vmd() { ModelName = "テストモデル" };
            vmd.MotionList.Add(new VmdMotion() { Name = "センター", FrameIndex = 0 });
            VmdMotion k = new VmdMotion() { Name = "センター", FrameIndex = 30, Position = new Vector3(30f, 60f, -90f), Rotate = Turn90 };
            k.IPL.MoveX = Ipl(20, 20, 107, 107);
            k.IPL.MoveY = Ipl(80, 10, 120, 70);
            k.IPL.MoveZ = Ipl(10, 80, 40, 127);
            k.IPL.Rotate = Ipl(90, 20, 30, 100);
            vmd.MotionList.Add(k);
            vmd.MorphList.Add(new VmdMorph() { Name = "まばたき", FrameIndex = 0, Value = 0f });
            vmd.MorphList.Add(new VmdMorph() { Name = "まばたき", FrameIndex = 30, Value = 1f });
            return vmd;
        }

        /// <summary>
        /// y on the curve (0,0) (x1,y1) (x2,y2) (1,1) at x, control points in the file's 0-127
        /// units: t is found by bisection on x(t), then y(t).
        /// </summary>
        static double CurveY(VmdIplData ipl, double x)
        {
            Func<double, double, double, double> b = (p1, p2, t) => 3 * (1 - t) * (1 - t) * t * p1 + 3 * (1 - t) * t * t * p2 + t * t * t;
            double lo = 0, hi = 1;
            for (int i = 0; i < 100; i++)
            {
                double mid = (lo + hi) / 2;
                if (b(ipl.P1.X / 127.0, ipl.P2.X / 127.0, mid) < x) lo = mid; else hi = mid;
            }
            return b(ipl.P1.Y / 127.0, ipl.P2.Y / 127.0, (lo + hi) / 2);
        }

        static void AssertPose(Vmd vmd, int frame, Vector3 t, Quaternion q)
        {
            VmdMotion k = vmd.MotionList[1];
            double x = frame / 30.0;
            Assert.Equal(30 * x, t.X, 3);
            Assert.Equal(60 * CurveY(k.IPL.MoveY, x), t.Y, 3);
            Assert.Equal(-90 * CurveY(k.IPL.MoveZ, x), t.Z, 3);
            double half = Math.PI / 4 * CurveY(k.IPL.Rotate, x);
            Assert.Equal(0, q.X, 4);
            Assert.Equal(Math.Sin(half), q.Y, 4);
            Assert.Equal(0, q.Z, 4);
            Assert.Equal(Math.Cos(half), q.W, 4);
        }

        static void AssertClose(Quaternion expected, Quaternion actual)
        {
            Assert.Equal(expected.X, actual.X, 5);
            Assert.Equal(expected.Y, actual.Y, 5);
            Assert.Equal(expected.Z, actual.Z, 5);
            Assert.Equal(expected.W, actual.W, 5);
        }

        /// <summary>
        /// Two bones, "センター" and "頭", and a blink morph.
        /// </summary>
        static PmxS MakeModel()
        {
            PmxS pmx = new PmxS();
            pmx.ModelInfo.ModelName = "テストモデル";
            pmx.BoneList.Add(new PmxBone() { Name = "センター" });
            pmx.BoneList.Add(new PmxBone() { Name = "頭", Parent = 0, Position = new Vector3(0f, 15f, 0f) });
            pmx.MorphList.Add(new PmxMorph() { Name = "まばたき", Kind = PmxMorph.OffsetKind.Vertex });
            return pmx;
        }

        /// <summary>
        /// The transform view over a view's drawing of the model, as PMXView sets it up.
        /// </summary>
        static TransformView OpenTransform(PmxS pmx)
        {
            Form owner = new Form();
            PictureBox pict = new PictureBox();
            owner.Controls.Add(pict);
            PMXDraw draw = new PMXDraw(owner, pict);
            draw.InitializeDevice();
            draw.SetPMX(pmx, null);
            TransformView tv = new TransformView();
            tv.SetParent(null, draw);
            tv.Visible = true;
            Application.DoEvents();
            tv.UpdateModel();
            return tv;
        }

        static void Close(TransformView tv)
        {
            tv.TransDraw.RealtimeUpdate = false;
            Application.DoEvents();
            tv.Close();
            tv.Dispose();
        }

        static object Member(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static void Click(object item)
        {
            typeof(ToolStripItem).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void Vmd_WrittenAndRead_KeepsKeysAndCurves()
        {
            Vmd vmd = MakeMotion();
            VmdCamera cam = new VmdCamera() { FrameIndex = 5, Distance = -45f, Position = new Vector3(0f, 10f, 0f), Rotate = new Vector3(0.25f, -0.5f, 0f), ViewAngle = 40, Pers = false };
            for (int i = 0; i < cam.IPL.Length; i++) cam.IPL[i] = Ipl(10 + i, 20 + i, 100 - i, 110 - i);
            vmd.CameraList.Add(cam);
            vmd.LightList.Add(new VmdLight() { FrameIndex = 7, Color = new Color3(0.5f, 0.25f, 1f), Direction = new Vector3(-0.5f, -1f, 0.5f) });
            vmd.SelfShadowList.Add(new VmdSelfShadow() { FrameIndex = 9, Mode = 2, Distance = 0.0625f });
            VmdVisibleIK vik = new VmdVisibleIK() { FrameIndex = 11, Visible = false };
            vik.IKList.Add(new VmdVisibleIK.IKEnable() { IKName = "左足ＩＫ", Enable = false });
            vik.IKList.Add(new VmdVisibleIK.IKEnable() { IKName = "右足ＩＫ", Enable = true });
            vmd.VisibleIKList.Add(vik);

            string path = TempPath(".vmd");
            try
            {
                vmd.ToFile(path);
                Vmd back = new Vmd(path);
                PmxFileTests.AssertSame(vmd, back, "Vmd", n => false);
                Assert.Equal(new Point(80, 10), back.MotionList[1].IPL.MoveY.P1);
                Assert.Equal(new Point(95, 105), back.CameraList[0].IPL[5].P2);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Vmd_EndingAfterAList_Reads_ButCutInAKeyOrNoMotion_IsRefused()
        {
            Vmd vmd = MakeMotion();
            vmd.CameraList.Add(new VmdCamera() { FrameIndex = 1 });
            byte[] bytes = vmd.ToBytes();
            // header 30, name 20, two lists of 2 keys (111 and 23 bytes each) with their counts
            int afterMorphs = 30 + 20 + 4 + 2 * 111 + 4 + 2 * 23;

            // an old file that ends after the morph keys
            Vmd old = new Vmd();
            old.FromBytes(bytes.Take(afterMorphs).ToArray());
            Assert.Equal(2, old.MotionList.Count);
            Assert.Equal(2, old.MorphList.Count);
            Assert.Empty(old.CameraList);

            Assert.IsType<InvalidDataException>(Catch(() => new Vmd().FromBytes(bytes.Take(afterMorphs - 5).ToArray())));
            Assert.IsType<InvalidDataException>(Catch(() => new Vmd().FromBytes(Encoding.ASCII.GetBytes("Vocaloid Pose Data file\r\nmodel.osm;\r\n"))));
        }

        static Exception Catch(Action a)
        {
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

        [Fact]
        public void Vmx_WrittenAndRead_AndReadAgainByACopyWithoutItsHeader_KeepsTheKeys()
        {
            Vmx vmx = new Vmx() { Comment = "c" };
            VmxKeyCollection bone = new VmxKeyCollection(new VmxBoneDescription() { BoneName = "センター" });
            bone.Add(0);
            ((VmxBoneKey)bone.Add(300)).Translate = new Vector3(1f, 2f, 3f);
            vmx.Items.Add(bone);
            MemoryStream ms = new MemoryStream();
            vmx.ToStream(ms);

            Vmx back = new Vmx();
            ms.Position = 0;
            back.FromStream(ms);
            // a copy keeps the header's id and frame widths, so it reads what follows the header
            Vmx copy = back.Clone();
            ms.Position = 4 + 4 + 1 + 4;
            copy.FromStream(ms, false);
            foreach (Vmx v in new[] { back, copy })
            {
                Assert.Equal("c", v.Comment);
                VmxKeyCollection keys = (VmxKeyCollection)Assert.Single(v.Items);
                Assert.Equal("センター", ((VmxBoneDescription)keys.Desc).BoneName);
                Assert.Equal(new[] { 0, 300 }, keys.KeyList.Select(k => k.Frame));
                Assert.Equal(new Vector3(1f, 2f, 3f), ((VmxBoneKey)keys.Get(300)).Translate);
            }
        }

        [Fact]
        public void VmxKeys_NextPrevAtTheEnds_AndSwapWithTheKeyBefore()
        {
            VmxKeyCollection keys = new VmxKeyCollection(new VmxKeyDescription());
            IVmxKey a = keys.Add(10), b = keys.Add(20), c = keys.Add(30);
            Assert.Equal(10, a.Frame);
            Assert.Same(b, keys.Next(a));
            Assert.Null(keys.Next(c));
            Assert.Null(keys.Prev(a));

            // c's key before it is b: they trade frames and places
            Assert.True(keys.Swap(c, b));
            Assert.Equal(new[] { a, c, b }, keys.KeyList);
            Assert.Equal(new[] { 10, 20, 30 }, keys.KeyList.Select(k => k.Frame));
        }

        [Fact]
        public void Vpd_SavedAndLoadedInTheTransformView_GivesThePoseBack()
        {
            using (new Locks())
            {
                TransformView tv = OpenTransform(MakeModel());
                string path = TempPath(".vpd");
                try
                {
                    PMXDrawTransform draw = tv.TransDraw;
                    Quaternion q = new Quaternion(0.5f, -0.5f, 0.5f, 0.5f);
                    draw.TransformModel[1].Rotation = q;
                    draw.TransformModel[1].Translation = new Vector3(1.5f, -2f, 0.25f);
                    draw.MorphRate[0] = 0.75f;
                    tv.SaveVpd(path, false);

                    // only what is posed is written
                    Vpd saved = new Vpd();
                    Assert.True(saved.FromText(File.ReadAllText(path, Encoding.GetEncoding("shift_jis"))));
                    Assert.Equal("テストモデル", saved.ModelName);
                    Assert.Equal(new[] { "頭" }, saved.PoseList.ConvertAll(p => p.BoneName));
                    Assert.Equal(new[] { "まばたき" }, saved.MorphList.ConvertAll(m => m.MorphName));

                    // the file menu's "update" reads the model again, at rest
                    tv.UpdateModel();
                    Assert.Equal(Quaternion.Identity, draw.TransformModel[1].Rotation);
                    Assert.Equal(0f, draw.MorphRate[0]);

                    tv.LoadVpd(path);
                    AssertClose(q, draw.TransformModel[1].Rotation);
                    Assert.Equal(1.5f, draw.TransformModel[1].Translation.X, 5);
                    Assert.Equal(-2f, draw.TransformModel[1].Translation.Y, 5);
                    Assert.Equal(0.25f, draw.TransformModel[1].Translation.Z, 5);
                    Assert.Equal(0.75f, draw.MorphRate[0], 5);
                    Assert.Equal(Quaternion.Identity, draw.TransformModel[0].Rotation);
                }
                finally
                {
                    File.Delete(path);
                    Close(tv);
                }
            }
        }

        [Fact]
        public void Vpd_TextThatIsNoPose_IsRejectedAndLeavesNothing()
        {
            Vpd vpd = new Vpd();
            Assert.False(vpd.FromText("Vocaloid Motion Data 0002\r\n"));
            // a block without its closing brace
            string broken = "Vocaloid Pose Data file\r\nmodel.osm;\r\n1;\r\nBone0{センター\r\n  0,0,0;\r\n  0,0,0,1;\r\n";
            Assert.False(vpd.FromText(broken));
            Assert.Empty(vpd.PoseList);
            Assert.Equal("", vpd.ModelName);
            Assert.True(vpd.FromText(broken + "}\r\n"));
            Assert.Single(vpd.PoseList);
        }

        [Fact]
        public void BoneKeys_BetweenTwoKeys_FollowTheBezierCurves()
        {
            Vmd vmd = MakeMotion();
            // as VmdMotionFrameBase.SetVmd builds the keys of one bone
            VmdBoneKeyList list = new VmdBoneKeyList();
            foreach (VmdMotion m in vmd.MotionList) list.Add(VmdBoneKey.FromVmdMotion(m));
            list.Normalize();

            Vector3 t;
            Quaternion q;
            foreach (int frame in new[] { 10, 15, 24 })
            {
                list.GetPose(frame, out t, out q);
                AssertPose(vmd, frame, t, q);
            }
            // on a key and past the last key the key's own values
            list.GetPose(30, out t, out q);
            Assert.Equal(new Vector3(30f, 60f, -90f), t);
            list.GetPose(100, out t, out q);
            Assert.Equal(new Vector3(30f, 60f, -90f), t);
            Assert.Equal(Turn90, q);
        }

        [Fact]
        public void MotionList_RunsAMotion_AndTheViewAppliesAFramesPoseToTheModel()
        {
            using (new Locks())
            {
                TransformView tv = OpenTransform(MakeModel());
                VmdListView list = null;
                Vmd vmd = MakeMotion();
                string path = TempPath(".vmd");
                try
                {
                    vmd.ToFile(path);
                    // the view's "VMD list" menu opens the list, which plays what is added to it
                    Click(Member(tv, "MenuItem_VmdList"));
                    list = (VmdListView)Member(tv, "m_vmdList");
                    list.AddVmd(path);

                    PMXDrawTransform draw = tv.TransDraw;
                    Assert.True(draw.EnableMotion);
                    draw.RealtimeUpdate = false;
                    draw.EnableMotion = false;
                    Application.DoEvents();
                    Assert.Equal(path, draw.VmdPath);

                    // the drawer counts two steps per frame
                    Assert.Equal(30, draw.UpdateMotionState(30));
                    AssertPose(vmd, 15, draw.TransformModel[0].Translation, draw.TransformModel[0].Rotation);
                    Assert.Equal(0.5f, draw.Motion.Morph.MorphValue[0], 4);
                    // a bone without keys keeps its rest pose
                    Assert.Equal(Vector3.Zero, draw.TransformModel[1].Translation);
                    Assert.Equal(Quaternion.Identity, draw.TransformModel[1].Rotation);
                }
                finally
                {
                    File.Delete(path);
                    if (list != null) list.Dispose();
                    Close(tv);
                }
            }
        }

        [Fact]
        public void MotionList_AfterAMoveToTheTop_AddingAListedFileAgainPlaysThatFile()
        {
            using (new Locks())
            using (VmdListView list = new VmdListView())
            {
                string a = TempPath(".vmd"), b = TempPath(".vmd");
                try
                {
                    MakeMotion().ToFile(a);
                    MakeMotion().ToFile(b);
                    string ran = null;
                    list.Run += (sender, e) => ran = e.Info.VmdPath;
                    list.AddVmd(a, false);
                    list.AddVmd(b, false);
                    ((ListBox)Member(list, "lstVmd")).SelectedIndex = list.VmdCount - 1;
                    Click(Member(list, "MenuItem_MoveTop"));
                    list.AddVmd(a);
                    Assert.Equal(a, ran);
                }
                finally
                {
                    File.Delete(a);
                    File.Delete(b);
                }
            }
        }
    }
}
