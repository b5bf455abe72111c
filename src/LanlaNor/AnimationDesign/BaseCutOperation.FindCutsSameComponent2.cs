/*
 * Builds the ordered cut-point list for a cut across one component, from the initial element
 * (vertex, edge position or polygon point) to the element under the cursor, and stores it in the
 * cutPoints field. Neighbouring elements are joined directly with two points. Otherwise a cutting
 * plane is derived from the two end points and a direction: a given one, averaged surface normals,
 * or the eye. Polygons are then cut from a start polygon at the cursor element, and routes are
 * grown. One route linking both ends is picked or assembled, and a closed loop is split by
 * visibility. The result is oriented, patched at edge ends and dropped if under two points; if an
 * attempt gives nothing, a second under-cursor candidate is tried.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class BaseCutOperation : BaseModelingOperation
    {
        /// <summary>
        /// Reads the initial and under-cursor fields and leaves its answer in cutPoints. It may
        /// also set currentCutPointsOrderReversed and the ExtraCutVertex fields, and may overwrite
        /// underCursorVertex or underCursorEdge. x and y are only used to build a cursor ray.
        /// excludedVertFlags is handed unchanged to CutPolygon.
        /// </summary>
        private void FindCutsSameComponent2(float x, float y, bool useGeoNormal, ReferenceVector3 vDirIn, bool[] excludedVertFlags, bool canGetShortcut)
        {

            Vector3 vCursorNearPt = Vector3.Zero;
            Vector3 vCursorDirection = Vector3.Zero;

            // Shortcut when both ends are vertices joined by one of the initial vertex's edges:
            // the cut runs along that edge, so two vertex cut points are enough. Returning here
            // skips routing and leaves the component's route-cut info untouched.
            if (initialVertex != null && underCursorVertex != null)
            {
                foreach (Edge edg in initialVertex.GetEdgeArray())
                {
                    if (edg.GetVertA() == underCursorVertex || edg.GetVertB() == underCursorVertex)
                    {
                        cutPoints = new ArrayList();
                        ModelDesigner.CutPoint cp1 = new ModelDesigner.CutPoint();
                        cp1.vertex = initialVertex;
                        ModelDesigner.CutPoint cp2 = new ModelDesigner.CutPoint();
                        cp2.vertex = underCursorVertex;
                        cutPoints.Add(cp1);
                        cutPoints.Add(cp2);
                        return;
                    }
                }
            }

            // Shortcut when the initial vertex is an end of the edge under the cursor: the cut
            // stays on that edge. It goes from the vertex to the point at underCursorEdgePos, so
            // no polygon routing is needed.
            if (initialVertex != null && underCursorEdge != null)
            {
                if (initialVertex == underCursorEdge.GetVertA() || initialVertex == underCursorEdge.GetVertB())
                {
                    cutPoints = new ArrayList();
                    ModelDesigner.CutPoint cp1 = new ModelDesigner.CutPoint();
                    cp1.vertex = initialVertex;
                    ModelDesigner.CutPoint cp2 = new ModelDesigner.CutPoint();
                    cp2.edge = underCursorEdge;
                    cp2.edgePosition = underCursorEdgePos;
                    cutPoints.Add(cp1);
                    cutPoints.Add(cp2);
                    return;
                }
            }

            // Mirror of the previous case: the cut starts at initialEdgePos on the initial edge
            // and ends at one of that edge's own vertices under the cursor.
            if (underCursorVertex != null && initialEdge != null)
            {
                if (underCursorVertex == initialEdge.GetVertA() || underCursorVertex == initialEdge.GetVertB())
                {
                    cutPoints = new ArrayList();
                    ModelDesigner.CutPoint cp1 = new ModelDesigner.CutPoint();
                    cp1.edge = initialEdge;
                    cp1.edgePosition = initialEdgePos;
                    ModelDesigner.CutPoint cp2 = new ModelDesigner.CutPoint();
                    cp2.vertex = underCursorVertex;
                    cutPoints.Add(cp1);
                    cutPoints.Add(cp2);
                    return;
                }
            }

            // Both ends lie on the same edge, so the cut is the two edge positions on it. The
            // order is initial first, then under cursor, whatever their relative positions along
            // the edge.
            if (initialEdge != null && initialEdge == underCursorEdge)
            {
                cutPoints = new ArrayList();
                ModelDesigner.CutPoint cp1 = new ModelDesigner.CutPoint();
                cp1.edge = initialEdge;
                cp1.edgePosition = initialEdgePos;
                ModelDesigner.CutPoint cp2 = new ModelDesigner.CutPoint();
                cp2.edge = underCursorEdge;
                cp2.edgePosition = underCursorEdgePos;
                cutPoints.Add(cp1);
                cutPoints.Add(cp2);
                return;
            }


            // The component to cut is taken from the first initial element that is set, checked as
            // vertex, then edge, then polygon. All later position lookups and matrix inversions
            // use this component.
            Component outIntersectionComponent = null;

            if (initialVertex != null)
            {
                outIntersectionComponent = initialVertex.component;
            }
            else if (initialEdge != null)
            {
                outIntersectionComponent = initialEdge.component;
            }
            else if (initialPoly != null)
            {
                outIntersectionComponent = initialPoly.component;
            }

            // With no initial element there is nothing to cut from. cutPoints is left as it was,
            // and the final ClearRouteCutInfo is not reached.
            if (outIntersectionComponent == null)
            {
                return;
            }

            // Route-cut state on the component is reset before routing starts. It is reset again
            // after each local attempt, in the exception handler and at the end of the method, so
            // no stale route data stays between calls.
            Component.ClearRouteCutInfo(outIntersectionComponent);

            // Set when an attempt finds a start cut but ends with no cut points. Only then does
            // the second pass of the side loop run, using the alternate under-cursor element.
            bool cannnotCutOnOneSide = false;

            // At most two passes. Pass 0 uses the primary under-cursor element. Pass 1 runs only
            // after a failed pass and only if a second vertex or edge candidate exists. A polygon
            // under the cursor has no second candidate, so pass 1 stops there.
            for (int side = 0; side < 2; side++)
            {
                if (side == 1)
                {
                    if (!cannnotCutOnOneSide)
                    {
                        break;
                    }
                    else if (underCursorVertex != null && underCursorVertexSecond != null)
                    {
                        // The swap writes the field itself, so after this method returns,
                        // underCursorVertex holds the second candidate. Later reads of the field
                        // see that value too.
                        underCursorVertex = underCursorVertexSecond;
                    }
                    else if (underCursorEdge != null && underCursorEdgeSecond != null)
                    {
                        // The edge and its position are swapped together so that
                        // underCursorEdgePos always matches the edge it parametrises.
                        underCursorEdge = underCursorEdgeSecond;
                        underCursorEdgePos = underCursorEdgePosSecond;
                    }
                    else
                    {
                        break;
                    }
                }

                if (initialVertex != null || initialEdge != null || initialPoly != null)
                {
                    if (underCursorVertex != null || underCursorEdge != null || underCursorPoly != null)
                    {
                        Vector3 vCutDirectionA;

                        Vector3 vInitPoint;
                        // vInitPoint is a position in the component's local space, read from its
                        // vertex geometry array. For an edge, the component comes from the edge's
                        // first vertex rather than the edge itself.
                        if (initialVertex != null)
                        {
                            outIntersectionComponent = initialVertex.component;
                            vInitPoint = initialVertex.component.ar_VertexGeometryInfos[initialVertex.vertexIndexInArray].vPos_XXX;
                        }
                        else if (initialEdge != null)
                        {
                            outIntersectionComponent = initialEdge.GetVertA().component;

                            Vertex vtA = (Vertex)initialEdge.GetVertA();
                            Vertex vtB = (Vertex)initialEdge.GetVertB();

                            // Linear interpolation along the edge: A + t*(B - A). With A=(0,0,0),
                            // B=(4,0,0) and initialEdgePos=0.25, this gives (1,0,0). t=0 is vertex
                            // A and t=1 is vertex B.
                            vInitPoint = vtA.component.ar_VertexGeometryInfos[vtA.vertexIndexInArray].vPos_XXX
                            + initialEdgePos * (vtB.component.ar_VertexGeometryInfos[vtB.vertexIndexInArray].vPos_XXX -
                            vtA.component.ar_VertexGeometryInfos[vtA.vertexIndexInArray].vPos_XXX);
                        }
                        else
                        {
                            outIntersectionComponent = initialPoly.component;
                            vInitPoint = initialPolyPt;
                        }

                        Vector3 vFinalPt;
                        // The end point is found the same way as the initial one: a vertex
                        // position, an interpolated edge position, or the stored polygon point.
                        if (underCursorVertex != null)
                        {
                            vFinalPt = underCursorVertex.component.ar_VertexGeometryInfos[underCursorVertex.vertexIndexInArray].vPos_XXX;
                        }
                        else if (underCursorEdge != null)
                        {
                            Vertex vtA = (Vertex)underCursorEdge.GetVertA();
                            Vertex vtB = (Vertex)underCursorEdge.GetVertB();
                            // Same interpolation for the under-cursor edge. underCursorEdgePos=0.5
                            // gives the edge midpoint.
                            vFinalPt = vtA.component.ar_VertexGeometryInfos[vtA.vertexIndexInArray].vPos_XXX
                            + underCursorEdgePos * (vtB.component.ar_VertexGeometryInfos[vtB.vertexIndexInArray].vPos_XXX -
                            vtA.component.ar_VertexGeometryInfos[vtA.vertexIndexInArray].vPos_XXX);
                        }
                        else
                        {
                            vFinalPt = underCursorPolyPt;
                        }

                        // vCutDirectionA is the normal of the cutting plane. Every branch below
                        // builds it as a cross product involving the segment between the two end
                        // points, so the plane always contains that segment.
                        if (vDirIn != null)
                        {
                            // The plane contains both the given direction and the segment. For
                            // example, vDirIn=(0,0,1) and segment (1,0,0) give the normal (0,1,0),
                            // so the cut lies in the XZ plane.
                            vCutDirectionA = Vector3.Cross(vDirIn.v, (vFinalPt - vInitPoint));
                        }
                        else if (useGeoNormal)
                        {
                            // do special calcs

                            Vector3 vNormalA = Vector3.Zero;
                            // Each end contributes a surface normal from its kind of element: the
                            // vertex average normal, the edge normal, or the polygon average
                            // normal. An element that is missing leaves a zero vector.
                            if (initialVertex != null)
                            {
                                vNormalA = initialVertex.GetAverageNormal(false);
                            }
                            else if (initialEdge != null)
                            {
                                vNormalA = initialEdge.GetNormal();
                            }
                            else if (initialPoly != null)
                            {
                                vNormalA = initialPoly.GetAverageNormal();
                            }


                            Vector3 vNormalB = Vector3.Zero;
                            if (underCursorVertex != null)
                            {
                                vNormalB = underCursorVertex.GetAverageNormal(false);
                            }
                            else if (underCursorEdge != null)
                            {
                                vNormalB = underCursorEdge.GetNormal();
                            }
                            else if (underCursorPoly != null)
                            {
                                vNormalB = underCursorPoly.GetAverageNormal();
                            }

                            // Both normals are normalized before adding, so each end has equal
                            // weight regardless of length. The plane then contains the segment and
                            // the blended normal, so the cut follows the surface between the two
                            // ends. Opposite normals add to zero, which gives a zero cross
                            // product.
                            vCutDirectionA = Vector3.Cross((vInitPoint - vFinalPt), My3DUtil.NormalizeVector3(vNormalA) + My3DUtil.NormalizeVector3(vNormalB));
                        }
                        else if ((underCursorVertex != null) ||
                                 (underCursorEdge != null) ||
                                 (underCursorPoly != null))
                        {
                            // get raw perspective cut direction
                            if (graphicWindow.orthographicView)
                            {
                                // In an orthographic view, the eye point and look-at point are
                                // moved into the component's local space with the inverse combined
                                // frame matrix. This is needed because vInitPoint and vFinalPt are
                                // in local space.
                                Vector3 vNearPt = graphicWindow.vEyePt;
                                vNearPt = Vector3.TransformCoordinate(vNearPt, Matrix.Invert(outIntersectionComponent.frame.CombinedTransformationMatrix));

                                Vector3 vKeyDir = graphicWindow.vEyeLookAtPt;
                                vKeyDir = Vector3.TransformCoordinate(vKeyDir, Matrix.Invert(outIntersectionComponent.frame.CombinedTransformationMatrix));

                                // The plane contains the segment and the view direction from the
                                // eye to the look-at point, so it shows as a straight line on
                                // screen in orthographic projection.
                                vCutDirectionA = Vector3.Cross((vInitPoint - vFinalPt), (vKeyDir - vNearPt));
                            }
                            else
                            {
                                // In perspective, the plane passes through the eye (in local
                                // space) and both end points: cross(eye - init, final - init). It
                                // therefore projects to the straight screen line between the two
                                // points.
                                vCutDirectionA = Vector3.Cross(Vector3.TransformCoordinate(graphicWindow.vEyePt, Matrix.Invert(outIntersectionComponent.frame.CombinedTransformationMatrix)) - vInitPoint, vFinalPt - vInitPoint);
                            }
                        }
                        else
                        {
                            // get initial screen cut direction
                            graphicWindow.cursorClerk.GetCursorPtAndDirInWorldSpace(x, y, out vCursorNearPt, out vCursorDirection);

                            // The cursor ray is moved into local space: the origin with
                            // TransformCoordinate, the direction with TransformNormal, so the
                            // matrix's translation does not shift the direction.
                            vCursorNearPt = Vector3.TransformCoordinate(vCursorNearPt, Matrix.Invert(outIntersectionComponent.frame.CombinedTransformationMatrix));
                            vCursorDirection = Vector3.TransformNormal(vCursorDirection, Matrix.Invert(outIntersectionComponent.frame.CombinedTransformationMatrix));

                            // The plane contains the initial point and the whole cursor ray.
                            vCutDirectionA = Vector3.Cross((vInitPoint - vCursorNearPt), vCursorDirection);
                        }

                        // If the normal is degenerate, for example from collinear inputs, and
                        // normalizes to the zero vector, the check below skips all routing. The
                        // method then only clears route info.
                        vCutDirectionA = My3DUtil.NormalizeVector3(vCutDirectionA);

                        // get all polys that will be cut

                        if (vCutDirectionA != Vector3.Zero)
                        {

                            // try to cut all polys
                            Vector3 vPt = vInitPoint;

                            // Optional list that restricts which polygons may be cut. It is passed
                            // to CutPolygon and used to filter sharedPolys. Here it is null, so
                            // the reset and filter below take their unrestricted paths.
                            ArrayList allPolyList = null;

                            if (allPolyList != null)
                            {
                                foreach (Polygon pl in allPolyList)
                                {
                                    outIntersectionComponent.ar_PolygonModelingAidInfos[pl.polyIndexInArray].cuts = null;
                                    outIntersectionComponent.ar_PolygonModelingAidInfos[pl.polyIndexInArray].cut = false;
                                }
                            }
                            else
                            {
                                // Every polygon's cut list and cut flag are reset, so cuts from an
                                // earlier attempt are not read later as start cuts or route
                                // members.
                                for (int i = 0; i < outIntersectionComponent.ar_Polys.Length; i++)
                                {
                                    outIntersectionComponent.ar_PolygonModelingAidInfos[i].cuts = null;
                                    outIntersectionComponent.ar_PolygonModelingAidInfos[i].cut = false;
                                }
                            }

                            // Collects the polygons touching the under-cursor element. The first
                            // one becomes the polygon where cutting starts, and all of them are
                            // searched for the start cut.
                            ArrayList sharedPolys = new ArrayList();

                            if (underCursorVertex != null)
                            {
                                // A vertex contributes every polygon from its smoothing groups,
                                // not just one face.
                                sharedPolys = underCursorVertex.GetAllPolysFromSmoothGroups();
                            }
                            else if (underCursorEdge != null)
                            {
                                // An edge gives up to two polygons. A null side, such as on an
                                // open border, is skipped.
                                if (underCursorEdge.GetPolyA() != null)
                                {
                                    sharedPolys.Add(underCursorEdge.GetPolyA());
                                }

                                if (underCursorEdge.GetPolyB() != null)
                                {
                                    sharedPolys.Add(underCursorEdge.GetPolyB());
                                }
                            }
                            else if (underCursorPoly != null)
                            {
                                sharedPolys.Add(underCursorPoly);
                            }

                            // Drops shared polygons that are outside the restriction list, so the
                            // start polygon and the start-cut search stay inside the allowed
                            // region.
                            if (allPolyList != null)
                            {
                                ArrayList removeList = new ArrayList();

                                foreach (Polygon pl in sharedPolys)
                                {
                                    if (!allPolyList.Contains(pl))
                                    {
                                        removeList.Add(pl);
                                    }
                                }

                                foreach (Polygon pl in removeList)
                                {
                                    sharedPolys.Remove(pl);
                                }
                            }

                            // The first shared polygon is where CutPolygon starts. The cast reads
                            // element 0 directly, so sharedPolys is expected to be non-empty here.
                            Polygon startPi = (Polygon)sharedPolys[0];

                            if (startPi != null)
                            {
                                // Any exception during routing is caught below: the error text is
                                // set, route info is cleared and cutPoints becomes null.
                                try
                                {
                                    // Up to two local attempts. The second passes true as the
                                    // final flag to IntegrateCutPoints and GrowCutRouteNew. A
                                    // chosen route ends the loop through breakOut, but a result
                                    // with no cut points moves on to the next attempt.
                                    for (int localSide = 0; localSide < 2; localSide++)
                                    {

                                        bool breakOut = false;

                                        // Receives the polygons cut in this attempt. CutPolygon
                                        // adds to it and IntegrateCutPoints then processes it.
                                        ArrayList localCutPolys = new ArrayList();

                                        // cut the single poly, start a routing
                                        CutPolygon(vPt, vCutDirectionA, startPi, localCutPolys, excludedVertFlags, allPolyList, null);

                                        // The per-polygon cuts lists that the search below reads
                                        // are expected to be filled by CutPolygon and this
                                        // integration step.
                                        Util.IntegrateCutPoints(localCutPolys, (localSide == 1));

                                        {
                                            // startCut is the first cut on a shared polygon that
                                            // IsStartPolyCut_UnderCursor accepts and that has more
                                            // than one cut point. startCutFill only remembers the
                                            // last accepted cut of any size.
                                            ModelDesigner.PolygonCut startCut = null;
                                            ModelDesigner.PolygonCut startCutFill = null;

                                            // look for start cut route
                                            foreach (Polygon pl in sharedPolys)
                                            {
                                                // Polygons the cut never reached have a null cuts
                                                // list and are skipped.
                                                if (outIntersectionComponent.ar_PolygonModelingAidInfos[pl.polyIndexInArray].cuts != null)
                                                {
                                                    foreach (ModelDesigner.PolygonCut plC in outIntersectionComponent.ar_PolygonModelingAidInfos[pl.polyIndexInArray].cuts)
                                                    {
                                                        if (IsStartPolyCut_UnderCursor(plC))
                                                        {
                                                            startCutFill = plC;

                                                            // A single-point cut cannot seed a route, so the
                                                            // search keeps going until it finds a cut with at
                                                            // least two points.
                                                            if (plC.cutPoints.Count > 1)
                                                            {
                                                                startCut = plC;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }

                                                if (startCut != null)
                                                {
                                                    break;
                                                }
                                            }

                                            // Without a start cut, no route is grown in this
                                            // attempt, and the code goes on to the ordering and
                                            // patching steps with whatever cutPoints holds.
                                            if (startCut != null)
                                            {
                                                ArrayList localRouteList = new ArrayList();
                                                // The route is grown from the first point of the
                                                // start cut. The Count > 0 test below is always met,
                                                // since startCut was only taken with more than one
                                                // point.
                                                var cutStartPt = (ModelDesigner.CutPoint)startCut.cutPoints[0];

                                                // grow the start route
                                                if (startCut.cutPoints.Count > 0)
                                                {
                                                    ModelDesigner.CutRoute cr = new ModelDesigner.CutRoute();
                                                    localRouteList.Add(cr);

                                                    ModelDesigner.CutPoint cpOut = null;

                                                    // GrowCutRouteNew fills cr and receives
                                                    // localRouteList too, so it may add more routes to
                                                    // that list. The loops below scan every route in it.
                                                    Util.GrowCutRouteNew(cutStartPt, null, true, true, cr, localRouteList,
                                                        false, ref cpOut, true, (localSide == 1));

                                                }

                                                // First choice: a closed route holding both the
                                                // initial cut point and the under-cursor cut point.
                                                // tempInitCutPt and tempUnderCursorCutPt keep those
                                                // two points for splitting and ordering later.
                                                ModelDesigner.CutRoute closedCutRoute = null;

                                                ModelDesigner.CutPoint tempInitCutPt;
                                                ModelDesigner.CutPoint tempUnderCursorCutPt;

                                                tempInitCutPt = null;
                                                tempUnderCursorCutPt = null;

                                                foreach (ModelDesigner.CutRoute cr in localRouteList)
                                                {
                                                    if (cr.closed)
                                                    {
                                                        tempInitCutPt = FindInitialCutPoint(cr.cutPoints);
                                                        tempUnderCursorCutPt = FindUnderCursorCutPoint(cr.cutPoints);

                                                        if (tempInitCutPt != null && tempUnderCursorCutPt != null)
                                                        {
                                                            closedCutRoute = cr;
                                                            break;
                                                        }
                                                    }
                                                }

                                                // With no closed route, open routes are sorted. One
                                                // that holds both ends is used directly. Otherwise,
                                                // routes holding only the start or only the end are
                                                // kept for merging in pairs.
                                                if (closedCutRoute == null)
                                                {
                                                    // Parallel lists: startRouteListPtA and
                                                    // endRouteListPtA hold the routes, while
                                                    // startRouteListA and endRouteListA hold the
                                                    // matching initial or under-cursor cut point at the
                                                    // same index.
                                                    ArrayList startRouteListA = new ArrayList();
                                                    ArrayList startRouteListPtA = new ArrayList();
                                                    ArrayList endRouteListA = new ArrayList();
                                                    ArrayList endRouteListPtA = new ArrayList();
                                                    ModelDesigner.CutRoute tempClosed = null;

                                                    // Only open routes are looked at here. A closed
                                                    // route without both ends was already passed over
                                                    // above.
                                                    foreach (ModelDesigner.CutRoute cr in localRouteList)
                                                    {
                                                        if (!cr.closed)
                                                        {
                                                            // one or the other
                                                            var startCandidate = FindInitialCutPoint(cr.cutPoints);
                                                            var endCandidate = FindUnderCursorCutPoint(cr.cutPoints);

                                                            // When both ends sit in one polygon, the route is
                                                            // cut down to just those two points, so the cut runs
                                                            // straight across that polygon.
                                                            if (startCandidate != null && endCandidate != null)
                                                            {
                                                                // route contains both ends
                                                                if (initialPoly != null && initialPoly == underCursorPoly)
                                                                {
                                                                    cr.cutPoints.Clear();
                                                                    cr.cutPoints.Add(startCandidate);
                                                                    cr.cutPoints.Add(endCandidate);
                                                                }

                                                                tempInitCutPt = startCandidate;
                                                                tempUnderCursorCutPt = endCandidate;
                                                                tempClosed = cr;
                                                                break;
                                                            }

                                                            // A route holding both ends has already broken out
                                                            // of the loop, so each remaining route is filed as a
                                                            // start route or an end route, never both.
                                                            if (startCandidate != null)
                                                            {
                                                                startRouteListPtA.Add(cr);
                                                                startRouteListA.Add(startCandidate);
                                                            }
                                                            else if (endCandidate != null)
                                                            {
                                                                endRouteListPtA.Add(cr);
                                                                endRouteListA.Add(endCandidate);
                                                            }
                                                        }
                                                    }

                                                    // This test is always true here, because
                                                    // closedCutRoute was checked just before. The block
                                                    // writes each route's points to the window's
                                                    // test-point lists for display, then builds the
                                                    // closed route.
                                                    if (closedCutRoute == null)
                                                    {
                                                        foreach (ModelDesigner.CutRoute cr in localRouteList)
                                                        {
                                                            for (int i = 0; i < cr.cutPoints.Count; i++)
                                                            {
                                                                ModelDesigner.CutPoint testCp = (ModelDesigner.CutPoint)cr.cutPoints[i];

                                                                // Each point is labelled with its index in angle
                                                                // brackets at its world position, so the route order
                                                                // can be seen in the view.
                                                                AnimationDesignGraphicWindow.testPointStrings.Add(new AnimationDesignGraphicWindow.TestPointString(
                                                                    ModelDesigner.CutPoint.GetWorldPosition(testCp), "<" + i + ">"));
                                                            }

                                                            foreach (ModelDesigner.CutPoint cp2 in cr.cutPoints)
                                                            {
                                                                // Points are stored in world space by transforming
                                                                // local positions with the component's combined
                                                                // frame matrix.
                                                                ModelDesigner.testPts.Add(Vector3.TransformCoordinate(
                                                                    ModelDesigner.CutPoint.GetPosition(cp2),
                                                                    outIntersectionComponent.frame.CombinedTransformationMatrix));
                                                            }
                                                        }

                                                        // Copies the stretch of the route from whichever end
                                                        // comes first up to the other, both included. For
                                                        // example, [p0,S,p2,p3,E,p5] becomes [S,p2,p3,E].
                                                        if (tempClosed != null)
                                                        {
                                                            closedCutRoute = new ModelDesigner.CutRoute();

                                                            bool gotStart = false;
                                                            // The first endpoint match sets gotStart, and the
                                                            // check below adds that point. The second match adds
                                                            // itself and stops, so points outside the stretch
                                                            // are never copied.
                                                            foreach (ModelDesigner.CutPoint tpPt in tempClosed.cutPoints)
                                                            {
                                                                if (tpPt == tempInitCutPt || tpPt == tempUnderCursorCutPt)
                                                                {
                                                                    if (!gotStart)
                                                                    {
                                                                        gotStart = true;
                                                                    }
                                                                    else
                                                                    {
                                                                        closedCutRoute.cutPoints.Add(tpPt);
                                                                        break;
                                                                    }
                                                                }

                                                                if (gotStart)
                                                                {
                                                                    closedCutRoute.cutPoints.Add(tpPt);
                                                                }

                                                                // When the initial and under-cursor cut points are
                                                                // the same point, the copy stops after it, giving a
                                                                // one-point route.
                                                                if (tpPt == tempInitCutPt && tpPt == tempUnderCursorCutPt)
                                                                {
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // this is a merging of an end route and a start route
                                                            ModelDesigner.CutRoute mergePointRoute = null;
                                                            // Together with mergePointRoute, this holds the
                                                            // start route and end route chosen for merging.
                                                            // tempInitCutPt and tempUnderCursorCutPt are set to
                                                            // their endpoints.
                                                            ModelDesigner.CutRoute endMergeRoute = null;

                                                            // Tries each start route with each end route in
                                                            // order. The first acceptable pair wins. If either
                                                            // list is empty, nothing is merged and
                                                            // closedCutRoute stays null.
                                                            for (int a = 0; a < startRouteListPtA.Count; a++)
                                                            {
                                                                ModelDesigner.CutRoute startRoute = (ModelDesigner.CutRoute)startRouteListPtA[a];

                                                                for (int b = 0; b < endRouteListPtA.Count; b++)
                                                                {
                                                                    ModelDesigner.CutRoute endRoute = (ModelDesigner.CutRoute)endRouteListPtA[b];

                                                                    // A pair is rejected only when both routes hold the
                                                                    // same point at the same index i (from 1 on) before
                                                                    // either route reaches its endpoint. Running past
                                                                    // either route's length, or reaching an endpoint
                                                                    // first, counts as acceptable.
                                                                    bool breakOutForIntersectionPoint = true;

                                                                    // Index 0 is skipped, since both routes grow from
                                                                    // the same start cut point and would always match
                                                                    // there.
                                                                    for (int i = 1; i < startRoute.cutPoints.Count; i++)
                                                                    {
                                                                        if (i > endRoute.cutPoints.Count - 1 ||
                                                                            i > startRoute.cutPoints.Count - 1)
                                                                        {

                                                                            break;
                                                                        }
                                                                        else if (startRoute.cutPoints[i] == startRouteListA[a])
                                                                        {
                                                                            break;
                                                                        }
                                                                        else if (endRoute.cutPoints[i] == endRouteListA[b])
                                                                        {
                                                                            break;
                                                                        }
                                                                        else if (startRoute.cutPoints[i] != endRoute.cutPoints[i])
                                                                        {
                                                                            continue;
                                                                        }
                                                                        else
                                                                        {
                                                                            breakOutForIntersectionPoint = false;
                                                                            break;
                                                                        }
                                                                    }

                                                                    // The pair is accepted, and its endpoints become the
                                                                    // ends used for orienting and splitting the route.
                                                                    if (breakOutForIntersectionPoint)
                                                                    {
                                                                        mergePointRoute = startRoute;
                                                                        endMergeRoute = endRoute;

                                                                        tempInitCutPt = (ModelDesigner.CutPoint)startRouteListA[a];
                                                                        tempUnderCursorCutPt = (ModelDesigner.CutPoint)endRouteListA[b];

                                                                        break;
                                                                    }
                                                                }

                                                                if (mergePointRoute != null)
                                                                {
                                                                    break;
                                                                }
                                                            }

                                                            // Joins the two routes into one path. The start
                                                            // route is walked backwards from the initial cut
                                                            // point to its index 0, then the end route forwards
                                                            // up to the under-cursor point. For example,
                                                            // [s0,a,S] and [s0,b,E] give [S,a,s0,b,E].
                                                            if (mergePointRoute != null)
                                                            {
                                                                closedCutRoute = new ModelDesigner.CutRoute();

                                                                bool gotStart = false;
                                                                // Points after the initial cut point in the start
                                                                // route are skipped. Copying only begins once
                                                                // tempInitCutPt is met going backwards.
                                                                for (int a = mergePointRoute.cutPoints.Count - 1; a > -1; a--)
                                                                {
                                                                    if (mergePointRoute.cutPoints[a] == tempInitCutPt)
                                                                    {
                                                                        gotStart = true;
                                                                    }

                                                                    if (!gotStart)
                                                                    {
                                                                        continue;
                                                                    }

                                                                    closedCutRoute.cutPoints.Add(mergePointRoute.cutPoints[a]);
                                                                }

                                                                // The end route's copy of the start route's first
                                                                // point is skipped, so the shared seed appears once.
                                                                // The copy stops after tempUnderCursorCutPt.
                                                                for (int a = 0; a < endMergeRoute.cutPoints.Count; a++)
                                                                {
                                                                    if (endMergeRoute.cutPoints[a] != mergePointRoute.cutPoints[0])
                                                                    {
                                                                        closedCutRoute.cutPoints.Add(endMergeRoute.cutPoints[a]);
                                                                    }

                                                                    if (endMergeRoute.cutPoints[a] == tempUnderCursorCutPt)
                                                                    {
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // A closed loop holding both ends gives two possible
                                                // cuts between them, so it is split into two arcs
                                                // and one is chosen. An open or merged route is used
                                                // as it is.
                                                if (closedCutRoute != null)
                                                {
                                                    ModelDesigner.CutRoute routeToUse = null;

                                                    if (closedCutRoute.closed)
                                                    {
                                                        // Each arc holds both ends. A runs from the first
                                                        // endpoint met to the second, and B runs from the
                                                        // second endpoint round to the first.
                                                        ModelDesigner.CutRoute cutRouteA = new ModelDesigner.CutRoute();
                                                        ModelDesigner.CutRoute cutRouteB = new ModelDesigner.CutRoute();

                                                        bool a = false;
                                                        bool b = false;

                                                        // Walking up to twice the loop length, with modulo
                                                        // wrap-around, lets arc B continue past the list's
                                                        // end. Example: [p0,S,p2,E,p4] gives A=[S,p2,E] and
                                                        // B=[E,p4,p0,S].
                                                        for (int pt = 0; pt < closedCutRoute.cutPoints.Count * 2; pt++)
                                                        {
                                                            ModelDesigner.CutPoint ptH = (ModelDesigner.CutPoint)closedCutRoute.cutPoints[pt % closedCutRoute.cutPoints.Count];

                                                            if (a && !b)
                                                            {
                                                                cutRouteA.cutPoints.Add(ptH);
                                                            }
                                                            else if (b)
                                                            {
                                                                cutRouteB.cutPoints.Add(ptH);
                                                            }

                                                            // If both ends are the same point, each arc is just
                                                            // that point, and the rest of the loop is ignored.
                                                            if (ptH == tempInitCutPt && ptH == tempUnderCursorCutPt)
                                                            {
                                                                cutRouteA.cutPoints.Clear();
                                                                cutRouteA.cutPoints.Add(ptH);
                                                                cutRouteB.cutPoints.Clear();
                                                                cutRouteB.cutPoints.Add(ptH);
                                                                break;
                                                            }
                                                            else if (ptH == tempInitCutPt || ptH == tempUnderCursorCutPt)
                                                            {
                                                                if (!a)
                                                                {
                                                                    a = true;
                                                                    cutRouteA.cutPoints.Add(ptH);
                                                                }
                                                                else
                                                                {
                                                                    if (b)
                                                                    {
                                                                        break;
                                                                    }

                                                                    b = true;
                                                                    cutRouteB.cutPoints.Add(ptH);
                                                                }
                                                            }
                                                        }

                                                        float totalA;
                                                        float farA;
                                                        float minDistA;

                                                        // Each arc is scored with GetCutRouteVisibleRate.
                                                        // The choice below compares only the total and far
                                                        // values.
                                                        GetCutRouteVisibleRate(cutRouteA, out totalA, out farA, out minDistA);

                                                        float totalB;
                                                        float farB;
                                                        float minDistB;

                                                        GetCutRouteVisibleRate(cutRouteB, out totalB, out farB, out minDistB);

                                                        // choose split with least amount of visible surface within eyept range

                                                        bool a_IfCutRouteAisCloser;

                                                        // Totals that differ by more than 0.1 decide: A is
                                                        // taken when totalA is larger, for example 3.0
                                                        // against 2.5. With a closer gap, such as 1.02
                                                        // against 1.0, the arc with the smaller far value is
                                                        // taken.
                                                        if (Math.Abs(totalA - totalB) > 0.1f)
                                                        {
                                                            a_IfCutRouteAisCloser = (totalA > totalB);
                                                        }
                                                        else
                                                        {
                                                            a_IfCutRouteAisCloser = (farA < farB);
                                                        }

                                                        if (a_IfCutRouteAisCloser)
                                                        {
                                                            routeToUse = cutRouteA;
                                                        }
                                                        else
                                                        {
                                                            routeToUse = cutRouteB;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A route from the open-route or merge paths is
                                                        // already bounded by the two ends and needs no
                                                        // split.
                                                        routeToUse = closedCutRoute;
                                                    }

                                                    // cpA and cpB are the first two points, and cpD and
                                                    // cpC the last two. They decide which end belongs to
                                                    // the initial element, and they supply the neighbour
                                                    // point for the extra polygon cut vertices.
                                                    if (routeToUse != null && routeToUse.cutPoints.Count > 1)
                                                    {
                                                        ModelDesigner.CutPoint cpA = (ModelDesigner.CutPoint)routeToUse.cutPoints[0];
                                                        ModelDesigner.CutPoint cpB = (ModelDesigner.CutPoint)routeToUse.cutPoints[1];
                                                        ModelDesigner.CutPoint cpD = (ModelDesigner.CutPoint)routeToUse.cutPoints[routeToUse.cutPoints.Count - 1];
                                                        ModelDesigner.CutPoint cpC = (ModelDesigner.CutPoint)routeToUse.cutPoints[routeToUse.cutPoints.Count - 2];

                                                        // Only ever set to true. A route whose end points
                                                        // match the expected order is kept as it is.
                                                        bool reverseCutRouteOrder = false;

                                                        if (initialPoly != null || underCursorPoly != null)
                                                        {

                                                            // When the initial polygon is at the first point,
                                                            // the order is correct. When it is at the last
                                                            // point, the route must be reversed. Either way, the
                                                            // end and its neighbour fill ExtraCutVertexC and
                                                            // ExtraCutVertexD.
                                                            if (initialPoly != null)
                                                            {
                                                                if (cpA.poly == initialPoly)
                                                                {
                                                                    SetPolygonCutPtExtraCutVertices(cpA, cpB, out ExtraCutVertexC, out ExtraCutVertexD);
                                                                }
                                                                else if (cpD.poly == initialPoly)
                                                                {
                                                                    reverseCutRouteOrder = true;
                                                                    SetPolygonCutPtExtraCutVertices(cpD, cpC, out ExtraCutVertexC, out ExtraCutVertexD);
                                                                }
                                                            }

                                                            // The under-cursor polygon should be at the last
                                                            // point, so finding it first means reversing. Its
                                                            // end fills ExtraCutVertexA and ExtraCutVertexB. If
                                                            // both polygon checks match, either one can turn
                                                            // reversal on.
                                                            if (underCursorPoly != null)
                                                            {
                                                                if (cpA.poly == underCursorPoly)
                                                                {
                                                                    reverseCutRouteOrder = true;
                                                                    SetPolygonCutPtExtraCutVertices(cpA, cpB, out ExtraCutVertexA, out ExtraCutVertexB);
                                                                }
                                                                else if (cpD.poly == underCursorPoly)
                                                                {
                                                                    SetPolygonCutPtExtraCutVertices(cpD, cpC, out ExtraCutVertexA, out ExtraCutVertexB);
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // With no polygon ends, the route is reversed when
                                                            // its first point is not the initial vertex. For an
                                                            // edge, it is reversed when the first point neither
                                                            // lies on the initial edge nor is one of that edge's
                                                            // vertices.
                                                            if (initialVertex != null)
                                                            {
                                                                if (cpA.vertex != initialVertex)
                                                                {
                                                                    reverseCutRouteOrder = true;
                                                                }
                                                            }
                                                            else if (initialEdge != null)
                                                            {
                                                                if (cpA.edge != initialEdge &&
                                                                    (cpA.vertex != initialEdge.GetVertA() &&
                                                                    cpA.vertex != initialEdge.GetVertB()))
                                                                {
                                                                    reverseCutRouteOrder = true;
                                                                }
                                                            }
                                                        }

                                                        // Records whether this result was reversed relative
                                                        // to the chosen route.
                                                        currentCutPointsOrderReversed = reverseCutRouteOrder;

                                                        // The reversed result is a new list. The unreversed
                                                        // one shares routeToUse's own list, which is why
                                                        // route clearing below compares by reference.
                                                        if (reverseCutRouteOrder)
                                                        {
                                                            cutPoints = new ArrayList();

                                                            for (int i = routeToUse.cutPoints.Count - 1; i > -1; i--)
                                                            {
                                                                cutPoints.Add(routeToUse.cutPoints[i]);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            cutPoints = routeToUse.cutPoints;
                                                        }
                                                    }
                                                    else if (routeToUse != null && routeToUse.cutPoints.Count == 1)
                                                    {
                                                        // A single-point route, where both ends are one
                                                        // point, is stored for now. The under-two-points
                                                        // check further down still removes it unless edge
                                                        // patching adds points.
                                                        cutPoints = routeToUse.cutPoints;
                                                    }

                                                    // Any chosen route ends the local attempts. The
                                                    // continue below skips this break when the result is
                                                    // empty.
                                                    breakOut = true;
                                                }

                                                // An empty result starts the next local attempt and
                                                // skips the cleanup and breakOut check below. It
                                                // also sets the flag that allows the outer pass with
                                                // the second under-cursor candidate.
                                                if (cutPoints == null || cutPoints.Count == 0)
                                                {
                                                    cannnotCutOnOneSide = true;
                                                    continue;
                                                }

                                                // Point lists of unused routes are cleared. The list
                                                // shared with cutPoints is kept by the reference
                                                // check, so the result is not emptied.
                                                foreach (ModelDesigner.CutRoute cr in localRouteList)
                                                {
                                                    if (cr.cutPoints != cutPoints)
                                                    {
                                                        cr.cutPoints.Clear();
                                                    }
                                                }

                                                localRouteList.Clear();
                                            }

                                            if (cutPoints != null && cutPoints.Count > 1)
                                            {
                                                // determine if list needs to be reversed
                                                Vector3 vistart = ModelDesigner.CutPoint.GetPosition(initialCutPt);
                                                // The result is reversed when its last point is
                                                // nearer to initialCutPt than its first. For
                                                // example, distances of 2 to the last and 5 to the
                                                // first cause a reversal.
                                                Vector3 vendstart = ModelDesigner.CutPoint.GetPosition((ModelDesigner.CutPoint)cutPoints[0]);
                                                Vector3 vundercursor = ModelDesigner.CutPoint.GetPosition((ModelDesigner.CutPoint)cutPoints[cutPoints.Count - 1]);

                                                float dist12 = (vendstart - vistart).Length();

                                                if ((vundercursor - vistart).Length() < dist12)
                                                {
                                                    ArrayList cpsCopy = new ArrayList();

                                                    for (int i = cutPoints.Count - 1; i > -1; i--)
                                                    {
                                                        cpsCopy.Add(cutPoints[i]);
                                                    }


                                                    cutPoints = cpsCopy;
                                                }
                                            }

                                            // The next two blocks adjust the ends when either end
                                            // of the cut lies on an edge, so the cut starts and
                                            // finishes at the edge position rather than just at a
                                            // vertex of that edge.
                                            if (cutPoints != null)
                                            {
                                                if (cutPoints.Count > 0)
                                                {
                                                    if (initialEdge != null || underCursorEdge != null)
                                                    {
                                                        // A single vertex point that is a vertex of the
                                                        // initial edge gets the initial edge position put in
                                                        // front. One on the under-cursor edge gets that
                                                        // position added after. This can give two or three
                                                        // points.
                                                        if (cutPoints.Count == 1)
                                                        {
                                                            ModelDesigner.CutPoint cpX = (ModelDesigner.CutPoint)cutPoints[0];

                                                            if (cpX.vertex != null)
                                                            {
                                                                if (initialEdge != null)
                                                                {
                                                                    if (cpX.vertex == initialEdge.GetVertA() || cpX.vertex == initialEdge.GetVertB())
                                                                    {
                                                                        ModelDesigner.CutPoint cpVA = new ModelDesigner.CutPoint();
                                                                        cpVA.edge = initialEdge;
                                                                        cpVA.edgePosition = initialEdgePos;
                                                                        cutPoints.Insert(0, cpVA);
                                                                    }
                                                                }

                                                                if (underCursorEdge != null && (cpX.vertex == underCursorEdge.GetVertA() || cpX.vertex == underCursorEdge.GetVertB()))
                                                                {
                                                                    ModelDesigner.CutPoint cpVB = new ModelDesigner.CutPoint();
                                                                    cpVB.edge = underCursorEdge;
                                                                    cpVB.edgePosition = underCursorEdgePos;
                                                                    cutPoints.Add(cpVB);
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Pass 0 handles the initial edge and pass 1 the
                                                            // under-cursor edge. An edge already carrying a cut
                                                            // point needs nothing, and a null edge is skipped as
                                                            // well.
                                                            for (int edgeIndex = 0; edgeIndex < 2; edgeIndex++)
                                                            {
                                                                Edge fixesEdge = edgeIndex == 0 ? initialEdge : underCursorEdge;

                                                                foreach (ModelDesigner.CutPoint cp in cutPoints)
                                                                {
                                                                    if (cp.edge == fixesEdge)
                                                                    {
                                                                        fixesEdge = null;
                                                                        break;
                                                                    }
                                                                }

                                                                if (fixesEdge != null)
                                                                {
                                                                    // Tries the first end, then the last. After the
                                                                    // first insertion for this edge, the rest are
                                                                    // skipped.
                                                                    for (int endIndex = 0; endIndex < 2; endIndex++)
                                                                    {
                                                                        // change initial point
                                                                        if (cutPoints.Count == 2 && edgeIndex != endIndex)
                                                                        {
                                                                            // With exactly two points, the initial edge is only
                                                                            // matched to the first point and the under-cursor
                                                                            // edge to the last, so one edge cannot patch both
                                                                            // ends.
                                                                            continue;
                                                                        }

                                                                        ModelDesigner.CutPoint cpX = (ModelDesigner.CutPoint)cutPoints[endIndex == 0 ? 0 : cutPoints.Count - 1];

                                                                        if (cpX.vertex != null)
                                                                        {
                                                                            if (cpX.vertex == fixesEdge.GetVertA() || cpX.vertex == fixesEdge.GetVertB())
                                                                            {
                                                                                bool needsExtra = false;

                                                                                // check for emedded route inside a route at end
                                                                                if (cutPoints.Count > 1)
                                                                                {
                                                                                    // When the end vertex and its neighbour are both
                                                                                    // vertices of the edge, the route runs along the
                                                                                    // edge at that end. The edge point is then put
                                                                                    // between them rather than outside.
                                                                                    ModelDesigner.CutPoint cpXX = (ModelDesigner.CutPoint)cutPoints[endIndex == 0 ? 1 : cutPoints.Count - 2];

                                                                                    if (cpXX.vertex != null)
                                                                                    {
                                                                                        if (cpXX.vertex == fixesEdge.GetVertA() || cpXX.vertex == fixesEdge.GetVertB())
                                                                                        {
                                                                                            // it's a route inside a route
                                                                                            needsExtra = true;
                                                                                        }
                                                                                    }
                                                                                }

                                                                                // The new point sits on the edge at the position of
                                                                                // the end it belongs to.
                                                                                ModelDesigner.CutPoint cpA = new ModelDesigner.CutPoint();
                                                                                cpA.edge = fixesEdge;
                                                                                cpA.edgePosition = edgeIndex == 0 ? initialEdgePos : underCursorEdgePos;

                                                                                // Example: [V1,V2,X] with initial edge V1–V2 gives
                                                                                // [V1,E,V2,X]. When the neighbour is not on the
                                                                                // edge, E goes outside, as in [E,V1,X].
                                                                                if (needsExtra)
                                                                                {
                                                                                    if (endIndex == 0)
                                                                                    {
                                                                                        cutPoints.Insert(1, cpA);
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        cutPoints.Insert(cutPoints.Count - 1, cpA);
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    if (endIndex == 0)
                                                                                    {
                                                                                        cutPoints.Insert(0, cpA);
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        cutPoints.Add(cpA);
                                                                                    }
                                                                                }

                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // Removes an end vertex that lies on an edge whose
                                                // cut point is right next to it. For example,
                                                // [V1,E,V2,X] becomes [E,V2,X], so the cut starts at
                                                // the edge position.
                                                if (cutPoints.Count > 1)
                                                {
                                                    for (int edgeIndex = 0; edgeIndex < 2; edgeIndex++)
                                                    {
                                                        Edge fixesEdge = edgeIndex == 0 ? initialEdge : underCursorEdge;

                                                        if (fixesEdge != null)
                                                        {
                                                            for (int endIndex = 0; endIndex < 2; endIndex++)
                                                            {
                                                                // cutPoints.Count - 1 is read again for each end, so
                                                                // it follows the list after a removal. The count
                                                                // check inside stops a second removal from emptying
                                                                // a two-point list.
                                                                ModelDesigner.CutPoint cpZ = (ModelDesigner.CutPoint)cutPoints[endIndex == 0 ? 0 : cutPoints.Count - 1];

                                                                if (cpZ.vertex != null && cutPoints.Count > 1)
                                                                {
                                                                    // The neighbour must be a cut point on this same
                                                                    // edge. Otherwise the end vertex is a real part of
                                                                    // the route and stays.
                                                                    if (((ModelDesigner.CutPoint)cutPoints[endIndex == 0 ? 1 : cutPoints.Count - 2]).edge == fixesEdge)
                                                                    {
                                                                        // check for vertex tagging along finish along edge
                                                                        if (cpZ.vertex == fixesEdge.GetVertA() || cpZ.vertex == fixesEdge.GetVertB())
                                                                        {

                                                                            if (endIndex == 0)
                                                                            {
                                                                                cutPoints.RemoveAt(0);
                                                                            }
                                                                            else
                                                                            {
                                                                                cutPoints.RemoveAt(cutPoints.Count - 1); ;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }



                                                // less than 2 points, don't assign at all
                                                if (cutPoints.Count < 2)
                                                {
                                                    // A single point cannot form a cut, so the field is
                                                    // set to null rather than left as a one-point list.
                                                    cutPoints.Clear();
                                                    cutPoints = null;
                                                }
                                            }

                                            if (cutPoints != null && cutPoints.Count > 1)
                                            {
                                                // verify correct order ... the initial cut point must come first

                                                ModelDesigner.CutPoint cpStart = FindInitialCutPoint(cutPoints);
                                                // This final check overrides the distance-based
                                                // orientation above: the list is reversed whenever
                                                // FindInitialCutPoint finds a point that is not
                                                // first. It runs only when underCursorCutPt is set.
                                                if (cpStart != null && underCursorCutPt != null)
                                                {
                                                    if (cpStart != cutPoints[0])
                                                    {
                                                        ArrayList cpsCopy = new ArrayList();

                                                        for (int i = cutPoints.Count - 1; i > -1; i--)
                                                        {
                                                            cpsCopy.Add(cutPoints[i]);
                                                        }

                                                        cutPoints = cpsCopy;
                                                    }
                                                }
                                            }

                                            // Route-cut info is cleared after every local attempt
                                            // that reaches this point, so the second attempt
                                            // starts from fresh polygon routes.
                                            Component.ClearRouteCutInfo(outIntersectionComponent);

                                            // Only a chosen, non-empty route reaches this break.
                                            // It ends the local attempts and keeps the current
                                            // result.
                                            if (breakOut)
                                            {
                                                break;
                                            }


                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The full exception text is shown in a message box only in
                                    // debug mode. Otherwise, the failure only appears as the
                                    // operation error string.
                                    if (graphicWindow.Debuging)
                                    {
                                        MessageBox.Show(ex.ToString());
                                    }

                                    // The error text is set on the window reached through
                                    // modelDesigner, then route info and cutPoints are reset, so a
                                    // failed attempt leaves no partial cut.
                                    modelDesigner.graphicWindow.strOperationError = "Operation failed";
                                    Component.ClearRouteCutInfo(outIntersectionComponent);

                                    if (cutPoints != null)
                                    {
                                        cutPoints.Clear();
                                        cutPoints = null;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Final reset of route-cut info, reached after both passes or as soon as routing is
            // skipped. The early returns for neighbouring elements and for a missing component do
            // not get here.
            Component.ClearRouteCutInfo(outIntersectionComponent);
        }
    }
}
