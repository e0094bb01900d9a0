using System;
using System.IO;
using System.Reflection;

namespace SDXLib
{
    /// <summary>
    /// 描画に使うデータファイル（エフェクト、補助表示のモデル）を読む。
    /// 実行ファイルに埋め込んだリソース「SDXLib.Resources.ファイル名」を探し、無ければ実行ファイルの隣の
    /// Resources フォルダのファイルを読む。どちらも無ければ null。
    /// </summary>
    internal static class ResourceData
    {
        public const string ResourcePrefix = "SDXLib.Resources.";

        public static byte[] Load(string fileName)
        {
            Assembly asm = typeof(ResourceData).Assembly;
            // The embedded resource is tried first, so a file in the Resources folder is read only
            // when no resource of that name was built in. GetManifestResourceStream gives null for
            // an unknown name, and it matches the name case-sensitively.
            using (Stream s = asm.GetManifestResourceStream(ResourcePrefix + fileName))
            {
                if (s != null)
                {
                    var ms = new MemoryStream();
                    s.CopyTo(ms);
                    return ms.ToArray();
                }
            }
            // BaseDirectory is the application's base folder, not the current directory, so the
            // lookup does not depend on where the program was started.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", fileName);
            if (File.Exists(path))
                return File.ReadAllBytes(path);
            // When neither source has the file, callers receive null and must handle it.
            return null;
        }
    }
}

namespace PmxEditorLib.Properties
{
    /// <summary>
    /// 描画用のエフェクト（SDXLib/Resources）
    /// </summary>
    internal partial class Resources
    {
        /// <summary>
        /// Each access loads the bytes again; nothing is cached.
        /// </summary>
        internal static byte[] texCopy { get { return SDXLib.ResourceData.Load("texCopy.fx"); } }
        internal static byte[] texCopy2 { get { return SDXLib.ResourceData.Load("texCopy2.fx"); } }
        internal static byte[] VertexEf { get { return SDXLib.ResourceData.Load("VertexEf.fx"); } }
        internal static byte[] PmxEffect { get { return SDXLib.ResourceData.Load("PmxEffect.fx"); } }
        /// <summary>
        /// PmxEffect.fx を EArc 形式に詰めたもの（PmxEffect.fxd）
        /// </summary>
        internal static byte[] fxd { get { return SDXLib.ResourceData.Load("PmxEffect.fxd"); } }
    }
}

namespace PmxEditor.Properties
{
    /// <summary>
    /// 補助表示（剛体・アンカー・操作ハンドル）の形状モデル（SDXLib/Resources）
    /// </summary>
    internal partial class Resources
    {
        internal static byte[] box1 { get { return SDXLib.ResourceData.Load("box1.pmx"); } }
        internal static byte[] sphere1 { get { return SDXLib.ResourceData.Load("sphere1.pmx"); } }
        internal static byte[] cylinder1 { get { return SDXLib.ResourceData.Load("cylinder1.pmx"); } }
        internal static byte[] capsule1 { get { return SDXLib.ResourceData.Load("capsule1.pmx"); } }
        internal static byte[] opMovX { get { return SDXLib.ResourceData.Load("opMovX.pmx"); } }
        internal static byte[] opRotX { get { return SDXLib.ResourceData.Load("opRotX.pmx"); } }
        internal static byte[] opBox { get { return SDXLib.ResourceData.Load("opBox.pmx"); } }
        internal static byte[] opCry { get { return SDXLib.ResourceData.Load("opCry.pmx"); } }
        internal static byte[] opSph { get { return SDXLib.ResourceData.Load("opSph.pmx"); } }
    }
}
