/*
 * Runs one step of a brush-style vertex tweak. For a cursor position, it works out which enabled
 * components of the selected editable mesh characters the stroke touches, gathers the vertices
 * under the brush for each one, and passes them to a per-component PaintVertex overload that
 * applies the effect. Picking casts a camera ray from the cursor, and the nearest hit polygon is
 * cached on the operation for later calls of the stroke; direct application and cursor control
 * skip picking and take every visible vertex with non-zero weight. Per-component state lives in
 * componentVertexPositionRecords, which must hold one record per enabled component in iteration
 * order, and it builds up touched vertices, their start positions and per-vertex directions across
 * calls. In move mode the first call that reaches a record fixes its vertex set, and later calls
 * compute a view-plane displacement from the cursor movement.
 */
using System;
using System.Collections;
using System.Drawing;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class TweakOp : BaseModelingOperation
    {
        /// <summary>
        /// Returns true when the per-component overload reports a change for at least one
        /// component, which is then flagged as transformed. Returns false when no character is
        /// current, the records are missing, or nothing passes the picking filter.
        /// </summary>
        private bool PaintVertex(int mouseX, int mouseY, float strokeWeight, bool directApplying, Vector3 cursorMoveIn)
        {
            if (mouseTracerBrush != null)
            {
                // Cursor data is recorded only while the tracer is not performing an action.
                // Before initialized is set at the end of the first call, the first position
                // fields are filled; later calls fill the second set and mark the brush as moved
                // more than once.
                if (mouseTracerBrush.PerformingAction == false)
                {
                    if (mouseTracerBrush.initialized == false)
                    {
                        mouseTracerBrush.mouseX = mouseX;
                        mouseTracerBrush.mouseY = mouseY;
                        mouseTracerBrush.cursorMove = cursorMoveIn;
                    }
                    else
                    {
                        mouseTracerBrush.multiMoved = true;
                        mouseTracerBrush.mouseX2 = mouseX;
                        mouseTracerBrush.mouseY2 = mouseY;
                        mouseTracerBrush.cursorMove2 = cursorMoveIn;
                    }
                    mouseTracerBrush.strokeWeight = strokeWeight;
                }
            }
            bool flag = false;
            bool InkInFrame = false;
            // vPos_wxyz collects candidate world-space hit points from retopo picking and from
            // each painted component. matchingFacesArraysArrays, comps and compCompRecords are
            // filled together, so index j refers to the same component in each.
            ArrayList vPos_wxyz = new ArrayList();
            ArrayList matchingFacesArraysArrays = new ArrayList();
            ArrayList comps = new ArrayList();
            ArrayList compCompRecords = new ArrayList();
            bool rightVerticeFound2 = false;
            if (modelDesigner.characterCurrent != null && componentVertexPositionRecords != null)
            {
                // In retopo mode the cursor ray is cast against the non-screen geometry. A hit
                // adds its point as a candidate and lets components pass the filter below even
                // when no mesh polygon was picked.
                if (modelDesigner.sceneExplorerControl.RetopoModeEnabled)
                {
                    Vector3 tipPt = Vector3.Zero, tipDir = Vector3.Zero;
                    modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(mouseX, mouseY, out tipPt, out tipDir);

                    modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(null, tipPt, tipDir, out Polygon intersectPoly, out Vector3 intersectPoint);

                    if (intersectPoly != null)
                    {
                        vPos_wxyz.Add(intersectPoint);
                        rightVerticeFound2 = true;
                    }

                }


                Polygon firstIntersectPoly = null;
                // For normal brush painting the stroke is confined to the component that owns the
                // nearest polygon under the cursor. A non-null cached polygon is reused on later
                // calls; a null result is also stored, but it makes the search run again next
                // time.
                if (directApplying == false && UseCursorControl == false)
                {
                    if (polyCapturedOnStartSet && polyCapturedOnStart != null)
                    {
                        firstIntersectPoly = polyCapturedOnStart;
                    }
                    else
                    {
                        ArrayList verticePositions = new ArrayList();
                        ArrayList polyList = new ArrayList();
                        foreach (CharacterHolder ca in modelDesigner.AllSelectedEditableMeshCharacters)
                        {
                            for (int j = 0; j < ca.components.Count; j++)
                            {
                                Component componentA = (Component)ca.components[j];

                                if (componentA.Disabled) continue;

                                componentA.FindPaintPoint(new Vector2(mouseX, mouseY), paintRadius, false, false, mode == Mode.flatten && refBottomPaintPoint != null, out Vector3 intersectPoint1, out Polygon intersectPoly1, out _, out _);
                                if (intersectPoly1 != null)
                                {
                                    verticePositions.Add(intersectPoint1);
                                    polyList.Add(intersectPoly1);
                                }
                            }
                        }

                        if (verticePositions.Count > 0)
                        {
                            Vector3 tipPt = Vector3.Zero, tipDir = Vector3.Zero;
                            modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(mouseX, mouseY, out tipPt, out tipDir);

                            float closestIntersection = float.MaxValue;
                            for (int i = 0; i < verticePositions.Count; i++)
                            {
                                // Hits are ranked by their depth along the cursor ray. A hit
                                // replaces the current choice when its depth is smaller and the
                                // kept depth is still positive. For example, depths 5 then 3 keep
                                // the second polygon, but once a depth of 0 or less is kept, no
                                // later hit replaces it.
                                float dist = Vector3.Dot((Vector3)verticePositions[i] - tipPt, tipDir);
                                if (closestIntersection > dist && closestIntersection > 0f)
                                {
                                    closestIntersection = dist;
                                    firstIntersectPoly = (Polygon)polyList[i];
                                }
                            }
                        }

                        polyCapturedOnStart = firstIntersectPoly;
                        polyCapturedOnStartSet = true;
                    }

                }

                // compVertexPosIndex walks componentVertexPositionRecords in step with the enabled
                // components of all selected characters. It advances before the filter below, so a
                // component that is skipped still uses up its record.
                int compVertexPosIndex = 0;

                foreach (CharacterHolder characterA in modelDesigner.AllSelectedEditableMeshCharacters)
                {
                    for (int j = 0; j < characterA.components.Count; j++)
                    {
                        Component componentA = (Component)characterA.components[j];

                        if (componentA.Disabled) continue;

                        ComponentVertexPositionRecord compVertexPositionRec = (ComponentVertexPositionRecord)componentVertexPositionRecords[compVertexPosIndex];
                        compVertexPosIndex++;
                        // Outside direct application and cursor control, a component is processed
                        // only when something was picked (a retopo hit or a polygon) and, if a
                        // polygon was picked, the component owns it. With only a retopo hit, every
                        // enabled component passes.
                        if (((rightVerticeFound2 || firstIntersectPoly != null) && (firstIntersectPoly == null || componentA == firstIntersectPoly.component)) == false && directApplying == false && UseCursorControl == false) continue;
                        // Vertices are gathered on every call except in move mode after the record
                        // is initialized; in that case the else branch reuses the list stored
                        // earlier.
                        if (mode != Mode.move || !compVertexPositionRec.moveContentsInitialized)
                        {
                            compVertexPositionRec.moveContentsInitialized = true;
                            bool useSubcomponentVertices = componentA.Subdivided;

                            Vector3 intersectPoint1;
                            Polygon intersectPoly1;
                            ArrayList vertexList;
                            bool rightVerticeFound;
                            // Direct application and cursor control ignore the brush circle and
                            // take every visible vertex with non-zero weight, leaving the
                            // intersection point at zero.
                            if (directApplying || UseCursorControl)
                            {
                                intersectPoint1 = Vector3.Zero;
                                vertexList = new ArrayList();
                                foreach (Vertex vertA in componentA.ar_Vertexs)
                                {
                                    if (Vertex.IsHidden(vertA) == false && vertA.weight != 0)
                                        vertexList.Add(vertA);
                                }
                                if (vertexList.Count > 0)
                                    rightVerticeFound = true;
                                else
                                    rightVerticeFound = false;
                            }
                            else
                            {
                                // Polygon screen rectangles are refreshed before FindPaintPoint
                                // tests the brush circle against them.
                                componentA.UpdatePolygonScrRect();
                                componentA.FindPaintPoint(new Vector2(mouseX, mouseY), paintRadius, false, true, mode == Mode.flatten && refBottomPaintPoint != null, out intersectPoint1, out intersectPoly1, out rightVerticeFound, out vertexList);

                                // Once a polygon has been picked, it is replaced by this
                                // component's own hit, which may be null. Later components are
                                // compared against that hit at the filter, and it is what the
                                // per-component call receives.
                                if (firstIntersectPoly != null) firstIntersectPoly = intersectPoly1;
                            }

                            // A component counts as painted when its ray hit a vertex or the brush
                            // circle covered any vertex; only a real hit adds its point to the
                            // candidates.
                            if (rightVerticeFound || vertexList.Count > 0)
                            {
                                if (rightVerticeFound)
                                    vPos_wxyz.Add(intersectPoint1);
                                matchingFacesArraysArrays.Add(vertexList);
                                for (int vertI = 0; vertI < vertexList.Count; vertI++)
                                {
                                    Vertex paintedVert = (Vertex)vertexList[vertI];

                                    // generalFlag1 marks vertices already recorded, so while the
                                    // flag stays set each vertex enters the record's vertices and
                                    // positions only once across the calls of a stroke.
                                    if (paintedVert.generalFlag1 == false)
                                    {
                                        paintedVert.generalFlag1 = true;

                                        compVertexPositionRec.vertices.Add(paintedVert);
                                        // For a subdivided component, the stored start position
                                        // comes from the top subdivision parent vertex.
                                        // vertexPositions stays parallel to vertices.
                                        if (useSubcomponentVertices)
                                        {
                                            Vertex origVertex = Vertex.GetTopSubParentVertex(paintedVert);
                                            compVertexPositionRec.vertexPositions.Add(origVertex.component.ar_VertexGeometryInfos[origVertex.vertexIndexInArray].vPos_XXX);
                                        }
                                        else
                                        {
                                            compVertexPositionRec.vertexPositions.Add(paintedVert.component.ar_VertexGeometryInfos[paintedVert.vertexIndexInArray].vPos_XXX);
                                        }

                                        // Directions and neighbour averages below use the top
                                        // subdivision parent when the vertex belongs to a
                                        // subdivision child component.
                                        Vertex lookupVert = paintedVert;
                                        if (lookupVert.component.subdivisionParentComponent != null) lookupVert = Vertex.GetTopSubParentVertex(lookupVert);

                                        // Cursor control and move mode keep per-vertex original
                                        // data keyed by the painted vertex: its start position,
                                        // its effect direction and the average of its neighbours.
                                        if (UseCursorControl || mode == Mode.move)
                                        {
                                            VertexOriginalInfo voi = new VertexOriginalInfo();
                                            compVertexPositionRec.vertexOriginalInfoTable[paintedVert] = voi;
                                            voi.vPos = lookupVert.component.ar_VertexGeometryInfos[lookupVert.vertexIndexInArray].vPos_XXX;

                                            Vector3 bias = modelDesigner.graphicWindow.selectedPresentTarget.vEyePt;
                                            Vector3 lookAtPt = modelDesigner.graphicWindow.selectedPresentTarget.vEyeLookAtPt;

                                            Vector3 look = lookAtPt - bias;

                                            Vector3 vDir;
                                            // Inflate pushes along the explode direction and skips
                                            // normalisation when ComputeVertexExplodeDirection
                                            // reports ignoreSnap. Cave uses the opposite explode
                                            // direction and always normalises it.
                                            if (mode == Mode.inflate)
                                            {
                                                vDir = ComputeVertexExplodeDirection(lookupVert, effectFlipped, out bool ignoreSnap);
                                                if (ignoreSnap == false)
                                                    vDir = My3DUtil.NormalizeVector3(vDir);
                                            }
                                            else if (mode == Mode.cave)
                                            {
                                                vDir = -ComputeVertexExplodeDirection(lookupVert, effectFlipped);
                                                vDir = My3DUtil.NormalizeVector3(vDir);
                                            }
                                            else { 
                                                // Other modes use the view direction: the camera
                                                // look vector in an orthographic view, otherwise the
                                                // ray from the eye to the vertex's world position,
                                                // so each vertex follows its own line of sight. Pull
                                                // reverses it to point back toward the eye.
                                                if (modelDesigner.graphicWindow.selectedPresentTarget.orthographicView) 
                                                    vDir = look;
                                                else
                                                    vDir = Vector3.TransformCoordinate(lookupVert.component.ar_VertexGeometryInfos[lookupVert.vertexIndexInArray].vPos_XXX, lookupVert.component.frame.CombinedTransformationMatrix) - bias;

                                                if (mode == Mode.pull)
                                                    vDir = -vDir;

                                                vDir = My3DUtil.NormalizeVector3(vDir);
                                            }

                                            voi.vDir = vDir;

                                            // vTargetPos is the mean of the neighbouring vertices'
                                            // local positions, taking the far end of each edge at
                                            // the vertex; neighbours at (0,0,0) and (2,0,0) give
                                            // (1,0,0).
                                            BaseEdge[] edges = Vertex.GetEdgeArray(lookupVert);
                                            Vector3 avgVertPos = Vector3.Zero;
                                            foreach (Edge edge in edges)
                                            {
                                                BaseVertex aVert;
                                                if ((object)BaseEdge.GetVertA(edge) != lookupVert)
                                                    aVert = BaseEdge.GetVertA(edge);
                                                else
                                                    aVert = BaseEdge.GetVertB(edge);
                                                avgVertPos += aVert.component.ar_VertexGeometryInfos[aVert.vertexIndexInArray].vPos_XXX;
                                            }
                                            avgVertPos *= 1f / edges.Length;
                                            voi.vTargetPos = avgVertPos;
                                        }

                                    }
                                }
                                // The component and its record are appended right after its vertex
                                // list, which keeps the three parallel lists aligned.
                                comps.Add(componentA);
                                compCompRecords.Add(compVertexPositionRec);

                                // In move mode the gathered list is kept on the record so later
                                // calls of the drag reuse the same vertices.
                                if (mode == Mode.move)
                                    compVertexPositionRec.insidePaintCircleVerts = vertexList;

                            }
                        }
                        else
                        {
                            // Move mode after the first call reuses the stored vertex list. A
                            // record that found nothing on its first call adds no entry.
                            if (compVertexPositionRec.insidePaintCircleVerts != null)
                            {
                                comps.Add(componentA);
                                compCompRecords.Add(compVertexPositionRec);
                                matchingFacesArraysArrays.Add(compVertexPositionRec.insidePaintCircleVerts);
                            }
                        }

                    }
                }
                if (comps.Count > 0)
                {
                    Vector3 intersectPoint1 = Vector3.Zero;
                    {
                        Vector3 tipPt = Vector3.Zero, tipDir = Vector3.Zero;
                        modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(mouseX, mouseY, out tipPt, out tipDir);

                        // Picks the candidate point nearest along the cursor ray, using the same
                        // depth rule as the polygon search. With direct application or no
                        // candidates, the point stays at zero.
                        if (directApplying == false)
                        {
                            float closestIntersection = float.MaxValue;
                            foreach (Vector3 vertPos in vPos_wxyz)
                            {
                                float dist = Vector3.Dot(vertPos - tipPt, tipDir);
                                if (closestIntersection > dist && closestIntersection > 0f)
                                {
                                    closestIntersection = dist;
                                    intersectPoint1 = vertPos;
                                }
                            }
                        }

                        Vector3 moveContents = Vector3.Zero;
                        if (mode == Mode.move)
                        {
                            // initialPaintPt changes only when this call produced a hit, so a drag
                            // that leaves the mesh keeps the last hit point.
                            if (vPos_wxyz.Count > 0)
                                initialPaintPt = intersectPoint1;

                            AbstractGraphicWindow.PresentTarget sPTar = graphicWindow.selectedPresentTarget;
                            Vector3 vEyePt = sPTar.vEyePt;
                            Vector3 vLookPt = sPTar.vEyeLookAtPt;
                            Vector3 vLook = vLookPt - vEyePt;
                            vLook.Normalize();
                            var cMove = cursorMoveIn;
                            // Removes the cursor movement's component along the normalised view
                            // direction, leaving only motion in the view plane.
                            cMove -= Vector3.Dot(cMove, vLook) * vLook;
                            if (graphicWindow.selectedPresentTarget.orthographicView)
                            {
                                moveContents = cMove;
                            }
                            else
                            {
                                // In perspective, the movement is scaled by the initial point's
                                // depth along the view divided by nearViewPlanePos, so distant
                                // points move farther per cursor step. For example, depth 10 and
                                // nearViewPlanePos 0.5 give a factor of 20. If the factor comes
                                // out infinite or NaN, the movement stays zero.
                                var camToInitPoint = initialPaintPt - sPTar.vEyePt;
                                float initialDist = Vector3.Dot(camToInitPoint, vLook) / graphicWindow.selectedPresentTarget.nearViewPlanePos;
                                if (!float.IsInfinity(initialDist) && !float.IsNaN(initialDist))
                                    moveContents = initialDist * cMove;
                            }

                            // The offset is then scaled by the global tweakSpeed, in both
                            // orthographic and perspective views.
                            moveContents *= AbstractGraphicWindow.tweakSpeed;
                        }

                        Vector3 avgPointerVector = tipDir;
                        Vector3 useDir = avgPointerVector;
                        if (mode != Mode.move)
                            useDir = tipDir;

                        Vector3 lowestBaseVert = Vector3.Zero;
                        // Flatten takes its reference point from the first chosen intersection of
                        // the stroke and keeps it while refBottomPaintPoint is set. Once it is
                        // set, the FindPaintPoint calls above receive true for their flatten
                        // argument.
                        if (mode == Mode.flatten)
                        {
                            if (refBottomPaintPoint == null)
                                refBottomPaintPoint = new ReferenceVector3(intersectPoint1);
                            lowestBaseVert = refBottomPaintPoint.v;
                        }


                        // Each painted component goes to the per-component overload with its
                        // vertex list, the chosen point and the move offset. The flag passed
                        // before useDir is true in move mode when this call found no hit point.
                        for (int j = 0; j < comps.Count; j++)
                        {
                            Component compBeingPainted = (Component)comps[j];
                            ComponentVertexPositionRecord compRecordBeingPainted = (ComponentVertexPositionRecord)compCompRecords[j];

                            if (PaintVertex(compBeingPainted, firstIntersectPoly, (ArrayList)matchingFacesArraysArrays[j], intersectPoint1, new Point(mouseX, mouseY), paintRadius, strokeWeight, Weight, -1, InkInFrame, effectFlipped, directApplying, compRecordBeingPainted, moveContents, vPos_wxyz.Count == 0 && mode == Mode.move, useDir, lowestBaseVert, out ArrayList paintedVertexes))
                            {
                                flag = true;
                                compBeingPainted.changeFlags.transformed = true;
                            }
                        }
                    }
                }
            }

            // Marks the tracer initialized after the first call, so later calls record into the
            // second position fields.
            if (mouseTracerBrush != null)
                mouseTracerBrush.initialized = true;

            return flag;
        }
    }
}
