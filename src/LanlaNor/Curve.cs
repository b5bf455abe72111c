/*
 * Models one editable spline for a 3D editor: an ordered list of cubic points joined by cubic
 * segments, whose sampled positions and running lengths drive lookups by curve fraction,
 * world-space length conversion, simplification, reversal and Direct3D drawing through SlimDX. The
 * usual order is to edit the point list, call SetupSegments to link the points, then call
 * ComputeSegmentLength. That method runs CubicCurveSegment.ComputeData on each segment, fills the
 * running totals in segLengths and resizes the vertex buffers; until it runs, length queries and
 * drawing see old lengths and buffer sizes. Curves that also carry circle-Bezier points keep them
 * in curveCBPts, and curveUnits maps them onto the cubic points; several static helpers keep those
 * two lists consistent. The holder supplies the world matrix, graphic window and line objects that
 * the drawing and world-space methods use, and the static fields act as display settings shared by
 * all curves.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Drawing;
using System.Threading.Tasks;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
    /// <summary>
    /// Instance fields describe one curve and its cached render buffers. The static fields are
    /// display settings shared by all Curve instances, so changing one affects every curve drawn
    /// afterwards.
    /// </summary>
    public class Curve
    {
        /// <summary>
        /// Read by the instance overload of AdvanceVertexRenderPositionInView. For retopo lines
        /// that are not guide lines, it raises the depth pull and adds the
        /// Character.RetopoZOffsetUsed shift toward the eye.
        /// </summary>
        public static bool RenderLPOverHP = false;
        /// <summary>
        /// Colours are stored as packed ARGB ints. DrawCurve uses this one for curves flagged
        /// isMiscCurve, and the two "Second" colours below for curves that are neither first in
        /// their holder nor the present curve.
        /// </summary>
        static int curveLineColorMisc = Color.Lime.ToArgb();
        static public int CurveLineColor = Color.DarkOrange.ToArgb();
        static public int CurveLineColorSelected = Color.Orange.ToArgb();
        /// <summary>
        /// Used instead of CurveLineColorSelected when the window is in vertex mode and the curve
        /// is not a retopo line; both start as the same orange.
        /// </summary>
        static public int CurveLineColorSelected2 = Color.Orange.ToArgb();
        /// <summary>
        /// Besides highlighting the main curve line, this colour is blended 75 percent into
        /// CurveGuideLineColor when DrawCurve draws a highlighted retopo guide line.
        /// </summary>
        static public int CurveLineHighLightColor = Color.FromArgb(0xFF, 0xD3, 0x84).ToArgb();
        static int curveLineColorSecond = Color.Green.ToArgb();
        static int curveLineHighLightColorSecond = Color.GreenYellow.ToArgb();

        static public int CurveGuideLineColor = Color.Black.ToArgb();
        static public int CurveGuideLineHighlightColor = Color.FromArgb(0xA4, 0x00, 0x00).ToArgb();
        /// <summary>
        /// Holds boxed int ARGB values. The two methods below read and write at most 16 of them.
        /// </summary>
        static public ArrayList CurveGuideLineIndividualColors = new ArrayList();
        /// <summary>
        /// Copies at most 16 colours out. The array always has 16 slots and those past numColors
        /// stay 0, so callers must rely on numColors, not the array length; three stored colours
        /// give numColors 3 with slots 3 to 15 zero.
        /// </summary>
        static public void RetrieveCurveGuideLineIndividualColors(out int numColors, out int[] colors)
        {
            numColors = System.Math.Min(16, CurveGuideLineIndividualColors.Count);

            colors = new int[16];
            for (int n = 0; n < numColors; n++)
            {
                colors[n] = (int)CurveGuideLineIndividualColors[n];
            }
        }
        /// <summary>
        /// Replaces the list with a fresh one and copies the first min(16, numColors) values, so
        /// colors must hold at least that many entries. A numColors of zero or less leaves the list
        /// empty.
        /// </summary>
        static public void SetCurveGuideLineIndividualColors(int numColors, int[] colors)
        {
            CurveGuideLineIndividualColors = new ArrayList();

            for (int n = 0; n < System.Math.Min(16, numColors); n++)
            {
                CurveGuideLineIndividualColors.Add(colors[n]);
            }
        }

        static public int RetopoLineColor = Color.Orange.ToArgb();
        static public int RetopoLineHighlightColor = Color.FromArgb(0xFF, 0xD3, 0x84).ToArgb();
        /// <summary>
        /// DrawCurve maps this width to one of the window's fixed line objects, line_WD1 to
        /// line_WD8. Any other value falls back to line_WD2.
        /// </summary>
        static public int RetopoLineWidth = 2;

        static public int CurvePointColorActive = Color.White.ToArgb();
        static public int CurvePointColorInactive = Color.FromArgb(200, 200, 200).ToArgb();
        /// <summary>
        /// Takes precedence over CurvePointColorSelected, because the drawing code checks highlight
        /// before selection. Both are ignored when only end points are drawn.
        /// </summary>
        static int pointColorHighlighted = Color.Cyan.ToArgb();	//cyan
        static public int CurvePointColorSelected = Color.Red.ToArgb();	//red

        static public int CurveTangentColorY = Color.Cyan.ToArgb();
        static public int CurveTangentColorXZ = Color.Pink.ToArgb();
        /// <summary>
        /// DrawCurve uses this width for selected, highlighted, retopo or snapshot rendering and
        /// CurveUnselectionWidth otherwise. An unselection width of 1 sends drawing down the plain
        /// device line-strip path instead of a Line object.
        /// </summary>
        static public int CurveSelectionWidth = 2;
        static public int CurveUnselectionWidth = 1;

        /// <summary>
        /// Default per-axis tolerance for IsDxfPointOverlap and for the simplification overloads
        /// that take no threshold.
        /// </summary>
        static public float DxfPointOverlapTolerance = 0.0001f;

        /// <summary>
        /// Two-vertex scratch buffer shared by all curves through DrawLine. Each call overwrites
        /// it, so its contents only hold for the draw that follows.
        /// </summary>
        static CustomVertex.PositionColored[] verts = new CustomVertex.PositionColored[2];
        static public float curveSimplifyThreholdK = 0.0001f;

        /// <summary>
        /// Base sizes in pixels before GUI scaling; the properties below multiply them by
        /// My3DUtil.GUIScale.
        /// </summary>
        static public int SplineTangentSizeSet = 12;
        static public int SplineVertexSizeSet = 6;
        /// <summary>
        /// Truncates after scaling, while pointSize below rounds to the nearest pixel: with a scale
        /// of 1.25, SplineVertexSize gives (int)7.5 = 7 and pointSize gives (int)8.0 = 8. DrawPoint
        /// and DrawTangent switch from device line lists to Line objects once SplineVertexSize
        /// exceeds 11.
        /// </summary>
        static public int SplineTangentSize { get { return (int)(My3DUtil.GUIScale * SplineTangentSizeSet); } }
        static public int SplineVertexSize { get { return (int)(My3DUtil.GUIScale * SplineVertexSizeSet); } }
        public int pointSize { get { return (int)(My3DUtil.GUIScale * SplineVertexSizeSet + 0.5f); } }

        static public int DotObjectColor = Color.FromArgb(0xFF, 0x1E, 0x1E, 0x1E).ToArgb();
        static public int DotHighlightColor = Color.Orange.ToArgb();
        static public int DotVertexSnapColor = Color.OrangeRed.ToArgb();
        static public int DotEdgeSnapColor = Color.MediumPurple.ToArgb();
        static public int SymmetrDotColor = Color.DeepSkyBlue.ToArgb();
        static public int SplineCameraDotColor = Color.Gray.ToArgb();
        static public int SplineNormalDotColor = Color.LightGreen.ToArgb();
        static public int SplineSnapNormalDotColor = Color.DarkGreen.ToArgb();

        static public bool ShowLineSplinePoint = true;
        static public bool ShowGuideLineSplinePoint = false;

        static public bool IsSplineNormalProjection = true;
        static public bool IsSplineSnapNormalProjection = true;
        static public bool CurveGuideLineVisible = true;
        static public bool CurveGuideLineFrozen = false;
        /// <summary>
        /// DrawCurve gives the window's line_WDX object this width for guide lines. It also uses it
        /// as a floor on the selected width, and a value above 1 lets unhighlighted guide lines
        /// into the Line-object branch.
        /// </summary>
        static public int CurveGuideLineWidth = 4;
        /// <summary>
        /// Scale from 0 to 10 read by DrawCurve_RetopoGuidLine. Above 0, the line alpha becomes
        /// ((10 - value) / 10) squared times 255; at 0 the colour keeps its own alpha.
        /// </summary>
        static public int CurveGuideLineTransparency = 5;
        static public bool DotObjectFrozen = false;
        static public bool DotObjectVisibleInDrawMode = true;
        static public bool DotObjectRenderNoCull = false;        
        static public int DotObjectSize = 4;        
        /// <summary>
        /// While true, the NaturalizeWithOwnMethodEnabled property returns true for every curve,
        /// whatever per-curve value its setter stored.
        /// </summary>
        static public bool NaturalizeWithOwnMethodEnabledAlways = true;

        static public float PointStratchRate = 100;

        /// <summary>
        /// Uses DxfPointOverlapTolerance as the per-axis tolerance.
        /// </summary>
        static public bool IsDxfPointOverlap(Vector3 ptA, Vector3 ptB)
        {
            return IsDxfPointOverlap(ptA, ptB, DxfPointOverlapTolerance);
        }

        /// <summary>
        /// Compares each axis separately and returns false as soon as one difference exceeds
        /// threshold, so this is a box test, not a distance test, and equal differences count as
        /// overlap. With threshold 0.0001, points that differ by 0.0001 on all three axes overlap,
        /// although they are about 0.00017 apart.
        /// </summary>
        static public bool IsDxfPointOverlap(Vector3 ptA, Vector3 ptB, float threshold)
        {
            if (System.Math.Abs(ptA.X - ptB.X) > threshold)
            {
                return false;
            }

            if (System.Math.Abs(ptA.Y - ptB.Y) > threshold)
            {
                return false;
            }

            if (System.Math.Abs(ptA.Z - ptB.Z) > threshold)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs duplicate removal (when checkDistance is set) and near-straight point removal
        /// together, with the default tolerance and AngleThreshold.
        /// </summary>
        static public ArrayList SimplifyCurvePoints(ArrayList curvePts, bool closedCurve, bool checkDistance)
        {
            return SimplifyCurvePoints(curvePts, closedCurve, checkDistance, DxfPointOverlapTolerance);
        }

        /// <summary>
        /// Same as above with an explicit per-axis tolerance. The returned list may be a new
        /// ArrayList rather than curvePts.
        /// </summary>
        static public ArrayList SimplifyCurvePoints(ArrayList curvePts, bool closedCurve, bool checkDistance, float threshold)
        {
            curvePts = RemoveDuplicatedCurvePoints(curvePts, closedCurve, checkDistance, true, threshold);
            return curvePts;
        }

        /// <summary>
        /// Uses the default tolerance; checkAngle selects whether nearly collinear interior points
        /// are removed.
        /// </summary>
        static public ArrayList RemoveDuplicatedCurvePoints(ArrayList curvePts, bool closedCurve, bool checkDistance, bool checkAngle)
        {
            return RemoveDuplicatedCurvePoints(curvePts, closedCurve, checkDistance, checkAngle, DxfPointOverlapTolerance);
        }

        /// <summary>
        /// An angle in radians, passed to the main overload, which turns it into a dot-product
        /// limit with Math.Cos. The value is close to pi, so the limit is close to -1, and only
        /// points where the curve passes almost straight through are dropped.
        /// </summary>
        static public float AngleThreshold
        {
            get
            {
                return 3.11646f;
            }
        }

        /// <summary>
        /// Uses the explicit per-axis tolerance with the default AngleThreshold.
        /// </summary>
        static public ArrayList RemoveDuplicatedCurvePoints(ArrayList curvePts, bool closedCurve, bool checkDistance,
            bool checkAngle, float threshold)
        {
            return RemoveDuplicatedCurvePoints(curvePts, closedCurve, checkDistance, checkAngle, threshold, AngleThreshold);
        }

        /// <summary>
        /// Repeatedly marks points to drop and rebuilds the list until a whole round finds nothing,
        /// or until a removal would leave too few points. A point goes when it overlaps a neighbour
        /// within threshold: of such a pair, the neighbour goes if its corner angle is clearly
        /// larger, otherwise the current point goes. With checkAngle, a point also goes when its
        /// corner is flatter than angleThreshold. The input is returned untouched when it has fewer
        /// than three points.
        /// </summary>
        static public ArrayList RemoveDuplicatedCurvePoints(ArrayList curvePts, bool closedCurve, bool checkDistance, bool checkAngle, float threshold, float angleThreshold)
        {
            if (curvePts.Count > 2)
            {
                // The edges from pt1 to its two neighbours point in nearly opposite directions on
                // a straight run, so their dot product nears -1. The cosine of an angle near pi is
                // also near -1, and a dot below it means the corner is flatter than the threshold.
                float dotThreshold = (float)System.Math.Cos(angleThreshold);
                bool needSecondCheck = true;
                // Each round runs an even pass and an odd pass. Any removal sets needSecondCheck,
                // so the shortened list is checked again, and a chain of duplicates can collapse
                // over several rounds.
                while (needSecondCheck)
                {
                    needSecondCheck = false;
                    // t = 0 visits even indices and t = 1 odd ones, and the list is rebuilt
                    // between the two passes, so neighbouring indices are never judged as the
                    // centre in the same pass.
                    for (int t = 0; t < 2; t++)
                    {
                        // Recomputed for the current list on every pass. An entry is true when
                        // that point overlaps both neighbours, or its only neighbour at an open
                        // end. It stays all false without checkDistance, which does not matter
                        // because it is only read inside the checkDistance branch.
                        bool[] bothAdjPtsWithinDists = new bool[curvePts.Count];
                        if (checkDistance)
                        {
                            for (int n = 0; n < curvePts.Count; n++)
                            {
                                int n0 = (curvePts.Count + n - 1) % curvePts.Count;
                                int n1 = (n + 1) % curvePts.Count;

                                Vector3 pt0 = (Vector3)curvePts[n0];
                                Vector3 pt1 = (Vector3)curvePts[n];
                                Vector3 pt2 = (Vector3)curvePts[n1];

                                Vector3 diff0 = pt0 - pt1;
                                Vector3 diff2 = pt2 - pt1;

                                float dist0 = diff0.Length();
                                float dist2 = diff2.Length();

                                bool dist0WithinRange = IsDxfPointOverlap(pt0, pt1, threshold);

                                bool dist2WithinRange = IsDxfPointOverlap(pt2, pt1, threshold);

                                // An open curve's first and last points have only one real
                                // neighbour, and the wrapped index would pair them with the
                                // opposite end, so only the real side is tested.
                                if (!closedCurve && n == 0)
                                {
                                    bothAdjPtsWithinDists[n] = dist2WithinRange;
                                }
                                else if (!closedCurve && n == curvePts.Count - 1)
                                {
                                    bothAdjPtsWithinDists[n] = dist0WithinRange;
                                }
                                else
                                {
                                    bothAdjPtsWithinDists[n] = dist0WithinRange && dist2WithinRange;
                                }
                            }
                        }

                        bool ptsRemoveFound = false;

                        bool[] bs = new bool[curvePts.Count];
                        // Sequential path. The else branch below holds the same per-point logic
                        // run through Parallel.ForEach.
                        if (AbstractGraphicWindow.MultiThreadingDisabled)
                        {
                            for (int n = 0; n < curvePts.Count; n++)
                            {
                                // End points of an open curve are never centre candidates. The
                                // overlap rules below never mark them either, since they look two
                                // steps past a neighbour only when that index is still inside the
                                // list.
                                if (!closedCurve && n == 0)
                                {
                                    continue;
                                }

                                if (!closedCurve && n == curvePts.Count - 1)
                                {
                                    continue;
                                }

                                if (t == 0 && n % 2 != 0)
                                {
                                    continue;
                                }

                                if (t == 1 && n % 2 != 1)
                                {
                                    continue;
                                }

                                // Little edges may cause wrong triangle rendering using orientation mesh, should be removed
                                int n0 = (curvePts.Count + n - 1) % curvePts.Count;
                                // Together with n0 above, indices wrap around: with 5 points, n =
                                // 4 gives n0 = 3 and n1 = 0, and n = 0 gives n0 = 4. Wrapping
                                // reaches the far end only on closed curves, because open end
                                // points were skipped above.
                                int n1 = (n + 1) % curvePts.Count;

                                Vector3 pt0 = (Vector3)curvePts[n0];
                                Vector3 pt1 = (Vector3)curvePts[n];
                                Vector3 pt2 = (Vector3)curvePts[n1];

                                Vector3 diff0 = pt0 - pt1;
                                Vector3 diff2 = pt2 - pt1;

                                float dist0 = diff0.Length();
                                float dist2 = diff2.Length();

                                if (checkDistance)
                                {
                                    // Overlap branch: pt1 coincides with at least one neighbour
                                    // within the per-axis threshold. A point of the pair is
                                    // marked, and the angle test below is skipped for this index.
                                    if (IsDxfPointOverlap(pt0, pt1, threshold) || IsDxfPointOverlap(pt2, pt1, threshold))
                                    {
                                        bool spikeRemoved = false;
                                        // Corner angle at pt1. When one edge is over a million
                                        // times longer than the other, for example when pt1
                                        // exactly equals a neighbour and that edge has length 0,
                                        // the dot is forced to -1 so the corner counts as
                                        // perfectly straight instead of using the direction of a
                                        // near-zero edge.
                                        float dot = Vector3.Dot(My3DUtil.NormalizeVector3(diff0), My3DUtil.NormalizeVector3(diff2));
                                        if (dist0 > 1e6 * dist2 || dist2 > 1e6 * dist0)
                                        {
                                            dot = -1;
                                        }

                                        // ang is in radians, about pi for a straight run. It is
                                        // compared with the neighbour's corner angle below, with a
                                        // margin of one degree.
                                        float ang = (float)Geometry.DotToAngle(dot);

                                        bool count = false;
                                        // Left overlap: compare with the corner angle at pt0,
                                        // measured between the point before pt0 and pt1.
                                        if (IsDxfPointOverlap(pt0, pt1, threshold))
                                        {
                                            count = true;
                                            int n0_overlapped = -1;

                                            // An open curve needs a real point two steps back, so
                                            // n = 1 has none, and the first point is never weighed
                                            // or marked here. Closed curves wrap: n = 1 of 6
                                            // points gives index 5.
                                            if (!closedCurve)
                                            {
                                                if (n > 1)
                                                {
                                                    n0_overlapped = n - 2;
                                                }
                                            }
                                            else
                                            {
                                                n0_overlapped = (curvePts.Count + n - 2) % curvePts.Count;
                                            }

                                            if (n0_overlapped != -1)
                                            {
                                                Vector3 pt0_overlapped = (Vector3)curvePts[n0_overlapped];
                                                Vector3 diff0_overlapped = pt0_overlapped - pt0;
                                                Vector3 diff0_next = pt1 - pt0;
                                                float dist0_overlapped = diff0_overlapped.Length();
                                                float dist0_next = diff0_next.Length();
                                                float dot0_overlapped = Vector3.Dot(My3DUtil.NormalizeVector3(diff0_overlapped), My3DUtil.NormalizeVector3(diff0_next));

                                                // Same degenerate-edge rule as for pt1: a
                                                // zero-length edge to pt1 makes the corner at pt0
                                                // count as straight.
                                                if (dist0_overlapped > 1e6 * dist0_next || dist0_next > 1e6 * dist0_overlapped)
                                                {
                                                    dot0_overlapped = -1;
                                                }

                                                float ang0_overlapped = (float)Geometry.DotToAngle(dot0_overlapped);
                                                // pt0 is marked instead of pt1 when its corner is
                                                // larger by more than one degree. It is also marked
                                                // when pt0 overlaps both of its neighbours, pt1 does
                                                // not, and pt1's corner is not smaller than pt0's by
                                                // more than one degree.
                                                if (ang0_overlapped > ang + Geometry.DegreeToRadian(1) 
                                                    ||
                                                    (!bothAdjPtsWithinDists[n] 
                                                    && bothAdjPtsWithinDists[n0]
                                                    && ang > ang0_overlapped - Geometry.DegreeToRadian(1)
                                                    )
                                                    )
                                                {
                                                    spikeRemoved = true;
                                                    // This mark can land on an index of the other
                                                    // parity. A later index in this pass may clear it
                                                    // again through the reset below, if that index drops
                                                    // itself.
                                                    bs[n0] = true;
                                                    ptsRemoveFound = true;
                                                }
                                            }
                                        }

                                        bool countNext = false;
                                        // Right overlap mirrors the left case. The corner at pt2
                                        // is measured between pt1 and the point two steps ahead,
                                        // and an open curve is never read past its last point.
                                        if (IsDxfPointOverlap(pt2, pt1, threshold))
                                        {
                                            countNext = true;
                                            int n2_overlapped = -1;

                                            if (!closedCurve)
                                            {
                                                if (n < curvePts.Count - 2)
                                                {
                                                    n2_overlapped = n + 2;
                                                }
                                            }
                                            else
                                            {
                                                n2_overlapped = (n + 2) % curvePts.Count;
                                            }

                                            if (n2_overlapped != -1)
                                            {
                                                Vector3 pt2_overlapped = (Vector3)curvePts[n2_overlapped];
                                                Vector3 diff2_overlapped = pt1 - pt2;
                                                Vector3 diff2_next = pt2_overlapped - pt2;
                                                float dist2_overlapped = diff2_overlapped.Length();
                                                float dist2_next = diff2_next.Length();
                                                float dot2_overlapped = Vector3.Dot(
                                                    My3DUtil.NormalizeVector3(diff2_overlapped),
                                                    My3DUtil.NormalizeVector3(diff2_next));
                                                if (dist2_overlapped > 1e6 * dist2_next || dist2_next > 1e6 * dist2_overlapped)
                                                {
                                                    dot2_overlapped = -1;
                                                }
                                                float ang2_overlapped = (float)Geometry.DotToAngle(dot2_overlapped);

                                                if (ang2_overlapped > ang + Geometry.DegreeToRadian(1)
                                                    ||
                                                    (!bothAdjPtsWithinDists[n]
                                                    && bothAdjPtsWithinDists[n1]
                                                    && ang > ang2_overlapped - Geometry.DegreeToRadian(1)
                                                    )
                                                    )
                                                {
                                                    spikeRemoved = true;
                                                    bs[n1] = true;
                                                    ptsRemoveFound = true;
                                                }
                                            }
                                        }

                                        // A neighbour was marked instead, so pt1 stays and this
                                        // index is done.
                                        if (spikeRemoved)
                                        {
                                            continue;
                                        }

                                        // Otherwise pt1 itself goes. Trace: open list A, B, B, C,
                                        // where index 2 is an exact copy of B and A and C are far
                                        // away. Both corner angles are forced to pi, and neither
                                        // index 1 nor index 2 overlaps both of its neighbours, so
                                        // no neighbour is marked, index 2 is removed, and A, B, C
                                        // remains.
                                        bs[n] = true;

                                        // Clears any mark an earlier index in this pass put on the
                                        // overlapping neighbours, so a stale mark does not remove
                                        // the second point of this pair as well.
                                        if (count)
                                        {
                                            bs[n0] = false;
                                        }
                                        if (countNext)
                                        {
                                            bs[n1] = false;
                                        }

                                        ptsRemoveFound = true;
                                        continue;
                                    }
                                }

                                // Straightness test for points that reached it: a dot below
                                // dotThreshold means the two edges point almost exactly apart, so
                                // pt1 adds nothing to the shape and is removed.
                                if (checkAngle)
                                {
                                    float dot = Vector3.Dot(My3DUtil.NormalizeVector3(diff0), My3DUtil.NormalizeVector3(diff2));
                                    if (dot < dotThreshold)
                                    {
                                        bs[n] = true;
                                        ptsRemoveFound = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Same per-point logic as the sequential branch.
                            // MaxDegreeOfParallelism = 1 lets only one range run at a time, so the
                            // shared bs array and the ptsRemoveFound flag are written by one
                            // worker at a time.
                            Parallel.ForEach(Partitioner.Create(0, curvePts.Count), new ParallelOptions { MaxDegreeOfParallelism = 1 }, (range, loopState) =>
                            {
                                for (int n = range.Item1; n < range.Item2; n++)
                                {
                                    if (!closedCurve && n == 0)
                                    {
                                        continue;
                                    }

                                    if (!closedCurve && n == curvePts.Count - 1)
                                    {
                                        continue;
                                    }

                                    if (t == 0 && n % 2 != 0)
                                    {
                                        continue;
                                    }

                                    if (t == 1 && n % 2 != 1)
                                    {
                                        continue;
                                    }

                                    // Little edges may cause wrong triangle rendering using orientation mesh, should be removed
                                    int n0 = (curvePts.Count + n - 1) % curvePts.Count;
                                    int n1 = (n + 1) % curvePts.Count;

                                    Vector3 pt0 = (Vector3)curvePts[n0];
                                    Vector3 pt1 = (Vector3)curvePts[n];
                                    Vector3 pt2 = (Vector3)curvePts[n1];

                                    Vector3 diff0 = pt0 - pt1;
                                    Vector3 diff2 = pt2 - pt1;

                                    float dist0 = diff0.Length();
                                    float dist2 = diff2.Length();

                                    if (checkDistance)
                                    {
                                        if (IsDxfPointOverlap(pt0, pt1, threshold) || IsDxfPointOverlap(pt2, pt1, threshold))
                                        {
                                            bool spikeRemoved = false;
                                            float dot = Vector3.Dot(My3DUtil.NormalizeVector3(diff0), My3DUtil.NormalizeVector3(diff2));
                                            if (dist0 > 1e6 * dist2 || dist2 > 1e6 * dist0)
                                            {
                                                dot = -1;
                                            }

                                            float ang = (float)Geometry.DotToAngle(dot);

                                            bool count = false;
                                            if (IsDxfPointOverlap(pt0, pt1, threshold))
                                            {
                                                count = true;
                                                int n0_overlapped = -1;

                                                if (!closedCurve)
                                                {
                                                    if (n > 1)
                                                    {
                                                        n0_overlapped = n - 2;
                                                    }
                                                }
                                                else
                                                {
                                                    n0_overlapped = (curvePts.Count + n - 2) % curvePts.Count;
                                                }

                                                if (n0_overlapped != -1)
                                                {
                                                    Vector3 pt0_overlapped = (Vector3)curvePts[n0_overlapped];
                                                    Vector3 diff0_overlapped = pt0_overlapped - pt0;
                                                    Vector3 diff0_next = pt1 - pt0;
                                                    float dist0_overlapped = diff0_overlapped.Length();
                                                    float dist0_next = diff0_next.Length();
                                                    float dot0_overlapped = Vector3.Dot(My3DUtil.NormalizeVector3(diff0_overlapped), My3DUtil.NormalizeVector3(diff0_next));

                                                    if (dist0_overlapped > 1e6 * dist0_next || dist0_next > 1e6 * dist0_overlapped)
                                                    {
                                                        dot0_overlapped = -1;
                                                    }

                                                    float ang0_overlapped = (float)Geometry.DotToAngle(dot0_overlapped);

                                                    if (ang0_overlapped > ang + Geometry.DegreeToRadian(1)
                                                        ||
                                                        (!bothAdjPtsWithinDists[n]
                                                        && bothAdjPtsWithinDists[n0]
                                                        && ang > ang0_overlapped - Geometry.DegreeToRadian(1)
                                                        )
                                                        )
                                                    {
                                                        spikeRemoved = true;
                                                        bs[n0] = true;
                                                        ptsRemoveFound = true;
                                                    }
                                                }
                                            }

                                            bool countNext = false;
                                            if (IsDxfPointOverlap(pt2, pt1, threshold))
                                            {
                                                countNext = true;
                                                int n2_overlapped = -1;

                                                if (!closedCurve)
                                                {
                                                    if (n < curvePts.Count - 2)
                                                    {
                                                        n2_overlapped = n + 2;
                                                    }
                                                }
                                                else
                                                {
                                                    n2_overlapped = (n + 2) % curvePts.Count;
                                                }

                                                if (n2_overlapped != -1)
                                                {
                                                    Vector3 pt2_overlapped = (Vector3)curvePts[n2_overlapped];
                                                    Vector3 diff2_overlapped = pt1 - pt2;
                                                    Vector3 diff2_next = pt2_overlapped - pt2;
                                                    float dist2_overlapped = diff2_overlapped.Length();
                                                    float dist2_next = diff2_next.Length();
                                                    float dot2_overlapped = Vector3.Dot(
                                                        My3DUtil.NormalizeVector3(diff2_overlapped),
                                                        My3DUtil.NormalizeVector3(diff2_next));
                                                    if (dist2_overlapped > 1e6 * dist2_next || dist2_next > 1e6 * dist2_overlapped)
                                                    {
                                                        dot2_overlapped = -1;
                                                    }
                                                    float ang2_overlapped = (float)Geometry.DotToAngle(dot2_overlapped);

                                                    if (ang2_overlapped > ang + Geometry.DegreeToRadian(1)
                                                        ||
                                                        (!bothAdjPtsWithinDists[n]
                                                        && bothAdjPtsWithinDists[n1]
                                                        && ang > ang2_overlapped - Geometry.DegreeToRadian(1)
                                                        )
                                                        )
                                                    {
                                                        spikeRemoved = true;
                                                        bs[n1] = true;
                                                        ptsRemoveFound = true;
                                                    }
                                                }
                                            }

                                            if (spikeRemoved)
                                            {
                                                continue;
                                            }

                                            bs[n] = true;

                                            if (count)
                                            {
                                                bs[n0] = false;
                                            }
                                            if (countNext)
                                            {
                                                bs[n1] = false;
                                            }

                                            ptsRemoveFound = true;
                                            continue;
                                        }
                                    }

                                    if (checkAngle)
                                    {
                                        float dot = Vector3.Dot(My3DUtil.NormalizeVector3(diff0), My3DUtil.NormalizeVector3(diff2));
                                        if (dot < dotThreshold)
                                        {
                                            bs[n] = true;
                                            ptsRemoveFound = true;
                                        }
                                    }
                                }
                            }
                            );
                        }

                        // Applies the marks by keeping unmarked points in order, then asks for
                        // another round because the list changed.
                        if (ptsRemoveFound)
                        {
                            needSecondCheck = true;
                            ArrayList curvePts1 = new ArrayList();
                            for (int n = 0; n < bs.Length; n++)
                            {
                                if (!bs[n])
                                {
                                    curvePts1.Add(curvePts[n]);
                                }
                            }

                            // If the marks would leave a closed curve under 3 points or an open
                            // one under 2, the new list is discarded, the previous list is kept
                            // and no further rounds run.
                            if (closedCurve)
                            {
                                if (curvePts1.Count < 3)
                                {
                                    needSecondCheck = false;
                                    break;
                                }
                            }
                            else
                            {
                                if (curvePts1.Count < 2)
                                {
                                    needSecondCheck = false;
                                    break;
                                }
                            }
                            curvePts = curvePts1;

                            // Leaves the two-pass loop once fewer than three points remain. The
                            // outer round that follows finds nothing on a two-point open list,
                            // because both points are end points.
                            if (curvePts.Count < 3)
                            {
                                break;
                            }
                        }

                        if (curvePts.Count < 3)
                        {
                            break;
                        }
                    }
                }
            }

            // Returns the caller's list when nothing was removed, and a new ArrayList otherwise.
            return curvePts;
        }

        /// <summary>
        /// Returns the fraction of TotalLength at which point ptIndex sits. Point k starts segment
        /// k, whose start is the running total segLengths[k - 1]; with segLengths [2, 5, 9], point
        /// 2 gives 5 / 9, about 0.556. Point 0, a zero total length or a non-finite result gives 0.
        /// </summary>
        static public float GetPointInCurvePosition(Curve curve, int ptIndex)
        {
            if (ptIndex == 0)
            {
                return 0;
            }

            float L = curve.TotalLength;
            if (L != 0)
            {
                float ptInCurvePos = curve.segLengths[ptIndex - 1] / L;
                if (!float.IsNaN(ptInCurvePos) && !float.IsInfinity(ptInCurvePos))
                {
                    return ptInCurvePos;
                }
            }

            return 0;
        }

        /// <summary>
        /// Evaluates the curve at a fraction of its total length, 0 at the start and 1 at the end,
        /// and returns position, tangent, the vTangentDT value from CubicCurveSegment.GetPoint and
        /// the segment index. All outputs stay zero and segmentIndex stays -1 when there are no
        /// segments. A single-point curve returns only that point's position.
        /// </summary>
        static public void GetPoint(Curve curve, float lengthFromCurveStartPoint, out Vector3 vPosition, out Vector3 vTangent, out Vector3 vTangentDT, out int segmentIndex)
        {
            // Scales the fraction to an absolute length, so the rest of the method works in the
            // same units as segLengths.
            lengthFromCurveStartPoint *= curve.TotalLength;
            vPosition = Vector3.Zero;
            vTangent = Vector3.Zero;
            vTangentDT = Vector3.Zero;
            segmentIndex = -1;

            if (curve.points.Count == 1)
            {
                vPosition = ((CubicPoint)curve.points[0]).vPos;
                return;
            }

            if (curve.segments.Count > 0)
            {
                // A curve shorter than the snap range is treated as a single point: only the first
                // point's position is returned, and segmentIndex stays -1.
                if (curve.TotalLength < My3DUtil.generalSnapRange)
                {
                    if (curve.points.Count > 0)
                    {
                        vPosition = ((CubicPoint)curve.points[0]).vPos;
                    }
                    return;
                }

                // A closed curve wraps lengths outside [0, TotalLength]. An open curve does not:
                // the search below sends such a length to the first or last segment with an
                // out-of-range local length.
                if (curve.isEnclosed)
                {
                    if (lengthFromCurveStartPoint > curve.TotalLength)
                    {
                        lengthFromCurveStartPoint %= curve.TotalLength;
                    }

                    // Negative lengths count back from the end: with TotalLength 9, a length of -1
                    // becomes 1 % 9 = 1 and then 9 - 1 = 8.
                    if (lengthFromCurveStartPoint < 0)
                    {
                        lengthFromCurveStartPoint = -lengthFromCurveStartPoint;
                        lengthFromCurveStartPoint %= curve.TotalLength;
                        lengthFromCurveStartPoint = curve.TotalLength - lengthFromCurveStartPoint;
                    }
                }

                // segLengths holds running totals, so the first entry above the target length
                // names the segment, and the previous total is subtracted to get a length inside
                // it. With segLengths [2, 5, 9] and fraction 0.5, the length 4.5 falls in segment
                // 1 at 4.5 - 2 = 2.5. The last segment also takes any length at or past its end.
                for (int n = 0; n < curve.segLengths.Length; n++)
                {
                    if (lengthFromCurveStartPoint < curve.segLengths[n]
                        || n == curve.segLengths.Length - 1)
                    {
                        ((CubicCurveSegment)curve.segments[n]).GetPoint(lengthFromCurveStartPoint - (n > 0 ? curve.segLengths[n - 1] : 0), out vPosition, out vTangent, out vTangentDT);
                        segmentIndex = n;
                        break;
                    }
                }

                // Runs only when the search loop set no index. The local length is then measured
                // from the start of the last segment.
                if (segmentIndex == -1) // Not handled above, default to the last point
                {
                    ((CubicCurveSegment)curve.segments[curve.segments.Count - 1]).GetPoint(lengthFromCurveStartPoint - (curve.segments.Count > 1 ? curve.segLengths[curve.segments.Count - 2] : 0), out vPosition, out vTangent, out vTangentDT);
                    segmentIndex = curve.segments.Count - 1;
                }
            }
        }

        public bool autoAdjustTangentFlow = true;

        /// <summary>
        /// Screen positions (x, y, depth) of the cubic points. DrawPoint clears and refills this
        /// list only while the window's current present target is selected.
        /// </summary>
        public ArrayList curvePointScreenPositions = new ArrayList();
        public ArrayList curvePointHightLightStatus = new ArrayList();

        /// <summary>
        /// Same for curveCBPts. DrawPoint clears this list on every call but adds entries only
        /// while the present target is selected.
        /// </summary>
        public ArrayList curvePointScreenPositionsCB = new ArrayList();
        public ArrayList curvePointHightLightStatusCB = new ArrayList();

        /// <summary>
        /// Ordered CubicPoint objects. SetupSegments links consecutive ones, and the last to the
        /// first when isEnclosed, into segments.
        /// </summary>
        public ArrayList points = new ArrayList();
        public ArrayList pointsOriginal = null;

        /// <summary>
        /// Boxed int indices into the line vertices. With two or more entries, DrawCurve draws only
        /// the ranges between consecutive entries.
        /// </summary>
        public ArrayList breakPts = null;

        /// <summary>
        /// Supplies the world matrix, graphic window and line objects. The length, bounding and
        /// drawing methods dereference it without a null check, so it must be set before they run.
        /// </summary>
        public ICurveHolder curveHolder = null;

        /// <summary>
        /// CBCurveUnit entries that map spans of curveCBPts onto start and end indices in points.
        /// BuildCBCurveUnits builds them and ReverseOrder remaps them.
        /// </summary>
        public ArrayList curveUnits = null;
        /// <summary>
        /// Circle-Bezier points of the curve, or null for a plain cubic curve. A non-null list
        /// makes IsCBCurve true and forces line-list length computation.
        /// </summary>
        public ArrayList curveCBPts = null;

        //temp variable, do not add it to the Clone function anymore
        public bool highLightingCurveLine = false;

        public bool isSelectedForAnimationDesign = false;

        /// <summary>
        /// Built by SetupSegments: one per consecutive point pair, plus a closing segment when
        /// isEnclosed.
        /// </summary>
        public ArrayList segments = new ArrayList();	// segments

        public bool lastPointIsTemperary = false;
        /// <summary>
        /// When set, SetupSegments adds a segment from the last point back to the first, GetPoint
        /// wraps lengths, and the reversal helpers keep the first point in place.
        /// </summary>
        public bool isEnclosed = false;

        public bool isRetopoLine = false;
        public bool isRetopoGuideLine = false;
        public bool isRenderedAsRetopoLine = false;

        public bool importingIntoDrawMeshTool = false;

        /// <summary>
        /// Per-curve value behind NaturalizeWithOwnMethodEnabled. It only takes effect while the
        /// static NaturalizeWithOwnMethodEnabledAlways is false.
        /// </summary>
        bool NaturalizeWithOwnMethodEnabledInternal = false;
        public bool endPtStretched = false;
        public bool startPtStretched = false;

        public bool isMiscCurve = false;

        public bool isCurveAutoNatralizing = false;

        public int lineListFlowStyle = 0;

        public static ReferenceInt refColor_LastUsed = null;
        public ReferenceInt refColor = null;

        public bool isSplineNormalProjection = false;
        public bool isSplineSnapNormalProjection = false;

        /// <summary>
        /// Set by Dispose; the drawing methods return at once when it is true.
        /// </summary>
        bool disposed = false;

        /// <summary>
        /// Cached by RenderLines and reallocated only when the vertex count changes. linePts holds
        /// two clipped, projected end points per segment, lineFlags marks which segments to draw,
        /// and linePtsRender holds the unclipped projected strip.
        /// </summary>
        Vector3[] linePts = null;
        bool[] lineFlags = null;
        Vector3[] linePtsRender = null;
        /// <summary>
        /// Two-point buffer reused to draw each kept segment when the strip is broken.
        /// </summary>
        Vector3[] linePtsRender2 = new Vector3[2];

        /// <summary>
        /// Running totals: entry k is the length from the start through segment k, so the last
        /// entry is TotalLength. Filled by ComputeSegmentLength and UpdateSegmentLength.
        /// </summary>
        public float[] segLengths = new float[0];

        /// <summary>
        /// One world-space vertex per sampled point of every segment. Sized by UpdateRenderData and
        /// filled by UpdateLineVertices.
        /// </summary>
        public CustomVertex.PositionColored[] lineVertices = new CustomVertex.PositionColored[0];
        /// <summary>
        /// Screen-space plus-sign markers: four vertices per cubic point, plus four spare for the
        /// group DrawPoint appends after the points. Sized by UpdateRenderData.
        /// </summary>
        public CustomVertex.TransformedColored[] pointVertices = new CustomVertex.TransformedColored[0];
        /// <summary>
        /// Screen-space X markers: four vertices per CB point plus four spare. DrawPoint
        /// reallocates it whenever the CB point count changes.
        /// </summary>
        public CustomVertex.TransformedColored[] pointCBVertices = new CustomVertex.TransformedColored[0];

        CustomVertex.TransformedColored[] renderVertices = new CustomVertex.TransformedColored[6];
        CustomVertex.TransformedColored[] renderVertices_CurvePt = new CustomVertex.TransformedColored[6];

        public bool LastPointIsTemperary
        {
            get
            {
                return lastPointIsTemperary;
            }
        }

        public bool IsEnclosed
        {
            get
            {
                return isEnclosed;
            }
        }

        /// <summary>
        /// A curve is valid only with at least two points and a positive length, so
        /// ComputeSegmentLength must also have run.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return points.Count > 1 && TotalLength > 0;
            }
        }

        public int NumPoints
        {
            get
            {
                return points.Count;
            }
        }

        /// <summary>
        /// A CB curve is simply one whose curveCBPts list exists, even if that list is empty.
        /// </summary>
        public bool IsCBCurve
        {
            get
            {
                return curveCBPts != null;
            }
        }

        public bool HasCurveBreakPoints
        {
            get
            {
                return breakPts != null;
            }
        }

        /// <summary>
        /// True only for exactly three CB points whose second and third entries are each a circle
        /// or control point. The first entry is not checked.
        /// </summary>
        public bool IsCBFullCircleCurve
        {
            get
            {
                if (curveCBPts != null && curveCBPts.Count == 3)
                {
                    CBCurvePoint cp1 = (CBCurvePoint)curveCBPts[1];
                    CBCurvePoint cp2 = (CBCurvePoint)curveCBPts[2];
                    if (cp1.isCirclePt || cp1.isControlPt)
                    {
                        if (cp2.isCirclePt || cp2.isControlPt)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Last running total in segLengths, or 0 when the array is null or empty, as after Dispose
        /// or Clear.
        /// </summary>
        public float TotalLength
        {
            get
            {
                if (segLengths != null && segLengths.Length != 0)
                {
                    return segLengths[segLengths.Length - 1];
                }

                return 0;
            }
        }

        /// <summary>
        /// Factor that turns a world-space length into a curve-local length: one over the cube root
        /// of the absolute determinant of the holder matrix. A uniform world scale of 2 has
        /// determinant 8 and cube root 2, so the rate is 0.5. Returns 0 when the result is NaN or
        /// when any exception is thrown, such as a missing holder.
        /// </summary>
        public float WorldLengthToCurveSpaceLengthConversionRate
        {
            get
            {
                try
                {
                    Matrix matWorld = curveHolder.GetCurveHoldingMatrix();
                    float rate = 1f / (float)System.Math.Pow(System.Math.Abs(matWorld.Determinant()), 1.0 / 3.0);
                    if (float.IsNaN(rate))
                    {
                        return 0;
                    }

                    return rate;
                }
                catch
                {
                }

                return 0;
            }
        }

        /// <summary>
        /// Moves forward along the curve by worldLength, measured in world space, starting at
        /// fraction posInCurveIni, and returns the new fraction. It turns the start into a world
        /// length, walks the sampled segment points in world space until that total is reached, and
        /// sums the matching local lengths to get back to a fraction.
        /// </summary>
        static public float GetPosInCurve(Curve curve, float posInCurveIni, float worldLength)
        {
            // The target becomes an absolute world length from the curve start.
            worldLength += GetLengthAtPoint_WorldSpace(curve, posInCurveIni);

            float lengthWorldPassed = 0;
            float lengthPassed = 0;

            // Short, single-point or unmeasured curves skip the walk: lengthPassed stays 0, and
            // the clamp below returns posInCurveIni.
            if (curve.points.Count > 1 && curve.TotalLength > My3DUtil.generalSnapRange
                && curve.segLengths != null && curve.segLengths.Length != 0)
            {
                for (int n = 0; n < curve.segLengths.Length; n++)
                {
                    CubicCurveSegment seg = (CubicCurveSegment)curve.segments[n];

                    float segLengthWorld = 0;
                    float segLength = 0;
                    // Each segment is measured twice over its sampled points: in world space to
                    // compare with the target, and in local space to accumulate curve length.
                    for (int m = 0; m < seg.vPts.Length - 1; m++)
                    {
                        Vector3 ptA = Vector3.TransformCoordinate(seg.vPts[m], curve.curveHolder.GetCurveHoldingMatrix());
                        Vector3 ptB = Vector3.TransformCoordinate(seg.vPts[m + 1], curve.curveHolder.GetCurveHoldingMatrix());
                        segLengthWorld += (ptB - ptA).Length();
                        segLength += (seg.vPts[m + 1] - seg.vPts[m]).Length();
                    }

                    // The whole segment fits before the target, so both lengths are added and the
                    // walk moves on.
                    if (lengthWorldPassed + segLengthWorld < worldLength)
                    {
                        lengthWorldPassed += segLengthWorld;
                        lengthPassed += segLength;
                    }
                    else
                    {
                        float lengthWorldRemaining = worldLength - lengthWorldPassed;
                        float lengthWorldInSeg = 0;
                        for (int m = 0; m < seg.vPts.Length - 1; m++)
                        {
                            Vector3 ptA = Vector3.TransformCoordinate(seg.vPts[m], curve.curveHolder.GetCurveHoldingMatrix());
                            Vector3 ptB = Vector3.TransformCoordinate(seg.vPts[m + 1], curve.curveHolder.GetCurveHoldingMatrix());
                            Vector3 ptLocalA = seg.vPts[m];
                            Vector3 ptLocalB = seg.vPts[m + 1];
                            float subLengthWorld = (ptB - ptA).Length();
                            float subLength = (ptLocalB - ptLocalA).Length();

                            if (lengthWorldInSeg + subLengthWorld < lengthWorldRemaining)
                            {
                                lengthWorldInSeg += subLengthWorld;
                                lengthPassed += subLength;
                            }
                            else
                            {
                                // Linear interpolation inside the sample step that holds the
                                // target; a zero-length step gives k = 0 instead of NaN or
                                // infinity. If the target lies beyond the last segment,
                                // lengthPassed ends as the full sampled length.
                                float k = (lengthWorldRemaining - lengthWorldInSeg) / subLengthWorld;
                                if (float.IsNaN(k) || float.IsInfinity(k))
                                {
                                    k = 0;
                                }
                                lengthPassed += k * subLength;
                                break;
                            }
                        }
                        break;
                    }
                }
            }

            // The local length is divided by TotalLength, which comes from segLengths rather than
            // from the sampled points.
            float posInCurve = lengthPassed / curve.TotalLength;
            if (float.IsInfinity(posInCurve) || float.IsNaN(posInCurve))
            {
                posInCurve = posInCurveIni;
            }

            // Clamped to at most 1 and then raised to posInCurveIni if smaller, so a negative
            // worldLength never moves the position backwards.
            posInCurve = System.Math.Max(posInCurveIni, System.Math.Min(1, posInCurve));
            return posInCurve;
        }

        /// <summary>
        /// Returns only the world-space length from the curve start to fraction posInCurve.
        /// </summary>
        static public float GetLengthAtPoint_WorldSpace(Curve curve, float posInCurve)
        {
            float L;
            int segIndex, subSegIndex;
            float subSegKf;
            GetLengthAtPoint_WorldSpace(curve, posInCurve, out L, out segIndex, out subSegIndex, out subSegKf);
            return L;
        }

        /// <summary>
        /// Walks the segments up to fraction posInCurve. It returns the world-space length L up to
        /// that point, plus the segment, the sample step inside it and the fraction along that
        /// step. The outputs stay 0 and -1 for a non-positive fraction or for an unmeasured or very
        /// short curve.
        /// </summary>
        static public void GetLengthAtPoint_WorldSpace(Curve curve, float posInCurve, out float L, out int segIndex, out int subSegIndex, out float subSegKf)
        {
            L = 0;
            segIndex = -1;
            subSegIndex = -1;
            subSegKf = 0;

            if (posInCurve > 0 && curve.points.Count > 1 && curve.TotalLength > My3DUtil.generalSnapRange
                && curve.segLengths != null && curve.segLengths.Length != 0)
            {
                // The target is in local length units, matching segLengths.
                float length = posInCurve * curve.TotalLength;
                for (int n = 0; n < curve.segLengths.Length; n++)
                {
                    CubicCurveSegment seg = (CubicCurveSegment)curve.segments[n];
                    segIndex = n;

                    // Same segment rule as GetPoint: the first running total above the target, or
                    // the last segment for anything beyond it.
                    if (length < curve.segLengths[n] || n == curve.segLengths.Length - 1)
                    {
                        float lengthInSeg = length - (n > 0 ? curve.segLengths[n - 1] : 0);
                        float lengthPassed = 0;
                        for (int m = 0; m < seg.vPts.Length - 1; m++)
                        {
                            Vector3 ptA = Vector3.TransformCoordinate(seg.vPts[m], curve.curveHolder.GetCurveHoldingMatrix());
                            Vector3 ptB = Vector3.TransformCoordinate(seg.vPts[m + 1], curve.curveHolder.GetCurveHoldingMatrix());
                            Vector3 ptLocalA = seg.vPts[m];
                            Vector3 ptLocalB = seg.vPts[m + 1];
                            float subLengthWorld = (ptB - ptA).Length();
                            float subLength = (ptLocalB - ptLocalA).Length();

                            // Steps are compared by local length, because the target is local,
                            // while L accumulates the matching world lengths; a full step reports
                            // kf 1 for that step.
                            if (lengthPassed + subLength < lengthInSeg)
                            {
                                L += subLengthWorld;
                                lengthPassed += subLength;
                                subSegIndex = m;
                                subSegKf = 1;
                            }
                            else
                            {
                                // Partial step: the same fraction of the step's world length is
                                // added. A step of local length 2 and world length 4, with 0.5
                                // local length left, gives k = 0.25 and adds 1.
                                float k = (lengthInSeg - lengthPassed) / subLength;
                                if (float.IsNaN(k) || float.IsInfinity(k))
                                {
                                    k = 0;
                                }
                                L += k * subLengthWorld;
                                subSegIndex = m;
                                subSegKf = k;
                                return;
                            }
                        }
                        // Reached only when the sampled points run out before the target; the
                        // indices then describe the last full step.
                        return;
                    }

                    // A segment that lies entirely before the target adds its full world length.
                    float segLengthWorld = 0;
                    for (int m = 0; m < seg.vPts.Length - 1; m++)
                    {
                        Vector3 ptA = Vector3.TransformCoordinate(seg.vPts[m], curve.curveHolder.GetCurveHoldingMatrix());
                        Vector3 ptB = Vector3.TransformCoordinate(seg.vPts[m + 1], curve.curveHolder.GetCurveHoldingMatrix());
                        segLengthWorld += (ptB - ptA).Length();
                    }
                    L += segLengthWorld;
                }
            }
        }

        /// <summary>
        /// Sums the world-space lengths between sampled points of the first points.Count segments,
        /// or points.Count - 1 on an open curve, which matches what SetupSegments builds.
        /// </summary>
        public float ComputeLengthInWorldSpace()
        {
            float length = 0;
            Matrix matWorld = curveHolder.GetCurveHoldingMatrix();

            for (int n = 0; n < points.Count; n++)
            {
                if (!isEnclosed && n == points.Count - 1)
                {
                    break;
                }

                CubicCurveSegment seg = (CubicCurveSegment)segments[n];
                for (int m = 0; m < seg.vPts.Length - 1; m++)
                {
                    Vector3 ptA = Vector3.TransformCoordinate(seg.vPts[m], matWorld);
                    Vector3 ptB = Vector3.TransformCoordinate(seg.vPts[m + 1], matWorld);
                    length += (ptA - ptB).Length();
                }
            }

            return length;
        }

        /// <summary>
        /// Maps a CB point that is neither a circle nor a control point to the index of its cubic
        /// point through curveUnits. Returns -1 for circle or control points, for points not in
        /// curveCBPts, and when no unit starts or ends at the point.
        /// </summary>
        public static int GetRelatedCubicPointIndex(Curve curve, CBCurvePoint cpIn)
        {
            if (curve.curveCBPts != null && curve.curveCBPts.Count > 0)
            {
                if (!cpIn.isCirclePt && !cpIn.isControlPt)
                {
                    int i = -1;
                    for (int n = 0; n < curve.curveCBPts.Count; n++)
                    {
                        if (curve.curveCBPts[n] == cpIn)
                        {
                            i = n;
                            break;
                        }
                    }

                    if (i != -1)
                    {
                        int cpiIndex = -1;

                        // The first unit whose start or end CB index matches wins, and its start
                        // or end cubic index is returned.
                        foreach (CBCurveUnit o in curve.curveUnits)
                        {
                            if (i == o.startCBIndexInCurve)
                            {
                                cpiIndex = o.startIndexInCurve;
                                break;
                            }
                            else if (i == o.endCBIndexInCurve)
                            {
                                cpiIndex = o.endIndexInCurve;
                                break;
                            }
                        }

                        return cpiIndex;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Builds a new, reversed list without touching the curve. A closed curve keeps its first
        /// point first, so [A, B, C, D] becomes [A, D, C, B]; an open one becomes [D, C, B, A]. A
        /// null or empty CB list gives an empty list.
        /// </summary>
        public static System.Collections.ArrayList GetReverseOderCBPoints(Curve curve)
        {
            System.Collections.ArrayList curve_reverseCBPts = new System.Collections.ArrayList();
            if (curve.curveCBPts != null && curve.curveCBPts.Count > 0) {
                if (curve.isEnclosed)
                {
                    curve_reverseCBPts.Add(curve.curveCBPts[0]);

                    for (int n = curve.curveCBPts.Count - 1; n > 0; n--)
                    {
                        CBCurvePoint cpOrg = (CBCurvePoint)curve.curveCBPts[n];

                        curve_reverseCBPts.Add(cpOrg);
                    }
                }
                else
                {
                    for (int n = curve.curveCBPts.Count - 1; n > -1; n--)
                    {
                        CBCurvePoint cpOrg = (CBCurvePoint)curve.curveCBPts[n];

                        curve_reverseCBPts.Add(cpOrg);
                    }
                }
            }

            return curve_reverseCBPts;
        }

        /// <summary>
        /// Reverses the curve in place: point order, tangent directions and, for CB curves, the CB
        /// points and unit indices. Segments and segLengths are not rebuilt here, so the segment
        /// data still follows the old order until it is rebuilt.
        /// </summary>
        public static void ReverseOrder(Curve curve)
        {
            if (curve.points.Count > 1)
            {
                System.Collections.ArrayList points1 = new System.Collections.ArrayList();
                // A closed curve keeps point 0 as its start and reverses the rest, matching
                // GetReverseOderCBPoints.
                if (curve.isEnclosed)
                {
                    points1.Add(curve.points[0]);

                    for (int n = curve.points.Count - 1; n > 0; n--)
                    {
                        CubicPoint cpOrg = (CubicPoint)curve.points[n];

                        points1.Add(cpOrg);
                    }
                }
                else
                {
                    for (int n = curve.points.Count - 1; n > -1; n--)
                    {
                        CubicPoint cpOrg = (CubicPoint)curve.points[n];

                        points1.Add(cpOrg);
                    }
                }
                curve.points = points1;

                // The travel direction flips, so the in and out tangents swap places and both are
                // negated. The bitangent references are swapped but keep their values.
                foreach (CubicPoint cp in curve.points)
                {
                    Vector3 inTan = cp.inTangent;
                    cp.inTangent = cp.outTangent;
                    cp.outTangent = inTan;

                    cp.inTangent = -cp.inTangent;
                    cp.outTangent = -cp.outTangent;

                    ReferenceVector3 outBitan = cp.outBiTangent;
                    ReferenceVector3 inBitan = cp.inBiTangent;

                    cp.inBiTangent = outBitan;
                    cp.outBiTangent = inBitan;
                }

                // CB points are reversed with the same rule, then each unit's four indices are
                // remapped and the unit list is reversed.
                if (curve.curveCBPts != null)
                {
                    curve.curveCBPts = Curve.GetReverseOderCBPoints(curve);
                    foreach (CBCurveUnit cuv in curve.curveUnits)
                    {
                        if (curve.isEnclosed)
                        {
                            // Closed remap: a unit's new start is its old end mirrored around
                            // index 0. With CB points [A, B, C, D] reversed to [A, D, C, B], a
                            // unit from B (1) to C (2) becomes C (2) to B (3), and one from D (3)
                            // to A (0) becomes A (0) to D (1).
                            int startCBIndexInCurve1 = (curve.curveCBPts.Count - cuv.endCBIndexInCurve) % curve.curveCBPts.Count;
                            int endCBIndexInCurve1 = (curve.curveCBPts.Count - cuv.startCBIndexInCurve) % curve.curveCBPts.Count;

                            int startIndexInCurve1 = (curve.points.Count - cuv.endIndexInCurve) % curve.points.Count;
                            int endIndexInCurve1 = (curve.points.Count - cuv.startIndexInCurve) % curve.points.Count;

                            cuv.startCBIndexInCurve = startCBIndexInCurve1;
                            cuv.endCBIndexInCurve = endCBIndexInCurve1;

                            cuv.startIndexInCurve = startIndexInCurve1;
                            cuv.endIndexInCurve = endIndexInCurve1;
                        }
                        else
                        {
                            // Open remap mirrors around the middle: with 5 entries, a unit from 1
                            // to 3 stays 1 to 3, and one from 0 to 2 becomes 2 to 4.
                            int startCBIndexInCurve1 = curve.curveCBPts.Count - 1 - cuv.endCBIndexInCurve;
                            int endCBIndexInCurve1 = curve.curveCBPts.Count - 1 - cuv.startCBIndexInCurve;

                            int startIndexInCurve1 = curve.points.Count - 1 - cuv.endIndexInCurve;
                            int endIndexInCurve1 = curve.points.Count - 1 - cuv.startIndexInCurve;

                            cuv.startCBIndexInCurve = startCBIndexInCurve1;
                            cuv.endCBIndexInCurve = endCBIndexInCurve1;

                            cuv.startIndexInCurve = startIndexInCurve1;
                            cuv.endIndexInCurve = endIndexInCurve1;
                        }
                    }

                    // The unit list itself is reversed so that units stay in the order they occur
                    // along the reversed curve.
                    System.Collections.ArrayList curveUnits1 = new System.Collections.ArrayList();
                    for (int n = curve.curveUnits.Count - 1; n > -1; n--)  // 从大ID到小ID
                    {
                        curveUnits1.Add(curve.curveUnits[n]);
                    }
                    curve.curveUnits = curveUnits1;
                }
            }
        }

        /// <summary>
        /// Excludes the ends of an open curve.
        /// </summary>
        public static bool CurveBluntAtCubicPoint(CubicPoint point, Curve curve)
        {
            return CurveBluntAtCubicPoint(point, curve, true);
        }

        /// <summary>
        /// Tells whether the curve has a corner at this point. On a CB curve, any point that is not
        /// a CB sub point counts, except open ends when excludeOpenPoints is set. On a plain curve,
        /// a zero tangent or more than 0.1 degree between the in and out tangent lines counts. A
        /// curve with fewer than two points has no corners.
        /// </summary>
        public static bool CurveBluntAtCubicPoint(CubicPoint point, Curve curve, bool excludeOpenPoints)
        {
            if (curve.curveCBPts != null)
            {
                if (curve.points.Count > 1)
                {
                    if (!curve.isEnclosed && excludeOpenPoints
                        && (point == curve.points[0] || point == curve.points[curve.points.Count - 1]))
                    {
                        return false;
                    }
                    else
                    {
                        if (point.isCBSubPt)
                        {
                            return false;
                        }
                        return true;
                    }
                }

                return false;
            }

            if (curve.points.Count > 1)
            {
                if (curve.isEnclosed || (point != curve.points[0] && point != curve.points[curve.points.Count - 1]))
                {
                    Vector3 inTan = point.inTangent;
                    Vector3 outTan = point.outTangent;

                    if (inTan == Vector3.Zero || outTan == Vector3.Zero)
                    {
                        return true;
                    }

                    // Tangents pointing against each other are treated as one line: a reversed out
                    // tangent is flipped before measuring, so an exact turn-back of 180 degrees
                    // reads as 0 and is not blunt.
                    if (Vector3.Dot(inTan, outTan) < 0)
                    {
                        outTan = -outTan;
                    }

                    float angle = Geometry.RadianToDegree(My3DUtil.GetAngleBetweenTwoVectors(inTan, outTan));
                    if (angle > 0.1f)
                    {
                        return true;
                    }
                }
                else if (!excludeOpenPoints)
                {
                    // With excludeOpenPoints off, an open end is blunt only when its single
                    // tangent in use (outgoing at the start, incoming at the end) is zero.
                    if (point == curve.points[0])
                    {
                        return (point.outTangent == Vector3.Zero);
                    }

                    if (point == curve.points[curve.points.Count - 1])
                    {
                        return (point.inTangent == Vector3.Zero);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reverses only curveCBPts and keeps the same ArrayList instance by clearing and refilling
        /// it, so other references to that list see the change; points and units are left alone.
        /// Returns false when there are fewer than two CB points.
        /// </summary>
        public static bool ReverseOrder_CBCurve(Curve curve)
        {
            if (curve.curveCBPts != null)
            {
                if (curve.curveCBPts.Count > 1)
                {
                    System.Collections.ArrayList cps1 = Curve.GetReverseOderCBPoints(curve);
                    if (cps1.Count > 1)
                    {
                        // The list is refilled from the reversed copy taken above, so clearing it
                        // first loses nothing.
                        curve.curveCBPts.Clear();
                        foreach (object cp1 in cps1)
                        {
                            curve.curveCBPts.Add(cp1);
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Opens a closed CB curve so that it starts at cpIn, when cpIn is a joint-type point found
        /// in the list, or otherwise at the current first CB point. CB points left invalid at the
        /// new open end are then dropped. Returns false for open curves, plain curves and curves
        /// with a single CB point.
        /// </summary>
        public static bool OpenCBCurve(Curve curve, CBCurvePoint cpIn)
        {
            if (curve.isEnclosed && curve.curveCBPts != null)
            {
                if (curve.curveCBPts.Count > 1)
                {
                    int firstCPIndex = 0;
                    if (cpIn != null && !cpIn.isCirclePt && !cpIn.isControlPt)
                    {
                        for (int n = 0; n < curve.curveCBPts.Count; n++)
                        {
                            if (curve.curveCBPts[n] == cpIn)
                            {
                                firstCPIndex = n;
                                break;
                            }
                        }
                    }

                    System.Collections.ArrayList cps1 = new System.Collections.ArrayList();
                    for (int n = 0; n < curve.curveCBPts.Count; n++)
                    {
                        // Rotation: with 5 points and firstCPIndex 2, the new order is old indices
                        // 2, 3, 4, 0, 1.
                        cps1.Add(curve.curveCBPts[(n + firstCPIndex) % curve.curveCBPts.Count]);
                    }

                    curve.curveCBPts = cps1;
                    curve.isEnclosed = false;

                    // An open curve cannot end on circle or control points, so
                    // MakeSureCBPointArrayIsValid trims any that trail the last joint point.
                    System.Collections.ArrayList cpsFixed = Curve.MakeSureCBPointArrayIsValid(curve.curveCBPts, curve.isEnclosed);
                    if (cpsFixed.Count != curve.curveCBPts.Count)
                    {
                        curve.curveCBPts = cpsFixed;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// For a closed CB curve whose first entry is a circle or control point, rotates the list
        /// so that the first joint point comes first. The return value is false on every path, so
        /// callers see the effect only in curveCBPts.
        /// </summary>
        public static bool MakeSureFirstEnclosedCBCurvePointIsJointPoint(Curve curve)
        {
            if (curve.isEnclosed && curve.curveCBPts != null)
            {
                if (curve.curveCBPts.Count > 1)
                {
                    CBCurvePoint cpFirst = (CBCurvePoint)curve.curveCBPts[0];
                    if (cpFirst.isCirclePt || cpFirst.isControlPt)
                    {
                        int firstJointPtIndex = -1;
                        for (int n = 0; n < curve.curveCBPts.Count; n++)
                        {
                            CBCurvePoint cp = (CBCurvePoint)curve.curveCBPts[n];
                            if (cp.IsJointPoint)
                            {
                                firstJointPtIndex = n;
                                break;
                            }
                        }
                        // A list with no joint point is left as it is.
                        if (firstJointPtIndex != -1)
                        {
                            System.Collections.ArrayList cps1 = new System.Collections.ArrayList();
                            for (int n1 = 0; n1 < curve.curveCBPts.Count; n1++)
                            {
                                cps1.Add(curve.curveCBPts[(n1 + firstJointPtIndex) % curve.curveCBPts.Count]);
                            }

                            curve.curveCBPts = cps1;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks a CB point list and returns a possibly shorter one. Circle or control points
        /// trailing the last joint point are trimmed unless they form an allowed closing tail, and
        /// runs between consecutive joint points that break the rule are removed. A run passes when
        /// it has at most one circle point and, if it has one, at most one control point.
        /// </summary>
        public static System.Collections.ArrayList MakeSureCBPointArrayIsValid(System.Collections.ArrayList ptsCB, bool isEnclosed)
        {
            // Starts as the same list as ptsCB and becomes a new list only when the tail is
            // trimmed, so otherwise the removals in the second stage change the caller's list
            // directly.
            System.Collections.ArrayList ptsCB1 = ptsCB;

            if (ptsCB.Count > 0)
            {
                int jointInedx = -1;
                System.Collections.ArrayList cpTrailer = new System.Collections.ArrayList();
                // Collects the points after the last joint point, in reverse order.
                for (int n = ptsCB.Count - 1; n > -1; n--)
                {
                    CBCurvePoint cp = (CBCurvePoint)ptsCB[n];
                    if (cp.IsJointPoint)
                    {
                        jointInedx = n;
                        break;
                    }
                    cpTrailer.Add(cp);
                }

                if (cpTrailer.Count > 0)
                {
                    bool badArr = false;
                    // An open curve may not end on any non-joint point, and a list with no joint
                    // point at all is always trimmed.
                    if (!isEnclosed)
                    {
                        badArr = true;
                    }
                    else if (jointInedx < 0)
                    {
                        badArr = true;
                    }
                    else if (jointInedx == 0)
                    {
                        // When index 0 is the only joint point of a closed curve, the tail must be
                        // exactly one circle point and one control point, in either order.
                        if (cpTrailer.Count == 2)
                        {
                            CBCurvePoint cp0 = (CBCurvePoint)cpTrailer[0];
                            CBCurvePoint cp1 = (CBCurvePoint)cpTrailer[1];

                            if ((!cp0.isCirclePt || !cp1.isControlPt) && (!cp0.isControlPt || !cp1.isCirclePt))
                            {
                                badArr = true;
                            }
                        }
                        else
                        {
                            badArr = true;
                        }
                    }
                    else
                    {
                        // A closed curve with later joint points checks its closing tail with the
                        // same circle and control counting rule as the inner runs.
                        int numC = 0;
                        int numP = 0;
                        foreach (CBCurvePoint cp in cpTrailer)
                        {
                            if (cp.isCirclePt)
                            {
                                numC++;
                            }
                            else if (cp.isControlPt)
                            {
                                numP++;
                            }
                        }

                        if (numC > 1)
                        {
                            badArr = true;
                        }
                        else if (numC == 1 && numP > 1)
                        {
                            badArr = true;
                        }
                    }

                    if (badArr)
                    {
                        // Keeps everything up to and including the last joint point; with no joint
                        // point (index -1), the result is empty.
                        ptsCB1 = new System.Collections.ArrayList();
                        for (int n = 0; n <= jointInedx; n++)
                        {
                            ptsCB1.Add(ptsCB[n]);
                        }
                    }
                }

                // Second stage: check every run between consecutive joint points.
                System.Collections.ArrayList jointIndices = new System.Collections.ArrayList();
                for (int n = 0; n < ptsCB1.Count; n++)
                {
                    CBCurvePoint cp = (CBCurvePoint)ptsCB1[n];
                    if (cp.IsJointPoint)
                    {
                        jointIndices.Add(n);
                    }
                }

                if (jointIndices.Count > 1)
                {
                    System.Collections.ArrayList cpRemoveList = new System.Collections.ArrayList();

                    for (int n = 0; n < jointIndices.Count - 1; n++)
                    {
                        int jIndex0 = (int)jointIndices[n];
                        int jIndex1 = (int)jointIndices[n + 1];

                        cpTrailer = new System.Collections.ArrayList();

                        for (int n1 = jIndex0 + 1; n1 < jIndex1; n1++)
                        {
                            cpTrailer.Add(ptsCB1[n1]);
                        }

                        // A run of a single point is accepted as it is.
                        if (cpTrailer.Count > 1)
                        {
                            int numC = 0;
                            int numP = 0;
                            foreach (CBCurvePoint cp in cpTrailer)
                            {
                                if (cp.isCirclePt)
                                {
                                    numC++;
                                }
                                else if (cp.isControlPt)
                                {
                                    numP++;
                                }
                            }

                            bool badArr = false;

                            if (numC > 1)
                            {
                                badArr = true;
                            }
                            else if (numC == 1 && numP > 1)
                            {
                                badArr = true;
                            }

                            if (badArr)
                            {
                                foreach (CBCurvePoint cp in cpTrailer)
                                {
                                    cpRemoveList.Add(cp);
                                }
                            }
                        }
                    }

                    // Offending points are removed from ptsCB1 by reference, after all runs have
                    // been checked.
                    foreach (CBCurvePoint cp in cpRemoveList)
                    {
                        ptsCB1.Remove(cp);
                    }
                }
            }

            return ptsCB1;
        }

        /// <summary>
        /// Lists the CB points that go together when cp is deleted: cp itself plus, depending on
        /// the rules below, the run of circle or control points next to it. Returns an empty list
        /// for a closed three-point list whose first or last entry is a circle or control point.
        /// </summary>
        public static System.Collections.ArrayList GetRemovableCBCurvePoint(System.Collections.ArrayList ptsCB, bool isEnclosed, CBCurvePoint cp)
        {
            System.Collections.ArrayList cpsOut = new System.Collections.ArrayList();

            // do ... while (false) runs once and lets each rule leave early with break.
            do
            {
                if (isEnclosed)
                {
                    if (ptsCB.Count == 3)
                    {
                        if (((CBCurvePoint)ptsCB[2]).isCirclePt || ((CBCurvePoint)ptsCB[2]).isControlPt
                            || ((CBCurvePoint)ptsCB[0]).isCirclePt || ((CBCurvePoint)ptsCB[0]).isControlPt)
                        {
                            break;
                        }
                    }
                }

                // A circle or control point is removed on its own.
                if (cp.isCirclePt || cp.isControlPt)
                {
                    cpsOut.Add(cp);
                    break;
                }

                int num = 0;
                {
                    foreach (CBCurvePoint cpTmp in ptsCB)
                    {
                        if (cpTmp.IsJointPoint && cpTmp != cp)
                        {
                            num++;
                        }
                    }
                }
                cpsOut.Add(cp);
                
                {
                    int cpIndex = -1;
                    for (int n = 0; n < ptsCB.Count; n++)
                    {
                        if (cp == (CBCurvePoint)ptsCB[n])
                        {
                            cpIndex = n;
                            break;
                        }
                    }

                    if (cpIndex != -1)
                    {
                        System.Collections.ArrayList trailerCPs = new System.Collections.ArrayList();

                        // Gathers the run of circle or control points directly before cp, wrapping
                        // round only on closed curves; the forward loop below gathers the run
                        // after it.
                        for (int n = cpIndex - 1; n > cpIndex - ptsCB.Count; n--)
                        {
                            if (n == -1 && !isEnclosed)
                            {
                                break;
                            }

                            CBCurvePoint cpTrailer = (CBCurvePoint)ptsCB[(ptsCB.Count + n) % ptsCB.Count];
                            if (!cpTrailer.isCirclePt && !cpTrailer.isControlPt)
                            {
                                break;
                            }
                            trailerCPs.Add(cpTrailer);
                        }

                        for (int n = cpIndex + 1; n < cpIndex + ptsCB.Count; n++)
                        {
                            if (n == ptsCB.Count && !isEnclosed)
                            {
                                break;
                            }

                            CBCurvePoint cpTrailer = (CBCurvePoint)ptsCB[(n) % ptsCB.Count];
                            if (!cpTrailer.isCirclePt && !cpTrailer.isControlPt)
                            {
                                break;
                            }
                            trailerCPs.Add(cpTrailer);
                        }

                        if (trailerCPs.Count > 0)
                        {
                            // Deleting an end of an open curve takes the whole adjacent run with
                            // it.
                            if (!isEnclosed && (cpIndex == 0 || cpIndex == ptsCB.Count - 1))
                            {
                                foreach (CBCurvePoint cpToRemove in trailerCPs)
                                {
                                    cpsOut.Add(cpToRemove);
                                }
                                break;
                            }

                            if (trailerCPs.Count > 1)
                            {
                                // Two adjacent shape points are removed only when both are circle
                                // points; a circle and control pair stays.
                                if (trailerCPs.Count == 2)
                                {
                                    if (((CBCurvePoint)trailerCPs[0]).isCirclePt && ((CBCurvePoint)trailerCPs[1]).isCirclePt)
                                    {
                                        cpsOut.Add(trailerCPs[0]);
                                        cpsOut.Add(trailerCPs[1]);
                                    }
                                }
                                else
                                {
                                    // Three or more are removed together when any of them is a
                                    // circle point, and kept when all are control points.
                                    bool isCircleLine = false;

                                    foreach (object cpObj in trailerCPs)
                                    {
                                        if (((CBCurvePoint)cpObj).isCirclePt)
                                        {
                                            isCircleLine = true;
                                            break;
                                        }
                                    }

                                    if (isCircleLine)
                                    {
                                        foreach (CBCurvePoint cpToRemove in trailerCPs)
                                        {
                                            cpsOut.Add(cpToRemove);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            while (false);

            return cpsOut;
        }

        /// <summary>
        /// Finds the CB points before and after cp, wrapping at the ends on closed curves. At an
        /// open end the missing neighbour stays null, and both stay null when cp is not in the
        /// list; with 4 points on a closed curve, cp at 0 gets neighbours 3 and 1.
        /// </summary>
        public static void GetAdjCBCurvePoints(System.Collections.ArrayList cps, bool isEnclosed, CBCurvePoint cp, out CBCurvePoint cpPrev, out CBCurvePoint cpNext)
        {
            cpPrev = null;
            cpNext = null;

            for (int n = 0; n < cps.Count; n++)
            {
                if (cps[n] == cp)
                {
                    int indexPrev = n - 1;
                    if (indexPrev < 0 & isEnclosed)
                    {
                        indexPrev = cps.Count + indexPrev;
                    }

                    int indexNext = n + 1;
                    if (indexNext > cps.Count - 1 & isEnclosed)
                    {
                        indexNext = indexNext - cps.Count;
                    }

                    if (indexPrev > -1 && indexPrev < cps.Count)
                    {
                        cpPrev = (CBCurvePoint)cps[indexPrev];
                    }

                    if (indexNext > -1 && indexNext < cps.Count)
                    {
                        cpNext = (CBCurvePoint)cps[indexNext];
                    }
                }
            }
        }

        /// <summary>
        /// Finds the nearest joint points at or before, and at or after, cp, wrapping on closed
        /// curves. Both searches start at offset 0, so a cp that is itself a joint point is
        /// returned as both neighbours. On an open curve, a side with no joint point stays null.
        /// </summary>
        public static void GetAdjCBJointPoints(System.Collections.ArrayList cps, bool isEnclosed, CBCurvePoint cp, out CBCurvePoint cpPrev, out CBCurvePoint cpNext)
        {
            cpPrev = null;
            cpNext = null;

            int currentCPIndex = -1;
            for (int n = 0; n < cps.Count; n++)
            {
                if (cps[n] == cp)
                {
                    currentCPIndex = n;
                    break;
                }
            }

            if (currentCPIndex != -1)
            {
                // Walks backwards: with 5 points on a closed curve, cp at 1 checks indices 1, 0,
                // 4, 3, 2.
                for (int n = 0; n < cps.Count; n++)
                {
                    int indexPrev = currentCPIndex - n;
                    if (indexPrev < 0 & isEnclosed)
                    {
                        indexPrev = cps.Count + indexPrev;
                    }

                    if (indexPrev > -1 && indexPrev < cps.Count)
                    {
                        if (((CBCurvePoint)cps[indexPrev]).IsJointPoint)
                        {
                            cpPrev = (CBCurvePoint)cps[indexPrev];
                            break;
                        }
                    }
                }

                for (int n = 0; n < cps.Count; n++)
                {
                    int indexNext = currentCPIndex + n;
                    if (indexNext > cps.Count - 1 & isEnclosed)
                    {
                        indexNext = -cps.Count + indexNext;
                    }

                    if (indexNext > -1 && indexNext < cps.Count)
                    {
                        if (((CBCurvePoint)cps[indexNext]).IsJointPoint)
                        {
                            cpNext = (CBCurvePoint)cps[indexNext];
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the cubic points and units from curveCBPts, applies the twist interpolation,
        /// and only then sets up segments through the character, so the twists are already on the
        /// points when segment setup runs.
        /// </summary>
        public static void BuildCBCurveUnits(CurveCharacter curveCharacter, Curve curve)
        {
            System.Collections.ArrayList units;
            System.Collections.ArrayList pts;
            CBCurveUnit.BuildCurveUnits(curve.curveCBPts, curve.isEnclosed, out units, out pts);

            curve.curveUnits = units;
            curve.points = pts;

            Curve.ApplyCBCurveTangentTwist(curve);

            CurveCharacter.SetupCurveSegment(curveCharacter, 0);
        }

        /// <summary>
        /// Spreads twist linearly over the cubic points of each unit, from the start CB point's
        /// tangentTwist to the end one's, and writes the same value to inTwist and outTwist. Units
        /// with indices out of range are skipped.
        /// </summary>
        public static void ApplyCBCurveTangentTwist(Curve curve)
        {
            if (curve.curveCBPts != null)
            {
                foreach (CBCurveUnit cuv in curve.curveUnits)
                {
                    if (cuv.startCBIndexInCurve > -1 && cuv.endCBIndexInCurve < curve.curveCBPts.Count
                        && cuv.startIndexInCurve > -1 && cuv.endIndexInCurve < curve.points.Count)
                    {
                        CBCurvePoint cpStart = (CBCurvePoint)curve.curveCBPts[cuv.startCBIndexInCurve];
                        CBCurvePoint cpEnd = (CBCurvePoint)curve.curveCBPts[cuv.endCBIndexInCurve];

                        // An end index of 0 means the unit closes the curve, so it is treated as
                        // points.Count and the modulo below wraps the last step to point 0. With 8
                        // points, a unit from 6 to 0 covers points 6, 7 and 0.
                        int lengthCur = cuv.endIndexInCurve > 0 ? cuv.endIndexInCurve : curve.points.Count;
                        int deltaCur = lengthCur - cuv.startIndexInCurve;
                        for (int n = 0; n < deltaCur + 1; n++)
                        {
                            int cpIndex = (cuv.startIndexInCurve + n) % curve.points.Count;
                            CubicPoint cp = (CubicPoint)curve.points[cpIndex];
                            // Weight of the start twist: for a unit from point 2 to point 6, n = 0
                            // gives 1, n = 2 gives 0.5 and n = 4 gives 0, so the end point takes
                            // the end twist.
                            float kHeadStart1 = 1 - (float)n / (float)deltaCur;
                            float kEnd1 = 1 - kHeadStart1;

                            cp.inTwist = (cp.outTwist = kHeadStart1 * cpStart.tangentTwist + kEnd1 * cpEnd.tangentTwist);
                        }
                    }
                }
            }
        }

        public Curve()
        {
        }

        public Curve(ICurveHolder curveHolder)
        {
            this.curveHolder = curveHolder;
        }

        /// <summary>
        /// Computes the world-space axis-aligned box of every sampled segment point and returns its
        /// centre and half-diagonal. A box of 2 by 2 by 1 has half-sizes 1, 1 and 0.5 and a radius
        /// of sqrt(2.25) = 1.5. Without segments, both outputs are zero.
        /// </summary>
        public void ComputeBoundingInfo(out Vector3 boundingBoxCenterPoint, out float boundingRadius)
        {
            Vector3 bboxCorner = Vector3.Zero;
            float sizeX = 0;
            float sizeY = 0;
            float sizeZ = 0;

            boundingBoxCenterPoint = Vector3.Zero;
            boundingRadius = 0;

            if (segments != null && segments.Count > 0)
            {
                // The extremes start at the int range limits, so ordinary coordinates replace them
                // on the first sample.
                float minX = int.MaxValue;
                float maxX = int.MinValue;
                float minY = int.MaxValue;
                float maxY = int.MinValue;
                float minZ = int.MaxValue;
                float maxZ = int.MinValue;

                Vector3 vCenterPoint = Vector3.Zero;
                int numVCenterPoint = 0;

                Matrix matTFM = this.curveHolder.GetCurveHoldingMatrix();

                for (int n = 0; n < segments.Count; n++)
                {
                    CubicCurveSegment seg = (CubicCurveSegment)this.segments[n];

                    for (int n1 = 0; n1 < seg.vPts.Length; n1++)
                    {
                        numVCenterPoint++;
                        Vector3 v = seg.vPts[n1];
                        v = Vector3.TransformCoordinate(v, matTFM);

                        if (minX > v.X)
                        {
                            minX = v.X;
                        }
                        if (maxX < v.X)
                        {
                            maxX = v.X;
                        }
                        if (minY > v.Y)
                        {
                            minY = v.Y;
                        }
                        if (maxY < v.Y)
                        {
                            maxY = v.Y;
                        }
                        if (minZ > v.Z)
                        {
                            minZ = v.Z;
                        }
                        if (maxZ < v.Z)
                        {
                            maxZ = v.Z;
                        }

                        vCenterPoint += v;
                    }

                }

                if (numVCenterPoint > 0)
                {
                    float inv = 1.0f / (float)numVCenterPoint;

                    bboxCorner = new Vector3(minX, minY, minZ);

                    sizeX = maxX - minX;
                    sizeY = maxY - minY;
                    sizeZ = maxZ - minZ;

                    boundingBoxCenterPoint = new Vector3(minX + sizeX / 2, minY + sizeY / 2, minZ + sizeZ / 2);

                    float halfW = 0.5f * sizeX;
                    float halfH = 0.5f * sizeY;
                    float halfL = 0.5f * sizeZ;
                    boundingRadius = (float)System.Math.Sqrt(halfW * halfW + halfH * halfH + halfL * halfL);
                    return;
                }
                else
                {
                    bboxCorner = Vector3.Zero;
                    sizeX = 0;
                    sizeY = 0;
                    sizeZ = 0;

                    boundingBoxCenterPoint = Vector3.Zero;
                    boundingRadius = 0;
                }
            }
        }

        /// <summary>
        /// Builds a simplified copy of the character's first curve as its presentCurve: fresh
        /// CubicPoints at the simplified positions, with segments set up by
        /// CurveCharacter.SetupCurveSegment. With maintainCubicPt, each run between points flagged
        /// isIniCubicPt is simplified as an open polyline whose end points are kept; otherwise the
        /// whole list is simplified in one call. The new curve is assigned to presentCurve before
        /// its points are filled.
        /// </summary>
        static public void CreatePresentCurve(CurveCharacter curveCh, bool isRetopoLine, bool maintainCubicPt)
        {
            Curve curveOrg = ((Curve)curveCh.curves[0]);

            Curve curveTarget = new Curve();
            curveTarget.isEnclosed = curveOrg.isEnclosed;
            curveCh.presentCurve = curveTarget;
            curveTarget.curveHolder = curveCh;
            curveTarget.isRetopoLine = isRetopoLine;
            curveTarget.isSelectedForAnimationDesign = true;

            curveTarget.isCurveAutoNatralizing = false;
            curveTarget.highLightingCurveLine = curveOrg.highLightingCurveLine;

            ArrayList vCurvePts = new ArrayList();

            if (maintainCubicPt)
            {
                ArrayList cpTemp = new ArrayList();

                CubicPoint cpPrev = null;
                // Runs one step past the end on closed curves, so the closing run ends back at the
                // first point; open curves stop at the last point.
                for (int n = 0; n < curveOrg.points.Count + 1; n++)
                {
                    if (!curveOrg.isEnclosed && n == curveOrg.points.Count)
                    {
                        break;
                    }

                    CubicPoint cp = (CubicPoint)curveOrg.points[n % curveOrg.points.Count];
                    cpTemp.Add(cp.vPos);
                    // At each flagged point after the first, the points gathered since the
                    // previous flagged point form a run. Points before the first flagged point
                    // stay in cpTemp and join the first run.
                    if (cp.isIniCubicPt)
                    {
                        if (cpPrev != null)
                        {
                            ArrayList pts = new ArrayList();
                            for (int m = 0; m < cpTemp.Count; m++)
                            {
                                pts.Add(cpTemp[m]);
                            }

                            if (pts.Count > 1)
                            {
                                // Remove duplicated points
                                pts = Curve.RemoveDuplicatedCurvePoints(pts, false, true, true, Curve.DxfPointOverlapTolerance, Geometry.DegreeToRadian(177.5f));
                            }
                            // Adds all but the run's last point; that last point seeds the next
                            // run, so a point shared by two runs is not added twice.
                            for (int m = 0; m < pts.Count - 1; m++)
                            {
                                vCurvePts.Add(pts[m]);
                            }

                            cpTemp.Clear();
                            cpTemp.Add(pts[pts.Count - 1]);
                        }

                        cpPrev = cp;
                    }
                }

                // On an open curve, the points after the last flagged point are appended without
                // simplification. On a closed curve, cpTemp is not appended.
                if (!curveOrg.isEnclosed)
                {
                    foreach (Vector3 v in cpTemp)
                    {
                        vCurvePts.Add(v);
                    }
                }
            }

            // Fallback when the run pass produced nothing, including when maintainCubicPt is off:
            // the whole list is simplified once, with the curve's own closed flag and a 177.5
            // degree angle limit.
            if (vCurvePts.Count == 0)
            {
                foreach (CubicPoint cp in curveOrg.points)
                {
                    vCurvePts.Add(cp.vPos);
                }
                vCurvePts = Curve.RemoveDuplicatedCurvePoints(vCurvePts, curveOrg.isEnclosed, true, true, Curve.DxfPointOverlapTolerance, Geometry.DegreeToRadian(177.5f));
            }

            // With fewer than two points, the present curve gets no points and no segments.
            if (vCurvePts.Count > 1)
            {
                curveTarget.points.Clear();
                foreach (Vector3 v in vCurvePts)
                {
                    curveTarget.points.Add(new CubicPoint(v));
                }
                CurveCharacter.SetupCurveSegment(curveTarget, true);
            }
        }

        /// <summary>
        /// Draws the vertices as separate two-point lines with the holder's Line object, all in the
        /// colour of the first vertex; a leftover odd vertex is ignored. Only X and Y are used, so
        /// the positions are screen coordinates.
        /// </summary>
        private void DrawLines(CustomVertex.TransformedColored[] verts)
        {
            if (verts != null && verts.Length > 1)
            {
                AbstractGraphicWindow graphicWindow = curveHolder.GetGraphicWindow();

                Matrix matPtVertView = curveHolder.GetCurveHoldingMatrix() * graphicWindow.matView * graphicWindow.matProj;
                Matrix matView = graphicWindow.matView * graphicWindow.matProj;

                Line line = curveHolder.GetDrawLine();

                int color = verts[0].Color;
                line.Begin();
                Vector2[] vecs = new Vector2[2];
                for (int n = 0; n < verts.Length / 2; n++)
                {
                    vecs[0] = new Vector2(verts[2 * n].Position.X, verts[2 * n].Position.Y);
                    vecs[1] = new Vector2(verts[2 * n + 1].Position.X, verts[2 * n + 1].Position.Y);

                    line.Draw(vecs, new Color4(color));
                }
                line.End();
            }
        }

        private void ClearArray(ArrayList ar)
        {
            if (ar != null)
            {
                ar.Clear();
            }
        }

        /// <summary>
        /// Empties and releases every list and vertex array and sets disposed, after which the
        /// drawing methods return immediately. The point objects are only dropped from the lists.
        /// </summary>
        public void Dispose()
        {
            disposed = true;
            ClearArray(points);
            ClearArray(pointsOriginal);
            ClearArray(curveUnits);
            ClearArray(curveCBPts);
            ClearArray(breakPts);
            ClearArray(segments);
            ClearArray(curvePointScreenPositions);
            ClearArray(curvePointHightLightStatus);
            ClearArray(curvePointScreenPositionsCB);
            ClearArray(curvePointHightLightStatusCB);

            points = null;
            pointsOriginal = null;
            curveUnits = null;
            curveCBPts = null;
            breakPts = null;
            segments = null;
            curvePointScreenPositions = null;
            curvePointHightLightStatus = null;
            curvePointScreenPositionsCB = null;
            curvePointHightLightStatusCB = null;

            segLengths = null;

            lineVertices = null;
            pointVertices = null;
            pointCBVertices = null;
            renderVertices = null;
            renderVertices_CurvePt = null;
        }

        /// <summary>
        /// Resets the curve to an empty open curve that stays usable: lists are emptied in place,
        /// and arrays are replaced with empty or default-size ones. Flags other than isEnclosed,
        /// and the holder, are kept.
        /// </summary>
        public void Clear()
        {
            this.isEnclosed = false;
            ClearArray(points);
            ClearArray(pointsOriginal);
            ClearArray(curveUnits);
            ClearArray(curveCBPts);
            ClearArray(breakPts);
            ClearArray(segments);
            ClearArray(curvePointScreenPositions);
            ClearArray(curvePointHightLightStatus);
            ClearArray(curvePointScreenPositionsCB);
            ClearArray(curvePointHightLightStatusCB);

            this.segLengths = new float[0];

            lineVertices = new CustomVertex.PositionColored[0];
            pointVertices = new CustomVertex.TransformedColored[0];
            pointCBVertices = new CustomVertex.TransformedColored[0];
            renderVertices = new CustomVertex.TransformedColored[6];
            renderVertices_CurvePt = new CustomVertex.TransformedColored[6];

            linePts = null;
            lineFlags = null;
            linePtsRender = null;
        }


        /// <summary>
        /// Deep-copies the curve for another holder. Points, CB points and units are cloned;
        /// segments are cloned and then rewired to the cloned points; segLengths is copied, so no
        /// lengths are recomputed. Break point indices are copied as values, and UpdateRenderData
        /// sizes fresh render buffers.
        /// </summary>
        public Curve Clone(ICurveHolder curveHolder)
        {
            Curve curveR = new Curve(curveHolder);
            curveR.isEnclosed = this.isEnclosed;
            curveR.lineListFlowStyle = this.lineListFlowStyle;

            curveR.points = new ArrayList();
            foreach (CubicPoint cp in this.points)
            {
                curveR.points.Add(cp.Clone());
            }

            if (this.breakPts != null)
            {
                curveR.breakPts = new ArrayList();
                foreach (object o in this.breakPts)
                {
                    curveR.breakPts.Add(o);
                }
            }

            if (this.curveCBPts != null)
            {
                curveR.curveCBPts = new ArrayList();
                foreach (CBCurvePoint cp in this.curveCBPts)
                {
                    curveR.curveCBPts.Add(cp.Clone());
                }
            }

            if (this.curveUnits != null)
            {
                curveR.curveUnits = new ArrayList();
                foreach (CBCurveUnit cp in this.curveUnits)
                {
                    curveR.curveUnits.Add(cp.Clone());
                }
            }

            curveR.segments = new ArrayList();
            foreach (CubicCurveSegment seg in this.segments)
            {
                curveR.segments.Add(seg.Clone());
            }

            // Each cloned segment still refers to the original points, so its two ends are matched
            // by identity against this curve's points and replaced by the cloned point at the same
            // index. The loop stops once both ends are found.
            for (int n = 0; n < curveR.segments.Count; n++)
            {
                CubicCurveSegment segOrg = (CubicCurveSegment)segments[n];
                CubicCurveSegment segNew = (CubicCurveSegment)curveR.segments[n];

                bool foundPoint1 = false;
                for (int n1 = 0; n1 < curveR.points.Count; n1++)
                {
                    if (segOrg.point1 == points[n1])
                    {
                        segNew.point1 = ((CubicPoint)curveR.points[n1]);
                        if (foundPoint1)
                        {
                            break;
                        }

                        foundPoint1 = true;
                    }

                    if (segOrg.point2 == points[n1])
                    {
                        segNew.point2 = ((CubicPoint)curveR.points[n1]);
                        if (foundPoint1)
                        {
                            break;
                        }

                        foundPoint1 = true;
                    }
                }
            }

            curveR.segLengths = new float[this.segLengths.Length];
            for (int n = 0; n < this.segLengths.Length; n++)
            {
                curveR.segLengths[n] = this.segLengths[n];
            }

            // Sizes lineVertices and pointVertices for the clone; their contents are written on
            // the next UpdateLineVertices and DrawPoint.
            curveR.UpdateRenderData();

            return curveR;
        }

        /// <summary>
        /// Clears selection and highlight on every cubic and CB point; nothing is redrawn here.
        /// </summary>
        public void ClearItemSelectionStates()
        {
            foreach (CubicPoint cp in this.points)
            {
                cp.selected = false;
                cp.highLighted = false;
            }

            if (this.curveCBPts != null)
            {
                foreach (CBCurvePoint cp in curveCBPts)
                {
                    cp.selected = false;
                    cp.highLighted = false;
                }
            }
        }

        /// <summary>
        /// Rebuilds segments from points: an open curve of N points gets N - 1 segments, and a
        /// closed one gets N, the last running from point N - 1 back to point 0. segLengths is not
        /// touched and stays stale until ComputeSegmentLength runs.
        /// </summary>
        public void SetupSegments(bool lineList)
        {
            segments.Clear();

            if (isEnclosed && points.Count > 1)
            {
                for (int n = 0; n < points.Count; n++)
                {
                    if (n != points.Count - 1)
                    {
                        CubicCurveSegment segment;
                        segment = new CubicCurveSegment((CubicPoint)points[n], (CubicPoint)points[n + 1]);

                        segments.Add(segment);
                    }
                    else
                    {
                        CubicCurveSegment segment;
                        segment = new CubicCurveSegment((CubicPoint)points[n], (CubicPoint)points[0]);

                        segments.Add(segment);
                    }
                }
            }
            else
            {
                for (int n = 0; n < points.Count - 1; n++)
                {
                    CubicCurveSegment segment;
                    segment = new CubicCurveSegment((CubicPoint)points[n], (CubicPoint)points[n + 1]);

                    segments.Add(segment);
                }
            }
        }

        /// <summary>
        /// Appends a segment, then recomputes every running length and the vertex buffer sizes.
        /// </summary>
        public void AddSegment(CubicCurveSegment segment, bool lineList)
        {
            segments.Add(segment);

            ComputeSegmentLength(lineList);
        }

        /// <summary>
        /// Refreshes the running lengths in place, passing an extra true flag to ComputeData.
        /// Unlike ComputeSegmentLength it neither reallocates segLengths nor resizes the render
        /// buffers, so segLengths must already hold one entry per segment.
        /// </summary>
        public void UpdateSegmentLength(bool lineList)
        {
            for (int n = 0; n < segments.Count; n++)
            {
                CubicCurveSegment segment = (CubicCurveSegment)segments[n];
                this.segLengths[n] = CubicCurveSegment.ComputeData(this, segment, 
                    lineList, true) + (n > 0 ? this.segLengths[n - 1] : 0);
            }
        }

		/// <summary>
		/// Recomputes the running lengths from scratch: segment lengths 2, 3 and 4 give segLengths
		/// [2, 5, 9]. It then resizes the vertex buffers to match the segments' sampled points.
		/// </summary>
		public void ComputeSegmentLength(bool lineList)
        {
            if (this.curveCBPts != null)
            {
                // CB curves always use the line-list computation, whatever the caller asked for.
                lineList = true;
            }

            this.segLengths = new float[segments.Count];
            for (int n = 0; n < segments.Count; n++)
            {
                CubicCurveSegment segment = (CubicCurveSegment)segments[n];
                this.segLengths[n] = CubicCurveSegment.ComputeData(this, segment,
                    lineList) + (n > 0 ? this.segLengths[n - 1] : 0);
            }

            UpdateRenderData();
        }

        /// <summary>
        /// Sets the tangents of one point and refreshes the affected segments. With userData, a
        /// user tangent pair is stored only for a side whose tangent and derivative are both
        /// non-zero, and nothing is recomputed. Returns false for an index out of range.
        /// </summary>
        public bool UpdateTangent(int pointIndex, bool userData, Vector3 inTangent, Vector3 outTangent, ReferenceVector3 inTangentDt, ReferenceVector3 outTangentDt, bool lineList)
        {
            if (-1 < pointIndex && pointIndex < NumPoints)
            {
                CubicPoint cp = (CubicPoint)points[pointIndex];

                if (userData)
                {
                    if (inTangent != Vector3.Zero && inTangentDt != null && inTangentDt.v != Vector3.Zero)
                    {
                        cp.inTangentUser = new ReferenceVector3(inTangent);
                        cp.inTangentDTUser = new ReferenceVector3(inTangentDt.v);
                    }
                    if (outTangent != Vector3.Zero && outTangentDt != null && outTangentDt.v != Vector3.Zero)
                    {
                        cp.outTangentUser = new ReferenceVector3(outTangent);
                        cp.outTangentDTUser = new ReferenceVector3(outTangentDt.v);
                    }
                }
                else
                {
                    cp.inTangent = inTangent;
                    cp.outTangent = outTangent;

                    CubicCurveSegment segIn, segOut;
                    // Picks the segments entering and leaving the point. On a closed curve the
                    // last segment runs from the last point back to point 0, so point 0 enters
                    // through it and the last point leaves through it.
                    if (pointIndex == 0 || pointIndex == NumPoints - 1)
                    {
                        if (isEnclosed)
                        {
                            if (pointIndex == 0)
                            {
                                segIn = ((CubicCurveSegment)segments[segments.Count - 1]);
                                segOut = (CubicCurveSegment)segments[0];
                            }
                            else
                            {
                                segIn = ((CubicCurveSegment)segments[segments.Count - 2]);
                                segOut = (CubicCurveSegment)segments[segments.Count - 1];
                            }
                        }
                        else
                        {
                            if (pointIndex == 0)
                            {
                                segIn = null;
                                segOut = (CubicCurveSegment)segments[0];
                            }
                            else
                            {
                                segIn = ((CubicCurveSegment)segments[segments.Count - 1]);
                                segOut = null;
                            }
                        }
                    }
                    else
                    {
                        segIn = ((CubicCurveSegment)segments[pointIndex - 1]);
                        segOut = (CubicCurveSegment)segments[pointIndex];
                    }

                    if (segIn != null)
                    {
                        CubicCurveSegment.ComputeData(this, segIn, lineList);
                    }
                    if (segOut != null)
                    {
                        CubicCurveSegment.ComputeData(this, segOut, lineList);
                    }

                    // All running lengths and buffer sizes are then rebuilt, which recomputes
                    // every segment's data once more.
                    ComputeSegmentLength(lineList);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Sizes the vertex buffers: one line vertex per sampled point across all segments, and
        /// four marker vertices per cubic point plus one spare group of four. Their contents are
        /// written later by UpdateLineVertices and DrawPoint.
        /// </summary>
        public void UpdateRenderData()
        {
            int length = 0;
            foreach (CubicCurveSegment seg in this.segments)
            {
                length += seg.vPts.Length;
            }

            this.lineVertices = new CustomVertex.PositionColored[length];
            this.pointVertices = new CustomVertex.TransformedColored[4 * this.points.Count + 4];
        }

        /// <summary>
        /// Fills lineVertices with world-space sample positions in segment order, all in one
        /// colour. With viewOffsetEnabled, each position is pulled toward the viewer by
        /// AdvanceVertexRenderPositionInView.
        /// </summary>
        public void UpdateLineVertices(int color, bool viewOffsetEnabled)
        {
            AbstractGraphicWindow graphicWindow = this.curveHolder.GetGraphicWindow();

            Matrix matWorld = this.curveHolder.GetCurveHoldingMatrix();
            Matrix matInvWorld = Matrix.Invert(matWorld);

            int num = 0;
            foreach (CubicCurveSegment seg in this.segments)
            {
                Vector3[] posToRender = new Vector3[seg.vPts.Length];

                for (int n = 0; n < seg.vPts.Length; n++)
                {
                    // Samples past the buffer size set by UpdateRenderData are skipped.
                    if (num < this.lineVertices.Length)
                    {
                        Vector3 posOriginal = seg.vPts[n];

                        // Misc curves are shifted in world space by the window's GetViewShiftedPos
                        // and then brought back to local space, so the world transform below
                        // applies to the shifted point.
                        if (isMiscCurve)
                        {
                            posOriginal = Vector3.TransformCoordinate(posOriginal, matWorld);
                            posOriginal = graphicWindow.GetViewShiftedPos(1, posOriginal);                            
                            posOriginal = Vector3.TransformCoordinate(posOriginal, matInvWorld);
                        }

                        if (viewOffsetEnabled)
                        {
                            posOriginal = AdvanceVertexRenderPositionInView(Vector3.TransformCoordinate(posOriginal, matWorld)
                                , graphicWindow);
                        }
                        else
                        {
                            posOriginal = Vector3.TransformCoordinate(posOriginal, matWorld);
                        }

                        this.lineVertices[num].Position = posOriginal;
                        this.lineVertices[num].Color = color;
                    }
                    num++;
                }
            }
        }

        /// <summary>
        /// Returns the world-space position of every sampled point, segment by segment, as boxed
        /// Vector3 values.
        /// </summary>
        public ArrayList RetrieveCurvePts()
        {
            ArrayList pts = new ArrayList();

            AbstractGraphicWindow graphicWindow = this.curveHolder.GetGraphicWindow();

            Matrix matWorld = this.curveHolder.GetCurveHoldingMatrix();
            Matrix matInvWorld = Matrix.Invert(matWorld);

            foreach (CubicCurveSegment seg in this.segments)
            {
                Vector3[] posToRender = new Vector3[seg.vPts.Length];

                for (int n = 0; n < seg.vPts.Length; n++)
                {
                        Vector3 posOriginal = seg.vPts[n];

                        posOriginal = Vector3.TransformCoordinate(posOriginal, matWorld);

                        pts.Add(posOriginal);
                }                
            }

            return pts;
        }

        /// <summary>
        /// Entry point for drawing this curve's point markers. Disposed curves and retopo lines
        /// draw nothing here, and the holder decides whether highlight colours may be used.
        /// </summary>
        public void DrawPoint(bool selected, bool drawEndPointsOnly, bool inModelingMode, bool curveHolderSelected, bool canDrawCurvePts, bool isInCircleBezierEditMode)
        {
            if (this.disposed)
            {
                return;
            }

            if (isRetopoLine)
            {
                return;
            }

            DrawPoint(this, selected, drawEndPointsOnly, inModelingMode, curveHolderSelected, curveHolder.CanDrawHighlight(), false, canDrawCurvePts, isInCircleBezierEditMode
                , false, false, false, false, false);
        }

        /// <summary>
        /// Draws a cross at each cubic point with a fixed 6-pixel half size, plus a square around
        /// the first point and a diamond around the last, all with the holder's Line object in
        /// projected coordinates.
        /// </summary>
        private void DrawPoint_Old(Curve curve, bool selected, bool drawEndPointsOnly, bool canDrawHighlight)
        {
            if (this.disposed)
            {
                return;
            }

            Line line = curve.curveHolder.GetDrawLine();

            AbstractGraphicWindow graphicWindow = curve.curveHolder.GetGraphicWindow();
            Matrix matWorld = curve.curveHolder.GetCurveHoldingMatrix();
            Matrix matPtVertView = matWorld * graphicWindow.matView * graphicWindow.matProj;
            Matrix matView = graphicWindow.matView * graphicWindow.matProj;

            // Half back-buffer sizes convert pixels to projected units: 6 / w2 is 6 pixels in X.
            float w2 = (float)graphicWindow.CurrentPresentTarget.backBufferWidth / 2;
            float h2 = (float)graphicWindow.CurrentPresentTarget.backBufferHeight / 2;

            line.Begin();

            int color;
            if (curve.isSelectedForAnimationDesign && !drawEndPointsOnly)
            {
                color = CurvePointColorActive;
            }
            else
            {
                color = CurvePointColorInactive;
            }

            curve.curvePointScreenPositions.Clear();

            for (int n = 0; n < curve.points.Count; n++)
            {
                CubicPoint cp = ((CubicPoint)curve.points[n]);
                Vector3 vertPos;

                if (!selected)
                {
                    vertPos = Vector3.TransformCoordinate(cp.vPos, matPtVertView);

                }
                else
                {
                    vertPos = curve.curveHolder.AdvancePointInView(Vector3.TransformCoordinate(cp.vPos, matWorld)
                        , matView);
                }


                // Non-finite projections are parked at depth -1000.
                if (float.IsInfinity(vertPos.X) || float.IsNaN(vertPos.X) || float.IsInfinity(vertPos.Y) || float.IsNaN(vertPos.Y) || float.IsInfinity(vertPos.Z) || float.IsNaN(vertPos.Z))
                {
                    vertPos.X = 0;
                    vertPos.Y = 0;
                    vertPos.Z = -1000;
                }

                if (curve.curveHolder.GetGraphicWindow().IsCurrentPresentTargetSelected)
                {
                    // Projected coordinates become pixels: with a width of 800, w2 is 400, so x =
                    // 0.5 maps to 400 + 0.5 * 400 = 600. Y is flipped because screen rows grow
                    // downwards.
                    curve.curvePointScreenPositions.Add(new Vector3(w2 + vertPos.X * w2, h2 - vertPos.Y * h2, vertPos.Z));
                }

                if (!drawEndPointsOnly || n == 0 || n == curve.points.Count - 1)
                {
                    int rendPColor;
                    if (cp.highLighted && !drawEndPointsOnly)
                    {
                        rendPColor = pointColorHighlighted;
                    }
                    else if (canDrawHighlight && cp.selected && !drawEndPointsOnly)
                    {
                        rendPColor = CurvePointColorSelected;
                    }
                    else
                    {
                        rendPColor = color;
                    }

                    Vector3 v0 = new Vector3(vertPos.X - 6.0f / w2, vertPos.Y, vertPos.Z);
                    Vector3 v1 = new Vector3(vertPos.X + 6.0f / w2, vertPos.Y, vertPos.Z);
                    Vector3 v2 = new Vector3(vertPos.X, vertPos.Y, vertPos.Z);
                    Vector3 v3 = new Vector3(vertPos.X, vertPos.Y - 6.0f / h2, vertPos.Z);
                    Vector3 v4 = new Vector3(vertPos.X, vertPos.Y + 6.0f / h2, vertPos.Z);

                    line.DrawTransformed(new Vector3[] { v0, v1, v2, v3, v4 }, Matrix.Identity, new Color4(rendPColor));

                    if (n == 0)
                    {
                        Vector3 v1_0 = new Vector3(vertPos.X - 6.0f / w2, vertPos.Y - 6.0f / h2, vertPos.Z);
                        Vector3 v1_1 = new Vector3(vertPos.X + 6.0f / w2, vertPos.Y - 6.0f / h2, vertPos.Z);
                        Vector3 v1_2 = new Vector3(vertPos.X + 6.0f / w2, vertPos.Y + 6.0f / h2, vertPos.Z);
                        Vector3 v1_3 = new Vector3(vertPos.X - 6.0f / w2, vertPos.Y + 6.0f / h2, vertPos.Z);

                        line.DrawTransformed(new Vector3[] { v1_0, v1_1, v1_2, v1_3, v1_0 }, Matrix.Identity, new Color4(rendPColor));
                    }
                    else if (n == curve.points.Count - 1)
                    {
                        Vector3 v1_0 = new Vector3(vertPos.X - 6.0f / w2, vertPos.Y, vertPos.Z);
                        Vector3 v1_1 = new Vector3(vertPos.X, vertPos.Y + 6.0f / h2, vertPos.Z);
                        Vector3 v1_2 = new Vector3(vertPos.X + 6.0f / w2, vertPos.Y, vertPos.Z);
                        Vector3 v1_3 = new Vector3(vertPos.X, vertPos.Y - 6.0f / h2, vertPos.Z);

                        line.DrawTransformed(new Vector3[] { v1_0, v1_1, v1_2, v1_3, v1_0 }, Matrix.Identity, new Color4(rendPColor));
                    }
                }
            }

            line.End();
        }

        /// <summary>
        /// Draws markers for CB points and cubic points and records their screen positions. Each
        /// point is projected (pulled toward the viewer first when selected) and coloured by
        /// highlight, selection and mode. It is then written as a screen-space X into
        /// pointCBVertices or a plus into pointVertices, and may get a Line-drawn circle, square or
        /// diamond. The vertex markers go to the device in one batch at the end.
        /// </summary>
        public void DrawPoint(Curve curve, bool selected, bool drawEndPointsOnly
            , bool inModelingMode, bool curveHolderSelected
            , bool canDrawHighlight, bool vertexSnappedPtOnly
            , bool canDrawCBCurvePts, bool isInCircleBezierEditMode
            , bool isFromDrawMeshTool, bool isRetopoSpline, bool isSplineCurve, bool isSymmetryCenterCurve, bool showEndptsPositionOnly
            )
        {
            if (this.disposed)
            {
                return;
            }

            AbstractGraphicWindow graphicWindow = curve.curveHolder.GetGraphicWindow();

            if (graphicWindow.renderingScrSnapShot)
            {
                return;
            }

            // Dots show when the holder is selected or unselected points are not hidden, and when
            // the window is in vertex mode or does not limit points to it. Circle-Bezier editing,
            // retopo lines and draw-mesh-tool calls always show them.
            bool renderDots = ((curveHolderSelected || !graphicWindow.HideUnselectedSplinePoints)
                && (graphicWindow.IsInVertexMode || !graphicWindow.ShowSplinePointsInVertexModeOnly));

            if ((isInCircleBezierEditMode || this.isRetopoLine) | isFromDrawMeshTool)
            {
                renderDots = true;
            }

            Line line = curve.curveHolder.GetDrawLine();

            Matrix matWorld = curve.curveHolder.GetCurveHoldingMatrix();
            Matrix matPtVertView = matWorld * graphicWindow.matView * graphicWindow.matProj;
            Matrix matView = graphicWindow.matView * graphicWindow.matProj;
            // Half presentation sizes convert pixel sizes to projected units: pointSize / w2 is
            // pointSize pixels in X.
            float w2 = (float)graphicWindow.PresentationParameterWidth/ 2;
            float h2 = (float)graphicWindow.PresentationParameterHeight/ 2;

            line.Begin();

            int color;
            if (inModelingMode)
            {
                if (curveHolderSelected)
                {
                    color = CurvePointColorActive;
                }
                else
                {
                    color = CurvePointColorInactive;
                }
            }
            else if (curve.isSelectedForAnimationDesign && !drawEndPointsOnly)
            {
                color = CurvePointColorActive;
            }
            else
            {
                color = CurvePointColorInactive;
            }

            if (curve.curveHolder.GetGraphicWindow().IsCurrentPresentTargetSelected)
            {
                curve.curvePointScreenPositions.Clear();
            }

            // Retopo lines that are not retopo splines show only their end points, with special
            // colours for snapped points.
            bool drawExtremityOneOnly = this.isRetopoLine && !isRetopoSpline;

            bool isCBCurve = false;
            int numCBPtVert = 0;

            // The CB position list is cleared on every call, unlike the cubic list above, which is
            // cleared only while the present target is selected.
            curve.curvePointScreenPositionsCB.Clear();

            if (curveCBPts != null)
            {
                isCBCurve = true;

                // Four screen vertices per CB point plus four spare; reallocated whenever the CB
                // point count changes.
                if (pointCBVertices.Length != 4 * curveCBPts.Count + 4)
                {
                    pointCBVertices = new CustomVertex.TransformedColored[4 * curveCBPts.Count + 4];
                }

                System.Collections.ArrayList vs1 = new ArrayList();

                // Twelve offsets around a circle of radius 1.25 * pointSize pixels, converted to
                // projected units, used to outline circle points.
                int N1 = 12;
                float scl1 = 1.25f * this.pointSize;
                for (int n = 0; n < N1; n++)
                {
                    float ang1 = n * 2 * (float)Math.PI / N1;
                    vs1.Add(new Vector2(scl1 * (float)Math.Sin(ang1) / w2, scl1 * (float)Math.Cos(ang1) / h2));
                }

                CBCurvePoint lastCBPointInEnclosedCurve = null;

                // On a closed curve, the last point other than index 0 that is neither a circle
                // nor a control point gets a diamond, as a counterpart to the square on point 0.
                if (this.isEnclosed && curveCBPts.Count > 1)
                {
                    for (int n = curveCBPts.Count - 1; n > -1; n--)
                    {
                        CBCurvePoint cpTmp = (CBCurvePoint)curveCBPts[n];
                        if (!cpTmp.isCirclePt && !cpTmp.isControlPt && n != 0)
                        {
                            lastCBPointInEnclosedCurve = cpTmp;
                            break;
                        }
                    }
                }

                for (int n = 0; n < curveCBPts.Count; n++)
                {
                    CBCurvePoint cp = ((CBCurvePoint)curveCBPts[n]);
                    Vector3 v = cp.vPos;
                    Vector3 vertPos;

                    // Selected curves are pulled toward the viewer in world space before
                    // projection, as their lines are in UpdateLineVertices.
                    if (!selected)
                    {
                        vertPos = Vector3.TransformCoordinate(v, matPtVertView);
                    }
                    else
                    {
                        vertPos = this.AdvanceVertexRenderPositionInView(Vector3.TransformCoordinate(v, matWorld), graphicWindow);
                        vertPos = Vector3.TransformCoordinate(vertPos, matView);
                    }

                    // Points that cannot be projected, points outside the depth range (0, 1) and,
                    // when CB point drawing is off, circle and control points are moved far off
                    // screen to -100000. They still get a screen position entry and a vertex slot,
                    // which keeps both aligned with curveCBPts.
                    if (float.IsInfinity(vertPos.X) || float.IsNaN(vertPos.X) || float.IsInfinity(vertPos.Y) || float.IsNaN(vertPos.Y) || float.IsInfinity(vertPos.Z) || float.IsNaN(vertPos.Z))
                    {
                        vertPos.X = -100000;
                        vertPos.Y = -100000;
                        vertPos.Z = -100000;
                    }
                    else if (!(vertPos.Z > 0 && vertPos.Z < 1) || (!canDrawCBCurvePts && (cp.isCirclePt || cp.isControlPt)))
                    {
                        vertPos.X = -100000;
                        vertPos.Y = -100000;
                        vertPos.Z = -100000;
                    }

                    Vector3 vertPosScreen = new Vector3(w2 + vertPos.X * w2, h2 - vertPos.Y * h2, vertPos.Z);
                    if (curve.curveHolder.GetGraphicWindow().IsCurrentPresentTargetSelected)
                    {
                        curve.curvePointScreenPositionsCB.Add(vertPosScreen);
                    }

                    int rendPColor;
                    if (cp.highLighted && !drawEndPointsOnly)
                    {
                        rendPColor = pointColorHighlighted;
                    }
                    else if (canDrawHighlight && cp.selected && !drawEndPointsOnly)
                    {
                        rendPColor = CurvePointColorSelected;
                    }
                    else
                    {
                        rendPColor = color;
                    }

                    // A point selected in the creation tool shows the selected colour unless it is
                    // highlighted.
                    if (cp.selectedInCreationTool && !cp.highLighted)
                    {
                        rendPColor = CurvePointColorSelected;
                    }

                    Vector3 v0 = new Vector3(vertPos.X - this.pointSize / w2, vertPos.Y, vertPos.Z);
                    Vector3 v1 = new Vector3(vertPos.X + this.pointSize / w2, vertPos.Y, vertPos.Z);
                    Vector3 v2 = new Vector3(vertPos.X, vertPos.Y, vertPos.Z);
                    Vector3 v3 = new Vector3(vertPos.X, vertPos.Y - this.pointSize / h2, vertPos.Z);
                    Vector3 v4 = new Vector3(vertPos.X, vertPos.Y + this.pointSize / h2, vertPos.Z);

                    Vector3 v0s = new Vector3(vertPosScreen.X - this.pointSize, vertPosScreen.Y - this.pointSize, vertPosScreen.Z);
                    Vector3 v1s = new Vector3(vertPosScreen.X + this.pointSize, vertPosScreen.Y + this.pointSize, vertPosScreen.Z);
                    Vector3 v2s = new Vector3(vertPosScreen.X, vertPosScreen.Y, vertPosScreen.Z);
                    Vector3 v3s = new Vector3(vertPosScreen.X + this.pointSize, vertPosScreen.Y - this.pointSize, vertPosScreen.Z);
                    Vector3 v4s = new Vector3(vertPosScreen.X - this.pointSize, vertPosScreen.Y + this.pointSize, vertPosScreen.Z);

                    // Each CB point owns slots 4k to 4k + 3: two diagonal lines forming an X with
                    // a half size of pointSize pixels.
                    if (numCBPtVert < pointCBVertices.Length / 4)
                    {
                        pointCBVertices[4 * numCBPtVert].Position = new Vector4(v0s.X, v0s.Y, v0s.Z, 1);
                        pointCBVertices[4 * numCBPtVert].Color = rendPColor;

                        pointCBVertices[4 * numCBPtVert + 1].Position = new Vector4(v1s.X, v1s.Y, v1s.Z, 1);
                        pointCBVertices[4 * numCBPtVert + 1].Color = rendPColor;

                        pointCBVertices[4 * numCBPtVert + 2].Position = new Vector4(v3s.X, v3s.Y, v3s.Z, 1);
                        pointCBVertices[4 * numCBPtVert + 2].Color = rendPColor;

                        pointCBVertices[4 * numCBPtVert + 3].Position = new Vector4(v4s.X, v4s.Y, v4s.Z, 1);
                        pointCBVertices[4 * numCBPtVert + 3].Color = rendPColor;
                    }
                    numCBPtVert++;

                    // Points outside the depth range get no Line-drawn decoration.
                    if (vertPos.Z <= 0 || vertPos.Z >= 1)
                    {
                        continue;
                    }

                    if (cp.isCirclePt)
                    {
                        if (renderDots)
                        {
                            for (int m = 0; m < vs1.Count; m++)
                            {
                                Vector2 p00 = (Vector2)vs1[m];
                                Vector2 p01 = (Vector2)vs1[(m + 1) % vs1.Count];

                                line.DrawTransformed(new Vector3[] {
                                new Vector3(vertPos.X + p00.X, vertPos.Y + p00.Y, vertPos.Z),
                                new Vector3(vertPos.X + p01.X, vertPos.Y + p01.Y, vertPos.Z)}, 
                                Matrix.Identity, new Color4(rendPColor));
                            }
                        }
                    }
                    else if (cp.isControlPt)
                    {
                        Vector3 v0_0 = new Vector3(vertPos.X - pointSize / w2, vertPos.Y - pointSize / h2, vertPos.Z);
                        Vector3 v0_1 = new Vector3(vertPos.X + pointSize / w2, vertPos.Y - pointSize / h2, vertPos.Z);
                        Vector3 v0_2 = new Vector3(vertPos.X + pointSize / w2, vertPos.Y + pointSize / h2, vertPos.Z);
                        Vector3 v0_3 = new Vector3(vertPos.X - pointSize / w2, vertPos.Y + pointSize / h2, vertPos.Z);

                        if (renderDots)
                        {
                            line.DrawTransformed(new Vector3[] { v0_0, v0_1 }, Matrix.Identity, new Color4(rendPColor));
                            line.DrawTransformed(new Vector3[] { v0_2, v0_3 }, Matrix.Identity, new Color4(rendPColor));
                        }
                    }

                    // Point 0, and every point of a retopo line drawn by its ends, gets a square
                    // outline.
                    if (n == 0 | drawExtremityOneOnly)
                    {
                        Vector3 v1_0 = new Vector3(vertPos.X - pointSize / w2, vertPos.Y - pointSize / h2, vertPos.Z);
                        Vector3 v1_1 = new Vector3(vertPos.X + pointSize / w2, vertPos.Y - pointSize / h2, vertPos.Z);
                        Vector3 v1_2 = new Vector3(vertPos.X + pointSize / w2, vertPos.Y + pointSize / h2, vertPos.Z);
                        Vector3 v1_3 = new Vector3(vertPos.X - pointSize / w2, vertPos.Y + pointSize / h2, vertPos.Z);

                        if (renderDots)
                        {
                            line.DrawTransformed(new Vector3[] { v1_0, v1_1, v1_2, v1_3, v1_0 }, Matrix.Identity, new Color4(rendPColor));
                        }
                    }
                    else
                    {
                        if (cp == lastCBPointInEnclosedCurve)
                        {
                            Vector3 v1_0 = new Vector3(vertPos.X - pointSize / w2, vertPos.Y, vertPos.Z);
                            Vector3 v1_1 = new Vector3(vertPos.X, vertPos.Y + pointSize / h2, vertPos.Z);
                            Vector3 v1_2 = new Vector3(vertPos.X + pointSize / w2, vertPos.Y, vertPos.Z);
                            Vector3 v1_3 = new Vector3(vertPos.X, vertPos.Y - pointSize / h2, vertPos.Z);

                            if (renderDots)
                            {
                                line.DrawTransformed(new Vector3[] { v1_0, v1_1, v1_2, v1_3, v1_0 }, Matrix.Identity, new Color4(rendPColor));
                            }
                        }
                    }
                }                
            }

            int numPtVert = 0;
            for (int n = 0; n < curve.points.Count; n++)
            {
                // Filters for vertex-snapped points only, end points only, or the extremities of a
                // retopo line. A filtered point gets no screen position entry and no vertex slot.
                if (vertexSnappedPtOnly && ((CubicPoint)curve.points[n]).obj == null)
                {
                    continue;
                }
                if (showEndptsPositionOnly && n > 0 && n < curve.points.Count - 1)
                {
                    continue;
                }
                if (drawExtremityOneOnly && n > 0 && n < curve.points.Count - 1)
                {
                    continue;
                }

                CubicPoint cp = ((CubicPoint)curve.points[n]);
                Vector3 v = cp.vPos;

                Vector3 vertPos;

                if (!selected)
                {
                    vertPos = Vector3.TransformCoordinate(v, matPtVertView);
                }
                else
                {
                    vertPos = this.AdvanceVertexRenderPositionInView(Vector3.TransformCoordinate(v, matWorld), graphicWindow);
                    vertPos = Vector3.TransformCoordinate(vertPos, matView);
                }

                if (float.IsInfinity(vertPos.X) || float.IsNaN(vertPos.X) || float.IsInfinity(vertPos.Y) || float.IsNaN(vertPos.Y) || float.IsInfinity(vertPos.Z) || float.IsNaN(vertPos.Z))
                {
                    vertPos.X = -100000;
                    vertPos.Y = -100000;
                    vertPos.Z = -100000;
                }
                else if (!(vertPos.Z > 0 && vertPos.Z < 1) || cp.isCBSubPt)
                {
                    // CB sub points are moved off screen like points outside the depth range, but
                    // keep their entries.
                    vertPos.X = -100000;
                    vertPos.Y = -100000;
                    vertPos.Z = -100000;
                }

                Vector3 vertPosScreen = new Vector3(w2 + vertPos.X * w2, h2 - vertPos.Y * h2, vertPos.Z);
                if (curve.curveHolder.GetGraphicWindow().IsCurrentPresentTargetSelected)
                {
                    curve.curvePointScreenPositions.Add(vertPosScreen);
                }

                if (!drawEndPointsOnly || n == 0 || n == curve.points.Count - 1)
                {
                    int rendPColor;
                    if (cp.highLighted && !drawEndPointsOnly)
                    {
                        rendPColor = pointColorHighlighted;
                    }
                    else if (canDrawHighlight && cp.selected && !drawEndPointsOnly)
                    {
                        rendPColor = CurvePointColorSelected;
                    }
                    else
                    {
                        rendPColor = color;
                    }

                    // On extremity-only retopo lines, a point snapped to a BaseVertex shows red,
                    // and one snapped to any other object shows yellow-green.
                    if (drawExtremityOneOnly && (((CubicPoint)curve.points[n]).obj != null))
                    {
                        if (((CubicPoint)curve.points[n]).obj as BaseVertex != null)
                        {
                            rendPColor = System.Drawing.Color.Red.ToArgb();
                        }
                        else
                        {
                            rendPColor = System.Drawing.Color.YellowGreen.ToArgb();
                        }
                    }

                    Vector3 v0 = new Vector3(vertPos.X - pointSize / w2, vertPos.Y, vertPos.Z);
                    Vector3 v1 = new Vector3(vertPos.X + pointSize / w2, vertPos.Y, vertPos.Z);
                    Vector3 v2 = new Vector3(vertPos.X, vertPos.Y, vertPos.Z);
                    Vector3 v3 = new Vector3(vertPos.X, vertPos.Y - pointSize / h2, vertPos.Z);
                    Vector3 v4 = new Vector3(vertPos.X, vertPos.Y + pointSize / h2, vertPos.Z);

                    // Plus-shaped marker in pixels: slots 4k and 4k + 1 hold the horizontal bar,
                    // and 4k + 2 and 4k + 3 the vertical one.
                    Vector3 v0s = new Vector3(vertPosScreen.X - this.pointSize, vertPosScreen.Y, vertPosScreen.Z);
                    Vector3 v1s = new Vector3(vertPosScreen.X, vertPosScreen.Y - this.pointSize, vertPosScreen.Z);
                    Vector3 v2s = new Vector3(vertPosScreen.X, vertPosScreen.Y, vertPosScreen.Z);
                    Vector3 v3s = new Vector3(vertPosScreen.X, vertPosScreen.Y + this.pointSize, vertPosScreen.Z);
                    Vector3 v4s = new Vector3(vertPosScreen.X + this.pointSize, vertPosScreen.Y, vertPosScreen.Z);

                    if (numPtVert < pointVertices.Length / 4)
                    {
                        pointVertices[4 * numPtVert].Position = new Vector4(v0s.X, v0s.Y, v0s.Z, 1);
                        pointVertices[4 * numPtVert].Color = rendPColor;

                        pointVertices[4 * numPtVert + 1].Position = new Vector4(v4s.X, v4s.Y, v4s.Z, 1);
                        pointVertices[4 * numPtVert + 1].Color = rendPColor;

                        pointVertices[4 * numPtVert + 2].Position = new Vector4(v1s.X, v1s.Y, v1s.Z, 1);
                        pointVertices[4 * numPtVert + 2].Color = rendPColor;

                        pointVertices[4 * numPtVert + 3].Position = new Vector4(v3s.X, v3s.Y, v3s.Z, 1);
                        pointVertices[4 * numPtVert + 3].Color = rendPColor;
                    }
                    numPtVert++;

                    // Line-drawn decorations are only for plain curves with the point inside the
                    // depth range; CB curves were decorated in the loop above.
                    if (!isCBCurve && vertPos.Z > 0 && vertPos.Z < 1)
                    {
                        if (!drawExtremityOneOnly)
                        {
                            // An open curve's last point skips all decoration unless it is
                            // highlighted, although its plus marker is already in pointVertices.
                            if (n == curve.points.Count - 1 && !this.isEnclosed)
                            {
                                if (!cp.highLighted)
                                {
                                    continue;
                                }
                            }

                            if (n == 0 || n == curve.points.Count - 1)
                            {
                                if (renderDots)
                                {
                                    line.DrawTransformed(new Vector3[] { v0, v1, v2, v3, v4 }, Matrix.Identity, new Color4(rendPColor));
                                }
                            }

                            // Symmetry-centre curves, and points snapped to the symmetry centre,
                            // get an X twice as wide as it is tall.
                            if (isSymmetryCenterCurve || ((CubicPoint)this.points[n]).snappedToSymmetryCenter)
                            {
                                Vector3 v0_0 = new Vector3(vertPos.X - 2 * pointSize / w2, vertPos.Y - pointSize / h2, vertPos.Z);
                                Vector3 v0_1 = new Vector3(vertPos.X + 2 * pointSize / w2, vertPos.Y - pointSize / h2, vertPos.Z);
                                Vector3 v0_2 = new Vector3(vertPos.X + 2 * pointSize / w2, vertPos.Y + pointSize / h2, vertPos.Z);
                                Vector3 v0_3 = new Vector3(vertPos.X - 2 * pointSize / w2, vertPos.Y + pointSize / h2, vertPos.Z);

                                line.DrawTransformed(new Vector3[] { v0_0, v0_2 }, Matrix.Identity, new Color4(rendPColor));
                                line.DrawTransformed(new Vector3[] { v0_1, v0_3 }, Matrix.Identity, new Color4(rendPColor));
                            }
                        }

                        if (!showEndptsPositionOnly)
                        {
                            if (n == 0 || drawExtremityOneOnly || cp.highLighted)
                            {
                                if (renderDots)
                                {
                                    Vector3 v1_0 = new Vector3(vertPos.X - pointSize / w2, vertPos.Y - pointSize / h2, vertPos.Z);
                                    Vector3 v1_1 = new Vector3(vertPos.X + pointSize / w2, vertPos.Y - pointSize / h2, vertPos.Z);
                                    Vector3 v1_2 = new Vector3(vertPos.X + pointSize / w2, vertPos.Y + pointSize / h2, vertPos.Z);
                                    Vector3 v1_3 = new Vector3(vertPos.X - pointSize / w2, vertPos.Y + pointSize / h2, vertPos.Z);

                                    // On retopo extremities the outline is drawn only for spline
                                    // curves or snapped points. Spline curves use the twelve-sided
                                    // circle instead of the square.
                                    if (!drawExtremityOneOnly || isSplineCurve
                                    || ((CubicPoint)curve.points[n]).obj != null
                                    )
                                    {
                                        if (isSplineCurve)
                                        {
                                            System.Collections.ArrayList vs = new ArrayList();

                                            int N = 12;
                                            float scl = 1.25f * this.pointSize;
                                            for (int n2 = 0; n2 < N; n2++)
                                            {
                                                float ang = n2 * 2 * (float)Math.PI / N;
                                                vs.Add(new Vector2(scl * (float)Math.Sin(ang) / w2, scl * (float)Math.Cos(ang) / h2));
                                            }

                                            for (int n2 = 0; n2 < vs.Count; n2++)
                                            {
                                                Vector2 p00 = (Vector2)vs[n2];
                                                Vector2 p01 = (Vector2)vs[(n2 + 1) % vs.Count];

                                                line.DrawTransformed(new Vector3[] {
                                                new Vector3(vertPos.X + p00.X, vertPos.Y + p00.Y, vertPos.Z),
                                                new Vector3(vertPos.X + p01.X, vertPos.Y + p01.Y, vertPos.Z)}, 
                                                Matrix.Identity, new Color4(rendPColor));
                                            }
                                        }
                                        else
                                        {
                                            line.DrawTransformed(new Vector3[] { v1_0, v1_1, v1_2, v1_3, v1_0 }
                                                , Matrix.Identity, new Color4(rendPColor));
                                        }
                                    }

                                    if (isSymmetryCenterCurve)
                                    {
                                        v1_0 = new Vector3(vertPos.X - 2 * pointSize / w2, vertPos.Y - pointSize / h2, vertPos.Z);
                                        v1_1 = new Vector3(vertPos.X + 2 * pointSize / w2, vertPos.Y - pointSize / h2, vertPos.Z);
                                        v1_2 = new Vector3(vertPos.X + 2 * pointSize / w2, vertPos.Y + pointSize / h2, vertPos.Z);
                                        v1_3 = new Vector3(vertPos.X - 2 * pointSize / w2, vertPos.Y + pointSize / h2, vertPos.Z);

                                        line.DrawTransformed(new Vector3[] { v1_0, v1_2 }, Matrix.Identity, new Color4(rendPColor));
                                        line.DrawTransformed(new Vector3[] { v1_1, v1_3 }, Matrix.Identity, new Color4(rendPColor));
                                    }
                                }
                            }
                            else if (n == curve.points.Count - 1)
                            {
                                // Diamond for the last point. An unhighlighted last point of an
                                // open curve skipped decoration above, and highlighted points took
                                // the square branch, so this branch serves the last point of a
                                // closed curve.
                                Vector3 v1_0 = new Vector3(vertPos.X - pointSize / w2, vertPos.Y, vertPos.Z);
                                Vector3 v1_1 = new Vector3(vertPos.X, vertPos.Y + pointSize / h2, vertPos.Z);
                                Vector3 v1_2 = new Vector3(vertPos.X + pointSize / w2, vertPos.Y, vertPos.Z);
                                Vector3 v1_3 = new Vector3(vertPos.X, vertPos.Y - pointSize / h2, vertPos.Z);

                                if (renderDots)
                                {
                                    line.DrawTransformed(new Vector3[] { v1_0, v1_1, v1_2, v1_3, v1_0 }, Matrix.Identity, new Color4(rendPColor));
                                }
                            }
                        }
                    }
                }
            }

            // After the points, one more marker group is written into the spare slots reserved by
            // UpdateRenderData, with pixel positions at (0, 0) and (-1, -1). A short red segment
            // is also drawn from the top-left corner of the projected area, two pixels outward.
            if (!drawExtremityOneOnly)
            {
                int colorAxis = System.Drawing.Color.Red.ToArgb();

                Vector3 vOrigin = new Vector3(0, 0, 0.5f);
                Vector3 v1 = new Vector3(-1, -1, 0.5f);
                Vector3 v2 = new Vector3(-1, -1, 0.5f);
                Vector3 v3 = vOrigin;

                line.DrawTransformed(new Vector3[] 
                { 
                new Vector3(-1, 1, 0.5f), new Vector3(-1 - 2.0f / w2, 1 + 2.0f / h2, 0.5f)
                }, Matrix.Identity, new Color4(colorAxis));

                if (numPtVert < pointVertices.Length / 4)
                {
                    pointVertices[4 * numPtVert].Position = new Vector4(vOrigin.X, vOrigin.Y, vOrigin.Z, 1);
                    pointVertices[4 * numPtVert].Color = colorAxis;

                    pointVertices[4 * numPtVert + 1].Position = new Vector4(v1.X, v1.Y, v1.Z, 1);
                    pointVertices[4 * numPtVert + 1].Color = colorAxis;

                    pointVertices[4 * numPtVert + 2].Position = new Vector4(v2.X, v2.Y, v2.Z, 1);
                    pointVertices[4 * numPtVert + 2].Color = colorAxis;

                    pointVertices[4 * numPtVert + 3].Position = new Vector4(v3.X, v3.Y, v3.Z, 1);
                    pointVertices[4 * numPtVert + 3].Color = colorAxis;
                }

                numPtVert++;
            }

            line.End();

            // Markers go to the device only when dots are shown: above a vertex size of 11 through
            // Line objects, otherwise as one LineList call with two lines per point.
            if (!drawExtremityOneOnly)
            {
                if (isCBCurve)
                {
                    if (renderDots)
                    {
                    if (SplineVertexSize > 11)
                    {
                        this.DrawLines(pointCBVertices);
                    }
                    else
                    {
                        graphicWindow.device.VertexFormat = CustomVertex.TransformedColored.Format;
                        graphicWindow.device.DrawUserPrimitives(PrimitiveType.LineList, 2 * numCBPtVert, pointCBVertices);
                    }
                    }
                }
                else if (!drawEndPointsOnly && pointVertices.Length > 1)
                {
                    if (renderDots)
                    {
                        if (SplineVertexSize > 11)
                        {
                            this.DrawLines(pointVertices);
                        }
                        else
                        {
                            graphicWindow.device.VertexFormat = CustomVertex.TransformedColored.Format;
                            graphicWindow.device.DrawUserPrimitives(PrimitiveType.LineList, 2 * numPtVert, pointVertices);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Projects each segment's sampled points and draws them as a Line strip, giving the
        /// holder's first curve a different colour from the others.
        /// </summary>
        public void DrawCurve_Old(Curve curve)
        {
            if (curve.disposed)
            {
                return;
            }

            Line line = curve.curveHolder.GetDrawLine();

            AbstractGraphicWindow graphicWindow = curve.curveHolder.GetGraphicWindow();
            Matrix matWorld = curve.curveHolder.GetCurveHoldingMatrix();
            Matrix matPtVertView = matWorld * graphicWindow.matView * graphicWindow.matProj;

            int lineColor;
            if (curve.curveHolder.IsFirstCurve(curve))
            {
                lineColor = curve.highLightingCurveLine ? CurveLineHighLightColor : CurveLineColor;
            }
            else
            {
                lineColor = curve.highLightingCurveLine ? curveLineHighLightColorSecond : curveLineColorSecond;
            }

            foreach (CubicCurveSegment seg in curve.segments)
            {
                line.Begin();

                Vector3[] rendPts = new Vector3[seg.vPts.Length];
                for (int n = 0; n < seg.vPts.Length; n++)
                {
                    Vector3 pos = Vector3.TransformCoordinate(seg.vPts[n], matWorld * graphicWindow.matView);
                    rendPts[n] = Vector3.TransformCoordinate(pos, graphicWindow.matProj);

                    if (float.IsInfinity(rendPts[n].X) || float.IsNaN(rendPts[n].X) || float.IsInfinity(rendPts[n].Y) || float.IsNaN(rendPts[n].Y) || float.IsInfinity(rendPts[n].Z) || float.IsNaN(rendPts[n].Z))
                    {
                        rendPts[n].X = 0;
                        rendPts[n].Y = 0;
                        rendPts[n].Z = -1000;
                    }

                    // In perspective views, points behind the eye have their projected coordinates
                    // negated.
                    if (pos.Z < 0 && !graphicWindow.orthographicView)
                    {
                        rendPts[n] = -rendPts[n];
                    }
                }

                line.DrawTransformed(rendPts, Matrix.Identity, new Color4(lineColor));

                line.End();
            }
        }

        /// <summary>
        /// Draws the curve's line. It picks a colour, fills lineVertices with depth-advanced world
        /// positions, chooses a Line object by width and mode, sets blending as needed, and draws
        /// the whole strip or only the break-point ranges. With no Line object, it falls back to a
        /// device LineStrip with lighting turned off and then restored.
        /// </summary>
        public void DrawCurve(CurveCharacter curveCharacter, Curve curve, bool curveVisible, int alpha)
        {
            if (curve.disposed)
            {
                return;
            }

            // Any alpha below 255 turns on blending and becomes the line alpha.
            bool transparent = alpha < 255;

            AbstractGraphicWindow graphicWindow = curve.curveHolder.GetGraphicWindow();
            Matrix matWorld = curve.curveHolder.GetCurveHoldingMatrix();

            int color;

            // Colour priority: misc curves first, then retopo lines, then the holder's first or
            // present curve (with highlighted and selected variants), then the secondary colours.
            // Guide lines and a curve under the cursor override the result below.
            if (isMiscCurve)
            {
                color = Curve.curveLineColorMisc;
            }
            else if (isRetopoLine)
            {
                color = curve.highLightingCurveLine ? RetopoLineHighlightColor : RetopoLineColor;
            }
            else if (curve.curveHolder.IsFirstCurve(curve) || curve == curveCharacter.presentCurve)
            {
                color = curve.highLightingCurveLine ? CurveLineHighLightColor
                    : (curveCharacter.isSelectedForAnimationDesign ? 
                    (graphicWindow.IsInVertexMode && !isRetopoLine ? CurveLineColorSelected2 : CurveLineColorSelected) : CurveLineColor);
            }
            else
            {
                color = curve.highLightingCurveLine ? curveLineHighLightColorSecond : curveLineColorSecond;
            }

            if (curve.isRetopoGuideLine)
            {                
                color = CurveGuideLineColor;
                if (curve.highLightingCurveLine)
                {
                    color = ColorOperator.Lerp(System.Drawing.Color.FromArgb(Curve.CurveGuideLineColor)
                        , System.Drawing.Color.FromArgb(Curve.CurveLineHighLightColor), 0.75f).ToArgb();
                }
            }

            if (curveCharacter.isUnderCursor)
            {
                color = AbstractGraphicWindow.modelHighlightColor.ToArgb();
            }

            curve.UpdateLineVertices(color, true);

            if (this.lineVertices.Length > 1 && curveVisible)
            {
                Line lineTemp = null;

                // Line objects are used for ordinary curves, highlighted guide lines and guide
                // lines wider than 1, and then only when the curve is a retopo line, selected,
                // highlighted or being drawn for a snapshot.
                if (!curve.isRetopoGuideLine || curve.highLightingCurveLine || (curve.isRetopoGuideLine && Curve.CurveGuideLineWidth > 1))
                {
                    if (curve.isRetopoLine || curveCharacter.isSelectedForAnimationDesign || this.highLightingCurveLine
                        || graphicWindow.renderingScrSnapShot)
                    {
                        int lineWidht = CurveSelectionWidth;
                        if (isRetopoLine)
                        {
                            lineWidht = RetopoLineWidth;
                        }
                        if (curve.isRetopoGuideLine)
                        {
                            lineWidht = System.Math.Max(lineWidht, Curve.CurveGuideLineWidth);
                        }

                        // Outside snapshots, guide lines use the adjustable line_WDX set to
                        // CurveGuideLineWidth; everything else takes one of the fixed-width
                        // objects.
                        if (curve.isRetopoGuideLine && !curveCharacter.graphicWindow.renderingScrSnapShot)
                        {
                            lineTemp = graphicWindow.line_WDX;
                            lineTemp.Width = Curve.CurveGuideLineWidth;
                        }
                        else
                        {
                            switch (lineWidht)
                            {
                                case 1:
                                    lineTemp = curveCharacter.graphicWindow.line_WD1;
                                    break;
                                case 2:
                                    lineTemp = curveCharacter.graphicWindow.line_WD2;
                                    break;
                                case 3:
                                    lineTemp = curveCharacter.graphicWindow.line_WD3;
                                    break;
                                case 4:
                                    lineTemp = curveCharacter.graphicWindow.line_WD4;
                                    break;
                                case 5:
                                    lineTemp = curveCharacter.graphicWindow.line_WD5;
                                    break;
                                case 6:
                                    lineTemp = curveCharacter.graphicWindow.line_WD6;
                                    break;
                                case 7:
                                    lineTemp = curveCharacter.graphicWindow.line_WD7;
                                    break;
                                case 8:
                                    lineTemp = curveCharacter.graphicWindow.line_WD8;
                                    break;
                                default:
                                    lineTemp = curveCharacter.graphicWindow.line_WD2;
                                    break;
                            }

                            // In snapshots, a line narrower than the snapshot edge width is
                            // switched to line_WDX.
                            if (curveCharacter.graphicWindow.renderingScrSnapShot && lineTemp.Width < AbstractGraphicWindow.renderingScrSnapShot_edgeWidth)
                            {
                                lineTemp = graphicWindow.line_WDX;
                            }
                        }
                    }
                }

                // Unselected curves use a Line object only when CurveUnselectionWidth exceeds 1;
                // otherwise lineTemp stays null, and the device path below draws a thin strip.
                if (lineTemp == null)
                {
                    if (Curve.CurveUnselectionWidth > 1)
                    {
                        switch (Curve.CurveUnselectionWidth)
                        {
                            case 1:
                                lineTemp = curveCharacter.graphicWindow.line_WD1;
                                break;
                            case 2:
                                lineTemp = curveCharacter.graphicWindow.line_WD2;
                                break;
                            case 3:
                                lineTemp = curveCharacter.graphicWindow.line_WD3;
                                break;
                            case 4:
                                lineTemp = curveCharacter.graphicWindow.line_WD4;
                                break;
                            case 5:
                                lineTemp = curveCharacter.graphicWindow.line_WD5;
                                break;
                            case 6:
                                lineTemp = curveCharacter.graphicWindow.line_WD6;
                                break;
                            case 7:
                                lineTemp = curveCharacter.graphicWindow.line_WD7;
                                break;
                            case 8:
                                lineTemp = curveCharacter.graphicWindow.line_WD8;
                                break;
                            default:
                                lineTemp = curveCharacter.graphicWindow.line_WD2;
                                break;
                        }
                    }
                }

                if (lineTemp != null)
                {
                    int colorRender = color;

                    // Guide lines always blend, with alpha 200 unless a transparency below 255 was
                    // requested.
                    bool renderWithAlphaBlending = curve.isRetopoGuideLine || transparent;
                    if (renderWithAlphaBlending)
                    {
                        graphicWindow.device.SetRenderState(RenderState.AlphaBlendEnable, true);
                        graphicWindow.device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
                        graphicWindow.device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);

                        colorRender = System.Drawing.Color.FromArgb(transparent ? alpha : 200,
                            System.Drawing.Color.FromArgb(color)).ToArgb();
                    }

                    // Snapshot rendering also sets a separate alpha blend: source alpha weighted
                    // by itself, plus destination alpha weighted by itself.
                    if (graphicWindow.renderingScrSnapShot)
                    {
                        graphicWindow.device.SetRenderState(RenderState.SeparateAlphaBlendEnable, true);
                        graphicWindow.device.SetRenderState(RenderState.SourceBlendAlpha, Blend.SourceAlpha);
                        graphicWindow.device.SetRenderState(RenderState.DestinationBlendAlpha, Blend.DestinationAlpha);
                        graphicWindow.device.SetRenderState(RenderState.BlendOperationAlpha, BlendOperation.Add);
                    }

                    // Positions in lineVertices are already in world space, so the shared
                    // Character matrices get an identity world before drawing.
                    Character.MatWorld = Matrix.Identity;
                    Character.MatWorldViewProj = Matrix.Identity * graphicWindow.matView * graphicWindow.matProj;

                    lineTemp.Begin();
                    // With two or more break points, only the ranges between consecutive entries
                    // are drawn. Ranges in the first half of the list use the line colour, and the
                    // rest use its RGB inverse.
                    if (this.breakPts != null && this.breakPts.Count > 1)
                    {
                        System.Drawing.Color colorXor = System.Drawing.Color.FromArgb(colorRender);
                        colorXor = System.Drawing.Color.FromArgb(255 - colorXor.R, 255 - colorXor.G, 255 - colorXor.B);
                        int colorRenderNext = colorXor.ToArgb();

                        for (int n = 0; n < this.breakPts.Count - 1; n++)
                        {
                            int lineListItemIndexStart = (int)this.breakPts[n];
                            int lineListItemIndexEnd = (int)this.breakPts[n + 1];

                            // Line vertices are addressed as pairs: for a range from 0 to 3, m = 0
                            // joins vertices 0 and 1 (the start index -1 is clamped to 0), and m =
                            // 1 joins vertices 1 and 3.
                            for (int m = 0; m < lineListItemIndexEnd - lineListItemIndexStart - 1; m++)
                            {
                                int indexVU = System.Math.Max(0, 2 * (m + lineListItemIndexStart) - 1);
                                int indexVD = 2 * (m + lineListItemIndexStart + 1) - 1;

                                if (indexVU < this.lineVertices.Length && indexVD < this.lineVertices.Length)
                                {
                                    SlimDX.Vector3 posU = this.lineVertices[indexVU].Position;
                                    SlimDX.Vector3 posD = this.lineVertices[indexVD].Position;

                                    Character.DrawLineFrom2PointsNoCliping(lineTemp
                                        , n < this.breakPts.Count / 2 ? colorRender : colorRenderNext
                                        , graphicWindow, posU, posD);
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int n = 0; n < this.lineVertices.Length - 1; n++)
                        {
                            SlimDX.Vector3 posU = this.lineVertices[n].Position;
                            SlimDX.Vector3 posD = this.lineVertices[n + 1].Position;

                            Character.DrawLineFrom2PointsNoCliping(lineTemp, colorRender, graphicWindow, posU, posD);
                        }
                    }

                    lineTemp.End();

                    if (renderWithAlphaBlending)
                    {
                        graphicWindow.device.SetRenderState(RenderState.AlphaBlendEnable, false);
                    }

                    if (graphicWindow.renderingScrSnapShot)
                    {
                        graphicWindow.device.SetRenderState(RenderState.SeparateAlphaBlendEnable, false);
                    }
                }
                else
                {
                    // Device path: no texture, an identity world transform and lighting off so the
                    // vertex colours show; the previous lighting state is restored afterwards.
                    graphicWindow.device.SetTexture(0, null);

                    bool renderStateLighting = graphicWindow.device.GetRenderState(RenderState.Lighting) != 0;
                    graphicWindow.device.SetRenderState(RenderState.Lighting, false);

                    graphicWindow.device.SetTransform(TransformState.World, Matrix.Identity);

                    graphicWindow.device.VertexFormat = CustomVertex.PositionColored.Format;

                    if (this.breakPts != null && this.breakPts.Count > 1)
                    {
                        for (int n = 0; n < this.breakPts.Count - 1; n++)
                        {
                            int lineListItemIndexStart = (int)this.breakPts[n];
                            int lineListItemIndexEnd = (int)this.breakPts[n + 1];

                            // Strip start and count for a range: from 0 to 3, drawing starts at
                            // vertex 0 and draws 2 * 2 - 1 = 3 lines. A range that would run past
                            // the buffer is skipped.
                            int startPt = 2 * lineListItemIndexStart;
                            int primitiveCount = 2 * (lineListItemIndexEnd - lineListItemIndexStart - 1) - 1;

                            if (startPt < this.lineVertices.Length && (startPt + primitiveCount) < this.lineVertices.Length)
                            {
                                graphicWindow.device.DrawUserPrimitives(PrimitiveType.LineStrip, startPt
                                    , primitiveCount, this.lineVertices);
                            }
                        }
                    }
                    else
                    {
                        graphicWindow.device.DrawUserPrimitives(PrimitiveType.LineStrip, this.lineVertices.Length - 1
                            , this.lineVertices);
                    }

                    graphicWindow.device.SetRenderState(RenderState.Lighting, renderStateLighting);
                }
            }
        }

        /// <summary>
        /// Returns true for every curve while NaturalizeWithOwnMethodEnabledAlways is set; the
        /// setter still stores the per-curve value for when it is cleared.
        /// </summary>
        public bool NaturalizeWithOwnMethodEnabled
        {
            get
            {
                if (NaturalizeWithOwnMethodEnabledAlways)
                {
                    return true;
                }

                return NaturalizeWithOwnMethodEnabledInternal;
            }
            set
            {
                NaturalizeWithOwnMethodEnabledInternal = value;
            }
        }

        /// <summary>
        /// Draws a retopo line through RenderLines in the retopo colour, after advancing its
        /// positions toward the viewer.
        /// </summary>
        public void DrawCurve_RetopoLine(CurveCharacter curveCharacter, Curve curve, Line lineTemp)
        {
            if (curve.disposed)
            {
                return;
            }

            AbstractGraphicWindow graphicWindow = curve.curveHolder.GetGraphicWindow();
            Matrix matWorld = curve.curveHolder.GetCurveHoldingMatrix();

            int color = curve.highLightingCurveLine ? RetopoLineHighlightColor : RetopoLineColor;

            curve.UpdateLineVertices(color, true);

            RenderLines(color, graphicWindow, lineTemp);
        }

        /// <summary>
        /// Draws a retopo guide line through RenderLines. A non-null refColor replaces the default
        /// colour, and a CurveGuideLineTransparency above 0 replaces its alpha.
        /// </summary>
        public void DrawCurve_RetopoGuidLine(CurveCharacter curveCharacter, Curve curve, Line lineTemp, ReferenceInt refColor)
        {
            if (curve.disposed)
            {
                return;
            }

            AbstractGraphicWindow graphicWindow = curve.curveHolder.GetGraphicWindow();
            Matrix matWorld = curve.curveHolder.GetCurveHoldingMatrix();

            int color = curve.highLightingCurveLine ? CurveGuideLineHighlightColor : CurveGuideLineColor;

            if (refColor != null)
            {
                color = refColor.i;
            }

            // Transparency 5 gives alphaKf 0.5 and alpha (int)(0.25 * 255 + 0.5) = 64, while 10
            // gives 0.
            if (Curve.CurveGuideLineTransparency > 0)
            {
                float alphaKf = (10f - Curve.CurveGuideLineTransparency) / 10f;

                color = System.Drawing.Color.FromArgb(System.Math.Max(0, System.Math.Min(0xFF
                    , (int)(alphaKf * alphaKf * 0xFF + 0.5f))), System.Drawing.Color.FromArgb(color)).ToArgb();
            }
            curve.UpdateLineVertices(color, true);

            RenderLines(color, graphicWindow, lineTemp);
        }

        /// <summary>
        /// Draws lineVertices with lineTemp, clipped against the view. Segments with both ends
        /// below depth 0 or both above 1 are dropped, and segments with both ends inside are kept.
        /// The rest are clipped in view space with Character.FindViewConePlanePoint and projected
        /// again. If nothing was dropped or clipped, the strip is drawn in one call, otherwise each
        /// kept segment separately; with no Line object, the vertices go straight to the device as
        /// a strip.
        /// </summary>
        private void RenderLines(int color, AbstractGraphicWindow graphicWindow, Line lineTemp)
        {
            if (this.lineVertices.Length > 1)
            {
                if (lineTemp != null)
                {
                    int colorRender = color;

                    Character.MatWorld = Matrix.Identity;
                    Character.MatWorldViewProj = Matrix.Identity * graphicWindow.matView * graphicWindow.matProj;
                    Matrix matMVP = Matrix.Identity * graphicWindow.matView * graphicWindow.matProj;

                    Matrix matView_Inv = Matrix.Invert(graphicWindow.matView);

                    Matrix matProj = graphicWindow.matProj;

                    if (this.lineVertices.Length > 1)
                    {
                        if (linePts == null || linePts.Length != 2 * (this.lineVertices.Length - 1))
                        {
                            linePts = new Vector3[2 * (this.lineVertices.Length - 1)];
                            lineFlags = new bool[this.lineVertices.Length - 1];
                            linePtsRender = new Vector3[this.lineVertices.Length];
                        }

                        // Set whenever a segment is dropped or clipped; it switches drawing from
                        // one strip to individual segments.
                        bool lineBroken = false;

                        // Sequential path. The parallel branch runs the same per-segment code over
                        // index ranges.
                        if (AbstractGraphicWindow.MultiThreadingDisabled)
                        {
                            for (int n = 0; n < this.lineVertices.Length - 1; n++)
                            {
                                lineFlags[n] = true;

                                Vector3 posU = Vector3.TransformCoordinate(this.lineVertices[n].Position, matMVP);
                                Vector3 posD = Vector3.TransformCoordinate(this.lineVertices[n + 1].Position, matMVP);

                                linePtsRender[n] = posU;
                                linePtsRender[n + 1] = posD;

                                if (posU.Z < 0 && posD.Z < 0)
                                {
                                    lineFlags[n] = false;
                                    lineBroken = true;
                                }
                                else if (posU.Z > 1 && posD.Z > 1)
                                {
                                    lineFlags[n] = false;
                                    lineBroken = true;
                                }
                                else if (posU.Z > 0 && posU.Z < 1 && posD.Z > 0 && posD.Z < 1)
                                {
                                    // Both ends inside the depth range: the projected end points
                                    // are used as they are.
                                    linePts[2 * n].X = posU.X;
                                    linePts[2 * n].Y = posU.Y;
                                    linePts[2 * n].Z = posU.Z;

                                    linePts[2 * n + 1].X = posD.X;
                                    linePts[2 * n + 1].Y = posD.Y;
                                    linePts[2 * n + 1].Z = posD.Z;
                                }
                                else
                                {
                                    // Mixed case: clip in view space against the frustum between
                                    // the near and far planes by moving an outside end onto the
                                    // view-cone boundary. The segment is dropped when no crossing
                                    // is found.
                                    lineBroken = true;

                                    posU = this.lineVertices[n].Position;
                                    posD = this.lineVertices[n + 1].Position;

                                    posU = Vector3.TransformCoordinate(posU, graphicWindow.matView);
                                    posD = Vector3.TransformCoordinate(posD, graphicWindow.matView);

                                    bool posUInFrustum = Character.IsWithinViewFrustum(posU, graphicWindow, graphicWindow.nearViewPlanePos, graphicWindow.farViewPlanePos);
                                    bool posDInFrustum = Character.IsWithinViewFrustum(posD, graphicWindow, graphicWindow.nearViewPlanePos, graphicWindow.farViewPlanePos);
                                    if (posUInFrustum && !posDInFrustum)
                                    {
                                        Vector3 vPt;
                                        if (Character.FindViewConePlanePoint(graphicWindow, posU, posD
                                            , graphicWindow.nearViewPlanePos, graphicWindow.farViewPlanePos
                                            , out vPt, true))
                                        {
                                            posD = vPt;
                                        }
                                        else
                                        {
                                            lineFlags[n] = false;
                                        }
                                    }
                                    else if (!posUInFrustum && posDInFrustum)
                                    {
                                        Vector3 vPt;
                                        if (Character.FindViewConePlanePoint(graphicWindow, posD, posU
                                            , graphicWindow.nearViewPlanePos, graphicWindow.farViewPlanePos
                                            , out vPt, true))
                                        {
                                            posU = vPt;
                                        }
                                        else
                                        {
                                            lineFlags[n] = false;
                                        }
                                    }
                                    else if (!posUInFrustum && !posDInFrustum)
                                    {
                                        // Both ends outside: each end is moved in turn, and the
                                        // segment is kept only if both moves succeed.
                                        Vector3 vPt;
                                        if (Character.FindViewConePlanePoint(graphicWindow, posU, posD
                                            , graphicWindow.nearViewPlanePos, graphicWindow.farViewPlanePos
                                            , out vPt, false))
                                        {
                                            posU = vPt;
                                            if (Character.FindViewConePlanePoint(graphicWindow, posD, posU
                                                , graphicWindow.nearViewPlanePos, graphicWindow.farViewPlanePos
                                                , out vPt, false))
                                            {
                                                posD = vPt;
                                            }
                                            else
                                            {
                                                lineFlags[n] = false;
                                            }
                                        }
                                        else
                                        {
                                            lineFlags[n] = false;
                                        }
                                    }

                                    // Clipped ends are already in view space, so they are
                                    // projected with matProj alone.
                                    if (lineFlags[n])
                                    {
                                        posU = Vector3.TransformCoordinate(posU, matProj);
                                        posD = Vector3.TransformCoordinate(posD, matProj);

                                        linePts[2 * n].X = posU.X;
                                        linePts[2 * n].Y = posU.Y;
                                        linePts[2 * n].Z = posU.Z;

                                        linePts[2 * n + 1].X = posD.X;
                                        linePts[2 * n + 1].Y = posD.Y;
                                        linePts[2 * n + 1].Z = posD.Z;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Each index range writes its own lineFlags and linePts slots.
                            // Neighbouring ranges both write linePtsRender at their shared
                            // boundary, with the same projected value, and lineBroken is only ever
                            // set to true.
                            Parallel.ForEach(Partitioner.Create(0, this.lineVertices.Length - 1), (range, loopState) =>
                            {
                                for (int n = range.Item1; n < range.Item2; n++)
                                {
                                    lineFlags[n] = true;

                                    Vector3 posU = Vector3.TransformCoordinate(this.lineVertices[n].Position, matMVP);
                                    Vector3 posD = Vector3.TransformCoordinate(this.lineVertices[n + 1].Position, matMVP);

                                    linePtsRender[n] = posU;
                                    linePtsRender[n + 1] = posD;

                                    if (posU.Z < 0 && posD.Z < 0)
                                    {
                                        lineFlags[n] = false;
                                        lineBroken = true;
                                    }
                                    else if (posU.Z > 1 && posD.Z > 1)
                                    {
                                        lineFlags[n] = false;
                                        lineBroken = true;
                                    }
                                    else if (posU.Z > 0 && posU.Z < 1 && posD.Z > 0 && posD.Z < 1)
                                    {
                                        linePts[2 * n].X = posU.X;
                                        linePts[2 * n].Y = posU.Y;
                                        linePts[2 * n].Z = posU.Z;

                                        linePts[2 * n + 1].X = posD.X;
                                        linePts[2 * n + 1].Y = posD.Y;
                                        linePts[2 * n + 1].Z = posD.Z;
                                    }
                                    else
                                    {
                                        lineBroken = true;

                                        posU = this.lineVertices[n].Position;
                                        posD = this.lineVertices[n + 1].Position;

                                        posU = Vector3.TransformCoordinate(posU, graphicWindow.matView);
                                        posD = Vector3.TransformCoordinate(posD, graphicWindow.matView);

                                        bool posUInFrustum = Character.IsWithinViewFrustum(posU, graphicWindow, graphicWindow.nearViewPlanePos, graphicWindow.farViewPlanePos);
                                        bool posDInFrustum = Character.IsWithinViewFrustum(posD, graphicWindow, graphicWindow.nearViewPlanePos, graphicWindow.farViewPlanePos);
                                        if (posUInFrustum && !posDInFrustum)
                                        {
                                            Vector3 vPt;
                                            if (Character.FindViewConePlanePoint(graphicWindow, posU, posD
                                                , graphicWindow.nearViewPlanePos, graphicWindow.farViewPlanePos
                                                , out vPt, true))
                                            {
                                                posD = vPt;
                                            }
                                            else
                                            {
                                                lineFlags[n] = false;
                                            }
                                        }
                                        else if (!posUInFrustum && posDInFrustum)
                                        {
                                            Vector3 vPt;
                                            if (Character.FindViewConePlanePoint(graphicWindow, posD, posU
                                                , graphicWindow.nearViewPlanePos, graphicWindow.farViewPlanePos
                                                , out vPt, true))
                                            {
                                                posU = vPt;
                                            }
                                            else
                                            {
                                                lineFlags[n] = false;
                                            }
                                        }
                                        else if (!posUInFrustum && !posDInFrustum)
                                        {
                                            Vector3 vPt;
                                            if (Character.FindViewConePlanePoint(graphicWindow, posU, posD
                                                , graphicWindow.nearViewPlanePos, graphicWindow.farViewPlanePos
                                                , out vPt, false))
                                            {
                                                posU = vPt;
                                                if (Character.FindViewConePlanePoint(graphicWindow, posD, posU
                                                    , graphicWindow.nearViewPlanePos, graphicWindow.farViewPlanePos
                                                    , out vPt, false))
                                                {
                                                    posD = vPt;
                                                }
                                                else
                                                {
                                                    lineFlags[n] = false;
                                                }
                                            }
                                            else
                                            {
                                                lineFlags[n] = false;
                                            }
                                        }

                                        if (lineFlags[n])
                                        {
                                            posU = Vector3.TransformCoordinate(posU, matProj);
                                            posD = Vector3.TransformCoordinate(posD, matProj);

                                            linePts[2 * n].X = posU.X;
                                            linePts[2 * n].Y = posU.Y;
                                            linePts[2 * n].Z = posU.Z;

                                            linePts[2 * n + 1].X = posD.X;
                                            linePts[2 * n + 1].Y = posD.Y;
                                            linePts[2 * n + 1].Z = posD.Z;
                                        }
                                    }
                                }
                            }
                            );
                        }

                        // Nothing was dropped or clipped, so the whole projected strip is drawn at
                        // once.
                        if (!lineBroken)
                        {
                            lineTemp.DrawTransformed(linePtsRender, Matrix.Identity, new Color4(colorRender));
                        }
                        else
                        {
                            for (int n = 0; n < lineFlags.Length; n++)
                            {
                                if (lineFlags[n])
                                {
                                    linePtsRender2[0] = linePts[2 * n];
                                    linePtsRender2[1] = linePts[2 * n + 1];

                                    lineTemp.DrawTransformed(linePtsRender2, Matrix.Identity, new Color4(colorRender));
                                }
                            }
                        }
                    }
                }
                else
                {
                    graphicWindow.device.DrawUserPrimitives(PrimitiveType.LineStrip
                        , this.lineVertices.Length - 1, this.lineVertices);
                }
            }
        }

        /// <summary>
        /// Advances a world position using this curve's retopo and highlight flags and the global
        /// RenderLPOverHP setting.
        /// </summary>
        public Vector3 AdvanceVertexRenderPositionInView(Vector3 vPos, AbstractGraphicWindow graphicWindow)
        {
            return AdvanceVertexRenderPositionInView(vPos, graphicWindow, Curve.RenderLPOverHP, this.isRetopoLine, this.isRenderedAsRetopoLine, this.isRetopoGuideLine, this.highLightingCurveLine);
        }

        /// <summary>
        /// Moves a world position along the line of sight toward the eye until its depth value is
        /// smaller by a fixed amount, so it ends up slightly in front of a surface at the same
        /// spot. Points outside the near-far range come back unmoved, apart from the optional
        /// retopo offset.
        /// </summary>
        static public Vector3 AdvanceVertexRenderPositionInView(Vector3 vPos, AbstractGraphicWindow graphicWindow, bool renderLPOverHP, bool isRetopoLine, bool isRenderedAsRetopoLine, bool isRetopoGuideLine, bool highLightingCurveLine)
        {
            Vector3 vDirLookingAt = graphicWindow.vEyeLookAtPt - graphicWindow.vEyePt;
            vDirLookingAt.Normalize();

            // Size of the depth pull, in steps of unitK. The default is 20 (10 orthographic).
            // Retopo lines with RenderLPOverHP set that are not guide lines use 1.5 * 45 = 67.5,
            // or 76.5 when highlighted (30 or 34 orthographic). Other retopo lines use 35, or 42
            // highlighted (15 or 18 orthographic), and highlighted plain curves use 35 (15
            // orthographic).
            float advancedLength = 20;
            if (graphicWindow.orthographicView)
            {
                advancedLength = 10;
            }

            if (isRetopoLine)
            {
                if (renderLPOverHP && !isRetopoGuideLine)
                {
                    float extAdv = 1.5f;
                    if (highLightingCurveLine)
                    {
                        extAdv = 1.7f;
                    }
                    advancedLength = extAdv * 45;
                    if (graphicWindow.orthographicView)
                    {
                        advancedLength = extAdv * 20;
                    }
                }
                else
                {
                    float extAdv = 1;
                    if (highLightingCurveLine)
                    {
                        extAdv = 1.2f;
                    }
                    advancedLength = extAdv * 35;
                    if (graphicWindow.orthographicView)
                    {
                        advancedLength = extAdv * 15;
                    }
                }
            }
            else if (highLightingCurveLine)
            {
                float extAdv = 1;
                advancedLength = extAdv * 35;
                if (graphicWindow.orthographicView)
                {
                    advancedLength = extAdv * 15;
                }
            }

            Vector3 vPosOffseted = vPos;

            // Retopo lines with RenderLPOverHP, and curves drawn as retopo lines, are first moved
            // by Character.RetopoZOffsetUsed toward the eye, along the view axis in orthographic
            // views.
            if (isRetopoLine && renderLPOverHP || isRenderedAsRetopoLine)
            {
                Vector3 normal;
                if (graphicWindow.orthographicView)
                {
                    normal = My3DUtil.NormalizeVector3(graphicWindow.vEyePt - graphicWindow.vEyeLookAtPt);
                }
                else
                {
                    normal = My3DUtil.NormalizeVector3(graphicWindow.vEyePt - vPosOffseted);
                }

                Vector3 vec = Character.RetopoZOffsetUsed * (normal);

                vPosOffseted = vPosOffseted + vec;
            }

            Vector3 posNearPt = vPosOffseted;
            Vector3 posNearPt0 = vPosOffseted;

            // Orthographic depth is linear in view distance, so the pull is a fixed fraction of
            // the near-far span.
            if (graphicWindow.orthographicView)
            {
                Vector3 vecEyePtToMouseDown = vPosOffseted - graphicWindow.vEyePt;

                int pcNum = 65535;
                float unitK = 0.3f / pcNum;

                float nearToFar = Vector3.Dot(vDirLookingAt, vecEyePtToMouseDown);
                if (nearToFar > graphicWindow.nearViewPlanePos && nearToFar < graphicWindow.farViewPlanePos)
                {
                    float zeroToOne = (nearToFar - graphicWindow.nearViewPlanePos) / (graphicWindow.farViewPlanePos - graphicWindow.nearViewPlanePos);
                    float adv = zeroToOne - advancedLength * unitK;
                    // Example: near 0, far 1000, a point 500 ahead and a pull of 10 give zeroToOne
                    // 0.5 and an offset of 10 * 0.3 / 65535, about 0.0000458, for a new distance
                    // of about 499.954. The Max keeps the result at least 1 percent of the way
                    // from the near plane to the point.
                    float retZ = System.Math.Max(0.01f * (nearToFar - graphicWindow.nearViewPlanePos), adv * (graphicWindow.farViewPlanePos - graphicWindow.nearViewPlanePos)) + graphicWindow.nearViewPlanePos;

                    posNearPt = posNearPt0 + (retZ - nearToFar) * vDirLookingAt;
                }
            }
            else
            {
                // Perspective depth uses the Direct3D mapping d = f (z - n) / (z (f - n)). The
                // pull is subtracted from d, which is then inverted with z = f n / (f - d (f -
                // n)).
                Vector3 viewFromTarget = vPosOffseted - graphicWindow.vEyePt;
                Vector3 vecEyePtToMouseDown = Vector3.Normalize(viewFromTarget);

                int pcNum = 65535;
                float unitK = 2.0f / pcNum;

                float nearToFar = Vector3.Dot(vDirLookingAt, viewFromTarget);
                if (nearToFar > graphicWindow.nearViewPlanePos && nearToFar < graphicWindow.farViewPlanePos)
                {
                    float adv;
                    float retZ;

                    // Example: near 1, far 100 and view depth 10 give d = 900 / 990, about
                    // 0.90909. A pull of 20 subtracts 20 * 2 / 65535, about 0.00061, and the new
                    // depth is 100 / 10.0605, about 9.940.
                    adv = graphicWindow.farViewPlanePos * (nearToFar - graphicWindow.nearViewPlanePos) / (nearToFar * (graphicWindow.farViewPlanePos - graphicWindow.nearViewPlanePos)) - advancedLength * unitK;
                    retZ = graphicWindow.farViewPlanePos * graphicWindow.nearViewPlanePos / (graphicWindow.farViewPlanePos - adv * (graphicWindow.farViewPlanePos - graphicWindow.nearViewPlanePos));

                    // The point is placed on the ray from the eye through it, at view depth retZ;
                    // dividing by the cosine between the ray and the look direction turns that
                    // depth into a distance along the ray.
                    posNearPt = graphicWindow.vEyePt + vecEyePtToMouseDown * (retZ / Vector3.Dot(vecEyePtToMouseDown, vDirLookingAt));
                }
            }

            return posNearPt;
        }

        /// <summary>
        /// Draws small orientation markers along the curve: at each sample it gets a frame from the
        /// character and draws a short line along the frame's Y axis and two along (-1, 0, 1) and
        /// (-1, 0, -1). Samples are spread evenly within each segment, or within each unit for CB
        /// curves. Any exception is swallowed, and the lighting state is restored at the end.
        /// </summary>
        public void DrawTangent(CurveCharacter curveCharacter, int numPtsPerSeg, bool useColorIn, int colorIn, bool ignoreIsRetopoLineState)
        {
            if (this.disposed)
            {
                return;
            }

            if (curveCharacter.graphicWindow.renderingScrSnapShot)
            {
                return;
            }

            if (this.isRetopoLine && !ignoreIsRetopoLineState)
            {
                return;
            }

            if (curveCharacter.HasCurveBreakPoints)
            {
                return;
            }

            // Lighting is saved here and restored on every exit after this point, including the
            // exception path.
            bool renderStateLighting = curveCharacter.graphicWindow.device.GetRenderState(RenderState.Lighting) != 0;
            if (numPtsPerSeg > 1)
            {
                curveCharacter.graphicWindow.device.SetRenderState(RenderState.Lighting, false);
            }

            curveCharacter.graphicWindow.device.VertexFormat = CustomVertex.PositionColored.Format;
            curveCharacter.graphicWindow.device.SetTexture(0, null);

            try
            {
                curveCharacter.CreateCurvePointMatrixInfos(0);
                // Large curves and line-list characters get a single sample per segment.
                if (IsCBCurve)
                {
                    if (this.curveCBPts.Count > 100)
                    {
                        numPtsPerSeg = 1;
                    }
                }
                else if ((curveCharacter != null && curveCharacter.lineList) || this.points.Count > 100)
                {
                    numPtsPerSeg = 1;
                }

                // A zero-length curve has nothing to sample.
                float totalLen = TotalLength;
                if (totalLen == 0)
                {
                    curveCharacter.graphicWindow.device.SetRenderState(RenderState.Lighting, renderStateLighting);
                    return;
                }

                // Sample fractions are evenly spaced inside each segment, excluding its ends: with
                // 3 samples, a segment from length 2 to 5 on a curve 9 long gives 2.75, 3.5 and
                // 4.25, each divided by 9.
                float[] kfs = new float[numPtsPerSeg * this.segLengths.Length];
                for (int n = 0; n < this.segLengths.Length; n++)
                {
                    float len0 = 0;
                    if (n > 0)
                    {
                        len0 = this.segLengths[n - 1];
                    }

                    float lenAll = this.segLengths[n] - len0;

                    for (int m = 0; m < numPtsPerSeg; m++)
                    {
                        float dist = len0 + (m + 1) * (1.0f / (numPtsPerSeg + 1)) * lenAll;
                        kfs[n * numPtsPerSeg + m] = dist / totalLen;
                    }
                }

                // CB curves sample per unit instead. A unit whose end fraction is below its start,
                // that is the closing unit ending at point 0, has 1 added to its end so its
                // samples run up to the curve's end.
                if (curveCBPts != null)
                {
                    kfs = new float[numPtsPerSeg * curveUnits.Count];
                    int num = 0;
                    foreach (CBCurveUnit unit in curveUnits)
                    {
                        int diff = unit.endIndexInCurve - unit.startIndexInCurve;
                        if (unit.endIndexInCurve == 0)
                        {
                            diff = this.points.Count - unit.startIndexInCurve;
                        }

                        float kfP1 = Curve.GetPointInCurvePosition(this, unit.startIndexInCurve);
                        float kfP2 = Curve.GetPointInCurvePosition(this, unit.endIndexInCurve);
                        if (kfP2 < kfP1)
                        {
                            kfP2++;
                        }

                        for (int n = 0; n < numPtsPerSeg; n++)
                        {
                            kfs[num] = kfP1 + (kfP2 - kfP1) * (n + 1) / (float)(numPtsPerSeg + 1);
                            num++;
                        }
                    }
                }

                // One matrix slot per cubic point, followed by one per sample. CB sub points leave
                // a null slot and are not drawn.
                ReferenceMatrix[] matTFMs = new ReferenceMatrix[this.points.Count + kfs.Length];
                for (int n = 0; n < this.points.Count; n++)
                {
                    CubicPoint cp = (CubicPoint)this.points[n];
                    if (!cp.isCBSubPt)
                    {
                        matTFMs[n] = curveCharacter.GetOrientationMatrix(0, n, false, false);
                    }
                }

                for (int n = 0; n < kfs.Length; n++)
                {
                    if (this.curveCBPts != null)
                    {
                        // A negative fraction is read as a negated point index, rounded to the
                        // nearest point.
                        if (kfs[n] < 0)
                        {
                            int indexPt = (int)((-kfs[n]) + 0.5f);
                            matTFMs[this.points.Count + n] = curveCharacter.GetOrientationMatrix(0, indexPt);
                        }
                        else
                        {
                            matTFMs[this.points.Count + n] = curveCharacter.GetOrientationMatrix(0, kfs[n]);
                        }
                    }
                    else
                    {
                        matTFMs[this.points.Count + n] = curveCharacter.GetOrientationMatrix(0, kfs[n]);
                    }
                }

                // Selected curves and single-sample mode draw with alpha 220; otherwise the Y line
                // is fully transparent and the side lines use alpha 80.
                int colorY = Color.FromArgb(220, (Color.FromArgb(CurveTangentColorY))).ToArgb();
                int colorXZ = Color.FromArgb(220, (Color.FromArgb(CurveTangentColorXZ))).ToArgb();

                int color2Y = Color.FromArgb(0, (Color.FromArgb(CurveTangentColorY))).ToArgb();
                int color2XZ = Color.FromArgb(80, (Color.FromArgb(CurveTangentColorXZ))).ToArgb();

                int color, color2;

                if (this.isSelectedForAnimationDesign || numPtsPerSeg == 1)
                {
                    color = colorY;
                    color2 = colorXZ;
                }
                else
                {
                    color = color2Y;
                    color2 = color2XZ;
                }

                if (useColorIn)
                {
                    color = colorIn;
                    color2 = colorIn;
                }

                AbstractGraphicWindow graphicWindow = curveHolder.GetGraphicWindow();
                Matrix matView1 = graphicWindow.matView * graphicWindow.matProj;
                for (int n = 0; n < matTFMs.Length; n++)
                {
                    // In single-sample mode, the per-point frames are skipped and only the samples
                    // are drawn.
                    if (numPtsPerSeg == 1 && n < this.points.Count)
                    {
                        continue;
                    }

                    if (matTFMs[n] != null)
                    {
                        Matrix matMW = matTFMs[n].matrix;
                        Matrix matOri = matMW * matView1;

                        curveCharacter.graphicWindow.device.SetTransform(TransformState.World, matMW);

                        float magF = 1.5f;
                        // Marker length is 1.5 times the world size of half SplineTangentSize
                        // pixels at the frame's position, and half that for samples.
                        float len = magF * My3DUtil.GetGismoWroldSpaceHalfSizeStatic(curveCharacter.graphicWindow
                            , new Vector3(matTFMs[n].matrix.M41, matTFMs[n].matrix.M42, matTFMs[n].matrix.M43)
                            , new Vector2((float)Curve.SplineTangentSize / 2, (float)Curve.SplineTangentSize / 2));

                        if (n >= this.points.Count)
                        {
                            len = len / 2;
                        }

                        float adv = 0.06f;
                        Vector3 vAdvP = adv * curveCharacter.ObjectRadius * new Vector3(1, 0, 0);
                        Vector3 vAdvN = adv * curveCharacter.ObjectRadius * new Vector3(-1, 0, 0);
                        Vector3 vAdvY = adv * curveCharacter.ObjectRadius * new Vector3(0, 1, 0);
                        Vector3 vAdvYN = adv * curveCharacter.ObjectRadius * new Vector3(0, -1, 0);
                        Vector3 vAdvZ = adv * curveCharacter.ObjectRadius * new Vector3(0, 0, 1);
                        Vector3 vAdvZN = adv * curveCharacter.ObjectRadius * new Vector3(0, 0, -1);
                        Vector3 vAdvPZ = adv * curveCharacter.ObjectRadius * new Vector3(-1, 0, 1);
                        Vector3 vAdvNZ = adv * curveCharacter.ObjectRadius * new Vector3(-1, 0, -1);

                        Vector3 vP = len * new Vector3(1, 0, 0);
                        Vector3 vN = len * new Vector3(-1, 0, 0);
                        Vector3 vY = len * new Vector3(0, 1, 0);
                        Vector3 vYN = len * new Vector3(0, -1, 0);
                        Vector3 vZ = len * new Vector3(0, 0, 1);
                        Vector3 vzN = len * new Vector3(0, 0, -1);
                        Vector3 vPZ = len * new Vector3(-1, 0, 1);
                        Vector3 vNZ = len * new Vector3(-1, 0, -1);

                        // Multi-sample mode draws in the frame's local space: through a Line
                        // object with the combined world-view-projection matrix when the vertex
                        // size exceeds 11, otherwise through DrawLine after the device world
                        // transform was set above.
                        if (numPtsPerSeg > 1)
                        {
                            if (SplineVertexSize > 11)
                            {
                                Line line = this.curveHolder.GetDrawLine();
                                line.Begin();

                                Vector3[] vertsTFs = new Vector3[2];

                                vertsTFs[0] = vY;
                                vertsTFs[1] = Vector3.Zero;
                                line.DrawTransformed(vertsTFs, matOri, new Color4(color));

                                vertsTFs[0] = Vector3.Zero;
                                vertsTFs[1] = vPZ;
                                line.DrawTransformed(vertsTFs, matOri, new Color4(color2));

                                vertsTFs[0] = vNZ;
                                vertsTFs[1] = Vector3.Zero;
                                line.DrawTransformed(vertsTFs, matOri, new Color4(color2));

                                line.End();
                            }
                            else
                            {
                                DrawLine(curveCharacter.graphicWindow, vY, Vector3.Zero, color);
                                DrawLine(curveCharacter.graphicWindow, Vector3.Zero, vPZ, color2);
                                DrawLine(curveCharacter.graphicWindow, Vector3.Zero, vNZ, color2);
                            }
                        }
                        else
                        {
                            // Single-sample mode draws clipped lines through
                            // Character.DrawLineFrom2PointsCliping, using the window's width-2
                            // Line object.
                            Line line = curveCharacter.graphicWindow.line_WD2;
                            if (line != null)
                            {
                                line.Begin();
                                Character.DrawLineFrom2PointsCliping(line, color, curveCharacter.graphicWindow, vY, Vector3.Zero, matMW);
                                Character.DrawLineFrom2PointsCliping(line, color2, curveCharacter.graphicWindow, Vector3.Zero, vPZ, matMW);
                                Character.DrawLineFrom2PointsCliping(line, color2, curveCharacter.graphicWindow, Vector3.Zero, vNZ, matMW);
                                line.End();
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            curveCharacter.graphicWindow.device.SetRenderState(RenderState.Lighting, renderStateLighting);
        }

        /// <summary>
        /// Draws one device line between two points in the current world transform, reusing the
        /// static verts buffer shared by all curves. DrawTangent sets that world transform before
        /// calling it.
        /// </summary>
        private void DrawLine(AbstractGraphicWindow graphicWindow, Vector3 vPtA, Vector3 vPtB, int lineColor)
        {
            if (this.disposed)
            {
                return;
            }

            verts[0].Position = vPtA;
            verts[1].Position = vPtB;

            verts[0].Color = lineColor;
            verts[1].Color = lineColor;

            graphicWindow.device.DrawUserPrimitives(PrimitiveType.LineList, 1, verts);
        }
    }
}
