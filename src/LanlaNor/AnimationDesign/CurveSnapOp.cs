/*
 * Places copies of a picked mesh object along the first curve of the current curve object. While
 * the pick checkbox is on, mouse moves show a hover cursor over visible meshes, and a left click
 * picks the target. PerformSnapping then builds a list of placements and gets an orientation frame
 * for each one. The placements come either from curve points (the selected ones, or all of them
 * when none are selected) or from a count of parameter positions spread evenly or at random. The
 * picked object itself takes the first placement and clones take the rest; each is either fully
 * aligned to its frame with optional twists or only moved to the frame's position. Every placement
 * setting is read live from the curve-snap control, and the pick state lives in that control's
 * checkbox.
 */
namespace LanlaNor.AnimationDesign {
    using System;
    using System.Collections;
    using System.Windows.Forms;
    using SlimDX;
    using System.Drawing;
    using LanlaNor;

    public class CurveSnapOp : BaseModelingOperation {
        /// <summary>
        /// Tangent-space lookup is tied to input-point mode, so the extra orientation lookup at the
        /// refMat step only happens when placements are generated along the curve rather than taken
        /// from existing curve points.
        /// </summary>
        bool UsingSplineTangentSpaceMatrix { get { return UseInputPoints; } }
        /// <summary>
        /// Always true, so the line-list branches depend only on the curve being a line list and on
        /// input-point mode being off.
        /// </summary>
        bool UseLineListStyle { get { return true; } }

        /// <summary>
        /// Each setting is read from the control on every access, with no copy kept here, so a
        /// value changed in the UI applies to the next snap and even to later reads within the same
        /// snap.
        /// </summary>
        public bool UseInputPoints { get { return modelDesigner.mainForm.vertexModControl.curveSnapCtrl.UseInputPoints; } }
        public bool EvenSpacing { get { return modelDesigner.mainForm.vertexModControl.curveSnapCtrl.EvenSpacing; } }
        public int NumPoints { get { return modelDesigner.mainForm.vertexModControl.curveSnapCtrl.NumPoints; } }
        public float Offset { get { return modelDesigner.mainForm.vertexModControl.curveSnapCtrl.Offset; } }
        bool AlignOrientationToSpline { get { return modelDesigner.mainForm.vertexModControl.curveSnapCtrl.AlignOrientationToSpline; } }
        public float NumTwists { get { return modelDesigner.mainForm.vertexModControl.curveSnapCtrl.NumTwists; } }
        public float NumTwistsY { get { return modelDesigner.mainForm.vertexModControl.curveSnapCtrl.NumTwistsY; } }
        public float NumTwistsZ { get { return modelDesigner.mainForm.vertexModControl.curveSnapCtrl.NumTwistsZ; } }


        /// <summary>
        /// The checkbox exposed here is the only storage for the pick state used below.
        /// </summary>
        CheckBox cbxPickB { get { return modelDesigner.mainForm.vertexModControl.curveSnapCtrl.cbxPickB; } }

        /// <summary>
        /// There is no field behind this property; the checkbox's Checked state is the pick flag,
        /// so the UI and the operation always agree.
        /// </summary>
        bool PickingB {
            get { return cbxPickB.Checked; }
            set { cbxPickB.Checked = value; }
        }

        /// <summary>
        /// While a target is being picked, item selection is locked, so the click chooses the
        /// object to snap instead of changing the selection.
        /// </summary>
        public override bool ItemSelectionOpLocked { get { return PickingB; } }

        /// <summary>
        /// Passes the snap checkbox and the curve-snap control to the base class, and points help
        /// and the settings group at the snap page.
        /// </summary>
        public CurveSnapOp(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxSnap, modelDesigner.mainForm.vertexModControl.curveSnapCtrl) {
            this.helpKeyString = @"Topics\Modeling\Vertex Section\Spline Vertex\Spline Snap.htm";
            this.gbxSettings = this.modelDesigner.mainForm.vertexModControl.curveSnapCtrl.gbxMain;

            this.itemTransformOpLocked = true;
            this.constraintObjectSelectionToOneOnAtivated = true;
        }




