/*
 * Holds one selection snapshot as six index arrays (vertex, face, bone, body, joint, anchor) for
 * saving and restoring selection state. CreateSelected reads the indices out of a PMXDraw, Union
 * and Except merge or subtract snapshots per array and then sort them, and SelectObject writes all
 * six arrays back into a PMXDraw. Clear runs in the default constructor so every array starts as a
 * zero-length array rather than null, which IsEmpty and the set operations rely on. The two static
 * checks query the PMXDraw directly instead of reading a snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PmxEditor;

namespace PmxViewForm
{
	/// <summary>
	/// 選択情報のロードセーブで使う
	/// </summary>
	class SelectedObjectBuffer : ICloneable
	{
		public int[] Vertex { get; set; }
		public int[] Face { get; set; }
		public int[] Bone { get; set; }
		public int[] Body { get; set; }
		public int[] Joint { get; set; }
		public int[] Anchor { get; set; }

		/// <summary>
		/// True only when all six arrays have length zero.
		/// </summary>
		public bool IsEmpty { get { if (Vertex.Length > 0 || Face.Length > 0 || Bone.Length > 0 || Body.Length > 0 || Joint.Length > 0 || Anchor.Length > 0) return false; return true; } }

		public SelectedObjectBuffer() { Clear(); }

		/// <summary>
		/// Copy constructor behind both Clone methods; each array is built through
		/// CP.CloneArray_ValueType.
		/// </summary>
		public SelectedObjectBuffer(SelectedObjectBuffer buf)
		{
			this.Vertex = PmxLib.CP.CloneArray_ValueType<int>(buf.Vertex);
			this.Face = PmxLib.CP.CloneArray_ValueType<int>(buf.Face);
			this.Bone = PmxLib.CP.CloneArray_ValueType<int>(buf.Bone);
			this.Body = PmxLib.CP.CloneArray_ValueType<int>(buf.Body);
			this.Joint = PmxLib.CP.CloneArray_ValueType<int>(buf.Joint);
			this.Anchor = PmxLib.CP.CloneArray_ValueType<int>(buf.Anchor);
		}

		public void Clear()
		{
			Vertex = new int[0];
			Face = new int[0];
			Bone = new int[0];
			Body = new int[0];
			Joint = new int[0];
			Anchor = new int[0];
		}

		/// <summary>
		/// PMXDraw選択を収集
		/// </summary>
		/// <param name="pmxDraw"></param>
		/// <returns></returns>
		public static SelectedObjectBuffer CreateSelected(PMXDraw pmxDraw) { return CreateSelected(pmxDraw, true); }

		/// <summary>
		/// PMXDraw選択を収集
		/// </summary>
		/// <param name="pmxDraw"></param>
		/// <param name="active">Active表示オブジェクトのみ収集</param>
		/// <returns></returns>
		public static SelectedObjectBuffer CreateSelected(PMXDraw pmxDraw, bool active)
		{
			// Starts from Clear, so any type that is skipped below stays as an empty array.
			var buf = new SelectedObjectBuffer();

			// With active true, only types whose selection is enabled are gathered; with active
			// false, all six are gathered regardless of the enable flags.
			if (pmxDraw.EnableSelect_Vertex || !active)
				buf.Vertex = pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
			if (pmxDraw.EnableSelect_Face || !active)
				buf.Face = pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
			if (pmxDraw.EnableSelect_Bone || !active)
				buf.Bone = pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
			if (pmxDraw.EnableSelect_Body || !active)
				buf.Body = pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true);
			if (pmxDraw.EnableSelect_Joint || !active)
				buf.Joint = pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Joint, true);
			if (pmxDraw.EnableSelect_Anchor || !active)
				buf.Anchor = pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.AnchorVertex, true);

			return buf;
		}

		/// <summary>
		/// Sorts each array ascending; empty arrays are left as they are.
		/// </summary>
		public void Sort()
		{
			List<int> list = null;

			if (Vertex.Length > 0)
			{
				list = Vertex.ToList();
				list.Sort();
				Vertex = list.ToArray();
			}

			if (Face.Length > 0)
			{
				list = Face.ToList();
				list.Sort();
				Face = list.ToArray();
			}

			if (Bone.Length > 0)
			{
				list = Bone.ToList();
				list.Sort();
				Bone = list.ToArray();
			}

			if (Body.Length > 0)
			{
				list = Body.ToList();
				list.Sort();
				Body = list.ToArray();
			}

			if (Joint.Length > 0)
			{
				list = Joint.ToList();
				list.Sort();
				Joint = list.ToArray();
			}

			if (Anchor.Length > 0)
			{
				list = Anchor.ToList();
				list.Sort();
				Anchor = list.ToArray();
			}
		}

		/// <summary>
		/// LINQ Union drops duplicates and keeps first-seen order, and Sort then orders the result,
		/// e.g. {3,1} with {1,2} gives {3,1,2}, then {1,2,3}.
		/// </summary>
		public void Union(SelectedObjectBuffer buf)
		{
			Vertex = Vertex.Union(buf.Vertex).ToArray();
			Face = Face.Union(buf.Face).ToArray();
			Bone = Bone.Union(buf.Bone).ToArray();
			Body = Body.Union(buf.Body).ToArray();
			Joint = Joint.Union(buf.Joint).ToArray();
			Anchor = Anchor.Union(buf.Anchor).ToArray();
			Sort();
		}

		/// <summary>
		/// LINQ Except also drops duplicates within this array, e.g. {3,3,1} minus {1} gives {3}.
		/// </summary>
		public void Except(SelectedObjectBuffer buf)
		{
			Vertex = Vertex.Except(buf.Vertex).ToArray();
			Face = Face.Except(buf.Face).ToArray();
			Bone = Bone.Except(buf.Bone).ToArray();
			Body = Body.Except(buf.Body).ToArray();
			Joint = Joint.Except(buf.Joint).ToArray();
			Anchor = Anchor.Except(buf.Anchor).ToArray();
			Sort();
		}

		/// <summary>
		/// 指定オブジェクトを選択状態にする。
		/// </summary>
		/// <param name="pmxDraw"></param>
		public void SelectObject(PMXDraw pmxDraw)
		{
			// Writes all six arrays back whatever the PMXDraw enable flags are, so a snapshot
			// taken with active true restores empty selections for the types it skipped.
			pmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, this.Vertex, true);
			pmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, this.Face, true);
			pmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Bone, this.Bone, true);
			pmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Body, this.Body, true);
			pmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Joint, this.Joint, true);
			pmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.AnchorVertex, this.Anchor, true);
		}

		/// <summary>
		/// 有効なオブジェクトが選択されていなければTrue
		/// </summary>
		/// <param name="pmxDraw"></param>
		/// <returns></returns>
		public static bool IsSelectedEmpty(PMXDraw pmxDraw)
		{
			// Reads the live counts from the PMXDraw and ignores the enable flags, returning false
			// at the first type with a selection.
			if (pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex) > 0)
				return false;
			if (pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Bone) > 0)
				return false;
			if (pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Body) > 0)
				return false;
			if (pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Joint) > 0)
				return false;
			if (pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.AnchorVertex) > 0)
				return false;

			return true;
		}

		/// <summary>
		/// 有効なオブジェクトかつ、編集を受け付けるオブジェクトが選択されていなければTrue
		/// </summary>
		/// <param name="pmxDraw"></param>
		/// <returns></returns>
		public static bool IsSelectedEmptyForEdit(PMXDraw pmxDraw)
		{
			// A selected anchor counts only if it maps to an anchor that is enabled and not
			// EditFix; the scan stops at the first such anchor.
			bool isAnchor = false;
			// Needs a skeleton, anchor selection enabled, and at least one anchor vertex selected
			// before any index is decoded.
			if (pmxDraw.Pmx.Skeleton != null && pmxDraw.EnableSelect_Anchor && pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.AnchorVertex) > 0)
			{
				foreach (var sel in pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.AnchorVertex, true))
				{
					int rIndex, aIndex;
					// Splits the selection index into rIndex, which picks the anchor in
					// AnchorList, and aIndex, which is not used here.
					WeightAnchorManager.FromAnchorVertexIndex(sel, out rIndex, out aIndex);
					var anchor = PmxLib.CP.SafeGet<PmxEditor.Anchor>(pmxDraw.Pmx.Skeleton.AnchorManager.AnchorList, rIndex);
					// A null result from SafeGet is skipped, so an index with no matching anchor
					// does not count as editable.
					if (anchor != null && anchor.Enable && !anchor.EditFix)
					{
						isAnchor = true;
						break;
					}
				}
			}

			// Each other type counts only when its selection is enabled and it has at least one
			// selected item.
			if ((pmxDraw.EnableSelect_Vertex && pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex) > 0) ||
				(pmxDraw.EnableSelect_Bone && pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Bone) > 0) ||
				(pmxDraw.EnableSelect_Body && pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Body) > 0) ||
				(pmxDraw.EnableSelect_Joint && pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Joint) > 0) ||
				isAnchor)
			{
				return false;
			}

			return true;
		}

		object ICloneable.Clone() { return new SelectedObjectBuffer(this); }
		public SelectedObjectBuffer Clone() { return new SelectedObjectBuffer(this); }
	}
}
