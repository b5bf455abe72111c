/*
 * Fits the tangents of a CurveCharacter's cubic spline points so that the curve bends smoothly
 * across each point and flattens out at the open ends. It also checks whether points already meet
 * that condition, sets point highlight flags, snapshots and restores curve data, reads point
 * positions and tangents in world space, and hit-tests curve segments against screen rectangles
 * and the mouse. The naturalizing methods form a chain: the public entry points check their
 * preconditions, the private Curve-level overload computes one tangent from the neighbouring
 * points, and ComputeSegmentLength then refreshes the segment lengths. The picking code projects
 * each segment's sample points, vPts, to back-buffer pixels through world, view and projection
 * matrices.
 */
using System;
using System.Drawing;
using SlimDX;
using Microsoft.Win32;
using System.Collections;
using System.Windows.Forms;

using SlimDX.Direct3D9;
using static System.Math;

namespace LanlaNor {
    public partial class CurveCharacter : Character, ICurveHolder {

        /// <summary>
        /// Returns false without changing anything when there is no character, the curve has break
        /// points or is a CB curve, has fewer than two points, the index is out of range, or the
        /// point already passes IsPointNatralized. Callers that naturalize several points in a row
        /// can pass computeSegmentLengthSupressed as true and call ComputeSegmentLength once at the
        /// end.
        /// </summary>
        public static bool NaturalizeAtPoint(CurveCharacter curveCharacter, int curveIndex, int index, bool computeSegmentLengthSupressed) {
            if (curveCharacter == null)
                return false;
            if (curveCharacter.HasCurveBreakPoints == true)
                return false;
            if (curveCharacter.IsCBCurve == true)
                return false;
            Curve curve = curveCharacter.GetCurve(curveIndex);
            if (curve.NumPoints <= 1)
                return  false;
            if (-1 >= index || index >= curve.points.Count)
                return false;
            if (IsPointNatralized(curveCharacter, curveIndex, index) == true)
                return false;
            // Runs the single-point update ten times. When NaturalizeWithOwnMethodEnabledAlways is
            // set, the public overload also updates the adjacent points, so each pass starts from
            // the neighbour tangents written by the pass before.
            for (int i = 0; i < 10; i ++)
                NaturalizeOnePointTangentFromNeighbourPoints(curveCharacter, curveIndex, index);
            if (!computeSegmentLengthSupressed)
                ComputeSegmentLength(curveCharacter, curveIndex);
            return true;
        }
        /// <summary>
        /// Recomputes every tangent of the curve and, on success, returns the indices 0..Count-1 in
        /// modifiedPointsIndexes. On any early return, modifiedPointsIndexes stays null.
        /// </summary>
        public static bool NaturalizeAllTangents(CurveCharacter curveCharacter, int curveIndex, out ArrayList modifiedPointsIndexes) {
            modifiedPointsIndexes = null;
            if (curveCharacter == null)
                return false;
            Curve curve = curveCharacter.GetCurve(curveIndex);
            if (curve.NumPoints <= 1)
                return false;

            // An already natural curve is left alone, unless ModifyNaturalTangentEnabled is set,
            // because the direction and length adjustments below must still run in that case.
            if ((IsNatralized(curveCharacter, curveIndex) == true) && (ModifyNaturalTangentEnabled == false)) {
                return false;
            }

            // handle lockedtangentpt
            Vector3[] leftTangent = new Vector3[curve.points.Count];  // initialized to zero
            Vector3[] rightTangent = new Vector3[curve.points.Count];  // initialized to zero
            // On retopo lines, the tangents of locked points are saved here because
            // CalculateTangentsFromAllPoints overwrites every point. They are written back after
            // the optional adjustments. Unlocked points keep the zero entries, which are never
            // read.
            for (int i = 0; i < curve.points.Count; i++) {
                CubicPoint currPt = (CubicPoint)curve.points[i];
                if (curve.isRetopoLine == true && currPt.TangentLocked) { //locks
                    leftTangent[i] = currPt.inTangent;
                    rightTangent[i] = currPt.outTangent;
                }
            }

                CalculateTangentsFromAllPoints(curveCharacter, curveIndex);

            // All direction adjustments finish before any length adjustment starts, so each length
            // pass sees the final directions of every point.
            if (ModifyNaturalTangentEnabled == true) {
                for (int i = 0; i < curve.points.Count; i++) {
                    ModifyNaturalTangentDirection(curveCharacter, curveIndex, i);
                }
                for (int i = 0; i < curve.points.Count; i++) {
                    ModifyNaturalTangentLength(curveCharacter, curveIndex, i);
                }
            }

            // Restores the saved locked tangents. Segment lengths are computed only after this, so
            // they match the tangents the curve actually ends up with.
            for (int i = 0; i < curve.points.Count; i++) {
                CubicPoint currPt = (CubicPoint)curve.points[i];
                if (curve.isRetopoLine == true && currPt.TangentLocked) {
                    currPt.inTangent = leftTangent[i];
                    currPt.outTangent = rightTangent[i];
                }
            }
            ComputeSegmentLength(curveCharacter, curveIndex);

            // should return a list of all points this operation involved
            modifiedPointsIndexes = new ArrayList();
            for (int i = 0; i < curve.points.Count; i++)
                modifiedPointsIndexes.Add(i);
            return true;
        }
            /// <summary>
            /// Reports true only if every point passes IsPointNatralized. It stops at the first
            /// failure. When NaturalizeWithOwnMethodEnabledAlways is set it always returns false,
            /// so NaturalizeAllTangents never skips its work.
            /// </summary>
            private static bool IsNatralized(CurveCharacter curveCharacter, int curveIndex) {
            if (Curve.NaturalizeWithOwnMethodEnabledAlways == true)
                return false;

            bool isNaturalized = true;
            Curve curve = curveCharacter.GetCurve(curveIndex);
            for (int i = 0; i < curve.points.Count; i ++) {
                if (IsPointNatralized(curveCharacter, curveIndex, i) == false) {
                    isNaturalized = false;
                    break;
                }
            }
            return isNaturalized;
        }
        /// <summary>
        /// A point counts as natural only if its in and out tangents agree (see
        /// IsTwoVectorsTheSame) and neither is zero. An inner point, or any point of an enclosed
        /// curve, must also have matching second derivatives on both sides. An end of an open curve
        /// must have a second derivative that is almost zero. Points on curves with break points or
        /// CB curves never count as natural.
        /// </summary>
        private static bool IsPointNatralized(CurveCharacter curveCharacter, int curveIndex, int index) {
            if (Curve.NaturalizeWithOwnMethodEnabledAlways == true)
                return false;
            if (curveCharacter.HasCurveBreakPoints)
                return false;
            if (curveCharacter.IsCBCurve == true)
                return false;
            Curve curve = curveCharacter.GetCurve(curveIndex);
            int i = index;
            bool isPointNatralized = true;
            CubicPoint currPt = (CubicPoint)curve.points[i];
            if (!IsTwoVectorsTheSame(currPt.inTangent, currPt.outTangent) || currPt.inTangent == Vector3.Zero || currPt.outTangent == Vector3.Zero)
                isPointNatralized = false;
            else {
                if (i == 0 || i == curve.points.Count - 1) {
                    // On an enclosed curve the first and last points are checked like inner
                    // points. Their missing neighbour wraps around to the other end of the list.
                    if (curve.isEnclosed == true) {
                        if (i == 0) {
                            CubicPoint pt0 = (CubicPoint)curve.points[curve.points.Count - 1];
                            CubicPoint pt1 = (CubicPoint)curve.points[0];
                            CubicPoint pt2 = (CubicPoint)curve.points[1];
                            if (IsMiddlePointNatralized(pt0, pt1, pt2) == false)
                                isPointNatralized = false;
                        }
                        else {
                            CubicPoint pt0 = (CubicPoint)curve.points[curve.points.Count - 2];
                            CubicPoint pt1 = (CubicPoint)curve.points[curve.points.Count - 1];
                            CubicPoint pt2 = (CubicPoint)curve.points[0];
                            if (IsMiddlePointNatralized(pt0, pt1, pt2) == false)
                                isPointNatralized = false;
                        }
                    }
                    else if (curve.points.Count > 1) {
                        // A curve with a single point skips this block and keeps isPointNatralized
                        // true.
                        if (i == 0 ) {
                            CubicPoint pt0 = (CubicPoint)curve.points[0];
                            CubicPoint pt1 = (CubicPoint)curve.points[1];
                            Vector3 v = pt0.vPos - pt1.vPos;
                            float segLength = v.Length();

                            if (segLength > 0) {
                                // This is the second derivative of the Hermite segment from pt0 to
                                // pt1 at its start, -6P0+6P1-4T0-2T1. It is zero for a natural
                                // end.
                                Vector3 newTangent = -6 * pt0.vPos + 6 * pt1.vPos - 4 * pt0.outTangent - 2 * pt1.inTangent;
                                // The second derivative is divided by the chord length so the
                                // 0.001 tolerance does not depend on scale. If the two points
                                // coincide, segLength is 0, the check is skipped and the point
                                // counts as natural.
                                if ((newTangent.Length() / segLength) > 0.001f)
                                    isPointNatralized = false;
                            }
                        }
                        else {
                            CubicPoint pt0 = (CubicPoint)curve.points[curve.points.Count - 2];
                            CubicPoint pt1 = (CubicPoint)curve.points[curve.points.Count - 1];
                            Vector3 v = pt0.vPos - pt1.vPos;
                            float segLength = v.Length();

                            if (segLength > 0) {
                                // This is the second derivative of the last segment at its end
                                // point, 6P0-6P1+2T0+4T1.
                                Vector3 newTangent = 6 * pt0.vPos - 6 * pt1.vPos + 2 * pt0.outTangent + 4 * pt1.inTangent;
                                if ((newTangent.Length() / segLength) > 0.001f)
                                    isPointNatralized = false;
                            }
                        }
                    }
                }
                else {
                    CubicPoint pt0 = (CubicPoint)curve.points[i - 1];
                    CubicPoint pt1 = (CubicPoint)curve.points[i];
                    CubicPoint pt2 = (CubicPoint)curve.points[i + 1];

                    if (IsMiddlePointNatralized(pt0, pt1, pt2) == false) {
                        isPointNatralized = false;
                    }
                }

            }
            return isPointNatralized;
        }

