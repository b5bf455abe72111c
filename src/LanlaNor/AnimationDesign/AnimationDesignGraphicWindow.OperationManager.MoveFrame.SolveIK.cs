/*
 * Moves a character's target bone frame by a world-space offset through an iterative
 * inverse-kinematics pass over two frame chains. The normal chain rotates the parents of
 * successive frames up from the target, and the inverse chain rotates its own frames with reversed
 * sign. For each step, MoveExtendedIKChainInversed builds a frame whose Z axis is the step
 * direction. It has ComputeIKArmRotation record, for every chain joint, a rotation axis in a
 * Hashtable keyed by frame and a gain vector in that step frame, then has SolveIKRotationScale
 * pick weights that cancel the sideways (XY) part of the summed gains. The weighted angles are
 * scaled so the along-step gain covers the step, limited and clamped, and multiplied into each
 * frame's transformPrev. The character root is then moved so the pin frame keeps its place. Gains
 * travel by ref in three groups: the first joint, the second joint, and all later joints summed.
 */
namespace LanlaNor.AnimationDesign
{
    using SlimDX;
    using System;
    using System.Collections;
    using static BonePoserOp;

    /// <summary>
    /// 物体显示窗口
    /// </summary>
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class OperationManager
        {
            public partial class MoveFrame : LiveOnOperation
            {
                /// <summary>
                /// Moves the origin of targetFrame by vMoved, in the same space as the combined
                /// matrices, over up to ten steps. Each step re-reads the current end position,
                /// solves and applies rotations for every chain joint, and so lets later steps
                /// correct what earlier ones missed. inverseIKChainFrames must hold at least one
                /// frame; normalIKChainFrames may be null. The rotation table is rewritten per
                /// joint each step, while affectedFrames is filled only once.
                /// </summary>
                private void MoveExtendedIKChainInversed(Vector3 vMoved)
                {
                    // vec is the absolute goal for the end point: its world position before the
                    // move plus the requested offset.
                    Vector3 vec = Vector3.TransformCoordinate(Vector3.Zero, this.targetFrame.CombinedTransformationMatrix) + vMoved;
                    vMoved = vec - Vector3.TransformCoordinate(Vector3.Zero, this.targetFrame.CombinedTransformationMatrix);
                    // frameRotationDirTable maps each rotated frame to its FrameRotationAxisInfo
                    // for the current step; affectedFrames lists the rotated frames in chain
                    // order.
                    Hashtable frameRotationDirTable = new Hashtable();
                    ArrayList affectedFrames = new ArrayList();
                    // The code also handles a stepCount of 1: the whole move is then solved in one
                    // pass, and frames are collected on that pass.
                    int stepCount = 10;
                    for (int loopStepNum = 0; loopStepNum < stepCount; loopStepNum++)
                    {
                        // With several steps, step 0 is skipped unless forceIK is set, so
                        // non-forced targets are spread over steps 1 to 9.
                        if ((stepCount > 1) && (loopStepNum == 0))
                        {
                            if (!this.forceIK)
                            {
                                continue;
                            }
                        }
                        // World position of the end frame's origin, re-read after the previous
                        // step's rotations.
                        Vector3 vCurrentEnd = Vector3.TransformCoordinate(Vector3.Zero, this.targetFrame.CombinedTransformationMatrix);
                        // Forced mode pushes the current end by a fixed tenth of the offset each
                        // step. Otherwise the target is an absolute point on the line to vec. With
                        // stepCount 10, step 1 aims at vec minus 8/9 of the offset and step 9 aims
                        // exactly at vec, so any shortfall from earlier steps is taken up later.
                        Vector3 vStepTarget = this.forceIK ? (vCurrentEnd + ((Vector3) ((1f / ((float) stepCount)) * vMoved))) : ((stepCount <= 1) ? vec : (vec - (vMoved * (((float) (stepCount - 1 - loopStepNum)) / ((float) (stepCount - 1))))));
                        Vector3 vStepMove = vStepTarget - vCurrentEnd;
                        Vector3 matMoveInversed = vStepMove;
                        matMoveInversed.Normalize();
                        // A step move that does not normalise to unit length, such as a zero step,
                        // ends the whole method and not just this step.
                        if (Math.Abs((float) (1f - matMoveInversed.Length())) > 0.1)
                        {
                            matMoveInversed = Vector3.Zero;
                            return;
                        }
                        Vector3 vMoveLocal = matMoveInversed;
                        // Builds an orthonormal basis whose third axis is the move direction. The
                        // first axis comes from crossing with world X or world Y, chosen by which
                        // of the move's X and Y components is smaller in magnitude.
                        Vector3 vAxisX = Math.Abs(vMoveLocal.X) < Math.Abs(vMoveLocal.Y) ? Vector3.Cross(new Vector3(1f, 0f, 0f), vMoveLocal) : Vector3.Cross(new Vector3(0f, 1f, 0f), vMoveLocal);
                        vAxisX.Normalize();
                        Vector3 vAxisY = Vector3.Cross(vMoveLocal, vAxisX);
                        // Rows 1 to 3 hold the basis axes and row 4 the current end point, so with
                        // SlimDX row vectors this matrix maps move-frame coordinates to world
                        // coordinates.
                        Matrix transform = Matrix.Identity;
                        transform.M11 = vAxisX.X;
                        transform.M12 = vAxisX.Y;
                        transform.M13 = vAxisX.Z;
                        transform.M21 = vAxisY.X;
                        transform.M22 = vAxisY.Y;
                        transform.M23 = vAxisY.Z;
                        transform.M31 = vMoveLocal.X;
                        transform.M32 = vMoveLocal.Y;
                        transform.M33 = vMoveLocal.Z;
                        transform.M41 = vCurrentEnd.X;
                        transform.M42 = vCurrentEnd.Y;
                        transform.M43 = vCurrentEnd.Z;
                        // The inverse maps world directions into the move frame, where Z runs
                        // along the step and X and Y are sideways; ComputeIKArmRotation expresses
                        // each joint's gain in it.
                        Matrix matMoveInvert = Matrix.Invert(transform);
                        // One attempt per step; the body runs once.
                        int tryCount = 1;
                        for (int iTryNum = 0; iTryNum < tryCount; iTryNum++)
                        {
                            // Base-space matrices of the pin and target frames taken before any
                            // rotation. After rotating they put the pin frame back, and in the
                            // nailed case they restore the target's orientation.
                            Matrix frameCombineToBaseMarix = FrameDerived.GetFrameCombineToBaseMarix(this.pinFrame);
                            Matrix targetCombineToBase = FrameDerived.GetFrameCombineToBaseMarix(this.targetFrame);
                            // Only the target frame and its pre-rotation combined matrix are
                            // saved; the IKCrossFrame branch below restores its world orientation
                            // from this pair.
                            ArrayList savedFrames = new ArrayList();
                            ArrayList savedMatrices = new ArrayList();
                            savedFrames.Add(this.targetFrame);
                            savedMatrices.Add(this.targetFrame.CombinedTransformationMatrix);
                            // Accumulators filled by ComputeIKArmRotation: v1/r1 for the first
                            // joint, v2/r2 for the second, and v3/r3 summed over every later
                            // joint, with numThirdArm counting them.
                            float maxGain = 0f;
                            Vector3 v1 = Vector3.Zero;
                            Vector3 v2 = Vector3.Zero;
                            Vector3 v3 = Vector3.Zero;
                            float r1 = 0f;
                            float r2 = 0f;
                            float r3 = 0f;
                            int numThirdArm = 0;
                            float totalArmLength = 0f;
                            int ikLevel = 0;
                            Vector3 vChainStart = Vector3.TransformCoordinate(Vector3.Zero, ((FrameDerived)this.inverseIKChainFrames[this.inverseIKChainFrames.Count - 1]).CombinedTransformationMatrix);
                            // Starts true; any joint whose arm is not roughly along the move
                            // clears it, and it then stays false for the rest of the step.
                            bool streching = true;
                            // vMove holds the un-normalised step vector that ComputeIKArmRotation
                            // measures axes and angles against.
                            Vector3 vMove = vStepMove;
                            if (this.normalIKChainFrames != null)
                            {
                                for (int i = 0; i < this.normalIKChainFrames.Count; i++)
                                {
                                    // Normal chain: the pivot is the target for the first entry
                                    // and the previous chain frame after that. The rotated joint
                                    // is the pivot's parent, so each entry rotates one level
                                    // further up the hierarchy.
                                    FrameDerived pivotFrame = (i == 0) ? this.targetFrame : ((FrameDerived)this.normalIKChainFrames[i - 1]);
                                    // Frames are collected only on the first executed step (step 1
                                    // with ten steps, step 0 with one), so the list is built once
                                    // in ikLevel order. That order ties index 0 to k1, index 1 to
                                    // k2 and the rest to k3 in the passes below.
                                    if (((stepCount == 1) && (loopStepNum == 0)) || ((stepCount > 1) && (loopStepNum == 1)))
                                    {
                                        affectedFrames.Add(pivotFrame.parentFrame);
                                    }
                                    bool inversed = false;
                                    // Records the parent's axis data under the parent frame, the
                                    // same key that was just added to affectedFrames.
                                    this.ComputeIKArmRotation(ikLevel, vCurrentEnd, ref vMove, matMoveInvert, pivotFrame, pivotFrame.parentFrame, frameRotationDirTable, pivotFrame.parentFrame, inversed, ref streching, ref numThirdArm, ref maxGain, ref v1, ref v2, ref v3, ref r1, ref r2, ref r3, out float armLength);
                                    totalArmLength += armLength;
                                    ikLevel++;
                                }
                            }
                            for (int j = 0; j < this.inverseIKChainFrames.Count; j++)
                            {
                                // Inverse chain: each entry is itself the rotated joint and its
                                // parent is the pivot. Its info is flagged inversed, so its angle
                                // is negated when applied.
                                FrameDerived item = (FrameDerived) this.inverseIKChainFrames[j];
                                if (((stepCount == 1) && (loopStepNum == 0)) || ((stepCount > 1) && (loopStepNum == 1)))
                                {
                                    affectedFrames.Add(item);
                                }
                                bool inversedChain = true;
                                this.ComputeIKArmRotation(ikLevel, vCurrentEnd, ref vMove, matMoveInvert, item.parentFrame, item, frameRotationDirTable, item, inversedChain, ref streching, ref numThirdArm, ref maxGain, ref v1, ref v2, ref v3, ref r1, ref r2, ref r3, out float armLength);
                                totalArmLength += armLength;
                                ikLevel++;
                            }
                            // Turns the summed third-group reach into an average over the joints
                            // folded into v3.
                            r3 /= numThirdArm;
                            float k1 = 1f;
                            float k2 = 1f;
                            float k3 = 1f;
                            // Forced mode keeps all weights at 1; otherwise the weights are chosen
                            // to cancel sideways drift of the end point. The solver sees only the
                            // XY parts and the magnitudes of the Z parts.
                            if (!this.forceIK)
                            {
                                this.SolveIKRotationScale(new Vector2(v1.X, v1.Y), new Vector2(v2.X, v2.Y), new Vector2(v3.X, v3.Y), Math.Abs(v1.Z), Math.Abs(v2.Z), Math.Abs(v3.Z), r1, r2, r3, out k1, out k2, out k3);
                            }
                            // Weighted sum of gains in move-frame coordinates. Z is how far the
                            // end advances along the step per unit of the common angle scale, and
                            // X and Y are the sideways drift.
                            Vector3 vCombined = (k1 * v1) + (k2 * v2) + (k3 * v3);
                            if (Math.Abs(vCombined.Z) > 0f)
                            {
                                Vector2 vCombinedXY = new Vector2(vCombined.X, vCombined.Y);
                                // Proceeds only when the along-step part exceeds 1% of the
                                // sideways part; a zero XY part makes the ratio infinite, so the
                                // step proceeds.
                                if ((Math.Abs(vCombined.Z) / vCombinedXY.Length()) > 0.01f)
                                {
                                    float angle;
                                    // First-order angle scale that moves the end by the step
                                    // length: a step of 0.5 with Z of 2 gives 0.25. After the sign
                                    // flip below, scale is always step length over the absolute Z,
                                    // so Z of -2 also gives 0.25.
                                    float scale = vStepMove.Length() / vCombined.Z;
                                    // Skips the step when Z is so small that the quotient
                                    // overflows.
                                    if (!float.IsInfinity(scale))
                                    {
                                        if (vCombined.Z < 0f)
                                        {
                                            scale = -scale;
                                        }
                                        float maxAngle = 0f;
                                        // First pass only measures the largest per-joint angle,
                                        // weighted as in the applying pass. The limit below can
                                        // then shrink all angles by one shared factor and keep
                                        // their ratios.
                                        for (int index = affectedFrames.Count - 1; index > -1; index--)
                                        {
                                            angle = (index == 0) ? (k1 * scale) : ((index == 1) ? (k2 * scale) : (k3 * scale));
                                            // Entries are looked up by the same frame object under
                                            // which ComputeIKArmRotation stored them.
                                            FrameRotationAxisInfo info = (FrameRotationAxisInfo) frameRotationDirTable[affectedFrames[index]];
                                            if (!this.forceIK)
                                            {
                                                float localArmLength = info.localArmLength;
                                                float effectAngle = info.effectAngle;
                                                angle *= localArmLength * effectAngle;
                                            }
                                            if (Math.Abs(angle) > maxAngle)
                                            {
                                                maxAngle = Math.Abs(angle);
                                            }
                                        }
                                        // 0.15707964 rad is pi/20, about 9 degrees, in both modes.
                                        float angleLimit = this.forceIK ? 0.15707964f : 0.15707964f;
                                        // Example: a largest angle of 0.3 rad multiplies scale by
                                        // 0.157/0.3, about 0.52, so that joint sits at the limit
                                        // and the others shrink in proportion.
                                        if (maxAngle > angleLimit)
                                        {
                                            scale *= angleLimit / maxAngle;
                                        }
                                        // Second pass applies the rotations, walking
                                        // affectedFrames from the last entry to the first.
                                        for (int index = affectedFrames.Count - 1; index > -1; index--)
                                        {
                                            angle = (index == 0) ? (k1 * scale) : ((index == 1) ? (k2 * scale) : (k3 * scale));
                                            FrameDerived frame = (FrameDerived) affectedFrames[index];
                                            FrameRotationAxisInfo axisInfo = (FrameRotationAxisInfo) frameRotationDirTable[frame];
                                            Vector3 axis = axisInfo.vSpin;
                                            // Non-forced angles carry the same lever length times
                                            // effect angle weight that ComputeIKArmRotation folded
                                            // into each gain, so the applied motion matches what
                                            // the solver assumed.
                                            if (!this.forceIK)
                                            {
                                                float localArmLength = axisInfo.localArmLength;
                                                float effectAngle = axisInfo.effectAngle;
                                                angle *= localArmLength * effectAngle;
                                            }
                                            if (!this.forceIK)
                                            {
                                                // Clamps to the joint's stored range, from
                                                // -maxMinusAngle up to maxPlusAngle.
                                                angle = Math.Max(-(((FrameRotationAxisInfo) frameRotationDirTable[frame]).maxMinusAngle), angle);
                                                angle = Math.Min(((FrameRotationAxisInfo) frameRotationDirTable[frame]).maxPlusAngle, angle);
                                                // While the step counts as stretching, the magnitude
                                                // is also capped by maxPlusAngle in the negative
                                                // direction.
                                                if (streching)
                                                {
                                                    angle = Math.Sign(angle) * Math.Min(((FrameRotationAxisInfo) frameRotationDirTable[frame]).maxPlusAngle, Math.Abs(angle));
                                                }
                                                // A frame whose handedness differs from its parent's
                                                // turns the opposite way about the same axis, so the
                                                // sign flips. In forced mode this flip and the
                                                // clamps are skipped.
                                                if ((frame.parentFrame != null) && (frame.isRightHanded != frame.parentFrame.isRightHanded))
                                                {
                                                    angle = -angle;
                                                }
                                            }
                                            // Inverse-chain frames get the opposite sign, in both
                                            // modes.
                                            if (axisInfo.inversed)
                                            {
                                                angle = -angle;
                                            }
                                            // The rotation is multiplied in front of the frame's
                                            // local transform, so with row vectors it acts before
                                            // the existing local transform. The product passes
                                            // through My3DUtil.CorrectMatrix with the old matrix
                                            // before it is stored.
                                            Matrix transformPrev = Matrix.RotationAxis(axis, angle) * frame.transformPrev;
                                            frame.transformPrev = My3DUtil.CorrectMatrix(transformPrev, frame.transformPrev);
                                        }
                                        // The rotations moved the pin frame relative to the root.
                                        // Setting the root's local transform to
                                        // inverse(pin-to-root) times the saved pin-to-base matrix
                                        // puts the pin frame back where it was in base space.
                                        Matrix frameCombineToRootFrameMarix = FrameDerived.GetFrameCombineToRootFrameMarix(this.pinFrame);
                                        this.pinFrame.character.frameRoot.TransformMatrixPrev = Matrix.Invert(frameCombineToRootFrameMarix) * frameCombineToBaseMarix;
                                        ((BasicVisibleObject)this.targetFrame.character).UpdateFrameMatrices();
                                        // When the target's current mark step is nailed, or the
                                        // HalfFreeChild option is on, the target keeps the
                                        // orientation it had before this step while taking its new
                                        // position.
                                        if (((this.targetFrame.currentMarkStep != null) && (this.targetFrame.currentMarkStep.isNailed)) || this.operationManager.mainForm.moveBoneControl.HalfFreeChild)
                                        {
                                            // Without an IKCrossFrame the whole character is
                                            // re-oriented through the root; otherwise only the
                                            // saved target frame's local matrix is reworked.
                                            if (this.IKCrossFrame == null)
                                            {
                                                // Direct child bones are recorded first, their local
                                                // translations and combined matrices, so they can be
                                                // rebuilt after the target turns back.
                                                FrameDerived[] childFrames = FrameDerived.FindDirectChildBoneFrames(this.targetFrame, true);
                                                Vector3[] childPositions = null;
                                                Matrix[] childCombined = null;
                                                if (childFrames != null)
                                                {
                                                    childPositions = new Vector3[childFrames.Length];
                                                    childCombined = new Matrix[childFrames.Length];
                                                    for (int index = 0; index < childFrames.Length; index++)
                                                    {
                                                        childPositions[index] = new Vector3(childFrames[index].transformPrev.M41, childFrames[index].transformPrev.M42, childFrames[index].transformPrev.M43);
                                                        childCombined[index] = childFrames[index].CombinedTransformationMatrix;
                                                    }
                                                }
                                                // Parent of the first inverse-chain frame; its
                                                // base-space position before and after re-orienting
                                                // tells how far to shift the root back.
                                                FrameDerived parentFrame = ((FrameDerived)this.inverseIKChainFrames[0]).parentFrame;
                                                Vector3 vParentBefore = Vector3.TransformCoordinate(Vector3.Zero, FrameDerived.GetFrameCombineToBaseMarix(parentFrame));
                                                Matrix targetCombineToBaseNow = FrameDerived.GetFrameCombineToBaseMarix(this.targetFrame);
                                                // The target's base matrix from before the rotation,
                                                // carrying the translation of its current position.
                                                Matrix rootTarget = targetCombineToBase;
                                                rootTarget.M41 = targetCombineToBaseNow.M41;
                                                rootTarget.M42 = targetCombineToBaseNow.M42;
                                                rootTarget.M43 = targetCombineToBaseNow.M43;
                                                Matrix targetCombineToRoot = FrameDerived.GetFrameCombineToRootFrameMarix(this.targetFrame);
                                                // Re-roots the character so the target's base matrix
                                                // becomes rootTarget, which turns the whole
                                                // character about the target.
                                                this.targetFrame.character.frameRoot.TransformMatrixPrev = Matrix.Invert(targetCombineToRoot) * rootTarget;
                                                Vector3 vParentAfter = Vector3.TransformCoordinate(Vector3.Zero, FrameDerived.GetFrameCombineToBaseMarix(parentFrame));
                                                // Translates the root by that parent's drift so the
                                                // parent stays put: a parent that moved by (0,1,0)
                                                // moves the root by (0,-1,0).
                                                this.targetFrame.character.frameRoot.transformPrev.M41 += vParentBefore.X - vParentAfter.X;
                                                this.targetFrame.character.frameRoot.transformPrev.M42 += vParentBefore.Y - vParentAfter.Y;
                                                this.targetFrame.character.frameRoot.transformPrev.M43 += vParentBefore.Z - vParentAfter.Z;
                                                this.targetFrame.character.UpdateFrameMatrices(this.targetFrame);
                                                if (childFrames != null)
                                                {
                                                    for (int index = 0; index < childFrames.Length; index++)
                                                    {
                                                        // Each child gets the local matrix that reproduces
                                                        // its saved combined matrix under the target's new
                                                        // combined matrix, then its recorded local
                                                        // translation. Children thus keep their world
                                                        // orientation and their offset from the target.
                                                        childFrames[index].transformPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(childFrames[index], childCombined[index], this.targetFrame.CombinedTransformationMatrix);
                                                        childFrames[index].transformPrev.M41 = childPositions[index].X;
                                                        childFrames[index].transformPrev.M42 = childPositions[index].Y;
                                                        childFrames[index].transformPrev.M43 = childPositions[index].Z;
                                                    }
                                                    ((BasicVisibleObject)this.targetFrame.character).UpdateFrameMatrices();
                                                }
                                            }
                                            else
                                            {
                                                // Rebuilds the saved frame's local matrix so that,
                                                // under the target parent's new combined matrix, it
                                                // regains its pre-rotation combined matrix. Its
                                                // current local translation is kept.
                                                for (int index = 0; index < savedFrames.Count; index++)
                                                {
                                                    FrameDerived frame = (FrameDerived)savedFrames[index];
                                                    Matrix savedMatrix = (Matrix)savedMatrices[index];
                                                    Vector3 vPosition = new Vector3(frame.TransformMatrixPrev.M41, frame.TransformMatrixPrev.M42, frame.TransformMatrixPrev.M43);
                                                    frame.TransformMatrixPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(frame, savedMatrix, this.targetFrame.parentFrame.CombinedTransformationMatrix);
                                                    frame.transformPrev.M41 = vPosition.X;
                                                    frame.transformPrev.M42 = vPosition.Y;
                                                    frame.transformPrev.M43 = vPosition.Z;
                                                }
                                                ((BasicVisibleObject)this.targetFrame.character).UpdateFrameMatrices();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                /// <summary>
                /// Computes, for one chain joint, the axis it turns about, the lever length of its
                /// arm, a weight for how well the arm is placed to move the end, and the end
                /// point's velocity per unit rotation. The axis data go into frameRotationDirTable
                /// under effectiveFrame, and the gain is folded into v1, v2 or v3 by IKLevel.
                /// jointFrame is the rotation centre and pivotFrame the point its arm reaches to.
                /// vMoveLocal carries the caller's step move vector, and localArmLength returns the
                /// arm length perpendicular to the axis.
                /// </summary>
                private void ComputeIKArmRotation(int IKLevel, Vector3 vEndPt, ref Vector3 vMoveLocal, Matrix matMoveInvert, FrameDerived pivotFrame, FrameDerived jointFrame, Hashtable frameRotationDirTable, FrameDerived effectiveFrame, bool inversed, ref bool streching, ref int numThirdArm, ref float maxGain, ref Vector3 v1, ref Vector3 v2, ref Vector3 v3, ref float r1, ref float r2, ref float r3, out float localArmLength)
                {
                    // World positions of joint and pivot. targetPt is the lever from the joint to
                    // the current end point, and vArm the lever to the pivot.
                    Vector3 vJoint = Vector3.TransformCoordinate(Vector3.Zero, jointFrame.CombinedTransformationMatrix);
                    Vector3 vPivot = Vector3.TransformCoordinate(Vector3.Zero, pivotFrame.CombinedTransformationMatrix);
                    Vector3 targetPt = vEndPt - vJoint;
                    Vector3 vArm = vPivot - vJoint;
                    float effectAngle = 0f;
                    Vector3 vSpin = Vector3.Zero;
                    Vector3 vLocalIKSpinAxis = Vector3.Zero;
                    // Angle between arm and move, folded into 0 to pi/2 so that opposite
                    // directions count as aligned.
                    effectAngle = My3DUtil.GetAngleBetweenTwoVectors(vPivot - vJoint, vMoveLocal);
                    if (effectAngle > MathHelper.PiOver2)
                    {
                        effectAngle = Math.Abs((float) (MathHelper.Pi - effectAngle));
                    }
                    // 0.009424778 rad is about 0.54 degrees. An arm this close to the move line
                    // gives no usable cross product, so the joint-to-end lever is tried instead,
                    // and if that is also in line the joint gets no axis.
                    if (effectAngle < 0.009424778042692792)
                    {
                        float targetAngle = My3DUtil.GetAngleBetweenTwoVectors(targetPt, vMoveLocal);
                        if (targetAngle > MathHelper.PiOver2)
                        {
                            targetAngle = Math.Abs((float) (MathHelper.Pi - targetAngle));
                        }
                        if (targetAngle < 0.009424778042692792)
                        {
                            vSpin = Vector3.Zero;
                            vLocalIKSpinAxis = Vector3.Zero;
                        }
                        else
                        {
                            vSpin = Vector3.Cross(targetPt, vMoveLocal);
                            vSpin.Normalize();
                            // Rejects a cross product too short to normalise to unit length; the
                            // same check guards each later normalisation.
                            if (Math.Abs((float) (1f - vSpin.Length())) > 0.1)
                            {
                                vSpin = Vector3.Zero;
                            }
                            vLocalIKSpinAxis = Vector3.TransformNormal(vSpin, Matrix.Invert(effectiveFrame.CombinedTransformationMatrix));
                        }
                    }
                    else
                    {
                        vSpin = Vector3.Cross(vPivot - vJoint, vMoveLocal);
                        vSpin.Normalize();
                        if (Math.Abs((float) (1f - vSpin.Length())) > 0.1)
                        {
                            vSpin = Vector3.Zero;
                        }
                        vLocalIKSpinAxis = Vector3.TransformNormal(vSpin, Matrix.Invert(effectiveFrame.CombinedTransformationMatrix));
                    }
                    // A found axis is replaced by the shared vIKSpinAxis, flipped to the side
                    // nearer the computed one. Every joint with an axis therefore turns about that
                    // single axis in one of its two directions, and a joint without an axis keeps
                    // zero.
                    if (vSpin != Vector3.Zero)
                    {
                        if (Vector3.Dot(vSpin, this.vIKSpinAxis) < 0f)
                        {
                            vSpin = -this.vIKSpinAxis;
                        }
                        else
                        {
                            vSpin = this.vIKSpinAxis;
                        }
                    }
                    // Recomputed from the final vSpin, replacing the values set in the branches
                    // above, by mapping it into the effective frame's own coordinates.
                    vLocalIKSpinAxis = Vector3.TransformNormal(vSpin, Matrix.Invert(effectiveFrame.CombinedTransformationMatrix));
                    vLocalIKSpinAxis.Normalize();
                    if (Math.Abs((float) (1f - vLocalIKSpinAxis.Length())) > 0.1)
                    {
                        vLocalIKSpinAxis = Vector3.Zero;
                    }
                    // Removing the component along the axis leaves the part of the arm the
                    // rotation actually swings, and its length is the lever length; with no axis
                    // the whole arm is kept.
                    Vector3 vArmProjected = vArm - (vSpin * Vector3.Dot(vArm, vSpin));
                    localArmLength = vArmProjected.Length();
                    Vector3 vArmDir = vArmProjected;
                    vArmDir.Normalize();
                    if (Math.Abs((float) (1f - vArmDir.Length())) > 0.1)
                    {
                        vArmDir = Vector3.Zero;
                    }
                    // Move direction projected into the same plane, so that the two can be
                    // compared.
                    Vector3 vMoveDir = vMoveLocal - (vSpin * Vector3.Dot(vMoveLocal, vSpin));
                    vMoveDir.Normalize();
                    if (Math.Abs((float) (1f - vMoveDir.Length())) > 0.1)
                    {
                        vMoveDir = Vector3.Zero;
                    }
                    float angle = My3DUtil.GetAngleBetweenTwoVectors(vArmDir, vMoveDir);
                    float angleInverse = My3DUtil.GetAngleBetweenTwoVectors(vArmDir, -vMoveDir);
                    // A dot product below 0.7 puts arm and move more than about 46 degrees apart,
                    // which clears the shared stretching flag for the whole step.
                    if (((vArmDir != Vector3.Zero) && (vMoveDir != Vector3.Zero)) && (Vector3.Dot(vArmDir, vMoveDir) < 0.7f))
                    {
                        streching = false;
                    }
                    // Effect angle re-derived in the plane and folded to 0 to pi/2: 0 means the
                    // arm lies along the move, and pi/2, square to it, gives the largest weight.
                    effectAngle = angle;
                    if (effectAngle > MathHelper.PiOver2)
                    {
                        effectAngle = Math.Abs((float) (MathHelper.Pi - effectAngle));
                    }
                    // A zero-length projected arm leaves the joint with no axis and no angles, so
                    // its gain below is zero.
                    if (vArmDir == Vector3.Zero)
                    {
                        vLocalIKSpinAxis = Vector3.Zero;
                        vSpin = Vector3.Zero;
                        angle = 0f;
                        angleInverse = 0f;
                    }
                    // Stores what the caller's applying pass reads: both axes, lever length,
                    // effect angle, the two plane angles and the inversed flag. A later step
                    // replaces the entry under the same key.
                    frameRotationDirTable[effectiveFrame] = new FrameRotationAxisInfo(vLocalIKSpinAxis, vSpin, localArmLength, effectAngle, angle, angleInverse, inversed);
                    Vector3 vTargetProjected = targetPt - (vSpin * Vector3.Dot(targetPt, vSpin));
                    // The axis crossed with the lever gives the end point's velocity for a unit
                    // rotation at this joint. In non-forced mode it is weighted by lever length
                    // times effect angle, the same weight the caller later puts on the angle.
                    Vector3 vGain = this.forceIK ? Vector3.Cross(vSpin, vTargetProjected) : ((localArmLength * effectAngle) * Vector3.Cross(vSpin, vTargetProjected));
                    // Adds this joint's projected end lever length times (1 - cos angle) to the
                    // running total.
                    maxGain += vTargetProjected.Length() * (1f - ((float) Math.Cos((double) angle)));
                    // Into move-frame coordinates, where Z is progress along the step and X and Y
                    // are sideways drift.
                    vGain = Vector3.TransformNormal(vGain, matMoveInvert);
                    // The first joint fills v1/r1 and the second v2/r2; every later joint is
                    // summed into v3/r3 and counted.
                    if (IKLevel == 0)
                    {
                        v1 = vGain;
                        r1 = localArmLength * effectAngle;
                    }
                    else if (IKLevel == 1)
                    {
                        v2 = vGain;
                        r2 = localArmLength * effectAngle;
                    }
                    else
                    {
                        v3 += vGain;
                        r3 += localArmLength * effectAngle;
                        numThirdArm++;
                    }
                }

                /// <summary>
                /// Picks weights k1, k2, k3 for the three gain groups so that the sideways (XY)
                /// parts of their weighted sum cancel, while a group best aimed along the move
                /// keeps weight 1. vz1 to vz3 are the absolute along-move components and serve to
                /// rank groups. Any weight that comes out infinite or NaN is set to 0 at the end.
                /// </summary>
                private void SolveIKRotationScale(Vector2 v1, Vector2 v2, Vector2 v3, float vz1, float vz2, float vz3, float r1, float r2, float r3, out float k1, out float k2, out float k3)
                {
                    k1 = 1f;
                    k2 = 1f;
                    k3 = 1f;
                    // Along-move to sideways ratio measures how directly a group drives the end
                    // along the step; a zero XY part gives infinity, which ranks that group first.
                    float ratio1 = Math.Abs((float) (vz1 / (1f * v1.Length())));
                    float ratio2 = Math.Abs((float) (vz2 / (1f * v2.Length())));
                    float ratio3 = Math.Abs((float) (vz3 / (1f * v3.Length())));
                    float max1 = Math.Max(Math.Abs(v1.X), Math.Abs(v1.Y));
                    float max2 = Math.Max(Math.Abs(v2.X), Math.Abs(v2.Y));
                    float max3 = Math.Max(Math.Abs(v3.X), Math.Abs(v3.Y));
                    float maxComponent = Math.Max(max1, Math.Max(max2, max3));
                    // Components under 0.1% of the largest XY component are zeroed so that noise
                    // does not count as a direction: with a largest component of 2, anything below
                    // 0.002 is dropped.
                    float threshold = 0.001f * maxComponent;
                    if (Math.Abs(v1.X) < threshold)
                    {
                        v1.X = 0f;
                    }
                    if (Math.Abs(v1.Y) < threshold)
                    {
                        v1.Y = 0f;
                    }
                    if (Math.Abs(v2.X) < threshold)
                    {
                        v2.X = 0f;
                    }
                    if (Math.Abs(v2.Y) < threshold)
                    {
                        v2.Y = 0f;
                    }
                    if (Math.Abs(v3.X) < threshold)
                    {
                        v3.X = 0f;
                    }
                    if (Math.Abs(v3.Y) < threshold)
                    {
                        v3.Y = 0f;
                    }
                    bool parallel12 = false;
                    // Two groups count as parallel when the angle between their XY gains, folded
                    // to 0 to pi/2, is under 0.0314 rad (about 1.8 degrees). Neither can then
                    // cancel sideways drift in a direction the other cannot.
                    float angle12 = Math.Abs(My3DUtil.GetAngleBetweenTwoVectors(v1, v2));
                    if (angle12 >= MathHelper.PiOver2)
                    {
                        angle12 = MathHelper.Pi - angle12;
                    }
                    if (Math.Abs(angle12) < 0.03141593f)
                    {
                        parallel12 = true;
                    }
                    bool parallel23 = false;
                    float angle23 = Math.Abs(My3DUtil.GetAngleBetweenTwoVectors(v2, v3));
                    if (angle23 >= MathHelper.PiOver2)
                    {
                        angle23 = MathHelper.Pi - angle23;
                    }
                    if (Math.Abs(angle23) < 0.03141593f)
                    {
                        parallel23 = true;
                    }
                    bool parallel31 = false;
                    float angle31 = Math.Abs(My3DUtil.GetAngleBetweenTwoVectors(v3, v1));
                    if (angle31 >= MathHelper.PiOver2)
                    {
                        angle31 = MathHelper.Pi - angle31;
                    }
                    if (Math.Abs(angle31) < 0.03141593f)
                    {
                        parallel31 = true;
                    }
                    // With every XY gain zero there is nothing to cancel, and all weights stay 1.
                    if (((v1 != Vector2.Zero) || (v2 != Vector2.Zero)) || (v3 != Vector2.Zero))
                    {
                        if ((v1 != Vector2.Zero) && (v2 != Vector2.Zero) && (v3 != Vector2.Zero))
                        {
                            // Makes the pair tests consistent: if two pairs are parallel, the
                            // third is marked too, leaving either no pair, one pair or all three
                            // parallel.
                            if (parallel12)
                            {
                                if (parallel23)
                                {
                                    parallel31 = true;
                                }
                            }
                            if (parallel23 && parallel31)
                            {
                                parallel12 = true;
                            }
                            if (parallel31 && parallel12)
                            {
                                parallel23 = true;
                            }
                            // No parallel pair: the highest-ratio group is fixed at 1, and the
                            // other two solve the 2x2 system that cancels its XY gain. Cramer's
                            // rule gives the first unknown, and back-substitution on the larger
                            // component gives the second. Example: v1 (1,0), v2 (0,1), v3 (1,1)
                            // with ratio1 highest gives k2 = 1 and k3 = -1, and (1,0)+(0,1)-(1,1)
                            // = 0.
                            if ((!parallel12 && !parallel23) && !parallel31)
                            {
                                if ((ratio1 >= ratio2) && (ratio1 >= ratio3))
                                {
                                    k1 = 1f;
                                    k2 = ((v1.Y * v3.X) - (v1.X * v3.Y)) / ((v2.X * v3.Y) - (v2.Y * v3.X));
                                    k3 = ((v3.X != 0f) && (Math.Abs(v3.X) >= Math.Abs(v3.Y))) ? -((float) ((v1.X + (k2 * v2.X)) / v3.X)) : -((float) ((v1.Y + (k2 * v2.Y)) / v3.Y));
                                }
                                else if ((ratio2 >= ratio1) && (ratio2 >= ratio3))
                                {
                                    k2 = 1f;
                                    k1 = ((v2.Y * v3.X) - (v2.X * v3.Y)) / ((v1.X * v3.Y) - (v1.Y * v3.X));
                                    k3 = ((v3.X != 0f) && (Math.Abs(v3.X) >= Math.Abs(v3.Y))) ? -((float) ((v2.X + (k1 * v1.X)) / v3.X)) : -((float) ((v2.Y + (k1 * v1.Y)) / v3.Y));
                                }
                                else
                                {
                                    k3 = 1f;
                                    k1 = ((v3.Y * v2.X) - (v3.X * v2.Y)) / ((v1.X * v2.Y) - (v1.Y * v2.X));
                                    k2 = ((v2.X != 0f) && (Math.Abs(v2.X) >= Math.Abs(v2.Y))) ? -((float) ((v3.X + (k1 * v1.X)) / v2.X)) : -((float) ((v3.Y + (k1 * v1.Y)) / v2.Y));
                                }
                            }
                            else if ((parallel12 && parallel23) && parallel31)
                            {
                                if ((ratio1 >= ratio2) && (ratio1 >= ratio3))
                                {
                                    k1 = 1f;
                                    if (ratio2 >= ratio3)
                                    {
                                        k2 = 1f;
                                        Vector2 sum = v1 + v2;
                                        k3 = sum.Length() / v3.Length();
                                        if (Vector2.Dot(sum, v3) >= 0f)
                                        {
                                            k3 = -k3;
                                        }
                                    }
                                    else
                                    {
                                        k3 = 1f;
                                        Vector2 sum = v1 + v3;
                                        k2 = sum.Length() / v2.Length();
                                        if (Vector2.Dot(sum, v2) >= 0f)
                                        {
                                            k2 = -k2;
                                        }
                                    }
                                }
                                else if ((ratio2 >= ratio1) && (ratio2 >= ratio3))
                                {
                                    k2 = 1f;
                                    if (ratio1 >= ratio3)
                                    {
                                        k1 = 1f;
                                        Vector2 sum = v1 + v2;
                                        k3 = sum.Length() / v3.Length();
                                        if (Vector2.Dot(sum, v3) >= 0f)
                                        {
                                            k3 = -k3;
                                        }
                                    }
                                    else
                                    {
                                        k3 = 1f;
                                        Vector2 sum = v2 + v3;
                                        k1 = sum.Length() / v1.Length();
                                        if (Vector2.Dot(sum, v1) >= 0f)
                                        {
                                            k1 = -k1;
                                        }
                                    }
                                }
                                else
                                {
                                    k3 = 1f;
                                    if (ratio1 >= ratio2)
                                    {
                                        k1 = 1f;
                                        Vector2 sum = v1 + v3;
                                        k2 = sum.Length() / v2.Length();
                                        if (Vector2.Dot(sum, v2) >= 0f)
                                        {
                                            k2 = -k2;
                                        }
                                    }
                                    else
                                    {
                                        k2 = 1f;
                                        Vector2 sum = v2 + v3;
                                        k1 = sum.Length() / v1.Length();
                                        if (Vector2.Dot(sum, v1) >= 0f)
                                        {
                                            k1 = -k1;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Exactly one parallel pair: no exact cancellation is tried. Each
                                // weight is its group's ratio scaled so that the largest is 1, so
                                // ratios 2, 1 and 0.5 give weights 1, 0.5 and 0.25.
                                k1 = Math.Abs((float) (vz1 / v1.Length()));
                                k2 = Math.Abs((float) (vz2 / v2.Length()));
                                k3 = Math.Abs((float) (vz3 / v3.Length()));
                                // An infinite ratio gets weight 1 and every finite one gets 0.
                                if (float.IsInfinity(k1) || float.IsInfinity(k2) || float.IsInfinity(k3))
                                {
                                    k1 = float.IsInfinity(k1) ? 1f : 0f;
                                    k2 = float.IsInfinity(k2) ? 1f : 0f;
                                    k3 = float.IsInfinity(k3) ? 1f : 0f;
                                }
                                else
                                {
                                    float maxK = Math.Max(k1, Math.Max(k2, k3));
                                    k1 /= maxK;
                                    k2 /= maxK;
                                    k3 /= maxK;
                                }
                            }
                        }
                        else if (v1 == Vector2.Zero)
                        {
                            k1 = 1f;
                            if (v2 == Vector2.Zero)
                            {
                                k2 = 1f;
                                k3 = 1f;
                            }
                            else if (v3 == Vector2.Zero)
                            {
                                k2 = 1f;
                                k3 = 1f;
                            }
                            else if (parallel23)
                            {
                                if (ratio2 >= ratio3)
                                {
                                    k2 = 1f;
                                    k3 = v2.Length() / v3.Length();
                                    if (Vector2.Dot(v2, v3) >= 0f)
                                    {
                                        k3 = -k3;
                                    }
                                }
                                else
                                {
                                    k3 = 1f;
                                    k2 = v3.Length() / v2.Length();
                                    if (Vector2.Dot(v2, v3) >= 0f)
                                    {
                                        k2 = -k2;
                                    }
                                }
                            }
                            else
                            {
                                k2 = 1f;
                                k3 = 1f;
                            }
                        }
                        else if (v2 == Vector2.Zero)
                        {
                            k2 = 1f;
                            if (v3 == Vector2.Zero)
                            {
                                k1 = 1f;
                                k3 = 1f;
                            }
                            else if (parallel31)
                            {
                                if (ratio3 >= ratio1)
                                {
                                    k3 = 1f;
                                    k1 = v3.Length() / v1.Length();
                                    if (Vector2.Dot(v1, v3) >= 0f)
                                    {
                                        k1 = -k1;
                                    }
                                }
                                else
                                {
                                    k1 = 1f;
                                    k3 = v1.Length() / v3.Length();
                                    if (Vector2.Dot(v1, v3) >= 0f)
                                    {
                                        k3 = -k3;
                                    }
                                }
                            }
                            else
                            {
                                k1 = 1f;
                                k3 = 1f;
                            }
                        }
                        else
                        {
                            // Only the third group has zero XY gain here, so the first and second
                            // are paired the same way.
                            k3 = 1f;
                            if (parallel12)
                            {
                                if (ratio1 >= ratio2)
                                {
                                    k1 = 1f;
                                    k2 = v1.Length() / v2.Length();
                                    if (Vector2.Dot(v1, v2) >= 0f)
                                    {
                                        k2 = -k2;
                                    }
                                }
                                else
                                {
                                    k2 = 1f;
                                    k1 = v2.Length() / v1.Length();
                                    if (Vector2.Dot(v1, v2) >= 0f)
                                    {
                                        k1 = -k1;
                                    }
                                }
                            }
                            else
                            {
                                k2 = 1f;
                                k1 = 1f;
                            }
                        }
                    }
                    // Quotients over a zero-length vector can leave infinite or NaN weights; each
                    // such weight becomes 0.
                    if (float.IsInfinity(k1) || float.IsNaN(k1))
                    {
                        k1 = 0f;
                    }
                    if (float.IsInfinity(k2) || float.IsNaN(k2))
                    {
                        k2 = 0f;
                    }
                    if (float.IsInfinity(k3) || float.IsNaN(k3))
                    {
                        k3 = 0f;
                    }
                }
            }
        }
    }
}
