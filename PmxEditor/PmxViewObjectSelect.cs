/*
 * A tool window that shows the selection and handle settings of a PMXDraw and writes the user's
 * edits back to it. Initialize stores the PMXDraw and subscribes four of its change events to one
 * handler, so any outside change, and also activating the window, reruns RefferParameter, which
 * copies every setting into the controls. While RefferParameter runs, m_initFlag is true and every
 * control handler returns at once, so the refresh does not echo values back into PMXDraw.
 * Otherwise each handler writes one PMXDraw property and swallows any exception. Closing by the
 * user only hides the window, and the explicit interface members forward visibility, location and
 * focus to the Form.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


using PmxViewForm;

namespace PmxEditor
{
    /// <summary>
    /// 物体選択設定
    /// </summary>
    internal partial class PmxViewObjectSelect : Form, PEPlugin.View.IPEObjectSelectConnector
    {
        /// <summary>
        /// Set only while RefferParameter runs; every control handler checks it first and returns,
        /// so setting a control from PMXDraw state does not write the same value straight back.
        /// </summary>
        bool m_initFlag;
        /// <summary>
        /// Assigned by Initialize; before that call, the first read of it inside a try block throws
        /// and the exception is swallowed, leaving the controls unchanged.
        /// </summary>
        private PMXDraw m_pmxDraw;

        /// <summary>物体選択機能の有効/無効</summary>
        public bool EnableObjectSelect
        {
            get { return m_enableObjectSelect; }
            // Storing and then refreshing matters: RefferParameter copies this flag into
            // gp1_Object.Enabled, so the object buttons grey out when it is false.
            set { m_enableObjectSelect = value; RefferParameter(); }
        }
        /// <summary>
        /// Defaults to true, so the object group stays enabled unless a caller turns it off.
        /// </summary>
        private bool m_enableObjectSelect = true;

        /// <summary>操作ツールの有効/無効</summary>
        public bool EnableHandle
        {
            // No backing field: the value lives in the handle group box itself, and
            // RefferParameter never changes it.
            get { return grpHandle.Enabled; }
            set { grpHandle.Enabled = value; }
        }


        public PmxViewObjectSelect()
        {
            // The designer controls must exist before the combo boxes below are filled.
            InitializeComponent();

            // Arcサイズのアイテム設定(設定数値を設定)
            cmbArcSize.Items.Clear();

            // Preset arc sizes for the combo; the box has the default editable style, so other
            // values can still be typed and committed with Enter.
            int[] items = { 5, 10, 15, 20, 50, 100, 200 };
            int count = items.Length;

            for (int i = 0; i < count; i++)
            {
                // Items are stored as strings; the handlers parse Text back with int.TryParse.
                cmbArcSize.Items.Add(items[i].ToString());
            }

            // Fills the handle-mode list whose item order IndexToHandleMode and HandleModeToIndex
            // depend on.
            InitializeHandleCmb();
        }


        /// <summary>
        /// PMXDraw参照取得
        /// Event登録
        /// </summary>
        public void Initialize(PMXDraw pmxDraw)
        {
            m_pmxDraw = pmxDraw;

            // All four events share one handler that reruns the full refresh, so the panel follows
            // changes made elsewhere.
            m_pmxDraw.SelectModeChanged += new EventHandler(Event_SelectModeChanged);
            m_pmxDraw.EnableSelectChanged += new EventHandler(Event_SelectModeChanged);
            m_pmxDraw.OperateModeChanged += new EventHandler(Event_SelectModeChanged);
            m_pmxDraw.EnableHandleEditChanged += new EventHandler(Event_SelectModeChanged);

            // Brings the controls in line with PMXDraw at once rather than waiting for the first
            // event.
            RefferParameter();
        }


        /// <summary>
        /// 変形操作CMBの初期化
        /// </summary>
        private void InitializeHandleCmb()
        {
            // The order here is the index contract: item n must match case n in IndexToHandleMode
            // and HandleModeToIndex, so inserting or reordering items means editing both switches.
            cmbHandleMode.Items.Clear();
            cmbHandleMode.Items.Add("复合 - 移动");
            cmbHandleMode.Items.Add("复合 - 选择");
            cmbHandleMode.Items.Add("复合 - 尺度");
            cmbHandleMode.Items.Add("移动");
            cmbHandleMode.Items.Add("旋转");
            cmbHandleMode.Items.Add("旋转 - 中心移动");
            cmbHandleMode.Items.Add("大小");
            cmbHandleMode.Items.Add("尺度 - 中心移动");
            cmbHandleMode.Items.Add("拉伸移动");
            cmbHandleMode.Items.Add("拉伸移动A");
            cmbHandleMode.Items.Add("拉伸移动B");
        }


        /// <summary>
        /// パラメータの反映
        /// </summary>
        private void RefferParameter()
        {
            // Raised before any control is touched; the setters below fire CheckedChanged,
            // SelectedIndexChanged and ValueChanged, and those handlers must see this flag and
            // skip writing.
            m_initFlag = true;

            try
            {
                chkObj1_Vertex.Checked = m_pmxDraw.EnableSelect_Vertex;
                chkObj2_Face.Checked = m_pmxDraw.EnableSelect_Face;
                chkObj3_Bone.Checked = m_pmxDraw.EnableSelect_Bone;
                chkObj4_Body.Checked = m_pmxDraw.EnableSelect_Body;
                chkObj5_Joint.Checked = m_pmxDraw.EnableSelect_Joint;

                // A SelectMode with no matching case leaves the radio buttons as they were.
                switch (m_pmxDraw.SelectMode)
                {
                case PMXDraw.SelectModeType.Point:
                    rd0_Point.Checked = true;
                    break;

                case PMXDraw.SelectModeType.Box:
                    rd1_Box.Checked = true;
                    break;

                case PMXDraw.SelectModeType.Face:
                    rd2_Face.Checked = true;
                    break;

                case PMXDraw.SelectModeType.Arc:
                    rd3_Arc.Checked = true;
                    break;

                case PMXDraw.SelectModeType.Phi:
                    rd4_Phi.Checked = true;
                    break;

                case PMXDraw.SelectModeType.Free:
                    rd5_Free.Checked = true;
                    break;
                }

                chkFrontFace.Checked = m_pmxDraw.OnlyFrontFaceSelect;
                chkEnableFace.Checked = m_pmxDraw.AutoFace_SelectFace;

                // Setting Text rather than SelectedIndex lets a size that is not in the preset
                // list still be shown.
                cmbArcSize.Text = m_pmxDraw.SelectArcSize.ToString();

                // 操作変更
                gp1_Object.Enabled = EnableObjectSelect;

                // Everything is re-enabled first, so leaving one of the restricted operate modes
                // below restores these controls.
                rd0_Point.Enabled = true;
                rd1_Box.Enabled = true;
                rd2_Face.Enabled = true;
                rd3_Arc.Enabled = true;
                rd4_Phi.Enabled = true;
                rd5_Free.Enabled = true;
                chkEnableFace.Enabled = true;
                chkEnableHandle.Enabled = true;

                // In the WeightMapping, EditKnife and EditExtension operate modes, the region
                // buttons and the face and handle check boxes are disabled; every other mode keeps
                // them enabled.
                switch (m_pmxDraw.OperateMode)
                {
                case PMXDraw.OperateModeType.WeightMapping:
                case PMXDraw.OperateModeType.EditKnife:
                case PMXDraw.OperateModeType.EditExtension:
                    rd0_Point.Enabled = false;
                    rd1_Box.Enabled = false;
                    rd2_Face.Enabled = false;
                    rd3_Arc.Enabled = false;
                    rd4_Phi.Enabled = false;
                    rd5_Free.Enabled = false;
                    chkEnableFace.Enabled = false;
                    chkEnableHandle.Enabled = false;
                    break;
                }

                chkEnableHandle.Checked = m_pmxDraw.EnableHandleEdit;

                // With no handle object, the track and label fall back to the neutral size 1.00.
                if (m_pmxDraw.HandleObject != null)
                {
                    // Inverse of trkHandleSize_ValueChanged: a size of 1.25 gives 0.25 * 100 = 25,
                    // and the int cast truncates, so 1.257 also gives 25. The track spans
                    // -100..100, which is sizes 0.00 to 2.00.
                    trkHandleSize.Value = (int)((m_pmxDraw.HandleObject.Size - 1) * 100);
                    lblHandleSize.Text = m_pmxDraw.HandleObject.Size.ToString("0.00");
                }
                else
                {
                    trkHandleSize.Value = 0;
                    lblHandleSize.Text = "1.00";
                }

                chkHandleHide_OnEdit.Checked = m_pmxDraw.HideHandle_OnEdit;

                // A mode with no list entry maps to -1, which clears the combo selection.
                cmbHandleMode.SelectedIndex = HandleModeToIndex(m_pmxDraw.HandleMode);
            }
            catch (Exception) { }
            finally
            {
                // Done in finally so that an exception partway through the refresh still releases
                // the flag; otherwise every handler would stay muted.
                m_initFlag = false;
            }
        }


        /// <summary>
        /// 選択モードの変更Event
        /// </summary>
        private void Event_SelectModeChanged(object sender, EventArgs e)
        {
            // Sender and arguments are ignored; every subscribed event triggers the same full
            // refresh.
            RefferParameter();
        }







        ////// 操作画面関連 //////

        /// <summary>
        /// 物体選択画面 - 表示物体
        /// </summary>
        private void chkObj1_Vertex_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The same guard opens every handler: it skips writes caused by RefferParameter.
                if (m_initFlag) return;
                m_pmxDraw.EnableSelect_Vertex = chkObj1_Vertex.Checked;
            }
            catch (Exception) { }
        }


        /// <summary>
        /// 物体選択画面 - 表示物体
        /// </summary>
        private void chkObj2_Face_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                m_pmxDraw.EnableSelect_Face = chkObj2_Face.Checked;
            }
            catch (Exception) { }
        }


        /// <summary>
        /// 物体選択画面 - 表示物体
        /// </summary>
        private void chkObj3_Bone_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                m_pmxDraw.EnableSelect_Bone = chkObj3_Bone.Checked;
            }
            catch (Exception) { }
        }


        /// <summary>
        /// 物体選択画面 - 表示物体
        /// </summary>
        private void chkObj4_Body_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                m_pmxDraw.EnableSelect_Body = chkObj4_Body.Checked;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 物体選択画面 - 表示物体
        /// </summary>
        private void chkObj5_Joint_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                m_pmxDraw.EnableSelect_Joint = chkObj5_Joint.Checked;
            }
            catch (Exception) { }
        }


        /// <summary>
        /// 物体選択画面 - 選択範囲
        /// </summary>
        private void rd0_Point_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                // CheckedChanged fires for the button being cleared as well as for the one being
                // set; only the newly checked button writes SelectMode, so one switch produces one
                // write.
                if (rd0_Point.Checked)
                {
                    m_pmxDraw.SelectMode = PMXDraw.SelectModeType.Point;
                }
            }
            catch (Exception) { }
        }


        /// <summary>
        /// Handler for the Box region button; like the others, it writes SelectMode only when its
        /// button becomes checked.
        /// </summary>
        private void rd1_Box_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                if (rd1_Box.Checked)
                {
                    m_pmxDraw.SelectMode = PMXDraw.SelectModeType.Box;
                }
            }
            catch (Exception) { }
        }


        /// <summary>
        /// 物体選択画面 - 選択範囲
        /// </summary>
        private void rd2_Face_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                if (rd2_Face.Checked)
                {
                    m_pmxDraw.SelectMode = PMXDraw.SelectModeType.Face;
                }
            }
            catch (Exception) { }
        }


        /// <summary>
        /// 物体選択画面 - 選択範囲
        /// </summary>
        private void rd3_Arc_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                if (rd3_Arc.Checked)
                {
                    m_pmxDraw.SelectMode = PMXDraw.SelectModeType.Arc;
                }
            }
            catch (Exception) { }
        }


        /// <summary>
        /// 物体選択画面 - 選択範囲
        /// </summary>
        private void rd4_Phi_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                if (rd4_Phi.Checked)
                {
                    m_pmxDraw.SelectMode = PMXDraw.SelectModeType.Phi;
                }
            }
            catch (Exception) { }
        }


        /// <summary>
        /// 物体選択画面 - 選択範囲
        /// </summary>
        private void rd5_Free_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                if (rd5_Free.Checked)
                {
                    m_pmxDraw.SelectMode = PMXDraw.SelectModeType.Free;
                }
            }
            catch (Exception) { }
        }


        /// <summary>
        /// 物体選択画面 - 選択範囲
        /// </summary>
        private void cmbArcSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                int arcSize;
                // Picking a preset fires this handler; text that is not a whole number is ignored,
                // and SelectArcSize keeps its value.
                if (int.TryParse(cmbArcSize.Text, out arcSize))
                {
                    m_pmxDraw.SelectArcSize = arcSize;
                }
            }
            catch (Exception) { }
        }


        /// <summary>
        /// 物体選択画面 - 選択範囲
        /// </summary>
        private void cmbArcSize_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                int arcSize;
                // Typing in the box does not raise SelectedIndexChanged, so Enter commits a typed
                // value: typing 30 and then Enter sets SelectArcSize to 30, while other keys do
                // nothing.
                if (e.KeyCode == Keys.Return && int.TryParse(cmbArcSize.Text, out arcSize))
                {
                    m_pmxDraw.SelectArcSize = arcSize;
                }
            }
            catch (Exception) { }
        }


        /// <summary>
        /// 物体選択画面 - 表面選択
        /// </summary>
        private void chkFrontFace_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;
                m_pmxDraw.OnlyFrontFaceSelect = chkFrontFace.Checked;
            }
            catch (Exception) { }
        }


        /// <summary>
        /// 物体選択画面 - 面有効
        /// </summary>
        private void chkEnableFace_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                m_pmxDraw.AutoFace_SelectFace = chkEnableFace.Checked;
            }
            catch (Exception) { }
        }



        /// <summary>
        /// ハンドル表示変更
        /// </summary>
        private void chkShowHandle_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                m_pmxDraw.EnableHandleEdit = chkEnableHandle.Checked;

                // The property is read back from PMXDraw after it is written; only the hide branch
                // also calls UpdateDraw here.
                if (m_pmxDraw.EnableHandleEdit)
                {
                    m_pmxDraw.ShowHandle(false);
                }
                else
                {
                    m_pmxDraw.HideHandle(true);
                    m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception) { }
        }


        /// <summary>
        /// ハンドルサイズ変更
        /// </summary>
        private void trkHandleSize_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                // Maps the track position -100..100 linearly to sizes 0.00..2.00: a value of 25
                // gives 1 + 0.25 = 1.25, and -100 gives 0.00.
                float size = 1 + (float)trkHandleSize.Value * 0.01f;
                lblHandleSize.Text = size.ToString("0.00");
                // Math.Max keeps the size from going below zero.
                m_pmxDraw.HandleObject.Size = Math.Max(size, 0);

                // Redraws so the resized handle shows at once.
                m_pmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }


        /// <summary>
        /// ハンドル操作時に非表示変更
        /// </summary>
        private void chkHandleHide_OnEdit_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                m_pmxDraw.HideHandle_OnEdit = chkHandleHide_OnEdit.Checked;
            }
            catch (Exception) { }
        }


        /// <summary>
        /// 変形操作-index to mode
        /// </summary>
        private PMXDraw.HandleModeType IndexToHandleMode(int index)
        {
            // An index outside 0..10 falls through and returns None.
            PMXDraw.HandleModeType mode = PMXDraw.HandleModeType.None;

            switch (index)
            {
            case 0:
                mode = PMXDraw.HandleModeType.MRS_Move;
                break;

            case 1:
                mode = PMXDraw.HandleModeType.MRS_Rotate;
                break;

            case 2:
                mode = PMXDraw.HandleModeType.MRS_Scale;
                break;

            case 3:
                mode = PMXDraw.HandleModeType.Move;
                break;

            case 4:
                mode = PMXDraw.HandleModeType.Rotate;
                break;

            case 5:
                mode = PMXDraw.HandleModeType.Rotate_Org;
                break;

            case 6:
                mode = PMXDraw.HandleModeType.Scale;
                break;

            case 7:
                mode = PMXDraw.HandleModeType.Scale_Org;
                break;

            case 8:
                mode = PMXDraw.HandleModeType.UbMove;
                break;

            case 9:
                mode = PMXDraw.HandleModeType.UbMoveA;
                break;

            case 10:
                mode = PMXDraw.HandleModeType.UbMoveB;
                break;
            }

            return mode;
        }


        /// <summary>
        /// 変形操作-mode to index
        /// </summary>
        private int HandleModeToIndex(PMXDraw.HandleModeType mode)
        {
            // Returns -1 for None or for any mode not in the list; assigning -1 to SelectedIndex
            // clears the selection.
            int index = -1;

            switch (mode)
            {
            case PMXDraw.HandleModeType.MRS_Move:
                index = 0;
                break;

            case PMXDraw.HandleModeType.MRS_Rotate:
                index = 1;
                break;

            case PMXDraw.HandleModeType.MRS_Scale:
                index = 2;
                break;

            case PMXDraw.HandleModeType.Move:
                index = 3;
                break;

            case PMXDraw.HandleModeType.Rotate:
                index = 4;
                break;

            case PMXDraw.HandleModeType.Rotate_Org:
                index = 5;
                break;

            case PMXDraw.HandleModeType.Scale:
                index = 6;
                break;

            case PMXDraw.HandleModeType.Scale_Org:
                index = 7;
                break;

            case PMXDraw.HandleModeType.UbMove:
                index = 8;
                break;

            case PMXDraw.HandleModeType.UbMoveA:
                index = 9;
                break;

            case PMXDraw.HandleModeType.UbMoveB:
                index = 10;
                break;
            }

            return index;
        }


        /// <summary>
        /// 変形操作-選択変更
        /// </summary>
        private void cmbHandleMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                // SelectedIndex is -1 when nothing is chosen; only a real item is mapped to a
                // mode.
                if (cmbHandleMode.SelectedIndex >= 0)
                {
                    m_pmxDraw.HandleMode = IndexToHandleMode(cmbHandleMode.SelectedIndex);
                    m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception) { }
        }


        /// <summary>
        /// アクティブ化されたイベント
        /// </summary>
        private void PmxViewObjectSelect_Activated(object sender, EventArgs e)
        {
            try
            {
                // Refreshes on every activation, in addition to the PMXDraw events wired in
                // Initialize.
                RefferParameter();
            }
            catch (Exception) { }
        }
        
        
        /// <summary>
        /// ウィンドウを閉じた時
        /// </summary>
        private void PmxViewObjectSelect_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close is turned into hiding, so the instance and its event subscriptions
            // survive and the window can be shown again; closes for other reasons go ahead.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }




        // ウインドウの接続 //
        #region IBaseWindowConnector プロパティ

        bool PEPlugin.View.IPEBaseWindowConnector.Visible
        {
            // The explicit interface members forward to the Form's own Visible, Location and
            // Focus.
            get { return Visible; }
            set { Visible = value; }
        }

        System.Drawing.Point PEPlugin.View.IPEBaseWindowConnector.Location
        {
            get { return Location; }
            set { Location = value; }
        }

        #endregion

        #region IBaseWindowConnector メソッド

        /// <summary>
        /// Returns the result of Control.Focus, which is true when input focus was taken.
        /// </summary>
        bool PEPlugin.View.IPEBaseWindowConnector.Focus()
        {
            return Focus();
        }

        #endregion
    }
}
