/*
 * Adds extra cut links between the face cut point holders of polygon p, working in the XZ plane of
 * their unfolded positions, and then may pass everything on to CreateConvexCutInfo_Full. A first
 * pass extends certain holders that have a single neighbour toward the holder lying most nearly
 * straight ahead. A second pass joins the X and Z extreme holders of each connection group to a
 * holder outside that group. Each proposed link is tested against the segments already in
 * polyCutLineUnits for crossings, touching endpoints and coincident points. Each accepted link is
 * appended to that list, so later proposals are checked against it. The holders' generalFlag and
 * generalFlag2 fields are scratch marks and are overwritten throughout.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using LanlaNor;
using static LanlaNor.AnimationDesign.ModelDesigner;
using SlimDX;


namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// faceCutPointHolders serves both as the set of link sources and as the pool of
        /// candidates, and its order decides processing order and ties. polyCutLineUnits is read as
        /// the set of segments already present and grows in place as links are accepted. Accepted
        /// links are also written into each holder's adjCutPointHolders list in both directions, so
        /// callers see the result through the holders as well as through the list.
        /// </summary>
        private static void CreateConvexCutInfo_Old4(
          ArrayList faceCutPointHolders,
          Polygon p,
          int polyIndex,
          ArrayList polyCutLineUnits)
        {
            // This one distance drives every geometric test below. It is the padding of candidate
            // boxes, the snap range passed to PointSnapsToLine and the limit for two near-points
            // to coincide. One tenth of it is the size under which a candidate segment collapses
            // to a point. It is also handed to each new PolyCutLineUnit, so changing
            // VolumeScaleSnapRange scales all of these together.
            float tolerance = 1000f * My3DUtil.VolumeScaleSnapRange;
            float booleanSnapRange = tolerance;
            // Every holder starts with its adjacency list sorted for p and with preferedConvexLink
            // and convexTestVal reset, whatever an earlier run left in them.
            foreach (FaceCutPointHolder faceCutPointHolder in faceCutPointHolders)
            {
                faceCutPointHolder.SortAdjFaceCutPointHolders(p);
                faceCutPointHolder.preferedConvexLink = (FaceCutPointHolder)null;
                faceCutPointHolder.convexTestVal = float.MaxValue;
            }
            // One flag per holder, index-aligned with faceCutPointHolders, reused as the candidate
            // mask by every search in this method. Each search clears or refills the whole array
            // before using it, so marks from an earlier search do not carry over.
            bool[] arPossibleAdjPts = new bool[faceCutPointHolders.Count];
            // With AddExtraBooleanLine set, every existing adjacency among these holders is first
            // registered as a segment so that later proposals are tested against it. A single
            // holder cannot form a pair, so the step is skipped for fewer than two.
            if (AddExtraBooleanLine && faceCutPointHolders.Count > 1)
            {
                // Here generalFlag means "already visited as a source"; clearing it on all holders
                // first lets the loop below tell visited from unvisited ones.
                foreach (FaceCutPointHolder faceCutPointHolder in faceCutPointHolders)
                    faceCutPointHolder.generalFlag = false;
                foreach (FaceCutPointHolder holder in faceCutPointHolders)
                {
                    // Flagging the holder before scanning its neighbours makes each unordered pair
                    // yield one segment. For adjacent H0 and H1, visiting H0 adds H0-H1; visiting
                    // H1 then finds H0 flagged and adds nothing. A holder listed as its own
                    // neighbour is passed over the same way, and neighbours not in
                    // faceCutPointHolders are ignored.
                    holder.generalFlag = true;
                    foreach (FaceCutPointHolder adjFaceCutPointHolder in FaceCutPointHolder.GetAdjFaceCutPointHolders(holder, p))
                    {
                        if (!adjFaceCutPointHolder.generalFlag && faceCutPointHolders.Contains(adjFaceCutPointHolder))
                        {
                            // These segments pass false as the last PolyCutLineUnit argument,
                            // while every link created later in this method passes true.
                            polyCutLineUnits.Add(new PolyCutLineUnit(holder, adjFaceCutPointHolder, holder.vPosUnfold, adjFaceCutPointHolder.vPosUnfold, tolerance, false));
                        }
                    }
                }
            }
            // In the first pass generalFlag2 marks holders already chosen as a link target; it
            // starts false on all holders.
            for (int index = 0; index < faceCutPointHolders.Count; ++index)
                ((FaceCutPointHolder)faceCutPointHolders[index]).generalFlag2 = false;
            // Holders are visited in list order, so earlier holders choose their targets first and
            // the segments they add constrain the choices of later ones.
            for (int holderIndex = 0; holderIndex < faceCutPointHolders.Count; ++holderIndex)
            {
                FaceCutPointHolder faceCutPointHolder = (FaceCutPointHolder)faceCutPointHolders[holderIndex];
                // A holder chosen earlier as a target does not start a search of its own. This
                // only matters for targets with a higher index than the holder that chose them,
                // because lower indices have already been visited.
                if (!faceCutPointHolder.generalFlag2)
                {
                    ArrayList adjFaceCutPointHolders = FaceCutPointHolder.GetAdjFaceCutPointHolders(faceCutPointHolder, p);
                    // Only dangling holders qualify: those with a face, or with an edge object
                    // whose own edge field is null, that have exactly one neighbour. Because &&
                    // binds tighter than ||, the edge part groups as edge != null && edge.edge ==
                    // null. Holders with zero, two or more neighbours are left alone.
                    if ((faceCutPointHolder.face != null || faceCutPointHolder.edge != null && faceCutPointHolder.edge.edge == null) && adjFaceCutPointHolders.Count == 1)
                    {
                        FaceCutPointHolder fcphAdj = (FaceCutPointHolder)adjFaceCutPointHolders[0];
                        Vector3 vPosUnfold = faceCutPointHolder.vPosUnfold;
                        // awayDir points from the single neighbour toward this holder, the
                        // direction in which the existing line would continue past its loose end.
                        // Example: neighbour at (0,0,0) and holder at (2,0,0) give awayDir
                        // (1,0,0).
                        Vector3 awayDir = vPosUnfold - fcphAdj.vPosUnfold;
                        awayDir.Normalize();
                        for (int candidateIndex = 0; candidateIndex < arPossibleAdjPts.Length; ++candidateIndex)
                            arPossibleAdjPts[candidateIndex] = false;
                        // Every holder except this one and its single neighbour starts as a
                        // candidate, and both branches build the same mask. In the parallel branch
                        // each index falls in exactly one range, so no two workers write the same
                        // slot. The Count < 1 test sends an empty list to the sequential loop,
                        // since Partitioner.Create throws for an empty range.
                        if (AbstractGraphicWindow.MultiThreadingDisabled || faceCutPointHolders.Count < 1)
                        {
                            for (int candidateIndex = 0; candidateIndex < faceCutPointHolders.Count; ++candidateIndex)
                            {
                                FaceCutPointHolder candidate = (FaceCutPointHolder)faceCutPointHolders[candidateIndex];
                                if (candidate != faceCutPointHolder && candidate != fcphAdj)
                                    arPossibleAdjPts[candidateIndex] = true;
                            }
                        }
                        else
                        {
                            Parallel.ForEach(Partitioner.Create(0, faceCutPointHolders.Count), (Action<Tuple<int, int>, ParallelLoopState>)((range, loopState) =>
                            {
                                for (int candidateIndex = range.Item1; candidateIndex < range.Item2; ++candidateIndex)
                                {
                                    FaceCutPointHolder candidate = (FaceCutPointHolder)faceCutPointHolders[candidateIndex];
                                    if (candidate != faceCutPointHolder && candidate != fcphAdj)
                                        arPossibleAdjPts[candidateIndex] = true;
                                }
                            }));
                        }
                        // With no segments recorded yet there is nothing to collide with, so every
                        // candidate stays in the mask and the direction score below alone decides.
                        if (polyCutLineUnits.Count > 0)
                        {
                            for (int candidateIndex = 0; candidateIndex < arPossibleAdjPts.Length; ++candidateIndex)
                            {
                                if (arPossibleAdjPts[candidateIndex])
                                {
                                    FaceCutPointHolder fcphPossible = (FaceCutPointHolder)faceCutPointHolders[candidateIndex];
                                    Vector3 lineStart = faceCutPointHolder.vPosUnfold;
                                    Vector3 lineEnd = fcphPossible.vPosUnfold;
                                    // Crossing the Y axis with the segment (dx, dy, dz) gives (dz,
                                    // 0, -dx), a perpendicular in the XZ plane. Its dot product
                                    // with a point minus lineStart is positive on one side of the
                                    // segment's line, negative on the other and zero on it,
                                    // ignoring Y. The side tests below rely on this sign.
                                    Vector3 crossDir = Vector3.Cross(new Vector3(0.0f, 1f, 0.0f), lineEnd - lineStart);
                                    float minXA = Math.Min(lineStart.X, lineEnd.X);
                                    float maxXA = Math.Max(lineStart.X, lineEnd.X);
                                    float minZA = Math.Min(lineStart.Z, lineEnd.Z);
                                    float maxZA = Math.Max(lineStart.Z, lineEnd.Z);
                                    // A candidate segment shorter than one tenth of tolerance
                                    // along both X and Z is treated as a point, with its box
                                    // centre standing for it. Example: with tolerance 0.01,
                                    // extents of 0.0005 on X and 0.0008 on Z are both under 0.001,
                                    // so isPtA is true.
                                    bool isPtA = (double)maxXA - (double)minXA < (double)tolerance * 0.100000001490116 && (double)maxZA - (double)minZA < (double)tolerance * 0.100000001490116;
                                    // centerA is the centre of the unpadded box, with X in X and Z
                                    // in Y; the padding comes afterwards and does not move it.
                                    // Example: endpoints (0,0,0) and (2,0,1) with tolerance 0.01
                                    // give centre (1, 0.5) and a padded box of X -0.01..2.01 and Z
                                    // -0.01..1.01.
                                    Vector2 centerA = new Vector2((float)((double)minXA + 0.5 * ((double)maxXA - (double)minXA)), (float)((double)minZA + 0.5 * ((double)maxZA - (double)minZA)));
                                    minXA -= tolerance;
                                    maxXA += tolerance;
                                    minZA -= tolerance;
                                    maxZA += tolerance;
                                    // isValid starts true and is only ever set to false, so a
                                    // single conflicting segment is enough to reject the
                                    // candidate.
                                    bool isValid = true;
                                    // The sequential path runs when multithreading is disabled and
                                    // checks each recorded segment in order, leaving the loop at
                                    // the first conflict.
                                    if (AbstractGraphicWindow.MultiThreadingDisabled || polyCutLineUnits.Count < 1)
                                    {
                                        for (int lineIndex = 0; lineIndex < polyCutLineUnits.Count; ++lineIndex)
                                        {
                                            PolyCutLineUnit polyCutLineUnit = (PolyCutLineUnit)polyCutLineUnits[lineIndex];
                                            FaceCutPointHolder fcphA = polyCutLineUnit.fcphA;
                                            FaceCutPointHolder fcphB = polyCutLineUnit.fcphB;
                                            // Segments that share an endpoint with the candidate
                                            // are skipped, because they always meet it at that
                                            // shared point and would otherwise count as touching.
                                            if (fcphA != faceCutPointHolder && fcphA != fcphPossible && fcphB != faceCutPointHolder && fcphB != fcphPossible)
                                            {
                                                Vector3 dirA = My3DUtil.NormalizeVector3(faceCutPointHolder.vPosUnfold - fcphPossible.vPosUnfold);
                                                Vector3 dirB = My3DUtil.NormalizeVector3(fcphA.vPosUnfold - fcphB.vPosUnfold);
                                                // Segments within 0.1 degree of parallel to the
                                                // candidate, in either direction, are ignored; the
                                                // cut-off is |dot| above cos(0.1°), about 0.9999985.
                                                // A direction equal to Vector3.Zero also skips the
                                                // segment. The group pass below has no such parallel
                                                // skip.
                                                if (!(dirA == Vector3.Zero) && !(dirB == Vector3.Zero) && !(Math.Abs(Vector3.Dot(dirA, dirB)) > (float)Math.Cos((double)LanlaNor.Geometry.DegreeToRadian(0.1f))))
                                                {
                                                    bool overlaps = true;
                                                    float minXB = polyCutLineUnit.minX;
                                                    float maxXB = polyCutLineUnit.maxX;
                                                    float minZB = polyCutLineUnit.minZ;
                                                    float maxZB = polyCutLineUnit.maxZ;
                                                    // This box test clears overlaps only when the padded
                                                    // candidate box and the segment's stored box are
                                                    // apart on both X and Z. The centre-distance test on
                                                    // the next line clears it when they are apart on
                                                    // either axis.
                                                    if ((double)maxXA < (double)minXB || (double)maxXB < (double)minXA)
                                                    {
                                                        if ((double)maxZA < (double)minZB || (double)maxZB < (double)minZA)
                                                            overlaps = false;
                                                    }
                                                    // Two boxes overlap on an axis when their centres
                                                    // are at most half the sum of their sizes apart; the
                                                    // factor 0.6 instead of 0.5 leaves some slack.
                                                    // Example: sizes 2 and 1 on X sum to 3, so centres
                                                    // up to 1.8 apart keep overlaps and centres 2.0
                                                    // apart clear it. The candidate's size here includes
                                                    // its padding.
                                                    if (overlaps && ((double)Math.Abs(centerA.X - polyCutLineUnit.center.X) > 0.600000023841858 * ((double)maxXA - (double)minXA + (double)maxXB - (double)minXB) || (double)Math.Abs(centerA.Y - polyCutLineUnit.center.Y) > 0.600000023841858 * ((double)maxZA - (double)minZA + (double)maxZB - (double)minZB)))
                                                        overlaps = false;
                                                    if (overlaps)
                                                    {
                                                        // The tests split by shape: point against point,
                                                        // point against segment, segment against point, and
                                                        // segment against segment.
                                                        if (isPtA)
                                                        {
                                                            if (polyCutLineUnit.isPt)
                                                            {
                                                                // Two near-points conflict when their centres lie
                                                                // within tolerance of each other on both X and Z.
                                                                if ((double)Math.Abs(centerA.X - polyCutLineUnit.center.X) < (double)tolerance && (double)Math.Abs(centerA.Y - polyCutLineUnit.center.Y) < (double)tolerance)
                                                                {
                                                                    isValid = false;
                                                                    break;
                                                                }
                                                            }
                                                            else if ((double)lineStart.X > (double)minXB && (double)lineStart.X < (double)maxXB && ((double)lineStart.Z > (double)minZB && (double)lineStart.Z < (double)maxZB) && My3DUtil.PointSnapsToLine(lineStart, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out float _))
                                                            {
                                                                // A point candidate conflicts with a segment when
                                                                // its start lies strictly inside that segment's
                                                                // stored box and PointSnapsToLine reports it within
                                                                // booleanSnapRange of the segment. The next branch
                                                                // checks its end the same way.
                                                                isValid = false;
                                                                break;
                                                            }
                                                            else if ((double)lineEnd.X > (double)minXB && (double)lineEnd.X < (double)maxXB && ((double)lineEnd.Z > (double)minZB && (double)lineEnd.Z < (double)maxZB) && My3DUtil.PointSnapsToLine(lineEnd, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out float _))
                                                            {
                                                                isValid = false;
                                                                break;
                                                            }
                                                        }
                                                        else if (polyCutLineUnit.isPt)
                                                        {
                                                            // For a segment candidate against a near-point
                                                            // segment the roles swap: the existing endpoints are
                                                            // tested against the candidate, with the padded
                                                            // candidate box as the coarse filter.
                                                            if ((double)fcphA.vPosUnfold.X > (double)minXA && (double)fcphA.vPosUnfold.X < (double)maxXA && ((double)fcphA.vPosUnfold.Z > (double)minZA && (double)fcphA.vPosUnfold.Z < (double)maxZA) && My3DUtil.PointSnapsToLine(fcphA.vPosUnfold, lineStart, lineEnd, booleanSnapRange, true, out float _))
                                                            {
                                                                isValid = false;
                                                                break;
                                                            }
                                                            else if ((double)fcphB.vPosUnfold.X > (double)minXA && (double)fcphB.vPosUnfold.X < (double)maxXA && ((double)fcphB.vPosUnfold.Z > (double)minZA && (double)fcphB.vPosUnfold.Z < (double)maxZA) && My3DUtil.PointSnapsToLine(fcphB.vPosUnfold, lineStart, lineEnd, booleanSnapRange, true, out float _))
                                                            {
                                                                isValid = false;
                                                                break;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Strict crossing test. sideA and sideB put the
                                                            // existing endpoints on opposite sides of the
                                                            // candidate, and sideC and sideD put the candidate
                                                            // endpoints on opposite sides of the existing
                                                            // segment. Both products negative means the two
                                                            // cross in XZ. Example: candidate (0,0,0)-(2,0,0)
                                                            // and existing (1,0,-1)-(1,0,1) give sideA 2, sideB
                                                            // -2, sideC -2 and sideD 2, so both products are -4
                                                            // and the candidate is rejected.
                                                            double sideA = Vector3.Dot(fcphA.vPosUnfold - lineStart, crossDir);
                                                            float sideB = Vector3.Dot(fcphB.vPosUnfold - lineStart, crossDir);
                                                            Vector3 lineCrossDir = Vector3.Cross(new Vector3(0.0f, 1f, 0.0f), fcphB.vPosUnfold - fcphA.vPosUnfold);
                                                            double sideC = Vector3.Dot(lineStart - fcphA.vPosUnfold, lineCrossDir);
                                                            double sideD = Vector3.Dot(lineEnd - fcphA.vPosUnfold, lineCrossDir);
                                                            if (sideA * (double)sideB < 0.0 && sideC * sideD < 0.0)
                                                            {
                                                                isValid = false;
                                                                break;
                                                            }
                                                            else if (isValid)
                                                            {
                                                                // A zero side product, an endpoint lying on the
                                                                // other line, escapes the strict test. These four
                                                                // snap checks catch such touching and T-shaped
                                                                // contacts: each candidate endpoint against the
                                                                // existing segment, then each existing endpoint
                                                                // against the candidate.
                                                                if ((double)lineStart.X > (double)minXB && (double)lineStart.X < (double)maxXB && ((double)lineStart.Z > (double)minZB && (double)lineStart.Z < (double)maxZB) && My3DUtil.PointSnapsToLine(lineStart, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out float _))
                                                                {
                                                                    isValid = false;
                                                                    break;
                                                                }
                                                                else if ((double)lineEnd.X > (double)minXB && (double)lineEnd.X < (double)maxXB && ((double)lineEnd.Z > (double)minZB && (double)lineEnd.Z < (double)maxZB) && My3DUtil.PointSnapsToLine(lineEnd, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out float _))
                                                                {
                                                                    isValid = false;
                                                                    break;
                                                                }
                                                                else if ((double)fcphA.vPosUnfold.X > (double)minXA && (double)fcphA.vPosUnfold.X < (double)maxXA && ((double)fcphA.vPosUnfold.Z > (double)minZA && (double)fcphA.vPosUnfold.Z < (double)maxZA) && My3DUtil.PointSnapsToLine(fcphA.vPosUnfold, lineStart, lineEnd, booleanSnapRange, true, out float _))
                                                                {
                                                                    isValid = false;
                                                                    break;
                                                                }
                                                                else if ((double)fcphB.vPosUnfold.X > (double)minXA && (double)fcphB.vPosUnfold.X < (double)maxXA && ((double)fcphB.vPosUnfold.Z > (double)minZA && (double)fcphB.vPosUnfold.Z < (double)maxZA) && My3DUtil.PointSnapsToLine(fcphB.vPosUnfold, lineStart, lineEnd, booleanSnapRange, true, out float _))
                                                                {
                                                                    isValid = false;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (!isValid)
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // The parallel branch runs the same tests over chunks of
                                        // polyCutLineUnits. Each return below ends only the
                                        // current chunk's delegate, and other chunks go on.
                                        // isValid is a captured local shared by all workers and is
                                        // only ever written false, so once Parallel.ForEach
                                        // returns it is false if any chunk found a conflict.
                                        Parallel.ForEach(Partitioner.Create(0, polyCutLineUnits.Count), (Action<Tuple<int, int>, ParallelLoopState>)((range, loopState) =>
                                        {
                                            for (int lineIndex = range.Item1; lineIndex < range.Item2; ++lineIndex)
                                            {
                                                PolyCutLineUnit polyCutLineUnit = (PolyCutLineUnit)polyCutLineUnits[lineIndex];
                                                FaceCutPointHolder fcphA = polyCutLineUnit.fcphA;
                                                FaceCutPointHolder fcphB = polyCutLineUnit.fcphB;
                                                if (fcphA != faceCutPointHolder && fcphA != fcphPossible && fcphB != faceCutPointHolder && fcphB != fcphPossible)
                                                {
                                                    Vector3 dirA = My3DUtil.NormalizeVector3(faceCutPointHolder.vPosUnfold - fcphPossible.vPosUnfold);
                                                    Vector3 dirB = My3DUtil.NormalizeVector3(fcphA.vPosUnfold - fcphB.vPosUnfold);
                                                    if (!(dirA == Vector3.Zero) && !(dirB == Vector3.Zero) && !(Math.Abs(Vector3.Dot(dirA, dirB)) > (float)Math.Cos((double)LanlaNor.Geometry.DegreeToRadian(0.1f))))
                                                    {
                                                        bool overlaps = true;
                                                        float minXB = polyCutLineUnit.minX;
                                                        float maxXB = polyCutLineUnit.maxX;
                                                        float minZB = polyCutLineUnit.minZ;
                                                        float maxZB = polyCutLineUnit.maxZ;
                                                        if ((double)maxXA < (double)minXB || (double)maxXB < (double)minXA)
                                                        {
                                                            if ((double)maxZA < (double)minZB || (double)maxZB < (double)minZA)
                                                                overlaps = false;
                                                        }
                                                        if (overlaps && ((double)Math.Abs(centerA.X - polyCutLineUnit.center.X) > 0.600000023841858 * ((double)maxXA - (double)minXA + (double)maxXB - (double)minXB) || (double)Math.Abs(centerA.Y - polyCutLineUnit.center.Y) > 0.600000023841858 * ((double)maxZA - (double)minZA + (double)maxZB - (double)minZB)))
                                                            overlaps = false;
                                                        if (overlaps)
                                                        {
                                                            if (isPtA)
                                                            {
                                                                if (polyCutLineUnit.isPt)
                                                                {
                                                                    if ((double)Math.Abs(centerA.X - polyCutLineUnit.center.X) < (double)tolerance && (double)Math.Abs(centerA.Y - polyCutLineUnit.center.Y) < (double)tolerance)
                                                                    {
                                                                        isValid = false;
                                                                        return;
                                                                    }
                                                                }
                                                                else if ((double)lineStart.X > (double)minXB && (double)lineStart.X < (double)maxXB && ((double)lineStart.Z > (double)minZB && (double)lineStart.Z < (double)maxZB) && My3DUtil.PointSnapsToLine(lineStart, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out float _))
                                                                {
                                                                    isValid = false;
                                                                    return;
                                                                }
                                                                else if ((double)lineEnd.X > (double)minXB && (double)lineEnd.X < (double)maxXB && ((double)lineEnd.Z > (double)minZB && (double)lineEnd.Z < (double)maxZB) && My3DUtil.PointSnapsToLine(lineEnd, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out float _))
                                                                {
                                                                    isValid = false;
                                                                    return;
                                                                }
                                                            }
                                                            else if (polyCutLineUnit.isPt)
                                                            {
                                                                if ((double)fcphA.vPosUnfold.X > (double)minXA && (double)fcphA.vPosUnfold.X < (double)maxXA && ((double)fcphA.vPosUnfold.Z > (double)minZA && (double)fcphA.vPosUnfold.Z < (double)maxZA) && My3DUtil.PointSnapsToLine(fcphA.vPosUnfold, lineStart, lineEnd, booleanSnapRange, true, out float _))
                                                                {
                                                                    isValid = false;
                                                                    return;
                                                                }
                                                                else if ((double)fcphB.vPosUnfold.X > (double)minXA && (double)fcphB.vPosUnfold.X < (double)maxXA && ((double)fcphB.vPosUnfold.Z > (double)minZA && (double)fcphB.vPosUnfold.Z < (double)maxZA) && My3DUtil.PointSnapsToLine(fcphB.vPosUnfold, lineStart, lineEnd, booleanSnapRange, true, out float _))
                                                                {
                                                                    isValid = false;
                                                                    return;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                double sideA = Vector3.Dot(fcphA.vPosUnfold - lineStart, crossDir);
                                                                float sideB = Vector3.Dot(fcphB.vPosUnfold - lineStart, crossDir);
                                                                Vector3 lineCrossDir = Vector3.Cross(new Vector3(0.0f, 1f, 0.0f), fcphB.vPosUnfold - fcphA.vPosUnfold);
                                                                double sideC = Vector3.Dot(lineStart - fcphA.vPosUnfold, lineCrossDir);
                                                                double sideD = Vector3.Dot(lineEnd - fcphA.vPosUnfold, lineCrossDir);
                                                                if (sideA * (double)sideB < 0.0 && sideC * sideD < 0.0)
                                                                {
                                                                    isValid = false;
                                                                    return;
                                                                }
                                                                else if (isValid)
                                                                {
                                                                    // Here isValid may already be false because another
                                                                    // worker rejected the candidate, in which case these
                                                                    // snap checks are skipped; the candidate is rejected
                                                                    // either way.
                                                                    if ((double)lineStart.X > (double)minXB && (double)lineStart.X < (double)maxXB && ((double)lineStart.Z > (double)minZB && (double)lineStart.Z < (double)maxZB) && My3DUtil.PointSnapsToLine(lineStart, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out float _))
                                                                    {
                                                                        isValid = false;
                                                                        return;
                                                                    }
                                                                    else if ((double)lineEnd.X > (double)minXB && (double)lineEnd.X < (double)maxXB && ((double)lineEnd.Z > (double)minZB && (double)lineEnd.Z < (double)maxZB) && My3DUtil.PointSnapsToLine(lineEnd, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out float _))
                                                                    {
                                                                        isValid = false;
                                                                        return;
                                                                    }
                                                                    else if ((double)fcphA.vPosUnfold.X > (double)minXA && (double)fcphA.vPosUnfold.X < (double)maxXA && ((double)fcphA.vPosUnfold.Z > (double)minZA && (double)fcphA.vPosUnfold.Z < (double)maxZA) && My3DUtil.PointSnapsToLine(fcphA.vPosUnfold, lineStart, lineEnd, booleanSnapRange, true, out float _))
                                                                    {
                                                                        isValid = false;
                                                                        return;
                                                                    }
                                                                    else if ((double)fcphB.vPosUnfold.X > (double)minXA && (double)fcphB.vPosUnfold.X < (double)maxXA && ((double)fcphB.vPosUnfold.Z > (double)minZA && (double)fcphB.vPosUnfold.Z < (double)maxZA) && My3DUtil.PointSnapsToLine(fcphB.vPosUnfold, lineStart, lineEnd, booleanSnapRange, true, out float _))
                                                                    {
                                                                        isValid = false;
                                                                        return;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                // Reading the shared flag lets a chunk stop early
                                                // once another worker has rejected the candidate.
                                                if (!isValid)
                                                    break;
                                            }
                                        }));
                                    }
                                    // A rejected candidate leaves the mask and cannot be chosen
                                    // below.
                                    if (!isValid)
                                        arPossibleAdjPts[candidateIndex] = false;
                                }
                            }
                        }
                        // Of the surviving candidates, the one whose direction from this holder
                        // best matches awayDir wins, the one most nearly straight ahead of the
                        // loose end; distance plays no part. bestDot starts at float.MinValue so
                        // the first valid candidate is taken, and strict > keeps the lowest index
                        // on ties. Example: with awayDir (1,0,0), direction (0.8,0,0.6) scores 0.8
                        // and beats direction (0,0,1), which scores 0.
                        FaceCutPointHolder bestHolder = (FaceCutPointHolder)null;
                        float bestDot = float.MinValue;
                        for (int candidateIndex = 0; candidateIndex < arPossibleAdjPts.Length; ++candidateIndex)
                        {
                            if (arPossibleAdjPts[candidateIndex])
                            {
                                FaceCutPointHolder candidateHolder = (FaceCutPointHolder)faceCutPointHolders[candidateIndex];
                                Vector3 candidatePos = candidateHolder.vPosUnfold;
                                Vector3 candidateDir = candidatePos - vPosUnfold;
                                candidateDir.Normalize();
                                float dot = Vector3.Dot(awayDir, candidateDir);
                                if ((double)dot > (double)bestDot)
                                {
                                    bestHolder = candidateHolder;
                                    bestDot = dot;
                                }
                            }
                        }
                        // With no valid candidate the loose end stays as it is.
                        if (bestHolder != null)
                        {
                            // The target is marked even when the two are already linked, so it
                            // will not start a search of its own later in this pass.
                            bestHolder.generalFlag2 = true;
                            // The link is added only if missing. It goes into both adjacency
                            // lists, both lists are re-sorted for p, and the new segment joins
                            // polyCutLineUnits so every later candidate in this method is tested
                            // against it.
                            if (!faceCutPointHolder.adjCutPointHolders.Contains(bestHolder))
                            {
                                faceCutPointHolder.adjCutPointHolders.Add(bestHolder);
                                bestHolder.adjCutPointHolders.Add(faceCutPointHolder);
                                faceCutPointHolder.SortAdjFaceCutPointHolders(p);
                                bestHolder.SortAdjFaceCutPointHolders(p);
                                polyCutLineUnits.Add(new PolyCutLineUnit(faceCutPointHolder, bestHolder, faceCutPointHolder.vPosUnfold, bestHolder.vPosUnfold, tolerance, true));
                            }
                        }
                    }
                }
            }
            // generalFlag2 is reused by the group pass to mean "already joined by a group link",
            // so it is reset on all holders.
            for (int groupIndex = 0; groupIndex < faceCutPointHolders.Count; ++groupIndex)
                ((FaceCutPointHolder)faceCutPointHolders[groupIndex]).generalFlag2 = false;

            // Connection groups are fetched once, before any group link is added, so the extremes
            // below describe the groups as they stand after the first pass. With no groups the
            // second pass is skipped.
            ArrayList internalHolderGrps = Util.RetrievePolygonFaceCutConnectionGroups(p, faceCutPointHolders, false);
            if (internalHolderGrps.Count != 0)
            {
                FaceCutPointHolder[][] fcphInternalHolderGrps = new FaceCutPointHolder[internalHolderGrps.Count][];
                for (int groupIndex = 0; groupIndex < internalHolderGrps.Count; ++groupIndex)
                {
                    // Each group gets four slots: lowest X, highest X, lowest Z and highest Z.
                    // Strict comparisons keep the earliest holder on ties, and one holder may fill
                    // several slots; a single-holder group puts that holder in all four. group[0]
                    // is read first, so every group must be non-empty or the ArrayList indexer
                    // throws.
                    fcphInternalHolderGrps[groupIndex] = new FaceCutPointHolder[4];
                    ArrayList group = (ArrayList)internalHolderGrps[groupIndex];
                    FaceCutPointHolder minXHolder = (FaceCutPointHolder)group[0];
                    FaceCutPointHolder maxXHolder = (FaceCutPointHolder)group[0];
                    FaceCutPointHolder minZHolder = (FaceCutPointHolder)group[0];
                    FaceCutPointHolder maxZHolder = (FaceCutPointHolder)group[0];
                    foreach (FaceCutPointHolder holder in group)
                    {
                        if ((double)minXHolder.vPosUnfold.X > (double)holder.vPosUnfold.X)
                            minXHolder = holder;
                        if ((double)maxXHolder.vPosUnfold.X < (double)holder.vPosUnfold.X)
                            maxXHolder = holder;
                        if ((double)minZHolder.vPosUnfold.Z > (double)holder.vPosUnfold.Z)
                            minZHolder = holder;
                        if ((double)maxZHolder.vPosUnfold.Z < (double)holder.vPosUnfold.Z)
                            maxZHolder = holder;
                    }
                    fcphInternalHolderGrps[groupIndex][0] = minXHolder;
                    fcphInternalHolderGrps[groupIndex][1] = maxXHolder;
                    fcphInternalHolderGrps[groupIndex][2] = minZHolder;
                    fcphInternalHolderGrps[groupIndex][3] = maxZHolder;
                }
                // Groups are handled in order, and generalFlag2 is not reset between them, so a
                // holder linked for one group is skipped when it shows up again as an extreme of a
                // later one.
                for (int groupIndex = 0; groupIndex < internalHolderGrps.Count; ++groupIndex)
                {
                    ArrayList group = (ArrayList)internalHolderGrps[groupIndex];
                    // generalFlag now means "outside the current group": it is set on every holder
                    // and then cleared on the group's members. Only flagged holders can be
                    // candidates, so a group link always leads to a holder in another group or in
                    // none.
                    foreach (object faceCutPointHolder in faceCutPointHolders)
                        ((FaceCutPointHolder)faceCutPointHolder).generalFlag = true;
                    foreach (FaceCutPointHolder groupHolder in group)
                        groupHolder.generalFlag = false;
                    foreach (FaceCutPointHolder fcph in fcphInternalHolderGrps[groupIndex])
                    {
                        // A holder already joined by a group link, as source or as target, is
                        // skipped. This also keeps a holder that fills several extreme slots from
                        // being linked once per slot.
                        if (!fcph.generalFlag2)
                        {
                            ArrayList adjFaceCutPointHolders = FaceCutPointHolder.GetAdjFaceCutPointHolders(fcph, p);
                            // Only internal cut points with more than one neighbour are joined,
                            // and only while AddExtraBooleanLine is set.
                            if (fcph.IsInternalCutPoint && adjFaceCutPointHolders.Count > 1)
                            {
                                // After this sort, adjCutPointHolders holds fcph's neighbours in
                                // the order SortAdjFaceCutPointHolders defines for p, so
                                // neighbouring indices are neighbouring lines.
                                fcph.SortAdjFaceCutPointHolders(p);
                                if (AddExtraBooleanLine)
                                {
                                    // Every path through this loop body ends in break, so only
                                    // adjIndex 0 runs. prevAdj and nextAdj are therefore the first
                                    // two neighbours in sorted order; with a single entry in
                                    // adjCutPointHolders the modulo makes them the same holder.
                                    for (int adjIndex = 0; adjIndex < adjFaceCutPointHolders.Count; ++adjIndex)
                                    {
                                        FaceCutPointHolder prevAdj = (FaceCutPointHolder)fcph.adjCutPointHolders[adjIndex];
                                        FaceCutPointHolder nextAdj = (FaceCutPointHolder)fcph.adjCutPointHolders[(adjIndex + 1) % fcph.adjCutPointHolders.Count];
                                        // prevDir and nextDir are unit directions from fcph toward
                                        // those two neighbours, the existing lines the new link is
                                        // scored against.
                                        Vector3 prevDir = prevAdj.vPosUnfold - fcph.vPosUnfold;
                                        prevDir.Normalize();
                                        Vector3 nextDir = nextAdj.vPosUnfold - fcph.vPosUnfold;
                                        nextDir.Normalize();
                                        for (int candidateIndex = 0; candidateIndex < arPossibleAdjPts.Length; ++candidateIndex)
                                            arPossibleAdjPts[candidateIndex] = false;
                                        // Candidate marking mirrors the first pass, except that a
                                        // candidate must lie outside the current group
                                        // (generalFlag) instead of merely not being the holder's
                                        // neighbour.
                                        if (AbstractGraphicWindow.MultiThreadingDisabled || faceCutPointHolders.Count < 1)
                                        {
                                            for (int candidateIndex = 0; candidateIndex < faceCutPointHolders.Count; ++candidateIndex)
                                            {
                                                FaceCutPointHolder candidate = (FaceCutPointHolder)faceCutPointHolders[candidateIndex];
                                                if (candidate != fcph && candidate.generalFlag)
                                                    arPossibleAdjPts[candidateIndex] = true;
                                            }
                                        }
                                        else
                                        {
                                            Parallel.ForEach(Partitioner.Create(0, faceCutPointHolders.Count), (Action<Tuple<int, int>, ParallelLoopState>)((range, loopState) =>
                                            {
                                                for (int candidateIndex = range.Item1; candidateIndex < range.Item2; ++candidateIndex)
                                                {
                                                    FaceCutPointHolder candidate = (FaceCutPointHolder)faceCutPointHolders[candidateIndex];
                                                    if (candidate != fcph && candidate.generalFlag)
                                                        arPossibleAdjPts[candidateIndex] = true;
                                                }
                                            }));
                                        }
                                        // The segment filter repeats the first pass with fcph and
                                        // fcphPossible as endpoints, but without the 0.1 degree
                                        // parallel skip, so nearly parallel segments also go
                                        // through the overlap and touch checks.
                                        if (polyCutLineUnits.Count > 0)
                                        {
                                            for (int candidateIndex = 0; candidateIndex < arPossibleAdjPts.Length; ++candidateIndex)
                                            {
                                                if (arPossibleAdjPts[candidateIndex])
                                                {
                                                    FaceCutPointHolder fcphPossible = (FaceCutPointHolder)faceCutPointHolders[candidateIndex];
                                                    Vector3 lineStart = fcph.vPosUnfold;
                                                    Vector3 lineEnd = fcphPossible.vPosUnfold;
                                                    Vector3 crossDir = Vector3.Cross(new Vector3(0.0f, 1f, 0.0f), lineEnd - lineStart);
                                                    float minXA = Math.Min(lineStart.X, lineEnd.X);
                                                    float maxXA = Math.Max(lineStart.X, lineEnd.X);
                                                    float minZA = Math.Min(lineStart.Z, lineEnd.Z);
                                                    float maxZA = Math.Max(lineStart.Z, lineEnd.Z);
                                                    // Same point collapse, centre and padded box as in
                                                    // the first pass, here for the segment from fcph to
                                                    // fcphPossible.
                                                    bool isPtA = (double)maxXA - (double)minXA < (double)tolerance * 0.100000001490116 && (double)maxZA - (double)minZA < (double)tolerance * 0.100000001490116;
                                                    Vector2 centerA = new Vector2((float)((double)minXA + 0.5 * ((double)maxXA - (double)minXA)), (float)((double)minZA + 0.5 * ((double)maxZA - (double)minZA)));
                                                    minXA -= tolerance;
                                                    maxXA += tolerance;
                                                    minZA -= tolerance;
                                                    maxZA += tolerance;
                                                    bool isValid = true;
                                                    if (AbstractGraphicWindow.MultiThreadingDisabled || polyCutLineUnits.Count < 1)
                                                    {
                                                        for (int lineIndex = 0; lineIndex < polyCutLineUnits.Count; ++lineIndex)
                                                        {
                                                            PolyCutLineUnit polyCutLineUnit = (PolyCutLineUnit)polyCutLineUnits[lineIndex];
                                                            FaceCutPointHolder fcphA = polyCutLineUnit.fcphA;
                                                            FaceCutPointHolder fcphB = polyCutLineUnit.fcphB;
                                                            if (fcphA != fcph && fcphA != fcphPossible && fcphB != fcph && fcphB != fcphPossible)
                                                            {
                                                                bool overlaps = true;
                                                                float minXB = polyCutLineUnit.minX;
                                                                float maxXB = polyCutLineUnit.maxX;
                                                                float minZB = polyCutLineUnit.minZ;
                                                                float maxZB = polyCutLineUnit.maxZ;
                                                                if ((double)maxXA < (double)minXB || (double)maxXB < (double)minXA)
                                                                {
                                                                    if ((double)maxZA < (double)minZB || (double)maxZB < (double)minZA)
                                                                        overlaps = false;
                                                                }
                                                                if (overlaps && ((double)Math.Abs(centerA.X - polyCutLineUnit.center.X) > 0.600000023841858 * ((double)maxXA - (double)minXA + (double)maxXB - (double)minXB) || (double)Math.Abs(centerA.Y - polyCutLineUnit.center.Y) > 0.600000023841858 * ((double)maxZA - (double)minZA + (double)maxZB - (double)minZB)))
                                                                    overlaps = false;
                                                                if (overlaps)
                                                                {
                                                                    if (isPtA)
                                                                    {
                                                                        if (polyCutLineUnit.isPt)
                                                                        {
                                                                            if ((double)Math.Abs(centerA.X - polyCutLineUnit.center.X) < (double)tolerance && (double)Math.Abs(centerA.Y - polyCutLineUnit.center.Y) < (double)tolerance)
                                                                            {
                                                                                isValid = false;
                                                                                break;
                                                                            }
                                                                        }
                                                                        else if ((double)fcph.vPosUnfold.X > (double)minXB && (double)fcph.vPosUnfold.X < (double)maxXB && ((double)fcph.vPosUnfold.Z > (double)minZB && (double)fcph.vPosUnfold.Z < (double)maxZB) && My3DUtil.PointSnapsToLine(fcph.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out float _))
                                                                        {
                                                                            isValid = false;
                                                                            break;
                                                                        }
                                                                        else if ((double)fcphPossible.vPosUnfold.X > (double)minXB && (double)fcphPossible.vPosUnfold.X < (double)maxXB && ((double)fcphPossible.vPosUnfold.Z > (double)minZB && (double)fcphPossible.vPosUnfold.Z < (double)maxZB) && My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out float _))
                                                                        {
                                                                            isValid = false;
                                                                            break;
                                                                        }
                                                                    }
                                                                    else if (polyCutLineUnit.isPt)
                                                                    {
                                                                        if ((double)fcphA.vPosUnfold.X > (double)minXA && (double)fcphA.vPosUnfold.X < (double)maxXA && ((double)fcphA.vPosUnfold.Z > (double)minZA && (double)fcphA.vPosUnfold.Z < (double)maxZA) && My3DUtil.PointSnapsToLine(fcphA.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out float _))
                                                                        {
                                                                            isValid = false;
                                                                            break;
                                                                        }
                                                                        else if ((double)fcphB.vPosUnfold.X > (double)minXA && (double)fcphB.vPosUnfold.X < (double)maxXA && ((double)fcphB.vPosUnfold.Z > (double)minZA && (double)fcphB.vPosUnfold.Z < (double)maxZA) && My3DUtil.PointSnapsToLine(fcphB.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out float _))
                                                                        {
                                                                            isValid = false;
                                                                            break;
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // Same strict crossing test as in the first pass,
                                                                        // with fcph and fcphPossible as the candidate's
                                                                        // endpoints.
                                                                        double sideA = Vector3.Dot(fcphA.vPosUnfold - fcph.vPosUnfold, crossDir);
                                                                        double sideB = Vector3.Dot(fcphB.vPosUnfold - fcph.vPosUnfold, crossDir);
                                                                        Vector3 lineCrossDir = Vector3.Cross(new Vector3(0.0f, 1f, 0.0f), fcphB.vPosUnfold - fcphA.vPosUnfold);
                                                                        double sideC = Vector3.Dot(fcph.vPosUnfold - fcphA.vPosUnfold, lineCrossDir);
                                                                        double sideD = Vector3.Dot(fcphPossible.vPosUnfold - fcphA.vPosUnfold, lineCrossDir);
                                                                        if (sideA * sideB < 0.0 && sideC * sideD < 0.0)
                                                                        {
                                                                            isValid = false;
                                                                            break;
                                                                        }
                                                                        else if (isValid)
                                                                        {
                                                                            if ((double)fcph.vPosUnfold.X > (double)minXB && (double)fcph.vPosUnfold.X < (double)maxXB && ((double)fcph.vPosUnfold.Z > (double)minZB && (double)fcph.vPosUnfold.Z < (double)maxZB) && My3DUtil.PointSnapsToLine(fcph.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out float _))
                                                                            {
                                                                                isValid = false;
                                                                                break;
                                                                            }
                                                                            else if ((double)fcphPossible.vPosUnfold.X > (double)minXB && (double)fcphPossible.vPosUnfold.X < (double)maxXB && ((double)fcphPossible.vPosUnfold.Z > (double)minZB && (double)fcphPossible.vPosUnfold.Z < (double)maxZB) && My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out float _))
                                                                            {
                                                                                isValid = false;
                                                                                break;
                                                                            }
                                                                            else if ((double)fcphA.vPosUnfold.X > (double)minXA && (double)fcphA.vPosUnfold.X < (double)maxXA && ((double)fcphA.vPosUnfold.Z > (double)minZA && (double)fcphA.vPosUnfold.Z < (double)maxZA) && My3DUtil.PointSnapsToLine(fcphA.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out float _))
                                                                            {
                                                                                isValid = false;
                                                                                break;
                                                                            }
                                                                            else if ((double)fcphB.vPosUnfold.X > (double)minXA && (double)fcphB.vPosUnfold.X < (double)maxXA && ((double)fcphB.vPosUnfold.Z > (double)minZA && (double)fcphB.vPosUnfold.Z < (double)maxZA) && My3DUtil.PointSnapsToLine(fcphB.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out float _))
                                                                            {
                                                                                isValid = false;
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            if (!isValid)
                                                                break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // As in the first pass, each return ends only its
                                                        // own chunk. Parallel.ForEach blocks until every
                                                        // chunk finishes, so the checks after it see the
                                                        // final value of the shared isValid.
                                                        Parallel.ForEach(Partitioner.Create(0, polyCutLineUnits.Count), (Action<Tuple<int, int>, ParallelLoopState>)((range, loopState) =>
                                                        {
                                                            for (int lineIndex = range.Item1; lineIndex < range.Item2; ++lineIndex)
                                                            {
                                                                PolyCutLineUnit polyCutLineUnit = (PolyCutLineUnit)polyCutLineUnits[lineIndex];
                                                                FaceCutPointHolder fcphA = polyCutLineUnit.fcphA;
                                                                FaceCutPointHolder fcphB = polyCutLineUnit.fcphB;
                                                                if (fcphA != fcph && fcphA != fcphPossible && fcphB != fcph && fcphB != fcphPossible)
                                                                {
                                                                    bool overlaps = true;
                                                                    float minXB = polyCutLineUnit.minX;
                                                                    float maxXB = polyCutLineUnit.maxX;
                                                                    float minZB = polyCutLineUnit.minZ;
                                                                    float maxZB = polyCutLineUnit.maxZ;
                                                                    if ((double)maxXA < (double)minXB || (double)maxXB < (double)minXA)
                                                                    {
                                                                        if ((double)maxZA < (double)minZB || (double)maxZB < (double)minZA)
                                                                            overlaps = false;
                                                                    }
                                                                    if (overlaps && ((double)Math.Abs(centerA.X - polyCutLineUnit.center.X) > 0.600000023841858 * ((double)maxXA - (double)minXA + (double)maxXB - (double)minXB) || (double)Math.Abs(centerA.Y - polyCutLineUnit.center.Y) > 0.600000023841858 * ((double)maxZA - (double)minZA + (double)maxZB - (double)minZB)))
                                                                        overlaps = false;
                                                                    if (overlaps)
                                                                    {
                                                                        if (isPtA)
                                                                        {
                                                                            if (polyCutLineUnit.isPt)
                                                                            {
                                                                                if ((double)Math.Abs(centerA.X - polyCutLineUnit.center.X) < (double)tolerance && (double)Math.Abs(centerA.Y - polyCutLineUnit.center.Y) < (double)tolerance)
                                                                                {
                                                                                    isValid = false;
                                                                                    return;
                                                                                }
                                                                            }
                                                                            else if ((double)fcph.vPosUnfold.X > (double)minXB && (double)fcph.vPosUnfold.X < (double)maxXB && ((double)fcph.vPosUnfold.Z > (double)minZB && (double)fcph.vPosUnfold.Z < (double)maxZB) && My3DUtil.PointSnapsToLine(fcph.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out float _))
                                                                            {
                                                                                isValid = false;
                                                                                return;
                                                                            }
                                                                            else if ((double)fcphPossible.vPosUnfold.X > (double)minXB && (double)fcphPossible.vPosUnfold.X < (double)maxXB && ((double)fcphPossible.vPosUnfold.Z > (double)minZB && (double)fcphPossible.vPosUnfold.Z < (double)maxZB) && My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out float _))
                                                                            {
                                                                                isValid = false;
                                                                                return;
                                                                            }
                                                                        }
                                                                        else if (polyCutLineUnit.isPt)
                                                                        {
                                                                            if ((double)fcphA.vPosUnfold.X > (double)minXA && (double)fcphA.vPosUnfold.X < (double)maxXA && ((double)fcphA.vPosUnfold.Z > (double)minZA && (double)fcphA.vPosUnfold.Z < (double)maxZA) && My3DUtil.PointSnapsToLine(fcphA.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out float _))
                                                                            {
                                                                                isValid = false;
                                                                                return;
                                                                            }
                                                                            else if ((double)fcphB.vPosUnfold.X > (double)minXA && (double)fcphB.vPosUnfold.X < (double)maxXA && ((double)fcphB.vPosUnfold.Z > (double)minZA && (double)fcphB.vPosUnfold.Z < (double)maxZA) && My3DUtil.PointSnapsToLine(fcphB.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out float _))
                                                                            {
                                                                                isValid = false;
                                                                                return;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            double sideA = Vector3.Dot(fcphA.vPosUnfold - fcph.vPosUnfold, crossDir);
                                                                            double sideB = Vector3.Dot(fcphB.vPosUnfold - fcph.vPosUnfold, crossDir);
                                                                            Vector3 lineCrossDir = Vector3.Cross(new Vector3(0.0f, 1f, 0.0f), fcphB.vPosUnfold - fcphA.vPosUnfold);
                                                                            double sideC = Vector3.Dot(fcph.vPosUnfold - fcphA.vPosUnfold, lineCrossDir);
                                                                            double sideD = Vector3.Dot(fcphPossible.vPosUnfold - fcphA.vPosUnfold, lineCrossDir);
                                                                            if (sideA * sideB < 0.0 && sideC * sideD < 0.0)
                                                                            {
                                                                                isValid = false;
                                                                                return;
                                                                            }
                                                                            else if (isValid)
                                                                            {
                                                                                if ((double)fcph.vPosUnfold.X > (double)minXB && (double)fcph.vPosUnfold.X < (double)maxXB && ((double)fcph.vPosUnfold.Z > (double)minZB && (double)fcph.vPosUnfold.Z < (double)maxZB) && My3DUtil.PointSnapsToLine(fcph.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out float _))
                                                                                {
                                                                                    isValid = false;
                                                                                    return;
                                                                                }
                                                                                else if ((double)fcphPossible.vPosUnfold.X > (double)minXB && (double)fcphPossible.vPosUnfold.X < (double)maxXB && ((double)fcphPossible.vPosUnfold.Z > (double)minZB && (double)fcphPossible.vPosUnfold.Z < (double)maxZB) && My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold, fcphA.vPosUnfold, fcphB.vPosUnfold, booleanSnapRange, true, out float _))
                                                                                {
                                                                                    isValid = false;
                                                                                    return;
                                                                                }
                                                                                else if ((double)fcphA.vPosUnfold.X > (double)minXA && (double)fcphA.vPosUnfold.X < (double)maxXA && ((double)fcphA.vPosUnfold.Z > (double)minZA && (double)fcphA.vPosUnfold.Z < (double)maxZA) && My3DUtil.PointSnapsToLine(fcphA.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out float _))
                                                                                {
                                                                                    isValid = false;
                                                                                    return;
                                                                                }
                                                                                else if ((double)fcphB.vPosUnfold.X > (double)minXA && (double)fcphB.vPosUnfold.X < (double)maxXA && ((double)fcphB.vPosUnfold.Z > (double)minZA && (double)fcphB.vPosUnfold.Z < (double)maxZA) && My3DUtil.PointSnapsToLine(fcphB.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, booleanSnapRange, true, out float _))
                                                                                {
                                                                                    isValid = false;
                                                                                    return;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                if (!isValid)
                                                                    break;
                                                            }
                                                        }));
                                                    }
                                                    // Beyond the geometric tests, a pair still valid is
                                                    // rejected when
                                                    // FaceCutPointHolder.HasParallelConflict reports a
                                                    // conflict with fcph as first argument or with
                                                    // fcphPossible as first argument.
                                                    if (isValid && (FaceCutPointHolder.HasParallelConflict(fcph, fcphPossible, p) || FaceCutPointHolder.HasParallelConflict(fcphPossible, fcph, p)))
                                                        isValid = false;
                                                    if (!isValid)
                                                        arPossibleAdjPts[candidateIndex] = false;
                                                }
                                            }
                                        }
                                        // The winner has the lowest score, where the score is the
                                        // larger of its dot products with prevDir and nextDir, its
                                        // closeness to the nearer of the two neighbour lines.
                                        // Taking the minimum picks the direction farthest from
                                        // both. bestDot starts at float.MaxValue so any valid
                                        // candidate is taken, and ties keep the lowest index.
                                        // Example: with prevDir (1,0,0) and nextDir (0,0,1),
                                        // direction (-1,0,0) scores 0 and direction
                                        // (-0.707,0,-0.707) scores -0.707 and wins.
                                        FaceCutPointHolder bestHolder = (FaceCutPointHolder)null;
                                        float bestDot = float.MaxValue;
                                        for (int candidateIndex = 0; candidateIndex < arPossibleAdjPts.Length; ++candidateIndex)
                                        {
                                            if (arPossibleAdjPts[candidateIndex])
                                            {
                                                FaceCutPointHolder candidateHolder = (FaceCutPointHolder)faceCutPointHolders[candidateIndex];
                                                Vector3 vPosUnfold = candidateHolder.vPosUnfold;
                                                Vector3 candidateDir = vPosUnfold - fcph.vPosUnfold;
                                                candidateDir.Normalize();
                                                float dot = Math.Max(Vector3.Dot(prevDir, candidateDir), Vector3.Dot(nextDir, candidateDir));
                                                if ((double)dot < (double)bestDot)
                                                {
                                                    bestHolder = candidateHolder;
                                                    bestDot = dot;
                                                }
                                            }
                                        }
                                        // Without a candidate the holder stays unmarked and
                                        // unlinked.
                                        if (bestHolder == null)
                                            break;
                                        // Both ends are marked before the duplicate check, so an
                                        // existing link still counts as this holder's group link
                                        // and neither end starts another search in the rest of the
                                        // pass.
                                        fcph.generalFlag2 = true;
                                        bestHolder.generalFlag2 = true;
                                        if (fcph.adjCutPointHolders.Contains(bestHolder))
                                            break;
                                        // As in the first pass, the link is added both ways and
                                        // both lists are re-sorted. The segment becomes an
                                        // obstacle for every later search, including those of
                                        // later groups.
                                        fcph.adjCutPointHolders.Add(bestHolder);
                                        bestHolder.adjCutPointHolders.Add(fcph);
                                        fcph.SortAdjFaceCutPointHolders(p);
                                        bestHolder.SortAdjFaceCutPointHolders(p);
                                        PolyCutLineUnit cutLineUnit = new PolyCutLineUnit(fcph, bestHolder, fcph.vPosUnfold, bestHolder.vPosUnfold, tolerance, true);
                                        polyCutLineUnits.Add(cutLineUnit);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            ArrayList analyzeHolders = new ArrayList();
            int countA = 0;
            int countB = 0;
            int countC = 0;
            bool analyzePolygonResult;
            ArrayList intvArray;
            // AnalyzePolygonBooleanCut runs on the holders as updated by both passes, and its
            // analyzePolygonResult flag decides whether the full pass runs.
            Util.AnalyzePolygonBooleanCut(false, (Component)p.component, p, faceCutPointHolders, analyzeHolders, ref countA, ref countB, ref countC, out analyzePolygonResult, out intvArray);
            // Connection groups are fetched again after the links added above; if any remain, the
            // full pass runs regardless of the analysis result.
            if (Util.RetrievePolygonFaceCutConnectionGroups(p, faceCutPointHolders, false).Count > 0)
                analyzePolygonResult = true;
            // When neither the analysis nor a remaining group calls for it, the method ends here,
            // and the links added so far stay in the holders and in polyCutLineUnits.
            if (!analyzePolygonResult)
                return;
            // CreateConvexCutInfo_Full receives the same holders and the grown polyCutLineUnits
            // list, including every segment added in this method.
            Util.CreateConvexCutInfo_Full(faceCutPointHolders, p, polyCutLineUnits);
        }
    }
}
