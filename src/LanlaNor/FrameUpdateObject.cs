/*
 * Animates one FrameDerived bone toward the pose keyed by a BoneActionSettings step. The public
 * Update stores the frame and setting, then calls SetActionSettings, which rebuilds the per-step
 * rates unless the step is unchanged while the character is in animation playing mode. It then
 * advances the pose for the given time. The style picks a motion mode, recorded in
 * frame.rotateStyle as 0 (rotate), 1 (swing) or 2 (free swing), each with a setup method and a
 * per-tick method, and SetSpinControlSetting adds a roll about the bone's local X axis. All
 * derived state lives on the frame object, so a setup must run before the per-tick method reads
 * it.
 */
namespace LanlaNor
{
    using System;
    using SlimDX;
    using SlimDX.Direct3D9;

    public class FrameUpdateObject
    {
        /// <summary>
        /// The frame passed to the latest public Update call. Every private method reads and writes
        /// through it, so none of them is meaningful before that call has stored it.
        /// </summary>
        private FrameDerived frame;
        /// <summary>
        /// elapsedTeme goes straight to the private Update, where scale and pivot position are
        /// computed as their step-start value plus rate times this value.
        /// </summary>
        public void Update(FrameDerived frame, BoneActionSettings setting, FrameActionStep step, float elapsedTeme)
        {
            this.frame = frame;
            // The setting is attached before SetActionSettings runs because that method and every
            // helper it calls read frame.actionSetting, not the parameter. It is replaced even
            // when the step is unchanged and the old rates are kept.
            this.frame.actionSetting = setting;

            SetActionSettings(step);
            Update(elapsedTeme);
        }

        private void SetActionSettings(FrameActionStep step)
        {
            // During playback an unchanged step keeps the rates, pivots and start values saved
            // when the step began. Any other call rebuilds them, so a new setting on the same step
            // takes effect only outside playing mode.
            if (step == frame.currentStep && frame.character.isInAnimationPlayingMode)
            {
                return;
            }
            // The boundary axis is refreshed from the pre-step matrix before the rotation helpers
            // read frame.vLimitVectorInParent.
            SetFrameParentBoundaryAxis(frame);
            // Cleared so that only a swing setup installs a pivot; SetSwingControlSettings creates
            // a new one.
            frame.swingPivotMat = null;
            frame.currentStep = step;
            // Rotation, spin and swing speeds start at zero for the new step, and each style
            // helper sets the ones it uses.
            frame.spinSpeed = 0f;
            frame.swingSpeed = 0f;
            frame.vScaleRate = Vector3.Zero;
            frame.rotateSpeed = 0f;
            BoneActionSettings actionSetting = frame.actionSetting;
            // Scale and pivot interpolate linearly from their values at step start. For example,
            // vScale (1,1,1), target (2,2,2) and lastingTime 2 give vScaleRate (0.5,0.5,0.5), and
            // Update yields 1.5 at elapsed time 1. lastingTime is a divisor here and throughout,
            // so it is expected to be non-zero.
            frame.vScaleSaved = frame.vScale;
            frame.vScaleRate = (actionSetting.vScale - frame.vScaleSaved) * (1f / actionSetting.lastingTime);
            // The pivot start is the translation row (M41..M43) of the current matrix.
            // pivotMovingSpeed carries it to the translation row of the target matrix over
            // lastingTime.
            frame.pivotPosSaved = new Vector3(frame.TransformMatrixPrev.M41, frame.TransformMatrixPrev.M42, frame.TransformMatrixPrev.M43);
            frame.pivotMovingSpeed = (new Vector3(actionSetting.matrix.M41, actionSetting.matrix.M42, actionSetting.matrix.M43) - frame.pivotPosSaved) * (1f / actionSetting.lastingTime);
            switch (actionSetting.style)
            {
                case BoneActionSettings.BoneActionStyle.Rotate:
                    SetRotateActionSettings(actionSetting.matrix, true, 0f, actionSetting.lastingTime);
                    break;

                case BoneActionSettings.BoneActionStyle.RotateSpin:
                    SetRotateActionSettings(actionSetting.matrix, actionSetting.isSpinToSuitNextKey, actionSetting.spinSpeed, actionSetting.lastingTime);
                    break;

                case BoneActionSettings.BoneActionStyle.Swing:
                    // When a next swing axis is given, the target matrix is post-multiplied by a
                    // rotation about the cross product of the next and current swing axes, by the
                    // angle between them, before the swing setup reads it.
                    if (frame.actionSetting.vSwingNextStep != null)
                    {
                        Vector3 swingAxis = Vector3.Cross(frame.actionSetting.vSwingNextStep.v, frame.actionSetting.vSwing);
                        float swingAngle = My3DUtil.GetAngleBetweenTwoVectors(frame.actionSetting.vSwingNextStep.v, frame.actionSetting.vSwing, swingAxis);
                        Matrix A = Matrix.RotationAxis(swingAxis, swingAngle);
                        actionSetting.matrix = actionSetting.matrix * A;
                    }
                    SetSwingControlSettings(actionSetting.isSwingToSuitNextKey, actionSetting.isSpinToSuitNextKey, actionSetting.matrix, actionSetting.swingSpeed, actionSetting.spinSpeed, actionSetting.lastingTime);
                    break;

                case BoneActionSettings.BoneActionStyle.FreeSwing:
                    // Same target adjustment as in the Swing case, applied before the free swing
                    // setup.
                    if (frame.actionSetting.vSwingNextStep != null)
                    {
                        Vector3 swingAxis = Vector3.Cross(frame.actionSetting.vSwingNextStep.v, frame.actionSetting.vSwing);
                        float swingAngle = My3DUtil.GetAngleBetweenTwoVectors(frame.actionSetting.vSwingNextStep.v, frame.actionSetting.vSwing, swingAxis);
                        Matrix A = Matrix.RotationAxis(swingAxis, swingAngle);
                        actionSetting.matrix = actionSetting.matrix * A;
                    }
                    SetFreeSwingControlSettings(actionSetting.isSwingToSuitNextKey, actionSetting.isSpinToSuitNextKey, actionSetting.matrix, actionSetting.swingSpeed, actionSetting.spinSpeed, actionSetting.lastingTime);
                    break;

                // Other styles set no rotation parameters and leave rotateStyle at its previous
                // value; only the scale and pivot motion below can reopen the action.
                default:
                    break;
            }
            // A style helper may have marked the action finished when no rotation is left.
            // Remaining scale or pivot motion clears that flag so Update keeps interpolating them.
            if (frame.vScaleRate.Length() > 1e-006f)
            {
                frame.isActionFinished = false;
            }
            if (frame.pivotMovingSpeed.Length() > 1e-006d)
            {
                frame.isActionFinished = false;
            }
        }

