/*
 * Connects the context-menu items and the list-editor buttons (`ledBone`, `ledMorph`,
 * `ledMorphOffset`, `ledNode`, `ledNodeElement`, `ledBody`) to the editing actions for bones, IK
 * links, morphs, morph offsets, display nodes, node elements and rigid bodies of the model held in
 * `m_pmx`. Each handler reads the current selection from the list controls, checks it against the
 * model's lists, and then hands the work to an editing method such as `InsertBone`, `RemoveMorphs`
 * or `AddNodeElements`. Remove, move, select-all and index-copy handlers come ready-made from the
 * `CMenu...Proc` factories, which take the list controls and the worker methods. `PmxIndexCopy`
 * acts as a shared clipboard: one handler stores a kind and a set of indices, and the
 * "AddFromIndex" handlers use them only when the stored kind matches. Each `SetCMenuEvent_` method
 * subscribes with `+=`, so calling one twice would make every action run twice per click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO.Compression;
using PmxLib;


namespace PmxEditor
{
    /// <summary>
    /// Pmdエディタ・本体
    /// </summary>
    internal partial class PmxForm : Form, PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
    {

        /// <summary>
        /// ボーンのコンテキストメニューのイベント
        /// </summary>
        private void SetCMenuEvent_Bone()
        {
            //ボーン追加
            EventHandler eventBoneAdd = (sender, e) =>
            {
                // Adds a new bone at the end of the bone list, because `Count` is passed as the
                // insert position. The name comes from `CE.GetNewBoneName`, which is given the
                // current list. Any exception is caught and dropped, so a failed add just ends
                // with no message; every handler in this file follows this pattern.
                try
                {
                    PmxBone bone = new PmxBone();
                    bone.Name = CE.GetNewBoneName(m_pmx.BoneList);
                    InsertBone(bone, m_pmx.BoneList.Count);
                }
                catch (Exception)
                {
                }
            };
            // The same handler object serves both the menu item and the Add button of `ledBone`,
            // so both paths behave the same.
            CMenuItem_BoneAddTail.Click += eventBoneAdd;
            this.ledBone.Event_Add += eventBoneAdd;

            //ボーン挿入
            CMenuItem_BoneAdd.Click += (sender, e) =>
            {
                try
                {
                    //挿入位置
                    int index = lstBone.SelectedIndex;
                    // `SelectedIndex` is -1 when nothing is selected, and then the bone is
                    // appended. Otherwise the selected position is passed to `InsertBone`; for
                    // example, with bone 3 selected the new bone goes in at 3, in front of the
                    // bone that was there.
                    if (index < 0)
                    {
                        index = m_pmx.BoneList.Count;
                    }

                    //追加
                    PmxBone bone = new PmxBone();
                    bone.Name = CE.GetNewBoneName(m_pmx.BoneList);
                    InsertBone(bone, index);
                }
                catch (Exception)
                {
                }
            };

            //ボーンコピー
            CMenuItem_BoneAddCopy.Click += (sender, e) =>
            {
                try
                {
                    // Copying needs a selected source bone; with no selection the click does
                    // nothing.
                    int index = lstBone.SelectedIndex;
                    if (index < 0)
                    {
                        return;
                    }

                    //追加
                    PmxBone bone = m_pmx.BoneList[index].Clone();
                    // The clone is placed right after its source (`index + 1`), so for a source at
                    // 4 the copy lands at 5.
                    InsertBone(bone, index + 1);
                }
                catch (Exception)
                {
                }
            };

            //ボーンコピー尻
            CMenuItem_BoneAddCopy2.Click += (sender, e) =>
            {
                try
                {
                    int index = lstBone.SelectedIndex;
                    if (index < 0)
                    {
                        return;
                    }

                    //追加
                    PmxBone bone = m_pmx.BoneList[index].Clone();
                    // Same as the copy above, but the clone is appended after the last bone
                    // instead of after its source.
                    InsertBone(bone, m_pmx.BoneList.Count);
                }
                catch (Exception)
                {
                }
            };

            //ボーンリンク追加
            CMenuItem_BoneAddLink.Click += (sender, e) =>
            {
                try
                {
                    // Makes a linked copy: a clone of the selected bone, made its child and placed
                    // right after it, which is then spliced into the source's tail chain.
                    int index = lstBone.SelectedIndex;
                    if (index < 0)
                    {
                        return;
                    }

                    //コピー
                    PmxBone bone = m_pmx.BoneList[index].Clone();

                    //リンクを複写
                    bone.Name = "+" + bone.Name;
                    // The clone's parent is the source bone, and its name is the source name with
                    // "+" in front.
                    bone.Parent = index;
                    // When the clone's tail points to a bone (`NextBone` flag), its target is
                    // raised by one. Inserting at `index + 1` moves every bone at that position or
                    // later up by one, so a target after the source keeps pointing at the same
                    // bone. Example: source 5 with tail 6; the clone goes in at 6, the old bone 6
                    // becomes 7, and the clone's `To_Bone` is 7.
                    if (bone.GetFlag(PmxBone.BoneFlags.NextBone))
                    {
                        bone.To_Bone = m_pmx.BoneList[index].To_Bone + 1;
                    }

                    //挿入
                    InsertBone(bone, index + 1);

                    //元のリンクを変更
                    if (m_pmx.BoneList[index].GetFlag(PmxBone.BoneFlags.NextBone))
                    {
                        // Runs after the insert; the source is still at `index` because the clone
                        // went in after it. Its tail now points at the clone (`index + 1`), which
                        // gives the chain source → clone → old target, e.g. 5 → 6 → 7.
                        m_pmx.BoneList[index].To_Bone = index + 1;
                    }
                }
                catch (Exception)
                {
                }
            };

            //ボーン削除
            EventHandler eventBoneRemove = this.CMenuRemoveProc(this.lstBone, (int[] ix) =>
            {
                // The remove factory passes the selected indices of `lstBone` to `RemoveBones`,
                // here with both flags set to true.
                this.RemoveBones(ix, true, true);
            });
            // The same remove handler serves the menu item and the Delete button of `ledBone`.
            CMenuItem_BoneRemove.Click += eventBoneRemove;
            this.ledBone.Event_Delete += eventBoneRemove;

            //ボーン上
            EventHandler eventBoneUp = this.CMenuSwapRangeProc(this.lstBone,
                this.SwapBone, this.SwapRangeBone, true, false);
            // The four move handlers differ only in their two flags: true/false for Up, true/true
            // for Top, false/false for Down and false/true for Bottom. The single-step versions
            // serve both the menu and the `ledBone` buttons.
            CMenuItem_BoneUp.Click += eventBoneUp;
            this.ledBone.Event_Up += eventBoneUp;

            //ボーン最上部へ移動
            EventHandler eventBoneTop = this.CMenuSwapRangeProc(this.lstBone,
                this.SwapBone, this.SwapRangeBone, true, true);
            // Top and Bottom are bound only to the `ledBone` buttons; no menu item calls them.
            this.ledBone.Event_Top += eventBoneTop;

            //ボーン下
            EventHandler eventBoneDown = this.CMenuSwapRangeProc(this.lstBone,
                this.SwapBone, this.SwapRangeBone, false, false);
            CMenuItem_BoneDown.Click += eventBoneDown;
            this.ledBone.Event_Down += eventBoneDown;

            //ボーン最下部へ移動
            EventHandler eventBoneBottom = this.CMenuSwapRangeProc(this.lstBone,
                this.SwapBone, this.SwapRangeBone, false, true);
            this.ledBone.Event_Bottom += eventBoneBottom;

            //ボーン インデックスコピー
            CMenuItem_Bone_IndexCopy.Click += this.CMenuItemIndexCopyProc(this.lstBone, PmxIndexKind.Bone);

            //ボーン PMD種設定
            CMenuItem_Bone_SetFromPmdKind.Click += (sender, e) =>
            {
                // Sets the PMD bone kind on every selected bone through a modal dialog that opens
                // at the mouse cursor.
                try
                {
                    //ボーン選択
                    int[] selIndices = GetSelectedIndices(this.lstBone, true);
                    // With nothing selected, the method returns before the dialog is created.
                    if (selIndices.Length <= 0)
                    {
                        return;
                    }

                    //ダイアログ
                    using (PmdBoneKindForm form = new PmdBoneKindForm())
                    {
                        //PMD種の推定
                        if (m_pmx.BoneList.InRange(selIndices[0]))
                        {
                            // The dialog starts with the kind guessed from the first selected bone
                            // only. `InRange` skips this guess when the index does not fit
                            // `BoneList`.
                            PMD_Bone.KindType nearKind = PmxConvert.GetNearPmdBoneKind(
                                m_pmx.BoneList[selIndices[0]]);
                            form.SetBoneKind(nearKind);
                        }

                        //フォーム
                        form.StartPosition = FormStartPosition.Manual;
                        // `StartPosition` is set to `Manual` on the line before; without it,
                        // `SetDesktopLocation` would not fix where the dialog opens.
                        form.SetDesktopLocation(Cursor.Position.X, Cursor.Position.Y);
                        // Cancel or any result other than OK leaves the model untouched; the
                        // `using` block still disposes the form.
                        if (form.ShowDialog(this) != DialogResult.OK)
                        {
                            //キャンセル
                            return;
                        }

                        //PMD種設定
                        PMD_Bone.KindType setKind = form.GetBoneKind();
                        // If the user picks `Unknown`, nothing is applied.
                        if (setKind == PMD_Bone.KindType.Unknown)
                        {
                            //その他は変更不可
                            return;
                        }
                        // The chosen kind is applied to all selected indices, not just the first
                        // one, which was used only for the guess.
                        this.SetFromPmdBoneKind(selIndices, setKind);
                    }
                }
                catch (Exception)
                {
                }
            };

            //ボーンすべて選択
            CMenuItem_Bone_SelectAll.Click += this.CMenuSelectAllProc(this.lstBone);
        }

        /// <summary>
        /// IKリンクのコンテキストメニューのイベント
        /// </summary>
        private void SetCMenuEvent_IKLink()
        {
            //IKリンク削除
            CMenuItem_IKLink_Remove.Click += this.CMenuRemoveProc(this.lstBone, this.lstIKLink,
                this.RemoveIKLinks);

            //IKリンク上
            CMenuItem_IKLink_Up.Click += this.CMenuSwapRangeProc(this.lstBone, this.lstIKLink,
                this.SwapIKLink, this.SwapRangeIKLink, true, false);

            //IKリンク下
            CMenuItem_IKLink_Down.Click += this.CMenuSwapRangeProc(this.lstBone, this.lstIKLink,
                this.SwapIKLink, this.SwapRangeIKLink, false, false);

            //IKリンク作製
            CMenuItem_IKLink_AddFromIndex.Click += (sender, e) =>
            {
                // Builds IK links for the selected bone from bone indices copied earlier to
                // `PmxIndexCopy`.
                try
                {
                    // Proceeds only when the clipboard holds bone indices; for any other kind the
                    // click does nothing.
                    if(PmxIndexCopy.IsCopy(PmxIndexKind.Bone, true))
                    {
                        // The IK bone is the primary selection in `lstBone`, and the copied
                        // indices are passed to `AddIKLinkFromIndex` as its links. An index
                        // outside `BoneList` aborts the action.
                        int ikBoneIndex = this.lstBone.SelectedIndex;
                        if (!m_pmx.BoneList.InRange(ikBoneIndex))
                        {
                            return;
                        }
                        int[] linkIndices = PmxIndexCopy.GetIndices();
                        this.AddIKLinkFromIndex(ikBoneIndex, linkIndices);
                    }
                }
                catch (Exception)
                {
                }
            };

            //IKリンクすべて選択
            CMenuItem_IKLink_SelectAll.Click += this.CMenuSelectAllProc(this.lstIKLink);
        }

        /// <summary>
        /// 表情のコンテキストメニューのイベント
        /// </summary>
        private void SetCMenuEvent_Morph()
        {
            // The generic Add button of `ledMorph` is turned off; new morphs are made only through
            // the typed create items below.
            this.ledMorph.btnAdd.Enabled = false;

            //頂点表情作製
            CMenuItem_Morph_Cerate_VertexUV.Click += (sender, e) =>
            {
                try
                {
                    // -1 is passed where the update item passes the index of an existing morph.
                    this.EditVertexMorph(-1);
                }
                catch (Exception)
                {
                }
            };

            //頂点表情更新
            CMenuItem_Morph_Update.Click += (sender, e) =>
            {
                try
                {
                    // Updating reopens `EditVertexMorph` with the index of the selected morph.
                    int index = this.lstMorph.SelectedIndex;
                    if (!m_pmx.MorphList.InRange(index))
                    {
                        return;
                    }
                    PmxMorph morph = m_pmx.MorphList[index];
                    // Only vertex or UV morphs can be updated here; for any other morph kind the
                    // click does nothing.
                    if (morph.IsVertex || morph.IsUV)
                    {
                        this.EditVertexMorph(index);
                    }
                }
                catch (Exception)
                {
                }
            };
            
            //ボーン表情作製
            CMenuItem_Morph_Cerate_Bone.Click += (sender, e) =>
            {
                try
                {
                    // Creates an empty bone morph with a generated name and appends it at the end
                    // of `MorphList`. The impulse, group, flip and material items below do the
                    // same, each with its own `OffsetKind`.
                    PmxMorph morph = new PmxMorph();
                    morph.Name = CE.GetNewMorphName(m_pmx.MorphList);
                    morph.Kind = PmxMorph.OffsetKind.Bone;
                    this.InsertMorph(morph, m_pmx.MorphList.Count);
                }
                catch (Exception)
                {
                }
            };

            //物理表情作製
            CMenuItem_Morph_Cerate_Impulse.Click += (sender, e) =>
            {
                try
                {
                    // Same as the bone morph item, with `OffsetKind.Impulse`.
                    PmxMorph morph = new PmxMorph();
                    morph.Name = CE.GetNewMorphName(m_pmx.MorphList);
                    morph.Kind = PmxMorph.OffsetKind.Impulse;
                    this.InsertMorph(morph, m_pmx.MorphList.Count);
                }
                catch (Exception)
                {
                }
            };

            //グループ表情作製
            CMenuItem_Morph_Cerate_Group.Click += (sender, e) =>
            {
                try
                {
                    // Same as the bone morph item, with `OffsetKind.Group`.
                    PmxMorph morph = new PmxMorph();
                    morph.Name = CE.GetNewMorphName(m_pmx.MorphList);
                    morph.Kind = PmxMorph.OffsetKind.Group;
                    this.InsertMorph(morph, m_pmx.MorphList.Count);
                }
                catch (Exception)
                {
                }
            };

            //反転表情作製
            CMenuItem_Morph_Cerate_Flip.Click += (sender, e) =>
            {
                try
                {
                    // Same as the bone morph item, with `OffsetKind.Flip`.
                    PmxMorph morph = new PmxMorph();
                    morph.Name = CE.GetNewMorphName(m_pmx.MorphList);
                    morph.Kind = PmxMorph.OffsetKind.Flip;
                    this.InsertMorph(morph, m_pmx.MorphList.Count);
                }
                catch (Exception)
                {
                }
            };

            //材質表情作製
            CMenuItem_Morph_Cerate_Material.Click += (sender, e) =>
            {
                try
                {
                    // Same as the bone morph item, with `OffsetKind.Material`.
                    PmxMorph morph = new PmxMorph();
                    morph.Name = CE.GetNewMorphName(m_pmx.MorphList);
                    morph.Kind = PmxMorph.OffsetKind.Material;
                    this.InsertMorph(morph, m_pmx.MorphList.Count);
                }
                catch (Exception)
                {
                }
            };

            //グループ表情変換
            CMenuItem_Morph_JoinToGroup.Click += (sender, e) =>
            {
                try
                {
                    // The selected morphs are passed to `JoinToGroupMorph` with `false`; the flip
                    // item below calls the same method with `true`.
                    int[] indices = GetSelectedIndices(this.lstMorph, true);
                    if (indices.Length <= 0)
                    {
                        return;
                    }
                    this.JoinToGroupMorph(indices, false);
                }
                catch (Exception)
                {
                }
            };

            //反転表情変換
            CMenuItem_Morph_JoinToFlip.Click += (sender, e) =>
            {
                try
                {
                    // The same path as the group conversion above, but with the flag set to
                    // `true`.
                    int[] indices = GetSelectedIndices(this.lstMorph, true);
                    if (indices.Length <= 0)
                    {
                        return;
                    }
                    this.JoinToGroupMorph(indices, true);
                }
                catch (Exception)
                {
                }
            };

            //表情統合
            CMenuItem_Morph_Join.Click += (sender, e) =>
            {
                try
                {
                    int[] indices = GetSelectedIndices(this.lstMorph, true);
                    // Joining needs at least two selected morphs; with one or none the click does
                    // nothing.
                    if (indices.Length <= 1)
                    {
                        return;
                    }
                    // `JoinMorph` is called with `true` here and with `false` by the second join
                    // item; the rest of the two handlers is the same.
                    this.JoinMorph(indices, true);
                }
                catch (Exception)
                {
                }
            };

            //表情統合2
            CMenuItem_Morph_Join2.Click += (sender, e) =>
            {
                try
                {
                    int[] indices = GetSelectedIndices(this.lstMorph, true);
                    if (indices.Length <= 1)
                    {
                        return;
                    }
                    // The only difference from the first join item is the `false` argument.
                    this.JoinMorph(indices, false);
                }
                catch (Exception)
                {
                }
            };

            //表情複写
            CMenuItem_Morph_Duplicate.Click += (sender, e) =>
            {
                try
                {
                    // All selected morphs are passed to `DuplicateMorph` in one call; an empty
                    // selection does nothing.
                    int[] indices = GetSelectedIndices(this.lstMorph, true);
                    if (indices.Length <= 0)
                    {
                        return;
                    }
                    this.DuplicateMorph(indices);
                }
                catch (Exception)
                {
                }
            };

            //表情削除
            EventHandler eventMorphRemove = this.CMenuRemoveProc(this.lstMorph, 
                this.RemoveMorphs);
            // The remove handler, built from `lstMorph` and `RemoveMorphs`, serves both the menu
            // item and the `ledMorph` Delete button.
            CMenuItem_Morph_Remove.Click += eventMorphRemove;
            this.ledMorph.Event_Delete += eventMorphRemove;

            //表情上
            EventHandler eventMorphUp = this.CMenuSwapRangeProc(this.lstMorph,
                this.SwapMorph, this.SwapRangeMorph, true, false);
            // The four morph move handlers use the same flag pairs as the bone ones; Top and
            // Bottom are bound only to the `ledMorph` buttons.
            CMenuItem_Morph_Up.Click += eventMorphUp;
            this.ledMorph.Event_Up += eventMorphUp;

            //表情最上部へ移動
            EventHandler eventMorphTop = this.CMenuSwapRangeProc(this.lstMorph,
                this.SwapMorph, this.SwapRangeMorph, true, true);
            this.ledMorph.Event_Top += eventMorphTop;

            //表情下
            EventHandler eventMorphDown = this.CMenuSwapRangeProc(this.lstMorph,
                this.SwapMorph, this.SwapRangeMorph, false, false);
            CMenuItem_Morph_Down.Click += eventMorphDown;
            this.ledMorph.Event_Down += eventMorphDown;

            //表情最下部へ移動
            EventHandler eventMorphBottom = this.CMenuSwapRangeProc(this.lstMorph,
                this.SwapMorph, this.SwapRangeMorph, false, true);
            this.ledMorph.Event_Bottom += eventMorphBottom;

            //表情 インデックスコピー
            CMenuItem_Morph_IndexCopy.Click += this.CMenuItemIndexCopyProc(this.lstMorph, 
                PmxIndexKind.Morph);

            //表情 すべて選択
            CMenuItem_Morph_SelectAll.Click += this.CMenuSelectAllProc(this.lstMorph);
        }

        /// <summary>
        /// 表情要素のコンテキストメニューのイベント
        /// </summary>
        private void SetCMenuEvent_MorphOffset()
        {
            //表情要素追加
            EventHandler eventMorphOffsetAdd = (sender, e) =>
            {
                try
                {
                    // Offsets belong to a morph, so adding one needs a selected morph in
                    // `lstMorph`. The same handler serves the menu item and the `ledMorphOffset`
                    // Add button.
                    int morIndex = this.lstMorph.SelectedIndex;
                    if (morIndex < 0)
                    {
                        return;
                    }
                    this.AddMorphOffsets(morIndex);
                }
                catch (Exception)
                {
                }
            };
            CMenuItem_MorphOffset_Add.Click += eventMorphOffsetAdd;
            this.ledMorphOffset.Event_Add += eventMorphOffsetAdd;

            //表情要素 複写
            CMenuItem_MorphOffset_Duplicate.Click += (sender, e) =>
            {
                try
                {
                    //選択オフセット
                    int morIndex = this.lstMorph.SelectedIndex;
                    if (morIndex < 0)
                    {
                        return;
                    }
                    int[] offIndices = GetSelectedIndices(this.lstMorphOffset, true);
                    if (offIndices.Length <= 0)
                    {
                        return;
                    }
                    //複写
                    this.DuplicateMorphOffsets(morIndex, offIndices);
                }
                catch (Exception)
                {
                }
            };


            //表情要素削除
            EventHandler eventMorphOffsetRemove = (sender, e) =>
            {
                try
                {
                    //選択
                    int morIndex = this.lstMorph.SelectedIndex;
                    // Removing needs both a selected morph and at least one selected offset; if
                    // either is missing, the click does nothing.
                    if (morIndex < 0)
                    {
                        return;
                    }
                    int[] indices = GetSelectedIndices(this.lstMorphOffset, true);
                    if (indices.Length <= 0)
                    {
                        return;
                    }
                    // The offset indices refer to `lstMorphOffset` rows inside the morph at
                    // `morIndex`.
                    this.RemoveMorphOffsets(morIndex, indices);
                }
                catch (Exception)
                {
                }

            };
            CMenuItem_MorphOffset_Remove.Click += eventMorphOffsetRemove;
            this.ledMorphOffset.Event_Delete += eventMorphOffsetRemove;

            //表情要素 インデックスコピー
            CMenuItem_MorphOffset_IndexCopy.Click += (sender, e) =>
            {
                try
                {
                    //選択インデックス取得
                    int morIndex = this.lstMorph.SelectedIndex;
                    // Copies the indices that the selected offsets point to (each offset's
                    // `BaseIndex`), not the positions of the offset rows.
                    if (!m_pmx.MorphList.InRange(morIndex))
                    {
                        return;
                    }
                    int[] offIndices = GetSelectedIndices(this.lstMorphOffset, true);
                    if (offIndices.Length <= 0)
                    {
                        return;
                    }
                    PmxMorph mo = m_pmx.MorphList[morIndex];

                    // The capacity is the selection size. Offset indices outside `OffsetList` are
                    // skipped, so the copied array can be shorter than the selection.
                    List<int> indices = new List<int>(offIndices.Length);
                    for (int i = 0; i < offIndices.Length; i++)
                    {
                        if (!mo.OffsetList.InRange(offIndices[i]))
                        {
                            continue;
                        }
                        PmxBaseMorph bo = mo.OffsetList[offIndices[i]];
                        indices.Add(bo.BaseIndex);
                    }

                    //コピー
                    if (mo.IsVertex || mo.IsUV)
                    {
                        PmxIndexCopy.Copy(PmxIndexKind.Vertex, indices.ToArray());
                    }
                    else if (mo.IsBone)
                    {
                        PmxIndexCopy.Copy(PmxIndexKind.Bone, indices.ToArray());
                    }
                    else if (mo.IsImpulse)
                    {
                        PmxIndexCopy.Copy(PmxIndexKind.Body, indices.ToArray());
                    }
                    else if (mo.IsGroup || mo.IsFlip)
                    {
                        PmxIndexCopy.Copy(PmxIndexKind.Morph, indices.ToArray());
                    }
                    else if(mo.IsMaterial)
                    {
                        PmxIndexCopy.Copy(PmxIndexKind.Material, indices.ToArray());
                    }
                }
                catch (Exception)
                {
                }
            };

            //表情要素作成
            CMenuItem_MorphOffset_AddFromIndex.Click += (sender, e) =>
            {
                try
                {
                    //状態取得
                    int morIndex = this.lstMorph.SelectedIndex;
                    // Adds offsets to the selected morph from indices copied earlier. The
                    // clipboard kind must match the morph type, in the same pairing as the offset
                    // index copy above.
                    if (!m_pmx.MorphList.InRange(morIndex))
                    {
                        return;
                    }
                    PmxMorph morph = m_pmx.MorphList[morIndex];
                    // Each branch checks for its own clipboard kind and passes a different
                    // trailing number to `AddMorphOffsetFromIndex`. Vertex and UV morphs both
                    // accept vertex indices but pass 0 and 1; group and flip share a branch and
                    // pass 3.
                    if (morph.IsVertex)
                    {
                        if (PmxIndexCopy.IsCopy(PmxIndexKind.Vertex, true))
                        {
                            this.AddMorphOffsetFromIndex(morIndex, PmxIndexCopy.GetIndices(), 0);
                        }
                    }
                    else if (morph.IsUV)
                    {
                        if (PmxIndexCopy.IsCopy(PmxIndexKind.Vertex, true))
                        {
                            this.AddMorphOffsetFromIndex(morIndex, PmxIndexCopy.GetIndices(), 1);
                        }
                    }
                    else if (morph.IsBone)
                    {
                        if (PmxIndexCopy.IsCopy(PmxIndexKind.Bone, true))
                        {
                            this.AddMorphOffsetFromIndex(morIndex, PmxIndexCopy.GetIndices(), 2);
                        }
                    }
                    else if (morph.IsImpulse)
                    {
                        if (PmxIndexCopy.IsCopy(PmxIndexKind.Body, true))
                        {
                            this.AddMorphOffsetFromIndex(morIndex, PmxIndexCopy.GetIndices(), 5);
                        }
                    }
                    else if (morph.IsGroup || morph.IsFlip)
                    {
                        if (PmxIndexCopy.IsCopy(PmxIndexKind.Morph, true))
                        {
                            this.AddMorphOffsetFromIndex(morIndex, PmxIndexCopy.GetIndices(), 3);
                        }
                    }
                    else if (morph.IsMaterial)
                    {
                        if (PmxIndexCopy.IsCopy(PmxIndexKind.Material, true))
                        {
                            this.AddMorphOffsetFromIndex(morIndex, PmxIndexCopy.GetIndices(), 4);
                        }
                    }
                }
                catch (Exception)
                {
                }
            };

            //表情要素上
            EventHandler eventMorphOffsetUp = this.CMenuSwapRangeProc(this.lstMorph,
                this.lstMorphOffset, this.SwapMorphOffset, this.SwapRangeMorphOffset, true, false);
            // The offset move handlers also take `lstMorph`, because the swap works inside the
            // selected morph. They use the same flag pairs as the other lists.
            CMenuItem_MorphOffset_Up.Click += eventMorphOffsetUp;
            this.ledMorphOffset.Event_Up += eventMorphOffsetUp;

            //表情要素最上部へ移動
            EventHandler eventMorphOffsetTop = this.CMenuSwapRangeProc(this.lstMorph,
                this.lstMorphOffset, this.SwapMorphOffset, this.SwapRangeMorphOffset, true, true);
            this.ledMorphOffset.Event_Top += eventMorphOffsetTop;

            //表情要素下
            EventHandler eventMorphOffsetDown = this.CMenuSwapRangeProc(this.lstMorph,
                this.lstMorphOffset, this.SwapMorphOffset, this.SwapRangeMorphOffset, false, false);
            CMenuItem_MorphOffset_Down.Click += eventMorphOffsetDown;
            this.ledMorphOffset.Event_Down += eventMorphOffsetDown;

            //表情要素最下部へ移動
            EventHandler eventMorphOffsetBottom = this.CMenuSwapRangeProc(this.lstMorph,
                this.lstMorphOffset, this.SwapMorphOffset, this.SwapRangeMorphOffset, false, true);
            this.ledMorphOffset.Event_Bottom += eventMorphOffsetBottom;

            //表情要素 すべて選択
            CMenuItem_MorphOffset_SelectAll.Click += this.CMenuSelectAllProc(this.lstMorphOffset);
        }

        /// <summary>
        /// 表示枠のコンテキストメニューのイベント
        /// </summary>
        private void SetCMenuEvent_Node()
        {
            //表示枠追加
            EventHandler eventNodeAdd = (sender, e) =>
            {
                try
                {
                    // Appends a new display node at the end of `NodeList`, named with a fixed
                    // literal. The same handler serves the menu item and the `ledNode` Add button.
                    PmxNode node = new PmxNode();
                    node.Name = "新規";
                    this.InsertNode(node, m_pmx.NodeList.Count);

                }
                catch (Exception)
                {
                }
            };
            CMenuItem_Node_Add.Click += eventNodeAdd;
            this.ledNode.Event_Add += eventNodeAdd;


            //表示枠削除
            EventHandler eventNodeRemove = this.CMenuRemoveProc(this.lstNode,
                this.RemoveNodes);
            // The remove handler, built from `lstNode` and `RemoveNodes`, serves both the menu
            // item and the `ledNode` Delete button.
            CMenuItem_Node_Remove.Click += eventNodeRemove;
            this.ledNode.Event_Delete += eventNodeRemove;

            //表示枠上
            EventHandler eventNodeUp = this.CMenuSwapRangeProc(this.lstNode,
                this.SwapNode, this.SwapRangeNode, true, false);
            // The node move handlers follow the same Up/Top/Down/Bottom flag pairs; Top and Bottom
            // are bound only to the `ledNode` buttons.
            CMenuItem_Node_Up.Click += eventNodeUp;
            this.ledNode.Event_Up += eventNodeUp;

            //表示枠最上部へ移動
            EventHandler eventNodeTop = this.CMenuSwapRangeProc(this.lstNode,
                this.SwapNode, this.SwapRangeNode, true, true);
            this.ledNode.Event_Top += eventNodeTop;

            //表示枠下
            EventHandler eventNodeDown = this.CMenuSwapRangeProc(this.lstNode,
                this.SwapNode, this.SwapRangeNode, false, false);
            CMenuItem_Node_Down.Click += eventNodeDown;
            this.ledNode.Event_Down += eventNodeDown;

            //表示枠最下部へ移動
            EventHandler eventNodeBottom = this.CMenuSwapRangeProc(this.lstNode,
                this.SwapNode, this.SwapRangeNode, false, true);
            this.ledNode.Event_Bottom += eventNodeBottom;

            //表示枠 すべて選択
            CMenuItem_Node_SelectAll.Click += this.CMenuSelectAllProc(this.lstNode);
        }

        /// <summary>
        /// 表示枠要素のコンテキストメニューのイベント
        /// </summary>
        private void SetCMenuEvent_NodeElement()
        {
            // The generic Add button of `ledNodeElement` is turned off; elements are added here
            // only from copied indices.
            this.ledNodeElement.btnAdd.Enabled = false;

            //表示枠要素削除
            EventHandler eventNodeElementRemove = this.CMenuRemoveProc(this.lstNode,
                this.lstNodeElement, this.RemoveNodeElements);
            // The remove factory is given both `lstNode` and `lstNodeElement`, so the selected
            // elements are removed from the node selected in `lstNode`.
            CMenuItem_NodeElement_Remove.Click += eventNodeElementRemove;
            this.ledNodeElement.Event_Delete += eventNodeElementRemove;

            //表示枠要素 インデックスコピー
            CMenuItem_NodeElement_IndexCopy.Click += (sender, e) =>
            {
                try
                {
                    //状態取得
                    int nodeIndex = this.lstNode.SelectedIndex;
                    // Copies the bone or morph indices of the selected elements of the selected
                    // node.
                    if (!m_pmx.NodeList.InRange(nodeIndex))
                    {
                        return;
                    }
                    int[] offIndices = GetSelectedIndices(this.lstNodeElement, true);
                    if (offIndices.Length <= 0)
                    {
                        return;
                    }
                    PmxNode node = m_pmx.NodeList[nodeIndex];

                    //インデックスを収集
                    List<int> bonLv = new List<int>(offIndices.Length);
                    List<int> morLv = new List<int>(offIndices.Length);
                    for (int i = 0; i < offIndices.Length; i++)
                    {
                        if (!node.ElementList.InRange(offIndices[i]))
                        {
                            continue;
                        }
                        PmxNode.NodeElement elm = node.ElementList[offIndices[i]];
                        if (elm.ElementType == PmxNode.ElementType.Bone)
                        {
                            bonLv.Add(elm.Index);
                        }
                        else if (elm.ElementType == PmxNode.ElementType.Morph)
                        {
                            morLv.Add(elm.Index);
                        }
                    }

                    //コピー
                    if (bonLv.Count <= 0 && morLv.Count <= 0)
                    {
                        return;
                    }
                    else if (bonLv.Count >= morLv.Count)
                    {
                        PmxIndexCopy.Copy(PmxIndexKind.Bone, bonLv.ToArray());
                    }
                    else
                    {
                        PmxIndexCopy.Copy(PmxIndexKind.Morph, morLv.ToArray());
                    }
                }
                catch (Exception)
                {
                }
            };

            //表示枠要素作成
            CMenuItem_NodeElement_AddFromIndex.Click += (sender, e) =>
            {
                try
                {
                    int nodeIndex = this.lstNode.SelectedIndex;
                    // Adds elements to the selected node from the clipboard, with bone indices
                    // checked before morph indices.
                    if (!m_pmx.NodeList.InRange(nodeIndex))
                    {
                        return;
                    }
                    PmxNode node = m_pmx.NodeList[nodeIndex];
                    if (PmxIndexCopy.IsCopy(PmxIndexKind.Bone, true))
                    {
                        // Copied bone indices are not added when the selected node is
                        // `m_pmx.ExpNode`; the click then does nothing, and copied morph indices
                        // are not tried instead. Morph indices can be added to any node.
                        if (m_pmx.ExpNode != node)
                        {
                            this.AddNodeElements(nodeIndex, PmxIndexCopy.GetIndices(),
                            PmxNode.ElementType.Bone);
                        }
                    }
                    else if (PmxIndexCopy.IsCopy(PmxIndexKind.Morph, true))
                    {
                        this.AddNodeElements(nodeIndex, PmxIndexCopy.GetIndices(),
                            PmxNode.ElementType.Morph);
                    }
                }
                catch (Exception)
                {
                }
            };

            //表示枠要素上
            EventHandler eventNodeElementUp = this.CMenuSwapRangeProc(this.lstNode,
                this.lstNodeElement, this.SwapNodeElement, this.SwapRangeNodeElement, true, false);
            CMenuItem_NodeElement_Up.Click += eventNodeElementUp;
            this.ledNodeElement.Event_Up += eventNodeElementUp;

            //表示枠要素最上部へ移動
            EventHandler eventNodeElementTop = this.CMenuSwapRangeProc(this.lstNode,
                this.lstNodeElement, this.SwapNodeElement, this.SwapRangeNodeElement, true, true);
            this.ledNodeElement.Event_Top += eventNodeElementTop;

            //表示枠要素下
            EventHandler eventNodeElementDown = this.CMenuSwapRangeProc(this.lstNode,
                this.lstNodeElement, this.SwapNodeElement, this.SwapRangeNodeElement, false, false);
            CMenuItem_NodeElement_Down.Click += eventNodeElementDown;
            this.ledNodeElement.Event_Down += eventNodeElementDown;

            //表示枠要素最下部へ移動
            EventHandler eventNodeElementBottom = this.CMenuSwapRangeProc(this.lstNode,
                this.lstNodeElement, this.SwapNodeElement, this.SwapRangeNodeElement, false, true);
            this.ledNodeElement.Event_Bottom += eventNodeElementBottom;

            //表示枠要素 すべて選択
            CMenuItem_NodeElement_SelectAll.Click += this.CMenuSelectAllProc(this.lstNodeElement);
        }

        /// <summary>
        /// 剛体のコンテキストメニューのイベント
        /// </summary>
        private void SetCMenuEvent_Body()
        {
            //剛体追加尻
            EventHandler eventBodyAdd = (sender, e) =>
            {
                try
                {
                    // Appends a new rigid body with a generated name at the end of `BodyList`. The
                    // same handler serves the menu item and the `ledBody` Add button.
                    PmxBody body = new PmxBody();
                    body.Name = CE.GetNewBodyName(m_pmx.BodyList);
                    this.InsertBody(body, m_pmx.BodyList.Count);

                }
                catch (Exception)
                {
                }
            };
            CMenuItem_Body_AddTail.Click += eventBodyAdd;
            this.ledBody.Event_Add += eventBodyAdd;

            //剛体挿入
            CMenuItem_Body_Add.Click += (sender, e) =>
            {
                try
                {
                    //挿入位置
                    int bodyIndex = this.lstBody.SelectedIndex;
                    // With no selection (-1) the body is appended; otherwise it is inserted at the
                    // selected position.
                    if (bodyIndex < 0)
                    {
                        bodyIndex = m_pmx.BodyList.Count;
                    }

                    //追加
                    PmxBody body = new PmxBody();
                    body.Name = CE.GetNewBodyName(m_pmx.BodyList);
                    this.InsertBody(body, bodyIndex);
                }
                catch (Exception)
                {
                }
            };

            //剛体削除
            EventHandler evnetBodyRemove = this.CMenuRemoveProc(this.lstBody,
                this.RemoveBodys);
            // The remove handler, built from `lstBody` and `RemoveBodys`, serves both the menu
            // item and the `ledBody` Delete button.
            CMenuItem_Body_Remove.Click += evnetBodyRemove;
            this.ledBody.Event_Delete += evnetBodyRemove;

            //剛体上
            EventHandler eventBodyUp = this.CMenuSwapRangeProc(this.lstBody,
                this.SwapBody, this.SwapRangeBody, true, false);
            // The body move handlers follow the same flag pairs as the other lists; Top and Bottom
            // are bound only to the `ledBody` buttons.
            CMenuItem_Body_Up.Click += eventBodyUp;
            this.ledBody.Event_Up += eventBodyUp;

            //剛体最上部へ移動
            EventHandler eventBodyTop = this.CMenuSwapRangeProc(this.lstBody,
                this.SwapBody, this.SwapRangeBody, true, true);
            this.ledBody.Event_Top += eventBodyTop;

            //剛体下
            EventHandler eventBodyDown = this.CMenuSwapRangeProc(this.lstBody,
                this.SwapBody, this.SwapRangeBody, false, false);
            CMenuItem_Body_Down.Click += eventBodyDown;
            this.ledBody.Event_Down += eventBodyDown;

            //剛体最下部へ移動
            EventHandler eventBodyBottom = this.CMenuSwapRangeProc(this.lstBody,
                this.SwapBody, this.SwapRangeBody, false, true);
            this.ledBody.Event_Bottom += eventBodyBottom;
            
            //剛体 すべて選択
            CMenuItem_Body_SelectAll.Click += this.CMenuSelectAllProc(this.lstBody);

            //剛体 インデックスコピー
            CMenuItem_Body_IndexCopy.Click += this.CMenuItemIndexCopyProc(this.lstBody,
                PmxIndexKind.Body);

            //剛体 ボーン名コピー
            CMenuItem_Body_SetNameFromBone.Click += (sender, e) =>
            {
                try
                {
                    //選択剛体
                    int[] bodIndices = GetSelectedIndices(this.lstBody, true);
                    // Renames each selected body after the bone it is attached to. An empty
                    // selection does nothing.
                    if (bodIndices.Length <= 0)
                    {
                        return;
                    }

                    //戻す用
                    LegacyUndoBuffer undo = UndoManager.ConvertUndoBuffer(
                        LegacyUndoType.EditProperty_Partial, 0);

                    //コピー
                    int editCnt = 0;
                    // The undo buffer is created before any rename. It is registered only if at
                    // least one name changed, so a click that changes nothing adds no undo step.
                    for (int i = 0; i < bodIndices.Length; i++)
                    {
                        //剛体
                        PmxBody body = m_pmx.BodyList.SafeGet(bodIndices[i]);
                        // `SafeGet` gives null for an index that does not fit the list; such
                        // bodies are skipped.
                        if (body == null)
                        {
                            continue;
                        }

                        //ボーン
                        PmxBone bone = m_pmx.BoneList.SafeGet(body.Bone);
                        // A body whose `Bone` index finds no bone in `BoneList` is skipped and
                        // keeps its name.
                        if (bone == null)
                        {
                            continue;
                        }

                        //名前
                        if (body.Name != bone.Name)
                        {
                            // Bodies whose name already equals the bone name are not counted. For
                            // example, 3 selected bodies where 1 already matches gives `editCnt`
                            // 2.
                            body.Name = bone.Name;
                            editCnt++;
                        }
                    }
                    // With no renames, the method returns before the undo entry is registered and
                    // before the list is refreshed.
                    if (editCnt <= 0)
                    {
                        return;
                    }

                    //undo
                    UndoManager.SetUndo(undo);

                    //表示
                    ReSelectListCtrl(this.lstBody, () =>
                    {
                        // The body list is rebuilt inside the callback passed to
                        // `ReSelectListCtrl`, which is given `lstBody`. The rebuild runs after the
                        // undo entry has been registered.
                        this.UpdateList_Body();
                    });
                }
                catch (Exception)
                {
                }
            };
        }
    }


}
