using System;
using System.Drawing;
using System.Windows.Forms;
using PEPlugin.View;
using PmxEditor;

namespace PmxViewForm
{
    /// <summary>
    /// 補助ビュー（編集中のモデルを別の視点から表示する2つ目のビュー）
    /// It draws the same model object as the main view with its own camera and view settings
    /// (SettingView); with the transform draw given, it can show the posed shape instead.
    /// </summary>
    internal class PmxSubView : Form, IPESubViewConnector
    {
        private PMXDraw m_draw;
        private PMXDrawTransform m_trans;
        private SDXLib.SingleBufferedPictureBox pict;
        private CheckBox chkTrans;
        /// <summary>
        /// Starts true so the first show loads the model. It stays true whenever a change was
        /// skipped while the window was hidden or was showing the posed shape.
        /// </summary>
        private bool m_updateFlag = true;

        /// <summary>
        /// 補助ビューの描画
        /// </summary>
        public PMXDraw SubDraw { get; private set; }
        /// <summary>
        /// 補助ビューの表示設定
        /// </summary>
        public PmxViewSetting SettingView { get; private set; }

        public PmxSubView()
        {
            Text = "辅助视图";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 320);
            pict = new SDXLib.SingleBufferedPictureBox() { Dock = DockStyle.Fill, BackColor = Color.White };
            chkTrans = new CheckBox() { Text = "变形模型", Dock = DockStyle.Bottom, Height = 20 };
            Controls.Add(pict);
            Controls.Add(chkTrans);
            // Switching the checkbox changes which model is the source, so the whole model is
            // reloaded rather than updated in groups.
            chkTrans.CheckedChanged += (sender, e) => { try { m_updateFlag = true; UpdateModelWithTex(); } catch (Exception) { } };
            FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                // Only a close by the user is turned into hiding, so SubDraw and SettingView are
                // kept and reused when the window is shown again. Other close reasons go ahead.
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Visible = false;
                }
            };
            VisibleChanged += delegate(object sender, EventArgs e)
            {
                // The model is loaded only when the window becomes visible with a pending change,
                // so edits made while it is hidden cause no redraw here.
                try { if (Visible && m_updateFlag) UpdateModelWithTex(); }
                catch (Exception) { }
            };
        }

        /// <summary>
        /// 表示元の設定
        /// </summary>
        public void SetParent(Form view, PMXDraw draw, PMXDrawTransform trans)
        {
            m_draw = draw;
            m_trans = trans;
            Owner = view;
            // Until SetParent runs, SubDraw is null, and UpdateModelWithTex, ClearPmx and
            // UpdateView then do nothing.
            SubDraw = new PMXDraw(this, pict);
            SubDraw.InitializeDevice();
            SettingView = new PmxViewSetting();
            SettingView.Owner = this;
            SettingView.Initialize(SubDraw);
            // 元の編集に追従する
            m_draw.UpdatedModel += (sender, e) =>
            {
                try
                {
                    // Group updates are applied only to the main model. When the window is hidden
                    // or shows the posed shape, the change is only marked for the next full
                    // reload.
                    if (Visible && !chkTrans.Checked) SubDraw.UpdateModel_Group(e);
                    else m_updateFlag = true;
                }
                catch (Exception) { }
            };
        }

        /// <summary>
        /// モデル（テクスチャを含む）を読み直す
        /// </summary>
        public void UpdateModelWithTex()
        {
            if (SubDraw == null) return;
            // Falls back to the main model when there is no transform draw or it holds no model.
            PmxS src = (chkTrans.Checked && m_trans != null && m_trans.Pmx != null) ? m_trans.Pmx : m_draw.Pmx;
            if (src == null) return;
            SubDraw.SetPMX(src);
            SubDraw.UpdateDraw();
            m_updateFlag = false;
        }

        /// <summary>
        /// モデル表示をクリア
        /// </summary>
        public void ClearPmx()
        {
            if (SubDraw == null) return;
            // An empty model clears the display, and the flag makes the next show load the real
            // model again.
            SubDraw.SetPMX(new PmxS());
            m_updateFlag = true;
        }

        #region IPESubViewConnector
        public void UpdateView()
        {
            if (SubDraw != null) SubDraw.UpdateDraw();
        }

        public bool[] GetBodyVisibles()
        {
            var v = SubDraw.Option_Body.Visible;
            // Returns a copy, so callers can't change the draw's flags through it. No flag array
            // gives an empty one.
            return v != null ? (bool[])v.Clone() : new bool[0];
        }

        public void SetBodyVisibles(bool[] v)
        {
            var dst = SubDraw.Option_Body.Visible;
            if (dst == null || v == null) return;
            // Only the overlapping length is copied. Extra input is ignored, and flags beyond it
            // keep their state.
            int n = Math.Min(dst.Length, v.Length);
            for (int i = 0; i < n; i++) dst[i] = v[i];
            SubDraw.UpdateDraw();
        }

        public bool[] GetJointVisibles()
        {
            int n = SubDraw.Pmx != null ? SubDraw.Pmx.JointList.Count : 0;
            var table = SubDraw.Option_Joint.UnvisibleTable;
            var ret = new bool[n];
            // A joint counts as visible when its index is not a key in UnvisibleTable. With no
            // model the result is empty.
            for (int i = 0; i < n; i++) ret[i] = !table.ContainsKey(i);
            return ret;
        }

        public void SetJointVisibles(bool[] v)
        {
            if (v == null || SubDraw.Pmx == null) return;
            var table = SubDraw.Option_Joint.UnvisibleTable;
            int n = Math.Min(v.Length, SubDraw.Pmx.JointList.Count);
            for (int i = 0; i < n; i++)
            {
                if (v[i]) table.Remove(i);
                else if (!table.ContainsKey(i)) table.Add(i, 0);
            }
            SubDraw.UpdateDraw();
        }
        #endregion
    }
}
