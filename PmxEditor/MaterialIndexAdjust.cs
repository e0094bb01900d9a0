using System;
using System.Collections.Generic;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// 材質の追加・削除・移動に合わせて材質番号の参照（材質モーフ）を直す
    /// Call it before the material list itself is changed, with the index the edit is made at.
    /// A material morph offset on -1 (all materials) is left as it is; an offset on a removed
    /// material is dropped, since -1 would make it apply to all materials.
    /// </summary>
    static class MaterialIndexAdjust
    {
        /// <summary>
        /// 材質番号の参照を直す
        /// </summary>
        /// <param name="pmx">対象モデル</param>
        /// <param name="type">編集の種類（Add以外の挿入はInsert）</param>
        /// <param name="index">編集する材質の位置</param>
        public static void AutoAdjustMaterialIndex(Pmx pmx, MaterialEditType type, int index)
        {
            Func<int, int> conv;
            switch (type)
            {
                case MaterialEditType.Add:
                    // 末尾への追加は既存の番号を変えない
                    return;
                case MaterialEditType.Remove:
                    conv = (i) => (i == index) ? int.MinValue : (i > index ? i - 1 : i);
                    break;
                case MaterialEditType.MoveUp:
                    conv = (i) => (i == index) ? index - 1 : (i == index - 1 ? index : i);
                    break;
                case MaterialEditType.MoveDown:
                    conv = (i) => (i == index) ? index + 1 : (i == index + 1 ? index : i);
                    break;
                default:
                    // 挿入: index以降が1つずつ後ろへ
                    conv = (i) => (i >= index) ? i + 1 : i;
                    break;
            }
            foreach (var morph in pmx.MorphList)
            {
                if (!morph.IsMaterial) continue;
                var list = morph.OffsetList;
                for (int k = list.Count - 1; k >= 0; k--)
                {
                    int mx = list[k].Index;
                    if (mx < 0) continue;
                    int nx = conv(mx);
                    if (nx == int.MinValue) list.RemoveAt(k);
                    else list[k].Index = nx;
                }
            }
        }
    }
}
