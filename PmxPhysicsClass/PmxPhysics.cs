/*
 * Wraps a natively allocated physics object behind a managed, disposable class. The constructor
 * allocates and constructs the native object, and most public methods forward straight to it
 * through m_call. GetData4 and GetData5 copy counted floats out of native buffers into new managed
 * arrays. Cleanup, reached through Dispose, destroys and frees the native memory and nulls the
 * pointers, so calls made after disposal find a null m_call.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PmxPhysicsClass {
    public partial class PmxPhysics : IDisposable {
        private unsafe bulletCall* m_call;
        private unsafe float* m_sbodyPosBuf;
        private unsafe float* m_sbodyNormalBuf;

        unsafe public PmxPhysics(int id) {
            bulletCall* call_p_tmp;
            // If the native constructor throws, the finally block frees the raw allocation so it
            // does not leak; on success the pointer is kept.
            bulletCall* call_mem = (bulletCall*)Native.New(4u);
            bool constructed = false;
            try {
                call_p_tmp = (call_mem != null) ? call_mem->ctor() : null;
                constructed = true;
            } finally {
                if(!constructed){
                    Native.Delete(call_mem);
                }
            }
            m_call = call_p_tmp;
            // Runs the id-specific initializer after construction, so the object is fully set up
            // before use.
            m_call->bulletCall_ctor(id);
            m_sbodyPosBuf = null;
            m_sbodyNormalBuf = null;
            return;
        }
        private unsafe void Cleanup() {
            // The position buffer is freed and both buffer pointers are cleared together; nulling
            // them makes a second Cleanup skip this block.
            if(m_sbodyPosBuf != null){
                Native.Delete(m_sbodyPosBuf);
                m_sbodyPosBuf = null;
                m_sbodyNormalBuf = null;
            }
            // Runs the destructor before freeing the memory, then nulls the pointer so repeated
            // Dispose calls do nothing.
            if(m_call != null){
                m_call->dtor();
                Native.Delete(m_call);
                m_call = null;
            }
            return;
        }
        unsafe public void ClearObjects() {
            // Clears the objects, then rebuilds the scene and the physics scene, in that order.
            m_call->clearObjects();
            m_call->createScene();
            m_call->create_physicsScene();
            return;
        }
        unsafe public float GetFps() {
            return (float)m_call->getFps();
        }
        unsafe public void SetFps(float fps) {
            m_call->SetFps((float)fps);
            return;
        }
        unsafe public bool Step(int frame) {
            return m_call->step(frame);
        }
        unsafe public void SetData1C(int x,bool f) {
            m_call->SetData1C(x,f);
            return;
        }
        unsafe public void NormalizeJoint() {
            m_call->NormalizeJoint();
            return;
        }
        unsafe public float[] GetData4(int x) {
            int    nx;
            int    i;
            // The count comes from the native side; if it is zero or less, or the buffer is null,
            // an empty array is returned instead of copying.
            nx = m_call->GetData4Size(x);
            float[] data = new float[0];
            if((null != m_sbodyPosBuf) && (0 < nx)){
                m_call->GetData4( x,m_sbodyPosBuf);
                data = new float[nx];
                for(i=0;i<nx;i++){
                    data[(i)] = m_sbodyPosBuf[(i)];
                }
                return data;
            }
            return data;
        }
        unsafe public float[] GetData5(int x) {
            int    nx;
            int    i;
            // Sized by GetData4Size, so it copies the same count of floats as GetData4, but out of
            // the normal buffer.
            nx = m_call->GetData4Size(x);
            float[] data = new float[0];
            if((null != m_sbodyNormalBuf) && (0 < nx)){
                m_call->GetData5( x,m_sbodyNormalBuf);
                data = new float[nx];
                for(i=0;i<nx;i++){
                    data[(i)] = m_sbodyNormalBuf[(i)];
                }
                return data;
            }
            return data;
        }
        unsafe public void SetData4(int sx,int nx,float x,float y,float z) {
            m_call->SetData4( sx,nx,x,y,z);
            return;
        }
        unsafe public void SetData4b(int sx,int nx,float x,float y,float z,bool flag) {
            m_call->SetData4b( sx,nx,x,y,z,flag);
            return;
        }
        unsafe public void SetData5(int sx,int nx,int bx) {
            m_call->SetData5( sx,nx,bx);
            return;
        }
        unsafe private float[] GetMatrixBuffer(bcMatrix* m) {
            int    i;
            // Always copies exactly 16 floats, for example the 4×4 elements of a matrix, from the
            // native buffer.
            float[] retBuf = new float[16];
            float* matBuf = m->GetBuffer();
            for(i=0;i<16;i++){
                retBuf[(i)] = matBuf[(i)];
            }
            return retBuf;
        }
        protected virtual void Dispose(bool explicitCall) {
            // Native memory is released only on an explicit Dispose; the false path does nothing.
            if(explicitCall){
                Cleanup();
            }
        }
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

[StructLayout(LayoutKind.Sequential,Size = 12)]
[NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[Microsoft.VisualC.MiscellaneousBits(65)]
internal partial struct bcVector {
    /// <summary>
    /// Neither helper returns a value, so any result is left in the vector that x points to.
    /// </summary>
    public unsafe static void operator_add(bcVector* x,bcVector* y) {
        x->addb(y);
        return;
    }
    public unsafe static void operator_sub(bcVector* x) {
        x->subb();
        return;
    }
}