        /// <summary>
        /// Stores in vLimitVectorInParent the unit vector from the frame's pivot back toward its
        /// parent's origin. The rotate setup uses it as a boundary the turn must not pass, and
        /// CalculateSpinnedAngle uses it as a fallback axis. A root frame gets the zero vector,
        /// which disables the boundary check. For example, a translation of (0,3,0) gives (0,-1,0).
        /// </summary>
        public void SetFrameParentBoundaryAxis(FrameDerived frameIn)
        {
            if (frameIn.parentFrame == null)
            {
                frameIn.vLimitVectorInParent = SlimDX.Vector3.Zero;
                return;
            }
            SlimDX.Vector3 v = new Vector3(frameIn.TransformMatrixPrev.M41, frameIn.TransformMatrixPrev.M42, frameIn.TransformMatrixPrev.M43);
            if (v != Vector3.Zero)
            {
                v.Normalize();
                frameIn.vLimitVectorInParent = -v;
                return;
            }
            // A pivot sitting at the parent's origin has no direction, so +X is used instead.
            frameIn.vLimitVectorInParent = new Vector3(1f, 0f, 0f);
        }

        /// <summary>
        /// Advances the pose only while the action is unfinished; a finished action leaves matrix,
        /// scale and position untouched. Scale and pivot are recomputed from their step-start
        /// values, while the per-style method changes the matrix.
        /// </summary>
        private void Update(float elapsedTime)
        {
            if (!frame.isActionFinished)
            {
                if (frame.rotateStyle == 0)
                {
                    RotateFrame(elapsedTime);

                    // In rotate mode, currentAngle records the angle between the check axis
                    // carried into parent space and the parent's check axis, measured about their
                    // cross product.
                    SlimDX.Vector3 v = frame.vCheckAxis;
                    v = SlimDX.Vector3.TransformNormal(v, frame.TransformMatrixPrev);
                    frame.currentAngle = My3DUtil.GetAngleBetweenTwoVectors(v, frame.vParentCheckAxis, Vector3.Cross(v, frame.vParentCheckAxis), true);

                }
                else if (frame.rotateStyle == 1)
                {
                    SwingFrame(elapsedTime);
                }
                else if (frame.rotateStyle == 2)
                {
                    FreeSwingFrame(elapsedTime);
                }
                frame.vScale = frame.vScaleSaved + (frame.vScaleRate * elapsedTime);

                SlimDX.Vector3 pivotPos = frame.pivotPosSaved + (frame.pivotMovingSpeed * elapsedTime);
                frame.transformPrev.M41 = pivotPos.X;
                frame.transformPrev.M42 = pivotPos.Y;
                frame.transformPrev.M43 = pivotPos.Z;
            }
        }

        /// <summary>
        /// Builds a basis from the frame's rotation axis: vY is the unit rotate axis, vZ comes from
        /// the rotate axis and the parent check axis, and vX = vY × vZ. It then takes the position
        /// angle of vInParent from its components along vZ and vX. Unlike GetPositionAngle, it
        /// computes the basis instead of reading frame.vX and frame.vZ.
        /// </summary>
        private void GetCheckingMatrixAndPositionAngle_outdated(Vector3 vInParent, out SlimDX.Vector3 vX, out SlimDX.Vector3 vY, out SlimDX.Vector3 vZ, out float positionAngle)
        {
            vY = frame.vRotateAxis;
            vY.Normalize();
            vZ = My3DUtil.GetUnitVectorFromTwoVectorsByMultyPlying(frame.vRotateAxis, frame.vParentCheckAxis);
            vX = Vector3.Cross(vY, vZ);
            positionAngle = My3DUtil.GetPositionAngleByTwoAxisValues(Vector3.Dot(vInParent, vZ), Vector3.Dot(vInParent, vX), true);
        }

