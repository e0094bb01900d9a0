/*
 * A ListBox that receives a large batch of items and adds them to Items in chunks from a
 * BackgroundWorker, so the UI thread stays responsive. AddRangeDelayed appends to a shared queue
 * under a lock and starts the worker if it is idle. The worker dequeues up to UnitCount items at a
 * time and hands each chunk to ProgressChanged, which performs the actual AddRange, then sleeps
 * StepSleepTime milliseconds. ClearItems cancels the worker and pumps messages until it stops
 * before clearing, and Dispose runs ClearItems so the worker is stopped before the control is torn
 * down.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;

namespace PmxEditor
{
    /// <summary>
    /// 項目を非同期に追加するリストボックス
    /// 
    /// 使い方
    /// AddRangeDelayed()メソッドを呼ぶだけ。
    /// </summary>
    class DelayedListBox : ListBox
    {
        BackgroundWorker m_worker;//別処理
        /// <summary>
        /// The only state shared by the UI thread and the worker; enqueue, dequeue and clear all
        /// lock on this queue object.
        /// </summary>
        volatile Queue<object> m_dataQue;
        public int UnitCount { get; private set; } //1回に追加する個数
        public int StepSleepTime { get; private set; }//追加ごとに間隔を開ける時間milli

        public DelayedListBox()
        {
            this.UnitCount = 100;
            this.StepSleepTime = 10;

            this.m_worker = new BackgroundWorker();
            this.m_worker.WorkerSupportsCancellation = true;
            this.m_worker.WorkerReportsProgress = true;
            this.m_worker.DoWork += this.Event_DoWork;
            this.m_worker.ProgressChanged += this.Event_ProgressChanged;

            this.m_dataQue = new Queue<object>();
        }

        /// <summary>
        /// アイテムを削除。別処理完全終了まで待ち受ける
        /// </summary>
        public void ClearItems()
        {
            // CancelAsync only sets a flag that the worker checks after each chunk. IsBusy is
            // reset by a message posted back to this thread, so without DoEvents this loop would
            // not end; the pumping also lets pending chunks be added first.
            while (this.m_worker.IsBusy)
            {
                this.m_worker.CancelAsync();
                Application.DoEvents();//待つ
            }

            this.Items.Clear();
        }

        /// <summary>
        /// アイテムを遅延増加で追加
        /// </summary>
        /// <param name="items"></param>
        public void AddRangeDelayed(object[] items)
        {
            lock (this.m_dataQue)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    this.m_dataQue.Enqueue(items[i]);
                }
            }

            // A running worker keeps reading the same queue, so new items join its loop; only an
            // idle worker is started again.
            if (!this.m_worker.IsBusy)
            {
                this.m_worker.RunWorkerAsync(this.m_dataQue);
            }
        }


        /// <summary>
        /// 別処理開始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Queue<object> _que = (Queue<object>)e.Argument;
                BackgroundWorker _worker = (BackgroundWorker)sender;

                //アイテムを増加
                while (_que.Count > 0)
                {
                    //増加分くみ出し
                    List<object> arrayListTemp = new List<object>();
                    lock (_que)
                    {
                        // Example: 250 queued items with UnitCount 100 give chunks of 100, 100 and
                        // 50, each followed by a 10 ms sleep.
                        for (int i = 0; i < this.UnitCount; i++)
                        {
                            if (_que.Count <= 0)
                                break;
                            else
                                arrayListTemp.Add(_que.Dequeue());
                        }
                    }

                    // Items is touched only in the ProgressChanged handler, which runs on the
                    // thread that started the worker, normally the UI thread; the array type
                    // matches the handler's cast.
                    _worker.ReportProgress(0, arrayListTemp.ToArray());

                    //待ち
                    Thread.Sleep(this.StepSleepTime);

                    //別処理終了命令の確認
                    if (_worker.CancellationPending)
                    {
                        // Dropping the remaining items means a later run will not add entries
                        // queued before the cancellation.
                        lock (_que)
                        {
                            _que.Clear();
                        }
                        break;
                    }
                }
            }catch(Exception)
            {
            }
        }

        /// <summary>
        /// 別処理のUIスレッド描画
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // Any failure in the cast or AddRange is swallowed, so a bad chunk is lost without
                // stopping later chunks.
                object[] arrayList = (object[])e.UserState;
                this.Items.AddRange(arrayList);
            }
            catch (Exception)
            {
            }
        }


        // dispose override
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Stops the worker before the base disposal; an exception there is ignored so
                // disposal still completes.
                this.ClearItems();
            }catch(Exception)
            {
            }
            base.Dispose(disposing);
        }
    }
}
