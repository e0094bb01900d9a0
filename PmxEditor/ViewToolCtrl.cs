/*
 * A WinForms user control that holds a single toolstrip of toggle buttons for the 3D view, plus a
 * display-mode drop-down with a nested submenu for the four additional UV channels.
 * InitializeComponent builds every item and sets its layout, then passes the control to
 * ldr.Instance.load_resources. Each item is exposed through a read-only property, so outside code
 * reads the checked state and attaches handlers, since no handlers are attached here. CheckMode
 * keeps one mode entry checked at a time, and the constructor shrinks the control to the
 * toolstrip's height.
 */
using System.Collections.Generic;
using System.Windows.Forms;


namespace PmxEditor
{
	/// <summary>
	/// 3D view用の上部バー
	/// </summary>
	class ViewToolCtrl : UserControl
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The order of this strip's Items array sets the left-to-right placement, which differs
		/// from the order of the field declarations here.
		/// </summary>
		private ExtToolStrip toolStrip1;
		private ToolStripButton tb1_Bone;
		private ToolStripButton tb2_Vertex;
		private ToolStripButton tb3_VertexS;
		private ToolStripButton tb4_BoneI;
		private ToolStripButton tb5_FaceS;
		private ToolStripButton tb6_Normal;
		private ToolStripButton tb7_NormalS;
		private ToolStripButton tb8_Body;
		private ToolStripButton tb9_SolidBody;
		private ToolStripButton tb10_Joint;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton tb11_Weight;
		private ToolStripButton tb12_WeightOnly;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton tb13_ColorType;
		private ToolStripSeparator toolStripSeparator3;
		/// <summary>
		/// Drop-down that lists the display modes; its additional-UV entry opens a second submenu
		/// with four channel items and a separate W toggle.
		/// </summary>
		private ToolStripDropDownButton tb14_ShowMode;
		private ToolStripMenuItem MenuItem_Mode1_Solid;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripMenuItem MenuItem_Mode2_Flat;
		private ToolStripMenuItem MenuItem_Mode3_Wire;
		private ToolStripButton tb15_Edge;
		private ToolStripSeparator toolStripSeparator5;
		private ToolStripButton tb16_PerseOff;
		private ToolStripMenuItem MenuItem_Mode4_EdgeWire;
		private ToolStripMenuItem MenuItem_Mode5_SolidWire;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem MenuItem_Mode6_Weight;
		private ToolStripMenuItem MenuItem_Mode7_UV;
		private ToolStripMenuItem MenuItem_Mode8_UVA;
		private ToolStripMenuItem MenuItem_Mode8_UVA1;
		private ToolStripMenuItem MenuItem_Mode8_UVA2;
		private ToolStripMenuItem MenuItem_Mode8_UVA3;
		private ToolStripMenuItem MenuItem_Mode8_UVA4;
		private ToolStripSeparator toolStripMenuItem6;
		private ToolStripMenuItem MenuItem_Mode8_UVA_FixW1;
		private ToolStripButton tb17_FloorShadow;
		private ToolStripButton tb18_SelfShadow;
		private ToolStripSeparator toolStripSeparator6;
		private ToolStripButton tb19_Axis;
		private ToolStripMenuItem MenuItem_Mode6b_WeightType;
		private ToolStripButton tb20_FrontVertex;