        /// <summary>
        /// Returns the position angle of a parent-space vector from its components along frame.vZ
        /// and frame.vX. It relies on the basis filled in by
        /// SetRotationControlAxisesAndRotationSpeed.
        /// </summary>
        private float GetPositionAngle(Vector3 vCheckAxisInParent)
        {
            return My3DUtil.GetPositionAngleByTwoAxisValues(Vector3.Dot(vCheckAxisInParent, frame.vZ), Vector3.Dot(vCheckAxisInParent, frame.vX), true);
        }

        /// <summary>
        /// Applies this tick's rotation on top of the current matrix: first rotateSpeed times
        /// elapsedTime about vRotateAxis, then spin about unit X, passed with the true flag. Both
        /// change TransformMatrixPrev incrementally, so the total rotation depends on the sum of
        /// the elapsed times passed across calls.
        /// </summary>
        private void RotateFrame(float elapsedTime)
        {
            if (frame.rotateSpeed != 0f)
            {
                float angle = frame.rotateSpeed * elapsedTime;
                if (frame.rotateSpeed != 0f)
                {
                    frame.TransformMatrixPrev = My3DUtil.GetRotatedMatrix(frame.TransformMatrixPrev, frame.vRotateAxis, false, angle);
                }
            }
            if (frame.spinSpeed != 0f)
            {
                frame.TransformMatrixPrev = My3DUtil.GetRotatedMatrix(frame.TransformMatrixPrev, new Vector3(1f, 0f, 0f), true, elapsedTime * frame.spinSpeed);
            }
        }

        private void SetRotateActionSettings(SlimDX.Matrix targetMat, bool isSpinToSuitNextKey, float spinSpeed, float lastingTime)
        {
            // The target direction is the target matrix's X axis. The current matrix then serves
            // as the spin-free reference against which the roll is measured.
            Vector3 targetVectorInParent = SlimDX.Vector3.TransformNormal(new Vector3(1f, 0f, 0f), targetMat);
            Vector3 secondTargetVectorInParent = Vector3.Zero;
            float rotateSpeed = SetRotationControlAxisesAndRotationSpeed(targetVectorInParent, secondTargetVectorInParent, lastingTime);
            SetSpinControlSetting(targetMat, frame.TransformMatrixPrev, isSpinToSuitNextKey, spinSpeed, lastingTime);
            // The helper returns zero only from its early exit, where the check axis already
            // points along the target; otherwise it returns |lastingTime|. So the action is marked
            // finished here only on that exit when no spin is needed.
            if ((rotateSpeed == 0f) && (frame.spinSpeed == 0f))
            {
                frame.isActionFinished = true;
            }
            else
            {
                frame.isActionFinished = false;
            }
        }

