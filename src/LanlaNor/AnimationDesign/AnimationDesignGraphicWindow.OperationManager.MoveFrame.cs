/*
 * Holds two live operations of the animation design window's operation manager: one turns a
 * character's root or pinned frame with a rotation gizmo, and the other moves bone frames with a
 * shared motion gizmo. Each drag follows the same cycle. A press or the first real mouse movement
 * records a temporary undo key, and later moves change frames and refresh characters and the time
 * scaler's key display. MoveFrame confirms or drops the undo key on release. With no button held,
 * hovering highlights the character or bone under the cursor, and prevSelectedFrame remembers the
 * last hovered frame. MoveFrame also reacts to S, Shift and Ctrl to switch into IK end or cascade
 * stop setting, or to reselect its frame through UpdateMethod.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Timers;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor.AnimationDesign;
using LanlaNor;
using static LanlaNor.AnimationDesign.BonePoserOp;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    ///  A class deals with all the operations in the graphic window for doing animation design.
    /// </summary>
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class OperationManager
        {
            /// <summary>
            /// A operation to change the slecected bone frame's direction keys.
            /// The changed rotation will be set to all direction frames.
            /// </summary>
            /// <remarks>
            ///  Version 1.0, new
            /// </remarks>
            private partial class RotateBodyOnCurrent : LiveOnOperation
            {
                /// <summary>
                /// While the rotation gizmo is acting, each move feeds it the cursor's screen
                /// movement, writes a frame key and refreshes the affected characters. With no
                /// button pressed, the move is a hover instead: it picks a gizmo axis when a frame
                /// is selected, or highlights a whole character otherwise. The camera's view
                /// direction is refreshed at the end in every case.
                /// </summary>
                public override void OnMouseMove(object sender, MouseEventArgs e)
                {
                    if (rotationGismoCurrent.IsActing)
                    {                   
                        // Marks that this drag has edited something, so the flag stays set for the
                        // rest of the action.
                        changed = true;
                        // The gizmo receives the new screen movement vector and is allowed to
                        // update in the same step, so both change together.
                        rotationGismoCurrent.NewCursorMovedVector = graphicWindow.cursorClerk.GetCursorMovedScreenVector();
                        rotationGismoCurrent.canUpdate = true;
                        // Engaged characters' matrices are refreshed before the curve attachment
                        // and the frame key are handled, so those steps read the rotated pose
                        // rather than the previous one.
                        graphicWindow.UpdateEngagedCharactersMatrices(operationManager.SelectedCharacter);
                        operationManager.UpdateAttachingToCurveCharacterOnRotationOperation();
                        // Writes or updates the key for the gizmo's selected frame at the current
                        // time-scale position.
                        graphicWindow.CreateUpdateFrameKey(rotationGismoCurrent.selectedFrame);
                        if (targetCharacter != null)
                        {
                            // The effective pin frame can be null, because Update takes the root
                            // frame when it is. GeneratePinFrameInfo receives that value and the
                            // current time as they are.
                            FrameDerived f = operationManager.FindCurrentEffectivePinFrame(targetCharacter);
                            // we need change the position action without key change here.
                            BoneAction.GeneratePinFrameInfo(targetCharacter.boneAction, f, operationManager.graphicWindow.timeScaler.currentScaleNum);
                        }

                        // temporarily set the root frame of the moved character 
                        // in the case that the original root frame is attaching to other character's bone,
                        // in that case the character will not be updated.
                        BoneActionStep step; int index;
                        // The position step is read at the current time. If it is attached to another
                        // character's bone through string constraints, that character is updated
                        // instead of the target, because the target would not update on its own.
                        operationManager.selectedCharacter.boneAction.positionAction.GetCurrentStep(graphicWindow.timeScaler.currentScaleNum, out step, out index);
                        // Starts as null, so the target character is updated unless the position
                        // step is really attached through string constraints.
                        Character attachingCharacter = null;
                        // All three conditions must hold. A step that has frameAttachTo but an
                        // empty or null constraint array still updates the target character
                        // itself.
                        if (step.frameAttachTo != null && step.stringConstraintFrames != null && step.stringConstraintFrames.Length > 0)
                        {
                            attachingCharacter = step.frameAttachTo.character;
                        }
                        if (attachingCharacter != null)
                        {
                            graphicWindow.UpdateCharacter(attachingCharacter, graphicWindow.timeScaler.currentScaleNum, false, true, true, false);
                        }
                        else
                        {
                            graphicWindow.UpdateCharacter(targetCharacter, graphicWindow.timeScaler.currentScaleNum, false, true, true, false);
                        }
                            
                        // The matrices are refreshed a second time after the character update, so
                        // engaged characters follow the newly updated root.
                        graphicWindow.UpdateEngagedCharactersMatrices(operationManager.SelectedCharacter);
                        // keyDisplaySet limits the time scaler refresh to the first move of a
                        // drag. As long as the flag stays true, later moves skip the cost of
                        // SetKeys.
                        if (!keyDisplaySet)
                        {
                            graphicWindow.timeScaler.SetKeys();
                            keyDisplaySet = true;
                        }
                    }
                    else if (e.Button == System.Windows.Forms.MouseButtons.None)
                    {
                        // When a frame is already selected, hovering only looks for the gizmo axis
                        // under the cursor, so the selection is not disturbed.
                        if (operationManager.SelectedFrame != null)
                        {
                            // Terrain characters call the axis search with two extra arguments.
                            // All other characters use the three-argument form.
                            if (operationManager.SelectedCharacter is TerrainCharacter)
                            {
                                rotationGismoCurrent.FindSelectedAxisToRotate(e.X, e.Y, false, 0, 2);
                            }
                            else
                            {
                                rotationGismoCurrent.FindSelectedAxisToRotate(e.X, e.Y, false);
                            }
                        }
                        else
                        {
                            // When nothing is selected, hovering highlights the whole character
                            // whose bone is under the cursor by selecting its root frame. An empty
                            // character array is passed as the exclusion list.
                            FrameDerived fd = operationManager.FindSelectedBoneUnderCursor(null, new Character[0]);
                            if (fd == null)
                            {
                                // When the cursor moves off every bone, the previously hovered
                                // character's selection is cleared so no highlight is left behind.
                                if (prevSelectedFrame != null)
                                {
                                    prevSelectedFrame.character.SelectFrame(null, null);
                                }
                            }

                            if (fd != null)
                            {
                                // When the cursor moves from one character's bone to another
                                // character, the old character is deselected first. Moving between
                                // bones of the same character keeps its selection.
                                if (prevSelectedFrame != null && fd.character != prevSelectedFrame.character)
                                {
                                    prevSelectedFrame.character.SelectFrame(null, null);
                                }
                                fd.character.SelectFrame(fd.character.frameRoot, null);
                            }

                            // Remembers the hover result, including null, so the next move can
                            // tell whether the cursor left a character.
                            prevSelectedFrame = fd;
                        }
                    }

                    // for some reason the camera has to be updated here
                    if (graphicWindow.GetCamera(graphicWindow.SelectedPresentTargetIndex) != null)
                        graphicWindow.GetCamera(graphicWindow.SelectedPresentTargetIndex).UpdateViewDirection();
                }

                /// <summary>
                /// Chooses the frame the rotation gizmo acts on: the character's effective pin
                /// frame if there is one, otherwise its root frame. The two gizmo flags record
                /// which of these was chosen. With no target, the gizmo is disarmed.
                /// </summary>
                public override void Update()
                {
                    if (targetCharacter != null)
                    {
                        FrameDerived fd = operationManager.FindCurrentEffectivePinFrame(targetCharacter);

                        rotationGismoCurrent.pinnedFrame = fd;

                        FrameDerived actingFrame;
                        // No pin frame: the root is rotated directly, so the gizmo is told that it
                        // is neither moving a pinned frame nor affecting the root through one.
                        if (fd == null)
                        {
                            actingFrame = targetCharacter.frameRoot as FrameDerived;
                            rotationGismoCurrent.isMovingPinnedFrame = false;
                            rotationGismoCurrent.isFrameRootAffected = false;
                        }
                        else
                        {
                            actingFrame = fd;

                            rotationGismoCurrent.isMovingPinnedFrame = true;
                            rotationGismoCurrent.isFrameRootAffected = true;
                        }

                        // The manager's selected frame is synced to the acting frame only when the
                        // target is the manager's selected character. The view is refreshed only
                        // when the selection actually changes.
                        if (operationManager.SelectedFrame != actingFrame && operationManager.selectedCharacter == targetCharacter)
                        {
                            operationManager.SelectedFrame = actingFrame;
                            UpdateView();
                        }

                        // The fourth argument is true when the target is the camera of the
                        // selected present target, so the gizmo knows it is orienting the camera
                        // itself.
                        rotationGismoCurrent.Update(actingFrame, false,
                            gismoOrientStyle, targetCharacter == graphicWindow.GetCamera(graphicWindow.SelectedPresentTargetIndex),
                            null);

                        // The acting frame is stored on the gizmo after its Update call, so the
                        // gizmo holds the frame it was last laid out for.
                        rotationGismoCurrent.actingFrame = actingFrame;
                    }
                    else
                    {
                        // Without a target, the gizmo is fully disarmed: it cannot update, is not
                        // acting, and has no highlighted axis (-1). It is then updated with a null
                        // frame.
                        rotationGismoCurrent.canUpdate = false;
                        rotationGismoCurrent.IsActing = false;
                        rotationGismoCurrent.selectedAxisIndex = -1;

                        rotationGismoCurrent.Update(null, gismoOrientStyle, false, null);
                    }
                }

                public override void Render()
                {
                    // The gizmo is drawn only while there is a target character, which matches the
                    // branch Update takes.
                    if (targetCharacter != null)
                    {
                        rotationGismoCurrent.Render();
                    }
                }

                /// <summary>
                /// When the target character is removed, every reference to it is dropped. The next
                /// Update then takes the disarmed branch instead of touching the removed character.
                /// </summary>
                public override void OnSelectedCharacterRemoved(Character characterToRemove)
                {
                    if (targetCharacter == characterToRemove)
                    {
                        targetCharacter = null;
                        prevSelectedFrame = null;
                        rotationGismoCurrent.selectedFrame = null;
                    }
                }

                public override void OnCharacterSelected(Character character)
                {
                    // Selecting a character only records the target. Update chooses the actual pin
                    // or root frame later.
                    targetCharacter = character;
                }

                public override void GetHelpString(int instructionIndexCurrent, out int instructionIndexNew, out string instructionString)
                {
                    // Index 0 is used when a target exists and 1 when none does. It is set before
                    // the base call, which produces the two output values.
                    if (targetCharacter != null)
                    {
                        instructionStringIndex = 0;
                    }
                    else
                    {
                        instructionStringIndex = 1;
                    }
                    base.GetHelpString(instructionIndexCurrent, out instructionIndexNew, out instructionString);
                }
            }

            /// <summary>
            /// A operation of live updated type to make people more easily 
            /// to move one or multible bone frames.
            /// </summary>
            /// <remarks>
            ///  version 2.0 updated: 2010-7-8
            /// </remarks>
            public partial class MoveFrame : LiveOnOperation
            {
                /// <summary>
                /// Lets the user pick the frame to move from the tree view as well as in the
                /// graphic window.
                /// </summary>
                public override bool CanSelectFrameFromTreeView
                {
                    get { return true; }
                }

                /// <summary>
                /// Reports the operation as busy while the motion gizmo is dragging or while either
                /// S-key setting mode is on. Otherwise the base class decides.
                /// </summary>
                public override bool InAction
                {
                    get
                    {
                        if (motionGismo != null && motionGismo.IsActing)
                        {
                            return true;
                        }

                        if (settingCascadStopBones || settingIKEndBones)
                        {
                            return true;
                        }

                        return base.InAction;
                    }

                }

                private Line line
                {
                    get { return graphicWindow.line_Stipple_WD2; }
                }
                /// <summary>
                /// The motion gizmo is owned by the model designer's transform manager rather than
                /// by this operation, which is why Exit puts it back into an idle state.
                /// </summary>
                private MotionGismo motionGismo
                {
                    get { return graphicWindow.modelDesigner.transformManager.motionGismo; }
                }

                /// <summary>
                /// Read from the move-bone control on every access, so it always reflects the
                /// current checkbox state.
                /// </summary>
                private bool createKeysForAllIKFrames
                {
                    get { return operationManager.mainForm.moveBoneControl.CreateKeysForAllIKBones; }
                }

                /// <summary>
                /// LocalSpace takes precedence over WorldSpace. When neither option is on, the
                /// gizmo is oriented in the in-between style.
                /// </summary>
                private GismoOrientStyle gismoOrientStyle
                {
                    get
                    {
                        if (operationManager.mainForm.moveBoneControl.LocalSpace)
                        {
                            return GismoOrientStyle.local;
                        }

                        if (operationManager.mainForm.moveBoneControl.WorldSpace)
                        {
                            return GismoOrientStyle.world;
                        }
                        return GismoOrientStyle.Between;
                    }
                }

                private bool moveOnStaticAxis
                {
                    get { return operationManager.mainForm.moveBoneControl.OnLeadingBoneAxis; }
                }

                /// <summary>
                /// True only when the target frame's character is attached to a curve at the
                /// current time and the target is the first of the curve's leading frames. Each
                /// evaluation also overwrites the curveCharacter field through the out parameter,
                /// and the curve branch of OnMouseMove depends on that.
                /// </summary>
                private bool movingAttachingToCurveFrame
                {
                    get
                    {
                        FrameDerived[] curveLeadingFrames;
                        if (targetFrame != null && BoneAction.IsAttachingToCurveCharacter(targetFrame.character, graphicWindow.timeScaler.currentScaleNum, out curveCharacter, out curveLeadingFrames))
                        {
                            if (curveLeadingFrames[0] == targetFrame)
                                return true;
                        }
                        return false;
                    }
                }

                /// <summary>
                /// Because &amp;&amp; binds tighter than ||, this reads as: target present and
                /// either (its current mark step exists and is nailed) or the half-free child
                /// option is on.
                /// </summary>
                private bool TargetFrameDirConstraint
                {
                    get
                    {
                        if (targetFrame != null && (targetFrame.currentMarkStep != null && targetFrame.currentMarkStep.isNailed 
                            || operationManager.mainForm.moveBoneControl.HalfFreeChild))
                            return true;
                        else
                            return false;
                    }
                }

                /// <summary>
                /// Always reports true, whatever the state.
                /// </summary>
                private bool updatingOnCurveSurpressed
                {
                    get { return true; }
                }

                /// <summary>
                /// Read live from the form, so holding Ctrl switches the mode at the moment of each
                /// check.
                /// </summary>
                private bool isInRestoreAllFramesMode
                {
                    get { return operationManager.mainForm.Key_Ctrl_Down; }
                }

                /// <summary>
                /// Sets the help topic and the two instruction texts, binds the move-bone control
                /// group and checkbox, and subscribes to three events. Right-clicking the checkbox
                /// triggers the pivot path, form key-downs go to mainForm_KeyDown, and method
                /// changes in the control's UI go to UpdateMethodFromUI.
                /// </summary>
                public MoveFrame(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager)
                    : base(graphicWindow, operationManager)
                {
                    helpKeyString = "Topics/Animation Design/Key Level Setting/Object Bone Control/MoveBone.htm";
                    instructionStrings = new string[]
                    {
                    "Mouse over the desired axis, use mouse left button for dragging to move bone/bones. Or double click mouse right button to clear selection.",
                    "Click on the desired bone to select it."
                    };

                    // set control group
                    ControlGroupBox = this.operationManager.mainForm.moveBoneControl;

                    //set the widgets controls states
                    controlCheckBox = ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.cbxMoveBone;
                    // The checkbox images swap between these two indices. Begin applies the
                    // checked one.
                    controlCbxCheckedImgIndex = 3;
                    controlCbxUnCheckedImgIndex = 2;

                    //add the mouse event to the check box to quickly clear moveBone selection
                    ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.cbxMoveBone.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMoveBoneCheckBox_MouseDown);

                    // update key mode when hold on form key down
                    this.operationManager.mainForm.KeyDown += new KeyEventHandler(mainForm_KeyDown);

                    // update the mode itself when selecting method
                    this.operationManager.mainForm.moveBoneControl.delUpdateMethod += new MoveBoneControl.DelUpdateMethod(UpdateMethodFromUI);
                }

                // update the grap window when using UI
                private void UpdateMethodFromUI(bool methodChanted)
                {
                    // When the user picks a different method, any S-key setting mode is dropped
                    // before the frame is reselected, so the new method does not start half-way
                    // into a setting mode.
                    if (methodChanted)
                    {
                        settingIKEndBones = false;
                        settingCascadStopBones = false;
                    }

                    UpdateMethod();
                }

                /// <summary>
                /// the real status is set by ResetFrameSelectionStatus()
                /// </summary>
                private void UpdateMethod()
                {
                    // Clears the character's scale-frame highlights and empties targetFrame, then
                    // selects the same frame again. SelectFrame therefore runs from an empty
                    // selection, so the current method and modifier keys are applied afresh. With
                    // no target frame, nothing happens.
                    if (targetFrame != null)
                    {
                        targetFrame.character.DeselecteScaleFrames(targetFrame.character.frameRoot);
                        FrameDerived fd = targetFrame;
                        targetFrame = null;
                        SelectFrame(fd);
                        graphicWindow.UpdateView();
                    }
                }

                public void mainForm_KeyDown(object sender, KeyEventArgs e)
                {
                    Keys keys = e.KeyData;
                }

                /// <summary>
                /// The shared motion gizmo needs its device resources created on the given Direct3D
                /// device.
                /// </summary>
                public override void InitializeDeviceObjects(Device device)
                {
                    motionGismo.InitializeDeviceObjects(device);
                }

                public override void Begin()
                {
                    // Shows the move-bone controls and marks the checkbox as checked, using the
                    // checked image.
                    controlGroupBox.Visible = true;
                    controlCheckBox.Checked = true;
                    controlCheckBox.ImageIndex = controlCbxCheckedImgIndex;

                    // targetFrame is emptied before the manager's current selection is reselected,
                    // so the operation starts from that frame through its own SelectFrame rather
                    // than keeping a stale target.
                    targetFrame = null;
                    if (operationManager.SelectedFrame != null)
                    {
                        SelectFrame(operationManager.SelectedFrame);
                    }

                    // reset time compare for interpolating not to miss the frame existence
                    updateTimeFromStepSave = -1;
                    // Marks the animation as not refreshed yet for this session of the operation.
                    animationRefreshed = false;
                }

                public override void Exit()
                {
                    // Drops the drag pose, any pending fetched frame and the once-per-drag method
                    // check.
                    pose = null;
                    fetchedFrame = null;
                    moveStyleDoubleChecked = false;

                    // Clears the IK and pin frames and both IK chains, so no leftover chain is
                    // used when the operation is entered again.
                    IKEndFrame = null;
                    IKCrossFrame = null;
                    pinFrame = null;
                    normalIKChainFrames = null;
                    inverseIKChainFrames = null;

                    settingIKEndBones = false;
                    settingCascadStopBones = false;

                    controlGroupBox.Visible = false;
                    // Saves the gizmo's last selected frame before it is updated with a null
                    // frame. The gizmo is then left idle: not updatable, not acting and with no
                    // axis selected (-1).
                    this.motionGismo.selectedFramePrev = motionGismo.selectedFrame;
                    this.motionGismo.Update(null, false, false, false, false, this.gismoOrientStyle);
                    this.motionGismo.canUpdate = false;
                    this.motionGismo.IsActing = false;
                    this.motionGismo.selectedAxisIndex1 = -1;
                    this.motionGismo.selectedAxisIndex2 = -1;

                    // Clears the screen-plane drag matrix. Its being non-null is what OnMouseUp
                    // uses to tell that a free drag was running.
                    this.scrMat = null;
                    if (operationManager.selectedCharacter != null)
                    {
                        operationManager.selectedCharacter.SelectFrame(null, null);
                    }

                    // Scale-frame highlights are cleared on both the hovered character and the
                    // target character, because the two can be different characters.
                    if (prevSelectedFrame != null)
                    {
                        prevSelectedFrame.character.DeselecteScaleFrames(prevSelectedFrame.character.frameRoot);
                    }

                    if (targetFrame != null)
                    {
                        targetFrame.character.DeselecteScaleFrames(targetFrame.character.frameRoot);
                    }
                    targetFrame = null;
                    masterRigFrame = null;
                    slaveRigFrame = null;
                    fixedRigFrame = null;
                    controlRigFrame = null;
                    modifiedFrames = null;
                    // The highlight flag is cleared on the curve lead frame before the reference
                    // is dropped, so the frame is not left highlighted.
                    if (highlightedCurveAttchingLeadFrame != null)
                    {
                        highlightedCurveAttchingLeadFrame.designPurposeProperties.isSelectedForScalingHighlight = false;
                        highlightedCurveAttchingLeadFrame = null;
                    }

                    animationRefreshed = false;

                    // The base Exit runs after this operation's own state has been cleared.
                    base.Exit();
                }

                public override void OnAppFormKeyDown(object sender, KeyEventArgs e)
                {
                    // Keys are ignored while the gizmo is dragging, so neither a setting mode nor
                    // a reselection can start in the middle of a move.
                    if (!motionGismo.IsActing)
                    {
                        // Setting IK Ends
                        if (operationManager.mainForm.moveBoneControl.rdbMoveBoneRigging.Checked)
                        {
                            // In rigging mode, S enters IK end bone setting. Axis highlights are
                            // cleared so the next click cannot start a drag. The flag guard means
                            // a held key, which repeats KeyDown in Windows Forms, deselects only
                            // once on entry.
                            if (e.KeyCode == Keys.S)
                            {
                                this.motionGismo.selectedAxisIndex1 = -1;
                                this.motionGismo.selectedAxisIndex2 = -1;

                                if (!settingIKEndBones)
                                {
                                    settingIKEndBones = true;
                                    SelectFrame(null, true);
                                    graphicWindow.UpdateAllViews();
                                }
                            }
                        }
                        else if (operationManager.mainForm.moveBoneControl.rdbMoveBoneCascade.Checked)
                        {
                            // In cascade mode, S does the same for cascade stop bone setting, with
                            // the same guard against key repeat.
                            if (e.KeyCode == Keys.S)
                            {
                                this.motionGismo.selectedAxisIndex1 = -1;
                                this.motionGismo.selectedAxisIndex2 = -1;

                                if (!settingCascadStopBones)
                                {
                                    settingCascadStopBones = true;
                                    SelectFrame(null, true);
                                    graphicWindow.UpdateAllViews();
                                }
                            }
                        }

                        // change the method during the process
                        if (e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.ControlKey)
                        {
                            // Shift or Ctrl reselects the target frame so the selection follows
                            // the modifier. Ctrl, for example, turns on the restore-all-frames
                            // mode. This is skipped while dragging or while a setting mode is on.
                            if (!motionGismo.IsActing && !settingCascadStopBones && !settingIKEndBones)
                            {
                                UpdateMethod();
                                graphicWindow.UpdateAllViews();
                            }
                        }
                    }

                    base.OnAppFormKeyDown(sender, e);
                }

                public override void OnAppFormKeyUp(object sender, KeyEventArgs e)
                {
                    if (!motionGismo.IsActing)
                    {
                        // Releasing S leaves both setting modes, clears the selected character's
                        // scale-frame highlights that were gathered while S was held, and
                        // reselects the target frame.
                        if (e.KeyCode == Keys.S)
                        {
                            settingIKEndBones = false;
                            settingCascadStopBones = false;

                            if (operationManager.SelectedCharacter != null)
                            {
                                operationManager.SelectedCharacter.DeselecteScaleFrames(operationManager.SelectedCharacter.frameRoot);
                            }

                            UpdateMethod();
                            graphicWindow.UpdateAllViews();
                        }
                        else if (e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.ControlKey)
                        {
                            // Releasing Shift or Ctrl reselects the frame again, so the selection
                            // returns to the unmodified method.
                            if (!motionGismo.IsActing && !settingCascadStopBones && !settingIKEndBones)
                            {
                                UpdateMethod();
                                graphicWindow.UpdateAllViews();
                            }
                        }
                    }

                    base.OnAppFormKeyUp(sender, e);
                }

                public override void ClearKeysStatus()
                {
                    // Both setting modes are always dropped. The reselection and view refresh are
                    // skipped while the gizmo is dragging.
                    settingIKEndBones = false;
                    settingCascadStopBones = false;

                    if (!motionGismo.IsActing)
                    {
                        UpdateMethod();
                        graphicWindow.UpdateAllViews();
                    }

                    base.ClearKeysStatus();
                }

                public override void UpdateView()
                {
                    // Only allows the gizmo to update on its next pass. Nothing is redrawn here.
                    this.motionGismo.canUpdate = true;
                }      

                private void OnMoveBoneCheckBox_MouseDown(object sender, MouseEventArgs e)
                {
                    // A right-click on the move-bone checkbox applies MoveFramePivots with true as
                    // its first argument. There are two paths: one for the moved target when this
                    // operation is live, and one for all selected frames when it is not live and
                    // Ctrl is held.
                    if (e.Button == MouseButtons.Right)
                    {
                        if (operationManager.selectedCharacter != null)
                        {
                            // when it's direct operation
                            if (operationManager.liveOnOperationCurrent == this)
                            {
                                // Change is detected from the translation row (M41 to M43) of the
                                // previous and current transforms. The threshold scales with the
                                // character's size: with objectRadius 10, the frame must have
                                // moved more than 0.001.
                                if (targetFrame != null)
                                {
                                    bool changeFound = false;

                                    // check changes
                                    Matrix priM = targetFrame.TransformMatrixPrev;
                                    Matrix curM = targetFrame.TransformationMatrix;
                                    Vector3 priP = new Vector3(priM.M41, priM.M42, priM.M43);
                                    Vector3 curP = new Vector3(curM.M41, curM.M42, curM.M43);

                                    Vector3 diff = priP - curP;
                                    if (diff.Length() > 0.0001f * targetFrame.character.objectRadius)
                                    {
                                        changeFound = true;
                                    }

                                    if (changeFound)
                                    {
                                        // before the change
                                        graphicWindow.RecordTemporaryKeyForUndo(operationManager.selectedCharacter, "Move bone");

                                        // reset frames
                                        ArrayList affectedFrames = FindAffectedFrames();
                                        bool targetFrameAffected = false;
                                        foreach (FrameDerived item in affectedFrames)
                                        {
                                            if (item == targetFrame)
                                            {
                                                targetFrameAffected = true;
                                                break;
                                            }
                                        }
                                        if (!targetFrameAffected)
                                        {
                                            affectedFrames.Add(targetFrame);
                                        }

                                        // The undo record is confirmed, and pin info and step
                                        // positions are recomputed, only when MoveFramePivots
                                        // reports success. The key display is refreshed either
                                        // way.
                                        if (MoveFramePivots(true, affectedFrames, false))
                                        {
                                            graphicWindow.ConfirmTemporaryKeyRecordForUndo();
                                            graphicWindow.DummyRunToSetPinFrameInfo(operationManager.selectedCharacter, graphicWindow.timeScaler.currentScaleNum);
                                            graphicWindow.DummyRunToSetStepPositions(operationManager.selectedCharacter, true);
                                        }

                                        // refresh the key levels
                                        graphicWindow.timeScaler.SetKeys();
                                        // Returns once the live path has handled a change. A
                                        // target with no detected movement falls through and
                                        // nothing happens.
                                        return;
                                    }
                                }
                            }
                            // one time operation
                            else if (isInRestoreAllFramesMode)
                            {
                                bool changeFound = false;

                                // an alternative more effecient way to detect if change has occurred
                                // the selected frames
                                ArrayList selectedFrames = operationManager.GetSelectedFrames();
                                // The scan stops at the first selected frame that moved by more
                                // than its character's size-scaled threshold, because one moved
                                // frame is enough to act on.
                                foreach (FrameDerived item in selectedFrames)
                                {
                                    Matrix priM = item.TransformMatrixPrev;
                                    Matrix curM = item.TransformationMatrix;
                                    Vector3 priP = new Vector3(priM.M41, priM.M42, priM.M43);
                                    Vector3 curP = new Vector3(curM.M41, curM.M42, curM.M43);
                                    Vector3 diff = priP - curP;
                                    if (diff.Length() > 0.0001f * item.character.objectRadius)
                                    {
                                        changeFound = true;
                                        break;
                                    }
                                }

                                if (changeFound && selectedFrames.Count > 0)
                                {
                                    // before the change
                                    graphicWindow.RecordTemporaryKeyForUndo(operationManager.selectedCharacter, "Move bone");

                                    if (MoveFramePivots(true, selectedFrames, false))
                                    {
                                        graphicWindow.ConfirmTemporaryKeyRecordForUndo();
                                        graphicWindow.DummyRunToSetPinFrameInfo(operationManager.selectedCharacter, graphicWindow.timeScaler.currentScaleNum);
                                        graphicWindow.DummyRunToSetStepPositions(operationManager.selectedCharacter, true);
                                    }

                                    // refresh the key levels
                                    graphicWindow.timeScaler.SetKeys();
                                }
                            }
                        }
                    }
                }

                /// <summary>
                /// Ends a left-button action. It cancels any pending fetched frame, ends a
                /// screen-plane drag and then either confirms or discards the temporary undo key,
                /// depending on whether anything changed. It finally resets the per-drag flags and
                /// turns nailing back on for the target frame.
                /// </summary>
                public override void OnMouseUp(object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        moveStyleDoubleChecked = false;
                        graphicWindow.ResetCursor();

                        if (fetchedFrame != null)
                        {
                            fetchedFrame = null;
                            this.graphicWindow.UpdateAllViews();
                        }

                        // A non-null scrMat means a free screen-plane drag was running. That drag
                        // set both gizmo axes, so they are cleared here together with the acting
                        // state.
                        if (scrMat != null)
                        {
                            scrMat = null;
                            motionGismo.IsActing = false;
                            motionGismo.selectedAxisIndex1 = -1;
                            motionGismo.selectedAxisIndex2 = -1;
                            graphicWindow.UpdateAllViews();
                        }

                        if (changed)
                        {
                            graphicWindow.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                            graphicWindow.modelDesigner.changeFlags.selectionChanged = true;
                            graphicWindow.DummyRunToSetPinFrameInfo(operationManager.selectedCharacter, graphicWindow.timeScaler.currentScaleNum);

                            // Checked again at release time. Frames moved along a curve recompute
                            // step positions and confirm the record only if a curve move actually
                            // happened during the drag.
                            if (movingAttachingToCurveFrame)
                            {
                                if (movedOnCurve)
                                {
                                    movedOnCurve = false;
                                    graphicWindow.DummyRunToSetStepPositions(operationManager.selectedCharacter, true);
                                    graphicWindow.ConfirmTemporaryKeyRecordForUndo();
                                }
                            }
                            else
                            {
                                // opened for running and ground crossing auto setting
                                if (modifiedFrames != null && modifiedFrames.Count > 0)
                                {
                                    graphicWindow.DummyRunToSetStepPositions(operationManager.selectedCharacter, true);
                                }
                                graphicWindow.ConfirmTemporaryKeyRecordForUndo();
                            }
                        }
                        else
                        {
                            // Nothing changed, so the temporary key recorded at the start of the
                            // drag is dropped.
                            graphicWindow.modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                        }

                        // Clears the per-drag flags so the next drag refreshes the key display
                        // again and starts without the changed flag.
                        changed = false;
                        keyDisplaySet = false;
                        motionGismo.IsActing = false;

                        if (targetFrame != null)
                        {
                           targetFrame.designPurposeProperties.nailingDisabled = false;
                        }
                        modifiedFrames = null;
                    }
                }

                public override void OnMouseDown(object sender, MouseEventArgs e)
                {
                    // A left press does one of three things. It starts a gizmo drag when the
                    // target has a highlighted axis; it nails the bone under the cursor while A is
                    // held; or it picks the bone under the cursor as a fetched frame, and movement
                    // then turns that into a free drag.
                    if (e.Button == MouseButtons.Left)
                    {
                        fetchedFrame = null;
                        bool movingStarted = false;

                        if (targetFrame != null)
                        {
                            if (motionGismo.selectedAxisIndex1 != -1 || motionGismo.selectedAxisIndex2 != -1)
                            {
                                // In a setting mode a press on an axis does not start a move.
                                // Otherwise the pose and character position are saved before the
                                // undo record so the drag has a start state.
                                if (!settingIKEndBones && !settingCascadStopBones)
                                {
                                    pose = new Pose(targetFrame.character);
                                    this.positionSaved = targetFrame.character.Position;
                                    motionGismo.IsActing = true;
                                    graphicWindow.cursorClerk.canAdjustView = false;


                                    graphicWindow.RecordTemporaryKeyForUndo(targetFrame.character, "Move bone");
                                    
                                    movingStarted = true;
                                }
                            }
                        }

                        // The empty branch only keeps a started move from going on to nail or pick
                        // a bone.
                        if (movingStarted)
                        {
                        }
                        else if (graphicWindow.modelDesigner.mainForm.Key_A_Down)
                        {
                            FrameDerived nFrame = operationManager.FindSelectedBoneUnderCursor(null, new Character[0]);
                            if (nFrame != null)
                            {
                                NailFrame(nFrame);
                            }
                        }
                        else
                        {
                            FrameDerived fd = operationManager.FindSelectedBoneUnderCursor(null, new Character[0]);
                            if (fd != null)
                            {
                                // The press position is kept so OnMouseMove can tell a click from
                                // a drag. The view is locked against adjustment while the button
                                // is held.
                                this.fetchedFrame = fd;
                                this.mouseLeftBtnDownPos = new Point(e.X, e.Y);
                                pose = new Pose(fetchedFrame.character);
                                graphicWindow.cursorClerk.canAdjustView = false;
                                SelectFrame(fd);
                                
                                if (!settingIKEndBones && !settingCascadStopBones)
                                {
                                    UpdateUnconditional();
                                }

                                graphicWindow.UpdateAllViews();
                            }
                        }

                        // The IK spin axis is recomputed on every left press, whichever branch ran
                        // above.
                        vIKSpinAxis = GetIKSpinAxis();
                    }

                    // The right-button double-click flag is read after the base handler has run. A
                    // double right-click empties the selection.
                    base.OnMouseDown(sender, e);
                    if (e.Button == MouseButtons.Right && graphicWindow.cursorClerk.mouseRightBtnDoubleClicked)
                    {
                        SelectFrame(null);
                    }
                }

                public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
                {
                    // The whole handler runs under a lock on this operation, so two moves cannot
                    // interleave their changes to the drag state.
                    lock (this)
                    {
                        // in case of invalid link, make a detour
                        if (fetchedFrame != null)
                        {
                             // Turns a pending pick into a drag once the cursor has moved more
                             // than one pixel on either axis. Pressing at (100,100) and moving to
                             // (102,100) gives a difference of 2 and starts the drag. Moving to
                             // (101,101) does not, and the handler returns early.
                             if (Math.Abs(e.X - mouseLeftBtnDownPos.X) > 1 || Math.Abs(e.Y - mouseLeftBtnDownPos.Y) > 1)
                            {
                                fetchedFrame = null;

                                // A free drag is started only for a target that is not a curve
                                // lead frame and not the present target's camera, and only outside
                                // the setting modes.
                                if (targetFrame != null && !movingAttachingToCurveFrame
                                    && targetFrame.character != graphicWindow.GetCamera(graphicWindow.SelectedPresentTargetIndex) // prevent changing the camera's rotation
                                    && !settingIKEndBones && !settingCascadStopBones)  
                                {
                                    // The screen view matrix is built at the target's world
                                    // position, which is the translation row of its combined
                                    // transform. Axes 0 and 1 are selected so the move follows the
                                    // screen plane, the undo key is recorded and the move cursor
                                    // is shown.
                                    scrMat = graphicWindow.selectedPresentTarget.CreateScreenViewMatrix(new Vector3(targetFrame.CombinedTransformationMatrix.M41, targetFrame.CombinedTransformationMatrix.M42, targetFrame.CombinedTransformationMatrix.M43), false);
                                    motionGismo.IsActing = true;
                                    motionGismo.selectedAxisIndex1 = 0;
                                    motionGismo.selectedAxisIndex2 = 1;

                                    graphicWindow.RecordTemporaryKeyForUndo(this.targetFrame.character,"Move bone");
                                    graphicWindow.SetRenderTargetCursor(graphicWindow.moveCursor);
                                }

                                if (!settingIKEndBones && !settingCascadStopBones)
                                {
                                    UpdateUnconditional();
                                }
                            }
                            else
                            {
                                return;
                            }
                        }                     

                        if (motionGismo.IsActing)
                        {
                            // A frame leading a curve attachment slides along the curve instead of
                            // moving freely. The gizmo movement is converted to curve space and
                            // divided by the curve's total length to give a change in the
                            // normalized position. A zero-length curve adds nothing.
                            if (movingAttachingToCurveFrame)
                            {
                                updateTimeFromStepSave = -1;
                                movedOnCurve = true;
                                float mov = motionGismo.GetMovement(graphicWindow.cursorClerk.GetCursorMovedScreenVector());
                                float curMove = mov * curveCharacter.WorldLengthToCurveSpaceLengthConversionRate;
                                float newAttachPosition = targetFrame.curveAttachingPosition + (curveCharacter.TotalLength != 0 ? (curMove / curveCharacter.TotalLength) : 0);


                                // On a closed curve the position wraps. From 0.9 a change of 0.3
                                // gives 1.2, which wraps to 0.2, and -0.3 becomes 0.7. A value of
                                // exactly 1 is left as it is, and exactly -1 maps to 1.
                                if (curveCharacter.IsEnclosed)
                                {
                                    if (newAttachPosition > 1)
                                    {
                                        newAttachPosition %= 1;
                                    }

                                    if (newAttachPosition < 0)
                                    {
                                        newAttachPosition = -newAttachPosition;
                                        newAttachPosition %= 1;
                                        newAttachPosition = 1 - newAttachPosition;
                                    }
                                }
                                else
                                {
                                    // On an open curve the position is clamped to the range 0 to
                                    // 1, so 1.2 becomes 1 and -0.3 becomes 0.
                                    if (newAttachPosition > 1)
                                    {
                                        newAttachPosition = 1;
                                    }

                                    if (newAttachPosition < 0)
                                    {
                                        newAttachPosition = 0;
                                    }
                                }

                                // update position
                                BoneActionStep actionStep; int index;
                                this.targetFrame.character.boneAction.positionAction.GetCurrentStep(graphicWindow.timeScaler.currentScaleNum, out actionStep, out index);
                                // When the current position step is not keyed exactly at the
                                // current time, a new attach-to-curve key is created. Otherwise
                                // the step's attach position is edited in place and the attached
                                // character is updated.
                                if (actionStep.timeScaleReading != graphicWindow.timeScaler.currentScaleNum)
                                {
                                    // new key
                                    graphicWindow.CreateActionAttachingToCurveKey(this.targetFrame.character, null, false, false, null, newAttachPosition, false, true, false, "Move object on spline");
                                }
                                else
                                {
                                    // within a step
                                    actionStep.curveAttachingPos = newAttachPosition;
                                    graphicWindow.UpdateCharacterIfAttachingToCurve(targetFrame.character, null);
                                }

                                changed = true;
                            }
                            else
                            {
                                // take care of the extremes, this has to be reset for unknown reason
                                if (!moveStyleDoubleChecked)
                                {
                                    moveStyleDoubleChecked = true;
                                    UpdateMethod();
                                }

                                // Moves all affected frames by the current gizmo movement with
                                // false as the first argument. The IK spin axis is recomputed
                                // after each move, because the move changes it.
                                MoveFramePivots(false, FindAffectedFrames(), false);
                                vIKSpinAxis = GetIKSpinAxis();
                            }

                            if (!keyDisplaySet)
                            {
                                graphicWindow.timeScaler.SetKeys();
                                keyDisplaySet = true;
                            }

                            // The camera character's position is refreshed after every drag step
                            // so it follows the moved character.
                            operationManager.UpdateCameraCharacterPosition(operationManager.selectedCharacter);
                        }
                        else if (e.Button == System.Windows.Forms.MouseButtons.None)
                        {
                            // Hover handling runs only when the manager has no selected frame or a
                            // setting mode is on. In the setting modes, the previous hover's scale
                            // highlights are kept and SelectFrame is not called.
                            if (operationManager.SelectedFrame == null || settingIKEndBones || settingCascadStopBones)
                            {
                                if (prevSelectedFrame != null)
                                {
                                    if (!settingIKEndBones && !settingCascadStopBones)
                                    {
                                        prevSelectedFrame.character.DeselecteScaleFrames(prevSelectedFrame.character.frameRoot);
                                    }
                                }

                                FrameDerived fd = operationManager.FindSelectedBoneUnderCursor(null, new Character[0]);
                                
                                // way to go
                                if (prevSelectedFrame != null)
                                {
                                    // The previous character's selection is cleared when the
                                    // cursor leaves every bone or moves to another character's
                                    // bone. It is kept while the cursor stays on the same
                                    // character.
                                    if (fd == null || fd.character != prevSelectedFrame.character)
                                    {
                                        prevSelectedFrame.character.SelectFrame(null, null);
                                    }
                                }

                                if (fd != null)
                                {
                                    if (!settingIKEndBones && !settingCascadStopBones)
                                    {
                                        SelectFrame(fd, true);
                                    }
                                }

                                // Remembers the hover result, including null, for the comparison
                                // on the next move.
                                prevSelectedFrame = fd;
                            }
                        }
                    }
                }

                public override void OnMouseLeave(object sender, EventArgs e)
                {
                    // Leaving the window clears the axis highlight. OnMouseDown starts a gizmo
                    // drag only when an axis index is not -1, so a later click cannot start a drag
                    // on a stale axis.
                    this.motionGismo.selectedAxisIndex1 = -1;
                    this.motionGismo.selectedAxisIndex2 = -1;
                    base.OnMouseLeave(sender, e);
                }
            }
        }
    }
}
