/*
 * Builds grip and spread control bones for a PMX model's hands through a PEPlugin form. initialize
 * fills the bone and display-frame lists, then picks each hand's parent bone and finger frame from
 * bone and frame names. The user sorts finger bones into per-finger lists and chooses a parent
 * bone. On Execute, runCheck validates the choices, makeTalteDex clones the parent into a fist
 * bone and a palm bone for each checked hand, and thumb and fingers wrap the chosen finger bones
 * in hidden append-rotation helpers driven by those two. insertNewBones then splices the helpers
 * into the model's bone list, and setPMXNode registers the fist and palm bones in a display frame.
 * mErrArray passes the outcome to Form1_FormClosing, which decides whether the close started by
 * the Execute button's OK result goes through.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Form;
using utility;

namespace TalteDex
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Existing display frame for each hand that receives the new bones when the hand's
        /// existing-frame radio is set; presetFrame fills it from frame names, or
        /// btnSelectFrame_L/R sets it from the frame list.
        /// </summary>
        private IPXNode mSelectedNode_L;
        private IPXNode mSelectedNode_R;
        /// <summary>
        /// Display frame that setPMXNode creates on first use when the New option is chosen; the
        /// right hand may share the left hand's frame.
        /// </summary>
        private IPXNode mNodeNew_L;
        private IPXNode mNodeNew_R;
        /// <summary>
        /// Fist bone built by makeTalteDex; every fist helper made in fingers takes its append
        /// rotation from it at ratio 1.
        /// </summary>
        private IPXBone mFist_L;
        private IPXBone mFist_R;
        /// <summary>
        /// Palm bone built by makeTalteDex; the first helper of each thumb and finger follows it at
        /// that finger's spread ratio.
        /// </summary>
        private IPXBone mPalm_L;
        private IPXBone mPalm_R;
        /// <summary>
        /// Model being edited; bones and frames are added to it in place.
        /// </summary>
        private IPXPmx mPmx;
        /// <summary>
        /// Parent bone for each hand, found by name in presetBones or picked with the Grip Parent
        /// button; makeTalteDex clones it, and runCheck refuses a run while it is null.
        /// </summary>
        private IPXBone mWrist_L;
        private IPXBone mWrist_R;
        /// <summary>
        /// Closing state read by Form1_FormClosing: 0 lets the form close, 1 marks a failed check
        /// and -1 a declined confirmation, and both of those keep the form open.
        /// </summary>
        private int mErrArray;
        /// <summary>
        /// Fist-bone positions (pos_L, pos_R) and palm-bone positions (pos_L2, pos_R2), filled by
        /// calcPosition_L/R right before makeTalteDex assigns them.
        /// </summary>
        private V3 pos_L;
        private V3 pos_L2;
        private V3 pos_R;
        private V3 pos_R2;

        /// <summary>
        /// The constructor only keeps the model; the lists, parent bones and frames stay empty
        /// until initialize is called.
        /// </summary>
        public Form1(IPXPmx pmx)
        {
            InitializeComponent();

            mPmx = pmx;
        }

        
        /// <summary>
        /// Walks a list built by thumb/fingers, in which existing bones alternate with new helper
        /// bones. An existing bone moves the cursor to its current index, and a new bone is
        /// inserted at that index, so it lands ahead of the last existing bone seen. Two new bones
        /// after the same existing bone end up in reverse order, because both go in at the same
        /// index, so a caller lists a child helper before its parent.
        /// </summary>
        private void insertNewBones(List<IPXBone> list)
        {
            int iCopyAfter = 0;
            foreach (IPXBone pb in list)
            {
                // IndexOf gives -1 only for a clone made by thumb or fingers that is not yet in
                // the model. An existing bone's index is looked up again on every pass, so shifts
                // from earlier insertions are taken into account.
                int iIndex = mPmx.Bone.IndexOf(pb);
                if (iIndex > -1)
                {
                    iCopyAfter = iIndex;
                }
                else
                {
                    // Example: index bone a at index 40 with list [a, a1, a0]. a sets the cursor
                    // to 40, a1 goes in at 40 and pushes a to 41, then a0 goes in at 40, giving
                    // a0, a1, a at 40 to 42, with each parent ahead of its child.
                    mPmx.Bone.Insert(iCopyAfter, pb);
                }
            }
        }

        /// <summary>
        /// Records every thumb bone in list in order. For the first bone only, it adds a hidden
        /// clone with a name suffix that follows apPalm's rotation at ratioPalm and becomes that
        /// bone's parent. Later thumb bones get no helpers, and the thumb gets no fist helper.
        /// </summary>
        private void thumb(ListBox.ObjectCollection bones, 
                            List<IPXBone> list, IPXBone apPalm, float ratioPalm)
        {
            int i = 0;

            foreach (IPXBone pb in bones)
            {
                list.Add(pb);

                if (i == 0)  //注意しない（追加しない）
                {
                    // palm
                    IPXBone pb1 = (IPXBone)pb.Clone();
                    pb1.Visible = false;
                    pb1.Name += "拡１";
                    pb1.AppendParent = apPalm;
                    pb1.AppendRatio = ratioPalm;
                    pb1.IsAppendRotation = true;

                    list.Add(pb1);

                    // The original now hangs under the helper, and the helper's tail points back
                    // at it, so the appended palm rotation turns the thumb base.
                    pb.Parent = pb1;
                    pb1.ToBone = pb;
                }
                i++;

            }


        }

        /// <summary>
        /// Same recording as thumb, but every finger bone gets a two-helper chain. For the first
        /// bone, a fist helper (apFist at ratioFist) sits above a palm helper (apPalm at
        /// ratioPalm). For each later bone, a fist helper sits above a helper that copies the first
        /// bone's rotation at ratioFist. Example for [a, b, c]: a0 -&gt; a1 -&gt; a, b00 -&gt; b14
        /// -&gt; b and c00 -&gt; c14 -&gt; c, with b14 and c14 following a, and a and b getting b00
        /// and c00 as their tails.
        /// </summary>
        private void fingers(ListBox.ObjectCollection bones, 
                            List<IPXBone> list, 
                            IPXBone apPalm, float ratioPalm, 
                            IPXBone apFist, float ratioFist)
        {
            // pbGrip is the previous finger bone, whose tail is re-pointed at the next chain.
            // pbParent stays the first bone and is the rotation source for each later bone's
            // second helper.
            IPXBone pbGrip = null;
            IPXBone pbParent = null;

            int i = 0;

            foreach (IPXBone pb in bones)
            {
                list.Add(pb);

                if (i == 0)  //注意しない（追加しない）
                {
                    // palm
                    IPXBone pb1 = (IPXBone)pb.Clone();
                    pb1.Visible = false;
                    pb1.Name += "拡１";
                    pb1.AppendParent = apPalm;
                    pb1.AppendRatio = ratioPalm;
                    pb1.IsAppendRotation = true;



                    // fist
                    IPXBone pb0 = (IPXBone)pb.Clone();
                    pb0.Visible = false;
                    pb0.Name += "握１";
                    pb0.AppendParent = apFist;
                    pb0.AppendRatio = ratioFist;
                    pb0.IsAppendRotation = true;



                    // Existing bone first, then the new ones child first: insertNewBones puts them
                    // in reverse, so the fist helper lands ahead of the palm helper.
                    list.Add(pb1);
                    list.Add(pb0);

                    // Chain pb0 -> pb1 -> pb so the fist and palm rotations stack on the first
                    // finger bone.
                    pb.Parent = pb1;
                    pb1.Parent = pb0;

                    pb1.ToBone = pb;
                    pb0.ToBone = pb1;


                    pbGrip = pb;
                    pbParent = pb;
                }
                else  // 先端の場合
                {
                    IPXBone pb14 = (IPXBone)pb.Clone();
                    pb14.Visible = false;
                    pb14.Name += "握２";
                    pb14.AppendParent = pbParent;
                    pb14.AppendRatio = ratioFist;
                    // Append rotation is switched on here only when the 1 bone-finger box is
                    // checked; otherwise the flag stays as the clone has it.
                    if (cbFinger1.Checked)  //１ボーン指の場合注意する
                    {
                        pb14.IsAppendRotation = true;
                    }
                    


                    IPXBone pb00 = (IPXBone)pb.Clone();
                    pb00.Visible = false;

                    pb00.Name += "握１";
                    pb00.AppendParent = apFist;
                    pb00.AppendRatio = ratioFist;
                    pb00.IsAppendRotation = true;



                    // The child helper is listed before its parent, so insertNewBones places pb00
                    // ahead of pb14.
                    list.Add(pb14);
                    list.Add(pb00);
                
                    pb14.Parent = pb00;
                    pb.Parent = pb14;

                    pb14.ToBone = pb;
                    pb00.ToBone = pb14;

                    // The previous finger bone's tail now points at this bone's top helper.
                    pbGrip.ToBone = pb00;

                    pbGrip = pb;
                }
                i++;


            }

        }


        // -----------------------------------------------
        // 実行処理
        // -----------------------------------------------
        private void makeTalteDex()
        {
            // For each checked hand, clones the parent bone into a fist bone and a palm bone and
            // appends both at the end of the model's bone list. calcPosition runs first because it
            // fills the positions assigned below.
            if (rbLeft.Checked)
            {

                calcPosition_L();


                // 左手握り
                mFist_L = (IPXBone)mWrist_L.Clone();
                // The name is a side prefix plus the trimmed grip text, or a fixed default when
                // the box is blank; both hands read the same text box.
                mFist_L.Name = ( tbGrabBoneName.Text.Trim() != "" ) ? "左" + tbGrabBoneName.Text.Trim(): "左手握り";
                // The fist bone rotates only about the Z axis, and its tail is a fixed offset
                // rather than another bone.
                mFist_L.ToOffset = new V3(0, 0, 0.5F);
                mFist_L.ToBone = null;
                mFist_L.IsFixAxis = true;
                mFist_L.FixAxis = new V3(0, 0, 1);
                mFist_L.Position = pos_L;
                mFist_L.Visible = true;
                // The settings copied from the clone are overridden: the bone hangs under the
                // parent and only rotates, with no append, IK, translation or local frame.
                mFist_L.Parent = mWrist_L;
                mFist_L.AppendParent = null;
                mFist_L.IsAppendRotation = false;
                mFist_L.IsAppendTranslation = false;
                mFist_L.IsIK = false;
                mFist_L.IsTranslation = false;
                mFist_L.IsLocalFrame = false;
                mFist_L.IsRotation = true;
                mPmx.Bone.Add(mFist_L);

                // 左手拡散
                mPalm_L = (IPXBone)mWrist_L.Clone();
                mPalm_L.Name = ( tbSpreadBoneName.Text.Trim() != "" ) ? "左" + tbSpreadBoneName.Text.Trim(): "左手拡散";
                // The palm bone is built the same way, but locked to the Y axis, with its tail
                // offset along Y and its position taken from pos_L2.
                mPalm_L.ToOffset = new V3(0, 0.5F, 0);
                mPalm_L.ToBone = null;
                mPalm_L.IsFixAxis = true;
                mPalm_L.FixAxis = new V3(0, 1, 0);
                mPalm_L.Position = pos_L2;
                mPalm_L.Visible = true;
                mPalm_L.Parent = mWrist_L;
                mPalm_L.AppendParent = null;
                mPalm_L.IsAppendRotation = false;
                mPalm_L.IsAppendTranslation = false;
                mPalm_L.IsIK = false;
                mPalm_L.IsTranslation = false;
                mPalm_L.IsLocalFrame = false;
                mPalm_L.IsRotation = true;

                mPmx.Bone.Add(mPalm_L);


            }

            if (rbRight.Checked)
            {

                // The right hand mirrors the left block, using the right-side prefix and the pos_R
                // values.
                calcPosition_R();

                // 右手握り
                mFist_R = (IPXBone)mWrist_R.Clone();
                mFist_R.Name = ( tbGrabBoneName.Text.Trim() != "" ) ? "右" + tbGrabBoneName.Text.Trim(): "右手握り";
                mFist_R.ToOffset = new V3(0, 0, 0.5F);
                mFist_R.ToBone = null;
                mFist_R.IsFixAxis = true;
                mFist_R.FixAxis = new V3(0, 0, 1);
                mFist_R.Position = pos_R;
                mFist_R.Visible = true;
                mFist_R.Parent = mWrist_R;
                mFist_R.AppendParent = null;
                mFist_R.IsAppendRotation = false;
                mFist_R.IsAppendTranslation = false;
                mFist_R.IsIK = false;
                mFist_R.IsTranslation = false;
                mFist_R.IsLocalFrame = false;
                mFist_R.IsRotation = true;

                mPmx.Bone.Add(mFist_R);

                // 右手拡散
                mPalm_R = (IPXBone)mWrist_R.Clone();
                mPalm_R.Name = ( tbSpreadBoneName.Text.Trim() != "" ) ? "右" + tbSpreadBoneName.Text.Trim(): "右手拡散";
                mPalm_R.ToOffset = new V3(0, 0.5F, 0);
                mPalm_R.ToBone = null;
                mPalm_R.IsFixAxis = true;
                mPalm_R.FixAxis = new V3(0, 1, 0);
                mPalm_R.Position = pos_R2;
                mPalm_R.Visible = true;
                mPalm_R.Parent = mWrist_R;
                mPalm_R.AppendParent = null;
                mPalm_R.IsAppendRotation = false;
                mPalm_R.IsAppendTranslation = false;
                mPalm_R.IsIK = false;
                mPalm_R.IsTranslation = false;
                mPalm_R.IsLocalFrame = false;
                mPalm_R.IsRotation = true;
                mPmx.Bone.Add(mPalm_R);

            }
        }

        private void setPMXNode()
        {
            // 指定表示枠に登録
            if (rbLeft.Checked && chBoneFrame_L.Checked && rbFrameExisted_L.Checked && mSelectedNode_L != null)
            {
                // Existing-frame route: both new bones of the hand are appended to that hand's
                // chosen frame. This is skipped when no frame was chosen, a case runCheck already
                // rejects.
                mSelectedNode_L.Items.Add(PEStaticBuilder.Pmx.BoneNodeItem(mFist_L));
                mSelectedNode_L.Items.Add(PEStaticBuilder.Pmx.BoneNodeItem(mPalm_L));
            }
            if (rbRight.Checked && chBoneFrame_R.Checked && rbFrameExisted_R.Checked && mSelectedNode_R != null)
            {
                mSelectedNode_R.Items.Add(PEStaticBuilder.Pmx.BoneNodeItem(mFist_R));
                mSelectedNode_R.Items.Add(PEStaticBuilder.Pmx.BoneNodeItem(mPalm_R));
            }

            // 新規表示枠に登録
            if (rbLeft.Checked && chBoneFrame_L.Checked && rbFrameNew_L.Checked)
            {
                // The new frame is made once per hand, named from the text box or a fixed default,
                // given the English name grips, and added to the model.
                if (mNodeNew_L == null)
                {
                    mNodeNew_L = PEStaticBuilder.Pmx.Node();
                    mNodeNew_L.Name = (tbNewFrame_L.Text.Trim() == "") ? "握り・拡散" : tbNewFrame_L.Text.Trim();
                    mNodeNew_L.NameE = "grips";
                    mPmx.Node.Add(mNodeNew_L);
                }

                mNodeNew_L.Items.Add(PEStaticBuilder.Pmx.BoneNodeItem(mFist_L));
                mNodeNew_L.Items.Add(PEStaticBuilder.Pmx.BoneNodeItem(mPalm_L));
            }

            if (rbRight.Checked && chBoneFrame_R.Checked && rbFrameNew_R.Checked)
            {
                if (mNodeNew_R == null)
                {
                    // The right hand reuses the left hand's new frame when that frame's name
                    // equals the trimmed right text, so both pairs land in one frame. Example:
                    // both boxes left at their default text give one frame holding four bones. A
                    // blank right box never matches, because the left frame's name is then either
                    // the default or the non-blank left text.
                    if (mNodeNew_L != null && mNodeNew_L.Name.Trim() == tbNewFrame_R.Text.Trim())
                    {
                        mNodeNew_R = mNodeNew_L;
                    }
                    else
                    {
                        mNodeNew_R = PEStaticBuilder.Pmx.Node();
                        mNodeNew_R.Name = (tbNewFrame_R.Text.Trim() == "") ? "握り・拡散" : tbNewFrame_R.Text.Trim();
                        mNodeNew_R.NameE = "grips";

                        mPmx.Node.Add(mNodeNew_R);
                    }
                }

                mNodeNew_R.Items.Add(PEStaticBuilder.Pmx.BoneNodeItem(mFist_R));
                mNodeNew_R.Items.Add(PEStaticBuilder.Pmx.BoneNodeItem(mPalm_R));

            }


        }


        // -----------------------------------------------
        // ユーティリティ ...
        // -----------------------------------------------

        private void removeItems(ListBox lb)
        {
            // Items and selection are copied before Clear, because the selection belongs to the
            // list that Clear empties. Unselected bones are then re-added in their old order.
            // Matching is by bone, so selecting one copy of a bone added twice drops every copy.
            List<IPXBone> all = new List<IPXBone>();
            foreach (IPXBone bone in lb.Items)
            {
                all.Add(bone);
            }

            List<IPXBone> selectd = new List<IPXBone>();
            foreach (IPXBone bone in lb.SelectedItems)
            {
                selectd.Add(bone);
            }


            lb.Items.Clear();

            foreach (IPXBone bone in all)
            {
                if (! selectd.Contains(bone))
                {
                    lb.Items.Add(bone);
                }
            }


        }


        private void unselectList(ListBox lb)
        {
            // Index -1 clears the whole selection, so a later rmv click removes only what was
            // selected after focus came back into this finger's group.
            lb.SelectedIndex = -1;
        }




        // -----------------------------------------------
        // 初期設定 ...
        // -----------------------------------------------

        /* 初期設定 */
        public void initialize(string version)
        {
            // Each hand defaults to adding its bones to a new display frame. Checking both boxes
            // also enables the frame groups through their CheckedChanged handlers.
            chBoneFrame_L.Checked = true;
            chBoneFrame_R.Checked = true;
            rbFrameExisted_L.Checked = false;
            rbFrameExisted_R.Checked = false;
            rbFrameNew_L.Checked = true;
            rbFrameNew_R.Checked = true;


            lbVersion.Text = version;


            // target (grip bone selection)
            lbPinky_L.DisplayMember = lbRing_L.DisplayMember = lbMiddle_L.DisplayMember = lbIndex_L.DisplayMember = lbThumb_L.DisplayMember = "Name";
            lbPinky_R.DisplayMember = lbRing_R.DisplayMember = lbMiddle_R.DisplayMember = lbIndex_R.DisplayMember = lbThumb_R.DisplayMember = "Name";

            lbBones.DisplayMember = "Name";

            // Fills the bone list, pre-fills the ten finger lists and sets both parent bones.
            presetBones();



            // Display Frame select
            lbFrame.DisplayMember = "Name";

            // Fills the frame list and preselects a finger frame for each hand.
            presetFrame();



        }


        /* 表示枠一覧と、指定表示枠（指が含まれている表示枠）を見つける */
        private void presetFrame()
        {
            // Frames are matched by exact name. A side-specific frame always wins because its
            // branch assigns unconditionally. The generic frame fills only a side that is still
            // empty when it is reached. Example: generic frame at position 2 and left frame at 5
            // give left = frame 5 and right = frame 2. With no match, the label keeps its default
            // text and the hand has no existing frame.
            foreach (IPXNode node in mPmx.Node)
            {
                lbFrame.Items.Add(node);

                if( node.Name == "左指") // 指定表示枠に存在する
                {
                    mSelectedNode_L = node;

                    lblSelectedFrame_L.Text = mSelectedNode_L.Name;
                }

                if (node.Name == "右指") // 指定表示枠に存在する
                {
                    mSelectedNode_R = node;

                    lblSelectedFrame_R.Text = mSelectedNode_R.Name;

                }

                if (node.Name == "指") // 螺子穴の上位フレーム名
                {
                    if( mSelectedNode_L == null)
                    {
                        mSelectedNode_L = node;

                        lblSelectedFrame_L.Text = mSelectedNode_L.Name;
                    }

                    if (mSelectedNode_R == null)
                    {
                        mSelectedNode_R = node;

                        lblSelectedFrame_R.Text = mSelectedNode_R.Name;
                    }
                }

                     
            }

        }




        private void presetBones()
        {
            // Bones are scanned in model order. Parent bones are matched by substring, so when
            // several names contain the side's string, the last one wins.
            foreach (IPXBone pb in mPmx.Bone)
            {
                lbBones.Items.Add(pb);

                // 指定元
                if (pb.Name.Contains("左手首")) // 左手のメンター
                {
                    mWrist_L = pb;

                    lblMother_L.Text = mWrist_L.Name;
                }

                if (pb.Name.Contains("右手首")) // 右手のメンター
                {
                    mWrist_R = pb;

                    lblMother_R.Text = mWrist_R.Name;
                }

                // Only visible bones whose names lack the excluded substring are preloaded, each
                // into the list whose side-and-finger substring its name contains, in model order.
                // That order becomes the chain order used by fingers and calcPosition.
                if (pb.Visible && !pb.Name.Contains("指先"))
                {
                    if (pb.Name.Contains("左親指")) lbThumb_L.Items.Add(pb);
                    if (pb.Name.Contains("左人指")) lbIndex_L.Items.Add(pb);
                    if (pb.Name.Contains("左中指")) lbMiddle_L.Items.Add(pb);
                    if (pb.Name.Contains("左薬指")) lbRing_L.Items.Add(pb);
                    if (pb.Name.Contains("左小指")) lbPinky_L.Items.Add(pb);

                    if (pb.Name.Contains("右親指")) lbThumb_R.Items.Add(pb);
                    if (pb.Name.Contains("右人指")) lbIndex_R.Items.Add(pb);
                    if (pb.Name.Contains("右中指")) lbMiddle_R.Items.Add(pb);
                    if (pb.Name.Contains("右薬指")) lbRing_R.Items.Add(pb);
                    if (pb.Name.Contains("右小指")) lbPinky_R.Items.Add(pb);

                }
            }

        }



        // -----------------------------------------------
        // calcPosition 初期値計算
        // -----------------------------------------------

        /* calcPosition_L */
        private void calcPosition_L()
        {
            float x = float.Parse(tbPos_L_x.Text);
            float y = float.Parse(tbPos_L_y.Text);
            float z = float.Parse(tbPos_L_z.Text);

            // With at least two middle-finger bones and all coordinates zero, the grip point is
            // extended past the last middle bone by one length of its last segment, and the spread
            // point by two. Example: next-to-last at (1,2,0) and last at (2,2,0) give pos_L
            // (3,2,0) and pos_L2 (4,2,0). Any nonzero coordinate makes the typed position win,
            // even when the middle list is long enough.
            if ((lbMiddle_L.Items.Count > 1) && (x == 0 && y == 0 && z == 0))
            {
                IPXBone pbEnd = (IPXBone)lbMiddle_L.Items[lbMiddle_L.Items.Count - 1];
                IPXBone pbNext = (IPXBone)lbMiddle_L.Items[lbMiddle_L.Items.Count - 2];

                pos_L = new V3( pbEnd.Position.X + (pbEnd.Position.X - pbNext.Position.X), 
                                pbEnd.Position.Y + (pbEnd.Position.Y - pbNext.Position.Y), 
                                pbEnd.Position.Z + (pbEnd.Position.Z - pbNext.Position.Z));


                pos_L2 = new V3( pbEnd.Position.X + (pbEnd.Position.X - pbNext.Position.X)*2, 
                                 pbEnd.Position.Y + (pbEnd.Position.Y - pbNext.Position.Y)*2, 
                                 pbEnd.Position.Z + (pbEnd.Position.Z - pbNext.Position.Z)*2);

            }
            else
            {

                // The typed position is used as-is for the grip bone. The spread bone goes 5%
                // further out in X and down by 0.0285 times |x|. Example: (4, 10, 1) gives pos_L2
                // of about (4.2, 9.886, 1).
                pos_L = new V3(x, y, z);


                // 拡散用ボーンの初期値（握り）
                // fist bone
                float tmp = (float)((((double)x) * 1.05F - ((double)x)) * 0.57F);

                pos_L2 = new V3(x * 1.05F, y - Math.Abs(tmp), z);
      
            }
        }

        /* calcPosition_R */
        private void calcPosition_R()
        {
            // Same rules as calcPosition_L, applied to the right-hand boxes, the right middle list
            // and the pos_R fields.
            float x = float.Parse(tbPos_R_x.Text);
            float y = float.Parse(tbPos_R_y.Text);
            float z = float.Parse(tbPos_R_z.Text);

            if ((lbMiddle_R.Items.Count > 1) && (x == 0 && y == 0 && z == 0))
            {
                IPXBone pbEnd = (IPXBone)lbMiddle_R.Items[lbMiddle_R.Items.Count - 1];
                IPXBone pbNext = (IPXBone)lbMiddle_R.Items[lbMiddle_R.Items.Count - 2];

                pos_R = new V3(pbEnd.Position.X + (pbEnd.Position.X - pbNext.Position.X),
                                pbEnd.Position.Y + (pbEnd.Position.Y - pbNext.Position.Y),
                                pbEnd.Position.Z + (pbEnd.Position.Z - pbNext.Position.Z));


                pos_R2 = new V3(pbEnd.Position.X + (pbEnd.Position.X - pbNext.Position.X) * 2,
                                 pbEnd.Position.Y + (pbEnd.Position.Y - pbNext.Position.Y) * 2,
                                 pbEnd.Position.Z + (pbEnd.Position.Z - pbNext.Position.Z) * 2);
            }
            else
            {
                pos_R = new V3(x, y, z);

                // 拡散用ボーンの初期値（握り）
                // fist bone
                float tmp = (float)((((double)x) * 1.05F - ((double)x)) * 0.57F);

                pos_R2 = new V3(x * 1.05F, y - Math.Abs(tmp), z);

            }
        }



        // -----------------------------------------------
        // 実行前チェック
        // -----------------------------------------------
        private bool runCheck()
        {
            // Checks run in a fixed order and stop at the first failure with one message, so the
            // user sees one problem at a time.
            if (!rbLeft.Checked && !rbRight.Checked)
            {
                MessageBox.Show("Check the left and/or right of the target.", "Error");
                return false;
            }

            if (rbLeft.Checked)
            {
                if (lbIndex_L.Items.Count == 0 && lbMiddle_L.Items.Count == 0 && lbPinky_L.Items.Count == 0
                    && lbRing_L.Items.Count == 0 && lbThumb_L.Items.Count == 0)
                {
                    MessageBox.Show("Select a finger bone on the left hand.", "Error");
                    return false;
                }

                if (mWrist_L == null)
                {
                    MessageBox.Show("Please select a parent for the ;left grip & diff bone.", "Error");
                    return false;
                }
            }

            if (rbRight.Checked)
            {
                if (lbIndex_R.Items.Count == 0 && lbMiddle_R.Items.Count == 0 && lbPinky_R.Items.Count == 0
                    && lbRing_R.Items.Count == 0 && lbThumb_R.Items.Count == 0)
                {
                    MessageBox.Show("Select a finger bone on the right hand", "Error");
                    return false;
                }

                if (mWrist_R == null)
                {
                    MessageBox.Show("Please select a parent for the right grip & diff bone", "Error");
                    return false;
                }
            }

            // gbLeft.Enabled follows rbLeft through rbLeft_CheckedChanged. The label turns red to
            // point at the missing frame, and choosing a frame resets its color.
            if (gbLeft.Enabled && chBoneFrame_L.Checked && rbFrameExisted_L.Checked && mSelectedNode_L == null)
            {
                MessageBox.Show("Select the (L) display frame.", "Error");
                lblSelectedFrame_L.ForeColor = Color.Red;
                return false;
            }

            // Matches calcPosition_L: with fewer than two middle bones the grip position must come
            // from the boxes, so all-zero coordinates are rejected.
            if (rbLeft.Checked && lbMiddle_L.Items.Count < 2
                && float.Parse(tbPos_L_x.Text) == 0 && float.Parse(tbPos_L_y.Text) == 0 && float.Parse(tbPos_L_z.Text) == 0)
            {
                MessageBox.Show("Please sleect the location information, or select the left middle finger.", "Error");
                return false;
            }

            if (gbRight.Enabled && chBoneFrame_R.Checked && rbFrameExisted_R.Checked && mSelectedNode_R == null)
            {
                MessageBox.Show("Select the (R) display frame.", "Error");
                lblSelectedFrame_R.ForeColor = Color.Red;
                return false;
            }

            if (rbRight.Checked && lbMiddle_R.Items.Count < 2
                && float.Parse(tbPos_R_x.Text) == 0 && float.Parse(tbPos_R_y.Text) == 0 && float.Parse(tbPos_R_z.Text) == 0)
            {
                MessageBox.Show("Please sleect the location information, or select the right middle finger.", "Error");
                return false;
            }

            return true;
        }



        // ------------------------------------------
        // イベント処理　on FORM
        // ------------------------------------------

        private void btnrRun_Click(object sender, EventArgs e)
        {

            // The button's OK dialog result asks the form to close; Form1_FormClosing reads the
            // mErrArray set here to decide whether that close goes through, so a failed check
            // keeps the form open for correction.
            if (! runCheck())
            {
                mErrArray = 1;

                return;
            }


            // Declining keeps the form open through -1; confirming sets 0, so the following close
            // succeeds.
            if (MessageBox.Show(this.Owner, "Are you sure you want to execute?", "Are you sure?", 
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1 ) == DialogResult.No) {
                    mErrArray = -1;
                    return;
            }
            mErrArray = 0;


            // 握り・拡散用ボーン作成
            makeTalteDex();


            // ボーン操作
            if (rbLeft.Checked)
            {
                // mFist_L and mPalm_L were created by makeTalteDex above, and the helpers use
                // them as append parents. The spread ratios are shared by both hands, and the fist
                // ratio is always 1.
                List<IPXBone> thumb_L = new List<IPXBone>();
                List<IPXBone> index_L = new List<IPXBone>();
                List<IPXBone> middle_L = new List<IPXBone>();
                List<IPXBone> ring_L = new List<IPXBone>();
                List<IPXBone> pinky_L = new List<IPXBone>();

                // 親指
                thumb(lbThumb_L.Items, thumb_L, mPalm_L, float.Parse(tbThumb.Text.Trim()));

                                
                // 人指
                fingers(lbIndex_L.Items, index_L, mPalm_L, float.Parse(tbIndex.Text.Trim()), mFist_L, 1);

                // 中指
                fingers(lbMiddle_L.Items, middle_L, mPalm_L, float.Parse(tbMiddle.Text.Trim()), mFist_L, 1);

                // 薬指
                fingers(lbRing_L.Items, ring_L, mPalm_L, float.Parse(tbRing.Text.Trim()), mFist_L, 1);

                // 小指
                fingers(lbPinky_L.Items, pinky_L, mPalm_L, float.Parse(tbPinky.Text.Trim()), mFist_L, 1);


                // Insertion waits until every list is built. Each call looks indexes up again, so
                // insertions for earlier fingers do not misplace later ones.
                insertNewBones(thumb_L);
                insertNewBones(index_L);
                insertNewBones(middle_L);
                insertNewBones(ring_L);
                insertNewBones(pinky_L);

            }

            // The right hand repeats the left sequence with its own lists and bones, reading the
            // same ratio boxes.
            if (rbRight.Checked)
            {
                List<IPXBone> thumb_R = new List<IPXBone>();
                List<IPXBone> index_R = new List<IPXBone>();
                List<IPXBone> middle_R = new List<IPXBone>();
                List<IPXBone> ring_R = new List<IPXBone>();
                List<IPXBone> pinky_R = new List<IPXBone>();

                // 親指
                thumb(lbThumb_R.Items, thumb_R, mPalm_R, float.Parse(tbThumb.Text.Trim()));

                // 人指
                fingers(lbIndex_R.Items, index_R, mPalm_R, float.Parse(tbIndex.Text.Trim()), mFist_R, 1);

                // 中指
                fingers(lbMiddle_R.Items, middle_R, mPalm_R, float.Parse(tbMiddle.Text.Trim()), mFist_R, 1);

                // 薬指
                fingers(lbRing_R.Items, ring_R, mPalm_R, float.Parse(tbRing.Text.Trim()), mFist_R, 1);

                // 小指
                fingers(lbPinky_R.Items, pinky_R, mPalm_R, float.Parse(tbPinky.Text.Trim()), mFist_R, 1);

                insertNewBones(thumb_R);
                insertNewBones(index_R);
                insertNewBones(middle_R);
                insertNewBones(ring_R);
                insertNewBones(pinky_R);
            }


            // 表示枠にボーンを追加
            if (chBoneFrame_L.Checked || chBoneFrame_R.Checked)
            {
                // Frame registration comes last because it needs the fist and palm bones made
                // above; setPMXNode checks each side again.
                setPMXNode();
            }

        }

        private void btnSelectFrame_L_Click(object sender, EventArgs e)
        {
            // 当メソッドを発動されないようにしておく
            if (lbFrame.SelectedIndex <= -1)
            {
                // With nothing selected in the frame list, the current choice stays.
                return;
            }


            lblSelectedFrame_L.Text = ((IPXNode)lbFrame.SelectedItem).Name;

            // The chosen node object is stored, and setPMXNode later appends the new bones to it.
            mSelectedNode_L = (IPXNode)lbFrame.SelectedItem;

            // 指定表示枠が選択されたことを表すため、自動でラジオボタンを切り替えます。
            rbFrameExisted_L.Checked = true;


            // 色の修正 for グループボックスの選択枠
            lblSelectedFrame_L.ForeColor = SystemColors.ControlText;
        }

        private void btnSelectFrame_R_Click(object sender, EventArgs e)
        {
            // 当メソッドを発動されないようにしておく
            if (lbFrame.SelectedIndex <= -1)
            {
                return;
            }

            lblSelectedFrame_R.Text = ((IPXNode)lbFrame.SelectedItem).Name;

            mSelectedNode_R = (IPXNode)lbFrame.SelectedItem;

            // 指定表示枠が選択されたことを表すため、自動でラジオボタンを切り替えます。
            rbFrameExisted_R.Checked = true;

            // 色の修正 for グループボックスの選択枠
            lblSelectedFrame_R.ForeColor = SystemColors.ControlText;
        }



        // Cancel
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // 閉じるボタンとして、戻り値をCANCELにする
            DialogResult = DialogResult.Cancel;

            // Resets mErrArray so Form1_FormClosing allows the close even after an earlier failed
            // check or declined confirmation.
            mErrArray = 0;
        }




        /// <summary>
        /// Appends the bones selected in the main bone list to a finger list, in the order the
        /// selection collection yields them, with no duplicate check. The resulting order is the
        /// chain order fingers uses, and the last two middle entries feed calcPosition.
        /// </summary>
        private void btnAdd_Click(ListBox lb, ListBox.SelectedObjectCollection list)
        {
            foreach (IPXBone pp in list)
            {
                // 返されたデータをListBoxに格納します
                lb.Items.Add(pp);
            }

        }

        /// <summary>
        /// Each add/rmv button pair connects one finger list to btnAdd_Click or removeItems.
        /// </summary>
        private void btnAddThumb_L_Click(object sender, EventArgs e)
        {
            btnAdd_Click(lbThumb_L, lbBones.SelectedItems);
        }

        private void btnClrThumb_L_Click(object sender, EventArgs e)
        {
            removeItems(lbThumb_L);
        }

        private void btnAddIndex_L_Click(object sender, EventArgs e)
        {
            btnAdd_Click(lbIndex_L, lbBones.SelectedItems);
        }

        private void btnClrIndex_L_Click(object sender, EventArgs e)
        {
            removeItems(lbIndex_L);
        }

        private void btnAddMiddle_L_Click(object sender, EventArgs e)
        {
            btnAdd_Click(lbMiddle_L, lbBones.SelectedItems);
        }

        private void btnClrMiddle_L_Click(object sender, EventArgs e)
        {
            removeItems(lbMiddle_L);
        }

        private void btnAddRing_L_Click(object sender, EventArgs e)
        {
            btnAdd_Click(lbRing_L, lbBones.SelectedItems);
        }

        private void btnClrRing_L_Click(object sender, EventArgs e)
        {
            removeItems(lbRing_L);
        }

        private void btnAddPinky_L_Click(object sender, EventArgs e)
        {
            btnAdd_Click(lbPinky_L, lbBones.SelectedItems);
        }

        private void btnClrPinky_L_Click(object sender, EventArgs e)
        {
            removeItems(lbPinky_L);
        }

        private void btnAddThumb_R_Click(object sender, EventArgs e)
        {
            btnAdd_Click(lbThumb_R, lbBones.SelectedItems);
        }

        private void btnClrThumb_R_Click(object sender, EventArgs e)
        {
            removeItems(lbThumb_R);
        }

        private void btnAddIndex_R_Click(object sender, EventArgs e)
        {
            btnAdd_Click(lbIndex_R, lbBones.SelectedItems);
        }

        private void btnClrIndex_R_Click(object sender, EventArgs e)
        {
            removeItems(lbIndex_R);
        }

        private void btnAddMiddle_R_Click(object sender, EventArgs e)
        {
            btnAdd_Click(lbMiddle_R, lbBones.SelectedItems);
        }

        private void btnClrMiddle_R_Click(object sender, EventArgs e)
        {
            removeItems(lbMiddle_R);
        }

        private void btnAddRing_R_Click(object sender, EventArgs e)
        {
            btnAdd_Click(lbRing_R, lbBones.SelectedItems);
        }

        private void btnClrRing_R_Click(object sender, EventArgs e)
        {
            removeItems(lbRing_R);
        }

        private void btnAddPinky_R_Click(object sender, EventArgs e)
        {
            btnAdd_Click(lbPinky_R, lbBones.SelectedItems);
        }

        private void btnClrPinky_R_Click(object sender, EventArgs e)
        {
            removeItems(lbPinky_R);
        }


        // Validation
        private void tbThumb_Validating(object sender, CancelEventArgs e)
        {
            // Each float box's Validating handler passes to StaticUtil.tbFloat_Validating;
            // InitializeComponent also routes tbPos_R_x and tbPos_R_z to the left-hand x and z
            // handlers.
            StaticUtil.tbFloat_Validating(sender, e);
        }

        private void tbIndex_Validating(object sender, CancelEventArgs e)
        {
            StaticUtil.tbFloat_Validating(sender, e);
        }

        private void tbMiddle_Validating(object sender, CancelEventArgs e)
        {
            StaticUtil.tbFloat_Validating(sender, e);
        }

        private void tbRing_Validating(object sender, CancelEventArgs e)
        {
            StaticUtil.tbFloat_Validating(sender, e);
        }

        private void tbPinky_Validating(object sender, CancelEventArgs e)
        {
            StaticUtil.tbFloat_Validating(sender, e);
        }

        private void tbPos_L_x_Validating(object sender, CancelEventArgs e)
        {
            StaticUtil.tbFloat_Validating(sender, e);
        }

        private void tbPos_L_y_Validating(object sender, CancelEventArgs e)
        {
            StaticUtil.tbFloat_Validating(sender, e);
        }

        private void tbPos_L_z_Validating(object sender, CancelEventArgs e)
        {
            StaticUtil.tbFloat_Validating(sender, e);
        }



        /// <summary>
        /// Runs on every close attempt, including the title-bar button. mErrArray starts at 0, so
        /// closing before any Execute click is allowed. After a failed or declined run, only Cancel
        /// or a confirmed run lets the form close.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 中断した場合は閉じれないようにしておく
            if (mErrArray == 0)
            {
                return;
            }
            e.Cancel = true;
        }


        // check
        private void chBoneFrame_R_CheckedChanged(object sender, EventArgs e)
        {
            // Frame options for a hand are enabled only while adding to a display frame is
            // checked.
            gbBoneFrame_R.Enabled = (chBoneFrame_R.Checked) ? true : false;

        }

        private void chBoneFrame_CheckedChanged(object sender, EventArgs e)
        {
            gbBoneFrame_L.Enabled = (chBoneFrame_L.Checked) ? true : false;

        }

        private void rbRight_CheckedChanged(object sender, EventArgs e)
        {
            // Hand check boxes enable or disable the whole hand group, and runCheck reads that
            // Enabled state for its frame checks.
            gbRight.Enabled = (rbRight.Checked) ? true : false;

        }

        private void rbLeft_CheckedChanged(object sender, EventArgs e)
        {
            gbLeft.Enabled = (rbLeft.Checked) ? true : false;

        }

        private void btnPos_L_Click(object sender, EventArgs e)
        {

            // Copies the selected bone's position into the boxes; a nonzero result then overrides
            // the middle-finger extension in calcPosition_L.
            if (lbBones.SelectedIndex > -1)
            {
                IPXBone p0 = (IPXBone)lbBones.SelectedItem;

                tbPos_L_x.Text = p0.Position.X.ToString();
                tbPos_L_y.Text = p0.Position.Y.ToString();
                tbPos_L_z.Text = p0.Position.Z.ToString();
            }
            else
            {
                MessageBox.Show("Please select from the bone list.", "Error");
            }
        }

        private void btnPos_R_Click(object sender, EventArgs e)
        {
            // Same for the right-hand boxes, read by calcPosition_R.
            if (lbBones.SelectedIndex > -1)
            {
                IPXBone p0 = (IPXBone)lbBones.SelectedItem;

                tbPos_R_x.Text = p0.Position.X.ToString();
                tbPos_R_y.Text = p0.Position.Y.ToString();
                tbPos_R_z.Text = p0.Position.Z.ToString();
            }
            else
            {
                MessageBox.Show("Please select from the bone list.", "Error");
            }
        }

        private void btnMother_L_Click(object sender, EventArgs e)
        {
            // guard event
            if (lbBones.SelectedIndex <= -1)
            {
                return;
            }
                

            // Sets the bone that makeTalteDex clones and uses as parent for this hand's fist and
            // palm bones.
            mWrist_L = (IPXBone)lbBones.SelectedItem;
            lblMother_L.Text = mWrist_L.Name;

        }

        private void btnMother_R_Click(object sender, EventArgs e)
        {
            // guard event
            if (lbBones.SelectedIndex <= -1)
            {
                return;
            }


            // Same for the right hand, read by the right-hand block of makeTalteDex.
            mWrist_R = (IPXBone)lbBones.SelectedItem;
            lblMother_R.Text = mWrist_R.Name;
        }




        // listbox unselect

        private void gbThumb_L_Leave(object sender, EventArgs e)
        {
            // Leaving a finger group clears its list's selection through unselectList.
            unselectList(lbThumb_L);
        }

        private void gbIndex_L_Leave(object sender, EventArgs e)
        {
            unselectList(lbIndex_L);
        }

        private void gbMiddle_L_Leave(object sender, EventArgs e)
        {
            unselectList(lbMiddle_L);
        }

        private void gbRing_L_Leave(object sender, EventArgs e)
        {
            unselectList(lbRing_L);
        }

        private void gbPinky_L_Leave(object sender, EventArgs e)
        {
            unselectList(lbPinky_L);
        }

        private void gbThumb_R_Leave(object sender, EventArgs e)
        {
            unselectList(lbThumb_R);
        }

        private void gbIndex_R_Leave(object sender, EventArgs e)
        {
            unselectList(lbIndex_R);
        }

        private void gbMiddle_R_Leave(object sender, EventArgs e)
        {
            unselectList(lbMiddle_R);
        }

        private void gbRing_R_Leave(object sender, EventArgs e)
        {
            unselectList(lbRing_R);
        }

        private void gbPinky_R_Leave(object sender, EventArgs e)
        {
            unselectList(lbPinky_R);
        }



    }

}
