/*
 * The n-gon creation options panel wraps its radius text boxes and side count in helper pairs that
 * all report through the single onObjectParamValueChanged callback. It also exposes the chosen
 * creation mode, placement and facing axis to subscribers. The Create button and facing radio
 * buttons forward to delegates, while Reset goes to the graphic window's current operation.
 * GetSize, SetSize and GetSegments map axis-indexed requests onto the two radii and the one side
 * count.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the n-gon creation tool: the two radii (size axis 0 and 2), which move
    /// together while radiusLocked is set, the number of sides, quads, how and where the shape is
    /// created and which axis it faces. CreateNGonOp reads and sets it.
    /// </summary>
    public partial class NGonParamControl : UserControl
    {
        /// <summary>
        /// Callers assign these delegates, and each call site checks for null, so an unassigned
        /// delegate is skipped.
        /// </summary>
        public delegate void Create();
        public delegate void OnFacingOptionChanged(int axis);
        public delegate void OnObjectParamValueChanged();
        public Create create;
        public OnObjectParamValueChanged onObjectParamValueChanged;
        public OnFacingOptionChanged onFacingOptionChanged;

        public NTxtUnitPair nTxtPairRadius;
        public NTxtUnitPair nTxtPairRadius2;
        public NudCtrlPair nudCtrlPairSide;
        /// <summary>While set, the second radius follows the first.</summary>
        public bool radiusLocked = true;
        /// <summary>
        /// Built over the two radius boxes and the sides box; TabControlFocused reports its
        /// ControlFocused state.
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
        /// The cast requires the main form's graphic window to be an AnimationDesignGraphicWindow;
        /// otherwise the Reset click throws InvalidCastException.
        /// </summary>
        AnimationDesignGraphicWindow graphicWindow
        {
            get { return (AnimationDesignGraphicWindow)this.mainForm.graphicWindow; }
        }

        /// <summary>
        /// A new array is built on each read, so loops over it always visit radius 1 and then
        /// radius 2.
        /// </summary>
        private NTxtUnitPair[] SizePairs
        {
            get { return new NTxtUnitPair[] { this.nTxtPairRadius, this.nTxtPairRadius2 }; }
        }

        public NGonParamControl(AnimationDesignForm mainForm, BodyModControl parent)
        {
            // InitializeComponent must run first, because the pairs below wrap controls it
            // creates.
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;

            AbstractGraphicWindow.AddToolTipControl(this.toolTip1);
            this.cbxCreate.Click += new EventHandler(this.cbxCreate_Click);
            this.tabControlCycler = new TabControlCycler(mainForm, new Control[] { this.txtRadius, this.txtRadius2, this.nudSides });

            // Radius 1 reports through OnRadius1ValueChanged so it can drive radius 2, while
            // radius 2 reports straight to OnParamValueChanged.
            this.nTxtPairRadius = new NTxtUnitPair(mainForm, this.txtRadius, this.ctrlScaleRadius, 8, 4, false, new NTxtUnitPair.OnValueChanged(this.OnRadius1ValueChanged));
            this.nTxtPairRadius2 = new NTxtUnitPair(mainForm, this.txtRadius2, this.ctrlScaleRadius2, 8, 4, false, new NTxtUnitPair.OnValueChanged(this.OnParamValueChanged));
            this.nTxtPairRadius.Value = 0.5f;
            // Radius 2 is set explicitly rather than relying on the lock to copy radius 1.
            this.nTxtPairRadius2.Value = 0.5f;

            // The value, input and scrolling routes of the side pair all lead to the same
            // notification.
            this.nudCtrlPairSide = new NudCtrlPair(this.nudSides, this.panelSideParent, this.panelSideChild, 1);
            this.nudCtrlPairSide.onValueChanged = new NudCtrlPair.OnValueChanged(this.OnParamValueChanged);
            this.nudCtrlPairSide.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(this.OnParamValueChanged);
            this.nudCtrlPairSide.onValueChangeOnScrolling = new NudCtrlPair.OnValueChangeOnScrolling(this.OnParamValueChanged);
            this.nudCtrlPairSide.useRMBClickFlag = true;
            this.nudCtrlPairSide.refMaxCtrlDisplayValue = new ReferenceFloat(100);
        }

        private void OnRadius1ValueChanged()
        {
            if (this.radiusLocked)
            {
                // The copy happens before notifying, so the listener sees equal radii; for
                // example, typing 2.0 into radius 1 with the lock on sets radius 2 to 2.0 first.
                this.nTxtPairRadius2.Value = this.nTxtPairRadius.Value;
            }
            this.OnParamValueChanged();
        }

        public float Radius1
        {
            get { return this.nTxtPairRadius.Value; }
            set { this.nTxtPairRadius.Value = value; }
        }

        public float Radius2
        {
            get { return this.nTxtPairRadius2.Value; }
            set { this.nTxtPairRadius2.Value = value; }
        }

        public int NumSegs
        {
            // The side count is read from the numeric box itself, not from nudCtrlPairSide.
            get { return My3DUtil.GetIntegerValueFromNudControl(this.nudSides); }
            // Unlike SetSegments, this setter raises no parameter-change notification itself.
            set { this.nudCtrlPairSide.SetValue(value, false); }
        }

        /// <summary>The n-gon has one segment count, its sides, whatever the axis.</summary>
        public int GetSegments(int segAxis)
        {
            return this.NumSegs;
        }

        public void SetSegments(int segs, int segAxis)
        {
            // The listener is told only when SetValue returns true.
            if (this.nudCtrlPairSide.SetValue(segs, false))
            {
                this.OnParamValueChanged();
            }
        }

        public float GetSize(int axis)
        {
            // Axis 2 selects the second radius, and any other axis selects the first, so
            // GetSize(0) and GetSize(1) both return radius 1.
            return axis == 2 ? this.nTxtPairRadius2.Value : this.nTxtPairRadius.Value;
        }

        public void SetSize(int axis, float val)
        {
            if (axis == 2)
            {
                // SetValue is used instead of the Value setter, and no notification is raised
                // here.
                this.nTxtPairRadius2.SetValue(val);
            }
            else
            {
                this.nTxtPairRadius.SetValue(val);
            }
        }

        public float[] GetSizes(int axis)
        {
            // The axis argument is ignored; the result is always radius 1 followed by radius 2.
            return new float[] { this.nTxtPairRadius.Value, this.nTxtPairRadius2.Value };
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
            foreach (Control cltr in this.gbxCreatMethods.Controls)
            {
                // Hard edges, Reset and Create stay enabled so the shape can still be reset or
                // finished.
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
                // Every control in the group is re-enabled, including those that
                // OnCharacterCreated left enabled.
                cltr.Enabled = true;
            }
            this.cbxCreate.Text = "Create";
        }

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
            // Only the button becoming checked reports, so switching axes raises one call rather
            // than a second one from the button being unchecked.
            if (this.onFacingOptionChanged != null && ((RadioButton)sender).Checked)
            {
                // X maps to 0, Z maps to 2, and anything else (Y) maps to 1.
                this.onFacingOptionChanged(this.rdbX.Checked ? 0 : (this.rdbZ.Checked ? 2 : 1));
            }
        }

        private void cbxReset_Click(object sender, EventArgs e)
        {
            if (this.graphicWindow.modelDesigner.currentOperation != null)
            {
                // When no operation is current, Reset does nothing.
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
                // Each radius is scaled by current over previous scale; for example, going from
                // scale 1 to 2 turns a 0.5 radius into 1.0.
                nTxt.Value = nTxt.Value * volumeScaleCurrent / volumeScalePrev;
            }
        }

        public void OnPreferenceCustomized()
        {
            foreach (NTxtUnitPair nTxt in this.SizePairs)
            {
                // Only the displayed text is refreshed; the stored values stay unchanged.
                nTxt.RefreshDisplay();
            }
        }
    }
}
