/*
 * Moves and reorients the transform manipulator of the model designer by snapping it to a point
 * found under the cursor, or by turning one chosen manipulator axis toward a target point. The
 * allowMoveFunction flag picks one of two input paths: when it is true, rendering and mouse input
 * go through Render2, OnMouseMove2 and OnMouseDown2, and when it is false the simpler
 * snap-and-exit handlers run. Begin records the snapping state and the ignore-wired-polygon menu
 * state, then forces both on, and Exit puts them back. Mouse moves with no button held refresh
 * snapPt and snappedObject, and a later click uses them. Axis alignment takes several clicks: a
 * handle axis is picked on the gizmo, then an optional fixed axis, and a click off the gizmo
 * applies the rotation.
 */
using SlimDX;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;



namespace LanlaNor.AnimationDesign
{
    public class TransformRotateOp : BaseModelingOperation
    {
        /// <summary>
        /// When true, Render, OnMouseMove and OnMouseDown hand off to their "2" variants and
        /// ClearInnerInfo also resets the axis-picking state. When false, Begin switches to the
        /// rotate manipulator and the older snap path runs.
        /// </summary>
        public bool allowMoveFunction = true;

        /// <summary>
        /// Menu state captured in Begin before Begin forces the menu on, so Exit can restore the
        /// user's choice.
        /// </summary>
        bool mnuIgnoreWiredPolygonOnSelection_Checked;

        /// <summary>
        /// Snapping state captured in Begin. Exit turns snapping off again only if this was false,
        /// so a user who had snapping on keeps it.
        /// </summary>
        bool snappingEnabledBeforeToolActivated;



        /// <summary>
        /// Rotation axis returned by SelectionRotationSnapOp.SelectRotationAxis when a handle is
        /// picked, and later passed to ComputeRotationAngle. -1 means none, and ClearInnerInfo
        /// resets it.
        /// </summary>
        int rotationAxis = -1;


        /// <summary>
        /// Backing store for handleAxis: the gizmo axis index (0 to 2) chosen for alignment, or -1
        /// while none is chosen. Writes should go through the property so that fixedAxis is cleared
        /// with it.
        /// </summary>
        int handleAxisInternal = -1;
        /// <summary>
        /// Second gizmo axis (0 to 2) picked while a handle axis is active. Before the rotation,
        /// the target point's coordinate along this axis is zeroed in manipulator space.
        /// </summary>
        int fixedAxis = -1;
        /// <summary>
        /// Set from the gizmo's touchedInNegativePart when the handle is picked. It chooses which
        /// end of the handle axis the guide line starts from, and it is passed on to the angle
        /// computation.
        /// </summary>
        bool alignToOppositeDir;

        /// <summary>
        /// Raised only for the duration of the selection-center AlignToTransform call in
        /// OnMouseDown2, and lowered again in ClearInnerInfo.
        /// </summary>
        public bool keycreationsupressed = false;


        /// <summary>
        /// Setting any negative value also clears fixedAxis. For example, the handleAxis = -1 after
        /// a rotation or a right-click cancel leaves both fields at -1, so the next alignment
        /// starts with no fixed axis.
        /// </summary>
        int handleAxis
        {
            get
            {
                return handleAxisInternal;
            }
            set
            {
                handleAxisInternal = value;
                if (value < 0)
                    fixedAxis = -1;
            }
        }


        /// <summary>
        /// Each SnapTo* property reads the snapping manager's current flag on every access. Both
        /// mouse-move paths pass all eleven of them to GetSnapPoint.
        /// </summary>
        public override bool SnapToVertex
        {
            get
            {
                return modelDesigner.snappingManager.SnapToVertex;
            }
        }

        public override bool SnapToEdgeMidPoint
        {
            get
            {
                return modelDesigner.snappingManager.SnapToEdgeMidPoint;
            }
        }

        public override bool SnapToEdge
        {
            get
            {
                return modelDesigner.snappingManager.SnapToEdge;
            }
        }

