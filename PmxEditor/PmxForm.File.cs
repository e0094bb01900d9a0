/*
 * Loads, imports, merges, exports and saves models for the editor form, and keeps its title bar
 * and dirty marker in step with the undo state. Opening goes through FileToPmx, which picks a
 * reader by extension, then OpenPMX, which swaps in the model, resets the undo baseline and
 * refreshes every list and the 3D view. Importing sends dropped or chosen files to ImportFiles,
 * which opens, appends through JoinFile, or overwrites vertex data in place, based on an
 * ImportForm dialog. IsEditValue compares the undo count with UndoCountOnSave, which OpenPMX and
 * Initialize set to zero and SavePMX sets to the current count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.Form;
using PmxLib;
using SlimDX;
using System.IO;
using System.Threading.Tasks;

namespace PmxEditor
{
    partial class PmxForm : IPXPmxConnector, IPEPmdConnector, IPEFormConnector
    {
        #region フォーム情報

        /// <summary>アクティヴ状態になったときに編集データを画面に更新する</summary>
        private void PmxForm_Activated(object sender, EventArgs e)
        {
            // Any failure while refreshing is swallowed, so a bad list update never stops the form
            // from activating; the flags are then left set and are tried again on the next
            // activation.
            try
            {
                // Each flag is set by the draw view when it changes that part of the model, so
                // only parts edited there since the last activation are reloaded into the lists.
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PmxViewForm.PMXDraw.UpdateType.Header))
                {
                    UpdateFromCtrl_Header(m_pmx.Header);
                    UpdateFromCtrl_ModelInfo(m_pmx.ModelInfo);
                }
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PmxViewForm.PMXDraw.UpdateType.Vertex)) UpdateList_Vertex();
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PmxViewForm.PMXDraw.UpdateType.Face)) UpdateList_Face();
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PmxViewForm.PMXDraw.UpdateType.Matetial)) UpdateList_Material();
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PmxViewForm.PMXDraw.UpdateType.Bone)) UpdateList_Bone();
                // IK changes are also shown in the bone list, so this flag refreshes the same list
                // as the bone flag.
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PmxViewForm.PMXDraw.UpdateType.IK)) UpdateList_Bone();
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PmxViewForm.PMXDraw.UpdateType.Morph)) UpdateList_Morph();
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PmxViewForm.PMXDraw.UpdateType.FrameNode)) UpdateList_Node();
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PmxViewForm.PMXDraw.UpdateType.Body)) UpdateList_Body();
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PmxViewForm.PMXDraw.UpdateType.Joint)) UpdateList_Joint();
                if (PmxView.PmxDraw.GetUpdateTypeFlag(PmxViewForm.PMXDraw.UpdateType.SoftBody)) UpdateList_SoftBody();

                // Clears every flag only after all refreshes have run, so the next activation
                // reloads only changes made after this point.
                PmxView.PmxDraw.SetUpdateTypeFlag(PmxViewForm.PMXDraw.UpdateType.All, false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>フォームが終わるときに未保存の編集項目のチェック</summary>
        public void Event_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // The dialog appears only when IsEditValue reports changes made since the last
                // save.
                if (IsEditValue)
                {
                    if (MessageBox.Show(
                        "还有未保存的编辑项目 确定要结束程序吗？",
                        "确认",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                    {
                        // Cancelling the closing event keeps the form open with its model and undo
                        // history intact.
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>画面のDisposeを行う</summary>
        private void FormDispose()
        {
            // Each owned object is disposed and then set to null, so a second call to FormDispose
            // skips what was already released.
            if (PluginManager != null)
            {
                PluginManager.Dispose();
                PluginManager = null;
            }

            if (TexFileUpdate != null)
            {
                TexFileUpdate.Dispose();
                TexFileUpdate = null;
            }

            if (TexView != null)
            {
                TexView.Dispose();
                TexView = null;
            }

            if (TexSphView != null)
            {
                TexSphView.Dispose();
                TexSphView = null;
            }

            if (m_tagEdit != null)
            {
                m_tagEdit.Dispose();
                m_tagEdit = null;
            }

            if (m_infoView != null)
            {
                m_infoView.Dispose();
                m_infoView = null;
            }

            // The 3D view is released last, after the texture windows and the other helper
            // windows.
            if (PmxView != null)
            {
                PmxView.Dispose();
                PmxView = null;
            }
        }


        #endregion

        #region 編集・保存


        /// <summary>編集したかどうか　保存していない変更は修正ありと判定する</summary>
        public bool IsEditValue
        {
            // True after a cut-down of the undo history, or when the undo count differs from the
            // count stored at the last save. For example, saving at count 5 stores 5; one more
            // edit makes 6 and marks the model as edited, and undoing back to 5 clears the mark
            // again unless IsCutDown is set.
            get { return UndoManager.IsCutDown || UndoManager.UndoCount != UndoCountOnSave; }
        }

        /// <summary>ファイル情報を再設定してフォーム文字列を更新する</summary>
        public void UpdateFormText()
        {
            SetFormText(Pmx.FilePath);
        }

        /// <summary>フォームの文字列を更新する</summary>
        private void SetFormText(string path)
        {
            // The base title gets " - " and the file name only, not the folder; "dir\model.pmx"
            // becomes "Pmx编辑 - model.pmx".
            string s = "Pmx编辑";
            if (path != null && path != "")
            {
                string fileText = " - " + System.IO.Path.GetFileName(path);
                s += fileText;
            }
            this.Text = s;
            // The title without the edit mark is kept in m_titleText, so SetFormText_EditSymbol
            // can add or drop " *" later without working out the file name again.
            m_titleText = s;
            SetFormText_EditSymbol();
       }

        /// <summary>編集したかの表示文字を変更する</summary>
        private void SetFormText_EditSymbol()
        {
            string s = "";

            // " *" is the marker for unsaved changes and is added to both this form's title and
            // the 3D view's title.
            if (IsEditValue) s = " *";

            this.Text = m_titleText + s;
            if (PmxView != null)
            {
                string strMode = "";
                // Only the three listed operation modes add a label to the view title; any other
                // mode leaves strMode empty, so no extra space is added.
                switch (PmxView.PmxDraw.OperateMode)
                {
                    case PmxViewForm.PMXDraw.OperateModeType.WeightMapping: strMode = "-权重／UV 描绘中-"; break;
                    case PmxViewForm.PMXDraw.OperateModeType.EditKnife: strMode = "-小刀 编辑中-"; break;
                    case PmxViewForm.PMXDraw.OperateModeType.EditExtension: strMode = "-追加／设定 编辑中-"; break;
                }
                PmxView.Text = PmxView.DefaultFormText +
                    (strMode != "" ? " " + strMode : "") + s;
            }
        }

        #endregion


        #region 編集データの設定操作 選択モデル操作

        /// <summary>編集データを初期化する</summary>
        public void Initialize()
        {
            m_pmx.Initialize();
            // Clearing the undo history and setting the saved count to zero together form the
            // baseline that IsEditValue compares against.
            UndoManager.Clear();
            UndoCountOnSave = 0;
            UpdateList_All();
            chkSoftBody_MaterialSelector.Checked = false;
            tabPmxData.SelectedIndex = 0;

            // Cached textures are cleared before the empty model is handed to the view, so
            // textures from the old model are not kept for the new one.
            PmxView.PmxDraw.Manager.TextureManager.Clear();
            // FirstOpenFlag is set before SetPMX, just as OpenPMX does, so the view treats the
            // empty model as freshly opened.
            PmxView.PmxDraw.FirstOpenFlag = true;
            PmxView.PmxDraw.SetPMX(m_pmx, null);
            // An empty path gives the plain title with no file name.
            SetFormText("");
            Invalidate(true);
            PmxView.Invalidate(true);

            CollectGC();
        }


        /// <summary>GCを実行する</summary>
        public void CollectGC()
        {
            // m_onClearGC is true while a collection task is running, so calls made during that
            // time return at once instead of starting another task.
            if (m_onClearGC) return;

            // The collection runs on a background task, so the UI thread does not wait for it.
            new Task(() =>
            {
                try
                {
                    m_onClearGC = true;
                    // Collecting, waiting for finalizers and collecting again also reclaims
                    // objects that were only freed after their finalizers ran.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }
                catch (Exception) { }
                finally
                {
                    // Resetting the flag in finally lets later calls collect again even if this
                    // pass threw.
                    m_onClearGC = false;
                }
            }).Start();
        }


        /// <summary>ファイルから編集データへの変換</summary>
        private PmxS FileToPmx(string path, out bool isPmx, out bool isPmd, float scale = -1, bool emi_amb = true)
        {
            PmxS pmx = null;
            float ms = 1.0f;
            // A negative scale means no scale was given; for X files it also makes the scale
            // dialog appear below, and otherwise the model keeps a factor of 1.
            if (scale >= 0.0f) ms = scale;
            isPmx = false; isPmd = false;

            bool isX = false;
            string ext = System.IO.Path.GetExtension(path).ToLower();
            // Plugins are tried before the built-in readers, so a plugin registered for an
            // extension such as .pmx takes precedence over the built-in loader.
            if (PluginManager.CanImportExt(ext))
            {
                // プラグインでの読み込みを試みる
                PXPmx pp = (PXPmx)PluginManager.ImportAtExt(ext, path);
                // A plugin that returns null is treated as a failure; the exception is not caught
                // here and reaches the caller of FileToPmx.
                if (pp == null) throw new Exception();
                pp.ConvertToBase(PmxUpdateObject.All);
                pmx = pp;
            }
            else if (CExt.IsPmxPath(path))
            {
                // PMX読み込みでの読み込みを試みる
                pmx = new PmxS(path);
                isPmx = true;
            }
            else if (CExt.IsPmdPath(path))
            {
                // PMD読み込みでの読み込みを試みる
                MMD_Pmd pmd = new MMD_Pmd(path);
                pmx = PmxConvert.PmdToPmx(pmd);
                // After conversion from PMD, the material names are cleared and the path is set
                // here, because the converted model has no file of its own.
                pmx.ClearMaterialNames();
                pmx.FilePath = path;
                isPmd = true;
            }
            else if (CExt.IsXPath(path))
            {
                // The scale dialog appears only when no scale was passed in; if it is cancelled,
                // ms stays 1 and the model is not resized.
                if (scale < 0.0f)
                {
                    using (ImportForm f = new ImportForm())
                    {
                        f.FileType = ImportForm.FileTypeKind.X;
                        f.FixOpenMode(ImportForm.OpenMode.New);
                        f.SetEnableCtrl_New();
                        f.SetModelScaleType(1, 1f);
                        if (f.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                        {
                            ms = f.ModelScale;
                        }
                    }
                }

                // This setting is static and is set before each X load, so the value from the last
                // call applies to the next X read or write.
                DXPmxConvert.IsEmissiveAsAmbient = emi_amb;
                pmx = PmxView.PmxDraw.FromXFile(path);
                pmx.FilePath = path;
                isX = true;
            }

            // The resize call is made only when the factor is not 1, so a scale of 0 or any other
            // value is passed on to CE.ChangeModelSize as given.
            if (ms != 1.0f)
            {
                CE.ChangeModelSize(pmx, ms, isX);
            }

            return pmx;
        }

        /// <summary>ファイルから編集データへの設定 正常にファイルが開いていればtrue</summary>
        public bool OpenFile(string path, float scale = -1, bool emi_amb = true, bool formChange = true)
        {
            // isOpenPmx is only true once OpenPMX has swapped in the model; the anchor and effect
            // steps below depend on it.
            bool isOpenPmx = false, isSaved = false, isPmd = false;
            PmxS pmx = null;

            // Exceptions from FileToPmx, such as a plugin returning null, are not caught here and
            // reach the caller; menu and drop handlers swallow them.
            pmx = FileToPmx(path, out isSaved, out isPmd, scale, emi_amb);
            if (pmx != null)
            {
                // Readme files of the model are shown before it replaces the current one, with
                // paths resolved against the folder of the opened file.
                ShowReadme(pmx, System.IO.Path.GetDirectoryName(path));

                pmx.FilePath = path;
                isOpenPmx = OpenPMX(pmx, path);
            }

            // Anchor data is loaded only after the model has been opened and only while the auto
            // anchor menu item is checked.
            if (isOpenPmx && MenuItem_AutoAnchorLoadSave.Checked)
            {
                // 同名「.psk」ファイルをサーチして、存在したら読み込む
                string anchorPath = System.IO.Path.ChangeExtension(path, ".psk");
                if (System.IO.File.Exists(anchorPath))
                {
                    try { PmxView.SkeletonView.LoadSkeleton(anchorPath, true); }
                    catch (Exception) { MessageBox.Show("锚点数据的载入失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning); }
                }
            }

            if (isOpenPmx)
            {
                // A .fx file next to the model is used first; a .cfx file is tried only when no
                // .fx exists, so at most one effect is loaded.
                string fxPath = System.IO.Path.ChangeExtension(path, ".fx");
                string cfxPath = System.IO.Path.ChangeExtension(path, ".cfx");
                try
                {
                    if (System.IO.File.Exists(fxPath)) PmxView.AddEffect(fxPath);
                    else if (System.IO.File.Exists(cfxPath)) PmxView.AddEffect(cfxPath);
                }
                catch (Exception) { MessageBox.Show("效果载入失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning); }
            }
            // A blocking collection runs here, separate from the background ones started inside
            // OpenPMX.
            System.GC.Collect();

            return isOpenPmx;
        }

        /// <summary>編集データを開いたモデルに置き換える</summary>
        public bool OpenPMX(PmxS pmx, string path)
        {
            bool r = false;
            try
            {
                // The new model replaces m_pmx before anything else, because every later step,
                // from the undo manager to the view and the lists, reads m_pmx.
                m_pmx = pmx;
                m_pmx.FilePath = path;
                IsSaved = false;
                CollectGC();
                UndoManager.SetPMX(m_pmx);
                // A new model starts as unedited: the saved count is set to zero right after the
                // undo manager is given the model.
                UndoCountOnSave = 0;

                // Without a 3D view, only the form side is updated and the camera is not reset.
                if (PmxView != null)
                {
                    PmxView.PmxDraw.FirstOpenFlag = true;
                    PmxView.PmxDraw.SetPMX(m_pmx, null);
                    PmxView.PmxDraw.ResetCamera();
                    PmxView.PmxDraw.UpdateDraw();
                }

                SetFormText(m_pmx.FilePath);

                // The archive is cleared before the current model is pushed, so with both menu
                // items checked the archive holds only the new model.
                if (MenuItem_Archive_OpenInit.Checked) PmxStoreForm.PmxArchives.Clear();
                if (MenuItem_Archive_AutoPush.Checked) PushArchive_CurrentPmx();

                // Assigning the property to itself runs its setter again with the current value,
                // now that m_pmx is the new model.
                EnableTexUpdate = EnableTexUpdate;

                UpdateList_All();
                chkSoftBody_MaterialSelector.Checked = false;
                CollectGC();
                r = true;
            }
            catch (Exception) { MessageBox.Show("文件打开失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning); }

            return r;
        }

        /// <summary>PMXファイルとして保存する</summary>
        /// <param name="path">保存先のパス 正常に保存したら編集データのパスになる</param>
        private bool SavePMX(string path)
        {
            bool ret = false;

            try
            {
                // Returning from inside the try still passes through the single return value path,
                // and yields false when there is no model.
                if (m_pmx == null) return false;

                // All save bookkeeping runs only when ToFile reports success; a false result
                // returns false without any message.
                if (m_pmx.ToFile(path))
                {
                    m_pmx.FilePath = path;

                    IsSaved = true;
                    // The anchor file is written only after the PMX itself has been written, using
                    // the new path.
                    SaveAnchorSkeleton(path);

                    // Storing the current undo count and clearing IsCutDown makes IsEditValue
                    // false, so the SetFormText call below drops the " *".
                    UndoCountOnSave = UndoManager.UndoCount;
                    UndoManager.IsCutDown = false;

                    SetFormText(m_pmx.FilePath);
                    SetCtrl_Header();

                    ret = true;
                }
            }
            catch { MessageBox.Show("保存失败了", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning); }

            return ret;
        }
        /// <summary>PMXに併用して、骨格を自動保存する</summary>
        public void SaveAnchorSkeleton(string path)
        {
            try
            {
                // Each guard returns quietly: no skeleton, the auto anchor option off, or no path
                // means no .psk is written.
                if (Pmx.Skeleton == null) return;
                if (!MenuItem_AutoAnchorLoadSave.Checked) return;
                if (string.IsNullOrEmpty(path)) return;

                // The anchor file sits next to the model; saving "model.pmx" writes "model.psk".
                string softPath = System.IO.Path.ChangeExtension(path, ".psk");
                Pmx.Skeleton.ToFile(softPath, false);
            }
            catch (Exception) { MessageBox.Show("锚点数据保存失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning); }
        }


        /// <summary>ファイルをインポートした形に編集データに追記する</summary>
        public void ImportFiles(string[] path, bool  add = false)
        {
            // The type of the first path alone decides how the whole set is handled; later paths
            // are used only by the CSV and Add branches.
            if (path.Length <= 0) return;

            if (CExt.IsCSVPath(path[0]))
            {
                LoadFromCSV(path);
            }
            else if (CExt.IsExtPath(path[0], ".fx") || CExt.IsExtPath(path[0], ".cfx"))
            {
                if (PmxView != null) PmxView.AddEffect(path[0]);
            }
            else if (CExt.IsExtPath(path[0], ".psk"))
            {
                // The undo buffer is taken before loading, so it holds the state before the
                // skeleton changed; it is registered only if LoadSkeleton returns true.
                LegacyUndoBuffer buffer = UndoManager.ConvertUndoBuffer(LegacyUndoType.Pmx, 0);
                if (PmxView.SkeletonView.LoadSkeleton(path[0], false))
                {
                    UndoManager.SetUndo(buffer);
                }
            }
            else if (PluginManager.ImportTable.ContainsKey(Path.GetExtension(path[0]).ToLower()) || CExt.IsPmxPath(path[0]) || CExt.IsPmdPath(path[0]) || CExt.IsXPath(path[0]))
            {
                float ms = 1.0f;
                ImportForm.OpenMode im = ImportForm.OpenMode.New;
                bool ab = false, bp = false, mb = false;
                bool ea = true;
                using (ImportForm f = new ImportForm())
                {
                    if (CExt.IsXPath(path[0]))
                    {
                        f.FileType = ImportForm.FileTypeKind.X;
                        f.SetModelScaleType(1, 1f);
                    }
                    else f.FileType = ImportForm.FileTypeKind.PMX;

                    // Several files default to Add mode and a single file to New; the add argument
                    // then forces Add in any case, though the dialog can still change the mode.
                    if (path.Length > 1)
                    {
                        f.Mode = ImportForm.OpenMode.Add;
                        f.SetEnableCtrl_Add();
                    }
                    else
                    {
                        f.Mode = ImportForm.OpenMode.New;
                        f.SetEnableCtrl_New();
                    }
                    if (add)
                    {
                        f.Mode = ImportForm.OpenMode.Add;
                        f.SetEnableCtrl_Add();
                    }

                    if (f.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        im = f.Mode;
                        ab = f.AutoBoneName;
                        bp = f.BonePosition;
                        mb = f.MergeBone;
                        ms = f.ModelScale;
                        ea = f.EmissiveAmbient;
                    }
                    else return;
                }

                if (im == ImportForm.OpenMode.New)
                {
                    // Opening replaces the model, so the user is asked first only when there are
                    // unsaved edits.
                    if (!IsEditValue || MessageBox.Show(
                        "还有没保存的编辑项目，可以吗？",
                        "确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        if (OpenFile(path[0], ms, ea)) tabPmxData.SelectedIndex = 0;
                    }
                }
                else if (im == ImportForm.OpenMode.Add)
                {
                    // One undo point is set before all files are joined, so a single undo removes
                    // the whole batch.
                    UndoManager.SetUndo(LegacyUndoType.Pmx);
                    for (int i = 0; i < path.Length; i++) JoinFile(path[i], ms, ea, ab, bp, mb);
                    UpdateList_All();
                    UpdateView();
                }
                else if (im == ImportForm.OpenMode.VertexPN || im == ImportForm.OpenMode.VertexUV)
                {
                    // An undo point for vertices is recorded before any vertex is overwritten.
                    UndoManager.SetUndo(LegacyUndoType.Vertex);

                    bool isPmx = false, isPmd = false;
                    // ms is passed as the scale, so the X scale dialog inside FileToPmx is skipped
                    // whenever ms is 0 or more.
                    PmxS pmx = FileToPmx(path[0], out isPmx, out isPmd, ms, ea);
                    if (pmx != null)
                    {
                        ShowReadme(pmx, System.IO.Path.GetDirectoryName(path[0]));

                        // Only indexes present in both models are copied; with 1000 current
                        // vertices and 800 in the file, vertices 0 to 799 are overwritten and the
                        // rest keep their values.
                        int j = Math.Min(m_pmx.VertexList.Count, pmx.VertexList.Count);
                        if (im == ImportForm.OpenMode.VertexPN)
                        {
                            for (int i = 0; i < j; i++)
                            {
                                m_pmx.VertexList[i].Position = pmx.VertexList[i].Position;
                                m_pmx.VertexList[i].Normal = pmx.VertexList[i].Normal;
                            }
                        }
                        else if (im == ImportForm.OpenMode.VertexUV)
                        {
                            // The file's additional UV count, read from its header, decides how
                            // many UVA channels are copied into each vertex.
                            int uva = pmx.Header.ElementFormat.UVACount;

                            for (int i = 0; i < j; i++) m_pmx.VertexList[i].UV = pmx.VertexList[i].UV;

                            if (uva == 4)
                                for (int i = 0; i < j; i++)
                                {
                                    m_pmx.VertexList[i].UVA[0] = pmx.VertexList[i].UVA[0];
                                    m_pmx.VertexList[i].UVA[1] = pmx.VertexList[i].UVA[1];
                                    m_pmx.VertexList[i].UVA[2] = pmx.VertexList[i].UVA[2];
                                    m_pmx.VertexList[i].UVA[3] = pmx.VertexList[i].UVA[3];
                                }
                            else if (uva == 3)
                                for (int i = 0; i < j; i++)
                                {
                                    m_pmx.VertexList[i].UVA[0] = pmx.VertexList[i].UVA[0];
                                    m_pmx.VertexList[i].UVA[1] = pmx.VertexList[i].UVA[1];
                                    m_pmx.VertexList[i].UVA[2] = pmx.VertexList[i].UVA[2];
                                }
                            else if (uva == 2)
                                for (int i = 0; i < j; i++)
                                {
                                    m_pmx.VertexList[i].UVA[0] = pmx.VertexList[i].UVA[0];
                                    m_pmx.VertexList[i].UVA[1] = pmx.VertexList[i].UVA[1];
                                }
                            else if (uva == 1)
                                for (int i = 0; i < j; i++)
                                {
                                    m_pmx.VertexList[i].UVA[0] = pmx.VertexList[i].UVA[0];
                                    m_pmx.VertexList[i].UVA[1] = pmx.VertexList[i].UVA[1];
                                }
                        }

                        UpdateList_All();
                        UpdateView();
                    }
                }
            }
        }

        /// <summary>ファイルから編集データに追記する</summary>
        public void JoinFile(
            string path, float scale = 1.0f, bool emi_amb = true,
            bool autoBone = true, bool calcBonePos = true, bool mergeBone = false)
        {
            //ファイルからPMX取得
            bool isOpenPmx = false;
            bool isX = false;
            PmxS pmx = null;
            string ext = System.IO.Path.GetExtension(path).ToLower();

            // Each loader below has its own try; if it throws, isOpenPmx stays false and the
            // method returns with the model unchanged.
            if (PluginManager.CanImportExt(ext))
            {
                try
                {
                    // プラグインでの読み込みを試みる
                    PXPmx pp = (PXPmx)PluginManager.ImportAtExt(ext, path);
                    // A plugin that returns null ends the join quietly, unlike FileToPmx, which
                    // throws.
                    if (pp == null) return;
                    pp.ConvertToBase(PmxUpdateObject.All);
                    pmx = pp;

                    isOpenPmx = true;
                }
                catch (Exception) { }
            }
            else if (CExt.IsPmxPath(path))
            {
                try
                {
                    // PMX読み込みでの読み込みを試みる
                    pmx = new PmxS(path);
                    isOpenPmx = true;
                }
                catch (Exception) { }
            }
            else if (CExt.IsPmdPath(path))
            {
                try
                {
                    // PMD読み込みでの読み込みを試みる
                    MMD_Pmd pmd = new MMD_Pmd(path);
                    pmx = PmxConvert.PmdToPmx(pmd);
                    isOpenPmx = true; 
                }
                catch (Exception) { }
            }
            else if (CExt.IsXPath(path))
            {
                // DirectxのXファイル読み込みを試みる
                try
                {
                    DXPmxConvert.IsEmissiveAsAmbient = emi_amb;
                    pmx = PmxView.PmxDraw.FromXFile(path);
                    if (pmx != null)
                    {
                        // The first bone of the X model is renamed after the file, so "part.x"
                        // gives a first bone named "part".
                        if (autoBone)
                            pmx.BoneList[0].Name = Path.GetFileNameWithoutExtension(path);
                        // The first bone is moved to the average of all vertex positions; vertices
                        // at (0,0,0), (2,0,0) and (1,3,0) sum to (3,3,0), which divided by 3 gives
                        // (1,1,0). The vertex count check keeps this from dividing by zero.
                        if (calcBonePos && pmx.VertexList.Count > 0)
                        {
                            Vector3 d = Vector3.Zero;
                            for (int i=0;i<pmx.VertexList.Count;++i)
                                d += pmx.VertexList[i].Position;
                            pmx.BoneList[0].Position = d / (float)pmx.VertexList.Count;
                        }
                        isOpenPmx = true;
                        isX = true;
                    }
                }
                catch (Exception) { }
            }
            else return;

            if (isOpenPmx && pmx != null)
            {
                // The scale is applied to the incoming model only, before it is joined, so the
                // current model keeps its size.
                if (scale != 1.0f) CE.ChangeModelSize(pmx, scale, isX);

                ShowReadme(pmx, System.IO.Path.GetDirectoryName(path));
                // The joined result is loaded into the existing m_pmx through FromPmxS instead of
                // replacing the reference, so objects that hold m_pmx still see the merged model.
                PmxS joined = CE.JoinPmxModel(m_pmx, pmx);
                m_pmx.FromPmxS(joined);
            }
            else return;

            // Bone merging runs after the join and only when CE.FindSameNameBone returns true,
            // with its outputs passed straight to CE.MergeSameNameBones.
            if (mergeBone)
            {
                Dictionary<string, int> sameBoneNames;
                List<int> orderlist;
                if (CE.FindSameNameBone(m_pmx, out sameBoneNames, out orderlist))
                {
                    CE.MergeSameNameBones(m_pmx, sameBoneNames, orderlist);
                }
            }
        }

        /// <summary>ファイルに保存する</summary>
        public void ExportFile(string path)
        {
            if (path.Length <= 0) return;

            string ex = System.IO.Path.GetExtension(path).ToLower();
            // An extension with no plugin exporter and no built-in writer ends the export before
            // any dialog appears.
            if (!PluginManager.ExportTable.ContainsKey(ex) &&
                !CExt.IsPmxPath(path) && !CExt.IsPmdPath(path) && !CExt.IsXPath(path))
                return;

            float ms = 1.0f;
            bool ea = true;
            using (ExportForm f = new ExportForm())
            {
                // The emissive option is offered only for X output, because only the X writer
                // below reads it.
                if (CExt.IsXPath(path))
                {
                    f.SetModelScaleType(2, 1f);
                    f.EnableEmissiveAmbient = true;
                }
                else f.EnableEmissiveAmbient = false;

                // Cancelling the dialog writes nothing.
                if (f.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    ms = f.ModelScale;
                    ea = f.EmissiveAmbient;
                }
                else return;
            }

            // The scale is given to the new PmxS built from m_pmx, and m_pmx itself is not passed
            // to the resize call.
            PmxS pmx = new PmxS(m_pmx);
            if (ms != 1.0f) CE.ChangeModelSize(pmx, ms, false);

            // As with loading, a plugin exporter for the extension is used before the built-in
            // PMX, PMD or X writers.
            if (PluginManager.CanExportExt(ex))
            {
                // プラグインでの書き込みを試みる
                PXPmx pp = new PXPmx(pmx);
                PluginManager.ExportAtExt(ex, pp, path);
            }
            else if (CExt.IsPmxPath(path))
            {
                // PMXでの書き込みを試みる
                pmx.ToFile(path);
            }
            else if (CExt.IsPmdPath(path))
            {
                // PMDでの書き込みを試みる
                MMD_Pmd pmd = PmxConvert.PmxToPmd(pmx);
                // The model is turned into PMD data first and then written; exceptions from either
                // step are not caught here.
                pmd.ToFile(path);
            }
            else if (CExt.IsXPath(path))
            {
                DXPmxConvert.IsEmissiveAsAmbient = ea;
                // Writing X uses the view's Direct3D device, so this branch needs the 3D view to
                // exist.
                DXPmxConvert.SaveToXFile(PmxView.PmxDraw.Manager.Direct3DDevice, pmx, path);
            }
        }

        /// <summary>DragEnterイベント処理部</summary>
        public void Event_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // ファイル情報を持つ場合はファイルドラッグ中のカーソルにする
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Only file drops get the copy cursor; every other drag shows that it cannot be
                // dropped.
                e.Effect = System.Windows.Forms.DragDropEffects.Copy;
            }
            else
            {
                e.Effect = System.Windows.Forms.DragDropEffects.None;
            }
        }

        /// <summary>DragDropイベント処理部 ファイルのドロップで開く</summary>
        public void Event_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                // Any failure here, from a bad cast to an exception from the import, is swallowed,
                // so a failed drop leaves the form as it was.
                string[] paths = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                ImportFiles(paths);
            }
            catch (Exception) { }
        }


        /// <summary>指定フォームに、パスをセットする ダイアログでフォルダから探すとき</summary>
        public static void SetDlgInitialPath(FileDialog dlg, string path, bool onlyExist = true)
        {
            // A null or empty path leaves the dialog's defaults as they are.
            if (!string.IsNullOrEmpty(path))
            {
                if (onlyExist)
                {
                    // With onlyExist set, only an existing file is preselected; otherwise the
                    // dialog opens in that file's folder with no name filled in.
                    if (File.Exists(path)){ dlg.FileName = path; }
                    else dlg.InitialDirectory = Path.GetDirectoryName(path);
                }
                else dlg.FileName = path;
            }
        }

        /// <summary>指定フォームに、ファイルがあるフォルダをセットする ダイアログが「選択」に現在のファイルを設定したくないとき</summary>
        public static void SetDlgInitialDirectory(FileDialog dlg, string path)
        {
            // Only the folder is set, so the dialog never preselects the current file.
            if (!string.IsNullOrEmpty(path))dlg.InitialDirectory = Path.GetDirectoryName(path);
        }


        /// <summary>ファイルを開くダイアログを開く 戻り値は成否</summary>
        private bool LoadFromDlg(Action<OpenFileDialog> initProc, string filter, Action<OpenFileDialog> openProc)
        {
            bool ret = false;
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.AddExtension = true;

                // initProc runs before the filter is set, so a non-empty filter argument replaces
                // any filter set in initProc.
                if (initProc != null) initProc(dlg);

                if (!string.IsNullOrEmpty(filter)) dlg.Filter = filter;

                // The result only shows that the user pressed OK; whether openProc actually
                // succeeded is not part of it.
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // openProc is required and runs while the dialog is still open, so it can read
                    // dlg.FileName.
                    openProc(dlg);
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>ファイルを保存ダイアログを開く 戻り値は成否</summary>
        private bool SaveFromDlg(Action<SaveFileDialog> initProc, string filter, Action<SaveFileDialog> saveProc)
        {
            bool ret = false;
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.AddExtension = true;

                // The same order as LoadFromDlg applies: initProc first, then the filter, then
                // saveProc only on OK.
                if (initProc != null) initProc(dlg);

                if (!string.IsNullOrEmpty(filter)) dlg.Filter = filter;

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    saveProc(dlg);
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>モデルがつかうreadmeファイルを表示する</summary>
        private void ShowReadme(PmxLib.Pmx pmx, string root = "")
        {
            if (pmx == null) return;
            // A model without readme data returns before any path is worked out.
            if (!PmxReadmeTag.ExistReadme(pmx)) return;

            string[] paths = PmxReadmeTag.GetReadme(pmx, root);
            foreach (var path in paths)
            {
                // Missing files and files whose extension is in the script table are skipped, so
                // they are never shown or started.
                if (File.Exists(path) && !CExt.ScriptExtTable.ContainsKey(Path.GetExtension(path)))
                {
                    // Text files are shown one at a time in a modal viewer, so several readmes
                    // open one after another.
                    if (CExt.IsExtPath(path, ".txt"))
                    {
                        using (TextForm f = new TextForm())
                        {
                            f.Text = path;
                            f.LoadFile(path);
                            f.ShowDialog();
                        }
                    }
                    else
                    {
                        string text =
                            "并不是文本文件<readme>対象. " + Environment.NewLine + Environment.NewLine +
                            path + Environment.NewLine + Environment.NewLine +
                            "可以打开吗？ ※请注意不正确的处理.";

                        // Other file types are started only after the user answers Yes, and open
                        // in whatever program the system links to their extension.
                        if (MessageBox.Show(text, "确认",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            System.Diagnostics.Process.Start(path);
                        }
                    }
                }
            }
        }
        
        #endregion

        #region ファイルメニュー


        /// <summary>初期化メニュー クリックしたとき</summary>
        private void MenuItem_New_Click(object sender, EventArgs e)
        {
            try
            {
                // The reset is confirmed every time, even when there are no unsaved edits.
                if (MessageBox.Show("要初始化吗？",
                    "确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK) return;

                Initialize();
            }
            catch (Exception) { }
        }

        /// <summary>モデルを開く</summary>
        private void MenuItem_Open_Click(object sender, EventArgs e)
        {
            try
            {
                // The confirmation appears only when there are unsaved edits; refusing it ends the
                // handler before the dialog opens.
                if (IsEditValue && MessageBox.Show(
                        "还有没保存的编辑项目，可以吗？",
                        "确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK) return;

                LoadFromDlg(
                    dlg =>
                    {
                        // The dialog preselects the current file if it still exists, otherwise it
                        // opens in that file's folder.
                        SetDlgInitialPath(dlg, m_pmx.FilePath, true);
                    },
                    "PMX／PMD／X (*.pmx;*.pmd;*.x)|*.pmx;*.pmd;*.x|所有文件 (*.*)|*.*",
                    dlg =>
                    {
                        bool isOpenPMX = OpenFile(dlg.FileName);
                        // After a successful open, the first data tab is selected; a failed open
                        // leaves the tab as it was.
                        if (isOpenPMX) tabPmxData.SelectedIndex = 0;
                    }
                );

            }
            catch (Exception) { }
        }

        /// <summary>名前を付けて保存</summary>
        private void MenuItem_SaveAs_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFromDlg(
                    dlg =>
                    {
                        string path = m_pmx.FilePath;
                        // The suggested name always ends in .pmx; a model loaded from "model.pmd"
                        // suggests "model.pmx".
                        if (Path.GetExtension(m_pmx.FilePath).ToLower() != ".pmx")
                            path = Path.ChangeExtension(m_pmx.FilePath, ".pmx");
                        // onlyExist is false, so the suggested name is filled in even when no such
                        // file exists yet.
                        SetDlgInitialPath(dlg, path, false);
                    },
                    "扩张模型文件 (*.pmx)|*.pmx|所有文件 (*.*)|*.*",
                    dlg =>
                    {
                        // A name without the .pmx extension is saved only after the user agrees to
                        // it.
                        if (
                        !CExt.IsPmxPath(dlg.FileName) &&
                        !DlgProc.AskYN("扩展名并不是.pmx也要保存吗？")) return;

                        // SavePMX writes PMX data whatever extension the chosen name has.
                        SavePMX(dlg.FileName);
                    }
                );
            }
            catch (Exception) { }
        }

        #endregion
    }
}