		/// <summary>
		/// clean up all resources
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// The designer container is disposed only on an explicit Dispose (disposing true) and
			// only if it exists; the toolstrip is a child in Controls and is released through
			// base.Dispose.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		//-----------------
		// ビューツールを再生成
		//-----------------
		private void InitializeComponent()
		{
			this.toolStrip1 = new System.Windows.Forms.ExtToolStrip();
			this.tb1_Bone = new System.Windows.Forms.ToolStripButton();
			this.tb2_Vertex = new System.Windows.Forms.ToolStripButton();
			this.tb3_VertexS = new System.Windows.Forms.ToolStripButton();
			this.tb4_BoneI = new System.Windows.Forms.ToolStripButton();
			this.tb5_FaceS = new System.Windows.Forms.ToolStripButton();
			this.tb6_Normal = new System.Windows.Forms.ToolStripButton();
			this.tb7_NormalS = new System.Windows.Forms.ToolStripButton();
			this.tb8_Body = new System.Windows.Forms.ToolStripButton();
			this.tb9_SolidBody = new System.Windows.Forms.ToolStripButton();
			this.tb10_Joint = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tb20_FrontVertex = new System.Windows.Forms.ToolStripButton();
			this.tb11_Weight = new System.Windows.Forms.ToolStripButton();
			this.tb12_WeightOnly = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tb19_Axis = new System.Windows.Forms.ToolStripButton();
			this.tb13_ColorType = new System.Windows.Forms.ToolStripButton();
			this.tb15_Edge = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.tb14_ShowMode = new System.Windows.Forms.ToolStripDropDownButton();
			this.MenuItem_Mode1_Solid = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_Mode2_Flat = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_Mode3_Wire = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_Mode5_SolidWire = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_Mode4_EdgeWire = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_Mode6_Weight = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_Mode6b_WeightType = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_Mode7_UV = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_Mode8_UVA = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_Mode8_UVA1 = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_Mode8_UVA2 = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_Mode8_UVA3 = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_Mode8_UVA4 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_Mode8_UVA_FixW1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.tb17_FloorShadow = new System.Windows.Forms.ToolStripButton();
			this.tb18_SelfShadow = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.tb16_PerseOff = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tb1_Bone,
            this.tb2_Vertex,
            this.tb3_VertexS,
            this.tb4_BoneI,
            this.tb5_FaceS,
            this.tb6_Normal,
            this.tb7_NormalS,
            this.tb8_Body,
            this.tb9_SolidBody,
            this.tb10_Joint,
            this.toolStripSeparator1,
            this.tb20_FrontVertex,
            this.tb11_Weight,
            this.tb12_WeightOnly,
            this.toolStripSeparator2,
            this.tb19_Axis,
            this.tb13_ColorType,
            this.tb15_Edge,
            this.toolStripSeparator3,
            this.tb14_ShowMode,
            this.toolStripSeparator4,
            this.tb17_FloorShadow,
            this.tb18_SelfShadow,
            this.toolStripSeparator5,
            this.tb16_PerseOff,
            this.toolStripSeparator6});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip1.Size = new System.Drawing.Size(717, 25);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// tb1_Bone
			// 
			this.tb1_Bone.CheckOnClick = true;
			this.tb1_Bone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tb1_Bone.Image = global::PmxEditorLib.Properties.Resources.ic01_bone;
			this.tb1_Bone.ImageTransparentColor = System.Drawing.Color.White;
			this.tb1_Bone.Name = "tb1_Bone";
			this.tb1_Bone.Size = new System.Drawing.Size(23, 22);
			this.tb1_Bone.Text = "骨骼";
			// 
			// tb2_Vertex
			// 
			this.tb2_Vertex.CheckOnClick = true;
			this.tb2_Vertex.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tb2_Vertex.Image = global::PmxEditorLib.Properties.Resources.ic02_vertex;
			this.tb2_Vertex.ImageTransparentColor = System.Drawing.Color.White;
			this.tb2_Vertex.Name = "tb2_Vertex";
			this.tb2_Vertex.Size = new System.Drawing.Size(23, 22);
			this.tb2_Vertex.Text = "頂点";
			// 
			// tb3_VertexS
			// 
			this.tb3_VertexS.CheckOnClick = true;
			this.tb3_VertexS.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tb3_VertexS.Image = global::PmxEditorLib.Properties.Resources.ic03_vertexS;
			this.tb3_VertexS.ImageTransparentColor = System.Drawing.Color.White;
			this.tb3_VertexS.Name = "tb3_VertexS";
			this.tb3_VertexS.Size = new System.Drawing.Size(23, 22);
			this.tb3_VertexS.Text = "选择顶点";
			// 
			// tb4_BoneI
			// 
			this.tb4_BoneI.CheckOnClick = true;
			this.tb4_BoneI.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tb4_BoneI.Image = global::PmxEditorLib.Properties.Resources.ic04_boneI;
			this.tb4_BoneI.ImageTransparentColor = System.Drawing.Color.White;
			this.tb4_BoneI.Name = "tb4_BoneI";
			this.tb4_BoneI.Size = new System.Drawing.Size(23, 22);
			this.tb4_BoneI.Text = "不显示骨骼";
			// 
			// tb5_FaceS
			// 
			this.tb5_FaceS.CheckOnClick = true;
			this.tb5_FaceS.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tb5_FaceS.Image = global::PmxEditorLib.Properties.Resources.ic05_faceS;
			this.tb5_FaceS.ImageTransparentColor = System.Drawing.Color.White;
			this.tb5_FaceS.Name = "tb5_FaceS";
			this.tb5_FaceS.Size = new System.Drawing.Size(23, 22);
			this.tb5_FaceS.Text = "选择面";
			// 
			// tb6_Normal
			// 
			this.tb6_Normal.CheckOnClick = true;
			this.tb6_Normal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tb6_Normal.Image = global::PmxEditorLib.Properties.Resources.ic06_normal;
			this.tb6_Normal.ImageTransparentColor = System.Drawing.Color.White;
			this.tb6_Normal.Name = "tb6_Normal";
			this.tb6_Normal.Size = new System.Drawing.Size(23, 22);
			this.tb6_Normal.Text = "法线";
			// 
			// tb7_NormalS
			// 
			this.tb7_NormalS.CheckOnClick = true;
			this.tb7_NormalS.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tb7_NormalS.Image = global::PmxEditorLib.Properties.Resources.ic07_normalS;
			this.tb7_NormalS.ImageTransparentColor = System.Drawing.Color.White;
			this.tb7_NormalS.Name = "tb7_NormalS";
			this.tb7_NormalS.Size = new System.Drawing.Size(23, 22);
			this.tb7_NormalS.Text = "选择法线";
			// 
			// tb8_Body
			// 
			this.tb8_Body.CheckOnClick = true;
			this.tb8_Body.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tb8_Body.Image = global::PmxEditorLib.Properties.Resources.ic08_body;
			this.tb8_Body.ImageTransparentColor = System.Drawing.Color.White;
			this.tb8_Body.Name = "tb8_Body";
			this.tb8_Body.Size = new System.Drawing.Size(23, 22);
			this.tb8_Body.Text = "刚体(线)";
			// 
			// tb9_SolidBody
			// 
			this.tb9_SolidBody.CheckOnClick = true;
			this.tb9_SolidBody.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tb9_SolidBody.Image = global::PmxEditorLib.Properties.Resources.ic09_solidBody;
			this.tb9_SolidBody.ImageTransparentColor = System.Drawing.Color.White;
			this.tb9_SolidBody.Name = "tb9_SolidBody";
			this.tb9_SolidBody.Size = new System.Drawing.Size(23, 22);
			this.tb9_SolidBody.Text = "剛体(形)";
			// 
			// tb10_Joint
			// 
			this.tb10_Joint.CheckOnClick = true;
			this.tb10_Joint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tb10_Joint.Image = global::PmxEditorLib.Properties.Resources.ic10_joint;
			this.tb10_Joint.ImageTransparentColor = System.Drawing.Color.White;
			this.tb10_Joint.Name = "tb10_Joint";
			this.tb10_Joint.Size = new System.Drawing.Size(23, 22);
			this.tb10_Joint.Text = "Joint";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// tb20_FrontVertex
			// 
			this.tb20_FrontVertex.CheckOnClick = true;
			this.tb20_FrontVertex.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tb20_FrontVertex.Image = global::PmxEditorLib.Properties.Resources.tb20_FrontVertex;
			this.tb20_FrontVertex.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tb20_FrontVertex.Name = "tb20_FrontVertex";
			this.tb20_FrontVertex.Size = new System.Drawing.Size(36, 22);
			this.tb20_FrontVertex.Text = "表頂";
			this.tb20_FrontVertex.ToolTipText = "仅正侧面的顶点";
			// 
			// tb11_Weight
			// 
			this.tb11_Weight.CheckOnClick = true;
			this.tb11_Weight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tb11_Weight.Image = global::PmxEditorLib.Properties.Resources.ic11_weight;
			this.tb11_Weight.ImageTransparentColor = System.Drawing.Color.White;
			this.tb11_Weight.Name = "tb11_Weight";
			this.tb11_Weight.Size = new System.Drawing.Size(23, 22);
			this.tb11_Weight.Text = "显示骨骼权重";
			// 
			// tb12_WeightOnly
			// 
			this.tb12_WeightOnly.CheckOnClick = true;
			this.tb12_WeightOnly.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tb12_WeightOnly.Image = global::PmxEditorLib.Properties.Resources.tb12_WeightOnly;
			this.tb12_WeightOnly.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tb12_WeightOnly.Name = "tb12_WeightOnly";
			this.tb12_WeightOnly.Size = new System.Drawing.Size(24, 22);
			this.tb12_WeightOnly.Text = "仅";
			this.tb12_WeightOnly.ToolTipText = "仅影响顶点";
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// tb19_Axis
			// 
			this.tb19_Axis.CheckOnClick = true;
			this.tb19_Axis.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tb19_Axis.Image = global::PmxEditorLib.Properties.Resources.tb19_Axis;
			this.tb19_Axis.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tb19_Axis.Name = "tb19_Axis";
			this.tb19_Axis.Size = new System.Drawing.Size(24, 22);
			this.tb19_Axis.Text = "轴";
			this.tb19_Axis.ToolTipText = "轴平面";
			// 
			// tb13_ColorType
			// 
			this.tb13_ColorType.CheckOnClick = true;
			this.tb13_ColorType.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tb13_ColorType.Image = global::PmxEditorLib.Properties.Resources.ic13_mmd;
			this.tb13_ColorType.ImageTransparentColor = System.Drawing.Color.White;
			this.tb13_ColorType.Name = "tb13_ColorType";
			this.tb13_ColorType.Size = new System.Drawing.Size(23, 22);
			this.tb13_ColorType.Text = "Toon适应";
			this.tb13_ColorType.ToolTipText = "Toon适应";
			// 
			// tb15_Edge
			// 
			this.tb15_Edge.CheckOnClick = true;
			this.tb15_Edge.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tb15_Edge.Image = global::PmxEditorLib.Properties.Resources.tb15_Edge;
			this.tb15_Edge.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tb15_Edge.Name = "tb15_Edge";
			this.tb15_Edge.Size = new System.Drawing.Size(36, 22);
			this.tb15_Edge.Text = "Edge";
			this.tb15_Edge.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.tb15_Edge.ToolTipText = "エッジ表示";
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// tb14_ShowMode
			// 
			this.tb14_ShowMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tb14_ShowMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Mode1_Solid,
            this.MenuItem_Mode2_Flat,
            this.toolStripMenuItem1,
            this.MenuItem_Mode3_Wire,
            this.MenuItem_Mode5_SolidWire,
            this.MenuItem_Mode4_EdgeWire,
            this.toolStripMenuItem2,
            this.MenuItem_Mode6_Weight,
            this.MenuItem_Mode6b_WeightType,
            this.MenuItem_Mode7_UV,
            this.MenuItem_Mode8_UVA});
			this.tb14_ShowMode.Font = new System.Drawing.Font("メイリオ", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.tb14_ShowMode.Image = global::PmxEditorLib.Properties.Resources.tb14_ShowMode;
			this.tb14_ShowMode.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tb14_ShowMode.Name = "tb14_ShowMode";
			this.tb14_ShowMode.Size = new System.Drawing.Size(52, 22);
			this.tb14_ShowMode.Text = "mode";
			this.tb14_ShowMode.ToolTipText = "显示形式";
			// 
			// MenuItem_Mode1_Solid
			// 
			this.MenuItem_Mode1_Solid.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.MenuItem_Mode1_Solid.Name = "MenuItem_Mode1_Solid";
			this.MenuItem_Mode1_Solid.Size = new System.Drawing.Size(162, 22);
			this.MenuItem_Mode1_Solid.Text = "普通(&N)";
			this.MenuItem_Mode1_Solid.ToolTipText = "普通显示";
			// 
			// MenuItem_Mode2_Flat
			// 
			this.MenuItem_Mode2_Flat.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.MenuItem_Mode2_Flat.Name = "MenuItem_Mode2_Flat";
			this.MenuItem_Mode2_Flat.Size = new System.Drawing.Size(162, 22);
			this.MenuItem_Mode2_Flat.Text = "Flat(&F)";
			this.MenuItem_Mode2_Flat.ToolTipText = "平面显示";
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(159, 6);
			// 
			// MenuItem_Mode3_Wire
			// 
			this.MenuItem_Mode3_Wire.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.MenuItem_Mode3_Wire.Name = "MenuItem_Mode3_Wire";
			this.MenuItem_Mode3_Wire.Size = new System.Drawing.Size(162, 22);
			this.MenuItem_Mode3_Wire.Text = "Wire(&W)";
			this.MenuItem_Mode3_Wire.ToolTipText = "Wire显示";
			// 
			// MenuItem_Mode5_SolidWire
			// 
			this.MenuItem_Mode5_SolidWire.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.MenuItem_Mode5_SolidWire.Name = "MenuItem_Mode5_SolidWire";
			this.MenuItem_Mode5_SolidWire.Size = new System.Drawing.Size(162, 22);
			this.MenuItem_Mode5_SolidWire.Text = "Wire＋(&P)";
			this.MenuItem_Mode5_SolidWire.ToolTipText = "追加显示Wire";
			// 
			// MenuItem_Mode4_EdgeWire
			// 
			this.MenuItem_Mode4_EdgeWire.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.MenuItem_Mode4_EdgeWire.Name = "MenuItem_Mode4_EdgeWire";
			this.MenuItem_Mode4_EdgeWire.Size = new System.Drawing.Size(162, 22);
			this.MenuItem_Mode4_EdgeWire.Text = "Wire2(&E)";
			this.MenuItem_Mode4_EdgeWire.ToolTipText = "ワイヤー表示(輪郭のみ)";
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(159, 6);
			// 
			// MenuItem_Mode6_Weight
			// 
			this.MenuItem_Mode6_Weight.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.MenuItem_Mode6_Weight.Name = "MenuItem_Mode6_Weight";
			this.MenuItem_Mode6_Weight.Size = new System.Drawing.Size(162, 22);
			this.MenuItem_Mode6_Weight.Text = "Weight(&D)";
			this.MenuItem_Mode6_Weight.ToolTipText = "显示Wire";
			// 
			// MenuItem_Mode6b_WeightType
			// 
			this.MenuItem_Mode6b_WeightType.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.MenuItem_Mode6b_WeightType.Name = "MenuItem_Mode6b_WeightType";
			this.MenuItem_Mode6b_WeightType.Size = new System.Drawing.Size(162, 22);
			this.MenuItem_Mode6b_WeightType.Text = "WeightType(&T)";
			this.MenuItem_Mode6b_WeightType.ToolTipText = "显示权重类型";
			// 
			// MenuItem_Mode7_UV
			// 
			this.MenuItem_Mode7_UV.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.MenuItem_Mode7_UV.Name = "MenuItem_Mode7_UV";
			this.MenuItem_Mode7_UV.Size = new System.Drawing.Size(162, 22);
			this.MenuItem_Mode7_UV.Text = "UV(&U)";
			this.MenuItem_Mode7_UV.ToolTipText = "UV显示";
			// 
			// MenuItem_Mode8_UVA
			// 
			this.MenuItem_Mode8_UVA.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Mode8_UVA1,
            this.MenuItem_Mode8_UVA2,
            this.MenuItem_Mode8_UVA3,
            this.MenuItem_Mode8_UVA4,
            this.toolStripMenuItem6,
            this.MenuItem_Mode8_UVA_FixW1});
			this.MenuItem_Mode8_UVA.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.MenuItem_Mode8_UVA.Name = "MenuItem_Mode8_UVA";
			this.MenuItem_Mode8_UVA.Size = new System.Drawing.Size(162, 22);
			this.MenuItem_Mode8_UVA.Text = "追加UV(&A)";
			this.MenuItem_Mode8_UVA.ToolTipText = "追加UV显示";
			// 
			// MenuItem_Mode8_UVA1
			// 
			this.MenuItem_Mode8_UVA1.Name = "MenuItem_Mode8_UVA1";
			this.MenuItem_Mode8_UVA1.Size = new System.Drawing.Size(159, 22);
			this.MenuItem_Mode8_UVA1.Text = "追加UV1(&1)";
			this.MenuItem_Mode8_UVA1.ToolTipText = "追加UV1显示";
			// 
			// MenuItem_Mode8_UVA2
			// 
			this.MenuItem_Mode8_UVA2.Name = "MenuItem_Mode8_UVA2";
			this.MenuItem_Mode8_UVA2.Size = new System.Drawing.Size(159, 22);
			this.MenuItem_Mode8_UVA2.Text = "追加UV2(&2)";
			this.MenuItem_Mode8_UVA2.ToolTipText = "追加UV2显示";
			// 
			// MenuItem_Mode8_UVA3
			// 
			this.MenuItem_Mode8_UVA3.Name = "MenuItem_Mode8_UVA3";
			this.MenuItem_Mode8_UVA3.Size = new System.Drawing.Size(159, 22);
			this.MenuItem_Mode8_UVA3.Text = "追加UV3(&3)";
			this.MenuItem_Mode8_UVA3.ToolTipText = "追加UV3显示";
			// 
			// MenuItem_Mode8_UVA4
			// 
			this.MenuItem_Mode8_UVA4.Name = "MenuItem_Mode8_UVA4";
			this.MenuItem_Mode8_UVA4.Size = new System.Drawing.Size(159, 22);
			this.MenuItem_Mode8_UVA4.Text = "追加UV4(&4)";
			this.MenuItem_Mode8_UVA4.ToolTipText = "追加UV4显示";
			// 
			// toolStripMenuItem6
			// 
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			this.toolStripMenuItem6.Size = new System.Drawing.Size(156, 6);
			// 
			// MenuItem_Mode8_UVA_FixW1
			// 
			this.MenuItem_Mode8_UVA_FixW1.CheckOnClick = true;
			this.MenuItem_Mode8_UVA_FixW1.Name = "MenuItem_Mode8_UVA_FixW1";
			this.MenuItem_Mode8_UVA_FixW1.Size = new System.Drawing.Size(159, 22);
			this.MenuItem_Mode8_UVA_FixW1.Text = "W值1.0固定(&F)";
			this.MenuItem_Mode8_UVA_FixW1.ToolTipText = "追加UV的W値固定成1.0";
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// tb17_FloorShadow
			// 
			this.tb17_FloorShadow.CheckOnClick = true;
			this.tb17_FloorShadow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tb17_FloorShadow.Image = global::PmxEditorLib.Properties.Resources.tb17_FloorShadow;
			this.tb17_FloorShadow.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tb17_FloorShadow.Name = "tb17_FloorShadow";
			this.tb17_FloorShadow.Size = new System.Drawing.Size(24, 22);
			this.tb17_FloorShadow.Text = "影";
			this.tb17_FloorShadow.ToolTipText = "地面影";
			// 
			// tb18_SelfShadow
			// 
			this.tb18_SelfShadow.CheckOnClick = true;
			this.tb18_SelfShadow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tb18_SelfShadow.Image = global::PmxEditorLib.Properties.Resources.tb18_SelfShadow;
			this.tb18_SelfShadow.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tb18_SelfShadow.Name = "tb18_SelfShadow";
			this.tb18_SelfShadow.Size = new System.Drawing.Size(32, 22);
			this.tb18_SelfShadow.Text = "S影";
			this.tb18_SelfShadow.ToolTipText = "本影";
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// 
			// tb16_PerseOff
			// 
			this.tb16_PerseOff.CheckOnClick = true;
			this.tb16_PerseOff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tb16_PerseOff.Image = global::PmxEditorLib.Properties.Resources.tb16_PerseOff;
			this.tb16_PerseOff.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tb16_PerseOff.Name = "tb16_PerseOff";
			this.tb16_PerseOff.Size = new System.Drawing.Size(24, 22);
			this.tb16_PerseOff.Text = "正";
			this.tb16_PerseOff.ToolTipText = "路径OFF";
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
			// 
			// ViewToolCtrl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.toolStrip1);
			this.Name = "ViewToolCtrl";
			this.Size = new System.Drawing.Size(717, 34);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
			ldr.Instance.load_resources(this);
		}
		#endregion


		//--------------------
		// ビューのモード
		//--------------------
		public enum TB_ModeType
		{
			/// <summary>
			/// The order here differs from the drop-down order, where SolidWire comes before
			/// EdgeWire. The additional-UV parent item has no value; only its four children do.
			/// </summary>
			Mode1_Solid,
			Mode2_Flat,
			Mode3_Wire,
			Mode4_EdgeWire,
			Mode5_SolidWire,
			Mode6_Weight,
			Mode6b_WeightType,
			Mode7_UV,
			/// <summary>
			/// Each UVA value maps to one entry in the additional-UV submenu. The W-fixed toggle in
			/// that submenu is not a mode and keeps its own check state.
			/// </summary>
			Mode8_UVA1,
			Mode8_UVA2,
			Mode8_UVA3,
			Mode8_UVA4,
		}

		//--------------------
		// コントロールのアクセス
		//--------------------
		public ToolStripButton TB_Bone { get { return this.tb1_Bone; } }
		/// <summary>
		/// These accessors return the designer items themselves, so callers can set Checked, read
		/// state and subscribe to events, but cannot replace an item.
		/// </summary>
		public ToolStripButton TB_Vertex { get { return this.tb2_Vertex; } }
		public ToolStripButton TB_VertexS { get { return this.tb3_VertexS; } }
		public ToolStripButton TB_BoneI { get { return this.tb4_BoneI; } }
		public ToolStripButton TB_FaceS { get { return this.tb5_FaceS; } }
		public ToolStripButton TB_Normal { get { return this.tb6_Normal; } }
		public ToolStripButton TB_NormalS { get { return this.tb7_NormalS; } }
		public ToolStripButton TB_Body { get { return this.tb8_Body; } }
		public ToolStripButton TB_SolidBody { get { return this.tb9_SolidBody; } }
		public ToolStripButton TB_Joint { get { return this.tb10_Joint; } }
		public ToolStripButton TB_FrontVertex { get { return this.tb20_FrontVertex; } }
		public ToolStripButton TB_Weight { get { return this.tb11_Weight; } }
		public ToolStripButton TB_WeightOnly { get { return this.tb12_WeightOnly; } }
		public ToolStripButton TB_ColorType { get { return this.tb13_ColorType; } }
		public ToolStripButton TB_Edge { get { return this.tb15_Edge; } }
		public ToolStripButton TB_Axis { get { return this.tb19_Axis; } }
		public ToolStripDropDownButton TB_ShowMode { get { return this.tb14_ShowMode; } }
		/// <summary>
		/// The mode items do not set CheckOnClick, so clicking one does not move its check mark;
		/// callers have to call CheckMode for that.
		/// </summary>
		public ToolStripMenuItem TB_Mode1_Solid { get { return this.MenuItem_Mode1_Solid; } }
		public ToolStripMenuItem TB_Mode2_Flat { get { return this.MenuItem_Mode2_Flat; } }
		public ToolStripMenuItem TB_Mode3_Wire { get { return this.MenuItem_Mode3_Wire; } }
		public ToolStripMenuItem TB_Mode4_EdgeWire { get { return this.MenuItem_Mode4_EdgeWire; } }
		public ToolStripMenuItem TB_Mode5_SolidWire { get { return this.MenuItem_Mode5_SolidWire; } }
		public ToolStripMenuItem TB_Mode6_Weight { get { return this.MenuItem_Mode6_Weight; } }
		public ToolStripMenuItem TB_Mode6b_WeightType { get { return this.MenuItem_Mode6b_WeightType; } }
		public ToolStripMenuItem TB_Mode7_UV { get { return this.MenuItem_Mode7_UV; } }
		public ToolStripMenuItem TB_Mode8_UVA { get { return this.MenuItem_Mode8_UVA; } }
		public ToolStripMenuItem TB_Mode8_UVA1 { get { return this.MenuItem_Mode8_UVA1; } }
		public ToolStripMenuItem TB_Mode8_UVA2 { get { return this.MenuItem_Mode8_UVA2; } }
		public ToolStripMenuItem TB_Mode8_UVA3 { get { return this.MenuItem_Mode8_UVA3; } }
		public ToolStripMenuItem TB_Mode8_UVA4 { get { return this.MenuItem_Mode8_UVA4; } }
		/// <summary>
		/// This is the only menu item with CheckOnClick, and CheckMode never clears it, so it
		/// toggles independently of the current mode.
		/// </summary>
		public ToolStripMenuItem TB_Mode8_UVA_FixW1 { get { return this.MenuItem_Mode8_UVA_FixW1; } }
		public ToolStripButton TB_SelfShadow { get { return this.tb18_SelfShadow; } }
		public ToolStripButton TB_FloorShadow { get { return this.tb17_FloorShadow; } }
		public ToolStripButton TB_PerseOff { get { return this.tb16_PerseOff; } }

		//--------------------
		// モードのチェック再設定
		//--------------------
		public void CheckMode(TB_ModeType mode)
		{
			// All twelve mode items are cleared first so that only the requested one ends up
			// checked; the UVA parent item and FixW1 are left as they are.
			this.TB_Mode1_Solid.Checked = false;
			this.TB_Mode2_Flat.Checked = false;
			this.TB_Mode3_Wire.Checked = false;
			this.TB_Mode4_EdgeWire.Checked = false;
			this.TB_Mode5_SolidWire.Checked = false;
			this.TB_Mode6_Weight.Checked = false;
			this.TB_Mode6b_WeightType.Checked = false;
			this.TB_Mode7_UV.Checked = false;
			this.TB_Mode8_UVA1.Checked = false;
			this.TB_Mode8_UVA2.Checked = false;
			this.TB_Mode8_UVA3.Checked = false;
			this.TB_Mode8_UVA4.Checked = false;
			// A value outside the enum matches no case and leaves every mode item unchecked. For
			// example, CheckMode(TB_ModeType.Mode8_UVA2) clears all twelve items and then checks
			// only the second entry of the additional-UV submenu.
			switch (mode)
			{
				case TB_ModeType.Mode1_Solid: this.TB_Mode1_Solid.Checked = true; break;
				case TB_ModeType.Mode2_Flat: this.TB_Mode2_Flat.Checked = true; break;
				case TB_ModeType.Mode3_Wire: this.TB_Mode3_Wire.Checked = true; break;
				case TB_ModeType.Mode4_EdgeWire: this.TB_Mode4_EdgeWire.Checked = true; break;
				case TB_ModeType.Mode5_SolidWire: this.TB_Mode5_SolidWire.Checked = true; break;
				case TB_ModeType.Mode6_Weight: this.TB_Mode6_Weight.Checked = true; break;
				case TB_ModeType.Mode6b_WeightType: this.TB_Mode6b_WeightType.Checked = true; break;
				case TB_ModeType.Mode7_UV: this.TB_Mode7_UV.Checked = true; break;
				case TB_ModeType.Mode8_UVA1: this.TB_Mode8_UVA1.Checked = true; break;
				case TB_ModeType.Mode8_UVA2: this.TB_Mode8_UVA2.Checked = true; break;
				case TB_ModeType.Mode8_UVA3: this.TB_Mode8_UVA3.Checked = true; break;
				case TB_ModeType.Mode8_UVA4: this.TB_Mode8_UVA4.Checked = true; break;
			}
		}

		//--------------
		// コンストラクタ
		//--------------
		public ViewToolCtrl()
		{
			// This must run first because it creates toolStrip1, which the next line reads.
			this.InitializeComponent();

			// Replaces the designer height of 34 with the toolstrip's own height, which removes
			// the empty strip below the bar.
			this.Height = this.toolStrip1.Height;
		}
	}
}
