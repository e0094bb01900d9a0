/*
 * Holds, for each kind of element, a table mapping each vertex, bone, body and joint index to its
 * mirror counterpart's index; CreateMirror reads these tables by the same indices. Create fills
 * all four tables from a PmxS using MirrorRange and sets Created, while Clear empties them and
 * resets Created.
 */
using PmxLib;

namespace PmxViewForm
{
    /// <summary> 镜像编辑用的顶点等索引对应表的管理类 </summary>
    class MirrorIndexManager
    {
        public int[] VertexIndices { get; private set; }
        public int[] BoneIndices { get; private set; }
        public int[] BodyIndices { get; private set; }
        public int[] JointIndices { get; private set; }

        /// <summary>
        /// False after construction or Clear; CreateMirror returns null while it is false.
        /// </summary>
        public bool Created { get; private set; }
        public float MirrorRange { get; private set; }

        public MirrorIndexManager()
        {
            // Set to 0.01 here and passed to each lookup in Create; the setter is private.
            this.MirrorRange = 0.01f;
            Clear();
        }

        public void Clear()
        {
            this.VertexIndices = new int[0];
            this.BoneIndices = new int[0];
            this.BodyIndices = new int[0];
            this.JointIndices = new int[0];
            this.Created = false;
        }

        public void Create(PmxEditor.PmxS pmx)
        {
            this.VertexIndices = PmxEditor.CE.GetMirrorVertexIndex(pmx.VertexList, this.MirrorRange);
            this.BoneIndices = PmxEditor.CE.GetMirrorBoneIndex(pmx.BoneList, this.MirrorRange);
            this.BodyIndices = PmxEditor.CE.GetMirrorBodyIndex(pmx.BodyList, this.MirrorRange);
            this.JointIndices = PmxEditor.CE.GetMirrorJointIndex(pmx.JointList, this.MirrorRange);
            this.Created = true;
        }

        /// <summary> 确认改变了pmx时,返回true </summary>
        public bool IsChanged(PmxEditor.PmxS pmx)
        {
            // Only element counts are compared, so a model whose items moved without any count
            // changing is reported as unchanged; a cleared manager reports a change for any
            // non-empty model.
            if (pmx.VertexList.Count != this.VertexIndices.Length)
            {
                return true;
            }
            if (pmx.BoneList.Count != this.BoneIndices.Length)
            {
                return true;
            }
            if (pmx.BodyList.Count != this.BodyIndices.Length)
            {
                return true;
            }
            if (pmx.JointList.Count != this.JointIndices.Length)
            {
                return true;
            }
            return false;
        }


    }
}
