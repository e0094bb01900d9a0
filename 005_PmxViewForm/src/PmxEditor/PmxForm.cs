using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Xaml;
using SlimDX;
using VectorConvert.EasyConvert;
using Forms = System.Windows.Forms;
using Size = System.Drawing.Size;
using Point = System.Drawing.Point;
using MouseEventHandler = System.Windows.Forms.MouseEventHandler;
using PmxLib;
using PmdExportLib;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Form;
using WpfControlHost;
using VmdViewLib;
using PmxEditor.Properties;
using System.Diagnostics;

namespace PmxEditor
{
    partial class PmxForm : Form, IPXPmxConnector, IPEPmdConnector, IPEFormConnector
    {
        const int UndoMaxCount = 512;
        const int UndoCutDownCount = UndoMaxCount / 2;
        const string DefaultFormText = "Pmx編集";

        Dictionary<Control, TextBox[]> ValueCopyTable;

        bool m_lockUndo = false;

        PmxS m_pmx;

        PmxViewForm.StateView m_infoView;
        TagEditForm m_tagEdit;

        bool m_onClearGC = false;

        SoftBodyConfig sbConfig;

        TextBox txtJointExplain;

        bool m_initFlag = false;

        bool m_listEventSkip = false;

        public PmxForm()
        {
            InitializeComponent();
            SetTextBox();
            Setting_BlockIndexToContigiousMorph(null, null);
            this.grpVertex_Weight.Width = 285;
            this.grpFaceProc.Width = 285;
            txtJointExplain = new TextBox();
            txtJointExplain.ReadOnly = true;
            txtJointExplain.Size = new Size(512, 572);
            txtJointExplain.Location = new Point(0, 24);
            txtJointExplain.Multiline = true;
            txtJointExplain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            txtJointExplain.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtJointExplain.WordWrap = false;
            txtJointExplain.Font = this.txtJoint_Jump.Font;
            txtJointExplain.Visible = false;
            this.grpJoint_PosRot.Controls.Add(txtJointExplain);
            this.btnJoint_Explain.Left = this.grpJoint_PosRot.Width / 2 - this.btnJoint_Explain.Width / 2;
            Misc.LoadList(this.cmbMaterial_SphMode, Res.MaterialSphList);
            this.jeModelInfo.Tag = this.lblInfo_PmxVer;
            this.ValueCopyTable = new Dictionary<Control, TextBox[]>();
            {
                Rectangle area = new Rectangle(1, 1, 1, 1);
                this.pictTex.Tag = area;
                this.pictSph.Tag = area;
                this.pictToon.Tag = area;
                this.pictMaterial_Dif.Tag = area;
                this.pictMaterial_Spe.Tag = area;
                this.pictMaterial_Amb.Tag = area;
                this.pictMaterial_EdgeCol.Tag = area;
                this.pictMaterial_Dif.Tag = new Rectangle(1, 1, 30, 10);
                this.pictBodyMode1.Tag = new Rectangle();
                this.pictBodyMode2.Tag = new Rectangle();
                this.pictBodyMode3.Tag = new Rectangle();
            }

            this.ledMaterial.AfterOperate += PmxForm_UpdateEventHandler;
            this.ledBone.AfterOperate += PmxForm_UpdateEventHandler;
            this.ledMorph.AfterOperate += PmxForm_UpdateEventHandler;
            this.ledNode.AfterOperate += PmxForm_UpdateEventHandler;
            this.ledBody.AfterOperate += PmxForm_UpdateEventHandler;
            this.ledJoint.AfterOperate += PmxForm_UpdateEventHandler;
            this.ledSoftBody.AfterOperate += PmxForm_UpdateEventHandler;
            this.ledMorphOffset.AfterOperate += PmxForm_UpdateEventHandler;
            this.ledNodeElement.AfterOperate += PmxForm_UpdateEventHandler;
        }