        /// <summary>
        /// Sets rotateStyle 0 and derives vRotateAxis, a position-angle basis and rotateSpeed so
        /// that the frame's check axis turns onto targetVectorInParent over lastingTime.
        /// </summary>
        private float SetRotationControlAxisesAndRotationSpeed(Vector3 targetVectorInParent, Vector3 secondTargetVectorInParent, float lastingTime)
        {
            frame.rotateStyle = 0;
            Vector3 v = SlimDX.Vector3.TransformNormal(frame.vCheckAxis, frame.TransformMatrixPrev);
            frame.isActionFinished = false;
            frame.vRotateAxis = My3DUtil.GetUnitVectorFromTwoVectorsByMultyPlying(v, targetVectorInParent);
            Vector3 a = v;
            a.Normalize();
            Vector3 b = targetVectorInParent;
            b.Normalize();
            // a and b are unit vectors, so |dot| near 1 means they are parallel and the axis built
            // from the pair cannot be used.
            if (Math.Abs((float)(1f - Math.Abs(Vector3.Dot(a, b)))) < 1E-06f)
            {
                if (Vector3.Dot(v, targetVectorInParent) > 0f)
                {
                    frame.isActionFinished = true;
                    return 0f;
                }
                // Opposite directions: the half turn needs some perpendicular axis. The current
                // local Y axis is used when its alignment with the target's Y is smaller than the
                // current Z's alignment with the target's Z; otherwise the current Z is used.
                // Despite the names, vectorX is the current Y.
                Vector3 vectorX = SlimDX.Vector3.TransformNormal(Vector3.UnitY, frame.TransformMatrixPrev);
                Vector3 vectorZ = SlimDX.Vector3.TransformNormal(Vector3.UnitZ, frame.TransformMatrixPrev);
                Vector3 vectorY = SlimDX.Vector3.TransformNormal(Vector3.UnitY, frame.actionSetting.matrix);
                Vector3 vectorNormalY = SlimDX.Vector3.TransformNormal(Vector3.UnitZ, frame.actionSetting.matrix);
                if (Math.Abs(Vector3.Dot(vectorX, vectorY)) < Math.Abs(Vector3.Dot(vectorZ, vectorNormalY)))
                {
                    frame.vRotateAxis = vectorX;
                }
                else
                {
                    frame.vRotateAxis = vectorZ;
                }
            }
            // vY is the unit rotation axis, vX = vY × b and vZ = vX × vY. When the axis is
            // perpendicular to b, vZ works out to b itself, so the target lies on +vZ and its
            // position angle is taken as 0.
            frame.vY = frame.vRotateAxis;
            frame.vY.Normalize();
            frame.vX = Vector3.Cross(frame.vY, b);
            frame.vZ = Vector3.Cross(frame.vX, frame.vY);
            frame.targetPositonAngle = 0f;
            float positionAngle = GetPositionAngle(v);
            frame.prevPositionAngle = positionAngle;
            frame.startPositionAngle = frame.prevPositionAngle;
            // f is the turn from the current position to the target, wrapped by ClampAngle0To360.
            // The branches below choose between f and f − 2π, the two ways round.
            float f = frame.targetPositonAngle - positionAngle;
            f = My3DUtil.ClampAngle0To360(f);
            Vector3 vLimitVectorInParent = frame.vLimitVectorInParent;
            if (frame.actionSetting.oppositeParentBoundary)
            {
                vLimitVectorInParent = -vLimitVectorInParent;
            }
            // The boundary applies only with a parent, a non-zero parentBoundaryAngle and a
            // non-zero limit vector. rotateLimitAngle is how far the limit vector tilts out of the
            // plane swept about vRotateAxis (its angle to the axis minus π/2), and the limit
            // matters only when that tilt, in degrees, is below parentBoundaryAngle.
            if (((frame.parentFrame != null) && (frame.actionSetting.parentBoundaryAngle != 0)) && (vLimitVectorInParent != Vector3.Zero))
            {
                Vector3 lhs = Vector3.Cross(vLimitVectorInParent, frame.vRotateAxis);
                
                float rotateLimitAngle = My3DUtil.GetAngleBetweenTwoVectors(vLimitVectorInParent, frame.vRotateAxis, lhs) - AnimationDesign.MathHelper.PiOver2;
                if (Math.Abs(Geometry.RadianToDegree(rotateLimitAngle)) < frame.actionSetting.parentBoundaryAngle)
                {
                    // Measuring target and current from the limit picks the way round that does
                    // not pass it. With angles wrapped into 0..2π: limit 1, current 0.5 and target
                    // 0 give targetFromLimit ≈ 5.28 and currentFromLimit ≈ 5.78. The difference is
                    // negative, so f ≈ 5.78 becomes ≈ −0.5, and the bone turns back to 0 instead
                    // of going forward through 1.
                    float limitAngle = GetPositionAngle(vLimitVectorInParent);
                    float targetFromLimit = My3DUtil.ClampAngle0To360(frame.targetPositonAngle - limitAngle);
                    float currentFromLimit = positionAngle - limitAngle;
                    currentFromLimit = My3DUtil.ClampAngle0To360(currentFromLimit);
                    if ((targetFromLimit - currentFromLimit) < 0f)
                    {
                        f -= 6.2831855f;
                    }
                }
                else
                {
                    // The limit is far from the rotation plane, so the shorter way round is taken.
                    float f2 = f - 6.2831855f;
                    if (Math.Abs(f2) < f)
                    {
                        f = f2;
                    }
                }
            }
            else
            {
                // f − 2π is used when its magnitude is smaller. For example, f = 5 becomes ≈
                // −1.28, while f = 2 stays because 4.28 is larger.
                float w = f - 6.2831855f;
                if (Math.Abs(w) < f)
                {
                    f = w;
                }
            }
            if (Math.Abs(f) < 1E-06f)
            {
                frame.rotateSpeed = 0f;
                frame.isActionFinished = true;
                return Math.Abs(lastingTime);
            }
            // rotateSpeed is an angle per unit of time: f = −1.28 with lastingTime 0.5 gives about
            // −2.57.
            frame.rotateSpeed = f / lastingTime;
            return Math.Abs(lastingTime);
        }

