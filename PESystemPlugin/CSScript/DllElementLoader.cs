namespace PESystemPlugin.CSScript {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Xml;

    /// <summary>
    /// プラグインDLLの公開要素(型とメンバ)と,あればXMLドキュメントの説明を読み込みます.
    /// </summary>
    internal class DllElementLoader {

        /// <summary>
        /// 要素の説明
        /// </summary>
        public class ElementExplain {
            /// <summary>XMLドキュメントIDの種別文字(T:型 M:メソッド P:プロパティ F:フィールド E:イベント)</summary>
            public char Kind;
            /// <summary>要素の属する型(型自身の時はその型)</summary>
            public Type DeclaringType;
            /// <summary>要素名(型名,メンバ名. コンストラクタは #ctor)</summary>
            public string Name;
            /// <summary>宣言の表示</summary>
            public string Signature;
            /// <summary>静的メンバ(または型)か</summary>
            public bool IsStatic;
            /// <summary>説明文(XMLドキュメントの summary,無ければ空)</summary>
            public string Summary = "";

            public override string ToString() {
                return this.Signature;
            }
        }

        /// <summary>対象とする名前空間</summary>
        private static readonly string[] TargetNameSpaces = new string[] { "PEPlugin", "PXCPlugin" };

        /// <summary>読み込んだ全要素(型の後にそのメンバが続く)</summary>
        public ElementExplain[] Explains = new ElementExplain[0];

        /// <summary>
        /// 指定アセンブリから要素を読み込みます.
        /// </summary>
        /// <param name="assemblyPath">アセンブリのパス</param>
        public void Load(string assemblyPath) {
            // Errors loading the assembly itself are not caught here and reach the caller.
            // Explains is assigned only at the end, so after such an error it keeps its previous
            // contents.
            Assembly asm = Assembly.LoadFrom(assemblyPath);
            // For example, "C:\x\PEPlugin.dll" reads "C:\x\PEPlugin.xml". If that file is missing,
            // the table is empty and every summary stays "".
            Dictionary<string, string> docs = LoadDocument(Path.ChangeExtension(assemblyPath, ".xml"));

            Type[] all;
            try {
                all = asm.GetTypes();
            }
            catch (ReflectionTypeLoadException ex) {
                // 読み込めなかった型は null で返るので,読めた分だけを使う
                all = ex.Types;
            }

            List<Type> types = new List<Type>();
            foreach (Type t in all) {
                // IsPublic is false for nested types, so only top-level public types are listed.
                // Null entries come from the ReflectionTypeLoadException case.
                if (t == null || !t.IsPublic || !IsTargetNameSpace(t.Namespace)) continue;
                types.Add(t);
            }
            // Ordinal order, so "PEPlugin.Zed" sorts before "PEPlugin.abc".
            types.Sort((a, b) => { return string.Compare(a.FullName, b.FullName, StringComparison.Ordinal); });

            List<ElementExplain> list = new List<ElementExplain>();
            // DeclaredOnly leaves out inherited members, including those of base interfaces.
            // Nested types are dropped by the default case below.
            BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            foreach (Type t in types) {
                // Interface and enum are tested before IsValueType because enums are value types
                // too. Delegates fall through to "class".
                list.Add(CreateExplain('T', t, t.Name, (t.IsInterface ? "interface " : t.IsEnum ? "enum " : t.IsValueType ? "struct " : "class ") + t.FullName, "T:" + t.FullName, docs));
                MemberInfo[] members;
                try {
                    members = t.GetMembers(flags);
                }
                catch (Exception) {
                    // The type entry is already added and stays, but without members.
                    continue;
                }
                foreach (MemberInfo m in members) {
                    char kind;
                    string name = m.Name;
                    switch (m.MemberType) {
                        case MemberTypes.Constructor:
                            kind = 'M';
                            name = "#ctor";
                            break;
                        case MemberTypes.Method:
                            // プロパティ,イベントのアクセサは除く
                            if (((MethodInfo)m).IsSpecialName && !name.StartsWith("op_")) continue;
                            kind = 'M';
                            break;
                        case MemberTypes.Property:
                            kind = 'P';
                            break;
                        case MemberTypes.Field:
                            // enum の内部値は除く
                            if (((FieldInfo)m).IsSpecialName) continue;
                            kind = 'F';
                            break;
                        case MemberTypes.Event:
                            kind = 'E';
                            break;
                        default:
                            continue;
                    }
                    string signature;
                    try {
                        signature = m.ToString();
                    }
                    catch (Exception) {
                        // 宣言の型が読み込めないメンバは載せない
                        continue;
                    }
                    // The doc ID has no parameter list, to match the keys LoadDocument builds. All
                    // overloads of a name therefore share one summary.
                    ElementExplain e = CreateExplain(kind, t, name, signature, kind + ":" + t.FullName + "." + name, docs);
                    e.IsStatic = IsStaticMember(m);
                    list.Add(e);
                }
            }
            this.Explains = list.ToArray();
        }

        /// <summary>
        /// A property is judged by its getter, so a write-only property counts as an instance
        /// member. An event is judged by its add accessor.
        /// </summary>
        private static bool IsStaticMember(MemberInfo m) {
            switch (m.MemberType) {
                case MemberTypes.Method:
                    return ((MethodInfo)m).IsStatic;
                case MemberTypes.Field:
                    return ((FieldInfo)m).IsStatic;
                case MemberTypes.Property:
                    MethodInfo getter = ((PropertyInfo)m).GetGetMethod();
                    return getter != null && getter.IsStatic;
                case MemberTypes.Event:
                    MethodInfo adder = ((EventInfo)m).GetAddMethod();
                    return adder != null && adder.IsStatic;
            }
            return false;
        }

        private static bool IsTargetNameSpace(string ns) {
            if (string.IsNullOrEmpty(ns)) return false;
            foreach (string target in TargetNameSpaces) {
                // The dot keeps "PEPluginX" out while "PEPlugin.Pmx" passes. Types in the global
                // namespace have a null namespace and are rejected above.
                if (ns == target || ns.StartsWith(target + ".")) return true;
            }
            return false;
        }

        private static ElementExplain CreateExplain(char kind, Type type, string name, string signature, string docId, Dictionary<string, string> docs) {
            ElementExplain e = new ElementExplain();
            e.Kind = kind;
            e.DeclaringType = type;
            e.Name = name;
            e.Signature = signature;
            string summary;
            if (docs.TryGetValue(docId, out summary)) {
                e.Summary = summary;
            }
            return e;
        }

        /// <summary>
        /// XMLドキュメントを読み込み,引数部分を除いたIDと summary の表を返します(オーバーロードは最初のもの).
        /// </summary>
        private static Dictionary<string, string> LoadDocument(string path) {
            Dictionary<string, string> docs = new Dictionary<string, string>();
            if (!File.Exists(path)) return docs;
            try {
                XmlDocument doc = new XmlDocument();
                // With no resolver, the loader fetches no external DTD or entity named in the
                // file.
                doc.XmlResolver = null;
                doc.Load(path);
                foreach (XmlNode member in doc.SelectNodes("/doc/members/member")) {
                    XmlAttribute attr = member.Attributes["name"];
                    if (attr == null) continue;
                    string id = attr.Value;
                    // Cuts at whichever of '(' or '~' comes first. For example,
                    // "M:PEPlugin.Pmx.IPXPmx.Clear(System.Int32)" becomes
                    // "M:PEPlugin.Pmx.IPXPmx.Clear".
                    int cut = id.IndexOfAny(new char[] { '(', '~' });
                    if (cut >= 0) id = id.Substring(0, cut);
                    XmlNode summary = member.SelectSingleNode("summary");
                    // The first member with a summary wins. Members without a summary are skipped
                    // and do not block a later overload that has one.
                    if (summary == null || docs.ContainsKey(id)) continue;
                    docs.Add(id, summary.InnerText.Trim());
                }
            }
            catch (Exception) {
                // 読めないドキュメントは説明なしとして扱う
            }
            return docs;
        }
    }
}
