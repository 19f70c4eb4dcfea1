// Stand-in for Unity (UnityEngine.Matrix4x4): a 4x4 matrix acting on column vectors as Unity's does, computed for real
// (its inverse through System.Numerics, whose matrices act on row vectors and so are the transpose of this one).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;

        // Scale, then rotate, then move.
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 x = q * new Vector3(s.x, 0f, 0f), y = q * new Vector3(0f, s.y, 0f), z = q * new Vector3(0f, 0f, s.z);
            return new Matrix4x4
            {
                m00 = x.x, m01 = y.x, m02 = z.x, m03 = pos.x,
                m10 = x.y, m11 = y.y, m12 = z.y, m13 = pos.y,
                m20 = x.z, m21 = y.z, m22 = z.z, m23 = pos.z,
                m33 = 1f,
            };
        }

        public Vector3 MultiplyPoint(Vector3 point)
        {
            float w = m30 * point.x + m31 * point.y + m32 * point.z + m33;
            return new Vector3(
                m00 * point.x + m01 * point.y + m02 * point.z + m03,
                m10 * point.x + m11 * point.y + m12 * point.z + m13,
                m20 * point.x + m21 * point.y + m22 * point.z + m23) / w;
        }

        // As Unity's, a matrix that has no inverse gives the zero matrix.
        public Matrix4x4 inverse
        {
            get
            {
                var n = new System.Numerics.Matrix4x4(m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33);
                System.Numerics.Matrix4x4 i;
                if (!System.Numerics.Matrix4x4.Invert(n, out i))
                    return new Matrix4x4();
                return new Matrix4x4
                {
                    m00 = i.M11, m01 = i.M21, m02 = i.M31, m03 = i.M41,
                    m10 = i.M12, m11 = i.M22, m12 = i.M32, m13 = i.M42,
                    m20 = i.M13, m21 = i.M23, m22 = i.M33, m23 = i.M43,
                    m30 = i.M14, m31 = i.M24, m32 = i.M34, m33 = i.M44,
                };
            }
        }
    }
}
