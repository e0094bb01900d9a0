/*
 * Sets properties for the node-element menu, the rigid-body tab and the joint tab's limit fields,
 * and nests those controls in their containers.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using System.Xml.Serialization;

using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Form;


namespace PmxEditor
{
    partial class PmxForm : Form, IPXPmxConnector, IPEPmdConnector, IPEFormConnector
    {
        /// <summary>
        /// Creates no controls, so every control field it touches must already be constructed
        /// before this runs.
        /// </summary>
        private void InitializeComponentPart6()        
        {
            // 
            // CMenuItem_NodeElement_Up
            // 
            this.CMenuItem_NodeElement_Up.Text = "往上移动(&U)";
            // 
            // CMenuItem_NodeElement_Down
            // 
            this.CMenuItem_NodeElement_Down.Name = "CMenuItem_NodeElement_Down";
            this.CMenuItem_NodeElement_Down.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_NodeElement_Down.Size = new System.Drawing.Size(258, 22);
            this.CMenuItem_NodeElement_Down.Text = "往下移动(&D)";
            // 
            // toolStripMenuItem17
            // 
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            this.toolStripMenuItem17.Size = new System.Drawing.Size(255, 6);
            // 
            // CMenuItem_NodeElement_SelectAll
            // 
            this.CMenuItem_NodeElement_SelectAll.Name = "CMenuItem_NodeElement_SelectAll";
            this.CMenuItem_NodeElement_SelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_NodeElement_SelectAll.Size = new System.Drawing.Size(258, 22);
            this.CMenuItem_NodeElement_SelectAll.Text = "选择全部(&A)";
            // 
            // toolStripMenuItem56
            // 
            this.toolStripMenuItem56.Name = "toolStripMenuItem56";
            this.toolStripMenuItem56.Size = new System.Drawing.Size(255, 6);
            // 
            // CMenuItem_NodeElement_IndexCopy
            // 
            this.CMenuItem_NodeElement_IndexCopy.Name = "CMenuItem_NodeElement_IndexCopy";
            this.CMenuItem_NodeElement_IndexCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_NodeElement_IndexCopy.Size = new System.Drawing.Size(258, 22);
            this.CMenuItem_NodeElement_IndexCopy.Text = "Index复制(&X)";
            // 
            // CMenuItem_NodeElement_AddFromIndex
            // 
            this.CMenuItem_NodeElement_AddFromIndex.Name = "CMenuItem_NodeElement_AddFromIndex";
            this.CMenuItem_NodeElement_AddFromIndex.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_NodeElement_AddFromIndex.Size = new System.Drawing.Size(258, 22);
            this.CMenuItem_NodeElement_AddFromIndex.Text = "从Index复制当中追加(&V)";
            // 
            // lblNodeElement_Count
            // 
            this.lblNodeElement_Count.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNodeElement_Count.Location = new System.Drawing.Point(79, 74);
            this.lblNodeElement_Count.Name = "lblNodeElement_Count";
            this.lblNodeElement_Count.Size = new System.Drawing.Size(100, 12);
            this.lblNodeElement_Count.TabIndex = 5;
            this.lblNodeElement_Count.Text = "0";
            this.lblNodeElement_Count.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNodeElement_Jump
            // 
            this.txtNodeElement_Jump.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtNodeElement_Jump.Location = new System.Drawing.Point(16, 67);
            this.txtNodeElement_Jump.MinimumSize = new System.Drawing.Size(54, 19);
            this.txtNodeElement_Jump.Name = "txtNodeElement_Jump";
            this.txtNodeElement_Jump.Size = new System.Drawing.Size(54, 19);
            this.txtNodeElement_Jump.TabIndex = 4;
            this.txtNodeElement_Jump.Text = "0";
            this.txtNodeElement_Jump.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnNode_AddMorph
            // 
            this.btnNode_AddMorph.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNode_AddMorph.Location = new System.Drawing.Point(577, 38);
            this.btnNode_AddMorph.Name = "btnNode_AddMorph";
            this.btnNode_AddMorph.Size = new System.Drawing.Size(55, 23);
            this.btnNode_AddMorph.TabIndex = 2;
            this.btnNode_AddMorph.Text = "+追加";
            this.btnNode_AddMorph.UseVisualStyleBackColor = true;
            // 
            // tabPage9
            // 
            this.tabPage9.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage9.Controls.Add(this.ledBody);
            this.tabPage9.Controls.Add(this.groupBox18);
            this.tabPage9.Controls.Add(this.groupBox17);
            this.tabPage9.Controls.Add(this.pnlBody_BodyType);
            this.tabPage9.Controls.Add(this.groupBox16);
            this.tabPage9.Controls.Add(this.groupBox15);
            this.tabPage9.Controls.Add(this.cmbBody_Bone);
            this.tabPage9.Controls.Add(this.cmbBody_Group);
            this.tabPage9.Controls.Add(this.label85);
            this.tabPage9.Controls.Add(this.label83);
            this.tabPage9.Controls.Add(this.txtBody_Name);
            this.tabPage9.Controls.Add(this.label103);
            this.tabPage9.Controls.Add(this.label82);
            this.tabPage9.Controls.Add(this.jeBodyName);
            this.tabPage9.Controls.Add(this.lstBody);
            this.tabPage9.Controls.Add(this.lblBody_Count);
            this.tabPage9.Controls.Add(this.txtBody_Jump);
            this.tabPage9.Location = new System.Drawing.Point(4, 22);
            this.tabPage9.Name = "tabPage9";
            this.tabPage9.Size = new System.Drawing.Size(636, 310);
            this.tabPage9.TabIndex = 8;
            this.tabPage9.Text = "刚体";
            // 
            // ledBody
            // 
            this.ledBody.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ledBody.Location = new System.Drawing.Point(10, 286);
            this.ledBody.Name = "ledBody";
            this.ledBody.Size = new System.Drawing.Size(160, 20);
            this.ledBody.TabIndex = 16;
            // 
            // groupBox18
            // 
            this.groupBox18.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox18.Controls.Add(this.txtBody_RotZ);
            this.groupBox18.Controls.Add(this.txtBody_PosZ);
            this.groupBox18.Controls.Add(this.txtBody_RotX);
            this.groupBox18.Controls.Add(this.txtBody_Size3);
            this.groupBox18.Controls.Add(this.txtBody_Size2);
            this.groupBox18.Controls.Add(this.txtBody_Size1);
            this.groupBox18.Controls.Add(this.label114);
            this.groupBox18.Controls.Add(this.txtBody_PosX);
            this.groupBox18.Controls.Add(this.txtBody_RotY);
            this.groupBox18.Controls.Add(this.label111);
            this.groupBox18.Controls.Add(this.label113);
            this.groupBox18.Controls.Add(this.txtBody_PosY);
            this.groupBox18.Controls.Add(this.lblBody_SizeName3);
            this.groupBox18.Controls.Add(this.lblBody_SizeName2);
            this.groupBox18.Controls.Add(this.label112);
            this.groupBox18.Controls.Add(this.lblBody_SizeName1);
            this.groupBox18.Controls.Add(this.label110);
            this.groupBox18.Controls.Add(this.lblBody_Rotation);
            this.groupBox18.Controls.Add(this.lblBody_Position);
            this.groupBox18.Controls.Add(this.label109);
            this.groupBox18.Location = new System.Drawing.Point(337, 86);
            this.groupBox18.Name = "groupBox18";
            this.groupBox18.Size = new System.Drawing.Size(296, 113);
            this.groupBox18.TabIndex = 11;
            this.groupBox18.TabStop = false;
            this.groupBox18.Text = "尺寸／姿势";
            // 
            // txtBody_RotZ
            // 
            this.txtBody_RotZ.Location = new System.Drawing.Point(227, 88);
            this.txtBody_RotZ.Name = "txtBody_RotZ";
            this.txtBody_RotZ.Size = new System.Drawing.Size(62, 19);
            this.txtBody_RotZ.TabIndex = 19;
            this.txtBody_RotZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtBody_PosZ
            // 
            this.txtBody_PosZ.Location = new System.Drawing.Point(227, 63);
            this.txtBody_PosZ.Name = "txtBody_PosZ";
            this.txtBody_PosZ.Size = new System.Drawing.Size(62, 19);
            this.txtBody_PosZ.TabIndex = 12;
            this.txtBody_PosZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtBody_RotX
            // 
            this.txtBody_RotX.Location = new System.Drawing.Point(65, 88);
            this.txtBody_RotX.Name = "txtBody_RotX";
            this.txtBody_RotX.Size = new System.Drawing.Size(62, 19);
            this.txtBody_RotX.TabIndex = 15;
            this.txtBody_RotX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtBody_Size3
            // 
            this.txtBody_Size3.Location = new System.Drawing.Point(205, 37);
            this.txtBody_Size3.Name = "txtBody_Size3";
            this.txtBody_Size3.Size = new System.Drawing.Size(80, 19);
            this.txtBody_Size3.TabIndex = 5;
            this.txtBody_Size3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtBody_Size2
            // 
            this.txtBody_Size2.Location = new System.Drawing.Point(112, 37);
            this.txtBody_Size2.Name = "txtBody_Size2";
            this.txtBody_Size2.Size = new System.Drawing.Size(80, 19);
            this.txtBody_Size2.TabIndex = 4;
            this.txtBody_Size2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtBody_Size1
            // 
            this.txtBody_Size1.Location = new System.Drawing.Point(19, 37);
            this.txtBody_Size1.Name = "txtBody_Size1";
            this.txtBody_Size1.Size = new System.Drawing.Size(80, 19);
            this.txtBody_Size1.TabIndex = 3;
            this.txtBody_Size1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label114
            // 
            this.label114.AutoSize = true;
            this.label114.Location = new System.Drawing.Point(215, 91);
            this.label114.Name = "label114";
            this.label114.Size = new System.Drawing.Size(10, 12);
            this.label114.TabIndex = 18;
            this.label114.Text = "z";
            // 
            // txtBody_PosX
            // 
            this.txtBody_PosX.Location = new System.Drawing.Point(65, 63);
            this.txtBody_PosX.Name = "txtBody_PosX";
            this.txtBody_PosX.Size = new System.Drawing.Size(62, 19);
            this.txtBody_PosX.TabIndex = 8;
            this.txtBody_PosX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtBody_RotY
            // 
            this.txtBody_RotY.Location = new System.Drawing.Point(146, 88);
            this.txtBody_RotY.Name = "txtBody_RotY";
            this.txtBody_RotY.Size = new System.Drawing.Size(62, 19);
            this.txtBody_RotY.TabIndex = 17;
            this.txtBody_RotY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label111
            // 
            this.label111.AutoSize = true;
            this.label111.Location = new System.Drawing.Point(215, 66);
            this.label111.Name = "label111";
            this.label111.Size = new System.Drawing.Size(10, 12);
            this.label111.TabIndex = 11;
            this.label111.Text = "z";
            // 
            // label113
            // 
            this.label113.AutoSize = true;
            this.label113.Location = new System.Drawing.Point(132, 91);
            this.label113.Name = "label113";
            this.label113.Size = new System.Drawing.Size(11, 12);
            this.label113.TabIndex = 16;
            this.label113.Text = "y";
            // 
            // txtBody_PosY
            // 
            this.txtBody_PosY.Location = new System.Drawing.Point(146, 63);
            this.txtBody_PosY.Name = "txtBody_PosY";
            this.txtBody_PosY.Size = new System.Drawing.Size(62, 19);
            this.txtBody_PosY.TabIndex = 10;
            this.txtBody_PosY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblBody_SizeName3
            // 
            this.lblBody_SizeName3.AutoSize = true;
            this.lblBody_SizeName3.Location = new System.Drawing.Point(203, 22);
            this.lblBody_SizeName3.Name = "lblBody_SizeName3";
            this.lblBody_SizeName3.Size = new System.Drawing.Size(11, 12);
            this.lblBody_SizeName3.TabIndex = 2;
            this.lblBody_SizeName3.Text = "-";
            // 
            // lblBody_SizeName2
            // 
            this.lblBody_SizeName2.AutoSize = true;
            this.lblBody_SizeName2.Location = new System.Drawing.Point(113, 22);
            this.lblBody_SizeName2.Name = "lblBody_SizeName2";
            this.lblBody_SizeName2.Size = new System.Drawing.Size(11, 12);
            this.lblBody_SizeName2.TabIndex = 1;
            this.lblBody_SizeName2.Text = "-";
            // 
            // label112
            // 
            this.label112.AutoSize = true;
            this.label112.Location = new System.Drawing.Point(51, 91);
            this.label112.Name = "label112";
            this.label112.Size = new System.Drawing.Size(11, 12);
            this.label112.TabIndex = 14;
            this.label112.Text = "x";
            // 
            // lblBody_SizeName1
            // 
            this.lblBody_SizeName1.AutoSize = true;
            this.lblBody_SizeName1.ContextMenuStrip = this.contextValueCopy;
            this.lblBody_SizeName1.Location = new System.Drawing.Point(17, 21);
            this.lblBody_SizeName1.Name = "lblBody_SizeName1";
            this.lblBody_SizeName1.Size = new System.Drawing.Size(11, 12);
            this.lblBody_SizeName1.TabIndex = 0;
            this.lblBody_SizeName1.Text = "-";
            // 
            // label110
            // 
            this.label110.AutoSize = true;
            this.label110.Location = new System.Drawing.Point(132, 66);
            this.label110.Name = "label110";
            this.label110.Size = new System.Drawing.Size(11, 12);
            this.label110.TabIndex = 9;
            this.label110.Text = "y";
            // 
            // lblBody_Rotation
            // 
            this.lblBody_Rotation.AutoSize = true;
            this.lblBody_Rotation.ContextMenuStrip = this.contextValueCopy;
            this.lblBody_Rotation.Location = new System.Drawing.Point(15, 91);
            this.lblBody_Rotation.Name = "lblBody_Rotation";
            this.lblBody_Rotation.Size = new System.Drawing.Size(35, 12);
            this.lblBody_Rotation.TabIndex = 13;
            this.lblBody_Rotation.Text = "旋转 :";
            // 
            // lblBody_Position
            // 
            this.lblBody_Position.AutoSize = true;
            this.lblBody_Position.ContextMenuStrip = this.contextValueCopy;
            this.lblBody_Position.Location = new System.Drawing.Point(15, 66);
            this.lblBody_Position.Name = "lblBody_Position";
            this.lblBody_Position.Size = new System.Drawing.Size(35, 12);
            this.lblBody_Position.TabIndex = 6;
            this.lblBody_Position.Text = "位置 :";
            // 
            // label109
            // 
            this.label109.AutoSize = true;
            this.label109.Location = new System.Drawing.Point(51, 66);
            this.label109.Name = "label109";
            this.label109.Size = new System.Drawing.Size(11, 12);
            this.label109.TabIndex = 7;
            this.label109.Text = "x";
            // 
            // groupBox17
            // 
            this.groupBox17.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox17.Controls.Add(this.rdBody2_Capsule);
            this.groupBox17.Controls.Add(this.rdBody2_Box);
            this.groupBox17.Controls.Add(this.rdBody2_Sphere);
            this.groupBox17.Location = new System.Drawing.Point(180, 86);
            this.groupBox17.Name = "groupBox17";
            this.groupBox17.Size = new System.Drawing.Size(151, 46);
            this.groupBox17.TabIndex = 10;
            this.groupBox17.TabStop = false;
            this.groupBox17.Text = "形状";
            // 
            // rdBody2_Capsule
            // 
            this.rdBody2_Capsule.AutoSize = true;
            this.rdBody2_Capsule.Location = new System.Drawing.Point(87, 18);
            this.rdBody2_Capsule.Name = "rdBody2_Capsule";
            this.rdBody2_Capsule.Size = new System.Drawing.Size(61, 16);
            this.rdBody2_Capsule.TabIndex = 2;
            this.rdBody2_Capsule.TabStop = true;
            this.rdBody2_Capsule.Text = "胶囊型刚体";
            this.rdBody2_Capsule.UseVisualStyleBackColor = true;
            // 
            // rdBody2_Box
            // 
            this.rdBody2_Box.AutoSize = true;
            this.rdBody2_Box.Location = new System.Drawing.Point(46, 18);
            this.rdBody2_Box.Name = "rdBody2_Box";
            this.rdBody2_Box.Size = new System.Drawing.Size(35, 16);
            this.rdBody2_Box.TabIndex = 1;
            this.rdBody2_Box.TabStop = true;
            this.rdBody2_Box.Text = "箱";
            this.rdBody2_Box.UseVisualStyleBackColor = true;
            // 
            // rdBody2_Sphere
            // 
            this.rdBody2_Sphere.AutoSize = true;
            this.rdBody2_Sphere.Location = new System.Drawing.Point(11, 18);
            this.rdBody2_Sphere.Name = "rdBody2_Sphere";
            this.rdBody2_Sphere.Size = new System.Drawing.Size(35, 16);
            this.rdBody2_Sphere.TabIndex = 0;
            this.rdBody2_Sphere.TabStop = true;
            this.rdBody2_Sphere.Text = "球";
            this.rdBody2_Sphere.UseVisualStyleBackColor = true;
            // 
            // pnlBody_BodyType
            // 
            this.pnlBody_BodyType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBody_BodyType.Controls.Add(this.pictBodyMode3);
            this.pnlBody_BodyType.Controls.Add(this.pictBodyMode2);
            this.pnlBody_BodyType.Controls.Add(this.pictBodyMode1);
            this.pnlBody_BodyType.Controls.Add(this.rdBody1_Bone);
            this.pnlBody_BodyType.Controls.Add(this.rdBody1_Calc);
            this.pnlBody_BodyType.Controls.Add(this.rdBody1_CalcWithBone);
            this.pnlBody_BodyType.Location = new System.Drawing.Point(252, 43);
            this.pnlBody_BodyType.Name = "pnlBody_BodyType";
            this.pnlBody_BodyType.Size = new System.Drawing.Size(340, 32);
            this.pnlBody_BodyType.TabIndex = 9;
            // 
            // pictBodyMode3
            // 
            this.pictBodyMode3.BackColor = System.Drawing.Color.Yellow;
            this.pictBodyMode3.Location = new System.Drawing.Point(197, 23);
            this.pictBodyMode3.Name = "pictBodyMode3";
            this.pictBodyMode3.Size = new System.Drawing.Size(120, 2);
            this.pictBodyMode3.TabIndex = 16;
            this.pictBodyMode3.TabStop = false;
            // 
            // pictBodyMode2
            // 
            this.pictBodyMode2.BackColor = System.Drawing.Color.Yellow;
            this.pictBodyMode2.Location = new System.Drawing.Point(110, 23);
            this.pictBodyMode2.Name = "pictBodyMode2";
            this.pictBodyMode2.Size = new System.Drawing.Size(55, 2);
            this.pictBodyMode2.TabIndex = 16;
            this.pictBodyMode2.TabStop = false;
            // 
            // pictBodyMode1
            // 
            this.pictBodyMode1.BackColor = System.Drawing.Color.Yellow;
            this.pictBodyMode1.Location = new System.Drawing.Point(18, 23);
            this.pictBodyMode1.Name = "pictBodyMode1";
            this.pictBodyMode1.Size = new System.Drawing.Size(60, 2);
            this.pictBodyMode1.TabIndex = 16;
            this.pictBodyMode1.TabStop = false;
            // 
            // rdBody1_Bone
            // 
            this.rdBody1_Bone.AutoSize = true;
            this.rdBody1_Bone.Location = new System.Drawing.Point(3, 8);
            this.rdBody1_Bone.Name = "rdBody1_Bone";
            this.rdBody1_Bone.Size = new System.Drawing.Size(76, 16);
            this.rdBody1_Bone.TabIndex = 0;
            this.rdBody1_Bone.TabStop = true;
            this.rdBody1_Bone.Text = "追踪骨骼";
            this.rdBody1_Bone.UseVisualStyleBackColor = true;
            // 
            // rdBody1_Calc
            // 
            this.rdBody1_Calc.AutoSize = true;
            this.rdBody1_Calc.Location = new System.Drawing.Point(94, 8);
            this.rdBody1_Calc.Name = "rdBody1_Calc";
            this.rdBody1_Calc.Size = new System.Drawing.Size(71, 16);
            this.rdBody1_Calc.TabIndex = 1;
            this.rdBody1_Calc.TabStop = true;
            this.rdBody1_Calc.Text = "物理演算";
            this.rdBody1_Calc.UseVisualStyleBackColor = true;
            // 
            // rdBody1_CalcWithBone
            // 
            this.rdBody1_CalcWithBone.AutoSize = true;
            this.rdBody1_CalcWithBone.Location = new System.Drawing.Point(181, 8);
            this.rdBody1_CalcWithBone.Name = "rdBody1_CalcWithBone";
            this.rdBody1_CalcWithBone.Size = new System.Drawing.Size(138, 16);
            this.rdBody1_CalcWithBone.TabIndex = 2;
            this.rdBody1_CalcWithBone.TabStop = true;
            this.rdBody1_CalcWithBone.Text = "物理+骨骼位置配合";
            this.rdBody1_CalcWithBone.UseVisualStyleBackColor = true;
            // 
            // groupBox16
            // 
            this.groupBox16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox16.Controls.Add(this.label108);
            this.groupBox16.Controls.Add(this.label107);
            this.groupBox16.Controls.Add(this.label106);
            this.groupBox16.Controls.Add(this.label105);
            this.groupBox16.Controls.Add(this.label104);
            this.groupBox16.Controls.Add(this.txtBody_Friction);
            this.groupBox16.Controls.Add(this.txtBody_Restitution);
            this.groupBox16.Controls.Add(this.txtBody_RotationDamping);
            this.groupBox16.Controls.Add(this.txtBody_PositionDamping);
            this.groupBox16.Controls.Add(this.txtBody_Mass);
            this.groupBox16.Location = new System.Drawing.Point(337, 205);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Size = new System.Drawing.Size(296, 97);
            this.groupBox16.TabIndex = 15;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "物理演算参数";
            // 
            // label108
            // 
            this.label108.AutoSize = true;
            this.label108.Location = new System.Drawing.Point(162, 72);
            this.label108.Name = "label108";
            this.label108.Size = new System.Drawing.Size(47, 12);
            this.label108.TabIndex = 8;
            this.label108.Text = "摩擦力 :";
            // 
            // label107
            // 
            this.label107.AutoSize = true;
            this.label107.Location = new System.Drawing.Point(161, 48);
            this.label107.Name = "label107";
            this.label107.Size = new System.Drawing.Size(47, 12);
            this.label107.TabIndex = 6;
            this.label107.Text = "反应力 :";
            // 
            // label106
            // 
            this.label106.AutoSize = true;
            this.label106.Location = new System.Drawing.Point(12, 72);
            this.label106.Name = "label106";
            this.label106.Size = new System.Drawing.Size(59, 12);
            this.label106.TabIndex = 4;
            this.label106.Text = "旋转阻尼 :";
            // 
            // label105
            // 
            this.label105.AutoSize = true;
            this.label105.Location = new System.Drawing.Point(12, 48);
            this.label105.Name = "label105";
            this.label105.Size = new System.Drawing.Size(59, 12);
            this.label105.TabIndex = 2;
            this.label105.Text = "移动阻尼 :";
            // 
            // label104
            // 
            this.label104.AutoSize = true;
            this.label104.Location = new System.Drawing.Point(36, 24);
            this.label104.Name = "label104";
            this.label104.Size = new System.Drawing.Size(35, 12);
            this.label104.TabIndex = 0;
            this.label104.Text = "质量 :";
            // 
            // txtBody_Friction
            // 
            this.txtBody_Friction.Location = new System.Drawing.Point(212, 69);
            this.txtBody_Friction.Name = "txtBody_Friction";
            this.txtBody_Friction.Size = new System.Drawing.Size(75, 19);
            this.txtBody_Friction.TabIndex = 9;
            this.txtBody_Friction.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtBody_Restitution
            // 
            this.txtBody_Restitution.Location = new System.Drawing.Point(212, 45);
            this.txtBody_Restitution.Name = "txtBody_Restitution";
            this.txtBody_Restitution.Size = new System.Drawing.Size(75, 19);
            this.txtBody_Restitution.TabIndex = 7;
            this.txtBody_Restitution.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtBody_RotationDamping
            // 
            this.txtBody_RotationDamping.Location = new System.Drawing.Point(74, 69);
            this.txtBody_RotationDamping.Name = "txtBody_RotationDamping";
            this.txtBody_RotationDamping.Size = new System.Drawing.Size(75, 19);
            this.txtBody_RotationDamping.TabIndex = 5;
            this.txtBody_RotationDamping.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtBody_PositionDamping
            // 
            this.txtBody_PositionDamping.Location = new System.Drawing.Point(74, 45);
            this.txtBody_PositionDamping.Name = "txtBody_PositionDamping";
            this.txtBody_PositionDamping.Size = new System.Drawing.Size(75, 19);
            this.txtBody_PositionDamping.TabIndex = 3;
            this.txtBody_PositionDamping.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtBody_Mass
            // 
            this.txtBody_Mass.Location = new System.Drawing.Point(74, 21);
            this.txtBody_Mass.Name = "txtBody_Mass";
            this.txtBody_Mass.Size = new System.Drawing.Size(75, 19);
            this.txtBody_Mass.TabIndex = 1;
            this.txtBody_Mass.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // groupBox15
            // 
            this.groupBox15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox15.Controls.Add(this.lblBodyG16);
            this.groupBox15.Controls.Add(this.lblBodyG8);
            this.groupBox15.Controls.Add(this.lblBodyG15);
            this.groupBox15.Controls.Add(this.lblBodyG7);
            this.groupBox15.Controls.Add(this.txtBody_PassGroups);
            this.groupBox15.Controls.Add(this.lblBodyG14);
            this.groupBox15.Controls.Add(this.lblBodyG6);
            this.groupBox15.Controls.Add(this.lblBodyG13);
            this.groupBox15.Controls.Add(this.lblBodyG5);
            this.groupBox15.Controls.Add(this.lblBodyG12);
            this.groupBox15.Controls.Add(this.lblBodyG4);
            this.groupBox15.Controls.Add(this.lblBodyG11);
            this.groupBox15.Controls.Add(this.lblBodyG3);
            this.groupBox15.Controls.Add(this.lblBodyG10);
            this.groupBox15.Controls.Add(this.lblBodyG2);
            this.groupBox15.Controls.Add(this.lblBodyG9);
            this.groupBox15.Controls.Add(this.lblBodyG1);
            this.groupBox15.Controls.Add(this.chkBody_PassGroup16);
            this.groupBox15.Controls.Add(this.chkBody_PassGroup8);
            this.groupBox15.Controls.Add(this.chkBody_PassGroup15);
            this.groupBox15.Controls.Add(this.chkBody_PassGroup7);
            this.groupBox15.Controls.Add(this.chkBody_PassGroup14);
            this.groupBox15.Controls.Add(this.chkBody_PassGroup6);
            this.groupBox15.Controls.Add(this.chkBody_PassGroup13);
            this.groupBox15.Controls.Add(this.chkBody_PassGroup5);
            this.groupBox15.Controls.Add(this.chkBody_PassGroup12);
            this.groupBox15.Controls.Add(this.chkBody_PassGroup4);
            this.groupBox15.Controls.Add(this.chkBody_PassGroup11);
            this.groupBox15.Controls.Add(this.chkBody_PassGroup3);
            this.groupBox15.Controls.Add(this.chkBody_PassGroup10);
            this.groupBox15.Controls.Add(this.chkBody_PassGroup2);
            this.groupBox15.Controls.Add(this.chkBody_PassGroup9);
            this.groupBox15.Controls.Add(this.chkBody_PassGroup1);
            this.groupBox15.Location = new System.Drawing.Point(180, 185);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Size = new System.Drawing.Size(148, 117);
            this.groupBox15.TabIndex = 14;
            this.groupBox15.TabStop = false;
            this.groupBox15.Text = "非冲突group";
            // 
            // lblBodyG16
            // 
            this.lblBodyG16.AutoSize = true;
            this.lblBodyG16.Location = new System.Drawing.Point(122, 49);
            this.lblBodyG16.Name = "lblBodyG16";
            this.lblBodyG16.Size = new System.Drawing.Size(17, 12);
            this.lblBodyG16.TabIndex = 23;
            this.lblBodyG16.Text = "16";
            // 
            // lblBodyG8
            // 
            this.lblBodyG8.AutoSize = true;
            this.lblBodyG8.Location = new System.Drawing.Point(122, 16);
            this.lblBodyG8.Name = "lblBodyG8";
            this.lblBodyG8.Size = new System.Drawing.Size(11, 12);
            this.lblBodyG8.TabIndex = 7;
            this.lblBodyG8.Text = "8";
            // 
            // lblBodyG15
            // 
            this.lblBodyG15.AutoSize = true;
            this.lblBodyG15.Location = new System.Drawing.Point(106, 49);
            this.lblBodyG15.Name = "lblBodyG15";
            this.lblBodyG15.Size = new System.Drawing.Size(17, 12);
            this.lblBodyG15.TabIndex = 22;
            this.lblBodyG15.Text = "15";
            // 
            // lblBodyG7
            // 
            this.lblBodyG7.AutoSize = true;
            this.lblBodyG7.Location = new System.Drawing.Point(105, 16);
            this.lblBodyG7.Name = "lblBodyG7";
            this.lblBodyG7.Size = new System.Drawing.Size(11, 12);
            this.lblBodyG7.TabIndex = 6;
            this.lblBodyG7.Text = "7";
            // 
            // txtBody_PassGroups
            // 
            this.txtBody_PassGroups.Enabled = false;
            this.txtBody_PassGroups.Location = new System.Drawing.Point(11, 89);
            this.txtBody_PassGroups.Name = "txtBody_PassGroups";
            this.txtBody_PassGroups.Size = new System.Drawing.Size(80, 19);
            this.txtBody_PassGroups.TabIndex = 32;
            // 
            // lblBodyG14
            // 
            this.lblBodyG14.AutoSize = true;
            this.lblBodyG14.Location = new System.Drawing.Point(90, 49);
            this.lblBodyG14.Name = "lblBodyG14";
            this.lblBodyG14.Size = new System.Drawing.Size(17, 12);
            this.lblBodyG14.TabIndex = 21;
            this.lblBodyG14.Text = "14";
            // 
            // lblBodyG6
            // 
            this.lblBodyG6.AutoSize = true;
            this.lblBodyG6.Location = new System.Drawing.Point(90, 16);
            this.lblBodyG6.Name = "lblBodyG6";
            this.lblBodyG6.Size = new System.Drawing.Size(11, 12);
            this.lblBodyG6.TabIndex = 5;
            this.lblBodyG6.Text = "6";
            // 
            // lblBodyG13
            // 
            this.lblBodyG13.AutoSize = true;
            this.lblBodyG13.Location = new System.Drawing.Point(74, 49);
            this.lblBodyG13.Name = "lblBodyG13";
            this.lblBodyG13.Size = new System.Drawing.Size(17, 12);
            this.lblBodyG13.TabIndex = 20;
            this.lblBodyG13.Text = "13";
            // 
            // lblBodyG5
            // 
            this.lblBodyG5.AutoSize = true;
            this.lblBodyG5.Location = new System.Drawing.Point(74, 16);
            this.lblBodyG5.Name = "lblBodyG5";
            this.lblBodyG5.Size = new System.Drawing.Size(11, 12);
            this.lblBodyG5.TabIndex = 4;
            this.lblBodyG5.Text = "5";
            // 
            // lblBodyG12
            // 
            this.lblBodyG12.AutoSize = true;
            this.lblBodyG12.Location = new System.Drawing.Point(58, 49);
            this.lblBodyG12.Name = "lblBodyG12";
            this.lblBodyG12.Size = new System.Drawing.Size(17, 12);
            this.lblBodyG12.TabIndex = 19;
            this.lblBodyG12.Text = "12";
            // 
            // lblBodyG4
            // 
            this.lblBodyG4.AutoSize = true;
            this.lblBodyG4.Location = new System.Drawing.Point(58, 16);
            this.lblBodyG4.Name = "lblBodyG4";
            this.lblBodyG4.Size = new System.Drawing.Size(11, 12);
            this.lblBodyG4.TabIndex = 3;
            this.lblBodyG4.Text = "4";
            // 
            // lblBodyG11
            // 
            this.lblBodyG11.AutoSize = true;
            this.lblBodyG11.Location = new System.Drawing.Point(42, 49);
            this.lblBodyG11.Name = "lblBodyG11";
            this.lblBodyG11.Size = new System.Drawing.Size(17, 12);
            this.lblBodyG11.TabIndex = 18;
            this.lblBodyG11.Text = "11";
            // 
            // lblBodyG3
            // 
            this.lblBodyG3.AutoSize = true;
            this.lblBodyG3.Location = new System.Drawing.Point(42, 16);
            this.lblBodyG3.Name = "lblBodyG3";
            this.lblBodyG3.Size = new System.Drawing.Size(11, 12);
            this.lblBodyG3.TabIndex = 2;
            this.lblBodyG3.Text = "3";
            // 
            // lblBodyG10
            // 
            this.lblBodyG10.AutoSize = true;
            this.lblBodyG10.Location = new System.Drawing.Point(26, 49);
            this.lblBodyG10.Name = "lblBodyG10";
            this.lblBodyG10.Size = new System.Drawing.Size(17, 12);
            this.lblBodyG10.TabIndex = 17;
            this.lblBodyG10.Text = "10";
            // 
            // lblBodyG2
            // 
            this.lblBodyG2.AutoSize = true;
            this.lblBodyG2.Location = new System.Drawing.Point(26, 16);
            this.lblBodyG2.Name = "lblBodyG2";
            this.lblBodyG2.Size = new System.Drawing.Size(11, 12);
            this.lblBodyG2.TabIndex = 1;
            this.lblBodyG2.Text = "2";
            // 
            // lblBodyG9
            // 
            this.lblBodyG9.AutoSize = true;
            this.lblBodyG9.Location = new System.Drawing.Point(10, 49);
            this.lblBodyG9.Name = "lblBodyG9";
            this.lblBodyG9.Size = new System.Drawing.Size(11, 12);
            this.lblBodyG9.TabIndex = 16;
            this.lblBodyG9.Text = "9";
            // 
            // lblBodyG1
            // 
            this.lblBodyG1.AutoSize = true;
            this.lblBodyG1.Location = new System.Drawing.Point(10, 16);
            this.lblBodyG1.Name = "lblBodyG1";
            this.lblBodyG1.Size = new System.Drawing.Size(11, 12);
            this.lblBodyG1.TabIndex = 0;
            this.lblBodyG1.Text = "1";
            // 
            // chkBody_PassGroup16
            // 
            this.chkBody_PassGroup16.AutoSize = true;
            this.chkBody_PassGroup16.Location = new System.Drawing.Point(124, 64);
            this.chkBody_PassGroup16.Name = "chkBody_PassGroup16";
            this.chkBody_PassGroup16.Size = new System.Drawing.Size(15, 14);
            this.chkBody_PassGroup16.TabIndex = 31;
            this.chkBody_PassGroup16.UseVisualStyleBackColor = true;
            // 
            // chkBody_PassGroup8
            // 
            this.chkBody_PassGroup8.AutoSize = true;
            this.chkBody_PassGroup8.Location = new System.Drawing.Point(124, 31);
            this.chkBody_PassGroup8.Name = "chkBody_PassGroup8";
            this.chkBody_PassGroup8.Size = new System.Drawing.Size(15, 14);
            this.chkBody_PassGroup8.TabIndex = 15;
            this.chkBody_PassGroup8.UseVisualStyleBackColor = true;
            // 
            // chkBody_PassGroup15
            // 
            this.chkBody_PassGroup15.AutoSize = true;
            this.chkBody_PassGroup15.Location = new System.Drawing.Point(108, 64);
            this.chkBody_PassGroup15.Name = "chkBody_PassGroup15";
            this.chkBody_PassGroup15.Size = new System.Drawing.Size(15, 14);
            this.chkBody_PassGroup15.TabIndex = 30;
            this.chkBody_PassGroup15.UseVisualStyleBackColor = true;
            // 
            // chkBody_PassGroup7
            // 
            this.chkBody_PassGroup7.AutoSize = true;
            this.chkBody_PassGroup7.Location = new System.Drawing.Point(108, 31);
            this.chkBody_PassGroup7.Name = "chkBody_PassGroup7";
            this.chkBody_PassGroup7.Size = new System.Drawing.Size(15, 14);
            this.chkBody_PassGroup7.TabIndex = 14;
            this.chkBody_PassGroup7.UseVisualStyleBackColor = true;
            // 
            // chkBody_PassGroup14
            // 
            this.chkBody_PassGroup14.AutoSize = true;
            this.chkBody_PassGroup14.Location = new System.Drawing.Point(92, 64);
            this.chkBody_PassGroup14.Name = "chkBody_PassGroup14";
            this.chkBody_PassGroup14.Size = new System.Drawing.Size(15, 14);
            this.chkBody_PassGroup14.TabIndex = 29;
            this.chkBody_PassGroup14.UseVisualStyleBackColor = true;
            // 
            // chkBody_PassGroup6
            // 
            this.chkBody_PassGroup6.AutoSize = true;
            this.chkBody_PassGroup6.Location = new System.Drawing.Point(92, 31);
            this.chkBody_PassGroup6.Name = "chkBody_PassGroup6";
            this.chkBody_PassGroup6.Size = new System.Drawing.Size(15, 14);
            this.chkBody_PassGroup6.TabIndex = 13;
            this.chkBody_PassGroup6.UseVisualStyleBackColor = true;
            // 
            // chkBody_PassGroup13
            // 
            this.chkBody_PassGroup13.AutoSize = true;
            this.chkBody_PassGroup13.Location = new System.Drawing.Point(76, 64);
            this.chkBody_PassGroup13.Name = "chkBody_PassGroup13";
            this.chkBody_PassGroup13.Size = new System.Drawing.Size(15, 14);
            this.chkBody_PassGroup13.TabIndex = 28;
            this.chkBody_PassGroup13.UseVisualStyleBackColor = true;
            // 
            // chkBody_PassGroup5
            // 
            this.chkBody_PassGroup5.AutoSize = true;
            this.chkBody_PassGroup5.Location = new System.Drawing.Point(76, 31);
            this.chkBody_PassGroup5.Name = "chkBody_PassGroup5";
            this.chkBody_PassGroup5.Size = new System.Drawing.Size(15, 14);
            this.chkBody_PassGroup5.TabIndex = 12;
            this.chkBody_PassGroup5.UseVisualStyleBackColor = true;
            // 
            // chkBody_PassGroup12
            // 
            this.chkBody_PassGroup12.AutoSize = true;
            this.chkBody_PassGroup12.Location = new System.Drawing.Point(60, 64);
            this.chkBody_PassGroup12.Name = "chkBody_PassGroup12";
            this.chkBody_PassGroup12.Size = new System.Drawing.Size(15, 14);
            this.chkBody_PassGroup12.TabIndex = 27;
            this.chkBody_PassGroup12.UseVisualStyleBackColor = true;
            // 
            // chkBody_PassGroup4
            // 
            this.chkBody_PassGroup4.AutoSize = true;
            this.chkBody_PassGroup4.Location = new System.Drawing.Point(60, 31);
            this.chkBody_PassGroup4.Name = "chkBody_PassGroup4";
            this.chkBody_PassGroup4.Size = new System.Drawing.Size(15, 14);
            this.chkBody_PassGroup4.TabIndex = 11;
            this.chkBody_PassGroup4.UseVisualStyleBackColor = true;
            // 
            // chkBody_PassGroup11
            // 
            this.chkBody_PassGroup11.AutoSize = true;
            this.chkBody_PassGroup11.Location = new System.Drawing.Point(44, 64);
            this.chkBody_PassGroup11.Name = "chkBody_PassGroup11";
            this.chkBody_PassGroup11.Size = new System.Drawing.Size(15, 14);
            this.chkBody_PassGroup11.TabIndex = 26;
            this.chkBody_PassGroup11.UseVisualStyleBackColor = true;
            // 
            // chkBody_PassGroup3
            // 
            this.chkBody_PassGroup3.AutoSize = true;
            this.chkBody_PassGroup3.Location = new System.Drawing.Point(44, 31);
            this.chkBody_PassGroup3.Name = "chkBody_PassGroup3";
            this.chkBody_PassGroup3.Size = new System.Drawing.Size(15, 14);
            this.chkBody_PassGroup3.TabIndex = 10;
            this.chkBody_PassGroup3.UseVisualStyleBackColor = true;
            // 
            // chkBody_PassGroup10
            // 
            this.chkBody_PassGroup10.AutoSize = true;
            this.chkBody_PassGroup10.Location = new System.Drawing.Point(28, 64);
            this.chkBody_PassGroup10.Name = "chkBody_PassGroup10";
            this.chkBody_PassGroup10.Size = new System.Drawing.Size(15, 14);
            this.chkBody_PassGroup10.TabIndex = 25;
            this.chkBody_PassGroup10.UseVisualStyleBackColor = true;
            // 
            // chkBody_PassGroup2
            // 
            this.chkBody_PassGroup2.AutoSize = true;
            this.chkBody_PassGroup2.Location = new System.Drawing.Point(28, 31);
            this.chkBody_PassGroup2.Name = "chkBody_PassGroup2";
            this.chkBody_PassGroup2.Size = new System.Drawing.Size(15, 14);
            this.chkBody_PassGroup2.TabIndex = 9;
            this.chkBody_PassGroup2.UseVisualStyleBackColor = true;
            // 
            // chkBody_PassGroup9
            // 
            this.chkBody_PassGroup9.AutoSize = true;
            this.chkBody_PassGroup9.Location = new System.Drawing.Point(12, 64);
            this.chkBody_PassGroup9.Name = "chkBody_PassGroup9";
            this.chkBody_PassGroup9.Size = new System.Drawing.Size(15, 14);
            this.chkBody_PassGroup9.TabIndex = 24;
            this.chkBody_PassGroup9.UseVisualStyleBackColor = true;
            // 
            // chkBody_PassGroup1
            // 
            this.chkBody_PassGroup1.AutoSize = true;
            this.chkBody_PassGroup1.Location = new System.Drawing.Point(12, 31);
            this.chkBody_PassGroup1.Name = "chkBody_PassGroup1";
            this.chkBody_PassGroup1.Size = new System.Drawing.Size(15, 14);
            this.chkBody_PassGroup1.TabIndex = 8;
            this.chkBody_PassGroup1.UseVisualStyleBackColor = true;
            // 
            // cmbBody_Bone
            // 
            this.cmbBody_Bone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbBody_Bone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBody_Bone.DropDownWidth = 117;
            this.cmbBody_Bone.FormattingEnabled = true;
            this.cmbBody_Bone.Location = new System.Drawing.Point(511, 12);
            this.cmbBody_Bone.Name = "cmbBody_Bone";
            this.cmbBody_Bone.Size = new System.Drawing.Size(117, 20);
            this.cmbBody_Bone.TabIndex = 7;
            // 
            // cmbBody_Group
            // 
            this.cmbBody_Group.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbBody_Group.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBody_Group.FormattingEnabled = true;
            this.cmbBody_Group.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12",
            "13",
            "14",
            "15",
            "16"});
            this.cmbBody_Group.Location = new System.Drawing.Point(242, 153);
            this.cmbBody_Group.Name = "cmbBody_Group";
            this.cmbBody_Group.Size = new System.Drawing.Size(61, 20);
            this.cmbBody_Group.TabIndex = 13;
            // 
            // label85
            // 
            this.label85.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label85.AutoSize = true;
            this.label85.Location = new System.Drawing.Point(190, 156);
            this.label85.Name = "label85";
            this.label85.Size = new System.Drawing.Size(49, 12);
            this.label85.TabIndex = 12;
            this.label85.Text = "group :";
            // 
            // label83
            // 
            this.label83.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label83.AutoSize = true;
            this.label83.Location = new System.Drawing.Point(443, 17);
            this.label83.Name = "label83";
            this.label83.Size = new System.Drawing.Size(64, 12);
            this.label83.TabIndex = 6;
            this.label83.Text = "关联骨骼 :";
            // 
            // txtBody_Name
            // 
            this.txtBody_Name.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBody_Name.Location = new System.Drawing.Point(237, 14);
            this.txtBody_Name.Name = "txtBody_Name";
            this.txtBody_Name.Size = new System.Drawing.Size(146, 19);
            this.txtBody_Name.TabIndex = 4;
            // 
            // label103
            // 
            this.label103.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label103.AutoSize = true;
            this.label103.Location = new System.Drawing.Point(188, 52);
            this.label103.Name = "label103";
            this.label103.Size = new System.Drawing.Size(61, 12);
            this.label103.TabIndex = 8;
            this.label103.Text = "刚体类型 :";
            // 
            // label82
            // 
            this.label82.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label82.AutoSize = true;
            this.label82.Location = new System.Drawing.Point(186, 17);
            this.label82.Name = "label82";
            this.label82.Size = new System.Drawing.Size(47, 12);
            this.label82.TabIndex = 3;
            this.label82.Text = "刚体名 :";
            // 
            // jeBodyName
            // 
            this.jeBodyName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.jeBodyName.Location = new System.Drawing.Point(389, 13);
            this.jeBodyName.Name = "jeBodyName";
            this.jeBodyName.Size = new System.Drawing.Size(50, 20);
            this.jeBodyName.TabIndex = 5;
            // 
            // lstBody
            // 
            this.lstBody.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstBody.ContextMenuStrip = this.contextBody;
            this.lstBody.FormattingEnabled = true;
            this.lstBody.ItemHeight = 12;
            this.lstBody.Location = new System.Drawing.Point(10, 30);
            this.lstBody.Name = "lstBody";
            this.lstBody.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstBody.Size = new System.Drawing.Size(160, UndoCutDownCount);
            this.lstBody.TabIndex = 2;
            // 
            // contextBody
            // 
            this.contextBody.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Body_Add,
            this.CMenuItem_Body_AddTail,
            this.toolStripMenuItem26,
            this.CMenuItem_Body_Remove,
            this.toolStripSeparator5,
            this.CMenuItem_Body_Up,
            this.CMenuItem_Body_Down,
            this.toolStripMenuItem34,
            this.CMenuItem_Body_SelectAll,
            this.toolStripMenuItem72,
            this.CMenuItem_Body_SetNameFromBone,
            this.toolStripMenuItem77,
            this.CMenuItem_Body_IndexCopy,
            this.toolStripMenuItem58,
            this.CMenuItem_Body_Save,
            this.CMenuItem_Body_Load,
            this.toolStripSeparator6,
            this.CMenuItem_Body_SaveClip,
            this.CMenuItem_Body_LoadClip});
            this.contextBody.Name = "contextBone2";
            this.contextBody.Size = new System.Drawing.Size(305, 310);
            // 
            // CMenuItem_Body_Add
            // 
            this.CMenuItem_Body_Add.Name = "CMenuItem_Body_Add";
            this.CMenuItem_Body_Add.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Body_Add.Size = new System.Drawing.Size(304, 22);
            this.CMenuItem_Body_Add.Text = "在这个位置追加(&I)";
            // 
            // CMenuItem_Body_AddTail
            // 
            this.CMenuItem_Body_AddTail.Name = "CMenuItem_Body_AddTail";
            this.CMenuItem_Body_AddTail.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Body_AddTail.Size = new System.Drawing.Size(304, 22);
            this.CMenuItem_Body_AddTail.Text = "在最末尾追加(&P)";
            // 
            // toolStripMenuItem26
            // 
            this.toolStripMenuItem26.Name = "toolStripMenuItem26";
            this.toolStripMenuItem26.Size = new System.Drawing.Size(301, 6);
            // 
            // CMenuItem_Body_Remove
            // 
            this.CMenuItem_Body_Remove.Name = "CMenuItem_Body_Remove";
            this.CMenuItem_Body_Remove.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Delete)));
            this.CMenuItem_Body_Remove.Size = new System.Drawing.Size(304, 22);
            this.CMenuItem_Body_Remove.Text = "删除(&R)";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(301, 6);
            // 
            // CMenuItem_Body_Up
            // 
            this.CMenuItem_Body_Up.Name = "CMenuItem_Body_Up";
            this.CMenuItem_Body_Up.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton)
                        | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Body_Up.Size = new System.Drawing.Size(304, 22);
            this.CMenuItem_Body_Up.Text = "往上移动(&U)";
            // 
            // CMenuItem_Body_Down
            // 
            this.CMenuItem_Body_Down.Name = "CMenuItem_Body_Down";
            this.CMenuItem_Body_Down.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Body_Down.Size = new System.Drawing.Size(304, 22);
            this.CMenuItem_Body_Down.Text = "往下移动(&D)";
            // 
            // toolStripMenuItem34
            // 
            this.toolStripMenuItem34.Name = "toolStripMenuItem34";
            this.toolStripMenuItem34.Size = new System.Drawing.Size(301, 6);
            // 
            // CMenuItem_Body_SelectAll
            // 
            this.CMenuItem_Body_SelectAll.Name = "CMenuItem_Body_SelectAll";
            this.CMenuItem_Body_SelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Body_SelectAll.Size = new System.Drawing.Size(304, 22);
            this.CMenuItem_Body_SelectAll.Text = "选择全部(&A)";
            // 
            // toolStripMenuItem72
            // 
            this.toolStripMenuItem72.Name = "toolStripMenuItem72";
            this.toolStripMenuItem72.Size = new System.Drawing.Size(301, 6);
            // 
            // CMenuItem_Body_SetNameFromBone
            // 
            this.CMenuItem_Body_SetNameFromBone.Name = "CMenuItem_Body_SetNameFromBone";
            this.CMenuItem_Body_SetNameFromBone.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Body_SetNameFromBone.Size = new System.Drawing.Size(304, 22);
            this.CMenuItem_Body_SetNameFromBone.Text = "从关联骨骼当中设定刚体名(&N)";
            // 
            // toolStripMenuItem77
            // 
            this.toolStripMenuItem77.Name = "toolStripMenuItem77";
            this.toolStripMenuItem77.Size = new System.Drawing.Size(301, 6);
            // 
            // CMenuItem_Body_IndexCopy
            // 
            this.CMenuItem_Body_IndexCopy.Name = "CMenuItem_Body_IndexCopy";
            this.CMenuItem_Body_IndexCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Body_IndexCopy.Size = new System.Drawing.Size(304, 22);
            this.CMenuItem_Body_IndexCopy.Text = "Index复制(&X)";
            // 
            // toolStripMenuItem58
            // 
            this.toolStripMenuItem58.Name = "toolStripMenuItem58";
            this.toolStripMenuItem58.Size = new System.Drawing.Size(301, 6);
            // 
            // CMenuItem_Body_Save
            // 
            this.CMenuItem_Body_Save.Name = "CMenuItem_Body_Save";
            this.CMenuItem_Body_Save.Size = new System.Drawing.Size(304, 22);
            this.CMenuItem_Body_Save.Text = "往CSV文件保存(&S)";
            // 
            // CMenuItem_Body_Load
            // 
            this.CMenuItem_Body_Load.Name = "CMenuItem_Body_Load";
            this.CMenuItem_Body_Load.Size = new System.Drawing.Size(304, 22);
            this.CMenuItem_Body_Load.Text = "从CSV文件中追加／更新(&O)";
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(301, 6);
            // 
            // CMenuItem_Body_SaveClip
            // 
            this.CMenuItem_Body_SaveClip.Name = "CMenuItem_Body_SaveClip";
            this.CMenuItem_Body_SaveClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Body_SaveClip.Size = new System.Drawing.Size(304, 22);
            this.CMenuItem_Body_SaveClip.Text = "徃剪切板复制(&C)";
            // 
            // CMenuItem_Body_LoadClip
            // 
            this.CMenuItem_Body_LoadClip.Name = "CMenuItem_Body_LoadClip";
            this.CMenuItem_Body_LoadClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Body_LoadClip.Size = new System.Drawing.Size(304, 22);
            this.CMenuItem_Body_LoadClip.Text = "从剪切板追加／更新&V)";
            // 
            // lblBody_Count
            // 
            this.lblBody_Count.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBody_Count.Location = new System.Drawing.Point(70, 15);
            this.lblBody_Count.Name = "lblBody_Count";
            this.lblBody_Count.Size = new System.Drawing.Size(100, 12);
            this.lblBody_Count.TabIndex = 1;
            this.lblBody_Count.Text = "0";
            this.lblBody_Count.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtBody_Jump
            // 
            this.txtBody_Jump.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtBody_Jump.Location = new System.Drawing.Point(10, 8);
            this.txtBody_Jump.Name = "txtBody_Jump";
            this.txtBody_Jump.Size = new System.Drawing.Size(54, 19);
            this.txtBody_Jump.TabIndex = 0;
            this.txtBody_Jump.Text = "0";
            this.txtBody_Jump.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tabPage10
            // 
            this.tabPage10.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage10.Controls.Add(this.btnJoint_Explain);
            this.tabPage10.Controls.Add(this.lblJoint_AxisDir);
            this.tabPage10.Controls.Add(this.ledJoint);
            this.tabPage10.Controls.Add(this.btnJoint_InitLimit);
            this.tabPage10.Controls.Add(this.btnJoint_InitPara);
            this.tabPage10.Controls.Add(this.btnJoint_SetBonePos);
            this.tabPage10.Controls.Add(this.grpJoint_Limit);
            this.tabPage10.Controls.Add(this.grpJoint_Sp);
            this.tabPage10.Controls.Add(this.grpJoint_PosRot);
            this.tabPage10.Controls.Add(this.cmbJoint_AxisDir);
            this.tabPage10.Controls.Add(this.cmbJoint_Bone);
            this.tabPage10.Controls.Add(this.cmbJoint_Mode);
            this.tabPage10.Controls.Add(this.cmbJoint_BodyB);
            this.tabPage10.Controls.Add(this.cmbJoint_BodyA);
            this.tabPage10.Controls.Add(this.label121);
            this.tabPage10.Controls.Add(this.label117);
            this.tabPage10.Controls.Add(this.txtJoint_Name);
            this.tabPage10.Controls.Add(this.label64);
            this.tabPage10.Controls.Add(this.label120);
            this.tabPage10.Controls.Add(this.jeJointName);
            this.tabPage10.Controls.Add(this.lstJoint);
            this.tabPage10.Controls.Add(this.lblJoint_Count);
            this.tabPage10.Controls.Add(this.txtJoint_Jump);
            this.tabPage10.Location = new System.Drawing.Point(4, 22);
            this.tabPage10.Name = "tabPage10";
            this.tabPage10.Size = new System.Drawing.Size(636, 310);
            this.tabPage10.TabIndex = 9;
            this.tabPage10.Text = "Joint";
            // 
            // btnJoint_Explain
            // 
            this.btnJoint_Explain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnJoint_Explain.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnJoint_Explain.Location = new System.Drawing.Point(539, 284);
            this.btnJoint_Explain.Name = "btnJoint_Explain";
            this.btnJoint_Explain.Size = new System.Drawing.Size(94, 23);
            this.btnJoint_Explain.TabIndex = 24;
            this.btnJoint_Explain.Text = "↓参数説明";
            this.btnJoint_Explain.UseVisualStyleBackColor = true;
            // 
            // lblJoint_AxisDir
            // 
            this.lblJoint_AxisDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblJoint_AxisDir.AutoSize = true;
            this.lblJoint_AxisDir.Location = new System.Drawing.Point(508, 123);
            this.lblJoint_AxisDir.Name = "lblJoint_AxisDir";
            this.lblJoint_AxisDir.Size = new System.Drawing.Size(41, 12);
            this.lblJoint_AxisDir.TabIndex = 16;
            this.lblJoint_AxisDir.Text = "←轴向";
            // 
            // ledJoint
            // 
            this.ledJoint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ledJoint.Location = new System.Drawing.Point(10, 286);
            this.ledJoint.Name = "ledJoint";
            this.ledJoint.Size = new System.Drawing.Size(160, 20);
            this.ledJoint.TabIndex = 3;
            // 
            // btnJoint_InitLimit
            // 
            this.btnJoint_InitLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnJoint_InitLimit.Location = new System.Drawing.Point(526, 226);
            this.btnJoint_InitLimit.Name = "btnJoint_InitLimit";
            this.btnJoint_InitLimit.Size = new System.Drawing.Size(100, 23);
            this.btnJoint_InitLimit.TabIndex = 20;
            this.btnJoint_InitLimit.Text = "↑初始化限制值";
            this.btnJoint_InitLimit.UseVisualStyleBackColor = true;
            // 
            // btnJoint_InitPara
            // 
            this.btnJoint_InitPara.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnJoint_InitPara.Location = new System.Drawing.Point(510, 255);
            this.btnJoint_InitPara.Name = "btnJoint_InitPara";
            this.btnJoint_InitPara.Size = new System.Drawing.Size(107, 23);
            this.btnJoint_InitPara.TabIndex = 21;
            this.btnJoint_InitPara.Text = "初始化参数";
            this.btnJoint_InitPara.UseVisualStyleBackColor = true;
            // 
            // btnJoint_SetBonePos
            // 
            this.btnJoint_SetBonePos.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnJoint_SetBonePos.Location = new System.Drawing.Point(508, 93);
            this.btnJoint_SetBonePos.Name = "btnJoint_SetBonePos";
            this.btnJoint_SetBonePos.Size = new System.Drawing.Size(109, 23);
            this.btnJoint_SetBonePos.TabIndex = 15;
            this.btnJoint_SetBonePos.Text = "←骨骼位置设定";
            this.btnJoint_SetBonePos.UseVisualStyleBackColor = true;
            // 
            // grpJoint_Limit
            // 
            this.grpJoint_Limit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_RotZ_H);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_MovZ_H);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_RotY_H);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_MovY_H);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_RotX_H);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_MovX_H);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_RotZ_L);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_MovZ_L);
            this.grpJoint_Limit.Controls.Add(this.label143);
            this.grpJoint_Limit.Controls.Add(this.label133);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_RotY_L);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_MovY_L);
            this.grpJoint_Limit.Controls.Add(this.label142);
            this.grpJoint_Limit.Controls.Add(this.label126);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_RotX_L);
            this.grpJoint_Limit.Controls.Add(this.label141);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_MovX_L);
            this.grpJoint_Limit.Controls.Add(this.lblJoint_Limit_RotZ);
            this.grpJoint_Limit.Controls.Add(this.label134);
            this.grpJoint_Limit.Controls.Add(this.lblJoint_Limit_MovZ);
            this.grpJoint_Limit.Controls.Add(this.lblJoint_Limit_RotY);
            this.grpJoint_Limit.Controls.Add(this.lblJoint_Limit_Rot);
            this.grpJoint_Limit.Controls.Add(this.lblJoint_Limit_MovY);
            this.grpJoint_Limit.Controls.Add(this.lblJoint_Limit_RotX);
            this.grpJoint_Limit.Controls.Add(this.lblJoint_Limit_Mov);
            this.grpJoint_Limit.Controls.Add(this.lblJoint_Limit_MovX);
            this.grpJoint_Limit.Location = new System.Drawing.Point(186, 153);
            this.grpJoint_Limit.Name = "grpJoint_Limit";
            this.grpJoint_Limit.Size = new System.Drawing.Size(440, 67);
            this.grpJoint_Limit.TabIndex = 18;
            this.grpJoint_Limit.TabStop = false;
            this.grpJoint_Limit.Text = "限制／参数";
            // 
            // txtJoint_Limit_RotZ_H
            // 
            this.txtJoint_Limit_RotZ_H.Location = new System.Drawing.Point(381, 40);
            this.txtJoint_Limit_RotZ_H.Name = "txtJoint_Limit_RotZ_H";
            this.txtJoint_Limit_RotZ_H.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_RotZ_H.TabIndex = 25;
            this.txtJoint_Limit_RotZ_H.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtJoint_Limit_MovZ_H
            // 
            this.txtJoint_Limit_MovZ_H.Location = new System.Drawing.Point(381, 15);
            this.txtJoint_Limit_MovZ_H.Name = "txtJoint_Limit_MovZ_H";
            this.txtJoint_Limit_MovZ_H.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_MovZ_H.TabIndex = 12;
            this.txtJoint_Limit_MovZ_H.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtJoint_Limit_RotY_H
            // 
            this.txtJoint_Limit_RotY_H.Location = new System.Drawing.Point(250, 40);
            this.txtJoint_Limit_RotY_H.Name = "txtJoint_Limit_RotY_H";
            this.txtJoint_Limit_RotY_H.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_RotY_H.TabIndex = 21;
            this.txtJoint_Limit_RotY_H.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtJoint_Limit_MovY_H
            // 
            this.txtJoint_Limit_MovY_H.Location = new System.Drawing.Point(250, 15);
            this.txtJoint_Limit_MovY_H.Name = "txtJoint_Limit_MovY_H";
            this.txtJoint_Limit_MovY_H.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_MovY_H.TabIndex = 8;
            this.txtJoint_Limit_MovY_H.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtJoint_Limit_RotX_H
            // 
            this.txtJoint_Limit_RotX_H.Location = new System.Drawing.Point(120, 40);
            this.txtJoint_Limit_RotX_H.Name = "txtJoint_Limit_RotX_H";
            this.txtJoint_Limit_RotX_H.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_RotX_H.TabIndex = 17;
            this.txtJoint_Limit_RotX_H.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtJoint_Limit_MovX_H
            // 
            this.txtJoint_Limit_MovX_H.Location = new System.Drawing.Point(120, 15);
            this.txtJoint_Limit_MovX_H.Name = "txtJoint_Limit_MovX_H";
            this.txtJoint_Limit_MovX_H.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_MovX_H.TabIndex = 4;
            this.txtJoint_Limit_MovX_H.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtJoint_Limit_RotZ_L
            // 
            this.txtJoint_Limit_RotZ_L.Location = new System.Drawing.Point(318, 40);
            this.txtJoint_Limit_RotZ_L.Name = "txtJoint_Limit_RotZ_L";
            this.txtJoint_Limit_RotZ_L.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_RotZ_L.TabIndex = 23;
            this.txtJoint_Limit_RotZ_L.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtJoint_Limit_MovZ_L
            // 
            this.txtJoint_Limit_MovZ_L.Location = new System.Drawing.Point(318, 15);
            this.txtJoint_Limit_MovZ_L.Name = "txtJoint_Limit_MovZ_L";
            this.txtJoint_Limit_MovZ_L.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_MovZ_L.TabIndex = 10;
            this.txtJoint_Limit_MovZ_L.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label143
            // 
            this.label143.AutoSize = true;
            this.label143.Location = new System.Drawing.Point(370, 43);
            this.label143.Name = "label143";
            this.label143.Size = new System.Drawing.Size(11, 12);
            this.label143.TabIndex = 24;
            this.label143.Text = "-";
            // 
            // label133
            // 
            this.label133.AutoSize = true;
            this.label133.Location = new System.Drawing.Point(370, 18);
            this.label133.Name = "label133";
            this.label133.Size = new System.Drawing.Size(11, 12);
            this.label133.TabIndex = 11;
            this.label133.Text = "-";
            // 
            // txtJoint_Limit_RotY_L
            // 
            this.txtJoint_Limit_RotY_L.Location = new System.Drawing.Point(187, 40);
            this.txtJoint_Limit_RotY_L.Name = "txtJoint_Limit_RotY_L";
            this.txtJoint_Limit_RotY_L.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_RotY_L.TabIndex = 19;
            this.txtJoint_Limit_RotY_L.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtJoint_Limit_MovY_L
            // 
            this.txtJoint_Limit_MovY_L.Location = new System.Drawing.Point(187, 15);
            this.txtJoint_Limit_MovY_L.Name = "txtJoint_Limit_MovY_L";
            this.txtJoint_Limit_MovY_L.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_MovY_L.TabIndex = 6;
            this.txtJoint_Limit_MovY_L.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label142
            // 
            this.label142.AutoSize = true;
            this.label142.Location = new System.Drawing.Point(239, 43);
        }
    }
}
