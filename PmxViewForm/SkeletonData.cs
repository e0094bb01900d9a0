using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// 骨格(アンカー)ファイルから読み込んだ内容
    /// </summary>
    class SkeletonData
    {
        /// <summary>
        /// 読み込んだファイル
        /// </summary>
        public string Path { get; set; }
        /// <summary>
        /// ファイルのアンカー
        /// </summary>
        public List<Anchor> AnchorList { get; private set; }

        public SkeletonData()
        {
            // An empty path means the data came from no file.
            Path = "";
            AnchorList = new List<Anchor>();
        }
    }

    /// <summary>
    /// 骨格(アンカー)ファイルの読み込み方
    /// </summary>
    class SkeletonLoadParameter
    {
        /// <summary>
        /// 読み込みを取りやめた
        /// </summary>
        public bool Cancel { get; set; }
        /// <summary>
        /// 既存のアンカーを消してから読み込む（falseなら追加）
        /// </summary>
        public bool Replace { get; set; }
        /// <summary>
        /// 読み込むアンカー（SkeletonData.AnchorListの番号）
        /// </summary>
        public int[] Indices { get; set; }

        public SkeletonLoadParameter()
        {
            Cancel = false;
            // By default the existing anchors are replaced, and no anchor is selected.
            Replace = true;
            Indices = new int[0];
        }
    }
}

namespace PmxViewForm
{
    using PmxEditor;

    /// <summary>
    /// 骨格(アンカー)ファイルから読み込むアンカーの選択
    /// </summary>
    internal class SkeletonLoadSelectView : Form
    {
        private SkeletonData m_data;
        private CheckedListBox clAnchor;
        private RadioButton rdReplace;
        private RadioButton rdAdd;

        public SkeletonLoadSelectView(PmxS pmx, SkeletonData data)
        {
            m_data = data;
            Text = "读入锚点";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 300);

            clAnchor = new CheckedListBox() { Location = new Point(8, 8), Size = new Size(244, 200), CheckOnClick = true, IntegralHeight = false };
            for (int i = 0; i < data.AnchorList.Count; i++)
            {
                var ac = data.AnchorList[i];
                // An anchor whose bone index is outside the model's bone list shows "-".
                string bone = (ac.Bone >= 0 && ac.Bone < pmx.BoneList.Count) ? pmx.BoneList[ac.Bone].Name : "-";
                // Items follow AnchorList order and start checked, so every anchor is loaded
                // unless unchecked.
                clAnchor.Items.Add(string.Format("{0} : {1} [{2}]", i, ac.Name, bone), true);
            }
            // Replace starts selected, matching the SkeletonLoadParameter default.
            rdReplace = new RadioButton() { Text = "替换", Location = new Point(8, 214), AutoSize = true, Checked = true };
            rdAdd = new RadioButton() { Text = "追加", Location = new Point(80, 214), AutoSize = true };
            var btnAll = new Button() { Text = "全选", Location = new Point(8, 240), Size = new Size(60, 23) };
            btnAll.Click += (sender, e) => { for (int i = 0; i < clAnchor.Items.Count; i++) clAnchor.SetItemChecked(i, true); };
            // The DialogResult on each button closes the dialog with that result.
            var btnOK = new Button() { Text = "OK", Location = new Point(112, 268), Size = new Size(66, 23), DialogResult = DialogResult.OK };
            var btnCancel = new Button() { Text = "取消", Location = new Point(186, 268), Size = new Size(66, 23), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { clAnchor, rdReplace, rdAdd, btnAll, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// 選択内容
        /// </summary>
        public SkeletonLoadParameter GetLoadParameter()
        {
            var p = new SkeletonLoadParameter();
            p.Replace = rdReplace.Checked;
            var list = new List<int>();
            // CheckedIndices are list positions, which equal AnchorList indices. Cancel stays
            // false here.
            foreach (int i in clAnchor.CheckedIndices) list.Add(i);
            p.Indices = list.ToArray();
            return p;
        }
    }
}
