/*
 * Drives the interactive cut tool's mouse-move and mouse-up handling, and holds helpers that reset
 * its state and sort cut points by side of the symmetry plane. With no button held, a move can
 * snap and constrain the cursor relative to the initial cut point before looking up the element
 * under it. With the left button dragged past a pixel threshold, each move cuts a new edge from
 * the current drag start to an edge under the cursor, and the new vertex becomes the next start,
 * so one drag chains several segments. The first cut of a drag opens a temporary undo key.
 * Mouse-up confirms that key as a single "Cut" step, and a failed cut rolls it back. The drag
 * fields, such as dragCutFromItem, dragCutPerformed and initialVertex, are shared by both handlers
 * and reset on left release.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class BaseCutOperation : BaseModelingOperation
    {
        /// <summary>
        /// Runs on every mouse move: no button means hover and constrain, left button means drag
        /// cut, and other buttons only reach the base call at the end; base.OnMouseMove and the
        /// display-string update run after every branch.
        /// </summary>
        private void OnMouseMove_Core(Object sender, MouseEventArgs e)
        {
            // Cleared on each event so a snap from an earlier move is never reused when this move
            // finds none or skips the constrained path.
            snapPt = null;
            // Stays null unless FindConstraintCutPoint fills it; it is written to the window's
            // display string at the end, so a move without a constraint clears any earlier
            // readout.
            string customTransformationValueDisplay = null;
            if (e.Button == MouseButtons.None)
            {
                // searchingCuts is true only while FindUnderCursorItem runs below and is set back
                // to false right after it.
                searchingCuts = true;
                // The lookup position starts as the raw mouse position and is replaced only when a
                // constraint point is found.
                float screenX = e.X, screenY = e.Y;
                ReferenceVector2 initialCutPointCurTargetScrPos = null;
                // Constraining applies only when one of these three modes is on; in all other
                // cases the raw mouse position goes straight to FindUnderCursorItem.
                if (VHConstrained_new || StepConstrained_new || StepConstrained2_new)
                {
                    ReferenceFloat refFloat = null;
                    // refFloat carries the slice operation's step angle only in the two step
                    // modes; in VHConstrained_new alone it stays null.
                    if (StepConstrained_new || StepConstrained2_new)
                        refFloat = new ReferenceFloat(modelDesigner.sliceOperation.StepAngle);
                    // A null screen position for the initial cut point skips both snapping and
                    // constraining, and FindUnderCursorItem then gets null and the raw mouse
                    // position.
                    initialCutPointCurTargetScrPos = GetInitialCutPointScreentPostion();
                    if (initialCutPointCurTargetScrPos != null)
                    {
                        float mousePositionScrX = e.X, mousePositionScrY = e.Y;
                        // Snapping uses this tool's snap toggles; when a snap point is found, its
                        // world position is projected to screen space and replaces the mouse
                        // position as the input to the constraint. For example, with the mouse at
                        // (100,50) and a snapped vertex projecting to (103,48), the constraint is
                        // computed from (103,48).
                        snapPt = this.modelDesigner.GetSnapPoint(
                            false,
                            null,
                            e.X,
                            e.Y,
                            SnapToPlane,
                            SnapToGridPoint,
                            SnapToGridLine,
                            SnapToFace,
                            SnapToPolyCenter,
                            SnapToEdge,
                            SnapToEdgeMidPoint,
                            SnapToVertex,
                            SnapToSpline,
                            SnapToObject,
                            SnapToMesh,
                            null);
                        if (snapPt != null)
                        {
                            SlimDX.Vector2 v = this.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(snapPt.v);
                            mousePositionScrX = v.X;
                            mousePositionScrY = v.Y;
                        }
                        // The fourth argument is true unless StepConstrained2_new is on, so that
                        // mode gets a different flag with the same step angle; a null result
                        // leaves the raw mouse position in place.
                        ReferenceVector2 constraintPt =
                            SliceOperation.FindConstraintCutPoint(
                                new SlimDX.Vector2(mousePositionScrX, mousePositionScrY),
                                initialCutPointCurTargetScrPos.v,
                                refFloat,
                                StepConstrained2_new == false,
                                out customTransformationValueDisplay);
                        if (constraintPt != null)
                        {
                            screenX = constraintPt.v.X;
                            screenY = constraintPt.v.Y;
                        }
                    }
                }
                // The initial cut point's screen position is passed along even when it is null,
                // together with the constrained or raw coordinates.
                FindUnderCursorItem(initialCutPointCurTargetScrPos, screenX, screenY);
                searchingCuts = false;
            }
            else if (e.Button == MouseButtons.Left)
            {
                // The drag starts once either axis moves more than the larger of 8 pixels and
                // MinMouseMoveExtrusionThreshold. For example, with a threshold of 8, a press at
                // (200,200) and a move to (205,209) gives dy = 9 > 8, so the drag is on. The flag
                // stays true until left release resets it, so moving back toward the press point
                // does not stop the drag.
                if ((Math.Abs(e.X - lmbDownPt.X) > Math.Max(8, ModelDesigner.MinMouseMoveExtrusionThreshold)) ||
                    (Math.Abs(e.Y - lmbDownPt.Y) > Math.Max(8, ModelDesigner.MinMouseMoveExtrusionThreshold)))
                    dragAmountBigEnoughForDragCut = true;
                if (dragAmountBigEnoughForDragCut)
                {
                    // On the first dragging move after a press on a vertex, the component's screen
                    // data, bounds and visibility are refreshed so hit detection uses current
                    // values; the start vertex is then mapped to its top subdivision parent before
                    // it becomes the drag start.
                    if ((                        
                        dragCutFromItem == null) && (initialVertex != null))
                    {
                        Component c = initialVertex.component;
                        if (c.subdivisionComponent != null)
                            c = c.mostSubDivisionMeshComponent;
                        c.UpdateVertexScreenPositionInfo();
                        c.UpdatePolygonScrRect();
                        c.characterHolder.ComputeProfileData();
                        c.characterHolder.RenderBoundingBox(true);
                        c.UpdateElementVisible();
                        Vertex dragFromVertex = initialVertex;
                        if (dragFromVertex.component.subdivisionParentComponent != null)
                            dragFromVertex = Vertex.GetTopSubParentVertex(dragFromVertex);
                        dragCutFromItem = dragFromVertex;
                    }
                    if (dragCutFromItem != null)
                    {
                        // The second element starts out empty and is set only from the edge found
                        // under the cursor below.
                        Vertex cutSecondVertex = null;
                        Edge cutSecondEdge = null;
                        Vertex dragFromVertex = null;
                        Edge dragFromEdge = null;
                        Component component = null;
                        // Only a Vertex or an Edge start is handled here; any other object leaves
                        // component null, and nothing is cut on this move.
                        if (dragCutFromItem is Vertex)
                        {
                            dragFromVertex = (Vertex)dragCutFromItem;
                            component = dragFromVertex.component;
                        }
                        else if (dragCutFromItem is Edge)
                        {
                            dragFromEdge = (Edge)dragCutFromItem;
                            component = dragFromEdge.component;
                        }
                        if (component != null)
                        {
                            // Hit detection runs against the most subdivided mesh when one exists;
                            // a found edge is mapped back to its top parent edge before it is
                            // validated.
                            if (component.subdivisionComponent != null)
                                component = component.mostSubDivisionMeshComponent;
                            Object foundObj;
                            Vector3 worldNear;
                            // The search is limited to this component at the mouse position, and
                            // only an Edge result is used; anything else means no cut on this
                            // move.
                            modelDesigner.streamLineEngine.DetectItem(
                                false,
                                false,
                                true,
                                component,
                                e.X,
                                e.Y,
                                true,
                                1,
                                out foundObj,
                                out worldNear);
                            if ((foundObj != null) && (foundObj is Edge))
                            {
                                cutSecondEdge = (Edge)foundObj;
                                if (cutSecondEdge.component.subdivisionParentComponent != null)
                                    cutSecondEdge = Edge.GetTopSubParentEdge(cutSecondEdge);
                                // A null parent-edge lookup leaves no second edge, and no cut is
                                // made on this move.
                                if (cutSecondEdge != null)
                                {
                                    // A second edge is kept only if it shares a polygon with the
                                    // start element and is neither an edge ending at the start
                                    // vertex nor the start edge itself; otherwise it is discarded.
                                    if (dragFromVertex != null)
                                    {
                                        if (Util.OnSamePolygon(cutSecondEdge, dragFromVertex))
                                        {
                                            if ((dragFromVertex == Edge.GetVertA(cutSecondEdge)) ||
                                                (dragFromVertex == Edge.GetVertB(cutSecondEdge)))
                                            {
                                                cutSecondEdge = null;
                                            }
                                        }
                                        else
                                            cutSecondEdge = null;
                                    }
                                    else if (dragFromEdge != null)
                                    {
                                        if (Util.OnSamePolygon(cutSecondEdge, dragFromEdge))
                                        {
                                            if (cutSecondEdge == dragFromEdge)
                                            {
                                                cutSecondEdge = null;
                                            }
                                        }
                                        else
                                            cutSecondEdge = null;
                                    }
                                }
                            }
                        }
                        // A cut needs both a start element and a second element; if either is
                        // missing, the mesh is left untouched on this move.
                        if (((cutSecondVertex != null) || (cutSecondEdge != null)) &&
                            ((dragFromVertex != null) || (dragFromEdge != null)))
                        {
                            // All edits go to the base mesh component, even though detection ran
                            // on the subdivided one.
                            Component componentMesh = component.baseMeshComponent;
                            // positive chooses which half the symmetry rebuild copies from. The
                            // checks run in the order second vertex, start vertex, second edge,
                            // start edge, and the first element found on the negative side makes
                            // it false. They run only when symmetry is on and the mesh has an axis
                            // (symmetryAxis > -1).
                            bool positive = true;
                            if (modelDesigner.IsSymmetryFlagOn && (componentMesh.symmetryAxis > -1))
                            {
                                if ((cutSecondVertex != null) && Vertex.IsSymmetricalNegative(cutSecondVertex))
                                {
                                    positive = false;
                                }
                                else if ((dragFromVertex != null) && Vertex.IsSymmetricalNegative(dragFromVertex))
                                {
                                    positive = false;
                                }
                                else if ((cutSecondEdge != null) && Edge.IsSymmetricalNegative(cutSecondEdge))
                                {
                                    positive = false;
                                }
                                else if ((dragFromEdge != null) && Edge.IsSymmetricalNegative(dragFromEdge))
                                {
                                    positive = false;
                                }
                            }
                            // Only the first cut of a drag opens the temporary undo key, so every
                            // segment of one drag becomes one undo step, confirmed on mouse-up.
                            // Smooth-group info is also recorded once here and reapplied after
                            // each cut.
                            if (dragCutPerformed == false)
                            {
                                // The undo call takes nested lists: the recorded values hold one
                                // list containing the base mesh component, the
                                // created-or-overwritten nodes hold one list of all polygons
                                // currently in the mesh, and the modified objects hold the mesh's
                                // character holder.
                                System.Collections.ArrayList asc_Components = new System.Collections.ArrayList();
                                asc_Components.Add(componentMesh);
                                System.Collections.ArrayList astNodes_ToBeCreatedOrOverwritten = new System.Collections.ArrayList();
                                System.Collections.ArrayList as_OwenNodes = new System.Collections.ArrayList();
                                astNodes_ToBeCreatedOrOverwritten.Add(as_OwenNodes);
                                foreach (Polygon poly in componentMesh.ar_Polys)
                                    as_OwenNodes.Add(poly);
                                System.Collections.ArrayList treeNodeHolders_ObjectWillBeModified = new System.Collections.ArrayList();
                                treeNodeHolders_ObjectWillBeModified.Add(componentMesh.characterHolder);
                                System.Collections.ArrayList alist_NodValueToBeRecorded = new System.Collections.ArrayList();
                                alist_NodValueToBeRecorded.Add(asc_Components);
                                System.Collections.ArrayList alist_NodeValues_ToRefrainNodValuesRecordedAlready = new System.Collections.ArrayList();
                                alist_NodeValues_ToRefrainNodValuesRecordedAlready.Add(astNodes_ToBeCreatedOrOverwritten);
                                ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                                // With symmetry on, the undo key is told not to clear vertex
                                // symmetry info, since the symmetry rebuild below reads it.
                                if (this.modelDesigner.IsSymmetryFlagOn)
                                {
                                    undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
                                }
                                undoRedoFlags.GrapRecordDataBlocked = true;
                                this.modelDesigner.undoRedoManager.CreateTemperaryConnectEdgeKey(
                                    treeNodeHolders_ObjectWillBeModified,
                                    alist_NodValueToBeRecorded,
                                    alist_NodeValues_ToRefrainNodValuesRecordedAlready,
                                    undoRedoFlags);
                                // The character is remembered so mouse-up can clear the
                                // smooth-group records of its components after confirming the key.
                                dragCutPerformed = true;
                                dragCutPerformedCharacter = componentMesh.characterHolder;
                                foreach (System.Collections.ArrayList daComponents in alist_NodValueToBeRecorded)
                                {
                                    BaseComponent.RecordVertexSmoothGroupInfoRecord(daComponents);
                                }
                            }
                            // Any exception during the cut restores the mesh from the temporary
                            // key and clears the tool's inner state; the message box appears only
                            // in debug mode.
                            try
                            {
                                Vertex newVertex = null;
                                // cuttedVertices collects only vertices created by splitting an
                                // edge, and newVertex becomes the next drag start. A
                                // vertex-to-vertex cut creates no vertex and reuses the second
                                // vertex.
                                System.Collections.ArrayList cuttedVertices = new ArrayList();
                                Edge newEdge = null;
                                if (dragFromVertex != null)
                                {
                                    if (cutSecondVertex != null)
                                    {
                                        // When cuts are set to change custom normals, the vertices
                                        // around the second element are flagged before the
                                        // topology changes.
                                        if (Util.CutChangesCustomNormals)
                                            Vertex.SetSurroundingVerticesNormalModifyFlags(cutSecondVertex);
                                        Util.CreateAnEdgeBtwTwoVertices(componentMesh, dragFromVertex, cutSecondVertex, out newEdge);
                                        newVertex = cutSecondVertex;
                                    }
                                    else if (cutSecondEdge != null)
                                    {
                                        if (Util.CutChangesCustomNormals)
                                            Edge.SetSurroundingVerticesNormalModifyFlags(cutSecondEdge);
                                        // The second edge is split with 0.5f as its position
                                        // parameter, and the new split vertex becomes the next
                                        // drag start.
                                        Util.CreateAnEdgeBtwOneVertexAndOneEdge(componentMesh, cutSecondEdge, 0.5f, dragFromVertex, out newVertex, out newEdge);
                                        cuttedVertices.Add(newVertex);
                                    }
                                }
                                else if (dragFromEdge != null)
                                {
                                    if (cutSecondVertex != null)
                                    {
                                        if (Util.CutChangesCustomNormals)
                                            Vertex.SetSurroundingVerticesNormalModifyFlags(cutSecondVertex);
                                        Util.CreateAnEdgeBtwOneVertexAndOneEdge(componentMesh, dragFromEdge, 0.5f, cutSecondVertex, out newVertex, out newEdge);
                                        cuttedVertices.Add(newVertex);
                                    }
                                    else if (cutSecondEdge != null)
                                    {
                                        if (Util.CutChangesCustomNormals)
                                            Edge.SetSurroundingVerticesNormalModifyFlags(cutSecondEdge);
                                        Vertex midVertex;
                                        // The edge-to-edge cut splits both edges, each with 0.5f,
                                        // and returns two new vertices; both are collected, and
                                        // newVertex becomes the next drag start.
                                        Util.CreateAnEdgeBtwTwoEdges(componentMesh, dragFromEdge, 0.5f, cutSecondEdge, 0.5f, out midVertex, out newVertex, out newEdge);
                                        cuttedVertices.Add(newVertex);
                                        cuttedVertices.Add(midVertex);
                                    }
                                }
                                // With a retopology reference object present, normals are first
                                // updated for the new vertices. Each vertex's position and average
                                // normal are then taken to world space with the mesh frame's
                                // combined matrix and cast against the reference. A hit moves the
                                // vertex to the hit point mapped back through the inverse matrix,
                                // and a miss leaves it in place.
                                if (this.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
                                {
                                    if (cuttedVertices.Count > 0)
                                    {
                                        componentMesh.UpdateNormals(cuttedVertices, false);
                                        foreach (Vertex v in cuttedVertices)
                                        {
                                            SlimDX.Vector3 normal = BaseVertex.GetAverageNormal(v, false);
                                            SlimDX.Vector3 worldVertexPos = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, componentMesh.frame.CombinedTransformationMatrix);
                                            SlimDX.Vector3 worldNormal = Vector3.TransformNormal(normal, componentMesh.frame.CombinedTransformationMatrix);
                                            Polygon pickedPoly;
                                            SlimDX.Vector3 worldPickedPos;
                                            this.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(worldVertexPos, worldNormal, out pickedPoly, out worldPickedPos);
                                            if (pickedPoly != null)
                                            {
                                                v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(worldPickedPos, SlimDX.Matrix.Invert(componentMesh.frame.CombinedTransformationMatrix));
                                            }
                                        }
                                    }
                                }
                                // The symmetry rebuild mirrors the half chosen by positive after
                                // the cut, so the cut appears on both sides.
                                if (modelDesigner.IsSymmetryFlagOn && (componentMesh.symmetryAxis > -1))
                                    Util.RebuildSymmetrySide(componentMesh, positive);
                                // The order matters. The mesh and selection are updated and smooth
                                // groups reapplied before screen positions are refreshed, on the
                                // subdivided mesh when one exists, because the next move's hit
                                // detection reads those screen positions.
                                componentMesh.UpdateMesh();
                                componentMesh.SynclonizeSelectionByEdges();
                                componentMesh.selected = false;
                                BaseComponent.ApplyVertexSmoothGroupInfoRecord(componentMesh, modelDesigner.IsSymmetryFlagOn);
                                if (componentMesh.subdivisionComponent != null)
                                {
                                    Component.SubDivideComponent(componentMesh, componentMesh.subdivisionLevel);
                                    componentMesh.mostSubDivisionMeshComponent.UpdateVertexScreenPositionInfo();
                                    componentMesh.mostSubDivisionMeshComponent.UpdatePolygonScrRect();
                                    componentMesh.mostSubDivisionMeshComponent.UpdateElementVisible();
                                }
                                else
                                {
                                    componentMesh.UpdateVertexScreenPositionInfo();
                                    componentMesh.UpdatePolygonScrRect();
                                    componentMesh.UpdateElementVisible();
                                }
                                componentMesh.characterHolder.ComputeProfileData();
                                // Making the new vertex the drag start lets the next move cut from
                                // the end of this segment, chaining the cut as the mouse keeps
                                // moving.
                                dragCutFromItem = newVertex;
                            }
                            catch (Exception ex)
                            {
                                if (AbstractGraphicWindow.DebugingStatic == true)
                                    MessageBox.Show(ex.ToString());
                                modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                                ClearInnerInfo();
                            }
                            // Runs after both success and rollback, so references to elements that
                            // the cut or the rollback removed are dropped before the next event.
                            Invalidate();
                        }
                    }
                    else if (dragCutFromPoly != null)
                    {
                        Component component = dragCutFromPoly.component;
                        if (component.subdivisionComponent != null)
                            component = component.mostSubDivisionMeshComponent;
                        Vertex cutSecondVertex = null;
                        Edge cutSecondEdge = null;
                        Object foundObj;
                        Vector3 worldNear;
                        // This uses the shorter DetectItem overload, limited to the polygon's
                        // component, and only an Edge result is used.
                        modelDesigner.streamLineEngine.DetectItem(component, e.X, e.Y, 1, out foundObj, out worldNear);
                        if ((foundObj != null) && (foundObj is Edge))
                        {
                            cutSecondEdge = (Edge)foundObj;
                            if (cutSecondEdge.component.subdivisionParentComponent != null)
                                cutSecondEdge = Edge.GetTopSubParentEdge(cutSecondEdge);
                            // A found edge is dropped unless it belongs to the start polygon's
                            // edge array.
                            if ((cutSecondEdge != null) && (Edge.Contains(cutSecondEdge, BasePolygon.GetEdgeArray(dragCutFromPoly)) == false))
                                cutSecondEdge = null;
                        }
                        if (cutSecondEdge != null)
                        {
                            dragCutFromItem = cutSecondEdge;
                            dragCutFromPoly = null;
                        }
                        else if (cutSecondVertex != null)
                        {
                            dragCutFromItem = cutSecondVertex;
                            dragCutFromPoly = null;
                        }
                    }
                }
            }
            // The constraint readout is published after the base handler runs, and the
            // transformation origin is cleared on every move.
            base.OnMouseMove(sender, e);
            AbstractGraphicWindow.strTransformationValueDisplay = customTransformationValueDisplay;
            AbstractGraphicWindow.ptTransformationOrigin = null;
        }
        /// <summary>
        /// On left release after a cut, the temporary undo key is confirmed as "Cut", redundant
        /// undo data is pruned and smooth-group records are cleared. The last drag vertex, mapped
        /// to its subdivided counterpart when the mesh is subdivided, is kept as initialVertex.
        /// Every left release resets the drag fields, whether or not a cut happened.
        /// </summary>
        private void OnMouseUp_Core(Object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (dragCutPerformed)
                {
                    modelDesigner.undoRedoManager.ConfirmTemperaryKey("Cut");
                    this.modelDesigner.undoRedoManager.RemoveRedundantData();
                    if (dragCutPerformedCharacter != null)
                        BaseComponent.ClearVertexSmoothGroupInfoRecord(dragCutPerformedCharacter.components);
                    ClearInnerInfo();
                    // Initial edge and polygon are always cleared, so after a drag only a vertex
                    // can remain as the starting point for the next cut.
                    initialVertex = null;
                    initialEdge = null;
                    initialPoly = null;
                    if ((dragCutFromItem != null) && (dragCutFromItem is Vertex))
                    {
                        Vertex v = (Vertex)dragCutFromItem;
                        if (v.component.subdivisionComponent != null)
                            v = Vertex.GetSubVertex(v);
                        initialVertex = v;
                    }
                }
                // The drag state is reset on every left release, so the next press starts a fresh
                // drag with a new undo key.
                dragCutFromItem = null;
                dragCutFromPoly = null;
                dragCutPerformed = false;
                dragCutPerformedCharacter = null;
                dragAmountBigEnoughForDragCut = false;
            }
            base.OnMouseUp(sender, e);
        }
        /// <summary>
        /// Clears the initial elements, their _Back copies and the under-cursor history; the cut
        /// point lists are emptied in place rather than set to null.
        /// </summary>
        public void ClearInitialInfo()
        {
            CleartUnderCursorVertexPrev();
            initialVertex = null;
            initialEdge = null;
            initialPoly = null;
            initialVertex_Back = null;
            initialEdge_Back = null;
            initialPoly_Back = null;
            if (cutPoints != null)
                cutPoints.Clear();
            if (cutPoints_Back != null)
                cutPoints_Back.Clear();

        }
        /// <summary>
        /// Returns true only when an initial vertex, edge or polygon was held and has now been
        /// cleared through ClearInnerInfo. The under-cursor history is cleared in either case.
        /// </summary>
        public override bool ClearHoldingData()
        {
            CleartUnderCursorVertexPrev();
            if ((initialVertex != null) ||
                (initialEdge != null) ||
                (initialPoly != null))
            {
                ClearInnerInfo();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the current character only when none is set. It uses the component of the first
        /// non-null element under the cursor, checked in the order vertex, edge, polygon.
        /// </summary>
        private void SelectedCharacter()
        {
            if (modelDesigner.characterCurrent == null)
            {
                BaseComponent bc = null;
                if (underCursorVertex != null)
                    bc = underCursorVertex.component;
                else if (underCursorEdge != null)
                    bc = underCursorEdge.component;
                else if (underCursorPoly != null)
                    bc = underCursorPoly.component;
                if (bc != null)
                    modelDesigner.CharacterCurrent = (CharacterHolder)(bc.characterHolder);
            }
        }

        /// <summary>
        /// Drops any stored initial, under-cursor or drag-start element that is no longer contained
        /// in its component, such as elements replaced during a cut or undo rollback.
        /// </summary>
        private void Invalidate()
        {
            if ((initialVertex != null) && (BaseVertex.ContainedInComponent(initialVertex) == false))
                initialVertex = null;
            if ((initialEdge != null) && (BaseEdge.ContainedInComponent(initialEdge) == false))
                initialEdge = null;
            if ((initialPoly != null) && (BasePolygon.ContainedInComponent(initialPoly) == false))
                initialPoly = null;
            if ((underCursorVertex != null) && (BaseVertex.ContainedInComponent(underCursorVertex) == false))
                underCursorVertex = null;
            if ((underCursorEdge != null) && (BaseEdge.ContainedInComponent(underCursorEdge) == false))
                underCursorEdge = null;
            if ((underCursorPoly != null) && (BasePolygon.ContainedInComponent(underCursorPoly) == false))
                underCursorPoly = null;

            if (dragCutFromItem != null)
            {
                if (dragCutFromItem is Vertex)
                {
                    if (BaseVertex.ContainedInComponent((Vertex)dragCutFromItem) == false)
                        dragCutFromItem = null;
                }
                else if (dragCutFromItem is Edge)
                {
                    if (BaseEdge.ContainedInComponent((Edge)dragCutFromItem) == false)
                        dragCutFromItem = null;
                }
            }
        }
        /// <summary>
        /// Returns true when any entry appears twice, compared by reference through object ==. For
        /// example, [a,b,a] matches at i=2, j=0, while empty or single-entry lists return false.
        /// The double loop is quadratic in the list length.
        /// </summary>
        private bool HasRepeatedPolyCuts(System.Collections.ArrayList routeCuts)
        {
            for (int j = 0; j < routeCuts.Count; j++)
            {
                for (int i = 0; i < routeCuts.Count; i++)
                {
                    if ((i != j) && (routeCuts[i] == routeCuts[j]))
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Runs only with symmetry on, an axis set and more than one cut point, and assigns each
        /// point a symmetrySign: -2 for none, 0 for center, 1 for positive and -1 for negative.
        /// Vertex points read the vertex's stored symmetry info. Polygon points use the polygon's
        /// side tests and fall back to the point's world position when neither side matches.
        /// </summary>
        private void SetCutPointSymmetryNature(Component component)
        {
            if (this.modelDesigner.IsSymmetryFlagOn && (component.symmetryAxis > -1) && (this.cutPoints != null) && (this.cutPoints.Count > 1))
            {
                foreach (ModelDesigner.CutPoint aPoint in cutPoints)
                {
                    if (aPoint.vertex != null)
                    {
                        if (component.ar_VertexSymmetryInfos[aPoint.vertex.vertexIndexInArray].symmetryNone)
                        {
                            aPoint.symmetrySign = -2;
                        }
                        else if (component.ar_VertexSymmetryInfos[aPoint.vertex.vertexIndexInArray].symmetryCenter)
                        {
                            aPoint.symmetrySign = 0;
                        }
                        else if (component.ar_VertexSymmetryInfos[aPoint.vertex.vertexIndexInArray].symmetryPositive)
                        {
                            aPoint.symmetrySign = 1;
                        }
                        else
                        {
                            aPoint.symmetrySign = -1;
                        }
                    }
                    else if (aPoint.edge != null)
                    {
                        // For edge points, if either endpoint has no symmetry, or the endpoints
                        // lie on opposite sides, the side is taken from the cut point's world
                        // position. If both endpoints are center, the sign is 0. If one is center,
                        // the other endpoint's side is used. If both are on the same side, that
                        // side is used. For example, a center va and a positive vb give 1.
                        BaseVertex va = Edge.GetVertA(aPoint.edge);
                        BaseVertex vb = Edge.GetVertB(aPoint.edge);
                        aPoint.symmetrySign = -2;
                        if (component.ar_VertexSymmetryInfos[va.vertexIndexInArray].symmetryNone
                            || component.ar_VertexSymmetryInfos[vb.vertexIndexInArray].symmetryNone)
                        {
                            SlimDX.Vector3 worldCutPtPos = ModelDesigner.CutPoint.GetPosition(aPoint);
                            bool symmetryNone, symmetryCenter, symmetryPositive;
                            BaseVertex.GetSymmetricalState(component, worldCutPtPos, out symmetryNone, out symmetryCenter, out symmetryPositive);
                            if (symmetryNone == true)
                            {
                                aPoint.symmetrySign = -2;
                            }
                            else if (symmetryCenter)
                            {
                                aPoint.symmetrySign = 0;
                            }
                            else if (symmetryPositive)
                            {
                                aPoint.symmetrySign = 1;
                            }
                            else
                            {
                                aPoint.symmetrySign = -1;
                            }
                        }
                        else if (component.ar_VertexSymmetryInfos[va.vertexIndexInArray].symmetryCenter && component.ar_VertexSymmetryInfos[vb.vertexIndexInArray].symmetryCenter)
                        {
                            aPoint.symmetrySign = 0;
                        }
                        else if (component.ar_VertexSymmetryInfos[va.vertexIndexInArray].symmetryCenter)
                        {
                            if (component.ar_VertexSymmetryInfos[vb.vertexIndexInArray].symmetryPositive)
                            {
                                aPoint.symmetrySign = 1;
                            }
                            else
                            {
                                aPoint.symmetrySign = -1;
                            }
                        }
                        else if (component.ar_VertexSymmetryInfos[vb.vertexIndexInArray].symmetryCenter)
                        {
                            if (component.ar_VertexSymmetryInfos[va.vertexIndexInArray].symmetryPositive)
                            {
                                aPoint.symmetrySign = 1;
                            }
                            else
                            {
                                aPoint.symmetrySign = -1;
                            }
                        }
                        else if (component.ar_VertexSymmetryInfos[va.vertexIndexInArray].symmetryPositive != component.ar_VertexSymmetryInfos[vb.vertexIndexInArray].symmetryPositive)
                        {
                            SlimDX.Vector3 worldCutPtPos = ModelDesigner.CutPoint.GetPosition(aPoint);
                            bool symmetryNone, symmetryCenter, symmetryPositive;
                            BaseVertex.GetSymmetricalState(component, worldCutPtPos, out symmetryNone, out symmetryCenter, out symmetryPositive);
                            if (symmetryNone)
                            {
                                aPoint.symmetrySign = -2;
                            }
                            else if (symmetryCenter)
                            {
                                aPoint.symmetrySign = 0;
                            }
                            else if (symmetryPositive)
                            {
                                aPoint.symmetrySign = 1;
                            }
                            else
                            {
                                aPoint.symmetrySign = -1;
                            }
                        }
                        else if (component.ar_VertexSymmetryInfos[va.vertexIndexInArray].symmetryPositive)
                        {
                            aPoint.symmetrySign = 1;
                        }
                        else
                        {
                            aPoint.symmetrySign = -1;
                        }
                    }
                    else if (aPoint.poly != null)
                    {
                        aPoint.symmetrySign = -2;
                        if (BasePolygon.IsSymmetricalNegative(aPoint.poly))
                        {
                            aPoint.symmetrySign = -1;
                        }
                        else if (BasePolygon.IsSymmetricalPositive(aPoint.poly))
                        {
                            aPoint.symmetrySign = 1;
                        }
                        else
                        {
                            SlimDX.Vector3 worldCutPtPos = ModelDesigner.CutPoint.GetPosition(aPoint);
                            bool symmetryNone, symmetryCenter, symmetryPositive;
                            BaseVertex.GetSymmetricalState(component, worldCutPtPos, out symmetryNone, out symmetryCenter, out symmetryPositive);
                            if (symmetryNone == true)
                            {
                                aPoint.symmetrySign = -2;
                            }
                            else if (symmetryCenter)
                            {
                                aPoint.symmetrySign = 0;
                            }
                            else if (symmetryPositive)
                            {
                                aPoint.symmetrySign = 1;
                            }
                            else
                            {
                                aPoint.symmetrySign = -1;
                            }
                        }
                    }
                }
                // This second pass handles edge points that lie between two consecutive
                // center-vertex cut points. They are collected after the first and set to 0 when
                // the second arrives. A non-center vertex or a polygon point ends the run. For
                // example, [V center, E1, E2, V center] sets E1 and E2 to 0, while [V center, E1,
                // V positive] leaves E1 alone.
                System.Collections.ArrayList cutPointsSameVertex = new System.Collections.ArrayList();
                ModelDesigner.CutPoint activeVertexCutPoint = null;
                for (int i = 0; i < cutPoints.Count; i++)
                {
                    ModelDesigner.CutPoint currCutPointHolder = (ModelDesigner.CutPoint)cutPoints[i];
                    if (currCutPointHolder.vertex != null)
                    {
                        if (!component.ar_VertexSymmetryInfos[currCutPointHolder.vertex.vertexIndexInArray].symmetryNone
                            && component.ar_VertexSymmetryInfos[currCutPointHolder.vertex.vertexIndexInArray].symmetryCenter)
                        {
                            if (cutPointsSameVertex.Count > 0)
                            {
                                foreach (ModelDesigner.CutPoint cpOnSameEdge in cutPointsSameVertex)
                                    cpOnSameEdge.symmetrySign = 0;
                            }
                            activeVertexCutPoint = currCutPointHolder;
                        }
                        else
                            activeVertexCutPoint = null;
                        cutPointsSameVertex.Clear();
                    }
                    else if (currCutPointHolder.edge != null)
                    {
                        if (activeVertexCutPoint != null)
                            cutPointsSameVertex.Add(currCutPointHolder);
                    }
                    else
                    {
                        activeVertexCutPoint = null;
                        cutPointsSameVertex.Clear();
                    }
                }
            }
        }
        /// <summary>
        /// Returns 1 for the negative side, 0 for the positive side and -1 when the element is on
        /// neither side or the point has no element. This coding differs from symmetrySign.
        /// </summary>
        private int GetCutPointSymmetrySide(ModelDesigner.CutPoint cp)
        {
            int retSide = -1;
            if (cp.vertex != null)
            {
                if (Vertex.IsSymmetricalNegative(cp.vertex))
                    retSide = 1;
                else if (Vertex.IsSymmetricalPositive(cp.vertex))
                    retSide = 0;
            }
            else if (cp.edge != null)
            {
                if (Edge.IsSymmetricalNegative(cp.edge))
                    retSide = 1;
                else if (Edge.IsSymmetricalPositive(cp.edge))
                    retSide = 0;
            }
            else if (cp.poly != null)
            {
                if (BasePolygon.IsSymmetricalNegative(cp.poly))
                    retSide = 1;
                else if (BasePolygon.IsSymmetricalPositive(cp.poly))
                    retSide = 0;
            }
            return retSide;
        }
        
        /// <summary>
        /// This overload forwards every argument and passes false as the final parameter of the
        /// full PerformCutSameComponent.
        /// </summary>
        private System.Collections.ArrayList PerformCutSameComponent(bool skipPolyCutPt, bool canCreateKey, bool isFinal, bool cutBySpline, bool closeLoop, bool canClearSelection)
        {
            return PerformCutSameComponent(skipPolyCutPt, canCreateKey, isFinal, cutBySpline, closeLoop, canClearSelection, false);
        }
    }
}
