/*
 * Finds barycentric weights of a point against a triangle and blends per-vertex values with them,
 * and estimates curvature at a point from a ring of neighbouring points. The Barycentric
 * constructors derive u, v and w from dot products of edge vectors. GetUV and GetPosition build
 * the Vector3 form and, when it is valid, pass its weights to Interpolate. get_curcature walks the
 * neighbour ring, taking each triangle's angles from get_triangle_angles and its area share from
 * get_triangle_area. It then turns the cotangent sum and the angle deficit into mean and Gaussian
 * curvature and the principal curvatures K1 and K2.
 */
using SlimDX;
using System;

namespace LanlaNor
{
    /// <summary>
    /// u weights the first triangle vertex, v the second and w the third, so Interpolate returns
    /// u·first + v·second + w·third.
    /// </summary>
    public struct Barycentric
    {
        public float u, v, w;

        /// <summary>
        /// Only the Vector3 constructor ever sets this true; every other constructor leaves it
        /// false.
        /// </summary>
        public bool isValid; //indicates that the result is valid

        /// <summary>
        /// Barycentric coordinate function.
        /// Gets an arbitrary 3d point D(x,y,z) on a plane 'ABC' and returns its corresponding UV coordinates on uv_ABC.
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <param name="C"></param>
        /// <param name="uv_A"></param>
        /// <param name="uv_B"></param>
        /// <param name="uv_C"></param>
        /// <returns></returns>
        public static bool GetUV(Vector3 A, Vector3 B, Vector3 C, Vector3 D, Vector2 uv_A, Vector2 uv_B, Vector2 uv_C, out Vector2 uv_D)
        {
            // The Vector3 constructor solves for D's weights, and a D off the plane gets the
            // weights of its perpendicular foot. On failure uv_D is zero and false is returned.
            Barycentric bc = new Barycentric(A, B, C, D);
            if (bc.isValid)
            {
                uv_D = bc.Interpolate(uv_A, uv_B, uv_C);
                return true;
            }
            else
            {
                uv_D = Vector2.Zero;
                return false;
            }
        }

        /// <summary>
        /// method to get the point position from uv coordinate and triangle position
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <param name="C"></param>
        /// <param name="D"></param>
        /// <param name="uv_A"></param>
        /// <param name="uv_B"></param>
        /// <param name="uv_C"></param>
        /// <param name="uv_D"></param>
        /// <returns></returns>
        public static bool GetPosition(Vector3 A, Vector3 B, Vector3 C, Vector3 D, Vector3 uv_A, Vector3 uv_B, Vector3 uv_C, out Vector3 uv_D)
        {
            // Same path as GetUV, but the three Vector3 inputs are blended at D's weights, so
            // passing A, B, C there returns D projected onto the plane.
            Barycentric bc = new Barycentric(A, B, C, D);
            if (bc.isValid)
            {
                uv_D = bc.Interpolate(uv_A, uv_B, uv_C);
                return true;
            }
            else
            {
                uv_D = Vector3.Zero;
                return false;
            }
        }

        //default initializer
        public Barycentric(float aU, float aV, float aW)
        {
            u = aU; v = aV; w = aW;
            isValid = false;
        }

        //constructor with 2d points of 'ABC' and raw 2d coordinates of 'P'
        public Barycentric(Vector2 aV1, Vector2 aV2, Vector2 aV3, Vector2 aP)
        {
            // Solves P − V3 = u(V1 − V3) + v(V2 − V3) by Cramer's rule on the dot-product system;
            // invDenom holds the determinant itself, and a degenerate triangle makes it zero, so u
            // and v become infinite or NaN.
            Vector2 v0 = aV2 - aV3, v1 = aV1 - aV3, v2 = aP - aV3;
            float dot00 = v0.X * v0.X + v0.Y * v0.Y;
            float dot01 = v0.X * v1.X + v0.Y * v1.Y;
            float dot02 = v0.X * v2.X + v0.Y * v2.Y;
            float dot11 = v1.X * v1.X + v1.Y * v1.Y;
            float dot12 = v1.X * v2.X + v1.Y * v2.Y;
            float invDenom = dot00 * dot11 - dot01 * dot01;
            u = (dot00 * dot12 - dot01 * dot02) / invDenom;
            v = (dot11 * dot02 - dot01 * dot12) / invDenom;
            w = 1.0f - u - v;
            isValid = false;
        }

