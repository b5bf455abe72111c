/*
 * Routes mouse input for a polygon-creation modeling operation and holds helpers for its spline
 * and transform work. A press passes through a fixed chain of modes: a bridging undo key is
 * committed on right click, then the cut operation takes over if cut mode is active or just
 * entered, then the tweak operation takes over under the point-tweak key combinations, and a
 * pending spline result blocks everything else. Only after these does a left press reset drag
 * state and create geometry: extension polygons, slice points, capped holes, closed polygons, snap
 * points or bridges. The flags isInCutMode, isInPointTweakMode and splineApplied are shared by
 * every handler and decide which one acts. The remaining methods reproject moved vertices onto a
 * retopology reference, flag changed components, and apply, reapply, finalize or delete splines
 * through temporary undo keys.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class PolygonCreateOp : BaseModelingOperation
    {
        /// <summary>
        /// Each early return in this method also skips base.OnMouseDown, so the base handler only
        /// sees presses that reach the creation logic.
        /// </summary>
        public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // This check runs before any mode dispatch, so a right click commits the temporary
            // undo key from bridging even when cut mode then consumes the press.
            if (bridgingTemporaryKeyCreated && e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                bridgingTemporaryKeyCreated = false;
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            }
            if (isInCutMode)
            {
                modelDesigner.cutOperation.OnMouseDown(sender, e);
                return;
            }
            // A synthetic move with no buttons is sent first so the cut operation updates what
            // lies under the cursor before it receives the press. Cut mode is entered only if
            // CutActivated reports true afterwards.
            if (CanEnterCutMode && IsCutModeKeyDown)
            {
                modelDesigner.cutOperation.OnMouseMove(sender, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, e.X, e.Y, 0));
                modelDesigner.cutOperation.OnMouseDown(sender, e);
                if (CutActivated)
                {
                    isInCutMode = true;
                }
            }
            if (isInCutMode)
            {
                return;
            }
            // A right press drops the selected edge, which also cancels any pending bridge that
            // needs selectedEdge below.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                selectedEdge = null;
            }
            // In this state every press is consumed. Only Ctrl+X or Alt+X, with exactly those two
            // keys down, hands control to the tweak operation. Any other key state returns without
            // creating geometry.
            if (IsReadyForPointTweakMode)
            {
                if (modelDesigner.mainForm.Key_X_Down && modelDesigner.mainForm.Key_Ctrl_Down && modelDesigner.mainForm.keyboardControler.pressedDownKeys.Count == 2)
                {
                    isInPointTweakMode = true;
                    modelDesigner.tweakOp.SetAsChannelOperation();
                    // The two settings lists differ only in their eleventh argument, chosen by the
                    // soft-selection pick style.
                    if (IsSoftSelectionTweakPointPickStyle)
                    {
                        modelDesigner.tweakOp.SetExternalCallSettings(true, false, 0, false, false, false, false, false, false, false, true, true, false, false, false, true);
                    }
                    else
                    {
                        modelDesigner.tweakOp.SetExternalCallSettings(true, false, 0, false, false, false, false, false, false, false, false, true, false, false, false, true);
                    }
                    modelDesigner.transformManager.selectionBasedOnVertexOnly = true;
                    // As with cut mode, a buttonless move at the press position is forwarded
                    // first, so the tweak operation picks the point under the cursor before the
                    // press.
                    modelDesigner.tweakOp.OnMouseMove
                        (sender, new System.Windows.Forms.MouseEventArgs(
                            System.Windows.Forms.MouseButtons.None, e.Clicks, e.X, e.Y, e.Delta));
                    modelDesigner.tweakOp.OnMouseDown(sender, e);
                    return;
                }
                else if (modelDesigner.mainForm.Key_X_Down && modelDesigner.mainForm.Key_Alt_Down && modelDesigner.mainForm.keyboardControler.pressedDownKeys.Count == 2)
                {
                    isInPointTweakMode = true;
                    modelDesigner.tweakOp.SetAsChannelOperation();
                    // Here the two settings lists differ in their tenth and twelfth arguments.
                    // This branch has no return of its own but reaches the shared return below.
                    if (IsSoftSelectionTweakPointPickStyle)
                    {
                        modelDesigner.tweakOp.SetExternalCallSettings(true, false, 0, false, false, false, false, false, true, true, false, false, false, false, false, true);
                    }
                    else
                    {
                        modelDesigner.tweakOp.SetExternalCallSettings(true, false, 0, false, false, false, false, false, true, false, false, true, false, false, false, true);
                    }
                    modelDesigner.transformManager.selectionBasedOnVertexOnly = true;
                    modelDesigner.tweakOp.OnMouseMove
                        (sender, new System.Windows.Forms.MouseEventArgs(
                            System.Windows.Forms.MouseButtons.None, e.Clicks, e.X, e.Y, e.Delta));
                    modelDesigner.tweakOp.OnMouseDown(sender, e);
                }
                return;
            }
            //temporary exit
            if (splineApplied)
            {
                return;
            }

            // A left press resets all per-drag state and stores the press position in three forms
            // for later move handling. Rotation offset zero, angle 0 and scale 1 give a neutral
            // edge transform to start from.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                polygonTransformingCueInfo = null;
                edgeTransformingCueInfo = null;
                vertexTransformingCueInfo = null;
                strippingInverval = null;
                strippingExtrusion = false;
                refUserMultiEdges = null;
                refUserMultiEdgesLesser = null;
                refEdgeNormalExtrusion = null;
                mouseLeftBtnDownPt = new SlimDX.Vector2((float)e.X, (float)e.Y);
                extrudeScrStridePrev = 0f;
                mouseLeftBtnDraged = false;
                mouseLeftBtnDownPosNew = new System.Drawing.Point(e.X, e.Y);
                mouseLeftBtnPosPrev = new System.Drawing.Point(e.X, e.Y);

                extrusionVertex = null;
                extrusionEdge = null;
                //rotation
                mouseLeftBtnPosOffset = SlimDX.Vector2.Zero;
                edgeRotationAngle = 0f;
                edgeScale = 1f;
                // Records whether an extension edge was absent at the moment of the press, before
                // the branch below can create one.
                extensionEdgeNullOnLMBDown = (extensionEdge == null);
            }

            // An extension edge in progress takes precedence over every other creation path, for
            // either button.
            if (extensionEdge != null)
            {
                ProcessExtensionPolyCreation(e, true);
            }
            else
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    // Starts a slice only when X is the single key held and nothing is hovered,
                    // selected or being extruded. mouseLeftBtnDownPosNew was just set from e, so
                    // both slice points begin at the press position as a zero-length segment.
                    if (!firstPtIsUnderCursor
                        && extrusionEdge == null
                        && extrusionVertex == null
                        && vertexUnderCursor == null
                        && edgeUnderCursor == null
                        && selectedVertices.Count == 0
                        && selectedEdge == null
                        && extensionEdge == null
                        && modelDesigner.mainForm.Key_X_Down && modelDesigner.mainForm.keyboardControler.pressedDownKeys.Count == 1)
                    {
                        slicePtA = new SlicePoint(new SlimDX.Vector2(mouseLeftBtnDownPosNew.X, mouseLeftBtnDownPosNew.Y));
                        slicePtB = new SlicePoint(new SlimDX.Vector2(e.X, e.Y));
                    }
                    else
                    {
                        bool temporarySignalDriven = false;
                        // Ctrl+Alt on a hovered edge caps the hole it borders. The flag stops the
                        // empty-space branch below from also adding a point on this same click.
                        if (!isInChanneledOperationMode && edgeUnderCursor != null && modelDesigner.mainForm.Key_Ctrl_Down && modelDesigner.mainForm.Key_Alt_Down)
                        {
                            CapHole(edgeUnderCursor);
                            edgeUnderCursor = null;
                            temporarySignalDriven = true;
                        }
                        // The current positionInCurve is copied onto the clicked holder, and the
                        // hover reference is cleared so the next press cannot add it twice.
                        if (!isInChanneledOperationMode && splineHolderUnderCursor != null)
                        {
                            selectedSplineHolders.Add(splineHolderUnderCursor);
                            splineHolderUnderCursor.positionInCurve = positionInCurve;
                            splineHolderUnderCursor.Selected = true;
                            this.splineHolderUnderCursor = null;
                        }
                        // Clicking the first point closes the loop and needs at least three
                        // points. One null is appended per point added after the first, plus this
                        // closing one, so three points give three runThroughEdges entries, one per
                        // polygon side.
                        if (firstPtIsUnderCursor)
                        {
                            if (selectedVertices.Count > 2)
                            {
                                runThroughEdges.Add(null);
                                CreatePolygon(false);
                            }
                        }
                        else if (vertexUnderCursor == null && edgeUnderCursor == null && extrusionVertex == null &&
                                 extrusionEdge == null && selectedEdge == null && selectedSplineHolders.Count == 0 && !modelDesigner.mainForm.Key_X_Down &&
                                 !temporarySignalDriven)
                        {
                            // Points are added only outside a channeled operation, unless an
                            // external caller asked for polygons from vertices.
                            if (!isInChanneledOperationMode || externalCallCreatePolygonFromVertices)
                            {
                                // A hovered vertex blocks the snap point when the selection holds
                                // no Vertex objects, or when its first Vertex lies on the same
                                // base mesh component. Both branches break, so only the first
                                // Vertex entry is checked. A first Vertex on another component
                                // lets the snap point be added.
                                bool isItCanBePutAsVertex = false;
                                Vertex selectedVertex = this.vertexUnderCursor2;
                                if (selectedVertex != null)
                                {
                                    bool isInChannelOperation = false;
                                    bool hasSelectedVertex = false;
                                    foreach (object obj in this.selectedVertices)
                                    {
                                        if (obj is Vertex)
                                        {
                                            isInChannelOperation = true;
                                            if (((Vertex)obj).component.baseMeshComponent != selectedVertex.component.baseMeshComponent)
                                            {
                                                break;
                                            }
                                            hasSelectedVertex = true;
                                            break;
                                        }
                                    }
                                    if (hasSelectedVertex || !isInChannelOperation)
                                    {
                                        isItCanBePutAsVertex = true;
                                    }
                                }
                                if (!isItCanBePutAsVertex && IsOKForPolygonCreatingFromSelectedPoints)
                                {
                                    ReferenceVector3 snapPt;
                                    // With a constraint point set, the snap is taken at its
                                    // coordinates instead of the raw cursor, and the component
                                    // found there is discarded.
                                    if (refVHConstraintPt != null)
                                    {
                                        Component componentUnderCursor;
                                        snapPt = GetSnapPoint(refVHConstraintPt.v.X, refVHConstraintPt.v.Y, false, true, out componentUnderCursor);
                                    }
                                    else
                                    {
                                        snapPt = GetSnapPoint(e.X, e.Y, false);
                                    }
                                    if (snapPt != null)
                                    {
                                        // Adds the runThroughEdges entry for the side between the
                                        // previous point and this one; the first point has no side
                                        // yet.
                                        if (selectedVertices.Count > 0)
                                        {
                                            runThroughEdges.Add(null);
                                        }
                                        selectedVertices.Add(snapPt.v);
                                    }
                                }
                            }
                        }
                        else if (selectedEdge != null && selectedEdgeIsForBridging && edgeUnderCursor != null)
                        {
                            bridgeCurveStrength = 1f;
                            FinishEdgeBridging();
                        }
                    }
                    // Reset after every left press, so closing the loop needs the first point to
                    // be detected under the cursor again.
                    firstPtIsUnderCursor = false;
                    // In a channeled extrude-vertex call, the vertex at the click position is
                    // looked up when hovering found none; the channel flag it returns is ignored.
                    if (isInChanneledOperationMode && externalCallCreatePolygonExtrudeVertex
                        && vertexUnderCursor == null)
                    {
                        bool isInChannelOperation;
                        DetectUnderCursorVertex(e.X, e.Y, out vertexUnderCursor, out isInChannelOperation);
                    }
                }
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    creationSnapPt = null;
                }
            }
            base.OnMouseDown(sender, e);
        }

        public override void OnMouseEnter(object sender, System.EventArgs e)
        {
            // Cut mode and a pending spline both stop canRenderLine from being set, so the line
            // preview resumes only in plain creation.
            if (isInCutMode)
            {
                modelDesigner.cutOperation.OnMouseEnter(sender, e);
                return;
            }
            //temporary exit
            if (splineApplied)
            {
                return;
            }
            canRenderLine = true;
            base.OnMouseEnter(sender, e);
        }

        public override void OnMouseLeave(object sender, System.EventArgs e)
        {
            if (isInCutMode)
            {
                modelDesigner.cutOperation.OnMouseLeave(sender, e);
                return;
            }
            //temporary exit
            if (splineApplied)
            {
                return;
            }
            base.OnMouseLeave(sender, e);
        }

        /// <summary>
        /// Order of priority: an active point tweak, then a ready one (with the extra true
        /// argument), then cut mode. Otherwise the wheel direction is queued in incSegInWait as +1
        /// or -1; a zero Delta counts as -1.
        /// </summary>
        public override void OnMouseWheel(object sender, MouseEventArgs e)
        {
            if (isInPointTweakMode)
            {
                modelDesigner.tweakOp.OnMouseWheel(sender, e);
            }
            else if (IsReadyForPointTweakMode)
            {
                modelDesigner.tweakOp.OnMouseWheel(sender, e, true);
            }
            else if (isInCutMode)
            {
                modelDesigner.cutOperation.OnMouseWheel(sender, e);
            }
            else
            {
                if (e.Delta > 0)
                {
                    incSegInWait = 1;
                }
                else
                {
                    incSegInWait = -1;
                }
                base.OnMouseWheel(sender, e);
            }
        }

        /// <summary>
        /// Shifts the stored previous position and the rotation offset by the same amount the
        /// pointer moved, so drag deltas stay correct after the pointer is repositioned.
        /// </summary>
        public override void OffsetMousePoint(System.Drawing.Point ptOld, System.Drawing.Point ptNew, int difX, int difY)
        {
            mouseLeftBtnPosPrev.X += difX;
            mouseLeftBtnPosPrev.Y += difY;
            this.mouseLeftBtnPosOffset.X += (float)difX;
            this.mouseLeftBtnPosOffset.Y += (float)difY;
            base.OffsetMousePoint(ptOld, ptNew, difX, difY);
        }

        public override void OnSceneMouseDown(object sender, MouseEventArgs e)
        {
            base.OnSceneMouseDown(sender, e);
        }

        /// <summary>
        /// Rebuilds the mesh if flagged, with OnMeshModifiedEventBlocked set around the rebuild so
        /// mesh-modified handling is suppressed. Smooth-group info is then reapplied to the
        /// extrusion target's component.
        /// </summary>
        private void UpdateTransforming(Component component, ArrayList verts)
        {
            if (component.meshNotUpdated)
            {
                OnMeshModifiedEventBlocked = true;
                component.UpdateMesh();
                if (extrusionVertex != null)
                {
                    BaseComponent.ApplyVertexSmoothGroupInfoRecord(extrusionVertex.component, modelDesigner.IsSymmetryFlagOn);
                }
                else if (extrusionEdge != null)
                {
                    BaseComponent.ApplyVertexSmoothGroupInfoRecord(extrusionEdge.component, modelDesigner.IsSymmetryFlagOn);
                }
                OnMeshModifiedEventBlocked = false;
            }
            System.Collections.ArrayList affectedVerts = new System.Collections.ArrayList();
            System.Collections.ArrayList selectedVerts = new System.Collections.ArrayList();
            // generalFlag marks vertices not yet handled. Setting it on every vertex, then
            // clearing it on each moved vertex and its mirror, processes each pair once. Mirrors
            // go into affectedVerts only; selectedVerts keeps the moved vertices.
            if (modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
            {
                foreach (BaseVertex bVert in component.ar_Vertexs)
                {
                    ((Vertex)bVert).generalFlag = true;
                }
                foreach (object vertObj in verts)
                {
                    Vertex vert = (Vertex)vertObj;
                    if (vert != null)
                    {
                        if (vert.generalFlag)
                        {
                            if (BaseVertex.ContainedInComponent(vert))
                            {
                                Util.UpdateSymmetricalVertexPosition(vert, vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX);
                                vert.generalFlag = false;
                                affectedVerts.Add(vert);
                                selectedVerts.Add(vert);
                                BaseVertex symmvert = BaseVertex.GetSymmetricalVertex(vert);
                                if ((symmvert != null) && (symmvert.generalFlag))
                                {
                                    symmvert.generalFlag = false;
                                    affectedVerts.Add(symmvert);
                                }
                            }
                        }
                    }
                }
                // With a retopology reference, each moved vertex is taken to world space and cast
                // along its average normal onto the reference. A hit is brought back by the
                // inverse combined matrix, and a miss keeps the current position. All targets are
                // computed before any is written, so no cast reads a vertex already moved in this
                // pass.
                if (modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
                {
                    ArrayList adjustingVerts = selectedVerts;
                    component.UpdateNormals(adjustingVerts);
                    SlimDX.Vector3[] newPositions = new SlimDX.Vector3[adjustingVerts.Count];
                    for (int i = 0; i < adjustingVerts.Count; i++)
                    {
                        Vertex v = (Vertex)adjustingVerts[i];
                        SlimDX.Vector3 avNV = BaseVertex.GetAverageNormal(v, false);
                        SlimDX.Vector3 vsNew = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, component.frame.CombinedTransformationMatrix);
                        SlimDX.Vector3 vnNew = Vector3.TransformNormal(avNV, component.frame.CombinedTransformationMatrix);
                        Polygon interiorPoly;
                        SlimDX.Vector3 intersectionPt;
                        component.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(vsNew, vnNew, out interiorPoly, out intersectionPt);
                        if (interiorPoly != null)
                        {
                            newPositions[i] = Vector3.TransformCoordinate(intersectionPt, Matrix.Invert(component.frame.CombinedTransformationMatrix));
                        }
                        else
                        {
                            newPositions[i] = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                        }
                    }
                    for (int i = 0; i < adjustingVerts.Count; i++)
                    {
                        Vertex v = (Vertex)adjustingVerts[i];
                        // Vertices no longer in their component are skipped, and each written
                        // position is mirrored to its symmetrical partner.
                        if (BaseVertex.ContainedInComponent(v))
                        {
                            v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = newPositions[i];
                            Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                        }
                    }
                }
            }
            else
            {
                // Without symmetry, every given vertex counts as affected, and the projection
                // below writes positions without mirroring.
                affectedVerts = verts;
                if (modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
                {
                    ArrayList adjustingVerts = verts;
                    component.UpdateNormals(adjustingVerts);
                    SlimDX.Vector3[] newPositions = new SlimDX.Vector3[adjustingVerts.Count];
                    for (int i = 0; i < adjustingVerts.Count; i++)
                    {
                        Vertex v = (Vertex)adjustingVerts[i];
                        SlimDX.Vector3 avNV = BaseVertex.GetAverageNormal(v, false);
                        SlimDX.Vector3 vsNew = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, component.frame.CombinedTransformationMatrix);
                        SlimDX.Vector3 vnNew = Vector3.TransformNormal(avNV, component.frame.CombinedTransformationMatrix);
                        Polygon interiorPoly;
                        SlimDX.Vector3 intersectionPt;
                        component.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(vsNew, vnNew, out interiorPoly, out intersectionPt);
                        if (interiorPoly != null)
                        {
                            newPositions[i] = Vector3.TransformCoordinate(intersectionPt, Matrix.Invert(component.frame.CombinedTransformationMatrix));
                        }
                        else
                        {
                            newPositions[i] = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                        }
                    }
                    for (int i = 0; i < adjustingVerts.Count; i++)
                    {
                        Vertex v = (Vertex)adjustingVerts[i];
                        v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = newPositions[i];
                    }
                }
            }
            // The deformation update uses affectedVerts, which in the symmetric case includes
            // mirror partners that were never projected.
            component.UpdateAfterDeforming(affectedVerts);

            ((MeshContainerDerived)((Frame)component.frame).MeshContainer).UpdateOnDesignMode(component.frame, false);
        }

        /// <summary>
        /// Marks as transformed the component of each active target. Components shared by several
        /// targets are simply flagged again.
        /// </summary>
        private void UpdateComponentChangFlags()
        {
            if (extrusionVertex != null)
            {
                ((Component)extrusionVertex.component).changeFlags.transformed = true;
            }

            if (selectedEdge != null)
            {
                ((Component)selectedEdge.component).changeFlags.transformed = true;
            }

            if (extensionEdge != null)
            {
                ((Component)extensionEdge.component).changeFlags.transformed = true;
            }

            if (extrusionEdge != null)
            {
                ((Component)extrusionEdge.component).changeFlags.transformed = true;
            }
        }

        /// <summary>
        /// Does nothing unless a spline is pending. Otherwise it commits the temporary undo key,
        /// prunes redundant undo data and clears the holder selection, which unblocks mouse input.
        /// </summary>
        private void FinalizeSplineApply()
        {
            if (splineApplied)
            {
                splineApplied = false;
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                modelDesigner.undoRedoManager.RemoveRedundantData();
                ClearSelectedSplineHolders();
            }
        }

        /// <summary>
        /// Refused while a spline result is pending. The dialog chooses between removing only
        /// selected holders and clearing all. Choosing selected with none selected returns without
        /// refreshing the views.
        /// </summary>
        private void DeleteSpline()
        {
            if (splineApplied)
            {
                return;
            }
            if (splineHolders.Count > 0)
            {
                PolyCreateSplineOptions pcso = new PolyCreateSplineOptions(graphicWindow, null);
                if (System.Windows.Forms.DialogResult.OK == modelDesigner.graphicWindow.ShowDialog(pcso))
                {
                    bool deleteIndividually = pcso.DeleteSelected;
                    if (deleteIndividually && selectedSplineHolders.Count == 0)
                    {
                        //do nothing
                        return;
                    }
                    else if (deleteIndividually)
                    {
                        foreach (SplineHolder deleteHolder in selectedSplineHolders)
                        {
                            splineHolders.Remove(deleteHolder);
                        }
                        ClearSelectedSplineHolders();
                    }
                    else
                    {
                        splineHolders.Clear();
                        ClearSelectedSplineHolders();
                    }
                    ((LanlaNor.AbstractGraphicWindow)graphicWindow).UpdateAllViews();
                }
            }
        }

        /// <summary>
        /// Reapplies a pending spline with a new segment count: the state is restored from the
        /// temporary key, the retopology control gets the count, and the spline is applied again.
        /// With no temporary record, the pending flag is just dropped.
        /// </summary>
        private void ApplySpline(int seg)
        {
            if (splineApplied)
            {
                if (modelDesigner.undoRedoManager.HasTemperaryRecord)
                {
                    modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                    modelDesigner.mainForm.edgeModControl.retopoCtrl.Segments = seg;
                    ApplySpline(false);
                }
                else
                {
                    splineApplied = false;
                }
            }
        }

        /// <summary>
        /// Acts as a toggle: the first call applies the spline, and a call while one is pending
        /// finalizes it.
        /// </summary>
        private void ApplySpline()
        {
            if (!splineApplied)
            {
                ApplySpline(true);
            }
            else
            {
                FinalizeSplineApply();
            }
        }
    }
}
