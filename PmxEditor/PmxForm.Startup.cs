/*
 * Sets up the main PMX editing form and writes its editing controls back into model elements. The
 * constructor prepares controls, menus and IK angle limits, creates an empty model, and keeps any
 * file path given at startup in m_path. Load then initializes plugins, and Shown either opens that
 * file or calls Initialize before running startup plugins and showing the 3D view. Two helper
 * windows are created on first access and reused after that. The UpdateFromCtrl_* methods parse
 * each text box and copy the value into the matching bone, IK link, morph, node, body, joint or
 * soft body, leaving a field unchanged when its text does not parse.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Resources;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PmxLib;

namespace PmxEditor
{
    partial class PmxForm : Form, IPXPmxConnector, IPEPmdConnector, IPEFormConnector
    {
        /// <summary>
        /// Returns the model held in m_pmx, which the constructor replaces with a new empty PmxS
        /// before any file is opened.
        /// </summary>
        public PmxS Pmx { get { return m_pmx; } }
        public bool IsSaved { get; set; }

        #region 各種プロパティ

        /// <summary>
        /// Builds the state-view window on first access and returns that same instance after that,
        /// so its settings and its Click handler are attached only once.
        /// </summary>
        public PmxViewForm.StateView InfoView
        {
            get
            {
                if (m_infoView == null)
                {
                    m_infoView = new PmxViewForm.StateView();
                    m_infoView.Text = "确认PMX数据的状态";
                    // m_infoView is already assigned when this line runs, so InfoView returns the
                    // new window, and each side grows by 100 from the form's default size (for
                    // example 300×200 becomes 400×300).
                    m_infoView.Size = new Size(InfoView.Size.Width + 100, InfoView.Size.Height + 100);
                    m_infoView.NonCloseForm = true;
                    m_infoView.ProcButton.Visible = true;
                    m_infoView.ProcButton.Text = "验证";
                    // The extra process button is shown and wired to Event_InfoView_ProcClick
                    // here, so every caller of InfoView gets a window whose button is already
                    // active.
                    m_infoView.ProcButton.Click += this.Event_InfoView_ProcClick;
                }
                return m_infoView;
            }
        }

        /// <summary>
        /// Creates the tag editor on first access and keeps that one instance. The editor gets a
        /// delegate that reads Pmx each time it is called, so it sees whatever model the form holds
        /// at that moment.
        /// </summary>
        public TagEditForm TagEdit
        {
            get
            {
                if (m_tagEdit == null)
                {
                    m_tagEdit = new TagEditForm(() => Pmx, UndoManager);
                    // When the user closes the editor, the close is cancelled and the window is
                    // only hidden, so the next access to TagEdit reuses the same instance and its
                    // state. Exceptions are caught here so they do not escape the event handler.
                    m_tagEdit.FormClosing += (sender, e) => 
                    {
                        try
                        {
                            if (e.CloseReason == CloseReason.UserClosing)
                            {
                                e.Cancel = true;
                                TagEdit.Visible = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.GetType();
                        }
                    };
                    // Keeps the menu item's check mark in step with the editor's visibility,
                    // including when the close handler above hides the window.
                    m_tagEdit.VisibleChanged += (sender, e) =>
                    {
                        try
                        {
                            this.MenuItem_TagEdit.Checked = m_tagEdit.Visible;
                        }
                        catch (Exception ex)
                        {
                            ex.GetType();
                        }
                    };
                    // Setting this form as Owner keeps the editor above it and ties the editor's
                    // lifetime to this window.
                    m_tagEdit.Owner = this;
                    // When the editor reports a change to the model, the model-info controls on
                    // this form are refreshed.
                    m_tagEdit.Event_ChangedPmx += (sender, e) =>
                    {
                        try
                        {
                            this.SetCtrl_ModelInfo();
                        }
                        catch ( Exception ex )
                        {
                            ex.GetType();
                        }
                    };
                }
                return m_tagEdit;
            }
        }
        #endregion

        #region 各種フィールド

        private bool m_viewUpdateFlag = true;
        private bool m_listUpdateFlag = true;
        private string m_titleText = "";
        /// <summary>
        /// The file path received from the boot parameters; PmxForm_Shown opens it when it is not
        /// empty.
        /// </summary>
        private string m_path = "";

        #endregion

        #region Form制御


        /// <summary>
        /// Any exception during setup shows one error message, and the form is still constructed
        /// with whatever steps finished before the failure.
        /// </summary>
        public PmxForm()
        {
            try
            {
                // The designer controls must exist before InitializeCtrl and InitializeCMenu run,
                // because those steps set up the controls and menus.
                InitializeComponent();
                // Saves the designer size before later setup code can change it.
                FormStartSize = this.Size;
                // コントロール関係を準備
                InitializeCtrl();
                // メニュー関係を準備
                InitializeCMenu();

                // IK角度制限を読み込む
                PmxIKAngleLimit.LoadFromFile(CommonDataPath.IKLimitPath);

                // An empty model is created here, so Pmx is not null even when no file is opened
                // later.
                m_pmx = new PmxS();

                // 起動パラメータを受け取る
                string style = "";
                string path = "";
                // GetBootParameter fills path and style through ref arguments and returns an
                // object whose EffectCompile is used below; only path is used in this method.
                var init = CheckBootParameter.GetBootParameter(ref path, ref style);
                // An empty path leaves m_path as "", and Shown then calls Initialize instead of
                // opening a file.
                if (path != "")
                {
                    m_path = path;
                }

                // シェーダファイルを受け取る
                PmxEffectManager.DefaultFxResourcesF = init.EffectCompile;
                // The effect resources and toon path are set before the update, undo and view
                // setup that follows.
                CommonParameterS.ToonPath = CheckBootParameter.GetToonPath();

                //初期パラメータ設定
                this.InitializeUpdate();
                //UNDOの初期化
                this.InitializeUndo();
                //表示の初期化
                this.InitializeView();
                //PMXストア関係
                PmxStoreForm.PmxArchives = new List<PmxStoreForm.PMXStoreInfo>();
            }
            catch (Exception)
            {
                // Any exception from the steps above, including a failed boot-parameter or
                // IK-limit read, ends up in this one message.
                MessageBox.Show("初始化失败了", "错误",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Plugin loading runs in its own try block. On failure PluginManager is set to null and a
        /// message is shown, and the form keeps running without plugins.
        /// </summary>
        private void PmxForm_Load(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    //プラグインを読み込む
                    this.InitializePlugin();
                }
                catch
                {
                    // Clearing PluginManager gives later code a single null check to tell that
                    // plugins are not available.
                    this.PluginManager = null;
                    MessageBox.Show("插件初始化失败了", "错误",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 表示時にメイン回りの初期化
        /// </summary>
        private void PmxForm_Shown(object sender, EventArgs e)
        {
            try
            {
                // The model is opened or initialized before the startup plugins run, so those
                // plugins work on the model that is already loaded.
                if ( !string.IsNullOrEmpty( m_path ) )
                {
                    OpenFile( m_path, -1f, true, true );
                }
                else
                {
                    // With no startup path, Initialize prepares the empty model created in the
                    // constructor.
                    Initialize();
                }
                //起動時に実行するプラグインを実行する
                this.RunBootupPlugins();

                // The 3D view is made visible only after the model and plugins are ready.
                PmxView.Visible = true;

            }
            catch (Exception)
            {
                MessageBox.Show("初始化失败了", "错误",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        #endregion

        #region UpdateFrom
        /// <summary>
        /// Copies the bone panel into b. Each numeric field is set only when float.TryParse or
        /// int.TryParse succeeds with the current culture, so an empty or invalid box keeps the
        /// bone's old value. The method always returns true.
        /// </summary>
        private bool UpdateFromCtrl_Bone( PmxBone b )
        {
            // The name box edits either the Japanese or the English name, depending on the state
            // of the name-language control.
            if ( jeBoneName.IsJP )
            {
                b.Name = txtBone_Name.Text;
            }
            else
            {
                b.NameE = txtBone_Name.Text;
            }
            float f;
            if ( float.TryParse( txtBone_PosX.Text, out f ) ) b.Position.X = f;
            if ( float.TryParse( txtBone_PosY.Text, out f ) ) b.Position.Y = f;
            if ( float.TryParse( txtBone_PosZ.Text, out f ) ) b.Position.Z = f;

            int ds;
            if ( int.TryParse( txtBone_Parent.Text, out ds ) ) b.Parent = ds;


            // All flags are cleared first so that every flag whose checkbox is unchecked ends up
            // off; the SetFlag calls below then turn on only the checked ones.
            b.ClearFlags();
            b.SetFlag( PmxBone.BoneFlags.Rotation, chkBone_Flag_Rot.Checked );
            b.SetFlag( PmxBone.BoneFlags.Translation, chkBone_Flag_Trans.Checked );
            b.SetFlag( PmxBone.BoneFlags.IK, chkBone_Flag_IK.Checked );
            b.SetFlag( PmxBone.BoneFlags.Visible, chkBone_Flag_Visible.Checked );
            b.SetFlag( PmxBone.BoneFlags.Control, chkBone_Flag_Enable.Checked );
            // The ToBone radio decides both the flag and which data is read. When it is checked
            // only the target bone index is parsed; otherwise only the three offset boxes are
            // parsed, and the other value on the bone is left as it was.
            b.SetFlag( PmxBone.BoneFlags.ToBone, rdBone_ToBone.Checked );
            if ( rdBone_ToBone.Checked )
            {
                if ( int.TryParse( txtBone_ToBone.Text, out ds ) ) b.To_Bone = ds;
            }
            else
            {
                if ( float.TryParse( txtBone_ToOffsetX.Text, out f ) ) b.To_Offset.X = f;
                if ( float.TryParse( txtBone_ToOffsetY.Text, out f ) ) b.To_Offset.Y = f;
                if ( float.TryParse( txtBone_ToOffsetZ.Text, out f ) ) b.To_Offset.Z = f;
            }

            b.SetFlag( PmxBone.BoneFlags.AppendLocal, chkBone_AppendLocal.Checked );
            b.SetFlag( PmxBone.BoneFlags.AppendRotation, chkBone_AppendRot.Checked );
            b.SetFlag( PmxBone.BoneFlags.AppendMove, chkBone_AppendTrans.Checked );
            // The append ratio and append parent are parsed only when rotation or translation
            // append is on. With both off, the stored values stay as they were.
            if ( chkBone_AppendRot.Checked || chkBone_AppendTrans.Checked )
            {
                if ( float.TryParse( txtBone_AppendRatio.Text, out f ) ) b.AppendRatio = f;
                if ( int.TryParse( txtBone_AppendParent.Text, out ds ) ) b.AppendParent = ds;
            }

            b.SetFlag( PmxBone.BoneFlags.UseAxis, chkBone_Axis.Checked );
            // The axis vector and the local X/Z vectors are parsed only when their flags are
            // checked.
            if ( chkBone_Axis.Checked )
            {
                if ( float.TryParse( txtBone_AxisX.Text, out f ) ) b.Axis.X = f;
                if ( float.TryParse( txtBone_AxisY.Text, out f ) ) b.Axis.Y = f;
                if ( float.TryParse( txtBone_AxisZ.Text, out f ) ) b.Axis.Z = f;
            }

            b.SetFlag( PmxBone.BoneFlags.UseLocal, chkBone_Local.Checked );
            if ( chkBone_Local.Checked )
            {
                if ( float.TryParse( txtBone_LocalX_X.Text, out f ) ) b.LocalX.X = f;
                if ( float.TryParse( txtBone_LocalX_Y.Text, out f ) ) b.LocalX.Y = f;
                if ( float.TryParse( txtBone_LocalX_Z.Text, out f ) ) b.LocalX.Z = f;
                if ( float.TryParse( txtBone_LocalZ_X.Text, out f ) ) b.LocalZ.X = f;
                if ( float.TryParse( txtBone_LocalZ_Y.Text, out f ) ) b.LocalZ.Y = f;
                if ( float.TryParse( txtBone_LocalZ_Z.Text, out f ) ) b.LocalZ.Z = f;
            }

            // Level and the external key value are parsed whatever the checkbox states are.
            if ( int.TryParse( txtBone_Level.Text, out ds ) ) b.Level = ds;
            b.SetFlag( PmxBone.BoneFlags.AfterPhysics, chkBone_AfterPhysics.Checked );
            b.SetFlag( PmxBone.BoneFlags.ExternalKey, chkBone_ExtKey.Checked );
            if ( int.TryParse( txtBone_ExtKey.Text, out ds ) ) b.ExtKey = ds;

            // IK target, loop count and angle are read only for IK bones. The angle text goes
            // through Q.D2R before it is stored.
            if (chkBone_Flag_IK.Checked)
            {
                if ( int.TryParse( txtIK_Target.Text, out ds ) ) b.IK.Target = ds;
                if ( int.TryParse( txtIK_Loop.Text, out ds ) ) b.IK.LoopCount = ds;
                if ( float.TryParse( txtIK_LimitOnce.Text, out f ) ) b.IK.Angle = Q.D2R( f );
            }

            return true;
        }

        /// <summary>
        /// Copies the IK limit controls into one link. IsLimit always follows the checkbox, each
        /// bound that parses goes through Q.D2R, and the method always returns true.
        /// </summary>
        private bool UpdateFromCtrl_IKLink( PmxIK.IKLink link )
        {
            link.IsLimit = chkIK_Limit.Checked;

            float f;
            if ( float.TryParse( txtIK_Limit_XL.Text, out f ) ) link.Low.X = Q.D2R( f );
            if ( float.TryParse( txtIK_Limit_XH.Text, out f ) ) link.High.X = Q.D2R( f );
            if ( float.TryParse( txtIK_Limit_YL.Text, out f ) ) link.Low.Y = Q.D2R( f );
            if ( float.TryParse( txtIK_Limit_YH.Text, out f ) ) link.High.Y = Q.D2R( f );
            if ( float.TryParse( txtIK_Limit_ZL.Text, out f ) ) link.Low.Z = Q.D2R( f );
            if ( float.TryParse( txtIK_Limit_ZH.Text, out f ) ) link.High.Z = Q.D2R( f );

            return true;
        }

        /// <summary>
        /// Copies the morph name and panel. The panel stored is one more than the combo index
        /// (index 0 gives panel 1), and with no selection (index -1) the panel is unchanged.
        /// </summary>
        private bool UpdateFromCtrl_Morph( PmxMorph m )
        {
            if ( jeMorphName.IsJP )
            {
                m.Name = txtMorph_Name.Text;
            }
            else
            {
                m.NameE = txtMorph_Name.Text;
            }
            if ( cmbMorph_Panel.SelectedIndex >= 0 ) m.Panel = cmbMorph_Panel.SelectedIndex + 1;

            return true;
        }

        /// <summary>
        /// Writes the offset row for the given kind. BaseIndex is parsed before the type check, so
        /// it may be updated even when the method then returns false.
        /// </summary>
        private bool UpdateFromCtrl_MorphOffset( PmxBaseMorph m, PmxMorph.OffsetKind kind )
        {
            int ds;
            if ( int.TryParse( txtMorph_Index.Text, out ds ) ) m.BaseIndex = ds;


            float f;
            // Each case casts m to the class for that kind and returns false if the cast fails. A
            // kind not listed here falls through to return true with only BaseIndex written.
            switch (kind)
            {
            // Group and flip offsets share PmxGroupMorph and only take the ratio box.
            case PmxMorph.OffsetKind.Group:
            case PmxMorph.OffsetKind.Flip:
                var mg = m as PmxGroupMorph;
                if ( mg == null )
                {
                    return false;
                }
                if ( float.TryParse( txtMorph_Ratio.Text, out f ) ) mg.Ratio = f;
                break;
            case PmxMorph.OffsetKind.Vertex:
                var mv = m as PmxVertexMorph;
                if ( mv == null )
                {
                    return false;
                }
                if ( float.TryParse( txtMorph_TX.Text, out f ) ) mv.Offset.X = f;
                if ( float.TryParse( txtMorph_TY.Text, out f ) ) mv.Offset.Y = f;
                if ( float.TryParse( txtMorph_TZ.Text, out f ) ) mv.Offset.Z = f;
                break;
            case PmxMorph.OffsetKind.Bone:
                var mb = m as PmxBoneMorph;
                if ( mb == null )
                {
                    return false;
                }
                if ( float.TryParse( txtMorph_TX.Text, out f ) ) mb.Translation.X = f;
                if ( float.TryParse( txtMorph_TY.Text, out f ) ) mb.Translation.Y = f;
                if ( float.TryParse( txtMorph_TZ.Text, out f ) ) mb.Translation.Z = f;
                // The stored rotation is turned into component form with Q and ToDeg. Only the
                // boxes that parse overwrite a component, and the others keep the values read back
                // from the stored rotation.
                var qd = new Q( mb.Rotaion );
                var cd = qd.ToDeg();

                bool chg = false;

                if (float.TryParse(txtMorph_RX.Text, out f)) 
                {
                    cd.X = f;
                    chg = true;
                }
                if (float.TryParse(txtMorph_RY.Text, out f)) 
                {
                    cd.Y = f;
                    chg = true;
                }
                if (float.TryParse(txtMorph_RZ.Text, out f))
                {
                    cd.Z = f;
                    chg = true;
                }

                // The rotation is rebuilt and stored only if at least one box parsed, so three
                // unreadable boxes leave mb.Rotaion exactly as it was instead of passing it
                // through a conversion.
                if ( chg )
                {
                    var ne = new Q( cd );
                    mb.Rotaion = ne;
                }

                break;
            // Impulse offsets reuse the translation boxes for velocity and the rotation boxes for
            // torque, and the Local flag always follows its checkbox.
            case PmxMorph.OffsetKind.Impulse:
                var mi = m as PmxImpulseMorph;
                if ( mi == null )
                {
                    return false;
                }
                if ( float.TryParse( txtMorph_TX.Text, out f ) ) mi.Velocity.X = f;
                if ( float.TryParse( txtMorph_TY.Text, out f ) ) mi.Velocity.Y = f;
                if ( float.TryParse( txtMorph_TZ.Text, out f ) ) mi.Velocity.Z = f;
                if ( float.TryParse( txtMorph_RX.Text, out f ) ) mi.Torque.X = f;
                if ( float.TryParse( txtMorph_RY.Text, out f ) ) mi.Torque.Y = f;
                if ( float.TryParse( txtMorph_RZ.Text, out f ) ) mi.Torque.Z = f;
                mi.Local = chkMorph_Local.Checked;
                break;
            // All UV kinds share PmxUVMorph and read four components, including W.
            case PmxMorph.OffsetKind.Uv:
            case PmxMorph.OffsetKind.Uv1:
            case PmxMorph.OffsetKind.Uv2:
            case PmxMorph.OffsetKind.Uv3:
            case PmxMorph.OffsetKind.Uv4:
                var mu = m as PmxUVMorph;
                if (mu == null)
                {
                    return false;
                }
                if ( float.TryParse( txtMorph_TX.Text, out f ) ) mu.Offset.X = f;
                if ( float.TryParse( txtMorph_TY.Text, out f ) ) mu.Offset.Y = f;
                if ( float.TryParse( txtMorph_TZ.Text, out f ) ) mu.Offset.Z = f;
                if ( float.TryParse( txtMorph_TW.Text, out f ) ) mu.Offset.W = f;
                break;
            }

            return true;
        }

        /// <summary>
        /// Copies only the display node name, into the Japanese or English field, and always
        /// returns true.
        /// </summary>
        private bool UpdateFromCtrl_Node( PmxNode n )
        {
            if ( jeNodeName.IsJP )
            {
                n.Name = txtNode_Name.Text;
            }
            else
            {
                n.NameE = txtNode_Name.Text;
            }

            return true;
        }

        /// <summary>
        /// Copies the rigid body panel into b and always returns true. Text fields keep their old
        /// value when parsing fails, while all sixteen pass-group flags are always overwritten from
        /// their checkboxes.
        /// </summary>
        private bool UpdateFromCtrl_Body( PmxBody b )
        {
            if ( jeBodyName.IsJP )
            {
                b.Name = txtBody_Name.Text;
            }
            else
            {
                b.NameE = txtBody_Name.Text;
            }

            // The bone combo is shifted down by one, so entry 0 stores -1 and entry 3 stores bone
            // 2. With no selection the bone is unchanged.
            if ( cmbBody_Bone.SelectedIndex >= 0 ) b.Bone = cmbBody_Bone.SelectedIndex - 1;
            // The radio groups are checked in order and the first checked button decides. If none
            // is checked, Mode or BoxType is left as it was.
            if ( rdBody1_Bone.Checked ) b.Mode = PmxBody.ModeType.ByBone;
            else if ( rdBody1_Calc.Checked ) b.Mode = PmxBody.ModeType.BodySimulation;
            else if ( rdBody1_CalcWithBone.Checked ) b.Mode = PmxBody.ModeType.StrongBodySimulation;
            if ( rdBody2_Sphere.Checked ) b.BoxType = PmxBody.BoxKind.Sphere;
            else if ( rdBody2_Box.Checked ) b.BoxType = PmxBody.BoxKind.Box;
            else if ( rdBody2_Capsule.Checked ) b.BoxType = PmxBody.BoxKind.Capsule;

            // Unlike the bone combo, the group index is stored without a shift.
            if ( cmbBody_Group.SelectedIndex >= 0 ) b.Group = cmbBody_Group.SelectedIndex;
            b.PassGroup.Flags[0] = chkBody_PassGroup1.Checked;
            b.PassGroup.Flags[1] = chkBody_PassGroup2.Checked;
            b.PassGroup.Flags[2] = chkBody_PassGroup3.Checked;
            b.PassGroup.Flags[3] = chkBody_PassGroup4.Checked;
            b.PassGroup.Flags[4] = chkBody_PassGroup5.Checked;
            b.PassGroup.Flags[5] = chkBody_PassGroup6.Checked;
            b.PassGroup.Flags[6] = chkBody_PassGroup7.Checked;
            b.PassGroup.Flags[7] = chkBody_PassGroup8.Checked;
            b.PassGroup.Flags[8] = chkBody_PassGroup9.Checked;
            b.PassGroup.Flags[9] = chkBody_PassGroup10.Checked;
            b.PassGroup.Flags[10] = chkBody_PassGroup11.Checked;
            b.PassGroup.Flags[11] = chkBody_PassGroup12.Checked;
            b.PassGroup.Flags[12] = chkBody_PassGroup13.Checked;
            b.PassGroup.Flags[13] = chkBody_PassGroup14.Checked;
            b.PassGroup.Flags[14] = chkBody_PassGroup15.Checked;
            b.PassGroup.Flags[15] = chkBody_PassGroup16.Checked;

            float f;
            if ( float.TryParse( txtBody_PosX.Text, out f ) ) b.Position.X = f;
            if ( float.TryParse( txtBody_PosY.Text, out f ) ) b.Position.Y = f;
            if ( float.TryParse( txtBody_PosZ.Text, out f ) ) b.Position.Z = f;
            // The rotation boxes go through Q.D2R, while position, size, mass, damping,
            // restitution and friction are stored as typed.
            if ( float.TryParse( txtBody_RotX.Text, out f ) ) b.Rotation.X = Q.D2R( f );
            if ( float.TryParse( txtBody_RotY.Text, out f ) ) b.Rotation.Y = Q.D2R( f );
            if ( float.TryParse( txtBody_RotZ.Text, out f ) ) b.Rotation.Z = Q.D2R( f );

            if (float.TryParse(txtBody_Size1.Text, out f)) b.BoxSize.X = f;
            if (float.TryParse(txtBody_Size2.Text, out f)) b.BoxSize.Y = f;
            if (float.TryParse(txtBody_Size3.Text, out f)) b.BoxSize.Z = f;
            if (float.TryParse(txtBody_Mass.Text, out f)) b.Mass = f;
            if (float.TryParse(txtBody_PositionDamping.Text, out f)) b.PositionDamping = f;
            if (float.TryParse(txtBody_RotationDamping.Text, out f)) b.RotationDamping = f;
            if (float.TryParse(txtBody_Restitution.Text, out f)) b.Restitution = f;
            if (float.TryParse(txtBody_Friction.Text, out f)) b.Friction = f;

            return true;
        }

        /// <summary>
        /// Copies the joint panel into j and always returns true. Fields that do not parse keep
        /// their previous values.
        /// </summary>
        private bool UpdateFromCtrl_Joint( PmxJoint j )
        {
            if ( jeJointName.IsJP )
            {
                j.Name = txtJoint_Name.Text;
            }
            else
            {
                j.NameE = txtJoint_Name.Text;
            }

            // Both body combos are shifted down by one, as with the rigid body's bone, so entry 0
            // stores -1.
            if ( cmbJoint_BodyA.SelectedIndex >= 0 ) j.BodyA = cmbJoint_BodyA.SelectedIndex - 1;
            if ( cmbJoint_BodyB.SelectedIndex >= 0 ) j.BodyB = cmbJoint_BodyB.SelectedIndex - 1;
            // The mode combo index is cast straight to JointKind, so the combo's item order must
            // match the enum order.
            if ( cmbJoint_Mode.SelectedIndex >= 0 ) j.Kind = (PmxJoint.JointKind)cmbJoint_Mode.SelectedIndex;

            float f;

            if ( float.TryParse( txtJoint_PosX.Text, out f ) ) j.Position.X = f;
            if ( float.TryParse( txtJoint_PosY.Text, out f ) ) j.Position.Y = f;
            if ( float.TryParse( txtJoint_PosZ.Text, out f ) ) j.Position.Z = f;
            if ( float.TryParse( txtJoint_RotX.Text, out f ) ) j.Rotation.X = Q.D2R( f );
            if ( float.TryParse( txtJoint_RotY.Text, out f ) ) j.Rotation.Y = Q.D2R( f );
            if ( float.TryParse( txtJoint_RotZ.Text, out f ) ) j.Rotation.Z = Q.D2R( f );

            if ( float.TryParse( txtJoint_Limit_MovX_L.Text, out f ) ) j.Limit_MoveLow.X = f;
            if ( float.TryParse( txtJoint_Limit_MovY_L.Text, out f ) ) j.Limit_MoveLow.Y = f;
            if ( float.TryParse( txtJoint_Limit_MovZ_L.Text, out f ) ) j.Limit_MoveLow.Z = f;
            if ( float.TryParse( txtJoint_Limit_MovX_H.Text, out f ) ) j.Limit_MoveHigh.X = f;
            if ( float.TryParse( txtJoint_Limit_MovY_H.Text, out f ) ) j.Limit_MoveHigh.Y = f;
            if ( float.TryParse( txtJoint_Limit_MovZ_H.Text, out f ) ) j.Limit_MoveHigh.Z = f;

            if ( float.TryParse( txtJoint_Limit_RotX_L.Text, out f ) ) j.Limit_AngleLow.X = Q.D2R( f );
            if ( float.TryParse( txtJoint_Limit_RotY_L.Text, out f ) ) j.Limit_AngleLow.Y = Q.D2R( f );
            if ( float.TryParse( txtJoint_Limit_RotZ_L.Text, out f ) ) j.Limit_AngleLow.Z = Q.D2R( f );
            if ( float.TryParse( txtJoint_Limit_RotX_H.Text, out f ) ) j.Limit_AngleHigh.X = Q.D2R( f );
            if ( float.TryParse( txtJoint_Limit_RotY_H.Text, out f ) ) j.Limit_AngleHigh.Y = Q.D2R( f );
            if ( float.TryParse( txtJoint_Limit_RotZ_H.Text, out f ) ) j.Limit_AngleHigh.Z = Q.D2R( f );

            if ( float.TryParse( txtJoint_Cf_MovX.Text, out f ) ) j.SpConst_Move.X = f;
            if ( float.TryParse( txtJoint_Cf_MovY.Text, out f ) ) j.SpConst_Move.Y = f;
            if ( float.TryParse( txtJoint_Cf_MovZ.Text, out f ) ) j.SpConst_Move.Z = f;

            // Kind is assigned above, before this test, so the rotation spring values follow the
            // newly selected mode: for ConeTwist they go through Q.D2R, and for other modes they
            // are stored as typed.
            bool qq = j.Kind == PmxJoint.JointKind.ConeTwist;
            if ( float.TryParse( txtJoint_Cf_RotX.Text, out f ) ) j.SpConst_Rotate.X = qq ? Q.D2R( f ) : f;
            if ( float.TryParse( txtJoint_Cf_RotY.Text, out f ) ) j.SpConst_Rotate.Y = qq ? Q.D2R( f ) : f;
            if ( float.TryParse( txtJoint_Cf_RotZ.Text, out f ) ) j.SpConst_Rotate.Z = qq ? Q.D2R( f ) : f;

            return true;
        }

        /// <summary>
        /// Copies the soft body panel and its config controls into sb and always returns true.
        /// </summary>
        private bool UpdateFromCtrl_SoftBody( PmxSoftBody sb )
        {
            if ( jeSoftBodyName.IsJP )
            {
                sb.Name = txtSoftBody_Name.Text;
            }
            else
            {
                sb.NameE = txtSoftBody_Name.Text;
            }

            // The shape combo index is cast directly to ShapeKind, so the combo's item order must
            // match the enum order.
            if ( cmbSoftBody_Shape.SelectedIndex >= 0 ) sb.Shape = (PmxSoftBody.ShapeKind)cmbSoftBody_Shape.SelectedIndex;
            if ( cmbSoftBody_Material.SelectedIndex >= 0 )
            {
                // The material combo is shifted down by one (entry 0 stores -1). The
                // material-selection helper runs only after the new index is stored.
                sb.Material = cmbSoftBody_Material.SelectedIndex - 1;
                if (chkSoftBody_MaterialSelector.Checked)
                {
                    SetSoftBody_SelectMaterial();
                }
            }
            if ( cmbSoftBody_Group.SelectedIndex >= 0 ) sb.Group = cmbSoftBody_Group.SelectedIndex;
            sb.PassGroup.Flags[0] = chkSoftBody_PassGroup1.Checked;
            sb.PassGroup.Flags[1] = chkSoftBody_PassGroup2.Checked;
            sb.PassGroup.Flags[2] = chkSoftBody_PassGroup3.Checked;
            sb.PassGroup.Flags[3] = chkSoftBody_PassGroup4.Checked;
            sb.PassGroup.Flags[4] = chkSoftBody_PassGroup5.Checked;
            sb.PassGroup.Flags[5] = chkSoftBody_PassGroup6.Checked;
            sb.PassGroup.Flags[6] = chkSoftBody_PassGroup7.Checked;
            sb.PassGroup.Flags[7] = chkSoftBody_PassGroup8.Checked;
            sb.PassGroup.Flags[8] = chkSoftBody_PassGroup9.Checked;
            sb.PassGroup.Flags[9] = chkSoftBody_PassGroup10.Checked;
            sb.PassGroup.Flags[10] = chkSoftBody_PassGroup11.Checked;
            sb.PassGroup.Flags[11] = chkSoftBody_PassGroup12.Checked;
            sb.PassGroup.Flags[12] = chkSoftBody_PassGroup13.Checked;
            sb.PassGroup.Flags[13] = chkSoftBody_PassGroup14.Checked;
            sb.PassGroup.Flags[14] = chkSoftBody_PassGroup15.Checked;
            sb.PassGroup.Flags[15] = chkSoftBody_PassGroup16.Checked;

            float f;
            if ( float.TryParse( txtSoftBody_Mass.Text, out f ) ) sb.TotalMass = f;
            if ( float.TryParse( txtSoftBody_Margin.Text, out f ) ) sb.Margin = f;
            // The three generation flags come from the config controls and are always overwritten.
            sb.IsGenerateBendingLinks = sbConfig.chkSoftBody_GenerateBendingLinks.Checked;
            sb.IsGenerateClusters = sbConfig.chkSoftBody_GenerateClusters.Checked;
            sb.IsRandomizeConstraints = sbConfig.chkSoftBody_RandomizeConstraints.Checked;

            int d;
            // The bending link distance and cluster count are integers, so text with a fraction
            // fails int.TryParse and leaves the old value.
            if ( int.TryParse( sbConfig.txtSoftBody_BendingLinkDistance.Text, out d ) ) sb.BendingLinkDistance = d;
            if ( int.TryParse( sbConfig.txtSoftBody_ClusterCount.Text, out d ) ) sb.ClusterCount = d;

            if ( sbConfig.cmbAeroModel.SelectedIndex >= 0 ) sb.Config.AeroModel = sbConfig.cmbAeroModel.SelectedIndex;

            // The parameter controls are always read and cast to float, so these config values are
            // overwritten whatever was stored before.
            sb.Config.MT = (float)sbConfig.psCtrl_MT.GetValue();
            sb.Config.DF = (float)sbConfig.psCtrl_DF.GetValue();
            sb.Config.VC = (float)sbConfig.psCtrl_VC.GetValue();
            sb.Config.PR = (float)sbConfig.psCtrl_PR.GetValue();
            sb.Config.LF = (float)sbConfig.psCtrl_LF.GetValue();
            sb.Config.DG = (float)sbConfig.psCtrl_DG.GetValue();
            sb.Config.DP = (float)sbConfig.psCtrl_DP.GetValue();
            sb.Config.VCF = (float)sbConfig.psCtrl_VCF.GetValue();

            sb.Config.AHR = (float)sbConfig.psCtrl_AHR.GetValue();
            sb.Config.SHR = (float)sbConfig.psCtrl_SHR.GetValue();
            sb.Config.KHR = (float)sbConfig.psCtrl_KHR.GetValue();
            sb.Config.CHR = (float)sbConfig.psCtrl_CHR.GetValue();

            // The iteration counts are read with GetValue_Integer rather than cast from a double.
            sb.Config.C_IT = sbConfig.psCtrl_C_IT.GetValue_Integer();
            sb.Config.D_IT = sbConfig.psCtrl_D_IT.GetValue_Integer();
            sb.Config.P_IT = sbConfig.psCtrl_P_IT.GetValue_Integer();
            sb.Config.V_IT = sbConfig.psCtrl_V_IT.GetValue_Integer();

            sb.Config.SS_SPLT_CL = (float)sbConfig.psCtrl_SS_SPLT_CL.GetValue();
            sb.Config.SK_SPLT_CL = (float)sbConfig.psCtrl_SK_SPLT_CL.GetValue();
            sb.Config.SR_SPLT_CL = (float)sbConfig.psCtrl_SR_SPLT_CL.GetValue();
            sb.Config.SSHR_CL = (float)sbConfig.psCtrl_SSHR_CL.GetValue();
            sb.Config.SKHR_CL = (float)sbConfig.psCtrl_SKHR_CL.GetValue();
            sb.Config.SRHR_CL = (float)sbConfig.psCtrl_SRHR_CL.GetValue();

            // The three material stiffness values are stored in MaterialConfig, not in Config.
            sb.MaterialConfig.LST = (float)sbConfig.psCtrl_LST.GetValue();
            sb.MaterialConfig.VST = (float)sbConfig.psCtrl_VST.GetValue();
            sb.MaterialConfig.AST = (float)sbConfig.psCtrl_AST.GetValue();
            return true;
        }
        #endregion
    }
}
