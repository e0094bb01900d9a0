using System;
using System.Collections.Generic;
using System.Linq;
using PEPlugin.View;

namespace PEPlugin.Vme
{
    /// <summary>
    /// VME の窓口。
    /// </summary>
    public class PEVme
    {
        /// <summary>
        /// プレビューに使うビュー。プラグインを使う前に PluginManager が設定する。
        /// </summary>
        public static IPEPMDViewConnector ViewConnector { get; set; }
    }

    /// <summary>
    /// 要素の状態の基本クラス
    /// </summary>
    internal class PEVmeEventState : IPEVmeEventState
    {
        public int Frame { get; set; }
        public IPEVmeObject Extern { get; set; }
    }

    /// <summary>
    /// フレームごとのイベントを持つ要素の基本クラス。イベントはフレーム順に並べて持つ。
    /// </summary>
    internal abstract class PEVmeFrameEvent : IPEVmeEventElement
    {
        protected List<PEVmeEventData> EventList { get; private set; }

        protected PEVmeFrameEvent()
        {
            EventList = new List<PEVmeEventData>();
        }

        /// <summary>
        /// 現在の状態
        /// </summary>
        public abstract IPEVmeEventState State { get; }

        public int LastFrame
        {
            // Reports the largest frame, not the frame added last, because the list need not be
            // sorted. It is 0 with no events, and can be negative if every frame is negative.
            get { return EventList.Count <= 0 ? 0 : EventList.Max(d => d.Frame); }
        }

        public int EventCount
        {
            get { return EventList.Count; }
        }

        public bool IsRunning { get; private set; }

        public void ClearEvents()
        {
            EventList.Clear();
        }

        public void SetEvent(int frame, PEVmeEvent ev, int id = 0)
        {
            // Duplicates are not checked, so one frame and id can hold several events, and all of
            // them run.
            EventList.Add(new PEVmeEventData { Frame = frame, ID = id, Event = ev });
        }

        public void SetEvent(int frameSt, int frameEd, PEVmeEvent ev, int id = 0)
        {
            // The range is inclusive: frameSt 3 and frameEd 5 add three entries. frameEd below
            // frameSt adds none.
            for (int f = frameSt; f <= frameEd; f++)
            {
                SetEvent(f, ev, id);
            }
        }

        public void SetEvent(int frame, Action ev, int id = 0)
        {
            // A new delegate wrapping ev is stored. RemoveEvent(PEVmeEvent) therefore needs the
            // delegate returned by GetEvents, not ev.
            SetEvent(frame, state => ev(), id);
        }

        public void SetEvent(int frameSt, int frameEd, Action ev, int id = 0)
        {
            SetEvent(frameSt, frameEd, state => ev(), id);
        }

        public PEVmeEvent[] GetEvents(int frame, int id = 0)
        {
            return EventList.Where(d => d.Frame == frame && d.ID == id).Select(d => d.Event).ToArray();
        }

        public void RemoveEvent(PEVmeEvent ev)
        {
            EventList.RemoveAll(d => d.Event == ev);
        }

        public void RemoveEvent(int frame, int id = 0)
        {
            EventList.RemoveAll(d => d.Frame == frame && d.ID == id);
        }

        /// <summary>
        /// 指定フレームのイベントを登録順に実行する
        /// </summary>
        public void RunEvent(int frame, int id = 0)
        {
            IsRunning = true;
            try
            {
                // GetEvents returns an array copy, so an event may add or remove events during
                // this loop without breaking the enumeration.
                foreach (var ev in GetEvents(frame, id))
                {
                    ev(State);
                }
            }
            finally
            {
                // This is reset even when an event throws. The remaining events for that frame are
                // then skipped.
                IsRunning = false;
            }
        }

        /// <summary>
        /// イベントをフレーム順に並べ替える（同じフレームは登録順のまま）
        /// </summary>
        public void SortFrame()
        {
            // List.Sort is not stable, so OrderBy is used to keep registration order within a
            // frame. The same list instance is then refilled.
            var sorted = EventList.OrderBy(d => d.Frame).ToList();
            EventList.Clear();
            EventList.AddRange(sorted);
        }

        /// <summary>
        /// 開始フレームへ戻す
        /// </summary>
        public virtual void InitializeFrame(int begin = 0)
        {
            (State as PEVmeEventState).Frame = begin;
        }

        /// <summary>
        /// 現在フレームのイベントを実行して、次のフレームへ進める
        /// </summary>
        public virtual void NextFrame()
        {
            // State must be a PEVmeEventState, or the next line throws.
            var state = State as PEVmeEventState;
            // Events run before the increment. After InitializeFrame(0), the first call runs frame
            // 0 and leaves Frame at 1.
            RunEvent(state.Frame);
            state.Frame++;
        }
    }

    /// <summary>
    /// シングル値。Update ごとに Speed だけ Value が変わる
    /// </summary>
    internal class PEVmeSingleValue : IPEVmeSingleValue, ICloneable
    {
        public PEVmeSingleValue()
        {
            Clear();
        }

        public PEVmeSingleValue(PEVmeSingleValue v)
        {
            Value = v.Value;
            Speed = v.Speed;
        }

        public float Value { get; set; }
        public float Speed { get; set; }

        public void Clear()
        {
            Value = 0.0f;
            Speed = 0.0f;
        }

        /// <summary>
        /// 1 フレーム進める
        /// </summary>
        public void Update()
        {
            // With Value 1 and Speed 0.5, three updates give 2.5.
            Value += Speed;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public PEVmeSingleValue Clone()
        {
            return new PEVmeSingleValue(this);
        }
    }

    /// <summary>
    /// シングル値を操作するイベントを要素に登録するクラス
    /// </summary>
    internal class PEVmeSingleValueEventOperator : IPEVmeSingleValueEventOperator
    {
        PEVmeFrameEvent m_element;
        IPEVmeSingleValue m_value;
        Func<IPEVmeEventState, IPEVmeSingleValue> m_getValue;

        /// <param name="element">イベントを登録する要素</param>
        /// <param name="value">現在の値</param>
        /// <param name="getValue">イベント実行時の状態から値を取り出す</param>
        public PEVmeSingleValueEventOperator(PEVmeFrameEvent element, IPEVmeSingleValue value, Func<IPEVmeEventState, IPEVmeSingleValue> getValue)
        {
            m_element = element;
            m_value = value;
            m_getValue = getValue;
        }
    }
}
