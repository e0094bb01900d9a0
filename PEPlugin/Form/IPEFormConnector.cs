using System;
using PEPlugin.Pmd;

namespace PEPlugin.Form
{
    // メインフォーム コネクター
    public interface IPEFormConnector
    {
        // ファイル操作
        void Close();
        void InitializePMD();
        /// <summary>
        /// Open, import and append report success as a bool; the Save methods return nothing, so a
        /// failed save is not reported here.
        /// </summary>
        bool OpenPMDFile(string path);
        bool ImportXFile(string path);
        bool AppendPMDFile(string path);
        bool AppendXFile(string path);
        void SavePMDFile(string path);
        void SaveMaterialName(string path);
        void InitializePMX();
        bool OpenPMXFile(string path);
        void SavePMXFile(string path);

        /// <summary>
        /// 指定ページのリストを読み直す
        /// </summary>
        void UpdateList(UpdateObject page);

        // リストボックスの要素数
        int VertexItemsCount { get; }
        /// <summary>
        /// Most counts pair by name with a Selected...Index property below; Morph, Node and
        /// NodeElement have a count but no selection property here.
        /// </summary>
        int FaceItemsCount { get; }
        int MaterialItemsCount { get; }
        int BoneItemsCount { get; }
        int IKItemsCount { get; }
        int IKLinkItemsCount { get; }
        int ExpressionItemsCount { get; }
        int ExpressionOffsetItemsCount { get; }
        int FrameExpressionItemsCount { get; }
        int FrameBoneItemsCount { get; }
        int FrameBone_BoneItemsCount { get; }
        int BodyItemsCount { get; }
        int JointItemsCount { get; }
        int MorphItemsCount { get; }
        int NodeItemsCount { get; }
        int NodeElementItemsCount { get; }

        // リストボックスの選択
        int SelectedTabPage { get; set; }
        int SelectedVertexIndex { get; set; }
        int SelectedFaceIndex { get; set; }
        int SelectedMaterialIndex { get; set; }
        /// <summary>
        /// Material is the only list with multi-selection access; these indices are read and set
        /// apart from SelectedMaterialIndex.
        /// </summary>
        int[] GetSelectedMaterialIndices();
        void SetSelectedMaterialIndices(int[] indices);
        int SelectedBoneIndex { get; set; }
        int SelectedIKIndex { get; set; }
        int SelectedIKLinkIndex { get; set; }
        int SelectedExpressionIndex { get; set; }
        int SelectedExpressionOffsetIndex { get; set; }
        int SelectedFrameExpressionIndex { get; set; }
        int SelectedFrameBoneIndex { get; set; }
        int SelectedFrameBone_BoneIndex { get; set; }
        int SelectedBodyIndex { get; set; }
        int SelectedJointIndex { get; set; }

        // 元に戻す・やり直し
        void Undo();
        /// <summary>
        /// UndoCount and RedoCount let a caller check for something to undo or redo before calling
        /// Undo or Redo.
        /// </summary>
        int UndoCount { get; }
        void Redo();
        int RedoCount { get; }

        // ウィンドウ
        System.Drawing.Point Location { get; set; }
        bool TopMost { get; set; }
        bool EnableFacePage { get; set; }

        // 表示色
        System.Drawing.Color[] GetBoneKindColors();
        System.Drawing.Color[] GetExpressionCategoryColors();
        System.Drawing.Color[] GetBodyModeColors();
        System.Drawing.Color[] GetBodyGroupColors();

        bool EnableTexUpdateWatch { get; set; }
        bool PmxFormActivate { get; set; }
    }
}
