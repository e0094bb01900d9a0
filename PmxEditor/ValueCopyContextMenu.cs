/*
 * Builds one right-click menu with copy, two paste variants and paste-from-clipboard, plus a table
 * tying a control to the TextBox array it reads or writes. RegisterContextMenu attaches the menu
 * to a control and AddCtrlTable registers its TextBoxes; a control needs both before an item does
 * anything. Each click handler asks the menu which control opened it, looks that control up and
 * hands its TextBoxes to PmxValueCopy.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using PmxLib;

namespace PmxEditor
{
	/// <summary>
	/// <para>TextBoxからコピーや貼り付けを行うコンテキストメニューの定義。</para>
	/// </summary>
	class ValueCopyContextMenu
	{
		/// <summary>
		/// Public so callers can assign the menu directly as well as through RegisterContextMenu.
		/// </summary>
		public ContextMenuStrip CMenu_ValueCopy = null;

		ToolStripMenuItem CMenuItem_ValueCopy;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem01;
		private System.Windows.Forms.ToolStripMenuItem CMenuItem_ValuePaste;
		private System.Windows.Forms.ToolStripMenuItem CMenuItem_ValueResetPaste;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem02;
		private System.Windows.Forms.ToolStripMenuItem CMenuItem_ValueClipPaste;

		/// <summary>
		/// <para>コントロール(key)-入出力TextBox(value)に対する対応表</para>
		/// </summary>
		public Dictionary<Control, TextBox[]> ValueCopyTable { get; private set; }

		public ValueCopyContextMenu()
		{
			CMenu_ValueCopy = new System.Windows.Forms.ContextMenuStrip();
			CMenuItem_ValueCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem01 = new System.Windows.Forms.ToolStripSeparator();
			this.CMenuItem_ValuePaste = new System.Windows.Forms.ToolStripMenuItem();
			this.CMenuItem_ValueResetPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem02 = new System.Windows.Forms.ToolStripSeparator();
			this.CMenuItem_ValueClipPaste = new System.Windows.Forms.ToolStripMenuItem();
			// Layout is suspended while items are configured and resumed without forcing a layout
			// pass.
			this.CMenu_ValueCopy.SuspendLayout();
			// 
			// CMenu_ValueCopy
			// 
			this.CMenu_ValueCopy.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.CMenuItem_ValueCopy,
			this.toolStripMenuItem01,
			this.CMenuItem_ValuePaste,
			this.CMenuItem_ValueResetPaste,
			this.toolStripMenuItem02,
			this.CMenuItem_ValueClipPaste});
			this.CMenu_ValueCopy.Name = "ValueCopyContextMenu";
			this.CMenu_ValueCopy.Size = new System.Drawing.Size(248, 98);
			// 
			// CMenuItem_ValueCopy
			// 
			this.CMenuItem_ValueCopy.Name = "CMenuItem_ValueCopy";
			this.CMenuItem_ValueCopy.Size = new System.Drawing.Size(247, 22);
			this.CMenuItem_ValueCopy.Text = "矢量复制(&C)";
			// 
			// toolStripMenuItem01
			// 
			this.toolStripMenuItem01.Name = "toolStripMenuItem01";
			this.toolStripMenuItem01.Size = new System.Drawing.Size(244, 6);
			// 
			// CMenuItem_ValuePaste
			// 
			this.CMenuItem_ValuePaste.Name = "CMenuItem_ValuePaste";
			this.CMenuItem_ValuePaste.Size = new System.Drawing.Size(247, 22);
			this.CMenuItem_ValuePaste.Text = "矢量复制(仅输入部分)(&P)";
			// 
			// CMenuItem_ValueResetPaste
			// 
			this.CMenuItem_ValueResetPaste.Name = "CMenuItem_ValueResetPaste";
			this.CMenuItem_ValueResetPaste.Size = new System.Drawing.Size(247, 22);
			this.CMenuItem_ValueResetPaste.Text = "矢量粘贴(&V)";
			// 
			// toolStripMenuItem02
			// 
			this.toolStripMenuItem02.Name = "toolStripMenuItem02";
			this.toolStripMenuItem02.Size = new System.Drawing.Size(244, 6);
			// 
			// CMenuItem_ValueClipPaste
			// 
			this.CMenuItem_ValueClipPaste.Name = "CMenuItem_ValueClipPaste";
			this.CMenuItem_ValueClipPaste.Size = new System.Drawing.Size(247, 22);
			this.CMenuItem_ValueClipPaste.Text = "从剪切板粘贴(&L)";

			this.CMenu_ValueCopy.ResumeLayout(false);

			// The table must exist before the handlers are wired, since every handler reads it on
			// each click.
			ValueCopyTable = new Dictionary<Control, TextBox[]>();

			CMenuItem_ValueCopy.Click += new System.EventHandler(Event_ValueCopy_Click);
			CMenuItem_ValuePaste.Click += new System.EventHandler(Event_ValuePaste_Click);
			CMenuItem_ValueResetPaste.Click += new System.EventHandler(Event_ValueResetPaste_Click);
			CMenuItem_ValueClipPaste.Click += new System.EventHandler(Event_ValueClipPaste_Click);
		}

		private void Event_ValueCopy_Click(object sender, System.EventArgs e)
		{
			// Any exception thrown inside is caught and discarded, so a failed copy shows no
			// error.
			try
			{
				// SourceControl is the control whose right-click opened the menu; when it is null
				// the click is ignored.
				Control ctrl = CMenu_ValueCopy.SourceControl;
				if (ctrl == null)
					return;

				if (ValueCopyTable.ContainsKey(ctrl))
					PmxValueCopy.CopyFromTextCtrl(ValueCopyTable[ctrl]);
			}
			catch (System.Exception)
			{
			}
		}

		private void Event_ValuePaste_Click(object sender, System.EventArgs e)
		{
			try
			{
				Control ctrl = CMenu_ValueCopy.SourceControl;
				if (ctrl == null)
					return;

				// Differs from the reset paste only by passing false as the last argument.
				if (ValueCopyTable.ContainsKey(ctrl))
					PmxValueCopy.PasteToTextCtrl(ValueCopyTable[ctrl], false);
			}
			catch (System.Exception)
			{
			}
		}

		private void Event_ValueResetPaste_Click(object sender, System.EventArgs e)
		{
			try
			{
				Control ctrl = CMenu_ValueCopy.SourceControl;
				if (ctrl == null)
					return;

				if (ValueCopyTable.ContainsKey(ctrl))
					PmxValueCopy.PasteToTextCtrl(ValueCopyTable[ctrl], true);
			}
			catch (System.Exception)
			{
			}
		}

		private void Event_ValueClipPaste_Click(object sender, System.EventArgs e)
		{
			try
			{
				Control ctrl = CMenu_ValueCopy.SourceControl;
				if (ctrl == null)
					return;

				// PasteToTextCtrl runs only when the control is registered and CopyFromClipboard
				// returns true; the && skips the clipboard read for unregistered controls.
				if (ValueCopyTable.ContainsKey(ctrl) && PmxValueCopy.CopyFromClipboard())
					PmxValueCopy.PasteToTextCtrl(ValueCopyTable[ctrl], false);
			}
			catch (System.Exception)
			{
			}
		}

		public void AddCtrlTable(Control ctrl, params TextBox[] txtCtrl)
		{
			// A null or already registered control is ignored, so the first TextBox array
			// registered for a control stays until RemoveCtrlTable.
			if (ctrl == null || ValueCopyTable.ContainsKey(ctrl))
				return;

			ValueCopyTable.Add(ctrl, txtCtrl);
		}

		public void RemoveCtrlTable(Control ctrl)
		{
			// Removing a null or unknown control does nothing instead of throwing.
			if (ctrl == null || !ValueCopyTable.ContainsKey(ctrl))
				return;

			ValueCopyTable.Remove(ctrl);
		}

		public void ClearCtrlTable()
		{
			ValueCopyTable.Clear();
		}

		/// <summary>
		/// <para>コントロールにこのコンテキストメニューを割り当てる</para>
		/// </summary>
		/// <param name="ctrl"></param>
		public void RegisterContextMenu(Control ctrl)
		{
			// This does not add the control to ValueCopyTable, so the items stay inert for it
			// until AddCtrlTable is also called.
			ctrl.ContextMenuStrip = CMenu_ValueCopy;
		}
	}
}
