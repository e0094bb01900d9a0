using System;

using SlimDX;

using PEPlugin.Pmd;

namespace PEPlugin.SDX
{
    /// <summary>
    /// 三次元ベクトルを表します。3つの浮動小数点型変数で構成されます。
    /// </summary>
    public sealed class V3 : PEPlugin.Pmd.IPEVector3, ICloneable
    {
        private Vector3 m_v;
        /// <summary>
        /// A shared generator used by the Rand overloads that take no Random. System.Random is not
        /// thread-safe, so this generator must not be used from several threads at once.
        /// </summary>
        private static Random m_rand;

        /// <summary>
        /// 乱数の生成を初期化します。
        /// </summary>
        static V3()
        {
            // The fixed seed 0 makes the parameterless Rand overloads give the same sequence in
            // each run until SetRandSeed is called.
            V3.SetRandSeed(0);
        }

        /// <summary>
        /// 新しいインスタンスを初期化します。
        /// </summary>
        public V3()
        {

        }

        /// <summary>
        /// 指定したベクトルの要素から、新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="x">x 座標</param>
        /// <param name="y">y 座標</param>
        /// <param name="z">z 座標</param>
        public V3(float x, float y, float z)
        {
            m_v.X = x;
            m_v.Y = y;
            m_v.Z = z;
        }

        /// <summary>
        /// 指定したベクトルのコピーとして、新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="v"></param>
        public V3(V3 v)
        {
            m_v.X = v.X;
            m_v.Y = v.Y;
            m_v.Z = v.Z;
        }

        /// <summary>
        /// 指定したベクトルのコピーとして、新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="v"></param>
        public V3(PEPlugin.Pmd.IPEVector3 v)
        {
            m_v.X = v.X;
            m_v.Y = v.Y;
            m_v.Z = v.Z;
        }

        /// <summary>
        /// 指定した型のベクトルから、新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="v"></param>
        public V3(SlimDX.Vector3 v)
        {
            m_v = v;
        }

        /// <summary>
        /// このインスタンスと同じ値をもつ SlimDX.Vector3 を返します。
        /// </summary>
        /// <returns></returns>
        public SlimDX.Vector3 ToVector3()
        {
            return m_v;
        }

        /// <summary>
        /// このベクトルを V4 型で返します。
        /// </summary>
        /// <returns>V4 型のベクトル</returns>
        public SDX.V4 ToV4()
        {
            // W is set to 1.
            return new SDX.V4(X, Y, Z, 1.0f);
        }

        /// <summary>
        /// このインスタンスと同じ値をもつ SlimDX.Color3 を返します。
        /// </summary>
        /// <returns></returns>
        public SlimDX.Color3 ToColor3()
        {
            // Goes through the implicit Color3 conversion, keeping X, Y and Z as Red, Green and
            // Blue.
            return this;
        }

        /// <summary>
        /// 乱数を生成します。
        /// ベクトルの各要素には、指定した範囲の乱数が代入されます。
        /// </summary>
        /// <param name="rand">乱数列生成器に使用する乱数インスタンス</param>
        /// <param name="min">生成する乱数の下限</param>
        /// <param name="max">生成する乱数の上限</param>
        /// <returns></returns>
        public static V3 Rand(Random rand, float min = 0.0f, float max = 1.0f)
        {
            // Each component lies in [min, max), because NextDouble is in [0,1). Example: min=-1,
            // max=1 maps 0.25 to -0.5. When min > max the range is negative and the bounds swap.
            float range = max - min;
            float x = (float)rand.NextDouble() * range + min;
            float y = (float)rand.NextDouble() * range + min;
            float z = (float)rand.NextDouble() * range + min;
            return new V3(x, y, z);
        }

        /// <summary>
        /// 乱数を生成します。
        /// ベクトルの各要素には、指定した範囲の乱数が代入されます。
        /// </summary>
        /// <param name="rand">乱数列生成器に使用する乱数インスタンス</param>
        /// <param name="min">生成する乱数の下限</param>
        /// <param name="max">生成する乱数の上限</param>
        /// <returns></returns>
        public static V3 Rand(Random rand, Vector3 min, Vector3 max)
        {
            // Each axis has its own range; the bounds come from the matching components of min and
            // max.
            float x = (float)rand.NextDouble() * (max.X - min.X) + min.X;
            float y = (float)rand.NextDouble() * (max.Y - min.Y) + min.Y;
            float z = (float)rand.NextDouble() * (max.Z - min.Z) + min.Z;
            return new V3(x, y, z);
        }

