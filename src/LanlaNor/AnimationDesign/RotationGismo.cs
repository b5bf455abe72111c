/*
 * Turns mouse drags on a rotation gizmo into rotation angles around its selected local X, Y or Z
 * axis. Activate must run at the start of each drag: it records the start matrix and picks one of
 * two modes. The plane method projects the previous and current cursor onto the ring plane and
 * measures the angle swept between them. The arrow method scales the cursor movement along the
 * selected arrow direction. OnGismoRotate runs on each move and returns either a per-step angle,
 * optionally fine-scaled and snapped, or the running total kept in rotatedAngle.
 */
using System;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public class RotationGismo : BaseRotationGismo
    {
        public bool DisplayOnly
        {
            get
            {
                return displayOnly;
            }
            set
            {
                displayOnly = value;
            }
        }

        /// <summary>
        /// Write-only. True leaves only the Y axis active; false re-enables all three axes, which
        /// also undoes XAxisRotationDisabled.
        /// </summary>
        public bool CanRotateOnYAxisOnly
        {
            set
            {
                if (value == true)
                {
                    isXAxisActive = false;
                    isYAxisActive = true;
                    isZAxisActive = false;
                }
                else
                {
                    isXAxisActive = true;
                    isYAxisActive = true;
                    isZAxisActive = true;
                }
            }
        }

        /// <summary>
        /// Write-only. True disables only the X axis; false re-enables all three, replacing any
        /// earlier CanRotateOnYAxisOnly setting.
        /// </summary>
        public bool XAxisRotationDisabled
        {
            set
            {
                if (value == true)
                {
                    isXAxisActive = false;
                    isYAxisActive = true;
                    isZAxisActive = true;
                }
                else
                {
                    isXAxisActive = true;
                    isYAxisActive = true;
                    isZAxisActive = true;
                }
            }
        }

        public override Vector2 NewCursorMovedVector
        {
            set
            {
                // Only the part of the movement along the selected arrow counts. The angle grows
                // by that length divided by gismoScreenSize, times pi, so a drag of one full gizmo
                // size along the arrow adds pi radians.
                float rotateAmount = Vector2.Dot(this.selectedArrowDir, value);
                this.rotatedAngle += (rotateAmount / this.gismoScreenSize) * (float)Math.PI;
                Matrix mat = Matrix.Identity;
                switch (this.selectedAxisIndex)
                {
                    case 0:
                        Matrix matx = Matrix.RotationX(this.rotatedAngle);
                        break;
                    case 1:
                        Matrix maty = Matrix.RotationY(this.rotatedAngle);
                        break;
                    case 2:
                        Matrix matz = Matrix.RotationZ(this.rotatedAngle);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Chosen afresh in Activate for each drag; when true, OnGismoRotate uses the plane method.
        /// </summary>
        private bool useMayaStyle = false;

        /// <summary>
        /// When true, OnGismoRotate uses the arrow method even if Activate chose the plane method.
        /// </summary>
        public bool useNVilStyleAlways = false;

        public RotationGismo(LanlaNor.BaseGraphicWindow graphicWindow) : base(graphicWindow) { }

        public void Activate(Matrix startMat)
        {
            // The base start data is reset first, so values from the previous drag cannot carry
            // into this one.
            base.ResetTransformationStartData();
            this.IsActing = true;
            this.selectedPtIndex = this.selectedPtIndexTemp;
            base.DrawImage();
            this.oldMatrix = startMat;
            this.useMayaStyle = false;
            Vector3 vEyePt = ((LanlaNor.AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.vEyePt;
            Vector3 vEyeDir = ((LanlaNor.AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.vEyeLookAtPt - vEyePt;
            Vector2 cursorPos = new Vector2((float)((LanlaNor.AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.cursorClerk.xCurrent, (float)((LanlaNor.AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.cursorClerk.yCurrent);
            Vector3 worldSpaceVec = ((LanlaNor.AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.cursorClerk.GetCursorPtInWorldSpace(cursorPos.X, cursorPos.Y);
            // The eye point, the view direction and the unprojected cursor point are moved into
            // the gizmo's local space with the inverse of this.matrix. That is why the axis below
            // can be a plain unit vector.
            vEyePt = Vector3.TransformCoordinate(vEyePt, Matrix.Invert(this.matrix));
            Vector3 vEyeDir1 = Vector3.TransformNormal(vEyeDir, Matrix.Invert(this.matrix));
            worldSpaceVec = Vector3.TransformCoordinate(worldSpaceVec, Matrix.Invert(this.matrix));
            Vector3 vDir = vEyeDir1;
            // In perspective the ray runs from the eye through the cursor point. In orthographic
            // view every ray is parallel to the view direction, so that direction is used as is.
            if (!((LanlaNor.AbstractGraphicWindow)this.graphicWindow).orthographicView)
            {
                vDir = worldSpaceVec - vEyePt;
            }
            vDir = LanlaNor.My3DUtil.NormalizeVector3(vDir);
            Vector3 currentAxisVector = Vector3.Zero;
            switch (this.selectedAxisIndex)
            {
                case 0:
                    currentAxisVector = new Vector3(1.0f, 0, 0);
                    break;
                case 1:
                    currentAxisVector = new Vector3(0, 1.0f, 0);
                    break;
                case 2:
                    currentAxisVector = new Vector3(0, 0, 1.0f);
                    break;
                default:
                    break;
            }
            if (currentAxisVector != Vector3.Zero)
            {
                // Math.Abs treats rays from both sides of the plane alike, and the result is the
                // angle in degrees between the view ray and the axis. Under 85 selects the plane
                // method; at 85 or more the ray lies close to the rotation plane, and the arrow
                // method is kept. If selectedAxisIndex is outside 0 to 2, the axis stays zero and
                // the arrow method is kept.
                float offAngle = (float)LanlaNor.Geometry.RadianToDegree((float)LanlaNor.Geometry.DotToAngle(Math.Abs(Vector3.Dot(vDir, currentAxisVector))));
                if (offAngle < 85.0f)
                {
                    this.useMayaStyle = true;
                }
            }
        }

        public float OnGismoRotate(Vector2 cursorMovedVector, bool returnAccumulatedAngle)
        {
            float retVal = 0;
            // Plane method: the previous cursor position (current position minus the increment)
            // and the current position each become a ray. Each ray is intersected with the plane
            // through the gizmo origin whose normal is the selected axis.
            if (useMayaStyle && (!useNVilStyleAlways))
            {
                Vector3 vEyePt = ((LanlaNor.AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.vEyePt;
                Vector3 vEyeDir = ((LanlaNor.AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.vEyeLookAtPt - vEyePt;
                Vector2 cursorPos = new Vector2((float)((LanlaNor.AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.cursorClerk.xCurrent, (float)((LanlaNor.AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.cursorClerk.yCurrent);
                Vector2 cursorPosForWorldSpaceTranSpace = cursorPos - new Vector2((float)((LanlaNor.AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.cursorClerk.xIncreament, (float)((LanlaNor.AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.cursorClerk.yIncreament);
                Vector3 worldSpaceVec1 = ((LanlaNor.AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.cursorClerk.GetCursorPtInWorldSpace(cursorPosForWorldSpaceTranSpace.X, cursorPosForWorldSpaceTranSpace.Y);
                Vector3 worldSpaceVec2 = ((LanlaNor.AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.cursorClerk.GetCursorPtInWorldSpace(cursorPos.X, cursorPos.Y);

                vEyePt = Vector3.TransformCoordinate(vEyePt, Matrix.Invert(this.matrix));
                Vector3 vEyeDir1 = Vector3.TransformNormal(vEyeDir, Matrix.Invert(this.matrix));
                worldSpaceVec1 = Vector3.TransformCoordinate(worldSpaceVec1, Matrix.Invert(this.matrix));
                worldSpaceVec2 = Vector3.TransformCoordinate(worldSpaceVec2, Matrix.Invert(this.matrix));

                Vector3 vDir1 = vEyeDir1;
                Vector3 vDir2 = vEyeDir1;
                if (!((LanlaNor.AbstractGraphicWindow)this.graphicWindow).orthographicView)
                {
                    vDir1 = worldSpaceVec1 - vEyePt;
                    vDir2 = worldSpaceVec2 - vEyePt;
                }

                Vector3 currentAxisVector = Vector3.Zero;
                switch (this.selectedAxisIndex)
                {
                    case 0:
                        currentAxisVector = new Vector3(1.0f, 0, 0);
                        break;
                    case 1:
                        currentAxisVector = new Vector3(0, 1.0f, 0);
                        break;
                    case 2:
                        currentAxisVector = new Vector3(0, 0, 1.0f);
                        break;
                    default:
                        break;
                }
                if (currentAxisVector != Vector3.Zero)
                {
                    try
                    {
                        Vector3 intersectPt1 = Vector3.Zero;
                        bool judgeFlag1 = false;
                        bool isParallel1 = false;
                        // judgeFlag must be set for both intersections; otherwise retVal stays 0
                        // and this step produces no rotation.
                        LanlaNor.My3DUtil.GetLineAndPlaneIntersetPoint(worldSpaceVec1, vDir1, Vector3.Zero, currentAxisVector, ref intersectPt1, ref judgeFlag1, ref isParallel1);
                        Vector3 intersectPt2 = Vector3.Zero;
                        bool judgeFlag2 = false;
                        bool isParallel2 = false;
                        LanlaNor.My3DUtil.GetLineAndPlaneIntersetPoint(worldSpaceVec2, vDir2, Vector3.Zero, currentAxisVector, ref intersectPt2, ref judgeFlag2, ref isParallel2);
                        if (judgeFlag1 && judgeFlag2)
                        {
                            Vector2 xAxisDir = new Vector2(1.0f, 0);

                            Vector2 vPt1;
                            Vector2 vPt2;
                            // Each hit point is written in the plane's own 2D coordinates, in
                            // cyclic order: Y,Z for X, Z,X for Y and X,Y for Z. As a result, an
                            // increasing angle turns from the first listed axis toward the second
                            // in the same sense for all three axes.
                            switch (this.selectedAxisIndex)
                            {
                                case 0:
                                    vPt1 = new Vector2(intersectPt1.Y, intersectPt1.Z);
                                    vPt2 = new Vector2(intersectPt2.Y, intersectPt2.Z);
                                    break;
                                case 1:
                                    vPt1 = new Vector2(intersectPt1.Z, intersectPt1.X);
                                    vPt2 = new Vector2(intersectPt2.Z, intersectPt2.X);
                                    break;
                                default:
                                    vPt1 = new Vector2(intersectPt1.X, intersectPt1.Y);
                                    vPt2 = new Vector2(intersectPt2.X, intersectPt2.Y);
                                    break;
                            }

                            vPt1.Normalize();
                            vPt2.Normalize();

                            // The unsigned angle to the 2D X axis is negated when Y is negative,
                            // which makes it a signed angle from -pi to pi.
                            float practicalAngle1 = (float)LanlaNor.Geometry.DotToAngle(Vector2.Dot(vPt1, xAxisDir));
                            if (vPt1.Y < 0)
                            {
                                practicalAngle1 = 0 - practicalAngle1;
                            }
                            float practicalAngle2 = (float)LanlaNor.Geometry.DotToAngle(Vector2.Dot(vPt2, xAxisDir));
                            if (vPt2.Y < 0)
                            {
                                practicalAngle2 = 0 - practicalAngle2;
                            }

                            // The difference is wrapped to at most pi in size, so crossing the
                            // negative half-axis does not jump a full turn. For example, going
                            // from 170 to -170 degrees gives -340, which becomes +20.
                            retVal = (practicalAngle2 - practicalAngle1) % ((float)(Math.PI * 2));
                            if (Math.Abs(retVal) > (Math.PI))
                            {
                                if (retVal > 0)
                                {
                                    retVal = retVal - (float)(Math.PI * 2);
                                }
                                else
                                {
                                    retVal = retVal + (float)(Math.PI * 2);
                                }
                            }
                        }
                        // The plane method returns here. Fine-step scaling, snapping and the
                        // readout below therefore apply only to the arrow-drag path and to the
                        // case where an exception was caught. The running total is kept here too.
                        if (returnAccumulatedAngle)
                        {
                            this.rotatedAngle += retVal;
                            this.performedRotationAngle = this.rotatedAngle;
                            return this.rotatedAngle;
                        }
                        return retVal;
                    }
                    catch (Exception ex)
                    {
                        if (LanlaNor.AbstractGraphicWindow.DebugingStatic)
                        {
                            System.Windows.Forms.MessageBox.Show(ex.ToString());
                        }
                    }
                }
            }
            else
            {
                // Arrow method: a movement whose projection on selectedArrowDir is 40, with
                // gismoScreenSize 80, gives 40/80 times pi = pi/2, a quarter turn.
                retVal = Vector2.Dot(this.selectedArrowDir, cursorMovedVector) / this.gismoScreenSize * (float)Math.PI;
            }

            // In fine mode the step is multiplied by fineTransformNavigateSpeed before it is
            // accumulated or snapped.
            if (((AnimationDesignGraphicWindow)(object)graphicWindow).modelDesigner.IsSmallTransformIncreament)
            {
                retVal = retVal * LanlaNor.AbstractGraphicWindow.fineTransformNavigateSpeed;
            }

            // Accumulated mode returns the running total and skips snapping, the totals and the
            // value readout.
            if (returnAccumulatedAngle)
            {
                this.rotatedAngle += retVal;
                float retVal2 = this.rotatedAngle;
                this.performedRotationAngle = retVal2;
                return retVal2;
            }

            // modelDesigner is fetched from aniGraphicWindow the first time it is needed.
            if (modelDesigner == null)
            {
                modelDesigner = aniGraphicWindow.modelDesigner;
            }
            // Snapping is possible only with a non-zero angleSnapValue. steppingEnabledOnShiftDown
            // decides whether the toggle key turns snapping on or off, and IsSteppingDidabled
            // overrides both.
            bool useStepRotate = false;
            if (angleSnapValue == 0)
            {
                useStepRotate = false;
            }
            else
            {
                if (this.steppingEnabledOnShiftDown)
                {
                    useStepRotate = modelDesigner.IsSteppingEnabledToggleKeyActivated;
                }
                else
                {
                    useStepRotate = !modelDesigner.IsSteppingEnabledToggleKeyActivated;
                }

            }
            if (modelDesigner.IsSteppingDidabled)
            {
                useStepRotate = false;
            }

            if (useStepRotate)
            {
                // ComputeIncreaseValue_Rotate receives rotatedAngle, performedRotationAngle and
                // lastScaleReading by ref. They keep their values between calls during the drag.
                retVal = LanlaNor.My3DUtil.ComputeIncreaseValue_Rotate(retVal, this.angleSnapValue, ref this.rotatedAngle, ref this.performedRotationAngle, ref this.lastScaleReading);
            }
            else
            {
                float originalRetVal = retVal;
                retVal = originalRetVal;

                // Without snapping the raw step is used directly. rotatedAngle and
                // lastScaleReading are zeroed so nothing from free rotation reaches a later
                // snapped step, while performedRotationAngle keeps summing.
                this.rotatedAngle = 0;
                this.performedRotationAngle = this.performedRotationAngle + originalRetVal;
                this.lastScaleReading = 0;
            }

            // Both totals add the returned step. The readout shows the performed total in degrees
            // with four decimals; for example, pi/2 shows as 90.0000.
            this.totalAccumulatedRotationAngle = this.totalAccumulatedRotationAngle + retVal;
            this.totalAccumulatedRotationAnglePerformed = this.totalAccumulatedRotationAnglePerformed + retVal;
            AbstractGraphicWindow.strTransformationValueDisplay = LanlaNor.Geometry.RadianToDegree(totalAccumulatedRotationAnglePerformed).ToString("f4");

            return retVal;
        }

        /// <summary>
        /// Update, FindSelectedAxisToRotate and Render pass straight through to the base class
        /// unchanged.
        /// </summary>
        public override void Update(Matrix mat)
        {
            base.Update(mat);
        }

        public override void FindSelectedAxisToRotate(int screenX, int screenY, bool isUMOn, params int[] disabledAxis)
        {
            base.FindSelectedAxisToRotate(screenX, screenY, isUMOn, disabledAxis);
        }

        public override void Render()
        {
            base.Render();
        }
    }
}
