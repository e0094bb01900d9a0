/*
 * Groups event elements so that one call reaches all of them. PEVmeGroup keeps the elements in an
 * insertion-ordered list and passes each event operation (set, remove, run, clear) to every
 * element in that order. LastFrame, EventCount and IsRunning combine the elements' answers as a
 * maximum, a sum and an any-test. PEVmeGroupBone and PEVmeGroupMorph limit membership by casting
 * each added or removed element to IPEVmeBone or IPEVmeSingleValueElement. They then reach the
 * shared list through the base methods and offer typed getters over it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PEPlugin.Vme
{
    /// <summary>
    /// A composite over event elements. Members that forward to elements visit GroupList from index
    /// 0 up, so the order of side effects matches the order in which elements were added.
    /// </summary>
    internal class PEVmeGroup : IPEVmeGroup
    {
        /// <summary>
        /// Only this class's methods assign the list, and it keeps duplicates. An element added
        /// twice receives every forwarded call twice and is counted twice in EventCount.
        /// </summary>
        public List<IPEVmeEventElement> GroupList { get; private set; }
        
        public PEVmeGroup()
        {
            // While the library reports itself locked, the constructor returns before the list is
            // created, so GroupList stays null for this instance.
            if (PmxEditor.PmxEditorLibClass.IsLocked())
            {
                return;
            }
            GroupList = new List<IPEVmeEventElement>();
        }

        #region IPVmeGroup メンバ

        public virtual void ClearGroup()
        {
            GroupList.Clear();
        }

        public virtual void AddElement(IPEVmeEventElement el)
        {
            GroupList.Add(el);
        }

        public virtual void AddElements(params IPEVmeEventElement[] elArr)
        {
            GroupList.AddRange(elArr);
        }

        public virtual void RemoveElement(IPEVmeEventElement el)
        {
            // List.Remove drops only the first matching entry. If the element is absent, nothing
            // changes.
            GroupList.Remove(el);
        }

        public virtual IPEVmeEventElement GetElement(int index)
        {
            // Indexes the list directly, so an index below 0 or at or past GroupCount throws
            // ArgumentOutOfRangeException.
            return GroupList[index];
        }

        public IPEVmeEventElement[] GetGroupElements()
        {
            // Returns a new array, so later adds or removes on the group do not change an array
            // already returned.
            return GroupList.ToArray();
        }

        #endregion

        #region IPVmeGroupCommon メンバ

        /// <summary>
        /// グループの項目数を取得。
        /// </summary>
        public int GroupCount
        {
            get { return GroupList.Count; }
        }

        /// <summary>
        /// グループの各項目を処理します。
        /// </summary>
        /// <typeparam name="T">IPEVmeEventElement のサブクラスである必要があります。</typeparam>
        /// <param name="proc">項目への処理。</param>
        public void ForEach<T>(Action<T> proc) where T: IPEVmeEventElement
        {
            // Each item is cast to T as it is reached. A member that is not a T throws
            // InvalidCastException after the earlier items have already been processed.
            foreach (IPEVmeEventElement item in GroupList)
            {
                proc((T)item);
            }
        }

        /// <summary>
        /// グループの各項目を処理します。
        /// </summary>
        /// <typeparam name="T">IPEVmeEventElement のサブクラスである必要があります。</typeparam>
        /// <param name="proc">項目とインデックスを受け取る、項目への処理。</param>
        public void ForEach<T>(Action<int, T> proc) where T: IPEVmeEventElement
        {
            for (int i = 0; i < GroupList.Count; i++)
            {
                // Passes the position in GroupList with the item, so i matches the index accepted
                // by GetElement.
                proc(i, (T)GroupList[i]);
            }
        }

        #endregion

        #region IPEVmeFrameEvent メンバ

        /// <summary>
        /// グループに含まれる項目の最終フレームの中から最大のものを取得します。
        /// 項目がないグループでは 0 になります。
        /// </summary>
        public int LastFrame
        {
            get
            {
                // Starts from 0, so an empty group gives 0, and a group whose elements all report
                // negative last frames also gives 0.
                int last = 0;
                foreach (IPEVmeEventElement elItem in GroupList)
                {
                    last = Math.Max(last, elItem.LastFrame);
                }
                return last;
            }
        }

        /// <summary>
        /// イベント数の合計を取得。
        /// </summary>
        public int EventCount
        {
            get
            {
                // Sums the elements' counts. An element added twice is counted twice.
                int total = 0;
                foreach (IPEVmeEventElement elItem in GroupList)
                {
                    total += elItem.EventCount;
                }
                return total;
            }
        }

        public void ClearEvents()
        {
            foreach (IPEVmeEventElement elItem in GroupList)
            {
                elItem.ClearEvents();
            }
        }

        /// <summary>
        /// The same ev object and id go to every element. The overloads that follow do the same
        /// with a frame range or an Action.
        /// </summary>
        public void SetEvent(int frame, PEVmeEvent ev, int id = 0)
        {
            foreach (IPEVmeEventElement elItem in GroupList)
            {
                elItem.SetEvent(frame, ev, id);
            }
        }

        public void SetEvent(int frameSt, int frameEd, PEVmeEvent ev, int id = 0)
        {
            foreach (IPEVmeEventElement elItem in GroupList)
            {
                elItem.SetEvent(frameSt, frameEd, ev, id);
            }
            
        }

        public void SetEvent(int frame, Action ev, int id = 0)
        {
            foreach (IPEVmeEventElement elItem in GroupList)
            {
                elItem.SetEvent(frame, ev, id);
            }
        }

        public void SetEvent(int frameSt, int frameEd, Action ev, int id = 0)
        {
            foreach (IPEVmeEventElement elItem in GroupList)
            {
                elItem.SetEvent(frameSt, frameEd, ev, id);
            }
        }

        public PEVmeEvent[] GetEvents(int frame, int id = 0)
        {
            // Joins each element's result in group order, so events from earlier members come
            // first in the returned array.
            List<PEVmeEvent> events = new List<PEVmeEvent>();
            foreach (IPEVmeEventElement elItem in GroupList)
            {
                events.AddRange(elItem.GetEvents(frame, id));
            }
            return events.ToArray();
        }

        public void RemoveEvent(PEVmeEvent ev)
        {
            foreach (IPEVmeEventElement elItem in GroupList)
            {
                elItem.RemoveEvent(ev);
            }
        }

        public void RemoveEvent(int frame, int id = 0)
        {
            foreach (IPEVmeEventElement elItem in GroupList)
            {
                elItem.RemoveEvent(frame, id);
            }
        }

        public void RunEvent(int frame, int id = 0)
        {
            foreach (IPEVmeEventElement elItem in GroupList)
            {
                elItem.RunEvent(frame, id);
            }
        }

        public bool IsRunning
        {
            get
            {
                // Stops at the first running element. Later elements are not queried once one
                // reports true.
                foreach (IPEVmeEventElement elItem in GroupList)
                {
                    if (elItem.IsRunning)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion

    }

    /// <summary>
    /// Bone-only group. The overrides cast to IPEVmeBone, so adding or removing a non-bone throws
    /// InvalidCastException, and the list never holds anything else.
    /// </summary>
    internal class PEVmeGroupBone : PEVmeGroup, IPEVmeGroupBone
    {
        public PEVmeGroupBone()
        {
            
        }

        #region public

        /// <summary>
        /// グループに含まれている全項目をクリアします。
        /// </summary>
        public override void ClearGroup()
        {
            base.ClearGroup();
        }

        /// <summary>
        /// グループに項目を追加します。
        /// </summary>
        /// <param name="el">追加する項目。</param>
        public override void AddElement(IPEVmeEventElement el)
        {
            // The cast happens before anything is added, so a wrong type leaves the group
            // unchanged.
            AddBone((IPEVmeBone)el);
        }

        /// <summary>
        /// グループに項目を追加します。
        /// </summary>
        /// <param name="elArr">追加する項目を並べた配列。</param>
        public override void AddElements(params IPEVmeEventElement[] elArr)
        {
            // ToArray runs every cast before AddBones is called, so one non-bone in the array
            // means none of the array is added.
            AddBones(elArr.Select(ev => (IPEVmeBone)ev).ToArray());
        }

        public override void RemoveElement(IPEVmeEventElement el)
        {
            RemoveBone((IPEVmeBone)el);
        }

        /// <summary>
        /// 選択したボーンのグループにボーンを追加します。
        /// </summary>
        /// <param name="el">追加するボーン。</param>
        public void AddBone(IPEVmeBone el)
        {
            // Calls the base method directly. Calling the virtual AddElement here would reach the
            // override above and loop back into AddBone without end.
            base.AddElement(el);
        }

        /// <summary>
        /// 選択したボーンのグループにボーンを複数追加します。
        /// </summary>
        /// <param name="elArr">追加するボーンの配列。</param>
        public void AddBones(params IPEVmeBone[] elArr)
        {
            base.AddElements(elArr);
        }

        /// <summary>
        /// グループからボーンを削除します。
        /// </summary>
        public void RemoveBone(IPEVmeBone el)
        {
            base.RemoveElement(el);
        }

        /// <summary>
        /// 選択したボーンのグループに含まれるボーンを取得します。
        /// </summary>
        /// <returns> ボーンの配列。</returns>
        public IPEVmeBone[] GetGroupBones()
        {
            IPEVmeEventElement[] vmeBoneArr = GetGroupElements();
            // Cast cannot fail here, because the overrides only let IPEVmeBone instances into the
            // list.
            return vmeBoneArr.Cast<IPEVmeBone>().ToArray();
        }


        /// <summary>
        /// ボーンを取得。
        /// </summary>
        /// <param name="boneIndex"> グループ内でのボーンのインデックス。</param>
        /// <returns> ボーン。</returns>
        public IPEVmeBone GetBone(int boneIndex)
        {
            // Throws ArgumentOutOfRangeException for an index outside 0..GroupCount-1.
            return (IPEVmeBone)GroupList[boneIndex];
        }

        #endregion
    }



    /// <summary>
    /// Morph group built the same way as the bone group, with IPEVmeSingleValueElement as the
    /// required element type for adds, removes and getters.
    /// </summary>
    internal class PEVmeGroupMorph : PEVmeGroup, IPEVmeGroupMorph
    {
        public PEVmeGroupMorph()
        {

        }

        #region public

        /// <summary>
        /// グループに含まれている全項目をクリアします。
        /// </summary>
        public override void ClearGroup()
        {
            base.ClearGroup();
        }

        /// <summary>
        /// グループに項目を追加します。
        /// </summary>
        /// <param name="el">追加する項目。</param>
        public override void AddElement(IPEVmeEventElement el)
        {
            AddMorph((IPEVmeSingleValueElement)el);
        }

        /// <summary>
        /// グループに項目を追加します。
        /// </summary>
        /// <param name="elArr">追加する項目を並べた配列。</param>
        public override void AddElements(params IPEVmeEventElement[] elArr)
        {
            // As in the bone group, the casts all run in ToArray first, so a mixed array adds
            // nothing.
            AddMorphs(elArr.Select(ev => (IPEVmeSingleValueElement)ev).ToArray());
        }

        public override void RemoveElement(IPEVmeEventElement el)
        {
            RemoveMorph((IPEVmeSingleValueElement)el);
        }

        /// <summary>
        /// 選択したモーフのグループにモーフを追加します。
        /// </summary>
        /// <param name="el">追加するモーフ。</param>
        public void AddMorph(IPEVmeSingleValueElement el)
        {
            // Goes to the base method, not the virtual AddElement, which would route back here.
            base.AddElement(el);
        }

        /// <summary>
        /// 選択したモーフのグループにモーフを複数追加します。
        /// </summary>
        /// <param name="elArr">追加するモーフの配列。</param>
        public void AddMorphs(params IPEVmeSingleValueElement[] elArr)
        {
            base.AddElements(elArr);
        }

        /// <summary>
        /// グループからモーフを削除します。
        /// </summary>
        public void RemoveMorph(IPEVmeSingleValueElement el)
        {
            base.RemoveElement(el);
        }

        /// <summary>
        /// 選択したモーフのグループに含まれるモーフを取得します。
        /// </summary>
        /// <returns> モーフの配列。</returns>
        public IPEVmeSingleValueElement[] GetGroupMorphs()
        {
            IPEVmeEventElement[] vmeMorphArr = GetGroupElements();
            return vmeMorphArr.Cast<IPEVmeSingleValueElement>().ToArray();
        }

        /// <summary>
        /// モーフを取得。
        /// </summary>
        /// <param name="boneIndex"> グループ内でのモーフのインデックス。</param>
        /// <returns> モーフ。</returns>
        public IPEVmeSingleValueElement GetMorph(int boneIndex)
        {
            return (IPEVmeSingleValueElement)GroupList[boneIndex];
        }
        #endregion
    }
}
