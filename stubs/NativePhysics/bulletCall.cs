// Stand-in for bulletCall, the native rigid-body engine object that PmxPhysics owns (allocated
// with Native.New(4u) and built with ctor/bulletCall_ctor). The native engine can't be had, so
// this one does not simulate: it keeps the bodies and joints it is given and hands their
// transforms back. Bodies set kinematic (static bodies, or by SetData1C) keep the transform they
// are given; on each step a dynamic body is carried rigidly by the body it is jointed to, keeping
// the offset they had when the joint was added (gravity and impulses are kept but not
// applied). Soft bodies are never created here, so the soft-body calls find none and leave the
// buffers untouched.
// The 4-byte native object holds only a handle to the managed scene (bulletScene).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal unsafe struct bulletCall
{
    private int m_handle;

    private bulletScene Scene
    {
        get { return bulletScene.Get(m_handle); }
    }

    // 確保済みのメモリ上に構築する
    public bulletCall* ctor()
    {
        m_handle = 0;
        fixed (bulletCall* p = &this)
        {
            return p;
        }
    }

    public void bulletCall_ctor(int id)
    {
        m_handle = bulletScene.Create(id);
    }

    public void dtor()
    {
        bulletScene.Release(m_handle);
        m_handle = 0;
    }

    public void clearObjects()
    {
        Scene.ClearObjects();
    }

    public void createScene()
    {
        Scene.CreateScene();
    }

    public void create_physicsScene()
    {
        Scene.CreatePhysicsScene();
    }

    public float getFps()
    {
        return Scene.Fps;
    }

    public void SetFps(float fps)
    {
        Scene.Fps = fps;
    }

    public bool step(int frame)
    {
        return Scene.Step(frame);
    }

    // 剛体xをキネマティック(ボーン追従)にするか
    public void SetData1C(int x, bool f)
    {
        Scene.SetKinematic(x, f);
    }

    public void NormalizeJoint()
    {
        Scene.NormalizeJoint();
    }

    // ソフトボディxの頂点座標のfloat数
    public int GetData4Size(int x)
    {
        return 0;
    }

    // ソフトボディxの頂点座標
    public void GetData4(int x, float* buf)
    {
    }

    // ソフトボディxの頂点法線
    public void GetData5(int x, float* buf)
    {
    }

    // ソフトボディsxの頂点nxの座標
    public void SetData4(int sx, int nx, float x, float y, float z)
    {
    }

    // ソフトボディsxの頂点nxの座標と固定
    public void SetData4b(int sx, int nx, float x, float y, float z, bool flag)
    {
    }

    // ソフトボディsxの頂点nxを剛体bxに繋ぐ
    public void SetData5(int sx, int nx, int bx)
    {
    }

    // 剛体を追加する. m: 16 floats, mode: 0 static / 1 dynamic / 2 dynamic with bone position
    public int addBody(float* m, int mode)
    {
        return Scene.AddBody(m, mode);
    }

    // 剛体aと剛体bをジョイントで繋ぐ
    public int addJoint(int a, int b)
    {
        return Scene.AddJoint(a, b);
    }

    public bcMatrix* getBodyMatrix(int i)
    {
        return Scene.GetBodyMatrix(i);
    }

    public void setBodyMatrix(int i, float* m)
    {
        Scene.SetBodyMatrix(i, m);
    }

    public void setGravity(float x, float y, float z)
    {
        Scene.Gravity = new bcVector() { x = x, y = y, z = z };
    }

    // 剛体iに力積とトルクを与える(localなら剛体の向きの空間で). 力は演算しないので記録するのみ
    public void applyImpulse(int i, bool local, float ix, float iy, float iz, float tx, float ty, float tz)
    {
        Scene.ApplyImpulse(i, local, new SlimDX.Vector3(ix, iy, iz), new SlimDX.Vector3(tx, ty, tz));
    }

    public void clearForce(int i)
    {
        Scene.ClearForce(i);
    }
}