        /// <summary>
        /// Compares the second derivative at the end of segment pt0→pt1 (dt01) with the one at the
        /// start of segment pt1→pt2 (dt10). When the two agree, the curvature is continuous through
        /// pt1.
        /// </summary>
        private static bool IsMiddlePointNatralized(CubicPoint pt0, CubicPoint pt1, CubicPoint pt2) {
            if (Curve.NaturalizeWithOwnMethodEnabledAlways == true)
                return false;

            bool isMiddlePointNatralized = true;
            Vector3 dt01 = 6 * pt0.vPos - 6 * pt1.vPos + 2 * pt0.outTangent + 4 * pt1.inTangent;
            Vector3 dt10 = -6 * pt1.vPos + 6 * pt2.vPos - 4 * pt1.outTangent - 2 * pt2.inTangent;
            if (!IsTwoVectorsTheSame(dt01, dt10))
                isMiddlePointNatralized = false;
            return isMiddlePointNatralized;
        }
        /// <summary>
        /// Two vectors count as the same when their lengths differ by at most 10% of the longer one
        /// and the angle between them is at most 1 degree. Example: lengths 10 and 9.5 give 0.5/10
        /// = 0.05, which passes. If one vector is zero and the other is not, the ratio is 1, so
        /// they differ. Two zero vectors count as the same.
        /// </summary>
        private static bool IsTwoVectorsTheSame(Vector3 dt01, Vector3 dt10) {
            bool isTwoTangentsTheSame = true;
            float lengthDt01 = dt01.Length();
            float lengthDt10 = dt10.Length();
            // The guard skips the division when both lengths are zero, which would otherwise give
            // 0/0.
            if (!(lengthDt01 == 0 && lengthDt10 == 0)) {
                if (Abs((lengthDt01 - lengthDt10) / Max(lengthDt01, lengthDt10)) > 0.1F)
                    isTwoTangentsTheSame = false;
            }
            
            // The angle test runs only when both vectors are nonzero, because a zero vector has no
            // direction.
            if (lengthDt01 != 0 && lengthDt10 != 0 && Abs(My3DUtil.GetAngleBetweenTwoVectors(dt01, dt10)) > Geometry.DegreeToRadian(1))
                isTwoTangentsTheSame = false;
            return isTwoTangentsTheSame;
        }
        /// <summary>
        /// Resolves the curve and range-checks the index, then hands the work to the Curve-level
        /// overload. Out-of-range indices and curves with break points are ignored without error.
        /// </summary>
        public static void NaturalizeOnePointTangentFromNeighbourPoints(CurveCharacter curveCharacter, int curveIndex, int index) {
            if (curveCharacter == null)
                return;
            if (curveCharacter.HasCurveBreakPoints)
                return;
            Curve curve = curveCharacter.GetCurve(curveIndex);

            if (-1 < index && index < curve.points.Count) {

                // In this mode the point and its direct neighbours are updated together. The
                // neighbour index wraps on enclosed curves. Example: on an enclosed curve of 5
                // points, index 0 gives the list [0, 4, 1], and index 4 gives [4, 0, 3].
                if (Curve.NaturalizeWithOwnMethodEnabledAlways == true) {
                    ArrayList indices = new ArrayList();
                    if (index == 0) {
                        indices.Add(0);
                        if (curve.isEnclosed == true)
                            indices.Add(curve.points.Count - 1);
                        if (curve.points.Count > 1)
                            indices.Add(1);
                    }
                    else if (index == curve.points.Count - 1) {
                        indices.Add(curve.points.Count - 1);
                        if (curve.isEnclosed)
                            indices.Add(0);
                        if (curve.points.Count > 1)
                            indices.Add(curve.points.Count - 2);
                    }
                    else {
                        indices.Add(index);
                        indices.Add(index - 1);
                        indices.Add(index + 1);
                    }
                    // The list is processed four times, so that changes to the neighbours feed
                    // back into the point. If auto-naturalizing adjacent points is off or
                    // suppressed, the inner loop stops after the first entry, which is always the
                    // point itself.
                    for (int n = 0; n < 4; n ++) {
                        foreach (int i in indices) {
                            NaturalizeOnePointTangentFromNeighbourPoints(curve, i, curveCharacter.lineList);
                            if (curveCharacter.graphicWindow.AutoNaturalizeOnSelectedAdjSplinePointTransforming == false)
                                break;
                            if (AutoNaturalizeOnSelectedAdjSplinePointTransformingSuppressed == true)
                                break;
                        }
                    }
                }
                else
                    NaturalizeOnePointTangentFromNeighbourPoints(curve, index, curveCharacter.lineList);
            }
        }

