using System;
using System.Drawing;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// The frame of triangle v1 v2 v3: faceMatrix maps world points into it (origin v1, X
        /// along v1-v2, Z along the face normal), faceV1..3 are the corners in that frame and
        /// min/max bound them in X and Y.
        /// </summary>
        public static void ComputFaceMatrix(Vector3 v1, Vector3 v2, Vector3 v3, out Matrix faceMatrix, out Vector3 faceV1, out Vector3 faceV2, out Vector3 faceV3, out Vector3 faceNormal,
            out float minX, out float maxX, out float minY, out float maxY)
        {
            Vector3 xAxis = My3DUtil.NormalizeVector3(v2 - v1);
            faceNormal = My3DUtil.NormalizeVector3(Vector3.Cross(v2 - v1, v3 - v1));
            Vector3 yAxis = Vector3.Cross(faceNormal, xAxis);
            Matrix frame = Matrix.Identity;
            frame.M11 = xAxis.X; frame.M12 = xAxis.Y; frame.M13 = xAxis.Z;
            frame.M21 = yAxis.X; frame.M22 = yAxis.Y; frame.M23 = yAxis.Z;
            frame.M31 = faceNormal.X; frame.M32 = faceNormal.Y; frame.M33 = faceNormal.Z;
            frame.M41 = v1.X; frame.M42 = v1.Y; frame.M43 = v1.Z;
            faceMatrix = Matrix.Invert(frame);
            faceV1 = Vector3.TransformCoordinate(v1, faceMatrix);
            faceV2 = Vector3.TransformCoordinate(v2, faceMatrix);
            faceV3 = Vector3.TransformCoordinate(v3, faceMatrix);
            minX = Math.Min(faceV1.X, Math.Min(faceV2.X, faceV3.X));
            maxX = Math.Max(faceV1.X, Math.Max(faceV2.X, faceV3.X));
            minY = Math.Min(faceV1.Y, Math.Min(faceV2.Y, faceV3.Y));
            maxY = Math.Max(faceV1.Y, Math.Max(faceV2.Y, faceV3.Y));
        }

        /// <summary>
        /// Barycentric weights of p in triangle v1 v2 v3. Points outside (by up to range or
        /// more) get their weights clamped to the triangle.
        /// </summary>
        static void GetClampedBarycentric(Vector3 p, Vector3 v1, Vector3 v2, Vector3 v3, float range, out float a, out float b, out float c)
        {
            Vector3 e0 = v2 - v1, e1 = v3 - v1, e2 = p - v1;
            float d00 = Vector3.Dot(e0, e0), d01 = Vector3.Dot(e0, e1), d11 = Vector3.Dot(e1, e1);
            float d20 = Vector3.Dot(e2, e0), d21 = Vector3.Dot(e2, e1);
            float det = d00 * d11 - d01 * d01;
            if (Math.Abs(det) < 1e-20f)
            {
                a = b = c = 1f / 3f;
                return;
            }
            b = (d11 * d20 - d01 * d21) / det;
            c = (d00 * d21 - d01 * d20) / det;
            a = 1f - b - c;
            a = Math.Max(0f, a);
            b = Math.Max(0f, b);
            c = Math.Max(0f, c);
            float sum = a + b + c;
            a /= sum;
            b /= sum;
            c /= sum;
        }

        /// <summary>
        /// The corner normals n1..n3 of triangle v1 v2 v3 interpolated at p (normalised when
        /// normalize).
        /// </summary>
        public static Vector3 ComputePixelNormal(Vector3 p, Vector3 v1, Vector3 v2, Vector3 v3, Vector3 n1, Vector3 n2, Vector3 n3, bool normalize, float range)
        {
            float a, b, c;
            GetClampedBarycentric(p, v1, v2, v3, range, out a, out b, out c);
            Vector3 n = a * n1 + b * n2 + c * n3;
            return normalize ? My3DUtil.NormalizeVector3(n) : n;
        }

        /// <summary>
        /// The corner colours c1..c3 (RGB, 0 to 255) of triangle v1 v2 v3 interpolated at p.
        /// </summary>
        public static Color ComputPixelColor(Vector3 p, Vector3 v1, Vector3 v2, Vector3 v3, Vector3 c1, Vector3 c2, Vector3 c3, float range)
        {
            float a, b, c;
            GetClampedBarycentric(p, v1, v2, v3, range, out a, out b, out c);
            Vector3 col = a * c1 + b * c2 + c * c3;
            return Color.FromArgb(
                Math.Max(0, Math.Min(255, (int)(col.X + 0.5f))),
                Math.Max(0, Math.Min(255, (int)(col.Y + 0.5f))),
                Math.Max(0, Math.Min(255, (int)(col.Z + 0.5f))));
        }
    }
}
