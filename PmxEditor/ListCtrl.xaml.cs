/*
 * Wraps the XAML-defined list box and exposes it so outside code can fill and query it.
 */
using System.Windows;
using System.Windows.Controls;

using PmxLib;

namespace PmxEditor
{
	/// <summary>
	/// ListCtrl.xaml の相互作用ロジック
	/// </summary>
	
	internal partial class ListCtrl : UserControl
	{
		public ListBox ListBox { get { return this.listBox1; } }

		public ListCtrl()
		{
			InitializeComponent();
		}
	}
}