        /// <summary>
        /// Computes the tangent of one point from its neighbours, applies the optional length
        /// clamp, and then calls AlignTangentToBiTangent. Each neighbour it used is passed in, and
        /// a neighbour it did not use is passed as null.
        /// </summary>
        private static void NaturalizeOnePointTangentFromNeighbourPoints(Curve curve, int index, bool lineList) {
            if (curve.HasCurveBreakPoints == true)
                return;
            if (curve.IsCBCurve == true)
                return;
            if (-1 < index && index < curve.points.Count) {
                CubicPoint cubicPt0 = null;
                CubicPoint cubicPt1 = null;
                CubicPoint cubicPt2 = null;

                cubicPt1 = (CubicPoint)curve.points[index];
                // On an enclosed curve every point has two neighbours. The previous and next
                // indices wrap around the ends of the list.
                if (curve.isEnclosed == true) {
                    int thisIndex = index - 1;
                    if (thisIndex < 0)
                        thisIndex = curve.points.Count - 1;
                    cubicPt0 = (CubicPoint)curve.points[thisIndex];
                    thisIndex = index + 1;
                    if (thisIndex > curve.points.Count - 1)
                        thisIndex = 0;
                    cubicPt2 = (CubicPoint)curve.points[thisIndex];
                    cubicPt1.Tangent = GetMiddlePointTangent(cubicPt0, cubicPt2);
                }
                else if (0 < index && index < curve.points.Count - 1 && curve.points.Count > 2) {
                    // An inner point of an open curve with at least three points uses its two
                    // direct neighbours.
                    int thisIndex = index - 1;
                    cubicPt0 = (CubicPoint)curve.points[thisIndex];
                    thisIndex = index + 1;
                    cubicPt2 = (CubicPoint)curve.points[thisIndex];
                    cubicPt1.Tangent = GetMiddlePointTangent(cubicPt0, cubicPt2);
                }
                else if (curve.points.Count > 1) {
                    if (curve.points.Count > 2) {
                        if (index == 0) {
                            cubicPt2 = (CubicPoint)curve.points[index + 1];
                            // Solves for a zero second derivative at the start of the first
                            // segment: -6P0+6P1-4T-2T1 = 0 gives T = (3(P1-P0)-T1)/2, where T1 is
                            // the next point's in tangent.
                            cubicPt1.Tangent = (-3 * cubicPt1.vPos + 3 * cubicPt2.vPos - cubicPt2.inTangent) * 0.5f;
                        }
                        else if (index == curve.points.Count - 1) {
                            cubicPt0 = (CubicPoint)curve.points[index - 1];
                            // Solves for a zero second derivative at the end of the last segment:
                            // 6P0-6P1+2T0+4T = 0 gives T = (3(P1-P0)-T0)/2, where T0 is the
                            // previous point's out tangent.
                            cubicPt1.Tangent = (-3 * cubicPt0.vPos + 3 * cubicPt1.vPos - cubicPt0.outTangent) * 0.5f;
                        }

                    }
                    else {
                        // With exactly two points, both ends get the same tangent, the straight
                        // chord from point 0 to point 1. The neighbour is still recorded for
                        // AlignTangentToBiTangent.
                        if (index == 0) {
                            cubicPt2 = (CubicPoint)curve.points[index + 1];
                        }
                        else if (index == curve.points.Count - 1) {
                            cubicPt0 = (CubicPoint)curve.points[index - 1];
                        }
                        CubicPoint pt0 = (CubicPoint)curve.points[0];
                        CubicPoint pt1 = (CubicPoint)curve.points[1];
                        cubicPt1.Tangent = pt1.vPos - pt0.vPos;
                    }
                }
                // A point marked isZeroTanent always ends up with a zero tangent, whatever was
                // computed above.
                if (cubicPt1.isZeroTanent)
                    cubicPt1.Tangent = Vector3.Zero;

                // The optional clamp runs after the new tangent is set, so it limits the computed
                // value rather than the old one.
                if (curve.NaturalizeWithOwnMethodEnabled == true)
                    NaturalizeWithOwnMethod(curve, index);
                AlignTangentToBiTangent(cubicPt0, cubicPt1, cubicPt2, index);
            }
        }
        /// <summary>
        /// Gives the middle tangent T that makes the second derivatives match at the middle point.
        /// Setting 6P0-6P1+2T0+4T equal to -6P1+6P2-4T-2T2 gives 8T = 6(P2-P0)-2T0-2T2, so T =
        /// (3(P2-P0)-T0-T2)/4. Here T0 is the front point's out tangent and T2 is the rear point's
        /// in tangent.
        /// </summary>
        private static Vector3 GetMiddlePointTangent(CubicPoint frontPt, CubicPoint rearPt) {
            return ((-3) * frontPt.vPos + 3 * rearPt.vPos - frontPt.outTangent - rearPt.inTangent) * 0.25f;
        }

