/*
 * Orders a selection's groups into a chain and aligns each group's local frame along it, and
 * applies edit operations to every group of a selection before refreshing the mesh.
 * StringSelectionGroups links groups greedily, first by nearest center and then by the smallest
 * angle between Y rows. It then walks the chain from one end and, when the chain holds every
 * group, passes each group's Y and Z rows on from its predecessor. The first round also fits a
 * curve through the centers to fill matrixOpenLoop and matrixCloseLoop. The transform methods
 * forward one call to every SelectionGroup and then run UpdateMeshAfterTransform, which mirrors
 * moved vertices across the symmetry axis when that is on and pushes the change into the
 * subdivision component or the base component.
 */
using System;
using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using System.Xml.Schema;

using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        private partial class StrlBasicTool_LocalTransformSelection : StrlBasicTool_SubobjectTool
        {

            private partial class SelectionUnit
            {
                /// <summary>
                /// Runs two link-and-smooth rounds over selectionGroups. Round one links groups by
                /// center distance, fits a curve to set matrixOpenLoop and matrixCloseLoop, and
                /// then rewrites matrix along the chain. Round two clears every link and relinks by
                /// how far the Y rows of two frames differ once their first rows are lined up. It
                /// then rewrites matrix again. Round two reads the matrix values written by round
                /// one, so the rounds cannot be swapped. With zero groups nothing changes. With one
                /// group no link can be made and both smoothing steps are skipped.
                /// </summary>
                private void StringSelectionGroups()
                {
                    //evaluation

                    //itteration with minimum ranges
                    for (int i = 0; i < this.selectionGroups.Count; i++)
                    {
                        ((SelectionGroup)this.selectionGroups[i]).index = i;
                    }

                    SelectionGroup adjA = null;
                    SelectionGroup adjB = null;

                    // Set whenever a pass adds a link, and passes repeat until one adds none. Each
                    // group has only two link slots, so the number of links is bounded and the
                    // loop ends.
                    bool conflict;
                    // Each pass visits groups in list order and gives each one that still has a
                    // free slot at most one new link: the closest eligible group after it in the
                    // list.
                    do
                    {
                        conflict = false;
                        for (int i = 0; i < this.selectionGroups.Count; i++)
                        {
                            // Holds the best center distance found for this sga. It starts at
                            // float.MaxValue so the first eligible partner is always taken.
                            float minRange = float.MaxValue;
                            SelectionGroup dis_minRangeSGA = null;
                            SelectionGroup dis_minRangeSGB = null;

                            SelectionGroup sga = (SelectionGroup)this.selectionGroups[i];
                            // A group with both slots filled sits inside a chain and takes no more
                            // links.
                            if (sga.adjGroupA == null || sga.adjGroupB == null)
                            {
                                // Only groups after i are tried as partners, so each pair is
                                // weighed once per pass, from its earlier member.
                                for (int j = i + 1; j < this.selectionGroups.Count; j++)
                                {
                                    SelectionGroup sgb = (SelectionGroup)this.selectionGroups[j];
                                    // The partner must also have a free slot.
                                    if (sgb.adjGroupA == null || sgb.adjGroupB == null)
                                    {
                                        // Skips pairs that are already linked to each other, so no
                                        // pair gets two links.
                                        if (sga.adjGroupA != sgb && sga.adjGroupB != sgb && sgb.adjGroupA != sga && sgb.adjGroupB != sga)
                                        {
                                            // Cleared below when linking would close a loop.
                                            bool goToSetPair = true;

                                            // An unlinked sgb is a chain of its own and cannot
                                            // form a loop with sga, so the walk runs only when sgb
                                            // already has a neighbour.
                                            if (sgb.adjGroupA != null || sgb.adjGroupB != null)
                                            {
                                                //check if SelectionGroup b is possible to be adjacent with SelectionGroup a, if  {A.adj = B.adj = C.adj ...}  it does not work

                                                SelectionGroup pre1 = sga;
                                                // sga and sgb both have a free slot, so each is an
                                                // end of its chain. Walking from sgb away from sga
                                                // follows sgb's chain to its far end, and if that
                                                // end is sga, linking them would close a loop.
                                                // Example: with chain A–B–C, pairing A and C walks C
                                                // to B to A and is refused, while pairing A with an
                                                // unlinked D is allowed.
                                                SelectionGroup preOneOfAdjB = sgb;

                                                while (true)
                                                {
                                                    // Picks the neighbour of preOneOfAdjB that is not
                                                    // the group just left. A null result means the walk
                                                    // has reached an open end.
                                                    SelectionGroup tempChecking = null;
                                                    if (preOneOfAdjB.adjGroupA != null && preOneOfAdjB.adjGroupA != pre1)
                                                    {
                                                        tempChecking = preOneOfAdjB.adjGroupA;
                                                    }
                                                    else if (preOneOfAdjB.adjGroupB != null && preOneOfAdjB.adjGroupB != pre1)
                                                    {
                                                        tempChecking = preOneOfAdjB.adjGroupB;
                                                    }

                                                    // An open end means sga lies on another chain, so
                                                    // the pair is allowed. Coming back to sgb also stops
                                                    // the walk.
                                                    if (tempChecking == null || tempChecking == sgb)//normal circumstance, go one
                                                    {
                                                        break;
                                                    }
                                                    else if (tempChecking == sga)
                                                    {
                                                        // Refused because sga is the far end of sgb's own
                                                        // chain.
                                                        goToSetPair = false;
                                                        break;
                                                    }

                                                    // Steps one group further, remembering the group it
                                                    // came from so the walk never turns back.
                                                    pre1 = preOneOfAdjB;
                                                    preOneOfAdjB = tempChecking;
                                                }
                                            }

                                            if (goToSetPair)
                                            {
                                                // Distance between centers. The test is strict, so
                                                // on equal distances the earlier j is kept.
                                                float temp = (sga.center - sgb.center).Length();
                                                if (temp < minRange)
                                                {
                                                    minRange = temp;
                                                    dis_minRangeSGA = sga;
                                                    dis_minRangeSGB = sgb;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Links the chosen pair in both directions, each into its first empty
                            // slot. Within this method adjGroupA is therefore filled before
                            // adjGroupB.
                            if (dis_minRangeSGA != null)
                            {
                                if (dis_minRangeSGA.adjGroupA == null)
                                {
                                    dis_minRangeSGA.adjGroupA = dis_minRangeSGB;
                                }
                                else
                                {
                                    dis_minRangeSGA.adjGroupB = dis_minRangeSGB;
                                }

                                if (dis_minRangeSGB.adjGroupA == null)
                                {
                                    dis_minRangeSGB.adjGroupA = dis_minRangeSGA;
                                }
                                else
                                {
                                    dis_minRangeSGB.adjGroupB = dis_minRangeSGA;
                                }
                                adjA = dis_minRangeSGA;
                                adjB = dis_minRangeSGB;
                                // Another pass is needed because each group gained at most one
                                // link in this one, and groups may still have free slots and
                                // eligible partners.
                                conflict = true;
                            }
                        }
                    } while (conflict);

                    //Do Smooth
                    SelectionGroup pre = null;
                    SelectionGroup cur = null;
                    // Looks for a start for the walk. A group with an empty adjGroupB is either
                    // unlinked or an end of a chain, because links fill adjGroupA first.
                    foreach (SelectionGroup sg in this.selectionGroups)
                    {
                        if (sg.adjGroupB == null)
                        {
                            cur = sg;
                            break;
                        }
                    }

                    // If every group has adjGroupB set there is no end to start from, and this
                    // round's smoothing is skipped.
                    if (cur != null)
                    {
                        ArrayList curve = new ArrayList();
                        // Walks from the start, each time stepping to the neighbour that is not
                        // the previous group, until an end is reached.
                        while (cur != null)
                        {
                            curve.Add(cur);

                            SelectionGroup tempChecking = null;
                            if (cur.adjGroupA != null && cur.adjGroupA != pre)
                            {
                                tempChecking = cur.adjGroupA;
                            }
                            else if (cur.adjGroupB != null && cur.adjGroupB != pre)
                            {
                                tempChecking = cur.adjGroupB;
                            }
                            pre = cur;
                            cur = tempChecking;
                        }

                        // Smoothing runs only if the walk reached every group, so all groups form
                        // one chain, and only if there are at least two. Example: five groups
                        // split into chains of three and two give a walk of three, so no frame
                        // changes.
                        if (curve.Count == this.selectionGroups.Count && curve.Count > 1)
                        {
                            Curve tempCurve = new Curve();

                            // One curve point per group, at its center and in chain order, so
                            // index k in curve and in points refers to the same group.
                            tempCurve.points = new ArrayList();
                            foreach (SelectionGroup sg in curve)
                            {
                                tempCurve.points.Add(new CubicPoint(sg.center));
                            }

                            // Pass 0 fits the curve as an open path and writes matrixOpenLoop.
                            // Pass 1 treats it as closed and writes matrixCloseLoop.
                            for (int j = 0; j < 2; j++)
                            {
                                tempCurve.isEnclosed = j == 1 ? true : false;

                                // The outTangent values read below are taken after this call, for
                                // the isEnclosed setting just made.
                                CurveCharacter.ComputeDataFromAllPoints(tempCurve, false);

                                for (int k = 0; k < curve.Count; k++)
                                {
                                    SelectionGroup sg = (SelectionGroup)curve[k];
                                    Vector3 trackTanget = ((CubicPoint)tempCurve.points[k]).outTangent;
                                    // The first row of the group's matrix is the axis compared
                                    // with the curve tangent.
                                    Vector3 originalZ = new Vector3(sg.matrix.M11, sg.matrix.M12, sg.matrix.M13);


                                    Vector3 newZ = trackTanget;
                                    // Flips the tangent into the same half-space as the first row,
                                    // so the frame turns by at most 90 degrees instead of
                                    // reversing.
                                    if (Vector3.Dot(originalZ, newZ) < 0)
                                    {
                                        newZ = -newZ;
                                    }

                                    // Frames already within the snap angle of the tangent keep
                                    // whatever that loop matrix held before. Only larger
                                    // deviations are rewritten.
                                    if (My3DUtil.GetAngleBetweenTwoVectors(originalZ, newZ) > My3DUtil.snapRangeAngleRadian)
                                    {
                                        // newY is normalised, but newX comes from crossing it with
                                        // an axis that is not normalised. newZ is given the length
                                        // of originalZ, so newX carries that length.
                                        Vector3 newY = My3DUtil.NormalizeVector3(Vector3.Cross(originalZ, trackTanget));
                                        // newY is built from the unflipped tangent, so its sign
                                        // follows the tangent's own direction.
                                        newZ = My3DUtil.NormalizeVector3(newZ) * originalZ.Length();
                                        Vector3 newX = Vector3.Cross(newY, newZ);

                                        // Row 1 receives the tangent direction, row 2 newX and row
                                        // 3 newY. The fourth row, the translation, is left as it
                                        // was.
                                        if (j == 0)
                                        {
                                            sg.matrixOpenLoop.M11 = newZ.X;
                                            sg.matrixOpenLoop.M12 = newZ.Y;
                                            sg.matrixOpenLoop.M13 = newZ.Z;

                                            sg.matrixOpenLoop.M21 = newX.X;
                                            sg.matrixOpenLoop.M22 = newX.Y;
                                            sg.matrixOpenLoop.M23 = newX.Z;

                                            sg.matrixOpenLoop.M31 = newY.X;
                                            sg.matrixOpenLoop.M32 = newY.Y;
                                            sg.matrixOpenLoop.M33 = newY.Z;
                                        }
                                        else
                                        {
                                            sg.matrixCloseLoop.M11 = newZ.X;
                                            sg.matrixCloseLoop.M12 = newZ.Y;
                                            sg.matrixCloseLoop.M13 = newZ.Z;

                                            sg.matrixCloseLoop.M21 = newX.X;
                                            sg.matrixCloseLoop.M22 = newX.Y;
                                            sg.matrixCloseLoop.M23 = newX.Z;

                                            sg.matrixCloseLoop.M31 = newY.X;
                                            sg.matrixCloseLoop.M32 = newY.Y;
                                            sg.matrixCloseLoop.M33 = newY.Z;
                                        }
                                    }
                                }
                            }
                        }

                        // The frame propagation below needs the same single chain of two or more
                        // groups.
                        if (curve.Count == this.selectionGroups.Count && curve.Count > 1)
                        {
                            // Goes along the chain in order, so each group is aligned to a
                            // predecessor that was itself aligned one step earlier. The first
                            // group is the fixed reference.
                            for (int i = 1; i < curve.Count; i++)
                            {
                                SelectionGroup preSG = (SelectionGroup)curve[i - 1];
                                SelectionGroup curSG = (SelectionGroup)curve[i];

                                // 计算上一个和当前的坐标变换和

                                Matrix p0Matrix = preSG.matrix;
                                Matrix p1Matrix = curSG.matrix;

                                Vector3 p0MatrixX = new Vector3(p0Matrix.M11, p0Matrix.M12, p0Matrix.M13);
                                Vector3 p0MatrixY = new Vector3(p0Matrix.M21, p0Matrix.M22, p0Matrix.M23);

                                Vector3 p0MatrixZ = new Vector3(p0Matrix.M31, p0Matrix.M32, p0Matrix.M33);

                                Vector3 p1MatrixX = new Vector3(p1Matrix.M11, p1Matrix.M12, p1Matrix.M13);
                                Vector3 p1MatrixY = new Vector3(p1Matrix.M21, p1Matrix.M22, p1Matrix.M23);

                                Vector3 p1MatrixZ = new Vector3(p1Matrix.M31, p1Matrix.M32, p1Matrix.M33);

                                Matrix tempMatrix = p0Matrix;
                                // Starts building the predecessor frame turned so that its first
                                // row points along the current group's first row.
                                float angleRadian = My3DUtil.GetAngleBetweenTwoVectors(p0MatrixX, p1MatrixX);
                                Vector3 rotationAxis = Vector3.Cross(p0MatrixX, p1MatrixX);

                                // For a clear, non-opposite angle, the turn is about the cross
                                // product of the two first rows. That axis is moved into the
                                // predecessor's local space by its inverse, so RotationAxis times
                                // p0Matrix turns the frame in place.
                                if (angleRadian > My3DUtil.snapRangeAngleRadian && Math.PI - angleRadian > My3DUtil.snapRangeAngleRadian)
                                {
                                    rotationAxis = Vector3.TransformNormal(rotationAxis, Matrix.Invert(p0Matrix));
                                    tempMatrix = Matrix.RotationAxis(rotationAxis, angleRadian) * p0Matrix;
                                }
                                else if (Vector3.Dot(p0MatrixX, p1MatrixX) < 0)
                                {
                                    // First rows that point nearly opposite get a half turn about
                                    // p0's Y or Z row, because their cross product is too short to
                                    // give a usable axis. Nearly parallel rows with a non-negative
                                    // dot product skip both branches and leave tempMatrix equal to
                                    // p0Matrix.
                                    angleRadian = (float)Math.PI;

                                    Vector3 dirTest1 = p0MatrixY;
                                    dirTest1.Normalize();
                                    Vector3 dirTest2 = p0MatrixZ;
                                    dirTest2.Normalize();
                                    Vector3 dirTest3 = p1MatrixY;
                                    dirTest3.Normalize();
                                    Vector3 dirTest4 = p1MatrixZ;
                                    dirTest4.Normalize();
                                    // The half turn is about Y when the two Y rows agree less than
                                    // the two Z rows do, and about Z otherwise. Normalized rows
                                    // and absolute dot products make the test independent of sign
                                    // and length.
                                    if (Math.Abs(Vector3.Dot(dirTest1, dirTest3)) < Math.Abs(Vector3.Dot(dirTest2, dirTest4)))
                                    {
                                        rotationAxis = p0MatrixY;
                                    }
                                    else
                                    {
                                        rotationAxis = p0MatrixZ;
                                    }

                                    rotationAxis = Vector3.TransformNormal(rotationAxis, Matrix.Invert(p0Matrix));
                                    tempMatrix = Matrix.RotationAxis(rotationAxis, angleRadian) * p0Matrix;
                                }

                                // Only the Y row of the turned frame is used below, as the
                                // reference for the current group.
                                Matrix resultMatrix = tempMatrix;

                                Vector3 resultMatrixX = new Vector3(resultMatrix.M11, resultMatrix.M12, resultMatrix.M13);
                                Vector3 resultMatrixY = new Vector3(resultMatrix.M21, resultMatrix.M22, resultMatrix.M23);

                                Vector3 resultMatrixZ = new Vector3(resultMatrix.M31, resultMatrix.M32, resultMatrix.M33);

                                Matrix curSGmatrix = curSG.matrix;

                                Vector3 curSGMatrixX = new Vector3(curSGmatrix.M11, curSGmatrix.M12, curSGmatrix.M13);
                                Vector3 curSGMatrixY = new Vector3(curSGmatrix.M21, curSGmatrix.M22, curSGmatrix.M23);
                                Vector3 curSGMatrixZ = new Vector3(curSGmatrix.M31, curSGmatrix.M32, curSGmatrix.M33);

                                // The current Y and Z rows are each flipped, if needed, into the
                                // half-space of the reference Y, so both angles below lie between
                                // 0 and 90 degrees.
                                Vector3 curSGNewX = curSGMatrixY;
                                Vector3 curSGNewZ = curSGMatrixZ;
                                if (Vector3.Dot(curSGNewX, resultMatrixY) < 0)
                                {
                                    curSGNewX = -curSGNewX;
                                }
                                if (Vector3.Dot(curSGNewZ, resultMatrixY) < 0)
                                {
                                    curSGNewZ = -curSGNewZ;
                                }

                                float angleNegx = My3DUtil.GetAngleBetweenTwoVectors(curSGNewX, resultMatrixY);
                                float angleZ = My3DUtil.GetAngleBetweenTwoVectors(curSGNewZ, resultMatrixY);

                                // If the Z row is closer to the reference than the Y row, the
                                // frame turns a quarter about its first row. Row 2 becomes the old
                                // Z and row 3 the negated old Y, which keeps the frame's
                                // handedness.
                                if (angleNegx > angleZ)
                                {
                                    curSGmatrix.M21 = curSGMatrixZ.X;
                                    curSGmatrix.M22 = curSGMatrixZ.Y;
                                    curSGmatrix.M23 = curSGMatrixZ.Z;

                                    curSGmatrix.M31 = -curSGMatrixY.X;
                                    curSGmatrix.M32 = -curSGMatrixY.Y;
                                    curSGmatrix.M33 = -curSGMatrixY.Z;
                                }

                                // If row 2 still points away from the reference, rows 2 and 3 are
                                // both negated, a half turn about the first row. Example: a
                                // current Y equal to minus the reference, with Z at right angles,
                                // ends with Y equal to the reference and Z negated. The first row
                                // never changes in this step.
                                if (Vector3.Dot(resultMatrixY, new Vector3(curSGmatrix.M21, curSGmatrix.M22, curSGmatrix.M23)) < 0)
                                {
                                    curSGmatrix.M21 = -curSGmatrix.M21;
                                    curSGmatrix.M22 = -curSGmatrix.M22;
                                    curSGmatrix.M23 = -curSGmatrix.M23;

                                    curSGmatrix.M31 = -curSGmatrix.M31;
                                    curSGmatrix.M32 = -curSGmatrix.M32;
                                    curSGmatrix.M33 = -curSGmatrix.M33;
                                }

                                // Written back before the next step, so this group serves as the
                                // predecessor for the next one.
                                curSG.matrix = curSGmatrix;
                            }
                        }
                    }


                    // Clears all links and renumbers, so the second chain is built from scratch on
                    // the matrices just rewritten.
                    for (int i = 0; i < this.selectionGroups.Count; i++)
                    {
                        SelectionGroup sg = (SelectionGroup)this.selectionGroups[i];
                        sg.adjGroupA = null;
                        sg.adjGroupB = null;
                        sg.index = i;
                    }

                    adjA = null;
                    adjB = null;

                    // Same greedy linking and loop check as the first round. Only the cost of a
                    // pair differs.
                    do
                    {
                        conflict = false;
                        for (int i = 0; i < this.selectionGroups.Count; i++)
                        {
                            // Here minRange holds an angle in radians instead of a distance.
                            float minRange = float.MaxValue;
                            SelectionGroup dis_minRangeSGA = null;
                            SelectionGroup dis_minRangeSGB = null;

                            SelectionGroup sga = (SelectionGroup)this.selectionGroups[i];

                            if (sga.adjGroupA == null || sga.adjGroupB == null)
                            {
                                for (int j = i + 1; j < this.selectionGroups.Count; j++)
                                {
                                    SelectionGroup sgb = (SelectionGroup)this.selectionGroups[j];
                                    if (sgb.adjGroupA == null || sgb.adjGroupB == null)
                                    {
                                        if (sga.adjGroupA != sgb && sga.adjGroupB != sgb && sgb.adjGroupA != sga && sgb.adjGroupB != sga)
                                        {
                                            bool goToSetPair = true;

                                            if (sgb.adjGroupA != null || sgb.adjGroupB != null)
                                            {
                                                //check if SelectionGroup b is possible to be adjacent with SelectionGroup a, if  {A.adj = B.adj = C.adj ...}  it does not work

                                                SelectionGroup pre1 = sga;
                                                // Same walk as in the first round: a pair is refused
                                                // when sga is the far end of sgb's chain.
                                                SelectionGroup preOneOfAdjB = sgb;

                                                while (true)
                                                {
                                                    SelectionGroup tempChecking = null;
                                                    if (preOneOfAdjB.adjGroupA != null && preOneOfAdjB.adjGroupA != pre1)
                                                    {
                                                        tempChecking = preOneOfAdjB.adjGroupA;
                                                    }
                                                    else if (preOneOfAdjB.adjGroupB != null && preOneOfAdjB.adjGroupB != pre1)
                                                    {
                                                        tempChecking = preOneOfAdjB.adjGroupB;
                                                    }

                                                    if (tempChecking == null || tempChecking == sgb)//normal circumstance, go one
                                                    {
                                                        break;
                                                    }
                                                    else if (tempChecking == sga)
                                                    {
                                                        goToSetPair = false;
                                                        break;
                                                    }

                                                    pre1 = preOneOfAdjB;
                                                    preOneOfAdjB = tempChecking;
                                                }
                                            }

                                            if (goToSetPair)
                                            {
                                                //don't distinguish flat area and not 
                                                //compare matrix

                                                Matrix matrixA = sga.matrix;
                                                // The cost of a pair comes from turning A's frame so
                                                // its first row matches B's, by the same rotation
                                                // rules as the smoothing step, and then measuring
                                                // the angle between the two Y rows.
                                                Matrix matrixB = sgb.matrix;

                                                Vector3 matrixA_X = new Vector3(matrixA.M11, matrixA.M12, matrixA.M13);
                                                Vector3 matrixA_Y = new Vector3(matrixA.M21, matrixA.M22, matrixA.M23);
                                                Vector3 matrixA_Z = new Vector3(matrixA.M31, matrixA.M32, matrixA.M33);

                                                Vector3 matrixB_X = new Vector3(matrixB.M11, matrixB.M12, matrixB.M13);
                                                Vector3 matrixB_Y = new Vector3(matrixB.M21, matrixB.M22, matrixB.M23);
                                                Vector3 matrixB_Z = new Vector3(matrixB.M31, matrixB.M32, matrixB.M33);

                                                Matrix tempMatrix = matrixA;
                                                float angleRadian = My3DUtil.GetAngleBetweenTwoVectors(matrixA_X, matrixB_X);
                                                Vector3 rotationAxis = Vector3.Cross(matrixA_X, matrixB_X);

                                                // Clear angles turn about the cross product taken in
                                                // A's local space.
                                                if (angleRadian > My3DUtil.snapRangeAngleRadian && Math.PI - angleRadian > My3DUtil.snapRangeAngleRadian)
                                                {
                                                    rotationAxis = Vector3.TransformNormal(rotationAxis, Matrix.Invert(matrixA));
                                                    tempMatrix = Matrix.RotationAxis(rotationAxis, angleRadian) * matrixA;
                                                }
                                                else if (Vector3.Dot(matrixA_X, matrixB_X) < 0)
                                                {
                                                    // Nearly opposite first rows get a half turn about
                                                    // A's Y or Z row, chosen as in the smoothing step.
                                                    angleRadian = (float)Math.PI;

                                                    Vector3 dirTest1 = matrixA_Y;
                                                    dirTest1.Normalize();
                                                    Vector3 dirTest2 = matrixA_Z;
                                                    dirTest2.Normalize();
                                                    Vector3 dirTest3 = matrixB_Y;
                                                    dirTest3.Normalize();
                                                    Vector3 dirTest4 = matrixB_Z;
                                                    dirTest4.Normalize();
                                                    if (Math.Abs(Vector3.Dot(dirTest1, dirTest3)) < Math.Abs(Vector3.Dot(dirTest2, dirTest4)))
                                                    {
                                                        rotationAxis = matrixA_Y;
                                                    }
                                                    else
                                                    {
                                                        rotationAxis = matrixA_Z;
                                                    }

                                                    rotationAxis = Vector3.TransformNormal(rotationAxis, Matrix.Invert(matrixA));
                                                    tempMatrix = Matrix.RotationAxis(rotationAxis, angleRadian) * matrixA;
                                                }

                                                // The turned frame replaces A's copy only.
                                                // sga.matrix itself is not changed here.
                                                matrixA = tempMatrix;

                                                matrixA_X = new Vector3(matrixA.M11, matrixA.M12, matrixA.M13);
                                                matrixA_Y = new Vector3(matrixA.M21, matrixA.M22, matrixA.M23);
                                                matrixA_Z = new Vector3(matrixA.M31, matrixA.M32, matrixA.M33);

                                                float angleMinBetweenYUp = My3DUtil.GetAngleBetweenTwoVectors(matrixA_Y, matrixB_Y);
                                                // Folded into the range 0 to 90 degrees, so opposite
                                                // Y rows count as aligned. Example: an angle of 170
                                                // degrees counts as 10.
                                                angleMinBetweenYUp = Math.Min(angleMinBetweenYUp, (float)Math.PI - angleMinBetweenYUp);
                                                float angleMinBetweenZForward = My3DUtil.GetAngleBetweenTwoVectors(matrixA_Z, matrixB_Z);
                                                angleMinBetweenZForward = Math.Min(angleMinBetweenZForward, (float)Math.PI - angleMinBetweenZForward);
                                                // The cost is the folded Y-row angle alone.
                                                float currentAngle = angleMinBetweenYUp;

                                                // The lowest angle wins. Ties keep the earlier j
                                                // because the test is strict.
                                                if (currentAngle < minRange)
                                                {
                                                    minRange = currentAngle;
                                                    dis_minRangeSGA = sga;
                                                    dis_minRangeSGB = sgb;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Links the pair in both directions into first free slots, as in the
                            // first round.
                            if (dis_minRangeSGA != null)
                            {
                                if (dis_minRangeSGA.adjGroupA == null)
                                {
                                    dis_minRangeSGA.adjGroupA = dis_minRangeSGB;
                                }
                                else
                                {
                                    dis_minRangeSGA.adjGroupB = dis_minRangeSGB;
                                }

                                if (dis_minRangeSGB.adjGroupA == null)
                                {
                                    dis_minRangeSGB.adjGroupA = dis_minRangeSGA;
                                }
                                else
                                {
                                    dis_minRangeSGB.adjGroupB = dis_minRangeSGA;
                                }

                                adjA = dis_minRangeSGA;
                                adjB = dis_minRangeSGB;
                                // A new link means another pass.
                                conflict = true;
                            }
                        }
                    } while (conflict);


                    //Do Smooth
                    pre = null;
                    cur = null;
                    // Starts again from a chain end: a group with an empty adjGroupB.
                    foreach (SelectionGroup sg in this.selectionGroups)
                    {
                        if (sg.adjGroupB == null)
                        {
                            cur = sg;
                            break;
                        }
                    }

                    if (cur != null)
                    {
                        ArrayList curve = new ArrayList();
                        // Collects the new chain in walking order.
                        while (cur != null)
                        {
                            curve.Add(cur);
                            SelectionGroup tempChecking = null;
                            if (cur.adjGroupA != null && cur.adjGroupA != pre)
                            {
                                tempChecking = cur.adjGroupA;
                            }
                            else if (cur.adjGroupB != null && cur.adjGroupB != pre)
                            {
                                tempChecking = cur.adjGroupB;
                            }
                            pre = cur;
                            cur = tempChecking;
                        }

                        // The second round repeats only the frame propagation on the new chain.
                        // matrixOpenLoop and matrixCloseLoop are not recomputed.
                        if (curve.Count == this.selectionGroups.Count && curve.Count > 1)
                        {
                            // Each group is aligned to its already aligned predecessor, as in the
                            // first round.
                            for (int i = 1; i < curve.Count; i++)
                            {
                                SelectionGroup preSG = (SelectionGroup)curve[i - 1];
                                SelectionGroup curSG = (SelectionGroup)curve[i];

                                // 计算上一个和当前的坐标变换和

                                Matrix p0Matrix = preSG.matrix;
                                Matrix p1Matrix = curSG.matrix;

                                Vector3 p0MatrixX = new Vector3(p0Matrix.M11, p0Matrix.M12, p0Matrix.M13);
                                Vector3 p0MatrixY = new Vector3(p0Matrix.M21, p0Matrix.M22, p0Matrix.M23);
                                Vector3 p0MatrixZ = new Vector3(p0Matrix.M31, p0Matrix.M32, p0Matrix.M33);


                                Vector3 p1MatrixX = new Vector3(p1Matrix.M11, p1Matrix.M12, p1Matrix.M13);
                                Vector3 p1MatrixY = new Vector3(p1Matrix.M21, p1Matrix.M22, p1Matrix.M23);
                                Vector3 p1MatrixZ = new Vector3(p1Matrix.M31, p1Matrix.M32, p1Matrix.M33);

                                Matrix tempMatrix = p0Matrix;
                                float angleRadian = My3DUtil.GetAngleBetweenTwoVectors(p0MatrixX, p1MatrixX);
                                Vector3 rotationAxis = Vector3.Cross(p0MatrixX, p1MatrixX);

                                // Same turn of the predecessor frame onto the current first row as
                                // before.
                                if (angleRadian > My3DUtil.snapRangeAngleRadian && Math.PI - angleRadian > My3DUtil.snapRangeAngleRadian)
                                {
                                    rotationAxis = Vector3.TransformNormal(rotationAxis, Matrix.Invert(p0Matrix));
                                    tempMatrix = Matrix.RotationAxis(rotationAxis, angleRadian) * p0Matrix;
                                }
                                else if (Vector3.Dot(p0MatrixX, p1MatrixX) < 0)
                                {
                                    // Same half turn for nearly opposite first rows.
                                    angleRadian = (float)Math.PI;

                                    Vector3 dirTest1 = p0MatrixY;
                                    dirTest1.Normalize();
                                    Vector3 dirTest2 = p0MatrixZ;
                                    dirTest2.Normalize();
                                    Vector3 dirTest3 = p1MatrixY;
                                    dirTest3.Normalize();
                                    Vector3 dirTest4 = p1MatrixZ;
                                    dirTest4.Normalize();
                                    if (Math.Abs(Vector3.Dot(dirTest1, dirTest3)) < Math.Abs(Vector3.Dot(dirTest2, dirTest4)))
                                    {
                                        rotationAxis = p0MatrixY;
                                    }
                                    else
                                    {
                                        rotationAxis = p0MatrixZ;
                                    }

                                    rotationAxis = Vector3.TransformNormal(rotationAxis, Matrix.Invert(p0Matrix));
                                    tempMatrix = Matrix.RotationAxis(rotationAxis, angleRadian) * p0Matrix;
                                }

                                Matrix resultMatrix = tempMatrix;

                                Vector3 resultMatrixX = new Vector3(resultMatrix.M11, resultMatrix.M12, resultMatrix.M13);
                                Vector3 resultMatrixY = new Vector3(resultMatrix.M21, resultMatrix.M22, resultMatrix.M23);
                                Vector3 resultMatrixZ = new Vector3(resultMatrix.M31, resultMatrix.M32, resultMatrix.M33);

                                Matrix curSGmatrix = curSG.matrix;

                                Vector3 curSGMatrixX = new Vector3(curSGmatrix.M11, curSGmatrix.M12, curSGmatrix.M13);
                                Vector3 curSGMatrixY = new Vector3(curSGmatrix.M21, curSGmatrix.M22, curSGmatrix.M23);
                                Vector3 curSGMatrixZ = new Vector3(curSGmatrix.M31, curSGmatrix.M32, curSGmatrix.M33);

                                // Y and Z rows are flipped toward the reference Y before their
                                // angles are compared.
                                Vector3 curSGNewY = curSGMatrixY;
                                Vector3 curSGNewZ = curSGMatrixZ;
                                if (Vector3.Dot(curSGNewY, resultMatrixY) < 0)
                                {
                                    curSGNewY = -curSGNewY;
                                }
                                if (Vector3.Dot(curSGNewZ, resultMatrixY) < 0)
                                {
                                    curSGNewZ = -curSGNewZ;
                                }

                                float angleNegy = My3DUtil.GetAngleBetweenTwoVectors(curSGNewY, resultMatrixY);
                                float angleZ = My3DUtil.GetAngleBetweenTwoVectors(curSGNewZ, resultMatrixY);

                                // Same quarter turn about the first row when Z lies closer to the
                                // reference.
                                if (angleNegy > angleZ)
                                {
                                    curSGmatrix.M21 = curSGMatrixZ.X;
                                    curSGmatrix.M22 = curSGMatrixZ.Y;
                                    curSGmatrix.M23 = curSGMatrixZ.Z;

                                    curSGmatrix.M31 = -curSGMatrixY.X;
                                    curSGmatrix.M32 = -curSGMatrixY.Y;
                                    curSGmatrix.M33 = -curSGMatrixY.Z;
                                }

                                // Same half turn when row 2 still points away from the reference.
                                if (Vector3.Dot(resultMatrixY, new Vector3(curSGmatrix.M21, curSGmatrix.M22, curSGmatrix.M23)) < 0)
                                {
                                    curSGmatrix.M21 = -curSGmatrix.M21;
                                    curSGmatrix.M22 = -curSGmatrix.M22;
                                    curSGmatrix.M23 = -curSGmatrix.M23;

                                    curSGmatrix.M31 = -curSGmatrix.M31;
                                    curSGmatrix.M32 = -curSGmatrix.M32;
                                    curSGmatrix.M33 = -curSGmatrix.M33;
                                }

                                // Stored so that the next group aligns to it.
                                curSG.matrix = curSGmatrix;
                            }
                        }
                    }
                }

                /// <summary>
                /// Applies the same distance transform to every group, then refreshes the mesh once
                /// for all affected vertices instead of once per group.
                /// </summary>
                public void DistanceTransform(float scaleIn, Matrix matTransform, bool isMove)
                {
                    foreach (SelectionGroup selection in this.selectionGroups)
                    {
                        selection.DistanceTransform(scaleIn, matTransform, isMove);
                    }
                    UpdateMeshAfterTransform(this.component, this.normalAffectedVertices);
                }

                /// <summary>
                /// Rotates every group by the same angle, then refreshes the mesh once.
                /// </summary>
                public void Rotate(float angle)
                {
                    foreach (SelectionGroup selection in this.selectionGroups)
                    {
                        selection.Rotate(angle);
                    }
                    UpdateMeshAfterTransform(this.component, this.normalAffectedVertices);
                }

                /// <summary>
                /// Scales every group to the mean of the groups' radiusIni values. Example: radii
                /// 1, 2 and 6 give a target of 3 for each group. With no groups the mean is 0/0,
                /// which is NaN for floats rather than an exception, and no group uses it.
                /// </summary>
                public void DoUniformScale()
                {
                    float sum = 0;
                    foreach (SelectionGroup sg in this.selectionGroups)
                    {
                        sum += sg.radiusIni;
                    }
                    sum /= (float)this.selectionGroups.Count;

                    foreach (SelectionGroup sg in this.selectionGroups)
                    {

                        sg.ScaleToSize(sum);
                    }
                    UpdateMeshAfterTransform(this.component, this.normalAffectedVertices);
                }

                /// <summary>
                /// Scales every group by one factor, then refreshes the mesh once.
                /// </summary>
                public void Scale(float scale)
                {
                    foreach (SelectionGroup sg in this.selectionGroups)
                    {
                        sg.Scale(scale);
                    }
                    UpdateMeshAfterTransform(this.component, this.normalAffectedVertices);
                }

                /// <summary>
                /// Same as Scale(float), with isNormalType passed on to each group.
                /// </summary>
                public void Scale(float scale, bool isNormalType)
                {
                    foreach (SelectionGroup sg in this.selectionGroups)
                    {
                        sg.Scale(scale, isNormalType);
                    }
                    UpdateMeshAfterTransform(this.component, this.normalAffectedVertices);
                }

                /// <summary>
                /// Forwards EqualSizeScale to each group, then refreshes the mesh once.
                /// </summary>
                public void EqualSizeScale()
                {
                    foreach (SelectionGroup sg in this.selectionGroups)
                    {
                        sg.EqualSizeScale();
                    }
                    UpdateMeshAfterTransform(this.component, this.normalAffectedVertices);
                }

                /// <summary>
                /// Moves every group by the same amount, then refreshes the mesh once.
                /// </summary>
                public void Move(float amount)
                {
                    foreach (SelectionGroup sg in this.selectionGroups)
                    {
                        sg.Move(amount);
                    }
                    UpdateMeshAfterTransform(this.component, this.normalAffectedVertices);
                }

                /// <summary>
                /// Marks the component as transformed and chooses which vertices to pass on. It
                /// then updates either the subdivision component or the base component and finally
                /// reapplies the recorded smooth group info. Every transform method above ends
                /// here.
                /// </summary>
                private void UpdateMeshAfterTransform(Component component, ArrayList verts)
                {
                    component.changeFlags.transformed = true;

                    // Without symmetry, the list passed in is used as it stands; deformVerts
                    // refers to that same list object.
                    ArrayList deformVerts = verts;
                    // A negative symmetryAxis skips the mirror step even when the designer's
                    // symmetry flag is on.
                    if (this.component.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                    {
                        //update symmetrical vertex
                        bool symmetryPositive = true;
                        // Counts the selected vertices on each side, leaving out those marked
                        // symmetryNone or lying on the centre.
                        int sp = 0;
                        int sn = 0;
                        foreach (Vertex v in verts)
                        {
                            if (!v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone
                                && !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter)
                            {
                                if (v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive)
                                {
                                    sp += 1;
                                }
                                else
                                {
                                    sn += 1;
                                }
                            }
                        }
                        // The side with more selected vertices leads, and a tie keeps the positive
                        // side. Example: four positive and two negative vertices let the positive
                        // side lead.
                        if (sn > sp)
                        {
                            symmetryPositive = false;
                        }

                        // A new list, so the caller's verts list is not changed.
                        deformVerts = new ArrayList();

                        // generalFlag marks vertices not yet added to deformVerts. Every vertex of
                        // the component is set first, so values left from earlier use cannot block
                        // one.
                        foreach (BaseVertex v in component.ar_Vertexs)
                        {
                            ((Vertex)v).generalFlag = true;
                        }

                        // Pass 0 handles vertices with no side or on the centre, plus the leading
                        // side. Pass 1 handles the other side. Each handled vertex clears its
                        // mirror's flag, so a selected vertex whose mirror was handled in pass 0
                        // is skipped in pass 1, and the leading side decides shared positions.
                        for (int time = 0; time < 2; time++)
                        {
                            foreach (Vertex v in verts)
                            {
                                bool updatePos;
                                if (time == 0)//say, positive type
                                {
                                    // Vertices without a side are updated only in the first pass.
                                    if (v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone
                                    || v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter)
                                    {
                                        updatePos = true;
                                    }
                                    else if (symmetryPositive)
                                    {
                                        if (v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive)
                                        {
                                            updatePos = true;
                                        }
                                        else
                                        {
                                            updatePos = false;
                                        }
                                    }
                                    else
                                    {
                                        if (!v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive)
                                        {
                                            updatePos = true;
                                        }
                                        else
                                        {
                                            updatePos = false;
                                        }
                                    }
                                }
                                else//say, negative type
                                {
                                    // Vertices without a side were already handled in pass 0 and
                                    // are not taken again.
                                    if (v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone
                                    || v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter)
                                    {
                                        updatePos = false;
                                    }
                                    else if (symmetryPositive)
                                    {
                                        if (!v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive)
                                        {
                                            updatePos = true;
                                        }
                                        else
                                        {
                                            updatePos = false;
                                        }
                                    }
                                    else
                                    {
                                        if (v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive)
                                        {
                                            updatePos = true;
                                        }
                                        else
                                        {
                                            updatePos = false;
                                        }
                                    }
                                }

                                // Both the pass rule and the not-yet-handled flag must hold.
                                if (updatePos && v.generalFlag)
                                {
                                    // The mirror is updated from this vertex's vPos_XXX position
                                    // and then from its transformed normal.
                                    Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                                    Util.UpdateSymmetricalVertexTransformedNormal(v);

                                    // Each vertex, and then its mirror, is added once, guarded by
                                    // generalFlag, so deformVerts holds no duplicates.
                                    v.generalFlag = false;
                                    deformVerts.Add(v);

                                    BaseVertex sv = BaseVertex.GetSymmetricalVertex(v);
                                    // A vertex with no mirror found adds only itself.
                                    if (sv != null)
                                    {
                                        if (sv.generalFlag)
                                        {
                                            sv.generalFlag = false;
                                            deformVerts.Add(sv);
                                        }
                                    }
                                }
                            }
                        }
                    }


                    if (component.subdivisionComponent != null)
                    {
                        // With a subdivision component, a new list copied from the original
                        // selection is passed on, not deformVerts. The designer's symmetry setting
                        // travels with it.
                        ArrayList allDeformVerts = new ArrayList();
                        foreach (Vertex v in verts)
                        {
                            allDeformVerts.Add(v);
                        }
                        // AllowCustomNormalTransformOnSoftArea picks between the update named for
                        // setting the normal-transformed flag and the one named for clearing the
                        // normal-customized flag.
                        if (BaseComponent.AllowCustomNormalTransformOnSoftArea)
                        {
                            Component.UpdateSubdivisionComponentAfterBaseComponentTransformedAndSetVertexNormalTransformedFlag(this.component, allDeformVerts, this.component.modelDesigner.IsSymmetryFlagOn);
                        }
                        else
                        {
                            Component.UpdateSubdivisionComponentAfterBaseComponentTransformedAndClearNormalCustomizedFlag(this.component, allDeformVerts, this.component.modelDesigner.IsSymmetryFlagOn);
                        }

                    }
                    else
                    {
                        // Without subdivision, deformVerts goes straight to the component: the
                        // selection itself, or with symmetry the selection plus mirrors.
                        if (BaseComponent.AllowCustomNormalTransformOnSoftArea)
                        {
                            component.UpdateAfterDeformingAndSetVertexNormalTransformedFlag(deformVerts);
                        }
                        else
                        {
                            component.UpdateAfterDeformingAndClearNormalCustomizedFlag(deformVerts);
                        }
                    }

                    // Runs last, after all positions and normals have been updated.
                    BaseComponent.ApplyVertexSmoothGroupInfoRecord(component, false);
                }
            }

            private partial class SelectionGroup
            {
                public SelectionUnit selectionUnit;

                /// <summary>
                /// Links to at most two neighbour groups in the chain built by
                /// StringSelectionGroups. That method fills adjGroupA first, so a group with an
                /// empty adjGroupB is an end or unlinked.
                /// </summary>
                public SelectionGroup adjGroupA;
                public SelectionGroup adjGroupB;

                private Hashtable originalVertexPos_table;
                private Hashtable originalVertexSmoothGroupInfo_table;
                /// <summary>
                /// StringSelectionGroups reads rows 1 to 3 as the frame's axes and rewrites rows 2
                /// and 3 to line up with the previous group, leaving row 1 unchanged.
                /// </summary>
                public Matrix matrix;
                /// <summary>
                /// Set by the open-curve fit for groups whose first row strays beyond the snap
                /// angle from the curve tangent.
                /// </summary>
                public Matrix matrixOpenLoop;
                /// <summary>
                /// Set by the closed-curve fit under the same snap-angle rule.
                /// </summary>
                public Matrix matrixCloseLoop;
                /// <summary>
                /// Used both as the distance measure for linking and as the group's point on the
                /// fitted curve.
                /// </summary>
                public Vector3 center;
                public ArrayList polys;
                public float polyArea;
                public float polyAreaScale;
                /// <summary>
                /// Averaged over all groups by DoUniformScale to give the common target size.
                /// </summary>
                public float radiusIni;
            }
        }
    }
}