        /// <summary>
        /// Sets rotateStyle 1 and models the motion as a cone around vSwing. The cone angle,
        /// between the bone's X axis and vSwing, moves linearly from its current value to the
        /// target's, while the plane of that angle turns about vSwing at the swing rate. A
        /// right-handed parent reverses the swing direction.
        /// </summary>
        private void SetSwingControlSettings(bool isSwingToSuitNextKey, bool isSpinToSuitNextKey, SlimDX.Matrix targetMatrix, float swingSpeed, float spinSpeed, float lastingTime)
        {
            if ((frame.parentFrame != null) && frame.parentFrame.isRightHanded)
            {
                swingSpeed = -swingSpeed;
            }
            frame.rotateStyle = 1;
            frame.isActionFinished = false;
            // initialDirection is the matrix's X row. When it lies along vSwing the cross product
            // vanishes, so the Y row serves as the tilt axis instead.
            Vector3 initialDirection = new Vector3(frame.TransformMatrixPrev.M11, frame.TransformMatrixPrev.M12, frame.TransformMatrixPrev.M13);
            SlimDX.Vector3 spinCrossVector = Vector3.Cross(initialDirection, frame.actionSetting.vSwing);
            if (My3DUtil.TwoVectorsAlligned(initialDirection, frame.actionSetting.vSwing))
            {
                spinCrossVector = new Vector3(frame.TransformMatrixPrev.M21, frame.TransformMatrixPrev.M22, frame.TransformMatrixPrev.M23);
            }

            frame.swingConeAngle = My3DUtil.GetAngleBetweenTwoVectors(initialDirection, frame.actionSetting.vSwing, spinCrossVector);

            frame.vSwingSpinVectorInParent = spinCrossVector;

            // swingPivotMat is the current matrix rotated by the cone angle about the tilt axis.
            // SwingFrame rebuilds each pose from this pivot by rotating back by the cone angle
            // about the turned tilt axis.
            frame.swingPivotMat = new ReferenceMatrix(My3DUtil.GetRotatedMatrix(frame.TransformMatrixPrev, spinCrossVector, false, frame.swingConeAngle));

            SlimDX.Vector3 vectorModified = SlimDX.Vector3.TransformNormal(new Vector3(1f, 0f, 0f), targetMatrix);
            spinCrossVector = Vector3.Cross(vectorModified, frame.actionSetting.vSwing);

            // Here the fallback to the target's Y axis triggers on |dot| near 1, so either
            // direction along vSwing counts.
            if (Math.Abs((float)(Math.Abs(Vector3.Dot(vectorModified, frame.actionSetting.vSwing)) - 1f)) < 1E-05f)
            {
                spinCrossVector = SlimDX.Vector3.TransformNormal(Vector3.UnitY, targetMatrix);
            }
            frame.swingConeAngleTarget = My3DUtil.GetAngleBetweenTwoVectors(vectorModified, frame.actionSetting.vSwing, spinCrossVector);
            // For example, a start of 0.4, a target of 1.0 and lastingTime 2 give 0.3 per unit of
            // time. currentConeAngle keeps the start value, and SwingFrame adds rate times elapsed
            // time to it.
            frame.swingConeAngleChangeRate = (frame.swingConeAngleTarget - frame.swingConeAngle) / lastingTime;
            frame.currentConeAngle = frame.swingConeAngle;
            if (isSwingToSuitNextKey)
            {
                // swingSpeed is treated here as the swing angle for the whole step. The end pose
                // it would give is rebuilt, and both X axes are projected onto the plane
                // perpendicular to vSwing; the projection assumes vSwing is unit length. The angle
                // between the projections is then subtracted so the swing ends on the target.
                float nextLastingSwingAngle = swingSpeed;
                SlimDX.Vector3 nextVSwingSpinVectorInParent = SlimDX.Vector3.TransformNormal(frame.vSwingSpinVectorInParent, Matrix.RotationAxis(frame.actionSetting.vSwing, nextLastingSwingAngle));
                SlimDX.Matrix nextTargetMatrix = My3DUtil.GetRotatedMatrix(frame.swingPivotMat.matrix, nextVSwingSpinVectorInParent, false, -frame.swingConeAngleTarget);

                Vector3 pseudoDirection = SlimDX.Vector3.TransformNormal(new Vector3(1f, 0f, 0f), targetMatrix);
                Vector3 currentDirection = SlimDX.Vector3.TransformNormal(new Vector3(1f, 0f, 0f), nextTargetMatrix);

                pseudoDirection -= Vector3.Dot(pseudoDirection, frame.actionSetting.vSwing) * frame.actionSetting.vSwing;
                currentDirection -= Vector3.Dot(currentDirection, frame.actionSetting.vSwing) * frame.actionSetting.vSwing;
                if ((pseudoDirection != Vector3.Zero) && (currentDirection != Vector3.Zero))
                {
                    float angle = My3DUtil.GetAngleBetweenTwoVectors(pseudoDirection, currentDirection, frame.actionSetting.vSwing);
                    nextLastingSwingAngle = nextLastingSwingAngle - angle;
                    // A sign flip or a remainder under 0.01 adds a full turn in the requested
                    // direction. For example, swingSpeed 3 and a measured angle of 3.2 leave −0.2,
                    // which becomes about 6.08; with lastingTime 2 the swing rate is about 3.04.
                    if ((Math.Sign(swingSpeed) != Math.Sign(nextLastingSwingAngle)) || (Math.Abs(nextLastingSwingAngle) < 0.01f))
                    {
                        nextLastingSwingAngle = nextLastingSwingAngle + ((Math.Sign(swingSpeed) * 2f) * AnimationDesign.MathHelper.Pi);
                    }
                    frame.swingSpeed = nextLastingSwingAngle / lastingTime;
                }
                else
                {
                    // A zero projection means a direction lies along vSwing, so no correction can
                    // be measured and the given value is used as the rate.
                    frame.swingSpeed = swingSpeed;
                }

                // The spin-free end pose from the final swing rate is the reference against which
                // SetSpinControlSetting measures the roll still needed.
                nextVSwingSpinVectorInParent = SlimDX.Vector3.TransformNormal(frame.vSwingSpinVectorInParent, Matrix.RotationAxis(frame.actionSetting.vSwing, lastingTime * frame.swingSpeed));
                nextTargetMatrix = My3DUtil.GetRotatedMatrix(frame.swingPivotMat.matrix, nextVSwingSpinVectorInParent, false, -frame.swingConeAngleTarget);
                SetSpinControlSetting(targetMatrix, nextTargetMatrix, isSpinToSuitNextKey, spinSpeed, lastingTime);
            }
            else
            {
                frame.swingSpeed = swingSpeed;
                // No matching: swing and spin use the given rates. Spin is reversed here for a
                // right-handed parent because SetSpinControlSetting is not called on this path.
                frame.spinSpeed = ((frame.parentFrame != null) && frame.parentFrame.isRightHanded) ? -spinSpeed : spinSpeed;
            }
        }

