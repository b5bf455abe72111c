using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Media;
using System.Runtime.ConstrainedExecution;
using SlimDX;
using SlimDX.Direct3D9;
using DevExpress.XtraBars.Docking;
using LanlaNor;
using System.IO.Compression;
using System.Windows;
namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {

        #region operationManager
        public partial class OperationManager
        {


            
            public partial class MoveFrame : LiveOnOperation, ISingleInput, IMoveable
            {

                /// <summary>
                /// Gets the movement vector, runs one of the three solvers, then pins the rig
                /// frames' local translations and refreshes the character. When usingInput is
                /// false, the cursor's screen movement is turned into a world-space vector by
                /// motionGismo.OnGismoMove.
                /// </summary>
                private void MoveIKBones(bool usingInput)
                {
                    Vector3 vMoved;
                    if (usingInput)
                        vMoved = this.vMoveInput;
                    else
                        vMoved = this.motionGismo.OnGismoMove(this.graphicWindow.cursorClerk.GetCursorMovedScreenVector());


                    // A zero movement returns before anything is touched: no pose is restored, no
                    // rig translation is reset and changed keeps its previous value.
                    if (vMoved == Vector3.Zero)
                        return;



                    // With no IK end frame set, the solve is handed to Character's static helpers.
                    // Otherwise the else branch runs the iterative chain solver, choosing the
                    // inverse variant only when inverseIKChainFrames is non-null and non-empty.
                    if (IKEndFrame == null)
                    {
                       
                        
                        // Transforming the origin by the combined matrix gives the bone's world
                        // position. The goal is that position plus the drag; for example, a bone
                        // at (0,1,0) moved by (0.2,0,0) gets the goal (0.2,1,0).
                        Vector3 vEnd = Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix);
                        Vector3 vKnee = vEnd + vMoved;




                        // This snapshot is taken before this.pose is restored, so it records the
                        // character as it stands now. It is the state the code returns to if the
                        // solve below reports failure.
                        Pose pose = new Pose(targetFrame.character);



                        // When the operation holds a stored pose, the character is put back to it
                        // before solving, so this solve starts from that stored state.
                        if (this.pose != null)
                            this.pose.Restore();


                        // The same nailed-or-HalfFreeChild condition chooses the solver call
                        // below. Both chain solvers test it again after rotating to decide whether
                        // the target's local matrix is re-derived.
                        bool keepParentRelativeMatrixPosition = (targetFrame.currentMarkStep != null && targetFrame.currentMarkStep.isNailed) || operationManager.mainForm.moveBoneControl.HalfFreeChild;
                        // Runs first, at the time scaler's current scale number.
                        // DefineOriginalIKPlane then receives the current end position and the
                        // goal wrapped as ReferenceVector3.
                        Character.FindIKFrames(graphicWindow.timeScaler.currentScaleNum, targetFrame, operationManager.mainForm.moveBoneControl.HalfFreeChild);
                        Character.DefineOriginalIKPlane(targetFrame, keepParentRelativeMatrixPosition,new ReferenceVector3( vEnd), new ReferenceVector3(vKnee));

                        bool result;
                        // In the nailed or half-free case the goal is a full matrix: the target's
                        // current combined orientation with its translation replaced by the goal
                        // position.
                        if (keepParentRelativeMatrixPosition)
                        {
                            Matrix wantedKneeMatrix = targetFrame.CombinedTransformationMatrix;
                            wantedKneeMatrix.M41 = vKnee.X;
                            wantedKneeMatrix.M42 = vKnee.Y;
                            wantedKneeMatrix.M43 = vKnee.Z;

                            // This path refreshes the matrices right away and clears ikInfo. The
                            // other path clears ikInfo and relies on the UpdateFrameMatrices at
                            // the end of MoveIKBones.
                            result = Character.SetIKFramesPoses(targetFrame, new ReferenceMatrix(wantedKneeMatrix), true);

                            targetFrame.character.UpdateFrameMatrices();
                            targetFrame.ikInfo = null;
                        }
                        else
                        {


                            
                            // Outside the nailed or half-free case only a goal position is passed;
                            // the matrix argument is null.
                            result = Character.SetIKFramesPoses_New(targetFrame, null, new ReferenceVector3(vKnee), true);
                            targetFrame.ikInfo = null;


                        }
                        // On failure the earlier snapshot is restored. This undoes both the
                        // this.pose restore and anything the solver changed.
                        if (!result)
                            pose.Restore();
                    }
                    else
                    {


                        // << IK chain move
                        if (inverseIKChainFrames == null || inverseIKChainFrames.Count == 0)
                            this.MoveExtendedIKChainNormal(vMoved);
                        else
                            this.MoveExtendedIKChainInversed(vMoved);
                        // >> IK chain move



                        

                    }




                    // Whichever solver ran, each rig frame that exists gets its saved local
                    // translation written back into transformPrev. The rotations from the solve
                    // can change how a rig frame is oriented but not where it sits relative to its
                    // parent; a null rig frame is skipped.
                    if (masterRigFrame != null)
                    {
                        masterRigFrame.transformPrev.M41 = masterRigFramePos.X;
                        masterRigFrame.transformPrev.M42 = masterRigFramePos.Y;
                        masterRigFrame.transformPrev.M43 = masterRigFramePos.Z;
                    }
                    if (slaveRigFrame != null)
                    {
                        slaveRigFrame.transformPrev.M41 = slaveRigFramePos.X;
                        slaveRigFrame.transformPrev.M42 = slaveRigFramePos.Y;
                        slaveRigFrame.transformPrev.M43 = slaveRigFramePos.Z;
                    }
                    if (fixedRigFrame != null)
                    {
                        fixedRigFrame.transformPrev.M41 = fixedRigFramePos.X;
                        fixedRigFrame.transformPrev.M42 = fixedRigFramePos.Y;
                        fixedRigFrame.transformPrev.M43 = fixedRigFramePos.Z;
                    }
                    if (controlRigFrame != null)
                    {
                        controlRigFrame.transformPrev.M41 = controlRigFramePos.X;
                        controlRigFrame.transformPrev.M42 = controlRigFramePos.Y;
                        controlRigFrame.transformPrev.M43 = controlRigFramePos.Z;
                    }
                    // One refresh covers all four translation writes above, so the next read of
                    // CombinedTransformationMatrix reflects them.
                    targetFrame.character.UpdateFrameMatrices();


                    // This is set on every path that gets past the zero-movement check, including
                    // a failed solve that restored the snapshot.
                    this.changed = true;
                  
                }


                /// <summary>
                /// Moves the target by rotating, over several trials, the parent of the target and
                /// of each entry in normalIKChainFrames. vEndToGo is a fixed world goal taken once;
                /// the trials march toward it.
                /// </summary>
                private void MoveExtendedIKChainNormal(Vector3 vMoved)
                {
                    Vector3 vEnd = Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix);
                    Vector3 vEndToGo = vEnd + vMoved;

                    vMoved = vEndToGo - Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix);

                    // frameToRotationAxis maps each rotated frame to its FrameRotationAxisInfo,
                    // and its values are cast back to that type below. lastIKRotatedFrames is the
                    // ordered list of frames to rotate; index 0 takes the x scale, index 1 the y
                    // scale and any later index the z scale.
                    Hashtable frameToRotationAxis = new Hashtable();
                    ArrayList lastIKRotatedFrames = new ArrayList();


                    // Without forceIK, trial 0 is skipped and trials 1 to 9 aim at start +
                    // vMoved·j/9; for example, a drag of (0.9,0,0) makes trial 3 aim at start +
                    // (0.3,0,0). With forceIK, all ten trials run and each aims a tenth of vMoved
                    // beyond wherever the target currently is.
                    int trials = 10;
                    for (int j = 0; j < trials; j++)
                    {
                        if (trials == 1 || j != 0 || forceIK)
                        {


                            // 현재 위치 구함.
                            Vector3 vCurrentPos = Vector3.TransformCoordinate(Vector3.Zero,
                                                                            targetFrame.CombinedTransformationMatrix);


                            Vector3 vEndSupposedToGo;
                            if (forceIK == false)
                            {
                                if (trials > 1)
                                    vEndSupposedToGo = vEndToGo - vMoved * ((float)(trials - 1 - j) / (trials - 1));
                                else
                                    vEndSupposedToGo = vEndToGo;
                            }
                            else
                            {
                                vEndSupposedToGo = vCurrentPos + vMoved * (1.0f / trials);
                            }





                            // This trial's step in world space; its direction becomes the local Z
                            // axis.
                            Vector3 vNormalNext = vEndSupposedToGo - vCurrentPos;


                            Vector3 zAxis = vNormalNext;
                            zAxis.Normalize();

                            // A zero or near-zero step cannot normalize to unit length. For
                            // example, a zero step gives length 0, |1−0| > 0.1, and the method
                            // returns, abandoning every remaining trial.
                            if (Math.Abs(1 - zAxis.Length()) > 0.1f)
                            {
                                zAxis = Vector3.Zero;
                                return;
                            }

                            // Crosses with world X or world Y, picking by comparing only the X and
                            // Y parts of zAxis, so the helper is never the one zAxis lies along.
                            // For example, z=(0,1,0) uses X and gives (0,0,1); z=(0,0,1) uses Y
                            // and gives (1,0,0).
                            Vector3 yAxis;
                            if (Math.Abs(zAxis.X) < Math.Abs(zAxis.Y))
                                yAxis = Vector3.Cross(new Vector3(1, 0, 0), zAxis);
                            else
                                yAxis = Vector3.Cross(new Vector3(0, 1, 0), zAxis);

                            yAxis.Normalize();

                            // With zAxis and yAxis unit length and perpendicular, their cross
                            // product completes an orthonormal basis.
                            Vector3 xAxis = Vector3.Cross(zAxis, yAxis);

                            // The rows place yAxis first, xAxis second and zAxis third, with the
                            // current end position as translation. Its inverse, wMtoLM, maps world
                            // points into a frame centred on the target where local Z is the step
                            // direction, so local Z later measures progress along the step.
                            Matrix trnsFormMatrix = Matrix.Identity;


                            trnsFormMatrix.M11 = yAxis.X;
                            trnsFormMatrix.M12 = yAxis.Y;
                            trnsFormMatrix.M13 = yAxis.Z;

                            trnsFormMatrix.M21 = xAxis.X;
                            trnsFormMatrix.M22 = xAxis.Y;
                            trnsFormMatrix.M23 = xAxis.Z;

                            trnsFormMatrix.M31 = zAxis.X;
                            trnsFormMatrix.M32 = zAxis.Y;
                            trnsFormMatrix.M33 = zAxis.Z;

                            trnsFormMatrix.M41 = vCurrentPos.X;
                            trnsFormMatrix.M42 = vCurrentPos.Y;
                            trnsFormMatrix.M43 = vCurrentPos.Z;



                            Matrix wMtoLM = Matrix.Invert(trnsFormMatrix);


                            // A count of 1 means the body below runs exactly once per trial.
                            int iteraterTime = 1;



                            for (int i = 0; i < iteraterTime; ++i)
                            {

                                // undo record 
                                Matrix lastMatrix = targetFrame.CombinedTransformationMatrix;
                                // These lists hold only the target frame and its combined matrix
                                // from before any rotation in this trial. The nailed branch uses
                                // them to rebuild the target's local matrix against its parent's
                                // new matrix.
                                ArrayList lastIKframes = new ArrayList();
                                ArrayList lastIKRotation = new ArrayList();

                                lastIKframes.Add(targetFrame);
                                lastIKRotation.Add(targetFrame.CombinedTransformationMatrix);


                                float totalRemainned = 0.0f;

                                Vector3 vIKArmDIstLocal = Vector3.Zero;
                                Vector3 vLocalEndGo = Vector3.Zero;
                                Vector3 xLocalAxis = Vector3.Zero;
                                // These accumulators are passed by ref to ComputeIKArmRotation for
                                // every link, in link order. numFrame is later used as a divisor
                                // for minArmLength.
                                float maxArmLength = 0.0f, averageArmLength = 0.0f, minArmLength = 0.0f;
                                int numArmLength = 0;
                                float totalRatio = 0.0f;
                                int numFrame = 0;

                                // World position of the last entry in normalIKChainFrames, taken
                                // before this trial's rotations.
                                Vector3 vTotalMovement = Vector3.TransformCoordinate(Vector3.Zero, ((FrameDerived)normalIKChainFrames[normalIKChainFrames.Count - 1]).CombinedTransformationMatrix);
                                Vector3 vTotalLength = vEndSupposedToGo - vTotalMovement;

                                bool bFirstIKFrame = true;




                                // Starts as the full step and is passed by ref, so each link's
                                // call can change the value the next link receives.
                                Vector3 vWrappedTotalleftMost = vNormalNext;



                                // Link 0 pairs targetFrame with its parent; link k pairs
                                // normalIKChainFrames[k−1] with its parent. The parent is what
                                // gets rotated, so the last list entry is never a moving frame.
                                // For example, with target T and list [A,B], the links are (T, T's
                                // parent) and (A, A's parent).
                                for (int i2 = 0; i2 < normalIKChainFrames.Count; i2++)
                                {
                                    FrameDerived eachTargetFrame;
                                    if (i2 == 0)
                                        eachTargetFrame = targetFrame;
                                    else
                                        eachTargetFrame = (FrameDerived)normalIKChainFrames[i2 - 1];


                                    // Frames are collected only on trial 1 when there are ten
                                    // trials, so later trials reuse the same list without adding
                                    // duplicates.
                                    if ((trials == 1 && j == 0) || (trials > 1 && j == 1))
                                    {
                                        lastIKRotatedFrames.Add(eachTargetFrame.parentFrame as FrameDerived);
                                    }
                                    bool inversed = false;
                                    FrameDerived moveFrame = eachTargetFrame;
                                    FrameDerived moveFrameParent = eachTargetFrame.parentFrame as FrameDerived;
                                    FrameDerived rotationInfoFrame = moveFrameParent;
                                    // With inversed false, the rotated frame and the map key are
                                    // both the moving frame's parent. The call fills the local
                                    // vectors and arm-length values through ref and reports a
                                    // remainder through out.
                                    ComputeIKArmRotation(i2, vCurrentPos, ref vWrappedTotalleftMost, wMtoLM, moveFrame, moveFrameParent, frameToRotationAxis, rotationInfoFrame, inversed, ref  bFirstIKFrame, ref  numFrame, ref  totalRatio,/*out */ref vIKArmDIstLocal,/*out */ref vLocalEndGo,/*out */ref xLocalAxis,/*out */ref maxArmLength,/*out */ref averageArmLength,/*out */ref minArmLength, out float remainned);
                                    totalRemainned += remainned;
                                    ++numArmLength;

                                }



                                Vector3 vRemainder = Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix) - vTotalMovement;



                                // Float division: if numFrame stays 0, minArmLength becomes
                                // infinity or NaN instead of raising an exception.
                                minArmLength /= numFrame;


                                // The scales default to 1, so with forceIK, which skips
                                // SolveIKRotationScale, the rotated frames get equal weight.
                                float xAxisRotationScale = 1;
                                float yAxisRotationScale = 1;
                                float zAxisRotationScale = 1;

                                // The XY parts are passed as 2D vectors and the absolute Z parts
                                // separately, together with the max, average and min arm lengths;
                                // the three scales come back through out.
                                if (forceIK == false)
                                    this.SolveIKRotationScale(new Vector2(vIKArmDIstLocal.X, vIKArmDIstLocal.Y),
                                                              new Vector2(vLocalEndGo.X, vLocalEndGo.Y),
                                                              new Vector2(xLocalAxis.X, xLocalAxis.Y),
                                                              Math.Abs(vIKArmDIstLocal.Z),
                                                              Math.Abs(vLocalEndGo.Z),
                                                              Math.Abs(xLocalAxis.Z),
                                                              maxArmLength, averageArmLength, minArmLength,
                                                             out xAxisRotationScale, out yAxisRotationScale, out zAxisRotationScale);




                                // The weighted sum predicts the local-space effect of one unit of
                                // moveSize; its Z part is the movement along this trial's step.
                                Vector3 vFinalLocal = xAxisRotationScale * vIKArmDIstLocal + yAxisRotationScale * vLocalEndGo + zAxisRotationScale * xLocalAxis;


                                // The rotations are applied only when the predicted movement has a
                                // Z part that is at least 1% of its XY length. For example,
                                // (1,0,0.005) is skipped while (1,0,0.02) proceeds; a zero XY
                                // length with a nonzero Z gives an infinite ratio and passes.
                                if (Math.Abs(vFinalLocal.Z) > 0)
                                {
                                    if (Math.Abs(vFinalLocal.Z) / new Vector2(vFinalLocal.X, vFinalLocal.Y).Length() > 0.01f)// angle must 0.005f(radin2) * 100.0f/PI = 0.3 deggreee
                                    {
                                        // Step length divided by predicted Z is the multiplier
                                        // that would cover the step. For example, a 0.1 step with
                                        // Z of 0.5 gives 0.2, and Z of −0.5 gives −0.2. Because
                                        // the sign is flipped when Z < 0, moveSize ends up
                                        // non-negative.
                                        float moveSize = vNormalNext.Length() / vFinalLocal.Z;

                                        if (float.IsInfinity(moveSize) == false)
                                        {
                                            if (vFinalLocal.Z < 0)
                                                moveSize *= -1;

                                            // First pass: it computes each frame's weighted angle
                                            // without changing anything, keeping the largest
                                            // absolute value so the cap below can scale every
                                            // frame by the same factor.
                                            float maxAngle = 0;



                                            for (int j2 = lastIKRotatedFrames.Count - 1; j2 > -1; j2--)
                                            {
                                                float normalMoveSize;
                                                if (j2 == 0)
                                                    normalMoveSize = xAxisRotationScale * moveSize;
                                                else if (j2 == 1)
                                                    normalMoveSize = yAxisRotationScale * moveSize;
                                                else
                                                    normalMoveSize = zAxisRotationScale * moveSize;

                                                FrameDerived rotatedFrameHasIKInfo = (FrameDerived)lastIKRotatedFrames[j2];
                                                Vector3 vSpin = ((FrameRotationAxisInfo)frameToRotationAxis[rotatedFrameHasIKInfo]).vSpin;






                                                // Without forceIK, the angle is also weighted by the
                                                // frame's localArmLength × effectAngle from its map
                                                // entry.
                                                if (forceIK == false)
                                                {
                                                    float localArmLength = ((FrameRotationAxisInfo)frameToRotationAxis[rotatedFrameHasIKInfo]).localArmLength;
                                                    float effectAngle = ((FrameRotationAxisInfo)frameToRotationAxis[rotatedFrameHasIKInfo]).effectAngle;
                                                    normalMoveSize *= localArmLength * effectAngle;
                                                }
                                                


                                                if (Math.Abs(normalMoveSize) > maxAngle)
                                                    maxAngle = (float)Math.Abs(normalMoveSize);
                                            }


                                            // π/20 rad is 9°. If the largest angle is 0.3 rad,
                                            // moveSize is multiplied by about 0.157/0.3 ≈ 0.52, so
                                            // that frame turns exactly π/20 and the others shrink
                                            // in proportion.
                                            float maxAllowAngle;
                                            if (forceIK)
                                                maxAllowAngle = (float)Math.PI / 20.0f;
                                            else
                                                maxAllowAngle = (float)Math.PI / 20.0f;

                                            if (maxAngle > maxAllowAngle)
                                                moveSize *= maxAllowAngle / maxAngle;




                                            // Second pass: it rebuilds each angle from the capped
                                            // moveSize with the same weighting and applies it. The
                                            // cap was measured before the limits below, so
                                            // clamping can only shrink an angle further.
                                            for (int i2 = lastIKRotatedFrames.Count - 1; i2 > -1; i2--)
                                            {
                                                float normalMoveSize;
                                                if (i2 == 0)
                                                    normalMoveSize = xAxisRotationScale * moveSize;
                                                else if (i2 == 1)
                                                    normalMoveSize = yAxisRotationScale * moveSize;
                                                else
                                                    normalMoveSize = zAxisRotationScale * moveSize;

                                                FrameDerived rotatedFrameHasIKInfo = (FrameDerived)lastIKRotatedFrames[i2];
                                                Vector3 vSpin = ((FrameRotationAxisInfo)frameToRotationAxis[rotatedFrameHasIKInfo]).vSpin;








                                                if (forceIK == false)
                                                {
                                                    float localArmLength = ((FrameRotationAxisInfo)frameToRotationAxis[rotatedFrameHasIKInfo]).localArmLength;
                                                    float effectAngle = ((FrameRotationAxisInfo)frameToRotationAxis[rotatedFrameHasIKInfo]).effectAngle;
                                                    normalMoveSize *= localArmLength * effectAngle;
                                                }


                                                Matrix matRotated;
                                                if (forceIK == false)
                                                {
                                                    // The angle is clamped to [−maxMinusAngle,
                                                    // maxPlusAngle] from the frame's map entry.
                                                    normalMoveSize = Math.Max(-((FrameRotationAxisInfo)frameToRotationAxis[rotatedFrameHasIKInfo]).maxMinusAngle, normalMoveSize);
                                                    normalMoveSize = Math.Min(((FrameRotationAxisInfo)frameToRotationAxis[rotatedFrameHasIKInfo]).maxPlusAngle, normalMoveSize);

                                                    // this validate moving ankal gesture (when the ankle is rotted minus angle, then move to rot angle is increased.. so that it is wrong.
                                                    // but this time , i couldn't find proper way to handle this issue..
                                                    // so limited plus rot angle as maxplusangle for slover's rotation direction
                                                    // this   address fundamental oriantation issue of slover computing-.-
                                                    if (bFirstIKFrame)
                                                    {
                                                        // bFirstIKFrame is passed by ref to
                                                        // ComputeIKArmRotation, so its value here is
                                                        // whatever the last link left it as. When it is
                                                        // true, the magnitude is also capped at maxPlusAngle
                                                        // with its sign kept; for example, −0.3 with
                                                        // maxPlusAngle 0.1 becomes −0.1 even if
                                                        // maxMinusAngle allows more.
                                                        normalMoveSize = Math.Sign(normalMoveSize) * Math.Min(((FrameRotationAxisInfo)frameToRotationAxis[rotatedFrameHasIKInfo]).maxPlusAngle, Math.Abs(normalMoveSize));
                                                    }



                                                    // The angle is negated when the frame's
                                                    // isRightHanded flag differs from its parent's. A
                                                    // frame with no parent keeps its sign.
                                                    if (rotatedFrameHasIKInfo.parentFrame != null)
                                                    {
                                                        if (rotatedFrameHasIKInfo.isRightHanded != ((FrameDerived)rotatedFrameHasIKInfo.parentFrame).isRightHanded)
                                                            normalMoveSize *= -1.0f;
                                                    }
                                                }

                                                // The rotation about vSpin is placed on the left of
                                                // the local matrix, so with SlimDX's row-vector
                                                // convention it turns the frame about vSpin in its
                                                // own local space. The result goes through
                                                // CorrectMatrix together with the previous local
                                                // matrix before it replaces transformPrev.
                                                matRotated = Matrix.RotationAxis(vSpin, normalMoveSize) * rotatedFrameHasIKInfo.transformPrev;



                                                rotatedFrameHasIKInfo.transformPrev = My3DUtil.CorrectMatrix(matRotated, rotatedFrameHasIKInfo.transformPrev);
                                            }

                                            // The refresh is needed before the nailed branch and
                                            // the next trial read any combined matrix.
                                            targetFrame.character.UpdateFrameMatrices();




                                            // Nailed or half-free: the target's local matrix is
                                            // rebuilt from its combined matrix saved before the
                                            // rotations and its parent's new combined matrix.
                                            if ((targetFrame.currentMarkStep != null && targetFrame.currentMarkStep.isNailed) || operationManager.mainForm.moveBoneControl.HalfFreeChild)
                                            {
                                                for (int k = 0; k < lastIKframes.Count; ++k)
                                                {
                                                    FrameDerived nailedMoveFrame = (FrameDerived)lastIKframes[k];
                                                    Matrix parentTransformMatrix = (Matrix)lastIKRotation[k];


                                                    // The local translation is saved first because the
                                                    // rebuilt matrix overwrites all of
                                                    // TransformMatrixPrev; it is written back right
                                                    // after.
                                                    Vector3 vMoveStepPosSaved = new Vector3(nailedMoveFrame.TransformMatrixPrev.M41, nailedMoveFrame.TransformMatrixPrev.M42, nailedMoveFrame.TransformMatrixPrev.M43);

                                                    nailedMoveFrame.TransformMatrixPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(nailedMoveFrame, parentTransformMatrix, targetFrame.parentFrame.CombinedTransformationMatrix);

                                                    nailedMoveFrame.transformPrev.M41 = vMoveStepPosSaved.X;
                                                    nailedMoveFrame.transformPrev.M42 = vMoveStepPosSaved.Y;
                                                    nailedMoveFrame.transformPrev.M43 = vMoveStepPosSaved.Z;



                                                }
                                                targetFrame.character.UpdateFrameMatrices();
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }



                }
                



                /// <summary>
                /// Runs the same trial, capping and clamping scheme as the normal solver. It also
                /// rotates the entries of inverseIKChainFrames themselves, and it rewrites the root
                /// frame's matrix so that pinFrame stays where it was in base space.
                /// </summary>
                private void MoveExtendedIKChainInversed(Vector3 vMoved)
                {


                    Vector3 vEnd = Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix);
                    Vector3 vEndToGo = vEnd + vMoved;

                    vMoved = vEndToGo - Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix);

                    Hashtable frameToRotationAxis = new Hashtable();
                    ArrayList lastIKRotatedFrames = new ArrayList();


                    int trials = 10;
                    for (int j = 0; j < trials; j++)
                    {
                        if (trials == 1 || j != 0 || forceIK)
                        {


                            // 현재 위치 구함.
                            Vector3 vCurrentPos = Vector3.TransformCoordinate(Vector3.Zero,
                                                                            targetFrame.CombinedTransformationMatrix);


                            Vector3 vEndSupposedToGo;
                            if (forceIK == false)
                            {
                                if (trials > 1)
                                    vEndSupposedToGo = vEndToGo - vMoved * ((float)(trials - 1 - j) / (trials - 1));
                                else
                                    vEndSupposedToGo = vEndToGo;
                            }
                            else
                            {
                                vEndSupposedToGo = vCurrentPos + vMoved * (1.0f / trials);
                            }




                            Vector3 vNormalNext = vEndSupposedToGo - vCurrentPos;


                            Vector3 zAxis = vNormalNext;
                            zAxis.Normalize();

                            if (Math.Abs(1 - zAxis.Length()) > 0.1f)
                            {
                                zAxis = Vector3.Zero;
                                return;
                            }

                            Vector3 yAxis;
                            if (Math.Abs(zAxis.X) < Math.Abs(zAxis.Y))
                                yAxis = Vector3.Cross(new Vector3(1, 0, 0), zAxis);
                            else
                                yAxis = Vector3.Cross(new Vector3(0, 1, 0), zAxis);

                            yAxis.Normalize();

                            Vector3 xAxis = Vector3.Cross(zAxis, yAxis);

                            Matrix trnsFormMatrix = Matrix.Identity;


                            trnsFormMatrix.M11 = yAxis.X;
                            trnsFormMatrix.M12 = yAxis.Y;
                            trnsFormMatrix.M13 = yAxis.Z;

                            trnsFormMatrix.M21 = xAxis.X;
                            trnsFormMatrix.M22 = xAxis.Y;
                            trnsFormMatrix.M23 = xAxis.Z;

                            trnsFormMatrix.M31 = zAxis.X;
                            trnsFormMatrix.M32 = zAxis.Y;
                            trnsFormMatrix.M33 = zAxis.Z;

                            trnsFormMatrix.M41 = vCurrentPos.X;
                            trnsFormMatrix.M42 = vCurrentPos.Y;
                            trnsFormMatrix.M43 = vCurrentPos.Z;



                            Matrix wMtoLM = Matrix.Invert(trnsFormMatrix);


                            int iteraterTime = 1;





                            for (int i = 0; i < iteraterTime; ++i)
                            {

                                // undo record 
                                Matrix lastMatrix = FrameDerived.GetFrameCombineToBaseMarix(pinFrame);
                                // pinFrame's and targetFrame's matrices combined to base space are
                                // taken, just above and here, before this trial's rotations. The
                                // first is used to re-anchor the root after rotating; this one
                                // supplies the target's orientation in the non-cross nailed
                                // branch.
                                Matrix targetCombinedMatrix = FrameDerived.GetFrameCombineToBaseMarix(targetFrame);
                                Matrix combinedLastMatrix = targetFrame.CombinedTransformationMatrix;
                                ArrayList lastIKframes = new ArrayList();
                                ArrayList lastIKRotation = new ArrayList();

                                lastIKframes.Add(targetFrame);
                                lastIKRotation.Add(targetFrame.CombinedTransformationMatrix);

                                float totalRemainned = 0.0f;

                                Vector3 vIKArmDIstLocal = Vector3.Zero;
                                Vector3 vLocalEndGo = Vector3.Zero;
                                Vector3 xLocalAxis = Vector3.Zero;
                                float maxArmLength = 0.0f, averageArmLength = 0.0f, minArmLength = 0.0f;
                                int numArmLength = 0;
                                float totalRatio = 0.0f;
                                int numFrame = 0;

                                // The far end is taken from the last entry of inverseIKChainFrames
                                // instead of the normal list.
                                Vector3 vTotalMovement = Vector3.TransformCoordinate(Vector3.Zero, ((FrameDerived)inverseIKChainFrames[inverseIKChainFrames.Count - 1]).CombinedTransformationMatrix);
                                Vector3 vTotalLength = vEndSupposedToGo - vTotalMovement;

                                bool bFirstIKFrame = true;


                                Vector3 vWrappedTotalleftMost = vNormalNext;




                                // The normal links are processed first, and only if that list
                                // exists. numArmLength counts them, so the inverse links continue
                                // the index; for example, 2 normal and 3 inverse links are
                                // numbered 0,1 and then 2,3,4.
                                if (normalIKChainFrames != null)
                                {
                                    for (int i2 = 0; i2 < normalIKChainFrames.Count; i2++)
                                    {
                                        FrameDerived eachTargetFrame;
                                        if (i2 == 0)
                                            eachTargetFrame = targetFrame;
                                        else
                                            eachTargetFrame = (FrameDerived)normalIKChainFrames[i2 - 1];


                                        if ((trials == 1 && j == 0) || (trials > 1 && j == 1))
                                        {
                                            lastIKRotatedFrames.Add(eachTargetFrame.parentFrame as FrameDerived);
                                        }
                                        bool inversed = false;
                                        FrameDerived moveFrame = eachTargetFrame;
                                        FrameDerived moveFrameParent = eachTargetFrame.parentFrame as FrameDerived;
                                        FrameDerived rotationInfoFrame = moveFrameParent;
                                        ComputeIKArmRotation(i2, vCurrentPos, ref vWrappedTotalleftMost, wMtoLM, moveFrame, moveFrameParent, frameToRotationAxis, rotationInfoFrame, inversed, ref  bFirstIKFrame, ref  numFrame, ref  totalRatio,/*out */ref vIKArmDIstLocal,/*out */ref vLocalEndGo,/*out */ref xLocalAxis,/*out */ref maxArmLength,/*out */ref averageArmLength,/*out */ref minArmLength, out float remainned);
                                        totalRemainned += remainned;
                                        ++numArmLength;

                                    }
                                }




                                // For inverse links the roles swap: the entry itself is rotated
                                // and keys the map, its parent is the moving frame, and inversed
                                // is true. The entry is appended after any normal parents, so only
                                // the first two rotated frames overall get the x and y scales.
                                for (int i2 = 0; i2 < inverseIKChainFrames.Count; i2++)
                                {
                                    FrameDerived eachTargetFrame = (FrameDerived)inverseIKChainFrames[i2];

                                    if ((trials == 1 && j == 0) || (trials > 1 && j == 1))
                                    {
                                        lastIKRotatedFrames.Add(eachTargetFrame);
                                    }
                                    bool inversed = true;
                                    FrameDerived moveFrame = eachTargetFrame.parentFrame as FrameDerived;
                                    FrameDerived moveFrameParent = eachTargetFrame;
                                    FrameDerived rotationInfoFrame = eachTargetFrame;
                                    ComputeIKArmRotation(numArmLength, vCurrentPos, ref vWrappedTotalleftMost, wMtoLM, moveFrame, moveFrameParent, frameToRotationAxis, rotationInfoFrame, inversed, ref  bFirstIKFrame, ref  numFrame, ref  totalRatio,/*out */ref vIKArmDIstLocal,/*out */ref vLocalEndGo,/*out */ref xLocalAxis,/*out */ref maxArmLength,/*out */ref averageArmLength,/*out */ref minArmLength, out float remainned);
                                    totalRemainned += remainned;

                                    ++numArmLength;
                                }





                                Vector3 vRemainder = Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix) - vTotalMovement;
                                // The same float division applies here: a numFrame of 0 yields
                                // infinity or NaN rather than an exception.
                                minArmLength /= numFrame;


                                float xAxisRotationScale = 1;
                                float yAxisRotationScale = 1;
                                float zAxisRotationScale = 1;

                                if (forceIK == false)
                                    this.SolveIKRotationScale(new Vector2(vIKArmDIstLocal.X, vIKArmDIstLocal.Y),
                                                              new Vector2(vLocalEndGo.X, vLocalEndGo.Y),
                                                              new Vector2(xLocalAxis.X, xLocalAxis.Y),
                                                              Math.Abs(vIKArmDIstLocal.Z),
                                                              Math.Abs(vLocalEndGo.Z),
                                                              Math.Abs(xLocalAxis.Z),
                                                              maxArmLength, averageArmLength, minArmLength,
                                                             out xAxisRotationScale, out yAxisRotationScale, out zAxisRotationScale);




                                Vector3 vFinalLocal = xAxisRotationScale * vIKArmDIstLocal + yAxisRotationScale * vLocalEndGo + zAxisRotationScale * xLocalAxis;


                                if (Math.Abs(vFinalLocal.Z) > 0)
                                {
                                    if (Math.Abs(vFinalLocal.Z) / new Vector2(vFinalLocal.X, vFinalLocal.Y).Length() > 0.01f)// angle must 0.005f(radin2) * 100.0f/PI = 0.3 deggreee
                                    {
                                        float moveSize = vNormalNext.Length() / vFinalLocal.Z;

                                        if (float.IsInfinity(moveSize) == false)
                                        {
                                            if (vFinalLocal.Z < 0)
                                                moveSize *= -1;

                                            float maxAngle = 0;



                                            for (int j2 = lastIKRotatedFrames.Count - 1; j2 > -1; j2--)
                                            {
                                                float normalMoveSize;
                                                if (j2 == 0)
                                                    normalMoveSize = xAxisRotationScale * moveSize;
                                                else if (j2 == 1)
                                                    normalMoveSize = yAxisRotationScale * moveSize;
                                                else
                                                    normalMoveSize = zAxisRotationScale * moveSize;

                                                FrameDerived rotatedFrameHasIKInfo = (FrameDerived)lastIKRotatedFrames[j2];
                                                Vector3 vSpin = ((FrameRotationAxisInfo)frameToRotationAxis[rotatedFrameHasIKInfo]).vSpin;






                                                if (forceIK == false)
                                                {
                                                    float localArmLength = ((FrameRotationAxisInfo)frameToRotationAxis[rotatedFrameHasIKInfo]).localArmLength;
                                                    float effectAngle = ((FrameRotationAxisInfo)frameToRotationAxis[rotatedFrameHasIKInfo]).effectAngle;
                                                    normalMoveSize *= localArmLength * effectAngle;
                                                }



                                                if (Math.Abs(normalMoveSize) > maxAngle)
                                                    maxAngle = (float)Math.Abs(normalMoveSize);
                                            }


                                            float maxAllowAngle;
                                            if (forceIK)
                                                maxAllowAngle = (float)Math.PI / 20.0f;
                                            else
                                                maxAllowAngle = (float)Math.PI / 20.0f; // 1/20

                                            if (maxAngle > maxAllowAngle)
                                                moveSize *= maxAllowAngle / maxAngle;


                                            for (int i2 = lastIKRotatedFrames.Count - 1; i2 > -1; i2--)
                                            {
                                                float normalMoveSize;
                                                if (i2 == 0)
                                                    normalMoveSize = xAxisRotationScale * moveSize;
                                                else if (i2 == 1)
                                                    normalMoveSize = yAxisRotationScale * moveSize;
                                                else
                                                    normalMoveSize = zAxisRotationScale * moveSize;

                                                FrameDerived rotatedFrameHasIKInfo = (FrameDerived)lastIKRotatedFrames[i2];
                                                FrameRotationAxisInfo axisInfo = (FrameRotationAxisInfo)frameToRotationAxis[rotatedFrameHasIKInfo];
                                                Vector3 vSpin = axisInfo.vSpin;








                                                if (forceIK == false)
                                                {
                                                    float localArmLength = axisInfo.localArmLength;
                                                    float effectAngle = axisInfo.effectAngle;
                                                    normalMoveSize *= localArmLength * effectAngle;
                                                }


                                                Matrix matRotated;
                                                if (forceIK == false)
                                                {
                                                    normalMoveSize = Math.Max(-((FrameRotationAxisInfo)frameToRotationAxis[rotatedFrameHasIKInfo]).maxMinusAngle, normalMoveSize);
                                                    normalMoveSize = Math.Min(((FrameRotationAxisInfo)frameToRotationAxis[rotatedFrameHasIKInfo]).maxPlusAngle, normalMoveSize);

                                                    // this validate moving ankal gesture (when the ankle is rotted minus angle, then move to rot angle is increased.. so that it is wrong.
                                                    // but this time , i couldn't find proper way to handle this issue..
                                                    // so limited plus rot angle as maxplusangle for slover's rotation direction
                                                    // this   address fundamental oriantation issue of slover computing-.-
                                                    if (bFirstIKFrame)
                                                    {
                                                        normalMoveSize = Math.Sign(normalMoveSize) * Math.Min(((FrameRotationAxisInfo)frameToRotationAxis[rotatedFrameHasIKInfo]).maxPlusAngle, Math.Abs(normalMoveSize));
                                                    }



                                                    if (rotatedFrameHasIKInfo.parentFrame != null)
                                                    {
                                                        if (rotatedFrameHasIKInfo.isRightHanded != ((FrameDerived)rotatedFrameHasIKInfo.parentFrame).isRightHanded)
                                                            normalMoveSize *= -1.0f;
                                                    }
                                                }

                                                // The entry's inversed flag negates the angle after
                                                // the limits are applied. A value clamped to
                                                // +maxPlusAngle is therefore applied as
                                                // −maxPlusAngle.
                                                if (axisInfo.inversed)
                                                    normalMoveSize *= -1.0f;


                                                matRotated = Matrix.RotationAxis(vSpin, normalMoveSize) * rotatedFrameHasIKInfo.transformPrev;



                                                rotatedFrameHasIKInfo.transformPrev = My3DUtil.CorrectMatrix(matRotated, rotatedFrameHasIKInfo.transformPrev);
                                            }


                                            // The root's matrix is set to inverse(pin-to-root) ×
                                            // the saved pin-to-base matrix, so that pin-to-root ×
                                            // root equals that saved matrix again. The pin frame
                                            // holds its base-space placement while the rest of the
                                            // character moves around it.
                                            Matrix lastPinFrameMatrix = FrameDerived.GetFrameCombineToRootFrameMarix(pinFrame);
                                            pinFrame.character.frameRoot.TransformMatrixPrev = Matrix.Invert(lastPinFrameMatrix) * lastMatrix;


                                            targetFrame.character.UpdateFrameMatrices();





                                            // Same nailed-or-HalfFreeChild test as in the normal
                                            // solver. With no IKCrossFrame, the target is
                                            // re-anchored through the root; otherwise the target's
                                            // local matrix is rebuilt as in the normal solver.
                                            if ((targetFrame.currentMarkStep != null && targetFrame.currentMarkStep.isNailed) || operationManager.mainForm.moveBoneControl.HalfFreeChild)
                                            {
                                                if (this.IKCrossFrame == null)
                                                {
                                                    // Each direct child's local translation and combined
                                                    // matrix are saved before the root is rewritten, so
                                                    // the children can later be rebuilt against the
                                                    // target's new matrix. If no children are returned,
                                                    // the arrays stay null and that step is skipped.
                                                    FrameDerived[] targetFrameChildren = FrameDerived.FindDirectChildBoneFrames(targetFrame, true);
                                                    Vector3[] childrenFrameMoveLocalPos = null;
                                                    Matrix[] childrenFrameMatrix = null;
                                                    if (targetFrameChildren != null)
                                                    {
                                                        childrenFrameMoveLocalPos = new Vector3[targetFrameChildren.Length];
                                                        childrenFrameMatrix = new Matrix[targetFrameChildren.Length];
                                                        for (int i3 = 0; i3 < targetFrameChildren.Length; i3++)
                                                        {
                                                            childrenFrameMoveLocalPos[i3] = new Vector3(targetFrameChildren[i3].transformPrev.M41, targetFrameChildren[i3].transformPrev.M42, targetFrameChildren[i3].transformPrev.M43);
                                                            childrenFrameMatrix[i3] = targetFrameChildren[i3].CombinedTransformationMatrix;
                                                        }
                                                    }





                                                    // This is the parent of the first inverse-chain
                                                    // entry. Its base-space position is read here,
                                                    // before the root rewrite, and again after it; the
                                                    // difference becomes a translation correction on the
                                                    // root.
                                                    FrameDerived lastTargetParentFrame = ((FrameDerived)inverseIKChainFrames[0]).parentFrame as FrameDerived;
                                                    Vector3 vParentPos = Vector3.TransformCoordinate(Vector3.Zero, FrameDerived.GetFrameCombineToBaseMarix(lastTargetParentFrame));


                                                    Matrix combinedFrameMatrx = FrameDerived.GetFrameCombineToBaseMarix(targetFrame);
                                                    // subMatrix takes the target's orientation from
                                                    // before the rotations and its current base-space
                                                    // position, so the target keeps the position the IK
                                                    // gave it but regains its old orientation.
                                                    Matrix subMatrix = targetCombinedMatrix;
                                                    subMatrix.M41 = combinedFrameMatrx.M41;
                                                    subMatrix.M42 = combinedFrameMatrx.M42;
                                                    subMatrix.M43 = combinedFrameMatrx.M43;


                                                    Matrix lastTargetFrameMatrix = FrameDerived.GetFrameCombineToRootFrameMarix(targetFrame);
                                                    // The same root-rewrite relation as for the pin
                                                    // frame, here applied to make the target's
                                                    // base-space matrix equal subMatrix.
                                                    targetFrame.character.frameRoot.TransformMatrixPrev = Matrix.Invert(lastTargetFrameMatrix) * subMatrix;



                                                    Vector3 parentPos = Vector3.TransformCoordinate(Vector3.Zero, FrameDerived.GetFrameCombineToBaseMarix(lastTargetParentFrame));

                                                    // The root is shifted by the parent frame's
                                                    // displacement. For example, a position of (0,1,0)
                                                    // before and (0.1,1,0) after moves the root by
                                                    // (−0.1,0,0).
                                                    targetFrame.character.frameRoot.transformPrev.M41 += vParentPos.X - parentPos.X;
                                                    targetFrame.character.frameRoot.transformPrev.M42 += vParentPos.Y - parentPos.Y;
                                                    targetFrame.character.frameRoot.transformPrev.M43 += vParentPos.Z - parentPos.Z;

                                                    // This overload takes the target frame; the full
                                                    // UpdateFrameMatrices runs after the children are
                                                    // rebuilt, and only when there are children.
                                                    targetFrame.character.UpdateFrameMatrices(targetFrame);


                                                    if (targetFrameChildren != null)
                                                    {
                                                        for (int i2 = 0; i2 < targetFrameChildren.Length; i2++)
                                                        {
                                                            // Each child's local matrix is rebuilt from its
                                                            // saved combined matrix and the target's new
                                                            // combined matrix, then its saved local translation
                                                            // is written back.
                                                            targetFrameChildren[i2].transformPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(targetFrameChildren[i2], childrenFrameMatrix[i2], targetFrame.CombinedTransformationMatrix);
                                                            targetFrameChildren[i2].transformPrev.M41 = childrenFrameMoveLocalPos[i2].X;
                                                            targetFrameChildren[i2].transformPrev.M42 = childrenFrameMoveLocalPos[i2].Y;
                                                            targetFrameChildren[i2].transformPrev.M43 = childrenFrameMoveLocalPos[i2].Z;
                                                        }
                                                        targetFrame.character.UpdateFrameMatrices();
                                                    }
                                                }
                                                else
                                                {
                                                    // With an IKCrossFrame set, the target's local
                                                    // matrix is rebuilt from its saved combined matrix
                                                    // and its parent's new one, keeping its local
                                                    // translation, as in the normal solver.
                                                    for (int i2 = 0; i2 < lastIKframes.Count; ++i2)
                                                    {
                                                        FrameDerived nailedMoveFrame = (FrameDerived)lastIKframes[i2];
                                                        Matrix parentTransformMatrix = (Matrix)lastIKRotation[i2];


                                                        Vector3 vMoveStepPosSaved = new Vector3(nailedMoveFrame.TransformMatrixPrev.M41, nailedMoveFrame.TransformMatrixPrev.M42, nailedMoveFrame.TransformMatrixPrev.M43);

                                                        nailedMoveFrame.TransformMatrixPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(nailedMoveFrame, parentTransformMatrix, targetFrame.parentFrame.CombinedTransformationMatrix);

                                                        nailedMoveFrame.transformPrev.M41 = vMoveStepPosSaved.X;
                                                        nailedMoveFrame.transformPrev.M42 = vMoveStepPosSaved.Y;
                                                        nailedMoveFrame.transformPrev.M43 = vMoveStepPosSaved.Z;



                                                    }
                                                    targetFrame.character.UpdateFrameMatrices();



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
        #endregion operationManager



    
    }
}
