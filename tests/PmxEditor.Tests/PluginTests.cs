using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using Microsoft.CSharp;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Vmd;
using PmxLib;
using SlimDX;
using Xunit;

namespace PmxEditor.Tests
{
    /// <summary>
    /// Add-ons as the editor runs them: PmxForm.InitializePlugin fills a PluginBridge, builds the
    /// PluginManager, finds the add-ons in a folder and lists them in the plug-in menu; a menu click
    /// runs one, which reads the model through Connector.Pmx and writes it back with Update.
    /// PmxForm can't be built under Mono, so <see cref="Editor"/> stands in for its model connector.
    /// </summary>
    [Collection("Locks")]
    public class PluginTests
    {
        /// <summary>
        /// What PmxForm does for Connector.Pmx (PmxForm.Plugins.cs): the add-on gets a PXPmx over a copy of
        /// the editor's model, and Update converts it back to index form and copies it into the
        /// editor's PmxS (the form refills its lists in place; whole-model updates only here).
        /// </summary>
        class Editor : IPXPmxConnector
        {
            public PmxS Pmx;

            public IPXPmx GetCurrentState()
            {
                return new PXPmx(new PmxS(Pmx));
            }

            public string CurrentPath
            {
                get { return Pmx.FilePath; }
                set { Pmx.FilePath = value; }
            }

            public void Update(IPXPmx px)
            {
                Update(px, PmxUpdateObject.All, -1);
            }

            public void Update(IPXPmx px, PmxUpdateObject obj, int index)
            {
                Update(px, obj, new[] { index });
            }

            public void Update(IPXPmx px, PmxUpdateObject obj, int[] indices)
            {
                var pp = px as PXPmx;
                if (pp == null) return;
                pp.ConvertToBase(obj, indices, true);
                Pmx.FromPmx(pp);
                Pmx.UpdateBoneIKKind();
                Pmx.UpdateSystemNode();
            }

            public void LockUndo() { }
            public void UnlockUndo() { }
        }

        /// <summary>
        /// The form's and the views' connectors (list boxes, view refresh): every call answers
        /// nothing, or what <paramref name="answers"/> holds under its name, and one that returns
        /// another connector returns another of these.
        /// </summary>
        class Quiet : RealProxy
        {
            Dictionary<string, object> m_answers;

            Quiet(Type t, Dictionary<string, object> answers = null) : base(t) { m_answers = answers ?? new Dictionary<string, object>(); }

            public static T Of<T>(Dictionary<string, object> answers = null)
            {
                return (T)new Quiet(typeof(T), answers).GetTransparentProxy();
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Type rt = ((MethodInfo)call.MethodBase).ReturnType;
                object ret = m_answers.ContainsKey(call.MethodName) ? m_answers[call.MethodName]
                    : rt.IsInterface ? new Quiet(rt).GetTransparentProxy()
                    : rt.IsValueType && rt != typeof(void) ? Activator.CreateInstance(rt) : null;
                return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// PmxForm.InitializePlugin over the given model and add-on folder; the plug-in menu is
        /// returned in <paramref name="menu"/>.
        /// </summary>
        static PluginManager Start(Editor editor, string folder, out ToolStripMenuItem menu)
        {
            PluginBridge bridge = default(PluginBridge);
            bridge.PmdConnector = Quiet.Of<PEPlugin.Pmd.IPEPmdConnector>();
            bridge.PmxConnector = editor;
            bridge.FormConnector = Quiet.Of<PEPlugin.Form.IPEFormConnector>();
            bridge.ViewConnector = Quiet.Of<PEPlugin.View.IPEViewConnector>();
            bridge.CPluginConnector = new PXCPlugin.PXCPluginConnector();
            PluginManager.SlimDXAssemblyPath = typeof(Vector3).Assembly.Location;
            var manager = new PluginManager(bridge);
            manager.FindPlugins(folder);
            menu = new ToolStripMenuItem("Plugin");
            manager.RegisterMenu(menu);
            return manager;
        }

        static ToolStripMenuItem Item(ToolStripMenuItem menu, string text)
        {
            foreach (ToolStripMenuItem i in menu.DropDownItems)
            {
                if (i.Text == text) return i;
                var sub = Item(i, text);
                if (sub != null) return sub;
            }
            return null;
        }

        /// <summary>
        /// Runs <paramref name="act"/> with a timer on this thread that works the dialogs it opens:
        /// the first shown form of type <paramref name="formType"/> gets <paramref name="onForm"/>
        /// (posted, so it runs in the dialog's own loop), the add-ons' confirmation box ("Are you
        /// sure?") is answered Yes, and any other box is closed and its text returned, so no dialog
        /// is left waiting. The worked form is disposed here, on its own thread, afterwards.
        /// </summary>
        static List<string> Drive(Action act, string formType = null, Action<Form> onForm = null)
        {
            var others = new List<string>();
            Form worked = null;
            bool done = false;
            var clock = Stopwatch.StartNew();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (f.GetType().FullName == formType)
                        {
                            if (!done && f.Visible)
                            {
                                done = true;
                                worked = f;
                                f.BeginInvoke((Action)(() => onForm(f)));
                            }
                            else if (f.Modal && clock.Elapsed.TotalSeconds > 60)
                            {
                                others.Add("timed out: " + f.Text);
                                f.DialogResult = DialogResult.Cancel;
                            }
                        }
                        else if (f.Text == "Are you sure?")
                        {
                            f.DialogResult = DialogResult.Yes;
                        }
                        else if (f.Modal)
                        {
                            others.Add(f.Text);
                            f.DialogResult = DialogResult.Cancel;
                        }
                    }
                };
                timer.Start();
                act();
            }
            if (worked != null) worked.Dispose();
            return others;
        }

