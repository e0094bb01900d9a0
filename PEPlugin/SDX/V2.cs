using System;

using SlimDX;

using PEPlugin.Pmd;

namespace PEPlugin.SDX
{
    /// <summary>
    /// 二次元ベクトルを表します。2つの浮動小数点型変数で構成されます。
    /// </summary>
    public sealed class V2 : PEPlugin.Pmd.IPEVector2, ICloneable
    {
        private Vector2 m_v;

        /// <summary>
        /// 新しいインスタンスを初期化します。
        /// </summary>
        public V2()
        {

        }

        /// <summary>
        /// 指定したベクトルの要素から、新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="x">x 座標</param>
        /// <param name="y">y 座標</param>
        public V2(float x, float y)
        {
            m_v.X = x;
            m_v.Y = y;
        }

        /// <summary>
        /// 指定したベクトルのコピーとして、新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="v"></param>
        public V2(V2 v)
        {
            // Copies the components, so the new instance does not share state with v.
            m_v.X = v.X;
            m_v.Y = v.Y;
        }

        /// <summary>
        /// 指定したベクトルのコピーとして、新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="v"></param>
        public V2(PEPlugin.Pmd.IPEVector2 v)
        {
            m_v.X = v.X;
            m_v.Y = v.Y;
        }

        /// <summary>
        /// 指定した型のベクトルから、新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="v"></param>
        public V2(SlimDX.Vector2 v)
        {
            // Vector2 is a struct, so this stores a copy.
            m_v = v;
        }

        /// <summary>
        /// このインスタンスと同じ値をもつ SlimDX.Vector2 を返します。
        /// </summary>
        /// <returns></returns>
        public SlimDX.Vector2 ToVector2()
        {
            return m_v;
        }

        /// <summary>
        /// V2 型のベクトルを同じ値をもつ SlimDX.Vector2 オブジェクトに変換する暗黙の変換演算子を定義します。
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static implicit operator SlimDX.Vector2(V2 v)
        {
            // Returns a copy; changes to the result do not affect this instance.
            return v.ToVector2();
        }

        /// <summary>
        /// SlimDX.Vector2 型のベクトルを同じ値をもつ V2 オブジェクトに変換する暗黙の変換演算子を定義します。
        /// </summary>
        /// <param name="vec"></param>
        /// <returns></returns>
        public static implicit operator V2(SlimDX.Vector2 vec)
        {
            return new V2(vec);
        }

        /// <summary>
        /// 2 つの SlimDX.Vector2 オブジェクトを加算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static V2 operator +(V2 v1, V2 v2)
        {
            return new V2(v1.m_v + v2.m_v);
        }

        /// <summary>
        /// 2 つの SlimDX.Vector2 オブジェクトを減算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static V2 operator -(V2 v1, V2 v2)
        {
            return new V2(v1.m_v - v2.m_v);
        }

        /// <summary>
        /// SlimDX.Vector2 オブジェクトの各成分に乗数の値を乗算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="f"></param>
        /// <param name="v"></param>
        /// <returns></returns>
        public static V2 operator *(float f, V2 v)
        {
            return new V2(f * v.m_v);
        }
        
        /// <summary>
        /// SlimDX.Vector2 オブジェクトの各成分に乗数の値を乗算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="v"></param>
        /// <param name="f"></param>
        /// <returns></returns>
        public static V2 operator *(V2 v, float f)
        {
            return new V2(v.m_v * f);
        }

        /// <summary>
        /// 2 つの SlimDX.Vector2 オブジェクトでそれぞれの成分の値を乗算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static V2 operator *(V2 v1, V2 v2)
        {
            // Component-wise product, not a dot product.
            return new V2(v1.X * v2.X, v1.Y * v2.Y);
        }

        /// <summary>
        /// SlimDX.Vector2 オブジェクトの各成分に乗数の逆数の値を乗算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="v"></param>
        /// <param name="f"></param>
        /// <returns></returns>
        public static V2 operator /(V2 v, float f)
        {
            // A zero divisor gives Infinity or NaN components under float rules.
            return new V2(v.m_v / f);
        }

        /// <summary>
        /// SlimDX.Vector2 オブジェクトの各成分に -1 を乗算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="v1"></param>
        /// <returns></returns>
        public static V2 operator -(V2 v1)
        {
            return new V2(-v1.m_v);
        }

        /// <summary>
        /// 元のベクトルと同じ向きのベクトルで、長さが 1 のベクトルを単位化ベクトルと言います。
        /// このベクトルを単位化ベクトルにします。
        /// </summary>
        public void Normalize()
        {
            // Changes this instance in place.
            m_v.Normalize();
        }

        /// <summary>
        /// SlimDX.Vector2 オブジェクトの長さを計算して返します。
        /// </summary>
        /// <returns></returns>
        public float Length()
        {
            return m_v.Length();
        }

        /// <summary>
        /// SlimDX.Vector2 オブジェクトの長さの 2 乗値を返します。
        /// </summary>
        /// <returns></returns>
        public float LengthSq()
        {
            return m_v.LengthSquared();
        }

        /// <summary>
        /// 2 つの SlimDX.Vector2 オブジェクトの各成分を比較し、それぞれの最大の成分を返します。
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static V2 Max(V2 v1, V2 v2)
        {
            return new V2(Math.Max(v1.X, v2.X), Math.Max(v1.Y, v2.Y));
        }

        /// <summary>
        /// 2 つの SlimDX.Vector2 オブジェクトの各成分を比較し、それぞれの最小の成分を返します。
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static V2 Min(V2 v1, V2 v2)
        {
            return new V2(Math.Min(v1.X, v2.X), Math.Min(v1.Y, v2.Y));
        }

        public float X
        {
            get
            {
                return m_v.X;
            }
            set
            {
                m_v.X = value;
            }
        }

        public float Y
        {
            get
            {
                return m_v.Y;
            }
            set
            {
                m_v.Y = value;
            }
        }

        /// <summary>
        /// The same storage as X, named for texture coordinates.
        /// </summary>
        public float U
        {
            get
            {
                return m_v.X;
            }
            set
            {
                m_v.X = value;
            }
        }

        /// <summary>
        /// The same storage as Y.
        /// </summary>
        public float V
        {
            get
            {
                return m_v.Y;
            }
            set
            {
                m_v.Y = value;
            }
        }

        /// <summary>
        /// Both Clone methods return an independent copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return new V2(this);
        }

        public V2 Clone()
        {
            return new V2(this);
        }
    }
}
