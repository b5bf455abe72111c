/*
 * Joins the separate groups of cut points on one polygon's unfolded layout into a connected net of
 * cut lines, using only the X and Z of each vPosUnfold. After an optional hand-off to
 * CreateConvexCutInfo_Full, it extends each dangling point toward the best-aligned candidate whose
 * segment crosses no existing PolyCutLineUnit. It then merges the remaining groups through
 * ConnectPickedPts, preferring nearest pairs, adds backup links, links the first grouping's
 * groups, and connects side groups last. Holder flags (linked, groupIndex, generalFlag,
 * generalFlag2) and the growing polyCutLineUnits list carry state between phases, and cancellation
 * surfaces as a thrown Exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Win32;
using SlimDX;
using LanlaNor;
using LanlaNor.AnimationDesign;
using FaceCutPointHolder = LanlaNor.AnimationDesign.ModelDesigner.FaceCutPointHolder;


namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        //For avoiding unfortunate combinations and making useful combinations of concave and convex cuts for the net
        // even on a
        // multithreaded basis. Note: the initialGroupings are needed for determining which cuts we never want to connect.
        private static bool CreateConvexCutInfo(ArrayList faceCutPointHolders,
            Polygon p,
            ArrayList polyCutLineUnits,
            bool booleanFullConnectionLines,
            ArrayList initialConnectionGroups, 
            ArrayList repeatedFcphs,
            bool tryFullConnection,
            out ArrayList connectedPtsA, out ArrayList connectedPtsB)
        {
            // The out lists are created before any early return, so callers always get non-null
            // lists. On the full-lines path they stay empty; on the other paths they collect every
            // pair that ConnectPickedPts accepted, including pairs made before a later failure.
            connectedPtsA = new ArrayList();
            connectedPtsB = new ArrayList();

            // In full-connection-line mode no grouping work is done here: all lines come from
            // CreateConvexCutInfo_Full. The method then returns false, the same value as the
            // failure path at the end.
            if (booleanFullConnectionLines)
            {
                CreateConvexCutInfo_Full(faceCutPointHolders, p, polyCutLineUnits);

                return(false);
            }

            // The extents start inverted, at MaxValue and MinValue, so the first qualifying
            // position sets both the minimum and the maximum of each axis.
            float minX = float.MaxValue;
            float maxX = float.MinValue;
            float minZ = float.MaxValue;
            float maxZ = float.MinValue;
            foreach (FaceCutPointHolder fcph in faceCutPointHolders)
            {
                // Only holders with no face and with no free edge (edge null, or edge.edge not
                // null) widen the extents. This is the opposite of the test used below to pick
                // dangling points, so the tolerance scales with the other kind of points.
                if (!(fcph.face != null || (fcph.edge != null && fcph.edge.edge == null)))
                {
                    minX = Math.Min(minX, fcph.vPosUnfold.X);
                    maxX = Math.Max(maxX, fcph.vPosUnfold.X);
                    minZ = Math.Min(minZ, fcph.vPosUnfold.Z);
                    maxZ = Math.Max(maxZ, fcph.vPosUnfold.Z);
                }
                // Resetting linked and groupIndex on each holder and on its neighbours clears
                // marks left by an earlier call. The final pass depends on this: it treats
                // groupIndex -1 as not in any initial grouping and reads linked to find points
                // already joined to another group.
                fcph.linked = false;
                fcph.groupIndex = -1;
                foreach (FaceCutPointHolder fcphAdj in fcph.adjCutPointHolders)
                {
                    fcphAdj.linked = false;
                    fcphAdj.groupIndex = -1;
                }
            }

            // The tolerance is 0.1% of the larger side of the extents. Example: an X span of 200
            // and a Z span of 50 give 0.001 × 200 = 0.2. It is used both to pad bounding boxes and
            // to build each PolyCutLineUnit.
            float tolerance = 0.001f * Math.Max(maxX - minX, maxZ - minZ);
            // Snapping to a line in the collinear tests uses the same distance as the box padding.
            float booleanSnapRange = tolerance;

            // Each holder's neighbour list is re-sorted against p, and its convex-link fields are
            // reset, before any neighbours are added below. Later additions re-sort the two
            // affected lists again.
            foreach (FaceCutPointHolder fcph in faceCutPointHolders)
            {
                fcph.SortAdjFaceCutPointHolders(p);
                fcph.preferedConvexLink = null;

                fcph.convexTestVal = float.MaxValue;
            }
            // With AddExtraBooleanLine set and at least two holders, every existing adjacency
            // inside the list is recorded as a PolyCutLineUnit. The crossing tests below then also
            // see lines that were already there, not only ones made in this call.
            if (AddExtraBooleanLine && faceCutPointHolders.Count > 1)
            {
                foreach (FaceCutPointHolder fcph in faceCutPointHolders)
                {
                    fcph.generalFlag = false;
                }
                foreach (FaceCutPointHolder fcph in faceCutPointHolders)
                {
                    // A holder is marked before its neighbours are scanned, and a line is added
                    // only toward unmarked neighbours. Each adjacent pair is therefore recorded
                    // once, when its first member in list order is visited. For holders a, b with
                    // a before b, a–b is added while visiting a, and b skips a.
                    fcph.generalFlag = true;
                    foreach (FaceCutPointHolder fcphAdj in FaceCutPointHolder.GetAdjFaceCutPointHolders(fcph, p))
                    {
                        if (fcphAdj.generalFlag == false)
                        {
                            // Neighbours that are not in faceCutPointHolders get no line, so every
                            // unit made here has both ends inside the working set.
                            if (faceCutPointHolders.Contains(fcphAdj))
                            {
                                polyCutLineUnits.Add(new PolyCutLineUnit(fcph, fcphAdj, fcph.vPosUnfold, fcphAdj.vPosUnfold,
                                tolerance, false));
                            }
                        }
                    }
                }
            }

            
            // generalFlag2 marks holders already chosen as the target of an extension in this
            // pass, so such a holder is not extended itself when its turn comes.
            for (int fcphCount = 0; fcphCount < faceCutPointHolders.Count; fcphCount++)
            {
                ((FaceCutPointHolder)faceCutPointHolders[fcphCount]).generalFlag2 = false;
            }
            for (int fcphCount = 0; fcphCount < faceCutPointHolders.Count; fcphCount++)
            {
                // Cancellation is reported by throwing a plain Exception with no message. Anything
                // added to polyCutLineUnits or to the neighbour lists before this point stays in
                // place.
                if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                {
                    throw new Exception();
                }
                FaceCutPointHolder fcph = (FaceCutPointHolder) faceCutPointHolders[fcphCount];
                // A holder picked earlier as bestAdjPt is skipped. Only holders later in list
                // order can be skipped this way, because generalFlag2 is set just before extending
                // from an earlier holder.
                if (!fcph.generalFlag2)
                {

                    ArrayList fcphAdjs = FaceCutPointHolder.GetAdjFaceCutPointHolders(fcph, p);
                    // Only face points and free-edge points that have exactly one neighbour are
                    // extended. Such a point is the open end of a cut chain, and it gets one new
                    // line to close it.
                    if (fcph.face != null || (fcph.edge != null && fcph.edge.edge == null))
                    {
                        if (fcphAdjs.Count == 1)
                        {
                            FaceCutPointHolder fcphAdj = (FaceCutPointHolder)fcphAdjs[0];
                            // movingDir points from the single neighbour toward the open end.
                            // Example: neighbour at (0,0,0) and end at (2,0,0) give (1,0,0), the
                            // direction the chain would continue in.
                            Vector3 movingDir = fcph.vPosUnfold - fcphAdj.vPosUnfold;
                            movingDir.Normalize();
                            // One flag per holder, indexed like faceCutPointHolders, marks which
                            // holders are still allowed as the far end of the new line. The loop
                            // below only restates the default false.
                            bool[] arPossibleAdjPts = new bool[faceCutPointHolders.Count];
                            for (int pfcphCount = 0; pfcphCount < arPossibleAdjPts.Length; pfcphCount++)
                            {
                                arPossibleAdjPts[pfcphCount] = false;
                            }
                            // Every holder except the open end and its neighbour becomes a
                            // candidate. This sequential branch runs when
                            // AbstractGraphicWindow.MultiThreadingDisabled is set.
                            if(AbstractGraphicWindow.MultiThreadingDisabled || faceCutPointHolders.Count < 1)
                            {
                                for (int pfcphCount = 0; pfcphCount < faceCutPointHolders.Count; pfcphCount++)
                                {
                                    FaceCutPointHolder fcphPossible =
                                        (FaceCutPointHolder)faceCutPointHolders[pfcphCount];
                                    if (fcphPossible != fcph && fcphPossible != fcphAdj)
                                    {
                                        arPossibleAdjPts[pfcphCount] = true;
                                    }
                                }
                            }
                            else
                            {
                                // Partitioner.Create splits the index range into chunks. Each
                                // chunk writes only its own slots of arPossibleAdjPts, so the
                                // result matches the sequential branch. Parallel.ForEach returns
                                // only after every chunk has finished.
                                _ = Parallel.ForEach(Partitioner.Create(0, faceCutPointHolders.Count),
                                    (range, loopState) =>
                                    {
                                        for (int pfcphCount = range.Item1; pfcphCount < range.Item2; pfcphCount++)
                                        {
                                            FaceCutPointHolder fcphPossible =
                                                (FaceCutPointHolder)faceCutPointHolders[pfcphCount];
                                            if (!ReferenceEquals(fcphPossible, fcph) &&
                                                !ReferenceEquals(fcphPossible, fcphAdj))
                                            {
                                                arPossibleAdjPts[pfcphCount] = true;
                                            }
                                        }
                                        return;
                                    });
                            }
                            
                            // Candidates are pruned only when there are existing lines to clash
                            // with. Without any PolyCutLineUnit, every candidate stays eligible.
                            if (polyCutLineUnits.Count > 0)
                            {
                                for (int pfcphCount = 0; pfcphCount < arPossibleAdjPts.Length; pfcphCount++)
                                {
                                    if (arPossibleAdjPts[pfcphCount])
                                    {
                                        FaceCutPointHolder fcphPossible = (FaceCutPointHolder) faceCutPointHolders[pfcphCount];
                                        // checkDir is the proposed segment turned a quarter turn
                                        // about the Y axis, so it lies in the XZ plane,
                                        // perpendicular to the segment. Dot products with it tell
                                        // which side of the segment a point lies on.
                                        Vector3 checkDir = Vector3.Cross(new Vector3(0.0f, 1.0f, 0.0f), fcphPossible.vPosUnfold - fcph.vPosUnfold);

                                        //Get a box of this connect head, tail and the possible connect point : 
                                        float minX2 = Math.Min(fcph.vPosUnfold.X, fcphPossible.vPosUnfold.X);
                                        float maxX2 = Math.Max(fcph.vPosUnfold.X, fcphPossible.vPosUnfold.X);
                                        float minZ2 = Math.Min(fcph.vPosUnfold.Z, fcphPossible.vPosUnfold.Z);
                                        float maxZ2 = Math.Max(fcph.vPosUnfold.Z, fcphPossible.vPosUnfold.Z);

                                        // isPt2 marks a proposed segment whose two ends nearly
                                        // coincide, under a tenth of the tolerance on both axes.
                                        // With tolerance 0.2, ends 0.01 apart in X and Z count as
                                        // a point.
                                        bool isPt2 = maxX2 - minX2 < 0.1f * tolerance && maxZ2 - minZ2 < 0.1f * tolerance;


                                        // The centre is taken before padding. Its Y component
                                        // holds the Z coordinate, matching how plc.center is
                                        // compared below.
                                        Vector2 center2 = new Vector2(minX2 + 0.5f * (maxX2 - minX2), minZ2 + 0.5f * (maxZ2 - minZ2));
                                        // The box is padded by the tolerance on every side, so
                                        // endpoints lying just on the boundary still fall inside
                                        // the strict containment tests.
                                        minX2 = minX2 - tolerance;
                                        maxX2 = maxX2 + tolerance;
                                        minZ2 = minZ2 - tolerance;
                                        maxZ2 = maxZ2 + tolerance;
                                        // isValid turns false as soon as any existing line clashes
                                        // with the proposed segment. The candidate is then
                                        // dropped.
                                        bool isValid = true;
                                        if (AbstractGraphicWindow.MultiThreadingDisabled || polyCutLineUnits.Count < 1)
                                        {
                                            for (int plcCount = 0; plcCount < polyCutLineUnits.Count; plcCount++)
                                            {
                                                PolyCutLineUnit plc = (PolyCutLineUnit) polyCutLineUnits[plcCount];

                                                FaceCutPointHolder fcphA = plc.fcphA;
                                                FaceCutPointHolder fcphB = plc.fcphB;
                                                // Lines sharing an endpoint with the proposed
                                                // segment are ignored, because touching at a shared
                                                // point is not a clash.
                                                if (fcphA != fcph && fcphA != fcphPossible && fcphB != fcph &&
                                                    fcphB != fcphPossible)
                                                {
                                                    Vector3 dir1 = My3DUtil.NormalizeVector3(fcph.vPosUnfold - fcphPossible.vPosUnfold);
                                                    Vector3 dir2 = My3DUtil.NormalizeVector3(fcphA.vPosUnfold - fcphB.vPosUnfold);
                                                    // Lines within 0.1 degrees of parallel to the
                                                    // proposed segment are skipped entirely, as are
                                                    // cases where either direction came back zero. Only
                                                    // lines at a real angle reach the intersection
                                                    // tests.
                                                    if ((dir1 != Vector3.Zero) && (dir2 != Vector3.Zero) && (Math.Abs(Vector3.Dot(dir1, dir2)) <= (float)Math.Cos(Geometry.DegreeToRadian(0.1f))))
                                                    {
                                                        bool bIntersect = true;
                                                        float minX1 = plc.minX;
                                                        float maxX1 = plc.maxX;
                                                        float minZ1 = plc.minZ;
                                                        float maxZ1 = plc.maxZ;
                                                        //0. Test whether  the 2 lines AABB cross each other:
                                                        if (maxX2 < minX1 || maxX1 < minX2)
                                                        {
                                                            if (maxZ2 < minZ1 || maxZ1 < minZ2)
                                                            {
                                                                bIntersect = false;
                                                            }
                                                        }
                                                        if (bIntersect)
                                                        {
                                                            //1. Test the distance of the center of the 2 bounding boxes, to reject meaningless segments:
                                                            if (Math.Abs(center2.X - plc.center.X) > 0.6f * ((maxX2 - minX2) + (maxX1 - minX1)) ||
                                                                Math.Abs(center2.Y - plc.center.Y) > 0.6f * ((maxZ2 - minZ2) +
                                                                                        (maxZ1 - minZ1)))
                                                            {
                                                                bIntersect = false;
                                                            }
                                                        }
                                                        if (bIntersect)
                                                        {

                                                            //2. Test if the 2 bounding boxes are small enough.We wish to discard some meaningless intersection like a small box intersect a line
                                                            if (isPt2)
                                                            {
                                                                // Two point-like segments clash only when their
                                                                // centres are within the tolerance on both axes.
                                                                if (plc.isPt)
                                                                {
                                                                    //two points only collinear
                                                                    if (Math.Abs(center2.X - plc.center.X) < tolerance &&
                                                                        Math.Abs(center2.Y - plc.center.Y) < tolerance)
                                                                    {
                                                                        
                                                                        // break leaves the loop over existing lines at once,
                                                                        // because one clash is enough to drop the candidate.
                                                                        isValid = false;
                                                                        break;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    //Collinear test
                                                                    float ratio;
                                                                    // Each end of the proposed segment is checked
                                                                    // against the existing line: strictly inside its
                                                                    // box, and accepted by My3DUtil.PointSnapsToLine
                                                                    // with booleanSnapRange. The ratio output is not
                                                                    // read.
                                                                    if (fcph.vPosUnfold.X > minX1 && fcph.vPosUnfold.X < maxX1 && fcph.vPosUnfold.Z > minZ1 && fcph.vPosUnfold.Z < maxZ1
                                                                        && My3DUtil.PointSnapsToLine(fcph.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out ratio))
                                                                    {
                                                                        isValid = false;
                                                                        break;
                                                                    }
                                                                    if (fcphPossible.vPosUnfold.X > minX1 && fcphPossible.vPosUnfold.X < maxX1 && fcphPossible.vPosUnfold.Z > minZ1 && fcphPossible.vPosUnfold.Z < maxZ1
                                                                        && My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out ratio))
                                                                    {
                                                                        isValid = false;
                                                                        break;
                                                                    }
                                                                }
                                                            }

                                                            else
                                                            {
                                                                // This branch mirrors the one above with roles
                                                                // swapped: the existing line is the point, so its
                                                                // endpoints are checked against the proposed
                                                                // segment's padded box and line.
                                                                if (plc.isPt)
                                                                {
                                                                    //collinear
                                                                    float ratio;
                                                                    if (fcphA.vPosUnfold.X > minX2 && fcphA.vPosUnfold.X < maxX2 && fcphA.vPosUnfold.Z > minZ2 && fcphA.vPosUnfold.Z < maxZ2
                                                                        && My3DUtil.PointSnapsToLine(fcphA.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out ratio))
                                                                    {
                                                                        isValid = false;
                                                                        break;
                                                                    }
                                                                    if (fcphB.vPosUnfold.X > minX2 && fcphB.vPosUnfold.X < maxX2 && fcphB.vPosUnfold.Z > minZ2 && fcphB.vPosUnfold.Z < maxZ2
                                                                        && My3DUtil.PointSnapsToLine(fcphB.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out ratio))
                                                                    {
                                                                        isValid = false;
                                                                        break;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    //Really need to test whether they are intersect a point:
                                                                    float v1 = Vector3.Dot(fcphA.vPosUnfold - fcph.vPosUnfold, checkDir);
                                                                    // v1 and v2 place the existing line's ends on either
                                                                    // side of the proposed segment. v3 and v4 do the
                                                                    // same for the proposed ends against the existing
                                                                    // line.
                                                                    float v2 = Vector3.Dot(fcphB.vPosUnfold - fcph.vPosUnfold, checkDir);

                                                                    Vector3 checkDir2 = Vector3.Cross(new Vector3(0.0f, 1.0f, 0.0f), fcphB.vPosUnfold - fcphA.vPosUnfold);
                                                                    float v3 = Vector3.Dot(fcph.vPosUnfold - fcphA.vPosUnfold, checkDir2);
                                                                    float v4 = Vector3.Dot(fcphPossible.vPosUnfold - fcphA.vPosUnfold, checkDir2);
                                                                    // Both products must be strictly negative for a
                                                                    // proper crossing. Example: proposed (0,0,0)–(2,0,0)
                                                                    // gives checkDir (0,0,-2). Existing (1,0,-1)–(1,0,1)
                                                                    // gives v1=2 and v2=-2, checkDir2 (2,0,0), v3=-2 and
                                                                    // v4=2. Both products are -4, so the lines cross. An
                                                                    // endpoint lying exactly on the other line gives a
                                                                    // product of 0 and is left to the snap tests.
                                                                    if (v1 * v2 < 0 && v3 * v4 < 0)
                                                                    {
                                                                        isValid = false;
                                                                        break;
                                                                    }
                                                                    // isValid is still true here, because each earlier
                                                                    // clash breaks out first. The four snap tests catch
                                                                    // T-junctions and near-touches that the strict sign
                                                                    // test misses.
                                                                    if (isValid)
                                                                    {
                                                                        float ratio;
                                                                        if (fcph.vPosUnfold.X > minX1 && fcph.vPosUnfold.X < maxX1 && fcph.vPosUnfold.Z > minZ1 && fcph.vPosUnfold.Z < maxZ1
                                                                            && My3DUtil.PointSnapsToLine(fcph.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out ratio))
                                                                        {
                                                                            isValid = false;
                                                                            break;
                                                                        }
                                                                        if (fcphPossible.vPosUnfold.X > minX1 && fcphPossible.vPosUnfold.X < maxX1 && fcphPossible.vPosUnfold.Z > minZ1 && fcphPossible.vPosUnfold.Z < maxZ1
                                                                            && My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out ratio))
                                                                        {
                                                                            isValid = false;
                                                                            break;
                                                                        }
                                                                        if (fcphA.vPosUnfold.X > minX2 && fcphA.vPosUnfold.X < maxX2 && fcphA.vPosUnfold.Z > minZ2 && fcphA.vPosUnfold.Z < maxZ2
                                                                            && My3DUtil.PointSnapsToLine(fcphA.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out ratio))
                                                                        {
                                                                            isValid = false;
                                                                            break;
                                                                        }
                                                                        if (fcphB.vPosUnfold.X > minX2 && fcphB.vPosUnfold.X < maxX2 && fcphB.vPosUnfold.Z > minZ2 && fcphB.vPosUnfold.Z < maxZ2
                                                                            && My3DUtil.PointSnapsToLine(fcphB.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out ratio))
                                                                        {
                                                                            isValid = false;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                // This second break covers every clash found above,
                                                // because each break inside the if-chain only leaves
                                                // the innermost loop.
                                                if (!isValid)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // In the parallel branch all chunks write the same
                                            // captured isValid. Every write sets it to false, so
                                            // the final value is false whenever any chunk found a
                                            // clash, whatever order the writes happen in.
                                            _ = Parallel.ForEach(Partitioner.Create(0, polyCutLineUnits.Count),
                                                (range, loopState) =>
                                                {
                                                    for (int plcCount = range.Item1; plcCount < range.Item2; plcCount++)
                                                    {
                                                        PolyCutLineUnit plc = (PolyCutLineUnit) polyCutLineUnits[plcCount];

                                                        FaceCutPointHolder fcphA = plc.fcphA;
                                                        FaceCutPointHolder fcphB = plc.fcphB;
                                                        // The filters and tests from here on match the
                                                        // sequential branch step for step. Only the exits
                                                        // differ: return ends the chunk instead of break.
                                                        if (fcphA != fcph && fcphA != fcphPossible && fcphB != fcph &&
                                                            fcphB != fcphPossible)
                                                        {
                                                            Vector3 dir1 = My3DUtil.NormalizeVector3(fcph.vPosUnfold -
                                                                fcphPossible.vPosUnfold);
                                                            Vector3 dir2 = My3DUtil.NormalizeVector3(
                                                                fcphA.vPosUnfold - fcphB.vPosUnfold);
                                                            if ((dir1 != Vector3.Zero) &&
                                                                (dir2 != Vector3.Zero) &&
                                                                (Math.Abs(Vector3.Dot(dir1, dir2)) <=
                                                                    (float)Math.Cos(
                                                                        Geometry.DegreeToRadian(0.1f))))
                                                            {
                                                                bool bIntersect = true;
                                                                float minX1 = plc.minX;
                                                                float maxX1 = plc.maxX;
                                                                float minZ1 = plc.minZ;
                                                                float maxZ1 = plc.maxZ;
                                                                //0. Test whether  the 2 lines AABB cross each other:
                                                                if (maxX2 < minX1 || maxX1 < minX2)
                                                                {
                                                                    if (maxZ2 < minZ1 || maxZ1 < minZ2)
                                                                    {
                                                                        bIntersect = false;
                                                                    }
                                                                }

                                                                if (bIntersect)
                                                                {
                                                                    //1. Test the distance of the center of the 2 bounding boxes, to reject meaningless segments:
                                                                    if (Math.Abs(center2.X - plc.center.X) >
                                                                        0.6f * ((maxX2 - minX2) + (maxX1 - minX1)) ||
                                                                        Math.Abs(center2.Y - plc.center.Y) >
                                                                        0.6f * ((maxZ2 - minZ2) + (maxZ1 - minZ1)))
                                                                    {
                                                                        bIntersect = false;
                                                                    }
                                                                }

                                                                if (bIntersect)
                                                                {

                                                                    //2. Test if the 2 bounding boxes are small enough.We wish to discard some meaningless intersection like a small box intersect a line
                                                                    if (isPt2)
                                                                    {
                                                                        if (plc.isPt)
                                                                        {
                                                                            //two points only collinear
                                                                            if (Math.Abs(center2.X - plc.center.X) < tolerance &&
                                                                                Math.Abs(center2.Y - plc.center.Y) < tolerance)
                                                                            {
                                                                                isValid = false;
                                                                                // return ends only this chunk's delegate. The other
                                                                                // chunks notice the clash through the shared flag
                                                                                // after their current line.
                                                                                return;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            //Collinear test
                                                                            if (fcph.vPosUnfold.X > minX1 && fcph.vPosUnfold.X < maxX1 && fcph.vPosUnfold.Z > minZ1 &&
                                                                                fcph.vPosUnfold.Z < maxZ1
                                                                                && My3DUtil.PointSnapsToLine(fcph.vPosUnfold, fcphA.vPosUnfold,
                                                                                    fcphB.vPosUnfold, booleanSnapRange, true, out var ratio))
                                                                            {
                                                                                isValid = false;
                                                                                return;
                                                                            }

                                                                            if (fcphPossible.vPosUnfold.X > minX1 && fcphPossible.vPosUnfold.X < maxX1 &&
                                                                                fcphPossible.vPosUnfold.Z > minZ1 && fcphPossible.vPosUnfold.Z < maxZ1
                                                                                && My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold, fcphA.vPosUnfold,
                                                                                    fcphB.vPosUnfold, booleanSnapRange, true, out var ratio2))
                                                                            {
                                                                                isValid = false;
                                                                                return;
                                                                            }
                                                                        }
                                                                    }

                                                                    else
                                                                    {
                                                                        if (plc.isPt)
                                                                        {
                                                                            //collinear
                                                                            if (fcphA.vPosUnfold.X > minX2 && fcphA.vPosUnfold.X < maxX2 && fcphA.vPosUnfold.Z > minZ2 &&
                                                                                fcphA.vPosUnfold.Z < maxZ2
                                                                                && My3DUtil.PointSnapsToLine(fcphA.vPosUnfold, fcph.vPosUnfold,
                                                                                    fcphPossible.vPosUnfold, booleanSnapRange, true, out var ratio))
                                                                            {
                                                                                isValid = false;
                                                                                return;
                                                                            }

                                                                            if (fcphB.vPosUnfold.X > minX2 && fcphB.vPosUnfold.X < maxX2 && fcphB.vPosUnfold.Z > minZ2 &&
                                                                                fcphB.vPosUnfold.Z < maxZ2
                                                                                && My3DUtil.PointSnapsToLine(fcphB.vPosUnfold, fcph.vPosUnfold,
                                                                                    fcphPossible.vPosUnfold, booleanSnapRange, true, out var ratio2))
                                                                            {
                                                                                isValid = false;
                                                                                return;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            //Really need to test whether they are intersect a point:
                                                                            float v1 = Vector3.Dot(fcphA.vPosUnfold - fcph.vPosUnfold, checkDir);
                                                                            float v2 = Vector3.Dot(fcphB.vPosUnfold - fcph.vPosUnfold, checkDir);

                                                                            Vector3 checkDir2 = Vector3.Cross(new Vector3(0.0f, 1.0f, 0.0f),
                                                                                fcphB.vPosUnfold - fcphA.vPosUnfold);
                                                                            float v3 = Vector3.Dot(fcph.vPosUnfold - fcphA.vPosUnfold, checkDir2);
                                                                            float v4 = Vector3.Dot(fcphPossible.vPosUnfold - fcphA.vPosUnfold,
                                                                                checkDir2);
                                                                            if (v1 * v2 < 0 && v3 * v4 < 0)
                                                                            {
                                                                                isValid = false;
                                                                                return;
                                                                            }
                                                                            if (isValid)
                                                                            {
                                                                                if (fcph.vPosUnfold.X > minX1 && fcph.vPosUnfold.X < maxX1 && fcph.vPosUnfold.Z > minZ1 &&
                                                                                    fcph.vPosUnfold.Z < maxZ1
                                                                                    && My3DUtil.PointSnapsToLine(fcph.vPosUnfold, fcphA.vPosUnfold,
                                                                                        fcphB.vPosUnfold, booleanSnapRange, true, out var ratio))
                                                                                {
                                                                                    isValid = false;
                                                                                    return;
                                                                                }

                                                                                if (fcphPossible.vPosUnfold.X > minX1 && fcphPossible.vPosUnfold.X < maxX1 &&
                                                                                    fcphPossible.vPosUnfold.Z > minZ1 && fcphPossible.vPosUnfold.Z < maxZ1
                                                                                    && My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold, fcphA.vPosUnfold,
                                                                                        fcphB.vPosUnfold, booleanSnapRange, true, out var ratio2))
                                                                                {
                                                                                    isValid = false;
                                                                                    return;
                                                                                }

                                                                                if (fcphA.vPosUnfold.X > minX2 && fcphA.vPosUnfold.X < maxX2 && fcphA.vPosUnfold.Z > minZ2 &&
                                                                                    fcphA.vPosUnfold.Z < maxZ2
                                                                                    && My3DUtil.PointSnapsToLine(fcphA.vPosUnfold, fcph.vPosUnfold,
                                                                                        fcphPossible.vPosUnfold, booleanSnapRange, true, out var ratio3))
                                                                                {
                                                                                    isValid = false;
                                                                                    return;
                                                                                }

                                                                                if (fcphB.vPosUnfold.X > minX2 && fcphB.vPosUnfold.X < maxX2 && fcphB.vPosUnfold.Z > minZ2 &&
                                                                                    fcphB.vPosUnfold.Z < maxZ2
                                                                                    && My3DUtil.PointSnapsToLine(fcphB.vPosUnfold, fcph.vPosUnfold,
                                                                                        fcphPossible.vPosUnfold, booleanSnapRange, true, out var ratio4))
                                                                                {
                                                                                    isValid = false;
                                                                                    return;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        // Chunks still running stop after their current line
                                                        // once another chunk has cleared isValid, which
                                                        // saves work after a clash is known.
                                                        if (!isValid)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    return;
                                                });
                                        }
                                        // A candidate stays eligible only if no existing line
                                        // clashed with its segment.
                                        if (!isValid)
                                        {
                                            arPossibleAdjPts[pfcphCount] = false;
                                        }
                                    }
                                }
                            }
                            // Among the remaining candidates, the one whose direction from the
                            // open end best matches movingDir is picked. That is the largest
                            // cosine, so the chain continues as straight as possible.
                            FaceCutPointHolder bestAdjPt = null;

                            // Starting below -1 lets the first eligible candidate always be taken,
                            // since every cosine is at least -1.
                            float bestAngleCos = -float.MaxValue;

                            for (int pfcphCount = 0; pfcphCount < faceCutPointHolders.Count; pfcphCount++)
                            {
                                if (arPossibleAdjPts[pfcphCount])
                                {
                                    //0. First, chose a prefered connect point :
                                    FaceCutPointHolder pfcph = (FaceCutPointHolder)faceCutPointHolders[pfcphCount];
                                    Vector3 testDir = pfcph.vPosUnfold - fcph.vPosUnfold;
                                    testDir.Normalize();
                                    // Example: movingDir (1,0,0); a candidate at (1,0,1) from the
                                    // end gives a cosine of about 0.707, and one at (0,0,1) gives
                                    // 0. The first is preferred, and a candidate straight behind
                                    // would give -1.
                                    float thisAngleCos = Vector3.Dot(movingDir, testDir);
                                    if (thisAngleCos > bestAngleCos)
                                    {
                                        bestAngleCos = thisAngleCos;
                                        bestAdjPt = pfcph;
                                    }
                                }
                            }
                            if (bestAdjPt != null)
                            {
                                // Marking the target keeps it from being extended again later in
                                // this pass. This holds even when the link already existed and
                                // nothing is added below.
                                bestAdjPt.generalFlag2 = true;
                                // Links are added in both directions, and both neighbour lists are
                                // re-sorted, so each holder's list stays ordered after the change.
                                if (!fcph.adjCutPointHolders.Contains(bestAdjPt))
                                {
                                    fcph.adjCutPointHolders.Add(bestAdjPt);
                                    bestAdjPt.adjCutPointHolders.Add(fcph);
                                    fcph.SortAdjFaceCutPointHolders(p);
                                    bestAdjPt.SortAdjFaceCutPointHolders(p);
                                    // The new unit is flagged true and joins polyCutLineUnits
                                    // right away. Crossing tests for later open ends in the same
                                    // pass then avoid this extension.
                                    polyCutLineUnits.Add(new PolyCutLineUnit(fcph, bestAdjPt, fcph.vPosUnfold, bestAdjPt.vPosUnfold, tolerance, true));
                                }
                            }
                        }
                    }
                }
            }

            // initialGroupings stays null until the first pass of the loop below. It holds copies
            // of the first grouping that later steps use as fixed group membership.
            ArrayList[] initialGroupings = null;
            bool connectingFailed = false;
            ArrayList attachThesePts1 = new ArrayList();
            ArrayList attachThesePts2 = new ArrayList();
            int cutLinesCreatedCount = 0;
            ArrayList aThirdGroup1;
            // Each outer pass rebuilds the groups from the current adjacency, because the links
            // made in the previous pass merge groups. Passes continue until joining fails or a
            // pass links nothing.
            do
            {
                if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                {
                    throw new Exception();
                }

                // generalFlag2 is cleared before each regrouping. Holders carry no leftover marks
                // from the extension pass or from earlier passes.
                for (int fcphCount = 0; fcphCount < faceCutPointHolders.Count; fcphCount++)
                {
                    ((FaceCutPointHolder)faceCutPointHolders[fcphCount]).generalFlag2 = false;
                }
                // The groups are rebuilt from p and the holders with the flag argument true. The
                // final check near the end uses false instead.
                ArrayList connectionGroups = RetrievePolygonFaceCutConnectionGroups(p, faceCutPointHolders,true);

                // Caller-supplied groups replace the computed ones only on the first pass. Later
                // passes always regroup from the actual links.
                if (initialConnectionGroups != null && initialGroupings == null)
                {
                    connectionGroups = initialConnectionGroups;
                }

                if(initialGroupings == null)
                {
                    //Surely we can only join two pairs 
                    if (connectionGroups.Count != 3) 
                    {
                        // The full-connection attempt below is kept only when there are exactly
                        // three groups. This is a local copy of the parameter, so the caller's
                        // value is unchanged.
                        tryFullConnection = false;
                    }
                    // With zero or one group there is nothing to join. Control goes straight to
                    // the post-processing, and since initialGroupings is still null, the method
                    // returns true.
                    if (connectionGroups.Count <= 1)
                    {
                        break;
                    }

                    // The groups are copied holder by holder. The merge step below empties group
                    // lists with Clear, and those lists can be the caller's
                    // initialConnectionGroups, so a snapshot keeps the original membership.
                    initialGroupings = new ArrayList[connectionGroups.Count];
                    for (int i = 0; i < connectionGroups.Count; i++)
                    {
                        initialGroupings[i] = new ArrayList();
                        foreach (FaceCutPointHolder fcph in ((ArrayList)connectionGroups[i]))
                        {
                            initialGroupings[i].Add(fcph);
                        }
                    }
                }

                // On later passes, one remaining group means everything is connected.
                if (connectionGroups.Count < 2)
                {
                    break;
                }

                // aThirdGroup starts with only the last group and becomes the growing merged
                // group. Other groups are copied into its first list as they are linked to it.
                ArrayList aThirdGroup = new ArrayList();
                aThirdGroup.Add(connectionGroups[connectionGroups.Count - 1]);
                ArrayList firstTwoConnectionGroups = new ArrayList();
                // firstTwoConnectionGroups holds every group except the last one, so with three
                // groups it holds exactly two. Groups are removed from it once they are joined.
                for(int i=0; i<connectionGroups.Count - 1; i++)
                {
                    firstTwoConnectionGroups.Add(connectionGroups[i]);
                }

                // aThirdGroup1 records one entry per successful link in this pass. An empty list
                // ends the outer loop.
                aThirdGroup1 = new ArrayList();

                bool connectedXXAthirdGroupIsIsolated = false;
                // With exactly three groups, the first two are joined directly to each other,
                // leaving the last one alone. This is tried only once, because the flag is cleared
                // right away.
                if (tryFullConnection && aThirdGroup.Count == 1 && firstTwoConnectionGroups.Count == 2)
                {
                    tryFullConnection = false;

                    ArrayList f1 =
                                  (ArrayList)firstTwoConnectionGroups[0];
                    ArrayList f2 =
                                  (ArrayList)firstTwoConnectionGroups[1];
                    // For each point of f1, this keeps the nearest point of f2 by squared XZ
                    // distance. The next loop builds the reverse map from f2 to f1.
                    Hashtable pathA_HashByNearestPathBPoint = new Hashtable();
                    for (int i = 0; i < f1.Count; i++)
                    {
                        FaceCutPointHolder fcphB =
                            (FaceCutPointHolder)f1[i];
                        float minDistance = float.MaxValue;
                        for (int j = 0; j < f2.Count; j++)
                        {
                            if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                            {
                                throw new Exception();
                            }
                            FaceCutPointHolder fcphA =
                                        (FaceCutPointHolder)f2[j];
                            float diffX = fcphB.vPosUnfold.X -
                            fcphA.vPosUnfold.X;
                            float diffZ = fcphB.vPosUnfold.Z -
                            fcphA.vPosUnfold.Z;
                            float distanceSquared = (diffX * diffX
                                + diffZ * diffZ);
                            // Squared distances are compared, so no square root is needed. The
                            // strict less-than keeps the earliest of equally near points.
                            if (distanceSquared < minDistance)
                            {
                                minDistance = distanceSquared;
                                pathA_HashByNearestPathBPoint[fcphB] = fcphA;
                            }
                        }
                    }
                    Hashtable pathB_HashByNearestPathAPoint = new Hashtable();
                    for (int i = 0; i < f2.Count; i++)
                    {
                        FaceCutPointHolder fcphA =
                            (FaceCutPointHolder)f2[i];
                        float minDistance = float.MaxValue;
                        for (int j = 0; j < f1.Count; j++)
                        {
                            if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                            {
                                throw new Exception();
                            }
                            FaceCutPointHolder fcphB =
                                        (FaceCutPointHolder)f1[j];
                            float diffX = fcphA.vPosUnfold.X -
                            fcphB.vPosUnfold.X;
                            float diffZ = fcphA.vPosUnfold.Z -
                            fcphB.vPosUnfold.Z;
                            float distanceSquared = (diffX * diffX
                                + diffZ * diffZ);
                            if (distanceSquared < minDistance)
                            {
                                minDistance = distanceSquared;
                                pathB_HashByNearestPathAPoint[fcphA] = fcphB;
                            }
                        }
                    }
                    // Only mutual nearest pairs are kept. Example: f1={a at (0,0)} and f2={b at
                    // (1,0), c at (5,0)}; a's nearest is b, and both b and c have a as nearest,
                    // but only a–b is mutual.
                    ArrayList listOfBestConnectingPairClasses = new ArrayList();
                    foreach (FaceCutPointHolder matchCandidateB in pathA_HashByNearestPathBPoint.Keys)
                    {
                        if (pathA_HashByNearestPathBPoint[matchCandidateB] != null)
                        {
                            FaceCutPointHolder matchCandidateA =
                                (FaceCutPointHolder)
                                pathA_HashByNearestPathBPoint[
                                matchCandidateB];
                            // The stored holder is compared by reference, cast to object, so the
                            // pair must be exactly the same two holders.
                            if (pathB_HashByNearestPathAPoint[matchCandidateA] == (object)matchCandidateB)
                            {
                                listOfBestConnectingPairClasses.Add(new FaceCutPointPairDistanceClass(matchCandidateB,matchCandidateA));
                            }
                        }
                    }
                    // FaceCutPointPairDistanceSortClass orders the pairs before linking, so pairs
                    // earlier in that order get the first chance to be linked.
                    if (listOfBestConnectingPairClasses.Count > 1)
                    {
                        listOfBestConnectingPairClasses.Sort(new FaceCutPointPairDistanceSortClass());
                    }
                    for (int i = 0; i < listOfBestConnectingPairClasses.Count; i++)
                    {
                        FaceCutPointPairDistanceClass fcpdc =
                            (FaceCutPointPairDistanceClass)listOfBestConnectingPairClasses[i];
                        FaceCutPointHolder fcph1 = fcpdc.cpA;
                        FaceCutPointHolder fcph2 = fcpdc.cpB;
                        ArrayList temporaryFcphList0 = new ArrayList();
                        temporaryFcphList0.Add(fcph1);
                        ArrayList temporaryFcphList1 = new ArrayList();
                        temporaryFcphList1.Add(fcph2);
                        bool temporaryFlag0 = false;
                        // Each pair is handed to ConnectPickedPts as two single-element lists.
                        // Only pairs it returns true for are counted and reported in the out
                        // lists.
                        if (ConnectPickedPts(p, temporaryFcphList0, temporaryFcphList1, polyCutLineUnits, tolerance, ref temporaryFlag0))
                        {
                            cutLinesCreatedCount++;
                            connectedXXAthirdGroupIsIsolated = true;
                            connectedPtsA.Add(fcph1);
                            connectedPtsB.Add(fcph2);
                            aThirdGroup1.Add(fcph1);
                        }
                    }
                }

                // With two or more direct lines between the first two groups, the outer loop ends.
                // The last group is left unlinked here, and the per-group pass later avoids adding
                // more lines between groups 0 and 1.
                if (connectedXXAthirdGroupIsIsolated && cutLinesCreatedCount > 1)
                {
                    break;
                }

                // Each inner pass links the merged group to at most two points of one other group.
                // It repeats until no other group remains or nothing is found.
                do
                {
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                    {
                        throw new Exception();
                    }

                    FaceCutPointHolder fcph1 = null;
                    FaceCutPointHolder fcph2 = null;
                    // The closest pair so far is tracked alongside a second pair. The second pair
                    // lets one pass try two lines into the same group from different points.
                    float minDistanceSquared = float.MaxValue;
                    ArrayList connectionGroupsToChoose1 = null;

                    FaceCutPointHolder fcph1B = null;
                    FaceCutPointHolder fcph2B = null;
                    float minDistanceSquared1 = float.MaxValue;
                    ArrayList connectionGroupsToChoose1B = null;

                    //Choose the pair to connect and the point in the converse group:
                    for (int hh = 0; hh < 2; hh++)
                    {
                        // Pass hh=0 finds the nearest pair over all groups. Pass hh=1, skipped
                        // when caller groups were given, looks only in the chosen group for a
                        // second pair with both ends different from the first.
                        if (hh==1 && initialConnectionGroups != null)
                        {
                            break;
                        }

                        foreach (ArrayList aThirdGroup0 in aThirdGroup)
                        {
                            foreach (FaceCutPointHolder fcph in aThirdGroup0)
                            {
                                // Holders in repeatedFcphs are never used as link ends, on either
                                // side.
                                if (repeatedFcphs != null && repeatedFcphs.Contains(fcph))
                                {
                                    continue;
                                }
                                else
                                {
                                    foreach (ArrayList firstTwoConnectionGroup in firstTwoConnectionGroups)
                                    {
                                        if (hh == 1 && firstTwoConnectionGroup != connectionGroupsToChoose1)
                                        {
                                            continue;
                                        }
                                        // Source points already adjacent to any member of the
                                        // target group are skipped, so one point never gets two
                                        // links into the same group.
                                        bool firstTwoGroupAlreadyConnectedToFCPH = false;
                                        foreach (FaceCutPointHolder fcphNext in fcph.adjCutPointHolders)
                                        {
                                            if (firstTwoConnectionGroup.Contains(fcphNext))
                                            {
                                                firstTwoGroupAlreadyConnectedToFCPH = true;
                                                break;
                                            }
                                        }
                                        if (firstTwoGroupAlreadyConnectedToFCPH)
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            foreach (FaceCutPointHolder fcph2Testing in firstTwoConnectionGroup)
                                            {
                                                if (!fcph.adjCutPointHolders.Contains(fcph2Testing))
                                                {

                                                    if (repeatedFcphs != null && repeatedFcphs.Contains(fcph2Testing))
                                                    {
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        // Targets already adjacent to any member of the
                                                        // merged group list are skipped as well. This avoids
                                                        // duplicating an existing join from the other side.
                                                        bool fcph2TestingAlreadyConnectedToAThirdGroup0 = false;
                                                        foreach (FaceCutPointHolder fcphNext in fcph2Testing.adjCutPointHolders)
                                                        {
                                                            if (aThirdGroup0.Contains(fcphNext))
                                                            {
                                                                fcph2TestingAlreadyConnectedToAThirdGroup0 = true;
                                                                break;
                                                            }
                                                        }
                                                        if (fcph2TestingAlreadyConnectedToAThirdGroup0)
                                                        {
                                                            continue;
                                                        }
                                                        else
                                                        {
                                                            if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                                            {
                                                                throw new Exception();
                                                            }

                                                            FaceCutPointHolder fcph1Testing = fcph;
                                                            FaceCutPointHolder fcph2Testing1 = fcph2Testing;
                                                            float diffX = fcph1Testing.vPosUnfold.X -
                                                                fcph2Testing1.vPosUnfold.X;
                                                            float diffZ = fcph1Testing.vPosUnfold.Z -
                                                                fcph2Testing1.vPosUnfold.Z;
                                                            float distanceSquared = (diffX * diffX
                                                                + diffZ * diffZ);
                                                            // When a new nearest pair is found, the previous one
                                                            // becomes the second. Example: distances 9, then 4,
                                                            // then 6 give best 9; then best 4 and second 9; then
                                                            // 6 replaces 9 as second.
                                                            if (hh == 0)
                                                            {
                                                                if (distanceSquared < minDistanceSquared)
                                                                {
                                                                    minDistanceSquared1 = minDistanceSquared;
                                                                    fcph1B = fcph1;
                                                                    fcph2B = fcph2;
                                                                    connectionGroupsToChoose1B = connectionGroupsToChoose1;

                                                                    minDistanceSquared = distanceSquared;
                                                                    fcph1 = fcph1Testing;
                                                                    fcph2 = fcph2Testing1;
                                                                    connectionGroupsToChoose1 = firstTwoConnectionGroup;
                                                                }
                                                                else if (distanceSquared < minDistanceSquared1)
                                                                {
                                                                    minDistanceSquared1 = distanceSquared;
                                                                    fcph1B = fcph1Testing;
                                                                    fcph2B = fcph2Testing1;
                                                                    connectionGroupsToChoose1B = firstTwoConnectionGroup;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // In pass hh=1 the second pair must share neither
                                                                // end with the best pair. The two lines then start
                                                                // and end at different points.
                                                                if (distanceSquared < minDistanceSquared1 && 
                                                                    !ReferenceEquals(fcph1Testing, fcph1) &&
                                                                    !ReferenceEquals(fcph2Testing1, fcph2))
                                                                {
                                                                    minDistanceSquared1 = distanceSquared;
                                                                    fcph1B = fcph1Testing;
                                                                    fcph2B = fcph2Testing1;
                                                                    connectionGroupsToChoose1B = firstTwoConnectionGroup;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (hh == 0)
                        {
                            // The search stops when nothing was found, or when pass 0 already
                            // produced a second pair that is disjoint from the best and aims at
                            // the same group. Otherwise the second pair is discarded and pass 1
                            // searches again.
                            if (fcph1 == null || (fcph1B != null && fcph2B != null 
                                && !ReferenceEquals(fcph1B, fcph1) && !ReferenceEquals(fcph2B, fcph2)
                                && ReferenceEquals(connectionGroupsToChoose1B, connectionGroupsToChoose1)))
                            {
                                break;
                            }
                            fcph1B = null;
                            fcph2B = null;
                            minDistanceSquared1 = float.MaxValue;
                            connectionGroupsToChoose1B = null;
                        }
                    }

                    bool pt1to2XfirstTwoCutLinesFromDifferentPtsConnect = false;
                    bool pt2to1XfirstTwoCutLinesFromDifferentPtsConnect = false;
                    FaceCutPointHolder pA = null;
                    FaceCutPointHolder pB = null;
                    FaceCutPointHolder pC = null;
                    FaceCutPointHolder pD = null;
                    // The nearest pair is tried first. On success its target group is folded into
                    // the merged group and taken out of the groups still to join.
                    if (connectionGroupsToChoose1 != null)
                    {
                        FaceCutPointHolder pt1 = fcph1;
                        FaceCutPointHolder pt2 = fcph2;
                        ArrayList listPt1 = new ArrayList();
                        listPt1.Add(pt1);
                        ArrayList listPt2 = new ArrayList();
                        listPt2.Add(pt2);
                        bool booleanTellMe = false;
                        pt1to2XfirstTwoCutLinesFromDifferentPtsConnect = ConnectPickedPts(p,
                            listPt1, listPt2, polyCutLineUnits, tolerance, ref booleanTellMe);
                        if (pt1to2XfirstTwoCutLinesFromDifferentPtsConnect)
                        {
                            pA = pt1;
                            pB = pt2;
                            connectedPtsA.Add(pt1);
                            connectedPtsB.Add(pt2);
                            // The group's holders are copied into aThirdGroup's first list and the
                            // group list is emptied. Adding it to aThirdGroup first means the
                            // Contains check stops a second merge when the second line aims at the
                            // same group.
                            if (!aThirdGroup.Contains(connectionGroupsToChoose1))
                            {
                                aThirdGroup.Add(connectionGroupsToChoose1);
                                ArrayList gp = (ArrayList)aThirdGroup[0];
                                foreach(FaceCutPointHolder fcph in connectionGroupsToChoose1)
                                {
                                    gp.Add(fcph);
                                }
                                // Clear empties the list object itself, so any other holder of
                                // this list sees it empty too.
                                connectionGroupsToChoose1.Clear();
                            }
                            firstTwoConnectionGroups.Remove(connectionGroupsToChoose1);
                            aThirdGroup1.Add(fcph1);
                        }
                    }
                    // The second pair is also tried unless caller groups were given and the first
                    // line already succeeded. In that case at most one line is made per pass.
                    if (!(initialConnectionGroups != null && pt1to2XfirstTwoCutLinesFromDifferentPtsConnect)
                        && connectionGroupsToChoose1B != null)
                    {
                        FaceCutPointHolder pt1 = fcph1B;
                        FaceCutPointHolder pt2 = fcph2B;
                        ArrayList listPt1 = new ArrayList();
                        listPt1.Add(pt1);
                        ArrayList listPt2 = new ArrayList();
                        listPt2.Add(pt2);
                        bool booleanTellMe = false;
                        pt2to1XfirstTwoCutLinesFromDifferentPtsConnect = ConnectPickedPts(p,
                            listPt1, listPt2, polyCutLineUnits, tolerance, ref booleanTellMe);
                        if (pt2to1XfirstTwoCutLinesFromDifferentPtsConnect)
                        {
                            pC = pt1;
                            pD = pt2;
                            connectedPtsA.Add(pt1);
                            connectedPtsB.Add(pt2);
                            // Merging is skipped when this group was already absorbed by the first
                            // line. Remove then has nothing to do.
                            if (!aThirdGroup.Contains(connectionGroupsToChoose1B))
                            {
                                aThirdGroup.Add(connectionGroupsToChoose1B);
                                ArrayList gp = (ArrayList)aThirdGroup[0];
                                foreach (FaceCutPointHolder fcph in connectionGroupsToChoose1B)
                                {
                                    gp.Add(fcph);
                                }
                                connectionGroupsToChoose1B.Clear();
                            }
                            firstTwoConnectionGroups.Remove(connectionGroupsToChoose1B);
                            aThirdGroup1.Add(fcph1B);
                        }
                    }

                    //Otherwise, connect the first pair of points that can be connected at all:
                    if (!pt1to2XfirstTwoCutLinesFromDifferentPtsConnect
                        && !pt2to1XfirstTwoCutLinesFromDifferentPtsConnect)
                    {
                        // When neither chosen pair could be connected, the first pair in scan
                        // order that ConnectPickedPts accepts is used instead. It has to pass the
                        // same repeated and adjacency filters.
                        foreach (ArrayList aThirdGroup0 in aThirdGroup)
                        {
                            foreach (FaceCutPointHolder fcph in aThirdGroup0)
                            {
                                if (repeatedFcphs == null || !repeatedFcphs.Contains(fcph))
                                {
                                    foreach (ArrayList firstTwoConnectionGroup in firstTwoConnectionGroups)
                                    {
                                        bool firstTwoGroupAlreadyConnectedToFCPH = false;
                                        foreach (FaceCutPointHolder fcphNext in fcph.adjCutPointHolders)
                                        {
                                            if (firstTwoConnectionGroup.Contains(fcphNext))
                                            {
                                                firstTwoGroupAlreadyConnectedToFCPH = true;
                                                break;
                                            }
                                        }
                                        if (!firstTwoGroupAlreadyConnectedToFCPH)
                                        {
                                            foreach (FaceCutPointHolder fcph2Testing in firstTwoConnectionGroup)
                                            {
                                                if (!fcph.adjCutPointHolders.Contains(fcph2Testing))
                                                {
                                                    if (repeatedFcphs == null || !repeatedFcphs.Contains(fcph2Testing))
                                                    {
                                                        bool fcph2TestingAlreadyConnectedToAThirdGroup0 = false;
                                                        foreach (FaceCutPointHolder fcphNext in fcph2Testing.adjCutPointHolders)
                                                        {
                                                            if (aThirdGroup0.Contains(fcphNext))
                                                            {
                                                                fcph2TestingAlreadyConnectedToAThirdGroup0 = true;
                                                                break;
                                                            }
                                                        }
                                                        if (!fcph2TestingAlreadyConnectedToAThirdGroup0)
                                                        {
                                                            if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                                            {
                                                                throw new Exception();
                                                            }
                                                            ArrayList temporaryFcphList0 = new ArrayList();
                                                            temporaryFcphList0.Add(fcph);
                                                            ArrayList temporaryFcphList1 = new ArrayList();
                                                            temporaryFcphList1.Add(fcph2Testing);
                                                            bool temporaryFlag0 = false;
                                                            // Every eligible pair is tried in turn until one is
                                                            // accepted. This can cost many ConnectPickedPts
                                                            // calls when most pairs are rejected.
                                                            pt1to2XfirstTwoCutLinesFromDifferentPtsConnect = ConnectPickedPts(p, temporaryFcphList0, temporaryFcphList1, polyCutLineUnits, tolerance, ref temporaryFlag0);
                                                            if (pt1to2XfirstTwoCutLinesFromDifferentPtsConnect)
                                                            {
                                                                connectionGroupsToChoose1 = firstTwoConnectionGroup;
                                                                pA = fcph;
                                                                pB = fcph2Testing;
                                                                connectedPtsA.Add(fcph);
                                                                connectedPtsB.Add(fcph2Testing);
                                                                if (!aThirdGroup.Contains(connectionGroupsToChoose1))
                                                                {
                                                                    aThirdGroup.Add(connectionGroupsToChoose1);
                                                                    ArrayList gp = (ArrayList)aThirdGroup[0];
                                                                    foreach (FaceCutPointHolder fcphMoved in connectionGroupsToChoose1)
                                                                    {
                                                                        gp.Add(fcphMoved);
                                                                    }
                                                                    connectionGroupsToChoose1.Clear();
                                                                }
                                                                firstTwoConnectionGroups.Remove(connectionGroupsToChoose1);
                                                                // An entry is added to aThirdGroup1 so the outer
                                                                // loop runs another pass and regroups.
                                                                aThirdGroup1.Add(fcph1);
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (pt1to2XfirstTwoCutLinesFromDifferentPtsConnect)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    if (pt1to2XfirstTwoCutLinesFromDifferentPtsConnect)
                                    {
                                        break;
                                    }
                                }
                            }
                            if (pt1to2XfirstTwoCutLinesFromDifferentPtsConnect)
                            {
                                break;
                            }
                        }
                        // If no pair at all can be connected, joining stops. The method then ends
                        // with the fallback path and returns false.
                        if (!pt1to2XfirstTwoCutLinesFromDifferentPtsConnect)
                        {
                            connectingFailed = true;
                            break;
                        }
                    }

                    // A pass that made exactly one line records it for the backup pass below. A
                    // pass that made two lines into the group already has redundancy and is not
                    // recorded.
                    if (pA != null && pC == null)
                    {
                        attachThesePts1.Add(pA);
                        attachThesePts2.Add(pB);
                    }
                    else if (pA == null && pC != null)
                    {
                        attachThesePts1.Add(pC);
                        attachThesePts2.Add(pD);
                    }
                    // With no target group chosen by either step, the inner loop stops.
                    if (connectionGroupsToChoose1 == null
                        && connectionGroupsToChoose1B == null)
                    {
                        break;
                    }
                } while (firstTwoConnectionGroups.Count != 0);
            } while (!connectingFailed && aThirdGroup1.Count != 0);

            // Backup pass: for every single line recorded above, a second line is added between
            // the two sides it joins. This runs only when the first grouping had at least two
            // groups.
            if (initialGroupings != null && initialGroupings.Length > 1)
            {
                if (attachThesePts1.Count > 0)
                {
                    for (int pass = 0; pass < attachThesePts1.Count; pass++)
                    {
                        FaceCutPointHolder attachedPt1 = (FaceCutPointHolder) attachThesePts1[pass];
                        FaceCutPointHolder attachedPt2 = (FaceCutPointHolder) attachThesePts2[pass];
                        // The overload is given the two ends of the single line. Only when it
                        // returns exactly two groups is a second line added between them.
                        ArrayList splitGroups = RetrievePolygonFaceCutConnectionGroups(p, faceCutPointHolders, true, attachedPt1, attachedPt2);
                        if (splitGroups.Count == 2)
                        {
                            ArrayList splitGroup0 = (ArrayList)splitGroups[0];
                            ArrayList splitGroup1 = (ArrayList)splitGroups[1];
                            FaceCutPointHolder nearestPt0 = null;
                            FaceCutPointHolder nearestPt1 = null;
                            float nearestDistanceSquared = float.MaxValue;
                            foreach (FaceCutPointHolder fcphA in splitGroup0)
                            {
                                if (fcphA != attachedPt1 && fcphA != attachedPt2)
                                {
                                    foreach (FaceCutPointHolder fcphB in splitGroup1)
                                    {
                                        // The ends of the single line itself are excluded, so the
                                        // backup line starts and ends at other points.
                                        if (fcphB != attachedPt1 && fcphB != attachedPt2)
                                        {
                                            float diffX = fcphA.vPosUnfold.X - fcphB.vPosUnfold.X;
                                            float diffZ = fcphA.vPosUnfold.Z - fcphB.vPosUnfold.Z;
                                            float distanceSquared = diffX * diffX + diffZ * diffZ;
                                            if (distanceSquared < nearestDistanceSquared)
                                            {
                                                nearestDistanceSquared = distanceSquared;
                                                nearestPt0 = fcphA;
                                                nearestPt1 = fcphB;
                                            }
                                        }
                                    }
                                }
                            }
                            // The nearest such pair is tried first.
                            if (nearestPt0 != null)
                            {
                                ArrayList temporaryFcphList0 = new ArrayList();
                                temporaryFcphList0.Add(nearestPt0);
                                ArrayList temporaryFcphList1 = new ArrayList();
                                temporaryFcphList1.Add(nearestPt1);
                                bool temporaryFlag0 = false;
                                // If the nearest pair is rejected, other pairs are tried in scan
                                // order, avoiding both ends of the nearest pair. The first
                                // accepted pair is kept.
                                if (!ConnectPickedPts(p, temporaryFcphList0, temporaryFcphList1, polyCutLineUnits, tolerance, ref temporaryFlag0))
                                {
                                    bool alternativeConnected = false;
                                    foreach (FaceCutPointHolder fcphA in splitGroup0)
                                    {
                                        if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                        {
                                            throw new Exception();
                                        }
                                        if (fcphA != attachedPt1 && fcphA != attachedPt2)
                                        {
                                            foreach (FaceCutPointHolder fcphB in splitGroup1)
                                            {
                                                if (fcphB != attachedPt1 && fcphB != attachedPt2)
                                                {
                                                    if (fcphA != nearestPt0 && fcphB != nearestPt1)
                                                    {
                                                        temporaryFcphList0 = new ArrayList();
                                                        temporaryFcphList0.Add(fcphA);
                                                        temporaryFcphList1 = new ArrayList();
                                                        temporaryFcphList1.Add(fcphB);
                                                        temporaryFlag0 = false;
                                                        if (ConnectPickedPts(p, temporaryFcphList0, temporaryFcphList1, polyCutLineUnits, tolerance, ref temporaryFlag0))
                                                        {
                                                            alternativeConnected = true;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            if (alternativeConnected)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // groupIndex is set from the snapshot taken on the first pass. Holders outside it
                // keep the -1 set at the start, and the adjacency tests below ignore them.
                for (int groupIndex = 0; groupIndex < initialGroupings.Length; groupIndex++)
                {
                    foreach (FaceCutPointHolder fcph in initialGroupings[groupIndex])
                    {
                        fcph.groupIndex = groupIndex;
                    }
                }
                // Each initial group gets up to three tries to link to its nearest other group.
                // The failure indices record the target groups of failed tries.
                for (int groupIndex = 0; groupIndex < initialGroupings.Length; groupIndex++)
                {
                    int failedGroupIndex0 = -1;
                    int failedGroupIndex1 = -1;
                    int failedGroupIndex2 = -1;
                    for (int attempt = 0; attempt < 3; attempt++)
                    {
                        ArrayList linkedPts = new ArrayList();
                        ArrayList linkedOtherGroupPts = new ArrayList();
                        // linkedPts collects this group's points that have the linked flag and a
                        // neighbour in another initial group. Those points are not used as new
                        // link sources.
                        foreach (FaceCutPointHolder fcph in initialGroupings[groupIndex])
                        {
                            if (fcph.linked)
                            {
                                foreach (FaceCutPointHolder fcphAdj in fcph.adjCutPointHolders)
                                {
                                    if (fcphAdj.groupIndex != groupIndex && fcphAdj.groupIndex != -1)
                                    {
                                        linkedPts.Add(fcph);
                                        linkedOtherGroupPts.Add(fcphAdj);
                                    }
                                }
                            }
                        }
                        FaceCutPointHolder nearestPt0 = null;
                        FaceCutPointHolder nearestPt1 = null;
                        float nearestDistanceSquared = float.MaxValue;
                        for (int otherGroupIndex = 0; otherGroupIndex < initialGroupings.Length; otherGroupIndex++)
                        {
                            if (otherGroupIndex != groupIndex)
                            {
                                // The pair of groups 0 and 1 is skipped when the full-connection
                                // step made more than one line, because those two groups are
                                // already joined twice.
                                if (cutLinesCreatedCount <= 1 || groupIndex >= 2 || otherGroupIndex >= 2)
                                {
                                    bool alreadyLinked = false;
                                    foreach (FaceCutPointHolder fcphOther in linkedOtherGroupPts)
                                    {
                                        if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                        {
                                            throw new Exception();
                                        }
                                        // A group that already has a link to this one is skipped,
                                        // but only while no try has failed. After any failure,
                                        // every other group is searched again.
                                        if (fcphOther.groupIndex == otherGroupIndex && failedGroupIndex0 == -1
                                            && failedGroupIndex1 == -1 && failedGroupIndex2 == -1)
                                        {
                                            alreadyLinked = true;
                                            break;
                                        }
                                    }
                                    if (!alreadyLinked)
                                    {
                                        // The nearest pair is chosen over all allowed other groups
                                        // together, so only one link is attempted per try.
                                        foreach (FaceCutPointHolder fcphA in initialGroupings[groupIndex])
                                        {
                                            if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                            {
                                                throw new Exception();
                                            }
                                            if (!linkedPts.Contains(fcphA))
                                            {
                                                foreach (FaceCutPointHolder fcphB in initialGroupings[otherGroupIndex])
                                                {
                                                    float diffX = fcphA.vPosUnfold.X - fcphB.vPosUnfold.X;
                                                    float diffZ = fcphA.vPosUnfold.Z - fcphB.vPosUnfold.Z;
                                                    float distanceSquared = diffX * diffX + diffZ * diffZ;
                                                    if (distanceSquared < nearestDistanceSquared)
                                                    {
                                                        nearestDistanceSquared = distanceSquared;
                                                        nearestPt0 = fcphA;
                                                        nearestPt1 = fcphB;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (nearestPt0 != null)
                        {
                            ArrayList temporaryFcphList0 = new ArrayList();
                            temporaryFcphList0.Add(nearestPt0);
                            ArrayList temporaryFcphList1 = new ArrayList();
                            temporaryFcphList1.Add(nearestPt1);
                            bool temporaryFlag0 = false;
                            // On rejection, the target group's index is stored in the slot for
                            // this try. Any stored value makes the next try ignore existing links.
                            if (!ConnectPickedPts(p, temporaryFcphList0, temporaryFcphList1, polyCutLineUnits, tolerance, ref temporaryFlag0))
                            {
                                if (attempt == 0)
                                {
                                    failedGroupIndex0 = nearestPt1.groupIndex;
                                }
                                if (attempt == 1)
                                {
                                    failedGroupIndex1 = nearestPt1.groupIndex;
                                }
                                if (attempt == 2)
                                {
                                    failedGroupIndex2 = nearestPt1.groupIndex;
                                }
                            }
                        }
                    }
                }
            }

            // Success path: the cut is analysed, and side groups are then connected one line at a
            // time.
            if (!connectingFailed)
            {
                bool stillDisconnected = false;
                if (p != null)
                {
                    ArrayList analyzedCutLines = new ArrayList();
                    int analyzedCount0 = 0;
                    int analyzedCount1 = 0;
                    int analyzedCount2 = 0;
                    ArrayList analyzedGroups;
                    // AnalyzePolygonBooleanCut runs with false as its first argument. Its counts,
                    // lines and groups are held only in locals here.
                    AnalyzePolygonBooleanCut(false, (Component)p.component, p, faceCutPointHolders, analyzedCutLines,
                        ref analyzedCount0, ref analyzedCount1, ref analyzedCount2, out stillDisconnected, out analyzedGroups);
                }
                // The regrouping is rerun with the flag false, and any returned group sets
                // stillDisconnected.
                if (RetrievePolygonFaceCutConnectionGroups(p, faceCutPointHolders, false).Count > 0)
                {
                    stillDisconnected = true;
                }
                // Side groups are rebuilt after each accepted line, and the first group is worked
                // on again. The loop ends when no side group remains or no point of the first one
                // can be connected.
                if (p != null)
                {
                    bool sideConnected;
                    do
                    {
                        ArrayList sideGroups = RetrieveSideGroup(p, faceCutPointHolders);
                        if (sideGroups.Count == 0)
                        {
                            break;
                        }
                        ArrayList sideGroup = (ArrayList)sideGroups[0];
                        sideConnected = false;
                        for (int sideCount = 0; sideCount < sideGroup.Count - 1; sideCount++)
                        {
                            FaceCutPointHolder sidePt = (FaceCutPointHolder)sideGroup[sideCount];
                            // Each point of the side group except the last is tried in order, and
                            // the first accepted point ends the scan. The two reference vectors
                            // are passed as null.
                            if (ConnectPickedPts(p, faceCutPointHolders, sidePt, sideGroup, polyCutLineUnits, tolerance,
                                (ReferenceVector3)null, (ReferenceVector3)null))
                            {
                                sideConnected = true;
                                break;
                            }
                        }
                    } while (sideConnected);
                }
                // true means joining did not fail, including the case where there was nothing to
                // join.
                return true;
            }
            // On failure, CreateConvexCutInfo_Full builds the lines instead, unless the caller
            // supplied its own groups, which are then left as they are. Lines and links made
            // before the failure stay in place.
            if (p != null && initialConnectionGroups == null)
            {
                CreateConvexCutInfo_Full(faceCutPointHolders, p, polyCutLineUnits);
            }
            // false is returned both after the full-line fallback and when caller groups blocked
            // it, so callers cannot tell the two apart from the result alone.
            return false;
        }
    }
}