        /// <summary>
        /// 乱数を生成します。
        /// ベクトルの各要素には、指定した範囲の乱数が代入されます。
        /// </summary>
        /// <param name="next">乱数を返す関数</param>
        /// <param name="min">生成する乱数の下限</param>
        /// <param name="max">生成する乱数の上限</param>
        /// <returns></returns>
        public static V3 Rand(Func<float> next, float min = 0.0f, float max = 1.0f)
        {
            // next is expected to return values in [0,1]; any other range is scaled by the same
            // formula. Example: next()=0.5, min=2, max=4 gives 3.
            float range = max - min;
            float x = next() * range + min;
            float y = next() * range + min;
            float z = next() * range + min;
            return new V3(x, y, z);
        }

        /// <summary>
        /// 乱数を生成します。
        /// ベクトルの各要素には、指定した範囲の乱数が代入されます。
        /// </summary>
        /// <param name="next">乱数を返す関数</param>
        /// <param name="min">生成する乱数の下限</param>
        /// <param name="max">生成する乱数の上限</param>
        /// <returns></returns>
        public static V3 Rand(Func<float> next, Vector3 min, Vector3 max)
        {
            float x = next() * (max.X - min.X) + min.X;
            float y = next() * (max.Y - min.Y) + min.Y;
            float z = next() * (max.Z - min.Z) + min.Z;
            return new V3(x, y, z);
        }

        /// <summary>
        /// 乱数を生成します。
        /// さらにベクトルの各要素には、指定した範囲の乱数が代入されます。
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static V3 Rand(float min = 0.0f, float max = 1.0f)
        {
            // Uses the shared generator, so results depend on earlier calls and on SetRandSeed.
            return V3.Rand(m_rand, min, max);
        }

        /// <summary>
        /// 乱数を生成します。
        /// さらにベクトルの各要素には、指定した範囲の乱数が代入されます。
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static V3 Rand(Vector3 min, Vector3 max)
        {
            return V3.Rand(m_rand, min, max);
        }

        /// <summary>
        /// 乱数列を生成する乱数インスタンスを初期化します。
        /// </summary>
        /// <param name="seed"></param>
        public static void SetRandSeed(int seed)
        {
            // Replaces the shared generator and restarts its sequence.
            m_rand = new Random(seed);
        }

        /// <summary>
        /// V3 型のベクトルを同じ値をもつ SlimDX.Vector3 オブジェクトに変換する暗黙の変換演算子を定義します。
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static implicit operator SlimDX.Vector3(V3 v)
        {
            return v.ToVector3();
        }

        /// <summary>
        /// SlimDX.Vector3 型のベクトルを同じ値をもつ V3 オブジェクトに変換する暗黙の変換演算子を定義します。
        /// </summary>
        /// <param name="vec"></param>
        /// <returns></returns>
        public static implicit operator V3(SlimDX.Vector3 vec)
        {
            return new V3(vec);
        }

        /// <summary>
        /// V3 型のベクトルを同じ値をもつ SlimDX.Color3 オブジェクトに変換する暗黙の変換演算子を定義します。
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static implicit operator SlimDX.Color3(V3 c)
        {
            return new Color3(c.X, c.Y, c.Z);
        }

        /// <summary>
        /// SlimDX.Color3 型のベクトルを同じ値をもつ V3 オブジェクトに変換する暗黙の変換演算子を定義します。
        /// </summary>
        /// <param name="vec"></param>
        /// <returns></returns>
        public static implicit operator V3(SlimDX.Color3 col)
        {
            return new V3(col.Red, col.Green, col.Blue);
        }

        /// <summary>
        /// 2 つの SlimDX.Vector3 オブジェクトを加算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static V3 operator +(V3 v1, V3 v2)
        {
            return new V3(v1.m_v + v2.m_v);
        }

        /// <summary>
        /// 2 つの SlimDX.Vector3 オブジェクトを減算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static V3 operator -(V3 v1, V3 v2)
        {
            return new V3(v1.m_v - v2.m_v);
        }

        /// <summary>
        /// SlimDX.Vector3 オブジェクトの各成分に乗数の値を乗算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="f"></param>
        /// <param name="v"></param>
        /// <returns></returns>
        public static V3 operator *(float f, V3 v)
        {
            return new V3(f * v.m_v);
        }

