/*
 * Keeps a user-editable list of VMD motion files, shows it in a list box with per-file key counts,
 * and raises Run when the user picks one. Entries are added from a file dialog, by drag and drop,
 * through AddVmd, or from text list files with one path per line, and each entry records only its
 * path until it is first selected or run. Then LoadVmdData parses the file and caches the Vmd and
 * its last frame. The list m_infoList and the path-to-index table m_pathTable must always agree,
 * so every reorder or removal rebuilds the table before the list box is redrawn. Closing the
 * window by the user only hides it, so the list survives for the next show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;

using PmxLib;

namespace PmxViewForm
{
  // VMD一覧ビュー
  internal partial class VmdListView : Form
  {
    #region 表示するVMD一覧
    /// <summary>
    /// Entries in display order; index i here is the list box row shown as "i : name", and
    /// m_pathTable maps each path to this index.
    /// </summary>
    List<VmdInfo> m_infoList;
  
    /// <summary>
    /// One list entry. It holds the file path and display name, and optionally the parsed Vmd with
    /// the highest key frame found in it.
    /// </summary>
    internal class VmdInfo
    {
      string m_path;
      string m_name;
      Vmd m_vmd;
      int m_lastFrame;

      public string VmdPath {
        get { return m_path; }
      }
      public string VmdName {
        get { return m_name; }
      }
      public Vmd Vmd {
        get { return m_vmd; }
      }
      public int LastFrame {
        get { return m_lastFrame; }
      }

      public VmdInfo()
      {
      }

      /// <summary>
      /// Sets the path and name and parses the file at once. A missing file returns false with the
      /// fields untouched, and any exception also gives false.
      /// </summary>
      public bool FromFile(string path)
      {
        bool ret = false;
        try {
          if (File.Exists(path) == false) {
            return ret;
          }

          m_path = path;
          m_name = Path.GetFileName(m_path);
          m_vmd = null;
          m_lastFrame = 0;

          ret = LoadVmdData();
        }
        catch (Exception) {
        }

        return ret;
      }



      /// <summary>
      /// Records the path and name and clears the Vmd, without reading the file. This is the lazy
      /// form used by the list, where Vmd stays null until LoadVmdData runs.
      /// </summary>
      public bool FromFile_NotData(string path)
      {
        bool ret = false;
        try {
          if (File.Exists(path) == false) {
            return ret;
          }

          m_path = path;
          m_name = Path.GetFileName(m_path);
          m_vmd = null;
          m_lastFrame = 0;

          ret = true;
        }
        catch (Exception) {
        }

        return ret;
      }
      /// <summary>
      /// Parses m_path into a new Vmd and sets the last frame to the largest FrameIndex over all
      /// six key lists, including self-shadow keys, which are not shown as a count. For example,
      /// motion keys up to 120 and camera keys up to 300 give 300, and a file with no keys gives 0.
      /// If parsing throws, m_vmd keeps its earlier value and false is returned.
      /// </summary>
      public bool LoadVmdData()
      {
        bool ret = false;
        try {
          Vmd vmd = new Vmd();
          vmd.FromFile(m_path);
          m_vmd = vmd;

          m_lastFrame = 0;
          int count = vmd.MotionList.Count;
          for (int i = 0; i < count; i++) {
            m_lastFrame = Math.Max(m_lastFrame, vmd.MotionList[i].FrameIndex);
          }
          count = vmd.MorphList.Count;
          for (int i = 0; i < count; i++) {
            m_lastFrame = Math.Max(m_lastFrame, vmd.MorphList[i].FrameIndex);
          }
          count = vmd.CameraList.Count;
          for (int i = 0; i < count; i++) {
            m_lastFrame = Math.Max(m_lastFrame, vmd.CameraList[i].FrameIndex);
          }
          count = vmd.LightList.Count;
          for (int i = 0; i < count; i++) {
            m_lastFrame = Math.Max(m_lastFrame, vmd.LightList[i].FrameIndex);
          }
          count = vmd.SelfShadowList.Count;
          for (int i = 0; i < count; i++) {
            m_lastFrame = Math.Max(m_lastFrame, vmd.SelfShadowList[i].FrameIndex);
          }
          count = vmd.VisibleIKList.Count;
          for (int i = 0; i < count; i++) {
            m_lastFrame = Math.Max(m_lastFrame, vmd.VisibleIKList[i].FrameIndex);
          }

          ret = true;
        }
        catch (Exception) {
        }
        return ret;
      }
    }

    public int VmdCount { get { return m_infoList.Count; } }

    // Vmdパスから->リストIndex
    Dictionary<string, int> m_pathTable;
    #endregion
    
    #region 公開するイベント、引数クラス
    /// <summary>
    /// Raised before the add-VMD open dialog is shown, so a subscriber can set its filter or
    /// folder.
    /// </summary>
    public event EventHandler<OpenDlgInitializedEventArgs> OpenDlgInitialize;
    /// <summary>
    /// Raised by RunVmd with the chosen entry. Its Vmd may still be null if the file could not be
    /// parsed.
    /// </summary>
    public event EventHandler<RunEventArgs> Run;
    #endregion

    public VmdListView()
    {
      InitializeComponent();

      InitializeVmdList();

      // false because nothing is selected yet, so there is no selection to restore.
      InitializeListBox(false);

      lstVmd.MouseDown += this.ListBox_RightClickSelected;
    }
    /// <summary>
    /// Lets a right click select the row under the cursor before the context menu opens, so the
    /// menu acts on that row. Shift or Ctrl held leaves the selection alone. With one row or none
    /// selected, the selection is cleared first so only the clicked row ends up selected. A click
    /// of any button outside every row clears the selection.
    /// </summary>
    void ListBox_RightClickSelected(object sender, MouseEventArgs e)
    {
      try {
        if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
          return;
        }
        if ((Control.ModifierKeys & Keys.Control) == Keys.Control) {
          return;
        }
        ListBox lb = (ListBox)sender;

        int index = lb.IndexFromPoint(e.Location);
        if (index >= 0) {
          if (e.Button == MouseButtons.Right) {
            if (lb.SelectedIndices.Count <= 1) {
              lb.SelectedIndex = -1;
            }
            lb.SelectedIndex = index;
          }
        }
        else {
          lb.SelectedIndex = -1;
        }
      }
      catch {
      }
    }

    void VmdListView_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Only a user close is turned into a hide. Other close reasons, such as application
      // shutdown, let the form close.
      if (e.CloseReason == CloseReason.UserClosing) {
        e.Cancel = true;
        this.Visible = false;
      }
    }

    #region VMDリスト処理
    /// <summary>
    /// Replaces both collections with new empty ones and refills them from the default list file,
    /// if it exists. The constructor calls this, and so does Reload, which discards any unsaved
    /// changes to the list.
    /// </summary>
    public void InitializeVmdList()
    {
      m_infoList = new List<VmdInfo>();
      m_pathTable = new Dictionary<string, int>();
      
      string path = PmxEditor.CommonDataPath.VmdListPath;

      if (File.Exists(path)) {
        LoadListFile(path, m_infoList, m_pathTable);
      }
    }

    // リストを外部ファイルから読み込んで追加
    void LoadListFile(string path, List<VmdInfo> infoList, Dictionary<string, int> pathTable)
    {
      // Lines are read as Shift_JIS, the same encoding SaveListFile writes. Entries are appended
      // to what is already listed, and paths already present are skipped by AddList_VmdFile.
      string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("shift_jis"));
      int count = lines.Length;
      for (int i = 0; i < count; i++) {
        string s = lines[i];
        // 空白行は無視
        // 先頭に「;」で始まる行は無視
        if (s.Length > 0 && s[0] != ';') {
          AddList_VmdFile(s, infoList, pathTable);
        }
      }
    }

    // 外部ファイルにリストを書き出し
    void SaveListFile(string path, List<VmdInfo> infoList)
    {
      // Writes every entry's full path, one per line, in list order. Comment lines from a loaded
      // list are not kept.
      List<string> pathList = new List<string>();
      int count = infoList.Count;
      for (int i = 0; i < count; i++) {
        pathList.Add(infoList[i].VmdPath);
      }
      File.WriteAllLines(path, pathList.ToArray(), Encoding.GetEncoding("shift_jis"));
    }

    // ファイルを読み込んでリストに加える
    int AddList_VmdFile(string path, List<VmdInfo> infoList, Dictionary<string, int> pathTable)
    {
      // The extension test lowercases the path first, so "A.VMD" is accepted; anything else
      // returns -1 without touching the list.
      if (Path.GetExtension(path.ToLower()) != ".vmd") {
        return -1;
      }

      // 絶対パスでなければ、基本リストファイルのあるパスに追加する
      if (Path.IsPathRooted(path) == false) {
        // For example, "dance\a.vmd" becomes "<folder of the default list file>\dance\a.vmd". The
        // resolved path is the one stored and used as the table key.
        path = Path.GetDirectoryName(PmxEditor.CommonDataPath.VmdListPath) + "\\" + path;
      }

      if (File.Exists(path) == false) {
        return -1;
      }

      // 読み込み済みのものの場合
      if (pathTable.ContainsKey(path)) {
        return pathTable[path];
      }

      VmdInfo info = new VmdInfo();
      bool ret = info.FromFile_NotData(path);
      if (ret) {
        infoList.Add(info);
        // The new entry is last in the list, so its index is Count - 1, which keeps the table in
        // step with m_infoList.
        pathTable.Add(info.VmdPath, infoList.Count - 1);
      }
      return infoList.Count - 1;
    }
    // パステーブルをリストの並びに合わせて作り直す
    void RebuildPathTable()
    {
      m_pathTable.Clear();
      for (int i = 0; i < m_infoList.Count; i++) {
        m_pathTable[m_infoList[i].VmdPath] = i;
      }
    }
    #endregion
    #region リストボックスイベント
    /// <summary>
    /// Adds the file if new. When run is true and the path is valid, it also runs the new or
    /// already-listed entry.
    /// </summary>
    public void AddVmd(string path, bool run = true)
    {
      int index = AddList_VmdFile(path, m_infoList, m_pathTable);

      InitializeListBox(true);
      if (run && index >= 0) {
        RunVmd(index);
      }
    }

    // リストボックスのアイテムを作る
    void InitializeListBox(bool posRev)
    {
      int index = -1;
      if (posRev) {
        index = lstVmd.SelectedIndex;
      }

      lstVmd.Items.Clear();

      lstVmd.BeginUpdate();
      int count = m_infoList.Count;
      for (int i = 0; i < count; i++) {
        string s = i.ToString() + " : " + m_infoList[i].VmdName;
        lstVmd.Items.Add(s);
      }
      lstVmd.EndUpdate();

      if (posRev && index >= 0) {
        index = Math.Min(index, lstVmd.Items.Count - 1);
        lstVmd.SelectedIndex = index;
      }
    }

    // リストボックス-位置更新時
    void lstVmd_SelectedIndexChanged(object sender, EventArgs e)
    {
      try {
        // The info panel is only filled for exactly one selected row. No selection or a
        // multi-selection resets it to placeholders.
        if (lstVmd.SelectedIndices.Count != 1) {
          InitializeLabelText();
        }
        else {
          VmdInfo info = m_infoList[lstVmd.SelectedIndex];
          // Parses the file on first selection. If parsing fails, Vmd stays null, the panel shows
          // placeholders, and the next selection tries again.
          Load_NotReadVmd(info);

          if (info.Vmd != null) {
            SetLabelText(info);
          }
          else {
            InitializeLabelText();
          }
        }
      }
      catch (Exception) {
      }
    }

    /// <summary>
    /// Shared lazy-load step for selection and RunVmd. An entry whose Vmd is already set is never
    /// reparsed.
    /// </summary>
    void Load_NotReadVmd(VmdInfo info)
    {
      // 未読込みの場合は読み込む
      if (info.Vmd == null) {
        info.LoadVmdData();
      }
    }
    void InitializeLabelText()
    {
      lblVmdName.Text = "-";
      lblVmdVer.Text = "-";
      lblMotionCount.Text = "0";
      lblMorphCount.Text = "0";
      lblCameraCount.Text = "0";
      lblLightCount.Text = "0";
      lblVIKCount.Text = "0";
      lblLastFrame.Text = "0";
    }
    void SetLabelText(VmdInfo info)
    {
      lblVmdName.Text = info.VmdName;
      string vmdVer = "-";
      // Only the two known versions get a label; any other value shows "-".
      switch (info.Vmd.Version) {
        case Vmd.VmdVersion.Ver1: vmdVer = "1.0 (MMD2)"; break;
        case Vmd.VmdVersion.Ver2: vmdVer = "2.0 (MMD3)"; break;
      }
      lblVmdVer.Text = vmdVer;
      lblMotionCount.Text = info.Vmd.MotionList.Count.ToString();
      lblMorphCount.Text = info.Vmd.MorphList.Count.ToString();
      lblCameraCount.Text = info.Vmd.CameraList.Count.ToString();
      lblLightCount.Text = info.Vmd.LightList.Count.ToString();
      lblVIKCount.Text = info.Vmd.VisibleIKList.Count.ToString();
      lblLastFrame.Text = info.LastFrame.ToString();
    }

    // コンテキスト-メニュースタート直前-機能などの有効等切り替え
    void contextVmdList_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
      try {
        int sel = lstVmd.SelectedIndex;
        if (lstVmd.Items.Count <= 0) {
          SetContextMenu_AllEnable(false);
        }
        else if (lstVmd.SelectedIndices.Count == 0) {
          SetContextMenu_AllEnable(false);
          MenuItem_RemoveAll.Enabled = true;
        }
        else if (lstVmd.SelectedIndices.Count == 1) {
          SetContextMenu_AllEnable(true);
          if (sel == 0) {
            MenuItem_Up.Enabled = false;
            MenuItem_MoveTop.Enabled = false;
          }
          else if (sel == lstVmd.Items.Count - 1) {
            MenuItem_Down.Enabled = false;
          }
          MenuItem_RemoveAll.Enabled = true;
        }
        else {
          SetContextMenu_AllEnable(false);
          MenuItem_Remove.Enabled = true;
          MenuItem_RemoveAll.Enabled = true;
        }
      }
      catch (Exception) {
      }
    }
    // メニューアイテムの有効知らせ値を一括設定する
    void SetContextMenu_AllEnable(bool enable)
    {
      MenuItem_Select.Enabled = enable;
      MenuItem_Up.Enabled = enable;
      MenuItem_Down.Enabled = enable;
      MenuItem_MoveTop.Enabled = enable;
      MenuItem_Remove.Enabled = enable;
      MenuItem_RemoveAll.Enabled = enable;
    }

    // メニュー-選択を押した時
    void MenuItem_Select_Click(object sender, EventArgs e)
    {
      try {
        int index = lstVmd.SelectedIndex;
        if (index < 0) {
          return;
        }
        if (lstVmd.SelectedIndices.Count != 1) {
          return;
        }

        RunVmd(index);
      }
      catch (Exception) {
      }
    }
    // メニュー-上へ移動を押した時
    void MenuItem_Up_Click(object sender, EventArgs e)
    {
      try {
        if (lstVmd.SelectedIndices.Count != 1) {
          return;
        }

        int index = lstVmd.SelectedIndex;
        if (index == 0) {
          return;
        }

        // The move is a remove then insert one slot higher. For example, index 3 goes to 2 and the
        // selection follows it to 2.
        VmdInfo info = m_infoList[index];
        m_infoList.RemoveAt(index);
        m_infoList.Insert(index - 1, info);
        // Indices of the two swapped entries changed, so the path table is rebuilt before the list
        // box is redrawn.
        RebuildPathTable();
        InitializeListBox(false);
        lstVmd.SelectedIndex = index - 1;
      }
      catch (Exception) {
      }
    }

    // メニュー-下へ移動を押した時
    void MenuItem_Down_Click(object sender, EventArgs e)
    {
      try {
        if (lstVmd.SelectedIndices.Count != 1) {
          return;
        }

        int index = lstVmd.SelectedIndex;
        if (index == lstVmd.Items.Count - 1) {
          return;
        }
        VmdInfo info = m_infoList[index];
        m_infoList.RemoveAt(index);
        m_infoList.Insert(index + 1, info);
        RebuildPathTable();
        InitializeListBox(false);
        lstVmd.SelectedIndex = index + 1;
      }
      catch (Exception) {
      }
    }

    // メニュー-最上部に移動を押した時
    void MenuItem_MoveTop_Click(object sender, EventArgs e)
    {
      try {
        int index = lstVmd.SelectedIndex;
        if (index < 0) {
          return;
        }
        if (lstVmd.SelectedIndices.Count != 1) {
          return;
        }
        VmdInfo info = m_infoList[index];
        // Every entry above the old position shifts down by one, which is why the whole table is
        // rebuilt.
        m_infoList.RemoveAt(index);
        m_infoList.Insert(0, info);
        RebuildPathTable();
        InitializeListBox(false);
        lstVmd.SelectedIndex = 0;
      }
      catch (Exception) {
      }
    }

    // メニュー-削除を押した時
    void MenuItem_Remove_Click(object sender, EventArgs e)
    {
      try {
        int index = lstVmd.SelectedIndex;
        if (index < 0) {
          return;
        }
        if (lstVmd.SelectedIndices.Count != 1) {
          return;
        }
        m_infoList.RemoveAt(index);
        RebuildPathTable();
        InitializeListBox(false);
        // The selection stays on the same row number or falls back to the new last row. Removing
        // index 3 of 4 selects 2, and removing the only entry gives Min(0, -1) = -1, which clears
        // the selection.
        lstVmd.SelectedIndex = Math.Min(index, lstVmd.Items.Count - 1);
      }
      catch (Exception) {
      }
    }

    // メニュー-すべて削除を押した時
    void MenuItem_RemoveAll_Click(object sender, EventArgs e)
    {
      try {
        if (MessageBox.Show("真的要删除全部吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
          return;
        }
        // Both collections are cleared together so no table entry points past the end of the list.
        m_pathTable.Clear();
        m_infoList.Clear();
        InitializeListBox(false);
      }
      catch (Exception) {
      }
    }

    // メニュー-VMD追加-をを押した時
    void MenuItem_Load_Click(object sender, EventArgs e)
    {
      try {
        using (OpenFileDialog dlg = new OpenFileDialog()) {
        
          if (OpenDlgInitialize != null) {
            // Subscribers get the dialog before ShowDialog, so any filter or start folder they set
            // applies to this open.
            OpenDlgInitialize(this, new OpenDlgInitializedEventArgs() { Dialog = dlg });
          }

          DialogResult dr = dlg.ShowDialog();
          if (dr == DialogResult.OK) {
            // The returned index is ignored here; adding never runs the entry from this menu.
            AddList_VmdFile(dlg.FileName, m_infoList, m_pathTable);
            InitializeListBox(true);
          }
        }
      }
      catch (Exception) {
      }
    }

    // メニュー-保存を押した時
    void MenuItem_SaveList_Click(object sender, EventArgs e)
    {
      try {
        if (MessageBox.Show("真的要保存到标准列表吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
          return;
        }
        // Overwrites the default list file that InitializeVmdList and Reload read.
        SaveListFile(PmxEditor.CommonDataPath.VmdListPath, m_infoList);
      }
      catch (Exception) {
        MessageBox.Show("列表保存失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    // メニュー-列挙を名前を付けて保存した時
    void MenuItem_SaveAs_Click(object sender, EventArgs e)
    {
      try {
        using (SaveFileDialog dlg = new SaveFileDialog()) {
          dlg.Filter = "txt文件 (*.txt)|*.txt|全部文件 (*.*)|*.*";
          dlg.AddExtension = true;
          dlg.InitialDirectory = Path.GetDirectoryName(PmxEditor.CommonDataPath.VmdListPath);

          DialogResult dr = dlg.ShowDialog();
          if (dr != DialogResult.OK) {
            return;
          }
          SaveListFile(dlg.FileName, m_infoList);
        }

      }
      catch (Exception) {
        MessageBox.Show("列表保存失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    // メニュー-列挙を名前を付けて開く
    void MenuItem_LoadAs_Click(object sender, EventArgs e)
    {
      try {
        using (OpenFileDialog dlg = new OpenFileDialog()) {
          dlg.Filter = "txt文件 (*.txt)|*.txt|全部文件 (*.*)|*.*";
          dlg.AddExtension = true;
          dlg.InitialDirectory = Path.GetDirectoryName(PmxEditor.CommonDataPath.VmdListPath);

          DialogResult dr = dlg.ShowDialog();
          if (dr != DialogResult.OK) {
            return;
          }
          // Appends the chosen list's paths to the current list instead of replacing it.
          LoadListFile(dlg.FileName, m_infoList, m_pathTable);
          InitializeListBox(true);
        }
      }
      catch (Exception) {
      }
    }

    // メニュー-リロードを押した時
    void MenuItem_Reload_Click(object sender, EventArgs e)
    {
      try {
        if (MessageBox.Show("要将列表返回初始状态吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
          return;
        }
        InitializeVmdList();
        InitializeListBox(false);
      }
      catch (Exception) {
      }
    }

    // ドラッグが入ってきたとき
    void Event_DragEnter(object sender, DragEventArgs e)
    {
      // Only file drops are accepted, and they show the copy cursor.
      if (e.Data.GetDataPresent(DataFormats.FileDrop)){
        e.Effect = DragDropEffects.Copy;
      }
      else{
        e.Effect = DragDropEffects.None;
      }
    }

    // ドラッグドロップが入ってきたとき
    void Event_DragDrop(object sender, DragEventArgs e)
    {
      try {
        string[] drags = ((string[])e.Data.GetData(DataFormats.FileDrop, false));
        const string vmdEx = ".vmd";
        const string txtEx = ".txt";


        int count = drags.Length;
        for (int i = 0; i < count; i++) {
          string path = drags[i];
          string ex = Path.GetExtension(path.ToLower());
          // A dropped .vmd is added as one entry and a dropped .txt is read as a list file; other
          // extensions are ignored.
          if (ex == vmdEx) {
            AddList_VmdFile(path, m_infoList, m_pathTable);
          }
          else if (ex == txtEx) {
            LoadListFile(path, m_infoList, m_pathTable);
          }
          InitializeListBox(true);
        }
      }
      catch (Exception) {
      }
    }

    // リストボックス-ダブルクリックした時
    void lstVmd_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      try {
        if (e.Button == System.Windows.Forms.MouseButtons.Left) {
          // A double click on a row has already selected it, so the current selection is what gets
          // run.
          int index = lstVmd.SelectedIndex;
          if (index < 0) {
            return;
          }
          if (lstVmd.SelectedIndices.Count > 1) {
            return;
          }
          RunVmd(index);
        }
      }
      catch (Exception) {
      }
    }

    // リストボックス-キーが押された時
    void lstVmd_KeyDown(object sender, KeyEventArgs e)
    {
      try {
        if (e.KeyCode != Keys.Return) {
          return;
        }
        int index = lstVmd.SelectedIndex;
        if (index < 0) {
          return;
        }
        if (lstVmd.SelectedIndices.Count != 1) {
          return;
        }

        RunVmd(index);
      }
      catch (Exception) {
      }
    }

    /// <summary>
    /// The index must be valid for m_infoList. The entry is parsed if needed, then handed to Run
    /// subscribers, if any.
    /// </summary>
    public void RunVmd(int index)
    {
      VmdInfo info = m_infoList[index];
      Load_NotReadVmd(info);

      if (Run != null) {
        Run(this, new RunEventArgs() { Info = info });
      }

    }
    #endregion
  }
}
