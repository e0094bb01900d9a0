using System;

using SlimDX;

using PEPlugin.Pmd;

namespace PEPlugin.SDX
{
    /// <summary>
    /// 四次元ベクトルを表します。4つの浮動小数点型変数で構成されます。
    /// </summary>
    public sealed class V4 : PEPlugin.Pmd.IPEVector4, ICloneable
    {
        private Vector4 m_v;

        /// <summary>
        /// 新しいインスタンスを初期化します。
        /// </summary>
        public V4()
        {

        }

        /// <summary>
        /// 指定したベクトルの要素から、新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="x">x 座標</param>
        /// <param name="y">y 座標</param>
        /// <param name="z">z 座標</param>
        /// <param name="w">w</param>
        public V4(float x, float y, float z, float w)
        {
            m_v.X = x;
            m_v.Y = y;
            m_v.Z = z;
            m_v.W = w;
        }

        /// <summary>
        /// 指定したベクトルのコピーとして、新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="v"></param>
        public V4(V4 v)
        {
            m_v.X = v.X;
            m_v.Y = v.Y;
            m_v.Z = v.Z;
            m_v.W = v.W;
        }

        /// <summary>
        /// 指定したベクトルのコピーとして、新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="v"></param>
        public V4(PEPlugin.Pmd.IPEVector4 v)
        {
            // Copies the components so that later changes to v do not affect this instance.
            m_v.X = v.X;
            m_v.Y = v.Y;
            m_v.Z = v.Z;
            m_v.W = v.W;
        }

        /// <summary>
        /// 指定した型のベクトルから、新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="v"></param>
        public V4(SlimDX.Vector4 v)
        {
            // Vector4 is a struct, so this stores a copy.
            m_v = v;
        }

        /// <summary>
        /// 指定した型のベクトルと数値から、新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="v"></param>
        public V4(SlimDX.Vector3 v3, float w)
        {
            m_v = new Vector4(v3, w);
        }

        /// <summary>
        /// このインスタンスと同じ値をもつ SlimDX.Vector4 を返します。
        /// </summary>
        /// <returns></returns>
        public SlimDX.Vector4 ToVector4()
        {
            return m_v;
        }

        /// <summary>
        /// このインスタンスと同じ値をもつ SlimDX.Color4 を返します。
        /// </summary>
        /// <returns></returns>
        public SlimDX.Color4 ToColor4()
        {
            // Goes through the implicit Color4 conversion below.
            return this;
        }

        /// <summary>
        /// このベクトルを V3 型で返します。
        /// </summary>
        /// <returns>V3 型のベクトル</returns>
        public SDX.V3 ToV3()
        {
            return new SDX.V3(X, Y, Z);
        }

        /// <summary>
        /// このインスタンスと同じ値をもつ SlimDX.Color3 を返します。
        /// </summary>
        /// <returns></returns>
        public SlimDX.Color3 ToColor3()
        {
            // Drops W (alpha) and keeps X, Y and Z as the colour.
            return (SlimDX.Color3)this.ToV3();
        }

        /// <summary>
        /// V4 型のベクトルを同じ値をもつ SlimDX.Vector4 オブジェクトに変換する暗黙の変換演算子を定義します。
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static implicit operator SlimDX.Vector4(V4 v)
        {
            return v.ToVector4();
        }

        /// <summary>
        /// SlimDX.Vector4 型のベクトルを同じ値をもつ V4 オブジェクトに変換する暗黙の変換演算子を定義します。
        /// </summary>
        /// <param name="vec"></param>
        /// <returns></returns>
        public static implicit operator V4(SlimDX.Vector4 vec)
        {
            return new V4(vec);
        }

        /// <summary>
        /// V4 型のベクトルを同じ値をもつ SlimDX.Color4 オブジェクトに変換する暗黙の変換演算子を定義します。
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static implicit operator SlimDX.Color4(V4 c)
        {
            // SlimDX's Color4 constructor takes alpha first, so W is passed first. Example:
            // V4(0.1, 0.2, 0.3, 1) becomes Red 0.1, Green 0.2, Blue 0.3, Alpha 1.
            return new SlimDX.Color4(c.W, c.X, c.Y, c.Z);
        }

        /// <summary>
        /// SlimDX.Color4 型のベクトルを同じ値をもつ V4 オブジェクトに変換する暗黙の変換演算子を定義します。
        /// </summary>
        /// <param name="vec"></param>
        /// <returns></returns>
        public static implicit operator V4(SlimDX.Color4 col)
        {
            // Reverses the mapping above: Red goes to X and Alpha to W, so a round trip keeps
            // every component.
            return new V4(col.Red, col.Green, col.Blue, col.Alpha);
        }

