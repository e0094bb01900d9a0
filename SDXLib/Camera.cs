using System;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    /// <summary>
    /// カメラの姿勢と射影の設定値
    /// </summary>
    internal class CameraParameter
    {
        public const float DefaultFieldOfViewY_Degree = 45.0f;

        // ref 渡しや成分ごとの書き換えをするためフィールドにしてある
        public Vector3 CameraPosition = new Vector3(0, 18, -52);
        public Vector3 CameraTarget = new Vector3(0, 10, 0);
        public Vector3 CameraUpVector = new Vector3(0, 1, 0);

        /// <summary>
        /// 縦の視野角（度）
        /// </summary>
        public float FOV { get; protected set; }
        public float ZNearPlane { get; protected set; }
        public float ZFarPlane { get; protected set; }
        public bool OrthoProjection { get; set; }

        public CameraParameter()
        {
            FOV = DefaultFieldOfViewY_Degree;
            ZNearPlane = 1.0f;
            ZFarPlane = 100000.0f;
            OrthoProjection = false;
        }

        /// <summary>
        /// 姿勢と射影の設定を src から dst へ写す
        /// </summary>
        public static void CopyParameter(CameraParameter src, CameraParameter dst)
        {
            dst.CameraPosition = src.CameraPosition;
            dst.CameraTarget = src.CameraTarget;
            dst.CameraUpVector = src.CameraUpVector;
            dst.FOV = src.FOV;
            dst.ZNearPlane = src.ZNearPlane;
            dst.ZFarPlane = src.ZFarPlane;
            dst.OrthoProjection = src.OrthoProjection;
        }
    }

    /// <summary>
    /// 設定値からビュー行列・射影行列を作り、デバイスに設定するカメラ
    /// </summary>
    internal class Camera : CameraParameter
    {
        private D3DManager m_manager;
        private float m_aspect = 4.0f / 3.0f;

        public float Aspect { get { return m_aspect; } }

        public Camera(D3DManager manager)
        {
            m_manager = manager;
        }

        /// <summary>
        /// With no manager the device is null. The Update methods then send nothing to the device,
        /// and the settings stay only in the fields.
        /// </summary>
        private Device Device { get { return m_manager == null ? null : m_manager.Direct3DDevice; } }

        /// <summary>
        /// ビュー行列（左手系）
        /// </summary>
        public Matrix ViewMatrix
        {
            get { return Matrix.LookAtLH(CameraPosition, CameraTarget, CameraUpVector); }
        }

        /// <summary>
        /// 正射影のときの見える範囲の高さ。ターゲットまでの距離と視野角から決まるので、
        /// 近づけば拡大、離れれば縮小になる
        /// </summary>
        public float OrthoHeight
        {
            get
            {
                float d = Vector3.Distance(CameraPosition, CameraTarget);
                return 2.0f * d * (float)Math.Tan(Geometry.DegreeToRadian(FOV) * 0.5f);
            }
        }

        public Matrix GetProjectionMatrix(float zn, float zf)
        {
            if (OrthoProjection)
            {
                // OrthoHeight is zero when the position equals the target, so it is clamped to
                // keep the ortho volume from having zero size. With FOV 45 and a distance of 10, h
                // is 2 * 10 * tan(22.5°), about 8.28.
                float h = Math.Max(OrthoHeight, 1e-4f);
                return Matrix.OrthoLH(h * m_aspect, h, zn, zf);
            }
            return Matrix.PerspectiveFovLH(Geometry.DegreeToRadian(FOV), m_aspect, zn, zf);
        }
        public Matrix ProjectionMatrix
        {
            get { return GetProjectionMatrix(ZNearPlane, ZFarPlane); }
        }

        /// <summary>
        /// 正射影での世界座標→画面（ピクセル）の拡大率。M11 が横、M22 が縦の 1 単位あたりのピクセル数
        /// </summary>
        public Matrix GetOrthoScaleMatrix()
        {
            float h = Math.Max(OrthoHeight, 1e-4f);
            float width = 2, height = 2;
            if (m_manager != null && m_manager.RenderTargetParameters != null)
            {
                width = m_manager.RenderTargetParameters.BackBufferWidth;
                height = m_manager.RenderTargetParameters.BackBufferHeight;
            }
            // Without render target parameters this uses 2 by 2. With an 800 by 600 back buffer,
            // aspect 4/3 and h 8.28, both M11 and M22 come to about 72.5 pixels per unit.
            return Matrix.Scaling(width / (h * m_aspect), height / h, 1.0f);
        }

        /// <summary>
        /// 画面に正対させる回転（ビュー行列の回転部分の逆）
        /// </summary>
        public Matrix GetScreenFitMatrix()
        {
            Matrix m = ViewMatrix;
            // Clearing the translation row leaves a pure rotation, and the transpose of a pure
            // rotation is its inverse.
            m.M41 = 0; m.M42 = 0; m.M43 = 0;
            return Matrix.Transpose(m);
        }

        public void SetView(Vector3 position, Vector3 target, Vector3 up)
        {
            CameraPosition = position;
            CameraTarget = target;
            CameraUpVector = up;
            UpdateView();
        }

        public void SetProjection(float fovDegree, float zn, float zf)
        {
            FOV = fovDegree;
            ZNearPlane = zn;
            ZFarPlane = zf;
            UpdateProjection();
        }

        public void UpdateView()
        {
            Device d = Device;
            if (d != null)
                d.SetTransform(TransformState.View, ViewMatrix);
        }

        public void UpdateProjection(float aspect)
        {
            // An aspect that is not positive or not finite, such as one from a zero-height back
            // buffer, is ignored and the last valid aspect is kept. The projection is set again
            // either way.
            if (aspect > 0 && !float.IsInfinity(aspect) && !float.IsNaN(aspect))
                m_aspect = aspect;
            UpdateProjection();
        }
        public void UpdateProjection()
        {
            Device d = Device;
            if (d != null)
                d.SetTransform(TransformState.Projection, ProjectionMatrix);
        }

        public void Update()
        {
            UpdateView();
            UpdateProjection();
        }
    }
}
