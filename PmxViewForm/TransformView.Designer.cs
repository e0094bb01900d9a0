using System;
using System.Windows.Forms;

namespace PmxViewForm
{
    partial class TransformView
    {
        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pict1 = new SDXLib.SingleBufferedPictureBox();
            this.menuStrip1 = new System.Windows.Forms.ExtMenuStrip();
            this.MenuItem_File = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Update = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SaveModel = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SaveModelAs = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_View = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Config = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotateOrg = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotateOrg_Init = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CameraRotateOrg_Vertex = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotateOrg_Bone = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_PoseCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_PosePaste = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Vpd = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Vpd_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Vpd_Load = new System.Windows.Forms.ToolStripMenuItem();
            this.cmCtrl = new CameraCtrl();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SetupCurrentPose = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_PushArchive = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_PushArchiveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.vtCtrl = new PmxEditor.ViewToolCtrl();
            this.MenuItem_Bone_Selecting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsOperate = new System.Windows.Forms.ExtToolStrip();
            this.tbTitle1_Select = new System.Windows.Forms.ToolStripLabel();
            this.tbObj1_Vertex = new System.Windows.Forms.ToolStripButton();
            this.tbObj2_Face = new System.Windows.Forms.ToolStripButton();
            this.tbObj3_Bone = new System.Windows.Forms.ToolStripButton();
            this.tbObj4_Body = new System.Windows.Forms.ToolStripButton();
            this.tbObj5_Joint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbTitle2_Region = new System.Windows.Forms.ToolStripLabel();
            this.tbRegion0_Point = new System.Windows.Forms.ToolStripButton();
            this.tbRegion1_Box = new System.Windows.Forms.ToolStripButton();
            this.tbRegion2_Arc = new System.Windows.Forms.ToolStripButton();
            this.tbRegion3_Face = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_OptionVisible = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.tbOpC1_Handle = new System.Windows.Forms.ToolStripButton();
            this.MenuItem_UpdateSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.tbTitle3_Operate = new System.Windows.Forms.ToolStripLabel();
            this.tbOp2_Send = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Send = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_TopMost = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Slider = new System.Windows.Forms.ToolStripMenuItem();
            this.tbOp3_PoseSlider = new System.Windows.Forms.ToolStripButton();
            this.MenuItem_MorphSlider = new System.Windows.Forms.ToolStripMenuItem();
            this.tbOp4_MorphSlider = new System.Windows.Forms.ToolStripButton();
            this.MenuItem_AddBoneMorph = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_BoneMorphToNormal = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_EnableHandleCenter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Undo = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Redo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Vpd_ExtSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_VertexShow = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_ShowAnchor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Mode = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_RealtimeMode = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem19 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_FPS = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_FPS_30 = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_FPS_60 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem20 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Physics = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem21 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_FPS_Visible = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_PhysicsSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem22 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_AutoPhysics = new System.Windows.Forms.ToolStripMenuItem();
            this.tbRealtime = new System.Windows.Forms.ToolStripButton();
            this.tbPhysics = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem23 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_MotionPlay = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_VmdList = new System.Windows.Forms.ToolStripMenuItem();
            this.tbMotion = new System.Windows.Forms.ToolStripButton();
            this.MenuItem_MotionFrameInit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_ExcludeMotion = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem24 = new System.Windows.Forms.ToolStripSeparator();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.extMenuStrip1 = new System.Windows.Forms.ExtMenuStrip();
            this.MenuItem_Init = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_InitializePose = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_InitializeMorph = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Initialize = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTransCtrl = new System.Windows.Forms.ExtToolStrip();
            this.tbUndo = new System.Windows.Forms.ToolStripButton();
            this.tbRedo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tbReset = new System.Windows.Forms.ToolStripButton();
            this.tbResetBone = new System.Windows.Forms.ToolStripButton();
            this.tbResetMorph = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.tbMirrorPose = new System.Windows.Forms.ToolStripButton();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.grpRotate = new System.Windows.Forms.GroupBox();
            this.dlRotateX = new DragLabel();
            this.dlRotateZ = new DragLabel();
            this.dlRotateY = new DragLabel();
            this.grpMove = new System.Windows.Forms.GroupBox();
            this.dlMoveZ = new DragLabel();
            this.dlMoveX = new DragLabel();
            this.dlMoveY = new DragLabel();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.btnIMove = new System.Windows.Forms.Button();
            this.btnIRotate = new System.Windows.Forms.Button();
            this.txtIMoveZ = new System.Windows.Forms.TextBox();
            this.txtIRotateZ = new System.Windows.Forms.TextBox();
            this.txtIMoveY = new System.Windows.Forms.TextBox();
            this.txtIRotateY = new System.Windows.Forms.TextBox();
            this.txtIMoveX = new System.Windows.Forms.TextBox();
            this.txtIRotateX = new System.Windows.Forms.TextBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.btnScaleXCopy = new System.Windows.Forms.Button();
            this.chkScaleOffset = new System.Windows.Forms.CheckBox();
            this.btnIScale = new System.Windows.Forms.Button();
            this.txtIScaleZ = new System.Windows.Forms.TextBox();
            this.txtIScaleY = new System.Windows.Forms.TextBox();
            this.txtIScaleX = new System.Windows.Forms.TextBox();
            this.btnUnlock = new System.Windows.Forms.Button();
            this.btnResetBone = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label45 = new System.Windows.Forms.Label();
            this.lstMorph = new System.Windows.Forms.ListBox();
            this.grpMorph = new System.Windows.Forms.GroupBox();
            this.btnMorphValue_1 = new System.Windows.Forms.Button();
            this.btnMorphValue_05 = new System.Windows.Forms.Button();
            this.btnMorphValue_0 = new System.Windows.Forms.Button();
            this.txtMorphValue = new System.Windows.Forms.TextBox();
            this.trkMorphValue = new System.Windows.Forms.TrackBar();
            this.btnCtrlPanel = new System.Windows.Forms.Button();
            this.MenuItem_NodeBone = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Node_Update = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_AutoUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Unreg = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Expand = new System.Windows.Forms.ToolStripMenuItem();
            this.tabBoneNode = new System.Windows.Forms.TabControl();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.lstBone = new System.Windows.Forms.ListBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tvNode = new System.Windows.Forms.TreeView();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.panel4 = new System.Windows.Forms.Panel();
            this.tvBoneTree = new System.Windows.Forms.TreeView();
            this.panel5 = new System.Windows.Forms.Panel();
            this.clIK = new System.Windows.Forms.CheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmenuIK = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CMenuItem_IKOn = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_IKOff = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SendSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSetMotionMorph = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.MenuItem_NonResetIKLink = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_PhysicsIKSlip = new System.Windows.Forms.ToolStripMenuItem();
            this.tbTitle4_Mode = new System.Windows.Forms.ToolStripLabel();
            this.MenuItem_StepFrame = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem25 = new System.Windows.Forms.ToolStripSeparator();
            this.tbRegion4_Phi = new System.Windows.Forms.ToolStripButton();
            this.tbRegion5_Free = new System.Windows.Forms.ToolStripButton();
            this.SuspendLayout();
            this.pict1.Name = "pict1";
            this.menuStrip1.Name = "menuStrip1";
            this.MenuItem_File.Name = "MenuItem_File";
            this.MenuItem_File.Text = "文件(&F)";
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.Text = "编辑(&E)";
            this.MenuItem_Update.Name = "MenuItem_Update";
            this.MenuItem_Update.Text = "更新模型(&U)";
            this.MenuItem_SaveModel.Name = "MenuItem_SaveModel";
            this.MenuItem_SaveModel.Text = "保存变形模型(&S)";
            this.MenuItem_SaveModelAs.Name = "MenuItem_SaveModelAs";
            this.MenuItem_SaveModelAs.Text = "另存变形模型(&A)";
            this.MenuItem_View.Name = "MenuItem_View";
            this.MenuItem_View.Text = "显示(&V)";
            this.MenuItem_Config.Name = "MenuItem_Config";
            this.MenuItem_Config.Text = "显示设定(&C)";
            this.MenuItem_CameraRotateOrg.Name = "MenuItem_CameraRotateOrg";
            this.MenuItem_CameraRotateOrg.Text = "镜头旋转中心(&O)";
            this.MenuItem_CameraRotateOrg_Init.Name = "MenuItem_CameraRotateOrg_Init";
            this.MenuItem_CameraRotateOrg_Init.Text = "初始(&I)";
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.MenuItem_CameraRotateOrg_Vertex.Name = "MenuItem_CameraRotateOrg_Vertex";
            this.MenuItem_CameraRotateOrg_Vertex.Text = "选择顶点(&V)";
            this.MenuItem_CameraRotateOrg_Bone.Name = "MenuItem_CameraRotateOrg_Bone";
            this.MenuItem_CameraRotateOrg_Bone.Text = "选择骨骼(&B)";
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.MenuItem_PoseCopy.Name = "MenuItem_PoseCopy";
            this.MenuItem_PoseCopy.Text = "复制姿势(&C)";
            this.MenuItem_PosePaste.Name = "MenuItem_PosePaste";
            this.MenuItem_PosePaste.Text = "粘贴姿势(&V)";
            this.MenuItem_Vpd.Name = "MenuItem_Vpd";
            this.MenuItem_Vpd.Text = "姿势数据(&P)";
            this.MenuItem_Vpd_Save.Name = "MenuItem_Vpd_Save";
            this.MenuItem_Vpd_Save.Text = "保存姿势(&S)";
            this.MenuItem_Vpd_Load.Name = "MenuItem_Vpd_Load";
            this.MenuItem_Vpd_Load.Text = "读入姿势(&L)";
            this.cmCtrl.Name = "cmCtrl";
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.MenuItem_SetupCurrentPose.Name = "MenuItem_SetupCurrentPose";
            this.MenuItem_SetupCurrentPose.Text = "将当前姿势反映到模型(&M)";
            this.MenuItem_PushArchive.Name = "MenuItem_PushArchive";
            this.MenuItem_PushArchive.Text = "模型存档(&R)";
            this.MenuItem_PushArchiveAs.Name = "MenuItem_PushArchiveAs";
            this.MenuItem_PushArchiveAs.Text = "模型另存档(&T)";
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.vtCtrl.Name = "vtCtrl";
            this.MenuItem_Bone_Selecting.Name = "MenuItem_Bone_Selecting";
            this.MenuItem_Bone_Selecting.Text = "骨骼选择(&B)";
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.tsOperate.Name = "tsOperate";
            this.tbTitle1_Select.Name = "tbTitle1_Select";
            this.tbTitle1_Select.Text = "选择";
            this.tbObj1_Vertex.Name = "tbObj1_Vertex";
            this.tbObj1_Vertex.Text = "V";
            this.tbObj2_Face.Name = "tbObj2_Face";
            this.tbObj2_Face.Text = "F";
            this.tbObj3_Bone.Name = "tbObj3_Bone";
            this.tbObj3_Bone.Text = "B";
            this.tbObj4_Body.Name = "tbObj4_Body";
            this.tbObj4_Body.Text = "R";
            this.tbObj5_Joint.Name = "tbObj5_Joint";
            this.tbObj5_Joint.Text = "J";
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.tbTitle2_Region.Name = "tbTitle2_Region";
            this.tbTitle2_Region.Text = "范围";
            this.tbRegion0_Point.Name = "tbRegion0_Point";
            this.tbRegion0_Point.Text = "点";
            this.tbRegion1_Box.Name = "tbRegion1_Box";
            this.tbRegion1_Box.Text = "框";
            this.tbRegion2_Arc.Name = "tbRegion2_Arc";
            this.tbRegion2_Arc.Text = "圆";
            this.tbRegion3_Face.Name = "tbRegion3_Face";
            this.tbRegion3_Face.Text = "面";
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.MenuItem_OptionVisible.Name = "MenuItem_OptionVisible";
            this.MenuItem_OptionVisible.Text = "操作按钮显示(&O)";
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.tbOpC1_Handle.Name = "tbOpC1_Handle";
            this.tbOpC1_Handle.Text = "H";
            this.MenuItem_UpdateSelect.Name = "MenuItem_UpdateSelect";
            this.MenuItem_UpdateSelect.Text = "选择同步(&S)";
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.tbTitle3_Operate.Name = "tbTitle3_Operate";
            this.tbTitle3_Operate.Text = "操作";
            this.tbOp2_Send.Name = "tbOp2_Send";
            this.tbOp2_Send.Text = "发送";
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.MenuItem_Send.Name = "MenuItem_Send";
            this.MenuItem_Send.Text = "发送(&S)";
            this.MenuItem_TopMost.Name = "MenuItem_TopMost";
            this.MenuItem_TopMost.Text = "置顶显示(&T)";
            this.MenuItem_Slider.Name = "MenuItem_Slider";
            this.MenuItem_Slider.Text = "姿势滑块(&P)";
            this.tbOp3_PoseSlider.Name = "tbOp3_PoseSlider";
            this.tbOp3_PoseSlider.Text = "姿势";
            this.MenuItem_MorphSlider.Name = "MenuItem_MorphSlider";
            this.MenuItem_MorphSlider.Text = "表情滑块(&M)";
            this.tbOp4_MorphSlider.Name = "tbOp4_MorphSlider";
            this.tbOp4_MorphSlider.Text = "表情";
            this.MenuItem_AddBoneMorph.Name = "MenuItem_AddBoneMorph";
            this.MenuItem_AddBoneMorph.Text = "将姿势追加为骨骼变形(&B)";
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            this.MenuItem_BoneMorphToNormal.Name = "MenuItem_BoneMorphToNormal";
            this.MenuItem_BoneMorphToNormal.Text = "骨骼变形规范化(&N)";
            this.MenuItem_EnableHandleCenter.Name = "MenuItem_EnableHandleCenter";
            this.MenuItem_EnableHandleCenter.Text = "手柄中心(&H)";
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.MenuItem_Undo.Name = "MenuItem_Undo";
            this.MenuItem_Undo.Text = "撤销(&U)";
            this.MenuItem_Redo.Name = "MenuItem_Redo";
            this.MenuItem_Redo.Text = "重做(&R)";
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.MenuItem_Vpd_ExtSave.Name = "MenuItem_Vpd_ExtSave";
            this.MenuItem_Vpd_ExtSave.Text = "保存全部姿势(&E)";
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.MenuItem_VertexShow.Name = "MenuItem_VertexShow";
            this.MenuItem_VertexShow.Text = "表示选择(&M)";
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            this.MenuItem_ShowAnchor.Name = "MenuItem_ShowAnchor";
            this.MenuItem_ShowAnchor.Text = "锚点显示(&A)";
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            this.MenuItem_Mode.Name = "MenuItem_Mode";
            this.MenuItem_Mode.Text = "模式(&M)";
            this.MenuItem_RealtimeMode.Name = "MenuItem_RealtimeMode";
            this.MenuItem_RealtimeMode.Text = "实时更新(&R)";
            this.toolStripMenuItem19.Name = "toolStripMenuItem19";
            this.MenuItem_FPS.Name = "MenuItem_FPS";
            this.MenuItem_FPS.Text = "FPS(&F)";
            this.MenuItem_FPS_30.Name = "MenuItem_FPS_30";
            this.MenuItem_FPS_30.Text = "30FPS";
            this.MenuItem_FPS_60.Name = "MenuItem_FPS_60";
            this.MenuItem_FPS_60.Text = "60FPS";
            this.toolStripMenuItem20.Name = "toolStripMenuItem20";
            this.MenuItem_Physics.Name = "MenuItem_Physics";
            this.MenuItem_Physics.Text = "物理演算(&P)";
            this.toolStripMenuItem21.Name = "toolStripMenuItem21";
            this.MenuItem_FPS_Visible.Name = "MenuItem_FPS_Visible";
            this.MenuItem_FPS_Visible.Text = "FPS显示(&V)";
            this.MenuItem_PhysicsSetting.Name = "MenuItem_PhysicsSetting";
            this.MenuItem_PhysicsSetting.Text = "物理设定(&S)";
            this.toolStripMenuItem22.Name = "toolStripMenuItem22";
            this.MenuItem_AutoPhysics.Name = "MenuItem_AutoPhysics";
            this.MenuItem_AutoPhysics.Text = "自动物理(&A)";
            this.tbRealtime.Name = "tbRealtime";
            this.tbRealtime.Text = "RT";
            this.tbPhysics.Name = "tbPhysics";
            this.tbPhysics.Text = "物理";
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripMenuItem23.Name = "toolStripMenuItem23";
            this.MenuItem_MotionPlay.Name = "MenuItem_MotionPlay";
            this.MenuItem_MotionPlay.Text = "播放动作(&M)";
            this.MenuItem_VmdList.Name = "MenuItem_VmdList";
            this.MenuItem_VmdList.Text = "VMD列表(&L)";
            this.tbMotion.Name = "tbMotion";
            this.tbMotion.Text = "动作";
            this.MenuItem_MotionFrameInit.Name = "MenuItem_MotionFrameInit";
            this.MenuItem_MotionFrameInit.Text = "帧初始化(&I)";
            this.MenuItem_ExcludeMotion.Name = "MenuItem_ExcludeMotion";
            this.MenuItem_ExcludeMotion.Text = "变形部分不受动作影响(&E)";
            this.toolStripMenuItem24.Name = "toolStripMenuItem24";
            this.splitContainer1.Name = "splitContainer1";
            this.extMenuStrip1.Name = "extMenuStrip1";
            this.MenuItem_Init.Name = "MenuItem_Init";
            this.MenuItem_Init.Text = "初始化(&I)";
            this.MenuItem_InitializePose.Name = "MenuItem_InitializePose";
            this.MenuItem_InitializePose.Text = "姿势初始化(&P)";
            this.MenuItem_InitializeMorph.Name = "MenuItem_InitializeMorph";
            this.MenuItem_InitializeMorph.Text = "表情初始化(&M)";
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.MenuItem_Initialize.Name = "MenuItem_Initialize";
            this.MenuItem_Initialize.Text = "全部初始化(&A)";
            this.tsTransCtrl.Name = "tsTransCtrl";
            this.tbUndo.Name = "tbUndo";
            this.tbUndo.Text = "撤销";
            this.tbRedo.Name = "tbRedo";
            this.tbRedo.Text = "重做";
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.tbReset.Name = "tbReset";
            this.tbReset.Text = "全复位";
            this.tbResetBone.Name = "tbResetBone";
            this.tbResetBone.Text = "骨骼复位";
            this.tbResetMorph.Name = "tbResetMorph";
            this.tbResetMorph.Text = "表情复位";
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.tbMirrorPose.Name = "tbMirrorPose";
            this.tbMirrorPose.Text = "镜像";
            this.splitContainer2.Name = "splitContainer2";
            this.panel1.Name = "panel1";
            this.tabControl1.Name = "tabControl1";
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Text = "拖动";
            this.grpRotate.Name = "grpRotate";
            this.grpRotate.Text = "旋转";
            this.dlRotateX.Name = "dlRotateX";
            this.dlRotateX.Text = "X";
            this.dlRotateZ.Name = "dlRotateZ";
            this.dlRotateZ.Text = "Z";
            this.dlRotateY.Name = "dlRotateY";
            this.dlRotateY.Text = "Y";
            this.grpMove.Name = "grpMove";
            this.grpMove.Text = "移动";
            this.dlMoveZ.Name = "dlMoveZ";
            this.dlMoveZ.Text = "Z";
            this.dlMoveX.Name = "dlMoveX";
            this.dlMoveX.Text = "X";
            this.dlMoveY.Name = "dlMoveY";
            this.dlMoveY.Text = "Y";
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Text = "数值";
            this.btnIMove.Name = "btnIMove";
            this.btnIMove.Text = "移动";
            this.btnIRotate.Name = "btnIRotate";
            this.btnIRotate.Text = "旋转";
            this.txtIMoveZ.Name = "txtIMoveZ";
            this.txtIRotateZ.Name = "txtIRotateZ";
            this.txtIMoveY.Name = "txtIMoveY";
            this.txtIRotateY.Name = "txtIRotateY";
            this.txtIMoveX.Name = "txtIMoveX";
            this.txtIRotateX.Name = "txtIRotateX";
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Text = "缩放";
            this.btnScaleXCopy.Name = "btnScaleXCopy";
            this.btnScaleXCopy.Text = "X→YZ";
            this.chkScaleOffset.Name = "chkScaleOffset";
            this.chkScaleOffset.Text = "相对";
            this.btnIScale.Name = "btnIScale";
            this.btnIScale.Text = "缩放";
            this.txtIScaleZ.Name = "txtIScaleZ";
            this.txtIScaleY.Name = "txtIScaleY";
            this.txtIScaleX.Name = "txtIScaleX";
            this.btnUnlock.Name = "btnUnlock";
            this.btnUnlock.Text = "解锁";
            this.btnResetBone.Name = "btnResetBone";
            this.btnResetBone.Text = "骨骼复位";
            this.panel2.Name = "panel2";
            this.label45.Name = "label45";
            this.label45.Text = "表情";
            this.lstMorph.Name = "lstMorph";
            this.grpMorph.Name = "grpMorph";
            this.grpMorph.Text = "表情值";
            this.btnMorphValue_1.Name = "btnMorphValue_1";
            this.btnMorphValue_1.Text = "1";
            this.btnMorphValue_05.Name = "btnMorphValue_05";
            this.btnMorphValue_05.Text = "0.5";
            this.btnMorphValue_0.Name = "btnMorphValue_0";
            this.btnMorphValue_0.Text = "0";
            this.txtMorphValue.Name = "txtMorphValue";
            this.trkMorphValue.Name = "trkMorphValue";
            this.btnCtrlPanel.Name = "btnCtrlPanel";
            this.btnCtrlPanel.Text = "<<";
            this.MenuItem_NodeBone.Name = "MenuItem_NodeBone";
            this.MenuItem_NodeBone.Text = "骨骼(&B)";
            this.MenuItem_Node_Update.Name = "MenuItem_Node_Update";
            this.MenuItem_Node_Update.Text = "更新(&U)";
            this.MenuItem_AutoUpdate.Name = "MenuItem_AutoUpdate";
            this.MenuItem_AutoUpdate.Text = "自动更新(&A)";
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.MenuItem_Unreg.Name = "MenuItem_Unreg";
            this.MenuItem_Unreg.Text = "解除变形登记(&R)";
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.MenuItem_Expand.Name = "MenuItem_Expand";
            this.MenuItem_Expand.Text = "全部展开(&E)";
            this.tabBoneNode.Name = "tabBoneNode";
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Text = "骨骼";
            this.lstBone.Name = "lstBone";
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Text = "节点";
            this.panel3.Name = "panel3";
            this.tvNode.Name = "tvNode";
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Text = "骨骼树";
            this.panel4.Name = "panel4";
            this.tvBoneTree.Name = "tvBoneTree";
            this.panel5.Name = "panel5";
            this.clIK.Name = "clIK";
            this.label1.Name = "label1";
            this.label1.Text = "IK";
            this.cmenuIK.Name = "cmenuIK";
            this.CMenuItem_IKOn.Name = "CMenuItem_IKOn";
            this.CMenuItem_IKOn.Text = "IK ON";
            this.CMenuItem_IKOff.Name = "CMenuItem_IKOff";
            this.CMenuItem_IKOff.Text = "IK OFF";
            this.MenuItem_SendSelect.Name = "MenuItem_SendSelect";
            this.MenuItem_SendSelect.Text = "发送选择(&E)";
            this.btnSetMotionMorph.Name = "btnSetMotionMorph";
            this.btnSetMotionMorph.Text = "动作值";
            this.label2.Name = "label2";
            this.label2.Text = "值";
            this.MenuItem_NonResetIKLink.Name = "MenuItem_NonResetIKLink";
            this.MenuItem_NonResetIKLink.Text = "IK链接不复位(&I)";
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.MenuItem_PhysicsIKSlip.Name = "MenuItem_PhysicsIKSlip";
            this.MenuItem_PhysicsIKSlip.Text = "物理IK滑动(&I)";
            this.tbTitle4_Mode.Name = "tbTitle4_Mode";
            this.tbTitle4_Mode.Text = "模式";
            this.MenuItem_StepFrame.Name = "MenuItem_StepFrame";
            this.MenuItem_StepFrame.Text = "逐帧(&T)";
            this.toolStripMenuItem25.Name = "toolStripMenuItem25";
            this.tbRegion4_Phi.Name = "tbRegion4_Phi";
            this.tbRegion4_Phi.Text = "Φ";
            this.tbRegion5_Free.Name = "tbRegion5_Free";
            this.tbRegion5_Free.Text = "自由";

