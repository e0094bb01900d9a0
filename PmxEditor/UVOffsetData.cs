/*
 * Builds a zeroed, duplicate-free list of vertex offsets for every UV morph of one kind in a Pmx
 * model, plus a table mapping each vertex index to its slot in that list. CreateUVOffsets must run
 * first, since CreateIndexConvertTable reads the Index values it produced.
 */
using System.Collections.Generic;
using PmxLib;
using SlimDX;

namespace PmxEditor
{
	/// <summary>
	/// UVモーフのオフセットデータが持つ情報
	/// </summary>
	struct UVOffsetData
	{
		/// <summary>
		/// オフセットを持つ頂点モーフのインデックス
		/// </summary>
		public int Index;

		/// <summary>
		/// UVモーフのオフセット量
		/// </summary>
		public Vector4 Offset;

		public void OffsetClear()
		{
			Offset = Vector4.Zero;
		}

		public static UVOffsetData[] CreateUVOffsets(Pmx pmx, PmxMorph.OffsetKind kind)
		{
			List<UVOffsetData> offset_list = new List<UVOffsetData>(pmx.VertexList.Count);
			Dictionary<int, int> index_set = new Dictionary<int, int>(pmx.VertexList.Count);

			int outerror_count = 0;
			for(int i = 0; i < pmx.MorphList.Count; i++)
			{
				PmxMorph morph = pmx.MorphList[i];
				// Only UV morphs whose Kind matches the argument contribute; a vertex already seen
				// in an earlier morph keeps its first slot.
				if(morph.IsUV && morph.Kind == kind)
				{
					for(int j = 0; j < morph.OffsetList.Count; j++)
					{
						int index = (morph.OffsetList[j] as PmxUVMorph).Index;
						if(!index_set.ContainsKey(index))
						{
							index_set.Add(index, outerror_count++);
							UVOffsetData pos;
							pos.Index = index;
							pos.Offset = new Vector4();
							offset_list.Add(pos);
						}
					}
				}
			}

			return offset_list.ToArray();
		}

		public static int[] CreateIndexConvertTable(Pmx pmx, UVOffsetData[] offset)
		{
			int[] offset_index = new int[pmx.VertexList.Count];

			// Every entry starts at -1, so a vertex with no offset slot maps to -1.
			for(int i = 0; i < pmx.VertexList.Count; i++)
				offset_index[i] = -1;

			for(int i = 0; i < offset.Length; i++)
			{
				int index = offset[i].Index;
				// 念の為チェック
				if(CP.InRange(offset_index, index))
					offset_index[offset[i].Index] = i;
			}

			return offset_index;
		}
	}
}