        /// <summary>
        /// Shortens a point's tangents so that neither is longer than the chord of the segment on
        /// its side. Direction is kept. Example: with an in tangent of length 5 and a previous
        /// chord of length 2, the in tangent is scaled to length 2. On an open curve the first
        /// point has no previous side and the last point has no next side, so those sides are left
        /// unchanged.
        /// </summary>
        public static void NaturalizeWithOwnMethod(Curve curve, int index) {
            if (-1 < index && index < curve.points.Count && curve.points.Count > 1) {
                CubicPoint curPt = (CubicPoint)curve.points[index];
                CubicPoint prevPt = null;
                if (index > 0)
                    prevPt = (CubicPoint)curve.points[index - 1];
                else if (curve.isEnclosed == true)
                    prevPt = (CubicPoint)curve.points[curve.points.Count - 1];
                CubicPoint nextPt = null;
                if (index < curve.points.Count - 1)
                    nextPt = (CubicPoint)curve.points[index + 1];
                else if (curve.isEnclosed == true)
                    nextPt = (CubicPoint)curve.points[0];

                if (prevPt != null) {
                    Vector3 v = curPt.vPos - prevPt.vPos;
                    float prevSegLength = v.Length();
                    if (curPt.inTangent.Length() > prevSegLength)
                        curPt.inTangent = prevSegLength * My3DUtil.NormalizeVector3(curPt.inTangent);
                }
                if (nextPt != null) {
                    Vector3 w = nextPt.vPos - curPt.vPos;
                    float nextSegLength = w.Length();
                    if (curPt.outTangent.Length() > nextSegLength)
                        curPt.outTangent = nextSegLength * My3DUtil.NormalizeVector3(curPt.outTangent);
                }
            }
        }

