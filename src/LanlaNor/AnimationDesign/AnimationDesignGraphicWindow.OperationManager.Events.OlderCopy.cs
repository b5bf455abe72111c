/*
 * Routes editor input, per-frame updates and rendering to the one tool operation that is currently
 * live, and switches tools through StartLiveOnOperation, which exits the old operation before
 * beginning the new one. Every LiveOnOperation registers itself with the manager when it is built,
 * so manager-wide actions such as character removal can reach all of them. Each operation
 * remembers the frame that was selected when it exited and restores it on the next Begin if it
 * still belongs to the selected character. The bone-picking tools (center bone, nailing and
 * attaching to a spline) track the bone under the cursor on mouse move and turn a left click into
 * key creation. Helper checks decide whether an edit to some frames reaches other bound or
 * attached frames.
 */
using System;
using SlimDX;
using SlimDX.Direct3D9;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LanlaNor;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The Graphical UI for Game Character Animation Design work.
    /// </summary>
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class OperationManager
        {
            #region - Update -

            /// <summary>
            /// Removes a character from the scene and then rebuilds the selection and the live
            /// operation around the characters that remain. It returns false without removing
            /// anything when characterToRemove is null, or when the save prompt is cancelled or the
            /// save fails. It returns true once the removal and the reselection are done.
            /// </summary>
            public bool OnCharacterRemoved(Character characterToRemove, bool checkAttachInfo, bool checkSaving)
            {
                if (characterToRemove == null)
                {
                    return false;
                }

                // The save prompt appears only when the character being removed is the last one in
                // the scene, keys have changed, and the caller asked for the check. With two or
                // more characters present, removal never prompts.
                if (graphicWindow.containedCharacters.Count == 1 && graphicWindow.keyChanged)
                {
                    if (checkSaving)
                    {
                        DialogResult result = graphicWindow.myMessageBox.Show("The animation has been modified. Do you want to save it?", "Clearing Objects In The Scene", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        // Cancel leaves the scene untouched. Yes saves first, and a failed save
                        // also aborts the removal. No falls through, so the edits are dropped when
                        // the character goes.
                        if (DialogResult.Cancel == result)
                        {
                            return false; //do nothing
                        }
                        else
                        {
                            if (DialogResult.Yes == result)
                            {
                                if (!graphicWindow.SaveAnimation())
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }

                graphicWindow.RemoveCharacter(characterToRemove);

                // Selection and time keys are cleared before the operations are notified, so no
                // operation handles the removal while it still points at a frame of the removed
                // character.
                SelectedCharacter = null;
                SelectedFrame = null;
                graphicWindow.timeScaler.ClearKey();

                // Every registered operation is told about the removal, not just the live one,
                // because the LiveOnOperation constructor adds each instance to this list.
                foreach (OperationManager.LiveOnOperation operation in operations)
                {
                    operation.OnSelectedCharacterRemoved(characterToRemove as Character);
                }

                // Switching to null and back forces an Exit followed by a fresh Begin on the same
                // operation. A plain restart would not do this for most operations, because
                // StartLiveOnOperation skips a request for the operation that is already current.
                // Afterwards liveOnOperationPrev is null, because the second call finds nothing
                // current to exit.
                LiveOnOperation liveOnOperationOld = liveOnOperationCurrent;
                StartLiveOnOperation(null);
                if (liveOnOperationOld != null)
                {
                    StartLiveOnOperation(liveOnOperationOld);
                }

                // The reset is repeated because the restarted operation's Begin may have put back
                // a remembered frame.
                SelectedCharacter = null;
                SelectedFrame = null;
                graphicWindow.timeScaler.ClearKey();

                graphicWindow.ResetCharacterNameComboBox();
                ((AnimationDesignForm)graphicWindow.mainForm).cmbxCharacterName.Text = string.Empty;

                // The new selection is the root frame of the first design-visible character, or of
                // the first character when none is visible. For example, with the remaining
                // characters [hidden, visible, visible], index 1 is chosen.
                if (graphicWindow.containedCharacters.Count > 0)
                {
                    Character character = null;
                    for (int i = 0; i < graphicWindow.containedCharacters.Count; ++i)
                    {
                        if (((Character)graphicWindow.containedCharacters[i]).isDesignVisible)
                        {
                            character = graphicWindow.containedCharacters[i] as Character;
                            break;
                        }
                    }

                    if (character == null)
                    {
                        character = graphicWindow.containedCharacters[0] as Character;
                    }

                    SelectedFrame = character.frameRoot as FrameDerived;
                }
                else
                {
                    // With the scene empty, the modified flag and the undo history are cleared, so
                    // the next removal or close raises no save prompt.
                    SelectedCharacter = null;

                    graphicWindow.keyChanged = false;
                    graphicWindow.undoRedoManager.Clear();
                }

                return true;
            }

            #region - Operations -

            /// <summary>
            /// Makes the given operation live, or leaves no operation live when given null. Any
            /// animation playback is stopped first. The parameter-settings form turns off all of
            /// its own operations unless the requested one is in its list.
            /// </summary>
            private void StartLiveOnOperation(LiveOnOperation operation)
            {
                if (graphicWindow.IsPlayingAnimation)
                {
                    graphicWindow.IsPlayingAnimation = false;
                }

                bool objectAnimationLevelSettingFormIsContainedOperation = false;
                foreach (OperationManager.LiveOnOperation parameterSettingFormOperation in objectAnimationLevelSettingForm.operations)
                {
                    if (parameterSettingFormOperation == operation)
                    {
                        objectAnimationLevelSettingFormIsContainedOperation = true;
                        break;
                    }
                }
                if (!objectAnimationLevelSettingFormIsContainedOperation)
                {
                    objectAnimationLevelSettingForm.DisableAllOperations();
                }

                // The switch happens when the requested operation differs from the current one. It
                // also happens when setSupportBoneGroup is requested, and when moveObject or
                // rotateBodyOnCurrent is requested while it is already current. For example,
                // asking for pinFrame while pinFrame is live runs no Exit or Begin, and the call
                // only redraws the view.
                if (liveOnOperationCurrent != operation || operation == setSupportBoneGroup ||
                    (liveOnOperationCurrent == moveObject && operation == moveObject) ||
                    (liveOnOperationCurrent == rotateBodyOnCurrent && operation == rotateBodyOnCurrent))
                {
                    // The old operation exits before the new one begins, so Exit can save its
                    // selected frame into prevSelectedFrame before the new Begin changes the
                    // selection.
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
            /// <summary>
            /// The operation is started before the selection is handed over, so moveObject's Begin
            /// cannot overwrite the characters passed in here.
            /// </summary>
            public void ActivateMoveObjectOperation(Character newSelectedCharacter, ArrayList newCharacters)
            {
                StartLiveOnOperation(moveObject);
                moveObject.SetCharacterSelection(newSelectedCharacter, newCharacters);
            }

            /// <summary>
            /// Flips the visible flag of the selected character's position step at the current
            /// time. It does nothing when no character is selected or no step is found. The view
            /// and the step-style controls are refreshed only when a character is selected.
            /// </summary>
            private void SetActionStepVisibility()
            {
                if (selectedCharacter != null)
                {
                    BoneActionStep firstBoneActionStep;
                    int firstBoneActionStepIndex;
                    SelectedCharacter.boneAction.positionAction.GetCurrentStep((float)graphicWindow.timeScaler.currentScaleNum, out firstBoneActionStep, out firstBoneActionStepIndex);
                    if (firstBoneActionStep != null)
                    {
                        firstBoneActionStep.visible = !firstBoneActionStep.visible;
                    }

                    graphicWindow.UpdateView();
                    graphicWindow.UpdateBoneActionStepStyleUI();
                }
            }
            #endregion
            #region - Events Handling -
            /// <summary>
            /// Mouse events reach the live operation only while no animation is playing. A
            /// left-button release clears the temporary undo key whether or not the event was
            /// forwarded, so a drag that started before playback still leaves no pending temporary
            /// key.
            /// </summary>
            public void OnMouseUp(object sender, MouseEventArgs e)
            {
                if (!graphicWindow.IsPlayingAnimation && liveOnOperationCurrent != null)
                {
                    liveOnOperationCurrent.OnMouseUp(sender, e);
                }

                if (e.Button == MouseButtons.Left)
                {
                    graphicWindow.undoRedoManager.ClearTemporaryKey();
                }
            }

            public void OnMouseDown(object sender, MouseEventArgs e)
            {
                if (!graphicWindow.IsPlayingAnimation && liveOnOperationCurrent != null)
                {
                    liveOnOperationCurrent.OnMouseDown(sender, e);
                }
            }

            /// <summary>
            /// Moves are dropped while cursorClerk is active, in addition to the playback and null
            /// checks that the other mouse handlers use.
            /// </summary>
            public void OnMouseMove(object sender, MouseEventArgs e)
            {
                if (!graphicWindow.cursorClerk.active)
                {
                    if (!graphicWindow.IsPlayingAnimation && liveOnOperationCurrent != null)
                    {
                        liveOnOperationCurrent.OnMouseMove(sender, e);
                    }
                }
            }

            public void OnMouseLeave(object sender, EventArgs e)
            {
                if (!graphicWindow.IsPlayingAnimation && liveOnOperationCurrent != null)
                {
                    liveOnOperationCurrent.OnMouseLeave(sender, e);
                }
            }

            /// <summary>
            /// Resets the live operation's cached update time so that its next Update refreshes the
            /// UI.
            /// </summary>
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
            public void Update()
            {
                if (liveOnOperationCurrent != null)
                {
                    liveOnOperationCurrent.Update();
                }
            }
            /// <summary>
            /// Unlike Update, this clears the operation's saved update time before calling its
            /// Update.
            /// </summary>
            public void UpdateUnconditional()
            {
                if (liveOnOperationCurrent != null)
                {
                    liveOnOperationCurrent.UpdateUnconditional();
                }
            }

            /// <summary>
            /// Only the swing/spin frame setter is told about undo and redo here. Any other live
            /// operation gets no call.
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
            public void Render()
            {
                if (!graphicWindow.IsPlayingAnimation && liveOnOperationCurrent != null)
                {
                    liveOnOperationCurrent.Render();
                }
            }
            #endregion
            #region - Misc -
            /// <summary>
            /// Clears the scaling, parent and swing/spin selection flags, together with their
            /// highlight flags, on every frame of the character, then clears its frame selection. A
            /// null character is ignored.
            /// </summary>
            private void CleanUpCharacterBoneIndication(Character character)
            {
                if (character != null)
                {
                    foreach (FrameDerived aFrame in character.allFrames)
                    {
                        aFrame.designPurposeProperties.isSelectedForScaling = false;
                        aFrame.designPurposeProperties.isSelectedForScalingHighlight = false;
                        aFrame.designPurposeProperties.isSelectedForParent = false;
                        aFrame.designPurposeProperties.isSelectedForParentHighlight = false;
                        aFrame.designPurposeProperties.isBoneInSwingSpinStyleSeting = false;
                        aFrame.designPurposeProperties.isBoneInSwingSpinStyleSetingHighlight = false;
                    }

                    character.SelectFrame(null, null);
                }
            }

            /// <summary>
            /// Returns true as soon as any modified frame needs a dummy run. An empty list returns
            /// false. The pin frame is looked up once, at the current time-scale reading, from the
            /// character of the first modified frame, and it is shared by every check in the loop.
            /// </summary>
            private bool IsDummyRunNeeded(Character character, ArrayList modifiedFrames)
            {
                bool isDummyRunNeeded = false;

                if (modifiedFrames.Count > 0)
                {
                    FrameDerived pinFrame = (modifiedFrames[0] as FrameDerived).character.GetEffectivePinFrame((float)graphicWindow.timeScaler.currentScaleNum);
                    foreach (FrameDerived modifiedFrame in modifiedFrames)
                    {
                        isDummyRunNeeded = this.IsDummyRunNeeded(modifiedFrame, (float)graphicWindow.timeScaler.currentScaleNum, pinFrame);
                        if (isDummyRunNeeded)
                        {
                            break;
                        }
                    }
                }

                return isDummyRunNeeded;
            }

            /// <summary>
            /// Decides whether changing modifiedFrame at the given time reaches a frame that
            /// another binding or attachment depends on. The first part reads the current position
            /// step of the frame's own character. The second part scans the position steps of every
            /// character in the scene.
            /// </summary>
            public bool IsDummyRunNeeded(FrameDerived modifiedFrame, float timeScaleReading, FrameDerived pinFrame)
            {
                bool isDummyRunNeeded = false;

                BoneActionStep firstBoneActionStep;
                int firstBoneActionStepIndex;
                BoneActionStep secondBoneActionStep;
                int secondBoneActionStepIndex;
                modifiedFrame.character.boneAction.positionAction.GetCurrentAndNextSteps(timeScaleReading, out firstBoneActionStep, out firstBoneActionStepIndex, out secondBoneActionStep, out secondBoneActionStepIndex);

                // Each binding start frame (first, second, third) of a defined-style step is
                // checked the same way. The check is true if that start frame contains the
                // modified frame, or if the modified frame affects the start frame as judged
                // against the pin frame.
                if (firstBoneActionStep.style != BoneActionStep.Style.undefined)
                {
                    if ((firstBoneActionStep.firstBindingStartFrame != null) &&
                        (FrameDerived.Contains(firstBoneActionStep.firstBindingStartFrame, modifiedFrame)))
                    {
                        return true;
                    }
                    else if (this.IsFrameLAffectFrameR(modifiedFrame, firstBoneActionStep.firstBindingStartFrame, pinFrame))
                    {
                        return true;
                    }
                }
                if (firstBoneActionStep.style != BoneActionStep.Style.undefined)
                {
                    if ((firstBoneActionStep.secondBindingStartFrame != null) &&
                        (FrameDerived.Contains(firstBoneActionStep.secondBindingStartFrame, modifiedFrame)))
                    {
                        return true;
                    }
                    else if (this.IsFrameLAffectFrameR(modifiedFrame, firstBoneActionStep.secondBindingStartFrame, pinFrame))
                    {
                        return true;
                    }
                }
                if (firstBoneActionStep.style != BoneActionStep.Style.undefined)
                {
                    if ((firstBoneActionStep.thirdBindingStartFrame != null) &&
                        (FrameDerived.Contains(firstBoneActionStep.thirdBindingStartFrame, modifiedFrame)))
                    {
                        return true;
                    }
                    else if (this.IsFrameLAffectFrameR(modifiedFrame, firstBoneActionStep.thirdBindingStartFrame, pinFrame))
                    {
                        return true;
                    }
                }

                // Steps that attach to a frame of the modified frame's own character count as
                // well, even when the step belongs to another character. The scan stops at the
                // first match.
                foreach (Character character in graphicWindow.containedCharacters)
                {
                    if (character.boneAction != null)
                    {
                        foreach (BoneActionStep boneActionStep in character.boneAction.positionAction.steps)
                        {
                            if ((boneActionStep.frameAttachTo != null) &&
                                (boneActionStep.frameAttachTo.character == modifiedFrame.character) &&
                                this.IsFrameLAffectFrameR(modifiedFrame, boneActionStep.frameAttachTo, pinFrame))
                            {
                                isDummyRunNeeded = true;
                                break;
                            }
                        }

                        if (isDummyRunNeeded)
                        {
                            break;
                        }
                    }
                }

                return isDummyRunNeeded;
            }

            /// <summary>
            /// Judges, relative to the pin frame, whether a change to frameL carries over to
            /// frameR. It is false when any argument is null, and true when frameL is frameR or is
            /// the pin frame itself. When frameL contains the pin, it affects frameR only if it
            /// does not also contain frameR. Otherwise it affects frameR only if it contains it.
            /// For example, if frameL contains both the pin and frameR, the result is false.
            /// </summary>
            private bool IsFrameLAffectFrameR(FrameDerived frameL, FrameDerived frameR, FrameDerived pinFrame)
            {
                if ((frameL != null) && (frameR != null) && (pinFrame != null))
                {
                    if ((frameL == frameR) || (frameL == pinFrame))
                    {
                        return true;
                    }
                    else
                    {
                        if (FrameDerived.Contains(frameL, pinFrame))
                        {
                            if (!FrameDerived.Contains(frameL, frameR))
                            {
                                return true;
                            }
                        }
                        else if (FrameDerived.Contains(frameL, frameR))
                        {
                            return true;
                        }
                    }
                }

                return false;

            }
            
            /// <summary>
            /// Check if the character has given time moved in between curve
            /// attaching frame and non curve attaching frame, for instance,
            /// an object equipped with attaching to curve information is animating
            /// and its frame is arriving at the target spline frame, but before it
            /// completely arrival, it has aready switched its key from attaching to
            /// curve setting to normal setting. In this cause, the IsCharacterInBetweenCurveAttachingAndNonCurveAttaching
            /// will return true
            /// </summary>
            /// <param name="character"></param>
            /// <returns></returns>
            private bool IsCharacterInBetweenCurveAttachingAndNonCurveAttaching(Character character, int time)
            {
                BoneActionStep currentBoneActionStep;
                int currentBoneActionStepIndex;
                BoneActionStep nextBoneActionStep;
                int nextBoneActionStepIndex;
                character.boneAction.positionAction.GetCurrentAndNextSteps((float)time, out currentBoneActionStep, out currentBoneActionStepIndex, out nextBoneActionStep, out nextBoneActionStepIndex);

                // Without a next step there is no transition to be inside, so the result is false.
                if (nextBoneActionStep != null)
                {
                    // Example: the current step has no curve frames and the next step has some, so
                    // the result is true at any time between the two steps.
                    if (currentBoneActionStep.attachingToCurveFrames == null ||
                        currentBoneActionStep.attachingToCurveFrames.Length == 0)
                    {
                        if (nextBoneActionStep.attachingToCurveFrames != null &&
                            nextBoneActionStep.attachingToCurveFrames.Length > 0)
                        {
                            return true;
                        }
                    }
                    // Example: the current step at reading 20 has curve frames and the next step
                    // has none. Time 30 returns true, while time 20 returns false, because at its
                    // own key the step is exactly reached and not between states.
                    if (currentBoneActionStep.attachingToCurveFrames != null &&
                            currentBoneActionStep.attachingToCurveFrames.Length > 0)
                    {
                        if (nextBoneActionStep.attachingToCurveFrames == null ||
                            nextBoneActionStep.attachingToCurveFrames.Length == 0)
                        {
                            if (time != currentBoneActionStep.timeScaleReading)
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }
            #endregion
            #endregion
            #region - Implement IDisposable -

            public void Dispose()
            {
            }
            #endregion
            #region - LiveOnOperation -
            public partial class LiveOnOperation : BaseLiveOnOperation
            {
                /// <summary>
                /// Assigning a control makes a click on it activate this operation. Each assignment
                /// adds another Click handler.
                /// </summary>
                protected Control ControlGroupBox
                {
                    set
                    {
                        value.Click += new EventHandler(OnConrolGroupBox_Click);
                        controlGroupBox = value;
                    }
                }
                /// <summary>
                /// The check skips a restart when this operation is already live.
                /// StartLiveOnOperation would otherwise exit and begin moveObject,
                /// rotateBodyOnCurrent and setSupportBoneGroup again.
                /// </summary>
                private void OnConrolGroupBox_Click(object sender, EventArgs e)
                {
                    if (operationManager.liveOnOperationCurrent != this)
                    {
                        operationManager.StartLiveOnOperation(this);
                    }
                }

                public virtual bool CanExit
                {
                    get
                    {
                        return canExit;
                    }
                }

                /// <summary>
                /// The base operation does not take frame picks from the tree view. PinFrame
                /// overrides this to accept them.
                /// </summary>
                public virtual bool CanSelectFrameFromTreeView
                {
                    get
                    {
                        return false;
                    }
                }

                /// <summary>
                /// Registering in operationManager.operations is what lets manager-wide events,
                /// such as character removal, reach this operation.
                /// </summary>
                public LiveOnOperation(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager)
                    :
                    base(graphicWindow)
                {
                    updateTimeFromStepSave = -1;
                    canExit = true;

                    this.operationManager = operationManager;
                    this.operationManager.operations.Add(this);
                }
                /// <summary>
                /// Clears the selected character's frame selection, then restores the frame
                /// remembered at the last Exit only if it belongs to the currently selected
                /// character. Otherwise nothing is left selected.
                /// </summary>
                public override void Begin()
                {
                    if (operationManager.selectedCharacter != null)
                    {
                        operationManager.selectedCharacter.SelectFrame(null);
                    }

                    operationManager.SelectedFrame = null;
                    if (prevSelectedFrame != null)
                    {
                        if (prevSelectedFrame.character == operationManager.selectedCharacter)
                        {
                            operationManager.SelectedFrame = prevSelectedFrame;
                        }
                    }
                    if (operationManager.SelectedFrame != null)
                    {
                        operationManager.SelectedFrame.character.SelectFrame(operationManager.SelectedFrame);
                    }
                }
                /// <summary>
                /// The base exit runs first, then the current selection is saved for the next
                /// Begin, then the character's selection is cleared. Because this save runs last, a
                /// subclass that clears prevSelectedFrame before calling base.Exit still ends up
                /// holding the manager's selected frame.
                /// </summary>
                public override void Exit()
                {
                    base.Exit();

                    prevSelectedFrame = operationManager.SelectedFrame;
                    if (operationManager.selectedCharacter != null)
                    {
                        operationManager.selectedCharacter.SelectFrame(null);
                    }
                }

                /// <summary>
                /// A right-button double click clears the selection. Subclasses call this after
                /// their own left-click and middle-click handling.
                /// </summary>
                public override void OnMouseDown(object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Right)
                    {
                        if (graphicWindow.cursorClerk.mouseRightBtnDoubleClicked)
                        {
                            if (operationManager.SelectedFrame != null)
                            {
                                operationManager.SelectedFrame.character.SelectFrame(null);
                                operationManager.SelectedFrame = null;
                            }
                        }
                    }
                }

                public virtual void EnableUIUpdate()
                {
                    updateTimeFromStepSave = -1;
                }
                /// <summary>
                /// Also drops the saved current step, which EnableUIUpdate and UpdateUnconditional
                /// leave in place.
                /// </summary>
                public void ResetUpdateTimeFromStep()
                {
                    currentStepSave = null;
                    updateTimeFromStepSave = -1;
                }
                public void UpdateUnconditional()
                {

                    updateTimeFromStepSave = -1;
                    Update();
                }
                public virtual void Update()
                {
                }

                public virtual void OnFrameSelected(FrameDerived frame)
                {
                }

                internal virtual void OnUndoRedo()
                {
                }

            }

            /// <summary>
            /// This the Pin operation combobox fitered
            /// </summary>
            private class PinFrame : LiveOnOperation
            {
                /// <summary>
                /// The center-bone tool also takes bone picks from the tree view, which route to
                /// OnFrameSelected.
                /// </summary>
                public override bool CanSelectFrameFromTreeView
                {
                    get
                    {
                        return true;
                    }
                }

                public PinFrame(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager)
                    :
                    base(graphicWindow, operationManager)
                {
                    // The tool has a single instruction, which GetHelpString always selects.
                    helpKeyString = "Topics/Animation Design/Key Level Setting/Object Bone Control/SetAnimationDesingCenterBone.htm";

                    instructionStrings = new string[]
                         {
                            "Click on the desired bone to make it the center bone of the object."
                         };

                    controlCheckBox = (graphicWindow.mainForm as AnimationDesignForm).animationMainControl.cbxPinBone;
                    controlCbxCheckedImgIndex = 11;
                    controlCbxUnCheckedImgIndex = 10;
                }

                /// <summary>
                /// The checkbox is set before base.Begin restores the remembered frame.
                /// </summary>
                public override void Begin()
                {
                    controlCheckBox.Checked = true;
                    controlCheckBox.ImageIndex = controlCbxCheckedImgIndex;
                    base.Begin();
                }

                /// <summary>
                /// Here prevSelectedFrame is the bone under the cursor. Its character's pin-hover
                /// flags are cleared before base.Exit replaces it with the manager's selected
                /// frame.
                /// </summary>
                public override void Exit()
                {
                    if (prevSelectedFrame != null)
                    {
                        prevSelectedFrame.character.SelectFrame(null);
                        foreach (FrameDerived bone in prevSelectedFrame.character.allFrames)
                        {
                            bone.designPurposeProperties.isSelectingForpinFrame = false;
                        }
                        prevSelectedFrame = null;
                    }

                    base.Exit();
                }

                /// <summary>
                /// Hover tracking runs only while no button is held. The previous bone's character
                /// loses its selection and its pin-hover flags on all frames, and then the bone
                /// under the cursor, if any, is selected and flagged.
                /// </summary>
                public override void OnMouseMove(object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.None)
                    {
                        FrameDerived mouseOverBone = operationManager.FindSelectedBoneUnderCursor();

                        if (prevSelectedFrame != null)
                        {
                            prevSelectedFrame.character.SelectFrame(null);
                            foreach (FrameDerived bone in prevSelectedFrame.character.allFrames)
                            {
                                bone.designPurposeProperties.isSelectingForpinFrame = false;
                            }
                        }

                        if (mouseOverBone != null)
                        {
                            mouseOverBone.character.SelectFrame(mouseOverBone);
                            mouseOverBone.designPurposeProperties.isSelectingForpinFrame = true;
                        }

                        prevSelectedFrame = mouseOverBone;
                    }
                }

                /// <summary>
                /// A left click picks the hovered bone. View adjustment is turned off for this
                /// press so the click is not also taken as a view drag.
                /// </summary>
                public override void OnMouseDown(object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        if (prevSelectedFrame != null)
                        {
                            graphicWindow.cursorClerk.canAdjustView = false;
                            this.OnFrameSelected(prevSelectedFrame);
                        }
                    }

                    base.OnMouseDown(sender, e);
                }

                /// <summary>
                /// Makes the chosen bone the center (pin) bone at the current time by creating a
                /// key. The neighbouring pin steps are used to find the chain of bones from the
                /// previous center bone to the new one.
                /// </summary>
                public override void OnFrameSelected(FrameDerived frame)
                {
                    if (frame != null)
                    {
                        operationManager.SelectedFrame = frame;

                        FrameAction selectedBoneAction = frame.character.boneAction.frameActionsHashtable[frame] as FrameAction;

                        PinFrameStep firstStep, secondStep, currentStep;
                        int firstIndex, secondIndex, currentIndex;
                        frame.character.boneAction.pinFrameObject.GetPrevAndCurrentAndNextStep((float)graphicWindow.timeScaler.currentScaleNum, out firstStep, out firstIndex, out currentStep, out currentIndex, out secondStep, out secondIndex);
                        // A key is created only when no pin step is current or the current pin
                        // step has a different center bone. Picking the bone that is already the
                        // center adds nothing. The branch below reads
                        // currentStep.timeScaleReading only when currentStep is non-null.
                        if ((currentStep == null || ((FrameAction)currentStep.frameActionStep.parent).frame != frame))
                        {
                            ArrayList frameTrainFromBiRoot = null;
                            ArrayList frameTrain = new ArrayList();

                            // When a pin step is current but keyed at another time, the chain
                            // starts at that step's center bone. For example, with the step at
                            // reading 20 and the scaler at 35, this branch is taken. At exactly 20
                            // the code falls to the previous step instead, and only if that step's
                            // bone differs from the chosen one.
                            if (currentStep != null && currentStep.timeScaleReading != graphicWindow.timeScaler.currentScaleNum)
                            {
                                frameTrainFromBiRoot = FrameDerived.FindFrameTrainBetweentTwoFrames(((FrameAction)currentStep.frameActionStep.parent).frame, frame);
                            }
                            else
                                if (firstStep != null && ((FrameAction)firstStep.frameActionStep.parent).frame != frame)
                                {
                                    frameTrainFromBiRoot = FrameDerived.FindFrameTrainBetweentTwoFrames(((FrameAction)firstStep.frameActionStep.parent).frame, frame);
                                }

                            // The chosen bone itself is left out, so frameTrain holds only the
                            // bones between the old center bone and the new one.
                            if (frameTrainFromBiRoot != null && frameTrainFromBiRoot.Count > 0)
                            {
                                foreach (FrameDerived aFrame in frameTrainFromBiRoot)
                                {
                                    if (aFrame != frame)
                                    {
                                        frameTrain.Add(aFrame);
                                    }
                                }
                            }

                            // When bones lie between the two centers, the key is created inside a
                            // temporary undo record labelled "Set center bone", which is then
                            // confirmed. The flags passed to CreateFrameActionKey differ between
                            // this branch and the other one.
                            if (frameTrain.Count > 0)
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

                /// <summary>
                /// The index is forced to 0, so the base always shows the only instruction.
                /// </summary>
                public override void GetHelpString(int instructionIndexCurrent, out int instructionIndexNew, out string instructionString)
                {
                    instructionStringIndex = 0;
                    base.GetHelpString(instructionIndexCurrent, out instructionIndexNew, out instructionString);
                }
            }

            /// <summary>
            /// This the nailing operation combobox fitered
            /// </summary>
            private class NailFrame : LiveOnOperation
            {
                public NailFrame(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager)
                    :
                    base(graphicWindow, operationManager)
                {
                    helpKeyString = "Topics/Animation Design/Key Level Setting/Object Bone Control/NailBone.htm";

                    instructionStrings = new string[]
                         {
                            "Click on the desired bone to create/free nailing constraint. If to free nailing contraint and want the bone stay in the same position, click middle mouse button on the bone."
                         };

                    controlCheckBox = (graphicWindow.mainForm as AnimationDesignForm).animationMainControl.cbxNailBone;
                    controlCbxCheckedImgIndex = 19;
                    controlCbxUnCheckedImgIndex = 18;
                }

                /// <summary>
                /// Only the checkbox is updated. Unlike PinFrame, base.Begin is not called, so no
                /// remembered frame is restored.
                /// </summary>
                public override void Begin()
                {
                    controlCheckBox.Checked = true;
                    controlCheckBox.ImageIndex = controlCbxCheckedImgIndex;
                }

                /// <summary>
                /// Removes the hover highlight from the last hovered bone and clears its
                /// character's selection before base.Exit records the selected frame.
                /// </summary>
                public override void Exit()
                {
                    if (prevSelectedFrame != null)
                    {
                        prevSelectedFrame.character.SelectFrame(null);
                        prevSelectedFrame.designPurposeProperties.isSelectedForScalingHighlight = false;
                        prevSelectedFrame = null;
                    }

                    base.Exit();
                }

                /// <summary>
                /// Turns view adjustment back on, which a left or middle press on a bone turned
                /// off.
                /// </summary>
                public override void OnMouseUp(object sender, MouseEventArgs e)
                {
                    graphicWindow.cursorClerk.canAdjustView = true;
                    base.OnMouseUp(sender, e);
                }

                /// <summary>
                /// A left click toggles the nail on the hovered bone. A middle click acts only on a
                /// bone that is already nailed at its current mark step, and asks for fixing keys
                /// so the bone keeps its position when freed.
                /// </summary>
                public override void OnMouseDown(object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        if (prevSelectedFrame != null)
                        {
                            graphicWindow.cursorClerk.canAdjustView = false;
                            this.OnFrameSelected(prevSelectedFrame, false);
                        }
                    }
                    else
                    {
                        if (e.Button == MouseButtons.Middle)
                        {
                            if (prevSelectedFrame != null &&
                                prevSelectedFrame.currentMarkStep != null &&
                                prevSelectedFrame.currentMarkStep.isNailed)
                            {
                                graphicWindow.cursorClerk.canAdjustView = false;
                                this.OnFrameSelected(prevSelectedFrame, true);
                            }
                        }
                    }

                    base.OnMouseDown(sender, e);
                }

                /// <summary>
                /// The scaling-highlight flag marks the hovered bone here. The old character's
                /// selection is cleared only when the cursor leaves all bones or moves to another
                /// character. Moving within one character just reselects.
                /// </summary>
                public override void OnMouseMove(object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.None)
                    {
                        if (prevSelectedFrame != null)
                        {
                            prevSelectedFrame.designPurposeProperties.isSelectedForScalingHighlight = false;
                        }

                        FrameDerived mouseOverBone = operationManager.FindSelectedBoneUnderCursor();

                        if (prevSelectedFrame != null)
                        {
                            if (mouseOverBone == null || mouseOverBone.character != prevSelectedFrame.character)
                            {
                                prevSelectedFrame.character.SelectFrame(null);
                            }
                        }

                        if (mouseOverBone != null)
                        {
                            if (prevSelectedFrame != null && mouseOverBone.character != prevSelectedFrame.character)
                            {
                                prevSelectedFrame.character.SelectFrame(null);
                            }
                            mouseOverBone.character.SelectFrame(mouseOverBone);
                            mouseOverBone.designPurposeProperties.isSelectedForScalingHighlight = true;
                        }

                        prevSelectedFrame = mouseOverBone;
                    }
                }

                public override void OnFrameSelected(FrameDerived frame)
                {
                    this.OnFrameSelected(frame, false);
                }
                /// <summary>
                /// Holding Ctrl turns a left click into the same fixing-key path as a middle click.
                /// </summary>
                private void OnFrameSelected(FrameDerived frame, bool createFixingFrameKeys)
                {
                    if (frame != null)
                    {
                        if (operationManager.mainForm.Key_Ctrl_Down)
                        {
                            createFixingFrameKeys = true;
                        }

                        bool needToCreateMarkFrameStepKey = true;

                        // When fixing keys are requested for a nailed bone that can be rigged, the
                        // rig frames are keyed instead of creating a mark-step key. The three
                        // frames are master, slave and either the fixed frame (center-bone offset
                        // rigging) or the control frame.
                        if ((createFixingFrameKeys) && (frame.currentMarkStep != null) && frame.currentMarkStep.isNailed)
                        {
                            Character.FindIKFrames((float)graphicWindow.timeScaler.currentScaleNum, frame, false);

                            if (frame.ikInfo.canDoRigging)
                            {
                                ArrayList frames = new ArrayList();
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
                                needToCreateMarkFrameStepKey = false;
                            }
                        }

                        // The nail key is always created. The flag decides only whether it also
                        // creates a mark-frame-step key.
                        graphicWindow.CreateNailFrameActionKey(frame, needToCreateMarkFrameStepKey);
                        operationManager.SelectedFrame = frame;
                    }
                }

                public override void GetHelpString(int instructionIndexCurrent, out int instructionIndexNew, out string instructionString)
                {
                    instructionStringIndex = 0;
                    base.GetHelpString(instructionIndexCurrent, out instructionIndexNew, out instructionString);
                }
            }

            /// <summary>
            /// Attach frames to spline
            /// </summary>
            private partial class AttachFrame : LiveOnOperation
            {

                /// <summary>
                /// Reads the stipple line owned by the graphic window. No device object of its own
                /// is created for it.
                /// </summary>
                private Line line
                {
                    get
                    {
                        return graphicWindow.line_Stipple_WD2;
                    }
                }

                /// <summary>
                /// The curve position starts at the origin with a unit X tangent. The three
                /// instructions follow the tool's steps: pick the attaching bone, pick a target,
                /// then change the target or free the attachment.
                /// </summary>
                public AttachFrame(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager)
                    :
                    base(graphicWindow, operationManager)
                {
                    vCurvePos = Vector3.Zero;
                    vCurveTangent = new Vector3(1.0f, 0, 0);

                    helpKeyString = "Topics/Animation Design/Key Level Setting/Object Bone Control/AttachBone.htm";

                    instructionStrings = new string[]
                        {
                            "Mouse over the desired bone, left click to select it as attaching bone.",
                            "Mouse over the desired attaching target bone or spline, left click to assign bone attaching constraint.",
                            "Mouse over the different attaching target bone or spline, left click to change bone attaching constraint's attching target. \r\nOr Mouse over the attaching target spline, left click to set new attaching position on the spline. \r\nOr mouse over the attaching target bone, left click to free the current attaching constraint. \r\nOr right double click to clear selections."
                        };

                    motionGismo = new MotionGismo(this.operationManager.graphicWindow);

                    controlCheckBox = (graphicWindow.mainForm as AnimationDesignForm).animationMainControl.cbxAttachFrame;
                    controlCbxCheckedImgIndex = 23;
                    controlCbxUnCheckedImgIndex = 22;

                    this.operationManager.mainForm.KeyDown +=
                        new KeyEventHandler(this.mainForm_KeyDown);

                }

                /// <summary>
                /// The gizmo's device objects are set up before the base, with the same device.
                /// </summary>
                public override void InitializeDeviceObjects(Device device)
                {
                    motionGismo.InitializeDeviceObjects(device);

                    base.InitializeDeviceObjects(device);
                }

                public void mainForm_KeyDown(object sender, KeyEventArgs e)
                {
                    Keys pressedKey = e.KeyData;

                }
                /// <summary>
                /// Like NailFrame, this does not call base.Begin. The selection is cleared outright
                /// and the update time is reset, so the tool always starts at its first step with
                /// nothing selected.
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
                /// CleanUp runs before base.Exit, so base.Exit records the selected frame as it
                /// stands after the cleanup.
                /// </summary>
                public override void Exit()
                {
                    CleanUp();
                    base.Exit();
                }
            }
            #endregion
        }
    }
}