        static PmxBone Bone(PmxS pmx, string name, int parent, float x, float y)
        {
            var b = new PmxBone { Name = name, NameE = name, Parent = parent, Position = new Vector3(x, y, 0) };
            pmx.BoneList.Add(b);
            return b;
        }

        static int Find(PmxS pmx, string name)
        {
            return pmx.BoneList.FindIndex(b => b.Name == name);
        }

        /// <summary>
        /// The three add-ons as built: in a Plugin folder beside PmxEditor.exe (the program's
        /// CommonDataPath.PluginFolder), or, when the tests run from their own bin folder, the
        /// program's bin/Debug/net48/Plugin further up. (CodeBase, as the runner may shadow-copy.)
        /// </summary>
        static string AddOnFolder()
        {
            string dir = Path.GetDirectoryName(new Uri(typeof(PmxS).Assembly.CodeBase).LocalPath);
            if (Directory.Exists(Path.Combine(dir, "Plugin"))) return Path.Combine(dir, "Plugin");
            for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
            {
                string p = Path.Combine(d.FullName, "bin", "Debug", "net48", "Plugin");
                if (Directory.Exists(p)) return p;
            }
            throw new DirectoryNotFoundException("no Plugin folder for " + dir);
        }

        /// <summary>
        /// Compiles <paramref name="code"/> against the program into a DLL of its own name in a new
        /// temp folder, as an add-on author would build one.
        /// </summary>
        static string BuildAddOn(string code)
        {
            string name = "addon" + Guid.NewGuid().ToString("N");
            string folder = Path.Combine(Path.GetTempPath(), name);
            Directory.CreateDirectory(folder);
            var p = new CompilerParameters { OutputAssembly = Path.Combine(folder, name + ".dll") };
            p.ReferencedAssemblies.AddRange(new[] { "System.dll", typeof(PmxS).Assembly.Location, typeof(Vector3).Assembly.Location });
            var r = new CSharpCodeProvider().CompileAssemblyFromSource(p, code);
            Assert.False(r.Errors.HasErrors, string.Join("\n", r.Output.Cast<string>()));
            return folder;
        }

        const string AddOnCode = @"
using System.IO;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.SDX;

public class Tail : PEPluginClass
{
    public Tail() { m_option = new PEPluginOption(false, true, ""Add tail""); }

