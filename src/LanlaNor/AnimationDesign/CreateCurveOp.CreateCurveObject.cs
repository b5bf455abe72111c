/*
 * Builds new curve characters from point lists, samples curves into division points, and edits the
 * selected circle-Bezier points of the curve being worked on. Selection edits (move, rotate,
 * scale, typed absolute or offset values) convert each point from curve-local space into a working
 * frame, such as world, gizmo or saved input frame, change it there, convert it back, and then
 * call BuildCBCurveUnits to rebuild the curve. The typed-input handlers record an undo state
 * before changing anything, and most of them then flag the selection as changed and redraw all
 * views. The chamfer helpers work as a sequence over the shared chamferItems list:
 * CreateChamferItems splits corners and links neighbouring items, MoveChamferItems drags the new
 * handles, and WeldChamferPoints merges handles that end up on their partners. CreateTangentItems
 * fills heightItems with a point and a direction for each eligible control or joint point.
 */
namespace LanlaNor.AnimationDesign
{
    using LanlaNor;
    using SlimDX;
    using System;
    using System.Collections;
    using System.Windows.Forms;

    public partial class CreateCurveOp : BaseModelingOperation
    {
        /// <summary>
        /// Makes an empty curve character named "Spline" around a fresh Curve that starts selected
        /// and is not auto-naturalized. The holder's CharacterObject must be a CurveCharacter,
        /// because the cast that stores lineList would throw otherwise.
        /// </summary>
        private static CharacterHolder CreateACurveObject(ModelDesigner modelDesigner, bool lineList)
        {
            Curve curve = new Curve
            {
                isSelectedForAnimationDesign = true,
                isCurveAutoNatralizing = false
            };
            CharacterHolder holder = CharacterHolder.CreateCharacter(modelDesigner, "Spline", null, curve, null);
            ((CurveCharacter)holder.CharacterObject).lineList = lineList;
            holder.CharacterObject.isSelectedForAnimationDesign = true;
            return holder;
        }

        public static CharacterHolder CreateCurveObject(ModelDesigner modelDesigner, ArrayList splinePoints, bool closed)
        {
            // Convenience overload that always passes lineList as false.
            return CreateCurveObject(modelDesigner, splinePoints, closed, false);
        }

        public static CharacterHolder CreateCurveObject(ModelDesigner modelDesigner, ArrayList splinePoints, bool closed, bool lineList)
        {
            // Drops any point that lies within My3DUtil.generalSnapRange of the last point kept,
            // so clicks that land on top of each other do not make zero-length segments. For
            // example, with a snap range of 0.01, the input (0,0,0), (0.005,0,0), (1,0,0) keeps
            // only the first and third points. Distances are measured only against the previous
            // kept point and not against all kept points, so a path that loops back to an earlier
            // point still keeps it.
            ArrayList keptPoints = new ArrayList();
            foreach (Vector3 splinePoint in splinePoints)
            {
                if (keptPoints.Count == 0)
                {
                    keptPoints.Add(splinePoint);
                }
                else
                {
                    Vector3 lastKeptPoint = (Vector3)keptPoints[keptPoints.Count - 1];
                    Vector3 offsetFromLast = splinePoint - lastKeptPoint;
                    if (offsetFromLast.Length() > My3DUtil.generalSnapRange)
                    {
                        keptPoints.Add(splinePoint);
                    }
                }
            }
            // At least two distinct points are needed for a curve, so a single point or empty
            // input returns null and creates no character.
            if (keptPoints.Count > 1)
            {
                CharacterHolder curveHolder = CreateACurveObject(modelDesigner, lineList);
                CurveCharacter splineCharacter = (CurveCharacter)curveHolder.CharacterObject;
                Curve splineCurve = (Curve)splineCharacter.curves[0];
                if (closed && (keptPoints.Count > 1))
                {
                    splineCurve.isEnclosed = true;
                }
                // Uses the root frame's first child when there is one, otherwise the root itself,
                // as the frame whose space the curve points are stored in.
                FrameDerived frameRoot = splineCharacter.frameRoot;
                if (((SlimDX.Direct3D9.Frame)frameRoot).FirstChild != null)
                {
                    frameRoot = (FrameDerived)((SlimDX.Direct3D9.Frame)splineCharacter.frameRoot).FirstChild;
                }
                // Frame matrices are refreshed first so that CombinedTransformationMatrix is
                // current before it is inverted.
                splineCharacter.UpdateFrameMatrices();
                // The inverse of the frame's combined world transform takes each world-space input
                // point into the frame's local space, so the curve appears exactly where the
                // points were given.
                Matrix worldToLocal = Matrix.Invert(frameRoot.CombinedTransformationMatrix);
                foreach (Vector3 keptPoint in keptPoints)
                {
                    CubicPoint newCubicPoint = new CubicPoint(Vector3.TransformCoordinate(keptPoint, worldToLocal));
                    splineCurve.points.Add(newCubicPoint);
                }
                // Runs only after all points are added, so the optimizer sees the whole curve.
                OptimizeCurveCharacter(curveHolder);
                return curveHolder;
            }
            return null;
        }

        public static Vector3[] CreateCBCurveDivisionPoints(CharacterHolder character, int stacks, out ArrayList smoothBreaks)
        {
            // Convenience overload that keeps blunt points and supplies no incoming smooth breaks.
            return CreateCBCurveDivisionPoints(character, stacks, false, null, out smoothBreaks);
        }

