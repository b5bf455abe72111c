using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class OperationManager
        {
            // The plain character selection operation; the other operations hand back to it.
            private SelectCharacter selectCharacterOp;
            // Characters added to the selection besides selectedCharacter (Ctrl+click in SelectCharacter).
            public System.Collections.ArrayList otherCharacters = new System.Collections.ArrayList();

            /// <summary>
            /// Base of the operations that pick a character by a left click on one of its bones.
            /// </summary>
            private class CharacterSelector : LiveOnOperation
            {
                public CharacterSelector(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager)
                    : base(graphicWindow, operationManager)
                {
                }

                public override void OnMouseDown(object sender, MouseEventArgs e)
                {
                    base.OnMouseDown(sender, e);
                    if (e.Button == MouseButtons.Left)
                    {
                        FrameDerived frame = this.operationManager.FindSelectedBoneUnderCursor(null, new Character[] { });
                        if (frame != null && frame.character != this.operationManager.selectedCharacter)
                        {
                            this.graphicWindow.cursorClerk.canAdjustView = false;
                            this.operationManager.SelectedCharacter = frame.character;
                            this.OnCharacterSelected(frame.character);
                            this.graphicWindow.UpdateAllViews();
                        }
                    }
                }
            }

            // Seconds per time scale at animation speed 1 (the time scaler's default).
            private const float standardSecondsPerTimeScale = 0.1f;

            /// <summary>The animation speeds offered for water and flag animation, as multiples of the standard speed.</summary>
            public readonly float[] AnimationSpeedIndications = { 0.1f, 0.25f, 0.5f, 0.75f, 1f, 1.25f, 1.5f, 2f, 3f, 4f, 5f };

            /// <summary>Seconds per time scale of the speed at index; the standard speed for an index outside the list.</summary>
            public float GetSecondsPerTimeScaleFromIndex(int index)
            {
                if (index < 0 || index >= AnimationSpeedIndications.Length)
                {
                    return standardSecondsPerTimeScale;
                }
                return standardSecondsPerTimeScale / AnimationSpeedIndications[index];
            }

            /// <summary>The speed (multiple of the standard speed) that secondsPerTimeScale gives.</summary>
            public float GetAnimationSpeedIndicationFromSecondsPerTimeScale(float secondsPerTimeScale)
            {
                return secondsPerTimeScale > 0 ? standardSecondsPerTimeScale / secondsPerTimeScale : 1f;
            }

            // The tools of the object animation level form that pick the position bone and the eye bone.
            private SetSpecialFrame setPositionFrame;
            private SetSpecialFrame setEyeFrame;

            /// <summary>Creates the position and eye bone tools (called from the manager's constructor).</summary>
            private void CreateSpecialFrameSetters()
            {
                this.setPositionFrame = new SetSpecialFrame(this.graphicWindow, this, false);
                this.setEyeFrame = new SetSpecialFrame(this.graphicWindow, this, true);
            }

            /// <summary>
            /// Picks a bone of the selected character to become its position bone (isEyeFrame false)
            /// or its eye bone. The matrix holds the bone's directions in the picked bone's space:
            /// row 1 the main (eye) direction, row 2 the second (up) direction, row 4 the eye position.
            /// </summary>
            private class SetSpecialFrame : LiveOnOperation
            {
                private readonly bool isEyeFrame;
                private Matrix matrix = Matrix.Identity;

                public SetSpecialFrame(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager, bool isEyeFrame)
                    : base(graphicWindow, operationManager)
                {
                    this.isEyeFrame = isEyeFrame;
                }

                /// <summary>True once a bone has been picked.</summary>
                public bool HasSelection
                {
                    get { return this.operationManager.selectedFrame != null; }
                }

                public override void Begin()
                {
                    base.Begin();
                    Character character = this.operationManager.selectedCharacter;
                    if (character != null)
                    {
                        this.matrix = this.isEyeFrame
                            ? MakeMatrix(character.eyeDirInEyeFrame, character.eyeUpInEyeFrame, character.eyePosInEyeFrame)
                            : MakeMatrix(character.defaultPositionFrameDirectionMain, character.defaultPositionFrameDirectionSecond, Vector3.Zero);
                    }
                }

                public override void OnMouseDown(object sender, MouseEventArgs e)
                {
                    base.OnMouseDown(sender, e);
                    if (e.Button == MouseButtons.Left)
                    {
                        FrameDerived frame = this.operationManager.FindSelectedBoneUnderCursor(null);
                        if (frame != null)
                        {
                            this.graphicWindow.cursorClerk.canAdjustView = false;
                            this.operationManager.SelectedFrame = frame;
                            frame.character.SelectFrame(frame, null);
                            this.graphicWindow.UpdateAllViews();
                        }
                    }
                }

                public Matrix GetMatrix()
                {
                    return this.matrix;
                }

                public void SetMatrix(Matrix matrix)
                {
                    this.matrix = matrix;
                }

                /// <summary>Makes the picked bone the character's position or eye bone with the matrix's directions.</summary>
                public void SetSetting()
                {
                    FrameDerived frame = this.operationManager.selectedFrame;
                    if (frame == null)
                    {
                        return;
                    }
                    Character character = frame.character;
                    Vector3 main = new Vector3(this.matrix.M11, this.matrix.M12, this.matrix.M13);
                    Vector3 second = new Vector3(this.matrix.M21, this.matrix.M22, this.matrix.M23);
                    if (this.isEyeFrame)
                    {
                        character.eyeFrame = frame;
                        character.eyeFrameName = frame.Name;
                        character.eyeDirInEyeFrame = main;
                        character.eyeUpInEyeFrame = second;
                        character.eyePosInEyeFrame = new Vector3(this.matrix.M41, this.matrix.M42, this.matrix.M43);
                    }
                    else
                    {
                        character.DefaultPositionFrame = frame;
                        character.defaultPositionFrameDirectionMain = main;
                        character.defaultPositionFrameDirectionSecond = second;
                    }
                    // Hands the new defaults to the character's current action.
                    character.InitializeBasicInfo();
                    this.graphicWindow.UpdateAllViews();
                }

                private static Matrix MakeMatrix(Vector3 main, Vector3 second, Vector3 position)
                {
                    Vector3 third = Vector3.Cross(main, second);
                    Matrix m = Matrix.Identity;
                    m.M11 = main.X; m.M12 = main.Y; m.M13 = main.Z;
                    m.M21 = second.X; m.M22 = second.Y; m.M23 = second.Z;
                    m.M31 = third.X; m.M32 = third.Y; m.M33 = third.Z;
                    m.M41 = position.X; m.M42 = position.Y; m.M43 = position.Z;
                    return m;
                }
            }

            public partial class ObjectAnimationLevelSettingFormDerived : ObjectAnimationLevelSettingForm
            {
                // The form of the manager's object level tools; closing only hides it.
                public ObjectAnimationLevelSettingFormDerived(OperationManager operationManager)
                    : base(operationManager.graphicWindow, null)
                {
                    this.operationManager = operationManager;
                    this.Closing += new System.ComponentModel.CancelEventHandler(this.Form_Closing);
                    this.cbxShadowImg.Click += new EventHandler(this.cbxShadowImg_Click);
                    this.cbxAnimationTexture.Click += new EventHandler(this.cbxAnimationTexture_Click);
                }

                /// <summary>The live operations of this form's six tools (null where the manager has none).</summary>
                public ArrayList operations
                {
                    get
                    {
                        return new ArrayList(new object[] { operationManager.scaleCharacter, operationManager.scaleBoneSize,
                            operationManager.frameCascadeRotationSetter, operationManager.frameCascadeMoveSetter,
                            operationManager.setPositionFrame, operationManager.setEyeFrame });
                    }
                }

                /// <summary>Turns every tool of the form off (used when an operation from elsewhere starts).</summary>
                public void DisableAllOperations()
                {
                    DisableBodyScaleOperation();
                    DisableBoneScaleOperation();
                    DisableBoneCascadeRotationSettingOperation();
                    DisableBoneCascadeMoveSettingOperation();
                    DisablePositionFrameOperation();
                    DisableEyeFrameOperation();
                }

                /// <summary>Cascade rotation tool off (image 4); its controls except the check box are disabled.</summary>
                private void DisableBoneCascadeRotationSettingOperation()
                {
                    cbxFrameCascadeRotate.ImageIndex = 4;
                    foreach (Control control in gbxFrameCascadeRotation.Controls)
                    {
                        if (control != cbxFrameCascadeRotate)
                        {
                            control.Enabled = false;
                        }
                    }
                }

                /// <summary>Cascade move tool off (image 6); its controls except the check box are disabled.</summary>
                private void DisableBoneCascadeMoveSettingOperation()
                {
                    cbxFrameCascadeMove.ImageIndex = 6;
                    foreach (Control control in gbxFrameCascadeMove.Controls)
                    {
                        if (control != cbxFrameCascadeMove)
                        {
                            control.Enabled = false;
                        }
                    }
                }
            }

            // The bone moving operation (also driven by the modeler's bone poser).
            public MoveFrame moveFrame;

            public partial class MoveFrame : LiveOnOperation
            {
                // The pose of the character when a drag on the gizmo started; restored before each IK solve.
                Pose pose;

                /// <summary>The bone poser's snapshot of a character's frames.</summary>
                internal class Pose : BonePoserOp.Pose
                {
                    public Pose(Character character) : base(character)
                    {
                    }
                }

                /// <summary>Shows the bone's local position in the axis input control (as the modeler's bone poser does).</summary>
                public void PresentPosition(Matrix matrix)
                {
                    operationManager.mainForm.axisInputControl.PresentPosition(matrix);
                }

                /// <summary>
                /// Moves the selected bone by amount along the gizmo's axis (0 X, 1 Y, 2 Z), as a drag
                /// on that axis would, and keys the moved bones.
                /// </summary>
                private void MoveOnAxis(float amount, int axisIndex)
                {
                    if (graphicWindow.IsPlayingAnimation || amount == 0 || targetFrame == null)
                    {
                        return;
                    }
                    Vector3 direction = axisIndex == 0 ? new Vector3(1, 0, 0) : axisIndex == 1 ? new Vector3(0, 1, 0) : new Vector3(0, 0, 1);
                    motionGismo.selectedAxisIndex1 = axisIndex;
                    direction = Vector3.TransformNormal(direction, motionGismo.Matrix);
                    direction.Normalize();
                    vMoveInput = amount * direction;
                    pose = new Pose(targetFrame.character);
                    MoveFramePivots(false, FindAffectedFrames(), true);
                    pose = null;
                    graphicWindow.timeScaler.SetKeys();
                    graphicWindow.UpdateView();
                }
            }

            private partial class AttachFrame : LiveOnOperation, AnimationDesignGraphicWindow.ISingleInput
            {
                /// <summary>Drops the bone selection and the attaching targets.</summary>
                private void CleanUp()
                {
                    selectedFrame = null;
                    attachingTagetFrame = null;
                    underCursorCurveCharacter = null;
                    attachingTargetCurveCharacter = null;
                    movedAlongCurve = false;
                    motionGismo.IsActing = false;
                    showInputControl = false;
                    operationManager.SelectedFrame = null;
                    graphicWindow.UpdateView();
                }

                /// <summary>
                /// Keys frame at the current time as attached to targetFrame, or to targetCurve at
                /// curvePos (0 to 1 along it), or with detach as freed from any attachment.
                /// </summary>
                private void CreateKey(FrameDerived frame, bool recordKeyNeeded, FrameDerived targetFrame, CurveCharacter targetCurve, float curvePos, bool detach)
                {
                    if (frame == null || graphicWindow.IsPlayingAnimation)
                    {
                        return;
                    }
                    if (recordKeyNeeded)
                    {
                        graphicWindow.CreateKeyRecordForUndo(frame.character, detach ? "Detach bone" : "Attach bone");
                    }
                    FrameActionStep step = graphicWindow.GetOrCreateFrameKeyStep(frame);
                    if (detach)
                    {
                        step.attachingInfo = null;
                    }
                    else
                    {
                        step.attachingInfo = new FrameActionStep.AttachingInfo();
                        step.attachingInfo.attachingFrame = targetFrame;
                        step.attachingInfo.attachingCurveCharacter = targetCurve;
                        step.attachingInfo.attachingCurvePos = curvePos;
                    }
                    attachingTagetFrame = detach ? null : targetFrame;
                    attachingTargetCurveCharacter = detach ? null : targetCurve;
                    curveAttachingLengethPos = curvePos;
                    showInputControl = attachingTargetCurveCharacter != null;
                    graphicWindow.DummyRunToSetStepPositions(frame.character, true);
                    graphicWindow.timeScaler.SetKeys();
                    graphicWindow.UpdateView();
                }

                public void PresentValue(float val)
                {
                    operationManager.mainForm.singleInputControl.PresentValue(val);
                }

                /// <summary>A typed position along the target spline (wrapped into 0 to 1) moves the attachment there.</summary>
                public bool ApplyValue(float val)
                {
                    if (selectedFrame != null && attachingTargetCurveCharacter != null)
                    {
                        float pos = val < 0 ? 0 : val % 1;
                        CreateKey(selectedFrame, true, null, attachingTargetCurveCharacter, pos, false);
                        PresentValue(pos);
                    }
                    return false;
                }

                public bool SingleInputControlVisible()
                {
                    return showInputControl;
                }
            }

            /// <summary>A camera character follows its keys at the current time (after its position changed).</summary>
            public void UpdateCameraCharacterPosition(Character character)
            {
                CameraCharacter camera = character as CameraCharacter;
                if (camera != null)
                {
                    camera.UpdateCameraPosition(this.graphicWindow.timeScaler.currentScaleNum);
                }
            }

            /// <summary>While a body is rotated, the selected character is re-run when it rides on a spline.</summary>
            public void UpdateAttachingToCurveCharacterOnRotationOperation()
            {
                this.graphicWindow.UpdateCharacterIfAttachingToCurve(this.selectedCharacter, null);
            }

            private partial class RotateBodyOnCurrent : LiveOnOperation
            {
                // Rotates the selected character's body with the current-orientation gizmo; its box
                // is the rotate body box of the animation controls.
                public RotateBodyOnCurrent(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager)
                    : base(graphicWindow, operationManager)
                {
                    rotationGismoCurrent = new RotationGismoCurrentPinned(graphicWindow);
                    controlCheckBox = ((AnimationDesignForm)graphicWindow.mainForm).animationMainControl.cbxRotateBody;
                }
            }

            /// <summary>A click on an animation control box starts the live operation that box belongs to.</summary>
            public void CheckBoxClick(object sender, EventArgs e)
            {
                foreach (LiveOnOperation operation in this.operations)
                {
                    if (operation.ControlCheckBox != null && operation.ControlCheckBox == sender)
                    {
                        if (this.liveOnOperationCurrent != operation)
                        {
                            this.StartLiveOnOperation(operation);
                        }
                        return;
                    }
                }
            }

            public partial class LiveOnOperation : BaseLiveOnOperation
            {
                /// <summary>The animation control box that shows this operation.</summary>
                public CheckBox ControlCheckBox
                {
                    get { return this.controlCheckBox; }
                }
            }

            private partial class AttachCharacter : LiveOnOperation
            {
                // The line from the character to its attaching parent.
                private SlimDX.Direct3D9.Line line
                {
                    get { return graphicWindow.line_Stipple_WD2; }
                }

                // Clicking the attach object panel starts this operation.
                public AttachCharacter(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager)
                    : base(graphicWindow, operationManager)
                {
                    this.ControlGroupBox = this.operationManager.mainForm.attachObjectControl;
                }

                // Attaching as a string constraint is chosen on the attach object panel.
                private bool IsInStringFrameMode
                {
                    get { return this.operationManager.mainForm.attachObjectControl.UseAsStringConstraint; }
                }
            }

            private partial class SetLight : LiveOnOperation
            {
                public SetLight(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager)
                    : base(graphicWindow, operationManager)
                {
                }

                private partial class LightSettingFormDerived : LightSettingForm
                {
                    private partial class ValueTrackBarControl
                    {
                        private ControlStyle controlStyle;
                        private TrackBar tbr;
                        private Label lbl;
                        // Format of the value shown in lbl.
                        private string strShowStyle;
                        private float minVal;
                        private float maxVal;
                        // Value at track bar position 0 in the turningPoint style.
                        private float turningPointVal;
                        // Set once the user moved the bar.
                        public bool valueChanged;

                        public event EventHandler OnControlGotFocus = delegate { };
                        public event EventHandler OnValueChanging = delegate { };
                    }
                }
            }
        }
    }
}
