using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PEPlugin.View;
using PEPlugin.Vmd;
using PEPlugin.Vme;
using SlimDX;
using PmxEditor;
using PmxLib;

namespace PmxViewForm
{
    /// <summary>
    /// プラグインからのビュー操作とエフェクト・物体追加のメニュー
    /// </summary>
    partial class PMXView
    {
        #region エフェクト
        // エフェクトファイルの監視
        void InitializeFxWatcher()
        {
            // Reloads the effect whenever the watched fx file changes. A change to the file never
            // turns effects on, because the reload only runs while effect drawing is already
            // enabled.
            FxWatcher = new FileUpdateSync(this);
            FxWatcher.Updated += delegate(object sender, EventArgs e)
            {
                // Any exception during the reload is discarded, so the handler never throws back
                // into FileUpdateSync.
                try
                {
                    // 更新されたエフェクトを読み直す
                    if (PmxDraw.EnableEffectDraw)
                    {
                        // Switching EffectDraw off and back on is how the effect is reloaded here.
                        // The reload menu item uses the same pair.
                        EffectDraw = false;
                        EffectDraw = true;
                        PmxDraw.UpdateDraw();
                    }
                }
                catch (Exception) { }
            };
        }

        /// <summary>
        /// エフェクトファイルを登録して有効にする
        /// </summary>
        public void AddEffect(string path)
        {
            // Adding a file always turns effects on, whatever the previous setting was.
            FxView.AddFxPath(path);
            FxView.EffectEnable = true;
            ApplyEffectSetting();
        }

        // エフェクト設定を描画に反映
        void ApplyEffectSetting()
        {
            // The default effect is passed as an empty path. The file is handed to the watcher
            // only when change checking is on and a custom effect is chosen.
            PmxDraw.EffectFilePath = FxView.IsDefaultEffect ? "" : FxView.EffectPath;
            if (FxView.IsCheckFx && !FxView.IsDefaultEffect) FxWatcher.SetSyncFile(PmxDraw.EffectFilePath);
            // EffectDraw is cleared first on every apply. An enabled effect is then rebuilt with
            // the new path, and a disabled one ends up off.
            EffectDraw = false;
            if (FxView.EffectEnable) EffectDraw = true;
            PmxDraw.UpdateDraw();
        }

        private void MenuItem_EffectDraw_Click(object sender, EventArgs e)
        {
            try
            {
                // The toggle starts from the state actually drawn, not from the flag stored in
                // FxView.
                FxView.EffectEnable = !PmxDraw.EnableEffectDraw;
                ApplyEffectSetting();
            }
            catch (Exception) { }
        }

