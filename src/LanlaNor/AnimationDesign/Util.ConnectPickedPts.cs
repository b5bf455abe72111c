/*
 * Links one face cut point holder to one more picked point in the unfolded XZ plane, adding at
 * most one new link per call. It marks every holder in faceCutPointHolders as a candidate through
 * its generalFlag1 field, then clears that mark for the point itself, the excluded holders and its
 * current neighbours. Candidates can be narrowed to those lying ahead of both dirA and dirB. Each
 * remaining candidate is then dropped if its connecting segment would cross, touch or coincide
 * with an existing PolyCutLineUnit, or if HasParallelConflict reports a conflict. The survivor
 * whose direction is farthest in angle from fcph's first two neighbours is linked both ways, and a
 * new PolyCutLineUnit is appended to polyCutLineUnits so that later calls test against it.
 */
using LanlaNor;
using SlimDX;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Returns true only when a link was added. It returns false when AddExtraBooleanLine is
        /// off, when GetAdjFaceCutPointHolders yields no holders, when no candidate survives, or
        /// when the best candidate is already in fcph.adjCutPointHolders. tolerance sets the snap
        /// range, the padding of segment ends and the padding of bounding boxes. dirA and dirB are
        /// used only when both are non-null. On success, generalFlag1 on the holders, both
        /// neighbour lists and polyCutLineUnits are changed in place.
        /// </summary>
        private static bool ConnectPickedPts(Polygon p, ArrayList faceCutPointHolders, ModelDesigner.FaceCutPointHolder fcph, ArrayList fcphsExcluded, ArrayList polyCutLineUnits, float tolerance, ReferenceVector3 dirA, ReferenceVector3 dirB)
        {
            // The same value as tolerance, passed as the snap range to every PointSnapsToLine call
            // below.
            float snapRange = tolerance;
            bool changed = false;
            // One flag per holder, matching faceCutPointHolders by index; true means that holder
            // is still a candidate to be linked to fcph.
            bool[] arPossibleAdjPts = new bool[faceCutPointHolders.Count];

            // The neighbours that fcph already has in polygon p. The count of this list bounds the
            // outer loop, and these holders are unmarked below so that no existing link is made
            // twice.
            ArrayList adjFaceCutPointHolders = ModelDesigner.FaceCutPointHolder.GetAdjFaceCutPointHolders(fcph, p);
            // generalFlag1 works as a candidate mark. Every holder is set true first, then
            // selected ones are cleared. The flags are left as they are after return, and the next
            // call overwrites them.
            foreach (ModelDesigner.FaceCutPointHolder fcphT in faceCutPointHolders)
            {
                fcphT.generalFlag1 = true;
            }
            // A holder is never a candidate for linking to itself.
            fcph.generalFlag1 = false;
            if (fcphsExcluded != null)
            {
                foreach (ModelDesigner.FaceCutPointHolder fcphT in fcphsExcluded)
                {
                    fcphT.generalFlag1 = false;
                }
            }
            // Current neighbours are already linked, so they leave the candidate set here.
            foreach (ModelDesigner.FaceCutPointHolder fcphT in adjFaceCutPointHolders)
            {
                fcphT.generalFlag1 = false;
            }

            // When this static switch is off, the method does no work and returns false.
            if (AddExtraBooleanLine)
            {
                // Both branches at the end of this body break, so the body runs at most once, with
                // iAdj equal to 0. Each call therefore adds at most one link.
                for (int iAdj = 0; iAdj < adjFaceCutPointHolders.Count; iAdj++)
                {
                    ModelDesigner.FaceCutPointHolder fcphAdjA = (ModelDesigner.FaceCutPointHolder)fcph.adjCutPointHolders[iAdj];
                    // The next neighbour in the list, wrapping with the modulo. With three
                    // neighbours and iAdj 0, this reads indices 0 and 1. With a single neighbour,
                    // both reads return the same holder.
                    ModelDesigner.FaceCutPointHolder fcphAdjACounter = (ModelDesigner.FaceCutPointHolder)fcph.adjCutPointHolders[(iAdj + 1) % fcph.adjCutPointHolders.Count];
                    Vector3 vSpokeDir = Vector3.Cross(new Vector3(0f, 1f, 0f), fcph.vPosUnfold - fcphAdjA.vPosUnfold) + Vector3.Cross(new Vector3(0f, 1f, 0f), fcphAdjACounter.vPosUnfold - fcph.vPosUnfold);
                    vSpokeDir.Normalize();
                    // Despite its name, this is the unit direction from fcph toward neighbour A.
                    // The selection step compares candidate directions to it by dot product.
                    Vector3 vFromFcphAdjAToFcph = fcphAdjA.vPosUnfold - fcph.vPosUnfold;
                    vFromFcphAdjAToFcph.Normalize();
                    Vector3 vFromFcphAdjACounterToFcph = fcphAdjACounter.vPosUnfold - fcph.vPosUnfold;
                    vFromFcphAdjACounterToFcph.Normalize();
                    // Clears the candidate slots so that this pass starts with no candidates.
                    for (int i = 0; i < arPossibleAdjPts.Length; i++)
                    {
                        arPossibleAdjPts[i] = false;
                    }
                    // Serial path, used when multithreading is switched off. When
                    // faceCutPointHolders is empty, this loop has nothing to do.
                    if (AbstractGraphicWindow.MultiThreadingDisabled || faceCutPointHolders.Count < 1)
                    {
                        for (int i = 0; i < faceCutPointHolders.Count; i++)
                        {
                            ModelDesigner.FaceCutPointHolder fcphT = (ModelDesigner.FaceCutPointHolder)faceCutPointHolders[i];
                            if (fcphT.generalFlag1)
                            {
                                // With both directions given, a candidate is kept only when it
                                // lies strictly ahead of both. For example, with dirA (1,0,0) and
                                // dirB (0,0,1), an offset of (2,0,3) is kept, while (2,0,-1) or an
                                // offset with a zero dot product is dropped.
                                if (dirA != null && dirB != null)
                                {
                                    Vector3 vFromFcphToFcphT = fcphT.vPosUnfold - fcph.vPosUnfold;
                                    arPossibleAdjPts[i] = (Vector3.Dot(vFromFcphToFcphT, dirA.v) > 0f && Vector3.Dot(vFromFcphToFcphT, dirB.v) > 0f);
                                }
                                else
                                {
                                    arPossibleAdjPts[i] = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Parallel version of the same filter. Each index falls in exactly one
                        // range, so every iteration writes only its own slot of arPossibleAdjPts.
                        var rangePartitioner = Partitioner.Create(0, faceCutPointHolders.Count);
                        Parallel.ForEach(rangePartitioner, (range, loopState) =>
                        {
                            for (int i = range.Item1; i < range.Item2; i++)
                            {
                                ModelDesigner.FaceCutPointHolder fcphT = (ModelDesigner.FaceCutPointHolder)faceCutPointHolders[i];
                                if (fcphT.generalFlag1)
                                {
                                    if (dirA != null && dirB != null)
                                    {
                                        Vector3 vFromFcphToFcphT = fcphT.vPosUnfold - fcph.vPosUnfold;
                                        arPossibleAdjPts[i] = (Vector3.Dot(vFromFcphToFcphT, dirA.v) > 0f && Vector3.Dot(vFromFcphToFcphT, dirB.v) > 0f);
                                    }
                                    else
                                    {
                                        arPossibleAdjPts[i] = true;
                                    }
                                }
                            }
                        });
                    }
                    // With no existing cut lines, every candidate from the filter above stays
                    // valid. The HasParallelConflict checks inside this block are skipped as well.
                    if (polyCutLineUnits.Count > 0)
                    {
                        for (int i = 0; i < arPossibleAdjPts.Length; i++)
                        {
                            if (arPossibleAdjPts[i])
                            {
                                ModelDesigner.FaceCutPointHolder fcphPossible = (ModelDesigner.FaceCutPointHolder)faceCutPointHolders[i];
                                Vector3 vFcphToFcphPossible = fcphPossible.vPosUnfold - fcph.vPosUnfold;
                                // Unit direction of the proposed segment, from fcph to the
                                // candidate.
                                Vector3 vD = My3DUtil.NormalizeVector3(vFcphToFcphPossible);
                                // The up axis crossed with vD gives a vector perpendicular to vD
                                // in the XZ plane; for vD (1,0,0) the result is (0,0,-1). A dot
                                // product with it tells which side of the proposed line a point
                                // lies on.
                                Vector3 vDCheck = Vector3.Cross(new Vector3(0, 1, 0), vD);
                                // The proposed segment is extended by tolerance past each end, so
                                // that near-touches count in the crossing test. For example, ends
                                // at x 0 and 10 with tolerance 0.5 become -0.5 and 10.5.
                                Vector3 fcphCutPt = fcph.vPosUnfold - tolerance * vD;
                                Vector3 fcphPossibleCutPt = fcphPossible.vPosUnfold + tolerance * vD;

                                // XZ bounding box of the proposed segment; Y is ignored
                                // throughout.
                                float minX_A = Math.Min(fcph.vPosUnfold.X, fcphPossible.vPosUnfold.X);
                                float maxX_A = Math.Max(fcph.vPosUnfold.X, fcphPossible.vPosUnfold.X);
                                float minZ_A = Math.Min(fcph.vPosUnfold.Z, fcphPossible.vPosUnfold.Z);
                                float maxZ_A = Math.Max(fcph.vPosUnfold.Z, fcphPossible.vPosUnfold.Z);
                                // A segment shorter than a tenth of tolerance on both axes is
                                // treated as a single point. With tolerance 1, extents of 0.05 and
                                // 0.08 make isPtA true.
                                bool isPtA = (maxX_A - minX_A < 0.1f * tolerance && maxZ_A - minZ_A < 0.1f * tolerance);
                                // The box centre is stored as a Vector2 whose Y holds Z, the same
                                // layout as pcluT.center. It is taken before the padding below is
                                // applied.
                                SlimDX.Vector2 centerA = new SlimDX.Vector2(minX_A + 0.5f * (maxX_A - minX_A), minZ_A + 0.5f * (maxZ_A - minZ_A));
                                // The box is grown by tolerance on every side, so points just
                                // outside the segment still reach the snap tests.
                                minX_A -= tolerance;
                                maxX_A += tolerance;
                                minZ_A -= tolerance;
                                maxZ_A += tolerance;

                                // isValid starts true, and every test below only ever sets it to
                                // false.
                                bool isValid = true;
                                // Serial path over the existing cut lines.
                                if (AbstractGraphicWindow.MultiThreadingDisabled || polyCutLineUnits.Count < 1)
                                {
                                    for (int ii = 0; ii < polyCutLineUnits.Count; ii++)
                                    {
                                        PolyCutLineUnit pcluT = (PolyCutLineUnit)polyCutLineUnits[ii];
                                        ModelDesigner.FaceCutPointHolder fcphT0 = (ModelDesigner.FaceCutPointHolder)pcluT.fcphA;
                                        ModelDesigner.FaceCutPointHolder fcphT1 = (ModelDesigner.FaceCutPointHolder)pcluT.fcphB;
                                        // A cut line that shares an endpoint with the proposed
                                        // segment is skipped, because the two meet at that shared
                                        // point by construction.
                                        if (fcphT0 != fcph && fcphT0 != fcphPossible && fcphT1 != fcph && fcphT1 != fcphPossible)
                                        {
                                            bool performTest = true;
                                            float minX_B = pcluT.minX;
                                            float maxX_B = pcluT.maxX;
                                            float minZ_B = pcluT.minZ;
                                            float maxZ_B = pcluT.maxZ;
                                            // This first rejection skips a line only when its box
                                            // is apart from box A on both the X axis and the Z
                                            // axis.
                                            if ((maxX_A < minX_B || maxX_B < minX_A) && (maxZ_A < minZ_B || maxZ_B < minZ_A))
                                            {
                                                performTest = false;
                                            }
                                            if (performTest)
                                            {
                                                // Second rejection, by distance between box centres.
                                                // Boxes just touch when the centres are half the
                                                // summed widths apart; the factor 0.6 adds a margin.
                                                // For example, widths of 2 and 1 give a limit of
                                                // 1.8, so centres 2.0 apart on X skip the test.
                                                if ((Math.Abs(centerA.X - pcluT.center.X) > 0.6f * (maxX_A - minX_A + maxX_B - minX_B)) || (Math.Abs(centerA.Y - pcluT.center.Y) > 0.6f * (maxZ_A - minZ_A + maxZ_B - minZ_B)))
                                                {
                                                    performTest = false;
                                                }
                                            }
                                            if (performTest)
                                            {
                                                if (isPtA)
                                                {
                                                    // Point against point: there is a conflict when the
                                                    // two centres lie within tolerance of each other on
                                                    // both axes.
                                                    if (pcluT.isPt)
                                                    {
                                                        if (Math.Abs(centerA.X - pcluT.center.X) < tolerance && Math.Abs(centerA.Y - pcluT.center.Y) < tolerance)
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Point against segment: fcph, which nearly
                                                        // coincides with the candidate here, must lie
                                                        // strictly inside the line's box and snap onto it.
                                                        // Otherwise the candidate end is checked the same
                                                        // way.
                                                        if (fcph.vPosUnfold.X > minX_B && fcph.vPosUnfold.X < maxX_B && fcph.vPosUnfold.Z > minZ_B && fcph.vPosUnfold.Z < maxZ_B && My3DUtil.PointSnapsToLine(fcph.vPosUnfold, fcphT0.vPosUnfold, fcphT1.vPosUnfold, snapRange, true, out _))
                                                        {
                                                            isValid = false;
                                                        }
                                                        else if (fcphPossible.vPosUnfold.X > minX_B && fcphPossible.vPosUnfold.X < maxX_B && fcphPossible.vPosUnfold.Z > minZ_B && fcphPossible.vPosUnfold.Z < maxZ_B && My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold, fcphT0.vPosUnfold, fcphT1.vPosUnfold, snapRange, true, out _))
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Segment against a point-like cut line: either end
                                                    // of that line must lie inside the padded box A and
                                                    // snap onto the proposed segment.
                                                    if (pcluT.isPt)
                                                    {
                                                        if (fcphT0.vPosUnfold.X > minX_A && fcphT0.vPosUnfold.X < maxX_A && fcphT0.vPosUnfold.Z > minZ_A && fcphT0.vPosUnfold.Z < maxZ_A && My3DUtil.PointSnapsToLine(fcphT0.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, snapRange, true, out _))
                                                        {
                                                            isValid = false;
                                                        }
                                                        else if (fcphT1.vPosUnfold.X > minX_A && fcphT1.vPosUnfold.X < maxX_A && fcphT1.vPosUnfold.Z > minZ_A && fcphT1.vPosUnfold.Z < maxZ_A && My3DUtil.PointSnapsToLine(fcphT1.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, snapRange, true, out _))
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The existing line's ends are pushed out by
                                                        // tolerance along its vDir, matching the padding
                                                        // applied to the proposed segment.
                                                        Vector3 vPaddPCU0 = fcphT0.vPosUnfold - tolerance * pcluT.vDir;
                                                        Vector3 vPaddPCU1 = fcphT1.vPosUnfold + tolerance * pcluT.vDir;
                                                        // Signed side of each padded end of the existing
                                                        // line relative to the proposed line through fcph. A
                                                        // negative product means the two ends lie on
                                                        // opposite sides. For example, with the proposed
                                                        // segment along X from the origin and the existing
                                                        // ends at z -3 and 3, the dots are 3 and -3.
                                                        float cP0t = Vector3.Dot(vPaddPCU0 - fcph.vPosUnfold, vDCheck);
                                                        float cP1t = Vector3.Dot(vPaddPCU1 - fcph.vPosUnfold, vDCheck);
                                                        // The same side test in reverse: the padded proposed
                                                        // ends are measured from fcphT0 along
                                                        // pcluT.checkDir.
                                                        float cP0f = Vector3.Dot(fcphCutPt - fcphT0.vPosUnfold, pcluT.checkDir);
                                                        float cP1f = Vector3.Dot(fcphPossibleCutPt - fcphT0.vPosUnfold, pcluT.checkDir);
                                                        // When both products are negative, each segment
                                                        // straddles the other's line, so the two cross.
                                                        if (cP0t * cP1t < 0 && cP0f * cP1f < 0)
                                                        {
                                                            isValid = false;
                                                        }
                                                        // An end that touches or lies along the other line
                                                        // gives a zero product, which passes the crossing
                                                        // test. These four snap checks catch that case in
                                                        // both directions.
                                                        if (isValid)
                                                        {
                                                            if (fcph.vPosUnfold.X > minX_B && fcph.vPosUnfold.X < maxX_B && fcph.vPosUnfold.Z > minZ_B && fcph.vPosUnfold.Z < maxZ_B && My3DUtil.PointSnapsToLine(fcph.vPosUnfold, fcphT0.vPosUnfold, fcphT1.vPosUnfold, snapRange, true, out _))
                                                            {
                                                                isValid = false;
                                                            }
                                                            else if (fcphPossible.vPosUnfold.X > minX_B && fcphPossible.vPosUnfold.X < maxX_B && fcphPossible.vPosUnfold.Z > minZ_B && fcphPossible.vPosUnfold.Z < maxZ_B && My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold, fcphT0.vPosUnfold, fcphT1.vPosUnfold, snapRange, true, out _))
                                                            {
                                                                isValid = false;
                                                            }
                                                            else if (fcphT0.vPosUnfold.X > minX_A && fcphT0.vPosUnfold.X < maxX_A && fcphT0.vPosUnfold.Z > minZ_A && fcphT0.vPosUnfold.Z < maxZ_A && My3DUtil.PointSnapsToLine(fcphT0.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, snapRange, true, out _))
                                                            {
                                                                isValid = false;
                                                            }
                                                            else if (fcphT1.vPosUnfold.X > minX_A && fcphT1.vPosUnfold.X < maxX_A && fcphT1.vPosUnfold.Z > minZ_A && fcphT1.vPosUnfold.Z < maxZ_A && My3DUtil.PointSnapsToLine(fcphT1.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, snapRange, true, out _))
                                                            {
                                                                isValid = false;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // The first conflict settles the result, so the remaining
                                        // lines are not tested.
                                        if (!isValid)
                                        {
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // Parallel version of the tests over the cut lines, identical
                                    // in logic to the serial branch.
                                    var pcluRangePartitioner = Partitioner.Create(0, polyCutLineUnits.Count);
                                    // All ranges capture and share isValid, and workers only ever
                                    // write false to it, so a conflict found in any range leaves
                                    // it false. A range that reads false from another range may
                                    // skip its own tests.
                                    Parallel.ForEach(pcluRangePartitioner, (range, loopState) =>
                                    {
                                        for (int ii = range.Item1; ii < range.Item2; ii++)
                                        {
                                            PolyCutLineUnit pcluT = (PolyCutLineUnit)polyCutLineUnits[ii];
                                            ModelDesigner.FaceCutPointHolder fcphT0 = (ModelDesigner.FaceCutPointHolder)pcluT.fcphA;
                                            ModelDesigner.FaceCutPointHolder fcphT1 = (ModelDesigner.FaceCutPointHolder)pcluT.fcphB;
                                            if (fcphT0 != fcph && fcphT0 != fcphPossible && fcphT1 != fcph && fcphT1 != fcphPossible)
                                            {
                                                bool performTest = true;
                                                float minX_B = pcluT.minX;
                                                float maxX_B = pcluT.maxX;
                                                float minZ_B = pcluT.minZ;
                                                float maxZ_B = pcluT.maxZ;
                                                if ((maxX_A < minX_B || maxX_B < minX_A) && (maxZ_A < minZ_B || maxZ_B < minZ_A))
                                                {
                                                    performTest = false;
                                                }
                                                if (performTest)
                                                {
                                                    if ((Math.Abs(centerA.X - pcluT.center.X) > 0.6f * (maxX_A - minX_A + maxX_B - minX_B)) || (Math.Abs(centerA.Y - pcluT.center.Y) > 0.6f * (maxZ_A - minZ_A + maxZ_B - minZ_B)))
                                                    {
                                                        performTest = false;
                                                    }
                                                }
                                                if (performTest)
                                                {
                                                    if (isPtA)
                                                    {
                                                        if (pcluT.isPt)
                                                        {
                                                            if (Math.Abs(centerA.X - pcluT.center.X) < tolerance && Math.Abs(centerA.Y - pcluT.center.Y) < tolerance)
                                                            {
                                                                isValid = false;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (fcph.vPosUnfold.X > minX_B && fcph.vPosUnfold.X < maxX_B && fcph.vPosUnfold.Z > minZ_B && fcph.vPosUnfold.Z < maxZ_B && My3DUtil.PointSnapsToLine(fcph.vPosUnfold, fcphT0.vPosUnfold, fcphT1.vPosUnfold, snapRange, true, out _))
                                                            {
                                                                isValid = false;
                                                            }
                                                            else if (fcphPossible.vPosUnfold.X > minX_B && fcphPossible.vPosUnfold.X < maxX_B && fcphPossible.vPosUnfold.Z > minZ_B && fcphPossible.vPosUnfold.Z < maxZ_B && My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold, fcphT0.vPosUnfold, fcphT1.vPosUnfold, snapRange, true, out _))
                                                            {
                                                                isValid = false;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (pcluT.isPt)
                                                        {
                                                            if (fcphT0.vPosUnfold.X > minX_A && fcphT0.vPosUnfold.X < maxX_A && fcphT0.vPosUnfold.Z > minZ_A && fcphT0.vPosUnfold.Z < maxZ_A && My3DUtil.PointSnapsToLine(fcphT0.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, snapRange, true, out _))
                                                            {
                                                                isValid = false;
                                                            }
                                                            else if (fcphT1.vPosUnfold.X > minX_A && fcphT1.vPosUnfold.X < maxX_A && fcphT1.vPosUnfold.Z > minZ_A && fcphT1.vPosUnfold.Z < maxZ_A && My3DUtil.PointSnapsToLine(fcphT1.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, snapRange, true, out _))
                                                            {
                                                                isValid = false;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            Vector3 vPaddPCU0 = fcphT0.vPosUnfold - tolerance * pcluT.vDir;
                                                            Vector3 vPaddPCU1 = fcphT1.vPosUnfold + tolerance * pcluT.vDir;
                                                            float cP0t = Vector3.Dot(vPaddPCU0 - fcph.vPosUnfold, vDCheck);
                                                            float cP1t = Vector3.Dot(vPaddPCU1 - fcph.vPosUnfold, vDCheck);
                                                            float cP0f = Vector3.Dot(fcphCutPt - fcphT0.vPosUnfold, pcluT.checkDir);
                                                            float cP1f = Vector3.Dot(fcphPossibleCutPt - fcphT0.vPosUnfold, pcluT.checkDir);
                                                            if (cP0t * cP1t < 0 && cP0f * cP1f < 0)
                                                            {
                                                                isValid = false;
                                                            }
                                                            if (isValid)
                                                            {
                                                                if (fcph.vPosUnfold.X > minX_B && fcph.vPosUnfold.X < maxX_B && fcph.vPosUnfold.Z > minZ_B && fcph.vPosUnfold.Z < maxZ_B && My3DUtil.PointSnapsToLine(fcph.vPosUnfold, fcphT0.vPosUnfold, fcphT1.vPosUnfold, snapRange, true, out _))
                                                                {
                                                                    isValid = false;
                                                                }
                                                                else if (fcphPossible.vPosUnfold.X > minX_B && fcphPossible.vPosUnfold.X < maxX_B && fcphPossible.vPosUnfold.Z > minZ_B && fcphPossible.vPosUnfold.Z < maxZ_B && My3DUtil.PointSnapsToLine(fcphPossible.vPosUnfold, fcphT0.vPosUnfold, fcphT1.vPosUnfold, snapRange, true, out _))
                                                                {
                                                                    isValid = false;
                                                                }
                                                                else if (fcphT0.vPosUnfold.X > minX_A && fcphT0.vPosUnfold.X < maxX_A && fcphT0.vPosUnfold.Z > minZ_A && fcphT0.vPosUnfold.Z < maxZ_A && My3DUtil.PointSnapsToLine(fcphT0.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, snapRange, true, out _))
                                                                {
                                                                    isValid = false;
                                                                }
                                                                else if (fcphT1.vPosUnfold.X > minX_A && fcphT1.vPosUnfold.X < maxX_A && fcphT1.vPosUnfold.Z > minZ_A && fcphT1.vPosUnfold.Z < maxZ_A && My3DUtil.PointSnapsToLine(fcphT1.vPosUnfold, fcph.vPosUnfold, fcphPossible.vPosUnfold, snapRange, true, out _))
                                                                {
                                                                    isValid = false;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // This break leaves only the current range's loop.
                                            // loopState is not used, so the other ranges keep
                                            // running.
                                            if (!isValid)
                                            {
                                                break;
                                            }
                                        }
                                    });
                                }
                                // Once no line conflicts, HasParallelConflict is asked in both
                                // argument orders. Either answer rejects the candidate.
                                if (isValid)
                                {
                                    if (ModelDesigner.FaceCutPointHolder.HasParallelConflict(fcph, fcphPossible, p))
                                    {
                                        isValid = false;
                                    }
                                    else if (ModelDesigner.FaceCutPointHolder.HasParallelConflict(fcphPossible, fcph, p))
                                    {
                                        isValid = false;
                                    }
                                }
                                // A rejected candidate loses its slot, so the selection below
                                // ignores it.
                                if (!isValid)
                                {
                                    arPossibleAdjPts[i] = false;
                                }
                            }
                        }
                    }
                    // The selection keeps the candidate with the smallest of the per-candidate
                    // maxima computed below; float.MaxValue lets the first candidate always win.
                    ModelDesigner.FaceCutPointHolder fcphAdjMinAngle = null;
                    float minOfMaxAngles = float.MaxValue;
                    for (int i = 0; i < arPossibleAdjPts.Length; i++)
                    {
                        if (arPossibleAdjPts[i])
                        {
                            ModelDesigner.FaceCutPointHolder fcphAdj = (ModelDesigner.FaceCutPointHolder)faceCutPointHolders[i];
                            Vector3 vThis = fcphAdj.vPosUnfold - fcph.vPosUnfold;
                            vThis.Normalize();
                            // Each dot product is the cosine of the angle to one neighbour
                            // direction, so a larger value means a smaller angle. The max picks
                            // the nearer of the two neighbours, and minimising it favours the
                            // candidate farthest from both. For example, with neighbours along
                            // (1,0,0) and (0,0,1), a candidate along (-1,0,0) scores 0, and one
                            // along (-0.707,0,-0.707) scores -0.707 and is chosen.
                            float fMaxAngle = Math.Max(Vector3.Dot(vFromFcphAdjAToFcph, vThis), Vector3.Dot(vFromFcphAdjACounterToFcph, vThis));
                            if (fMaxAngle < minOfMaxAngles)
                            {
                                fcphAdjMinAngle = fcphAdj;
                                minOfMaxAngles = fMaxAngle;
                            }
                        }
                    }
                    // Stops when nothing survived or the winner is already linked to fcph; in that
                    // case changed stays false.
                    if (fcphAdjMinAngle == null || fcph.adjCutPointHolders.Contains(fcphAdjMinAngle))
                    {
                        break;
                    }
                    else
                    {
                        // The link is recorded in both holders' neighbour lists, keeping adjacency
                        // symmetric.
                        changed = true;
                        fcph.adjCutPointHolders.Add(fcphAdjMinAngle);
                        fcphAdjMinAngle.adjCutPointHolders.Add(fcph);
                        // Both lists are re-sorted against p after the insert. The neighbour reads
                        // at the top of the loop rely on list order for the next call.
                        fcph.SortAdjFaceCutPointHolders(p);
                        fcphAdjMinAngle.SortAdjFaceCutPointHolders(p);
                        // The new segment joins polyCutLineUnits, so crossing tests in later calls
                        // reject segments that would cross it.
                        Util.PolyCutLineUnit pcluAdded = new Util.PolyCutLineUnit(fcph, fcphAdjMinAngle, fcph.vPosUnfold, fcphAdjMinAngle.vPosUnfold, tolerance, true);
                        polyCutLineUnits.Add(pcluAdded);
                        break;
                    }
                }
            }
            // True only when a link and its cut line were added during this call.
            return changed;
        }
    }
}