        /// <summary>
        /// The tilt axis and cone angle are computed from their step-start values plus rate times
        /// elapsedTime, then applied to swingPivotMat, so the swing part of the pose is rebuilt on
        /// each call. With a next swing axis, the pose is also tilted toward it by
        /// elapsedTime/lastingTime of the angle between the two axes. The cone angle changes only
        /// when swingSpeed is non-zero, and spin is applied last on top of the result.
        /// </summary>
        private void SwingFrame(float elapsedTime)
        {
            if (frame.swingSpeed != 0f)
            {
                SlimDX.Vector3 newVSwingSpinVectorInParent = SlimDX.Vector3.TransformNormal(frame.vSwingSpinVectorInParent, Matrix.RotationAxis(frame.actionSetting.vSwing, elapsedTime * frame.swingSpeed));
                float coneAngle = frame.currentConeAngle + (frame.swingConeAngleChangeRate * elapsedTime);
                if (frame.actionSetting.vSwingNextStep == null)
                {
                    frame.TransformMatrixPrev = My3DUtil.GetRotatedMatrix(frame.swingPivotMat.matrix, newVSwingSpinVectorInParent, false, -coneAngle);
                }
                else
                {
                    SlimDX.Matrix newTransformMatrixPrev = My3DUtil.GetRotatedMatrix(frame.swingPivotMat.matrix, newVSwingSpinVectorInParent, false, -coneAngle);

                    Vector3 rotationAxis = SlimDX.Vector3.Cross(frame.actionSetting.vSwing, frame.actionSetting.vSwingNextStep.v);
                    float tiltAngle = My3DUtil.GetAngleBetweenTwoVectors(frame.actionSetting.vSwing, frame.actionSetting.vSwingNextStep.v, rotationAxis) * elapsedTime / frame.actionSetting.lastingTime;
                    frame.TransformMatrixPrev = My3DUtil.GetRotatedMatrix(newTransformMatrixPrev, rotationAxis, false, tiltAngle);
                }
            }
            if (frame.spinSpeed != 0f)
            {
                frame.TransformMatrixPrev = My3DUtil.GetRotatedMatrix(frame.TransformMatrixPrev, new SlimDX.Vector3(1f, 0f, 0f), true, elapsedTime * frame.spinSpeed);
            }
        }

        /// <summary>
        /// Sets rotateStyle 2. Unlike the swing mode it keeps no pivot; FreeSwingFrame turns the
        /// current matrix on each tick instead. angleStart and angleEnd are the angles between
        /// vSwing and the X axis of the current and target matrices, and their difference over
        /// lastingTime is the cone-angle rate. The fallback to the Y axis is taken only when X
        /// points the same way as vSwing (dot near +1).
        /// </summary>
        private void SetFreeSwingControlSettings(bool isSwingToSuitNextKey, bool isSpinToSuitNextKey, SlimDX.Matrix targetMatrix, float freeSwingSpeed, float spinSpeed, float lastingTime)
        {
            if ((frame.parentFrame != null) && frame.parentFrame.isRightHanded)
            {
                freeSwingSpeed = -freeSwingSpeed;
            }
            frame.rotateStyle = 2;
            frame.isActionFinished = false;

            SlimDX.Vector3 v = SlimDX.Vector3.TransformNormal(new Vector3(1f, 0f, 0f), frame.TransformMatrixPrev);
            SlimDX.Vector3 vectorCross = Vector3.Cross(v, frame.actionSetting.vSwing);
            if (Math.Abs((float)(Vector3.Dot(v, frame.actionSetting.vSwing) - 1f)) < 1E-05f)
            {
                vectorCross = SlimDX.Vector3.TransformNormal(new Vector3(0f, 1f, 0f), frame.TransformMatrixPrev);
            }
            float angleStart = My3DUtil.GetAngleBetweenTwoVectors(v, frame.actionSetting.vSwing, vectorCross);

            SlimDX.Vector3 vectorModified = SlimDX.Vector3.TransformNormal(new Vector3(1f, 0f, 0f), targetMatrix);
            vectorCross = Vector3.Cross(vectorModified, frame.actionSetting.vSwing);
            if (Math.Abs((float)(Vector3.Dot(vectorModified, frame.actionSetting.vSwing) - 1f)) < 1E-05f)
            {
                vectorCross = SlimDX.Vector3.TransformNormal(new Vector3(0f, 1f, 0f), targetMatrix);
            }
            float angleEnd = My3DUtil.GetAngleBetweenTwoVectors(vectorModified, frame.actionSetting.vSwing, vectorCross);

            frame.freeSwingConeAngleChangeRate = (angleEnd - angleStart) / lastingTime;

            if (isSwingToSuitNextKey)
            {
                // Same matching as in the swing mode. The given speed is treated as the whole-step
                // angle about vSwing, and the predicted X axis (turned about vSwing, then tilted
                // by angleEnd − angleStart) is compared with the target's in the plane
                // perpendicular to vSwing. The remainder, plus a full turn on a sign flip or when
                // below 0.01, sets freeSwingSpeed.
                float nextLastingFreeSwingAngle = freeSwingSpeed;
                SlimDX.Matrix mat = My3DUtil.GetRotatedMatrix(frame.TransformMatrixPrev, frame.actionSetting.vSwing, false, nextLastingFreeSwingAngle);
                SlimDX.Vector3 v2 = SlimDX.Vector3.TransformNormal(new Vector3(1f, 0f, 0f), mat);
                SlimDX.Vector3 vectorCross2 = Vector3.Cross(frame.actionSetting.vSwing, v2);
                if (Math.Abs((float)(Vector3.Dot(v2, frame.actionSetting.vSwing) - 1f)) < 1E-05f)
                {
                    vectorCross2 = SlimDX.Vector3.TransformNormal(new Vector3(0f, 1f, 0f), mat);
                }

                SlimDX.Matrix nextTargetMatrix = My3DUtil.GetRotatedMatrix(mat, vectorCross2, false, angleEnd - angleStart);
                SlimDX.Vector3 vectorModified2 = SlimDX.Vector3.TransformNormal(new Vector3(1f, 0f, 0f), targetMatrix);
                SlimDX.Vector3 vectorModified3 = SlimDX.Vector3.TransformNormal(new Vector3(1f, 0f, 0f), nextTargetMatrix);

                vectorModified2 -= Vector3.Dot(vectorModified2, frame.actionSetting.vSwing) * frame.actionSetting.vSwing;
                vectorModified3 -= Vector3.Dot(vectorModified3, frame.actionSetting.vSwing) * frame.actionSetting.vSwing;
                if ((vectorModified2 != Vector3.Zero) && (vectorModified3 != Vector3.Zero))
                {
                    float angle = My3DUtil.GetAngleBetweenTwoVectors(vectorModified2, vectorModified3, frame.actionSetting.vSwing);
                    nextLastingFreeSwingAngle = nextLastingFreeSwingAngle - angle;
                    if ((Math.Sign(freeSwingSpeed) != Math.Sign(nextLastingFreeSwingAngle)) || (Math.Abs(nextLastingFreeSwingAngle) < 0.01f))
                    {
                        nextLastingFreeSwingAngle = nextLastingFreeSwingAngle + ((Math.Sign(freeSwingSpeed) * 2f) * AnimationDesign.MathHelper.Pi);
                    }
                    frame.freeSwingSpeed = nextLastingFreeSwingAngle / lastingTime;
                }
                else
                {
                    frame.freeSwingSpeed = freeSwingSpeed;
                }
                // The spin-free end pose is rebuilt with the corrected angle so that
                // SetSpinControlSetting can measure the roll still missing.
                mat = My3DUtil.GetRotatedMatrix(frame.TransformMatrixPrev, frame.actionSetting.vSwing, false, nextLastingFreeSwingAngle);
                v2 = SlimDX.Vector3.TransformNormal(new Vector3(1f, 0f, 0f), mat);
                vectorCross2 = Vector3.Cross(frame.actionSetting.vSwing, v2);
                if (Math.Abs((float)(Vector3.Dot(v2, frame.actionSetting.vSwing) - 1f)) < 1E-05f)
                {
                    vectorCross2 = SlimDX.Vector3.TransformNormal(new Vector3(0f, 1f, 0f), mat);
                }

                SlimDX.Matrix matrixWithoutSpin = My3DUtil.GetRotatedMatrix(mat, vectorCross2, false, angleEnd - angleStart);
                SetSpinControlSetting(targetMatrix, matrixWithoutSpin, isSpinToSuitNextKey, spinSpeed, lastingTime);
            }
            else
            {
                frame.freeSwingSpeed = freeSwingSpeed;
                frame.spinSpeed = ((frame.parentFrame != null) && frame.parentFrame.isRightHanded) ? -spinSpeed : spinSpeed;
            }
        }

