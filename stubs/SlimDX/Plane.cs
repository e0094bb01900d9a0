// Stands in for SlimDX.Plane (SlimDX, the managed DirectX wrapper, can't be had here): the plane
// Normal . p + D = 0.
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SlimDX
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct Plane
    {
        public Vector3 Normal;
        public float D;

        // The plane through point, facing normal.
        public Plane(Vector3 point, Vector3 normal)
        {
            Normal = normal;
            D = -Vector3.Dot(normal, point);
        }

        // Where the line through start and end meets the plane; false when they run parallel.
        public static bool Intersects(Plane plane, Vector3 start, Vector3 end, out Vector3 intersectPoint)
        {
            Vector3 direction = end - start;
            float projection = Vector3.Dot(plane.Normal, direction);
            if (Math.Abs(projection) < 1e-6f)
            {
                intersectPoint = Vector3.Zero;
                return false;
            }
            float t = -(plane.D + Vector3.Dot(plane.Normal, start)) / projection;
            intersectPoint = start + direction * t;
            return true;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Normal:{0} D:{1}", Normal, D);
        }
    }
}
