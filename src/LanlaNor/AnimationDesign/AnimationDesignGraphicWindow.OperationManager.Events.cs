/*
 * Routes mouse, update and render events from the design window to whichever live operation is
 * current, and drops the mouse and render ones while an animation plays. StartLiveOnOperation is
 * the one place the current operation changes: it stops playback, calls Exit on the old operation
 * and Begin on the new one, then redraws. OnCharacterRemoved takes a character out of the scene,
 * notifies every operation, restarts the current one through StartLiveOnOperation and picks a new
 * selected frame. IsDummyRunNeeded checks whether edited frames touch binding start frames, the
 * pin frame or attach targets at the current time. PinFrame, NailFrame and AttachFrame are
 * operations that highlight the bone under the cursor on plain moves and act on it when clicked.
 */
using System;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class OperationManager
        {
            /// <summary>
            /// Removes a character from the scene and resets selection, the operations that refer
            /// to it, and the time scaler. Returns false when nothing was removed: a null
            /// character, a cancelled save prompt, or a save at the prompt that did not complete.
            /// The checkAttachInfo argument is not read here.
            /// </summary>
            public bool OnCharacterRemoved(Character characterToRemove, bool checkAttachInfo, bool checkSaving)
            {
                if (characterToRemove == null)
                {
                    return false;
                }
                // The save prompt appears only when this is the last character, keys have changed
                // since the last save, and the caller asked for the check. Removing one of several
                // characters never prompts.
                if (graphicWindow.containedCharacters.Count == 1 && graphicWindow.keyChanged && checkSaving)
                {

                    System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.Yes;
                    result = graphicWindow.myMessageBox.Show("The animation has been modified. Do you want to save it?", "Clearing Objects In The Scene",
                        System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);

                    // Cancel returns before anything is touched, so the scene, the selection and
                    // the undo history stay as they were.
                    if (System.Windows.Forms.DialogResult.Cancel == result)
                    {
                        return false;
                    }
                    else if (System.Windows.Forms.DialogResult.Yes == result)
                    {
                        // Choosing Yes saves and then removes the character; when the save does
                        // not complete, the character stays. Choosing No removes it without saving.
                        if (!graphicWindow.SaveAnimation())
                        {
                            return false;
                        }
                    }
                }


                // From here the removal always goes ahead. Selection and time-scaler keys are
                // cleared first, so nothing still points at the removed character's frames.
                graphicWindow.RemoveCharacter(characterToRemove);
                SelectedCharacter = null;
                SelectedFrame = null;
                graphicWindow.timeScaler.ClearKey();
                // The cast requires every entry in operations to be a LiveOnOperation; any other
                // type would throw InvalidCastException.
                foreach (var operation in operations)
                {
                    ((LiveOnOperation)operation).OnSelectedCharacterRemoved(characterToRemove);
                }

                // This restarts the current operation. StartLiveOnOperation(null) exits it and
                // leaves liveOnOperationCurrent null. Passing the saved operation back then
                // differs from null, so the switch condition holds and Begin runs on it again.
                // When nothing was current, temp is null and only the exit pass happens.
                LiveOnOperation temp = liveOnOperationCurrent;
                StartLiveOnOperation(null);
                if (temp != null)
                {
                    StartLiveOnOperation(temp);
                }
                // Begin on the restarted operation can change the selection (AttachFrame.Begin
                // assigns SelectedFrame). The selection and keys are therefore cleared again after
                // the restart.
                SelectedCharacter = null;
                SelectedFrame = null;
                graphicWindow.timeScaler.ClearKey();

                graphicWindow.ResetCharacterNameComboBox();
                ((AnimationDesignForm)graphicWindow.mainForm).cmbxCharacterName.Text = string.Empty;
                // The new selection is the first character with isDesignVisible set, or index 0
                // when none is visible. Example: [hidden A, visible B, visible C] gives B, and
                // SelectedFrame becomes B.frameRoot. With [hidden A, hidden B], A.frameRoot is
                // used. Only SelectedFrame is assigned here.
                if (graphicWindow.containedCharacters.Count > 0)
                {
                    Character newCharacterSelected = null;
                    for (int i = 0; i < graphicWindow.containedCharacters.Count; i++)
                    {
                        if (((Character)graphicWindow.containedCharacters[i]).isDesignVisible)
                        {
                            newCharacterSelected = (Character)graphicWindow.containedCharacters[i];
                            break;
                        }
                    }
                    if (newCharacterSelected == null)
                    {
                        newCharacterSelected = (Character)graphicWindow.containedCharacters[0];
                    }

                    SelectedFrame = newCharacterSelected.frameRoot;
                }
                else
                {
                    // With the scene empty, the animation counts as unmodified and the undo
                    // history is emptied. A later removal therefore skips the save prompt, and no
                    // undo step refers to the removed character.
                    SelectedCharacter = null;
                    graphicWindow.keyChanged = false;
                    graphicWindow.undoRedoManager.Clear();
                }
                return true;
            }


            /// <summary>
            /// Switches the current live operation. Passing null just exits the current one. The
            /// view is redrawn on every call, even when no switch happens.
            /// </summary>
            private void StartLiveOnOperation(LiveOnOperation operation)
            {
                // Playback is stopped first because the mouse and render handlers ignore the
                // operation while IsPlayingAnimation is true.
                if (graphicWindow.IsPlayingAnimation)
                {
                    graphicWindow.IsPlayingAnimation = false;
                }

                // Searches the settings form's operation list by reference. When the target is not
                // found, all of that form's operations are disabled, and this includes a null
                // target unless the list holds null.
                bool operationInList = false;
                foreach (var operationObj in objectAnimationLevelSettingForm.operations)
                {
                    if (((LiveOnOperation)operationObj) == operation)
                    {
                        operationInList = true;
                        break;
                    }
                }
                if (!operationInList)
                {
                    objectAnimationLevelSettingForm.DisableAllOperations();
                }

                // Normally Exit and Begin run only when the target differs from the current
                // operation. setSupportBoneGroup always restarts, and moveObject and
                // rotateBodyOnCurrent restart when they are chosen again. Example: nailFrame to
                // nailFrame does nothing but redraw; moveObject to moveObject runs Exit and then
                // Begin on the same object.
                if ((liveOnOperationCurrent != operation || operation == setSupportBoneGroup ||
                    (liveOnOperationCurrent == moveObject && operation == moveObject) ||
                    (liveOnOperationCurrent == rotateBodyOnCurrent && operation == rotateBodyOnCurrent)))
                {
                    // The operation being left is kept in liveOnOperationPrev and exits before the
                    // new one begins, so its clean-up runs before any Begin.
                    liveOnOperationPrev = liveOnOperationCurrent;
                    if (liveOnOperationPrev != null)
                    {
                        liveOnOperationPrev.Exit();
                    }

                    liveOnOperationCurrent = operation;
                    if (liveOnOperationCurrent != null)
                    {
                        liveOnOperationCurrent.Begin();
                    }
                }

                graphicWindow.UpdateView();
            }

            public void ActivateMoveObjectOperation(Character newSelectedCharacter, System.Collections.ArrayList newCharacters)
            {
                // Re-choosing moveObject always restarts it, so its Begin runs before
                // SetCharacterSelection. The selection passed here is applied after anything Begin
                // resets.
                StartLiveOnOperation(moveObject);
                moveObject.SetCharacterSelection(newSelectedCharacter, newCharacters);
            }
            /// <summary>
            /// Flips the visible flag of the selected character's position-action step at the
            /// current time-scaler reading, then refreshes the view and the step-style UI.
            /// </summary>
            private void SetActionStepVisibility()
            {
                if (selectedCharacter != null)
                {
                    BoneActionStep stepCurrent;
                    int stepCurentIndex;
                    SelectedCharacter.boneAction.positionAction.GetCurrentStep(graphicWindow.timeScaler.currentScaleNum, out stepCurrent, out stepCurentIndex);

                    // When no step is found for the current time, nothing is toggled, but the view
                    // and the style UI are still refreshed.
                    if (stepCurrent != null)
                    {
                        stepCurrent.visible = !stepCurrent.visible;
                    }

                    graphicWindow.UpdateView();
                    graphicWindow.UpdateBoneActionStepStyleUI();
                }
            }


            /// <summary>
            /// The operation sees the release only when no animation is playing. A left release
            /// always calls ClearTemporaryKey, even during playback. The operation handles the
            /// event first, so it can confirm a temporary undo key, as AttachFrame.OnMouseUp does,
            /// before the clear.
            /// </summary>
            public void OnMouseUp(Object sender, System.Windows.Forms.MouseEventArgs e)
            {
                if (!graphicWindow.IsPlayingAnimation)
                {
                    if (liveOnOperationCurrent != null)
                    {
                        liveOnOperationCurrent.OnMouseUp(sender, e);
                    }
                }
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    graphicWindow.undoRedoManager.ClearTemporaryKey();
                }

            }
            public void OnMouseDown(Object sender, System.Windows.Forms.MouseEventArgs e)
            {
                if (!graphicWindow.IsPlayingAnimation)
                {
                    if (liveOnOperationCurrent != null)
                    {
                        liveOnOperationCurrent.OnMouseDown(sender, e);
                    }
                }
            }
            /// <summary>
            /// Moves are also dropped while cursorClerk is active, not only during playback.
            /// </summary>
            public void OnMouseMove(Object sender, System.Windows.Forms.MouseEventArgs e)
            {
                if (!graphicWindow.cursorClerk.active && !graphicWindow.IsPlayingAnimation)
                {
                    if (liveOnOperationCurrent != null &&
                        liveOnOperationCurrent != null)
                    {
                        liveOnOperationCurrent.OnMouseMove(sender, e);
                    }
                }
            }
            public void OnMouseLeave(Object sender, System.EventArgs e)
            {
                if (!graphicWindow.IsPlayingAnimation)
                {
                    if (liveOnOperationCurrent != null)
                    {
                        liveOnOperationCurrent.OnMouseLeave(sender, e);
                    }
                }
            }


            public void EnableUIUpdate()
            {
                if (liveOnOperationCurrent != null)
                {
                    if (liveOnOperationCurrent != null)
                    {
                        liveOnOperationCurrent.EnableUIUpdate();
                    }
                }
            }
            /// <summary>
            /// Update and UpdateUnconditional are not gated by playback, unlike the mouse and
            /// render handlers. They reach the current operation whenever one exists.
            /// </summary>
            public void Update()
            {
                if (liveOnOperationCurrent != null)
                {
                    liveOnOperationCurrent.Update();
                }
            }

            public void UpdateUnconditional()
            {
                if (liveOnOperationCurrent != null)
                {
                    liveOnOperationCurrent.UpdateUnconditional();
                }
            }

            /// <summary>
            /// Only swingSpinFrameSetter is refreshed after undo or redo, and only while it is the
            /// current operation. No other operation is notified from here.
            /// </summary>
            public void UpdateFromUndoRedo()
            {
                if (liveOnOperationCurrent == swingSpinFrameSetter)
                {
                    if (liveOnOperationCurrent != null)
                    {
                        swingSpinFrameSetter.UpdateFromUndoRedo();
                    }
                }
                
            }
            /// <summary>
            /// The current operation's overlay is drawn only while no animation is playing.
            /// </summary>
            public void Render()
            {
                if (!graphicWindow.IsPlayingAnimation)
                {
                    if (liveOnOperationCurrent != null)
                    {
                        liveOnOperationCurrent.Render();
                    }
                }
            }

            /// <summary>
            /// Clears the scaling, parent and swing-spin selection flags and their highlight flags
            /// on every frame of the character, then deselects its frame. A null character is
            /// ignored. isSelectingForpinFrame is not reset here; PinFrame.Exit clears that flag
            /// itself.
            /// </summary>
            private void CleanUpCharacterBoneIndication(Character character)
            {
                if (character != null)
                {
                    foreach (FrameDerived frame in character.allFrames)
                    {
                        frame.designPurposeProperties.isSelectedForScaling = false;
                        frame.designPurposeProperties.isSelectedForScalingHighlight = false;
                        frame.designPurposeProperties.isSelectedForParent = false;
                        frame.designPurposeProperties.isSelectedForParentHighlight = false;
                        frame.designPurposeProperties.isBoneInSwingSpinStyleSeting = false;
                        frame.designPurposeProperties.isBoneInSwingSpinStyleSetingHighlight = false;
                    }
                    character.SelectFrame(null, null);
                }
            }
            /// <summary>
            /// Returns true as soon as one modified frame needs a dummy run; an empty list gives
            /// false. The pin frame comes from the first frame's character at the current time and
            /// is reused for every entry. The character argument is not read.
            /// </summary>
            private bool IsDummyRunNeeded(Character character, System.Collections.ArrayList modifiedFrames)
            {
                bool result = false;
                if (modifiedFrames.Count > 0)
                {
                    FrameDerived pinFrame = ((FrameDerived)modifiedFrames[0]).character.GetEffectivePinFrame(graphicWindow.timeScaler.currentScaleNum);
                    foreach (FrameDerived modifiedFrame in modifiedFrames)
                    {
                        result = IsDummyRunNeeded(modifiedFrame, graphicWindow.timeScaler.currentScaleNum, pinFrame);
                        if (result)
                        {
                            break;
                        }
                    }
                }
                return result;
            }
            /// <summary>
            /// A frame needs a dummy run when it is contained by, or affects, one of the current
            /// step's three binding start frames, or when it affects any step's frameAttachTo that
            /// lies on the same character, across all characters. currentStep is dereferenced
            /// without a check, so a step must exist at timeScaleReading.
            /// </summary>
            public bool IsDummyRunNeeded(FrameDerived modifiedFrame, float timeScaleReading, FrameDerived pinFrame)
            {
                bool result = false;
                BoneActionStep currentStep;
                int currentStepIndex;
                BoneActionStep nextStep;
                int nextStepIndex;
                modifiedFrame.character.boneAction.positionAction.GetCurrentAndNextSteps(timeScaleReading, out currentStep, out currentStepIndex, out nextStep, out nextStepIndex);

                // The three binding checks are skipped for SUPPORT steps. Each check jumps to End
                // on the first match, so later bindings and the attach scan are not evaluated.
                if (currentStep.style != BoneActionStep.Style.SUPPORT)
                {
                    if ((currentStep.firstBindingStartFrame != null && FrameDerived.Contains(currentStep.firstBindingStartFrame, modifiedFrame)) ||
                        IsFrameLAffectFrameR(modifiedFrame, currentStep.firstBindingStartFrame, pinFrame))
                    {
                        result = true;
                        goto End;
                    }
                }

                if (currentStep.style != BoneActionStep.Style.SUPPORT)
                {
                    if ((currentStep.secondBindingStartFrame != null && FrameDerived.Contains(currentStep.secondBindingStartFrame, modifiedFrame)) ||
                        IsFrameLAffectFrameR(modifiedFrame, currentStep.secondBindingStartFrame, pinFrame))
                    {
                        result = true;
                        goto End;
                    }
                }

                if (currentStep.style != BoneActionStep.Style.SUPPORT)
                {
                    if ((currentStep.thirdBindingStartFrame != null && FrameDerived.Contains(currentStep.thirdBindingStartFrame, modifiedFrame)) ||
                        IsFrameLAffectFrameR(modifiedFrame, currentStep.thirdBindingStartFrame, pinFrame))
                    {
                        result = true;
                        goto End;
                    }
                }

                // Scans every step of every character whose boneAction is set. The inner break
                // leaves the step loop, and the result check then leaves the character loop.
                foreach (Character character in graphicWindow.containedCharacters)
                {
                    if (character.boneAction != null)
                    {
                        foreach (BoneActionStep step in character.boneAction.positionAction.steps)
                        {
                            {
                                if (step.frameAttachTo != null && step.frameAttachTo.character == modifiedFrame.character &&
                                (IsFrameLAffectFrameR(modifiedFrame, step.frameAttachTo, pinFrame)))
                                {
                                    result = true;
                                    break;
                                }
                            }
                        }
                        if (result)
                        {
                            break;
                        }
                    }
                }
            End:
                return result;
            }
            /// <summary>
            /// Frames L and R are compared relative to the pin frame, and any null argument gives
            /// false. L affects R when L is R or L is the pin. If L contains the pin, L affects R
            /// unless L also contains R; otherwise L affects R when it contains R. Example: pin P
            /// inside A and B outside A gives true for L=A, R=B. If B is also inside A, the result
            /// is false.
            /// </summary>
            private bool IsFrameLAffectFrameR(FrameDerived frameL, FrameDerived frameR, FrameDerived pinFrame)
            {
                if (frameL != null && frameR != null && pinFrame != null)
                {
                    if (frameL == frameR || frameL == pinFrame)
                    {
                        return true;
                    }
                    if (FrameDerived.Contains(frameL, pinFrame))
                    {
                        if (!FrameDerived.Contains(frameL, frameR))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (FrameDerived.Contains(frameL, frameR))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            /// <summary>
            /// True when the time falls between a step without curve attachment and a next step
            /// with one, or between a curve-attached step and a next step without one. In the
            /// second case the exact time of the current step is excluded. Example: a
            /// curve-attached step at 10 followed by a plain step gives false at 10 and true at 12.
            /// With no next step the result is false.
            /// </summary>
            private bool IsCharacterInBetweenCurveAttachingAndNonCurveAttaching(Character character, int time)
            {
                BoneActionStep currentStep; int currentStepIndex; BoneActionStep nextStep; int nextStepIndex;
                character.boneAction.positionAction.GetCurrentAndNextSteps(time, out currentStep, out currentStepIndex, out nextStep, out nextStepIndex);
                if (nextStep != null)
                {
                    if (currentStep.attachingToCurveFrames == null || currentStep.attachingToCurveFrames.Length == 0)
                    {
                        if (nextStep.attachingToCurveFrames != null && nextStep.attachingToCurveFrames.Length != 0)
                        {
                            return true;
                        }
                    }
                    if (currentStep.attachingToCurveFrames != null && currentStep.attachingToCurveFrames.Length != 0)
                    {
                        if (nextStep.attachingToCurveFrames == null || nextStep.attachingToCurveFrames.Length == 0)
                        {
                            if (time != currentStep.timeScaleReading)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
            public void Dispose()
            {
            }
            #region command methods

            /// <summary>
            /// Operation that moves the character's pin (center bone) to a clicked bone. A plain
            /// mouse move highlights the bone under the cursor, and a left click creates the pin
            /// key.
            /// </summary>
            private class PinFrame : LiveOnOperation
            {
                public PinFrame(AnimationDesignGraphicWindow graphicWindow, AnimationDesignGraphicWindow.OperationManager operationManager)
                    : base(graphicWindow, operationManager)
                {
                    helpKeyString = "Topics/Animation Design/Key Level Setting/Object Bone Control/SetAnimationDesingCenterBone.htm";
                    instructionStrings = new string[]{"Click on the desired bone to make it the center bone of the object."};
                    controlCheckBox = ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.cbxPinBone;
                    controlCbxCheckedImgIndex = 11;
                    controlCbxUnCheckedImgIndex = 10;
                }
                public override bool CanSelectFrameFromTreeView
                {
                    get
                    {
                        return true;
                    }
                }
                /// <summary>
                /// Checks the toolbar box and shows its checked image before the base Begin runs.
                /// </summary>
                public override void Begin()
                {
                    controlCheckBox.Checked = true;
                    controlCheckBox.ImageIndex = controlCbxCheckedImgIndex;

                    base.Begin();
                }
                /// <summary>
                /// Clears the hover highlight on every frame of the last hovered character, so no
                /// frame keeps isSelectingForpinFrame after the operation ends.
                /// </summary>
                public override void Exit()
                {
                    if (prevSelectedFrame != null)
                    {
                        prevSelectedFrame.character.SelectFrame(null, null);
                        foreach (FrameDerived frame in prevSelectedFrame.character.allFrames)
                        {
                            frame.designPurposeProperties.isSelectingForpinFrame = false;
                        }
                        prevSelectedFrame = null;
                    }
                    base.Exit();
                }
                public override void OnMouseMove(Object sender, System.Windows.Forms.MouseEventArgs e)
                {
                    // Only moves with no button held update the hovered bone, so a drag does not
                    // change the target.
                    if (e.Button == System.Windows.Forms.MouseButtons.None)
                    {
                        // The previous character is deselected and its flags cleared before the
                        // new bone is marked, even when the same bone is still under the cursor.
                        // prevSelectedFrame becomes null when nothing is under the cursor, and a
                        // later click then does nothing.
                        FrameDerived frame = operationManager.FindSelectedBoneUnderCursor(null);
                        {
                            if (prevSelectedFrame != null)
                            {
                                prevSelectedFrame.character.SelectFrame(null, null);
                                foreach (FrameDerived characterFrame in prevSelectedFrame.character.allFrames)
                                {
                                    characterFrame.designPurposeProperties.isSelectingForpinFrame = false;
                                }
                            }
                            if (frame != null)
                            {
                                frame.character.SelectFrame(frame, null);
                                frame.designPurposeProperties.isSelectingForpinFrame = true;
                            }
                            prevSelectedFrame = frame;
                        }
                    }
                }
                /// <summary>
                /// A left click acts on the bone remembered from the last move, not on a fresh hit
                /// test. canAdjustView is turned off for that click.
                /// </summary>
                public override void OnMouseDown(Object sender, System.Windows.Forms.MouseEventArgs e)
                {
                    if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        if (prevSelectedFrame != null)
                        {
                            graphicWindow.cursorClerk.canAdjustView = false;
                            OnFrameSelected(prevSelectedFrame);
                        }
                    }

                    base.OnMouseDown(sender, e);
                }

                /// <summary>
                /// Selects the frame, then reads the pin steps around the current time. A key is
                /// made only when no pin step covers this time or that step pins a different frame.
                /// </summary>
                public override void OnFrameSelected(FrameDerived frame)
                {
                    if (frame != null)
                    {
                        operationManager.SelectedFrame = frame;

                        FrameAction frameAction = frame.character.boneAction.frameActionsHashtable[frame] as FrameAction;

                        {
                            PinFrameStep stepPrev;
                            int stepPrevIndex;
                            PinFrameStep stepCurrent;
                            int stepCurrentIndex;
                            PinFrameStep stepNext;
                            int stepNextIndex;
                            frame.character.boneAction.pinFrameObject.GetPrevAndCurrentAndNextStep(graphicWindow.timeScaler.currentScaleNum, out stepPrev, out stepPrevIndex, out stepCurrent, out stepCurrentIndex, out stepNext, out stepNextIndex);

                            // Example: if the current pin step already pins this frame, clicking
                            // it again creates nothing.
                            if (stepCurrent == null || (stepCurrent != null &&
                            ((FrameAction)stepCurrent.frameActionStep.parent).frame != frame))
                            {
                                System.Collections.ArrayList ParentFrameTraining = null;
                                System.Collections.ArrayList framesToRecord = new System.Collections.ArrayList();

                                {
                                    // The chain of frames from the old pin frame to the new one is
                                    // taken from the current step when that step was keyed at an
                                    // earlier time. Otherwise it comes from the previous step, if
                                    // that step pins another frame. With a current step keyed
                                    // exactly now and no qualifying previous step, no chain is
                                    // found.
                                    if (stepCurrent != null && stepCurrent.timeScaleReading != graphicWindow.timeScaler.currentScaleNum)
                                    {
                                        ParentFrameTraining = FrameDerived.FindFrameTrainBetweentTwoFrames(((FrameAction)stepCurrent.frameActionStep.parent).frame, frame);
                                    }
                                    else
                                    {
                                        if (stepPrev != null && ((FrameAction)stepPrev.frameActionStep.parent).frame != frame)
                                        {
                                            ParentFrameTraining = FrameDerived.FindFrameTrainBetweentTwoFrames(((FrameAction)stepPrev.frameActionStep.parent).frame, frame);
                                        }
                                    }
                                }

                                // The new pin frame itself is dropped from the chain; only the
                                // count of the remaining frames is used below.
                                if (ParentFrameTraining != null && ParentFrameTraining.Count > 0)
                                {
                                    foreach (FrameDerived frameInTrain in ParentFrameTraining)
                                    {
                                        if (frameInTrain != frame)
                                        {
                                            framesToRecord.Add(frameInTrain);
                                        }
                                    }
                                }

                                // When frames lie between the old and new pin, key creation is
                                // wrapped in a temporary undo record that is confirmed afterwards,
                                // and the last flag passed is false. Otherwise the key is created
                                // directly with that flag true.
                                if (framesToRecord.Count > 0)
                                {
                                    graphicWindow.RecordTemporaryKeyForUndo(frame.character, "Set center bone");
                                    graphicWindow.CreateFrameActionKey("Set center bone", frame, true, false);
                                    graphicWindow.ConfirmTemporaryKeyRecordForUndo();
                                }
                                else
                                {
                                    graphicWindow.CreateFrameActionKey("Set center bone", frame, true, true);
                                }
                            }
                        }
                    }
                }
                /// <summary>
                /// The index is reset to 0 so the base always returns the single instruction
                /// string.
                /// </summary>
                public override void GetHelpString(int instructionIndexCurrent, out int instructionIndexNew, out string instructionString)
                {
                    instructionStringIndex = 0;
                    base.GetHelpString(instructionIndexCurrent, out instructionIndexNew, out instructionString);

                }
            }

            /// <summary>
            /// Operation that creates or frees a nailing constraint on a bone. A left click acts on
            /// the hovered bone. A middle click, or Ctrl with a left click, on an already nailed
            /// bone also keys the rig frames so the bone keeps its position.
            /// </summary>
            private class NailFrame : LiveOnOperation
            {
                public NailFrame(AnimationDesignGraphicWindow graphicWindow, AnimationDesignGraphicWindow.OperationManager operationManager)
                    : base(graphicWindow, operationManager)
                {
                    helpKeyString = "Topics/Animation Design/Key Level Setting/Object Bone Control/NailBone.htm";
                    instructionStrings = new string[] {"Click on the desired bone to create/free nailing constraint. If to free nailing contraint and want the bone stay in the same position, click middle mouse button on the bone."};
                    controlCheckBox = ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.cbxNailBone;
                    controlCbxCheckedImgIndex = 19;
                    controlCbxUnCheckedImgIndex = 18;
                }
                public override void Begin()
                {
                    controlCheckBox.Checked = true;
                    controlCheckBox.ImageIndex = controlCbxCheckedImgIndex;
                }
                public override void Exit()
                {
                    // Drops the hover highlight and deselects the character of the last hovered
                    // bone before the base Exit runs.
                    if (prevSelectedFrame != null)
                    {
                        prevSelectedFrame.character.SelectFrame(null, null);
                        prevSelectedFrame.designPurposeProperties.isSelectedForScalingHighlight = false;
                        prevSelectedFrame = null;
                    }
                    base.Exit();
                }
                public override void OnMouseUp(Object sender, System.Windows.Forms.MouseEventArgs e)
                {

                    // View adjusting is turned back on for any button release, after a click on a
                    // bone turned it off.
                    graphicWindow.cursorClerk.canAdjustView = true;

                    base.OnMouseUp(sender, e);
                }

                public override void OnMouseDown(Object sender, System.Windows.Forms.MouseEventArgs e)
                {
                    // A left click always reaches OnFrameSelected. A middle click does so only
                    // when the hovered bone's current mark step is nailed, and it asks for fixing
                    // keys.
                    if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        if (prevSelectedFrame != null)
                        {
                            graphicWindow.cursorClerk.canAdjustView = false;
                            OnFrameSelected(prevSelectedFrame, false);
                        }
                    }
                    else if (e.Button == System.Windows.Forms.MouseButtons.Middle && prevSelectedFrame != null)
                    {
                        if (prevSelectedFrame != null && prevSelectedFrame.currentMarkStep != null && prevSelectedFrame.currentMarkStep.isNailed)
                        {
                            graphicWindow.cursorClerk.canAdjustView = false;
                            OnFrameSelected(prevSelectedFrame, true);
                        }
                    }
                    base.OnMouseDown(sender, e);
                }

                /// <summary>
                /// Only button-free moves change the hovered bone. The old character is deselected
                /// only when the cursor leaves it or moves to another character. Within one
                /// character, the new frame is simply selected.
                /// </summary>
                public override void OnMouseMove(Object sender, System.Windows.Forms.MouseEventArgs e)
                {
                    if (e.Button == System.Windows.Forms.MouseButtons.None)
                    {
                        if (prevSelectedFrame != null)
                        {
                            // The old highlight is cleared first, so at most one frame carries
                            // isSelectedForScalingHighlight from this operation.
                            prevSelectedFrame.designPurposeProperties.isSelectedForScalingHighlight = false;
                        }
                        FrameDerived frame = operationManager.FindSelectedBoneUnderCursor(null);
                        if (prevSelectedFrame != null)
                        {
                            if (frame == null || (frame != null && frame.character != prevSelectedFrame.character))
                            {
                                prevSelectedFrame.character.SelectFrame(null, null);
                            }
                        }
                        if (frame != null)
                        {
                            if (prevSelectedFrame != null && frame.character != prevSelectedFrame.character)
                            {
                                prevSelectedFrame.character.SelectFrame(null, null);
                            }
                            frame.character.SelectFrame(frame, null);
                            frame.designPurposeProperties.isSelectedForScalingHighlight = true;
                        }
                        prevSelectedFrame = frame;
                    }

                }

                /// <summary>
                /// Defaults to no fixing keys; holding Ctrl can still turn them on.
                /// </summary>
                public override void OnFrameSelected(FrameDerived frame)
                {
                    OnFrameSelected(frame, false);
                }
                private void OnFrameSelected(FrameDerived frame, bool createFixingFrameKeys)
                {
                    if (frame != null)
                    {

                        // With Ctrl held, a left click on a nailed bone takes the same path as a
                        // middle click.
                        if (operationManager.mainForm.Key_Ctrl_Down)
                        {
                            createFixingFrameKeys = true;
                        }

                        bool needCreateParentsKey = true;
                        // Fixing keys need the frame to be nailed at its current mark step.
                        // FindIKFrames fills frame.ikInfo for the current time. When rigging is
                        // possible, the master, slave and either the fixed frame (center-bone
                        // offset rig) or the control frame are keyed, and parent keys are then
                        // skipped.
                        if (createFixingFrameKeys && frame.currentMarkStep != null && frame.currentMarkStep.isNailed)
                        {
                            Character.FindIKFrames(graphicWindow.timeScaler.currentScaleNum, frame, false);
                            if (frame.ikInfo.canDoRigging)
                            {
                                System.Collections.ArrayList frames = new System.Collections.ArrayList();
                                if (frame.ikInfo.isCenterBoneOffSetRigging)
                                {
                                    frames.Add(frame.ikInfo.masterRigFrame);
                                    frames.Add(frame.ikInfo.slaveRigFrame);
                                    frames.Add(frame.ikInfo.fixedRigFrame);
                                }
                                else
                                {
                                    frames.Add(frame.ikInfo.masterRigFrame);
                                    frames.Add(frame.ikInfo.slaveRigFrame);
                                    frames.Add(frame.ikInfo.controlRigFrame);
                                }

                                graphicWindow.CreateFramesActionKey(frames, true, false);
                                needCreateParentsKey = false;
                            }
                        }

                        // The nail key is created for every non-null frame, after any rig keys,
                        // and the frame becomes the selection.
                        graphicWindow.CreateNailFrameActionKey(frame, needCreateParentsKey);
                        operationManager.SelectedFrame = frame;
                    }
                }
                /// <summary>
                /// Resets the index so the single instruction string is always returned.
                /// </summary>
                public override void GetHelpString(int instructionIndexCurrent, out int instructionIndexNew, out string instructionString)
                {
                    instructionStringIndex = 0;
                    base.GetHelpString(instructionIndexCurrent, out instructionIndexNew, out instructionString);
                }
            }
            private partial class AttachFrame : LiveOnOperation, AnimationDesignGraphicWindow.ISingleInput
            {
                /// <summary>
                /// The motion gizmo drawn on a spline target. A left press while selectedAxisIndex1
                /// is not -1 starts a drag along the curve.
                /// </summary>
                private MotionGismo motionGismo;
                private SlimDX.Matrix gismoMatrix;
                /// <summary>
                /// The bone chosen first as the attaching bone. It is also the character whose
                /// steps are rerun and recorded for undo.
                /// </summary>
                private FrameDerived selectedFrame;
                private FrameDerived attachingTagetFrame;
                /// <summary>
                /// The spline under the cursor. A left click consumes it to create the attach key
                /// and then sets it back to null.
                /// </summary>
                private CurveCharacter underCursorCurveCharacter;
                private CurveCharacter attachingTargetCurveCharacter;
                /// <summary>
                /// Length position along the spline that is passed to CreateKey when a spline is
                /// clicked.
                /// </summary>
                private float selectedCurveLength;
                private float curveAttachingLengethPos;
                /// <summary>
                /// When true at a left release, the pending temporary undo key is confirmed and the
                /// step positions are recomputed.
                /// </summary>
                private bool movedAlongCurve;
                private bool undoRedoKeySet;
                /// <summary>
                /// Borrows the window's stipple line rather than creating one.
                /// </summary>
                private SlimDX.Direct3D9.Line line
                {
                    get
                    {
                        return graphicWindow.line_Stipple_WD2;
                    }
                }

                private bool showInputControl;


                /// <summary>
                /// Default spline position at the origin, with a unit tangent along X.
                /// </summary>
                private SlimDX.Vector3 vCurvePos = SlimDX.Vector3.Zero;
                private SlimDX.Vector3 vCurveTangent = new SlimDX.Vector3(1.0f, 0.0f, 0.0f);
                public AttachFrame(AnimationDesignGraphicWindow graphicWindow, AnimationDesignGraphicWindow.OperationManager operationManager)
                    : base(graphicWindow, operationManager)
                {
                    helpKeyString = "Topics/Animation Design/Key Level Setting/Object Bone Control/AttachBone.htm";
                    instructionStrings = new string[] { "Mouse over the desired bone, left click to select it as attaching bone.", 
                        "Mouse over the desired attaching target bone or spline, left click to assign bone attaching constraint.", 
                        "Mouse over the different attaching target bone or spline, left click to change bone attaching constraint's attching target. \r\nOr Mouse over the attaching target spline, left click to set new attaching position on the spline. \r\nOr mouse over the attaching target bone, left click to free the current attaching constraint. \r\nOr right double click to clear selections.",};
                    // The gizmo is built with the window; its device objects are created in
                    // InitializeDeviceObjects.
                    motionGismo = new MotionGismo(this.operationManager.graphicWindow);
                    controlCheckBox = ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.cbxAttachFrame;
                    controlCbxCheckedImgIndex = 23;
                    controlCbxUnCheckedImgIndex = 22;

                    // The handler is attached in the constructor, so it receives key presses
                    // whether or not this operation is current.
                    this.operationManager.mainForm.KeyDown += new System.Windows.Forms.KeyEventHandler(mainForm_KeyDown);
                }
                public override void InitializeDeviceObjects(SlimDX.Direct3D9.Device device)
                {
                    motionGismo.InitializeDeviceObjects(device);
                    base.InitializeDeviceObjects(device);
                }

                public void mainForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
                {
                    int key = (int)e.KeyData;
                }

                /// <summary>
                /// Clears the selection and resets updateTimeFromStepSave to -1. The same reset
                /// follows each key change, clean-up and curve drag in this class.
                /// </summary>
                public override void Begin()
                {
                    controlCheckBox.Checked = true;
                    controlCheckBox.ImageIndex = controlCbxCheckedImgIndex;
                    operationManager.SelectedFrame = null;

                    updateTimeFromStepSave = -1;
                    graphicWindow.UpdateView();
                }
                /// <summary>
                /// CleanUp runs before the base Exit, so selections are cleared while the operation
                /// still owns them.
                /// </summary>
                public override void Exit()
                {
                    CleanUp();
                    base.Exit();
                }
                public override void OnMouseUp(Object sender, System.Windows.Forms.MouseEventArgs e)
                {
                    // Finishing a drag along a curve confirms the undo key recorded on the left
                    // press. This happens before OperationManager.OnMouseUp clears temporary keys.
                    // DummyRunToSetStepPositions then recomputes the attached character's steps.
                    if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        if (movedAlongCurve)
                        {
                            graphicWindow.ConfirmTemporaryKeyRecordForUndo();
                            movedAlongCurve = false;
                            graphicWindow.DummyRunToSetStepPositions(selectedFrame.character, true);
                            updateTimeFromStepSave = -1;
                            graphicWindow.UpdateView();
                        }
                        undoRedoKeySet = false;
                        graphicWindow.cursorClerk.canAdjustView = true;
                    }
                    base.OnMouseUp(sender, e);
                }


                /// <summary>
                /// A left press is handled in priority order: a hovered gizmo axis on a spline
                /// target starts a drag, then a hovered bone is selected, then a hovered spline
                /// gets an attach key.
                /// </summary>
                public override void OnMouseDown(Object sender, System.Windows.Forms.MouseEventArgs e)
                {
                    if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        // The drag branch records undo against selectedFrame.character, so
                        // selectedFrame must be set whenever a spline target exists.
                        if (attachingTargetCurveCharacter != null && motionGismo.selectedAxisIndex1 != -1)
                        {
                            motionGismo.IsActing = true;
                            graphicWindow.RecordTemporaryKeyForUndo(selectedFrame.character, "Attach bone");
                            graphicWindow.cursorClerk.canAdjustView = false;
                        }
                        else if (prevSelectedFrame != null)
                        {
                            graphicWindow.cursorClerk.canAdjustView = false;

                            // prevSelectedFrame is cleared after use, so the next click needs a
                            // new hover before it can select a bone.
                            OnFrameSelected(prevSelectedFrame);
                            prevSelectedFrame = null;
                        }
                        else if (underCursorCurveCharacter != null)
                        {
                            graphicWindow.cursorClerk.canAdjustView = false;
                            // Creates the attach key on the clicked spline at selectedCurveLength,
                            // forgets the spline and refreshes the operation at once.
                            CreateKey(selectedFrame, true, null, underCursorCurveCharacter, selectedCurveLength, false);
                            underCursorCurveCharacter = null;
                            updateTimeFromStepSave = -1;
                            Update();
                        }
                    }
                    else if (e.Button == System.Windows.Forms.MouseButtons.Right && graphicWindow.cursorClerk.mouseRightBtnDoubleClicked)
                    {
                        CleanUp();
                        updateTimeFromStepSave = -1;
                        Update();
                    }
                    base.OnMouseDown(sender, e);
                }
            }
            #endregion
        }
    }
}