        /// <summary>
        /// Refreshes the stored segment lengths of one curve. The naturalizing methods call this
        /// after changing tangents, so later length-based lookups match the new shape.
        /// </summary>
        public static void ComputeSegmentLength(CurveCharacter curveCharacter, int curveIndex) {
            curveCharacter.GetCurve(curveIndex).ComputeSegmentLength(curveCharacter.lineList);
        }
        public static void SetCurvePointHighlightStatus(CurveCharacter curveCharacter, int curveIndex, int pointIndex) {
            ArrayList list = new ArrayList();
            list.Add(pointIndex);
            SetCurvePointHighlightStatus(curveCharacter, curveIndex, list);
        }
        /// <summary>
        /// Indices outside the curve's point range are skipped without error. Points not in the
        /// list keep their current flag.
        /// </summary>
        public static void SetCurvePointHighlightStatus(CurveCharacter curveCharacter, int curveIndex, ArrayList indices) {
            if (curveCharacter == null)
                return;
            Curve curve = curveCharacter.GetCurve(curveIndex);
            if (curve == null)
                return;
            foreach (int pointIndex in indices) {
                if (-1 < pointIndex && pointIndex < curve.points.Count)
                    ((CubicPoint)curve.points[pointIndex]).highLighted = true;
            }
        }
        public static void ClearCurvePointHighlightStatus(CurveCharacter curveCharacter, int curveIndex, ArrayList indices) {
            if (curveCharacter == null)
                return;
            Curve curve = curveCharacter.GetCurve(curveIndex);
            if (curve == null)
                return;
            foreach (int pointIndex in indices) {
                if (-1 < pointIndex && pointIndex < curve.points.Count)
                    ((CubicPoint)curve.points[pointIndex]).highLighted = false;
            }
        }
        public static void ClearCurvePointHightLightStatus(CurveCharacter curveCharacter, int curveIndex) {
            if (curveCharacter == null)
                return;
            Curve curve = curveCharacter.GetCurve(curveIndex);
            if (curve == null)
                return;
            for (int i = 0; i < curve.points.Count; i++)
                ((CubicPoint)curve.points[i]).highLighted = false;
        }
        /// <summary>
        /// Clears the highlight flag on every point of every curve of the character.
        /// </summary>
        public static void ClearCurvePointHightLightStatus(CurveCharacter curveCharacter) {
            if (curveCharacter == null)
                return;
            for (int i = 0; i < curveCharacter.curves.Count; i++)
                ClearCurvePointHightLightStatus(curveCharacter, i);
        }
        /// <summary>
        /// Takes a snapshot of every curve: whether it is enclosed, plus a Clone of each point.
        /// SetCurveInfo takes the same pair of arrays to rebuild the curves.
        /// </summary>
        public static void GetCurveInfo(CurveCharacter curveCharacter, out bool[] isEncloseds, out CubicPoint[][] biArrayCubicPts) {
            isEncloseds = new bool[curveCharacter.curves.Count];
            biArrayCubicPts = new CubicPoint[curveCharacter.curves.Count][];
            for (int i = 0; i < curveCharacter.curves.Count; i ++) {
                Curve curve = curveCharacter.GetCurve(i);
                isEncloseds[i] = curve.IsEnclosed;
                biArrayCubicPts[i] = new CubicPoint[curve.points.Count];
                for (int j = 0; j < curve.points.Count; j++)
                    biArrayCubicPts[i][j] = ((CubicPoint)curve.points[j]).Clone();
            }
        }
        /// <summary>
        /// Replaces all curves of the character. The number of curves comes from isEncloseds, so
        /// biArrayCubicPts needs at least that many rows. Points are cloned again, so the caller's
        /// snapshot stays separate from the rebuilt curves.
        /// </summary>
        public static void SetCurveInfo(CurveCharacter curveCharacter, bool[] isEncloseds, CubicPoint[][] biArrayCubicPts) {
            curveCharacter.curves.Clear();
            for (int i = 0; i < isEncloseds.Length; i++) {
                Curve curve = new Curve(curveCharacter);
                curveCharacter.curves.Add(curve);
                curve.isEnclosed = isEncloseds[i];
                foreach (CubicPoint curvePoint in biArrayCubicPts[i])
                    curve.points.Add(curvePoint.Clone());
                // Segments are set up before ComputeObjectRadius runs, and each curve is rebuilt
                // before the next one is added.
                SetupCurveSegment(curveCharacter, i);

                ComputeObjectRadius(curveCharacter, i);
            }
        }
        /// <summary>
        /// Copies the positions and the in and out tangents of one curve into three parallel
        /// arrays, all the length of the point count.
        /// </summary>
        public static void GetCurveInfo(CurveCharacter curveCharacter, int curveIndex, out bool isEnclosed, out Vector3[] curvePointPositions, out Vector3[] curvePointInTangents, out Vector3[] curvePointOutTangents) {
            Curve curve = curveCharacter.GetCurve(curveIndex);
            isEnclosed = curve.isEnclosed;
            curvePointPositions = new Vector3[curve.points.Count];
            curvePointInTangents = new Vector3[curve.points.Count];
            curvePointOutTangents = new Vector3[curve.points.Count];
            for (int i = 0; i < curve.points.Count; i++) {
                curvePointPositions[i] = ((CubicPoint)curve.points[i]).vPos;
                curvePointInTangents[i] = ((CubicPoint)curve.points[i]).inTangent;
                curvePointOutTangents[i] = ((CubicPoint)curve.points[i]).outTangent;
            }
        }
        /// <summary>
        /// Rebuilds one curve from parallel arrays. The point count comes from curvePointPositions,
        /// so both tangent arrays must be at least that long. The points' highlight flags are not
        /// carried over.
        /// </summary>
        public static void SetCurveInfo(CurveCharacter curveCharacter, int curveIndex, bool isEnclosed, Vector3[] curvePointPositions, Vector3[] curvePointInTangents, Vector3[] curvePointOutTangents) {
            Curve curve = curveCharacter.GetCurve(curveIndex);
            curve.points.Clear();
            curve.isEnclosed = isEnclosed;
            for (int i = 0; i < curvePointPositions.Length; i++)
                curve.points.Add(new CubicPoint(curvePointPositions[i], curvePointInTangents[i], curvePointOutTangents[i]));
            SetupCurveSegment(curveCharacter, curveIndex);
            ComputeObjectRadius(curveCharacter, curveIndex);
        }
        /// <summary>
        /// Returns Vector3.Zero for an index out of range. The transform comes from the first child
        /// frame when there is one, and from the root frame otherwise. The same choice is made in
        /// the tangent and picking code.
        /// </summary>
        public static Vector3 GetPointWorldSpacePosition(CurveCharacter curveCharacter, int curveIndex, int index) {
            Curve curve = curveCharacter.GetCurve(curveIndex);
            if (curve != null && curve.points != null && curve.points.Count > index && index >= 0) {
                FrameDerived frameDer = curveCharacter.frameRoot.FirstChild != null ? (FrameDerived)curveCharacter.frameRoot.FirstChild : curveCharacter.frameRoot;
                Matrix wld = frameDer.CombinedTransformationMatrix;

                // TransformCoordinate applies the full matrix, translation included, which is
                // right for a position.
                return Vector3.TransformCoordinate(((CubicPoint)curve.points[index]).vPos, wld);
            }
            return Vector3.Zero;
        }
        /// <summary>
        /// Returns how far along the curve the point lies, as a fraction of the total length. This
        /// works because segLengths holds running totals. Example: segLengths [3, 7, 10] and
        /// TotalLength 10 give 0.7 for index 2. Index 0, or an invalid index, gives 0.
        /// </summary>
        public static float GetPointInCurvePosition(CurveCharacter curveCharacter, int curveIndex, int index) {
            Curve curve = curveCharacter.GetCurve(curveIndex);
            if (curve != null && curve.points != null && curve.points.Count > index && index >= 0 && index > 0) {
                float ratio = curve.segLengths[index - 1] / curve.TotalLength;
                // A zero total length makes the ratio NaN or infinite. Such results fall through
                // to 0.
                if (!float.IsInfinity(ratio) && !float.IsNaN(ratio))
                    return ratio;
            }
            return 0;
        }
        public static void GetPointTangentWorldSpaceValue(CurveCharacter curveCharacter, int curveIndex, int index, out Vector3 vInTangent, out Vector3 vOutTangent) {
            vInTangent = Vector3.Zero;
            vOutTangent = Vector3.Zero;
            Curve curve = curveCharacter.GetCurve(curveIndex);

            if (curve != null && curve.points != null && curve.points.Count > index && index >= 0) {
                FrameDerived frameDer = curveCharacter.frameRoot.FirstChild != null ? (FrameDerived)curveCharacter.frameRoot.FirstChild : curveCharacter.frameRoot;
                Matrix wld = frameDer.CombinedTransformationMatrix;

                // TransformNormal leaves out the translation part of the matrix, so tangents are
                // only rotated and scaled. Out of range, both out values stay zero.
                vInTangent = Vector3.TransformNormal(((CubicPoint)curve.points[index]).inTangent, wld);
                vOutTangent = Vector3.TransformNormal(((CubicPoint)curve.points[index]).outTangent, wld);
            }
        }
        public static float GetCurveWorldLength(CurveCharacter curveCharacter, int curveIndex) {
            return curveCharacter.GetCurve(curveIndex).TotalLength;
        }
        /// <summary>
        /// Overwrites the first min(NumPoints, cubicPoints.Count) points of the curve with clones
        /// of the given points, and reports that count. The point count never changes. If there is
        /// no character or the curve is empty, numPtsPasted stays -1.
        /// </summary>
        public static void PastCurveInfo(CurveCharacter curveCharacter, int curveIndex, ArrayList cubicPoints, out int numPtsPasted) {
            numPtsPasted = -1;
            if (curveCharacter == null)
                return;
            Curve curve = curveCharacter.GetCurve(curveIndex);
            if (curve.NumPoints <= 0)
                return;
            int numPts = Min(curve.NumPoints, cubicPoints.Count);
            numPtsPasted = numPts;
            for (int i = 0; i < numPts; i++) {
                // The pasted point replaces the object in the list, so the old highlight flag is
                // read first and copied onto the new point.
                bool wasHighlighted = ((CubicPoint)curve.points[i]).highLighted;
                curve.points[i] = ((CubicPoint)cubicPoints[i]).Clone();
                ((CubicPoint)curve.points[i]).highLighted = wasHighlighted;
            }
            // Segments are rebuilt before the optional auto-naturalize, because
            // NaturalizeAllTangents works on the current curve.
            SetupCurveSegment(curveCharacter, curveIndex);

            // Tangents are re-fitted automatically only outside modeling mode and only when the
            // curve's action has isCurveAutoNatralizing set.
            if (!curveCharacter.isInModeling && curveCharacter.boneAction != null && curveCharacter.GetCurveAction(curveIndex) != null && curveCharacter.GetCurveAction(curveIndex).isCurveAutoNatralizing) {
                ArrayList modifiedPointsIndexes;
                NaturalizeAllTangents(curveCharacter, curveIndex, out modifiedPointsIndexes);
            }
            ComputeObjectRadius(curveCharacter, curveIndex);
        }

