/*
 * Lets the user reposition, reorient and resize the graphic window's workplane, both by snapping
 * it to scene features and through the shared transform manipulators. While no mouse button is
 * held and no streamline tool is active, mouse moves look up a snap point under the cursor using
 * the designer's snapping settings. A later button press copies that point's position, the snapped
 * object's orientation, or both into the workplane matrix after recording an undo key. Move,
 * Rotate and Scale apply manipulator deltas and accumulate them in the transform manager's motion,
 * rotation and scale records; InputMove, InputRotate and InputScale replay a typed value against
 * those records after rolling back the temporary undo key.
 */
using System;

namespace LanlaNor.AnimationDesign
{
    public class TransformWorkplaneOp : BaseModelingOperation
    {
        /// <summary>
        /// Last hover snap result; it is cleared on Exit, and a non-null value makes
        /// OperationTargetCaptured true and causes a snap marker to be drawn.
        /// </summary>
        ReferenceVector3 snapPt = null;
        Object snappedObject = null;
        /// <summary>
        /// Each snap switch reads straight from the designer's snapping manager, so changes there
        /// apply to the next hover lookup without touching this tool.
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
        public override bool OperationTargetCaptured
        {
            get
            {
                return snapPt != null;
            }
        }
        /// <summary>
        /// The tool always reports the item clear action as disabled.
        /// </summary>
        public override bool ItemClearActionDisabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Item selection is locked and item transforms stay on for the whole run. The option
        /// control is hidden, so Begin never shows it and FloatFormOptionControl returns null,
        /// although gbxSettings still points at the workplane group box.
        /// </summary>
        public TransformWorkplaneOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.modellingControlBottomBar.cbxWorkplane, modelDesigner.mainForm.workplaneCtrl)
        {
            this.helpKeyString = "Topics\\Modeling\\Object Manipulation.htm";
            toolName = "Workplane";
            gbxSettings = modelDesigner.mainForm.workplaneCtrl.gbxMain;

            this.itemSelectionOpLocked = true;
            this.itemTransformOpOnAllTime = true;
            this.opControlHidden = true;
        }

        /// <summary>
        /// Refreshes the workplane control before the base activation, so the panel shows current
        /// values by the time the float window opens.
        /// </summary>
        public override void Begin()
        {
            modelDesigner.changeFlags.selectionChanged = true;

            modelDesigner.mainForm.workplaneCtrl.Update();

            base.Begin();
        }
        protected override void OpenFloatWindow()
        {
            this.modelDesigner.visualToolFloatControl.PutOnShow(this, this.graphicWindow.mainForm);
        }
        /// <summary>
        /// Drops the hover snap point and object before the base teardown, so no stale marker or
        /// captured target survives the exit.
        /// </summary>
        public override void Exit()
        {
            modelDesigner.changeFlags.selectionChanged = true;

            modelDesigner.graphicWindow.ResetCursor();

            snapPt = null;
            snappedObject = null;

            base.Exit();
        }
        public override void Render()
        {
            if (snapPt != null)
            {
                modelDesigner.RenderSnapPoint(snapPt);
            }
 	         base.Render();
        }
        public override void OnRenderTimerClick()
        {
            // Refreshes the workplane panel on every render timer tick, keeping it in step with
            // manipulator changes made while dragging.
            modelDesigner.mainForm.workplaneCtrl.Update2();
 	         base.OnRenderTimerClick();
        }

        public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Snap lookup happens only while hovering. During a drag the point found before the
            // press is kept, and OnMouseDown relies on that value.
            if (e.Button == System.Windows.Forms.MouseButtons.None && modelDesigner.streamLineEngine.activatedStrlTool==null)
            {
                snappedObject = null;
                snapPt = modelDesigner.GetSnapPoint(false, null, e.X, e.Y, SnapToPlane, SnapToGridPoint, SnapToGridLine,
                    SnapToFace, SnapToPolyCenter, SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, SnapToSpline, SnapToObject, SnapToMesh, null, out snappedObject);
            }

