namespace PESystemPlugin.CSScript {
    using System;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// スクリプト保存データクラス
    /// </summary>
    [Serializable]
    public class CSScriptData {
        /// <summary>
        /// 格納名空間はGACEnumHelperより取得してください.
        /// ライブラリです.
        /// </summary>
        public string[] ReferenceAssemblies;
        /// <summary>
        /// マージされたソースコードデータです.
        /// </summary>
        public string FullCodeText;

        /// <summary>
        /// スクリプト本体データです.
        /// </summary>
        public string CodeText;

        /// <summary>
        /// ヘッダ部分(スクリプトより前に入るコード)
        /// </summary>
        public string CodeHeader;

        /// <summary>
        /// フッタ部分(スクリプトより後に入るコード)
        /// </summary>
        public string CodeFooter;

        /// <summary>
        /// CPluginモード時のCPlugin.Header.Text
        /// </summary>
        public string CodeHeader_CPugin;

        /// <summary>
        /// CPluginモード時のCPlugin.Footer.Text
        /// </summary>
        public string CodeFooter_CPugin;

        /// <summary>
        /// どのページがアクティブになっているか
        /// </summary>
        public int ActivePages;

        /// <summary>
        /// スクリプトタイプ
        /// </summary>
        public string ScriptType = "CS2";

        /// <summary>
        /// バーション情報.
        /// 0.0.1.1より追加(2010/10/02-00:39)
        /// </summary>
        public float CompilerVersion = 4.0f;

        /// <summary>
        /// 名前空間 XXXX を
        /// <para>(ヘッダ)using XXXX;(フッタ)</para>
        /// に変換する
        /// </summary>
        public string UsingText = "";

        /// <summary>
        /// Header部分をコードに組み込むか否か
        /// </summary>
        public bool EnableHeader = true;

        /// <summary>
        /// Footer部分をコードに組み込むか否か
        /// </summary>
        public bool EnableFooter = true;

        /// <summary>
        /// CPlugin部分をコードに組み込むか否か
        /// </summary>
        public bool EnableCPluginMode = true;

        /// <summary>
        /// XmlScriptである.
        /// </summary>
        public static string ExtFilter = "csXml (*.cx)|*.cx|xmlファイル (*.xml)|*.xml|txtファイル (*.txt)|*.txt|すべてのファイル (*.*)|*.*";

        /// <summary>
        /// Writes the whole object with XmlSerializer; FileMode.Create truncates an existing file,
        /// so a failed serialize can leave a partial script file.
        /// </summary>
        internal static void SerializeScriptData(string path, CSScriptData data) {
            XmlSerializer s = new XmlSerializer(typeof(CSScriptData));
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write)) {
                s.Serialize(fs, data);
                fs.Close();
            }
        }

        /// <summary>
        /// Returns null when the file does not exist, so callers must handle null before using the
        /// result.
        /// </summary>
        internal static CSScriptData DeSerializeScriptData(string path) {
            if (!File.Exists(path)) return null;
            XmlSerializer s = new XmlSerializer(typeof(CSScriptData));
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading the
            // document.
            doc.XmlResolver = null;
            // Keeps line breaks and indentation inside the code text fields as they were saved.
            doc.PreserveWhitespace = true;//改行などを許可する

            doc.Load(path);
            // Deserializes from the loaded DOM rather than the file, so the settings above apply
            // to what the serializer reads.
            XmlNodeReader reader = new XmlNodeReader(doc.DocumentElement);

            return (CSScriptData)s.Deserialize(reader);
        }
    }
}
