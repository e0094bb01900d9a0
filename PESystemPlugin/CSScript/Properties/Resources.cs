namespace CSScript.Properties {
    using System;

    /// <summary>
    /// スクリプトフォームの内部テキスト(既定コード,using項目,参照アセンブリ,要素の格納変数表)
    /// </summary>
    internal static class Resources {

        /// <summary>
        /// 行を改行(Environment.NewLine)で連結します. 呼び出し側は Environment.NewLine で分割します.
        /// </summary>
        private static string Lines(params string[] lines) {
            // Empty trailing items add trailing line breaks. Lines("a", "", "") gives "a" followed
            // by two newlines, so the caller's split yields three lines.
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// 既定のusing項目
        /// </summary>
        internal static string UsingCode {
            get {
                return Lines(
                    "using System;",
                    "using System.Collections.Generic;",
                    "using System.IO;",
                    "using System.Linq;",
                    "using System.Text;",
                    "using System.Drawing;",
                    "using System.Windows.Forms;",
                    "using PEPlugin;",
                    "using PEPlugin.Form;",
                    "using PEPlugin.Pmd;",
                    "using PEPlugin.Pmx;",
                    "using PEPlugin.SDX;",
                    "using PEPlugin.View;",
                    "using PEPlugin.Vmd;",
                    "using PEPlugin.Vme;",
                    "using PXCPlugin;");
            }
        }

        /// <summary>
        /// 既定の参照アセンブリ(1行1件)
        /// </summary>
        internal static string ReferenceAssembly {
            get {
                // Bare file names, one per line, not full paths.
                return Lines(
                    "System.dll",
                    "System.Core.dll",
                    "System.Data.dll",
                    "System.Drawing.dll",
                    "System.Windows.Forms.dll",
                    "System.Xml.dll");
            }
        }

        /// <summary>
        /// 簡易形式の既定コード
        /// </summary>
        internal static string CodeText_MonoClass {
            get {
                return Lines(
                    "// Run()関数内の処理を記述",
                    "// 外部クラスの定義はできません(一般形式を使用してください).",
                    "// プラグインの実行時引数は IPERunArgs args を参照.",
                    "// ヘッダコードで宣言される変数(pmx, bone など)は「編集」メニューのヘッダコードから確認できます.",
                    "// モデルへの反映はフッタコード(PMX更新)の追加で行われます.",
                    "",
                    "");
            }
        }

        /// <summary>
        /// 簡易形式のヘッダコード(スクリプトより前に入る)
        /// </summary>
        internal static string CodeText_Header {
            get {
                // The variables here rely on args being the Run() parameter of type IPERunArgs.
                // Renaming one needs the same change in ElementArgsTable.
                return Lines(
                    "// 共通オブジェクト",
                    "IPEPluginHost host = args.Host;",
                    "IPEBuilder builder = host.Builder;",
                    "IPXPmxBuilder bdx = host.Builder.Pmx;          // PMXビルダ",
                    "IPEConnector connect = host.Connector;",
                    "IPEViewConnector view = host.Connector.View;",
                    "IPEFormConnector form = host.Connector.Form;",
                    "",
                    "// PMX関連",
                    "IPXPmx pmx = connect.Pmx.GetCurrentState();     // PMX取得",
                    "IPXHeader header = pmx.Header;                  // header   :ヘッダ",
                    "IPXModelInfo info = pmx.ModelInfo;              // info     :モデル情報",
                    "IList<IPXVertex> vertex = pmx.Vertex;           // vertex   :頂点   | リスト",
                    "IList<IPXMaterial> material = pmx.Material;     // material :材質   | リスト",
                    "IList<IPXBone> bone = pmx.Bone;                 // bone     :ボーン | リスト",
                    "IList<IPXMorph> morph = pmx.Morph;              // morph    :モーフ | リスト",
                    "IList<IPXNode> node = pmx.Node;                 // node     :表示枠 | リスト",
                    "IList<IPXBody> body = pmx.Body;                 // body     :剛体   | リスト",
                    "IList<IPXJoint> joint = pmx.Joint;              // joint    :Joint  | リスト",
                    "");
            }
        }

        /// <summary>
        /// 簡易形式のフッタコード(スクリプトより後に入る)
        /// </summary>
        internal static string CodeText_Footer {
            get {
                // The model is written back first, so the list and view refreshes that follow show
                // the edited PMX.
                return Lines(
                    "",
                    "// PMX更新",
                    "connect.Pmx.Update(pmx);",
                    "",
                    "// Form更新",
                    "form.UpdateList(UpdateObject.All);",
                    "",
                    "// PMDView更新",
                    "view.PMDView.UpdateModel();",
                    "view.PMDView.UpdateView();");
            }
        }

        /// <summary>
        /// 簡易形式(Cプラグイン)の既定コード
        /// </summary>
        internal static string CodeText_MonoClass_cp {
            get {
                return Lines(
                    "// Run()関数内の処理を記述(Cプラグイン記述)",
                    "// 外部クラスの定義はできません(一般形式を使用してください).",
                    "// プラグインの実行時引数は IPXCPluginRunArgs args を参照.",
                    "// ヘッダコードで宣言される変数(pmx, bone など)は「編集」メニューのヘッダコードから確認できます.",
                    "// モデルへの反映はフッタコード(PMX更新)の追加で行われます.",
                    "",
                    "");
            }
        }

        /// <summary>
        /// 簡易形式(Cプラグイン)のヘッダコード
        /// </summary>
        internal static string CodeText_Header_cp {
            get {
                // The Cプラグイン form gets builders and the current PMX through PXCBridge and
                // args.Connector instead of a host. Variable names are kept the same as the plain
                // header where the roles match.
                return Lines(
                    "// 共通オブジェクト",
                    "IPXCPluginConnector connect = args.Connector;",
                    "IPXPmxBuilder bdx = PXCBridge.Builder;                    // PMXビルダ",
                    "IPXCPrimitiveBuilder bdp = PXCBridge.PrimitiveBuilder;    // プリミティブビルダ",
                    "",
                    "// PMX関連",
                    "IPXPmx pmx = PXCBridge.GetCurrentPmx(connect);  // PMX取得",
                    "IPXHeader header = pmx.Header;                  // header   :ヘッダ",
                    "IPXModelInfo info = pmx.ModelInfo;              // info     :モデル情報",
                    "IList<IPXVertex> vertex = pmx.Vertex;           // vertex   :頂点   | リスト",
                    "IList<IPXMaterial> material = pmx.Material;     // material :材質   | リスト",
                    "IList<IPXBone> bone = pmx.Bone;                 // bone     :ボーン | リスト",
                    "IList<IPXMorph> morph = pmx.Morph;              // morph    :モーフ | リスト",
                    "IList<IPXNode> node = pmx.Node;                 // node     :表示枠 | リスト",
                    "IList<IPXBody> body = pmx.Body;                 // body     :剛体   | リスト",
                    "IList<IPXJoint> joint = pmx.Joint;              // joint    :Joint  | リスト",
                    "");
            }
        }

        /// <summary>
        /// 簡易形式(Cプラグイン)のフッタコード
        /// </summary>
        internal static string CodeText_Footer_cp {
            get {
                // The only step for the Cプラグイン form is the PMX write-back through PXCBridge. There
                // is no form or view refresh here.
                return Lines(
                    "",
                    "// PMX更新",
                    "PXCBridge.UpdatePmx(connect, pmx);");
            }
        }

        /// <summary>
        /// 型のフルネームと,ヘッダコードでその型を格納している変数名の表("name,args" 1行1件)
        /// </summary>
        internal static string ElementArgsTable {
            // Each line is the type's full name, one comma, then a variable name, with no spaces.
            // Every name must match a variable declared in CodeText_Header or CodeText_Header_cp,
            // or the pasted "variable.Member" will not compile. Both run-args types map to args
            // and both connector types map to connect, because each header form declares them
            // under those names.
            get {
                return Lines(
                    "PEPlugin.IPERunArgs,args",
                    "PEPlugin.IPEPluginHost,host",
                    "PEPlugin.IPEBuilder,builder",
                    "PEPlugin.IPXPmxBuilder,bdx",
                    "PEPlugin.IPEConnector,connect",
                    "PEPlugin.View.IPEViewConnector,view",
                    "PEPlugin.Form.IPEFormConnector,form",
                    "PEPlugin.Pmx.IPXPmx,pmx",
                    "PEPlugin.Pmx.IPXHeader,header",
                    "PEPlugin.Pmx.IPXModelInfo,info",
                    "PXCPlugin.IPXCPluginRunArgs,args",
                    "PXCPlugin.IPXCPluginConnector,connect",
                    "PXCPlugin.IPXCPrimitiveBuilder,bdp");
            }
        }
    }
}