        public Barycentric(Vector3 aV1, Vector3 aV2, Vector3 aV3, Vector3 aP)
        {
            // Example: V1 = (1,0,0), V2 = (0,1,0), V3 = origin, P = (0.25,0.25,0) gives md = 1 and
            // mu = mv = 0.25, so u = 0.25, v = 0.25, w = 0.5.
            Vector3 v0 = aV2 - aV3, v1 = aV1 - aV3, v2 = aP - aV3;
            float dot00 = v0.X * v0.X + v0.Y * v0.Y + v0.Z * v0.Z;
            float dot01 = v0.X * v1.X + v0.Y * v1.Y + v0.Z * v1.Z;
            float dot02 = v0.X * v2.X + v0.Y * v2.Y + v0.Z * v2.Z;
            float dot11 = v1.X * v1.X + v1.Y * v1.Y + v1.Z * v1.Z;
            float dot12 = v1.X * v2.X + v1.Y * v2.Y + v1.Z * v2.Z;
            float md = dot00 * dot11 - dot01 * dot01;
            float mu = dot00 * dot12 - dot01 * dot02;
            float mv = dot11 * dot02 - dot01 * dot12;
            // Accepts only when md is non-zero and |u| and |v| would both stay under 10000; md = 0
            // fails both tests because 0 < 0 is false, so collinear or coincident vertices never
            // reach the division.
            if (Math.Abs(mu) < Math.Abs(10000f * md) && Math.Abs(mv) < Math.Abs(10000f * md))
            {
                u = mu / md;
                v = mv / md;
                w = 1.0f - u - v;
                isValid = true;
            }
            else
            {
                u = 0.0f;
                v = 0.0f;
                w = 0.0f;
                isValid = false;  //缺陷：存在点三角形外但是没有超过<阈值>，因此也被计算成相似矩阵，返回结果也就错误了
            }
        }

        public Barycentric(Vector4 aV1, Vector4 aV2, Vector4 aV3, Vector4 aP)
        {
            // Same system as the Vector2 constructor, with W as a fourth component.
            Vector4 v0 = aV2 - aV3, v1 = aV1 - aV3, v2 = aP - aV3;
            float dot00 = v0.X * v0.X + v0.Y * v0.Y + v0.Z * v0.Z + v0.W * v0.W;
            float dot01 = v0.X * v1.X + v0.Y * v1.Y + v0.Z * v1.Z + v0.W * v1.W;
            float dot02 = v0.X * v2.X + v0.Y * v2.Y + v0.Z * v2.Z + v0.W * v2.W;
            float dot11 = v1.X * v1.X + v1.Y * v1.Y + v1.Z * v1.Z + v1.W * v1.W;
            float dot12 = v1.X * v2.X + v1.Y * v2.Y + v1.Z * v2.Z + v1.W * v2.W;
            float invDenom = dot00 * dot11 - dot01 * dot01;
            u = (dot00 * dot12 - dot01 * dot02) / invDenom;
            v = (dot11 * dot02 - dot01 * dot12) / invDenom;
            w = 1.0f - u - v;
            isValid = false;
        }

        /// <summary>
        /// Locate if the point is inside the triangle.
        /// Note it will be true even if the point outside triangle several nanometers.
        /// </summary>
        public bool IsInside
        {
            get
            {
                // Because w = 1 − u − v, requiring u, v and w all non-negative already keeps u and
                // v at most 1.
                return (u >= 0.0f && u <= 1.0f) && (v >= 0.0f && v <= 1.0f) && w >= 0.0f;
            }
        }

        /// <summary>
        /// the barycentric function of 2d coordinates
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <param name="v3"></param>
        /// <returns></returns>
        public Vector2 Interpolate(Vector2 v1, Vector2 v2, Vector2 v3)
        {
            // The weights sum to one, so three equal inputs come back unchanged.
            return (v1 * u) + (v2 * v) + (v3 * w);
        }

        /// <summary>
        /// the barycentric function of 3d coordinates
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <param name="v3"></param>
        /// <returns></returns>
        public Vector3 Interpolate(Vector3 v1, Vector3 v2, Vector3 v3)
        {
            return (v1 * u) + (v2 * v) + (v3 * w);
        }

        /// <summary>
        /// the barycentric function of 3d+1d coordinates
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <param name="v3"></param>
        /// <returns></returns>
        public Vector4 Interpolate(Vector4 v1, Vector4 v2, Vector4 v3)
        {
            return (v1 * u) + (v2 * v) + (v3 * w);
        }
    }

