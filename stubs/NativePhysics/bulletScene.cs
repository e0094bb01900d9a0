// Stand-in for the native rigid-body engine's scene behind bulletCall: the bodies and joints it
// was given, gravity and the step rate. It does not simulate (see bulletCall.cs): a kinematic
// body keeps the transform set on it, and a step carries each dynamic body rigidly with the
// body it is jointed to. Scenes are kept in a table by handle, as the 4-byte native object can
// only hold a handle.
using System;
using System.Collections.Generic;
using SlimDX;

internal unsafe class bulletScene
{
    class Body
    {
        public bcMatrix* Matrix;
        public bool Kinematic;
        // 与えられた力積とトルク(ワールド/剛体ローカル). 演算はしない
        public Vector3 Impulse;
        public Vector3 Torque;
        public Vector3 LocalImpulse;
        public Vector3 LocalTorque;
    }

    class Joint
    {
        public int A;
        public int B;
        // 追加時の B の A に対する相対変形 (B = Offset * A)
        public Matrix Offset;
    }

    static Dictionary<int, bulletScene> s_table = new Dictionary<int, bulletScene>();
    static int s_nextHandle = 1;

    public int ID { get; private set; }
    public float Fps { get; set; }
    public bcVector Gravity { get; set; }

    List<Body> m_bodies = new List<Body>();
    List<Joint> m_joints = new List<Joint>();

    bulletScene(int id)
    {
        ID = id;
        CreateScene();
        CreatePhysicsScene();
    }

    public static int Create(int id)
    {
        lock (s_table)
        {
            int h = s_nextHandle++;
            s_table.Add(h, new bulletScene(id));
            return h;
        }
    }

    public static bulletScene Get(int handle)
    {
        lock (s_table)
        {
            return s_table[handle];
        }
    }

    public static void Release(int handle)
    {
        lock (s_table)
        {
            bulletScene scene;
            if (s_table.TryGetValue(handle, out scene))
            {
                scene.ClearObjects();
                s_table.Remove(handle);
            }
        }
    }

    public void ClearObjects()
    {
        for (int i = 0; i < m_bodies.Count; i++)
        {
            Native.Delete(m_bodies[i].Matrix);
        }
        m_bodies.Clear();
        m_joints.Clear();
    }

    // 空のシーン
    public void CreateScene()
    {
        Fps = 60.0f;
    }

    // 物理シーンの既定値(重力 下向き9.8)
    public void CreatePhysicsScene()
    {
        Gravity = new bcVector() { x = 0.0f, y = -9.8f, z = 0.0f };
    }

    static Matrix ToMatrix(float* m)
    {
        Matrix r = new Matrix();
        r.M11 = m[0]; r.M12 = m[1]; r.M13 = m[2]; r.M14 = m[3];
        r.M21 = m[4]; r.M22 = m[5]; r.M23 = m[6]; r.M24 = m[7];
        r.M31 = m[8]; r.M32 = m[9]; r.M33 = m[10]; r.M34 = m[11];
        r.M41 = m[12]; r.M42 = m[13]; r.M43 = m[14]; r.M44 = m[15];
        return r;
    }

    static void FromMatrix(Matrix r, float* m)
    {
        m[0] = r.M11; m[1] = r.M12; m[2] = r.M13; m[3] = r.M14;
        m[4] = r.M21; m[5] = r.M22; m[6] = r.M23; m[7] = r.M24;
        m[8] = r.M31; m[9] = r.M32; m[10] = r.M33; m[11] = r.M34;
        m[12] = r.M41; m[13] = r.M42; m[14] = r.M43; m[15] = r.M44;
    }

    Matrix BodyMatrix(int i)
    {
        return ToMatrix(m_bodies[i].Matrix->GetBuffer());
    }

    public int AddBody(float* m, int mode)
    {
        Body b = new Body();
        b.Matrix = (bcMatrix*)Native.New((uint)sizeof(bcMatrix));
        float* dst = b.Matrix->GetBuffer();
        for (int i = 0; i < 16; i++)
        {
            dst[i] = m[i];
        }
        // mode 0 (static) はボーン追従
        b.Kinematic = (mode == 0);
        m_bodies.Add(b);
        return m_bodies.Count - 1;
    }

    // 範囲外の剛体を指すジョイントは何も繋がない
    public int AddJoint(int a, int b)
    {
        Joint j = new Joint();
        j.A = a;
        j.B = b;
        j.Offset = Matrix.Identity;
        if (IsBody(a) && IsBody(b))
        {
            j.Offset = BodyMatrix(b) * Matrix.Invert(BodyMatrix(a));
        }
        m_joints.Add(j);
        return m_joints.Count - 1;
    }

    bool IsBody(int i)
    {
        return (i >= 0 && i < m_bodies.Count);
    }

    public bcMatrix* GetBodyMatrix(int i)
    {
        return m_bodies[i].Matrix;
    }

    public void SetBodyMatrix(int i, float* m)
    {
        float* dst = m_bodies[i].Matrix->GetBuffer();
        for (int k = 0; k < 16; k++)
        {
            dst[k] = m[k];
        }
    }

    public void SetKinematic(int i, bool f)
    {
        m_bodies[i].Kinematic = f;
    }

    public void ApplyImpulse(int i, bool local, Vector3 impulse, Vector3 torque)
    {
        if (local)
        {
            m_bodies[i].LocalImpulse += impulse;
            m_bodies[i].LocalTorque += torque;
        }
        else
        {
            m_bodies[i].Impulse += impulse;
            m_bodies[i].Torque += torque;
        }
    }

    public void ClearForce(int i)
    {
        m_bodies[i].Impulse = Vector3.Zero;
        m_bodies[i].Torque = Vector3.Zero;
        m_bodies[i].LocalImpulse = Vector3.Zero;
        m_bodies[i].LocalTorque = Vector3.Zero;
    }

    // 動的剛体をジョイント相手に合わせて置く(ジョイントの順に)
    void CarryBodies()
    {
        for (int i = 0; i < m_joints.Count; i++)
        {
            Joint j = m_joints[i];
            if (!IsBody(j.A) || !IsBody(j.B)) continue;
            if (!m_bodies[j.B].Kinematic)
            {
                FromMatrix(j.Offset * BodyMatrix(j.A), m_bodies[j.B].Matrix->GetBuffer());
            }
            else if (!m_bodies[j.A].Kinematic)
            {
                FromMatrix(Matrix.Invert(j.Offset) * BodyMatrix(j.B), m_bodies[j.A].Matrix->GetBuffer());
            }
        }
    }

    // 行列が壊れていれば(NaN/無限大)失敗を返す
    public bool Step(int frame)
    {
        for (int n = 0; n < frame; n++)
        {
            CarryBodies();
        }
        for (int i = 0; i < m_bodies.Count; i++)
        {
            float* m = m_bodies[i].Matrix->GetBuffer();
            for (int k = 0; k < 16; k++)
            {
                if (float.IsNaN(m[k]) || float.IsInfinity(m[k])) return false;
            }
        }
        return true;
    }

    // ジョイントを初期の相対位置に戻す
    public void NormalizeJoint()
    {
        CarryBodies();
    }
}
