/*
 * Builds the tree views for the node tab and the bone tabs, plus the ImageList whose image
 * positions their ImageIndex values refer to. CreatePmxNode walks the model's node list and can
 * also list bones and morphs that no node element references. CreateTransBoneTreeNode nests bones
 * under their parents in transform order, and CreateBoneTreeNode lists bones flat. Each builder
 * fills caller-supplied dictionaries that map tree nodes back to model indices, and these must not
 * already hold the keys being added. CreateNodeImag must add its images in NodeImagIndex order,
 * followed by the bone kind colours, and ReleaseImageList disposes what it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using PmxEditor;
using PmxLib;

namespace PmxViewForm
{
    /// <summary>
    /// ノードタブ、ボーンタブの構築
    /// </summary>
    class NodeSelector
    {
        /// <summary>
        /// ツリー用イメージの番号
        /// </summary>
        public enum NodeImagIndex
        {
            /// <summary>
            /// Each value is an image position in the list from CreateNodeImag: filled squares at
            /// 0–5, then the two cross images at 6 and 7. Reordering either the enum or the list
            /// breaks the icons.
            /// </summary>
            None = 0,
            /// <summary>
            /// 通常ノード
            /// </summary>
            Node,
            /// <summary>
            /// 表情ノード
            /// </summary>
            NodeM,
            /// <summary>
            /// 未登録ノード
            /// </summary>
            NodeInv,
            /// <summary>
            /// ノード内のボーン要素
            /// </summary>
            Node_Bone,
            /// <summary>
            /// ノード内のモーフ要素
            /// </summary>
            Node_Morph,
            /// <summary>
            /// 親ボーンより前に登録されているボーン
            /// </summary>
            Bone_Bad1,
            /// <summary>
            /// No builder in this class assigns Bone_Bad2. It points at the blue cross image.
            /// </summary>
            Bone_Bad2,
        }
        /// <summary>
        /// ツリービューのノードをペアで引く構造体
        /// </summary>
        public struct NodeItem
        {
            /// <summary>
            /// ノード番号。未登録の場合-1
            /// </summary>
            public int Node;
            /// <summary>
            /// 要素番号。未登録の場合-1
            /// </summary>
            public int Element;
            /// <summary>
            /// ボーン番号/モーフ番号。ノード自体の場合-1
            /// </summary>
            public int Item;

            /// <summary>
            /// 要素がボーンか否か
            /// </summary>
            public bool IsBone;
        }

        //ボーンノードの色開始位置
        public const int BoneTreeImageStartIndex = 8;

        /// <summary>
        /// ノードツリーを作成して返す。nodeTableに、ノード情報を結び付ける
        /// </summary>
        public static TreeNode CreatePmxNode(PmxEditor.PmxS pmx, Dictionary<TreeNode, NodeItem> nodeTable, bool unreg)
        {
            // The root itself is never added to nodeTable, so only its descendants become keys.
            TreeNode root = new TreeNode("Root");
            root.SelectedImageIndex = root.ImageIndex = (int)NodeImagIndex.None;

            //すでに登録されているボーン/モーフ辞書.
            //未登録ノードを作成するのに使用
            var exBoneTable = new Dictionary<int, int>(pmx.BoneList.Count);
            // Both tables serve as sets of indices referenced by at least one node element, and
            // their values are unused placeholders. They fill as elements are added, so the
            // unregistered pass below must run last.
            var exMorphTable = new Dictionary<int, int>(pmx.MorphList.Count);

            //ノード要素を追加する
            Action<TreeNode, PmxLib.PmxNode.NodeElement, NodeItem> addSingleElement =
                (tn, el, item) =>
                {
                    // An index outside the list keeps the "-" label and the IsBone value passed
                    // in, which is false for items built here, so it gets the morph icon.
                    string name = "-";
                    if (el.ElementType == PmxNode.ElementType.Bone)
                    {
                        if (pmx.BoneList.InRange(el.Index))
                        {
                            name = pmx.BoneList[el.Index].Name;
                            // item is a struct copy, so setting IsBone changes only the entry
                            // stored in nodeTable below.
                            item.IsBone = true;

                            if (!exBoneTable.ContainsKey(el.Index))
                            {
                                exBoneTable.Add(el.Index, 0);
                            }
                        }
                    }
                    else if (el.ElementType == PmxNode.ElementType.Morph)
                    {
                        if (pmx.MorphList.InRange(el.Index))
                        {
                            name = pmx.MorphList[el.Index].Name;
                            item.IsBone = false;

                            if (!exMorphTable.ContainsKey(el.Index))
                            {
                                exMorphTable.Add(el.Index, 0);
                            }
                        }
                    }

                    var ch = new TreeNode(name);
                    ch.SelectedImageIndex = ch.ImageIndex = item.IsBone ? (int)NodeImagIndex.Node_Bone : (int)NodeImagIndex.Node_Morph;
                    tn.Nodes.Add(ch);
                    nodeTable.Add(ch, item);
                };

            //1ノードを追加する
            Action<TreeNode, int> addSingle = (tn, nx) =>
            {
                // Adds every element of node nx directly under tn. Each element's NodeItem records
                // the node index, the element position and the bone or morph index.
                var nodeObj = pmx.NodeList[nx];

                for (int elnx = 0; elnx < nodeObj.ElementList.Count; elnx++)
                {
                    var el = nodeObj.ElementList[elnx];
                    var item = new NodeItem() { Node = nx, Element = elnx, Item = el.Index };

                    addSingleElement(tn, el, item);
                }
            };

            //ルートノードが登録されている場合
            if (pmx.RootNode != null)
            {
                int rootIdx = pmx.NodeList.IndexOf(pmx.RootNode);
                // Elements of the root node go straight under the tree root, with no folder node
                // of their own.
                addSingle(root, rootIdx);
            }

            //表情ノードが登録されている場合
            if (pmx.ExpNode != null)
            {
                int expIdx = pmx.NodeList.IndexOf(pmx.ExpNode);


                var nodeEx = new TreeNode(pmx.ExpNode.Name);
                nodeEx.SelectedImageIndex = nodeEx.ImageIndex = (int)NodeImagIndex.NodeM;
                root.Nodes.Add(nodeEx);
                // Folder entries leave Element at its default 0 and use Item -1 to mark the node
                // itself.
                nodeTable.Add(nodeEx, new NodeItem() { Node = expIdx, Item = -1 });

                addSingle(nodeEx, expIdx);
            }

            //残りの非システムノードを追加する
            for (int nodenx = 0; nodenx < pmx.NodeList.Count; nodenx++)
            {
                // Nodes flagged SystemNode are skipped in this pass.
                if (!pmx.NodeList[nodenx].SystemNode)
                {
                    var node = new TreeNode(pmx.NodeList[nodenx].Name);
                    node.SelectedImageIndex = node.ImageIndex = (int)NodeImagIndex.Node;
                    root.Nodes.Add(node);
                    nodeTable.Add(node, new NodeItem() { Node = nodenx, Item = -1 });
                    addSingle(node, nodenx);
                }
            }
            //↓未登録ノードの追加
            if (unreg)
            {
                // Lists each morph, then each bone, whose index no element above referenced, with
                // Node and Element set to -1. Example: with bones 0–4 and only 1 and 3 in nodes,
                // bones 0, 2 and 4 are added.
                var nodeUn = new TreeNode("[未注册]");
                nodeUn.SelectedImageIndex = nodeUn.ImageIndex = (int)NodeImagIndex.NodeInv;
                int addCount = 0;

                for (int mrnx = 0; mrnx < pmx.MorphList.Count; mrnx++)
                {
                    if (!exMorphTable.ContainsKey(mrnx))
                    {
                        var el = new PmxNode.NodeElement() { ElementType = PmxNode.ElementType.Morph, Index = mrnx };
                        var item = new NodeItem() { Node = -1, Element = -1, Item = mrnx, };

                        addSingleElement(nodeUn, el, item);
                        addCount++;
                    }
                }
                for (int borx = 0; borx < pmx.BoneList.Count; borx++)
                {
                    if (!exBoneTable.ContainsKey(borx))
                    {
                        var el = new PmxNode.NodeElement() { ElementType = PmxNode.ElementType.Bone, Index = borx };
                        var item = new NodeItem() { Node = -1, Element = -1, Item = borx, };

                        addSingleElement(nodeUn, el, item);
                        addCount++;
                    }
                }
                // The folder is attached and recorded only if it received children.
                if (addCount > 0)
                {
                    root.Nodes.Add(nodeUn);
                    nodeTable.Add(nodeUn, new NodeItem() { Node = -1, Item = -1 });
                }
            }

            return root;
        }

        /// <summary>
        /// トランスボーンデータツリー
        /// </summary>
        public static TreeNode CreateTransBoneTreeNode(PmxEditor.PmxS pmx, PmxEditor.TransformModel trans, Dictionary<TreeNode, int> nodeToBoneTable)
        {
            // Each bone appears once. It goes under its parent's tree node if that parent was
            // placed earlier, and otherwise under the phase folder.
            TreeNode root = new TreeNode("Root");
            root.SelectedImageIndex = root.ImageIndex = (int)NodeImagIndex.None;
            // Looked up by bone object to get the index that is shown and stored. Bones not found
            // in it are left out of the tree.
            var bxTable = PmxLib.CP.ListToTable(pmx.BoneList);

            // Shared by both phase passes. A bone in OrderB whose parent was placed from OrderA
            // therefore nests under that parent inside the first folder, and a bone listed in both
            // orders is added only once.
            var boneToNodeTable = new Dictionary<PmxBone, TreeNode>();

            // Called before GetNearPmdBoneKind reads any bone kind below.
            pmx.UpdateBoneIKKind();

            Action<TransformBoneData[], TreeNode> add = (data, node) =>
            {
                for (int i = 0; i < data.Length; i++)
                {
                    var b = data[i].Bone;
                    if (b != null)
                    {
                        if (bxTable.ContainsKey(b))
                        {
                            if (!boneToNodeTable.ContainsKey(b))
                            {
                                int bx = bxTable[b];
                                string name = bx.ToString() + " : " + (string.IsNullOrEmpty(b.Name) ? "-" : b.Name);
                                var thisnode = new TreeNode(name);
                                var par = pmx.BoneList.SafeGet(b.Parent);

                                int imgindex = GetBoneTreeImagIndex((int)PmxConvert.GetNearPmdBoneKind(b));
                                if (par != null && bxTable.ContainsKey(par))
                                {
                                    int parex = bxTable[par];
                                    // A bone numbered lower than its parent gets the red cross,
                                    // for example bone 3 with parent 7.
                                    if (bx < parex)
                                    {
                                        imgindex = (int)NodeImagIndex.Bone_Bad1;
                                    }
                                }

                                thisnode.SelectedImageIndex = thisnode.ImageIndex = imgindex;

                                // A null parent, or one not yet placed because it comes later in
                                // the order, leaves the bone at folder level.
                                if (par == null || !boneToNodeTable.ContainsKey(par))
                                {
                                    node.Nodes.Add(thisnode);
                                }
                                else
                                {
                                    boneToNodeTable[par].Nodes.Add(thisnode);
                                }
                                nodeToBoneTable.Add(thisnode, bx);
                                boneToNodeTable.Add(b, thisnode);
                            }
                        }
                    }
                }
            };

            //-------
            //物理変形前
            if (trans.OrderA.Length > 0)
            {
                var before = new TreeNode("物理変形前");
                before.SelectedImageIndex = before.ImageIndex = (int)NodeImagIndex.Node;

                add(trans.OrderA, before);

                root.Nodes.Add(before);
            }

            //-------
            //物理変形後
            if (trans.OrderB.Length > 0)
            {
                var after = new TreeNode("物理変形后");
                after.SelectedImageIndex = after.ImageIndex = (int)NodeImagIndex.Node;

                add(trans.OrderB, after);

                root.Nodes.Add(after);
            }

            return root;
        }

        /// <summary>
        /// ボーン一覧表示ツリー
        /// </summary>
        public static TreeNode CreateBoneTreeNode(PmxEditor.PmxS pmx, Dictionary<TreeNode, int> nodeToBoneTable,
            Dictionary<int, TreeNode> boneToNodeTable
            )
        {
            TreeNode root = new TreeNode("Root");
            root.SelectedImageIndex = root.ImageIndex = (int)NodeImagIndex.None;

            // Called before GetNearPmdBoneKind reads any bone kind below.
            pmx.UpdateBoneIKKind();


            // Null slots get no tree node, so the numbers in the labels follow list positions and
            // may skip values.
            for (int boneIdx = 0; boneIdx < pmx.BoneList.Count; boneIdx++)
            {
                var bo = pmx.BoneList[boneIdx];
                if (bo != null)
                {
                    string name = boneIdx.ToString() + " : " + (string.IsNullOrEmpty(bo.Name) ? "-" : bo.Name);
                    var node = new TreeNode(name);

                    int imgindex = GetBoneTreeImagIndex((int)PmxConvert.GetNearPmdBoneKind(bo));
                    node.SelectedImageIndex = node.ImageIndex = imgindex;

                    // Either table may be null when the caller doesn't need that direction of
                    // lookup.
                    if (nodeToBoneTable != null)
                    {
                        nodeToBoneTable.Add(node, boneIdx);
                    }
                    if (boneToNodeTable != null)
                    {
                        // Dictionary.Add throws if boneIdx is already a key, so the table passed
                        // in should be empty.
                        boneToNodeTable.Add(boneIdx, node);
                    }

                    root.Nodes.Add(node);
                }
            }

            return root;
        }

        /// <summary>
        /// ボーン一覧表示のイメージインデックス取得
        /// </summary>
        public static int GetBoneTreeImagIndex(int boneKind)
        {
            // Bone kind 0 maps to image 8, the first bone colour added by CreateNodeImag. A kind
            // has an image only if it is below ListItemColor_Bone.Col.Length.
            return BoneTreeImageStartIndex + boneKind;
        }

        /// <summary>
        /// 四角ノード用画像
        /// </summary>
        public static void FillNodeImag(Bitmap bmp, Color col)
        {
            // On a 16x16 bitmap the coloured square is (2,2,12,12) and the light grey one is
            // (4,4,12,12). The grey one is drawn first, so a 2-pixel grey strip shows along the
            // right and bottom as a shadow.
            using (var gh = Graphics.FromImage(bmp))
            {
                gh.Clear(Color.White);

                Rectangle outr = new Rectangle(2, 2, bmp.Width - 4, bmp.Height - 4);
                Rectangle inr = outr;
                inr.X += 2;
                inr.Y += 2;

                using (var brush = new SolidBrush(Color.LightGray))
                {
                    gh.FillRectangle(brush, inr);
                }

                using (var brush = new SolidBrush(col))
                {
                    gh.FillRectangle(brush, outr);
                }
            }
        }

        /// <summary>
        /// ツリー作成用イメージリスト作成
        /// </summary>
        public static ImageList CreateNodeImag()
        {
            var rs = new ImageList();

            Action<Color> add = (col) =>
            {
                Bitmap bmp = new Bitmap(16, 16);
                FillNodeImag(bmp, col);
                rs.Images.Add(bmp);
            };

            Action<Bitmap, Color> drawBadImag = (bmp, col) =>
            {
                using (var gh = Graphics.FromImage(bmp))
                {
                    gh.Clear(Color.White);

                    Rectangle outr = new Rectangle(2, 2, bmp.Width - 4, bmp.Height - 4);

                    using (var pen = new Pen(col, 2.0f))
                    {
                        // On a 16x16 bitmap the two strokes run from (2,2) to (14,14) and from
                        // (14,2) to (2,14).
                        gh.DrawLine(pen, new Point(outr.Left, outr.Top), new Point(outr.Right, outr.Bottom));
                        gh.DrawLine(pen, new Point(outr.Right, outr.Top), new Point(outr.Left, outr.Bottom));
                    }
                }
            };

            Action<Color> addBad = (col) =>
            {
                Bitmap bmp = new Bitmap(16, 16);
                drawBadImag(bmp, col);
                rs.Images.Add(bmp);
            };

            // This order fixes the NodeImagIndex values: None, Node, NodeM, NodeInv, Node_Bone and
            // Node_Morph at 0–5, then Bone_Bad1 (red) and Bone_Bad2 (blue) at 6 and 7.
            add(Color.White);
            add(Color.FromArgb(255, 255, 64));
            add(Color.SandyBrown);
            add(Color.Lavender);
            add(Color.SkyBlue);
            add(Color.Pink);

            addBad(Color.Red);
            addBad(Color.Blue);

            //ボーン種色を作成
            for (int i = 0; i < ListItemColor_Bone.Col.Length; i++)
            {
                // These images start at index 8, which BoneTreeImageStartIndex must equal for
                // GetBoneTreeImagIndex to hit the right colour.
                add(ListItemColor_Bone.Col[i]);
            }
            return rs;
        }

        /// <summary>
        /// 作成したイメージリストを破棄する
        /// </summary>
        /// <param name="list"></param>
        public static void ReleaseImageList(ImageList list)
        {
            // Disposes each image, then the list itself. The list must not be used afterwards.
            for (int i = 0; i < list.Images.Count; i++)
            {
                list.Images[i].Dispose();
            }
            list.Dispose();
        }
    }
}
