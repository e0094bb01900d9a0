/*
 * Blends a model between two stored poses, A and B, and writes the result into the parent view's
 * transform model. Setting or swapping a pose, or loading a .vpd or .spd file, rebuilds two arrays
 * of per-bone and per-morph blend records and then one row slider per record in pnlAp, with morph
 * rows first and bone rows after. Moving the main slider, or any row slider while m_initFlag is
 * clear, runs SetSliderValue. That method blends each record whose index resolves in the model and
 * pushes rotations, translations and morph rates to TransDraw before a single UpdateTransform
 * call. Rows are found by position, so row order in pnlAp must match array order. SetParentView
 * must run before anything that rebuilds or applies sliders, since those paths read m_parentView.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SlimDX;
using PEPlugin.Pmx;
using PEPlugin.Form;
using PmxEditor;
using PmxLib;

namespace PmxViewForm
{
    internal partial class TransSlider : Form
    {
        /// <summary>
        /// Base window caption. SetTitle appends " - name" to it, and Clear restores it on its own.
        /// </summary>
        public const string TitleText = "PoseSlider";

        #region Properties

        /// <summary>
        /// The two endpoint poses the sliders blend between. Either may be null until
        /// CreateSliderValue fills a missing one with a rest pose. LoadFromFile replaces both with
        /// poses built only from the loaded records.
        /// </summary>
        public Vpd PoseA { get; private set; }
        public Vpd PoseB { get; private set; }
        /// <summary>
        /// Bone blend records, in the same order as the bone rows in pnlAp, which start after the
        /// morph rows. Never null, because Clear, CreateSliderValue and LoadFromFile each assign at
        /// least an empty array.
        /// </summary>
        public PSliderBoneData[] BoneSliderValue { get; private set; }
        /// <summary>
        /// Morph blend records. Element i belongs to row i in pnlAp, since morph rows are added
        /// first.
        /// </summary>
        public PSliderMorphData[] MorphSliderValue { get; private set; }

        #endregion

        /// <summary>
        /// Raised while code itself moves sliders, so the row handlers neither reblend nor record
        /// undo. Every place that sets it clears it again in a finally block.
        /// </summary>
        private bool m_initFlag;

        public TransSlider()
        {
            // Clear runs here before SetParentView has been called, which works because Clear
            // never reads m_parentView. Anything that rebuilds sliders from the model has to wait
            // until SetParentView.
            InitializeComponent();
            FormClosing += Event_FormClosing;
            Clear();

            // スライダの設定
            pSlider.CheckMode = false;
            // Moving the main slider reblends every row. Its ValueUpdated event records one undo
            // step.
            pSlider.ValueChanged += pSlider_ValueChanged;
            pSlider.ValueUpdated += pSlider_ValueUpdated;

            // ドラッグ＆ドロップを使用するための設定
            this.AllowDrop = true;
            // The form itself accepts .spd files. The two pose labels get their own drop handlers,
            // which load a .vpd file into that label's pose.
            this.DragEnter += Event_DragEnter;
            this.DragDrop += Event_DragDrop;
            this.lblPoseA.AllowDrop = true;
            this.lblPoseA.DragEnter += Event_DragEnter;
            this.lblPoseA.DragDrop += Event_DragDrop_PoseA;
            this.lblPoseB.AllowDrop = true;
            this.lblPoseB.DragEnter += Event_DragEnter;
            this.lblPoseB.DragDrop += Event_DragDrop_PoseB;

            // A left click on the Pose A label jumps the main slider to 0, the pure A end. The
            // Pose B label does the same with 1 for the B end.
            this.lblPoseA.MouseDown += (sender, e) =>
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        pSlider.SetValue(0);
                    }
                };
            this.lblPoseB.MouseDown += (sender, e) =>
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        pSlider.SetValue(1);
                    }
                };
        }

        /// <summary>
        /// タイトルにファイル名を設定する
        /// </summary>
        /// <param name="name"></param>
        public void SetTitle(string name)
        {
            // A null or empty name shows the bare TitleText. Clear uses this to drop the file name
            // from the caption.
            if (string.IsNullOrEmpty(name))
            {
                this.Text = TitleText;
                return;
            }
            this.Text = TitleText + " - " + name;
        }

        private void Event_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close by the user only hides the window and cancels the close, so the same
            // instance keeps its poses and records for the next time it is shown. Closes for any
            // other reason go ahead.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                this.Visible = false;
                e.Cancel = true;        // Closed を抑止する
            }
        }

        /// <summary>
        /// The view whose TransDraw supplies the model, transform model, morph rates and undo
        /// manager. It stays null until SetParentView.
        /// </summary>
        private TransformView m_parentView;
        public void SetParentView(TransformView parentView)
        {
            // Makes the view the owner window. Then it ties the Undo and Redo menu items to the
            // undo manager's counts, so each item is enabled only while its count is non-zero.
            // Exceptions inside these handlers are swallowed.
            this.Owner = parentView;
            m_parentView = parentView;

            // アンドゥバッファの状態に合わせてボタンを有効・無効にするイベントを登録
            m_parentView.TransDraw.TransUndoManager.UndoCountChanged += (sender, e) => 
                {
                    try { MenuItem_Undo.Enabled = (m_parentView.TransDraw.TransUndoManager.UndoCount != 0); }
                    catch (Exception) { }
                };
            m_parentView.TransDraw.TransUndoManager.RedoCountChanged += (sender, e) => 
                {
                    try { MenuItem_Redo.Enabled = (m_parentView.TransDraw.TransUndoManager.RedoCount != 0); }
                    catch (Exception) { }
                };
        }

        #region アンドゥ・リドゥボタン

        private void MenuItem_Undo_Click(object sender, EventArgs e)
        {
            // Undo and Redo go straight to the parent view's undo manager, and any exception is
            // ignored. The items' enabled state follows the count events wired in SetParentView.
            try { m_parentView.TransDraw.TransUndoManager.Undo(); }
            catch (Exception) { }
        }
        private void MenuItem_Redo_Click(object sender, EventArgs e)
        {
            try { m_parentView.TransDraw.TransUndoManager.Redo(); }
            catch (Exception) { }
        }

        #endregion

        /// <summary>
        /// データを初期化する
        /// </summary>
        public void Clear()
        {
            // Removes the row sliders first, then drops both poses, empties both arrays and resets
            // the title. Nothing is sent to the model, so the pose last applied stays on it.
            ClearApSliders();
            PoseA = null;
            PoseB = null;
            BoneSliderValue = new PSliderBoneData[0];
            MorphSliderValue = new PSliderMorphData[0];
            SetTitle("");
        }

        /// <summary>
        /// 姿勢Aを設定して、スライダを生成する
        /// </summary>
        /// <param name="pose"></param>
        public void SetPoseA(Vpd pose)
        {
            // Replacing one pose rebuilds both arrays and all rows. If the other pose is still
            // null it becomes a rest pose, so rows appear for every item that differs from rest.
            PoseA = pose;
            CreateSliderValue();
        }

        /// <summary>
        /// 姿勢Bを設定して、スライダを生成する
        /// </summary>
        /// <param name="pose"></param>
        public void SetPoseB(Vpd pose)
        {
            // Same as SetPoseA, for the B end.
            PoseB = pose;
            CreateSliderValue();
        }

        private void ClearApSliders()
        {
            // 先にイベントハンドラを削除しておかないと
            // Controls.Clear()を呼べば子要素も開放されそうなもんだが、だめだった
            for (int i = 0; i < pnlAp.Controls.Count; i++)
            {
                // Walks the panel's children and detaches this form's ValueChanged handler from
                // each slider. The as-cast passes over any child that is not a slider. Dispose
                // calls this too.
                var sld = pnlAp.Controls[i] as PSliderCtrl;
                if (sld != null)
                {
                    sld.ValueChanged -= Event_ApSplider_ValueChanged;
                }
            }
            // Controls.Clear removes the rows from the panel without disposing them.
            pnlAp.Controls.Clear();
        }

        /// <summary>
        /// スライダを再生成する
        /// </summary>
        public void CreateSliderValue()
        {
            // Old rows are removed first because CreateSliderApCtrl only adds rows and never
            // clears.
            ClearApSliders();

            // Reads the model through m_parentView, so SetParentView must already have been
            // called.
            var pmx = m_parentView.TransDraw.Pmx;
            // With no model loaded, the panel and slider arrays are left empty, but the poses keep
            // their old contents.
            if (pmx == null)
            {
                BoneSliderValue = new PSliderBoneData[0];
                MorphSliderValue = new PSliderMorphData[0];
                return;
            }

            // どちらも姿勢が設定されていない場合は、ポーズなしに設定する
            if (this.PoseA == null)
            {
                // A missing pose becomes a rest pose for the current model. With only A set, each
                // slider then moves from A towards rest. The default is stored in the property, so
                // later calls treat that pose as set.
                PoseA = CreateDefaultVpd(pmx);
            }
            if (PoseB == null)
            {
                PoseB = CreateDefaultVpd(pmx);                
            }

            // スライダ設定値を作る
            BoneSliderValue = PSliderBoneData.CreateFromVpd(pmx, PoseA, PoseB);
            // Records keep only names present in both poses whose values differ. CreateSliderValue
            // itself never calls SetSliderValue, so the model keeps its current pose until a
            // slider next moves.
            MorphSliderValue = PSliderMorphData.CreateFromVpd(pmx, PoseA, PoseB);

            // ポーズボタンを作る
            this.CreateSliderApCtrl();
        }

        /// <summary>
        /// 姿勢なしのデータを作る
        /// </summary>
        /// <param name="pmx"></param>
        /// <returns></returns>
        private Vpd CreateDefaultVpd(PmxEditor.PmxS pmx)
        {
            // Builds a rest pose from the model: identity rotation and zero translation for each
            // bone, weight 0 for each morph, labelled with the model's name. If the model repeats
            // a name, both entries are added, and CreateFromVpd keeps the first.
            Vpd vpd = new Vpd();
            vpd.ModelName = pmx.ModelInfo.ModelName;
            for (int i = 0; i < pmx.BoneList.Count; i++)
            {
                vpd.PoseList.Add(new Vpd.PoseData(pmx.BoneList[i].Name, SlimDX.Quaternion.Identity, SlimDX.Vector3.Zero));
            }
            for (int i = 0; i < pmx.MorphList.Count; i++)
            {
                vpd.MorphList.Add(new Vpd.MorphData(pmx.MorphList[i].Name, 0.0f));
            }
            return vpd;
        }

        /// <summary>
        /// スライダ配置用パネルにスライダを配置する
        /// </summary>
        private void CreateSliderApCtrl()
        {
            // Every row is as wide as the panel at build time and is anchored left, right and top,
            // so it stretches as the panel resizes. Rows stack at y = 20 × row index, and the
            // panel's AutoScroll handles overflow.
            int width = pnlAp.Width;
            // Recounted here and later used to find bone rows, whose Controls index is bone record
            // index plus m_morphCount. For example, 3 morph records and 2 bone records give morph
            // rows 0 to 2 at y 0, 20 and 40, and bone rows 3 and 4 at y 60 and 80.
            m_morphCount = 0;
            this.pnlAp.SuspendLayout();

            // モーフもどきスライダ
            for (int i = 0; i < MorphSliderValue.Length; i++)
            {
                var sld = new PSliderCtrl();
                sld.Location = new System.Drawing.Point(0, 20 * i);
                sld.Name = "pSlider" + i.ToString();
                sld.Size = new System.Drawing.Size(width, 20);
                sld.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
                sld.NameWidth = 100;
                string text = "M:" + MorphSliderValue[i].MorphName;     // Boneと重複したときにわかるように区別しとく
                
                // 変形できないスライダ（モデルにないモーフ）
                if (MorphSliderValue[i].MorphIndex < 0)
                {
                    // Records missing from the model still get a row, only disabled, so row i
                    // always matches record i. SetSliderValue skips their blend but still finds
                    // rows by position.
                    sld.Enabled = false;            // 操作できないようにする
                    text = "△(" + text + ")";       // モデルにないということをわかりやすくするため
                }

                sld.NameLabel.Text = text;
                // Each row starts with its checkbox cleared, so it follows the main slider until
                // the user ticks it.
                sld.EnableCheck.Checked = false;
                // A row's ValueChanged reblends everything and its ValueUpdated records a bone
                // undo step. Both are skipped while m_initFlag is set.
                sld.ValueChanged += Event_ApSplider_ValueChanged;
                sld.ValueUpdated += Event_ApSplider_ValueUpdated;
                pnlAp.Controls.Add(sld);
                m_morphCount++;
            }

            // The "B:" prefix is added only when at least one morph row exists, so a bone-only
            // list shows bare bone names.
            string prefix = "";
            if (m_morphCount > 0)
            {
                prefix = "B:";      // モーフと重複しないように区別しとく
            }

            // ボーンスライダ
            for (int i = 0; i < BoneSliderValue.Length; i++)
            {
                int offset = i + m_morphCount;

                var sld = new PSliderCtrl();
                sld.Location = new System.Drawing.Point(0, 20 * offset);
                sld.Name = "pSlider" + offset.ToString();
                sld.Size = new System.Drawing.Size(width, 20);
                sld.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
                sld.NameWidth = 100;
                string text = prefix + BoneSliderValue[i].BoneName;

                // 変形できないスライダ
                if (BoneSliderValue[i].BoneIndex < 0)
                {
                    // As for morphs, the disabled row keeps bone row positions aligned with
                    // BoneSliderValue.
                    sld.Enabled = false;            // 操作できないようにする
                    text = "△(" + text + ")";       // モデルにないということをわかりやすくするため
                }

                sld.NameLabel.Text = text;
                sld.EnableCheck.Checked = false;
                sld.ValueChanged += Event_ApSplider_ValueChanged;
                sld.ValueUpdated += Event_ApSplider_ValueUpdated;
                pnlAp.Controls.Add(sld);
            }

            // Layout was suspended while rows were added, so the panel lays out once here.
            this.pnlAp.ResumeLayout(false);
            this.pnlAp.PerformLayout();

        }
        /// <summary>
        /// Number of morph rows in pnlAp, which is also the Controls index of the first bone row.
        /// Only CreateSliderApCtrl sets it.
        /// </summary>
        private int m_morphCount = 0;

        private void Event_ApSplider_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // A row moved by the user reblends everything, and that row's own value is used
                // only if its checkbox is ticked. Moves made by code are ignored through
                // m_initFlag.
                if (this.m_initFlag)
                {
                    return;
                }
                UpdateSlider_CurValue();
            }
            catch (Exception) { }
        }
        private void Event_ApSplider_ValueUpdated(object sender, EventArgs e)
        {
            try
            {
                if (this.m_initFlag)
                {
                    return;
                }
                // Records an undo step for changed bones when a row finishes changing. The main
                // slider records through SetUndo_Changed instead.
                m_parentView.TransDraw.TransUndoManager.SetUndo_ChangedBones();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 姿勢をアップデートし、スライダを再生成する
        /// </summary>
        public void UpdateSliderCtrl()
        {

            // 更新前に値を保存しておく
            int count;
            // Rebuilds records and rows from the current poses and model while keeping slider
            // positions. Each record's last blend value is saved by name, the arrays are rebuilt,
            // and rows whose name still exists get their old value back. When a name repeats, its
            // first value is kept.
            count = BoneSliderValue.Length;
            Dictionary<string, float> prePoseRate = new Dictionary<string, float>(count);

            // The main slider's position is saved too and restored at the end.
            float poseRateVal = (float)(pSlider.GetValue());        // 補助バー

            for (int i = 0; i < count; i++)
            {
                var name = BoneSliderValue[i].BoneName;
                if (!prePoseRate.ContainsKey(name))
                {
                    prePoseRate.Add(name, BoneSliderValue[i].Value);
                }
            }

            count = MorphSliderValue.Length;
            Dictionary<string, float> preMorphRate = new Dictionary<string, float>(count);
            for (int i = 0; i < count; i++)
            {
                var name = MorphSliderValue[i].MorphName;
                if (!preMorphRate.ContainsKey(name))
                {
                    preMorphRate.Add(name, MorphSliderValue[i].Value);
                }
            }

            // スライダを再生成する
            CreateSliderValue();         // スライダーデータを再生成する

            // 値を復元する
            for (int i = 0; i < MorphSliderValue.Length; i++)
            {
                var name = MorphSliderValue[i].MorphName;
                if (preMorphRate.ContainsKey(name))
                {
                    // Morph rows come first in pnlAp, so row i is morph record i.
                    var sld = pnlAp.Controls[i] as PSliderCtrl;
                    try
                    {
                        // Restoring moves only the row controls. The fresh records keep Value 0
                        // until the next SetSliderValue writes them.
                        m_initFlag = true;      // Setイベント抑止フラグ
                        sld.SetValue(preMorphRate[name]);
                    }
                    finally
                    {
                        m_initFlag = false;
                    }
                }
            }
            for (int i = 0; i < BoneSliderValue.Length; i++)
            {
                var name = BoneSliderValue[i].BoneName;
                if (prePoseRate.ContainsKey(name))
                {
                    // MorphSliderValue.Length equals m_morphCount here, because the rows were just
                    // rebuilt from that array.
                    var sld = pnlAp.Controls[i + MorphSliderValue.Length] as PSliderCtrl;
                    try
                    {
                        m_initFlag = true;      // Setイベント抑止フラグ
                        sld.SetValue(prePoseRate[name]);
                    }
                    finally
                    {
                        m_initFlag = false;
                    }
                }
            }
            try
            {
                m_initFlag = true;      // Setイベント抑止フラグ
                // The flag blocks only the row handlers. pSlider's own ValueChanged handler does
                // not check it.
                pSlider.SetValue(poseRateVal);
            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// 初期化ボタン
        /// </summary>
        private void MenuItem_Init_Click(object sender, EventArgs e)
        {
            try
            {
                // Resets poses, records, rows and title. The model keeps whatever pose it has.
                this.Clear();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// ポーズ値が変わったら、すべてのスライダを更新
        /// </summary>
        private void pSlider_ValueChanged(object sender, EventArgs e)
        {
            // Any move of the main slider re-applies the blend at the new value.
            try { UpdateSlider_CurValue(); }
            catch (Exception) { }
        }

        /// <summary>
        /// アンドゥバッファセット
        /// </summary>
        private void pSlider_ValueUpdated(object sender, EventArgs e)
        {
            // Records one undo step when the main slider finishes a change.
            try { m_parentView.TransDraw.TransUndoManager.SetUndo_Changed(); }
            catch (Exception) { }
        }

        /// <summary>
        /// スライダーの値をもとに変形する
        /// </summary>
        public void UpdateSlider_CurValue()
        {
            // The main slider's value is the shared rate used by every row that is not
            // individually ticked.
            float songValue = (float)pSlider.GetValue();
            SetSliderValue(songValue);
        }

        public void SetSliderValue(float v)
        {
            // Applies rate v, where 0 is pose A and 1 is pose B, to every record that resolves in
            // the model, and returns at once when both arrays are empty. A ticked row uses its own
            // position instead of v. Every other row is moved to v so it shows the shared rate.
            if (BoneSliderValue.Length <= 0 && MorphSliderValue.Length <= 0)
            {
                return;
            }

            // Bone indexes are checked against the transform array length and morph indexes
            // against the model's morph list. Indexes outside those ranges are skipped rather than
            // written.
            var trans = m_parentView.TransDraw.TransformModel;
            int boneCount = trans.Transform.Length;
            int morphCount = m_parentView.TransDraw.Pmx.MorphList.Count;
            // songValue holds the shared rate so that v can be reset after a ticked row
            // substitutes its own value.
            float songValue = v;
            int updateCount = 0;

            // モーフスライダの変形
            for (int i = 0; i < MorphSliderValue.Length; i++)
            {
                var mo = MorphSliderValue[i];
                // Records with index -1 or past the end are skipped. The row at position i still
                // belongs to this record, because every record has a row.
                if (mo.MorphIndex >= 0 && morphCount > mo.MorphIndex)
                {
                    var sld = pnlAp.Controls[i] as PSliderCtrl;
                    if (sld.EnableCheck.Checked)
                    {
                        v = (float)sld.GetValue();
                    }
                    else
                    {
                        try
                        {
                            this.m_initFlag = true;
                            sld.SetValue(v);
                        }
                        finally
                        {
                            this.m_initFlag = false;
                        }
                    }
                    // Storing the rate makes GetMorphValue return the blended weight, which is
                    // written into the morph rate at this record's model index.
                    mo.Value = v;        // 新しい割合をセット

                    // 変形する
                    m_parentView.TransDraw.MorphRate[mo.MorphIndex] = mo.GetMorphValue();

                    // Resetting to the shared rate stops one ticked row's value from carrying into
                    // the next record.
                    v = songValue;
                    updateCount++;
                }
            }

            // ボーンスライダの変形
            for (int i = 0; i < BoneSliderValue.Length; i++)
            {
                var ps = BoneSliderValue[i];
                if (ps.BoneIndex >= 0 && boneCount > ps.BoneIndex)
                {
                    // Bone rows follow the morph rows, so the row is at i + m_morphCount.
                    var sld = pnlAp.Controls[i + m_morphCount] as PSliderCtrl;
                    if (sld.EnableCheck.Checked)
                    {
                        v = (float)sld.GetValue();
                    }
                    else
                    {
                        try
                        {
                            this.m_initFlag = true;
                            sld.SetValue(v);
                        }
                        finally
                        {
                            this.m_initFlag = false;
                        }
                    }
                    ps.Value = v;        // 新しい割合をセット

                    // 変形する
                    var t = ps.GetTranslation();
                    var r = ps.GetRotation();
                    // Overwrites the bone's transform with the blend. Bones that have no record
                    // are left as they are.
                    trans[ps.BoneIndex].SetTransform(ref t, ref r);

                    v = songValue;
                    updateCount++;
                }
            }

            // UpdateTransform runs once after all records are written, and only if at least one
            // record was applied.
            if (updateCount > 0)
            {
                m_parentView.TransDraw.UpdateTransform();
            }
        }

        /// <summary>
        /// 現在の姿勢をAにコピーして、スライダを更新する（ボタン）
        /// </summary>
        private void MenuItem_SetPoseA_Click(object sender, EventArgs e)
        {
            try 
            {
                // ユーザ確認
                string text = "从姿势A获得现在的姿势状态.可以吗？";
                // Only a Yes answer continues. The model's whole current pose then becomes pose A,
                // and the records and rows are rebuilt.
                if (MessageBox.Show(text, "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
                SetPoseA(m_parentView.TransDraw.GetCurrentPose_All()); 
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 現在の姿勢をBにコピーして、スライダを更新する（ボタン）
        /// </summary>
        private void MenuItem_SetPoseB_Click(object sender, EventArgs e)
        {
            try
            {
                string text = "从姿势B获得现在的姿势状态.可以吗？";
                // Same flow as for A, filling pose B instead.
                if (MessageBox.Show(text, "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
                SetPoseB(m_parentView.TransDraw.GetCurrentPose_All());
            }
            catch (Exception) { }
        }

        /// <summary>
        /// AとBをひっくり返す
        /// </summary>
        public void ReverseAB()
        {
            // After the swap and rebuild, rate r gives what 1 − r gave before. A null pose swaps
            // as null and is then filled with a rest pose.
            var t = PoseA;
            PoseA = PoseB;
            PoseB = t;
            CreateSliderValue();
        }

        /// <summary>
        /// AとBをひっくり返す（メニュー）
        /// </summary>
        private void MenuItem_ReverseAB_Click(object sender, EventArgs e)
        {
            // Errors from the swap are ignored without a message.
            try { ReverseAB(); }
            catch (Exception) { }
        }

        #region ファイル・読込・保存

        /// <summary>
        /// Last .spd path loaded or saved, empty until one exists. InitDialog_SPD uses it to choose
        /// between the default folder and the last file.
        /// </summary>
        string m_path = "";
        private void InitDialog_SPD(FileDialog dlg)
        {
            // Before any file has been used the dialog opens in the pose slider folder. Afterwards
            // it is pre-filled with the last file.
            if (m_path == "")
            {
                dlg.InitialDirectory = CommonDataPath.PoseSliderFolder;
            }
            else
            {
                dlg.FileName = m_path;
            }
            dlg.Filter = "滑块变形文件 (*.spd)|*.spd|所有文件 (*.*)|*.*";
            dlg.AddExtension = true;
        }

        private void LoadFromFile(string path)
        {
            PSliderBoneData[] bs = null;
            PSliderMorphData[] ms = null;
            // A failed read throws, so the caller shows its message. Nothing on the form has
            // changed by that point.
            if (!PSliderData.FromFile(path, out bs, out ms))
            {
                throw new Exception("");
            }

            // ポーズを更新する
            Vpd vpdA = new Vpd();
            // Both poses are rebuilt from the records alone, so they hold only the items the file
            // lists, and their model name is empty.
            vpdA.ModelName = "";
            Vpd vpdB = new Vpd();
            vpdB.ModelName = "";

            if (bs != null)
            {
                // Indexes are looked up by name in the current model. Names the model lacks get -1
                // and become disabled rows.
                PSliderBoneData.UpdateBoneIndex(m_parentView.TransDraw.Pmx, bs);
                // The bone and morph versions of UpdatePose each clear only their own list in the
                // two poses, so running both fills both lists.
                PSliderBoneData.UpdatePose(bs, ref vpdA, ref vpdB);
                this.BoneSliderValue = bs;
            }
            else
            {
                this.BoneSliderValue = new PSliderBoneData[0];
            }

            // A version 1 file leaves ms null, which gives an empty morph array.
            if (ms != null)
            {
                PSliderMorphData.UpdateMorphIndex(m_parentView.TransDraw.Pmx, ms);
                PSliderMorphData.UpdatePose(ms, ref vpdA, ref vpdB);
                this.MorphSliderValue = ms;
            }
            else
            {
                this.MorphSliderValue = new PSliderMorphData[0];
            }


            this.PoseA = vpdA;
            this.PoseB = vpdB;

            // Rows are rebuilt straight from the loaded records. CreateSliderValue is not called,
            // so the records are not filtered against the poses again.
            ClearApSliders();
            CreateSliderApCtrl();

            // ファイル名設定
            this.m_path = path;
            SetTitle(Path.GetFileNameWithoutExtension(m_path));
        }

        private void MenuItem_Open_Click(object sender, EventArgs e)
        {
            try
            {
                // Cancelling the dialog does nothing. Any exception, including the one
                // LoadFromFile throws for an unreadable or unrecognised file, shows the
                // load-failed message.
                using (var dlg = new OpenFileDialog())
                {
                    this.InitDialog_SPD(dlg);
                    if (dlg.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    LoadFromFile(dlg.FileName);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("载入失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }



        private void MenuItem_Save_Click(object sender, EventArgs e)
        {
            try
            {
                // With no bone records the click does nothing. This check also keeps ToFile's
                // empty-bones false result from being reached here.
                if(BoneSliderValue.Length<=0)
                {
                    return;
                }
                using (var dlg = new SaveFileDialog())
                {
                    this.InitDialog_SPD(dlg);
                    if (dlg.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    // The file always gets the version 2 header, with bone records followed by
                    // morph records. Path and title are updated only after the write returns.
                    PSliderData.ToFile(dlg.FileName, this.BoneSliderValue, this.MorphSliderValue);

                    // ファイル名設定
                    this.m_path = dlg.FileName;
                    SetTitle(Path.GetFileNameWithoutExtension(m_path));
                }
            }
            catch (Exception)
            {
                MessageBox.Show("保存失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void Event_DragEnter(object sender, DragEventArgs e)
        {
            // Shows the copy cursor only for file drops. The form and both labels share this
            // handler.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        private void Event_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // Only the first dropped file is used, and only when its extension equals
                // SPDFileExt. The comparison is case-sensitive. Errors are swallowed with no
                // message.
                string[] fileNames = (string[])(e.Data.GetData(DataFormats.FileDrop, false));
                string path = fileNames[0];
                var ext = Path.GetExtension(path);
                if (ext == PSliderData.SPDFileExt)
                {
                    LoadFromFile(path);
                }
            }
            catch { }
        }

        private void InitDialog_Vpd(FileDialog dlg)
        {
            // The .vpd dialog does not remember the last folder or file the way InitDialog_SPD
            // does.
            dlg.Filter = "MMD姿势文件 (*.vpd)|*.vpd|所有文件 (*.*)|*.*";
            dlg.AddExtension = true;
        }

        /// <summary>
        /// VPDファイルを読み込み、姿勢AかBに設定する
        /// </summary>
        /// <param name="path"></param>
        private bool LoadVpd(string path, bool poseA)
        {
            // Reads the file as Shift_JIS text and parses it, and on success replaces pose A or B
            // and rebuilds the sliders. Returns false when parsing fails, leaving both poses
            // unchanged. Read errors throw to the caller.
            bool ret = false;

            // VPD値として読み込む
            string text = File.ReadAllText(path, Encoding.GetEncoding("shift_jis"));
            Vpd vpd = new Vpd();
            if (vpd.FromText(text))
            {
                if (poseA)
                {
                    this.SetPoseA(vpd);
                    ret = true;
                }
                else
                {
                    this.SetPoseB(vpd);
                    ret = true;
                }
            }

            return ret;
        }

        private void MenuItem_LoadVpd_PoseA_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new OpenFileDialog())
                {
                    this.InitDialog_Vpd(dlg);
                    // Cancelling short-circuits the condition, so only a parse failure after OK
                    // reaches the throw and the message.
                    if ((dlg.ShowDialog(this) == DialogResult.OK) && !LoadVpd(dlg.FileName, true))
                    {
                        throw new Exception("");
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("载入失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void MenuItem_LoadVpd_PoseB_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new OpenFileDialog())
                {
                    this.InitDialog_Vpd(dlg);
                    // Same as the pose A item, loading into pose B.
                    if ((dlg.ShowDialog(this) == DialogResult.OK) && !LoadVpd(dlg.FileName, false))
                    {
                        throw new Exception("");
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("载入失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }


        private void Event_DragDrop_PoseA(object sender, DragEventArgs e)
        {
            try
            {
                string[] fileNames = (string[])(e.Data.GetData(DataFormats.FileDrop, false));
                string path = fileNames[0];
                var ext = Path.GetExtension(path);
                // A .vpd dropped on the Pose A label loads into pose A. The extension test is
                // case-sensitive, and a false result from LoadVpd is ignored.
                if (ext == ".vpd")
                {
                    LoadVpd(path, true);
                }
            }
            catch(Exception) { }
        }
        private void Event_DragDrop_PoseB(object sender, DragEventArgs e)
        {
            try
            {
                string[] fileNames = (string[])(e.Data.GetData(DataFormats.FileDrop, false));
                string path = fileNames[0];
                var ext = Path.GetExtension(path);
                // Same as the Pose A label, loading into pose B.
                if (ext == ".vpd")
                {
                    LoadVpd(path, false);
                }
            }
            catch(Exception) { }
        }
        #endregion

        /// <summary>
        /// Poseスライダ用のデータ
        /// </summary>
        public class PSliderBoneData
        {
            /// <summary>
            /// The bone's position in the current model, or -1 when the model has no bone of that
            /// name. It is used both to skip the record and to index the transform model.
            /// </summary>
            public int BoneIndex { get; set; }
            public string BoneName { get; set; }
            /// <summary>
            /// The last blend rate applied to this record, where 0 is the A end and 1 is the B end.
            /// </summary>
            public float Value { get; set; }
            public Vector3 TranslationA;
            public Vector3 TranslationB;
            public Quaternion RotationA;
            public Quaternion RotationB;

            public PSliderBoneData()
            {
                // A new record starts unresolved, with no name and Value 0. Its A and B ends are
                // the rest transform.
                this.BoneIndex = -1;
                this.BoneName = null;
                this.Value = 0.0f;
                TranslationA = Vector3.Zero;
                TranslationB = Vector3.Zero;
                RotationA = Quaternion.Identity;
                RotationB = Quaternion.Identity;
            }


            /// <summary>
            /// For example, A = (0, 0, 0), B = (4, 0, 2) and Value 0.25 give (1, 0, 0.5).
            /// </summary>
            public Vector3 GetTranslation()
            {
                // Like GetRotation and the morph blend, a linear blend: at Value 0 this gives A;
                // at Value 1 it gives B.
                return (1 - Value) * TranslationA + Value * TranslationB;
            }

            public Quaternion GetRotation()
            {
                // Spherical interpolation by Value, so 0 gives RotationA and 1 gives RotationB.
                return Quaternion.Slerp(RotationA, RotationB, Value);
            }

            /// <summary>
            /// Vpdポーズデータから、PSliderBoneDataリストを作る
            /// </summary>
            /// <param name="vpdA"></param>
            /// <param name="vpdB"></param>
            /// <returns></returns>
            public static PSliderBoneData[] CreateFromVpd(PmxEditor.PmxS pmx, Vpd vpdA, Vpd vpdB)
            {
                // Indexes pose A's entries by bone name, skipping empty names. A repeated name
                // keeps its first entry.
                var posADic = new Dictionary<string, int>(vpdA.PoseList.Count);
                for (int i = 0; i < vpdA.PoseList.Count; i++)
                {
                    var name = vpdA.PoseList[i].BoneName;
                    if (!string.IsNullOrEmpty(name) && !posADic.ContainsKey(name))
                    {
                        posADic.Add(name, i);
                    }
                }
                var posBDic = new Dictionary<string, int>(vpdB.PoseList.Count);
                var comList = new List<string>();
                // Names found in both poses are collected in pose B's order. For example, A
                // listing x, y, z and B listing z, y, w gives the common list z, y.
                for (int i = 0; i < vpdB.PoseList.Count; i++)
                {
                    var name = vpdB.PoseList[i].BoneName;
                    if (!string.IsNullOrEmpty(name) && !posBDic.ContainsKey(name))
                    {
                        posBDic.Add(name, i);
                        if (posADic.ContainsKey(name))
                        {
                            comList.Add(name);
                        }
                    }
                }

                // どちらにもあるポーズ情報の取り出したもの
                int count = comList.Count;
                if (count <= 0)
                {
                    // With no shared names there are no records.
                    return new PSliderBoneData[0];
                }

                // いちいち検索しないようにボーンのハッシュを作っとく
                var lvBoneDic = CP.ListToTable(pmx.BoneList, ix => pmx.BoneList[ix].Name);


                var newPs = new List<PSliderBoneData>(count); ;
                for (int i = 0; i < count; i++)
                {
                    var boneName = comList[i];
                    var transA = vpdA.PoseList[posADic[boneName]].Translation;
                    var transB = vpdB.PoseList[posBDic[boneName]].Translation;
                    var rotA = vpdA.PoseList[posADic[boneName]].Rotation;
                    var rotB = vpdB.PoseList[posBDic[boneName]].Rotation;
                    // A bone whose translation and rotation match exactly in both poses gets no
                    // record, since blending it would change nothing.
                    if (transA == transB && rotA == rotB)
                    {
                        continue;
                    }

                    var newP = new PSliderBoneData();

                    newP.BoneName = boneName;     // ボーン名

                    // インデックス取得（いなかったら -1 になる）
                    if (lvBoneDic.ContainsKey(boneName))
                    {
                        // The table above is looked up by bone name. A name the model lacks leaves
                        // BoneIndex at the constructor's -1.
                        newP.BoneIndex = lvBoneDic[boneName];
                    }

                    // トランスフォーム情報
                    newP.TranslationA = transA;
                    newP.RotationA = rotA;
                    newP.TranslationB = transB;
                    newP.RotationB = rotB;

                    newPs.Add(newP);
                }

                return newPs.ToArray();
            }




            /// <summary>
            /// ボーンインデックス情報を更新する
            /// </summary>
            /// <param name="ps"></param>
            public static void UpdateBoneIndex(PmxEditor.PmxS pmx, PSliderBoneData[] ps)
            {
                // いちいち検索しないようにボーンのハッシュを作っとく
                var lvBoneDic = new Dictionary<string, int>(pmx.BoneList.Count);
                // Builds a name-to-index table from the model, skipping empty names and keeping
                // the first of any duplicates. Each record's BoneIndex is then set from it, or to
                // -1 for names the model lacks. Record order and the other fields are left alone.
                for (int i = 0; i < pmx.BoneList.Count; i++)
                {
                    var name = pmx.BoneList[i].Name;
                    if (!string.IsNullOrEmpty(name) && !lvBoneDic.ContainsKey(name))
                    {
                        lvBoneDic.Add(name, i);
                    }
                }

                // データを検索して入れる
                for (int i = 0; i < ps.Length; i++)
                {
                    var p = ps[i];
                    if (lvBoneDic.ContainsKey(p.BoneName))
                    {
                        p.BoneIndex = lvBoneDic[p.BoneName];
                    }
                    else
                    {
                        p.BoneIndex = -1;
                    }
                }
            }

            /// <summary>
            /// データから、Vpdポーズを更新する
            /// </summary>
            /// <param name="ps"></param>
            /// <param name="poseA"></param>
            /// <param name="poseB"></param>
            public static void UpdatePose(PSliderBoneData[] ps, ref Vpd poseA, ref Vpd poseB)
            {
                // Clears only the bone lists of both poses and adds one entry per record. Model
                // names and morph lists are untouched.
                poseA.PoseList.Clear();
                poseB.PoseList.Clear();
                for (int i = 0; i < ps.Length; i++)
                {
                    var p = ps[i];
                    poseA.PoseList.Add(new Vpd.PoseData(p.BoneName, p.RotationA, p.TranslationA));
                    poseB.PoseList.Add(new Vpd.PoseData(p.BoneName, p.RotationB, p.TranslationB));
                }
            }

            /// <summary>
            /// スライダーデータをテキストに変換する
            /// </summary>
            /// <param name="ps"></param>
            /// <returns></returns>
            public static string ToText(PSliderBoneData[] ps)
            {
                // Each record takes two lines: the name in double quotes, then 14 comma-separated
                // numbers. They are translation A and B as x, y, z each, then rotation A and B as
                // x, y, z, w each.
                var txt = new StringBuilder();

                for (int i = 0; i < ps.Length; i++)
                {
                    var p = ps[i];
                    txt.AppendLine("\"" + p.BoneName + "\"");
                    // Numbers are written with the invariant culture, and FromLines parses with
                    // the invariant culture too, so the field count does not depend on the culture.
                    txt.AppendLine(
                          p.TranslationA.X.ToString(CultureInfo.InvariantCulture) + "," + p.TranslationA.Y.ToString(CultureInfo.InvariantCulture) + "," + p.TranslationA.Z.ToString(CultureInfo.InvariantCulture) + ","
                        + p.TranslationB.X.ToString(CultureInfo.InvariantCulture) + "," + p.TranslationB.Y.ToString(CultureInfo.InvariantCulture) + "," + p.TranslationB.Z.ToString(CultureInfo.InvariantCulture) + ","
                        + p.RotationA.X.ToString(CultureInfo.InvariantCulture) + "," + p.RotationA.Y.ToString(CultureInfo.InvariantCulture) + "," + p.RotationA.Z.ToString(CultureInfo.InvariantCulture) + "," + p.RotationA.W.ToString(CultureInfo.InvariantCulture) + ","
                        + p.RotationB.X.ToString(CultureInfo.InvariantCulture) + "," + p.RotationB.Y.ToString(CultureInfo.InvariantCulture) + "," + p.RotationB.Z.ToString(CultureInfo.InvariantCulture) + "," + p.RotationB.W.ToString(CultureInfo.InvariantCulture)
                        );
                }

                return txt.ToString();
            }

            /// <summary>
            /// スライダーデータのリストをテキストファイルから作成する
            /// </summary>
            /// <param name="lines"></param>
            /// <returns></returns>
            public static PSliderBoneData[] FromLines(string[] lines, int st)
            {
                List<PSliderBoneData> ps = new List<PSliderBoneData>();
                // Reads records as line pairs from index st, a name line followed by a value line.
                // Blank name lines are skipped, and a name with no line after it ends the scan.
                for (int i = st; i < lines.Length; i += 2)
                {
                    if (string.IsNullOrEmpty(lines[i]))
                    {
                        continue;
                    }
                    if (i + 1 >= lines.Length)
                    {
                        break;
                    }

                    // The first and last characters of the trimmed name line are dropped as the
                    // quotes. A line shorter than two characters makes Substring throw, which
                    // FromFile turns into a false result.
                    string boneName = lines[i].Trim();
                    boneName=boneName.Substring(1);
                    boneName=boneName.Substring(0, boneName.Length - 1);
                    PSliderBoneData p = new PSliderBoneData();
                    p.BoneName = boneName;

                    var values = lines[i + 1].Trim().Split(new[] { ',' });
                    // Only value lines with exactly 14 fields make a record. In a version 2 file
                    // this separates the two kinds: morph value lines have 2 fields, so the bone
                    // reader passes over them, and the morph reader passes over bone lines.
                    if (values==null || values.Length != 3 * 2 + 4 * 2)
                    {
                        continue;
                    }

                    try
                    {
                        int st2 = 0;
                        // A field that fails to parse is set to 0 by TryParse rather than
                        // throwing, and the record is still added.
                        float.TryParse(values[st2++], NumberStyles.Float, CultureInfo.InvariantCulture, out p.TranslationA.X);
                        float.TryParse(values[st2++], NumberStyles.Float, CultureInfo.InvariantCulture, out p.TranslationA.Y);
                        float.TryParse(values[st2++], NumberStyles.Float, CultureInfo.InvariantCulture, out p.TranslationA.Z);
                        float.TryParse(values[st2++], NumberStyles.Float, CultureInfo.InvariantCulture, out p.TranslationB.X);
                        float.TryParse(values[st2++], NumberStyles.Float, CultureInfo.InvariantCulture, out p.TranslationB.Y);
                        float.TryParse(values[st2++], NumberStyles.Float, CultureInfo.InvariantCulture, out p.TranslationB.Z);
                        float.TryParse(values[st2++], NumberStyles.Float, CultureInfo.InvariantCulture, out p.RotationA.X);
                        float.TryParse(values[st2++], NumberStyles.Float, CultureInfo.InvariantCulture, out p.RotationA.Y);
                        float.TryParse(values[st2++], NumberStyles.Float, CultureInfo.InvariantCulture, out p.RotationA.Z);
                        float.TryParse(values[st2++], NumberStyles.Float, CultureInfo.InvariantCulture, out p.RotationA.W);
                        float.TryParse(values[st2++], NumberStyles.Float, CultureInfo.InvariantCulture, out p.RotationB.X);
                        float.TryParse(values[st2++], NumberStyles.Float, CultureInfo.InvariantCulture, out p.RotationB.Y);
                        float.TryParse(values[st2++], NumberStyles.Float, CultureInfo.InvariantCulture, out p.RotationB.Z);
                        float.TryParse(values[st2++], NumberStyles.Float, CultureInfo.InvariantCulture, out p.RotationB.W);
                    }
                    catch { }
                    ps.Add(p);

                }
                return ps.ToArray();
            }
        }

        /// <summary>
        /// Poseスライダ用のデータ
        /// </summary>
        public class PSliderMorphData
        {
            /// <summary>
            /// The morph's position in the current model, or -1 when the model lacks it.
            /// MorphValueA and MorphValueB are the weights at the two ends.
            /// </summary>
            public int MorphIndex { get; set; }
            public string MorphName { get; set; }
            public float Value { get; set; }
            public float MorphValueA;
            public float MorphValueB;

            public PSliderMorphData()
            {
                this.MorphIndex = -1;
                this.MorphName = null;
                this.Value = 0.0f;
                this.MorphValueA = 0;
                this.MorphValueB = 0;
            }

            public float GetMorphValue()
            {
                // For example, A = 0.2, B = 1.0 and Value 0.5 give 0.5 × 0.2 + 0.5 × 1.0 = 0.6.
                return (1- Value)*MorphValueA + Value*MorphValueB;
            }

            /// <summary>
            /// Vpdポーズデータから、PSliderMorphDataリストを作る
            /// </summary>
            /// <param name="vpdA"></param>
            /// <param name="vpdB"></param>
            /// <returns></returns>
            public static PSliderMorphData[] CreateFromVpd(PmxEditor.PmxS pmx, Vpd vpdA, Vpd vpdB)
            {
                // Matches the bone version: names present in both poses, first entry per name, in
                // pose B's order, keeping only morphs whose weights differ.
                var posADic = new Dictionary<string, int>(vpdA.MorphList.Count);
                for (int i = 0; i < vpdA.MorphList.Count; i++)
                {
                    var name = vpdA.MorphList[i].MorphName;
                    if (!string.IsNullOrEmpty(name) && !posADic.ContainsKey(name))
                    {
                        posADic.Add(name, i);
                    }
                }
                var posBDic = new Dictionary<string, int>(vpdB.MorphList.Count);
                var comList = new List<string>();
                for (int i = 0; i < vpdB.MorphList.Count; i++)
                {
                    var name = vpdB.MorphList[i].MorphName;
                    if (!string.IsNullOrEmpty(name) && !posBDic.ContainsKey(name))
                    {
                        posBDic.Add(name, i);
                        if (posADic.ContainsKey(name))
                        {
                            comList.Add(name);
                        }
                    }
                }

                // どちらにもあるポーズ情報の取り出したもの
                int count = comList.Count;
                if (count <= 0)
                {
                    return new PSliderMorphData[0];
                }

                // いちいち検索しないようにのハッシュを作っとく
                var lvMorphDic = CP.ListToTable(pmx.MorphList, ix => pmx.MorphList[ix].Name);


                var newPs = new List<PSliderMorphData>(count); ;
                for (int i = 0; i < count; i++)
                {
                    var morphName = comList[i];
                    float valueA = vpdA.MorphList[posADic[morphName]].Value;
                    float valueB = vpdB.MorphList[posBDic[morphName]].Value;
                    if (valueA == valueB)
                    {
                        continue;
                    }

                    var newP = new PSliderMorphData();
                    newP.MorphName = morphName;     // モーフ名

                    // インデックス取得（いなかったら -1 になる）
                    if (lvMorphDic.ContainsKey(morphName))
                    {
                        // Lookup by morph name. A name absent from the model leaves MorphIndex at
                        // -1.
                        newP.MorphIndex = lvMorphDic[morphName];
                    }

                    newP.MorphValueA = valueA;
                    newP.MorphValueB = valueB;

                    newPs.Add(newP);
                }

                return newPs.ToArray();
            }




            /// <summary>
            /// モーフインデックス情報を更新する
            /// </summary>
            /// <param name="ps"></param>
            public static void UpdateMorphIndex(PmxEditor.PmxS pmx, PSliderMorphData[] ps)
            {
                // いちいち検索しないようにモーフのハッシュを作っとく
                var lvMorphDic = CP.ListToTable(pmx.MorphList, ix => pmx.MorphList[ix].Name);

                // データを検索して入れる
                for (int i = 0; i < ps.Length; i++)
                {
                    // Every record is resolved again against the current model, and absent names
                    // get -1.
                    var p = ps[i];
                    if (lvMorphDic.ContainsKey(p.MorphName))
                    {
                        p.MorphIndex = lvMorphDic[p.MorphName];
                    }
                    else
                    {
                        p.MorphIndex = -1;
                    }
                }
            }

            /// <summary>
            /// データから、Vpdポーズを更新する
            /// </summary>
            /// <param name="ps"></param>
            /// <param name="poseA"></param>
            /// <param name="poseB"></param>
            public static void UpdatePose(PSliderMorphData[] ps, ref Vpd poseA, ref Vpd poseB)
            {
                // Clears only the morph lists of both poses and adds one entry per record.
                poseA.MorphList.Clear();
                poseB.MorphList.Clear();
                for (int i = 0; i < ps.Length; i++)
                {
                    var p = ps[i];
                    poseA.MorphList.Add(new Vpd.MorphData(p.MorphName, p.MorphValueA));
                    poseB.MorphList.Add(new Vpd.MorphData(p.MorphName, p.MorphValueB));
                }
            }

            /// <summary>
            /// スライダーデータをテキストに変換する
            /// </summary>
            /// <param name="ps"></param>
            /// <returns></returns>
            public static string ToText(PSliderMorphData[] ps)
            {
                var txt = new StringBuilder();

                for (int i = 0; i < ps.Length; i++)
                {
                    var p = ps[i];
                    // Each morph record is two lines: the quoted name, then weight A and weight B
                    // separated by a comma.
                    txt.AppendLine("\"" + p.MorphName + "\"");
                    txt.AppendLine(
                          p.MorphValueA.ToString(CultureInfo.InvariantCulture) + "," + p.MorphValueB.ToString(CultureInfo.InvariantCulture)
                        );
                }

                return txt.ToString();
            }

            /// <summary>
            /// スライダーデータのリストをテキストファイルから作成する
            /// </summary>
            /// <param name="lines"></param>
            /// <returns></returns>
            public static PSliderMorphData[] FromLines(string[] lines, int st)
            {
                // Same pair scan as the bone reader, keeping only value lines with exactly 2
                // fields. Weights that fail to parse become 0.
                List<PSliderMorphData> ps = new List<PSliderMorphData>();
                for (int i = st; i < lines.Length; i += 2)
                {
                    if (string.IsNullOrEmpty(lines[i]))
                    {
                        continue;
                    }
                    if (i + 1 >= lines.Length)
                    {
                        break;
                    }

                    string morphName = lines[i].Trim();
                    morphName = morphName.Substring(1);
                    morphName = morphName.Substring(0, morphName.Length - 1);
                    PSliderMorphData p = new PSliderMorphData();
                    p.MorphName = morphName;

                    var values = lines[i + 1].Trim().Split(new[] { ',' });
                    if (values == null || values.Length != 2)
                    {
                        continue;
                    }

                    try
                    {
                        int st2 = 0;
                        float.TryParse(values[st2++], NumberStyles.Float, CultureInfo.InvariantCulture, out p.MorphValueA);
                        float.TryParse(values[st2++], NumberStyles.Float, CultureInfo.InvariantCulture, out p.MorphValueB);
                    }
                    catch { }
                    ps.Add(p);

                }
                return ps.ToArray();
            }
        }

        /// <summary>
        /// ファイル形式定義クラス
        /// </summary>
        public static class PSliderData
        {
            /// <summary>
            /// Version 1 files hold bone records only. Version 2 files hold bone records followed
            /// by morph records.
            /// </summary>
            public const string SPDFileHeader = "[SPD]";                // スライダーデータのシグネチャ
            public const string SPDFileHeader_V2 = "[SPD2]";                // スライダーデータのシグネチャ
            /// <summary>
            /// Dropped file extensions are compared to this with exact string equality.
            /// </summary>
            public const string SPDFileExt = ".spd";  // スライダーデータの拡張子（シグネチャと合わせないといけない）
            public const string SPDFileFilter = "スライダ変形ファイル (*.spd)|*.spd|すべてのファイル (*.*)|*.*";                // スライダーデータのファイルフィルタ

            /// <summary>
            /// ポーズスライダ設定をファイルに保存する
            /// </summary>
            /// <param name="path"></param>
            /// <param name="ps"></param>
            /// <param name="ms"></param>
            /// <returns></returns>
            public static bool ToFile(string path, PSliderBoneData[] ps, PSliderMorphData[] ms)
            {
                // 姿勢割合情報を作る
                string txtBone = PSliderBoneData.ToText(ps);
                // Returns false without writing when there are no bone records, so morph records
                // alone never produce a file.
                string txtMorph = PSliderMorphData.ToText(ms);

                if(string.IsNullOrEmpty(txtBone))
                {
                    return false;
                }

                // 表示設定データファイル
                var txtStr = SPDFileHeader_V2 + Environment.NewLine + txtBone + txtMorph;

                // The whole text is written at once, replacing any existing file at the path.
                File.WriteAllText(path, txtStr);

                return true;
            }

            /// <summary>
            /// ポーズスライダファイルから変形情報を読み込んで返す。
            /// </summary>
            /// <param name="path"></param>
            /// <param name="ps"></param>
            /// <param name="ms"></param>
            /// <returns></returns>
            public static bool FromFile(string path, out PSliderBoneData[] ps, out PSliderMorphData[] ms)
            {
                // Both outputs start null. A version 1 file leaves ms null, and callers must check
                // the result before using either output.
                ps = null;
                ms = null;
                try
                {
                    if (!File.Exists(path))
                    {
                        return false;
                    }

                    // ファイルを読み込む
                    var lines = File.ReadAllLines(path);
                    // An empty file fails.
                    if (lines.Length <= 0)
                    {
                        return false;
                    }

                    // シグネチャを確認
                    if (lines[0].Trim() == SPDFileHeader)
                    {
                        ps = PSliderBoneData.FromLines(lines, 1);
                    }
                    else if (lines[0].Trim() == SPDFileHeader_V2)
                    {
                        // Both readers scan every line after the header, and the field count of
                        // each value line decides which reader keeps it.
                        ps = PSliderBoneData.FromLines(lines, 1);
                        ms = PSliderMorphData.FromLines(lines, 1);
                    }
                    else
                    {
                        return false;
                    }

                }
                catch (Exception) { return false; }
                // Returns false when reading throws, so the caller reports the failure.
                return true;
            }
        }
    }
}
