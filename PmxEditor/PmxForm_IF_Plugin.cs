/*
 * Connects the editor form to plugins through the PEPlugin connector interfaces and a PXC plugin
 * connector. The interface members give plugins a PMD snapshot of the model, open, append and save
 * operations, list refreshes, list counts and selections, undo and redo, and window settings,
 * mostly by forwarding to the form's list boxes, m_pmx and UndoManager. PXC requests arrive as
 * events and are answered by overwriting e.Data. Those requests cover the serialized model,
 * whole-model replacement, primitive meshes built on the view's Direct3D device, view selections
 * and the view axes. Reading and replacing the model happen under a lock on the model object, and
 * the list and view refreshes come after it.
 */
using System;
using PEPlugin.Pmd;
using PEPlugin.Pmx;

namespace PmxEditor
{
    partial class PmxForm : System.Windows.Forms.Form, IPXPmxConnector, IPEPmdConnector, PEPlugin.Form.IPEFormConnector
    {
        #region IPmd implementation

        IPEXPmd IPEPmdConnector.GetCurrentStateEx()
        {
            // The PMD wrapper is built while holding the lock on m_pmx, so other code that locks
            // the same object cannot run during the conversion.
            lock (m_pmx) { return new PEPlugin.Pmd.PEXPmd(new PEPlugin.Pmd.PEPmd(m_pmx)); }
        }
        /// <summary>
        /// The extended data is reduced to a base PMD and passed to the explicit Update member; the
        /// cast to IPEPmdConnector is needed because explicit interface members are only reachable
        /// through the interface type.
        /// </summary>
        void IPEPmdConnector.UpdateEx(IPEXPmd pex)
        {
            ((IPEPmdConnector)this).Update(pex.ConvertToBasePmd(), UpdateObject.All, 0);
        }

        void IPEPmdConnector.LockUndo()
        {
            // The flag is a plain bool with no count, so several LockUndo calls are all released
            // by a single UnlockUndo.
            m_lockUndo = true;//Undo制御のロック
        }
        void IPEPmdConnector.UnlockUndo()
        {
            m_lockUndo = false;//Undo制御のアンロック
        }

        #endregion

        #region IPmx imprementation

        #region IPEFormConnector
        void PEPlugin.Form.IPEFormConnector.Close()
        {
            // The unqualified Close binds to Form.Close, not to this explicit member, so there is
            // no recursion.
            Close();
        }
        void PEPlugin.Form.IPEFormConnector.InitializePMD()
        {
            Initialize();
        }
        bool PEPlugin.Form.IPEFormConnector.OpenPMDFile(string path)
        {
            // Opening a PMD path takes the same OpenFile call with the same arguments as
            // OpenPMXFile, so OpenFile receives no hint of the format here.
            return OpenFile(path, -1f, true, true);
        }
        bool PEPlugin.Form.IPEFormConnector.ImportXFile(string path)
        {
            // The static flag is set before the X file is read and is not reset afterwards, so it
            // also stays in effect for later conversions.
            DXPmxConvert.IsEmissiveAsAmbient = true;

            PmxS newPmx = PmxView.PmxDraw.FromXFile(path);
            return OpenPMX(newPmx, path);
        }

        private bool AppendFromFile(string path)
        {
            // A BlockStart undo entry is recorded before JoinFile changes the model. The method
            // returns true whatever JoinFile does, because JoinFile's result is not used.
            UndoManager.SetUndo(LegacyUndoType.BlockStart, 0);
            JoinFile(path, 1f, false, false, false, false);
            return true;
        }
        bool PEPlugin.Form.IPEFormConnector.AppendPMDFile(string path)
        {
            // AppendPMDFile and AppendXFile share one path. Only the file path reaches JoinFile,
            // with scale 1f and all four flags false.
            return AppendFromFile(path);
        }
        bool PEPlugin.Form.IPEFormConnector.AppendXFile(string path)
        {
            return AppendFromFile(path);
        }

        void PEPlugin.Form.IPEFormConnector.SavePMDFile(string path)
        {
            // The PMX model is converted to a PMD object and that object is written, so the file
            // gets the PMD layout.
            PmxConvert.PmxToPmd(m_pmx).ToFile(path);
        }
        void PEPlugin.Form.IPEFormConnector.SaveMaterialName(string path)
        {

        }