        /// <summary>
        /// Samples the first curve of the character into `stacks` subdivisions through
        /// CurveLatheOp.GetCurveDividPoints and returns only the positions and smooth breaks. The
        /// parameter values, texture-map values, tangents and reference matrices it also produces
        /// are discarded.
        /// </summary>
        public static Vector3[] CreateCBCurveDivisionPoints(CharacterHolder character, int stacks, bool ignoreBluntPt, ArrayList smoothBreaksIn, out ArrayList smoothBreaks)
        {
            CurveCharacter curveCharacter = (CurveCharacter)character.character;
            Curve curve = (Curve)curveCharacter.curves[0];
            // Reads the live keyboard state: holding Ctrl while this runs turns off the avoidance
            // of small curve features for this sampling.
            bool avoidSmallCurveFeatures = Control.ModifierKeys != Keys.Control;
            bool autoNaturalize = true;
            bool usingAdaptiveResolution = false;
            CurveCharacter parentCharacter = null;
            bool correctSelfCollision = false;
            Vector3[] divisionPoints;
            float[] posInCurve;
            ArrayList txMapValues;
            ArrayList tangents;
            ArrayList tangentsDT;
            ArrayList refMatrices;
            CurveLatheOp.GetCurveDividPoints(false, avoidSmallCurveFeatures, false, 1f, false, ignoreBluntPt, autoNaturalize, curveCharacter, curve, stacks, null, false, false, usingAdaptiveResolution, parentCharacter, correctSelfCollision, true, out divisionPoints, out posInCurve, out txMapValues, out tangents, out tangentsDT, out smoothBreaks, smoothBreaksIn, out refMatrices);
            return divisionPoints;
        }

        /// <summary>
        /// The selected-point list is refreshed only in circle-Bezier mode. Outside that mode the
        /// result is false whatever selectedCBPts holds.
        /// </summary>
        internal bool HasCBSelection()
        {
            if (this.IsInCircleBezierMode)
            {
                this.UpdateSelectedCBPts();
            }
            return (this.IsInCircleBezierMode && (this.selectedCBPts.Count > 0));
        }

        internal void CreateUndoRedoKey()
        {
            // An undo record is added only when there is a circle-Bezier selection, so transforms
            // with nothing selected leave the undo history unchanged.
            if (this.HasCBSelection())
            {
                this.undoRedoManager.AddRecord();
            }
        }

        /// <summary>
        /// Builds the gizmo matrix from the bottom bar's radio buttons. Orientation starts as the
        /// transform manager's world matrix; for parent or local orientation it is replaced by the
        /// character's normalized object matrix, while the world translation is kept. Translation
        /// is then replaced by the character position for local or parent position, or by the
        /// centroid of the selected points when neither world nor those position modes are checked.
        /// </summary>
        internal Matrix TransformMatrix()
        {
            Matrix worldMatrix = modelDesigner.transformManager.GetWorldMatrix();
            if (modelDesigner.mainForm.modellingControlBottomBar.rdbParentOri.Checked || modelDesigner.mainForm.modellingControlBottomBar.rdbLocalOri.Checked)
            {
                if (this.character != null)
                {
                    // NormalizeMatrix is applied so that the object's scale does not distort the
                    // gizmo axes. Only the rotation part is taken, because the translation is
                    // overwritten on the next lines.
                    Matrix objectMatrix = My3DUtil.NormalizeMatrix(this.character.CharacterObject.ObjectMatrix);
                    objectMatrix.M41 = worldMatrix.M41;
                    objectMatrix.M42 = worldMatrix.M42;
                    objectMatrix.M43 = worldMatrix.M43;
                    worldMatrix = objectMatrix;
                }
            }
            if (!modelDesigner.mainForm.modellingControlBottomBar.rdbWorldPos.Checked)
            {
                if (modelDesigner.mainForm.modellingControlBottomBar.rdbLocalPos.Checked || modelDesigner.mainForm.modellingControlBottomBar.rdbParentPos.Checked)
                {
                    if (this.character != null)
                    {
                        Vector3 position = this.character.Position;
                        worldMatrix.M41 = position.X;
                        worldMatrix.M42 = position.Y;
                        worldMatrix.M43 = position.Z;
                    }
                }
                else if (this.selectedCBPts.Count > 0)
                {
                    // Average of the selected points in world space, reached through the curve
                    // holding matrix. For example, points at (0,0,0) and (2,4,0) put the gizmo at
                    // (1,2,0). The count check above keeps the division from being by zero.
                    Vector3 selectionCenter = Vector3.Zero;
                    foreach (CBCurvePoint point in this.selectedCBPts)
                    {
                        selectionCenter += (Vector3)Vector3.TransformCoordinate(point.vPos, this.curveCharacter.GetCurveHoldingMatrix());
                    }
                    selectionCenter = (Vector3)(((float)1F / ((float)this.selectedCBPts.Count)) * selectionCenter);
                    worldMatrix.M41 = selectionCenter.X;
                    worldMatrix.M42 = selectionCenter.Y;
                    worldMatrix.M43 = selectionCenter.Z;
                }
            }
            return worldMatrix;
        }

