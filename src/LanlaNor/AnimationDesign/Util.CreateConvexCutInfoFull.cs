/*
 * Adds extra cut lines between cut-point holders of polygon p, appends them to polyCutLineUnits,
 * and links the two holders in each other's adjCutPointHolders lists. When AddExtraBooleanLine is
 * set and there are at least two holders, existing neighbour pairs are first copied into line
 * units. A scoring pass then stores in each holder's preferedConvexLink and convexTestVal the best
 * partner found across a wide angular gap between its neighbours, and the list is sorted. A second
 * pass walks the holders in list order and adds at most one line per holder. Each candidate is
 * checked against every line present so far, so each addition constrains the holders that follow.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Design;
using SlimDX;
using tv3 = SlimDX.Vector3;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using LanlaNor;
using System.Management;
using System.Management.Instrumentation;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Both lists are changed in place: faceCutPointHolders can be reordered by the sort at the
        /// end of the scoring pass, and polyCutLineUnits only ever grows. Every element of
        /// faceCutPointHolders is cast to ModelDesigner.FaceCutPointHolder and every element of
        /// polyCutLineUnits to PolyCutLineUnit, so an element of any other type throws
        /// InvalidCastException at its cast. The holders' preferedConvexLink, convexTestVal,
        /// generalFlag, generalFlag2 and neighbour lists are all written here, so callers cannot
        /// rely on their earlier values afterwards. With an empty holder list the scratch arrays
        /// have length zero, every loop is skipped and nothing is added.
        /// </summary>
        private static void CreateConvexCutInfo_Full(ArrayList faceCutPointHolders, 
            Polygon p, ArrayList polyCutLineUnits)
        {
            // tolerance has several roles below. It pads each candidate line's X-Z bounding box on
            // every side, and it is the distance under which two point-like lines count as the
            // same point. One tenth of it is the span under which a candidate counts as a point,
            // and it is handed to every PolyCutLineUnit built here. For example, if
            // VolumeScaleSnapRange were 0.000001, tolerance would be 0.01: a candidate would be
            // point-like when both its X and Z spans are under 0.001, and boxes would grow by 0.01
            // on each side.
            float tolerance = 10000.0f *
                My3DUtil.VolumeScaleSnapRange;
            // booleanSnapRange holds the same value as tolerance but is used only as the snap
            // distance passed to My3DUtil.PointSnapsToLine. The snap distance can therefore be
            // changed on its own without touching the box padding or the point-like test.
            float booleanSnapRange = tolerance;
            // cosAngleRadian is the cut-off for the dot product of two normalized directions from
            // a holder to consecutive neighbours. A dot below it means the two directions are
            // farther apart than snapRangeAngleRadian, and only such wide gaps are searched for an
            // extra line. With a snap angle of 0.1 radian, for instance, the cut-off is about
            // 0.995, so neighbours within roughly 5.7 degrees of each other never open a gap.
            float cosAngleRadian =
                (float)Math.Cos((double)1.0f * My3DUtil.snapRangeAngleRadian);

            float minXm = float.MaxValue;
            float maxXm = float.MinValue;
            float minZm = float.MaxValue;
            float maxZm = float.MinValue;
            for (int i = 0; i < faceCutPointHolders.Count; i++)
            {
                ModelDesigner.FaceCutPointHolder fcph =
                    (ModelDesigner.FaceCutPointHolder)faceCutPointHolders[i];
                if (!(fcph.face != null || (fcph.edge != null && fcph.edge.edge == null)))
                {
                    minXm = Math.Min(minXm, fcph.vPosUnfold.X);
                    maxXm = Math.Max(maxXm, fcph.vPosUnfold.X);
                    minZm = Math.Min(minZm, fcph.vPosUnfold.Z);
                    maxZm = Math.Max(maxZm, fcph.vPosUnfold.Z);
                }
            }

            float areaScaleAdj =
               (float)(1.0 / (.5 * ((double)(maxXm - minXm + maxZm - minZm))));
            if (float.IsInfinity(areaScaleAdj) || float.IsNaN(areaScaleAdj))
            {
                areaScaleAdj = 1.0f;
            }

            {
                // Each holder's neighbour list is put in the order SortAdjFaceCutPointHolders
                // gives for p, because the gap loops below read neighbours as pairs of consecutive
                // entries. preferedConvexLink and convexTestVal are reset for every holder, not
                // only for those the scoring pass will score. A holder that is never scored
                // therefore keeps a null link and float.MaxValue. That lets the scoring pass's
                // strict comparison accept any real score, and lets the second pass skip the
                // stored-link trial for that holder.
                foreach (ModelDesigner.FaceCutPointHolder fcph in faceCutPointHolders)
                {
                    fcph.SortAdjFaceCutPointHolders(p);

                    fcph.preferedConvexLink = null;
                    fcph.convexTestVal = float.MaxValue;
                }


                // Scratch arrays indexed by position in faceCutPointHolders. possibleFlags marks
                // which holders are still candidates for the current search, and angleOfLine holds
                // their scores. Both are allocated once and reused for every gap of every holder
                // in both passes, and each use clears possibleFlags first. angleOfLine keeps stale
                // values from earlier uses, so it is only read at flagged positions. Since nothing
                // carries an index from one pass to the next, the reordering sort between the
                // passes does not disturb them.
                bool[] possibleFlags = new bool[faceCutPointHolders.Count];
                float[] angleOfLine = new float[faceCutPointHolders.Count];

                // When extra lines are enabled and there is more than one holder, every existing
                // neighbour pair is first turned into a PolyCutLineUnit. Candidates are then
                // checked against the lines that already join neighbour holders, not only against
                // lines this method adds. With a single holder there is nothing to pair, so this
                // seeding and the whole scoring pass are skipped.
                if (AddExtraBooleanLine && faceCutPointHolders.Count > 1)
                {
                    // generalFlag marks holders already visited as the first end of a pair. It is
                    // cleared on every holder before the walk so an earlier value cannot suppress
                    // any pair.
                    foreach (object obj in faceCutPointHolders)
                    {
                        ((ModelDesigner.FaceCutPointHolder)obj).generalFlag = false;
                    }
                    foreach (ModelDesigner.FaceCutPointHolder cut in faceCutPointHolders)
                    {
                        // The holder is marked before its own neighbours are walked. A pair is
                        // therefore emitted only from whichever end comes first in the list, and a
                        // holder listed as its own neighbour is never paired with itself. For
                        // example, with adjacent holders A then B: visiting A finds B unmarked and
                        // adds an A-B unit, and visiting B finds A marked and adds nothing. If the
                        // neighbour lists are symmetric, each pair yields exactly one unit.
                        cut.generalFlag = true;
                        foreach (ModelDesigner.FaceCutPointHolder adj in
                            ModelDesigner.FaceCutPointHolder.GetAdjFaceCutPointHolders(cut, p))
                        {
                            if (adj.generalFlag == false)
                            {
                                // The fields read from each unit later are fcphA and fcphB for its
                                // end holders, minX, maxX, minZ and maxZ for its box, center, and
                                // isPt. Seeded units are built with the final argument false,
                                // while units for lines added by the second pass pass true.
                                polyCutLineUnits.Add(new PolyCutLineUnit(cut, adj,
                                    cut.vPosUnfold, adj.vPosUnfold,
                                    tolerance, false));
                            }
                        }
                    }
                }

                // Scoring pass. For every qualifying holder it looks at all wide gaps between
                // consecutive neighbours and scores candidate holders by how closely their
                // direction follows adjLine. Candidates that fail the line checks are dropped, and
                // the lowest surviving score is kept in preferedConvexLink and convexTestVal.
                // Nothing is linked or added to polyCutLineUnits here; the second pass tries the
                // stored link first.
                if (AddExtraBooleanLine && faceCutPointHolders.Count > 1)
                {
                    for (int a = 0; a < faceCutPointHolders.Count; a++)
                    {
                        ModelDesigner.FaceCutPointHolder fcph =
                            (ModelDesigner.FaceCutPointHolder)faceCutPointHolders[a];

                        // bestConvexLink and bestConvexLinkVal track the lowest score over all
                        // gaps of this holder, with float.MaxValue meaning nothing found yet.
                        // Later comparisons are strict, so on a tie the gap visited first is kept.
                        ModelDesigner.FaceCutPointHolder bestConvexLink = null;
                        float bestConvexLinkVal = float.MaxValue;


                        ArrayList adjCutPointHolders =
                            ModelDesigner.FaceCutPointHolder.GetAdjFaceCutPointHolders(fcph, p);

                        // Only holders that have a face, or an edge whose own edge is null, are
                        // scored, and only if they have at least two neighbours, since a gap needs
                        // two. Any other holder keeps the null link and float.MaxValue from the
                        // reset, because the final strict comparison for it is float.MaxValue
                        // against float.MaxValue and fails.
                        if ((fcph.face != null || (fcph.edge != null && fcph.edge.edge == null))
                            && adjCutPointHolders.Count > 1)
                        {
                            // The neighbours are sorted again and the list is fetched afresh, so
                            // the gap loop reads entries in the current order for p.
                            fcph.SortAdjFaceCutPointHolders(p);

                            adjCutPointHolders = ModelDesigner.FaceCutPointHolder.GetAdjFaceCutPointHolders(fcph, p);

                            if (AddExtraBooleanLine)
                            {
                                // Each index x pairs a neighbour with the next one in sorted
                                // order, so n neighbours give n gaps. With exactly two neighbours
                                // the two gaps are the same pair in both orders: a1 and a2 swap,
                                // their sum is unchanged, and the same adjLine is searched twice.
                                for (int x = 0; x < adjCutPointHolders.Count; x++)
                                {
                                    ModelDesigner.FaceCutPointHolder adj =
                                        (ModelDesigner.FaceCutPointHolder)fcph.adjCutPointHolders[x];

                                    // nextAdj is the entry after adj, taken modulo the list size
                                    // so the last neighbour pairs with the first; with three
                                    // neighbours, x = 2 pairs entry 2 with entry 0.
                                    ModelDesigner.FaceCutPointHolder nextAdj =
                                        (ModelDesigner.FaceCutPointHolder)fcph.adjCutPointHolders[(x + 1) % fcph.adjCutPointHolders.Count];

                                    // a1 and a2 are the directions from this holder to the two
                                    // neighbours that bound the gap, passed through
                                    // My3DUtil.NormalizeVector3. The dot test below treats them as
                                    // unit vectors, so their dot product stands for the cosine of
                                    // the angle between them.
                                    tv3 a1 = My3DUtil.NormalizeVector3(
                                        adj.vPosUnfold - fcph.vPosUnfold);
                                    tv3 a2 = My3DUtil.NormalizeVector3(
                                         nextAdj.vPosUnfold - fcph.vPosUnfold);
                                    float angle = nextAdj.adjSortAngle - adj.adjSortAngle;
                                    if (angle < 0.0)
                                    {
                                        angle = (float)Math.PI * 2.0f + angle;
                                    }

                                    // Only gaps whose two neighbour directions are farther apart
                                    // than the snap angle get a candidate search. Neighbours that
                                    // are nearly in the same direction give a dot close to 1, and
                                    // the gap is passed over. For a1 = (1,0,0) and a2 = (0,0,1)
                                    // the dot is 0, which is below any positive cut-off, so that
                                    // gap is searched.
                                    if (Vector3.Dot(a1, a2) < cosAngleRadian)
                                    {

                                        // adjLine points away from both neighbours: the reversed,
                                        // normalized sum of the two directions bisects the larger
                                        // of the two angles between them. With a1 = (1,0,0) and a2
                                        // = (0,0,1), the sum (1,0,1) normalizes to about
                                        // (0.707,0,0.707). adjLine is then about
                                        // (-0.707,0,-0.707), the middle of the 270-degree side.
                                        // This holds whatever the angular gap between the two
                                        // sorted neighbours, so for a gap under 180 degrees
                                        // adjLine lies outside that gap.
                                        tv3 adjLine = -My3DUtil.NormalizeVector3(a1 + a2);

                                        // The candidate flags are cleared for this gap, so
                                        // candidates accepted for an earlier gap or holder do not
                                        // carry over.
                                        int g;
                                        for (g = 0; g < possibleFlags.Length; g++)
                                        {
                                            possibleFlags[g] = false;
                                        }
                                        // Every other holder lying on the positive side of adjLine
                                        // becomes a candidate for this gap. Holders with a zero or
                                        // negative projection, including any exactly perpendicular
                                        // to adjLine, are left out.
                                        for (g = 0; g < faceCutPointHolders.Count; g++)
                                        {
                                            ModelDesigner.FaceCutPointHolder fcphPossible =
                                                (ModelDesigner.FaceCutPointHolder)faceCutPointHolders[g];
                                            // Only this holder itself is excluded, so its existing
                                            // neighbours can be candidates too. That is why the
                                            // second pass checks whether the winner is already a
                                            // neighbour before linking.
                                            if (fcphPossible != fcph)
                                            {
                                                tv3 testDir = fcphPossible.vPosUnfold - fcph.vPosUnfold;
                                                float testFlag = Vector3.Dot(adjLine, testDir);
                                                // The first, unnormalized dot only decides the side,
                                                // because normalizing testDir does not change its
                                                // sign. The second dot, after normalizing, is the
                                                // cosine of the angle between adjLine and the
                                                // candidate's direction.
                                                if (testFlag > 0.0)
                                                {
                                                    testDir = My3DUtil.NormalizeVector3(testDir);
                                                    testFlag = Vector3.Dot(adjLine, testDir);

                                                    // The score is 1 minus that cosine, so lower is
                                                    // better: 0 for a holder straight along adjLine, 0.5
                                                    // at 60 degrees, approaching 1 near 90 degrees.
                                                    // Since only positive cosines reach this point,
                                                    // every score written here lies from 0 up to, but
                                                    // not including, 1.
                                                    angleOfLine[g] = Math.Abs(1.0f - testFlag);
                                                    possibleFlags[g] = true;
                                                }
                                            }
                                        }


                                        // Candidates are checked only when some lines already
                                        // exist. With an empty polyCutLineUnits every half-plane
                                        // candidate keeps its flag, and the HasParallelConflict
                                        // test, which sits inside this block too, is not applied
                                        // either.
                                        if (polyCutLineUnits.Count > 0)
                                        {
                                            int i;
                                            // Each remaining candidate defines a proposed segment
                                            // A from this holder to it. Its flag is cleared if A
                                            // properly crosses an existing unit, if an end of one
                                            // snaps to the other's line, if both are point-like
                                            // and coincide, or if HasParallelConflict reports a
                                            // conflict in either order.
                                            for (i = 0; i < possibleFlags.Length; i++)
                                            {
                                                if (possibleFlags[i] == true)
                                                {
                                                    ModelDesigner.FaceCutPointHolder fcphPossible =
                                                        (ModelDesigner.FaceCutPointHolder)faceCutPointHolders[i];

                                                    // checkDir is the cross product of the up axis with
                                                    // A's direction; for a direction (dx,dy,dz) that is
                                                    // (dz,0,-dx), a vector perpendicular to A within the
                                                    // X-Z plane. The sign of a point's offset dotted
                                                    // with it tells which side of A the point lies on.
                                                    // For A from (0,0,0) to (2,0,0), checkDir is
                                                    // (0,0,-2).
                                                    tv3 checkDir =
                                                        Vector3.Cross(new tv3(0.0f, 1.0f, 0.0f), (fcphPossible.vPosUnfold - fcph.vPosUnfold));


                                                    // A's X-Z bounding box and midpoint come from the
                                                    // two unpadded end positions. isPtA marks A as
                                                    // point-like when both its X and Z spans are under a
                                                    // tenth of tolerance; a point-like A is tested as a
                                                    // point against existing units rather than as a
                                                    // segment.
                                                    float minXA = Math.Min(fcph.vPosUnfold.X, fcphPossible.vPosUnfold.X);
                                                    float maxXA = Math.Max(fcph.vPosUnfold.X, fcphPossible.vPosUnfold.X);
                                                    float minZA = Math.Min(fcph.vPosUnfold.Z, fcphPossible.vPosUnfold.Z);
                                                    float maxZA = Math.Max(fcph.vPosUnfold.Z, fcphPossible.vPosUnfold.Z);
                                                    bool isPtA = ((maxXA - minXA) < .1f * tolerance) &&
                                                        ((maxZA - minZA) < .1f * tolerance);
                                                    Vector2 centerA = new Vector2(minXA + .5f * (maxXA - minXA),
                                                        minZA + .5f * (maxZA - minZA));

                                                    // The box is then widened by tolerance on each side.
                                                    // The filters and the containment guards below use
                                                    // these padded extents, while centerA keeps the true
                                                    // midpoint. A candidate from X 0 to 4 with tolerance
                                                    // 0.5 thus spans -0.5 to 4.5, a width of 5.
                                                    minXA -= tolerance;
                                                    maxXA += tolerance;
                                                    minZA -= tolerance;
                                                    maxZA += tolerance;

                                                    // isValid starts true, and every check in both the
                                                    // serial and the parallel branch only sets it to
                                                    // false. Its final value therefore says whether any
                                                    // existing unit rejected A.
                                                    bool isValid = true;


                                                    // The unit checks run serially when multithreading
                                                    // is disabled, and otherwise across partitions with
                                                    // Parallel.ForEach. Both branches apply the same
                                                    // tests in the same order to each unit and differ
                                                    // only in how they stop early.
                                                    if (AbstractGraphicWindow.MultiThreadingDisabled ||
                                                        polyCutLineUnits.Count < 1)
                                                    {

                                                        // Units are visited in list order, and the scan
                                                        // stops at the first one that rejects A. The break
                                                        // statements in the nested tests below leave this
                                                        // loop directly, since no other loop encloses them.
                                                        for (int b = 0; b < polyCutLineUnits.Count; b++)
                                                        {
                                                            PolyCutLineUnit pcu = (PolyCutLineUnit)polyCutLineUnits[b];
                                                            ModelDesigner.FaceCutPointHolder fcphPossible1 = pcu.fcphA;
                                                            ModelDesigner.FaceCutPointHolder fcphPossible2 = pcu.fcphB;

                                                            // Units that share either end holder with A are not
                                                            // tested at all, so a new line may start at a holder
                                                            // that existing lines already use. Only units with
                                                            // four distinct end holders are compared.
                                                            if (fcphPossible1 != fcph && fcphPossible1 != fcphPossible &&
                                                                fcphPossible2 != fcph && fcphPossible2 != fcphPossible)
                                                            {
                                                                {
                                                                    bool passTest1 = true;

                                                                    float minXB = pcu.minX;
                                                                    float maxXB = pcu.maxX;
                                                                    float minZB = pcu.minZ;
                                                                    float maxZB = pcu.maxZ;
                                                                    // First filter: a unit is passed over only when its
                                                                    // box is apart from A's padded box on both X and Z.
                                                                    // A box apart on just one axis still goes on to the
                                                                    // centre test below.
                                                                    if (maxXA < minXB || maxXB < minXA)
                                                                    {
                                                                        if (maxZA < minZB || maxZB < minZA)
                                                                        {
                                                                            passTest1 = false;
                                                                        }
                                                                    }
                                                                    if (passTest1)
                                                                    {
                                                                        // Second filter: a unit is passed over when the X or
                                                                        // Z distance between A's true midpoint and the
                                                                        // unit's center exceeds 0.6 times the sum of the two
                                                                        // widths on that axis. If pcu.center is the middle
                                                                        // of its box, boxes that just touch have centres 0.5
                                                                        // times that sum apart, so some boxes slightly apart
                                                                        // still pass. Example: A's padded width 3 centred at
                                                                        // X 1 and a unit 1 wide centred at X 3 are 2 apart.
                                                                        // Since 0.6 times 4 is 2.4, the unit stays in and
                                                                        // the detailed tests follow.
                                                                        if (Math.Abs(centerA.X - pcu.center.X) > .6f * (maxXA - minXA + maxXB - minXB) ||
                                                                            Math.Abs(centerA.Y - pcu.center.Y) > .6f * (maxZA - minZA + maxZB - minZB))
                                                                        {
                                                                            passTest1 = false;
                                                                        }
                                                                    }
                                                                    if (passTest1)
                                                                    {
                                                                        // When both A and the unit are point-like, they
                                                                        // conflict only if their centres lie within
                                                                        // tolerance of each other on both X and Z, that is,
                                                                        // if A would repeat an existing point.
                                                                        if (isPtA)
                                                                        {
                                                                            if (pcu.isPt)
                                                                            {
                                                                                if (Math.Abs(centerA.X - pcu.center.X) < tolerance &&
                                                                                    Math.Abs(centerA.Y - pcu.center.Y) < tolerance)
                                                                                {
                                                                                    isValid = false;
                                                                                    break;
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                // A point-like A against a real segment: A is
                                                                                // rejected when one of its end holders lies strictly
                                                                                // inside the unit's box and
                                                                                // My3DUtil.PointSnapsToLine reports it within
                                                                                // booleanSnapRange of the unit's line. The cheap box
                                                                                // test runs first, and && skips the snap call
                                                                                // whenever it fails.
                                                                                float adjAlongLine;
                                                                                if ((fcph.vPosUnfold.X > minXB && fcph.vPosUnfold.X < maxXB &&
                                                                                    fcph.vPosUnfold.Z > minZB && fcph.vPosUnfold.Z < maxZB)
                                                                                    &&
                                                                                    My3DUtil.PointSnapsToLine(fcph.vPosUnfold,
                                                                                    fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                    booleanSnapRange, true, out adjAlongLine))
                                                                                {
                                                                                    isValid = false;
                                                                                    break;
                                                                                }
                                                                                else if ((fcphPossible.vPosUnfold.X > minXB && fcphPossible.vPosUnfold.X < maxXB &&
                                                                                        fcphPossible.vPosUnfold.Z > minZB && fcphPossible.vPosUnfold.Z < maxZB)
                                                                                        &&
                                                                                    My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold,
                                                                                        fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
                                                                                {
                                                                                    isValid = false;
                                                                                    break;
                                                                                }
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // The mirror case, a real A against a point-like
                                                                            // unit: each of the unit's end holders is checked
                                                                            // for lying strictly inside A's padded box and
                                                                            // snapping to A within booleanSnapRange.
                                                                            if (pcu.isPt)
                                                                            {
                                                                                float adjAlongLine;
                                                                                if ((fcphPossible1.vPosUnfold.X > minXA && fcphPossible1.vPosUnfold.X < maxXA &&
                                                                                   fcphPossible1.vPosUnfold.Z > minZA && fcphPossible1.vPosUnfold.Z < maxZA) &&
                                                                                    My3DUtil.PointSnapsToLine(fcphPossible1.vPosUnfold,
                                                                                    fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                    booleanSnapRange, true, out adjAlongLine))
                                                                                {
                                                                                    isValid = false;
                                                                                    break;
                                                                                }
                                                                                else if ((fcphPossible2.vPosUnfold.X > minXA && fcphPossible2.vPosUnfold.X < maxXA &&
                                                                                        fcphPossible2.vPosUnfold.Z > minZA && fcphPossible2.vPosUnfold.Z < maxZA) &&
                                                                                    My3DUtil.PointSnapsToLine(fcphPossible2.vPosUnfold,
                                                                                        fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
                                                                                {
                                                                                    isValid = false;
                                                                                    break;
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                // For two real segments, test1 and test2 give the
                                                                                // sides of the unit's ends relative to A, and test3
                                                                                // and test4 give the sides of A's ends relative to
                                                                                // the unit, using the perpendiculars checkDir and
                                                                                // sliceDir. Each product is negative only when both
                                                                                // ends are strictly on opposite sides. An end lying
                                                                                // exactly on the other line gives zero and is left
                                                                                // to the snap tests.
                                                                                float test1 = tv3.Dot(fcphPossible1.vPosUnfold - fcph.vPosUnfold, checkDir);
                                                                                float test2 = tv3.Dot(fcphPossible2.vPosUnfold - fcph.vPosUnfold, checkDir);
                                                                                tv3 sliceDir = tv3.Cross(new tv3(0.0f, 1.0f, 0.0f),
                                                                                    (fcphPossible2.vPosUnfold - fcphPossible1.vPosUnfold));
                                                                                float test3 = tv3.Dot(fcph.vPosUnfold - fcphPossible1.vPosUnfold, sliceDir);
                                                                                float test4 = tv3.Dot(fcphPossible.vPosUnfold - fcphPossible1.vPosUnfold, sliceDir);

                                                                                // Example: A from (0,0,0) to (2,0,0) and a unit from
                                                                                // (1,0,-1) to (1,0,1). checkDir is (0,0,-2), so
                                                                                // test1 = 2 and test2 = -2. sliceDir is (2,0,0), so
                                                                                // test3 = -2 and test4 = 2. Both products are -4, so
                                                                                // A is rejected as a proper crossing.
                                                                                if (test1 * test2 < 0.0f && test3 * test4 < 0.0f)
                                                                                {
                                                                                    isValid = false;
                                                                                    break;
                                                                                }
                                                                                // Segments that do not cross can still touch. Each
                                                                                // of the four ends is tested against the other
                                                                                // segment's line, first by strict box containment
                                                                                // and then by PointSnapsToLine, and the first hit
                                                                                // rejects A. Because any hit rejects, the order only
                                                                                // decides which test fires, not the outcome.
                                                                                if (isValid == true)
                                                                                {
                                                                                    float adjAlongLine;
                                                                                    if ((fcph.vPosUnfold.X > minXB && fcph.vPosUnfold.X < maxXB &&
                                                                                        fcph.vPosUnfold.Z > minZB && fcph.vPosUnfold.Z < maxZB)
                                                                                        &&
                                                                                    My3DUtil.PointSnapsToLine(fcph.vPosUnfold,
                                                                                        fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
                                                                                    {
                                                                                        isValid = false;
                                                                                        break;
                                                                                    }
                                                                                    else if ((fcphPossible.vPosUnfold.X > minXB && fcphPossible.vPosUnfold.X < maxXB &&
                                                                                        fcphPossible.vPosUnfold.Z > minZB && fcphPossible.vPosUnfold.Z < maxZB)
                                                                                        &&
                                                                                    My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold,
                                                                                        fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
                                                                                    {
                                                                                        isValid = false;
                                                                                        break;
                                                                                    }
                                                                                    else if ((fcphPossible1.vPosUnfold.X > minXA && fcphPossible1.vPosUnfold.X < maxXA &&
                                                                                        fcphPossible1.vPosUnfold.Z > minZA && fcphPossible1.vPosUnfold.Z < maxZA) &&
                                                                                        My3DUtil.PointSnapsToLine(fcphPossible1.vPosUnfold,
                                                                                        fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
                                                                                    {
                                                                                        isValid = false;
                                                                                        break;
                                                                                    }
                                                                                    else if ((fcphPossible2.vPosUnfold.X > minXA && fcphPossible2.vPosUnfold.X < maxXA &&
                                                                                            fcphPossible2.vPosUnfold.Z > minZA && fcphPossible2.vPosUnfold.Z < maxZA) &&
                                                                                        My3DUtil.PointSnapsToLine(fcphPossible2.vPosUnfold,
                                                                                            fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                            booleanSnapRange, true, out adjAlongLine))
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
                                                            if (isValid == false)
                                                            {
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Parallel branch: Partitioner.Create splits the
                                                        // unit indexes from 0 to Count into contiguous
                                                        // ranges, and each range is walked by one task. The
                                                        // only write the body makes to a captured variable
                                                        // is isValid = false. Parallel.ForEach returns only
                                                        // after every range has finished, so isValid is
                                                        // final when the code below reads it.
                                                        Parallel.ForEach(Partitioner.Create(0, polyCutLineUnits.Count),
                                                            (range, loopState) =>
                                                            {
                                                                // Item1 is the inclusive start and Item2 the
                                                                // exclusive end of this task's range of unit
                                                                // indexes.
                                                                for (int b = range.Item1; b < range.Item2; b++)
                                                                {
                                                                    PolyCutLineUnit pcu = (PolyCutLineUnit)polyCutLineUnits[b];
                                                                    ModelDesigner.FaceCutPointHolder fcphPossible1 = pcu.fcphA;
                                                                    ModelDesigner.FaceCutPointHolder fcphPossible2 = pcu.fcphB;

                                                                    if (fcphPossible1 != fcph && fcphPossible1 != fcphPossible &&
                                                                        fcphPossible2 != fcph && fcphPossible2 != fcphPossible)
                                                                    {
                                                                        bool passTest1 = true;

                                                                        float minXB = pcu.minX;
                                                                        float maxXB = pcu.maxX;
                                                                        float minZB = pcu.minZ;
                                                                        float maxZB = pcu.maxZ;
                                                                        if (maxXA < minXB || maxXB < minXA)
                                                                        {
                                                                            if (maxZA < minZB || maxZB < minZA)
                                                                            {
                                                                                passTest1 = false;
                                                                            }
                                                                        }
                                                                        if (passTest1)
                                                                        {
                                                                            if (Math.Abs(centerA.X - pcu.center.X) >
                                                                            .6f * (maxXA - minXA + maxXB - minXB) ||
                                                                                Math.Abs(centerA.Y - pcu.center.Y) > .6f * (maxZA - minZA + maxZB - minZB))
                                                                            {
                                                                                passTest1 = false;
                                                                            }
                                                                        }
                                                                        if (passTest1)
                                                                        {
                                                                            if (isPtA)
                                                                            {
                                                                                if (pcu.isPt)
                                                                                {
                                                                                    if (Math.Abs(centerA.X - pcu.center.X) < tolerance &&
                                                                                        Math.Abs(centerA.Y - pcu.center.Y) < tolerance)
                                                                                    {
                                                                                        isValid = false;
                                                                                        // return leaves only this range's delegate. Other
                                                                                        // ranges keep running until they next read isValid,
                                                                                        // so a rejection can cut work short, but units
                                                                                        // already being tested elsewhere still finish.
                                                                                        return;
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    float adjAlongLine;
                                                                                    if ((fcph.vPosUnfold.X > minXB && fcph.vPosUnfold.X < maxXB &&
                                                                                        fcph.vPosUnfold.Z > minZB && fcph.vPosUnfold.Z < maxZB)
                                                                                        &&
                                                                                        My3DUtil.PointSnapsToLine(fcph.vPosUnfold,
                                                                                        fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
                                                                                    {
                                                                                        isValid = false;
                                                                                        return;
                                                                                    }
                                                                                    else if ((fcphPossible.vPosUnfold.X > minXB && fcphPossible.vPosUnfold.X < maxXB &&
                                                                                            fcphPossible.vPosUnfold.Z > minZB && fcphPossible.vPosUnfold.Z < maxZB)
                                                                                            &&
                                                                                        My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold,
                                                                                            fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                            booleanSnapRange, true, out adjAlongLine))
                                                                                    {
                                                                                        isValid = false;
                                                                                        return;
                                                                                    }
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                if (pcu.isPt)
                                                                                {
                                                                                    float adjAlongLine;
                                                                                    if ((fcphPossible1.vPosUnfold.X > minXA && fcphPossible1.vPosUnfold.X < maxXA &&
                                                                                       fcphPossible1.vPosUnfold.Z > minZA && fcphPossible1.vPosUnfold.Z < maxZA)
                                                                                        &&
                                                                                        My3DUtil.PointSnapsToLine(fcphPossible1.vPosUnfold,
                                                                                        fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
                                                                                    {
                                                                                        isValid = false;
                                                                                        return;
                                                                                    }
                                                                                    else if ((fcphPossible2.vPosUnfold.X > minXA && fcphPossible2.vPosUnfold.X < maxXA &&
                                                                                            fcphPossible2.vPosUnfold.Z > minZA && fcphPossible2.vPosUnfold.Z < maxZA)
                                                                                            &&
                                                                                        My3DUtil.PointSnapsToLine(fcphPossible2.vPosUnfold,
                                                                                            fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                            booleanSnapRange, true, out adjAlongLine))
                                                                                    {
                                                                                        isValid = false;
                                                                                        return;
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    float test1 = tv3.Dot(fcphPossible1.vPosUnfold - fcph.vPosUnfold, checkDir);
                                                                                    float test2 = tv3.Dot(fcphPossible2.vPosUnfold - fcph.vPosUnfold, checkDir);
                                                                                    tv3 sliceDir = tv3.Cross(new tv3(0.0f, 1.0f, 0.0f),
                                                                                        (fcphPossible2.vPosUnfold - fcphPossible1.vPosUnfold));
                                                                                    float test3 = tv3.Dot(fcph.vPosUnfold - fcphPossible1.vPosUnfold, sliceDir);
                                                                                    float test4 = tv3.Dot(fcphPossible.vPosUnfold - fcphPossible1.vPosUnfold, sliceDir);

                                                                                    if (test1 * test2 < 0.0f && test3 * test4 < 0.0f)
                                                                                    {
                                                                                        isValid = false;
                                                                                        return;
                                                                                    }
                                                                                    if (isValid == true)
                                                                                    {
                                                                                        float adjAlongLine;
                                                                                        if ((fcph.vPosUnfold.X > minXB && fcph.vPosUnfold.X < maxXB &&
                                                                                        fcph.vPosUnfold.Z > minZB && fcph.vPosUnfold.Z < maxZB)
                                                                                         && My3DUtil.PointSnapsToLine(fcph.vPosUnfold,
                                                                                        fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
                                                                                        {
                                                                                            isValid = false;
                                                                                            return;
                                                                                        }
                                                                                        else if ((fcphPossible.vPosUnfold.X > minXB && fcphPossible.vPosUnfold.X < maxXB &&
                                                                                            fcphPossible.vPosUnfold.Z > minZB && fcphPossible.vPosUnfold.Z < maxZB)
                                                                                         && My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold,
                                                                                        fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
                                                                                        {
                                                                                            isValid = false;
                                                                                            return;
                                                                                        }
                                                                                        else if ((fcphPossible1.vPosUnfold.X > minXA && fcphPossible1.vPosUnfold.X < maxXA &&
                                                                                            fcphPossible1.vPosUnfold.Z > minZA && fcphPossible1.vPosUnfold.Z < maxZA)
                                                                                            && My3DUtil.PointSnapsToLine(fcphPossible1.vPosUnfold,
                                                                                        fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
                                                                                        {
                                                                                            isValid = false;
                                                                                            return;
                                                                                        }
                                                                                        else if ((fcphPossible2.vPosUnfold.X > minXA && fcphPossible2.vPosUnfold.X < maxXA &&
                                                                                                fcphPossible2.vPosUnfold.Z > minZA && fcphPossible2.vPosUnfold.Z < maxZA)
                                                                                            && My3DUtil.PointSnapsToLine(fcphPossible2.vPosUnfold,
                                                                                            fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                            booleanSnapRange, true, out adjAlongLine))
                                                                                        {
                                                                                            isValid = false;
                                                                                            return;
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    // Ranges that did not find the rejection themselves
                                                                    // stop here once another range has set isValid to
                                                                    // false. No path sets it back to true, so the
                                                                    // outcome is the same whichever range finds a
                                                                    // rejection first.
                                                                    if (isValid == false)
                                                                    {
                                                                        break;
                                                                    }

                                                                }
                                                            });

                                                    }
                                                    // A candidate that passed every unit is also put to
                                                    // HasParallelConflict in both orders. A conflict
                                                    // reported from this holder's side or from the
                                                    // candidate's side rejects it.
                                                    if (isValid)
                                                    {
                                                        if (ModelDesigner.FaceCutPointHolder.HasParallelConflict(fcph, fcphPossible, p) ||
                                                            ModelDesigner.FaceCutPointHolder.HasParallelConflict(fcphPossible, fcph, p))
                                                        {
                                                            isValid = false;
                                                        }
                                                    }

                                                    // A rejected candidate loses its flag and cannot be
                                                    // chosen for this gap; the flags of other candidates
                                                    // are unaffected.
                                                    if (isValid == false)
                                                    {
                                                        possibleFlags[i] = false;
                                                    }
                                                }
                                            }
                                        }

                                        // Among the surviving candidates of this gap, the lowest
                                        // score wins, that is, the direction closest to adjLine.
                                        // The strict comparison gives ties to the holder earlier
                                        // in the list. If none survive, bestUnusedAdj stays null
                                        // and minSlope stays float.MaxValue.
                                        ModelDesigner.FaceCutPointHolder bestUnusedAdj = null;

                                        float minSlope = float.MaxValue;
                                        int k;
                                        for (k = 0; k < possibleFlags.Length; k++)
                                        {
                                            if (possibleFlags[k] == true)
                                            {
                                                ModelDesigner.FaceCutPointHolder fcphPossible =
                                                    (ModelDesigner.FaceCutPointHolder)faceCutPointHolders[k];

                                                float slope = angleOfLine[k];
                                                if (slope < minSlope)
                                                {
                                                    bestUnusedAdj = fcphPossible;
                                                    minSlope = slope;
                                                }
                                            }

                                        }

                                        // The gap's winner replaces the holder's best only when it
                                        // scores strictly lower, so across gaps the earliest of
                                        // equal scores is kept. A gap with no survivor leaves
                                        // minSlope at float.MaxValue, which never passes this
                                        // test.
                                        if (minSlope < bestConvexLinkVal)
                                        {
                                            bestConvexLink = bestUnusedAdj;
                                            bestConvexLinkVal = minSlope;
                                        }
                                    }
                                }

                            }
                        }
                        // The stored link changes only for a strictly better score. Because
                        // convexTestVal was reset to float.MaxValue, any found candidate is
                        // stored, and a holder without one keeps a null link.
                        if (fcph.convexTestVal > bestConvexLinkVal)
                        {
                            fcph.convexTestVal = bestConvexLinkVal;
                            fcph.preferedConvexLink = bestConvexLink;
                        }
                    }

                    // The list is reordered with
                    // ModelDesigner.AdjFaceCutPointHolderSortByConvexTestValClass before the
                    // second pass, so that pass visits holders in the comparer's order rather than
                    // the caller's. Links are stored as object references, not indexes, so
                    // preferedConvexLink stays valid across the reordering.
                    faceCutPointHolders.Sort(new ModelDesigner.AdjFaceCutPointHolderSortByConvexTestValClass());

                }

                {
                    

                    // Second pass, run whether or not extra lines are enabled. generalFlag2 marks
                    // holders chosen as the far end of a new line, and it is cleared first so only
                    // choices made in this pass count.
                    foreach (ModelDesigner.FaceCutPointHolder fcph in faceCutPointHolders)
                    {
                        fcph.generalFlag2 = false;
                    }

                    for (int a = 0; a < faceCutPointHolders.Count; a++)
                    {
                        ModelDesigner.FaceCutPointHolder fcph =
                            (ModelDesigner.FaceCutPointHolder)faceCutPointHolders[a];

                        // A holder already picked as the far end of a line earlier in this pass is
                        // not used as a source, so a new line is never continued from its far end
                        // in the same pass. Holders are visited in list order, which is the sorted
                        // order whenever the scoring pass ran.
                        if (fcph.generalFlag2 == true)
                        {
                            continue;
                        }

                        ArrayList adjCutPointHolders = ModelDesigner.FaceCutPointHolder.GetAdjFaceCutPointHolders(fcph, p);

                        // Eligibility is the same as in the scoring pass: the holder needs a face,
                        // or an edge whose own edge is null. Holders with two or more neighbours
                        // look for a line across a wide gap, holders with exactly one neighbour
                        // try to extend it, and holders with none get nothing.
                        if (fcph.face != null || (fcph.edge != null && fcph.edge.edge == null))
                        {
                            if (adjCutPointHolders.Count > 1)
                            {
                                fcph.SortAdjFaceCutPointHolders(p);

                                // Without AddExtraBooleanLine, holders with several neighbours get
                                // no extra line here; only the single-neighbour branch below runs
                                // regardless of that setting.
                                if (AddExtraBooleanLine)
                                {
                                    // Only the first gap wider than the snap angle is ever acted
                                    // on. Every path through the block below ends with break: when
                                    // a line was added, when the winner was already a neighbour,
                                    // or when no candidate survived. Narrower gaps before it are
                                    // passed over, so a holder gains at most one line here.
                                    for (int x = 0; x < adjCutPointHolders.Count; x++)
                                    {
                                        ModelDesigner.FaceCutPointHolder adj =
                                            (ModelDesigner.FaceCutPointHolder)fcph.adjCutPointHolders[x];

                                        ModelDesigner.FaceCutPointHolder nextAdj =
                                            (ModelDesigner.FaceCutPointHolder)fcph.adjCutPointHolders[(x + 1) % fcph.adjCutPointHolders.Count];

                                        tv3 a1 = My3DUtil.NormalizeVector3(
                                            adj.vPosUnfold - fcph.vPosUnfold);
                                        tv3 a2 = My3DUtil.NormalizeVector3(
                                             nextAdj.vPosUnfold - fcph.vPosUnfold);
                                        float angle = nextAdj.adjSortAngle - adj.adjSortAngle;
                                        if (angle < 0.0)
                                        {
                                            angle = (float)Math.PI * 2.0f + angle;
                                        }

                                        if (Vector3.Dot(a1, a2) < cosAngleRadian)
                                        {

                                            // As in the scoring pass, adjLine is the reversed sum
                                            // of the two neighbour directions. With neighbour
                                            // directions (0,0,1) and (-1,0,0), the sum is (-1,0,1)
                                            // and adjLine is about (0.707,0,-0.707), pointing away
                                            // from both.
                                            tv3 adjLine = -My3DUtil.NormalizeVector3(a1 + a2);

                                            int i;
                                            for (i = 0; i < possibleFlags.Length; i++)
                                            {
                                                possibleFlags[i] = false;
                                            }

                                            // Candidates are gathered and scored as in the scoring
                                            // pass, with indexes referring to current list
                                            // positions. With adjLine about (0.707,0,-0.707), a
                                            // holder in direction (0.6,0,-0.8) has a cosine near
                                            // 0.99, so its score is about 0.01.
                                            for (i = 0; i < faceCutPointHolders.Count; i++)
                                            {
                                                ModelDesigner.FaceCutPointHolder fcphPossible =
                                                    (ModelDesigner.FaceCutPointHolder)faceCutPointHolders[i];
                                                if (fcphPossible != fcph)
                                                {
                                                    tv3 testDir = fcphPossible.vPosUnfold - fcph.vPosUnfold;
                                                    float testFlag = Vector3.Dot(adjLine, testDir);
                                                    if (testFlag > 0.0)
                                                    {
                                                        testDir = My3DUtil.NormalizeVector3(testDir);
                                                        testFlag = Vector3.Dot(adjLine, testDir);

                                                        angleOfLine[i] = Math.Abs(1.0f - testFlag);
                                                        possibleFlags[i] = true;
                                                    }
                                                }
                                            }


                                            // The checks run only when some lines already exist.
                                            // Otherwise every half-plane candidate stays flagged,
                                            // and the stored link gets no special treatment
                                            // because its trial lives inside this block.
                                            if (polyCutLineUnits.Count > 0)
                                            {
                                                // z starts at -1 for a first trial of the link
                                                // stored by the scoring pass, then walks the flagged
                                                // candidates. If the stored link passes every check,
                                                // it becomes the only flagged entry and the loop
                                                // ends. If it fails, nothing is cleared for it and
                                                // the ordinary candidates are checked one by one.
                                                for (int z = -1; z < possibleFlags.Length; z++)
                                                {
                                                    if (z > -1 && possibleFlags[z] != true)
                                                    {
                                                        continue;
                                                    }

                                                    ModelDesigner.FaceCutPointHolder fcphPossible;
                                                    if (z == -1)
                                                    {
                                                        // The stored link is tried even when it is not on
                                                        // the positive side of this gap's adjLine, because
                                                        // no flag is consulted for z = -1.
                                                        fcphPossible = fcph.preferedConvexLink;
                                                    }
                                                    else
                                                    {
                                                        fcphPossible =
                                                            (ModelDesigner.FaceCutPointHolder)faceCutPointHolders[z];
                                                    }

                                                    // A holder with no stored link goes straight to its
                                                    // ordinary candidates. That happens when it was
                                                    // never scored, when the scoring found nothing, or
                                                    // when the scoring pass did not run.
                                                    if (fcphPossible == null)
                                                    {
                                                        continue;
                                                    }

                                                    // checkDir is again the in-plane perpendicular, now
                                                    // of the segment to whichever holder z selects. For
                                                    // A from (1,0,1) to (1,0,4), checkDir is (3,0,0), so
                                                    // a point with X above 1 gives a positive dot and
                                                    // one with X below 1 a negative dot.
                                                    tv3 checkDir =
                                                        Vector3.Cross(new tv3(0.0f, 1.0f, 0.0f), (fcphPossible.vPosUnfold - fcph.vPosUnfold));

                                                    float minXA = Math.Min(fcph.vPosUnfold.X, fcphPossible.vPosUnfold.X);
                                                    float maxXA = Math.Max(fcph.vPosUnfold.X, fcphPossible.vPosUnfold.X);
                                                    float minZA = Math.Min(fcph.vPosUnfold.Z, fcphPossible.vPosUnfold.Z);
                                                    float maxZA = Math.Max(fcph.vPosUnfold.Z, fcphPossible.vPosUnfold.Z);
                                                    // With tolerance 0.01, a candidate 0.0005 away on X
                                                    // and 0.0008 on Z is point-like, since both spans
                                                    // are under 0.001; one 0.002 away on either axis is
                                                    // not.
                                                    bool isPtA = ((maxXA - minXA) < .1f * tolerance) &&
                                                        ((maxZA - minZA) < .1f * tolerance);
                                                    Vector2 centerA = new Vector2(minXA + .5f * (maxXA - minXA),
                                                        minZA + .5f * (maxZA - minZA));

                                                    // The padded box feeds both the two filters and the
                                                    // strict containment guards on each PointSnapsToLine
                                                    // call. An end of an existing unit up to tolerance
                                                    // beyond A's true box can therefore still be tested
                                                    // against A.
                                                    minXA -= tolerance;
                                                    maxXA += tolerance;
                                                    minZA -= tolerance;
                                                    maxZA += tolerance;

                                                    bool isValid = true;


                                                    // Same choice between a serial scan and a
                                                    // partitioned parallel scan as in the scoring pass,
                                                    // with identical per-unit tests in both branches.
                                                    if (AbstractGraphicWindow.MultiThreadingDisabled ||
                                                        polyCutLineUnits.Count < 1)
                                                    {
                                                        // The scan includes units added earlier in this
                                                        // pass, so a line added for one holder can block a
                                                        // crossing or touching candidate for a later holder.
                                                        for (int b = 0; b < polyCutLineUnits.Count; b++)
                                                        {
                                                            PolyCutLineUnit pcu = (PolyCutLineUnit)polyCutLineUnits[b];
                                                            ModelDesigner.FaceCutPointHolder fcphPossible1 = pcu.fcphA;
                                                            ModelDesigner.FaceCutPointHolder fcphPossible2 = pcu.fcphB;

                                                            // Units sharing an end holder with A are skipped; in
                                                            // particular, A is never tested against the lines
                                                            // that already start at this holder.
                                                            if (fcphPossible1 != fcph && fcphPossible1 != fcphPossible &&
                                                                fcphPossible2 != fcph && fcphPossible2 != fcphPossible)
                                                            {
                                                                {
                                                                    bool passTest1 = true;

                                                                    float minXB = pcu.minX;
                                                                    float maxXB = pcu.maxX;
                                                                    float minZB = pcu.minZ;
                                                                    float maxZB = pcu.maxZ;
                                                                    // Box rejection needs separation on both axes. For
                                                                    // instance, A's padded box X -0.5..4.5, Z -0.5..0.5
                                                                    // and a unit box X 6..8, Z 0..1 are apart on X but
                                                                    // overlap on Z, so the unit is not passed over here.
                                                                    if (maxXA < minXB || maxXB < minXA)
                                                                    {
                                                                        if (maxZA < minZB || maxZB < minZA)
                                                                        {
                                                                            passTest1 = false;
                                                                        }
                                                                    }
                                                                    if (passTest1)
                                                                    {
                                                                        // Continuing that example: the X centres 2 and 7 are
                                                                        // 5 apart, which is more than 0.6 times (5 plus 2),
                                                                        // or 4.2, so the unit is passed over by this filter
                                                                        // instead.
                                                                        if (Math.Abs(centerA.X - pcu.center.X) >
                                                                        .6f * (maxXA - minXA + maxXB - minXB) ||
                                                                            Math.Abs(centerA.Y - pcu.center.Y) > .6f * (maxZA - minZA + maxZB - minZB))
                                                                        {
                                                                            passTest1 = false;
                                                                        }
                                                                    }
                                                                    if (passTest1)
                                                                    {
                                                                        // The detailed tests pick one of four cases from
                                                                        // whether A and the unit are point-like. Point
                                                                        // against point compares centres. Point against
                                                                        // segment, and segment against point, snap ends to
                                                                        // the other line. Two segments use the crossing test
                                                                        // followed by four snap tests.
                                                                        if (isPtA)
                                                                        {
                                                                            if (pcu.isPt)
                                                                            {
                                                                                // centerA and pcu.center hold the X coordinate in X
                                                                                // and the Z coordinate in Y. With tolerance 0.01,
                                                                                // centres (1.000, 2.000) and (1.004, 2.009) are
                                                                                // within 0.01 on both axes, so A would duplicate the
                                                                                // existing point and is rejected; (1.004, 2.02) is
                                                                                // not.
                                                                                if (Math.Abs(centerA.X - pcu.center.X) < tolerance &&
                                                                                    Math.Abs(centerA.Y - pcu.center.Y) < tolerance)
                                                                                {
                                                                                    isValid = false;
                                                                                    break;
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                float adjAlongLine;
                                                                                // Each snap test is guarded by strict containment in
                                                                                // the other line's box. A point lying exactly on a
                                                                                // box boundary fails the guard and is never passed
                                                                                // to PointSnapsToLine.
                                                                                if ((fcph.vPosUnfold.X > minXB && fcph.vPosUnfold.X < maxXB &&
                                                                                    fcph.vPosUnfold.Z > minZB && fcph.vPosUnfold.Z < maxZB)
                                                                                    &&
                                                                                    My3DUtil.PointSnapsToLine(fcph.vPosUnfold,
                                                                                        fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
                                                                                {
                                                                                    isValid = false;
                                                                                    break;
                                                                                }
                                                                                else if ((fcphPossible.vPosUnfold.X > minXB && fcphPossible.vPosUnfold.X < maxXB &&
                                                                                        fcphPossible.vPosUnfold.Z > minZB && fcphPossible.vPosUnfold.Z < maxZB)
                                                                                        &&
                                                                                    My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold,
                                                                                        fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
                                                                                {
                                                                                    isValid = false;
                                                                                    break;
                                                                                }
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            if (pcu.isPt)
                                                                            {
                                                                                float adjAlongLine;
                                                                                // For a point-like unit, its end holders must lie
                                                                                // inside A's padded box before the snap call. An
                                                                                // existing point between A's ends that snaps to A
                                                                                // rejects it, while one more than tolerance beyond
                                                                                // A's box is never tested.
                                                                                if ((fcphPossible1.vPosUnfold.X > minXA && fcphPossible1.vPosUnfold.X < maxXA &&
                                                                                   fcphPossible1.vPosUnfold.Z > minZA && fcphPossible1.vPosUnfold.Z < maxZA) &&
                                                                                    My3DUtil.PointSnapsToLine(fcphPossible1.vPosUnfold,
                                                                                    fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                    booleanSnapRange, true, out adjAlongLine))
                                                                                {
                                                                                    isValid = false;
                                                                                    break;
                                                                                }
                                                                                else if ((fcphPossible2.vPosUnfold.X > minXA && fcphPossible2.vPosUnfold.X < maxXA &&
                                                                                        fcphPossible2.vPosUnfold.Z > minZA && fcphPossible2.vPosUnfold.Z < maxZA)
                                                                                        &&
                                                                                    My3DUtil.PointSnapsToLine(fcphPossible2.vPosUnfold,
                                                                                        fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
                                                                                {
                                                                                    isValid = false;
                                                                                    break;
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                // The crossing test needs both straddles: the unit's
                                                                                // ends on opposite sides of A, and A's ends on
                                                                                // opposite sides of the unit. For A from (0,0,0) to
                                                                                // (2,0,0) and a unit from (3,0,-1) to (3,0,1), test1
                                                                                // and test2 are 2 and -2. However, test3 and test4
                                                                                // are -6 and -2, so segments that would meet only if
                                                                                // extended are not rejected here.
                                                                                float test1 = tv3.Dot(fcphPossible1.vPosUnfold - fcph.vPosUnfold, checkDir);
                                                                                float test2 = tv3.Dot(fcphPossible2.vPosUnfold - fcph.vPosUnfold, checkDir);
                                                                                tv3 sliceDir = tv3.Cross(new tv3(0.0f, 1.0f, 0.0f),
                                                                                    (fcphPossible2.vPosUnfold - fcphPossible1.vPosUnfold));
                                                                                float test3 = tv3.Dot(fcph.vPosUnfold - fcphPossible1.vPosUnfold, sliceDir);
                                                                                float test4 = tv3.Dot(fcphPossible.vPosUnfold - fcphPossible1.vPosUnfold, sliceDir);

                                                                                if (test1 * test2 < 0.0f && test3 * test4 < 0.0f)
                                                                                {
                                                                                    isValid = false;
                                                                                    break;
                                                                                }
                                                                                // After the crossing test, the four snap tests catch
                                                                                // T-shaped contacts where an end of one segment lies
                                                                                // on the other. They run in a fixed order, and the
                                                                                // first hit ends the scan for this candidate.
                                                                                if (isValid == true)
                                                                                {
                                                                                    float adjAlongLine;
                                                                                    if ((fcph.vPosUnfold.X > minXB && fcph.vPosUnfold.X < maxXB &&
                                                                                        fcph.vPosUnfold.Z > minZB && fcph.vPosUnfold.Z < maxZB)
                                                                                        &&
                                                                                        My3DUtil.PointSnapsToLine(fcph.vPosUnfold,
                                                                                        fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
                                                                                    {
                                                                                        isValid = false;
                                                                                        break;
                                                                                    }
                                                                                    else if ((fcphPossible.vPosUnfold.X > minXB && fcphPossible.vPosUnfold.X < maxXB &&
                                                                                        fcphPossible.vPosUnfold.Z > minZB && fcphPossible.vPosUnfold.Z < maxZB)
                                                                                        &&
                                                                                        My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold,
                                                                                        fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
                                                                                    {
                                                                                        isValid = false;
                                                                                        break;
                                                                                    }
                                                                                    else if ((fcphPossible1.vPosUnfold.X > minXA && fcphPossible1.vPosUnfold.X < maxXA &&
                                                                                        fcphPossible1.vPosUnfold.Z > minZA && fcphPossible1.vPosUnfold.Z < maxZA)
                                                                                        && My3DUtil.PointSnapsToLine(fcphPossible1.vPosUnfold,
                                                                                        fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
                                                                                    {
                                                                                        isValid = false;
                                                                                        break;
                                                                                    }
                                                                                    else if ((fcphPossible2.vPosUnfold.X > minXA && fcphPossible2.vPosUnfold.X < maxXA &&
                                                                                            fcphPossible2.vPosUnfold.Z > minZA && fcphPossible2.vPosUnfold.Z < maxZA)
                                                                                        && My3DUtil.PointSnapsToLine(fcphPossible2.vPosUnfold,
                                                                                            fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                            booleanSnapRange, true, out adjAlongLine))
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
                                                            // Leaving the unit scan sends control to
                                                            // HasParallelConflict and the flag update for this
                                                            // candidate. Other candidates are still checked
                                                            // unless the stored-link trial succeeded.
                                                            if (isValid == false)
                                                            {
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The partitioned scan captures fcph, the current
                                                        // candidate and A's box and midpoint through the
                                                        // closure. These are set before Parallel.ForEach
                                                        // starts and are not reassigned while it runs, and
                                                        // it returns only once every range is done.
                                                        Parallel.ForEach(Partitioner.Create(0, polyCutLineUnits.Count),
                                                            (range, loopState) =>
                                                            {
                                                                for (int b = range.Item1; b < range.Item2; b++)
                                                                {
                                                                    PolyCutLineUnit pcu = (PolyCutLineUnit)polyCutLineUnits[b];
                                                                    ModelDesigner.FaceCutPointHolder fcphPossible1 = pcu.fcphA;
                                                                    ModelDesigner.FaceCutPointHolder fcphPossible2 = pcu.fcphB;

                                                                    if (fcphPossible1 != fcph && fcphPossible1 != fcphPossible &&
                                                                        fcphPossible2 != fcph && fcphPossible2 != fcphPossible)
                                                                    {
                                                                        bool passTest1 = true;

                                                                        float minXB = pcu.minX;
                                                                        float maxXB = pcu.maxX;
                                                                        float minZB = pcu.minZ;
                                                                        float maxZB = pcu.maxZ;
                                                                        if (maxXA < minXB || maxXB < minXA)
                                                                        {
                                                                            if (maxZA < minZB || maxZB < minZA)
                                                                            {
                                                                                passTest1 = false;
                                                                            }
                                                                        }
                                                                        if (passTest1)
                                                                        {
                                                                            if (Math.Abs(centerA.X - pcu.center.X) >
                                                                            .6f * (maxXA - minXA + maxXB - minXB) ||
                                                                                Math.Abs(centerA.Y - pcu.center.Y) > .6f * (maxZA - minZA + maxZB - minZB))
                                                                            {
                                                                                passTest1 = false;
                                                                            }
                                                                        }
                                                                        if (passTest1)
                                                                        {
                                                                            if (isPtA)
                                                                            {
                                                                                if (pcu.isPt)
                                                                                {
                                                                                    if (Math.Abs(centerA.X - pcu.center.X) < tolerance &&
                                                                                        Math.Abs(centerA.Y - pcu.center.Y) < tolerance)
                                                                                    {
                                                                                        isValid = false;
                                                                                        // As in the scoring pass, return abandons only the
                                                                                        // current range; the shared isValid tells the other
                                                                                        // ranges to stop at their next check.
                                                                                        return;
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    float adjAlongLine;
                                                                                    if ((fcph.vPosUnfold.X > minXB && fcph.vPosUnfold.X < maxXB &&
                                                                                        fcph.vPosUnfold.Z > minZB && fcph.vPosUnfold.Z < maxZB)
                                                                                        &&
                                                                                        My3DUtil.PointSnapsToLine(fcph.vPosUnfold,
                                                                                        fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
                                                                                    {
                                                                                        isValid = false;
                                                                                        return;
                                                                                    }
                                                                                    else if ((fcphPossible.vPosUnfold.X > minXB && fcphPossible.vPosUnfold.X < maxXB &&
                                                                                            fcphPossible.vPosUnfold.Z > minZB && fcphPossible.vPosUnfold.Z < maxZB)
                                                                                            &&
                                                                                        My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold,
                                                                                            fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                            booleanSnapRange, true, out adjAlongLine))
                                                                                    {
                                                                                        isValid = false;
                                                                                        return;
                                                                                    }
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                if (pcu.isPt)
                                                                                {
                                                                                    float adjAlongLine;
                                                                                    if ((fcphPossible1.vPosUnfold.X > minXA && fcphPossible1.vPosUnfold.X < maxXA &&
                                                                                       fcphPossible1.vPosUnfold.Z > minZA && fcphPossible1.vPosUnfold.Z < maxZA)
                                                                                        &&
                                                                                        My3DUtil.PointSnapsToLine(fcphPossible1.vPosUnfold,
                                                                                        fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
                                                                                    {
                                                                                        isValid = false;
                                                                                        return;
                                                                                    }
                                                                                    else if ((fcphPossible2.vPosUnfold.X > minXA && fcphPossible2.vPosUnfold.X < maxXA &&
                                                                                            fcphPossible2.vPosUnfold.Z > minZA && fcphPossible2.vPosUnfold.Z < maxZA)
                                                                                            &&
                                                                                        My3DUtil.PointSnapsToLine(fcphPossible2.vPosUnfold,
                                                                                            fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                            booleanSnapRange, true, out adjAlongLine))
                                                                                    {
                                                                                        isValid = false;
                                                                                        return;
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    float test1 = tv3.Dot(fcphPossible1.vPosUnfold - fcph.vPosUnfold, checkDir);
                                                                                    float test2 = tv3.Dot(fcphPossible2.vPosUnfold - fcph.vPosUnfold, checkDir);
                                                                                    tv3 sliceDir = tv3.Cross(new tv3(0.0f, 1.0f, 0.0f),
                                                                                        (fcphPossible2.vPosUnfold - fcphPossible1.vPosUnfold));
                                                                                    float test3 = tv3.Dot(fcph.vPosUnfold - fcphPossible1.vPosUnfold, sliceDir);
                                                                                    float test4 = tv3.Dot(fcphPossible.vPosUnfold - fcphPossible1.vPosUnfold, sliceDir);

                                                                                    if (test1 * test2 < 0.0f && test3 * test4 < 0.0f)
                                                                                    {
                                                                                        isValid = false;
                                                                                        return;
                                                                                    }
                                                                                    if (isValid == true)
                                                                                    {
                                                                                        float adjAlongLine;
                                                                                        if ((fcph.vPosUnfold.X > minXB && fcph.vPosUnfold.X < maxXB &&
                                                                                            fcph.vPosUnfold.Z > minZB && fcph.vPosUnfold.Z < maxZB)
                                                                                            && My3DUtil.PointSnapsToLine(fcph.vPosUnfold,
                                                                                            fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                            booleanSnapRange, true, out adjAlongLine))
                                                                                        {
                                                                                            isValid = false;
                                                                                            return;
                                                                                        }
                                                                                        else if ((fcphPossible.vPosUnfold.X > minXB && fcphPossible.vPosUnfold.X < maxXB &&
                                                                                            fcphPossible.vPosUnfold.Z > minZB && fcphPossible.vPosUnfold.Z < maxZB)
                                                                                            && My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold,
                                                                                            fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                            booleanSnapRange, true, out adjAlongLine))
                                                                                        {
                                                                                            isValid = false;
                                                                                            return;
                                                                                        }
                                                                                        else if ((fcphPossible1.vPosUnfold.X > minXA && fcphPossible1.vPosUnfold.X < maxXA &&
                                                                                            fcphPossible1.vPosUnfold.Z > minZA && fcphPossible1.vPosUnfold.Z < maxZA)
                                                                                            && My3DUtil.PointSnapsToLine(fcphPossible1.vPosUnfold,
                                                                                            fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                            booleanSnapRange, true, out adjAlongLine))
                                                                                        {
                                                                                            isValid = false;
                                                                                            return;
                                                                                        }
                                                                                        else if ((fcphPossible2.vPosUnfold.X > minXA && fcphPossible2.vPosUnfold.X < maxXA &&
                                                                                                fcphPossible2.vPosUnfold.Z > minZA && fcphPossible2.vPosUnfold.Z < maxZA)
                                                                                            && My3DUtil.PointSnapsToLine(fcphPossible2.vPosUnfold,
                                                                                                fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                                booleanSnapRange, true, out adjAlongLine))
                                                                                        {
                                                                                            isValid = false;
                                                                                            return;
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    // A range can stop here without finishing its units,
                                                                    // so the result tells only whether some unit
                                                                    // rejected A, not which one.
                                                                    if (isValid == false)
                                                                    {
                                                                        break;
                                                                    }

                                                                }
                                                            });
                                                    }


                                                    // HasParallelConflict is asked in both orders here
                                                    // as well, including for the stored link tried at z
                                                    // = -1.
                                                    if (isValid)
                                                    {
                                                        if (ModelDesigner.FaceCutPointHolder.HasParallelConflict(fcph, fcphPossible, p) ||
                                                            ModelDesigner.FaceCutPointHolder.HasParallelConflict(fcphPossible, fcph, p))
                                                        {
                                                            isValid = false;
                                                        }
                                                    }

                                                    // A failed ordinary candidate loses its flag. A
                                                    // failed stored link has no flag of its own to
                                                    // clear, so the scan simply moves on to z = 0.
                                                    if (isValid == false)
                                                    {
                                                        if (z > -1)
                                                        {
                                                            possibleFlags[z] = false;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A stored link that passes every check wins
                                                        // outright. The flags are rewritten so that only its
                                                        // list position is set, and the scan ends without
                                                        // checking other candidates, leaving the selection
                                                        // loop below able to pick only that link.
                                                        if (z == -1)
                                                        {
                                                            for (i = 0; i < possibleFlags.Length; i++)
                                                            {
                                                                possibleFlags[i] = faceCutPointHolders[i] == fcphPossible;
                                                            }
                                                            break;
                                                        }
                                                    }
                                                }
                                            }

                                            //find best possibleFlags
                                            ModelDesigner.FaceCutPointHolder bestUnusedAdj = null;
                                            // The winner is the flagged candidate with the
                                            // smallest score, with ties going to the earlier list
                                            // position. If no candidate is left, break abandons
                                            // the gap loop, so the holder gets no line even if a
                                            // later gap might have offered one.
                                            float minSlope = float.MaxValue;
                                            int k;
                                            for (k = 0; k < possibleFlags.Length; k++)
                                            {
                                                if (possibleFlags[k] == true)
                                                {
                                                    ModelDesigner.FaceCutPointHolder fcphPossible =
                                                        (ModelDesigner.FaceCutPointHolder)faceCutPointHolders[k];

                                                    float slope = angleOfLine[k];
                                                    if (slope < minSlope)
                                                    {
                                                        bestUnusedAdj = fcphPossible;
                                                        minSlope = slope;
                                                    }
                                                }
                                            }
                                            if (bestUnusedAdj == null)
                                            {
                                                break;
                                            }
                                            
                                            // The chosen holder is marked before the neighbour
                                            // check. It will therefore not act as a source later
                                            // in this pass, even when no line is added because the
                                            // two are already neighbours.
                                            bestUnusedAdj.generalFlag2 = true;

                                            // An existing link is not doubled: if the winner is
                                            // already a neighbour, the gap loop ends and nothing
                                            // is added.
                                            if (fcph.adjCutPointHolders.Contains(bestUnusedAdj))
                                            {
                                                break;
                                            }

                                            // The link is recorded in both holders' neighbour
                                            // lists, and both are re-sorted so the lists keep the
                                            // order the gap loops read. The new unit is appended
                                            // to polyCutLineUnits, so candidates for the following
                                            // holders are checked against it.
                                            fcph.adjCutPointHolders.Add(bestUnusedAdj);
                                            bestUnusedAdj.adjCutPointHolders.Add(fcph);

                                            fcph.SortAdjFaceCutPointHolders(p);
                                            bestUnusedAdj.SortAdjFaceCutPointHolders(p);

                                            PolyCutLineUnit pu =
                                                new PolyCutLineUnit(fcph, bestUnusedAdj,
                                                fcph.vPosUnfold,
                                                bestUnusedAdj.vPosUnfold,
                                                tolerance, true);
                                            polyCutLineUnits.Add(pu);

                                            // Ending the gap loop here keeps this branch to one
                                            // new line per holder.
                                            break;
                                        }
                                    }
                                }
                            }
                            else if (adjCutPointHolders.Count == 1)
                            {
                            // A holder with exactly one neighbour, fcphAdj, tries to continue its
                            // line, searching in the direction from the neighbour through this
                            // holder and onward. This branch runs even when AddExtraBooleanLine is
                            // off. It does not use preferedConvexLink, since the scoring pass only
                            // scores holders with at least two neighbours and neighbour lists only
                            // grow.
                            ModelDesigner.FaceCutPointHolder fcphAdj =
                                 (ModelDesigner.FaceCutPointHolder)adjCutPointHolders[0];

                            // testDir is normalized in place by SlimDX's Vector3.Normalize. For a
                            // neighbour at (0,0,0) and this holder at (2,0,0), testDir becomes
                            // (1,0,0).
                            tv3 testDir = fcph.vPosUnfold - fcphAdj.vPosUnfold;
                            testDir.Normalize();
                            int i;
                            for (i = 0; i < possibleFlags.Length; i++)
                            {
                                possibleFlags[i] = false;
                            }
                            // Unlike the wide-gap search, every holder other than this one and its
                            // neighbour is flagged, with no half-plane filter. Each score is the
                            // cosine between testDir and the holder's direction from here: 1
                            // straight ahead, 0 to the side, -1 back toward the neighbour. With
                            // testDir (1,0,0) and this holder at (2,0,0), a holder at (4,0,0)
                            // scores 1 and one at (2,0,3) scores 0.
                            for (i = 0; i < faceCutPointHolders.Count; i++)
                            {
                                ModelDesigner.FaceCutPointHolder fcphPossible =
                                    (ModelDesigner.FaceCutPointHolder)faceCutPointHolders[i];

                                if (fcphPossible != fcph && fcphPossible != fcphAdj)
                                {
                                    tv3 testDir2 = fcphPossible.vPosUnfold - fcph.vPosUnfold;
                                    testDir2.Normalize();

                                    angleOfLine[i] = Vector3.Dot(testDir, testDir2);
                                    possibleFlags[i] = true;
                                }
                            }

                            // Existing lines are checked only when there are some. With none,
                            // every other holder stays flagged and the best-aligned one is linked,
                            // even if it lies behind this holder.
                            if (polyCutLineUnits.Count > 0)
                            {
                                // There is no stored-link trial here: candidates are checked in
                                // list order, and each one that fails loses its flag.
                                for (int z = 0; z < possibleFlags.Length; z++)
                                {
                                    if (possibleFlags[z] != true)
                                    {
                                        continue;
                                    }

                                    ModelDesigner.FaceCutPointHolder fcphPossible =
                                        (ModelDesigner.FaceCutPointHolder)faceCutPointHolders[z];

                                    // A's perpendicular, padded box, midpoint and point-like test
                                    // are built as in the wide-gap branches. Here every other
                                    // holder is a candidate, not only those ahead of this one, so
                                    // the checks run for each holder against each unit.
                                    tv3 checkDir =
                                        Vector3.Cross(new tv3(0.0f, 1.0f, 0.0f), (fcphPossible.vPosUnfold - fcph.vPosUnfold));

                                    float minXA = Math.Min(fcph.vPosUnfold.X, fcphPossible.vPosUnfold.X);
                                    float maxXA = Math.Max(fcph.vPosUnfold.X, fcphPossible.vPosUnfold.X);
                                    float minZA = Math.Min(fcph.vPosUnfold.Z, fcphPossible.vPosUnfold.Z);
                                    float maxZA = Math.Max(fcph.vPosUnfold.Z, fcphPossible.vPosUnfold.Z);
                                    bool isPtA = ((maxXA - minXA) < .1f * tolerance) &&
                                        ((maxZA - minZA) < .1f * tolerance);
                                    Vector2 centerA = new Vector2(minXA + .5f * (maxXA - minXA),
                                        minZA + .5f * (maxZA - minZA));

                                    minXA -= tolerance;
                                    maxXA += tolerance;
                                    minZA -= tolerance;
                                    maxZA += tolerance;

                                    bool isValid = true;

                                    // The choice between serial and partitioned scans, and the
                                    // early-stop rules, match the other two checks. The per-unit
                                    // test adds one filter in front, described next.
                                    if (AbstractGraphicWindow.MultiThreadingDisabled
                                        || polyCutLineUnits.Count < 1)
                                    {
                                        for (int b = 0; b < polyCutLineUnits.Count; b++)
                                        {
                                            PolyCutLineUnit pcu = (PolyCutLineUnit)polyCutLineUnits[b];
                                            ModelDesigner.FaceCutPointHolder fcphPossible1 = pcu.fcphA;
                                            ModelDesigner.FaceCutPointHolder fcphPossible2 = pcu.fcphB;

                                            if (fcphPossible1 != fcph && fcphPossible1 != fcphPossible &&
                                                fcphPossible2 != fcph && fcphPossible2 != fcphPossible)
                                            {
                                                {
                                                    {
                                                        // Unlike the other two checks, a unit whose
                                                        // direction is within 0.1 degree of A's, in either
                                                        // sense, is skipped entirely, as is any unit where
                                                        // either normalized direction equals the zero
                                                        // vector. If Geometry.DegreeToRadian converts
                                                        // degrees, the cut-off is the cosine of 0.1 degree,
                                                        // about 0.9999985, and the absolute value makes
                                                        // opposite directions count as parallel too. A
                                                        // parallel unit therefore never rejects a
                                                        // continuation, even one running along it.
                                                        tv3 newLineDir1 = My3DUtil.NormalizeVector3(fcph.vPosUnfold - fcphPossible.vPosUnfold);
                                                        tv3 newLineDir2 = My3DUtil.NormalizeVector3(fcphPossible1.vPosUnfold - fcphPossible2.vPosUnfold);
                                                        if (newLineDir1 != tv3.Zero &&
                                                            newLineDir2 != tv3.Zero &&
                                                            !(Math.Abs(tv3.Dot(newLineDir1, newLineDir2)) > (float)Math.Cos(Geometry.DegreeToRadian(.1f))))
                                                        {
                                                            bool passTest1 = true;

                                                            float minXB = pcu.minX;
                                                            float maxXB = pcu.maxX;
                                                            float minZB = pcu.minZ;
                                                            float maxZB = pcu.maxZ;
                                                            // The box and centre filters that follow match the
                                                            // other checks and only decide whether the detailed
                                                            // tests run. For A from (2,0,0) to (4,0,0) with
                                                            // tolerance 0.01, the padded box is X 1.99..4.01 and
                                                            // Z -0.01..0.01.
                                                            if (maxXA < minXB || maxXB < minXA)
                                                            {
                                                                if (maxZA < minZB || maxZB < minZA)
                                                                {
                                                                    passTest1 = false;
                                                                }
                                                            }
                                                            if (passTest1)
                                                            {
                                                                if (Math.Abs(centerA.X - pcu.center.X) >
                                                                .6f * (maxXA - minXA + maxXB - minXB) ||
                                                                    Math.Abs(centerA.Y - pcu.center.Y) > .6f * (maxZA - minZA + maxZB - minZB))
                                                                {
                                                                    passTest1 = false;
                                                                }
                                                            }
                                                            if (passTest1)
                                                            {
                                                                // A point-like A here means a candidate holder
                                                                // almost on top of this one, within a tenth of
                                                                // tolerance on both axes; the four cases by
                                                                // point-likeness follow as before.
                                                                if (isPtA)
                                                                {
                                                                    if (pcu.isPt)
                                                                    {
                                                                        // Point against point: a point-like candidate whose
                                                                        // midpoint is within tolerance of a point-like
                                                                        // unit's center on both axes is rejected.
                                                                        if (Math.Abs(centerA.X - pcu.center.X) < tolerance &&
                                                                            Math.Abs(centerA.Y - pcu.center.Y) < tolerance)
                                                                        {
                                                                            isValid = false;
                                                                            break;
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        float adjAlongLine;
                                                                        // With a point-like A, both end holders are almost
                                                                        // at the same position, so these two snap tests
                                                                        // check nearly the same point against the unit's
                                                                        // line.
                                                                        if ((fcph.vPosUnfold.X > minXB && fcph.vPosUnfold.X < maxXB &&
                                                                            fcph.vPosUnfold.Z > minZB && fcph.vPosUnfold.Z < maxZB)
                                                                            &&
                                                                            My3DUtil.PointSnapsToLine(fcph.vPosUnfold,
                                                                            fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                            booleanSnapRange, true, out adjAlongLine))
                                                                        {
                                                                            isValid = false;
                                                                            break;
                                                                        }
                                                                        else if ((fcphPossible.vPosUnfold.X > minXB && fcphPossible.vPosUnfold.X < maxXB &&
                                                                                fcphPossible.vPosUnfold.Z > minZB && fcphPossible.vPosUnfold.Z < maxZB)
                                                                                &&
                                                                            My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold,
                                                                                fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                booleanSnapRange, true, out adjAlongLine))
                                                                        {
                                                                            isValid = false;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    if (pcu.isPt)
                                                                    {
                                                                        float adjAlongLine;
                                                                        // A segment candidate against a point-like unit is
                                                                        // rejected when either of the unit's ends sits
                                                                        // inside A's padded box and snaps to A.
                                                                        if ((fcphPossible1.vPosUnfold.X > minXA && fcphPossible1.vPosUnfold.X < maxXA &&
                                                                           fcphPossible1.vPosUnfold.Z > minZA && fcphPossible1.vPosUnfold.Z < maxZA)
                                                                            &&
                                                                            My3DUtil.PointSnapsToLine(fcphPossible1.vPosUnfold,
                                                                            fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                            booleanSnapRange, true, out adjAlongLine))
                                                                        {
                                                                            isValid = false;
                                                                            break;
                                                                        }
                                                                        else if ((fcphPossible2.vPosUnfold.X > minXA && fcphPossible2.vPosUnfold.X < maxXA &&
                                                                                fcphPossible2.vPosUnfold.Z > minZA && fcphPossible2.vPosUnfold.Z < maxZA)
                                                                                &&
                                                                            My3DUtil.PointSnapsToLine(fcphPossible2.vPosUnfold,
                                                                                fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                booleanSnapRange, true, out adjAlongLine))
                                                                        {
                                                                            isValid = false;
                                                                            break;
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // Example: for a continuation from (2,0,0) to
                                                                        // (4,0,0) and a unit from (3,0,-1) to (3,0,1), test1
                                                                        // and test2 are 2 and -2 relative to checkDir
                                                                        // (0,0,-2). test3 and test4 are -2 and 2 relative to
                                                                        // sliceDir (2,0,0), so the continuation is rejected
                                                                        // for crossing. The two directions are
                                                                        // perpendicular, so the parallel filter did not skip
                                                                        // this unit.
                                                                        float test1 = tv3.Dot(fcphPossible1.vPosUnfold - fcph.vPosUnfold, checkDir);
                                                                        float test2 = tv3.Dot(fcphPossible2.vPosUnfold - fcph.vPosUnfold, checkDir);
                                                                        tv3 sliceDir = tv3.Cross(new tv3(0.0f, 1.0f, 0.0f),
                                                                            (fcphPossible2.vPosUnfold - fcphPossible1.vPosUnfold));
                                                                        float test3 = tv3.Dot(fcph.vPosUnfold - fcphPossible1.vPosUnfold, sliceDir);
                                                                        float test4 = tv3.Dot(fcphPossible.vPosUnfold - fcphPossible1.vPosUnfold, sliceDir);

                                                                        if (test1 * test2 < 0.0f && test3 * test4 < 0.0f)
                                                                        {
                                                                            isValid = false;
                                                                            break;
                                                                        }
                                                                        // Touching contacts are then tested from all four
                                                                        // ends, in the same order as in the wide-gap
                                                                        // branches.
                                                                        if (isValid == true)
                                                                        {
                                                                            float adjAlongLine;
                                                                            if ((fcph.vPosUnfold.X > minXB && fcph.vPosUnfold.X < maxXB &&
                                                                                fcph.vPosUnfold.Z > minZB && fcph.vPosUnfold.Z < maxZB)
                                                                                && My3DUtil.PointSnapsToLine(fcph.vPosUnfold,
                                                                                fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                booleanSnapRange, true, out adjAlongLine))
                                                                            {
                                                                                isValid = false;
                                                                                break;
                                                                            }
                                                                            else if ((fcphPossible.vPosUnfold.X > minXB && fcphPossible.vPosUnfold.X < maxXB &&
                                                                                fcphPossible.vPosUnfold.Z > minZB && fcphPossible.vPosUnfold.Z < maxZB)
                                                                                && My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold,
                                                                                fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                booleanSnapRange, true, out adjAlongLine))
                                                                            {
                                                                                isValid = false;
                                                                                break;
                                                                            }
                                                                            else if ((fcphPossible1.vPosUnfold.X > minXA && fcphPossible1.vPosUnfold.X < maxXA &&
                                                                                fcphPossible1.vPosUnfold.Z > minZA && fcphPossible1.vPosUnfold.Z < maxZA)
                                                                                && My3DUtil.PointSnapsToLine(fcphPossible1.vPosUnfold,
                                                                                fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                booleanSnapRange, true, out adjAlongLine))
                                                                            {
                                                                                isValid = false;
                                                                                break;
                                                                            }
                                                                            else if ((fcphPossible2.vPosUnfold.X > minXA && fcphPossible2.vPosUnfold.X < maxXA &&
                                                                                    fcphPossible2.vPosUnfold.Z > minZA && fcphPossible2.vPosUnfold.Z < maxZA)
                                                                                && My3DUtil.PointSnapsToLine(fcphPossible2.vPosUnfold,
                                                                                    fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                    booleanSnapRange, true, out adjAlongLine))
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
                                                }
                                            }
                                            // In this serial scan, breaking leaves the unit loop,
                                            // and the candidate's flag is cleared just below.
                                            if (isValid == false)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The partitioned scan repeats the serial tests, including
                                        // the parallel-direction filter, and writes only false
                                        // into the shared isValid, so both branches agree on which
                                        // units can reject the candidate.
                                        Parallel.ForEach(Partitioner.Create(0, polyCutLineUnits.Count),
                                        (range, loopState) =>
                                        {
                                            for (int b = range.Item1; b < range.Item2; b++)
                                            {
                                                PolyCutLineUnit pcu = (PolyCutLineUnit)polyCutLineUnits[b];
                                                ModelDesigner.FaceCutPointHolder fcphPossible1 = pcu.fcphA;
                                                ModelDesigner.FaceCutPointHolder fcphPossible2 = pcu.fcphB;

                                                if (fcphPossible1 != fcph && fcphPossible1 != fcphPossible &&
                                                    fcphPossible2 != fcph && fcphPossible2 != fcphPossible)
                                                {
                                                    {
                                                        {
                                                            tv3 newLineDir1 = My3DUtil.NormalizeVector3(fcph.vPosUnfold - fcphPossible.vPosUnfold);
                                                            tv3 newLineDir2 = My3DUtil.NormalizeVector3(fcphPossible1.vPosUnfold - fcphPossible2.vPosUnfold);
                                                            if (newLineDir1 != tv3.Zero &&
                                                                newLineDir2 != tv3.Zero &&
                                                                !(Math.Abs(tv3.Dot(newLineDir1, newLineDir2)) > (float)Math.Cos(Geometry.DegreeToRadian(.1f))))
                                                            {
                                                                bool passTest1 = true;

                                                                float minXB = pcu.minX;
                                                                float maxXB = pcu.maxX;
                                                                float minZB = pcu.minZ;
                                                                float maxZB = pcu.maxZ;
                                                                if (maxXA < minXB || maxXB < minXA)
                                                                {
                                                                    if (maxZA < minZB || maxZB < minZA)
                                                                    {
                                                                        passTest1 = false;
                                                                    }
                                                                }
                                                                if (passTest1)
                                                                {
                                                                    if (Math.Abs(centerA.X - pcu.center.X) >
                                                                    .6f * (maxXA - minXA + maxXB - minXB) ||
                                                                        Math.Abs(centerA.Y - pcu.center.Y) > .6f * (maxZA - minZA + maxZB - minZB))
                                                                    {
                                                                        passTest1 = false;
                                                                    }
                                                                }
                                                                if (passTest1)
                                                                {
                                                                    if (isPtA)
                                                                    {
                                                                        if (pcu.isPt)
                                                                        {
                                                                            if (Math.Abs(centerA.X - pcu.center.X) < tolerance &&
                                                                                Math.Abs(centerA.Y - pcu.center.Y) < tolerance)
                                                                            {
                                                                                isValid = false;
                                                                                // Returning ends only this range's work; the other
                                                                                // ranges notice the shared false at their next
                                                                                // check.
                                                                                return;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            float adjAlongLine;
                                                                            if ((fcph.vPosUnfold.X > minXB && fcph.vPosUnfold.X < maxXB &&
                                                                                fcph.vPosUnfold.Z > minZB && fcph.vPosUnfold.Z < maxZB)
                                                                                &&
                                                                                My3DUtil.PointSnapsToLine(fcph.vPosUnfold,
                                                                                fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                booleanSnapRange, true, out adjAlongLine))
                                                                            {
                                                                                isValid = false;
                                                                                return;
                                                                            }
                                                                            else if ((fcphPossible.vPosUnfold.X > minXB && fcphPossible.vPosUnfold.X < maxXB &&
                                                                                    fcphPossible.vPosUnfold.Z > minZB && fcphPossible.vPosUnfold.Z < maxZB)
                                                                                    &&
                                                                                My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold,
                                                                                    fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                    booleanSnapRange, true, out adjAlongLine))
                                                                            {
                                                                                isValid = false;
                                                                                return;
                                                                            }
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        if (pcu.isPt)
                                                                        {
                                                                            float adjAlongLine;
                                                                            if ((fcphPossible1.vPosUnfold.X > minXA && fcphPossible1.vPosUnfold.X < maxXA &&
                                                                               fcphPossible1.vPosUnfold.Z > minZA && fcphPossible1.vPosUnfold.Z < maxZA)
                                                                                && My3DUtil.PointSnapsToLine(fcphPossible1.vPosUnfold,
                                                                                fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                booleanSnapRange, true, out adjAlongLine))
                                                                            {
                                                                                isValid = false;
                                                                                return;
                                                                            }
                                                                            else if ((fcphPossible2.vPosUnfold.X > minXA && fcphPossible2.vPosUnfold.X < maxXA &&
                                                                                    fcphPossible2.vPosUnfold.Z > minZA && fcphPossible2.vPosUnfold.Z < maxZA)
                                                                                    && My3DUtil.PointSnapsToLine(fcphPossible2.vPosUnfold,
                                                                                        fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
                                                                            {
                                                                                isValid = false;
                                                                                return;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            float test1 = tv3.Dot(fcphPossible1.vPosUnfold - fcph.vPosUnfold, checkDir);
                                                                            float test2 = tv3.Dot(fcphPossible2.vPosUnfold - fcph.vPosUnfold, checkDir);
                                                                            tv3 sliceDir = tv3.Cross(new tv3(0.0f, 1.0f, 0.0f),
                                                                                (fcphPossible2.vPosUnfold - fcphPossible1.vPosUnfold));
                                                                            float test3 = tv3.Dot(fcph.vPosUnfold - fcphPossible1.vPosUnfold, sliceDir);
                                                                            float test4 = tv3.Dot(fcphPossible.vPosUnfold - fcphPossible1.vPosUnfold, sliceDir);

                                                                            if (test1 * test2 < 0.0f && test3 * test4 < 0.0f)
                                                                            {
                                                                                isValid = false;
                                                                                return;
                                                                            }
                                                                            if (isValid == true)
                                                                            {
                                                                                float adjAlongLine;
                                                                                if ((fcph.vPosUnfold.X > minXB && fcph.vPosUnfold.X < maxXB &&
                                                                                fcph.vPosUnfold.Z > minZB && fcph.vPosUnfold.Z < maxZB)
                                                                                    && My3DUtil.PointSnapsToLine(fcph.vPosUnfold,
                                                                                fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                booleanSnapRange, true, out adjAlongLine))
                                                                                {
                                                                                    isValid = false;
                                                                                    return;
                                                                                }
                                                                                else if ((fcphPossible.vPosUnfold.X > minXB && fcphPossible.vPosUnfold.X < maxXB &&
                                                                                    fcphPossible.vPosUnfold.Z > minZB && fcphPossible.vPosUnfold.Z < maxZB)
                                                                                    && My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold,
                                                                                    fcphPossible1.vPosUnfold, fcphPossible2.vPosUnfold,
                                                                                    booleanSnapRange, true, out adjAlongLine))
                                                                                {
                                                                                    isValid = false;
                                                                                    return;
                                                                                }
                                                                                else if ((fcphPossible1.vPosUnfold.X > minXA && fcphPossible1.vPosUnfold.X < maxXA &&
                                                                                    fcphPossible1.vPosUnfold.Z > minZA && fcphPossible1.vPosUnfold.Z < maxZA)
                                                                                    && My3DUtil.PointSnapsToLine(fcphPossible1.vPosUnfold,
                                                                                    fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                    booleanSnapRange, true, out adjAlongLine))
                                                                                {
                                                                                    isValid = false;
                                                                                    return;
                                                                                }
                                                                                else if ((fcphPossible2.vPosUnfold.X > minXA && fcphPossible2.vPosUnfold.X < maxXA &&
                                                                                        fcphPossible2.vPosUnfold.Z > minZA && fcphPossible2.vPosUnfold.Z < maxZA)
                                                                                    && My3DUtil.PointSnapsToLine(fcphPossible2.vPosUnfold,
                                                                                        fcph.vPosUnfold, fcphPossible.vPosUnfold,
                                                                                        booleanSnapRange, true, out adjAlongLine))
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
                                                    }
                                                }
                                                if (isValid == false)
                                                {
                                                    break;
                                                }
                                            }
                                        });
                                    }

                                    // A rejected candidate is unflagged; the rest keep their
                                    // cosine scores for the selection below.
                                    if (isValid == false)
                                    {
                                        possibleFlags[z] = false;
                                    }
                                }
                            }

                            //find best possibleFlags
                            ModelDesigner.FaceCutPointHolder bestUnusedAdj = null;
                            // The winner is the flagged candidate with the largest cosine, the one
                            // best aligned with continuing away from the neighbour, and ties keep
                            // the earlier list position. Unlike the wide-gap branch, even a
                            // candidate behind the holder, with a negative cosine, can win if
                            // nothing better survives.
                            float maxDot = float.MinValue;
                            for (int k = 0; k < possibleFlags.Length; k++)
                            {

                                if (possibleFlags[k] == true)
                                {
                                    ModelDesigner.FaceCutPointHolder fcphPossible =
                                        (ModelDesigner.FaceCutPointHolder)faceCutPointHolders[k];

                                    if (angleOfLine[k] > maxDot)
                                    {
                                        bestUnusedAdj = fcphPossible;
                                        maxDot = angleOfLine[k];
                                    }
                                }

                            }

                            if (bestUnusedAdj != null)
                            {
                                // As in the wide-gap branch, the winner is marked before the
                                // neighbour check, so it is not used as a source later in this
                                // pass even if no line is added.
                                bestUnusedAdj.generalFlag2 = true;

                                if (!fcph.adjCutPointHolders.Contains(bestUnusedAdj))
                                {
                                    // The new link goes into both neighbour lists and both are
                                    // re-sorted, so this holder now has two neighbours. The new
                                    // unit is appended so that holders visited later are checked
                                    // against it.
                                    fcph.adjCutPointHolders.Add(bestUnusedAdj);
                                    bestUnusedAdj.adjCutPointHolders.Add(fcph);

                                    fcph.SortAdjFaceCutPointHolders(p);
                                    bestUnusedAdj.SortAdjFaceCutPointHolders(p);

                                    PolyCutLineUnit pu =
                                       new PolyCutLineUnit(fcph, bestUnusedAdj,
                                       fcph.vPosUnfold,
                                       bestUnusedAdj.vPosUnfold,
                                       tolerance, true);
                                    polyCutLineUnits.Add(pu);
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