        void PEPlugin.Form.IPEFormConnector.InitializePMX()
        {
            Initialize();
        }
        bool PEPlugin.Form.IPEFormConnector.OpenPMXFile(string path)
        {
            return OpenFile(path, -1f, true, true);
        }
        void PEPlugin.Form.IPEFormConnector.SavePMXFile(string path)
        {
            // Unlike GetCurrentStateEx, this writes without taking the lock on m_pmx.
            m_pmx.ToFile(path);
        }

        void PEPlugin.Form.IPEFormConnector.UpdateList(UpdateObject page)
        {
            // Several page kinds share one list. IK refreshes the bone list, FrameExpression,
            // FrameBone and BoneKind refresh the node list, TexMaterial refreshes the material
            // list, and MorphPanel refreshes the morph list. Header refreshes both the header and
            // the model info controls, and any other value does nothing.
            switch (page)
            {
                case UpdateObject.All:
                    UpdateList_All();
                    break;
                case UpdateObject.Header:
                    SetCtrl_Header();
                    SetCtrl_ModelInfo();
                    break;
                case UpdateObject.Vertex:
                    UpdateList_Vertex();
                    break;
                case UpdateObject.Face:
                    UpdateList_Face();
                    break;
                case UpdateObject.Material:
                    UpdateList_Material();
                    break;
                case UpdateObject.Bone:
                    UpdateList_Bone();
                    break;
                case UpdateObject.RigidBody:
                    UpdateList_Body();
                    break;
                case UpdateObject.Joint:
                    UpdateList_Joint();
                    break;
                case UpdateObject.IK:
                    UpdateList_Bone();
                    break;
                case UpdateObject.Morph:
                    UpdateList_Morph();
                    break;
                case UpdateObject.FrameExpression:
                    UpdateList_Node();
                    break;
                case UpdateObject.FrameBone:
                    UpdateList_Node();
                    break;
                case UpdateObject.TexMaterial:
                    UpdateList_Material();
                    break;
                case UpdateObject.MorphPanel:
                    UpdateList_Morph();
                    break;
                case UpdateObject.BoneKind:
                    UpdateList_Node();
                    break;
                default:
                    break;
            }
        }

        //リストボックスの要素数を取得する
        int PEPlugin.Form.IPEFormConnector.VertexItemsCount
        {
            // Counts are read from the list boxes' Items, so they show what was last loaded into
            // the lists, not the model itself.
            get { return lstVertex.Items.Count; }
        }
        int PEPlugin.Form.IPEFormConnector.FaceItemsCount
        {
            get { return lstFace.Items.Count; }
        }
        int PEPlugin.Form.IPEFormConnector.MaterialItemsCount
        {
            get { return lstMaterial.Items.Count; }
        }
        int PEPlugin.Form.IPEFormConnector.BoneItemsCount
        {
            get { return lstBone.Items.Count; }
        }
        int PEPlugin.Form.IPEFormConnector.IKItemsCount
        {
            // IK has no list of its own here, matching UpdateList, which routes IK to the bone
            // list, so the count is always 0.
            get { return 0; }
        }
        int PEPlugin.Form.IPEFormConnector.IKLinkItemsCount
        {
            get { return lstIKLink.Items.Count; }
        }
        int PEPlugin.Form.IPEFormConnector.ExpressionItemsCount
        {
            // Expression counts and Morph counts both come from lstMorph and always agree.
            get { return lstMorph.Items.Count; }
        }
        int PEPlugin.Form.IPEFormConnector.ExpressionOffsetItemsCount
        {
            get { return lstMorphOffset.Items.Count; }
        }
        int PEPlugin.Form.IPEFormConnector.FrameExpressionItemsCount
        {
            // Unlike the other counts, this one reads the model directly. It returns -1 when
            // ExpNode is null, so callers must tell -1 (no node) apart from 0 (an empty node).
            get { return m_pmx.ExpNode == null ? -1 : m_pmx.ExpNode.ElementList.Count; }
        }
        int PEPlugin.Form.IPEFormConnector.FrameBoneItemsCount
        {
            // FrameBoneItemsCount and NodeItemsCount both read lstNode, and the two element counts
            // both read lstNodeElement.
            get { return lstNode.Items.Count; }
        }
        int PEPlugin.Form.IPEFormConnector.FrameBone_BoneItemsCount
        {
            get { return lstNodeElement.Items.Count; }
        }
        int PEPlugin.Form.IPEFormConnector.BodyItemsCount
        {
            get { return lstBody.Items.Count; }
        }
        int PEPlugin.Form.IPEFormConnector.JointItemsCount
        {
            get { return lstJoint.Items.Count; }
        }
        int PEPlugin.Form.IPEFormConnector.MorphItemsCount
        {
            get { return lstMorph.Items.Count; }
        }
        int PEPlugin.Form.IPEFormConnector.NodeItemsCount
        {
            get { return lstNode.Items.Count; }
        }
        int PEPlugin.Form.IPEFormConnector.NodeElementItemsCount
        {
            get { return lstNodeElement.Items.Count; }
        }

