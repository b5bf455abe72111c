namespace LanlaNor.AnimationDesign
{
    /*****************************************************
     * * * * * * * GraphicWindow * * * * * * *  * * * * * *
     *****************************************************/
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class OperationManager
        {
            private partial class AttachCharacter : LiveOnOperation
            {
                /// <summary>
                /// Brings the design highlight flags and the attach form into line with the
                /// selected character's position step at the current time. The expensive part runs
                /// only when the time differs from the cached updateTimeFromStepSave or while
                /// animation is playing, so setting the cache to -1 forces exactly one refresh at
                /// an unchanged time.
                /// </summary>
                public override void Update()
                {
                    // Returns before the cache is written, so a call made while nothing is
                    // selected does not use up the pending refresh.
                    if (operationManager.selectedCharacter == null)
                        return;

                    // While playing, the refresh runs on every call no matter what the cache
                    // holds.
                    if (updateTimeFromStepSave != graphicWindow.timeScaler.currentScaleNum 
                    || graphicWindow.isPlayingAnimation)
                    {//Update everything.
                        // The reading is cast to int for the cache; if it can carry a fraction,
                        // the cast drops it and a fractional time keeps comparing unequal, so the
                        // refresh repeats on each call.
                        updateTimeFromStepSave = (int)graphicWindow.timeScaler.currentScaleNum;
                        // Cleared first so Render draws no parent line unless the current step
                        // below sets a parent again.
                        attachingParentFrame = null;


                        // Clears parent and string highlights left by every step of every
                        // contained character, not only the selected one, so after this refresh
                        // only the flags set for the current step stay visible.
                        foreach (Character character in graphicWindow.containedCharacters)
                        {
                            foreach (BoneActionStep step in character.boneAction.positionAction.steps)
                            {
                                if (step.frameAttachTo != null)
                                {
                                    step.frameAttachTo.designPurposeProperties.isSelectedForParent = false;
                                    // String frames are cleared only for steps that also have a
                                    // parent frame; string arrays on steps without frameAttachTo
                                    // keep their flags.
                                    if (step.stringConstraintFrames != null)
                                    {
                                        foreach (FrameDerived fd in step.stringConstraintFrames)
                                        {
                                            fd.designPurposeProperties.isSelectedForScalingHighlight = false;
                                        }
                                    }
                                }
                            }   //foreach (BoneActionStep step in character.boneAction.positionAction.steps)
                        }   //foreach (Character character in graphicWindow.containedCharacters)


                        if (operationManager.selectedCharacter != null)
                        {
                            BoneActionStep prevStep = null; int unitIntvDistPrev = 0;
                            BoneActionStep nextStep = null; int unitIntvDistNext = 0;
                            // Finds the step active at the current time (prevStep) and the
                            // following one with their distances; only prevStep is used in this
                            // refresh.
                            operationManager.selectedCharacter.boneAction.positionAction.GetCurrentAndNextSteps(
                                graphicWindow.timeScaler.currentScaleNum, out prevStep, out unitIntvDistPrev, out nextStep, out unitIntvDistNext);

                            // The form's reversed checkbox mirrors the character's
                            // reverseAttachingToCurve flag on every refresh, even when no step is
                            // active.
                            operationManager.mainForm.attachObjectControl.AttatchingReversed
                                = operationManager.selectedCharacter.boneAction.reverseAttachingToCurve;

                            // With no active step the highlights stay cleared and the form's
                            // parent-scale and string-constraint state are left as they were.
                            if (prevStep != null)
                            {
                                // parentFrame takes the step's attach frame even when it is null,
                                // while attachingParentFrame only changes when there is a parent,
                                // having been cleared above.
                                parentFrame = prevStep.frameAttachTo;
                            
                                if (prevStep.frameAttachTo != null)
                                {
                                    prevStep.frameAttachTo.designPurposeProperties.isSelectedForParent = true;
                                    attachingParentFrame = prevStep.frameAttachTo;
                                    // The parent-scale checkbox follows the step only when the
                                    // step has a parent; otherwise it keeps its previous value.
                                    operationManager.mainForm.attachObjectControl.UseParentScale = prevStep.canInheritParentScale;
                                }

                                // The string checkbox is enabled whenever
                                // CanDoStringContraintOperation returns a step, and checked only
                                // when that step has at least one string frame; Render performs
                                // the same sync while playback is stopped.
                                BoneActionStep strConstraintStp = CanDoStringContraintOperation();
                                operationManager.mainForm.attachObjectControl.
                                  UseAsStringConstraintCheckBoxEnabled = strConstraintStp != null;

                                bool hasStrContraint = strConstraintStp != null 
                                    && strConstraintStp.stringConstraintFrames != null
                                    && strConstraintStp.stringConstraintFrames.Length > 0;
                                // The property is assigned only when it differs from the computed
                                // value, so repeated refreshes leave an unchanged checkbox
                                // untouched.
                                if(operationManager.mainForm.attachObjectControl.UseAsStringConstraint != hasStrContraint)
                                    operationManager.mainForm.attachObjectControl.UseAsStringConstraint = hasStrContraint;

                                // In string mode the string selection is rebuilt from the current
                                // step; outside it the scale selection is rebuilt from the curve
                                // attachment instead.
                                if (IsInStringFrameMode)
                                {
                                    // Cleared even when the step has no string frames, so an empty
                                    // list afterwards means the step carries no string constraint.
                                    selectedStringFrames.Clear();

                                    if (prevStep.frameAttachTo != null 
                                     && prevStep.stringConstraintFrames != null)
                                    {   //In mode inside of foreach time but not first time.
                                        // The step's string frames become the selection and are
                                        // highlighted; OnMouseMove re-highlights this list on each
                                        // hover because it clears the character's highlights
                                        // first.
                                        foreach (FrameDerived frm in prevStep.stringConstraintFrames)
                                        {
                                            selectedStringFrames.Add(frm);

                                            frm.designPurposeProperties.isSelectedForScalingHighlight = true;
                                        }
                                    }
                                }
                                else
                                {//in mode
                                    CurveCharacter cCharInterestOf;
                                    FrameDerived[] wcFrames;

                                    // Only when the character is attached to a curve at this time
                                    // is the scale selection replaced; otherwise
                                    // childCharacterFrames keeps whatever the user picked.
                                    if (BoneAction.IsAttachingToCurveCharacter(operationManager.selectedCharacter,
                                     graphicWindow.timeScaler.currentScaleNum, out cCharInterestOf, out wcFrames))
                                    {
                                        // Every frame of the character loses its scale mark first,
                                        // so only the frames reported as attached remain marked.
                                        foreach (FrameDerived frame in operationManager.selectedCharacter.allFrames)
                                        {
                                            frame.designPurposeProperties.isSelectedForScaling = false;
                                        }

                                        // A new list replaces the old one; when wcFrames is null
                                        // the selection ends up empty, which CreateKey treats as a
                                        // detach.
                                        childCharacterFrames = new System.Collections.ArrayList();

                                        if (wcFrames != null)
                                        {
                                            for (int i = 0; i < wcFrames.Length; i++)
                                            {
                                                childCharacterFrames.Add(wcFrames[i]);
                                                wcFrames[i].designPurposeProperties.isSelectedForScaling = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }//if (operationManager.selectedCharacter != null)
                    }//if (updateTimeFromStepSave != graphicWindow.timeScaler.currentScaleNum)
                }   //public override void Update()

                /// <summary>
                /// Keeps the form's string checkbox in sync while paused, draws the link from the
                /// selected character to its parent frame, then performs the base rendering.
                /// </summary>
                public override void Render()
                {
                    // During playback the sync is left to Update, whose refresh runs on every call
                    // while playing.
                    if (!graphicWindow.IsPlayingAnimation)
                    {
                        BoneActionStep strConstraintStp = CanDoStringContraintOperation();
                        operationManager.mainForm.attachObjectControl.
                          UseAsStringConstraintCheckBoxEnabled = (strConstraintStp != null);


                        bool hasStrContraint = strConstraintStp != null
                            && strConstraintStp.stringConstraintFrames != null
                            && strConstraintStp.stringConstraintFrames.Length > 0;
                        if (operationManager.mainForm.attachObjectControl.UseAsStringConstraint != hasStrContraint)
                            operationManager.mainForm.attachObjectControl.UseAsStringConstraint = hasStrContraint;
                    }

                    // The line appears only when Update found a parent frame on the current step;
                    // attachingParentFrame is null otherwise.
                    if (operationManager.selectedCharacter != null && attachingParentFrame != null)
                    {
                        // The link is always drawn in dark red, passed as a packed ARGB integer.
                        int lineColorArg = System.Drawing.Color.DarkRed.ToArgb();
                        // Both endpoints are bone centre points moved into world space by their
                        // frames' combined matrices, which is why the draw call below receives the
                        // identity matrix.
                        SlimDX.Vector3 characterCenterPt = SlimDX.Vector3.TransformCoordinate(
                           operationManager.selectedCharacter.frameRoot.designPurposeProperties.boneCenterPt,
                           operationManager.selectedCharacter.frameRoot.CombinedTransformationMatrix);
                        SlimDX.Vector3 parentPoint = SlimDX.Vector3.TransformCoordinate(
                            attachingParentFrame.designPurposeProperties.boneCenterPt,
                            attachingParentFrame.CombinedTransformationMatrix);

                        graphicWindow.ClearZBuffer();
                        line.Begin();   //Begin drawing line mode.
                        Character.DrawLineFrom2PointsCliping(line, lineColorArg, graphicWindow,
                            characterCenterPt, parentPoint, SlimDX.Matrix.Identity);
                        line.End();     //End drawing line mode.
                    }

                    
                    // The base rendering runs after the link line has been drawn.
                    base.Render();
                }   //public override void Render()

                /// <summary>
                /// Default overload used by the click handlers: records a set or curve key without
                /// cancelling any string constraint.
                /// </summary>
                public bool CreateKey()
                {
                    return CreateKey(false);
                }
                /// <summary>
                /// Records a key for the selected character at the current time and returns true
                /// when one was created. It returns false when no character is selected, when the
                /// character is terrain, or, outside string mode, when the character is not
                /// attached to a curve at this time.
                /// </summary>
                public bool CreateKey(bool isCancellingStringConstraint)
                {
                    // The non-short-circuit | evaluates both operands; the string branch is taken
                    // in string mode or whenever the caller asks to cancel.
                    if (IsInStringFrameMode | isCancellingStringConstraint)
                    {
                        // In this branch a missing selected character makes the method fall
                        // through to return false without trying the curve branch.
                        if (operationManager.selectedCharacter != null)
                        {
                            // Copies the untyped ArrayList into the typed array the window's key
                            // method takes; an empty selection gives an empty array.
                            FrameDerived[] stringFrames = new FrameDerived[selectedStringFrames.Count];
                            for (int i = 0; i < stringFrames.Length; i++)
                            {
                                stringFrames[i] = (FrameDerived)selectedStringFrames[i];
                            }

                            // The flag argument is true when cancelling or when no string frame is
                            // selected, while the undo label depends only on
                            // isCancellingStringConstraint, so an empty selection without
                            // cancelling passes true with the label "Set string constraint".
                            graphicWindow.CreateActionStringConstraintKey(operationManager.selectedCharacter, stringFrames,
                                isCancellingStringConstraint || selectedStringFrames == null
                             || selectedStringFrames.Count == 0, isCancellingStringConstraint ? "Free string constraint" : "Set string constraint");

                            // -1 can never equal a time reading cached by Update, so the next
                            // Update rebuilds highlights and form state from the new key.
                            updateTimeFromStepSave = -1;

                            graphicWindow.UpdateView();
                                return true;
                        }   //if (operationManager.selectedCharacter != null)
                    }   //if (IsInStringFrameMode)
                    else if (operationManager.selectedCharacter != null 
                     && !(operationManager.selectedCharacter is TerrainCharacter))
                    {//Only scale that can curve does. The renderable of curve character is localized in the curve space.
                        // Outside string mode only non-terrain characters that are attached to a
                        // curve at this time get a key; prevStep supplies the current parent frame
                        // and the curve positions recorded for its attached frames.
                        BoneActionStep prevStep = null; int unitIntvDistPrevTime = 0;
                        BoneActionStep nextStep = null; int unitIntvDistNextTime = 0;
                        operationManager.selectedCharacter.boneAction.positionAction.GetCurrentAndNextSteps(
                            graphicWindow.timeScaler.currentScaleNum, out prevStep,
                            out unitIntvDistPrevTime, out nextStep, out unitIntvDistNextTime);

                        CurveCharacter cCharInterestOf;
                        FrameDerived[] wcFrames = new FrameDerived[1];
                        if (BoneAction.IsAttachingToCurveCharacter(operationManager.selectedCharacter,
                            graphicWindow.timeScaler.currentScaleNum,
                            out cCharInterestOf, out wcFrames))
                        {
                            // Copies the chosen child chain; an empty chain yields an empty array
                            // and sets detach below.
                            FrameDerived[] frms = new FrameDerived[childCharacterFrames.Count];
                            for (int i = 0; i < childCharacterFrames.Count; i++)
                            {
                                frms[i] = (FrameDerived)childCharacterFrames[i];
                            }

                            // The reverse-attaching flag is passed through unchanged as the
                            // isCloseToHead argument.
                            bool isCloseToHead = operationManager.selectedCharacter.boneAction.reverseAttachingToCurve;
                            FrameDerived selectedParentFrm = prevStep.frameAttachTo;
                            bool detach = (childCharacterFrames.Count == 0);
                            // Default position is the one recorded for the step's first attached
                            // frame; it is kept when nothing is selected or when the selected
                            // first frame cannot be related to that frame.
                            float alongCurvePos = prevStep.attachingToCurveFrames[0].curveAttachingPosition;

                            // When a chain is selected, its first frame's curve position is either
                            // its own recorded position, if it is among the step's attached
                            // frames, or the first attached frame's position shifted by the bone
                            // length between the two frames.
                            if (childCharacterFrames.Count > 0)
                            {   //Determine cation curvePosition.
                                bool found = false;
                                // The loop does not stop at a match, so if the same frame appears
                                // more than once the last matching entry supplies the position.
                                foreach (FrameDerived frame in prevStep.attachingToCurveFrames)
                                {
                                    if (frame == childCharacterFrames[0])
                                    {
                                        found = true;
                                        alongCurvePos = frame.curveAttachingPosition;
                                    }
                                }
                                // TotalLength must be positive because the chain length is divided
                                // by it below; with zero length the default position is kept.
                                if (!found
                                 && cCharInterestOf.TotalLength > 0)
                                {   //Skin enveloping around can have same frame selected twice!!!
                                    // The walk below follows parentFrame links from the first
                                    // attached frame upward until it reaches the selected frame,
                                    // so this branch handles a selected frame above the attached
                                    // one in the hierarchy.
                                    if (FrameDerived.Contains((FrameDerived)childCharacterFrames[0], prevStep.attachingToCurveFrames[0]))
                                    {   //<= If the frame where this
                                        float length = 0;
                                        for (FrameDerived framePt = prevStep.attachingToCurveFrames[0],
                                             childFrm = (FrameDerived)childCharacterFrames[0];
                                             framePt != childFrm; framePt = framePt.parentFrame)
                                        {
                                            // Adds each bone's world-space pivot-to-parent length
                                            // along the walk; the selected frame's own length is
                                            // not included because the loop stops on reaching it.
                                            length += framePt.pivotPtToParentWSLength;
                                        }
                                        // Converts the world length to a normalised curve offset;
                                        // for example a conversion rate of 1, a total length of 20
                                        // and a chain length of 5 give 5 × 1 / 20 = 0.25.
                                        length *= cCharInterestOf.WorldLengthToCurveSpaceLengthConversionRate / cCharInterestOf.TotalLength;
                                        // On a reversed attachment the offset is added, otherwise
                                        // subtracted; for example 0.9 + 0.25 = 1.15 when reversed.
                                        if (((PositionAction)prevStep.parent).boneAction.reverseAttachingToCurve)
                                            alongCurvePos += length;
                                        else
                                            alongCurvePos -= length;

                                        // Only closed curves wrap; on an open curve the position
                                        // can stay below 0 or above 1.
                                        if (cCharInterestOf.IsEnclosed)
                                        {
                                            // Values above 1 wrap around, for example 1.15 % 1 =
                                            // 0.15; exactly 1 is left as 1.
                                            if (alongCurvePos > 1)
                                            {
                                                alongCurvePos %= 1;
                                            }
                                            // Negative values are mirrored, wrapped and taken from
                                            // the end, for example -0.1 becomes 0.1, stays 0.1 and
                                            // then 1 - 0.1 = 0.9.
                                            if (alongCurvePos < 0)
                                            {
                                                alongCurvePos = -alongCurvePos;
                                                alongCurvePos %= 1;
                                                alongCurvePos = 1 - alongCurvePos;
                                            }
                                        }
                                    }   //if (FrameDerived.Contains((FrameDerived)childCharacterFrames[0], prevStep.attachingToCurveFrames[0]))
                                    else if (FrameDerived.Contains(prevStep.attachingToCurveFrames[0], (FrameDerived)childCharacterFrames[0]))
                                    {   //If selected frame is parent of the attachingToCurveFrames[0]
                                        // Here the walk runs from the selected frame upward to the
                                        // first attached frame, and the sign of the offset is the
                                        // opposite of the branch above; for example, not reversed,
                                        // 0.4 + 0.25 = 0.65.
                                        float length = 0;
                                        for (FrameDerived framePt = (FrameDerived)childCharacterFrames[0],
                                        targetFrm = prevStep.attachingToCurveFrames[0];
                                        framePt != targetFrm; framePt = framePt.parentFrame)
                                        {
                                            length += framePt.pivotPtToParentWSLength;
                                        }
                                        length *= cCharInterestOf.WorldLengthToCurveSpaceLengthConversionRate / cCharInterestOf.TotalLength;
                                        if (((PositionAction)prevStep.parent).boneAction.reverseAttachingToCurve)
                                            alongCurvePos -= length;
                                        else
                                            alongCurvePos += length;
                                        // Same wrapping rules as the branch above: above 1 takes
                                        // the remainder, below 0 counts back from the end, and
                                        // open curves are not wrapped.
                                        if (cCharInterestOf.IsEnclosed)
                                        {
                                            if (alongCurvePos > 1)
                                            {
                                                alongCurvePos %= 1;
                                            }
                                            if (alongCurvePos < 0)
                                            {
                                                alongCurvePos = -alongCurvePos;
                                                alongCurvePos %= 1;
                                                alongCurvePos = 1 - alongCurvePos;
                                            }
                                        }
                                    }   //else if (Contains(prevStep.attachingToCurveFrames[0], (FrameDerived)childCharacterFrames[0]))
                                }   //if (!found && cCharInterestOf.TotalLength > 0)
                            }   //if (childCharacterFrames.Count > 0)

                            // Passes the current parent frame, the detach flag from an empty
                            // chain, the form's parent-scale choice, the chain, the computed
                            // position and the reverse flag, and labels the change by whether it
                            // detaches.
                            operationManager.graphicWindow.CreateActionAttachingToCurveKey(operationManager.selectedCharacter,
                                selectedParentFrm, detach, operationManager.mainForm.attachObjectControl.UseParentScale, frms,
                                alongCurvePos, isCloseToHead, true, true,
                                detach ? "Detach object" : "Attach object");

                            // Timeline keys are set again after the new key is recorded, then the
                            // cache reset makes Update re-read the step.
                            graphicWindow.timeScaler.SetKeys();

                            updateTimeFromStepSave = -1;
                            graphicWindow.UpdateView();

                            return true;
                        }   //if (BoneAction.IsAttachingToCurveCharacter(operationManager.selectedCharacter,
                    }   //if (operationManager.selectedCharacter != null)

                    // Reached for a missing character, a terrain character, a character not on a
                    // curve at this time, or string mode without a selected character.
                    return false;
                }   //public bool CreateKey()

                /// <summary>
                /// Ends a click: turns view adjustment back on after a left release and disarms the
                /// curve-detach readiness.
                /// </summary>
                public override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
                {
                    // Curve detaching needs a fresh hover: OnMouseMove arms this flag again only
                    // while the cursor is over the attached curve.
                    isReadyToCancelAttatchingToCurve = false;

                    if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        graphicWindow.cursorClerk.canAdjustView = true;
                    }
                }   //public override void OnMouseUp()
                /// <summary>
                /// A left click commits what hovering prepared, trying in order string mode, a
                /// pending temporary chain, a curve attach, a parent attach or detach, and finally
                /// a curve detach. A right double click clears the chosen child frames and string
                /// frames.
                /// </summary>
                public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
                {
                    if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        // When a bone was under the cursor, view adjustment is switched off until
                        // OnMouseUp turns it back on.
                        if(prevSelectedFrame != null)
                            graphicWindow.cursorClerk.canAdjustView = false;

                        if (IsInStringFrameMode)
                        {
                            if (operationManager.selectedCharacter != null)
                            {
                                if (hilightedStringFrames.Count > 0)
                                {
                                    selectedStringFrames.Clear();

                                    // The hover chain runs from the hovered bone up to the parent
                                    // frame, so copying it backwards puts the parent-side frame
                                    // first in the selection.
                                    for (int i = hilightedStringFrames.Count - 1; i > -1; i--)
                                    {
                                        selectedStringFrames.Add(hilightedStringFrames[i]);
                                    }
                                }


                                BoneActionStep strConstraitStep; int unitIntvDist; //current
                                // Reads the selected character's step at the current time,
                                // truncated to int.
                                graphicWindow.GetCurrentActionStep((int)graphicWindow.timeScaler.currentScaleNum,
                                    operationManager.selectedCharacter, out strConstraitStep, out unitIntvDist);

                                bool isDetaching = false;
                                // Clicking the bone that the current step already attaches to
                                // records a detach key and clears all string and parent highlights
                                // on that parent's character.
                                if (prevSelectedFrame != null
                                 && strConstraitStep != null && strConstraitStep.frameAttachTo == prevSelectedFrame)
                                {   //If the clicked bone is selected bone, detach it.
                                    isDetaching = true;

                                    operationManager.graphicWindow.CreateActionKey(operationManager.selectedCharacter,
                                        null, true, operationManager.mainForm.attachObjectControl.UseParentScale, "Detach object");

                                    selectedStringFrames.Clear();
                                    foreach (FrameDerived fd in strConstraitStep.frameAttachTo.character.allFrames)
                                    {
                                        fd.designPurposeProperties.isSelectedForScalingHighlight = false;
                                        fd.designPurposeProperties.isSelectedForParent = false;
                                        operationManager.mainForm.attachObjectControl.UseAsStringConstraint = false;
                                    }
                                }   //if (prevSelectedFrame != null
                                
                                // Otherwise a non-empty hover chain is committed as a string
                                // constraint; an empty one leaves the previous selection and
                                // creates no key.
                                if (!isDetaching && hilightedStringFrames != null && hilightedStringFrames.Count > 0)
                                { 
                                    CreateKey();
                                }
                            }//if (operationManager.selectedCharacter != null)
                        }   //if (IsInStringFrameMode)
                        else if (childCharacterFramesTemperary.Count > 0)
                        {
                            // A chain prepared by hovering becomes the child selection, its first
                            // frame becomes the manager's selected frame, and CreateKey then
                            // records a curve key if the character is attached to a curve at this
                            // time.
                            childCharacterFrames = new System.Collections.ArrayList();
                            foreach (FrameDerived frm in childCharacterFramesTemperary)
                            {
                                childCharacterFrames.Add(frm);
                            }
                            childCharacterFramesTemperary.Clear();

                            operationManager.SelectedFrame = (FrameDerived)childCharacterFrames[0];
                            CreateKey();
                        }   //if (childCharacterFramesTemperary.Count > 0)
                        else if (childCharacterFrames.Count > 0)
                        {//Create a new action key.

                            // Attaching to a curve needs a curve point found while hovering;
                            // terrain characters are never attached to curves.
                            if (prevSelectedCurveCharacter != null)
                            {   //Create step attaching to curve.
                                if (!(((FrameDerived)childCharacterFrames[0]).character is TerrainCharacter))
                                {
                                    // Typed copy of the chain for the window's curve key method.
                                    FrameDerived[] sel3045Frms = new FrameDerived[childCharacterFrames.Count];
                                    for (int i = 0; i < childCharacterFrames.Count; i++)
                                    {
                                        sel3045Frms[i] = (FrameDerived)childCharacterFrames[i];
                                    }
                                    // facingForward is true when the first frame's X axis (first
                                    // row of its combined matrix) points against the curve tangent
                                    // found at hover; for example axis (1,0,0) and tangent
                                    // (-1,0,0) give a dot of -1, so true.
                                    bool facingForward = SlimDX.Vector3.Dot(
                                        new SlimDX.Vector3(sel3045Frms[0].CombinedTransformationMatrix.M11,
                                                            sel3045Frms[0].CombinedTransformationMatrix.M12,
                                                            sel3045Frms[0].CombinedTransformationMatrix.M13),
                                        selectedCurvePtTangent) < 0;
                                    
                                    // The parent is the curve's first child frame when it has one,
                                    // else its root, and the position is the curve length measured
                                    // while hovering.
                                    operationManager.graphicWindow.CreateActionAttachingToCurveKey(((FrameDerived)childCharacterFrames[0]).character,
                                        (prevSelectedCurveCharacter.frameRoot.FirstChild != null) ? (FrameDerived)prevSelectedCurveCharacter.frameRoot.FirstChild : prevSelectedCurveCharacter.frameRoot, 
                                        false, operationManager.mainForm.attachObjectControl.UseParentScale, sel3045Frms, selectedCurveLength, facingForward,
                                        true, true, "Attach object");

                                    // Removes the curve's hover highlight once the key is
                                    // recorded.
                                    CurveCharacter.SetCurveHighlightStatus(prevSelectedCurveCharacter, 0, false);

                                    graphicWindow.timeScaler.SetKeys();

                                    // View adjustment stays off after the commit; OnMouseUp
                                    // enables it again.
                                    graphicWindow.cursorClerk.canAdjustView = false;
                                    CleanUpFramesSelectedForParent();
                                    updateTimeFromStepSave = -1;
                                }
                            }   //if (prevSelectedCurveCharacter != null)
                            else if (selectedParentFrame != null)
                            {   //Create step attaching to new character.
                                // Reads the child character's current step so that clicking the
                                // parent it already has toggles to a detach instead of a new
                                // attach.
                                BoneActionStep strDstBefore; int unitIntvDist;
                                graphicWindow.GetCurrentActionStep((int)graphicWindow.timeScaler.currentScaleNum,
                                    ((FrameDerived)childCharacterFrames[0]).character, out strDstBefore, out unitIntvDist);
                                if (strDstBefore != null && strDstBefore.frameAttachTo == selectedParentFrame)
                                {//Detach step if clicked on the same parent so to detach.
                                    operationManager.graphicWindow.CreateActionKey(((FrameDerived)childCharacterFrames[0]).character,
                                        null, true, operationManager.mainForm.attachObjectControl.UseParentScale, "Detach object");
                                }
                                else
                                {
                                    // A terrain child accepts only a terrain parent; returning
                                    // here records no key and also skips clearing
                                    // selectedParentFrame and prevSelectedFrame.
                                    if (((FrameDerived)childCharacterFrames[0]).character is TerrainCharacter
                                     && !(selectedParentFrame.character is TerrainCharacter))
                                    {//Terrain must be attached to terrain.
                                        return;
                                    }

                                    operationManager.graphicWindow.CreateActionKey(((FrameDerived)childCharacterFrames[0]).character,
                                        selectedParentFrame, false, operationManager.mainForm.attachObjectControl.UseParentScale, "Attach object");
                                }

                                // The parent candidate and its highlights are dropped after the
                                // key, and the cache reset makes Update show the new step.
                                selectedParentFrame = null;
                                CleanUpFramesSelectedForParent();
                                updateTimeFromStepSave = -1;
                            }   //if (selectedParentFrame != null)
                        }   //if (childCharacterFrames != null && childCharacterFrames.Count > 0)
                        else if (isReadyToCancelAttatchingToCurve && operationManager.selectedCharacter != null)
                        {
                            // Hovering the curve the character is attached to armed this branch;
                            // the click records a detach key with no parent and no frames, using
                            // the last measured curve length.
                            operationManager.graphicWindow.CreateActionAttachingToCurveKey(operationManager.selectedCharacter,
                                null, true, false, null, selectedCurveLength, false, true, 
                                true, "Detach object");

                            // Removes the curve's hover highlight after detaching.
                            CurveCharacter.SetCurveHighlightStatus(prevSelectedCurveCharacter, 0, false);

                            graphicWindow.timeScaler.SetKeys();

                            graphicWindow.cursorClerk.canAdjustView = false;

                            CleanUpFramesSelectedForParent();
                            updateTimeFromStepSave = -1;
                        }   //ence if (isReadyToCancelAttatchingToCurve...

                        // Forgets the hovered bone so the next click depends on a new hover.
                        prevSelectedFrame = null;
                    }   //if (e.Button == System.Windows.Forms.MouseButtons.Left)




                    // A right double click cancels the current choices without recording any key.
                    if (e.Button == System.Windows.Forms.MouseButtons.Right
                     && graphicWindow.cursorClerk.mouseRightBtnDoubleClicked)
                    {
                        // Clears the scale marks from the child character's hierarchy starting at
                        // its root before emptying the chain.
                        if (childCharacterFrames != null && childCharacterFrames.Count > 0)
                        {
                            ((FrameDerived)childCharacterFrames[0]).character.DeselecteScaleFrames(((FrameDerived)childCharacterFrames[0]).character.frameRoot, false);

                            childCharacterFrames.Clear();
                        }

                        if (selectedStringFrames.Count > 0)
                        {
                            // String highlights are cleared over every frame of the character
                            // owning the first selected string frame.
                            foreach (FrameDerived fd in ((FrameDerived)selectedStringFrames[0]).character.allFrames)
                                fd.designPurposeProperties.isSelectedForScalingHighlight = false;

                            selectedStringFrames.Clear();
                        }
                    }
                }   //public override void OnMouseDown()
                /// <summary>
                /// Hover only runs when no button is pressed; it refreshes candidates and
                /// highlights without recording keys and disarms curve detaching first.
                /// </summary>
                public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
                {
                    isReadyToCancelAttatchingToCurve = false;

                    if (e.Button == System.Windows.Forms.MouseButtons.None)
                    {
                        #region record mouse over character.
                        /////////////////////////////////////////////
                        //Pick select the hovering character.
                        FrameDerived fdNow = operationManager.FindSelectedBoneUnderCursor(null, new Character[] { });



                        /////////////////////////////////////////////
                        //Indicate the bone under the cursor.
                        if(prevSelectedFrame != null)
                        {
                            // Clears scale marks and string highlights on the previously hovered
                            // character so only the new hover's marks remain.
                            prevSelectedFrame.character.DeselecteScaleFrames(prevSelectedFrame.character.frameRoot, false);
                            foreach (FrameDerived fd in prevSelectedFrame.character.allFrames)
                            {
                                fd.designPurposeProperties.isSelectedForScalingHighlight = false;
                            }
                        }
                        // The hover highlight of the previously found curve is turned off before
                        // searching again.
                        if (prevSelectedCurveCharacter != null)
                            CurveCharacter.SetCurveHighlightStatus(prevSelectedCurveCharacter,
                                0, false);

                        // prevSelectedFrame now holds the bone under the cursor, or null when
                        // there is none.
                        prevSelectedFrame = fdNow;


                        if(IsInStringFrameMode)
                        {//Given only two child frames, string hilighted in the frames in between.
                            // The hover chain is rebuilt on each move, and the committed string
                            // frames are highlighted again because the clearing above removed
                            // their flags.
                            hilightedStringFrames.Clear();
                            foreach (FrameDerived strFm in selectedStringFrames)
                            {
                                strFm.designPurposeProperties.isSelectedForScalingHighlight = true;
                            }

                            // A string chain is offered only when a string-capable step exists at
                            // this time.
                            if (prevSelectedFrame != null && CanDoStringContraintOperation() != null)
                            {
                                BoneActionStep currentStep; int strDstBeforetIntvDist;
                                operationManager.selectedCharacter.boneAction.positionAction.GetCurrentStep(
                                    graphicWindow.timeScaler.currentScaleNum, out currentStep, out strDstBeforetIntvDist);

                                // The Contains check guards the upward walk below, which stops
                                // only on reaching the attach frame, and the hovered bone must
                                // belong to the parent character.
                                if (prevSelectedFrame.character == currentStep.frameAttachTo.character 
                                 && FrameDerived.Contains(currentStep.frameAttachTo, prevSelectedFrame))
                                {
                                    // Hovering a frame that is already in the string selection
                                    // adds no new chain.
                                    bool found = false;
                                    foreach (FrameDerived strFm in selectedStringFrames)
                                    {
                                        if (strFm == prevSelectedFrame)
                                        {
                                            found = true;
                                            break;
                                        }
                                    }


                                    if (!found)
                                        for(FrameDerived frm = prevSelectedFrame; true; frm = frm.parentFrame)
                                        {
                                            hilightedStringFrames.Add(frm);

                                            if (frm == currentStep.frameAttachTo)
                                                break;
                                        }


                                    foreach (FrameDerived frm in hilightedStringFrames)
                                    {
                                        frm.designPurposeProperties.isSelectedForScalingHighlight = true;
                                    }
                                }   //if (prevSelectedFrame.character == currentStep.frameAttachTo.character && FrameDerived.Contains(currentStep.frameAttachTo, prevSelectedFrame))
                            }   //if (prevSelectedFrame != null)
                        }   //if(IsInStringFrameMode)
                        else if (!SelectFrame(prevSelectedFrame, true))
                        {
                            // Outside string mode, SelectFrame in indication mode first tries to
                            // extend the child chain with the hovered bone, and curve or parent
                            // targets are looked for only when that yields no candidate.
                            if (childCharacterFrames.Count > 0)
                            {//Prepare for Attach childCharacterFrames to curve.


                                /////////////////////////////////////////////
                                //Pick select the hovering curve character.
                                prevSelectedCurveCharacter = null;

                                    // The first curve under the cursor wins; a curve is skipped
                                    // when it is the child character itself or when its current
                                    // parent chain leads back to the child. The out parameter is
                                    // written for every curve tested, so selectedCurveLength ends
                                    // holding the last tested curve's value.
                                    foreach (Character ch in graphicWindow.containedCharacters)
                                    {
                                        if (ch is CurveCharacter)
                                        {
                                            CurveCharacter cv = (CurveCharacter)ch;

                                            if (!IsWillBeChildCharaterAParentAlready(cv, 
                                                ((FrameDerived)childCharacterFrames[0]).character)
                                             && CurveCharacter.FindMouseOverPosition(cv, 0, new System.Drawing.Point(e.X, e.Y), out selectedCurveLength))
                                            {
                                                SlimDX.Vector3 pt = SlimDX.Vector3.Zero;
                                                // Samples the curve at the hovered position to get
                                                // the tangent that the click uses for facing.
                                                cv.GetPoint(0, selectedCurveLength, true, ref pt, ref selectedCurvePtTangent);
                                                prevSelectedCurveCharacter = cv;
                                                //Indicate already selected character.
                                                CurveCharacter.SetCurveHighlightStatus(prevSelectedCurveCharacter,
                                                    0, true);
                                                break;
                                            }
                                        }
                                    }


                                //////////////////////
                                //Below operation is bone parenting operation.
                                if (prevSelectedCurveCharacter == null)
                                {
                                    #region record parent
                                    // With no curve under the cursor, bone parenting is checked;
                                    // the selected character's current parent frame is read so its
                                    // mark is not removed.
                                    BoneActionStep currentStep_fp = null; int strDstBeforetIntvDist_fp = 0;
                                    BoneActionStep nextStep_fp = null; int strDstNextIntvDist_fp = 0;
                                    operationManager.selectedCharacter.boneAction.positionAction.GetCurrentAndNextSteps(
                                        graphicWindow.timeScaler.currentScaleNum,
                                        out currentStep_fp, out strDstBeforetIntvDist_fp,
                                        out nextStep_fp, out strDstNextIntvDist_fp);
                                    FrameDerived existingParentFrame = null;
                                    if (currentStep_fp != null)
                                        existingParentFrame = currentStep_fp.frameAttachTo;

                                    // The previous parent candidate loses its highlight unless it
                                    // is the existing parent, which keeps the mark that Update
                                    // set.
                                    if (selectedParentFrame != null)
                                    {
                                        if (selectedParentFrame != existingParentFrame)
                                            selectedParentFrame.designPurposeProperties.isSelectedForParent = false;
                                    }
                                    selectedParentFrame = null;
                                    // Only a bone on a different character from the child chain
                                    // can become a parent candidate.
                                    FrameDerived frameOverParenting = (prevSelectedFrame != null && prevSelectedFrame.character != ((FrameDerived)childCharacterFrames[0]).character) ?
                                            prevSelectedFrame : null;


                                    if (frameOverParenting != null)
                                    {
                                        //Can not have a retationship that both character are child of each other. A charaacter can not be its own child's decendants child.
                                        BoneActionStep currentStep2; int strDstBeforetIntvDist2;
                                        // The child must have a step at this time, and the
                                        // candidate's character must not be the child nor have the
                                        // child anywhere in its current parent chain, which would
                                        // form a loop.
                                        graphicWindow.GetCurrentActionStep((int)graphicWindow.timeScaler.currentScaleNum,
                                            ((FrameDerived)childCharacterFrames[0]).character, out currentStep2, out strDstBeforetIntvDist2);
                                        if (currentStep2 != null
                                         && !IsWillBeChildCharaterAParentAlready(frameOverParenting.character,
                                        ((FrameDerived)childCharacterFrames[0]).character))
                                        {
                                            selectedParentFrame = frameOverParenting;
                                        }
                                    }


                                    // The accepted candidate is highlighted so the next click in
                                    // OnMouseDown attaches to it.
                                    if (selectedParentFrame != null)
                                    {
                                        selectedParentFrame.designPurposeProperties.isSelectedForParent = true;
                                    }
                                    #endregion
                                }   //if (prevSelectedCurveCharacter == null)
                            }   //if (childCharacterFrames != null && childCharacterFrames.Count > 0)
                            else if (operationManager.selectedCharacter != null)
                            {
                                // With no child chain chosen, the selected character's step is
                                // read to see whether it can be detached from a curve.
                                BoneActionStep currentStep; int unitIntvDist;
                                graphicWindow.GetCurrentActionStep((int)graphicWindow.timeScaler.currentScaleNum,
                                    operationManager.selectedCharacter, out currentStep, out unitIntvDist);

                                // Detaching is offered only when the step is keyed exactly at the
                                // current time and has frames attached to a curve.
                                if (currentStep != null && currentStep.timeScaleReading == graphicWindow.timeScaler.currentScaleNum
                                 && currentStep.attachingToCurveFrames != null && currentStep.attachingToCurveFrames.Length > 0)
                                {
                                    // The step's parent character is tested as the curve under the
                                    // cursor.
                                    CurveCharacter cv = (CurveCharacter)currentStep.frameAttachTo.character;
                                    if (CurveCharacter.FindMouseOverPosition(cv, 0,
                                    new System.Drawing.Point(e.X, e.Y), out selectedCurveLength))
                                    {
                                        SlimDX.Vector3 pt = SlimDX.Vector3.Zero;
                                        cv.GetPoint(0, selectedCurveLength, true, ref pt, ref selectedCurvePtTangent);
                                        prevSelectedCurveCharacter = cv;
                                        CurveCharacter.SetCurveHighlightStatus(prevSelectedCurveCharacter,
                                            0, true);

                                        // Arms the detach for the next click; moving off the curve
                                        // disarms it, because the flag is reset at the top of
                                        // every move.
                                        isReadyToCancelAttatchingToCurve = true;
                                    }
                                }
                            }   //else if (operationManager.selectedCharacter != null)
                        }   //else if (!SelectFrame(prevSelectedFrame, true))
                        #endregion
                    }   //if (e.Button == System.Windows.Forms.MouseButtons.None)
                }   //public override void OnMouseMove()


                /// <summary>
                /// Unlike the hover call, this one commits the frame into the child chain at once.
                /// </summary>
                public override void OnFrameSelected(FrameDerived frame)
                {///<summary> Callback function for the OnMouseMove. viewer_OnMouseMove() enter this function.</summary>
                    SelectFrame(frame, false);
                }   //public override void OnFrameSelected()
                /// <summary>
                /// Builds candidate frames in childCharacterFramesTemperary: a frame starts a chain
                /// when none exists, or extends an existing chain at either end along parent links
                /// on the same character. With indicationOnly false the candidates are committed
                /// and the temporary list is emptied, so the result is then always false.
                /// </summary>
                private bool SelectFrame(FrameDerived frameToSelect, bool indicationOnly)
                {///<summary> Return true only if find a frame to select.
                    ///The search is based on hiearichy first, then the frame pointed by the form looking up;</summary>
                    childCharacterFramesTemperary.Clear();

                    if (frameToSelect != null)
                    {
                        bool found = false;
                        // A frame already in the chain adds nothing, and the chain is only
                        // re-marked below.
                        foreach (FrameDerived frm in childCharacterFrames)
                        {
                            if (frm == frameToSelect)
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            // An empty chain takes the frame as its single candidate.
                            if (childCharacterFrames.Count == 0)
                            {
                                childCharacterFramesTemperary.Add(frameToSelect);
                            }
                            else if (frameToSelect.character == ((FrameDerived)childCharacterFrames[0]).character)
                            {
                                FrameDerived firstFrm = (FrameDerived)childCharacterFrames[0];
                                FrameDerived lastFrm = (FrameDerived)childCharacterFrames[childCharacterFrames.Count - 1];

                                // For a frame above the first chain frame, the path between them
                                // loses its first entry, is added backwards, and the existing
                                // chain follows, so the new frames come before the old ones.
                                if (FrameDerived.Contains(frameToSelect, firstFrm))
                                {
                                    System.Collections.ArrayList frames
                                        = FrameDerived.FindDirectTrainedFrames(frameToSelect, firstFrm);

                                    frames.RemoveAt(0);
                                    for (int i = frames.Count - 1; i > -1; i--)
                                    {
                                        childCharacterFramesTemperary.Add(frames[i]);
                                    }

                                    foreach (FrameDerived frm in childCharacterFrames)
                                    {
                                        childCharacterFramesTemperary.Add(frm);
                                    }
                                }
                                else if (FrameDerived.Contains(lastFrm, frameToSelect))
                                {
                                    // For a frame below the last chain frame, the path loses its
                                    // last entry and is added backwards after the existing chain,
                                    // so the new frames come after the old ones.
                                    System.Collections.ArrayList frames
                                        = FrameDerived.FindDirectTrainedFrames(lastFrm, frameToSelect);
                                    frames.RemoveAt(frames.Count - 1);

                                    foreach (FrameDerived frm in childCharacterFrames)
                                    {
                                        childCharacterFramesTemperary.Add(frm);
                                    }
                                    for (int i = frames.Count - 1; i > -1; i--)
                                    {
                                        childCharacterFramesTemperary.Add(frames[i]);
                                    }
                                }
                            }

                            // A frame on another character, or one in line with neither end of the
                            // chain, leaves no candidates, so committing would empty the chain.
                            if (!indicationOnly)
                            {
                                // Committing copies the candidates into a new list and clears the
                                // temporary one.
                                childCharacterFrames = new System.Collections.ArrayList();
                                foreach (FrameDerived frm in childCharacterFramesTemperary)
                                {
                                    childCharacterFrames.Add(frm);
                                }
                                childCharacterFramesTemperary.Clear();
                            }
                        }   //if (!found)
                    }   //if (frameToSelect != null)

                    // Marks both the committed chain and any pending candidates for scaling
                    // display.
                    foreach (FrameDerived frm in childCharacterFrames)
                    {
                        frm.designPurposeProperties.isSelectedForScaling = true;
                    }

                    foreach (FrameDerived frm in childCharacterFramesTemperary)
                    {
                        frm.designPurposeProperties.isSelectedForScaling = true;
                    }
                    return (childCharacterFramesTemperary.Count > 0);
                }   //private bool SelectFrame()
                /// <summary>
                /// Returns true when checkCharacter is the future child or when following current
                /// parent links from it reaches that child. For example, with A attached to B and B
                /// attached to C, checking (A, C) recurses through B and returns true. Recursion
                /// ends at a character with no current step or no parent.
                /// </summary>
                private bool IsWillBeChildCharaterAParentAlready(Character checkCharacter, Character willBeChildCharater)
                {
                    if (checkCharacter == willBeChildCharater)
                        return true;

                    BoneActionStep currentStep2; int strDstBeforetIntvDist2;
                    graphicWindow.GetCurrentActionStep((int)graphicWindow.timeScaler.currentScaleNum,
                        checkCharacter, out currentStep2, out strDstBeforetIntvDist2);
                    return (currentStep2 != null
                        && (currentStep2.frameAttachTo != null && IsWillBeChildCharaterAParentAlready(currentStep2.frameAttachTo.character, willBeChildCharater)));
                }   //private bool IsWillBeChildCharaterAParentAlready()

                #region callback functions.
                /// <summary>
                /// Removing the character that owns the chain resets all chain and parent state and
                /// refreshes at once through the cache reset.
                /// </summary>
                public override void OnSelectedCharacterRemoved(Character characterToRemove)
                {
                    if (childCharacterFrames != null && childCharacterFrames.Count > 0
                     && ((FrameDerived)childCharacterFrames[0]).character == characterToRemove)
                    {
                        prevSelectedFrame = null;

                        childCharacterFrames.Clear();
                        childCharacterFramesTemperary.Clear();

                        parentFrame = null;

                        selectedParentFrame = null;

                        updateTimeFromStepSave = -1;
                        Update();
                    }
                }
                /// <summary>
                /// Selecting a different character clears the old chain's scale marks and all
                /// selection lists, including string frames, before the base handling; reselecting
                /// the same character, or having no chain, keeps the state.
                /// </summary>
                public override void OnCharacterSelected(Character character)
                {
                    if (childCharacterFrames != null && childCharacterFrames.Count > 0
                     && ((FrameDerived)childCharacterFrames[0]).character != character)
                    {
                        foreach (FrameDerived frm in ((FrameDerived)childCharacterFrames[0]).character.allFrames)
                        {
                            frm.designPurposeProperties.isSelectedForScaling = false;
                        }


                        prevSelectedFrame = null;

                        childCharacterFrames.Clear();
                        childCharacterFramesTemperary.Clear();

                        parentFrame = null;

                        selectedParentFrame = null;

                        hilightedStringFrames.Clear();
                        selectedStringFrames.Clear();

                        updateTimeFromStepSave = -1;
                        Update();
                    }

                    // The base handling runs whether or not the selection state was cleared.
                    base.OnCharacterSelected(character);
                }   //public override void OnCharacterSelected(Character character)

                #endregion
            }   //private class AttachCharacter : LiveOnOperation
        }   //public class OperationManager
    }   //public class AnimationDesignGraphicWindow : BaseGraphicWindow
}   //namespace LanlaNor.AnimationDesign
