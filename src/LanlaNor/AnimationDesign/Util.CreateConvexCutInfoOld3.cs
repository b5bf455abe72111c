/*
 * Joins cut point holders in the unfolded X–Z plane with extra links. A link can close a wide
 * angular gap around a holder that has a face, or an edge whose own edge is null (called seed
 * holders below). A link can also extend a holder that has a single neighbor. Every existing
 * adjacency becomes a PolyCutLineUnit, and any candidate link that crosses one of these, or snaps
 * onto one, is rejected. A first pass scores each seed holder's best candidate into
 * preferedConvexLink and convexTestVal, then reorders the list with that comparer. A second pass
 * adds at most one link per holder, tries the preferred candidate first, and records each new link
 * as a further obstacle. Holders, their adjacency lists, generalFlag, generalFlag2 and the list
 * order are all changed in place. When AddExtraBooleanLine is false, the obstacle list stays
 * empty, the first pass is skipped and only the single-neighbor extension runs, without any
 * crossing test.
 */
using System;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using static LanlaNor.AnimationDesign.ModelDesigner;
using LanlaNor;
using LanlaNor.AnimationDesign;
using System.Collections;
using System.Threading.Tasks;
namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Returns nothing; all results are left on the holders in faceCutPointHolders. Callers
        /// must pass a list whose items are all FaceCutPointHolder, because every loop casts them.
        /// p is used only to sort neighbor lists and to test for parallel conflicts.
        /// </summary>
        static void CreateConvexCutInfo_Old3(ArrayList faceCutPointHolders, Polygon p)
        {
            // The tolerance has three jobs: it widens the bounding boxes of segments, it bounds
            // the accepted intersection parameters, and it serves as the snap distance in the
            // endpoint tests below. The crossing test itself snaps at one hundredth of it, which
            // is 0.1 × VolumeScaleSnapRange.
            float tolerance = 10.0f * My3DUtil.VolumeScaleSnapRange;
            float booleanSnapRange = tolerance;
            // A gap between two consecutive neighbors is only worth closing when the cosine
            // between them is below this threshold, so gaps narrower than ten snap angles are
            // ignored. For example, a snapRangeAngleRadian of 0.01 gives cos(0.1) ≈ 0.995, so
            // neighbors less than about 5.7° apart never trigger a search.
            float cosFaceSortAngle = (float)Math.Cos(10 * My3DUtil.snapRangeAngleRadian);
            // Starts from the opposite extremes, so the first holder that counts sets both ends of
            // each range.
            float minX = float.MaxValue;
            float maxX = float.MinValue;
            float minZ = float.MaxValue;
            float maxZ = float.MinValue;
            // Only holders that fail the seed test (no face and no edge with a null inner edge)
            // widen the box; seed holders are left out of the scale.
            for (int i1 = 0; i1 < faceCutPointHolders.Count; i1++)
            {
                FaceCutPointHolder fcph = (FaceCutPointHolder)faceCutPointHolders[i1];
                if (!((fcph.face != null) || (fcph.edge != null && fcph.edge.edge == null)))
                {
                    minX = Math.Min(minX, fcph.vPosUnfold.X);
                    maxX = Math.Max(maxX, fcph.vPosUnfold.X);
                    minZ = Math.Min(minZ, fcph.vPosUnfold.Z);
                    maxZ = Math.Max(maxZ, fcph.vPosUnfold.Z);
                }
            }
            // The mean of the box width and depth, whose inverse scales every distance score
            // below. For example, X spanning 0..4 and Z spanning 0..2 give sideLen 3 and refNorm ≈
            // 0.333, so a candidate 6 units away scores a distance of 2.
            float sideLen = 0.5f * ((maxX - minX) + (maxZ - minZ));
            float refNorm = 1 / sideLen;
            // A zero-size box, such as a single outline point or coincident points, gives an
            // infinite refNorm, and a box with no outline point gives a non-positive one. In
            // either case lengths are used unscaled.
            if (float.IsInfinity(refNorm) || float.IsNaN(refNorm) || refNorm <= 0)
            {
                refNorm = 1;
            }

            // Each holder's neighbors are sorted against p before any gap is read. The link fields
            // are cleared so the first pass starts from nothing. Holders that the first pass never
            // scores carry null and MaxValue into the second pass.
            foreach (FaceCutPointHolder fcph1 in faceCutPointHolders)
            {
                fcph1.SortAdjFaceCutPointHolders(p);
                fcph1.preferedConvexLink = null;
                fcph1.convexTestVal = Single.MaxValue;
            }
            // These scratch arrays are indexed in step with faceCutPointHolders. They are refilled
            // for every gap that is searched, so a slot only means something for the holder
            // currently being processed.
            bool[] arPossibleAdjPts = new bool[faceCutPointHolders.Count];
            float[] arAngleDifs = new float[faceCutPointHolders.Count];
            // This list collects every segment that a candidate link must not cross or touch. It
            // starts with the existing adjacencies and grows with each link that is added.
            ArrayList polyCutLineUnits = new ArrayList();

            // Turns each existing adjacency pair into one obstacle segment. This is needed only
            // when extra links may be added, and only when there are at least two holders.
            if (AddExtraBooleanLine && faceCutPointHolders.Count > 1)
            {
                // generalFlag marks holders whose neighbors have already been turned into
                // segments. It is cleared first so that earlier values on the holders do not
                // suppress any pair.
                foreach (object fcphObject in faceCutPointHolders)
                {
                    ((FaceCutPointHolder)fcphObject).generalFlag = false;
                }
                foreach (FaceCutPointHolder fcph in faceCutPointHolders)
                {
                    // The flag is set before the holder's own neighbors are scanned, so a
                    // self-reference is never added and each pair is added only once. For example,
                    // a pair (a, b) is added while a is processed; when b is processed later, a is
                    // already flagged and the pair is skipped.
                    fcph.generalFlag = true;
                    foreach (FaceCutPointHolder fcph2 in fcph.adjCutPointHolders)
                    {
                        // Neighbors that are not in this list are ignored, so only pairs inside
                        // the current set become obstacles. Contains is a linear scan on each
                        // check.
                        if ((fcph2.generalFlag == false) && faceCutPointHolders.Contains(fcph2))
                        {
                            // The final argument is false for segments built from existing
                            // adjacency and true for links created further down.
                            polyCutLineUnits.Add(new PolyCutLineUnit(fcph, fcph2, fcph.vPosUnfold, fcph2.vPosUnfold, tolerance, false));
                        }
                    }
                }
            }

            // First pass: every seed holder with two or more neighbors looks for its best link
            // across all of its wide gaps, without changing any adjacency. The score it finds
            // decides the list order and the preferred link for the second pass.
            if ((AddExtraBooleanLine) && (faceCutPointHolders.Count > 1))
            {
                for (int i = 0; i < faceCutPointHolders.Count; i++)
                {
                    FaceCutPointHolder fcph = (FaceCutPointHolder)faceCutPointHolders[i];
                    // These hold the best candidate and score over all of this holder's gaps. They
                    // are reset per holder, so a holder with no qualifying gap keeps a score of
                    // MaxValue.
                    FaceCutPointHolder fcphPriority = null;
                    float convexPriorityTestVal = Single.MaxValue;

                    // A seed holder with one neighbor or none is not scored here; its
                    // preferedConvexLink stays null.
                    if (((fcph.face != null) || (fcph.edge != null && fcph.edge.edge == null)) && fcph.adjCutPointHolders.Count > 1)
                    {
                        // Sorting again is needed because the code below reads adjSortAngle and
                        // the order of neighbors.
                        fcph.SortAdjFaceCutPointHolders(p);
                        if (AddExtraBooleanLine)
                        {
                            // Each neighbor is paired with the next one in sorted order, so every
                            // gap around the holder is visited once.
                            for (int j = 0; j < fcph.adjCutPointHolders.Count; j++)
                            {
                                FaceCutPointHolder fcphAdj = (FaceCutPointHolder)fcph.adjCutPointHolders[j];
                                // The modulo wraps the last neighbor back to the first. With three
                                // neighbors, for example, j = 2 pairs index 2 with index 0 and
                                // closes the circle.
                                FaceCutPointHolder fcphAdjNext = (FaceCutPointHolder)fcph.adjCutPointHolders[(j + 1) % fcph.adjCutPointHolders.Count];
                                // These are unit directions from the holder to the two neighbors
                                // that bound the gap; their dot product is the cosine of the angle
                                // between them.
                                Vector3 vA = My3DUtil.NormalizeVector3(fcphAdj.vPosUnfold - fcph.vPosUnfold);
                                Vector3 vB = My3DUtil.NormalizeVector3(fcphAdjNext.vPosUnfold - fcph.vPosUnfold);
                                float angleDif = fcphAdjNext.adjSortAngle - fcphAdj.adjSortAngle;
                                if (angleDif < 0)
                                {
                                    angleDif = (float)(Math.PI * 2) + angleDif;
                                }
                                // The search only runs when the two neighbors are spread wider
                                // than the threshold set from cosFaceSortAngle.
                                if (Vector3.Dot(vA, vB) < cosFaceSortAngle)
                                {
                                    // The search direction points away from the mean of the two
                                    // neighbor directions. For example, vA = (1,0,0) and vB =
                                    // (0,0,1) sum to (1,0,1), which normalizes to (0.707,0,0.707),
                                    // so vDir = (-0.707,0,-0.707).
                                    Vector3 vDir = -My3DUtil.NormalizeVector3(vA + vB);
                                    // Flags from the previous gap or holder must be cleared, or
                                    // stale candidates would survive into this selection.
                                    for (int k = 0; k < arPossibleAdjPts.Length; k++)
                                    {
                                        arPossibleAdjPts[k] = false;
                                    }
                                    // The sequential and parallel branches compute the same flags
                                    // and angle costs. The sequential one runs when multithreading
                                    // is disabled or when the list is empty.
                                    if (AbstractGraphicWindow.MultiThreadingDisabled || faceCutPointHolders.Count < 1)
                                    {
                                        for (int k = 0; k < faceCutPointHolders.Count; k++)
                                        {
                                            FaceCutPointHolder fcphDif = (FaceCutPointHolder)faceCutPointHolders[k];
                                            // The holder itself is never a candidate; its zero
                                            // offset would normalize to no usable direction.
                                            if (fcphDif != fcph)
                                            {
                                                Vector3 v = fcphDif.vPosUnfold - fcph.vPosUnfold;
                                                float dot = Vector3.Dot(vDir, v);
                                                // The sign test works on the raw offset, because
                                                // normalizing cannot change whether the holder lies
                                                // in front. Holders at or behind the perpendicular
                                                // through this holder are dropped.
                                                if (dot > 0)
                                                {
                                                    v = My3DUtil.NormalizeVector3(v);
                                                    dot = Vector3.Dot(vDir, v);
                                                    // Angle cost = |1 − cos| / 0.5 + 0.5, so with cos in
                                                    // (0, 1] it runs from 0.5 straight ahead toward 2.5
                                                    // at right angles. For example, cos 1 gives 0.5, cos
                                                    // 0.5 gives 1.5 and cos 0.1 gives 2.3.
                                                    arAngleDifs[k] = (float)Math.Abs(1 - dot) / 0.5f + 0.5f;
                                                    arPossibleAdjPts[k] = true;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The index range is split into contiguous chunks. Each
                                        // chunk writes only its own indices k, so no two chunks
                                        // write the same array slot.
                                        Parallel.ForEach(
                                            System.Collections.Concurrent.Partitioner.Create(0, faceCutPointHolders.Count),
                                                (range, loopState) =>
                                                {
                                                    for (int k = range.Item1; k < range.Item2; k++)
                                                    {
                                                        FaceCutPointHolder fcphDif = (FaceCutPointHolder)faceCutPointHolders[k];
                                                        if (fcphDif != fcph)
                                                        {
                                                            Vector3 v = fcphDif.vPosUnfold - fcph.vPosUnfold;
                                                            float dot = Vector3.Dot(vDir, v);
                                                            if (dot > 0)
                                                            {
                                                                v = My3DUtil.NormalizeVector3(v);
                                                                dot = Vector3.Dot(vDir, v);
                                                                arAngleDifs[k] = (float)Math.Abs(1 - dot) / 0.5f + 0.5f;
                                                                arPossibleAdjPts[k] = true;
                                                            }
                                                        }
                                                    }
                                                });
                                    }

                                    // With no obstacle segments, every flagged candidate stays,
                                    // and the parallel-conflict test is also skipped.
                                    if (polyCutLineUnits.Count > 0)
                                    {
                                        for (int k = 0; k < arPossibleAdjPts.Length; k++)
                                        {
                                            if (arPossibleAdjPts[k])
                                            {
                                                FaceCutPointHolder fcphPossible = (FaceCutPointHolder)faceCutPointHolders[k];

                                                // Box A bounds the candidate link from the holder to
                                                // fcphPossible, widened by tolerance on every side
                                                // so that near misses still reach the exact tests.
                                                float minXA = (Math.Min(fcph.vPosUnfold.X, fcphPossible.vPosUnfold.X) - tolerance);
                                                float maxXA = (Math.Max(fcph.vPosUnfold.X, fcphPossible.vPosUnfold.X) + tolerance);
                                                float minZA = (Math.Min(fcph.vPosUnfold.Z, fcphPossible.vPosUnfold.Z) - tolerance);
                                                float maxZA = (Math.Max(fcph.vPosUnfold.Z, fcphPossible.vPosUnfold.Z) + tolerance);
                                                // The center's X is taken from X and its Y from Z,
                                                // matching the unfolded plane.
                                                System.Drawing.PointF centerA = new System.Drawing.PointF(minXA + 0.5f * (maxXA - minXA), minZA + 0.5f * (maxZA - minZA));
                                                // These hold the scaled corners of box A for the
                                                // raster test; they are overwritten for each
                                                // obstacle that reaches it.
                                                float minXA2 = 0;
                                                float maxXA2 = 0;
                                                float minZA2 = 0;
                                                float maxZA2 = 0;
                                                // isValid stays true until any obstacle rejects the
                                                // link; once false, the candidate is dropped.
                                                bool isValid = true;
                                                // The obstacle scan has its own choice of sequential
                                                // or parallel, made on the same flag.
                                                if (AbstractGraphicWindow.MultiThreadingDisabled || polyCutLineUnits.Count < 1)
                                                {
                                                    for (int i3 = 0; i3 < polyCutLineUnits.Count; i3++)
                                                    {
                                                        PolyCutLineUnit pcl = (PolyCutLineUnit)polyCutLineUnits[i3];
                                                        FaceCutPointHolder fcphA = pcl.fcphA;
                                                        FaceCutPointHolder fcphB = pcl.fcphB;
                                                        // An obstacle that shares an endpoint with the
                                                        // candidate link meets it at that point by
                                                        // construction, so it is not tested.
                                                        if (fcphA != fcph && fcphA != fcphPossible && fcphB != fcph && fcphB != fcphPossible)
                                                        {
                                                            bool proceedToIntersectTest = true;
                                                            // The obstacle's bounds are taken from the values
                                                            // stored on the PolyCutLineUnit when it was created.
                                                            float minXB = pcl.minX;
                                                            float maxXB = pcl.maxX;
                                                            float minZB = pcl.minZ;
                                                            float maxZB = pcl.maxZ;
                                                            // The coarse reject needs the boxes to be apart
                                                            // along X and also along Z. If they are apart on
                                                            // only one axis, the later tests still run.
                                                            if ((maxXA < minXB) || (maxXB < minXA))
                                                            {
                                                                if ((maxZA < minZB) || (maxZB < minZA))
                                                                {
                                                                    proceedToIntersectTest = false;
                                                                }
                                                            }
                                                            if (proceedToIntersectTest)
                                                            {
                                                                // Obstacle B is rejected if its center is more than
                                                                // 1.1 × the larger box width away along X, or more
                                                                // than 1.1 × the larger depth away along Z. For
                                                                // example, widths of 2 and 3 allow a center offset
                                                                // of up to 3.3 along X.
                                                                System.Drawing.PointF centerB = new System.Drawing.PointF(minXB + 0.5f * (maxXB - minXB), minZB + 0.5f * (maxZB - minZB));
                                                                if (Math.Abs(centerA.X - centerB.X) > 1.1f * (Math.Max(maxXA - minXA, maxXB - minXB)) || Math.Abs(centerA.Y - centerB.Y) > 1.1f * (Math.Max(maxZA - minZA, maxZB - minZB)))
                                                                {
                                                                    proceedToIntersectTest = false;
                                                                }
                                                                if (proceedToIntersectTest)
                                                                {
                                                                    // The factor scales the largest side of either box
                                                                    // to 100 units, so the integer rectangles keep
                                                                    // enough resolution. For example, a largest side of
                                                                    // 2 gives a factor of 50, and a 0.5-wide box becomes
                                                                    // 25 units wide.
                                                                    float testLength = 100.0f / (Math.Max((maxXA - minXA), (Math.Max((maxZA - minZA), Math.Max((float)(maxXB - minXB), (float)(maxZB - minZB))))));
                                                                    // If the factor is infinite or NaN (all four sides
                                                                    // zero), the raster test is skipped and the link
                                                                    // goes on to the exact tests.
                                                                    if (float.IsInfinity(testLength) == false && float.IsNaN(testLength) == false)
                                                                    {
                                                                        minXA2 = minXA * testLength;
                                                                        maxXA2 = maxXA * testLength;
                                                                        minZA2 = minZA * testLength;
                                                                        maxZA2 = maxZA * testLength;
                                                                        minXB *= testLength;
                                                                        maxXB *= testLength;
                                                                        minZB *= testLength;
                                                                        maxZB *= testLength;
                                                                        // The rectangles put Z on the horizontal axis and X
                                                                        // on the vertical one. Each size is at least 1
                                                                        // before 0.5 is added and the value truncated, so
                                                                        // even a thin box covers a cell.
                                                                        // Rectangle.IntersectsWith needs an overlap of
                                                                        // positive area, so boxes that only touch at an edge
                                                                        // do not intersect.
                                                                        Rectangle rectA = new Rectangle((int)(minZA2 - 0.5f), (int)(minXA2 - 0.5f), (int)(Math.Max(1, maxZA2 - minZA2) + 0.5f), (int)(Math.Max(1, maxXA2 - minXA2) + 0.5f));
                                                                        Rectangle rectB = new Rectangle((int)(minZB - 0.5f), (int)(minXB - 0.5f), (int)(Math.Max(1, maxZB - minZB) + 0.5f), (int)(Math.Max(1, maxXB - minXB) + 0.5f));
                                                                        if (false == rectA.IntersectsWith(rectB))
                                                                        {
                                                                            proceedToIntersectTest = false;
                                                                        }
                                                                    }

                                                                }
                                                            }
                                                            if (proceedToIntersectTest)
                                                            {
                                                                float pct1;
                                                                float pct2;
                                                                // The exact test: the candidate link crosses the
                                                                // obstacle when the intersection call succeeds and
                                                                // both line parameters lie in (-tolerance, 1 +
                                                                // tolerance). The margin counts slight overshoots
                                                                // past either end as crossings.
                                                                if (My3DUtil.GetCrossLineIntersectPosition(fcph.vPosUnfold, fcphPossible.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, 0.01f * booleanSnapRange, out pct2, out pct1)
                                                                    && (pct1 > -tolerance) && (pct1 < 1 + tolerance) && (pct2 > -tolerance) && (pct2 < 1 + tolerance))
                                                                {
                                                                    isValid = false;
                                                                    break;
                                                                }
                                                                if (isValid)
                                                                {
                                                                    float pctA;
                                                                    // Even without a proper crossing, the link is
                                                                    // rejected when either end of the link lies within
                                                                    // booleanSnapRange of the obstacle, or either end of
                                                                    // the obstacle lies within it of the link. These
                                                                    // four checks cover touching and collinear contacts.
                                                                    if (My3DUtil.PointSnapsToLine(fcph.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                    {
                                                                        isValid = false;
                                                                        break;
                                                                    }
                                                                    if (My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                    {
                                                                        isValid = false;
                                                                        break;
                                                                    }
                                                                    if (My3DUtil.PointSnapsToLine(fcphA.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                    {
                                                                        isValid = false;
                                                                        break;
                                                                    }
                                                                    if (My3DUtil.PointSnapsToLine(fcphB.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                    {
                                                                        isValid = false;
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        // Stops scanning obstacles once one has rejected the
                                                        // candidate.
                                                        if (isValid == false)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Obstacles are split into chunks across threads.
                                                    // All chunks share the one captured isValid flag and
                                                    // only ever write false to it.
                                                    Parallel.ForEach(
                                                        System.Collections.Concurrent.Partitioner.Create(0, polyCutLineUnits.Count),
                                                            (range, loopState) =>
                                                            {
                                                                for (int i3 = range.Item1; i3 < range.Item2; i3++)
                                                                {
                                                                    PolyCutLineUnit pcl = (PolyCutLineUnit)polyCutLineUnits[i3];
                                                                    FaceCutPointHolder fcphA = pcl.fcphA;
                                                                    FaceCutPointHolder fcphB = pcl.fcphB;
                                                                    if (fcphA != fcph && fcphA != fcphPossible && fcphB != fcph && fcphB != fcphPossible)
                                                                    {
                                                                        bool proceedToIntersectTest = true;
                                                                        float minXB = pcl.minX;
                                                                        float maxXB = pcl.maxX;
                                                                        float minZB = pcl.minZ;
                                                                        float maxZB = pcl.maxZ;
                                                                        if ((maxXA < minXB) || (maxXB < minXA))
                                                                        {
                                                                            if ((maxZA < minZB) || (maxZB < minZA))
                                                                            {
                                                                                proceedToIntersectTest = false;
                                                                            }
                                                                        }
                                                                        if (proceedToIntersectTest)
                                                                        {
                                                                            System.Drawing.PointF centerB = new System.Drawing.PointF(minXB + 0.5f * (maxXB - minXB), minZB + 0.5f * (maxZB - minZB));
                                                                            if (Math.Abs(centerA.X - centerB.X) > 1.1f * (Math.Max(maxXA - minXA, maxXB - minXB)) || Math.Abs(centerA.Y - centerB.Y) > 1.1f * (Math.Max(maxZA - minZA, maxZB - minZB)))
                                                                            {
                                                                                proceedToIntersectTest = false;
                                                                            }
                                                                            if (proceedToIntersectTest)
                                                                            {
                                                                                float testLength = 100.0f / (Math.Max((maxXA - minXA), (Math.Max((maxZA - minZA), Math.Max((float)(maxXB - minXB), (float)(maxZB - minZB))))));
                                                                                if (float.IsInfinity(testLength) == false && float.IsNaN(testLength) == false)
                                                                                {
                                                                                    // These locals keep the scaled corners of box A per
                                                                                    // chunk, so threads do not write to the shared
                                                                                    // minXA2..maxZA2 variables.
                                                                                    float minXAs = minXA * testLength;
                                                                                    float maxXAs = maxXA * testLength;
                                                                                    float minZAs = minZA * testLength;
                                                                                    float maxZAs = maxZA * testLength;
                                                                                    minXB *= testLength;
                                                                                    maxXB *= testLength;
                                                                                    minZB *= testLength;
                                                                                    maxZB *= testLength;
                                                                                    Rectangle rectA = new Rectangle((int)(minZAs - 0.5f), (int)(minXAs - 0.5f), (int)(Math.Max(1, maxZAs - minZAs) + 0.5f), (int)(Math.Max(1, maxXAs - minXAs) + 0.5f));
                                                                                    Rectangle rectB = new Rectangle((int)(minZB - 0.5f), (int)(minXB - 0.5f), (int)(Math.Max(1, maxZB - minZB) + 0.5f), (int)(Math.Max(1, maxXB - minXB) + 0.5f));
                                                                                    if (false == rectA.IntersectsWith(rectB))
                                                                                    {
                                                                                        proceedToIntersectTest = false;
                                                                                    }
                                                                                }

                                                                            }
                                                                        }
                                                                        if (proceedToIntersectTest)
                                                                        {
                                                                            float pct1;
                                                                            float pct2;
                                                                            if (My3DUtil.GetCrossLineIntersectPosition(fcph.vPosUnfold, fcphPossible.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, 0.01f * booleanSnapRange, out pct2, out pct1)
                                                                                && (pct1 > -tolerance) && (pct1 < 1 + tolerance) && (pct2 > -tolerance) && (pct2 < 1 + tolerance))
                                                                            {
                                                                                isValid = false;
                                                                                // return ends only this chunk's work. Other chunks
                                                                                // keep running, but the shared isValid already
                                                                                // rejects the candidate.
                                                                                return;
                                                                            }
                                                                            if (isValid)
                                                                            {
                                                                                float pctA;
                                                                                if (My3DUtil.PointSnapsToLine(fcph.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                                {
                                                                                    isValid = false;
                                                                                    return;
                                                                                }
                                                                                if (My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                                {
                                                                                    isValid = false;
                                                                                    return;
                                                                                }
                                                                                if (My3DUtil.PointSnapsToLine(fcphA.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                                {
                                                                                    isValid = false;
                                                                                    return;
                                                                                }
                                                                                if (My3DUtil.PointSnapsToLine(fcphB.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                                {
                                                                                    isValid = false;
                                                                                    return;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    // A chunk also stops early once it sees that any
                                                                    // chunk has cleared the shared flag.
                                                                    if (isValid == false)
                                                                    {
                                                                        break;
                                                                    }
                                                                }
                                                            });
                                                }
                                                // HasParallelConflict is applied in both argument
                                                // orders, so a conflict seen from either end rejects
                                                // the link.
                                                if (isValid)
                                                {
                                                    if (FaceCutPointHolder.HasParallelConflict(fcph, fcphPossible, p) || FaceCutPointHolder.HasParallelConflict(fcphPossible, fcph, p))
                                                    {
                                                        isValid = false;
                                                    }
                                                }
                                                // A rejected candidate is removed from selection by
                                                // clearing its flag.
                                                if (isValid == false)
                                                {
                                                    arPossibleAdjPts[k] = false;
                                                }
                                            }
                                        }
                                    }
                                    // Picks the surviving candidate with the lowest score for this
                                    // gap.
                                    FaceCutPointHolder fcphMateFind = null;
                                    float bestValFind = float.MaxValue;
                                    for (int k = 0; k < arPossibleAdjPts.Length; k++)
                                    {
                                        if (arPossibleAdjPts[k])
                                        {
                                            FaceCutPointHolder fcphPossible = (FaceCutPointHolder)faceCutPointHolders[k];
                                            // The distance is scaled by refNorm so that scores do
                                            // not depend on the size of the outline.
                                            float posVal = refNorm * (fcphPossible.vPosUnfold - fcph.vPosUnfold).Length();
                                            // Score = angle cost × scaled distance. For example,
                                            // with refNorm 1/3, a candidate 3 away at cos 0.9
                                            // scores 0.7 × 1 = 0.7, and one 1.5 away at cos 0.5
                                            // scores 1.5 × 0.5 = 0.75, so the farther but
                                            // straighter one wins.
                                            float testVal = (float)arAngleDifs[k] * posVal;
                                            if (fcphPossible.face != null || (fcphPossible.edge != null && fcphPossible.edge.edge == null))
                                            {
                                                posVal *= 0.5f;
                                            }
                                            // The comparison is strict, so on a tie the earlier
                                            // index in the list wins.
                                            if (testVal < bestValFind)
                                            {
                                                fcphMateFind = fcphPossible;
                                                bestValFind = testVal;
                                            }
                                        }
                                    }
                                    // Keeps the lowest score over all of this holder's wide gaps.
                                    // A gap with no survivors leaves bestValFind at MaxValue,
                                    // which never replaces anything.
                                    if (bestValFind < convexPriorityTestVal)
                                    {
                                        fcphPriority = fcphMateFind;
                                        convexPriorityTestVal = bestValFind;
                                    }

                                }
                            }
                        }
                    }

                    // The holder takes the new score only if it improves on the stored one; the
                    // reset gives MaxValue, so the first real score always does. Holders with no
                    // candidate keep a null link.
                    if (fcph.convexTestVal > convexPriorityTestVal)
                    {
                        fcph.convexTestVal = convexPriorityTestVal;
                        fcph.preferedConvexLink = fcphPriority;
                    }
                }

                // Reorders the holders with the convexTestVal comparer, so the second pass visits
                // them in that order. The scratch arrays follow the new order, because they are
                // refilled on each use.
                faceCutPointHolders.Sort(new AdjFaceCutPointHolderSortByConvexTestValClass());
            }
            // generalFlag2 marks holders that have become the target of a new link in the second
            // pass. Marked holders do not start a search of their own when their turn comes.
            for (int i = 0; i < faceCutPointHolders.Count; i++)
            {
                ((FaceCutPointHolder)faceCutPointHolders[i]).generalFlag2 = false;
            }


            // Second pass: this is where links are actually added. Each unmarked holder either
            // closes its first wide gap or extends its single neighbor, adding at most one link.
            for (int i = 0; i < faceCutPointHolders.Count; i++)
            {
                FaceCutPointHolder fcph = (FaceCutPointHolder)faceCutPointHolders[i];
                if (fcph.generalFlag2 == false)
                {
                    // Seed holders with two or more neighbors close a gap; those with exactly one
                    // neighbor extend it. Any holder with no neighbors is left alone.
                    if ((fcph.face != null) || (fcph.edge != null && fcph.edge.edge == null))
                    {
                        if (fcph.adjCutPointHolders.Count > 1)
                        {
                            // Sorting again is needed because links added earlier in this pass may
                            // have changed this holder's neighbors.
                            fcph.SortAdjFaceCutPointHolders(p);
                            // With AddExtraBooleanLine off, a holder with several neighbors is
                            // only sorted and gets no new link.
                            if (AddExtraBooleanLine)
                            {
                                for (int j = 0; j < fcph.adjCutPointHolders.Count; j++)
                                {
                                    FaceCutPointHolder fcphAdj = (FaceCutPointHolder)fcph.adjCutPointHolders[j];
                                    FaceCutPointHolder fcphAdjNext = (FaceCutPointHolder)fcph.adjCutPointHolders[(j + 1) % fcph.adjCutPointHolders.Count];
                                    Vector3 vA = My3DUtil.NormalizeVector3(fcphAdj.vPosUnfold - fcph.vPosUnfold);
                                    Vector3 vB = My3DUtil.NormalizeVector3(fcphAdjNext.vPosUnfold - fcph.vPosUnfold);
                                    float angleDif = fcphAdjNext.adjSortAngle - fcphAdj.adjSortAngle;
                                    if (angleDif < 0)
                                    {
                                        angleDif = (float)(Math.PI * 2) + angleDif;
                                    }
                                    // Every path through this block ends in a break, so only the
                                    // first wide gap in sorted order is searched and at most one
                                    // link is added for the holder.
                                    if (Vector3.Dot(vA, vB) < cosFaceSortAngle)
                                    {
                                        // The search direction and candidate flags are rebuilt
                                        // exactly as in the first pass, but against the current
                                        // neighbors and obstacle list.
                                        Vector3 vDir = -My3DUtil.NormalizeVector3(vA + vB);
                                        for (int k = 0; k < arPossibleAdjPts.Length; k++)
                                        {
                                            arPossibleAdjPts[k] = false;
                                        }
                                        // The same sequential or parallel choice as in the first
                                        // pass, driven by MultiThreadingDisabled.
                                        if (AbstractGraphicWindow.MultiThreadingDisabled || faceCutPointHolders.Count < 1)
                                        {
                                            for (int k = 0; k < faceCutPointHolders.Count; k++)
                                            {
                                                FaceCutPointHolder fcphDif = (FaceCutPointHolder)faceCutPointHolders[k];
                                                if (fcphDif != fcph)
                                                {
                                                    Vector3 v = fcphDif.vPosUnfold - fcph.vPosUnfold;
                                                    float dot = Vector3.Dot(vDir, v);
                                                    if (dot > 0)
                                                    {
                                                        v = My3DUtil.NormalizeVector3(v);
                                                        dot = Vector3.Dot(vDir, v);
                                                        arAngleDifs[k] = (float)Math.Abs(1 - dot) / 0.5f + 0.5f;
                                                        arPossibleAdjPts[k] = true;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Parallel.ForEach(
                                                System.Collections.Concurrent.Partitioner.Create(0, faceCutPointHolders.Count),
                                                    (range, loopState) =>
                                                    {
                                                        for (int k = range.Item1; k < range.Item2; k++)
                                                        {
                                                            FaceCutPointHolder fcphDif = (FaceCutPointHolder)faceCutPointHolders[k];
                                                            if (fcphDif != fcph)
                                                            {
                                                                Vector3 v = fcphDif.vPosUnfold - fcph.vPosUnfold;
                                                                float dot = Vector3.Dot(vDir, v);
                                                                if (dot > 0)
                                                                {
                                                                    v = My3DUtil.NormalizeVector3(v);
                                                                    dot = Vector3.Dot(vDir, v);
                                                                    arAngleDifs[k] = (float)Math.Abs(1 - dot) / 0.5f + 0.5f;
                                                                    arPossibleAdjPts[k] = true;
                                                                }
                                                            }
                                                        }
                                                    });
                                        }
                                        // index -1 re-checks the preferred convex link first; if it is still valid it becomes the only candidate
                                        if (polyCutLineUnits.Count > 0)
                                        {
                                            // The loop starts at -1 so the preferred candidate is
                                            // examined before the regular candidates.
                                            for (int k = -1; k < arPossibleAdjPts.Length; k++)
                                            {
                                                // For k = -1 the flag array is not read, so the
                                                // preferred link is tested even if it lies behind
                                                // vDir.
                                                if (k <= -1 || arPossibleAdjPts[k])
                                                {
                                                    FaceCutPointHolder fcphPossible;
                                                    if (k == -1)
                                                    {
                                                        // The link chosen by the first pass may be null, for
                                                        // example for a holder that had no candidate in any
                                                        // gap.
                                                        fcphPossible = fcph.preferedConvexLink;
                                                    }
                                                    else
                                                    {
                                                        fcphPossible = (FaceCutPointHolder)faceCutPointHolders[k];
                                                    }
                                                    // A null preferred link skips the tests, and the
                                                    // loop goes on with the regular candidates.
                                                    if (fcphPossible != null)
                                                    {
                                                        // Box A is built as in the first pass, spanning the
                                                        // holder and the current candidate and widened by
                                                        // tolerance.
                                                        float minXA = (Math.Min(fcph.vPosUnfold.X, fcphPossible.vPosUnfold.X) - tolerance);
                                                        float maxXA = (Math.Max(fcph.vPosUnfold.X, fcphPossible.vPosUnfold.X) + tolerance);
                                                        float minZA = (Math.Min(fcph.vPosUnfold.Z, fcphPossible.vPosUnfold.Z) - tolerance);
                                                        float maxZA = (Math.Max(fcph.vPosUnfold.Z, fcphPossible.vPosUnfold.Z) + tolerance);
                                                        System.Drawing.PointF centerA = new System.Drawing.PointF(minXA + 0.5f * (maxXA - minXA), minZA + 0.5f * (maxZA - minZA));
                                                        float minXA2 = 0;
                                                        float maxXA2 = 0;
                                                        float minZA2 = 0;
                                                        float maxZA2 = 0;
                                                        bool isValid = true;
                                                        if (AbstractGraphicWindow.MultiThreadingDisabled || polyCutLineUnits.Count < 1)
                                                        {
                                                            for (int i3 = 0; i3 < polyCutLineUnits.Count; i3++)
                                                            {
                                                                PolyCutLineUnit pcl = (PolyCutLineUnit)polyCutLineUnits[i3];
                                                                FaceCutPointHolder fcphA = pcl.fcphA;
                                                                FaceCutPointHolder fcphB = pcl.fcphB;
                                                                if (fcphA != fcph && fcphA != fcphPossible && fcphB != fcph && fcphB != fcphPossible)
                                                                {
                                                                    bool proceedToIntersectTest = true;
                                                                    // The obstacle's box is recomputed from its
                                                                    // endpoints, widened by tolerance, instead of being
                                                                    // read from the PolyCutLineUnit.
                                                                    float minXB = Math.Min(fcphA.vPosUnfold.X, fcphB.vPosUnfold.X) - tolerance;
                                                                    float maxXB = Math.Max(fcphA.vPosUnfold.X, fcphB.vPosUnfold.X) + tolerance;
                                                                    float minZB = Math.Min(fcphA.vPosUnfold.Z, fcphB.vPosUnfold.Z) - tolerance;
                                                                    float maxZB = Math.Max(fcphA.vPosUnfold.Z, fcphB.vPosUnfold.Z) + tolerance;
                                                                    // The coarse reject again needs separation along
                                                                    // both X and Z before it skips an obstacle.
                                                                    if ((maxXA < minXB) || (maxXB < minXA))
                                                                    {
                                                                        if ((maxZA < minZB) || (maxZB < minZA))
                                                                        {
                                                                            proceedToIntersectTest = false;
                                                                        }
                                                                    }
                                                                    if (proceedToIntersectTest)
                                                                    {
                                                                        System.Drawing.PointF centerB = new System.Drawing.PointF(minXB + 0.5f * (maxXB - minXB), minZB + 0.5f * (maxZB - minZB));
                                                                        if (Math.Abs(centerA.X - centerB.X) > 1.1f * (Math.Max(maxXA - minXA, maxXB - minXB)) || Math.Abs(centerA.Y - centerB.Y) > 1.1f * (Math.Max(maxZA - minZA, maxZB - minZB)))
                                                                        {
                                                                            proceedToIntersectTest = false;
                                                                        }
                                                                        if (proceedToIntersectTest)
                                                                        {
                                                                            // The same scaling to 100 units as in the first
                                                                            // pass, feeding the integer rectangle test.
                                                                            float testLength = 100.0f / (Math.Max((maxXA - minXA), (Math.Max((maxZA - minZA), Math.Max((float)(maxXB - minXB), (float)(maxZB - minZB))))));
                                                                            if (float.IsInfinity(testLength) == false && float.IsNaN(testLength) == false)
                                                                            {
                                                                                minXA2 = minXA * testLength;
                                                                                maxXA2 = maxXA * testLength;
                                                                                minZA2 = minZA * testLength;
                                                                                maxZA2 = maxZA * testLength;
                                                                                minXB *= testLength;
                                                                                maxXB *= testLength;
                                                                                minZB *= testLength;
                                                                                maxZB *= testLength;
                                                                                Rectangle rectA = new Rectangle((int)(minZA2 - 0.5f), (int)(minXA2 - 0.5f), (int)(Math.Max(1, maxZA2 - minZA2) + 0.5f), (int)(Math.Max(1, maxXA2 - minXA2) + 0.5f));
                                                                                Rectangle rectB = new Rectangle((int)(minZB - 0.5f), (int)(minXB - 0.5f), (int)(Math.Max(1, maxZB - minZB) + 0.5f), (int)(Math.Max(1, maxXB - minXB) + 0.5f));
                                                                                if (false == rectA.IntersectsWith(rectB))
                                                                                {
                                                                                    proceedToIntersectTest = false;
                                                                                }
                                                                            }

                                                                        }
                                                                    }
                                                                    if (proceedToIntersectTest)
                                                                    {
                                                                        float pct1;
                                                                        float pct2;
                                                                        // Here a crossing only clears isValid. That skips
                                                                        // the snap checks and leaves the obstacle loop at
                                                                        // the break below.
                                                                        if (My3DUtil.GetCrossLineIntersectPosition(fcph.vPosUnfold, fcphPossible.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, 0.01f * booleanSnapRange, out pct2, out pct1)
                                                                            && (pct1 > -tolerance) && (pct1 < 1 + tolerance) && (pct2 > -tolerance) && (pct2 < 1 + tolerance))
                                                                        {
                                                                            isValid = false;
                                                                        }
                                                                        if (isValid)
                                                                        {
                                                                            float pctA;
                                                                            // The snap checks are chained with else-if, so the
                                                                            // first one that hits decides and the rest are
                                                                            // skipped.
                                                                            if (My3DUtil.PointSnapsToLine(fcph.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                            {
                                                                                isValid = false;
                                                                            }
                                                                            else if (My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                            {
                                                                                isValid = false;
                                                                            }
                                                                            else if (My3DUtil.PointSnapsToLine(fcphA.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                            {
                                                                                isValid = false;
                                                                            }
                                                                            else if (My3DUtil.PointSnapsToLine(fcphB.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                            {
                                                                                isValid = false;
                                                                            }
                                                                        }
                                                                    }
                                                                    if (isValid == false)
                                                                    {
                                                                        break;
                                                                    }
                                                                }
                                                                if (isValid == false)
                                                                {
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // The parallel variant shares isValid across chunks,
                                                            // like the first pass. Here a chunk stops by
                                                            // breaking out of its loop, not by returning.
                                                            Parallel.ForEach(
                                                                System.Collections.Concurrent.Partitioner.Create(0, polyCutLineUnits.Count),
                                                                    (range, loopState) =>
                                                                    {
                                                                        for (int i3 = range.Item1; i3 < range.Item2; i3++)
                                                                        {
                                                                            PolyCutLineUnit pcl = (PolyCutLineUnit)polyCutLineUnits[i3];
                                                                            FaceCutPointHolder fcphA = pcl.fcphA;
                                                                            FaceCutPointHolder fcphB = pcl.fcphB;
                                                                            if (fcphA != fcph && fcphA != fcphPossible && fcphB != fcph && fcphB != fcphPossible)
                                                                            {
                                                                                bool proceedToIntersectTest = true;
                                                                                float minXB = Math.Min(fcphA.vPosUnfold.X, fcphB.vPosUnfold.X) - tolerance;
                                                                                float maxXB = Math.Max(fcphA.vPosUnfold.X, fcphB.vPosUnfold.X) + tolerance;
                                                                                float minZB = Math.Min(fcphA.vPosUnfold.Z, fcphB.vPosUnfold.Z) - tolerance;
                                                                                float maxZB = Math.Max(fcphA.vPosUnfold.Z, fcphB.vPosUnfold.Z) + tolerance;
                                                                                if ((maxXA < minXB) || (maxXB < minXA))
                                                                                {
                                                                                    if ((maxZA < minZB) || (maxZB < minZA))
                                                                                    {
                                                                                        proceedToIntersectTest = false;
                                                                                    }
                                                                                }
                                                                                if (proceedToIntersectTest)
                                                                                {
                                                                                    System.Drawing.PointF centerB = new System.Drawing.PointF(minXB + 0.5f * (maxXB - minXB), minZB + 0.5f * (maxZB - minZB));
                                                                                    if (Math.Abs(centerA.X - centerB.X) > 1.1f * (Math.Max(maxXA - minXA, maxXB - minXB)) || Math.Abs(centerA.Y - centerB.Y) > 1.1f * (Math.Max(maxZA - minZA, maxZB - minZB)))
                                                                                    {
                                                                                        proceedToIntersectTest = false;
                                                                                    }
                                                                                    if (proceedToIntersectTest)
                                                                                    {
                                                                                        // The scaled corners go into per-chunk locals, so
                                                                                        // threads do not write to the shared minXA2..maxZA2.
                                                                                        float testLength = 100.0f / (Math.Max((maxXA - minXA), (Math.Max((maxZA - minZA), Math.Max((float)(maxXB - minXB), (float)(maxZB - minZB))))));
                                                                                        if (float.IsInfinity(testLength) == false && float.IsNaN(testLength) == false)
                                                                                        {
                                                                                            float minXAs = minXA * testLength;
                                                                                            float maxXAs = maxXA * testLength;
                                                                                            float minZAs = minZA * testLength;
                                                                                            float maxZAs = maxZA * testLength;
                                                                                            minXB *= testLength;
                                                                                            maxXB *= testLength;
                                                                                            minZB *= testLength;
                                                                                            maxZB *= testLength;
                                                                                            Rectangle rectA = new Rectangle((int)(minZAs - 0.5f), (int)(minXAs - 0.5f), (int)(Math.Max(1, maxZAs - minZAs) + 0.5f), (int)(Math.Max(1, maxXAs - minXAs) + 0.5f));
                                                                                            Rectangle rectB = new Rectangle((int)(minZB - 0.5f), (int)(minXB - 0.5f), (int)(Math.Max(1, maxZB - minZB) + 0.5f), (int)(Math.Max(1, maxXB - minXB) + 0.5f));
                                                                                            if (false == rectA.IntersectsWith(rectB))
                                                                                            {
                                                                                                proceedToIntersectTest = false;
                                                                                            }
                                                                                        }

                                                                                    }
                                                                                }
                                                                                if (proceedToIntersectTest)
                                                                                {
                                                                                    float pct1;
                                                                                    float pct2;
                                                                                    if (My3DUtil.GetCrossLineIntersectPosition(fcph.vPosUnfold, fcphPossible.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, 0.01f * booleanSnapRange, out pct2, out pct1)
                                                                                        && (pct1 > -tolerance) && (pct1 < 1 + tolerance) && (pct2 > -tolerance) && (pct2 < 1 + tolerance))
                                                                                    {
                                                                                        isValid = false;
                                                                                    }
                                                                                    if (isValid)
                                                                                    {
                                                                                        float pctA;
                                                                                        if (My3DUtil.PointSnapsToLine(fcph.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                                        {
                                                                                            isValid = false;
                                                                                        }
                                                                                        else if (My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                                        {
                                                                                            isValid = false;
                                                                                        }
                                                                                        else if (My3DUtil.PointSnapsToLine(fcphA.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                                        {
                                                                                            isValid = false;
                                                                                        }
                                                                                        else if (My3DUtil.PointSnapsToLine(fcphB.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                                        {
                                                                                            isValid = false;
                                                                                        }
                                                                                    }
                                                                                }
                                                                                // Leaves this chunk's loop as soon as the shared
                                                                                // flag has been cleared by any chunk.
                                                                                if (isValid == false)
                                                                                {
                                                                                    break;
                                                                                }
                                                                            }
                                                                            if (isValid == false)
                                                                            {
                                                                                break;
                                                                            }
                                                                        }
                                                                    });
                                                        }
                                                        // The parallel-conflict test runs only for links
                                                        // that no obstacle rejected.
                                                        if (isValid)
                                                        {
                                                            if (FaceCutPointHolder.HasParallelConflict(fcph, fcphPossible, p) || FaceCutPointHolder.HasParallelConflict(fcphPossible, fcph, p))
                                                            {
                                                                isValid = false;
                                                            }
                                                        }
                                                        // A failed preferred link (k = -1) has no slot to
                                                        // clear; a failed regular candidate loses its flag.
                                                        if (isValid == false)
                                                        {
                                                            if (k > -1)
                                                            {
                                                                arPossibleAdjPts[k] = false;
                                                            }
                                                        }
                                                        else if (k == -1)
                                                        {
                                                            // A valid preferred link replaces all other
                                                            // candidates. Only slots that hold that same holder
                                                            // are flagged, so the scoring below can pick nothing
                                                            // else.
                                                            for (int m = 0; m < arPossibleAdjPts.Length; m++)
                                                            {
                                                                arPossibleAdjPts[m] = faceCutPointHolders[m] == (object)fcphPossible;
                                                            }
                                                            // Once the preferred link is accepted, the rest of
                                                            // the candidates are not tested.
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // Scores the remaining candidates in the same way as the
                                        // first pass.
                                        FaceCutPointHolder fcphMateFind = null;
                                        float bestValFind = float.MaxValue;
                                        for (int k = 0; k < arPossibleAdjPts.Length; k++)
                                        {
                                            if (arPossibleAdjPts[k])
                                            {
                                                FaceCutPointHolder fcphPossible = (FaceCutPointHolder)faceCutPointHolders[k];
                                                float posVal = refNorm * (fcphPossible.vPosUnfold - fcph.vPosUnfold).Length();
                                                float testVal = (float)arAngleDifs[k] * posVal;
                                                if (fcphPossible.face != null || (fcphPossible.edge != null && fcphPossible.edge.edge == null))
                                                {
                                                    posVal *= 0.5f;
                                                }
                                                if (testVal < bestValFind)
                                                {
                                                    fcphMateFind = fcphPossible;
                                                    bestValFind = testVal;
                                                }
                                            }
                                        }
                                        // If no candidate survives, the gap search for this holder
                                        // ends and no link is added.
                                        if (fcphMateFind == null)
                                        {
                                            break;
                                        }
                                        // The target is marked even if the link turns out to exist
                                        // already, so it will not start a search of its own later
                                        // in this pass.
                                        fcphMateFind.generalFlag2 = true;
                                        // A target that is already a neighbor would duplicate a
                                        // link, so the holder stops here.
                                        if (fcph.adjCutPointHolders.Contains(fcphMateFind))
                                        {
                                            break;
                                        }
                                        // The link is recorded on both holders so that adjacency
                                        // stays symmetric.
                                        fcph.adjCutPointHolders.Add(fcphMateFind);
                                        fcphMateFind.adjCutPointHolders.Add(fcph);
                                        // Both neighbor lists are sorted again, because later gap
                                        // searches rely on their order.
                                        fcph.SortAdjFaceCutPointHolders(p);
                                        fcphMateFind.SortAdjFaceCutPointHolders(p);
                                        // The new link is added as an obstacle at once, so holders
                                        // processed later cannot cross it.
                                        polyCutLineUnits.Add(new PolyCutLineUnit(fcph, fcphMateFind, fcph.vPosUnfold, fcphMateFind.vPosUnfold, tolerance, true));
                                        // One link per holder per pass; the remaining gaps are not
                                        // searched.
                                        break;
                                    }
                                }
                            }
                        }
                        else if (fcph.adjCutPointHolders.Count == 1)
                        {
                            // The as-cast gives null for a non-FaceCutPointHolder entry, and the
                            // subtraction just below then throws.
                            FaceCutPointHolder fcphAdj = (fcph.adjCutPointHolders[0] as FaceCutPointHolder);
                            // This direction runs from the neighbor through the holder. For
                            // example, a neighbor at (0,0,0) and a holder at (1,0,0) give vDir =
                            // (1,0,0).
                            Vector3 vDir = My3DUtil.NormalizeVector3(fcph.vPosUnfold - fcphAdj.vPosUnfold);
                            // The scratch flags are cleared, since they still hold results from
                            // the last search.
                            for (int j = 0; j < arPossibleAdjPts.Length; j++)
                            {
                                arPossibleAdjPts[j] = false;
                            }
                            // The same sequential or parallel choice, this time over all holders.
                            if (AbstractGraphicWindow.MultiThreadingDisabled || faceCutPointHolders.Count < 1)
                            {
                                for (int j = 0; j < faceCutPointHolders.Count; j++)
                                {
                                    FaceCutPointHolder fcphAlt = (FaceCutPointHolder)faceCutPointHolders[j];
                                    // Both the holder and its only neighbor are left out, so the
                                    // link can neither point back along the existing one nor loop
                                    // to itself.
                                    if (fcphAlt != fcph && fcphAlt != fcphAdj)
                                    {
                                        // The offset is normalized before the dot product, so the
                                        // same value serves for the front test and for the angle
                                        // cost.
                                        Vector3 v = My3DUtil.NormalizeVector3(fcphAlt.vPosUnfold - fcph.vPosUnfold);
                                        float dot = Vector3.Dot(vDir, v);
                                        if (dot > 0)
                                        {
                                            // The same angle cost as for gaps. For example, a
                                            // candidate at (2,0,1) from the holder at (1,0,0) has
                                            // cos ≈ 0.707 and a cost of 0.2929 / 0.5 + 0.5 ≈
                                            // 1.086.
                                            arAngleDifs[j] = (float)Math.Abs(1 - dot) / 0.5f + 0.5f;
                                            arPossibleAdjPts[j] = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Each chunk writes only its own indices j, as in the other
                                // candidate searches.
                                Parallel.ForEach(
                                    System.Collections.Concurrent.Partitioner.Create(0, faceCutPointHolders.Count),
                                        (range, loopState) =>
                                        {
                                            for (int j = range.Item1; j < range.Item2; j++)
                                            {
                                                FaceCutPointHolder fcphAlt = (FaceCutPointHolder)faceCutPointHolders[j];
                                                if (fcphAlt != fcph && fcphAlt != fcphAdj)
                                                {
                                                    Vector3 v = My3DUtil.NormalizeVector3(fcphAlt.vPosUnfold - fcph.vPosUnfold);
                                                    float dot = Vector3.Dot(vDir, v);
                                                    if (dot > 0)
                                                    {
                                                        arAngleDifs[j] = (float)Math.Abs(1 - dot) / 0.5f + 0.5f;
                                                        arPossibleAdjPts[j] = true;
                                                    }
                                                }
                                            }
                                        });
                            }
                            // With no obstacle segments, every flagged candidate stays; this
                            // branch also has no parallel-conflict test.
                            if (polyCutLineUnits.Count > 0)
                            {
                                for (int j = 0; j < arPossibleAdjPts.Length; j++)
                                {
                                    if (arPossibleAdjPts[j])
                                    {
                                        // The candidate the obstacles are tested against for this
                                        // slot.
                                        FaceCutPointHolder fcphAlt = (FaceCutPointHolder)faceCutPointHolders[j];

                                        // Box A spans the holder and the candidate, widened by
                                        // tolerance.
                                        float minXA = (Math.Min(fcph.vPosUnfold.X, fcphAlt.vPosUnfold.X) - tolerance);
                                        float maxXA = (Math.Max(fcph.vPosUnfold.X, fcphAlt.vPosUnfold.X) + tolerance);
                                        float minZA = (Math.Min(fcph.vPosUnfold.Z, fcphAlt.vPosUnfold.Z) - tolerance);
                                        float maxZA = (Math.Max(fcph.vPosUnfold.Z, fcphAlt.vPosUnfold.Z) + tolerance);
                                        System.Drawing.PointF centerA = new System.Drawing.PointF(minXA + 0.5f * (maxXA - minXA), minZA + 0.5f * (maxZA - minZA));
                                        float minXA2 = 0;
                                        float maxXA2 = 0;
                                        float minZA2 = 0;
                                        float maxZA2 = 0;
                                        bool isValid = true;
                                        // The sequential or parallel obstacle scan is chosen on
                                        // the same flag.
                                        if (AbstractGraphicWindow.MultiThreadingDisabled || polyCutLineUnits.Count < 1)
                                        {
                                            for (int i3 = 0; i3 < polyCutLineUnits.Count; i3++)
                                            {
                                                PolyCutLineUnit pcl = (PolyCutLineUnit)polyCutLineUnits[i3];
                                                FaceCutPointHolder fcphA = pcl.fcphA;
                                                FaceCutPointHolder fcphB = pcl.fcphB;
                                                // Obstacles that share an endpoint with the
                                                // candidate link are skipped, as in the gap search.
                                                if (fcphA != fcph && fcphA != fcphAlt && fcphB != fcph && fcphB != fcphAlt)
                                                {
                                                    // n1 is the direction of the candidate link and n2
                                                    // the direction of the obstacle; their dot product
                                                    // drives the parallel skip below.
                                                    Vector3 n1 = My3DUtil.NormalizeVector3(fcph.vPosUnfold - fcphAlt.vPosUnfold);
                                                    Vector3 n2 = My3DUtil.NormalizeVector3(fcphA.vPosUnfold - fcphB.vPosUnfold);
                                                    // Obstacles within 0.1° of parallel to the candidate
                                                    // (|cos| above about 0.9999985) are skipped.
                                                    // Obstacles where either direction comes out as the
                                                    // zero vector are skipped too. Such obstacles never
                                                    // block the link.
                                                    if (n1 != Vector3.Zero && n2 != Vector3.Zero && !(Math.Abs(Vector3.Dot(n1, n2)) > (float)Math.Cos(Geometry.DegreeToRadian(0.1f))))
                                                    {
                                                        bool proceedToIntersectTest = true;
                                                        // The obstacle's box is recomputed from its
                                                        // endpoints, widened by tolerance.
                                                        float minXB = Math.Min(fcphA.vPosUnfold.X, fcphB.vPosUnfold.X) - tolerance;
                                                        float maxXB = Math.Max(fcphA.vPosUnfold.X, fcphB.vPosUnfold.X) + tolerance;
                                                        float minZB = Math.Min(fcphA.vPosUnfold.Z, fcphB.vPosUnfold.Z) - tolerance;
                                                        float maxZB = Math.Max(fcphA.vPosUnfold.Z, fcphB.vPosUnfold.Z) + tolerance;
                                                        if ((maxXA < minXB) || (maxXB < minXA))
                                                        {
                                                            if ((maxZA < minZB) || (maxZB < minZA))
                                                            {
                                                                proceedToIntersectTest = false;
                                                            }
                                                        }
                                                        if (proceedToIntersectTest)
                                                        {
                                                            System.Drawing.PointF centerB = new System.Drawing.PointF(minXB + 0.5f * (maxXB - minXB), minZB + 0.5f * (maxZB - minZB));
                                                            if (Math.Abs(centerA.X - centerB.X) > 1.1f * (Math.Max(maxXA - minXA, maxXB - minXB)) || Math.Abs(centerA.Y - centerB.Y) > 1.1f * (Math.Max(maxZA - minZA, maxZB - minZB)))
                                                            {
                                                                proceedToIntersectTest = false;
                                                            }
                                                            if (proceedToIntersectTest)
                                                            {
                                                                // The same scaling of the largest side to 100 units,
                                                                // feeding the integer rectangle test.
                                                                float testLength = 100.0f / (Math.Max((maxXA - minXA), (Math.Max((maxZA - minZA), Math.Max((float)(maxXB - minXB), (float)(maxZB - minZB))))));
                                                                if (float.IsInfinity(testLength) == false && float.IsNaN(testLength) == false)
                                                                {
                                                                    minXA2 = minXA * testLength;
                                                                    maxXA2 = maxXA * testLength;
                                                                    minZA2 = minZA * testLength;
                                                                    maxZA2 = maxZA * testLength;
                                                                    minXB *= testLength;
                                                                    maxXB *= testLength;
                                                                    minZB *= testLength;
                                                                    maxZB *= testLength;
                                                                    Rectangle rectA = new Rectangle((int)(minZA2 - 0.5f), (int)(minXA2 - 0.5f), (int)(Math.Max(1, maxZA2 - minZA2) + 0.5f), (int)(Math.Max(1, maxXA2 - minXA2) + 0.5f));
                                                                    Rectangle rectB = new Rectangle((int)(minZB - 0.5f), (int)(minXB - 0.5f), (int)(Math.Max(1, maxZB - minZB) + 0.5f), (int)(Math.Max(1, maxXB - minXB) + 0.5f));
                                                                    if (false == rectA.IntersectsWith(rectB))
                                                                    {
                                                                        proceedToIntersectTest = false;
                                                                    }
                                                                }

                                                            }
                                                        }
                                                        if (proceedToIntersectTest)
                                                        {
                                                            float pct1;
                                                            float pct2;
                                                            // A crossing within the widened parameter range
                                                            // rejects the candidate.
                                                            if (My3DUtil.GetCrossLineIntersectPosition(fcph.vPosUnfold, fcphAlt.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, 0.01f * booleanSnapRange, out pct2, out pct1)
                                                                && (pct1 > -tolerance) && (pct1 < 1 + tolerance) && (pct2 > -tolerance) && (pct2 < 1 + tolerance))
                                                            {
                                                                isValid = false;
                                                                // Leaves the obstacle loop as soon as the candidate
                                                                // crosses a segment.
                                                                break;
                                                            }
                                                            if (isValid)
                                                            {
                                                                float pctA;
                                                                // A hit in any of the snap checks clears isValid;
                                                                // the loop then exits at the check below instead of
                                                                // at once.
                                                                if (My3DUtil.PointSnapsToLine(fcph.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                {
                                                                    isValid = false;
                                                                }
                                                                else if (My3DUtil.PointSnapsToLine(fcphAlt.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                {
                                                                    isValid = false;
                                                                }
                                                                else if (My3DUtil.PointSnapsToLine(fcphA.vPosUnfold, fcph.vPosUnfold, fcphAlt.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                {
                                                                    isValid = false;
                                                                }
                                                                else if (My3DUtil.PointSnapsToLine(fcphB.vPosUnfold, fcph.vPosUnfold, fcphAlt.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                {
                                                                    isValid = false;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                // Stops scanning obstacles once the candidate has
                                                // been rejected.
                                                if (isValid == false)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Obstacles are scanned in parallel chunks with a
                                            // shared isValid, as in the gap search.
                                            Parallel.ForEach(
                                                System.Collections.Concurrent.Partitioner.Create(0, polyCutLineUnits.Count),
                                                    (range, loopState) =>
                                                    {
                                                        for (int i3 = range.Item1; i3 < range.Item2; i3++)
                                                        {
                                                            PolyCutLineUnit pcl = (PolyCutLineUnit)polyCutLineUnits[i3];
                                                            FaceCutPointHolder fcphA = pcl.fcphA;
                                                            FaceCutPointHolder fcphB = pcl.fcphB;
                                                            if (fcphA != fcph && fcphA != fcphAlt && fcphB != fcph && fcphB != fcphAlt)
                                                            {
                                                                Vector3 n1 = My3DUtil.NormalizeVector3(fcph.vPosUnfold - fcphAlt.vPosUnfold);
                                                                Vector3 n2 = My3DUtil.NormalizeVector3(fcphA.vPosUnfold - fcphB.vPosUnfold);
                                                                if (n1 != Vector3.Zero && n2 != Vector3.Zero && !(Math.Abs(Vector3.Dot(n1, n2)) > (float)Math.Cos(Geometry.DegreeToRadian(0.1f))))
                                                                {
                                                                    bool proceedToIntersectTest = true;
                                                                    float minXB = Math.Min(fcphA.vPosUnfold.X, fcphB.vPosUnfold.X) - tolerance;
                                                                    float maxXB = Math.Max(fcphA.vPosUnfold.X, fcphB.vPosUnfold.X) + tolerance;
                                                                    float minZB = Math.Min(fcphA.vPosUnfold.Z, fcphB.vPosUnfold.Z) - tolerance;
                                                                    float maxZB = Math.Max(fcphA.vPosUnfold.Z, fcphB.vPosUnfold.Z) + tolerance;
                                                                    if ((maxXA < minXB) || (maxXB < minXA))
                                                                    {
                                                                        if ((maxZA < minZB) || (maxZB < minZA))
                                                                        {
                                                                            proceedToIntersectTest = false;
                                                                        }
                                                                    }
                                                                    if (proceedToIntersectTest)
                                                                    {
                                                                        System.Drawing.PointF centerB = new System.Drawing.PointF(minXB + 0.5f * (maxXB - minXB), minZB + 0.5f * (maxZB - minZB));
                                                                        if (Math.Abs(centerA.X - centerB.X) > 1.1f * (Math.Max(maxXA - minXA, maxXB - minXB)) || Math.Abs(centerA.Y - centerB.Y) > 1.1f * (Math.Max(maxZA - minZA, maxZB - minZB)))
                                                                        {
                                                                            proceedToIntersectTest = false;
                                                                        }
                                                                        if (proceedToIntersectTest)
                                                                        {
                                                                            float testLength = 100.0f / (Math.Max((maxXA - minXA), (Math.Max((maxZA - minZA), Math.Max((float)(maxXB - minXB), (float)(maxZB - minZB))))));
                                                                            if (float.IsInfinity(testLength) == false && float.IsNaN(testLength) == false)
                                                                            {
                                                                                float minXAs = minXA * testLength;
                                                                                float maxXAs = maxXA * testLength;
                                                                                float minZAs = minZA * testLength;
                                                                                float maxZAs = maxZA * testLength;
                                                                                minXB *= testLength;
                                                                                maxXB *= testLength;
                                                                                minZB *= testLength;
                                                                                maxZB *= testLength;
                                                                                Rectangle rectA = new Rectangle((int)(minZAs - 0.5f), (int)(minXAs - 0.5f), (int)(Math.Max(1, maxZAs - minZAs) + 0.5f), (int)(Math.Max(1, maxXAs - minXAs) + 0.5f));
                                                                                Rectangle rectB = new Rectangle((int)(minZB - 0.5f), (int)(minXB - 0.5f), (int)(Math.Max(1, maxZB - minZB) + 0.5f), (int)(Math.Max(1, maxXB - minXB) + 0.5f));
                                                                                if (false == rectA.IntersectsWith(rectB))
                                                                                {
                                                                                    proceedToIntersectTest = false;
                                                                                }
                                                                            }

                                                                        }
                                                                    }
                                                                    if (proceedToIntersectTest)
                                                                    {
                                                                        float pct1;
                                                                        float pct2;
                                                                        if (My3DUtil.GetCrossLineIntersectPosition(fcph.vPosUnfold, fcphAlt.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, 0.01f * booleanSnapRange, out pct2, out pct1)
                                                                            && (pct1 > -tolerance) && (pct1 < 1 + tolerance) && (pct2 > -tolerance) && (pct2 < 1 + tolerance))
                                                                        {
                                                                            isValid = false;
                                                                            // return ends only this chunk; the other chunks
                                                                            // notice the cleared flag and break out of their
                                                                            // loops.
                                                                            return;
                                                                        }
                                                                        if (isValid)
                                                                        {
                                                                            float pctA;
                                                                            if (My3DUtil.PointSnapsToLine(fcph.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                            {
                                                                                isValid = false;
                                                                            }
                                                                            else if (My3DUtil.PointSnapsToLine(fcphAlt.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                            {
                                                                                isValid = false;
                                                                            }
                                                                            else if (My3DUtil.PointSnapsToLine(fcphA.vPosUnfold, fcph.vPosUnfold, fcphAlt.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                            {
                                                                                isValid = false;
                                                                            }
                                                                            else if (My3DUtil.PointSnapsToLine(fcphB.vPosUnfold, fcph.vPosUnfold, fcphAlt.vPosUnfold, booleanSnapRange, true, out pctA))
                                                                            {
                                                                                isValid = false;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            // Each chunk stops early once any chunk has rejected
                                                            // the candidate.
                                                            if (isValid == false)
                                                            {
                                                                break;
                                                            }
                                                        }
                                                    });
                                        }
                                        // A rejected candidate loses its flag, so the scoring
                                        // below skips it.
                                        if (isValid == false)
                                        {
                                            arPossibleAdjPts[j] = false;
                                        }
                                    }
                                }
                            }
                            // Picks the cheapest surviving candidate in the forward direction.
                            FaceCutPointHolder fcphMateTempFind = null;
                            float bestValTempFind = float.MaxValue;
                            for (int j = 0; j < arPossibleAdjPts.Length; j++)
                            {
                                if (arPossibleAdjPts[j])
                                {
                                    FaceCutPointHolder fcphAlt = (FaceCutPointHolder)faceCutPointHolders[j];
                                    // The score is the same product as in the gap search: angle
                                    // cost times refNorm-scaled distance, with ties going to the
                                    // earlier index.
                                    float posVal = refNorm * (fcphAlt.vPosUnfold - fcph.vPosUnfold).Length();
                                    float testVal = (float)arAngleDifs[j] * posVal;
                                    if (fcphAlt.face != null || (fcphAlt.edge != null && fcphAlt.edge.edge == null))
                                    {
                                        posVal *= 0.5f;
                                    }
                                    if (testVal < bestValTempFind)
                                    {
                                        fcphMateTempFind = fcphAlt;
                                        bestValTempFind = testVal;
                                    }
                                }
                            }
                            // With no surviving candidate the holder is left unchanged.
                            if (fcphMateTempFind != null)
                            {
                                // The target is marked even when it is already adjacent, so it
                                // does not start its own search later in this pass.
                                fcphMateTempFind.generalFlag2 = true;
                                // An existing link is never duplicated.
                                if (false == fcph.adjCutPointHolders.Contains(fcphMateTempFind))
                                {
                                    // Adds the link to both holders and sorts both neighbor lists
                                    // again, keeping adjacency symmetric and in order for later
                                    // holders.
                                    fcph.adjCutPointHolders.Add(fcphMateTempFind);
                                    fcphMateTempFind.adjCutPointHolders.Add(fcph);
                                    fcph.SortAdjFaceCutPointHolders(p);
                                    fcphMateTempFind.SortAdjFaceCutPointHolders(p);
                                    // The new link goes into the obstacle list at once, so holders
                                    // processed later cannot cross it.
                                    polyCutLineUnits.Add(new PolyCutLineUnit(fcph, fcphMateTempFind, fcph.vPosUnfold, fcphMateTempFind.vPosUnfold, tolerance, true));
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
