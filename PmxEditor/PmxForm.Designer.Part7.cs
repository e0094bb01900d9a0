namespace PmxEditor
{
    partial class PmxForm
    {
        private void InitializeComponentPart7()
        {
            // 
            // label142
            // 
            label142.Name = "label142";
            label142.Size = new System.Drawing.Size(11, 12);
            label142.TabIndex = 20;
            label142.Text = "-";
            // 
            // label126
            // 
            label126.AutoSize = true;
            label126.Location = new System.Drawing.Point(239, 18);
            label126.Name = "label126";
            label126.Size = new System.Drawing.Size(11, 12);
            label126.TabIndex = 7;
            label126.Text = "-";
            // 
            // txtJoint_Limit_RotX_L
            // 
            txtJoint_Limit_RotX_L.Location = new System.Drawing.Point(57, 40);
            txtJoint_Limit_RotX_L.Name = "txtJoint_Limit_RotX_L";
            txtJoint_Limit_RotX_L.Size = new System.Drawing.Size(50, 19);
            txtJoint_Limit_RotX_L.TabIndex = 15;
            txtJoint_Limit_RotX_L.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label141
            // 
            label141.AutoSize = true;
            label141.Location = new System.Drawing.Point(109, 43);
            label141.Name = "label141";
            label141.Size = new System.Drawing.Size(11, 12);
            label141.TabIndex = 16;
            label141.Text = "-";
            // 
            // txtJoint_Limit_MovX_L
            // 
            txtJoint_Limit_MovX_L.Location = new System.Drawing.Point(57, 15);
            txtJoint_Limit_MovX_L.Name = "txtJoint_Limit_MovX_L";
            txtJoint_Limit_MovX_L.Size = new System.Drawing.Size(50, 19);
            txtJoint_Limit_MovX_L.TabIndex = 2;
            txtJoint_Limit_MovX_L.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblJoint_Limit_RotZ
            // 
            lblJoint_Limit_RotZ.AutoSize = true;
            lblJoint_Limit_RotZ.ContextMenuStrip = contextValueCopy;
            lblJoint_Limit_RotZ.Location = new System.Drawing.Point(305, 43);
            lblJoint_Limit_RotZ.Name = "lblJoint_Limit_RotZ";
            lblJoint_Limit_RotZ.Size = new System.Drawing.Size(10, 12);
            lblJoint_Limit_RotZ.TabIndex = 22;
            lblJoint_Limit_RotZ.Text = "z";
            // 
            // label134
            // 
            label134.AutoSize = true;
            label134.Location = new System.Drawing.Point(109, 18);
            label134.Name = "label134";
            label134.Size = new System.Drawing.Size(11, 12);
            label134.TabIndex = 3;
            label134.Text = "-";
            // 
            // lblJoint_Limit_MovZ
            // 
            lblJoint_Limit_MovZ.AutoSize = true;
            lblJoint_Limit_MovZ.ContextMenuStrip = contextValueCopy;
            lblJoint_Limit_MovZ.Location = new System.Drawing.Point(305, 18);
            lblJoint_Limit_MovZ.Name = "lblJoint_Limit_MovZ";
            lblJoint_Limit_MovZ.Size = new System.Drawing.Size(10, 12);
            lblJoint_Limit_MovZ.TabIndex = 9;
            lblJoint_Limit_MovZ.Text = "z";
            // 
            // lblJoint_Limit_RotY
            // 
            lblJoint_Limit_RotY.AutoSize = true;
            lblJoint_Limit_RotY.ContextMenuStrip = contextValueCopy;
            lblJoint_Limit_RotY.Location = new System.Drawing.Point(173, 43);
            lblJoint_Limit_RotY.Name = "lblJoint_Limit_RotY";
            lblJoint_Limit_RotY.Size = new System.Drawing.Size(11, 12);
            lblJoint_Limit_RotY.TabIndex = 18;
            lblJoint_Limit_RotY.Text = "y";
            // 
            // lblJoint_Limit_Rot
            // 
            lblJoint_Limit_Rot.AutoSize = true;
            lblJoint_Limit_Rot.Location = new System.Drawing.Point(7, 43);
            lblJoint_Limit_Rot.Name = "lblJoint_Limit_Rot";
            lblJoint_Limit_Rot.Size = new System.Drawing.Size(35, 12);
            lblJoint_Limit_Rot.TabIndex = 13;
            lblJoint_Limit_Rot.Text = "旋转 :";
            // 
            // lblJoint_Limit_MovY
            // 
            lblJoint_Limit_MovY.AutoSize = true;
            lblJoint_Limit_MovY.ContextMenuStrip = contextValueCopy;
            lblJoint_Limit_MovY.Location = new System.Drawing.Point(173, 18);
            lblJoint_Limit_MovY.Name = "lblJoint_Limit_MovY";
            lblJoint_Limit_MovY.Size = new System.Drawing.Size(11, 12);
            lblJoint_Limit_MovY.TabIndex = 5;
            lblJoint_Limit_MovY.Text = "y";
            // 
            // lblJoint_Limit_RotX
            // 
            lblJoint_Limit_RotX.AutoSize = true;
            lblJoint_Limit_RotX.ContextMenuStrip = contextValueCopy;
            lblJoint_Limit_RotX.Location = new System.Drawing.Point(43, 43);
            lblJoint_Limit_RotX.Name = "lblJoint_Limit_RotX";
            lblJoint_Limit_RotX.Size = new System.Drawing.Size(11, 12);
            lblJoint_Limit_RotX.TabIndex = 14;
            lblJoint_Limit_RotX.Text = "x";
            // 
            // lblJoint_Limit_Mov
            // 
            lblJoint_Limit_Mov.AutoSize = true;
            lblJoint_Limit_Mov.Location = new System.Drawing.Point(7, 18);
            lblJoint_Limit_Mov.Name = "lblJoint_Limit_Mov";
            lblJoint_Limit_Mov.Size = new System.Drawing.Size(35, 12);
            lblJoint_Limit_Mov.TabIndex = 0;
            lblJoint_Limit_Mov.Text = "移動 :";
            // 
            // lblJoint_Limit_MovX
            // 
            lblJoint_Limit_MovX.AutoSize = true;
            lblJoint_Limit_MovX.ContextMenuStrip = contextValueCopy;
            lblJoint_Limit_MovX.Location = new System.Drawing.Point(43, 18);
            lblJoint_Limit_MovX.Name = "lblJoint_Limit_MovX";
            lblJoint_Limit_MovX.Size = new System.Drawing.Size(11, 12);
            lblJoint_Limit_MovX.TabIndex = 1;
            lblJoint_Limit_MovX.Text = "x";
            // 
            // grpJoint_Sp
            // 
            grpJoint_Sp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            grpJoint_Sp.Controls.Add(txtJoint_Cf_RotZ);
            grpJoint_Sp.Controls.Add(txtJoint_Cf_MovZ);
            grpJoint_Sp.Controls.Add(txtJoint_Cf_RotX);
            grpJoint_Sp.Controls.Add(lblJoint_SpCf_RotZ);
            grpJoint_Sp.Controls.Add(txtJoint_Cf_MovX);
            grpJoint_Sp.Controls.Add(txtJoint_Cf_RotY);
            grpJoint_Sp.Controls.Add(lblJoint_SpCf_MovZ);
            grpJoint_Sp.Controls.Add(lblJoint_SpCf_RotY);
            grpJoint_Sp.Controls.Add(txtJoint_Cf_MovY);
            grpJoint_Sp.Controls.Add(lblJoint_SpCf_RotX);
            grpJoint_Sp.Controls.Add(lblJoint_SpCf_MovY);
            grpJoint_Sp.Controls.Add(lblJoint_SpCf_Rot);
            grpJoint_Sp.Controls.Add(lblJoint_SpCf_Mov);
            grpJoint_Sp.Controls.Add(lblJoint_SpCf_MovX);
            grpJoint_Sp.Location = new System.Drawing.Point(186, 229);
            grpJoint_Sp.Name = "grpJoint_Sp";
            grpJoint_Sp.Size = new System.Drawing.Size(318, 67);
            grpJoint_Sp.TabIndex = 19;
            grpJoint_Sp.TabStop = false;
            grpJoint_Sp.Text = "弹力";
            // 
            // txtJoint_Cf_RotZ
            // 
            txtJoint_Cf_RotZ.Location = new System.Drawing.Point(235,40);
            txtJoint_Cf_RotZ.Name = "txtJoint_Cf_RotZ";
            txtJoint_Cf_RotZ.Size = new System.Drawing.Size(67, 19);
            txtJoint_Cf_RotZ.TabIndex = 13;
            txtJoint_Cf_RotZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtJoint_Cf_MovZ
            // 
            txtJoint_Cf_MovZ.Location = new System.Drawing.Point(235, 15);
            txtJoint_Cf_MovZ.Name = "txtJoint_Cf_MovZ";
            txtJoint_Cf_MovZ.Size = new System.Drawing.Size(67, 19);
            txtJoint_Cf_MovZ.TabIndex = 6;
            txtJoint_Cf_MovZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtJoint_Cf_RotX
            // 
            txtJoint_Cf_RotX.Location = new System.Drawing.Point(57, 40);
            txtJoint_Cf_RotX.Name = "txtJoint_Cf_RotX";
            txtJoint_Cf_RotX.Size = new System.Drawing.Size(67, 19);
            txtJoint_Cf_RotX.TabIndex = 9;
            txtJoint_Cf_RotX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblJoint_SpCf_RotZ
            // 
            lblJoint_SpCf_RotZ.AutoSize = true;
            lblJoint_SpCf_RotZ.Location = new System.Drawing.Point(223, 43);
            lblJoint_SpCf_RotZ.Name = "lblJoint_SpCf_RotZ";
            lblJoint_SpCf_RotZ.Size = new System.Drawing.Size(10, 12);
            lblJoint_SpCf_RotZ.TabIndex = 12;
            lblJoint_SpCf_RotZ.Text = "z";
            // 
            // txtJoint_Cf_MovX
            // 
            txtJoint_Cf_MovX.Location = new System.Drawing.Point(57, 15);
            txtJoint_Cf_MovX.Name = "txtJoint_Cf_MovX";
            txtJoint_Cf_MovX.Size = new System.Drawing.Size(67, 19);
            txtJoint_Cf_MovX.TabIndex = 2;
            txtJoint_Cf_MovX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtJoint_Cf_RotY
            // 
            txtJoint_Cf_RotY.Location = new System.Drawing.Point(147, 40);
            txtJoint_Cf_RotY.Name = "txtJoint_Cf_RotY";
            txtJoint_Cf_RotY.Size = new System.Drawing.Size(67, 19);
            txtJoint_Cf_RotY.TabIndex = 11;
            txtJoint_Cf_RotY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblJoint_SpCf_MovZ
            // 
            lblJoint_SpCf_MovZ.AutoSize = true;
            lblJoint_SpCf_MovZ.Location = new System.Drawing.Point(223, 18);
            lblJoint_SpCf_MovZ.Name = "lblJoint_SpCf_MovZ";
            lblJoint_SpCf_MovZ.Size = new System.Drawing.Size(10, 12);
            lblJoint_SpCf_MovZ.TabIndex = 5;
            lblJoint_SpCf_MovZ.Text = "z";
            // 
            // lblJoint_SpCf_RotY
            // 
            lblJoint_SpCf_RotY.AutoSize = true;
            lblJoint_SpCf_RotY.Location = new System.Drawing.Point(134, 43);
            lblJoint_SpCf_RotY.Name = "lblJoint_SpCf_RotY";
            lblJoint_SpCf_RotY.Size = new System.Drawing.Size(11, 12);
            lblJoint_SpCf_RotY.TabIndex = 10;
            lblJoint_SpCf_RotY.Text = "y";
            // 
            // txtJoint_Cf_MovY
            // 
            txtJoint_Cf_MovY.Location = new System.Drawing.Point(147, 15);
            txtJoint_Cf_MovY.Name = "txtJoint_Cf_MovY";
            txtJoint_Cf_MovY.Size = new System.Drawing.Size(67, 19);
            txtJoint_Cf_MovY.TabIndex = 4;
            txtJoint_Cf_MovY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblJoint_SpCf_RotX
            // 
            lblJoint_SpCf_RotX.AutoSize = true;
            lblJoint_SpCf_RotX.Location = new System.Drawing.Point(43, 43);
            lblJoint_SpCf_RotX.Name = "lblJoint_SpCf_RotX";
            lblJoint_SpCf_RotX.Size = new System.Drawing.Size(11, 12);
            lblJoint_SpCf_RotX.TabIndex = 8;
            lblJoint_SpCf_RotX.Text = "x";
            // 
            // lblJoint_SpCf_MovY
            // 
            lblJoint_SpCf_MovY.AutoSize = true;
            lblJoint_SpCf_MovY.Location = new System.Drawing.Point(134, 18);
            lblJoint_SpCf_MovY.Name = "lblJoint_SpCf_MovY";
            lblJoint_SpCf_MovY.Size = new System.Drawing.Size(11, 12);
            lblJoint_SpCf_MovY.TabIndex = 3;
            lblJoint_SpCf_MovY.Text = "y";
            // 
            // lblJoint_SpCf_Rot
            // 
            lblJoint_SpCf_Rot.AutoSize = true;
            lblJoint_SpCf_Rot.ContextMenuStrip = contextValueCopy;
            lblJoint_SpCf_Rot.Location = new System.Drawing.Point(7, 43);
            lblJoint_SpCf_Rot.Name = "lblJoint_SpCf_Rot";
            lblJoint_SpCf_Rot.Size = new System.Drawing.Size(35, 12);
            lblJoint_SpCf_Rot.TabIndex = 7;
            lblJoint_SpCf_Rot.Text = "旋转 :";
            // 
            // lblJoint_SpCf_Mov
            // 
            lblJoint_SpCf_Mov.AutoSize = true;
            lblJoint_SpCf_Mov.ContextMenuStrip = contextValueCopy;
            lblJoint_SpCf_Mov.Location = new System.Drawing.Point(7, 18);
            lblJoint_SpCf_Mov.Name = "lblJoint_SpCf_Mov";
            lblJoint_SpCf_Mov.Size = new System.Drawing.Size(35, 12);
            lblJoint_SpCf_Mov.TabIndex = 0;
            lblJoint_SpCf_Mov.Text = "移動 :";
            // 
            // lblJoint_SpCf_MovX
            // 
            lblJoint_SpCf_MovX.AutoSize = true;
            lblJoint_SpCf_MovX.Location = new System.Drawing.Point(43, 18);
            lblJoint_SpCf_MovX.Name = "lblJoint_SpCf_MovX";
            lblJoint_SpCf_MovX.Size = new System.Drawing.Size(11, 12);
            lblJoint_SpCf_MovX.TabIndex = 1;
            lblJoint_SpCf_MovX.Text = "x";
            // 
            // grpJoint_PosRot
            // 
            grpJoint_PosRot.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            grpJoint_PosRot.Controls.Add(txtJoint_RotZ);
            grpJoint_PosRot.Controls.Add(txtJoint_PosZ);
            grpJoint_PosRot.Controls.Add(txtJoint_RotX);
            grpJoint_PosRot.Controls.Add(label122);
            grpJoint_PosRot.Controls.Add(txtJoint_PosX);
            grpJoint_PosRot.Controls.Add(txtJoint_RotY);
            grpJoint_PosRot.Controls.Add(label123);
            grpJoint_PosRot.Controls.Add(label124);
            grpJoint_PosRot.Controls.Add(txtJoint_PosY);
            grpJoint_PosRot.Controls.Add(label127);
            grpJoint_PosRot.Controls.Add(label129);
            grpJoint_PosRot.Controls.Add(lblJoint_Rotation);
            grpJoint_PosRot.Controls.Add(lblJoint_Position);
            grpJoint_PosRot.Controls.Add(label132);
            grpJoint_PosRot.Location = new System.Drawing.Point(186, 72);
            grpJoint_PosRot.Name = "grpJoint_PosRot";
            grpJoint_PosRot.Size = new System.Drawing.Size(316, 72);
            grpJoint_PosRot.TabIndex = 13;
            grpJoint_PosRot.TabStop = false;
            grpJoint_PosRot.Text = "位置／旋转";
            // 
            // txtJoint_RotZ
            // 
            txtJoint_RotZ.Location = new System.Drawing.Point(235, 45);
            txtJoint_RotZ.Name = "txtJoint_RotZ";
            txtJoint_RotZ.Size = new System.Drawing.Size(67, 19);
            txtJoint_RotZ.TabIndex = 12;
            txtJoint_RotZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtJoint_PosZ
            // 
            txtJoint_PosZ.Location = new System.Drawing.Point(235, 19);
            txtJoint_PosZ.Name = "txtJoint_PosZ";
            txtJoint_PosZ.Size = new System.Drawing.Size(67, 19);
            txtJoint_PosZ.TabIndex = 5;
            txtJoint_PosZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtJoint_RotX
            // 
            txtJoint_RotX.Location = new System.Drawing.Point(57, 45);
            txtJoint_RotX.Name = "txtJoint_RotX";
            txtJoint_RotX.Size = new System.Drawing.Size(67, 19);
            txtJoint_RotX.TabIndex = 8;
            txtJoint_RotX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label122
            // 
            label122.AutoSize = true;
            label122.Location = new System.Drawing.Point(223, 48);
            label122.Name = "label122";
            label122.Size = new System.Drawing.Size(10, 12);
            label122.TabIndex = 11;
            label122.Text = "z";
            // 
            // txtJoint_PosX
            // 
            txtJoint_PosX.Location = new System.Drawing.Point(57, 19);
            txtJoint_PosX.Name = "txtJoint_PosX";
            txtJoint_PosX.Size = new System.Drawing.Size(67, 19);
            txtJoint_PosX.TabIndex = 1;
            txtJoint_PosX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtJoint_RotY
            // 
            txtJoint_RotY.Location = new System.Drawing.Point(147, 45);
            txtJoint_RotY.Name = "txtJoint_RotY";
            txtJoint_RotY.Size = new System.Drawing.Size(67, 19);
            txtJoint_RotY.TabIndex = 10;
            txtJoint_RotY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label123
            // 
            label123.AutoSize = true;
            label123.Location = new System.Drawing.Point(223, 22);
            label123.Name = "label123";
            label123.Size = new System.Drawing.Size(10, 12);
            label123.TabIndex = 4;
            label123.Text = "z";
            // 
            // label124
            // 
            label124.AutoSize = true;
            label124.Location = new System.Drawing.Point(134, 48);
            label124.Name = "label124";
            label124.Size = new System.Drawing.Size(11, 12);
            label124.TabIndex = 9;
            label124.Text = "y";
            // 
            // txtJoint_PosY
            // 
            txtJoint_PosY.Location = new System.Drawing.Point(147, 19);
            txtJoint_PosY.Name = "txtJoint_PosY";
            txtJoint_PosY.Size = new System.Drawing.Size(67, 19);
            txtJoint_PosY.TabIndex = 3;
            txtJoint_PosY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label127
            // 
            label127.AutoSize = true;
            label127.Location = new System.Drawing.Point(43, 48);
            label127.Name = "label127";
            label127.Size = new System.Drawing.Size(11, 12);
            label127.TabIndex = 7;
            label127.Text = "x";
            // 
            // label129
            // 
            label129.AutoSize = true;
            label129.Location = new System.Drawing.Point(134, 22);
            label129.Name = "label129";
            label129.Size = new System.Drawing.Size(11, 12);
            label129.TabIndex = 2;
            label129.Text = "y";
            // 
            // lblJoint_Rotation
            // 
            lblJoint_Rotation.AutoSize = true;
            lblJoint_Rotation.ContextMenuStrip = contextValueCopy;
            lblJoint_Rotation.Location = new System.Drawing.Point(7, 48);
            lblJoint_Rotation.Name = "lblJoint_Rotation";
            lblJoint_Rotation.Size = new System.Drawing.Size(35, 12);
            lblJoint_Rotation.TabIndex = 6;
            lblJoint_Rotation.Text = "旋转 :";
            // 
            // lblJoint_Position
            // 
            lblJoint_Position.AutoSize = true;
            lblJoint_Position.ContextMenuStrip = contextValueCopy;
            lblJoint_Position.Location = new System.Drawing.Point(7, 22);
            lblJoint_Position.Name = "lblJoint_Position";
            lblJoint_Position.Size = new System.Drawing.Size(35, 12);
            lblJoint_Position.TabIndex = 0;
            lblJoint_Position.Text = "位置 :";
            // 
            // label132
            // 
            label132.AutoSize = true;
            label132.Location = new System.Drawing.Point(43, 22);
            label132.Name = "label132";
            label132.Size = new System.Drawing.Size(11, 12);
            label132.TabIndex = 1;
            label132.Text = "x";
            // 
            // cmbJoint_AxisDir
            // 
            cmbJoint_AxisDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            cmbJoint_AxisDir.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbJoint_AxisDir.FormattingEnabled = true;
            cmbJoint_AxisDir.Items.AddRange(new object[] {
            "-",
            "X",
            "-X",
            "Y",
            "-Y",
            "Z",
            "-Z"});
            cmbJoint_AxisDir.Location = new System.Drawing.Point(551, 120);
            cmbJoint_AxisDir.Name = "cmbJoint_AxisDir";
            cmbJoint_AxisDir.Size = new System.Drawing.Size(75, 20);
            cmbJoint_AxisDir.TabIndex = 17;
            // 
            // cmbJoint_Bone
            // 
            cmbJoint_Bone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            cmbJoint_Bone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbJoint_Bone.DropDownWidth = 102;
            cmbJoint_Bone.FormattingEnabled = true;
            cmbJoint_Bone.IntegralHeight = false;
            cmbJoint_Bone.Location = new System.Drawing.Point(528, 71);
            cmbJoint_Bone.Name = "cmbJoint_Bone";
            cmbJoint_Bone.Size = new System.Drawing.Size(102, 20);
            cmbJoint_Bone.TabIndex = 14;
            // 
            // cmbJoint_Mode
            // 
            cmbJoint_Mode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            cmbJoint_Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbJoint_Mode.FormattingEnabled = true;
            cmbJoint_Mode.Items.AddRange(new object[] {
            "附加弹力6DOF (标准)",
            "6DOF",
            "P2P (点结合)",
            "ConeTwist (锥旋转)",
            "Slider (轴移动)",
            "Hinge (轴旋转)"});
            cmbJoint_Mode.Location = new System.Drawing.Point(510, 14);
            cmbJoint_Mode.Name = "cmbJoint_Mode";
            cmbJoint_Mode.Size = new System.Drawing.Size(118, 20);
            cmbJoint_Mode.TabIndex = 8;
            // 
            // cmbJoint_BodyB
            // 
            cmbJoint_BodyB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            cmbJoint_BodyB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbJoint_BodyB.DropDownWidth = 122;
            cmbJoint_BodyB.FormattingEnabled = true;
            cmbJoint_BodyB.IntegralHeight = false;
            cmbJoint_BodyB.Location = new System.Drawing.Point(466, 44);
            cmbJoint_BodyB.Name = "cmbJoint_BodyB";
            cmbJoint_BodyB.Size = new System.Drawing.Size(122, 20);
            cmbJoint_BodyB.TabIndex = 12;
            // 
            // cmbJoint_BodyA
            // 
            cmbJoint_BodyA.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            cmbJoint_BodyA.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbJoint_BodyA.DropDownWidth = 122;
            cmbJoint_BodyA.FormattingEnabled = true;
            cmbJoint_BodyA.IntegralHeight = false;
            cmbJoint_BodyA.Location = new System.Drawing.Point(258, 44);
            cmbJoint_BodyA.Name = "cmbJoint_BodyA";
            cmbJoint_BodyA.Size = new System.Drawing.Size(122, 20);
            cmbJoint_BodyA.TabIndex = 10;
            // 
            // label121
            // 
            label121.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            label121.AutoSize = true;
            label121.Location = new System.Drawing.Point(393, 47);
            label121.Name = "label121";
            label121.Size = new System.Drawing.Size(67, 12);
            label121.TabIndex = 11;
            label121.Text = "连接刚体B :";
            // 
            // label117
            // 
            label117.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            label117.AutoSize = true;
            label117.Location = new System.Drawing.Point(185, 47);
            label117.Name = "label117";
            label117.Size = new System.Drawing.Size(67, 12);
            label117.TabIndex = 9;
            label117.Text = "连接刚体A :";
            // 
            // txtJoint_Name
            // 
            txtJoint_Name.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            txtJoint_Name.Location = new System.Drawing.Point(237, 14);
            txtJoint_Name.Name = "txtJoint_Name";
            txtJoint_Name.Size = new System.Drawing.Size(146, 19);
            txtJoint_Name.TabIndex = 5;
            // 
            // label64
            // 
            label64.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            label64.AutoSize = true;
            label64.Location = new System.Drawing.Point(443, 18);
            label64.Name = "label64";
            label64.Size = new System.Drawing.Size(61, 12);
            label64.TabIndex = 7;
            label64.Text = "Joint类型 :";
            // 
            // label120
            // 
            label120.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            label120.AutoSize = true;
            label120.Location = new System.Drawing.Point(184, 17);
            label120.Name = "label120";
            label120.Size = new System.Drawing.Size(49, 12);
            label120.TabIndex = 4;
            label120.Text = "Joint名 :";
            // 
            // jeJointName
            // 
            jeJointName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            jeJointName.Location = new System.Drawing.Point(389, 13);
            jeJointName.Name = "jeJointName";
            jeJointName.Size = new System.Drawing.Size(50, 20);
            jeJointName.TabIndex = 6;
            // 
            // lstJoint
            // 
            lstJoint.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            lstJoint.ContextMenuStrip = contextJoint;
            lstJoint.FormattingEnabled = true;
            lstJoint.ItemHeight = 12;
            lstJoint.Location = new System.Drawing.Point(10, 30);
            lstJoint.Name = "lstJoint";
            lstJoint.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            lstJoint.Size = new System.Drawing.Size(160, UndoCutDownCount);
            lstJoint.TabIndex = 2;
            // 
            // contextJoint
            // 
            contextJoint.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            CMenuItem_Joint_Add,
            CMenuItem_Joint_AddTail,
            toolStripSeparator8,
            CMenuItem_Joint_Remove,
            toolStripSeparator9,
            CMenuItem_Joint_Up,
            CMenuItem_Joint_Down,
            toolStripMenuItem37,
            CMenuItem_Joint_SelectAll,
            toolStripMenuItem79,
            CMenuItem_Joint_SetNameFromBody,
            toolStripMenuItem60,
            CMenuItem_Joint_Save,
            CMenuItem_Joint_Load,
            toolStripSeparator10,
            CMenuItem_Joint_SaveClip,
            CMenuItem_Joint_LoadClip});
            contextJoint.Name = "contextBone2";
            contextJoint.Size = new System.Drawing.Size(310, 282);
            // 
            // CMenuItem_Joint_Add
            // 
            CMenuItem_Joint_Add.Name = "CMenuItem_Joint_Add";
            CMenuItem_Joint_Add.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Control)));
            CMenuItem_Joint_Add.Size = new System.Drawing.Size(309, 22);
            CMenuItem_Joint_Add.Text = "在这个位置追加(&I)";
            // 
            // CMenuItem_Joint_AddTail
            // 
            CMenuItem_Joint_AddTail.Name = "CMenuItem_Joint_AddTail";
            CMenuItem_Joint_AddTail.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
            CMenuItem_Joint_AddTail.Size = new System.Drawing.Size(309, 22);
            CMenuItem_Joint_AddTail.Text = "在最末尾追加(&P)";
            // 
            // toolStripSeparator8
            // 
            toolStripSeparator8.Name = "toolStripSeparator8";
            toolStripSeparator8.Size = new System.Drawing.Size(306, 6);
            // 
            // CMenuItem_Joint_Remove
            // 
            CMenuItem_Joint_Remove.Name = "CMenuItem_Joint_Remove";
            CMenuItem_Joint_Remove.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Delete));
            CMenuItem_Joint_Remove.Size = new System.Drawing.Size(309, 22);
            CMenuItem_Joint_Remove.Text = "删除(&R)";
            // 
            // toolStripSeparator9
            // 
            toolStripSeparator9.Name = "toolStripSeparator9";
            toolStripSeparator9.Size = new System.Drawing.Size(306, 6);
            // 
            // CMenuItem_Joint_Up
            // 
            CMenuItem_Joint_Up.Name = "CMenuItem_Joint_Up";
            CMenuItem_Joint_Up.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton)
                        | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.Control)));
            CMenuItem_Joint_Up.Size = new System.Drawing.Size(309, 22);
            CMenuItem_Joint_Up.Text = "往上移动(&U)";
            // 
            // CMenuItem_Joint_Down
            // 
            CMenuItem_Joint_Down.Name = "CMenuItem_Joint_Down";
            CMenuItem_Joint_Down.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.Control)));
            CMenuItem_Joint_Down.Size = new System.Drawing.Size(309, 22);
            CMenuItem_Joint_Down.Text = "往下移动(&D)";
            // 
            // toolStripMenuItem37
            // 
            toolStripMenuItem37.Name = "toolStripMenuItem37";
            toolStripMenuItem37.Size = new System.Drawing.Size(306, 6);
            // 
            // CMenuItem_Joint_SelectAll
            // 
            CMenuItem_Joint_SelectAll.Name = "CMenuItem_Joint_SelectAll";
            CMenuItem_Joint_SelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            CMenuItem_Joint_SelectAll.Size = new System.Drawing.Size(309, 22);
            CMenuItem_Joint_SelectAll.Text = "选择全部(&A)";
            // 
            // toolStripMenuItem79
            // 
            toolStripMenuItem79.Name = "toolStripMenuItem79";
            toolStripMenuItem79.Size = new System.Drawing.Size(306, 6);
            // 
            // CMenuItem_Joint_SetNameFromBody
            // 
            CMenuItem_Joint_SetNameFromBody.Name = "CMenuItem_Joint_SetNameFromBody";
            CMenuItem_Joint_SetNameFromBody.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control)));
            CMenuItem_Joint_SetNameFromBody.Size = new System.Drawing.Size(309, 22);
            CMenuItem_Joint_SetNameFromBody.Text = "从连接刚体(B)当中设定Joint名(&N)";
            // 
            // toolStripMenuItem60
            // 
            toolStripMenuItem60.Name = "toolStripMenuItem60";
            toolStripMenuItem60.Size = new System.Drawing.Size(306, 6);
            // 
            // CMenuItem_Joint_Save
            // 
            CMenuItem_Joint_Save.Name = "CMenuItem_Joint_Save";
            CMenuItem_Joint_Save.Size = new System.Drawing.Size(309, 22);
            CMenuItem_Joint_Save.Text = "往CSV文件保存(&S)";
            // 
            // CMenuItem_Joint_Load
            // 
            CMenuItem_Joint_Load.Name = "CMenuItem_Joint_Load";
            CMenuItem_Joint_Load.Size = new System.Drawing.Size(309, 22);
            CMenuItem_Joint_Load.Text = "从CSV文件中追加／更新(&O)";
            // 
            // toolStripSeparator10
            // 
            toolStripSeparator10.Name = "toolStripSeparator10";
            toolStripSeparator10.Size = new System.Drawing.Size(306, 6);
            // 
            // CMenuItem_Joint_SaveClip
            // 
            CMenuItem_Joint_SaveClip.Name = "CMenuItem_Joint_SaveClip";
            CMenuItem_Joint_SaveClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            CMenuItem_Joint_SaveClip.Size = new System.Drawing.Size(309, 22);
            CMenuItem_Joint_SaveClip.Text = "徃剪切板复制(&C)";
            // 
            // CMenuItem_Joint_LoadClip
            // 
            CMenuItem_Joint_LoadClip.Name = "CMenuItem_Joint_LoadClip";
            CMenuItem_Joint_LoadClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            CMenuItem_Joint_LoadClip.Size = new System.Drawing.Size(309, 22);
            CMenuItem_Joint_LoadClip.Text = "从剪切板中追加／更新(&V)";
            // 
            // lblJoint_Count
            // 
            lblJoint_Count.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            lblJoint_Count.Location = new System.Drawing.Point(70, 15);
            lblJoint_Count.Name = "lblJoint_Count";
            lblJoint_Count.Size = new System.Drawing.Size(100, 12);
            lblJoint_Count.TabIndex = 1;
            lblJoint_Count.Text = "0";
            lblJoint_Count.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtJoint_Jump
            // 
            txtJoint_Jump.Font = new System.Drawing.Font("MS UI Gothic",9F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            txtJoint_Jump.Location = new System.Drawing.Point(10, 8);
            txtJoint_Jump.Name = "txtJoint_Jump";
            txtJoint_Jump.Size = new System.Drawing.Size(54, 19);
            txtJoint_Jump.TabIndex = 0;
            txtJoint_Jump.Text = "0";
            txtJoint_Jump.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tabPage11
            // 
            tabPage11.BackColor = System.Drawing.SystemColors.Control;
            tabPage11.Controls.Add(chkSoftBody_MaterialSelector);
            tabPage11.Controls.Add(btnSoftBody_ShowConfigPanel);
            tabPage11.Controls.Add(groupBox8);
            tabPage11.Controls.Add(groupBox7);
            tabPage11.Controls.Add(ledSoftBody);
            tabPage11.Controls.Add(label8);
            tabPage11.Controls.Add(txtSoftBody_Margin);
            tabPage11.Controls.Add(label6);
            tabPage11.Controls.Add(groupBox6);
            tabPage11.Controls.Add(cmbSoftBody_Shape);
            tabPage11.Controls.Add(cmbSoftBody_Preset);
            tabPage11.Controls.Add(cmbSoftBody_Material);
            tabPage11.Controls.Add(cmbSoftBody_Group);
            tabPage11.Controls.Add(label75);
            tabPage11.Controls.Add(label27);
            tabPage11.Controls.Add(lblSoftBody_Preset);
            tabPage11.Controls.Add(txtSoftBody_Mass);
            tabPage11.Controls.Add(label79);
            tabPage11.Controls.Add(txtSoftBody_Name);
            tabPage11.Controls.Add(label80);
            tabPage11.Controls.Add(jeSoftBodyName);
            tabPage11.Controls.Add(lstSoftBody);
            tabPage11.Controls.Add(lblSoftBody_Count);
            tabPage11.Controls.Add(txtSoftBody_Jump);
            tabPage11.Location = new System.Drawing.Point(4, 22);
            tabPage11.Name = "tabPage11";
            tabPage11.Size = new System.Drawing.Size(636, 310);
            tabPage11.TabIndex = 10;
            tabPage11.Text = "SoftBody";
            // 
            // chkSoftBody_MaterialSelector
            // 
            chkSoftBody_MaterialSelector.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            chkSoftBody_MaterialSelector.AutoSize = true;
            chkSoftBody_MaterialSelector.Location = new System.Drawing.Point(461, 45);
            chkSoftBody_MaterialSelector.Name = "chkSoftBody_MaterialSelector";
            chkSoftBody_MaterialSelector.Size = new System.Drawing.Size(115, 16);
            chkSoftBody_MaterialSelector.TabIndex = 11;
            chkSoftBody_MaterialSelector.Text = "压缩材质显示";
            chkSoftBody_MaterialSelector.UseVisualStyleBackColor = true;
            // 
            // btnSoftBody_ShowConfigPanel
            // 
            btnSoftBody_ShowConfigPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            btnSoftBody_ShowConfigPanel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            btnSoftBody_ShowConfigPanel.Location = new System.Drawing.Point(558, 273);
            btnSoftBody_ShowConfigPanel.Name = "btnSoftBody_ShowConfigPanel";
            btnSoftBody_ShowConfigPanel.Size = new System.Drawing.Size(75, 23);
            btnSoftBody_ShowConfigPanel.TabIndex = 23;
            btnSoftBody_ShowConfigPanel.Text = "↓详细设定";
            btnSoftBody_ShowConfigPanel.UseVisualStyleBackColor = true;
            // 
            // groupBox8
            // 
            groupBox8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            groupBox8.Controls.Add(btnSoftBody_InitPinVertex);
            groupBox8.Controls.Add(btnSoftBody_SelectPinVertex);
            groupBox8.Controls.Add(txtSoftBody_PinVertex);
            groupBox8.Controls.Add(btnSoftBody_AddSelectedPinVertex);
            groupBox8.Location = new System.Drawing.Point(336, 176);
            groupBox8.Name = "groupBox8";
            groupBox8.Size = new System.Drawing.Size(292, 80);
            groupBox8.TabIndex = 20;
            groupBox8.TabStop = false;
            groupBox8.Text = "Pin(固定)顶点 - (按Enter确定)";
            // 
            // btnSoftBody_InitPinVertex
            // 
            btnSoftBody_InitPinVertex.Location = new System.Drawing.Point(177, 47);
            btnSoftBody_InitPinVertex.Name = "btnSoftBody_InitPinVertex";
            btnSoftBody_InitPinVertex.Size = new System.Drawing.Size(60, 23);
            btnSoftBody_InitPinVertex.TabIndex = 2;
            btnSoftBody_InitPinVertex.Text = "*初始化";
            btnSoftBody_InitPinVertex.UseVisualStyleBackColor = true;
            // 
            // btnSoftBody_SelectPinVertex
            // 
            btnSoftBody_SelectPinVertex.Location = new System.Drawing.Point(244, 47);
            btnSoftBody_SelectPinVertex.Name = "btnSoftBody_SelectPinVertex";
            btnSoftBody_SelectPinVertex.Size = new System.Drawing.Size(42, 23);
            btnSoftBody_SelectPinVertex.TabIndex = 3;
            btnSoftBody_SelectPinVertex.Text = "选择";
            btnSoftBody_SelectPinVertex.UseVisualStyleBackColor = true;
            // 
            // txtSoftBody_PinVertex
            // 
            txtSoftBody_PinVertex.Location = new System.Drawing.Point(10, 20);
            txtSoftBody_PinVertex.Multiline = true;
            txtSoftBody_PinVertex.Name = "txtSoftBody_PinVertex";
            txtSoftBody_PinVertex.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txtSoftBody_PinVertex.Size = new System.Drawing.Size(161, 50);
            txtSoftBody_PinVertex.TabIndex = 0;
            // 
            // btnSoftBody_AddSelectedPinVertex
            // 
            btnSoftBody_AddSelectedPinVertex.Location = new System.Drawing.Point(177, 18);
            btnSoftBody_AddSelectedPinVertex.Name = "btnSoftBody_AddSelectedPinVertex";
            btnSoftBody_AddSelectedPinVertex.Size = new System.Drawing.Size(108, 23);
            btnSoftBody_AddSelectedPinVertex.TabIndex = 1;
            btnSoftBody_AddSelectedPinVertex.Text = "+追加选择顶点";
            btnSoftBody_AddSelectedPinVertex.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            groupBox7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            groupBox7.Controls.Add(chkSoftBody_AnchorBodyNear);
            groupBox7.Controls.Add(btnSoftBody_SetSelectedVertex);
            groupBox7.Controls.Add(lstSoftBody_AnchorBody);
            groupBox7.Controls.Add(cmbSoftBody_AnchorBody);
            groupBox7.Controls.Add(btnSoftBody_UpdateAnchorBody);
            groupBox7.Controls.Add(btnSoftBody_AddAnchorBody);
            groupBox7.Controls.Add(label37);
            groupBox7.Controls.Add(txtSoftBody_AnchorBody_Vertex);
            groupBox7.Controls.Add(label38);
            groupBox7.Location = new System.Drawing.Point(336, 69);
            groupBox7.Name = "groupBox7";
            groupBox7.Size = new System.Drawing.Size(292, 101);
            groupBox7.TabIndex = 18;
            groupBox7.TabStop = false;
            groupBox7.Text = "锚点刚体";
            // 
            // chkSoftBody_AnchorBodyNear
            // 
            chkSoftBody_AnchorBodyNear.AutoSize = true;
            chkSoftBody_AnchorBodyNear.Location = new System.Drawing.Point(164, 76);
            chkSoftBody_AnchorBodyNear.Name = "chkSoftBody_AnchorBodyNear";
            chkSoftBody_AnchorBodyNear.Size = new System.Drawing.Size(48, 16);
            chkSoftBody_AnchorBodyNear.TabIndex = 7;
            chkSoftBody_AnchorBodyNear.Text = "Near";
            chkSoftBody_AnchorBodyNear.UseVisualStyleBackColor = true;
            // 
            // btnSoftBody_SetSelectedVertex
            // 
            btnSoftBody_SetSelectedVertex.Location = new System.Drawing.Point(211, 72);
            btnSoftBody_SetSelectedVertex.Name = "btnSoftBody_SetSelectedVertex";
            btnSoftBody_SetSelectedVertex.Size = new System.Drawing.Size(75, 23);
            btnSoftBody_SetSelectedVertex.TabIndex = 8;
            btnSoftBody_SetSelectedVertex.Text = "选择顶点↑";
            btnSoftBody_SetSelectedVertex.UseVisualStyleBackColor = true;
            // 
            // lstSoftBody_AnchorBody
            // 
            lstSoftBody_AnchorBody.ContextMenuStrip = contextSoftBodyAnchor;
            lstSoftBody_AnchorBody.FormattingEnabled = true;
            lstSoftBody_AnchorBody.ItemHeight = 12;
            lstSoftBody_AnchorBody.Location = new System.Drawing.Point(11, 18);
            lstSoftBody_AnchorBody.Name = "lstSoftBody_AnchorBody";
            lstSoftBody_AnchorBody.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            lstSoftBody_AnchorBody.Size = new System.Drawing.Size(101, 76);
            lstSoftBody_AnchorBody.TabIndex = 0;
            // 
            // contextSoftBodyAnchor
            // 
            contextSoftBodyAnchor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            CMenuItem_SoftBodyAnchor_Remove,
            toolStripSeparator20,
            CMenuItem_SoftBodyAnchor_Up,
            CMenuItem_SoftBodyAnchor_Down,
            toolStripSeparator21,
            CMenuItem_SoftBodyAnchor_SelectAll});
            contextSoftBodyAnchor.Name = "contextIK_Bone";
            contextSoftBodyAnchor.Size = new System.Drawing.Size(216, 104);
            // 
            // CMenuItem_SoftBodyAnchor_Remove
            // 
            CMenuItem_SoftBodyAnchor_Remove.Name = "CMenuItem_SoftBodyAnchor_Remove";
            CMenuItem_SoftBodyAnchor_Remove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            CMenuItem_SoftBodyAnchor_Remove.Size = new System.Drawing.Size(215, 22);
            CMenuItem_SoftBodyAnchor_Remove.Text = "删除(&R)";
            // 
            // toolStripSeparator20
            // 
            toolStripSeparator20.Name = "toolStripSeparator20";
            toolStripSeparator20.Size = new System.Drawing.Size(212, 6);
            // 
            // CMenuItem_SoftBodyAnchor_Up
            // 
            CMenuItem_SoftBodyAnchor_Up.Name = "CMenuItem_SoftBodyAnchor_Up";
            CMenuItem_SoftBodyAnchor_Up.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton)
                        | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.Control)));
            CMenuItem_SoftBodyAnchor_Up.Size = new System.Drawing.Size(215, 22);
            CMenuItem_SoftBodyAnchor_Up.Text = "往上移动(&U)";
            // 
            // CMenuItem_SoftBodyAnchor_Down
            // 
            CMenuItem_SoftBodyAnchor_Down.Name = "CMenuItem_SoftBodyAnchor_Down";
            CMenuItem_SoftBodyAnchor_Down.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.Control)));
            CMenuItem_SoftBodyAnchor_Down.Size = new System.Drawing.Size(215, 22);
            CMenuItem_SoftBodyAnchor_Down.Text = "往下移动(&D)";
            // 
            // toolStripSeparator21
            // 
            toolStripSeparator21.Name = "toolStripSeparator21";
            toolStripSeparator21.Size = new System.Drawing.Size(212, 6);
            // 
            // CMenuItem_SoftBodyAnchor_SelectAll
            // 
            CMenuItem_SoftBodyAnchor_SelectAll.Name = "CMenuItem_SoftBodyAnchor_SelectAll";
            CMenuItem_SoftBodyAnchor_SelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            CMenuItem_SoftBodyAnchor_SelectAll.Size = new System.Drawing.Size(215, 22);
            CMenuItem_SoftBodyAnchor_SelectAll.Text = "选择全部(&A)";
            // 
            // cmbSoftBody_AnchorBody
            // 
            cmbSoftBody_AnchorBody.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbSoftBody_AnchorBody.DropDownWidth = 122;
            cmbSoftBody_AnchorBody.FormattingEnabled = true;
            cmbSoftBody_AnchorBody.IntegralHeight = false;
            cmbSoftBody_AnchorBody.Items.AddRange(new object[] {
            ""});
            cmbSoftBody_AnchorBody.Location = new System.Drawing.Point(163, 21);
            cmbSoftBody_AnchorBody.Name = "cmbSoftBody_AnchorBody";
            cmbSoftBody_AnchorBody.Size = new System.Drawing.Size(122, 20);
            cmbSoftBody_AnchorBody.TabIndex = 2;
            // 
            // btnSoftBody_UpdateAnchorBody
            // 
            btnSoftBody_UpdateAnchorBody.Location = new System.Drawing.Point(115, 73);
            btnSoftBody_UpdateAnchorBody.Name = "btnSoftBody_UpdateAnchorBody";
            btnSoftBody_UpdateAnchorBody.Size = new System.Drawing.Size(43, 23);
            btnSoftBody_UpdateAnchorBody.TabIndex = 6;
            btnSoftBody_UpdateAnchorBody.Text = "*更新";
            btnSoftBody_UpdateAnchorBody.UseVisualStyleBackColor = true;
            // 
            // btnSoftBody_AddAnchorBody
            // 
            btnSoftBody_AddAnchorBody.Location = new System.Drawing.Point(115, 46);
            btnSoftBody_AddAnchorBody.Name = "btnSoftBody_AddAnchorBody";
            btnSoftBody_AddAnchorBody.Size = new System.Drawing.Size(43, 23);
            btnSoftBody_AddAnchorBody.TabIndex = 3;
            btnSoftBody_AddAnchorBody.Text = "+追加";
            btnSoftBody_AddAnchorBody.UseVisualStyleBackColor = true;
            // 
            // label37
            // 
            label37.AutoSize = true;
            label37.Location = new System.Drawing.Point(123, 24);
            label37.Name = "label37";
            label37.Size = new System.Drawing.Size(35, 12);
            label37.TabIndex = 1;
            label37.Text = "刚体 :";
            // 
            // txtSoftBody_AnchorBody_Vertex
            // 
            txtSoftBody_AnchorBody_Vertex.Location = new System.Drawing.Point(205, 48);
            txtSoftBody_AnchorBody_Vertex.Name = "txtSoftBody_AnchorBody_Vertex";
            txtSoftBody_AnchorBody_Vertex.Size = new System.Drawing.Size(80, 19);
            txtSoftBody_AnchorBody_Vertex.TabIndex = 5;
            txtSoftBody_AnchorBody_Vertex.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label38
            // 
            label38.AutoSize = true;
            label38.Location = new System.Drawing.Point(164, 51);
            label38.Name = "label38";
            label38.Size = new System.Drawing.Size(35, 12);
            label38.TabIndex = 4;
            label38.Text = "顶点 :";
            // 
            // ledSoftBody
            // 
            ledSoftBody.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            ledSoftBody.Location = new System.Drawing.Point(10, 286);
            ledSoftBody.Name = "ledSoftBody";
            ledSoftBody.Size = new System.Drawing.Size(160, 20);
            ledSoftBody.TabIndex = 3;
            // 
            // label8
            // 
            label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(183, 120);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(73, 12);
            label8.TabIndex = 14;
            label8.Text = "冲突余地 :";
            // 
            // txtSoftBody_Margin
            // 
            txtSoftBody_Margin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            txtSoftBody_Margin.Location = new System.Drawing.Point(262, 117);
            txtSoftBody_Margin.Name = "txtSoftBody_Margin";
            txtSoftBody_Margin.Size = new System.Drawing.Size(61, 19);
            txtSoftBody_Margin.TabIndex = 15;
            txtSoftBody_Margin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label6
            // 
            label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(209, 90);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(47, 12);
            label6.TabIndex = 12;
            label6.Text = "总质量 :";
            // 
            // groupBox6
            // 
            groupBox6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            groupBox6.Controls.Add(lblSoftBodyG16);
            groupBox6.Controls.Add(lblSoftBodyG8);
            groupBox6.Controls.Add(lblSoftBodyG15);
            groupBox6.Controls.Add(lblSoftBodyG7);
            groupBox6.Controls.Add(txtSoftBody_PassGroups);
            groupBox6.Controls.Add(lblSoftBodyG14);
            groupBox6.Controls.Add(lblSoftBodyG6);
            groupBox6.Controls.Add(lblSoftBodyG13);
            groupBox6.Controls.Add(lblSoftBodyG5);
            groupBox6.Controls.Add(lblSoftBodyG12);
            groupBox6.Controls.Add(lblSoftBodyG4);
            groupBox6.Controls.Add(lblSoftBodyG11);
            groupBox6.Controls.Add(lblSoftBodyG3);
            groupBox6.Controls.Add(lblSoftBodyG10);
            groupBox6.Controls.Add(lblSoftBodyG2);
            groupBox6.Controls.Add(lblSoftBodyG9);
            groupBox6.Controls.Add(lblSoftBodyG1);
            groupBox6.Controls.Add(chkSoftBody_PassGroup16);
            groupBox6.Controls.Add(chkSoftBody_PassGroup8);
            groupBox6.Controls.Add(chkSoftBody_PassGroup15);
            groupBox6.Controls.Add(chkSoftBody_PassGroup7);
            groupBox6.Controls.Add(chkSoftBody_PassGroup14);
            groupBox6.Controls.Add(chkSoftBody_PassGroup6);
            groupBox6.Controls.Add(chkSoftBody_PassGroup13);
            groupBox6.Controls.Add(chkSoftBody_PassGroup5);
            groupBox6.Controls.Add(chkSoftBody_PassGroup12);
            groupBox6.Controls.Add(chkSoftBody_PassGroup4);
            groupBox6.Controls.Add(chkSoftBody_PassGroup11);
            groupBox6.Controls.Add(chkSoftBody_PassGroup3);
            groupBox6.Controls.Add(chkSoftBody_PassGroup10);
            groupBox6.Controls.Add(chkSoftBody_PassGroup2);
            groupBox6.Controls.Add(chkSoftBody_PassGroup9);
            groupBox6.Controls.Add(chkSoftBody_PassGroup1);
            groupBox6.Location = new System.Drawing.Point(180, 185);
            groupBox6.Name = "groupBox6";
            groupBox6.Size = new System.Drawing.Size(148, 117);
            groupBox6.TabIndex = 19;
            groupBox6.TabStop = false;
            groupBox6.Text = "非冲突group";
            // 
            // lblSoftBodyG16
            // 
            lblSoftBodyG16.AutoSize = true;
            lblSoftBodyG16.Location = new System.Drawing.Point(122, 49);
            lblSoftBodyG16.Name = "lblSoftBodyG16";
            lblSoftBodyG16.Size = new System.Drawing.Size(17, 12);
            lblSoftBodyG16.TabIndex = 23;
            lblSoftBodyG16.Text = "16";
            // 
            // lblSoftBodyG8
            // 
            lblSoftBodyG8.AutoSize = true;
            lblSoftBodyG8.Location = new System.Drawing.Point(122, 16);
            lblSoftBodyG8.Name = "lblSoftBodyG8";
            lblSoftBodyG8.Size = new System.Drawing.Size(11, 12);
            lblSoftBodyG8.TabIndex = 7;
            lblSoftBodyG8.Text = "8";
            // 
            // lblSoftBodyG15
            // 
            lblSoftBodyG15.AutoSize = true;
            lblSoftBodyG15.Location = new System.Drawing.Point(106, 49);
            lblSoftBodyG15.Name = "lblSoftBodyG15";
            lblSoftBodyG15.Size = new System.Drawing.Size(17, 12);
            lblSoftBodyG15.TabIndex = 22;
            lblSoftBodyG15.Text = "15";
            // 
            // lblSoftBodyG7
            // 
            lblSoftBodyG7.AutoSize = true;
            lblSoftBodyG7.Location = new System.Drawing.Point(105, 16);
            lblSoftBodyG7.Name = "lblSoftBodyG7";
            lblSoftBodyG7.Size = new System.Drawing.Size(11, 12);
            lblSoftBodyG7.TabIndex = 6;
            lblSoftBodyG7.Text = "7";
            // 
            // txtSoftBody_PassGroups
            // 
            txtSoftBody_PassGroups.Enabled = false;
            txtSoftBody_PassGroups.Location = new System.Drawing.Point(11, 89);
            txtSoftBody_PassGroups.Name = "txtSoftBody_PassGroups";
            txtSoftBody_PassGroups.Size = new System.Drawing.Size(80, 19);
            txtSoftBody_PassGroups.TabIndex = 32;
            // 
            // lblSoftBodyG14
            // 
            lblSoftBodyG14.AutoSize = true;
            lblSoftBodyG14.Location = new System.Drawing.Point(90, 49);
            lblSoftBodyG14.Name = "lblSoftBodyG14";
            lblSoftBodyG14.Size = new System.Drawing.Size(17, 12);
            lblSoftBodyG14.TabIndex = 21;
            lblSoftBodyG14.Text = "14";
            // 
            // lblSoftBodyG6
            // 
            lblSoftBodyG6.AutoSize = true;
            lblSoftBodyG6.Location = new System.Drawing.Point(90, 16);
            lblSoftBodyG6.Name = "lblSoftBodyG6";
            lblSoftBodyG6.Size = new System.Drawing.Size(11, 12);
            lblSoftBodyG6.TabIndex = 5;
            lblSoftBodyG6.Text = "6";
            // 
            // lblSoftBodyG13
            // 
            lblSoftBodyG13.AutoSize = true;
            lblSoftBodyG13.Location = new System.Drawing.Point(74, 49);
            lblSoftBodyG13.Name = "lblSoftBodyG13";
            lblSoftBodyG13.Size = new System.Drawing.Size(17, 12);
            lblSoftBodyG13.TabIndex = 20;
            lblSoftBodyG13.Text = "13";
            // 
            // lblSoftBodyG5
            // 
            lblSoftBodyG5.AutoSize = true;
            lblSoftBodyG5.Location = new System.Drawing.Point(74, 16);
            lblSoftBodyG5.Name = "lblSoftBodyG5";
            lblSoftBodyG5.Size = new System.Drawing.Size(11, 12);
            lblSoftBodyG5.TabIndex = 4;
            lblSoftBodyG5.Text = "5";
            // 
            // lblSoftBodyG12
            // 
            lblSoftBodyG12.AutoSize = true;
            lblSoftBodyG12.Location = new System.Drawing.Point(58, 49);
            lblSoftBodyG12.Name = "lblSoftBodyG12";
            lblSoftBodyG12.Size = new System.Drawing.Size(17, 12);
            lblSoftBodyG12.TabIndex = 19;
            lblSoftBodyG12.Text = "12";
            // 
            // lblSoftBodyG4
            // 
            lblSoftBodyG4.AutoSize = true;
            lblSoftBodyG4.Location = new System.Drawing.Point(58, 16);
            lblSoftBodyG4.Name = "lblSoftBodyG4";
            lblSoftBodyG4.Size = new System.Drawing.Size(11, 12);
            lblSoftBodyG4.TabIndex = 3;
            lblSoftBodyG4.Text = "4";
            // 
            // lblSoftBodyG11
            // 
            lblSoftBodyG11.AutoSize = true;
            lblSoftBodyG11.Location = new System.Drawing.Point(42, 49);
            lblSoftBodyG11.Name = "lblSoftBodyG11";
            lblSoftBodyG11.Size = new System.Drawing.Size(17, 12);
            lblSoftBodyG11.TabIndex = 18;
            lblSoftBodyG11.Text = "11";
            // 
            // lblSoftBodyG3
            // 
            lblSoftBodyG3.AutoSize = true;
            lblSoftBodyG3.Location = new System.Drawing.Point(42, 16);
            lblSoftBodyG3.Name = "lblSoftBodyG3";
            lblSoftBodyG3.Size = new System.Drawing.Size(11, 12);
            lblSoftBodyG3.TabIndex = 2;
            lblSoftBodyG3.Text = "3";
            // 
            // lblSoftBodyG10
            // 
            lblSoftBodyG10.AutoSize = true;
            lblSoftBodyG10.Location = new System.Drawing.Point(26, 49);
            lblSoftBodyG10.Name = "lblSoftBodyG10";
            lblSoftBodyG10.Size = new System.Drawing.Size(17, 12);
            lblSoftBodyG10.TabIndex = 17;
            lblSoftBodyG10.Text = "10";
            // 
            // lblSoftBodyG2
            // 
            lblSoftBodyG2.AutoSize = true;
            lblSoftBodyG2.Location = new System.Drawing.Point(26, 16);
            lblSoftBodyG2.Name = "lblSoftBodyG2";
            lblSoftBodyG2.Size = new System.Drawing.Size(11, 12);
            lblSoftBodyG2.TabIndex = 1;
            lblSoftBodyG2.Text = "2";
            // 
            // lblSoftBodyG9
            // 
            lblSoftBodyG9.AutoSize = true;
            lblSoftBodyG9.Location = new System.Drawing.Point(10, 49);
            lblSoftBodyG9.Name = "lblSoftBodyG9";
            lblSoftBodyG9.Size = new System.Drawing.Size(11, 12);
            lblSoftBodyG9.TabIndex = 16;
            lblSoftBodyG9.Text = "9";
            // 
            // lblSoftBodyG1
            // 
            lblSoftBodyG1.AutoSize = true;
            lblSoftBodyG1.Location = new System.Drawing.Point(10, 16);
            lblSoftBodyG1.Name = "lblSoftBodyG1";
            lblSoftBodyG1.Size = new System.Drawing.Size(11, 12);
            lblSoftBodyG1.TabIndex = 0;
            lblSoftBodyG1.Text = "1";
            // 
            // chkSoftBody_PassGroup16
            // 
            chkSoftBody_PassGroup16.AutoSize = true;
            chkSoftBody_PassGroup16.Location = new System.Drawing.Point(124, 64);
            chkSoftBody_PassGroup16.Name = "chkSoftBody_PassGroup16";
            chkSoftBody_PassGroup16.Size = new System.Drawing.Size(15, 14);
            chkSoftBody_PassGroup16.TabIndex = 31;
            chkSoftBody_PassGroup16.UseVisualStyleBackColor = true;
            // 
            // chkSoftBody_PassGroup8
            // 
            chkSoftBody_PassGroup8.AutoSize = true;
            chkSoftBody_PassGroup8.Location = new System.Drawing.Point(124, 31);
            chkSoftBody_PassGroup8.Name = "chkSoftBody_PassGroup8";
            chkSoftBody_PassGroup8.Size = new System.Drawing.Size(15, 14);
            chkSoftBody_PassGroup8.TabIndex = 15;
            chkSoftBody_PassGroup8.UseVisualStyleBackColor = true;
            // 
            // chkSoftBody_PassGroup15
            // 
            chkSoftBody_PassGroup15.AutoSize = true;
            chkSoftBody_PassGroup15.Location = new System.Drawing.Point(108, 64);
            chkSoftBody_PassGroup15.Name = "chkSoftBody_PassGroup15";
            chkSoftBody_PassGroup15.Size = new System.Drawing.Size(15, 14);
            chkSoftBody_PassGroup15.TabIndex = 30;
            chkSoftBody_PassGroup15.UseVisualStyleBackColor = true;
            // 
            // chkSoftBody_PassGroup7
            // 
            chkSoftBody_PassGroup7.AutoSize = true;
            chkSoftBody_PassGroup7.Location = new System.Drawing.Point(108, 31);
            chkSoftBody_PassGroup7.Name = "chkSoftBody_PassGroup7";
            chkSoftBody_PassGroup7.Size = new System.Drawing.Size(15, 14);
            chkSoftBody_PassGroup7.TabIndex = 14;
            chkSoftBody_PassGroup7.UseVisualStyleBackColor = true;
            // 
            // chkSoftBody_PassGroup14
            // 
            chkSoftBody_PassGroup14.AutoSize = true;
            chkSoftBody_PassGroup14.Location = new System.Drawing.Point(92, 64);
            chkSoftBody_PassGroup14.Name = "chkSoftBody_PassGroup14";
            chkSoftBody_PassGroup14.Size = new System.Drawing.Size(15, 14);
            chkSoftBody_PassGroup14.TabIndex = 29;
            chkSoftBody_PassGroup14.UseVisualStyleBackColor = true;
            // 
            // chkSoftBody_PassGroup6
            // 
            chkSoftBody_PassGroup6.AutoSize = true;
            chkSoftBody_PassGroup6.Location = new System.Drawing.Point(92, 31);
            chkSoftBody_PassGroup6.Name = "chkSoftBody_PassGroup6";
            chkSoftBody_PassGroup6.Size = new System.Drawing.Size(15, 14);
            chkSoftBody_PassGroup6.TabIndex = 13;
            chkSoftBody_PassGroup6.UseVisualStyleBackColor = true;
            // 
            // chkSoftBody_PassGroup13
            // 
            chkSoftBody_PassGroup13.AutoSize = true;
            chkSoftBody_PassGroup13.Location = new System.Drawing.Point(76, 64);
            chkSoftBody_PassGroup13.Name = "chkSoftBody_PassGroup13";
            chkSoftBody_PassGroup13.Size = new System.Drawing.Size(15, 14);
            chkSoftBody_PassGroup13.TabIndex = 28;
            chkSoftBody_PassGroup13.UseVisualStyleBackColor = true;
            // 
            // chkSoftBody_PassGroup5
            // 
            chkSoftBody_PassGroup5.AutoSize = true;
            chkSoftBody_PassGroup5.Location = new System.Drawing.Point(76, 31);
            chkSoftBody_PassGroup5.Name = "chkSoftBody_PassGroup5";
            chkSoftBody_PassGroup5.Size = new System.Drawing.Size(15, 14);
            chkSoftBody_PassGroup5.TabIndex = 12;
            chkSoftBody_PassGroup5.UseVisualStyleBackColor = true;
            // 
            // chkSoftBody_PassGroup12
            // 
            chkSoftBody_PassGroup12.AutoSize = true;
            chkSoftBody_PassGroup12.Location = new System.Drawing.Point(60, 64);
            chkSoftBody_PassGroup12.Name = "chkSoftBody_PassGroup12";
            chkSoftBody_PassGroup12.Size = new System.Drawing.Size(15, 14);
            chkSoftBody_PassGroup12.TabIndex = 27;
            chkSoftBody_PassGroup12.UseVisualStyleBackColor = true;
            // 
            // chkSoftBody_PassGroup4
            // 
            chkSoftBody_PassGroup4.AutoSize = true;
            chkSoftBody_PassGroup4.Location = new System.Drawing.Point(60, 31);
            chkSoftBody_PassGroup4.Name = "chkSoftBody_PassGroup4";
            chkSoftBody_PassGroup4.Size = new System.Drawing.Size(15, 14);
            chkSoftBody_PassGroup4.TabIndex = 11;
            chkSoftBody_PassGroup4.UseVisualStyleBackColor = true;
            // 
            // chkSoftBody_PassGroup11
            // 
            chkSoftBody_PassGroup11.AutoSize = true;
            chkSoftBody_PassGroup11.Location = new System.Drawing.Point(44, 64);
            chkSoftBody_PassGroup11.Name = "chkSoftBody_PassGroup11";
            chkSoftBody_PassGroup11.Size = new System.Drawing.Size(15, 14);
            chkSoftBody_PassGroup11.TabIndex = 26;
            chkSoftBody_PassGroup11.UseVisualStyleBackColor = true;
            // 
            // chkSoftBody_PassGroup3
            // 
            chkSoftBody_PassGroup3.AutoSize = true;
            chkSoftBody_PassGroup3.Location = new System.Drawing.Point(44, 31);
            chkSoftBody_PassGroup3.Name = "chkSoftBody_PassGroup3";
            chkSoftBody_PassGroup3.Size = new System.Drawing.Size(15, 14);
            chkSoftBody_PassGroup3.TabIndex = 10;
            chkSoftBody_PassGroup3.UseVisualStyleBackColor = true;
            // 
            // chkSoftBody_PassGroup10
            // 
            chkSoftBody_PassGroup10.AutoSize = true;
            chkSoftBody_PassGroup10.Location = new System.Drawing.Point(28, 64);
            chkSoftBody_PassGroup10.Name = "chkSoftBody_PassGroup10";
            chkSoftBody_PassGroup10.Size = new System.Drawing.Size(15, 14);
            chkSoftBody_PassGroup10.TabIndex = 25;
            chkSoftBody_PassGroup10.UseVisualStyleBackColor = true;
            // 
            // chkSoftBody_PassGroup2
            // 
            chkSoftBody_PassGroup2.AutoSize = true;
            chkSoftBody_PassGroup2.Location = new System.Drawing.Point(28, 31);
            chkSoftBody_PassGroup2.Name = "chkSoftBody_PassGroup2";
            chkSoftBody_PassGroup2.Size = new System.Drawing.Size(15, 14);
            chkSoftBody_PassGroup2.TabIndex = 9;
            chkSoftBody_PassGroup2.UseVisualStyleBackColor = true;
            // 
            // chkSoftBody_PassGroup9
            // 
            chkSoftBody_PassGroup9.AutoSize = true;
            chkSoftBody_PassGroup9.Location = new System.Drawing.Point(12, 64);
            chkSoftBody_PassGroup9.Name = "chkSoftBody_PassGroup9";
            chkSoftBody_PassGroup9.Size = new System.Drawing.Size(15, 14);
            chkSoftBody_PassGroup9.TabIndex = 24;
            chkSoftBody_PassGroup9.UseVisualStyleBackColor = true;
            // 
            // chkSoftBody_PassGroup1
            // 
            chkSoftBody_PassGroup1.AutoSize = true;
            chkSoftBody_PassGroup1.Location = new System.Drawing.Point(12, 31);
            chkSoftBody_PassGroup1.Name = "chkSoftBody_PassGroup1";
            chkSoftBody_PassGroup1.Size = new System.Drawing.Size(15, 14);
            chkSoftBody_PassGroup1.TabIndex = 8;
            chkSoftBody_PassGroup1.UseVisualStyleBackColor = true;
            // 
            // cmbSoftBody_Shape
            // 
            cmbSoftBody_Shape.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            cmbSoftBody_Shape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbSoftBody_Shape.FormattingEnabled = true;
            cmbSoftBody_Shape.Items.AddRange(new object[] {
            "TriMesh",
            "Rope"});
            cmbSoftBody_Shape.Location = new System.Drawing.Point(507, 14);
            cmbSoftBody_Shape.Name = "cmbSoftBody_Shape";
            cmbSoftBody_Shape.Size = new System.Drawing.Size(91, 20);
        }
    }
}
