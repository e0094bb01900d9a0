/*
 * Saves and restores selections of model elements as named presets. Vertex and face selections are
 * kept as indices, while bone, body and joint selections are kept as names, and PresetToBuf turns
 * the names back into indices of the given model. GuidePreset holds the list and reads or writes
 * it through SerializeHelper. GuidePresetS keeps one shared GuidePreset that is created and loaded
 * from CommonDataPath.GuidePresetPath on first use, and Flush writes it back or deletes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PmxLib;
using PmxViewForm;

namespace PmxEditor
{
    [Serializable]
    public class PmxGuidePresetData
    {
        /// <summary>
        /// Read by GetNewPresetName to avoid reusing an existing name.
        /// </summary>
        public string Name;
        /// <summary>
        /// Vertex and Face hold raw indices, so they only point at the same elements while the
        /// model keeps its vertex and face order.
        /// </summary>
        public int[] Vertex;
        public int[] Face;
        /// <summary>
        /// Bone, Body and Joint hold element names rather than indices; PresetToBuf looks them up
        /// again by name.
        /// </summary>
        public string[] Bone;
        public string[] Body;
        public string[] Joint;
    }

    /// <summary>
    /// ガイド作成用プリセット
    /// </summary>
    class GuidePreset
    {
        /// <summary>
        /// プリセットのデータのリスト
        /// </summary>
        public List<PmxGuidePresetData> PresetList { get; private set; }

        public GuidePreset()
        {
            this.PresetList = new List<PmxGuidePresetData>();
        }

        /// <summary>
        /// プリセットを登録する
        /// </summary>
        /// <param name="buf"></param>
        public void Add(Pmx pmx, SelectedObjectBuffer buf)
        {
            this.PresetList.Add(BufToPreset(pmx, buf));
        }

        /// <summary>
        /// プリセットからバッファを取り出す
        /// </summary>
        /// <param name="ix"></param>
        /// <returns></returns>
        public SelectedObjectBuffer Get(Pmx pmx, int ix)
        {
            // When SafeGet yields null there is no preset to convert and null is returned instead
            // of a buffer.
            PmxGuidePresetData data = PmxLib.CP.SafeGet(PresetList, ix);
            if (data == null)
                return null;
            return PresetToBuf(pmx, data);
        }

        /// <summary>
        /// 新規作成用のプリセット名
        /// </summary>
        /// <returns></returns>
        public string GetNewPresetName()
        {
            // Collects the non-empty names already in use; a duplicate name is added only once.
            int l = this.PresetList.Count;
            Dictionary<string, int> dic = new Dictionary<string, int>(l);
            for (int i = 0; i < l;i++ )
            {
                string name = this.PresetList[i].Name;
                if (!string.IsNullOrEmpty(name) && !dic.ContainsKey(name))
                    dic.Add(name, i);
            }
            
            // Counts up from 1 until a free name is found. For example, with presets named
            // "プリセット1" and "プリセット3", the loop returns "プリセット2".
            int id = 1;
            string str = "";
            while (true)
            {
                str = "プリセット" + id;
                if (!dic.ContainsKey(str))
                    break;
                id++;
            }
            return str;
        }
        #region bufferとプリセット形式の変換
        /// <summary>
        /// バッファからプリセットに変換
        /// </summary>
        /// <param name="buf"></param>
        /// <returns></returns>
        public static PmxGuidePresetData BufToPreset(Pmx pmx, SelectedObjectBuffer buf)
        {
            PmxGuidePresetData data = new PmxGuidePresetData();

            // Each kind is copied only when the buffer has entries; an empty array leaves the
            // preset field null. Indices outside the model's lists are dropped, so with 10
            // vertices a selection {0, 5, 12} is stored as {0, 5}.
            if (buf.Vertex.Length > 0)
            {
                List<int> list = new List<int>(buf.Vertex.Length);
                for (int i = 0; i < buf.Vertex.Length; i++)
                {
                    if(CP.InRange(pmx.VertexList, buf.Vertex[i]))
                        list.Add(buf.Vertex[i]);
                }
                data.Vertex = list.ToArray();
            }
            if (buf.Face.Length > 0)
            {
                List<int> list = new List<int>(buf.Face.Length);
                for (int i = 0; i < buf.Face.Length; i++)
                {
                    if (CP.InRange(pmx.FaceList, buf.Face[i]))
                        list.Add(buf.Face[i]);
                }
                data.Face = list.ToArray();
            }
            if (buf.Bone.Length > 0)
            {
                List<string> list = new List<string>(buf.Bone.Length);
                for (int i = 0; i < buf.Bone.Length; i++)
                {
                    // Bones are stored by name; indices that SafeGet does not resolve to a bone
                    // are skipped.
                    PmxBone cur = CP.SafeGet<PmxBone>(pmx.BoneList, buf.Bone[i]);
                    if(cur != null)
                        list.Add(cur.Name);
                }
                data.Bone = list.ToArray();
            }
            if (buf.Body.Length > 0)
            {
                List<string> list = new List<string>(buf.Body.Length);
                for (int i = 0; i < buf.Body.Length; i++)
                {
                    PmxBody cur = CP.SafeGet<PmxBody>(pmx.BodyList, buf.Body[i]);
                    if (cur != null)
                        list.Add(cur.Name);
                }
                data.Body = list.ToArray();
            }
            if (buf.Joint.Length > 0)
            {
                List<string> list = new List<string>(buf.Joint.Length);
                for (int i = 0; i < buf.Joint.Length; i++)
                {
                    PmxJoint cur = CP.SafeGet<PmxJoint>(pmx.JointList, buf.Joint[i]);
                    if (cur != null)
                        list.Add(cur.Name);
                }
                data.Joint = list.ToArray();
            }
            
            return data;
        }

        /// <summary>
        /// プリセットからバッファに変換
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static SelectedObjectBuffer PresetToBuf(Pmx pmx, PmxGuidePresetData data)
        {
            SelectedObjectBuffer buf = new SelectedObjectBuffer();
            // Null checks are needed because BufToPreset leaves empty kinds null, and files loaded
            // from disk can hold null fields as well.
            if (data.Vertex != null && data.Vertex.Length > 0)
            {
                List<int> list = new List<int>(data.Vertex.Length);
                for (int i = 0; i < data.Vertex.Length; i++)
                {
                    // Stored indices are checked again against the current model, since it may now
                    // hold fewer vertices than when the preset was saved.
                    if (CP.InRange(pmx.VertexList, data.Vertex[i]))
                        list.Add(data.Vertex[i]);
                }
                buf.Vertex = list.ToArray();
            }
            if (data.Face != null && data.Face.Length > 0)
            {
                List<int> list = new List<int>(data.Face.Length);
                for (int i = 0; i < data.Face.Length; i++)
                {
                    if (CP.InRange(pmx.FaceList, data.Face[i]))
                        list.Add(data.Face[i]);
                }
                buf.Face = list.ToArray();
            }
            if (data.Bone != null && data.Bone.Length > 0)
            {
                // Names are mapped back to indices through a name-to-index table of the current
                // bone list; names the model no longer has are skipped.
                Dictionary<string, int> dic = CE.CreateNXNameTable(pmx.BoneList);
                List<int> list = new List<int>(data.Bone.Length);
                for (int i = 0; i < data.Bone.Length; i++)
                {
                    if (dic.ContainsKey(data.Bone[i]))
                        list.Add(dic[data.Bone[i]]);
                }
                buf.Bone = list.ToArray();
            }
            if (data.Body != null && data.Body.Length > 0)
            {
                Dictionary<string, int> dic = CE.CreateNXNameTable(pmx.BodyList);
                List<int> list = new List<int>(data.Body.Length);
                for (int i = 0; i < data.Body.Length; i++)
                {
                    if (dic.ContainsKey(data.Body[i]))
                        list.Add(dic[data.Body[i]]);
                }
                buf.Body = list.ToArray();
            }
            if (data.Joint != null && data.Joint.Length > 0)
            {
                Dictionary<string, int> dic = CE.CreateNXNameTable(pmx.JointList);
                List<int> list = new List<int>(data.Joint.Length);
                for (int i = 0; i < data.Joint.Length; i++)
                {
                    if (dic.ContainsKey(data.Joint[i]))
                        list.Add(dic[data.Joint[i]]);
                }
                buf.Joint = list.ToArray();
            }
            
            return buf;
        }
        #endregion
        /// <summary>
        /// ファイルに保存する
        /// </summary>
        /// <param name="path"></param>
        public void Save(string path)
        {
            // The list is written as an array, which is the same type Load reads back.
            CommonLib.Serialize.SerializeHelper.Serialize(path, this.PresetList.ToArray());
        }

        /// <summary>
        /// ファイルから読み込む
        /// </summary>
        /// <param name="path"></param>
        public void Load(string path)
        {
            PmxGuidePresetData[] data =
                CommonLib.Serialize.SerializeHelper.DeSerialize<PmxGuidePresetData[]>(path);
            // The list is cleared before adding, so when deserialization returns null the list
            // ends up empty instead of keeping its old entries.
            this.PresetList.Clear();
            if (data != null)
                this.PresetList.AddRange(data);
        }
    }

    static class GuidePresetS
    {
        /// <summary>
        /// プリセット機能を有効にするか
        /// </summary>
        public static bool PresetSave = true;

        /// <summary>
        /// Created lazily by the PS getter; it stays null until PS is first read.
        /// </summary>
        static GuidePreset m_ps = null;

        public static GuidePreset PS
        {
            get
            {
                if (m_ps == null)
                {
                    // m_ps is assigned before Load runs, so the PS access inside Load returns this
                    // same instance instead of entering this branch again.
                    m_ps = new GuidePreset();
                    Load();
                }
                return m_ps;
            }
        }

        /// <summary>
        /// ファイルにプリセットの記録を保存する
        /// </summary>
        public static void Flush()
        {
            if (!PresetSave)
                return;

            // If PS was never read there is nothing to save, and Flush does not create or load the
            // presets just to write them.
            if(m_ps == null)
                return;

            int count = PS.PresetList.Count;
            // An empty list deletes the preset file rather than saving an empty array.
            if (count == 0)
            {
                if (File.Exists(CommonDataPath.GuidePresetPath))
                    File.Delete(CommonDataPath.GuidePresetPath);
                return;
            }
            PS.Save(CommonDataPath.GuidePresetPath);
        }

        /// <summary>
        /// ファイルからプリセットの記録を読み込む
        /// </summary>
        private static void Load()
        {
            // A missing file leaves the newly created list empty.
            if (File.Exists(CommonDataPath.GuidePresetPath))
                PS.Load(CommonDataPath.GuidePresetPath);
        }
    }
}
