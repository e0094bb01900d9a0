/*
 * Shows a model's bones and morphs in list boxes and lets the user pose the selected bone by
 * dragging colored axis labels, or set the selected morph's value with a track bar. Each edit is
 * passed to the shared TransDraw object, which applies the transform, redraws and records undo
 * entries through its TransUndoManager. A drag runs in three steps: Event_LabelDown records the
 * selected bone and the label's type and axis, Event_LabelDrag applies small moves or rotations
 * for each mouse step, and Event_LabelUp records one undo entry for the whole drag. The m_initFlag
 * field is raised while the form changes selections or slider values itself, so the handlers skip
 * their side effects. CtrlPanelState opens or closes the right-hand panel by resizing the form
 * while rendering is paused.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PmxViewForm
{
    internal partial class TransformView : Form, PEPlugin.View.IPETransformViewConnector, PEPlugin.View.IPESizableWindowConnector, PEPlugin.View.IPEBaseWindowConnector, PEPlugin.View.IPXBodyJointVisibleChange
    {
        /// <summary>
        /// Used as the minimum width of splitContainer1.Panel2 when the side panel is opened again.
        /// </summary>
        private int Panel2_Width;
        /// <summary>
        /// Width of the side panel, saved when the panel is closed and added back to the form width
        /// when it is opened.
        /// </summary>
        private int m_panel2Width;

        /// <summary>
        /// Wraps trkMorphValue. Its callback, set in InitializeOpCtrl, records a morph undo entry
        /// when the user changes the slider.
        /// </summary>
        private TrackBarUpdater m_morphUpdater;

        private bool m_eventFlag;
        private bool[] m_chkState;
        private Dictionary<TreeNode, NodeSelector.NodeItem> m_nodeTable;
        private Dictionary<TreeNode, int> m_nodeToBoneTable;
        /// <summary>
        /// Maps a bone index to its node in tvNode. lstBone_SelectedIndexChanged uses it to keep
        /// the node tree in step with the bone list. Bones without an entry leave the tree
        /// selection unchanged.
        /// </summary>
        private Dictionary<int, TreeNode> m_bxToNodeTable;
        /// <summary>
        /// Maps a bone index to its node in tvBoneTree. It is used the same way as m_bxToNodeTable,
        /// but for the bone hierarchy tree.
        /// </summary>
        private Dictionary<int, TreeNode> m_bxToTreeNodeTable;
        private Dictionary<string, int> m_exNodeStoreTable;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ImageList m_imagList;
        private SDXLib.SingleBufferedPictureBox pict1;
        private System.Windows.Forms.ExtMenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_File;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Edit;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Update;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SaveModel;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SaveModelAs;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_View;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Config;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraRotateOrg;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraRotateOrg_Init;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraRotateOrg_Vertex;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraRotateOrg_Bone;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_PoseCopy;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_PosePaste;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Vpd;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Vpd_Save;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Vpd_Load;


        private CameraCtrl cmCtrl;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SetupCurrentPose;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_PushArchive;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_PushArchiveAs;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;

        private PmxEditor.ViewToolCtrl vtCtrl;

        private System.Windows.Forms.ToolStripMenuItem MenuItem_Bone_Selecting;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;

        private System.Windows.Forms.ExtToolStrip tsOperate;
        private System.Windows.Forms.ToolStripLabel tbTitle1_Select;
        private System.Windows.Forms.ToolStripButton tbObj1_Vertex;
        private System.Windows.Forms.ToolStripButton tbObj2_Face;
        private System.Windows.Forms.ToolStripButton tbObj3_Bone;
        private System.Windows.Forms.ToolStripButton tbObj4_Body;
        private System.Windows.Forms.ToolStripButton tbObj5_Joint;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel tbTitle2_Region;
        private System.Windows.Forms.ToolStripButton tbRegion0_Point;
        private System.Windows.Forms.ToolStripButton tbRegion1_Box;
        private System.Windows.Forms.ToolStripButton tbRegion2_Arc;
        private System.Windows.Forms.ToolStripButton tbRegion3_Face;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

        private System.Windows.Forms.ToolStripMenuItem MenuItem_OptionVisible;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripButton tbOpC1_Handle;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_UpdateSelect;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripLabel tbTitle3_Operate;
        private System.Windows.Forms.ToolStripButton tbOp2_Send;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Send;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_TopMost;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Slider;
        private System.Windows.Forms.ToolStripButton tbOp3_PoseSlider;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_MorphSlider;
        private System.Windows.Forms.ToolStripButton tbOp4_MorphSlider;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_AddBoneMorph;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem14;

        private System.Windows.Forms.ToolStripMenuItem MenuItem_BoneMorphToNormal;

        private System.Windows.Forms.ToolStripMenuItem MenuItem_EnableHandleCenter;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;

        private System.Windows.Forms.ToolStripMenuItem MenuItem_Undo;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Redo;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem15;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Vpd_ExtSave;

        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem16;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_VertexShow;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem17;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_ShowAnchor;

        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem18;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Mode;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_RealtimeMode;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem19;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_FPS;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_FPS_30;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_FPS_60;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem20;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Physics;

        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem21;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_FPS_Visible;

        private System.Windows.Forms.ToolStripMenuItem MenuItem_PhysicsSetting;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem22;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_AutoPhysics;

        private System.Windows.Forms.ToolStripButton tbRealtime;
        private System.Windows.Forms.ToolStripButton tbPhysics;

        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem23;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_MotionPlay;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_VmdList;
        private System.Windows.Forms.ToolStripButton tbMotion;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_MotionFrameInit;

        private System.Windows.Forms.ToolStripMenuItem MenuItem_ExcludeMotion;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem24;

        //--------------- TransformView


        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ExtMenuStrip extMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Init;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_InitializePose;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_InitializeMorph;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Initialize;
        private System.Windows.Forms.ExtToolStrip tsTransCtrl;
        private System.Windows.Forms.ToolStripButton tbUndo;
        private System.Windows.Forms.ToolStripButton tbRedo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton tbReset;
        private System.Windows.Forms.ToolStripButton tbResetBone;
        private System.Windows.Forms.ToolStripButton tbResetMorph;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripButton tbMirrorPose;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox grpRotate;
        /// <summary>
        /// The six DragLabel controls share the same down, drag and up handlers. GetLabelType tells
        /// them apart by comparing the sender's parent label with these fields.
        /// </summary>
        private DragLabel dlRotateX;
        private DragLabel dlRotateZ;
        private DragLabel dlRotateY;
        private System.Windows.Forms.GroupBox grpMove;
        private DragLabel dlMoveZ;
        private DragLabel dlMoveX;
        private DragLabel dlMoveY;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button btnIMove;
        private System.Windows.Forms.Button btnIRotate;
        private System.Windows.Forms.TextBox txtIMoveZ;
        private System.Windows.Forms.TextBox txtIRotateZ;
        private System.Windows.Forms.TextBox txtIMoveY;
        private System.Windows.Forms.TextBox txtIRotateY;
        private System.Windows.Forms.TextBox txtIMoveX;
        private System.Windows.Forms.TextBox txtIRotateX;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button btnScaleXCopy;
        private System.Windows.Forms.CheckBox chkScaleOffset;
        private System.Windows.Forms.Button btnIScale;
        private System.Windows.Forms.TextBox txtIScaleZ;
        private System.Windows.Forms.TextBox txtIScaleY;
        private System.Windows.Forms.TextBox txtIScaleX;
        private System.Windows.Forms.Button btnUnlock;
        private System.Windows.Forms.Button btnResetBone;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.ListBox lstMorph;
        private System.Windows.Forms.GroupBox grpMorph;
        private System.Windows.Forms.Button btnMorphValue_1;
        private System.Windows.Forms.Button btnMorphValue_05;
        private System.Windows.Forms.Button btnMorphValue_0;
        private System.Windows.Forms.TextBox txtMorphValue;
        /// <summary>
        /// The slider holds the morph rate times 100, so a rate of 0.50 is shown as 50 (see
        /// lstMorph_SelectedIndexChanged).
        /// </summary>
        private System.Windows.Forms.TrackBar trkMorphValue;
        private System.Windows.Forms.Button btnCtrlPanel;

        private System.Windows.Forms.ToolStripMenuItem MenuItem_NodeBone;

        private System.Windows.Forms.ToolStripMenuItem MenuItem_Node_Update;
        
        /// <summary>
        /// 自動更新
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem MenuItem_AutoUpdate;

        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Unreg;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Expand;
        private System.Windows.Forms.TabControl tabBoneNode;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.ListBox lstBone;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TreeView tvNode;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TreeView tvBoneTree;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.CheckedListBox clIK;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ContextMenuStrip cmenuIK;
        private System.Windows.Forms.ToolStripMenuItem CMenuItem_IKOn;
        private System.Windows.Forms.ToolStripMenuItem CMenuItem_IKOff;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SendSelect;
        private System.Windows.Forms.Button btnSetMotionMorph;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_NonResetIKLink;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_PhysicsIKSlip;
        private System.Windows.Forms.ToolStripLabel tbTitle4_Mode;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_StepFrame;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem25;
        private System.Windows.Forms.ToolStripButton tbRegion4_Phi;
        private System.Windows.Forms.ToolStripButton tbRegion5_Free;

        //---------------

        private bool m_sendVisible = false;

        private bool m_sliderVisible = false;

        private bool m_mSliderVisible = false;

        private PhysicsSetting m_physicsSetting;

        private bool m_updateFlag = true;

        private bool m_initPmxFlag = false;

        private VmdListView m_vmdList;

        /// <summary>
        /// Raised while the form sets list or slider values in code, so that
        /// lstBone_SelectedIndexChanged and the morph slider callback return early and do not
        /// re-select objects or record undo entries.
        /// </summary>
        private bool m_initFlag = false;

        private ToolTip m_tip;

        private PmxEditor.DragEventManager m_morphDrag;

        private FormWindowState m_preState = FormWindowState.Normal;

        private bool m_updateCancel = false;

        private DragEventHandler m_onDragFiles;

        /// <summary>
        /// Reports or switches whether the right-hand panel is shown. Setting the value it already
        /// has does nothing. Each switch resizes the form and moves the splitter by the saved panel
        /// width.
        /// </summary>
        public bool CtrlPanelState
        {
            get
            {
                return this.m_ctrlPanelState;
            }
            set
            {
                //現在値と同じ場合は何もしない
                if(value == m_ctrlPanelState) { return; }

                //処理を停止
                bool current = TransDraw.Manager.EnableRender;
                // The finally block restores the render flag even if a size assignment throws, so
                // the view is never left with rendering off.
                try
                {
                    //処理を停止
                    TransDraw.Manager.EnableRender = false;

                    // 状態を拡張
                    if (value)
                    {
                        // Raise the minimum size back to the normal panel width before widening,
                        // because while closed it was held at 1.
                        this.splitContainer1.Panel2MinSize = Panel2_Width;
                        
                        //フォームの幅を拡大
                        this.Width += m_panel2Width;

                        //スプリッタの位置を拡大した分だけずらして固定を解除
                        this.splitContainer1.SplitterDistance = this.Width - m_panel2Width;
                        // While closed, the splitter is fixed so the user cannot drag the hidden
                        // panel back out. Here it is released.
                        this.splitContainer1.IsSplitterFixed = false;
                        this.btnCtrlPanel.Text = "<<";
                    }
                    else
                    {
                        //縮小中は最小幅を1ピクセルにして実質0ピクセルにして無表示の状態でもサイズを1ピクセルだけ保持する
                        this.splitContainer1.Panel2MinSize = 1;
                        
                        //現在の幅を0にする前に保持しておく
                        this.m_panel2Width = this.Width - splitContainer1.SplitterDistance;

                        //最大座標までスプリッタの位置を移動させて額縁の部分で見えない様にする 
                        this.splitContainer1.SplitterDistance = this.Width;

                        //固定化
                        this.splitContainer1.IsSplitterFixed = true;
                        
                        //フォームの幅を保持分だけ縮小
                        this.Width = this.Width - this.m_panel2Width;
                        // The button text shows which way the next click will move the panel: ">>"
                        // opens it, "<<" closes it.
                        this.btnCtrlPanel.Text = ">>";
                    }

                    //値の保存
                    m_ctrlPanelState = value;
                }
                finally
                {
                    //処理を再開
                    TransDraw.Manager.EnableRender = current;
                    // Only redraw when rendering was on before. If a caller had already paused
                    // rendering, the pause is kept and no draw is forced.
                    if(current == true)
                    {
                        //再描画
                        TransDraw.UpdateDraw();
                    }
                }
            }
        }

        /// <summary>
        /// The bone list index is the same as the index in TransDraw.Pmx.BoneList, because
        /// InitializeObjectList adds one item per bone in order. The setter swallows any exception,
        /// such as an index out of range, and then leaves the selection unchanged.
        /// </summary>
        public int BoneIndex
        {
            get
            {
                return this.lstBone.SelectedIndex;
            }
            set
            {
                try
                {
                    // Assigning a different index raises lstBone_SelectedIndexChanged, which
                    // selects the bone in the view and updates the controls.
                    this.lstBone.SelectedIndex = value;
                }
                catch (Exception){}
            }
        }

        /// <summary>
        /// Same index as TransDraw.Pmx.MorphList and TransDraw.MorphRate. Unlike BoneIndex, the
        /// setter has no catch, so an out-of-range value throws to the caller.
        /// </summary>
        public int MorphIndex
        {
            get
            {
                return this.lstMorph.SelectedIndex;
            }
            set
            {
                this.lstMorph.SelectedIndex = value;
            }
        }


       //--------------- バックアップ

        /// <summary>
        /// ビュー上の骨番号をバックアップ
        /// </summary>
        public int BackupBoneIndex
        {
            get;
            private set;
        }

        /// <summary>
        /// ビュー上のモーフ番号をバックアップ
        /// </summary>
        public int BackupMorphIndex
        {
            get;
            private set;
        }

        /// <summary>
        /// 骨とモーフの番号を保持
        /// </summary>
        public void BackupIndex()
        {
            // Both values are read through the properties, so each is -1 when nothing is selected.
            this.BackupBoneIndex = this.BoneIndex;
            this.BackupMorphIndex = this.MorphIndex;
        }

        /// <summary>
        /// バックアップから復元
        /// </summary>
        public void RestoreIndex()
        {
            // Restoring goes through the properties, so the selection handlers run again. A bone
            // index that no longer fits is ignored. A morph index that no longer fits throws, for
            // example after a reload with fewer morphs.
            this.BoneIndex = this.BackupBoneIndex;
            this.MorphIndex = this.BackupMorphIndex;
        }


        //--------------- 初期化
        private void SetDefaultLabel(DragLabel dl, DragLabelAxis axis)
        {
            // Black is kept for any axis value other than X, Y or Z. The three axes get red, green
            // and blue, which also become the background colour while the label is selected.
            System.Drawing.Color iColor = System.Drawing.Color.Black;

            switch (axis)
            {
                case DragLabelAxis.X:
                    iColor = System.Drawing.Color.Red;
                    break;
                case DragLabelAxis.Y:
                    iColor = System.Drawing.Color.Green;
                    break;
                case DragLabelAxis.Z:
                    iColor = System.Drawing.Color.Blue;
                    break;
            }
            dl.ForeColor = iColor;

            // Keeps the label's font family and only changes it to 9.5 point bold.
            System.Drawing.Font iFont = new System.Drawing.Font(dl.Font.FontFamily, 9.5f, System.Drawing.FontStyle.Bold);
            dl.Font = iFont;

            dl.SelectForeColor = System.Drawing.Color.White;
            dl.SelectBackColor = iColor;
        }

        /// <summary>
        /// Connects the six drag labels to the shared drag handlers. It then pairs each apply
        /// button with its X, Y and Z text boxes in ValueCopyContextMenuS, so the button gets a
        /// context menu for copying those three values.
        /// </summary>
        private void InitializeCtrlEvent()
        {

            this.SetEvent_DragLabel(dlMoveX);
            this.SetEvent_DragLabel(dlMoveY);
            this.SetEvent_DragLabel(dlMoveZ);
            this.SetEvent_DragLabel(dlRotateX);
            this.SetEvent_DragLabel(dlRotateY);
            this.SetEvent_DragLabel(dlRotateZ);

            PmxEditor.ValueCopyContextMenuS.AddCtrlTable(this.btnIRotate, new TextBox[] { this.txtIRotateX, this.txtIRotateY, this.txtIRotateZ });
            PmxEditor.ValueCopyContextMenuS.RegisterContextMenu(this.btnIRotate);
            PmxEditor.ValueCopyContextMenuS.AddCtrlTable(this.btnIMove, new TextBox[] { this.txtIMoveX, this.txtIMoveY, this.txtIMoveZ });
            PmxEditor.ValueCopyContextMenuS.RegisterContextMenu(this.btnIMove);
            PmxEditor.ValueCopyContextMenuS.AddCtrlTable(this.btnIScale, new TextBox[] { this.txtIScaleX, this.txtIScaleY, this.txtIScaleZ });
            PmxEditor.ValueCopyContextMenuS.RegisterContextMenu(this.btnIScale);
        }

        private void SetEvent_DragLabel(DragLabel dl)
        {
            // All three events go to the same form methods for every label. The label is found
            // from the sender's Parent in Event_LabelDown.
            dl.EventManager.Event_Down += new EventHandler<PmxEditor.DragEventManager.DragEventArgs>(this.Event_LabelDown);
            dl.EventManager.Event_Drag += new EventHandler<PmxEditor.DragEventManager.DragEventArgs>(this.Event_LabelDrag);
            dl.EventManager.Event_Up += new EventHandler<PmxEditor.DragEventManager.DragEventArgs>(this.Event_LabelUp);
        }

        /// <summary>
        /// スライダの設定する
        /// </summary>
        public void InitializeOpCtrl()
        {
            
            // The callback records an undo entry for the selected morph. It does nothing while
            // m_initFlag is set, so values the form writes in lstMorph_SelectedIndexChanged or
            // after an undo are not recorded again. With no morph selected (index -1) nothing is
            // recorded, and any exception is swallowed.
            m_morphUpdater = new TrackBarUpdater(this.trkMorphValue, (sender, e) =>
            {
                try
                {
                    if(m_initFlag){return;}
                    int morphIndex = this.lstMorph.SelectedIndex;
                    if (morphIndex < 0) { return; }
                    TransDraw.TransUndoManager.SetUndo_Morph(morphIndex);
                }
                catch (Exception) { }

            });

            // Undo and redo share one handler, because both can change a morph value that the
            // slider must then show again.
            TransDraw.TransUndoManager.AfterUndo += Event_AfterUndoRedo;
            TransDraw.TransUndoManager.AfterRedo += Event_AfterUndoRedo;
            TransDraw.TransUndoManager.UndoCountChanged += (sender, e) =>
            {
                try
                {
                    // The menu item is enabled only when the undo count is not zero, and the
                    // toolbar button copies its state, so both always agree.
                    this.MenuItem_Undo.Enabled = (TransDraw.TransUndoManager.UndoCount != 0);
                    this.tbUndo.Enabled = this.MenuItem_Undo.Enabled;
                }
                catch(Exception){}
            };

            TransDraw.TransUndoManager.RedoCountChanged += (sender, e) =>
            {
                try
                {
                    // The same rule for redo: enabled only when there is something to redo, and
                    // the toolbar button follows the menu item.
                    this.MenuItem_Redo.Enabled = (TransDraw.TransUndoManager.RedoCount != 0);
                    this.tbRedo.Enabled = this.MenuItem_Redo.Enabled;
                }
                catch (Exception) { }
            };
        }

        /// <summary>
        /// After an undo or redo that may have changed morph values, it re-selects the current
        /// morph so the slider and text box reload from TransDraw.MorphRate. If the undo item is
        /// not a TransformUndoManager.UndoItem, the cast gives null and the outer catch swallows
        /// the error, so nothing is refreshed.
        /// </summary>
        private void Event_AfterUndoRedo(object sender, CommonLib.Manager.UndoManager<TransformUndoManager.TransUndoBuffer>.UndoEventArgs e)
        {
            try
            {
                TransformUndoManager.UndoItem iUndoItem = e.Undo.Item as TransformUndoManager.UndoItem;

                //モーフの値が変更系なら反映させる
                if (iUndoItem.ItemType == TransformUndoManager.UndoItemType.Changed
                 || iUndoItem.ItemType == TransformUndoManager.UndoItemType.ChangedMorphs
                 || iUndoItem.ItemType == TransformUndoManager.UndoItemType.Morph
                 || iUndoItem.ItemType == TransformUndoManager.UndoItemType.MorphReset
                 || (int)iUndoItem.ItemType == 0)
                {
                    try
                    {
                        // m_initFlag is raised before the re-select and cleared in finally. This
                        // also happens if reading or setting the index throws.
                        this.m_initFlag = true;
                        int index = this.lstMorph.SelectedIndex;
                        // Setting the same index again would not raise SelectedIndexChanged, so
                        // the list first goes to -1 and then back. This forces
                        // lstMorph_SelectedIndexChanged to run with the current index. If nothing
                        // was selected, both steps leave it at -1.
                        this.lstMorph.SelectedIndex = -1;
                        this.lstMorph.SelectedIndex = index;
                    }
                    finally
                    {
                        this.m_initFlag = false;
                    }
                }

            }
            catch (Exception) { }
        }

        /// <summary>
        /// 現在のモデルから骨とモーフの情報を取得する
        /// </summary>
        public void InitializeObjectList()
        {
            // Rebuilds both lists from the model in TransDraw.Pmx. Call it after a model is loaded
            // or changed, so list positions match bone and morph indices again.
            PmxEditor.PmxS iPmx = TransDraw.Pmx;
            int count;

            //骨情報の初期化
            count = iPmx.BoneList.Count;
            // The list is cleared first, then filled inside BeginUpdate/EndUpdate so it is not
            // redrawn once per item.
            this.lstBone.Items.Clear();
            this.lstBone.BeginUpdate();
            for (int i = 0; i < count; i++)
            {
                PmxLib.PmxBone iBone = iPmx.BoneList[i];
                // Each item reads "index : name", for example "3 : " plus the name of BoneList[3].
                // The item position is always the same as the bone index.
                string text = string.Format("{0} : {1}", i, iBone.Name);
                this.lstBone.Items.Add(text);
            }
            this.lstBone.EndUpdate();


            //モーフ情報の初期化
            count = iPmx.MorphList.Count;
            this.lstMorph.Items.Clear();
            this.lstMorph.BeginUpdate();
            for (int i = 0; i < count; i++)
            {
                PmxLib.PmxMorph iMorph = iPmx.MorphList[i];
                // Same format for morphs, so the list position is the index in MorphList and
                // MorphRate.
                string text = string.Format("{0} : {1}", i, iMorph.Name);
                this.lstMorph.Items.Add(text);
            }
            this.lstMorph.EndUpdate();
        }

        //--------------- 骨リストボックス

        private void lstBone_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Ignore changes the form makes itself while m_initFlag is set.
                if(this.m_initFlag){ return; }

                int index = this.lstBone.SelectedIndex;

                //ノードツリーの関係付け
                if (m_bxToNodeTable.ContainsKey(index))
                {
                    this.tvNode.SelectedNode = m_bxToNodeTable[index];
                }

                if (m_bxToTreeNodeTable.ContainsKey(index))
                {
                    this.tvBoneTree.SelectedNode = m_bxToTreeNodeTable[index];
                }

                // With no bone selected, both drag groups and all rotate and move input fields are
                // disabled. Nothing is selected in the view.
                if (index < 0)
                {
                    this.grpRotate.Enabled = false;
                    this.grpMove.Enabled = false;

                    this.SetIValueLock(false, false);
                    return;
                }

                // Make this bone the only selected bone in the view, then enable or disable the
                // controls from the bone's flags.
                TransDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Bone, new int[] { index }, true);
                this.LockControl(TransDraw.Pmx.BoneList[index]);

                //骨を移動変形モードの場合、ハンドルを設定する
                if (TransDraw.SelectMode == PMXDraw.SelectModeType.Phi
                 && TransDraw.ShowTransformHandle == true
                 && TransDraw.EnableSelect_Bone == true)
                {
                    var cur = TransDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone);
                    if (cur >= 0)
                    {
                        TransDraw.SetBoneHandle(cur);
                    }
                }

                TransDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 外部から骨選択を行う
        /// </summary>
        /// <param name="index"></param>
        public void SetBoneSelected(int index)
        {
            try
            {
                // The index is only applied when it passes PmxLib.CP.InRange with bounds -1 and
                // the last item index. For a list of 10 bones the bounds are -1 and 9. Other
                // values are ignored.
                if (PmxLib.CP.InRange(-1, lstBone.Items.Count - 1, index))
                {
                    lstBone.SelectedIndex = index;
                }
            }
            catch (Exception) { }
        }


        /// <summary>
        /// Despite the name, true here means enabled. The move controls are enabled only when the
        /// bone has both the Enable and Translation flags. The rotate controls are enabled only
        /// when it has both Enable and Rotation. Example: a bone with Enable and Rotation but no
        /// Translation gets working rotate labels and inputs, while the move group is disabled.
        /// </summary>
        private void LockControl(PmxLib.PmxBone bone)
        {
            bool moveLock = false;
            bool rotateLock = false;

            //操作可・不可
            if (bone.GetFlag(PmxLib.PmxBone.BoneFlags.Enable) == true)
            {
                //移動操作可・不可
                if (bone.GetFlag(PmxLib.PmxBone.BoneFlags.Translation) == true)
                {
                    moveLock = true;
                }

                if (bone.GetFlag(PmxLib.PmxBone.BoneFlags.Rotation) == true)
                {
                    rotateLock = true;
                }
            }

            this.grpRotate.Enabled = rotateLock;
            this.grpMove.Enabled = moveLock;
            this.SetIValueLock(rotateLock, moveLock);
        }

        /// <summary>
        /// 入力フィールドのロック
        /// </summary>
        /// <param name="rotate"></param>
        /// <param name="move"></param>
        private void SetIValueLock(bool rotate, bool move)
        {
            // True enables the button and its three text boxes. The scale inputs are not touched
            // here.
            this.btnIRotate.Enabled = rotate;
            this.txtIRotateX.Enabled = rotate;
            this.txtIRotateY.Enabled = rotate;
            this.txtIRotateZ.Enabled = rotate;

            this.btnIMove.Enabled = move;
            this.txtIMoveX.Enabled = move;
            this.txtIMoveY.Enabled = move;
            this.txtIMoveZ.Enabled = move;
        }

        //--------------- モーフリストボックス

        private void lstMorph_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // When nothing is selected, the morph group is disabled and the slider and text
                // box keep their old values.
                int morphIndex = this.lstMorph.SelectedIndex;
                if (morphIndex < 0)
                {
                    this.grpMorph.Enabled = false;
                    return;
                }

                float value = TransDraw.MorphRate[morphIndex];
                // Converts the rate to slider steps, rounding to the nearest hundredth for
                // non-negative rates. Example: 0.456 gives 46.1, which becomes 46. A negative rate
                // is truncated toward zero: -0.3 gives -29.5, which becomes -29. A value outside
                // the slider's range throws, and the catch leaves the text and group state as they
                // were.
                int trackValue = (int)((value + 0.005f) * 100);

                // m_initFlag is raised so the slider callback does not treat this value as a user
                // edit and record undo. It is cleared in finally even on early return or error.
                this.m_initFlag = true;
                this.trkMorphValue.Value = trackValue;
                this.txtMorphValue.Text = value.ToString("0.00");
                this.grpMorph.Enabled = true;
            }
            catch (Exception) { }
            finally
            {
                this.m_initFlag = false;
            }
        }

        /// <summary>
        /// Forces lstMorph_SelectedIndexChanged to run for the current morph. Setting -1 and then
        /// the old index reloads the slider and text from TransDraw.MorphRate. There is no error
        /// handling.
        /// </summary>
        public void ReselectMorphList()
        {
            int morphIndex = this.lstMorph.SelectedIndex;
            this.lstMorph.SelectedIndex = -1;
            this.lstMorph.SelectedIndex = morphIndex;
        }

        /// <summary>
        /// 外部からモーフ選択を行う
        /// </summary>
        /// <param name="index"></param>
        public void SetMorphSelected(int index)
        {
            try
            {
                // Same bounds check as SetBoneSelected: for 5 morphs, PmxLib.CP.InRange is given
                // -1 and 4. Values that fail the check are ignored.
                if (PmxLib.CP.InRange(-1, lstMorph.Items.Count - 1, index))
                {
                    lstMorph.SelectedIndex = index;
                }
            }
            catch (Exception) { }
        }

        //------------------ ドラッグラベル

        private void GetLabelType(DragLabel dl, out BoneEditType type, out BoneEditAxis axis)
        {
            // A label that is none of the six known labels falls back to Move on the X axis.
            type = BoneEditType.Move;
            axis = BoneEditAxis.X;

            if(dl == this.dlMoveX)
            {
                type = BoneEditType.Move;
                axis = BoneEditAxis.X;
                return;
            }

            if(dl == this.dlMoveY)
            {
                type = BoneEditType.Move;
                axis = BoneEditAxis.Y;
                return;
            }

            if(dl == this.dlMoveZ)
            {
                type = BoneEditType.Move;
                axis = BoneEditAxis.Z;
                return;
            }

            if(dl == this.dlRotateX)
            {
                type = BoneEditType.Rotate;
                axis = BoneEditAxis.X;
                return;
            }

            if(dl == this.dlRotateY)
            {
                type = BoneEditType.Rotate;
                axis = BoneEditAxis.Y;
                return;
            }

            if(dl == this.dlRotateZ)
            {
                type = BoneEditType.Rotate;
                axis = BoneEditAxis.Z;
                return;
            }
        }

        //移動系の操作
        private BoneEditType m_editType = BoneEditType.Move;
        //軸の指定
        private BoneEditAxis m_editAxis = BoneEditAxis.X;

        /// <summary>
        /// Start of a label drag. It stores the bone selected in the view, then the edit type and
        /// axis for the label that was pressed. These fields drive every later drag step until the
        /// next press.
        /// </summary>
        private void Event_LabelDown(object sender, PmxEditor.DragEventManager.DragEventArgs e)
        {
            try
            {
                m_index = TransDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone);
                // With no bone selected, the type and axis keep their last values. The drag steps
                // then do nothing, because m_index is below 0.
                if (m_index < 0)
                {
                    return;
                }
                // The event source is the label's DragEventManager, and its Parent is the
                // DragLabel that is matched in GetLabelType.
                PmxEditor.DragEventManager evTable = sender as PmxEditor.DragEventManager;
                DragLabel dl = evTable.Parent as DragLabel;
                this.GetLabelType(dl, out m_editType, out m_editAxis);
            }
            catch (Exception) { }
        }


        private void Event_LabelDrag(object sender, PmxEditor.DragEventManager.DragEventArgs e)
        {
            try
            {
                // Drag steps must carry the float form DragEventArgsF. Any other argument type
                // gives null here, and the error from the edit method is swallowed by the catch
                // below.
                PmxEditor.DragEventManager.DragEventArgsF iEventArg = e as PmxEditor.DragEventManager.DragEventArgsF;
                switch (m_editType)
                {
                    case BoneEditType.Move:
                        this.EditBone_Move_Drag(iEventArg, m_editAxis);
                        break;
                    case BoneEditType.Rotate:
                        this.EditBone_Rotate_Drag(iEventArg, m_editAxis);
                        break;
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// End of a drag. It records one undo entry for the bone, for translation or rotation
        /// depending on the type chosen at the press. All the small steps of one drag become a
        /// single undo.
        /// </summary>
        private void Event_LabelUp(object sender, PmxEditor.DragEventManager.DragEventArgs e)
        {
            try
            {
                switch (m_editType)
                {
                    case BoneEditType.Move:
                        TransDraw.TransUndoManager.SetUndo_BoneTranslation(this.m_index);
                        break;
                    case BoneEditType.Rotate:
                        TransDraw.TransUndoManager.SetUndo_BoneRotation(this.m_index);
                        break;
                }
            }
            catch (Exception) { }
        }

        private void EditBone_Move_Drag(PmxEditor.DragEventManager.DragEventArgsF e, BoneEditAxis axis)
        {
            if (m_index < 0)
            {
                return;
            }

            // The vertical gap for this drag step is negated, because screen Y grows downward.
            // Dragging up therefore moves in the positive direction.
            float distance = -e.GapOnceF.Y;

            //調整
            distance *= 0.2f;

            switch (axis)
            {
                case BoneEditAxis.X:
                    TransDraw.TransformTranslate(PMXDrawTransform.TransformAxis.X, distance, this.m_index);
                    break;
                case BoneEditAxis.Y:
                    TransDraw.TransformTranslate(PMXDrawTransform.TransformAxis.Y, distance, this.m_index);
                    break;
                case BoneEditAxis.Z:
                    TransDraw.TransformTranslate(PMXDrawTransform.TransformAxis.Z, distance, this.m_index);
                    break;
            }
            // The bone is passed to AddTransformedBone, and then UpdateTransform recomputes the
            // pose, once for every drag step.
            TransDraw.AddTransformedBone(m_index, 0);
            TransDraw.UpdateTransform();
        }

        private void EditBone_Rotate_Drag(PmxEditor.DragEventManager.DragEventArgsF e, BoneEditAxis axis)
        {
            if (m_index < 0)
            {
                return;
            }

            //スクリーン座標で下が正なので反転させて正負を矯正する
            float distance = -e.GapOnceF.Y;

            //調整
            distance *= 4.0f;

            //shift押下時の精密操作
            if (e.Shift)
            {
                distance *= 0.2f;
            }

            // Each step rotates the stored bone around the axis fixed at the press. The amount is
            // relative to the current pose, not an absolute angle.
            switch (axis)
            {
                case BoneEditAxis.X:
                    TransDraw.TransformRotate(PMXDrawTransform.TransformAxis.X, distance, this.m_index);
                    break;
                case BoneEditAxis.Y:
                    TransDraw.TransformRotate(PMXDrawTransform.TransformAxis.Y, distance, this.m_index);
                    break;
                case BoneEditAxis.Z:
                    TransDraw.TransformRotate(PMXDrawTransform.TransformAxis.Z, distance, this.m_index);
                    break;
            }
            // As with moves, the bone is passed to AddTransformedBone and the pose is recomputed
            // after each step.
            TransDraw.AddTransformedBone(m_index, 0);
            TransDraw.UpdateTransform();
        }

        /// <summary>
        /// リセットボタンの処理
        /// </summary>
        private void btnResetBone_Click(object sender, EventArgs e)
        {
            // Resets only the bone selected in the view. With none selected, nothing happens. The
            // undo entry is recorded after the reset and update, so it stores the reset state.
            try
            {
                var boneIndex = TransDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone);
                if (boneIndex < 0)
                {
                    return;
                }
                TransDraw.ResetTransform(boneIndex);
                TransDraw.UpdateTransform();
                TransDraw.TransUndoManager.SetUndo_Bone(boneIndex);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// ボーンの変形リセット。ボーン番号を指定しない
        /// </summary>
        private void ResetBone()
        {
            // Passes -1 instead of a bone index. Unlike the reset button, this path records no
            // undo entry.
            TransDraw.ResetTransform(-1);
            TransDraw.UpdateTransform();
        }


        /// <summary>
        /// Chosen in Event_LabelDown from the label that was pressed. It decides whether drag steps
        /// translate or rotate, and which undo entry Event_LabelUp records.
        /// </summary>
        enum BoneEditType
        {
            Move,
            Rotate
        }

        /// <summary>
        /// The axis of the pressed label. Each value is passed on as the matching
        /// PMXDrawTransform.TransformAxis value.
        /// </summary>
        enum BoneEditAxis
        {
            X,
            Y,
            Z
        }

        /// <summary>
        /// ドラッグラベルの方向指定定義
        /// </summary>
        enum DragLabelAxis
        {
            /// <summary>
            /// Used by SetDefaultLabel to pick the label colour: X is red, Y is green and Z is
            /// blue.
            /// </summary>
            X,
            Y,
            Z
        }
    }
}
