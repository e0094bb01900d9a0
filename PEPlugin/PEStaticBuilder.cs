/*
 * Holds builder instances in static auto-properties shared by all code in the process. Each stays
 * null until something assigns it, and SC reads ShortBuilder rather than storing a value of its
 * own.
 */
using SlimDX;

namespace PEPlugin
{
    /// <summary>
    /// モデラービルダーへのグローバルアクセスを提供します。
    /// </summary>
    public static class PEStaticBuilder
    {
        /// <summary>
        /// モデリングアシスト機能が定義しているデータ型に関わらず動作する版のモデラービルダーへのアクセスを提供します。
        /// </summary>
        public static IPEBuilder Builder
        {
            get;
            set;
        }

        /// <summary>
        /// モデリングアシスト機能が定義しているデータ型に関わらず動作する版のショートビルダーへのアクセスを提供します。
        /// </summary>
        public static IPEShortBuilder ShortBuilder
        {
            get;
            set;
        }

        /// <summary>
        /// モデリングアシスト機能が定義しているデータ型に関わらず動作する版のショートビルダーへのアクセスを提供します。
        /// </summary>
        public static IPEShortBuilder SC
        {
            get
            {
                // SC has no field of its own, so assigning ShortBuilder later also changes what SC
                // returns.
                return ShortBuilder;
            }
        }

        /// <summary>
        /// モデリングアシスト機能が定義しているデータ型に関わらず動作する版のPMXビルダーへのアクセスを提供します。
        /// </summary>
        public static IPXPmxBuilder Pmx
        {
            get;
            set;
        }
    }
}
