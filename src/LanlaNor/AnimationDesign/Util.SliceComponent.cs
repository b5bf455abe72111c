/*
 * Cuts a mesh component with a plane and, optionally, splits it apart along that plane.
 * SliceComponent moves the plane into the component's local space and picks the polygons to cut:
 * all of them, or only those under an on-screen line. It trims that set to one side of the
 * symmetry axis when needed, then builds per-polygon cut points and joins them into cut routes. It
 * first carves the routes that meet at junction points, then the remaining chains and loops,
 * reserving geometry memory before each batch. Afterwards it can split vertices on the plane,
 * project new vertices onto a retopo reference, rebuild the symmetry side, and refresh the mesh.
 * The SplitPivotVertex overloads add default arguments and pass the call on to a longer overload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows;
using SlimDX;
using CutPoint = LanlaNor.AnimationDesign.ModelDesigner.CutPoint;
using CutRoute = LanlaNor.AnimationDesign.ModelDesigner.CutRoute;
using CutJoint = LanlaNor.AnimationDesign.ModelDesigner.CutJoint;
using PolygonCut = LanlaNor.AnimationDesign.ModelDesigner.PolygonCut;

namespace LanlaNor.AnimationDesign
{
    //------------------------------------------------------------------
    //
    //------------------------------------------------------------------
    public partial class Util
    {
        /// <summary>
        /// Returns true when any carve created polygons, any split took effect or a vertex on the
        /// plane was split. Per-polygon cut data and per-edge cutRoute fields are cleared before it
        /// returns, so they hold nothing between calls. In symmetry mode without split, only one
        /// side is carved, and RebuildSymmetrySide then mirrors that side across.
        /// </summary>
        public static bool SliceComponent(Component component, Vector3 planePt, Vector3 planeNormal,
            bool inSymmetryMode, bool cutOnUnhiddenPolyOnly, bool cutOnSelectedPolyOnly, bool split, bool meshUpdatesuppressed,
            ArrayList affectedComponents, bool limitToScrLine, Vector2 scrPtA, Vector2 scrPtB, bool usingComponentSpaceMatrix, int axisIndex, bool checkRetopoBlock)
        {
            checkRetopoBlock = false;

            int i;
            Vector3 worldPos;
            float edgeLength;

            // Snapshot of the vertices that exist before cutting; the retopo projection near the
            // end uses it to tell them apart from vertices this slice creates.
            ArrayList newVerts = new ArrayList();
            foreach (Vertex newVert in component.ar_Vertexs)
            {
                if (newVert != null)
                {
                    newVerts.Add(newVert);
                }
            }

            // A negative symmetryAxis means the component has no symmetry axis, so symmetry
            // handling is switched off whatever the caller asked for.
            if (component.symmetryAxis < 0)
            {
                inSymmetryMode = false;
            }

            bool meshCut = false;
            // Chooses the screen-coordinate arrays of the selected present target. Index 1, 2 or 3
            // picks the matching set, and any other value falls back to the set with suffix 0.
            int target = component.modelDesigner.graphicWindow.SelectedPresentTargetIndex;
            float[] verticesX = component.ar_VertexScrPresentInfosScrX0;
            if (target == 1)
            {
                verticesX = component.ar_VertexScrPresentInfosScrX1;
            }
            else if (target == 2)
            {
                verticesX = component.ar_VertexScrPresentInfosScrX2;
            }
            else if (target == 3)
            {
                verticesX = component.ar_VertexScrPresentInfosScrX3;
            }
            float[] verticesY = component.ar_VertexScrPresentInfosScrY0;
            if (target == 1)
            {
                verticesY = component.ar_VertexScrPresentInfosScrY1;
            }
            else if (target == 2)
            {
                verticesY = component.ar_VertexScrPresentInfosScrY2;
            }
            else if (target == 3)
            {
                verticesY = component.ar_VertexScrPresentInfosScrY3;
            }
            float[] verticesZ = component.ar_VertexScrPresentInfosScrZ0;
            if (target == 1)
            {
                verticesZ = component.ar_VertexScrPresentInfosScrZ1;
            }
            else if (target == 2)
            {
                verticesZ = component.ar_VertexScrPresentInfosScrZ2;
            }
            else if (target == 3)
            {
                verticesZ = component.ar_VertexScrPresentInfosScrZ3;
            }

            // The fine snap range, scaled by the component's bounding radius. It is passed to
            // BuildPolygonCuts, and the vertex-split pass later uses it as the distance from the
            // plane that counts as lying on it.
            edgeLength = (1f * My3DUtil.GetSnapRange_Fine(component.boundingRadius));

            // Vertex positions (vPos_XXX) are compared in component space, so the plane point and
            // normal are moved there by the inverse of the frame's combined transform. The normal
            // is re-normalized because the transform can scale it.
            Matrix iMat = My3DUtil.Invert(component.frame.CombinedTransformationMatrix);
            planePt = Vector3.TransformCoordinate(planePt, iMat);
            planeNormal = My3DUtil.NormalizeVector3(Vector3.TransformNormal(planeNormal, iMat));

            // Clears stale cut data on every polygon, so that only polygons BuildPolygonCuts fills
            // in this call count as cut in the scan below.
            foreach (Polygon poly in component.ar_Polys)
            {
                if (poly != null)
                {
                    component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts = null;
                    component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cut = false;
                }
            }

            ArrayList cutPolys = new ArrayList();

            // When a subdivision component exists, the screen positions of every vertex are
            // recomputed here from the current view and projection. Otherwise the arrays chosen
            // above are used as they are.
            if (component.subdivisionComponent != null)
            {
                //need this info if limiting to scrLine
                float screenWidth = component.modelDesigner.graphicWindow.PresentationParameterWidth / 2f;
                float screenHeight = component.modelDesigner.graphicWindow.PresentationParameterHeight / 2f;

                // View times projection maps a world point to clip space.
                // Vector3.TransformCoordinate divides by w, so the result is in normalized device
                // coordinates.
                Matrix matProj = component.modelDesigner.graphicWindow.selectedPresentTarget.matView * component.modelDesigner.graphicWindow.selectedPresentTarget.matProj;
                Vector3 vPos;
                foreach (Vertex v in component.ar_Vertexs)
                {
                    if (v != null)
                    {
                        vPos = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                        Vector3 presentationVPos = Vector3.TransformCoordinate(Vector3.TransformCoordinate(
                           vPos,
                           component.frame.CombinedTransformationMatrix), matProj);

                        // A projection that yields NaN or infinity is replaced by a point with Z =
                        // -1000. That depth lies outside the (0, 1) window tested in the near-line
                        // check, so such a vertex never counts as near the line.
                        if (float.IsInfinity(presentationVPos.X) || float.IsNaN(presentationVPos.X)
                            || float.IsInfinity(presentationVPos.Y) || float.IsNaN(presentationVPos.Y)
                            || float.IsInfinity(presentationVPos.Z) || float.IsNaN(presentationVPos.Z))
                        {
                            presentationVPos.X = 0;
                            presentationVPos.Y = 0;
                            presentationVPos.Z = -1000;
                        }

                        // Converts device coordinates to pixels. With an 800-pixel-wide window,
                        // screenWidth is 400, so X = -1, 0 and 1 map to 0, 400 and 800. Y is
                        // negated so that device Y = 1 lands on pixel row 0 at the top.
                        presentationVPos.X = (presentationVPos.X + 1) * screenWidth;
                        presentationVPos.Y = (-presentationVPos.Y + 1) * screenHeight;
                        component.ar_VertexRenderingInfos[v.vertexIndexInArray].projPosition = presentationVPos;

                        // Rounds half away from zero before truncating to int: 10.6 becomes 11.1
                        // and then 11, while -3.4 becomes -3.9 and then -3.
                        verticesX[v.vertexIndexInArray] = (int)(presentationVPos.X + (1 * Math.Sign(presentationVPos.X)) * .5f);
                        verticesY[v.vertexIndexInArray] = (int)(presentationVPos.Y + (1 * Math.Sign(presentationVPos.Y)) * .5f);
                        verticesZ[v.vertexIndexInArray] = presentationVPos.Z;
                    }
                }
            }

            // Chooses which polygons are cut. Without limitToScrLine every polygon is a candidate.
            foreach (Polygon poly in component.ar_Polys)
            {
                if (poly != null)
                {
                    bool cutThisPoly = false;
                    if (limitToScrLine)
                    {
                        // With a screen line, a polygon qualifies if any edge's screen segment
                        // crosses the segment from scrPtA to scrPtB. An edge for which
                        // GetEdgeScreenPoints returns false is skipped.
                        foreach (Edge edge in BasePolygon.GetEdgeArray(poly))
                        {
                            if (component.GetEdgeScreenPoints(edge, out float ax, out float ay, out float bx, out float by))
                            {
                                if (My3DUtil.TwoLinesIntersect(new Vector2(ax, ay), new Vector2(bx, by), scrPtA, scrPtB))
                                {
                                    cutThisPoly = true;
                                    break;
                                }
                            }
                        }
                        if (cutThisPoly == false) //not crossed by line; see if any vertex is near line
                        {
                            BaseVertex[] vertices = BasePolygon.GetVertexArray(poly);
                            foreach (Vertex v in vertices)
                            {
                                // Only vertices whose projected depth lies strictly between 0 and
                                // 1 are tested against the line. FindMouseOverLinePosition then
                                // decides whether the vertex's screen point lies over the segment.
                                if ((verticesZ[v.vertexIndexInArray] > 0) && (verticesZ[v.vertexIndexInArray] < 1))
                                {
                                    float pos;
                                    if (My3DUtil.FindMouseOverLinePosition(new PointF(verticesX[v.vertexIndexInArray], verticesY[v.vertexIndexInArray]),
                                        new PointF(scrPtA.X, scrPtA.Y), new PointF(scrPtB.X, scrPtB.Y), 2, out pos))
                                    {
                                        cutThisPoly = true;
                                        break;
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        cutThisPoly = true;
                    }
                    if (cutThisPoly)
                    {
                        cutPolys.Add(poly);
                    }
                }
            }

            // Stays true unless the symmetry checks below select the negative side.
            // RebuildSymmetrySide later uses it to know which side to mirror from.
            bool symPositive = true;
            if (inSymmetryMode)
            {
                //if we are slicing through a symmetry line we need to
                //only cut on one side of the slice
                //if the camera is looking at the positive side, cut on the left side; negative side cut on the right side

                ArrayList positiveSym = new ArrayList();
                ArrayList negativeSym = new ArrayList();
                // Sorts the candidate polygons by side of the symmetry axis. A polygon that is on
                // neither side lands in neither list and stays in cutPolys.
                foreach (Polygon item in cutPolys)
                {
                    if (BasePolygon.IsSymmetricalPositive(item))
                    {
                        positiveSym.Add(item);
                    }
                    else if (BasePolygon.IsSymmetricalNegative(item))
                    {
                        negativeSym.Add(item);
                    }
                }

                // When the cut reaches both sides, the camera decides which side is kept. Example
                // for axis 0: a local look vector of (-1, 0, 0) gives a dot product of -1, which
                // is <= 0, so symPositive is true. When only negative polygons are cut, the
                // negative side is used. When only positive polygons or none are cut, symPositive
                // stays true.
                if ((positiveSym.Count > 0) && (negativeSym.Count > 0))
                {
                    Vector3 lookVec = component.characterHolder.CharacterObject.graphicWindow.selectedPresentTarget.vEyeLookAtPt -
                        component.characterHolder.CharacterObject.graphicWindow.selectedPresentTarget.vEyePt;
                    // The look vector is moved into component space so it can be compared with the
                    // local axis vectors below.
                    lookVec = Vector3.TransformNormal(lookVec, iMat);
                    switch (component.symmetryAxis)
                    {
                        case 0:
                            symPositive = (Vector3.Dot(lookVec, new Vector3(1, 0, 0)) <= 0);
                            break;
                        case 1:
                            symPositive = (Vector3.Dot(lookVec, new Vector3(0, 1, 0)) <= 0);
                            break;
                        case 2:
                            symPositive = (Vector3.Dot(lookVec, new Vector3(0, 0, 1)) <= 0);
                            break;
                    }
                }
                else if (negativeSym.Count > 0)
                {
                    symPositive = false;
                }

                // Without split, the polygons of the side not chosen are dropped;
                // RebuildSymmetrySide mirrors the carved side over them later. With split, both
                // sides are cut directly.
                if (split == false)
                {//removing sim side if not split
                    if (symPositive)
                    {//remove neg
                        foreach (Polygon item in negativeSym)
                        {
                            cutPolys.Remove(item);
                        }
                    }
                    else
                    {
                        foreach (Polygon item in positiveSym)
                        {
                            cutPolys.Remove(item);
                        }
                    }
                }

            }

            foreach (Polygon poly in cutPolys)
            {
                // Intersects each chosen polygon with the local plane and stores the result in
                // that polygon's cuts list in ar_PolygonModelingAidInfos.
                BuildPolygonCuts(edgeLength, planePt, planeNormal, poly);
            }
            ArrayList cutpolygons = new ArrayList();

            // Scans every polygon, not just cutPolys, and collects those whose cuts list is
            // non-empty.
            foreach (Polygon poly in component.ar_Polys)
            {
                if (poly != null)
                {
                    if (component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts != null)
                    {
                        if (component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts.Count > 0)
                        {
                            cutpolygons.Add(poly);
                        }
                    }
                }
            }

            // allPoints holds every cut point after IntegrateCutPoints. It later seeds
            // remainingPoints, the points that are not on any junction route.
            ArrayList allPoints = IntegrateCutPoints(cutpolygons, true);
            ArrayList cutPoints = new ArrayList();
            foreach (Polygon poly in cutpolygons)
            {
                if (component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts != null)
                {
                    foreach (PolygonCut pc in component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts)
                    {
                        foreach (CutPoint cp in pc.cutPoints)
                        {
                            // A cut point with more than two neighbouring cut points is a junction
                            // where three or more cut lines meet. The Contains check keeps each
                            // junction once even when it is reached through several polygon cuts.
                            if (cp.adjCutPts.Count > 2)
                            {
                                if (cutPoints.Contains(cp) == false)
                                {
                                    cutPoints.Add(cp);
                                }
                            }
                        }
                    }
                }
            }

            //only carving single cut route at a time caused objects to be missing parts
            //of cutlines.
            //search allpoints for any points with 3 or more cut lines attached, then grow cut routes from 
            //them until all points with three or more routes are used
            ArrayList cutJoints = new ArrayList();

            {
                // usedPoints runs parallel to cutPoints. Each pass of the loop takes the last
                // unused junction, grows routes from it, and marks as used every junction that
                // appears as a joint in the result.
                bool[] usedPoints = new bool[cutPoints.Count];
                while (true)
                {
                    CutPoint cutPoint = null;
                    for (i = 0; i < usedPoints.Length; i++)
                    {
                        if (usedPoints[i] == false)
                        {
                            cutPoint = (CutPoint)cutPoints[i];
                        }
                    }
                    // The loop ends once a full scan finds no unused junction.
                    if (cutPoint == null)
                    {
                        break; //done, no more 
                    }

                    ArrayList cutRoutes = new ArrayList();
                    GrowCutRouteFromCutJointNew(cutPoint, null, cutRoutes, true);
                    foreach (CutJoint cj in cutRoutes)
                    {
                        cutJoints.Add(cj);
                        for (i = 0; i < usedPoints.Length; i++)
                        {
                            if (cutPoints[i] == cj.cutPoint)
                            {
                                usedPoints[i] = true;
                                break;
                            }
                        }
                    }
                }
            }

            //points that are not on any joint route
            ArrayList remainingPoints = new ArrayList();
            // Starts from all cut points and removes every point that lies on a route belonging to
            // a junction. What is left forms chains or loops with no junction, and these are
            // carved in the second batch.
            foreach (CutPoint cp in allPoints)
            {
                remainingPoints.Add(cp);
            }
            foreach (CutJoint cutJoint in cutJoints)
            {
                foreach (CutRoute cutRoute in cutJoint.cutPoint.cutRoutes)
                {
                    foreach (CutPoint cutPoint in cutRoute.cutPoints)
                    {
                        remainingPoints.Remove(cutPoint);
                    }
                }
            }

            // Totals the new vertices, edges and polygons all junction routes will create, so that
            // memory is reserved once before carving. With split, the edge count is doubled: a
            // route needing 3 new edges reserves 6.
            int allocateVertices = 0;
            int allocateEdges = 0;
            int allocatePolys = 0;

            foreach (CutJoint cutJoint in cutJoints)
            {
                foreach (CutRoute cutRoute in cutJoint.cutPoint.cutRoutes)
                {
                    GetNewGeometryCountAlongCutLine(cutRoute, out int countVert, out int countEdge, out int countPoly);
                    allocateVertices += countVert;
                    allocateEdges += split ? countEdge * 2 : countEdge;
                    allocatePolys += countPoly;
                }
            }
            component.AllocateNewGeometryInMemory(allocateVertices, allocateEdges, allocatePolys);

            foreach (CutJoint cutJoint in cutJoints)
            {
                foreach (CutRoute cutRoute in cutJoint.cutPoint.cutRoutes)
                {
                    // Routes whose carved flag is set are skipped.
                    if (cutRoute.carved == false)
                    {
                        if (cutRoute.closed)
                        {
                            // For a closed route, the first point is appended at the end, so that
                            // carving returns to the start. Points A, B, C become A, B, C, A. The
                            // check avoids adding the point a second time.
                            if (cutRoute.cutPoints[0] != cutRoute.cutPoints[cutRoute.cutPoints.Count - 1])
                            {
                                cutRoute.cutPoints.Add(cutRoute.cutPoints[0]);
                            }
                        }

                        ArrayList routesToCarve = new ArrayList();
                        routesToCarve.Add(cutRoute);

                        //make sure this route doesnt mess up retopo routes by allowing points to easily snap
                        if (checkRetopoBlock == true && component.modelDesigner.sceneExplorerControl.HasRetopoReferenceObjectVisible)
                        {
                            bool[] pointBad = new bool[cutRoute.cutPoints.Count];
                            bool found = false;
                            for (i = 0; i < cutRoute.cutPoints.Count; i++)
                            {
                                worldPos = CutPoint.GetWorldPosition((CutPoint)cutRoute.cutPoints[i]);

                                Vector3 screenPt = component.modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(worldPos);
                                // A point whose screen depth is outside [0, 1] is marked bad at
                                // once.
                                if (screenPt.Z > 1 || screenPt.Z < 0)
                                {
                                    pointBad[i] = true;
                                    found = true;
                                }
                                else
                                {
                                    pointBad[i] = false;
                                    Vector3 nearPt = new Vector3(), nearDir = new Vector3();
                                    component.modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(screenPt.X, screenPt.Y, out nearPt, out nearDir);

                                    //find what this is pointing at
                                    ArrayList mustHavePolys = null;
                                    ArrayList skipPolys = null;
                                    Polygon surfacePoly;
                                    Vector3 surfacePoint;
                                    component.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(true, true, false, true, null,
                                        nearPt, nearDir, out surfacePoly, out surfacePoint, mustHavePolys, skipPolys);

                                    if (surfacePoly != null)
                                    {
                                        // Otherwise the cursor ray through the point's screen
                                        // position is cast into the scene. The point is marked bad
                                        // when the hit lies against the ray direction from the
                                        // point, and farther away than twice dist. Since dist is
                                        // half the gizmo half-size, a half-size of 0.4 gives dist
                                        // 0.2 and a limit of 0.4.
                                        Vector3 ptVec = surfacePoint - worldPos;
                                        //is it in front
                                        if (Vector3.Dot(ptVec, nearDir) < 0)
                                        {
                                            Vector2 Tolerance = new Vector2(My3DUtil.RetopoScrZDistTolerance, My3DUtil.RetopoScrZDistTolerance);
                                            float dist = 0.5f * My3DUtil.GetGismoWroldSpaceHalfSizeStatic(component.modelDesigner.graphicWindow,
                                                worldPos, Tolerance);
                                            if (ptVec.Length() > dist * 2) //too far in front of the surface
                                            {
                                                pointBad[i] = true;
                                                found = true;
                                            }
                                        }
                                    }
                                }
                            }

                            // Splits the route into runs of good points, with bad points acting as
                            // breaks. A closed route is rotated to start at its first bad point,
                            // so that a run wrapping past the end stays whole. Example: a closed
                            // route of 6 points with bad points at 2 and 4 starts at 2, giving
                            // runs [3] and [5, 0, 1]. The same route left open would give [0, 1],
                            // [3] and [5].
                            if (found) //need to split route
                            {
                                int start = 0;
                                if (cutRoute.closed)
                                {
                                    for (i = 0; i < cutRoute.cutPoints.Count; i++)
                                    {
                                        if (pointBad[i] == true)
                                        {
                                            start = i;
                                            break;
                                        }
                                    }
                                }

                                routesToCarve.Clear();

                                CutRoute crTemp = new CutRoute();
                                for (i = 0; i < cutRoute.cutPoints.Count; i++)
                                {
                                    if (pointBad[(i + start) % pointBad.Length])
                                    {
                                        if (crTemp.cutPoints.Count > 0)
                                        {
                                            routesToCarve.Add(crTemp);
                                            crTemp = new CutRoute();
                                        }
                                    }
                                    else
                                    {
                                        CutPoint cpTemp = (CutPoint)cutRoute.cutPoints[(i + start) % pointBad.Length];
                                        crTemp.cutPoints.Add(cpTemp);
                                    }
                                }
                                if (crTemp.cutPoints.Count > 0)
                                {
                                    routesToCarve.Add(crTemp);
                                }
                            }
                        }

                        foreach (CutRoute cRoute in routesToCarve)
                        {
                            // Runs with fewer than two points, such as the single-point run [3] in
                            // the example, cannot form a cut line and are skipped.
                            if (cRoute.cutPoints.Count >= 2) //just in case it got smaller
                            {
                                // Carves the route into the mesh. newPolys reports whether new
                                // polygons were created, which is what sets meshCut for junction
                                // routes.
                                CarveCutLine(false, cutOnUnhiddenPolyOnly, cutOnSelectedPolyOnly, component, cRoute, true, null, null, null, null,
                                    out bool newPolys, out bool cutMade);
                                if (newPolys)
                                {
                                    meshCut = true;
                                }
                            }
                        }
                    }
                }
            }
            // With split, the carved junction routes are separated along the plane as a group; bt
            // reports whether any split took effect.
            if (split)
            {
                bool bt;
                SpliteCutJoints(cutJoints, component, planePt, planeNormal, out bt);
                if (bt)
                {
                    meshCut = true;
                }
            }

            ArrayList cutRoutes1 = new ArrayList();
            {
                // Turns the leftover points into routes. Points with no neighbours and loop-cut
                // points are dropped. Every point of a route that has been grown is removed from
                // the list.
                while (remainingPoints.Count > 0)
                {
                    CutPoint cp = (CutPoint)remainingPoints[0];
                    if (cp.adjCutPts.Count == 0)
                    {
                        remainingPoints.Remove(cp);
                        continue;
                    }
                    else if (cp.isLoopCut)
                    {
                        remainingPoints.Remove(cp);
                        continue;
                    }
                    else if (cp.adjCutPts.Count == 1)
                    {
                        CutRoute pn = new CutRoute();
                        ArrayList pcut = new ArrayList();
                        CutPoint closePointTemp = null;
                        GrowCutRouteNew(cp, null, true, true, pn, pcut, false, ref closePointTemp, true, true);

                        cutRoutes1.Add(pn);
                        foreach (CutPoint cpx in pn.cutPoints)
                        {
                            remainingPoints.Remove(cpx);
                        }
                    }
                    else if (cp.adjCutPts.Count == 2)
                    {
                        CutRoute pn = new CutRoute();
                        ArrayList pcut = new ArrayList();

                        CutPoint closePointTemp = null;
                        GrowCutRouteNew(cp, (CutPoint)cp.adjCutPts[0], true, true, pn, pcut, false, ref closePointTemp, true, true);
                        if (!pn.closed)
                        {
                            GrowCutRouteNew(cp, (CutPoint)cp.adjCutPts[1], false, true, pn, pcut, false, ref closePointTemp, true, true);
                        }
                        else
                        {
                            pn.cutPoints.Add(pn.cutPoints[0]);
                        }

                        cutRoutes1.Add(pn);
                        foreach (CutPoint cpx in pn.cutPoints)
                        {
                            remainingPoints.Remove(cpx);
                        }
                    }
                }

                {
                    // Reserves memory for the second batch in the same way as for the first,
                    // doubling edges when split is on.
                    allocateVertices = 0;
                    allocateEdges = 0;
                    allocatePolys = 0;

                    foreach (CutRoute cTemp in cutRoutes1)
                    {
                        GetNewGeometryCountAlongCutLine(cTemp, out int countVert, out int countEdge, out int countPoly);
                        allocateVertices += countVert;
                        allocateEdges += split ? countEdge * 2 : countEdge;
                        allocatePolys += countPoly;
                        // When custom normals were set before this operation and a cut changes
                        // them, the vertices around each cut point are flagged. The flags go
                        // around the point's vertex, else its edge, else its polygon, whichever is
                        // checked first and is non-null.
                        if (component.normalsModifiedBeforeOperation && CutChangesCustomNormals)
                        {
                            foreach (CutPoint cTemp2 in cTemp.cutPoints)
                            {
                                if (cTemp2.vertex != null)
                                {
                                    BaseVertex.SetSurroundingVerticesNormalModifyFlags(cTemp2.vertex);
                                }
                                else if (cTemp2.edge != null)
                                {
                                    BaseEdge.SetSurroundingVerticesNormalModifyFlags(cTemp2.edge);
                                }
                                else if (cTemp2.poly != null)
                                {
                                    BasePolygon.SetSurroundingVerticesNormalModifyFlags(cTemp2.poly);
                                }
                            }
                        }
                    }

                    component.AllocateNewGeometryInMemory(allocateVertices, allocateEdges, allocatePolys);

                    foreach (CutRoute cutRoute in cutRoutes1)
                    {
                        //make sure this route doesnt mess up retopo routes by allowing points to easily snap
                        ArrayList routesToCarve = new ArrayList();
                        routesToCarve.Add(cutRoute);
                        // Applies the same retopo interference check and run-splitting as for the
                        // junction routes above.
                        if (checkRetopoBlock == true && component.modelDesigner.sceneExplorerControl.HasRetopoReferenceObjectVisible)
                        {
                            bool[] pointBad = new bool[cutRoute.cutPoints.Count];
                            bool found = false;
                            for (i = 0; i < cutRoute.cutPoints.Count; i++)
                            {
                                worldPos = CutPoint.GetWorldPosition((CutPoint)cutRoute.cutPoints[i]);

                                Vector3 screenPt = component.modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(worldPos);
                                if (screenPt.Z > 1 || screenPt.Z < 0)
                                {
                                    pointBad[i] = true;
                                    found = true;
                                }
                                else
                                {
                                    pointBad[i] = false;
                                    Vector3 nearPt = new Vector3(), nearDir = new Vector3();
                                    component.modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(screenPt.X, screenPt.Y, out nearPt, out nearDir);

                                    //find what this is pointing at
                                    ArrayList mustHavePolys = null;
                                    ArrayList skipPolys = null;
                                    Polygon surfacePoly;
                                    Vector3 surfacePoint;
                                    component.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(true, true, false, true, null,
                                        nearPt, nearDir, out surfacePoly, out surfacePoint, mustHavePolys, skipPolys);

                                    if (surfacePoly != null)
                                    {
                                        Vector3 ptVec = surfacePoint - worldPos;
                                        //is it in front
                                        if (Vector3.Dot(ptVec, nearDir) < 0)
                                        {
                                            Vector2 Tolerance = new Vector2(My3DUtil.RetopoScrZDistTolerance, My3DUtil.RetopoScrZDistTolerance);
                                            float dist = 0.5f * My3DUtil.GetGismoWroldSpaceHalfSizeStatic(component.modelDesigner.graphicWindow,
                                                worldPos, Tolerance);
                                            if (ptVec.Length() > dist * 2) //too far in front of the surface
                                            {
                                                pointBad[i] = true;
                                                found = true;
                                            }
                                        }
                                    }
                                }
                            }
                            if (found) //need to split route
                            {

                                int start = 0;
                                if (cutRoute.closed)
                                {
                                    for (i = 0; i < cutRoute.cutPoints.Count; i++)
                                    {
                                        if (pointBad[i] == true)
                                        {
                                            start = i;
                                            break;
                                        }
                                    }
                                }

                                routesToCarve.Clear();

                                CutRoute crTemp = new CutRoute();
                                for (i = 0; i < cutRoute.cutPoints.Count; i++)
                                {
                                    if (pointBad[(i + start) % pointBad.Length])
                                    {
                                        if (crTemp.cutPoints.Count > 0)
                                        {
                                            routesToCarve.Add(crTemp);
                                            crTemp = new CutRoute();
                                        }
                                    }
                                    else
                                    {
                                        CutPoint cpTemp = (CutPoint)cutRoute.cutPoints[(i + start) % pointBad.Length];
                                        crTemp.cutPoints.Add(cpTemp);
                                    }
                                }
                                if (crTemp.cutPoints.Count > 0)
                                {
                                    routesToCarve.Add(crTemp);
                                }
                            }
                        }

                        foreach (CutRoute cRoute in routesToCarve)
                        {
                            if (cRoute.cutPoints.Count >= 2) //just in case it got smaller
                            {
                                CarveCutLine(false, cutOnUnhiddenPolyOnly, cutOnSelectedPolyOnly, component, cRoute, true, null, null, null, null,
                                    out bool newPolys, out bool cutMade);
                                // In the second batch, each route is split on its own, using the
                                // edges its carve produced. A split that takes effect counts as a
                                // mesh change even when no new polygons were made.
                                bool tempCut = false;
                                if (split && cRoute.totalEdges.Count > 0)
                                {
                                    bool bt;
                                    SplitSingleCutRoute(cRoute.totalEdges, null, component, planePt, planeNormal, out bt);
                                    tempCut = bt;
                                }
                                if (newPolys || tempCut)
                                {
                                    meshCut = true;
                                }
                            }
                        }
                    }

                    // With split, vertices already lying on the plane also need to be split, since
                    // no cut route passes through them.
                    if (split)
                    {
                        //split vertices lying on the plane
                        ArrayList checkVertsTemp = new ArrayList();
                        // The check iterates a snapshot instead of ar_Vertexs, so the set of
                        // vertices to test is fixed before any SplitPivotVertex call.
                        foreach (Vertex v in component.ar_Vertexs)
                        {
                            if (v != null)
                            {
                                checkVertsTemp.Add(v);
                            }
                        }

                        foreach (Vertex v in checkVertsTemp)
                        {
                            // Uses the unsigned distance from the plane. With edgeLength 0.01, a
                            // vertex 0.004 from the plane qualifies and one 0.02 away does not.
                            if (Math.Abs(Vector3.Dot(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX - planePt, planeNormal)) < edgeLength)
                            {
                                bool pass = false;
                                // With neither filter set, every vertex on the plane qualifies.
                                // Otherwise the selected-only filter wins and needs at least one
                                // visible, selected polygon around the vertex. The unhidden-only
                                // filter needs at least one visible polygon.
                                if ((cutOnUnhiddenPolyOnly == false) && (cutOnSelectedPolyOnly == false))
                                {
                                    pass = true;
                                }
                                else
                                {//see if valid candidate
                                    ArrayList polyArray = BaseVertex.GetAllPolysFromSmoothGroups(v);
                                    foreach (Polygon p in polyArray)
                                    {
                                        if (cutOnSelectedPolyOnly == true)
                                        {
                                            if (p.hidden == false && p.selected == true)
                                            {
                                                pass = true;
                                                break;
                                            }
                                        }
                                        else if (cutOnUnhiddenPolyOnly == true)
                                        {
                                            if (p.hidden == false)
                                            {
                                                pass = true;
                                                break;
                                            }
                                        }
                                    }
                                }

                                if (pass == true)
                                {
                                    if (SplitPivotVertex(component, v))
                                    {
                                        meshCut = true;
                                    }
                                }
                            }
                        }
                    }

                    // Tidies the component's subobject arrays after carving and splitting, before
                    // the retopo projection reads ar_Vertexs.
                    component.TidyUpSubobjectArrays();

                    //project the new vertices onto the retopo reference surface
                    if (component.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
                    {
                        // generalFlag is set on every vertex and then cleared on the vertices that
                        // existed at entry. The flagged vertices collected into affectedVerts are
                        // therefore those this slice created.
                        ArrayList affectedVerts = new ArrayList();
                        foreach (Vertex v in component.ar_Vertexs)
                        {
                            v.generalFlag = true;
                        }
                        foreach (Vertex cp in newVerts)
                        {
                            cp.generalFlag = false;
                        }
                        foreach (Vertex v in component.ar_Vertexs)
                        {
                            if (v.generalFlag == true)
                            {
                                affectedVerts.Add(v);
                            }
                        }

                        Matrix localMat = component.frame.CombinedTransformationMatrix;
                        Matrix invMat = iMat;

                        //need to tranform to worldspacepos
                        planePt = Vector3.TransformCoordinate(planePt, localMat);
                        planeNormal = My3DUtil.NormalizeVector3(Vector3.TransformNormal(planeNormal, localMat));

                        foreach (Vertex v in affectedVerts)
                        {
                            Vector3 worldVPos = BaseVertex.ComputeWorldPosition(v);
                            //orthoganize nrml
                            Vector3 worldNrml = Vector3.TransformNormal(BaseVertex.GetAverageNormal(v, false), localMat);
                            // Removes the normal's component along the plane normal, so the ray
                            // stays inside the cut plane. Example: a normal of (0.6, 0.8, 0)
                            // against a plane normal of (1, 0, 0) becomes (0, 0.8, 0), which
                            // normalizes to (0, 1, 0).
                            worldNrml = worldNrml - Vector3.Dot(worldNrml, planeNormal) * planeNormal;
                            worldNrml = My3DUtil.NormalizeVector3(worldNrml);
                            Vector3 retoPt;
                            // Casts a ray from the vertex's world position along the flattened
                            // normal. The vertex is moved only when the ray hits the retopo
                            // reference.
                            if (component.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(
                                worldVPos, worldNrml, out retoPt))
                            {
                                //make sure on plane
                                retoPt = retoPt - Vector3.Dot(retoPt - planePt, planeNormal) * planeNormal;
                                //find new local pos
                                Vector3 localVPos = Vector3.TransformCoordinate(retoPt, invMat);
                                // In component-space mode, the coordinate named by axisIndex is
                                // zeroed: 0 means X, 1 means Y, and any other value means Z.
                                if (usingComponentSpaceMatrix)
                                {
                                    if (axisIndex == 0)
                                    {
                                        localVPos.X = 0;
                                    }
                                    else if (axisIndex == 1)
                                    {
                                        localVPos.Y = 0;
                                    }
                                    else
                                    {
                                        localVPos.Z = 0;
                                    }
                                }
                                component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = localVPos;

                            }
                        }
                    }

                    //move the symmetry side to match 
                    if (meshCut)
                    {
                        // In symmetry mode, the side not carved is rebuilt from the side
                        // symPositive names.
                        if (inSymmetryMode)
                        {
                            RebuildSymmetrySide(component, symPositive);
                        }

                        // The mesh is refreshed unless the caller suppressed updates. The
                        // component is added to affectedComponents once, and only if that list is
                        // not null.
                        if (meshUpdatesuppressed == false)
                        {
                            component.UpdateMesh();
                        }

                        if (affectedComponents != null)
                        {
                            if (affectedComponents.Contains(component) == false)
                            {
                                affectedComponents.Add(component);
                            }
                        }
                    }
                    // Clears the cut data on the polygons cut here and the cutRoute on every edge,
                    // so the next cut starts without stale routes.
                    foreach (Polygon poly in cutpolygons)
                    {
                        component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts = null;
                        component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cut = false;
                    }
                    foreach (Edge ed in component.ar_Edges)
                    {
                        if (ed != null)
                        {
                            component.ar_EdgeModelingAidInfos[ed.edgeIndexInArray].cutRoute = null;
                        }
                    }
                    return meshCut;

                }
            }
        }

        /// <summary>
        /// Calls the three-argument overload with markSplitItemLink set to false.
        /// </summary>
        public static bool SplitPivotVertex(Component component, Vertex vertTemp)
        {
            return SplitPivotVertex(component, vertTemp, false);
        }
        /// <summary>
        /// Calls the four-argument overload with null as the last argument.
        /// </summary>
        public static bool SplitPivotVertex(Component component, Vertex vertTemp, bool markSplitItemLink)
        {
            return SplitPivotVertex(component, vertTemp, markSplitItemLink, null);
        }
    }
}
