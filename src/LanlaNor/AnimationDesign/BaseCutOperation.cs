/*
 * Cuts a mesh component along a spline curve as it appears from the camera, and returns the new
 * edges. The curve's control points are projected to the screen and thinned to a screen-space
 * resolution. Each kept point is hit-tested to find the vertex, edge or polygon under it. Each
 * pair of neighbouring hits is loaded into the class's shared initial and under-cursor fields
 * before FindCutsSameComponent runs, and its cut points are chained into routes. Routes are
 * grouped per component, pruned of redundant and near-coincident points, tidied and passed to
 * PerformCutSameComponent. The global mouse selection allowance and the form cursor are changed
 * for the run and restored before each return, and the shorter overload forwards to a wider one
 * with null and false extras.
 */
using SlimDX;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace LanlaNor.AnimationDesign
{
    public partial class BaseCutOperation : BaseModelingOperation
    {
        //Cut by camera direction
        public ArrayList CutBySplineCameraDirection_Old(bool isFromDrawMeshTool, CharacterHolder chCurve, Component initialComponentIn, float splineCutResolution, bool canClearSelection)
        {
            this.CleartUnderCursorVertexPrev();
            //Put up waiting cursor
            bool test = false;
            // The cursor is saved so that every exit path can put it back, including the early
            // returns and the path after a caught exception.
            Cursor originalCursor = modelDesigner.mainForm.Cursor;
            modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
            ArrayList cutEdges = new ArrayList();
            // The window rectangle is inset by one pixel on each side. With an 800 by 600 target
            // it starts at (1,1) and is 798 by 598, so RectangleF.Contains accepts X from 1 up to,
            // but not including, 799.
            RectangleF windowRect = new RectangleF(1, 1, graphicWindow.selectedPresentTarget.renderTarget.Width - 2, graphicWindow.selectedPresentTarget.renderTarget.Height - 2);
            // The field is cleared before the hit tests below write to it by ref. A value left
            // over from earlier work therefore cannot count as a hit on initialComponentIn.
            initialComponent = null;
            if (initialComponentIn != null)
            {
                // The component's screen positions, polygon screen rectangles, visibility and
                // profile data are rebuilt before any screen-space hit testing. Without this the
                // hits would be tested against stale projections.
                initialComponentIn.UpdateVertexScreenPositionInfo();
                initialComponentIn.UpdatePolygonScrRect();
                initialComponentIn.UpdateElementVisible();
                initialComponentIn.characterHolder.ComputeProfileData();
                ((CharacterHolder)initialComponentIn.characterHolder).RenderBoundingBox(true);
            }

            // The global allowance is saved because it is widened to twice the spline resolution
            // for the whole run. It must be restored before every return, for example 10 while the
            // resolution is 5.
            float savedMouseSelectionAllowance = My3DUtil.mouseSelectionAllowanceSet;

            // This is the minimum screen movement, on either axis, needed before a new spline
            // sample is kept.
            float lowResolution = splineCutResolution;
            My3DUtil.mouseSelectionAllowanceSet = 2 * splineCutResolution;
            try
            {
                //Extract curve
                CurveCharacter chc = (CurveCharacter)chCurve.character;
                // Only the first curve of the curve character is used for the cut.
                LanlaNor.Curve curve = (LanlaNor.Curve)chc.curves[0];
                // A curve with fewer than two control points cannot form a segment, so an empty
                // list is returned after the allowance and cursor are restored.
                if (curve.points.Count < 2)
                {
                    My3DUtil.mouseSelectionAllowanceSet = savedMouseSelectionAllowance;
                    modelDesigner.mainForm.Cursor = originalCursor;
                    return cutEdges;
                }

                //convert spline to screen space
                Matrix characterToWorldSpace = chc.GetCurveHoldingMatrix();

                //Holder for screen space points along spline
                ArrayList screenSpacePathPointsLow = new ArrayList();
                //Also holder for actual under cursor points (world space)
                ArrayList worldSpacePathPointsLow = new ArrayList();

                // An enclosed curve gets one extra iteration, which revisits point 0 through the
                // modulo below so that the closing segment is sampled. Four points on a closed
                // curve give i from 0 to 4, and i = 4 reads point 0.
                int loopCount = curve.points.Count;
                if (curve.isEnclosed)
                    loopCount++;

                for (int i = 0; i < loopCount; i++)
                {
                    CubicPoint testPoint =
                        (CubicPoint)curve.points[i % curve.points.Count];

                    // Each control point is taken to world space with the curve's holding matrix,
                    // then projected to a screen position whose Z carries the depth.
                    Vector3 worldPos = Vector3.TransformCoordinate(testPoint.vPos, characterToWorldSpace);
                    Vector3 scrPos = this.modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(worldPos);
                    // Only samples whose projected depth lies strictly between 0 and 1 are kept.
                    // Points outside the view's depth range never enter either list.
                    if (scrPos.Z > 0 && scrPos.Z < 1)
                    {
                        // The first visible sample is always kept, and it sets the reference for
                        // the distance test.
                        if (screenSpacePathPointsLow.Count == 0)
                        {
                            screenSpacePathPointsLow.Add(scrPos);
                            worldSpacePathPointsLow.Add(worldPos);
                        }
                        else
                        {
                            Vector3 lastScrPoint = (Vector3)screenSpacePathPointsLow[screenSpacePathPointsLow.Count - 1];
                            // A sample is kept when it moves more than the resolution on either
                            // axis from the last kept one. With a resolution of 5 and the last
                            // kept point at (100,100), a sample at (103,107) is kept because the Y
                            // difference is 7. A sample at (103,104) is not.
                            if (Math.Abs(scrPos.X - lastScrPoint.X) > lowResolution ||
                            Math.Abs(scrPos.Y - lastScrPoint.Y) > lowResolution)
                            {
                                screenSpacePathPointsLow.Add(scrPos);
                                worldSpacePathPointsLow.Add(worldPos);
                            }
                            else
                            {
                                // A point that falls within the resolution of the previous kept
                                // point is normally dropped, but a point that sits on a vertex, or
                                // the final point of the loop, is still kept so the route keeps
                                // its anchors and its end. If it is closer than half the
                                // resolution to the previous kept point, that previous point is
                                // replaced, though only when at least one other point stays before
                                // it. Both lists lose their entry here, so the two lists keep
                                // the same length after this step.
                                if (testPoint.obj != null && testPoint.obj is Vertex ||
                                    (i == loopCount - 1))
                                {
                                    // With a resolution of 5, a vertex sample at (101,102) is
                                    // within 2.5 of a kept point at (100,100) on both axes, so it
                                    // replaces that point. A sample at (104,100) is instead added
                                    // after it.
                                    if (screenSpacePathPointsLow.Count > 1 &&
                                        Math.Abs(scrPos.X - lastScrPoint.X) < 0.5f * lowResolution &&
                                        Math.Abs(scrPos.Y - lastScrPoint.Y) < 0.5f * lowResolution)
                                    {
                                        screenSpacePathPointsLow.RemoveAt(screenSpacePathPointsLow.Count - 1);
                                        worldSpacePathPointsLow.RemoveAt(worldSpacePathPointsLow.Count - 1);
                                    }
                                    screenSpacePathPointsLow.Add(scrPos);
                                    worldSpacePathPointsLow.Add(worldPos);
                                }
                            }
                        }
                    }
                }
                // Fewer than two visible samples leave no segment to cut along, so the method
                // restores its state and returns the empty list.
                if (screenSpacePathPointsLow.Count < 2)
                {
                    My3DUtil.mouseSelectionAllowanceSet = savedMouseSelectionAllowance;
                    modelDesigner.mainForm.Cursor = originalCursor;
                    return cutEdges;
                }

                this.ClearInitialSplineCutInfo();
                // rttList holds one CutPointInfo per kept sample, at the same index as in the
                // screen and world lists.
                ArrayList rttList = new ArrayList();

                //set initial point
                for (int pathPtInd = 0; pathPtInd < screenSpacePathPointsLow.Count; pathPtInd++)
                {
                    // A cancel during hit testing returns a fresh empty list, not a partial
                    // result, after the allowance and cursor are restored.
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                    {
                        My3DUtil.mouseSelectionAllowanceSet = savedMouseSelectionAllowance;
                        modelDesigner.mainForm.Cursor = originalCursor;
                        return new ArrayList();
                    }

                    Vector3 scrV3 = (Vector3)screenSpacePathPointsLow[pathPtInd];
                    Vector3 worldV3 = (Vector3)worldSpacePathPointsLow[pathPtInd];
                    // The hit test at the sample's screen position writes the component and
                    // element it finds into the shared initial fields by ref. They are copied into
                    // the sample's CutPointInfo just below.
                    this.FindDetectedItem(scrV3.X, scrV3.Y,
                                  ref this.initialComponent,
                                  ref this.initialVertex,
                                  ref this.initialEdge, ref this.initialEdgePos,
                                  ref this.initialPoly,
                                  ref this.initialFaceIndex, ref this.initialFaceEdgeIndex,
                                  ref this.initialPolyPt, ref this.initialPolyPtTxU, ref this.initialPolyPtTxV);
                    // An entry is added even when the hit misses, so the list stays aligned with
                    // the samples. A missed sample keeps the CutPointInfo's default fields.
                    CutPointInfo cutPointInfo = new CutPointInfo();
                    rttList.Add(cutPointInfo);
                    // A hit is recorded only if it lands on the requested component and the sample
                    // lies inside the inset window rectangle.
                    if (this.initialComponent == initialComponentIn && windowRect.Contains(scrV3.X, scrV3.Y))
                    {
                        cutPointInfo.vertex = this.initialVertex;
                        cutPointInfo.edge = this.initialEdge;
                        cutPointInfo.edgePos = this.initialEdgePos;
                        cutPointInfo.poly = this.initialPoly;
                        cutPointInfo.faceIndex = this.initialFaceIndex;
                        cutPointInfo.faceEdgeIndex = this.initialFaceEdgeIndex;
                        cutPointInfo.polyPt = this.initialPolyPt;
                        cutPointInfo.polyPtTxU = this.initialPolyPtTxU;
                        cutPointInfo.polyPtTxV = this.initialPolyPtTxV;
                        // With the draw-mesh tool and a visible retopology reference, the world
                        // position of the hit is compared with the spline's own world point. If
                        // the two are too far apart, the sample's vertex, edge and polygon are
                        // dropped, so the spline does not snap to mesh at a different depth.
                        if (isFromDrawMeshTool && modelDesigner.sceneExplorerControl.HasRetopoReferenceObjectVisible)
                        {
                            //Check origins are near
                            ReferenceVector3 initialOrgLocation = CutPointInfo.GetPosition(cutPointInfo);
                            if (initialOrgLocation != null)
                            {
                                Vector3 worldVecDif = worldV3 - initialOrgLocation.v;
                                Vector2 scrTestV2 = new Vector2(My3DUtil.RetopoScrZDistTolerance, My3DUtil.RetopoScrZDistTolerance);
                                // The tolerance is derived from a screen-space size turned into
                                // world units at the hit position. wsFactor is half that size, and
                                // the test against 2 * wsFactor uses the full size. For example, a
                                // size of 0.4 gives a wsFactor of 0.2 and a threshold of 0.4.
                                float wsFactor = 0.5f * My3DUtil.GetGismoWroldSpaceHalfSizeStatic(this.modelDesigner.graphicWindow, initialOrgLocation.v, scrTestV2);
                                if (worldVecDif.Length() > 2 * wsFactor)
                                {
                                    cutPointInfo.vertex = null;
                                    cutPointInfo.edge = null;
                                    cutPointInfo.poly = null;
                                }
                            }
                        }
                    }
                }
                //loop through the list removing un nessecssary points
                bool isRemovingRedundantPoints = false;
                //from the 2nd until the second last
                for (int i = 1; i < rttList.Count - 1; i++)
                {
                    CutPointInfo cutPointInfoBefore = (CutPointInfo)rttList[i - 1];
                    CutPointInfo cutPointInfo = (CutPointInfo)rttList[i];
                    CutPointInfo cutPointInfoAfter = (CutPointInfo)rttList[i + 1];
                    if (cutPointInfoBefore.edge != null && cutPointInfo.edge == cutPointInfoBefore.edge &&
                        cutPointInfoAfter.edge == cutPointInfoBefore.edge)
                    {
                        cutPointInfo.generalFlag = true;
                        isRemovingRedundantPoints = true;
                    }
                    else if (cutPointInfoAfter.vertex != null &&  //blend with the following point if the subsequent point is the same
                        cutPointInfoAfter.vertex == cutPointInfo.vertex)
                    {
                        cutPointInfoAfter.generalFlag = true;
                        isRemovingRedundantPoints = true;
                    }
                }
                // The list is rebuilt without the flagged entries, and their order is kept.
                if (isRemovingRedundantPoints)
                {
                    ArrayList newCutPointInfo = new ArrayList();
                    foreach (CutPointInfo cutPointInfo in rttList)
                    {
                        if (!cutPointInfo.generalFlag)
                            newCutPointInfo.Add(cutPointInfo);
                    }
                    rttList.Clear();
                    rttList = newCutPointInfo;
                }

                // searchVerts gathers finished routes, which are lists of cut points, and
                // testVerts is the route being built. lastSplineCutPoint is the previous cut point
                // handed to AddSplineCutPoint2 so it can chain onto it.
                ArrayList searchVerts = new ArrayList();
                ArrayList testVerts = new ArrayList();
                ModelDesigner.CutPoint lastSplineCutPoint = null;

                //set initial point
                for (int cutPtInd = 0; cutPtInd < rttList.Count; cutPtInd++)
                {
                    // An open curve's last sample has no successor, so the loop stops there. An
                    // enclosed curve also pairs the last sample with index 0. With three samples,
                    // an open curve gives the pairs (0,1) and (1,2), and a closed one adds (2,0).
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled || !curve.isEnclosed && cutPtInd == rttList.Count - 1)
                        break;
                    // The under-cursor state and cutPoints are reset for each pair, so results
                    // from the previous pair cannot be read again below.
                    this.ClearUnderCursorSplineCutInfo();
                    this.cutPoints = null;
                    CutPointInfo cutPtInfo = (CutPointInfo)rttList[cutPtInd];
                    CutPointInfo cutPtInfoNext = (CutPointInfo)rttList[(cutPtInd + 1) % rttList.Count];

                    // A pair is used only when both samples hit something. The current sample
                    // becomes the start of the cut, in the initial fields, and the next sample
                    // becomes the end, in the under-cursor fields, ahead of the cut search.
                    if ((cutPtInfo.vertex != null || cutPtInfo.edge != null || cutPtInfo.poly != null) &&
                        (cutPtInfoNext.vertex != null || cutPtInfoNext.edge != null || cutPtInfoNext.poly != null))
                    {
                        this.initialVertex = cutPtInfo.vertex;
                        this.initialEdge = cutPtInfo.edge;
                        this.initialEdgePos = cutPtInfo.edgePos;
                        this.initialPoly = cutPtInfo.poly;
                        this.initialFaceIndex = cutPtInfo.faceIndex;
                        this.initialFaceEdgeIndex = cutPtInfo.faceEdgeIndex;
                        this.initialPolyPt = cutPtInfo.polyPt;
                        this.initialPolyPtTxU = cutPtInfo.polyPtTxU;
                        this.initialPolyPtTxV = cutPtInfo.polyPtTxV;

                        this.underCursorVertex = cutPtInfoNext.vertex;
                        this.underCursorEdge = cutPtInfoNext.edge;
                        this.underCursorEdgePos = cutPtInfoNext.edgePos;
                        this.underCursorPoly = cutPtInfoNext.poly;
                        this.underCursorFaceIndex = cutPtInfoNext.faceIndex;
                        this.underCursorFaceEdgeIndex = cutPtInfoNext.faceEdgeIndex;
                        this.underCursorPolyPt = cutPtInfoNext.polyPt;
                        this.underCursorPolyPtTxU = cutPtInfoNext.polyPtTxU;
                        this.underCursorPolyPtTxV = cutPtInfoNext.polyPtTxV;

                        this.initialComponent = this.underCursorComponent = initialComponentIn;
                    }
                    else
                    {
                        // When either sample missed, everything is cleared. The null
                        // initialComponent then closes the current route further down.
                        this.initialVertex = null;
                        this.initialEdge = null;
                        this.initialPoly = null;
                        this.underCursorVertex = null;
                        this.underCursorEdge = null;
                        this.underCursorPoly = null;
                        this.initialComponent = this.underCursorComponent = null;
                    }

                    //preceed forward if there is something to process
                    if (test || !(this.initialPoly != null && this.underCursorPoly == this.initialPoly) &&
                        !(this.initialVertex != null && this.underCursorVertex == this.initialVertex))
                    {
                        // A cut is searched only when both ends are on the component that was
                        // passed in. Otherwise the route is broken in the else branch.
                        if (this.initialComponent != null && this.underCursorComponent != null &&
                            this.initialComponent == this.underCursorComponent && this.initialComponent == initialComponentIn)
                        {
                            bool useLinearComponentAlgorithm = false;
                            bool useFirstPreviousIntervalAlgorithm = false;
                            bool useSecondPreviousIntervalAlgorithm = false;
                            if (!useLinearComponentAlgorithm &&
                                !useFirstPreviousIntervalAlgorithm && !useSecondPreviousIntervalAlgorithm)
                            {
                                if (this.initialPoly != null && this.underCursorPoly == this.initialPoly)
                                {
                                    if (test)
                                    {
                                        this.cutPoints = new ArrayList();
                                        ModelDesigner.CutPoint anotherCutPoint = new ModelDesigner.CutPoint();
                                        anotherCutPoint.poly = this.initialPoly;
                                        anotherCutPoint.faceIndex = this.initialFaceIndex;
                                        anotherCutPoint.faceIndex = this.initialFaceEdgeIndex;
                                        anotherCutPoint.facePoint = this.initialPolyPt;
                                        anotherCutPoint.facePointTxU = this.initialPolyPtTxU;
                                        anotherCutPoint.facePointTxV = this.initialPolyPtTxV;

                                        ModelDesigner.CutPoint cutPointUnder = new ModelDesigner.CutPoint();
                                        cutPointUnder.poly = this.underCursorPoly;
                                        cutPointUnder.faceIndex = this.underCursorFaceIndex;
                                        cutPointUnder.faceIndex = this.underCursorFaceEdgeIndex;
                                        cutPointUnder.facePoint = this.underCursorPolyPt;
                                        cutPointUnder.facePointTxU = this.underCursorPolyPtTxU;
                                        cutPointUnder.facePointTxV = this.underCursorPolyPtTxV;

                                        this.cutPoints.Add(anotherCutPoint);
                                        this.cutPoints.Add(cutPointUnder);
                                    }
                                }
                                else
                                {
                                    // The cut search between the loaded start and end is read back
                                    // from this.cutPoints below. A null or empty list means no
                                    // crossing was found.
                                    this.FindCutsSameComponent(0, 0, false);
                                }

                                // Vertex and edge cut points are offered to the route through
                                // AddSplineCutPoint2. Polygon cut points only move the start
                                // forward and are never added to testVerts.
                                if (this.cutPoints != null && this.cutPoints.Count > 0)
                                {
                                    for (int localCutPointInd = 0; localCutPointInd < this.cutPoints.Count; localCutPointInd++)
                                    {
                                        ModelDesigner.CutPoint localCutPoint = (ModelDesigner.CutPoint)this.cutPoints[localCutPointInd];

                                        if (localCutPoint.vertex != null)
                                        {
                                            // When the point is accepted, it becomes the new
                                            // start, so a later cut continues from it.
                                            if (this.AddSplineCutPoint2(testVerts, localCutPoint, lastSplineCutPoint))
                                            {
                                                this.ClearInitialSplineCutInfo();
                                                this.initialComponent = (Component)localCutPoint.vertex.component;
                                                this.initialVertex = localCutPoint.vertex;
                                            }
                                        }
                                        else if (localCutPoint.edge != null)
                                        {
                                            if (this.AddSplineCutPoint2(testVerts, localCutPoint, lastSplineCutPoint))
                                            {
                                                this.ClearInitialSplineCutInfo();
                                                this.initialComponent = (Component)localCutPoint.edge.component;
                                                this.initialEdge = localCutPoint.edge;
                                                this.initialEdgePos = localCutPoint.edgePosition;
                                            }
                                        }
                                        else if (localCutPoint.poly != null)
                                        {
                                            // A polygon cut point resets the start to that face
                                            // position without adding anything to the route.
                                            this.ClearInitialSplineCutInfo();
                                            this.initialComponent = (Component)localCutPoint.poly.component;
                                            this.initialPoly = localCutPoint.poly;
                                            this.initialFaceIndex = localCutPoint.faceIndex;
                                            this.initialFaceEdgeIndex = localCutPoint.faceEdgeIndex;
                                            this.initialPolyPt = localCutPoint.facePoint;
                                            this.initialPolyPtTxU = localCutPoint.facePointTxU;
                                            this.initialPolyPtTxV = localCutPoint.facePointTxV;
                                        }
                                        // The chain link moves to every cut point, whether or not
                                        // AddSplineCutPoint2 accepted it.
                                        lastSplineCutPoint = localCutPoint;
                                    }
                                }
                                else if (this.initialPoly == null || this.initialPoly != this.underCursorPoly)
                                {
                                    lastSplineCutPoint = null;
                                    this.ClearInitialSplineCutInfo();
                                }
                            }
                        }
                        else
                        {
                            // An end that lies off the target component breaks the chain and
                            // clears the start, which closes the current route below.
                            this.initialComponent = null;
                            lastSplineCutPoint = null;
                            this.ClearInitialSplineCutInfo();
                        }
                        //form a cut event for the series of points processed so far
                        if (this.initialComponent == null)
                        {
                            if (testVerts.Count > 1)
                            {
                                searchVerts.Add(testVerts);
                                lastSplineCutPoint = null;
                                this.ClearInitialSplineCutInfo();
                            }
                            testVerts = new ArrayList();
                        }
                    }
                }
                // A cancel during route building clears the shared state and returns a fresh empty
                // list.
                if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                {
                    this.ClearInitialSplineCutInfo();
                    this.DoClearingOnExit();
                    My3DUtil.mouseSelectionAllowanceSet = savedMouseSelectionAllowance;
                    modelDesigner.mainForm.Cursor = originalCursor;
                    return new ArrayList();
                }
                // The route still open when the loop ends is kept if it has at least two cut
                // points.
                if (testVerts.Count > 1)
                {
                    searchVerts.Add(testVerts);
                }

                //Currently cut route points are interleaved by component.
                //We need to separate those onto different components
                //This isn't ideal so a route will get reversed
                Hashtable cutListToCompDict = new Hashtable();
                ArrayList manyComponents = new ArrayList();
                // Each route's component is read from its first cut point, checking vertex, then
                // edge, then polygon. A route whose first point carries none of these is left out
                // of the dictionary and is dropped below.
                foreach (ArrayList arrayList in searchVerts)
                {
                    BaseComponent arrayListComponent = null;
                    ModelDesigner.CutPoint cutPoint = (ModelDesigner.CutPoint)arrayList[0];
                    if (cutPoint.vertex != null)
                    {
                        arrayListComponent = cutPoint.vertex.component;
                    }
                    else if (cutPoint.edge != null)
                    {
                        arrayListComponent = cutPoint.edge.component;
                    }
                    else if (cutPoint.poly != null)
                    {
                        arrayListComponent = cutPoint.poly.component;
                    }
                    if (arrayListComponent != null)
                    {
                        cutListToCompDict[arrayList] = arrayListComponent;
                        if (!manyComponents.Contains(arrayListComponent))
                            manyComponents.Add(arrayListComponent);
                    }
                }
                // Routes on the same component are joined end to end in their searchVerts order,
                // giving one list per component in the order components first appear. For example,
                // routes R1 on A, R2 on B and R3 on A give the lists [R1 then R3] and [R2].
                ArrayList newRouteList = new ArrayList();
                foreach (Component localComp in manyComponents)
                {
                    ArrayList newCutPointList = new ArrayList();
                    newRouteList.Add(newCutPointList);
                    foreach (ArrayList cutRoute in searchVerts)
                    {
                        if (cutListToCompDict[cutRoute] != null && cutListToCompDict[cutRoute] == localComp)
                        {
                            foreach (object cp in cutRoute)
                            {
                                newCutPointList.Add(cp);
                            }
                        }
                    }
                }
                searchVerts = newRouteList;


                //remove spurious points here
                //Spurious points are likely spline points that didn't precisely
                //intersect the same triangle, but just grazed the two which each belonged to a different face
                //some clean up algorithm here
                //basically remove any cutting points that caused a redundant edge e.g.:
                //   ------
                //     x      x = redundant edge (caused by this script triggering
                //     V
                //     -------
                //   remove faced cut points until the passed list doesn't contain any more redundant edges
                {

                    // Each per-component list is pruned, then merged, then tidied and cut on its
                    // own.
                    for (int pIndex = 0; pIndex < searchVerts.Count; pIndex++)
                    {
                        ArrayList list = (ArrayList)searchVerts[pIndex];
                        if (list.Count > 1)
                        {
                            // Passes are repeated until one removes nothing or fewer than two
                            // points remain. Previous and next neighbours wrap around only on an
                            // enclosed curve, so the ends of an open route have one missing
                            // neighbour.
                            do
                            {
                                if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                    break;
                                ArrayList markForRemovalCuts = new ArrayList();
                                for (int i = 0; i < list.Count; i++)
                                {
                                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                        break;
                                    ModelDesigner.CutPoint thisCutPoint = (ModelDesigner.CutPoint)list[i];
                                    ModelDesigner.CutPoint prevCutPoint = null;
                                    if (i > 0 || curve.isEnclosed)
                                        prevCutPoint = (ModelDesigner.CutPoint)list[(list.Count + i - 1) % list.Count];
                                    ModelDesigner.CutPoint nextCutPoint = null;
                                    if (i < list.Count - 1 || curve.isEnclosed)
                                        nextCutPoint = (ModelDesigner.CutPoint)list[(list.Count + i + 1) % list.Count];

                                    // An edge point is removed when both of its neighbours are on
                                    // the same edge. It is also removed when one neighbour is on
                                    // that edge and the other is one of the edge's own end
                                    // vertices. Either way, the cut would add nothing along that
                                    // edge.
                                    if (thisCutPoint.edge != null)
                                    {
                                        if (prevCutPoint != null && nextCutPoint != null)
                                        {
                                            if (prevCutPoint.edge == thisCutPoint.edge && nextCutPoint.edge == thisCutPoint.edge)
                                            {
                                                markForRemovalCuts.Add(thisCutPoint);
                                            }
                                            else if ((prevCutPoint.edge == thisCutPoint.edge && nextCutPoint.vertex != null && (nextCutPoint.vertex == BaseEdge.GetVertA(thisCutPoint.edge) || nextCutPoint.vertex == BaseEdge.GetVertB(thisCutPoint.edge))) ||
                                                        (nextCutPoint.edge == thisCutPoint.edge && prevCutPoint.vertex != null &&
                                                        (prevCutPoint.vertex == BaseEdge.GetVertA(thisCutPoint.edge) || prevCutPoint.vertex == BaseEdge.GetVertB(thisCutPoint.edge))))
                                            {
                                                //test - attempt get rid of selected internal edges
                                                markForRemovalCuts.Add(thisCutPoint);
                                            }
                                        }
                                    }
                                    else if (thisCutPoint.vertex != null)
                                    {
                                        // A vertex point repeating the previous point's vertex is
                                        // removed. The i > 0 test keeps index 0 even when a
                                        // wrapped neighbour matches it.
                                        if (i > 0 && prevCutPoint != null && prevCutPoint.vertex == thisCutPoint.vertex)
                                        {
                                            markForRemovalCuts.Add(thisCutPoint);
                                        }
                                    }
                                }

                                //remove spurious points here
                                if (markForRemovalCuts.Count == 0)
                                {
                                    break;
                                }
                                // Points are removed by reference only after the scan, so the
                                // indices used during the scan stay valid.
                                foreach (ModelDesigner.CutPoint cp in markForRemovalCuts)
                                {
                                    list.Remove(cp);
                                }
                            } while (list.Count >= 2);

                            //try segregate verts that are too close together
                            {
                                // Points closer on screen than four times the mouse allowance are
                                // merged. An allowance of 3 gives a 12-pixel threshold.
                                float testMouseAllowanceScr = 4 * AnimationDesignGraphicWindow.mouseSelectionAllowance;
                                // This is a single pass. After a removal, k-- makes the same index
                                // be examined again against its new neighbour.
                                for (int k = 0; k < list.Count; k++)
                                {
                                    ModelDesigner.CutPoint thisCP = (ModelDesigner.CutPoint)list[k];
                                    ModelDesigner.CutPoint nextCP = null;
                                    if (k < (list.Count - 1) || curve.isEnclosed)
                                        nextCP = (ModelDesigner.CutPoint)list[((list.Count + k + 1) % list.Count)];
                                    if (nextCP != null)
                                    {
                                        //if two edges are within a small margin of each other on screen 
                                        //then connect them together. Its a bit of a hack...
                                        if (thisCP.edge != null)
                                        {
                                            if (nextCP.edge == thisCP.edge)
                                            {
                                                // Both cut points are positioned with
                                                // CutPoint.GetPosition, moved by the target
                                                // component's combined transform and projected. They
                                                // merge only if both have a depth strictly between 0
                                                // and 1 and their screen distance is below the
                                                // threshold.
                                                Vector3 localVert1 = Vector3.TransformCoordinate(ModelDesigner.CutPoint.GetPosition(thisCP), initialComponentIn.frame.CombinedTransformationMatrix);
                                                Vector3 localVert2 = Vector3.TransformCoordinate(ModelDesigner.CutPoint.GetPosition(nextCP), initialComponentIn.frame.CombinedTransformationMatrix);

                                                Vector3 scrLocalVert1 = modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(localVert1);
                                                Vector3 scrLocalVert2 = modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(localVert2);

                                                if (scrLocalVert1.Z > 0 && scrLocalVert1.Z < 1 && scrLocalVert2.Z > 0 && scrLocalVert2.Z < 1 &&
                                                    (float)Math.Sqrt(((scrLocalVert1.X - scrLocalVert2.X) * (scrLocalVert1.X - scrLocalVert2.X) +
                                                    (scrLocalVert1.Y - scrLocalVert2.Y) * (scrLocalVert1.Y - scrLocalVert2.Y))) < testMouseAllowanceScr)
                                                {
                                                    // Two close points on the same edge become one point
                                                    // at their mean position along the edge. For
                                                    // example, 0.2 and 0.6 give 0.4, and the second
                                                    // point is removed.
                                                    thisCP.edgePosition = 0.5f * (thisCP.edgePosition + nextCP.edgePosition);
                                                    list.Remove(nextCP);
                                                    k--;
                                                }
                                            }
                                            else if (nextCP.vertex != null && (BaseEdge.GetVertA(thisCP.edge) == nextCP.vertex || BaseEdge.GetVertB(thisCP.edge) == nextCP.vertex))
                                            {
                                                Vector3 localVert1 = Vector3.TransformCoordinate(ModelDesigner.CutPoint.GetPosition(thisCP), initialComponentIn.frame.CombinedTransformationMatrix);
                                                Vector3 localVert2 = Vector3.TransformCoordinate(ModelDesigner.CutPoint.GetPosition(nextCP), initialComponentIn.frame.CombinedTransformationMatrix);

                                                Vector3 scrLocalVert1 = modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(localVert1);
                                                Vector3 scrLocalVert2 = modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(localVert2);

                                                if (scrLocalVert1.Z > 0 && scrLocalVert1.Z < 1 && scrLocalVert2.Z > 0 && scrLocalVert2.Z < 1 &&
                                                    (float)Math.Sqrt(((scrLocalVert1.X - scrLocalVert2.X) * (scrLocalVert1.X - scrLocalVert2.X) +
                                                    (scrLocalVert1.Y - scrLocalVert2.Y) * (scrLocalVert1.Y - scrLocalVert2.Y))) < testMouseAllowanceScr)
                                                {
                                                    list.Remove(thisCP);
                                                    k--;
                                                }
                                            }
                                        }
                                        else if (thisCP.vertex != null && nextCP.edge != null)
                                        {
                                            if (BaseEdge.GetVertA(nextCP.edge) == thisCP.vertex || BaseEdge.GetVertB(nextCP.edge) == thisCP.vertex)
                                            {
                                                Vector3 localVert1 = Vector3.TransformCoordinate(ModelDesigner.CutPoint.GetPosition(thisCP), initialComponentIn.frame.CombinedTransformationMatrix);
                                                Vector3 localVert2 = Vector3.TransformCoordinate(ModelDesigner.CutPoint.GetPosition(nextCP), initialComponentIn.frame.CombinedTransformationMatrix);

                                                Vector3 scrLocalVert1 = modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(localVert1);
                                                Vector3 scrLocalVert2 = modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(localVert2);

                                                if (scrLocalVert1.Z > 0 && scrLocalVert1.Z < 1 && scrLocalVert2.Z > 0 && scrLocalVert2.Z < 1 &&
                                                    (float)Math.Sqrt(((scrLocalVert1.X - scrLocalVert2.X) * (scrLocalVert1.X - scrLocalVert2.X) +
                                                    (scrLocalVert1.Y - scrLocalVert2.Y) * (scrLocalVert1.Y - scrLocalVert2.Y))) < testMouseAllowanceScr)
                                                {
                                                    list.Remove(nextCP);
                                                    k--;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // A route left with two or more points is tidied, for an open or
                            // enclosed curve. If it still has two or more points, it is copied
                            // into the shared cutPoints list just before PerformCutSameComponent
                            // runs on it.
                            if (list.Count > 1)
                            {
                                list = this.TidyUpCutRoute(list, curve.isEnclosed);
                                if (list.Count > 1)
                                {
                                    this.cutPoints = new ArrayList();
                                    foreach (ModelDesigner.CutPoint cp in list)
                                    {
                                        this.cutPoints.Add(cp);
                                    }
                                    ArrayList cutResult = this.PerformCutSameComponent(true, true, true, true, curve.isEnclosed, canClearSelection);

                                    if (cutResult != null)
                                    {
                                        // The edges from each component's cut are added to one
                                        // result list in component order.
                                        foreach (Edge edge in cutResult)
                                        {
                                            cutEdges.Add(edge);
                                        }
                                    }

                                }
                            }
                        }


                    }
                }



                // The shared cut state is cleared when the run completes normally.
                this.ClearInitialSplineCutInfo();
                this.DoClearingOnExit();
            }
            catch (Exception e)
            {
                // Any exception is shown in a message box and not rethrown. Execution then
                // continues to the refresh and restore steps and returns the edges collected so
                // far.
                System.Windows.Forms.MessageBox.Show(e.ToString());
            }
            // Screen positions, visibility and bounds are rebuilt because the mesh may have
            // changed. This is done only when a component was given.
            if (initialComponentIn != null)
            {
                initialComponentIn.UpdateVertexScreenPositionInfo();
                initialComponentIn.UpdatePolygonScrRect();
                initialComponentIn.UpdateElementVisible();
                initialComponentIn.characterHolder.ComputeProfileData();
                ((CharacterHolder)initialComponentIn.characterHolder).RenderBoundingBox(true);
            }

            // The global allowance goes back to the value saved at entry, since other selection
            // code reads the same static.
            My3DUtil.mouseSelectionAllowanceSet = savedMouseSelectionAllowance;
            //Restore cursor
            modelDesigner.mainForm.Cursor = originalCursor;
            return cutEdges;
        }

        /// <summary>
        /// This shorter overload passes null and false for the wider overload's extra inputs. The
        /// four lists that overload hands back through out are discarded, and only the cut edges
        /// are returned.
        /// </summary>
        public ArrayList CutBySplineCameraDirection(bool isFromDrawMeshTool, bool isSurfaceCut, CharacterHolder chCurve, Component initialComponentIn, float splineCutResolution, bool canClearSelection)
        {
            this.CleartUnderCursorVertexPrev();
            ArrayList outListA, outListB, outListC, outListD;
            return this.CutBySplineCameraDirection(isFromDrawMeshTool, isSurfaceCut, chCurve, initialComponentIn, splineCutResolution, canClearSelection,
                null, null, null, false, false,
                out outListA, out outListB, out outListC, out outListD,
                null, null, null);
        }
    }

}
