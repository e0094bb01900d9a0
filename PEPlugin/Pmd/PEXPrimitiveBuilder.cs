using System;
using SlimDX.Direct3D9;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD 用のプリミティブビルダー。メッシュは PMX 用と同じデバイスで作る。
    /// </summary>
    internal class PEXPrimitiveBuilder
    {
        /// <summary>
        /// メッシュを作る Direct3D デバイス。ビューの初期化後にホストが設定する。
        /// </summary>
        public static Device SDXDevice
        {
            get { return PEPlugin.Pmx.PXPrimitiveBuilder.SDXDevice; }
            set { PEPlugin.Pmx.PXPrimitiveBuilder.SDXDevice = value; }
        }
    }
}
