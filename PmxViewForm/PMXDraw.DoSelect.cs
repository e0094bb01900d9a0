/*
 * Implements point, box, circle and image-mask selection of vertices, bones, rigid bodies, joints
 * and anchor vertices in the model view, plus a depth-based narrowing of the current selection.
 * Each handler first has m_pPosManager rebuild the screen-space positions for its element kind,
 * then filters those positions by the hit shape and by visibility. It then merges the hits with
 * the existing selection according to AppendObject and passes the final array to
 * SetSelectedIndices. The Create*Position call comes first because every later read indexes into
 * the array it fills.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using PmxEditor;
using PmxLib;
using SlimDX;
using SlimDX.Direct3D9;

namespace PmxViewForm
{
	internal partial class PMXDraw : IDisposable
	{
		//=================================
		//モデルの選択
		//---------------------------------

		#region 選択処理群
		/// <summary>
		/// 剛体を任意位置の距離が最も近い場所から選択する
		/// </summary>
		/// <param name="p"></param>
		/// <param name="app"></param>
		void PointSelect_Body(Point p, AppendObject app)
		{
			// Rebuilds the body screen positions; the position copy, the visibility lookup and the
			// ray test below all index into this array.
			this.m_pPosManager.CreateBodyPosition();

			//とりあえず近い座標の頂点を探す
			float x = p.X;
			float y = p.Y;

			//Rigid対応
			int l = this.m_pPosManager.BodyPosition.Length;
			// Positions and visibility flags are copied into parallel arrays and handed together
			// to GetMostNearIndex, so Option_Body.Visible must be at least as long as
			// BodyPosition.
			var ps = new Vector3[l];
			var fs = new bool[l];
			for(int i = 0; i < l; i++)
			{
				ps[i] = this.m_pPosManager.BodyPosition[i];
				fs[i] = Option_Body.Visible[i];
			}
			// The array always starts with exactly one entry; a negative result means no candidate
			// and is turned into an empty array just below.
			int[] indx = new int[] { CE.GetMostNearIndex(ps, fs, x, y) };

			//チェック
			//非数値
			Device device = this.m_manager.Direct3DDevice;
			if(indx.Length > 0)
			{
				if(indx[0] < 0)
					indx = new int[0];
				else
				{
					//マウスの指す座標は、変換行列で変更すべし
					Vector3 rayPos;
					Vector3 ray;
					// GetScreenZRay is called while the body's own matrix is combined into the
					// device world transform, so the ray it returns depends on that body's
					// placement. The saved world matrix is put back straight afterwards so later
					// drawing is unaffected.
					Matrix world = device.GetTransform(TransformState.World);
					int ii = indx[0];
					device.SetTransform(
						TransformState.World,
						Option_Body.SolidObject[ii].WorldMatrix * world
						);
					CE.GetScreenZRay(device, p, out rayPos, out ray);
					device.SetTransform(TransformState.World, world);

					// Being nearest on screen is not enough: the ray must also cross body ii,
					// otherwise the click selects nothing, and in replace mode that clears the
					// body selection.
					if(!Option_Body.IsRayCrossBody(rayPos, ray, ii, true))
					{
						indx = new int[0];
					}
				}
			}

			//要素単位のプロパティ更新
			switch(app)
			{
				// Add merges the hits into the current selection and Remove subtracts them. Any
				// other AppendObject value falls through, so indx replaces the selection as it
				// stands.
				case AppendObject.Add:
					//追加
					indx = CP.ComposeIndices(Option_Body.SelectedIndices, indx);
					break;
				case AppendObject.Remove:
					//取り除き
					indx = CP.RemoveIndices(Option_Body.SelectedIndices, indx);
					break;
			}
			// An empty indx combined with replace mode clears the body selection.
			this.SetSelectedIndices(SelectObjectType.Body, indx);
		}

		/// <summary>
		/// ジョイントを任意位置の距離が最も近い場所から選択する
		/// </summary>
		/// <param name="p"></param>
		/// <param name="app"></param>
		void PointSelect_Joint(Point p, AppendObject app)
		{
			// Rebuilds the joint screen positions before they are copied below.
			this.m_pPosManager.CreateJointPosition();

			//とりあえず近い座標の頂点を探す
			float x = p.X;
			float y = p.Y;
			int length = this.m_pPosManager.JointPosition.Length;
			var ps = new Vector3[length];
			var fs = new bool[length];
			for(int i = 0; i < length; i++)
			{
				ps[i] = this.m_pPosManager.JointPosition[i];
				// A joint counts as hidden when its index is a key in UnvisibleTable, and its flag
				// is then false.
				fs[i] = Option_Joint.UnvisibleTable.ContainsKey(i) ? false : true;
			}
			int[] indx = new int[] { CE.GetMostNearIndex(ps, fs, x, y) };

			//チェック
			//非数値
			if(indx.Length > 0)
			{
				// A negative index means no candidate. Otherwise IsRayCrossJoint tests the click
				// point against that joint, and a miss empties the result. The ray test runs only
				// when the index is not in UnvisibleTable.
				if(indx[0] < 0)
					indx = new int[0];
				else if(!Option_Joint.UnvisibleTable.ContainsKey(indx[0]))
				{
					//レイの当たり判定をして
					if(!Option_Joint.IsRayCrossJoint(
						m_manager.Direct3DDevice, p, indx[0]))  //外れてたら空
						indx = new int[0];
				}
			}

			//要素単位のプロパティ更新
			switch(app)
			{
				case AppendObject.Add:
					//追加
					indx = CP.ComposeIndices(Option_Joint.SelectedIndices, indx);
					break;
				case AppendObject.Remove:
					//取り除き
					indx = CP.RemoveIndices(Option_Joint.SelectedIndices, indx);
					break;
			}
			SetSelectedIndices(SelectObjectType.Joint, indx);
		}

		/// <summary>
		/// 任意位置の座標を最も近い(複数選択の時は範囲内の)場所から選択する
		/// </summary>
		/// <param name="p"></param>
		void PointSelect_Anchor(Point p, AppendObject app)
		{
			// Rebuilds the anchor-vertex screen positions used by both the square hit test and the
			// ray fallback.
			this.m_pPosManager.CreateAnchorVertexPosition();

			// The hit square is PointSize pixels wide and centred on the click. For example,
			// PointSize 7 gives W=7 and W/2=3, so the rectangle starts at (p.X-3, p.Y-3) and is
			// 7x7.
			int W = (int)Option_Anchor.PointSize;
			Rectangle r = new Rectangle(
				p - new Size(W / 2, W / 2),
				new Size(W, W)
				);
			int[] indx = Option_Anchor.GetIndices_HighLevel(r, this.m_pPosManager.AnchorVertexPosition);
			// Only the first hit is kept, so a click on overlapping anchor vertices selects one of
			// them.
			if(indx.Length > 1)
			{
				int ix = indx[0];
				indx = new int[] { ix };
			}

			//なければアンカーも見てみる
			if(indx.Length <= 0)
			{
				// When no anchor vertex lies under the cursor, a screen ray is cast and the
				// anchors themselves are tested; a hit selects all vertices belonging to that
				// anchor.
				Vector3 rayPos;
				Vector3 ray;
				CE.GetScreenZRay(this.m_manager.Direct3DDevice, p, out rayPos, out ray);

				int anchorIndex = Option_Anchor.GetRayCrossAnchor(rayPos, ray);
				if(anchorIndex >= 0)
				{
					WeightAnchorManager skeleton = Option_Anchor.Pmx.Skeleton.AnchorManager;
					// The index from the ray test is checked against AnchorList, and the anchor is
					// checked for null, before it is used.
					if(skeleton.AnchorList.InRange(anchorIndex))
					{
						Anchor anchor = skeleton[anchorIndex];

						if(anchor != null)
						{
							// Listeners of the anchor-selected event are notified before the
							// anchor's vertex indices are collected.
							if(m_anchorSelected != null)
								//デバイスアンカー設定イベントを処理する
								m_anchorSelected(this, new AnchorSelectedEventArgs(anchorIndex));

							indx = skeleton.GetAnchorVertexIndices(anchorIndex);

							//本体が視線判定回転アンカーの場合は、最後のインデックスを省いて返す
							if(anchor is IRAnchor && (anchor as IRAnchor).FixR)
							{
								// For an IRAnchor with FixR set, the last vertex index is dropped.
								// For example, indices {4,5,6} become {4,5}.
								int[] a = new int[indx.Length - 1];
								for(int i = 0; i < a.Length; i++)
									a[i] = indx[i];
								indx = a;
							}
						}
					}
				}
			}
			//要素単位のプロパティ更新
			switch(app)
			{
				// For anchors, Add and Remove work against SelectedVertexIndices rather than an
				// anchor list.
				case AppendObject.Add:
					//追加
					indx = CP.ComposeIndices(Option_Anchor.SelectedVertexIndices, indx);
					break;
				case AppendObject.Remove:
					//取り除き
					indx = CP.RemoveIndices(Option_Anchor.SelectedVertexIndices, indx);
					break;
			}
			SetSelectedIndices(SelectObjectType.AnchorVertex, indx);
		}

		/// <summary>
		/// 範囲選択で頂点を拾う
		/// </summary>
		void BoxSelect_Vertex(Rectangle r, AppendObject app)
		{
			// Rebuilds the vertex screen positions; GetVertexIndices returns the vertices whose
			// projected position falls inside r.
			this.m_pPosManager.CreateVertexPosition();
			int[] selectindices = Option_VertexEf.GetVertexIndices(r, this.m_pPosManager.VertexPosition);

			//要素単位のプロパティ更新
			switch(app)
			{
				// For vertices, the current selection is read with EnumSelected(true) and
				// converted to an array to serve as the base for Add and Remove.
				case AppendObject.Add:
					//追加
					selectindices = CP.ComposeIndices(Option_VertexEf.EnumSelected(true).ToArray(), selectindices);
					break;
				case AppendObject.Remove:
					//取り除き
					selectindices = CP.RemoveIndices(Option_VertexEf.EnumSelected(true).ToArray(), selectindices);
					break;
			}
			SetSelectedIndices(SelectObjectType.Vertex, selectindices);
		}

		/// <summary>
		/// 範囲選択でボーンを拾う
		/// </summary>
		void BoxSelect_Bone(Rectangle r, AppendObject app)
		{
			// The currently selected bone index is read before positions are rebuilt. It is passed
			// as startindex to GetIndexList together with the ShowUnVisibleBone setting.
			int startindex = this.GetSelectedIndex(SelectObjectType.Bone);
			this.m_pPosManager.CreateBonePosition();
			int[] selectindices = Option_Bone.GetIndexList(this.m_pPosManager.BonePosition, r, false, startindex, Option_Bone.ShowUnVisibleBone).ToArray();

			//要素単位のプロパティ更新
			switch(app)
			{
				case AppendObject.Add:
					//追加
					selectindices = CP.ComposeIndices(Option_Bone.SelectedIndices, selectindices);
					break;
				case AppendObject.Remove:
					//取り除き
					selectindices = CP.RemoveIndices(Option_Bone.SelectedIndices, selectindices);
					break;
			}
			this.SetSelectedIndices(SelectObjectType.Bone, selectindices);
		}

		/// <summary>
		/// 任意区画の剛体を拾う
		/// </summary>
		/// <param name="r"></param>
		/// <param name="app"></param>
		void BoxSelect_Body(Rectangle r, AppendObject app)
		{
			this.m_pPosManager.CreateBodyPosition();

			//rigid対応
			List<int> indices = new List<int>();
			// A body is kept when its screen position lies in r and it is visible. The
			// Visible.InRange check stops a short visibility list from throwing.
			for(int i = 0; i < this.m_pPosManager.BodyPosition.Length; i++)
				if(CMath.InBoxPosition(this.m_pPosManager.BodyPosition[i], r)
					&& Option_Body.Visible.InRange(i) && Option_Body.Visible[i])
					indices.Add(i);
			int[] list = indices.ToArray();

			//要素単位のプロパティ更新
			switch(app)
			{
				case AppendObject.Add:
					//追加
					list = CP.ComposeIndices(Option_Body.SelectedIndices, list);
					break;
				case AppendObject.Remove:
					//取り除き
					list = CP.RemoveIndices(Option_Body.SelectedIndices, list);
					break;
			}
			SetSelectedIndices(SelectObjectType.Body, list);
		}

		/// <summary>
		/// 任意区画のジョイントを拾う
		/// </summary>
		/// <param name="r"></param>
		/// <param name="app"></param>
		void BoxSelect_Joint(Rectangle r, AppendObject app)
		{
			this.m_pPosManager.CreateJointPosition();

			//rigid対応
			List<int> indices = new List<int>();
			// Hidden joints (keys of UnvisibleTable) are rejected before the box test.
			for(int i = 0; i < this.m_pPosManager.JointPosition.Length; i++)
				if(Option_Joint.UnvisibleTable.ContainsKey(i) == false &&
					CMath.InBoxPosition(this.m_pPosManager.JointPosition[i], r))
					indices.Add(i);
			int[] list = indices.ToArray();

			//要素単位のプロパティ更新
			switch(app)
			{
				case AppendObject.Add:
					//追加
					list = CP.ComposeIndices(Option_Joint.SelectedIndices, list);
					break;
				case AppendObject.Remove:
					//取り除き
					list = CP.RemoveIndices(Option_Joint.SelectedIndices, list);
					break;
			}
			SetSelectedIndices(SelectObjectType.Joint, list);
		}

		/// <summary>
		/// 範囲選択でアンカーを拾う
		/// </summary>
		void BoxSelect_Anchor(Rectangle r, AppendObject app)
		{

			// Box selection of anchor vertices returns every hit inside r, unlike the point
			// version, which keeps only the first.
			this.m_pPosManager.CreateAnchorVertexPosition();
			int[] indx = Option_Anchor.GetIndices_HighLevel(r, this.m_pPosManager.AnchorVertexPosition);

			//要素単位のプロパティ更新
			switch(app)
			{
				case AppendObject.Add:
					//追加
					indx = CP.ComposeIndices(Option_Anchor.SelectedVertexIndices, indx);
					break;
				case AppendObject.Remove:
					//取り除き
					indx = CP.RemoveIndices(Option_Anchor.SelectedVertexIndices, indx);
					break;
			}
			SetSelectedIndices(SelectObjectType.AnchorVertex, indx);
		}

		/// <summary>
		/// 円形選択で頂点を拾う
		/// </summary>
		void ArcSelect_Vertex(Point o, int r, AppendObject app, bool center = false)
		{
			// The circle radius comes from SelectArcSize; each returned entry carries the vertex
			// index and a D2 distance value.
			this.m_pPosManager.CreateVertexPosition();
			List<WeightMapping.ArcRangeVertex> indices
				= WeightMapping.GetIndexList_ArcRange(o, this.SelectArcSize, this.m_pPosManager.VertexPosition);

			int count = indices.Count;
			// In center mode only one slot is allocated, and it receives the entry with the
			// smallest D2. For example, D2 values 9, 4 and 16 select the entry with 4. The -1
			// sentinel, left when nothing was in range, becomes an empty array.
			int[] selectindices = center ? new int[1] : new int[count];

			if(center)
			{
				float maxd = float.MaxValue;
				selectindices[0] = -1;

				for(int i = 0; i < count; i++)
				{
					if(indices[i].D2 < maxd)
					{
						selectindices[0] = indices[i].Index;
						maxd = indices[i].D2;
					}
				}
				if(selectindices.Length == 1 && selectindices[0] == -1)
					selectindices = new int[0];
			}
			else
			{
				// Without center mode, every index in range is selected in the order returned.
				for(int i = 0; i < count; i++)
				{
					selectindices[i] = indices[i].Index;
				}
			}

			//要素単位のプロパティ更新
			switch(app)
			{
				case AppendObject.Add:
					//追加
					selectindices = CP.ComposeIndices(Option_VertexEf.EnumSelected(true).ToArray(), selectindices);
					break;
				case AppendObject.Remove:
					//取り除き
					selectindices = CP.RemoveIndices(Option_VertexEf.EnumSelected(true).ToArray(), selectindices);
					break;
			}
			SetSelectedIndices(SelectObjectType.Vertex, selectindices);
		}

		/// <summary>
		/// 円形選択でボーンを拾う
		/// </summary>
		protected void ArcSelect_Bone(Point o, int r, AppendObject app, bool center = false)
		{
			this.m_pPosManager.CreateBonePosition();
			Vector3[] boneBuffer = this.m_pPosManager.BonePosition;
			// With no bones the method returns without touching the selection, even in replace
			// mode.
			if(boneBuffer.Length <= 0)
				return;
			// Bone positions are wrapped as VertexIndexPosition with index i, so the same circle
			// search used for vertices can be reused.
			VertexIndexPosition[] pos = new VertexIndexPosition[boneBuffer.Length];
			for(int i = 0; i < boneBuffer.Length; i++)
				pos[i] = new VertexIndexPosition(i, boneBuffer[i], 0f);

			List<WeightMapping.ArcRangeVertex> indices
				= WeightMapping.GetIndexList_ArcRange(o, this.SelectArcSize, pos);

			//移動可能なボーンを優先するか
			if(this.PrimaryMoveBoneAtSelect == true)
			{
				List<WeightMapping.ArcRangeVertex> dest = new List<WeightMapping.ArcRangeVertex>(indices.Count);
				for(int i = 0; i < indices.Count; i++)
				{
					WeightMapping.ArcRangeVertex src = indices[i];
					PmxBone bone = this.Pmx.BoneList.SafeGet(src.Index);
					if(bone != null && bone.GetFlag(PmxBone.BoneFlags.Translation) == true)
					{
						dest.Add(src);
					}
				}
				if(dest.Count > 0)
					indices = dest;
			}

			int count = indices.Count;
			// The center-mode and all-hits branches below work the same way as in
			// ArcSelect_Vertex.
			int[] selectindices = center ? new int[1] : new int[count];

			if(center)
			{
				float maxd = float.MaxValue;
				selectindices[0] = -1;

				for(int i = 0; i < count; i++)
				{
					if(indices[i].D2 < maxd)
					{
						selectindices[0] = indices[i].Index;
						maxd = indices[i].D2;
					}
				}
				if(selectindices.Length == 1 && selectindices[0] == -1)
					selectindices = new int[0];
			}
			else
			{
				for(int i = 0; i < count; i++)
				{
					selectindices[i] = indices[i].Index;
				}
			}

			//要素単位のプロパティ更新
			switch(app)
			{
				case AppendObject.Add:
					//追加
					selectindices = CP.ComposeIndices(Option_Bone.SelectedIndices, selectindices);
					break;
				case AppendObject.Remove:
					//取り除き
					selectindices = CP.RemoveIndices(Option_Bone.SelectedIndices, selectindices);
					break;
			}
			SetSelectedIndices(SelectObjectType.Bone, selectindices);
		}


		/// <summary>
		/// 円形選択で剛体を拾う
		/// </summary>
		void ArcSelect_Body(Point o, int r, AppendObject app, bool center = false)
		{
			this.m_pPosManager.CreateBodyPosition();

			//rigid対応
			float x = o.X;
			float y = o.Y;
			// Unlike the vertex, bone and anchor versions, this one uses the r parameter, compared
			// as a squared distance. For example, r=10 gives rr=100. The d that InArcPosition
			// reports is stored as the entry's D2 for the center pick.
			float rr = r * r;
			float d;
			List<WeightMapping.ArcRangeVertex> indices = new List<WeightMapping.ArcRangeVertex>();
			// A body must be inside the circle and visible; Visible.InRange guards a visibility
			// list shorter than BodyPosition.
			for(int i = 0; i < this.m_pPosManager.BodyPosition.Length; i++)
				if(CMath.InArcPosition(this.m_pPosManager.BodyPosition[i], x, y, rr, out d)
					&& Option_Body.Visible.InRange(i) && Option_Body.Visible[i])
					indices.Add(new WeightMapping.ArcRangeVertex(i, d));

			int count = indices.Count;
			int[] selectindices = center ? new int[1] : new int[count];

			if(center)
			{
				float maxd = float.MaxValue;
				selectindices[0] = -1;

				for(int i = 0; i < count; i++)
				{
					if(indices[i].D2 < maxd)
					{
						selectindices[0] = indices[i].Index;
						maxd = indices[i].D2;
					}
				}
				if(selectindices.Length == 1 && selectindices[0] == -1)
					selectindices = new int[0];
			}
			else
			{
				for(int i = 0; i < count; i++)
				{
					selectindices[i] = indices[i].Index;
				}
			}

			//要素単位のプロパティ更新
			switch(app)
			{
				case AppendObject.Add:
					//追加
					selectindices = CP.ComposeIndices(Option_Body.SelectedIndices, selectindices);
					break;
				case AppendObject.Remove:
					//取り除き
					selectindices = CP.RemoveIndices(Option_Body.SelectedIndices, selectindices);
					break;
			}
			this.SetSelectedIndices(SelectObjectType.Body, selectindices);
		}

		/// <summary>
		/// 選択範囲内のjointを拾う
		/// </summary>
		/// <param name="o">円の中心座標</param>
		/// <param name="r">半径</param>
		/// <param name="app">追記する</param>
		/// <param name="center">中心に近い物だけ選択する</param>
		void ArcSelect_Joint(Point o, int r, AppendObject app, bool center = false)
		{
			this.m_pPosManager.CreateJointPosition();

			//rigid対応
			float x = o.X;
			float y = o.Y;
			// Same squared-radius test as for bodies, with hidden joints (keys of UnvisibleTable)
			// skipped first.
			float rr = r * r;
			float d;
			List<WeightMapping.ArcRangeVertex> indices = new List<WeightMapping.ArcRangeVertex>();
			for(int i = 0; i < this.m_pPosManager.JointPosition.Length; i++)
				if(!Option_Joint.UnvisibleTable.ContainsKey(i) && //表示してたら
					CMath.InArcPosition(this.m_pPosManager.JointPosition[i], x, y, rr, out d))
					indices.Add(new WeightMapping.ArcRangeVertex(i, d));

			int count = indices.Count;
			int[] selectindices = center ? new int[1] : new int[count];

			if(center)
			{
				float maxd = float.MaxValue;
				selectindices[0] = -1;

				for(int i = 0; i < count; i++)
				{
					if(indices[i].D2 < maxd)
					{
						selectindices[0] = indices[i].Index;
						maxd = indices[i].D2;
					}
				}
				if(selectindices.Length == 1 && selectindices[0] == -1)
					selectindices = new int[0];
			}
			else
			{
				for(int i = 0; i < count; i++)
				{
					selectindices[i] = indices[i].Index;
				}
			}

			//要素単位のプロパティ更新
			switch(app)
			{
				case AppendObject.Add:
					//追加
					selectindices = CP.ComposeIndices(Option_Joint.SelectedIndices, selectindices);
					break;
				case AppendObject.Remove:
					//取り除き
					selectindices = CP.RemoveIndices(Option_Joint.SelectedIndices, selectindices);
					break;
			}
			this.SetSelectedIndices(SelectObjectType.Joint, selectindices);
		}

		/// <summary>
		/// 円形選択でアンカーを拾う
		/// </summary>
		void ArcSelect_Anchor(Point o, int r, AppendObject app, bool center = false)
		{
			this.m_pPosManager.CreateAnchorVertexPosition();
			// Anchor vertices use the same SelectArcSize search as ordinary vertices, then the
			// usual center or all-hits choice.
			List<WeightMapping.ArcRangeVertex> indices
				= WeightMapping.GetIndexList_ArcRange(o, this.SelectArcSize, this.m_pPosManager.AnchorVertexPosition);

			int count = indices.Count;
			int[] selectindices = center ? new int[1] : new int[count];

			if(center)
			{
				float maxd = float.MaxValue;
				selectindices[0] = -1;

				for(int i = 0; i < count; i++)
				{
					if(indices[i].D2 < maxd)
					{
						selectindices[0] = indices[i].Index;
						maxd = indices[i].D2;
					}
				}
				if(selectindices.Length == 1 && selectindices[0] == -1)
					selectindices = new int[0];
			}
			else
			{
				for(int i = 0; i < count; i++)
				{
					selectindices[i] = indices[i].Index;
				}
			}

			//要素単位のプロパティ更新
			switch(app)
			{
				case AppendObject.Add:
					//追加
					selectindices = CP.ComposeIndices(Option_Anchor.SelectedVertexIndices, selectindices);
					break;
				case AppendObject.Remove:
					//取り除き
					selectindices = CP.RemoveIndices(Option_Anchor.SelectedVertexIndices, selectindices);
					break;
			}
			SetSelectedIndices(SelectObjectType.AnchorVertex, selectindices);
		}
        #endregion
        #region 自由選択：画像の黒で選択
		/// <summary>
		/// 位置配列から、画像の黒域に投影されたインデックスを返す
		/// </summary>
		int[] GetFreeSelectIndices(Bitmap imag, VertexIndexPosition[] pos)
		{
			// Collects the Index of every position whose projected pixel in imag is black. The
			// whole bitmap is locked read-only in its own pixel format and copied into a managed
			// buffer.
			List<int> indices = new List<int>(pos.Length);
			BitmapData data = imag.LockBits(new Rectangle(Point.Empty, imag.Size), ImageLockMode.ReadOnly, imag.PixelFormat);
			if(data != null)
			{
				int length = data.Height * data.Stride;
				byte[] pixels = new byte[length];
				Marshal.Copy(data.Scan0, pixels, 0, length);
				// Bytes per pixel are derived from the padded stride. For example, 32-bit width
				// 100 gives stride 400 and bpp 4; 24-bit width 10 gives stride 32 (30 padded to 4
				// bytes) and 32/10 = 3.
				int bpp = data.Stride / data.Width;
				Rectangle range = new Rectangle(0, 0, imag.Width, imag.Height);

				for(int i = 0; i < pos.Length; i++)
				{
					// Screen coordinates are truncated to whole pixels, and positions outside the
					// bitmap are skipped.
					int x = (int)(pos[i].Position.X);
					int y = (int)(pos[i].Position.Y);

					if(range.Contains(x, y))
					{
						// Points at the first byte of the pixel; only that byte is tested, and a
						// byte is <= 0 only when it is 0. For example, x=2, y=1, stride 400 and
						// bpp 4 give 402.
						int index = y * data.Stride + x * bpp;
						if(pixels.InRange(index) && pixels[index] <= 0)
							indices.Add(pos[i].Index);
					}
				}
				// The lock is released only after all positions have been tested against the
				// copied buffer.
				imag.UnlockBits(data);
			}
			return indices.ToArray();
		}
		/// <summary>
		/// 位置配列から、画像の黒域に投影されたインデックスを返す
		/// </summary>
		int[] GetFreeSelectIndices(Bitmap imag, Vector3[] pos)
		{
			// Same mask test for plain position arrays, but the array position i is returned as
			// the element index, since a Vector3 carries no index of its own.
			List<int> indices = new List<int>(pos.Length);
			BitmapData data = imag.LockBits(new Rectangle(Point.Empty, imag.Size), ImageLockMode.ReadOnly, imag.PixelFormat);
			if(data != null)
			{
				int length = data.Height * data.Stride;
				byte[] pixels = new byte[length];
				Marshal.Copy(data.Scan0, pixels, 0, length);
				int bpp = data.Stride / data.Width;
				Rectangle range = new Rectangle(0, 0, imag.Width, imag.Height);

				for(int i = 0; i < pos.Length; i++)
				{
					int x = (int)(pos[i].X);
					int y = (int)(pos[i].Y);

					if(range.Contains(x, y))
					{
						int index = y * data.Stride + x * bpp;
						if(pixels.InRange(index) && pixels[index] <= 0)
							indices.Add(i);
					}
				}
				imag.UnlockBits(data);
			}
			return indices.ToArray();
		}

		/// <summary>
		/// 画像の黒領域に含まれる頂点を選択する
		/// </summary>
		void FreeSelect_Vertex(Bitmap imag, AppendObject app)
		{
			// In image-mask selection of vertices, the black pixels of imag mark the selected
			// area, and the usual Add, Remove or replace merge follows.
			this.m_pPosManager.CreateVertexPosition();
			int[] indx = GetFreeSelectIndices(imag, this.m_pPosManager.VertexPosition);

			//要素単位のプロパティ更新
			switch(app)
			{
				case AppendObject.Add:
					//追加
					indx = CP.ComposeIndices(Option_VertexEf.EnumSelected(true).ToArray(), indx);
					break;
				case AppendObject.Remove:
					//取り除き
					indx = CP.RemoveIndices(Option_VertexEf.EnumSelected(true).ToArray(), indx);
					break;
			}
			SetSelectedIndices(SelectObjectType.Vertex, indx);
		}


		/// <summary>
		/// 画像の黒領域に含まれるボーンを選択する
		/// </summary>
		protected void FreeSelect_Bone(Bitmap imag, AppendObject app)
		{
			// Bone positions are tested against the mask by array position, so a hit's index
			// equals the bone index.
			this.m_pPosManager.CreateBonePosition();
			int[] indx = GetFreeSelectIndices(imag, this.m_pPosManager.BonePosition);

			//要素単位のプロパティ更新
			switch(app)
			{
				case AppendObject.Add:
					//追加
					indx = CP.ComposeIndices(Option_Bone.SelectedIndices, indx);
					break;
				case AppendObject.Remove:
					//取り除き
					indx = CP.RemoveIndices(Option_Bone.SelectedIndices, indx);
					break;
			}
			SetSelectedIndices(SelectObjectType.Bone, indx);
		}

		/// <summary>
		/// 画像の黒領域に含まれる剛体を選択する
		/// </summary>
		void FreeSelect_Body(Bitmap imag, AppendObject app)
		{
			// Rigid bodies are tested only by their projected position; visibility is not checked
			// here, unlike in box and circle selection.
			this.m_pPosManager.CreateBodyPosition();

			int[] indx = GetFreeSelectIndices(imag, this.m_pPosManager.BodyPosition);

			//要素単位のプロパティ更新
			switch(app)
			{
				case AppendObject.Add:
					//追加
					indx = CP.ComposeIndices(Option_Body.SelectedIndices, indx);
					break;
				case AppendObject.Remove:
					//取り除き
					indx = CP.RemoveIndices(Option_Body.SelectedIndices, indx);
					break;
			}
			SetSelectedIndices(SelectObjectType.Body, indx);
		}

		/// <summary>
		/// 画像の黒領域に含まれるジョイントを選択する
		/// </summary>
		void FreeSelect_Joint(Bitmap imag, AppendObject app)
		{
			// Joints in UnvisibleTable are not filtered out of mask selection.
			this.m_pPosManager.CreateJointPosition();
			int[] indx = GetFreeSelectIndices(imag, this.m_pPosManager.JointPosition);

			//要素単位のプロパティ更新
			switch(app)
			{
				case AppendObject.Add:
					//追加
					indx = CP.ComposeIndices(Option_Joint.SelectedIndices, indx);
					break;
				case AppendObject.Remove:
					//取り除き
					indx = CP.RemoveIndices(Option_Joint.SelectedIndices, indx);
					break;
			}
			SetSelectedIndices(SelectObjectType.Joint, indx);
		}

		/// <summary>
		/// 画像の黒領域に含まれるアンカーを選択する
		/// </summary>
		void FreeSelect_Anchor(Bitmap imag, AppendObject app)
		{
			// Anchor vertices use the VertexIndexPosition overload, so each hit's own Index is
			// returned.
			this.m_pPosManager.CreateAnchorVertexPosition();
			int[] indx = GetFreeSelectIndices(imag, this.m_pPosManager.AnchorVertexPosition);

			//要素単位のプロパティ更新
			switch(app)
			{
				case AppendObject.Add:
					//追加
					indx = CP.ComposeIndices(Option_Anchor.SelectedVertexIndices, indx);
					break;
				case AppendObject.Remove:
					//取り除き
					indx = CP.RemoveIndices(Option_Anchor.SelectedVertexIndices, indx);
					break;
			}
			SetSelectedIndices(SelectObjectType.AnchorVertex, indx);
		}
        #endregion
        #region 位置で選択
		/// <summary>
		/// 中間地点より手前を選択する
		/// </summary>
		public void SelectNearObject(bool mostOnly)
		{
			// For each enabled element kind with a selection, reads the screen Z of the selected
			// elements from the position arrays last built by m_pPosManager. With mostOnly, only
			// the element with the smallest Z is selected. Otherwise the elements with Z strictly
			// below the midpoint of min and max are kept. For example, Z values 0.2, 0.5 and 0.8
			// give c=0.5, and only 0.2 is kept.
			float min, max;

			if(EnableSelect_Vertex)
			{
				int[] indices = this.GetSelectedIndices(SelectObjectType.Vertex, true);
				if(indices.Length > 0)
				{
					min = float.MaxValue;
					max = float.MinValue;
					int best = -1;

					List<int> list = new List<int>(indices.Length);
					// VertexPosition entries carry their own vertex Index, so a lookup from Index
					// to position is built. Selected vertices without an entry are ignored.
					Dictionary<int, Vector3> vs = new Dictionary<int, Vector3>(m_pPosManager.VertexPosition.Length);
					for(int i = 0; i < m_pPosManager.VertexPosition.Length; i++)
					{
						vs.Add(m_pPosManager.VertexPosition[i].Index, m_pPosManager.VertexPosition[i].Position);
					}

					for(int i = 0; i < indices.Length; i++)
					{
						if(vs.ContainsKey(indices[i]))
						{
							Vector3 sp = vs[indices[i]];
							if(sp.Z < min)
							{
								min = sp.Z;
								best = indices[i];
							}
							max = Math.Max(max, sp.Z);
							list.Add(indices[i]);
						}
					}
					if(mostOnly)
					{
						if(best >= 0)
							this.SetSelectedIndex(SelectObjectType.Vertex, best);
					}
					else
					{
						float c = (min + max) * 0.5f;
						List<int> dest = new List<int>(list.Count);

						for(int i = 0; i < list.Count; i++)
						{
							Vector3 sp = vs[list[i]];
							if(sp.Z < c)
							{
								dest.Add(list[i]);
							}
						}

						// When every Z is equal, none is below the midpoint and dest is empty, so
						// the selection is left unchanged instead of cleared.
						if(dest.Count > 0)
							SetSelectedIndices(SelectObjectType.Vertex, dest.ToArray());
					}
				}

				// After the vertex selection changes, face selection is derived from it when face
				// selection is enabled; this also runs when no vertices were selected.
				if(EnableSelect_Face)
					SelectFace_SelectVertex();
			}

			if(EnableSelect_Bone)
			{
				int[] indices = this.GetSelectedIndices(SelectObjectType.Bone, true);
				if(indices.Length > 0)
				{
					min = float.MaxValue;
					max = float.MinValue;
					int best = -1;

					for(int i = 0; i < indices.Length; i++)
					{
						// Bones, bodies and joints index their position arrays directly with the
						// selected index, without a lookup.
						Vector3 sp = this.m_pPosManager.BonePosition[indices[i]];
						if(sp.Z < min)
						{
							min = sp.Z;
							best = indices[i];
						}
						max = Math.Max(max, sp.Z);
					}
					if(mostOnly)
					{
						if(best >= 0)
							this.SetSelectedIndex(SelectObjectType.Bone, best);
					}
					else
					{
						// Same midpoint rule as for vertices; an empty result leaves the bone
						// selection as it was.
						float c = (min + max) * 0.5f;
						List<int> list = new List<int>(indices.Length);

						for(int i = 0; i < indices.Length; i++)
						{
							Vector3 sp = this.m_pPosManager.BonePosition[indices[i]];
							if(sp.Z < c)
							{
								list.Add(indices[i]);
							}
						}

						if(list.Count > 0)
							this.SetSelectedIndices(SelectObjectType.Bone, list.ToArray());
					}
				}
			}
			if(EnableSelect_Body)
			{
				int[] indices = this.GetSelectedIndices(SelectObjectType.Body, true);
				if(indices.Length > 0)
				{
					min = float.MaxValue;
					max = float.MinValue;
					int best = -1;

					for(int i = 0; i < indices.Length; i++)
					{
						Vector3 sp = this.m_pPosManager.BodyPosition[indices[i]];
						if(sp.Z < min)
						{
							min = sp.Z;
							best = indices[i];
						}
						max = Math.Max(max, sp.Z);
					}
					if(mostOnly)
					{
						if(best >= 0)
							this.SetSelectedIndex(SelectObjectType.Body, best);
					}
					else
					{
						// Same midpoint rule applied to rigid bodies.
						float c = (min + max) * 0.5f;
						List<int> list = new List<int>(indices.Length);

						for(int i = 0; i < indices.Length; i++)
						{
							Vector3 sp = this.m_pPosManager.BodyPosition[indices[i]];
							if(sp.Z < c)
							{
								list.Add(indices[i]);
							}
						}

						if(list.Count > 0)
							this.SetSelectedIndices(SelectObjectType.Body, list.ToArray());
					}
				}
			}
			if(EnableSelect_Joint)
			{
				int[] indices = this.GetSelectedIndices(SelectObjectType.Joint, true);
				if(indices.Length > 0)
				{
					min = float.MaxValue;
					max = float.MinValue;
					int best = -1;

					for(int i = 0; i < indices.Length; i++)
					{
						Vector3 sp = this.m_pPosManager.JointPosition[indices[i]];
						if(sp.Z < min)
						{
							min = sp.Z;
							best = indices[i];
						}
						max = Math.Max(max, sp.Z);
					}
					if(mostOnly)
					{
						if(best >= 0)
							this.SetSelectedIndex(SelectObjectType.Joint, best);
					}
					else
					{
						// Same midpoint rule applied to joints.
						float c = (min + max) * 0.5f;
						List<int> list = new List<int>(indices.Length);

						for(int i = 0; i < indices.Length; i++)
						{
							Vector3 sp = this.m_pPosManager.JointPosition[indices[i]];
							if(sp.Z < c)
							{
								list.Add(indices[i]);
							}
						}

						if(list.Count > 0)
							this.SetSelectedIndices(SelectObjectType.Joint, list.ToArray());
					}
				}
			}
		}
        #endregion

		/// <summary>
		/// 編集のシーケンス(殆どは矢印表示関連)に関するプロパティ
		/// </summary>
		public EditSequenceParameter SequenceParameter { get { return this.m_seq; } }
		/// <summary>
		/// Mirror counterpart of SequenceParameter, backed by m_seqMirror.
		/// </summary>
		public EditSequenceParameter SequenceParameterMirror { get { return this.m_seqMirror; } }
		public bool EnableMirrorSequence { get; set; }

		/// <summary>
		/// 対称選択の面張替えに使うインデックス管理
		/// </summary>
		public MirrorIndexManager MirrorIndex { get; private set; }

		/// <summary>
		/// 面張替え時のUVループ
		/// </summary>
		public bool UVLoop { get; set; }

		/// <summary>
		/// 面張替え時のUV変更
		/// </summary>
		public bool UVRangeExpand { get; set; }

		/// <summary>
		/// UVモーフの描画系を染めるオブジェクト
		/// </summary>
		public UVObjectType UVAObject { get; set; }
    }
}
