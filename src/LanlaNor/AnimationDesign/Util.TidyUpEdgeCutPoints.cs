/*
 * Finds and tidies the points where edges of one boolean block unit meet vertices, edges or faces
 * of another. FindEdgeCutOnSingleFace picks one of six helpers from the pair of cut point targets.
 * Each helper narrows the candidates with a per-axis bounding box, skips pairs already recorded
 * unless FindEdgeCutOnSingleFace_NotConflictCheck is set, and runs an exact snap test. It then
 * builds two cross-linked FaceCutPoint objects and hands the face-side one to AddCutPointToEdges
 * if CutPointMatchesPriority accepts it. The tidy routines cluster nearby cut points on an edge,
 * keep the one with the smallest edgeDist, remove the rest with their partners, and rerun the
 * edge-to-face search.
 */
using System;
using System.Collections;
using SlimDX;
using LanlaNor;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Windows.Media.Media3D;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Variant of TidyUpEdgeCutPoints that groups every cut point on an edge whose target edge
        /// is set, without first reducing them to one per target edge, and that also accepts an
        /// edge holding a single cut point. It shows message boxes describing each group and the
        /// cut point counts around each removal. Grouping, choice by edgeDist and the rerun of the
        /// edge-to-face search follow the same steps as TidyUpEdgeCutPoints.
        /// </summary>
        private static void TidyUpEdgeCutPoints2(BooleanBlockUnit bluAIn, BooleanBlockUnit bluBIn)
        {
            // One snap range for both units, taken from booleanSnapRange_Min over the two
            // components; every grouping tolerance below is a multiple of it.
            float booleanSnapRange = booleanSnapRange_Min(bluAIn.component, bluBIn.component);

            // Two passes swap the roles so the edges of both units get tidied: pass 0 walks
            // bluAIn's edges with bluBIn as the other unit, and pass 1 does the reverse.
            for (int a = 0; a < 2; a++)
            {
                BooleanBlockUnit bluA, bluB;
                if (a == 0)
                {
                    bluA = bluAIn;
                    bluB = bluBIn;
                }
                else
                {
                    bluA = bluBIn;
                    bluB = bluAIn;
                }

                foreach (FaceEdge e in bluA.faceEdges)
                {
                    // Edges with no cut point list, or an empty one, are skipped.
                    if ((e.cutPoints != null) && (e.cutPoints.Count > 0))
                    {
                        int numOnEdgesOfTargetComponent = 0;
                        // Sets generalFlag to true on every cut point of this edge, meaning not
                        // yet grouped. It also counts those that lie on an edge of the other unit
                        // (cp.edge set), because only those take part in grouping.
                        foreach (ModelDesigner.FaceCutPoint cp in e.cutPoints)
                        {
                            cp.generalFlag = true;
                            if (cp.edge != null)
                            {
                                numOnEdgesOfTargetComponent++;
                            }
                        }
                        // With fewer than two such cut points there is nothing to merge.
                        if (numOnEdgesOfTargetComponent > 1)
                        {
                            ArrayList groups = new ArrayList();
                            // Each round takes the first unflagged cut point as a seed and sweeps
                            // the rest for neighbours. Every round clears at least the seed's
                            // flag, so the loop ends once a sweep finds no unflagged point.
                            while (true)
                            {
                                //Collect the next group of cut points that are on the same position on the same edge.
                                ModelDesigner.FaceCutPoint nextPt = null;
                                foreach (ModelDesigner.FaceCutPoint cp in e.cutPoints)
                                {
                                    if (cp.edge != null)
                                    {
                                        if (cp.generalFlag)
                                        {
                                            cp.generalFlag = false; //Will be used to flag as assigned to a group
                                            nextPt = cp;
                                            break;
                                        }
                                    }
                                }

                                if (nextPt == null)
                                {
                                    break;
                                }
                                else
                                {
                                    ArrayList group = new ArrayList();
                                    Vector3 nextPtPos = ModelDesigner.FaceCutPoint.GetWorldPosition(nextPt);
                                    foreach (ModelDesigner.FaceCutPoint cp in e.cutPoints)
                                    {
                                        if (cp.edge != null)
                                        {
                                            if (cp.generalFlag)
                                            {
                                                Vector3 cpPos = ModelDesigner.FaceCutPoint.GetWorldPosition(cp);
                                                // This is a per-axis box test at twice the snap
                                                // range, not a Euclidean distance. With a snap range
                                                // of 0.01, a point offset by (0.015, 0.015, 0) from
                                                // the seed still joins the group, although it lies
                                                // about 0.021 away.
                                                if (Math.Abs(cpPos.X - nextPtPos.X) < 2 * booleanSnapRange &&
                                                    Math.Abs(cpPos.Y - nextPtPos.Y) < 2 * booleanSnapRange &&
                                                    Math.Abs(cpPos.Z - nextPtPos.Z) < 2 * booleanSnapRange)
                                                {
                                                    cp.generalFlag = false;
                                                    group.Add(cp);
                                                }
                                            }
                                        }
                                    }
                                    // A seed that attracted no neighbours forms no group and its
                                    // cut point stays as it is. Otherwise the seed is appended
                                    // last, after the points it attracted.
                                    if (group.Count > 0)
                                    {
                                        group.Add(nextPt);
                                        groups.Add(group);
                                    }
                                }
                            }

                            if (groups.Count > 0)
                            {
                                // The two faces on either side of e; replaced cut points are
                                // searched again against both of them.
                                Face fA = e.faceA;
                                Face fB = e.faceB;

                                foreach (ArrayList group in groups)
                                {
                                    string s = "";
                                    ModelDesigner.FaceCutPoint nearestCutPt = null;
                                    float nearestDist = float.MaxValue;
                                    // Picks the member with the smallest edgeDist. The strict
                                    // comparison keeps the earliest member on ties, so the seed,
                                    // which sits last, wins only when strictly nearer. If every
                                    // edgeDist is float.MaxValue or more, nothing is chosen and
                                    // the group is left unchanged.
                                    foreach (ModelDesigner.FaceCutPoint cp in group)
                                    {
                                        // Builds a text of hash codes for each member's target
                                        // edge and its two vertices, shown in the message box that
                                        // follows.
                                        s = s + cp.edge.GetHashCode() + ", " + cp.edge.vertA.GetHashCode() + ", " + cp.edge.vertB.GetHashCode() + "\r";
                                        if (cp.edgeDist < nearestDist)
                                        {
                                            nearestDist = cp.edgeDist;
                                            nearestCutPt = cp;
                                        }
                                    }
                                    // MessageBox.Show blocks until dismissed. Here it runs once
                                    // per group, and again for each removed cut point below.
                                    System.Windows.Forms.MessageBox.Show(s + "\r\r" + e.cutPoints.Count.ToString());
                                    if (nearestCutPt != null)
                                    {
                                        System.Windows.Forms.MessageBox.Show(e.GetHashCode() + ", " + group.Count + ", " + nearestDist + ", " + booleanSnapRange);

                                        ModelDesigner.FaceCutPoint.GetWorldPosition(nearestCutPt);
                                        foreach (ModelDesigner.FaceCutPoint cp in group)
                                        {
                                            if (cp != nearestCutPt)
                                            {
                                                string message = cp.edge.cutPoints.Count.ToString() + ", ";

                                                // Removes the cut point from this edge and its
                                                // cross-linked partner from the target edge, so both
                                                // halves of the pair leave together.
                                                e.cutPoints.Remove(cp);
                                                cp.edge.cutPoints.Remove(cp.cutPtOnBooleanObject);

                                                message = message + cp.edge.cutPoints.Count.ToString() + ", ";

                                                {
                                                    FaceEdge edge = cp.edge;
                                                    // Reruns the edge-to-face search for the removed
                                                    // point's target edge against both faces of e with a
                                                    // snap range of zero. The target is edge when
                                                    // cp.edge.edge is set and internalEdge otherwise.
                                                    for (int a2 = 0; a2 < 2; a2++)
                                                    {
                                                        Face face = a2 == 0 ? fA : fB; 
                                                        FindEdgeCutOnSingleFace_EdgeToFace(0 * booleanSnapRange, edge, face, bluA, bluB,
                                                                cp.edge.edge != null ? ModelDesigner.CutPointTarget.edge : ModelDesigner.CutPointTarget.internalEdge,
                                                                ModelDesigner.CutPointTarget.face);
                                                    }
                                                }

                                                message = message + cp.edge.cutPoints.Count.ToString() + ", ";
                                                System.Windows.Forms.MessageBox.Show(message + "\r" + e.cutPoints.Count.ToString());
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

        /// <summary>
        /// Merges cut points on one unit's edge that sit where several edges of the other unit meet
        /// at nearly the same spot. It keeps only the one whose paired edges came closest and
        /// replaces the others with a fresh edge-to-face search. The choice reads edgeDist, which
        /// among the methods here only FindEdgeCutOnSingleFace_EdgeToEdge sets. Points from the
        /// other search helpers carry whatever edgeDist the FaceCutPoint constructor gives them.
        /// </summary>
        private static void TidyUpEdgeCutPoints(BooleanBlockUnit bluAIn, BooleanBlockUnit bluBIn)
        {
            // The shared snap range; groups are formed at twice this value per axis.
            float booleanSnapRange = booleanSnapRange_Min(bluAIn.component, bluBIn.component);

            // Pass 0 tidies bluAIn's edges against bluBIn and pass 1 tidies bluBIn's against
            // bluAIn, so bluA and bluB in the body always name the unit being walked and the other
            // one.
            for (int a = 0; a < 2; a++)
            {
                BooleanBlockUnit bluA, bluB;
                if (a == 0)
                {
                    bluA = bluAIn;
                    bluB = bluBIn;
                }
                else
                {
                    bluA = bluBIn;
                    bluB = bluAIn;
                }

                foreach (FaceEdge e in bluA.faceEdges)
                {
                    // Needs at least two cut points on the edge before any merging is considered.
                    if ((e.cutPoints != null) && (e.cutPoints.Count > 1))
                    {
                        int numOnEdgesOfTargetComponent = 0;
                        // Resets every cut point's generalFlag to true (not yet grouped) and
                        // counts those lying on an edge of the other unit.
                        foreach (ModelDesigner.FaceCutPoint cp in e.cutPoints)
                        {
                            cp.generalFlag = true;
                            if (cp.edge != null)
                            {
                                numOnEdgesOfTargetComponent++;
                            }
                        }
                        if (numOnEdgesOfTargetComponent > 1)
                        {
                            // Keeps the first cut point for each distinct target edge. Later ones
                            // on the same target edge are left out of grouping and stay in
                            // e.cutPoints untouched. Example: cut points on target edges X, X and
                            // Y give a list of two, the first X point and the Y point.
                            ArrayList targetCutPts = new ArrayList();
                            foreach (ModelDesigner.FaceCutPoint cp in e.cutPoints)
                            {
                                if (cp.edge != null)
                                {
                                    //Check for an identical one already in list.
                                    bool already = false;
                                    foreach (object objA in targetCutPts)
                                    {
                                        if (((ModelDesigner.FaceCutPoint)objA).edge == cp.edge)
                                        {
                                            already = true;
                                            break;
                                        }
                                    }
                                    if (!already)
                                    {
                                        targetCutPts.Add(cp);
                                    }
                                }
                            }
                            // Grouping only starts when at least two distinct target edges cut
                            // this edge.
                            if (targetCutPts.Count > 1)
                            {
                                ArrayList groups = new ArrayList();
                                // Seed-and-sweep loop. Each round flags at least its seed as
                                // grouped, so it ends when no unflagged point remains in
                                // targetCutPts.
                                while (true)
                                {
                                    //Collect the next group of cut points that are on the same position on the same edge.
                                    ModelDesigner.FaceCutPoint nextPt = null;
                                    foreach (ModelDesigner.FaceCutPoint cp in targetCutPts)
                                    {
                                        // This repeats the filter already applied when
                                        // targetCutPts was built, so it holds for every entry.
                                        if (cp.edge != null)
                                        {
                                            if (cp.generalFlag)
                                            {
                                                cp.generalFlag = false; //Will be used to flag as assigned to a group
                                                nextPt = cp;
                                                break;
                                            }
                                        }
                                    }

                                    if (nextPt == null)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        ArrayList group = new ArrayList();
                                        Vector3 nextPtPos = ModelDesigner.FaceCutPoint.GetWorldPosition(nextPt);
                                        foreach (ModelDesigner.FaceCutPoint cp in targetCutPts)
                                        {
                                            if (cp.edge != null)
                                            {
                                                if (cp.generalFlag)
                                                {
                                                    Vector3 cpPos = ModelDesigner.FaceCutPoint.GetWorldPosition(cp);
                                                    // Same box test as before: with a snap range of
                                                    // 0.02, cut points within 0.04 of the seed on each
                                                    // of X, Y and Z join its group.
                                                    if (Math.Abs(cpPos.X - nextPtPos.X) < 2 * booleanSnapRange &&
                                                        Math.Abs(cpPos.Y - nextPtPos.Y) < 2 * booleanSnapRange &&
                                                        Math.Abs(cpPos.Z - nextPtPos.Z) < 2 * booleanSnapRange)
                                                    {
                                                        cp.generalFlag = false;
                                                        group.Add(cp);
                                                    }
                                                }
                                            }
                                        }
                                        // A lone seed is dropped and keeps its cut point. A real
                                        // group gets the seed appended at the end.
                                        if (group.Count > 0)
                                        {
                                            group.Add(nextPt);
                                            groups.Add(group);
                                        }
                                    }
                                }

                                if (groups.Count > 0)
                                {
                                    // The faces on both sides of e, used to search again for each
                                    // removed cut point's target edge.
                                    Face fA = e.faceA;
                                    Face fB = e.faceB;

                                    foreach (ArrayList group in groups)
                                    {
                                        ModelDesigner.FaceCutPoint nearestCutPt = null;
                                        float nearestDist = float.MaxValue;
                                        // Smallest edgeDist wins; ties go to the first member met,
                                        // so the seed, appended last, wins only when strictly
                                        // nearer.
                                        foreach (ModelDesigner.FaceCutPoint cp in group)
                                        {
                                            if (cp.edgeDist < nearestDist)
                                            {
                                                nearestDist = cp.edgeDist;
                                                nearestCutPt = cp;
                                            }
                                        }
                                        if (nearestCutPt != null)
                                        {
                                            ModelDesigner.FaceCutPoint.GetWorldPosition(nearestCutPt);
                                            // The loop walks group rather than e.cutPoints, so
                                            // removing from e.cutPoints inside it does not disturb
                                            // the enumeration.
                                            foreach (ModelDesigner.FaceCutPoint cp in group)
                                            {
                                                if (cp != nearestCutPt)
                                                {
                                                    e.cutPoints.Remove(cp);
                                                    // Drops the face-side partner from the target edge's
                                                    // own list as well, keeping the two lists consistent
                                                    // with each other.
                                                    cp.edge.cutPoints.Remove(cp.cutPtOnBooleanObject);

                                                    {
                                                        // The removed point's target edge is searched
                                                        // against both faces of e with a zero snap range.
                                                        // bluA is passed as the face's unit and bluB as the
                                                        // edge's unit, matching this pass's roles.
                                                        // FindEdgeCutOnSingleFace_EdgeToFace decides whether
                                                        // a replacement cut point is added.
                                                        FaceEdge edge = cp.edge;
                                                        for (int a2 = 0; a2 < 2; a2++)
                                                        {
                                                            Face face = a2 == 0 ? fA : fB;
                                                            FindEdgeCutOnSingleFace_EdgeToFace(0 * booleanSnapRange, edge, face, bluA, bluB,
                                                                    cp.edge.edge != null ? ModelDesigner.CutPointTarget.edge : ModelDesigner.CutPointTarget.internalEdge,
                                                                    ModelDesigner.CutPointTarget.face);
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
            }
        }

        private static void TidyUpEdgeCutPoints3(BooleanBlockUnit bluAIn, BooleanBlockUnit bluBIn)
        {
        }

        /// <summary>
        /// Sends the search for cut points between edge eB of unit bluB and face targetFaceA of
        /// unit bluA to the helper matching the pair of targets. The B side is the vertex, or the
        /// edge or internal edge, and the A side is the vertex, the edge or internal edge, or the
        /// face. The six conditions test distinct pairs, so at most one helper runs. A pair
        /// matching none of them, such as a face target on the B side, adds nothing.
        /// </summary>
        private static void FindEdgeCutOnSingleFace(float booleanSnapRange, FaceEdge eB, 
            Face targetFaceA, BooleanBlockUnit bluA, BooleanBlockUnit bluB,
            ModelDesigner.CutPointTarget objectBCutPtTarget, ModelDesigner.CutPointTarget objectACutPtTarget)
        {
            if ((objectBCutPtTarget == ModelDesigner.CutPointTarget.vertex) &&
                (objectACutPtTarget == ModelDesigner.CutPointTarget.vertex))
            {
                // This helper takes bluB before eB, unlike the others, which take eB, targetFaceA,
                // bluA, bluB.
                FindEdgeCutOnSingleFace_VertexToVertex(booleanSnapRange, bluB, eB, targetFaceA, bluA,
                        objectBCutPtTarget, objectACutPtTarget);
            }

            if ((objectBCutPtTarget == ModelDesigner.CutPointTarget.vertex) &&
                ((objectACutPtTarget == ModelDesigner.CutPointTarget.edge) ||
                 (objectACutPtTarget == ModelDesigner.CutPointTarget.internalEdge)))
            {
                FindEdgeCutOnSingleFace_VertexToEdge(booleanSnapRange, eB, targetFaceA, bluA, bluB,
                        objectBCutPtTarget, objectACutPtTarget);
            }

            // edge and internalEdge share the same helper on either side; the helper reads the
            // targets to filter which edges it tries.
            if (((objectBCutPtTarget == ModelDesigner.CutPointTarget.edge) ||
                (objectBCutPtTarget == ModelDesigner.CutPointTarget.internalEdge)) &&
                (objectACutPtTarget == ModelDesigner.CutPointTarget.vertex))
            {
                FindEdgeCutOnSingleFace_EdgeToVertex(booleanSnapRange, eB, targetFaceA, bluA, bluB,
                        objectBCutPtTarget, objectACutPtTarget);
            }

            if (((objectBCutPtTarget == ModelDesigner.CutPointTarget.edge) ||
                (objectBCutPtTarget == ModelDesigner.CutPointTarget.internalEdge)) &&
                ((objectACutPtTarget == ModelDesigner.CutPointTarget.edge) ||
                 (objectACutPtTarget == ModelDesigner.CutPointTarget.internalEdge)))
            {
                FindEdgeCutOnSingleFace_EdgeToEdge(booleanSnapRange, eB, targetFaceA, bluA, bluB,
                        objectBCutPtTarget, objectACutPtTarget);
            }

            if ((objectBCutPtTarget == ModelDesigner.CutPointTarget.vertex) &&
                (objectACutPtTarget == ModelDesigner.CutPointTarget.face))
            {
                FindEdgeCutOnSingleFace_VertexToFace(booleanSnapRange, eB, targetFaceA, bluA, bluB,
                        objectBCutPtTarget, objectACutPtTarget);
            }

            if (((objectBCutPtTarget == ModelDesigner.CutPointTarget.edge) ||
                (objectBCutPtTarget == ModelDesigner.CutPointTarget.internalEdge)) &&
                (objectACutPtTarget == ModelDesigner.CutPointTarget.face))
            {
                FindEdgeCutOnSingleFace_EdgeToFace(booleanSnapRange, eB, targetFaceA, bluA, bluB,
                        objectBCutPtTarget, objectACutPtTarget);
            }
        }

        /// <summary>
        /// Tests each endpoint of eB against every vertex of targetFaceA and records a
        /// vertex-to-vertex cut where they coincide within the snap range. Both vertex positions
        /// come from world position arrays: the face vertex from bluA, the edge vertex from bluB.
        /// </summary>
        private static void FindEdgeCutOnSingleFace_VertexToVertex(float booleanSnapRange, BooleanBlockUnit bluB, FaceEdge eB, Face targetFaceA, 
            BooleanBlockUnit bluA, ModelDesigner.CutPointTarget objectBCutPtTarget, ModelDesigner.CutPointTarget objectACutPtTarget)
        {
            //Edge and face are defined in terms of their vertices, but the vertices can be in use in more than one place.
            for (int a = 0; a < 2; a++)
            {
                Vertex vB;
                // a selects the endpoint: 0 is vertA and 1 is vertB.
                if (a == 0)
                {
                    vB = eB.vertA;
                }
                else
                {
                    vB = eB.vertB;
                }
                foreach (Vertex v in targetFaceA.vertices)
                {
                    bool alreadyDone = false;
                    // CheckCutPoint is called with the face vertex and code 0. When
                    // FindEdgeCutOnSingleFace_NotConflictCheck is set, the check is skipped and
                    // alreadyDone stays false.
                    if (!FindEdgeCutOnSingleFace_NotConflictCheck)
                    {
                        alreadyDone = eB.CheckCutPoint(v, null, null, 0);
                    }
                    if (!alreadyDone)
                    {
                        Vector3 vPos = bluA.vertexWorldPositions[v.vertexIndexInArray];
                        Vector3 vBPos = bluB.vertexWorldPositions[vB.vertexIndexInArray];
                        // Per-axis test against the snap range: with a range of 0.01, vertices
                        // 0.006 apart on each axis still count as the same point.
                        if (Math.Abs(vPos.X - vBPos.X) < booleanSnapRange &&
                            Math.Abs(vPos.Y - vBPos.Y) < booleanSnapRange &&
                            Math.Abs(vPos.Z - vBPos.Z) < booleanSnapRange)
                        {
                            ModelDesigner.FaceCutPoint cut = new ModelDesigner.FaceCutPoint(eB, targetFaceA, objectBCutPtTarget, objectACutPtTarget); //This cut point is on the edge
                            cut.vertex = vB;

                            ModelDesigner.FaceCutPoint cut2 = new ModelDesigner.FaceCutPoint(eB, targetFaceA, objectBCutPtTarget, objectACutPtTarget); //This cut point is on the face
                            cut2.vertex = v;    //This cut point is always on the face

                            // Each half points at the other through cutPtOnBooleanObject, which
                            // the tidy routines use to remove both together.
                            cut2.cutPtOnBooleanObject = cut;
                            cut.cutPtOnBooleanObject = cut2;

                            // Only the face-side half, cut2, goes to AddCutPointToEdges; its
                            // partner is reached through the link.
                            if (CutPointMatchesPriority(cut2, objectBCutPtTarget, objectACutPtTarget))
                            {
                                AddCutPointToEdges(cut2);
                            }
                            // Ends this endpoint's scan at the first matching face vertex, whether
                            // or not the priority check passed, so the edge yields at most two cut
                            // points here.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tests each endpoint of eB against the edges of targetFaceA and records a vertex-to-edge
        /// cut wherever the endpoint snaps onto one. It does not stop at the first hit, so one
        /// endpoint may produce cuts on several face edges.
        /// </summary>
        private static void FindEdgeCutOnSingleFace_VertexToEdge(float booleanSnapRange, FaceEdge eB, Face targetFaceA, BooleanBlockUnit bluA, BooleanBlockUnit bluB,
            ModelDesigner.CutPointTarget objectBCutPtTarget, ModelDesigner.CutPointTarget objectACutPtTarget)
        {
            for (int a = 0; a < 2; a++)
            {
                Vertex vB;
                if (a == 0)
                {
                    vB = eB.vertA;
                }
                else
                {
                    vB = eB.vertB;
                }

                Vector3 vBPos = bluB.vertexWorldPositions[vB.vertexIndexInArray];

                //Bounding radius report that this point might be on the edge, so detailed check is needed
                Vector3 center = eB.center;
                // Box half-width is eB's radius plus twice the snap range, centred on eB's center;
                // an endpoint outside it on any axis skips the face edges entirely.
                float diam = eB.radius + 2 * booleanSnapRange;
                if (!((Math.Abs(vBPos.X - center.X) > diam) ||
                      (Math.Abs(vBPos.Y - center.Y) > diam) ||
                      (Math.Abs(vBPos.Z - center.Z) > diam)))
                {
                    foreach (FaceEdge e in targetFaceA.faceEdges)
                    {
                        // With an internalEdge target, only face edges whose edge field is null
                        // are tried.
                        if (!((objectACutPtTarget == ModelDesigner.CutPointTarget.internalEdge) && (e.edge != null)))
                        {
                            // With any other target, only face edges whose edge field is set are
                            // tried. Together with the check above, each face edge is tried only
                            // under one of the two kinds of target.
                            if (!((objectACutPtTarget != ModelDesigner.CutPointTarget.internalEdge) && (e.edge == null)))
                            {
                                bool alreadyDone = false;
                                if (!FindEdgeCutOnSingleFace_NotConflictCheck)
                                {
                                    // Code 1, with the endpoint and the face edge, is the
                                    // duplicate check for this pairing.
                                    alreadyDone = eB.CheckCutPoint(vB, e, null, 1);
                                }

                                float d;
                                if (!alreadyDone)
                                {
                                    // The B endpoint is tested against the segment between the
                                    // face edge's two vertices, both read from bluA. The d that
                                    // PointSnapsToLine returns becomes the face-side cut's
                                    // edgePosition.
                                    if (My3DUtil.PointSnapsToLine(bluB.vertexWorldPositions[vB.vertexIndexInArray],
                                            bluA.vertexWorldPositions[e.vertA.vertexIndexInArray],
                                            bluA.vertexWorldPositions[e.vertB.vertexIndexInArray],
                                            booleanSnapRange, true, out d))
                                    {
                                        // The edge-side half records the B vertex itself; the
                                        // face-side half records the face edge and the position
                                        // along it.
                                        ModelDesigner.FaceCutPoint cut = new ModelDesigner.FaceCutPoint(eB, targetFaceA, objectBCutPtTarget, objectACutPtTarget); //This cut point is on the edge
                                        cut.vertex = vB;

                                        ModelDesigner.FaceCutPoint cut2 = new ModelDesigner.FaceCutPoint(eB, targetFaceA, objectBCutPtTarget, objectACutPtTarget); //This cut point is on the face.
                                        cut2.edge = e;
                                        cut2.edgePosition = d;

                                        cut2.cutPtOnBooleanObject = cut;
                                        cut.cutPtOnBooleanObject = cut2;

                                        if (CutPointMatchesPriority(cut2, objectBCutPtTarget, objectACutPtTarget))
                                        {
                                            AddCutPointToEdges(cut2);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tests each vertex of targetFaceA against edge eB and records an edge-to-vertex cut where
        /// the vertex snaps onto eB's segment. This is the mirror of the vertex-to-edge case: here
        /// the position along the edge belongs to the edge-side half.
        /// </summary>
        private static void FindEdgeCutOnSingleFace_EdgeToVertex(float booleanSnapRange, FaceEdge eB, Face targetFaceA, 
            BooleanBlockUnit bluA, BooleanBlockUnit bluB, ModelDesigner.CutPointTarget objectBCutPtTarget, ModelDesigner.CutPointTarget objectACutPtTarget)
        {
            foreach (Vertex v in targetFaceA.vertices)
            {
                Vector3 vPos = bluA.vertexWorldPositions[v.vertexIndexInArray];

                //Bounding radius report that this point might be on the edge, so detailed check is needed
                Vector3 center = eB.center;
                // A face vertex must lie within eB's radius plus twice the snap range of eB's
                // center on every axis. For example, with a radius of 0.5 and a snap range of
                // 0.01, the half-width is 0.52.
                float diam = eB.radius + 2 * booleanSnapRange;
                if (!((Math.Abs(vPos.X - center.X) > diam) ||
                      (Math.Abs(vPos.Y - center.Y) > diam) ||
                      (Math.Abs(vPos.Z - center.Z) > diam)))
                {
                    bool alreadyDone = false;
                    if (!FindEdgeCutOnSingleFace_NotConflictCheck)
                    {
                        // Code 2 with the face vertex is the duplicate check for this pairing.
                        alreadyDone = eB.CheckCutPoint(v, null, null, 2);
                    }

                    float d;
                    if (!alreadyDone)
                    {
                        // The face vertex, read from bluA, is tested against eB's segment, whose
                        // endpoints come from bluB. d is the position recorded on eB.
                        if (My3DUtil.PointSnapsToLine(bluA.vertexWorldPositions[v.vertexIndexInArray],
                                bluB.vertexWorldPositions[eB.vertA.vertexIndexInArray],
                                bluB.vertexWorldPositions[eB.vertB.vertexIndexInArray],
                                booleanSnapRange, true, out d))
                        {
                            ModelDesigner.FaceCutPoint cut = new ModelDesigner.FaceCutPoint(eB, targetFaceA, objectBCutPtTarget, objectACutPtTarget); //This cut point is on the edge.
                            cut.edge = eB;
                            cut.edgePosition = d;

                            ModelDesigner.FaceCutPoint cut2 = new ModelDesigner.FaceCutPoint(eB, targetFaceA, objectBCutPtTarget, objectACutPtTarget); //This cut point is on the face.
                            cut2.vertex = v;    //This cut point is always on the face

                            cut2.cutPtOnBooleanObject = cut;
                            cut.cutPtOnBooleanObject = cut2;

                            if (CutPointMatchesPriority(cut2, objectBCutPtTarget, objectACutPtTarget))
                            {
                                AddCutPointToEdges(cut2);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tests eB against each edge of targetFaceA and records an edge-to-edge cut where the two
        /// segments cross within the snap range. Both halves get edgeDist, the gap between the
        /// closest points, which the tidy routines use to choose among clustered cut points.
        /// </summary>
        private static void FindEdgeCutOnSingleFace_EdgeToEdge(float booleanSnapRange, FaceEdge eB, Face targetFaceA,
            BooleanBlockUnit bluA, BooleanBlockUnit bluB, ModelDesigner.CutPointTarget objectBCutPtTarget, ModelDesigner.CutPointTarget objectACutPtTarget)
        {
            foreach (FaceEdge e in targetFaceA.faceEdges)
            {
                // Same edge-kind filter as in the vertex-to-edge case: internal targets try only
                // face edges whose edge field is null, and other targets only those whose edge
                // field is set.
                if (!((objectACutPtTarget == ModelDesigner.CutPointTarget.internalEdge) && (e.edge != null)))
                {
                    if (!((objectACutPtTarget != ModelDesigner.CutPointTarget.internalEdge) && (e.edge == null)))
                    {
                        Vector3 center = e.center;
                        //Bounding radius report that these edges might cross each other, so detailed check is needed
                        Vector3 center2 = eB.center;
                        // Box test between the two centers with a half-width equal to the sum of
                        // the radii plus twice the snap range. With radii 1 and 0.5 and a snap
                        // range of 0.01, centers 2 apart on X exceed 1.52 and are skipped.
                        float diam2 = eB.radius + e.radius + 2 * booleanSnapRange;
                        if (!((Math.Abs(center.X - center2.X) > diam2) ||
                              (Math.Abs(center.Y - center2.Y) > diam2) ||
                              (Math.Abs(center.Z - center2.Z) > diam2)))
                        {
                            bool alreadyDone = false;
                            if (!FindEdgeCutOnSingleFace_NotConflictCheck)
                            {
                                // Code 3 with the face edge is the duplicate check for this
                                // pairing.
                                alreadyDone = eB.CheckCutPoint(null, e, null, 3);
                            }

                            if (!alreadyDone)
                            {
                                Vector3 itemA1 = bluB.vertexWorldPositions[eB.vertA.vertexIndexInArray];
                                Vector3 itemA2 = bluB.vertexWorldPositions[eB.vertB.vertexIndexInArray];
                                Vector3 itemB1 = bluA.vertexWorldPositions[e.vertA.vertexIndexInArray];
                                Vector3 itemB2 = bluA.vertexWorldPositions[e.vertB.vertexIndexInArray];

                                float paramA, paramB;
                                // GetCrossLineIntersectPosition returns a parameter for each
                                // segment. Only the strict range 0 to 1 on both is accepted, so
                                // crossings at either segment's endpoint are not recorded here.
                                if (My3DUtil.GetCrossLineIntersectPosition(itemA1, itemA2, itemB1, itemB2, booleanSnapRange,
                                    out paramA, out paramB))
                                {
                                    if ((paramA > 0) && (paramA < 1) && (paramB > 0) && (paramB < 1))
                                    {
                                        // paramB is applied to eB's segment and paramA to the face
                                        // edge's segment, which matches the edgePosition values
                                        // stored on each half below.
                                        Vector3 posA = itemA1 + (paramB * (itemA2 - itemA1));
                                        Vector3 posB = itemB1 + (paramA * (itemB2 - itemB1));
                                        // The two closest points must also agree within the snap
                                        // range on every axis, so lines that pass each other at a
                                        // distance are rejected.
                                        if ((Math.Abs(posA.X - posB.X) < booleanSnapRange) &&
                                            (Math.Abs(posA.Y - posB.Y) < booleanSnapRange) &&
                                            (Math.Abs(posA.Z - posB.Z) < booleanSnapRange))
                                        {


                                            // Euclidean gap between the closest points: posA
                                            // (0,0,0) and posB (0.003,0.004,0) pass a 0.01
                                            // per-axis test and give edgeDist 0.005.
                                            float d = (posA - posB).Length();


                                            ModelDesigner.FaceCutPoint cut = new ModelDesigner.FaceCutPoint(eB, targetFaceA, objectBCutPtTarget, objectACutPtTarget); //This cut point is on the edge.
                                            cut.edge = eB;
                                            cut.edgePosition = paramB;
                                            cut.edgeDist = d;

                                            ModelDesigner.FaceCutPoint cut2 = new ModelDesigner.FaceCutPoint(eB, targetFaceA, objectBCutPtTarget, objectACutPtTarget); //This cut point is on the face.
                                            cut2.edge = e;
                                            cut2.edgePosition = paramA;
                                            cut2.edgeDist = d;

                                            cut2.cutPtOnBooleanObject = cut;
                                            cut.cutPtOnBooleanObject = cut2;

                                            if (CutPointMatchesPriority(cut2, objectBCutPtTarget, objectACutPtTarget))
                                            {
                                                AddCutPointToEdges(cut2);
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
        /// <summary>
        /// Tests each endpoint of eB against the interior of targetFaceA and records a
        /// vertex-to-face cut where the endpoint lies on the face's plane and inside the face.
        /// Faces flagged isInvalidFace are skipped entirely.
        /// </summary>
        private static void FindEdgeCutOnSingleFace_VertexToFace(float booleanSnapRange, FaceEdge eB, Face targetFaceA,
            BooleanBlockUnit bluA, BooleanBlockUnit bluB, ModelDesigner.CutPointTarget objectBCutPtTarget, ModelDesigner.CutPointTarget objectACutPtTarget)
        {
            if (!targetFaceA.isInvalidFace)
            {
                for (int a = 0; a < 2; a++)
                {
                    Vertex vB;
                    if (a == 0)
                    {
                        vB = eB.vertA;
                    }
                    else
                    {
                        vB = eB.vertB;
                    }

                    //Bounding radius report that this point might be on the face, so detailed check is needed
                    Vector3 vBPos = bluB.vertexWorldPositions[vB.vertexIndexInArray];
                    Vector3 center = targetFaceA.center;
                    // Box around the face center with a half-width of the face radius plus twice
                    // the snap range, read on each axis separately.
                    float diam = targetFaceA.radius + 2 * booleanSnapRange;
                    if (!((Math.Abs(vBPos.X - center.X) > diam) ||
                          (Math.Abs(vBPos.Y - center.Y) > diam) ||
                          (Math.Abs(vBPos.Z - center.Z) > diam)))
                    {

                        //It's not enough to just have the point inside the bounding rectangle of the face.
                        //  It must also be very near the face's plane.

                        Vector3 normalA = targetFaceA.normal;
                        Vector3 pB = bluB.vertexWorldPositions[vB.vertexIndexInArray];
                        Vertex vA = targetFaceA.vertices[0];
                        Vector3 pA = bluA.vertexWorldPositions[vA.vertexIndexInArray];
                        // The offset from the face's first vertex to the endpoint, projected on
                        // the face normal, gives the distance from the plane when the normal has
                        // unit length. It must be under the snap range.
                        if (Math.Abs(Vector3.Dot(pB - pA, normalA)) < booleanSnapRange)
                        {
                            bool alreadyDone = false;
                            if (!FindEdgeCutOnSingleFace_NotConflictCheck)
                            {
                                // Code 4 with the endpoint and the face is the duplicate check for
                                // this pairing.
                                alreadyDone = eB.CheckCutPoint(vB, null, targetFaceA, 4);
                            }

                            if (!alreadyDone)
                            {
                                Vector3 gr = pB;
                                int triIndA, triIndB, triIndC;
                                float outI, outJ, outK;
                                // The in-face test gets its own snap range from
                                // My3DUtil.GetSnapRange over the endpoint component's bounding
                                // radius, alongside booleanSnapRange, plus the face's first three
                                // vertices and its poly.
                                if (GetPointInTriangleFacePosition(My3DUtil.GetSnapRange(vB.component.boundingRadius),
                                        targetFaceA.vertices[0], targetFaceA.vertices[1], targetFaceA.vertices[2],
                                        targetFaceA.poly,
                                        booleanSnapRange, gr,
                                        out triIndA, out triIndB, out triIndC, out outI, out outJ, out outK))
                                {
                                    // Only results with triIndA and triIndC both equal to -1
                                    // produce a cut point; other results add nothing.
                                    if ((triIndA == -1) && (triIndC == -1))
                                    {
                                        ModelDesigner.FaceCutPoint cut = new ModelDesigner.FaceCutPoint(eB, targetFaceA, 
                                                objectBCutPtTarget, objectACutPtTarget); //This cut point is on the edge.
                                        cut.vertex = vB;

                                        ModelDesigner.FaceCutPoint cut2 = new ModelDesigner.FaceCutPoint(eB, targetFaceA,
                                                objectBCutPtTarget, objectACutPtTarget); //This cut point is on the face.
                                        cut2.face = targetFaceA;
                                        // facePoint is stored in the local space of bluA's
                                        // component, using the inverse of its combined
                                        // transformation matrix. The texture values come from outJ
                                        // and outK.
                                        cut2.facePoint = Vector3.TransformCoordinate(gr, Matrix.Invert(bluA.component.frame.CombinedTransformationMatrix));
                                        cut2.facePointTxU = outJ;
                                        cut2.facePointTxV = outK;

                                         cut2.cutPtOnBooleanObject = cut;
                                         cut.cutPtOnBooleanObject = cut2;

                                        if (CutPointMatchesPriority(cut2, objectBCutPtTarget, objectACutPtTarget))
                                        {
                                            AddCutPointToEdges(cut2);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records where edge eB crosses the interior of targetFaceA. targetFaceBlu supplies the
        /// face's vertex positions and transform, and eBlu supplies the edge's. The tidy routines
        /// call it with a zero snap range to rebuild a cut point after merging.
        /// </summary>
        private static void FindEdgeCutOnSingleFace_EdgeToFace(float booleanSnapRange, FaceEdge eB,
            Face targetFaceA, BooleanBlockUnit targetFaceBlu, BooleanBlockUnit eBlu,
            ModelDesigner.CutPointTarget objectBCutPtTarget, ModelDesigner.CutPointTarget objectACutPtTarget)
        {
            //At this point the face must be known on both sides of the edges.

            Vector3 itemA1 = eB.center;
            Vector3 itemB1 = targetFaceA.center;
            float diam = eB.radius + targetFaceA.radius + 2 * booleanSnapRange;
            // Quick reject: the centers must lie within the sum of both radii plus twice the snap
            // range on every axis, otherwise the edge cannot reach the face.
            if ((Math.Abs(itemA1.X - itemB1.X) > diam) ||
                (Math.Abs(itemA1.Y - itemB1.Y) > diam) ||
                (Math.Abs(itemA1.Z - itemB1.Z) > diam))
            {
                return;
            }

            if (!targetFaceA.isInvalidFace)
            {
                bool alreadyDone = false;
                if (!FindEdgeCutOnSingleFace_NotConflictCheck)
                {
                    // Code 5 with the face is the duplicate check for this pairing.
                    alreadyDone = eB.CheckCutPoint(null, null, targetFaceA, 5);
                }

                if (!alreadyDone)
                {
                    Vector3 itemA1p = eBlu.vertexWorldPositions[eB.vertA.vertexIndexInArray];
                    Vector3 itemA2p = eBlu.vertexWorldPositions[eB.vertB.vertexIndexInArray];

                    // The endpoints' signed offsets along the normal must have opposite signs. For
                    // example, 0.3 and -0.2 multiply to -0.06 and pass. An endpoint lying exactly
                    // on the plane gives zero and is rejected here.
                    if (Vector3.Dot(itemA1p - targetFaceA.center, targetFaceA.normal) *
                        Vector3.Dot(itemA2p - targetFaceA.center, targetFaceA.normal) < 0) //Target edge crosses plane of face
                    {
                        Vector3 itemB1p, itemB2p, itemB3p;
                        itemB1p = targetFaceBlu.vertexWorldPositions[targetFaceA.vertices[0].vertexIndexInArray];
                        itemB2p = targetFaceBlu.vertexWorldPositions[targetFaceA.vertices[1].vertexIndexInArray];
                        itemB3p = targetFaceBlu.vertexWorldPositions[targetFaceA.vertices[2].vertexIndexInArray];

                        Vector3 lineStartP, lineDirectionP;
                        lineStartP = itemA1p;
                        lineDirectionP = itemA2p - lineStartP;
                        // The accepted range along the edge runs from -snap to 1 + snap. segB is
                        // passed by ref, so the call may change it.
                        float segA = -booleanSnapRange;
                        float segB = 1 + booleanSnapRange;
                        float projectLineCutAtPos;
                        Vector3 position;
                        int indNearestTriangleRet1;
                        int indNearestTriangleRet2;
                        int indNearestTriangleRet3;
                        float u;
                        float v;
                        float z;
                        // Both extra snap arguments are passed as zero. The line starts at the
                        // first endpoint and its direction spans the whole edge, so a parameter of
                        // 1 is the second endpoint.
                        if (GetProjectLineCrossTriangleFacePositionInPolygon_BooleanOperation(0 * booleanSnapRange,
                            targetFaceA.vertices[0],
                            targetFaceA.vertices[1],
                            targetFaceA.vertices[2],
                            itemB1p,
                            itemB2p,
                            itemB3p,
                            lineStartP,
                            lineDirectionP,
                            targetFaceA.poly, 0 * booleanSnapRange, segA, ref segB, false, true, out projectLineCutAtPos,
                            out position, out indNearestTriangleRet1, out indNearestTriangleRet2, out indNearestTriangleRet3, out u, out v, out z))
                        {
                            //Not to be confused with endpoints of this edge. This means the edge bisects the face.
                            if ((projectLineCutAtPos > 0) && (projectLineCutAtPos < 1))
                            {
                                // Built only for crossings strictly inside the edge. edgePosition
                                // is that parameter, so 0.25 places the cut a quarter of the way
                                // from vertA to vertB.
                                ModelDesigner.FaceCutPoint cut = new ModelDesigner.FaceCutPoint(eB, targetFaceA, objectBCutPtTarget, objectACutPtTarget); //This cut point is on the edge.
                                cut.edge = eB;
                                cut.edgePosition = projectLineCutAtPos;

                                ModelDesigner.FaceCutPoint cut2 = new ModelDesigner.FaceCutPoint(eB, targetFaceA, objectBCutPtTarget, objectACutPtTarget); //This cut point is on the face.
                                cut2.face = targetFaceA;
                                // The crossing point is converted into the face component's local
                                // space, and v and z become the texture values.
                                cut2.facePoint = Vector3.TransformCoordinate(position, Matrix.Invert(targetFaceBlu.component.frame.CombinedTransformationMatrix));
                                cut2.facePointTxU = v;
                                cut2.facePointTxV = z;

                                cut2.cutPtOnBooleanObject = cut;
                                cut.cutPtOnBooleanObject = cut2;

                                if (CutPointMatchesPriority(cut2, objectBCutPtTarget, objectACutPtTarget))
                                {
                                    AddCutPointToEdges(cut2);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overload that takes a single vertex of unit bluB and tests it against vertex vert of
        /// unit bluA for every edge that meets the vertex. It returns true if at least one cut
        /// point passed the priority check and was added. The cut points it builds carry no target
        /// face, and both share the subobjectMiscInfo of the vertices.
        /// </summary>
        private static bool FindEdgeCutOnSingleFace_VertexToVertex(Vertex edgeVert, Vertex vert,
                    BooleanBlockUnit bluA, BooleanBlockUnit bluB, ModelDesigner.CutPointTarget objectBCutPtTarget, ModelDesigner.CutPointTarget objectACutPtTarget,
                    float booleanSnapRange)
        {
            bool retVal = false;

            Face targetFace = null;
            // The incident edges of edgeVert come from ar_VertexFaceEdgeInfos, which holds
            // numEdges entries.
            for (int a = 0; a < bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].numEdges; a++)
            {
                int faceEdgeIndex;
                // The first eight edge indices sit in the fixed fields edge0 to edge7, and the
                // rest in edgesExtended starting at index 0.
                switch (a)
                {
                    case 0:
                        faceEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge0;
                        break;
                    case 1:
                        faceEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge1;
                        break;
                    case 2:
                        faceEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge2;
                        break;
                    case 3:
                        faceEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge3;
                        break;
                    case 4:
                        faceEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge4;
                        break;
                    case 5:
                        faceEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge5;
                        break;
                    case 6:
                        faceEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge6;
                        break;
                    case 7:
                        faceEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge7;
                        break;
                    default:
                        // Example: a = 10 reads edgesExtended[2].
                        faceEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edgesExtended[a - 8];
                        break;
                }

                FaceEdge eB = (FaceEdge)bluB.faceEdges[faceEdgeIndex];

                //Edge and face are defined in terms of their vertices, but the vertices can be in use in more than one place.
                {
                    bool alreadyDone = false;
                    if (!FindEdgeCutOnSingleFace_NotConflictCheck)
                    {
                        // Instead of CheckCutPoint, this scans eB's existing cut points for one
                        // already on vert.
                        foreach (ModelDesigner.FaceCutPoint cp in eB.cutPoints)
                        {
                            if (cp.vertex == vert)
                            {
                                alreadyDone = true;
                                break;
                            }
                        }
                    }
                    if (!alreadyDone)
                    {
                        Vector3 vPos = bluA.vertexWorldPositions[vert.vertexIndexInArray];
                        Vector3 vBPos = bluB.vertexWorldPositions[edgeVert.vertexIndexInArray];
                        // Per-axis snap test, as in the face-based vertex-to-vertex search.
                        if (Math.Abs(vPos.X - vBPos.X) < booleanSnapRange &&
                            Math.Abs(vPos.Y - vBPos.Y) < booleanSnapRange &&
                            Math.Abs(vPos.Z - vBPos.Z) < booleanSnapRange)
                        {
                            // targetFace is null, so neither half records a face.
                            ModelDesigner.FaceCutPoint cut = new ModelDesigner.FaceCutPoint(eB, targetFace, objectBCutPtTarget, objectACutPtTarget); //This cut point is on the edge
                            cut.vertex = edgeVert;

                            ModelDesigner.FaceCutPoint cut2 = new ModelDesigner.FaceCutPoint(eB, targetFace, objectBCutPtTarget, objectACutPtTarget); //This cut point is on the face
                            cut2.vertex = vert;    //This cut point is always on the face

                            // The info of vert's component, on the face side, takes precedence: it
                            // overwrites the edge vertex's entry whenever that array exists, and
                            // both halves get the same object.
                            SubobjectMiscInfo smi = null;
                            if (cut.vertex.component.ar_SubobjectMiscInfo_Vertex != null)
                            {
                                smi = cut.vertex.component.ar_SubobjectMiscInfo_Vertex[cut.vertex.vertexIndexInArray];
                            }
                            if (cut2.vertex.component.ar_SubobjectMiscInfo_Vertex != null)
                            {
                                smi = cut2.vertex.component.ar_SubobjectMiscInfo_Vertex[cut2.vertex.vertexIndexInArray];
                            }
                            cut.subobjectMiscInfo = smi;
                            cut2.subobjectMiscInfo = smi;

                            cut2.cutPtOnBooleanObject = cut;
                            cut.cutPtOnBooleanObject = cut2;

                            // retVal becomes true only when a cut point was actually added, not
                            // merely when the vertices matched.
                            if (CutPointMatchesPriority(cut2, objectBCutPtTarget, objectACutPtTarget))
                            {
                                AddCutPointToEdges(cut2);
                                retVal = true;
                            }
                        }
                    }
                }
            }

            return retVal;
        }
    }
}