    public override void Run(IPERunArgs args)
    {
        IPXPmxBuilder bdx = args.Host.Builder.Pmx;
        IPXPmx pmx = args.Host.Connector.Pmx.GetCurrentState();
        IPXBone tail = bdx.Bone();
        tail.Name = ""tail"";
        tail.Parent = pmx.Bone[1];
        tail.Position = new V3(0, 1, -1);
        pmx.Bone.Add(tail);
        IPXMorph wag = bdx.Morph();
        wag.Name = ""wag"";
        wag.Kind = MorphKind.Bone;
        IPXBoneMorphOffset o = bdx.BoneMorphOffset();
        o.Bone = tail;
        o.Translation = new V3(1, 0, 0);
        wag.Offsets.Add(o);
        pmx.Morph.Add(wag);
        IPXBody body = bdx.Body();
        body.Name = ""tail"";
        body.Bone = tail;
        pmx.Body.Add(body);
        args.Host.Connector.Pmx.Update(pmx);
    }
}

public class BoxIn : IPEImportPlugin
{
    public string Ext { get { return "".TBX""; } }
    public string Caption { get { return ""Test|box""; } }
    public IPXPmx Import(string path, IPERunArgs args)
    {
        IPXPmx pmx = args.Host.Builder.Pmx.Pmx();
        IPXBone b = args.Host.Builder.Pmx.Bone();
        b.Name = File.ReadAllText(path);
        pmx.Bone.Add(b);
        return pmx;
    }
}

public class BoxOut : IPEExportPlugin
{
    public string Ext { get { return "".tbx""; } }
    public string Caption { get { return ""Test box""; } }
    public void Export(IPXPmx pmx, string path, IPERunArgs args)
    {
        File.WriteAllText(path, pmx.Bone[pmx.Bone.Count - 1].Name);
    }
}
";