        void SetTextBox()
        {
            #region Textbox Set
            this.lstVertexHost.Child = new ListCtrl(this);
            this.lstVertexHost.Size = new Size(500, 0);
            this.lstVertexHost.Dock = DockStyle.Fill;
            this.lstVertexHost.Margin = new System.Windows.Forms.Padding(0);
            this.lstVertexHost.MarginTop = new Thickness(0, 0, 0, -5);

            this.lstFaceHost.Child = new ListCtrl(this);
            this.lstFaceHost.Size = new Size(500, 0);
            this.lstFaceHost.Dock = DockStyle.Fill;
            this.lstFaceHost.Margin = new System.Windows.Forms.Padding(0);
            this.lstFaceHost.MarginTop = new Thickness(0, 0, 0, -5);

            this.lstMorphOffsetHost.Child = new ListCtrl(this);
            this.lstMorphOffsetHost.Size = new Size(570, 0);
            this.lstMorphOffsetHost.Dock = DockStyle.Fill;
            this.lstMorphOffsetHost.Margin = new System.Windows.Forms.Padding(0);
            this.lstMorphOffsetHost.MarginTop = new Thickness(0, 0, 0, -5);
            this.splitContainer1.SplitterDistance = 140;

            this.pictTex.BorderStyle = BorderStyle.FixedSingle;
            this.pictTex.ContextMenuStrip = this.contextValueCopy;
            this.pictTex.MouseDoubleClick += new MouseEventHandler(pictTex_MouseDoubleClick);
            this.pictTex.MouseMove += new MouseEventHandler(pictTexSph_MouseMove);
            this.pictSph.BorderStyle = BorderStyle.FixedSingle;
            this.pictSph.ContextMenuStrip = this.contextValueCopy;
            this.pictSph.MouseDoubleClick += new MouseEventHandler(pictSph_MouseDoubleClick);
            this.pictSph.MouseMove += new MouseEventHandler(pictTexSph_MouseMove);
            this.pictToon.BorderStyle = BorderStyle.FixedSingle;
            this.pictToon.ContextMenuStrip = this.contextValueCopy;
            this.pictToon.MouseDoubleClick += new MouseEventHandler(pictToon_MouseDoubleClick);
            this.pictToon.MouseMove += new MouseEventHandler(pictTexSph_MouseMove);

            this.pictMaterial_Dif.BorderStyle = BorderStyle.FixedSingle;
            this.pictMaterial_Dif.ContextMenuStrip = this.contextValueCopy;
            this.pictMaterial_Dif.MouseDoubleClick += new MouseEventHandler(pictDif_MouseDoubleClick);
            this.pictMaterial_Dif.MouseMove += new MouseEventHandler(pictDifSpeAmbEdge_MouseMove);
            this.pictMaterial_Spe.BorderStyle = BorderStyle.FixedSingle;
            this.pictMaterial_Spe.ContextMenuStrip = this.contextValueCopy;
            this.pictMaterial_Spe.MouseDoubleClick += new MouseEventHandler(pictSpe_MouseDoubleClick);
            this.pictMaterial_Spe.MouseMove += new MouseEventHandler(pictDifSpeAmbEdge_MouseMove);
            this.pictMaterial_Amb.BorderStyle = BorderStyle.FixedSingle;
            this.pictMaterial_Amb.ContextMenuStrip = this.contextValueCopy;
            this.pictMaterial_Amb.MouseDoubleClick += new MouseEventHandler(pictAmb_MouseDoubleClick);
            this.pictMaterial_Amb.MouseMove += new MouseEventHandler(pictDifSpeAmbEdge_MouseMove);
            this.pictMaterial_EdgeCol.BorderStyle = BorderStyle.FixedSingle;
            this.pictMaterial_EdgeCol.ContextMenuStrip = this.contextValueCopy;
            this.pictMaterial_EdgeCol.MouseDoubleClick += new MouseEventHandler(pictEdgeCol_MouseDoubleClick);
            this.pictMaterial_EdgeCol.MouseMove += new MouseEventHandler(pictDifSpeAmbEdge_MouseMove);

            this.elementHost3.Child = new ListCtrl(this);
            this.elementHost3.Size = new Size(365, 94);
            this.elementHost3.Dock = DockStyle.Fill;
            this.elementHost3.Margin = new System.Windows.Forms.Padding(0);
            this.elementHost3.MarginTop = new Thickness(0, 0, 0, -5);

            this.cmbJoint_AxisDir.SelectedIndex = 0;

            this.txtInfo_Comment.Margin = new System.Windows.Forms.Padding(0);

#if DEBUG
            //全項目にContextMenuがあるか調べる
            foreach (Control item in this.Controls)
            {
                CheckContextMenuStrip(item);
            }
#endif
            #endregion
        }

#if DEBUG
        void CheckContextMenuStrip(Control conrol)
        {
            if (conrol is TabControl)
            {
                foreach (TabPage item in conrol.Controls)
                {
                    CheckContextMenuStrip(item);
                }
            }
            else if (!(conrol is Panel || conrol is GroupBox || conrol is MenuStrip))
            {
                ContextMenuStrip c = conrol.ContextMenuStrip;
                ListCtrl l = conrol as ListCtrl;
                if (l != null) return;
                if (c == null) System.Diagnostics.Debug.WriteLine(conrol.Name);
            }
        }
#endif


