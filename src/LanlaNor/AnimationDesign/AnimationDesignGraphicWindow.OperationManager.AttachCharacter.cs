/*
 * Shows, edits and records how the selected character is attached to another character's frame at
 * the current time in the animation design view. Update reads the character's position step at the
 * current time scale number and turns it into frame flags, attach-control settings and frame
 * lists. Render keeps the string-constraint checkbox in step and draws a line to the parent frame,
 * and CreateKey turns the collected frames into a string-constraint key or an attach-to-curve key.
 * Begin and CreateKey set updateTimeFromStepSave to -1 so the next Update rebuilds everything, and
 * Exit clears the flags and lists that Update and CreateKey depend on.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using SlimDX.Direct3D9;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        public partial class OperationManager
        {
            partial class AttachCharacter : LiveOnOperation
            {
                /// <summary>
                /// Shows the attach controls, clears the operation manager's selected frame and
                /// starts a new empty child frame list; setting updateTimeFromStepSave to -1, which
                /// is never a current scale number, makes the next Update rescan the steps.
                /// </summary>
                public override void Begin()
                {
                    controlGroupBox.Visible = true;
                    operationManager.mainForm.attachObjectControl.UseParentScaleCheckBoxEnabled = true;
                    controlCheckBox.Checked = true;
                    controlCheckBox.ImageIndex = controlCbxCheckedImgIndex;
                    operationManager.SelectedFrame = null;
                    childCharacterFrames = new ArrayList();
                    updateTimeFromStepSave = -1;
                }

                /// <summary>
                /// Undoes what the operation set on shared frames and controls, so later operations
                /// start without stale parent, scaling or string highlight flags, and calls
                /// base.Exit last.
                /// </summary>
                public override void Exit()
                {
                    controlGroupBox.Visible = false;
                    operationManager.mainForm.attachObjectControl.UseParentScaleCheckBoxEnabled = false;
                    // The first child frame's character owns every frame in the list, so its root
                    // is used to turn off scale-frame selection for that whole character.
                    if (childCharacterFrames != null && childCharacterFrames.Count > 0)
                    {
                        ((FrameDerived)childCharacterFrames[0]).character.DeselecteScaleFrames(((FrameDerived)childCharacterFrames[0]).character.frameRoot, false);
                    }
                    if (prevSelectedCurveCharacter != null)
                    {
                        CurveCharacter.SetCurveHighlightStatus(prevSelectedCurveCharacter, 0, false);
                    }
                    prevSelectedFrame = null;
                    childCharacterFrames.Clear();
                    childCharacterFramesTemperary.Clear();
                    parentFrame = null;
                    selectedParentFrame = null;
                    // Parent flags are cleared on every frame of every contained character, not
                    // only on the frames noted by this operation, because Update sets them on
                    // frames of other characters.
                    CleanUpFramesSelectedForParent();

                    // Every string frame belongs to the same character as the first one, so that
                    // character's frames are the ones whose scaling highlight is turned off.
                    if (selectedStringFrames.Count > 0)
                    {
                        foreach (FrameDerived f in ((FrameDerived)selectedStringFrames[0]).character.allFrames)
                        {
                            f.designPurposeProperties.isSelectedForScalingHighlight = false;
                        }
                    }
                    if (prevSelectedFrame != null)
                    {
                        foreach (FrameDerived f in prevSelectedFrame.character.allFrames)
                        {
                            f.designPurposeProperties.isSelectedForScalingHighlight = false;
                        }
                    }
                    selectedStringFrames.Clear();
                    hilightedStringFrames.Clear();
                    // Resets the attach-object control before base.Exit so the panel keeps no
                    // values from this character.
                    operationManager.mainForm.attachObjectControl.Reset();


                    base.Exit();
                }

                /// <summary>
                /// Walks every frame of every contained character; a window with no characters
                /// leaves nothing to change.
                /// </summary>
                private void CleanUpFramesSelectedForParent()
                {
                    foreach (Character c in graphicWindow.containedCharacters)
                    {
                        foreach (FrameDerived f in c.allFrames)
                        {
                            f.designPurposeProperties.isSelectedForParent = false;
                        }
                    }
                }

                /// <summary>
                /// Returns the current position step only when the selected character is a
                /// CurveCharacter and that step attaches it to a frame of a StandardCharacter;
                /// otherwise returns null, which Update and Render use to turn off the
                /// string-constraint checkbox.
                /// </summary>
                private BoneActionStep CanDoStringContraintOperation()
                {
                    if (operationManager.selectedCharacter != null && operationManager.selectedCharacter is CurveCharacter)
                    {
                        BoneActionStep step;
                        int i;
                        // GetCurrentStep picks the step active at the current time scale number;
                        // the index it also returns is not needed here.
                        operationManager.selectedCharacter.boneAction.positionAction.GetCurrentStep(graphicWindow.timeScaler.currentScaleNum, out step, out i);
                        if (step.frameAttachTo != null && step.frameAttachTo.character is StandardCharacter)
                        {
                            return step;
                        }
                    }
                    return null;
                }

                /// <summary>
                /// Rebuilds flags and control state only when the time scale number differs from
                /// updateTimeFromStepSave or the animation is playing, so an idle view costs one
                /// comparison per call.
                /// </summary>
                public override void Update()
                {
                    if (operationManager.selectedCharacter == null)
                    {
                        return;
                    }
                    
                    if (updateTimeFromStepSave != graphicWindow.timeScaler.currentScaleNum
                        || graphicWindow.isPlayingAnimation)
                    {
                        // Caching the current scale number first means the next call at the same
                        // time skips this whole block until Begin or CreateKey resets it to -1.
                        updateTimeFromStepSave = graphicWindow.timeScaler.currentScaleNum;
                        attachingParentFrame = null;
                        // Clears the parent flag and string highlights from the attach target of
                        // every step of every character, so only the step active now is marked
                        // below.
                        foreach (Character c in graphicWindow.containedCharacters)
                        {
                            foreach (BoneActionStep step in c.boneAction.positionAction.steps)
                            {
                                if (step.frameAttachTo != null)
                                {
                                    step.frameAttachTo.designPurposeProperties.isSelectedForParent = false;
                                    if (step.stringConstraintFrames != null)
                                    {
                                        foreach (FrameDerived f in step.stringConstraintFrames)
                                        {
                                            f.designPurposeProperties.isSelectedForScalingHighlight = false;
                                        }
                                    }
                                }
                            }
                        }

                        if (operationManager.selectedCharacter != null)
                        {
                            BoneActionStep stepBefore = null;
                            int stepBeforeIndex = 0;
                            BoneActionStep stepAfter = null;
                            int stepAfterIndex = 0;
                            // Fetches the steps before and after the current time; only
                            // stepBefore, the step in force at this time, is used below.
                            operationManager.selectedCharacter.boneAction.positionAction.GetCurrentAndNextSteps(graphicWindow.timeScaler.currentScaleNum,
                                out stepBefore, out stepBeforeIndex, out stepAfter, out stepAfterIndex);
                            operationManager.mainForm.attachObjectControl.AttatchingReversed = operationManager.selectedCharacter.boneAction.reverseAttachingToCurve; 
                            if (stepBefore != null)
                            {
                                // parentFrame is set from stepBefore even when that step attaches
                                // to nothing, so a null here means the character is unattached at
                                // this time.
                                parentFrame = stepBefore.frameAttachTo;
                                if (stepBefore.frameAttachTo != null)
                                {
                                    stepBefore.frameAttachTo.designPurposeProperties.isSelectedForParent = true;
                                    attachingParentFrame = stepBefore.frameAttachTo;
                                    // The use-parent-scale checkbox follows the step's
                                    // canInheritParentScale only when the step has an attach
                                    // target; otherwise it keeps its last value.
                                    operationManager.mainForm.attachObjectControl.UseParentScale = stepBefore.canInheritParentScale;
                                }

                                //Check if is stringcharacter first
                                BoneActionStep step = CanDoStringContraintOperation();
                                operationManager.mainForm.attachObjectControl.UseAsStringConstraintCheckBoxEnabled = step != null;
                                bool stepHasStringConstraint;
                                // A step counts as having a string constraint only when its
                                // stringConstraintFrames array exists and holds at least one
                                // frame.
                                if (step != null && step.stringConstraintFrames != null && step.stringConstraintFrames.Length > 0)
                                {
                                    stepHasStringConstraint = true;
                                }
                                else
                                {
                                    stepHasStringConstraint = false;
                                }
                                // The control property is written only when it differs, which
                                // avoids setting the checkbox to the value it already has.
                                if (operationManager.mainForm.attachObjectControl.UseAsStringConstraint != stepHasStringConstraint)
                                {
                                    operationManager.mainForm.attachObjectControl.UseAsStringConstraint = stepHasStringConstraint;
                                }
                                if (IsInStringFrameMode)
                                {
                                    // In string frame mode the selection is rebuilt from the
                                    // step's own constraint frames, and each is marked with the
                                    // scaling highlight so the view shows it.
                                    selectedStringFrames.Clear();
                                    if (stepBefore.frameAttachTo != null)
                                    {
                                        if (stepBefore.stringConstraintFrames!=null)
                                        {
                                            foreach (FrameDerived f in stepBefore.stringConstraintFrames)
                                            {
                                                selectedStringFrames.Add(f);
                                                f.designPurposeProperties.isSelectedForScalingHighlight = true;
                                            }
                                        }
                                    }
                                   
                                }
                                else
                                {
                                    //behaviour different if is attaching to curve character
                                    CurveCharacter curveCharator;
                                    FrameDerived[] framesAttaching;
                                    // When the character is attached to a curve character,
                                    // framesAttaching holds the character's frames that lie on the
                                    // curve at this time.
                                    if (BoneAction.IsAttachingToCurveCharacter(operationManager.selectedCharacter,
                                        graphicWindow.timeScaler.currentScaleNum, out curveCharator, out framesAttaching))
                                    {
                                        // Clears the scaling flag on all of the character's frames
                                        // first, so only the frames attaching now remain marked.
                                        foreach (FrameDerived f in operationManager.selectedCharacter.allFrames)
                                        {
                                            f.designPurposeProperties.isSelectedForScaling = false;
                                        }
                                        // A new list replaces childCharacterFrames; CreateKey
                                        // reads it later to build the cross-section frames and
                                        // treats an empty list as a detach.
                                        childCharacterFrames = new ArrayList();
                                        if (framesAttaching != null)
                                        {
                                            foreach (FrameDerived f in framesAttaching)
                                            {
                                                childCharacterFrames.Add(f);
                                                f.designPurposeProperties.isSelectedForScaling = true;
                                            }
                                        }
                                    }
                                }

                                    
                            }
                        }
                    }
                }

                /// <summary>
                /// The string-constraint checkbox is synced on every render while the animation is
                /// not playing; during playback Update already runs its full rebuild on each call.
                /// </summary>
                public override void Render()
                {
                    if (!graphicWindow.IsPlayingAnimation)
                    {
                        BoneActionStep step = CanDoStringContraintOperation();
                        operationManager.mainForm.attachObjectControl.UseAsStringConstraintCheckBoxEnabled = step != null;
                        bool stepHasStringConstraint;
                        if (step != null && step.stringConstraintFrames != null && step.stringConstraintFrames.Length>0)
                        {
                            stepHasStringConstraint = true;
                        }
                        else
                        {
                            stepHasStringConstraint = false;
                        }
                        if (operationManager.mainForm.attachObjectControl.UseAsStringConstraint != stepHasStringConstraint)
                        {
                            operationManager.mainForm.attachObjectControl.UseAsStringConstraint = stepHasStringConstraint;
                        }
                    }
                    // Draws a dark red line from the selected character's root bone center to the
                    // attach parent's bone center, both moved to world space by their combined
                    // transformation matrices.
                    if (operationManager.selectedCharacter != null && attachingParentFrame != null)
                    {
                        int intCol = Color.DarkRed.ToArgb();
                        SlimDX.Vector3 charRootPos = Vector3.TransformCoordinate(operationManager.selectedCharacter.frameRoot.designPurposeProperties.boneCenterPt,
                            operationManager.selectedCharacter.frameRoot.CombinedTransformationMatrix);
                        SlimDX.Vector3 patentPos = Vector3.TransformCoordinate(attachingParentFrame.designPurposeProperties.boneCenterPt,
                            attachingParentFrame.CombinedTransformationMatrix);
                        // Clearing the Z buffer first keeps scene geometry from hiding the line;
                        // line.Begin and line.End bracket the single draw call.
                        graphicWindow.ClearZBuffer();
                        line.Begin();
                        Character.DrawLineFrom2PointsCliping(line, intCol, graphicWindow, charRootPos, patentPos, Matrix.Identity);
                        line.End();

                    }

                    base.Render();
                }

                /// <summary>
                /// Records a normal key; it never cancels a string constraint.
                /// </summary>
                public bool CreateKey()
                {
                    return CreateKey(false);
                }

                /// <summary>
                /// Records a key from the current selection and returns true if one was written; it
                /// returns false when no character is selected, or outside string mode when the
                /// character is a TerrainCharacter or is not attached to a curve character at this
                /// time.
                /// </summary>
                public bool CreateKey(bool isCancellingStringConstraint)
                {
                    // String-constraint keys are written in string frame mode or when cancelling;
                    // cancelling uses this path even outside string frame mode.
                    if (IsInStringFrameMode || isCancellingStringConstraint)
                    {
                        if (operationManager.selectedCharacter != null)
                        {
                            // Copies the ArrayList into a typed array for the key; when the list
                            // is empty the array is empty too.
                            FrameDerived[] selectedFrames = new FrameDerived[selectedStringFrames.Count];
                            for (int i = 0; i < selectedFrames.Length; i++)
                            {
                                selectedFrames[i] = (FrameDerived)selectedStringFrames[i];
                            }
                            // The key frees the constraint when asked to cancel or when no string
                            // frames are selected, so setting a key with an empty selection also
                            // removes the constraint; the label names the action accordingly.
                            graphicWindow.CreateActionStringConstraintKey(operationManager.selectedCharacter, 
                                selectedFrames, isCancellingStringConstraint || selectedStringFrames==null|| selectedStringFrames.Count==0,
                                isCancellingStringConstraint ? "Free string constraint" : "Set string constraint");
                            // Resetting the cached time makes the next Update read the new step
                            // back into flags and controls.
                            updateTimeFromStepSave = -1;
                            graphicWindow.UpdateView();
                            return true;
                        }
                    }
                    else if (operationManager.selectedCharacter != null && !(operationManager.selectedCharacter is TerrainCharacter))
                    {
                        BoneActionStep stepBefore = null;
                        int beforeStepIndex = 0;
                        BoneActionStep stepAfter = null;
                        int afterStepIndex = 0;
                        operationManager.selectedCharacter.boneAction.positionAction.GetCurrentAndNextSteps(graphicWindow.timeScaler.currentScaleNum,
                            out stepBefore, out beforeStepIndex, out stepAfter, out afterStepIndex);

                        CurveCharacter curveCharator;
                        // This one-element array is replaced by the out argument of
                        // IsAttachingToCurveCharacter, so its content is never read.
                        FrameDerived[] framesAttaching = new FrameDerived[1];
                        if (BoneAction.IsAttachingToCurveCharacter(operationManager.selectedCharacter, 
                            graphicWindow.timeScaler.currentScaleNum, out curveCharator, out framesAttaching))
                        {
                            // Copies the child frames collected by Update into the typed array
                            // passed to the key as cross-section shape frames.
                            FrameDerived[] crossSectionShapeFrames = new FrameDerived[childCharacterFrames.Count];
                            int i;
                            for (i = 0; i < childCharacterFrames.Count; i++)
                            {
                                crossSectionShapeFrames[i] = (FrameDerived)childCharacterFrames[i];
                            }
                            bool isReversed = operationManager.selectedCharacter.boneAction.reverseAttachingToCurve;
                            FrameDerived curveFrame = stepBefore.frameAttachTo;
                            // No collected child frames means the key detaches the character from
                            // the curve.
                            bool isDetaching = childCharacterFrames.Count == 0;
                            // Starts from the curve position of the frame attached in the current
                            // step; it changes below only if the first child frame differs from
                            // the attached frames.
                            float curvePosition = stepBefore.attachingToCurveFrames[0].curveAttachingPosition;
                            if (childCharacterFrames.Count > 0)
                            {
                                bool isAlreadyAttachingFrame = false;
                                // If the first child frame is already one of the step's attaching
                                // frames, its own stored curve position is used as it is.
                                foreach (FrameDerived f in stepBefore.attachingToCurveFrames)
                                {
                                    if ((object)f == childCharacterFrames[0])
                                    {
                                        isAlreadyAttachingFrame = true;
                                        curvePosition = f.curveAttachingPosition;
                                    }
                                }
                                // A new frame gets the attached frame's position moved by the bone
                                // length between the two frames, so the character stays at the
                                // same place on the curve; a curve with zero total length leaves
                                // the position unchanged.
                                if (!isAlreadyAttachingFrame)
                                {
                                    float totalLength = curveCharator.TotalLength;
                                    if (totalLength > 0f)
                                    {
                                        FrameDerived newFrame = (FrameDerived)childCharacterFrames[0];
                                        FrameDerived attachedFrame = stepBefore.attachingToCurveFrames[0];
                                        // The reverse flag is read from the step's own bone
                                        // action, through its parent PositionAction, and sets the
                                        // direction in which the offset is applied.
                                        bool isStepReversed = ((PositionAction)stepBefore.parent).boneAction.reverseAttachingToCurve;
                                        // In this branch the loop climbs parentFrame from
                                        // attachedFrame until it reaches newFrame, so it relies on
                                        // newFrame being an ancestor of attachedFrame.
                                        if (FrameDerived.Contains(newFrame, attachedFrame))
                                        {
                                            float offset = 0f;
                                            for (FrameDerived f = attachedFrame; f != newFrame; f = f.parentFrame)
                                            {
                                                offset += f.pivotPtToParentWSLength;
                                            }
                                            // Turns the summed world length into a fraction of the
                                            // curve: bones of length 2 and 3 give 5, and with a
                                            // conversion rate of 1 and a total length of 20 the
                                            // offset is 0.25.
                                            offset *= curveCharator.WorldLengthToCurveSpaceLengthConversionRate / curveCharator.TotalLength;
                                            if (isStepReversed)
                                            {
                                                // newFrame lies farther up the chain than the
                                                // attached frame, so the position moves back along
                                                // the curve, or forward when attaching is reversed.
                                                curvePosition += offset;
                                            }
                                            else
                                            {
                                                curvePosition -= offset;
                                            }
                                            // On a closed curve the position wraps into 0 to 1:
                                            // 1.3 becomes 0.3, and -0.25 becomes 0.25 and then
                                            // 0.75; an open curve keeps positions outside that
                                            // range.
                                            if (curveCharator.IsEnclosed)
                                            {
                                                if (curvePosition > 1f)
                                                {
                                                    // An exact 1 stays 1, because only values above 1
                                                    // are wrapped.
                                                    curvePosition %= 1f;
                                                }
                                                if (curvePosition < 0f)
                                                {
                                                    curvePosition = -curvePosition;
                                                    curvePosition %= 1f;
                                                    curvePosition = 1f - curvePosition;
                                                }
                                            }
                                        }
                                        else if (FrameDerived.Contains(attachedFrame, newFrame))
                                        {
                                            float offset = 0f;
                                            for (FrameDerived f = newFrame; f != attachedFrame; f = f.parentFrame)
                                            {
                                                offset += f.pivotPtToParentWSLength;
                                            }
                                            // Uses the same world-to-curve scaling as the ancestor
                                            // case, so equal bone lengths give equal offsets in
                                            // either direction.
                                            offset *= curveCharator.WorldLengthToCurveSpaceLengthConversionRate / curveCharator.TotalLength;
                                            if (isStepReversed)
                                            {
                                                curvePosition -= offset;
                                            }
                                            else
                                            {
                                                curvePosition += offset;
                                            }
                                            // Uses the same wrap as the ancestor case, so a closed
                                            // curve again gets a result between 0 and 1.
                                            if (curveCharator.IsEnclosed)
                                            {
                                                if (curvePosition > 1f)
                                                {
                                                    curvePosition %= 1f;
                                                }
                                                if (curvePosition < 0f)
                                                {
                                                    curvePosition = -curvePosition;
                                                    curvePosition %= 1f;
                                                    curvePosition = 1f - curvePosition;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Writes the attach or detach key for the curve frame taken from the
                            // current step, with the parent-scale setting read from the attach
                            // control and a label that names the action.
                            operationManager.graphicWindow.CreateActionAttachingToCurveKey(
                                operationManager.selectedCharacter,
                                curveFrame,
                                isDetaching, operationManager.mainForm.attachObjectControl.UseParentScale,
                                crossSectionShapeFrames, curvePosition, isReversed,
                                true, true, isDetaching ? "Detach object" : "Attach object");
                            // Refreshes the time scaler's key marks so the new key shows, then
                            // forces Update to rescan and redraws.
                            graphicWindow.timeScaler.SetKeys();
                            updateTimeFromStepSave = -1;
                            graphicWindow.UpdateView();
                            return true;
                        }
                        
                    }
                    return false;
                }

                /// <summary>
                /// Any mouse release ends a pending cancel of curve attaching; only a left-button
                /// release gives view control back to the cursor clerk.
                /// </summary>
                public override void OnMouseUp(object sender, MouseEventArgs e)
                {
                    isReadyToCancelAttatchingToCurve = false;
                    if (e.Button == MouseButtons.Left)
                    {
                        graphicWindow.cursorClerk.canAdjustView = true;
                    }
                }
            }

        }
    }
}