        /// <summary>
        /// Picking is switched off and the cursor is reset before the base exit, so leaving the
        /// operation leaves no pending pick and no pick cursor behind.
        /// </summary>
        public override void Exit() {
            PickingB = false;
            modelDesigner.graphicWindow.ResetCursor();
            base.Exit();
        }



        /// <summary>
        /// Clears one level per call and reports whether anything was cleared. A non-empty
        /// selection goes first and also ends any pick; otherwise a pending pick is ended. Only
        /// when neither existed is the cursor reset and false returned.
        /// </summary>
        public override bool ClearHoldingData() {
            if (modelDesigner.ClearSelection()) {
                PickingB = false;
                return true;
            } else {
                if (PickingB) {
                    PickingB = false;
                    return true;
                } else {
                    modelDesigner.graphicWindow.ResetCursor();
                    return false;
                }
            }
        }

        public override void OnMouseMove(object sender, MouseEventArgs e) {
            // Hover feedback runs only while picking and with no button held, so drags are left
            // alone.
            if (PickingB && e.Button == MouseButtons.None) {
                bool found = false;

                // Only visible mesh objects count as targets, and the loop stops at the first one
                // that has a component under the pointer.
                foreach (CharacterHolder ch in modelDesigner.AllModelCharacters) {
                    if (!ch.hidden_XXX) {
                        if (ch.isMeshObject) {
                            if (ch.HasComponentUnderPoint(e.X, e.Y)) {
                                found = true;
                                break;
                            }
                        }
                    }
                }

                if (found) {
                    graphicWindow.SetRenderTargetCursor(modelDesigner.hasComponentCursor);
                }
                else {
                    modelDesigner.graphicWindow.ResetCursor();
                }
            }



            // Base handling runs in every case, whether or not a pick is in progress.
            base.OnMouseMove(sender, e);
        }

        public override void OnMouseDown(object sender, MouseEventArgs e) {
            if (PickingB) {
                if (e.Button == MouseButtons.Left) {
                    // Collects the components under the click from every visible mesh object, so
                    // several objects can contribute candidates.
                    ArrayList components = new ArrayList();

                    foreach (CharacterHolder ch in modelDesigner.AllModelCharacters) {
                        if (!ch.hidden_XXX) {
                            if (ch.isMeshObject) {
                                ch.SelectComponentAtPoint(new Point(e.X, e.Y), components);
                            }
                        }
                    }

                    if (components.Count > 0) {
                        foreach (Component component in components) {
                            // Each candidate computes its screen-ray intersection point, which the
                            // sort below compares.
                            component.FindShortestScrRayIntersectPoint(e.X, e.Y);
                        }

                        if (components.Count > 1) {
                            // Sorting is skipped for a single hit, because there is nothing to
                            // order.
                            components.Sort(new ComponentSortByRayIntersectPointClass(graphicWindow));
                        }

                        // The last component after the sort decides the target object, and its
                        // holder is what gets snapped. Picking ends before the snap, so one click
                        // snaps once. When nothing is hit, picking stays on and the next click
                        // tries again.
                        Component oneComponent = (Component)components[components.Count - 1];
                        PickingB = false;
                        PerformSnapping((CharacterHolder)oneComponent.characterHolder);
                        modelDesigner.graphicWindow.ResetCursor();
                    }
                }
            }
            base.OnMouseDown(sender, e);
        }