        /// <summary>
        /// Moves the selected points by a world-space delta. When exactly one point is selected,
        /// the delta is replaced by the distance to a snap point under the cursor, if one is found.
        /// </summary>
        internal void Move(Vector3 vMoved)
        {
            if (this.selectedCBPts.Count > 0)
            {
                CBCurvePoint closestCBCurvePt;
                if (this.selectedCBPts.Count == 1)
                {
                    closestCBCurvePt = (CBCurvePoint)this.selectedCBPts[0];
                }
                else
                {
                    // With several points selected no snapping is done, so the given delta is
                    // applied as is.
                    closestCBCurvePt = null;
                }
                if (closestCBCurvePt != null)
                {
                    Vector3 v = Vector3.TransformCoordinate(closestCBCurvePt.vPos, this.curveCharacter.GetCurveHoldingMatrix());
                    // Snap target at the current cursor position. refSnapPt_New keeps an
                    // unconstrained copy of it, or null when nothing snapped.
                    ReferenceVector3 snapPtRef = this.FetchSnapPoint_CBCurve(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent, modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent);
                    if (snapPtRef != null)
                    {
                        this.refSnapPt_New = new ReferenceVector3(snapPtRef.v);
                        // The snap position is limited by which gizmo axes are highlighted,
                        // measured from the point's current world position. The delta becomes the
                        // difference, so the point lands exactly on the constrained snap point.
                        snapPtRef.v = modelDesigner.transformManager.ConstraintSnapPointBaseOnMotionGismoHighlightStates(snapPtRef.v, v);
                        vMoved = snapPtRef.v - v;
                    }
                    else
                    {
                        this.refSnapPt_New = null;
                    }
                }
                foreach (CBCurvePoint movedPoint in this.selectedCBPts)
                {
                    // Each point goes to world space, is offset by vMoved, and returns to local
                    // space. The difference from the old local position is the local delta passed
                    // on when only one point moves.
                    Vector3 newPos = Vector3.TransformCoordinate((Vector3)(Vector3.TransformCoordinate(movedPoint.vPos, this.curveCharacter.GetCurveHoldingMatrix()) + vMoved), Matrix.Invert(this.curveCharacter.GetCurveHoldingMatrix()));
                    Vector3 localDelta = newPos - movedPoint.vPos;
                    movedPoint.vPos = newPos;
                    if (this.selectedCBPts.Count == 1)
                    {
                        // With a single point, AlignAdjControlPoint gets the moved point and its
                        // local delta so its neighbouring control points can follow it.
                        this.AlignAdjControlPoint(movedPoint, localDelta);
                    }
                }
                if (this.selectedCBPts.Count > 1)
                {
                    // With several points moved, neighbouring control points are realigned once
                    // after all moves, with no single point or delta.
                    this.AlignAdjControlPoint(null, Vector3.Zero);
                }
                this.BuildCBCurveUnits();
            }
        }

        /// <summary>
        /// Rotates the selected points by spinAngle about gizmo axis 0 (X), 1 (Y) or 2 (Z). Any
        /// other axis leaves the points unchanged, but the realignment and rebuild below still run.
        /// </summary>
        internal void Rotate(float spinAngle, int axis)
        {
            if ((axis >= 0) && (axis <= 2))
            {
                // toGizmo takes curve-local coordinates into gizmo space (curve holding matrix,
                // then inverse of the gizmo transform), so rotation happens about the gizmo's
                // origin and axes. fromGizmo undoes this afterwards.
                Matrix toGizmo = Matrix.Multiply(this.curveCharacter.GetCurveHoldingMatrix(), Matrix.Invert(modelDesigner.transformManager.MatTransform));
                Matrix fromGizmo = Matrix.Invert(toGizmo);
                foreach (CBCurvePoint point in this.selectedCBPts)
                {
                    Vector3 v = Vector3.TransformCoordinate(point.vPos, toGizmo);
                    Matrix axisRotation = Matrix.Identity;
                    switch (axis)
                    {
                        case 0:
                            axisRotation = Matrix.RotationX(spinAngle);
                            break;

                        case 1:
                            axisRotation = Matrix.RotationY(spinAngle);
                            break;

                        case 2:
                            axisRotation = Matrix.RotationZ(spinAngle);
                            break;
                    }
                    // The rotation and the return to curve-local space are combined into one
                    // matrix for each point.
                    v = Vector3.TransformCoordinate(v, axisRotation * fromGizmo);
                    point.vPos = v;
                }
            }
            if (this.selectedCBPts.Count > 1)
            {
                this.AlignAdjControlPoint(null, Vector3.Zero);
            }
            this.BuildCBCurveUnits();
        }

        /// <summary>
        /// Scales the selected points about the gizmo origin, along the gizmo axes. vScale is a
        /// relative change: each factor is vScale + 1, so (0.5, 0, 0) makes X 1.5 times larger and
        /// a zero vector leaves the points where they are.
        /// </summary>
        internal void Scale(Vector3 vScale)
        {
            Matrix toGizmo = Matrix.Multiply(this.curveCharacter.GetCurveHoldingMatrix(), Matrix.Invert(modelDesigner.transformManager.MatTransform));
            Matrix fromGizmo = Matrix.Invert(toGizmo);
            foreach (CBCurvePoint point in this.selectedCBPts)
            {
                Vector3 gizmoSpacePos = Vector3.TransformCoordinate(point.vPos, toGizmo);
                gizmoSpacePos.X *= vScale.X + 1f;
                gizmoSpacePos.Y *= vScale.Y + 1f;
                gizmoSpacePos.Z *= vScale.Z + 1f;
                gizmoSpacePos = Vector3.TransformCoordinate(gizmoSpacePos, fromGizmo);
                point.vPos = gizmoSpacePos;
            }
            this.BuildCBCurveUnits();
        }