        private void tbOpC3_EffectDraw_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Ignores changes made while the form is being initialised.
                if (m_initFlag) return;
                // Returns when the box already matches the drawn state, so setting the box from
                // code to mirror that state does not apply the setting again.
                if (tbOpC3_EffectDraw.Checked == PmxDraw.EnableEffectDraw) return;
                FxView.EffectEnable = tbOpC3_EffectDraw.Checked;
                ApplyEffectSetting();
            }
            catch (Exception) { }
        }

        private void MenuItem_EffectSetting_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog opens with the current drawn state. On Cancel nothing is applied.
                FxView.EffectEnable = PmxDraw.EnableEffectDraw;
                if (FxView.ShowDialog(this) == DialogResult.OK)
                {
                    ApplyEffectSetting();
                }
            }
            catch (Exception) { }
        }

        private void MenuItem_ReloadEffect_Click(object sender, EventArgs e)
        {
            try
            {
                // Reload does nothing while effects are off and never turns them on.
                if (!PmxDraw.EnableEffectDraw) return;
                EffectDraw = false;
                EffectDraw = true;
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        // 動作確認用（メニューは非表示）
        private void MenuItem_Test_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #region 選択頂点の中心に物体を追加
        // 選択頂点の中心（なければ-1）
        private bool GetSelectedVertexCenter(out Vector3 center, out int[] sel)
        {
            // The centre is the plain average of the selected positions. Example: (0,0,0) and
            // (2,4,0) give (1,2,0). With no selection it returns false and leaves center at zero.
            center = Vector3.Zero;
            sel = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
            if (sel.Length <= 0) return false;
            for (int i = 0; i < sel.Length; i++)
            {
                center += PmxDraw.Pmx.VertexList[sel[i]].Position;
            }
            center /= sel.Length;
            return true;
        }

        // ボーンを追加（weightなら選択頂点をそのボーンへBDEF1で割り当て）
        private void AddBoneAtSelectedCenter(bool weight)
        {
            // Undo is recorded before the bone is added. With weight, the bone list and the
            // selected vertices go into one group, so a single undo reverts both.
            Vector3 center;
            int[] sel;
            if (!GetSelectedVertexCenter(out center, out sel)) return;
            var pmx = PmxDraw.Pmx;
            if (weight)
            {
                var undo = m_undoManager.CreateGroupBuffer(
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.BoneList, 0),
                    m_undoManager.CreateVertexsBuffer(sel, false));
                m_undoManager.SetUndo(undo);
            }
            else
            {
                m_undoManager.SetUndo(LegacyUndoType.BoneList, 0);
            }
            var bone = new PmxBone();
            // The number in the name is the count before adding, which equals the new bone's
            // index. Example: with 5 bones the new one is "bone5" at index 5.
            bone.Name = "bone" + pmx.BoneList.Count.ToString();
            bone.NameE = bone.Name;
            bone.Position = center;
            // -1 for Parent and To_Bone means no parent and no tail bone.
            bone.Parent = -1;
            bone.To_Bone = -1;
            bone.SetFlag(PmxBone.BoneFlags.Rotation, true);
            bone.SetFlag(PmxBone.BoneFlags.Translation, true);
            bone.SetFlag(PmxBone.BoneFlags.Visible, true);
            bone.SetFlag(PmxBone.BoneFlags.Enable, true);
            pmx.BoneList.Add(bone);
            // bx is the new bone's index because Add appends at the end.
            int bx = pmx.BoneList.Count - 1;
            if (weight)
            {
                for (int i = 0; i < sel.Length; i++)
                {
                    var v = pmx.VertexList[sel[i]];
                    v.Deform = PmxVertex.DeformType.BDEF1;
                    // ClearWeight runs before slot 0 is written, so the new bone ends up with the
                    // full 1.0 weight.
                    v.ClearWeight();
                    v.Weight[0].Bone = bx;
                    v.Weight[0].Value = 1.0f;
                }
            }
            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Bone = true, Weight = weight });
            PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Bone, true);
            // The vertex flag is raised only when weights were rewritten.
            if (weight) PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);
            RegisterUpdate();
        }

        // 剛体を追加
        private void AddBodyAtSelectedCenter(int shape)
        {
            // Returns without any change or undo entry when no vertex is selected.
            Vector3 center;
            int[] sel;
            if (!GetSelectedVertexCenter(out center, out sel)) return;
            var pmx = PmxDraw.Pmx;
            // 大きさは選択頂点の広がりから
            float r = 0;
            // The size is the largest distance from the centre to a selected vertex. Example:
            // vertices at (0,0,0) and (2,0,0) give centre (1,0,0) and r = 1.
            for (int i = 0; i < sel.Length; i++)
            {
                r = Math.Max(r, (pmx.VertexList[sel[i]].Position - center).Length());
            }
            // A single vertex, or several at one point, give r = 0. In that case 1 is used, so the
            // body still has a size.
            if (r <= 0) r = 1;
            m_undoManager.SetUndo(LegacyUndoType.BodyList, 0);
            var body = new PmxBody();
            body.Name = "body" + pmx.BodyList.Count.ToString();
            body.NameE = body.Name;
            body.Position = center;
            // shape must be a BoxKind value. The menu handlers pass Sphere or Box.
            body.BoxType = (PmxBody.BoxKind)shape;
            // The same r is written to all three components, whatever the shape.
            body.BoxSize = new Vector3(r, r, r);
            int[] wb = GetWeightSetToBone(false);
            // The body is tied to the first bone from GetWeightSetToBone. It falls back to bone 0
            // when that returns null or nothing.
            body.Bone = (wb != null && wb.Length > 0) ? wb[0] : 0;
            pmx.BodyList.Add(body);
            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Body = true });
            PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Body, true);
            RegisterUpdate();
        }

        private void MenuItem_Vertex_AddObject_Bone_Click(object sender, EventArgs e)
        {
            try { AddBoneAtSelectedCenter(false); }
            catch (Exception) { }
        }

        private void MenuItem_Vertex_AddObject_WeightBone_Click(object sender, EventArgs e)
        {
            try { AddBoneAtSelectedCenter(true); }
            catch (Exception) { }
        }

        private void MenuItem_Vertex_AddObject_Body_Sphere_Click(object sender, EventArgs e)
        {
            try { AddBodyAtSelectedCenter((int)PmxBody.BoxKind.Sphere); }
            catch (Exception) { }
        }

        private void MenuItem_Vertex_AddObject_Body_Box_Click(object sender, EventArgs e)
        {
            try { AddBodyAtSelectedCenter((int)PmxBody.BoxKind.Box); }
            catch (Exception) { }
        }
        #endregion

        #region IPEPMDViewConnector
        public void UpdateView()
        {
            PmxDraw.UpdateDraw();
        }

        void IPEPMDViewConnector.UpdateModel()
        {
            PmxDraw.UpdateModel();
        }
        void IPEPMDViewConnector.UpdateModel_Vertex()
        {
            // Vertex changes also refresh faces.
            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Vertex = true, Face = true });
        }
        void IPEPMDViewConnector.UpdateModel_Bone()
        {
            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Bone = true });
        }
        void IPEPMDViewConnector.UpdateModel_Weight()
        {
            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Weight = true });
        }
        void IPEPMDViewConnector.UpdateModel_Body()
        {
            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Body = true });
        }
        void IPEPMDViewConnector.UpdateModel_Joint()
        {
            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Joint = true });
        }
        void IPEPMDViewConnector.UpdateModel_Material(int index)
        {
            // 材質の変更は全体の再構築で反映する
            PmxDraw.UpdateModel();
        }
        void IPEPMDViewConnector.UpdateModelSize(float scale)
        {
            // 大きさの変わったモデルで描画を作り直す
            PmxDraw.UpdateModel();
        }

        int[] IPEPMDViewConnector.GetVertexIndices()
        {
            // Without a VertexIndexTable every vertex counts. Example: 3 vertices give {0,1,2}.
            // Otherwise the table keys are returned in ascending order.
            if (PmxDraw.VertexIndexTable == null) return Enumerable.Range(0, PmxDraw.Pmx.VertexList.Count).ToArray();
            return PmxDraw.VertexIndexTable.Keys.OrderBy(i => i).ToArray();
        }
        void IPEPMDViewConnector.SetVertexIndices(int[] indices)
        {
            // Redraws right away so the new mask is visible.
            PmxDraw.SetMaskingVertexIndex(indices);
            PmxDraw.UpdateDraw();
        }
        int[] IPEPMDViewConnector.GetSelectedVertexIndices() { return PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true); }
        void IPEPMDViewConnector.SetSelectedVertexIndices(int[] indices) { PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, indices, true); }
        int[] IPEPMDViewConnector.GetSelectedFaceIndices()
        {
            // プラグインには面番号（FaceListの3つ組の番号）で渡す
            return PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true).Select(i => i / 3).Distinct().ToArray();
        }
        void IPEPMDViewConnector.SetSelectedFaceIndices(int[] indices)
        {
            // Null is treated as an empty selection. Each triangle number becomes its first entry.
            // Example: triangle 2 becomes entry 6.
            PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, (indices ?? new int[0]).Select(i => i * 3).ToArray(), true);
        }
        int[] IPEPMDViewConnector.GetSelectedBoneIndices() { return PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true); }
        void IPEPMDViewConnector.SetSelectedBoneIndices(int[] indices) { PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Bone, indices, true); }
        int[] IPEPMDViewConnector.GetSelectedBodyIndices() { return PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true); }
        void IPEPMDViewConnector.SetSelectedBodyIndices(int[] indices) { PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Body, indices, true); }
        int[] IPEPMDViewConnector.GetSelectedJointIndices() { return PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Joint, true); }
        void IPEPMDViewConnector.SetSelectedJointIndices(int[] indices) { PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Joint, indices, true); }

        bool[] IPEPMDViewConnector.BodyVisible
        {
            get { return GetBodyVisibles(); }
        }
        int IPEPMDViewConnector.SelectedBodyIndex
        {
            get { return PmxDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Body); }
            set { PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Body, value, true); }
        }
        int IPEPMDViewConnector.SelectedJointIndex
        {
            get { return PmxDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Joint); }
            set { PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Joint, value, true); }
        }

        IPEVector3 IPEPMDViewConnector.CameraRotateCenter
        {
            get { return new V3(PmxDraw.CC.RotateOrg); }
            set { PmxDraw.CC.RotateOrg = new V3(value); PmxDraw.UpdateDraw(); }
        }
        IPEVector3 IPEPMDViewConnector.CameraTarget
        {
            get { return new V3(PmxDraw.CC.Camera.CameraTarget); }
            // Each camera setter replaces one of the three view parts, keeps the other two, and
            // redraws.
            set { var c = PmxDraw.CC.Camera; c.SetView(c.CameraPosition, new V3(value), c.CameraUpVector); PmxDraw.UpdateDraw(); }
        }
        IPEVector3 IPEPMDViewConnector.CameraPosition
        {
            get { return new V3(PmxDraw.CC.Camera.CameraPosition); }
            set { var c = PmxDraw.CC.Camera; c.SetView(new V3(value), c.CameraTarget, c.CameraUpVector); PmxDraw.UpdateDraw(); }
        }
        IPEVector3 IPEPMDViewConnector.CameraUpVector
        {
            get { return new V3(PmxDraw.CC.Camera.CameraUpVector); }
            set { var c = PmxDraw.CC.Camera; c.SetView(c.CameraPosition, c.CameraTarget, new V3(value)); PmxDraw.UpdateDraw(); }
        }
        void IPEPMDViewConnector.SetCameraView(IPEVector3 target, IPEVector3 position, IPEVector3 upVector)
        {
            // The interface passes target first, but SetView takes position first, so the
            // arguments are reordered here.
            PmxDraw.CC.Camera.SetView(new V3(position), new V3(target), new V3(upVector));
            PmxDraw.UpdateDraw();
        }
        bool IPEPMDViewConnector.IsShaderMode
        {
            get { return EffectDraw; }
        }
        IPEVector3[] IPEPMDViewConnector.GetViewAxis()
        {
            Vector3 x, y, z;
            // The axes are returned in x, y, z order.
            PmxDraw.CC.GetImaginaryAxis(out x, out y, out z);
            return new IPEVector3[] { new V3(x), new V3(y), new V3(z) };
        }
        bool IPEPMDViewConnector.EnableHandleEdit
        {
            get { return PmxDraw.EnableHandleEdit; }
            set { PmxDraw.EnableHandleEdit = value; }
        }

        bool IPEPMDViewConnector.IsVmdViewBootup
        {
            // True while a motion view exists.
            get { return m_vmdView != null; }
        }
        void IPEPMDViewConnector.BootupVmdView()
        {
            ShowVmdView();
        }
        void IPEPMDViewConnector.BootupVmdView(IPEPmd pmd, IPEVmd vmd)
        {
            // Bone and morph keys are resolved against the model currently shown.
            ShowVmdView(new PmxS(PmxDraw.Pmx), vmd != null ? ToVmd(vmd, PmxDraw.Pmx) : null, null);
        }
        void IPEPMDViewConnector.BootupVmdView(IPXPmx pmx, IPEVmd vmd)
        {
            // Only PXPmx is accepted. Any other IPXPmx implementation makes this cast throw.
            PXPmx pp = (PXPmx)pmx;
            // ConvertToBase runs before pp is wrapped, and before ToVmd reads its bone and morph
            // lists.
            pp.ConvertToBase(PmxUpdateObject.All);
            ShowVmdView(new PmxS(pp), vmd != null ? ToVmd(vmd, pp) : null, null);
        }
        void IPEPMDViewConnector.PlayVmdView()
        {
            if (m_vmdView != null) m_vmdView.Play();
        }
        void IPEPMDViewConnector.StopVmdView()
        {
            // Stop is only sent while playing.
            if (m_vmdView != null && m_vmdView.IsPlaying) m_vmdView.PlayStop();
        }
        bool IPEPMDViewConnector.ShowBoneVmdView
        {
            // Reads give false while no motion view is open, and writes are dropped.
            get { return m_vmdView != null && m_vmdView.ShowBone; }
            set { if (m_vmdView != null) m_vmdView.ShowBone = value; }
        }
        bool IPEPMDViewConnector.EnableCameraVmdView
        {
            get { return m_vmdView != null && m_vmdView.EnableCamera; }
            set { if (m_vmdView != null) m_vmdView.EnableCamera = value; }
        }
        void IPEPMDViewConnector.SetVmeEvent(IPEVme vme, int begin, int end)
        {
            // Only the frame range is passed on, and only when a motion view is open.
            if (m_vmdView != null) m_vmdView.SetFrameRange(begin, end);
        }
        void IPEPMDViewConnector.SetVmeEvent(IPEVmeResult result, int begin, int end)
        {
            if (m_vmdView != null) m_vmdView.SetFrameRange(begin, end);
        }
        #endregion

        // プラグインのモーションを名前付きのVMDにする（番号は pmx のもの）
        Vmd ToVmd(IPEVmd src, Pmx pmx)
        {
            // Converts plugin keys to a VMD that names bones and morphs rather than indexing them.
            // Keys whose index is outside pmx's lists are skipped, so the result may hold fewer
            // keys than src. Camera keys are copied without any check.
            var vmd = new Vmd();
            vmd.ModelName = src.ModelName;
            foreach (var k in src.Bone)
            {
                if (k.BoneIndex < 0 || k.BoneIndex >= pmx.BoneList.Count) continue;
                var m = new VmdMotion();
                m.Name = pmx.BoneList[k.BoneIndex].Name;
                m.FrameIndex = k.FrameIndex;
                m.Position = new V3(k.Translation);
                m.Rotate = new Q(k.Rotation);
                m.IPL.MoveX = new PEVmdIPL(k.IplX).ToIplData();
                m.IPL.MoveY = new PEVmdIPL(k.IplY).ToIplData();
                m.IPL.MoveZ = new PEVmdIPL(k.IplZ).ToIplData();
                m.IPL.Rotate = new PEVmdIPL(k.IplR).ToIplData();
                vmd.MotionList.Add(m);
            }
            foreach (var k in src.Morph)
            {
                if (k.MorphIndex < 0 || k.MorphIndex >= pmx.MorphList.Count) continue;
                var m = new VmdMorph();
                m.Name = pmx.MorphList[k.MorphIndex].Name;
                m.FrameIndex = k.FrameIndex;
                m.Value = k.Value;
                vmd.MorphList.Add(m);
            }
            foreach (var k in src.Camera)
            {
                var c = new VmdCamera();
                c.FrameIndex = k.FrameIndex;
                c.Distance = k.Distance;
                c.Position = new V3(k.Position);
                c.Rotate = new V3(k.Angle);
                c.ViewAngle = k.FOV;
                c.Pers = k.IsPers;
                // The order X, Y, Z, R, D, FOV decides which slot of c.IPL each curve goes to.
                // Reordering the array moves curves to the wrong slots.
                IPEVmdIPL[] ipl = { k.IplX, k.IplY, k.IplZ, k.IplR, k.IplD, k.IplFOV };
                for (int i = 0; i < ipl.Length; i++) c.IPL[i] = new PEVmdIPL(ipl[i]).ToIplData();
                vmd.CameraList.Add(c);
            }
            return vmd;
        }

        #region IPXPmxViewConnector
        M IPXPmxViewConnector.GetViewMatrix(int screen)
        {
            // Out-of-range screen numbers are clamped to the nearest camera. Example: with 4
            // cameras, 7 gives 3 and -1 gives 0.
            int s = Math.Max(0, Math.Min(PmxDraw.CameraPara.Length - 1, screen));
            return new M(PmxDraw.CameraPara[s].CC.Camera.ViewMatrix);
        }
        M IPXPmxViewConnector.GetProjectionMatrix(int screen)
        {
            int s = Math.Max(0, Math.Min(PmxDraw.CameraPara.Length - 1, screen));
            return new M(PmxDraw.CameraPara[s].CC.Camera.ProjectionMatrix);
        }
        #endregion

        #region IPXBodyJointVisibleChange
        public bool[] GetBodyVisibles()
        {
            var v = PmxDraw.Option_Body.Visible;
            // A copy is returned, so changes made by the caller do not reach the view. When there
            // is no table, an empty array is returned.
            return v != null ? (bool[])v.Clone() : new bool[0];
        }
        public void SetBodyVisibles(bool[] v)
        {
            var dst = PmxDraw.Option_Body.Visible;
            if (dst == null || v == null) return;
            // Only the shorter length is copied. Example: 5 bodies and 3 values set bodies 0 to 2
            // and leave 3 and 4 as they were.
            int n = Math.Min(dst.Length, v.Length);
            for (int i = 0; i < n; i++) dst[i] = v[i];
            PmxDraw.UpdateDraw();
        }
        public bool[] GetJointVisibles()
        {
            int n = PmxDraw.Pmx.JointList.Count;
            var table = PmxDraw.Option_Joint.UnvisibleTable;
            var ret = new bool[n];
            // A joint is visible unless its index is a key in UnvisibleTable. The stored value is
            // not read.
            for (int i = 0; i < n; i++) ret[i] = !table.ContainsKey(i);
            return ret;
        }
        public void SetJointVisibles(bool[] v)
        {
            if (v == null) return;
            var table = PmxDraw.Option_Joint.UnvisibleTable;
            // Extra values are ignored, and joints past the end of v keep their state.
            int n = Math.Min(v.Length, PmxDraw.Pmx.JointList.Count);
            for (int i = 0; i < n; i++)
            {
                // True removes the key and false adds it with value 0. The ContainsKey check keeps
                // Add from running for a key that is already present.
                if (v[i]) table.Remove(i);
                else if (!table.ContainsKey(i)) table.Add(i, 0);
            }
            PmxDraw.UpdateDraw();
        }
        #endregion
    }
}
