/*
 * Builds UV morphs from a texture sheet cut into a 2×2 or 4×4 grid of cells, working on the model
 * held by ParentView, which only Initialize sets. Each time the form is activated, the current
 * face or vertex selection is resolved to material indices, and creation is enabled only when
 * exactly one material is involved. An image loaded by dialog, drag and drop or the material's own
 * texture becomes a Bitmap that the preview cuts cells from. Creation can first set the selected
 * vertices' UVs inside cell 0, then adds one UV morph per remaining cell, points the material
 * texture at the image and can add a flip morph grouping the new morphs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using SlimDX;
using SlimDX.Direct3D9;

using PmxLib;
using PmxEditor;

namespace PmxViewForm
{
	// UV表情を半自動で作る機能

	/// <summary>
	/// UVSkinForm クラス
	/// </summary>
	partial class UVSkinForm : Form
	{
		/// <summary>
		/// 所属画面
		/// </summary>
		public PMXView ParentView { get; private set; }

		/// <summary>
		/// 全体プロパティー
		/// </summary>
		public PmxS Pmx { get { return ParentView.PmxDraw.Pmx; } }

		/// <summary>
		/// テクスチャ参照
		/// </summary>
		private Bitmap m_imag;
		/// <summary>
		/// Preview canvas sized to the picture box's client area; it is the picture box's Image, so
		/// drawing into it and invalidating updates the view. Disposed in Dispose.
		/// </summary>
		private Bitmap m_prevImag;

		/// <summary>
		/// Full path of the last loaded image; CreateUVMorph makes it relative to the PMX folder
		/// before storing it as the material texture.
		/// </summary>
		private string m_imagPath;

		/// <summary>
		/// 選択頂点序列
		/// </summary>
		private int[] m_selectedVertex;
		
		/// <summary>
		/// 選択面序列
		/// </summary>
		private int[] m_selectedFace;

		/// <summary>
		/// 分割数
		/// </summary>
		public int SplitCount
		{
			// Returns -1 when neither radio button is checked, and every caller treats a negative
			// count as nothing to do.
			get
			{
				if (this.rdSplit_4.Checked) return 4;
				if (this.rdSplit_16.Checked) return 16;

				return -1;
			}
		}

		/// <summary>
		/// 選択材質添字
		/// </summary>
		private int m_mx = -1;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public UVSkinForm()
		{
			this.InitializeComponent();
			this.FormClosing += new FormClosingEventHandler(this.Event_FormClosing);

			// 初期パネル: 右下
			this.cmbMorph_Panel.SelectedIndex = 3;

			// Created once here; Reset and SetPreviewIndex redraw this same bitmap rather than
			// replacing it.
			this.m_prevImag = new Bitmap(this.pictPreview.ClientSize.Width, this.pictPreview.ClientSize.Height);
			this.pictPreview.Image = this.m_prevImag;

			this.DragEnter += this.Event_DragEnter;
			this.DragDrop += this.Event_DragDrop;
			this.AllowDrop = true;
		}
		/// <summary>
		/// Must run before the form is used, since Pmx and every model access dereference
		/// ParentView.
		/// </summary>
		public void Initialize(PMXView view)
		{
			this.ParentView = view;
		}

		/// <summary>
		/// フォームクローズ前に呼ばれます
		/// </summary>
		private void Event_FormClosing(object sender, FormClosingEventArgs e)
		{
			// A user close only hides the form, so the loaded image and settings survive for the
			// next showing; other close reasons are let through.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				// 隠し窗口化.
				e.Cancel = true;
				this.Visible = false;
			}
		}

		/// <summary>
		/// リセット
		/// </summary>
		private void Reset()
		{
			// Returns the form to its startup state and disables the controls until SetCtrlState
			// finds a single material again.
			this.m_mx = -1;

			if (this.m_imag != null)
			{
				this.m_imag.Dispose();
				this.m_imag = null;
			}

			// Clears the preview to white, since the canvas is kept and only redrawn.
			using (Graphics g = Graphics.FromImage(this.m_prevImag))
			{
				g.FillRectangle(Brushes.White, this.pictPreview.ClientRectangle);
			}

			this.lblSelectMaterial.Text = "-";
			this.lblTexName.Text = "-";
			this.btnSetMaterialTex.Enabled = false;

			// 四枚割
			this.rdSplit_4.Checked = true;

			// 初期パネル: 右下
			this.cmbMorph_Panel.SelectedIndex = 3;

			// 名前クリア
			this.txtMorphNames.Text = "";

			// 設定の初期値
			this.chkSetUV_Selected.Checked = true;
			this.chkSkipNameEmpty.Checked = true;

			// トリム
			this.txtMargin_Side.Text = "0";
			this.txtMargin_Up.Text = "0";
			// UVオフセット
			this.txtUVOffset_U.Text = "0";
			this.txtUVOffset_V.Text = "0";

			this.txtPreviewNum.Text = "0";

			// control
			this.pnlCtrl.Enabled = false;
			this.btnSetMaterialTex.Enabled = false;
			this.lblPanel.Enabled = false;
			this.cmbMorph_Panel.Enabled = false;
			this.btnCreate.Enabled = false;
		}

		#region 材質把握
		/// <summary>
		/// 対象材質インデックス列を取得
		/// </summary>
		private int[] GetSubjectMaterialIndices()
		{
			// Also fills m_selectedFace and m_selectedVertex, which CreateUVMorph later uses, so
			// it must run before creation. Returns an empty array when the model has no materials,
			// vertices or faces, or when nothing is selected.
			PmxS pmx = this.ParentView.PmxDraw.Pmx;

			// 主題件数
			if ((pmx.MaterialList.Count <= 0) ||
				(pmx.VertexList.Count <= 0) ||
				(pmx.FaceList.Count <= 0) )
			{
				return new int[0];
			}

			// 選択面
			this.m_selectedFace = this.ParentView.PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
			// A face selection wins; only when no face is selected are faces derived from the
			// selected vertices.
			if (this.m_selectedFace.Length <= 0)
			{
				// 選択面がないから、頂点から把握していくので.
				
				this.m_selectedVertex = this.ParentView.PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
				if (this.m_selectedVertex.Length > 0)
				{
					this.m_selectedFace = CE.GetFaceIndex_Vertex(pmx, this.m_selectedVertex);
				}
			}
			else
			{ 
				// 面から頂点を取得.
				this.m_selectedVertex = new List<int>( CE.GetVertexIndex_Face(pmx.FaceList, new List<int>(this.m_selectedFace)) ).ToArray();
			}

			// 選択面なし
			if (this.m_selectedFace.Length <= 0) return new int[0];
			
			// 面→材質対応表
			int[] faceMap = CE.GetFaceMaterialMap(pmx);

			// 重複を除いて材質を収集
			Dictionary<int,int> dic = new Dictionary<int,int>();
			// dic acts as a seen-set while mxList keeps first-seen order; faces in materials 2, 0,
			// 2 give [2, 0].
			List<int> mxList = new List<int>();
			for (int i = 0; i < this.m_selectedFace.Length; i++)
			{
				int fx = this.m_selectedFace[i];

				// Face indices outside the map are skipped instead of throwing.
				if (faceMap.InRange(fx))
				{
					// 材質添字
					int mx = faceMap[fx];

					if (!dic.ContainsKey(mx))
					{
						dic.Add(mx, 0);
						mxList.Add(mx);
					}
				}
			}

			return mxList.ToArray();
		}

		#endregion

		#region コントロール状態

		/// <summary>
		/// Refreshing on every activation picks up selection changes made in the main view
		/// meanwhile; errors are swallowed.
		/// </summary>
		private void UVSkinForm_Activated(object sender, EventArgs e)
		{
			try
			{
				this.SetCtrlState();
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// コントロール状態を設定
		/// </summary>
		private void SetCtrlState()
		{
			int[] mxIndices = this.GetSubjectMaterialIndices();

			// Cleared first so m_mx is non-negative only when exactly one material is selected.
			this.m_mx = -1;

			bool ctrlFlag = false;
			bool texFlag = false;
			
			string txt = "";
			this.lblSelectMaterial.ForeColor = SystemColors.ControlText;

			// No material shows "-", one shows its name and enables the controls, several show a
			// red warning and leave everything disabled.
			if (mxIndices.Length <= 0)
			{
				txt = "-";
			}
			else if (mxIndices.Length == 1)
			{
				this.m_mx = mxIndices[0];
				PmxMaterial mat = this.Pmx.MaterialList.SafeGet(this.m_mx);
				if (mat != null)
				{
					txt = mat.Name;
					// The material-texture button is enabled only when the material names a
					// texture.
					if (!string.IsNullOrEmpty(mat.Tex)) texFlag = true;
				}

				ctrlFlag = true;
			}
			else
			{
				txt = "!复数材质变成了对象.";
				this.lblSelectMaterial.ForeColor = Color.Red;
			}

			this.lblSelectMaterial.Text = txt;
			this.pnlCtrl.Enabled = ctrlFlag;

			this.btnSetMaterialTex.Enabled = texFlag;

			this.lblPanel.Enabled = ctrlFlag;
			this.cmbMorph_Panel.Enabled = ctrlFlag;
			this.btnCreate.Enabled = ctrlFlag;
		}
		#endregion

		#region 画像読込
		/// <summary>
		/// Returns silently when no Direct3D device exists. Loads through Direct3D, then writes mip
		/// level 0 out as BMP into a stream that GDI+ decodes into the Bitmap.
		/// </summary>
		public void LoadImag(string path)
		{
			Device dv = this.ParentView.PmxDraw.Manager.Direct3DDevice;
			if (dv == null) return;
			
			Texture texture = null;
			try
			{
				texture = Texture.FromFile(dv, path);
			}
			catch
			{
				// On a failed load the previous image stays in place.
				MessageBox.Show("图像文件载入失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			Surface surface = texture.GetSurfaceLevel(0);
			DataStream stream = Surface.ToStream(surface, ImageFileFormat.Bmp);

			// The old bitmap is released before being replaced.
			if (this.m_imag != null)
			{
				this.m_imag.Dispose();
				this.m_imag = null;
			}
			this.m_imag = (Bitmap)Image.FromStream(stream);

			surface.Dispose();
			surface = null;
			texture.Dispose();
			texture = null;

			this.lblTexName.Text = Path.GetFileName(path);
			this.m_imagPath = path;

			// Resets the preview to cell 0 and simulates Return so the cell is drawn through the
			// same path as typed input.
			this.txtPreviewNum.Text = 0.ToString();
			this.txtPreviewNum_KeyDown(this, new KeyEventArgs(Keys.Return));
		}

		/// <summary>
		/// [テクスチャ画像読込] click しました
		/// </summary>
		private void btnLoadTex_Click(object sender, EventArgs e)
		{
			try
			{
				string pmxPath = this.Pmx.FilePath;

				using (OpenFileDialog fd = new OpenFileDialog())
				{
					// The dialog opens in the model's folder when the model has a file path.
					if (!string.IsNullOrEmpty(pmxPath)) fd.InitialDirectory = Path.GetDirectoryName(pmxPath);

					if (fd.ShowDialog() != DialogResult.OK) return;

					this.LoadImag(fd.FileName);
				}
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// コントロールにドロップ中
		/// </summary>
		private void Event_DragEnter(object sender, DragEventArgs e)
		{
			// ドラッグされてきたものがファイルかどうか調べる
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				// ファイルの場合はCopyを適用
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				// ファイル以外は受け付けない
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// コントロールのD&Dしました
		/// </summary>
		private void Event_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
				// ドラッグ＆ドロップされたデータがファイルの場合のみ処理する
				string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop, false);
				// Only the first dropped file is loaded.
				foreach (string path in fileNames)
				{					
					this.LoadImag(path);
					break;		// 先頭のみ.
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// [←材質Tex] click しました
		/// </summary>
		private void btnSetMaterialTex_Click(object sender, EventArgs e)
		{
			try
			{
				PmxMaterial mat = this.Pmx.MaterialList.SafeGet(this.m_mx);
				if (mat != null && !string.IsNullOrEmpty(mat.Tex))
				{
					// The texture path is the model's directory joined with the material's Tex
					// value.
					string path = Path.GetDirectoryName(this.Pmx.FilePath) + "\\" + mat.Tex;
					if (File.Exists(path)) 
					{
						this.LoadImag(path);
					}
					else
					{
						MessageBox.Show("材质质地图像文件不存在.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
				}
			}
			catch (Exception)
			{

			}
		}
		#endregion

		#region preview
		/// <summary>
		/// Cells are numbered row-major: column ix % n and row ix / n, with n 2 or 4. Example: 16
		/// cells on a 512×512 image, ix 6 → column 2, row 1, cell 128×128, rectangle
		/// (256,128,128,128); trims 8 side and 4 up give (264,132,112,120). The cell is stretched
		/// to fill the whole preview.
		/// </summary>
		private void SetPreviewIndex(int ix)
		{
			if (this.m_imag == null)
			{
				return;
			}
			// 分割数
			int split = this.SplitCount;
			if (split < 0) return;
			
			// 1枠サイズ
			Size splitSize = new Size();
			if (split == 4)
			{
				splitSize = new Size(this.m_imag.Width / 2, this.m_imag.Height / 2);
			}
			else if (split == 16)
			{
				splitSize = new Size(this.m_imag.Width / 4, this.m_imag.Height / 4);
			}
			
			// 枠位置
			int ix2 = 0;
			int iy = 0;
			if (split == 4)
			{
				ix2 = ix % 2;
				iy = ix / 2;
			}
			else if (split == 16)
			{
				ix2 = ix % 4;
				iy = ix / 4;
			}
			
			// 元画像の枠Rect
			Rectangle splitRect = new Rectangle();
			splitRect.X = ix2 * splitSize.Width;
			splitRect.Y = iy * splitSize.Height;
			splitRect.Size = splitSize;
			
			int marginSide = 0, marginUp = 0;
			// Unparsable trims fall back to 0, since TryParse sets the out value to 0 on failure.
			Int32.TryParse(this.txtMargin_Side.Text, out marginSide);
			Int32.TryParse(this.txtMargin_Up.Text, out marginUp);
			
			splitRect.X += marginSide;
			splitRect.Y += marginUp;
			// The trim is removed from both edges, so width shrinks by twice the side margin.
			splitRect.Size = new Size(splitRect.Size.Width - (marginSide * 2), splitRect.Size.Height - (marginUp * 2));
			
			using (Graphics g = Graphics.FromImage(this.m_prevImag))
			{
				Rectangle targetRect = new Rectangle(Point.Empty, this.m_prevImag.Size);
			
				g.DrawImage(this.m_imag, targetRect, splitRect, GraphicsUnit.Pixel);
			}
			
			pictPreview.Invalidate(true);
		}

		/// <summary>
		/// プレビュー再描画
		/// </summary>
		private void UpdatePreview()
		{
			// All redraws reuse the Return-key path, so they share its parsing and range check.
			this.txtPreviewNum_KeyDown(this, new KeyEventArgs(Keys.Return));
		}

		/// <summary>
		/// プレビュー番号入力
		/// </summary>
		private void txtPreviewNum_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// 分割数
				int split = this.SplitCount;
				if (split < 0) return;
					
				if (e.KeyCode == Keys.Return)
				{
					int i = -1;
					if (Int32.TryParse(this.txtPreviewNum.Text, out i))
					{
						// Indices at or above the cell count are ignored, leaving the previous
						// drawing.
						if (i < split) SetPreviewIndex(i);
					}
				}
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// [&lt;&lt;] click しました
		/// </summary>
		private void btnPreview_Prev_Click(object sender, EventArgs e)
		{
			try
			{
				// 分割数
				int split = this.SplitCount;
				if (split < 0) return;
				
				int i = -1;
				if (Int32.TryParse(this.txtPreviewNum.Text, out i))
				{
					i--;
					// Stepping stays within 0 to split-1; at either end the click does nothing.
					if ((0 <= i) && (i < split))
					{
						this.txtPreviewNum.Text = i.ToString();
						this.UpdatePreview();
					}
				}
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// [&gt;&gt;] click しました
		/// </summary>
		private void btnPreview_Next_Click(object sender, EventArgs e)
		{
			try
			{
				// 分割数
				int split = this.SplitCount;
				if (split < 0) return;
				
				int i = -1;
				if (Int32.TryParse(this.txtPreviewNum.Text, out i))
				{
					i++;
					if ((0 <= i) && (i < split))
					{
						this.txtPreviewNum.Text = i.ToString();
						this.UpdatePreview();
					}
				}
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// [4] Checked 変更
		/// </summary>
		private void rdSplit_4_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				int i = -1;

				// 範囲外なら先頭へ
				if (Int32.TryParse(this.txtPreviewNum.Text, out i))
				{
					// Going back to 4 cells moves an index above 3 to 0; switching to 16 needs no
					// check because every index below 4 still fits.
					if (i > 3)
					{
						i = 0;
						this.txtPreviewNum.Text = i.ToString();
					}
				}

				this.UpdatePreview();
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// [16] Checked 変更
		/// </summary>
		private void rdSplit_16_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				this.UpdatePreview();
			}
			catch (Exception)
			{

			}
		}
		#endregion

		#region 作成
		/// <summary>
		/// 生成本体
		/// </summary>
		private bool CreateUVMorph()
		{
			// Requires a loaded image, a single resolved material with selected vertices, a valid
			// split count and a model saved to a file.
			if (this.m_imag == null) return false;
			if ((this.m_mx < 0) || (this.m_selectedVertex.Length <= 0)) return false;

			// 分割数
			int split = this.SplitCount;
			if (split < 0) return false;

			// ファイルパスが必要 (材質テクスチャ設定のため)
			if (string.IsNullOrEmpty(this.Pmx.FilePath))
			{
				MessageBox.Show("为了保持材质质地 请暂且保持PMX.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			// Undo 保存
			LegacyUndoBuffer undo = this.ParentView.PmxDraw.UndoManager.ConvertUndoBuffer(LegacyUndoType.Other, 0);

			// topUV is one cell's size in UV space (0.5 for 4 cells, 0.25 for 16) and baseUV is
			// cell 0's top-left corner; ix and iy become the cell size in pixels.
			Vector2 baseUV = Vector2.Zero;
			Vector2 topUV = new Vector2(1.0f, 1.0f);
			
			// 1枠サイズ
			int ix = m_imag.Width;
			int iy = m_imag.Height;
			if (split == 4)
			{
				topUV *= 0.5f;
				ix = ix / 2;
				iy = iy / 2;
			}
			else if (split == 16)
			{
				topUV *= 0.25f;
				ix = ix / 4;
				iy = iy / 4;
			}
			
			// UVセッティング
			if (this.chkSetUV_Selected.Checked)
			{
				Vector2 range = baseUV;
				Vector2 range2 = topUV;

				int marginSide = 0, marginUp = 0;
				Int32.TryParse(this.txtMargin_Side.Text, out marginSide);
				Int32.TryParse(this.txtMargin_Up.Text, out marginUp);
				
				if (marginSide != 0)
				{
					// Converts the pixel trim to UV: cell width 0.25, 128 px and 8 px trim give
					// 0.015625, added to the left bound and taken from the right.
					float mS = (topUV.X * marginSide) / ix;
					range.X += mS;
					range2.X -= mS;
				}
				if (marginUp != 0)
				{
					float mV = (topUV.Y * marginUp) / iy;
					range.Y += mV;
					range2.Y -= mV;
				}

				// The current device's world, view and projection transforms and its viewport are
				// what ties the mapping to the camera at the moment of creation.
				Device dv = this.ParentView.PmxDraw.Manager.Direct3DDevice;

				// ビューポート
				Viewport vp = dv.Viewport;

				// WVP行列
				Matrix totalMat = dv.GetTransform(TransformState.World) * dv.GetTransform(TransformState.View) * dv.GetTransform(TransformState.Projection);

				// 選択頂点を画面に投影してUVへ割り当て
				CE.DecalUVMapping(this.Pmx, this.m_selectedVertex, totalMat, vp, range, range2);
			}

			// 差分UVに対する計算準備
			int split2X, split2Y;
			// One offset per cell except cell 0: column times cell width and row times cell
			// height, plus the user offset. With 4 cells: i=1 → (0.5,0), i=2 → (0,0.5), i=3 →
			// (0.5,0.5).
			List<Vector2> translateUVList = new List<Vector2>(split - 1);
			Vector2 offsetUV = Vector2.Zero;
			// An unparsable offset leaves that component at 0.
			float.TryParse(this.txtUVOffset_U.Text, out offsetUV.X);
			float.TryParse(this.txtUVOffset_V.Text, out offsetUV.Y);

			if (split == 4)
			{
				for (int i = 1; i < 4; i++)
				{
					split2X = i % 2;
					split2Y = i / 2;

					translateUVList.Add(new Vector2(topUV.X * split2X, topUV.Y * split2Y) + offsetUV);
				}
			}
			else if (split == 16)
			{
				for (int i = 1; i < 16; i++)
				{
					split2X = i % 4;
					split2Y = i / 4;

					translateUVList.Add(new Vector2(topUV.X * split2X, topUV.Y * split2Y) + offsetUV);
				}
			}

			// パネル
			int panel = this.cmbMorph_Panel.SelectedIndex + 1;
			// The combo index 0–3 becomes panel 1–4; anything else falls back to 1.
			if (!CP.InRange(1, 4, panel))
			{
				panel = 1;
			}

			// 名前一覧
			string[] morphNames = this.txtMorphNames.Text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

			// 空名スキップ
			bool skipFlag = this.chkSkipNameEmpty.Checked;

			// Morph count before this run, so the flip morph groups only morphs created here.
			int joinBeginIndex = this.Pmx.MorphList.Count;

			// モーフ追加
			for (int i = 0; i < translateUVList.Count; i++)
			{
				// Name line i belongs to cell i+1. A blank or missing line yields "UVSkin" plus
				// the number, or, with skipping on, no morph for that cell.
				string mfName = "UVSkin" + (i + 1).ToString();

				if (morphNames.InRange(i))
				{
					if (!string.IsNullOrEmpty(morphNames[i]))
					{
						mfName = morphNames[i];
					}
					else if (skipFlag) continue;
				}
				else if (skipFlag) continue;

				PmxMorph morph = new PmxMorph();
				morph.Name = mfName;
				morph.Kind = PmxMorph.OffsetKind.UV;
				morph.Panel = panel;

				// オフセット追加
				Vector4 addUV = new Vector4(translateUVList[i].X, translateUVList[i].Y, 0.0f, 0.0f);
				for (int iv = 0; iv < this.m_selectedVertex.Length; iv++)
				{
					// Every selected vertex gets the same UV delta, with the extra two components
					// zero.
					morph.OffsetList.Add(new PmxUVMorph(this.m_selectedVertex[iv], addUV));
				}

				// 挿入
				this.Pmx.MorphList.Add(morph);

				// 顯示枠に追加.
				if (this.Pmx.ExpNode != null)
				{
					// The new morph is the last in the list, so Count - 1 is its index.
					this.Pmx.ExpNode.ElementList.Add(PmxNode.NodeElement.MorphElement(this.Pmx.MorphList.Count - 1));
				}
			}

			// 材質テクスチャ指定.
			string morphTexPath = this.m_imagPath;
			// Strips the model's folder prefix to make the path relative; an image outside that
			// folder keeps its full path.
			morphTexPath = morphTexPath.Replace( Path.GetDirectoryName(this.Pmx.FilePath) + "\\", "" );
			// The material now uses the loaded image, so the morph offsets move its UVs between
			// cells of that sheet.
			this.Pmx.MaterialList[m_mx].Tex = morphTexPath;

			// 統合(フリップ)
			if (this.chkJoin.Checked)
			{
				// Groups each morph added in this run at ratio 1, and is added only if at least
				// one morph was created.
				PmxMorph mf = new PmxMorph();
				mf.Name = "UVSkinFlip";
				mf.Kind = PmxMorph.OffsetKind.Flip;
				mf.Panel = panel;

				for (int i = joinBeginIndex; i < this.Pmx.MorphList.Count; i++)
				{
					mf.OffsetList.Add(new PmxGroupMorph() { Index = i, Ratio = 1.0f });
				}

				// 要素があれば追加.
				if (mf.OffsetList.Count > 0)
				{
					this.Pmx.MorphList.Add(mf);
				}
			}

			// 反映
			this.ParentView.PmxDraw.UndoManager.SetUndo(undo);
			// After the undo entry is stored, the model is rebuilt and the morph and frame-node
			// views are flagged to refresh.
			this.ParentView.PmxDraw.UpdateModel();
			this.ParentView.PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);
			this.ParentView.PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.FrameNode, true);

			return true;
		}
		/// <summary>
		/// [表情モーフ作成] click しました
		/// </summary>
		private void btnCreate_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.CreateUVMorph())
				{
					MessageBox.Show("制作完成了.", "结果", MessageBoxButtons.OK);
				}
			}
			catch (Exception)
			{

			}
		}
		#endregion

		/// <summary>
		/// 文字列入力終了
		/// </summary>
		private void txtMargin_Side_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// Trim changes redraw the preview only when Return is pressed.
				if (e.KeyCode == Keys.Return)
				{
					this.UpdatePreview();
				}
			}
			catch (Exception)
			{

			}
		}

		private void txtMargin_Up_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Return)
				{
					this.UpdatePreview();
				}
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// uv設定checkbox表示切替.
		/// </summary>
		private void chkSetUV_Selected_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// Trims matter only when the initial UVs are set, so their fields follow this
				// checkbox.
				bool s = this.chkSetUV_Selected.Checked;
				
				this.lblMarginSide.Enabled = s;
				this.lblMarginUp.Enabled = s;
				this.txtMargin_Side.Enabled = s;
				this.txtMargin_Up.Enabled = s;
			}
			catch (Exception)
			{

			}
		}

		private void btnClear_Click(object sender, EventArgs e)
		{
			try
			{
				// The dialog offers only OK, so Reset runs once it is closed.
				MessageBox.Show("要初始化所有设定吗？", "确认", MessageBoxButtons.OK);

				this.Reset();
			}
			catch (Exception)
			{

			}
		}
	}
}
