/*
 * Implements an interactive tool for posing a character's skeleton in a 3D design view. It chooses
 * among single-bone moves, cascade moves that carry follower bones along, and inverse-kinematics
 * moves, either on rig frames or on extended chains that end at bones flagged as IK end bones.
 * SelectFrame, reached through UpdateMethod, mouse picks and key presses, decides the method and
 * fills the shared chain and rig fields. Mouse-down snapshots the pose and opens a temporary undo
 * key. Each mouse-move calls FindAffectedFrames and then MoveFramePivots, which dispatches to
 * MoveSingleBone or MoveIKBones, and mouse-up confirms or drops the undo key. Update keeps the
 * motion gizmo on the target whenever the time-scale position changes, and holding S turns clicks
 * into toggling IK end bones or cascade stop bones.
 */
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign {
    public class BonePoserOp2 : BaseModelingOperation {
        /// <summary>
        /// Per-joint rotation data that ComputeIKArmRotation stores in a hashtable keyed by the
        /// joint's effective frame, and that the extended-chain solvers read back. vSpin is the
        /// spin axis in that frame's local space and vSpinWorld the same axis in world space.
        /// localArmLength and effectAngle scale the joint's share of the move, maxPlusAngle and
        /// maxMinusAngle bound the applied angle, and inversed marks inverse-chain joints whose
        /// angle is negated.
        /// </summary>
        private class FrameRotationAxisInfo {
            public Vector3 vSpin;

            public Vector3 vSpinWorld;

            public float localArmLength;

            public float effectAngle;

            public float maxPlusAngle;

            public float maxMinusAngle;

            public bool inversed;

            public FrameRotationAxisInfo(Vector3 vSpin, Vector3 vSpinWorld, float localArmLength, float effectAngle, float maxPlusAngle, float maxMinusAngle, bool inversed) {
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
        /// Snapshot of every frame of one character, taken so a move can be rolled back. Each list
        /// holds, in the order of character.allFrames, the frame itself or boxed copies of its
        /// transformPrev, combined matrix, combined-to-children matrix and pivot position. The five
        /// lists stay index-aligned because they are filled in a single loop and never changed
        /// afterwards.
        /// </summary>
        private class Pose {
            private ArrayList frames = new ArrayList();

            private ArrayList frameMatrices = new ArrayList();

            private ArrayList frameCombineMatrices = new ArrayList();

            private ArrayList frameCombineToChildMatrices = new ArrayList();

            private ArrayList framePositions = new ArrayList();

            public Pose(Character character) {
                // Matrix and Vector3 are value types, so adding them to an ArrayList stores
                // independent copies that later edits to the frame do not change.
                foreach (FrameDerived allFrame in character.allFrames)
                {
                    frames.Add(allFrame);
                    frameMatrices.Add(allFrame.transformPrev);
                    frameCombineMatrices.Add(allFrame.CombinedTransformationMatrix);
                    frameCombineToChildMatrices.Add(allFrame.combinedMatToChildren);
                    framePositions.Add(allFrame.pivotPos);
                }
            }

            /// <summary>
            /// Writes each saved value back onto the same frame objects, overwriting any change
            /// made since the snapshot. Derived matrices are restored directly rather than
            /// recomputed, so the saved world placement returns at once. Frames added to the
            /// character after the snapshot are not touched.
            /// </summary>
            public void Restore() {
                for (int i = 0; i < frames.Count; i++) {
                    FrameDerived frameDerived = (FrameDerived)frames[i];
                    frameDerived.transformPrev = (Matrix)frameMatrices[i];
                    frameDerived.CombinedTransformationMatrix = (Matrix)frameCombineMatrices[i];
                    frameDerived.combinedMatToChildren = (Matrix)frameCombineToChildMatrices[i];
                    frameDerived.pivotPos = (Vector3)framePositions[i];
                }
            }
        }

        /// <summary>
        /// Move strategy chosen in SelectFrame. single moves the target through the gizmo,
        /// optionally counter-moving its child bones. rigging runs inverse kinematics, either on
        /// rig frames found by Character.FindIKFrames or on an extended chain from FindIKEndFrame.
        /// cascade lists the bones linked through follow rates as affected frames and tells the
        /// gizmo to move in cascade style.
        /// </summary>
        private enum Methods {
            single,
            rigging,
            cascade
        }

        /// <summary>
        /// Frame being posed; null when nothing is selected. During hovering, SelectFrame sets it
        /// only briefly with indicationOnly and clears it again, so elsewhere a non-null value
        /// means an active selection.
        /// </summary>
        private FrameDerived targetFrame;

        /// <summary>
        /// Shared manipulator owned by the transform manager; it is taken in Begin and its selected
        /// axes, acting frame and pinned frame drive most decisions here.
        /// </summary>
        private MotionGismo motionGismo;

        /// <summary>
        /// Screen-aligned matrix built at the target's world position when a drag starts from a
        /// picked bone rather than from a gizmo axis. It is non-null for as long as that free drag
        /// lasts, is passed to the gizmo's Update, and is cleared on left mouse-up.
        /// </summary>
        private ReferenceMatrix scrMat;

        /// <summary>
        /// Time-scale position seen by the last Update. -1 forces the next Update to rebuild the
        /// method and the curve highlight; Begin, playback and curve moves set it that way.
        /// </summary>
        private int updateTimeFromStepSave;

        private Vector3 positionSaved;

        /// <summary>
        /// Pose captured at drag start, on mouse-down or in each MoveOnDirection call. MoveIKBones
        /// restores it before each rig solve, so every mouse move solves from the drag-start pose
        /// instead of building on the previous step.
        /// </summary>
        private Pose pose;

        /// <summary>
        /// Read from the Shift key whenever SelectFrame rebuilds an IK selection. When true, the
        /// extended-chain solvers skip SolveIKRotationScale and the arm weighting and run all ten
        /// sub-steps of one tenth of the move each, and the IK line is drawn orange.
        /// </summary>
        private bool forceIK;

        /// <summary>
        /// End bone of the extended IK chain found by FindIKEndFrame; null means no extended chain,
        /// and rigging then falls back to the rig frames.
        /// </summary>
        private FrameDerived IKEndFrame;

        /// <summary>
        /// Branch frame where the target's upward path meets an ancestor of the pin frame; null
        /// when the target is itself above the pin or no branch was found.
        /// </summary>
        private FrameDerived IKCrossFrame;

        /// <summary>
        /// Effective pin frame at the time of selection; the inversed solver keeps it in place by
        /// rebuilding the root transform.
        /// </summary>
        private FrameDerived pinFrame;

        /// <summary>
        /// Joints walked upward from the target's parent toward the end bone or branch point.
        /// inverseIKChainFrames holds the frames from the branch point down toward the pin. Both
        /// lists are null without an end bone.
        /// </summary>
        private ArrayList normalIKChainFrames;

        private ArrayList inverseIKChainFrames;

        private Methods method;

        /// <summary>
        /// Set on the first mouse-move of a drag so that UpdateMethod rebuilds the method once per
        /// drag from the state at drag time; cleared on left mouse-up and on Exit.
        /// </summary>
        private bool moveStyleDoubleChecked;

        private bool animationRefreshed;

        /// <summary>
        /// Result of FindRiggingFrames for the target. When IKEndFrame is null, it decides whether
        /// rigging moves can run at all.
        /// </summary>
        private bool candoRigging;

        /// <summary>
        /// Set by Character.FindIKFrames. When true, the rig uses its fixed frame where a plain rig
        /// uses its control frame in FindAffectedFrames, and the target itself is highlighted
        /// unless it is nailed.
        /// </summary>
        private bool isCenterBoneOffSetRigging;

        private FrameDerived masterRigFrame;

        private FrameDerived slaveRigFrame;

        private FrameDerived fixedRigFrame;

        private FrameDerived controlRigFrame;

        /// <summary>
        /// Local translations of the four rig frames, recorded in SelectFrame. MoveIKBones writes
        /// them back after every solve, so the rig frames keep their translation and only their
        /// rotations change.
        /// </summary>
        private Vector3 masterRigFramePos;

        private Vector3 slaveRigFramePos;

        private Vector3 fixedRigFramePos;

        private Vector3 controlRigFramePos;

        /// <summary>
        /// Curve the target is attached to. It is written as a side effect every time
        /// movingAttachingToCurveFrame is read, and cleared after indication-only selections.
        /// </summary>
        private CurveCharacter curveCharacter;

        private bool movedOnCurve;

        private FrameDerived highlightedCurveAttchingLeadFrame;

        /// <summary>
        /// Frames moved by the last MoveFramePivots call; cleared on left mouse-up and on Exit.
        /// </summary>
        private ArrayList modifiedFrames;

        /// <summary>
        /// Set by any move that changed frames during the current drag. On left mouse-up it decides
        /// whether the temporary undo key is confirmed or dropped.
        /// </summary>
        private bool changed;

        /// <summary>
        /// Makes the time scaler's key display refresh only once per drag rather than on every
        /// mouse move.
        /// </summary>
        private bool keyDisplaySet;

        /// <summary>
        /// True while the target is a curve-attached lead frame. The single value input is then
        /// visible and the axis move control hidden, since the two are exclusive.
        /// </summary>
        private bool showInputControl;

        /// <summary>
        /// Cursor position where fetchedFrame was picked; used for the more-than-one-pixel test
        /// that turns a click into a drag.
        /// </summary>
        private Point mouseLeftBtnDownPos;

        /// <summary>
        /// Bone picked under the cursor on left mouse-down when no gizmo axis was hit. While it is
        /// non-null, the drag has not started yet and Render hides the gizmo.
        /// </summary>
        private FrameDerived fetchedFrame;

        /// <summary>
        /// True while S is held in rigging mode; clicks then toggle isIKEndBone on bones instead of
        /// selecting or moving them.
        /// </summary>
        private bool settingIKEndBones;

        /// <summary>
        /// Same as settingIKEndBones but for cascade mode, where clicks toggle isCascadStopBone.
        /// </summary>
        private bool settingCascadStopBones;

        /// <summary>
        /// Bone last highlighted by hovering; its character's highlights are cleared before the
        /// next hover pick.
        /// </summary>
        protected FrameDerived prevSelectedFrame = null;

        /// <summary>
        /// World-space spin axis from GetIKSpinAxis, refreshed on mouse-down and after each move.
        /// ComputeIKArmRotation replaces every joint axis it computes with this axis and keeps only
        /// the sign.
        /// </summary>
        private Vector3 vIKSpinAxis;

        /// <summary>
        /// World-space move vector set by MoveOnDirection. It is read instead of the cursor
        /// movement when a move runs with usingInput set.
        /// </summary>
        private Vector3 vMoveInput;

        /// <summary>
        /// Stippled line of the graphic window, used by Render to draw the IK chain line.
        /// </summary>
        private Line line => ((AbstractGraphicWindow)graphicWindow).line_Stipple_WD2;

        /// <summary>
        /// Fixed true, so nailed or half-free rigging moves list every rig frame as affected and
        /// not just the control frame.
        /// </summary>
        private bool createKeysForAllIKFrames => true;

        private GismoOrientStyle gismoOrientStyle => GismoOrientStyle.local;

        private bool moveOnStaticAxis => false;

        /// <summary>
        /// True only when the target's character is attached to a curve at the current time
        /// position and the target is the first of the attaching frames. Reading it overwrites
        /// curveCharacter through the out argument, and the curve code in OnMouseMove and Update
        /// relies on that.
        /// </summary>
        private bool movingAttachingToCurveFrame {
            get {
                if ((Frame)targetFrame != null && BoneAction.IsAttachingToCurveCharacter(targetFrame.character, graphicWindow.timeScaler.currentScaleNum, out curveCharacter, out FrameDerived[] outFrames) && (Frame)outFrames[0] == (Frame)targetFrame) {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// True when the target's step at the current mark is nailed. It decides whether the
        /// extended chain starts at the child toward the pin, whether the chain base is
        /// highlighted, and where the IK line starts.
        /// </summary>
        private bool TargetFrameDirConstraint {
            get {
                if ((Frame)targetFrame != (Frame)null && targetFrame.currentMarkStep != null && targetFrame.currentMarkStep.isNailed) {
                    return true;
                }
                return false;
            }
        }

        private bool updatingOnCurveSurpressed => true;

        private bool isInRestoreAllFramesMode => false;

        /// <summary>
        /// Reports the tool as busy during a gizmo drag or while S is held for end-bone or
        /// stop-bone editing, in addition to the base class's own busy state.
        /// </summary>
        public override bool InAction {
            get {
                if (motionGismo != null && motionGismo.IsActing) {
                    return true;
                }
                if (settingCascadStopBones || settingIKEndBones) {
                    return true;
                }
                return base.InAction;
            }
        }

        /// <summary>
        /// Binds the tool to the bone-move checkbox and its settings control and sets the help
        /// page; on activation, selection is limited to one object.
        /// </summary>
        public BonePoserOp2(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.boneModControl.cbxPoser, modelDesigner.mainForm.boneModControl.moveBoneControl) {
            helpKeyString = "Topics\\Modeling\\Bone Section\\Bone Hierarchy.htm";
            gbxSettings = this.modelDesigner.mainForm.boneModControl.moveBoneControl.gbxMain;
            isNormalSleepMethod = false;
            constraintObjectSelectionToOneOnAtivated = true;
        }

        /// <summary>
        /// Called with methodChanted true when the user switches move style; any S editing mode is
        /// left before the selection is rebuilt.
        /// </summary>
        private void UpdateMethodFromUI(bool methodChanted) {
            if (methodChanted) {
                settingIKEndBones = false;
                settingCascadStopBones = false;
            }
            UpdateMethod();
        }

        /// <summary>
        /// Rebuilds the selection state for the current target. Clearing targetFrame first makes
        /// SelectFrame see a new frame, so the IK chains, rig frames, their saved translations and
        /// the method are recomputed from the current key, step and UI state. Scale highlights are
        /// cleared beforehand so that only the new set shows.
        /// </summary>
        private void UpdateMethod() {
            if ((Frame)targetFrame != (Frame)null) {
                targetFrame.character.DeselecteScaleFrames(targetFrame.character.frameRoot, reRunDummyAction: false);
                // Local copy keeps the frame while the field is cleared for the reselection.
                FrameDerived targetFrame = this.targetFrame;
                this.targetFrame = null;
                SelectFrame(targetFrame, indicationOnly: false);
                ((AbstractGraphicWindow)graphicWindow).UpdateView();
            }
        }

        public void mainForm_KeyDown(object sender, KeyEventArgs e) {
            _ = e.KeyData;
        }

        /// <summary>
        /// Takes the shared gizmo, selects the frame the designer already has selected, and sets
        /// updateTimeFromStepSave to -1 so the first Update refreshes the method and the curve
        /// highlight.
        /// </summary>
        public override void Begin() {
            motionGismo = modelDesigner.transformManager.motionGismo;
            UpdateFrameInfo();
            updateTimeFromStepSave = -1;
            animationRefreshed = false;
            base.Begin();
        }

        /// <summary>
        /// Drops all selection, chain, rig and drag state, hides the gizmo, and clears highlights
        /// on the characters of the target and of the hovered bone, so a later Begin starts only
        /// from the designer's selection.
        /// </summary>
        public override void Exit() {
            pose = null;
            fetchedFrame = null;
            moveStyleDoubleChecked = false;
            IKEndFrame = null;
            IKCrossFrame = null;
            pinFrame = null;
            normalIKChainFrames = null;
            inverseIKChainFrames = null;
            settingIKEndBones = false;
            settingCascadStopBones = false;
            // The gizmo's current frame is kept as its previous frame before the update with null
            // detaches it.
            motionGismo.selectedFramePrev = motionGismo.selectedFrame;
            motionGismo.Update(null, overallExcludingSelf: false, overallIncludingSelf: false, grandAndChildRotationOnly: false, weighted: false, gismoOrientStyle);
            motionGismo.canUpdate = false;
            motionGismo.IsActing = false;
            motionGismo.selectedAxisIndex1 = -1;
            motionGismo.selectedAxisIndex2 = -1;
            scrMat = null;
            if (modelDesigner.SelectedCharacter != null) {
                modelDesigner.SelectedCharacter.SelectFrame(null, null);
            }
            // Hover and target may belong to different characters, so both characters' scale
            // highlights are cleared.
            if ((Frame)prevSelectedFrame != (Frame)null) {
                prevSelectedFrame.character.DeselecteScaleFrames(prevSelectedFrame.character.frameRoot, reRunDummyAction: false);
            }
            if ((Frame)targetFrame != (Frame)null) {
                targetFrame.character.DeselecteScaleFrames(targetFrame.character.frameRoot, reRunDummyAction: false);
            }
            targetFrame = null;
            masterRigFrame = null;
            slaveRigFrame = null;
            fixedRigFrame = null;
            controlRigFrame = null;
            modifiedFrames = null;
            // The curve lead-frame highlight set by Update is removed so it does not stay lit
            // after the tool closes.
            if ((Frame)highlightedCurveAttchingLeadFrame != (Frame)null) {
                highlightedCurveAttchingLeadFrame.designPurposeProperties.isSelectedForScalingHighlight = false;
                highlightedCurveAttchingLeadFrame = null;
            }
            animationRefreshed = false;
            base.Exit();
        }

        /// <summary>
        /// Follows an outside bone selection only while this tool is the current operation; the
        /// base handler runs in every case.
        /// </summary>
        public override void OnBoneSelected() {
            if (modelDesigner.currentOperation == this) {
                UpdateFrameInfo();
            }
            base.OnBoneSelected();
        }

        /// <summary>
        /// Clears targetFrame before selecting, so SelectFrame rebuilds the full state even when
        /// the designer's selection equals the current target.
        /// </summary>
        private void UpdateFrameInfo() {
            if (modelDesigner.currentOperation == this) {
                targetFrame = null;
                if ((Frame)modelDesigner.SelectedFrame != (Frame)null) {
                    SelectFrame(modelDesigner.SelectedFrame, indicationOnly: false);
                }
            }
        }

        /// <summary>
        /// Key handling is ignored during a gizmo drag. S enters end-bone editing in rigging mode
        /// or stop-bone editing in cascade mode. The first press selects null as an indication
        /// only, clearing the target and its highlights; auto-repeated key-downs do nothing because
        /// the flag is already set.
        /// </summary>
        public override void OnAppFormKeyDown(object sender, KeyEventArgs e) {
            try {
                if (!motionGismo.IsActing) {
                    if (modelDesigner.mainForm.moveBoneControl.rdbMoveBoneRigging.Checked) {
                        if (e.KeyCode == Keys.S) {
                            motionGismo.selectedAxisIndex1 = -1;
                            motionGismo.selectedAxisIndex2 = -1;
                            if (!settingIKEndBones) {
                                settingIKEndBones = true;
                                SelectFrame(null, indicationOnly: true);
                                ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
                            }
                        }
                    }
                    else if (modelDesigner.mainForm.moveBoneControl.rdbMoveBoneCascade.Checked && e.KeyCode == Keys.S) {
                        motionGismo.selectedAxisIndex1 = -1;
                        motionGismo.selectedAxisIndex2 = -1;
                        if (!settingCascadStopBones) {
                            settingCascadStopBones = true;
                            SelectFrame(null, indicationOnly: true);
                            ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
                        }
                    }
                    // SelectFrame reads Shift, which sets forceIK, and Ctrl, which discards the
                    // extended chain. Pressing either key therefore rebuilds the selection so the
                    // new chain shows at once.
                    if (e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.ControlKey) {
                        if (!motionGismo.IsActing && !settingCascadStopBones && !settingIKEndBones) {
                            UpdateMethod();
                            ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Exceptions from key handling are swallowed and shown only when the debug flag is
                // set; the base handler still runs afterwards.
                if (AbstractGraphicWindow.DebugingStatic) {
                    MessageBox.Show(ex.ToString());
                }
            }
            base.OnAppFormKeyDown(sender, e);
        }

        /// <summary>
        /// Releasing S leaves both editing modes, clears the edit highlights on the selected
        /// character and reselects the target so its normal highlights return. Releasing Shift or
        /// Ctrl rebuilds the selection as on key-down.
        /// </summary>
        public override void OnAppFormKeyUp(object sender, KeyEventArgs e) {
            try {
                if (!motionGismo.IsActing) {
                    if (e.KeyCode == Keys.S) {
                        settingIKEndBones = false;
                        settingCascadStopBones = false;
                        if (modelDesigner.SelectedCharacter != null) {
                            modelDesigner.SelectedCharacter.DeselecteScaleFrames(modelDesigner.SelectedCharacter.frameRoot, reRunDummyAction: false);
                        }
                        UpdateMethod();
                        ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
                    }
                    else if (e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.ControlKey) {
                        if (!motionGismo.IsActing && !settingCascadStopBones && !settingIKEndBones) {
                            UpdateMethod();
                            ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
                        }
                    }
                }
            }
            catch (Exception ex) {
                if (AbstractGraphicWindow.DebugingStatic) {
                    MessageBox.Show(ex.ToString());
                }
            }
            base.OnAppFormKeyUp(sender, e);
        }

        /// <summary>
        /// Leaves both editing modes and, unless a drag is in progress, rebuilds the selection and
        /// redraws every view.
        /// </summary>
        public override void ClearKeysStatus() {
            settingIKEndBones = false;
            settingCascadStopBones = false;
            if (!motionGismo.IsActing) {
                UpdateMethod();
                ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
            }
            base.ClearKeysStatus();
        }

        /// <summary>
        /// Undo or redo may replace frame matrices and flags, so the selection state is rebuilt
        /// from the designer's selected frame.
        /// </summary>
        public override void OnUndoRedo() {
            UpdateFrameInfo();
            base.OnUndoRedo();
        }

        /// <summary>
        /// Only lets the gizmo refresh on its next update; no redraw is forced here.
        /// </summary>
        public override void UpdateView() {
            motionGismo.canUpdate = true;
        }

        /// <summary>
        /// Right-clicking the tool's checkbox resets the target's local translation to the
        /// translation in its TransformationMatrix. Nothing happens unless the two translations
        /// differ by more than 0.0001 times the character's object radius; for a radius of 50 that
        /// threshold is 0.005.
        /// </summary>
        private void OnMoveBoneCheckBox_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right && modelDesigner.SelectedCharacter != null) {
                if (modelDesigner.CurrentOperation == this) {
                    if ((Frame)targetFrame != (Frame)null) {
                        bool flag = false;
                        Matrix transformMatrixPrev = targetFrame.TransformMatrixPrev;
                        Matrix transformationMatrix = ((Frame)targetFrame).TransformationMatrix;
                        Vector3 vector = new Vector3(transformMatrixPrev.M41, transformMatrixPrev.M42, transformMatrixPrev.M43);
                        Vector3 vector2 = new Vector3(transformationMatrix.M41, transformationMatrix.M42, transformationMatrix.M43);
                        Vector3 vector3 = vector - vector2;
                        if (vector3.Length() > 0.0001f * ((BasicVisibleObject)targetFrame.character).objectRadius) {
                            flag = true;
                        }
                        if (flag) {
                            graphicWindow.RecordTemporaryKeyForUndo(modelDesigner.SelectedCharacter, "Move bone");
                            // The target is added when the affected list lacks it, so that its
                            // pivot length is tracked along with the others.
                            ArrayList arrayList = FindAffectedFrames();
                            bool flag2 = false;
                            foreach (object item in arrayList) {
                                if ((Frame)(FrameDerived)item == (Frame)targetFrame) {
                                    flag2 = true;
                                    break;
                                }
                            }
                            if (!flag2) {
                                arrayList.Add(targetFrame);
                            }
                            // Restoring goes through MoveSingleBone without the gizmo. The undo
                            // key is confirmed, and the pin info and step positions are re-run,
                            // only when the restore succeeded; the key display is refreshed either
                            // way.
                            if (MoveFramePivots(isForRestoring: true, arrayList, usingInput: false)) {
                                graphicWindow.ConfirmTemporaryKeyRecordForUndo();
                                graphicWindow.DummyRunToSetPinFrameInfo(modelDesigner.SelectedCharacter, graphicWindow.timeScaler.currentScaleNum);
                                graphicWindow.DummyRunToSetStepPositions(modelDesigner.SelectedCharacter, recusiveCall: true);
                            }
                            graphicWindow.timeScaler.SetKeys();
                            return;
                        }
                    }
                }
                else if (isInRestoreAllFramesMode) {
                    bool flag3 = false;
                    ArrayList arrayList2 = new ArrayList();
                    foreach (FrameDerived item2 in arrayList2) {
                        Matrix transformMatrixPrev2 = item2.TransformMatrixPrev;
                        Matrix transformationMatrix2 = ((Frame)item2).TransformationMatrix;
                        Vector3 vector4 = new Vector3(transformMatrixPrev2.M41, transformMatrixPrev2.M42, transformMatrixPrev2.M43);
                        Vector3 vector5 = new Vector3(transformationMatrix2.M41, transformationMatrix2.M42, transformationMatrix2.M43);
                        if ((vector4 - vector5).Length() > 0.0001f * ((BasicVisibleObject)item2.character).objectRadius) {
                            flag3 = true;
                            break;
                        }
                    }
                    if (flag3 && arrayList2.Count > 0) {
                        graphicWindow.RecordTemporaryKeyForUndo(modelDesigner.SelectedCharacter, "Move bone");
                        if (MoveFramePivots(isForRestoring: true, arrayList2, usingInput: false)) {
                            graphicWindow.ConfirmTemporaryKeyRecordForUndo();
                            graphicWindow.DummyRunToSetPinFrameInfo(modelDesigner.SelectedCharacter, graphicWindow.timeScaler.currentScaleNum);
                            graphicWindow.DummyRunToSetStepPositions(modelDesigner.SelectedCharacter, recusiveCall: true);
                        }
                        graphicWindow.timeScaler.SetKeys();
                    }
                }
            }
        }

        /// <summary>
        /// Ends a left-button drag. It clears the picked bone and the screen matrix and deselects
        /// the gizmo axes, then confirms the temporary undo key if anything changed or drops it
        /// otherwise. It also re-enables nailing on the target, which MoveFramePivots disabled
        /// during the move.
        /// </summary>
        public override void OnMouseUp(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                moveStyleDoubleChecked = false;
                graphicWindow.ResetCursor();
                if ((Frame)fetchedFrame != (Frame)null) {
                    fetchedFrame = null;
                    ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
                }
                if (scrMat != null) {
                    scrMat = null;
                    motionGismo.IsActing = false;
                    motionGismo.selectedAxisIndex1 = -1;
                    motionGismo.selectedAxisIndex2 = -1;
                    ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
                }
                if (changed) {
                    modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                    modelDesigner.changeFlags.selectionChanged = true;
                }
                else {
                    modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                }
                changed = false;
                keyDisplaySet = false;
                motionGismo.IsActing = false;
                if ((Frame)targetFrame != (Frame)null) {
                    targetFrame.designPurposeProperties.nailingDisabled = false;
                }
                modifiedFrames = null;
            }
        }

        /// <summary>
        /// Left button: if a gizmo axis is already selected under the cursor, the drag starts
        /// through the gizmo. The pose and the character position are saved, view adjustment is
        /// locked and a temporary undo key is opened. No drag starts while S editing is active.
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                fetchedFrame = null;
                if ((Frame)targetFrame != (Frame)null && (motionGismo.selectedAxisIndex1 != -1 || motionGismo.selectedAxisIndex2 != -1) && !settingIKEndBones && !settingCascadStopBones) {
                    pose = new Pose(targetFrame.character);
                    positionSaved = ((BasicVisibleObject)targetFrame.character).Position;
                    motionGismo.IsActing = true;
                    ((AbstractGraphicWindow)graphicWindow).cursorClerk.canAdjustView = false;
                    graphicWindow.RecordTemporaryKeyForUndo(targetFrame.character, "Move bone");
                }
                else {
                    // Otherwise the bone under the cursor is selected but only held as
                    // fetchedFrame; OnMouseMove starts the move once the cursor travels more than
                    // one pixel, so a plain click selects without moving.
                    FrameDerived frameDerived = FindSelectedBoneUnderCursor(null);
                    if ((Frame)frameDerived != (Frame)null) {
                        fetchedFrame = frameDerived;
                        mouseLeftBtnDownPos = new Point(e.X, e.Y);
                        pose = new Pose(frameDerived.character);
                        ((AbstractGraphicWindow)graphicWindow).cursorClerk.canAdjustView = false;
                        SelectFrame(frameDerived, indicationOnly: false);
                        // Editing modes skip the update; the click has already toggled a flag
                        // inside SelectFrame.
                        if (!settingIKEndBones && !settingCascadStopBones) {
                            UpdateUnconditional();
                        }
                        ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
                    }
                }
                // The spin axis is refreshed after the selection or axis pick, because it depends
                // on the gizmo's selected axes and matrix.
                vIKSpinAxis = GetIKSpinAxis();
            }
            else if (e.Button == MouseButtons.Middle) {
                FrameDerived frameDerived2 = FindUnderCursorFrame();
                if ((Frame)frameDerived2 != (Frame)null) {
                    NailFrame(frameDerived2, createFixingFrameKeys: false);
                }
            }
            else if (e.Button == MouseButtons.Right) {
                // Right button clears the frame selection of every mesh spline character before
                // the base handler runs.
                foreach (CharacterHolder meshSplineCharacter in modelDesigner.meshSplineCharacters) {
                    meshSplineCharacter.SelectFrame(null);
                }
                modelDesigner.changeFlags.selectionChanged = true;
            }
            base.OnMouseDown(sender, e);
            // A right double-click, as flagged by the cursor clerk after the base handler, also
            // clears the target selection.
            if (e.Button == MouseButtons.Right && ((AbstractGraphicWindow)graphicWindow).cursorClerk.mouseRightBtnDoubleClicked) {
                SelectFrame(null, indicationOnly: false);
            }
        }

        private FrameDerived FindUnderCursorFrame() {
            CharacterHolder exceptThisone = null;
            modelDesigner.FindUnderCursorFrame(includeBone: true, exceptThisone, out CharacterHolder character, out FrameDerived frame, Array.Empty<CharacterHolder>());
            return frame;
        }

        private void PinFrame(FrameDerived frame) {
            if ((Frame)frame != (Frame)null) {
                _ = (FrameAction)frame.character.boneAction.frameActionsHashtable[frame];
                frame.character.boneAction.pinFrameObject.GetPrevAndCurrentAndNextStep(graphicWindow.timeScaler.currentScaleNum, out PinFrameStep prevStep, out int _, out PinFrameStep currentStep, out int _, out PinFrameStep _, out int _);
                if (currentStep == null || !((Frame)((FrameAction)currentStep.frameActionStep.parent).frame == (Frame)frame)) {
                    ArrayList arrayList = null;
                    ArrayList arrayList2 = new ArrayList();
                    if (currentStep.timeScaleReading != graphicWindow.timeScaler.currentScaleNum) {
                        arrayList = FrameDerived.FindFrameTrainBetweentTwoFrames(((FrameAction)currentStep.frameActionStep.parent).frame, frame);
                    }
                    else if (prevStep != null && (Frame)((FrameAction)prevStep.frameActionStep.parent).frame != (Frame)frame) {
                        arrayList = FrameDerived.FindFrameTrainBetweentTwoFrames(((FrameAction)prevStep.frameActionStep.parent).frame, frame);
                    }
                    if (arrayList != null && arrayList.Count > 0) {
                        foreach (FrameDerived item in arrayList) {
                            if ((Frame)item != (Frame)frame) {
                                arrayList2.Add(item);
                            }
                        }
                    }
                    if (arrayList2.Count > 0) {
                        graphicWindow.RecordTemporaryKeyForUndo(frame.character, "Set center bone");
                        graphicWindow.ConfirmTemporaryKeyRecordForUndo();
                    }
                }
            }
        }

        private void NailFrame(FrameDerived frame, bool createFixingFrameKeys) {
            if ((Frame)frame != (Frame)null) {
                Character.FindIKFrames(graphicWindow.timeScaler.currentScaleNum, frame, includeHalfFreeBoneChild: false);
                if (frame.ikInfo.canDoRigging) {
                    ArrayList arrayList = new ArrayList();
                    if (frame.ikInfo.isCenterBoneOffSetRigging) {
                        arrayList.Add(frame.ikInfo.masterRigFrame);
                        arrayList.Add(frame.ikInfo.slaveRigFrame);
                        arrayList.Add(frame.ikInfo.fixedRigFrame);
                    }
                    else {
                        arrayList.Add(frame.ikInfo.masterRigFrame);
                        arrayList.Add(frame.ikInfo.slaveRigFrame);
                        arrayList.Add(frame.ikInfo.controlRigFrame);
                    }
                }
            }
        }

        public override void OnMouseMove(object sender, MouseEventArgs e) {
            // lock makes concurrent calls on this instance run one at a time, so pose changes from
            // overlapping move events do not interleave.
            lock (this) {
                if ((Frame)fetchedFrame != (Frame)null) {
                    // A picked bone turns into a drag only after more than one pixel of travel
                    // along either screen axis; until then the event returns early and nothing
                    // moves.
                    if (Math.Abs(e.X - mouseLeftBtnDownPos.X) > 1 || Math.Abs(e.Y - mouseLeftBtnDownPos.Y) > 1) {
                        fetchedFrame = null;
                        // The drag starts in screen-plane mode: axes 0 and 1 are selected and
                        // scrMat aligns the gizmo with the view at the target's world position.
                        // This is skipped for curve lead frames, for the camera of the selected
                        // view and during S editing.
                        if ((Frame)targetFrame != (Frame)null && !movingAttachingToCurveFrame && targetFrame.character != ((AbstractGraphicWindow)graphicWindow).GetCamera(((AbstractGraphicWindow)graphicWindow).SelectedPresentTargetIndex) && !settingIKEndBones && !settingCascadStopBones) {
                            scrMat = ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.CreateScreenViewMatrix(new Vector3(targetFrame.CombinedTransformationMatrix.M41, targetFrame.CombinedTransformationMatrix.M42, targetFrame.CombinedTransformationMatrix.M43), false);
                            motionGismo.IsActing = true;
                            motionGismo.selectedAxisIndex1 = 0;
                            motionGismo.selectedAxisIndex2 = 1;
                            graphicWindow.RecordTemporaryKeyForUndo(targetFrame.character, "Move bone");
                            graphicWindow.SetRenderTargetCursor(graphicWindow.moveCursor);
                        }
                        if (!settingIKEndBones && !settingCascadStopBones) {
                            UpdateUnconditional();
                        }
                    }
                    else {
                        return;
                    }
                }
                if (motionGismo.IsActing) {
                    // A curve lead frame slides along its curve. The gizmo movement is converted
                    // to curve-space length, then to a fraction of the curve's total length, and
                    // added to the current attaching position; the fraction is 0 on a zero-length
                    // curve.
                    if (movingAttachingToCurveFrame) {
                        updateTimeFromStepSave = -1;
                        movedOnCurve = true;
                        float num = motionGismo.GetMovement(((AbstractGraphicWindow)graphicWindow).cursorClerk.GetCursorMovedScreenVector()) * curveCharacter.WorldLengthToCurveSpaceLengthConversionRate;
                        float num2 = targetFrame.curveAttachingPosition + ((curveCharacter.TotalLength != 0f) ? (num / curveCharacter.TotalLength) : 0f);
                        // Closed curves wrap: 1.3 becomes 0.3, and -0.2 becomes 0.2 and then 1 -
                        // 0.2 = 0.8. Open curves clamp the position to the range 0 to 1.
                        if (curveCharacter.IsEnclosed) {
                            if (num2 > 1f) {
                                num2 %= 1f;
                            }
                            if (num2 < 0f) {
                                num2 = 0f - num2;
                                num2 %= 1f;
                                num2 = 1f - num2;
                            }
                        }
                        else {
                            if (num2 > 1f) {
                                num2 = 1f;
                            }
                            if (num2 < 0f) {
                                num2 = 0f;
                            }
                        }
                        targetFrame.character.boneAction.positionAction.GetCurrentStep(graphicWindow.timeScaler.currentScaleNum, out _, out int _);
                        changed = true;
                    }
                    else {
                        // The first move of each drag rebuilds the method once, so the chain
                        // matches the key and step state at drag time.
                        if (!moveStyleDoubleChecked) {
                            moveStyleDoubleChecked = true;
                            UpdateMethod();
                        }
                        // Affected frames are recomputed on each move, because the cascade and
                        // rigging lists depend on the current gizmo axis and the nailed state.
                        MoveFramePivots(isForRestoring: false, FindAffectedFrames(), usingInput: false);
                        vIKSpinAxis = GetIKSpinAxis();
                    }
                    if (!keyDisplaySet) {
                        graphicWindow.timeScaler.SetKeys();
                        keyDisplaySet = true;
                    }
                    // Camera characters need their camera position recomputed after their bones
                    // move.
                    UpdateCameraCharacterPosition(modelDesigner.SelectedCharacter);
                    return;
                }
                // With no button pressed, the bone under the cursor is highlighted as an
                // indication only. Hovering is skipped while a frame is selected, unless S editing
                // is active, in which case only the previous character's frame selection is
                // cleared.
                if (e.Button == MouseButtons.None) {
                    if ((Frame)modelDesigner.SelectedFrame != (Frame)null && !settingIKEndBones && !settingCascadStopBones) {
                        return;
                    }
                    if ((Frame)prevSelectedFrame != (Frame)null && !settingIKEndBones && !settingCascadStopBones) {
                        prevSelectedFrame.character.DeselecteScaleFrames(prevSelectedFrame.character.frameRoot, reRunDummyAction: false);
                    }
                    FrameDerived frameDerived = FindSelectedBoneUnderCursor(null);
                    // Leaving a character, or pointing at nothing, clears that character's frame
                    // selection.
                    if ((Frame)prevSelectedFrame != (Frame)null && ((Frame)frameDerived == (Frame)null || frameDerived.character != prevSelectedFrame.character)) {
                        prevSelectedFrame.character.SelectFrame(null, null);
                    }
                    if ((Frame)frameDerived != (Frame)null && !settingIKEndBones && !settingCascadStopBones) {
                        SelectFrame(frameDerived, indicationOnly: true);
                    }
                    // The hovered bone is remembered even when it is null, so the next move knows
                    // whose highlights to clear.
                    prevSelectedFrame = frameDerived;
                }
            }
        }

        public override void OnMouseLeave(object sender, EventArgs e) {
            base.OnMouseLeave(sender, e);
        }

        private void UpdateUnconditional() {
        }

        private void UpdateCameraCharacterPosition(Character character) {
            if (character is CameraCharacter) {
                ((CameraCharacter)character).UpdateCameraPosition(graphicWindow.timeScaler.currentScaleNum);
            }
        }

        /// <summary>
        /// Picks the world spin axis for IK moves from the gizmo's selected axes, working in the
        /// gizmo's local frame and then mapping the result through motionGismo.Matrix. A selected
        /// plane spins about its normal: (0,1) gives Z, (1,2) gives X and (2,0) gives Y.
        /// </summary>
        private Vector3 GetIKSpinAxis() {
            Vector3 result = Vector3.Zero;
            if (motionGismo != null && (Frame)motionGismo.selectedFrame != (Frame)null) {
                if (motionGismo.selectedAxisIndex1 != -1 && motionGismo.selectedAxisIndex2 != -1) {
                    if (motionGismo.selectedAxisIndex1 == 0 && motionGismo.selectedAxisIndex2 == 1) {
                        result = new Vector3(0f, 0f, 1f);
                    }
                    else if (motionGismo.selectedAxisIndex1 == 1 && motionGismo.selectedAxisIndex2 == 2) {
                        result = new Vector3(1f, 0f, 0f);
                    }
                    else if (motionGismo.selectedAxisIndex1 == 2 && motionGismo.selectedAxisIndex2 == 0) {
                        result = new Vector3(0f, 1f, 0f);
                    }
                }
                else {
                    // With one axis selected, the spin axis is whichever of the other two axes
                    // faces the camera more, measured by the absolute dot product with the view
                    // direction. For axis 0 with |dot| 0.9 on Y and 0.2 on Z, Y is chosen.
                    Vector3 vector = ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.vEyeLookAtPt - ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.vEyePt;
                    vector.Normalize();
                    Vector3 vector2 = Vector3.TransformNormal(new Vector3(1f, 0f, 0f), motionGismo.Matrix);
                    Vector3 vector3 = Vector3.TransformNormal(new Vector3(0f, 1f, 0f), motionGismo.Matrix);
                    Vector3 vector4 = Vector3.TransformNormal(new Vector3(0f, 0f, 1f), motionGismo.Matrix);
                    float num = Math.Abs(Vector3.Dot(vector, vector2));
                    float num2 = Math.Abs(Vector3.Dot(vector, vector3));
                    float num3 = Math.Abs(Vector3.Dot(vector, vector4));
                    if (motionGismo.selectedAxisIndex1 == 0) {
                        if (num2 > num3) {
                            result = new Vector3(0f, 1f, 0f);
                        }
                        else {
                            result = new Vector3(0f, 0f, 1f);
                        }
                    }
                    else if (motionGismo.selectedAxisIndex1 == 1) {
                        if (num > num3) {
                            result = new Vector3(1f, 0f, 0f);
                        }
                        else {
                            result = new Vector3(0f, 0f, 1f);
                        }
                    }
                    else if (motionGismo.selectedAxisIndex1 == 2) {
                        if (num > num2) {
                            result = new Vector3(1f, 0f, 0f);
                        }
                        else {
                            result = new Vector3(0f, 1f, 0f);
                        }
                    }
                }
            }
            result = Vector3.TransformNormal(result, motionGismo.Matrix);
            result.Normalize();
            return result;
        }

        /// <summary>
        /// Runs one move step over the affected frames and records how each frame's pivot distance
        /// changed. The distance is the length of the frame's local translation: (3,4,0) gives 5,
        /// and if it becomes (6,8,0) the increment is 5. Returns false for an empty list, when
        /// rigging has neither rig frames nor an end bone, or when a restore has no target.
        /// </summary>
        private bool MoveFramePivots(bool isForRestoring, ArrayList affectedFrames, bool usingInput) {
            if (affectedFrames.Count > 0) {
                float[] array = new float[affectedFrames.Count];
                for (int num = 0; num < affectedFrames.Count; num++) {
                    Vector3 v = Vector3.TransformCoordinate(Vector3.Zero, ((FrameDerived)affectedFrames[num]).TransformMatrixPrev);
                    array[num] = v.Length();
                    // With a curve character set, each frame's pivotLength is also set to its
                    // distance before the move.
                    if (curveCharacter != null && updatingOnCurveSurpressed) {
                        ((FrameDerived)affectedFrames[num]).designPurposeProperties.pivotLength = array[num];
                    }
                }
                if (!isForRestoring) {
                    // Rigging goes through MoveIKBones. Cascade and single both move the target
                    // through the gizmo, and nailing stays disabled on the target until mouse-up.
                    if (method == Methods.rigging) {
                        if (!candoRigging && (Frame)IKEndFrame == (Frame)null) {
                            return false;
                        }
                        MoveIKBones(usingInput);
                    }
                    else {
                        MoveSingleBone(targetFrame, throuGismo: true, usingInput);
                        targetFrame.designPurposeProperties.nailingDisabled = true;
                        changed = true;
                    }
                }
                else if (modelDesigner.CurrentOperation == this) {
                    if ((Frame)targetFrame != (Frame)null) {
                        MoveSingleBone(targetFrame, throuGismo: false, usingInput: false);
                    }
                    else {
                        return false;
                    }
                }
                else {
                    if (!isInRestoreAllFramesMode) {
                        return false;
                    }
                    foreach (FrameDerived item in affectedFrames) {
                        Matrix transformMatrixPrev = item.TransformMatrixPrev;
                        Matrix transformationMatrix = ((Frame)item).TransformationMatrix;
                        transformMatrixPrev.M41 = transformationMatrix.M41;
                        transformMatrixPrev.M42 = transformationMatrix.M42;
                        transformMatrixPrev.M43 = transformationMatrix.M43;
                        item.TransformMatrixPrev = transformMatrixPrev;
                    }
                    ((BasicVisibleObject)modelDesigner.SelectedCharacter).UpdateFrameMatrices();
                }
                // The increment is stored only while the pin info below is regenerated and is
                // reset to zero before returning.
                for (int num2 = 0; num2 < affectedFrames.Count; num2++) {
                    Vector3 v2 = Vector3.TransformCoordinate(Vector3.Zero, ((FrameDerived)affectedFrames[num2]).TransformMatrixPrev);
                    ((FrameDerived)affectedFrames[num2]).designPurposeProperties.pivotLengthIncreament = v2.Length() - array[num2];
                }
                // When the target is itself the effective pin frame, the pin info is regenerated
                // for the current time so that it follows the moved pin.
                if ((Frame)targetFrame != (Frame)null) {
                    FrameDerived frameDerived = FindCurrentEffectivePinFrame(targetFrame.character);
                    if ((Frame)frameDerived == (Frame)targetFrame) {
                        BoneAction.GeneratePinFrameInfo(targetFrame.character.boneAction, frameDerived, graphicWindow.timeScaler.currentScaleNum);
                    }
                }
                modifiedFrames = affectedFrames;
                for (int num3 = 0; num3 < affectedFrames.Count; num3++) {
                    ((FrameDerived)affectedFrames[num3]).designPurposeProperties.pivotLengthIncreament = 0f;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the list of frames a move touches, depending on the method. Cascade takes the
        /// bones from the cascade search along the selected gizmo axis, unless the target is the
        /// pin frame. Rigging takes the extended chain or the rig frames. Otherwise the gizmo's
        /// acting frame is used, plus its free children. Returns an empty list when there is no
        /// target.
        /// </summary>
        private ArrayList FindAffectedFrames() {
            ArrayList arrayList = new ArrayList();
            if ((Frame)targetFrame != (Frame)null) {
                if (method == Methods.cascade && (Frame)targetFrame != (Frame)FindCurrentEffectivePinFrame(targetFrame.character)) {
                    arrayList = ShowCascadeRotationIndication_Static(targetFrame, motionGismo.actingFrame, motionGismo.selectedAxisIndex1, FindCurrentEffectivePinFrame(modelDesigner.SelectedCharacter), forRotation: false, changeFrameColor: false);
                }
                else {
                    if (method == Methods.rigging && (candoRigging || (Frame)IKEndFrame != (Frame)null)) {
                        if ((Frame)IKEndFrame != (Frame)null) {
                            if (normalIKChainFrames != null) {
                                foreach (FrameDerived normalIKChainFrame in normalIKChainFrames) {
                                    arrayList.Add(normalIKChainFrame);
                                }
                            }
                            if (inverseIKChainFrames != null) {
                                foreach (FrameDerived inverseIKChainFrame in inverseIKChainFrames) {
                                    arrayList.Add(inverseIKChainFrame);
                                }
                            }
                            // With the target nailed or half-free children on, the target's
                            // orientation is held. Its direct child bones are added when there is
                            // an inverse chain and no cross frame; otherwise the target itself is
                            // added.
                            if ((targetFrame.currentMarkStep != null && targetFrame.currentMarkStep.isNailed) || modelDesigner.mainForm.moveBoneControl.HalfFreeChild) {
                                if (inverseIKChainFrames != null && inverseIKChainFrames.Count > 0 && (Frame)IKCrossFrame == (Frame)null) {
                                    FrameDerived[] array = FrameDerived.FindDirectChildBoneFrames(targetFrame, true);
                                    foreach (FrameDerived item in array) {
                                        if (!arrayList.Contains(item)) {
                                            arrayList.Add(item);
                                        }
                                    }
                                }
                                else {
                                    arrayList.Add(targetFrame);
                                }
                            }
                        }
                        else if (isCenterBoneOffSetRigging) {
                            // Center-offset rig: a nailed control frame or half-free children adds
                            // every rig frame, the control frame and the target's direct child
                            // bones; otherwise only the slave and fixed frames move.
                            if ((controlRigFrame.currentMarkStep != null && controlRigFrame.currentMarkStep.isNailed) || modelDesigner.mainForm.moveBoneControl.HalfFreeChild) {
                                if (createKeysForAllIKFrames) {
                                    arrayList.Add(slaveRigFrame);
                                    arrayList.Add(fixedRigFrame);
                                    arrayList.Add(masterRigFrame);
                                }
                                arrayList.Add(controlRigFrame);
                                FrameDerived[] array2 = FrameDerived.FindDirectChildBoneFrames(targetFrame, true);
                                foreach (FrameDerived item2 in array2) {
                                    if (!arrayList.Contains(item2)) {
                                        arrayList.Add(item2);
                                    }
                                }
                            }
                            else {
                                arrayList.Add(slaveRigFrame);
                                arrayList.Add(fixedRigFrame);
                            }
                        }
                        else if ((controlRigFrame.currentMarkStep != null && controlRigFrame.currentMarkStep.isNailed) || modelDesigner.mainForm.moveBoneControl.HalfFreeChild) {
                            // Plain rig: the same choice, without the fixed frame and without the
                            // child bones.
                            if (createKeysForAllIKFrames) {
                                arrayList.Add(slaveRigFrame);
                                arrayList.Add(masterRigFrame);
                            }
                            arrayList.Add(controlRigFrame);
                        }
                        else {
                            arrayList.Add(slaveRigFrame);
                            arrayList.Add(masterRigFrame);
                        }
                    }
                    else {
                        // Single style and cascade on the pin frame: the gizmo's acting frame,
                        // plus, with free children, the target's direct child bones.
                        arrayList.Add(motionGismo.actingFrame);
                        FrameDerived[] array3 = FrameDerived.FindDirectChildBoneFrames(targetFrame, true);
                        ArrayList arrayList2 = new ArrayList();
                        if (modelDesigner.mainForm.moveBoneControl.FreeChild) {
                            if (array3.Length != 0) {
                                for (int k = 0; k < array3.Length; k++) {
                                    FrameDerived value = array3[k];
                                    arrayList2.Add(value);
                                }
                            }
                            // The target is added only when the pinned frame lies beneath it and
                            // is neither the target nor the acting frame.
                            if (FrameDerived.Contains(targetFrame, motionGismo.pinnedFrame) && (Frame)targetFrame != (Frame)motionGismo.pinnedFrame && (Frame)targetFrame != (Frame)motionGismo.actingFrame) {
                                arrayList2.Add(targetFrame);
                            }
                        }
                        foreach (object item3 in arrayList2) {
                            arrayList.Add(item3);
                        }
                    }
                }
                // A nailed target or half-free children always includes the target exactly once,
                // whatever the method.
                if ((targetFrame.currentMarkStep != null && targetFrame.currentMarkStep.isNailed) || modelDesigner.mainForm.moveBoneControl.HalfFreeChild) {
                    bool flag = false;
                    foreach (object item4 in arrayList) {
                        if ((Frame)(FrameDerived)item4 == (Frame)targetFrame) {
                            flag = true;
                            break;
                        }
                    }
                    if (!flag) {
                        arrayList.Add(targetFrame);
                    }
                }
            }
            return arrayList;
        }

        /// <summary>
        /// Turns the move vector from typed input or the gizmo into an IK solve; a zero vector does
        /// nothing. Without an extended end bone it solves the rig found by Character.FindIKFrames.
        /// Otherwise one of the extended-chain solvers runs, the inversed one whenever the chain
        /// reaches down the pin frame's side.
        /// </summary>
        private void MoveIKBones(bool usingInput) {
            Vector3 vector;
            if (usingInput) {
                vector = vMoveInput;
            }
            else {
                vector = motionGismo.OnGismoMove(((AbstractGraphicWindow)graphicWindow).cursorClerk.GetCursorMovedScreenVector());
            }
            if (vector == Vector3.Zero) {
                return;
            }
            if ((Frame)IKEndFrame == (Frame)null) {
                Vector3 vector2 = Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix);
                Vector3 vector3 = vector2 + vector;
                // The local snapshot of the current pose is the fallback if the solve fails. The
                // drag-start pose in the field is restored first so that each mouse move solves
                // from that pose. The goal uses the position read before that restore, so it is
                // the current position plus this move.
                Pose pose = new Pose(targetFrame.character);
                if (this.pose != null) {
                    this.pose.Restore();
                }
                // With a nailed target or half-free children, the goal is a full matrix that keeps
                // the target's current orientation at the new translation; otherwise only the goal
                // position is passed. ikInfo is cleared afterwards in both cases.
                bool flag = (targetFrame.currentMarkStep != null && targetFrame.currentMarkStep.isNailed) || modelDesigner.mainForm.moveBoneControl.HalfFreeChild;
                Character.FindIKFrames(graphicWindow.timeScaler.currentScaleNum, targetFrame, modelDesigner.mainForm.moveBoneControl.HalfFreeChild);
                Character.DefineOriginalIKPlane(targetFrame, flag, new ReferenceVector3(vector2), new ReferenceVector3(vector3));
                bool num;
                if (flag) {
                    Matrix combinedTransformationMatrix = targetFrame.CombinedTransformationMatrix;
                    combinedTransformationMatrix.M41 = vector3.X;
                    combinedTransformationMatrix.M42 = vector3.Y;
                    combinedTransformationMatrix.M43 = vector3.Z;
                    num = Character.SetIKFramesPoses(targetFrame, new ReferenceMatrix(combinedTransformationMatrix), true);
                    ((BasicVisibleObject)targetFrame.character).UpdateFrameMatrices();
                    targetFrame.ikInfo = null;
                }
                else {
                    num = Character.SetIKFramesPoses_New(targetFrame, null, new ReferenceVector3(vector3), true);
                    targetFrame.ikInfo = null;
                }
                // A failed solve puts the pose back as it was on entry to this call, not as it was
                // at drag start.
                if (!num) {
                    pose.Restore();
                }
            }
            else if (inverseIKChainFrames == null || inverseIKChainFrames.Count == 0) {
                MoveExtendedIKChainNormal(vector);
            }
            else {
                // The inversed solver also keeps the pin frame in place through the root
                // transform.
                MoveExtendedIKChainInversed(vector);
            }
            // Rig frames get back the local translations saved at selection, so a solve changes
            // only their rotations.
            if ((Frame)masterRigFrame != (Frame)null) {
                masterRigFrame.transformPrev.M41 = masterRigFramePos.X;
                masterRigFrame.transformPrev.M42 = masterRigFramePos.Y;
                masterRigFrame.transformPrev.M43 = masterRigFramePos.Z;
            }
            if ((Frame)slaveRigFrame != (Frame)null) {
                slaveRigFrame.transformPrev.M41 = slaveRigFramePos.X;
                slaveRigFrame.transformPrev.M42 = slaveRigFramePos.Y;
                slaveRigFrame.transformPrev.M43 = slaveRigFramePos.Z;
            }
            if ((Frame)fixedRigFrame != (Frame)null) {
                fixedRigFrame.transformPrev.M41 = fixedRigFramePos.X;
                fixedRigFrame.transformPrev.M42 = fixedRigFramePos.Y;
                fixedRigFrame.transformPrev.M43 = fixedRigFramePos.Z;
            }
            if ((Frame)controlRigFrame != (Frame)null) {
                controlRigFrame.transformPrev.M41 = controlRigFramePos.X;
                controlRigFrame.transformPrev.M42 = controlRigFramePos.Y;
                controlRigFrame.transformPrev.M43 = controlRigFramePos.Z;
            }
            ((BasicVisibleObject)targetFrame.character).UpdateFrameMatrices();
            changed = true;
        }

        /// <summary>
        /// Rotates the joints above the target, its parent and further ancestors, so that the
        /// target moves by vMoved. The move is split into sub-steps. With num 10 and forceIK off,
        /// pass 0 is skipped and pass i aims at the goal minus vMoved·(9−i)/9, measured each time
        /// from where the target actually is, so pass 9 aims at the full goal.
        /// </summary>
        private void MoveExtendedIKChainNormal(Vector3 vMoved) {
            Vector3 vector = Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix) + vMoved;
            vMoved = vector - Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix);
            Hashtable hashtable = new Hashtable();
            ArrayList arrayList = new ArrayList();
            int num = 10;
            for (int i = 0; i < num; i++) {
                if (num > 1 && i == 0 && !forceIK) {
                    continue;
                }
                Vector3 vector2 = Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix);
                Vector3 v;
                // With forceIK all ten passes run, and each one adds a tenth of vMoved to the
                // current position.
                if (!forceIK) {
                    v = ((num <= 1) ? vector : (vector - vMoved * ((float)(num - 1 - i) / (float)(num - 1))));
                }
                else {
                    v = vector2 + vMoved * (1f / (float)num);
                }
                Vector3 vector3 = v - vector2;
                Vector3 vector4 = vector3;
                vector4.Normalize();
                Vector3 vector5;
                // A zero-length step cannot be normalized to unit length, so the remaining passes
                // stop.
                if (Math.Abs(1f - vector4.Length()) > 0.1f) {
                    vector4 = Vector3.Zero;
                    break;
                }
                // Builds an orthonormal frame whose Z axis is the step direction. The helper axis
                // is X or Y, whichever has the smaller component along the direction, which keeps
                // the cross product away from zero.
                Vector3 vector6 = vector4;
                Vector3 vector7;
                if (Math.Abs(vector6.X) < Math.Abs(vector6.Y)) {
                    vector7 = Vector3.Cross(new Vector3(1f, 0f, 0f), vector6);
                }
                else {
                    vector7 = Vector3.Cross(new Vector3(0f, 1f, 0f), vector6);
                }
                vector7.Normalize();
                vector5 = Vector3.Cross(vector6, vector7);
                Matrix matrix = Matrix.Identity;
                matrix.M11 = vector7.X;
                matrix.M12 = vector7.Y;
                matrix.M13 = vector7.Z;
                matrix.M21 = vector5.X;
                matrix.M22 = vector5.Y;
                matrix.M23 = vector5.Z;
                matrix.M31 = vector6.X;
                matrix.M32 = vector6.Y;
                matrix.M33 = vector6.Z;
                matrix.M41 = vector2.X;
                matrix.M42 = vector2.Y;
                matrix.M43 = vector2.Z;
                // The inverse maps joint contributions into the step frame, where Z is progress
                // toward the goal and X and Y are sideways drift.
                Matrix matrix2 = Matrix.Invert(matrix);
                int num2 = 1;
                for (int j = 0; j < num2; j++) {
                    ArrayList arrayList2 = new ArrayList();
                    ArrayList arrayList3 = new ArrayList();
                    // The target and its combined matrix before rotating, used afterwards to
                    // restore the target's world orientation.
                    arrayList2.Add(targetFrame);
                    arrayList3.Add(targetFrame.CombinedTransformationMatrix);
                    float num3 = 0f;
                    Vector3 vector8 = Vector3.Zero;
                    Vector3 vector9 = Vector3.Zero;
                    Vector3 vector10 = Vector3.Zero;
                    float num4 = 0f;
                    float num5 = 0f;
                    float num6 = 0f;
                    int num7 = 0;
                    float num8 = 0f;
                    int num9 = 0;
                    bool flag = true;
                    Vector3 v2 = vector3;
                    // Each step k adds one joint: step 0 uses the target's parent, and step k uses
                    // the parent of chain frame k−1. Joints 0 and 1 feed v1 and v2, and later
                    // joints are added into the third sum.
                    for (int k = 0; k < normalIKChainFrames.Count; k++) {
                        FrameDerived frameDerived;
                        if (k == 0) {
                            frameDerived = targetFrame;
                        }
                        else {
                            frameDerived = (FrameDerived)normalIKChainFrames[k - 1];
                        }
                        // The joint list is filled only on the first pass that runs, i == 1 when
                        // num is above 1, and reused by later passes; the hashtable is refilled on
                        // every pass.
                        if ((num == 1 && i == 0) || (num > 1 && i == 1)) {
                            arrayList.Add(frameDerived.parentFrame);
                        }
                        bool isInversed = false;
                        FrameDerived bottomFrame = frameDerived;
                        FrameDerived parentFrame = frameDerived.parentFrame;
                        FrameDerived effectiveFrame = frameDerived.parentFrame;
                        ComputeIKArmRotation(num7, vector2, ref v2, matrix2, bottomFrame, parentFrame, hashtable, effectiveFrame, isInversed, ref flag, ref num9, ref num3, ref vector8, ref vector9, ref vector10, ref num4, ref num5, ref num6, out float localArmLength);
                        num8 += localArmLength;
                        num7++;
                    }
                    // r3 becomes the mean over the third and later joints.
                    num6 /= (float)num9;
                    float num10 = 1f;
                    float num11 = 1f;
                    float num12 = 1f;
                    // Weights k1 to k3 cancel the sideways drift; forceIK keeps all three at 1.
                    if (!forceIK) {
                        SolveIKRotationScale(new Vector2(vector8.X, vector8.Y), new Vector2(vector9.X, vector9.Y), new Vector2(vector10.X, vector10.Y), Math.Abs(vector8.Z), Math.Abs(vector9.Z), Math.Abs(vector10.Z), num4, num5, num6, out num10, out num11, out num12);
                    }
                    Vector3 vector12 = num10 * vector8 + num11 * vector9 + num12 * vector10;
                    // The rotations are applied only when the weighted contribution has a nonzero
                    // Z larger than 1% of its sideways length, so the joints mostly push toward
                    // the goal.
                    if (Math.Abs(vector12.Z) > 0f && Math.Abs(vector12.Z) / new Vector2(vector12.X, vector12.Y).Length() > 0.01f) {
                        // num13 becomes the step length over |Z|, so the summed progress along Z
                        // matches the step; the sign flip below makes it positive when Z is
                        // negative.
                        float num13 = vector3.Length() / vector12.Z;
                        if (!float.IsInfinity(num13)) {
                            if (vector12.Z < 0f) {
                                num13 = 0f - num13;
                            }
                            // The first loop finds the largest per-joint angle. Joint 0 uses k1,
                            // joint 1 uses k2 and the others k3, each times num13 and, without
                            // forceIK, times the joint's arm length and effect angle.
                            float num14 = 0f;
                            for (int num15 = arrayList.Count - 1; num15 > -1; num15--) {
                                float num16 = ((num15 != 0) ? ((num15 != 1) ? (num12 * num13) : (num11 * num13)) : (num10 * num13));
                                FrameDerived frameDerived4 = (FrameDerived)arrayList[num15];
                                FrameRotationAxisInfo frameRotationAxisInfo2 = (FrameRotationAxisInfo)hashtable[frameDerived4];
                                if (!forceIK) {
                                    num16 *= frameRotationAxisInfo2.localArmLength * frameRotationAxisInfo2.effectAngle;
                                }
                                if (Math.Abs(num16) > num14) {
                                    num14 = Math.Abs(num16);
                                }
                            }
                            float num17 = ((!forceIK) ? 0.15707964f : 0.15707964f);
                            // If the largest angle exceeds 0.15707964 radians, num13 is scaled so
                            // that the largest becomes exactly that limit. A largest angle of 0.3
                            // gives a factor of about 0.524, and all joints shrink by it.
                            if (num14 > num17) {
                                num13 *= num17 / num14;
                            }
                            // The second loop applies the angles from the farthest joint down to
                            // the target's parent. The rotation is about the joint's local spin
                            // axis, applied before its existing local matrix, and the result is
                            // passed through My3DUtil.CorrectMatrix.
                            for (int num18 = arrayList.Count - 1; num18 > -1; num18--) {
                                float num19 = ((num18 != 0) ? ((num18 != 1) ? (num12 * num13) : (num11 * num13)) : (num10 * num13));
                                FrameDerived frameDerived2 = (FrameDerived)arrayList[num18];
                                FrameRotationAxisInfo frameRotationAxisInfo = (FrameRotationAxisInfo)hashtable[frameDerived2];
                                if (!forceIK) {
                                    num19 *= frameRotationAxisInfo.localArmLength * frameRotationAxisInfo.effectAngle;
                                }
                                if (!forceIK) {
                                    // Without forceIK, each angle is clamped to the range from
                                    // −maxMinusAngle to maxPlusAngle.
                                    num19 = Math.Max(0f - frameRotationAxisInfo.maxMinusAngle, num19);
                                    num19 = Math.Min(frameRotationAxisInfo.maxPlusAngle, num19);
                                    // While no joint failed the 0.7 alignment test in
                                    // ComputeIKArmRotation, the magnitude is also limited to
                                    // maxPlusAngle.
                                    if (flag) {
                                        num19 = Math.Sign(num19) * Math.Min(frameRotationAxisInfo.maxPlusAngle, Math.Abs(num19));
                                    }
                                    // A frame whose handedness differs from its parent's has its
                                    // angle negated.
                                    if ((Frame)frameDerived2.parentFrame != (Frame)null && frameDerived2.isRightHanded != frameDerived2.parentFrame.isRightHanded) {
                                        num19 = 0f - num19;
                                    }
                                }
                                Matrix matrix3 = Matrix.RotationAxis(frameRotationAxisInfo.vSpin, num19) * frameDerived2.transformPrev;
                                frameDerived2.transformPrev = My3DUtil.CorrectMatrix(matrix3, frameDerived2.transformPrev);
                            }
                            ((BasicVisibleObject)targetFrame.character).UpdateFrameMatrices();
                            // A nailed target or half-free children keeps the target's world
                            // orientation: its local matrix is rebuilt from its saved combined
                            // matrix against its parent's new one, keeping the old local
                            // translation.
                            if ((targetFrame.currentMarkStep != null && targetFrame.currentMarkStep.isNailed) || modelDesigner.mainForm.moveBoneControl.HalfFreeChild) {
                                for (int num20 = 0; num20 < arrayList2.Count; num20++) {
                                    FrameDerived frameDerived3 = (FrameDerived)arrayList2[num20];
                                    Matrix matrix4 = (Matrix)arrayList3[num20];
                                    Vector3 vector13 = new Vector3(frameDerived3.TransformMatrixPrev.M41, frameDerived3.TransformMatrixPrev.M42, frameDerived3.TransformMatrixPrev.M43);
                                    frameDerived3.TransformMatrixPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(frameDerived3, matrix4, targetFrame.parentFrame.CombinedTransformationMatrix);
                                    frameDerived3.transformPrev.M41 = vector13.X;
                                    frameDerived3.transformPrev.M42 = vector13.Y;
                                    frameDerived3.transformPrev.M43 = vector13.Z;
                                }
                                ((BasicVisibleObject)targetFrame.character).UpdateFrameMatrices();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same sub-stepped solve as MoveExtendedIKChainNormal, extended with the inverse
        /// chain that runs from the branch point down toward the pin frame. Those joints swap pivot
        /// and arm end, so each frame itself pivots and its parent is the arm end, and they are
        /// flagged inversed. After the rotations, the root transform is rebuilt so the pin frame
        /// stays in place.
        /// </summary>
        private void MoveExtendedIKChainInversed(Vector3 vMoved) {
            Vector3 vector = Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix) + vMoved;
            vMoved = vector - Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix);
            Hashtable hashtable = new Hashtable();
            ArrayList arrayList = new ArrayList();
            int num = 10;
            for (int i = 0; i < num; i++) {
                if (num <= 1 || i != 0 || forceIK) {
                    Vector3 vector2 = Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix);
                    Vector3 v;
                    if (!forceIK) {
                        v = ((num <= 1) ? vector : (vector - vMoved * ((float)(num - 1 - i) / (float)(num - 1))));
                    }
                    else {
                        v = vector2 + vMoved * (1f / (float)num);
                    }
                    Vector3 vector3 = v - vector2;
                    Vector3 vector4 = vector3;
                    vector4.Normalize();
                    if (Math.Abs(1f - vector4.Length()) > 0.1f) {
                        vector4 = Vector3.Zero;
                        break;
                    }
                    Vector3 vector5 = vector4;
                    Vector3 vector6;
                    if (Math.Abs(vector5.X) < Math.Abs(vector5.Y)) {
                        vector6 = Vector3.Cross(new Vector3(1f, 0f, 0f), vector5);
                    }
                    else {
                        vector6 = Vector3.Cross(new Vector3(0f, 1f, 0f), vector5);
                    }
                    vector6.Normalize();
                    Vector3 vector7 = Vector3.Cross(vector5, vector6);
                    Matrix matrix = Matrix.Identity;
                    matrix.M11 = vector6.X;
                    matrix.M12 = vector6.Y;
                    matrix.M13 = vector6.Z;
                    matrix.M21 = vector7.X;
                    matrix.M22 = vector7.Y;
                    matrix.M23 = vector7.Z;
                    matrix.M31 = vector5.X;
                    matrix.M32 = vector5.Y;
                    matrix.M33 = vector5.Z;
                    matrix.M41 = vector2.X;
                    matrix.M42 = vector2.Y;
                    matrix.M43 = vector2.Z;
                    Matrix matrix2 = Matrix.Invert(matrix);
                    int num2 = 1;
                    for (int j = 0; j < num2; j++) {
                        // Base-space matrices of the pin frame and of the target before rotation.
                        // The first lets the pin be put back; the second keeps the target's
                        // orientation in the nailed case.
                        Matrix matrix3 = LanlaNor.FrameDerived.GetFrameCombineToBaseMarix(pinFrame);
                        Matrix frameCombineToBaseMarix = LanlaNor.FrameDerived.GetFrameCombineToBaseMarix(targetFrame);
                        ArrayList arrayList2 = new ArrayList();
                        ArrayList arrayList3 = new ArrayList();
                        arrayList2.Add(targetFrame);
                        arrayList3.Add(targetFrame.CombinedTransformationMatrix);
                        float num3 = 0f;
                        Vector3 vector8 = Vector3.Zero;
                        Vector3 vector9 = Vector3.Zero;
                        Vector3 vector10 = Vector3.Zero;
                        float num4 = 0f;
                        float num5 = 0f;
                        float num6 = 0f;
                        int num7 = 0;
                        float num8 = 0f;
                        int num9 = 0;
                        bool flag = true;
                        Vector3 v2 = vector3;
                        int num10 = 0;
                        num8 = 0f;
                        // The normal joints above the target come first, numbered from 0, so the
                        // inverse joints continue the numbering and fall into the second or third
                        // weight.
                        if (normalIKChainFrames != null) {
                            for (; num10 < normalIKChainFrames.Count; num10++) {
                                FrameDerived frameDerived;
                                if (num10 == 0) {
                                    frameDerived = targetFrame;
                                }
                                else {
                                    frameDerived = (FrameDerived)normalIKChainFrames[num10 - 1];
                                }
                                if ((num == 1 && i == 0) || (num > 1 && i == 1)) {
                                    arrayList.Add(frameDerived.parentFrame);
                                }
                                bool isInversed = false;
                                FrameDerived bottomFrame = frameDerived;
                                FrameDerived parentFrame = frameDerived.parentFrame;
                                FrameDerived effectiveFrame = frameDerived.parentFrame;
                                ComputeIKArmRotation(num7, vector2, ref v2, matrix2, bottomFrame, parentFrame, hashtable, effectiveFrame, isInversed, ref flag, ref num9, ref num3, ref vector8, ref vector9, ref vector10, ref num4, ref num5, ref num6, out float localArmLength);
                                num8 += localArmLength;
                                num7++;
                            }
                        }
                        // Each inverse frame is its own effective frame: its spin axis is stored
                        // in its own local space and the rotation is applied to its own matrix.
                        for (int k = 0; k < inverseIKChainFrames.Count; k++) {
                            FrameDerived frameDerived2 = (FrameDerived)inverseIKChainFrames[k];
                            if ((num == 1 && i == 0) || (num > 1 && i == 1)) {
                                arrayList.Add(frameDerived2);
                            }
                            bool isInversed2 = true;
                            FrameDerived bottomFrame2 = frameDerived2.parentFrame;
                            FrameDerived parentFrame2 = frameDerived2;
                            FrameDerived effectiveFrame2 = frameDerived2;
                            ComputeIKArmRotation(num7, vector2, ref v2, matrix2, bottomFrame2, parentFrame2, hashtable, effectiveFrame2, isInversed2, ref flag, ref num9, ref num3, ref vector8, ref vector9, ref vector10, ref num4, ref num5, ref num6, out float localArmLength);
                            num8 += localArmLength;
                            num7++;
                        }
                        num6 /= (float)num9;
                        float num11 = 1f;
                        float num12 = 1f;
                        float num13 = 1f;
                        if (!forceIK) {
                            SolveIKRotationScale(new Vector2(vector8.X, vector8.Y), new Vector2(vector9.X, vector9.Y), new Vector2(vector10.X, vector10.Y), Math.Abs(vector8.Z), Math.Abs(vector9.Z), Math.Abs(vector10.Z), num4, num5, num6, out num11, out num12, out num13);
                        }
                        Vector3 vector12 = num11 * vector8 + num12 * vector9 + num13 * vector10;
                        if (Math.Abs(vector12.Z) > 0f && Math.Abs(vector12.Z) / new Vector2(vector12.X, vector12.Y).Length() > 0.01f) {
                            float num14 = vector3.Length() / vector12.Z;
                            if (!float.IsInfinity(num14)) {
                                if (vector12.Z < 0f) {
                                    num14 = 0f - num14;
                                }
                                float num15 = 0f;
                                for (int num16 = arrayList.Count - 1; num16 > -1; num16--) {
                                    float num17 = ((num16 != 0) ? ((num16 != 1) ? (num13 * num14) : (num12 * num14)) : (num11 * num14));
                                    FrameDerived frameDerived3 = (FrameDerived)arrayList[num16];
                                    FrameRotationAxisInfo frameRotationAxisInfo = (FrameRotationAxisInfo)hashtable[frameDerived3];
                                    if (!forceIK) {
                                        num17 *= frameRotationAxisInfo.localArmLength * frameRotationAxisInfo.effectAngle;
                                    }
                                    if (Math.Abs(num17) > num15) {
                                        num15 = Math.Abs(num17);
                                    }
                                }
                                float num18 = ((!forceIK) ? 0.15707964f : 0.15707964f);
                                if (num15 > num18) {
                                    num14 *= num18 / num15;
                                }
                                for (int num19 = arrayList.Count - 1; num19 > -1; num19--) {
                                    float num20 = ((num19 != 0) ? ((num19 != 1) ? (num13 * num14) : (num12 * num14)) : (num11 * num14));
                                    FrameDerived frameDerived4 = (FrameDerived)arrayList[num19];
                                    FrameRotationAxisInfo frameRotationAxisInfo2 = (FrameRotationAxisInfo)hashtable[frameDerived4];
                                    Vector3 vSpin = frameRotationAxisInfo2.vSpin;
                                    if (!forceIK) {
                                        num20 *= frameRotationAxisInfo2.localArmLength * frameRotationAxisInfo2.effectAngle;
                                    }
                                    if (!forceIK) {
                                        num20 = Math.Max(0f - ((FrameRotationAxisInfo)hashtable[frameDerived4]).maxMinusAngle, num20);
                                        num20 = Math.Min(((FrameRotationAxisInfo)hashtable[frameDerived4]).maxPlusAngle, num20);
                                        if (flag) {
                                            num20 = Math.Sign(num20) * Math.Min(((FrameRotationAxisInfo)hashtable[frameDerived4]).maxPlusAngle, Math.Abs(num20));
                                        }
                                        if ((Frame)frameDerived4.parentFrame != (Frame)null && frameDerived4.isRightHanded != frameDerived4.parentFrame.isRightHanded) {
                                            num20 = 0f - num20;
                                        }
                                    }
                                    // Inverse-chain joints, whose pivot and arm end were swapped
                                    // when they were gathered, have their angle negated.
                                    if (frameRotationAxisInfo2.inversed) {
                                        num20 = 0f - num20;
                                    }
                                    Matrix matrix4 = Matrix.RotationAxis(vSpin, num20) * frameDerived4.transformPrev;
                                    frameDerived4.transformPrev = My3DUtil.CorrectMatrix(matrix4, frameDerived4.transformPrev);
                                }
                                // The root transform becomes the inverse of the pin frame's new
                                // root-relative matrix times its saved base-space matrix, so the
                                // pin frame returns to the base-space placement saved before
                                // rotating.
                                Matrix frameCombineToRootFrameMarix = LanlaNor.FrameDerived.GetFrameCombineToRootFrameMarix(pinFrame);
                                pinFrame.character.frameRoot.TransformMatrixPrev = Matrix.Invert(frameCombineToRootFrameMarix) * matrix3;
                                ((BasicVisibleObject)targetFrame.character).UpdateFrameMatrices();
                                if ((targetFrame.currentMarkStep != null && targetFrame.currentMarkStep.isNailed) || modelDesigner.mainForm.moveBoneControl.HalfFreeChild) {
                                    // Without a cross frame, the direct child bones' local
                                    // translations and world matrices are saved first. The target
                                    // then gets its pre-rotation base orientation at its new base
                                    // position by resetting the root.
                                    if ((Frame)IKCrossFrame == (Frame)null) {
                                        FrameDerived[] array = FrameDerived.FindDirectChildBoneFrames(targetFrame, true);
                                        Vector3[] array2 = null;
                                        Matrix[] array3 = null;
                                        if (array != null) {
                                            array2 = new Vector3[array.Length];
                                            array3 = new Matrix[array.Length];
                                            for (int l = 0; l < array.Length; l++) {
                                                array2[l] = new Vector3(array[l].transformPrev.M41, array[l].transformPrev.M42, array[l].transformPrev.M43);
                                                array3[l] = array[l].CombinedTransformationMatrix;
                                            }
                                        }
                                        FrameDerived frameDerived5 = ((FrameDerived)inverseIKChainFrames[0]).parentFrame;
                                        Vector3 v3 = Vector3.TransformCoordinate(Vector3.Zero, LanlaNor.FrameDerived.GetFrameCombineToBaseMarix(frameDerived5));
                                        Matrix frameCombineToBaseMarix2 = LanlaNor.FrameDerived.GetFrameCombineToBaseMarix(targetFrame);
                                        Matrix frameCombineToBaseMarix3 = frameCombineToBaseMarix;
                                        frameCombineToBaseMarix3.M41 = frameCombineToBaseMarix2.M41;
                                        frameCombineToBaseMarix3.M42 = frameCombineToBaseMarix2.M42;
                                        frameCombineToBaseMarix3.M43 = frameCombineToBaseMarix2.M43;
                                        Matrix frameCombineToRootFrameMarix2 = LanlaNor.FrameDerived.GetFrameCombineToRootFrameMarix(targetFrame);
                                        targetFrame.character.frameRoot.TransformMatrixPrev = Matrix.Invert(frameCombineToRootFrameMarix2) * frameCombineToBaseMarix3;
                                        Vector3 v4 = Vector3.TransformCoordinate(Vector3.Zero, LanlaNor.FrameDerived.GetFrameCombineToBaseMarix(frameDerived5));
                                        // The root is shifted by the difference, so the parent of
                                        // the first inverse frame returns to where it was before
                                        // the reset.
                                        targetFrame.character.frameRoot.transformPrev.M41 += v3.X - v4.X;
                                        targetFrame.character.frameRoot.transformPrev.M42 += v3.Y - v4.Y;
                                        targetFrame.character.frameRoot.transformPrev.M43 += v3.Z - v4.Z;
                                        targetFrame.character.UpdateFrameMatrices(targetFrame);
                                        // The child bones are re-derived to keep their saved world
                                        // matrices and their local translations.
                                        if (array != null) {
                                            for (int m = 0; m < array.Length; m++) {
                                                array[m].transformPrev = LanlaNor.FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(array[m], array3[m], targetFrame.CombinedTransformationMatrix);
                                                array[m].transformPrev.M41 = array2[m].X;
                                                array[m].transformPrev.M42 = array2[m].Y;
                                                array[m].transformPrev.M43 = array2[m].Z;
                                            }
                                            ((BasicVisibleObject)targetFrame.character).UpdateFrameMatrices();
                                        }
                                    }
                                    else {
                                        // With a cross frame, only the target's world orientation
                                        // is restored, as in the normal chain.
                                        for (int n = 0; n < arrayList2.Count; n++) {
                                            FrameDerived frameDerived6 = (FrameDerived)arrayList2[n];
                                            Matrix matrix5 = (Matrix)arrayList3[n];
                                            Vector3 vector13 = new Vector3(frameDerived6.TransformMatrixPrev.M41, frameDerived6.TransformMatrixPrev.M42, frameDerived6.TransformMatrixPrev.M43);
                                            frameDerived6.TransformMatrixPrev = LanlaNor.FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(frameDerived6, matrix5, targetFrame.parentFrame.CombinedTransformationMatrix);
                                            frameDerived6.transformPrev.M41 = vector13.X;
                                            frameDerived6.transformPrev.M42 = vector13.Y;
                                            frameDerived6.transformPrev.M43 = vector13.Z;
                                        }
                                        ((BasicVisibleObject)targetFrame.character).UpdateFrameMatrices();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Computes one joint's contribution to moving the end point vEndPt. The joint pivots at
        /// jointFrame's origin and its arm reaches pivotFrame's origin. The result goes into v1, v2
        /// or the running v3 according to IKLevel, with matching lever sums in r1 to r3, and the
        /// joint's rotation data is stored under effectiveFrame in frameRotationDirTable.
        /// </summary>
        private void ComputeIKArmRotation(int IKLevel, Vector3 vEndPt, ref Vector3 vMoveLocal, Matrix matMoveInvert, FrameDerived pivotFrame, FrameDerived jointFrame, Hashtable frameRotationDirTable, FrameDerived effectiveFrame, bool inversed, ref bool streching, ref int numThirdArm, ref float maxGain, ref Vector3 v1, ref Vector3 v2, ref Vector3 v3, ref float r1, ref float r2, ref float r3, out float localArmLength) {
            Vector3 vector = Vector3.TransformCoordinate(Vector3.Zero, jointFrame.CombinedTransformationMatrix);
            Vector3 vector2 = Vector3.TransformCoordinate(Vector3.Zero, pivotFrame.CombinedTransformationMatrix);
            Vector3 vector3 = vEndPt - vector;
            Vector3 v = vector2 - vector;
            float num = 0f;
            Vector3 vector4 = Vector3.Zero;
            Vector3 vector5 = Vector3.Zero;
            num = My3DUtil.GetAngleBetweenTwoVectors(vector2 - vector, vMoveLocal);
            // Angles are folded into the range 0 to π/2, so a move along the arm or against it
            // counts as parallel.
            if ((double)num > 1.5707963705062866) {
                num = Math.Abs((float)Math.PI - num);
            }
            // When the arm is within 0.009424778 radians of the move line, the spin axis comes
            // from the joint-to-end vector instead; if that is parallel as well, the axis is zero.
            if ((double)num < 0.009424778042692792) {
                float num2 = My3DUtil.GetAngleBetweenTwoVectors(vector3, vMoveLocal);
                if ((double)num2 > 1.5707963705062866) {
                    num2 = Math.Abs((float)Math.PI - num2);
                }
                if ((double)num2 < 0.009424778042692792) {
                    vector4 = Vector3.Zero;
                    vector5 = Vector3.Zero;
                }
                else {
                    vector4 = Vector3.Cross(vector3, vMoveLocal);
                    vector4.Normalize();
                    if (Math.Abs(1f - vector4.Length()) > 0.1f) {
                        vector4 = Vector3.Zero;
                    }
                    vector5 = Vector3.TransformNormal(vector4, Matrix.Invert(effectiveFrame.CombinedTransformationMatrix));
                }
            }
            else {
                vector4 = Vector3.Cross(vector2 - vector, vMoveLocal);
                vector4.Normalize();
                if (Math.Abs(1f - vector4.Length()) > 0.1f) {
                    vector4 = Vector3.Zero;
                }
                vector5 = Vector3.TransformNormal(vector4, Matrix.Invert(effectiveFrame.CombinedTransformationMatrix));
            }
            // The computed axis only supplies a sign: it is replaced by vIKSpinAxis or its
            // negation, whichever points the same way.
            if (vector4 != Vector3.Zero) {
                if (Vector3.Dot(vector4, vIKSpinAxis) < 0f) {
                    vector4 = -vIKSpinAxis;
                }
                else {
                    vector4 = vIKSpinAxis;
                }
            }
            // Spin axis in effectiveFrame's local space, stored as vSpin; it becomes zero if it
            // did not normalize.
            vector5 = Vector3.TransformNormal(vector4, Matrix.Invert(effectiveFrame.CombinedTransformationMatrix));
            vector5.Normalize();
            if (Math.Abs(1f - vector5.Length()) > 0.1f) {
                vector5 = Vector3.Zero;
            }
            // The arm with its component along the spin axis removed; its length is the joint's
            // effective lever arm, localArmLength.
            Vector3 vector6 = v - vector4 * Vector3.Dot(v, vector4);
            localArmLength = vector6.Length();
            Vector3 vector7 = vector6;
            vector7.Normalize();
            if (Math.Abs(1f - vector7.Length()) > 0.1f) {
                vector7 = Vector3.Zero;
            }
            // The move direction projected the same way. The angle between the projected arm and
            // the projected move becomes maxPlusAngle, the angle to the reversed move becomes
            // maxMinusAngle, and the first angle folded to at most π/2 becomes effectAngle.
            Vector3 vector8 = vMoveLocal - vector4 * Vector3.Dot(vMoveLocal, vector4);
            vector8.Normalize();
            if (Math.Abs(1f - vector8.Length()) > 0.1f) {
                vector8 = Vector3.Zero;
            }
            float angleBetweenTwoVectors = My3DUtil.GetAngleBetweenTwoVectors(vector7, vector8);
            float angleToReversedMove = My3DUtil.GetAngleBetweenTwoVectors(vector7, -vector8);
            // Any joint whose projected arm and projected move have a dot product below 0.7 clears
            // streching for the whole chain, which drops the extra magnitude clamp.
            if (!(vector7 == Vector3.Zero) && !(vector8 == Vector3.Zero) && Vector3.Dot(vector7, vector8) < 0.7f) {
                streching = false;
            }
            num = angleBetweenTwoVectors;
            if ((double)num > 1.5707963705062866) {
                num = Math.Abs((float)Math.PI - num);
            }
            // A degenerate arm gets a zero axis and zero limits, so its clamped angle is zero.
            if (vector7 == Vector3.Zero) {
                vector5 = Vector3.Zero;
                vector4 = Vector3.Zero;
                angleBetweenTwoVectors = 0f;
                angleToReversedMove = 0f;
            }
            frameRotationDirTable[effectiveFrame] = new FrameRotationAxisInfo(vector5, vector4, localArmLength, num, angleBetweenTwoVectors, angleToReversedMove, inversed);
            // Joint-to-end vector perpendicular to the axis. The axis crossed with it is the end
            // point's velocity per radian about this joint, weighted by lever arm times effect
            // angle unless forceIK is set.
            Vector3 vector9 = vector3 - vector4 * Vector3.Dot(vector3, vector4);
            Vector3 value;
            if (!forceIK) {
                value = localArmLength * num * Vector3.Cross(vector4, vector9);
            }
            else {
                value = Vector3.Cross(vector4, vector9);
            }
            // maxGain adds the distance the end can gain through this joint's rotation: the
            // perpendicular reach times (1 − cos angle).
            maxGain += vector9.Length() * (1f - (float)Math.Cos(angleBetweenTwoVectors));
            // TransformNormal ignores the translation of the step frame, so only direction and
            // length are mapped.
            value = Vector3.TransformNormal(value, matMoveInvert);
            // The first two joints get their own slots; all later joints are summed into v3 and
            // r3, and numThirdArm counts them for the caller's mean.
            if (IKLevel == 0) {
                v1 = value;
                r1 = localArmLength * num;
            }
            else if (IKLevel == 1) {
                v2 = value;
                r2 = localArmLength * num;
            }
            else {
                v3 += value;
                r3 += localArmLength * num;
                numThirdArm++;
            }
        }

        /// <summary>
        /// Finds weights k1, k2 and k3 that make the sideways (X,Y) parts of the three
        /// contributions cancel, leaving the combined move along the step frame's Z axis. The
        /// contribution with the largest ratio of |Z| to sideways length, the one already aimed
        /// best at the goal, keeps weight 1, and the others are solved to cancel its drift.
        /// </summary>
        private void SolveIKRotationScale(Vector2 v1, Vector2 v2, Vector2 v3, float vz1, float vz2, float vz3, float r1, float r2, float r3, out float k1, out float k2, out float k3) {
            k1 = 1f;
            k2 = 1f;
            k3 = 1f;
            float ratio1 = Math.Abs(vz1 / ((1f) * v1.Length()));
            float ratio2 = Math.Abs(vz2 / ((1f) * v2.Length()));
            float ratio3 = Math.Abs(vz3 / ((1f) * v3.Length()));
            float num = Math.Max(Math.Abs(v1.X), Math.Abs(v1.Y));
            float num2 = Math.Max(Math.Abs(v2.X), Math.Abs(v2.Y));
            float num3 = Math.Max(Math.Abs(v3.X), Math.Abs(v3.Y));
            float num4 = Math.Max(num, Math.Max(num2, num3));
            // Components under 0.1% of the largest sideways component are zeroed; with a largest
            // component of 5, the cut-off is 0.005.
            float num5 = 0.001f * num4;
            if (Math.Abs(v1.X) < num5) {
                v1.X = 0f;
            }
            if (Math.Abs(v1.Y) < num5) {
                v1.Y = 0f;
            }
            if (Math.Abs(v2.X) < num5) {
                v2.X = 0f;
            }
            if (Math.Abs(v2.Y) < num5) {
                v2.Y = 0f;
            }
            if (Math.Abs(v3.X) < num5) {
                v3.X = 0f;
            }
            if (Math.Abs(v3.Y) < num5) {
                v3.Y = 0f;
            }
            // Two contributions count as parallel when their angle, folded to at most π/2, is
            // under 0.03141593 radians.
            bool parallel12 = false;
            float angleBetweenTwoVectors = Math.Abs(My3DUtil.GetAngleBetweenTwoVectors(v1, v2));
            if (angleBetweenTwoVectors >= (float)Math.PI / 2f) {
                angleBetweenTwoVectors = (float)Math.PI - angleBetweenTwoVectors;
            }
            if (Math.Abs(angleBetweenTwoVectors) < 0.03141593f) {
                parallel12 = true;
            }
            bool parallel23 = false;
            float angleBetweenTwoVectors2 = Math.Abs(My3DUtil.GetAngleBetweenTwoVectors(v2, v3));
            if (angleBetweenTwoVectors2 >= (float)Math.PI / 2f) {
                angleBetweenTwoVectors2 = (float)Math.PI - angleBetweenTwoVectors2;
            }
            if (Math.Abs(angleBetweenTwoVectors2) < 0.03141593f) {
                parallel23 = true;
            }
            bool parallel31 = false;
            float angleBetweenTwoVectors3 = Math.Abs(My3DUtil.GetAngleBetweenTwoVectors(v3, v1));
            if (angleBetweenTwoVectors3 >= (float)Math.PI / 2f) {
                angleBetweenTwoVectors3 = (float)Math.PI - angleBetweenTwoVectors3;
            }
            if (Math.Abs(angleBetweenTwoVectors3) < 0.03141593f) {
                parallel31 = true;
            }
            // If all three have no sideways part, the weights stay 1.
            if (v1 == Vector2.Zero && v2 == Vector2.Zero && v3 == Vector2.Zero) {
                return;
            }
            if (v1 != Vector2.Zero && v2 != Vector2.Zero && v3 != Vector2.Zero) {
                // With all three nonzero, two parallel pairs imply the third pair is parallel too.
                if (parallel12 && parallel23) {
                    parallel31 = true;
                }
                if (parallel23 && parallel31) {
                    parallel12 = true;
                }
                if (parallel31 && parallel12) {
                    parallel23 = true;
                }
                // No pair parallel: the best-aimed term keeps 1 and the other two come from 2D
                // cross products, as in Cramer's rule. For v1 = (1,0), v2 = (0,1), v3 = (1,1) with
                // k1 = 1: k2 = (0·1 − 1·1)/(0·1 − 1·1) = 1, then k3 = −(1 + 0)/1 = −1, and (1,0) +
                // (0,1) − (1,1) = 0.
                if (!parallel12 && !parallel23 && !parallel31) {
                    if (ratio1 >= ratio2 && ratio1 >= ratio3) {
                        k1 = 1f;
                        k2 = (v1.Y * v3.X - v1.X * v3.Y) / (v2.X * v3.Y - v2.Y * v3.X);
                        // The last weight divides by v3's larger component, which keeps the
                        // divisor away from zero.
                        if (v3.X != 0f && Math.Abs(v3.X) >= Math.Abs(v3.Y)) {
                            k3 = (0f - (v1.X + k2 * v2.X)) / v3.X;
                        }
                        else {
                            k3 = (0f - (v1.Y + k2 * v2.Y)) / v3.Y;
                        }
                    }
                    else if (ratio2 >= ratio1 && ratio2 >= ratio3) {
                        k2 = 1f;
                        k1 = (v2.Y * v3.X - v2.X * v3.Y) / (v1.X * v3.Y - v1.Y * v3.X);
                        if (v3.X != 0f && Math.Abs(v3.X) >= Math.Abs(v3.Y)) {
                            k3 = (0f - (v2.X + k1 * v1.X)) / v3.X;
                        }
                        else {
                            k3 = (0f - (v2.Y + k1 * v1.Y)) / v3.Y;
                        }
                    }
                    else {
                        k3 = 1f;
                        k1 = (v3.Y * v2.X - v3.X * v2.Y) / (v1.X * v2.Y - v1.Y * v2.X);
                        if (v2.X != 0f && Math.Abs(v2.X) >= Math.Abs(v2.Y)) {
                            k2 = (0f - (v3.X + k1 * v1.X)) / v2.X;
                        }
                        else {
                            k2 = (0f - (v3.Y + k1 * v1.Y)) / v2.Y;
                        }
                    }
                }
                else if (parallel12 && parallel23 && parallel31) {
                    // All parallel: the two best-aimed terms keep 1, and the third is scaled to
                    // cancel their sum and negated when it points the same way. For v1 = (2,0), v2
                    // = (1,0), v3 = (3,0): k3 = 3/3 = 1, made −1, so 2 + 1 − 3 = 0.
                    if (ratio1 >= ratio2 && ratio1 >= ratio3) {
                        k1 = 1f;
                        if (ratio2 >= ratio3) {
                            k2 = 1f;
                            Vector2 vector = v1 + v2;
                            k3 = vector.Length() / v3.Length();
                            if (Vector2.Dot(vector, v3) >= 0f) {
                                k3 = 0f - k3;
                            }
                        }
                        else {
                            k3 = 1f;
                            Vector2 vector2 = v1 + v3;
                            k2 = vector2.Length() / v2.Length();
                            if (Vector2.Dot(vector2, v2) >= 0f) {
                                k2 = 0f - k2;
                            }
                        }
                    }
                    else if (ratio2 >= ratio1 && ratio2 >= ratio3) {
                        k2 = 1f;
                        if (ratio1 >= ratio3) {
                            k1 = 1f;
                            Vector2 vector3 = v1 + v2;
                            k3 = vector3.Length() / v3.Length();
                            if (Vector2.Dot(vector3, v3) >= 0f) {
                                k3 = 0f - k3;
                            }
                        }
                        else {
                            k3 = 1f;
                            Vector2 vector4 = v2 + v3;
                            k1 = vector4.Length() / v1.Length();
                            if (Vector2.Dot(vector4, v1) >= 0f) {
                                k1 = 0f - k1;
                            }
                        }
                    }
                    else {
                        k3 = 1f;
                        if (ratio1 >= ratio2) {
                            k1 = 1f;
                            Vector2 vector5 = v1 + v3;
                            k2 = vector5.Length() / v2.Length();
                            if (Vector2.Dot(vector5, v2) >= 0f) {
                                k2 = 0f - k2;
                            }
                        }
                        else {
                            k2 = 1f;
                            Vector2 vector6 = v2 + v3;
                            k1 = vector6.Length() / v1.Length();
                            if (Vector2.Dot(vector6, v1) >= 0f) {
                                k1 = 0f - k1;
                            }
                        }
                    }
                }
                else {
                    // Partly parallel: each weight is |Z| over sideways length, divided by the
                    // largest of the three, so the best-aimed term gets 1 and the others less. If
                    // any ratio is infinite, only those terms get 1 and the rest get 0.
                    k1 = Math.Abs(vz1 / v1.Length());
                    k2 = Math.Abs(vz2 / v2.Length());
                    k3 = Math.Abs(vz3 / v3.Length());
                    if (!float.IsInfinity(k1) && !float.IsInfinity(k2) && !float.IsInfinity(k3)) {
                        float num6 = Math.Max(k1, Math.Max(k2, k3));
                        k1 /= num6;
                        k2 /= num6;
                        k3 /= num6;
                    }
                    else {
                        k1 = (float.IsInfinity(k1) ? 1 : 0);
                        k2 = (float.IsInfinity(k2) ? 1 : 0);
                        k3 = (float.IsInfinity(k3) ? 1 : 0);
                    }
                }
            }
            else if (v1 == Vector2.Zero) {
                // One term without a sideways part keeps 1. The other two are balanced as in the
                // parallel case when they are parallel; otherwise every weight stays 1.
                k1 = 1f;
                if (v2 == Vector2.Zero) {
                    k2 = 1f;
                    k3 = 1f;
                }
                else if (v3 == Vector2.Zero) {
                    k2 = 1f;
                    k3 = 1f;
                }
                else if (parallel23) {
                    // The better-aimed of the pair keeps 1 and the other cancels it: v2 = (2,0)
                    // and v3 = (4,0) with ratio2 higher give k3 = 2/4 = 0.5, made −0.5, so 2 − 2 =
                    // 0.
                    if (ratio2 >= ratio3) {
                        k2 = 1f;
                        k3 = v2.Length() / v3.Length();
                        if (Vector2.Dot(v2, v3) >= 0f) {
                            k3 = 0f - k3;
                        }
                    }
                    else {
                        k3 = 1f;
                        k2 = v3.Length() / v2.Length();
                        if (Vector2.Dot(v2, v3) >= 0f) {
                            k2 = 0f - k2;
                        }
                    }
                }
                else {
                    k2 = 1f;
                    k3 = 1f;
                }
            }
            else if (v2 == Vector2.Zero) {
                // v2 has no sideways part, so v1 and v3 are balanced in the same way.
                k2 = 1f;
                if (v1 == Vector2.Zero) {
                    k1 = 1f;
                    k3 = 1f;
                }
                else if (v3 == Vector2.Zero) {
                    k1 = 1f;
                    k3 = 1f;
                }
                else if (parallel31) {
                    if (ratio3 >= ratio1) {
                        k3 = 1f;
                        k1 = v3.Length() / v1.Length();
                        if (Vector2.Dot(v1, v3) >= 0f) {
                            k1 = 0f - k1;
                        }
                    }
                    else {
                        k1 = 1f;
                        k3 = v1.Length() / v3.Length();
                        if (Vector2.Dot(v1, v3) >= 0f) {
                            k3 = 0f - k3;
                        }
                    }
                }
                else {
                    k1 = 1f;
                    k3 = 1f;
                }
            }
            else {
                // v3 has no sideways part, so v1 and v2 are balanced in the same way.
                k3 = 1f;
                if (v2 == Vector2.Zero) {
                    k2 = 1f;
                    k1 = 1f;
                }
                else if (v1 == Vector2.Zero) {
                    k2 = 1f;
                    k1 = 1f;
                }
                else if (parallel12) {
                    if (ratio1 >= ratio2) {
                        k1 = 1f;
                        k2 = v1.Length() / v2.Length();
                        if (Vector2.Dot(v1, v2) >= 0f) {
                            k2 = 0f - k2;
                        }
                    }
                    else {
                        k2 = 1f;
                        k1 = v2.Length() / v1.Length();
                        if (Vector2.Dot(v1, v2) >= 0f) {
                            k1 = 0f - k1;
                        }
                    }
                }
                else {
                    k2 = 1f;
                    k1 = 1f;
                }
            }
            // Division by a zero length or a zero denominator can give Infinity or NaN; such
            // weights become 0, which removes that term.
            if (float.IsInfinity(k1) || float.IsNaN(k1)) {
                k1 = 0f;
            }
            if (float.IsInfinity(k2) || float.IsNaN(k2)) {
                k2 = 0f;
            }
            if (float.IsInfinity(k3) || float.IsNaN(k3)) {
                k3 = 0f;
            }
        }

        /// <summary>
        /// Moves one frame, either through the gizmo or back to its animated translation. With free
        /// children on, the direct child bones keep their world matrices and the root transform is
        /// put back unless the moved frame is the root. The frame's local matrix is then recomputed
        /// from its new world matrix against its parent's world matrix from before the move.
        /// </summary>
        private void MoveSingleBone(FrameDerived chosenFrame, bool throuGismo, bool usingInput) {
            FrameDerived[] array = FrameDerived.FindDirectChildBoneFrames(chosenFrame, true);
            ArrayList arrayList = new ArrayList();
            if (array != null) {
                FrameDerived[] array2 = array;
                foreach (FrameDerived frameDerived in array2) {
                    arrayList.Add(frameDerived.CombinedTransformationMatrix);
                }
            }
            // Saved before the move: the root's local matrix and the parent's world matrix, which
            // is the identity for a root frame.
            Matrix transformMatrixPrev = chosenFrame.character.frameRoot.TransformMatrixPrev;
            Matrix identity = Matrix.Identity;
            if ((Frame)chosenFrame.parentFrame != (Frame)null) {
                identity = chosenFrame.parentFrame.CombinedTransformationMatrix;
            }
            if (throuGismo) {
                moveSingleBoneThroughGismo(usingInput);
            }
            else {
                MoveSingleBoneByRestore(chosenFrame);
            }
            ((BasicVisibleObject)chosenFrame.character).UpdateFrameMatrices();
            if (modelDesigner.mainForm.moveBoneControl.FreeChild) {
                if (arrayList.Count > 0) {
                    // The loop indexes array by position in arrayList, which was filled from array
                    // in the same order.
                    for (int j = 0; j < arrayList.Count; j++) {
                        FrameDerived frameDerived2 = array[j];
                        frameDerived2.TransformMatrixPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(frameDerived2, (Matrix)arrayList[j], frameDerived2.parentFrame.CombinedTransformationMatrix);
                    }
                }
                if ((Frame)chosenFrame != (Frame)chosenFrame.character.frameRoot) {
                    chosenFrame.character.frameRoot.TransformMatrixPrev = transformMatrixPrev;
                }
                if ((Frame)chosenFrame.parentFrame != (Frame)null) {
                    chosenFrame.TransformMatrixPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(chosenFrame, chosenFrame.CombinedTransformationMatrix, identity);
                }
                // A frame above the pinned frame needs a second matrix update after its own local
                // matrix was rewritten.
                if (FrameDerived.Contains(chosenFrame, motionGismo.pinnedFrame) && (Frame)chosenFrame != (Frame)motionGismo.pinnedFrame) {
                    ((BasicVisibleObject)chosenFrame.character).UpdateFrameMatrices();
                }
            }
        }

        /// <summary>
        /// Uses the typed vector, or converts the cursor's screen movement to a world vector, then
        /// lets the gizmo apply the move and refresh.
        /// </summary>
        private void moveSingleBoneThroughGismo(bool usingInput) {
            motionGismo.moveOnStaticAxis = moveOnStaticAxis;
            Vector3 vector;
            if (usingInput) {
                vector = vMoveInput;
            }
            else {
                vector = motionGismo.GetWorldSpaceMovedVector(((AbstractGraphicWindow)graphicWindow).cursorClerk.GetCursorMovedScreenVector());
            }
            motionGismo.OnWorldSpaceMoveNew(vector);
            motionGismo.canUpdate = true;
        }

        /// <summary>
        /// Copies the translation row of the frame's TransformationMatrix into its
        /// TransformMatrixPrev and keeps the rotation part unchanged.
        /// </summary>
        private void MoveSingleBoneByRestore(FrameDerived chosenFrame) {
            Matrix transformMatrixPrev = chosenFrame.TransformMatrixPrev;
            transformMatrixPrev.M41 = ((Frame)chosenFrame).TransformationMatrix.M41;
            transformMatrixPrev.M42 = ((Frame)chosenFrame).TransformationMatrix.M42;
            transformMatrixPrev.M43 = ((Frame)chosenFrame).TransformationMatrix.M43;
            chosenFrame.TransformMatrixPrev = transformMatrixPrev;
        }

        /// <summary>
        /// Entry point for selections made elsewhere; it acts like a full, non-indication
        /// selection.
        /// </summary>
        public void OnFrameSelected(FrameDerived frame) {
            SelectFrame(frame, indicationOnly: false);
        }

        /// <summary>
        /// Central selection routine. In S editing it toggles end or stop flags instead of
        /// selecting. Otherwise it rebuilds the method, chains, rig frames and highlights for
        /// frameToSelect. With indicationOnly it shows the highlights and then clears targetFrame,
        /// curveCharacter and the master and slave rig references, so hovering never leaves a
        /// selection behind.
        /// </summary>
        private void SelectFrame(FrameDerived frameToSelect, bool indicationOnly) {
            if (settingIKEndBones || settingCascadStopBones) {
                if ((Frame)targetFrame != (Frame)null) {
                    targetFrame.character.DeselecteScaleFrames(targetFrame.character.frameRoot, reRunDummyAction: false);
                    targetFrame.character.SelectFrame(null, null);
                }
                if ((Frame)prevSelectedFrame != (Frame)null) {
                    prevSelectedFrame.character.DeselecteScaleFrames(prevSelectedFrame.character.frameRoot, reRunDummyAction: false);
                    prevSelectedFrame.character.SelectFrame(null, null);
                }
                if (modelDesigner.SelectedCharacter != null) {
                    // A click on a bone of the selected character flips its isIKEndBone flag; then
                    // every end bone of that character is highlighted.
                    if (settingIKEndBones) {
                        if ((Frame)frameToSelect != (Frame)null && frameToSelect.character == modelDesigner.SelectedCharacter) {
                            frameToSelect.isIKEndBone = !frameToSelect.isIKEndBone;
                        }
                        foreach (FrameDerived allFrame in modelDesigner.SelectedCharacter.allFrames) {
                            if (allFrame.isIKEndBone) {
                                allFrame.designPurposeProperties.isSelectedForScaling = true;
                            }
                        }
                    }
                    else if (settingCascadStopBones && (Frame)targetFrame != (Frame)null) {
                        // Stop bones can be toggled only within the extended cascade set of the
                        // current target, and never on the gizmo's acting frame or the target
                        // itself; the cascade highlight is redrawn afterwards. Nothing happens
                        // while the target is the pin frame.
                        FrameDerived frameDerived = FindCurrentEffectivePinFrame(targetFrame.character);
                        if ((Frame)targetFrame != (Frame)frameDerived) {
                            if ((Frame)frameToSelect != (Frame)null) {
                                if (ShowCascadeRotationIndication_Static(targetFrame, motionGismo.actingFrame, -1, FindCurrentEffectivePinFrame(targetFrame.character), forRotation: false, changeFrameColor: false, extended: true).Contains(frameToSelect)) {
                                    frameToSelect.isCascadStopBone = !frameToSelect.isCascadStopBone;
                                }
                                if ((Frame)frameToSelect == (Frame)motionGismo.actingFrame) {
                                    frameToSelect.isCascadStopBone = false;
                                }
                                if ((Frame)frameToSelect == (Frame)targetFrame) {
                                    frameToSelect.isCascadStopBone = false;
                                }
                            }
                            ShowCascadeRotationIndication_Static(targetFrame, motionGismo.actingFrame, -1, frameDerived, forRotation: false, changeFrameColor: true);
                        }
                    }
                }
            }
            else {
                // The rebuild runs for indications, for a new frame and for null. Fully
                // reselecting the same frame only publishes it again.
                if (indicationOnly || (Frame)targetFrame != (Frame)frameToSelect || (Frame)frameToSelect == (Frame)null) {
                    IKEndFrame = null;
                    IKCrossFrame = null;
                    pinFrame = null;
                    normalIKChainFrames = null;
                    inverseIKChainFrames = null;
                    // Rig frame references survive only when the frame is unchanged, as in an
                    // indication on the current target.
                    if ((Frame)targetFrame != (Frame)frameToSelect) {
                        masterRigFrame = null;
                        slaveRigFrame = null;
                        fixedRigFrame = null;
                        controlRigFrame = null;
                    }
                    method = Methods.single;
                    if ((Frame)prevSelectedFrame != (Frame)null) {
                        prevSelectedFrame.character.DeselecteScaleFrames(prevSelectedFrame.character.frameRoot, reRunDummyAction: false);
                    }
                    if ((Frame)targetFrame != (Frame)null) {
                        targetFrame.character.DeselecteScaleFrames(targetFrame.character.frameRoot, reRunDummyAction: false);
                        targetFrame.character.SelectFrame(null, null);
                    }
                    targetFrame = frameToSelect;
                    if ((Frame)targetFrame != (Frame)null) {
                        targetFrame.character.SelectFrame(targetFrame, null);
                    }
                    // A curve lead frame is only highlighted; its moves run along the curve in
                    // OnMouseMove.
                    if (movingAttachingToCurveFrame) {
                        targetFrame.designPurposeProperties.isSelectedForScaling = true;
                    }
                    else if ((Frame)targetFrame != (Frame)null) {
                        if (modelDesigner.mainForm.moveBoneControl.CascadeStyle) {
                            if (!indicationOnly) {
                                method = Methods.cascade;
                                ShowCascadeRotationIndication_Static(targetFrame, motionGismo.actingFrame, motionGismo.selectedAxisIndex1, FindCurrentEffectivePinFrame(targetFrame.character), forRotation: false, changeFrameColor: true);
                            }
                            targetFrame.designPurposeProperties.isSelectedForScaling = true;
                        }
                        else if (modelDesigner.mainForm.moveBoneControl.SingleBoneStyle) {
                            if (!indicationOnly) {
                                method = Methods.single;
                            }
                            targetFrame.designPurposeProperties.isSelectedForScaling = true;
                        }
                        else {
                            // Shift forces IK sub-steps with equal weights; Ctrl discards the
                            // extended chain so that the rig search is used instead.
                            forceIK = modelDesigner.mainForm.Key_Shift_Down;
                            FindIKEndFrame(frameToSelect, out IKEndFrame, out IKCrossFrame, out pinFrame, out normalIKChainFrames, out inverseIKChainFrames);
                            if (modelDesigner.mainForm.Key_Ctrl_Down) {
                                IKEndFrame = null;
                                IKCrossFrame = null;
                                pinFrame = null;
                                normalIKChainFrames = null;
                                inverseIKChainFrames = null;
                            }
                            // Without an extended chain, rig frames are searched, and their local
                            // translations are saved for MoveIKBones to restore. The target is
                            // highlighted only for center-offset rigs that are not nailed.
                            if ((Frame)IKEndFrame == (Frame)null) {
                                candoRigging = FindRiggingFrames(targetFrame);
                                if (candoRigging) {
                                    if (!indicationOnly) {
                                        method = Methods.rigging;
                                    }
                                    if ((Frame)masterRigFrame != (Frame)null) {
                                        masterRigFramePos = new Vector3(masterRigFrame.TransformMatrixPrev.M41, masterRigFrame.TransformMatrixPrev.M42, masterRigFrame.TransformMatrixPrev.M43);
                                    }
                                    if ((Frame)slaveRigFrame != (Frame)null) {
                                        slaveRigFramePos = new Vector3(slaveRigFrame.TransformMatrixPrev.M41, slaveRigFrame.TransformMatrixPrev.M42, slaveRigFrame.TransformMatrixPrev.M43);
                                    }
                                    if ((Frame)fixedRigFrame != (Frame)null) {
                                        fixedRigFramePos = new Vector3(fixedRigFrame.TransformMatrixPrev.M41, fixedRigFrame.TransformMatrixPrev.M42, fixedRigFrame.TransformMatrixPrev.M43);
                                    }
                                    if ((Frame)controlRigFrame != (Frame)null) {
                                        controlRigFramePos = new Vector3(controlRigFrame.TransformMatrixPrev.M41, controlRigFrame.TransformMatrixPrev.M42, controlRigFrame.TransformMatrixPrev.M43);
                                    }
                                    if (!animationRefreshed) {
                                        animationRefreshed = true;
                                    }
                                    masterRigFrame.designPurposeProperties.isSelectedForScaling = true;
                                    slaveRigFrame.designPurposeProperties.isSelectedForScaling = true;
                                    if ((controlRigFrame.currentMarkStep != null && controlRigFrame.currentMarkStep.isNailed) || modelDesigner.mainForm.moveBoneControl.HalfFreeChild) {
                                        controlRigFrame.designPurposeProperties.isSelectedForScaling = true;
                                    }
                                    if (isCenterBoneOffSetRigging && !TargetFrameDirConstraint) {
                                        targetFrame.designPurposeProperties.isSelectedForScaling = true;
                                    }
                                    else {
                                        targetFrame.designPurposeProperties.isSelectedForScaling = false;
                                    }
                                }
                                else {
                                    if (!indicationOnly) {
                                        method = Methods.single;
                                    }
                                    targetFrame.designPurposeProperties.isSelectedForScaling = true;
                                }
                            }
                            else {
                                // Extended chain: the rig references are dropped and the chain
                                // frames are highlighted, except the last inverse entry, which is
                                // the end frame. With a nailed target and no cross frame, the
                                // branch-point frame is highlighted as well.
                                if (!indicationOnly) {
                                    method = Methods.rigging;
                                }
                                masterRigFrame = null;
                                slaveRigFrame = null;
                                fixedRigFrame = null;
                                controlRigFrame = null;
                                candoRigging = false;
                                if (normalIKChainFrames != null) {
                                    foreach (object normalIKChainFrame in normalIKChainFrames) {
                                        ((FrameDerived)normalIKChainFrame).designPurposeProperties.isSelectedForScaling = true;
                                    }
                                }
                                if (inverseIKChainFrames != null && inverseIKChainFrames.Count > 0) {
                                    foreach (object inverseIKChainFrame in inverseIKChainFrames) {
                                        ((FrameDerived)inverseIKChainFrame).designPurposeProperties.isSelectedForScaling = true;
                                    }
                                    ((FrameDerived)inverseIKChainFrames[inverseIKChainFrames.Count - 1]).designPurposeProperties.isSelectedForScaling = false;
                                    if (TargetFrameDirConstraint && (Frame)IKCrossFrame == (Frame)null) {
                                        ((FrameDerived)inverseIKChainFrames[0]).parentFrame.designPurposeProperties.isSelectedForScaling = true;
                                    }
                                }
                                targetFrame.designPurposeProperties.isSelectedForScaling = false;
                            }
                        }
                    }
                }
                if (indicationOnly) {
                    targetFrame = null;
                    curveCharacter = null;
                    masterRigFrame = null;
                    slaveRigFrame = null;
                }
                else {
                    // A full selection is published as the designer's selected frame.
                    modelDesigner.SelectedFrame = frameToSelect;
                }
            }
            UpdateView();
        }

        /// <summary>
        /// Fills the four rig frame fields and isCenterBoneOffSetRigging from
        /// Character.FindIKFrames at the current time, honouring half-free children, and returns
        /// whether rigging is possible.
        /// </summary>
        private bool FindRiggingFrames(FrameDerived underCursorFrame) {
            return Character.FindIKFrames(graphicWindow.timeScaler.currentScaleNum, underCursorFrame, modelDesigner.mainForm.moveBoneControl.HalfFreeChild, out masterRigFrame, out slaveRigFrame, out fixedRigFrame, out controlRigFrame, out isCenterBoneOffSetRigging);
        }

        /// <summary>
        /// Searches for an extended IK chain from frame toward a bone flagged isIKEndBone, around
        /// the pin frame in effect at the current time. Both chain lists end up null when no end
        /// bone is found.
        /// </summary>
        private void FindIKEndFrame(FrameDerived frame, out FrameDerived endFrame, out FrameDerived crossFrame, out FrameDerived currentPinFrame, out ArrayList normalChainFrames, out ArrayList inverseChainFrames) {
            endFrame = null;
            crossFrame = null;
            normalChainFrames = new ArrayList();
            inverseChainFrames = new ArrayList();
            currentPinFrame = frame.character.GetEffectivePinFrame(graphicWindow.timeScaler.currentScaleNum);
            if ((Frame)frame != (Frame)null && (Frame)frame != (Frame)currentPinFrame) {
                FrameDerived frameDerived = null;
                int num = 0;
                // If frame is an ancestor of the pin frame and has child bones, the branch point
                // is frame itself, or with a nailed target the child of frame on the path to the
                // pin.
                if ((Frame)currentPinFrame != (Frame)null && (Frame)currentPinFrame.parentFrame != (Frame)null && FrameDerived.FindDirectChildBoneFrames(frame, false) != null) {
                    for (FrameDerived parentFrame = currentPinFrame; (Frame)parentFrame.parentFrame != (Frame)null; parentFrame = parentFrame.parentFrame) {
                        if ((Frame)parentFrame.parentFrame == (Frame)frame) {
                            frameDerived = ((!TargetFrameDirConstraint) ? frame : parentFrame);
                            break;
                        }
                    }
                }
                if ((Frame)frameDerived == (Frame)null) {
                    // Otherwise the walk goes up from frame, adding each parent to
                    // normalChainFrames. It stops at a parent that has several child bones and is
                    // also an ancestor of the pin, which becomes the cross frame, at a flagged end
                    // bone, at the pin, or at the root.
                    for (FrameDerived frameDerived2 = frame; (Frame)frameDerived2.parentFrame != (Frame)null && (Frame)frameDerived2.parentFrame != (Frame)currentPinFrame; frameDerived2 = frameDerived2.parentFrame) {
                        if ((Frame)currentPinFrame != (Frame)null && (Frame)currentPinFrame.parentFrame != (Frame)null) {
                            FrameDerived[] array = FrameDerived.FindDirectChildBoneFrames(frameDerived2.parentFrame, false);
                            if (array != null && array.Length > 1) {
                                for (FrameDerived parentFrame2 = currentPinFrame; (Frame)parentFrame2.parentFrame != (Frame)null; parentFrame2 = parentFrame2.parentFrame) {
                                    if ((Frame)parentFrame2.parentFrame == (Frame)frameDerived2.parentFrame) {
                                        frameDerived = (crossFrame = frameDerived2.parentFrame);
                                        break;
                                    }
                                }
                            }
                        }
                        if ((Frame)frameDerived != (Frame)null) {
                            break;
                        }
                        // An end bone counts only after at least two frames were collected. For
                        // frame → P1 → P2 → P3 with P3 flagged, the chain is P1, P2, P3 with end
                        // P3; with P2 flagged after only P1, there is no chain.
                        if (frameDerived2.parentFrame.isIKEndBone) {
                            if (num <= 1) {
                                break;
                            }
                            endFrame = frameDerived2.parentFrame;
                            normalChainFrames.Add(frameDerived2.parentFrame);
                            break;
                        }
                        normalChainFrames.Add(frameDerived2.parentFrame);
                        num++;
                    }
                }
                // From the branch point, the path to the pin is collected upward from the pin and
                // then walked downward into inverseChainFrames.
                if ((Frame)frameDerived != (Frame)null) {
                    ArrayList arrayList = new ArrayList();
                    for (FrameDerived frameDerived3 = currentPinFrame; (Frame)frameDerived3.parentFrame != (Frame)null; frameDerived3 = frameDerived3.parentFrame) {
                        arrayList.Add(frameDerived3);
                        if ((Frame)frameDerived3.parentFrame == (Frame)frameDerived) {
                            break;
                        }
                    }
                    for (int num2 = arrayList.Count - 1; num2 > -1; num2--) {
                        FrameDerived frameDerived4 = (FrameDerived)arrayList[num2];
                        inverseChainFrames.Add(frameDerived4);
                        num++;
                        // A flagged bone on that path ends the chain at the next frame toward the
                        // pin, provided more than two frames were counted overall and the flagged
                        // frame is not the pin itself.
                        if (frameDerived4.isIKEndBone) {
                            if (num <= 2 || num2 <= 0) {
                                break;
                            }
                            endFrame = (FrameDerived)arrayList[num2 - 1];
                            inverseChainFrames.Add(endFrame);
                            break;
                        }
                    }
                }
            }
            if ((Frame)endFrame == (Frame)null) {
                normalChainFrames = null;
                inverseChainFrames = null;
            }
        }

        /// <summary>
        /// Called on each update. When the time position changed since the last call and no
        /// animation is playing, the selection is rebuilt and the lead frame of the selected
        /// character's curve attachment is highlighted. The gizmo is then placed on the curve point
        /// for a curve lead frame, or on the target with the pin flags set. With no target, the
        /// gizmo is reset and the designer's selection cleared.
        /// </summary>
        public override void Update() {
            if (graphicWindow.isPlayingAnimation) {
                updateTimeFromStepSave = -1;
            }
            else if (updateTimeFromStepSave != graphicWindow.timeScaler.currentScaleNum) {
                UpdateMethod();
                if ((Frame)highlightedCurveAttchingLeadFrame != (Frame)null) {
                    highlightedCurveAttchingLeadFrame.designPurposeProperties.isSelectedForScalingHighlight = false;
                    highlightedCurveAttchingLeadFrame = null;
                }
                if (modelDesigner.SelectedCharacter != null && BoneAction.IsAttachingToCurveCharacter(modelDesigner.SelectedCharacter, graphicWindow.timeScaler.currentScaleNum, out CurveCharacter character, out FrameDerived[] outFrames)) {
                    highlightedCurveAttchingLeadFrame = outFrames[0];
                    highlightedCurveAttchingLeadFrame.designPurposeProperties.isSelectedForScalingHighlight = true;
                }
            }
            if ((Frame)targetFrame != (Frame)null) {
                if (movingAttachingToCurveFrame) {
                    // The gizmo sits at the curve point, rotated so its X axis follows the curve
                    // direction. The rotation axis is X crossed with the direction and the angle
                    // is the one between them; when the direction is parallel to X the cross
                    // product is zero and no rotation is added.
                    curveCharacter.GetPoint(0, targetFrame.curveAttachingPosition, isBoneSpacePoint: true, out Vector3 vector, out Vector3 direction);
                    Matrix matrix = Matrix.Translation(vector);
                    Vector3 vector2 = Vector3.Cross(new Vector3(1f, 0f, 0f), direction);
                    if (vector2 != Vector3.Zero) {
                        float angleBetweenTwoVectors = My3DUtil.GetAngleBetweenTwoVectors(new Vector3(1f, 0f, 0f), direction);
                        matrix = Matrix.RotationAxis(vector2, angleBetweenTwoVectors) * matrix;
                    }
                    motionGismo.Update(matrix, targetFrame.character == ((AbstractGraphicWindow)graphicWindow).GetCamera(((AbstractGraphicWindow)graphicWindow).SelectedPresentTargetIndex));
                }
                else {
                    // If the pin frame is the target or lies beneath it, the root is affected.
                    // When the pin lies strictly beneath, the acting frame becomes the target's
                    // child whose subtree holds the pin, found by walking the children's sibling
                    // list.
                    FrameDerived frameDerived = FindCurrentEffectivePinFrame(targetFrame.character);
                    motionGismo.pinnedFrame = frameDerived;
                    FrameDerived frameDerived2 = targetFrame;
                    if ((Frame)frameDerived != (Frame)null) {
                        if (FrameDerived.Contains(targetFrame, frameDerived)) {
                            motionGismo.isFrameRootAffected = true;
                            if ((Frame)frameDerived != (Frame)targetFrame) {
                                motionGismo.isMovingPinnedFrame = false;
                                for (frameDerived2 = (FrameDerived)targetFrame.FirstChild; !FrameDerived.Contains(frameDerived2, frameDerived); frameDerived2 = (FrameDerived)frameDerived2.Sibling) {
                                }
                            }
                            else {
                                motionGismo.isMovingPinnedFrame = true;
                            }
                        }
                        else {
                            motionGismo.isMovingPinnedFrame = false;
                            motionGismo.isFrameRootAffected = false;
                        }
                    }
                    else if ((Frame)frameDerived2 == (Frame)frameDerived2.character.frameRoot) {
                        // Without a pin frame, only the character's root counts as moving the
                        // pinned frame.
                        motionGismo.isMovingPinnedFrame = true;
                    }
                    else {
                        motionGismo.isMovingPinnedFrame = false;
                    }
                    // The gizmo gets its rigging and cascade flags from the method; cascade style
                    // applies only when no screen-plane drag is running.
                    motionGismo.Update(targetFrame, targetFrame.character == ((AbstractGraphicWindow)graphicWindow).GetCamera(((AbstractGraphicWindow)graphicWindow).SelectedPresentTargetIndex), grandAndChildRotationOnly: false, method == Methods.rigging, method == Methods.cascade && scrMat == null, gismoOrientStyle, scrMat);
                    motionGismo.actingFrame = frameDerived2;
                    // A bone selection matrix from the transform manager, when present, overrides
                    // the gizmo placement.
                    ReferenceMatrix boneSelectionMatrix = modelDesigner.transformManager.GetBoneSelectionMatrix();
                    if (boneSelectionMatrix != null) {
                        modelDesigner.transformManager.MatTransform = boneSelectionMatrix.matrix;
                        motionGismo.Update(boneSelectionMatrix.matrix);
                    }
                }
                // The curve value is presented only on time changes, checked before
                // updateTimeFromStepSave is advanced below.
                if (movingAttachingToCurveFrame) {
                    showInputControl = true;
                    if (!graphicWindow.IsPlayingAnimation && updateTimeFromStepSave != graphicWindow.timeScaler.currentScaleNum) {
                        PresentValue(targetFrame.curveAttachingPosition);
                    }
                }
                else {
                    showInputControl = false;
                }
            }
            else {
                showInputControl = false;
                motionGismo.canUpdate = false;
                motionGismo.IsActing = false;
                motionGismo.selectedAxisIndex1 = -1;
                motionGismo.selectedAxisIndex2 = -1;
                motionGismo.Update(null);
                if ((Frame)modelDesigner.SelectedFrame != (Frame)null) {
                    modelDesigner.SelectedFrame = null;
                }
            }
            // Advanced last, so every check above compares against the previous update's time.
            if (updateTimeFromStepSave != graphicWindow.timeScaler.currentScaleNum) {
                updateTimeFromStepSave = graphicWindow.timeScaler.currentScaleNum;
            }
        }

        /// <summary>
        /// Draws the gizmo unless a bone is picked but not yet dragged. For an extended chain it
        /// also draws a line from the chain start to the end frame after clearing the depth buffer,
        /// so the line is drawn over geometry; orange means forceIK. The target's local matrix is
        /// always presented.
        /// </summary>
        public override void Render() {
            if ((Frame)targetFrame != (Frame)null) {
                if (!settingIKEndBones && !settingCascadStopBones) {
                    if (modelDesigner.mainForm.moveBoneControl.ShowManipulator && (Frame)fetchedFrame == (Frame)null) {
                        motionGismo.Render();
                    }
                    if ((Frame)IKEndFrame != (Frame)null) {
                        int lineColor;
                        if (forceIK) {
                            lineColor = Color.Orange.ToArgb();
                        }
                        else {
                            lineColor = Color.White.ToArgb();
                        }
                        Vector3 vector = Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix);
                        // The line starts at the target, or, with an inverse chain and no cross
                        // frame, at the first inverse frame, or at that frame's parent when the
                        // target is nailed.
                        if (inverseIKChainFrames != null && inverseIKChainFrames.Count > 0 && (Frame)IKCrossFrame == (Frame)null) {
                            if (TargetFrameDirConstraint) {
                                vector = Vector3.TransformCoordinate(Vector3.Zero, ((FrameDerived)inverseIKChainFrames[0]).parentFrame.CombinedTransformationMatrix);
                            }
                            else {
                                vector = Vector3.TransformCoordinate(Vector3.Zero, ((FrameDerived)inverseIKChainFrames[0]).CombinedTransformationMatrix);
                            }
                        }
                        Vector3 vector2 = Vector3.TransformCoordinate(Vector3.Zero, IKEndFrame.CombinedTransformationMatrix);
                        ((AbstractGraphicWindow)graphicWindow).ClearZBuffer();
                        line.Begin();
                        Character.DrawLineFrom2PointsCliping(line, lineColor, (AbstractGraphicWindow)graphicWindow, vector, vector2, Matrix.Identity);
                        line.End();
                    }
                }
                PresentPosition(targetFrame.transformPrev);
            }
        }

        /// <summary>
        /// Selecting another character drops the target, the hover frame and the curve highlight,
        /// and clears the first character's highlights.
        /// </summary>
        public override void OnCharacterSelected(Character character) {
            if ((Frame)targetFrame != (Frame)null && targetFrame.character != character) {
                targetFrame.character.DeselecteScaleFrames(targetFrame.character.frameRoot, reRunDummyAction: false);
                targetFrame.character.SelectFrame(null, null);
                targetFrame = null;
                prevSelectedFrame = null;
                motionGismo.selectedFrame = null;
                if ((Frame)highlightedCurveAttchingLeadFrame != (Frame)null) {
                    highlightedCurveAttchingLeadFrame.designPurposeProperties.isSelectedForScalingHighlight = false;
                    highlightedCurveAttchingLeadFrame = null;
                }
                animationRefreshed = false;
            }
            base.OnCharacterSelected(character);
        }

        /// <summary>
        /// Forgets the target when its character is removed; highlights on the removed character
        /// are left as they are.
        /// </summary>
        public override void OnSelectedCharacterRemoved(Character characterToRemove) {
            if ((Frame)targetFrame != (Frame)null && targetFrame.character == characterToRemove) {
                targetFrame = null;
                prevSelectedFrame = null;
                motionGismo.selectedFrame = null;
                animationRefreshed = false;
            }
        }

        public override void GetHelpString(int instructionIndexCurrent, out int instructionIndexNew, out string instructionString) {
            base.GetHelpString(instructionIndexCurrent, out instructionIndexNew, out instructionString);
        }

        public void PresentValue(float val) {
            modelDesigner.mainForm.singleInputControl.PresentValue(val);
        }

        public bool ApplyValue(float val) {
            if (modelDesigner.CurrentOperation == this && movingAttachingToCurveFrame) {
                float num = val;
                if (num < 0f) {
                    num = 0f;
                }
                if (num > 1f) {
                    num %= 1f;
                }
            }
            return false;
        }

        /// <summary>
        /// The two input controls are shown exclusively: the single value input for curve lead
        /// frames and the axis move control otherwise.
        /// </summary>
        public bool SingleInputControlVisible() {
            return showInputControl;
        }

        public void MoveOnX(float amount) {
            MoveOnAxis(amount, 0);
        }

        public void MoveOnY(float amount) {
            MoveOnAxis(amount, 1);
        }

        public void MoveOnZ(float amount) {
            MoveOnAxis(amount, 2);
        }

        public bool MoveControlVisible() {
            return !showInputControl;
        }

        public void PresentPosition(Matrix matrix) {
            modelDesigner.mainForm.axisInputControl.PresentPosition(matrix);
        }

        /// <summary>
        /// Sets the target's local translation to vPos by moving along the difference. The change
        /// in local translation is mapped to world space by the parent's combined-to-children
        /// matrix, or by the character's object matrix for a root frame, and then applied like a
        /// typed move.
        /// </summary>
        public void SetPosition(Vector3 vPos) {
            if ((Frame)targetFrame != (Frame)null) {
                Matrix matrix = ((!((Frame)targetFrame.parentFrame == (Frame)null)) ? targetFrame.parentFrame.combinedMatToChildren : ((BasicVisibleObject)targetFrame.character).ObjectMatrix);
                Vector3 vDirection = vPos - new Vector3(targetFrame.transformPrev.M41, targetFrame.transformPrev.M42, targetFrame.transformPrev.M43);
                vDirection = Vector3.TransformNormal(vDirection, matrix);
                MoveOnDirection(vDirection);
            }
        }

        /// <summary>
        /// Moves by amount along one gizmo axis in world space. Selecting that axis on the gizmo
        /// also sets the axis that FindAffectedFrames passes to the cascade search. With an
        /// identity gizmo matrix, MoveOnX(2) moves by (2,0,0); zero amounts and playback are
        /// ignored.
        /// </summary>
        private void MoveOnAxis(float amount, int axisIndex) {
            if (!graphicWindow.IsPlayingAnimation && amount != 0f && (Frame)targetFrame != (Frame)null) {
                Vector3 v = new Vector3(1f, 0f, 0f);
                switch (axisIndex) {
                    case 0:
                        motionGismo.selectedAxisIndex1 = 0;
                        v = new Vector3(1f, 0f, 0f);
                        break;
                    case 1:
                        v = new Vector3(0f, 1f, 0f);
                        motionGismo.selectedAxisIndex1 = 1;
                        break;
                    case 2:
                        v = new Vector3(0f, 0f, 1f);
                        motionGismo.selectedAxisIndex1 = 2;
                        break;
                }
                v = Vector3.TransformNormal(v, motionGismo.Matrix);
                v.Normalize();
                Vector3 vector = 1f * amount * v;
                MoveOnDirection(vector);
            }
        }

        /// <summary>
        /// Applies a typed world-space move as one undoable step. It records an undo key, snapshots
        /// the pose, sets vMoveInput, lists the affected frames and rebuilds the selection, then
        /// runs MoveFramePivots with usingInput so the solvers read vMoveInput instead of the
        /// cursor. The axis selection is cleared afterwards and the undo key confirmed.
        /// </summary>
        private void MoveOnDirection(Vector3 vMoved) {
            if (!graphicWindow.IsPlayingAnimation && (Frame)targetFrame != (Frame)null) {
                graphicWindow.RecordTemporaryKeyForUndo(targetFrame.character, "Move bone");
                pose = new Pose(targetFrame.character);
                int num = 1;
                for (int i = 0; i < num; i++) {
                    vMoveInput = vMoved;
                    ArrayList affectedFrames = FindAffectedFrames();
                    UpdateMethod();
                    MoveFramePivots(isForRestoring: false, affectedFrames, usingInput: true);
                    motionGismo.selectedAxisIndex1 = -1;
                }
                ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
                graphicWindow.timeScaler.SetKeys();
                graphicWindow.ConfirmTemporaryKeyRecordForUndo();
            }
        }

        /// <summary>
        /// Passes the hint frame's character, or null when there is no hint, to the window's bone
        /// pick under the cursor.
        /// </summary>
        private FrameDerived FindSelectedBoneUnderCursor(FrameDerived characterHintFrame, params Character[] excludeCharacters) {
            return graphicWindow.FindSelectedBoneUnderCursor((characterHintFrame != (Frame)null) ? characterHintFrame.character : null, excludeCharacters);
        }

        /// <summary>
        /// Pin frame in effect at the current time position of the time scaler.
        /// </summary>
        private FrameDerived FindCurrentEffectivePinFrame(Character character) {
            return character.GetEffectivePinFrame(graphicWindow.timeScaler.currentScaleNum);
        }

        /// <summary>
        /// Overload that leaves stop bones out rather than including them as ends.
        /// </summary>
        public static ArrayList ShowCascadeRotationIndication_Static(FrameDerived targetFrame, FrameDerived actingFrame, int selectedAxisIndex, FrameDerived pinFrame, bool forRotation, bool changeFrameColor) {
            return ShowCascadeRotationIndication_Static(targetFrame, actingFrame, selectedAxisIndex, pinFrame, forRotation, changeFrameColor, extended: false);
        }

        /// <summary>
        /// Collects the bones a cascade move carries, optionally highlighting them. The actingFrame
        /// argument is replaced by the target, or by the target's child that holds the pin frame
        /// when the pin lies strictly beneath the target. A target that is itself the pin yields an
        /// empty list.
        /// </summary>
        public static ArrayList ShowCascadeRotationIndication_Static(FrameDerived targetFrame, FrameDerived actingFrame, int selectedAxisIndex, FrameDerived pinFrame, bool forRotation, bool changeFrameColor, bool extended) {
            actingFrame = targetFrame;
            if ((Frame)pinFrame != (Frame)null) {
                if (FrameDerived.Contains(targetFrame, pinFrame) && (Frame)pinFrame != (Frame)targetFrame) {
                    for (actingFrame = (FrameDerived)targetFrame.FirstChild; !FrameDerived.Contains(actingFrame, pinFrame); actingFrame = (FrameDerived)actingFrame.Sibling) {
                    }
                }
            }
            ArrayList arrayList = new ArrayList();
            if (changeFrameColor) {
                targetFrame.character.DeselecteScaleFrames(targetFrame.character.frameRoot, reRunDummyAction: false);
                targetFrame.designPurposeProperties.isSelectedForScaling = true;
            }
            // With the pin beneath, the walk goes up from the acting frame along follow rates. If
            // more than one frame was found, it walks back down from the topmost of them, stopping
            // at the acting frame. With the pin outside the target's subtree, the walk goes down
            // from the target.
            if (FrameDerived.Contains(targetFrame, pinFrame)) {
                if ((Frame)targetFrame != (Frame)pinFrame) {
                    FindCascadeRotationUpwardFrames_Static(actingFrame, selectedAxisIndex, arrayList, forRotation);
                    if (arrayList.Count > 1) {
                        FrameDerived cascadeRotationDownStartFrame = (FrameDerived)arrayList[arrayList.Count - 1];
                        arrayList.Clear();
                        FindCascadeRotationDownwardFrames_Static(cascadeRotationDownStartFrame, selectedAxisIndex, arrayList, actingFrame, forRotation, extended, stopNow: false);
                    }
                }
            }
            else {
                FindCascadeRotationDownwardFrames_Static(targetFrame, selectedAxisIndex, arrayList, null, forRotation, extended, stopNow: false);
            }
            if (changeFrameColor) {
                foreach (object item in arrayList) {
                    ((FrameDerived)item).designPurposeProperties.isSelectedForScaling = true;
                }
            }
            return arrayList;
        }

        /// <summary>
        /// Adds frame, then continues to its parent while the follow rate of the chosen axis is
        /// nonzero and frame is not a stop bone; forRotation picks the rotate rate or the move
        /// rate. Axis -1 ignores the rates and climbs to the root or to the first stop bone, which
        /// is included. With axis 1, a move rate of (0, 0.5, 0) continues the walk and (0.5, 0, 0)
        /// stops it at frame.
        /// </summary>
        public static void FindCascadeRotationUpwardFrames_Static(FrameDerived frame, int axisIndex, ArrayList frames, bool forRotation) {
            if ((Frame)frame == (Frame)null) {
                return;
            }
            frames.Add(frame);
            if ((Frame)frame.parentFrame == (Frame)null) {
                return;
            }
            Vector3 vector = Vector3.Zero;
            if (axisIndex != -1) {
                if (forRotation) {
                    vector = frame.designPurposeProperties.followParentRotateRate;
                }
                else {
                    vector = frame.designPurposeProperties.followParentMoveRate;
                }
            }
            switch (axisIndex) {
                case 0: {
                    if (vector.X != 0f) {
                        if (!frame.isCascadStopBone) {
                            FindCascadeRotationUpwardFrames_Static(frame.parentFrame, axisIndex, frames, forRotation);
                        }
                        return;
                    }
                    return;
                }
                case 1: {
                    if (vector.Y != 0f) {
                        if (!frame.isCascadStopBone) {
                            FindCascadeRotationUpwardFrames_Static(frame.parentFrame, axisIndex, frames, forRotation);
                        }
                        return;
                    }
                    return;
                }
                case 2: {
                    if (vector.Z != 0f) {
                        if (!frame.isCascadStopBone) {
                            FindCascadeRotationUpwardFrames_Static(frame.parentFrame, axisIndex, frames, forRotation);
                        }
                        return;
                    }
                    return;
                }
                case -1:
                    break;
                default:
                    return;
            }
            if (!frame.isCascadStopBone) {
                FindCascadeRotationUpwardFrames_Static(frame.parentFrame, axisIndex, frames, forRotation);
            }
        }

        /// <summary>
        /// Adds frame, then recurses into each direct child bone whose follow rate on the chosen
        /// axis is nonzero, or into every child for axis -1. Stop bones are skipped unless extended
        /// is set; in extended mode they are added but passed stopNow, so the walk ends at them.
        /// The walk also ends at stopFrame, which is itself added.
        /// </summary>
        public static void FindCascadeRotationDownwardFrames_Static(FrameDerived frame, int axisIndex, ArrayList frames, FrameDerived stopFrame, bool forRotation, bool extended, bool stopNow) {
            if ((Frame)frame == (Frame)null) {
                return;
            }
            frames.Add(frame);
            if (stopNow || (Frame)frame == (Frame)stopFrame) {
                return;
            }
            FrameDerived[] array = FrameDerived.FindDirectChildBoneFrames(frame, true);
            Vector3 vector = Vector3.Zero;
            FrameDerived[] array2 = array;
            foreach (FrameDerived frameDerived in array2) {
                if (axisIndex != -1) {
                    if (forRotation) {
                        vector = frameDerived.designPurposeProperties.followParentRotateRate;
                    }
                    else {
                        vector = frameDerived.designPurposeProperties.followParentMoveRate;
                    }
                }
                switch (axisIndex) {
                    case 0: {
                        if (vector.X != 0f && (!frameDerived.isCascadStopBone || extended)) {
                            FindCascadeRotationDownwardFrames_Static(frameDerived, axisIndex, frames, stopFrame, forRotation, extended, frameDerived.isCascadStopBone);
                        }
                        break;
                    }
                    case 1: {
                        if (vector.Y != 0f && (!frameDerived.isCascadStopBone || extended)) {
                            FindCascadeRotationDownwardFrames_Static(frameDerived, axisIndex, frames, stopFrame, forRotation, extended, frameDerived.isCascadStopBone);
                        }
                        break;
                    }
                    case 2: {
                        if (vector.Z != 0f && (!frameDerived.isCascadStopBone || extended)) {
                            FindCascadeRotationDownwardFrames_Static(frameDerived, axisIndex, frames, stopFrame, forRotation, extended, frameDerived.isCascadStopBone);
                        }
                        break;
                    }
                    case -1: {
                        if (!frameDerived.isCascadStopBone || extended) {
                            FindCascadeRotationDownwardFrames_Static(frameDerived, axisIndex, frames, stopFrame, forRotation, extended, frameDerived.isCascadStopBone);
                        }
                        break;
                    }
                }
            }
        }
    }
}
