/*
 * Connects the editor's text, CSV and clipboard menus to the loaded model and sets up its undo
 * history. InitializeTextCopy subscribes each menu item to a handler built by a factory method,
 * and each returned closure holds its clipboard-or-file flag, list control and line producer. Save
 * handlers take the chosen items from m_pmx, turn them into lines with PmxTextConvert and write
 * them to the clipboard or to a Shift_JIS file. Load handlers read lines back and pass them to a
 * TextCopy_Update method, which records an undo entry before PmxTextConvert.UpdateToPmx changes
 * m_pmx and then rebuilds the affected lists and view. The undo region creates the
 * LegacyUndoManager and sends its change and undo/redo events to the menu state and to UndoProc.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using SlimDX;

using Log = PmxEditor.OutMsgForm;

using PmxLib;

namespace PmxEditor
{
    internal partial class PmxForm : System.Windows.Forms.Form, PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
    {
        #region テキスト・クリップボードコピー用メソッド

        /// <summary>
        /// テキスト・クリップボードコピーメニューを初期化
        /// </summary>
        private void InitializeTextCopy()
        {
            // 全置換メニュー
            MenuItem_TextSave.Click += TextCopyEvent_SaveAll(false);
            // Both factories serve the file and clipboard menus alike: the bool passed here is
            // held by the returned handler, so false opens a file dialog and true uses the
            // clipboard.
            MenuItem_TextLoad.Click += TextCopyEvent_LoadAll(false);
            MenuItem_TextSaveClip.Click += TextCopyEvent_SaveAll(true);
            MenuItem_TextLoadClip.Click += TextCopyEvent_LoadAll(true);

            // 材質：クリップボード
            #region Clipboard
            CMenuItem_Material_Copy.Click += (sender, e) =>
            {
                // Each material clipboard handler discards any exception, so a failed copy leaves
                // the clipboard as it was and shows no message.
                try
                {
                    int index = lstMaterial.SelectedIndex;
                    // SelectedIndex is -1 when nothing is selected, and in that case nothing is
                    // copied.
                    if (index < 0) return;

                    var mat = m_pmx.MaterialList[index];
                    var text = PmxMaterialText.ToText(mat);
                    Clipboard.SetText(text);
                }
                catch (Exception) { }
            };
            CMenuItem_Material_CopyWithoutName.Click += (sender, e) =>
            {
                try
                {
                    int index = lstMaterial.SelectedIndex;
                    if (index < 0) return;

                    var mat = m_pmx.MaterialList[index];
                    // This handler is the same as the full copy except that false is passed to
                    // ToText as its second argument; it is attached to the without-name menu item.
                    var text = PmxMaterialText.ToText(mat, false);
                    Clipboard.SetText(text);
                }
                catch (Exception) { }
            };
            CMenuItem_Material_Paste.Click += (sender, e) =>
            {
                try
                {
                    // The anchor index only gates the paste and restores the selection afterwards;
                    // the paste itself is applied to every selected index.
                    int index = lstMaterial.SelectedIndex;
                    if (index < 0) return;

                    // 貼り付け
                    var text = Clipboard.GetText();
                    // Text that PmxMaterialText does not recognise as material text is rejected
                    // before any undo entry is made, so unrelated clipboard content changes
                    // nothing.
                    if (!PmxMaterialText.IsMaterialText(text)) return;

                    var undoList = new List<LegacyUndoBuffer>();
                    var len = lstMaterial.SelectedIndices.Count;
                    for (var i = 0; i < len; i++)
                    {
                        var ix = lstMaterial.SelectedIndices[i];
                        // FromText starts from a copy of the current material instead of the live
                        // object, and the list slot is replaced only when a non-null material
                        // comes back, so a row that fails to parse keeps its old material.
                        var src = new PmxMaterial(m_pmx.MaterialList[ix], false);
                        var mat = PmxMaterialText.FromText(src, text);
                        if (mat != null)
                        {
                            // The undo buffer is taken before the slot is overwritten, so it holds
                            // the material that was at ix before the paste.
                            undoList.Add(UndoManager.ConvertUndoBuffer(LegacyUndoType.SetMaterial, ix));
                            m_pmx.MaterialList[ix] = mat;
                        }
                    }

                    // All per-material buffers are stored as one undo step, so a paste onto three
                    // selected materials is undone at once; if no material was replaced, nothing
                    // is recorded and the lists are not rebuilt.
                    if (undoList.Count > 0)
                    {
                        UndoManager.SetUndo(undoList.ToArray());
                        UpdateList_Material();
                        // Clearing with -1 and then setting the anchor leaves only the anchor
                        // selected and makes the list report a selection change even when the
                        // index did not change.
                        lstMaterial.SelectedIndex = -1;
                        lstMaterial.SelectedIndex = index;

                        UpdateView();
                    }
                }
                catch (Exception) { }
            };
            // Builds per-field copy handlers: each one writes the Header section, a line break and
            // then the single section for the given type, so the clipboard holds just that field
            // of the selected material.
            Func<PmxMaterialText.MaterialType, EventHandler> ToCopyMaterial_Item =
                (type) => new EventHandler((sender, e) =>
                {
                    try
                    {
                        int index = lstMaterial.SelectedIndex;
                        if (index < 0) return;

                        var mat = m_pmx.MaterialList[index];
                        var text = PmxMaterialText.ToText(PmxMaterialText.MaterialType.Header, mat)
                            + Environment.NewLine + PmxMaterialText.ToText(type, mat);
                        Clipboard.SetText(text);
                    }
                    catch (Exception) { }
                });
            CMenuItem_Material_Copy_Name.Click += ToCopyMaterial_Item(PmxMaterialText.MaterialType.Name);
            CMenuItem_Material_Copy_NameE.Click += ToCopyMaterial_Item(PmxMaterialText.MaterialType.NameE);
            CMenuItem_Material_Copy_Diffuse.Click += ToCopyMaterial_Item(PmxMaterialText.MaterialType.Diffuse);
            CMenuItem_Material_Copy_Specular.Click += ToCopyMaterial_Item(PmxMaterialText.MaterialType.Specular);
            CMenuItem_Material_Copy_Ambient.Click += ToCopyMaterial_Item(PmxMaterialText.MaterialType.Ambient);
            CMenuItem_Material_Copy_Flag.Click += ToCopyMaterial_Item(PmxMaterialText.MaterialType.Flag);
            CMenuItem_Material_Copy_Edge.Click += ToCopyMaterial_Item(PmxMaterialText.MaterialType.Edge);
            CMenuItem_Material_Copy_Texture.Click += ToCopyMaterial_Item(PmxMaterialText.MaterialType.Texture);
            CMenuItem_Material_Copy_Sphere.Click += ToCopyMaterial_Item(PmxMaterialText.MaterialType.Sphere);
            CMenuItem_Material_Copy_Toon.Click += ToCopyMaterial_Item(PmxMaterialText.MaterialType.Toon);
            CMenuItem_Material_Copy_Memo.Click += ToCopyMaterial_Item(PmxMaterialText.MaterialType.Memo);
            #endregion

            // 頂点 : CSVファイル・クリップボード
            CMenuItem_Vertex_SaveClip.Click += TextCopyEvent_CMenuSave(lstVertex, PmxObject.VertexList);
            // The vertex, bone, morph, node, body, joint and soft-body lists share the generic
            // save and load factories; the update method passed to the load factory decides which
            // PmxObject list is written and which controls are refreshed.
            CMenuItem_Vertex_Save.Click += TextCopyEvent_CMenuSave(lstVertex, PmxObject.VertexList, false);
            CMenuItem_Vertex_LoadClip.Click += TextCopyEvent_CMenuLoadClip(lstVertex, TextCopy_UpdateVertexs);
            CMenuItem_Vertex_Load.Click += TextCopyEvent_CMenuLoadClip(lstVertex, TextCopy_UpdateVertexs, false);

            // 材質 : CSVファイル・クリップボード
            CMenuItem_Material_SaveClip.Click += TextCopyEvent_CMenuSave_Material(lstMaterial, PmxObject.MaterialList);
            // Materials use their own save factory so that the SaveWithFace check state is read
            // when the menu is clicked, not when it is wired.
            CMenuItem_Material_Save.Click += TextCopyEvent_CMenuSave_Material(lstMaterial, PmxObject.MaterialList, false);
            CMenuItem_Material_LoadClip.Click += TextCopyEvent_CMenuLoadClip(lstMaterial, TextCopy_UpdateMaterials);
            CMenuItem_Material_Load.Click += TextCopyEvent_CMenuLoadClip(lstMaterial, TextCopy_UpdateMaterials, false);

            // ボーン : CSVファイル・クリップボード
            CMenuItem_Bone_SaveClip.Click += TextCopyEvent_CMenuSave(lstBone, PmxObject.BoneList);
            CMenuItem_Bone_Save.Click += TextCopyEvent_CMenuSave(lstBone, PmxObject.BoneList, false);
            CMenuItem_Bone_LoadClip.Click += TextCopyEvent_CMenuLoadClip(lstBone, TextCopy_UpdateBones);
            CMenuItem_Bone_Load.Click += TextCopyEvent_CMenuLoadClip(lstBone, TextCopy_UpdateBones, false);

            // モーフ : CSVファイル・クリップボード
            CMenuItem_Morph_SaveClip.Click += TextCopyEvent_CMenuSave(lstMorph, PmxObject.MorphList);
            CMenuItem_Morph_Save.Click += TextCopyEvent_CMenuSave(lstMorph, PmxObject.MorphList, false);
            CMenuItem_Morph_LoadClip.Click += TextCopyEvent_CMenuLoadClip(lstMorph, TextCopy_UpdateMorphs);
            CMenuItem_Morph_Load.Click += TextCopyEvent_CMenuLoadClip(lstMorph, TextCopy_UpdateMorphs, false);

            // 表示枠 : CSVファイル・クリップボード
            CMenuItem_Node_SaveClip.Click += TextCopyEvent_CMenuSave(lstNode, PmxObject.NodeList);
            CMenuItem_Node_Save.Click += TextCopyEvent_CMenuSave(lstNode, PmxObject.NodeList, false);
            CMenuItem_Node_LoadClip.Click += TextCopyEvent_CMenuLoadClip(lstNode, TextCopy_UpdateNodes);
            CMenuItem_Node_Load.Click += TextCopyEvent_CMenuLoadClip(lstNode, TextCopy_UpdateNodes, false);

            // 剛体 : CSVファイル・クリップボード
            CMenuItem_Body_SaveClip.Click += TextCopyEvent_CMenuSave(lstBody, PmxObject.RigidList);
            CMenuItem_Body_Save.Click += TextCopyEvent_CMenuSave(lstBody, PmxObject.RigidList, false);
            CMenuItem_Body_LoadClip.Click += TextCopyEvent_CMenuLoadClip(lstBody, TextCopy_UpdateBodys);
            CMenuItem_Body_Load.Click += TextCopyEvent_CMenuLoadClip(lstBody, TextCopy_UpdateBodys, false);

            // ジョイント : CSVファイル・クリップボード
            CMenuItem_Joint_SaveClip.Click += TextCopyEvent_CMenuSave(lstJoint, PmxObject.JointList);
            CMenuItem_Joint_Save.Click += TextCopyEvent_CMenuSave(lstJoint, PmxObject.JointList, false);
            CMenuItem_Joint_LoadClip.Click += TextCopyEvent_CMenuLoadClip(lstJoint, TextCopy_UpdateJoints);
            CMenuItem_Joint_Load.Click += TextCopyEvent_CMenuLoadClip(lstJoint, TextCopy_UpdateJoints, false);

            // ソフト : CSVファイル・クリップボード
            CMenuItem_SoftBody_SaveClip.Click += TextCopyEvent_CMenuSave(lstSoftBody, PmxObject.SoftList);
            CMenuItem_SoftBody_Save.Click += TextCopyEvent_CMenuSave(lstSoftBody, PmxObject.SoftList, false);
            CMenuItem_SoftBody_LoadClip.Click += TextCopyEvent_CMenuLoadClip(lstSoftBody, TextCopy_UpdateSoftBodys);
            CMenuItem_SoftBody_Load.Click += TextCopyEvent_CMenuLoadClip(lstSoftBody, TextCopy_UpdateSoftBodys, false);
        }

        /// <summary>
        /// すべての置換メニュー項目用ハンドラ
        /// </summary>
        /// <param name="clip">trueでクリップボード/falseでファイル</param>
        private EventHandler TextCopyEvent_SaveAll(bool clip = true)
        {
            return (sender, e) =>
                {
                    try
                    {
                        // すべてを取得する
                        var lines = PmxTextConvert.ToLineList(PmxObject.Basic, m_pmx);

                        // CSV形式に戻す
                        var sb = new System.Text.StringBuilder();
                        // AppendLine adds a break after every line, so the output ends with a line
                        // break, and splitting it again with StringSplitOptions.None gives an
                        // empty last element.
                        for (var i = 0; i < lines.Count; i++)
                        {
                            sb.AppendLine(lines[i]);
                        }

                        if (clip)
                        {
                            Clipboard.SetText(sb.ToString());
                        }
                        else
                        {
                            using (var sfd = new SaveFileDialog())
                            {
                                SetDlgInitialDirectory(sfd, Pmx.FilePath);
                                sfd.Filter = "csv文件 (*.csv)|*.csv|所有文件 (*.*)|*.*";
                                sfd.AddExtension = true;

                                if (sfd.ShowDialog(this) == DialogResult.OK)
                                {
                                    // Every file save and load in this region uses Shift_JIS, so a
                                    // CSV written here can be read back by any load handler;
                                    // characters outside Shift_JIS cannot round-trip.
                                    File.WriteAllText(sfd.FileName, sb.ToString(), Encoding.GetEncoding("shift_jis"));
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception, from the converter, the dialog or the file write, ends in
                        // this single warning box.
                        MessageBox.Show("保存失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                };
        }

        /// <summary>
        /// すべての置換メニュー項目用ハンドラ
        /// </summary>
        /// <param name="clip">trueでクリップボード/falseでファイル</param>
        private EventHandler TextCopyEvent_LoadAll(bool clip = true)
        {
            return (sender, e) =>
                {
                    try
                    {
                        string[] lines = null;
                        if (clip)
                        {
                            var text = Clipboard.GetText();
                            // An empty clipboard returns before the ResetAll undo entry is
                            // recorded, so it leaves the history untouched.
                            if (string.IsNullOrEmpty(text)) return;

                            // Only Environment.NewLine is a separator, so text that uses another
                            // line break stays as one line; empty lines are kept, including the
                            // trailing one that the save handlers produce.
                            lines = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                        }
                        else
                        {
                            using (var ofd = new OpenFileDialog())
                            {
                                SetDlgInitialDirectory(ofd, m_pmx.FilePath);
                                ofd.Filter = "csv文件 (*.csv)|*.csv|所有文件 (*.*)|*.*";
                                ofd.AddExtension = true;

                                if (ofd.ShowDialog(this) == DialogResult.OK)
                                {
                                    lines = File.ReadAllLines(ofd.FileName, Encoding.GetEncoding("shift_jis"));
                                }
                            }
                        }

                        // A cancelled dialog leaves lines null, so no undo entry is made and the
                        // model is not touched.
                        if (lines == null || lines.Length <= 0) return;
                        // The ResetAll entry is recorded before UpdateToPmx runs, so the whole
                        // import can be undone in one step.
                        UndoManager.SetUndo(LegacyUndoType.ResetAll);

                        Log.ShowProc(this, () =>
                        {
                            // The conversion and the refresh of all lists and the view run
                            // together as the single action given to Log.ShowProc.
                            PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxObject.Basic);

                            UpdateList_All();
                            UpdateView();
                        });
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("保存失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                };
        }

        /// <summary>
        /// 指定ファイル達でCSVを読み込む
        /// </summary>
        /// <param name="path">パス列</param>
        private void LoadFromCSV(string[] path)
        {
            // An empty array returns at once, without calling ShowProc.
            if (path.Length <= 0) return;

            Log.ShowProc(this, () =>
            {
                // The ResetAll buffer is captured before any file is applied but is only
                // registered with SetUndo when at least one file was loaded, so a batch of CSVs is
                // undone as one step and a batch with no usable file leaves the history unchanged.
                LegacyUndoBuffer lineUb = UndoManager.ConvertUndoBuffer(LegacyUndoType.ResetAll);
                int count = 0;
                for (var ix = 0; ix < path.Length; ix++)
                {
                    var csvPath = path[ix];
                    // Paths that are empty, missing or not CSV paths by CExt.IsCSVPath are skipped
                    // without a message; valid files are applied on top of each other in array
                    // order.
                    if (!string.IsNullOrEmpty(csvPath)
                        && File.Exists(csvPath)
                        && PmxLib.CExt.IsCSVPath(csvPath))
                    {
                        // CSVファイルを読み込んでPMXのセットを実行
                        var lines = File.ReadAllLines(csvPath, Encoding.GetEncoding("shift_jis"));
                        if (lines != null && lines.Length > 0)
                        {
                            PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxObject.Basic);
                            count++;
                        }
                    }
                }
                // This return only leaves the lambda run by ShowProc, so when no file was loaded
                // the undo registration and the refresh are skipped.
                if (count <= 0) return;

                UndoManager.SetUndo(lineUb);
                UpdateList_All();
                UpdateView();
            });
        }

        /// <summary>
        /// リスト型メニュー項目用ハンドラ
        /// </summary>
        /// <param name="ltsCtrl">対象リストコントロール</param>
        /// <param name="clip">trueでクリップボード/falseでファイル</param>
        private EventHandler TextCopyEvent_CMenuSave(object ltsCtrl, PmxObject obj, bool clip = true)
        {
            // Adapts the general factory with a producer that converts only the selected indices
            // of obj from m_pmx.
            return TextCopyEvent_CMenuSave(ltsCtrl, obj, (ix) =>
            {
                return PmxTextConvert.ToLineList(obj, m_pmx, ix);
            }, clip);
        }

        private EventHandler TextCopyEvent_CMenuSave_Material(object ltsCtrl, PmxObject obj, bool clip = true)
        {
            return TextCopyEvent_CMenuSave(ltsCtrl, obj, (ix) =>
            {
                // The same as the plain overload, except the faced flag comes from the
                // SaveWithFace menu check at the time of each click.
                return PmxTextConvert.ToLineList(obj, m_pmx, ix, faced: CMenuItem_Material_SaveWithFace.Checked);
            }, clip);
        }

        /// <summary>
        /// リスト型メニュー項目用ハンドラ
        /// </summary>
        /// <param name="ltsCtrl">対象リストコントロール</param>
        /// <param name="clip">trueでクリップボード/falseでファイル</param>
        private EventHandler TextCopyEvent_CMenuSave(object ltsCtrl, PmxObject obj, Func<int[], List<string>> lineListProc, bool clip = true)
        {
            return (sender, e) =>
            {
                try
                {
                    // 選択している項目を取得する
                    int[] selects = null;
                    // ltsCtrl is typed as object so that both a Windows Forms ListBox and a WPF
                    // ListBox can be used; any other control makes the handler do nothing.
                    if (ltsCtrl is ListBox)
                    {
                        selects = GetSelectedIndices(ltsCtrl as ListBox);
                    }
                    else if (ltsCtrl is System.Windows.Controls.ListBox)
                    {
                        selects = GetSelectedIndices(ltsCtrl as System.Windows.Controls.ListBox);
                    }
                    else
                        return;

                    // With no selection the handler returns before building text, so the clipboard
                    // and the file system are not touched.
                    if (selects == null || selects.Length <= 0) return;

                    // 指定項目を取得する
                    var lines = lineListProc(selects);

                    // CSV形式に戻す
                    var sb = new System.Text.StringBuilder();
                    for (var i = 0; i < lines.Count; i++)
                    {
                        sb.AppendLine(lines[i]);
                    }

                    if (clip)
                    {
                        Clipboard.SetText(sb.ToString());
                    }
                    else
                    {
                        using (var sfd = new SaveFileDialog())
                        {
                            SetDlgInitialDirectory(sfd, Pmx.FilePath);
                            sfd.Filter = "csv文件 (*.csv)|*.csv|所有文件 (*.*)|*.*";
                            sfd.AddExtension = true;

                            if (sfd.ShowDialog(this) == DialogResult.OK)
                            {
                                File.WriteAllText(sfd.FileName, sb.ToString(), Encoding.GetEncoding("shift_jis"));
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("保存失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            };
        }

        /// <summary>
        /// リスト型メニュー項目用ハンドラ
        /// </summary>
        /// <param name="ltsCtrl">対象リストコントロール</param>
        /// <param name="clip">trueでクリップボード/falseでファイル</param>
        private EventHandler TextCopyEvent_CMenuLoadClip(object ltsCtrl, Action<string[]> addProc, bool clip = true)
        {
            return (sender, e) =>
            {
                try
                {
                    // Without a loaded model there is nothing to update, so both the clipboard and
                    // the file paths stop here.
                    if (m_pmx == null) return;

                    // 貼り付け
                    string[] lines = null;
                    if (clip)
                    {
                        var text = Clipboard.GetText();
                        // Unlike LoadAll, empty clipboard text is not checked: Clipboard.GetText
                        // gives an empty string, and splitting it gives a one-element array, so
                        // addProc is still called with a single empty line.
                        lines = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                    }
                    else
                    {
                        using (var ofd = new OpenFileDialog())
                        {
                            SetDlgInitialDirectory(ofd, m_pmx.FilePath);
                            ofd.Filter = "csv文件 (*.csv)|*.csv|所有文件 (*.*)|*.*";
                            ofd.AddExtension = true;

                            if (ofd.ShowDialog(this) == DialogResult.OK)
                            {
                                lines = File.ReadAllLines(ofd.FileName, Encoding.GetEncoding("shift_jis"));
                            }
                        }
                    }

                    if (lines != null && lines.Length > 0)
                    {
                        // addProc is one of the TextCopy_Update methods, which records undo and
                        // writes the lines into m_pmx.
                        addProc(lines);
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("追加／更新失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            };
        }

        // 各項目追加／更新
        private void TextCopy_UpdateVertexs(string[] lines)
        {
            // Each update method follows the same order: record the undo entry, apply the lines to
            // one PmxObject list, rebuild that list, select its last item and refresh the display.
            UndoManager.SetUndo(LegacyUndoType.AddVertex);
            PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxObject.VertexList);

            UpdateList_Vertex();
            lstVertex.SelectedIndex = lstVertex.Items.Count - 1;
            UpdateView_Vertex();
        }
        private void TextCopy_UpdateMaterials(string[] lines)
        {
            // Material import records an AddMaterial and an AddFace buffer as one step, so undoing
            // it also covers face data, in line with the face list rebuild below.
            UndoManager.SetUndo(new LegacyUndoBuffer[] {
                UndoManager.ConvertUndoBuffer(LegacyUndoType.AddMaterial),
                UndoManager.ConvertUndoBuffer(LegacyUndoType.AddFace) });
            PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxObject.MaterialList);

            UpdateList_Material();
            UpdateList_Face();
            lstMaterial.SelectedIndex = lstMaterial.Items.Count - 1;
            UpdateView();
        }
        private void TextCopy_UpdateBones(string[] lines)
        {
            UndoManager.SetUndo(LegacyUndoType.AddBone);
            PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxObject.BoneList);
            // Bone order is normalised and the IK kind recomputed before the list is rebuilt, so
            // the list shows the corrected bones.
            PmxConvert.NormalizeBoneOrder(m_pmx.BoneList);
            m_pmx.UpdateBoneIKKind();

            UpdateList_Bone();
            lstBone.SelectedIndex = lstBone.Items.Count - 1;
            UpdateView_Bone();
        }
        private void TextCopy_UpdateMorphs(string[] lines)
        {
            UndoManager.SetUndo(LegacyUndoType.AddMorph);
            PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxObject.MorphList);
            UpdateList_Morph();
            lstMorph.SelectedIndex = lstMorph.Items.Count - 1;
            // Morph and node imports queue a view update through RegisterViewUpdate instead of
            // calling UpdateView at once.
            RegisterViewUpdate();
        }
        private void TextCopy_UpdateNodes(string[] lines)
        {
            UndoManager.SetUndo(LegacyUndoType.AddNode);
            PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxObject.NodeList);
            // After node import the system nodes are updated and the bone and morph combo boxes of
            // the node panel are rebuilt before the selection moves.
            m_pmx.UpdateSystemNode();

            UpdateList_Node();
            UpdateCtrl_cmbNodeBone();
            UpdateCtrl_cmbNodeMorph();
            lstNode.SelectedIndex = lstNode.Items.Count - 1;
            RegisterViewUpdate();
        }
        private void TextCopy_UpdateBodys(string[] lines)
        {
            UndoManager.SetUndo(LegacyUndoType.AddBody);
            PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxObject.RigidList);
            UpdateList_Body();
            UpdateList_Joint();
            lstBody.SelectedIndex = lstBody.Items.Count - 1;
            UpdateView();
        }
        private void TextCopy_UpdateJoints(string[] lines)
        {
            UndoManager.SetUndo(LegacyUndoType.AddJoint);
            PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxObject.JointList);
            UpdateList_Joint();
            lstJoint.SelectedIndex = lstJoint.Items.Count - 1;
            UpdateView();
        }
        private void TextCopy_UpdateSoftBodys(string[] lines)
        {
            UndoManager.SetUndo(LegacyUndoType.AddSoft);
            PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxObject.SoftList);
            UpdateList_SoftBody();
            lstSoftBody.SelectedIndex = lstSoftBody.Items.Count - 1;
            UpdateView();
        }
        #endregion

        #region Undo / Redo

        /// <summary>編集の取り消し機能を管理するオブジェクト<para>PmxForm内からは主に PmxForm.UndoProc メソッドでアクセスする.</para></summary>
        public LegacyUndoManager UndoManager { get; private set; }

        /// <summary>直前に保存が行われた時の保存履歴数</summary>
        public int UndoCountOnSave { get; set; }

        /// <summary>
        /// Only calls SetEvent_CtrlUpdate.
        /// </summary>
        private void InitializeUpdate()
        {
            SetEvent_CtrlUpdate();
        }

        /// <summary>
        /// 編集の取り消し機能を初期化する
        /// </summary>
        private void InitializeUndo()
        {
            // The manager is built over Pmx, and its maximum history size and cut-down size come
            // from UndoMaxCount and UndoCutDownCount.
            UndoManager = new LegacyUndoManager(Pmx);
            UndoCountOnSave = 0;     // 保存直後の UndoCount を記録して保存済み判定に使用する

            UndoManager.MaxUndoSize = UndoMaxCount;
            UndoManager.CutDownSize = UndoCutDownCount;

            // 取り消し系列に変更があった場合

            UndoManager.UndoChanged += (sender, e) =>
            {
                // The Undo menu is enabled only while history exists, and the window title's edit
                // mark is refreshed on every change to the undo history.
                MenuItem_Undo.Enabled = (UndoManager.UndoCount > 0);
                SetFormText_EditSymbol();
            };

            UndoManager.RedoChanged += (sender, e) =>
            {
                // Redo has its own change event, so the Redo menu is enabled independently of the
                // Undo menu.
                MenuItem_Redo.Enabled = (UndoManager.RedoCount > 0);
            };

            // Undo, Redo 時の Viewに対する処理はここで解決すれば OK

            UndoManager.UndoProc += (sender, e) =>
            {
                // Undo and redo both go to the same UndoProc; only the buffer taken from the event
                // arguments differs.
                UndoProc(e.Undo);
            };

            UndoManager.RedoProc += (sender, e) =>
            {
                UndoProc(e.Redo);
            };
        }

        /// <summary>
        /// 内部的な Undo/Redo 処理
        /// </summary>
        private void UndoProc(LegacyUndoBuffer buf)
        {
            // Passes true and null to the three-argument UndoProc overload.
            UndoProc(buf, true, null);
        }

        #endregion
    }
}
