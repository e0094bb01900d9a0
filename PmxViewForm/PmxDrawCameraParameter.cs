/*
 * Ties a WinForms control to a CameraControler. SetCamera builds the controller for a camera and
 * registers control events, and Enable starts out true.
 */
using System.Windows.Forms;
using SDXLib;

namespace PmxViewForm
{
    class PmxDrawCameraParameter
    {
        public bool Enable { get; set; }
        public CameraControler CC { get; private set; }
        public Control TargetControl { get; private set; }
        public bool Reverse { get; set; }
        public PmxDrawCameraParameter(Control target)
        {
            this.TargetControl = target;
            this.Enable = true;
        }
        public void SetCamera(D3DManager manager, Camera camera, bool reg)
        {
            // Each call replaces CC with a new controller for the given camera.
            CC = new CameraControler(camera);
            // Without reg only the manager is kept; a null control registers no events.
            CC.RegisterBaseControlEvent(manager, reg ? TargetControl : null);

            CC.CancelWheelAsAlt = true;
        }
    }
}
