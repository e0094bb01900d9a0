/*
 * Builds zeroed, duplicate-free vertex offset lists for a Pmx model, from its vertex morphs or
 * from its soft bodies, and a table mapping each model vertex index to its slot in such a list.
 * CreateIndexConvertTable reads the Index values of a list built first; CalcOffsetRegion reports
 * the bounding box of the current Offset values.
 */
using System;
using System.Collections.Generic;
using PmxLib;
using SlimDX;

namespace PmxEditor
{
	/// <summary>
	/// 頂点モーフのオフセットデータが持つ情報
	/// </summary>
	struct VertexOffsetData
	{
		/// <summary>
		/// オフセットを持つ頂点モーフのインデックス
		/// </summary>
		public int Index;

		/// <summary>
		/// 頂点モーフのオフセット量
		/// </summary>
		public Vector3 Offset;

		public VertexOffsetData(int index, Vector3 offset)
		{
			Index = index;
			Offset = offset;
		}

		/// <summary>
		/// As this is a struct, calling it on a copy such as a local or a List indexer result
		/// leaves the stored element unchanged; on an array element it clears in place.
		/// </summary>
		public void OffsetClear()
		{
			Offset.X = 0.0f;
			Offset.Y = 0.0f;
			Offset.Z = 0.0f;
		}

		/// <summary>
		/// モデルの頂点モーフのオフセットデータを生成する
		/// </summary>
		/// <param name="pmx"></param>
		/// <returns></returns>
		public static VertexOffsetData[] CreateVertexOffsets(Pmx pmx)
		{
			List<VertexOffsetData> offset_list = new List<VertexOffsetData>(pmx.VertexList.Count);
			Dictionary<int, int> index_set= new Dictionary<int, int>(pmx.VertexList.Count);

			int outerror_count = 0;

			for(int i = 0; i < pmx.MorphList.Count; i++)
			{
				PmxMorph morph = pmx.MorphList[i];
				// Only morphs of Kind Vertex contribute, and each vertex index gets one slot in
				// order of first appearance across all morphs.
				if(morph.Kind == PmxMorph.OffsetKind.Vertex)
				{
					for(int j = 0; j < morph.OffsetList.Count; j++)
					{
						int index = (morph.OffsetList[j] as PmxVertexMorph).Index;
						if(!index_set.ContainsKey(index))
						{
							index_set.Add(index, outerror_count++);
							VertexOffsetData pos;
							pos.Index = index;
							pos.Offset = new Vector3();
							offset_list.Add(pos);
						}
					}
				}
			}

			return offset_list.ToArray();
		}

		/// <summary>
		/// 頂点インデックスを、オフセットデータのインデックスに変換するテーブルを生成する。
		/// このテーブルの値が-1の場合、その頂点はオフセットを持たない
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		public static int[] CreateIndexConvertTable(Pmx pmx, VertexOffsetData[] offset)
		{
			int[] offset_index = new int[pmx.VertexList.Count];

			for(int i = 0; i < pmx.VertexList.Count; i++)
				offset_index[i] = -1;

			// Example: offsets with Index 5 then Index 2 give table[5] = 0 and table[2] = 1, every
			// other entry staying -1; an entry is written only when CP.InRange passes.
			for(int i = 0; i < offset.Length; i++)
			{
				int index = offset[i].Index;
				// 念の為チェック
				if(CP.InRange(offset_index, index))
					offset_index[offset[i].Index] = i;
			}

			return offset_index;
		}

		/// <summary>
		/// モデルのソフトボディ面オフセットデータを生成する
		/// </summary>
		/// <param name="pmx"></param>
		/// <returns></returns>
		public static VertexOffsetData[] CreateSoftBodyVertexOffsets(Pmx pmx)
		{
			// A model with no soft bodies returns an empty array without calling CE.
			if(pmx.SoftBodyList.Count <= 0)
				return new VertexOffsetData[0];

			List<VertexOffsetData> offset_list = new List<VertexOffsetData>(pmx.VertexList.Count);
			Dictionary<int, int> index_set = new Dictionary<int, int>(pmx.VertexList.Count);

			int outerror_count = 0;

			for(int i = 0; i < pmx.SoftBodyList.Count; i++)
			{
				List<Vector3> list = null;
				List<int> rendvertlist = null;
				int[] index = null;

				CE.CreateSoftBodyPhysicsVertex(pmx, i, out index, out list, out rendvertlist, true);

				// Indices repeated by later soft bodies are skipped, so each vertex appears once.
				for(int j = 0; j < index.Length; j++)
				{
					if(!index_set.ContainsKey(index[j]))
					{
						index_set.Add(index[j], outerror_count++);
						VertexOffsetData pos;
						pos.Index = index[j];
						pos.Offset = new Vector3();
						offset_list.Add(pos);
					}
				}
			}

			return offset_list.ToArray();
		}

		public static void CalcOffsetRegion(VertexOffsetData[] data, out Vector3 min, out Vector3 max)
		{
			// initialization for Min Max calculation
			max = new Vector3(System.Single.MinValue, System.Single.MinValue, System.Single.MinValue);
			// Seeding max with MinValue and min with MaxValue lets the first element replace both;
			// with empty data they come back unchanged. Example: offsets (1,-2,0) and (3,0,-1)
			// give min (1,-2,-1) and max (3,0,0).
			min = new Vector3(System.Single.MaxValue, System.Single.MaxValue, System.Single.MaxValue);
			// calc offsets of minimum region
			for(int i = 0; i < data.Length; i++)
			{
				max.X = Math.Max(max.X, data[i].Offset.X);
				max.Y = Math.Max(max.Y, data[i].Offset.Y);
				max.Z = Math.Max(max.Z, data[i].Offset.Z);
				min.X = Math.Min(min.X, data[i].Offset.X);
				min.Y = Math.Min(min.Y, data[i].Offset.Y);
				min.Z = Math.Min(min.Z, data[i].Offset.Z);
			}
		}
	}
}
