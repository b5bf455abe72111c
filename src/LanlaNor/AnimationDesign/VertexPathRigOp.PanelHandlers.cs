/*
 * Handles the panel controls, keyboard, mouse and lifecycle hooks of a modeling operation that
 * binds mesh vertices to a path spline and lets the user edit that spline's cubic points. Handlers
 * that change points first call CreateTransformKey and then ConfirmTemperaryKey so undo can
 * restore the old values. They then rebuild the derived curve data, the link info in soft
 * selection mode, and the mesh, set selectionChanged and redraw all views. The handlers share
 * selectionInfo, pathCurveCharacter, the additionalChs list, isInSoftSelectionMode and the
 * updatInWait flag. Update consumes updatInWait, and Begin and Exit reset this state around a
 * session.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LanlaNor;

using SlimDX;

namespace LanlaNor.AnimationDesign
{
        public partial class VertexPathRigOp : BaseModelingOperation
        {
                /// <summary>
                /// Resets the scale of the targeted cubic points to identity and leaves rotation
                /// untouched. Targets are the path curve plus every additional curve. With no
                /// selected point or no selected spline, every point of every curve is reset.
                /// Otherwise only the selected spline is visited, and only its primary selected
                /// point and the points in selectedCubicPts are reset.
                /// </summary>
                private void btnResetTransformScale_Click(Object sender, EventArgs e)
                {
                        // Both guards are needed because the loop below dereferences selectionInfo
                        // for every point, and the path curve is the first curve processed.
                        if (pathCurveCharacter == null)
                                return;
                        if (selectionInfo == null)
                                return;

                        // The undo key is recorded and confirmed before any scale is written, so
                        // one undo step restores all the scales changed by this click.
                        CreateTransformKey(false, "Reset curve point scale");
                        modelDesigner.undoRedoManager.ConfirmTemperaryKey();

                        // The path curve is put first, then the additional curves in their list
                        // order. The same combined set is built in OnRenderTimerClick to decide
                        // whether this button is enabled.
                        ArrayList charactersToWorkOn = new ArrayList();
                        charactersToWorkOn.Add(pathCurveCharacter);
                        foreach (CharacterHolder sch in additionalChs)
                        {
                                charactersToWorkOn.Add(sch);
                        }

                        foreach (CharacterHolder ch in charactersToWorkOn)
                        {
                                // A curve is processed when there is no primary point or no
                                // selected spline. Otherwise it is processed only if it is the
                                // selected spline, so a multi-point selection on one spline never
                                // resets points on the others.
                                if (selectionInfo.selectedCubicPt == null || selectionInfo.selectedSpline == null ||
                                        ch == selectionInfo.selectedSpline)
                                {

                                        // Only the first curve of each curve character is read;
                                        // any further curves in the character keep their scales.
                                        Curve widthCurve = (Curve)((CurveCharacter)ch.character).curves[0];
                                        foreach (CubicPoint cp in widthCurve.points)
                                        {
                                                // A point qualifies when nothing is selected, or
                                                // when it is the primary selected point or one of
                                                // the extra selected points.
                                                if (selectionInfo.selectedCubicPt == null ||
                                                        cp == selectionInfo.selectedCubicPt ||
                                                        selectionInfo.selectedCubicPts.Contains(cp))
                                                {
                                                        // Soft selection mode stores scale as a single float
                                                        // in cp.scale. The other mode stores a per-axis
                                                        // vector in cp.vScale, so each mode resets only its
                                                        // own field.
                                                        if (isInSoftSelectionMode)
                                                        {
                                                                cp.scale = 1.0f;
                                                        }
                                                        else
                                                        {
                                                                cp.vScale = new Vector3(1.0f, 1.0f, 1.0f);
                                                        }
                                                }
                                        }
                                }
                        }

                        // In soft selection mode the link info is rebuilt after the scales change,
                        // as OnUndoRedo and OnSoftSelectionFalloutChanged also do.
                        if (isInSoftSelectionMode)
                        {
                                BuildLinkInfo();
                        }

                        // Setting selectionChanged marks the selection as changed for the designer
                        // after the point values have been rewritten.
                        modelDesigner.changeFlags.selectionChanged = true;


                        // Update rebuilds the mesh from updatInWait only when real-time update is
                        // enabled on selectionInfo; otherwise the flag stays set until a later
                        // Update can consume it.
                        updatInWait = true;
                        Update();
                        // All views are redrawn after the mesh update so the reset scale is
                        // visible at once.
                        modelDesigner.graphicWindow.UpdateAllViews();
                }

        /// <summary>
        /// The Focused test limits the handler to user clicks, because CheckedChanged also fires
        /// when code sets Checked. The change is recorded as an undo key before the mesh is rebuilt
        /// with the new orientation setting.
        /// </summary>
        private void cbxMaintainOrientation_CheckedChanged(Object sender, EventArgs e)
        {
            if (((Control)sender).Focused && selectionInfo != null && this.pathCurveCharacter != null)
            {
                CreateTransformKey(false);
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                UpdateMesh();
                // The selection and transform matrix are rebuilt only while a primary point is
                // selected, since only then is there a transform to rebuild.
                if (selectionInfo.selectedCubicPt != null)
                {
                    modelDesigner.changeFlags.selectionChanged = true;
                    modelDesigner.transformManager.BuildSelectionsAndTransformatrix();
                }
                modelDesigner.graphicWindow.UpdateAllViews();
            }
        }


        /// <summary>
        /// Only a change made by the user, with the radio button focused, rebuilds the selection
        /// info; programmatic changes are ignored.
        /// </summary>
        private void rdbObjectMode_CheckedChanged(Object sender, EventArgs e)
        {
            if (((Control)sender).Focused)
            {
                CreateSelectionInfo();
            }
        }

        /// <summary>
        /// Same undo-key, mesh-rebuild and redraw sequence as the orientation checkbox. It applies
        /// when the user toggles the reverse-direction option with a selection and a path curve
        /// present.
        /// </summary>
        private void cbxInReverseDir_CheckedChanged(Object sender, EventArgs e)
        {
            if (((Control)sender).Focused && this.selectionInfo != null && this.pathCurveCharacter != null)
            {
                CreateTransformKey(false);
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                UpdateMesh();
                if (selectionInfo.selectedCubicPt != null)
                {
                    modelDesigner.changeFlags.selectionChanged = true;
                    modelDesigner.transformManager.BuildSelectionsAndTransformatrix();
                }
                modelDesigner.graphicWindow.UpdateAllViews();
            }
        }


        /// <summary>
        /// Same sequence again for the constraint axis radio buttons. An undo key is confirmed
        /// first so the axis change can be undone together with its mesh effect.
        /// </summary>
        private void rdbConstraintAxis_CheckedChanged(Object sender, EventArgs e)
        {
           if (((Control)sender).Focused && this.selectionInfo != null && this.pathCurveCharacter != null)
            {
                CreateTransformKey(false);
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                UpdateMesh();
                if (selectionInfo.selectedCubicPt != null)
                {
                    modelDesigner.changeFlags.selectionChanged = true;
                    modelDesigner.transformManager.BuildSelectionsAndTransformatrix();
                }
                modelDesigner.graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>
        /// Only flags the selection as changed; no undo key is recorded and the mesh is not rebuilt
        /// here.
        /// </summary>
        private void cbxUseRotatedOrientation_CheckedChanged(Object sender, EventArgs e)
        {
            modelDesigner.changeFlags.selectionChanged = true;
        }

        /// <summary>
        /// Builds the hint list shown to the user, each entry written as an action and its input
        /// separated by "&lt;&gt;". It checks, in order, for no selection, then soft selection
        /// mode, then a missing path curve, then normal editing. The hover state, the held point
        /// and ValueInputAvailable decide which entries appear.
        /// </summary>
        public override ArrayList GetOperationCueStrs()
        {
                ArrayList cueStrs = new ArrayList();

                // Without selection info no other hint applies, so a single entry is returned.
                if (selectionInfo == null)
                {
                        cueStrs.Add("No selection to work on");

                }
                else if (isInSoftSelectionMode)
                {

                        // In soft selection mode the first hint depends on whether a path curve
                        // exists. Once it does, P+LMB adds or removes extra curves, matching the
                        // soft selection branch of OnMouseDown.
                        if (pathCurveCharacter == null)
                        {
                                cueStrs.Add("Select path-spline<>LMB");
                        }
                        else
                        {
                                cueStrs.Add("Add/Remove path-spline<>P+LMB");
                        }

                        // A highlighted index above -1 means a curve point is hovered; -1 means
                        // none. Point removal and selection hints are offered only while hovering.
                        if (modelDesigner.streamLineEngine.highlightedCubicPtIndex > -1)
                        {
                                cueStrs.Add("Remove point<>Shift+LMB");
                                if (selectionInfo.selectedCubicPt != null)
                                {
                                        cueStrs.Add("Select/Deselect extra spline point<>MMB Shift+MMB");
                                }
                                else
                                {
                                        cueStrs.Add("Select spline point<>LMB MMB");
                                }
                        }
                        else
                        {
                                cueStrs.Add("Insert point<>Shift+LMB");

                                // The numeric input hint needs a primary selected point and every
                                // condition of ValueInputAvailable.
                                if (selectionInfo.selectedCubicPt != null && ValueInputAvailable)
                                {
                                        cueStrs.Add("Num value input possible");
                                }
                        }


                }
                else if (pathCurveCharacter == null)
                {
                        cueStrs.Add("Select path-spline<>LMB");
                }
                else
                {
                        // While a point is held under the cursor, the line snap hint is the only
                        // entry that can appear, and the method returns early with nothing else
                        // added.
                        if (selectionInfo.underCursorCubicPt != null)
                        {
                                if (selectionInfo.underCursorCubicPt != null &&
                                        selectionInfo.keyCreated && selectionInfo.transformed)
                                {
                                        Curve underCurve = (Curve)((CurveCharacter)pathCurveCharacter.character).curves[0];
                                        // Line snap needs two neighbours. An enclosed curve always
                                        // has them, but on an open curve the first and last points
                                        // are excluded. For example, with 5 points only indices 1
                                        // to 3 qualify.
                                        if (underCurve.isEnclosed || (selectionInfo.underCursorCubicPtIndex != 0 && selectionInfo.underCursorCubicPtIndex != underCurve.points.Count - 1))
                                        {
                                                cueStrs.Add("Line snap<>Enter");
                                        }
                                }
                                return cueStrs;
                        }

                        // Same hover hints as in soft selection mode, shown when no point is held.
                        if (modelDesigner.streamLineEngine.highlightedCubicPtIndex > -1)
                        {
                                cueStrs.Add("Remove point<>Shift+LMB");
                                if (selectionInfo.selectedCubicPt != null)
                                {
                                        cueStrs.Add("Select/Deselect extra spline point<>MMB Shift+MMB");
                                }
                                else
                                {
                                        cueStrs.Add("Select spline point<>LMB MMB");
                                }
                        }
                        else
                        {
                                // With nothing hovered, sliding by middle-drag and inserting with
                                // Shift+LMB are offered. These match the Middle and Shift branches
                                // of OnMouseDown.
                                cueStrs.Add("Slide<>MMB+Drag");
                                cueStrs.Add("Insert point<>Shift+LMB");
                                // Changing the path curve is offered only when there are no
                                // additional curves, which is the same condition OnMouseDown
                                // checks before switching the combo box. The numeric input hint is
                                // reached only when additional curves exist.
                                if (additionalChs.Count == 0)
                                {
                                        cueStrs.Add("Change path-spline<>P+LMB");
                                }
                                else if (ValueInputAvailable)
                                {
                                        cueStrs.Add("Num value input possible");
                                }
                        }


                }
                return cueStrs;
        }

        /// <summary>
        /// Shows the operation's floating tool control, owned by the graphic window's main form.
        /// </summary>
        protected override void OpenFloatWindow()
        {
            modelDesigner.visualToolFloatControl.PutOnShow(this, this.graphicWindow.mainForm);
        }

        /// <summary>
        /// Performs two jobs each tick: a deferred mesh rebuild and rollback of a canceled action.
        /// Base Update runs last.
        /// </summary>
        public override void Update()
        {
            if (selectionInfo != null)
            {
                if (selectionInfo.UpdateInRealTimeEnabled)
                {
                    // updatInWait is cleared before UpdateMesh, so a request set by a handler
                    // causes at most one rebuild. The rebuild waits while real-time update is
                    // disabled.
                    if (updatInWait)
                    {
                        updatInWait = false;
                        UpdateMesh();
                    }
                }
            }

            if (this.modelDesigner.changeFlags.actionCanceled)
            {
                if (selectionInfo != null)
                {
                        // Rollback needs both a created key and a pending temporary record in the
                        // undo manager; otherwise a canceled action leaves the points unchanged.
                        if (selectionInfo.keyCreated && this.modelDesigner.undoRedoManager.HasTemperaryRecord)
                        {
                                // keyCreated is cleared first so the same key is not recovered
                                // again on a later tick while actionCanceled is still set.
                                selectionInfo.keyCreated = false;
                                this.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                                modelDesigner.undoRedoManager.mouseUpPrevValueCreationBlockedFlag = true;//mark temperary record to last record blocking


                                CurveCharacter ch = (CurveCharacter)pathCurveCharacter.character;

                                // After recovery the point matrix infos are rebuilt from the
                                // restored path curve. The reference gizmo matrix is cleared and
                                // the selection is flagged as changed.
                                CreateCurvePointMatrixInfos(ch);
                                selectionInfo.refGizmoMat = null;

                                modelDesigner.changeFlags.selectionChanged = true;
                        }
                }
            }

            base.Update();
        }

        /// <summary>
        /// The selected index maps directly into pathCharacters. Index -1, which Begin and Exit
        /// set, leaves pathCurveCharacter as it was.
        /// </summary>
        private void cmbxPathCurve_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if (cmbxPathCurve.SelectedIndex != -1)
            {
                pathCurveCharacter = (CharacterHolder)pathCharacters[cmbxPathCurve.SelectedIndex];
            }
        }

        /// <summary>
        /// Starts a session by resetting editing state, canceling the vertex-path modifier
        /// operations, refreshing the lookup curve contents and putting the rig control into its
        /// begin state with its UI disabled. It then creates fresh selection info before base Begin
        /// runs.
        /// </summary>
        public override void Begin()
        {

            // The point position offset and mouse threshold flag are reset, and the additional
            // curves from any earlier session are dropped.
            CurvePtPosOffset = 0;
            mouseMoveThresholdSkipped = false;

            additionalChs.Clear();


            // Every session starts outside soft selection mode.
            isInSoftSelectionMode = false;

            modelDesigner.changeFlags.selectionChanged = true;


            // The four vertex-path modifier operations are canceled when this operation begins.
            modelDesigner.vertexPathModifyOp.CancelModifier();
            modelDesigner.vertexPathModifyOpSimple.CancelModifier();

            modelDesigner.vertexPathModifyOp_Taper.CancelModifier();
            modelDesigner.vertexPathModifyOp_Twist.CancelModifier();

            SetLookupCurveContents();


            // The constraint axis is set to -1 and the reverse constraint direction is turned off
            // before the control is notified.
            ConstraintAxis = -1;
            IsInReverseConstraintDirection = false;


            modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.OnOperationBegin(modelDesigner);
            modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.SetUIEnabled(false);

            // Selection info and the internal path curve are cleared before the combo box is set
            // to -1. Its handler ignores -1, so no path curve is picked here, and
            // CreateSelectionInfo then builds a new selection info.
            selectionInfo = null;
            pathCurveCharacterInternal = null;
            cmbxPathCurve.SelectedIndex = -1;

            // Any pending insertion reference point from an earlier session is discarded.
            refInsertPt = null;

            CreateSelectionInfo();
            base.Begin();
        }

        /// <summary>
        /// Ends a session. It clears the transformation value display, removes highlights and
        /// decides what vertex selection state the worked characters keep. It then drops the
        /// selection info and path curve and resets the control and combo box before base Exit.
        /// </summary>
        public override void Exit()
        {

            LanlaNor.AbstractGraphicWindow.strTransformationValueDisplay = null;

            modelDesigner.changeFlags.selectionChanged = true;


            // Highlights are removed from the path curve and from the curve under the cursor, each
            // only when present.
            if (pathCurveCharacter != null)
            {
                CurveCharacter.SetCurveHighlightStatus((CurveCharacter)pathCurveCharacter.CharacterObject, 0, false);
            }


            if (underCurveCharacter != null)
            {
                CurveCharacter.SetCurveHighlightStatus((CurveCharacter)underCurveCharacter.CharacterObject, 0, false);
            }

            // Every unselected spline that is not a mesh object also loses its highlight. Selected
            // splines keep theirs.
            foreach (CharacterHolder s in modelDesigner.meshSplineCharacters)
            {
                if (s.Selected == false)
                {
                        if (!s.isMeshObject)
                        {
                                CurveCharacter.SetCurveHighlightStatus((CurveCharacter)s.CharacterObject, 0, false);
                        }
                }
            }

            if (selectionInfo != null)
            {
                if (selectionInfo.workOnCharacters != null)
                {
                    // In vertex object mode the worked characters keep their vertex selection, so
                    // both each component and its base mesh component are flagged as having
                    // selected vertices. In other modes both flags are cleared and their item
                    // selections emptied.
                    if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
                    {
                        foreach (CharacterHolder s in selectionInfo.workOnCharacters)
                        {
                            foreach (Component c in s.components)
                            {
                                c.hasSelectedVertices = true;
                                c.baseMeshComponent.hasSelectedVertices = true;
                            }
                        }
                    }
                    else
                    {
                        foreach (CharacterHolder s in selectionInfo.workOnCharacters)
                        {
                            foreach (Component c in s.components)
                            {
                                c.hasSelectedVertices = false;
                                c.baseMeshComponent.hasSelectedVertices = false;
                                c.ClearItemSelection();
                                c.baseMeshComponent.ClearItemSelection();
                            }
                        }
                    }
                    
                }
            }

            // Selection info and the internal path curve are dropped before the control is told
            // the operation ended and the combo box is cleared.
            selectionInfo = null;
            pathCurveCharacterInternal = null;

            modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.OnOperationEnd();

            cmbxPathCurve.SelectedIndex = -1;


            base.Exit();
        }

        /// <summary>
        /// Enables or disables the reset-scale and reset-rotate buttons from the current point
        /// values. The check is throttled: it runs only when more than idleLoopCheckTimeThreshold2
        /// milliseconds have passed since idleLoopCheckStartTime2.
        /// </summary>
        public override void OnRenderTimerClick()
        {

            if (selectionInfo != null)
            {
                if ((DateTime.Now - idleLoopCheckStartTime2).TotalMilliseconds > idleLoopCheckTimeThreshold2)
                {
                    // The timestamp is reset before the scan, so the next check waits a full
                    // interval.
                    idleLoopCheckStartTime2 = DateTime.Now;

                    bool hasScaleInfo = false;
                    bool hasRotateInfo = false;
                    // chs_CheckState is a reused list that is refilled on each pass. The path
                    // curve is added even when null, which is why each entry is null-checked
                    // below.
                    chs_CheckState.Clear();
                    chs_CheckState.Add(pathCurveCharacter);
                    foreach (CharacterHolder ch in additionalChs)
                    {
                        chs_CheckState.Add(ch);
                    }

                    foreach (CharacterHolder ch in chs_CheckState)
                    {
                        // Uses the same curve and point filter as the reset-scale handler, so a
                        // button is enabled exactly when a reset would change a targeted point.
                        if (selectionInfo.selectedCubicPt == null || selectionInfo.selectedSpline == null ||
                                ch == selectionInfo.selectedSpline)
                        {
                                if (ch != null)
                                {
                                        Curve widthCurve = (Curve)((CurveCharacter)ch.character).curves[0];
                                        foreach (CubicPoint cp in widthCurve.points)
                                        {
                                                if (selectionInfo.selectedCubicPt == null ||
                                                        cp == selectionInfo.selectedCubicPt ||
                                                        selectionInfo.selectedCubicPts.Contains(cp))
                                                {
                                                        // In soft selection mode only the scalar scale is
                                                        // inspected and hasRotateInfo is never set, so the
                                                        // rotate reset button is disabled there.
                                                        if (isInSoftSelectionMode)
                                                        {
                                                                if (cp.scale != 1.0f)
                                                                {
                                                                        hasScaleInfo = true;
                                                                }
                                                        }
                                                        else
                                                        {
                                                                // Any axis off 1 counts as scale info. For example,
                                                                // a point with vScale (1, 2, 1) enables the scale
                                                                // reset button.
                                                                if (cp.vScale.X != 1.0f ||
                                                                        cp.vScale.Y != 1.0f ||
                                                                        cp.vScale.Z != 1.0f)
                                                                {
                                                                        hasScaleInfo = true;
                                                                }

                                                                if (cp.rotationAngle != 0.0f)
                                                                {
                                                                        hasRotateInfo = true;
                                                                }
                                                        }
                                                }
                                        }
                                }
                        }
                    }


                    // The two flags are written to the buttons on every throttled pass, so they
                    // turn off again once no targeted point differs.
                    modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.btnResetTransformScale.Enabled = hasScaleInfo;
                    modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.btnResetTransformRotate.Enabled = hasRotateInfo;
                }
            }
            base.OnRenderTimerClick();
        }

        /// <summary>
        /// A falloff change affects only the soft selection link info, so outside soft selection
        /// mode nothing is rebuilt or redrawn.
        /// </summary>
        public void OnSoftSelectionFalloutChanged()
        {
                if (isInSoftSelectionMode)
                {
                        BuildLinkInfo();
                        modelDesigner.graphicWindow.UpdateAllViews();
                }
        }

        /// <summary>
        /// After undo or redo, the point matrix infos of each additional curve are rebuilt from the
        /// restored points. In soft selection mode the link info is rebuilt as well.
        /// </summary>
        public override void OnUndoRedo()
        {
                foreach (CharacterHolder c in additionalChs)
                {
                        CreateCurvePointMatrixInfos((CurveCharacter)c.character);
                }

                if (isInSoftSelectionMode)
                {
                        BuildLinkInfo();
                }

                if (selectionInfo != null)
                {
                        if (this.pathCurveCharacter != null)
                        {
                                // For a path curve that is not a CB curve, the reference gizmo
                                // matrix is dropped and the selection is flagged as changed. A CB
                                // path curve keeps its gizmo matrix.
                                if (!this.pathCurveCharacter.IsCBCurve)
                                {
                                        selectionInfo.refGizmoMat = null;
                                        modelDesigner.changeFlags.selectionChanged = true;
                                }
                        }
                }

                base.OnUndoRedo();

        }

        /// <summary>
        /// Numeric angle input is possible only while a temporary undo record exists, a key was
        /// created, points were transformed, and the rotation gizmo is acting on axis index 0.
        /// selectionInfo is dereferenced directly, so every caller reaches this only after checking
        /// that selectionInfo is not null.
        /// </summary>
        private bool ValueInputAvailable
        {
                get
                {
                        return modelDesigner.undoRedoManager.HasTemperaryRecord &&
                                selectionInfo.keyCreated &&
                                selectionInfo.transformed &&
                                modelDesigner.transformManager.rotationGismo.IsActing &&
                                modelDesigner.transformManager.rotationGismo.selectedAxisIndex == 0;
                }
        }

        /// <summary>
        /// Handles two keyboard features when a selection and a path curve exist: Enter snapping a
        /// held point onto the line between its neighbours, and typed numeric rotation input. Base
        /// handling always runs.
        /// </summary>
        public override void OnAppFormKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {

                if (selectionInfo != null && pathCurveCharacter != null)
                {
                        // Line snap works only outside soft selection mode and only on Return or
                        // Enter.
                        if (!isInSoftSelectionMode && (e.KeyCode == Keys.Return || e.KeyCode == System.Windows.Forms.Keys.Enter))
                        {
                                // The point must be held under the cursor and already transformed
                                // under a created key. Without these conditions control falls
                                // through to the numeric input path.
                                if (selectionInfo.underCursorCubicPt != null &&
                                        selectionInfo.keyCreated && selectionInfo.transformed)
                                {
                                        CurveCharacter ch = (CurveCharacter)selectionInfo.underCursorCubicPtSpline.character;
                                        Curve underCurve = (Curve)ch.curves[0];
                                        // Same neighbour rule as the line snap hint: an enclosed
                                        // curve, or a point that is not the first or last of an
                                        // open curve.
                                        if (underCurve.isEnclosed || (selectionInfo.underCursorCubicPtIndex != 0 && selectionInfo.underCursorCubicPtIndex != underCurve.points.Count - 1))
                                        {
                                                // Adding the point count before subtracting keeps
                                                // the index non-negative, and the modulo wraps
                                                // enclosed curves. For example, with 6 points and
                                                // index 0, the previous point is (6+0-1)%6 = 5 and
                                                // the next is 1.
                                                CubicPoint underCursorCubicPtPrev = (CubicPoint)underCurve.points[(underCurve.points.Count + selectionInfo.underCursorCubicPtIndex - 1) % underCurve.points.Count];
                                                CubicPoint underCursorCubicPtNext = (CubicPoint)underCurve.points[(underCurve.points.Count + selectionInfo.underCursorCubicPtIndex + 1) % underCurve.points.Count];
                                                // The default ratio is the world-space distance to
                                                // the previous point over the sum of both neighbour
                                                // distances.
                                                float d1 = (underCursorCubicPtPrev.vPos - selectionInfo.underCursorCubicPt.vPos).Length();
                                                float d2 = (underCursorCubicPtNext.vPos - selectionInfo.underCursorCubicPt.vPos).Length();
                                                float total = d1 + d2;
                                                float ratio = d1 / total;


                                                // All three points are moved into world space with
                                                // the curve holding matrix and projected to the
                                                // screen. The ratio is then taken from screen
                                                // distances when both neighbours project.
                                                ReferenceVector2 sp1 = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPointByWorldSpacePt(
                                                   Vector3.TransformCoordinate(underCursorCubicPtPrev.vPos, ch.GetCurveHoldingMatrix()));
                                                ReferenceVector2 sp2 = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPointByWorldSpacePt(
                                                   Vector3.TransformCoordinate(underCursorCubicPtNext.vPos, ch.GetCurveHoldingMatrix()));
                                                ReferenceVector2 sp3 = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPointByWorldSpacePt(
                                                   Vector3.TransformCoordinate(selectionInfo.underCursorCubicPt.vPos, ch.GetCurveHoldingMatrix()));
                                                //replace ratio
                                                if (sp1 != null && sp2 != null)
                                                {
                                                        // Screen-space distances replace the world ratio, so
                                                        // the snap preserves where the point appears between
                                                        // its neighbours in the view. For example, 30 and 10
                                                        // pixels give 30/40 = 0.75.
                                                        float dsp1 = (sp1.v - sp3.v).Length();
                                                        float dsp2 = (sp2.v - sp3.v).Length();
                                                        float dsTotal = dsp1 + dsp2;
                                                        ratio = dsp1 / dsTotal;
                                                }

                                                // If both distances are zero the division gives NaN,
                                                // and the ratio falls back to 0, which places the
                                                // point on its previous neighbour.
                                                if (float.IsInfinity(ratio) || float.IsNaN(ratio))
                                                {
                                                        ratio = 0;
                                                }

                                                // Linear interpolation puts the point on the
                                                // straight segment between its neighbours. With
                                                // ratio 0.75 it lands three quarters of the way from
                                                // the previous point toward the next.
                                                selectionInfo.underCursorCubicPt.vPos =
                                                          (1.0f - ratio) * underCursorCubicPtPrev.vPos + ratio * underCursorCubicPtNext.vPos;

                                                // The snapped position, moved into world space, is
                                                // handed to the designer as a temporary render
                                                // point.
                                                ModelDesigner.SetRenderTemporaryItemPts(new ArrayList() { Vector3.TransformCoordinate(selectionInfo.underCursorCubicPt.vPos,
                                        ch.GetCurveHoldingMatrix()) });
                                                // The curve is rebuilt in order: naturalize the path
                                                // curve, set up segment 0, then rebuild the point
                                                // matrix infos from the new positions.
                                                NatruralizePathCurve(selectionInfo.underCursorCubicPtSpline);
                                                CurveCharacter.SetupCurveSegment(ch, 0);
                                                CreateCurvePointMatrixInfos(ch);
                                                modelDesigner.changeFlags.selectionChanged = true;
                                                // transformed stays true and updatInWait is set, so
                                                // the Update call right after can rebuild the mesh
                                                // when real-time update is enabled.
                                                selectionInfo.transformed = true;
                                                updatInWait = true;
                                                Update();

                                                // The held point is released, so a further snap
                                                // needs the point to be grabbed again.
                                                selectionInfo.underCursorCubicPt = null;
                                                selectionInfo.underCursorCubicPtIndex = -1;
                                        }
                                        // The method returns after base handling even when the
                                        // neighbour rule fails. An Enter with a held transformed
                                        // point therefore never reaches numeric input.
                                        base.OnAppFormKeyDown(sender, e);
                                        return;
                                }

                        }

                        // try refInsertValue input 
                        if (ValueInputAvailable && modelDesigner.graphicWindow.selectedPresentTarget.viewNavigateType == AbstractGraphicWindow.ViewNavigateType.None)
                        {
                                // Enter is examined only when view navigation is not blocking key
                                // input and HandleTransformValueInput returns false for the key.
                                if (!modelDesigner.graphicWindow.ViewNavigationHijectKeyDownCausingInputBlocked &&
                                        !My3DUtil.HandleTransformValueInput(e.KeyCode, 10, 10, true))
                                {

                                        if (e.KeyCode == Keys.Return || e.KeyCode == System.Windows.Forms.Keys.Enter)
                                        {
                                                if (AbstractGraphicWindow.txtDigitInputBox != null && !string.IsNullOrWhiteSpace(AbstractGraphicWindow.txtDigitInputBox.Text))
                                                {
                                                        // The digit box text is converted to a value. A null
                                                        // result leaves the rotation and gizmo unchanged.
                                                        ReferenceFloat result = My3DUtil.ConvertToGenericValue(AbstractGraphicWindow.txtDigitInputBox.Text);
                                                        if (result != null)
                                                        {
                                                                // The deferred update request is cleared before
                                                                // rotating, so the following Update does not rebuild
                                                                // the mesh through updatInWait.
                                                                updatInWait = false;

                                                                //original angle
                                                                float oAngle = result.f * System.Math.Sign(selectionInfo.totalSpinnedAngle);
                                                                // The typed degrees take the sign of the angle spun
                                                                // so far and are converted to radians. The amount
                                                                // already spun is subtracted so only the difference
                                                                // is applied. For example, typing 90 after -0.5 rad
                                                                // gives -1.5708 - (-0.5) = -1.0708 rad. A zero spun
                                                                // angle makes Math.Sign return 0, so nothing
                                                                // rotates.
                                                                oAngle = Geometry.DegreeToRadian(oAngle);
                                                                oAngle -= selectionInfo.totalSpinnedAngle;

                                                                RotateSelection(0, oAngle, Matrix.Identity);
                                                                Update();

                                                                // The rotation gizmo stops acting and its axis is
                                                                // deselected, which also makes ValueInputAvailable
                                                                // false.
                                                                modelDesigner.transformManager.rotationGismo.IsActing = false;
                                                                modelDesigner.transformManager.rotationGismo.selectedAxisIndex = -1;
                                                        }
                                                }
                                        }
                                }
                        }

                }

                base.OnAppFormKeyDown(sender, e);
        }

        /// <summary>
        /// Dispatches a mouse press for this operation. Right presses are ignored except in soft
        /// selection mode. With a hovered point the press removes, grabs or selects it. Without one
        /// it picks curves, inserts points, deselects, or records a middle press.
        /// </summary>
        public override void  OnMouseDown(object sender, MouseEventArgs e)
        {
            if (selectionInfo != null)
            {
                if (e.Button != MouseButtons.Right || isInSoftSelectionMode)
                {
                    if (modelDesigner.streamLineEngine.highlightedCubicPtIndex > -1)
                    {
                        CharacterHolder highlightedSpline = modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter;
                        if (highlightedSpline != null)
                        {
                            // Only the path curve and additional curves react. CB curves and
                            // curves whose first curve has curveCBPts are left alone.
                            if (highlightedSpline == pathCurveCharacter ||
                                additionalChs.Contains(highlightedSpline))
                            {
                                if (!highlightedSpline.IsCBCurve)
                                {
                                    CurveCharacter ch = (CurveCharacter)highlightedSpline.CharacterObject;
                                    Curve underCurve = (Curve)ch.curves[0];
                                    if (underCurve.curveCBPts == null)
                                    {
                                        // The highlighted index is checked against the point count
                                        // before it is used to index the points.
                                        if (modelDesigner.streamLineEngine.highlightedCubicPtIndex > -1 && modelDesigner.streamLineEngine.highlightedCubicPtIndex < underCurve.points.Count)
                                        {
                                            if (e.Button == MouseButtons.Left)
                                            {
                                                // Shift+Left removes the hovered point unless it is
                                                // selected. Removal needs more than 2 points, so at
                                                // least two always remain.
                                                if (modelDesigner.mainForm.Key_Shift_Down)
                                                {
                                                    CubicPoint cp = (CubicPoint)underCurve.points[modelDesigner.streamLineEngine.highlightedCubicPtIndex];
                                                    if (cp != selectionInfo.selectedCubicPt && !selectionInfo.selectedCubicPts.Contains(cp))
                                                    {
                                                        if (underCurve.points.Count > 2)
                                                        {
                                                            // An undo key is confirmed before the point list is
                                                            // replaced, so the removal can be undone.
                                                            CreateTransformKey(false);
                                                            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                                                            // A new list is built without the hovered index and
                                                            // assigned back in place of the old points.
                                                            ArrayList al = new ArrayList();
                                                            for (int i = 0; i < underCurve.points.Count; i++)
                                                            {
                                                                if (i != modelDesigner.streamLineEngine.highlightedCubicPtIndex)
                                                                {
                                                                    al.Add(underCurve.points[i]);
                                                                }
                                                            }
                                                            underCurve.points = al;
                                                            // The curve is rebuilt after removal: naturalize,
                                                            // set up segment 0, rebuild the matrix infos, then
                                                            // rebuild the mesh.
                                                            NatruralizePathCurve(highlightedSpline);
                                                            CurveCharacter.SetupCurveSegment(ch, 0);
                                                            CurveCharacter.SetupCurveSegment(ch, 0);
                                                            CreateCurvePointMatrixInfos(ch);

                                                            UpdateMesh();
                                                            if (selectionInfo.selectedCubicPt != null)
                                                            {
                                                                modelDesigner.changeFlags.selectionChanged = true;
                                                                modelDesigner.transformManager.BuildSelectionsAndTransformatrix();
                                                            }
                                                            // Removing a point shifts the indices after it, so
                                                            // the selection and hover state are cleared instead
                                                            // of kept.
                                                            selectionInfo.selectedCubicPts.Clear();
                                                            selectionInfo.selectedCubicPt = null;
                                                            selectionInfo.selectedCubicPtIndex = -1;
                                                            modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter = null;
                                                            modelDesigner.streamLineEngine.highlightedCubicPtIndex = -1;
                                                            // The removed point's spline recomputes its profile
                                                            // data before the views redraw.
                                                            highlightedSpline.ComputeProfileData();
                                                            modelDesigner.graphicWindow.UpdateAllViews();
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Plain Left grabs the hovered point as the
                                                    // under-cursor point and its spline. Extra selection
                                                    // and hover are cleared, and the move threshold flag
                                                    // is reset for the coming drag.
                                                    selectionInfo.underCursorCubicPtIndex = modelDesigner.streamLineEngine.highlightedCubicPtIndex;
                                                    selectionInfo.underCursorCubicPtSpline = highlightedSpline;
                                                    CubicPoint underCursorCubicPt = (CubicPoint)underCurve.points[selectionInfo.underCursorCubicPtIndex];
                                                    this.selectionInfo.underCursorCubicPt = underCursorCubicPt;
                                                    selectionInfo.selectedCubicPts.Clear();
                                                    modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter = null;
                                                    modelDesigner.streamLineEngine.highlightedCubicPtIndex = -1;
                                                    moveThresholdSkipped = false;
                                                }
                                            }
                                            else if (e.Button == MouseButtons.Middle)
                                            {
                                                // Middle with no primary point makes the hovered
                                                // point the under-cursor point and passes it to
                                                // SelectCurvePoint.
                                                if (selectionInfo.selectedCubicPt == null)
                                                {
                                                    selectionInfo.underCursorCubicPtIndex = modelDesigner.streamLineEngine.highlightedCubicPtIndex;
                                                    CubicPoint underCursorCubicPt = (CubicPoint)underCurve.points[selectionInfo.underCursorCubicPtIndex];
                                                    this.selectionInfo.underCursorCubicPt = underCursorCubicPt;
                                                    selectionInfo.underCursorCubicPtSpline = highlightedSpline;
                                                    SelectCurvePoint();
                                                }
                                                else
                                                {
                                                    selectionInfo.underCursorCubicPtIndex = modelDesigner.streamLineEngine.highlightedCubicPtIndex;
                                                    CubicPoint underCursorCubicPt = (CubicPoint)underCurve.points[selectionInfo.underCursorCubicPtIndex];


                                                    // With a primary point, Middle changes the extra
                                                    // selection only for a different point on the same
                                                    // spline as the under-cursor spline.
                                                    if (underCursorCubicPt != selectionInfo.selectedCubicPt &&
                                                        highlightedSpline == selectionInfo.underCursorCubicPtSpline)
                                                    {
                                                        if (modelDesigner.mainForm.Key_Shift_Down)
                                                        {
                                                            // Shift+MMB toggles selecting all: while some other
                                                            // point is unselected, every point except the
                                                            // primary is added; once all are in, the extra
                                                            // selection is cleared. Points already in the list
                                                            // are skipped.
                                                            if (selectionInfo.selectedCubicPts.Count < underCurve.points.Count - 1)
                                                            {
                                                                // For example, with 5 points, a primary and 2
                                                                // extras, 2 < 4 adds the remaining 2 points, making
                                                                // 4. The next Shift+MMB finds 4 not below 4 and
                                                                // clears the extras.
                                                                foreach (CubicPoint cp in underCurve.points)
                                                                {
                                                                    if (cp != selectionInfo.selectedCubicPt && !selectionInfo.selectedCubicPts.Contains(cp))
                                                                    {
                                                                        selectionInfo.selectedCubicPts.Add(cp);
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                selectionInfo.selectedCubicPts.Clear();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Plain middle toggles the clicked point in or out
                                                            // of the extra selection.
                                                            if (!selectionInfo.selectedCubicPts.Contains(underCursorCubicPt))
                                                            {
                                                                selectionInfo.selectedCubicPts.Add(underCursorCubicPt);
                                                            }
                                                            else
                                                            {
                                                                selectionInfo.selectedCubicPts.Remove(underCursorCubicPt);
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
                    else
                    {
                        // Without a hovered point, holding P or lacking a path curve turns a left
                        // click into curve picking.
                        if (modelDesigner.mainForm.Key_P_Down || pathCurveCharacter == null)
                        {

                            //select path curve
                            if (e.Button == MouseButtons.Left)
                            {
                                // In soft selection mode with a path curve, clicking another curve
                                // toggles it in the additional curve list. The path curve itself
                                // is ignored.
                                if (isInSoftSelectionMode && pathCurveCharacter != null)
                                {
                                    if (underCurveCharacter != null && underCurveCharacter != pathCurveCharacter)
                                    {
                                        if (!additionalChs.Contains(underCurveCharacter))
                                        {
                                            additionalChs.Add(underCurveCharacter);
                                            //initialize transform values for additional curve
                                            CurveCharacter ch = (CurveCharacter)underCurveCharacter.character;
                                            // A newly added curve has its point transform values
                                            // reset and its matrix infos built. The link info is
                                            // rebuilt and the curve matrix info recorded in the
                                            // selection.
                                            ch.ResetCurvePointTransformValues(0);
                                            CreateCurvePointMatrixInfos(ch);
                                            BuildLinkInfo();

                                            selectionInfo.RecordCurveMatrixInfo();

                                        }
                                        else
                                        {
                                            // Removing the curve that holds the selection also
                                            // clears the primary point, spline and extras, so no
                                            // selection points at a dropped curve.
                                            additionalChs.Remove(underCurveCharacter);
                                            if (selectionInfo != null && underCurveCharacter == selectionInfo.selectedSpline)
                                            {
                                                selectionInfo.selectedCubicPt = null;
                                                selectionInfo.selectedCubicPtIndex = -1;
                                                selectionInfo.selectedSpline = null;
                                                selectionInfo.selectedCubicPts.Clear();
                                                modelDesigner.changeFlags.selectionChanged = true;
                                            }
                                            BuildLinkInfo();
                                        }
                                        modelDesigner.graphicWindow.UpdateAllViews();
                                    }
                                }
                                else
                                {
                                    // Outside that case, the path curve is switched through the
                                    // combo box, only while no additional curves exist. The first
                                    // item whose text equals the curve's name is chosen, and its
                                    // handler then sets pathCurveCharacter.
                                    if (underCurveCharacter != null && additionalChs.Count == 0)
                                    {
                                        for (int i = 0; i < cmbxPathCurve.Items.Count; i++)
                                        {
                                            if ((string)(cmbxPathCurve.Items[i]) == underCurveCharacter.name)
                                            {
                                                if (cmbxPathCurve.SelectedIndex == i)
                                                {
                                                    break;
                                                }
                                                cmbxPathCurve.SelectedIndex = i;
                                                break;
                                            }
                                        }

                                    }
                                }
                            }
                        }
                        else if (modelDesigner.mainForm.Key_Shift_Down)
                        {
                            // Shift+Left inserts a point on the insertion curve. It needs a path
                            // curve, an insertion curve and a reference insert point, and no point
                            // may be hovered.
                            if (e.Button == MouseButtons.Left && pathCurveCharacter != null && chInsertPt != null && modelDesigner.streamLineEngine.highlightedCubicPtIndex < 0 && refInsertPt != null)
                            {
                                CurveCharacter chSel = (CurveCharacter)chInsertPt.character;
                                float mouseOverAt = float.NaN;
                                Curve selectedCurve = (Curve)chSel.curves[0];
                                // The mouse-over search needs at least 2 points; otherwise
                                // mouseOverAt stays NaN and nothing is inserted.
                                if (selectedCurve.points.Count > 1)
                                {
                                    float resAt = 0f;
                                    float resMin = 0f;
                                    Vector3 mouseOverPT = Vector3.Zero;
                                    if (CurveCharacter.FindMouseOverPosition(chSel, 0, new System.Drawing.Point(e.X, e.Y), null, false, out resAt, out resMin, out mouseOverPT))
                                    {
                                        mouseOverAt = resAt;
                                    }
                                }

                                // The curve parameter must lie strictly between 0 and 1, so clicks
                                // at the ends never insert. CB curves and curves with break points
                                // are excluded.
                                if (!float.IsNaN(mouseOverAt) && chSel != null && mouseOverAt > 0.0f && mouseOverAt < 1.0f && !chSel.IsCBCurve && !chSel.HasCurveBreakPoints)
                                {
                                    refInsertPt = null;

                                    // The undo key is confirmed before InsertPoint, including when
                                    // the insertion then reports failure.
                                    CreateTransformKey(false);
                                    modelDesigner.undoRedoManager.ConfirmTemperaryKey();

                                    int msCount;
                                    if (CurveCharacter.InsertPoint(chSel, 0, mouseOverAt, out msCount))
                                    {
                                        // On success the curve is naturalized, its tessellation
                                        // counts and segment 0 are set up, the matrix infos are
                                        // rebuilt, and then the mesh is rebuilt.
                                        NatruralizePathCurve(chInsertPt);
                                        CurveCharacter.NatruralizeSegTessellationCount(chSel, 0);
                                        CurveCharacter.SetupCurveSegment(chSel, 0);
                                        CreateCurvePointMatrixInfos(chSel);


                                        UpdateMesh();

                                        if (selectionInfo.selectedCubicPt != null)
                                        {
                                            modelDesigner.changeFlags.selectionChanged = true;
                                            modelDesigner.transformManager.BuildSelectionsAndTransformatrix();
                                        }
                                        // Insertion shifts point indices, so the selection and
                                        // hover state are cleared as in removal.
                                        selectionInfo.selectedCubicPts.Clear();
                                        selectionInfo.selectedCubicPt = null;
                                        selectionInfo.selectedCubicPtIndex = -1;
                                        modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter = null;
                                        modelDesigner.streamLineEngine.highlightedCubicPtIndex = -1;

                                        chInsertPt.ComputeProfileData();
                                        modelDesigner.graphicWindow.UpdateAllViews();

                                    }
                                }
                            }
                        }
                        else if (e.Button == MouseButtons.Left)
                        {
                            // A plain left click on empty space drops the primary point and the
                            // extra selection.
                            selectionInfo.selectedCubicPt = null;
                            modelDesigner.changeFlags.selectionChanged = true;
                            selectionInfo.selectedCubicPts.Clear();
                        }
                        else if (e.Button == MouseButtons.Middle && selectionInfo != null && !isInSoftSelectionMode && pathCurveCharacter != null)
                        {
                            // A middle press outside soft selection mode, with a path curve,
                            // stores the press position in xSave and ySave and resets
                            // mouseMoveThresholdSkipped. This is the state in which the hints
                            // offer sliding by MMB+Drag.
                            mouseMoveThresholdSkipped = false;
                            xSave = e.X;
                            ySave = e.Y;
                        }
                    }
                }
            }
                // Base handling runs for every press, whether or not this operation acted on it.
                base.OnMouseDown(sender, e);
        }




	}
}
