/*
  This form additional settings for Left and Right IK Maker

 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmx;
using SDX = PEPlugin.SDX;

namespace ikmakerx
{
    public partial class IKXForm1 : Form
    {
        /// <summary>
        /// The PMX model passed to the constructor; every bone lookup, clone and insertion in this
        /// form reads or changes this object directly.
        /// </summary>
        private IPXPmx mPmx { get; set; }
        private IPEBuilder mBuilder { get; set; }
        /// <summary>
        /// Original arm bones. initCheck fills them by exact Japanese name, and the per-slot
        /// buttons can replace them with any bone the user picks in the list.
        /// </summary>
        private IPXBone shoulderLBone;
        private IPXBone shoulderRBone;
        private IPXBone armLBone;
        private IPXBone armRBone;
        private IPXBone elbowLBone;
        private IPXBone elbowRBone;
        private IPXBone handLBone;
        private IPXBone handRBone;
        private IPXBone handToLBone;
        private IPXBone handToRBone;
        /// <summary>
        /// Set by initCheck and used in initialize to preselect the IK parent in both combo boxes.
        /// </summary>
        private IPXBone uBodyBone;

        /// <summary>
        /// Clones of the original bones, made by setArmL/setArmR and inserted into the model by
        /// setPMXNode. The originals take on their rotation through AppendParent.
        /// </summary>
        private IPXBone shoulderLBonePlus;
        private IPXBone shoulderRBonePlus;
        private IPXBone armLBonePlus;
        private IPXBone armRBonePlus;
        private IPXBone elbowLBonePlus;
        private IPXBone elbowRBonePlus;
        private IPXBone handLBonePlus;
        private IPXBone handRBonePlus;
        /// <summary>
        /// The new IK bones, cloned from the wrist bones so they start at the wrist position, then
        /// turned into IK bones.
        /// </summary>
        private IPXBone handLIKBone;
        private IPXBone handRIKBone;

        //左右どちらかに上腕IKフラグがたっているか
        private bool ikLFlag;
        private bool ikRFlag;
        //エラー判定用　0:正常終了  1:回避可能なエラー  -1:回復不能な 
        private int mErrArray;
        /// <summary>
        /// Suffix added to the clone names. setArmL/setArmR reset it from chEXName on each run,
        /// choosing the full-width "＋" when checked and "+" otherwise.
        /// </summary>
        private string ExName = "+"; //ボーン名制限 (?)対策

        /// <summary>
        /// Filled in initialize with the six arm, elbow and wrist buttons so they can be switched
        /// together. The shoulder buttons are kept out because their state also follows the
        /// shoulder check boxes.
        /// </summary>
        private List<Button> buttons = new List<Button>();
        /// <summary>
        /// Size that initialize restores, and that cbDescription_CheckedChanged returns to when the
        /// description is collapsed.
        /// </summary>
        private Size sDefaultSize = new Size(478, 387);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="model">PMXモデル情報</param>
        public IKXForm1(IPXPmx model)
        {
            // The controls must exist before initialize or initCheck write to their text boxes.
            InitializeComponent();
            mPmx = model;                  
        }

        /// <summary>
        /// 初期チェック
        /// </summary>
        /// <returns>判別結果</returns>
        private int initCheck()
        {
            // Counts name matches for the eight shoulder, arm, elbow and wrist bones plus the
            // upper body bone, which gives nine on a standard model.
            int count = 0;
            // For example, a model with all nine names once each gives count 9 and result 0. One
            // missing bone gives 8, and a name that appears twice gives 10; both return 1.
            const int TARGET_COUNT = 9;    //毎回同じなら直すのが面倒     

            //左右の腕ＩＫをさくっとチェック
            //左右の腕ボーンとか探したり、とりあえず左腕IKの存在をチェックして終わる
            foreach (IPXBone b in mPmx.Bone)
            {
                // Both the half-width and full-width IK spellings count as an existing IK bone.
                // The flags only trigger the warning in initialize.
                if (b.Name == "左腕IK" || b.Name == "左腕ＩＫ")
                {
                    ikLFlag = true;
                }
                if (b.Name == "右腕IK" || b.Name == "右腕ＩＫ")
                {
                    ikRFlag = true;
                }

                //左右の腕ボーンとか
                if (b.Name == "左肩")
                {
                    // Each match also writes the name into the read-only box. runBtn_Click later
                    // checks that box to decide whether the slot is filled. If a name appears
                    // twice, the last bone in model order wins.
                    count++;
                    shoulderLBone = b;
                    shoulderL.Text = b.Name;
                }
                if (b.Name == "左腕")
                {
                    count++;
                    armLBone = b;                    
                    armL.Text = b.Name;
                }
                if (b.Name == "左ひじ")
                {
                    count++;
                    elbowLBone = b;                    
                    elbowL.Text = b.Name;
                }
                if (b.Name == "左手首")
                {
                    count++;
                    handLBone = b;                    
                    handL.Text = b.Name;
                }
                if (b.Name == "右肩")
                {
                    count++;
                    shoulderRBone = b;
                    shoulderR.Text = b.Name;
                }
                if (b.Name == "右腕")
                {
                    count++;
                    armRBone = b;                    
                    armR.Text = b.Name;
                }
                if (b.Name == "右ひじ")
                {
                    count++;
                    elbowRBone = b;                    
                    elbowR.Text = b.Name;
                }
                if (b.Name == "右手首")
                {
                    count++;
                    handRBone = b;                    
                    handR.Text = b.Name;
                }
                                
                //左右のターゲット先
                if (b.Name == "左手先")
                {                    
                    // The fingertip bones are stored but are not counted toward TARGET_COUNT.
                    handToLBone = b;
                }
                if (b.Name == "右手先")
                {
                    handToRBone = b;
                }
                //上半身
                if (b.Name == "上半身")
                {
                    count++;
                    uBodyBone = b;
                }
            }

            // Return codes: 0 means all nine found, 2 means none found, and 1 means a partial or
            // duplicated set. initialize maps these to its warnings.
            if (count == TARGET_COUNT)
            {
                return 0;
            }

            if (count == 0)
            {
                return 2;
            }           
            return 1;
        }

        /// <summary>
        /// ボタンの有効/無効を切り替え
        /// </summary>
        /// <param name="toggle">切り替えフラグ</param>
        private void toggleButtons(bool toggle)
        {
            // Sets Enabled on only the buttons added to the list in initialize.
            foreach (var b in buttons)
            {
                b.Enabled = toggle;
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="version">バージョン情報</param>
        public void initialize(string version)
        {
            //descriptionが開いた状態で開いた場合のため、デフォルトサイズに戻す
            this.Size = sDefaultSize;

            // With these DialogResult values, clicking Run or Cancel closes the dialog by default.
            // IKXForm1_FormClosing then vetoes the close whenever mErrArray is not 0.
            cancelBtn.DialogResult = DialogResult.Cancel;
            runBtn.DialogResult = DialogResult.OK;
            tbVersion.Text = "version " + version;

            //pmxのボーンリストをボックスに入れ込む
            bones.DisplayMember = "Name";
            // Formatting must be on for the Format event below to replace each item's text.
            bones.FormattingEnabled = this.Enabled;
            bones.Format += ListBox1_Format;
            bones.Sorted = true; // 2014.8.14 ソート追加
            
            // initCheck also fills the bone fields and text boxes as a side effect, so it has to
            // run before the target labels are set below.
            switch (initCheck())
            {
                case 2:
                    //目的のボーンなし
                    MessageBox.Show(this.Owner, "You may not have any arm-related bones.", "Warning");
                    // With no arm bones, the method returns before filling the lists, registering
                    // the buttons or setting the check boxes, so the form stays mostly empty.
                    return;
                case 1:
                    //目的のボーンあるにはあるがリネームされてる
                    MessageBox.Show(this.Owner, "The name of the arm-related bone may be different than usual.", "Warning");
                    break;
            }
            
            //かぶってたらチェックボックスにチェック。
            string dupLog = "";

            // Builds a comma-joined warning. For example, if both flags are set, the message
            // starts with "左腕ＩＫ,右腕ＩＫ".
            if (ikLFlag)
            {
                dupLog = "左腕ＩＫ";
            }
            if (ikRFlag)
            {
                if (dupLog != "")
                {
                    dupLog += ",";
                }
                dupLog += "右腕ＩＫ";
            }
            if (dupLog != "")
            {
                MessageBox.Show(this.Owner, dupLog+"It may already exist.", "Warning");
            }

            /*
             *  bonesと各コンボボックスに値挿入
             */
            uBodyLCBox.DisplayMember = "Name";
            uBodyRCBox.DisplayMember = "Name";
            // The list box and both combo boxes hold the bone objects themselves, so SelectedItem
            // can be cast straight back to IPXBone.
            foreach (IPXBone b in mPmx.Bone)
            {
                bones.Items.Add(b);
                uBodyLCBox.Items.Add(b);
                uBodyRCBox.Items.Add(b);
            }
            //左右のIK親は上半身にしとく    
            int uBodyNum = uBodyLCBox.Items.IndexOf(uBodyBone);
            // If no upper body bone was found, nothing is selected, and setArmL/setArmR then
            // assign the null SelectedItem as the IK bone's parent.
            if (uBodyNum > -1)
            {
                uBodyLCBox.SelectedIndex = uBodyNum;
                uBodyRCBox.SelectedIndex = uBodyNum;
            }

            /*
             *  その他初期記述
             */
            //ボタンリスト    

            buttons.Add(armLBtn);
            buttons.Add(elbowLBtn);
            buttons.Add(handLBtn);
            buttons.Add(armRBtn);
            buttons.Add(elbowRBtn);
            buttons.Add(handRBtn);

            //BONELIST送って初回のみ
            toggleButtons(false);
            // Every picking button starts disabled. bones_SelectedIndexChanged enables them once a
            // bone is selected.
            shoulderLBtn.Enabled = false;
            shoulderRBtn.Enabled = false;
            // Setting these raises the check-box handlers, which enable both group boxes, so both
            // arms are processed by default.
            cbLIK.Checked = true;
            cbRIK.Checked = true;
            // The label shows the wrist bone that will become the IK target, or is left blank
            // after "Target :" when none was found.
            string targetL = "";
            if (handLBone != null)
            {
                targetL = handLBone.Name;
            }
            lblTargetL.Text = "Target :" + targetL;

            string targetR = "";
            if (handRBone != null)
            {
                targetR = handRBone.Name;
            }
            lblTargetR.Text = "Target :" + targetR;

            // Shoulder IK is off by default, which also greys out the shoulder name boxes.
            cbShldrL.Checked = false;
            cbShldrR.Checked = false;
            shoulderL.Enabled = false;
            shoulderR.Enabled = false;
        }

        #region form events
        /*
         *   listboxのフォーマットにインデックス番号. 別に正確な番号じゃなくてもいい。。
         *   触るときに目安にするか。
         * @see (p262)
         */
        private void ListBox1_Format(object sender, ListControlConvertEventArgs e)
        {
            // Shows each bone as its model index padded to four digits, then its name. For
            // example, a bone at index 7 named 左腕 is shown as "0007 : 左腕".
            IPXBone b = (IPXBone)e.ListItem;
            e.Value = string.Format("{0:D4}", mPmx.Bone.IndexOf(b)).ToString()+ " : "+ b.Name;
        }

        /// <summary>
        /// cancel button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelBtn_Click(object sender, EventArgs e)
        {
            // Resetting mErrArray lets IKXForm1_FormClosing allow the close, even after an earlier
            // validation failure or a No answer set it to 1 or -1.
            this.DialogResult = DialogResult.Cancel;
            //リストだけロードして他の作業がなければcancelで終わらせる
            mErrArray = 0;
        }

        /// <summary>
        /// ボタン操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void shoulderLBtn_Click(object sender, EventArgs e)
        {
            //ちゃんとボーンを指定する
            if (bones.SelectedIndex <= 0) { return; }
            // Returns without change unless an item past the first is selected. Otherwise it
            // stores the selected bone in this slot and shows its name. The other slot buttons
            // follow the same pattern.
            shoulderLBone = (IPXBone)bones.SelectedItem;
            shoulderL.Text = shoulderLBone.Name;
        }

        private void armLBtn_Click(object sender, EventArgs e)
        {
            //ちゃんとボーンを指定する
            if (bones.SelectedIndex <= 0) { return; }
            armLBone = (IPXBone)bones.SelectedItem;            
            armL.Text = armLBone.Name;
        }

        private void elbowLBtn_Click(object sender, EventArgs e)
        {
            //ちゃんとボーンを指定する
            if (bones.SelectedIndex <= 0) { return; }
            elbowLBone = (IPXBone)bones.SelectedItem;            
            elbowL.Text = elbowLBone.Name;
        }

        /// <summary>
        /// Changing the wrist also changes the IK target, so the target label is updated here.
        /// </summary>
        private void handLBtn_Click(object sender, EventArgs e)
        {
            //ちゃんとボーンを指定する
            if (bones.SelectedIndex <= 0) { return; }
            handLBone = (IPXBone)bones.SelectedItem;            
            handL.Text = handLBone.Name;
            lblTargetL.Text = "Target :"+ handLBone.Name;
        }

        private void shoulderRBtn_Click(object sender, EventArgs e)
        {
            //ちゃんとボーンを指定する
            if (bones.SelectedIndex <= 0) { return; }
            shoulderRBone = (IPXBone)bones.SelectedItem;            
            shoulderR.Text = shoulderRBone.Name;
        }

        private void armRBtn_Click(object sender, EventArgs e)
        {
            //ちゃんとボーンを指定する
            if (bones.SelectedIndex <= 0) { return; }
            armRBone = (IPXBone)bones.SelectedItem;            
            armR.Text = armRBone.Name;
        }

        private void elbowRBtn_Click(object sender, EventArgs e)
        {
            //ちゃんとボーンを指定する
            if (bones.SelectedIndex <= 0) { return; }
            elbowRBone = (IPXBone)bones.SelectedItem;            
            elbowR.Text = elbowRBone.Name;
        }

        private void handRBtn_Click(object sender, EventArgs e)
        {
            //ちゃんとボーンを指定する
            if (bones.SelectedIndex <= 0) { return; }
            handRBone = (IPXBone)bones.SelectedItem;            
            handR.Text = handRBone.Name;
            lblTargetR.Text = "Target :" + handRBone.Name;
        }

        /// <summary>
        /// listbox選択時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bones_SelectedIndexChanged(object sender, EventArgs e)
        {
            //ボタンの有効化は最初の1回のみ
            if (((ListBox)sender).SelectedIndex > 0)
            {
                // A selection past the first item enables the six slot buttons. They are never
                // disabled again here.
                toggleButtons(true);
            }

            // The shoulder buttons are enabled only while their side's shoulder check box is
            // ticked.
            if (!cbShldrL.Checked)
            {
                shoulderLBtn.Enabled = false;
            }
            else
            {
                shoulderLBtn.Enabled = true;
            }
            if (!cbShldrR.Checked)
            {
                shoulderRBtn.Enabled = false;
            }
            else
            {
                shoulderRBtn.Enabled = true;
            }
        }
        #endregion

        //ボーンの名前をシフトする
        private void shiftName(ref IPXBone s1, ref IPXBone a1, ref IPXBone e1, ref IPXBone h1,
                               ref IPXBone s2, ref IPXBone a2, ref IPXBone e2, ref IPXBone h2)
        {
            // Swaps names between an original bone and its clone, so the clone takes the original
            // name. For example, 左腕 and 左腕+ become 左腕+ and 左腕. Each pair is swapped only when both
            // bones are non-null.
            if (s1 != null && s2 != null)
            {
                var tmp = s2.Name;
                s2.Name = s1.Name;
                s1.Name = tmp;
            }

            if (a1 != null && a2 != null)
            {
                var tmp = a2.Name;
                a2.Name = a1.Name;
                a1.Name = tmp;
            }

            if (e2 != null && e2 != null)
            {
                var tmp = e2.Name;
                e2.Name = e1.Name;
                e1.Name = tmp;
            }
        }

        /*
         *  IKの左腕操作
         * @see (p604)
         */
        private void setArmL()
        {
            //肩
            if (cbShldrL.Checked)
            {
                // The original shoulder copies the clone's rotation through AppendParent with
                // IsAppendRotation. Posing the clone chain therefore moves the original bones.
                shoulderLBonePlus = (IPXBone)shoulderLBone.Clone();
                shoulderLBone.AppendParent = shoulderLBonePlus;
                shoulderLBone.IsAppendRotation = true;
            }

            // The arm and elbow clones are always made and linked back the same way. The wrist is
            // cloned twice: once as the end of the chain and once as the IK bone.
            armLBonePlus = (IPXBone)armLBone.Clone();
            armLBone.AppendParent = armLBonePlus;
            armLBone.IsAppendRotation = true;
            elbowLBonePlus = (IPXBone)elbowLBone.Clone();
            elbowLBone.AppendParent = elbowLBonePlus;
            elbowLBone.IsAppendRotation = true;
            handLBonePlus = (IPXBone)handLBone.Clone();            
            handLIKBone = (IPXBone)handLBone.Clone();
            //ボーン名制限文字対策＋
            ExName = (chEXName.Checked) ? "＋" : "+";

            // The clone names are the original names plus ExName, for both the Japanese and the
            // English name.
            if (cbShldrL.Checked)
            {
                shoulderLBonePlus.Name = shoulderLBone.Name + ExName; //10 14.5.2 ボーン名変更
                shoulderLBonePlus.NameE = shoulderLBone.NameE + ExName;
                shoulderLBonePlus.ToBone = armLBonePlus;
            }

            // Without shoulder IK, the arm clone keeps the parent it copied from the original arm.
            armLBonePlus.Name = armLBone.Name + ExName; //10 14.5.2 ボーン名変更
            armLBonePlus.NameE = armLBone.NameE + ExName;
            if (cbShldrL.Checked)
            {
                armLBonePlus.Parent = shoulderLBonePlus;
            }
            armLBonePlus.ToBone = elbowLBonePlus;

            elbowLBonePlus.Name = elbowLBone.Name + ExName; //10 14.5.2 ボーン名変更
            elbowLBonePlus.NameE = elbowLBone.NameE + ExName;
            elbowLBonePlus.Parent = armLBonePlus;
            elbowLBonePlus.ToBone = handLBonePlus;

            handLBonePlus.Name = handLBone.Name + ExName; //10 14.5.2 ボーン名変更
            handLBonePlus.NameE = handLBone.NameE + ExName;
            handLBonePlus.Parent = elbowLBonePlus;
            handLBonePlus.ToBone = null;
            // The end of the chain has no tail bone, so a small upward offset is given instead.
            handLBonePlus.ToOffset = new SDX.V3(0, 0.001f, 0);

            // An empty name box falls back to the full-width default IK name.
            if (tbIKNameL.Text == "")
            {
                handLIKBone.Name = "左腕ＩＫ";
            }
            else
            {
                handLIKBone.Name = tbIKNameL.Text;
            }


            // The English name is fixed and does not follow the name box.
            handLIKBone.NameE = "armIK_L";
            // The IK parent is whatever is selected in the combo box, which is the upper body by
            // default.
            handLIKBone.Parent = (IPXBone)uBodyLCBox.SelectedItem;
            handLIKBone.ToBone = null;
            handLIKBone.ToOffset = new SDX.V3(0, 1, 0);
            // The IK bone is made movable, so it can be translated to drag the wrist.
            handLIKBone.IsIK = true;
            handLIKBone.IsTranslation = true;

            //IKLink
            handLIKBone.IK.LoopCount = Int32.Parse(loopL.Text);
            // The text box holds degrees and IK.Angle is set in radians. For example, the default
            // 57.29578 gives π/180 × 57.29578 ≈ 1.0. A parse failure throws, and runBtn_Click
            // catches it and shows the message.
            handLIKBone.IK.Angle = (float)Math.PI / 180 * float.Parse(tBoxAngleL.Text);
            // The IK solves the cloned wrist, not the original one. The originals follow through
            // the append links set above.
            handLIKBone.IK.Target = handLBonePlus;
           
            // Links are added from the elbow up the chain: elbow, then arm, then shoulder when it
            // is enabled.
            handLIKBone.IK.Links.Add(PEStaticBuilder.Pmx.IKLink(elbowLBonePlus));
            handLIKBone.IK.Links.Add(PEStaticBuilder.Pmx.IKLink(armLBonePlus));

            // 10 14.6.20 肩
            if (cbShldrL.Checked)
            {
                handLIKBone.IK.Links.Add(PEStaticBuilder.Pmx.IKLink(shoulderLBonePlus));    //shoulderL.Text = "";と同時は無理
            }

            //ボーンの名前をシフトする
            if (this.chShiftName.Checked)
            {
                // The swap runs after the IK links are set, so the links still point to the same
                // bone objects and only the displayed names change.
                shiftName(ref shoulderLBone, ref armLBone, ref elbowLBone, ref handLBone, 
                          ref shoulderLBonePlus, ref armLBonePlus, ref elbowLBonePlus, ref handLBonePlus);
            }

            // 14.9.27 wristのparentにもIK boneを設定する
            if (this.cbParentOfWrist_L.Checked)
            {
                // When ticked, the original wrist is re-parented under the IK bone, so it follows
                // the IK bone directly.
                this.handLBone.Parent = this.handLIKBone;
            }
        } //setArmL

        /*
         *   右腕操作
         * @see setArmL()
         */
        private void setArmR()
        {
            //肩
            if (cbShldrR.Checked)
            {
                // Mirrors setArmL for the right side, reading the right-side controls and bones.
                shoulderRBonePlus = (IPXBone)shoulderRBone.Clone();
                shoulderRBone.AppendParent = shoulderRBonePlus;
                shoulderRBone.IsAppendRotation = true;
            }

            armRBonePlus = (IPXBone)armRBone.Clone();
            armRBone.AppendParent = armRBonePlus;
            armRBone.IsAppendRotation = true;
            elbowRBonePlus = (IPXBone)elbowRBone.Clone();
            elbowRBone.AppendParent = elbowRBonePlus;
            elbowRBone.IsAppendRotation = true;
            handRBonePlus = (IPXBone)handRBone.Clone();
            handRIKBone = (IPXBone)handRBone.Clone();

            //ボーン名制限文字対策＋
            ExName = (chEXName.Checked) ? "＋" : "+";

            if (cbShldrR.Checked)
            {
                shoulderRBonePlus.Name = shoulderRBone.Name + ExName;//10 14.5.2 変更
                shoulderRBonePlus.NameE = shoulderRBone.NameE + ExName;
                shoulderRBonePlus.ToBone = armRBonePlus;
            }

            armRBonePlus.Name = armRBone.Name + ExName;//10 14.5.2 変更
            armRBonePlus.NameE = armRBone.NameE + ExName;

            if (cbShldrR.Checked)
            {
                armRBonePlus.Parent = shoulderRBonePlus;
            }
            armRBonePlus.ToBone = elbowRBonePlus;

            elbowRBonePlus.Name = elbowRBone.Name + ExName;
            elbowRBonePlus.NameE = elbowRBone.NameE + ExName;
            elbowRBonePlus.Parent = armRBonePlus;
            elbowRBonePlus.ToBone = handRBonePlus;

            handRBonePlus.Name = handRBone.Name + ExName;//10 14.5.2 変更
            handRBonePlus.NameE = handRBone.NameE + ExName;
            handRBonePlus.Parent = elbowRBonePlus;
            handRBonePlus.ToBone = null;
            handRBonePlus.ToOffset = new SDX.V3(0, 0.001f, 0);

            if (tbIKNameR.Text == "")
            {
                handRIKBone.Name = "右腕ＩＫ";
            }
            else
            {
                handRIKBone.Name = tbIKNameR.Text;
            }
            
            handRIKBone.NameE = "armIK_R";
            // As on the left, if nothing is selected in the combo box, the IK bone's parent
            // becomes null.
            handRIKBone.Parent = (IPXBone)uBodyRCBox.SelectedItem;
            handRIKBone.ToBone = null;
            handRIKBone.ToOffset = new SDX.V3(0, 1, 0);
            handRIKBone.IsIK = true;
            handRIKBone.IsTranslation = true;
            
            //IKLink
            handRIKBone.IK.LoopCount = Int32.Parse(loopR.Text);
            // Converts degrees to radians the same way as the left side; the default again gives
            // about 1.0.
            handRIKBone.IK.Angle = (float)Math.PI / 180 * float.Parse(tBoxAngleR.Text);
            handRIKBone.IK.Target = handRBonePlus;

            handRIKBone.IK.Links.Add(PEStaticBuilder.Pmx.IKLink(elbowRBonePlus));
            handRIKBone.IK.Links.Add(PEStaticBuilder.Pmx.IKLink(armRBonePlus));

            // 10 14.6.20 肩
            if (cbShldrR.Checked)
            {
                handRIKBone.IK.Links.Add(PEStaticBuilder.Pmx.IKLink(shoulderRBonePlus));    //armL.Text = "";と同時は無理
            }

            //ボーンの名前をシフトする
            if (this.chShiftName.Checked)
            {
                shiftName(ref shoulderRBone, ref armRBone, ref elbowRBone, ref handRBone, 
                          ref shoulderRBonePlus, ref armRBonePlus, ref elbowRBonePlus, ref handRBonePlus);
            }

            // 14.9.27 wristのparentにもIK boneを設定する
            if (this.cbParentOfWrist_R.Checked)
            { 
                this.handRBone.Parent = this.handRIKBone;            
            }

        }

        /*
        * 実行
        */
        private void run()
        {
            // The group boxes are enabled by the IK check boxes, so their state decides which
            // sides are built. Both setArm calls must run before setPMXNode, which inserts the
            // fields they fill.
            if (gbL.Enabled)
            {
                setArmL();
            }

            if (gbR.Enabled)
            {
                setArmR();
            }

            // If both sides are unchecked, nothing was built, so nothing is inserted into the
            // model.
            if (!gbL.Enabled && !gbR.Enabled)
            {
                //どっちもfalseで来てるのでシカトしていい
                return;
            }

            //バリデート
            if (mErrArray != 0) { return;  }

            //ボーンをぶち込
            setPMXNode();
        }

        /*
         *  書いたボーンを反映させる                   
         *  @see (p500)
         */
        private void setPMXNode()
        {
            // A new display frame is added to the model even when only one side is built. It lists
            // every added bone except the original bones.
            IPXNode node = PEStaticBuilder.Pmx.Node();
            IPXBoneNodeItem b;
            int insertIndex;
            node.Name = "腕ＩＫ";
            node.NameE = "ArmIK";
            mPmx.Node.Add(node);

            //左腕
            if (gbL.Enabled)
            {
                // 10 肩
                if (cbShldrL.Checked)
                {
                    // 肩を入れたリストの場所を検索する
                    mPmx.Bone.Insert(mPmx.Bone.IndexOf(shoulderLBone), shoulderLBonePlus);

                    // With shoulder IK, the shoulder clone takes the original shoulder's index,
                    // which pushes the original down by one.
                    b = PEStaticBuilder.Pmx.BoneNodeItem(shoulderLBonePlus);
                    node.Items.Add(b);
                    // The rest of the chain is then inserted right after the shoulder clone. For
                    // example, a shoulder at 10 gives: shoulder clone 10, arm clone 11, elbow
                    // clone 12, wrist clone 13, IK bone 14, and the original shoulder moves to 15.
                    insertIndex = mPmx.Bone.IndexOf(shoulderLBonePlus);
                }
                else
                {
                    // Without shoulder IK, the chain starts right after the original arm's parent
                    // bone.
                    insertIndex = mPmx.Bone.IndexOf(armLBone.Parent);
                }

                // Each insert looks up the index of the bone inserted just before it, because
                // every insert shifts the indices that follow.
                mPmx.Bone.Insert(insertIndex + 1, armLBonePlus);
                mPmx.Bone.Insert(mPmx.Bone.IndexOf(armLBonePlus) + 1, elbowLBonePlus);
                mPmx.Bone.Insert(mPmx.Bone.IndexOf(elbowLBonePlus) + 1, handLBonePlus);
                mPmx.Bone.Insert(mPmx.Bone.IndexOf(handLBonePlus) + 1, handLIKBone);

                // The frame entries are added in chain order, after the shoulder clone when it was
                // added above.
                b = PEStaticBuilder.Pmx.BoneNodeItem(armLBonePlus);
                node.Items.Add(b);
                b = PEStaticBuilder.Pmx.BoneNodeItem(elbowLBonePlus);
                node.Items.Add(b);
                b = PEStaticBuilder.Pmx.BoneNodeItem(handLBonePlus);
                node.Items.Add(b);
                b = PEStaticBuilder.Pmx.BoneNodeItem(handLIKBone);
                node.Items.Add(b);
            }

            //右腕
            if (!gbR.Enabled)
            {
                // The right side runs only when its group is enabled, and uses the same insert
                // order as the left side.
                return;
            }
            // 肩
            if (cbShldrR.Checked)
            {
                // 肩を入れたリストの場所を検索する
                mPmx.Bone.Insert(mPmx.Bone.IndexOf(shoulderRBone), shoulderRBonePlus);

                b = PEStaticBuilder.Pmx.BoneNodeItem(shoulderRBonePlus);
                node.Items.Add(b);
                insertIndex = mPmx.Bone.IndexOf(shoulderRBonePlus);
            }
            else
            {
                insertIndex = mPmx.Bone.IndexOf(armRBone.Parent);
            }

            mPmx.Bone.Insert(insertIndex + 1, armRBonePlus);
            mPmx.Bone.Insert(mPmx.Bone.IndexOf(armRBonePlus) + 1, elbowRBonePlus);
            mPmx.Bone.Insert(mPmx.Bone.IndexOf(elbowRBonePlus) + 1, handRBonePlus);
            mPmx.Bone.Insert(mPmx.Bone.IndexOf(handRBonePlus) + 1, handRIKBone);

            b = PEStaticBuilder.Pmx.BoneNodeItem(armRBonePlus);
            node.Items.Add(b);
            b = PEStaticBuilder.Pmx.BoneNodeItem(elbowRBonePlus);
            node.Items.Add(b);
            b = PEStaticBuilder.Pmx.BoneNodeItem(handRBonePlus);
            node.Items.Add(b);
            b = PEStaticBuilder.Pmx.BoneNodeItem(handRIKBone);
            node.Items.Add(b);
        }

        #region events
        //float=負数対策
        private void tBoxAngleL_Validating(object sender, CancelEventArgs e)
        {
            // Both angle boxes use this handler, as wired in InitializeComponent; the check itself
            // is done in StaticUtil.
            StaticUtil.tbFloat_Validating(sender, e);
        }

        //IKLinkクリアボタン（左右かぶり注意
        private void ikLLinkClrBtn_Click(object sender, EventArgs e)
        {
         
        }
        private void ikRLinkClrBtn_Click(object sender, EventArgs e)
        {
            
        }


        /*
         *   intの負数対策        
         * @see (p832)
         */
        private void loopL_Validating(object sender, CancelEventArgs e)
        {
            // The check of the loop count text is done in StaticUtil.
            StaticUtil.tbInt_Validating(sender, e);
        }

        private void loopR_Validating(object sender, CancelEventArgs e)
        {
            StaticUtil.tbInt_Validating(sender, e);
        }

        /// <summary>
        /// 実行ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void runBtn_Click(object sender, EventArgs e)
        {
            // Any exception from parsing or building is shown in a message box, and mErrArray
            // keeps its value. With 0, the Run button's DialogResult still closes the form.
            try
            {

                //左右実行確認
                if (cbLIK.Checked)
                {
                    // A slot counts as filled only by its text box, which initCheck or a slot
                    // button sets. The shoulder is checked only when shoulder IK is ticked.
                    if ((cbShldrL.Checked && "" == shoulderL.Text) || ("" == armL.Text || "" == elbowL.Text || "" == handL.Text))
                    {
                        mErrArray = 1;
                        MessageBox.Show(this.Owner, "An error exists in the left arm.", "Error");
                        return;
                    }
                }
                if (cbRIK.Checked)
                {
                    if ((cbShldrR.Checked && "" == shoulderR.Text) || ("" == armR.Text || "" == elbowR.Text || "" == handR.Text))
                    {
                        mErrArray = 1;
                        MessageBox.Show(this.Owner, "An error exists in the right arm.", "Error");
                        return;
                    }
                }


                //確認要求
                mErrArray = 0;
                //no.はY/Nウィンドウを挟んで同じアクションを再度要求　Y/Nウィンドウでキャンセル
                if (MessageBox.Show(this.Owner, "Really do it?", "Are you sure?",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.No)
                {
                    // Answering No sets -1, so IKXForm1_FormClosing blocks the close that the Run
                    // button's DialogResult would cause, and the dialog stays open.
                    mErrArray = -1;
                }
                else
                {
                    // Answering Yes keeps mErrArray at 0, so the form closes after the bones are
                    // added.
                    run();
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }

        //右IK有無
        private void cbRIK_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling the group stops its settings from being used, because run and setPMXNode
            // check gbR.Enabled.
            gbR.Enabled = cbRIK.Checked;
        }

        //左IK有無
        private void cbLIK_CheckStateChanged(object sender, EventArgs e)
        {
            // The left side works the same way through gbL.Enabled.
            gbL.Enabled = cbLIK.Checked;
        }

        //2014.4.1 確認ウィンドウ閉じた時にyes/no判定するので確認ウィンドウが閉じないように
        private void IKXForm1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 0 lets the close go ahead, while 1 or -1 cancels it. This keeps the dialog open
            // after a failed check or a No answer.
            if (mErrArray == 0) { return; }//ファイルクローズ
            e.Cancel = true;
        }

        //肩有無（左
        private void cbShldrL_CheckedChanged_1(object sender, EventArgs e)
        {
            // The shoulder button turns on only when a bone is selected in the list and shoulder
            // IK is ticked.
            shoulderL.Enabled = cbShldrL.Checked;
            if (cbShldrL.Checked && bones.SelectedIndex > -1)
            {
                shoulderLBtn.Enabled = true;
            }
            else
            {
                shoulderLBtn.Enabled = false;
            }
        }

        //肩有無（右
        private void cbShldrR_CheckedChanged_1(object sender, EventArgs e)
        {
            shoulderR.Enabled = cbShldrR.Checked;
            if (cbShldrR.Checked && bones.SelectedIndex > -1)
            {
                shoulderRBtn.Enabled = true;
            }
            else
            {
                shoulderRBtn.Enabled = false;
            }
        }
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Marks the link as visited, then opens its page in the default handler through
            // Process.Start.
            linkLabel1.LinkVisited = true;
            System.Diagnostics.Process.Start("http://www.plugin-author.example/ikmakerx.html");
        }

        private void chEXName_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void cbDescription_CheckedChanged(object sender, EventArgs e)
        {
            // Switches between the expanded height of 484 and sDefaultSize, flipping the arrow in
            // the check box text to match.
            CheckBox cb = (CheckBox)sender;
            if (cb.Checked)
            {
                this.Size = new Size(478, 484);
                cb.Text = "Description ↑(&D)";
            }
            else
            {
                this.Size = sDefaultSize;
                cb.Text = "Description ↓(&D)";
            }
        
        }

        #endregion





    }
}