        /// <summary>
        /// Turns the current matrix about vSwing by freeSwingSpeed times elapsedTime, then tilts it
        /// about vSwing × X by the cone-angle rate times elapsedTime. With a next swing axis it
        /// also tilts toward that axis by elapsedTime/lastingTime of the angle between the two
        /// axes. Every change builds on TransformMatrixPrev, so the changes accumulate across
        /// calls.
        /// </summary>
        private void FreeSwingFrame(float elapsedTime)
        {
            if (frame.freeSwingSpeed != 0f)
            {
                float swingAngle = frame.freeSwingSpeed * elapsedTime;
                SlimDX.Matrix rotatedMatrix = My3DUtil.GetRotatedMatrix(frame.TransformMatrixPrev, frame.actionSetting.vSwing, false, swingAngle);
                SlimDX.Vector3 v = SlimDX.Vector3.TransformNormal(new Vector3(1f, 0f, 0f), rotatedMatrix);
                SlimDX.Vector3 vectorCross = Vector3.Cross(frame.actionSetting.vSwing, v);
                if (Math.Abs((float)(Vector3.Dot(v, frame.actionSetting.vSwing) - 1f)) < 1E-05f)
                {
                    vectorCross = SlimDX.Vector3.TransformNormal(new Vector3(0f, 1f, 0f), rotatedMatrix);
                }
                if (frame.actionSetting.vSwingNextStep == null)
                {
                    frame.TransformMatrixPrev = My3DUtil.GetRotatedMatrix(rotatedMatrix, vectorCross, false, frame.freeSwingConeAngleChangeRate * elapsedTime);
                }
                else
                {
                    SlimDX.Matrix mat = My3DUtil.GetRotatedMatrix(rotatedMatrix, vectorCross, false, frame.freeSwingConeAngleChangeRate * elapsedTime);

                    Vector3 rotationAxis = SlimDX.Vector3.Cross(frame.actionSetting.vSwing, frame.actionSetting.vSwingNextStep.v);
                    float angle2 = My3DUtil.GetAngleBetweenTwoVectors(frame.actionSetting.vSwing, frame.actionSetting.vSwingNextStep.v, rotationAxis) * elapsedTime / frame.actionSetting.lastingTime;
                    frame.TransformMatrixPrev = My3DUtil.GetRotatedMatrix(mat, rotationAxis, false, angle2);
                }
            }
            if (frame.spinSpeed != 0f)
            {
                frame.TransformMatrixPrev = My3DUtil.GetRotatedMatrix(frame.TransformMatrixPrev, new SlimDX.Vector3(1f, 0f, 0f), true, elapsedTime * frame.spinSpeed);
            }
        }