        public override bool SnapToFace
        {
            get
            {
                return modelDesigner.snappingManager.SnapToFace;
            }
        }

        public override bool SnapToPolyCenter
        {
            get
            {
                return modelDesigner.snappingManager.SnapToPolyCenter;
            }
        }

        public override bool SnapToSpline
        {
            get
            {
                return modelDesigner.snappingManager.SnapToSpline;
            }
        }

        public override bool SnapToPlane
        {
            get
            {
                return modelDesigner.snappingManager.SnapToPlane;
            }
        }

        public override bool SnapToGridPoint
        {
            get
            {
                return modelDesigner.snappingManager.SnapToGridPoint;
            }
        }

        public override bool SnapToGridLine
        {
            get
            {
                return modelDesigner.snappingManager.SnapToGridLine;
            }
        }

        public override bool SnapToObject
        {
            get
            {
                return modelDesigner.snappingManager.SnapToObject;
            }
        }

        public override bool SnapToMesh
        {
            get
            {
                return modelDesigner.snappingManager.SnapToMesh;
            }
        }

        /// <summary>
        /// True while a snap point is held from the last hover, which is the condition under which
        /// a click snaps the manipulator instead of using a fallback.
        /// </summary>
        public override bool OperationTargetCaptured
        {
            get
            {
                return snapPt != null;
            }
        }

        public override bool ItemClearActionDisabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Last snap result found while hovering with no button down, or null when nothing snapped.
        /// snappedObject is the item it was found on, and GetSnapMatrix uses it for orientation.
        /// </summary>
        ReferenceVector3 snapPt;
        object snappedObject;

        /// <summary>
        /// Press position and flag for a left-button gizmo drag. OnMouseMove2 ignores the drag
        /// until the cursor leaves the threshold around mouseDownPt.
        /// </summary>
        System.Drawing.Point mouseDownPt;
        bool thresholdPassed;

        /// <summary>
        /// The constructor only sets base-class strings and flags. No snapping or menu state is
        /// touched until Begin.
        /// </summary>
        public TransformRotateOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.modellingControlBottomBar.cbxManualOri, null)
        {
            helpKeyString = "Topics\\Modeling\\Object Manipulation.htm";

            toolName = "Set Manipulator(Visual)";

            itemSelectionOpLocked = true;

            itemTransformOpOnAllTime = true;

            canSelectThroughManipulator = true;
        }

