using System;

namespace PEPlugin.Vme
{
    // VME の構成要素
    public interface IPEVmeObject
    {
    }

    // フレームごとのイベントを持つもの
    public interface IPEVmeFrameEvent
    {
        /// <summary>
        /// イベントのある最後のフレーム
        /// </summary>
        int LastFrame { get; }
        int EventCount { get; }
        void ClearEvents();
        /// <summary>
        /// Events are looked up by frame together with id, which defaults to 0. The range overloads
        /// take a start frame and an end frame.
        /// </summary>
        void SetEvent(int frame, PEVmeEvent ev, int id = 0);
        void SetEvent(int frameSt, int frameEd, PEVmeEvent ev, int id = 0);
        /// <summary>
        /// The Action overloads suit events that do not need the element's state.
        /// </summary>
        void SetEvent(int frame, Action ev, int id = 0);
        void SetEvent(int frameSt, int frameEd, Action ev, int id = 0);
        /// <summary>
        /// An array is returned because one frame and id can hold several events.
        /// </summary>
        PEVmeEvent[] GetEvents(int frame, int id = 0);
        /// <summary>
        /// One overload removes by delegate, the other by frame and id.
        /// </summary>
        void RemoveEvent(PEVmeEvent ev);
        void RemoveEvent(int frame, int id = 0);
        void RunEvent(int frame, int id = 0);
        /// <summary>
        /// イベントの実行中かどうか
        /// </summary>
        bool IsRunning { get; }
    }

    // イベントを受ける要素（ボーン、モーフ）
    public interface IPEVmeEventElement : IPEVmeFrameEvent
    {
    }

    // 要素の状態
    public interface IPEVmeEventState
    {
        /// <summary>
        /// 状態のフレーム
        /// </summary>
        int Frame { get; }
    }

    // 要素のグループ
    public interface IPEVmeGroup : IPEVmeFrameEvent
    {
        int GroupCount { get; }
        void ClearGroup();
        void AddElement(IPEVmeEventElement el);
        void AddElements(params IPEVmeEventElement[] elArr);
        void RemoveElement(IPEVmeEventElement el);
        IPEVmeEventElement GetElement(int index);
        IPEVmeEventElement[] GetGroupElements();
        /// <summary>
        /// The second overload also passes each element's index in the group.
        /// </summary>
        void ForEach<T>(Action<T> proc) where T : IPEVmeEventElement;
        void ForEach<T>(Action<int, T> proc) where T : IPEVmeEventElement;
    }

    // ボーンのグループ
    public interface IPEVmeGroupBone : IPEVmeGroup
    {
        void AddBone(IPEVmeBone el);
        void AddBones(params IPEVmeBone[] elArr);
        void RemoveBone(IPEVmeBone el);
        IPEVmeBone[] GetGroupBones();
        IPEVmeBone GetBone(int boneIndex);
    }

    // モーフのグループ
    public interface IPEVmeGroupMorph : IPEVmeGroup
    {
        void AddMorph(IPEVmeSingleValueElement el);
        void AddMorphs(params IPEVmeSingleValueElement[] elArr);
        void RemoveMorph(IPEVmeSingleValueElement el);
        IPEVmeSingleValueElement[] GetGroupMorphs();
        IPEVmeSingleValueElement GetMorph(int index);
    }

    // シングル値（モーフ値など）
    public interface IPEVmeSingleValue
    {
        /// <summary>
        /// 現在の値
        /// </summary>
        float Value { get; set; }
        /// <summary>
        /// 1 フレームあたりの変化量
        /// </summary>
        float Speed { get; set; }
    }

    // シングル値の状態
    public interface IPEVmeSingleValueState : IPEVmeEventState
    {
        IPEVmeSingleValue V { get; }
        /// <summary>
        /// V and Value have the same type.
        /// </summary>
        IPEVmeSingleValue Value { get; }
    }

    // シングル値を操作するイベント
    public interface IPEVmeSingleValueEventOperator
    {
    }

    // シングル値の要素（モーフ）
    public interface IPEVmeSingleValueElement : IPEVmeEventElement
    {
        string Name { get; set; }
        bool Enable { get; set; }
        IPEVmeSingleValueState VS { get; }
        /// <summary>
        /// Here V is an operator type, unlike V in IPEVmeSingleValueState, which is a value.
        /// </summary>
        IPEVmeSingleValueEventOperator V { get; }
    }

    // ボーン状態の値
    public interface IPEVmeVectorValue
    {
    }

    /// <summary>
    /// This and the interfaces below declare no members.
    /// </summary>
    public interface IPEVmeQuaternionValue
    {
    }

    public interface IPEVmePosition
    {
    }

    public interface IPEVmeDirection
    {
    }

    public interface IPEVmeScale
    {
    }

    // ボーン状態を操作するイベント
    public interface IPEVmeVectorValueEventOperator
    {
    }

    public interface IPEVmeQuaternionValueEventOperator
    {
    }

    public interface IPEVmePositionEventOperator
    {
    }

    public interface IPEVmeDirectionEventOperator
    {
    }

    public interface IPEVmeScalingEventOperator
    {
    }

    // 処理結果
    public interface IPEVmeResult
    {
    }

    /// <summary>
    /// フレームで実行されるイベント。state はその要素のそのフレームの状態
    /// </summary>
    public delegate void PEVmeEvent(IPEVmeEventState state);

    /// <summary>
    /// プレビューの設定
    /// </summary>
    public class PEVmePreviewOption
    {
    }
}