        /// <summary>
        /// Sets all three coordinates of every selected point in the input frame, so several
        /// selected points all collapse onto the same position.
        /// </summary>
        internal void OnAbsInputXYZ(float x, float y, float z)
        {
            if (this.selectedCBPts.Count > 0)
            {
                this.undoRedoManager.AddRecord();
                Matrix toInputFrame;
                // The input frame is the saved transform or workplane when that option is on and a
                // saved transform exists. Otherwise it is the curve holding matrix, so values are
                // world coordinates.
                if (modelDesigner.transformManager.UseSavedTransformOrWorkplaneForInput && (modelDesigner.transformManager.matTransformSaved != null))
                {
                    toInputFrame = Matrix.Multiply(this.curveCharacter.GetCurveHoldingMatrix(), Matrix.Invert(modelDesigner.transformManager.matTransformSaved.matrix));
                }
                else
                {
                    toInputFrame = this.curveCharacter.GetCurveHoldingMatrix();
                }
                Matrix fromInputFrame = Matrix.Invert(toInputFrame);
                foreach (CBCurvePoint point in this.selectedCBPts)
                {
                    Vector3 v = Vector3.TransformCoordinate(point.vPos, toInputFrame);
                    v.X = x;
                    v.Y = y;
                    v.Z = z;
                    // The Z coordinate is taken as given here, unlike OnAbsInputZ, which negates
                    // it.
                    point.vPos = Vector3.TransformCoordinate(v, fromInputFrame);
                }
                this.BuildCBCurveUnits();
                modelDesigner.changeFlags.selectionChanged = true;
                graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>
        /// Sets only the X coordinate of the selected points in the input frame chosen as in
        /// OnAbsInputXYZ, keeping Y and Z.
        /// </summary>
        internal void OnAbsInputX(float val)
        {
            if (this.selectedCBPts.Count > 0)
            {
                this.undoRedoManager.AddRecord();
                Matrix toInputFrame;
                if (modelDesigner.transformManager.UseSavedTransformOrWorkplaneForInput && (modelDesigner.transformManager.matTransformSaved != null))
                {
                    toInputFrame = Matrix.Multiply(this.curveCharacter.GetCurveHoldingMatrix(), Matrix.Invert(modelDesigner.transformManager.matTransformSaved.matrix));
                }
                else
                {
                    toInputFrame = this.curveCharacter.GetCurveHoldingMatrix();
                }
                Matrix fromInputFrame = Matrix.Invert(toInputFrame);
                foreach (CBCurvePoint point in this.selectedCBPts)
                {
                    Vector3 v = Vector3.TransformCoordinate(point.vPos, toInputFrame);
                    v.X = val;
                    point.vPos = Vector3.TransformCoordinate(v, fromInputFrame);
                }
                this.BuildCBCurveUnits();
                modelDesigner.changeFlags.selectionChanged = true;
                graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>
        /// Sets only the Y coordinate in the input frame and keeps the other two.
        /// </summary>
        internal void OnAbsInputY(float val)
        {
            if (this.selectedCBPts.Count > 0)
            {
                this.undoRedoManager.AddRecord();
                Matrix toInputFrame;
                if (modelDesigner.transformManager.UseSavedTransformOrWorkplaneForInput && (modelDesigner.transformManager.matTransformSaved != null))
                {
                    toInputFrame = Matrix.Multiply(this.curveCharacter.GetCurveHoldingMatrix(), Matrix.Invert(modelDesigner.transformManager.matTransformSaved.matrix));
                }
                else
                {
                    toInputFrame = this.curveCharacter.GetCurveHoldingMatrix();
                }
                Matrix fromInputFrame = Matrix.Invert(toInputFrame);
                foreach (CBCurvePoint point in this.selectedCBPts)
                {
                    Vector3 v = Vector3.TransformCoordinate(point.vPos, toInputFrame);
                    v.Y = val;
                    point.vPos = Vector3.TransformCoordinate(v, fromInputFrame);
                }
                this.BuildCBCurveUnits();
                modelDesigner.changeFlags.selectionChanged = true;
                graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>
        /// Sets only the Z coordinate in the input frame. The typed value is negated, so an input
        /// of 3 puts the points at Z = -3 in that frame.
        /// </summary>
        internal void OnAbsInputZ(float val)
        {
            if (this.selectedCBPts.Count > 0)
            {
                this.undoRedoManager.AddRecord();
                Matrix toInputFrame;
                if (modelDesigner.transformManager.UseSavedTransformOrWorkplaneForInput && (modelDesigner.transformManager.matTransformSaved != null))
                {
                    toInputFrame = Matrix.Multiply(this.curveCharacter.GetCurveHoldingMatrix(), Matrix.Invert(modelDesigner.transformManager.matTransformSaved.matrix));
                }
                else
                {
                    toInputFrame = this.curveCharacter.GetCurveHoldingMatrix();
                }
                Matrix fromInputFrame = Matrix.Invert(toInputFrame);
                foreach (CBCurvePoint point in this.selectedCBPts)
                {
                    Vector3 v = Vector3.TransformCoordinate(point.vPos, toInputFrame);
                    v.Z = -val;
                    point.vPos = Vector3.TransformCoordinate(v, fromInputFrame);
                }
                this.BuildCBCurveUnits();
                modelDesigner.changeFlags.selectionChanged = true;
                graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>
        /// Shifts the selected points by val along the gizmo's X axis, so the offset follows the
        /// gizmo's orientation and not world axes. It also needs a current character, unlike the
        /// absolute inputs.
        /// </summary>
        internal void OnOffsetInputX(float val)
        {
            if ((this.selectedCBPts.Count > 0) && (this.character != null))
            {
                this.undoRedoManager.AddRecord();
                Matrix toGizmo = Matrix.Multiply(this.curveCharacter.GetCurveHoldingMatrix(), Matrix.Invert(modelDesigner.transformManager.MatTransform));
                Matrix fromGizmo = Matrix.Invert(toGizmo);
                foreach (CBCurvePoint point in this.selectedCBPts)
                {
                    Vector3 v = Vector3.TransformCoordinate(point.vPos, toGizmo);
                    v.X += val;
                    point.vPos = Vector3.TransformCoordinate(v, fromGizmo);
                }
                this.BuildCBCurveUnits();
                modelDesigner.changeFlags.selectionChanged = true;
                graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>
        /// Shifts the selected points by val along the gizmo's Y axis.
        /// </summary>
        internal void OnOffsetInputY(float val)
        {
            if ((this.selectedCBPts.Count > 0) && (this.character != null))
            {
                this.undoRedoManager.AddRecord();
                Matrix toGizmo = Matrix.Multiply(this.curveCharacter.GetCurveHoldingMatrix(), Matrix.Invert(modelDesigner.transformManager.MatTransform));
                Matrix fromGizmo = Matrix.Invert(toGizmo);
                foreach (CBCurvePoint point in this.selectedCBPts)
                {
                    Vector3 v = Vector3.TransformCoordinate(point.vPos, toGizmo);
                    v.Y += val;
                    point.vPos = Vector3.TransformCoordinate(v, fromGizmo);
                }
                this.BuildCBCurveUnits();
                modelDesigner.changeFlags.selectionChanged = true;
                graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>
        /// Shifts along the gizmo's Z axis by subtracting val, matching the negated Z used by
        /// OnAbsInputZ.
        /// </summary>
        internal void OnOffsetInputZ(float val)
        {
            if ((this.selectedCBPts.Count > 0) && (this.character != null))
            {
                this.undoRedoManager.AddRecord();
                Matrix toGizmo = Matrix.Multiply(this.curveCharacter.GetCurveHoldingMatrix(), Matrix.Invert(modelDesigner.transformManager.MatTransform));
                Matrix fromGizmo = Matrix.Invert(toGizmo);
                foreach (CBCurvePoint point in this.selectedCBPts)
                {
                    Vector3 v = Vector3.TransformCoordinate(point.vPos, toGizmo);
                    v.Z -= val;
                    point.vPos = Vector3.TransformCoordinate(v, fromGizmo);
                }
                this.BuildCBCurveUnits();
                modelDesigner.changeFlags.selectionChanged = true;
                graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>
        /// Records undo first, then rotates about gizmo X (axis index 0).
        /// </summary>
        internal void OnRotationInputX(float val)
        {
            if ((this.selectedCBPts.Count > 0) && (this.character != null))
            {
                this.undoRedoManager.AddRecord();
                this.Rotate(val, 0);
            }
        }

        /// <summary>
        /// Records undo first, then rotates about gizmo Y (axis index 1).
        /// </summary>
        internal void OnRotationInputY(float val)
        {
            if ((this.selectedCBPts.Count > 0) && (this.character != null))
            {
                this.undoRedoManager.AddRecord();
                this.Rotate(val, 1);
            }
        }

        /// <summary>
        /// Records undo first, then rotates about gizmo Z (axis index 2).
        /// </summary>
        internal void OnRotationInputZ(float val)
        {
            if ((this.selectedCBPts.Count > 0) && (this.character != null))
            {
                this.undoRedoManager.AddRecord();
                this.Rotate(val, 2);
            }
        }

        /// <summary>
        /// Records undo first, then applies the relative scale through Scale.
        /// </summary>
        internal void OnScaleInput(Vector3 vScale)
        {
            if ((this.selectedCBPts.Count > 0) && (this.character != null))
            {
                this.undoRedoManager.AddRecord();
                this.Scale(vScale);
            }
        }

        /// <summary>
        /// Turns selected corners into chamfer items. Nothing happens while a gizmo axis is
        /// highlighted, and full-circle curves are skipped. In pass one, each plain point is kept
        /// when both curve neighbours exist, are plain points too, and do not coincide with it. In
        /// pass two, two new handle points are inserted around each kept corner, the corner is
        /// marked as a circle point, and a ChamferItem is created. In pass three, items on adjacent
        /// corners are linked to each other's facing handles.
        /// </summary>
        private void CreateChamferItems()
        {
            if (!this.modelDesigner.transformManager.MotionGismoHighlited)
            {
                if ((this.curve != null) && !this.curve.IsCBFullCircleCurve)
                {
                    // Items from an earlier call are discarded, so only the corners chosen now are
                    // chamfered.
                    this.chamferItems.Clear();
                    ArrayList prevPoints = new ArrayList();
                    ArrayList nextPoints = new ArrayList();
                    ArrayList cornerPoints = new ArrayList();
                    ArrayList candidatePoints = new ArrayList();
                    foreach (CBCurvePoint point in this.selectedCBPts)
                    {
                        candidatePoints.Add(point);
                    }
                    // The captured point joins the candidates even when it is not selected, and
                    // the Contains check stops it from being handled twice.
                    if ((this.capturedCurvePt != null) && !candidatePoints.Contains(this.capturedCurvePt))
                    {
                        candidatePoints.Add(this.capturedCurvePt);
                    }
                    foreach (CBCurvePoint candidate in candidatePoints)
                    {
                        // Only plain joint points can become chamfer corners; circle points and
                        // control points are ignored.
                        if (!candidate.isCirclePt && !candidate.isControlPt)
                        {
                            for (int i = 0; i < this.curve.curveCBPts.Count; i++)
                            {
                                if (this.curve.curveCBPts[i] == candidate)
                                {
                                    CBCurvePoint prevPoint;
                                    CBCurvePoint nextPoint;
                                    int prevIndex = i - 1;
                                    // On an enclosed curve the neighbour indices wrap: with 5
                                    // points, index 0 gets neighbour 4 before it and index 4 gets
                                    // neighbour 0 after it. On an open curve the ends fall outside
                                    // the range and get null neighbours, so end points are never
                                    // chamfered.
                                    if ((prevIndex < 0) && this.curve.isEnclosed)
                                    {
                                        prevIndex = this.curve.curveCBPts.Count + prevIndex;
                                    }
                                    int nextIndex = i + 1;
                                    if ((nextIndex > (this.curve.curveCBPts.Count - 1)) && this.curve.isEnclosed)
                                    {
                                        nextIndex -= this.curve.curveCBPts.Count;
                                    }
                                    if ((prevIndex > -1) && (prevIndex < this.curve.curveCBPts.Count))
                                    {
                                        prevPoint = (CBCurvePoint)this.curve.curveCBPts[prevIndex];
                                    }
                                    else
                                    {
                                        prevPoint = null;
                                    }
                                    if ((nextIndex > -1) && (nextIndex < this.curve.curveCBPts.Count))
                                    {
                                        nextPoint = (CBCurvePoint)this.curve.curveCBPts[nextIndex];
                                    }
                                    else
                                    {
                                        nextPoint = null;
                                    }
                                    // A corner is skipped unless both neighbours exist and are
                                    // plain points, because a corner next to an arc or handle
                                    // cannot be split this way.
                                    if (((prevPoint == null) || (nextPoint == null)) || ((prevPoint.isCirclePt || prevPoint.isControlPt) || (nextPoint.isCirclePt || nextPoint.isControlPt)))
                                    {
                                        break;
                                    }
                                    Vector3 prevDir = My3DUtil.NormalizeVector3(prevPoint.vPos - candidate.vPos);
                                    Vector3 nextDir = My3DUtil.NormalizeVector3(nextPoint.vPos - candidate.vPos);
                                    // A zero direction means a neighbour sits exactly on the
                                    // corner, so no corner angle exists and the point is skipped.
                                    if ((prevDir == Vector3.Zero) || (nextDir == Vector3.Zero))
                                    {
                                        break;
                                    }
                                    My3DUtil.GetAngleBetweenTwoVectors(prevDir, nextDir);
                                    prevPoints.Add(prevPoint);
                                    nextPoints.Add(nextPoint);
                                    cornerPoints.Add(candidate);
                                    break;
                                }
                            }
                        }
                    }
                    if (prevPoints.Count > 0)
                    {
                        // One undo record covers all inserted handles, so a single undo removes
                        // the whole chamfer.
                        this.undoRedoManager.AddRecord();
                        for (int j = 0; j < prevPoints.Count; j++)
                        {
                            CBCurvePoint cornerPrev = (CBCurvePoint)prevPoints[j];
                            CBCurvePoint cornerNext = (CBCurvePoint)nextPoints[j];
                            CBCurvePoint cornerPoint = (CBCurvePoint)cornerPoints[j];
                            for (int k = 0; k < this.curve.curveCBPts.Count; k++)
                            {
                                if (this.curve.curveCBPts[k] == cornerPoint)
                                {
                                    Vector3 edgeDirPrev = My3DUtil.NormalizeVector3(cornerPrev.vPos - cornerPoint.vPos);
                                    Vector3 edgeDirNext = My3DUtil.NormalizeVector3(cornerNext.vPos - cornerPoint.vPos);
                                    float cornerAngle = My3DUtil.GetAngleBetweenTwoVectors(edgeDirPrev, edgeDirNext);
                                    Vector3 tangentDir = My3DUtil.NormalizeVector3(edgeDirPrev + edgeDirNext);
                                    // Both handles start exactly on the corner, so the curve keeps
                                    // its shape until MoveChamferItems spreads them apart.
                                    CBCurvePoint prevHandle = new CBCurvePoint(cornerPoint.vPos, false, false);
                                    CBCurvePoint nextHandle = new CBCurvePoint(cornerPoint.vPos, false, false);
                                    cornerPoint.isCirclePt = true;
                                    if (this.curve.isEnclosed)
                                    {
                                        // When the corner is at index 0 of an enclosed curve, the
                                        // next handle goes to index 1 and the previous handle to
                                        // the end, wrapping round to sit before the corner. The
                                        // list is then rotated right by one, since new[m] =
                                        // old[(count + m - 1) % count], so the previous handle
                                        // becomes index 0 and the order starts with handle,
                                        // corner, handle.
                                        if (k == 0)
                                        {
                                            this.curve.curveCBPts.Insert(k + 1, nextHandle);
                                            this.curve.curveCBPts.Add(prevHandle);
                                            ArrayList rotatedCBPts = new ArrayList();
                                            for (int m = 0; m < this.curve.curveCBPts.Count; m++)
                                            {
                                                rotatedCBPts.Add(this.curve.curveCBPts[(this.curve.curveCBPts.Count + m - 1) % this.curve.curveCBPts.Count]);
                                            }
                                            this.curve.curveCBPts = rotatedCBPts;
                                        }
                                        else if (k == (this.curve.curveCBPts.Count - 1))
                                        {
                                            this.curve.curveCBPts.Add(nextHandle);
                                            this.curve.curveCBPts.Insert(k, prevHandle);
                                        }
                                        else
                                        {
                                            this.curve.curveCBPts.Insert(k + 1, nextHandle);
                                            this.curve.curveCBPts.Insert(k, prevHandle);
                                        }
                                    }
                                    else
                                    {
                                        // Inserting at k + 1 first keeps index k pointing at the
                                        // corner for the second insert. The result is previous
                                        // handle, corner, next handle.
                                        this.curve.curveCBPts.Insert(k + 1, nextHandle);
                                        this.curve.curveCBPts.Insert(k, prevHandle);
                                    }
                                    this.chamferItems.Add(new ChamferItem(cornerPrev, cornerNext, prevHandle, nextHandle, cornerPoint, edgeDirPrev, edgeDirNext, tangentDir, cornerAngle));
                                    break;
                                }
                            }
                        }
                        // Links chamfered corners that are neighbours of each other. When an
                        // item's original neighbour is another item's corner (cpM), that neighbour
                        // will itself be split, so the target becomes whichever of the other
                        // item's handles faces back toward this corner. WeldChamferPoints then
                        // compares against that handle instead of the corner.
                        foreach (ChamferItem chamferItem in this.chamferItems)
                        {
                            foreach (ChamferItem otherChamferItem in this.chamferItems)
                            {
                                if (otherChamferItem != chamferItem)
                                {
                                    if (chamferItem.cpAOriginal == otherChamferItem.cpM)
                                    {
                                        if (otherChamferItem.cpAOriginal == chamferItem.cpM)
                                        {
                                            chamferItem.cpATarget = otherChamferItem.cpA;
                                        }
                                        else if (otherChamferItem.cpBOriginal == chamferItem.cpM)
                                        {
                                            chamferItem.cpATarget = otherChamferItem.cpB;
                                        }
                                    }
                                    if (chamferItem.cpBOriginal == otherChamferItem.cpM)
                                    {
                                        if (otherChamferItem.cpAOriginal == chamferItem.cpM)
                                        {
                                            chamferItem.cpBTarget = otherChamferItem.cpA;
                                        }
                                        else if (otherChamferItem.cpBOriginal == chamferItem.cpM)
                                        {
                                            chamferItem.cpBTarget = otherChamferItem.cpB;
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
        /// Passes the same amount to every chamfer item and rebuilds the curve only once, after all
        /// of them have moved.
        /// </summary>
        private void MoveChamferItems(float val)
        {
            if (this.chamferItems.Count > 0)
            {
                foreach (ChamferItem item in this.chamferItems)
                {
                    item.Move(val);
                }
                this.BuildCBCurveUnits();
            }
        }

        /// <summary>
        /// Removes chamfer handles that have come back onto their partner point, so a chamfer
        /// dragged to zero size does not leave duplicate points. The closeness tolerance is
        /// relative to the curve's size.
        /// </summary>
        private void WeldChamferPoints()
        {
            if (((this.chamferItems.Count > 0) && (this.curve != null)) && ((this.curve.curveCBPts != null) && (this.curve.curveCBPts.Count > 0)))
            {
                // The centroid of all points and the largest distance from it give a rough curve
                // radius. For example, a radius of 50 makes the weld tolerance 0.0001 × 50 =
                // 0.005.
                Vector3 curveCentroid = Vector3.Zero;
                foreach (CBCurvePoint point in this.curve.curveCBPts)
                {
                    curveCentroid += point.vPos;
                }
                curveCentroid = (Vector3)(curveCentroid * (1f / ((float)this.curve.curveCBPts.Count)));
                float curveRadius = float.MinValue;
                foreach (CBCurvePoint curvePoint in this.curve.curveCBPts)
                {
                    float distanceFromCentroid = (curvePoint.vPos - curveCentroid).Length();
                    if (curveRadius < distanceFromCentroid)
                    {
                        curveRadius = distanceFromCentroid;
                    }
                }
                ArrayList pointsToRemove = new ArrayList();
                foreach (ChamferItem item in this.chamferItems)
                {
                    // Checks both handles of each item. A handle's partner is the linked handle of
                    // a neighbouring chamfer when there is one, otherwise the original neighbour
                    // point.
                    for (int i = 0; i < 2; i++)
                    {
                        CBCurvePoint partnerPoint;
                        CBCurvePoint chamferPoint;
                        if (i == 0)
                        {
                            chamferPoint = item.cpA;
                        }
                        else
                        {
                            chamferPoint = item.cpB;
                        }
                        if (i == 0)
                        {
                            if (item.cpATarget != null)
                            {
                                partnerPoint = item.cpATarget;
                            }
                            else
                            {
                                partnerPoint = item.cpAOriginal;
                            }
                        }
                        else if (item.cpBTarget != null)
                        {
                            partnerPoint = item.cpBTarget;
                        }
                        else
                        {
                            partnerPoint = item.cpBOriginal;
                        }
                        // A handle is not removed when its partner is already marked for removal,
                        // so of two coincident handles from adjacent chamfers only one goes and
                        // the joint survives.
                        if (((chamferPoint.vPos - partnerPoint.vPos).Length() < (0.0001f * curveRadius)) && !pointsToRemove.Contains(partnerPoint))
                        {
                            pointsToRemove.Add(chamferPoint);
                        }
                    }
                }
                if (pointsToRemove.Count > 0)
                {
                    foreach (CBCurvePoint removedPoint in pointsToRemove)
                    {
                        this.curve.curveCBPts.Remove(removedPoint);
                    }
                    // After removals, an enclosed curve is adjusted so that it starts at a joint
                    // point, and the curve is rebuilt.
                    Curve.MakeSureFirstEnclosedCBCurvePointIsJointPoint(this.curve);
                    this.BuildCBCurveUnits();
                }
                else if (Curve.MakeSureFirstEnclosedCBCurvePointIsJointPoint(this.curve))
                {
                    this.BuildCBCurveUnits();
                }
            }
        }

        /// <summary>
        /// Fills heightItems with a point, its current position and a direction for each eligible
        /// point in cps. When a point is captured, only that point is considered. Neighbours are
        /// replaced or dropped by a set of rules before the direction is computed from the
        /// remaining joint neighbours, and points that end with a zero direction get no item.
        /// </summary>
        private void CreateTangentItems(ArrayList cps)
        {
            if ((this.curve != null) && !this.curve.IsCBFullCircleCurve)
            {
                this.heightItems.Clear();
                foreach (CBCurvePoint point in cps)
                {
                    if ((this.capturedCurvePt == null) || (point == this.capturedCurvePt))
                    {
                        CBCurvePoint prevAdj;
                        CBCurvePoint nextAdj;
                        Curve.GetAdjCBCurvePoints(this.curve.curveCBPts, this.curve.isEnclosed, point, out prevAdj, out nextAdj);
                        // A joint point is skipped when both neighbours exist and either neighbour
                        // is a selected non-joint point. Non-joint points and curve ends always go
                        // on to the next checks.
                        if ((!point.IsJointPoint || (prevAdj == null)) || ((nextAdj == null) || ((prevAdj.IsJointPoint || !cps.Contains(prevAdj)) && (nextAdj.IsJointPoint || !cps.Contains(nextAdj)))))
                        {
                            // For joint or control points with no circle-point neighbours, joint
                            // neighbours are filtered by the Space key. With Space held, only
                            // selected joint neighbours are kept; without it, only unselected ones
                            // are kept, so the direction is taken against points that are not
                            // moving.
                            if ((point.IsJointPoint || point.isControlPt) && ((prevAdj == null) || !prevAdj.isCirclePt) && ((nextAdj == null) || !nextAdj.isCirclePt))
                            {
                                if ((prevAdj != null) && prevAdj.IsJointPoint)
                                {
                                    if (modelDesigner.mainForm.Key_Space_Down)
                                    {
                                        if (!cps.Contains(prevAdj))
                                        {
                                            prevAdj = null;
                                        }
                                    }
                                    else if (cps.Contains(prevAdj))
                                    {
                                        prevAdj = null;
                                    }
                                }
                                if ((nextAdj != null) && nextAdj.IsJointPoint)
                                {
                                    if (modelDesigner.mainForm.Key_Space_Down)
                                    {
                                        if (!cps.Contains(nextAdj))
                                        {
                                            nextAdj = null;
                                        }
                                    }
                                    else if (cps.Contains(nextAdj))
                                    {
                                        nextAdj = null;
                                    }
                                }
                            }
                            // A circle point whose neighbour is a control handle uses that
                            // handle's joint neighbour instead, checking the handle's earlier side
                            // first. Only one side is replaced, and the earlier side takes
                            // priority.
                            if (point.isCirclePt)
                            {
                                CBCurvePoint prevOfPrevHandle;
                                CBCurvePoint nextOfPrevHandle;
                                CBCurvePoint prevOfNextHandle;
                                CBCurvePoint nextOfNextHandle;
                                if ((prevAdj != null) && prevAdj.isControlPt)
                                {
                                    Curve.GetAdjCBCurvePoints(this.curve.curveCBPts, this.curve.isEnclosed, prevAdj, out prevOfPrevHandle, out nextOfPrevHandle);
                                    if (prevOfPrevHandle.IsJointPoint)
                                    {
                                        prevAdj = prevOfPrevHandle;
                                    }
                                    else if (nextOfPrevHandle.IsJointPoint)
                                    {
                                        prevAdj = nextOfPrevHandle;
                                    }
                                }
                                else if ((nextAdj != null) && nextAdj.isControlPt)
                                {
                                    Curve.GetAdjCBCurvePoints(this.curve.curveCBPts, this.curve.isEnclosed, nextAdj, out prevOfNextHandle, out nextOfNextHandle);
                                    if (prevOfNextHandle.IsJointPoint)
                                    {
                                        nextAdj = prevOfNextHandle;
                                    }
                                    else if (nextOfNextHandle.IsJointPoint)
                                    {
                                        nextAdj = nextOfNextHandle;
                                    }
                                }
                            }
                            else if (point.isControlPt)
                            {
                                CBCurvePoint prevOfPrevCircle;
                                CBCurvePoint nextOfPrevCircle;
                                CBCurvePoint prevOfNextCircle;
                                CBCurvePoint nextOfNextCircle;
                                if ((prevAdj != null) && prevAdj.isCirclePt)
                                {
                                    Curve.GetAdjCBCurvePoints(this.curve.curveCBPts, this.curve.isEnclosed, prevAdj, out prevOfPrevCircle, out nextOfPrevCircle);
                                    if (prevOfPrevCircle.IsJointPoint)
                                    {
                                        prevAdj = prevOfPrevCircle;
                                    }
                                    else if (nextOfPrevCircle.IsJointPoint)
                                    {
                                        prevAdj = nextOfPrevCircle;
                                    }
                                }
                                else if ((nextAdj != null) && nextAdj.isCirclePt)
                                {
                                    Curve.GetAdjCBCurvePoints(this.curve.curveCBPts, this.curve.isEnclosed, nextAdj, out prevOfNextCircle, out nextOfNextCircle);
                                    if (prevOfNextCircle.IsJointPoint)
                                    {
                                        nextAdj = prevOfNextCircle;
                                    }
                                    else if (nextOfNextCircle.IsJointPoint)
                                    {
                                        nextAdj = nextOfNextCircle;
                                    }
                                }
                            }
                            Vector3 tangentDir = Vector3.Zero;
                            // With two joint neighbours, the direction is the normalized sum of
                            // the vectors from each neighbour to the point. For example, point
                            // (0,1,0) with neighbours (-1,0,0) and (1,0,0) gives (1,1,0) +
                            // (-1,1,0) = (0,2,0), so the direction is (0,1,0).
                            if (((prevAdj != null) && (nextAdj != null)) && (prevAdj.IsJointPoint && nextAdj.IsJointPoint))
                            {
                                Vector3 fromPrevAdj = point.vPos - prevAdj.vPos;
                                Vector3 fromNextAdj = point.vPos - nextAdj.vPos;
                                // Above 179 degrees the two vectors are nearly opposite, and their
                                // sum would be tiny and unstable. Both are zeroed instead, so the
                                // direction stays zero and no item is made.
                                if (Geometry.RadianToDegree(My3DUtil.GetAngleBetweenTwoVectors(fromPrevAdj, fromNextAdj)) > 179f)
                                {
                                    fromNextAdj = Vector3.Zero;
                                    fromPrevAdj = Vector3.Zero;
                                }
                                tangentDir = My3DUtil.NormalizeVector3(fromPrevAdj + fromNextAdj);
                            }
                            else if ((prevAdj != null) && prevAdj.IsJointPoint)
                            {
                                tangentDir = My3DUtil.NormalizeVector3(point.vPos - prevAdj.vPos);
                            }
                            else if ((nextAdj != null) && nextAdj.IsJointPoint)
                            {
                                tangentDir = My3DUtil.NormalizeVector3(point.vPos - nextAdj.vPos);
                            }
                            // Points left with no usable direction, because no joint neighbour
                            // remained or the neighbours were nearly in line, get no item.
                            if (tangentDir != Vector3.Zero)
                            {
                                this.heightItems.Add(new HeighItem(point, point.vPos, tangentDir));
                            }
                        }
                    }
                }
            }
        }
    }
}
