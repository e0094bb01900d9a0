using System;

using System.Windows.Forms;

namespace CommonLib.Common
{
    /// <summary>
    /// 目標FPSを目指して、Tickイベントを通知するスレッド処理クラス
    /// </summary>
    /// <remarks>
    ///	  余分なフレーム処理は無視するので、必ずしも目標のフレーム数にはならない。
    ///	  最大フレーム数 ： 16.6msec基本単位 （60FPS）
    /// </remarks>
    class FrameThread : IDisposable
    {
        //目標FPS
        private double m_fps;
        /// <summary>
        /// 目標FPS
        /// </summary>
        public double FPS
        {
            get { return m_fps; }
            set
            {
                if (m_fps == value) return;//変更無し
                m_fps = value;
                // At the default 60 FPS this gives 1000 / 60 = about 16.67 ms per tick; a value of
                // zero yields an infinite span.
                m_tickSpan = 1000.0 / m_fps;
            }
			
        }

        /// <summary>
        /// 正しいTick処理イベント
        /// </summary>
        public event EventHandler Tick;

        /// <summary>
        /// 追い越したTick処理イベント
        /// </summary>
        public event EventHandler TickSkip;

		/// <summary>
		/// スキップ機能の有効/無効
		/// </summary>
		public bool Skip
		{
			get { return m_skip; }
			set { m_skip = value; }
		}


		/// <summary>
		/// 処理有効
		/// </summary>
		/// <remarks>
		///	  当然だが 処理無効の場合はTickイベントは送信しない
		///	  TickSkipイベントは 処理無効でも送信する
		///	  Stop中のみの設定有効
		/// </remarks>
		public bool Enable { get; set; }

        //次回Tick時刻
        private double m_nextTick = 0.0;
        //Tick間隔（mSec）
        private double m_tickSpan = -1.0;
		bool m_skip = true;
        public FrameThread()
        {
            FPS = 60.0;
            Enable = false;
			m_runFlag = new LockKey();


        }

		/// <summary>
		/// スレッドが止まるのを待つ
		/// </summary>
		private void WaitRunFinish()
		{
			//終了処理中ならスキップ
			if (m_frameProc != null)
			{
				// A running loop is stopped first; otherwise the invoker reference is dropped.
				if (m_runFlag.IsLock == true)
				{
					Stop();
				}
				else
				{
					//通知が終了したか確認
					if (m_result != null)
					{
						try
						{
							m_frameProc = null;
						}
						catch
						{
							//処理無し
						}
					}

				}
			}

		}

        /// <summary>
        ///	 スレッド実行開始
        /// </summary>
        public void Run()
        {
			WaitRunFinish();
			//今回の開始時刻
			uint now = GetCurTickCount();
			//ティック初期化
			m_nextTick = now;
			m_runFlag.IsLock = true;
			// A loop of an earlier run that has not yet ended sees another number and stops.
			int runId = ++m_runId;
			m_frameProc = new MethodInvoker(() => FrameProc(runId));
			// FrameProc runs on a pool thread, so Tick and TickSkip are raised off the calling
			// thread.
			m_result = m_frameProc.BeginInvoke(null, null);
		}


		//FrameProc通知完了待ち
		IAsyncResult m_result;

		/// <summary>
		///	 スレッド実行停止
		/// </summary>
		public void Stop()
		{
			if (m_frameProc != null)
			{
				m_runFlag.IsLock = false;
			}

			WaitRunFinish();
		}

		//FrameProcをThreadに投げる処理
		private MethodInvoker m_frameProc = null;

		//処理フラグ Run/Stop
		public class LockKey
		{
			public bool IsLock = false;
		}
		private LockKey m_runFlag;
		//最新のRunの番号
		private int m_runId = 0;

		/// <summary>
        /// 処理本体
        /// </summary>
        private void FrameProc(int runId)
        {
			try
			{
				// Read on every pass; clearing it in Stop, or a later Run, ends the loop after
				// the current iteration.
				while (m_runFlag.IsLock == true && runId == m_runId)
				{
					uint curTick = 0;
					bool lockObj = false;
					//処理フラグがfalseになっていたら、処理終了
					try
					{
						// The lock is held through Tick handlers and the sleep, so anything else
						// locking the run flag waits up to one span.
						System.Threading.Monitor.Enter(m_runFlag, ref lockObj);
							
							//今回の開始時刻
							curTick = GetCurTickCount();
							//追い越した場合は、フレームを進める
							if (m_skip == true)
							{
								// Skips only when a whole extra span has passed: with next 100 and
								// span 16.67, a current tick above 116.67 counts as overdue.
								double chkTick = m_nextTick + m_tickSpan;
								if (chkTick < curTick)
								{
									if (TickSkip != null)
										TickSkip(this, EventArgs.Empty);
									//次回Tick時刻更新
									m_nextTick += m_tickSpan;
									//追い越しの待ちが無いように、少し待つ
									HighDivisionSleep(3);
									// Restarts the loop without raising Tick, so several overdue
									// frames can be consumed in a row, each with a short sleep.
									continue;
								}
							}
							//処理有効の場合のみ処理を実行
							if (Enable && Tick != null)
								Tick(this, EventArgs.Empty);
							//処理実行後の時間を確認
							curTick = GetCurTickCount();

							//次回実行時刻
							m_nextTick += m_tickSpan;
							// Truncates toward zero, so a span of 16.67 ms waits 16 ms; a negative
							// result means the tick ran late and no wait happens.
							int waitTime = (int)(m_nextTick - curTick);

							if (waitTime > 0)
							{
								//次の開始時刻まで待ち
								HighDivisionSleep(waitTime);
							}
					}
					finally
					{
						if (lockObj == true)
							System.Threading.Monitor.Exit(m_runFlag);
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception from a handler ends the loop silently apart from this debug
				// output.
				System.Diagnostics.Debug.WriteLine(ex.ToString());

			}
        }

        /// <summary>
        ///  カウンタの取得
        ///  unit : msec
        /// </summary>
        private uint GetCurTickCount()
        {
            // The timer resolution is raised around each read and restored at once, so the two
            // calls must stay paired.
            PerformanceCounter.TimeBeginPeriod(1);
            uint counter = PerformanceCounter.TimeGetTime();
            PerformanceCounter.TimeEndPeriod(1);

            return counter;
        }

        /// <summary>
        ///  高分解能で待つ
        /// </summary>
        /// <param name="msec"></param>
        private void HighDivisionSleep(int msec)
        {
			// A zero or negative wait still yields the time slice instead of returning
			// immediately.
			if (msec <= 0)
			{
				System.Threading.Thread.Sleep(0);
				return;
			}
			PerformanceCounter.TimeBeginPeriod(1);
            System.Threading.Thread.Sleep(msec);
            PerformanceCounter.TimeEndPeriod(1);
        }

        #region IDisposable メンバ

        public void Dispose()
        {
			//スレッドが止まるのを待つ
			WaitRunFinish();
        }
		#endregion
	}
}
