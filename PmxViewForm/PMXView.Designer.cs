namespace PmxViewForm
{
    internal partial class PMXView : System.Windows.Forms.Form, PEPlugin.View.IPXPmxViewConnector, PEPlugin.View.IPEPMDViewConnector, PEPlugin.View.IPESizableWindowConnector, PEPlugin.View.IPEBaseWindowConnector, PEPlugin.View.IPXBodyJointVisibleChange
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (m_vmdView != null)
            {
                m_vmdView.Close();
                m_vmdView = null;
            }
            if (FxWatcher != null)
            {
                FxWatcher.Dispose();
                FxWatcher = null;
            }
            if(FxView != null)
            {
                FxView.Close();
                FxView = null;
            }
            if (UVSkinView != null)
            {
                UVSkinView.Close();
                UVSkinView = null;
            }
            if (SkeletonView != null)
            {
                SkeletonView.Close();
                SkeletonView = null;
            }
            if (PrimitiveView != null)
            {
                PrimitiveView.Close();
                PrimitiveView = null;
            }
            if (MappingView != null)
            {
                MappingView.Close();
                MappingView = null;
            }
            if (GuideView != null)
            {
                GuideView.Close();
                GuideView = null;
            }
            if (EditExtensionView != null)
            {
                EditExtensionView.Close();
                EditExtensionView = null;
            }
            if (EditView != null)
            {
                EditView.Close();
                EditView = null;
            }
            if (SelectView != null)
            {
                SelectView.Close();
                SelectView = null;
            }
            if (ObjectSelect != null)
            {
                ObjectSelect.Close();
                ObjectSelect = null;
            }
            if (SettingView != null)
            {
                SettingView.Close();
                SettingView = null;
            }
            if (SubView != null)
            {
                SubView.Close();
                SubView = null;
            }
            if (TransView != null)
            {
                TransView.Dispose();
                TransView = null;
            }
            if (PmxDraw != null)
            {
                PmxDraw.Dispose();
                PmxDraw = null;
            }
            
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.ExtMenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_File;
        private SDXLib.SingleBufferedPictureBox pict1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_View;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Config;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_ObjectEdit;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Edit;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Update;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectAllObject;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_VertexShow;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Undo;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Redo;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SubView;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_ShowAllVertex;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_TransformView;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_VertexGuide;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_WeightMapping;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectVertex;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_EdgeScale;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_EdgeScale_Set0;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_EdgeScale_Set1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CollectVertex;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_VertexSelectFace;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_UnvisibleVertex;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_ShowNonEdge;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraRotateOrg;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraRotateOrg_Init;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraRotateOrg_Vertex;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraRotateOrg_Bone;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_MirrorModel;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Weight;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Weight_Init;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Weight_MirrorVertex;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Weight_SelectedInit;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectHalfModel;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectHalfModel_Right;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectHalfModel_Left;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Info;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_ShowVmdView;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem15;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Weight_Average;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Weight_AverageWeek;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Weight_AverageWeekValue;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Normal;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Normal_Avg;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Normal_NearAvg;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectFace;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem17;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectFace_Reverse;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectFace_Delete;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem18;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Normal_Reverse;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem19;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectFace_SelectVertex;
        private PmxEditor.ViewToolCtrl vtCtrl;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem20;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem21;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_OptionVisible;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private CameraCtrl cmCtrl1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_ObjectSelect;
        private System.Windows.Forms.ToolStripLabel tbTitle1_Select;
        private System.Windows.Forms.ToolStripButton tbObj1_Vertex;
        private System.Windows.Forms.ToolStripButton tbObj2_Face;
        private System.Windows.Forms.ToolStripButton tbObj3_Bone;
        private System.Windows.Forms.ToolStripButton tbObj4_Body;
        private System.Windows.Forms.ToolStripButton tbObj5_Joint;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel tbTitle2_Region;
        private System.Windows.Forms.ToolStripButton tbRegion1_Box;
        private System.Windows.Forms.ToolStripButton tbRegion2_Arc;
        private System.Windows.Forms.ToolStripButton tbRegion3_Face;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel tbTitle3_Operate;
        private System.Windows.Forms.ToolStripButton tbOp1_Setting;
        private System.Windows.Forms.ToolStripButton tbOp2_Object;
        private System.Windows.Forms.ToolStripButton tbOp3_Mask;
        private System.Windows.Forms.ToolStripButton tbOp4_Edit;
        private System.Windows.Forms.ToolStripButton tbOp5_Weight;
        private System.Windows.Forms.ToolStripButton tbOp6_Guide;
        private System.Windows.Forms.ToolStripButton tbOp7_Sub;
        private System.Windows.Forms.ToolStripButton tbOp8_Transform;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraRotateOrg_Face;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem23;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_UV_CreateDecal;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_UV_SetDecalRange;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectFace_Truncate;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem24;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_UndoSelectObject;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectBone;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Bone_ChildSelect;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Bone_Mirror;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Bone_CreateIK;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CreateBodyJoint_NotUnVisible;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CreateBody_Bone;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CreateBody_Calc;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CreateJoint;
        private System.Windows.Forms.ToolStripButton tbRegion0_Point;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectObject;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_RemoveBBJ;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem14;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SetObjectPos_Guid;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem16;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_NearVertexJoin;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_RemoveVertex;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem25;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SeparateShareVertex;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_VertexJoin;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem26;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_PrimitiveView;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem27;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectFace_Truncate_SeparateVertex;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectFace_SetVertex_FaceNormal;
        private SDXLib.SingleBufferedPictureBox pict2;
        private SDXLib.SingleBufferedPictureBox pict3;
        private SDXLib.SingleBufferedPictureBox pict4;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem28;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_MultiView;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SplitView;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_InitSplit;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem29;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_FixSplitBorder;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem30;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SyncMultiOrtho;
        private OrthoCameraCtrl cmCtrl2;
        private OrthoCameraCtrl cmCtrl3;
        private OrthoCameraCtrl cmCtrl4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton tbOpC1_Handle;
        private System.Windows.Forms.ToolStripButton tbOpC2_MultiView;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectFace_Exclude;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem31;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_ExtensionEdit;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem32;
        private System.Windows.Forms.ToolStripButton tbOp9_EditExtension;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem33;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SetObjectPos_Guid_XYZ;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem34;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SetObjectPos_Guid_X;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SetObjectPos_Guid_Y;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SetObjectPos_Guid_Z;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Bone_Middle;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Bone_Duplicate;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem36;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectFace_ExpandSharedFaces;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Bone_Selecting;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem37;
        private System.Windows.Forms.ExtToolStrip tsOperate;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SetObjectPos_GuidPos;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SetObjectPos_GuidPos_XYZ;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SetObjectPos_GuidPos_X;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SetObjectPos_GuidPos_Y;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SetObjectPos_GuidPos_Z;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem38;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectFace_DeleteNG;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectFace_DeleteSame;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectFace_DeleteSame_Material;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem39;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CreateMirrorObject;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem40;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectMostNear;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectNear;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem41;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Weight_SDEF;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Weight_BDEF;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_VertexUVCopy;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem42;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem43;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Bone_SetLocal;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Bone_ResetLocal;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Bone_DuplicateChild;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem35;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Bone_LinkOp;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Normal_AvgFaceNormal;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem45;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem44;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_EdgeScale_Set;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem46;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Bone_FixAxis;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_UVSkin;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem47;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_UVSkinCreate;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem48;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_UVSkin_JoinTex;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem49;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Bone_ToDirCopy;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Object_CopyPos;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Object_SetPos;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Object_SetPosFromClip;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem50;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_EditAnchor;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem51;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CreateBodyJoint;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_FreeSTView;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem52;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_ReloadEffect;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Weight_QDEF;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Vertex_AddObject;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Vertex_AddObject_Bone;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Vertex_AddObject_WeightBone;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Vertex_AddObject_Body_Sphere;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Vertex_AddObject_Body_Box;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem53;
        private System.Windows.Forms.ToolStripButton tbOpC3_EffectDraw;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_EffectDraw;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_EffectSetting;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem54;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_MoveCursor;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem22;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Test;
        private System.Windows.Forms.ToolStripButton tbRegion4_Phi;
        private System.Windows.Forms.ToolStripButton tbRegion5_Free;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectFace_SwapDiag;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Weight_SetAll;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Weight_SetAtPosition;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Weight_SetAtAxis;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem55;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Weight_Set_OnlySelectedBone;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Weight_Set_AtFace;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_VertexJoin_AvgNormal;

        private VmdViewLib.VMDViewForm m_vmdView;
        private System.EventHandler fn;
        private bool m_updateFlag;
        private bool m_initFlag;
        private PmxEditor.LegacyUndoManager m_undoManager;
        public PmxEditor.FileUpdateSync FxWatcher;
    }
}
