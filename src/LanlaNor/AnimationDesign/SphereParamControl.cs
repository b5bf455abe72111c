/*
 * Holds the sphere tool's settings in form controls and turns control events into calls on four
 * public delegate fields that the owning tool assigns. Radius edits go through an NTxtUnitPair and
 * reach onObjectRadiusValueChanged, while slice and stack edits go through two NudCtrlPair objects
 * and reach onObjectParamValueChanged. The Create button, the reset button and the facing radios
 * each have their own path. Placement and drop choices are read from the radio buttons and check
 * boxes when asked for, with no stored copy. OnCharacterCreated locks the creation-method group,
 * and it stays locked until OnToolBegin runs.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the sphere creation tool: radius, slices and stacks, quad caps, how and
    /// where the sphere is created and which axis it faces. CreateSphereOp reads and sets it.
    /// Segment axis 0 is slices, 1 stacks; the sphere has one size, its radius.
    /// </summary>
    public partial class SphereParamControl : UserControl
    {
        /// <summary>
        /// These callback fields stay null until a consumer assigns them. Every raise in this class
        /// checks for null first, so an unassigned callback just drops the event.
        /// </summary>
        public delegate void Create();
        public delegate void OnFacingOptionChanged(int axis);
        public delegate void OnObjectParamValueChanged();
        public delegate void OnObjectRadiusValueChanged();
        public Create create;
        public OnObjectParamValueChanged onObjectParamValueChanged;
        public OnObjectRadiusValueChanged onObjectRadiusValueChanged;
        public OnFacingOptionChanged onFacingOptionChanged;

        /// <summary>
        /// These are public, so callers can use the pairs directly as well as through the Get and
        /// Set methods below.
        /// </summary>
        public NTxtUnitPair nTxtPairRadius;
        public NudCtrlPair nudCtrlPairSlice;
        public NudCtrlPair nudCtrlPairStack;
        /// <summary>
        /// Cycles keyboard focus over the radius, slices and stacks inputs, in that order;
        /// TabControlFocused reports its focus state.
        /// </summary>
        private TabControlCycler tabControlCycler;
        private AnimationDesignForm mainForm;
        private BodyModControl parent;

        public bool TabControlFocused
        {
            get { return this.tabControlCycler.ControlFocused; }
        }

        public bool DropToCreate
        {
            get { return this.rdbDrop.Checked; }
        }

        public bool UsingSnapNormal
        {
            get { return this.cbxUsingSnapNormal.Checked; }
        }

        /// <summary>
        /// The placement options read and write the radio buttons directly, so they always match
        /// what the panel shows.
        /// </summary>
        public bool createInOrigin
        {
            get { return this.rdbOrigin.Checked; }
            set { this.rdbOrigin.Checked = value; }
        }

        public bool createInSelectedObjectsWorldBoundingBox
        {
            get { return this.rdbSelectionWorld.Checked; }
            set { this.rdbSelectionWorld.Checked = value; }
        }

        public bool createInSelectedObjectsBoundingBox
        {
            get { return this.rdbSelection.Checked; }
            set { this.rdbSelection.Checked = value; }
        }

        public bool createInSelectedSubobjctsBoundingBox
        {
            get { return this.rdbSubobjectSelection.Checked; }
            set { this.rdbSubobjectSelection.Checked = value; }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the form's graphic window is of another type. In
        /// this class only the reset handler reads it.
        /// </summary>
        AnimationDesignGraphicWindow graphicWindow
        {
            get { return (AnimationDesignGraphicWindow)this.mainForm.graphicWindow; }
        }

        /// <summary>
        /// Builds a new one-element array on each read. The volume-scale and preference loops
        /// iterate it, so a size pair added here is handled by both.
        /// </summary>
        private NTxtUnitPair[] SizePairs
        {
            get { return new NTxtUnitPair[] { this.nTxtPairRadius }; }
        }

        public SphereParamControl(AnimationDesignForm mainForm, BodyModControl parent)
        {
            // The controls must exist before anything below wires their events or wraps them in
            // pairs.
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;

            AbstractGraphicWindow.AddToolTipControl(this.toolTip1);
            this.cbxCreate.Click += new EventHandler(this.cbxCreate_Click);
            this.tabControlCycler = new TabControlCycler(mainForm, new Control[] { this.txtRadius, this.nudSlices, this.nudStacks });

            this.nTxtPairRadius = new NTxtUnitPair(mainForm, this.txtRadius, this.ctrlScaleRadius, 8, 4, false, new NTxtUnitPair.OnValueChanged(this.OnRadiusValueChanged));
            // The default radius of 0.5 is set through Value, which AssignSize describes as not
            // notifying, so no radius callback fires during construction.
            this.nTxtPairRadius.Value = 0.5f;

            // Slices and stacks share one setup, so both report changes the same way.
            this.nudCtrlPairSlice = this.CreateNudPair(this.nudSlices, this.panelSliceParent, this.panelSliceChild);
            this.nudCtrlPairStack = this.CreateNudPair(this.nudStacks, this.panelStackParent, this.panelStackChild);
        }

        private NudCtrlPair CreateNudPair(NumericUpDown nud, Panel ctrlParent, Panel ctrlChild)
        {
            // Changes from typed input, from the value itself and from scrolling all route to
            // OnParamValueChanged. Listeners therefore get one kind of notification however the
            // count changed.
            NudCtrlPair pair = new NudCtrlPair(nud, ctrlParent, ctrlChild, 1);
            pair.onValueChanged = new NudCtrlPair.OnValueChanged(this.OnParamValueChanged);
            pair.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(this.OnParamValueChanged);
            pair.onValueChangeOnScrolling = new NudCtrlPair.OnValueChangeOnScrolling(this.OnParamValueChanged);
            pair.useRMBClickFlag = true;
            pair.refMaxCtrlDisplayValue = new ReferenceFloat(100);
            return pair;
        }

        private void OnRadiusValueChanged()
        {
            if (this.onObjectRadiusValueChanged != null)
            {
                this.onObjectRadiusValueChanged();
            }
        }

        /// <summary>
        /// The getter reads the spinner itself. The setter goes through the pair and, unlike
        /// SetSegments, does not call OnParamValueChanged here.
        /// </summary>
        public int SegSlice
        {
            get { return My3DUtil.GetIntegerValueFromNudControl(this.nudSlices); }
            set { this.nudCtrlPairSlice.SetValue(value, false); }
        }

        public int SegStack
        {
            get { return My3DUtil.GetIntegerValueFromNudControl(this.nudStacks); }
            set { this.nudCtrlPairStack.SetValue(value, false); }
        }

        /// <summary>
        /// Axis 0 gives slices and axis 1 gives stacks. Any other axis returns -1 rather than
        /// throwing, so callers must check for it.
        /// </summary>
        public int GetSegments(int segAxis)
        {
            if (segAxis == 0) return this.SegSlice;
            if (segAxis == 1) return this.SegStack;
            return -1;
        }

        public void SetSegments(int segs, int segAxis)
        {
            // setting stays false for an axis other than 0 or 1; otherwise it takes the pair's
            // SetValue result. The parameter listener fires once, and only when that call returns
            // true.
            bool setting = false;
            if (segAxis == 0) setting = this.nudCtrlPairSlice.SetValue(segs, false);
            if (segAxis == 1) setting = this.nudCtrlPairStack.SetValue(segs, false);
            if (setting)
            {
                this.OnParamValueChanged();
            }
        }

        /// <summary>
        /// Returns the radius whatever axis is passed.
        /// </summary>
        public float GetSize(int axis)
        {
            return this.nTxtPairRadius.Value;
        }

        /// <summary>
        /// Unlike AssignSize, this goes through SetValue rather than the Value property; axis is
        /// ignored.
        /// </summary>
        public void SetSize(int axis, float val)
        {
            this.nTxtPairRadius.SetValue(val);
        }

        /// <summary>
        /// Sets the radius without notifying listeners, for sizes the tool computes itself.
        /// </summary>
        public void AssignSize(float val)
        {
            this.nTxtPairRadius.Value = val;
        }

        private void OnParamValueChanged()
        {
            if (this.onObjectParamValueChanged != null)
            {
                this.onObjectParamValueChanged();
            }
        }

        /// <summary>
        /// Once a shape exists the placement options are locked and Create reads Done, as on the
        /// other primitive panels; OnToolBegin unlocks them.
        /// </summary>
        public void OnCharacterCreated()
        {
            // Disables everything in the creation-method group except the organic, reset and
            // create controls. They stay off until OnToolBegin re-enables every control in the
            // group.
            foreach (Control cltr in this.gbxCreatMethods.Controls)
            {
                if (cltr != this.cbxOrganic && cltr != this.cbxReset && cltr != this.cbxCreate)
                {
                    cltr.Enabled = false;
                }
            }
            this.cbxCreate.Text = "Done";
        }

        public void OnToolBegin()
        {
            foreach (Control cltr in this.gbxCreatMethods.Controls)
            {
                cltr.Enabled = true;
            }
            this.cbxCreate.Text = "Create";
        }

        /// <summary>
        /// Maps 0, 1 and 2 to the X, Y and Z radios; other values leave the radios as they are.
        /// </summary>
        public void SetFacingOptionsCheckState(int axis)
        {
            switch (axis)
            {
                case 0: this.rdbX.Checked = true; break;
                case 1: this.rdbY.Checked = true; break;
                case 2: this.rdbZ.Checked = true; break;
            }
        }

        private void cbxCreate_Click(object sender, EventArgs e)
        {
            if (this.create != null)
            {
                this.create();
            }
        }

        private void rdbFacing_CheckedChanged(object sender, EventArgs e)
        {
            // A radio switch raises CheckedChanged on the button turning on and on the one turning
            // off. The Checked test keeps only the button turning on, so listeners hear one
            // change. The axis is 0 for X, 2 for Z and 1 otherwise.
            if (this.onFacingOptionChanged != null && ((RadioButton)sender).Checked)
            {
                this.onFacingOptionChanged(this.rdbX.Checked ? 0 : (this.rdbZ.Checked ? 2 : 1));
            }
        }

        private void cbxReset_Click(object sender, EventArgs e)
        {
            // With no current operation, the reset click does nothing.
            if (this.graphicWindow.modelDesigner.currentOperation != null)
            {
                this.graphicWindow.modelDesigner.currentOperation.ResetPrimitiveCreation();
            }
        }

        /// <summary>
        /// Sizes follow a change of the scene's volume scale by the ratio of new to old scale.
        /// </summary>
        public void OnVolumeScaleChanged(float volumeScalePrev, float volumeScaleCurrent)
        {
            foreach (NTxtUnitPair nTxt in this.SizePairs)
            {
                // Scales each size by current over previous scale. For example, a radius of 0.5
                // going from scale 1 to scale 2 becomes 0.5 * 2 / 1 = 1.0. The value is assigned
                // through Value, the same path AssignSize uses.
                nTxt.Value = nTxt.Value * volumeScaleCurrent / volumeScalePrev;
            }
        }

        public void OnPreferenceCustomized()
        {
            // Redraws each size's text from its current value without changing the value.
            foreach (NTxtUnitPair nTxt in this.SizePairs)
            {
                nTxt.RefreshDisplay();
            }
        }
    }
}