    public class CurvatureCalculator
    {
        #region privates
        /// <summary>
        /// Returns the triangle's interior angles in degrees at the centre, p1 and p2, plus its
        /// three side lengths named by their end points.
        /// </summary>
        static void get_triangle_angles(Vector3 center_point, Vector3 p1, Vector3 p2, out float angleP0, out float angleP1, out float angleP2, out float p1p2, out float p0p2, out float p0p1)
        {
            p0p1 = (float)Math.Sqrt((center_point.X - p1.X) * (center_point.X - p1.X) + (center_point.Y - p1.Y) * (center_point.Y - p1.Y) + (center_point.Z - p1.Z) * (center_point.Z - p1.Z));
            p1p2 = (float)Math.Sqrt((p2.X - p1.X) * (p2.X - p1.X) + (p2.Y - p1.Y) * (p2.Y - p1.Y) + (p2.Z - p1.Z) * (p2.Z - p1.Z));
            p0p2 = (float)Math.Sqrt((center_point.X - p2.X) * (center_point.X - p2.X) + (center_point.Y - p2.Y) * (center_point.Y - p2.Y) + (center_point.Z - p2.Z) * (center_point.Z - p2.Z));

            // Law of cosines: dot_p0 is the cosine of the angle at p1, facing side p0p2, and
            // dot_p2 the cosine at p2, so they feed angleP1 and angleP2.
            float dot_p0 = (p0p1 * p0p1 + p1p2 * p1p2 - p0p2 * p0p2) / 2.0f / p0p1 / p1p2;
            float dot_p2 = (p0p2 * p0p2 + p1p2 * p1p2 - p0p1 * p0p1) / 2.0f / p0p2 / p1p2;

            float f_comparition = 0.0000001f;//浮点数1.0取近似后，与原来的1.0不再相等，导致angle1超过90.0的返回值，从而导致fit难以收敛

            // A zero side length divides by zero; e.g. p1 equal to p2 gives p1p2 = 0, and both
            // cosines become 0/0, which is NaN.
            if (!Single.IsInfinity(dot_p0) && !Single.IsNaN(dot_p0) && !Single.IsInfinity(dot_p2) && !Single.IsNaN(dot_p2))
            {
                // Rounding can push a cosine slightly past ±1; such values are pulled just inside
                // the [-1, 1] range.
                if (dot_p0 < -1.0f) dot_p0 = -1.0f + f_comparition;
                if (dot_p0 > 1.0f) dot_p0 = 1.0f - f_comparition;
                if (dot_p2 < -1.0f) dot_p2 = -1.0f + f_comparition;
                if (dot_p2 > 1.0f) dot_p2 = 1.0f - f_comparition;

                // The 180/π factor converts to degrees, and the centre angle is the remainder, so
                // the three angles always sum to 180.
                angleP1 = (float)Geometry.DotToAngle(dot_p0) * 180.0f / (float)Math.PI;
                angleP2 = (float)Geometry.DotToAngle(dot_p2) * 180.0f / (float)Math.PI;
                angleP0 = 180.0f - angleP1 - angleP2;
            }
            else //三个点的重叠了,三个点的距离相等
            {
                // The strictly shortest side is treated as collapsed: the angle facing it is 0 and
                // the other two are 90, e.g. p1 == p2 gives angleP0 = 0. With no strictly shortest
                // side, as when all three points coincide, every angle is 60.
                if (p1p2 < p0p1 && p1p2 < p0p2)
                {
                    angleP0 = 0;
                    angleP1 = 90.0f;
                    angleP2 = 90.0f;
                }
                else
                    if (p0p2 < p0p1 && p0p2 < p1p2)
                    {
                        angleP0 = 90f;
                        angleP1 = 0;
                        angleP2 = 90f;
                    }
                    else
                        if (p0p1 < p0p2 && p0p1 < p1p2)
                        {
                            angleP0 = 90f;
                            angleP1 = 90f;
                            angleP2 = 0;
                        }
                        else//三点共线
                        {
                            angleP0 = 60;
                            angleP1 = 60;
                            angleP2 = 60;
                        }
            }
        }
        /// <summary>
        /// Angles are in degrees; the caller keeps angleP0 above zero so the sine in the
        /// circumradius is not zero.
        /// </summary>
        static void get_triangle_area(float angleP0, float angleP1, float angleP2, float p1p2, float p0p2, float p0p1, out float Area)
        {
            //利用正弦定理求三角形的外接圆半径
            float r = p1p2 / (2.0f * (float)Math.Sin(angleP0 / 180.0f * (float)Math.PI));
            // Example, an equilateral triangle of side 1: r = 1/(2·sin 60°) ≈ 0.577, each side
            // term is √(0.333 − 0.25)·1/4 ≈ 0.072, and the sum 0.144 is one third of the full area
            // 0.433.
            if (angleP0 < 90.0f && angleP1 < 90.0f && angleP2 < 90.0f)
            {
                // For a triangle with no obtuse angle, the centre's share is the two circumcentre
                // triangles on its sides. Each is half a side length times the distance from the
                // circumcentre to that side's midpoint.
                Area = (float)Math.Sqrt(r * r - p0p1 * p0p1 / 4.0f) * p0p1 / 4.0f + (float)Math.Sqrt(r * r - p0p2 * p0p2 / 4.0f) * p0p2 / 4.0f;
            }
            else if (angleP0 < 90.0f)
            {
                // For an obtuse angle at a neighbour vertex, this is abc/(4r), the full triangle
                // area, quartered.
                Area = (p1p2 * p0p1 * p0p2) / (4.0f * r) / 4.0f;
            }
            else
            {
                // When the centre's angle is 90 or more, it takes half the triangle's area rather
                // than a quarter.
                Area = (p1p2 * p0p1 * p0p2) / (4.0f * r) / 2.0f;//4.0f 代表 的是链接锐角顶点形成的矩形的面积等于外接矩形的ancho
            }
        }
        #endregion