        [Fact]
        public void AddOnIsFoundListedAndItsEditComesBack()
        {
            using (new Locks())
            {
                string folder = BuildAddOn(AddOnCode);
                try
                {
                    var pmx = new PmxS();
                    Bone(pmx, "センター", -1, 0, 0);
                    Bone(pmx, "下半身", 0, 0, 1);
                    var editor = new Editor { Pmx = pmx };
                    ToolStripMenuItem menu;
                    var manager = Start(editor, folder, out menu);

                    var item = Item(menu, "Add tail");
                    Assert.NotNull(item);
                    Assert.Empty(Drive(() => item.PerformClick()));

                    Assert.Same(pmx, editor.Pmx);
                    Assert.Equal(3, pmx.BoneList.Count);
                    Assert.Equal("tail", pmx.BoneList[2].Name);
                    Assert.Equal(1, pmx.BoneList[2].Parent);
                    var wag = pmx.MorphList.Single(m => m.Name == "wag");
                    Assert.Equal(PmxMorph.OffsetKind.Bone, wag.Kind);
                    Assert.Equal(2, ((PmxBoneMorph)wag.OffsetList.Single()).Index);
                    Assert.Equal(2, pmx.BodyList.Single().Bone);
                    manager.Dispose();
                }
                finally
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        /// <summary>
        /// An import add-on and an export add-on put their format into the File menu's Import and
        /// Export dialog filters, and the file paths (PmxForm FileToPmx, ExportFile) use them for
        /// their extension.
        /// </summary>
        [Fact]
        public void ImportAndExportAddOnsJoinTheFileDialogs()
        {
            using (new Locks())
            {
                string folder = BuildAddOn(AddOnCode);
                try
                {
                    var editor = new Editor { Pmx = new PmxS() };
                    ToolStripMenuItem menu;
                    var manager = Start(editor, folder, out menu);

                    Assert.Equal("PMX／PMD／X／PSK (*.pmx;*.pmd;*.x;*.psk)|*.pmx;*.pmd;*.x;*.psk|Testbox (*.tbx)|*.tbx|所有文件 (*.*)|*.*",
                        manager.DlgFilter_Import);
                    Assert.Equal("PMX／PMD／X (*.pmx;*.pmd;*.x)|*.pmx;*.pmd;*.x|Test box (*.tbx)|*.tbx|所有文件 (*.*)|*.*",
                        manager.DlgFilter_Export);

                    // FileToPmx
                    string path = Path.Combine(folder, "model.TBX");
                    File.WriteAllText(path, "imported");
                    string ext = Path.GetExtension(path).ToLower();
                    Assert.True(manager.CanImportExt(ext));
                    PXPmx pp = (PXPmx)manager.ImportAtExt(ext, path);
                    pp.ConvertToBase(PmxUpdateObject.All);
                    Assert.Equal("imported", pp.BoneList.Single().Name);

                    // ExportFile
                    string outPath = Path.Combine(folder, "out.tbx");
                    Assert.True(manager.CanExportExt(".tbx"));
                    manager.ExportAtExt(".tbx", new PXPmx(new PmxS(pp)), outPath);
                    Assert.Equal("imported", File.ReadAllText(outPath));
                    Assert.False(manager.CanImportExt(".pmx"));
                    manager.Dispose();
                }
                finally
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        /// <summary>
        /// The add-on model (PXCPlugin's IPXPmx) written with ToStream reads back whole, also with a
        /// bone whose append flag is set but that has no append parent.
        /// </summary>
        [Fact]
        public void AddOnModelWithAnAppendBoneButNoParent_SavesAndReadsBack()
        {
            using (new Locks())
            {
                IPXPmx pmx = new PXCPlugin.Pmx.PXCPmx();
                IPXBone a = new PXCPlugin.Pmx.PXCBone();
                a.Name = "a";
                a.IsAppendRotation = true;
                pmx.Bone.Add(a);
                IPXBone b = new PXCPlugin.Pmx.PXCBone();
                b.Name = "b";
                pmx.Bone.Add(b);
                var ms = new MemoryStream();
                pmx.ToStream(ms);
                ms.Position = 0;
                IPXPmx back = new PXCPlugin.Pmx.PXCPmx();
                back.FromStream(ms);
                Assert.Equal(pmx.Bone.Select(x => x.Name), back.Bone.Select(x => x.Name));
            }
        }

        /// <summary>
        /// Normalize drops a material morph offset whose material is no longer in the add-on model,
        /// and keeps the one for all materials (no material).
        /// </summary>
        [Fact]
        public void AddOnModelNormalize_DropsOffsetsOfARemovedMaterial_ButKeepsAllMaterials()
        {
            IPXPmx pmx = new PXCPlugin.Pmx.PXCPmx();
            IPXMorph mp = new PXCPlugin.Pmx.PXCMorph();
            mp.Kind = MorphKind.Material;
            IPXMaterialMorphOffset gone = new PXCPlugin.Pmx.PXCMaterialMorphOffset();
            gone.Material = new PXCPlugin.Pmx.PXCMaterial();
            IPXMaterialMorphOffset all = new PXCPlugin.Pmx.PXCMaterialMorphOffset();
            mp.Offsets.Add(gone);
            mp.Offsets.Add(all);
            pmx.Morph.Add(mp);
            pmx.Normalize();
            Assert.Same(all, pmx.Morph.Single().Offsets.Single());
        }

        /// <summary>
        /// The C# script add-on: a script that renames a bone, run from the script window with the
        /// write-back footer switched on by its "//+F" marker, renames it in the editor's model.
        /// </summary>
        [Fact]
        public void CSScriptRenamesABone()
        {
            using (new Locks())
            {
                var pmx = new PmxS();
                Bone(pmx, "センター", -1, 0, 0);
                var editor = new Editor { Pmx = pmx };
                ToolStripMenuItem menu;
                var manager = Start(editor, AddOnFolder(), out menu);

                var item = Item(menu, "C#スクリプト(&S)");
                Assert.NotNull(item);
                Assert.Empty(Drive(() => item.PerformClick()));
                Form form = Application.OpenForms.Cast<Form>().Single(f => f.GetType().FullName == "PESystemPlugin.CSScript.CSScriptForm");
                var bf = BindingFlags.NonPublic | BindingFlags.Instance;
                var code = (TextBox)form.GetType().GetField("txtCode", bf).GetValue(form);
                code.Text = "//+F" + Environment.NewLine + "bone[0].Name = \"renamed\";";
                var others = Drive(() => form.GetType().GetMethod("ExecuteCode").Invoke(form, null));
                var output = (TextBox)form.GetType().GetField("txtOutMessage", bf).GetValue(form);

                Assert.Empty(others);
                Assert.Equal("renamed", pmx.BoneList[0].Name);
                Assert.EndsWith("終了.", output.Text);
                manager.Dispose();
            }
        }

        /// <summary>
        /// The view's connector as an add-on calls it: IsShaderMode answers the view's effect
        /// drawing, and BootupVmdView(IPXPmx, IPEVmd) shows the model it is handed (the keys name
        /// its bones by index) playing the motion on the keys' own curves.
        /// </summary>
        [Fact]
        public void ViewConnectorShowsTheHandedModelAndMotion()
        {
            using (new Locks())
            {
                var view = ViewTests.OpenView(ViewTests.TinyModel());
                var connector = (PEPlugin.View.IPEPMDViewConnector)view;
                Form vmdView = null;
                try
                {
                    Assert.False(connector.IsShaderMode);

                    var pmx = new PmxS();
                    Bone(pmx, "センター", -1, 0, 0);
                    Bone(pmx, "下半身", 0, 0, 1);
                    // センター moves 30 along X from frame 0 to 30, on a curve that stays low till late
                    var keys = new List<IPEVmdBoneKey> { new PEVmdBoneKey(), new PEVmdBoneKey { FrameIndex = 30, Translation = new PEPlugin.SDX.V3(30, 0, 0) } };
                    keys[1].IplX = new PEVmdIPL { X1 = 127, Y1 = 0, X2 = 127, Y2 = 0 };
                    var motion = Quiet.Of<IPEVmd>(new Dictionary<string, object> { { "get_Bone", keys } });
                    connector.BootupVmdView(new PXPmx(pmx), motion);
                    vmdView = (Form)typeof(PmxViewForm.PMXView).GetField("m_vmdView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                    var draw = (PmxViewForm.PMXDrawTransform)vmdView.GetType().GetProperty("Draw").GetValue(vmdView);

                    Assert.Equal(new[] { "センター", "下半身" }, draw.Pmx.BoneList.Select(b => b.Name));
                    // frame 15 (the drawer counts two steps a frame): x = 1 - (1 - t)^3 = 1/2, y = t^3
                    Assert.Equal(30, draw.UpdateMotionState(30));
                    Assert.Equal(30 * Math.Pow(1 - Math.Pow(0.5, 1 / 3.0), 3), draw.TransformModel[0].Translation.X, 3);
                }
                finally
                {
                    if (vmdView != null) vmdView.Close();
                    view.Close();
                    view.Dispose();
                }
            }
        }

        /// <summary>
        /// IKMakerX on an arm chain with the usual names: each arm gets a "+" copy chain that the
        /// originals follow, and an arm IK (named as its boxes say) under 上半身 that drives the
        /// copied wrist.
        /// </summary>
        [Fact]
        public void IKMakerXMakesArmIK()
        {
            using (new Locks())
            {
                var pmx = new PmxS();
                Bone(pmx, "センター", -1, 0, 8);
                Bone(pmx, "上半身", 0, 0, 12);
                foreach (var side in new[] { "左", "右" })
                {
                    float s = side == "左" ? 1 : -1;
                    Bone(pmx, side + "肩", 1, s, 15);
                    Bone(pmx, side + "腕", pmx.BoneList.Count - 1, s * 2, 15);
                    Bone(pmx, side + "ひじ", pmx.BoneList.Count - 1, s * 4, 13);
                    Bone(pmx, side + "手首", pmx.BoneList.Count - 1, s * 6, 11);
                    Bone(pmx, side + "手先", pmx.BoneList.Count - 1, s * 7, 10);
                }
                var editor = new Editor { Pmx = pmx };
                ToolStripMenuItem menu;
                var manager = Start(editor, AddOnFolder(), out menu);

                var item = Item(menu, "IKMakerX");
                Assert.NotNull(item);
                var others = Drive(() => item.PerformClick(), "ikmakerx.IKXForm1",
                    f => ((Button)f.GetType().GetField("runBtn", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)).PerformClick());

                Assert.Empty(others);
                Assert.Equal(12 + 8, pmx.BoneList.Count);
                foreach (var side in new[] { "左", "右" })
                {
                    var ik = pmx.BoneList[Find(pmx, side == "左" ? "IKLeftArm" : "IKRightArm")];
                    Assert.True(ik.GetFlag(PmxBone.BoneFlags.IK));
                    Assert.Equal(Find(pmx, "上半身"), ik.Parent);
                    Assert.Equal(Find(pmx, side + "手首+"), ik.IK.Target);
                    Assert.Equal(new[] { Find(pmx, side + "ひじ+"), Find(pmx, side + "腕+") }, ik.IK.LinkList.Select(l => l.Bone));
                    var arm = pmx.BoneList[Find(pmx, side + "腕")];
                    Assert.True(arm.GetFlag(PmxBone.BoneFlags.AppendRotation));
                    Assert.Equal(Find(pmx, side + "腕+"), arm.AppendParent);
                }
                Assert.Equal(8, pmx.NodeList.Single(n => n.Name == "腕ＩＫ").ElementList.Count);
                manager.Dispose();
            }
        }

        /// <summary>
        /// TalteDex on two hands with index and middle fingers: each hand gets a grip and a spread
        /// bone (named from its boxes, side first) that the finger helpers follow, both listed in
        /// the new display frame it is told to make (one frame for both hands when they name the
        /// same one).
        /// </summary>
        [Fact]
        public void TalteDexMakesGripsInTheNamedFrame()
        {
            using (new Locks())
            {
                var pmx = new PmxS();
                Bone(pmx, "センター", -1, 0, 8);
                foreach (var side in new[] { "左", "右" })
                {
                    float s = side == "左" ? 1 : -1;
                    int wrist = pmx.BoneList.Count;
                    Bone(pmx, side + "手首", 0, s * 6, 11);
                    foreach (var finger in new[] { "人指", "中指" })
                    {
                        for (int j = 1; j <= 3; j++)
                            Bone(pmx, side + finger + j, j == 1 ? wrist : pmx.BoneList.Count - 1, s * (6 + j), 11 - j * 0.1f);
                    }
                }
                int before = pmx.BoneList.Count;
                var editor = new Editor { Pmx = pmx };
                ToolStripMenuItem menu;
                var manager = Start(editor, AddOnFolder(), out menu);

                var item = Item(menu, "Grips");
                Assert.NotNull(item);
                var others = Drive(() => item.PerformClick(), "TalteDex.Form1", f =>
                {
                    var bf = BindingFlags.NonPublic | BindingFlags.Instance;
                    ((TextBox)f.GetType().GetField("tbNewFrame_L", bf).GetValue(f)).Text = "Grip frame";
                    ((TextBox)f.GetType().GetField("tbNewFrame_R", bf).GetValue(f)).Text = "Grip frame";
                    ((TextBox)f.GetType().GetField("tbGrabBoneName", bf).GetValue(f)).Text = " Grip ";
                    ((TextBox)f.GetType().GetField("tbSpreadBoneName", bf).GetValue(f)).Text = "Spread";
                    ((Button)f.GetType().GetField("btnrRun", bf).GetValue(f)).PerformClick();
                });

                Assert.Empty(others);
                // per hand: grip, spread; per finger: two helpers at the root, two at each other joint
                Assert.Equal(before + 2 * (2 + 2 * 6), pmx.BoneList.Count);
                var frame = pmx.NodeList.Single(n => n.Name == "Grip frame");
                Assert.Equal(new[] { "左Grip", "左Spread", "右Grip", "右Spread" }, frame.ElementList.Select(e => pmx.BoneList[e.Index].Name));
                foreach (var side in new[] { "左", "右" })
                {
                    var grip = Find(pmx, side + "Grip");
                    Assert.Equal(Find(pmx, side + "手首"), pmx.BoneList[grip].Parent);
                    Assert.Equal(grip, pmx.BoneList[Find(pmx, side + "人指1握１")].AppendParent);
                    Assert.Equal(Find(pmx, side + "Spread"), pmx.BoneList[Find(pmx, side + "中指1拡１")].AppendParent);
                }
                // every bone, helpers included, comes after its parent (the root's palm helper after its fist helper)
                Assert.Empty(pmx.BoneList.Where((b, i) => b.Parent >= i).Select(b => b.Name));
                manager.Dispose();
            }
        }
    }
}