        /// <summary>
        /// SlimDX.Vector3 オブジェクトの各成分に乗数の値を乗算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="v"></param>
        /// <param name="f"></param>
        /// <returns></returns>
        public static V3 operator *(V3 v, float f)
        {
            return new V3(v.m_v * f);
        }

        /// <summary>
        /// 2 つの SlimDX.Vector3 オブジェクトでそれぞれの成分の値を乗算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static V3 operator *(V3 v1, V3 v2)
        {
            // Component-wise product, not a dot or cross product.
            return new V3(v1.X * v2.X, v1.Y * v2.Y, v1.Z * v2.Z);
        }

        /// <summary>
        /// SlimDX.Vector3 オブジェクトの各成分に乗数の逆数の値を乗算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="v"></param>
        /// <param name="f"></param>
        /// <returns></returns>
        public static V3 operator /(V3 v, float f)
        {
            // A zero divisor gives Infinity or NaN components under float rules.
            return new V3(v.m_v / f);
        }

        /// <summary>
        /// SlimDX.Vector3 オブジェクトの各成分に -1 を乗算し、得られたベクトルを返す演算子を定義します。
        /// </summary>
        /// <param name="v1"></param>
        /// <returns></returns>
        public static V3 operator -(V3 v1)
        {
            return new V3(-v1.m_v);
        }

        /// <summary>
        /// 元のベクトルと同じ向きのベクトルで、長さが 1 のベクトルを単位化ベクトルと言います。
        /// このベクトルを単位化ベクトルにします。
        /// </summary>
        public void Normalize()
        {
            // Changes this instance in place rather than returning a new vector.
            m_v.Normalize();
        }

        /// <summary>
        /// SlimDX.Vector3 オブジェクトの長さを計算して返します。
        /// </summary>
        /// <returns></returns>
        public float Length()
        {
            return m_v.Length();
        }

        /// <summary>
        /// SlimDX.Vector3 オブジェクトの長さの 2 乗値を返します。
        /// </summary>
        /// <returns></returns>
        public float LengthSq()
        {
            return m_v.LengthSquared();
        }

        /// <summary>
        /// 2 つの SlimDX.Vector3 オブジェクトの各成分を比較し、それぞれの最大の成分を返します。
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static V3 Max(V3 v1, V3 v2)
        {
            return new V3(Math.Max(v1.X, v2.X), Math.Max(v1.Y, v2.Y), Math.Max(v1.Z, v2.Z));
        }

        /// <summary>
        /// 2 つの SlimDX.Vector3 オブジェクトの各成分を比較し、それぞれの最小の成分を返します。
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static V3 Min(V3 v1, V3 v2)
        {
            return new V3(Math.Min(v1.X, v2.X), Math.Min(v1.Y, v2.Y), Math.Min(v1.Z, v2.Z));
        }

        /// <summary>
        /// このベクトル型が取りうる最大値を返します。
        /// </summary>
        public static V3 MaxValue
        {
            get
            {
                // Every component is float.MaxValue; useful as a start value for minimum searches
                // in bounding boxes.
                return new V3(float.MaxValue, float.MaxValue, float.MaxValue);
            }
        }

        /// <summary>
        /// このベクトル型が取りうる最小値を返します。
        /// </summary>
        public static V3 MinValue
        {
            get
            {
                // float.MinValue is the most negative float, not the smallest positive one.
                return new V3(float.MinValue, float.MinValue, float.MinValue);
            }
        }

        /// <summary>
        /// Component-wise product on the SlimDX struct directly, with no V3 allocation.
        /// </summary>
        public static Vector3 Mul(Vector3 v1, Vector3 v2)
        {
            return new Vector3(v1.X * v2.X, v1.Y * v2.Y, v1.Z * v2.Z);
        }

        /// <summary>
        /// Takes the operands by ref to avoid copying them; the operands are not changed.
        /// </summary>
        public static Vector3 Mul(ref Vector3 v1, ref Vector3 v2)
        {
            return new Vector3(v1.X * v2.X, v1.Y * v2.Y, v1.Z * v2.Z);
        }

        /// <summary>
        /// Writes every component of dst, so dst may alias v1 or v2 because each component is read
        /// before it is written.
        /// </summary>
        public static void Mul(ref Vector3 v1, ref Vector3 v2, out Vector3 dst)
        {
            dst.X = v1.X * v2.X;
            dst.Y = v1.Y * v2.Y;
            dst.Z = v1.Z * v2.Z;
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

        object ICloneable.Clone()
        {
            return new V3(this);
        }

        public V3 Clone()
        {
            return new V3(this);
        }
    }
}
