/*
 * Implements the animation designer's interactive editing modes for water and flag characters,
 * plus form subclasses for animation textures and object-level settings. SetWater and SetFlag
 * subscribe to a main-form control's activate and showSettingForm events, toggle that control in
 * Begin and Exit, and open a modal setting form on a separate thread. Their Update methods read
 * the selected character's additional-action step at the time scaler's position and reload the
 * form only when that step differs from the cached currentStepSave. Creating a key runs from the
 * form's button or a mouse release, through the operation's private CreateKey, into the graphic
 * window, and then regenerates the design preview. The object-level form switches among six
 * sub-operations and remembers the operation that was active before, so it can restore it when the
 * form closes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using System.Threading;
using System.Web;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class OperationManager
        {
            private partial class SetWater : LiveOnOperation
            {
                public partial class SettingForm : WaterSettingForm
                {
					#region Constructors
				
                    /// <summary>
                    /// Hands the base form the graphic window and null, keeps the owning operation
                    /// for callbacks, and routes the Create Key button to CreateKey with undo
                    /// recording on.
                    /// </summary>
                    public SettingForm(SetWater operation)
                        : base(operation.graphicWindow, null)
                    {
                        this.operation = operation;
                        btnCreateKey.Click += new System.EventHandler(CreateKey_Click);
                    }
					#endregion
				
                    #region Methods
					
                    private void CreateKey_Click(object sender, System.EventArgs e)
                    {
                        CreateKey(true);
                    }

                    /// <summary>
                    /// Copies each entry of dropings into a
                    /// WaterCharacter.WaterActionStep.WaterDrop with its position, drop-down flag
                    /// and weight. The random weight is the track bar's fraction of its maximum,
                    /// e.g. 30 of 100 gives 0.3. int.Parse throws a FormatException if the
                    /// max-drops combo box text is not an integer.
                    /// </summary>
                    protected override void CreateKey(bool setUndoRedoRecord)
                    {
                        ArrayList drops = new ArrayList();
                        foreach (WaterDrop drop in dropings)
                        {
                            drops.Add(new WaterCharacter.WaterActionStep.WaterDrop(drop.AbstractPosition, drop.isDropDown, drop.Weight));
                        }

                        operation.CreateKey(cbxRandom.Checked, int.Parse(cmbxMaxDrops.Text), (float)trbrRandomWeight.Value / (float)trbrRandomWeight.Maximum, drops, true);
                    }

                    /// <summary>
                    /// Base layout runs first, then the operation reloads the form from the key at
                    /// the current time, so a relayout always shows the current key's values.
                    /// </summary>
                    protected override void WaterSettingForm_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
                    {
                        base.WaterSettingForm_Layout(sender, e);

                        operation.UpdateSettingFormUI();
                    }
					#endregion
				
                }
                /// <summary>
                /// Binds the operation to the water setting control's checkbox, using image index 1
                /// for checked and 0 for unchecked. Builds the setting form once; later calls reuse
                /// it and close it rather than rebuild it.
                /// </summary>
                public SetWater(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager)
                    : base(graphicWindow, operationManager)
                {
                    controlCheckBox = this.operationManager.mainForm.waterSettingControl.ControlCheckBox;
                    controlCbxCheckedImgIndex = 1;

                    controlCbxUnCheckedImgIndex = 0;

                    ControlGroupBox = this.operationManager.mainForm.waterSettingControl;

                    settingForm = new SettingForm(this);

                    this.operationManager.mainForm.waterSettingControl.activate += new WaterSettingControl.Activate(Activate);

                    this.operationManager.mainForm.waterSettingControl.showSettingForm += new WaterSettingControl.ShowSettingForm(ShowSettingForm);
                }

                /// <summary>
                /// Reports the control click to the graphic window, then makes the manager's
                /// setWater instance the live operation.
                /// </summary>
                private void Activate()
                {
                    operationManager.graphicWindow.OnAnimationControlClick(controlCheckBox, null, true, false);

                    operationManager.StartLiveOnOperation(operationManager.setWater);
                }

                /// <summary>
                /// Opens the form only when no animation is playing and a WaterCharacter is
                /// selected. A new dialog thread starts only if none exists or the previous one has
                /// finished, so at most one copy of the dialog runs.
                /// </summary>
                private void ShowSettingForm()
                {
                    if (!graphicWindow.isPlayingAnimation && operationManager.selectedCharacter != null
                        && operationManager.selectedCharacter is WaterCharacter)
                    {
                        if (settingFormThread == null || !settingFormThread.IsAlive)
                        {
                            settingFormThread = new Thread(LoadSettingFormThread);
                            settingFormThread.Start();
                        }
                    }
                }

                /// <summary>
                /// ShowDialog blocks this background thread until the form closes, which keeps
                /// settingFormThread.IsAlive true for as long as the dialog is open.
                /// </summary>
                private void LoadSettingFormThread()
                {
                    graphicWindow.ShowDialog(settingForm); 
                }

                /// <summary>
                /// Shows the control as checked and enables its settings button while this mode is
                /// live.
                /// </summary>
                public override void Begin()
                {
                    controlCheckBox.Checked = true;

                    controlCheckBox.ImageIndex = controlCbxCheckedImgIndex;

                    operationManager.mainForm.waterSettingControl.SettingButtonEnabled = true;

                    updateTimeFromStepSave = -1;
                }

                /// <summary>
                /// Base exit runs first; the settings button is disabled and the form closed
                /// afterwards.
                /// </summary>
                public override void Exit()
                {
                    base.Exit();

                    operationManager.mainForm.waterSettingControl.SettingButtonEnabled = false;

                    settingForm.Close();
                }

                /// <summary>
                /// Clearing the cached step makes the next Update reload the form for the new
                /// selection. A selection that is not a water character closes the form and hands
                /// control to selectCharacterOp.
                /// </summary>
                public override void OnCharacterSelected(Character character)
                {
                    currentStepSave = null;
                    updateTimeFromStepSave = -1;
                    if (character == null || !(character is WaterCharacter))
                    {
                        settingForm.Close();

                        operationManager.StartLiveOnOperation(operationManager.selectCharacterOp);
                    }
                }

                public override void OnGraphicWindowClosing()
                {
                    settingForm.Close();
                }

                /// <summary>
                /// Sets supressUpdate for the length of key creation so Update does not react to
                /// the step changing part-way through. Afterwards the new step is cached as
                /// currentStepSave, so the next Update sees no change and does not overwrite the
                /// form with the values it just sent.
                /// </summary>
                private void CreateKey(bool randomSet, int maxRandomDrops, float randomMaxWeight, ArrayList drops,
                    bool setUndoRedoRecord)
                {
                    Character character = operationManager.SelectedCharacter;
                    if (character != null && character is WaterCharacter)
                    {
                        supressUpdate = true;
                        if (setUndoRedoRecord)
                        {
                            // The undo record is taken before the key is written, so undoing
                            // returns to the state before this key.
                            operationManager.graphicWindow.CreateKeyRecordForUndo(character, "Set water");
                        }
						
                        graphicWindow.CreateWaterKey(character, graphicWindow.timeScaler.currentScaleNum, randomSet, maxRandomDrops, randomMaxWeight, drops);

                        GenerateDropsDesignView(character);

                        BaseStep step;
                        int index;
                        operationManager.SelectedCharacter.boneAction.additionalAction.GetCurrentStep((float)graphicWindow.timeScaler.currentScaleNum, out step, out index);
                        currentStepSave = step;

                        supressUpdate = false;
                    }
                }

                /// <summary>
                /// Clears mainForm.canRenderOverAll while the character rebuilds its drops design
                /// view for the current time, sets it back, then redraws.
                /// </summary>
                private void GenerateDropsDesignView(Character character)
                {
                    operationManager.mainForm.canRenderOverAll = false;
                    WaterCharacter waterCharacter = (WaterCharacter)character;
                    waterCharacter.GeneratingDropsDesignView(graphicWindow.timeScaler.currentScaleNum);
                    operationManager.mainForm.canRenderOverAll = true;

                    graphicWindow.UpdateView();
                }

                /// <summary>
                /// While graphicWindow.supressWaterUpdate is set, the cached step is dropped so the
                /// form reloads once suppression ends. Otherwise the form refreshes only when the
                /// step at the current time differs from the cached one, and the drops preview is
                /// rebuilt only when playback is stopped.
                /// </summary>
                public override void Update()
                {
                    if (graphicWindow.supressWaterUpdate)
                    {
                        currentStepSave = null;
                        return;
                    }

                    if (operationManager.SelectedCharacter != null && operationManager.SelectedCharacter is WaterCharacter)
                    {
                        BaseStep step;
                        int index;
                        operationManager.SelectedCharacter.boneAction.additionalAction.GetCurrentStep(
                            graphicWindow.timeScaler.currentScaleNum, out step, out index);

                        if (!supressUpdate && step != currentStepSave)
                        {
                            currentStepSave = step;
                            settingForm.Update((WaterCharacter.WaterActionStep)step);

                            if (!graphicWindow.isPlayingAnimation)
                            {
                                GenerateDropsDesignView(operationManager.SelectedCharacter);
                            }
                        }
                    }
                }

                /// <summary>
                /// Unlike Update, this refreshes the form without comparing to the cached step, and
                /// it also rebuilds no preview.
                /// </summary>
                private void UpdateSettingFormUI()
                {
                    if (operationManager.SelectedCharacter != null && operationManager.SelectedCharacter is WaterCharacter)
                    {
                        BaseStep step;
                        int index;
                        operationManager.SelectedCharacter.boneAction.additionalAction.GetCurrentStep(
                            graphicWindow.timeScaler.currentScaleNum, out step, out index);

                        currentStepSave = step;

                        settingForm.Update((WaterCharacter.WaterActionStep)step);
                    }
                }
            }
            private partial class SetFlag : LiveOnOperation
            {
                public partial class SettingForm : FlagSettingForm
                {
					#region Constructors
				
                    /// <summary>
                    /// Stores the owning operation and routes the Create Key button to CreateKey
                    /// with undo recording on.
                    /// </summary>
                    public SettingForm(SetFlag operation)
                        : base(operation.graphicWindow, null)
                    {
                        this.operation = operation;
                        btnCreateKey.Click += new System.EventHandler(CreateKey_Click);
                    }
					#endregion
				
                    #region Methods
					
                    private void CreateKey_Click(object sender, System.EventArgs e)
                    {
                        CreateKey(true);
                    }

                    /// <summary>
                    /// Reads the wind options from the radio buttons and check boxes. Both
                    /// strengths are the track bar's fraction of its maximum, e.g. 50 of 100 gives
                    /// 0.5. The caller's undo flag is passed through unchanged.
                    /// </summary>
                    public override void CreateKey(bool setUndoRedoRecord)
                    {
                        bool isLocalWind = rdbLocaleDirection.Checked;
                        bool randomDirection = cbxRandomDirection.Checked;
                        bool randomAround = rdbAround.Checked;
                        bool randomHorizontalOnly = rdbHorizontalOnly.Checked;
                        bool randomHorizontalAndUpward = rdbHorizontalAndUpward.Checked;
                        bool randomHorizontalAndDownward = rdbHorizontalAndDownward.Checked;
                        bool randomAllDirection = rdbAllDirection.Checked;
                        bool randomAroundLocal = cbxRandomDirectionLocal.Checked;
                        float windStrength = (float)trbrWindStrength.Value / (float)trbrWindStrength.Maximum;
                        float turbulenceStrength = (float)trbrTurbulenceStrength.Value / (float)trbrTurbulenceStrength.Maximum;

                        operation.CreateKey(isLocalWind, randomDirection, randomAround, randomHorizontalOnly,
                            randomHorizontalAndUpward, randomHorizontalAndDownward, randomAllDirection,
                            randomAroundLocal, windStrength, turbulenceStrength, setUndoRedoRecord);
                    }

                    /// <summary>
                    /// A temporary undo record is taken before the base handler runs, so it
                    /// captures the key as it was before any track bar drag.
                    /// </summary>
                    protected override void OnTrackBar_GotFocus(object sender, EventArgs e)
                    {
                        operation.CreateTemperaryUndoRedoRecord();

                        base.OnTrackBar_GotFocus(sender, e);
                    }

                    /// <summary>
                    /// The temporary record is confirmed only when tbrValueChanged is set after the
                    /// base handler. Focusing a track bar without changing it leaves the record
                    /// unconfirmed.
                    /// </summary>
                    protected override void OnTrackBar_LostFocus(object sender, EventArgs e)
                    {
                        base.OnTrackBar_LostFocus(sender, e);
                        if (tbrValueChanged)
                        {
                            operation.ConfirmUdoRedoRecord();
                        }
                    }
					#endregion
				
                }
			
                /// <summary>
                /// Besides wiring the flag control, this creates a yellow swing arrow that shows
                /// the wind direction and a rotation gizmo that rotates that arrow.
                /// </summary>
                public SetFlag(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager)
                    : base(graphicWindow, operationManager)
                {
                    controlCheckBox = this.operationManager.mainForm.flagSettingControl.ControlCheckBox;
                    controlCbxCheckedImgIndex = 1;

                    controlCbxUnCheckedImgIndex = 0;

                    ControlGroupBox = this.operationManager.mainForm.flagSettingControl;

                    settingForm = new SettingForm(this);

                    this.operationManager.mainForm.flagSettingControl.activate += new FlagSettingControl.Activate(Activate);

                    this.operationManager.mainForm.flagSettingControl.showSettingForm += new FlagSettingControl.ShowSettingForm(ShowSettingForm);

                    arrow = new BoneSwingArrow(this.graphicWindow, System.Drawing.Color.Yellow);

                    rotationGismoSwingArrow = new RotationGismoSwingArrow(this.graphicWindow, arrow);
                }

                private void Activate()
                {
                    operationManager.graphicWindow.OnAnimationControlClick(controlCheckBox, null, true, false);

                    operationManager.StartLiveOnOperation(operationManager.setFlag);
                }

                /// <summary>
                /// Both the arrow and the gizmo need their Direct3D resources created on the given
                /// device before they can render.
                /// </summary>
                public override void InitializeDeviceObjects(Device device)
                {
                    arrow.InitializeDeviceObjects(device);

                    rotationGismoSwingArrow.InitializeDeviceObjects(device);
                }

                /// <summary>
                /// Draws the arrow and the gizmo only while a FlagCharacter is selected and the
                /// window allows gizmos.
                /// </summary>
                public override void Render()
                {
                    if (operationManager.SelectedCharacter != null && operationManager.SelectedCharacter is FlagCharacter
                        && graphicWindow.candrawGismos)
                    {
                        arrow.Render();

                        rotationGismoSwingArrow.Render();
                    }
                }

                /// <summary>
                /// Unlike the water mode, playback is stopped here rather than blocking the form
                /// from opening.
                /// </summary>
                private void ShowSettingForm()
                {
                    if (graphicWindow.IsPlayingAnimation)
                    {
                        graphicWindow.IsPlayingAnimation = false;
                    }

                    if (operationManager.selectedCharacter != null
                        && operationManager.selectedCharacter is FlagCharacter)
                    {
                        if (settingFormThread == null || !settingFormThread.IsAlive)
                        {
                            settingFormThread = new Thread(LoadSettingFormThread);
                            settingFormThread.Start();
                        }
                    }
                }

                /// <summary>
                /// Any exception raised while the dialog is shown is caught and discarded, so the
                /// thread just ends.
                /// </summary>
                private void LoadSettingFormThread()
                {
                    try
                    {
                        graphicWindow.ShowDialog(settingForm);
                    }
                    catch
                    {

                    }
                }

                /// <summary>
                /// Clearing the cached step forces the next Update to reload the arrow and the form
                /// from the key at the current time.
                /// </summary>
                public override void Begin()
                {
                    controlCheckBox.Checked = true;

                    controlCheckBox.ImageIndex = controlCbxCheckedImgIndex;

                    operationManager.mainForm.flagSettingControl.SettingButtonEnabled = true;

                    updateTimeFromStepSave = -1;

                    currentStepSave = null;
                }

                public override void Exit()
                {
                    base.Exit();

                    operationManager.mainForm.flagSettingControl.SettingButtonEnabled = false;

                    settingForm.Close();
                }

                /// <summary>
                /// canCreateKey is set only when OnMouseMove saw a gizmo drag, so releasing after a
                /// drag commits one key with undo. That key uses the form's current options plus
                /// the dragged arrow orientation. The gizmo then stops acting.
                /// </summary>
                public override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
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
                /// Only a left press with an axis under the cursor starts a drag; selectedAxisIndex
                /// is -1 when the hover test in OnMouseMove found none. Turning off canAdjustView
                /// makes the drag rotate the arrow instead of the view.
                /// </summary>
                public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        if (rotationGismoSwingArrow.selectedAxisIndex != -1)
                        {
                            rotationGismoSwingArrow.Activate(arrow.matrix);
                        }

                        if (rotationGismoSwingArrow.selectedAxisIndex != -1)
                        {
                            graphicWindow.cursorClerk.canAdjustView = false;
                        }
                    }
                }

                /// <summary>
                /// When not dragging, this hit-tests the gizmo axes under the cursor. While
                /// dragging, it feeds the cursor's screen movement to the gizmo and marks that a
                /// key should be created on mouse up.
                /// </summary>
                public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
                {
                    if (!rotationGismoSwingArrow.IsActing)
                    {
                        rotationGismoSwingArrow.FindSelectedAxisToRotate(e.X, e.Y, false);
                    }
                    else
                    {
                        rotationGismoSwingArrow.NewCursorMovedVector = graphicWindow.cursorClerk.GetCursorMovedScreenVector();
                        rotationGismoSwingArrow.canUpdate = true;

                        canCreateKey = true;
                    }
                }

                public override void OnCharacterSelected(Character character)
                {
                    currentStepSave = null;
                    updateTimeFromStepSave = -1;

                    if (character == null || !(character is FlagCharacter))
                    {
                        settingForm.Close();

                        operationManager.StartLiveOnOperation(operationManager.selectCharacterOp);
                    }
                }

                public override void OnGraphicWindowClosing()
                {
                    settingForm.Close();
                }

                /// <summary>
                /// Records the selected character's current key as a pending undo entry labelled
                /// "Set flag"; ConfirmUdoRedoRecord commits it.
                /// </summary>
                private void CreateTemperaryUndoRedoRecord()
                {
                    graphicWindow.undoRedoManager.RecordTemporaryKeyForUndo(operationManager.SelectedCharacter, "Set flag");
                }

                private void ConfirmUdoRedoRecord()
                {
                    graphicWindow.undoRedoManager.ConfirmTemporaryKeyRecordForUndo();
                }

                /// <summary>
                /// Builds the wind direction matrix m. For world wind, m is the arrow's world
                /// orientation. For local wind, m is the arrow's own matrix with a fixed -90 degree
                /// Z rotation appended. Update reverses each form when it loads a key back onto the
                /// arrow.
                /// </summary>
                private void CreateKey(bool isLocalWind, bool randomDirection, bool randomAround,
                    bool randomHorizontalOnly, bool randomHorizontalAndUpward, bool randomHorizontalAndDownward,
                    bool randomAllDirection, bool randomAroundLocal,
                    float windStrength, float turbulenceStrength, bool setUndoRedoRecord)
                {
                    Character character = operationManager.SelectedCharacter;
                    if (character != null && character is FlagCharacter)
                    {
                        Matrix m;
                        if (!isLocalWind)
                        {
                            // In SlimDX's row-vector convention this applies the arrow's local
                            // rotation first and its parent transform second, giving world
                            // orientation.
                            m = arrow.matrix * arrow.ParentMatrix;

                            Vector3 v1 = new Vector3(m.M11, m.M12, m.M13);
                            Vector3 v2 = new Vector3(m.M21, m.M22, m.M23);
                            Vector3 v3 = new Vector3(m.M31, m.M32, m.M33);
                            // Normalizing each basis row removes scale inherited from the parent.
                            // For example, with a parent scale of 2, the row (2,0,0) becomes
                            // (1,0,0).
                            v1.Normalize(); v2.Normalize(); v3.Normalize();

                            m.M11 = v1.X; m.M12 = v1.Y; m.M13 = v1.Z;
                            m.M21 = v2.X; m.M22 = v2.Y; m.M23 = v2.Z;
                            m.M31 = v3.X; m.M32 = v3.Y; m.M33 = v3.Z;
                            // Zeroing the translation row leaves only a direction; M44 is left as
                            // computed.
                            m.M41 = 0f; m.M42 = 0f; m.M43 = 0f;
                        }
                        else
                        {
                            m = arrow.matrix * Matrix.RotationZ(-(float)Math.PI / 2f);
                        }

                        if (setUndoRedoRecord)
                        {
                            operationManager.graphicWindow.CreateKeyRecordForUndo(character, "Set flag");
                        }

                        // Writes the flag key at the current time scaler position.
                        graphicWindow.CreateFlagKey(character, graphicWindow.timeScaler.currentScaleNum, isLocalWind, randomDirection, randomAround, randomHorizontalOnly,
                            randomHorizontalAndUpward, randomHorizontalAndDownward,
                            randomAllDirection, randomAroundLocal,
                            m, windStrength, turbulenceStrength);

                        GenerateFlagDesignView(character);

                        BaseStep step;
                        int index;
                        operationManager.SelectedCharacter.boneAction.additionalAction.GetCurrentStep(graphicWindow.timeScaler.currentScaleNum, out step, out index);
                        // Caches the new step so the next Update does not rebuild the arrow and
                        // form from the key just written.
                        currentStepSave = step;
                        graphicWindow.UpdateView();
                        updateTimeFromStepSave = -1;
                    }
                }

                /// <summary>
                /// Clears mainForm.canRenderOverAll while the flag character regenerates its
                /// direction preview for the current time, sets it back, then redraws.
                /// </summary>
                private void GenerateFlagDesignView(Character character)
                {
                    operationManager.mainForm.canRenderOverAll = false;
                    FlagCharacter flagCharacter = (FlagCharacter)character;
                    flagCharacter.GenerateDirectionLooking(graphicWindow.timeScaler.currentScaleNum);
                    operationManager.mainForm.canRenderOverAll = true;

                    graphicWindow.UpdateView();
                }

                /// <summary>
                /// Only flags the gizmo; its recomputation happens in the next Update.
                /// </summary>
                public override void UpdateView()
                {
                    rotationGismoSwingArrow.canUpdate = true;
                }

                /// <summary>
                /// This checks the same supressWaterUpdate flag as the water mode and clears the
                /// cached step while it is set. Otherwise it re-anchors the arrow every call,
                /// reloads the arrow and form only when the step changes, and updates the gizmo
                /// only when flagged.
                /// </summary>
                public override void Update()
                {
                    if (graphicWindow.supressWaterUpdate)
                    {
                        currentStepSave = null;
                        return;
                    }

                    if (operationManager.SelectedCharacter != null && operationManager.SelectedCharacter is FlagCharacter)
                    {
                        // The arrow is anchored to the frame root's first child when there is one,
                        // and to the frame root itself otherwise.
                        FrameDerived root = operationManager.selectedCharacter.frameRoot.FirstChild !=
							null ? (FrameDerived)operationManager.selectedCharacter.frameRoot.FirstChild : operationManager.selectedCharacter.frameRoot;

                        arrow.ParentMatrix =  Matrix.RotationZ(-(float)Math.PI / 2f) * root.CombinedTransformationMatrix;

                        float bancThickness = operationManager.SelectedCharacter.frameRoot.FreshThickness;
                        float boneLength = operationManager.SelectedCharacter.frameRoot.designPurposeProperties.BoneLength;
                        // The arrow's size follows the frame root's thickness and bone length, so
                        // it scales with the character.
                        arrow.SetScale(bancThickness, boneLength);

                        BaseStep step;
                        int index;
                        operationManager.SelectedCharacter.boneAction.additionalAction.GetCurrentStep(
                            graphicWindow.timeScaler.currentScaleNum, out step, out index);

                        if (step != currentStepSave)
                        {
                            currentStepSave = step;
                            if (step != null)
                            {
                                // Each branch inverts the matching branch of CreateKey, turning
                                // the stored windDirMatrix back into the arrow's local matrix.
                                if (!((FlagCharacter.ClothActionStep)step).isLocalWind)
                                {
                                    // Removes the current parent transform from the stored world
                                    // orientation and then renormalizes. If the parent has moved
                                    // since the key was made, the arrow still points in the stored
                                    // world direction.
                                    Matrix m = ((FlagCharacter.ClothActionStep)step).windDirMatrix * Matrix.Invert(arrow.ParentMatrix);

                                    Vector3 v1 = new Vector3(m.M11, m.M12, m.M13);
                                    Vector3 v2 = new Vector3(m.M21, m.M22, m.M23);
                                    Vector3 v3 = new Vector3(m.M31, m.M32, m.M33);
                                    v1.Normalize(); v2.Normalize(); v3.Normalize();

                                    m.M11 = v1.X; m.M12 = v1.Y; m.M13 = v1.Z;
                                    m.M21 = v2.X; m.M22 = v2.Y; m.M23 = v2.Z;
                                    m.M31 = v3.X; m.M32 = v3.Y; m.M33 = v3.Z;
                                    m.M41 = 0f; m.M42 = 0f; m.M43 = 0f;

                                    arrow.matrix = m;
                                }
                                else
                                {
                                    // The stored matrix is the arrow's matrix times
                                    // RotationZ(-π/2), so multiplying by that rotation's inverse
                                    // recovers the arrow's matrix.
                                    arrow.matrix = ((FlagCharacter.ClothActionStep)step).windDirMatrix *
                                        Matrix.Invert(Matrix.RotationZ(-(float)Math.PI / 2f));
                                }

                                // The form is refreshed only for a non-null step; when the current
                                // time has no step, the arrow and form keep their previous state.
                                settingForm.Update((FlagCharacter.ClothActionStep)step);

                                if (!graphicWindow.isPlayingAnimation)
                                {
                                    GenerateFlagDesignView(operationManager.SelectedCharacter);
                                }
                            }
                        }

                        arrow.canRender = true;

                        if (rotationGismoSwingArrow.canUpdate)
                        {
                            rotationGismoSwingArrow.Update();
                        }
                    }
                }
            }

            public class FrameSwingSpinSet
            {
                public FrameSwingSpinSet()
                {

                }
            }

            public partial class SetAnimationTextureFormDerived : SetAnimationTextureForm
            {

                /// <summary>
                /// Keeps the manager so closing can clear its reference to this form.
                /// </summary>
                public SetAnimationTextureFormDerived(OperationManager operationManager, FrontOperationForm parentForm)
                    : base(operationManager.graphicWindow, parentForm)
                {
                    this.operationManager = operationManager;

                    this.Closing += new CancelEventHandler(Form_Closing);
                }

                /// <summary>
                /// Disposes the form the manager holds and then sets that reference to null, so the
                /// manager does not keep a disposed form.
                /// </summary>
                private void Form_Closing(object sender, CancelEventArgs e)
                {
                    operationManager.setAnimationTextureForm.Dispose();

                    operationManager.setAnimationTextureForm = null;
                }
            }

            public partial class ObjectAnimationLevelSettingFormDerived : ObjectAnimationLevelSettingForm
            {
                /// <summary>
                /// Write-only; pushes the value into the body scale numeric control through
                /// My3DUtil.SetNudControlValue.
                /// </summary>
                public float BodyScale
                {
                    set
                    {
                        My3DUtil.SetNudControlValue(value, numericUpDownBodyScale);
                    }
                }
                /// <summary>
                /// Closes this form first, then forwards the click and its sender to the graphic
                /// window's animation control handler.
                /// </summary>
                private void cbxShadowImg_Click(object sender, EventArgs e)
                {
                    this.Close();
                    ((AnimationDesignGraphicWindow)graphicWindow).OnAnimationControlClick(sender, e, true, false);
                }

                /// <summary>
                /// Same order as the shadow image handler: close, then forward the click.
                /// </summary>
                private void cbxAnimationTexture_Click(object sender, EventArgs e)
                {
                    this.Close();
                    ((AnimationDesignGraphicWindow)graphicWindow).OnAnimationControlClick(sender, e, true, false);
                }

                /// <summary>
                /// Cancels the close and hides the form instead, so the same instance can be shown
                /// again. It then restores the operation recorded by SaveOperation if a different
                /// one is now current.
                /// </summary>
                private void Form_Closing(object sender, CancelEventArgs e)
                {
                    e.Cancel = true;
                    Hide();

                    if (operationManager.liveOnOperationCurrent != liveOnOperationSave)
                    {
                        operationManager.StartLiveOnOperation(liveOnOperationSave);
                    }

                }

                /// <summary>
                /// Records the current operation only if it is not one of the six sub-operations
                /// this form starts. For example, if setWater is live, clicking body scale saves
                /// setWater. A later bone scale click finds scaleCharacter current, skips the save,
                /// and so setWater stays the one to restore.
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
                /// SaveOperation must run before StartLiveOnOperation, because starting the new
                /// operation replaces liveOnOperationCurrent.
                /// </summary>
                protected override void cbxBodyScale_Click(object sender, System.EventArgs e)
                {
                    EnableBodyScaleOperation();

                    SaveOperation();

                    operationManager.StartLiveOnOperation(operationManager.scaleCharacter);
                }

                /// <summary>
                /// Shows body scale as on and enables its numeric control, then turns off the other
                /// five modes so only one mode's controls are active at a time.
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

                protected override void cbxBoneScale_Click(object sender, System.EventArgs e)
                {
                    EnahleBoneScaleOperation();

                    SaveOperation();

                    operationManager.StartLiveOnOperation(operationManager.scaleBoneSize);
                }

                /// <summary>
                /// Enables every control in the bone group box, including the bone scale checkbox
                /// itself.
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
                /// Disables everything in the bone group box except cbxBoneScale, so bone scale
                /// mode can still be turned on again.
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

                protected override void cbxSetPositionBone_Click(object sender, EventArgs e)
                {
                    EnahlePositionFrameOperation();

                    SaveOperation();

                    operationManager.StartLiveOnOperation(operationManager.setPositionFrame);
                }

                /// <summary>
                /// The position and eye modes share the apply button, and DisableEyeFrameOperation
                /// turns it off. Enabling the button must therefore come after the disable calls.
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
                /// With no bone selected, this shows a message. Otherwise it opens the position
                /// bone dialog using the character's default position frame (or its frame root when
                /// there is none), the selected frame and the operation's current matrix. This form
                /// is hidden while the dialog is open, and the setting is applied only on OK. The
                /// scene is refreshed in both cases.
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

                protected override void cbxSetEyeBone_Click(object sender, EventArgs e)
                {
                    EnahleEyeFrameOperation();

                    SaveOperation();

                    operationManager.StartLiveOnOperation(operationManager.setEyeFrame);
                }

                /// <summary>
                /// As in position mode, the shared apply button is enabled only after the disable
                /// calls have turned it off.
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
                /// Passes the character's existing eye frame name, or null when it has none,
                /// together with the selected frame's name. The setting is applied only when the
                /// dialog returns OK.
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
                /// Runs whichever apply matches the live operation; for any other operation the
                /// click does nothing.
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
                /// Sends the matrix to the position or eye operation, whichever is live; otherwise
                /// the matrix is ignored.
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
