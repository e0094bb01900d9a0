/*
 * Defines the shared base for editor anchors: a region on a PMX model described by a set of
 * positions, together with a target bone, display colours, mirror settings and weight-editing
 * options. Subclasses supply the region shape through the virtual members, mainly SetRegion,
 * IsContain and the guide methods. UpdateVertexState combines IsContain with GetMaskingVertexTable
 * to rebuild VertexList from the model's vertices, keeping only those that pass the mask and
 * except lists and lie inside the region. An anchor must be built with the PmxS constructor, or
 * copied from one that was, before UpdateVertexState is called, because that method reads Pmx and
 * clears VertexList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using PmxLib;

namespace PmxEditor
{
    abstract class Anchor :PmxLib.IPmxObjectKey, ICloneable
    {

        #region PmxLib.IPmxObjectKey メンバー

        /// <summary>
        /// Explicit interface member that reports this object's kind to PmxLib as AnchorItem.
        /// </summary>
        PmxObject PmxLib.IPmxObjectKey.ObjectKey
        {
            get { return PmxObject.AnchorItem; }
        }

        #endregion

        #region Property

        public PmxS Pmx { get; private set; }


        /// <summary>
        /// 親アンカーインデックス
        /// </summary>
        public int ParentAnchor { get; set; }

        /// <summary>
        /// 参照中の親アンカー
        /// </summary>
        public Anchor RefParentAnchor { get; set; }

        /// <summary>
        /// アンカー名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The base reports AnchorShape.None; subclasses override this to report their own region
        /// shape.
        /// </summary>
        public virtual AnchorShape Shape { get { return AnchorShape.None; } }

        public const int MaxPositionCount = 8;

        /// <summary>
        /// 領域を定義する座標
        /// </summary>
        public Vector3[] Position { get; protected set; }

        /// <summary>
        /// 領域を定義する座標のうち選択状態にある座標
        /// </summary>
        public bool[] PositionSelected { get; protected set; }

        /// <summary>
        /// 領域を定義する座標のうち有効な（領域の構成に使用される）座標
        /// </summary>
        public bool[] PositionEnable { get; protected set; } 

        /// <summary>
        /// 対象ボーン
        /// </summary>
        public int Bone { get; set; }

        /// <summary>
        /// 参照中の対象ボーン
        /// </summary>
        public PmxBone RefBone { get; set; }

        /// <summary>
        /// 色
        /// </summary>
        public Color4 Color { get; set; }

        /// <summary>
        /// 枠線色
        /// </summary>
        public Color4 LineColor { get; set; }

        /// <summary>
        /// アンカーにバインドされた頂点リスト
        /// </summary>
        public List<int> VertexList { get; protected set; }

        /// <summary>
        /// アンカーにバインドされた頂点リストのハッシュテーブル
        /// </summary>
        public Dictionary<int, int> VertexTable { get; protected set; }

        /// <summary>
        /// 左右反転を行うか
        /// </summary>
        public bool IsMirror { get; set; }

        /// <summary>
        /// 反転先アンカーインデックス
        /// </summary>
        public int MirrorAnchor { get; set; }

        /// <summary>
        /// 参照中の反転先アンカー
        /// </summary>
        public Anchor RefMirrorAnchor { get; set; }

        /// <summary>
        /// 有効フラグ
        /// </summary>
        public bool Enable { get; set; }

        /// <summary>
        /// 編集状態固定化
        /// </summary>
        public bool EditFix { get; set; }

        /// <summary>
        /// 重み編集を有効にする
        /// </summary>
        public bool EnableWeight { get; set; }

        /// <summary>
        /// 頂点へのウェイト適用モード
        /// </summary>
        public PmxVertex.DeformType WeightMode { get; set; }

        /// <summary>
        /// 重みガイドの作成モード
        /// </summary>
        public AnchorGuideType GuideType { get; set; }

        /// <summary>
        /// このアンカーにマスクされた頂点リスト
        /// </summary>
        public List<int> MaskVertexList { get; protected set; }

        /// <summary>
        /// このアンカーに除去する指定した頂点リスト
        /// </summary>
        public List<int> ExceptVertexList { get; protected set; }

        /// <summary>
        /// このアンカーにマスクされた材質リスト
        /// </summary>
        public List<int> MaskMaterialList { get; protected set; }

        /// <summary>
        /// このアンカーに除去する指定した材質リスト
        /// </summary>
        public List<int> ExceptMaterialList { get; protected set; }

        /// <summary>
        /// Object references that match the four index lists; the constructor sets them to null and
        /// FromAnchor does not copy them.
        /// </summary>
        public List<PmxVertex> RefMaskVertexList { get; set; }
        public List<PmxVertex> RefExceptVertexList { get; set; }
        public List<PmxMaterial> RefMaskMaterialList { get; set; }
        public List<PmxMaterial> RefExceptMaterialList { get; set; }

        #endregion

        /// <summary>
        /// Sets the defaults shared by all anchors: -1 for the parent, bone and mirror indices,
        /// empty position arrays (so GetEnablePositionCount returns 0) and empty mask and except
        /// lists. VertexList and VertexTable are not created here.
        /// </summary>
        protected Anchor()
        {
            ParentAnchor = -1;
            Name = "";
            Bone = -1;
            Position = new Vector3[0];
            PositionSelected = new bool[0];
            PositionEnable = new bool[0];
            IsMirror = false;
            MirrorAnchor = -1;
            EnableWeight = true;
            WeightMode = PmxVertex.DeformType.Weight;
            GuideType = AnchorGuideType.Axis;
            MaskVertexList = new List<int>(0);
            ExceptVertexList = new List<int>(0);
            MaskMaterialList = new List<int>(0);
            ExceptMaterialList = new List<int>(0);

            RefMaskVertexList = null;
            RefExceptVertexList = null;
            RefMaskMaterialList = null;
            RefExceptMaterialList = null;

            Enable = true;
            EditFix = false;
        }

        /// <summary>
        /// Chains to the defaults, then stores the model and creates the vertex containers that
        /// UpdateVertexState later clears and fills.
        /// </summary>
        public Anchor(PmxS pmx) : this()
        {
            Pmx = pmx;
            VertexList = new List<int>();
            VertexTable = new Dictionary<int, int>();
        }

        /// <summary>
        /// Does not chain to the parameterless constructor, so every member it sets comes from
        /// FromAnchor.
        /// </summary>
        public Anchor(Anchor ac)
        {
            FromAnchor(ac);
        }

        /// <summary>
        /// Copies all settings from ac into this anchor. Arrays and index lists are cloned, so
        /// later edits to the copy do not change the source, while Pmx is shared. The Ref
        /// references are not assigned here and keep their current values.
        /// </summary>
        public void FromAnchor(Anchor ac)
        {
            Pmx = ac.Pmx;
            ParentAnchor = ac.ParentAnchor;
            Name = ac.Name;
            Position = CP.CloneArray_ValueType<Vector3>(ac.Position);
            PositionSelected = CP.CloneArray_ValueType<bool>(ac.PositionSelected);
            PositionEnable = CP.CloneArray_ValueType<bool>(ac.PositionEnable);
            Bone = ac.Bone;
            Color = ac.Color;
            LineColor = ac.LineColor;
            // VertexList and VertexTable are copied only when the source has them; otherwise this
            // anchor's existing values are left as they are.
            if (ac.VertexList != null)
            {
                VertexList = CP.CloneList_ValueType<int>(ac.VertexList);
            }
            if (ac.VertexTable != null)
            {
                // Rebuilds the table entry by entry with the source's key count as capacity, so
                // the copy has its own dictionary.
                VertexTable = new Dictionary<int, int>(ac.VertexTable.Keys.Count);
                foreach (int i in ac.VertexTable.Keys)
                {
                    VertexTable.Add(i, ac.VertexTable[i]);
                }
            }
           
            IsMirror = ac.IsMirror;
            MirrorAnchor = ac.MirrorAnchor;
            Enable = ac.Enable;
            EditFix = ac.EditFix;

            EnableWeight = ac.EnableWeight;
            WeightMode = ac.WeightMode;
            GuideType = ac.GuideType;

            MaskVertexList = CP.CloneList_ValueType<int>(ac.MaskVertexList);
            ExceptVertexList = CP.CloneList_ValueType<int>(ac.ExceptVertexList);

            MaskMaterialList = CP.CloneList_ValueType<int>(ac.MaskMaterialList);
            ExceptMaterialList = CP.CloneList_ValueType<int>(ac.ExceptMaterialList);
        }

        #region Public Method

        /// <summary>
        /// The base sets no region and returns false; subclasses override this to take new
        /// positions.
        /// </summary>
        public virtual bool SetRegion(Vector3[] pos, bool bkup = true)
        {
            return false;
        }

        public virtual void UpdatePosition()
        {
        }

        /// <summary>
        /// The base contains no point, so the base UpdateVertexState leaves VertexList empty.
        /// </summary>
        public virtual bool IsContain(Vector3 p)
        {
            return false;
        }

        /// <summary>
        /// Rebuilds VertexList in ascending vertex order with each index that is in maskTable and
        /// whose position IsContain accepts. A caller that updates several anchors can pass one
        /// precomputed table to avoid rebuilding it for each anchor.
        /// </summary>
        public virtual void UpdateVertexState(System.Collections.Generic.Dictionary<int, int> maskTable = null)
        {
            int vxCount = Pmx.VertexList.Count;
            VertexList.Clear();
            // Reserves room for every vertex so adding indices never has to grow the list.
            VertexList.Capacity = vxCount;

            if(maskTable == null)
            {
                maskTable = GetMaskingVertexTable(null);
            }

            for (int i = 0; i < vxCount; i++)
            {
                if (maskTable.ContainsKey(i) && IsContain(Pmx.VertexList[i].Position))
                {
                    VertexList.Add(i);
                }
            }
        }

        /// <summary>
        /// Builds a table whose keys are the vertex indices this anchor may bind; every value is 0.
        /// The material-to-vertex tables are built from Pmx when not passed in, and material
        /// indices outside their range are skipped.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, int> GetMaskingVertexTable(System.Collections.Generic.Dictionary<int, int>[] matToVxTable = null)
        {
            System.Collections.Generic.Dictionary<int, int> vxTable = new Dictionary<int, int>(Pmx.VertexList.Count);
 
            if (matToVxTable == null)
            {
                matToVxTable = CE.GetMaterialToVertexIndexTables(Pmx);
            }

            System.Collections.Generic.Dictionary<int, int> maskMatVxTable = null;
            if (MaskMaterialList.Count > 0)
            {
                maskMatVxTable = new Dictionary<int, int>(Pmx.VertexList.Count);
                foreach (int i in MaskMaterialList)
                {
                    if (matToVxTable.InRange(i))
                    {
                        foreach(int j in matToVxTable[i].Keys)
                        {
                            maskMatVxTable[j] = 0;
                        }
                    }
                }
            }

            System.Collections.Generic.Dictionary<int, int> exceptMatVxTable = null;
            if (ExceptMaterialList.Count > 0)
            {
                exceptMatVxTable = new Dictionary<int, int>(Pmx.VertexList.Count);
                foreach (int i in ExceptMaterialList)
                {
                    if (matToVxTable.InRange(i))
                    {
                        foreach (int j in matToVxTable[i].Keys)
                        {
                            exceptMatVxTable[j] = 0;
                        }
                    }
                }
            }

            // Mask mode starts from the vertices of the mask materials and removes the vertices of
            // the except materials. It then adds the listed mask vertices and finally removes the
            // listed except vertices. Example: mask material vertices {0,1,2,3}, except material
            // vertex {3}, MaskVertexList {3,5}, ExceptVertexList {0}; the steps give {0,1,2}, then
            // {0,1,2,3,5}, then {1,2,3,5}.
            if (MaskMaterialList.Count > 0 || MaskVertexList.Count > 0)
            {
                if (maskMatVxTable != null)
                {
                    foreach (int mv in maskMatVxTable.Keys)
                    {
                        if (!vxTable.ContainsKey(mv))
                        {
                            vxTable.Add(mv, 0);
                        }
                    }
                    // Except materials are applied only when mask materials exist. With only
                    // MaskVertexList set, no material exclusion takes place.
                    if (exceptMatVxTable != null)
                    {
                        foreach (int mvex in exceptMatVxTable.Keys)
                        {
                            if (vxTable.ContainsKey(mvex))
                            {
                                vxTable.Remove(mvex);
                            }
                        }
                    }
                }

                // Mask vertices are added after the material exclusion, so a listed vertex is kept
                // even when it belongs to an except material.
                for (int i = 0; i < MaskVertexList.Count; i++)
                {
                    int maskVx = MaskVertexList[i];
                    if (!vxTable.ContainsKey(maskVx))
                    {
                        vxTable.Add(maskVx, 0);
                    }
                }

                // Except vertices are removed last, so they override every mask setting.
                for (int i = 0; i < ExceptVertexList.Count; i++)
                {
                    int exceptMatVx = ExceptVertexList[i];
                    if (vxTable.ContainsKey(exceptMatVx))
                    {
                        vxTable.Remove(exceptMatVx);
                    }
                }
            }
            else
            {

                // With no mask at all, every vertex of the model starts out allowed.
                for (int i = 0; i < Pmx.VertexList.Count; i++)
                {
                    vxTable.Add(i, 0);
                }

                // Except materials and then except vertices are removed from the full set; the
                // order does not change the result here, because both steps only remove entries.
                if (exceptMatVxTable != null)
                {
                    foreach (int mvex in exceptMatVxTable.Keys)
                    {
                        if (vxTable.ContainsKey(mvex))
                        {
                            vxTable.Remove(mvex);
                        }
                    }
                }

                for (int i = 0; i < ExceptVertexList.Count; i++)
                {
                    int exceptVx = ExceptVertexList[i];
                    if (vxTable.ContainsKey(exceptVx))
                    {
                        vxTable.Remove(exceptVx);
                    }
                }
            }
            return vxTable;
        }

        /// <summary>
        /// Counts the true entries in PositionEnable; it returns 0 while the arrays are still
        /// empty.
        /// </summary>
        public virtual int GetEnablePositionCount()
        {
            int pc=0;
            for(int i=0;i<PositionEnable.Length;i++)
            {
                if (PositionEnable[i])
                {
                    pc++;
                }
            }
            return pc;
        }

        /// <summary>
        /// The base returns -1 in place of a weight guide value; subclasses override this to
        /// compute one for pos.
        /// </summary>
        public virtual float CalcWeightGuideValue(Vector3 pos)
        {
            return -1f;
        }

        /// <summary>
        /// The base guide origin is the zero vector.
        /// </summary>
        public virtual Vector3 GetGuideOriginPos()
        {
            return Vector3.Zero;
        }

        public virtual void SetNearGuidePos(Vector3 p)
        {
        }

        /// <summary>
        /// Passes the other anchor's guide origin to this anchor's SetNearGuidePos. With the base
        /// implementations of both methods nothing changes.
        /// </summary>
        public void SetNearGuideAnchor(Anchor ac)
        {
            SetNearGuidePos(ac.GetGuideOriginPos());
        }

        public virtual void UpdateGuideParameter()
        {
        }

        /// <summary>
        /// The base sets pos to zero and returns false, so callers get no SDEF guide position
        /// unless a subclass overrides this.
        /// </summary>
        public virtual bool GetSDEFGuidePos(Vector3 org, Vector3 axis, out Vector3 pos)
        {
            pos = Vector3.Zero;
            return false;
        }

        #endregion

        #region ICloneable メンバー

        /// <summary>
        /// The untyped ICloneable member forwards to the typed abstract Clone that each subclass
        /// implements.
        /// </summary>
        object ICloneable.Clone() { return this.Clone(); }

        public abstract Anchor Clone();

        #endregion
    }
}