        #region IPXPmxConnector メンバ

        /// <summary>
        /// PMXEditor本体から現在のモデルへのポインタを返す関数
        /// </summary>
        /// <returns></returns>
        public IPXPmx GetCurrentPmx()
        {
            if (this.m_initFlag == true) return this.m_pmx;
            return null;
        }

        /// <summary>
        /// プラグインからアーカイヴ内部のファイル列挙用(選択コンボボックス用)
        /// </summary>
        /// <param name="type"><br />　1=頂点数が引数sizeと一致するPmdのテクスチャファイル。<br />
        ///                    　3=WaveファイルまたはBitmapファイル<br />byte[]データを返すこと</param>
        /// <param name="arg">typeが1の時は頂点数</param>
        /// <returns>選択文字列コンボボックス用の文字列リスト</returns>
        public string[] IPEGetArchiveFileName(int type, int arg)
        {
            return this.m_pmx.IPEGetArchiveFileName(type, arg);
        }

        /// <summary>
        /// プラグインからアーカイヴ内部のファイルを読み出す関数
        /// </summary>
        /// <param name="selecttype"><br />　1=頂点数が引数sizeと一致するPmdのテクスチャファイル。<br />
        ///                    　3=WaveファイルまたはBitmapファイル<br />byte[]データを返すこと</param>
        /// <param name="arg">typeが1の時は頂点数</param>
        /// <param name="fname">アーカイブ内ファイル一覧ダイアログで選択された文字列</param>
        /// <returns>読み出したファイルのバイナリデータ</returns>
        public byte[] IPEGetArchiveFileData(int selecttype, int arg, string fname)
        {
            return this.m_pmx.IPEGetArchiveFileData(selecttype, arg, fname);
        }

        /// <summary>
        /// PMXEditorの全UpdateEventを呼び出す
        /// </summary>
        public void ListUpdateAll()
        {
            if (this.m_initFlag == false) return;

            {
                int offi = 0;
                if (ListCtrl.IsHostCtrl(this.lstVertexHost)) offi = 1;
                this.m_pmx.Vertex.ListUpdate(this.lstVertexHost, this.lblVertex_Count, offi);
            }
            {
                int offi = 0;
                if (ListCtrl.IsHostCtrl(this.lstFaceHost)) offi = 1;
                this.m_pmx.Face.ListUpdate(this.lstFaceHost, this.lblFace_Count, offi);
            }
            this.ledMaterial.Update();
            this.ledBone.Update();
            this.ledMorph.Update();
            this.ledNode.Update();
            this.ledBody.Update();
            this.ledJoint.Update();
            this.ledSoftBody.Update();
        }

        #endregion


        #region IPEPmdConnector メンバ

        public IPEPmd CreatePmd()
        {
            if (this.m_pmx.IsEnable == false) return null;
            return PmxCreateToPmd.Create(this.m_pmx);
        }

        #endregion
    }
}