        /// <summary>
        /// Tests only curve 0. The result is true as soon as any projected piece of any segment
        /// meets boundingRect and rects, as decided by My3DUtil.RectsContainsOrIntersectsWithLine.
        /// A hidden curve, or one with fewer than two points, gives false.
        /// </summary>
        public static bool RectsContainsOrIntersectsWithAnyCurveSegment(CurveCharacter curveCharacter, RectangleF boundingRect, RectangleF[] rects) {
            Curve curve = curveCharacter.GetCurve(0);
            if (curveCharacter.curveVisible && curve.points.Count > 1 && curve.segments.Count > 0) {
                FrameDerived frameDer = curveCharacter.frameRoot.FirstChild != null ? (FrameDerived)curveCharacter.frameRoot.FirstChild : curveCharacter.frameRoot;
                Matrix wld = frameDer.CombinedTransformationMatrix;
                Matrix view = curveCharacter.graphicWindow.matView, proj = curveCharacter.graphicWindow.matProj;
                // Combines this character's world matrix with the window's view and projection
                // matrices. TransformCoordinate then yields normalized device coordinates in the
                // range -1..1.
                Matrix viewProjClipToScreen = wld * view * proj;  // only limited to this character
                float halfWidth = (float)curveCharacter.graphicWindow.selectedPresentTarget.backBufferWidth / 2.0f;
                float halfHeight = (float)curveCharacter.graphicWindow.selectedPresentTarget.backBufferHeight / 2.0f;

                for (int i = 0; i < curve.segments.Count; i++) {
                    CubicCurveSegment seg = (CubicCurveSegment)curve.segments[i];
                    Vector2[] vs = new Vector2[seg.vPts.Length];
                    float maxX = float.MinValue;
                    float minX = float.MaxValue;
                    float maxY = float.MinValue;
                    float minY = float.MaxValue;
                    for (int j = 0; j < seg.vPts.Length; j++) {
                        Vector3 v = Vector3.TransformCoordinate(seg.vPts[j], viewProjClipToScreen);
                        // Maps NDC to back-buffer pixels, with the y axis flipped. Example: on an
                        // 800×600 buffer, NDC (0.5, 0.5) becomes (600, 150).
                        vs[j] = new Vector2(halfWidth + v.X * halfWidth, halfHeight - v.Y * halfHeight);
                        if (maxX < vs[j].X)
                            maxX = vs[j].X;
                        if (minX > vs[j].X)
                            minX = vs[j].X;
                        if (maxY < vs[j].Y)
                            maxY = vs[j].Y;
                        if (minY > vs[j].Y)
                            minY = vs[j].Y;
                    }
                    // The segment's screen box is grown by 2 pixels on each side. If the grown box
                    // misses boundingRect, the costly per-line test for that segment is skipped.
                    minX -= 2;
                    minY -= 2;
                    maxX += 2;
                    maxY += 2;
                    RectangleF rectF = RectangleF.FromLTRB(minX, minY, maxX, maxY);
                    if (rectF.IntersectsWith(boundingRect)) {
                        for (int j = 0; j < seg.vPts.Length - 1; j++) {
                            // Each coordinate is rounded half away from zero before the integer
                            // line test. Example: 10.4 becomes 10 and -3.6 becomes -4.
                            if (My3DUtil.RectsContainsOrIntersectsWithLine((int)(vs[j].X + 0.5f * Sign(vs[j].X)), (int)(vs[j].Y + 0.5f * Sign(vs[j].Y)), (int)(vs[j + 1].X + 0.5f * Sign(vs[j + 1].X)), (int)(vs[j + 1].Y + 0.5f * Sign(vs[j + 1].Y)), boundingRect, rects))
                                return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// True only if the curve is visible, has at least one projected point, and every point
        /// lies within the depth range 0..1, inside boundingRect and inside at least one of rects.
        /// The first point that fails ends the check.
        /// </summary>
        public static bool RectsContainsAllCurvePoints(CurveCharacter curveCharacter, RectangleF boundingRect, RectangleF[] rects) {
            bool containsAllPoints = false;
            if (curveCharacter.curveVisible) {
                ArrayList screenPos = GetCurvePointScreenPositions(curveCharacter, 0);
                containsAllPoints = screenPos.Count > 0;
                foreach (Vector3 v in screenPos) {
                    // A depth outside 0..1 means the point is in front of the near plane or beyond
                    // the far plane, so it is not counted as inside the selection.
                    if (v.Z < 0 || v.Z > 1) {
                        containsAllPoints = false;
                        break;
                    }
                    PointF pt = new PointF(v.X, v.Y);
                    if (boundingRect.Contains(pt)) {
                        bool ptIsInRect = false;
                        foreach (RectangleF rect in rects) {
                            if (rect.Contains(pt)) {
                                ptIsInRect = true;
                                break;
                            }
                        }
                        if (ptIsInRect == false) {
                            containsAllPoints = false;
                            break;
                        }
                    }
                    else {
                        containsAllPoints = false;
                        break;
                    }
                }
            }
            return containsAllPoints;
        }

        /// <summary>
        /// The shorter overloads discard the outputs they do not expose and supply the defaults: no
        /// tolerance, which later falls back to the standard allowance, and excludeLastSeg false.
        /// </summary>
        public static bool FindMouseOverPosition(CurveCharacter curveCharacter, int curveIndex, Point mousePt, out float lengthFromCurveStartPoint) {
            float toEyeDist;
            return FindMouseOverPosition(curveCharacter, curveIndex, mousePt, out lengthFromCurveStartPoint, out toEyeDist);
        }
        public static bool FindMouseOverPosition(CurveCharacter curveCharacter, int curveIndex, Point mousePt, out float lengthFromCurveStartPoint, out float toEyeDistInEyeDir) {
            Vector3 vPt;
            return FindMouseOverPosition(curveCharacter, curveIndex, mousePt, out lengthFromCurveStartPoint, out toEyeDistInEyeDir, out vPt); 
        }
        public static bool FindMouseOverPosition(CurveCharacter curveCharacter, int curveIndex, Point mousePt, out float lengthFromCurveStartPoint, out float toEyeDistInEyeDir, out Vector3 vPt) {
            return FindMouseOverPosition(curveCharacter, curveIndex, mousePt, null, out lengthFromCurveStartPoint, out toEyeDistInEyeDir, out vPt);
        }
        public static bool FindMouseOverPosition(CurveCharacter curveCharacter, int curveIndex, Point mousePt, ReferenceInt refTolerance, out float lengthFromCurveStartPoint, out float toEyeDistInEyeDir, out Vector3 vPt) {
            return FindMouseOverPosition(curveCharacter, curveIndex, mousePt, refTolerance, false, out lengthFromCurveStartPoint, out toEyeDistInEyeDir, out vPt);
        }

        /// <summary>
        /// Finds the point of the curve under the mouse that is nearest the eye and in front of it.
        /// lengthFromCurveStartPoint is returned as a fraction of the curve length from 0 to 1, and
        /// vPt as a point from GetPoint. Any exception is caught and the result is false.
        /// </summary>
        public static bool FindMouseOverPosition(CurveCharacter curveCharacter, int curveIndex, Point mousePt, ReferenceInt refTolerance, bool excludeLastSeg, out float lengthFromCurveStartPoint, out float toEyeDistInEyeDir, out Vector3 vPt) {
            lengthFromCurveStartPoint = 0;
            toEyeDistInEyeDir = 0;
            bool found = false;
            vPt = Vector3.Zero;
            // With no tolerance given, the mouse selection allowance from My3DUtil is used. This
            // value widens each segment's screen box and is the distance limit for hits.
            if (refTolerance == null)
                refTolerance = new ReferenceInt((int)My3DUtil.mouseSelectionAllowance);

            try {
                Curve curve = curveCharacter.GetCurve(curveIndex);
                // When a guide line curve exists, it is picked instead of the indexed curve.
                // Results are still mapped through GetPoint on curveIndex.
                if (curveCharacter.guideLineCurve != null)
                    curve = curveCharacter.guideLineCurve;

                if (curve.points.Count > 1 && curve.segments.Count > 0) {
                    Matrix viewProjClipToScreen = curveCharacter.GetCurveHoldingMatrix() * curveCharacter.graphicWindow.selectedPresentTarget.matView * curveCharacter.graphicWindow.selectedPresentTarget.matProj;
                    float halfWidth = (float)curveCharacter.graphicWindow.selectedPresentTarget.backBufferWidth / 2.0f;
                    float halfHeight = (float)curveCharacter.graphicWindow.selectedPresentTarget.backBufferHeight / 2.0f;

                    Vector3 vEyePt = curveCharacter.graphicWindow.selectedPresentTarget.vEyePt;
                    // Hits are ranked by their distance along the viewing direction. A negative
                    // value means the hit is behind the eye.
                    Vector3 vEyeDir = My3DUtil.NormalizeVector3(curveCharacter.graphicWindow.selectedPresentTarget.vEyeLookAtPt - vEyePt);
                    float minLenToEye = float.MaxValue;

                    // Two passes differ only in the last flag passed to FindMouseOverLinePosition.
                    // The second pass runs only if the first pass found nothing.
                    for (int k = 0; k < 2; k++) {
                        // With excludeLastSeg set, the last segment can never be picked.
                        for (int i = 0; i < curve.segments.Count - (excludeLastSeg? 1 : 0); i++) {
                            CubicCurveSegment seg = (CubicCurveSegment)curve.segments[i];

                            Vector2[] vs = new Vector2[seg.vPts.Length];
                            float maxX = float.MinValue;
                            float minX = float.MaxValue;
                            float maxY = float.MinValue;
                            float minY = float.MaxValue;
                            for (int j = 0; j < seg.vPts.Length; j++) {
                                Vector3 v = Vector3.TransformCoordinate(seg.vPts[j], viewProjClipToScreen);
                                vs[j] = new Vector2(halfWidth + v.X * halfWidth, halfHeight - v.Y * halfHeight);
                                if (maxX < vs[j].X)
                                    maxX = vs[j].X;
                                if (minX > vs[j].X)
                                    minX =  vs[j].X;
                                if (maxY < vs[j].Y)
                                    maxY = vs[j].Y;
                                if (minY > vs[j].Y)
                                    minY =  vs[j].Y;
                            }
                            if (refTolerance != null) {
                                minX -= refTolerance.i;
                                minY -= refTolerance.i;
                                maxX += refTolerance.i;
                                maxY += refTolerance.i;
                            }
                            else {
                                minX -= 3;
                                minY -= 3;
                                maxX += 3;
                                maxY += 3;
                            }
                            RectangleF rectF = RectangleF.FromLTRB(minX, minY, maxX, maxY);
                            // The grown screen box of the segment is a cheap test. Segments whose
                            // box does not hold the mouse are skipped.
                            if (rectF.Contains(mousePt.X, mousePt.Y)) {
                                int tolerance = (int)(refTolerance != null ? refTolerance.i : ((My3DUtil.GUIScale * 3) + 0.5));
                                // A hit near the start of the first segment snaps to ratio 0.
                                // Example: with the mouse at (100,50), the first sample at
                                // (102,49) and tolerance 3, both differences are under 3, so it
                                // counts as a hit.
                                if (i == 0) {
                                    if (Abs(mousePt.X - vs[0].X) < tolerance && Abs(mousePt.Y - vs[0].Y) < tolerance) {
                                        vPt = curveCharacter.GetPoint(curveIndex, 0, true);
                                        float lenToEye = Vector3.Dot(vPt - vEyePt, vEyeDir);
                                        if (0 < lenToEye && lenToEye < minLenToEye) {
                                            minLenToEye = lenToEye;
                                            toEyeDistInEyeDir = lenToEye;
                                            lengthFromCurveStartPoint = 0;
                                            found = true;
                                            // A snapped endpoint hit skips the per-line search of
                                            // that segment. Other segments can still replace it
                                            // with a hit closer to the eye.
                                            continue;
                                        }
                                    }
                                }
                                else if (i == curve.segments.Count - 1 && curve.isEnclosed == false && Abs(mousePt.X - vs[vs.Length - 1].X) < tolerance && Abs(mousePt.Y - vs[vs.Length - 1].Y) < tolerance) {
                                    vPt = curveCharacter.GetPoint(curveIndex, 1, true);
                                    float lenToEye = Vector3.Dot(vPt - vEyePt, vEyeDir);
                                    if (0 < lenToEye && lenToEye < minLenToEye) {
                                        minLenToEye = lenToEye;
                                        toEyeDistInEyeDir = lenToEye;
                                        lengthFromCurveStartPoint = 1;
                                        found = true;
                                        continue;
                                    }
                                }
                                for (int j = 0; j < seg.vPts.Length - 1; j++) {
                                    float ratioInLinePos;
                                    if (My3DUtil.FindMouseOverLinePosition(mousePt, new PointF(vs[j].X, vs[j].Y), new PointF(vs[j + 1].X, vs[j + 1].Y), tolerance, k == 1, out ratioInLinePos)) {
                                        // Turns the position along the screen-space line into a
                                        // length within the segment. The running total of the
                                        // earlier segments is then added. Example: a hit 2 units
                                        // into segment 2, with segLengths[1] = 7, gives 9.
                                        float posInSeg = CubicCurveSegment.GetInSegmentLength(seg, j, ratioInLinePos);
                                        posInSeg += i > 0 ? curve.segLengths[i - 1] : 0;

                                        float curveRatio;
                                        // A zero total length maps every hit to ratio 0 instead of
                                        // dividing by zero.
                                        if (curve.TotalLength != 0)
                                            curveRatio = posInSeg / curve.TotalLength;
                                        else
                                            curveRatio = 0;

                                        vPt = curveCharacter.GetPoint(curveIndex, curveRatio, true);
                                        float lenToEye = Vector3.Dot(vPt - vEyePt, vEyeDir);
                                        // Only hits in front of the eye are kept. Each one must be
                                        // closer than the best hit so far.
                                        if (0 < lenToEye && lenToEye < minLenToEye) {
                                            minLenToEye = lenToEye;
                                            toEyeDistInEyeDir = lenToEye;
                                            lengthFromCurveStartPoint = curveRatio;
                                            found = true;
                                        }
                                    }
                                }
                            }
                        }
                        if (found)
                            break;
                    }
                }
            }
            catch (Exception e) {
                // Errors are shown in a message box only when debugging is switched on. Otherwise
                // they are ignored, and the method returns whatever found held when the error
                // happened.
                if (AbstractGraphicWindow.DebugingStatic)
                    System.Windows.Forms.MessageBox.Show(e.ToString());
            }

            return found;
        }
    }
}
