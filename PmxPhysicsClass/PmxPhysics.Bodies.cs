namespace PmxPhysicsClass {
    /// <summary>
    /// Rigid bodies and joints of the scene: added from a 4x4 matrix (16 floats, M11..M44), read
    /// back and set by index in the order they were added.
    /// </summary>
    public partial class PmxPhysics {
        unsafe public int AddBody(float[] matrix,int mode) {
            int iRet;
            fixed(float* m = matrix){
                iRet = m_call->addBody(m,mode);
            }
            return iRet;
        }
        unsafe public int AddJoint(int bodyA,int bodyB) {
            return m_call->addJoint(bodyA,bodyB);
        }
        unsafe public float[] GetBodyMatrix(int x) {
            return GetMatrixBuffer(m_call->getBodyMatrix(x));
        }
        unsafe public void SetBodyMatrix(int x,float[] matrix) {
            fixed(float* m = matrix){
                m_call->setBodyMatrix(x,m);
            }
            return;
        }
        unsafe public void SetGravity(float x,float y,float z) {
            m_call->setGravity(x,y,z);
            return;
        }
        unsafe public void ApplyImpulse(int x,bool local,float ix,float iy,float iz,float tx,float ty,float tz) {
            m_call->applyImpulse(x,local,ix,iy,iz,tx,ty,tz);
            return;
        }
        unsafe public void ClearForce(int x) {
            m_call->clearForce(x);
            return;
        }
    }
}
