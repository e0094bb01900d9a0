/*
 * Declares the PmxSkeletonView form's controls, its lookup tables, a few state fields and its
 * teardown. The controls include menus, a tool strip, the tvBoneAnchor tree, the anchor property
 * editors, mask and exception text boxes, and four context menus. The lookup tables come in pairs:
 * one maps TreeNode to int and the other maps int back to TreeNode, so a clicked node and a stored
 * index can each reach the other with one dictionary lookup. The Dispose override releases the
 * ColorDlg field, the image list and the components container, then hands off to the base Form.
 * Because both released fields are set to null, a second Dispose call skips them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using PmxLib;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.Vmd;
using PEPlugin.View;
using PEPlugin.Form;
using System.Collections.Concurrent;


using SlimDX;
using SlimDX.Direct3D9;
using PmxEditor;

namespace PmxViewForm
{
    internal partial class PmxSkeletonView : Form
    {

#region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// The menu bar and the tool strip use the ExtMenuStrip and ExtToolStrip types rather than
        /// the stock MenuStrip and ToolStrip. MenuItem_File, MenuItem_View and MenuItem_Edit are
        /// fields of the ToolStripMenuItem type.
        /// </summary>
        private ExtMenuStrip menuStrip1;
        private ToolStripMenuItem MenuItem_File;
        private ToolStripMenuItem MenuItem_View;
        private ToolStripMenuItem MenuItem_Edit;
        private ExtToolStrip toolStrip1;
        private ToolStripButton tbAnchorVisible;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton tbAnchorSelect;
        private Panel pnlBase;
        private ToolStripMenuItem MenuItem_Undo;
        private ToolStripMenuItem MenuItem_Redo;
        private ToolStripSeparator toolStripMenuItem1;
        private Label label1;
        /// <summary>
        /// tvBoneAnchor is the TreeView control. The bone and anchor tables further down use
        /// TreeNode objects as keys.
        /// </summary>
        private TreeView tvBoneAnchor;
        private TextBox txtAnchorName;
        private Label label2;
        private Label lblAnchorType;
        private Label label3;
        private ComboBox cmbBone;
        private Label lblBone;
        private ComboBox cmbWeightMode;
        private Label lblWeightMode;
        private ComboBox cmbVertexIndex;
        /// <summary>
        /// grpVertex is the GroupBox declared alongside the X, Y and Z position text boxes and the
        /// R text box with their labels. chkFixR is a CheckBox declared next to the R value.
        /// </summary>
        private GroupBox grpVertex;
        private Label lblVertex_PosZ;
        private Label lblVertex_PosY;
        private TextBox txtVertex_PosX;
        private Label lblVertex_PosX;
        private TextBox txtVertex_PosY;
        private TextBox txtVertex_PosZ;
        private CheckBox chkFixR;
        private TextBox txtVertex_R;
        private Label lblVertex_R;
        private Button btnSetBone;
        private CheckBox chkEditFix;
        private Label label7;
        private Label lblMirrorAnchor;
        private Label label8;
        private PictureBox pictColor;
        private GroupBox grpMask;
        /// <summary>
        /// The four LContextLabel fields are declared next to four TextBox fields: vertex and
        /// material exception lists, and vertex and material mask lists.
        /// </summary>
        private LContextLabel lblExtVertex;
        private LContextLabel lblExtMaterial;
        private LContextLabel lblMaskVertex;
        private LContextLabel lblMaskMaterial;
        private TextBox txtExceptVertex;
        private TextBox txtExceptMaterial;
        private TextBox txtMaskVertex;
        private TextBox txtMaskMaterial;
        private Panel pnlCtrl;
        /// <summary>
        /// cmBone, cmAnchorNode, cmMaterial and cmVertex are the four ContextMenuStrip fields.
        /// Their items carry the CMenuItem_ prefix, while menu bar items carry MenuItem_.
        /// </summary>
        private ContextMenuStrip cmBone;
        private ToolStripMenuItem CMenuItem_Bone_AddAnchor;
        private ToolStripMenuItem CMenuItem_Bone_AddAnchor_Cube;
        private ToolStripMenuItem CMenuItem_Bone_AddAnchor_Sphere;
        private ToolStripMenuItem CMenuItem_Bone_AddAnchor_Cylinder;
        private ToolStripMenuItem CMenuItem_Bone_AddAnchor_Capsule;
        private ContextMenuStrip cmAnchorNode;
        private ToolStripMenuItem CMenuItem_Node_AddAnchor;
        private ToolStripMenuItem CMenuItem_Node_AddAnchor_Cube;
        private ToolStripMenuItem CMenuItem_Node_AddAnchor_Sphere;
        private ToolStripMenuItem CMenuItem_Node_AddAnchor_Cylinder;
        private ToolStripMenuItem CMenuItem_Node_AddAnchor_Capsule;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem CMenuItem_Node_RemoveAnchor;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem CMenuItem_Node_Up;
        private ToolStripMenuItem CMenuItem_Node_Down;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem MenuItem_InitializeAnchor;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem MenuItem_ReleaseAnchor;
        private ToolStripMenuItem MenuItem_LoadSkeleton;
        private ToolStripMenuItem MenuItem_SaveSkeleton;
        private ToolStripSeparator toolStripMenuItem6;
        private ComboBox cmbWeightGuide;
        private Label lblWeightGuide;
        private ToolStripMenuItem CMenuItem_Anchor_AllVisible;
        private ToolStripMenuItem CMenuItem_Anchor_AllUnvisible;
        private ToolStripMenuItem MenuItem_SetWeight;
        private ToolStripMenuItem MenuItem_SetWeight_Bone;
        private ToolStripSeparator toolStripMenuItem11;
        private ToolStripMenuItem MenuItem_SetWeight_AllAnchor;
        private ToolStripMenuItem MenuItem_SetWeight_Anchor;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem CMenuItem_Anchor_SelectVertex;
        private ToolStripMenuItem CMenuItem_Anchor_SelectVertexAll;
        private ToolStripMenuItem CMenuItem_Anchor_ChangeShape;
        private ToolStripMenuItem CMenuItem_Anchor_ChangeShape_Cube;
        private ToolStripMenuItem CMenuItem_Anchor_ChangeShape_Sphere;
        private ToolStripMenuItem CMenuItem_Anchor_ChangeShape_Cylinder;
        private ToolStripMenuItem CMenuItem_Anchor_ChangeShape_Capsule;
        private ToolStripSeparator toolStripMenuItem10;
        private ContextMenuStrip cmMaterial;
        private ToolStripMenuItem CMenuItem_Material_Set;
        private ToolStripMenuItem CMenuItem_Material_Add;
        private ToolStripSeparator toolStripMenuItem13;
        private ToolStripMenuItem CMenuItem_Material_Clear;
        private ContextMenuStrip cmVertex;
        private ToolStripMenuItem CMenuItem_Vertex_Set;
        private ToolStripMenuItem CMenuItem_Vertex_Add;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem CMenuItem_Vertex_Clear;
        private ToolStripMenuItem CMenuItem_Anchor_OnlyVisible;
        private ToolStripMenuItem CMenuItem_Vertex_Select;
        private ToolStripSeparator toolStripMenuItem14;
        private ToolStripMenuItem CMenuItem_Material_Show;
        private ToolStripSeparator toolStripMenuItem12;
        private ToolStripMenuItem MenuItem_AutoMaskSelect;
        private ToolStripMenuItem MenuItem_SyncSelectBone;
        private ToolStripMenuItem MenuItem_SyncSelectVertex;
        private ToolStripSeparator toolStripMenuItem15;
        private ToolStripSeparator toolStripMenuItem17;
        private ToolStripMenuItem CMenuItem_MaterialEx_Set;
        private ToolStripMenuItem CMenuItem_MaterialEx_Add;
        private ToolStripMenuItem CMenuItem_Anchor_AddMirror;
        private ToolStripMenuItem CMenuItem_Anchor_MirrorTo;
        private ToolStripSeparator toolStripMenuItem9;
        private ToolStripMenuItem MenuItem_SelectBone;
        private ToolStripSeparator toolStripMenuItem16;
        private ToolStripMenuItem MenuItem_AddAnchor;
        private ToolStripMenuItem MenuItem_AddAnchor_Cube;
        private ToolStripMenuItem MenuItem_AddAnchor_Sphere;
        private ToolStripMenuItem MenuItem_AddAnchor_Cylinder;
        private ToolStripMenuItem MenuItem_AddAnchor_Capsule;
        private ToolStripLabel toolStripLabel2;
        private ToolStripButton tbSetWeight_Visible;
        private ToolStripButton tbSetWeight_All;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem MenuItem_MirrorEditSync;
        private ToolStripSeparator toolStripMenuItem20;
        private ToolStripMenuItem CMenuItem_Node_DupliAnchor;
        /// <summary>
        /// btnVertex_S1 through btnVertex_S6 are six buttons declared beside lblVertexFace.
        /// </summary>
        private Button btnVertex_S6;
        private Button btnVertex_S5;
        private Button btnVertex_S4;
        private Button btnVertex_S3;
        private Button btnVertex_S2;
        private Button btnVertex_S1;
        private Label lblVertexFace;
        private ToolStripSeparator toolStripMenuItem21;
        private ToolStripMenuItem CMenuItem_Node_AddChildAnchor;
        private ToolStripMenuItem CMenuItem_Node_AddChildAnchor_Cube;
        private ToolStripMenuItem CMenuItem_Node_AddChildAnchor_Sphere;
        private ToolStripMenuItem CMenuItem_Node_AddChildAnchor_Cylinder;
        private ToolStripMenuItem CMenuItem_Node_AddChildAnchor_Capsule;
        private ToolStripMenuItem MenuItem_SelectAnchor;
        private ToolStripMenuItem MenuItem_Anchor_AddMirror;
        private ToolStripMenuItem MenuItem_Anchor_MirrorTo;
        private ToolStripMenuItem MenuItem_AddAnchor_NonSize;
        private ToolStripSeparator toolStripMenuItem33;
        private ToolStripMenuItem MenuItem_Anchor_SelectedVisible;
        private ToolStripMenuItem MenuItem_Anchor_AllVisible;
        private ToolStripMenuItem MenuItem_Anchor_AllUnvisible;
        private ToolStripMenuItem MenuItem_Anchor_Weight;
        /// <summary>
        /// MenuItem_Anchor_Weight holds the weight mode items. B2S and S2B come first, then, after
        /// a separator, the ToB1, ToB2, ToB4, ToS and ToQ items.
        /// </summary>
        private ToolStripMenuItem MenuItem_WeightMode_B2S;
        private ToolStripMenuItem MenuItem_WeightMode_S2B;
        private ToolStripSeparator toolStripMenuItem18;
        private ToolStripMenuItem MenuItem_WeightMode_ToB1;
        private ToolStripMenuItem MenuItem_WeightMode_ToB2;
        private ToolStripMenuItem MenuItem_WeightMode_ToB4;
        private ToolStripMenuItem MenuItem_WeightMode_ToS;
        private ToolStripMenuItem MenuItem_Anchor_Guide;
        private ToolStripMenuItem MenuItem_Guide_Axis;
        private ToolStripMenuItem MenuItem_Guide_Distance;
        private ToolStripSeparator toolStripMenuItem23;
        private ToolStripMenuItem MenuItem_Guide_None;
        private ToolStripSeparator toolStripMenuItem22;
        private ToolStripMenuItem MenuItem_SaveSkeletonAll;
        private CheckBox chkEnableWeight;
        private ToolStripMenuItem MenuItem_Update;
        private ToolStripSeparator toolStripMenuItem19;
        private ToolStripSeparator toolStripMenuItem24;
        private ToolStripMenuItem MenuItem_Anchor_Weight_Enable;
        private ToolStripMenuItem MenuItem_Anchor_Weight_Disable;
        private ToolStripSeparator toolStripMenuItem26;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem MenuItem_Anchor_FixPos;
        private ToolStripMenuItem MenuItem_Anchor_FixPosCancel;
        private ToolStripMenuItem MenuItem_ColorIcon;
        private ToolStripSeparator toolStripMenuItem25;
        private ToolStripMenuItem MenuItem_WeightMapAnchorCreate;
        private ToolStripSeparator toolStripMenuItem27;
        private ToolStripMenuItem MenuItem_SelectCheckedBone;
        private ToolStripSeparator toolStripMenuItem28;
        private ToolStripSeparator toolStripMenuItem29;
        private ToolStripMenuItem CMenuItem_Bone_CheckAll;
        private ToolStripMenuItem CMenuItem_Bone_NonCheckAll;
        private ToolStripMenuItem MenuItem_SelectCheckedAnchor;
        private ToolStripMenuItem MenuItem_Anchor_ClearMask;
        private ToolStripMenuItem MenuItem_Anchor_ClearMask_All;
        private ToolStripSeparator toolStripMenuItem31;
        private ToolStripMenuItem MenuItem_Anchor_ClearMask_Material;
        private ToolStripMenuItem MenuItem_Anchor_ClearMask_MaterialEx;
        private ToolStripSeparator toolStripMenuItem36;
        private ToolStripMenuItem MenuItem_Anchor_ClearMask_Vertex;
        private ToolStripMenuItem MenuItem_Anchor_ClearMask_VertexEx;
        private ToolStripSeparator toolStripMenuItem30;
        private ToolStripMenuItem MenuItem_WeightMode_ToQ;

#endregion


        /// <summary>
        /// m_nodeToBoneTable and m_boneToNodeTable form a pair read in opposite directions. If an
        /// entry is added to or removed from one without the other, a lookup from that side finds
        /// nothing or returns a node that no longer matches.
        /// </summary>
        private Dictionary<TreeNode, int> m_nodeToBoneTable;
        private Dictionary<int, TreeNode> m_boneToNodeTable;

        /// <summary>
        /// The anchor pair works the same way as the bone pair, keyed by an int anchor index on the
        /// m_acToNodeTable side. Both sides of a pair need the same change at the same time.
        /// </summary>
        private Dictionary<TreeNode, int> m_nodeToAnchorTable;
        private Dictionary<int, TreeNode> m_acToNodeTable;

        /// <summary>
        /// m_rootNode and m_nullNode are plain TreeNode references. They have no entries in the
        /// tables above unless code adds them.
        /// </summary>
        private TreeNode m_rootNode;
        private TreeNode m_nullNode;

        /// <summary>
        /// m_imagList is an ImageList owned by the form. Dispose clears and frees it, then sets it
        /// to null.
        /// </summary>
        private ImageList m_imagList;
        /// <summary>
        /// m_initFlag and m_editFlag both start false when the form is constructed.
        /// </summary>
        private bool m_initFlag = false;
        private bool m_editFlag = false;
        /// <summary>
        /// m_acImageIndex is an int that starts at 0.
        /// </summary>
        private int m_acImageIndex = 0;

        /// <summary>
        /// m_cmenu holds a ValueCopyContextMenu instance.
        /// </summary>
        private ValueCopyContextMenu m_cmenu;

        /// <summary>
        /// The ColorDlg and m_imagList releases run for either value of disposing, so they also run
        /// when disposing is false. Only the components container waits for disposing to be true.
        /// base.Dispose comes last so the Form tears down its own handles after these members are
        /// released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The null check lets Dispose run more than once: after the first call ColorDlg is
            // null and this block is skipped.
            if (ColorDlg != null)
            {
                ColorDlg.Dispose();
                ColorDlg = null;
            }
            // Same pattern as ColorDlg. The null test guards a repeated call, and the field is
            // cleared afterwards.
            if (m_imagList != null)
            {
                // The image collection is emptied before the ImageList itself is disposed. Setting
                // the field to null afterwards keeps later calls from touching a disposed list.
                m_imagList.Images.Clear();
                m_imagList.Dispose();
                m_imagList = null;
            }

            // The components container is only disposed on the disposing path, and only if it was
            // created. A null container is left alone.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call always runs, whatever the earlier checks found. It receives the same
            // disposing flag this method was given.
            base.Dispose(disposing);
        }
    }
}
