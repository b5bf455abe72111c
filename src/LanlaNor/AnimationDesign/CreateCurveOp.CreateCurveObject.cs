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
        /// Makes an empty spline character with one curve, marked selected for animation design,
        /// with auto-naturalizing switched off.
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
            return CreateCurveObject(modelDesigner, splinePoints, closed, false);
        }

        /// <summary>
        /// Returns null when fewer than two distinct points remain. Points are converted from world
        /// space into the frame's local space before they are stored.
        /// </summary>
        public static CharacterHolder CreateCurveObject(ModelDesigner modelDesigner, ArrayList splinePoints, bool closed, bool lineList)
        {
            ArrayList list = new ArrayList();
            foreach (Vector3 vector in splinePoints)
            {
                // Drops each point that lies within the snap range of the last kept point, so
                // duplicates and near-duplicates collapse.
                if (list.Count == 0)
                {
                    list.Add(vector);
                }
                else
                {
                    Vector3 vector2 = (Vector3)list[list.Count - 1];
                    Vector3 vector3 = vector - vector2;
                    if (vector3.Length() > My3DUtil.generalSnapRange)
                    {
                        list.Add(vector);
                    }
                }
            }
            if (list.Count > 1)
            {
                CharacterHolder character = CreateACurveObject(modelDesigner, lineList);
                CurveCharacter character2 = (CurveCharacter)character.CharacterObject;
                Curve curve2 = (Curve)character2.curves[0];
                if (closed && (list.Count > 1))
                {
                    curve2.isEnclosed = true;
                }
                FrameDerived frameRoot = character2.frameRoot;
                // When the root frame has a child, points are made local to that first child,
                // because its combined matrix holds the placement.
                if (((SlimDX.Direct3D9.Frame)frameRoot).FirstChild != null)
                {
                    frameRoot = (FrameDerived)((SlimDX.Direct3D9.Frame)character2.frameRoot).FirstChild;
                }
                // Frame matrices are refreshed before the inverse is taken, so the inverse
                // reflects the current transform.
                character2.UpdateFrameMatrices();
                Matrix matrix = Matrix.Invert(frameRoot.CombinedTransformationMatrix);
                foreach (Vector3 vector4 in list)
                {
                    CubicPoint item = new CubicPoint(Vector3.TransformCoordinate(vector4, matrix));
                    curve2.points.Add(item);
                }
                OptimizeCurveCharacter(character);
                return character;
            }
            return null;
        }

        public static Vector3[] CreateCBCurveDivisionPoints(CharacterHolder character, int stacks, out ArrayList smoothBreaks)
        {
            return CreateCBCurveDivisionPoints(character, stacks, false, null, out smoothBreaks);
        }

        public static Vector3[] CreateCBCurveDivisionPoints(CharacterHolder character, int stacks, bool ignoreBluntPt, ArrayList smoothBreaksIn, out ArrayList smoothBreaks)
        {
            CurveCharacter curveCharacter = (CurveCharacter)character.character;
            Curve curve = (Curve)curveCharacter.curves[0];
            // Holding Ctrl keeps small curve features that would otherwise be dropped during
            // sampling.
            bool avoidSmallCurveFeatures = Control.ModifierKeys != Keys.Control;
            bool autoNaturalize = true;
            bool usingAdaptiveResolution = false;
            CurveCharacter parentCharacter = null;
            bool correctSelfCollision = false;
            Vector3[] vectorArray;
            float[] numArray;
            ArrayList list;
            ArrayList list2;
            ArrayList list3;
            ArrayList list4;
            CurveLatheOp.GetCurveDividPoints(false, avoidSmallCurveFeatures, false, 1f, false, ignoreBluntPt, autoNaturalize, curveCharacter, curve, stacks, null, false, false, usingAdaptiveResolution, parentCharacter, correctSelfCollision, true, out vectorArray, out numArray, out list, out list2, out list3, out smoothBreaks, smoothBreaksIn, out list4);
            return vectorArray;
        }

        /// <summary>
        /// Refreshes the selection only in circle-Bézier mode. Outside that mode it always reports
        /// no selection.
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
            if (this.HasCBSelection())
            {
                this.undoRedoManager.AddRecord();
            }
        }

        /// <summary>
        /// The gizmo matrix: its orientation comes from the object when parent or local orientation
        /// is chosen. Its origin comes from the world setting, from the object position, or from
        /// the centroid of the selected points.
        /// </summary>
        internal Matrix TransformMatrix()
        {
            Matrix worldMatrix = modelDesigner.transformManager.GetWorldMatrix();
            if (modelDesigner.mainForm.modellingControlBottomBar.rdbParentOri.Checked || modelDesigner.mainForm.modellingControlBottomBar.rdbLocalOri.Checked)
            {
                if (this.character != null)
                {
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
                    Vector3 selectionCenter = Vector3.Zero;
                    foreach (CBCurvePoint point in this.selectedCBPts)
                    {
                        selectionCenter += (Vector3)Vector3.TransformCoordinate(point.vPos, this.curveCharacter.GetCurveHoldingMatrix());
                    }
                    // The centroid of the selection in world space. Example: points at x=0 and x=4
                    // put the origin at x=2.
                    selectionCenter = (Vector3)(((float)1F / ((float)this.selectedCBPts.Count)) * selectionCenter);
                    worldMatrix.M41 = selectionCenter.X;
                    worldMatrix.M42 = selectionCenter.Y;
                    worldMatrix.M43 = selectionCenter.Z;
                }
            }
            return worldMatrix;
        }

        internal void Move(Vector3 vMoved)
        {
            if (this.selectedCBPts.Count > 0)
            {
                CBCurvePoint closestCBCurvePt;
                // Snapping applies only when exactly one point is dragged. With several points the
                // raw delta is used.
                if (this.selectedCBPts.Count == 1)
                {
                    closestCBCurvePt = (CBCurvePoint)this.selectedCBPts[0];
                }
                else
                {
                    closestCBCurvePt = null;
                }
                if (closestCBCurvePt != null)
                {
                    Vector3 v = Vector3.TransformCoordinate(closestCBCurvePt.vPos, this.curveCharacter.GetCurveHoldingMatrix());
                    ReferenceVector3 snapPtRef = this.FetchSnapPoint_CBCurve(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent, modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent);
                    if (snapPtRef != null)
                    {
                        this.refSnapPt_New = new ReferenceVector3(snapPtRef.v);
                        snapPtRef.v = modelDesigner.transformManager.ConstraintSnapPointBaseOnMotionGismoHighlightStates(snapPtRef.v, v);
                        // The delta is replaced so the dragged point lands on the constrained snap
                        // position.
                        vMoved = snapPtRef.v - v;
                    }
                    else
                    {
                        this.refSnapPt_New = null;
                    }
                }
                foreach (CBCurvePoint movedPoint in this.selectedCBPts)
                {
                    // The world-space delta is applied and the result is mapped back into curve
                    // space, so the move follows the gizmo axes whatever the curve transform is.
                    Vector3 newPos = Vector3.TransformCoordinate((Vector3)(Vector3.TransformCoordinate(movedPoint.vPos, this.curveCharacter.GetCurveHoldingMatrix()) + vMoved), Matrix.Invert(this.curveCharacter.GetCurveHoldingMatrix()));
                    Vector3 localDelta = newPos - movedPoint.vPos;
                    movedPoint.vPos = newPos;
                    if (this.selectedCBPts.Count == 1)
                    {
                        // One point drags its neighbouring handles by the same local delta. A
                        // group gets one realignment pass after the loop.
                        this.AlignAdjControlPoint(movedPoint, localDelta);
                    }
                }
                if (this.selectedCBPts.Count > 1)
                {
                    this.AlignAdjControlPoint(null, Vector3.Zero);
                }
                this.BuildCBCurveUnits();
            }
        }

        internal void Rotate(float spinAngle, int axis)
        {
            if ((axis >= 0) && (axis <= 2))
            {
                // The point is mapped into the gizmo frame, rotated about the gizmo axis there,
                // and mapped back. An axis outside 0 to 2 changes no point, but the curve is still
                // realigned and rebuilt.
                Matrix toGizmo = Matrix.Multiply(this.curveCharacter.GetCurveHoldingMatrix(), Matrix.Invert(modelDesigner.transformManager.MatTransform));
                Matrix fromGizmo = Matrix.Invert(toGizmo);
                foreach (CBCurvePoint point in this.selectedCBPts)
                {
                    Vector3 v = Vector3.TransformCoordinate(point.vPos, toGizmo);
                    Matrix indentity = Matrix.Identity;
                    switch (axis)
                    {
                        case 0:
                            indentity = Matrix.RotationX(spinAngle);
                            break;

                        case 1:
                            indentity = Matrix.RotationY(spinAngle);
                            break;

                        case 2:
                            indentity = Matrix.RotationZ(spinAngle);
                            break;
                    }
                    v = Vector3.TransformCoordinate(v, indentity * fromGizmo);
                    point.vPos = v;
                }
            }
            if (this.selectedCBPts.Count > 1)
            {
                this.AlignAdjControlPoint(null, Vector3.Zero);
            }
            this.BuildCBCurveUnits();
        }

        internal void Scale(Vector3 vScale)
        {
            Matrix toGizmo = Matrix.Multiply(this.curveCharacter.GetCurveHoldingMatrix(), Matrix.Invert(modelDesigner.transformManager.MatTransform));
            Matrix fromGizmo = Matrix.Invert(toGizmo);
            foreach (CBCurvePoint point in this.selectedCBPts)
            {
                Vector3 vector = Vector3.TransformCoordinate(point.vPos, toGizmo);
                // vScale holds relative factors around the gizmo origin. Example: 0.5 gives ×1.5,
                // and -1 collapses that axis to 0.
                vector.X *= vScale.X + 1f;
                vector.Y *= vScale.Y + 1f;
                vector.Z *= vScale.Z + 1f;
                vector = Vector3.TransformCoordinate(vector, fromGizmo);
                point.vPos = vector;
            }
            this.BuildCBCurveUnits();
        }

        internal void OnAbsInputXYZ(float x, float y, float z)
        {
            if (this.selectedCBPts.Count > 0)
            {
                this.undoRedoManager.AddRecord();
                Matrix toInputFrame;
                // Typed values are read in the saved transform or workplane frame when one exists.
                // Otherwise they are read in the curve's own frame.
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
                    // Every selected point gets the same absolute coordinates, so a multi-point
                    // selection collapses onto one point.
                    Vector3 v = Vector3.TransformCoordinate(point.vPos, toInputFrame);
                    v.X = x;
                    v.Y = y;
                    v.Z = z;
                    point.vPos = Vector3.TransformCoordinate(v, fromInputFrame);
                }
                this.BuildCBCurveUnits();
                modelDesigner.changeFlags.selectionChanged = true;
                graphicWindow.UpdateAllViews();
            }
        }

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
                    // Typed Z values are negated here, and the offset variant subtracts, so the
                    // user-facing Z runs opposite to the internal axis.
                    v.Z = -val;
                    point.vPos = Vector3.TransformCoordinate(v, fromInputFrame);
                }
                this.BuildCBCurveUnits();
                modelDesigner.changeFlags.selectionChanged = true;
                graphicWindow.UpdateAllViews();
            }
        }

        internal void OnOffsetInputX(float val)
        {
            if ((this.selectedCBPts.Count > 0) && (this.character != null))
            {
                this.undoRedoManager.AddRecord();
                // Offsets are applied along the current gizmo axes, not the curve's local axes.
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
        /// The undo record is added before delegating, because Rotate and Scale add none
        /// themselves.
        /// </summary>
        internal void OnRotationInputX(float val)
        {
            if ((this.selectedCBPts.Count > 0) && (this.character != null))
            {
                this.undoRedoManager.AddRecord();
                this.Rotate(val, 0);
            }
        }

        internal void OnRotationInputY(float val)
        {
            if ((this.selectedCBPts.Count > 0) && (this.character != null))
            {
                this.undoRedoManager.AddRecord();
                this.Rotate(val, 1);
            }
        }

        internal void OnRotationInputZ(float val)
        {
            if ((this.selectedCBPts.Count > 0) && (this.character != null))
            {
                this.undoRedoManager.AddRecord();
                this.Rotate(val, 2);
            }
        }

        internal void OnScaleInput(Vector3 vScale)
        {
            if ((this.selectedCBPts.Count > 0) && (this.character != null))
            {
                this.undoRedoManager.AddRecord();
                this.Scale(vScale);
            }
        }

        /// <summary>
        /// Inserts a rounded corner at each selected joint point that has plain joint neighbours on
        /// both sides. This is skipped while the motion gizmo is highlighted and on a full-circle
        /// curve. One undo record covers the whole batch.
        /// </summary>
        private void CreateChamferItems()
        {
            if (!this.modelDesigner.transformManager.MotionGismoHighlited)
            {
                if ((this.curve != null) && !this.curve.IsCBFullCircleCurve)
                {
                    this.chamferItems.Clear();
                    ArrayList list = new ArrayList();
                    ArrayList list2 = new ArrayList();
                    ArrayList list3 = new ArrayList();
                    ArrayList list4 = new ArrayList();
                    foreach (CBCurvePoint point in this.selectedCBPts)
                    {
                        list4.Add(point);
                    }
                    // The point under the cursor counts even when it is not selected. It is added
                    // once, so it is never chamfered twice.
                    if ((this.capturedCurvePt != null) && !list4.Contains(this.capturedCurvePt))
                    {
                        list4.Add(this.capturedCurvePt);
                    }
                    foreach (CBCurvePoint point2 in list4)
                    {
                        if (!point2.isCirclePt && !point2.isControlPt)
                        {
                            for (int i = 0; i < this.curve.curveCBPts.Count; i++)
                            {
                                if (this.curve.curveCBPts[i] == point2)
                                {
                                    CBCurvePoint point3;
                                    CBCurvePoint point4;
                                    int num2 = i - 1;
                                    // Neighbour indices wrap only on enclosed curves. On an open
                                    // curve an end point gets a null neighbour and is skipped.
                                    if ((num2 < 0) && this.curve.isEnclosed)
                                    {
                                        num2 = this.curve.curveCBPts.Count + num2;
                                    }
                                    int num3 = i + 1;
                                    if ((num3 > (this.curve.curveCBPts.Count - 1)) && this.curve.isEnclosed)
                                    {
                                        num3 -= this.curve.curveCBPts.Count;
                                    }
                                    if ((num2 > -1) && (num2 < this.curve.curveCBPts.Count))
                                    {
                                        point3 = (CBCurvePoint)this.curve.curveCBPts[num2];
                                    }
                                    else
                                    {
                                        point3 = null;
                                    }
                                    if ((num3 > -1) && (num3 < this.curve.curveCBPts.Count))
                                    {
                                        point4 = (CBCurvePoint)this.curve.curveCBPts[num3];
                                    }
                                    else
                                    {
                                        point4 = null;
                                    }
                                    // A corner whose neighbour is already a circle point or a
                                    // control point is skipped. Each break leaves the search loop
                                    // once the point has been found.
                                    if (((point3 == null) || (point4 == null)) || ((point3.isCirclePt || point3.isControlPt) || (point4.isCirclePt || point4.isControlPt)))
                                    {
                                        break;
                                    }
                                    Vector3 vector = My3DUtil.NormalizeVector3(point3.vPos - point2.vPos);
                                    Vector3 vector2 = My3DUtil.NormalizeVector3(point4.vPos - point2.vPos);
                                    // Skips the point when a neighbour sits at the same position,
                                    // because the edge direction would not be defined.
                                    if ((vector == Vector3.Zero) || (vector2 == Vector3.Zero))
                                    {
                                        break;
                                    }
                                    // The returned angle is discarded here. The angle is worked
                                    // out again in the insertion pass below.
                                    My3DUtil.GetAngleBetweenTwoVectors(vector, vector2);
                                    list.Add(point3);
                                    list2.Add(point4);
                                    list3.Add(point2);
                                    break;
                                }
                            }
                        }
                    }
                    if (list.Count > 0)
                    {
                        this.undoRedoManager.AddRecord();
                        for (int j = 0; j < list.Count; j++)
                        {
                            CBCurvePoint point5 = (CBCurvePoint)list[j];
                            CBCurvePoint point6 = (CBCurvePoint)list2[j];
                            CBCurvePoint point7 = (CBCurvePoint)list3[j];
                            // The index is searched again for each item, because earlier
                            // insertions in this loop have shifted the positions.
                            for (int k = 0; k < this.curve.curveCBPts.Count; k++)
                            {
                                if (this.curve.curveCBPts[k] == point7)
                                {
                                    Vector3 vector3 = My3DUtil.NormalizeVector3(point5.vPos - point7.vPos);
                                    Vector3 vector4 = My3DUtil.NormalizeVector3(point6.vPos - point7.vPos);
                                    float num6 = My3DUtil.GetAngleBetweenTwoVectors(vector3, vector4);
                                    // The bisector of the two unit edge directions, pointing into
                                    // the corner.
                                    Vector3 tangentDir = My3DUtil.NormalizeVector3(vector3 + vector4);
                                    CBCurvePoint item = new CBCurvePoint(point7.vPos, false, false);
                                    CBCurvePoint point9 = new CBCurvePoint(point7.vPos, false, false);
                                    // The corner point is flagged as a circle point and both new
                                    // points start at its position. MoveChamferItems then pushes
                                    // them apart along the two edge directions.
                                    point7.isCirclePt = true;
                                    if (this.curve.isEnclosed)
                                    {
                                        if (k == 0)
                                        {
                                            // For an enclosed curve the corner at index 0 has its
                                            // "before" neighbour at the end of the list, so the
                                            // new handle is appended there and the list is then
                                            // rotated to keep the order handle, corner, handle.
                                            this.curve.curveCBPts.Insert(k + 1, point9);
                                            this.curve.curveCBPts.Add(item);
                                            ArrayList list5 = new ArrayList();
                                            for (int m = 0; m < this.curve.curveCBPts.Count; m++)
                                            {
                                                // Rotates the list right by one so the handle
                                                // appended at the end (the one before the corner)
                                                // becomes index 0. Example: with 5 points the new
                                                // index 0 takes old index 4, and index 1 takes old
                                                // index 0.
                                                list5.Add(this.curve.curveCBPts[(this.curve.curveCBPts.Count + m - 1) % this.curve.curveCBPts.Count]);
                                            }
                                            this.curve.curveCBPts = list5;
                                        }
                                        else if (k == (this.curve.curveCBPts.Count - 1))
                                        {
                                            // When the corner is the last point, its "after"
                                            // neighbour wraps to index 0, so that handle is
                                            // appended and the "before" handle goes in at k.
                                            this.curve.curveCBPts.Add(point9);
                                            this.curve.curveCBPts.Insert(k, item);
                                        }
                                        else
                                        {
                                            // Insert after the corner first, then before it.
                                            // Inserting at k first would shift the corner to k+1
                                            // and put the second insert on the wrong side.
                                            this.curve.curveCBPts.Insert(k + 1, point9);
                                            this.curve.curveCBPts.Insert(k, item);
                                        }
                                    }
                                    else
                                    {
                                        // Same order as the enclosed middle case: the insert at
                                        // k+1 comes before the insert at k, so index k still
                                        // points at the corner.
                                        this.curve.curveCBPts.Insert(k + 1, point9);
                                        this.curve.curveCBPts.Insert(k, item);
                                    }
                                    this.chamferItems.Add(new ChamferItem(point5, point6, item, point9, point7, vector3, vector4, tangentDir, num6));
                                    break;
                                }
                            }
                        }
                        // When two corners chamfer each other's neighbour, each item's target is
                        // pointed at the other item's new point, so a shared edge can weld handle
                        // to handle and not to the old corner.
                        foreach (ChamferItem item2 in this.chamferItems)
                        {
                            foreach (ChamferItem item3 in this.chamferItems)
                            {
                                if (item3 != item2)
                                {
                                    // Only a pair where each item's original neighbour is the
                                    // other's corner gets a target. A one-sided match leaves the
                                    // target null, and the weld then falls back to the original
                                    // neighbour.
                                    if (item2.cpAOriginal == item3.cpM)
                                    {
                                        if (item3.cpAOriginal == item2.cpM)
                                        {
                                            item2.cpATarget = item3.cpA;
                                        }
                                        else if (item3.cpBOriginal == item2.cpM)
                                        {
                                            item2.cpATarget = item3.cpB;
                                        }
                                    }
                                    if (item2.cpBOriginal == item3.cpM)
                                    {
                                        if (item3.cpAOriginal == item2.cpM)
                                        {
                                            item2.cpBTarget = item3.cpA;
                                        }
                                        else if (item3.cpBOriginal == item2.cpM)
                                        {
                                            item2.cpBTarget = item3.cpB;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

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
        /// Removes a chamfer point once it has come within 0.0001 × the curve's radius of the point
        /// it slides toward. The radius is the largest distance from the centroid. Example: radius
        /// 50 gives a weld distance of 0.005.
        /// </summary>
        private void WeldChamferPoints()
        {
            if (((this.chamferItems.Count > 0) && (this.curve != null)) && ((this.curve.curveCBPts != null) && (this.curve.curveCBPts.Count > 0)))
            {
                Vector3 zero = Vector3.Zero;
                foreach (CBCurvePoint point in this.curve.curveCBPts)
                {
                    zero += point.vPos;
                }
                zero = (Vector3)(zero * (1f / ((float)this.curve.curveCBPts.Count)));
                // Starts at MinValue, so a single point still gives a radius of 0. In that case
                // nothing passes the strict distance test.
                float num = float.MinValue;
                foreach (CBCurvePoint point2 in this.curve.curveCBPts)
                {
                    float num2 = (point2.vPos - zero).Length();
                    if (num < num2)
                    {
                        num = num2;
                    }
                }
                ArrayList items = new ArrayList();
                foreach (ChamferItem item in this.chamferItems)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        CBCurvePoint point4;
                        CBCurvePoint point3;
                        if (i == 0)
                        {
                            point3 = item.cpA;
                        }
                        else
                        {
                            point3 = item.cpB;
                        }
                        if (i == 0)
                        {
                            if (item.cpATarget != null)
                            {
                                point4 = item.cpATarget;
                            }
                            else
                            {
                                point4 = item.cpAOriginal;
                            }
                        }
                        else if (item.cpBTarget != null)
                        {
                            point4 = item.cpBTarget;
                        }
                        else
                        {
                            point4 = item.cpBOriginal;
                        }
                        // Skips a point whose partner is already queued for removal. When two
                        // facing chamfer points meet, only one of them is removed.
                        if (((point3.vPos - point4.vPos).Length() < (0.0001f * num)) && !items.Contains(point4))
                        {
                            items.Add(point3);
                        }
                    }
                }
                if (items.Count > 0)
                {
                    foreach (CBCurvePoint point5 in items)
                    {
                        this.curve.curveCBPts.Remove(point5);
                    }
                    // Removing points can leave a non-joint point at index 0 of an enclosed curve.
                    // The curve is rebuilt only when points were removed or that check changed the
                    // list.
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
        /// Collects a tangent handle item for each given point, or only for the captured point when
        /// there is one. The direction comes from the neighbouring joint points. Points with no
        /// usable direction get no item.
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
                        CBCurvePoint point2;
                        CBCurvePoint point3;
                        Curve.GetAdjCBCurvePoints(this.curve.curveCBPts, this.curve.isEnclosed, point, out point2, out point3);
                        // A joint point is skipped when both of its neighbours are selected joint
                        // points that are also in the list, because its tangent would move
                        // together with them.
                        if ((!point.IsJointPoint || (point2 == null)) || ((point3 == null) || ((point2.IsJointPoint || !cps.Contains(point2)) && (point3.IsJointPoint || !cps.Contains(point3)))))
                        {
                            if ((point.IsJointPoint || point.isControlPt) && ((point2 == null) || !point2.isCirclePt) && ((point3 == null) || !point3.isCirclePt))
                            {
                                if ((point2 != null) && point2.IsJointPoint)
                                {
                                    // With Space held, only neighbours in the list are kept as
                                    // tangent references. Without Space, only neighbours outside
                                    // the list are kept.
                                    if (modelDesigner.mainForm.Key_Space_Down)
                                    {
                                        if (!cps.Contains(point2))
                                        {
                                            point2 = null;
                                        }
                                    }
                                    else if (cps.Contains(point2))
                                    {
                                        point2 = null;
                                    }
                                }
                                if ((point3 != null) && point3.IsJointPoint)
                                {
                                    if (modelDesigner.mainForm.Key_Space_Down)
                                    {
                                        if (!cps.Contains(point3))
                                        {
                                            point3 = null;
                                        }
                                    }
                                    else if (cps.Contains(point3))
                                    {
                                        point3 = null;
                                    }
                                }
                            }
                            if (point.isCirclePt)
                            {
                                CBCurvePoint point4;
                                CBCurvePoint point5;
                                CBCurvePoint point6;
                                CBCurvePoint point7;
                                // A circle point that sits next to a control handle looks past it
                                // to the joint point on the far side.
                                if ((point2 != null) && point2.isControlPt)
                                {
                                    Curve.GetAdjCBCurvePoints(this.curve.curveCBPts, this.curve.isEnclosed, point2, out point4, out point5);
                                    if (point4.IsJointPoint)
                                    {
                                        point2 = point4;
                                    }
                                    else if (point5.IsJointPoint)
                                    {
                                        point2 = point5;
                                    }
                                }
                                else if ((point3 != null) && point3.isControlPt)
                                {
                                    Curve.GetAdjCBCurvePoints(this.curve.curveCBPts, this.curve.isEnclosed, point3, out point6, out point7);
                                    if (point6.IsJointPoint)
                                    {
                                        point3 = point6;
                                    }
                                    else if (point7.IsJointPoint)
                                    {
                                        point3 = point7;
                                    }
                                }
                            }
                            else if (point.isControlPt)
                            {
                                CBCurvePoint point8;
                                CBCurvePoint point9;
                                CBCurvePoint point10;
                                CBCurvePoint point11;
                                if ((point2 != null) && point2.isCirclePt)
                                {
                                    Curve.GetAdjCBCurvePoints(this.curve.curveCBPts, this.curve.isEnclosed, point2, out point8, out point9);
                                    if (point8.IsJointPoint)
                                    {
                                        point2 = point8;
                                    }
                                    else if (point9.IsJointPoint)
                                    {
                                        point2 = point9;
                                    }
                                }
                                else if ((point3 != null) && point3.isCirclePt)
                                {
                                    Curve.GetAdjCBCurvePoints(this.curve.curveCBPts, this.curve.isEnclosed, point3, out point10, out point11);
                                    if (point10.IsJointPoint)
                                    {
                                        point3 = point10;
                                    }
                                    else if (point11.IsJointPoint)
                                    {
                                        point3 = point11;
                                    }
                                }
                            }
                            Vector3 tangentDir = Vector3.Zero;
                            if (((point2 != null) && (point3 != null)) && (point2.IsJointPoint && point3.IsJointPoint))
                            {
                                Vector3 v = point.vPos - point2.vPos;
                                Vector3 vector3 = point.vPos - point3.vPos;
                                // Nearly opposite edges, above 179 degrees, are zeroed, so the
                                // point gets no tangent and no handle item.
                                if (Geometry.RadianToDegree(My3DUtil.GetAngleBetweenTwoVectors(v, vector3)) > 179f)
                                {
                                    vector3 = Vector3.Zero;
                                    v = Vector3.Zero;
                                }
                                tangentDir = My3DUtil.NormalizeVector3(v + vector3);
                            }
                            else if ((point2 != null) && point2.IsJointPoint)
                            {
                                tangentDir = My3DUtil.NormalizeVector3(point.vPos - point2.vPos);
                            }
                            else if ((point3 != null) && point3.IsJointPoint)
                            {
                                tangentDir = My3DUtil.NormalizeVector3(point.vPos - point3.vPos);
                            }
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
