/*
 * Connects the joint, soft body and soft-body anchor list menus and list-edit buttons to shared
 * add, remove, move and select-all helpers. It also sets up the plugin host and implements the two
 * connector interfaces through which plugins read and write the model held in m_pmx.
 * InitializePlugin builds a PluginBridge that points back at this form and its views, creates the
 * PluginManager, scans the plugin folder and fills the Plugin menu; RunBootupPlugins relies on
 * that manager already existing. Plugins take a snapshot through GetCurrentState, edit it, and
 * hand it back to Update. Update records undo data first, unless LockUndo is in effect, and then
 * copies the chosen part of the snapshot into m_pmx. The All kind or a lone index of -1 replaces
 * whole lists, while other indices overwrite only those entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using PEPlugin;
using System.IO;
using PmxLib;
using PEPlugin.Pmx;
using PEPlugin.Pmd;

namespace PmxEditor
{
    partial class PmxForm
    {
        /// <summary>ジョイントリストのコンテキストメニューのイベントを設定する。</summary>
        private void SetCMenuEvent_Joint()
        {
            // One handler variable is reassigned several times so that each delegate can be
            // attached to both a context menu item and the matching list-edit control event.
            EventHandler handler = null;
            // Appends a new joint with a generated name at index Count, the end of JointList. Any
            // exception is swallowed, so a failed add leaves the model and the list as they were.
            handler = delegate(object sender, EventArgs e)
            {
                try
                {
                    PmxJoint joint = new PmxJoint();
                    joint.Name = CE.GetNewJointName(m_pmx.JointList);
                    InsertJoint(joint, m_pmx.JointList.Count);
                }
                catch (Exception)
                { }
            };
            // The same append handler serves the "add at tail" menu item and the add button of the
            // list-edit control.
            CMenuItem_Joint_AddTail.Click += handler;
            ledJoint.Event_Add += handler;
            // Inserts at the selected row's index instead of the end. When nothing is selected,
            // SelectedIndex is -1 and the index falls back to Count, so a selection of 3 inserts
            // at 3 and no selection appends.
            CMenuItem_Joint_Add.Click += delegate(object sender, EventArgs e)
            {
                try
                {
                    int index = lstJoint.SelectedIndex;
                    if (index < 0) index = m_pmx.JointList.Count;
                    PmxJoint joint = new PmxJoint();
                    joint.Name = CE.GetNewJointName(m_pmx.JointList);
                    InsertJoint(joint, index);
                }
                catch (Exception)
                { }
            };
            // Deletion goes through the shared CMenuRemoveProc helper with RemoveJoints as the
            // action, and one handler instance is shared by the menu item and the delete button.
            handler = CMenuRemoveProc(lstJoint, new Action<int[]>(RemoveJoints));
            CMenuItem_Joint_Remove.Click += handler;
            ledJoint.Event_Delete += handler;
            // The two flags pick direction and extent, as the event pairings here show:
            // (true,false) moves up one, (true,true) moves to the top, (false,false) moves down
            // one and (false,true) moves to the bottom.
            handler = CMenuSwapRangeProc(lstJoint, new Action<int, int>(SwapJoint), new Action<int[], bool, bool>(SwapRangeJoint), true, false);
            CMenuItem_Joint_Up.Click += handler;
            ledJoint.Event_Up += handler;
            // Top and Bottom have no menu item, so each gets its own handler instance bound only
            // to the list-edit control.
            ledJoint.Event_Top += CMenuSwapRangeProc(lstJoint, new Action<int, int>(SwapJoint), new Action<int[], bool, bool>(SwapRangeJoint), true, true);
            handler = CMenuSwapRangeProc(lstJoint, new Action<int, int>(SwapJoint), new Action<int[], bool, bool>(SwapRangeJoint), false, false);
            CMenuItem_Joint_Down.Click += handler;
            ledJoint.Event_Down += handler;
            ledJoint.Event_Bottom += CMenuSwapRangeProc(lstJoint, new Action<int, int>(SwapJoint), new Action<int[], bool, bool>(SwapRangeJoint), false, true);
            CMenuItem_Joint_SelectAll.Click += CMenuSelectAllProc(lstJoint);

            // 選択ジョイントの名前を剛体Bの名前に合わせる
            CMenuItem_Joint_SetNameFromBody.Click += delegate(object sender, EventArgs e)
            {
                try
                {
                    // Works only on the selected rows of the joint list.
                    int[] indices = GetSelectedIndices(lstJoint, true);
                    // With nothing selected the handler leaves before an undo snapshot is built,
                    // so no undo step appears.
                    if (indices.Length <= 0) return;
                    // The undo buffer for the whole joint list is built before any name changes,
                    // so it holds the old names; it is only registered further down if at least
                    // one name actually changed.
                    LegacyUndoBuffer ub = UndoManager.ConvertUndoBuffer(LegacyUndoType.EditJoint_All, 0);
                    int count = 0;
                    for (int i = 0; i < indices.Length; i++)
                    {
                        // A null joint or a null body is skipped rather than aborting the loop, so
                        // the remaining selected joints are still renamed.
                        PmxJoint joint = CP.SafeGet(m_pmx.JointList, indices[i]);
                        if (joint != null)
                        {
                            // BodyB is used as an index into BodyList, and the joint takes the
                            // name of that body.
                            PmxBody body = CP.SafeGet(m_pmx.BodyList, joint.BodyB);
                            // Joints whose name already equals the body name are left alone and
                            // not counted, so count reflects only real changes.
                            if (body != null && joint.Name != body.Name)
                            {
                                joint.Name = body.Name;
                                count++;
                            }
                        }
                    }
                    // When every selected joint already matched, no undo step is pushed and the
                    // list is not refreshed.
                    if (count <= 0) return;
                    UndoManager.SetUndo(ub);
                    // The joint list is redrawn through ReSelectListCtrl so the new names appear
                    // in the rows.
                    ReSelectListCtrl(lstJoint, () => UpdateList_Joint());
                }
                catch (Exception)
                { }
            };
        }

        /// <summary>SoftBodyリストのコンテキストメニューのイベントを設定する。</summary>
        private void SetCMenuEvent_SoftBody()
        {
            // Soft bodies follow the same wiring as joints: append at the end, insert at the
            // selection, remove, move with the same flag pairs, and select all.
            EventHandler handler = null;
            handler = delegate(object sender, EventArgs e)
            {
                try
                {
                    PmxSoftBody softBody = new PmxSoftBody();
                    softBody.Name = CE.GetNewSoftBodyName(m_pmx.SoftBodyList);
                    InsertSoftBody(softBody, m_pmx.SoftBodyList.Count);
                }
                catch (Exception)
                { }
            };
            CMenuItem_SoftBody_AddTail.Click += handler;
            ledSoftBody.Event_Add += handler;
            CMenuItem_SoftBody_Add.Click += delegate(object sender, EventArgs e)
            {
                try
                {
                    // As with joints, no selection gives -1, and the new soft body is then
                    // appended at index Count.
                    int index = lstSoftBody.SelectedIndex;
                    if (index < 0) index = m_pmx.SoftBodyList.Count;
                    PmxSoftBody softBody = new PmxSoftBody();
                    softBody.Name = CE.GetNewSoftBodyName(m_pmx.SoftBodyList);
                    InsertSoftBody(softBody, index);
                }
                catch (Exception)
                { }
            };
            // Removal uses RemoveSoftBodys through the shared remove helper, and one handler is
            // shared by the menu and the delete button.
            handler = CMenuRemoveProc(lstSoftBody, new Action<int[]>(RemoveSoftBodys));
            CMenuItem_SoftBody_Remove.Click += handler;
            ledSoftBody.Event_Delete += handler;
            // The same (up, to-end) flag pairs as the joint list apply here: (true,false) is up
            // one and (false,false) is down one.
            handler = CMenuSwapRangeProc(lstSoftBody, new Action<int, int>(SwapSoftBody), new Action<int[], bool, bool>(SwapRangeSoftBody), true, false);
            CMenuItem_SoftBody_Up.Click += handler;
            ledSoftBody.Event_Up += handler;
            ledSoftBody.Event_Top += CMenuSwapRangeProc(lstSoftBody, new Action<int, int>(SwapSoftBody), new Action<int[], bool, bool>(SwapRangeSoftBody), true, true);
            handler = CMenuSwapRangeProc(lstSoftBody, new Action<int, int>(SwapSoftBody), new Action<int[], bool, bool>(SwapRangeSoftBody), false, false);
            CMenuItem_SoftBody_Down.Click += handler;
            ledSoftBody.Event_Down += handler;
            ledSoftBody.Event_Bottom += CMenuSwapRangeProc(lstSoftBody, new Action<int, int>(SwapSoftBody), new Action<int[], bool, bool>(SwapRangeSoftBody), false, true);
            CMenuItem_SoftBody_SelectAll.Click += CMenuSelectAllProc(lstSoftBody);
        }

        /// <summary>SoftBodyアンカー剛体リストのコンテキストメニューのイベントを設定する。</summary>
        private void SetCMenuEvent_SoftBodyAnchor()
        {
            // The anchor handlers take both the soft body list and the anchor-body list, and their
            // actions get an extra leading int beyond the plain list versions. Only remove, up,
            // down and select-all are wired here, with no add and no top or bottom.
            CMenuItem_SoftBodyAnchor_Remove.Click += CMenuRemoveProc(lstSoftBody, lstSoftBody_AnchorBody, new Action<int, int[]>(RemoveSoftBody_AnchorBody));
            CMenuItem_SoftBodyAnchor_Up.Click += CMenuSwapRangeProc(lstSoftBody, lstSoftBody_AnchorBody, new Action<int, int, int>(SwapSoftBody_AnchorBody), new Action<int, int[], bool, bool>(SwapRangeSoftBody_AnchorBody), true, false);
            CMenuItem_SoftBodyAnchor_Down.Click += CMenuSwapRangeProc(lstSoftBody, lstSoftBody_AnchorBody, new Action<int, int, int>(SwapSoftBody_AnchorBody), new Action<int, int[], bool, bool>(SwapRangeSoftBody_AnchorBody), false, false);
            CMenuItem_SoftBodyAnchor_SelectAll.Click += CMenuSelectAllProc(lstSoftBody_AnchorBody);
        }

        /// <summary>プラグインで使用するPluginManager。</summary>
        public PluginManager PluginManager { get; private set; }

        /// <summary>外部プラグイン実行ウィンドウ。</summary>
        public RunExternPluginForm RunPluginForm { get; private set; }

        #region PXCPluginコネクタ

        /// <summary>PXCPlugin用のコネクタ。</summary>
        public PXCPlugin.PXCPluginConnector CPluginConnector { get; private set; }
        #endregion

        /// <summary>
        /// Order matters here. The bridge and its connectors, the SlimDX path and the Direct3D
        /// device on both primitive builders are all set before the PluginManager is constructed
        /// and before any plugin is found or run.
        /// </summary>
        private void InitializePlugin()
        {
            // プラグイン初期化
            PluginBridge bridge = default(PluginBridge);
            // This form acts as the PMD, PMX and form connector at once, because it implements
            // those connector interfaces itself.
            bridge.PmdConnector = this;
            bridge.PmxConnector = this;
            bridge.FormConnector = this;
            // Gathers the editor's sub views into one helper so the view connector can expose them
            // to plugins.
            PXPmxViewHelper hel = new PXPmxViewHelper(PmxView.EditView, PmxView.SelectView, PmxView.SubView, PmxView.SubView.SettingView,
                    PmxView.GuideView, PmxView.MappingView, PmxView.ObjectSelect, PmxView.EditExtensionView);
            // The view connector wraps the main view, its settings, the helper and the transform
            // view with its settings.
            bridge.ViewConnector = new PEViewConnector(PmxView, PmxView.SettingView, hel, PmxView.TransView, PmxView.TransView.SettingView);
            // CPluginConnector must be initialized before it is copied into the bridge on the next
            // line, or the bridge would carry whatever value the property held before.
            InitializeCPluginConnector();
            bridge.CPluginConnector = CPluginConnector;
            // Both the static assembly path and the shared Direct3D device are assigned before any
            // plugin can run.
            PluginManager.SlimDXAssemblyPath = CommonDataPath.SlimDXAssemblyPath;
            PEPlugin.Pmd.PEXPrimitiveBuilder.SDXDevice = PmxView.PmxDraw.Manager.Direct3DDevice;
            PEPlugin.Pmx.PXPrimitiveBuilder.SDXDevice = PmxView.PmxDraw.Manager.Direct3DDevice;
            PluginManager = new PluginManager(bridge);

            // The plugin folder is created when missing, so FindPlugins always gets an existing
            // directory even on a first start.
            string pfolder = CommonDataPath.PluginFolder;
            if (!Directory.Exists(pfolder)) Directory.CreateDirectory(pfolder);
            PluginManager.FindPlugins(pfolder);

            // プラグインのメニューへの登録
            PluginManager.RegisterMenu(MenuItem_Plugin);

            // 登録するプラグインが無ければプラグインメニューを非表示にしておく
            if (MenuItem_Plugin.DropDownItems.Count <= 0) MenuItem_Plugin.Enabled = false;

            //外部プラグイン実行フォームを初期化
            RunPluginForm = new RunExternPluginForm();
            // Setting Owner makes the plugin window an owned form of this one, so it stays above
            // the editor and follows it when minimized.
            RunPluginForm.Owner = this;
            // The run window receives the manager created above, so this call must come after
            // PluginManager is assigned.
            RunPluginForm.Initialize(PluginManager);

            // The click handler is added only once, here, which means InitializePlugin is expected
            // to run once per form.
            MenuItem_RunPlugin.Click += new EventHandler(Event_RunPlugin_Click);
        }

        /// <summary>
        /// 外部プラグイン実行ウィンドウを表示する
        /// </summary>
        private void Event_RunPlugin_Click(object sender, EventArgs e)
        {
            // Only shows the already created window; any exception is swallowed, so a failure
            // simply leaves the window hidden.
            try
            {
                RunPluginForm.Visible = true;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// 初期化起動プラグインを実行する。
        /// </summary>
        /// <returns>成功ならtrue、失敗ならfalse。</returns>
        private bool RunBootupPlugins()
        {
            // res stays false unless RunBootupPlugin returns without throwing.
            bool res = false;

            try
            {
                PluginManager.RunBootupPlugin();
                res = true;
            }
            catch
            {
                // After a failure the manager is dropped, so any later use of PluginManager sees
                // null.
                PluginManager = null; // 失敗したらプラグインを無効にする

                // A warning box tells the user that the bootup plugins failed, and the method then
                // returns false.
                MessageBox.Show("执行初始化启动插件失败了",
                    "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return res;
        }

        #region IPXPmxConnector メンバ

        /// <summary>
        /// Builds the plugin-facing PXPmx from a PmxS wrapped around m_pmx; plugins edit that
        /// object and pass it back through Update.
        /// </summary>
        IPXPmx IPXPmxConnector.GetCurrentState()
        {
            PmxS pmx = new PmxS(m_pmx);
            lock (pmx)
            {
                return new PXPmx(pmx);
            }
        }

        /// <summary>
        /// Reads and writes the model's own FilePath, so a plugin that sets this changes the path
        /// the editor holds for the open model.
        /// </summary>
        string IPXPmxConnector.CurrentPath
        {
            get
            {
                return m_pmx.FilePath;
            }
            set
            {
                m_pmx.FilePath = value;
            }
        }

        /// <summary>
        /// Forwards with kind All and index -1, which the array overload treats as a whole-model
        /// replacement.
        /// </summary>
        void IPXPmxConnector.Update(IPXPmx px)
        {
            ((IPXPmxConnector)this).Update(px, PmxUpdateObject.All, -1);
        }

        /// <summary>
        /// Wraps the single index in a one-element array, so an index of -1 becomes {-1}, the
        /// whole-list marker.
        /// </summary>
        void IPXPmxConnector.Update(IPXPmx px, PmxUpdateObject obj, int index)
        {
            ((IPXPmxConnector)this).Update(px, obj, new[] { index });
        }

        /// <summary>
        /// Objects that are not PXPmx are ignored with no error. Both m_pmx and the snapshot are
        /// locked, m_pmx first, for the whole update. pp.ConvertToBase runs with the same kind and
        /// indices before any list of pp is read. Partial updates index both m_pmx and pp lists
        /// with each value in indices, so every index must be valid in both, or the List indexer
        /// throws.
        /// </summary>
        void IPXPmxConnector.Update(IPXPmx px, PmxUpdateObject obj, int[] indices)
        {
            if (!(px is PXPmx))
                return;
            int[] idx = indices;
            PXPmx pp = px as PXPmx;
            PmxS pmx = m_pmx; lock (pmx)
            lock(pp)
            {
                pp.ConvertToBase(obj, indices, true);

                bool ListAll = false;
                // A single index of -1 means "the whole list", the same as passing All; both
                // cases replace the list instead of patching entries.
                if (idx.Length == 1 && idx[0] == -1) ListAll = true;
                if (obj == PmxUpdateObject.All) ListAll = true;
                //Undo生成
                if (!m_lockUndo)
                {
                    //引数ありのメソッドのデリゲート
                    Func<LegacyUndoType,LegacyUndoType, int[], LegacyUndoBuffer> UndoFactory = delegate(LegacyUndoType tlist, LegacyUndoType t,int[] undoIx)
                    {
                        // Builds the undo buffer for list kinds. In the whole-list case it is a
                        // single entry of type tlist with index -1; otherwise it is one entry of
                        // type t per index, combined into a group. For example, indices {2,5} give
                        // two EditBone entries in one group, so a single undo reverts both.
                        LegacyUndoBuffer ub = null;
                        if (ListAll)
                        {
                            ub = UndoManager.ConvertUndoBuffer(tlist, -1);
                        }
                        else
                        {
                            List<LegacyUndoBuffer> lub = new List<LegacyUndoBuffer>(undoIx.Length);
                            for (int i = 0; i < undoIx.Length; i++)
                                lub.Add(UndoManager.ConvertUndoBuffer(t, undoIx[i]));
                            ub = UndoManager.CreateGroupBuffer(lub.ToArray());
                        }
                        return ub;
                    };
                    // Undo data is taken here, before any list in m_pmx is overwritten below, so
                    // it holds the state from before the update.
                    if (obj == PmxUpdateObject.All)
                    {
                        UndoManager.SetUndo(LegacyUndoType.All, 0);
                    }
                    else
                    {
                        LegacyUndoBuffer ub= null;
                        // Header and ModelInfo use single entries and Face always snapshots the
                        // whole face list. Vertex uses its own vertex buffer for partial edits.
                        // Kinds without a case, such as SoftBody, leave ub null, and nothing is
                        // recorded for them.
                        switch (obj)
                        {
                            case PmxUpdateObject.Header:
                                ub = UndoManager.ConvertUndoBuffer(LegacyUndoType.Header, 0);
                                break;
                            case PmxUpdateObject.ModelInfo:
                                ub = UndoManager.ConvertUndoBuffer(LegacyUndoType.Info, 0);
                                break;
                            case PmxUpdateObject.Vertex:
                                if (ListAll)
                                    ub = UndoManager.ConvertUndoBuffer(LegacyUndoType.EditVertex_All, -1);
                                else
                                {
                                    ub=UndoManager.CreateVertexsBuffer(idx, true);
                                }
                                break;
                            case PmxUpdateObject.Material:
                                ub = UndoFactory(LegacyUndoType.EditMaterial_All, LegacyUndoType.EditMaterial, idx);
                                break;
                            case PmxUpdateObject.Face:
                                ub = UndoManager.ConvertUndoBuffer(LegacyUndoType.EditFace_All, -1);
                                break;
                            case PmxUpdateObject.Bone:
                                ub = UndoFactory(LegacyUndoType.EditBone_All, LegacyUndoType.EditBone, idx);
                                break;
                            case PmxUpdateObject.Morph:
                                ub = UndoFactory(LegacyUndoType.EditMorph_All, LegacyUndoType.EditMorph, idx);
                                break;
                            case PmxUpdateObject.Node:
                                ub = UndoFactory(LegacyUndoType.EditNode_All, LegacyUndoType.EditNode, idx);
                                break;
                            case PmxUpdateObject.Body:
                                ub = UndoFactory(LegacyUndoType.EditBody_All, LegacyUndoType.EditBody, idx);
                                break;
                            case PmxUpdateObject.Joint:
                                ub = UndoFactory(LegacyUndoType.EditJoint_All, LegacyUndoType.EditJoint, idx);
                                break;
                        }
                        if (ub != null)
                            UndoManager.SetUndo(ub);
                    }
                }

                // Each block below runs when obj is All or its own kind, so an All update copies
                // every part in turn and a single kind touches only its own list.
                if (obj == PmxUpdateObject.All || obj == PmxUpdateObject.Header)
                {
                    m_pmx.Header.FromHeader(pp.Header);
                }
                if (obj == PmxUpdateObject.All || obj == PmxUpdateObject.ModelInfo)
                {
                    m_pmx.ModelInfo.FromModelInfo(pp.ModelInfo);
                }
                if (obj == PmxUpdateObject.All || obj == PmxUpdateObject.Vertex)
                {
                    // A whole-list update clears the list, sizes Capacity to the source count and
                    // refills it with clones. A partial update clones only the listed entries, so
                    // {4} replaces just VertexList[4].
                    if (ListAll)
                    {
                        m_pmx.VertexList.Clear();
                        m_pmx.VertexList.Capacity = pp.VertexList.Count;
                        for (int i = 0; i < pp.VertexList.Count; i++)
                        {
                            m_pmx.VertexList.Add(pp.VertexList[i].Clone());
                        }
                    }
                    else
                    {
                        for (int i = 0; i < idx.Length; i++)
                        {
                            m_pmx.VertexList[idx[i]] = pp.VertexList[idx[i]].Clone();
                        }
                    }
                }
                if (obj == PmxUpdateObject.All || obj == PmxUpdateObject.Material)
                {
                    if (ListAll)
                    {
                        m_pmx.MaterialList.Clear();
                        m_pmx.MaterialList.Capacity = pp.MaterialList.Count;
                        for (int i = 0; i < pp.MaterialList.Count; i++)
                        {
                            m_pmx.MaterialList.Add(pp.MaterialList[i].Clone());
                        }
                    }
                    else
                    {
                        for (int i = 0; i < idx.Length; i++)
                        {
                            m_pmx.MaterialList[idx[i]] = pp.MaterialList[idx[i]].Clone();
                        }
                    }
                }
                // Faces are always replaced as a whole list, whatever indices were given, and the
                // entries are added as they are, without Clone.
                if (obj == PmxUpdateObject.All || obj == PmxUpdateObject.Face)
                {
                    m_pmx.FaceList.Clear();
                    m_pmx.FaceList.Capacity = pp.FaceList.Count;
                    for (int i = 0; i < pp.FaceList.Count; i++)
                    {
                        m_pmx.FaceList.Add(pp.FaceList[i]);
                    }
                }
                if (obj == PmxUpdateObject.All || obj == PmxUpdateObject.Bone)
                {
                    if (ListAll)
                    {
                        m_pmx.BoneList.Clear();
                        m_pmx.BoneList.Capacity = pp.BoneList.Count;
                        for (int i = 0; i < pp.BoneList.Count; i++)
                        {
                            m_pmx.BoneList.Add(pp.BoneList[i].Clone());
                        }
                    }
                    else
                    {
                        for (int i = 0; i < idx.Length; i++)
                        {
                            m_pmx.BoneList[idx[i]]= pp.BoneList[idx[i]].Clone();
                        }
                    }
                    // Bone IK kinds are recomputed after any bone change, whole or partial.
                    m_pmx.UpdateBoneIKKind();
                }
                if (obj == PmxUpdateObject.All || obj == PmxUpdateObject.Morph)
                {
                    if (ListAll)
                    {
                        m_pmx.MorphList.Clear();
                        m_pmx.MorphList.Capacity = pp.MorphList.Count;
                        for (int i = 0; i < pp.MorphList.Count; i++)
                        {
                            m_pmx.MorphList.Add(pp.MorphList[i].Clone());
                        }
                    }
                    else
                    {
                        for (int i = 0; i < idx.Length; i++)
                        {
                            m_pmx.MorphList[idx[i]]= pp.MorphList[idx[i]].Clone();
                        }
                    }
                }
                if (obj == PmxUpdateObject.All || obj == PmxUpdateObject.Node)
                {
                    if (ListAll)
                    {
                        m_pmx.NodeList.Clear();
                        m_pmx.NodeList.Capacity = pp.NodeList.Count;
                        for (int i = 0; i < pp.NodeList.Count; i++)
                        {
                            m_pmx.NodeList.Add(pp.NodeList[i].Clone());
                        }
                    }
                    else
                    {
                        for (int i = 0; i < idx.Length; i++)
                        {
                            m_pmx.NodeList[idx[i]]= pp.NodeList[idx[i]].Clone();
                        }
                    }
                    // System nodes are refreshed after any node change, whole or partial.
                    m_pmx.UpdateSystemNode();
                }
                if (obj == PmxUpdateObject.All || obj == PmxUpdateObject.Body)
                {
                    if (ListAll)
                    {
                        m_pmx.BodyList.Clear();
                        m_pmx.BodyList.Capacity = pp.BodyList.Count;
                        for (int i = 0; i < pp.BodyList.Count; i++)
                        {
                            m_pmx.BodyList.Add(pp.BodyList[i].Clone());
                        }
                    }
                    else
                    {
                        for (int i = 0; i < idx.Length; i++)
                        {
                            m_pmx.BodyList[idx[i]]= pp.BodyList[idx[i]].Clone();
                        }
                    }
                }
                if (obj == PmxUpdateObject.All || obj == PmxUpdateObject.Joint)
                {
                    if (ListAll)
                    {
                        m_pmx.JointList.Clear();
                        m_pmx.JointList.Capacity = pp.JointList.Count;
                        for (int i = 0; i < pp.JointList.Count; i++)
                        {
                            m_pmx.JointList.Add(pp.JointList[i].Clone());
                        }
                    }
                    else
                    {
                        for (int i = 0; i < idx.Length; i++)
                        {
                            m_pmx.JointList[idx[i]]= pp.JointList[idx[i]].Clone();
                        }
                    }
                }
                // Soft bodies follow the same whole-list or per-index pattern as the other lists.
                if (obj == PmxUpdateObject.All || obj == PmxUpdateObject.SoftBody)
                {
                    if (ListAll)
                    {
                        m_pmx.SoftBodyList.Clear();
                        m_pmx.SoftBodyList.Capacity = pp.SoftBodyList.Count;
                        for (int i = 0; i < pp.SoftBodyList.Count; i++)
                        {
                            m_pmx.SoftBodyList.Add(pp.SoftBodyList[i].Clone());
                        }
                    }
                    else
                    {
                        for (int i = 0; i < idx.Length; i++)
                        {
                            m_pmx.SoftBodyList[idx[i]]= pp.SoftBodyList[idx[i]].Clone();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// While this flag is set, both connectors' Update methods skip undo recording entirely and
        /// only copy data, until UnlockUndo clears it.
        /// </summary>
        void IPXPmxConnector.LockUndo()
        {
            m_lockUndo = true;
        }

        void IPXPmxConnector.UnlockUndo()
        {
            m_lockUndo = false;
        }
        #endregion

        #region IPEPmdConnector メンバ

        /// <summary>
        /// Builds the PMD-style view of the current model while m_pmx is locked.
        /// </summary>
        IPEPmd IPEPmdConnector.GetCurrentState()
        {
            lock (m_pmx)
            {
                return new PEPmd(m_pmx);
            }
        }

        /// <summary>
        /// Shares the same FilePath as the PMX connector, so both connectors always report and set
        /// one path.
        /// </summary>
        string IPEPmdConnector.CurrentPath
        {
            get
            {
                return m_pmx.FilePath;
            }
            set
            {
                m_pmx.FilePath = value;
            }
        }

        /// <summary>
        /// Forwards with kind All and index -1, which means a whole-model replacement.
        /// </summary>
        void IPEPmdConnector.Update(IPEPmd pe)
        {
            ((IPEPmdConnector)this).Update(pe, UpdateObject.All,-1);
        }

        void IPEPmdConnector.Update(IPEPmd pe, UpdateObject obj, int index)
        {
            ((IPEPmdConnector)this).Update(pe, obj, new[] { index });
        }

        /// <summary>
        /// Non-PEPmd objects are ignored with no error. The undo rules match the PMX Update.
        /// DisplayName is recorded as Info, and MorphFrame and BoneFrame share the Node undo types.
        /// After undo is recorded, PEPmd.UpdatePmx copies the changes into m_pmx while both locks
        /// are still held.
        /// </summary>
        void IPEPmdConnector.Update(IPEPmd pe, UpdateObject obj, int[] indices)
        {
            if (!(pe is PEPmd))
                return;
            int[] idx = indices;
            lock (m_pmx)
            lock(pe)
            {
                bool ListAll = false;
                // As in the PMX path, a lone -1 or the All kind makes undo snapshot whole lists
                // instead of single entries.
                if (idx.Length == 1 && idx[0] == -1) ListAll = true;
                if (obj == UpdateObject.All) ListAll = true;
                //Undo作成
                if (!m_lockUndo)
                {
                    Func<LegacyUndoType, LegacyUndoType, int[], LegacyUndoBuffer> UndoFactory = delegate(LegacyUndoType tlist, LegacyUndoType t, int[] undoIx)
                    {
                        LegacyUndoBuffer ub=null;
                        if (ListAll)
                        {
                            ub = UndoManager.ConvertUndoBuffer(tlist, -1);
                        }
                        else
                        {
                            List<LegacyUndoBuffer> lub = new List<LegacyUndoBuffer>(undoIx.Length);
                            for (int i = 0; i < undoIx.Length; i++)
                                lub.Add(UndoManager.ConvertUndoBuffer(t, undoIx[i]));
                            ub = UndoManager.CreateGroupBuffer(lub.ToArray());
                        }
                        return ub;
                    };
                    // The All kind records one full-model undo step rather than per-list buffers.
                    if (obj == UpdateObject.All)
                    {
                        UndoManager.SetUndo(LegacyUndoType.All, 0);
                    }
                    else
                    {
                        LegacyUndoBuffer ub = null;
                        switch (obj)
                        {
                            case UpdateObject.DisplayName:
                                ub = UndoManager.ConvertUndoBuffer(LegacyUndoType.Info, 0);
                                break;
                            case UpdateObject.Vertex:
                                if (ListAll)
                                    ub = UndoManager.ConvertUndoBuffer(LegacyUndoType.EditVertex_All, -1);
                                else
                                {
                                    ub=UndoManager.CreateVertexsBuffer(idx,true);
                                }
                                break;
                            case UpdateObject.Material:
                                ub = UndoFactory(LegacyUndoType.EditMaterial_All, LegacyUndoType.EditMaterial, idx);
                                break;
                            case UpdateObject.Face:
                                ub = UndoManager.ConvertUndoBuffer(LegacyUndoType.EditFace_All, -1);
                                break;
                            case UpdateObject.Bone:
                                ub = UndoFactory(LegacyUndoType.EditBone_All, LegacyUndoType.EditBone, idx);
                                break;
                            case UpdateObject.Morph:
                                ub = UndoFactory(LegacyUndoType.EditMorph_All, LegacyUndoType.EditMorph, idx);
                                break;
                            case UpdateObject.Node:
                            case UpdateObject.MorphFrame:
                            case UpdateObject.BoneFrame:
                                ub = UndoFactory(LegacyUndoType.EditNode_All, LegacyUndoType.EditNode, idx);
                                break;
                            case UpdateObject.Body:
                                ub = UndoFactory(LegacyUndoType.EditBody_All, LegacyUndoType.EditBody, idx);
                                break;
                            case UpdateObject.Joint:
                                ub = UndoFactory(LegacyUndoType.EditJoint_All, LegacyUndoType.EditJoint, idx);
                                break;
                        }
                        // A null buffer, which happens for kinds without a case, means nothing is
                        // pushed onto the undo stack.
                        if (ub != null)
                            UndoManager.SetUndo(ub);
                    }
                }


                (pe as PEPmd).UpdatePmx(m_pmx, obj, idx);
            }
        }


        #endregion

    }
}
