/*
 * Edits the parameters of a cylinder primitive (two radii, a height, and slice, stack and cap
 * segment counts) and holds the options for how and where it is created. The owning form reads
 * values through the getters and setter pairs, and listens through three public delegate fields:
 * create for the Create button, onObjectParamValueChanged for segment edits, and
 * onFacingOptionChanged for the X/Y/Z facing choice. Text inputs are wrapped in NTxtUnitPair
 * helpers and spinners in NudCtrlPair helpers, and the accessors go through these wrappers.
 * OnToolBegin and OnCharacterCreated switch the create-method group between its editable and
 * locked states.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// The control starts hidden and is shown by its owner; it registers itself with the main form
	/// as the shift-focus control.
	/// </summary>
	public class CylinderParamControl : UserControl
	{
        /*events-delegates
		 * ///////////////////////////////////////*/
        public delegate void Create();
        /// <summary>
        /// The axis argument is 0 for X, 1 for Y and 2 for Z, matching SetFacingOptionsCheckState.
        /// </summary>
        public delegate void OnFacingOptionChanged(int axis);
        public delegate void OnObjectParamValueChanged();
        public Create create;
        public OnObjectParamValueChanged onObjectParamValueChanged;
        public OnFacingOptionChanged onFacingOptionChanged;
        /// <summary>
        /// Cycles keyboard focus over the six geometry inputs in the order given in the
        /// constructor.
        /// </summary>
        private TabControlCycler tabControlCycler;
 
        //members
        public NudCtrlPair nudCtrlPairSlice;
        public NudCtrlPair nudCtrlPairStack;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        public NudCtrlPair nudCtrlPairCap;
        private NudValueChangeEventor nudValueChangeEventorSlices;
        private NudValueChangeEventor nudValueChangeEventorStacks;
        private NudValueChangeEventor nudValueChangeEventorCapStacks;
        private NTxtValueChangeEventor nTxtValueChangeEventorR1;
        private NTxtValueChangeEventor nTxtValueChangeEventorR2;
        private NTxtValueChangeEventor nTxtValueChangeEventorLength;
        public NTxtUnitPair nTxtPairRadius1;
        public NTxtUnitPair nTxtPairRadius2;
        public NTxtUnitPair nTxtPairLength;
        /// <summary>
        /// True when the tab cycler reports that one of its six inputs has focus.
        /// </summary>
        public bool TabControlFocused
        {
            get
            {
                return this.tabControlCycler.ControlFocused;
            }
        }
        /// <summary>
        /// Drop and "Create in scene" share one group box, so a false result means the scene option
        /// is selected.
        /// </summary>
        public bool DropToCreate
        {
            get
            {
                return rdbDrop.Checked;
            }
        }
        public bool UsingSnapNormal
        {
            get
            {
                return this.cbxUsingSnapNormal.Checked;
            }
        }
        /// <summary>
        /// Axis codes here are 0 for slices, 1 for stacks and 2 for caps; any other code returns
        /// -1. The cap spinner's minimum is -1, and its panel labels describe 0 as an n-gon cap and
        /// -1 as a tube.
        /// </summary>
        public int GetSegments(int segAxis)
        {
            if (segAxis == 2)
            {
                return My3DUtil.GetIntegerValueFromNudControl(nudCapStacks); 
            }
            else if (segAxis == 0)
            {
                return My3DUtil.GetIntegerValueFromNudControl(nudSlices); 
            }
            else if (segAxis == 1)
            {
                return My3DUtil.GetIntegerValueFromNudControl(nudStacks); 
            }
            return -1;
        }
        /// <summary>
        /// Raises onObjectParamValueChanged only when the chosen pair's SetValue returns true; an
        /// unknown axis leaves setting false, so nothing is raised.
        /// </summary>
        public void SetSegments(int segs, int segAxis)
        {
            bool setting = false;
            if (segAxis == 0)
            {
                setting = nudCtrlPairSlice.SetValue(segs, false);
            }
            if (segAxis == 2)
            {
                setting = nudCtrlPairCap.SetValue(segs, false);
            }
            if (segAxis == 1)
            {
                setting = nudCtrlPairStack.SetValue(segs, false);
            }
            if (setting)
            {
                OnParamValueChanged();
            }
       }
        /// <summary>
        /// The Segs setters pass false to SetValue like SetSegments does, but they never raise
        /// OnParamValueChanged, whatever SetValue returns.
        /// </summary>
        public int SegsSlice
        {
            get
            {
                return My3DUtil.GetIntegerValueFromNudControl(nudSlices);
            }
            set
            {
                nudCtrlPairSlice.SetValue(value, false);
            }
        }
        public int SegsCap
        {
            get
            {
                return My3DUtil.GetIntegerValueFromNudControl(nudCapStacks);
            }
            set
            {
                nudCtrlPairCap.SetValue(value, false);
            }
        }
        public int SegsStack
        {
            get
            {
                return My3DUtil.GetIntegerValueFromNudControl(nudStacks);
            }
            set
            {
                nudCtrlPairStack.SetValue(value, false);
            }
        }
        /// <summary>
        /// Size axis codes differ from the segment codes: 0 is radius 1, 1 is the length (height),
        /// 2 is radius 2, and any other code returns 0.
        /// </summary>
        public float GetSize(int axis)
        {
            if (axis == 0)
            {
                return nTxtPairRadius1.Value;
            }
            if (axis == 2)
            {
                return nTxtPairRadius2.Value;
            }
            if (axis == 1)
            {
                return nTxtPairLength.Value;
            }
            return 0;
        }
        /// <summary>
        /// Goes through each pair's SetValue method, whereas AssignSize below assigns the Value
        /// property directly.
        /// </summary>
        public void SetSize(int axis, float val)
        {
            if (axis == 0)
            {
                nTxtPairRadius1.SetValue(val);
            }
            if (axis == 2)
            {
                nTxtPairRadius2.SetValue(val);
            }
            if (axis == 1)
            {
                nTxtPairLength.SetValue(val);
            }
        }
        /// <summary>
        /// The axis argument is unused; the array order is radius 1, radius 2, length, and SetSizes
        /// reads the same order.
        /// </summary>
        public float[] GetSizes(int axis)
        {
            return new float[]{nTxtPairRadius1.Value, nTxtPairRadius2.Value, nTxtPairLength.Value};
        }
        /// <summary>
        /// Needs at least three entries in vals, because it indexes 0 to 2 without a check.
        /// </summary>
        public void SetSizes(int axis, float[] vals)
        {
            nTxtPairRadius1.SetValue(vals[0]);
            nTxtPairRadius2.SetValue(vals[1]);
            nTxtPairLength.SetValue(vals[2]);

        }
        /// <summary>
        /// Same axis mapping as GetSize, but it assigns the wrapper's Value property instead of
        /// calling SetValue.
        /// </summary>
        public void AssignSize(int axis, float val)
        {
            if (axis == 0)
            {
                nTxtPairRadius1.Value = val;
            }
            if (axis == 2)
            {
                nTxtPairRadius2.Value = val;
            }
            if (axis == 1)
            {
                nTxtPairLength.Value = val;
            }
        }
        /// <summary>
        /// Axis 0 or 2 scales both radii together, so the two radii move as a unit; axis 1 scales
        /// only the length.
        /// </summary>
        public void ScaleSize(int axis, int val)
        {
            if (axis == 0 || axis == 2)
            {
                nTxtPairRadius1.Scale(val);
                nTxtPairRadius2.Scale(val);
            }
            if (axis == 1)
            {
                nTxtPairLength.Scale(val);
            }
        }
        /// <summary>
        /// The cast throws InvalidCastException if the main form's graphic window is some other
        /// window type.
        /// </summary>
        AnimationDesignGraphicWindow graphicWindow
        {
           get{
                return (AnimationDesignGraphicWindow)mainForm.graphicWindow;
           }
        }
        /// <summary>
        /// These four properties map to the radio buttons in the "Create In Scene Options" box, and
        /// "Selection world" is the designer default. Setting one to true unchecks its siblings in
        /// the same box.
        /// </summary>
        public bool createInOrigin
        {
            get
            {
                return rdbOrigin.Checked; 
            }
            set
            {
                rdbOrigin.Checked = value; 
            }
        }
        public bool createInSelectedObjectsWorldBoundingBox
        {
            get { return rdbSelectionWorld.Checked; }
            set { rdbSelectionWorld.Checked = value;}
        }
        public bool createInSelectedObjectsBoundingBox
        {
            get { return rdbSelection.Checked; }
            set { rdbSelection.Checked = value;}
        }
        public bool createInSelectedSubobjctsBoundingBox
        {
            get { return rdbSubobjectSelection.Checked; }
            set { rdbSubobjectSelection.Checked = value; }
        }

        public System.Windows.Forms.GroupBox gbxParams;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.CheckBox cbxCreate;
        private System.Windows.Forms.GroupBox groupBox1;
        public System.Windows.Forms.NumericUpDown nudStacks;
        public System.Windows.Forms.NumericUpDown nudSlices;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtRadius2;
        private System.Windows.Forms.TextBox txtRadius1;
        public System.Windows.Forms.NumericUpDown nudCapStacks;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtLength;
        public CheckBox cbxUsingSnapNormal;
        public CheckBox cbxQuadCap;
        public CheckBox cbxOrganic;
        public CheckBox cbxReset;
        private GroupBox gbxCreatMethods;
        private RadioButton radioButton1;
        private RadioButton rdbDrop;
        private GroupBox gbxFacingOptions;
        private RadioButton rdbZ;
        private RadioButton rdbY;
        private RadioButton rdbX;
        private Panel panelCapParent;
        private Panel panelCapChild;
        private Panel panelStackParent;
        private Panel panelStackChild;
        private Panel panelSliceParent;
        private Panel panelSliceChild;
        private PictureBox ctrlScaleRadius1;
        private PictureBox ctrlScaleRadius2;
        private PictureBox ctrlScaleLength;
        private GroupBox groupBox2;
        private RadioButton rdbSelection;
        private RadioButton rdbSubobjectSelection;
        private RadioButton rdbSelectionWorld;
        private RadioButton rdbOrigin;
        private ToolTip toolTip1;
        private System.ComponentModel.IContainer components;

        AnimationDesignForm mainForm;
        BodyModControl parent;



        /// <summary>
        /// InitializeComponent has to run before anything else, because every wrapper built below
        /// takes designer-created controls.
        /// </summary>
        public CylinderParamControl(AnimationDesignForm mainForm, BodyModControl parent)
		{
            InitializeComponent();
            this.mainForm = mainForm;
            // Registers this control with the main form before it is made visible.
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent; 
            this.Visible = false;

            AbstractGraphicWindow.AddToolTipControl(toolTip1);
            cbxCreate.Click += new EventHandler(cbxCreate_Click);
            // The array order sets the focus cycle: radius 1, radius 2, length, slices, stacks,
            // caps.
            tabControlCycler = new TabControlCycler(mainForm, new Control[]{txtRadius1, txtRadius2, txtLength, nudSlices, nudStacks, nudCapStacks});

            //member settings
            nTxtPairRadius1 = new NTxtUnitPair(mainForm, this.txtRadius1, this.ctrlScaleRadius1, 8, 4, false, null);
            nTxtPairRadius2 = new NTxtUnitPair(mainForm, this.txtRadius2, this.ctrlScaleRadius2, 8, 4, false, null);
            nTxtPairLength = new NTxtUnitPair(mainForm, this.txtLength, this.ctrlScaleLength, 8, 4, false, null);
            // These starting values match the text the designer puts in the boxes: 0.5, 0.5 and 1.
            nTxtPairRadius1.Value = 0.5f;
            nTxtPairRadius2.Value = 0.5f;
            nTxtPairLength.Value = 1f; 

            //control pairs
            nudCtrlPairSlice = new NudCtrlPair(this.nudSlices, this.panelSliceParent, this.panelSliceChild, 1);
            nudCtrlPairSlice.onValueChanged = new NudCtrlPair.OnValueChanged(OnParamValueChanged);
            nudCtrlPairSlice.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(OnParamValueChanged);
            nudCtrlPairSlice.onValueChangeOnScrolling = new NudCtrlPair.OnValueChangeOnScrolling(OnParamValueChanged);
            nudCtrlPairSlice.useRMBClickFlag = true;

            nudCtrlPairStack = new NudCtrlPair(this.nudStacks, this.panelStackParent, this.panelStackChild, 1);
            nudCtrlPairStack.onValueChanged = new NudCtrlPair.OnValueChanged(OnParamValueChanged);
            nudCtrlPairStack.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(OnParamValueChanged);
            nudCtrlPairStack.onValueChangeOnScrolling = new NudCtrlPair.OnValueChangeOnScrolling(OnParamValueChanged);
            nudCtrlPairStack.useRMBClickFlag = true;

            nudCtrlPairCap = new NudCtrlPair(this.nudCapStacks, this.panelCapParent, this.panelCapChild, 1);
            nudCtrlPairCap.onValueChanged = new NudCtrlPair.OnValueChanged(OnParamValueChanged);
            nudCtrlPairCap.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(OnParamValueChanged);
            nudCtrlPairCap.onValueChangeOnScrolling = new NudCtrlPair.OnValueChangeOnScrolling(OnParamValueChanged);
            nudCtrlPairCap.useRMBClickFlag = true;

            //opt
            nudCtrlPairSlice.refMaxCtrlDisplayValue = new ReferenceFloat(100);
            nudCtrlPairStack.refMaxCtrlDisplayValue = new ReferenceFloat(100);
            nudCtrlPairCap.refMaxCtrlDisplayValue = new ReferenceFloat(100);
            ArrayList cbxTwins = new ArrayList();
            cbxTwins.Add(new CheckBoxTwin(cbxCreate, new EventHandler(cbxCreate_Click)));
            cbxTwins.Add(new CheckBoxTwin(cbxReset, new EventHandler(cbxReset_Click)));
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CylinderParamControl));
            this.gbxParams = new System.Windows.Forms.GroupBox();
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.cbxQuadCap = new System.Windows.Forms.CheckBox();
            this.ctrlScaleLength = new System.Windows.Forms.PictureBox();
            this.ctrlScaleRadius1 = new System.Windows.Forms.PictureBox();
            this.ctrlScaleRadius2 = new System.Windows.Forms.PictureBox();
            this.panelCapParent = new System.Windows.Forms.Panel();
            this.panelCapChild = new System.Windows.Forms.Panel();
            this.panelStackParent = new System.Windows.Forms.Panel();
            this.panelStackChild = new System.Windows.Forms.Panel();
            this.panelSliceParent = new System.Windows.Forms.Panel();
            this.panelSliceChild = new System.Windows.Forms.Panel();
            this.txtLength = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtRadius1 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.nudCapStacks = new System.Windows.Forms.NumericUpDown();
            this.txtRadius2 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.nudStacks = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.nudSlices = new System.Windows.Forms.NumericUpDown();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbxParams.SuspendLayout();
            this.gbxFacingOptions.SuspendLayout();
            this.gbxCreatMethods.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRadius1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRadius2)).BeginInit();
            this.panelCapParent.SuspendLayout();
            this.panelStackParent.SuspendLayout();
            this.panelSliceParent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCapStacks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStacks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSlices)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxParams
            // 
            this.gbxParams.Controls.Add(this.gbxFacingOptions);
            this.gbxParams.Controls.Add(this.gbxCreatMethods);
            this.gbxParams.Controls.Add(this.groupBox1);
            this.gbxParams.Location = new System.Drawing.Point(0, 0);
            this.gbxParams.Name = "gbxParams";
            this.gbxParams.Size = new System.Drawing.Size(200, 666);
            this.gbxParams.TabIndex = 10;
            this.gbxParams.TabStop = false;
            // 
            // gbxFacingOptions
            // 
            this.gbxFacingOptions.Controls.Add(this.rdbZ);
            this.gbxFacingOptions.Controls.Add(this.rdbY);
            this.gbxFacingOptions.Controls.Add(this.rdbX);
            this.gbxFacingOptions.Location = new System.Drawing.Point(10, 471);
            this.gbxFacingOptions.Name = "gbxFacingOptions";
            this.gbxFacingOptions.Size = new System.Drawing.Size(184, 43);
            this.gbxFacingOptions.TabIndex = 11;
            this.gbxFacingOptions.TabStop = false;
            this.gbxFacingOptions.Text = "Facings";
            // 
            // rdbZ
            // 
            this.rdbZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbZ.Location = new System.Drawing.Point(127, 19);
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
            this.rdbY.Location = new System.Drawing.Point(73, 19);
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
            this.rdbX.Location = new System.Drawing.Point(19, 19);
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
            this.gbxCreatMethods.Location = new System.Drawing.Point(8, 250);
            this.gbxCreatMethods.Name = "gbxCreatMethods";
            this.gbxCreatMethods.Size = new System.Drawing.Size(184, 216);
            this.gbxCreatMethods.TabIndex = 23;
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
            this.groupBox2.TabIndex = 36;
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
            this.rdbSelection.CheckedChanged += new System.EventHandler(this.rdbSelection_CheckedChanged);
            // 
            // rdbSubobjectSelection
            // 
            this.rdbSubobjectSelection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbSubobjectSelection.Location = new System.Drawing.Point(19, 79);
            this.rdbSubobjectSelection.Name = "rdbSubobjectSelection";
            this.rdbSubobjectSelection.Size = new System.Drawing.Size(117, 17);
            this.rdbSubobjectSelection.TabIndex = 25;
            this.rdbSubobjectSelection.Text = "Subobject selection";
            this.rdbSubobjectSelection.CheckedChanged += new System.EventHandler(this.rdbSubobjectSelection_CheckedChanged);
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
            this.rdbSelectionWorld.CheckedChanged += new System.EventHandler(this.rdbSelectionWorld_CheckedChanged);
            // 
            // rdbOrigin
            // 
            this.rdbOrigin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbOrigin.Location = new System.Drawing.Point(19, 20);
            this.rdbOrigin.Name = "rdbOrigin";
            this.rdbOrigin.Size = new System.Drawing.Size(51, 17);
            this.rdbOrigin.TabIndex = 22;
            this.rdbOrigin.Text = "Origin";
            this.rdbOrigin.CheckedChanged += new System.EventHandler(this.rdbOrigin_CheckedChanged);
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
            this.cbxOrganic.TabIndex = 27;
            this.cbxOrganic.Text = "Hard E";
            this.cbxOrganic.CheckedChanged += new System.EventHandler(this.cbxOrganic_CheckedChanged);
            // 
            // cbxUsingSnapNormal
            // 
            this.cbxUsingSnapNormal.Checked = true;
            this.cbxUsingSnapNormal.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxUsingSnapNormal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxUsingSnapNormal.Location = new System.Drawing.Point(64, 16);
            this.cbxUsingSnapNormal.Name = "cbxUsingSnapNormal";
            this.cbxUsingSnapNormal.Size = new System.Drawing.Size(114, 24);
            this.cbxUsingSnapNormal.TabIndex = 26;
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
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.cbxQuadCap);
            this.groupBox1.Controls.Add(this.ctrlScaleLength);
            this.groupBox1.Controls.Add(this.ctrlScaleRadius1);
            this.groupBox1.Controls.Add(this.ctrlScaleRadius2);
            this.groupBox1.Controls.Add(this.panelCapParent);
            this.groupBox1.Controls.Add(this.panelStackParent);
            this.groupBox1.Controls.Add(this.panelSliceParent);
            this.groupBox1.Controls.Add(this.txtLength);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.txtRadius1);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.nudCapStacks);
            this.groupBox1.Controls.Add(this.txtRadius2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.nudStacks);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.nudSlices);
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(184, 236);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Geommetry";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Location = new System.Drawing.Point(6, 184);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(172, 46);
            this.panel1.TabIndex = 162;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 24);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(89, 13);
            this.label8.TabIndex = 11;
            this.label8.Text = "Caps = -1 > Tube";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 6);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(109, 13);
            this.label7.TabIndex = 10;
            this.label7.Text = "Caps = 0 > Ngon Cap";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxQuadCap
            // 
            this.cbxQuadCap.Checked = true;
            this.cbxQuadCap.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxQuadCap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxQuadCap.Location = new System.Drawing.Point(64, 160);
            this.cbxQuadCap.Name = "cbxQuadCap";
            this.cbxQuadCap.Size = new System.Drawing.Size(114, 18);
            this.cbxQuadCap.TabIndex = 161;
            this.cbxQuadCap.Text = "Quad cap";
            // 
            // ctrlScaleLength
            // 
            this.ctrlScaleLength.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleLength.Image")));
            this.ctrlScaleLength.Location = new System.Drawing.Point(162, 63);
            this.ctrlScaleLength.Name = "ctrlScaleLength";
            this.ctrlScaleLength.Size = new System.Drawing.Size(16, 20);
            this.ctrlScaleLength.TabIndex = 160;
            this.ctrlScaleLength.TabStop = false;
            // 
            // ctrlScaleRadius1
            // 
            this.ctrlScaleRadius1.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleRadius1.Image")));
            this.ctrlScaleRadius1.Location = new System.Drawing.Point(162, 21);
            this.ctrlScaleRadius1.Name = "ctrlScaleRadius1";
            this.ctrlScaleRadius1.Size = new System.Drawing.Size(16, 20);
            this.ctrlScaleRadius1.TabIndex = 159;
            this.ctrlScaleRadius1.TabStop = false;
            // 
            // ctrlScaleRadius2
            // 
            this.ctrlScaleRadius2.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleRadius2.Image")));
            this.ctrlScaleRadius2.Location = new System.Drawing.Point(162, 42);
            this.ctrlScaleRadius2.Name = "ctrlScaleRadius2";
            this.ctrlScaleRadius2.Size = new System.Drawing.Size(16, 20);
            this.ctrlScaleRadius2.TabIndex = 158;
            this.ctrlScaleRadius2.TabStop = false;
            // 
            // panelCapParent
            // 
            this.panelCapParent.BackColor = System.Drawing.Color.Gray;
            this.panelCapParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelCapParent.Controls.Add(this.panelCapChild);
            this.panelCapParent.Location = new System.Drawing.Point(112, 135);
            this.panelCapParent.Name = "panelCapParent";
            this.panelCapParent.Size = new System.Drawing.Size(66, 20);
            this.panelCapParent.TabIndex = 153;
            // 
            // panelCapChild
            // 
            this.panelCapChild.BackColor = System.Drawing.Color.PowderBlue;
            this.panelCapChild.Location = new System.Drawing.Point(0, 0);
            this.panelCapChild.Name = "panelCapChild";
            this.panelCapChild.Size = new System.Drawing.Size(24, 20);
            this.panelCapChild.TabIndex = 6;
            // 
            // panelStackParent
            // 
            this.panelStackParent.BackColor = System.Drawing.Color.Gray;
            this.panelStackParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelStackParent.Controls.Add(this.panelStackChild);
            this.panelStackParent.Location = new System.Drawing.Point(112, 113);
            this.panelStackParent.Name = "panelStackParent";
            this.panelStackParent.Size = new System.Drawing.Size(66, 20);
            this.panelStackParent.TabIndex = 152;
            // 
            // panelStackChild
            // 
            this.panelStackChild.BackColor = System.Drawing.Color.PowderBlue;
            this.panelStackChild.Location = new System.Drawing.Point(0, 0);
            this.panelStackChild.Name = "panelStackChild";
            this.panelStackChild.Size = new System.Drawing.Size(24, 20);
            this.panelStackChild.TabIndex = 6;
            // 
            // panelSliceParent
            // 
            this.panelSliceParent.BackColor = System.Drawing.Color.Gray;
            this.panelSliceParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelSliceParent.Controls.Add(this.panelSliceChild);
            this.panelSliceParent.Location = new System.Drawing.Point(112, 90);
            this.panelSliceParent.Name = "panelSliceParent";
            this.panelSliceParent.Size = new System.Drawing.Size(66, 20);
            this.panelSliceParent.TabIndex = 151;
            // 
            // panelSliceChild
            // 
            this.panelSliceChild.BackColor = System.Drawing.Color.PowderBlue;
            this.panelSliceChild.Location = new System.Drawing.Point(0, 0);
            this.panelSliceChild.Name = "panelSliceChild";
            this.panelSliceChild.Size = new System.Drawing.Size(24, 20);
            this.panelSliceChild.TabIndex = 6;
            // 
            // txtLength
            // 
            this.txtLength.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtLength.Location = new System.Drawing.Point(64, 63);
            this.txtLength.Name = "txtLength";
            this.txtLength.Size = new System.Drawing.Size(98, 20);
            this.txtLength.TabIndex = 15;
            this.txtLength.Text = "1";
            this.txtLength.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFloat_KeyPress);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 61);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 23);
            this.label6.TabIndex = 14;
            this.label6.Text = "Height";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtRadius1
            // 
            this.txtRadius1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRadius1.Location = new System.Drawing.Point(64, 21);
            this.txtRadius1.Name = "txtRadius1";
            this.txtRadius1.Size = new System.Drawing.Size(98, 20);
            this.txtRadius1.TabIndex = 13;
            this.txtRadius1.Text = "0.5";
            this.txtRadius1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFloat_KeyPress);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 19);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 23);
            this.label3.TabIndex = 12;
            this.label3.Text = "Radius1";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 131);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 23);
            this.label2.TabIndex = 11;
            this.label2.Text = "Caps";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudCapStacks
            // 
            this.nudCapStacks.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudCapStacks.Location = new System.Drawing.Point(64, 135);
            this.nudCapStacks.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudCapStacks.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.nudCapStacks.Name = "nudCapStacks";
            this.nudCapStacks.Size = new System.Drawing.Size(48, 20);
            this.nudCapStacks.TabIndex = 10;
            this.nudCapStacks.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // txtRadius2
            // 
            this.txtRadius2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRadius2.Location = new System.Drawing.Point(64, 42);
            this.txtRadius2.Name = "txtRadius2";
            this.txtRadius2.Size = new System.Drawing.Size(98, 20);
            this.txtRadius2.TabIndex = 1;
            this.txtRadius2.Text = "0.5";
            this.txtRadius2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFloat_KeyPress);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Radius2";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 109);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(48, 23);
            this.label5.TabIndex = 9;
            this.label5.Text = "Stacks";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudStacks
            // 
            this.nudStacks.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudStacks.Location = new System.Drawing.Point(64, 113);
            this.nudStacks.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudStacks.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudStacks.Name = "nudStacks";
            this.nudStacks.Size = new System.Drawing.Size(48, 20);
            this.nudStacks.TabIndex = 8;
            this.nudStacks.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 86);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(48, 23);
            this.label4.TabIndex = 7;
            this.label4.Text = "Slices";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudSlices
            // 
            this.nudSlices.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudSlices.Location = new System.Drawing.Point(64, 90);
            this.nudSlices.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudSlices.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nudSlices.Name = "nudSlices";
            this.nudSlices.Size = new System.Drawing.Size(48, 20);
            this.nudSlices.TabIndex = 6;
            this.nudSlices.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            // 
            // CylinderParamControl
            // 
            this.Controls.Add(this.gbxParams);
            this.Name = "CylinderParamControl";
            this.Size = new System.Drawing.Size(200, 685);
            this.gbxParams.ResumeLayout(false);
            this.gbxFacingOptions.ResumeLayout(false);
            this.gbxCreatMethods.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRadius1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRadius2)).EndInit();
            this.panelCapParent.ResumeLayout(false);
            this.panelStackParent.ResumeLayout(false);
            this.panelSliceParent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudCapStacks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStacks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSlices)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
        /*event processing
		 * /////////////////////////////////////////////////////////////////*/ 
        public void OnPreferenceCustomized()
        {
            // Redraws the three size fields after a preference change, without changing their
            // values.
            nTxtPairRadius1.RefreshDisplay();
            nTxtPairRadius2.RefreshDisplay();
            nTxtPairLength.RefreshDisplay();
        }
        /// <summary>
        /// The single point where all nine spinner callbacks and SetSegments notify the owner.
        /// </summary>
        private void OnParamValueChanged()
        {
            if (this.onObjectParamValueChanged != null)
            {
                this.onObjectParamValueChanged();
            }
        }
        /// <summary>
        /// Locks the creation options once the object exists. Organic, Reset, Create and any
        /// MyCheckButton stay enabled, and disabling groupBox2 also disables its four radio
        /// buttons.
        /// </summary>
        public void OnCharacterCreated()
        {
            foreach (Control cltr in gbxCreatMethods.Controls)
            {
                if (cltr != cbxOrganic && cltr != cbxReset && cltr != cbxCreate && !(cltr is MyCheckButton))
                {
                    cltr.Enabled = false;
                }
            }
            this.cbxCreate.Text = "Done";
        }
         /// <summary>
         /// Undoes OnCharacterCreated by enabling every control in the group and restoring the
         /// Create caption.
         /// </summary>
         public void OnToolBegin()
        {
            foreach (Control cltr in gbxCreatMethods.Controls)
            {
                cltr.Enabled = true;
            }
            cbxCreate.Text = "Create";
        }
         /// <summary>
         /// Rescales the three sizes by the ratio of new to previous volume scale, for example 0.5
         /// at scale 1 becoming 1.0 at scale 2.
         /// </summary>
         public void OnVolumeScaleChanged(float volumeScalePrev, float volumeScaleCurrent)
         {
             ArrayList ntxts = new ArrayList();
             ntxts.Add(nTxtPairRadius1);
             ntxts.Add(nTxtPairRadius2);
             ntxts.Add(nTxtPairLength);
             foreach (NTxtUnitPair nTxt in ntxts)
             {
                 // An exception on one entry skips only that entry, so the remaining sizes are
                 // still rescaled.
                 try
                 {
                     float lengthV = nTxt.Value;
                     float lengthVScale = lengthV * volumeScaleCurrent / volumeScalePrev;
                     nTxt.Value = lengthVScale;
                 }
                 catch { continue; }
             }
         }

        /// <summary>
        /// Checking a button here also fires rdbX_CheckedChanged when the state actually changes,
        /// so onFacingOptionChanged is raised as well. Codes other than 0 to 2 are ignored.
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
        /// <summary>
        /// cbxCreate has AutoCheck off, so clicking it acts as a button press and never toggles its
        /// checked state.
        /// </summary>
        private void cbxCreate_Click(object sender, EventArgs e)
        {
            if (create != null)
            {
                create();
            }
        }
        private void txtFloat_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// X, Y and Z share this handler. It runs on every CheckedChanged, including when a button
        /// is unchecked, and reports whichever of the three is checked at that moment.
        /// </summary>
        private void rdbX_CheckedChanged(object sender, EventArgs e)
        {
            if (onFacingOptionChanged != null)
            {
                // Y is the fallback axis if none of the three is checked yet, matching Y's
                // designer default.
                int axis = 1;
                if (rdbX.Checked)
                {
                    axis = 0;
                }
                if (rdbY.Checked)
                {
                    axis = 1;
                }
                if (rdbZ.Checked)
                {
                    axis = 2;
                }
                onFacingOptionChanged(axis);
            }
        }

        private void rdbSubobjectSelection_CheckedChanged(object sender, EventArgs e)
        {
        }
        private void rdbSelection_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void rdbSelectionWorld_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void rdbOrigin_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void cbxOrganic_CheckedChanged(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// Resets the primitive being created by the graphic window's current operation; with no
        /// current operation it does nothing.
        /// </summary>
        private void cbxReset_Click(object sender, EventArgs e)
        {
            if (this.graphicWindow.modelDesigner.currentOperation != null)
            {
                this.graphicWindow.modelDesigner.currentOperation.ResetPrimitiveCreation();
            }
        }
    }
}
