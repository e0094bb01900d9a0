using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace CommonLib.Common {
	/// <summary>
	/// Millisecond timer (winmm timeGetTime) with its resolution control. Where winmm does not exist
	/// (not Windows), the time comes from a Stopwatch and the resolution calls do nothing.
	/// </summary>
	static class PerformanceCounter {
		#region Win32 API
		[DllImport("winmm.dll", EntryPoint = "timeBeginPeriod")]
		static extern uint timeBeginPeriod(uint uMilliseconds);

		[DllImport("winmm.dll", EntryPoint = "timeEndPeriod")]
		static extern uint timeEndPeriod(uint uMilliseconds);

		[DllImport("winmm.dll", EntryPoint = "timeGetTime")]
		static extern uint timeGetTime();
		#endregion

		static readonly bool s_winmm = (Environment.OSVersion.Platform == PlatformID.Win32NT);
		static readonly Stopwatch s_watch = Stopwatch.StartNew();

		/// <summary>
		/// タイマ分解能を設定 (msec)
		/// </summary>
		public static uint TimeBeginPeriod(uint msec) {
			return s_winmm ? timeBeginPeriod(msec) : 0;
		}

		/// <summary>
		/// タイマ分解能を元に戻す (TimeBeginPeriodと対で呼ぶ)
		/// </summary>
		public static uint TimeEndPeriod(uint msec) {
			return s_winmm ? timeEndPeriod(msec) : 0;
		}

		/// <summary>
		/// 現在のカウンタ (msec)
		/// </summary>
		public static uint TimeGetTime() {
			return s_winmm ? timeGetTime() : unchecked((uint)s_watch.ElapsedMilliseconds);
		}
	}
}
