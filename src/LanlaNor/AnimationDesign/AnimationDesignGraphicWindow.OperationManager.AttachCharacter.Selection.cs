/*
 * Mouse handling for three editing operations in the animation design window: attaching one
 * character to another character's frame or to a curve, adding characters to a multi-selection,
 * and picking frames. In AttachCharacter, OnMouseMove only previews: it records the bone under the
 * cursor, highlights a candidate frame chain, curve point, parent frame or string-frame chain, and
 * stores them in shared fields. OnMouseDown then commits that stored state through CreateKey,
 * CreateActionKey or CreateActionAttachingToCurveKey, so a click acts on whatever the last
 * button-free move found. SelectCharacter keeps operationManager.otherCharacters and their
 * isSelectedForAnimationDesign flags in step, using Ctrl and Ctrl+Shift and matching cursors.
 * FramesSelector keeps a selectedFrames list whose first entry is mirrored into
 * operationManager.SelectedFrame.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using  SlimDX.Direct3D9;
using LanlaNor;
using SlimDX;
using System.Drawing;
using System.Collections;
using Microsoft.Win32;
using LanlaNor.AnimationDesign;
using System.Drawing.Imaging;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        #region OperationManager
        public partial class OperationManager
        {
            #region AttachCharacter
            private partial class AttachCharacter : LiveOnOperation
            {
                /// <summary>
                /// Only a left click commits anything. The branches are tried in a fixed order:
                /// string-frame mode first, then a chain previewed but not yet committed, then a
                /// committed chain (curve attach or parent attach), and last a curve detach. A
                /// right double click clears the chain and the string-frame selection instead.
                /// </summary>
                public override void OnMouseDown(object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left  )
                    {
                        // prevSelectedFrame is non-null only when the last button-free move found
                        // a bone under the cursor, so canAdjustView is switched off only for
                        // clicks that land on a bone.
                        if ( prevSelectedFrame != null )
                        {
                            graphicWindow.cursorClerk.canAdjustView = false;
                        }

                        if (IsInStringFrameMode)
                        {
                            if (operationManager.selectedCharacter != null)
                            {
                                // The highlighted chain is copied in reverse. OnMouseMove fills it
                                // from the hovered frame up to the attach frame, so hovering C
                                // with parent B under attach frame A gives [C, B, A] and the
                                // selection becomes [A, B, C]. An empty highlight leaves the
                                // earlier selection as it was.
                                if (hilightedStringFrames.Count > 0)
                                {
                                    selectedStringFrames.Clear();

                                    for (int i = hilightedStringFrames.Count - 1; i > -1; i--)
                                    {
                                        selectedStringFrames.Add(hilightedStringFrames[i]);
                                    }
                                }

                                BoneActionStep step;
                                int stepNum;
                                // Reads the selected character's action step at the current
                                // time-scale position; the step's frameAttachTo decides below
                                // whether the click toggles off the current attachment.
                                graphicWindow.GetCurrentActionStep(graphicWindow.timeScaler.currentScaleNum, operationManager.selectedCharacter, out  step, out stepNum);

                                bool isAttachAborted = false;
                                // Clicking the very frame the current step is already attached to
                                // works as a toggle: it writes a "Detach object" key with a null
                                // parent, clears the string selection and resets the highlight and
                                // parent flags on every frame of that parent character.
                                if (prevSelectedFrame != null  &&
                                    step != null)
                                {
                                    if (step.frameAttachTo == prevSelectedFrame)
                                    {
                                        isAttachAborted = true;

                                        operationManager.graphicWindow.CreateActionKey(operationManager.selectedCharacter, null,
                                                    true,  operationManager.mainForm.attachObjectControl.UseParentScale, "Detach object");

                                        selectedStringFrames.Clear();
                                        foreach (FrameDerived f in step.frameAttachTo.character.allFrames)
                                        {
                                            f.designPurposeProperties.isSelectedForScalingHighlight = false;
                                            f.designPurposeProperties.isSelectedForParent = false;

                                            // UseAsStringConstraint is switched off together with
                                            // the detach, so the control no longer shows string
                                            // constraint mode.
                                            operationManager.mainForm.attachObjectControl.UseAsStringConstraint = false;
                                        }
                                    }
                                }

                                // A string key is created only when the click was not a detach and
                                // OnMouseMove found a highlighted chain to select.
                                if ( (isAttachAborted == false ) && hilightedStringFrames != null && hilightedStringFrames.Count > 0)
                                {
                                    CreateKey();
                                }
                            }
                        } 
                        else if (childCharacterFramesTemperary.Count > 0)
                        {
                            // A non-empty temporary list means the last move previewed a chain
                            // change that was never committed. It is promoted to a new committed
                            // list, the temporary list is emptied, and the first frame (the
                            // ancestor end of the chain) becomes the operation manager's selected
                            // frame before the key is written.
                            childCharacterFrames = new ArrayList();
                            foreach (FrameDerived f in childCharacterFramesTemperary)
                            {
                                childCharacterFrames.Add(f);
                            }
                            childCharacterFramesTemperary.Clear();

                            operationManager.SelectedFrame = (FrameDerived)childCharacterFrames[0];

                            CreateKey();
                        }
                        else if (childCharacterFrames.Count > 0 )
                        {
                            // prevSelectedCurveCharacter is set by OnMouseMove only while the
                            // pointer is over a curve that may become a parent, so a click here
                            // attaches the chain's character to that curve at the stored curve
                            // length.
                            if (prevSelectedCurveCharacter != null )
                            {
                                // Terrain characters are never attached to curves; for them the
                                // click does nothing and all preview state is kept.
                                if ( !( ((FrameDerived)childCharacterFrames[0]).character is TerrainCharacter ))
                                {
                                    // The untyped ArrayList is copied into a typed array because
                                    // the curve attach call takes FrameDerived[].
                                    FrameDerived[] childFrames = new FrameDerived[childCharacterFrames.Count];
                                    for (int i = 0; i < childCharacterFrames.Count; i++)
                                    {
                                        childFrames[i] = (FrameDerived)childCharacterFrames[i];
                                    }

                                    // The first row of the head frame's combined matrix is used as
                                    // a direction and compared with the curve tangent stored by
                                    // OnMouseMove. A negative dot product means they point
                                    // opposite ways: a row of (1,0,0) against a tangent of
                                    // (-1,0,0) gives -1, so true is passed.
                                    Vector3 prevSelectedFramePos = new Vector3(childFrames[0].CombinedTransformationMatrix.M11, childFrames[0].CombinedTransformationMatrix.M12, childFrames[0].CombinedTransformationMatrix.M13);
                                    bool characterFramesPointedAtChildCharacterCurve = Vector3.Dot(prevSelectedFramePos, selectedCurvePtTangent) < 0;

                                    // The attach target is the first child of the curve's root
                                    // frame when it has one, otherwise the root itself.
                                    operationManager.graphicWindow.CreateActionAttachingToCurveKey(((FrameDerived)childCharacterFrames[0]).character,
                                                ((FrameDerived)prevSelectedCurveCharacter.frameRoot).FirstChild != null ? (FrameDerived)((FrameDerived)prevSelectedCurveCharacter.frameRoot).FirstChild : prevSelectedCurveCharacter.frameRoot,
                                                false,   operationManager.mainForm.attachObjectControl.UseParentScale,
                                                childFrames,  selectedCurveLength, characterFramesPointedAtChildCharacterCurve, true, true,  "Attach object");

                                    // After the key is written, the curve highlight is removed,
                                    // the time scaler's key marks are refreshed and the
                                    // parent-selection flags are cleaned up, as the other
                                    // committing branches also do.
                                    CurveCharacter.SetCurveHighlightStatus(prevSelectedCurveCharacter, 0, false);
                                    this.graphicWindow.timeScaler.SetKeys();
                                    graphicWindow.cursorClerk.canAdjustView = false;

                                    CleanUpFramesSelectedForParent();
                                    this.updateTimeFromStepSave = -1;
                                }
                            }
                            else if (selectedParentFrame != null)
                            {
                                {
                                    // Looks up the step of the chain's character rather than the
                                    // selected character, because that character is the one being
                                    // attached.
                                    BoneActionStep step;
                                    int stepNum;
                                    graphicWindow.GetCurrentActionStep(graphicWindow.timeScaler.currentScaleNum, ((FrameDerived)childCharacterFrames[0]).character, out  step, out stepNum);
                                    // If the chain's character is already attached to this parent
                                    // at the current time, the click toggles the attachment off
                                    // with a null-parent "Detach object" key.
                                    if (step != null && step.frameAttachTo == selectedParentFrame)
                                    {
                                        operationManager.graphicWindow.CreateActionKey(((FrameDerived)childCharacterFrames[0]).character, null, true, operationManager.mainForm.attachObjectControl.UseParentScale, "Detach object");
                                    }
                                    else
                                    {
                                        // A terrain character may only be attached to another
                                        // terrain character. This return also skips the cleanup
                                        // below and the reset of prevSelectedFrame, so the parent
                                        // highlight stays on.
                                        if (((FrameDerived)childCharacterFrames[0]).character is TerrainCharacter && !(selectedParentFrame.character is TerrainCharacter))
                                        {
                                            return;
                                        }

                                        operationManager.graphicWindow.CreateActionKey(((FrameDerived)childCharacterFrames[0]).character, selectedParentFrame,
                                                            false, operationManager.mainForm.attachObjectControl.UseParentScale, "Attach object");
                                    }
                                }

                                // The parent candidate is cleared after the key, so the next move
                                // has to find a new one.
                                selectedParentFrame = null;

                                CleanUpFramesSelectedForParent();
                                this.updateTimeFromStepSave = -1;
                            }
                        }
                        else if ( this.isReadyToCancelAttatchingToCurve && operationManager.selectedCharacter != null)
                        {
                            // isReadyToCancelAttatchingToCurve is true only when the last move
                            // hovered the curve that the selected character's current key is
                            // attached to, so this click writes a curve detach with no curve and
                            // no frames.
                            operationManager.graphicWindow.CreateActionAttachingToCurveKey(operationManager.selectedCharacter,
                                                 null,
                                                true, false,
                                                null, selectedCurveLength, false, true, 
                                                true, "Detach object");

                            // prevSelectedCurveCharacter here is the curve found by that same
                            // hover, so its highlight is turned off.
                            CurveCharacter.SetCurveHighlightStatus(prevSelectedCurveCharacter, 0, false);
                            this.graphicWindow.timeScaler.SetKeys();
                            graphicWindow.cursorClerk.canAdjustView = false;

                            CleanUpFramesSelectedForParent();
                            this.updateTimeFromStepSave = -1;
                        }

                        // Each left click that gets this far forgets the hovered bone, so nothing
                        // is committed again until the next move finds a bone.
                        prevSelectedFrame = null;                        
                    }

                    // deselect child or string frames (with double click right mouse button)
                    if (e.Button == MouseButtons.Right && graphicWindow.cursorClerk.mouseRightBtnDoubleClicked)
                    {
                        // Deselects the scaling flags from the chain character's root down and
                        // empties the committed chain.
                        if (childCharacterFrames != null && childCharacterFrames.Count > 0)
                        {
                            ((FrameDerived)childCharacterFrames[0]).character.DeselecteScaleFrames(
                                        ((FrameDerived)childCharacterFrames[0]).character.frameRoot, false);
                            childCharacterFrames.Clear();
                        }

                        // Only the scaling-highlight flag is cleared here; the isSelectedForParent
                        // flags are left as they are.
                        if (selectedStringFrames.Count > 0)
                        {
                            foreach (FrameDerived f in ((FrameDerived)selectedStringFrames[0]).character.allFrames)
                            {
                                f.designPurposeProperties.isSelectedForScalingHighlight = false;
                            }
                            selectedStringFrames.Clear();
                        }
                    }
                }

                /// <summary>
                /// Works only while no button is held. The curve-detach flag is reset on every move
                /// and set again only if the pointer is still over the attached curve. Highlights
                /// from the previous hover are removed before the new hover is recorded.
                /// </summary>
                public override void OnMouseMove(object sender, MouseEventArgs e)
                {
                    this.isReadyToCancelAttatchingToCurve = false;

                    if (e.Button == MouseButtons.None )
                    {
                        // The bone under the cursor, or null when there is none; it replaces
                        // prevSelectedFrame after the old highlight has been removed.
                        FrameDerived frame = operationManager.FindSelectedBoneUnderCursor(null, new Character[]{});
                        if (prevSelectedFrame != null)
                        {
                            // The whole character of the previous hover loses its scale-frame
                            // selection and scaling highlight, so highlights never build up from
                            // move to move.
                            prevSelectedFrame.character.DeselecteScaleFrames(prevSelectedFrame.character.frameRoot, false);
                            foreach (FrameDerived f in prevSelectedFrame.character.allFrames)
                            {
                                f.designPurposeProperties.isSelectedForScalingHighlight = false;
                            }
                        }
                        if (prevSelectedCurveCharacter != null)
                        {
                            CurveCharacter.SetCurveHighlightStatus(prevSelectedCurveCharacter, 0, false);
                        }

                        prevSelectedFrame = frame;

                        if (IsInStringFrameMode )
                        {
                            // The string highlight is rebuilt from scratch on every move. The
                            // selected string frames are flagged again because the loop above may
                            // have just cleared them on the same character.
                            hilightedStringFrames.Clear();

                            foreach (FrameDerived f in selectedStringFrames)
                            {
                                f.designPurposeProperties.isSelectedForScalingHighlight = true;
                            }

                            // Continues only when a bone is hovered and
                            // CanDoStringContraintOperation returns non-null. The step comes from
                            // the selected character's position action at the current time.
                            if ( prevSelectedFrame != null && CanDoStringContraintOperation() != null)
                            {
                                BoneActionStep boneActionStepFound;
                                int   boneActionStepFoundNum;
                                operationManager.selectedCharacter.boneAction.positionAction.GetCurrentStep(
                                            (float)graphicWindow.timeScaler.currentScaleNum, out boneActionStepFound, out boneActionStepFoundNum);

                                // The hovered frame must belong to the attach target's character
                                // and lie inside the attach frame's subtree; Contains(ancestor,
                                // frame) is used with the same argument order as in SelectFrame.
                                if (prevSelectedFrame.character == boneActionStepFound.frameAttachTo.character   &&
                                    FrameDerived.Contains(boneActionStepFound.frameAttachTo, prevSelectedFrame))
                                {
                                    // A frame already in the string selection is not highlighted
                                    // again.
                                    bool alreadyAddedToSelected = false;
                                    foreach (FrameDerived fDefined in selectedStringFrames)
                                    {
                                        if (fDefined == prevSelectedFrame)
                                        {
                                            alreadyAddedToSelected = true;
                                            break;
                                        }
                                    }
                                    if (!alreadyAddedToSelected)
                                    {
                                        FrameDerived f = prevSelectedFrame;
                                        // Walks up parentFrame links from the hovered frame and
                                        // adds each one, including the attach frame, where it
                                        // stops. The containment check above is what makes the
                                        // attach frame reachable by this walk.
                                        for (; ; )
                                        {
                                            hilightedStringFrames.Add(f);
                                            if (f == boneActionStepFound.frameAttachTo)
                                            {
                                                break;
                                            }
                                            f = f.parentFrame;
                                        }

                                        foreach (FrameDerived fDefined in hilightedStringFrames)
                                        {
                                            fDefined.designPurposeProperties.isSelectedForScalingHighlight = true;
                                        }
                                    }
                                }
                            } 
                        }
                        else if  (!SelectFrame(prevSelectedFrame, true))
                        {
                            // With a committed chain, every curve in the window is tested in turn.
                            // The first one under the mouse that is neither the child character
                            // nor attached beneath it is highlighted, and its curve length and
                            // tangent are stored for OnMouseDown.
                            if (childCharacterFrames.Count > 0)
                            {
                                prevSelectedCurveCharacter = null;
                                foreach (Character character in graphicWindow.containedCharacters)
                                {
                                    if (character is CurveCharacter)
                                    {
                                        CurveCharacter curveChracter = (CurveCharacter)character;

                                        // The ancestry check stops a character from being attached
                                        // to a curve that is itself the child or hangs from the
                                        // child, which would form a loop.
                                        if ( !IsWillBeChildCharaterAParentAlready(curveChracter, ((FrameDerived)childCharacterFrames[0]).character) &&
                                             CurveCharacter.FindMouseOverPosition( curveChracter, 0,
                                                        new Point(e.X, e.Y), out this.selectedCurveLength ) )
                                        {
                                            Vector3 pos;
                                            curveChracter.GetPoint(0, this.selectedCurveLength, true, out pos, out this.selectedCurvePtTangent);
                                            prevSelectedCurveCharacter = curveChracter;

                                            CurveCharacter.SetCurveHighlightStatus(prevSelectedCurveCharacter, 0, true);
                                            break;
                                        }
                                    }
                                }

                                // No curve is under the mouse, so the hovered bone is tried as a
                                // parent frame. The previous candidate loses its parent flag
                                // unless it is the frame the selected character's current step
                                // already attaches to, so the current attach target stays marked.
                                if (prevSelectedCurveCharacter == null)
                                {
                                    BoneActionStep boneActionStepPrevious, boneActionStepNext;
                                    int boneActionStepPreviousNum, boneActionStepNextNum;

                                    operationManager.selectedCharacter.boneAction.positionAction.GetCurrentAndNextSteps(  (float) graphicWindow.timeScaler.currentScaleNum,
                                            out boneActionStepPrevious, out boneActionStepPreviousNum,
                                            out boneActionStepNext, out boneActionStepNextNum);
                                    FrameDerived selectedCurrentAttachingToFrame = null;
                                    if ( boneActionStepPrevious != null)
                                    {
                                        selectedCurrentAttachingToFrame = boneActionStepPrevious.frameAttachTo;
                                    }

                                    if (selectedParentFrame != null && selectedParentFrame != selectedCurrentAttachingToFrame)
                                    {
                                        selectedParentFrame.designPurposeProperties.isSelectedForParent = false;
                                    }
                                    selectedParentFrame = null;

                                    // Only a frame on a different character from the chain's
                                    // character can become the parent.
                                    FrameDerived newSelectedParentFrame = (prevSelectedFrame != null && prevSelectedFrame.character != ((FrameDerived)childCharacterFrames[0]).character)
                                                                ? prevSelectedFrame : null;

                                    if (newSelectedParentFrame != null)
                                    {
                                        BoneActionStep boneActionStepFound;
                                        int boneActionStepFoundNum;
                                        this.graphicWindow.GetCurrentActionStep(graphicWindow.timeScaler.currentScaleNum,
                                                ((FrameDerived)childCharacterFrames[0]).character, out boneActionStepFound, out boneActionStepFoundNum);

                                        // The candidate is accepted only when the child character
                                        // has a current step and the candidate's character is not
                                        // the child and is not attached, directly or through other
                                        // characters, beneath it.
                                        if (boneActionStepFound != null && ! IsWillBeChildCharaterAParentAlready(newSelectedParentFrame.character,  ((FrameDerived)childCharacterFrames[0]).character) )
                                        {
                                            selectedParentFrame = newSelectedParentFrame;
                                        }
                                    }

                                    if (selectedParentFrame != null)
                                    {
                                        selectedParentFrame.designPurposeProperties.isSelectedForParent = true;
                                    }
                                }
                            } 
                            else if (this.operationManager.selectedCharacter  != null)
                            {
                                BoneActionStep boneActionStepFound;
                                int boneActionStepFoundNum;

                                this.graphicWindow.GetCurrentActionStep(graphicWindow.timeScaler.currentScaleNum,
                                        this.operationManager.selectedCharacter, out boneActionStepFound, out boneActionStepFoundNum);

                                if (boneActionStepFound != null &&
                                    boneActionStepFound.timeScaleReading == graphicWindow.timeScaler.currentScaleNum &&
                                    boneActionStepFound.attachingToCurveFrames != null &&
                                    boneActionStepFound.attachingToCurveFrames.Length > 0)
                                {
                                    CurveCharacter curveChracter = (CurveCharacter) boneActionStepFound.frameAttachTo.character;
                                    if (CurveCharacter.FindMouseOverPosition(curveChracter,  0,
                                                                   new Point(e.X, e.Y), out this.selectedCurveLength))
                                    {
                                        Vector3 pos;
                                        // GetPoint is called for the tangent at the hovered curve
                                        // length; the position output is not used.
                                        curveChracter.GetPoint(0, this.selectedCurveLength, true, out pos, out this.selectedCurvePtTangent);
                                        prevSelectedCurveCharacter = curveChracter;

                                        CurveCharacter.SetCurveHighlightStatus(prevSelectedCurveCharacter, 0, true);
                                        this.isReadyToCancelAttatchingToCurve = true;
                                    }
                                }

                            }
                        }
                    }
                }


                /// <summary>
                /// A frame chosen outside the 3D view is committed directly (indicationOnly false),
                /// not only previewed.
                /// </summary>
                public override void OnFrameSelected(FrameDerived frame)
                {
                    SelectFrame(frame, false );
                }


                /// <returns> true: there are frames within the main single chain frames being attached</returns>
                private bool SelectFrame(FrameDerived frameToSelect, bool indicationOnly)
                {
                    // The temporary list is rebuilt on every call. A first frame starts a chain.
                    // On the same character, an ancestor of the head extends the chain upward and
                    // a descendant of the tail extends it downward; any other frame leaves the
                    // temporary list empty.
                    childCharacterFramesTemperary.Clear();

                    if (frameToSelect != null)
                    {
                        bool alreadySelected = false;
                        foreach (FrameDerived f in childCharacterFrames)
                        {
                            if (f == frameToSelect)
                            {
                                alreadySelected = true;
                                break;
                            }
                        }
                        if (!alreadySelected)
                        {
                            if (childCharacterFrames.Count == 0)
                            {
                                childCharacterFramesTemperary.Add(frameToSelect);
                            }
                            else if (frameToSelect.character == ((FrameDerived)childCharacterFrames[0]).character)
                            {
                                FrameDerived frameHead = (FrameDerived)childCharacterFrames[0];
                                FrameDerived frameTail = (FrameDerived)childCharacterFrames[childCharacterFrames.Count - 1];
                                if (FrameDerived.Contains(frameToSelect, frameHead))
                                {
                                    // One end of the path between the new frame and the head is
                                    // dropped, and the rest is added in reverse before the
                                    // existing chain, so the chain stays ordered from ancestor to
                                    // descendant.
                                    ArrayList newChainFrames = FrameDerived.FindDirectTrainedFrames(frameToSelect, frameHead);
                                    newChainFrames.RemoveAt(0);
                                    for (int i = newChainFrames.Count - 1; i > -1; i--)
                                    {
                                        childCharacterFramesTemperary.Add(newChainFrames[i]);
                                    }
                                    foreach (FrameDerived f in childCharacterFrames)
                                    {
                                        childCharacterFramesTemperary.Add(f);
                                    }

                                }
                                else if (FrameDerived.Contains(frameTail, frameToSelect))
                                {
                                    // The mirror case for the tail: one end of the path is
                                    // dropped, the existing chain goes first, and the reversed
                                    // path is appended after it.
                                    ArrayList newChainFrames = FrameDerived.FindDirectTrainedFrames(frameTail, frameToSelect);
                                    newChainFrames.RemoveAt(newChainFrames.Count - 1);
                                    foreach (FrameDerived f in childCharacterFrames)
                                    {
                                        childCharacterFramesTemperary.Add(f);
                                    }
                                    for (int i = newChainFrames.Count - 1; i > -1; i--)
                                    {
                                        childCharacterFramesTemperary.Add((FrameDerived)newChainFrames[i]);
                                    }
                                }
                            }

                            // In commit mode the temporary chain replaces the committed one and is
                            // emptied, so the return value is false; only preview calls can return
                            // true.
                            if (!indicationOnly)
                            {
                                childCharacterFrames = new ArrayList();
                                foreach (FrameDerived f in childCharacterFramesTemperary)
                                {
                                    childCharacterFrames.Add(f);
                                }
                                childCharacterFramesTemperary.Clear();
                            }
                        }
                    }


                    // Both the committed and the previewed frames are flagged for scaling, which
                    // is what OnMouseMove relies on to show the preview.
                    foreach (FrameDerived f in childCharacterFrames)
                    {
                        f.designPurposeProperties.isSelectedForScaling = true;
                    }
                    foreach (FrameDerived f in childCharacterFramesTemperary)
                    {
                        f.designPurposeProperties.isSelectedForScaling = true;
                    }

                    return childCharacterFramesTemperary.Count > 0;
                }

                /// <summary>
                /// Walks up the attach chain at the current time, starting at checkCharacter and
                /// following each step's frameAttachTo character, and returns true once
                /// willBeChildCharater is reached. Example: A attached to B, B attached to C;
                /// checking (A, C) goes A, then B, then C, and returns true. It returns false when
                /// a character has no step or no attach frame.
                /// </summary>
                private bool IsWillBeChildCharaterAParentAlready(Character checkCharacter, Character willBeChildCharater)
                {
                    if (checkCharacter == willBeChildCharater)
                    {
                        return true;
                    }
                    else
                    {
                        BoneActionStep step;
                        int stepNum;
                        this.graphicWindow.GetCurrentActionStep(graphicWindow.timeScaler.currentScaleNum, checkCharacter, out step, out stepNum);

                        return (step != null && step.frameAttachTo != null &&
                                IsWillBeChildCharaterAParentAlready(step.frameAttachTo.character, willBeChildCharater));
                    }
                }

                /// <summary>
                /// Resets the attach state only when the removed character owns the committed
                /// chain; the string-frame lists are not cleared here.
                /// </summary>
                public override void OnSelectedCharacterRemoved(Character characterToRemove)
                {
                    if (childCharacterFrames != null && childCharacterFrames.Count > 0 && ((FrameDerived)childCharacterFrames[0]).character == characterToRemove)
                    {
                        prevSelectedFrame = null;
                        childCharacterFrames.Clear();
                        childCharacterFramesTemperary.Clear();
                        parentFrame = null;
                        selectedParentFrame = null;

                        this.updateTimeFromStepSave = -1;

                        Update();
                    }
                }

                /// <summary>
                /// Selecting any character other than the chain's owner clears that owner's scaling
                /// flags and all chain, parent and string state, then refreshes before the base
                /// handling runs.
                /// </summary>
                public override void OnCharacterSelected(Character character)
                {
                    if (childCharacterFrames != null && childCharacterFrames.Count > 0 && ((FrameDerived)childCharacterFrames[0]).character != character)
                    {
                        foreach (FrameDerived f in ((FrameDerived)childCharacterFrames[0]).character.allFrames)
                        {
                            f.designPurposeProperties.isSelectedForScaling = false;
                        }

                        prevSelectedFrame = null;
                        childCharacterFrames.Clear();
                        childCharacterFramesTemperary.Clear();
                        parentFrame = null;
                        selectedParentFrame = null;
                        this.hilightedStringFrames.Clear();
                        this.selectedStringFrames.Clear();

                        this.updateTimeFromStepSave = -1;

                        Update();
                    }

                    base.OnCharacterSelected(character);
                }

                /// <summary>
                /// Sets instructionStringIndex before the base method reads it: 2 in string-frame
                /// mode, 1 while a chain is committed, otherwise 0.
                /// </summary>
                public override void GetHelpString(int instructionIndexCurrent, out int instructionIndexNew, out string instructionString)
                {
                    if (IsInStringFrameMode)
                    {
                        this.instructionStringIndex = 2;
                    }
                    else if (childCharacterFrames.Count > 0)
                    {
                        this.instructionStringIndex = 1;
                    }
                    else
                    {
                        this.instructionStringIndex = 0;
                    }

                    base.GetHelpString(instructionIndexCurrent, out instructionIndexNew, out instructionString);
                }
            }
            #endregion

            #region SelectCharacter
            /// <summary>
            /// Character picking in which a plain click selects the primary character through the
            /// base class, and Ctrl or Ctrl+Shift clicks add characters to or remove them from
            /// operationManager.otherCharacters.
            /// </summary>
            private class SelectCharacter : CharacterSelector
            {
                public SelectCharacter(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager) : 
                    base(graphicWindow, operationManager)
                {
                    // Index 0 is shown once a primary character is selected and index 1 while none
                    // is, as chosen in GetHelpString.
                    this.instructionStrings = new string[] {
										"Press down [Ctrl] key on keyboard and left click any bone of an object to add/remove the object into/from object selection.\r\n" + 
                                        "Or double click mouse right button to clear additional selection.",

                                        "Click on any bone of the desired object to select the object." };
	
                    // The toolbar check box shows image index 3 while this operation is active and
                    // 2 while it is not.
                    this.controlCheckBox = ((AnimationDesignForm) graphicWindow.mainForm).cbxSelectCharacter;
                    this.controlCbxCheckedImgIndex = 3;
                    this.controlCbxUnCheckedImgIndex = 2;
                }

                public override void Begin()
                {
                    this.controlCheckBox.Checked = true;
                    this.controlCheckBox.ImageIndex = controlCbxCheckedImgIndex;

                    // The operation starts with an empty extra selection.
                    operationManager.otherCharacters.Clear();

                    base.Begin();
                }
                public override void Exit()
                {
                    // Flags are cleared before the list is emptied; otherwise the extra characters
                    // would stay marked after the operation ends.
                    foreach (Character character in operationManager.otherCharacters)
                    {
                        character.isSelectedForAnimationDesign = false;
                    }
                    operationManager.otherCharacters.Clear();

                    graphicWindow.RestoreCursor();

                    base.Exit();
                }

                /// <summary>
                /// Clicks on empty space or on the primary character do nothing in the left-button
                /// branch. After any mouse down, the selected frame is cleared and every remaining
                /// extra character is flagged again.
                /// </summary>
                public override void OnMouseDown(object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left )
                    {
                        FrameDerived frame = operationManager.FindSelectedBoneUnderCursor(null, new Character[]{});
                        if (frame != null && frame.character != operationManager.selectedCharacter  )
                        {
                            graphicWindow.cursorClerk.canAdjustView = false;

                            // Ctrl+Shift is tested first because Ctrl alone is also down in that
                            // case; it removes the clicked character from the extra set.
                            if (operationManager.mainForm.Key_Ctrl_Down && operationManager.mainForm.Key_Shift_Down)
                            {
                                if (operationManager.otherCharacters.Contains(frame.character))
                                {
                                    operationManager.otherCharacters.Remove(frame.character);
                                    frame.character.isSelectedForAnimationDesign = false;
                                }
                            }
                            else if (operationManager.mainForm.Key_Ctrl_Down)  // add character to slected collection
                            {
                                if (!operationManager.otherCharacters.Contains(frame.character))
                                {
                                    operationManager.otherCharacters.Add(frame.character);
                                    frame.character.isSelectedForAnimationDesign = true;
                                }
                            }
                            else
                            {
                                // A plain click drops the whole extra set before the base class
                                // changes the primary selection.
                                foreach (Character character in operationManager.otherCharacters)
                                {
                                    character.isSelectedForAnimationDesign = false;
                                }
                                operationManager.otherCharacters.Clear();

                                base.OnMouseDown(sender, e);
                            }
                        }
                    }
                    
                    // A right double click clears the extra set without touching the primary
                    // selection.
                    if (e.Button == MouseButtons.Right && graphicWindow.cursorClerk.mouseRightBtnDoubleClicked)
                    {
                        foreach (Character character in operationManager.otherCharacters)
                        {
                            character.isSelectedForAnimationDesign = false;
                        }
                        operationManager.otherCharacters.Clear();
                    }

                    operationManager.SelectedFrame = null;
                    foreach (Character character in operationManager.otherCharacters)
                    {
                        character.isSelectedForAnimationDesign = true;
                    }
                }

                /// <summary>
                /// Cursor feedback is applied only while neither mouse button is down. The
                /// render-target cursor is set only when it actually changes: minus for Ctrl+Shift,
                /// plus for Ctrl, and the normal cursor otherwise.
                /// </summary>
                public override void Render()
                {
                    if (!graphicWindow.cursorClerk.mouseRightBtnDown  && ! graphicWindow.cursorClerk.mouseLeftBtnDown_XXX )
                    {
                        if (operationManager.mainForm.Key_Ctrl_Down && operationManager.mainForm.Key_Shift_Down)
                        {
                            if (graphicWindow.mouseUpCursor != graphicWindow.arrowMinusCursor)
                            {
                                graphicWindow.mouseUpCursor = graphicWindow.arrowMinusCursor;
                                graphicWindow.SetRenderTargetCursor(graphicWindow.mouseUpCursor);
                            }
                        }
                        else if (operationManager.mainForm.Key_Ctrl_Down )
                        {
                            if (graphicWindow.mouseUpCursor != graphicWindow.arrowPlusCursor)
                            {
                                graphicWindow.mouseUpCursor = graphicWindow.arrowPlusCursor;
                                graphicWindow.SetRenderTargetCursor(graphicWindow.mouseUpCursor);
                            }
                        }
                        else 
                        {
                            graphicWindow.RestoreCursor();
                        }
                    }

                    base.Render();
                }

				/// <summary>
				/// The newly selected primary character is taken out of the extra set first, so it
				/// is never in both.
				/// </summary>
				public override void OnCharacterSelected(Character character)
                {
                    operationManager.otherCharacters.Remove(character);

                    base.OnCharacterSelected(character);

                    operationManager.SelectedFrame = null;
                    foreach (Character ch in operationManager.otherCharacters)
                    {
                        ch.isSelectedForAnimationDesign = true;
                    }
				}
                /// <summary>
                /// Help text 0 covers adding extra characters and needs a primary selection; text 1
                /// asks the user to pick one.
                /// </summary>
                public override void GetHelpString(int instructionIndexCurrent, out int instructionIndexNew, out string instructionString)
                {
                    if (operationManager.selectedCharacter != null)
                    {
                        this.instructionStringIndex = 0;
                    }
                    else
                    {
                        this.instructionStringIndex = 1;
                    }

                    base.GetHelpString(instructionIndexCurrent, out instructionIndexNew, out instructionString);
                }
            }
            #endregion

            #region  FramesSelector
            private partial class FramesSelector : LiveOnOperation
            {
                /// <summary>
                /// The live list, not a copy; the first entry is the frame mirrored into
                /// operationManager.SelectedFrame.
                /// </summary>
                public ArrayList SelectedFrames
                {
                    get { return selectedFrames; }
                }
                /// <summary>
                /// Compares by reference and returns false when the list is null.
                /// </summary>
                protected bool IsFrameInSelected(FrameDerived frameIn)
                {
                    if (selectedFrames != null)
                    {
                        foreach (FrameDerived frame in selectedFrames)
                        {
                            if (frame == frameIn)
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
                /// <summary>
                /// Holding Shift limits a selection change to the hovered frame alone; without it,
                /// the frames returned by GetContainingFrames are affected too.
                /// </summary>
                protected bool selectOnIndividualBase
                {
                    get { return operationManager.mainForm.Key_Shift_Down; }
                }
                public override bool CanSelectFrameFromTreeView
                {
                    get { return true; }
                }
                public FramesSelector(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager) : 
                    base(graphicWindow, operationManager)
                {
                   selectedFrames = new ArrayList();
                }

                /// <summary>
                /// A kept selection is restored only if it belongs to the currently selected
                /// character; frames of another character are dropped. With no selected character
                /// the list is kept unflagged. Afterwards SelectedFrame mirrors the first entry, or
                /// becomes null.
                /// </summary>
                public override void Begin()
                {
                    if (selectedFrames != null && selectedFrames.Count > 0 && operationManager.selectedCharacter != null)
                    {
                        if (((FrameDerived)selectedFrames[0]).character == operationManager.selectedCharacter)
                        {
                            foreach (FrameDerived frame in selectedFrames)
                            {
                                frame.designPurposeProperties.isSelectedForScaling = true;
                            }
                        }
                        else
                        {
                            ClearFrameSelection();
                        }
                    }

                    if (selectedFrames.Count > 0)
                    {
                        operationManager.SelectedFrame = (FrameDerived)selectedFrames[0];
                    }
                    else
                    {
                        operationManager.SelectedFrame = null;
                    }
                }
                /// <summary>
                /// Clears scale highlights and scale selections on every character in the window,
                /// then drops the hover; the selectedFrames list itself is kept for the next Begin.
                /// </summary>
                public override void Exit()
                {
                    foreach (Character character in operationManager.graphicWindow.containedCharacters)
                    {
                        character.SelectScaleHighlightFrames(null);
                        character.DeselecteScaleFrames(character.frameRoot, false);
                    }

                    if (highlightedFrame != null)
                    {
                        highlightedFrame.character.SelectScaleHighlightFrames(null);
                        highlightedFrame = null;
                    }

                    base.Exit();
                }

                /// <summary>
                /// Clearing the list also clears SelectedFrame, keeping the rule that SelectedFrame
                /// is the first entry or null.
                /// </summary>
                private void ClearFrameSelection()
                {
                    selectedFrames.Clear();
                    operationManager.SelectedFrame = null;
                }
                /// <summary>
                /// Only the first frame added becomes SelectedFrame; later frames are appended
                /// behind it.
                /// </summary>
                private void AddFrameToSelection(FrameDerived frame)
                {
                    if (selectedFrames.Count == 0 )
                    {
                        operationManager.SelectedFrame = frame;
                    }

                    selectedFrames.Add(frame);
                }
                /// <summary>
                /// SelectedFrame changes only when the first entry is removed. With [A, B, C],
                /// removing A makes B current and removing B changes nothing. ArrayList.Remove
                /// drops only the first matching entry.
                /// </summary>
                private void RemoveFrameFromSelection(FrameDerived frame)
                {
                    bool renewCurrentFrame = false;
                    if (selectedFrames.Count > 0 && selectedFrames[0] == frame)
                    {
                        renewCurrentFrame = true;
                    }

                    selectedFrames.Remove(frame);

                    if (renewCurrentFrame)
                    {
                        if (selectedFrames.Count > 0)
                        {
                            operationManager.SelectedFrame = (FrameDerived)selectedFrames[0];
                        }
                        else
                        {
                            operationManager.SelectedFrame = null;
                        }
                    }

                }
                /// <summary>
                /// A left click acts only when a frame is highlighted, and passes it to
                /// OnFrameSelected.
                /// </summary>
                public override void OnMouseDown(object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left && highlightedFrame != null)
                    {
                        graphicWindow.cursorClerk.canAdjustView = false;
                        OnFrameSelected(highlightedFrame);
                    }

                    // deselect child frames (with double click right mouse button)
                    if (e.Button == MouseButtons.Right && graphicWindow.cursorClerk.mouseRightBtnDoubleClicked && selectedFrames.Count > 0.0f)
                    {
                        // Clears scaling flags on all frames of the first selected frame's
                        // character before emptying the list.
                        foreach (FrameDerived frame in ((FrameDerived)selectedFrames[0]).character.allFrames)
                        {
                            frame.designPurposeProperties.isSelectedForScaling = false;
                        }
                        ClearFrameSelection();
                    }
                }
                /// <summary>
                /// Only button-free moves update the preview, and nothing is redrawn while the same
                /// frame stays under the cursor. Old hover flags are cleared, committed frames are
                /// flagged again, and then the frames a click would change are shown.
                /// </summary>
                public override void OnMouseMove(object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.None)
                    {
                        FrameDerived frame = operationManager.FindSelectedBoneUnderCursor(null, new Character[]{});
                        if (frame == highlightedFrame)
                        {
                            return;
                        }
                        else
                        {
                            if (highlightedFrame != null)
                            {
                                foreach (FrameDerived f in highlightedFrame.character.allFrames)
                                {
                                    f.designPurposeProperties.isSelectedForScaling = false;
                                }
                            }

                            if (selectedFrames != null)
                            {
                                foreach (FrameDerived f in selectedFrames)
                                {
                                    f.designPurposeProperties.isSelectedForScaling = true;
                                }
                            }

                            if (frame != null)
                            {
                                bool frameHasBeenSelected = false;
                                if (selectedFrames != null)
                                {
                                    foreach (FrameDerived frm in selectedFrames)
                                    {
                                        if (frm == frame)
                                        {
                                            frameHasBeenSelected = true;
                                            break;
                                        }
                                    }
                                }

                                // The affected set is the hovered frame plus, unless Shift is
                                // held, its containing frames.
                                ArrayList framesAffected = new ArrayList();
                                framesAffected.Add(frame);
                                if ( !selectOnIndividualBase)
                                {
                                    foreach (FrameDerived f in FrameDerived.GetContainingFrames(frame))
                                    {
                                        framesAffected.Add(f);
                                    }
                                }

                                // A hovered frame that is already selected previews deselection by
                                // clearing the flags; an unselected one previews selection by
                                // setting them.
                                if (frameHasBeenSelected)
                                {
                                    foreach (FrameDerived frm in framesAffected)
                                    {
                                        frm.designPurposeProperties.isSelectedForScaling = false;
                                    }
                                }
                                else
                                {
                                    foreach (FrameDerived frm in framesAffected)
                                    {
                                        frm.designPurposeProperties.isSelectedForScaling = true;
                                    }
                                }
                            }
                            // Stored so that the next move can tell whether the hover changed and
                            // so that OnMouseDown knows which frame to act on.
                            highlightedFrame = frame;
                        }
                    }
                }
            }
            #endregion

        }
        #endregion
    }
}
