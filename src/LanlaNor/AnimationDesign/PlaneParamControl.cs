/*
 * Presents a WinForms panel for the parameters of a plane primitive: width and length sizes,
 * segment counts, where in the scene to create it, its facing axis and creation from an image.
 * Callers read and write the values through properties and through axis-indexed methods, where
 * axis 0 means width and axis 2 means length. They react to the panel through the public delegate
 * fields create, createWithImage, onObjectParamValueChanged and onFacingOptionChanged, each
 * invoked only when assigned. Segment spinner edits go through OnParamValueChanged2, which applies
 * the Link Segments coupling before notifying. OnCharacterCreated and OnToolBegin switch the
 * create-method controls between a locked Done state and an editable Create state.
 */
namespace LanlaNor.AnimationDesign
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using SlimDX;

    /// <summary>
    /// Summary description for PlaneParamControl.
    /// </summary>
    public class PlaneParamControl : UserControl
    {
        /// <summary>  </summary>
        public bool DropToCreate
        {
            // Reports whether the Drop radio button is selected. It shares gbxCreatMethods with
            // the "Create in scene" radio button, so false means that other creation mode is
            // chosen.
            get
            {
                return rdbDrop.Checked;
            }
        }

        /// <summary>  </summary>
        public bool UsingSnapNormal
        {
            // Mirrors the "Use snap normal" check box, which starts checked in the designer.
            get
            {
                return cbxUsingSnapNormal.Checked;
            }
        }

        /// <summary>  </summary>
        public bool TabControlFocused
        {
            get
            {
                // Delegates to the TabControlCycler built in the constructor over the width and
                // length text boxes and the two segment spinners.
                return tabControlCycler.ControlFocused;
            }
        }

        /// <summary>
        /// Gets the segments.
        /// </summary>
        /// <param name="segAxis">The seg axis.</param>
        /// <returns></returns>
        public int GetSegments(int segAxis)
        {
            // Axis 2 reads the length segment spinner and axis 0 the width spinner. Any other
            // axis, including 1, yields -1, so callers must treat -1 as "no segment count for this
            // axis".
            switch (segAxis)
            {
                case 2:
                    {
                        return My3DUtil.GetIntegerValueFromNudControl(this.nudLSegs);
                    }
                case 0:
                    {
                        return My3DUtil.GetIntegerValueFromNudControl(this.nudWSegs);
                    }

                default:
                    {
                        return -1;
                    }
            }
        }

        /// <summary>
        /// Sets the segments.
        /// </summary>
        /// <param name="segs">The segs.</param>
        /// <param name="segAxis">The seg axis.</param>
        public void SetSegments(int segs, int segAxis)
        {
            // Starts false so that observers are notified only when at least one SetValue call
            // reports a change.
            bool isParamChanged = false;

            // With Link Segments checked, both branches run whatever segAxis is, so SetSegments(5,
            // 0) sets both width and length to 5. With it unchecked, only the requested axis
            // changes, and an axis other than 0 or 2 changes nothing.
            if (segAxis == 0 || cbxLinkSegments.Checked)
            {
                isParamChanged = nudCtrlPairWidthSegs.SetValue(segs, false);
            }
            if (segAxis == 2 || cbxLinkSegments.Checked)
            {
                // The compound |= on bools always evaluates its right side, so the length SetValue
                // still runs when the width call already reported a change.
                isParamChanged |= nudCtrlPairLengthSegs.SetValue(segs, false);
            }

            // A single notification covers both axes, so a linked update raises
            // onObjectParamValueChanged once.
            if (isParamChanged)
            {
                OnParamValueChanged();
            }
        }

        /// <summary>
        /// Sets the segments.
        /// </summary>
        /// <param name="segs">The segs.</param>
        public void SetSegments(int segs)
        {
            // Compares against both spinners so the call does nothing when both already equal
            // segs. If only one differs, both are still written.
            if (My3DUtil.GetIntegerValueFromNudControl(nudWSegs) != segs || My3DUtil.GetIntegerValueFromNudControl(nudLSegs) != segs)
            {
                nudCtrlPairWidthSegs.SetValue(segs);
                nudCtrlPairLengthSegs.SetValue(segs);
                // Observers are notified once, after both spinners hold the new count.
                OnParamValueChanged();
            }
        }

        /// <summary>
        /// Handles the <see cref="E:PreferenceCustomized" /> event.
        /// </summary>
        public void OnPreferenceCustomized()
        {
            // Only the two size pairs are refreshed; the segment spinners are not touched here.
            this.nTxtPairWidth.RefreshDisplay();
            this.nTxtPairLength.RefreshDisplay();
        }

        /// <summary>
        /// Gets or sets the width of the seg.
        /// </summary>
        /// <value>The width of the seg.</value>
        public int WidthSeg
        {
            get
            {
                // The designer limits this spinner to 1 through 10000 and starts it at 3.
                return My3DUtil.GetIntegerValueFromNudControl(nudWSegs);
            }

            set
            {
                // Unlike SetSegments, this setter neither calls OnParamValueChanged nor looks at
                // Link Segments, so only the width spinner is written.
                nudCtrlPairWidthSegs.SetValue(value, false);
            }
        }

        /// <summary>
        /// Gets or sets the len seg.
        /// </summary>
        /// <value>The len seg.</value>
        public int LenthSeg
        {
            get
            {
                return My3DUtil.GetIntegerValueFromNudControl(nudLSegs);
            }

            set
            {
                // Counterpart of WidthSeg for the length spinner: no link handling and no
                // OnParamValueChanged call.
                nudCtrlPairLengthSegs.SetValue(value, false);
            }
        }

        /// <summary>
        /// Gets the size.
        /// </summary>
        /// <param name="axis">The axis.</param>
        /// <returns></returns>
        public float GetSize(int axis)
        {
            // Uses the same convention as GetSegments, axis 0 for width and axis 2 for length.
            // Axis 1 or any other value returns 0.0f rather than a size.
            if (axis == 0)
            {
                return this.nTxtPairWidth.Value;
            }
            if (axis == 2)
            {
                return this.nTxtPairLength.Value;
            }
            return 0.0f;
        }

        /// <summary>
        /// Sets the size.
        /// </summary>
        /// <param name="axis">The axis.</param>
        /// <param name="val">The val.</param>
        public void SetSize(int axis, float val)
        {
            // Only axes 0 and 2 are handled; any other value changes nothing and this method
            // raises no notification itself.
            if (axis == 0)
            {
                this.nTxtPairWidth.SetValue(val);
            }
            if (axis == 2)
            {
                this.nTxtPairLength.SetValue(val);
            }
        }

        /// <summary>
        /// Scales the size.
        /// </summary>
        /// <param name="axis">The axis.</param>
        /// <param name="val">The val.</param>
        public void ScaleSize(int axis, int val)
        {
            // Forwards the integer val to the matching pair's Scale method, the width pair for
            // axis 0 and the length pair for axis 2; other axes are ignored.
            if (axis == 0)
            {
                this.nTxtPairWidth.Scale(val);
            }
            if (axis == 2)
            {
                this.nTxtPairLength.Scale(val);
            }
        }

        /// <summary>
        /// Gets or sets the size X.
        /// </summary>
        /// <value>The size X.</value>
        public float SizeW
        {
            get
            {
                // Reads the same value that GetSize(0) returns.
                return this.nTxtPairWidth.Value;
            }

            set
            {
                this.nTxtPairWidth.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the size Z.
        /// </summary>
        /// <value>The size Z.</value>
        public float SizeL
        {
            get
            {
                // Reads the same value that GetSize(2) returns.
                return this.nTxtPairLength.Value;
            }

            set
            {
                this.nTxtPairLength.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [create in origin].
        /// </summary>
        /// <value>
        /// <c>true</c> if [create in origin]; otherwise, <c>false</c>.
        /// </value>
        public bool createInOrigin
        {
            get
            {
                // The four create-in radio buttons sit together in groupBox5, so setting one of
                // them to true unchecks the others. The designer starts with Selection world
                // checked.
                return rdbOrigin.Checked;
            }
            set
            {
                this.rdbOrigin.Checked = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [create in selected objects world bounding box].
        /// </summary>
        /// <value>
        /// <c>true</c> if [create in selected objects world bounding box]; otherwise, <c>false</c>.
        /// </value>
        public bool createInSelectedObjectsWorldBoundingBox
        {
            get
            {
                // Checked by default, so this is true until another create-in option is chosen.
                return rdbSelectionWorld.Checked;
            }
            set
            {
                this.rdbSelectionWorld.Checked = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [create in selected objects bounding box].
        /// </summary>
        /// <value>
        /// <c>true</c> if [create in selected objects bounding box]; otherwise, <c>false</c>.
        /// </value>
        public bool createInSelectedObjectsBoundingBox
        {
            get
            {
                // Reads and sets the Selection radio button, which is part of the same exclusive
                // create-in group.
                return rdbSelection.Checked;
            }
            set
            {
                this.rdbSelection.Checked = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [create in selected subobjcts bounding box].
        /// </summary>
        /// <value>
        /// <c>true</c> if [create in selected subobjcts bounding box]; otherwise, <c>false</c>.
        /// </value>
        public bool createInSelectedSubobjctsBoundingBox
        {
            get
            {
                // Reads and sets the Subobject selection radio button in the same exclusive group.
                return rdbSubobjectSelection.Checked;
            }
            set
            {
                this.rdbSubobjectSelection.Checked = value;
            }
        }

        /// <summary>
        /// Gets the graphic window.
        /// </summary>
        /// <value>The graphic window.</value>
        AnimationDesignGraphicWindow graphicWindow
        {
            get
            {
                // The explicit cast throws InvalidCastException if the main form holds another
                // window type. The reset and image-plane handlers reach the scene through this
                // property.
                return (AnimationDesignGraphicWindow)this.mainForm.graphicWindow;
            }
        }

        /// <summary>
        /// The tab control cycler
        /// </summary>
        TabControlCycler tabControlCycler;
        /// <summary>
        /// The main form
        /// </summary>
        AnimationDesignForm mainForm = null;
        /// <summary>
        /// The parent
        /// </summary>
        BodyModControl parent = null;

        /// <summary>
        /// The create
        /// </summary>
        public Create create;

        /// <summary>
        /// Creates the primitive.
        /// </summary>
        public delegate void Create();
        /// <summary>
        /// The create with image
        /// </summary>
        public CreateWithImage createWithImage;
        /// <summary>
        /// Creates the specified height fixed.
        /// </summary>
        /// <param name="heightFixed">if set to <c>true</c> [height fixed].</param>
        /// <param name="alignToFront">if set to <c>true</c> [align to front].</param>
        /// <param name="alignToSide">if set to <c>true</c> [align to side].</param>
        public delegate void CreateWithImage(bool heightFixed, bool alignToFront, bool alignToSide);

        #region UI controllers
        /// <summary>
        /// The on object param value changed
        /// </summary>
        public OnObjectParamValueChanged onObjectParamValueChanged;
        /// <summary>
        /// Called when [object param value changed].
        /// </summary>
        public delegate void OnObjectParamValueChanged();
        /// <summary>
        /// Called when [object param value changed].
        /// </summary>
        private void OnParamValueChanged()
        {
            // The null check makes the notification optional: with no subscriber, parameter edits
            // only change the controls.
            if (this.onObjectParamValueChanged != null)
                this.onObjectParamValueChanged();
        }

        /// <summary>
        /// Called when [object param value changed2].
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void OnParamValueChanged2(object sender)
        {
            // Square keeps width and length equal, and the edited side wins. For example, entering
            // width 4 while length is 2 sets length to 4.
            if (cbxSquare.Checked)
            {
                if (sender == this.nTxtPairWidth)
                {
                    // The inequality check skips redundant writes. If writing the other side calls
                    // back into this handler, the two values are then equal and nothing more is
                    // written.
                    if (this.nTxtPairLength.Value != this.nTxtPairWidth.Value)
                        this.nTxtPairLength.Value = this.nTxtPairWidth.Value;
                } else if (sender == this.nTxtPairLength)
                {
                    if (this.nTxtPairWidth.Value != this.nTxtPairLength.Value)
                        this.nTxtPairWidth.Value = this.nTxtPairLength.Value;
                }
            }

            // Link Segments does the same for segment counts, copying the pair that raised the
            // change onto the other one. For example, width segs 6 with length segs 3 sets length
            // segs to 6.
            if (cbxLinkSegments.Checked)
            {
                if (sender == this.nudCtrlPairWidthSegs && this.nudCtrlPairLengthSegs.GetValue() != this.nudCtrlPairWidthSegs.GetValue())
                    this.nudCtrlPairLengthSegs.SetValue(this.nudCtrlPairWidthSegs.GetValue());
                if (sender == this.nudCtrlPairLengthSegs && this.nudCtrlPairWidthSegs.GetValue() != this.nudCtrlPairLengthSegs.GetValue())
                    this.nudCtrlPairWidthSegs.SetValue(this.nudCtrlPairLengthSegs.GetValue());
            }

            // Observers are told after the couplings, so they read matching sizes and segment
            // counts.
            if (this.onObjectParamValueChanged != null)
                this.onObjectParamValueChanged();
        }

        /// <summary>
        /// Called when [character created].
        /// </summary>
        public void OnCharacterCreated()
        {
            // Disables every direct child of the create-methods group except Hard E, Reset, Create
            // and any MyCheckButton. Disabling a container such as groupBox2, groupBox5 or panel1
            // also disables the controls inside it.
            foreach (Control ctrl in gbxCreatMethods.Controls)
            {
                if (ctrl == cbxOrganic || ctrl == cbxReset || ctrl == cbxCreate)
                    continue;
                if (ctrl is MyCheckButton)
                    continue;
                ctrl.Enabled = false;
            }

            // Create stays enabled and is relabelled Done; OnToolBegin restores the "Create"
            // label.
            cbxCreate.Text = "Done";
            // cbxSquare belongs to the geometry group rather than gbxCreatMethods, so the loop
            // above does not reach it.
            cbxSquare.Enabled = false;
        }

        /// <summary>
        /// Called when [tool begin].
        /// </summary>
        public void OnToolBegin()
        {
            foreach (Control ctrl in gbxCreatMethods.Controls)
            {
                // Re-enables every direct child of the create-methods group, which undoes
                // OnCharacterCreated.
                ctrl.Enabled = true;
            }

            cbxCreate.Text = "Create";
            cbxSquare.Enabled = true;

            // Reapplies the image-plane group's visibility from the static
            // AnimationDesignGraphicWindow flag each time a tool begins.
            HandleImagePlaneUI();
        }

        /// <summary>
        /// The onfacing option changed
        /// </summary>
        public OnFacingOptionChanged onFacingOptionChanged;
        /// <summary>
        /// Called when [facing option changed].
        /// </summary>
        /// <param name="axis">The axis.</param>
        public delegate void OnFacingOptionChanged(int axis);

        /// <summary>
        /// Handles the image plane UI.
        /// </summary>
        void HandleImagePlaneUI()
        {
            // groupBox2 holds Align to viewport plane and Create Image Plane, so hiding it removes
            // image-plane creation from the panel.
            if (AnimationDesignGraphicWindow.HideImagePlaneUIInPlaneTool)
            {                
                this.groupBox2.Visible = false;
            }
            else
            {
                this.groupBox2.Visible = true;
            }
        }

        /// <summary>
        /// Sets the facing options check state.
        /// </summary>
        /// <param name="axis">The axis.</param>
        public void SetFacingOptionsCheckState(int axis)
        {
            // Maps 0, 1 and 2 to the X, Y and Z radio buttons; other values leave the selection
            // unchanged. Checking a button here runs rdbX_CheckedChanged, so onFacingOptionChanged
            // also fires when the selection changes.
            switch (axis)
            {
                case 0:
                    this.rdbX.Checked = true;
                    break;

                case 1:
                    this.rdbY.Checked = true;
                    break;

                case 2:
                    this.rdbZ.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Called when [volume scale changed].
        /// </summary>
        /// <param name="volumeScalePrev">The volume scale prev.</param>
        /// <param name="volumeScaleCurrent">The volume scale current.</param>
        public void OnVolumeScaleChanged(float volumeScalePrev, float volumeScaleCurrent)
        {
            // Rescales both sizes by the ratio current over previous. For example, width 2 with
            // prev 1 and current 0.5 becomes 2 * 0.5 / 1 = 1.
            System.Collections.ArrayList ctrls = new System.Collections.ArrayList();
            ctrls.Add(this.nTxtPairWidth);
            ctrls.Add(this.nTxtPairLength);

            foreach (NTxtUnitPair ctrl in ctrls)
            {
                // Each pair has its own try, so an exception on one size is discarded and the
                // other size is still rescaled. Segment counts are not scaled.
                try
                {
                    float val = ctrl.Value * volumeScaleCurrent / volumeScalePrev;
                    ctrl.Value = val;
                }
                catch { ;}
            }
        }

        /// <summary>
        /// Handles the Click event of the cbxCreate control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void cbxCreate_Click(object sender, EventArgs e)
        {
            // Clicking Create only calls the delegate assigned by the owner; with none assigned,
            // the click does nothing.
            if (this.create != null)
                this.create();
        }

        /// <summary>
        /// Handles the KeyPress event of the float text boxes.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyPressEventArgs" /> instance containing the event data.</param>
        private void txtFloat_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Handles the Click event of the cbxCreateWithImageHeightFixed control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void cbxCreateWithImageHeightFixed_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the Click event of the cbxCreateWithImageWidthFixed control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void cbxCreateWithImageWidthFixed_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the Click event of the cbxCreateWithImg control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void cbxCreateWithImg_Click(object sender, EventArgs e)
        {
            // Without a createWithImage subscriber, the view direction is never computed.
            if (this.createWithImage == null)
                return;

            AbstractGraphicWindow window = (AbstractGraphicWindow)this.graphicWindow;
            // The view direction runs from the selected target's eye point toward its look-at
            // point. It is normalised so that the dot products below are cosines against the world
            // axes.
            Vector3 viewDir = My3DUtil.NormalizeVector3(window.selectedPresentTarget.vEyeLookAtPt - window.selectedPresentTarget.vEyePt);
            // Taking absolute values makes opposite views equal, so looking along -X counts the
            // same as looking along +X.
            float dotX = Math.Abs(Vector3.Dot(viewDir, new Vector3(1f, 0f, 0f)));
            float dotY = Math.Abs(Vector3.Dot(viewDir, new Vector3(0f, 1f, 0f)));
            float dotZ = Math.Abs(Vector3.Dot(viewDir, new Vector3(0f, 0f, 1f)));

            bool alignToFront;
            bool alignToSide;
            // The dominant axis picks the orientation: X gives side, Z gives front, and Y (a top
            // or bottom view) gives neither. Ties go to X first and then Z, so dotX = dotZ = 0.7
            // selects side, while viewDir (0.2, -0.3, 0.93) selects front.
            if (dotX >= dotY && dotX >= dotZ)
            {
                alignToFront = false;
                alignToSide = true;
            }
            else if (dotZ >= dotY && dotZ >= dotX)
            {
                alignToFront = true;
                alignToSide = false;
            }
            else
            {
                alignToFront = false;
                alignToSide = false;
            }
            // Without Align to viewport plane the plane lies on the ground, as from the top view.
            if (!this.cbxAlignToViewPort.Checked)
            {
                alignToFront = false;
                alignToSide = false;
            }

            // rdbLengthFixed.Checked is passed as heightFixed, so the default Length fixed yields
            // true and Width fixed yields false.
            this.createWithImage(this.rdbLengthFixed.Checked, alignToFront, alignToSide);
        }

        /// <summary>
        /// Handles the CheckedChanged event of the cbxSquare control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void cbxSquare_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking Square needs no adjustment; the sizes simply stop being coupled.
            if (!cbxSquare.Checked)
                return;

            // A focused check box means the user clicked it. Width is then copied onto length and
            // observers are notified, so width 3 and length 5 become 3 by 3.
            if (cbxSquare.Focused)
            {
                if (this.nTxtPairLength.Value != this.nTxtPairWidth.Value)
                    this.nTxtPairLength.Value = this.nTxtPairWidth.Value;

                if (this.onObjectParamValueChanged != null)
                    this.onObjectParamValueChanged();
            }
            else
            {
                // Otherwise the box was checked in code, and both sizes shrink to the smaller one.
                // For example, width 2 and length 5 both become 2. This branch does not call
                // onObjectParamValueChanged.
                float minSize = Math.Min(this.nTxtPairWidth.Value, this.nTxtPairLength.Value);
                if (this.nTxtPairWidth.Value != minSize)
                    this.nTxtPairWidth.Value = minSize;
                if (this.nTxtPairLength.Value != minSize)
                    this.nTxtPairLength.Value = minSize;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the facing radio buttons.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void rdbX_CheckedChanged(object sender, EventArgs e)
        {
            // Returns before reading the buttons when no facing subscriber is assigned.
            if (this.onFacingOptionChanged == null)
                return;

            // Starts at 1 (Y, the designer default), so a moment when no facing button is checked
            // reports Y. X, Y and Z all share this handler, so it can run more than once per
            // switch, and each run reports the button checked at that time.
            int axis = 1;
            if (rdbX.Checked)
                axis = 0;
            if (rdbY.Checked)
                axis = 1;
            if (rdbZ.Checked)
                axis = 2;

            this.onFacingOptionChanged(axis);
        }

        /// <summary>
        /// Handles the Click event of the cbxReset control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void cbxReset_Click(object sender, EventArgs e)
        {
            // Does nothing when the model designer has no current operation.
            if (this.graphicWindow.modelDesigner.currentOperation != null)
                this.graphicWindow.modelDesigner.currentOperation.ResetPrimitiveCreation();
        }
        #endregion


        /// <summary>
        /// Initializes a new instance of the <see cref="PlaneParamControl" /> class.
        /// </summary>
        /// <param name="mainForm">The main form.</param>
        /// <param name="parent">The parent.</param>
        public PlaneParamControl(AnimationDesignForm mainForm, BodyModControl parent)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Runs after InitializeComponent, which creates every control that the following lines
            // wrap or wire.
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;

            this.Visible = false;

            // Registers toolTip1, which carries the Reset and Create hints, with
            // AbstractGraphicWindow.
            LanlaNor.AbstractGraphicWindow.AddToolTipControl(this.toolTip1);

            cbxCreate.Click += new EventHandler(cbxCreate_Click);
            // The cycler covers exactly four inputs, in this order: width, length, width segs and
            // length segs. TabControlFocused reads its state.
            this.tabControlCycler = new TabControlCycler(this.mainForm, new Control[] { this.txtWidth, this.txtLength, this.nudWSegs, this.nudLSegs });

            // Each size text box is paired with its scale picture box. Both sizes then start at
            // 1.0, matching the designer text "1".
            this.nTxtPairWidth = new NTxtUnitPair(mainForm, this.txtWidth, this.ctrlScaleWidth, 8, 4, false, null, null, null);
            this.nTxtPairLength = new NTxtUnitPair(mainForm, this.txtLength, this.ctrlScaleLength, 8, 4, false, null, null, null);

            this.nTxtPairWidth.Value = 1.0f;
            this.nTxtPairLength.Value = 1.0f;

            
            //nud
            this.nudCtrlPairWidthSegs = new NudCtrlPair(this.nudWSegs, panelWidthSegsParent, panelWidthSegsChild, 1);
            // All three change callbacks of both segment pairs go to OnParamValueChanged2. Typed,
            // spun and scrolled changes therefore all pass through the Link Segments coupling
            // before observers are notified.
            this.nudCtrlPairWidthSegs.onValueChanged2 = OnParamValueChanged2;
            this.nudCtrlPairWidthSegs.onInputValueChanged2 = OnParamValueChanged2;
            this.nudCtrlPairWidthSegs.onValueChangeOnScrolling2 = OnParamValueChanged2;
            // Each pair gets its own ReferenceFloat of 100, so the two pairs do not share one
            // instance.
            this.nudCtrlPairWidthSegs.refMaxCtrlDisplayValue = new ReferenceFloat(100f);
            this.nudCtrlPairWidthSegs.useRMBClickFlag = true;
            this.nudCtrlPairLengthSegs = new NudCtrlPair(this.nudLSegs, panelLengthSegsParent, panelLengthSegsChild, 1);
            this.nudCtrlPairLengthSegs.onValueChanged2 = OnParamValueChanged2;
            this.nudCtrlPairLengthSegs.onInputValueChanged2 = OnParamValueChanged2;
            this.nudCtrlPairLengthSegs.onValueChangeOnScrolling2 = OnParamValueChanged2;
            this.nudCtrlPairLengthSegs.refMaxCtrlDisplayValue = new ReferenceFloat(100f);
            this.nudCtrlPairLengthSegs.useRMBClickFlag = true;
            

            System.Collections.ArrayList twinPairs = new System.Collections.ArrayList();
            // Wraps Create, Reset and Create Image Plane, together with their click handlers, in
            // CheckBoxTwin objects. These button-style check boxes have AutoCheck off in the
            // designer.
            twinPairs.Add(new CheckBoxTwin(this.cbxCreate, cbxCreate_Click));
            twinPairs.Add(new CheckBoxTwin(this.cbxReset, this.cbxReset_Click));
            twinPairs.Add(new CheckBoxTwin(this.cbxCreateWithImg, this.cbxCreateWithImg_Click));
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed disposal releases the designer's components container, which owns toolTip1.
            // base.Dispose then disposes the child controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaneParamControl));
            this.gbxParams = new System.Windows.Forms.GroupBox();
            this.gbxFacingOptionsF = new System.Windows.Forms.GroupBox();
            this.rdbZ = new System.Windows.Forms.RadioButton();
            this.rdbY = new System.Windows.Forms.RadioButton();
            this.rdbX = new System.Windows.Forms.RadioButton();
            this.gbxCreatMethods = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rdbWidthFixed = new System.Windows.Forms.RadioButton();
            this.rdbLengthFixed = new System.Windows.Forms.RadioButton();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.rdbSelection = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.rdbAlignToTop = new System.Windows.Forms.RadioButton();
            this.rdbAlignToSide = new System.Windows.Forms.RadioButton();
            this.rdbAlignToFront = new System.Windows.Forms.RadioButton();
            this.rdbSubobjectSelection = new System.Windows.Forms.RadioButton();
            this.rdbSelectionWorld = new System.Windows.Forms.RadioButton();
            this.rdbOrigin = new System.Windows.Forms.RadioButton();
            this.cbxReset = new System.Windows.Forms.CheckBox();
            this.cbxOrganic = new System.Windows.Forms.CheckBox();
            this.cbxUsingSnapNormal = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbxAlignToViewPort = new System.Windows.Forms.CheckBox();
            this.cbxCreateWithImg = new System.Windows.Forms.CheckBox();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.rdbDrop = new System.Windows.Forms.RadioButton();
            this.cbxCreateWithImageHeightFixed = new System.Windows.Forms.CheckBox();
            this.cbxCreate = new System.Windows.Forms.CheckBox();
            this.cbxCreateWithImageWidthFixed = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxLinkSegments = new System.Windows.Forms.CheckBox();
            this.cbxSquare = new System.Windows.Forms.CheckBox();
            this.ctrlScaleWidth = new System.Windows.Forms.PictureBox();
            this.ctrlScaleLength = new System.Windows.Forms.PictureBox();
            this.panelLengthSegsParent = new System.Windows.Forms.Panel();
            this.panelLengthSegsChild = new System.Windows.Forms.Panel();
            this.panelWidthSegsParent = new System.Windows.Forms.Panel();
            this.panelWidthSegsChild = new System.Windows.Forms.Panel();
            this.txtLength = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtWidth = new System.Windows.Forms.TextBox();
            this.lblWidth = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.nudLSegs = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.nudWSegs = new System.Windows.Forms.NumericUpDown();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbxParams.SuspendLayout();
            this.gbxFacingOptionsF.SuspendLayout();
            this.gbxCreatMethods.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleLength)).BeginInit();
            this.panelLengthSegsParent.SuspendLayout();
            this.panelWidthSegsParent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLSegs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWSegs)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxParams
            // 
            this.gbxParams.Controls.Add(this.gbxFacingOptionsF);
            this.gbxParams.Controls.Add(this.gbxCreatMethods);
            this.gbxParams.Controls.Add(this.groupBox1);
            this.gbxParams.Location = new System.Drawing.Point(0, 0);
            this.gbxParams.Name = "gbxParams";
            this.gbxParams.Size = new System.Drawing.Size(200, 562);
            this.gbxParams.TabIndex = 10;
            this.gbxParams.TabStop = false;
            // 
            // gbxFacingOptionsF
            // 
            this.gbxFacingOptionsF.Controls.Add(this.rdbZ);
            this.gbxFacingOptionsF.Controls.Add(this.rdbY);
            this.gbxFacingOptionsF.Controls.Add(this.rdbX);
            this.gbxFacingOptionsF.Location = new System.Drawing.Point(8, 483);
            this.gbxFacingOptionsF.Name = "gbxFacingOptionsF";
            this.gbxFacingOptionsF.Size = new System.Drawing.Size(184, 43);
            this.gbxFacingOptionsF.TabIndex = 22;
            this.gbxFacingOptionsF.TabStop = false;
            this.gbxFacingOptionsF.Text = "Facings";
            // 
            // rdbZ
            // 
            this.rdbZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbZ.Location = new System.Drawing.Point(127, 19);
            this.rdbZ.Name = "rdbZ";
            this.rdbZ.Size = new System.Drawing.Size(37, 21);
            this.rdbZ.TabIndex = 24;
            this.rdbZ.Text = "Z";
            this.rdbZ.CheckedChanged += new System.EventHandler(this.rdbX_CheckedChanged);
            // 
            // rdbY
            // 
            this.rdbY.Checked = true;
            this.rdbY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbY.Location = new System.Drawing.Point(73, 19);
            this.rdbY.Name = "rdbY";
            this.rdbY.Size = new System.Drawing.Size(37, 21);
            this.rdbY.TabIndex = 23;
            this.rdbY.TabStop = true;
            this.rdbY.Text = "Y";
            this.rdbY.CheckedChanged += new System.EventHandler(this.rdbX_CheckedChanged);
            // 
            // rdbX
            // 
            this.rdbX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbX.Location = new System.Drawing.Point(19, 19);
            this.rdbX.Name = "rdbX";
            this.rdbX.Size = new System.Drawing.Size(37, 21);
            this.rdbX.TabIndex = 22;
            this.rdbX.Text = "X";
            this.rdbX.CheckedChanged += new System.EventHandler(this.rdbX_CheckedChanged);
            // 
            // gbxCreatMethods
            // 
            this.gbxCreatMethods.Controls.Add(this.panel1);
            this.gbxCreatMethods.Controls.Add(this.groupBox5);
            this.gbxCreatMethods.Controls.Add(this.cbxReset);
            this.gbxCreatMethods.Controls.Add(this.cbxOrganic);
            this.gbxCreatMethods.Controls.Add(this.cbxUsingSnapNormal);
            this.gbxCreatMethods.Controls.Add(this.groupBox2);
            this.gbxCreatMethods.Controls.Add(this.radioButton1);
            this.gbxCreatMethods.Controls.Add(this.rdbDrop);
            this.gbxCreatMethods.Controls.Add(this.cbxCreateWithImageHeightFixed);
            this.gbxCreatMethods.Controls.Add(this.cbxCreate);
            this.gbxCreatMethods.Controls.Add(this.cbxCreateWithImageWidthFixed);
            this.gbxCreatMethods.Location = new System.Drawing.Point(8, 159);
            this.gbxCreatMethods.Name = "gbxCreatMethods";
            this.gbxCreatMethods.Size = new System.Drawing.Size(184, 318);
            this.gbxCreatMethods.TabIndex = 21;
            this.gbxCreatMethods.TabStop = false;
            this.gbxCreatMethods.Text = "Create Methods";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.rdbWidthFixed);
            this.panel1.Controls.Add(this.rdbLengthFixed);
            this.panel1.Location = new System.Drawing.Point(16, 206);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(154, 51);
            this.panel1.TabIndex = 25;
            // 
            // rdbWidthFixed
            // 
            this.rdbWidthFixed.AutoSize = true;
            this.rdbWidthFixed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbWidthFixed.Location = new System.Drawing.Point(11, 27);
            this.rdbWidthFixed.Name = "rdbWidthFixed";
            this.rdbWidthFixed.Size = new System.Drawing.Size(77, 17);
            this.rdbWidthFixed.TabIndex = 1;
            this.rdbWidthFixed.Text = "Width fixed";
            // 
            // rdbLengthFixed
            // 
            this.rdbLengthFixed.AutoSize = true;
            this.rdbLengthFixed.Checked = true;
            this.rdbLengthFixed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbLengthFixed.Location = new System.Drawing.Point(11, 4);
            this.rdbLengthFixed.Name = "rdbLengthFixed";
            this.rdbLengthFixed.Size = new System.Drawing.Size(82, 17);
            this.rdbLengthFixed.TabIndex = 0;
            this.rdbLengthFixed.TabStop = true;
            this.rdbLengthFixed.Text = "Length fixed";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.rdbSelection);
            this.groupBox5.Controls.Add(this.groupBox4);
            this.groupBox5.Controls.Add(this.rdbSubobjectSelection);
            this.groupBox5.Controls.Add(this.rdbSelectionWorld);
            this.groupBox5.Controls.Add(this.rdbOrigin);
            this.groupBox5.Location = new System.Drawing.Point(9, 81);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(167, 104);
            this.groupBox5.TabIndex = 36;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Create In Scene Options";
            // 
            // rdbSelection
            // 
            this.rdbSelection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbSelection.Location = new System.Drawing.Point(19, 60);
            this.rdbSelection.Name = "rdbSelection";
            this.rdbSelection.Size = new System.Drawing.Size(86, 21);
            this.rdbSelection.TabIndex = 24;
            this.rdbSelection.Text = "Selection";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.rdbAlignToTop);
            this.groupBox4.Controls.Add(this.rdbAlignToSide);
            this.groupBox4.Controls.Add(this.rdbAlignToFront);
            this.groupBox4.Location = new System.Drawing.Point(137, 23);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(24, 58);
            this.groupBox4.TabIndex = 18;
            this.groupBox4.TabStop = false;
            this.groupBox4.Visible = false;
            // 
            // rdbAlignToTop
            // 
            this.rdbAlignToTop.Checked = true;
            this.rdbAlignToTop.Location = new System.Drawing.Point(6, 11);
            this.rdbAlignToTop.Name = "rdbAlignToTop";
            this.rdbAlignToTop.Size = new System.Drawing.Size(96, 16);
            this.rdbAlignToTop.TabIndex = 2;
            this.rdbAlignToTop.TabStop = true;
            this.rdbAlignToTop.Text = "Align to Top";
            this.rdbAlignToTop.Visible = false;
            // 
            // rdbAlignToSide
            // 
            this.rdbAlignToSide.Location = new System.Drawing.Point(8, 40);
            this.rdbAlignToSide.Name = "rdbAlignToSide";
            this.rdbAlignToSide.Size = new System.Drawing.Size(96, 16);
            this.rdbAlignToSide.TabIndex = 1;
            this.rdbAlignToSide.Text = "Align to Side";
            // 
            // rdbAlignToFront
            // 
            this.rdbAlignToFront.Location = new System.Drawing.Point(8, 24);
            this.rdbAlignToFront.Name = "rdbAlignToFront";
            this.rdbAlignToFront.Size = new System.Drawing.Size(96, 16);
            this.rdbAlignToFront.TabIndex = 0;
            this.rdbAlignToFront.Text = "Align to Front";
            this.rdbAlignToFront.Visible = false;
            // 
            // rdbSubobjectSelection
            // 
            this.rdbSubobjectSelection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbSubobjectSelection.Location = new System.Drawing.Point(19, 79);
            this.rdbSubobjectSelection.Name = "rdbSubobjectSelection";
            this.rdbSubobjectSelection.Size = new System.Drawing.Size(151, 21);
            this.rdbSubobjectSelection.TabIndex = 25;
            this.rdbSubobjectSelection.Text = "Subobject selection";
            // 
            // rdbSelectionWorld
            // 
            this.rdbSelectionWorld.Checked = true;
            this.rdbSelectionWorld.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbSelectionWorld.Location = new System.Drawing.Point(19, 40);
            this.rdbSelectionWorld.Name = "rdbSelectionWorld";
            this.rdbSelectionWorld.Size = new System.Drawing.Size(123, 21);
            this.rdbSelectionWorld.TabIndex = 23;
            this.rdbSelectionWorld.TabStop = true;
            this.rdbSelectionWorld.Text = "Selection world";
            // 
            // rdbOrigin
            // 
            this.rdbOrigin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbOrigin.Location = new System.Drawing.Point(19, 20);
            this.rdbOrigin.Name = "rdbOrigin";
            this.rdbOrigin.Size = new System.Drawing.Size(66, 21);
            this.rdbOrigin.TabIndex = 22;
            this.rdbOrigin.Text = "Origin";
            // 
            // cbxReset
            // 
            this.cbxReset.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxReset.AutoCheck = false;
            this.cbxReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxReset.Location = new System.Drawing.Point(108, 52);
            this.cbxReset.Name = "cbxReset";
            this.cbxReset.Size = new System.Drawing.Size(68, 23);
            this.cbxReset.TabIndex = 35;
            this.cbxReset.Text = "Reset";
            this.cbxReset.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxReset, "Ctrl+Shift+RMB");
            this.cbxReset.Click += new System.EventHandler(this.cbxReset_Click);
            // 
            // cbxOrganic
            // 
            this.cbxOrganic.Checked = true;
            this.cbxOrganic.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxOrganic.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxOrganic.Location = new System.Drawing.Point(118, 34);
            this.cbxOrganic.Name = "cbxOrganic";
            this.cbxOrganic.Size = new System.Drawing.Size(70, 21);
            this.cbxOrganic.TabIndex = 29;
            this.cbxOrganic.Text = "Hard E";
            // 
            // cbxUsingSnapNormal
            // 
            this.cbxUsingSnapNormal.Checked = true;
            this.cbxUsingSnapNormal.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxUsingSnapNormal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxUsingSnapNormal.Location = new System.Drawing.Point(64, 16);
            this.cbxUsingSnapNormal.Name = "cbxUsingSnapNormal";
            this.cbxUsingSnapNormal.Size = new System.Drawing.Size(133, 21);
            this.cbxUsingSnapNormal.TabIndex = 24;
            this.cbxUsingSnapNormal.Text = "Use snap normal";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbxAlignToViewPort);
            this.groupBox2.Controls.Add(this.cbxCreateWithImg);
            this.groupBox2.Location = new System.Drawing.Point(9, 187);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(167, 125);
            this.groupBox2.TabIndex = 23;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Create With Image";
            // 
            // cbxAlignToViewPort
            // 
            this.cbxAlignToViewPort.AutoSize = true;
            this.cbxAlignToViewPort.Checked = true;
            this.cbxAlignToViewPort.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxAlignToViewPort.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxAlignToViewPort.Location = new System.Drawing.Point(19, 73);
            this.cbxAlignToViewPort.Name = "cbxAlignToViewPort";
            this.cbxAlignToViewPort.Size = new System.Drawing.Size(130, 17);
            this.cbxAlignToViewPort.TabIndex = 19;
            this.cbxAlignToViewPort.Text = "Align to viewport plane";
            // 
            // cbxCreateWithImg
            // 
            this.cbxCreateWithImg.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCreateWithImg.AutoCheck = false;
            this.cbxCreateWithImg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCreateWithImg.Location = new System.Drawing.Point(14, 96);
            this.cbxCreateWithImg.Name = "cbxCreateWithImg";
            this.cbxCreateWithImg.Size = new System.Drawing.Size(138, 23);
            this.cbxCreateWithImg.TabIndex = 16;
            this.cbxCreateWithImg.Text = "Create Image Plane";
            this.cbxCreateWithImg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxCreateWithImg.Click += new System.EventHandler(this.cbxCreateWithImg_Click);
            // 
            // radioButton1
            // 
            this.radioButton1.Checked = true;
            this.radioButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioButton1.Location = new System.Drawing.Point(8, 34);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(104, 16);
            this.radioButton1.TabIndex = 22;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "Create in scene";
            // 
            // rdbDrop
            // 
            this.rdbDrop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbDrop.Location = new System.Drawing.Point(8, 16);
            this.rdbDrop.Name = "rdbDrop";
            this.rdbDrop.Size = new System.Drawing.Size(59, 21);
            this.rdbDrop.TabIndex = 21;
            this.rdbDrop.Text = "Drop";
            // 
            // cbxCreateWithImageHeightFixed
            // 
            this.cbxCreateWithImageHeightFixed.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCreateWithImageHeightFixed.AutoCheck = false;
            this.cbxCreateWithImageHeightFixed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCreateWithImageHeightFixed.Location = new System.Drawing.Point(168, 16);
            this.cbxCreateWithImageHeightFixed.Name = "cbxCreateWithImageHeightFixed";
            this.cbxCreateWithImageHeightFixed.Size = new System.Drawing.Size(152, 32);
            this.cbxCreateWithImageHeightFixed.TabIndex = 19;
            this.cbxCreateWithImageHeightFixed.Text = "Create With Image Length Fixed";
            this.cbxCreateWithImageHeightFixed.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxCreateWithImageHeightFixed.Visible = false;
            this.cbxCreateWithImageHeightFixed.Click += new System.EventHandler(this.cbxCreateWithImageHeightFixed_Click);
            // 
            // cbxCreate
            // 
            this.cbxCreate.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCreate.AutoCheck = false;
            this.cbxCreate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCreate.Location = new System.Drawing.Point(8, 52);
            this.cbxCreate.Name = "cbxCreate";
            this.cbxCreate.Size = new System.Drawing.Size(96, 23);
            this.cbxCreate.TabIndex = 15;
            this.cbxCreate.Text = "Create";
            this.cbxCreate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxCreate, "Press Enter/Q/MMB to create at snapping point");
            // 
            // cbxCreateWithImageWidthFixed
            // 
            this.cbxCreateWithImageWidthFixed.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCreateWithImageWidthFixed.AutoCheck = false;
            this.cbxCreateWithImageWidthFixed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCreateWithImageWidthFixed.Location = new System.Drawing.Point(168, 48);
            this.cbxCreateWithImageWidthFixed.Name = "cbxCreateWithImageWidthFixed";
            this.cbxCreateWithImageWidthFixed.Size = new System.Drawing.Size(152, 32);
            this.cbxCreateWithImageWidthFixed.TabIndex = 20;
            this.cbxCreateWithImageWidthFixed.Text = "Create With Image Width Fixed";
            this.cbxCreateWithImageWidthFixed.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxCreateWithImageWidthFixed.Visible = false;
            this.cbxCreateWithImageWidthFixed.Click += new System.EventHandler(this.cbxCreateWithImageWidthFixed_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxLinkSegments);
            this.groupBox1.Controls.Add(this.cbxSquare);
            this.groupBox1.Controls.Add(this.ctrlScaleWidth);
            this.groupBox1.Controls.Add(this.ctrlScaleLength);
            this.groupBox1.Controls.Add(this.panelLengthSegsParent);
            this.groupBox1.Controls.Add(this.panelWidthSegsParent);
            this.groupBox1.Controls.Add(this.txtLength);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.txtWidth);
            this.groupBox1.Controls.Add(this.lblWidth);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.nudLSegs);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.nudWSegs);
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(184, 145);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Geommetry";
            // 
            // cbxLinkSegments
            // 
            this.cbxLinkSegments.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxLinkSegments.Location = new System.Drawing.Point(79, 68);
            this.cbxLinkSegments.Name = "cbxLinkSegments";
            this.cbxLinkSegments.Size = new System.Drawing.Size(119, 21);
            this.cbxLinkSegments.TabIndex = 156;
            this.cbxLinkSegments.Text = "Link Segments";
            // 
            // cbxSquare
            // 
            this.cbxSquare.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSquare.Location = new System.Drawing.Point(7, 68);
            this.cbxSquare.Name = "cbxSquare";
            this.cbxSquare.Size = new System.Drawing.Size(72, 21);
            this.cbxSquare.TabIndex = 155;
            this.cbxSquare.Text = "Square";
            this.cbxSquare.CheckedChanged += new System.EventHandler(this.cbxSquare_CheckedChanged);
            // 
            // ctrlScaleWidth
            // 
            this.ctrlScaleWidth.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleWidth.Image")));
            this.ctrlScaleWidth.Location = new System.Drawing.Point(163, 20);
            this.ctrlScaleWidth.Name = "ctrlScaleWidth";
            this.ctrlScaleWidth.Size = new System.Drawing.Size(16, 20);
            this.ctrlScaleWidth.TabIndex = 154;
            this.ctrlScaleWidth.TabStop = false;
            // 
            // ctrlScaleLength
            // 
            this.ctrlScaleLength.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleLength.Image")));
            this.ctrlScaleLength.Location = new System.Drawing.Point(163, 41);
            this.ctrlScaleLength.Name = "ctrlScaleLength";
            this.ctrlScaleLength.Size = new System.Drawing.Size(16, 20);
            this.ctrlScaleLength.TabIndex = 153;
            this.ctrlScaleLength.TabStop = false;
            // 
            // panelLengthSegsParent
            // 
            this.panelLengthSegsParent.BackColor = System.Drawing.Color.Gray;
            this.panelLengthSegsParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelLengthSegsParent.Controls.Add(this.panelLengthSegsChild);
            this.panelLengthSegsParent.Location = new System.Drawing.Point(128, 116);
            this.panelLengthSegsParent.Name = "panelLengthSegsParent";
            this.panelLengthSegsParent.Size = new System.Drawing.Size(51, 20);
            this.panelLengthSegsParent.TabIndex = 151;
            // 
            // panelLengthSegsChild
            // 
            this.panelLengthSegsChild.BackColor = System.Drawing.Color.PowderBlue;
            this.panelLengthSegsChild.Location = new System.Drawing.Point(0, 0);
            this.panelLengthSegsChild.Name = "panelLengthSegsChild";
            this.panelLengthSegsChild.Size = new System.Drawing.Size(24, 20);
            this.panelLengthSegsChild.TabIndex = 6;
            // 
            // panelWidthSegsParent
            // 
            this.panelWidthSegsParent.BackColor = System.Drawing.Color.Gray;
            this.panelWidthSegsParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelWidthSegsParent.Controls.Add(this.panelWidthSegsChild);
            this.panelWidthSegsParent.Location = new System.Drawing.Point(128, 92);
            this.panelWidthSegsParent.Name = "panelWidthSegsParent";
            this.panelWidthSegsParent.Size = new System.Drawing.Size(51, 20);
            this.panelWidthSegsParent.TabIndex = 150;
            // 
            // panelWidthSegsChild
            // 
            this.panelWidthSegsChild.BackColor = System.Drawing.Color.PowderBlue;
            this.panelWidthSegsChild.Location = new System.Drawing.Point(0, 0);
            this.panelWidthSegsChild.Name = "panelWidthSegsChild";
            this.panelWidthSegsChild.Size = new System.Drawing.Size(24, 20);
            this.panelWidthSegsChild.TabIndex = 6;
            // 
            // txtLength
            // 
            this.txtLength.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtLength.Location = new System.Drawing.Point(60, 40);
            this.txtLength.Name = "txtLength";
            this.txtLength.Size = new System.Drawing.Size(103, 20);
            this.txtLength.TabIndex = 15;
            this.txtLength.Text = "1";
            this.txtLength.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFloat_KeyPress);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(4, 40);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(45, 20);
            this.label6.TabIndex = 14;
            this.label6.Text = "Depth";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtWidth
            // 
            this.txtWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtWidth.Location = new System.Drawing.Point(60, 19);
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.Size = new System.Drawing.Size(103, 20);
            this.txtWidth.TabIndex = 1;
            this.txtWidth.Text = "1";
            this.txtWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFloat_KeyPress);
            // 
            // lblWidth
            // 
            this.lblWidth.Location = new System.Drawing.Point(4, 19);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Size = new System.Drawing.Size(45, 20);
            this.lblWidth.TabIndex = 0;
            this.lblWidth.Text = "Width";
            this.lblWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(4, 112);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(72, 23);
            this.label5.TabIndex = 9;
            this.label5.Text = "Length Segs";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudLSegs
            // 
            this.nudLSegs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudLSegs.Location = new System.Drawing.Point(80, 116);
            this.nudLSegs.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudLSegs.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLSegs.Name = "nudLSegs";
            this.nudLSegs.Size = new System.Drawing.Size(48, 20);
            this.nudLSegs.TabIndex = 8;
            this.nudLSegs.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(4, 88);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 23);
            this.label4.TabIndex = 7;
            this.label4.Text = "Width Segs";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudWSegs
            // 
            this.nudWSegs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudWSegs.Location = new System.Drawing.Point(80, 92);
            this.nudWSegs.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudWSegs.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudWSegs.Name = "nudWSegs";
            this.nudWSegs.Size = new System.Drawing.Size(48, 20);
            this.nudWSegs.TabIndex = 6;
            this.nudWSegs.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // PlaneParamControl
            // 
            this.Controls.Add(this.gbxParams);
            this.Name = "PlaneParamControl";
            this.Size = new System.Drawing.Size(200, 582);
            this.gbxParams.ResumeLayout(false);
            this.gbxFacingOptionsF.ResumeLayout(false);
            this.gbxCreatMethods.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleLength)).EndInit();
            this.panelLengthSegsParent.ResumeLayout(false);
            this.panelWidthSegsParent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudLSegs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWSegs)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// The components
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The NUD control pair width segments
        /// </summary>
        public NudCtrlPair nudCtrlPairWidthSegs;
        /// <summary>
        /// The panel1
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// The NUD control pair length segments
        /// </summary>
        public NudCtrlPair nudCtrlPairLengthSegs;
        /// <summary>
        /// The NUD value change eventor width segments
        /// </summary>
        private NudValueChangeEventor nudValueChangeEventorWidthSegments;
        /// <summary>
        /// The NUD value change eventor length segments
        /// </summary>
        private NudValueChangeEventor nudValueChangeEventorLengthSegments;
        /// <summary>
        /// The NTxt value change eventor width
        /// </summary>
        private NTxtValueChangeEventor nTxtValueChangeEventorWidth;
        /// <summary>
        /// The NTxt value change eventor length
        /// </summary>
        private NTxtValueChangeEventor nTxtValueChangeEventorLength;
        /// <summary>
        /// The n TXT pair width
        /// </summary>
        public NTxtUnitPair nTxtPairWidth;
        /// <summary>
        /// The n TXT pair length
        /// </summary>
        public NTxtUnitPair nTxtPairLength;
        /// <summary>
        /// The GBX params
        /// </summary>
        public System.Windows.Forms.GroupBox gbxParams;
        /// <summary>
        /// The label4
        /// </summary>
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// The label5
        /// </summary>
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// The CBX create
        /// </summary>
        public System.Windows.Forms.CheckBox cbxCreate;
        /// <summary>
        /// The group box1
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// The label6
        /// </summary>
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// The TXT length
        /// </summary>
        public System.Windows.Forms.TextBox txtLength;
        /// <summary>
        /// The TXT width
        /// </summary>
        public System.Windows.Forms.TextBox txtWidth;
        /// <summary>
        /// The LBL width
        /// </summary>
        private System.Windows.Forms.Label lblWidth;
        /// <summary>
        /// The nud l segs
        /// </summary>
        public System.Windows.Forms.NumericUpDown nudLSegs;
        /// <summary>
        /// The nud w segs
        /// </summary>
        public System.Windows.Forms.NumericUpDown nudWSegs;
        /// <summary>
        /// The CBX create with image height fixed
        /// </summary>
        public System.Windows.Forms.CheckBox cbxCreateWithImageHeightFixed;
        /// <summary>
        /// The CBX create with image width fixed
        /// </summary>
        public System.Windows.Forms.CheckBox cbxCreateWithImageWidthFixed;
        /// <summary>
        /// The RDB drop
        /// </summary>
        private System.Windows.Forms.RadioButton rdbDrop;
        /// <summary>
        /// The radio button1
        /// </summary>
        private System.Windows.Forms.RadioButton radioButton1;
        /// <summary>
        /// The GBX creat methods
        /// </summary>
        private System.Windows.Forms.GroupBox gbxCreatMethods;
        /// <summary>
        /// The panel length segs parent
        /// </summary>
        private System.Windows.Forms.Panel panelLengthSegsParent;
        /// <summary>
        /// The panel length segs child
        /// </summary>
        private System.Windows.Forms.Panel panelLengthSegsChild;
        /// <summary>
        /// The panel width segs parent
        /// </summary>
        private System.Windows.Forms.Panel panelWidthSegsParent;
        /// <summary>
        /// The panel width segs child
        /// </summary>
        private System.Windows.Forms.Panel panelWidthSegsChild;
        /// <summary>
        /// The group box2
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// The CBX create with img
        /// </summary>
        public System.Windows.Forms.CheckBox cbxCreateWithImg;
        /// <summary>
        /// The group box4
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox4;
        /// <summary>
        /// The RDB length fixed
        /// </summary>
        private System.Windows.Forms.RadioButton rdbLengthFixed;
        /// <summary>
        /// The RDB width fixed
        /// </summary>
        private System.Windows.Forms.RadioButton rdbWidthFixed;
        /// <summary>
        /// The RDB align to side
        /// </summary>
        private System.Windows.Forms.RadioButton rdbAlignToSide;
        /// <summary>
        /// The RDB align to front
        /// </summary>
        private System.Windows.Forms.RadioButton rdbAlignToFront;
        /// <summary>
        /// The RDB align to top
        /// </summary>
        private System.Windows.Forms.RadioButton rdbAlignToTop;
        /// <summary>
        /// The control scale width
        /// </summary>
        private System.Windows.Forms.PictureBox ctrlScaleWidth;
        /// <summary>
        /// The control scale length
        /// </summary>
        private System.Windows.Forms.PictureBox ctrlScaleLength;
        /// <summary>
        /// The CBX align to view port
        /// </summary>
        public System.Windows.Forms.CheckBox cbxAlignToViewPort;
        /// <summary>
        /// The tool tip1
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip1;
        /// <summary>
        /// The CBX using snap normal
        /// </summary>
        public System.Windows.Forms.CheckBox cbxUsingSnapNormal;
        /// <summary>
        /// The CBX organic
        /// </summary>
        public System.Windows.Forms.CheckBox cbxOrganic;
        /// <summary>
        /// The CBX link segments
        /// </summary>
        public System.Windows.Forms.CheckBox cbxLinkSegments;
        /// <summary>
        /// The CBX square
        /// </summary>
        public System.Windows.Forms.CheckBox cbxSquare;
        /// <summary>
        /// The CBX reset
        /// </summary>
        public System.Windows.Forms.CheckBox cbxReset;
        /// <summary>
        /// The GBX facing options f
        /// </summary>
        private System.Windows.Forms.GroupBox gbxFacingOptionsF;
        /// <summary>
        /// The RDB z
        /// </summary>
        private System.Windows.Forms.RadioButton rdbZ;
        /// <summary>
        /// The RDB y
        /// </summary>
        private System.Windows.Forms.RadioButton rdbY;
        /// <summary>
        /// The RDB X
        /// </summary>
        private System.Windows.Forms.RadioButton rdbX;
        /// <summary>
        /// The group box5
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox5;
        /// <summary>
        /// The RDB selection
        /// </summary>
        private System.Windows.Forms.RadioButton rdbSelection;
        /// <summary>
        /// The RDB subobject selection
        /// </summary>
        private System.Windows.Forms.RadioButton rdbSubobjectSelection;
        /// <summary>
        /// The RDB selection world
        /// </summary>
        private System.Windows.Forms.RadioButton rdbSelectionWorld;
        /// <summary>
        /// The RDB origin
        /// </summary>
        private System.Windows.Forms.RadioButton rdbOrigin;
    }
}
