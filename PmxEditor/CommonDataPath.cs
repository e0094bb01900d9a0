using System;
using System.IO;

namespace PmxEditor
{
    /// <summary>
    /// 本体が使う設定・データファイルの場所.<br/>
    /// どれも実行ファイルと同じフォルダに置く(プラグインだけはその下のPluginフォルダ)
    /// </summary>
    static class CommonDataPath
    {
        /// <summary>
        /// 実行ファイルのフォルダ
        /// </summary>
        private static string StartupFolder
        {
            // BaseDirectory normally ends with a separator. It is trimmed so the folder is always
            // given without one.
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
        }

        /// <summary>
        /// 実行ファイルのフォルダからの相対パスを絶対パスにする
        /// </summary>
        private static string FromStartup(params string[] names)
        {
            // Paths are rebuilt on every access; nothing is cached.
            string path = StartupFolder;
            for (int i = 0; i < names.Length; i++)
            {
                // Path.Combine returns a rooted name as is, dropping the folder before it. Every
                // name passed here is relative.
                path = Path.Combine(path, names[i]);
            }
            return path;
        }

        /// <summary>
        /// プラグインフォルダ
        /// </summary>
        public static string PluginFolder { get { return FromStartup("Plugin"); } }

        /// <summary>
        /// プラグインに渡すSlimDXアセンブリ
        /// </summary>
        public static string SlimDXAssemblyPath { get { return FromStartup("SlimDX.dll"); } }

        /// <summary>
        /// IK角度制限
        /// </summary>
        public static string IKLimitPath { get { return FromStartup("IKLimit.txt"); } }

        /// <summary>
        /// ガイド作成用プリセット
        /// </summary>
        public static string GuidePresetPath { get { return FromStartup("GuidePreset.xml"); } }

        /// <summary>
        /// 名前の英語変換テーブル
        /// </summary>
        public static string EnTableFilePath { get { return FromStartup("NameTable_En.txt"); } }

        /// <summary>
        /// Toonテクスチャフォルダの指定ファイル
        /// </summary>
        public static string ToonPath { get { return FromStartup("ToonPath.txt"); } }

        /// <summary>
        /// テクスチャ編集アプリの指定ファイル
        /// </summary>
        public static string TexEditPath { get { return FromStartup("TexEditApp.txt"); } }

        /// <summary>
        /// Joint各パラメータの説明
        /// </summary>
        public static string JointExplainPath { get { return FromStartup("JointExplain.txt"); } }

        /// <summary>
        /// SoftBodyのテンプレート(プリセット)
        /// </summary>
        public static string TemplatePath_SoftBody { get { return FromStartup("SoftBodyTemplate.txt"); } }

        /// <summary>
        /// Vmdリスト
        /// </summary>
        public static string VmdListPath { get { return FromStartup("VmdList.txt"); } }

        /// <summary>
        /// 表示設定の保存フォルダ
        /// </summary>
        public static string ViewSettingFolder { get { return StartupFolder; } }

        /// <summary>
        /// ポーズスライダーのファイルのフォルダ
        /// </summary>
        public static string PoseSliderFolder { get { return StartupFolder; } }

        #region リスト項目色

        /// <summary>
        /// Each list kind has its own color file in the startup folder. Whether the file exists is
        /// not checked here.
        /// </summary>
        public static string ListItemColorPath_Bone { get { return FromStartup("ListColor_Bone.txt"); } }
        public static string ListItemColorPath_MorphPanel { get { return FromStartup("ListColor_MorphPanel.txt"); } }
        public static string ListItemColorPath_MorphKind { get { return FromStartup("ListColor_MorphKind.txt"); } }
        public static string ListItemColorPath_BodyMode { get { return FromStartup("ListColor_BodyMode.txt"); } }
        public static string ListItemColorPath_BodyGroup { get { return FromStartup("ListColor_BodyGroup.txt"); } }
        public static string ListItemColorPath_JointKind { get { return FromStartup("ListColor_JointKind.txt"); } }
        public static string ItemColorPath_Anchor { get { return FromStartup("ListColor_Anchor.txt"); } }

        #endregion
    }
}
