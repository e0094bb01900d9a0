// Stand-in for the members of bcVector, the native rigid-body engine's 3-float vector, that
// PmxPhysics.cs's part of the struct (operator_add, operator_sub) calls.
internal partial struct bcVector
{
    public float x;
    public float y;
    public float z;

    // x += v
    public unsafe void addb(bcVector* v)
    {
        x += v->x;
        y += v->y;
        z += v->z;
    }

    // x = -x
    public void subb()
    {
        x = -x;
        y = -y;
        z = -z;
    }
}