        /// <summary>
        /// 2 つの SlimDX.Vector4 オブジェクトを加算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static V4 operator +(V4 v1, V4 v2)
        {
            return new V4(v1.m_v + v2.m_v);
        }

        /// <summary>
        /// 2 つの SlimDX.Vector4 オブジェクトを減算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static V4 operator -(V4 v1, V4 v2)
        {
            return new V4(v1.m_v - v2.m_v);
        }

        /// <summary>
        /// SlimDX.Vector4 オブジェクトの各成分に乗数の値を乗算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="f"></param>
        /// <param name="v"></param>
        /// <returns></returns>
        public static V4 operator *(float f, V4 v)
        {
            return new V4(f * v.m_v);
        }

        /// <summary>
        /// SlimDX.Vector4 オブジェクトの各成分に乗数の値を乗算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="v"></param>
        /// <param name="f"></param>
        /// <returns></returns>
        public static V4 operator *(V4 v, float f)
        {
            return new V4(v.m_v * f);
        }

        /// <summary>
        /// 2 つの SlimDX.Vector4 オブジェクトでそれぞれの成分の値を乗算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static V4 operator *(V4 v1, V4 v2)
        {
            // Component-wise product, not a dot product.
            return new V4(v1.X * v2.X, v1.Y * v2.Y, v1.Z * v2.Z, v1.W * v2.W);
        }

        /// <summary>
        /// SlimDX.Vector4 オブジェクトの各成分に乗数の逆数の値を乗算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="v"></param>
        /// <param name="f"></param>
        /// <returns></returns>
        public static V4 operator /(V4 v, float f)
        {
            // Division by zero follows float rules and yields Infinity or NaN components.
            return new V4(v.m_v / f);
        }

        /// <summary>
        /// SlimDX.Vector4 オブジェクトの各成分に -1 を乗算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="v1"></param>
        /// <returns></returns>
        public static V4 operator -(V4 v1)
        {
            return new V4(-v1.m_v);
        }

        /// <summary>
        /// 元のベクトルと同じ向きのベクトルで、長さが 1 のベクトルを単位化ベクトルと言います。
        /// このベクトルを単位化ベクトルにします。
        /// </summary>
        public void Normalize()
        {
            // Changes this instance in place. A zero-length vector follows SlimDX behaviour.
            m_v.Normalize();
        }

        /// <summary>
        /// SlimDX.Vector4 オブジェクトの長さを計算して返します。
        /// </summary>
        /// <returns></returns>
        public float Length()
        {
            return m_v.Length();
        }

        /// <summary>
        /// SlimDX.Vector4 オブジェクトの長さの 2 乗値を返します。
        /// </summary>
        /// <returns></returns>
        public float LengthSq()
        {
            return m_v.LengthSquared();
        }

        /// <summary>
        /// 2 つの SlimDX.Vector4 オブジェクトの各成分を比較し、それぞれの最大の成分を返します。
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static V4 Max(V4 v1, V4 v2)
        {
            return new V4(Math.Max(v1.X, v2.X), Math.Max(v1.Y, v2.Y), Math.Max(v1.Z, v2.Z), Math.Max(v1.W, v2.W));
        }

        /// <summary>
        /// 2 つの SlimDX.Vector4 オブジェクトの各成分を比較し、それぞれの最小の成分を返します。
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static V4 Min(V4 v1, V4 v2)
        {
            return new V4(Math.Min(v1.X, v2.X), Math.Min(v1.Y, v2.Y), Math.Min(v1.Z, v2.Z), Math.Min(v1.W, v2.W));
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

        public float Z
        {
            get
            {
                return m_v.Z;
            }
            set
            {
                m_v.Z = value;
            }
        }

        public float W
        {
            get
            {
                return m_v.W;
            }
            set
            {
                m_v.W = value;
            }
        }

        public float R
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

        public float G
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

        public float B
        {
            get
            {
                return m_v.Z;
            }
            set
            {
                m_v.Z = value;
            }
        }

        public float A
        {
            get
            {
                return m_v.W;
            }
            set
            {
                m_v.W = value;
            }
        }

        /// <summary>
        /// Both Clone methods return an independent copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return new V4(this);
        }

        public V4 Clone()
        {
            return new V4(this);
        }
    }
}