        /// <summary>
        /// mean curvature and gaussian curvature,返回值中，平均曲率 = （k1+k2）/2 ，高斯曲率 = k1*k2
        /// </summary>
        /// <param name="center_point"></param>
        /// <param name="knn_points"></param>
        /// <returns></returns>
        public static void get_curcature(Vector3 center_point, Vector3 center_normal, Vector3[] knn_points, out float KH, out float KG, out float K1, out float K2)
        {
            KH = 0.0f;
            KG = 0.0f;
            int n = knn_points.Length;
            float[] areas = new float[n];
            float[] angleP0s = new float[n], angleP1s = new float[n], angleP2s = new float[n];
            float A;
            // Entry i and entry i + 1, with the last wrapping to the first, form triangle i with
            // the centre, so the order of knn_points decides which triangles are used.
            for (int i = 0; i < n; i++)
            {
                Vector3 current_point = knn_points[i];
                Vector3 next_point;
                if (i == n - 1)
                {
                    next_point = knn_points[0];
                }
                else
                {
                    next_point = knn_points[i + 1];
                }
                float angleP0, angleP1, angleP2, p1p2, p0p2, p0p1;
                get_triangle_angles(center_point, current_point, next_point, out angleP0, out angleP1, out angleP2, out p1p2, out p0p2, out p0p1);
                // Radians are stored before the zero bump below, so only the area call sees the
                // 0.000001 value.
                angleP0s[i] = angleP0 * (float)Math.PI / 180.0f;
                angleP1s[i] = angleP1 * (float)Math.PI / 180.0f;
                angleP2s[i] = angleP2 * (float)Math.PI / 180.0f;
                if (angleP0 == 0) { angleP0 = 0.000001f; }
                if (p1p2 == 0.0f) { areas[i] = 0.0f; } else { get_triangle_area(angleP0, angleP1, angleP2, p1p2, p0p2, p0p1, out areas[i]); }
            }

            for (int i = 0; i < n; i++)
            {
                float alpha, beta;
                // alpha is the angle at knn[i−1] in the previous triangle and beta the angle at
                // knn[i+1] in this one; both face the edge from the centre to knn[i]. For i = 0
                // the previous triangle is the wrap-around one, n − 1.
                if (i == 0)
                {
                    alpha = angleP1s[n - 1];
                    beta = angleP2s[i];
                }
                else
                {
                    alpha = angleP1s[i - 1];
                    beta = angleP2s[i];
                }

                Vector3 e = knn_points[i] - center_point;
                //平均曲率
                float KH_ =  KH + (1.0f / (float)Math.Tan(alpha) + 1.0f / (float)Math.Tan(beta)) * Vector3.Dot(e, center_normal); //scrip 用1.0f代替N(q)
                
                // A blown-up cotangent, e.g. from a zero angle, would make the sum infinite or
                // NaN, so that neighbour's term is dropped and the running sum is kept.
                if (!Single.IsInfinity(KH_) && !Single.IsNaN(KH_))
                {
                    KH = KH_;
                }
                //高斯曲率
                KG += angleP0s[i];
            }
            float A_ = 0.0f;
            for (int i = 0; i < n; i++)
            {
                A_ += areas[i];
            }
            A = A_;
            // Mean curvature is the cotangent sum over four times the summed area.
            KH = KH / (4.0f * A);
            // KG now holds the total angle around the centre, so this is the angle deficit over
            // the area; angles summing to exactly 2π give KG = 0.
            KG = (2.0f * (float)Math.PI - KG) / A;
            // Zero area, including an empty knn_points where KH is 0/0, makes a result infinite or
            // NaN, and KG > KH² would need the root of a negative number. Either way K1 and K2
            // become zero, while KH and KG keep their computed values.
            if (Single.IsInfinity(KH) || Single.IsNaN(KH) || Single.IsInfinity(KG) || Single.IsNaN(KG)|| KG > KH * KH)
            {
                K1 = K2 = 0;
            }
            else
            {
                // K1 and K2 are the roots of k² − 2·KH·k + KG, so their mean is KH and their
                // product KG; e.g. KH = 2 and KG = 3 give K1 = 3 and K2 = 1.
                K1 = KH + (float)Math.Sqrt(KH * KH - KG);
                K2 = KH - (float)Math.Sqrt(KH * KH - KG);
            }
        }
    }
}
