using System;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Lookup-curve reading for the spline modelling tools. A lookup curve is an open curve read
    /// as a graph, as VertexPathRigOp builds its scale curves: its world X runs along the path
    /// (first point = path start, last point = path end) and its world Y gives the value.
    /// </summary>
    public partial class CurveLatheOp
    {
        /// <summary>Scale factor at pos (0..1 along the path): the curve's Y there over its Y at the first point.</summary>
        public static float GetScaleOffsetFromCurve(CurveCharacter lookupCurve, float pos)
        {
            return GetScaleOffsetFromCurve(lookupCurve, pos, false);
        }

        /// <summary>
        /// As above; with yzPlane the curve is read in the YZ plane, its Z running along the
        /// path instead of its X. A first point at height 0 gives the plain height as the scale.
        /// </summary>
        public static float GetScaleOffsetFromCurve(CurveCharacter lookupCurve, float pos, bool yzPlane)
        {
            Vector3 first, last;
            Vector3 pt = GetLookupPoint(lookupCurve, pos, yzPlane, out first, out last);
            if (Math.Abs(first.Y) < My3DUtil.generalSnapRange)
            {
                return pt.Y;
            }
            return pt.Y / first.Y;
        }

        /// <summary>
        /// Radius offset at pos: the curve's height above its first point, scaled by how much
        /// longer the path (pathLength) is than the curve's run, so the curve's shape is kept.
        /// </summary>
        public static float GetXOffsetFromCurve(CurveCharacter lookupCurve, float pos, float pathLength)
        {
            Vector3 first, last;
            Vector3 pt = GetLookupPoint(lookupCurve, pos, false, out first, out last);
            float run = Math.Abs(last.X - first.X);
            if (run < My3DUtil.generalSnapRange)
            {
                return pt.Y - first.Y;
            }
            return (pt.Y - first.Y) * pathLength / run;
        }

        /// <summary>
        /// Profile blend at pos: the curve's height between its lowest (0) and highest (1) point.
        /// </summary>
        public static float GetInterpulatePosFromCurve(CurveCharacter lookupCurve, float pos)
        {
            Vector3 first, last;
            Vector3 pt = GetLookupPoint(lookupCurve, pos, false, out first, out last);
            Curve curve = (Curve)lookupCurve.curves[0];
            Matrix matWorld = lookupCurve.GetCurveSpaceMatrix();
            float minY = float.MaxValue, maxY = float.MinValue;
            const int samples = 64;
            for (int i = 0; i <= samples; i++)
            {
                float y = SampleLookupCurve(curve, matWorld, (float)i / samples).Y;
                minY = Math.Min(minY, y);
                maxY = Math.Max(maxY, y);
            }
            if (maxY - minY < My3DUtil.generalSnapRange)
            {
                return pos;
            }
            return Math.Max(0f, Math.Min(1f, (pt.Y - minY) / (maxY - minY)));
        }

        /// <summary>
        /// World point of the lookup curve whose run coordinate (X, or Z with yzPlane) lies the
        /// fraction pos of the way from the first to the last point. The run is taken as
        /// monotonic and found by bisection; pos is clamped to 0..1.
        /// </summary>
        private static Vector3 GetLookupPoint(CurveCharacter lookupCurve, float pos, bool yzPlane, out Vector3 first, out Vector3 last)
        {
            Curve curve = (Curve)lookupCurve.curves[0];
            Matrix matWorld = lookupCurve.GetCurveSpaceMatrix();
            first = SampleLookupCurve(curve, matWorld, 0f);
            last = SampleLookupCurve(curve, matWorld, 1f);
            pos = Math.Max(0f, Math.Min(1f, pos));
            float runFirst = yzPlane ? first.Z : first.X;
            float runLast = yzPlane ? last.Z : last.X;
            float target = runFirst + pos * (runLast - runFirst);
            float sign = runLast >= runFirst ? 1f : -1f;

            float lo = 0f, hi = 1f;
            Vector3 pt = pos <= 0f ? first : last;
            if (pos > 0f && pos < 1f)
            {
                for (int i = 0; i < 24; i++)
                {
                    float mid = 0.5f * (lo + hi);
                    pt = SampleLookupCurve(curve, matWorld, mid);
                    float run = yzPlane ? pt.Z : pt.X;
                    if ((run - target) * sign < 0f) lo = mid; else hi = mid;
                }
            }
            return pt;
        }

        /// <summary>World position at u (fraction of the length) of a lookup curve.</summary>
        private static Vector3 SampleLookupCurve(Curve curve, Matrix matWorld, float u)
        {
            Vector3 p, t, tDT;
            int seg;
            Curve.GetPoint(curve, u, out p, out t, out tDT, out seg);
            return Vector3.TransformCoordinate(p, matWorld);
        }
    }
}