        /// <summary>
        /// Builds the hint lines for the current state. A highlighted gizmo axis 0 to 2 asks for an
        /// orient axis, or for a fixed axis once a handle is chosen. Otherwise the first line names
        /// the target (snap point or origin), followed by either the alignment hints or the
        /// location and orientation hints.
        /// </summary>
        public override ArrayList GetOperationCueStrs()
        {
            ArrayList cueStrs = new ArrayList();
            if (modelDesigner.transformManager.gizmoHighlighted)
            {
                if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 > -1 && modelDesigner.transformManager.motionGismo.selectedAxisIndex1 < 3)
                {
                    if (handleAxis > -1)
                    {
                        if (fixedAxis < 0)
                            cueStrs.Add("Pick fixed axis<><>LMB/MMB");
                    }
                    else
                        cueStrs.Add("Pick orient axis<>MMB/RMB");
                }
            }
            else
            {
                if (snapPt != null)
                    cueStrs.Add("Target: Snap point");
                else
                {
                    cueStrs.Add("Target: Origin");
                    cueStrs.Add("Waiting for snap point");
                }
                // With a handle chosen, these hints mirror OnMouseDown2: LMB with no fixed axis
                // rotates about a manipulator axis ("one axis fixed"), while MMB, or any button
                // once a fixed axis exists, goes the other way.
                if (handleAxis > -1)
                {
                    if (fixedAxis < 0)
                        cueStrs.Add("Waiting for picking fixed axis");
                    cueStrs.Add("");
                    if (fixedAxis > -1)
                        cueStrs.Add("Align axis<>LMB/MMB");

                    else
                    {
                        cueStrs.Add("Align axis(one axis fixed)<>LMB");
                        cueStrs.Add("Align axis(no axis fixed)<>MMB");
                    }
                }
                else
                {
                    cueStrs.Add("");
                    cueStrs.Add("Location<>LMB");
                    cueStrs.Add("Orientation<>MMB");
                    cueStrs.Add("Location+Orientation<>RMB");
                    if (snapPt == null)
                        cueStrs.Add("Align to selection center<>LMB+RMB");
                }
            }
            return cueStrs;
        }

        /// <summary>
        /// The snapping state is read before it is toggled on, because otherwise Exit could not
        /// tell whether the tool itself turned snapping on.
        /// </summary>
        public override void Begin()
        {
            snappingEnabledBeforeToolActivated = modelDesigner.mainForm.modellingControlBottomBar.SnappingEnabled;
            if (!modelDesigner.mainForm.modellingControlBottomBar.SnappingEnabled)
            {
                modelDesigner.mainForm.modellingControlBottomBar.ToggleSnapping();
            }

            // The constraint style is saved only when at least one manual radio is still off. If
            // both are already manual, the previously saved style is left as it was.
            if (!modelDesigner.mainForm.modellingControlBottomBar.rdbManualPos.Checked || !modelDesigner.mainForm.modellingControlBottomBar.rdbManualOri.Checked)
                modelDesigner.mainForm.modellingControlBottomBar.SaveTransformContraintStyle();

            modelDesigner.mainForm.modellingControlBottomBar.rdbManualPos.Checked = true;
            modelDesigner.mainForm.modellingControlBottomBar.rdbManualOri.Checked = true;

            // The menu state is captured before it is forced on, for Exit to restore.
            mnuIgnoreWiredPolygonOnSelection_Checked = modelDesigner.mainForm.mnuIgnoreWiredPolygonOnSelection.Checked;
            modelDesigner.mainForm.mnuIgnoreWiredPolygonOnSelection.Checked = true;

            // The move mode only turns off the selection mode manager. The rotate-only mode first
            // switches the designer to the rotate manipulator.
            if (allowMoveFunction)
            {
                modelDesigner.transformManager.selectionModeManager.TurnOff();
                modelDesigner.mainForm.modellingControlBottomBar.rdbManualOri.Checked = true;
                modelDesigner.mainForm.modellingControlBottomBar.rdbManualPos.Checked = true;
            }

            else
            {
                modelDesigner.SetRotateManipulator();
                modelDesigner.transformManager.selectionModeManager.TurnOff();
                modelDesigner.mainForm.modellingControlBottomBar.rdbManualOri.Checked = true;
            }

            modelDesigner.changeFlags.selectionChanged = true;
            base.Begin();
        }

        protected override void OpenFloatWindow()
        {
            modelDesigner.visualToolFloatControl.PutOnShow(this, graphicWindow.mainForm);
        }

        /// <summary>
        /// Snapping is toggled off only if it was off before Begin and is still on. If the user
        /// turned it off during the tool, it stays off.
        /// </summary>
        public override void Exit()
        {
            if (!snappingEnabledBeforeToolActivated && modelDesigner.mainForm.modellingControlBottomBar.SnappingEnabled)
            {
                modelDesigner.mainForm.modellingControlBottomBar.ToggleSnapping();
            }

            // The constraint style is reverted only while the simple instance form is active.
            if (modelDesigner.instanceManager.simpleInstanceFormActivated)
                modelDesigner.mainForm.modellingControlBottomBar.RevertTransformConstraintStyle();

            modelDesigner.mainForm.mnuIgnoreWiredPolygonOnSelection.Checked = mnuIgnoreWiredPolygonOnSelection_Checked;

            modelDesigner.changeFlags.selectionChanged = true;



            modelDesigner.graphicWindow.ResetCursor();

            // Clearing the snap state makes OperationTargetCaptured false and stops a later Render
            // from drawing a stale snap point.
            snapPt = null;
            snappedObject = null;

            base.Exit();
        }

        /// <summary>
        /// In move mode, Render2 draws the snap point and calls base.Render itself, so the method
        /// returns to avoid drawing twice.
        /// </summary>
        public override void Render()
        {
            if (allowMoveFunction)
            {
                Render2();
                return;
            }
            if (snapPt != null)
            {
                modelDesigner.RenderSnapPoint(snapPt);
            }
            base.Render();
        }

        public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (allowMoveFunction)
            {
                OnMouseMove2(sender, e);

                return;
            }
            // The snap point is refreshed only while hovering. During a press the last hovered
            // point is kept, so the click acts on what was shown.
            if (e.Button == MouseButtons.None)
            {
                snappedObject = null;
                snapPt = modelDesigner.GetSnapPoint(
                false, null,
                e.X, e.Y,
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
                null,
                out snappedObject
                );
            }

            base.OnMouseMove(sender, e);
        }

        public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (allowMoveFunction)
            {
                OnMouseDown2(sender, e);

                return;
            }
            // Because && binds tighter than ||, a left click counts only while the gizmo is not
            // highlighted, while middle and right clicks pass either way. Nothing happens unless a
            // snap point is held.
            if (!modelDesigner.transformManager.gizmoHighlighted && (e.Button == MouseButtons.Left) ||
                (e.Button == MouseButtons.Middle) || (e.Button == MouseButtons.Right))
            {
                if (snapPt != null)
                {
                    // SlimDX.Matrix is a struct, so mat is a copy. The edits take effect only when
                    // it is assigned back to MatTransform below.
                    SlimDX.Matrix mat = modelDesigner.transformManager.MatTransform;
                    // Left writes the translation row from the snap point, Middle copies the first
                    // three rows of the snap object's matrix, and Right does both. For example, a
                    // right click on a snap at (1,2,3) gets M41..M43 = 1,2,3 plus the object's
                    // axes.
                    if ((e.Button == MouseButtons.Left) || (e.Button == MouseButtons.Right))
                    {
                        mat.M41 = snapPt.v.X;
                        mat.M42 = snapPt.v.Y;
                        mat.M43 = snapPt.v.Z;
                    }
                    if ((e.Button == MouseButtons.Middle) || (e.Button == MouseButtons.Right))
                    {
                        // When GetSnapMatrix returns null, the manipulator keeps its current
                        // orientation.
                        ReferenceMatrix rm = CreateBasicObjectOp.GetSnapMatrix(snappedObject);
                        if (rm != null)
                        {
                            mat.M11 = rm.matrix.M11;
                            mat.M12 = rm.matrix.M12;
                            mat.M13 = rm.matrix.M13;
                            mat.M14 = rm.matrix.M14;
                            mat.M21 = rm.matrix.M21;
                            mat.M22 = rm.matrix.M22;
                            mat.M23 = rm.matrix.M23;
                            mat.M24 = rm.matrix.M24;
                            mat.M31 = rm.matrix.M31;
                            mat.M32 = rm.matrix.M32;
                            mat.M33 = rm.matrix.M33;
                            mat.M34 = rm.matrix.M34;
                        }
                    }

                    // The undo key is created and confirmed while MatTransform still holds the
                    // pre-snap value, before the assignment below.
                    modelDesigner.undoRedoManager.CreateTemperaryManipulatorTransformKey("Snap transform");
                    modelDesigner.undoRedoManager.ConfirmTemperaryKey();

                    modelDesigner.transformManager.MatTransform = mat;
                    graphicWindow.UpdateAllViews();

                    // One snap ends the tool, but only if it is still the current operation.
                    if (modelDesigner.currentOperation == this)
                    {
                        modelDesigner.CurrentOperation = null;
                        Exit();
                    }
                }
            }

            base.OnMouseDown(sender, e);
        }

        public override void ClearInnerInfo()
        {
            // Only the move mode keeps axis-picking state. Setting handleAxis to -1 here also
            // clears fixedAxis through the property.
            if (allowMoveFunction)
            {
                modelDesigner.changeFlags.selectionChanged = true;
                modelDesigner.graphicWindow.ResetCursor();

                rotationAxis = -1;
                handleAxis = -1;
                snapPt = null;
                snappedObject = null;
                keycreationsupressed = false;
            }

            base.ClearInnerInfo();
        }

        /// <summary>
        /// Guide lines are drawn only on the selected present target, but the snap point and the
        /// base rendering are drawn on every target. Each line is drawn twice on the same points,
        /// solid white and then stippled, with the stipple red when it ends at a snap point and
        /// black when it follows the cursor.
        /// </summary>
        public void Render2()
        {
            if (modelDesigner.graphicWindow.IsCurrentPresentTargetSelected)
            {
                int solidColor = System.Drawing.Color.White.ToArgb();
                int stippledColor = System.Drawing.Color.Black.ToArgb();
                Vector2[] pts = new SlimDX.Vector2[2];
                if (handleAxis != -1)
                {
                    // The line starts at the handle axis end that alignToOppositeDir selects and
                    // runs to the cursor, or to the snap point when one is held.
                    Vector3 endPt = modelDesigner.transformManager.motionGismo.GetAxisEndPoint(handleAxis, alignToOppositeDir);
                    pts[0] = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(endPt);
                    pts[1] = new Vector2(graphicWindow.selectedPresentTarget.cursorClerk.XCurrent, graphicWindow.selectedPresentTarget.cursorClerk.YCurrent);
                    ReferenceVector3 rv3 = snapPt;
                    if (rv3 != null)
                    {
                        stippledColor = System.Drawing.Color.Red.ToArgb();
                        pts[1] = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(rv3.v);
                    }
                    modelDesigner.graphicWindow.line_WD1.Begin();
                    modelDesigner.graphicWindow.line_WD1.Draw(pts, new SlimDX.Color4(solidColor));
                    modelDesigner.graphicWindow.line_WD1.End();
                    modelDesigner.graphicWindow.line_Stipple_WD1.Begin();
                    modelDesigner.graphicWindow.line_Stipple_WD1.Draw(pts, new SlimDX.Color4(stippledColor));
                    modelDesigner.graphicWindow.line_Stipple_WD1.End();
                    if (fixedAxis > -1 && fixedAxis != handleAxis)
                    {
                        // i == 0 asks for the opposite end and i == 1 for the positive end, so
                        // both ends of the fixed axis get a line to the same target.
                        for (int i = 0; i < 2; i++)
                        {
                            endPt = modelDesigner.transformManager.motionGismo.GetAxisEndPoint(fixedAxis, i == 0);
                            pts[0] = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(endPt);
                            pts[1] = new Vector2(graphicWindow.selectedPresentTarget.cursorClerk.XCurrent, graphicWindow.selectedPresentTarget.cursorClerk.YCurrent);

                            if (rv3 != null)
                            {
                                stippledColor = System.Drawing.Color.Red.ToArgb();
                                pts[1] = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(rv3.v);
                            }

                            modelDesigner.graphicWindow.line_WD1.Begin();
                            modelDesigner.graphicWindow.line_WD1.Draw(pts, new SlimDX.Color4(solidColor));
                            modelDesigner.graphicWindow.line_WD1.End();

                            modelDesigner.graphicWindow.line_Stipple_WD1.Begin();
                            modelDesigner.graphicWindow.line_Stipple_WD1.Draw(pts, new SlimDX.Color4(stippledColor));
                            modelDesigner.graphicWindow.line_Stipple_WD1.End();
                        }
                    }
                }

                // The target fallback order is: snap point, then the work-plane origin (matrix row
                // M41..M43) when the plane is visible and locked, then the world origin.
                // OnMouseDown2 uses the same order.
                ReferenceVector3 wPt = snapPt != null ? snapPt : (graphicWindow.workPlane.VisibleAndLocked ?
                new ReferenceVector3(new Vector3(graphicWindow.workPlane.matrix.M41, graphicWindow.workPlane.matrix.M42, graphicWindow.workPlane.matrix.M43)) :
                new ReferenceVector3(Vector3.Zero));

                // With no handle chosen, or with a handle but no snap point, a red-stippled line
                // links the target to the manipulator origin, which is the zero vector transformed
                // by MatTransform. This line is skipped while the gizmo is highlighted.
                if (handleAxis <= -1 || snapPt == null)
                {
                    if (!modelDesigner.transformManager.gizmoHighlighted)
                    {
                        pts[0] = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(wPt.v);
                        pts[1] = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.TransformCoordinate(Vector3.Zero,modelDesigner.transformManager.MatTransform));
                        stippledColor = System.Drawing.Color.Red.ToArgb();
                        modelDesigner.graphicWindow.line_WD1.Begin();
                        modelDesigner.graphicWindow.line_WD1.Draw(pts, new SlimDX.Color4(solidColor));
                        modelDesigner.graphicWindow.line_WD1.End();

                        modelDesigner.graphicWindow.line_Stipple_WD1.Begin();
                        modelDesigner.graphicWindow.line_Stipple_WD1.Draw(pts, new SlimDX.Color4(stippledColor));
                        modelDesigner.graphicWindow.line_Stipple_WD1.End();
                    }
                }
            }
            if (snapPt != null)
            {
                modelDesigner.RenderSnapPoint(snapPt);
            }
            base.Render();
        }

        /// <summary>
        /// Rotates the selection half a turn about the given axis in the manipulator frame. The
        /// undo key is created and confirmed first, and the manual transform is then synced to the
        /// resulting MatTransform.
        /// </summary>
        public void FlipAxis(int rotationAxis)
        {
            modelDesigner.transformManager.CreateSelectionPositionKey();
            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            modelDesigner.transformManager.RotateSelections(rotationAxis, Geometry.DegreeToRadian(180), modelDesigner.transformManager.MatTransform);
            modelDesigner.transformManager.UpdateManualTransform(modelDesigner.transformManager.MatTransform);
        }

        public void OnMouseMove2(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A left drag is ignored until the cursor leaves a box of
            // ModelDesigner.MinMouseMoveExtrusionThreshold around the press, checking X and Y
            // separately. Once passed, the flag holds until the next gizmo press resets it. An
            // early return also skips the transform manager and base handling.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                bool beyondThreshold =
                    thresholdPassed ||
                    Math.Abs(e.X - mouseDownPt.X) > ModelDesigner.MinMouseMoveExtrusionThreshold ||
                    Math.Abs(e.Y - mouseDownPt.Y) > ModelDesigner.MinMouseMoveExtrusionThreshold;

                if (beyondThreshold)
                {
                    thresholdPassed = true;
                }
                else
                {
                    return;
                }
            }


            // Middle drags are handed to the transform manager as left drags. Since e is replaced,
            // the checks below also see Left.
            if (e.Button == System.Windows.Forms.MouseButtons.Middle)
            {
                e = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
            }

            modelDesigner.transformManager.OnMouseMoveCore(sender, e);

            // The snap point is refreshed only with no button down, so a drag does not move the
            // snap target.
            if (e.Button == MouseButtons.None)
            {
                snappedObject = null;
                snapPt = modelDesigner.GetSnapPoint(
                false, null,
                e.X, e.Y,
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
                null,
                out snappedObject
                );
            }

            base.OnMouseMove(sender, e);
        }

        public void OnMouseDown2(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // While a handle axis is active, clicking a different gizmo axis (0 to 2) with any
            // button sets it as the fixed axis. Clicking the handle axis itself, or an index out
            // of range, changes nothing.
            if (handleAxis != -1)
            {
                if (modelDesigner.transformManager.gizmoHighlighted)
                {
                    if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 > -1 && modelDesigner.transformManager.motionGismo.selectedAxisIndex1 < 3 && modelDesigner.transformManager.motionGismo.selectedAxisIndex1 != handleAxis)
                        fixedAxis = modelDesigner.transformManager.motionGismo.selectedAxisIndex1;
                }
                else
                {
                    // Off the gizmo, Left or Middle applies the alignment and Right cancels it.
                    // Both outcomes clear handleAxis, and with it fixedAxis.
                    if (e.Button == System.Windows.Forms.MouseButtons.Left || e.Button == System.Windows.Forms.MouseButtons.Middle)
                    {
                        ReferenceVector3 targetPt = (snapPt == null) ? (graphicWindow.workPlane.VisibleAndLocked ? new ReferenceVector3(new Vector3(graphicWindow.workPlane.matrix.M41, graphicWindow.workPlane.matrix.M42, graphicWindow.workPlane.matrix.M43)) : new ReferenceVector3(SlimDX.Vector3.Zero)) : snapPt;
                        if (handleAxis != -1 && targetPt != null)
                        {
                            // Projects the target in manipulator space. For example, a local point
                            // (2,3,4) with fixedAxis 1 becomes (2,0,4) and is then transformed
                            // back to world space.
                            if (fixedAxis > -1)
                            {
                                Vector3 localPt = Vector3.TransformCoordinate(targetPt.v, Matrix.Invert(modelDesigner.transformManager.MatTransform));
                                switch (fixedAxis)
                                {
                                    case 0:
                                        localPt.X = 0;
                                        break;
                                    case 1:
                                        localPt.Y = 0;
                                        break;
                                    case 2:
                                        localPt.Z = 0;
                                        break;
                                }
                                targetPt = new ReferenceVector3(Vector3.TransformCoordinate(localPt, modelDesigner.transformManager.MatTransform));
                            }

                            float angle;
                            int axis;
                            Matrix matOut;
                            // The first argument is true only for Left with no fixed axis, which
                            // matches the "one axis fixed" LMB hint.
                            ComputeRotationAngle(e.Button == MouseButtons.Left && fixedAxis < 0, handleAxis, targetPt.v, modelDesigner.transformManager.MatTransform, out angle, out axis, out matOut);
                            // A zero angle adds no undo key and no rotation, but the handle is
                            // still cleared below.
                            if (angle != 0)
                            {
                                modelDesigner.transformManager.CreateSelectionPositionKey();
                                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                                modelDesigner.transformManager.RotateSelections(axis, angle, matOut);
                                modelDesigner.transformManager.UpdateManualTransform(modelDesigner.transformManager.MatTransform);
                            }
                            handleAxis = -1;
                        }
                    }
                    else if (e.Button == System.Windows.Forms.MouseButtons.Right)
                    {
                        handleAxis = -1;
                    }
                }
            }
            else
            {
                // With no handle chosen: a left click on the gizmo starts a drag and records the
                // press for the move threshold. Any other button picks a rotation handle, but only
                // when it is the sole button down.
                if (modelDesigner.transformManager.gizmoHighlighted)
                {
                    if (e.Button == MouseButtons.Left)
                    {//Dragging the gizmo
                        modelDesigner.transformManager.OnMouseDownCore(sender, e, false);
                        mouseDownPt = new System.Drawing.Point(e.X, e.Y);
                        thresholdPassed = false;
                    }
                    else if (graphicWindow.selectedPresentTarget.cursorClerk.TheOnlyDownButton == e.Button)
                    {
                        //Selecting a rotation handle overriding the orientation of the manipulator
                        alignToOppositeDir = modelDesigner.transformManager.motionGismo.touchedInNegativePart;
                        SelectRotationAxis(modelDesigner.transformManager.motionGismo.selectedAxisIndex1, modelDesigner.transformManager.MatTransform);
                    }
                }
                else
                {
                    SlimDX.Matrix mat;

                    // Right while left is held moves only the location to the selection's bounding
                    // center, because the (true, false) arguments follow the same
                    // location/orientation order as the call below.
                    if (e.Button == MouseButtons.Right && modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.mouseLeftBtnDown)
                    {//align location to selection center
                        keycreationsupressed = true;
                        mat = SlimDX.Matrix.Translation(modelDesigner.transformManager.GetSelectionBoundingCenterCenter());
                        modelDesigner.transformManager.AlignToTransform(mat, true, false);
                        keycreationsupressed = false;
                    }
                    else if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Middle || e.Button == MouseButtons.Right)
                    {
                        // The snap point always supplies the translation. If the snapped object
                        // yields a matrix, that whole matrix replaces the orientation, and its
                        // translation row is then overwritten with the snap point.
                        if (snapPt != null)
                        {
                            mat = modelDesigner.transformManager.MatTransform;
                            mat.M41 = snapPt.v.X;
                            mat.M42 = snapPt.v.Y;
                            mat.M43 = snapPt.v.Z;
                            ReferenceMatrix rm = CreateBasicObjectOp.GetSnapMatrix(snappedObject);
                            if (rm != null)
                            {
                                mat = rm.matrix;
                                mat.M41 = snapPt.v.X;
                                mat.M42 = snapPt.v.Y;
                                mat.M43 = snapPt.v.Z;
                            }
                        }
                        else if (graphicWindow.workPlane.VisibleAndLocked)
                            mat = graphicWindow.workPlane.matrix;
                        else
                            mat = AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix;

                        // Left aligns location, Middle aligns orientation, and Right aligns both,
                        // matching the hint lines.
                        modelDesigner.transformManager.AlignToTransform(mat, e.Button == MouseButtons.Left || e.Button == MouseButtons.Right, e.Button == MouseButtons.Middle || e.Button == MouseButtons.Right);
                    }

                    // Any click off the gizmo with no handle chosen ends the operation, if it is
                    // still current.
                    if (modelDesigner.currentOperation == this)
                    {
                        modelDesigner.CurrentOperation = null;
                    }
                }
            }
            base.OnMouseDown(sender, e);
        }

        public void OnMouseUp2(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Middle releases are mapped to Left, pairing with the middle-to-left mapping in
            // OnMouseMove2, so the transform manager sees a matching release.
            if (e.Button == System.Windows.Forms.MouseButtons.Middle)
            {
                e = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
            }

            modelDesigner.transformManager.OnMouseUpCore(sender, e, true);

            base.OnMouseUp(sender, e);
        }


        /// <summary>
        /// The parameter shadows the field, hence this.handleAxis. rotationAxis is filled by the
        /// shared helper before the handle is stored.
        /// </summary>
        void SelectRotationAxis(int handleAxis, SlimDX.Matrix mat)
        {
            SelectionRotationSnapOp.SelectRotationAxis(graphicWindow, handleAxis, mat, out rotationAxis);
            this.handleAxis = handleAxis;
        }


        /// <summary>
        /// Wraps the shared helper by adding this operation's rotationAxis, alignToOppositeDir and
        /// model designer. The handleAxis parameter shadows the property.
        /// </summary>
        void ComputeRotationAngle(bool usingManipulatorAxisForRotation, int handleAxis, Vector3 targetPt, Matrix mat, out float angle, out int axis, out Matrix matOut)
        {
            SelectionRotationSnapOp.ComputeRotationAngle(usingManipulatorAxisForRotation, modelDesigner, rotationAxis, handleAxis, alignToOppositeDir, targetPt, mat, out angle, out axis, out matOut);
        }



    }
}
