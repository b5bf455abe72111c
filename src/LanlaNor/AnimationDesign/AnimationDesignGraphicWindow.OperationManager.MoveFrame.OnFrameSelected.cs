/*
 * Handles the bone-moving tool of the animation designer: choosing which frame a click selects,
 * working out how a move will act on it, applying single-bone moves and keeping the gizmo and
 * input controls in step. SelectFrame picks one of four methods (single, cascade, rigging, or an
 * IK chain that is also stored as rigging). It fills the shared fields targetFrame, IKEndFrame,
 * pinFrame, the chain lists and the rig frames, and marks the affected frames with
 * isSelectedForScaling. FindIKEndFrame and FindRiggingFrames supply the chain and rig data. Update
 * reads that state each tick to place the gizmo and pick the acting frame, and Render draws the IK
 * line.
 */
using System;
using System.Collections;

using LanlaNor;
using SlimDX.Direct3D9;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class OperationManager
        {
            public partial class MoveFrame : LiveOnOperation
            {
                #region Move processing
                /// <summary>
                /// Moves one bone either through the gizmo or by taking the translation of the
                /// bone's current matrix. When FreeChild is on, it then rewrites local matrices so
                /// the children, the root and the bone's own parent-relative placement keep the
                /// world pose they had before the move. All "before" values are captured first,
                /// because the move and UpdateFrameMatrices overwrite them.
                /// </summary>
                void MoveSingleBone(FrameDerived chosenFrame, bool throuGismo, bool usingInput)
                {
                    // These are the direct child bones whose world matrices are recorded below.
                    // The children array and the record list share indices, so entry i of the list
                    // belongs to prevTargetFrameChildren[i].
                    FrameDerived[] prevTargetFrameChildren = FrameDerived.FindDirectChildBoneFrames(chosenFrame, true);

                    // Matrix is a struct, so each Add stores the value as it is now. Later matrix
                    // updates do not change the recorded value.
                    ArrayList combinedChildrenMatRecord = new ArrayList();
                    if (prevTargetFrameChildren != null)
                    {
                        foreach (FrameDerived _frame in prevTargetFrameChildren)
                        {
                            combinedChildrenMatRecord.Add(_frame.CombinedTransformationMatrix);
                        }
                    }

                    // Kept so a move of a non-root bone can put the root's local matrix back
                    // afterwards.
                    Matrix prevFrameRootMat = chosenFrame.character.frameRoot.TransformMatrixPrev;
                    // A parentless bone uses Identity here. The restore at the end of the method
                    // only runs when a parent exists, so that Identity value never reaches it.
                    Matrix prevParnetCombinedMatrix = Matrix.Identity;
                    if (chosenFrame.parentFrame != null) prevParnetCombinedMatrix = chosenFrame.parentFrame.CombinedTransformationMatrix;
                    // The gizmo path reads either typed input or cursor motion. The restore path
                    // reads neither; it only copies the bone's current translation.
                    if (throuGismo)
                    {
                        moveSingleBoneThroughGismo(usingInput);
                    }
                    else MoveSingleBoneByRestore(chosenFrame);

                    //这个强制更新，解决一次再启用“保持子对象的交互方向”不起作用的问题
                    chosenFrame.character.UpdateFrameMatrices();

                    //更新子对象的位置，使保持移动前的效果
                    if (operationManager.mainForm.moveBoneControl.FreeChild)
                    {
                        // Each child gets a new local matrix, solved from its recorded world
                        // matrix and its parent's new world matrix. The child therefore stays
                        // where it was in world space although its parent moved.
                        if (combinedChildrenMatRecord.Count > 0)
                        {
                            for (int i = 0; i < combinedChildrenMatRecord.Count; i++)
                            {
                                FrameDerived frame = prevTargetFrameChildren[i];
                                frame.TransformMatrixPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(frame, (Matrix)combinedChildrenMatRecord[i], frame.parentFrame.CombinedTransformationMatrix);
                            }
                        }
                        // When the root itself is the moved bone, this is skipped; otherwise the
                        // root's move would be undone.
                        if (chosenFrame != chosenFrame.character.frameRoot) chosenFrame.character.frameRoot.TransformMatrixPrev = prevFrameRootMat;
                        if (chosenFrame.parentFrame != null)
                        {
                            // Solves the bone's local matrix against the parent's world matrix
                            // from before the move. Any change to the parent's world matrix in
                            // between does not carry over into the bone.
                            chosenFrame.TransformMatrixPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(chosenFrame, chosenFrame.CombinedTransformationMatrix, prevParnetCombinedMatrix);
                        }
                        //这里一定要更新，否则sic键盘移动的扰动会跑到控制器上，因为后面的更新gismo选择的不是扰动而是邻近骨骼
                        if (FrameDerived.Contains(chosenFrame, motionGismo.pinnedFrame) && chosenFrame != motionGismo.pinnedFrame) chosenFrame.character.UpdateFrameMatrices();
                    }
                    //为生成相应的组合位置矩阵，使在附件物体绑定在骨骼上时候，反应自动移动
                    graphicWindow.UpdateEngagedCharactersMatrices(this.operationManager.SelectedCharacter);
                }

                /// <summary>
                /// Pushes one move step into the gizmo. The gizmo applies the offset itself, and
                /// canUpdate is set so the next Update refreshes it.
                /// </summary>
                void moveSingleBoneThroughGismo(bool usingInput)
                {
                    motionGismo.moveOnStaticAxis = moveOnStaticAxis;
                    Vector3 vOffset;
                    // Typed input (vMoveInput) is used as a world vector as it stands. Cursor
                    // motion is a screen-space vector that the gizmo first converts into world
                    // space.
                    if (usingInput) vOffset = vMoveInput;
                    else vOffset = motionGismo.GetWorldSpaceMovedVector(graphicWindow.cursorClerk.GetCursorMovedScreenVector());
                    // moveOnStaticAxis is copied to the gizmo first, so this call uses the current
                    // axis mode.
                    motionGismo.OnWorldSpaceMoveNew(vOffset);
                    motionGismo.canUpdate = true;
                }

                /// <summary>
                /// Keeps the rotation and scale part of TransformMatrixPrev and only replaces its
                /// translation row with that of TransformationMatrix.
                /// </summary>
                void MoveSingleBoneByRestore(FrameDerived chosenFrame)
                {
                    Matrix mat = chosenFrame.TransformMatrixPrev;
                    // SlimDX matrices are row-major, so M41, M42 and M43 hold the X, Y and Z
                    // translation.
                    mat.M41 = chosenFrame.TransformationMatrix.M41;
                    mat.M42 = chosenFrame.TransformationMatrix.M42;
                    mat.M43 = chosenFrame.TransformationMatrix.M43;
                    chosenFrame.TransformMatrixPrev = mat;
                }
                #endregion

                #region Frame select

                /// <summary>
                /// A normal frame pick is a full selection, not indication only.
                /// </summary>
                public override void OnFrameSelected(FrameDerived frame)
                {
                    SelectFrame(frame, false);
                }

                /// <summary>
                /// Has two modes. In IK-end or cascade-stop setup mode, a click toggles a per-bone
                /// flag and the normal selection is cleared. Otherwise the frame becomes
                /// targetFrame and the move method and highlights are chosen. With indicationOnly,
                /// the highlights and cascade display are still worked out, but method is left
                /// alone, the target and rig fields are cleared at the end, and operationManager is
                /// not told.
                /// </summary>
                void SelectFrame(FrameDerived frameToSelect, bool indicationOnly = false)
                {
                    // In either setup mode the current bone selection is cleared, so only the
                    // flagged bones show as highlighted.
                    if (settingIKEndBones || settingCascadStopBones)
                    {
                        if (targetFrame != null)
                        {
                            // Only the target character's highlights are cleared here.
                            // SelectFrame(null, null) leaves no selected frame on that character.
                            targetFrame.character.DeselecteScaleFrames(targetFrame.character.frameRoot, false);
                            targetFrame.character.SelectFrame(null, null);
                        }
                        if (operationManager.SelectedCharacter != null)
                        {
                            if (settingIKEndBones)
                            {
                                // A click on a bone of another character is ignored for toggling.
                                // The highlight loop still runs.
                                if (frameToSelect != null && frameToSelect.character == operationManager.SelectedCharacter)
                                {
                                    frameToSelect.isIKEndBone = !frameToSelect.isIKEndBone;
                                }
                                // Every bone flagged as an IK end on the selected character is
                                // highlighted, including ones flagged earlier. The display
                                // therefore lists the whole set, not just the last click.
                                foreach (FrameDerived frame in operationManager.SelectedCharacter.allFrames)
                                {
                                    if (frame.isIKEndBone) frame.designPurposeProperties.isSelectedForScaling = true;
                                }
                            }
                            else if (settingCascadStopBones)
                            {
                                if (targetFrame != null)
                                {
                                    // The pinned frame cannot carry a cascade, so nothing happens
                                    // when it is the target.
                                    FrameDerived pinnedFrame = operationManager.FindCurrentEffectivePinFrame(targetFrame.character);
                                    if (targetFrame != pinnedFrame)
                                    {
                                        if (frameToSelect != null)
                                        {
                                            // Returns the frames covered by the cascade from the
                                            // target toward the acting frame. A toggle only counts
                                            // for frames in that list.
                                            ArrayList cascadIndicationRecord = BonePoserOp.ShowCascadeRotationIndication_Static(targetFrame, motionGismo.actingFrame, -1,
                                                operationManager.FindCurrentEffectivePinFrame(targetFrame.character),
                                                false, false, true);
                                            if (cascadIndicationRecord.Contains(frameToSelect)) frameToSelect.isCascadStopBone = !frameToSelect.isCascadStopBone;
                                            // The acting frame and the target can never be cascade
                                            // stops, so a toggle on either of them is reset at
                                            // once.
                                            if (frameToSelect == motionGismo.actingFrame) frameToSelect.isCascadStopBone = false;
                                            if (frameToSelect == targetFrame) frameToSelect.isCascadStopBone = false;
                                        }
                                        // Draws the cascade indication again so the changed stop
                                        // flags show. This happens even when nothing was clicked.
                                        BonePoserOp.ShowCascadeRotationIndication_Static(targetFrame, motionGismo.actingFrame, -1,
                                            pinnedFrame,
                                            false, true);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Selection state is only rebuilt when the target changes, on a null pick,
                        // or for indication. A repeated click on the current target keeps its
                        // method, chains and rig frames and only reaches the SelectedFrame update
                        // below.
                        if (indicationOnly || targetFrame != frameToSelect || frameToSelect == null)
                        {
                            //没有注释这个clear没有2D缩放了，怀疑副具体问题加回，这会引起局部操作矩阵的刷新
                            IKEndFrame = null;
                            IKCrossFrame = null;
                            pinFrame = null;
                            normalIKChainFrames = null;
                            inverseIKChainFrames = null;
                            // Rig frames are kept when the same frame is re-indicated. The IK data
                            // above is cleared either way.
                            if (targetFrame != frameToSelect)
                            {
                                masterRigFrame = null;
                                slaveRigFrame = null;
                                fixedRigFrame = null;
                                controlRigFrame = null;
                            }

                            // The default method. The branches below raise it to cascade or
                            // rigging.
                            method = Methods.single;

                            // The old highlights on both the previous and the current character
                            // are cleared before the new target is set. This way a switch between
                            // characters leaves no stale marks.
                            if (prevSelectedFrame != null) prevSelectedFrame.character.DeselecteScaleFrames(prevSelectedFrame.character.frameRoot, false);
                            if (targetFrame != null)
                            {
                                targetFrame.character.DeselecteScaleFrames(targetFrame.character.frameRoot, false);
                                targetFrame.character.SelectFrame(null, null);
                            }

                            // This is assigned before the branches below, which all read
                            // targetFrame rather than frameToSelect.
                            targetFrame = frameToSelect;
                            if (targetFrame != null)
                            {
                                targetFrame.character.SelectFrame(targetFrame, null);
                            }

                            // While a frame is being moved along a curve, only the target is
                            // highlighted, and the method stays single.
                            if (movingAttachingToCurveFrame)
                            {
                                targetFrame.designPurposeProperties.isSelectedForScaling = true;
                            }
                            else if (targetFrame != null)
                            {
                                // The toolbar style decides the branch. Cascade style and
                                // single-bone style skip the IK and rigging search; the automatic
                                // mode runs it.
                                if (operationManager.mainForm.moveBoneControl.CascadeStyle)
                                {
                                    if (!indicationOnly)
                                    {
                                        method = Methods.cascade;

                                        BonePoserOp.ShowCascadeRotationIndication_Static(targetFrame, motionGismo.actingFrame, motionGismo.selectedAxisIndex1,
                                            operationManager.FindCurrentEffectivePinFrame(targetFrame.character),
                                            false, true);
                                    }
                                    targetFrame.designPurposeProperties.isSelectedForScaling = true;
                                }
                                else if (operationManager.mainForm.moveBoneControl.SingleBoneStyle)
                                {
                                    if (!indicationOnly)
                                    {
                                        method = Methods.single;
                                    }
                                    targetFrame.designPurposeProperties.isSelectedForScaling = true;
                                }
                                else
                                {
                                    // Holding Shift at selection time is stored here. Render reads
                                    // it to draw the IK line in orange instead of white.
                                    forceIK = operationManager.mainForm.Key_Shift_Down;

                                    // This fills all five IK fields in one call. If no end frame
                                    // is found, both chain lists come back null.
                                    FindIKEndFrame(frameToSelect, out IKEndFrame, out IKCrossFrame,
                                        out pinFrame,
                                        out normalIKChainFrames, out inverseIKChainFrames);
                                    // Holding Ctrl discards any IK chain found above, so the
                                    // rigging or single-bone path below is used.
                                    if (operationManager.mainForm.Key_Ctrl_Down)
                                    {
                                        IKEndFrame = null;
                                        IKCrossFrame = null;
                                        pinFrame = null;
                                        normalIKChainFrames = null;
                                        inverseIKChainFrames = null;
                                    }
                                    // Rigging is only tried when no IK chain applies. If rigging
                                    // also fails, the method falls back to single.
                                    if (IKEndFrame == null)
                                    {
                                        candoRigging = FindRiggingFrames(targetFrame);
                                        if (candoRigging)
                                        {
                                            if (!indicationOnly)
                                            {
                                                method = Methods.rigging;
                                            }
                                            // Each rig frame's local translation (row 4 of
                                            // TransformMatrixPrev) is stored as a starting
                                            // position for the rigging move.
                                            if (masterRigFrame != null) masterRigFramePos = new Vector3(masterRigFrame.TransformMatrixPrev.M41, masterRigFrame.TransformMatrixPrev.M42, masterRigFrame.TransformMatrixPrev.M43);
                                            if (slaveRigFrame != null) slaveRigFramePos = new Vector3(slaveRigFrame.TransformMatrixPrev.M41, slaveRigFrame.TransformMatrixPrev.M42, slaveRigFrame.TransformMatrixPrev.M43);
                                            if (fixedRigFrame != null) fixedRigFramePos = new Vector3(fixedRigFrame.TransformMatrixPrev.M41, fixedRigFrame.TransformMatrixPrev.M42, fixedRigFrame.TransformMatrixPrev.M43);
                                            if (controlRigFrame != null) controlRigFramePos = new Vector3(controlRigFrame.TransformMatrixPrev.M41, controlRigFrame.TransformMatrixPrev.M42, controlRigFrame.TransformMatrixPrev.M43);
                                            if (!animationRefreshed)
                                            {
                                                animationRefreshed = true;
                                            }

                                            // FindRiggingFrames returned true, and these lines use
                                            // the master, slave and control frames without a null
                                            // check. The code therefore expects all three to be
                                            // set whenever candoRigging is true.
                                            masterRigFrame.designPurposeProperties.isSelectedForScaling = true;
                                            slaveRigFrame.designPurposeProperties.isSelectedForScaling = true;
                                            // The control frame is highlighted only when its
                                            // current mark step is nailed, or when HalfFreeChild
                                            // is on.
                                            if ((controlRigFrame.currentMarkStep != null && controlRigFrame.currentMarkStep.isNailed)
                                                || operationManager.mainForm.moveBoneControl.HalfFreeChild) controlRigFrame.designPurposeProperties.isSelectedForScaling = true;
                                            // The target bone itself is highlighted only in
                                            // center-bone-offset rigging without a direction
                                            // constraint. In every other rigging case it shows as
                                            // unselected.
                                            if (isCenterBoneOffSetRigging && !TargetFrameDirConstraint) targetFrame.designPurposeProperties.isSelectedForScaling = true;
                                            else targetFrame.designPurposeProperties.isSelectedForScaling = false;
                                        }
                                        else
                                        {
                                            if (!indicationOnly)
                                            {
                                                method = Methods.single;
                                            }
                                            targetFrame.designPurposeProperties.isSelectedForScaling = true;
                                        }
                                    }
                                    else
                                    {
                                        // An IK chain selection is stored as Methods.rigging. The
                                        // rig frames are cleared so that no rigging data is left
                                        // over from an earlier selection.
                                        if (!indicationOnly)
                                        {
                                            method = Methods.rigging;
                                        }

                                        masterRigFrame = null;
                                        slaveRigFrame = null;
                                        fixedRigFrame = null;
                                        controlRigFrame = null;
                                        candoRigging = false;

                                        // The normal chain runs from the target's parent up to the
                                        // end frame, and all of it is highlighted.
                                        if (normalIKChainFrames != null)
                                        {
                                            foreach (FrameDerived frame in normalIKChainFrames)
                                            {
                                                frame.designPurposeProperties.isSelectedForScaling = true;
                                            }
                                        }
                                        // The inverse chain is highlighted except for its last
                                        // entry. With a direction constraint and no cross frame,
                                        // the parent of its first entry is highlighted too, since
                                        // Render starts the IK line there.
                                        if (inverseIKChainFrames != null && inverseIKChainFrames.Count > 0)
                                        {
                                            foreach (FrameDerived frame in inverseIKChainFrames)
                                            {
                                                frame.designPurposeProperties.isSelectedForScaling = true;
                                            }
                                            ((FrameDerived)inverseIKChainFrames[inverseIKChainFrames.Count - 1]).designPurposeProperties.isSelectedForScaling = false;
                                            if (TargetFrameDirConstraint && IKCrossFrame == null)
                                            ((FrameDerived)inverseIKChainFrames[0]).parentFrame.designPurposeProperties.isSelectedForScaling = true;
                                        }
                                        // In IK mode the target bone is the driven end, so it is
                                        // not highlighted.
                                        targetFrame.designPurposeProperties.isSelectedForScaling = false;
                                    }
                                }
                            }
                        }

                        // An indication must not leave a live selection behind. The target, the
                        // curve and the master and slave rig frames are reset, and the manager is
                        // not told.
                        if (indicationOnly)
                        {
                            targetFrame = null;
                            curveCharacter = null;
                            masterRigFrame = null;
                            slaveRigFrame = null;
                        }
                        else operationManager.SelectedFrame = frameToSelect;//---》监视manager里的selectframe，然后通知receiver（设计器的骨骼控制）
                    }
                    UpdateView();
                }
                /// <summary>
                /// This is a thin wrapper. Character.FindIKFrames fills the four rig frame fields
                /// and isCenterBoneOffSetRigging for the current time step and the HalfFreeChild
                /// setting. Its return value tells whether rigging is possible.
                /// </summary>
                bool FindRiggingFrames(FrameDerived underCursorFrame)
                {
                    bool ret = Character.FindIKFrames(graphicWindow.timeScaler.currentScaleNum, underCursorFrame, operationManager.mainForm.moveBoneControl.HalfFreeChild,
                        out masterRigFrame, out slaveRigFrame, out fixedRigFrame, out controlRigFrame, out isCenterBoneOffSetRigging);

                    return ret;
                }
                /// <summary>
                /// Builds the IK chain from the picked frame to an IK end bone, relative to the
                /// pinned frame at the current time. It first looks for a common ancestor of frame
                /// and pin. If there is none, it walks up from frame (the normal chain). If there
                /// is one, it walks from the ancestor down toward the pin (the inverse chain).
                /// Without an end frame, both chain lists come back null.
                /// </summary>
                void FindIKEndFrame(FrameDerived frame, out FrameDerived endFrame, out FrameDerived crossFrame,
                    out FrameDerived currentPinFrame,
                    out ArrayList normalChainFrames, out ArrayList inverseChainFrames)
                {
                    endFrame = null;
                    crossFrame = null;
                    normalChainFrames = new ArrayList();
                    inverseChainFrames = new ArrayList();
                    // The pin is taken from the timeline's current step, so the chain can differ
                    // from key to key.
                    currentPinFrame = frame.character.GetEffectivePinFrame(graphicWindow.timeScaler.currentScaleNum);

                    // Selecting the pinned frame itself gives no chain.
                    if (frame != null && frame != currentPinFrame)
                    {
                        FrameDerived commonAncester = null;
                        // Case: the frame is an ancestor of the pin. The walk goes up from the
                        // pin; if it reaches a frame whose parent is the picked frame, the common
                        // ancestor is set. With a direction constraint it is that child on the
                        // path; without one it is the picked frame itself.
                        if (currentPinFrame != null && currentPinFrame.parentFrame != null)
                        {
                            FrameDerived[] frameDirectChildren = FrameDerived.FindDirectChildBoneFrames(frame, false);
                            if (frameDirectChildren != null)
                            {
                                // The loop stops at the root, because that frame has no parent. A
                                // pin outside the frame's subtree therefore leaves commonAncester
                                // null.
                                for (FrameDerived _frame = currentPinFrame; _frame.parentFrame != null; _frame = _frame.parentFrame)
                                {
                                    if (_frame.parentFrame == frame)
                                    {
                                        if (TargetFrameDirConstraint) commonAncester = _frame;
                                        else commonAncester = frame;
                                        break;
                                    }
                                }
                            }
                        }

                        // This counts how many bones were added to the chains. Both the normal
                        // walk and the inverse walk add to it, so a short normal walk counts
                        // toward the inverse walk's limit.
                        int ikStepsRecord = 0;
                        if (commonAncester == null)
                        {
                            FrameDerived _frame;
                            // Walks up from the picked frame. It stops on reaching the pin's
                            // child, a branch point shared with the pin, or an IK end bone.
                            for (_frame = frame; _frame.parentFrame != null; _frame = _frame.parentFrame)
                            {
                                if (_frame.parentFrame == currentPinFrame) break;
                                else
                                {
                                    if (currentPinFrame != null && currentPinFrame.parentFrame != null)
                                    {
                                        // Only a parent with more than one child bone can be where
                                        // the path to the pin branches off. It becomes both the
                                        // common ancestor and crossFrame.
                                        FrameDerived[] commonAncesterChildren = FrameDerived.FindDirectChildBoneFrames(_frame.parentFrame, false);
                                        if (commonAncesterChildren != null && commonAncesterChildren.Length > 1)
                                        {
                                            for (FrameDerived _frame1 = currentPinFrame; _frame1.parentFrame != null; _frame1 = _frame1.parentFrame)
                                            {
                                                if (_frame1.parentFrame == _frame.parentFrame)
                                                {
                                                    commonAncester = _frame.parentFrame;
                                                    crossFrame = commonAncester;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    if (commonAncester != null) break;

                                    // An end bone closes the chain only after at least two bones
                                    // were added. Example: frame → A → B → C, with C flagged. A
                                    // and B are added (steps 1, 2), then C becomes endFrame, so
                                    // the chain is [A, B, C]. If B were flagged instead, steps
                                    // would be 1 and there would be no end frame.
                                    if (_frame.parentFrame.isIKEndBone)
                                    {
                                        if (ikStepsRecord <= 1) break;
                                        endFrame = _frame.parentFrame;
                                        normalChainFrames.Add(_frame.parentFrame);
                                        break;
                                    }
                                    normalChainFrames.Add(_frame.parentFrame);
                                    ikStepsRecord++;
                                }
                            }
                        }
                        // Collects the frames from the pin up to the frame just below the common
                        // ancestor. It then goes through them top-down, so the inverse chain runs
                        // from the ancestor side toward the pin.
                        if (commonAncester != null)
                        {
                            ArrayList _inverseChainFrames = new ArrayList();
                            FrameDerived _frame;
                            // If the loop reaches the root without meeting the ancestor, the root
                            // itself is never added, because the loop stops at the parentless
                            // frame.
                            for (_frame = currentPinFrame; _frame.parentFrame != null; _frame = _frame.parentFrame)
                            {
                                _inverseChainFrames.Add(_frame);
                                if (_frame.parentFrame == commonAncester) break;
                            }
                            // Goes from the entry nearest the ancestor (highest index) down toward
                            // the pin (index 0).
                            for (int i = _inverseChainFrames.Count - 1; i > -1; i--)
                            {
                                FrameDerived _frame1 = (FrameDerived)_inverseChainFrames[i];
                                inverseChainFrames.Add(_frame1);
                                ikStepsRecord++;
                                if (_frame1.isIKEndBone)
                                {
                                    // The flagged bone only ends the chain when more than two
                                    // steps have been counted in total and a frame below it
                                    // exists.
                                    if (ikStepsRecord <= 2 || i <= 0) break;
                                    // Here the end frame is the entry after the flagged bone in
                                    // pin direction, not the flagged bone itself, and it is
                                    // appended as the chain's last entry.
                                    endFrame = (FrameDerived)_inverseChainFrames[i-1];
                                    inverseChainFrames.Add(endFrame);
                                    break;
                                }
                            }
                        }
                    }
                    // With no end frame the partial chains are dropped, so callers can use null to
                    // mean no IK.
                    if (endFrame == null)
                    {
                        normalChainFrames = null;
                        inverseChainFrames = null;
                    }
                }
                #endregion

                #region IOperation method rewrite
                /// <summary>
                /// Runs every tick. When the timeline step changes, it refreshes the method and the
                /// highlight of the curve-attachment lead. It then places the gizmo for the target,
                /// finds the acting frame and sets which input control is shown.
                /// updateTimeFromStepSave holds the last step processed.
                /// </summary>
                public override void Update()
                {
                    // While playback runs, the saved step is set to -1. After playback stops, the
                    // first tick then always counts as a step change and refreshes everything.
                    if (graphicWindow.isPlayingAnimation)
                    {
                        updateTimeFromStepSave = -1;
                    }
                    else if (updateTimeFromStepSave != graphicWindow.timeScaler.currentScaleNum)
                    {
                        // This refresh only runs once per new time step, not on every frame.
                        UpdateMethod();

                        // The old lead highlight is cleared first, so at most one curve-lead frame
                        // is highlighted.
                        if (highlightedCurveAttchingLeadFrame != null)
                        {
                            highlightedCurveAttchingLeadFrame.designPurposeProperties.isSelectedForScalingHighlight = false;
                            highlightedCurveAttchingLeadFrame = null;
                        }
                        if (this.operationManager.selectedCharacter != null)
                        {
                            CurveCharacter curveChar;
                            FrameDerived[] attachingFrames;
                            // If the selected character is attached to a curve at this step, its
                            // first attaching frame is highlighted as the lead.
                            if (BoneAction.IsAttachingToCurveCharacter(this.operationManager.selectedCharacter, graphicWindow.timeScaler.currentScaleNum, out curveChar, out attachingFrames))
                            {
                                highlightedCurveAttchingLeadFrame = attachingFrames[0];
                                highlightedCurveAttchingLeadFrame.designPurposeProperties.isSelectedForScalingHighlight = true;
                            }
                        }
                    }
                    // With a target, the gizmo follows either the curve point or the bone. Without
                    // one, the gizmo is disabled and the manager's selection is cleared.
                    if (targetFrame != null)
                    {
                        if (movingAttachingToCurveFrame)
                        {
                            Vector3 pos, fwd;
                            // Takes the position and the forward direction on the curve at the
                            // target's stored curve position. The gizmo is then built there, not
                            // on the bone.
                            curveCharacter.GetPoint(0, targetFrame.curveAttachingPosition, true, out pos, out fwd);
                            Matrix finalMat = Matrix.Translation(pos);
                            // The gizmo's X axis is turned onto the curve direction. The cross
                            // product with X gives the turning axis and the angle between the two
                            // gives the amount.
                            Vector3 dir1 = Vector3.Cross(new Vector3(1, 0, 0), fwd);
                            // If fwd is parallel to X, the cross product is zero and there is no
                            // axis. In that case no rotation is applied and the gizmo only gets
                            // the translation.
                            if (dir1 != Vector3.Zero)
                            {
                                float ang = My3DUtil.GetAngleBetweenTwoVectors(new Vector3(1, 0, 0), fwd);
                                finalMat = Matrix.RotationAxis(dir1, ang) * finalMat;
                            }
                            motionGismo.Update(finalMat, targetFrame.character == graphicWindow.GetCamera(graphicWindow.SelectedPresentTargetIndex));
                        }
                        else
                        {
                            // The gizmo needs the pin to decide whether the move acts on the pin's
                            // side of the hierarchy.
                            FrameDerived currentPinnedFrame = operationManager.FindCurrentEffectivePinFrame(targetFrame.character);
                            motionGismo.pinnedFrame = currentPinnedFrame;
                            FrameDerived actingFrame = targetFrame;
                            if (currentPinnedFrame != null)
                            {
                                // When FrameDerived.Contains reports the pin under the target,
                                // moving the target has to move the root. In that case the acting
                                // frame is the target's child on the branch that leads to the pin.
                                if (FrameDerived.Contains(targetFrame, currentPinnedFrame))
                                {
                                    motionGismo.isFrameRootAffected = true;
                                    if (currentPinnedFrame != targetFrame)
                                    {
                                        motionGismo.isMovingPinnedFrame = false;
                                        // Goes through the target's child list, first child then
                                        // siblings, until the child whose subtree holds the pin.
                                        // Because Contains was true for the target, such a child
                                        // is expected to exist.
                                        actingFrame = (FrameDerived)targetFrame.FirstChild;
                                        while (!FrameDerived.Contains(actingFrame, currentPinnedFrame))
                                        {
                                            actingFrame = (FrameDerived)actingFrame.Sibling;
                                        }
                                    }
                                    else motionGismo.isMovingPinnedFrame = true;
                                }
                                else
                                {
                                    motionGismo.isMovingPinnedFrame = false;
                                    motionGismo.isFrameRootAffected = false;
                                }
                            }
                            else if (actingFrame == actingFrame.character.frameRoot)
                            {
                                // With no pin, moving the root counts as moving the pinned frame.
                                // For any other bone it does not.
                                motionGismo.isMovingPinnedFrame = true;
                            }
                            else motionGismo.isMovingPinnedFrame = false;

                            // The rigging and cascade flags come from the method SelectFrame
                            // chose. The cascade flag is only passed while scrMat is null.
                            motionGismo.Update(targetFrame,
                                targetFrame.character == graphicWindow.GetCamera(graphicWindow.SelectedPresentTargetIndex),
                                false, method == Methods.rigging, method == Methods.cascade && scrMat == null, gismoOrientStyle, scrMat);
                            motionGismo.actingFrame = actingFrame;

                            ReferenceMatrix boneSelectionMat;
                            // If the transform manager has a bone selection matrix, it overrides
                            // where the gizmo sits and is also copied into MatTransform.
                            if ((boneSelectionMat = graphicWindow.modelDesigner.transformManager.GetBoneSelectionMatrix()) != null)
                            {
                                graphicWindow.modelDesigner.transformManager.MatTransform = boneSelectionMat.matrix;//----------提示用
                                motionGismo.Update(boneSelectionMat.matrix);
                            }
                        }

                        // The single-value input is shown only while a frame moves along a curve.
                        // On a time step change it is filled with the frame's curve position.
                        if (movingAttachingToCurveFrame)
                        {
                            showInputControl = true;//注意还有Present，会更新
                            if (!graphicWindow.IsPlayingAnimation && updateTimeFromStepSave != graphicWindow.timeScaler.currentScaleNum)
                                PresentValue(targetFrame.curveAttachingPosition);
                        }
                        else
                        {
                            showInputControl = false;
                        }
                    }
                    else
                    {
                        // With no target the gizmo is turned off and updated with a null frame.
                        // The manager's SelectedFrame is only cleared when set, so listeners are
                        // not notified again each tick.
                        showInputControl = false;

                        motionGismo.canUpdate = false;
                        motionGismo.IsActing = false;
                        motionGismo.Update(null, false, false, false, false, gismoOrientStyle);
                        if (operationManager.SelectedFrame != null)
                        {
                            operationManager.SelectedFrame = null;//通过operationmanager的方法是你的选择通知到外面去---》manager里监视selectframe性，然后通知receiver（设计器的骨骼控制）
                        }
                    }
                    // This is saved last, after the step-change checks above, so both checks
                    // within this tick see the old step.
                    if (!graphicWindow.isPlayingAnimation && updateTimeFromStepSave != graphicWindow.timeScaler.currentScaleNum)
                        updateTimeFromStepSave = graphicWindow.timeScaler.currentScaleNum;
                }
                /// <summary>
                /// Draws the IK line from the target, or from the start of the inverse chain, to
                /// IKEndFrame. This is skipped in the two flag-setting modes. The target's position
                /// is shown as well.
                /// </summary>
                public override void Render()
                {
                    if (targetFrame != null)
                    {
                        if (!settingIKEndBones && !settingCascadStopBones)
                        {
                            if (IKEndFrame != null)
                            {
                                // Orange marks a chain picked while Shift was held (forceIK).
                                // White marks a plain automatic chain.
                                int clr = forceIK ? System.Drawing.Color.Orange.ToArgb() : System.Drawing.Color.White.ToArgb();
                                Vector3 pos0 = Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix);
                                // In an inverse-only chain, the line starts where the chain
                                // starts. With a direction constraint, that is the parent of the
                                // first inverse entry; otherwise it is that entry, the same frame
                                // SelectFrame highlighted.
                                if (inverseIKChainFrames != null && inverseIKChainFrames.Count > 0 && IKCrossFrame == null)
                                {
                                    if (TargetFrameDirConstraint) pos0 = Vector3.TransformCoordinate(Vector3.Zero, ((FrameDerived)inverseIKChainFrames[0]).parentFrame.CombinedTransformationMatrix);
                                    else pos0 = Vector3.TransformCoordinate(Vector3.Zero, ((FrameDerived)inverseIKChainFrames[0]).CombinedTransformationMatrix);
                                }
                                Vector3 pos1 = Vector3.TransformCoordinate(Vector3.Zero, IKEndFrame.CombinedTransformationMatrix);
                                // The depth buffer is cleared so the line is drawn over the model
                                // rather than hidden by it.
                                graphicWindow.ClearZBuffer();
                                line.Begin();
                                Character.DrawLineFrom2PointsCliping(line, clr, graphicWindow, pos0, pos1, Matrix.Identity);
                                line.End();
                            }
                        }
                        // The target's transformPrev value is shown on every render while a target
                        // exists.
                        PresentPosition(targetFrame.transformPrev);
                    }
                }
                /// <summary>
                /// Picking another character drops the bone selection, its highlights and the
                /// curve-lead highlight. The base handler runs in every case.
                /// </summary>
                public override void OnCharacterSelected(Character character)
                {
                    if (targetFrame != null)
                     {
                         // Picking the target's own character again keeps the bone selection.
                         if (targetFrame.character != character)
                         {
                             targetFrame.character.DeselecteScaleFrames(targetFrame.character.frameRoot, false);
                             targetFrame.character.SelectFrame(null, null);
                             targetFrame = null;
                             prevSelectedFrame = null;
                             motionGismo.selectedFrame = null;
                             if (highlightedCurveAttchingLeadFrame != null)
                             {
                                 highlightedCurveAttchingLeadFrame.designPurposeProperties.isSelectedForScalingHighlight = false;
                                 highlightedCurveAttchingLeadFrame = null;
                             }
                             animationRefreshed = false;
                         }
                     }
                    base.OnCharacterSelected(character);
                }
                /// <summary>
                /// If the removed character owns the target, the selection fields are cleared. No
                /// highlights are reset here and the base handler is not called.
                /// </summary>
                public override void OnSelectedCharacterRemoved(Character characterToRemove)
                {
                    if (targetFrame != null)
                    {
                        if (targetFrame.character == characterToRemove)
                        {
                            targetFrame = null;
                            prevSelectedFrame = null;
                            motionGismo.selectedFrame = null;
                            animationRefreshed = false;
                        }
                    }
                }
                /// <summary>
                /// Adds nothing to the base help text.
                /// </summary>
                public override void GetHelpString(int instructionIndexCurrent, out int instructionIndexNew, out string instructionString)
                {
                    base.GetHelpString(instructionIndexCurrent, out instructionIndexNew, out instructionString);
                }

                #endregion

                #region SingleInput
                /// <summary>
                /// Shows a value in the main form's single-value input control.
                /// </summary>
                public void PresentValue(float val)
                {
                    operationManager.mainForm.singleInputControl.PresentValue(val);
                }
                /// <summary>
                /// Sets the target's curve position from the input. A new attach-to-curve key is
                /// created at the clamped value, the keys and the view are refreshed, and the value
                /// is shown again. It returns false in every case.
                /// </summary>
                public bool ApplyValue(float val)
                {
                    if (graphicWindow.CurrentOperation == this && movingAttachingToCurveFrame)
                    {
                        float _val = val;
                        // Negative values become 0.
                        if (_val < 0) _val = 0;
                        // Values above 1 wrap around. For example 1.25 becomes 0.25 and 2.0
                        // becomes 0, while exactly 1 stays 1.
                        if (_val > 1) _val %= 1;
                        if (targetFrame != null && movingAttachingToCurveFrame)//这个条件一定要和进入moveattching时候的一样！！！
                        {
                            // The operation is recorded under the name "Move object on spline".
                            graphicWindow.CreateActionAttachingToCurveKey(targetFrame.character, null, false, false, null, _val, false, true, true, "Move object on spline");

                            graphicWindow.timeScaler.SetKeys();
                            graphicWindow.UpdateView();
                            PresentValue(_val);
                        }
                    }
                    // The result does not say whether the value was applied.
                    return false;
                }
                /// <summary>
                /// Reads the flag that Update sets. It is true only while a frame moves along a
                /// curve.
                /// </summary>
                public bool SingleInputControlVisible()
                {
                    return showInputControl;
                }
                #endregion

                #region Move control


                /// <summary>
                /// X, Y and Z use axis indices 0, 1 and 2 in MoveOnAxis.
                /// </summary>
                public void MoveOnX(float amount)
                {
                    MoveOnAxis(amount, 0);
                }

                public void MoveOnY(float amount)
                {
                    MoveOnAxis(amount, 1);
                }

                public void MoveOnZ(float amount)
                {
                    MoveOnAxis(amount, 2);
                }
                /// <summary>
                /// The move control and the single-value input are never shown together. The move
                /// control is shown whenever the curve input is hidden.
                /// </summary>
                public bool MoveControlVisible()
                {
                    return (!showInputControl);
                }
                #endregion
            }
        }
    }
}
