/*
 * Keeps frame-stamped event records that sort by frame, plus a state for one value and an element
 * that drives that value frame by frame. The element owns a PEVmeSingleValueState and builds an
 * operator over that state's value. The operator also gets a selector that pulls the value out of
 * any state it is given. InitializeFrame sorts, runs the base setup from a start frame, then
 * clears the value. NextFrame updates the value before the base advances.
 */
using System;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Vme;

namespace PEPlugin.Vme
{
    internal class PEVmeEventData : IComparable<PEVmeEventData>
    {
        public int Frame { get; set; }
        public int ID { get; set; }
        public PEVmeEvent Event { get; set; }

        public int CompareTo(PEVmeEventData other)
        {
            // Orders ascending by Frame; for example, Frame 3 against Frame 10 gives -7, so 3
            // comes first.
            return (this.Frame - other.Frame);
        }
        /// <summary>
        /// Same ordering as CompareTo, but as a static method that fits a
        /// Comparison&lt;PEVmeEventData&gt; delegate.
        /// </summary>
        public static int Compare(PEVmeEventData x, PEVmeEventData y)
        {
            return (x.Frame - y.Frame);
        }
    }


    internal class PEVmeSingleValueState : PEVmeEventState, IPEVmeSingleValueState, ICloneable
    {
        public PEVmeSingleValueState()
            : base()
        {
            // InnerV has to exist before Clear runs, because Clear calls InnerV.Clear().
            InnerV = new PEVmeSingleValue();
            Clear();
        }
        /// <summary>
        /// The copy constructor does not call Clear. It only takes Frame and InnerV from the
        /// source.
        /// </summary>
        public PEVmeSingleValueState(PEVmeSingleValueState state)
        {
            FromState(state);
        }
        public void FromState(PEVmeSingleValueState state)
        {
            this.Frame = state.Frame;
            // Stores the result of InnerV.Clone() rather than the source's InnerV reference.
            this.InnerV = state.InnerV.Clone();
        }

        public void Clear()
        {
            InnerV.Clear();
        }

        public PEVmeSingleValue InnerV { get; set; }
        public PEVmeSingleValue InnerValue { get; set; }

        /// <summary>
        /// V and Value both read InnerV; InnerValue is not read by either.
        /// </summary>
        public IPEVmeSingleValue V { get { return InnerV; } }
        public IPEVmeSingleValue Value { get { return V; } }

        object ICloneable.Clone()
        {
            // The untyped ICloneable.Clone forwards to the typed Clone, which builds the copy
            // through the copy constructor.
            return this.Clone();
        }
        public PEVmeSingleValueState Clone()
        {
            return new PEVmeSingleValueState(this);
        }
    }

    /// <summary>
    /// PEVmeSingleValueElementクラスは、一つのシングル値の状態変化の挙動を保持するクラスです。
    /// </summary>
    internal class PEVmeSingleValueElement :
                          PEVmeFrameEvent, IPEVmeSingleValueElement
    {
        /// <summary>
        /// 使用しているVmeオブジェクトを取得します。
        /// </summary>
        public IPEVmeObject Extern { get; private set; }
        /// <summary>
        /// 使用の可否を取得または設定します。
        /// これがtrueのとき、使用可能とし、falseのとき使用不可とします。
        /// </summary>
        public bool Enable { get; set; }
        /// <summary>
        /// 名前を取得または設定します。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 状態を取得します。
        /// </summary>
        public PEVmeSingleValueState ValueState { get; private set; }
        /// <summary>
        /// 状態を取得します。
        /// </summary>
        public IPEVmeSingleValueState VS { get { return ValueState; } }
        /// <summary>
        /// 状態を取得します。
        /// </summary>
        public override IPEVmeEventState State { get { return ValueState; } }

        /// <summary>
        /// 単一値状態の状態演算者を取得します。
        /// </summary>
        public IPEVmeSingleValueEventOperator V { get; private set; }
        /// <summary>
        /// 単一値状態の状態演算者を取得します。
        /// </summary>
        public IPEVmeSingleValueEventOperator Value { get { return V; } }

        public IPEVmeSingleValueState ToValueState(IPEVmeEventState state)
        {
            return ToVS(state);
        }
        public IPEVmeSingleValueState ToVS(IPEVmeEventState state)
        {
            return state as IPEVmeSingleValueState;
        }

        /// <summary>
        /// Order matters here: the state gets Extern before the operator is built over that state's
        /// value.
        /// </summary>
        public PEVmeSingleValueElement(IPEVme parent)
        {
            Extern = parent;
            ValueState = new PEVmeSingleValueState();
            ValueState.Extern = Extern;
            // The selector casts whatever state it receives to PEVmeSingleValueState; any other
            // state type gives null and then throws NullReferenceException on .V.
            V = new PEVmeSingleValueEventOperator(this, ValueState.V, state => (state as PEVmeSingleValueState).V);
            Enable = true;
        }




        /// <summary>
        /// フレームの状態変化を初期化します。
        /// </summary>
        /// <param name="begin">初期状態の開始フレーム。</param>
        public override void InitializeFrame(int begin = 0)
        {
            // Sorting comes first, then the base initialization from begin, and the value is
            // cleared last.
            SortFrame();
            base.InitializeFrame(begin);
            ValueState.Clear();
        }

        /// <summary>
        /// 次のフレームに状態を変化させます。
        /// </summary>
        public override void NextFrame() 
        {
            (ValueState.V as PEVmeSingleValue).Update();
            // The value's Update runs before the base advances the frame.
            base.NextFrame();
        }
    }
}