        /// <summary>
        /// Sets frame.spinSpeed, the roll rate about local X, after a right-handed parent reverses
        /// the requested speed. A zero speed means spinning only as far as needed: the roll between
        /// targetMatrix and the spin-free end pose, divided by lastingTime. With
        /// isSpinToSuitNextKey, a non-zero speed is corrected so the roll lands on the target;
        /// otherwise it is used as given.
        /// </summary>
        private void SetSpinControlSetting(SlimDX.Matrix targetMatrix, SlimDX.Matrix targetMatrixExcludeSpin, bool isSpinToSuitNextKey, float spinSpeed, float lastingTime)
        {
            if ((frame.parentFrame != null) && frame.parentFrame.isRightHanded)
            {
                spinSpeed = -spinSpeed;
            }
            if (spinSpeed == 0f)
            {
                float spinnedAngle = CalculateSpinnedAngle(targetMatrix, targetMatrixExcludeSpin);
                frame.spinSpeed = spinnedAngle / lastingTime;
            }
            else if (isSpinToSuitNextKey)
            {
                // The pose after spinning lastingTime × spinSpeed is predicted, and the remaining
                // roll to the target is added. A sign flip or a total under 0.01 adds a full turn:
                // spinSpeed 1 with a residual of −1.2 gives −0.2, then about 6.08, and lastingTime
                // 2 gives about 3.04.
                float newSpinSpeed = spinSpeed;
                SlimDX.Matrix matCurrent = My3DUtil.GetRotatedMatrix(targetMatrixExcludeSpin, new Vector3(1f, 0f, 0f), true, lastingTime * spinSpeed);
                float angleToTarget = CalculateSpinnedAngle(targetMatrix, matCurrent);
                newSpinSpeed += angleToTarget;
                if ((Math.Sign(newSpinSpeed) != Math.Sign(spinSpeed)) || (Math.Abs(newSpinSpeed) < 0.01f))
                {
                    newSpinSpeed += (Math.Sign(spinSpeed) * 2f) * AnimationDesign.MathHelper.Pi;
                }
                frame.spinSpeed = newSpinSpeed / lastingTime;
            }
            else
            {
                frame.spinSpeed = spinSpeed;
            }
        }

        /// <summary>
        /// Returns the roll about X between two matrices. The first matrix is rotated so its X axis
        /// (v3) lies on the second's (v2), and then the angle between the two Z axes is measured
        /// about v2, so any difference in X direction is removed first. The callers pass the target
        /// matrix as the first argument.
        /// </summary>
        private float CalculateSpinnedAngle(SlimDX.Matrix matCurrent, SlimDX.Matrix matTarget)
        {
            Vector3 v = new Vector3(1f, 0f, 0f);
            SlimDX.Vector3 v2 = SlimDX.Vector3.TransformNormal(v, matTarget);
            SlimDX.Matrix identity = SlimDX.Matrix.Identity; 
            Vector3 rotateAxis;
            Vector3 v3 = SlimDX.Vector3.TransformNormal(v, matCurrent);
            Vector3 crossVector = SlimDX.Vector3.Cross(v3, v2);
            bool crossMat = true;
            // Parallel X axes pointing the same way need no alignment. Opposite axes give a zero
            // cross product, so the half-turn axis comes from the limit vector, or, when that is
            // also aligned with v3, from the world axis on which v3 has the smallest absolute
            // component.
            if (My3DUtil.TwoVectorsAlligned(v3, v2))
            {
                if (SlimDX.Vector3.Dot(v3, v2) < 0f)
                {
                    crossVector = Vector3.Cross(v3, frame.vLimitVectorInParent);
                    if (My3DUtil.TwoVectorsAlligned(v3, frame.vLimitVectorInParent))
                    {
                        if (Math.Abs(v3.X) <= Math.Abs(v3.Y) && Math.Abs(v3.X) <= Math.Abs(v3.Z))
                        {
                            crossVector = Vector3.Cross(v3, new Vector3(1f, 0f, 0f));
                        }
                        else if (Math.Abs(v3.Y) <= Math.Abs(v3.X) && Math.Abs(v3.Y) <= Math.Abs(v3.Z))
                        {
                            crossVector = Vector3.Cross(v3, new Vector3(0f, 1f, 0f));
                        }
                        else
                        {
                            crossVector = Vector3.Cross(v3, new Vector3(0f, 0f, 1f));
                        }
                    }
                }
                else
                {
                    crossMat = false;
                }
            }
            float angle = My3DUtil.GetAngleBetweenTwoVectors(v3, v2, crossVector);
            if (crossMat)
            {
                identity = My3DUtil.GetRotatedMatrix(matCurrent, crossVector, false, angle);
            }
            else
            {
                identity = matCurrent;
            }
            Vector3 direction = new Vector3(0f, 0f, 1f);
            rotateAxis = SlimDX.Vector3.TransformNormal(direction, identity);
            return My3DUtil.GetAngleBetweenTwoVectors(SlimDX.Vector3.TransformNormal(direction, matTarget), rotateAxis, v2);
        }
    }
}