        /// <summary>
        /// Does nothing unless there is a current object that is not a mesh; that object is then
        /// treated as a curve object, and only its first curve is used. The early return for fewer
        /// than two points comes before the frame data is created, so nothing needs clearing in
        /// that case.
        /// </summary>
        void PerformSnapping(CharacterHolder character) {
            if (modelDesigner.characterCurrent != null) {
                if (!modelDesigner.characterCurrent.isMeshObject) {
                    // Starts from the names already in use. Clone names are appended as clones are
                    // made, so each new name is unique against both the existing objects and the
                    // earlier clones.
                    ArrayList originalNames = modelDesigner.AllExitingCharacterNames;

                    CurveCharacter curveCharacter = (CurveCharacter)modelDesigner.characterCurrent.CharacterObject;
                    Curve curve = (Curve)curveCharacter.curves[0];

                    if (curve.points.Count < 2) {
                        return;
                    }

                    // Must run before the orientation lookups below, and is paired with
                    // ClearCurvePointMatrixInfos at the end.
                    curveCharacter.CreateCurvePointMatrixInfos(0);

                    ArrayList points = new ArrayList();
                    ArrayList positions = new ArrayList();
                    ArrayList twistAmounts = new ArrayList();
                    ArrayList twistAmountsY = new ArrayList();
                    ArrayList twistAmountsZ = new ArrayList();

                    int num = 0;

                    // Point mode uses existing points. When the curve has CB points, each one maps
                    // to a cubic point index if GetRelatedCubicPointIndex returns one in range;
                    // otherwise the CB point itself is kept. The list can therefore mix ints and
                    // CBCurvePoint objects.
                    if (!UseInputPoints) {
                        if (curve.curveCBPts != null) {
                            for (int i = 0; i < curve.curveCBPts.Count; i++) {
                                CBCurvePoint cbPt = (CBCurvePoint)curve.curveCBPts[i];
                                if (cbPt.selected) {
                                    int relatedIndex = Curve.GetRelatedCubicPointIndex(curve, cbPt);
                                    if (relatedIndex > -1 && relatedIndex < curve.points.Count) {
                                        points.Add(relatedIndex);
                                    }
                                    else {
                                        points.Add(cbPt);
                                    }
                                }
                            }

                            // With nothing selected, every CB point is used except unmapped circle
                            // and control points. Selected points are kept even when they are
                            // circle or control points.
                            if (points.Count == 0) {
                                for (int i = 0; i < curve.curveCBPts.Count; i++) {
                                    CBCurvePoint cbPt = (CBCurvePoint)curve.curveCBPts[i];
                                    int relatedIndex = Curve.GetRelatedCubicPointIndex(curve, cbPt);
                                    if (relatedIndex > -1 && relatedIndex < curve.points.Count) {
                                        points.Add(relatedIndex);
                                    }
                                    else {
                                        if (!cbPt.isCirclePt && !cbPt.isControlPt) {
                                            points.Add(cbPt);
                                        }
                                    }
                                }
                            }

                            num = points.Count;
                        }
                        else {
                            // Without CB points, the selected cubic point indices are used, or
                            // every index when none is selected. For example, 5 points with none
                            // selected gives indices 0 to 4 and num 5.
                            for (int i = 0; i < curve.points.Count; i++) {
                                CubicPoint pt = (CubicPoint)curve.points[i];
                                if (pt.selected) {
                                    points.Add(i);
                                }
                            }

                            if (points.Count == 0) {
                                for (int i = 0; i < curve.points.Count; i++) {
                                    CubicPoint pt = (CubicPoint)curve.points[i];
                                    points.Add(i);
                                }
                            }

                            num = points.Count;
                        }
                    }
                    else {
                        // Input-point mode makes NumPoints placements at curve parameter
                        // positions, each with its own twist fractions.
                        num = NumPoints;

                        if (num > 1) {
                            Random random = new Random(DateTime.Now.Millisecond);

                            for (int i = 0; i < num; i++) {
                                float position;
                                float twistAmount;
                                float twistAmountY;
                                float twistAmountZ;
                                float spacing = 0;

                                // Even spacing with num 4 on a closed curve gives positions 0,
                                // 0.25, 0.5 and 0.75, so the last copy doesn't land on the first.
                                // On an open curve it gives 0, 1/3, 2/3 and 1, covering both ends.
                                // Twist follows the same fraction: NumTwists 2 on an open curve
                                // gives 2 turns at i 3.
                                if (EvenSpacing) {
                                    if (curve.isEnclosed) {
                                        position = ((float)i) / ((float)num);
                                        twistAmount = NumTwists * i / num;
                                        twistAmountY = NumTwistsY * i / num;
                                        twistAmountZ = NumTwistsZ * i / num;
                                        spacing = 1.0f / num;
                                    }
                                    else {
                                        position = ((float)i) / ((float)(num - 1));
                                        twistAmount = NumTwists * i / (num - 1);
                                        twistAmountY = NumTwistsY * i / (num - 1);
                                        twistAmountZ = NumTwistsZ * i / (num - 1);
                                        spacing = 1.0f / (num - 1);
                                    }
                                }
                                else {
                                    // Random placement draws the position and each twist fraction
                                    // independently in [0,1). Spacing stays 0 here, so Offset has
                                    // no effect.
                                    position = (float)random.NextDouble();
                                    twistAmount = NumTwists * (float)random.NextDouble();
                                    twistAmountY = NumTwistsY * (float)random.NextDouble();
                                    twistAmountZ = NumTwistsZ * (float)random.NextDouble();
                                }

                                // Offset shifts placements in whole spacing steps; for example,
                                // Offset 0.5 with spacing 0.25 moves every position by 0.125.
                                position = position + Offset * spacing;

                                positions.Add(position);
                                twistAmounts.Add(twistAmount);
                                twistAmountsY.Add(twistAmountY);
                                twistAmountsZ.Add(twistAmountZ);
                            }
                        }
                        else {
                            // With NumPoints of 0 or 1, a single zero entry is stored. num 1 then
                            // places one copy at position 0, while num 0 or less skips placement
                            // entirely.
                            positions.Add(0f);
                            twistAmounts.Add(0f);
                            twistAmountsY.Add(0f);
                            twistAmountsZ.Add(0f);
                        }
                    }

                    if (num > 0) {
                        // Each array has one slot per curve point. They are filled only for a
                        // line-list curve in point mode; otherwise the reference slots stay null
                        // and the line-list orientation step below finds nothing.
                        Vector3[] pointPositionDeltas = new Vector3[curve.points.Count];
                        Vector3[] firstControlPointPositionDeltas = new Vector3[curve.points.Count];
                        ReferenceMatrix[] refLineListB_XTangentMatrices = new ReferenceMatrix[curve.points.Count];
                        ReferenceFloat[] refLineListB_YPositions = new ReferenceFloat[curve.points.Count];

                        if (curveCharacter.lineList) {
                            if (!UseInputPoints) {
                                if (UseLineListStyle) {
                                    curveCharacter.GetLineListCurvePointMatrixInfos(0, out pointPositionDeltas, out firstControlPointPositionDeltas, out refLineListB_XTangentMatrices, out refLineListB_YPositions);
                                }
                            }
                        }

                        Matrix characterBaseMatrix;

                        // Instances supply their transform without scale, made left-handed; other
                        // objects use their base matrix.
                        if (character.isInstance) {
                            characterBaseMatrix = character.InstanceTransformMatrixWithoutScale_LeftHandedEnsured;
                        }
                        else {
                            characterBaseMatrix = ((BasicVisibleObject)character.CharacterObject).BaseMatrix;
                        }

                        Matrix characterBaseMatrixWithoutScaleAndRotation = characterBaseMatrix;

                        // This is the translation row of the base matrix. It is added to each
                        // frame position when orientation isn't aligned to the curve.
                        Vector3 characterBasePos = new Vector3(characterBaseMatrix.M41, characterBaseMatrix.M42, characterBaseMatrix.M43);
                        Vector3 characterBasePosWithoutScaleAndRotation = new Vector3(characterBaseMatrixWithoutScaleAndRotation.M41, characterBaseMatrixWithoutScaleAndRotation.M42, characterBaseMatrixWithoutScaleAndRotation.M43);

                        ArrayList newObjects = new ArrayList();
                        // preMatrix carries the previous placement's frame and preRefVec carries
                        // its Y axis. Both are only compared from the second placement on.
                        Matrix preMatrix = Matrix.Identity;
                        Matrix resultCharacterMatrix = characterBaseMatrix;

                        Vector3 resultCharacterPos = characterBasePos;

                        ReferenceVector3 preRefVec = null;

                        // Each iteration handles one placement. It picks the source (parameter
                        // position, CB point or point index), builds a frame, keeps that frame
                        // consistent with the previous one, then places the picked object (first
                        // pass) or a new clone (later passes).
                        for (int i = 0; i < num; i++) {
                            int pointIndex;
                            CBCurvePoint cbPoint;
                            float position;

                            float twistAmount = 0.0f;
                            float twistAmountY = 0.0f;
                            float twistAmountZ = 0.0f;

                            if (UseInputPoints) {
                                pointIndex = -1;
                                cbPoint = null;
                                position = (float)positions[i];
                                twistAmount = (float)twistAmounts[i];
                                twistAmountY = (float)twistAmountsY[i];
                                twistAmountZ = (float)twistAmountsZ[i];
                            }
                            else {
                                if (points[i] is CBCurvePoint) {
                                    pointIndex = -1;
                                    cbPoint = (CBCurvePoint)points[i];
                                    position = 0f;

                                }
                                else {
                                    pointIndex = (int)points[i];
                                    cbPoint = null;
                                    position = 0f;

                                    // In point mode, twist grows with the point's order in the
                                    // list, not with its curve index. Closed curves divide by num
                                    // and open curves by num - 1; an open curve with num 1 keeps
                                    // zero twist, which avoids a division by zero. CB points get
                                    // no twist at all.
                                    if (curve.isEnclosed) {
                                        twistAmount = i * NumTwists / num;
                                        twistAmountY = i * NumTwistsY / num;
                                        twistAmountZ = i * NumTwistsZ / num;
                                    }
                                    else if (num > 1) {
                                        twistAmount = i * NumTwists / (num - 1);
                                        twistAmountY = i * NumTwistsY / (num - 1);
                                        twistAmountZ = i * NumTwistsZ / (num - 1);
                                    }
                                }
                            }

                            // Converts turns to radians; for example, 0.5 turn becomes π.
                            twistAmount = twistAmount * (float)Math.PI * 2f;
                            twistAmountY = twistAmountY * (float)Math.PI * 2f;
                            twistAmountZ = twistAmountZ * (float)Math.PI * 2f;

                            // The default frame comes from the transform manager. A CB point keeps
                            // that rotation and takes only the point's world position, found
                            // through the curve holding matrix.
                            Matrix orientationMatrix = modelDesigner.transformManager.GetWorldMatrix();
                            ReferenceMatrix refMat = null;

                            if (cbPoint != null) {
                                Vector3 offsetFromPoint = Vector3.TransformCoordinate(cbPoint.vPos, curveCharacter.GetCurveHoldingMatrix());
                                orientationMatrix.M41 = offsetFromPoint.X;
                                orientationMatrix.M42 = offsetFromPoint.Y;
                                orientationMatrix.M43 = offsetFromPoint.Z;
                            }
                            else {
                                ReferenceMatrix refMatrix = null;

                                if (UseInputPoints) {
                                    // Looks up the frame by parameter position in input-point
                                    // mode, and by point index otherwise.
                                    refMatrix = curveCharacter.GetOrientationMatrix(0, position);
                                }
                                else {
                                    refMatrix = curveCharacter.GetOrientationMatrix(0, pointIndex);
                                }

                                if (refMatrix != null) {
                                    // Negating the Y and Z rows is a half turn about the frame's X
                                    // axis, which keeps handedness and position. The same flip is
                                    // applied to every stored frame below.
                                    orientationMatrix = refMatrix.matrix;
                                    orientationMatrix.M21 = -orientationMatrix.M21;
                                    orientationMatrix.M22 = -orientationMatrix.M22;
                                    orientationMatrix.M23 = -orientationMatrix.M23;
                                    orientationMatrix.M31 = -orientationMatrix.M31;
                                    orientationMatrix.M32 = -orientationMatrix.M32;
                                    orientationMatrix.M33 = -orientationMatrix.M33;
                                }
                                else {
                                    if (pointIndex != -1) {
                                        int prePointIndex = -1;
                                        Matrix preMatrix2 = Matrix.Identity;
                                        bool pointAtFirst = true;
                                        bool preventTwist = false;

                                        Vector3 inPlaneTwist;
                                        Vector3 pre;
                                        Vector3 I;
                                        Vector3 I2;
                                        Vector3 L;

                                        Vector3 preV = new Vector3(0f, 1f, 0f);
                                        // When no stored frame exists for a point, the frame is
                                        // built from the curve point's working matrix.
                                        orientationMatrix = Util.GetCurvePointWorkingMatrix(curveCharacter, 0, pointIndex, position, pointAtFirst, preventTwist, preMatrix2, prePointIndex, true, true, out inPlaneTwist, out pre, out I, out I2, out L, ref preV);

                                        Vector3 temp = new Vector3(orientationMatrix.M31, orientationMatrix.M32, orientationMatrix.M33);

                                        orientationMatrix.M31 = -orientationMatrix.M21;
                                        orientationMatrix.M32 = -orientationMatrix.M22;
                                        orientationMatrix.M33 = -orientationMatrix.M23;

                                        orientationMatrix.M21 = temp.X;
                                        orientationMatrix.M22 = temp.Y;
                                        orientationMatrix.M23 = temp.Z;

                                        // Only the working matrix's translation is kept, with
                                        // identity rotation, so the object moves to the point
                                        // without being turned by it.
                                        Matrix orientationMatrix2 = Matrix.Identity;
                                        orientationMatrix2.M41 = orientationMatrix.M41;
                                        orientationMatrix2.M42 = orientationMatrix.M42;
                                        orientationMatrix2.M43 = orientationMatrix.M43;

                                        orientationMatrix = orientationMatrix2;
                                    }

                                    // For line-list curves in point mode, a stored X-tangent frame
                                    // for this point, when one exists, replaces the frame built so
                                    // far.
                                    if (curveCharacter.lineList && !UseInputPoints) {
                                        if (UseLineListStyle) {
                                            // The array has one entry per curve point and is
                                            // indexed by the curve point's index.
                                            if (refLineListB_XTangentMatrices[pointIndex] != null) {
                                                orientationMatrix = refLineListB_XTangentMatrices[pointIndex].matrix;
                                                orientationMatrix.M21 = -orientationMatrix.M21;
                                                orientationMatrix.M22 = -orientationMatrix.M22;
                                                orientationMatrix.M23 = -orientationMatrix.M23;
                                                orientationMatrix.M31 = -orientationMatrix.M31;
                                                orientationMatrix.M32 = -orientationMatrix.M32;
                                                orientationMatrix.M33 = -orientationMatrix.M33;
                                            }
                                        }
                                    }

                                    if (UsingSplineTangentSpaceMatrix) {
                                        refMat = curveCharacter.GetOrientationMatrix(0, position);
                                    }

                                    // refMat is only looked up in input-point mode. When it is
                                    // found, it overrides the frames above and sends clones
                                    // through the X-axis check further down.
                                    if (refMat != null) {
                                        orientationMatrix = refMat.matrix;
                                        orientationMatrix.M21 = -orientationMatrix.M21;
                                        orientationMatrix.M22 = -orientationMatrix.M22;
                                        orientationMatrix.M23 = -orientationMatrix.M23;
                                        orientationMatrix.M31 = -orientationMatrix.M31;
                                        orientationMatrix.M32 = -orientationMatrix.M32;
                                        orientationMatrix.M33 = -orientationMatrix.M33;
                                    }

                                    // From the second placement on, a frame whose Y axis points
                                    // against the previous Y axis is turned half a turn, so
                                    // neighbours don't alternate direction. For example, previous
                                    // Y (0,1,0) and new Y (0,-0.9,0.1) give a dot product of -0.9,
                                    // so the frame is flipped.
                                    if (i > 0) {
                                        if (preRefVec != null) {
                                            if (Vector3.Dot(preRefVec.v, new Vector3(orientationMatrix.M21, orientationMatrix.M22, orientationMatrix.M23)) < 0f) {
                                                orientationMatrix.M21 = -orientationMatrix.M21;
                                                orientationMatrix.M22 = -orientationMatrix.M22;
                                                orientationMatrix.M23 = -orientationMatrix.M23;
                                                orientationMatrix.M31 = -orientationMatrix.M31;
                                                orientationMatrix.M32 = -orientationMatrix.M32;
                                                orientationMatrix.M33 = -orientationMatrix.M33;
                                            }
                                        }
                                    }
                                }
                            }

                            CharacterHolder newCharacter;

                            // The first placement reuses the picked object. Its new transform is
                            // only recorded in resultCharacterMatrix or resultCharacterPos, and is
                            // applied after the undo key has been created.
                            if (i == 0) {
                                newCharacter = character;

                            }
                            else {
                                // Every later placement gets a clone with a unique name. Clones
                                // are collected in newObjects for the undo key and for adding to
                                // the scene.
                                newCharacter = character.Clone(true);

                                foreach (CharacterHolder character2 in newObjects) {
                                    originalNames.Add(character2.name);
                                }

                                newCharacter.name = LanlaNor.My3DUtil.GetUniqueName(originalNames, newCharacter.name);
                                newObjects.Add(newCharacter);

                                originalNames.Add(newCharacter.name);

                                if (cbPoint == null) {
                                    if (refMat != null) {
                                        // Turns the previous frame by the rotation that takes its
                                        // X axis onto the current X axis, skipping the turn when
                                        // the axis is zero. The axis is moved into the previous
                                        // frame's local space because the rotation is multiplied
                                        // on the left. The turned frame is only used to test Z: if
                                        // the current Z points against it, the current frame is
                                        // flipped half a turn.
                                        Vector3 V1 = new Vector3(orientationMatrix.M11, orientationMatrix.M12, orientationMatrix.M13);
                                        Vector3 V2 = new Vector3(preMatrix.M11, preMatrix.M12, preMatrix.M13);

                                        Vector3 axis = LanlaNor.My3DUtil.NormalizeVector3(Vector3.Cross(V2, V1));
                                        if (axis != Vector3.Zero) {
                                            float rotationAngle = LanlaNor.My3DUtil.GetAngleBetweenTwoVectors(V2, V1);
                                            axis = Vector3.TransformNormal(axis, Matrix.Invert(preMatrix));
                                            Matrix undoPreMatrix = Matrix.RotationAxis(axis, rotationAngle);
                                            preMatrix = undoPreMatrix * preMatrix;
                                        }

                                        Vector3 V3 = new Vector3(orientationMatrix.M31, orientationMatrix.M32, orientationMatrix.M33);
                                        Vector3 V4 = new Vector3(preMatrix.M31, preMatrix.M32, preMatrix.M33);

                                        if (Vector3.Dot(V3, V4) < 0) {
                                            orientationMatrix.M21 = -orientationMatrix.M21;
                                            orientationMatrix.M22 = -orientationMatrix.M22;
                                            orientationMatrix.M23 = -orientationMatrix.M23;
                                            orientationMatrix.M31 = -orientationMatrix.M31;
                                            orientationMatrix.M32 = -orientationMatrix.M32;
                                            orientationMatrix.M33 = -orientationMatrix.M33;
                                        }
                                    }
                                    else {
                                        // Without a reference frame, and outside line-list style,
                                        // the previous frame is carried forward the same way and
                                        // given the current position. Clones therefore change
                                        // rotation between neighbours only by the turn that aligns
                                        // their X axes.
                                        if (!curveCharacter.lineList || UseInputPoints || !UseLineListStyle) {
                                            Vector3 V1 = new Vector3(orientationMatrix.M11, orientationMatrix.M12, orientationMatrix.M13);
                                            Vector3 V2 = new Vector3(preMatrix.M11, preMatrix.M12, preMatrix.M13);

                                            Vector3 axis = LanlaNor.My3DUtil.NormalizeVector3(Vector3.Cross(V2, V1));
                                            if (axis != Vector3.Zero) {
                                                float rotationAngle = LanlaNor.My3DUtil.GetAngleBetweenTwoVectors(V2, V1);
                                                axis = Vector3.TransformNormal(axis, Matrix.Invert(preMatrix));
                                                Matrix undoPreMatrix = Matrix.RotationAxis(axis, rotationAngle);
                                                preMatrix = undoPreMatrix * preMatrix;
                                            }

                                            preMatrix.M41 = orientationMatrix.M41;
                                            preMatrix.M42 = orientationMatrix.M42;
                                            preMatrix.M43 = orientationMatrix.M43;

                                            orientationMatrix = preMatrix;
                                        }
                                    }
                                }
                            }

                            // Stores this frame for the next placement's checks. This happens on
                            // the first placement too, so the second placement compares against
                            // it.
                            preRefVec = new ReferenceVector3(new Vector3(orientationMatrix.M21, orientationMatrix.M22, orientationMatrix.M23));
                            preMatrix = orientationMatrix;

                            if (AlignOrientationToSpline) {
                                // SlimDX multiplies row vectors, so the object's base transform
                                // applies first, then twists about the Z, Y and X axes in that
                                // order, then the curve frame, which also supplies the position.
                                Matrix newCharMatrix = characterBaseMatrixWithoutScaleAndRotation * Matrix.RotationZ(twistAmountZ) * Matrix.RotationY(twistAmountY) * Matrix.RotationX(twistAmount) * orientationMatrix;

                                if (i == 0) {
                                    resultCharacterMatrix = newCharMatrix;
                                }
                                else {
                                    if (newCharacter.isInstance) {
                                        newCharacter.SetInstanceBaseMatrixFromTransformMatrix(newCharMatrix);
                                    }
                                    else {
                                        ((BasicVisibleObject)newCharacter.CharacterObject).BaseMatrix = newCharMatrix;
                                    }
                                }
                            }
                            else {
                                if (i == 0) {
                                    // Without alignment, rotation and scale are kept and the
                                    // object is only moved to the frame position plus its base
                                    // position. For example, a frame at (2,0,0) and a base at
                                    // (0,1,0) give (2,1,0).
                                    resultCharacterPos = new Vector3(orientationMatrix.M41, orientationMatrix.M42, orientationMatrix.M43) + characterBasePosWithoutScaleAndRotation;
                                }
                                else {
                                    if (newCharacter.isInstance) {
                                        Vector3 newPos = new Vector3(orientationMatrix.M41, orientationMatrix.M42, orientationMatrix.M43) + characterBasePosWithoutScaleAndRotation;
                                        newCharacter.instanceBaseMatrixInternal.M41 = newPos.X;
                                        newCharacter.instanceBaseMatrixInternal.M42 = newPos.Y;
                                        newCharacter.instanceBaseMatrixInternal.M43 = newPos.Z;
                                    }
                                    else {
                                        ((BasicVisibleObject)newCharacter.CharacterObject).Position = new Vector3(orientationMatrix.M41, orientationMatrix.M42, orientationMatrix.M43) + characterBasePosWithoutScaleAndRotation;
                                    }
                                }
                            }
                        }

                        // Only the picked object is registered as transformed, and clones are
                        // passed as added objects. The key is created and confirmed before the
                        // picked object's new transform is written.
                        ArrayList transformingObjects2 = new ArrayList();
                        transformingObjects2.Add(character);

                        modelDesigner.undoRedoManager.CreateTemperaryCharacterManipulationAndAddCharactersKey("Spline snap object", transformingObjects2, newObjects);
                        modelDesigner.undoRedoManager.ConfirmTemperaryKey();

                        if (AlignOrientationToSpline) {
                            if (character.isInstance) {
                                character.SetInstanceBaseMatrixFromTransformMatrix(resultCharacterMatrix);
                            }
                            else {
                                ((BasicVisibleObject)character.CharacterObject).BaseMatrix = resultCharacterMatrix;
                            }
                        }
                        else {
                            if (character.isInstance) {
                                character.instanceBaseMatrixInternal.M41 = resultCharacterPos.X;
                                character.instanceBaseMatrixInternal.M42 = resultCharacterPos.Y;
                                character.instanceBaseMatrixInternal.M43 = resultCharacterPos.Z;
                            }
                            else {
                                ((BasicVisibleObject)character.CharacterObject).Position = resultCharacterPos;
                            }
                        }

                        // Non-instance objects refresh their frame matrices after the base change;
                        // for instances, only the instance matrix was written.
                        if (!character.isInstance) {
                            ((BasicVisibleObject)character.CharacterObject).UpdateFrameMatrices();
                        }

                        character.changeFlags.transformed = true;

                        // Instances and other objects are added through different AddObject
                        // overloads.
                        if (character.isInstance) {
                            modelDesigner.AddObject(null, newObjects);
                        }
                        else {
                            modelDesigner.AddObject(newObjects);
                        }

                        modelDesigner.changeFlags.selectionChanged = true;
                    }

                    // Also runs when num is 0, matching the creation call above.
                    curveCharacter.ClearCurvePointMatrixInfos(0);
                }
            }
        }

        public static bool Removed = true;
    }
}
