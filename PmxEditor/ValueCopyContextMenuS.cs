/*
 * Holds a single ValueCopyContextMenu, created by the static constructor, and forwards every call
 * to it, so all forms share one menu and one control table.
 */
using System.Windows.Forms;
using PmxLib;

namespace PmxEditor
{
	/// <summary>
	/// <para>ValueCopyContextMenuのコンテキストメニューは複数のフォームで共有しているので、</para>
	/// <para>一度コントロールの対応表を作っておくと、共有化しても問題がないのでシングルトンにしてしまう</para>
	/// </summary>
	static class ValueCopyContextMenuS
	{
		static ValueCopyContextMenu m_cmenu = null;

		static ValueCopyContextMenuS()
		{
			m_cmenu = new ValueCopyContextMenu();
		}

		public static ContextMenuStrip CMenu_ValueCopy
		{
			get { return m_cmenu.CMenu_ValueCopy; }
		}

		/// <summary>
		/// Takes a plain array rather than params and passes it on unchanged.
		/// </summary>
		public static void AddCtrlTable(Control ctrl, TextBox[] txtCtrl)
		{
			m_cmenu.AddCtrlTable(ctrl, txtCtrl);
		}

		public static void RemoveCtrlTable(Control ctrl)
		{
			m_cmenu.RemoveCtrlTable(ctrl);
		}

		public static void ClearCtrlTable()
		{
			m_cmenu.ClearCtrlTable();
		}

		public static void RegisterContextMenu(Control ctrl)
		{
			m_cmenu.RegisterContextMenu(ctrl);
		}
	}
}