        //リストボックスの選択を取得・設定する
        int PEPlugin.Form.IPEFormConnector.SelectedTabPage
        {
            get { return tabPmxData.SelectedIndex; }
            set { tabPmxData.SelectedIndex = value; }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedVertexIndex
        {
            get { return lstVertex.SelectedIndex; }
            // Clearing first leaves only the assigned item selected, because in a multi-select
            // ListBox setting SelectedIndex adds to the existing selection. Assigning -1 leaves
            // nothing selected.
            set { lstVertex.SelectedItems.Clear(); lstVertex.SelectedIndex = value; }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedFaceIndex
        {
            get { return lstFace.SelectedIndex; }
            set { lstFace.SelectedItems.Clear(); lstFace.SelectedIndex = value; }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedMaterialIndex
        {
            get { return lstMaterial.SelectedIndex; }
            set { lstMaterial.SelectedItems.Clear(); lstMaterial.SelectedIndex = value; }
        }
        int[] PEPlugin.Form.IPEFormConnector.GetSelectedMaterialIndices()
        {
            // GetSelectedIndices is the only multi-select getter among these members; the other
            // Selected... getters give just one index.
            return GetSelectedIndices(lstMaterial, true);
        }
        void PEPlugin.Form.IPEFormConnector.SetSelectedMaterialIndices(int[] indices)
        {
            // The current selection is cleared and each given index is added in order, so the
            // result is exactly the array. A null array throws in the foreach.
            lstMaterial.SelectedIndices.Clear();
            foreach (int i in indices)
                lstMaterial.SelectedIndices.Add(i);
        }
        int PEPlugin.Form.IPEFormConnector.SelectedBoneIndex
        {
            get { return lstBone.SelectedIndex; }
            set { lstBone.SelectedItems.Clear(); lstBone.SelectedIndex = value; }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedIKIndex
        {
            // Matches IKItemsCount: the getter always reports no selection and assignments are
            // ignored.
            get { return -1; }
            set { }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedIKLinkIndex
        {
            get { return lstIKLink.SelectedIndex; }
            set { lstIKLink.SelectedItems.Clear(); lstIKLink.SelectedIndex = value; }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedExpressionIndex
        {
            get { return lstMorph.SelectedIndex; }
            set { lstMorph.SelectedItems.Clear(); lstMorph.SelectedIndex = value; }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedExpressionOffsetIndex
        {
            get { return lstMorphOffset.SelectedIndex; }
            set { lstMorphOffset.SelectedItems.Clear(); lstMorphOffset.SelectedIndex = value; }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedFrameExpressionIndex
        {
            // SelectedFrameExpressionIndex and SelectedFrameBoneIndex both work on lstNode, so
            // setting one also changes what the other reports.
            get { return lstNode.SelectedIndex; }
            set { lstNode.SelectedItems.Clear(); lstNode.SelectedIndex = value; }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedFrameBoneIndex
        {
            get { return lstNode.SelectedIndex; }
            set { lstNode.SelectedItems.Clear(); lstNode.SelectedIndex = value; }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedFrameBone_BoneIndex
        {
            get { return lstNodeElement.SelectedIndex; }
            set { lstNodeElement.SelectedItems.Clear(); lstNodeElement.SelectedIndex = value; }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedBodyIndex
        {
            get { return lstBody.SelectedIndex; }
            set { lstBody.SelectedItems.Clear(); lstBody.SelectedIndex = value; }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedJointIndex
        {
            get { return lstJoint.SelectedIndex; }
            set { lstJoint.SelectedItems.Clear(); lstJoint.SelectedIndex = value; }
        }

        //編集を戻す・やり直しをおこなう
        void PEPlugin.Form.IPEFormConnector.Undo()
        {
            // Undo, Redo and both counts go straight to UndoManager, so plugins see the same
            // history as the form's own commands.
            UndoManager.Undo();
        }
        int PEPlugin.Form.IPEFormConnector.UndoCount
        {
            get { return UndoManager.UndoCount; }
        }
        void PEPlugin.Form.IPEFormConnector.Redo()
        {
            UndoManager.Redo();
        }
        int PEPlugin.Form.IPEFormConnector.RedoCount
        {
            get { return UndoManager.RedoCount; }
        }

        //ウィンドウの位置・表示
        System.Drawing.Point PEPlugin.Form.IPEFormConnector.Location
        {
            // The unqualified Location and TopMost refer to the Form's own properties, so these
            // members read and write the real window.
            get { return Location; }
            set { Location = value; }
        }
        bool PEPlugin.Form.IPEFormConnector.TopMost
        {
            get { return TopMost; }
            set { TopMost = value; }
        }
        bool PEPlugin.Form.IPEFormConnector.EnableFacePage
        {
            // The face page is always reported as disabled, and assignments have no effect.
            get { return false; }
            set { }
        }

        #endregion //IPEFormConnector

        #region IPxvConnector
        //PEPMDView側の色を取得する
        System.Drawing.Color[] PEPlugin.Form.IPEFormConnector.GetBoneKindColors()
        {
            // Each color getter returns the Col array of the matching list-item color holder for
            // bones, morph panels, body modes and body groups.
            return ListItemColor_Bone.Col;
        }
        System.Drawing.Color[] PEPlugin.Form.IPEFormConnector.GetExpressionCategoryColors()
        {
            return ListItemColor_MorphPanel.Col;
        }
        //Body Color
        System.Drawing.Color[] PEPlugin.Form.IPEFormConnector.GetBodyModeColors()
        {
            return ListItemColor_BodyMode.Col;
        }
        System.Drawing.Color[] PEPlugin.Form.IPEFormConnector.GetBodyGroupColors()
        {
            return ListItemColor_BodyGroup.Col;
        }

        //テクスチャ変更監視
        bool PEPlugin.Form.IPEFormConnector.EnableTexUpdateWatch
        {
            // Forwards to the form's EnableTexUpdate setting in both directions.
            get { return EnableTexUpdate; }
            set { EnableTexUpdate = value; }
        }

        //このフォームが非アクティブ状態になっても、スキンの表示を変更できるようにする
        bool PEPlugin.Form.IPEFormConnector.PmxFormActivate
        {
            // Always reports true and ignores assignments, so plugins treat the form as active
            // even when it is not focused.
            get { return true; }
            set { }
        }
        #endregion //IPxvConnector
        #endregion //IPmx imprementation

        #region event handlers
        private void InitializeCPluginConnector()
        {
            // The handler must be attached before the connector raises any event; requests raised
            // earlier would reach no handler.
            CPluginConnector = new PXCPlugin.PXCPluginConnector();
            CPluginConnector.Event += new EventHandler<PXCPlugin.PXCPluginConnectorEventArgs>(CPluginConnector_Event);
        }

        private PmxS ConvertMeshToPmx(SlimDX.Direct3D9.Mesh mesh)
        {
            PmxS pmx = null;
            // A temporary XModel is created on the view's Direct3D device from the mesh and
            // converted to PMX. The using block disposes the XModel, while the returned PmxS stays
            // usable.
            using (SDXLib.XModel xmodel = new SDXLib.XModel(PmxView.PmxDraw.Manager.Direct3DDevice))
            {
                xmodel.Create(mesh);
                pmx = DXPmxConvert.FromX(xmodel);
            }
            return pmx;
        }

        private byte[] ConvertMeshToBinary(PmxLib.Pmx srcPmx)
        {
            byte[] binary = null;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                // Despite the name, this takes a finished PMX and serializes it with ToStreamEx
                // into memory, returning the bytes that the primitive requests hand back.
                srcPmx.ToStreamEx(ms, null);
                binary = ms.ToArray();
            }
            return binary;
        }

        void CPluginConnector_Event(object sender, PXCPlugin.PXCPluginConnectorEventArgs e)
        {
            // Every request returns its result by overwriting e.Data, so the raiser reads the
            // answer from the same args object. IDs with no case leave e.Data as it was.
            switch ((PXCPlugin.PXCPluginConnectorID)e.ID)
            {
                case PXCPlugin.PXCPluginConnectorID.BuilderInitialize:
                    {
                        string cmd = (string)e.Data;
                        // This handshake replies true only for the exact string and false for any
                        // other string. A null Data throws on Equals, and a non-string Data throws
                        // on the cast.
                        if (cmd.Equals("PXCBridge_BuilderInitialize_"))
                            e.Data = true;
                        else
                            e.Data = false;
                    }
                    break;
                case PXCPlugin.PXCPluginConnectorID.GetCurrentPmx:
                    {
                        byte[] pmxBinary;
                        // Serialization runs under the lock on Pmx. The reply is an object array
                        // of the serialized bytes and the FilePath, and the path is read after the
                        // lock is released.
                        lock (Pmx)
                        {
                            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                            {
                                Pmx.ToStreamEx(ms, null);//ここはローカル情報には保存しない
                                pmxBinary = ms.ToArray();
                            }
                        }
                        e.Data = new object[2] { pmxBinary, Pmx.FilePath };
                    }
                    break;
                case PXCPlugin.PXCPluginConnectorID.UpdatePmx:
                    {
                        lock (Pmx)
                        {
                            // The payload is expected as bytes, a path and a bool, at indices 0, 1
                            // and 2. Each cast throws if the element has another type. The bytes
                            // are first read into a separate PmxS.
                            object[] data = (object[])e.Data;
                            PmxS newPmx = new PmxS();
                            using (System.IO.MemoryStream ms = new System.IO.MemoryStream((byte[])data[0]))
                                newPmx.FromStreamEx(ms, null);
                            newPmx.FilePath = (string)data[1];

                            // When the bool is false, a BlockStart undo entry is recorded before
                            // any section is replaced. When it is true, no new block is started.
                            if ((bool)data[2] == false)
                                UndoManager.SetUndo(LegacyUndoType.BlockStart, 0);

                            // The sections are copied into the existing m_pmx instead of replacing
                            // the object, so anything holding a reference to m_pmx sees the new
                            // contents. Most elements are cloned, and Capacity is preset to each
                            // source count.
                            m_pmx.Header.FromHeader(newPmx.Header);
                            m_pmx.ModelInfo.FromModelInfo(newPmx.ModelInfo);
                            m_pmx.VertexList.Clear();
                            m_pmx.VertexList.Capacity = newPmx.VertexList.Count;
                            for (int i = 0; i < newPmx.VertexList.Count; i++)
                                m_pmx.VertexList.Add(newPmx.VertexList[i].Clone());
                            m_pmx.MaterialList.Clear();
                            m_pmx.MaterialList.Capacity = newPmx.MaterialList.Count;
                            for (int i = 0; i < newPmx.MaterialList.Count; i++)
                                m_pmx.MaterialList.Add(newPmx.MaterialList[i].Clone());
                            m_pmx.FaceList.Clear();
                            m_pmx.FaceList.Capacity = newPmx.FaceList.Count;
                            for (int i = 0; i < newPmx.FaceList.Count; i++)
                                m_pmx.FaceList.Add(newPmx.FaceList[i]);
                            m_pmx.BoneList.Clear();
                            m_pmx.BoneList.Capacity = newPmx.BoneList.Count;
                            for (int i = 0; i < newPmx.BoneList.Count; i++)
                                m_pmx.BoneList.Add(newPmx.BoneList[i].Clone());
                            m_pmx.MorphList.Clear();
                            m_pmx.MorphList.Capacity = newPmx.MorphList.Count;
                            for (int i = 0; i < newPmx.MorphList.Count; i++)
                                m_pmx.MorphList.Add(newPmx.MorphList[i].Clone());
                            m_pmx.NodeList.Clear();
                            m_pmx.NodeList.Capacity = newPmx.NodeList.Count;
                            for (int i = 0; i < newPmx.NodeList.Count; i++)
                                m_pmx.NodeList.Add(newPmx.NodeList[i].Clone());
                            // UpdateSystemNode runs right after NodeList has been refilled and
                            // before bodies, joints and soft bodies are copied.
                            m_pmx.UpdateSystemNode();
                            m_pmx.BodyList.Clear();
                            m_pmx.BodyList.Capacity = newPmx.BodyList.Count;
                            for (int i = 0; i < newPmx.BodyList.Count; i++)
                                m_pmx.BodyList.Add(newPmx.BodyList[i].Clone());
                            m_pmx.JointList.Clear();
                            m_pmx.JointList.Capacity = newPmx.JointList.Count;
                            for (int i = 0; i < newPmx.JointList.Count; i++)
                                m_pmx.JointList.Add(newPmx.JointList[i].Clone());
                            m_pmx.SoftBodyList.Clear();
                            m_pmx.SoftBodyList.Capacity = newPmx.SoftBodyList.Count;
                            for (int i = 0; i < newPmx.SoftBodyList.Count; i++)
                                m_pmx.SoftBodyList.Add(newPmx.SoftBodyList[i].Clone());
                        }
                        // The list and view refreshes run after the lock is released, so the model
                        // is complete before anything redraws.
                        UpdateList_All();
                        ((PEPlugin.View.IPEPMDViewConnector)PmxView).UpdateModel();
                        ((PEPlugin.View.IPEPMDViewConnector)PmxView).UpdateView();
                    }
                    break;
                case PXCPlugin.PXCPluginConnectorID.Primitive_CreateBox:
                    {
                        object[] data = (object[])e.Data;
                        // Arguments are width, height and depth. Each element must be a boxed
                        // float, because unboxing a double to float throws.
                        SlimDX.Direct3D9.Mesh mesh = SlimDX.Direct3D9.Mesh.CreateBox(PmxView.PmxDraw.Manager.Direct3DDevice,
                            (float)data[0], (float)data[1], (float)data[2]);
                        e.Data = ConvertMeshToBinary(ConvertMeshToPmx(mesh));
                    }
                    break;
                case PXCPlugin.PXCPluginConnectorID.Primitive_CreateSphere:
                    {
                        object[] data = (object[])e.Data;
                        // Arguments are radius, slices and stacks, given as float, int and int.
                        SlimDX.Direct3D9.Mesh mesh = SlimDX.Direct3D9.Mesh.CreateSphere(PmxView.PmxDraw.Manager.Direct3DDevice,
                            (float)data[0], (int)data[1], (int)data[2]);
                        e.Data = ConvertMeshToBinary(ConvertMeshToPmx(mesh));
                    }
                    break;
                case PXCPlugin.PXCPluginConnectorID.Primitive_CreateCylinder:
                    {
                        object[] data = (object[])e.Data;
                        // Arguments are the two end radii, the length, slices and stacks, given as
                        // three floats and two ints.
                        SlimDX.Direct3D9.Mesh mesh = SlimDX.Direct3D9.Mesh.CreateCylinder(PmxView.PmxDraw.Manager.Direct3DDevice,
                            (float)data[0], (float)data[1], (float)data[2], (int)data[3], (int)data[4]);
                        e.Data = ConvertMeshToBinary(ConvertMeshToPmx(mesh));
                    }
                    break;
                case PXCPlugin.PXCPluginConnectorID.Primitive_CreateTorus:
                    {
                        object[] data = (object[])e.Data;
                        // Arguments are the inner radius, the outer radius, sides and rings, given
                        // as two floats and two ints.
                        SlimDX.Direct3D9.Mesh mesh = SlimDX.Direct3D9.Mesh.CreateTorus(PmxView.PmxDraw.Manager.Direct3DDevice,
                            (float)data[0], (float)data[1], (int)data[2], (int)data[3]);
                        e.Data = ConvertMeshToBinary(ConvertMeshToPmx(mesh));
                    }
                    break;
                case PXCPlugin.PXCPluginConnectorID.Primitive_CreateText:
                    {
                        object[] data = (object[])e.Data;
                        System.Drawing.Font font = (System.Drawing.Font)data[0];
                        // The text mesh is built from the font, the string, the deviation and the
                        // extrusion depth.
                        SlimDX.Direct3D9.Mesh mesh = SlimDX.Direct3D9.Mesh.CreateText(PmxView.PmxDraw.Manager.Direct3DDevice,
                            font, (string)data[1], (float)data[2], (float)data[3]);
                        PmxS pmx = ConvertMeshToPmx(mesh);
                        //文字サイズに合わせてスケール値を調整する
                        float scale = font.Size / 9f;
                        SlimDX.Matrix fontScaleMat = SlimDX.Matrix.Scaling(scale, scale, 1f);
                        for (int i = 0; i < pmx.VertexList.Count; i++)
                        {
                            SlimDX.Vector3 p = pmx.VertexList[i].Position;
                            SlimDX.Vector3 scaledp = SlimDX.Vector3.TransformCoordinate(p, fontScaleMat);
                            pmx.VertexList[i].Position = scaledp;
                        }
                        e.Data = ConvertMeshToBinary(pmx);
                    }
                    break;
                case PXCPlugin.PXCPluginConnectorID.GetSelectedVertexIndices:
                    // Selection getters read indices from the view's draw object. Each matching
                    // setter applies the indices and then calls UpdateView so the new selection is
                    // redrawn.
                    e.Data = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Vertex, true);
                    break;
                case PXCPlugin.PXCPluginConnectorID.SetSelectedVertexIndices:
                    PmxView.PmxDraw.SetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Vertex, (int[])e.Data, true);
                    ((PEPlugin.View.IPEPMDViewConnector)PmxView).UpdateView();
                    break;
                case PXCPlugin.PXCPluginConnectorID.GetSelectedFaceIndices:
                    e.Data = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Face, true);
                    break;
                case PXCPlugin.PXCPluginConnectorID.SetSelectedFaceIndices:
                    PmxView.PmxDraw.SetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Face, (int[])e.Data, true);
                    ((PEPlugin.View.IPEPMDViewConnector)PmxView).UpdateView();
                    break;
                case PXCPlugin.PXCPluginConnectorID.GetSelectedBoneIndices:
                    e.Data = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Bone, true);
                    break;
                case PXCPlugin.PXCPluginConnectorID.SetSelectedBoneIndices:
                    PmxView.PmxDraw.SetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Bone, (int[])e.Data, true);
                    ((PEPlugin.View.IPEPMDViewConnector)PmxView).UpdateView();
                    break;
                case PXCPlugin.PXCPluginConnectorID.GetSelectedBodyIndices:
                    e.Data = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Body, true);
                    break;
                case PXCPlugin.PXCPluginConnectorID.SetSelectedBodyIndices:
                    PmxView.PmxDraw.SetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Body, (int[])e.Data, true);
                    ((PEPlugin.View.IPEPMDViewConnector)PmxView).UpdateView();
                    break;
                case PXCPlugin.PXCPluginConnectorID.GetSelectedJointIndices:
                    e.Data = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Joint, true);
                    break;
                case PXCPlugin.PXCPluginConnectorID.SetSelectedJointIndices:
                    PmxView.PmxDraw.SetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Joint, (int[])e.Data, true);
                    ((PEPlugin.View.IPEPMDViewConnector)PmxView).UpdateView();
                    break;
                case PXCPlugin.PXCPluginConnectorID.GetVisibleMaterialIndices:
                    // Visible materials are taken from the checked material entries of the view's
                    // selection panel, not from the draw object.
                    e.Data = ((PEPlugin.View.IPEPartsSelectConnector)PmxView.SelectView).GetCheckedMaterialIndices();
                    break;
                case PXCPlugin.PXCPluginConnectorID.GetViewAxis:
                    {
                        SlimDX.Vector3 axisX, axisY, axisZ;
                        // The three axes are written one after another as Vector3 elements in X,
                        // Y, Z order, and the receiver must read them back in that same order.
                        PmxView.PmxDraw.CC.GetImaginaryAxis(out axisX, out axisY, out axisZ);
                        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                        {
                            PmxLib.PmxStreamHelper.WriteElement_Vector3(ms, axisX);
                            PmxLib.PmxStreamHelper.WriteElement_Vector3(ms, axisY);
                            PmxLib.PmxStreamHelper.WriteElement_Vector3(ms, axisZ);
                            e.Data = ms.ToArray();
                        }
                    }
                    break;
            }
        }

        #endregion
    }
}
