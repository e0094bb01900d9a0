/*
 * Edits C# script source in one of two tabs (the full form, or the simplified form of bare
 * statements), compiles it in memory with CSharpCodeProvider, and calls the Run method of the
 * generated CSScriptClass with the host's arguments. It can also write the result as a plugin DLL,
 * and save or load the whole editing state through CSScriptData. Compiled source is built the same
 * way each time: the using text, then a PECSScriptPlugin namespace around either the full-form
 * text or, for the simplified form, a class template that holds the body with optional header and
 * footer code. SetHostArgs must run after construction and before any build, run, load or reset,
 * because those paths read the host connection stored in m_args. A cache of the last successful
 * source lets a plain run skip recompiling unchanged code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.Reflection;

namespace PESystemPlugin.CSScript
{
    /// <summary>
    /// CSScriptプラグインのメインフォーム
    /// </summary>
    partial class CSScriptForm : Form
    {
        #region Consts
        /// <summary>
        /// The namespace must match the literal namespace written by GetCurrentCodeText and the
        /// class name listed in CpluginRegisterCode, or CreateInstance finds no type.
        /// </summary>
        private const string CommonNameSpace = "PECSScriptPlugin";
        /// <summary>
        /// Must match the class name declared in both code templates and in the template resources.
        /// </summary>
        private const string CodeClassName = "CSScriptClass";
        /// <summary>
        /// Looked up by name through reflection on the compiled instance, so the templates'
        /// override must keep this name.
        /// </summary>
        private const string CodeRunProcName = "Run";
        #endregion

        #region Properties
        /// <summary>
        /// 編集対象のコードモード
        /// </summary>
        public EditCodeType EditCode
        {
            // Tab 0 maps to the full form; every other index, including -1 when no tab is
            // selected, counts as the simplified form.
            get
            {
                // Starts from the simplified form so only index 0 needs a case.
                EditCodeType type = EditCodeType.MonoClass;
                switch (this.tabCodes.SelectedIndex) {
                    case 0:
                        type = EditCodeType.FullCode;
                        break;
                }
                return type;
            }
        }

        /// <summary>
        /// 編集対象のコードテキストボックス
        /// </summary>
        public TextBox ActiveCodeText
        {
            // Index 0 gives the full-form box and 1 the simplified box; any other index yields
            // null, and the menu handlers that use it catch the resulting exception.
            get
            {
                TextBox txt = null;
                switch (this.tabCodes.SelectedIndex) {
                    case 0:
                        txt = this.txtFullCode;
                        break;
                    case 1:
                        txt = this.txtCode;
                        break;
                }
                return txt;
            }
        }

        /// <summary>
        /// using項目テキスト
        /// </summary>
        public string UsingCode {
            get { return this.m_usingCode; }
            // Stores the text and recounts its lines as one plus the number of '\n' characters;
            // for example "using System;\r\nusing System.IO;" gives 2, a count SetRowColumn adds
            // to the displayed row.
            set {
                this.m_usingCode = value;
                // One line even for an empty string, since the using text always occupies at least
                // the line before the namespace.
                this.m_usingLines = 1;
                char ch;
                foreach (char pattern in this.m_usingCode) {
                    ch = pattern;
                    if (ch == '\n') {
                        this.m_usingLines++;
                    }
                }
            }
        }
        #endregion

        #region 列挙型：コード編集モード
        /// <summary>
        /// コード編集モード
        /// </summary>
        public enum EditCodeType : int
        {
            /// <summary>一般形式</summary>
            FullCode,
            /// <summary>簡易形式</summary>
            MonoClass,
        }

        /// <summary>
        /// 簡易形式と一般形式のコードテキストを生成します.
        /// </summary>
        /// <param name="runCode">ユーザ編集用のコード</param>
        /// <returns>生成されたコードテキスト</returns>
        public string CreateDefaultCode(string runCode)
        {
            // Returns only the class body, with runCode spliced into the try block of Run;
            // GetCurrentCodeText adds the using text and the namespace around it. Doubled quotes
            // in the verbatim string become single quotes in the generated code, and any exception
            // the script throws is caught inside the generated Run and shown in a message box.
            string pattern =
@"
// using項目はメニューから一括管理

// Scriptプラグインクラス(クラス名変更不可)
public class CSScriptClass : PEPluginClass
{
    // コンストラクタ
    public CSScriptClass() : base()
    {
        // 起動オプション
        // boot時実行(true/false), プラグインメニューへの登録(true/false), メニュー登録名("")
        m_option = new PEPluginOption(false, true, ""CSScript生成プラグイン"");
    }

    // エントリポイント
    public override void Run(IPERunArgs args)
    {
        base.Run(args);
        try {
            // ここへ処理を追加してください.
            " + runCode + @"

        }
        catch (Exception ex) {
            MessageBox.Show(ex.Message, ""エラー"", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }
}
";
            // The menu name in the option is fixed, so every DLL generated from this template
            // registers under the same name.
            return pattern;
        }

        /// <summary>
        /// Same layout as CreateDefaultCode, but the class derives from PXCPluginClass, gives its
        /// menu name through a MenuText override, and its Run takes IPXCPluginRunArgs; ExecuteCode
        /// chooses the argument object by the interface the instance implements.
        /// </summary>
        public string CreateDefaultCode_CPlugin(string runCode)
        {
            string pattern =
@"
// using項目はメニューから一括管理

// Scriptプラグインクラス(クラス名変更不可)
public class CSScriptClass : PXCPluginClass
{
    // メニュー登録名
    public override string MenuText
    {
        get
        {
            return ""CSScript生成プラグイン"";
        }
    }

    // エントリポイント
    public override void Run(IPXCPluginRunArgs args)
    {
        base.Run(args);
        try {
            // ここへ処理を追加してください.
            " + runCode + @"

        }
        catch (Exception ex) {
            MessageBox.Show(ex.Message, ""エラー"", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }
}
";
            // As with the other template, the returned text has no namespace and no using lines.
            return pattern;
        }
        #endregion

        #region メンバ変数
        /// <summary>
        /// Host arguments stored by SetHostArgs; InitialzeState, SetReferencedAssemblies,
        /// ExecuteCode and the DLL generation path all dereference it.
        /// </summary>
        private PEPlugin.IPERunArgs m_args;
        /// <summary>
        /// One compiler provider shared by every build and by DLL generation; it is disposed in
        /// Dispose.
        /// </summary>
        private CSharpCodeProvider m_cscp;
        /// <summary>
        /// Results of the last compile, returned again when BuildCode skips an unchanged source.
        /// </summary>
        private CompilerResults m_result;
        /// <summary>
        /// Source of the last successful build; an empty string together with a length of -1 means
        /// there is nothing cached.
        /// </summary>
        private string m_compiledText = "";
        /// <summary>
        /// Compared before the text so that a different length rejects the cache without a full
        /// string comparison.
        /// </summary>
        private int m_compiledLength = -1;
        /// <summary>
        /// Created on the first use of the assembly reference dialog and reused afterwards.
        /// </summary>
        private GACEnumHelper m_gacHelper;
        /// <summary>
        /// Path of the script last loaded or saved; while empty, an overwrite save falls back to
        /// asking for a path.
        /// </summary>
        private string m_scriptSavePath = "";
        /// <summary>
        /// Output path of the last generated DLL, offered again the next time a DLL is generated.
        /// </summary>
        private string m_dllGenaratePath = "";
        /// <summary>
        /// Written only through the UsingCode setter so that the line count stays in step with the
        /// text.
        /// </summary>
        private string m_usingCode = "";

        // #usingの行数
        private int m_usingLines;

        /// <summary>使用参照アセンブリリスト</summary>
        public List<string> ReferenceAssemblyList;

        /// <summary>デフォルトのMonoClassテキスト</summary>
        private readonly string DefaultCodeText_MonoClass;

        /// <summary>ヘッダ追加コード内容</summary>
        private readonly string DefaultCodeHeader;

        /// <summary>フッタ追加コード内容</summary>
        private readonly string DefaultCodeFooter;
        /// <summary>
        /// Windows holding the editable header and footer for the simplified form; GetMonoClassCode
        /// reads their ViewText at build time, so edits there take effect on the next build.
        /// </summary>
        private TextShowForm m_showForm_Header;
        private TextShowForm m_showForm_Footer;

        /// <summary>デフォルトのMonoClassテキスト(CPlugin用)</summary>
        private readonly string DefaultCodeText_MonoClass_cp;
        
        /// <summary>ヘッダ追加コード内容(CPlugin用)</summary>
        private readonly string DefaultCodeHeader_cp;
        
        /// <summary>フッタ追加コード内容(CPlugin用)</summary>
        private readonly string DefaultCodeFooter_cp;
        /// <summary>
        /// The CPlugin counterparts, chosen instead of the plain windows when CPlugin mode is in
        /// effect for a build.
        /// </summary>
        private TextShowForm m_showForm_Header_cp;
        private TextShowForm m_showForm_Footer_cp;

        /// <summary>
        /// Window listing elements of the plugin assembly; pasting from it inserts text into the
        /// active code box.
        /// </summary>
        private DllElementView m_helpView;
        /// <summary>
        /// Window listing sample scripts; opening one loads it through LoadScript.
        /// </summary>
        private SampleView m_sampleView;
        /// <summary>
        /// Word completion source, filled in InitialzeState from the help view's element names.
        /// </summary>
        private CSWordComplete m_wordComplete;

        /// <summary>
        /// 追加登録コードテキスト
        /// </summary>
        private readonly string CpluginRegisterCode = 
@"
namespace PXCPlugin
{
    public class Register : RegisterBase
    {
        public override string[] ClassNames
        {
            get
            {
                // 対象プラグインを namespace からフルネームで記述(複数指定可能)
                return new string[]{
                    ""PECSScriptPlugin.CSScriptClass""      
                };
            }
        }
    }
}
";
        #endregion
        #region Api

        /// <summary>指定したTextBoxに対して、タブ文字のサイズ(px)を設定します.</summary>
        /// <param name="txt">対象TextBox</param>
        public static void SetTabSize_TextBox(TextBox txt, int tabSize)
        {
            // EM_SETTABSTOPS measures stops in dialog units, a quarter of the average character
            // width each, so tabSize times 4 puts the single stop every tabSize characters; 4
            // gives 16 units, that is four characters.
            SendMessage(txt.Handle, EM_SETTABSTOPS, 1, new int[] { tabSize * 4 });
        }

        /// <summary>指定したTextBoxのテキスト行数を取得します.</summary>
        /// <param name="txt">対象TextBox</param>
        public static int GetLines_TextBox(TextBox txt)
        {
            // EM_GETLINECOUNT returns 1 for an empty control, never 0.
            return SendMessage(txt.Handle, EM_GETLINECOUNT, 0, 0);
        }

        /// <summary>
        /// 指定したTextBoxのテキスト上での行数を取得します.
        /// </summary>
        /// <param name="text">対象TextBox</param>
        /// <param name="pos">文字インデックス</param>
        private int GetRowIndex(TextBox text, int pos)
        {
            // EM_LINEFROMCHAR gives a zero-based line, turned one-based here; passing -1 gives the
            // line holding the caret or the start of the selection.
            return SendMessage(text.Handle, EM_LINEFROMCHAR, pos, 0) + 1;
        }

        /// <summary>
        /// 指定したTextBoxのテキスト上での桁数を取得します.
        /// </summary>
        /// <param name="text">対象TextBox</param>
        /// <param name="pos">文字インデックス(現在の挿入点は-1)</param>
        private int GetColumnIndex(TextBox text, int pos)
        {
            // EM_LINEINDEX with -1 gives the first character index of the caret's line; the caret
            // index is then read from SelectionStart, and the difference plus one is the one-based
            // column, so a line starting at 120 with the caret at 124 gives 5.
            int line = SendMessage(text.Handle, EM_LINEINDEX, pos, 0);
            if (pos < 0) {
                pos = text.SelectionStart;
            }
            return pos - line + 1;
        }

        #region Window関数
        /// <summary>
        /// Overload whose lParam is an int array, used to pass the tab-stop list.
        /// </summary>
        [DllImport("User32.dll")]
        static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int[] lParam);

        /// <summary>
        /// Overload with an int lParam for messages that return a number.
        /// </summary>
        [DllImport("User32.dll")]
        static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        /// <summary>
        /// Standard Win32 edit control message identifiers.
        /// </summary>
        const int EM_LINEINDEX = 0xBB;
        const int EM_LINEFROMCHAR = 0xC9;
        const int EM_SETTABSTOPS = 0xCB;        // Setタブ停止位置
        const int EM_GETLINECOUNT = 0xBA;       // Get行数
        #endregion
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CSScriptForm()
            : base()
        {
            // Must run first, because every following step touches controls it creates.
            InitializeComponent();

            // 内部コードの読み込み
            this.DefaultCodeText_MonoClass = global::CSScript.Properties.Resources.CodeText_MonoClass;
            // The readonly defaults come from embedded resources; the header and footer defaults
            // are also copied into the editor windows below.
            this.DefaultCodeHeader = global::CSScript.Properties.Resources.CodeText_Header;
            this.DefaultCodeFooter = global::CSScript.Properties.Resources.CodeText_Footer;
            this.DefaultCodeText_MonoClass_cp = global::CSScript.Properties.Resources.CodeText_MonoClass_cp;
            this.DefaultCodeHeader_cp = global::CSScript.Properties.Resources.CodeText_Header_cp;
            this.DefaultCodeFooter_cp = global::CSScript.Properties.Resources.CodeText_Footer_cp;

            // TextBoxの設定
            SetTabSize_TextBox(this.txtFullCode, 0x00000004);
            // Both code boxes use four-character tab stops.
            SetTabSize_TextBox(this.txtCode, 0x00000004);
            this.txtOutMessage.ReadOnly = true;
            // A read-only TextBox is drawn with the control background colour; setting the window
            // colour keeps the output box looking like a normal text area.
            this.txtOutMessage.BackColor = SystemColors.Window;  // readonly時にバックカラーをノーマルに見せないために

            // The CompilerVersion provider option selects the v4.0 C# compiler for CodeDom builds.
            Dictionary<string, string> providerOptions = new Dictionary<string, string>();
            providerOptions.Add("CompilerVersion", "v4.0");
            // This provider is used by BuildCode and GeneratePlugin alike.
            this.m_cscp = new CSharpCodeProvider(providerOptions);

            // Index 1 is the simplified-form tab, as EditCode and ActiveCodeText map it.
            this.tabCodes.SelectedIndex = 1;    // デフォルト は簡易形式

            // 辞書ビューの設定
            this.m_helpView = new DllElementView();
            // Owned windows stay above this form and are hidden along with it in
            // CSScriptForm_VisibleChanged.
            this.m_helpView.Owner = this;
            this.m_helpView.Text = "プラグインデータ一覧";
            this.m_wordComplete = new CSWordComplete();
            
            // Closingの禁止
            this.m_helpView.CanUserClose = false;
            // Element and member pastes both go to the same handler, which pastes into whichever
            // tab is active.
            this.m_helpView.ElementPasted += this.Event_ElementPasted;
            this.m_helpView.MemberPasted += this.Event_ElementPasted;

            // サンプル コードの設定
            this.m_sampleView = new SampleView();
            this.m_sampleView.Owner = this;
            this.m_sampleView.Text = "サンプルスクリプト";
            this.m_sampleView.CanUserClose = false;
            // Looks for a SampleScript folder beside this plugin's own assembly; when it is absent
            // the sample view is left without a folder.
            string samplesFolder = Path.GetDirectoryName(this.GetType().Assembly.Location) + "\\SampleScript";
            if (Directory.Exists(samplesFolder)) {
                this.m_sampleView.SetSamplesFolder(samplesFolder);
            }
            // Opening a sample reuses LoadScript, which clears m_scriptSavePath, so a later
            // overwrite save asks for a path instead of writing over the sample.
            this.m_sampleView.OpenScript += delegate(object sender, SampleView.ScriptOpenEventArgs e) {
                LoadScript(e.Path);
            };

            ((Action<TextShowForm, string, string>)delegate(TextShowForm form, string title, string text) {
                // The same setup runs for all four header and footer windows: owned by this form,
                // not closable by the user, no OK or Cancel buttons, 700 by 600. Each form is
                // created and assigned to its field inside the call's argument list, so the field
                // is already set when the setup runs.
                form.Owner = this;
                form.Text = title;
                form.EnableClose = false;
                form.ViewText = text;
                form.EnableOK = false;
                form.EnableCancel = false;
                form.Size = new System.Drawing.Size(700, 600);
            })(
            this.m_showForm_Header = new TextShowForm(), "簡易形式 - ヘッダコード", DefaultCodeHeader);
            ((Action<TextShowForm, string, string>)delegate(TextShowForm form, string title, string text) {
                form.Owner = this;
                form.Text = title;
                form.EnableClose = false;
                form.ViewText = text;
                form.EnableOK = false;
                form.EnableCancel = false;
                form.Size = new System.Drawing.Size(700, 600);
            })(
            this.m_showForm_Footer = new TextShowForm(), "簡易形式 - フッタコード", DefaultCodeFooter);
            
            //////////////////////////// CSScript Plugin ////////////////////////////
            ((Action<TextShowForm, string, string>)delegate(TextShowForm form, string title, string text) {
                form.Owner = this;
                form.Text = title;
                form.EnableClose = false;
                form.ViewText = text;
                form.EnableOK = false;
                form.EnableCancel = false;
                form.Size = new System.Drawing.Size(700, 600);
            })(
            this.m_showForm_Header_cp = new TextShowForm(), "簡易形式(Cプラグイン) - ヘッダコード", DefaultCodeHeader_cp);
            ((Action<TextShowForm, string, string>)delegate(TextShowForm form, string title, string text) {
                form.Owner = this;
                form.Text = title;
                form.EnableClose = false;
                form.ViewText = text;
                form.EnableOK = false;
                form.EnableCancel = false;
                form.Size = new System.Drawing.Size(700, 600);
            })(
            this.m_showForm_Footer_cp = new TextShowForm(), "簡易形式(Cプラグイン) - フッタコード", DefaultCodeFooter_cp);
        }

        /// <summary>
        /// コンポーネントの状態を初期化します.
        /// </summary>
        public void InitialzeState()
        {
            // Resets the using text and the reference list from resources; splitting with
            // RemoveEmptyEntries keeps blank lines in the resource from becoming empty reference
            // entries.
            this.UsingCode = global::CSScript.Properties.Resources.UsingCode;
            string[] array = global::CSScript.Properties.Resources.ReferenceAssembly.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            // A fresh list replaces any list edited earlier.
            this.ReferenceAssemblyList = new List<string>(array);
            
            // 末尾から編集するように
            this.txtFullCode.SelectionStart = this.txtFullCode.Text.Length;
            this.txtCode.SelectionStart = this.txtCode.Text.Length;

            // テキスト入力補助の初期化
            this.m_helpView.Initialize(this.m_args.Host.Connector.System.PEPluginAssemblyPath);
            
            // The dictionary works as a seen-set, so words keeps each name once in the order first
            // met; for example two overloads named Add give a single entry.
            Dictionary<string, int> list = new Dictionary<string,int>();
            List<string> words = new List<string>();
            int dim = this.m_helpView.ElementLoader.Explains.Length;
            for(int i=0; i<dim; i++) {
                string word = this.m_helpView.ElementLoader.Explains[i].Name;
                // Constructors and the implicit and explicit conversion operators are never
                // offered as completion words.
                if (word=="#ctor" || word=="op_Implicit" || word=="op_Explicit")
                    continue;
                if (list.ContainsKey(word))
                    continue;
                words.Add(word);
                list.Add(word, 0);
            }
            // The word file sits in the folder of the host module path.
            string savePath = Path.GetDirectoryName(this.m_args.ModulePath) + "\\word.txt";
            // Words are loaded before the drop list is built from them.
            this.m_wordComplete.InitializeWord(savePath, words.ToArray());
            this.m_wordComplete.InitializeDropList();

            // 編集状態の初期化
            this.m_scriptSavePath = "";
        }

        /// <summary>
        /// 外部可読文字リソースを反映更新します.
        /// </summary>
        public void InitializeCode(bool cplugin)
        {
            // The full form gets its template with an empty Run body and the simplified form gets
            // its resource default; the cplugin flag picks which pair. The CPlugin mode menu check
            // is left unchanged here and is set by the callers.
            string mainCode = "";
            if (cplugin) {
                this.txtFullCode.Text = this.CreateDefaultCode_CPlugin(mainCode);
                this.txtCode.Text = this.DefaultCodeText_MonoClass_cp;
            }
            else {
                this.txtFullCode.Text = this.CreateDefaultCode(mainCode);
                this.txtCode.Text = this.DefaultCodeText_MonoClass;
            }
        }

        /// <summary>
        /// A user close only hides the form, so its state and helper windows survive for the next
        /// show; closes for any other reason proceed.
        /// </summary>
        private void Event_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing) {
                e.Cancel = true;
                this.Visible = false;
            }
        }

        /// <summary>
        /// ホストへのコネクションを組み込みます.
        /// </summary>
        public void SetHostArgs(PEPlugin.IPERunArgs args)
        {
            // Stored before InitialzeState because that method reads the host connection from
            // m_args.
            this.m_args = args;
            this.InitialzeState();
            // The first state after connecting is the non-CPlugin template.
            this.InitializeCode(false);
        }

        /// <summary>
        /// MonoClassテキストの文字列を取得します.
        /// </summary>
        /// <returns>生成された内容</returns>
        private string GetMonoClassCode()
        {
            // The three menu checks give the starting choice for CPlugin mode, header and footer.
            bool cplugin = this.MenuItem_CPluginMode.Checked;
            bool addHeader = this.MenuItem_AddHeader.Checked;
            bool addFooter = this.MenuItem_AddFooter.Checked;

            // With comment markers enabled, markers in the simplified text override the menu
            // checks, and the removing markers are tested after the adding ones so that removal
            // wins; for example text holding both "//+H" and "//-H" gets no header.
            if (this.MenuItem_HFAsComment.Checked) {
                if (this.txtCode.Text.Contains("//+H")) {
                    addHeader = true;
                }
                if (this.txtCode.Text.Contains("//+F")) {
                    addFooter = true;
                }
                // "//+HF" already contains "//+H", so the header is set by the earlier test; this
                // test is what adds the footer for it.
                if (!addHeader || !addFooter) {
                    if (this.txtCode.Text.Contains("//+HF")) {
                        addHeader = true;
                        addFooter = true;
                    }
                }
                if (this.txtCode.Text.Contains("//+CP")) {
                    cplugin = true;
                }

                // Only runs when something is to be added, since otherwise there is nothing to
                // remove; "//-HF" likewise clears the header through the "//-H" test and the
                // footer here.
                if (addHeader || addFooter) {
                    if (this.txtCode.Text.Contains("//-H")) {
                        addHeader = false;
                    }
                    if (this.txtCode.Text.Contains("//-F")) {
                        addFooter = false;
                    }
                    if (this.txtCode.Text.Contains("//-HF")) {
                        addHeader = false;
                        addFooter = false;
                    }
                }
                // "//-CP" turns off CPlugin mode whether that mode came from the menu or from
                // "//+CP".
                if(cplugin && this.txtCode.Text.Contains("//-CP")) {
                    cplugin = false;
                }
            }
            // Builds a leading newline, then the header and a newline when wanted, then the body
            // and a newline, then the footer and a newline when wanted; the header and footer come
            // from the CPlugin windows when cplugin is set.
            string result = Environment.NewLine +
                            (addHeader ? (cplugin ? this.m_showForm_Header_cp.ViewText : this.m_showForm_Header.ViewText) + Environment.NewLine : "") +
                            this.txtCode.Text + Environment.NewLine +
                            (addFooter ? (cplugin ? this.m_showForm_Footer_cp.ViewText : this.m_showForm_Footer.ViewText) + Environment.NewLine : "");
            
            // Tabを挿入しておこう! ※タブ文字間隔が4行よりtxtCode.Dockによってずれるから，またtxtCodeを縮小したくないから.
            string[] lines = result.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            // Every line, empty ones included, gets three tabs so the inserted code sits at the
            // indentation of the Run body in the template; for example "a\r\nb" becomes
            // "\t\t\ta\r\n\t\t\tb".
            for (int i = 0; i < lines.Length; i++) {
                lines[i] = "\t\t\t" + lines[i];
            }
            result = string.Join(Environment.NewLine, lines);

            // The indented code becomes the runCode of the template matching the mode decided
            // above.
            if (cplugin) {
                return this.CreateDefaultCode_CPlugin(result);
            }
            else {
                return this.CreateDefaultCode(result);
            }
        }

        /// <summary>
        /// 現在編集対象のCodeText(using + FullCode/MonoClass)を返します.
        /// </summary>
        public string GetCurrentCodeText()
        {
            // Either form ends up as the using text, a newline, the namespace opening, the class
            // code and a closing brace, so both forms compile as one source.
            string fullCode = "";
            switch (this.EditCode) {
                case EditCodeType.FullCode:
                    // The literal namespace here must match CommonNameSpace, since ExecuteCode and
                    // GeneratePlugin look the class up under that name.
                    fullCode = this.UsingCode + Environment.NewLine + "namespace PECSScriptPlugin{" + this.txtFullCode.Text + "}";
                    break;
                case EditCodeType.MonoClass:
                    fullCode = this.UsingCode + Environment.NewLine + "namespace PECSScriptPlugin{" + this.GetMonoClassCode() + "}";
                    break;
            }
            return fullCode;
        }

        /// <summary>
        /// 編集状態のスクリプトを実行します.
        /// </summary>
        public void ExecuteCode()
        {
            try {
                // The default skip argument lets an unchanged source reuse the previous results
                // instead of recompiling.
                CompilerResults results = this.BuildCode();
                if (results != null) {
                    Assembly asm = results.CompiledAssembly;
                    // A newline is added only when BuildCode left text in the output, so the start
                    // message follows the build message on its own line.
                    txtOutMessage.Text += (txtOutMessage.Text.Length > 0 ? Environment.NewLine : "") + "スクリプト実行開始......";
                    // Stays as the failure message unless Run is found and called.
                    string retMsg = "異常終了.";

                    // Returns null when the compiled code has no class of that full name, which
                    // leaves the failure message in place.
                    object obj = asm.CreateInstance(CommonNameSpace + "." + CodeClassName);
                    if (obj != null) {
                        MethodInfo miRun = obj.GetType().GetMethod(CodeRunProcName);
                        if (miRun != null) {
                            // A PEPlugin instance receives the stored host arguments; a PXCPlugin
                            // instance receives a clone of CPlugin run arguments from the host. An
                            // instance implementing neither is not run, yet the message still
                            // reads as finished.
                            if (obj is PEPlugin.IPEPlugin) {
                                miRun.Invoke(obj, new object[] { this.m_args });
                            }
                            else if (obj is PXCPlugin.IPXCPlugin) {
                                miRun.Invoke(obj, new object[] { this.m_args.Host.Connector.System.GetCPluginRunArgsClone("") });
                            }
                            retMsg = "終了.";
                        }
                    }

                    txtOutMessage.Text += retMsg;
                }
            }
            catch (Exception) {
                // Any failure from building, loading or running the script ends in this one
                // generic message.
                MessageBox.Show("スクリプトの実行に失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// 編集状態のスクリプトをビルドします.
        /// </summary>
        /// <param name="skip">true:前回と同じソースならビルドしない</param>
        public CompilerResults BuildCode(bool skip = true)
        {
            // The output box is cleared first, so the messages below replace those from the
            // previous build.
            string fullCode = this.GetCurrentCodeText();
            this.txtOutMessage.Text = "";
            // Skips only when the source equals the last successful build; a failed build clears
            // that cache, so failing code is compiled again every time.
            if (skip && fullCode.Length == this.m_compiledLength && fullCode.Equals(this.m_compiledText)) {
                this.txtOutMessage.Text = "[ビルド処理はスキップされました]";
                return this.m_result;
            }

            // The assembly is built as an in-memory library without debug information.
            CompilerParameters parameters = new CompilerParameters();
            parameters.GenerateExecutable = false;             // DLLとして生成
            parameters.GenerateInMemory = true;                // メモリ上に生成
            parameters.IncludeDebugInformation = false;        // デバッグ情報は出力しない

            // References are set on each build, so changes to the reference list apply to the next
            // compile.
            SetReferencedAssemblies(parameters);

            // The source is compiled as a single compilation unit.
            CompilerResults results = m_cscp.CompileAssemblyFromSource(parameters, new string[] { fullCode });
            if (results.Errors.HasErrors) {
                StringBuilder strBlder = new StringBuilder();
                // The raw compiler output lines are shown rather than the error objects, so
                // warnings appear too.
                foreach (string str2 in results.Output) {
                    strBlder.AppendLine(str2);
                }
                this.txtOutMessage.Text = strBlder.ToString();
                // Clearing the cache keeps the next plain run from reusing this failed result.
                this.m_compiledText = "";
                this.m_compiledLength = -1;
            }
            else {
                this.txtOutMessage.Text = "ビルド正常終了...";
                this.m_compiledText = fullCode;
                this.m_compiledLength = fullCode.Length;
            }
            // Focuses the output and moves its caret to the end of the new text.
            this.txtOutMessage.Focus();
            this.txtOutMessage.ScrollToCaret();
            this.txtOutMessage.SelectionStart = this.txtOutMessage.Text.Length;
            // Stored for both outcomes, but only read back on a skip, which happens only after a
            // success.
            this.m_result = results;
            return results;
        }

        /// <summary>
        /// References come from the user list first, then the host's plugin assembly, then SlimDX:
        /// the host's SlimDX path when it is non-empty, otherwise a fixed path in the global
        /// assembly cache when that file exists.
        /// </summary>
        private void SetReferencedAssemblies(CompilerParameters param)
        {
            // Mainから追加
            param.ReferencedAssemblies.AddRange(this.ReferenceAssemblyList.ToArray());

            // 元から含まれている分
            param.ReferencedAssemblies.Add(this.m_args.Host.Connector.System.PEPluginAssemblyPath);
            // An empty string from the host selects the fixed-path fallback below.
            if (this.m_args.Host.Connector.System.SlimDXAssemblyPath != "") {
                param.ReferencedAssemblies.Add(this.m_args.Host.Connector.System.SlimDXAssemblyPath);
            }
            else {
                // 決め打ちで記述
                string slimdpath = @"C:\Windows\Microsoft.NET\assembly\GAC_64\SlimDX\v4.0_4.0.13.43__b1b0c32fd1ffe4f9\SlimDX.dll";
                // The fallback is added only when the file exists and no reference with the same
                // file name is present, compared case-insensitively; for example a user entry
                // ending in slimdx.dll stops the fixed path from being added.
                if(File.Exists(slimdpath)) {
                    string slimdname = Path.GetFileName(slimdpath).ToLower();
                    bool isNew = true;
                    for(int i=0; i<param.ReferencedAssemblies.Count; i++) {
                        string path = param.ReferencedAssemblies[i];
                        string name = Path.GetFileName(path).ToLower();
                        if(name.Equals(slimdname)) {
                            isNew = false;
                            break;
                        }
                    }
                    if (isNew) {
                        param.ReferencedAssemblies.Add(slimdpath);
                    }
                }
            }
        }

        /// <summary>
        /// 編集中のスクリプトを実行します.
        /// </summary>
        private void btnExec_Click(object sender, EventArgs e)
        {
            // Errors are already reported inside ExecuteCode; this catch only stops anything else
            // from reaching the message loop.
            try {
                this.ExecuteCode();
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// 編集中のスクリプトを実行します.
        /// </summary>
        private void MenuItem_Run_Click(object sender, EventArgs e)
        {
            try {
                this.ExecuteCode();
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// ビルドチェックを行います.
        /// </summary>
        private void MenuItem_BuildTest_Click(object sender, EventArgs e)
        {
            try {
                // Passing false forces a full compile even when the source matches the last build.
                this.BuildCode(false);
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// 登録using項目のコードテキストを編集します.
        /// </summary>
        private void MenuItem_EditUsing_Click(object sender, EventArgs e)
        {
            try {
                // The dialog works on the current text, and the using text changes only when OK is
                // pressed, which also recounts its lines through the setter.
                using (TextShowForm form = new TextShowForm()) {
                    form.ViewText = this.UsingCode;
                    form.Text = "using項目編集";
                    if (form.ShowDialog() == DialogResult.OK) {
                        this.UsingCode = form.ViewText;
                    }
                }
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// 使用するアセンブリを追加します.
        /// </summary>
        private void MenuItem_AddAssembly_Click(object sender, EventArgs e)
        {
            try {
                using (ReferenceForm form = new ReferenceForm()) {
                    // The first use creates the helper and asks the dialog to enumerate the global
                    // assembly cache; later uses pass the same helper without enumerating again.
                    if (this.m_gacHelper == null) {
                        this.m_gacHelper = new GACEnumHelper();
                        form.EnumAssembly = true;
                    }
                    form.GACHelper = m_gacHelper;
                    // The dialog edits a copy, so cancelling leaves the current list untouched.
                    form.ReferenceAssemblyList = StringListClone(this.ReferenceAssemblyList);
                    if (form.ShowDialog() == DialogResult.OK) {
                        // The result is copied again so that this form keeps no list shared with
                        // the dialog.
                        this.ReferenceAssemblyList = StringListClone(form.ReferenceAssemblyList);
                    }
                }
            }
            catch (Exception) {
            }
        }

        private List<string> StringListClone(List<string> src)
        {
            // Makes a new list holding the same string references in the same order.
            List<string> dst = new List<string>();
            int dim = src.Count;
            for (int i = 0; i < dim; i++) {
                dst.Add(src[i]);
            }
            return dst;
        }
        
        private void tabCodes_SelectedIndexChanged(object sender, EventArgs e)
        {
            try {
                // Any tab change empties the build cache, so the next run compiles again even when
                // the text matches.
                this.m_compiledText = "";
                this.m_compiledLength = -1;
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// 新規状態(簡易形式)へ戻します.
        /// </summary>
        private void MenuItem_New_Click(object sender, EventArgs e)
        {
            try {
                // Nothing is reset unless the user answers Yes.
                if (MessageBox.Show("新規状態へ戻しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
                    return;
                }

                // Resets the using text, references, completion data and save path, then the code
                // texts; the header and footer windows keep their current text.
                this.InitialzeState();
                this.InitializeCode(false);
                // The menu check follows the template chosen, so simplified builds use the plain
                // header and footer.
                this.MenuItem_CPluginMode.Checked = false;
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// 新規状態(簡易形式 - Cプラグイン記述)へ戻します.
        /// </summary>
        private void MenuItem_New_CPlugin_Click(object sender, EventArgs e)
        {
            try {
                if (MessageBox.Show("新規状態(Cプラグイン記述)へ戻しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
                    return;
                }

                // Same reset as a new script, but with the CPlugin templates, and CPlugin mode is
                // checked for simplified builds.
                this.InitialzeState();
                this.InitializeCode(true);
                this.MenuItem_CPluginMode.Checked = true;
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// スクリプトを読み込みます.
        /// </summary>
        public bool LoadScript(string path)
        {
            bool complete = false;
            try {
                // Null data is not treated as a failure: the state is left as it was and true is
                // returned.
                CSScriptData data = CSScriptData.DeSerializeScriptData(path);
                // The caller records the path only after a successful load.
                this.m_scriptSavePath = "";
                if (data != null) {
                    // A full reset comes first so that anything not stored in the file takes its
                    // default.
                    this.InitialzeState();
                    this.InitializeCode(false);
                    this.ReferenceAssemblyList = new List<string>(data.ReferenceAssemblies);
                    this.UsingCode = data.UsingText;
                    this.txtFullCode.Text = data.FullCodeText;
                    this.txtCode.Text = data.CodeText;

                    // 簡易形式
                    this.MenuItem_AddHeader.Checked = data.EnableHeader;
                    this.MenuItem_AddFooter.Checked = data.EnableFooter;
                    this.m_showForm_Header.ViewText = data.CodeHeader;
                    this.m_showForm_Footer.ViewText = data.CodeFooter;

                    // CSScript Plugin
                    if (data.ScriptType == "CS2") {
                        this.MenuItem_CPluginMode.Checked = data.EnableCPluginMode;
                        this.m_showForm_Header_cp.ViewText = data.CodeHeader_CPugin;
                        this.m_showForm_Footer_cp.ViewText = data.CodeFooter_CPugin;
                    }
                    else {
                        this.MenuItem_CPluginMode.Checked = false;
                    }
                    // Only indexes 0 and 1 name a tab; any other stored value leaves the tab
                    // chosen by the reset.
                    if (0<=data.ActivePages && data.ActivePages<=1) {
                        this.tabCodes.SelectedIndex = data.ActivePages;
                    }
                }
                complete = true;
            }
            catch (Exception) {
            }
            return complete;
        }

        /// <summary>
        /// スクリプトを読み込みます.
        /// </summary>
        private void MenuItem_Open_Click(object sender, EventArgs e)
        {
            try {
                using (OpenFileDialog form = new OpenFileDialog()) {
                    form.Filter = CSScriptData.ExtFilter;
                    // Starts the dialog at the last loaded or saved script when there is one.
                    if (!string.IsNullOrEmpty(this.m_scriptSavePath)) {
                        form.FileName = this.m_scriptSavePath;
                    }
                    if (form.ShowDialog() == DialogResult.OK) {
                        // A failed load is turned into an exception so that it reaches the shared
                        // error message below.
                        if (!LoadScript(form.FileName)) {
                            throw new Exception();
                        }
                        this.m_scriptSavePath = form.FileName;
                    }
                }
            }
            catch (Exception) {
                MessageBox.Show("スクリプトの読み込みに失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// 指定したパスを指定して，スクリプトを保存します.
        /// </summary>
        public void SaveScript(string path, bool update)
        {
            // これまでの情報をオブジェクトとして組み上げて
            CSScriptData writeData = new CSScriptData {
                ReferenceAssemblies = this.ReferenceAssemblyList.ToArray(),
                UsingText = this.UsingCode,
                FullCodeText = this.txtFullCode.Text,
                CodeText = this.txtCode.Text,
                EnableHeader = this.MenuItem_AddHeader.Checked,
                EnableFooter = this.MenuItem_AddFooter.Checked,
                CodeHeader = this.m_showForm_Header.ViewText,
                CodeFooter = this.m_showForm_Footer.ViewText,
                EnableCPluginMode = this.MenuItem_CPluginMode.Checked,
                CodeHeader_CPugin = this.m_showForm_Header_cp.ViewText,
                CodeFooter_CPugin = this.m_showForm_Footer_cp.ViewText,
                ActivePages = this.tabCodes.SelectedIndex,
            };

            // 保存時のみ
            writeData.CompilerVersion = 4.0f;

            // With no path known, an overwrite save falls back to asking for a path.
            if (string.IsNullOrEmpty(path)) {
                update = false;
            }

            if (!update) {
                // Cancelling the dialog returns without writing anything or changing the stored
                // path.
                using (SaveFileDialog form = new SaveFileDialog()) {
                    form.Filter = CSScriptData.ExtFilter;
                    form.AddExtension = true;
                    if (!string.IsNullOrEmpty(path)) {
                        form.FileName = path;
                    }
                    if (form.ShowDialog() == DialogResult.OK) {
                        path = form.FileName;
                    }
                    else {
                        return;
                    }
                }
            }
            // Serialization errors propagate to the menu handlers, which show the save failure
            // message.
            CSScriptData.SerializeScriptData(path, writeData);
            // Later overwrite saves and the open dialog use this path.
            this.m_scriptSavePath = path;
        }

        /// <summary>
        /// スクリプトを保存します.
        /// </summary>
        private void MenuItem_SaveAs_Click(object sender, EventArgs e)
        {
            try {
                // Always asks for a path, starting from the current one.
                this.SaveScript(this.m_scriptSavePath, false);
            }
            catch (Exception) {
                MessageBox.Show("スクリプトの保存に失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// スクリプトを上書き保存します.
        /// </summary>
        private void MenuItem_Save_Click(object sender, EventArgs e)
        {
            try {
                // Writes directly when a path is known, otherwise asks first.
                this.SaveScript(this.m_scriptSavePath, true);
            }
            catch (Exception) {
                MessageBox.Show("スクリプトの保存に失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void Event_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted, shown as a copy.
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                e.Effect = DragDropEffects.Copy;
            }
            else {
                e.Effect = DragDropEffects.None;
            }
        }

        private void Event_DragDrop(object sender, DragEventArgs e)
        {
            try {
                // Only the first dropped file is considered.
                string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                string path = filenames[0];
                string ext = Path.GetExtension(path).ToLower();
                // The extension check ignores case; files with other extensions are ignored
                // without a message.
                if (ext == ".cx" || ext == ".xml" || ext == ".txt") {
                    if (LoadScript(path)) {
                        this.m_scriptSavePath = path;
                    }
                    else {
                        MessageBox.Show("スクリプトの読み込みに失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// プラグインDLLを実際に生成して，指定したパスへ出力します.
        /// </summary>
        private bool GeneratePlugin(string dllPath)
        {
            // Compiles twice: once in memory to find out whether the class is a CPlugin, then
            // again to write the DLL. It returns false when either compile reports errors.
            bool res = true;
            string fullcode = GetCurrentCodeText();

            CompilerParameters chcompParm = new CompilerParameters();
            chcompParm.GenerateExecutable = false;             // DLLとして生成
            chcompParm.GenerateInMemory = true;                // メモリ上に生成
            chcompParm.IncludeDebugInformation = false;        // デバッグ情報は出力しない

            // The same reference set as a normal build is used, so a DLL builds against what the
            // script was tested with.
            SetReferencedAssemblies(chcompParm);

            // コンパイル情報取得
            CompilerResults chcompResult = m_cscp.CompileAssemblyFromSource(chcompParm, new string[] { fullcode });
            if (chcompResult.Errors.HasErrors) {
                return false;
            }

            // CPluginだったらレジスタを追加する
            Assembly asm = chcompResult.CompiledAssembly;
            // The in-memory assembly is loaded only to inspect the type of its class instance.
            object ins = asm.CreateInstance(CommonNameSpace + "." + CodeClassName);
            if (ins != null) {
                MethodInfo miRun = ins.GetType().GetMethod(CodeRunProcName);
                if (miRun != null) {
                    // A CPlugin DLL also needs the Register class, which lists the full class name
                    // under the PXCPlugin namespace; it is added only to the source compiled for
                    // output.
                    if (ins is PXCPlugin.IPXCPlugin) {
                        fullcode = fullcode + Environment.NewLine + CpluginRegisterCode;
                    }
                }
            }

            // The same parameters are reused, now writing to the chosen file instead of memory.
            chcompParm.GenerateInMemory = false;
            chcompParm.OutputAssembly = dllPath;
            chcompResult = m_cscp.CompileAssemblyFromSource(chcompParm, new string[] { fullcode });
            if (chcompResult.Errors.HasErrors) {
                res = false;
            }

            return res;
        }

        /// <summary>
        /// プラグインDLLを生成を行います.
        /// </summary>
        private void MenuItem_GeneratePlugin_Click(object sender, EventArgs e)
        {
            try {
                // A forced build shows any errors in the output box before a file is chosen.
                CompilerResults results = this.BuildCode(false);
                if (results.Errors.HasErrors) {
                    MessageBox.Show("ビルドに失敗しました.出力を中止します.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else {
                    // 簡易形式なら警告を出す
                    if(this.tabCodes.SelectedIndex==1) {
                        string message = "注意!!" + Environment.NewLine +
                                         "現在の編集対象(簡易形式)によるプラグインDLLは" + Environment.NewLine +
                                         "プラグインメニューへの登録名が全て同じになります." + Environment.NewLine +
                                         "※簡易形式のコード内容は一般形式へ変換可能." + Environment.NewLine + Environment.NewLine +
                                         "プラグイン生成を続けますか？";
                        if (MessageBox.Show(message, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
                            return;
                        }
                    }

                    using (SaveFileDialog form = new SaveFileDialog()) {
                        // The first generation starts in the host's default plugin folder; later
                        // ones start from the last file written.
                        if (string.IsNullOrEmpty(this.m_dllGenaratePath)) {
                            form.InitialDirectory = this.m_args.Host.Connector.System.DefaultPluginFolderPath;
                        }
                        else {
                            form.FileName = this.m_dllGenaratePath;
                        }
                        form.Filter = "dllファイル (*.dll)|*.dll|すべてのファイル (*.*)|*.*";
                        form.AddExtension = true;
                        if (form.ShowDialog() == DialogResult.OK) {
                            // The path is kept only after a successful write; a failure is turned
                            // into an exception for the shared error message.
                            if (GeneratePlugin(form.FileName)) {
                                this.m_dllGenaratePath = form.FileName;
                                MessageBox.Show("プラグインDLLとして保存しました.再起動後に有効になります.", "結果", MessageBoxButtons.OK);
                            }
                            else {
                                throw new Exception("");
                            }
                        }
                    }
                }
            }
            catch (Exception) {
                MessageBox.Show("プラグインDLLの生成に失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// ヘッダコードの編集モードに入ります
        /// </summary>
        private void MenuItem_EditHeader_Click(object sender, EventArgs e)
        {
            try {
                // The header window cannot be closed by the user; it is hidden again when this
                // form is hidden.
                this.m_showForm_Header.Visible = true;
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// フッタコードの編集モードに入ります
        /// </summary>
        private void MenuItem_EditFooter_Click(object sender, EventArgs e)
        {
            try {
                // Same as the header window, for the plain footer.
                this.m_showForm_Footer.Visible = true;
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// ヘッダコードの編集モードに入ります
        /// </summary>
        private void MenuItem_EditHeader_CPlugin_Click(object sender, EventArgs e)
        {
            try {
                // Shows the header that CPlugin mode builds use.
                this.m_showForm_Header_cp.Visible = true;
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// フッタコードの編集モードに入ります
        /// </summary>
        private void MenuItem_EditFooter_CPlugin_Click(object sender, EventArgs e)
        {
            try {
                // Shows the footer that CPlugin mode builds use.
                this.m_showForm_Footer_cp.Visible = true;
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// CSScriptの簡易形式を一般形式へコードを変換します.
        /// </summary>
        private void MenuItem_FeedbackCode_Click(object sender, EventArgs e)
        {
            try {
                string msg = "一般形式のコードは全て上書きされます.よろしいですか？";
                if (MessageBox.Show(msg, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
                    return;
                }
                
                // The generated text already applies the header, footer and CPlugin decisions,
                // including comment markers, and is wrapped in the matching template.
                this.txtFullCode.Text = this.GetMonoClassCode();
                this.txtFullCode.SelectionStart = this.txtFullCode.Text.Length;
                // Switching to the full-form tab also empties the build cache through the tab
                // change handler.
                this.tabCodes.SelectedIndex = 0;
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Indents with one tab every line touched by the selection, from the line of its start to
        /// the line of its end, then reselects those lines from the first character of the first
        /// line.
        /// </summary>
        private void TabRight(TextBox text)
        {
            int stIdx = text.SelectionStart;
            int slength = text.SelectionLength;
            int endIdx = stIdx + slength;
            int stLnIdx = GetRowIndex(text, stIdx) - 1;
            // A selection that ends exactly at the start of a line also counts that line.
            int endLnIdx = GetRowIndex(text, endIdx) - 1;
            string[] lines = text.Lines;
            for (int i = stLnIdx; i <= endLnIdx; i++) {
                lines[i] = "\t" + lines[i];
            }
            // Writing Lines back replaces the whole text, so the selection is rebuilt afterwards
            // from line indexes.
            text.Lines = lines;
            text.SelectionStart = text.GetFirstCharIndexFromLine(stLnIdx);
            int nextLnIdx = text.GetFirstCharIndexFromLine(endLnIdx+1);
            // GetFirstCharIndexFromLine returns -1 past the last line; in that case the selection
            // runs to the end of the text, otherwise it stops one character before the next line's
            // start.
            text.SelectionLength = (nextLnIdx>=0 ? nextLnIdx - 1 - text.SelectionStart : text.TextLength - text.SelectionStart);
            text.ScrollToCaret();
        }

        /// <summary>
        /// Same line range and reselection as TabRight, but removes indentation instead of adding
        /// it.
        /// </summary>
        private void TabLeft(TextBox text)
        {
            int stIdx = text.SelectionStart;
            int slength = text.SelectionLength;
            int endIdx = stIdx + slength;
            int stLnIdx = GetRowIndex(text, stIdx) - 1;
            int endLnIdx = GetRowIndex(text, endIdx) - 1;
            string[] lines = text.Lines;
            for (int i = stLnIdx; i <= endLnIdx; i++) {
                string seg = lines[i];
                // Empty lines are left as they are.
                if (seg.Length>0) {
                    if (seg[0] == '\t') {
                        seg = seg.Remove(0, 1);
                    }
                    else if (seg[0] == ' ') {
                        // Up to four leading spaces are removed, stopping early at the first
                        // non-space; for example six spaces before x leave two.
                        for (int n = 0; n < 4; n++) {
                            seg = seg.Remove(0, 1);
                            if (seg.Length <= 0 || seg[0] != ' ')
                                break;
                        }
                    }
                    lines[i] = seg;
                }
            }
            text.Lines = lines;
            text.SelectionStart = text.GetFirstCharIndexFromLine(stLnIdx);
            int nextLnIdx = text.GetFirstCharIndexFromLine(endLnIdx + 1);
            text.SelectionLength = (nextLnIdx >= 0 ? nextLnIdx - 1 - text.SelectionStart : text.TextLength - text.SelectionStart);
            text.ScrollToCaret();
        }
        
        /// <summary>
        /// 選択行を右へタブ移動します.
        /// </summary>
        private void MenuItem_TabRight_Click(object sender, EventArgs e)
        {
            try {
                // A null box, when neither tab is selected, throws and is swallowed by the catch.
                TextBox text = this.ActiveCodeText;
                this.TabRight(text);
            } catch (Exception) {
            }
        }

        /// <summary>
        /// 選択行を左へタブ詰めします.
        /// </summary>
        private void MenuItem_TabLeft_Click(object sender, EventArgs e)
        {
            try {
                // Same null handling as the right-indent handler.
                TextBox text = this.ActiveCodeText;
                this.TabLeft(text);
            }
            catch (Exception) {
            }
        }

        private void SetRowColumn(TextBox text)
        {
            // Both indexes come from the caret, passed as -1 to the edit control messages.
            int row = GetRowIndex(text, -1);
            int column = GetColumnIndex(text, -1);

            // エディット位置の行調整
            int added = 0;
            // In the simplified form the shown row is shifted to where the line falls in the
            // generated source: the header lines when the header menu is checked, plus a fixed 20
            // for the template lines.
            if (this.EditCode == EditCodeType.MonoClass) {
                if (this.MenuItem_AddHeader.Checked) {
                    added += this.m_showForm_Header.ViewTextLines;
                }
                added += 20;
            }
            row += this.m_usingLines + added;
            this.lblRowColumn.Text = row.ToString() + " 行 / " + column.ToString() + " 文字";
        }

        private void txtFullCode_MouseUp(object sender, MouseEventArgs e)
        {
            try {
                // Updates the row and column after each mouse release in the full-form box.
                this.SetRowColumn(txtFullCode);
            }
            catch (Exception) {
            }
        }

        private void txtFullCode_KeyUp(object sender, KeyEventArgs e)
        {
            try {
                // Updates after each key release, so caret moves made with the keyboard are shown
                // too.
                this.SetRowColumn(txtFullCode);
            }
            catch (Exception) {
            }
        }

        private void txtCode_MouseUp(object sender, MouseEventArgs e)
        {
            try {
                // Mouse release in the simplified box; the row includes the simplified-form shift.
                this.SetRowColumn(txtCode);
            }
            catch (Exception) {
            }
        }

        private void txtCode_KeyUp(object sender, KeyEventArgs e)
        {
            try {
                // Key release in the simplified box.
                this.SetRowColumn(txtCode);
            }
            catch (Exception) {
            }
        }

        private void MenuItem_PluginHelp_Click(object sender, EventArgs e)
        {
            try {
                // Each press toggles the help window between shown and hidden.
                if (this.m_helpView != null) {
                    this.m_helpView.Visible = !this.m_helpView.Visible;
                }
            }
            catch (Exception) {
            }
        }

        private void Event_ElementPasted(object sender, DllElementView.PasteEventArgs e)
        {
            try {
                // Paste replaces the current selection in the active tab, or inserts at the caret
                // when nothing is selected.
                this.ActiveCodeText.Paste(e.PasteText);
            }
            catch (Exception) {
            }
        }

        private void MenuItem_SampleCode_Click(object sender, EventArgs e)
        {
            try {
                // Toggles the sample window in the same way as the help window.
                if (this.m_sampleView != null) {
                    this.m_sampleView.Visible = !this.m_sampleView.Visible;
                }
            }
            catch (Exception) {
            }
        }

        private void CSScriptForm_VisibleChanged(object sender, EventArgs e)
        {
            try {
                // Hiding this form, including through a user close, also hides every owned helper
                // window; showing it again does not reopen them.
                if (!this.Visible) {
                    this.m_helpView.Visible = false;
                    this.m_sampleView.Visible = false;
                    this.m_showForm_Header.Visible = false;
                    this.m_showForm_Footer.Visible = false;
                    this.m_showForm_Header_cp.Visible = false;
                    this.m_showForm_Footer_cp.Visible = false;
                }
            }
            catch (Exception) {
            }
        }

        private void MenuItem_TextComplete_Click(object sender, EventArgs e)
        {
            try {
                TextBox text = this.ActiveCodeText;
                // Completion works on whichever code tab is active; with no tab selected the null
                // box throws and is swallowed.
                this.m_wordComplete.CompleteText(text);
            }
            catch (Exception) {
            }
        }
    }
}