            // メニュー
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.Top;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.MenuItem_File, this.MenuItem_Edit, this.MenuItem_View, this.MenuItem_Mode, this.MenuItem_NodeBone });
            this.MenuItem_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.MenuItem_Update, this.toolStripMenuItem1, this.MenuItem_SaveModel, this.MenuItem_SaveModelAs, this.toolStripMenuItem3,
                this.MenuItem_Vpd, this.MenuItem_PoseCopy, this.MenuItem_PosePaste, this.toolStripMenuItem5,
                this.MenuItem_SetupCurrentPose, this.MenuItem_PushArchive, this.MenuItem_PushArchiveAs });
            this.MenuItem_Vpd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.MenuItem_Vpd_Save, this.MenuItem_Vpd_Load, this.toolStripMenuItem15, this.MenuItem_Vpd_ExtSave });
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.MenuItem_Undo, this.MenuItem_Redo, this.toolStripMenuItem2, this.MenuItem_AddBoneMorph, this.MenuItem_BoneMorphToNormal,
                this.toolStripMenuItem14, this.MenuItem_NonResetIKLink });
            this.MenuItem_View.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.MenuItem_Config, this.MenuItem_CameraRotateOrg, this.toolStripMenuItem6, this.MenuItem_OptionVisible, this.MenuItem_TopMost,
                this.toolStripMenuItem7, this.MenuItem_VertexShow, this.MenuItem_ShowAnchor, this.MenuItem_UpdateSelect, this.MenuItem_Bone_Selecting,
                this.MenuItem_EnableHandleCenter, this.toolStripMenuItem8, this.MenuItem_Send, this.MenuItem_SendSelect, this.MenuItem_Slider, this.MenuItem_MorphSlider });
            this.MenuItem_CameraRotateOrg.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.MenuItem_CameraRotateOrg_Init, this.toolStripMenuItem10, this.MenuItem_CameraRotateOrg_Vertex, this.MenuItem_CameraRotateOrg_Bone });
            this.MenuItem_Mode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.MenuItem_RealtimeMode, this.MenuItem_FPS, this.toolStripMenuItem19, this.MenuItem_Physics, this.MenuItem_PhysicsSetting,
                this.MenuItem_AutoPhysics, this.MenuItem_PhysicsIKSlip, this.toolStripMenuItem23, this.MenuItem_MotionPlay, this.MenuItem_StepFrame,
                this.MenuItem_MotionFrameInit, this.MenuItem_ExcludeMotion, this.MenuItem_VmdList });
            this.MenuItem_FPS.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.MenuItem_FPS_30, this.MenuItem_FPS_60, this.toolStripMenuItem21, this.MenuItem_FPS_Visible });
            this.MenuItem_NodeBone.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.MenuItem_Node_Update, this.MenuItem_AutoUpdate, this.toolStripSeparator6, this.MenuItem_Unreg, this.toolStripSeparator11, this.MenuItem_Expand });
            this.MenuItem_Undo.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z;
            this.MenuItem_Redo.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y;
            this.MenuItem_AutoUpdate.CheckOnClick = true;
            this.MenuItem_AutoUpdate.Checked = true;
            this.MenuItem_ExcludeMotion.CheckOnClick = true;
            this.MenuItem_ExcludeMotion.Checked = true;
            this.MenuItem_OptionVisible.Checked = true;

            // 操作ツールバー
            this.tsOperate.Dock = System.Windows.Forms.DockStyle.Top;
            this.tsOperate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tbTitle1_Select, this.tbObj1_Vertex, this.tbObj2_Face, this.tbObj3_Bone, this.tbObj4_Body, this.tbObj5_Joint, this.toolStripSeparator1,
                this.tbTitle2_Region, this.tbRegion0_Point, this.tbRegion1_Box, this.tbRegion2_Arc, this.tbRegion3_Face, this.tbRegion4_Phi, this.tbRegion5_Free,
                this.toolStripSeparator2, this.tbTitle3_Operate, this.tbOpC1_Handle, this.tbOp2_Send, this.tbOp3_PoseSlider, this.tbOp4_MorphSlider,
                this.toolStripSeparator3, this.tbTitle4_Mode, this.tbRealtime, this.tbPhysics, this.tbMotion });
            foreach (var b in new System.Windows.Forms.ToolStripButton[] { this.tbObj1_Vertex, this.tbObj2_Face, this.tbObj3_Bone, this.tbObj4_Body, this.tbObj5_Joint,
                this.tbOpC1_Handle, this.tbOp2_Send, this.tbOp3_PoseSlider, this.tbOp4_MorphSlider, this.tbRealtime, this.tbPhysics, this.tbMotion })
            {
                b.CheckOnClick = true;
                b.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            }
            foreach (var b in new System.Windows.Forms.ToolStripButton[] { this.tbRegion0_Point, this.tbRegion1_Box, this.tbRegion2_Arc, this.tbRegion3_Face, this.tbRegion4_Phi, this.tbRegion5_Free })
            {
                b.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            }

            // 左:ビュー 右:操作パネル
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Size = new System.Drawing.Size(760, 520);
            this.splitContainer1.SplitterDistance = 500;
            this.pict1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pict1.BackColor = System.Drawing.Color.White;
            this.cmCtrl.Location = new System.Drawing.Point(4, 4);
            this.vtCtrl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitContainer1.Panel1.Controls.Add(this.cmCtrl);
            this.splitContainer1.Panel1.Controls.Add(this.pict1);
            this.splitContainer1.Panel1.Controls.Add(this.vtCtrl);
            this.btnCtrlPanel.Size = new System.Drawing.Size(28, 20);
            this.btnCtrlPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;

            // 操作パネル
            this.extMenuStrip1.Dock = System.Windows.Forms.DockStyle.Top;
            this.extMenuStrip1.Items.Add(this.MenuItem_Init);
            this.MenuItem_Init.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.MenuItem_InitializePose, this.MenuItem_InitializeMorph, this.toolStripSeparator4, this.MenuItem_Initialize });
            this.tsTransCtrl.Dock = System.Windows.Forms.DockStyle.Top;
            this.tsTransCtrl.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tbUndo, this.tbRedo, this.toolStripSeparator8, this.tbReset, this.tbResetBone, this.tbResetMorph, this.toolStripSeparator9, this.tbMirrorPose });
            foreach (System.Windows.Forms.ToolStripItem b in this.tsTransCtrl.Items)
                b.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Size = new System.Drawing.Size(256, 480);
            this.splitContainer2.SplitterDistance = 230;
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel2.Controls.Add(this.tsTransCtrl);
            this.splitContainer1.Panel2.Controls.Add(this.extMenuStrip1);

            // 骨リスト・ノード・IK
            this.tabBoneNode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabBoneNode.TabPages.AddRange(new System.Windows.Forms.TabPage[] { this.tabPage6, this.tabPage4, this.tabPage5 });
            this.lstBone.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstBone.IntegralHeight = false;
            this.tabPage6.Controls.Add(this.lstBone);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvNode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvNode.HideSelection = false;
            this.panel3.Controls.Add(this.tvNode);
            this.tabPage4.Controls.Add(this.panel3);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvBoneTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvBoneTree.HideSelection = false;
            this.panel4.Controls.Add(this.tvBoneTree);
            this.tabPage5.Controls.Add(this.panel4);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel5.Height = 70;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Height = 14;
            this.clIK.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clIK.CheckOnClick = true;
            this.clIK.IntegralHeight = false;
            this.clIK.ContextMenuStrip = this.cmenuIK;
            this.cmenuIK.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.CMenuItem_IKOn, this.CMenuItem_IKOff });
            this.panel5.Controls.Add(this.clIK);
            this.panel5.Controls.Add(this.label1);
            this.splitContainer2.Panel1.Controls.Add(this.tabBoneNode);
            this.splitContainer2.Panel1.Controls.Add(this.panel5);

            // 骨の変形
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Height = 120;
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.TabPages.AddRange(new System.Windows.Forms.TabPage[] { this.tabPage1, this.tabPage2, this.tabPage3 });
            this.grpMove.SetBounds(4, 2, 116, 62);
            this.grpRotate.SetBounds(124, 2, 116, 62);
            int lx = 6;
            foreach (var dl in new DragLabel[] { this.dlMoveX, this.dlMoveY, this.dlMoveZ })
            {
                dl.SetBounds(lx, 18, 32, 36);
                this.grpMove.Controls.Add(dl);
                lx += 36;
            }
            lx = 6;
            foreach (var dl in new DragLabel[] { this.dlRotateX, this.dlRotateY, this.dlRotateZ })
            {
                dl.SetBounds(lx, 18, 32, 36);
                this.grpRotate.Controls.Add(dl);
                lx += 36;
            }
            this.tabPage1.Controls.Add(this.grpMove);
            this.tabPage1.Controls.Add(this.grpRotate);
            this.btnResetBone.SetBounds(4, 66, 80, 22);
            this.btnUnlock.SetBounds(88, 66, 60, 22);
            this.tabPage1.Controls.Add(this.btnResetBone);
            this.tabPage1.Controls.Add(this.btnUnlock);
            int ty = 4;
            foreach (var row in new System.Windows.Forms.Control[][] {
                new System.Windows.Forms.Control[] { this.txtIMoveX, this.txtIMoveY, this.txtIMoveZ, this.btnIMove },
                new System.Windows.Forms.Control[] { this.txtIRotateX, this.txtIRotateY, this.txtIRotateZ, this.btnIRotate } })
            {
                int tx = 4;
                foreach (var c in row)
                {
                    c.SetBounds(tx, ty, c is System.Windows.Forms.Button ? 56 : 52, 22);
                    this.tabPage2.Controls.Add(c);
                    tx += c.Width + 2;
                }
                ty += 26;
            }
            int sx = 4;
            foreach (var c in new System.Windows.Forms.Control[] { this.txtIScaleX, this.txtIScaleY, this.txtIScaleZ, this.btnIScale })
            {
                c.SetBounds(sx, 4, c is System.Windows.Forms.Button ? 56 : 52, 22);
                this.tabPage3.Controls.Add(c);
                sx += c.Width + 2;
            }
            this.btnScaleXCopy.SetBounds(4, 30, 56, 22);
            this.chkScaleOffset.SetBounds(64, 30, 80, 22);
            this.tabPage3.Controls.Add(this.btnScaleXCopy);
            this.tabPage3.Controls.Add(this.chkScaleOffset);
            this.panel1.Controls.Add(this.tabControl1);

            // 表情
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label45.Dock = System.Windows.Forms.DockStyle.Top;
            this.label45.Height = 14;
            this.lstMorph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstMorph.IntegralHeight = false;
            this.grpMorph.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.grpMorph.Height = 76;
            this.trkMorphValue.SetBounds(4, 14, 150, 30);
            this.trkMorphValue.Maximum = 100;
            this.trkMorphValue.TickFrequency = 10;
            this.txtMorphValue.SetBounds(158, 16, 44, 20);
            this.label2.SetBounds(206, 18, 30, 14);
            this.btnMorphValue_0.SetBounds(4, 48, 32, 22);
            this.btnMorphValue_05.SetBounds(40, 48, 32, 22);
            this.btnMorphValue_1.SetBounds(76, 48, 32, 22);
            this.btnSetMotionMorph.SetBounds(112, 48, 70, 22);
            this.grpMorph.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.trkMorphValue, this.txtMorphValue, this.label2, this.btnMorphValue_0, this.btnMorphValue_05, this.btnMorphValue_1, this.btnSetMotionMorph });
            this.panel2.Controls.Add(this.lstMorph);
            this.panel2.Controls.Add(this.label45);
            this.panel2.Controls.Add(this.grpMorph);
            this.splitContainer2.Panel2.Controls.Add(this.panel2);
            this.splitContainer2.Panel2.Controls.Add(this.panel1);

            // フォーム
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 570);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.tsOperate);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "TransformView";
            this.Text = "TransformView";
            this.KeyPreview = true;

            this.lstBone.SelectedIndexChanged += this.lstBone_SelectedIndexChanged;
            this.lstMorph.SelectedIndexChanged += this.lstMorph_SelectedIndexChanged;
            this.btnResetBone.Click += this.btnResetBone_Click;
            this.MenuItem_InitializePose.Click += this.MenuItem_InitializePose_Click;
            this.btnUnlock.Click += this.btnUnlock_Click;
            this.btnIRotate.Click += this.btnIRotate_Click;
            this.btnIMove.Click += this.btnIMove_Click;
            this.btnIRotate.MouseDown += this.btnIRotate_MouseDown;
            this.btnIMove.MouseDown += this.btnIMove_MouseDown;
            this.btnIScale.MouseDown += this.btnIScale_MouseDown;
            this.btnIScale.Click += this.btnIScale_Click;
            this.btnScaleXCopy.Click += this.btnScaleXCopy_Click;
            this.txtMorphValue.KeyDown += this.txtMorphValue_KeyDown;
            this.trkMorphValue.ValueChanged += this.trkMorphValue_ValueChanged;
            this.btnMorphValue_0.Click += this.btnMorphValue_0_Click;
            this.btnMorphValue_05.Click += this.btnMorphValue_05_Click;
            this.btnMorphValue_1.Click += this.btnMorphValue_1_Click;
            this.btnSetMotionMorph.Click += this.btnSetMotionMorph_Click;
            this.MenuItem_InitializeMorph.Click += this.MenuItem_InitializeMorph_Click;
            this.MenuItem_Initialize.Click += this.MenuItem_Initialize_Click;
            this.MenuItem_Unreg.Click += this.MenuItem_Unreg_Click;
            this.clIK.ItemCheck += this.clIK_ItemCheck;
            this.CMenuItem_IKOn.Click += this.CMenuItem_IKOn_Click;
            this.CMenuItem_IKOff.Click += this.CMenuItem_IKOff_Click;
            this.MenuItem_Node_Update.Click += this.MenuItem_Node_Update_Click;
            this.MenuItem_Expand.Click += this.MenuItem_Expand_Click;
            this.tvNode.AfterSelect += this.tvNode_AfterSelect;
            this.tvNode.NodeMouseClick += this.tvNode_NodeMouseClick;
            this.tvBoneTree.AfterSelect += this.tvBoneTree_AfterSelect;
            this.tvBoneTree.NodeMouseClick += this.tvBoneTree_NodeMouseClick;
            this.ResumeLayout(false);
            this.PerformLayout();
            ldr.Instance.load_resources(this);
        }

        #endregion
    }
}
