/*
 * Keeps the parameters for creating a box: three size fields wrapped in NTxtUnitPair, three
 * segment counts wrapped in NudCtrlPair, and options for placement, facing axis and lattice. Other
 * code reads the values through GetBoxParams, GetSize and the segment accessors, and writes them
 * through the Set, Assign and Scale methods. It listens on the public delegate fields create,
 * onFacingOptionChanged and onObjectParamValueChanged. Every segment-pair callback passes through
 * OnParamValueChanged2, which keeps the linked values equal before it notifies listeners.
 * OnCharacterCreated locks most creation options after a build, and OnToolBegin unlocks them
 * again.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using LanlaNor;
namespace LanlaNor.AnimationDesign
{
    public class BoxParamControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Invoked by the Create button's click handler; it stays null until a caller assigns it,
        /// and then clicks do nothing.
        /// </summary>
        public delegate void Create();
        public Create create;

        /// <summary>
        /// Receives a ModelDesigner axis index, computed from the X/Y/Z radio buttons in
        /// rdbX_CheckedChanged.
        /// </summary>
        public delegate void OnFacingOptionChanged(int axis);
        public OnFacingOptionChanged onFacingOptionChanged;

        /// <summary>
        /// Cycles focus over the three size text boxes and the three segment spinners, in the order
        /// given in the constructor.
        /// </summary>
        TabControlCycler tabControlCycler;
        
        public NudCtrlPair nudCtrlPairWidthSegs; 
        public NudCtrlPair nudCtrlPairLengthSegs;
        public NudCtrlPair nudCtrlPairHeightSegs;
        private System.Windows.Forms.Panel panelWidthSegsParent;
        private System.Windows.Forms.Panel panelWidthSegsChild;
        private System.Windows.Forms.Panel panelLengthSegsParent;
        private System.Windows.Forms.Panel panelLengthSegsChild;
        private System.Windows.Forms.Panel panelHeightSegsParent;
        private System.Windows.Forms.Panel panelHeightSegsChild;
        private System.Windows.Forms.PictureBox ctrlScaleLength;
        private System.Windows.Forms.PictureBox ctrlScaleWidth;
        private System.Windows.Forms.PictureBox ctrlScaleHeight;

        private System.Windows.Forms.ToolTip toolTip1;
        public CheckBox cbxUsingSnapNormal;
        public CheckBox cbxOrganic;
        public System.Windows.Forms.CheckBox cbxSquare;
        public CheckBox cbxLinkSegments;
        public CheckBox cbxReset;
        private GroupBox gbxFacingOptions;
        private RadioButton rdbZ;
        private RadioButton rdbY;
        private RadioButton rdbX;
        public CheckBox cbxCreateAsLatticeObject;
        private RadioButton rdbSubobjectSelection;
        private GroupBox groupBox2;
        private RadioButton rdbSelection;
        private RadioButton rdbSelectionWorld;
        private RadioButton rdbOrigin;
        private GroupBox gbxLatticeModificationOptions;
        public RadioButton rdbLatticeHard;
        public RadioButton rdbLatticeSmooth;
        public CheckBox cbxAppleLatticeEffectInRealTime;
        private GroupBox groupBox1;


        public bool TabControlFocused
        {
            get { return tabControlCycler.ControlFocused; }
        }

        /// <summary>
        /// The four placement radio buttons share groupBox2, so setting one to true unchecks the
        /// others. Setting one to false can leave none of them checked.
        /// </summary>
        public bool createInOrigin
        {
            get { return rdbOrigin.Checked; }
            set { rdbOrigin.Checked = value; }
        }
        public bool createInSelectedObjectsWorldBoundingBox
        {
            get { return rdbSelectionWorld.Checked; }
            set { rdbSelectionWorld.Checked = value; }
        }
        public bool createInSelectedObjectsBoundingBox
        {
            get { return rdbSelection.Checked; }
            set { rdbSelection.Checked = value; }
        }
        public bool createInSelectedSubobjctsBoundingBox
        {
            get { return rdbSubobjectSelection.Checked; }
            set { rdbSubobjectSelection.Checked = value; }
        }


        /// <summary>
        /// rdbDrop and radioButton1 share gbxCreatMethods, so they are exclusive, and false here
        /// means the create-in-scene button is checked.
        /// </summary>
        public bool DropToCreate
        {
            get { return rdbDrop.Checked; }
        }
        public bool UsingSnapNormal
        {
            get { return cbxUsingSnapNormal.Checked; }
        }

        /// <summary>
        /// Sizes come straight from the text pairs. Segment counts are read as integers from the
        /// spinners, whose designer range is 1 to 10000.
        /// </summary>
        public void GetBoxParams(out float width, out float length, out float height, 
							out int widthSegs, out int lengthSegs, 
							out int heightSegs)
		{
			width = nTxtPairWidth.Value;
			length = nTxtPairLength.Value;
			height = nTxtPairHeight.Value;

            nudLength.Value = nudLength.Value;
            nudWidth.Value = nudWidth.Value;
            nudHeight.Value = nudHeight.Value;

            widthSegs = My3DUtil.GetIntegerValueFromNudControl(nudLength);
            lengthSegs = My3DUtil.GetIntegerValueFromNudControl(nudWidth);
            heightSegs = My3DUtil.GetIntegerValueFromNudControl(nudHeight);
		}


        /// <summary>
        /// Writes all three counts only if at least one differs from segs, and then raises a single
        /// change notice. For example, counts 4,4,2 with segs 4 all become 4. Counts 4,4,4 with
        /// segs 4 cause no write and no event.
        /// </summary>
        public void SetSegments(int segs)
        {
            if (My3DUtil.GetIntegerValueFromNudControl(nudLength) != segs ||
                My3DUtil.GetIntegerValueFromNudControl(nudWidth) != segs ||
                My3DUtil.GetIntegerValueFromNudControl(nudHeight) != segs)
            {
                nudCtrlPairWidthSegs.SetValue(segs);
                nudCtrlPairLengthSegs.SetValue(segs);
                nudCtrlPairHeightSegs.SetValue(segs);
                OnParamValueChanged();
            }
        }

        /// <summary>
        /// Spinner counts are never below 1, so the -1 returned for an axis index that doesn't
        /// match can't be mistaken for a count.
        /// </summary>
        public int GetSegments(int segAxis)
        {
            if (segAxis == ModelDesigner.lenthAxisIndex) { return My3DUtil.GetIntegerValueFromNudControl(nudLength); }
            else if (segAxis == ModelDesigner.widthAxisIndex) { return My3DUtil.GetIntegerValueFromNudControl(nudWidth); }
            else if (segAxis == ModelDesigner.heightAxisIndex) { return My3DUtil.GetIntegerValueFromNudControl(nudHeight); }
            return -1;
        }

        /// <summary>
        /// With Link Segments checked, every axis is written whatever segAxis is. The bools
        /// returned by SetValue are OR-ed together, so one notice is raised only if some pair
        /// reports a change.
        /// </summary>
        public void SetSegments(int segs, int segAxis)
        {
            bool valueChanged = false;
            if (segAxis == ModelDesigner.widthAxisIndex || cbxLinkSegments.Checked) { valueChanged = nudCtrlPairWidthSegs.SetValue(segs, false); }
            if (segAxis == ModelDesigner.lenthAxisIndex || cbxLinkSegments.Checked) { valueChanged |= nudCtrlPairLengthSegs.SetValue(segs, false); }
            if (segAxis == ModelDesigner.heightAxisIndex || cbxLinkSegments.Checked) { valueChanged |= nudCtrlPairHeightSegs.SetValue(segs, false); }
            if (valueChanged) { OnParamValueChanged(); }
        }


        /// <summary>
        /// The setters write through the pair without raising onObjectParamValueChanged here.
        /// </summary>
        public int WidthSeg
        {
            get { return My3DUtil.GetIntegerValueFromNudControl(nudWidth); }
            set { nudCtrlPairWidthSegs.SetValue(value, false); }
        }
        public int LenthSeg
        {
            get { return My3DUtil.GetIntegerValueFromNudControl(nudLength); }
            set { nudCtrlPairLengthSegs.SetValue(value, false); }
        }
        public int HeightSeg
        {
            get { return My3DUtil.GetIntegerValueFromNudControl(nudHeight); }
            set { nudCtrlPairHeightSegs.SetValue(value, false); }
        }


        /// <summary>
        /// Axis 0 is length, 1 is height and 2 is width. Any other value returns 0, so GetSize(1)
        /// reads the Height box.
        /// </summary>
        public float GetSize(int axis)
        {
            if (axis == 0) { return nTxtPairLength.Value; }
            else if (axis == 1) { return nTxtPairHeight.Value; }
            else if (axis == 2) { return nTxtPairWidth.Value; }
            return 0;
        }

        /// <summary>
        /// Uses the same axis order as GetSize. An axis outside 0 to 2 is ignored.
        /// </summary>
        public void SetSize(int axis, float val)
        {
            if (axis == 0) { nTxtPairLength.SetValue(val); }
            if (axis == 1) { nTxtPairHeight.SetValue(val); }
            if (axis == 2) { nTxtPairWidth.SetValue(val); }
        }

        /// <summary>
        /// Assigns the pair's Value property directly, whereas SetSize calls SetValue.
        /// </summary>
        public void AssignSize(int axis, float val)
        {
            if (axis == 0) { nTxtPairLength.Value = val; }
            if (axis == 1) { nTxtPairHeight.Value = val; }
            if (axis == 2) { nTxtPairWidth.Value = val; }
        }
        public void ScaleSize(int axis, int val)
        {
            if (axis == 0) { nTxtPairLength.Scale(val); }
            if (axis == 1) { nTxtPairHeight.Scale(val); }
            if (axis == 2) { nTxtPairWidth.Scale(val); }
        }
        public float SizeW
        {
            get { return nTxtPairWidth.Value; }
            set { nTxtPairWidth.Value = value; }
        }
        public float SizeL
        {
            get { return nTxtPairLength.Value; }
            set { nTxtPairLength.Value = value; }
        }
        public float SizeH
        {
            get { return nTxtPairHeight.Value; }
            set { nTxtPairHeight.Value = value; }
        }

        public delegate void OnObjectParamValueChanged();
        public OnObjectParamValueChanged onObjectParamValueChanged; 

        NudValueChangeEventor nudValueChangeEventorWidthSegments;
        NudValueChangeEventor nudValueChangeEventorLengthSegments;
        NudValueChangeEventor nudValueChangeEventorHeightSegments;

        NTxtValueChangeEventor nTxtValueChangeEventorWidth;
        NTxtValueChangeEventor nTxtValueChangeEventorLength;
        NTxtValueChangeEventor nTxtValueChangeEventorHeight;

        public NTxtUnitPair nTxtPairWidth;
        public NTxtUnitPair nTxtPairLength;
        public NTxtUnitPair nTxtPairHeight;

        AnimationDesignForm mainForm;
        /// <summary>
        /// Re-casts mainForm.graphicWindow on every access. If it isn't an
        /// AnimationDesignGraphicWindow, the cast throws InvalidCastException.
        /// </summary>
        AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }
        BodyModControl parent;
        public System.Windows.Forms.GroupBox gbxParams;

        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.TextBox txtWidth;
        private System.Windows.Forms.TextBox txtHeight;
        private System.Windows.Forms.Label lblHeight;
        private System.Windows.Forms.TextBox txtLength;
        private System.Windows.Forms.Label lblLength;

        private System.Windows.Forms.NumericUpDown nudLength;

        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown nudWidth;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown nudHeight;
        public System.Windows.Forms.CheckBox cbxCreate;
        private System.Windows.Forms.GroupBox gbxCreatMethods;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.RadioButton rdbDrop;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first, because every later step uses controls that it
        /// creates.
        /// </summary>
        public BoxParamControl(AnimationDesignForm mainForm, BodyModControl parent)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;

            // Starts hidden. The caller decides when the panel is shown.
            this.Visible = false;


            AbstractGraphicWindow.AddToolTipControl(toolTip1);

            // The Create button's click is hooked here, not in the designer code. With AutoCheck
            // false, a click fires this without toggling the check state.
            cbxCreate.Click += new EventHandler(cbxCreate_Click);

            tabControlCycler = new TabControlCycler(mainForm, new Control[] { txtLength, txtWidth, txtHeight, nudWidth, nudLength, nudHeight });

            // Each size text box is paired with its scale picture box, and each starts at 1,
            // matching the designer text.
            nTxtPairWidth = new NTxtUnitPair(mainForm, txtWidth, ctrlScaleWidth, 8, 4); ;
            nTxtPairLength = new NTxtUnitPair(mainForm, txtLength, ctrlScaleLength, 8, 4);;
            nTxtPairHeight = new NTxtUnitPair(mainForm, txtHeight, ctrlScaleHeight, 8, 4);;

			nTxtPairWidth.Value = 1; 
			nTxtPairLength.Value =1; 
			nTxtPairHeight.Value= 1;

            // All three callbacks of every segment pair go to OnParamValueChanged2. Typed input,
            // scrolling and other value changes therefore all get the link logic and the change
            // notice.
            nudCtrlPairWidthSegs = new NudCtrlPair(nudWidth, panelWidthSegsParent, panelWidthSegsChild, 1);
            nudCtrlPairWidthSegs.onValueChanged2 = new NudCtrlPair.OnValueChanged2(OnParamValueChanged2);
            nudCtrlPairWidthSegs.onInputValueChanged2 = new NudCtrlPair.OnInputValueChanged2(OnParamValueChanged2);
            nudCtrlPairWidthSegs.onValueChangeOnScrolling2 = new NudCtrlPair.OnValueChangeOnScrolling2(OnParamValueChanged2);
            nudCtrlPairWidthSegs.useRMBClickFlag = true;

            nudCtrlPairLengthSegs = new NudCtrlPair(nudLength, panelLengthSegsParent, panelLengthSegsChild, 1);
            nudCtrlPairLengthSegs.onValueChanged2 = new NudCtrlPair.OnValueChanged2(OnParamValueChanged2);
            nudCtrlPairLengthSegs.onInputValueChanged2 = new NudCtrlPair.OnInputValueChanged2(OnParamValueChanged2);
            nudCtrlPairLengthSegs.onValueChangeOnScrolling2 = new NudCtrlPair.OnValueChangeOnScrolling2(OnParamValueChanged2);
            nudCtrlPairLengthSegs.useRMBClickFlag = true;

            nudCtrlPairHeightSegs = new NudCtrlPair(nudHeight, panelHeightSegsParent, panelHeightSegsChild, 1);
            nudCtrlPairHeightSegs.onValueChanged2 = new NudCtrlPair.OnValueChanged2(OnParamValueChanged2);
            nudCtrlPairHeightSegs.onInputValueChanged2 = new NudCtrlPair.OnInputValueChanged2(OnParamValueChanged2);
            nudCtrlPairHeightSegs.onValueChangeOnScrolling2 = new NudCtrlPair.OnValueChangeOnScrolling2(OnParamValueChanged2);
            nudCtrlPairHeightSegs.useRMBClickFlag = true;

            nudCtrlPairWidthSegs.refMaxCtrlDisplayValue = new ReferenceFloat(100);
            nudCtrlPairLengthSegs.refMaxCtrlDisplayValue = new ReferenceFloat(100);
            nudCtrlPairHeightSegs.refMaxCtrlDisplayValue = new ReferenceFloat(100);
			ArrayList cbxBarV = new ArrayList();
			cbxBarV.Add( new CheckBoxTwin(cbxCreate,new EventHandler(cbxCreate_Click)));
			cbxBarV.Add( new CheckBoxTwin(cbxReset,new EventHandler(cbxReset_Click)));
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only managed disposal releases the designer container. Finalization still reaches
            // base.Dispose.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BoxParamControl));
            this.gbxParams = new System.Windows.Forms.GroupBox();
            this.gbxLatticeModificationOptions = new System.Windows.Forms.GroupBox();
            this.cbxAppleLatticeEffectInRealTime = new System.Windows.Forms.CheckBox();
            this.rdbLatticeHard = new System.Windows.Forms.RadioButton();
            this.rdbLatticeSmooth = new System.Windows.Forms.RadioButton();
            this.cbxCreateAsLatticeObject = new System.Windows.Forms.CheckBox();
            this.gbxFacingOptions = new System.Windows.Forms.GroupBox();
            this.rdbZ = new System.Windows.Forms.RadioButton();
            this.rdbY = new System.Windows.Forms.RadioButton();
            this.rdbX = new System.Windows.Forms.RadioButton();
            this.gbxCreatMethods = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbSelection = new System.Windows.Forms.RadioButton();
            this.rdbSubobjectSelection = new System.Windows.Forms.RadioButton();
            this.rdbSelectionWorld = new System.Windows.Forms.RadioButton();
            this.rdbOrigin = new System.Windows.Forms.RadioButton();
            this.cbxReset = new System.Windows.Forms.CheckBox();
            this.cbxOrganic = new System.Windows.Forms.CheckBox();
            this.cbxUsingSnapNormal = new System.Windows.Forms.CheckBox();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.rdbDrop = new System.Windows.Forms.RadioButton();
            this.cbxCreate = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxLinkSegments = new System.Windows.Forms.CheckBox();
            this.cbxSquare = new System.Windows.Forms.CheckBox();
            this.ctrlScaleHeight = new System.Windows.Forms.PictureBox();
            this.ctrlScaleWidth = new System.Windows.Forms.PictureBox();
            this.ctrlScaleLength = new System.Windows.Forms.PictureBox();
            this.panelHeightSegsParent = new System.Windows.Forms.Panel();
            this.panelHeightSegsChild = new System.Windows.Forms.Panel();
            this.panelLengthSegsParent = new System.Windows.Forms.Panel();
            this.panelLengthSegsChild = new System.Windows.Forms.Panel();
            this.panelWidthSegsParent = new System.Windows.Forms.Panel();
            this.panelWidthSegsChild = new System.Windows.Forms.Panel();
            this.txtWidth = new System.Windows.Forms.TextBox();
            this.lblWidth = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.nudHeight = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.nudWidth = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.nudLength = new System.Windows.Forms.NumericUpDown();
            this.txtLength = new System.Windows.Forms.TextBox();
            this.lblLength = new System.Windows.Forms.Label();
            this.txtHeight = new System.Windows.Forms.TextBox();
            this.lblHeight = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbxParams.SuspendLayout();
            this.gbxLatticeModificationOptions.SuspendLayout();
            this.gbxFacingOptions.SuspendLayout();
            this.gbxCreatMethods.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleLength)).BeginInit();
            this.panelHeightSegsParent.SuspendLayout();
            this.panelLengthSegsParent.SuspendLayout();
            this.panelWidthSegsParent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLength)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxParams
            // 
            this.gbxParams.Controls.Add(this.gbxLatticeModificationOptions);
            this.gbxParams.Controls.Add(this.cbxCreateAsLatticeObject);
            this.gbxParams.Controls.Add(this.gbxFacingOptions);
            this.gbxParams.Controls.Add(this.gbxCreatMethods);
            this.gbxParams.Controls.Add(this.groupBox1);
            this.gbxParams.Location = new System.Drawing.Point(0, 0);
            this.gbxParams.Name = "gbxParams";
            this.gbxParams.Size = new System.Drawing.Size(200, 607);
            this.gbxParams.TabIndex = 10;
            this.gbxParams.TabStop = false;
            // 
            // gbxLatticeModificationOptions
            // 
            this.gbxLatticeModificationOptions.Controls.Add(this.cbxAppleLatticeEffectInRealTime);
            this.gbxLatticeModificationOptions.Controls.Add(this.rdbLatticeHard);
            this.gbxLatticeModificationOptions.Controls.Add(this.rdbLatticeSmooth);
            this.gbxLatticeModificationOptions.Location = new System.Drawing.Point(8, 460);
            this.gbxLatticeModificationOptions.Name = "gbxLatticeModificationOptions";
            this.gbxLatticeModificationOptions.Size = new System.Drawing.Size(184, 69);
            this.gbxLatticeModificationOptions.TabIndex = 29;
            this.gbxLatticeModificationOptions.TabStop = false;
            this.gbxLatticeModificationOptions.Text = "Lattice Modification Options";
            // 
            // cbxAppleLatticeEffectInRealTime
            // 
            this.cbxAppleLatticeEffectInRealTime.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxAppleLatticeEffectInRealTime.Location = new System.Drawing.Point(7, 42);
            this.cbxAppleLatticeEffectInRealTime.Name = "cbxAppleLatticeEffectInRealTime";
            this.cbxAppleLatticeEffectInRealTime.Size = new System.Drawing.Size(163, 17);
            this.cbxAppleLatticeEffectInRealTime.TabIndex = 28;
            this.cbxAppleLatticeEffectInRealTime.Text = "Apply lattice effect in real time";
            this.cbxAppleLatticeEffectInRealTime.CheckedChanged += new System.EventHandler(this.rdbLatticeSmooth_CheckedChanged);
            // 
            // rdbLatticeHard
            // 
            this.rdbLatticeHard.Checked = true;
            this.rdbLatticeHard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbLatticeHard.Location = new System.Drawing.Point(91, 19);
            this.rdbLatticeHard.Name = "rdbLatticeHard";
            this.rdbLatticeHard.Size = new System.Drawing.Size(47, 17);
            this.rdbLatticeHard.TabIndex = 23;
            this.rdbLatticeHard.TabStop = true;
            this.rdbLatticeHard.Text = "Hard";
            this.rdbLatticeHard.CheckedChanged += new System.EventHandler(this.rdbLatticeSmooth_CheckedChanged);
            // 
            // rdbLatticeSmooth
            // 
            this.rdbLatticeSmooth.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbLatticeSmooth.Location = new System.Drawing.Point(7, 19);
            this.rdbLatticeSmooth.Name = "rdbLatticeSmooth";
            this.rdbLatticeSmooth.Size = new System.Drawing.Size(60, 17);
            this.rdbLatticeSmooth.TabIndex = 22;
            this.rdbLatticeSmooth.Text = "Smooth";
            this.rdbLatticeSmooth.CheckedChanged += new System.EventHandler(this.rdbLatticeSmooth_CheckedChanged);
            // 
            // cbxCreateAsLatticeObject
            // 
            this.cbxCreateAsLatticeObject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxCreateAsLatticeObject.Location = new System.Drawing.Point(17, 18);
            this.cbxCreateAsLatticeObject.Name = "cbxCreateAsLatticeObject";
            this.cbxCreateAsLatticeObject.Size = new System.Drawing.Size(131, 17);
            this.cbxCreateAsLatticeObject.TabIndex = 28;
            this.cbxCreateAsLatticeObject.Text = "Create as lattice object";
            this.cbxCreateAsLatticeObject.CheckedChanged += new System.EventHandler(this.cbxCreateAsLatticeObject_CheckedChanged);
            // 
            // gbxFacingOptions
            // 
            this.gbxFacingOptions.Controls.Add(this.rdbZ);
            this.gbxFacingOptions.Controls.Add(this.rdbY);
            this.gbxFacingOptions.Controls.Add(this.rdbX);
            this.gbxFacingOptions.Location = new System.Drawing.Point(8, 460);
            this.gbxFacingOptions.Name = "gbxFacingOptions";
            this.gbxFacingOptions.Size = new System.Drawing.Size(184, 69);
            this.gbxFacingOptions.TabIndex = 23;
            this.gbxFacingOptions.TabStop = false;
            this.gbxFacingOptions.Text = "Facings";
            // 
            // rdbZ
            // 
            this.rdbZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbZ.Location = new System.Drawing.Point(127, 32);
            this.rdbZ.Name = "rdbZ";
            this.rdbZ.Size = new System.Drawing.Size(31, 17);
            this.rdbZ.TabIndex = 24;
            this.rdbZ.Text = "Z";
            this.rdbZ.CheckedChanged += new System.EventHandler(this.rdbX_CheckedChanged);
            // 
            // rdbY
            // 
            this.rdbY.Checked = true;
            this.rdbY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbY.Location = new System.Drawing.Point(73, 32);
            this.rdbY.Name = "rdbY";
            this.rdbY.Size = new System.Drawing.Size(31, 17);
            this.rdbY.TabIndex = 23;
            this.rdbY.TabStop = true;
            this.rdbY.Text = "Y";
            this.rdbY.CheckedChanged += new System.EventHandler(this.rdbX_CheckedChanged);
            // 
            // rdbX
            // 
            this.rdbX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbX.Location = new System.Drawing.Point(19, 32);
            this.rdbX.Name = "rdbX";
            this.rdbX.Size = new System.Drawing.Size(31, 17);
            this.rdbX.TabIndex = 22;
            this.rdbX.Text = "X";
            this.rdbX.CheckedChanged += new System.EventHandler(this.rdbX_CheckedChanged);
            // 
            // gbxCreatMethods
            // 
            this.gbxCreatMethods.Controls.Add(this.groupBox2);
            this.gbxCreatMethods.Controls.Add(this.cbxReset);
            this.gbxCreatMethods.Controls.Add(this.cbxOrganic);
            this.gbxCreatMethods.Controls.Add(this.cbxUsingSnapNormal);
            this.gbxCreatMethods.Controls.Add(this.radioButton1);
            this.gbxCreatMethods.Controls.Add(this.rdbDrop);
            this.gbxCreatMethods.Controls.Add(this.cbxCreate);
            this.gbxCreatMethods.Location = new System.Drawing.Point(8, 238);
            this.gbxCreatMethods.Name = "gbxCreatMethods";
            this.gbxCreatMethods.Size = new System.Drawing.Size(184, 216);
            this.gbxCreatMethods.TabIndex = 22;
            this.gbxCreatMethods.TabStop = false;
            this.gbxCreatMethods.Text = "Create Methods";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbSelection);
            this.groupBox2.Controls.Add(this.rdbSubobjectSelection);
            this.groupBox2.Controls.Add(this.rdbSelectionWorld);
            this.groupBox2.Controls.Add(this.rdbOrigin);
            this.groupBox2.Location = new System.Drawing.Point(9, 103);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(167, 104);
            this.groupBox2.TabIndex = 35;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Create In Scene Options";
            // 
            // rdbSelection
            // 
            this.rdbSelection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbSelection.Location = new System.Drawing.Point(19, 60);
            this.rdbSelection.Name = "rdbSelection";
            this.rdbSelection.Size = new System.Drawing.Size(68, 17);
            this.rdbSelection.TabIndex = 24;
            this.rdbSelection.Text = "Selection";
            // 
            // rdbSubobjectSelection
            // 
            this.rdbSubobjectSelection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbSubobjectSelection.Location = new System.Drawing.Point(19, 79);
            this.rdbSubobjectSelection.Name = "rdbSubobjectSelection";
            this.rdbSubobjectSelection.Size = new System.Drawing.Size(117, 17);
            this.rdbSubobjectSelection.TabIndex = 25;
            this.rdbSubobjectSelection.Text = "Subobject selection";
            // 
            // rdbSelectionWorld
            // 
            this.rdbSelectionWorld.Checked = true;
            this.rdbSelectionWorld.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbSelectionWorld.Location = new System.Drawing.Point(19, 40);
            this.rdbSelectionWorld.Name = "rdbSelectionWorld";
            this.rdbSelectionWorld.Size = new System.Drawing.Size(96, 17);
            this.rdbSelectionWorld.TabIndex = 23;
            this.rdbSelectionWorld.TabStop = true;
            this.rdbSelectionWorld.Text = "Selection world";
            // 
            // rdbOrigin
            // 
            this.rdbOrigin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbOrigin.Location = new System.Drawing.Point(19, 20);
            this.rdbOrigin.Name = "rdbOrigin";
            this.rdbOrigin.Size = new System.Drawing.Size(51, 17);
            this.rdbOrigin.TabIndex = 22;
            this.rdbOrigin.Text = "Origin";
            // 
            // cbxReset
            // 
            this.cbxReset.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxReset.AutoCheck = false;
            this.cbxReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxReset.Location = new System.Drawing.Point(108, 72);
            this.cbxReset.Name = "cbxReset";
            this.cbxReset.Size = new System.Drawing.Size(68, 23);
            this.cbxReset.TabIndex = 34;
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
            this.cbxOrganic.Location = new System.Drawing.Point(118, 44);
            this.cbxOrganic.Name = "cbxOrganic";
            this.cbxOrganic.Size = new System.Drawing.Size(56, 17);
            this.cbxOrganic.TabIndex = 26;
            this.cbxOrganic.Text = "Hard E";
            // 
            // cbxUsingSnapNormal
            // 
            this.cbxUsingSnapNormal.Checked = true;
            this.cbxUsingSnapNormal.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxUsingSnapNormal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxUsingSnapNormal.Location = new System.Drawing.Point(64, 16);
            this.cbxUsingSnapNormal.Name = "cbxUsingSnapNormal";
            this.cbxUsingSnapNormal.Size = new System.Drawing.Size(114, 24);
            this.cbxUsingSnapNormal.TabIndex = 25;
            this.cbxUsingSnapNormal.Text = "Use snap normal";
            // 
            // radioButton1
            // 
            this.radioButton1.Checked = true;
            this.radioButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioButton1.Location = new System.Drawing.Point(8, 40);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(104, 24);
            this.radioButton1.TabIndex = 22;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "Create in scene";
            // 
            // rdbDrop
            // 
            this.rdbDrop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbDrop.Location = new System.Drawing.Point(8, 16);
            this.rdbDrop.Name = "rdbDrop";
            this.rdbDrop.Size = new System.Drawing.Size(56, 24);
            this.rdbDrop.TabIndex = 21;
            this.rdbDrop.Text = "Drop";
            // 
            // cbxCreate
            // 
            this.cbxCreate.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCreate.AutoCheck = false;
            this.cbxCreate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCreate.Location = new System.Drawing.Point(8, 72);
            this.cbxCreate.Name = "cbxCreate";
            this.cbxCreate.Size = new System.Drawing.Size(96, 23);
            this.cbxCreate.TabIndex = 15;
            this.cbxCreate.Text = "Create";
            this.cbxCreate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxCreate, "Press Enter/Q/MMB to create at snapping point");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxLinkSegments);
            this.groupBox1.Controls.Add(this.cbxSquare);
            this.groupBox1.Controls.Add(this.ctrlScaleHeight);
            this.groupBox1.Controls.Add(this.ctrlScaleWidth);
            this.groupBox1.Controls.Add(this.ctrlScaleLength);
            this.groupBox1.Controls.Add(this.panelHeightSegsParent);
            this.groupBox1.Controls.Add(this.panelLengthSegsParent);
            this.groupBox1.Controls.Add(this.panelWidthSegsParent);
            this.groupBox1.Controls.Add(this.txtWidth);
            this.groupBox1.Controls.Add(this.lblWidth);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.nudHeight);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.nudWidth);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.nudLength);
            this.groupBox1.Controls.Add(this.txtLength);
            this.groupBox1.Controls.Add(this.lblLength);
            this.groupBox1.Controls.Add(this.txtHeight);
            this.groupBox1.Controls.Add(this.lblHeight);
            this.groupBox1.Location = new System.Drawing.Point(8, 40);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(184, 192);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Geommetry";
            // 
            // cbxLinkSegments
            // 
            this.cbxLinkSegments.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxLinkSegments.Location = new System.Drawing.Point(80, 93);
            this.cbxLinkSegments.Name = "cbxLinkSegments";
            this.cbxLinkSegments.Size = new System.Drawing.Size(93, 17);
            this.cbxLinkSegments.TabIndex = 154;
            this.cbxLinkSegments.Text = "Link Segments";
            // 
            // cbxSquare
            // 
            this.cbxSquare.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSquare.Location = new System.Drawing.Point(8, 93);
            this.cbxSquare.Name = "cbxSquare";
            this.cbxSquare.Size = new System.Drawing.Size(57, 17);
            this.cbxSquare.TabIndex = 27;
            this.cbxSquare.Text = "Square";
            this.cbxSquare.CheckedChanged += new System.EventHandler(this.cbxSquare_CheckedChanged);
            // 
            // ctrlScaleHeight
            // 
            this.ctrlScaleHeight.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleHeight.Image")));
            this.ctrlScaleHeight.Location = new System.Drawing.Point(162, 64);
            this.ctrlScaleHeight.Name = "ctrlScaleHeight";
            this.ctrlScaleHeight.Size = new System.Drawing.Size(16, 20);
            this.ctrlScaleHeight.TabIndex = 153;
            this.ctrlScaleHeight.TabStop = false;
            // 
            // ctrlScaleWidth
            // 
            this.ctrlScaleWidth.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleWidth.Image")));
            this.ctrlScaleWidth.Location = new System.Drawing.Point(162, 42);
            this.ctrlScaleWidth.Name = "ctrlScaleWidth";
            this.ctrlScaleWidth.Size = new System.Drawing.Size(16, 20);
            this.ctrlScaleWidth.TabIndex = 152;
            this.ctrlScaleWidth.TabStop = false;
            // 
            // ctrlScaleLength
            // 
            this.ctrlScaleLength.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleLength.Image")));
            this.ctrlScaleLength.Location = new System.Drawing.Point(162, 20);
            this.ctrlScaleLength.Name = "ctrlScaleLength";
            this.ctrlScaleLength.Size = new System.Drawing.Size(16, 20);
            this.ctrlScaleLength.TabIndex = 151;
            this.ctrlScaleLength.TabStop = false;
            // 
            // panelHeightSegsParent
            // 
            this.panelHeightSegsParent.BackColor = System.Drawing.Color.Gray;
            this.panelHeightSegsParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelHeightSegsParent.Controls.Add(this.panelHeightSegsChild);
            this.panelHeightSegsParent.Location = new System.Drawing.Point(120, 164);
            this.panelHeightSegsParent.Name = "panelHeightSegsParent";
            this.panelHeightSegsParent.Size = new System.Drawing.Size(58, 20);
            this.panelHeightSegsParent.TabIndex = 150;
            // 
            // panelHeightSegsChild
            // 
            this.panelHeightSegsChild.BackColor = System.Drawing.Color.PowderBlue;
            this.panelHeightSegsChild.Location = new System.Drawing.Point(0, 0);
            this.panelHeightSegsChild.Name = "panelHeightSegsChild";
            this.panelHeightSegsChild.Size = new System.Drawing.Size(24, 20);
            this.panelHeightSegsChild.TabIndex = 6;
            // 
            // panelLengthSegsParent
            // 
            this.panelLengthSegsParent.BackColor = System.Drawing.Color.Gray;
            this.panelLengthSegsParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelLengthSegsParent.Controls.Add(this.panelLengthSegsChild);
            this.panelLengthSegsParent.Location = new System.Drawing.Point(120, 142);
            this.panelLengthSegsParent.Name = "panelLengthSegsParent";
            this.panelLengthSegsParent.Size = new System.Drawing.Size(58, 20);
            this.panelLengthSegsParent.TabIndex = 149;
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
            this.panelWidthSegsParent.Location = new System.Drawing.Point(120, 120);
            this.panelWidthSegsParent.Name = "panelWidthSegsParent";
            this.panelWidthSegsParent.Size = new System.Drawing.Size(58, 20);
            this.panelWidthSegsParent.TabIndex = 148;
            // 
            // panelWidthSegsChild
            // 
            this.panelWidthSegsChild.BackColor = System.Drawing.Color.PowderBlue;
            this.panelWidthSegsChild.Location = new System.Drawing.Point(0, 0);
            this.panelWidthSegsChild.Name = "panelWidthSegsChild";
            this.panelWidthSegsChild.Size = new System.Drawing.Size(24, 20);
            this.panelWidthSegsChild.TabIndex = 6;
            // 
            // txtWidth
            // 
            this.txtWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtWidth.Location = new System.Drawing.Point(64, 44);
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.Size = new System.Drawing.Size(98, 20);
            this.txtWidth.TabIndex = 1;
            this.txtWidth.Text = "1";
            this.txtWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFloat_KeyPress);
            // 
            // lblWidth
            // 
            this.lblWidth.Location = new System.Drawing.Point(5, 19);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Size = new System.Drawing.Size(47, 23);
            this.lblWidth.TabIndex = 0;
            this.lblWidth.Text = "Width";
            this.lblWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(6, 139);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(70, 23);
            this.label5.TabIndex = 9;
            this.label5.Text = "Length Segs";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudHeight
            // 
            this.nudHeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudHeight.Location = new System.Drawing.Point(80, 164);
            this.nudHeight.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudHeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudHeight.Name = "nudHeight";
            this.nudHeight.Size = new System.Drawing.Size(40, 20);
            this.nudHeight.TabIndex = 10;
            this.nudHeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(6, 161);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(70, 23);
            this.label6.TabIndex = 11;
            this.label6.Text = "Height Segs";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudWidth
            // 
            this.nudWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudWidth.Location = new System.Drawing.Point(80, 120);
            this.nudWidth.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudWidth.Name = "nudWidth";
            this.nudWidth.Size = new System.Drawing.Size(40, 20);
            this.nudWidth.TabIndex = 8;
            this.nudWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(6, 117);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 23);
            this.label4.TabIndex = 7;
            this.label4.Text = "Width Segs";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudLength
            // 
            this.nudLength.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudLength.Location = new System.Drawing.Point(80, 142);
            this.nudLength.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLength.Name = "nudLength";
            this.nudLength.Size = new System.Drawing.Size(40, 20);
            this.nudLength.TabIndex = 6;
            this.nudLength.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // txtLength
            // 
            this.txtLength.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtLength.Location = new System.Drawing.Point(64, 22);
            this.txtLength.Name = "txtLength";
            this.txtLength.Size = new System.Drawing.Size(98, 20);
            this.txtLength.TabIndex = 5;
            this.txtLength.Text = "1";
            this.txtLength.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFloat_KeyPress);
            // 
            // lblLength
            // 
            this.lblLength.Location = new System.Drawing.Point(5, 41);
            this.lblLength.Name = "lblLength";
            this.lblLength.Size = new System.Drawing.Size(47, 23);
            this.lblLength.TabIndex = 4;
            this.lblLength.Text = "Depth";
            this.lblLength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtHeight
            // 
            this.txtHeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtHeight.Location = new System.Drawing.Point(64, 66);
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.Size = new System.Drawing.Size(98, 20);
            this.txtHeight.TabIndex = 3;
            this.txtHeight.Text = "1";
            this.txtHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFloat_KeyPress);
            // 
            // lblHeight
            // 
            this.lblHeight.Location = new System.Drawing.Point(5, 63);
            this.lblHeight.Name = "lblHeight";
            this.lblHeight.Size = new System.Drawing.Size(47, 23);
            this.lblHeight.TabIndex = 2;
            this.lblHeight.Text = "Height";
            this.lblHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BoxParamControl
            // 
            this.Controls.Add(this.gbxParams);
            this.Name = "BoxParamControl";
            this.Size = new System.Drawing.Size(200, 646);
            this.gbxParams.ResumeLayout(false);
            this.gbxLatticeModificationOptions.ResumeLayout(false);
            this.gbxFacingOptions.ResumeLayout(false);
            this.gbxCreatMethods.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleLength)).EndInit();
            this.panelHeightSegsParent.ResumeLayout(false);
            this.panelLengthSegsParent.ResumeLayout(false);
            this.panelWidthSegsParent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLength)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Redraws the three size fields, without changing their values.
        /// </summary>
        public void OnPreferenceCustomized()
        {
            nTxtPairWidth.RefreshDisplay();
            nTxtPairHeight.RefreshDisplay();
            nTxtPairLength.RefreshDisplay();
        }

        /// <summary>
        /// The facing and lattice groups have the same location and size, so exactly one of them
        /// fills that slot at a time.
        /// </summary>
        public void SetUIBaseOnObject(bool isLatticeObj)
        {
            gbxFacingOptions.Visible = !isLatticeObj;
            gbxLatticeModificationOptions.Visible = isLatticeObj;
        }
        /// <summary>
        /// Has no effect while no listener is assigned.
        /// </summary>
        private void OnParamValueChanged()
        {
            if (onObjectParamValueChanged != null) { onObjectParamValueChanged(); }
        }

        /// <summary>
        /// With Square checked and sender one of the size pairs, the other two sizes take the
        /// sender's size. With Link Segments checked and sender a segment pair, the other two
        /// counts take the sender's count. For example, linked counts 3,3,3 with width changed to 5
        /// become 5,5,5. The inequality checks skip writes when values already match. If SetValue
        /// calls back here, the re-entrant call finds the values equal, so the chain ends. The
        /// notice at the end is raised on every call.
        /// </summary>
        private void OnParamValueChanged2(object sender)
        {
            if (cbxSquare.Checked)
            {
                if (sender == nTxtPairWidth)
                {
                    if (nTxtPairHeight.Value != nTxtPairWidth.Value) { nTxtPairHeight.Value = nTxtPairWidth.Value; }
                    if (nTxtPairLength.Value != nTxtPairWidth.Value) { nTxtPairLength.Value = nTxtPairWidth.Value; }
                }
                else if (sender == nTxtPairHeight)
                {
                    if (nTxtPairWidth.Value != nTxtPairHeight.Value) { nTxtPairWidth.Value = nTxtPairHeight.Value; }
                    if (nTxtPairLength.Value != nTxtPairHeight.Value) { nTxtPairLength.Value = nTxtPairHeight.Value; }
                }
                else if (sender == nTxtPairLength)
                {
                    if (nTxtPairHeight.Value != nTxtPairLength.Value) { nTxtPairHeight.Value = nTxtPairLength.Value; }
                    if (nTxtPairWidth.Value != nTxtPairLength.Value) { nTxtPairWidth.Value = nTxtPairLength.Value; }
                }
            }

            if (cbxLinkSegments.Checked)
            {
                if (sender == nudCtrlPairWidthSegs)
                {
                    if (nudCtrlPairHeightSegs.GetValue() != nudCtrlPairWidthSegs.GetValue()) { nudCtrlPairHeightSegs.SetValue(nudCtrlPairWidthSegs.GetValue()); }
                    if (nudCtrlPairLengthSegs.GetValue() != nudCtrlPairWidthSegs.GetValue()) { nudCtrlPairLengthSegs.SetValue(nudCtrlPairWidthSegs.GetValue()); }
                }
                if (sender == nudCtrlPairHeightSegs)
                {
                    if (nudCtrlPairWidthSegs.GetValue() != nudCtrlPairHeightSegs.GetValue()) { nudCtrlPairWidthSegs.SetValue(nudCtrlPairHeightSegs.GetValue()); }
                    if (nudCtrlPairLengthSegs.GetValue() != nudCtrlPairHeightSegs.GetValue()) { nudCtrlPairLengthSegs.SetValue(nudCtrlPairHeightSegs.GetValue()); }
                }
                if (sender == nudCtrlPairLengthSegs)
                {
                    if (nudCtrlPairHeightSegs.GetValue() != nudCtrlPairLengthSegs.GetValue()) { nudCtrlPairHeightSegs.SetValue(nudCtrlPairLengthSegs.GetValue()); }
                    if (nudCtrlPairWidthSegs.GetValue() != nudCtrlPairLengthSegs.GetValue()) { nudCtrlPairWidthSegs.SetValue(nudCtrlPairLengthSegs.GetValue()); }
                }
            }

            if (onObjectParamValueChanged != null) { onObjectParamValueChanged(); }
        }

        /// <summary>
        /// Disables every control in the create-methods group except Hard E, Reset, Create and any
        /// MyCheckButton. This includes the placement group and the drop/snap options. Create is
        /// relabelled Done and Square is locked.
        /// </summary>
        public void OnCharacterCreated()
        {
            foreach (Control ctrl in gbxCreatMethods.Controls)
            {
                if (ctrl != cbxOrganic && ctrl != cbxReset && ctrl != cbxCreate && !(ctrl is MyCheckButton))
                {
                    ctrl.Enabled = false;
                }
            }
            cbxCreate.Text = "Done";
            cbxSquare.Enabled = false;
        }

        public void OnToolBegin()
        {
            foreach (Control ctrl in gbxCreatMethods.Controls) { ctrl.Enabled = true; }
            // Must follow the enable loop, because that loop just re-enabled Hard E. This call
            // disables it again while Create as lattice object is checked. The handler ignores its
            // arguments, so passing nulls works.
            cbxCreateAsLatticeObject_CheckedChanged(null, null);
            cbxCreate.Text = "Create";
            cbxSquare.Enabled = true;
        }

        /// <summary>
        /// Multiplies each size by current/previous. For example, 2 with prev 1 and current 0.5
        /// becomes 1. Each box has its own try, so one failing setter doesn't stop the rest. A prev
        /// of 0 gives infinity or NaN, because float division doesn't throw.
        /// </summary>
        public void OnVolumeScaleChanged(float volumeScalePrev, float volumeScaleCurrent)
        {
            ArrayList textBoxes = new ArrayList();
            textBoxes.Add(nTxtPairWidth);
            textBoxes.Add(nTxtPairHeight);
            textBoxes.Add(nTxtPairLength);
            foreach (NTxtUnitPair txtBx in textBoxes)
            {
                try
                {
                    float val = txtBx.Value * volumeScaleCurrent / volumeScalePrev;
                    txtBx.Value = val;
                }
                catch { }
            }
        }

        /// <summary>
        /// Forwards the Create click to the create delegate when one is assigned.
        /// </summary>
        private void cbxCreate_Click(object sender, EventArgs e)
        {
            if (create != null) { create(); }
        }

        /// <summary>
        /// 0, 1 and 2 select X, Y and Z. Any other value leaves the selection alone. Checking a
        /// radio button fires rdbX_CheckedChanged, so listeners hear about the new facing.
        /// </summary>
        public void SetFacingOptionsCheckState(int axis)
        {
            switch (axis)
            {
                case 0:
                    rdbX.Checked = true;
                    break;
                case 1:
                    rdbY.Checked = true;
                    break;
                case 2:
                    rdbZ.Checked = true;
                    break;
            }
        }

        private void txtFloat_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        /// <summary>
        /// Forwards to the static handler on AnimationDesignForm, passing the same sender and
        /// arguments.
        /// </summary>
        private void cbxDrop_CheckedChanged(object sender, EventArgs e)
        {
            AnimationDesignForm.cbxSubOperation_CheckedChanged(sender, e);
        }

        private void cbxSquare_CheckedChanged(object sender, EventArgs e)
        {
            // Runs only when the user turns Square on while the box has focus. Width is the
            // source: W=2, L=3, H=1 becomes 2,2,2, followed by one notice. Unchecking changes
            // nothing.
            if (cbxSquare.Checked && cbxSquare.Focused)
            {
                if (nTxtPairLength.Value != nTxtPairWidth.Value) { nTxtPairLength.Value = nTxtPairWidth.Value; }
                if (nTxtPairHeight.Value != nTxtPairWidth.Value) { nTxtPairHeight.Value = nTxtPairWidth.Value; }
                if (onObjectParamValueChanged != null) { onObjectParamValueChanged(); }
            }
        }

        /// <summary>
        /// Shared by X, Y and Z. It defaults to the height axis when none is checked. Z maps to the
        /// length index and X to the width index. Switching buttons raises CheckedChanged on both
        /// the old and new button, so listeners can be called twice. Each call computes the axis
        /// from the current state.
        /// </summary>
        private void rdbX_CheckedChanged(object sender, EventArgs e)
        {
            if (onFacingOptionChanged != null)
            {
                int axis = ModelDesigner.heightAxisIndex;
                if (rdbX.Checked) { axis = ModelDesigner.widthAxisIndex; }
                if (rdbY.Checked) { axis = ModelDesigner.heightAxisIndex; }
                if (rdbZ.Checked) { axis = ModelDesigner.lenthAxisIndex; }
                onFacingOptionChanged(axis);
            }
        }

        /// <summary>
        /// Shared by Hard, Smooth and the real-time checkbox. Switching Hard/Smooth fires on both
        /// buttons, so onObjectParamValueChanged can run twice.
        /// </summary>
        private void rdbLatticeSmooth_CheckedChanged(object sender, EventArgs e)
        {
            OnParamValueChanged();
        }

        private void cbxCreateAsLatticeObject_CheckedChanged(object sender, EventArgs e)
        {
            // Hard E can't be toggled while the box will be created as a lattice object.
            cbxOrganic.Enabled = !cbxCreateAsLatticeObject.Checked;
        }

        private void cbxReset_Click(object sender, EventArgs e)
        {
            // Does nothing when the model designer has no current operation.
            if (graphicWindow.modelDesigner.currentOperation != null) { graphicWindow.modelDesigner.currentOperation.ResetPrimitiveCreation(); }
        }
    }
}
