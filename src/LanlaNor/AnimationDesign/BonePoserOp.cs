/*
 * Poses the bones of a character in the animation designer. Pointer, key, update, render and undo
 * events are passed on to the operation manager's moveFrame operation. This class keeps its own
 * selected frame, the chosen method (single, rigging or cascade), cached IK chains and rig frames,
 * all filled in by SelectFrame. A typed move runs MoveOnDirection, which records an undo key,
 * snapshots the pose, collects frames with FindAffectedFrames, reselects through UpdateMethod and
 * then calls MoveFramePivots. MoveFramePivots dispatches to MoveSingleBone or MoveIKBones, whose
 * extended-chain solvers step toward the goal with ComputeIKArmRotation and SolveIKRotationScale.
 * Static cascade helpers walk the hierarchy by per-axis follow rates and stop bones, and a right
 * click on the poser check box copies a bone's stored translation back.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// FindAffectedFrames and the movers read the selection fields that SelectFrame fills:
    /// targetFrame, method, IK chains, rig frames and their saved pivots. Any change of selection
    /// or method must pass through SelectFrame again before a move, or the movers work on stale
    /// chains.
    /// </summary>
    public class BonePoserOp : BaseModelingOperation
    {
        /// <summary>
        /// Returns the window's stipple line. The as-cast yields null for a window that is not an
        /// AbstractGraphicWindow, and the member access then throws.
        /// </summary>
        Line line
        {
            get
            {
                return (graphicWindow as AbstractGraphicWindow).line_Stipple_WD2;
            }
        }

        /// <summary>
        /// The bone being posed. Null means nothing is selected: most entry points return early on
        /// null, and FindAffectedFrames returns an empty list.
        /// </summary>
        FrameDerived targetFrame;
        /// <summary>
        /// The gizmo whose selected axis indices, matrix, acting frame and pinned frame steer axis
        /// choice and movement. GetIKSpinAxis, FindAffectedFrames, SelectFrame, MoveOnAxis and the
        /// single-bone mover all read it.
        /// </summary>
        MotionGismo motionGismo = null;
        ReferenceMatrix scrMat = null;

        int updateTimeFromStepSave;

        Vector3 positionSaved;

        /// <summary>
        /// Snapshot of every frame, taken by MoveOnDirection just before a typed move. MoveIKBones
        /// restores it before a rig solve, so that solve starts from the pre-move pose.
        /// </summary>
        Pose pose;
        /// <summary>
        /// Set from the Shift key in SelectFrame. When true, the extended IK solvers take ten equal
        /// substeps from the current end point. They also skip SolveIKRotationScale, the arm-length
        /// and angle weighting, and the per-joint angle limits.
        /// </summary>
        bool forceIK;

        /// <summary>
        /// Per-joint result of ComputeIKArmRotation, stored in frameRotationDirTable and keyed by
        /// the rotating frame. vSpin is the spin axis in that frame's local space and vSpinWorld
        /// the same axis in world space. localArmLength and effectAngle weight the joint's share of
        /// the step, maxPlusAngle and maxMinusAngle clamp it, and inversed flips its sign for
        /// inverse-chain joints.
        /// </summary>
        internal class FrameRotationAxisInfo
        {
            public Vector3 vSpin, vSpinWorld;
            public float localArmLength;
            public float effectAngle;
            public float maxPlusAngle;
            public float maxMinusAngle;
            public bool inversed;

            public FrameRotationAxisInfo(Vector3 vSpin, Vector3 vSpinWorld,
                float localArmLength, float effectAngle, float maxPlusAngle, float maxMinusAngle, bool inversed)
            {
                this.vSpin = vSpin;
                this.vSpinWorld = vSpinWorld;
                this.maxPlusAngle = maxPlusAngle;
                this.effectAngle = effectAngle;
                this.maxMinusAngle = maxMinusAngle;
                this.localArmLength = localArmLength;
                this.inversed = inversed;
            }
        }



        /// <summary>
        /// Constant true. In the rig branches of FindAffectedFrames the slave, fixed and master
        /// frames are therefore added whenever the control frame is nailed or the half-free-child
        /// option is on.
        /// </summary>
        bool createKeysForAllIKFrames
        {
            get
            {
                return true;
            }
        }

        GismoOrientStyle gismoOrientStyle
        {
            get
            {
                return GismoOrientStyle.local;
            }
        }

        /// <summary>
        /// Constant false. moveSingleBoneThroughGismo copies it onto the gizmo before every
        /// single-bone move.
        /// </summary>
        bool moveOnStaticAxis
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// single moves one bone through the gizmo. rigging uses either the cached IK chains or the
        /// four rig frames. cascade moves the frame set gathered by
        /// ShowCascadeRotationIndication_Static.
        /// </summary>
        internal enum Methods
        {
            single,
            rigging,
            cascade,
        }

        /// <summary>
        /// True only when the target's character is attached to a curve at the current time and the
        /// target is the first lead frame. As a side effect the out argument stores the curve
        /// character in curveCharacter, which MoveFramePivots checks later.
        /// </summary>
        private bool movingAttachingToCurveFrame
        {
            get
            {
                FrameDerived[] leadFrames;
                if (this.targetFrame != null &&
                    BoneAction.IsAttachingToCurveCharacter(this.targetFrame.character, graphicWindow.timeScaler.currentScaleNum, out this.curveCharacter, out leadFrames)
                    &&
                    leadFrames[0] == this.targetFrame)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// True when the target has a current mark step and that step is nailed. A null target or a
        /// null step gives false. FindIKEndFrame and SelectFrame use it to decide how the chain
        /// meets the pin frame.
        /// </summary>
        private bool TargetFrameDirConstraint
        {
            get
            {
                return this.targetFrame != null && this.targetFrame.currentMarkStep != null && this.targetFrame.currentMarkStep.isNailed;
            }
        }
        /// <summary>
        /// Chosen in SelectFrame and reset to single on every real reselection. MoveFramePivots and
        /// FindAffectedFrames branch on it.
        /// </summary>
        Methods method;
        bool moveStyleDoubleChecked;
        bool animationRefreshed;
        /// <summary>
        /// Result of FindRiggingFrames. Together with IKEndFrame it gates the rigging path: when it
        /// is false and IKEndFrame is null, MoveFramePivots refuses a rigging move.
        /// </summary>
        bool candoRigging;
        /// <summary>
        /// Out value of Character.FindIKFrames. When true the fixed rig frame joins the affected
        /// set; otherwise the control rig frame does.
        /// </summary>
        bool isCenterBoneOffSetRigging;
        /// <summary>
        /// The four rig frames are filled by FindRiggingFrames and cleared when another frame is
        /// selected or when an IK end chain takes over.
        /// </summary>
        FrameDerived masterRigFrame;
        FrameDerived slaveRigFrame;
        FrameDerived fixedRigFrame;
        FrameDerived controlRigFrame;

        /// <summary>
        /// Local translations (M41 to M43 of TransformMatrixPrev) of the rig frames, captured in
        /// SelectFrame. MoveIKBones writes them back after every solve, so the rig frames only
        /// rotate and keep their pivot offsets.
        /// </summary>
        Vector3 masterRigFramePos;
        Vector3 slaveRigFramePos;
        Vector3 fixedRigFramePos;
        Vector3 controlRigFramePos;
        /// <summary>
        /// Constant true. Whenever a curve character is known, MoveFramePivots stores each affected
        /// frame's pivot length.
        /// </summary>
        bool updatingOnCurveSurpressed
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Filled as a side effect of movingAttachingToCurveFrame and cleared by an indication-only
        /// selection.
        /// </summary>
        CurveCharacter curveCharacter = null;

        bool movedOnCurve;
        FrameDerived highlightedCurveAttchingLeadFrame;

        /// <summary>
        /// The list that the last successful MoveFramePivots moved.
        /// </summary>
        ArrayList modifiedFrames;

        bool changed;

        bool keyDisplaySet = false;

        bool isInRestoreAllFramesMode
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Chooses which input box is shown. SingleInputControlVisible returns it, and
        /// MoveControlVisible returns its negation.
        /// </summary>
        bool showInputControl;

        System.Drawing.Point mouseLeftBtnDownPos;

        FrameDerived fetchedFrame;

        /// <summary>
        /// Edit modes. While either is set, SelectFrame toggles the IK-end or cascade-stop flag of
        /// a clicked frame instead of selecting it, and InAction reports true. UpdateMethodFromUI
        /// clears both when the method changes.
        /// </summary>
        bool settingIKEndBones;
        bool settingCascadStopBones;

        /// <summary>
        /// Busy while the gizmo is acting or either edit mode is on. Otherwise the base class
        /// decides.
        /// </summary>
        public override bool InAction
        {
            get
            {
                if (this.motionGismo != null)
                {
                    if (this.motionGismo.IsActing)
                    {
                        return true;
                    }
                }

                if (this.settingCascadStopBones || this.settingIKEndBones)
                {
                    return true;
                }

                return base.InAction;
            }
        }
        public override bool PointSelectBolcked
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Passes the poser check box and the move-bone control to the base operation. It also sets
        /// the help topic, the settings group box, a non-normal sleep method, and a limit of one
        /// selected object on activation.
        /// </summary>
        public BonePoserOp(ModelDesigner modelDesigner)
            : base(modelDesigner,
            modelDesigner.mainForm.boneModControl.cbxPoser, modelDesigner.mainForm.boneModControl.moveBoneControl)
        {
            helpKeyString = "Topics\\Modeling\\Bone Section\\Bone Hierarchy.htm";
            gbxSettings = this.modelDesigner.mainForm.boneModControl.moveBoneControl.gbxMain;
            isNormalSleepMethod = false;
            constraintObjectSelectionToOneOnAtivated = true;
        }

        /// <summary>
        /// Leaving both edit modes first matters, because SelectFrame would otherwise take the
        /// toggle branch instead of rebuilding the method.
        /// </summary>
        private void UpdateMethodFromUI(bool methodChanted)
        {
            if (methodChanted)
            {
                this.settingIKEndBones = false;
                this.settingCascadStopBones = false;
            }
            UpdateMethod();
        }

        /// <summary>
        /// Re-runs the full selection for the current target, so the method, IK chains and rig
        /// pivot snapshots match the current control settings and pose.
        /// </summary>
        private void UpdateMethod()
        {
            if (this.targetFrame != null)
            {
                // Clears the scale highlights of the whole hierarchy, so SelectFrame can mark only
                // the frames of the new method.
                this.targetFrame.character.DeselecteScaleFrames(this.targetFrame.character.frameRoot, false);
                FrameDerived frameK = this.targetFrame;
                // Nulling the target makes targetFrame differ from the frame passed to
                // SelectFrame, so the reselection is not skipped. It also clears the rig frames
                // and re-captures their pivots.
                this.targetFrame = null;
                this.SelectFrame(frameK, false);
                ((AbstractGraphicWindow)this.graphicWindow).UpdateView();
            }
        }

        /// <summary>
        /// Returns the moveFrame operation of the graphic window's operation manager in every case,
        /// because both branches return the same object. All forwarding handlers below go through
        /// it.
        /// </summary>
        private AnimationDesignGraphicWindow.OperationManager.LiveOnOperation aniOp
        {
            get
            {
                if (modelDesigner.graphicWindow.operationManager.moveFrame.settingIKEndBones ||
                    modelDesigner.graphicWindow.operationManager.moveFrame.settingCascadStopBones)
                {
                    return modelDesigner.graphicWindow.operationManager.moveFrame;
                }

                return modelDesigner.graphicWindow.operationManager.moveFrame;
            }
        }
        public void mainForm_KeyDown(object sender, KeyEventArgs e)
        {
        }

        public override void Begin()
        {
            base.Begin();
        }

        public override void Exit()
        {
            base.Exit();
        }

        /// <summary>
        /// When this operation is current, the designer's selected frame goes to moveFrame and base
        /// handling is skipped. Otherwise the base class handles the selection.
        /// </summary>
        public override void OnBoneSelected()
        {
            if (modelDesigner.currentOperation == this)
            {

                if (aniOp != null)
                {
                    aniOp.OnFrameSelected(modelDesigner.SelectedFrame);
                }
                return;
            }
            base.OnBoneSelected();
        }

        /// <summary>
        /// Clears the target first, so SelectFrame treats the designer's selected frame as a new
        /// selection even when it is the same frame.
        /// </summary>
        private void UpdateFrameInfo()
        {
            if (modelDesigner.currentOperation == this)
            {
                this.targetFrame = null;

                if (modelDesigner.SelectedFrame != null)
                {
                    SelectFrame(modelDesigner.SelectedFrame, false);
                }
            }
        }

        /// <summary>
        /// Key handling is delegated to moveFrame. Both branches reach the same moveFrame
        /// operation.
        /// </summary>
        public override void OnAppFormKeyDown(object sender, KeyEventArgs e)
        {
            if (aniOp != null)
            {
                aniOp.OnAppFormKeyDown(sender, e);
                return;
            }
            modelDesigner.graphicWindow.operationManager.moveFrame.OnAppFormKeyDown(sender, e);
        }

        public override void OnAppFormKeyUp(object sender, KeyEventArgs e)
        {
            if (aniOp != null)
            {
                aniOp.OnAppFormKeyUp(sender, e);
                return;
            }
            modelDesigner.graphicWindow.operationManager.moveFrame.OnAppFormKeyUp(sender, e);
        }

        public override void ClearKeysStatus()
        {
            if (aniOp != null)
            {
                aniOp.ClearKeysStatus();
            }
        }

        public override void OnUndoRedo()
        {
            if (aniOp != null)
            {
                aniOp.OnUndoRedo();
            }
        }

        /// <summary>
        /// SelectFrame ends with this call, so the moveFrame view is refreshed after every
        /// selection change.
        /// </summary>
        public override void UpdateView()
        {
            if (aniOp != null)
            {
                aniOp.UpdateView();
            }
        }

        /// <summary>
        /// A right click on the poser check box undoes a bone's position change. It compares the
        /// translation of TransformMatrixPrev with that of TransformationMatrix, and if they differ
        /// it copies the latter back through MoveFramePivots in restore mode.
        /// </summary>
        private void OnMoveBoneCheckBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (this.modelDesigner.SelectedCharacter != null)
                {
                    if (this.modelDesigner.CurrentOperation == this)
                    {
                        if (this.targetFrame != null)
                        {
                            bool changeOccured = false;
                            // Only the translation rows (M41 to M43) are compared, so a pure
                            // rotation difference does not count as a change.
                            Matrix matFirst = this.targetFrame.TransformMatrixPrev;
                            Matrix matSecond = ((Frame)this.targetFrame).TransformationMatrix;
                            Vector3 vFirst = new Vector3(matFirst.M41, matFirst.M42, matFirst.M43);
                            Vector3 vSecond = new Vector3(matSecond.M41, matSecond.M42, matSecond.M43);
                            Vector3 vOffset = vFirst - vSecond;
                            // The tolerance scales with the character's size. For example, an
                            // object radius of 50 gives a threshold of 0.005 units.
                            if (vOffset.Length() > 0.0001f * ((BasicVisibleObject)this.targetFrame.character).objectRadius)
                            {
                                changeOccured = true;
                            }

                            if (changeOccured)
                            {
                                // The undo key is recorded before any change and confirmed only if
                                // MoveFramePivots reports success.
                                this.graphicWindow.RecordTemporaryKeyForUndo(this.modelDesigner.SelectedCharacter, "Move bone");
                                ArrayList affectedFrames = FindAffectedFrames();

                                // The loop matches the target by reference and adds it once, so
                                // the restore also covers the selected bone itself.
                                bool exist = false;
                                foreach (object obj in affectedFrames)
                                {
                                    if ((FrameDerived)obj == this.targetFrame)
                                    {
                                        exist = true;
                                        break;
                                    }
                                }
                                if (!exist)
                                    affectedFrames.Add(this.targetFrame);
                                // With isForRestoring true and this operation current,
                                // MoveFramePivots calls MoveSingleBone with the gizmo off, and
                                // that ends in MoveSingleBoneByRestore.
                                if (MoveFramePivots(true, affectedFrames, false))
                                {
                                    this.graphicWindow.ConfirmTemporaryKeyRecordForUndo();

                                    // These dummy runs refresh the pin frame data and step
                                    // positions at the current time, so later frames see the
                                    // restored pivot.
                                    this.graphicWindow.DummyRunToSetPinFrameInfo(this.modelDesigner.SelectedCharacter, this.graphicWindow.timeScaler.currentScaleNum);
                                    this.graphicWindow.DummyRunToSetStepPositions(this.modelDesigner.SelectedCharacter, true);
                                }

                                // Keys are written even when MoveFramePivots returned false.
                                this.graphicWindow.timeScaler.SetKeys();
                            }
                        }
                    }
                    else if (this.isInRestoreAllFramesMode)
                    {
                        bool changeOccured = false;
                        ArrayList allFrames = new ArrayList();
                        foreach (FrameDerived frameK in allFrames)
                        {
                            Matrix matFirst = frameK.TransformMatrixPrev;
                            Matrix matSecond = ((Frame)frameK).TransformationMatrix;
                            Vector3 vFirst = new Vector3(matFirst.M41, matFirst.M42, matFirst.M43);
                            Vector3 vSecond = new Vector3(matSecond.M41, matSecond.M42, matSecond.M43);
                            Vector3 vOffset = vFirst - vSecond;
                            if (vOffset.Length() > 0.0001f * ((BasicVisibleObject)frameK.character).objectRadius)
                            {
                                changeOccured = true;
                                break;
                            }
                        }
                        if (changeOccured && allFrames.Count > 0)
                        {
                            this.graphicWindow.RecordTemporaryKeyForUndo(this.modelDesigner.SelectedCharacter, "Move bone");
                            if (MoveFramePivots(true, allFrames, false))
                            {
                                this.graphicWindow.ConfirmTemporaryKeyRecordForUndo();

                                this.graphicWindow.DummyRunToSetPinFrameInfo(this.modelDesigner.SelectedCharacter, this.graphicWindow.timeScaler.currentScaleNum);
                                this.graphicWindow.DummyRunToSetStepPositions(this.modelDesigner.SelectedCharacter, true);
                            }

                            this.graphicWindow.timeScaler.SetKeys();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only left-button releases reach moveFrame.
        /// </summary>
        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (this.aniOp != null)
            {
                if (e.Button == MouseButtons.Left)
                {
                    this.aniOp.OnMouseUp(sender, e);
                }
            }
        }

        /// <summary>
        /// The designer's selection is pushed to moveFrame before the press is forwarded, so a drag
        /// starts on the current frame.
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (this.aniOp != null)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // OnBoneSelected forwards modelDesigner.SelectedFrame to aniOp when this
                    // operation is current.
                    OnBoneSelected();
                    this.aniOp.OnMouseDown(sender, e);
                }
            }
        }

        /// <summary>
        /// Asks the designer for the frame under the cursor with no holder hint. The holder it
        /// finds is discarded.
        /// </summary>
        private FrameDerived FindUnderCursorFrame()
        {
            CharacterHolder holderHint = null;
            CharacterHolder holderFound;
            FrameDerived underCursorFrame;
            this.modelDesigner.FindUnderCursorFrame(true, holderHint, out holderFound, out underCursorFrame);

            return underCursorFrame;
        }
        /// <summary>
        /// Records an undo key named "Set center bone" when the pin frame steps around the current
        /// time belong to another frame. It first collects the frames between that step's frame and
        /// the given frame, leaving out the frame itself.
        /// </summary>
        private void PinFrame(FrameDerived frame)
        {
            if (frame != null)
            {
                FrameAction frameAction = (FrameAction)frame.character.boneAction.frameActionsHashtable[frame];

                PinFrameStep prevStep;
                int prevTime;

                PinFrameStep closestStep;
                int closestTime;

                PinFrameStep nextStep;
                int nextTime;
                // Fills the steps before, at (closest to) and after the current time, each with
                // its time.
                frame.character.boneAction.pinFrameObject.GetPrevAndCurrentAndNextStep(graphicWindow.timeScaler.currentScaleNum, out prevStep, out prevTime, out closestStep, out closestTime, out nextStep, out nextTime);

                // Only acts when no closest step exists or the closest step pins a different
                // frame.
                if (closestStep == null || (((FrameAction)closestStep.frameActionStep.parent).frame != frame))
                {
                    ArrayList affectedFrames = null;
                    ArrayList allFrames = new ArrayList();
                    // The closest step is used when it lies at another time. Otherwise the
                    // previous step is used, if it pins another frame.
                    if (closestStep != null && closestStep.timeScaleReading != this.graphicWindow.timeScaler.currentScaleNum)
                    {
                        affectedFrames = FrameDerived.FindFrameTrainBetweentTwoFrames(((FrameAction)closestStep.frameActionStep.parent).frame, frame);
                    }
                    else if (prevStep != null && ((FrameAction)prevStep.frameActionStep.parent).frame != frame)
                    {
                        // The frame train runs between the frame pinned by the chosen step and the
                        // given frame.
                        affectedFrames = FrameDerived.FindFrameTrainBetweentTwoFrames(((FrameAction)(object)prevStep.frameActionStep.parent).frame, frame);
                    }

                    // The given frame is excluded, so the count reflects only the frames that
                    // would change.
                    if (affectedFrames != null)
                    {
                        if (affectedFrames.Count > 0)
                        {
                            foreach (FrameDerived frameK in affectedFrames)
                            {
                                if (frameK != frame)
                                    allFrames.Add(frameK);
                            }
                        }
                    }

                    // The key is recorded and confirmed at once, because nothing between the two
                    // calls alters the pose.
                    if (allFrames.Count > 0)
                    {
                        graphicWindow.RecordTemporaryKeyForUndo(frame.character, "Set center bone");
                        graphicWindow.ConfirmTemporaryKeyRecordForUndo();
                    }
                }
            }
        }

        /// <summary>
        /// Runs the IK frame search for the frame at the current time. If rigging is possible
        /// there, it collects master and slave plus either the fixed frame (center-bone offset) or
        /// the control frame.
        /// </summary>
        private void NailFrame(FrameDerived frame, bool createFixingFrameKeys)
        {
            if (frame != null)
            {
                // FindIKFrames fills frame.ikInfo, which the following checks read.
                Character.FindIKFrames(this.graphicWindow.timeScaler.currentScaleNum, frame, false);
                if (frame.ikInfo.canDoRigging)
                {
                    ArrayList affectedFrames = new ArrayList();
                    // The same three-frame choice appears in the rig branches of
                    // FindAffectedFrames.
                    if (frame.ikInfo.isCenterBoneOffSetRigging)
                    {
                        affectedFrames.Add(frame.ikInfo.masterRigFrame);
                        affectedFrames.Add(frame.ikInfo.slaveRigFrame);
                        affectedFrames.Add(frame.ikInfo.fixedRigFrame);
                    }
                    else
                    {
                        affectedFrames.Add(frame.ikInfo.masterRigFrame);
                        affectedFrames.Add(frame.ikInfo.slaveRigFrame);
                        affectedFrames.Add(frame.ikInfo.controlRigFrame);
                    }
                }
            }
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (this.aniOp != null)
            {
                this.aniOp.OnMouseMove(sender, e);
            }
        }

        public override void OnMouseLeave(object sender, System.EventArgs e)
        {
            if (this.aniOp != null)
            {
                this.aniOp.OnMouseLeave(sender, e);
                return;
            }

        }

        private void UpdateUnconditional()
        {

        }
        /// <summary>
        /// Only camera characters are updated, at the current time. Other characters are left
        /// alone.
        /// </summary>
        private void UpdateCameraCharacterPosition(Character character)
        {
            if (character as CameraCharacter != null)
            {
                (character as CameraCharacter).UpdateCameraPosition(this.graphicWindow.timeScaler.currentScaleNum);
            }
        }

        /// <summary>
        /// Picks the spin axis for IK from the gizmo's selected axes. A pair of axes gives the
        /// normal of their plane: 0 and 1 give Z, 1 and 2 give X, 2 and 0 give Y, and other
        /// orderings leave it zero. A single axis gives the one of the two remaining axes that
        /// lines up more with the view direction. The result is turned into world space by the
        /// gizmo matrix and normalized.
        /// </summary>
        Vector3 GetIKSpinAxis()
        {
            Vector3 axisSpin = Vector3.Zero;
            if (this.motionGismo != null && this.motionGismo.selectedFrame != null)
            {
                // The indices are tested as ordered pairs, so the order in which the gizmo stores
                // them matters.
                if (this.motionGismo.selectedAxisIndex1 != -1 && this.motionGismo.selectedAxisIndex2 != -1)
                {
                    if (this.motionGismo.selectedAxisIndex1 == 0 && this.motionGismo.selectedAxisIndex2 == 1)
                    {
                        axisSpin = new Vector3(0, 0, 1);
                    }
                    else if (this.motionGismo.selectedAxisIndex1 == 1 && this.motionGismo.selectedAxisIndex2 == 2)
                    {
                        axisSpin = new Vector3(1, 0, 0);
                    }
                    else if (this.motionGismo.selectedAxisIndex1 == 2 && this.motionGismo.selectedAxisIndex2 == 0)
                    {
                        axisSpin = new Vector3(0, 1, 0);
                    }
                }
                else
                {
                    // The view direction runs from the eye to its look-at point. The absolute dot
                    // products below measure how much each gizmo axis faces the viewer.
                    Vector3 viewDir = (this.graphicWindow as AbstractGraphicWindow).selectedPresentTarget.vEyeLookAtPt - (this.graphicWindow as AbstractGraphicWindow).selectedPresentTarget.vEyePt;
                    viewDir.Normalize();
                    Vector3 worldX = Vector3.TransformNormal(new Vector3(1, 0, 0), this.motionGismo.Matrix);
                    Vector3 worldY = Vector3.TransformNormal(new Vector3(0, 1, 0), this.motionGismo.Matrix);
                    Vector3 worldZ = Vector3.TransformNormal(new Vector3(0, 0, 1), this.motionGismo.Matrix);

                    float dot1 = (float)Math.Abs(Vector3.Dot(viewDir, worldX));
                    float dot2 = (float)Math.Abs(Vector3.Dot(viewDir, worldY));
                    float dot3 = (float)Math.Abs(Vector3.Dot(viewDir, worldZ));

                    // Example: with X selected, dot2 = 0.9 and dot3 = 0.2, so the spin axis is
                    // gizmo Y. The axis turned most toward the viewer wins.
                    if (this.motionGismo.selectedAxisIndex1 == 0)
                    {
                        if (dot2 > dot3)
                        {
                            axisSpin = new Vector3(0, 1, 0);
                        }
                        else
                        {
                            axisSpin = new Vector3(0, 0, 1);
                        }
                    }
                    else if (this.motionGismo.selectedAxisIndex1 == 1)
                    {
                        if (dot1 > dot3)
                        {
                            axisSpin = new Vector3(1, 0, 0);
                        }
                        else
                        {
                            axisSpin = new Vector3(0, 0, 1);
                        }
                    }
                    else if (this.motionGismo.selectedAxisIndex1 == 2)
                    {
                        if (dot1 > dot2)
                        {
                            axisSpin = new Vector3(1, 0, 0);
                        }
                        else
                        {
                            axisSpin = new Vector3(0, 1, 0);
                        }
                    }
                }
            }
            // The axis is chosen in gizmo space and moved to world space here. This line reads
            // motionGismo even when the checks above failed.
            axisSpin = Vector3.TransformNormal(axisSpin, this.motionGismo.Matrix);
            axisSpin.Normalize();
            return axisSpin;
        }
        /// <summary>
        /// Moves the given frames and keeps pivot-length bookkeeping around the move. The result is
        /// true when a move branch ran. It is false for an empty list, for a rigging move with
        /// neither rig frames nor an IK end, for a restore without a target, and when no branch
        /// applies.
        /// </summary>
        bool MoveFramePivots(bool isForRestoring, ArrayList affectedFrames, bool usingInput)
        {
            if (affectedFrames.Count > 0)
            {
                // Each frame's pivot distance is the length of its local translation. For example,
                // a pivot at (3,4,0) gives 5.
                float[] length0s = new float[affectedFrames.Count];
                for (int i = 0; i < affectedFrames.Count; i++)
                {
                    Vector3 v0 = Vector3.TransformCoordinate(Vector3.Zero, ((FrameDerived)affectedFrames[i]).TransformMatrixPrev);
                    length0s[i] = v0.Length();
                    // With a curve character known, the pre-move pivot length is stored on each
                    // frame.
                    if (this.curveCharacter != null && this.updatingOnCurveSurpressed)
                    {
                        ((FrameDerived)affectedFrames[i]).designPurposeProperties.pivotLength = length0s[i];
                    }
                }
                // A normal move uses the current method. A restore copies translations back
                // instead.
                if (!isForRestoring)
                {
                    if (this.method == Methods.rigging)
                    {
                        // Rigging needs either rig frames or an IK end chain. Otherwise the move
                        // is refused before anything changes.
                        if (!this.candoRigging && this.IKEndFrame == null)
                        {
                            return false;
                        }
                        MoveIKBones(usingInput);
                    }
                    else
                    {
                        // Single and cascade both move through the gizmo. Marking nailing as
                        // disabled on the target keeps it from being treated as nailed afterwards.
                        MoveSingleBone(this.targetFrame, true, usingInput);
                        // This flag is set only on the non-rigging path.
                        this.targetFrame.designPurposeProperties.nailingDisabled = true;
                        changed = true;
                    }
                }
                else if (this.modelDesigner.CurrentOperation == this)
                {
                    if (this.targetFrame != null)
                    {
                        MoveSingleBone(targetFrame, false, false);
                    }
                    else
                        return false;
                }
                else if (isInRestoreAllFramesMode)
                {
                    foreach (FrameDerived frameK in affectedFrames)
                    {
                        Matrix matrix = frameK.TransformMatrixPrev;
                        Matrix matrix1 = ((Frame)frameK).TransformationMatrix;
                        matrix.M41 = matrix1.M41;
                        matrix.M42 = matrix1.M42;
                        matrix.M43 = matrix1.M43;
                        frameK.TransformMatrixPrev = matrix;
                    }
                    ((BasicVisibleObject)this.modelDesigner.SelectedCharacter).UpdateFrameMatrices();
                }
                else
                    return false;

                // The increment is the new pivot length minus the old one. For example, a pivot
                // moving from (3,4,0) to (6,8,0) gives 5.
                for (int j = 0; j < affectedFrames.Count; j++)
                {
                    Vector3 v1 = Vector3.TransformCoordinate(Vector3.Zero, ((FrameDerived)affectedFrames[j]).TransformMatrixPrev);
                    ((FrameDerived)affectedFrames[j]).designPurposeProperties.pivotLengthIncreament = v1.Length() - length0s[j];
                }

                // When the target is the character's effective pin frame at the current time, its
                // pin data is regenerated while the increments are still set.
                if (this.targetFrame != null)
                {
                    FrameDerived currentEffectivePinFrame = FindCurrentEffectivePinFrame(this.targetFrame.character);
                    if (currentEffectivePinFrame == this.targetFrame)
                    {
                        BoneAction.GeneratePinFrameInfo(this.targetFrame.character.boneAction, currentEffectivePinFrame, this.graphicWindow.timeScaler.currentScaleNum);
                    }
                }

                // The increments are cleared again before returning, so they exist only for the
                // pin data generation above.
                this.modifiedFrames = affectedFrames;
                for (int i = 0; i < affectedFrames.Count; i++)
                {
                    ((FrameDerived)affectedFrames[i]).designPurposeProperties.pivotLengthIncreament = 0;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// IK chain state from FindIKEndFrame. The normal chain runs from the target's parent
        /// upward to the end bone, and the inverse chain runs from the pin frame side toward the
        /// target. Both chains are null when no end frame is found.
        /// </summary>
        FrameDerived IKEndFrame;
        FrameDerived IKCrossFrame;
        FrameDerived pinFrame;
        ArrayList normalIKChainFrames;
        ArrayList inverseIKChainFrames;
        /// <summary>
        /// Builds the list of frames whose keys a move changes. The list depends on the method, on
        /// nailing or the half-free-child option, and on the free-child option. The target is
        /// appended at the end when it is nailed or half-free. The list is empty when there is no
        /// target.
        /// </summary>
        ArrayList FindAffectedFrames()
        {
            ArrayList affectedFrames = new ArrayList();

            if (this.targetFrame != null)
            {
                // Cascade applies only when the target is not the effective pin frame. For the pin
                // frame itself the rigging or single branch below runs.
                if (this.method == Methods.cascade && targetFrame != FindCurrentEffectivePinFrame(targetFrame.character))
                {
                    affectedFrames = BonePoserOp.ShowCascadeRotationIndication_Static(this.targetFrame, this.motionGismo.actingFrame, this.motionGismo.selectedAxisIndex1, FindCurrentEffectivePinFrame(this.modelDesigner.SelectedCharacter), false, false);
                }
                else
                {
                    // Rigging with an IK end frame uses the cached chains. Rigging without one
                    // uses the four rig frames.
                    if (this.method == Methods.rigging && (candoRigging || IKEndFrame != null))
                    {
                        // Both chains are copied in order: the normal chain first, then the
                        // inverse chain.
                        if (IKEndFrame != null)
                        {
                            if (normalIKChainFrames != null)
                            {
                                foreach (FrameDerived frameK in normalIKChainFrames)
                                {
                                    affectedFrames.Add(frameK);
                                }
                            }
                            if (inverseIKChainFrames != null)
                            {
                                foreach (FrameDerived frameK in inverseIKChainFrames)
                                {
                                    affectedFrames.Add(frameK);
                                }
                            }
                            // && binds tighter than ||, so this reads as (current step exists and
                            // is nailed) or HalfFreeChild.
                            if (this.targetFrame.currentMarkStep != null && this.targetFrame.currentMarkStep.isNailed || this.modelDesigner.mainForm.moveBoneControl.HalfFreeChild)
                            {
                                if (inverseIKChainFrames != null)
                                {
                                    if (inverseIKChainFrames.Count > 0)
                                    {
                                        // Without a cross frame the target's direct child bones
                                        // are kept as well, matching what
                                        // MoveExtendedIKChainInversed restores. With a cross frame
                                        // only the target is added.
                                        if (IKCrossFrame == null)
                                        {
                                            FrameDerived[] frameKs = FrameDerived.FindDirectChildBoneFrames(this.targetFrame, true);
                                            if (frameKs != null)
                                            {
                                                foreach (FrameDerived frameK in frameKs)
                                                {
                                                    if (!affectedFrames.Contains(frameK))
                                                        affectedFrames.Add(frameK);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            affectedFrames.Add(this.targetFrame);
                                        }
                                    }
                                    else
                                    {
                                        affectedFrames.Add(this.targetFrame);

                                    }
                                }
                                else
                                {
                                    affectedFrames.Add(this.targetFrame);
                                }
                            }
                        }
                        else
                        {
                            // In center-bone offset rigging, a nailed or half-free control frame
                            // brings in every rig frame plus the target's children. Otherwise only
                            // the slave and fixed frames change.
                            if (isCenterBoneOffSetRigging)
                            {
                                // The control frame is read without a null check, so this branch
                                // relies on FindRiggingFrames having found one.
                                if (this.controlRigFrame.currentMarkStep != null && this.controlRigFrame.currentMarkStep.isNailed || this.modelDesigner.mainForm.moveBoneControl.HalfFreeChild)
                                {
                                    if (this.createKeysForAllIKFrames)
                                    {
                                        affectedFrames.Add(this.slaveRigFrame);
                                        affectedFrames.Add(this.fixedRigFrame);
                                        affectedFrames.Add(this.masterRigFrame);

                                    }

                                    affectedFrames.Add(this.controlRigFrame);

                                    FrameDerived[] frameKs = FrameDerived.FindDirectChildBoneFrames(this.targetFrame, true);
                                    if (frameKs != null)
                                    {
                                        foreach (FrameDerived frameK in frameKs)
                                        {
                                            if (!affectedFrames.Contains(frameK))
                                                affectedFrames.Add(frameK);
                                        }
                                    }
                                }
                                else
                                {
                                    // The slave and fixed frames move while the master frame keeps
                                    // its key.
                                    affectedFrames.Add(this.slaveRigFrame);
                                    affectedFrames.Add(this.fixedRigFrame);

                                }
                            }
                            else
                            {
                                // The plain rigging case is the same, except that master takes the
                                // place of fixed and no children are added.
                                if (this.controlRigFrame.currentMarkStep != null && this.controlRigFrame.currentMarkStep.isNailed || this.modelDesigner.mainForm.moveBoneControl.HalfFreeChild)
                                {
                                    if (this.createKeysForAllIKFrames)
                                    {
                                        affectedFrames.Add(this.slaveRigFrame);

                                        affectedFrames.Add(this.masterRigFrame);

                                    }

                                    affectedFrames.Add(this.controlRigFrame);


                                }
                                else
                                {
                                    // The slave and master frames move while the control frame
                                    // keeps its key.
                                    affectedFrames.Add(this.slaveRigFrame);
                                    affectedFrames.Add(this.masterRigFrame);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A single-bone move changes the gizmo's acting frame rather than
                        // necessarily the target.
                        affectedFrames.Add(this.motionGismo.actingFrame);

                        // The children are fetched unconditionally and are used only in free-child
                        // mode.
                        FrameDerived[] frameKs = FrameDerived.FindDirectChildBoneFrames(this.targetFrame, true);
                        ArrayList boneList = new ArrayList();
                        // In free-child mode the children keep their world placement, so their
                        // keys change too. The target is included when it contains the pinned
                        // frame and is neither that frame nor the acting frame.
                        if (this.modelDesigner.mainForm.moveBoneControl.FreeChild)
                        {
                            for (int i = 0; i < frameKs.Length; i++)
                            {
                                FrameDerived frameK = frameKs[i];
                                boneList.Add(frameK);
                            }

                            // FrameDerived.Contains(a, b) is used here as "a is an ancestor of or
                            // equal to b". The two inequality tests exclude the equal cases.
                            if (FrameDerived.Contains(targetFrame, this.motionGismo.pinnedFrame) && targetFrame != this.motionGismo.pinnedFrame && targetFrame != this.motionGismo.actingFrame)
                            {
                                boneList.Add(targetFrame);
                            }
                        }
                        if (this.modelDesigner.mainForm.moveBoneControl.FreeChild)
                        {
                            foreach (FrameDerived frameK in boneList)
                            {
                                affectedFrames.Add(frameK);
                            }
                        }
                    }
                }
                // The duplicate check keeps the target from appearing twice when a branch above
                // already added it.
                if (this.targetFrame.currentMarkStep != null && this.targetFrame.currentMarkStep.isNailed || this.modelDesigner.mainForm.moveBoneControl.HalfFreeChild)
                {
                    bool exist = false;
                    foreach (object obj in affectedFrames)
                    {
                        if ((FrameDerived)obj == this.targetFrame)
                        {
                            exist = true;
                            break;
                        }
                    }
                    if (!exist)
                        affectedFrames.Add(this.targetFrame);
                }
            }


            return affectedFrames;
        }


        /// <summary>
        /// Applies an IK move by the typed input or the gizmo drag. Without an IK end frame it uses
        /// the character's rig IK solver. With one it uses the normal or the inverse extended chain
        /// solver. Afterwards it restores the rig frame translations and updates the matrices.
        /// </summary>
        private void MoveIKBones(bool usingInput)
        {
            Vector3 vMoved;
            // The typed vector comes from vMoveInput, which MoveOnDirection sets.
            if (usingInput)
            {
                vMoved = this.vMoveInput;
            }
            else
            {
                vMoved = this.motionGismo.OnGismoMove(((AbstractGraphicWindow)this.graphicWindow).cursorClerk.GetCursorMovedScreenVector());
            }
            // A zero displacement returns before any pose change or matrix update.
            if (vMoved == Vector3.Zero)
                return;

            // No IK end frame means the rig frames found by FindRiggingFrames drive the move.
            if (this.IKEndFrame == null)
            {
                Vector3 endPt = Vector3.TransformCoordinate(Vector3.Zero, this.targetFrame.CombinedTransformationMatrix);
                Vector3 endPtSpun = endPt + vMoved;

                // posePrev holds the state before this call, so a failed solve can return to it.
                // this.pose is the pre-move pose from MoveOnDirection.
                Pose posePrev = new Pose(this.targetFrame.character);
                // Restoring the pre-move pose lets repeated solves within one move start from the
                // same place.
                if (this.pose != null)
                {
                    this.pose.Restore();
                }

                // Nailed here also includes the half-free-child option, because || binds looser
                // than &&.
                bool nailed = this.targetFrame.currentMarkStep != null && this.targetFrame.currentMarkStep.isNailed || this.modelDesigner.mainForm.moveBoneControl.HalfFreeChild;
                Character.FindIKFrames(this.graphicWindow.timeScaler.currentScaleNum, this.targetFrame, this.modelDesigner.mainForm.moveBoneControl.HalfFreeChild);
                // The IK plane is defined by the current end point and the moved end point.
                Character.DefineOriginalIKPlane(this.targetFrame, nailed, new ReferenceVector3(endPt), new ReferenceVector3(endPtSpun));

                bool isGood;
                // A nailed target keeps its full world orientation with only the translation
                // replaced. A free target gives the solver just a position.
                if (nailed)
                {
                    Matrix mTarget = this.targetFrame.CombinedTransformationMatrix;
                    mTarget.M41 = endPtSpun.X;
                    mTarget.M42 = endPtSpun.Y;
                    mTarget.M43 = endPtSpun.Z;

                    isGood = Character.SetIKFramesPoses(this.targetFrame, new ReferenceMatrix(mTarget), true);
                    ((BasicVisibleObject)this.targetFrame.character).UpdateFrameMatrices();

                    // ikInfo is cleared after each solve, so the next call recomputes it.
                    this.targetFrame.ikInfo = null;
                }
                else
                {
                    isGood = Character.SetIKFramesPoses_New(this.targetFrame, (ReferenceMatrix)null, new ReferenceVector3(endPtSpun), true);
                    this.targetFrame.ikInfo = null;
                }

                // On failure the pose from before this call is put back.
                if (!isGood)
                {
                    posePrev.Restore();
                }
            }
            else if (this.inverseIKChainFrames == null || this.inverseIKChainFrames.Count == 0)
            {
                // No inverse chain means the pin frame is not between the target and the end bone.
                MoveExtendedIKChainNormal(vMoved);
            }
            else
            {
                MoveExtendedIKChainInversed(vMoved);
            }

            // The saved local translations are written back, so the solver's changes only rotate
            // the rig frames.
            if (this.masterRigFrame != null)
            {
                this.masterRigFrame.transformPrev.M41 = this.masterRigFramePos.X;
                this.masterRigFrame.transformPrev.M42 = this.masterRigFramePos.Y;
                this.masterRigFrame.transformPrev.M43 = this.masterRigFramePos.Z;
            }
            if (this.slaveRigFrame != null)
            {
                this.slaveRigFrame.transformPrev.M41 = this.slaveRigFramePos.X;
                this.slaveRigFrame.transformPrev.M42 = this.slaveRigFramePos.Y;
                this.slaveRigFrame.transformPrev.M43 = this.slaveRigFramePos.Z;
            }
            if (this.fixedRigFrame != null)
            {
                this.fixedRigFrame.transformPrev.M41 = this.fixedRigFramePos.X;
                this.fixedRigFrame.transformPrev.M42 = this.fixedRigFramePos.Y;
                this.fixedRigFrame.transformPrev.M43 = this.fixedRigFramePos.Z;
            }
            if (this.controlRigFrame != null)
            {
                this.controlRigFrame.transformPrev.M41 = this.controlRigFramePos.X;
                this.controlRigFrame.transformPrev.M42 = this.controlRigFramePos.Y;
                this.controlRigFrame.transformPrev.M43 = this.controlRigFramePos.Z;
            }

            ((BasicVisibleObject)this.targetFrame.character).UpdateFrameMatrices();
            changed = true;
        }
        /// <summary>
        /// Iterative IK along the normal chain: the target is the moving end, and each joint is the
        /// parent of the previous pivot. Over up to ten substeps, every joint's step is computed in
        /// a frame whose Z axis is the step direction. SolveIKRotationScale scales the joints so
        /// their sideways parts cancel, the sizes are capped, and the rotations are applied to the
        /// local matrices.
        /// </summary>
        private void MoveExtendedIKChainNormal(Vector3 vMoved)
        {
            // endPt is the goal in world space. vMoved is recomputed from it so both describe the
            // same displacement.
            Vector3 endPt = Vector3.TransformCoordinate(Vector3.Zero, this.targetFrame.CombinedTransformationMatrix) + vMoved;
            vMoved = endPt - Vector3.TransformCoordinate(Vector3.Zero, this.targetFrame.CombinedTransformationMatrix);

            Hashtable frameRotationDirTable = new Hashtable();
            ArrayList modifiedFrames = new ArrayList();
            // Without forceIK, substep i aims at endPt − vMoved·(9 − i)/9 and substep 0 is
            // skipped. For vMoved = (9,0,0) from the origin, substep 1 aims at (1,0,0), substep 5
            // at (5,0,0) and substep 9 at (9,0,0).
            int maxIKTimes = 10;


            for (int i = 0; i < maxIKTimes; i++)
            {
                // Skipping substep 0 avoids a zero-length first step, because its interpolated
                // goal equals the starting point.
                if (maxIKTimes > 1 && i == 0 && !this.forceIK)
                {
                    continue;
                }
                else
                {
                    Vector3 endPtPrev = Vector3.TransformCoordinate(Vector3.Zero, this.targetFrame.CombinedTransformationMatrix);
                    Vector3 endPtInserted;
                    // Each step is measured from the end point actually reached. A substep that
                    // fell short is therefore made up in the next one.
                    if (!this.forceIK)
                    {
                        if (maxIKTimes > 1)
                        {
                            // The goal is interpolated from the fixed starting goal, not from the
                            // current position.
                            endPtInserted = endPt - vMoved * ((float)(maxIKTimes - 1 - i) / (float)(maxIKTimes - 1));
                        }
                        else
                        {
                            endPtInserted = endPt;
                        }
                    }
                    else
                    {
                        // With forceIK each substep adds a tenth of the move to where the end
                        // point is now. Ten substeps of (9,0,0) add 0.9 each.
                        endPtInserted = endPtPrev + vMoved * (1.0f / (float)maxIKTimes);
                    }

                    // vDistance is this substep's step. Its length is used later as the required
                    // progress.
                    Vector3 vDistance = endPtInserted - endPtPrev;
                    Vector3 vLocal = vDistance;
                    vLocal.Normalize();
                    // A step direction that does not normalize to unit length within 0.1 ends the
                    // whole solve, not just this substep.
                    if (Math.Abs(1 - vLocal.Length()) > 0.1f)
                    {
                        vLocal = Vector3.Zero;
                        return;
                    }
                    // The step direction becomes the Y basis. X comes from crossing it with
                    // whichever world axis (X or Y) it is less aligned with, which avoids a
                    // near-zero cross product.
                    Vector3 axisY = vLocal;
                    Vector3 axisX;
                    // Example: a step along (0,0.8,0.6) has |X| < |Y|, so world X is crossed with
                    // it.
                    if (Math.Abs(axisY.X) < Math.Abs(axisY.Y))
                    {
                        axisX = Vector3.Cross(new Vector3(1, 0, 0), axisY);
                    }
                    else
                    {
                        axisX = Vector3.Cross(new Vector3(0, 1, 0), axisY);
                    }
                    axisX.Normalize();
                    Vector3 axisZ = Vector3.Cross(axisY, axisX);

                    // The rows are X, Z and the step direction, with the origin at the current end
                    // point. Its inverse therefore maps world vectors so that the third component
                    // lies along the step and the first two are sideways.
                    Matrix matChainFlat = Matrix.Identity;
                    matChainFlat.M11 = axisX.X;
                    matChainFlat.M12 = axisX.Y;
                    matChainFlat.M13 = axisX.Z;
                    matChainFlat.M21 = axisZ.X;
                    matChainFlat.M22 = axisZ.Y;
                    matChainFlat.M23 = axisZ.Z;
                    matChainFlat.M31 = axisY.X;
                    matChainFlat.M32 = axisY.Y;
                    matChainFlat.M33 = axisY.Z;
                    matChainFlat.M41 = endPtPrev.X;
                    matChainFlat.M42 = endPtPrev.Y;
                    matChainFlat.M43 = endPtPrev.Z;

                    // ComputeIKArmRotation uses this inverse to express each joint's end-point
                    // motion, so its Z is progress and its XY is the sideways error.
                    Matrix mChainFlatInvert = Matrix.Invert(matChainFlat);

                    // Runs exactly once per substep. The j index appears only in the conditions
                    // that record modified frames.
                    for (int j = 0; j < 1; j++)
                    {
                        // The target's world matrix is saved before rotating, so a nailed target
                        // can get its orientation back afterwards.
                        ArrayList armFrames = new ArrayList();
                        ArrayList armMatrices = new ArrayList();
                        armFrames.Add(this.targetFrame);
                        armMatrices.Add(this.targetFrame.CombinedTransformationMatrix);

                        float maxGain = 0;

                        Vector3 rotateAxis1 = Vector3.Zero;
                        Vector3 rotateAxis2 = Vector3.Zero;
                        Vector3 rotateAxis3 = Vector3.Zero;

                        float maxRotationAbs1 = 0;
                        float maxRotationAbs2 = 0;
                        float maxRotationAbs3 = 0;

                        float rotationAbs;
                        int numThirdArm = 0;

                        float maxRotationAbsSum = 0;

                        bool isFirst = true;

                        Vector3 vDistanceInput = vDistance;
                        int normalIKInversion = 0;
                        // Pivots are the target and then chain entries 0 to Count−2. Joints are
                        // their parents, which are the chain entries themselves, so every chain
                        // frame rotates once.
                        for (int k = 0; k < this.normalIKChainFrames.Count; k++)
                        {
                            FrameDerived frameK;
                            if (k == 0)
                            {
                                frameK = this.targetFrame;
                            }
                            else
                            {
                                frameK = (FrameDerived)this.normalIKChainFrames[k - 1];
                            }
                            // Joints are recorded only on the first substep that runs without
                            // forceIK (i = 1). With forceIK, substep 0 therefore computes but
                            // rotates nothing, and later substeps use the list recorded at i = 1.
                            if ((maxIKTimes == 1 && i == 0 && j == 0) || (maxIKTimes > 1 && i == 1 && j == 0))
                            {
                                modifiedFrames.Add(frameK.parentFrame);
                            }

                            bool inverseDir = false;
                            FrameDerived pivotFrame = frameK;
                            FrameDerived jointFrame = frameK.parentFrame;
                            FrameDerived effectiveFrame = frameK.parentFrame;
                            // normalIKInversion selects the slot: 0 fills v1 and r1, 1 fills v2
                            // and r2, and 2 or more add into v3 and r3 and count numThirdArm.
                            ComputeIKArmRotation(normalIKInversion, endPtPrev, ref vDistanceInput, mChainFlatInvert, pivotFrame, jointFrame, frameRotationDirTable, effectiveFrame, inverseDir, ref isFirst, ref numThirdArm,
                                ref maxGain,
                                ref rotateAxis1, ref rotateAxis2, ref rotateAxis3,
                                ref maxRotationAbs1, ref maxRotationAbs2, ref maxRotationAbs3,
                                out rotationAbs);

                            maxRotationAbsSum += rotationAbs;
                            normalIKInversion++;
                        }

                        // The third slot holds a sum over every arm beyond the second, so its
                        // weight is averaged by their count.
                        maxRotationAbs3 /= numThirdArm;
                        float k1 = 1;
                        float k2 = 1;
                        float k3 = 1;

                        // The default weights of 1 are kept with forceIK. Otherwise the weights
                        // are chosen so the sideways parts cancel.
                        if (!this.forceIK)
                        {
                            SolveIKRotationScale(
                                new Vector2(rotateAxis1.X, rotateAxis1.Y), new Vector2(rotateAxis2.X, rotateAxis2.Y), new Vector2(rotateAxis3.X, rotateAxis3.Y),
                                (float)Math.Abs(rotateAxis1.Z), (float)Math.Abs(rotateAxis2.Z), (float)Math.Abs(rotateAxis3.Z),
                                maxRotationAbs1, maxRotationAbs2, maxRotationAbs3,
                                out k1, out k2, out k3);
                        }

                        // The combined end-point motion per unit of upScale, in chain-flat space.
                        Vector3 rotateAxisSum = k1 * rotateAxis1 + k2 * rotateAxis2 + k3 * rotateAxis3;

                        // A rotation is applied only when the combined motion has progress along
                        // the step, and that progress is more than 1% of its sideways size.
                        if ((float)Math.Abs(rotateAxisSum.Z) > 0)
                        {
                            if (((float)Math.Abs(rotateAxisSum.Z) / new Vector2(rotateAxisSum.X, rotateAxisSum.Y).Length()) > 0.01f)
                            {
                                // upScale makes the combined progress equal the step length, and
                                // after the sign fix below it is length/|Z|. For example, step
                                // length 1 and Z = 0.25 give 4.
                                float upScale = vDistance.Length() / rotateAxisSum.Z;


                                if (!float.IsInfinity(upScale))
                                {
                                    // A negative Z makes upScale negative, and the flip turns it
                                    // positive again.
                                    if (rotateAxisSum.Z < 0)
                                    {
                                        upScale = -upScale;
                                    }


                                    // The first pass only measures the largest joint angle. Index
                                    // 0 uses k1, index 1 uses k2, and all later joints share k3.
                                    float maxLocalRotation = 0;
                                    for (int k = modifiedFrames.Count - 1; k > -1; k--)
                                    {
                                        float k0;
                                        if (k == 0)
                                        {
                                            k0 = k1;
                                        }
                                        else if (k == 1)
                                        {
                                            k0 = k2;
                                        }
                                        else
                                        {
                                            k0 = k3;
                                        }


                                        FrameDerived frameK = (FrameDerived)modifiedFrames[k];
                                        FrameRotationAxisInfo frameRotationAxisInfo = (FrameRotationAxisInfo)frameRotationDirTable[frameK];

                                        float localRotateInserted = upScale * k0;

                                        if (!this.forceIK)
                                        {
                                            float localArmLength = frameRotationAxisInfo.localArmLength;
                                            float effectAngle = frameRotationAxisInfo.effectAngle;

                                            localRotateInserted *= localArmLength * effectAngle;
                                        }



                                        if ((float)Math.Abs(localRotateInserted) > maxLocalRotation)
                                        {
                                            maxLocalRotation = (float)Math.Abs(localRotateInserted);
                                        }
                                    }

                                    // Both branches cap a joint's step at π/4 / 5 = π/20 radians,
                                    // about 0.157.
                                    float thresholdMax;
                                    if (this.forceIK)
                                    {
                                        thresholdMax = MathHelper.PiOver4 / 5;
                                    }
                                    else
                                    {
                                        thresholdMax = MathHelper.PiOver4 / 5;
                                    }
                                    // All joints are scaled by the same factor. For example, a
                                    // largest angle of 0.314 halves every joint's angle.
                                    if (maxLocalRotation > thresholdMax)
                                    {
                                        upScale *= thresholdMax / maxLocalRotation;
                                    }


                                    // The second pass applies the rotations in the same top-down
                                    // order over the recorded joints.
                                    for (int k = modifiedFrames.Count - 1; k > -1; k--)
                                    {
                                        float k0;
                                        if (k == 0)
                                        {
                                            k0 = k1;
                                        }
                                        else if (k == 1)
                                        {
                                            k0 = k2;
                                        }
                                        else
                                        {
                                            k0 = k3;
                                        }
                                        FrameDerived frameK = (FrameDerived)modifiedFrames[k];
                                        Vector3 vSpin = ((FrameRotationAxisInfo)frameRotationDirTable[frameK]).vSpin;

                                        float localRotateInserted = upScale * k0;

                                        if (!this.forceIK)
                                        {
                                            float localArmLength = ((FrameRotationAxisInfo)frameRotationDirTable[frameK]).localArmLength;
                                            float effectAngle = ((FrameRotationAxisInfo)frameRotationDirTable[frameK]).effectAngle;

                                            localRotateInserted *= localArmLength * effectAngle;
                                        }

                                        if (!this.forceIK)
                                        {
                                            // The clamp range comes from ComputeIKArmRotation:
                                            // maxMinusAngle and maxPlusAngle are the angles
                                            // between the joint's arm and the negative and
                                            // positive step directions.
                                            localRotateInserted = Math.Max(-((FrameRotationAxisInfo)frameRotationDirTable[frameK]).maxMinusAngle, localRotateInserted);
                                            localRotateInserted = Math.Min(((FrameRotationAxisInfo)frameRotationDirTable[frameK]).maxPlusAngle, localRotateInserted);

                                            // While isFirst is still true (no arm turned more than
                                            // the 0.7-cosine limit), the magnitude is also capped
                                            // by maxPlusAngle on both sides.
                                            if (isFirst)
                                            {
                                                localRotateInserted = Math.Sign(localRotateInserted) * Math.Min(((FrameRotationAxisInfo)frameRotationDirTable[frameK]).maxPlusAngle, (float)Math.Abs(localRotateInserted));
                                            }

                                            // A joint whose handedness differs from its parent's
                                            // turns the other way for the same world effect.
                                            if (frameK.parentFrame != null && frameK.isRightHanded != frameK.parentFrame.isRightHanded)
                                            {
                                                localRotateInserted = -localRotateInserted;
                                            }
                                        }

                                        // Pre-multiplying applies the rotation about the local
                                        // spin axis before the frame's own local transform, so the
                                        // pivot translation is unchanged.
                                        Matrix matRotate = (Matrix.RotationAxis(vSpin, localRotateInserted)) * frameK.transformPrev;

                                        // CorrectMatrix is given both the rotated and the previous
                                        // local matrix.
                                        frameK.transformPrev = My3DUtil.CorrectMatrix(matRotate, frameK.transformPrev);
                                    }

                                    ((BasicVisibleObject)this.targetFrame.character).UpdateFrameMatrices();

                                    // A nailed or half-free target gets its pre-step world
                                    // orientation back under its parent's new transform. Its local
                                    // translation is kept, so only the orientation changes.
                                    if (this.targetFrame.currentMarkStep != null && this.targetFrame.currentMarkStep.isNailed || this.modelDesigner.mainForm.moveBoneControl.HalfFreeChild)
                                    {
                                        for (int l = 0; l < armFrames.Count; l++)
                                        {
                                            FrameDerived frameL = (FrameDerived)armFrames[l];
                                            Matrix mInsert = (Matrix)armMatrices[l];
                                            Vector3 vPivot = new Vector3(frameL.TransformMatrixPrev.M41, frameL.TransformMatrixPrev.M42, frameL.TransformMatrixPrev.M43);
                                            // The local matrix is solved from the saved world
                                            // matrix and the parent's current combined matrix.
                                            frameL.TransformMatrixPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(frameL, mInsert, this.targetFrame.parentFrame.CombinedTransformationMatrix);
                                            frameL.transformPrev.M41 = vPivot.X;
                                            frameL.transformPrev.M42 = vPivot.Y;
                                            frameL.transformPrev.M43 = vPivot.Z;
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
        /// The axis that ComputeIKArmRotation snaps every non-zero joint spin to. It keeps
        /// whichever sign agrees with the computed cross product.
        /// </summary>
        Vector3 vIKSpinAxis;
        /// <summary>
        /// Same stepping solver as MoveExtendedIKChainNormal, for a chain that passes through the
        /// pin frame. Inverse-chain joints rotate with their parent as pivot and with the rotation
        /// sign flipped. After each step the root is re-anchored so the pin frame keeps its place,
        /// and a nailed target keeps its orientation.
        /// </summary>
        private void MoveExtendedIKChainInversed(Vector3 vMoved)
        {
            Vector3 endPt = Vector3.TransformCoordinate(Vector3.Zero, this.targetFrame.CombinedTransformationMatrix) + vMoved;
            vMoved = endPt - Vector3.TransformCoordinate(Vector3.Zero, this.targetFrame.CombinedTransformationMatrix);



            Hashtable frameRotationDirTable = new Hashtable();
            ArrayList modifiedFrames = new ArrayList();
            int maxIKTimes = 10;
            for (int i = 0; i < maxIKTimes; i++)
            {
                if (maxIKTimes > 1 && i == 0 && !this.forceIK)
                {
                    continue;
                }
                else
                {
                    Vector3 endPtPrev = Vector3.TransformCoordinate(Vector3.Zero, this.targetFrame.CombinedTransformationMatrix);
                    Vector3 endPtInserted;
                    if (!this.forceIK)
                    {
                        if (maxIKTimes > 1)
                        {
                            endPtInserted = endPt - vMoved * ((float)(maxIKTimes - 1 - i) / (float)(maxIKTimes - 1));
                        }
                        else
                        {
                            endPtInserted = endPt;
                        }
                    }
                    else
                    {
                        endPtInserted = endPtPrev + vMoved * (1.0f / (float)maxIKTimes);
                    }

                    Vector3 vDistance = endPtInserted - endPtPrev;
                    Vector3 vLocal = vDistance;
                    vLocal.Normalize();
                    if (Math.Abs(1 - vLocal.Length()) > 0.1f)
                    {
                        vLocal = Vector3.Zero;
                        return;
                    }
                    Vector3 axisY = vLocal;
                    Vector3 axisX;
                    if (Math.Abs(axisY.X) < Math.Abs(axisY.Y))
                    {
                        axisX = Vector3.Cross(new Vector3(1, 0, 0), axisY);
                    }
                    else
                    {
                        axisX = Vector3.Cross(new Vector3(0, 1, 0), axisY);
                    }
                    axisX.Normalize();
                    Vector3 axisZ = Vector3.Cross(axisY, axisX);

                    Matrix matChainFlat = Matrix.Identity;
                    matChainFlat.M11 = axisX.X;
                    matChainFlat.M12 = axisX.Y;
                    matChainFlat.M13 = axisX.Z;
                    matChainFlat.M21 = axisZ.X;
                    matChainFlat.M22 = axisZ.Y;
                    matChainFlat.M23 = axisZ.Z;
                    matChainFlat.M31 = axisY.X;
                    matChainFlat.M32 = axisY.Y;
                    matChainFlat.M33 = axisY.Z;
                    matChainFlat.M41 = endPtPrev.X;
                    matChainFlat.M42 = endPtPrev.Y;
                    matChainFlat.M43 = endPtPrev.Z;

                    Matrix mChainFlatInvert = Matrix.Invert(matChainFlat);

                    for (int j = 0; j < 1; j++)
                    {
                        // Both matrices are taken before this substep's rotations. The pin matrix
                        // anchors the root afterwards, and the target's matrix gives back its
                        // orientation.
                        Matrix matPin = FrameDerived.GetFrameCombineToBaseMarix(this.pinFrame);
                        Matrix matGismo = FrameDerived.GetFrameCombineToBaseMarix(this.targetFrame);


                        ArrayList armFrames = new ArrayList();
                        ArrayList armMatrices = new ArrayList();
                        armFrames.Add(this.targetFrame);
                        armMatrices.Add(this.targetFrame.CombinedTransformationMatrix);

                        float maxGain = 0;

                        Vector3 rotateAxis1 = Vector3.Zero;
                        Vector3 rotateAxis2 = Vector3.Zero;
                        Vector3 rotateAxis3 = Vector3.Zero;

                        float maxRotationAbs1 = 0;
                        float maxRotationAbs2 = 0;
                        float maxRotationAbs3 = 0;

                        float maxRotationAbsSum = 0;

                        float rotationAbs;
                        int numThirdArm = 0;

                        bool isFirst = true;

                        Vector3 vDistanceInput = vDistance;
                        int normalIKInversion = 0;
                        // The normal part is optional here. Its joints fill the first slots and
                        // the inverse joints continue the numbering.
                        if (this.normalIKChainFrames != null)
                        {
                            for (int k = 0; k < this.normalIKChainFrames.Count; k++)
                            {
                                FrameDerived frameK;
                                if (k == 0)
                                {
                                    frameK = this.targetFrame;
                                }
                                else
                                {
                                    frameK = (FrameDerived)this.normalIKChainFrames[k - 1];
                                }
                                if ((maxIKTimes == 1 && i == 0 && j == 0) || (maxIKTimes > 1 && i == 1 && j == 0))
                                {
                                    modifiedFrames.Add(frameK.parentFrame);
                                }

                                bool inverseDir = false;
                                FrameDerived pivotFrame = frameK;
                                FrameDerived jointFrame = frameK.parentFrame;
                                FrameDerived effectiveFrame = frameK.parentFrame;
                                ComputeIKArmRotation(normalIKInversion, endPtPrev, ref vDistanceInput, mChainFlatInvert, pivotFrame, jointFrame, frameRotationDirTable, effectiveFrame, inverseDir, ref isFirst, ref numThirdArm,
                                    ref maxGain,
                                    ref rotateAxis1, ref rotateAxis2, ref rotateAxis3,
                                    ref maxRotationAbs1, ref maxRotationAbs2, ref maxRotationAbs3,
                                    out rotationAbs);

                                maxRotationAbsSum += rotationAbs;
                                normalIKInversion++;
                            }
                        }

                        // Along the inverse chain the frame itself is the joint and its parent is
                        // the pivot, which reverses the arm direction compared with the normal
                        // chain.
                        for (int k = 0; k < this.inverseIKChainFrames.Count; k++)
                        {
                            FrameDerived frameK = (FrameDerived)this.inverseIKChainFrames[k];

                            if ((maxIKTimes == 1 && i == 0 && j == 0) || (maxIKTimes > 1 && i == 1 && j == 0))
                            {
                                modifiedFrames.Add(frameK);
                            }

                            // inversed is stored in the joint's FrameRotationAxisInfo and flips
                            // the applied angle further down.
                            bool inverseDir = true;
                            FrameDerived pivotFrame = frameK.parentFrame;
                            FrameDerived jointFrame = frameK;
                            FrameDerived effectiveFrame = frameK;
                            ComputeIKArmRotation(normalIKInversion, endPtPrev, ref vDistanceInput, mChainFlatInvert, pivotFrame, jointFrame, frameRotationDirTable, effectiveFrame, inverseDir, ref isFirst, ref numThirdArm,
                                ref maxGain,
                                ref rotateAxis1, ref rotateAxis2, ref rotateAxis3,
                                ref maxRotationAbs1, ref maxRotationAbs2, ref maxRotationAbs3,
                                out rotationAbs);

                            maxRotationAbsSum += rotationAbs;
                            normalIKInversion++;
                        }

                        // This averages the accumulated third-slot weight, as in the normal
                        // solver.
                        maxRotationAbs3 /= numThirdArm;
                        float k1 = 1;
                        float k2 = 1;
                        float k3 = 1;

                        if (!this.forceIK)
                        {
                            SolveIKRotationScale(
                                new Vector2(rotateAxis1.X, rotateAxis1.Y), new Vector2(rotateAxis2.X, rotateAxis2.Y), new Vector2(rotateAxis3.X, rotateAxis3.Y),
                                (float)Math.Abs(rotateAxis1.Z), (float)Math.Abs(rotateAxis2.Z), (float)Math.Abs(rotateAxis3.Z),
                                maxRotationAbs1, maxRotationAbs2, maxRotationAbs3,
                                out k1, out k2, out k3);
                        }



                        Vector3 rotateAxisSum = k1 * rotateAxis1 + k2 * rotateAxis2 + k3 * rotateAxis3;

                        if ((float)Math.Abs(rotateAxisSum.Z) > 0)
                        {
                            if (((float)Math.Abs(rotateAxisSum.Z) / new Vector2(rotateAxisSum.X, rotateAxisSum.Y).Length()) > 0.01f)
                            {
                                float upScale = vDistance.Length() / rotateAxisSum.Z;

                                if (!float.IsInfinity(upScale))
                                {
                                    if (rotateAxisSum.Z < 0)
                                    {
                                        upScale = -upScale;
                                    }

                                    float maxLocalRotation = 0;
                                    for (int k = modifiedFrames.Count - 1; k > -1; k--)
                                    {
                                        float k0;
                                        if (k == 0)
                                        {
                                            k0 = k1;
                                        }
                                        else if (k == 1)
                                        {
                                            k0 = k2;
                                        }
                                        else
                                        {
                                            k0 = k3;
                                        }


                                        FrameDerived frameK = (FrameDerived)modifiedFrames[k];
                                        FrameRotationAxisInfo frameRotationAxisInfo = (FrameRotationAxisInfo)frameRotationDirTable[frameK];

                                        float localRotateInserted = upScale * k0;

                                        if (!this.forceIK)
                                        {
                                            float localArmLength = frameRotationAxisInfo.localArmLength;
                                            float effectAngle = frameRotationAxisInfo.effectAngle;

                                            localRotateInserted *= localArmLength * effectAngle;
                                        }



                                        if ((float)Math.Abs(localRotateInserted) > maxLocalRotation)
                                        {
                                            maxLocalRotation = (float)Math.Abs(localRotateInserted);
                                        }
                                    }

                                    float thresholdMax;
                                    if (this.forceIK)
                                    {
                                        thresholdMax = MathHelper.PiOver4 / 5;
                                    }
                                    else
                                    {
                                        thresholdMax = MathHelper.PiOver4 / 5;
                                    }
                                    if (maxLocalRotation > thresholdMax)
                                    {
                                        upScale *= thresholdMax / maxLocalRotation;
                                    }

                                    for (int k = modifiedFrames.Count - 1; k > -1; k--)
                                    {
                                        float k0;
                                        if (k == 0)
                                        {
                                            k0 = k1;
                                        }
                                        else if (k == 1)
                                        {
                                            k0 = k2;
                                        }
                                        else
                                        {
                                            k0 = k3;
                                        }
                                        FrameDerived frameK = (FrameDerived)modifiedFrames[k];
                                        FrameRotationAxisInfo frameRotationAxisInfo = (FrameRotationAxisInfo)frameRotationDirTable[frameK];
                                        Vector3 vSpin = frameRotationAxisInfo.vSpin;

                                        float localRotateInserted = upScale * k0;

                                        if (!this.forceIK)
                                        {
                                            float localArmLength = frameRotationAxisInfo.localArmLength;
                                            float effectAngle = frameRotationAxisInfo.effectAngle;

                                            localRotateInserted *= localArmLength * effectAngle;
                                        }

                                        if (!this.forceIK)
                                        {
                                            localRotateInserted = Math.Max(-((FrameRotationAxisInfo)frameRotationDirTable[frameK]).maxMinusAngle, localRotateInserted);
                                            localRotateInserted = Math.Min(((FrameRotationAxisInfo)frameRotationDirTable[frameK]).maxPlusAngle, localRotateInserted);

                                            if (isFirst)
                                            {
                                                localRotateInserted = Math.Sign(localRotateInserted) * Math.Min(((FrameRotationAxisInfo)frameRotationDirTable[frameK]).maxPlusAngle, (float)Math.Abs(localRotateInserted));
                                            }

                                            if (frameK.parentFrame != null && frameK.isRightHanded != frameK.parentFrame.isRightHanded)
                                            {
                                                localRotateInserted = -localRotateInserted;
                                            }
                                        }
                                        // Inverse-chain joints rotate the other way, because the
                                        // chain is walked from the pin side.
                                        if (frameRotationAxisInfo.inversed)
                                        {
                                            localRotateInserted = -localRotateInserted;
                                        }

                                        Matrix matRotate = (Matrix.RotationAxis(vSpin, localRotateInserted)) * frameK.transformPrev;

                                        frameK.transformPrev = My3DUtil.CorrectMatrix(matRotate, frameK.transformPrev);
                                    }

                                    // mat1 is the pin's matrix relative to the root after
                                    // rotation.
                                    Matrix mat1 = FrameDerived.GetFrameCombineToRootFrameMarix(this.pinFrame);



                                    // Setting the root to inverse(mat1) × matPin makes the pin's
                                    // product again equal its saved matrix, so the body moves
                                    // around a fixed pin.
                                    this.pinFrame.character.frameRoot.TransformMatrixPrev = (Matrix.Invert(mat1)) * matPin;
                                    ((BasicVisibleObject)this.targetFrame.character).UpdateFrameMatrices();

                                    // A nailed or half-free target is then restored. The method
                                    // depends on whether FindIKEndFrame found a cross frame.
                                    if (this.targetFrame.currentMarkStep != null && this.targetFrame.currentMarkStep.isNailed || this.modelDesigner.mainForm.moveBoneControl.HalfFreeChild)
                                    {
                                        // Without a cross frame, the children's local pivots and
                                        // world matrices are saved. Then the root is shifted so
                                        // the target gets its original orientation at its new
                                        // position, while the inverse chain's base stays where it
                                        // was.
                                        if (this.IKCrossFrame == null)
                                        {
                                            FrameDerived[] frameKs = FrameDerived.FindDirectChildBoneFrames(this.targetFrame, true);
                                            Vector3[] vPivots = null;
                                            Matrix[] vMatrix = null;
                                            if (frameKs != null)
                                            {
                                                vPivots = new Vector3[frameKs.Length];
                                                vMatrix = new Matrix[frameKs.Length];
                                                for (int l = 0; l < frameKs.Length; l++)
                                                {
                                                    vPivots[l] = new Vector3(frameKs[l].transformPrev.M41, frameKs[l].transformPrev.M42, frameKs[l].transformPrev.M43);
                                                    vMatrix[l] = frameKs[l].CombinedTransformationMatrix;
                                                }
                                            }

                                            // The parent of the first inverse-chain frame is the
                                            // point that must not move during this correction.
                                            FrameDerived parantInvKinFrame = ((FrameDerived)this.inverseIKChainFrames[0]).parentFrame;

                                            // The anchor point's base-space position is taken
                                            // before the root is changed.
                                            Vector3 vStaticPoint = Vector3.TransformCoordinate(Vector3.Zero, FrameDerived.GetFrameCombineToBaseMarix(parantInvKinFrame));

                                            // mat2 is the target's pre-step orientation combined
                                            // with its current position.
                                            Matrix matMove = FrameDerived.GetFrameCombineToBaseMarix(this.targetFrame);
                                            Matrix mat2 = matGismo;
                                            mat2.M41 = matMove.M41;
                                            mat2.M42 = matMove.M42;
                                            mat2.M43 = matMove.M43;

                                            Matrix mat2Roll = FrameDerived.GetFrameCombineToRootFrameMarix(this.targetFrame);
                                            // Solving the root so that the target's product equals
                                            // mat2 gives back the target's orientation.
                                            this.targetFrame.character.frameRoot.TransformMatrixPrev = (Matrix.Invert(mat2Roll)) * mat2;

                                            Vector3 vPositionCurrent = Vector3.TransformCoordinate(Vector3.Zero, FrameDerived.GetFrameCombineToBaseMarix(parantInvKinFrame));
                                            // Translating the root by the drift of the anchor
                                            // point puts that point back at its saved position.
                                            this.targetFrame.character.frameRoot.transformPrev.M41 += vStaticPoint.X - vPositionCurrent.X;
                                            this.targetFrame.character.frameRoot.transformPrev.M42 += vStaticPoint.Y - vPositionCurrent.Y;
                                            this.targetFrame.character.frameRoot.transformPrev.M43 += vStaticPoint.Z - vPositionCurrent.Z;

                                            // The matrices are updated with the target as the
                                            // argument, before the children are restored.
                                            this.targetFrame.character.UpdateFrameMatrices(this.targetFrame);
                                            if (frameKs != null)
                                            {
                                                // Each child's local matrix is solved from its saved
                                                // world matrix under the target's new matrix, and
                                                // then its pivot is put back.
                                                for (int l = 0; l < frameKs.Length; l++)
                                                {
                                                    frameKs[l].transformPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(frameKs[l], vMatrix[l], this.targetFrame.CombinedTransformationMatrix);
                                                    frameKs[l].transformPrev.M41 = vPivots[l].X;
                                                    frameKs[l].transformPrev.M42 = vPivots[l].Y;
                                                    frameKs[l].transformPrev.M43 = vPivots[l].Z;
                                                }
                                                ((BasicVisibleObject)this.targetFrame.character).UpdateFrameMatrices();
                                            }


                                        }
                                        else
                                        {
                                            // With a cross frame the target's orientation is
                                            // restored locally, as in the normal solver.
                                            for (int l = 0; l < armFrames.Count; l++)
                                            {
                                                FrameDerived frameL = (FrameDerived)armFrames[l];
                                                Matrix mInsert = (Matrix)armMatrices[l];
                                                Vector3 vPivot = new Vector3(frameL.TransformMatrixPrev.M41, frameL.TransformMatrixPrev.M42, frameL.TransformMatrixPrev.M43);
                                                frameL.TransformMatrixPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(frameL, mInsert, this.targetFrame.parentFrame.CombinedTransformationMatrix);
                                                frameL.transformPrev.M41 = vPivot.X;
                                                frameL.transformPrev.M42 = vPivot.Y;
                                                frameL.transformPrev.M43 = vPivot.Z;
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
        }

        /// <summary>
        /// Works out one joint's share of a step. It finds a spin axis, projects the arm and the
        /// step onto the plane of that axis, and stores the arm length, angle and limits for the
        /// joint in frameRotationDirTable. It then adds the joint's end-point motion, in chain-flat
        /// space, to slot 1, 2 or 3. It clears streching when the arm and step directions are far
        /// apart. Example: an arm of length 2 along X and a step along Y give spin Z and an angle
        /// of π/2, so r = 2·π/2 ≈ 3.14.
        /// </summary>
        private void ComputeIKArmRotation(int IKLevel, Vector3 vEndPt, ref Vector3 vMoveLocal, Matrix matMoveInvert, FrameDerived pivotFrame, FrameDerived jointFrame, Hashtable frameRotationDirTable,
            FrameDerived effectiveFrame, bool inversed, ref bool streching, ref int numThirdArm,
            ref float maxGain,
            ref Vector3 v1, ref Vector3 v2, ref Vector3 v3,
            ref float r1, ref float r2, ref float r3,
            out float localArmLength)
        {
            // posLocal is the joint's world position and posPivot the pivot's. vParallel is the
            // arm from the joint to the pivot.
            Vector3 posLocal = Vector3.TransformCoordinate(Vector3.Zero, jointFrame.CombinedTransformationMatrix);
            Vector3 posPivot = Vector3.TransformCoordinate(Vector3.Zero, pivotFrame.CombinedTransformationMatrix);

            // vLocal runs from the joint to the current end point and is the lever that the
            // rotation swings.
            Vector3 vLocal = vEndPt - posLocal;
            Vector3 vParallel = posPivot - posLocal;

            float angle = 0;
            Vector3 vSpinOld = Vector3.Zero;
            Vector3 vSpin = Vector3.Zero;
            // The angle is folded into 0 to π/2, so an arm pointing along or against the step
            // counts the same.
            angle = My3DUtil.GetAngleBetweenTwoVectors(posPivot - posLocal, vMoveLocal);

            // Folding the angle makes an arm pointing against the step count as parallel, the same
            // as one pointing along it.
            if (angle > MathHelper.PiOver2)
                angle = (float)Math.Abs(MathHelper.Pi - angle);

            // An arm nearly parallel to the step gives no useful cross product, so the
            // joint-to-end lever is tried. If that is parallel too, the spin stays zero.
            if (angle < 0.009424778042692792)
            {
                float angleLocal = My3DUtil.GetAngleBetweenTwoVectors(vLocal, vMoveLocal);

                if (angleLocal > (float)(Math.PI / 2))
                    angleLocal = (float)Math.Abs(Math.PI - angleLocal);

                if (angleLocal < 0.009424778042692792)
                {
                    vSpin = Vector3.Zero;
                    vSpinOld = Vector3.Zero;
                }
                else
                {
                    vSpin = Vector3.Cross(vLocal, vMoveLocal);
                    vSpin.Normalize();

                    if ((float)Math.Abs(1 - vSpin.Length()) > 0.1f)
                    {
                        vSpin = Vector3.Zero;
                    }
                    vSpinOld = Vector3.TransformNormal(vSpin, Matrix.Invert(effectiveFrame.CombinedTransformationMatrix));
                }
            }
            else
            {
                // The spin axis is perpendicular to both the arm and the step.
                vSpin = Vector3.Cross(vParallel, vMoveLocal);

                vSpin.Normalize();

                if ((float)Math.Abs(1 - vSpin.Length()) > 0.1f)
                {
                    vSpin = Vector3.Zero;
                }
                vSpinOld = Vector3.TransformNormal(vSpin, Matrix.Invert(effectiveFrame.CombinedTransformationMatrix));
            }

            // A non-zero spin is replaced by the shared IK spin axis or its negative, so all
            // joints turn about parallel axes.
            if (vSpin != Vector3.Zero)
            {
                if (Vector3.Dot(vSpin, vIKSpinAxis) < 0)
                {
                    vSpin = -vIKSpinAxis;
                }
                else
                {
                    vSpin = vIKSpinAxis;
                }
            }

            // The local spin is recomputed from the snapped axis, which overrides the values from
            // the branches above.
            vSpinOld = Vector3.TransformNormal(vSpin, Matrix.Invert(effectiveFrame.CombinedTransformationMatrix));
            vSpinOld.Normalize();
            if ((float)Math.Abs(1 - vSpinOld.Length()) > 0.1f)
            {
                vSpinOld = Vector3.Zero;
            }

            // Removing the arm's component along the spin leaves its part in the rotation plane.
            // The length of that part is the effective lever.
            Vector3 vStaticProjected = vParallel - vSpin * Vector3.Dot(vParallel, vSpin);

            // localArmLength is also the out value that the caller sums as rotationAbs.
            localArmLength = vStaticProjected.Length();

            Vector3 vStatic = vStaticProjected;
            vStatic.Normalize();
            if ((float)Math.Abs(1 - vStatic.Length()) > 0.1f)
            {
                vStatic = Vector3.Zero;
            }

            // vDynamic is the step direction within the rotation plane.
            Vector3 vDynamic = vMoveLocal - vSpin * Vector3.Dot(vMoveLocal, vSpin);
            vDynamic.Normalize();


            if ((float)Math.Abs(1 - vDynamic.Length()) > 0.1f)
            {
                vDynamic = Vector3.Zero;
            }

            // These two angles become the joint's plus and minus limits, measured from the arm to
            // the step and to its reverse.
            float angleLocalStatic = My3DUtil.GetAngleBetweenTwoVectors(vStatic, vDynamic);
            float angleLocalStatic2 = My3DUtil.GetAngleBetweenTwoVectors(vStatic, -vDynamic);

            // A dot below 0.7 means the arm and the step are more than about 45° apart. streching
            // is cleared, which turns off the extra cap in the solvers.
            if (vStatic != Vector3.Zero && vDynamic != Vector3.Zero && Vector3.Dot(vStatic, vDynamic) < 0.7f)
            {
                streching = false;
            }

            angle = angleLocalStatic;

            if (angle > MathHelper.PiOver2)
                angle = (float)Math.Abs(MathHelper.Pi - angle);

            // An arm with no in-plane part cannot move the end point, so its spin and both limits
            // are zeroed.
            if (vStatic == Vector3.Zero)
            {
                vSpinOld = Vector3.Zero;
                vSpin = Vector3.Zero;
                angleLocalStatic = 0;
                angleLocalStatic2 = 0;
            }
            // effectAngle is the folded angle between the arm and the step.
            frameRotationDirTable[effectiveFrame] = new FrameRotationAxisInfo(vSpinOld, vSpin, localArmLength, angle, angleLocalStatic, angleLocalStatic2, inversed);

            // The end-point lever projected onto the rotation plane. Crossing the spin with it
            // gives the end point's motion for a unit rotation.
            Vector3 vectorPivotToTargetAfterProjected = vLocal - vSpin * Vector3.Dot(vLocal, vSpin);
            Vector3 vInserted;
            // Without forceIK each joint's motion is weighted by arm length × angle, so long arms
            // set at a steep angle to the step count more.
            if (!this.forceIK)
            {
                vInserted = localArmLength * angle * Vector3.Cross(vSpin, vectorPivotToTargetAfterProjected);
            }
            else
            {
                vInserted = Vector3.Cross(vSpin, vectorPivotToTargetAfterProjected);
            }
            // maxGain gathers an estimate of reachable progress. Its value leaves this method only
            // through the ref argument.
            maxGain += vectorPivotToTargetAfterProjected.Length() * (1 - (float)Math.Cos(angleLocalStatic));

            // In chain-flat space Z is progress along the step and XY is sideways drift, which
            // SolveIKRotationScale tries to cancel.
            vInserted = Vector3.TransformNormal(vInserted, matMoveInvert);
            // Levels 0 and 1 overwrite their slot, while level 2 and up add into the third slot
            // and count it.
            if (IKLevel == 0)
            {
                v1 = vInserted;
                r1 = localArmLength * angle;
            }
            else if (IKLevel == 1)
            {
                v2 = vInserted;
                r2 = localArmLength * angle;
            }
            else if (IKLevel >= 2)
            {
                v3 = v3 + vInserted;
                r3 = r3 + localArmLength * angle;
                numThirdArm = numThirdArm + 1;
            }
        }

        /// <summary>
        /// Picks weights k1, k2 and k3 for the three arm slots so the sideways (XY) motions cancel
        /// and the Z progress remains. s = |z| / |xy| measures how much of an arm's motion is
        /// progress, and the arm with the highest s keeps weight 1. Infinite or NaN weights end as
        /// 0.
        /// </summary>
        private void SolveIKRotationScale(
            Vector2 v1, Vector2 v2, Vector2 v3,
            float vz1, float vz2, float vz3,
            float r1, float r2, float r3, out float k1, out float k2, out float k3)
        {
            k1 = 1;
            k2 = 1;
            k3 = 1;

            // Example: z = 2 and xy length 1 give s = 2. An arm with zero xy gives an infinite s,
            // which wins every comparison.
            float s1 = (float)Math.Abs(vz1 / (1 * v1.Length()));
            float s2 = (float)Math.Abs(vz2 / (1 * v2.Length()));
            float s3 = (float)Math.Abs(vz3 / (1 * v3.Length()));

            float v1max = (float)Math.Max(Math.Abs(v1.X), Math.Abs(v1.Y));
            float v2max = (float)Math.Max(Math.Abs(v2.X), Math.Abs(v2.Y));
            float v3max = (float)Math.Max(Math.Abs(v3.X), Math.Abs(v3.Y));

            float vmax = Math.Max(v1max, Math.Max(v2max, v3max));

            // Components below 0.1% of the largest XY component are zeroed, so near-parallel tests
            // and the linear solve ignore noise.
            float tol = 0.001f * vmax;

            if ((float)Math.Abs(v1.X) < tol)
                v1.X = 0;
            if ((float)Math.Abs(v1.Y) < tol)
                v1.Y = 0;

            if ((float)Math.Abs(v2.X) < tol)
                v2.X = 0;
            if ((float)Math.Abs(v2.Y) < tol)
                v2.Y = 0;

            if ((float)Math.Abs(v3.X) < tol)
                v3.X = 0;
            if ((float)Math.Abs(v3.Y) < tol)
                v3.Y = 0;

            // Two directions count as parallel when their folded angle is under 1% of π. Opposite
            // directions also count.
            bool first = false;
            float angle12 = (float)Math.Abs(My3DUtil.GetAngleBetweenTwoVectors(v1, v2));


            if (angle12 >= MathHelper.PiOver2)
                angle12 = (float)Math.PI - angle12;

            // first compares v1 with v2, second compares v2 with v3, and third compares v3 with
            // v1.
            if (Math.Abs(angle12) < 0.01f * MathHelper.Pi)
                first = true;

            bool second = false;
            float angle23 = (float)Math.Abs(My3DUtil.GetAngleBetweenTwoVectors(v2, v3));


            if (angle23 >= MathHelper.PiOver2)
                angle23 = (float)Math.PI - angle23;

            if (Math.Abs(angle23) < 0.01f * MathHelper.Pi)
                second = true;

            bool third = false;
            float angle31 = (float)Math.Abs(My3DUtil.GetAngleBetweenTwoVectors(v3, v1));


            if (angle31 >= MathHelper.PiOver2)
                angle31 = (float)Math.PI - angle31;

            if (Math.Abs(angle31) < 0.01f * MathHelper.Pi)
                third = true;

            // When all three are zero there is no sideways motion and every weight stays 1.
            if (!(v1 == Vector2.Zero && v2 == Vector2.Zero && v3 == Vector2.Zero))
            {
                if ((v1 != Vector2.Zero && v2 != Vector2.Zero && v3 != Vector2.Zero))
                {
                    // Parallelism is treated as transitive: two parallel pairs make the third pair
                    // parallel.
                    if (first && second)
                        third = true;
                    if (second && third)
                        first = true;
                    if (third && first)
                        second = true;

                    // None parallel: the most effective arm is fixed at 1 and k1·v1 + k2·v2 +
                    // k3·v3 = 0 is solved for the other two. Example: v1 = (1,0), v2 = (0,1), v3 =
                    // (1,1) give k2 = 1 and k3 = −1.
                    if (!first && !second && !third)
                    {
                        // The branch is chosen by the highest s, with ties going to the earlier
                        // slot.
                        if (s1 >= s2 && s1 >= s3)
                        {
                            k1 = 1;
                            // This ratio of 2D cross products comes from crossing the equation
                            // with v3. A zero denominator gives infinity or NaN, which ends as 0
                            // at the bottom.
                            k2 = (v1.Y * v3.X - v1.X * v3.Y) / (v2.X * v3.Y - v2.Y * v3.X);
                            // k3 is solved from v3's larger component, which keeps the division
                            // well-conditioned.
                            if (v3.X != 0 && Math.Abs(v3.X) >= Math.Abs(v3.Y))
                            {
                                k3 = -(v1.X + k2 * v2.X) / v3.X;
                            }
                            else
                            {
                                k3 = -(v1.Y + k2 * v2.Y) / v3.Y;
                            }

                        }
                        else if (s2 >= s1 && s2 >= s3)
                        {
                            k2 = 1;
                            k1 = (v2.Y * v3.X - v2.X * v3.Y) / (v1.X * v3.Y - v1.Y * v3.X);
                            if (v3.X != 0 && Math.Abs(v3.X) >= Math.Abs(v3.Y))
                            {
                                k3 = -(v2.X + k1 * v1.X) / v3.X;
                            }
                            else
                            {
                                k3 = -(v2.Y + k1 * v1.Y) / v3.Y;
                            }
                        }
                        else
                        {
                            k3 = 1;
                            k1 = (v3.Y * v2.X - v3.X * v2.Y) / (v1.X * v2.Y - v1.Y * v2.X);
                            if (v2.X != 0 && Math.Abs(v2.X) >= Math.Abs(v2.Y))
                            {
                                k2 = -(v3.X + k1 * v1.X) / v2.X;
                            }
                            else
                            {
                                k2 = -(v3.Y + k1 * v1.Y) / v2.Y;
                            }
                        }
                    }
                    else if (first && second && third)
                    {
                        // All parallel: the two most effective arms keep 1 and the third is scaled
                        // to cancel the length of their sum.
                        if (s1 >= s2 && s1 >= s3)
                        {
                            k1 = 1;
                            if (s2 >= s3)
                            {
                                k2 = 1;
                                // Example: v1 = (1,0), v2 = (1,0) and v3 = (2,0) give sum (2,0),
                                // so k3 = −1.
                                Vector2 sum123 = v1 + v2;

                                k3 = sum123.Length() / v3.Length();
                                // The weight turns negative when v3 points along the sum, so the
                                // two cancel.
                                if (Vector2.Dot(sum123, v3) >= 0)
                                    k3 = -k3;
                            }
                            else
                            {
                                k3 = 1;
                                Vector2 sum132 = v1 + v3;

                                k2 = sum132.Length() / v2.Length();
                                if (Vector2.Dot(sum132, v2) >= 0)
                                    k2 = -k2;
                            }
                        }
                        else if (s2 >= s1 && s2 >= s3)
                        {
                            k2 = 1;
                            if (s1 >= s3)
                            {
                                k1 = 1;
                                Vector2 sum213 = v1 + v2;

                                k3 = sum213.Length() / v3.Length();
                                if (Vector2.Dot(sum213, v3) >= 0)
                                    k3 = -k3;
                            }
                            else
                            {
                                k3 = 1;
                                Vector2 sum231 = v2 + v3;

                                k1 = sum231.Length() / v1.Length();
                                if (Vector2.Dot(sum231, v1) >= 0)
                                    k1 = -k1;
                            }
                        }
                        else
                        {
                            k3 = 1;
                            if (s1 >= s2)
                            {
                                k1 = 1;
                                Vector2 sum312 = v1 + v3;

                                k2 = sum312.Length() / v2.Length();
                                if (Vector2.Dot(sum312, v2) >= 0)
                                    k2 = -k2;
                            }
                            else
                            {
                                k2 = 1;
                                Vector2 sum321 = v2 + v3;

                                k1 = sum321.Length() / v1.Length();
                                if (Vector2.Dot(sum321, v1) >= 0)
                                    k1 = -k1;
                            }
                        }
                    }
                    else
                    {
                        // Mixed case: each weight is its arm's z/xy ratio, normalised so the
                        // largest is 1. For example, ratios 2, 1 and 0.5 become 1, 0.5 and 0.25.
                        k1 = (float)Math.Abs(vz1 / v1.Length());
                        k2 = (float)Math.Abs(vz2 / v2.Length());
                        k3 = (float)Math.Abs(vz3 / v3.Length());

                        // An infinite ratio means no sideways motion. Only those arms keep weight
                        // 1 and the others drop to 0.
                        if (float.IsInfinity(k1) || float.IsInfinity(k2) || float.IsInfinity(k3))
                        {
                            k1 = float.IsInfinity(k1) ? 1 : 0;
                            k2 = float.IsInfinity(k2) ? 1 : 0;
                            k3 = float.IsInfinity(k3) ? 1 : 0;
                        }
                        else
                        {
                            // Dividing by the largest ratio keeps every weight within 0 to 1.
                            float max = Math.Max(k1, Math.Max(k2, k3));
                            k1 /= max;
                            k2 /= max;
                            k3 /= max;
                        }
                    }

                }
                else if (v1 == Vector2.Zero)
                {
                    // With v1 zero, only v2 and v3 are balanced, and only when they are parallel.
                    // Otherwise all weights stay 1.
                    k1 = 1;
                    if (v2 == Vector2.Zero || v3 == Vector2.Zero)
                    {
                        k2 = k3 = 1;
                    }
                    else if (second)
                    {
                        // The more effective arm keeps 1 and the other is scaled to its length,
                        // with a negative sign when the two point the same way.
                        if (s2 >= s3)
                        {
                            k2 = 1;
                            k3 = v2.Length() / v3.Length();
                            if (Vector2.Dot(v2, v3) >= 0)
                                k3 = -k3;
                        }
                        else
                        {
                            k3 = 1;
                            k2 = v3.Length() / v2.Length();
                            if (Vector2.Dot(v2, v3) >= 0)
                                k2 = -k2;
                        }
                    }
                    else
                    {
                        k2 = k3 = 1;
                    }
                }
                else if (v2 == Vector2.Zero)
                {
                    // With v2 zero, v1 and v3 are balanced in the same way, using the third
                    // parallel flag.
                    k2 = 1;
                    if (v1 == Vector2.Zero || v3 == Vector2.Zero)
                    {
                        k1 = k3 = 1;
                    }
                    else if (third)
                    {
                        if (s3 >= s1)
                        {
                            k3 = 1;
                            k1 = v3.Length() / v1.Length();
                            if (Vector2.Dot(v1, v3) >= 0)
                                k1 = -k1;
                        }
                        else
                        {
                            k1 = 1;
                            k3 = v1.Length() / v3.Length();
                            if (Vector2.Dot(v1, v3) >= 0)
                                k3 = -k3;
                        }
                    }
                    else
                    {
                        k1 = k3 = 1;
                    }
                }
                else
                {
                    // The remaining case has v3 zero. v1 and v2 are balanced through the first
                    // parallel flag.
                    k3 = 1;
                    if (v2 == Vector2.Zero || v1 == Vector2.Zero)
                    {
                        k1 = k2 = 1;
                    }
                    else if (first)
                    {
                        if (s1 >= s2)
                        {
                            k1 = 1;
                            k2 = v1.Length() / v2.Length();
                            if (Vector2.Dot(v1, v2) >= 0)
                                k2 = -k2;
                        }
                        else
                        {
                            k2 = 1;
                            k1 = v2.Length() / v1.Length();
                            if (Vector2.Dot(v1, v2) >= 0)
                                k1 = -k1;
                        }
                    }
                    else
                    {
                        k1 = k2 = 1;
                    }
                }
            }


            // Weights from zero divisions are dropped to 0 instead of being passed on to the
            // rotations.
            if (float.IsInfinity(k1) || float.IsNaN(k1))
            {
                k1 = 0;
            }

            if (float.IsInfinity(k2) || float.IsNaN(k2))
            {
                k2 = 0;
            }

            if (float.IsInfinity(k3) || float.IsNaN(k3))
            {
                k3 = 0;
            }
        }

        /// <summary>
        /// Moves one bone either through the gizmo or by copying its translation back, and then
        /// updates the matrices. In free-child mode the children keep their pre-move world matrices
        /// and the root keeps its local matrix. The moved bone's local matrix is then re-expressed
        /// against its parent's pre-move world matrix.
        /// </summary>
        private void MoveSingleBone(FrameDerived chosenFrame, bool throuGismo, bool usingInput)
        {
            // The children's world matrices are saved by index, so otherTransforms[i] belongs to
            // frameKs[i].
            FrameDerived[] frameKs = (FrameDerived[])FrameDerived.FindDirectChildBoneFrames(chosenFrame, true);
            ArrayList otherTransforms = new ArrayList();

            if (frameKs != null)
            {
                foreach (FrameDerived frameK in frameKs)
                {
                    otherTransforms.Add(frameK.CombinedTransformationMatrix);
                }
            }

            // The root's local matrix is saved because a gizmo move can reach the root, which
            // free-child mode puts back.
            Matrix matPrev = chosenFrame.character.frameRoot.TransformMatrixPrev;

            Matrix parentCombined = Matrix.Identity;
            if (chosenFrame.parentFrame != null)
            {
                parentCombined = chosenFrame.parentFrame.CombinedTransformationMatrix;
            }

            // The gizmo path reads the typed vector or the cursor drag. The restore path needs
            // only the frame.
            if (throuGismo)
            {
                this.moveSingleBoneThroughGismo(usingInput);
            }
            else
            {
                this.MoveSingleBoneByRestore(chosenFrame);
            }
            ((BasicVisibleObject)chosenFrame.character).UpdateFrameMatrices();

            // Without free-child mode the children simply follow the moved bone.
            if (this.modelDesigner.mainForm.moveBoneControl.FreeChild)
            {
                if (otherTransforms.Count > 0)
                {
                    // Each child's local matrix is solved so its world matrix equals the saved one
                    // under its parent's updated matrix.
                    for (int i = 0; i < otherTransforms.Count; i++)
                    {
                        FrameDerived frameK = frameKs[i];
                        frameK.TransformMatrixPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(frameK, (Matrix)otherTransforms[i], frameK.parentFrame.CombinedTransformationMatrix);
                    }
                }
                // Putting the root back keeps the whole character from shifting when an inner bone
                // was moved.
                if (chosenFrame != chosenFrame.character.frameRoot)
                {
                    chosenFrame.character.frameRoot.TransformMatrixPrev = matPrev;
                }
                // The bone keeps the world matrix it reached, expressed against the parent matrix
                // saved before the move.
                if (chosenFrame.parentFrame != null)
                {
                    chosenFrame.TransformMatrixPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(chosenFrame, chosenFrame.CombinedTransformationMatrix, parentCombined);
                }

                // A refresh is needed only when the moved bone is a proper ancestor of the pinned
                // frame, because those frames depend on the changed locals.
                if (FrameDerived.Contains(chosenFrame, this.motionGismo.pinnedFrame) && chosenFrame != this.motionGismo.pinnedFrame)
                {
                    ((BasicVisibleObject)chosenFrame.character).UpdateFrameMatrices();
                }
            }
        }
        /// <summary>
        /// Turns a typed vector or a screen drag into a world-space move of the gizmo. canUpdate is
        /// set so the gizmo takes the change.
        /// </summary>
        private void moveSingleBoneThroughGismo(bool usingInput)
        {
            // The static-axis option is copied before every move, so the gizmo always uses the
            // value of this class.
            this.motionGismo.moveOnStaticAxis = this.moveOnStaticAxis;
            Vector3 vow;
            if (usingInput)
            {
                vow = this.vMoveInput;
            }
            else
            {
                vow = this.motionGismo.GetWorldSpaceMovedVector(((AbstractGraphicWindow)this.graphicWindow).cursorClerk.GetCursorMovedScreenVector());
            }
            // The gizmo applies the world-space vector to its acting frame.
            this.motionGismo.OnWorldSpaceMoveNew(vow);
            this.motionGismo.canUpdate = true;
        }
        /// <summary>
        /// Copies the translation of TransformationMatrix into TransformMatrixPrev and keeps the
        /// rotation of TransformMatrixPrev. This undoes a pivot move without touching the
        /// orientation.
        /// </summary>
        private void MoveSingleBoneByRestore(FrameDerived chosenFrame)
        {
            Matrix mInsert = chosenFrame.TransformMatrixPrev;

            // Only M41 to M43 are replaced. The rotation rows of TransformMatrixPrev are kept.
            mInsert.M41 = ((Frame)chosenFrame).TransformationMatrix.M41;
            mInsert.M42 = ((Frame)chosenFrame).TransformationMatrix.M42;
            mInsert.M43 = ((Frame)chosenFrame).TransformationMatrix.M43;
            chosenFrame.TransformMatrixPrev = mInsert;

        }

        /// <summary>
        /// Entry point for outside callers. It always does a real selection, never an
        /// indication-only one.
        /// </summary>
        public void OnFrameSelected(FrameDerived frame)
        {
            SelectFrame(frame, false);
        }
        /// <summary>
        /// Deselected when a new frame is selected, and cleared when the character changes or is
        /// removed.
        /// </summary>
        protected FrameDerived prevSelectedFrame;
        /// <summary>
        /// Selects a frame and sets up the move method, or in an edit mode toggles a flag on the
        /// clicked frame. Selecting the same frame again without indicationOnly only updates the
        /// designer's selection, so UpdateMethod clears the target first. An indication-only call
        /// highlights the method's frames and then sets the target back to null. The view is
        /// refreshed in every case.
        /// </summary>
        private void SelectFrame(FrameDerived frameToSelect, bool indicationOnly)
        {
            // In an edit mode all highlights are cleared first, so only the flags being edited are
            // shown afterwards.
            if (this.settingIKEndBones || this.settingCascadStopBones)
            {
                if (this.targetFrame != null)
                {
                    this.targetFrame.character.DeselecteScaleFrames(this.targetFrame.character.frameRoot, false);
                    this.targetFrame.character.SelectFrame((FrameDerived)null, (FrameDerived)null);
                }
                if (prevSelectedFrame != null)
                {
                    prevSelectedFrame.character.DeselecteScaleFrames(prevSelectedFrame.character.frameRoot, false);
                    prevSelectedFrame.character.SelectFrame((FrameDerived)null, (FrameDerived)null);
                }

                if (this.modelDesigner.SelectedCharacter != null)
                {
                    if (this.settingIKEndBones)
                    {
                        // Only frames of the selected character can be toggled, and clicking again
                        // undoes the toggle.
                        if (frameToSelect != null && frameToSelect.character == this.modelDesigner.SelectedCharacter)
                        {
                            frameToSelect.isIKEndBone = !frameToSelect.isIKEndBone;
                        }

                        // Every IK end bone of the character is highlighted, not just the clicked
                        // one.
                        foreach (FrameDerived frameK in this.modelDesigner.SelectedCharacter.allFrames)
                        {
                            if (frameK.isIKEndBone)
                            {
                                frameK.designPurposeProperties.isSelectedForScaling = true;
                            }
                        }
                    }
                    else if (this.settingCascadStopBones)
                    {
                        // Stop bones are edited only when the target is not the effective pin
                        // frame, because cascades do not run from the pin.
                        if (this.targetFrame != null)
                        {
                            FrameDerived pinFrame = this.FindCurrentEffectivePinFrame(this.targetFrame.character);
                            if (this.targetFrame != pinFrame)
                            {
                                if (frameToSelect != null)
                                {
                                    // extended is true, so frames already marked as stop bones are
                                    // still in the set and can be unmarked.
                                    ArrayList frames = BonePoserOp.ShowCascadeRotationIndication_Static(this.targetFrame, this.motionGismo.actingFrame, -1, this.FindCurrentEffectivePinFrame(this.targetFrame.character), false, false, true);
                                    if (frames.Contains(frameToSelect))
                                    {
                                        frameToSelect.isCascadStopBone = !frameToSelect.isCascadStopBone;
                                    }
                                    // The acting frame and the target cannot be stop bones. Any
                                    // toggle on them is reverted.
                                    if (frameToSelect == this.motionGismo.actingFrame)
                                    {
                                        frameToSelect.isCascadStopBone = false;
                                    }
                                    if (frameToSelect == this.targetFrame)
                                    {
                                        frameToSelect.isCascadStopBone = false;
                                    }
                                }
                                // The cascade set is recomputed and highlighted, so the effect of
                                // the change shows at once.
                                BonePoserOp.ShowCascadeRotationIndication_Static(this.targetFrame, this.motionGismo.actingFrame, -1, pinFrame, false, true);
                            }
                        }
                    }
                }
            }
            else
            {
                // A rebuild happens for indication-only calls, for a different frame or for a null
                // frame. The IK chains are always reset here.
                if (indicationOnly || this.targetFrame != frameToSelect || frameToSelect == null)
                {
                    this.IKEndFrame = null;
                    this.IKCrossFrame = null;
                    this.pinFrame = null;
                    this.normalIKChainFrames = null;
                    this.inverseIKChainFrames = null;

                    // The rig frames survive only when the same frame is indicated again.
                    if (this.targetFrame != frameToSelect)
                    {
                        this.masterRigFrame = null;
                        this.slaveRigFrame = null;
                        this.fixedRigFrame = null;
                        this.controlRigFrame = null;
                    }

                    // single is the default. The branches below may switch to cascade or rigging.
                    method = Methods.single;
                    if (prevSelectedFrame != null)
                        prevSelectedFrame.character.DeselecteScaleFrames(prevSelectedFrame.character.frameRoot, false);

                    if (this.targetFrame != null)
                    {
                        this.targetFrame.character.DeselecteScaleFrames(this.targetFrame.character.frameRoot, false);
                        this.targetFrame.character.SelectFrame((FrameDerived)null, (FrameDerived)null);
                    }

                    // The target is set before the method is chosen, because the curve check and
                    // the chain searches read it.
                    this.targetFrame = frameToSelect;

                    if (this.targetFrame != null)
                    {
                        this.targetFrame.character.SelectFrame(this.targetFrame, (FrameDerived)null);
                    }

                    // A curve lead frame is only highlighted and no method beyond single is set
                    // up.
                    if (movingAttachingToCurveFrame)
                    {
                        this.targetFrame.designPurposeProperties.isSelectedForScaling = true;
                    }
                    else if (this.targetFrame != null)
                    {
                        // The style options are checked in order: cascade, then single bone, then
                        // IK.
                        if (this.modelDesigner.mainForm.moveBoneControl.CascadeStyle)
                        {
                            if (!indicationOnly)
                            {
                                method = Methods.cascade;
                                BonePoserOp.ShowCascadeRotationIndication_Static(this.targetFrame, this.motionGismo.actingFrame, this.motionGismo.selectedAxisIndex1, FindCurrentEffectivePinFrame(this.targetFrame.character), false, true);
                            }

                            this.targetFrame.designPurposeProperties.isSelectedForScaling = true;
                        }
                        else if (this.modelDesigner.mainForm.moveBoneControl.SingleBoneStyle)
                        {
                            if (!indicationOnly)
                            {
                                method = Methods.single;
                            }

                            this.targetFrame.designPurposeProperties.isSelectedForScaling = true;
                        }
                        else
                        {
                            // Holding Shift while selecting turns on forced stepping for the
                            // extended IK solvers.
                            this.forceIK = (bool)this.modelDesigner.mainForm.Key_Shift_Down;

                            // The pin frame and both chains are written straight into the fields.
                            // When no end bone is found, both chains come back null.
                            this.FindIKEndFrame(frameToSelect, out this.IKEndFrame, out this.IKCrossFrame, out this.pinFrame, out this.normalIKChainFrames, out this.inverseIKChainFrames);

                            // Holding Ctrl drops the IK chain, which makes the code below try rig
                            // frames instead.
                            if (this.modelDesigner.mainForm.Key_Ctrl_Down)
                            {
                                this.IKEndFrame = null;
                                this.IKCrossFrame = null;
                                this.pinFrame = null;
                                this.normalIKChainFrames = null;
                                this.inverseIKChainFrames = null;
                            }


                            // No IK end means rigging via rig frames if FindRiggingFrames finds
                            // them. Otherwise the method falls back to single.
                            if (this.IKEndFrame == null)
                            {
                                this.candoRigging = this.FindRiggingFrames(this.targetFrame);

                                if (candoRigging)
                                {
                                    if (!indicationOnly)
                                    {
                                        method = Methods.rigging;
                                    }

                                    // The rig frames' local translations are saved here.
                                    // MoveIKBones restores them after every solve.
                                    if (this.masterRigFrame != null)
                                    {
                                        masterRigFramePos = new Vector3(this.masterRigFrame.TransformMatrixPrev.M41, this.masterRigFrame.TransformMatrixPrev.M42, this.masterRigFrame.TransformMatrixPrev.M43);
                                    }
                                    if (this.slaveRigFrame != null)
                                    {
                                        slaveRigFramePos = new Vector3(this.slaveRigFrame.TransformMatrixPrev.M41, this.slaveRigFrame.TransformMatrixPrev.M42, this.slaveRigFrame.TransformMatrixPrev.M43);
                                    }
                                    if (this.fixedRigFrame != null)
                                    {
                                        fixedRigFramePos = new Vector3(this.fixedRigFrame.TransformMatrixPrev.M41, this.fixedRigFrame.TransformMatrixPrev.M42, this.fixedRigFrame.TransformMatrixPrev.M43);
                                    }
                                    if (this.controlRigFrame != null)
                                    {
                                        controlRigFramePos = new Vector3(this.controlRigFrame.TransformMatrixPrev.M41, this.controlRigFrame.TransformMatrixPrev.M42, this.controlRigFrame.TransformMatrixPrev.M43);
                                    }

                                    if (!this.animationRefreshed)
                                    {
                                        this.animationRefreshed = true;
                                    }

                                    // Master and slave are always shown. Control is shown only
                                    // when nailed or half-free, matching what FindAffectedFrames
                                    // adds.
                                    this.masterRigFrame.designPurposeProperties.isSelectedForScaling = true;
                                    this.slaveRigFrame.designPurposeProperties.isSelectedForScaling = true;
                                    if ((this.controlRigFrame.currentMarkStep != null && this.controlRigFrame.currentMarkStep.isNailed) || this.modelDesigner.mainForm.moveBoneControl.HalfFreeChild)
                                    {
                                        this.controlRigFrame.designPurposeProperties.isSelectedForScaling = true;
                                    }

                                    // A center-bone offset rig shows the target unless it is
                                    // direction-constrained (nailed).
                                    if (this.isCenterBoneOffSetRigging && !this.TargetFrameDirConstraint)
                                    {
                                        this.targetFrame.designPurposeProperties.isSelectedForScaling = true;
                                    }
                                    else
                                    {
                                        this.targetFrame.designPurposeProperties.isSelectedForScaling = false;
                                    }
                                }
                                else
                                {
                                    if (!indicationOnly)
                                    {
                                        method = Methods.single;
                                    }
                                    this.targetFrame.designPurposeProperties.isSelectedForScaling = true;
                                }
                            }
                            else
                            {
                                // An IK end chain was found, so the rig frames are dropped and the
                                // chain frames are highlighted.
                                if (!indicationOnly)
                                {
                                    method = Methods.rigging;
                                }
                                this.masterRigFrame = null;
                                this.slaveRigFrame = null;
                                this.fixedRigFrame = null;
                                this.controlRigFrame = null;
                                this.candoRigging = false;

                                // The chains were set by FindIKEndFrame just above.
                                if (this.normalIKChainFrames != null)
                                {
                                    foreach (object obj in this.normalIKChainFrames)
                                    {
                                        ((FrameDerived)obj).designPurposeProperties.isSelectedForScaling = true;
                                    }
                                }
                                if (this.inverseIKChainFrames != null)
                                {
                                    // The last inverse-chain entry is the end frame appended by
                                    // FindIKEndFrame, and it is not highlighted.
                                    if (this.inverseIKChainFrames.Count > 0)
                                    {
                                        foreach (object obj in this.inverseIKChainFrames)
                                        {
                                            ((FrameDerived)obj).designPurposeProperties.isSelectedForScaling = true;
                                        }

                                        ((FrameDerived)this.inverseIKChainFrames[this.inverseIKChainFrames.Count - 1]).designPurposeProperties.isSelectedForScaling = false;
                                        // A nailed target without a cross frame also shows the
                                        // parent of the first inverse-chain frame. This is the
                                        // point that MoveExtendedIKChainInversed keeps fixed.
                                        if (TargetFrameDirConstraint && this.IKCrossFrame == null)
                                        {
                                            ((FrameDerived)this.inverseIKChainFrames[0]).parentFrame.designPurposeProperties.isSelectedForScaling = true;
                                        }
                                    }
                                }
                                // In IK mode the target itself is not highlighted, only the chain.
                                this.targetFrame.designPurposeProperties.isSelectedForScaling = false;
                            }
                        }
                    }
                }


                // An indication-only call leaves the highlights but sets the target, curve
                // character and master and slave rig frames back to null.
                if (indicationOnly)
                {
                    this.targetFrame = null;
                    this.curveCharacter = null;
                    this.masterRigFrame = null;
                    this.slaveRigFrame = null;
                }
                else
                {
                    // A real selection is pushed to the designer, which may notify the operations
                    // again.
                    this.modelDesigner.SelectedFrame = frameToSelect;
                }

            }

            // The view refresh runs after both modes.
            this.UpdateView();
        }


        /// <summary>
        /// Fills the four rig frame fields and isCenterBoneOffSetRigging through out arguments. It
        /// returns whether a rig was found at the current time.
        /// </summary>
        private bool FindRiggingFrames(FrameDerived underCursorFrame)
        {
            bool hasRigFrame = Character.FindIKFrames(this.graphicWindow.timeScaler.currentScaleNum, underCursorFrame, this.modelDesigner.mainForm.moveBoneControl.HalfFreeChild, out this.masterRigFrame, out this.slaveRigFrame, out this.fixedRigFrame, out this.controlRigFrame, out isCenterBoneOffSetRigging);
            return hasRigFrame;
        }

        /// <summary>
        /// Builds the IK chain for a frame relative to the effective pin frame. It walks up from
        /// the frame until it finds an IK end bone, the pin's parent, or a branch point on the
        /// pin's path. When the path goes through the pin, it instead builds the inverse chain from
        /// the branch or frame down toward the pin. Both chains are null unless an end frame was
        /// found.
        /// </summary>
        private void FindIKEndFrame(FrameDerived frame, out FrameDerived endFrame, out FrameDerived crossFrame, out FrameDerived currentPinFrame, out ArrayList normalChainFrames, out ArrayList inverseChainFrames)
        {
            endFrame = null;
            crossFrame = null;

            normalChainFrames = new ArrayList();
            inverseChainFrames = new ArrayList();
            // frame.character is read here, before the null test below.
            currentPinFrame = frame.character.GetEffectivePinFrame(this.graphicWindow.timeScaler.currentScaleNum);
            if (frame != null && frame != currentPinFrame)
            {
                FrameDerived specialFrame = null;

                // The pin must have a parent, and the frame must have child bones, before the
                // frame can lie above the pin.
                if (currentPinFrame != null && currentPinFrame.parentFrame != null)
                {
                    // Walking up from the pin finds out whether the frame is one of its ancestors.
                    if (FrameDerived.FindDirectChildBoneFrames(frame, false) != null)
                    {
                        FrameDerived pinFrame = currentPinFrame;
                        // When the frame is an ancestor, the walk stops at the frame's child on
                        // the path to the pin.
                        while (pinFrame.parentFrame != null)
                        {
                            if (pinFrame.parentFrame == frame)
                            {
                                // A nailed target starts the inverse chain below itself at that
                                // child. Otherwise the inverse chain starts at the frame.
                                if (this.TargetFrameDirConstraint)
                                {
                                    specialFrame = pinFrame;
                                }
                                else
                                {
                                    specialFrame = frame;
                                }
                                break;
                            }
                            pinFrame = (FrameDerived)pinFrame.parentFrame;
                        }
                    }
                }

                // level counts the frames collected so far. It also carries on into the inverse
                // chain walk.
                int level = 0;
                if (specialFrame == null)
                {
                    // Walks from the frame toward the root, collecting parents into the normal
                    // chain.
                    FrameDerived chainFrame = frame;
                    while (chainFrame.parentFrame != null)
                    {
                        // The walk stops below the pin frame, so the pin never joins the normal
                        // chain.
                        if (chainFrame.parentFrame == currentPinFrame)
                        {
                            break;
                        }

                        // A parent with more than one child bone that also lies on the pin's
                        // ancestor path is where the chain crosses over toward the pin.
                        if (currentPinFrame != null && currentPinFrame.parentFrame != null)
                        {
                            FrameDerived[] frames = FrameDerived.FindDirectChildBoneFrames(chainFrame.parentFrame, false);
                            // A single-child parent cannot be a crossing, so the pin path is
                            // checked only at branches.
                            if (frames != null && frames.Length > 1)
                            {
                                FrameDerived pinFrame = currentPinFrame;
                                while (pinFrame.parentFrame != null)
                                {
                                    if (pinFrame.parentFrame == chainFrame.parentFrame)
                                    {
                                        specialFrame = (FrameDerived)chainFrame.parentFrame;
                                        crossFrame = specialFrame;
                                        break;
                                    }
                                    pinFrame = (FrameDerived)pinFrame.parentFrame;
                                }
                            }
                        }

                        if (specialFrame != null)
                        {
                            break;
                        }

                        // An IK end bone ends the walk. It becomes the end frame only when at
                        // least two frames are already collected. Example: frame → A → C → B with
                        // B the end bone gives the chain [A, C, B], while frame → A → B gives no
                        // chain.
                        if (chainFrame.parentFrame.isIKEndBone)
                        {
                            // With level 0 or 1 the chain is too short, so it stops without an end
                            // frame.
                            if (level > 1)
                            {
                                endFrame = (FrameDerived)chainFrame.parentFrame;
                                normalChainFrames.Add((FrameDerived)chainFrame.parentFrame);
                                break;
                            }
                            else
                            {
                                break;
                            }
                        }
                        else
                        {
                            normalChainFrames.Add((FrameDerived)chainFrame.parentFrame);
                            chainFrame = (FrameDerived)chainFrame.parentFrame;
                            level++;
                        }
                    }
                }

                // The inverse chain runs from the frame just below the special frame down to the
                // pin frame.
                if (specialFrame != null)
                {
                    ArrayList fromSpecialTo = new ArrayList();

                    // Collects from the pin upward until the frame whose parent is the special
                    // frame.
                    FrameDerived fromSpecialFrame = currentPinFrame;
                    while (fromSpecialFrame.parentFrame != null)
                    {
                        fromSpecialTo.Add(fromSpecialFrame);

                        if (fromSpecialFrame.parentFrame == specialFrame)
                        {
                            break;
                        }
                        fromSpecialFrame = (FrameDerived)fromSpecialFrame.parentFrame;
                    }


                    // Reversing the order makes the inverse chain start near the special frame and
                    // end at the pin.
                    for (int i = fromSpecialTo.Count - 1; i > -1; i--)
                    {
                        FrameDerived chainFrame = (FrameDerived)fromSpecialTo[i];
                        inverseChainFrames.Add((FrameDerived)chainFrame);
                        level++;
                        if (chainFrame.isIKEndBone)
                        {
                            // An end bone in the inverse chain makes the next frame toward the pin
                            // the end frame. This needs more than two levels and at least one
                            // frame left.
                            if (level > 2 && i > 0)
                            {
                                endFrame = (FrameDerived)fromSpecialTo[i - 1];
                                inverseChainFrames.Add((FrameDerived)endFrame);
                                break;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // Without an end frame both chains are returned as null. Callers read null as no IK
            // chain.
            if (endFrame == null)
            {
                normalChainFrames = null;
                inverseChainFrames = null;
            }
        }
        public override void Update()
        {
            if (this.aniOp != null)
            {
                this.aniOp.Update();
            }
        }

        /// <summary>
        /// After forwarding, the designer's bold point list is rebuilt with the world position of
        /// every IK end bone in all mesh and spline characters, so end bones show on every render.
        /// </summary>
        public override void Render()
        {
            if (this.aniOp != null)
            {
                this.aniOp.Render();
            }
            // The list is cleared first, so end bones that were unmarked disappear.
            ModelDesigner.testPtsBold.Clear();
            foreach (CharacterHolder characterHolder in this.modelDesigner.meshSplineCharacters)
            {
                foreach (FrameDerived frameK in characterHolder.character.allFrames)
                {
                    if (frameK.isIKEndBone)
                    {
                        ModelDesigner.testPtsBold.Add(Vector3.TransformCoordinate(Vector3.Zero, frameK.CombinedTransformationMatrix));
                    }
                }
            }
        }
        /// <summary>
        /// Switching to another character clears the target, the gizmo frame and the curve lead
        /// highlight before the base handling.
        /// </summary>
        public override void OnCharacterSelected(Character character)
        {
            if (this.targetFrame != null)
            {
                // Selecting the target's own character again keeps the current selection.
                if (this.targetFrame.character != character)
                {
                    this.targetFrame.character.DeselecteScaleFrames(this.targetFrame.character.frameRoot, false);
                    this.targetFrame.character.SelectFrame((FrameDerived)null, (FrameDerived)null);
                    this.targetFrame = null;
                    this.prevSelectedFrame = null;
                    this.motionGismo.selectedFrame = null;
                    if (this.highlightedCurveAttchingLeadFrame != null)
                    {
                        this.highlightedCurveAttchingLeadFrame.designPurposeProperties.isSelectedForScalingHighlight = false;
                        this.highlightedCurveAttchingLeadFrame = null;
                    }
                    this.animationRefreshed = false;
                }
            }
            base.OnCharacterSelected(character);
        }
        /// <summary>
        /// The selection is dropped only when the removed character owns the target. The base
        /// handler is not called.
        /// </summary>
        public override void OnSelectedCharacterRemoved(Character characterToRemove)
        {
            if (this.targetFrame != null)
            {
                if (this.targetFrame.character == characterToRemove)
                {
                    this.targetFrame = null;
                    this.prevSelectedFrame = null;
                    this.motionGismo.selectedFrame = null;
                    this.animationRefreshed = false;
                }
            }
        }

        public override void GetHelpString(int instructionIndexCurrent, out int instructionIndexNew, out string instructionString)
        {
            base.GetHelpString(instructionIndexCurrent, out instructionIndexNew, out instructionString);
        }

        /// <summary>
        /// Shows the value in the main form's single input box.
        /// </summary>
        public void PresentValue(float val)
        {
            this.modelDesigner.mainForm.singleInputControl.PresentValue(val);
        }
        public bool ApplyValue(float val)
        {
            if (this.modelDesigner.CurrentOperation == this)
            {
                if (this.movingAttachingToCurveFrame)
                {
                    float rto;
                    rto = val;

                    if (rto < 0f)
                    {
                        rto = 0f;
                    }
                    if (rto > 1)
                    {
                        rto = rto % 1;
                    }
                }
            }

            return false;
        }

        public bool SingleInputControlVisible()
        {
            return showInputControl;
        }
        /// <summary>
        /// MoveOnX, MoveOnY and MoveOnZ pass axis indices 0, 1 and 2 to MoveOnAxis.
        /// </summary>
        public void MoveOnX(float amount)
        {
            this.MoveOnAxis(amount, 0);
        }
        public void MoveOnY(float amount)
        {
            this.MoveOnAxis(amount, 1);
        }
        public void MoveOnZ(float amount)
        {
            this.MoveOnAxis(amount, 2);
        }
        /// <summary>
        /// The axis input is shown exactly when the single input is hidden.
        /// </summary>
        public bool MoveControlVisible()
        {
            return !showInputControl;
        }

        public void PresentPosition(Matrix matrix)
        {
            this.modelDesigner.mainForm.axisInputControl.PresentPosition(matrix);
        }

        /// <summary>
        /// Moves the target so its local translation becomes vPos. The local difference is turned
        /// into a world direction with the parent's matrix to children (or the character's object
        /// matrix for the root) and passed to MoveOnDirection.
        /// </summary>
        public void SetPosition(Vector3 vPos)
        {
            if (this.targetFrame != null)
            {
                Matrix m;
                // A root frame has no parent, so the character's own object matrix maps its local
                // offsets.
                if (this.targetFrame.parentFrame == null)
                {
                    m = ((BasicVisibleObject)this.targetFrame.character).ObjectMatrix;
                }
                else
                {
                    m = this.targetFrame.parentFrame.combinedMatToChildren;
                }
                // Example: a current local translation of (1,2,3) and a typed (1,5,3) give the
                // local offset (0,3,0).
                Vector3 v = vPos - new Vector3(this.targetFrame.transformPrev.M41, this.targetFrame.transformPrev.M42, this.targetFrame.transformPrev.M43);
                // TransformNormal ignores translation, so only the rotation and scale of the
                // parent matrix act on the offset.
                v = Vector3.TransformNormal(v, m);
                MoveOnDirection(v);
            }
        }

        /// <summary>
        /// Moves the target by amount along one gizmo axis. It also selects that axis on the gizmo,
        /// so the cascade search and the gizmo see the same axis. For example, MoveOnY(2) moves two
        /// units along the gizmo's Y axis in world space.
        /// </summary>
        private void MoveOnAxis(float amount, int axisIndex)
        {
            // Moves are ignored during playback, for a zero amount and without a target.
            if (this.graphicWindow.IsPlayingAnimation)
                return;
            if (amount == 0)
                return;
            if (this.targetFrame == null)
                return;

            // Any index other than 0, 1 or 2 moves along gizmo X without changing the selected
            // axis.
            Vector3 directToMove = new Vector3(1, 0, 0);

            switch (axisIndex)
            {
                case 0:
                    this.motionGismo.selectedAxisIndex1 = 0;
                    directToMove = new Vector3(1f, 0, 0);
                    break;
                case 1:
                    directToMove = new Vector3(0, 1f, 0);
                    this.motionGismo.selectedAxisIndex1 = 1;
                    break;
                case 2:
                    directToMove = new Vector3(0, 0, 1f);
                    this.motionGismo.selectedAxisIndex1 = 2;
                    break;

            }

            // The direction is taken through the gizmo matrix and normalized, so amount is a
            // world-space distance.
            directToMove = Vector3.TransformNormal(directToMove, this.motionGismo.Matrix);
            directToMove.Normalize();

            Vector3 vAffacted = 1 * amount * directToMove;

            MoveOnDirection(vAffacted);
        }

        /// <summary>
        /// Applies one typed move as a single undo step. It records the key, snapshots the pose,
        /// collects the affected frames and reselects. Then it moves the pivots, resets the gizmo
        /// axis, redraws, writes keys and confirms the undo key.
        /// </summary>
        private void MoveOnDirection(Vector3 vMoved)
        {
            if (this.graphicWindow.IsPlayingAnimation)
                return;
            if (this.targetFrame == null)
                return;

            // The undo key is recorded before any change and confirmed at the end, whether
            // MoveFramePivots succeeded or not.
            graphicWindow.RecordTemporaryKeyForUndo(this.targetFrame.character, "Move bone");

            // The snapshot is what MoveIKBones restores before a rig solve.
            pose = new Pose(targetFrame.character);

            for (int i = 0; i < 1; i++)
            {
                this.vMoveInput = vMoved;

                // The affected frames are collected before UpdateMethod, so the list uses the
                // chains and rig frames in place when the move started.
                ArrayList affectedFrames = FindAffectedFrames();
                // Reselection refreshes the IK chains and re-captures the rig translations from
                // the current pose before the solvers use them.
                UpdateMethod();
                // usingInput makes the movers read vMoveInput instead of the cursor.
                MoveFramePivots(false, affectedFrames, true);

                // The axis set by MoveOnAxis is cleared, so later gizmo interaction starts with no
                // axis selected.
                this.motionGismo.selectedAxisIndex1 = -1;
            }

            ((AbstractGraphicWindow)this.graphicWindow).UpdateAllViews();
            // Keys are written for the current time before the undo key is confirmed.
            this.graphicWindow.timeScaler.SetKeys();
            this.graphicWindow.ConfirmTemporaryKeyRecordForUndo();
        }


        /// <summary>
        /// Typed displacement in world space. MoveOnDirection sets it, and MoveIKBones and
        /// moveSingleBoneThroughGismo read it when usingInput is true.
        /// </summary>
        Vector3 vMoveInput;


        /// <summary>
        /// Passes the hint frame's character, or null when there is no hint frame, to the window's
        /// search.
        /// </summary>
        private FrameDerived FindSelectedBoneUnderCursor(FrameDerived characterHintFrame, params Character[] excludeCharacters)
        {
            return this.graphicWindow.FindSelectedBoneUnderCursor(characterHintFrame == null ? null : characterHintFrame.character, excludeCharacters);
        }

        /// <summary>
        /// Returns the character's effective pin frame at the time scaler's current time.
        /// </summary>
        private FrameDerived FindCurrentEffectivePinFrame(Character character)
        {
            FrameDerived pinFrame = character.GetEffectivePinFrame(this.graphicWindow.timeScaler.currentScaleNum);
            return pinFrame;
        }

        /// <summary>
        /// Snapshot of a character's frames that can be written back in one step. For each frame it
        /// keeps the local matrix, combined matrix, matrix to children and pivot position, in
        /// parallel lists indexed together.
        /// </summary>
        internal class Pose
        {
            ArrayList frames = new ArrayList();
            ArrayList frameMatrices = new ArrayList();
            ArrayList frameCombineMatrices = new ArrayList();
            ArrayList frameCombineToChildMatrices = new ArrayList();
            ArrayList framePositions = new ArrayList();

            /// <summary>
            /// SlimDX matrices and vectors are value types, so the lists hold copies that later
            /// edits to the frames do not change.
            /// </summary>
            public Pose(Character character)
            {
                foreach (FrameDerived frameK in character.allFrames)
                {
                    this.frames.Add(frameK);
                    this.frameMatrices.Add(frameK.transformPrev);
                    this.frameCombineMatrices.Add(frameK.CombinedTransformationMatrix);
                    this.frameCombineToChildMatrices.Add(frameK.combinedMatToChildren);
                    this.framePositions.Add(frameK.pivotPos);
                }
            }

            /// <summary>
            /// All four values are written back directly, so the combined matrices are right
            /// without recomputing them from the locals.
            /// </summary>
            public void Restore()
            {

                for (int i = 0; i < this.frames.Count; i++)
                {
                    FrameDerived frameK = (FrameDerived)this.frames[i];
                    frameK.transformPrev = (Matrix)this.frameMatrices[i];
                    frameK.CombinedTransformationMatrix = (Matrix)this.frameCombineMatrices[i];
                    frameK.combinedMatToChildren = (Matrix)this.frameCombineToChildMatrices[i];
                    frameK.pivotPos = (Vector3)this.framePositions[i];
                }

            }
        }
        /// <summary>
        /// Same as the full overload with extended set to false, so frames marked as cascade stop
        /// bones are left out.
        /// </summary>
        public static ArrayList ShowCascadeRotationIndication_Static(FrameDerived targetFrame, FrameDerived actingFrame, int selectedAxisIndex, FrameDerived pinFrame, bool forRotation, bool changeFrameColor)
        {
            return BonePoserOp.ShowCascadeRotationIndication_Static(targetFrame, actingFrame, selectedAxisIndex, pinFrame, forRotation, changeFrameColor, false);
        }
        /// <summary>
        /// Collects the frames a cascade move affects and can highlight them. If the target lies
        /// above the pin frame, the set is gathered up from the frame toward the pin and then down
        /// from the topmost frame reached. Otherwise it is gathered down from the target. The
        /// returned list is empty when the target is the pin frame.
        /// </summary>
        public static ArrayList ShowCascadeRotationIndication_Static(FrameDerived targetFrame, FrameDerived actingFrame, int selectedAxisIndex, FrameDerived pinFrame, bool forRotation, bool changeFrameColor, bool extended)
        {
            // The passed acting frame is replaced and recomputed from the target and the pin
            // frame.
            actingFrame = targetFrame;
            if (pinFrame != null)
            {
                // When the target is a proper ancestor of the pin, the acting frame becomes the
                // target's child on the path to the pin.
                if (FrameDerived.Contains(targetFrame, pinFrame) && pinFrame != targetFrame)
                {
                    actingFrame = (FrameDerived)((Frame)targetFrame).FirstChild;

                    // The walk goes over the target's children through Sibling links until it
                    // reaches the child that contains the pin.
                    while (!FrameDerived.Contains(actingFrame, pinFrame))
                    {
                        actingFrame = (FrameDerived)((Frame)actingFrame).Sibling;

                    }
                }
            }


            ArrayList frames = new ArrayList();

            // Highlighting first clears every frame, then marks the target, and marks the
            // collected frames further down.
            if (changeFrameColor)
            {
                targetFrame.character.DeselecteScaleFrames(targetFrame.character.frameRoot, false);
                targetFrame.designPurposeProperties.isSelectedForScaling = true;
            }

            // Up then down is used only when the target contains the pin. Otherwise the walk goes
            // down from the target.
            if (FrameDerived.Contains(targetFrame, pinFrame))
            {
                if (targetFrame != pinFrame)
                {
                    BonePoserOp.FindCascadeRotationUpwardFrames_Static(actingFrame, selectedAxisIndex, frames, forRotation);

                    // A single frame means the upward walk stopped at once, and then the list is
                    // just the acting frame.
                    if (frames.Count > 1)
                    {
                        // The last frame added is the highest ancestor reached. The downward walk
                        // from it stops at the acting frame.
                        FrameDerived root = (FrameDerived)frames[frames.Count - 1];
                        frames.Clear();
                        BonePoserOp.FindCascadeRotationDownwardFrames_Static(root, selectedAxisIndex, frames, actingFrame, forRotation, extended, false);
                    }
                }
            }
            else
            {
                // Passing a null stop frame lets the walk cover the whole follower subtree below
                // the target.
                BonePoserOp.FindCascadeRotationDownwardFrames_Static(targetFrame, selectedAxisIndex, frames, null, forRotation, extended, false);
            }

            if (changeFrameColor)
            {
                foreach (object obj in frames)
                {
                    ((FrameDerived)obj).designPurposeProperties.isSelectedForScaling = true;
                }
            }
            return frames;
        }

        /// <summary>
        /// Adds the frame and climbs to its parent while the frame follows its parent on the chosen
        /// axis and is not a stop bone. Axis −1 ignores the follow rates. Example: on axis 1 with a
        /// move rate of (0.5, 0, 0), Y is zero, so the climb ends after this frame.
        /// </summary>
        public static void FindCascadeRotationUpwardFrames_Static(FrameDerived frame, int axisIndex, ArrayList frames, bool forRotation)
        {
            if (frame != null)
            {
                // The frame is added before the checks, so a stop bone still appears in the list
                // as the last frame.
                frames.Add(frame);
                if (frame.parentFrame != null)
                {
                    Vector3 baseVector = Vector3.Zero;

                    // forRotation chooses between the rotate and the move follow rates. For axis
                    // −1 the base vector stays zero and is not read.
                    if (axisIndex != -1)
                    {
                        if (forRotation)
                        {
                            baseVector = frame.designPurposeProperties.followParentRotateRate;
                        }
                        else
                        {
                            baseVector = frame.designPurposeProperties.followParentMoveRate;
                        }
                    }

                    // Only the rate component on the selected axis counts.
                    switch (axisIndex)
                    {
                        case 0:
                            if (baseVector.X != 0 && !frame.isCascadStopBone)
                            {
                                BonePoserOp.FindCascadeRotationUpwardFrames_Static((FrameDerived)frame.parentFrame, axisIndex, frames, forRotation);
                            }
                            break;
                        case 1:
                            if (baseVector.Y != 0 && !frame.isCascadStopBone)
                            {
                                BonePoserOp.FindCascadeRotationUpwardFrames_Static((FrameDerived)frame.parentFrame, axisIndex, frames, forRotation);
                            }
                            break;
                        case 2:
                            if (baseVector.Z != 0 && !frame.isCascadStopBone)
                            {
                                BonePoserOp.FindCascadeRotationUpwardFrames_Static((FrameDerived)frame.parentFrame, axisIndex, frames, forRotation);
                            }
                            break;
                        // Axis −1 climbs until a stop bone or the root, whatever the rates.
                        case -1:
                            if (!frame.isCascadStopBone)
                            {
                                BonePoserOp.FindCascadeRotationUpwardFrames_Static((FrameDerived)frame.parentFrame, axisIndex, frames, forRotation);
                            }
                            break;

                    }
                }
            }
        }
        /// <summary>
        /// Adds the frame and descends into child bones that follow it on the axis. Stop bones are
        /// skipped, unless extended is set: then they are added but not descended into (stopNow).
        /// The walk does not go below stopFrame.
        /// </summary>
        public static void FindCascadeRotationDownwardFrames_Static(FrameDerived frame, int axisIndex, ArrayList frames, FrameDerived stopFrame, bool forRotation, bool extended, bool stopNow)
        {
            if (frame != null)
            {
                frames.Add(frame);

                // stopNow is set when this frame is a stop bone reached in extended mode, so it is
                // listed as a leaf.
                if (stopNow)
                {
                    return;
                }

                // The stop frame is added but its children are not visited.
                if (frame != stopFrame)
                {
                    // Only the direct child bones are considered, and each must pass the follow
                    // rate and stop bone checks.
                    foreach (FrameDerived frameK in FrameDerived.FindDirectChildBoneFrames(frame, true))
                    {
                        Vector3 baseVector = Vector3.Zero;

                        if (axisIndex != -1)
                        {
                            if (forRotation)
                            {
                                baseVector = frameK.designPurposeProperties.followParentRotateRate;
                            }
                            else
                            {
                                baseVector = frameK.designPurposeProperties.followParentMoveRate;
                            }
                        }


                        // Each child is checked against its own follow rate on the selected axis.
                        switch (axisIndex)
                        {
                            case 0:
                                if (baseVector.X != 0 && (!frameK.isCascadStopBone || extended))
                                {
                                    // A child's stop-bone flag becomes its stopNow, which lets
                                    // extended mode list stop bones without going past them.
                                    BonePoserOp.FindCascadeRotationDownwardFrames_Static(frameK, axisIndex, frames, stopFrame, forRotation, extended, frameK.isCascadStopBone);
                                }
                                break;
                            case 1:
                                if (baseVector.Y != 0 && (!frameK.isCascadStopBone || extended))
                                {
                                    BonePoserOp.FindCascadeRotationDownwardFrames_Static(frameK, axisIndex, frames, stopFrame, forRotation, extended, frameK.isCascadStopBone);
                                }
                                break;
                            case 2:
                                if (baseVector.Z != 0 && (!frameK.isCascadStopBone || extended))
                                {
                                    BonePoserOp.FindCascadeRotationDownwardFrames_Static(frameK, axisIndex, frames, stopFrame, forRotation, extended, frameK.isCascadStopBone);
                                }
                                break;
                            case -1:
                                if (!frameK.isCascadStopBone || extended)
                                {
                                    BonePoserOp.FindCascadeRotationDownwardFrames_Static(frameK, axisIndex, frames, stopFrame, forRotation, extended, frameK.isCascadStopBone);
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
