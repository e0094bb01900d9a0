/*
 * Edits the model's morph weights through a window with five tabs of sliders. Tab 0 holds one
 * slider per MorphList entry, and tabs 1 to 4 hold sliders only for morphs whose Panel value is 1
 * to 4. The lists m_ixList_C1 to m_ixList_C4 map each slider row on those tabs back to a MorphList
 * index. TransDraw.MorphRate is the one shared store: UpdateMorphValue copies slider values into
 * it and RefferSliderValue copies them back out, while m_initFlag mutes slider events during such
 * writes. SetParentView must run before any method that reads m_parentView, and
 * InitializeSliderCtrl rebuilds every slider when the morph set changes. Checked sliders move
 * together as a group, which can be saved to or loaded from a text file by morph name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using PmxLib;
using PmxEditor;
using System.IO;

namespace PmxViewForm
{
	/// <summary>　/// モーフ制御パネル
	///　/// </summary>
	class TransMorphSlider : Form
	{
		#region 各種定数
		/// <summary>
		/// グループファイルのヘッダー部
		/// </summary>
		private const string GroupFileHeader = "[MSGROUP]";// Group設定ファイルヘッダ
		#endregion

		/// <summary>
		/// Dispose
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Sliders are detached and removed before the base disposal, whether or not disposing
			// is true.
			ClearSlider();
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// InitializeComponent
		/// </summary>
		private void InitializeComponent()
		{
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Clear = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Undo = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Redo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CheckOn = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CheckOff = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_LoadGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SaveGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Check = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CheckSet_0 = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CheckSet_025 = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CheckSet_05 = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CheckSet_075 = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CheckSet_1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.pnlC0 = new PmxEditor.SlidePanel();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.pnlC1 = new PmxEditor.SlidePanel();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.pnlC2 = new PmxEditor.SlidePanel();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.pnlC3 = new PmxEditor.SlidePanel();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.pnlC4 = new PmxEditor.SlidePanel();
            this.menuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Edit});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(246, 26);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_Edit
            // 
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Clear,
            this.toolStripMenuItem1,
            this.MenuItem_Undo,
            this.MenuItem_Redo,
            this.toolStripMenuItem4,
            this.MenuItem_CheckOn,
            this.MenuItem_CheckOff,
            this.toolStripMenuItem3,
            this.MenuItem_LoadGroup,
            this.MenuItem_SaveGroup,
            this.toolStripMenuItem2,
            this.MenuItem_Check});
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.Size = new System.Drawing.Size(61, 22);
            this.MenuItem_Edit.Text = "编辑(&E)";
            // 
            // MenuItem_Clear
            // 
            this.MenuItem_Clear.Name = "MenuItem_Clear";
            this.MenuItem_Clear.Size = new System.Drawing.Size(307, 22);
            this.MenuItem_Clear.Text = "初始化(&I)";
            this.MenuItem_Clear.Click += new System.EventHandler(this.MenuItem_Clear_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(304, 6);
            // 
            // MenuItem_Undo
            // 
            this.MenuItem_Undo.Enabled = false;
            this.MenuItem_Undo.Name = "MenuItem_Undo";
            this.MenuItem_Undo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.MenuItem_Undo.Size = new System.Drawing.Size(307, 22);
            this.MenuItem_Undo.Text = "返回变形状态(&U)";
            this.MenuItem_Undo.Click += new System.EventHandler(this.MenuItem_Undo_Click);
            // 
            // MenuItem_Redo
            // 
            this.MenuItem_Redo.Enabled = false;
            this.MenuItem_Redo.Name = "MenuItem_Redo";
            this.MenuItem_Redo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.MenuItem_Redo.Size = new System.Drawing.Size(307, 22);
            this.MenuItem_Redo.Text = "前进变形状态(&R)";
            this.MenuItem_Redo.Click += new System.EventHandler(this.MenuItem_Redo_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(304, 6);
            // 
            // MenuItem_CheckOn
            // 
            this.MenuItem_CheckOn.Name = "MenuItem_CheckOn";
            this.MenuItem_CheckOn.Size = new System.Drawing.Size(307, 22);
            this.MenuItem_CheckOn.Text = "所有都group化(标记ON)(&G)";
            this.MenuItem_CheckOn.Click += new System.EventHandler(this.MenuItem_CheckOn_Click);
            // 
            // MenuItem_CheckOff
            // 
            this.MenuItem_CheckOff.Name = "MenuItem_CheckOff";
            this.MenuItem_CheckOff.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Q)));
            this.MenuItem_CheckOff.Size = new System.Drawing.Size(307, 22);
            this.MenuItem_CheckOff.Text = "解除group(标记OFF)(&R)";
            this.MenuItem_CheckOff.Click += new System.EventHandler(this.MenuItem_CheckOff_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(304, 6);
            // 
            // MenuItem_LoadGroup
            // 
            this.MenuItem_LoadGroup.Name = "MenuItem_LoadGroup";
            this.MenuItem_LoadGroup.Size = new System.Drawing.Size(307, 22);
            this.MenuItem_LoadGroup.Text = "载入group设定(&L)";
            this.MenuItem_LoadGroup.Click += new System.EventHandler(this.MenuItem_LoadGroup_Click);
            // 
            // MenuItem_SaveGroup
            // 
            this.MenuItem_SaveGroup.Name = "MenuItem_SaveGroup";
            this.MenuItem_SaveGroup.Size = new System.Drawing.Size(307, 22);
            this.MenuItem_SaveGroup.Text = "保存group设定(&S)";
            this.MenuItem_SaveGroup.Click += new System.EventHandler(this.MenuItem_SaveGroup_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(304, 6);
            // 
            // MenuItem_Check
            // 
            this.MenuItem_Check.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_CheckSet_0,
            this.MenuItem_CheckSet_025,
            this.MenuItem_CheckSet_05,
            this.MenuItem_CheckSet_075,
            this.MenuItem_CheckSet_1});
            this.MenuItem_Check.Name = "MenuItem_Check";
            this.MenuItem_Check.Size = new System.Drawing.Size(307, 22);
            this.MenuItem_Check.Text = "设定标记对象(&C)";
            // 
            // MenuItem_CheckSet_0
            // 
            this.MenuItem_CheckSet_0.Name = "MenuItem_CheckSet_0";
            this.MenuItem_CheckSet_0.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Left)));
            this.MenuItem_CheckSet_0.Size = new System.Drawing.Size(169, 22);
            this.MenuItem_CheckSet_0.Text = "0(&0)";
            this.MenuItem_CheckSet_0.Click += new System.EventHandler(this.MenuItem_CheckSet_0_Click);
            // 
            // MenuItem_CheckSet_025
            // 
            this.MenuItem_CheckSet_025.Name = "MenuItem_CheckSet_025";
            this.MenuItem_CheckSet_025.Size = new System.Drawing.Size(169, 22);
            this.MenuItem_CheckSet_025.Text = "0.25(&2)";
            this.MenuItem_CheckSet_025.Click += new System.EventHandler(this.MenuItem_CheckSet_025_Click);
            // 
            // MenuItem_CheckSet_05
            // 
            this.MenuItem_CheckSet_05.Name = "MenuItem_CheckSet_05";
            this.MenuItem_CheckSet_05.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Up)));
            this.MenuItem_CheckSet_05.Size = new System.Drawing.Size(169, 22);
            this.MenuItem_CheckSet_05.Text = "0.5(&5)";
            this.MenuItem_CheckSet_05.Click += new System.EventHandler(this.MenuItem_CheckSet_05_Click);
            // 
            // MenuItem_CheckSet_075
            // 
            this.MenuItem_CheckSet_075.Name = "MenuItem_CheckSet_075";
            this.MenuItem_CheckSet_075.Size = new System.Drawing.Size(169, 22);
            this.MenuItem_CheckSet_075.Text = "0.75(&7)";
            this.MenuItem_CheckSet_075.Click += new System.EventHandler(this.MenuItem_CheckSet_075_Click);
            // 
            // MenuItem_CheckSet_1
            // 
            this.MenuItem_CheckSet_1.Name = "MenuItem_CheckSet_1";
            this.MenuItem_CheckSet_1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Right)));
            this.MenuItem_CheckSet_1.Size = new System.Drawing.Size(169, 22);
            this.MenuItem_CheckSet_1.Text = "1(&1)";
            this.MenuItem_CheckSet_1.Click += new System.EventHandler(this.MenuItem_CheckSet_1_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 26);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(246, 308);
            this.tabControl1.TabIndex = 1;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.pnlC0);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(238, 282);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "全项目";
            // 
            // pnlC0
            // 
            this.pnlC0.AutoScroll = true;
            this.pnlC0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlC0.Location = new System.Drawing.Point(3, 3);
            this.pnlC0.Name = "pnlC0";
            this.pnlC0.Size = new System.Drawing.Size(232, 276);
            this.pnlC0.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.pnlC1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(238, 282);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "眉";
            // 
            // pnlC1
            // 
            this.pnlC1.AutoScroll = true;
            this.pnlC1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlC1.Location = new System.Drawing.Point(3, 3);
            this.pnlC1.Name = "pnlC1";
            this.pnlC1.Size = new System.Drawing.Size(232, 276);
            this.pnlC1.TabIndex = 1;
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage3.Controls.Add(this.pnlC2);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(238, 282);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "目";
            // 
            // pnlC2
            // 
            this.pnlC2.AutoScroll = true;
            this.pnlC2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlC2.Location = new System.Drawing.Point(3, 3);
            this.pnlC2.Name = "pnlC2";
            this.pnlC2.Size = new System.Drawing.Size(232, 276);
            this.pnlC2.TabIndex = 2;
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage4.Controls.Add(this.pnlC3);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(238, 282);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "唇";
            // 
            // pnlC3
            // 
            this.pnlC3.AutoScroll = true;
            this.pnlC3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlC3.Location = new System.Drawing.Point(3, 3);
            this.pnlC3.Name = "pnlC3";
            this.pnlC3.Size = new System.Drawing.Size(232, 276);
            this.pnlC3.TabIndex = 2;
            // 
            // tabPage5
            // 
            this.tabPage5.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage5.Controls.Add(this.pnlC4);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(238, 282);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "其他";
            // 
            // pnlC4
            // 
            this.pnlC4.AutoScroll = true;
            this.pnlC4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlC4.Location = new System.Drawing.Point(3, 3);
            this.pnlC4.Name = "pnlC4";
            this.pnlC4.Size = new System.Drawing.Size(232, 276);
            this.pnlC4.TabIndex = 2;
            // 
            // TransMorphSlider
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(246, 334);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(262, 372);
            this.Name = "TransMorphSlider";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "MorphSlider";
            this.Activated += new System.EventHandler(this.TransMorphSlider_Activated);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
			ldr.Instance.load_resources(this);
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TransMorphSlider()
		{
			InitializeComponent();
			// Closing by the user is turned into hiding, so this same instance can be shown again
			// later.
			this.FormClosing += Event_FormClosing;

			// The four lists must exist before Clear or InitializeSliderCtrl runs. Tab 0 needs no
			// list because its slider i always stands for MorphList index i.
			m_ixList_C1 = new System.Collections.Generic.List<int>();
			m_ixList_C2 = new System.Collections.Generic.List<int>();
			m_ixList_C3 = new System.Collections.Generic.List<int>();
			m_ixList_C4 = new System.Collections.Generic.List<int>();
			// Drag＆Drop
			this.AllowDrop = true;
			this.DragEnter += Event_DragEnter;
			this.DragDrop += Event_DragDrop;
		}

		#region Event

		/// <summary>
		/// 画面が閉じられる時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only a close started by the user is cancelled; closes for other reasons, such as the
			// owner closing, still go through.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				// ウインドウを消さずに閉じられると困る。
				e.Cancel = true;
				this.Visible = false;
			}
		}
		#endregion

		/// <summary>
		/// 親ビュー登録
		/// </summary>
		/// <param name="parentView">親</param>
		public void SetParentView(TransformView parentView)
		{
			// Making the parent the Owner keeps this window above it and closes it along with the
			// owner.
			this.Owner = parentView;// TransformViewから制御される
			m_parentView = parentView;
			// The Undo and Redo items start disabled in InitializeComponent; these handlers enable
			// each one only while its count is non-zero.
			m_parentView.TransDraw.TransUndoManager.UndoCountChanged += (sender, e) =>
			{
				try
				{
					this.MenuItem_Undo.Enabled = ((m_parentView.TransDraw.TransUndoManager.UndoCount != 0) ? true : false);
				}
				catch (Exception) { }
			};
			m_parentView.TransDraw.TransUndoManager.RedoCountChanged += (sender, e) =>
			{
				try
				{
					this.MenuItem_Redo.Enabled = ((m_parentView.TransDraw.TransUndoManager.RedoCount != 0) ? true : false);
				}
				catch (Exception) { }
			};
		}

		/// <summary>
		/// メニュー「元に戻す」
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_Undo_Click(object sender, EventArgs e)
		{
			try
			{
				m_parentView.TransDraw.TransUndoManager.Undo();
				// Undo rewrites MorphRate, but only the visible tab is refreshed here; the other
				// tabs pick up the change when they are selected.
				RefferSliderValue(this.tabControl1.SelectedIndex);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// メニュー「やり直し」
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_Redo_Click(object sender, EventArgs e)
		{
			try
			{
				m_parentView.TransDraw.TransUndoManager.Redo();
				RefferSliderValue(this.tabControl1.SelectedIndex);
			}
			catch (Exception) { }
		}
		
		/// <summary>
		/// Pmxが変るとき呼び出される。Cleardataをクエリして消去。
		/// </summary>
		public void Clear()
		{
			// Removes the sliders and empties the index lists; MorphRate itself is left unchanged.
			ClearSlider();
			m_ixList_C1.Clear();
			m_ixList_C2.Clear();
			m_ixList_C3.Clear();
			m_ixList_C4.Clear();
		}

		/// <summary>
		/// 生成時初期化
		/// </summary>
		public void InitializeSliderCtrl()
		{
			// The rebuild always starts from empty panels, so when Pmx is null all five tabs stay
			// blank.
			ClearSlider();
			PmxS pmd = m_parentView.TransDraw.Pmx;
			if (pmd == null)
			{
				return;
			}

			// Sliders are added in MorphList order, so control i on pnlC0 is morph i. Both
			// RefferSliderValue and UpdateMorphValue rely on this.
			int pw = pnlC0.Width;
			int count = pmd.MorphList.Count;
			pnlC0.SuspendLayout();
			for (int i = 0; i < count; i++)
			{
				pnlC0.Controls.Add(CreateSliderCtrl(pmd.MorphList[i], i, pw));
			}
			pnlC0.ResumeLayout(false);
			pnlC0.PerformLayout();

			// Panel毎
			m_ixList_C1.Clear();
			m_ixList_C2.Clear();
			m_ixList_C3.Clear();
			m_ixList_C4.Clear();
			// Each enumerated element's Index picks a list from that morph's Panel value. Panel
			// values other than 1 to 4 add no entry, so those morphs appear only on tab 0.
			foreach (CEnum.NodeItem n in CEnum.EnumMorphNodeElement(pmd))
			{
				int ix = n.Element.Index;
				if (CP.InRange(pmd.MorphList, ix))
				{
					switch (pmd.MorphList[ix].Panel)
					{
						case 1: m_ixList_C1.Add(ix); break;
						case 2: m_ixList_C2.Add(ix); break;
						case 3: m_ixList_C3.Add(ix); break;
						case 4: m_ixList_C4.Add(ix); break;
					}
				}
			}

			// On tabs 1 to 4, slider i sits on row i but stands for MorphList[list[i]]. For
			// example, if m_ixList_C1 is [3, 7], the second slider is placed at y = 20 and drives
			// morph 7.
			int tw = pnlC1.Width;
			pnlC1.SuspendLayout();
			for (int i = 0; i < m_ixList_C1.Count; i++)
			{
				pnlC1.Controls.Add(CreateSliderCtrl(pmd.MorphList[m_ixList_C1[i]], i, tw));
			}
			pnlC1.ResumeLayout(false);
			pnlC1.PerformLayout();

			int cw = pnlC2.Width;
			pnlC2.SuspendLayout();
			for (int i = 0; i < m_ixList_C2.Count; i++)
			{
				pnlC2.Controls.Add(CreateSliderCtrl(pmd.MorphList[m_ixList_C2[i]], i, cw));
			}
			pnlC2.ResumeLayout(false);
			pnlC2.PerformLayout();

			int lw = pnlC3.Width;
			pnlC3.SuspendLayout();
			for (int i = 0; i < m_ixList_C3.Count; i++)
			{
				pnlC3.Controls.Add(CreateSliderCtrl(pmd.MorphList[m_ixList_C3[i]], i, lw));
			}
			pnlC3.ResumeLayout(false);
			pnlC3.PerformLayout();

			int ow = pnlC4.Width;
			pnlC4.SuspendLayout();
			for (int i = 0; i < m_ixList_C4.Count; i++)
			{
				pnlC4.Controls.Add(CreateSliderCtrl(pmd.MorphList[m_ixList_C4[i]], i, ow));
			}
			pnlC4.ResumeLayout(false);
			pnlC4.PerformLayout();
		}

		/// <summary>
		/// モーフをデータ更新に合わせて追加、削除時に呼ばれる
		/// </summary>
		public void UpdateSliderCtrl()
		{
			InitializeSliderCtrl();
			// Passing -1 pushes MorphRate into the new sliders on all five tabs, so they show the
			// current weights.
			RefferSliderValue(-1);
		}

		#region 削除

		/// <summary>
		/// 削除。イベントの削除が目的
		/// </summary>
		private void ClearSlider()
		{
			// Handlers are detached before Controls.Clear, so a removed slider no longer calls
			// back into this form.
			int c;
			c = pnlC0.Controls.Count;
			for (int i = 0; i < c; i++)
			{
				var v = pnlC0.Controls[i] as PSliderCtrl;
				v.ValueChanged -= Event_ValueChanged;
			}
			pnlC0.Controls.Clear();
			c = pnlC1.Controls.Count;
			for (int i = 0; i < c; i++)
			{
				var v = pnlC1.Controls[i] as PSliderCtrl;
				v.ValueChanged -= Event_ValueChanged;
			}
			pnlC1.Controls.Clear();
			c = pnlC2.Controls.Count;
			for (int i = 0; i < c; i++)
			{
				var v = pnlC2.Controls[i] as PSliderCtrl;
				v.ValueChanged -= Event_ValueChanged;
			}
			pnlC2.Controls.Clear();
			c = pnlC3.Controls.Count;
			for (int i = 0; i < c; i++)
			{
				var v = pnlC3.Controls[i] as PSliderCtrl;
				v.ValueChanged -= Event_ValueChanged;
			}
			pnlC3.Controls.Clear();
			c = pnlC4.Controls.Count;
			for (int i = 0; i < c; i++)
			{
				var v = pnlC4.Controls[i] as PSliderCtrl;
				v.ValueChanged -= Event_ValueChanged;
			}
			pnlC4.Controls.Clear();
		}
		#endregion

		#region オーバーライド作成

		/// <summary>
		/// コントロールを生成する。
		/// </summary>
		/// <param name="skin"></param>
		/// <param name="index"></param>
		/// <param name="width"></param>
		/// <returns></returns>
		private PSliderCtrl CreateSliderCtrl(PmxMorph skin, int index, int width)
		{
			// Rows are 20 pixels tall and stacked by index, so index 5 lands at y = 100. The
			// anchors let the slider stretch with the panel, and the group checkbox starts
			// unchecked.
			PSliderCtrl s = new PSliderCtrl();
			s.Location = new System.Drawing.Point(0, 20 * index);
			s.Name = "pSlider" + index.ToString();
			s.Size = new System.Drawing.Size(width, 20);
			s.NameWidth = 100;
			s.NameLabel.Text = skin.Name;
			s.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			s.CheckOnEnable = false;
			s.EnableCheck.Checked = false;
			s.ValueChanged += Event_ValueChanged;
			s.ValueUpdated += Event_ValueUpdated;
			return s;
		}
		#endregion

		#region 処理本体

		/// <summary>
		/// カレント
		/// </summary>
		/// <returns></returns>
		private Panel GetCurPanel()
		{
			// Returns null for any index outside 0 to 4, such as -1 when no tab is selected;
			// callers check for this.
			Panel p = null;
			int n = tabControl1.SelectedIndex;
			switch (n)
			{
				case 0: p = pnlC0; break;
				case 1: p = pnlC1; break;
				case 2: p = pnlC2; break;
				case 3: p = pnlC3; break;
				case 4: p = pnlC4; break;
			}
			return p;
		}

		/// <summary>
		/// ValueにHit中のものに対して代入
		/// </summary>
		/// <param name="v">代入する値</param>
		/// <returns>代入した個数</returns>
		private int SetValueToChecked(float v)
		{
			// Writes v only into the checked sliders of the current tab. m_initFlag makes the
			// ValueChanged events raised by these writes return early instead of recursing, and
			// the finally block clears the flag even when a write throws. The returned count lets
			// callers skip their work when nothing is checked.
			int cnt = 0;
			Panel pnl = GetCurPanel();
			if (pnl == null)
			{
				return cnt;
			}
			try
			{
				m_initFlag = true;
				int end = pnl.Controls.Count;
				for (int i = 0; i < end; i++)
				{
					var control = pnl.Controls[i] as PSliderCtrl;
					if (control.EnableCheck.Checked)
					{
						control.SetValue(v);
						cnt++;
					}
				}
			}
			finally
			{
				m_initFlag = false;
			}
			return cnt;
		}

		/// <summary>
		/// 値変更時処理
		/// </summary>
		private void Event_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				// Events raised while this form sets slider values itself are ignored, which stops
				// feedback loops.
				if (m_initFlag)
				{
					return;
				}
				var control = sender as PSliderCtrl;
				// Moving a checked slider copies its value to every checked slider on the same
				// tab. For example, dragging one to 0.6 sets all checked sliders to 0.6, and
				// unchecked ones keep their values.
				if (control.EnableCheck.Checked)
				{
					float v = (float)control.GetValue();
					SetValueToChecked(v);
				}
				// データへ反映とTransViewの描画
				UpdateMorphValue(tabControl1.SelectedIndex);
				// The redraw runs after MorphRate is written so it uses the new weights. A morph's
				// slider on the other tab showing it is not touched here; it catches up through
				// RefferSliderValue when that tab is selected.
				m_parentView.TransDraw.UpdateTransform();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 更新
		/// </summary>
		private void Event_ValueUpdated(object sender, EventArgs e)
		{
			try
			{
				if (m_initFlag)
				{
					return;
				}
				// Undo steps are recorded only from ValueUpdated, not from every ValueChanged, and
				// values the form sets itself record nothing.
				m_parentView.TransDraw.TransUndoManager.SetUndo_ChangedMorphs();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// データの値をスライダに反映。TransMainのデータはそのままのため
		/// </summary>
		private void RefferSliderValue(int tab = -1)
		{
			try
			{
				// With the flag set, the SetValue calls below cannot trigger Event_ValueChanged
				// and write back into MorphRate.
				m_initFlag = true;
				int records = 0;
				float[] data = m_parentView.TransDraw.MorphRate;
				// tab selects a tab: -1 refreshes all five panels, 0 to 4 only that tab. Each "tab
				// <= k" block runs for -1 or k, and each "tab == k" return stops after tab k.
				if (tab <= 0)
				{
					// Min keeps the loop inside both sizes; for example, 40 rates and 38 sliders
					// refresh 38 rows.
					records = System.Math.Min(data.Length, pnlC0.Controls.Count);
					for (int i = 0; i < records; i++)
					{
						var control = pnlC0.Controls[i] as PSliderCtrl;
						var t = (float)control.GetValue();
						// Only sliders whose value differs are written.
						if (t != data[i])
						{
							control.SetValue(data[i]);
						}
					}
				}
				if (tab == 0)
				{
					return;
				}
				// Each row i reads data[list[i]]. The loop assumes the list length equals the
				// panel's control count, which holds because InitializeSliderCtrl builds both
				// together.
				Action<List<int>, Panel> f = (list, pnl) =>
				{
					for (int i = 0; i < list.Count; i++)
					{
						var control = pnl.Controls[i] as PSliderCtrl;
						var t = (float)control.GetValue();
						int ix = list[i];
						if (t != data[ix])
						{
							control.SetValue(data[ix]);
						}
					}
				};
				if (tab <= 1)
				{
					f(m_ixList_C1, pnlC1);
				}
				if (tab == 1)
				{
					return;
				}
				if (tab <= 2)
				{
					f(m_ixList_C2, pnlC2);
				}
				if (tab == 2)
				{
					return;
				}
				if (tab <= 3)
				{
					f(m_ixList_C3, pnlC3);
				}
				if (tab == 3)
				{
					return;
				}
				if (tab <= 4)
				{
					f(m_ixList_C4, pnlC4);
				}
			}
			finally
			{
				// The early returns inside try still pass through here, so the flag is always
				// reset.
				m_initFlag = false;
			}
		}

		/// <summary>
		/// データへ反映
		/// </summary>
		private void UpdateMorphValue(int tab = -1)
		{
			// Mirror of RefferSliderValue in the opposite direction: slider values are copied into
			// MorphRate with the same tab convention, where -1 means all tabs.
			int records = 0;
			// This is the same array TransDraw holds, so the writes below change its state
			// directly. No flag is needed because no slider value changes.
			float[] data = m_parentView.TransDraw.MorphRate;
			if (tab <= 0)
			{
				records = System.Math.Min(data.Length, pnlC0.Controls.Count);
				for (int i = 0; i < records; i++)
				{
					var control = pnlC0.Controls[i] as PSliderCtrl;
					var t = (float)control.GetValue();
					if (t != data[i])
					{
						data[i] = t;
					}
				}
			}
			if (tab == 0)
			{
				return;
			}
			// Row i of the panel is written into data[list[i]], the same mapping RefferSliderValue
			// reads from.
			Action<List<int>, Panel> f = (list, pnl) =>
			{
				for (int i = 0; i < list.Count; i++)
				{
					var control = pnl.Controls[i] as PSliderCtrl;
					var t = (float)control.GetValue();
					int ix = list[i];
					if (t != data[ix])
					{
						data[ix] = t;
					}
				}
			};
			if (tab <= 1)
			{
				f(m_ixList_C1, pnlC1);
			}
			if (tab == 1)
			{
				return;
			}
			if (tab <= 2)
			{
				f(m_ixList_C2, pnlC2);
			}
			if (tab == 2)
			{
				return;
			}
			if (tab <= 3)
			{
				f(m_ixList_C3, pnlC3);
			}
			if (tab == 3)
			{
				return;
			}
			if (tab <= 4)
			{
				f(m_ixList_C4, pnlC4);
			}
		}
		#endregion

		#region Event

		/// <summary>
		/// アクティブになった時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TransMorphSlider_Activated(object sender, EventArgs e)
		{
			try
			{
				// Refreshes on activation so that any change to MorphRate made while the window
				// was inactive shows on the current tab.
				RefferSliderValue(tabControl1.SelectedIndex);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Tabページが切り替わったら
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Hidden tabs are not refreshed during edits, so switching tabs pulls current
				// values into the tab now shown.
				RefferSliderValue(tabControl1.SelectedIndex);

			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// メニュー「設定クリア」
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_Clear_Click(object sender, EventArgs e)
		{
			try
			{
				float[] data = m_parentView.TransDraw.MorphRate;
				int n = data.Length;
				for (int i = 0; i < n; i++)
				{
					// All weights are zeroed first; then an undo step is recorded, the sliders
					// refreshed and the view redrawn, in that order.
					data[i] = 0.0f;
				}
				m_parentView.TransDraw.TransUndoManager.SetUndo_ChangedMorphs();
				RefferSliderValue(tabControl1.SelectedIndex);
				m_parentView.TransDraw.UpdateTransform();
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region Checked操作
		/// <summary>
		/// カレントパネルのチェック状態を一括設定
		/// </summary>
		/// <param name="flag"></param>
		private void GroupChecked(bool flag)
		{
			// Only the checkboxes on the current tab change; slider values and MorphRate stay as
			// they are.
			Panel pnl = GetCurPanel();
			if (pnl == null)
			{
				return;
			}
			int end = pnl.Controls.Count;
			for (int i = 0; i < end; i++)
			{
				var control = pnl.Controls[i] as PSliderCtrl;
				control.EnableCheck.Checked = flag;
			}
		}

		/// <summary>
		/// メニュー「全てグループ化」
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_CheckOn_Click(object sender, EventArgs e)
		{
			try
			{
				GroupChecked(true);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// メニュー「選択クリア」
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_CheckOff_Click(object sender, EventArgs e)
		{
			try
			{
				GroupChecked(false);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 選択中のスライダに値を代入
		/// </summary>
		/// <param name="val"></param>
		private void CheckedSet_Value(float val)
		{
			// When nothing on the current tab is checked, nothing is written, redrawn or recorded.
			// Because SetValueToChecked mutes the events, this method must copy the values into
			// MorphRate and redraw by itself.
			if (SetValueToChecked(val) > 0)
			{
				UpdateMorphValue(tabControl1.SelectedIndex);
				m_parentView.TransDraw.UpdateTransform();
				m_parentView.TransDraw.TransUndoManager.SetUndo_ChangedMorphs();
			}
		}

		/// <summary>
		/// メニュー「Checked 0.0」
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_CheckSet_0_Click(object sender, EventArgs e)
		{
			try
			{
				// The five preset handlers differ only in the constant they pass. Only 0, 0.5 and
				// 1 have shortcuts: Ctrl with Left, Up or Right.
				CheckedSet_Value(0.0f);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// メニュー「Checked 0.25」
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_CheckSet_025_Click(object sender, EventArgs e)
		{
			try
			{
				CheckedSet_Value(0.25f);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// メニュー「Checked 0.5」
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_CheckSet_05_Click(object sender, EventArgs e)
		{
			try
			{
				CheckedSet_Value(0.5f);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// メニュー「Checked 0.75」
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_CheckSet_075_Click(object sender, EventArgs e)
		{
			try
			{
				CheckedSet_Value(0.75f);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// メニュー「Checked 1.0」
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_CheckSet_1_Click(object sender, EventArgs e)
		{
			try
			{
				CheckedSet_Value(1.0f);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// メニュー「Group設定読み込み」
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_LoadGroup_Click(object sender, EventArgs e)
		{
			try
			{
				using (OpenFileDialog ofd = new OpenFileDialog())
				{
					ofd.Filter = "txt文件 (*.txt)|*.txt|所有文件 (*.*)|*.*";
					ofd.AddExtension = true;
					if (ofd.ShowDialog(this) == DialogResult.OK)
					{
						// A file without the header gets its own warning here. LoadGroup reads the
						// file again and checks the header a second time.
						if (!IsGroupFile(ofd.FileName))
						{
							MessageBox.Show("没有group设定文件.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}
						if (!LoadGroup(ofd.FileName))
						{
							MessageBox.Show("载入失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// メニュー「Group設定保存」
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_SaveGroup_Click(object sender, EventArgs e)
		{
			try
			{
				using (SaveFileDialog sfd = new SaveFileDialog())
				{
					sfd.Filter = "txt文件 (*.txt)|*.txt|所有文件 (*.*)|*.*";
					sfd.AddExtension = true;
					if (sfd.ShowDialog(this) == DialogResult.OK)
					{
						SaveGroup(sfd.FileName);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Group一括保存
		/// </summary>
		/// <param name="path"></param>
		private void SaveGroup(string path)
		{
			// Joins the labels of the checked sliders with commas, skipping null or empty names.
			Func<Panel, string> Get = (pl) =>
			{
				List<string> nameList = new List<string>();
				for (int i = 0; i < pl.Controls.Count; i++)
				{
					var control = pl.Controls[i] as PSliderCtrl;
					if (control.EnableCheck.Checked)
					{
						string name = control.NameLabel.Text;
						if (!string.IsNullOrEmpty(name))
						{
							nameList.Add(name);
						}
					}
				}
				return string.Join(",", nameList.ToArray());
			};
			// The file has a header line followed by one line per tab in tab order. For example, A
			// and B checked on tab 0 and nothing elsewhere gives the header, "A,B", then four
			// empty lines. WriteAllLines replaces any existing file.
			string[] lines = new string[6];
			lines[0] = GroupFileHeader;
			lines[1] = Get(pnlC0);
			lines[2] = Get(pnlC1);
			lines[3] = Get(pnlC2);
			lines[4] = Get(pnlC3);
			lines[5] = Get(pnlC4);
			File.WriteAllLines(path, lines);
		}

		/// <summary>
		/// Group設定ファイルか
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		private bool IsGroupFile(string path)
		{
			// Returns true only when the first line equals the header exactly, so leading or
			// trailing spaces fail the check. Read errors reach the caller's catch.
			string[] lines = File.ReadAllLines(path);
			if (lines == null || lines.Length == 0)
			{
				return false;
			}
			if (lines[0] != GroupFileHeader)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Group一括読取
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		private bool LoadGroup(string path)
		{
			string[] lines = File.ReadAllLines(path);
			if (lines == null || lines.Length == 0)
			{
				return false;
			}
			if (lines[0] != GroupFileHeader)
			{
				return false;
			}
			// Builds a lookup of names, keeping the first occurrence of any duplicate. Only key
			// presence is used later. An empty line yields an empty table, which clears every
			// checkbox on that tab.
			Func<string, Dictionary<string, int>> cs = (line) =>
			{
				Dictionary<string, int> hashtable = new Dictionary<string, int>();
				if (!string.IsNullOrEmpty(line))
				{
					string[] names = line.Split(',');
					int ix = 0;
					for (int i = 0; i < names.Length; i++)
					{
						if (!hashtable.ContainsKey(names[i]))
						{
							hashtable.Add(names[i], ix);
						}
						ix++;
					}
				}
				return hashtable;
			};
			// Unchecks every slider first, then checks those whose label exactly matches a name in
			// the table. Because matching is by name, a file applies to any model with the same
			// morph names; unknown names are ignored.
			Action<Panel, Dictionary<string, int>> AddCheck = ((pl, table) =>
			{
				for (int i = 0; i < pl.Controls.Count; i++)
				{
					var control = pl.Controls[i] as PSliderCtrl;
					control.EnableCheck.Checked = false;
					string name = control.NameLabel.Text;
					if (table.ContainsKey(name))
					{
						control.EnableCheck.Checked = true;
					}
				}
			});
			string data = "";
			Dictionary<string, int> checkTable = null;
			// A missing line counts as empty and clears that tab. For example, a file with only
			// the header and one line leaves tabs 1 to 4 unchecked.
			if (lines.Length > 1)
			{
				data = lines[1];
			}
			else
			{
				data = "";
			}
			checkTable = cs(data);
			AddCheck(pnlC0, checkTable);
			if (lines.Length > 2)
			{
				data = lines[2];
			}
			else
			{
				data = "";
			}
			checkTable = cs(data);
			AddCheck(pnlC1, checkTable);
			if (lines.Length > 3)
			{
				data = lines[3];
			}
			else
			{
				data = "";
			}
			checkTable = cs(data);
			AddCheck(pnlC2, checkTable);
			if (lines.Length > 4)
			{
				data = lines[4];
			}
			else
			{
				data = "";
			}
			checkTable = cs(data);
			AddCheck(pnlC3, checkTable);
			if (lines.Length > 5)
			{
				data = lines[5];
			}
			else
			{
				data = "";
			}
			checkTable = cs(data);
			AddCheck(pnlC4, checkTable);
			// Once the header passes, this always returns true. Loading changes only checkboxes,
			// never MorphRate or the undo history.
			return true;
		}

		#endregion

		#region Drag＆Drop

		/// <summary>
		/// Drag Enter
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_DragEnter(object sender, DragEventArgs e)
		{
			// Offers Copy only for file drops; any other data gets None, so no drop is accepted.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Drop
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
				// Only the first dropped file is used. The extension is lowercased, so ".TXT" is
				// accepted. A .txt file without the header is ignored silently, unlike the menu
				// path, which warns.
				string[] names = (string[])e.Data.GetData(DataFormats.FileDrop, false);
				string path = names[0];

				string ext = Path.GetExtension(path);
				if (ext.ToLower() == ".txt")
				{
					if (!IsGroupFile(path))
					{
						return;
					}
					if (!LoadGroup(path))
					{
						MessageBox.Show("载入失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}
			catch (Exception)
			{
			}
		}
		#endregion

		#region フィールド
		private IContainer components;

		private MenuStrip menuStrip1;

		private ToolStripMenuItem MenuItem_Edit;

		private TabControl tabControl1;

		private TabPage tabPage1;

		private TabPage tabPage2;

		private TabPage tabPage3;

		private TabPage tabPage4;

		private TabPage tabPage5;

		private SlidePanel pnlC0;

		private SlidePanel pnlC1;

		private SlidePanel pnlC2;

		private SlidePanel pnlC3;

		private SlidePanel pnlC4;

		private ToolStripMenuItem MenuItem_Clear;

		private ToolStripSeparator toolStripMenuItem1;

		private ToolStripMenuItem MenuItem_CheckOff;

		private ToolStripMenuItem MenuItem_CheckOn;

		private ToolStripSeparator toolStripMenuItem2;

		private ToolStripMenuItem MenuItem_Check;

		private ToolStripMenuItem MenuItem_CheckSet_0;

		private ToolStripMenuItem MenuItem_CheckSet_025;

		private ToolStripMenuItem MenuItem_CheckSet_05;

		private ToolStripMenuItem MenuItem_CheckSet_075;

		private ToolStripMenuItem MenuItem_CheckSet_1;

		private ToolStripSeparator toolStripMenuItem3;

		private ToolStripMenuItem MenuItem_LoadGroup;

		private ToolStripMenuItem MenuItem_SaveGroup;

		private ToolStripMenuItem MenuItem_Undo;

		private ToolStripMenuItem MenuItem_Redo;

		private ToolStripSeparator toolStripMenuItem4;

		/// <summary>
		/// Set only by SetParentView and null before that call; the handlers reach it inside try
		/// blocks.
		/// </summary>
		private TransformView m_parentView;

		/// <summary>
		/// Row i of pnlC1 drives MorphRate[m_ixList_C1[i]]. The other three lists do the same for
		/// pnlC2 to pnlC4, and InitializeSliderCtrl rebuilds all four.
		/// </summary>
		private System.Collections.Generic.List<int> m_ixList_C1;

		private System.Collections.Generic.List<int> m_ixList_C2;

		private System.Collections.Generic.List<int> m_ixList_C3;

		private System.Collections.Generic.List<int> m_ixList_C4;

		/// <summary>
		/// True while this form writes slider values itself; the value-change handlers return early
		/// while it is set.
		/// </summary>
		private bool m_initFlag;
		#endregion
	}
}
