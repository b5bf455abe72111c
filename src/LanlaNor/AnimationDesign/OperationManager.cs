/*
 * Runs the editor's live operations for water and flag characters, plus the form glue around them.
 * Each of the two operations binds a main-form control group and shows its setting form through
 * the graphic window's ShowDialog from a new thread. It writes keys at the time scaler's current
 * position, and on Update it reads the character's additional action for the step at that
 * position. The form and design view are refreshed only when that step object changes.
 * LiveOnOperation is the shared base: construction registers it in the manager's operations list,
 * and Begin/Exit save and restore the selected frame. currentStepSave and updateTimeFromStepSave
 * are cached state that the reset methods clear. A nested track-bar helper maps slider positions
 * to floats. The level-settings form switches between mutually exclusive scale, bone, position and
 * eye operations, and remembers the operation to return to when it is hidden.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using Device = SlimDX.Direct3D9.Device;
using Vector3 = SlimDX.Vector3;
using Matrix = SlimDX.Matrix;
using System.Drawing;
using System.Threading;
using Material = SlimDX.Direct3D9.Material;
using Mesh = SlimDX.Direct3D9.Mesh;
using Frame = SlimDX.Direct3D9.Frame;
using Line = SlimDX.Direct3D9.Line;
using Color = System.Drawing.Color;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class OperationManager
        {
            private partial class SetLight : LiveOnOperation
            {
                private partial class LightSettingFormDerived : LightSettingForm
                {
                    private partial class ValueTrackBarControl
                    {
                        /// <summary>
                        /// Selects the formula GetValue uses to turn the track bar position into a
                        /// float.
                        /// </summary>
                        private enum ControlStyle
                        {
                            linear,
                            quadratic,// 2乗的に増加する
                            /// <summary>
                            /// Splits the bar at position zero: negative positions interpolate
                            /// between minVal and turningPointVal, and positive positions between
                            /// turningPointVal and maxVal.
                            /// </summary>
                            turningPoint
                        }

                        /// <summary>
                        /// Computes the value for the current bar position using controlStyle, then
                        /// sanitises it. An exception in the switch leaves 0, NaN or infinity
                        /// becomes 0, and anything within 0.01 of 1 snaps to exactly 1. The result
                        /// is both shown in the label and returned to callers.
                        /// </summary>
                        public float GetValue()
                        {
                            float falloffVal = 0.0f;
                            try
                            {
                                switch (controlStyle)
                                {
                                    case ControlStyle.linear:
                                        // Plain interpolation across the bar's range. For example,
                                        // minVal 0, maxVal 10, Minimum 0, Maximum 100 and Value 25
                                        // give 0 + 10 * 25 / 100 = 2.5. If Minimum equals Maximum,
                                        // the float division yields NaN or infinity, which the
                                        // check below turns into 0.
                                        falloffVal = minVal + (maxVal - minVal) * ((float)tbr.Value - (float)tbr.Minimum) / ((float)tbr.Maximum - (float)tbr.Minimum);
                                        break;
                                    case ControlStyle.quadratic:
                                        // Ignores minVal and tbr.Minimum and gives maxVal * (Value
                                        // / Maximum)^2. For example, maxVal 4, Maximum 10 and
                                        // Value 5 give coefficient 4 / 100 = 0.04 and 25 * 0.04 =
                                        // 1.0. The product Maximum * Maximum is an int
                                        // multiplication done before the cast.
                                        float coefficient = maxVal / (float)(tbr.Maximum * tbr.Maximum);
                                        // Value * Value is also integer arithmetic, so a negative
                                        // position squares to the same result as its positive
                                        // counterpart.
                                        falloffVal = tbr.Value * tbr.Value * coefficient;
                                        break;
                                    // Delegates to ExtractValueFromTrackBar with turningPointVal
                                    // as the value at position zero, so the bar's Minimum must be
                                    // negative for the lower half to be reachable.
                                    case ControlStyle.turningPoint:
                                        /*      (min)  defaultVal  (max)
                                         *                    ↑
                                         *                |
                                         *                    |
                                         *            -----------●-----------
                                         *        --------|---------
                                         *    --------|------------------
                                         *
                                         *               0           tbrMax
                                         *            minus tbrMin
                                         */
                                        falloffVal = ExtractValueFromTrackBar(turningPointVal, minVal, maxVal, tbr);
                                        break;
                                }
                            }
                            catch
                            {
                            }
                            // NaN or infinity can come out of a zero-width range (0 / 0 or x / 0
                            // in float); both are reduced to 0 so neither the label nor the caller
                            // ever receives them.
                            if (float.IsNaN(falloffVal) || float.IsInfinity(falloffVal))
                            {
                                falloffVal = 0.0f;
                            }
                            // Any result strictly between 0.99 and 1.01 becomes exactly 1.0; for
                            // example, 0.995 and 1.008 both return 1.0, so a position near the
                            // neutral value lands exactly on it.
                            if (System.Math.Abs(1.0f - falloffVal) < 0.01f)
                            {
                                falloffVal = 1.0f;
                            }
                            return falloffVal;
                        }

                        /// <summary>
                        /// Refreshes the optional label with GetValue formatted through
                        /// strShowStyle; with no label the value is simply not shown.
                        /// </summary>
                        private void DisplayFalloffValue()
                        {
                            if (lbl != null)
                            {
                                lbl.Text = GetValue().ToString(strShowStyle);
                            }
                        }

                        /// <summary>
                        /// Forwards the bar's focus event to OnControlGotFocus unchanged.
                        /// </summary>
                        protected void tbr_GotFocus(object sender, System.EventArgs e)
                        {
                            OnControlGotFocus(sender, e);
                        }

                        /// <summary>
                        /// valueChanged is set before the label refresh and before OnValueChanging
                        /// is raised, so the flag is already true while those handlers run.
                        /// </summary>
                        protected void tbr_Scroll(object sender, System.EventArgs e)
                        {
                            valueChanged = true;
                            DisplayFalloffValue();
                            OnValueChanging(sender, e);
                        }

                        /// <summary>
                        /// The resultant value must not be NaN or (+-)Inf!
                        /// </summary>
                        private float ExtractValueFromTrackBar(float defaultVal, float minVal, float maxVal, TrackBar tbr)
                        {
                            // Below zero, tbr.Minimum is negative (Value cannot go under it), so
                            // Value / Minimum lies in (0, 1]. For example, default 1, min 0,
                            // Minimum -10 and Value -5 give 1 - 1 * (-5) / (-10) = 0.5. Above
                            // zero, default 1, max 3, Maximum 10 and Value 5 give 1 + 2 * 0.5 = 2.
                            // Value 0 takes the else branch and returns defaultVal exactly.
                            float val = 0;
                            if (tbr.Value < 0)
                            {
                                val = defaultVal - ((float)(defaultVal - minVal) * (float)(tbr.Value) / (float)tbr.Minimum);
                            }
                            else
                            {
                                val = defaultVal + ((float)(maxVal - defaultVal) * (float)(tbr.Value) / (float)tbr.Maximum);
                            }
                            return val;
                        }

                        /// <summary>
                        /// Inverse of ExtractValueFromTrackBar: turns a value into a bar position
                        /// and rounds half away from zero before the int truncation. For example,
                        /// default 1, min 0, Minimum -10 and current 0.5 give 0.5 * -10 / 1 - 0.5 =
                        /// -5.5, which truncates to -5. Default 1, max 3, Maximum 10 and current 2
                        /// give 1 * 10 / 2 + 0.5 = 5.5, which truncates to 5.
                        /// </summary>
                        private void SetTrackBarValue(float currentVal, float defaultVal, float minVal, float maxVal, TrackBar tbr)
                        {
                            int trackBarVal;
                            // A value equal to the default takes the else branch and gives
                            // (int)0.5 = 0, the centre position.
                            if (currentVal < defaultVal)
                            {
                                trackBarVal = (int)((defaultVal - currentVal) * tbr.Minimum / (defaultVal - minVal) - 0.5f);
                            }
                            else
                            {
                                trackBarVal = (int)((currentVal - defaultVal) * tbr.Maximum / (maxVal - defaultVal) + 0.5f);
                            }
                            // The computed position is handed to My3DUtil.SetTrackBarValue rather
                            // than assigned to tbr.Value directly.
                            My3DUtil.SetTrackBarValue(trackBarVal, tbr);
                        }
                    }
                }
            }

            /// <summary>
            /// Live operation for editing WaterCharacter keys. It is activated from the main form's
            /// water setting control, edits drops through a modal SettingForm, and keeps that form
            /// in step with the action step at the current time.
            /// </summary>
            private class SetWater : LiveOnOperation
            {
                /// <summary>
                /// Created once in the constructor and reused for every showing; Exit, deselection
                /// and window closing all call Close on it.
                /// </summary>
                private SettingForm settingForm;
                /// <summary>
                /// Thread on which the dialog is shown. A new thread is started only when none
                /// exists or the previous one has finished, so this operation runs at most one
                /// dialog thread at a time.
                /// </summary>
                private Thread settingFormThread;
                public SetWater(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager)
                    : base(graphicWindow, operationManager)
                {
                    // The checkbox uses image 1 when checked and 0 when unchecked. Assigning
                    // ControlGroupBox also subscribes its Click to start this operation (see the
                    // setter in LiveOnOperation).
                    this.controlCheckBox = this.operationManager.mainForm.waterSettingControl.ControlCheckBox;
                    this.controlCbxCheckedImgIndex = 1;
                    this.controlCbxUnCheckedImgIndex = 0;
                    this.ControlGroupBox = this.operationManager.mainForm.waterSettingControl;
                    this.settingForm = new SettingForm(this);
                    this.operationManager.mainForm.waterSettingControl.activate += Activate;
                    this.operationManager.mainForm.waterSettingControl.showSettingForm += ShowSettingForm;
                }

                /// <summary>
                /// Notifies the graphic window of the control click first, then makes the manager's
                /// setWater instance the live operation.
                /// </summary>
                private void Activate()
                {
                    this.operationManager.graphicWindow.OnAnimationControlClick(this.controlCheckBox, null, true, false);
                    this.operationManager.StartLiveOnOperation(this.operationManager.setWater);
                }

                /// <summary>
                /// Opens the form only while no animation is playing and a WaterCharacter is
                /// selected; otherwise the request is dropped silently.
                /// </summary>
                private void ShowSettingForm()
                {
                    if (this.graphicWindow.isPlayingAnimation == false &&
                        this.operationManager.selectedCharacter != null &&
                        this.operationManager.selectedCharacter is WaterCharacter)
                    {
                        // Reduces to "no thread, or the thread has ended", which blocks a second
                        // dialog thread while the first is still inside ShowDialog.
                        if (this.settingFormThread == null || (this.settingFormThread != null && this.settingFormThread.IsAlive == false))
                        {
                            this.settingFormThread = new Thread(new ThreadStart(this.LoadSettingFormThread));
                            this.settingFormThread.Start();
                        }
                    }
                }

                /// <summary>
                /// The thread stays alive for as long as graphicWindow.ShowDialog runs. Once it
                /// returns, the thread ends, IsAlive becomes false and ShowSettingForm may start a
                /// new one.
                /// </summary>
                private void LoadSettingFormThread()
                {
                    this.graphicWindow.ShowDialog(this.settingForm);
                }

                /// <summary>
                /// Does not call base.Begin, so the selected-frame restore in LiveOnOperation.Begin
                /// is skipped here. It also resets only updateTimeFromStepSave and leaves
                /// currentStepSave as it was.
                /// </summary>
                public override void Begin()
                {
                    this.controlCheckBox.Checked = true;
                    this.controlCheckBox.ImageIndex = this.controlCbxCheckedImgIndex;
                    this.operationManager.mainForm.waterSettingControl.SettingButtonEnabled = true;
                    this.updateTimeFromStepSave = -1;
                }

                /// <summary>
                /// base.Exit runs first, which stores the selected frame and clears the character's
                /// frame selection; the setting button is then disabled and the form closed.
                /// </summary>
                public override void Exit()
                {
                    base.Exit();
                    this.operationManager.mainForm.waterSettingControl.SettingButtonEnabled = false;
                    this.settingForm.Close();
                }

                /// <summary>
                /// Both caches are cleared so the next Update re-reads the step. A null or
                /// non-water selection also closes the form and hands control back to
                /// selectCharacterOp.
                /// </summary>
                public override void OnCharacterSelected(Character character)
                {
                    this.currentStepSave = null;
                    this.updateTimeFromStepSave = -1;
                    if (character == null || character is WaterCharacter == false)
                    {
                        this.settingForm.Close();
                        this.operationManager.StartLiveOnOperation(this.operationManager.selectCharacterOp);
                    }
                }

                public override void OnGraphicWindowClosing()
                {
                    this.settingForm.Close();
                }

                /// <summary>
                /// Held true only for the duration of CreateKey; while set, Update will not push
                /// the current step back into the setting form.
                /// </summary>
                bool supressUpdate;

                // 水動作変更
                private void CreateKey(bool randomSet, int maxRandomDrops, float randomMaxWeight, ArrayList drops, bool setUndoRedoRecord)
                {
                    // Order matters here. The optional undo record is taken before CreateWaterKey
                    // so it captures the state prior to the key. The drops view is then
                    // regenerated for the current time. Finally the now-current step is cached, so
                    // the next Update sees no change and does not reload the form with the step
                    // just written.
                    Character character = this.operationManager.SelectedCharacter;
                    if (character != null && character is WaterCharacter)
                    {
                        this.supressUpdate = true;
                        if (setUndoRedoRecord)
                        {
                            this.operationManager.graphicWindow.CreateKeyRecordForUndo(character, "Set water");
                        }
                        this.graphicWindow.CreateWaterKey(character, this.graphicWindow.timeScaler.currentScaleNum, randomSet, maxRandomDrops, randomMaxWeight, drops);
                        this.GenerateDropsDesignView(character);

                        // These locals shadow the fields of the same name; only currentStepSave is
                        // copied back, and the out time value is discarded.
                        BaseStep currentStepSave;
                        int updateTimeFromStepSave;
                        this.operationManager.SelectedCharacter.boneAction.additionalAction.GetCurrentStep(this.graphicWindow.timeScaler.currentScaleNum, out currentStepSave, out updateTimeFromStepSave);
                        this.currentStepSave = currentStepSave;
                        this.supressUpdate = false;
                    }
                }

                /// <summary>
                /// canRenderOverAll is cleared while the drops are regenerated for the current time
                /// scale position, then set again before the view is asked to redraw.
                /// </summary>
                private void GenerateDropsDesignView(Character character)
                {
                    this.operationManager.mainForm.canRenderOverAll = false;
                    ((WaterCharacter)character).GeneratingDropsDesignView(this.graphicWindow.timeScaler.currentScaleNum);
                    this.operationManager.mainForm.canRenderOverAll = true;
                    this.graphicWindow.UpdateView();
                }

                /// <summary>
                /// Polling refresh for the water form. While the graphic window's
                /// supressWaterUpdate is set, the step cache is cleared and nothing else happens,
                /// so the first unsuppressed call always counts as a change.
                /// </summary>
                public override void Update()
                {
                    if (this.graphicWindow.supressWaterUpdate)
                    {
                        this.currentStepSave = null;
                        return;
                    }

                    if (this.operationManager.SelectedCharacter != null &&
                        this.operationManager.SelectedCharacter is WaterCharacter)
                    {
                        BaseStep currentStepSave;
                        int updateTimeFromStepSave;
                        this.operationManager.SelectedCharacter.boneAction.additionalAction.GetCurrentStep(this.graphicWindow.timeScaler.currentScaleNum, out currentStepSave, out updateTimeFromStepSave);
                        // Compares step references, not contents. Moving the time cursor within
                        // one step does nothing; crossing into another step reloads the form once.
                        // A null step is passed to the form as a null WaterActionStep.
                        if (this.supressUpdate == false && currentStepSave != this.currentStepSave)
                        {
                            this.currentStepSave = currentStepSave;
                            this.settingForm.Update((WaterCharacter.WaterActionStep)currentStepSave);
                            if (this.graphicWindow.isPlayingAnimation == false)
                            {// Iniside UpdateTimeFromStep(), this method is not called when playing animations
                             // Therefore, each time UpdateTimeFromStep() and animation speed changed, play animation method should generate drops
                             // Extra control of generating drop is necessary
                             // It may make the code more complex
                             // Since it do not cause significant bad user experience, this method is not called while playing animation
                                this.GenerateDropsDesignView(this.operationManager.SelectedCharacter);
                            }
                        }
                    }
                }

                /// <summary>
                /// Unconditional version of the refresh in Update, used from the form's layout
                /// handler. It re-caches the step so the following Update does not repeat the
                /// reload, and it does not regenerate the drops view.
                /// </summary>
                private void UpdateSettingFormUI()
                {
                    if (this.operationManager.SelectedCharacter != null &&
                        this.operationManager.SelectedCharacter is WaterCharacter)
                    {
                        BaseStep currentStepSave;
                        int updateTimeFromStepSave;
                        this.operationManager.SelectedCharacter.boneAction.additionalAction.GetCurrentStep(this.graphicWindow.timeScaler.currentScaleNum, out currentStepSave, out updateTimeFromStepSave);
                        this.currentStepSave = currentStepSave;
                        this.settingForm.Update((WaterCharacter.WaterActionStep)currentStepSave);
                    }
                }

                /// <summary>
                /// WaterSettingForm bound to one SetWater operation; the create-key button writes a
                /// key at the current time with an undo record.
                /// </summary>
                public class SettingForm : WaterSettingForm
                {
                    SetWater operation;

                    public SettingForm(SetWater operation)
                        : base(operation.graphicWindow, null)
                    {
                        this.operation = operation;
                        this.btnCreateKey.Click += CreateKey_Click;
                    }

                    private void CreateKey_Click(object sender, EventArgs e)
                    {
                        this.CreateKey(true);
                    }

                    /// <summary>
                    /// Copies each WaterDrop in dropings into a WaterActionStep.WaterDrop carrying
                    /// position, drop-down flag and weight. The random weight is the bar's fraction
                    /// of its Maximum; for example, 30 of 100 gives 0.3. int.Parse throws
                    /// FormatException if the max-drops combo text is not a number.
                    /// </summary>
                    protected override void CreateKey(bool setUndoRedoRecord)
                    {
                        ArrayList drops = new ArrayList();
                        foreach (WaterDrop drop in this.dropings)
                        {
                            drops.Add(new WaterCharacter.WaterActionStep.WaterDrop(drop.AbstractPosition, drop.isDropDown, drop.Weight));
                        }
                        this.operation.CreateKey(this.cbxRandom.Checked, int.Parse(this.cmbxMaxDrops.Text), (float)this.trbrRandomWeight.Value / (float)this.trbrRandomWeight.Maximum, drops, true);
                    }

                    /// <summary>
                    /// After the base layout, the controls are reloaded from the step at the
                    /// current time, so each layout pass shows the current key's settings.
                    /// </summary>
                    protected override void WaterSettingForm_Layout(object sender, LayoutEventArgs e)
                    {
                        base.WaterSettingForm_Layout(sender, e);
                        this.operation.UpdateSettingFormUI();
                    }
                }
            }
            /// <summary>
            /// Live operation for editing FlagCharacter wind keys. A yellow swing-arrow gizmo shows
            /// the wind direction; dragging it rotates the arrow and releasing the mouse writes a
            /// key using the setting form's current options.
            /// </summary>
            private class SetFlag : LiveOnOperation
            {
                /// <summary>
                /// Its matrix is the wind direction relative to ParentMatrix, which Update rebuilds
                /// from the character's frames every time it runs.
                /// </summary>
                private BoneSwingArrow arrow;
                private RotationGismoSwingArrow rotationGismoSwingArrow;
                private SettingForm settingForm;
                private Thread settingFormThread;
                /// <summary>
                /// Set by a drag in OnMouseMove and consumed in OnMouseUp, so one drag writes
                /// exactly one key and a click without movement writes none.
                /// </summary>
                private bool canCreateKey;
                public SetFlag(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager)
                    : base(graphicWindow, operationManager)
                {
                    this.controlCheckBox = this.operationManager.mainForm.flagSettingControl.ControlCheckBox;
                    this.controlCbxCheckedImgIndex = 1;
                    this.controlCbxUnCheckedImgIndex = 0;
                    this.ControlGroupBox = this.operationManager.mainForm.flagSettingControl;
                    this.settingForm = new SettingForm(this);
                    this.operationManager.mainForm.flagSettingControl.activate += Activate;
                    this.operationManager.mainForm.flagSettingControl.showSettingForm += ShowSettingForm;
                    // The rotation gizmo wraps the same arrow instance, so rotating the gizmo
                    // changes the arrow that CreateKey later reads.
                    this.arrow = new BoneSwingArrow(this.graphicWindow, Color.Yellow);
                    this.rotationGismoSwingArrow = new RotationGismoSwingArrow(this.graphicWindow, this.arrow);
                }

                private void Activate()
                {
                    this.operationManager.graphicWindow.OnAnimationControlClick(this.controlCheckBox, null, true, false);
                    this.operationManager.StartLiveOnOperation(this.operationManager.setFlag);
                }

                /// <summary>
                /// Forwards the device to both the arrow and its rotation gizmo.
                /// </summary>
                public override void InitializeDeviceObjects(Device device)
                {
                    this.arrow.InitializeDeviceObjects(device);
                    this.rotationGismoSwingArrow.InitializeDeviceObjects(device);
                }

                /// <summary>
                /// The gizmo is drawn only when a FlagCharacter is selected and the graphic window
                /// allows gizmos.
                /// </summary>
                public override void Render()
                {
                    if (this.operationManager.SelectedCharacter != null &&
                        this.operationManager.SelectedCharacter is FlagCharacter &&
                        this.graphicWindow.candrawGismos)
                    {
                        this.arrow.Render();
                        this.rotationGismoSwingArrow.Render();
                    }
                }

                /// <summary>
                /// Unlike SetWater, a playing animation is stopped here rather than blocking the
                /// form. The form is then opened only if a FlagCharacter is selected.
                /// </summary>
                private void ShowSettingForm()
                {
                    if (this.graphicWindow.IsPlayingAnimation)
                    {
                        this.graphicWindow.IsPlayingAnimation = false;
                    }
                    if (this.operationManager.selectedCharacter != null &&
                        this.operationManager.selectedCharacter is FlagCharacter)
                    {
                        if (this.settingFormThread == null || (this.settingFormThread != null && this.settingFormThread.IsAlive == false))
                        {
                            this.settingFormThread = new Thread(new ThreadStart(this.LoadSettingFormThread));
                            this.settingFormThread.Start();
                        }
                    }
                }

                /// <summary>
                /// Any exception raised while the dialog is shown is swallowed, so the worker
                /// thread still ends normally and a later request can start a new one.
                /// </summary>
                private void LoadSettingFormThread()
                {
                    try
                    {
                        this.graphicWindow.ShowDialog(this.settingForm);
                    }
                    catch
                    {
                    }
                }

                /// <summary>
                /// Also clears currentStepSave, so the first Update after activation rebuilds the
                /// arrow and reloads the form.
                /// </summary>
                public override void Begin()
                {
                    this.controlCheckBox.Checked = true;
                    this.controlCheckBox.ImageIndex = this.controlCbxCheckedImgIndex;
                    this.operationManager.mainForm.flagSettingControl.SettingButtonEnabled = true;
                    this.updateTimeFromStepSave = -1;
                    this.currentStepSave = null;
                }

                public override void Exit()
                {
                    base.Exit();
                    this.operationManager.mainForm.flagSettingControl.SettingButtonEnabled = false;
                    this.settingForm.Close();
                }

                /// <summary>
                /// When a drag happened, the key is written through the form's CreateKey, which
                /// combines the form's options with the arrow's current matrix. The gizmo is then
                /// released and base handling runs.
                /// </summary>
                public override void OnMouseUp(object sender, MouseEventArgs e)
                {
                    if (canCreateKey)
                    {
                        settingForm.CreateKey(true);
                        canCreateKey = false;
                    }
                    rotationGismoSwingArrow.IsActing = false;
                    base.OnMouseUp(sender, e);
                }

                /// <summary>
                /// selectedAxisIndex is set by the hover test in OnMouseMove. With the left button
                /// over an axis, rotation starts from arrow.matrix and view adjustment is turned
                /// off, so the drag turns the gizmo instead of the camera. Base OnMouseDown is not
                /// called, so the right double-click deselect does not apply in this operation.
                /// </summary>
                public override void OnMouseDown(object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        if (this.rotationGismoSwingArrow.selectedAxisIndex != -1)
                        {
                            this.rotationGismoSwingArrow.Activate(this.arrow.matrix);
                        }
                        if (this.rotationGismoSwingArrow.selectedAxisIndex != -1)
                        {
                            this.graphicWindow.cursorClerk.canAdjustView = false;
                        }
                    }
                }

                /// <summary>
                /// While no rotation is active, the cursor position is hit-tested to pick an axis.
                /// During a rotation, each move feeds the cursor's screen delta to the gizmo, marks
                /// it for update and arms canCreateKey.
                /// </summary>
                public override void OnMouseMove(object sender, MouseEventArgs e)
                {
                    if (this.rotationGismoSwingArrow.IsActing == false)
                    {
                        this.rotationGismoSwingArrow.FindSelectedAxisToRotate(e.X, e.Y, false);
                    }
                    else
                    {
                        this.rotationGismoSwingArrow.NewCursorMovedVector = this.graphicWindow.cursorClerk.GetCursorMovedScreenVector();
                        this.rotationGismoSwingArrow.canUpdate = true;
                        this.canCreateKey = true;
                    }
                }


                /// <summary>
                /// Same as the water operation: clears both caches, and a null or non-flag
                /// selection closes the form and returns to selectCharacterOp.
                /// </summary>
                public override void OnCharacterSelected(Character character)
                {
                    this.currentStepSave = null;
                    this.updateTimeFromStepSave = -1;
                    if (character == null || character is FlagCharacter == false)
                    {
                        this.settingForm.Close();
                        this.operationManager.StartLiveOnOperation(this.operationManager.selectCharacterOp);
                    }
                }

                public override void OnGraphicWindowClosing()
                {
                    this.settingForm.Close();
                }

                /// <summary>
                /// Used by the setting form's track bars: a temporary record is taken when a bar
                /// gains focus and is confirmed on focus loss only if the value changed.
                /// </summary>
                private void CreateTemperaryUndoRedoRecord()
                {
                    this.graphicWindow.undoRedoManager.RecordTemporaryKeyForUndo(this.operationManager.SelectedCharacter, "Set flag");
                }

                private void ConfirmUdoRedoRecord()
                {
                    this.graphicWindow.undoRedoManager.ConfirmTemporaryKeyRecordForUndo();
                }

                /// <summary>
                /// Builds the wind matrix passed to CreateFlagKey. Global wind uses the arrow's
                /// world orientation with scale and translation removed. Local wind uses the arrow
                /// matrix times the same quarter turn about Z that Update builds into ParentMatrix;
                /// Update applies the inverse of both forms when it reads a step back.
                /// </summary>
                private void CreateKey(bool isLocalWind, bool randomDirection, bool randomAround, bool randomHorizontalOnly, bool randomHorizontalAndUpward, bool randomHorizontalAndDownward, bool randomAllDirection, bool randomAroundLocal, float windStrength, float turbulenceStrength, bool setUndoRedoRecord)
                {
                    Character currentCharacter = this.operationManager.SelectedCharacter;
                    if (currentCharacter != null && currentCharacter is FlagCharacter)
                    {
                        Matrix matrix;
                        if (isLocalWind == false)
                        {
                            // In SlimDX's row-vector convention, the arrow's own rotation is
                            // applied before its parent. Rows 1 to 3 are the basis axes, so
                            // normalizing each removes parent scale; for example, a row of length
                            // 2 becomes length 1.
                            matrix = this.arrow.matrix * this.arrow.ParentMatrix;
                            Vector3 e1 = new Vector3(matrix.M11, matrix.M12, matrix.M13);
                            Vector3 e2 = new Vector3(matrix.M21, matrix.M22, matrix.M23);
                            Vector3 e3 = new Vector3(matrix.M31, matrix.M32, matrix.M33);
                            e1.Normalize();
                            e2.Normalize();
                            e3.Normalize();
                            matrix.M11 = e1.X;
                            matrix.M12 = e1.Y;
                            matrix.M13 = e1.Z;
                            matrix.M21 = e2.X;
                            matrix.M22 = e2.Y;
                            matrix.M23 = e2.Z;
                            matrix.M31 = e3.X;
                            matrix.M32 = e3.Y;
                            matrix.M33 = e3.Z;
                            // Row 4 holds the translation, so zeroing it leaves a pure direction
                            // matrix; M44 is left untouched.
                            matrix.M41 = 0;
                            matrix.M42 = 0;
                            matrix.M43 = 0;
                        }
                        else
                        {
                            matrix = this.arrow.matrix * Matrix.RotationZ(-(float)System.Math.PI / 2.0f);
                        }
                        // The undo record is taken before CreateFlagKey so that it holds the state
                        // prior to the key.
                        if (setUndoRedoRecord)
                        {
                            this.operationManager.graphicWindow.CreateKeyRecordForUndo(currentCharacter, "Set flag");
                        }

                        this.graphicWindow.CreateFlagKey(currentCharacter, this.graphicWindow.timeScaler.currentScaleNum, isLocalWind, randomDirection, randomAround, randomHorizontalOnly, randomHorizontalAndUpward, randomHorizontalAndDownward, randomAllDirection, randomAroundLocal, matrix, windStrength, turbulenceStrength);

                        // After the key is written, the direction view is regenerated and the new
                        // step is cached, so the next Update does not rebuild the arrow from it.
                        // The view is then redrawn and the time cache reset.
                        this.GenerateFlagDesignView(currentCharacter);
                        BaseStep currentStepSave;
                        int updateTimeFromStepSave;
                        this.operationManager.SelectedCharacter.boneAction.additionalAction.GetCurrentStep(this.graphicWindow.timeScaler.currentScaleNum, out currentStepSave, out updateTimeFromStepSave);
                        this.currentStepSave = currentStepSave;
                        this.graphicWindow.UpdateView();
                        this.updateTimeFromStepSave = -1;
                    }
                }

                /// <summary>
                /// canRenderOverAll is cleared while the direction view is generated for the
                /// current time, then restored before a redraw is requested.
                /// </summary>
                private void GenerateFlagDesignView(Character character)
                {
                    this.operationManager.mainForm.canRenderOverAll = false;
                    ((FlagCharacter)character).GenerateDirectionLooking(this.graphicWindow.timeScaler.currentScaleNum);
                    this.operationManager.mainForm.canRenderOverAll = true;
                    this.graphicWindow.UpdateView();
                }

                /// <summary>
                /// Only marks the gizmo; its recomputation happens on the next Update.
                /// </summary>
                public override void UpdateView()
                {
                    this.rotationGismoSwingArrow.canUpdate = true;
                }

                /// <summary>
                /// Shares the graphic window's supressWaterUpdate flag with the water operation.
                /// Each call rebuilds ParentMatrix and the arrow scale for the selected flag. The
                /// arrow matrix, the form and the design view are rebuilt only when the step
                /// reference changes.
                /// </summary>
                public override void Update()
                {
                    if (this.graphicWindow.supressWaterUpdate)
                    {
                        this.currentStepSave = null;
                        return;
                    }

                    if (this.operationManager.SelectedCharacter != null &&
                        this.operationManager.SelectedCharacter is FlagCharacter)
                    {
                        // Uses the root's first child as parent frame when one exists, otherwise
                        // the root itself.
                        FrameDerived parentFrame = this.operationManager.selectedCharacter.frameRoot.FirstChild != null ?
                            (FrameDerived)this.operationManager.selectedCharacter.frameRoot.FirstChild :
                            this.operationManager.selectedCharacter.frameRoot;
                        // The quarter turn about Z is applied first, then the parent's combined
                        // transform; CreateKey and the step reload both rely on this same product.
                        this.arrow.ParentMatrix = Matrix.RotationZ(-(float)System.Math.PI / 2.0f) * parentFrame.CombinedTransformationMatrix;
                        // The arrow is scaled from the root frame's thickness and bone length,
                        // regardless of which frame was chosen as parent.
                        float bold = this.operationManager.SelectedCharacter.frameRoot.FreshThickness;
                        float length = this.operationManager.SelectedCharacter.frameRoot.designPurposeProperties.BoneLength;
                        this.arrow.SetScale(bold, length);
                        BaseStep currentStepSave;
                        int updateTimeFromStepSave;
                        this.operationManager.SelectedCharacter.boneAction.additionalAction.GetCurrentStep(this.graphicWindow.timeScaler.currentScaleNum, out currentStepSave, out updateTimeFromStepSave);
                        // When the new step is null, only the cache is updated: the arrow keeps
                        // its previous matrix and the form is not reloaded.
                        if (currentStepSave != this.currentStepSave)
                        {
                            this.currentStepSave = currentStepSave;
                            if (currentStepSave != null)
                            {
                                if (((FlagCharacter.ClothActionStep)currentStepSave).isLocalWind == false)
                                {
                                    // Reverses the global branch of CreateKey: the stored world
                                    // matrix times the inverse parent gives the arrow-local
                                    // matrix, which is then renormalized and stripped of
                                    // translation. If the parent scales by 2, the local rows come
                                    // out with length 0.5 and are normalized back to 1.
                                    Matrix windMatrix = ((FlagCharacter.ClothActionStep)currentStepSave).windDirMatrix * Matrix.Invert(this.arrow.ParentMatrix);
                                    Vector3 e1 = new Vector3(windMatrix.M11, windMatrix.M12, windMatrix.M13);
                                    Vector3 e2 = new Vector3(windMatrix.M21, windMatrix.M22, windMatrix.M23);
                                    Vector3 e3 = new Vector3(windMatrix.M31, windMatrix.M32, windMatrix.M33);
                                    e1.Normalize();
                                    e2.Normalize();
                                    e3.Normalize();
                                    windMatrix.M11 = e1.X;
                                    windMatrix.M12 = e1.Y;
                                    windMatrix.M13 = e1.Z;
                                    windMatrix.M21 = e2.X;
                                    windMatrix.M22 = e2.Y;
                                    windMatrix.M23 = e2.Z;
                                    windMatrix.M31 = e3.X;
                                    windMatrix.M32 = e3.Y;
                                    windMatrix.M33 = e3.Z;
                                    windMatrix.M41 = 0;
                                    windMatrix.M42 = 0;
                                    windMatrix.M43 = 0;
                                    this.arrow.matrix = windMatrix;
                                }
                                else
                                {
                                    // Reverses the local branch of CreateKey by multiplying with
                                    // the inverse of the same quarter turn about Z.
                                    this.arrow.matrix = ((FlagCharacter.ClothActionStep)currentStepSave).windDirMatrix * Matrix.Invert(Matrix.RotationZ(-(float)System.Math.PI / 2.0f));
                                }
                                this.settingForm.Update((FlagCharacter.ClothActionStep)currentStepSave);
                                if (this.graphicWindow.isPlayingAnimation == false)
                                {// Iniside UpdateTimeFromStep(), this method is not called when playing animations
                                 // Therefore, each time UpdateTimeFromStep() and animation speed changed, play animation method should generate drops
                                 // Extra control of generating drop is necessary
                                 // It may make the code more complex
                                 // Since it do not cause significant bad user experience, this method is not called while playing animation
                                    this.GenerateFlagDesignView(this.operationManager.SelectedCharacter);
                                }
                            }
                        }
                        // canRender is set on every Update while a flag is selected. The gizmo is
                        // recomputed only when canUpdate was set, by UpdateView or by a drag.
                        this.arrow.canRender = true;
                        if (this.rotationGismoSwingArrow.canUpdate)
                        {
                            this.rotationGismoSwingArrow.Update();
                        }
                    }
                }

                /// <summary>
                /// FlagSettingForm bound to one SetFlag operation; its create-key button writes a
                /// key with an undo record.
                /// </summary>
                public class SettingForm : FlagSettingForm
                {
                    SetFlag operation;

                    public SettingForm(SetFlag operation)
                        : base(operation.graphicWindow, null)
                    {
                        this.operation = operation;
                        this.btnCreateKey.Click += CreateKey_Click;
                    }

                    private void CreateKey_Click(object sender, EventArgs e)
                    {
                        this.CreateKey(true);
                    }

                    /// <summary>
                    /// Collects the radio and check states as flags. Both strengths are bar
                    /// fractions of their Maximum; for example, 50 of 100 gives 0.5. Everything is
                    /// then handed to the operation together with the caller's undo choice.
                    /// </summary>
                    public override void CreateKey(bool setUndoRedoRecord)
                    {
                        bool isLocalWind = this.rdbLocaleDirection.Checked;
                        bool randomDirection = this.cbxRandomDirection.Checked;
                        bool randomAround = this.rdbAround.Checked;

                        bool randomHorizontalOnly = rdbHorizontalOnly.Checked;
                        bool randomHorizontalAndUpward = rdbHorizontalAndUpward.Checked;
                        bool randomHorizontalAndDownward = rdbHorizontalAndDownward.Checked;
                        bool randomAllDirection = rdbAllDirection.Checked;

                        bool randomAroundLocal = this.cbxRandomDirectionLocal.Checked;
                        float windStrength = (float)this.trbrWindStrength.Value / (float)this.trbrWindStrength.Maximum;
                        float turbulenceStrength = (float)this.trbrTurbulenceStrength.Value / (float)this.trbrTurbulenceStrength.Maximum;
                        this.operation.CreateKey(isLocalWind, randomDirection, randomAround, randomHorizontalOnly, randomHorizontalAndUpward, randomHorizontalAndDownward, randomAllDirection, randomAroundLocal, windStrength, turbulenceStrength, setUndoRedoRecord);
                    }

                    /// <summary>
                    /// The temporary undo record is taken before base handling, so it holds the
                    /// state from before the bar is moved.
                    /// </summary>
                    protected override void OnTrackBar_GotFocus(object sender, System.EventArgs e)
                    {
                        this.operation.CreateTemperaryUndoRedoRecord();
                        base.OnTrackBar_GotFocus(sender, e);
                    }

                    /// <summary>
                    /// Base handling runs first; the temporary record is confirmed only when
                    /// tbrValueChanged is set, otherwise it is left unconfirmed.
                    /// </summary>
                    protected override void OnTrackBar_LostFocus(object sender, System.EventArgs e)
                    {
                        base.OnTrackBar_LostFocus(sender, e);
                        if (tbrValueChanged)
                        {
                            this.operation.ConfirmUdoRedoRecord();
                        }
                    }
                }
            }

            public partial class LiveOnOperation : BaseLiveOnOperation
            {
                /// <summary>
                /// Manager that owns this operation; it is also used to switch the live operation
                /// and to read the selection.
                /// </summary>
                protected OperationManager operationManager;
                /// <summary>
                /// Last step object pushed to the UI. Setting it to null makes the next step
                /// comparison count as a change.
                /// </summary>
                protected BaseStep currentStepSave;
                protected Control controlGroupBox;
                /// <summary>
                /// Each assignment subscribes the control's Click again, so assigning the same
                /// control twice subscribes twice. A null value throws before the field is stored.
                /// </summary>
                protected Control ControlGroupBox
                {
                    set
                    {
                        value.Click += OnConrolGroupBox_Click;
                        this.controlGroupBox = value;
                    }
                }

                /// <summary>
                /// Clicking the group box makes this operation live unless it already is.
                /// </summary>
                private void OnConrolGroupBox_Click(object sender, System.EventArgs e)
                {
                    if (this.operationManager.liveOnOperationCurrent != this)
                    {
                        this.operationManager.StartLiveOnOperation(this);
                    }
                }

                protected Character workingCharacter;
                protected FrameDerived prevSelectedFrame;
                /// <summary>
                /// Returns canExit, which is true unless a subclass changes it.
                /// </summary>
                public virtual bool CanExit
                {
                    get { return canExit; }
                }

                public virtual bool CanSelectFrameFromTreeView { get { return false; } }

                /// <summary>
                /// -1 is the value every reset method in this class writes.
                /// </summary>
                protected int updateTimeFromStepSave = -1;
                protected bool canExit = true;

                /// <summary>
                /// Registration happens in the constructor, so every constructed operation appears
                /// in the manager's operations list.
                /// </summary>
                public LiveOnOperation(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager)
                    : base(graphicWindow)
                {
                    this.operationManager = operationManager;
                    this.operationManager.operations.Add(this);
                }

                /// <summary>
                /// First clears any frame highlight on the selected character and the manager's
                /// SelectedFrame. The frame remembered at the last Exit is restored only if it
                /// belongs to the currently selected character; otherwise the operation starts with
                /// no frame selected.
                /// </summary>
                public override void Begin()
                {
                    if (this.operationManager.selectedCharacter != null)
                    {
                        this.operationManager.selectedCharacter.SelectFrame(null, null);
                    }
                    this.operationManager.SelectedFrame = null;
                    if (this.prevSelectedFrame != null &&
                        this.prevSelectedFrame.character == this.operationManager.selectedCharacter)
                    {
                        this.operationManager.SelectedFrame = this.prevSelectedFrame;
                    }
                    if (this.operationManager.SelectedFrame != null)
                    {
                        this.operationManager.SelectedFrame.character.SelectFrame(this.operationManager.SelectedFrame, null);
                    }
                }

                /// <summary>
                /// base.Exit runs first. The manager's SelectedFrame is then remembered for the
                /// next Begin, and the character's highlight is cleared, but the manager's
                /// SelectedFrame itself is not reset here.
                /// </summary>
                public override void Exit()
                {
                    base.Exit();
                    this.prevSelectedFrame = this.operationManager.SelectedFrame;
                    if (this.operationManager.selectedCharacter != null)
                    {
                        this.operationManager.selectedCharacter.SelectFrame(null, null);
                    }
                }

                /// <summary>
                /// A right-button double click clears both the character's frame highlight and the
                /// manager's SelectedFrame.
                /// </summary>
                public override void OnMouseDown(object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Right &&
                        this.graphicWindow.cursorClerk.mouseRightBtnDoubleClicked)
                    {
                        if (this.operationManager.SelectedFrame != null)
                        {
                            this.operationManager.SelectedFrame.character.SelectFrame(null, null);
                            this.operationManager.SelectedFrame = null;
                        }
                    }
                }

                /// <summary>
                /// Resets only the time cache; ResetUpdateTimeFromStep also clears the step cache.
                /// </summary>
                public virtual void EnableUIUpdate()
                {
                    this.updateTimeFromStepSave = -1;
                }

                public void ResetUpdateTimeFromStep()
                {
                    this.currentStepSave = null;
                    this.updateTimeFromStepSave = -1;
                }

                /// <summary>
                /// Resets the time cache and then runs Update at once; currentStepSave is left as
                /// it was.
                /// </summary>
                public void UpdateUnconditional()
                {
                    this.updateTimeFromStepSave = -1;
                    this.Update();
                }

                /// <summary>
                /// Does nothing by default; SetWater and SetFlag override it with their
                /// step-polling refresh.
                /// </summary>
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
            /// Plain data holder for a frame's swing and spin settings; it has no behaviour of its
            /// own.
            /// </summary>
            public class FrameSwingSpinSet
            {
                public BoneActionSettings.BoneActionStyle style;
                public Vector3 vSwing = new Vector3();
                public float swingSpeed;
                public float spinSpeed;
                public bool IsSwingToSuitNextKey;
                public bool IsSpinToSuitNextKey;
            }

            /// <summary>
            /// Animation texture form that, on closing, disposes the form held by the manager and
            /// clears that reference.
            /// </summary>
            public class SetAnimationTextureFormDerived : SetAnimationTextureForm
            {
                OperationManager operationManager;

                public SetAnimationTextureFormDerived(OperationManager operationManager, FrontOperationForm parentForm)
                    : base(operationManager.graphicWindow, parentForm)
                {
                    this.operationManager = operationManager;
                    this.Closing += new System.ComponentModel.CancelEventHandler(this.Form_Closing);
                }

                /// <summary>
                /// Closing is not cancelled, so the close proceeds after the manager's reference
                /// has been disposed and cleared.
                /// </summary>
                private void Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
                {
                    this.operationManager.setAnimationTextureForm.Dispose();
                    this.operationManager.setAnimationTextureForm = null;
                }
            }

            public partial class ObjectAnimationLevelSettingFormDerived : ObjectAnimationLevelSettingForm
            {
                /// <summary>
                /// Operation to restore when this form is hidden; SaveOperation writes it.
                /// </summary>
                LiveOnOperation liveOnOperationSave;
                OperationManager operationManager;
                decimal bodyScaleValSave;
                decimal boneScaleValSave;
                decimal meshMatrixPalleteFactorValueSave;
                /// <summary>
                /// Write-only; pushes the value into the body-scale numeric control through
                /// My3DUtil.
                /// </summary>
                public float BodyScale
                {
                    set
                    {
                        My3DUtil.SetNudControlValue(value, numericUpDownBodyScale);
                    }
                }
                /// <summary>
                /// The form is closed before the click is forwarded to the graphic window.
                /// </summary>
                private void cbxShadowImg_Click(object sender, EventArgs e)
                {
                    this.Close();
                    ((AnimationDesignGraphicWindow)graphicWindow).OnAnimationControlClick(sender, e, true, false);
                }

                /// <summary>
                /// Same sequence as the shadow image checkbox: close, then forward the click.
                /// </summary>
                private void cbxAnimationTexture_Click(object sender, EventArgs e)
                {
                    this.Close();
                    ((AnimationDesignGraphicWindow)graphicWindow).OnAnimationControlClick(sender, e, true, false);
                }

                /// <summary>
                /// Closing is cancelled and the form only hidden, so it keeps its state for the
                /// next showing. The operation saved before this form took over is then restored if
                /// it is not already live.
                /// </summary>
                private void Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
                {
                    e.Cancel = true;
                    Hide();

                    if (operationManager.liveOnOperationCurrent != liveOnOperationSave)
                    {
                        operationManager.StartLiveOnOperation(liveOnOperationSave);
                    }

                }

                /// <summary>
                /// Saves the current operation only if it is not one of the six operations this
                /// form starts itself. For example, with selectCharacterOp live, clicking body
                /// scale saves it; a later click on bone scale does not overwrite it, because
                /// scaleCharacter is then live. Hiding the form returns to selectCharacterOp.
                /// </summary>
                private void SaveOperation()
                {
                    if (operationManager.liveOnOperationCurrent != operationManager.scaleCharacter &&
                        operationManager.liveOnOperationCurrent != operationManager.scaleBoneSize &&
                        operationManager.liveOnOperationCurrent != operationManager.frameCascadeRotationSetter &&
                        operationManager.liveOnOperationCurrent != operationManager.frameCascadeMoveSetter &&
                        operationManager.liveOnOperationCurrent != operationManager.setPositionFrame &&
                        operationManager.liveOnOperationCurrent != operationManager.setEyeFrame)
                    {
                        liveOnOperationSave = operationManager.liveOnOperationCurrent;
                    }
                }

                /// <summary>
                /// The UI is switched first and SaveOperation runs before StartLiveOnOperation, so
                /// it still sees the operation that was live before this click.
                /// </summary>
                protected override void cbxBodyScale_Click(object sender, System.EventArgs e)
                {
                    EnableBodyScaleOperation();

                    SaveOperation();

                    operationManager.StartLiveOnOperation(operationManager.scaleCharacter);
                }

                /// <summary>
                /// Enabling one mode disables the other five, so only one mode's controls are
                /// active at a time; body scale uses images 1 and 0.
                /// </summary>
                private void EnableBodyScaleOperation()
                {
                    cbxBodyScale.ImageIndex = 1;
                    numericUpDownBodyScale.Enabled = true;

                    DisableBoneScaleOperation();
                    DisableBoneCascadeRotationSettingOperation();
                    DisableBoneCascadeMoveSettingOperation();
                    DisablePositionFrameOperation();
                    DisableEyeFrameOperation();
                }

                private void DisableBodyScaleOperation()
                {
                    cbxBodyScale.ImageIndex = 0;
                    numericUpDownBodyScale.Enabled = false;
                }

                /// <summary>
                /// Same order as body scale: enable the UI, save the operation, then start
                /// scaleBoneSize.
                /// </summary>
                protected override void cbxBoneScale_Click(object sender, System.EventArgs e)
                {
                    EnahleBoneScaleOperation();

                    SaveOperation();

                    operationManager.StartLiveOnOperation(operationManager.scaleBoneSize);
                }

                /// <summary>
                /// Enables every control in the bone group box; bone scale uses images 3 and 2.
                /// </summary>
                private void EnahleBoneScaleOperation()
                {
                    cbxBoneScale.ImageIndex = 3;
                    foreach (Control control in gbxBone.Controls)
                    {
                        control.Enabled = true;
                    }

                    DisableBodyScaleOperation();
                    DisableBoneCascadeRotationSettingOperation();
                    DisableBoneCascadeMoveSettingOperation();
                    DisablePositionFrameOperation();
                    DisableEyeFrameOperation();
                }

                /// <summary>
                /// Leaves cbxBoneScale itself enabled so the mode can be chosen again.
                /// </summary>
                private void DisableBoneScaleOperation()
                {
                    cbxBoneScale.ImageIndex = 2;
                    foreach (Control control in gbxBone.Controls)
                    {
                        if (control != cbxBoneScale)
                        {
                            control.Enabled = false;
                        }
                    }
                }

                /// <summary>
                /// Same order as the other mode clicks: enable the UI, save the operation, then
                /// start setPositionFrame.
                /// </summary>
                protected override void cbxSetPositionBone_Click(object sender, EventArgs e)
                {
                    EnahlePositionFrameOperation();

                    SaveOperation();

                    operationManager.StartLiveOnOperation(operationManager.setPositionFrame);
                }

                /// <summary>
                /// Position and eye modes share btnPositionBoneEyeBoneApply. The disable calls
                /// above can turn it off, so enabling it last leaves it on; position uses images 9
                /// and 8.
                /// </summary>
                private void EnahlePositionFrameOperation()
                {
                    cbxSetPositionBone.ImageIndex = 9;

                    DisableBodyScaleOperation();
                    DisableBoneScaleOperation();
                    DisableBoneCascadeRotationSettingOperation();
                    DisableBoneCascadeMoveSettingOperation();
                    DisableEyeFrameOperation();

                    btnPositionBoneEyeBoneApply.Enabled = true;
                }

                private void DisablePositionFrameOperation()
                {
                    cbxSetPositionBone.ImageIndex = 8;

                    btnPositionBoneEyeBoneApply.Enabled = false;
                }

                /// <summary>
                /// Without a selection in the scene, only an information box is shown. Otherwise
                /// the character's default position frame, or its root when there is none, is
                /// paired with the selected frame in a modal dialog. This form is hidden while the
                /// dialog runs, and the setting is applied only on OK. The scene is updated on
                /// every path.
                /// </summary>
                private void SetPositionFrame()
                {
                    if (!operationManager.setPositionFrame.HasSelection)
                    {
                        MessageBox.Show("No bone has been selected on the scene.", "Setting position bone",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        FrameDerived positionFrame = operationManager.selectedFrame.character.defaultPositionFrame != null ?
                            operationManager.selectedFrame.character.defaultPositionFrame : operationManager.selectedFrame.character.frameRoot;
                        FrameDerived additionalPositionFrame = operationManager.selectedFrame;

                        PositionBoneSettingForm form = new PositionBoneSettingForm(
                            graphicWindow, null, positionFrame.Name, additionalPositionFrame.Name, this, operationManager.setPositionFrame.GetMatrix());

                        Visible = false;
                        if (((AnimationDesignGraphicWindow)graphicWindow).ShowDialog(form) == DialogResult.OK)
                        {
                            operationManager.setPositionFrame.SetSetting();
                        }
                        Visible = true;
                    }

                    UpdateScene();
                }

                /// <summary>
                /// Same order as the other mode clicks, for setEyeFrame.
                /// </summary>
                protected override void cbxSetEyeBone_Click(object sender, EventArgs e)
                {
                    EnahleEyeFrameOperation();

                    SaveOperation();

                    operationManager.StartLiveOnOperation(operationManager.setEyeFrame);
                }

                /// <summary>
                /// As with position mode, the disable calls come before the shared apply button is
                /// enabled; eye uses images 11 and 10.
                /// </summary>
                private void EnahleEyeFrameOperation()
                {
                    cbxSetEyeBone.ImageIndex = 11;

                    DisableBodyScaleOperation();
                    DisableBoneScaleOperation();
                    DisableBoneCascadeRotationSettingOperation();
                    DisableBoneCascadeMoveSettingOperation();
                    DisablePositionFrameOperation();

                    btnPositionBoneEyeBoneApply.Enabled = true;
                }

                private void DisableEyeFrameOperation()
                {
                    cbxSetEyeBone.ImageIndex = 10;

                    btnPositionBoneEyeBoneApply.Enabled = false;
                }

                /// <summary>
                /// Mirrors SetPositionFrame for the eye bone. The dialog receives the character's
                /// current eye frame name, or null when none is set, along with the selected
                /// frame's name.
                /// </summary>
                private void SetEyeFrame()
                {
                    if (!operationManager.setEyeFrame.HasSelection)
                    {
                        MessageBox.Show("No bone has been selected on the scene.", "Setting eye bone",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        string orginEyeFrameName = operationManager.selectedFrame.character.eyeFrame != null ?
                            operationManager.selectedFrame.character.eyeFrame.Name : null;
                        string eyeFrameName = operationManager.selectedFrame.Name;

                        EyeBoneSettingForm form = new EyeBoneSettingForm(
                            graphicWindow, null, orginEyeFrameName, eyeFrameName, this, operationManager.setEyeFrame.GetMatrix());

                        Visible = false;
                        if (((AnimationDesignGraphicWindow)graphicWindow).ShowDialog(form) == DialogResult.OK)
                        {
                            operationManager.setEyeFrame.SetSetting();
                        }
                        Visible = true;
                    }

                    UpdateScene();
                }

                /// <summary>
                /// The shared apply button acts only in position or eye mode; in any other live
                /// operation the click does nothing.
                /// </summary>
                protected override void btnPositionBoneEyeBoneApply_Click(object sender, EventArgs e)
                {
                    if (operationManager.liveOnOperationCurrent == operationManager.setPositionFrame)
                    {
                        SetPositionFrame();
                    }
                    else if (operationManager.liveOnOperationCurrent == operationManager.setEyeFrame)
                    {
                        SetEyeFrame();
                    }
                }

                /// <summary>
                /// The matrix goes to whichever of the position or eye operations is live, and is
                /// ignored otherwise.
                /// </summary>
                public override void SetSpecialFrameEmbededMatrix(Matrix matrix)
                {
                    if (operationManager.liveOnOperationCurrent == operationManager.setPositionFrame)
                    {
                        operationManager.setPositionFrame.SetMatrix(matrix);
                    }
                    else if (operationManager.liveOnOperationCurrent == operationManager.setEyeFrame)
                    {
                        operationManager.setEyeFrame.SetMatrix(matrix);
                    }
                }
            }
        }
    }
}