 	         base.OnMouseMove(sender, e);
        }
        public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {

            // Operator precedence makes this (no gizmo highlighted and left button) or middle or
            // right. A left press on a highlighted gizmo goes to the base handler untouched, while
            // middle and right presses always go on to the snap check.
            if (!modelDesigner.transformManager.gizmoHighlighted && e.Button == System.Windows.Forms.MouseButtons.Left || (e.Button == System.Windows.Forms.MouseButtons.Middle || e.Button == System.Windows.Forms.MouseButtons.Right))
            {
                // MouseDown trigger snap transform - at where the mouse hitted, rather than the character altair center
                if (modelDesigner.streamLineEngine.activatedStrlTool == null && this.graphicWindow.workPlane.VisibleAndLocked && snapPt != null)
                {
                    SlimDX.Matrix mat = graphicWindow.workPlane.matrix;

                    // Left moves the workplane origin onto the snap point, middle copies only the
                    // snapped object's orientation rows, and right does both. Rows 1 to 3 carry
                    // orientation and M41 to M43 carry translation in this matrix layout.
                    if (e.Button == System.Windows.Forms.MouseButtons.Left || e.Button == System.Windows.Forms.MouseButtons.Right)
                    {
                        mat.M41 = snapPt.v.X;
                        mat.M42 = snapPt.v.Y;
                        mat.M43 = snapPt.v.Z;
                    }
                    if (e.Button == System.Windows.Forms.MouseButtons.Middle || e.Button == System.Windows.Forms.MouseButtons.Right)
                    {
                        ReferenceMatrix snapMat = CreateBasicObjectOp.GetSnapMatrix(snappedObject);
                        // If the snapped object yields no snap matrix, the orientation stays
                        // unchanged, and a right press then acts like a left press.
                        if (snapMat != null)
                        {
                            mat.M11 = snapMat.matrix.M11; mat.M12 = snapMat.matrix.M12; mat.M13 = snapMat.matrix.M13;
                            mat.M14 = snapMat.matrix.M14; mat.M21 = snapMat.matrix.M21; mat.M22 = snapMat.matrix.M22;
                            mat.M23 = snapMat.matrix.M23; mat.M24 = snapMat.matrix.M24; mat.M31 = snapMat.matrix.M31;
                            mat.M32 = snapMat.matrix.M32; mat.M33 = snapMat.matrix.M33; mat.M34 = snapMat.matrix.M34;
                        }
                    }
                    // The undo key is created and confirmed before the new matrix is assigned, so
                    // the change comes after its undo record.
                    modelDesigner.undoRedoManager.CreateTemproraryWorkplaneKey("Snap transform");
                    modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                    modelDesigner.graphicWindow.workPlane.AssignMatrix(mat);
                    graphicWindow.UpdateAllViews();
                }
            }

            base.OnMouseDown(sender, e);
        } 
        /// <summary>
        /// Translates the workplane by a manipulator delta. If the transform manager finds a snap
        /// point for the current origin, the delta is replaced by the offset to that point: origin
        /// (1,0,0) with a snap at (2,0,0) moves by (1,0,0) whatever was passed in. The applied
        /// delta is added to the motion record along with the gizmo's selected axis, which
        /// InputMove later reuses.
        /// </summary>
        public void Move(SlimDX.Vector3 vMoved)
        {

            if (modelDesigner.graphicWindow.workPlane.VisibleAndLocked)
            {
                SlimDX.Vector3 vOldPos = new SlimDX.Vector3(modelDesigner.graphicWindow.workPlane.matrix.M41, modelDesigner.graphicWindow.workPlane.matrix.M42, modelDesigner.graphicWindow.workPlane.matrix.M43);
                ReferenceVector3 refSnap =  modelDesigner.transformManager.SearchSnapPoint(vOldPos);
                if(refSnap!=null)
                {
                    vMoved = refSnap.v - vOldPos;
                }

                SlimDX.Matrix mat = modelDesigner.graphicWindow.workPlane.matrix;
                mat.M41 += vMoved.X;
                mat.M42 += vMoved.Y;
                mat.M43 += vMoved.Z;
                modelDesigner.graphicWindow.workPlane.AssignMatrix(mat);
                if (modelDesigner.transformManager.motionRecord == null)
                {
                    modelDesigner.transformManager.motionRecord = new ModelDesigner.TransformManager.MotionRecord();
                }
                modelDesigner.transformManager.motionRecord.vMove += vMoved;
                modelDesigner.transformManager.motionRecord.selectedAxisVector = modelDesigner.transformManager.motionGismo.GetSelectedAxisVector();

                // The manipulator follows the workplane only when manual mode ties its position to
                // the selection.
                if (modelDesigner.transformManager.ManipulatorPositionGoesWithSelectionInManualMode)
                {
                    modelDesigner.transformManager.MoveManipulator(vMoved);
                    modelDesigner.transformManager.UpdateManualTransform(modelDesigner.transformManager.MatTransform);
                }
            }
        }
        /// <summary>
        /// Replaces an interactive drag with a typed distance. It needs a pending temporary undo
        /// record and an existing motion record; otherwise it does nothing. The drag is rolled
        /// back, and a new key wraps a move along the recorded axis: amount 5 on axis (0,1,0)
        /// requests (0,5,0), and Move can still swap that for a snap offset.
        /// </summary>
        public void InputMove(float amount)
        {
            if (!modelDesigner.undoRedoManager.HasTemperaryRecord)
            {
                return;
            }

            if (modelDesigner.transformManager.motionRecord != null)
            {
                modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                modelDesigner.graphicWindow.workPlane.SaveCurrentSettings();

                modelDesigner.undoRedoManager.CreateTemproraryWorkplaneKey("Manipulate workplane");
                Move(amount * modelDesigner.transformManager.motionRecord.selectedAxisVector);
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            }
        }
        public void Rotate(int spinAxis, SlimDX.Matrix rotationMat, float spinAngle)
        {
            // The rotation record is created once per gesture, capturing the gizmo axis and the
            // manipulator matrix at the start; later calls only add to the angle. This runs only
            // when this tool is current and the selected axis index is 0, 1 or 2.
            if (modelDesigner.currentOperation == modelDesigner.transformWorkplaneOp && modelDesigner.transformManager.rotationGismo.selectedAxisIndex > -1 && modelDesigner.transformManager.rotationGismo.selectedAxisIndex < 3)
            {
                if (modelDesigner.transformManager.rotationRecord == null)
                {
                    modelDesigner.transformManager.rotationRecord = new ModelDesigner.TransformManager.RotationRecord();
                    modelDesigner.transformManager.rotationRecord.spinAxis = modelDesigner.transformManager.rotationGismo.selectedAxisIndex;
                    modelDesigner.transformManager.rotationRecord.rotationMat = modelDesigner.transformManager.MatTransform;
                }
                modelDesigner.transformManager.rotationRecord.spinAngle += spinAngle;
            }

            if (modelDesigner.graphicWindow.workPlane.VisibleAndLocked)
            {
                SlimDX.Vector3 axis = new SlimDX.Vector3(1, 0, 0);
                // Axis indices 0, 1 and 2 pick local X, Y and Z; any other value keeps the X
                // default.
                switch (spinAxis)
                {
                    case 0:
                        axis = new SlimDX.Vector3(1, 0, 0);
                        break;
                    case 1:
                        axis = new SlimDX.Vector3(0, 1, 0);
                        break;
                    case 2:
                        axis = new SlimDX.Vector3(0, 0, 1);
                        break;
                }
                SlimDX.Matrix matRot = SlimDX.Matrix.RotationAxis(axis, spinAngle) * rotationMat;

                // Expresses the workplane relative to the pivot with the inverse pivot matrix,
                // then applies the regulated pivot matrix rotated about its own axis, so the plane
                // turns around the manipulator rather than the world origin. M44 is forced to 1
                // after the multiply.
                SlimDX.Matrix mat = modelDesigner.graphicWindow.workPlane.matrix * SlimDX.Matrix.Invert(rotationMat) * My3DUtil.RegulateMatrix(matRot);
                mat.M44 = 1;
                // When the plane origin sits exactly on the pivot, its translation is reset to the
                // pivot's, so a spin in place does not shift the origin.
                if (modelDesigner.graphicWindow.workPlane.matrix.M41 == rotationMat.M41 &&
                    modelDesigner.graphicWindow.workPlane.matrix.M42 == rotationMat.M42 &&
                    modelDesigner.graphicWindow.workPlane.matrix.M43 == rotationMat.M43)
                {
                    mat.M41 = rotationMat.M41;
                    mat.M42 = rotationMat.M42;
                    mat.M43 = rotationMat.M43;
                }

                modelDesigner.graphicWindow.workPlane.AssignMatrix(mat);

                if (modelDesigner.transformManager.ManipulatorOrientationGoesWithSelectionInManualMode)
                {
                    modelDesigner.transformManager.RotateManipulator(spinAxis, spinAngle, rotationMat); 
                    modelDesigner.transformManager.UpdateManualTransform(modelDesigner.transformManager.MatTransform);
                }
            }
        }

        /// <summary>
        /// Typed-angle counterpart of Rotate. After rolling back the drag, it reapplies the angle
        /// using the axis and pivot matrix stored when the gesture began, so the result does not
        /// depend on where the manipulator moved during the drag.
        /// </summary>
        public void InputRotate(float angle)
        {
            if (!modelDesigner.undoRedoManager.HasTemperaryRecord)
            {
                return;
            }

            if (modelDesigner.transformManager.rotationRecord != null)
            {
                modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                modelDesigner.graphicWindow.workPlane.SaveCurrentSettings();

                modelDesigner.undoRedoManager.CreateTemproraryWorkplaneKey("Manipulate workplane");
                Rotate(modelDesigner.transformManager.rotationRecord.spinAxis, modelDesigner.transformManager.rotationRecord.rotationMat, angle);
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            }
    
            
        }
        /// <summary>
        /// With refAbsScale the X and Z offsets are added, and the change is kept only if both
        /// results stay above 0.00001: scale 2 plus -1.5 gives 0.5 and is applied, while plus -2
        /// gives 0 and is rejected. Otherwise each axis is multiplied by one plus the delta, so 0.1
        /// grows it by 10 percent. Y is always reset to 1, so the plane only scales in its own X
        /// and Z.
        /// </summary>
        public void Scale(SlimDX.Vector3 vScale, bool isUniformScale, ReferenceVector3 refAbsScale)
        {
            if (modelDesigner.graphicWindow.workPlane.VisibleAndLocked)
            {
                SlimDX.Vector3 fixedVScale;
                if (refAbsScale != null)
                {
                    float xTemp = modelDesigner.graphicWindow.workPlane.vScale.X + refAbsScale.v.X;
                    float zTemp = modelDesigner.graphicWindow.workPlane.vScale.Z + refAbsScale.v.Z;
                    if (xTemp > 0.00001f && zTemp > 0.00001f)
                    {
                        modelDesigner.graphicWindow.workPlane.vScale.X = xTemp;
                        modelDesigner.graphicWindow.workPlane.vScale.Z = zTemp;
                    }
                }
                else
                {
                    modelDesigner.graphicWindow.workPlane.vScale.X *= (1 + vScale.X);
                    modelDesigner.graphicWindow.workPlane.vScale.Z *= (1 + vScale.Z);
                }

                modelDesigner.graphicWindow.workPlane.vScale.Y = 1;
                if (modelDesigner.transformManager.scaleRecord == null)
                {
                    modelDesigner.transformManager.scaleRecord = new ModelDesigner.TransformManager.ScaleRecord();
                }
                modelDesigner.transformManager.scaleRecord.mirrorScaling = false;
                modelDesigner.transformManager.scaleRecord.isUniformScale = isUniformScale;
                // The scale record keeps a running product of one plus each delta, so successive
                // calls compound instead of adding.
                fixedVScale = new SlimDX.Vector3(
                    (1 + vScale.X) * modelDesigner.transformManager.scaleRecord.vScale.X,
                    (1 + vScale.Y) * modelDesigner.transformManager.scaleRecord.vScale.Y,
                    (1 + vScale.Z) * modelDesigner.transformManager.scaleRecord.vScale.Z);
                modelDesigner.transformManager.scaleRecord.vScale = fixedVScale;

            }

        }   
        /// <summary>
        /// Takes absolute factors and turns them into the deltas Scale expects: (2,1,2) becomes
        /// (1,0,1), which doubles the plane along X and Z. The uniform flag comes from the stored
        /// record, not from the caller.
        /// </summary>
        public void InputScale(SlimDX.Vector3 vScaleIn)
        {
            if (!modelDesigner.undoRedoManager.HasTemperaryRecord)
            {
                return;
            }

            if (modelDesigner.transformManager.scaleRecord != null)
            {
                modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                modelDesigner.graphicWindow.workPlane.SaveCurrentSettings();

                modelDesigner.undoRedoManager.CreateTemproraryWorkplaneKey("Manipulate workplane");
                Scale(new SlimDX.Vector3(vScaleIn.X - 1, vScaleIn.Y - 1, vScaleIn.Z - 1), modelDesigner.transformManager.scaleRecord.isUniformScale, null);
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            }


        }
        /// <summary>
        /// Returns the zero vector, zero radius and an empty scene unless both the reference
        /// workplane size and the workplane exist. In that case the center is the plane origin and
        /// the radius is half the larger scaled side: X scale 2 with width 10 gives 20, Z scale 1
        /// with height 30 gives 30, so the radius is 15.
        /// </summary>
        internal void GetBestFitViewInfo(out  SlimDX.Vector3 vPos, out float radius, out bool emptyScene)
        {
            vPos = SlimDX.Vector3.Zero;
            radius = 0f;
            emptyScene = true;
            if (modelDesigner.graphicWindow.refWorkplaneSize != null && modelDesigner.graphicWindow.workPlane != null)
            {
                vPos = new SlimDX.Vector3(modelDesigner.graphicWindow.workPlane.matrix.M41, modelDesigner.graphicWindow.workPlane.matrix.M42, modelDesigner.graphicWindow.workPlane.matrix.M43);
                radius = .5f * Math.Max(modelDesigner.graphicWindow.workPlane.vScale.X * modelDesigner.graphicWindow.refWorkplaneSize.w, modelDesigner.graphicWindow.workPlane.vScale.Z * modelDesigner.graphicWindow.refWorkplaneSize.h);
                emptyScene = false;
            }
        }
    }
}
