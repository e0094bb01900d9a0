/*
 * Declares user32.dll entry points for raising and focusing a window and for simulating or sending
 * keyboard input, with the message and virtual-key constants those calls use.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CommonLib.Common {
	static class Win32 {
		#region Win32 API

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		public static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr SetFocus(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern uint keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

		[DllImport("User32.dll")]
		public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
		[DllImport("User32.dll")]
		public static extern int PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// WM_KEYDOWN and WM_KEYUP are Msg values for SendMessage or PostMessage, and VK_RETURN
		/// fits their wParam or keybd_event's bVk.
		/// </summary>
		public const int WM_KEYDOWN = 0x0100;
		public const int WM_KEYUP = 0x0101;
		public const int VK_RETURN = 0x0D;
		#endregion
	}
}
