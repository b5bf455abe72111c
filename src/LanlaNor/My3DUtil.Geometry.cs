using System;
using System.Collections;
using System.Drawing;
using SlimDX;

namespace LanlaNor
{
    /// <summary>
    /// Vector, line, plane, triangle and screen-picking helpers.
    /// </summary>
    public static partial class My3DUtil
    {
        #region vectors

        private static float LengthSq(Vector3 v) { return v.X * v.X + v.Y * v.Y + v.Z * v.Z; }

        /// <summary>The vector scaled to length 1; a zero vector stays zero.</summary>
        public static Vector3 NormalizeVector3(Vector3 v)
        {
            float len = v.Length();
            if (len == 0 || float.IsNaN(len))
                return Vector3.Zero;
            return new Vector3(v.X / len, v.Y / len, v.Z / len);
        }

        public static Vector2 NormalizeVector2(Vector2 v)
        {
            float len = v.Length();
            if (len == 0 || float.IsNaN(len))
                return Vector2.Zero;
            return new Vector2(v.X / len, v.Y / len);
        }

        /// <summary>The angle between two vectors in radians, 0..π (0 when either is zero).</summary>
        public static float GetAngleBetweenTwoVectors(Vector3 a, Vector3 b)
        {
            float la = a.Length(), lb = b.Length();
            if (la == 0 || lb == 0)
                return 0f;
            double cos = Vector3.Dot(a, b) / ((double)la * lb);
            return (float)Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos)));
        }

        public static float GetAngleBetweenTwoVectors(Vector2 a, Vector2 b)
        {
            return GetAngleBetweenTwoVectors(new Vector3(a.X, a.Y, 0), new Vector3(b.X, b.Y, 0));
        }

        /// <summary>
        /// The signed angle turning a to b about axis, in radians, -π..π: positive when
        /// a × b points along the axis.
        /// </summary>
        public static float GetAngleBetweenTwoVectors(Vector3 a, Vector3 b, Vector3 axis)
        {
            float angle = GetAngleBetweenTwoVectors(a, b);
            return Vector3.Dot(Vector3.Cross(a, b), axis) < 0 ? -angle : angle;
        }

        /// <summary>As the signed form; with fullCircle the result is 0..2π instead.</summary>
        public static float GetAngleBetweenTwoVectors(Vector3 a, Vector3 b, Vector3 axis, bool fullCircle)
        {
            float angle = GetAngleBetweenTwoVectors(a, b, axis);
            if (fullCircle && angle < 0)
                angle += 2f * (float)Math.PI;
            return angle;
        }

        /// <summary>True when the two vectors point along the same line (either way).</summary>
        public static bool TwoVectorsAlligned(Vector3 a, Vector3 b)
        {
            float la = a.Length(), lb = b.Length();
            if (la == 0 || lb == 0)
                return true;
            return Math.Abs(Vector3.Dot(a, b)) / (la * lb) >= SnapRangeAngleDot;
        }

        public static bool IsTwoVector3NotAligned(Vector3 a, Vector3 b)
        {
            return !TwoVectorsAlligned(a, b);
        }

        /// <summary>True when the vectors differ by less than a tiny fraction of the object size.</summary>
        public static bool IsTwoVectorsIdentical(Vector3 a, Vector3 b, float objectRadius)
        {
            float tolerance = Math.Max(1e-6f, 1e-5f * Math.Abs(objectRadius));
            return (a - b).Length() <= tolerance;
        }

        /// <summary>The unit vector of a × b.</summary>
        public static Vector3 GetUnitVectorFromTwoVectorsByMultyPlying(Vector3 a, Vector3 b)
        {
            return NormalizeVector3(Vector3.Cross(a, b));
        }

        /// <summary>The angle of the point (x along the first axis, y along the second), 0..2π.</summary>
        public static float GetPositionAngleByTwoAxisValues(float x, float y)
        {
            float angle = (float)Math.Atan2(y, x);
            return angle < 0 ? angle + 2f * (float)Math.PI : angle;
        }

        /// <summary>With signed true the angle is -π..π, otherwise 0..2π.</summary>
        public static float GetPositionAngleByTwoAxisValues(float x, float y, bool signed)
        {
            return signed ? (float)Math.Atan2(y, x) : GetPositionAngleByTwoAxisValues(x, y);
        }

        /// <summary>The angle (radians) wrapped into 0..2π (one full turn).</summary>
        public static float ClampAngle0To360(float angle)
        {
            float full = 2f * (float)Math.PI;
            angle = angle % full;
            if (angle < 0)
                angle += full;
            return angle;
        }

        #endregion vectors

        #region lines

        /// <summary>
        /// Distance from p to the line through a and b; ratio is the position of the foot along
        /// a→b (0 at a, 1 at b).
        /// </summary>
        private static float PointLineDistance(Vector3 p, Vector3 a, Vector3 b, out float ratio)
        {
            Vector3 ab = b - a;
            float len2 = LengthSq(ab);
            ratio = len2 == 0 ? 0f : Vector3.Dot(p - a, ab) / len2;
            return (p - (a + ab * ratio)).Length();
        }

        /// <summary>
        /// True when p lies within snapRange of the line a-b; with withinSegment the foot of p must
        /// also lie between a and b. ratio gives the foot's position along a→b.
        /// </summary>
        public static bool PointSnapsToLine(Vector3 p, Vector3 a, Vector3 b, float snapRange, bool withinSegment, out float ratio)
        {
            float dist = PointLineDistance(p, a, b, out ratio);
            if (dist > snapRange)
                return false;
            if (withinSegment)
            {
                float len = (b - a).Length();
                float r = len == 0 ? 0f : snapRange / len;
                if (ratio < -r || ratio > 1f + r)
                    return false;
            }
            return true;
        }

        /// <summary>Distance from p to the infinite line through a and b.</summary>
        public static float GetPointToLineDistance(Vector3 p, Vector3 a, Vector3 b)
        {
            float ratio;
            return PointLineDistance(p, a, b, out ratio);
        }

        /// <summary>Distance from p to the infinite 2D line through a and b.</summary>
        public static float GetPointToLineDistance(Vector2 p, Vector2 a, Vector2 b)
        {
            return GetPointToLineDistance(new Vector3(p.X, p.Y, 0), new Vector3(a.X, a.Y, 0), new Vector3(b.X, b.Y, 0));
        }

        /// <summary>
        /// Distance from p to the line a-b; closest receives the nearest point. With
        /// withinSegment the nearest point is kept between a and b.
        /// </summary>
        public static float GetPointToLineDistance(Vector3 p, Vector3 a, Vector3 b, bool withinSegment, ref Vector3 closest)
        {
            float ratio;
            PointLineDistance(p, a, b, out ratio);
            if (withinSegment)
                ratio = Math.Max(0f, Math.Min(1f, ratio));
            closest = a + (b - a) * ratio;
            return (p - closest).Length();
        }

        /// <summary>The foot of p on the line through linePt along lineDir.</summary>
        public static void GetNeareastPointOnLineTangent(Vector3 p, Vector3 linePt, Vector3 lineDir, ref Vector3 result)
        {
            float len2 = LengthSq(lineDir);
            if (len2 == 0)
            {
                result = linePt;
                return;
            }
            result = linePt + lineDir * (Vector3.Dot(p - linePt, lineDir) / len2);
        }

        /// <summary>The nearest point to p on the segment a-b; true when its foot lies on the segment.</summary>
        public static bool GetNeareastPointOnLine(Vector3 p, Vector3 a, Vector3 b, out Vector3 result)
        {
            float ratio;
            PointLineDistance(p, a, b, out ratio);
            bool inside = ratio >= 0 && ratio <= 1;
            result = a + (b - a) * Math.Max(0f, Math.Min(1f, ratio));
            return inside;
        }

        public static bool GetNeareastPointOnLine(Vector2 p, Vector2 a, Vector2 b, out Vector2 result)
        {
            Vector3 r;
            bool inside = GetNeareastPointOnLine(new Vector3(p.X, p.Y, 0), new Vector3(a.X, a.Y, 0), new Vector3(b.X, b.Y, 0), out r);
            result = new Vector2(r.X, r.Y);
            return inside;
        }

        /// <summary>
        /// Closest points of the lines p1-p2 and p3-p4: the first out value (t2) is the position along
        /// p3-p4, the second (t1) along p1-p2 (0..1 on the segment). False when the lines are parallel
        /// or pass farther apart than tolerance (a tolerance of 0 accepts any distance).
        /// </summary>
        public static bool GetCrossLineIntersectPosition(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, float tolerance, out float t2, out float t1)
        {
            Vector3 d1 = p2 - p1, d2 = p4 - p3, r = p1 - p3;
            float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r);
            float c = Vector3.Dot(d1, r), b = Vector3.Dot(d1, d2);
            float denom = a * e - b * b;
            t1 = 0;
            t2 = 0;
            if (a == 0 || e == 0 || Math.Abs(denom) <= 1e-12f * a * e)
                return false;
            t1 = (b * f - c * e) / denom;
            t2 = (a * f - b * c) / denom;
            if (tolerance > 0)
            {
                Vector3 c1 = p1 + d1 * t1, c2 = p3 + d2 * t2;
                if ((c1 - c2).Length() > tolerance)
                    return false;
            }
            return true;
        }

        /// <summary>The point on line a-b closest to line c-d (the crossing point when they meet).</summary>
        public static bool GetCrossLineInterceptPoint(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float tolerance, out Vector3 intercept)
        {
            float t1, t2;
            if (!GetCrossLineIntersectPosition(a, b, c, d, tolerance, out t2, out t1))
            {
                intercept = Vector3.Zero;
                return false;
            }
            intercept = a + (b - a) * t1;
            return true;
        }

        /// <summary>True when the 2D segments a-b and c-d cross.</summary>
        public static bool TwoLinesIntersect(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float d1 = Cross2(c, d, a), d2 = Cross2(c, d, b), d3 = Cross2(a, b, c), d4 = Cross2(a, b, d);
            if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0)))
                return true;
            return (d1 == 0 && OnSegment2(c, d, a)) || (d2 == 0 && OnSegment2(c, d, b)) ||
                   (d3 == 0 && OnSegment2(a, b, c)) || (d4 == 0 && OnSegment2(a, b, d));
        }

        private static float Cross2(Vector2 a, Vector2 b, Vector2 p)
        {
            return (b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X);
        }

        private static bool OnSegment2(Vector2 a, Vector2 b, Vector2 p)
        {
            return Math.Min(a.X, b.X) <= p.X && p.X <= Math.Max(a.X, b.X) && Math.Min(a.Y, b.Y) <= p.Y && p.Y <= Math.Max(a.Y, b.Y);
        }

        /// <summary>True when the segments a-b and c-d lie on one line within tolerance and share a stretch.</summary>
        public static bool IsTwoLinesOverlaped(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float tolerance)
        {
            float rc, rd;
            if (PointLineDistance(c, a, b, out rc) > tolerance || PointLineDistance(d, a, b, out rd) > tolerance)
                return false;
            float len = (b - a).Length();
            float eps = len == 0 ? 0 : tolerance / len;
            return Math.Max(rc, rd) > eps && Math.Min(rc, rd) < 1f - eps;
        }

        /// <summary>True when the segments a-b and c-d have the same end points (either order).</summary>
        public static bool IsTwoLinesIdentical(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float tolerance)
        {
            return ((a - c).Length() <= tolerance && (b - d).Length() <= tolerance) ||
                   ((a - d).Length() <= tolerance && (b - c).Length() <= tolerance);
        }

        /// <summary>True when the segments a-b and c-d cross inside both (ends excluded by tolerance).</summary>
        public static bool LineIntersectWithEachOther_NoParallelCheck(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float tolerance)
        {
            float t1, t2;
            if (!GetCrossLineIntersectPosition(a, b, c, d, tolerance, out t2, out t1))
                return false;
            float e1 = tolerance / Math.Max(1e-20f, (b - a).Length()), e2 = tolerance / Math.Max(1e-20f, (d - c).Length());
            return t1 > e1 && t1 < 1f - e1 && t2 > e2 && t2 < 1f - e2;
        }

        /// <summary>Like the unchecked form, but parallel segments never count as crossing.</summary>
        public static bool LineIntersectWithEachOther_WithParallelCheck(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float tolerance)
        {
            if (TwoVectorsAlligned(b - a, d - c))
                return false;
            return LineIntersectWithEachOther_NoParallelCheck(a, b, c, d, tolerance);
        }

        /// <summary>True when the three points lie on one line (or coincide) within tolerance.</summary>
        public static bool IsThreePointsOnOneLineOrPoint(Vector3 a, Vector3 b, Vector3 c, float tolerance)
        {
            if ((a - b).Length() <= tolerance || (b - c).Length() <= tolerance || (a - c).Length() <= tolerance)
                return true;
            return GetPointToLineDistance(b, a, c) <= tolerance || GetPointToLineDistance(a, b, c) <= tolerance ||
                   GetPointToLineDistance(c, a, b) <= tolerance;
        }

        #endregion lines

        #region planes and rays

        /// <summary>
        /// Intersection of the line through linePt along lineDir with a plane. inRayRange tells
        /// whether the point lies ahead of linePt (along lineDir); parallel whether the line
        /// never meets the plane. Returns false when parallel.
        /// </summary>
        public static bool GetLineAndPlaneIntersetPoint(Vector3 linePt, Vector3 lineDir, Vector3 planePt, Vector3 planeNormal,
            out Vector3 intersection, out bool inRayRange, out bool parallel)
        {
            float denom = Vector3.Dot(lineDir, planeNormal);
            if (Math.Abs(denom) < 1e-12f)
            {
                intersection = Vector3.Zero;
                inRayRange = false;
                parallel = true;
                return false;
            }
            float t = Vector3.Dot(planePt - linePt, planeNormal) / denom;
            intersection = linePt + lineDir * t;
            inRayRange = t >= 0;
            parallel = false;
            return true;
        }

        /// <summary>The same for callers that keep the results in initialized variables.</summary>
        public static bool GetLineAndPlaneIntersetPoint(Vector3 linePt, Vector3 lineDir, Vector3 planePt, Vector3 planeNormal,
            ref Vector3 intersection, ref bool inRayRange, ref bool parallel, bool keepOnMiss = true)
        {
            Vector3 p;
            bool hit, par;
            bool ok = GetLineAndPlaneIntersetPoint(linePt, lineDir, planePt, planeNormal, out p, out hit, out par);
            parallel = par;
            inRayRange = hit;
            if (ok || !keepOnMiss)
                intersection = p;
            return ok;
        }

        /// <summary>Intersection of a line with a plane; false when they are parallel.</summary>
        public static bool GetLineIntersectionPointOnPlane(Vector3 linePt, Vector3 lineDir, Vector3 planePt, Vector3 planeNormal, out Vector3 intersection)
        {
            bool inRange, parallel;
            return GetLineAndPlaneIntersetPoint(linePt, lineDir, planePt, planeNormal, out intersection, out inRange, out parallel);
        }

        /// <summary>The same, leaving intersection unchanged when there is none.</summary>
        public static bool GetLineIntersectionPointOnPlane(Vector3 linePt, Vector3 lineDir, Vector3 planePt, Vector3 planeNormal, ref Vector3 intersection, bool keepOnMiss = true)
        {
            Vector3 p;
            if (!GetLineIntersectionPointOnPlane(linePt, lineDir, planePt, planeNormal, out p))
            {
                if (!keepOnMiss)
                    intersection = p;
                return false;
            }
            intersection = p;
            return true;
        }

        /// <summary>
        /// True when the ray from projectPt along projectDir passes within radius of center.
        /// maxDistance limits how far along the ray (a negative value means no limit).
        /// </summary>
        public static bool IsProjectionLineGoesThroughObject(float maxDistance, Vector3 center, float radius, Vector3 projectPt, Vector3 projectDir)
        {
            float len2 = LengthSq(projectDir);
            if (len2 == 0)
                return (center - projectPt).Length() <= radius;
            float t = Vector3.Dot(center - projectPt, projectDir) / len2;
            Vector3 foot = projectPt + projectDir * t;
            if ((center - foot).Length() > radius)
                return false;
            if (maxDistance >= 0 && t * (float)Math.Sqrt(len2) - radius > maxDistance)
                return false;
            return true;
        }

        /// <summary>
        /// Intersections of the ray from origin along dir with a sphere: i1 the near one, i2 the
        /// far one. False when the ray misses the sphere.
        /// </summary>
        public static bool FindSpereInterSectionPoint(Vector3 origin, Vector3 dir, Vector3 center, float radius, out Vector3 i1, out Vector3 i2)
        {
            Vector3 d = NormalizeVector3(dir);
            Vector3 oc = origin - center;
            float b = Vector3.Dot(oc, d);
            float c = LengthSq(oc) - radius * radius;
            float disc = b * b - c;
            if (disc < 0 || d == Vector3.Zero)
            {
                i1 = i2 = Vector3.Zero;
                return false;
            }
            float s = (float)Math.Sqrt(disc);
            i1 = origin + d * (-b - s);
            i2 = origin + d * (-b + s);
            return true;
        }

        /// <summary>True when the ray hits the triangle (inside its edges, ahead of the ray start).</summary>
        public static bool IsSurfaceTriangleUnderProjection(Vector3 projectionPoint, Vector3 projectionDirection, SurfaceTriangle triangle)
        {
            Vector3 p;
            return RayTriangle(projectionPoint, projectionDirection, triangle, out p);
        }

        /// <summary>Where the ray meets the triangle's plane.</summary>
        public static Vector3 GetSurfaceTriangleProjectionPoint(Vector3 projectionPoint, Vector3 projectionDirection, SurfaceTriangle triangle)
        {
            Vector3 p;
            RayTriangle(projectionPoint, projectionDirection, triangle, out p);
            return p;
        }

        private static bool RayTriangle(Vector3 origin, Vector3 dir, SurfaceTriangle tri, out Vector3 point)
        {
            Vector3 normal = Vector3.Cross(tri.vPt1 - tri.vPt0, tri.vPt2 - tri.vPt0);
            bool inRange, parallel;
            if (!GetLineAndPlaneIntersetPoint(origin, dir, tri.vPt0, normal, out point, out inRange, out parallel))
                return false;
            if (!inRange)
                return false;
            return PointInTriangle3(point, tri.vPt0, tri.vPt1, tri.vPt2, normal);
        }

        private static bool PointInTriangle3(Vector3 p, Vector3 a, Vector3 b, Vector3 c, Vector3 normal)
        {
            float s1 = Vector3.Dot(Vector3.Cross(b - a, p - a), normal);
            float s2 = Vector3.Dot(Vector3.Cross(c - b, p - b), normal);
            float s3 = Vector3.Dot(Vector3.Cross(a - c, p - c), normal);
            return (s1 >= 0 && s2 >= 0 && s3 >= 0) || (s1 <= 0 && s2 <= 0 && s3 <= 0);
        }

        #endregion planes and rays

        #region areas and containment

        /// <summary>True when p lies in the 2D triangle a, b, c (edges included).</summary>
        public static bool IsTriangleContainsPoint(Vector2 p, Vector2 a, Vector2 b, Vector2 c)
        {
            return IsTriangleContainsPoint(p, a, b, c, 0f);
        }

        /// <summary>
        /// True when p lies in the 2D triangle a, b, c or within tolerance of its edges. A triangle
        /// of no area (a plane seen edge-on) holds no point; only its tolerance band counts.
        /// </summary>
        public static bool IsTriangleContainsPoint(Vector2 p, Vector2 a, Vector2 b, Vector2 c, float tolerance)
        {
            float d1 = Cross2(a, b, p), d2 = Cross2(b, c, p), d3 = Cross2(c, a, p);
            bool neg = d1 < 0 || d2 < 0 || d3 < 0, pos = d1 > 0 || d2 > 0 || d3 > 0;
            if (!(neg && pos) && Cross2(a, b, c) != 0)
                return true;
            if (tolerance <= 0)
                return false;
            return DistToSegment2(p, a, b) <= tolerance || DistToSegment2(p, b, c) <= tolerance || DistToSegment2(p, c, a) <= tolerance;
        }

        /// <summary>True when p lies in the 3D triangle a, b, c (seen along its normal).</summary>
        public static bool IsTriangleContainsPoint(Vector3 p, Vector3 a, Vector3 b, Vector3 c, Vector3 normal)
        {
            return PointInTriangle3(p, a, b, c, normal);
        }

        private static float DistToSegment2(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float len2 = Vector2.Dot(ab, ab);
            float t = len2 == 0 ? 0 : Math.Max(0f, Math.Min(1f, Vector2.Dot(p - a, ab) / len2));
            return (p - (a + ab * t)).Length();
        }

        /// <summary>True when p lies in the quadrilateral p1-p2-p3-p4 (any convex or concave order).</summary>
        public static bool IsIregularSquareContainsPoint(Vector2 p, Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
        {
            return IsTriangleContainsPoint(p, p1, p2, p3) || IsTriangleContainsPoint(p, p1, p3, p4);
        }

        /// <summary>True when the screen point lies within tolerance pixels of the segment a-b.</summary>
        public static bool IsScreenPositionOverLine(Point pt, Vector2 a, Vector2 b, int tolerance)
        {
            return DistToSegment2(new Vector2(pt.X, pt.Y), a, b) <= tolerance;
        }

        public static bool IsScreenPositionOverLine(Point pt, Vector3 a, Vector3 b, int tolerance)
        {
            return IsScreenPositionOverLine(pt, new Vector2(a.X, a.Y), new Vector2(b.X, b.Y), tolerance);
        }

        /// <summary>
        /// True when the screen point lies within tolerance of the segment a-b. ratio is the
        /// position of its foot along a→b. Points beyond the ends count only with includeEnds
        /// (then within tolerance of an end point).
        /// </summary>
        public static bool FindMouseOverLinePosition(PointF pt, PointF a, PointF b, float tolerance, bool includeEnds, out float ratio)
        {
            float abx = b.X - a.X, aby = b.Y - a.Y;
            float len2 = abx * abx + aby * aby;
            ratio = len2 == 0 ? 0f : ((pt.X - a.X) * abx + (pt.Y - a.Y) * aby) / len2;
            float t = ratio;
            if (t < 0 || t > 1)
            {
                if (!includeEnds)
                    return false;
                t = Math.Max(0f, Math.Min(1f, t));
            }
            float fx = a.X + abx * t - pt.X, fy = a.Y + aby * t - pt.Y;
            return fx * fx + fy * fy <= tolerance * tolerance;
        }

        public static bool FindMouseOverLinePosition(PointF pt, PointF a, PointF b, float tolerance, out float ratio)
        {
            return FindMouseOverLinePosition(pt, a, b, tolerance, false, out ratio);
        }

        /// <summary>The same for pixel points; closest receives the foot on the segment.</summary>
        public static bool FindMouseOverLinePosition(Point pt, Point a, Point b, float tolerance, bool includeEnds, ref float ratio, ref Vector2 closest)
        {
            float r;
            bool hit = FindMouseOverLinePosition(new PointF(pt.X, pt.Y), new PointF(a.X, a.Y), new PointF(b.X, b.Y), tolerance, includeEnds, out r);
            if (hit)
            {
                ratio = r;
                float t = Math.Max(0f, Math.Min(1f, r));
                closest = new Vector2(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t);
            }
            return hit;
        }

        /// <summary>A region bounded by the polygon of the points.</summary>
        public static Region BuildRegionFromPoints(PointF[] pts)
        {
            using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
            {
                if (pts != null && pts.Length > 2)
                    path.AddPolygon(pts);
                return new Region(path);
            }
        }

        /// <summary>
        /// The selection shape of a lasso: its bounding rectangle, the rectangles the region
        /// consists of, and the region itself.
        /// </summary>
        public static void GetRectanglesFromPts(Point[] pts, out RectangleF regionRectangle, out RectangleF[] regionRectangles, out Region region)
        {
            PointF[] ptsF = pts == null ? null : Array.ConvertAll(pts, p => new PointF(p.X, p.Y));
            GetRectanglesFromPts(ptsF, out regionRectangle, out regionRectangles, out region);
        }

        public static void GetRectanglesFromPts(PointF[] pts, out RectangleF regionRectangle, out RectangleF[] regionRectangles, out Region region)
        {
            region = BuildRegionFromPoints(pts);
            using (System.Drawing.Drawing2D.Matrix identity = new System.Drawing.Drawing2D.Matrix())
            {
                regionRectangles = region.GetRegionScans(identity);
            }
            if (pts == null || pts.Length == 0)
            {
                regionRectangle = RectangleF.Empty;
                return;
            }
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (PointF p in pts)
            {
                minX = Math.Min(minX, p.X);
                minY = Math.Min(minY, p.Y);
                maxX = Math.Max(maxX, p.X);
                maxY = Math.Max(maxY, p.Y);
            }
            regionRectangle = RectangleF.FromLTRB(minX, minY, maxX, maxY);
        }

        private static bool RectsContain(float x, float y, RectangleF boundingRect, RectangleF[] rects)
        {
            if (!boundingRect.Contains(x, y))
                return false;
            if (rects == null)
                return true;
            foreach (RectangleF r in rects)
            {
                if (r.Contains(x, y))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True when every point lies in one of the rectangles (inside the bounding rectangle).
        /// The points' own bounds (minX..maxY) allow a quick rejection.
        /// </summary>
        public static bool RectsContainsAllPoints(PointF[] pts, float minX, float maxX, float minY, float maxY, RectangleF boundingRect, RectangleF[] rects)
        {
            if (minX < boundingRect.Left || maxX > boundingRect.Right || minY < boundingRect.Top || maxY > boundingRect.Bottom)
                return false;
            foreach (PointF p in pts)
            {
                if (!RectsContain(p.X, p.Y, boundingRect, rects))
                    return false;
            }
            return true;
        }

        /// <summary>True when the segment (x1,y1)-(x2,y2) touches one of the rectangles.</summary>
        public static bool RectsContainsOrIntersectsWithLine(int x1, int y1, int x2, int y2, RectangleF boundingRect, RectangleF[] rects)
        {
            RectangleF lineBounds = RectangleF.FromLTRB(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
            if (!boundingRect.IntersectsWith(lineBounds) && !boundingRect.Contains(x1, y1))
                return false;
            RectangleF[] list = rects ?? new RectangleF[] { boundingRect };
            Vector2 a = new Vector2(x1, y1), b = new Vector2(x2, y2);
            foreach (RectangleF r in list)
            {
                if (r.Contains(x1, y1) || r.Contains(x2, y2))
                    return true;
                Vector2 tl = new Vector2(r.Left, r.Top), tr = new Vector2(r.Right, r.Top);
                Vector2 br = new Vector2(r.Right, r.Bottom), bl = new Vector2(r.Left, r.Bottom);
                if (TwoLinesIntersect(a, b, tl, tr) || TwoLinesIntersect(a, b, tr, br) ||
                    TwoLinesIntersect(a, b, br, bl) || TwoLinesIntersect(a, b, bl, tl))
                    return true;
            }
            return false;
        }

        #endregion areas and containment

        #region point sets

        private static Vector3 PositionOf(object item)
        {
            if (item is Vector3)
                return (Vector3)item;
            BaseVertex v = item as BaseVertex;
            if (v != null && v.component != null)
                return v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
            ReferenceVector3 rv = item as ReferenceVector3;
            if (rv != null)
                return rv.v;
            return Vector3.Zero;
        }

        /// <summary>
        /// Centre (average) and normal of a ring of points: the normal is the normalized sum of
        /// the cross products of consecutive points about the centre (Newell's method).
        /// </summary>
        public static void GetRingPointsCenterAndNormal(IList pts, ref Vector3 center, ref Vector3 normal)
        {
            GetRingPointsCenterAndNormal(pts, true, ref center, ref normal);
        }

        /// <summary>With closed false the ring is not closed from the last point back to the first.</summary>
        public static void GetRingPointsCenterAndNormal(IList pts, bool closed, ref Vector3 center, ref Vector3 normal)
        {
            if (pts == null || pts.Count == 0)
                return;
            Vector3 sum = Vector3.Zero;
            foreach (object o in pts)
                sum += PositionOf(o);
            center = sum / pts.Count;
            Vector3 n = Vector3.Zero;
            int count = closed ? pts.Count : pts.Count - 1;
            for (int i = 0; i < count; i++)
            {
                Vector3 a = PositionOf(pts[i]) - center, b = PositionOf(pts[(i + 1) % pts.Count]) - center;
                n += Vector3.Cross(a, b);
            }
            if (n != Vector3.Zero)
                normal = NormalizeVector3(n);
        }

        /// <summary>
        /// Bounding box of the points: its sizes along X, Y and Z, the extent (half diagonal)
        /// and the pivot (centre of the bottom face).
        /// </summary>
        public static void GetBoundingInfo(IList pts, ref float dx, ref float dy, ref float dz, ref float extent, ref Vector3 pivot)
        {
            Vector3 min, max;
            if (!GetBounds(pts, out min, out max))
                return;
            dx = max.X - min.X;
            dy = max.Y - min.Y;
            dz = max.Z - min.Z;
            extent = 0.5f * (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
            pivot = new Vector3(0.5f * (min.X + max.X), min.Y, 0.5f * (min.Z + max.Z));
        }

        /// <summary>
        /// Bounds of the points on the ground plane: the minimum and size along X and Z, and the
        /// bottom centre. The flags take the top (maxY), the far X and the far Z side instead.
        /// </summary>
        public static void GetBoundingInfo(bool useTop, bool useMaxX, bool useMaxZ, IList pts, ref float minX, ref float deltaX, ref float deltaZ, ref float minZ, ref Vector3 bottomCenter)
        {
            Vector3 min, max;
            if (!GetBounds(pts, out min, out max))
                return;
            minX = useMaxX ? max.X : min.X;
            minZ = useMaxZ ? max.Z : min.Z;
            deltaX = max.X - min.X;
            deltaZ = max.Z - min.Z;
            bottomCenter = new Vector3(0.5f * (min.X + max.X), useTop ? max.Y : min.Y, 0.5f * (min.Z + max.Z));
        }

        private static bool GetBounds(IList pts, out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            if (pts == null || pts.Count == 0)
                return false;
            foreach (object o in pts)
            {
                Vector3 p = PositionOf(o);
                min = new Vector3(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y), Math.Min(min.Z, p.Z));
                max = new Vector3(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y), Math.Max(max.Z, p.Z));
            }
            return true;
        }

        /// <summary>The centre of a bounding box.</summary>
        public static Vector3 GetBoundingCenter(Vector3 min, Vector3 max)
        {
            return 0.5f * (min + max);
        }

        /// <summary>The largest distance from center to any of the points.</summary>
        public static float GetObjectRadius(Vector3 center, Vector3[] pts)
        {
            float r = 0;
            foreach (Vector3 p in pts)
                r = Math.Max(r, (p - center).Length());
            return r;
        }

        /// <summary>
        /// Marks the corners (blunts) of a closed loop of vertices: a vertex is a corner when the
        /// angle between its two loop edges is below maxAngleDegree.
        /// </summary>
        public static void GetBorderBluntInfo(IList vertices, float maxAngleDegree, out bool[] blunts, out int numBlunts)
        {
            GetBorderBluntInfo(vertices, maxAngleDegree, out blunts, out numBlunts, -1);
        }

        /// <summary>With wantedCount >= 0 exactly that many of the sharpest vertices are marked.</summary>
        public static void GetBorderBluntInfo(IList vertices, float maxAngleDegree, out bool[] blunts, out int numBlunts, int wantedCount)
        {
            int n = vertices == null ? 0 : vertices.Count;
            blunts = new bool[n];
            numBlunts = 0;
            if (n < 3)
                return;
            float[] angles = new float[n];
            for (int i = 0; i < n; i++)
            {
                Vector3 p = PositionOf(vertices[i]);
                Vector3 prev = PositionOf(vertices[(i + n - 1) % n]), next = PositionOf(vertices[(i + 1) % n]);
                angles[i] = (float)(GetAngleBetweenTwoVectors(prev - p, next - p) * 180.0 / Math.PI);
            }
            if (wantedCount < 0)
            {
                for (int i = 0; i < n; i++)
                {
                    if (angles[i] < maxAngleDegree)
                    {
                        blunts[i] = true;
                        numBlunts++;
                    }
                }
                return;
            }
            int[] order = new int[n];
            for (int i = 0; i < n; i++)
                order[i] = i;
            Array.Sort((float[])angles.Clone(), order);
            for (int k = 0; k < Math.Min(wantedCount, n); k++)
            {
                blunts[order[k]] = true;
                numBlunts++;
            }
        }

        /// <summary>
        /// The items of a loop from a to b inclusive, going the shorter way round (for an open
        /// loop, the stretch between them).
        /// </summary>
        public static ArrayList GetGapSelection(object a, object b, ArrayList loop)
        {
            ArrayList result = new ArrayList();
            int ia = loop.IndexOf(a), ib = loop.IndexOf(b);
            if (ia < 0 || ib < 0)
                return result;
            int n = loop.Count;
            int forward = (ib - ia + n) % n;
            int backward = (ia - ib + n) % n;
            int step = forward <= backward ? 1 : -1;
            int count = Math.Min(forward, backward);
            for (int k = 0, i = ia; k <= count; k++, i = (i + step + n) % n)
                result.Add(loop[i]);
            return result;
        }

        /// <summary>Trilinear interpolation in a lattice cell from its 8 corners (w along the first axis).</summary>
        public static Vector3 ComputeLatticeValue(Vector3 p000, Vector3 p001, Vector3 p100, Vector3 p101, Vector3 p010, Vector3 p011, Vector3 p110, Vector3 p111,
            float w, float u, float v)
        {
            Vector3 a = Vector3.Lerp(p000, p001, w), b = Vector3.Lerp(p100, p101, w);
            Vector3 c = Vector3.Lerp(p010, p011, w), d = Vector3.Lerp(p110, p111, w);
            Vector3 e = Vector3.Lerp(a, b, u), f = Vector3.Lerp(c, d, u);
            return Vector3.Lerp(e, f, v);
        }

        /// <summary>
        /// One smoothing pass over a height grid: each inner point moves toward the average of
        /// its four neighbours (border points stay); spacing dx, dz keeps X and Z on the grid.
        /// </summary>
        public static Vector3[,] RelaxGridPoints(Vector3[,] grid, float dx, float dz)
        {
            int w = grid.GetLength(0), h = grid.GetLength(1);
            Vector3[,] result = (Vector3[,])grid.Clone();
            for (int i = 1; i < w - 1; i++)
            {
                for (int j = 1; j < h - 1; j++)
                {
                    float y = 0.25f * (grid[i - 1, j].Y + grid[i + 1, j].Y + grid[i, j - 1].Y + grid[i, j + 1].Y);
                    result[i, j] = new Vector3(grid[i, j].X, 0.5f * (grid[i, j].Y + y), grid[i, j].Z);
                }
            }
            return result;
        }

        /// <summary>Normals of a grid surface from central differences of neighbouring points.</summary>
        public static Vector3[,] ComputeGridNormals(Vector3[,] grid)
        {
            int w = grid.GetLength(0), h = grid.GetLength(1);
            Vector3[,] normals = new Vector3[w, h];
            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    Vector3 du = grid[Math.Min(w - 1, i + 1), j] - grid[Math.Max(0, i - 1), j];
                    Vector3 dv = grid[i, Math.Min(h - 1, j + 1)] - grid[i, Math.Max(0, j - 1)];
                    Vector3 n = NormalizeVector3(Vector3.Cross(dv, du));
                    if (n.Y < 0)
                        n = -n;
                    normals[i, j] = n == Vector3.Zero ? new Vector3(0, 1, 0) : n;
                }
            }
            return normals;
        }

        /// <summary>
        /// Tangent and bitangent of a textured triangle (positions p1..p3, texture coordinates
        /// (u1,v1)..(u3,v3)), both normalized.
        /// </summary>
        public static void ComputeTextureTangent(Vector3 p1, Vector3 p2, Vector3 p3, float u1, float u2, float u3, float v1, float v2, float v3,
            out Vector3 tangent, out Vector3 bitangent)
        {
            Vector3 e1 = p2 - p1, e2 = p3 - p1;
            float du1 = u2 - u1, du2 = u3 - u1, dv1 = v2 - v1, dv2 = v3 - v1;
            float det = du1 * dv2 - du2 * dv1;
            if (Math.Abs(det) < 1e-20f)
            {
                tangent = NormalizeVector3(e1);
                bitangent = NormalizeVector3(Vector3.Cross(Vector3.Cross(e1, e2), e1));
                return;
            }
            float r = 1f / det;
            tangent = NormalizeVector3((e1 * dv2 - e2 * dv1) * r);
            bitangent = NormalizeVector3((e2 * du1 - e1 * du2) * r);
        }

        /// <summary>
        /// A point projected to the screen: when it lies behind the eye (w &lt; 0 makes x, y flip
        /// and z leave 0..1) it is pushed far out in its true direction so that clipping stays right.
        /// </summary>
        public static Vector3 CorrectSCRProjectionPoint(Vector3 p)
        {
            if (p.Z >= 0 && p.Z <= 1)
                return p;
            if (p.Z > 1)
                return new Vector3(-p.X * 1e4f, -p.Y * 1e4f, p.Z);
            return p;
        }

        #endregion point sets

        #region screen and world sizes

        /// <summary>
        /// The world-space length that pixelSize pixels span at worldPos in the selected view
        /// (the larger of the X and Y spans).
        /// </summary>
        public static float GetGismoWroldSpaceHalfSizeStatic(AbstractGraphicWindow graphicWindow, Vector3 worldPos, Vector2 pixelSize)
        {
            AbstractGraphicWindow.PresentTarget pt = graphicWindow.selectedPresentTarget;
            if (pt == null)
                return Math.Max(pixelSize.X, pixelSize.Y) * generalSnapRange;
            Matrix proj = pt.matProj;
            float width = Math.Max(1, pt.backBufferWidth), height = Math.Max(1, pt.backBufferHeight);
            float depth = 1f;
            if (proj.M34 != 0)
            {
                Vector3 viewPos = Vector3.TransformCoordinate(worldPos, pt.matView);
                depth = Math.Max(Math.Abs(viewPos.Z), 1e-6f);
            }
            float perPixelX = proj.M11 == 0 ? 0 : 2f * depth / (proj.M11 * width);
            float perPixelY = proj.M22 == 0 ? 0 : 2f * depth / (proj.M22 * height);
            return Math.Max(Math.Abs(pixelSize.X * perPixelX), Math.Abs(pixelSize.Y * perPixelY));
        }

        #endregion screen and world sizes
    }
}
