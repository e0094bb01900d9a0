/*
 * Keeps a list of stored PMX models with the time each was added, shows them in a list box, and
 * previews the selected model in a picture box through a PMXDraw renderer. The list passed to the
 * constructor is held by reference and edited in place, so the caller sees every reorder, removal
 * and addition. After each change the list box is rebuilt from the list, which keeps list box
 * indices equal to list indices. The join menu item sets JoinPmx and closes with OK, the same
 * result as the OK button, so callers tell the two apart by JoinPmx. Most handlers swallow any
 * exception.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using PmxLib;
using PmxViewForm;

namespace PmxEditor
{
    /// <summary>
    /// 保存PMX用的表单
    /// </summary>
    partial class PmxStoreForm : Form
    {
        /// <summary>
        /// One stored entry: the loaded model, the moment it was added (AddPmx stamps DateTime.Now)
        /// and the path given when it was added.
        /// </summary>
        public class PMXStoreInfo
        {
            public PmxS Pmx { get; set; }
            public DateTime Time { get; set; }
            public string Path { get; set; }
        }

        /// <summary>
        /// Becomes true only in the join handler. Closing through the OK or Cancel button leaves it
        /// false.
        /// </summary>
        public bool JoinPmx { get; private set; }

        public PMXDraw PmxDraw { get; private set; }

        public PmxViewSetting SettingView { get; private set; }

        public List<PMXStoreInfo> PmxList { get; private set; }

        public static List<PMXStoreInfo> PmxArchives { get; set; }

        /// <summary>
        /// The list box allows extended multi-selection, so this is only the lowest selected index,
        /// or -1 when nothing is selected.
        /// </summary>
        public int SelectedPmx
        {
            get { return lstPmx.SelectedIndex; }
        }

        public bool EnableJoin
        {
            get { return MenuItem_Join.Enabled; }
            set { MenuItem_Join.Enabled = value; }
        }

        /// <summary>
        /// PMX保存表单コンストラクタ
        /// </summary>
        public PmxStoreForm(List<PMXStoreInfo> pmxList)
        {
            // The controls are created here, so the handlers below can only be attached after this
            // call.
            InitializeComponent();
            pict1.MouseDoubleClick += this.Event_MouseDoubleClick;
            lstPmx.MouseWheel += (sender, e) => this.OnMouseWheel(e);
            JoinPmx = false;

            this.DragEnter += this.Event_DragEnter;
            this.DragDrop += this.Event_DragDrop;
            this.AllowDrop = true;

            // The renderer draws into pict1. The settings window is bound to it before the device
            // is created, and its view is initialized only afterwards, using this form's own
            // default settings file name.
            this.PmxDraw = new PMXDraw(this, this.pict1);
            this.SettingView = new PmxViewSetting();
            this.SettingView.Owner = this;
            this.SettingView.ViewSetting_DefaultFileName = "_PMXStoreForm.vdt";
            this.SettingView.Initialize(this.PmxDraw);

            this.PmxDraw.InitializeDevice();

            // 初期設定
            this.PmxDraw.CC.WheelAreaFlag = false;

            this.SettingView.InitializeView();

            // Bone, vertex and selected-face overlays are switched off, so the preview shows only
            // the model itself.
            this.PmxDraw.Option_Bone.Enable = false;
            this.PmxDraw.Option_VertexEf.EnableVertex = false;
            this.PmxDraw.Option_VertexEf.EnableVertexIndex = false;
            this.PmxDraw.Option_VertexEf.EnableSelectedVertex = false;
            this.PmxDraw.Option_SelectedFace.Enable = false;

            this.cmCtrl.SetPmxDraw(this.PmxDraw);

            this.PmxList = pmxList;
            this.InitializePmxList();

            // Selecting the last entry raises SelectedIndexChanged, which draws that model at
            // once.
            if (this.PmxList.Count > 0)
            {
                lstPmx.SelectedIndex = lstPmx.Items.Count - 1;
            }
        }

        #region 一覧管理

        /// <summary>
        /// 一覧の初期化処理
        /// </summary>
        void InitializePmxList()
        {
            // Rebuilding also clears the selection, so every caller sets SelectedIndex again
            // afterwards. Each line reads like "14:05:09 | ModelName".
            lstPmx.Items.Clear();
            lstPmx.BeginUpdate();

            for (int i = 0; i < PmxList.Count; i++)
            {
                var info = PmxList[i];
                string str = info.Time.ToString("HH:mm:ss") + " | " + info.Pmx.ModelInfo.ModelName;
                lstPmx.Items.Add(str);
            }

            lstPmx.EndUpdate();
        }

        /// <summary>
        /// MouseDoubleClickイベント処理
        /// </summary>
        void Event_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                // A left double-click on the preview toggles the settings window between shown and
                // hidden.
                if (e.Button == MouseButtons.Left && SettingView != null)
                {
                    SettingView.Visible = !SettingView.Visible;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// lstPmx.SelectedIndexChangedイベント処理
        /// </summary>
        private void lstPmx_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                int index = lstPmx.SelectedIndex;
                if (index < 0)
                {
                    return;
                }
                // This lookup is valid because InitializePmxList keeps list box positions and list
                // positions aligned.
                var pmx = this.PmxList[index];

                // A null model is skipped, so the preview keeps whatever it showed before.
                if (pmx.Pmx != null)
                {
                    PmxDraw.SetPMX(pmx.Pmx, null);
                    PmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// コンテキストメニュー表示処理
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                int index = lstPmx.SelectedIndex;
                if (index < 0)
                {
                    return;
                }

                MenuItem_Down.Enabled = true;
                MenuItem_Up.Enabled = true;

                // Moving acts only on SelectedIndex, so both move items are disabled whenever more
                // than one entry is selected.
                if (lstPmx.SelectedIndices.Count > 1)
                {
                    MenuItem_Down.Enabled = false;
                    MenuItem_Up.Enabled = false;
                    return;
                }

                // At the ends of the list, the move that would go out of range is disabled. A
                // single entry disables both moves.
                if (index == 0)
                {
                    MenuItem_Up.Enabled = false;
                }
                if (index == lstPmx.Items.Count - 1)
                {
                    MenuItem_Down.Enabled = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 上に上げるボタンの動作処理
        /// </summary>
        private void MenuItem_Up_Click(object sender, EventArgs e)
        {
            try
            {
                int index = lstPmx.SelectedIndex;
                if (index <= 0)
                {
                    return;
                }

                // With index 3, the item is inserted at 2, which pushes the original to 4, and
                // removing 4 leaves the item one slot higher.
                PmxList.Insert(index - 1, PmxList[index]);
                PmxList.RemoveAt(index + 1);
                InitializePmxList();
                lstPmx.SelectedIndex = index - 1;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 下に下げるボタンの動作処理
        /// </summary>
        private void MenuItem_Down_Click(object sender, EventArgs e)
        {
            try
            {
                int index = lstPmx.SelectedIndex;
                if (index < 0)
                {
                    return;
                }
                if (index >= lstPmx.Items.Count - 1)
                {
                    return;
                }

                // Inserting at index + 2 puts the copy just after the next item, while the original
                // stays at index, so removing index leaves the item one slot lower. Example: with
                // index 2, the copy goes to 4, the original at 2 is removed and the item ends at 3.
                PmxList.Insert(index + 2, PmxList[index]);
                PmxList.RemoveAt(index);
                InitializePmxList();
                // The rebuild cleared the selection, so the moved entry is selected again and
                // redrawn.
                lstPmx.SelectedIndex = index + 1;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 削除ボタンの動作処理
        /// </summary>
        private void MenuItem_Remove_Click(object sender, EventArgs e)
        {
            try
            {
                int index = lstPmx.SelectedIndex;
                if (index < 0)
                {
                    return;
                }

                var res = MessageBox.Show("真的要删除吗？", "确认",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res != DialogResult.Yes)
                {
                    return;
                }

                // 削除処理
                int[] selecteds = new int[this.lstPmx.SelectedIndices.Count];
                // SelectedIndices is in ascending order. Removing from the highest index down
                // keeps the lower indices valid: with 1 and 3 selected, 3 is removed first, then
                // 1.
                this.lstPmx.SelectedIndices.CopyTo(selecteds, 0);
                for (int t = selecteds.Length - 1; t >= 0; t--)
                {
                    this.PmxList.RemoveAt(selecteds[t]);
                }
                this.InitializePmxList();

                // When entries remain, the last one is selected and previewed. Otherwise an empty
                // PmxS is drawn to blank the preview.
                if (this.PmxList.Count > 0)
                {
                    lstPmx.SelectedIndex = lstPmx.Items.Count - 1;
                }
                else
                {
                    this.PmxDraw.SetPMX(new PmxS(), null);
                    this.PmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// リスト初期化ボタンの動作処理
        /// </summary>
        private void MenuItem_InitList_Click(object sender, EventArgs e)
        {
            try
            {
                var res = MessageBox.Show("要初始化列表吗？", "确认",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res != DialogResult.Yes)
                {
                    return;
                }

                // 削除処理
                PmxList.Clear();

                // 表示の更新
                InitializePmxList();
                // Drawing a new empty model clears the preview, since no selection change fires on
                // an empty list.
                this.PmxDraw.SetPMX(new PmxS(), null);
                this.PmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 追加合成ボタンの動作処理
        /// </summary>
        private void MenuItem_Join_Click(object sender, EventArgs e)
        {
            try
            {
                var res = MessageBox.Show("要追加合成选择对象吗？", "确认",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res != DialogResult.Yes)
                {
                    return;
                }

                // Setting DialogResult closes a modal dialog, handing control back to the caller
                // with JoinPmx set.
                this.JoinPmx = true;
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception)
            {
            }
        }

        public void AddPmx(string path)
        {
            // The model is loaded from the file here. This overload has no catch of its own, so a
            // load failure reaches the caller.
            this.AddPmx(new PmxS(path), path);
        }

        public void AddPmx(PmxS pmx, string path)
        {
            // The new entry goes last, and selecting it previews it right away.
            PmxList.Add(new PMXStoreInfo() { Pmx = pmx, Path = path, Time = DateTime.Now });
            InitializePmxList();
            if (PmxList.Count > 0)
            {
                lstPmx.SelectedIndex = lstPmx.Items.Count - 1;
            }
        }

        /// <summary>
        /// ファイルがドロップされた場合の処理
        /// </summary>
        private void Event_DragEnter(object sender, DragEventArgs e)
        {
            // Any file drop is accepted here. Filtering by extension happens only when the files
            // are dropped.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// ファイルがドロップされた場合の処理
        /// </summary>
        private void Event_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // The whole loop sits inside one try, so a file that throws while loading ends the
                // loop and skips any later files.
                var files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                foreach (string file in files)
                {
                    string ex = Path.GetExtension(file);
                    // The comparison is case-sensitive, so a file ending in ".PMX" is ignored.
                    if (ex == ".pmx")
                    {
                        this.AddPmx(file);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
