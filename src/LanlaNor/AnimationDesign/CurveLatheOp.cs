using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Curve sampling shared by the spline modelling tools (lathe, loft, slide, tube, path modify,
    /// extrude along curve, curve chamfer). GetCurveDividPoints divides a spline into sample
    /// points and gives, per sample: the position, its place on the curve (fraction of the length,
    /// 0..1), the texture coordinate along the curve, the unit tangent, the second derivative,
    /// whether the sample sits on a corner (a smoothing break) and the curve's orientation frame.
    /// </summary>
    public partial class CurveLatheOp
    {
        /// <summary>
        /// Divides the curve into numPoints samples spaced evenly along its length (an open curve
        /// gets both ends, a closed one does not repeat its start). A line-list curve is sampled at
        /// its own points. Results are in world space with worldSpace, in curve space otherwise.
        /// With linear the curve is taken as the straight line from its first to its last point.
        /// lookupMoveScaleCurve is not used by the sampling.
        /// </summary>
        public static void GetCurveDividPoints(CurveCharacter curveCharacter, Curve curve, int numPoints, bool worldSpace, CurveCharacter lookupMoveScaleCurve, bool linear,
            out Vector3[] points, out float[] posInCurve, out ArrayList txMapValues, out ArrayList tangents, out ArrayList tangentsDT, out ArrayList smoothBreaks, out ArrayList refMatrices)
        {
            DivideCurve(curveCharacter, curve, numPoints, null, 1f, curveCharacter.lineList, linear, worldSpace,
                out points, out posInCurve, out txMapValues, out tangents, out tangentsDT, out smoothBreaks, out refMatrices);
        }

        /// <summary>
        /// As the short form, over the first lengthPercent (0..1) of the curve. The two flags
        /// after lengthPercent are not used by the sampling.
        /// </summary>
        public static void GetCurveDividPoints(float lengthPercent, bool optionA, bool optionB, CurveCharacter curveCharacter, Curve curve, int numPoints, bool worldSpace,
            CurveCharacter lookupMoveScaleCurve, bool linear,
            out Vector3[] points, out float[] posInCurve, out ArrayList txMapValues, out ArrayList tangents, out ArrayList tangentsDT, out ArrayList smoothBreaks, out ArrayList refMatrices)
        {
            DivideCurve(curveCharacter, curve, numPoints, null, lengthPercent, curveCharacter.lineList, linear, worldSpace,
                out points, out posInCurve, out txMapValues, out tangents, out tangentsDT, out smoothBreaks, out refMatrices);
        }

        /// <summary>
        /// World-space division over the first lengthPercent of the curve. positionsInCurve, when
        /// given, sets the samples' places (fractions of the length) and numPoints is ignored. A
        /// line-list curve is sampled at its own points unless naturalizeLineList asks to treat it
        /// as a smooth curve. The remaining flags and lookupMoveScaleCurve are not used by the
        /// sampling.
        /// </summary>
        public static void GetCurveDividPoints(float lengthPercent, bool optionA, bool ignoreBluntPt, bool naturalizeLineList, CurveCharacter curveCharacter, Curve curve,
            int numPoints, float[] positionsInCurve, bool tangentSpaceMatrices, bool scaleAtLineListCorners, bool optionF, CurveCharacter lookupMoveScaleCurve, bool divideTwice,
            out Vector3[] points, out float[] posInCurve, out ArrayList txMapValues, out ArrayList tangents, out ArrayList tangentsDT, out ArrayList smoothBreaks, out ArrayList refMatrices)
        {
            DivideCurve(curveCharacter, curve, numPoints, positionsInCurve, lengthPercent, curveCharacter.lineList && !naturalizeLineList, false, true,
                out points, out posInCurve, out txMapValues, out tangents, out tangentsDT, out smoothBreaks, out refMatrices);
        }

        /// <summary>The form above with a leading simplified-path flag, which the sampling does not use.</summary>
        public static void GetCurveDividPoints(bool simplifiedPath, float lengthPercent, bool optionA, bool ignoreBluntPt, bool naturalizeLineList, CurveCharacter curveCharacter, Curve curve,
            int numPoints, float[] positionsInCurve, bool tangentSpaceMatrices, bool scaleAtLineListCorners, bool optionF, CurveCharacter lookupMoveScaleCurve, bool divideTwice,
            out Vector3[] points, out float[] posInCurve, out ArrayList txMapValues, out ArrayList tangents, out ArrayList tangentsDT, out ArrayList smoothBreaks, out ArrayList refMatrices)
        {
            GetCurveDividPoints(lengthPercent, optionA, ignoreBluntPt, naturalizeLineList, curveCharacter, curve, numPoints, positionsInCurve, tangentSpaceMatrices, scaleAtLineListCorners, optionF,
                lookupMoveScaleCurve, divideTwice, out points, out posInCurve, out txMapValues, out tangents, out tangentsDT, out smoothBreaks, out refMatrices);
        }

        /// <summary>The form above with three leading flags, which the sampling does not use.</summary>
        public static void GetCurveDividPoints(bool simplifiedPath, bool avoidSmallCurveFeatures, bool optionC, float lengthPercent, bool optionA, bool ignoreBluntPt, bool naturalizeLineList,
            CurveCharacter curveCharacter, Curve curve, int numPoints, float[] positionsInCurve, bool tangentSpaceMatrices, bool scaleAtLineListCorners, bool optionF,
            CurveCharacter lookupMoveScaleCurve, bool divideTwice,
            out Vector3[] points, out float[] posInCurve, out ArrayList txMapValues, out ArrayList tangents, out ArrayList tangentsDT, out ArrayList smoothBreaks, out ArrayList refMatrices)
        {
            GetCurveDividPoints(lengthPercent, optionA, ignoreBluntPt, naturalizeLineList, curveCharacter, curve, numPoints, positionsInCurve, tangentSpaceMatrices, scaleAtLineListCorners, optionF,
                lookupMoveScaleCurve, divideTwice, out points, out posInCurve, out txMapValues, out tangents, out tangentsDT, out smoothBreaks, out refMatrices);
        }

        /// <summary>
        /// The form above with one more flag; smoothBreaksIn, when it has one entry per sample,
        /// gives the corner flags instead of the computed ones.
        /// </summary>
        public static void GetCurveDividPoints(bool simplifiedPath, bool avoidSmallCurveFeatures, bool optionC, float lengthPercent, bool optionA, bool ignoreBluntPt, bool naturalizeLineList,
            CurveCharacter curveCharacter, Curve curve, int numPoints, float[] positionsInCurve, bool tangentSpaceMatrices, bool scaleAtLineListCorners, bool usingAdaptiveResolution,
            CurveCharacter parentCharacter, bool correctSelfCollision, bool optionG,
            out Vector3[] points, out float[] posInCurve, out ArrayList txMapValues, out ArrayList tangents, out ArrayList tangentsDT, out ArrayList smoothBreaks,
            ArrayList smoothBreaksIn, out ArrayList refMatrices)
        {
            GetCurveDividPoints(lengthPercent, optionA, ignoreBluntPt, naturalizeLineList, curveCharacter, curve, numPoints, positionsInCurve, tangentSpaceMatrices, scaleAtLineListCorners,
                usingAdaptiveResolution, null, false, out points, out posInCurve, out txMapValues, out tangents, out tangentsDT, out smoothBreaks, out refMatrices);
            if (smoothBreaksIn != null && smoothBreaksIn.Count == smoothBreaks.Count)
            {
                smoothBreaks = new ArrayList(smoothBreaksIn);
            }
        }

        /// <summary>
        /// The sampler behind all forms. Places are fractions of the curve length, scaled by
        /// lengthPercent; an open curve's samples run from 0 to 1, a closed curve's stop one step
        /// short of 1. A sample is a smoothing break when it sits on an inner point of the curve
        /// whose incoming and outgoing directions differ by more than the hard edge threshold.
        /// </summary>
        private static void DivideCurve(CurveCharacter curveCharacter, Curve curve, int numPoints, float[] positionsIn, float lengthPercent, bool atCurvePoints, bool linear, bool worldSpace,
            out Vector3[] points, out float[] posInCurve, out ArrayList txMapValues, out ArrayList tangents, out ArrayList tangentsDT, out ArrayList smoothBreaks, out ArrayList refMatrices)
        {
            bool closed = curve.isEnclosed;
            float totalLength = curve.TotalLength;
            float[] us;
            if (positionsIn != null)
            {
                us = (float[])positionsIn.Clone();
            }
            else if (atCurvePoints && curve.points.Count > 1 && totalLength > 0f && curve.segLengths.Length >= curve.points.Count - 1)
            {
                // Cumulative segment lengths give each point's place on the curve.
                us = new float[curve.points.Count];
                for (int i = 1; i < us.Length; i++)
                {
                    us[i] = curve.segLengths[i - 1] / totalLength;
                }
            }
            else
            {
                int n = Math.Max(0, numPoints);
                us = new float[n];
                for (int i = 0; i < n; i++)
                {
                    us[i] = closed ? (float)i / n : (n > 1 ? (float)i / (n - 1) : 0f);
                }
            }

            points = new Vector3[us.Length];
            posInCurve = new float[us.Length];
            txMapValues = new ArrayList();
            tangents = new ArrayList();
            tangentsDT = new ArrayList();
            smoothBreaks = new ArrayList();
            refMatrices = new ArrayList();

            Matrix matWorld = worldSpace ? curveCharacter.GetCurveSpaceMatrix() : Matrix.Identity;
            Vector3 firstPt = curve.points.Count > 0 ? ((CubicPoint)curve.points[0]).vPos : Vector3.Zero;
            Vector3 lastPt = curve.points.Count > 0 ? ((CubicPoint)curve.points[curve.points.Count - 1]).vPos : Vector3.Zero;
            if (curve.points.Count > 1)
            {
                curveCharacter.CreateCurvePointMatrixInfos(0);
            }
            float breakCos = (float)Math.Cos(Geometry.DegreeToRadian(AnimationDesignGraphicWindow.hardEdgeThresholdAngle));

            for (int i = 0; i < us.Length; i++)
            {
                float u = us[i] * lengthPercent;
                Vector3 pos, tangent, tangentDT;
                if (linear)
                {
                    pos = Vector3.Lerp(firstPt, lastPt, u);
                    tangent = lastPt - firstPt;
                    tangentDT = Vector3.Zero;
                }
                else
                {
                    int segmentIndex;
                    Curve.GetPoint(curve, u, out pos, out tangent, out tangentDT, out segmentIndex);
                }
                points[i] = Vector3.TransformCoordinate(pos, matWorld);
                posInCurve[i] = u;
                txMapValues.Add(u);
                tangents.Add(My3DUtil.NormalizeVector3(Vector3.TransformNormal(tangent, matWorld)));
                tangentsDT.Add(Vector3.TransformNormal(tangentDT, matWorld));
                smoothBreaks.Add(!linear && IsCornerAt(curve, u, totalLength, breakCos));
                refMatrices.Add(curve.points.Count > 1 ? curveCharacter.GetOrientationMatrix(0, u) : null);
            }
        }

        /// <summary>True when u (fraction of the length) is on an inner curve point with a corner.</summary>
        private static bool IsCornerAt(Curve curve, float u, float totalLength, float breakCos)
        {
            if (totalLength <= 0f || curve.points.Count < 3 && !curve.isEnclosed)
            {
                return false;
            }
            float at = u * totalLength;
            float eps = 1e-4f * totalLength;
            bool onPoint = at < eps || Math.Abs(at - totalLength) < eps;
            for (int k = 0; k < curve.segLengths.Length - 1 && !onPoint; k++)
            {
                onPoint = Math.Abs(curve.segLengths[k] - at) < eps;
            }
            if (!onPoint || (!curve.isEnclosed && (at < eps || Math.Abs(at - totalLength) < eps)))
            {
                return false;
            }
            // Directions just before and just after the point.
            float d = 2f * eps / totalLength;
            Vector3 pBefore, pAt, pAfter, t, tDT;
            int seg;
            Curve.GetPoint(curve, u - d, out pBefore, out t, out tDT, out seg);
            Curve.GetPoint(curve, u, out pAt, out t, out tDT, out seg);
            Curve.GetPoint(curve, u + d, out pAfter, out t, out tDT, out seg);
            Vector3 dirIn = My3DUtil.NormalizeVector3(pAt - pBefore);
            Vector3 dirOut = My3DUtil.NormalizeVector3(pAfter - pAt);
            if (dirIn == Vector3.Zero || dirOut == Vector3.Zero)
            {
                return false;
            }
            return Vector3.Dot(dirIn, dirOut) < breakCos;
        }
    }
}
