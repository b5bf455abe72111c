/*
 * A WinForms panel that holds the settings for creating a torus: inner and outer radius text boxes
 * wrapped in NTxtUnitPair objects, sides and rings up-down boxes wrapped in NudCtrlPair objects,
 * and the create-method and facing-axis radio buttons. The owner subscribes to the
 * onObjectParamValueChanged, onFacingOptionChanged and create delegates, which the control raises
 * when a segment count changes, a facing button changes or Create is clicked. The axis-indexed
 * accessors use one mapping: axes 0 and 2 mean rings and outer radius, axis 1 means sides and
 * inner radius. OnCharacterCreated locks the create-method group and shows "Done", and OnToolBegin
 * unlocks it and shows "Create".
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public class TorusParamControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Set up in the constructor over the two radius boxes and the two up-down boxes;
		/// TabControlFocused reports its focus state.
		/// </summary>
		TabControlCycler tabControlCycler;

		public delegate void OnFacingOptionChanged( int axis );
		public NudCtrlPair nudCtrlPairSlide;
		public NudCtrlPair nudCtrlPairRing;
		private NudValueChangeEventor nudValueChangeEventorSides;
		private NudValueChangeEventor nudValueChangeEventorRings;
		private NTxtValueChangeEventor nTxtValueChangeEventorInnerR;
		private NTxtValueChangeEventor nTxtValueChangeEventorOuterR;
		public NTxtUnitPair nTxtPairRadiusInner;
		public NTxtUnitPair nTxtPairRadiusOuter;
		public delegate void OnObjectParamValueChanged();
		private AnimationDesignForm mainForm;
		private BodyModControl parent;
		public System.Windows.Forms.GroupBox gbxParams;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		public System.Windows.Forms.CheckBox cbxCreate;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtRadiusInner;
		private System.Windows.Forms.TextBox txtRadiusOuter;
		public System.Windows.Forms.NumericUpDown nudRings;
		public System.Windows.Forms.NumericUpDown nudSides;
		
		private System.Windows.Forms.GroupBox gbxCreatMethods;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton rdbDrop;
		private System.Windows.Forms.Panel panelRingParent;
		private System.Windows.Forms.Panel panelRingChild;
		private System.Windows.Forms.Panel panelSideParent;
		private System.Windows.Forms.Panel panelSideChild;
		private System.Windows.Forms.PictureBox ctrlScaleRadiusInner;
		private System.Windows.Forms.PictureBox ctrlScaleRadiusOuter;
		private System.Windows.Forms.ToolTip toolTip1;
		public System.Windows.Forms.CheckBox cbxUsingSnapNormal;
		public System.Windows.Forms.CheckBox cbxOrganic;
		public System.Windows.Forms.CheckBox cbxReset;
		private System.Windows.Forms.GroupBox gbxFacingOptions;
		private System.Windows.Forms.RadioButton rdbZ;
		private System.Windows.Forms.RadioButton rdbY;
		private System.Windows.Forms.RadioButton rdbX;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton rdbSelection;
		private System.Windows.Forms.RadioButton rdbSubobjectSelection;
		private System.Windows.Forms.RadioButton rdbSelectionWorld;
		private System.Windows.Forms.RadioButton rdbOrigin;
		private System.ComponentModel.IContainer components;

		#region data members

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
		public bool TabControlFocused
		{
			get
			{
				return tabControlCycler.ControlFocused;
			}
		}

		/// <summary>
		/// Axes 0 and 2 read the rings box and axis 1 reads the sides box. Any other axis, such as
		/// 3, returns -1.
		/// </summary>
		public int GetSegments( int segAxis )
		{
			if ( segAxis == 2 || segAxis == 0 )
			{
				return My3DUtil.GetIntegerValueFromNudControl( this.nudRings );
			}
			else if ( segAxis == 1 )
			{
				return My3DUtil.GetIntegerValueFromNudControl( this.nudSides );
			}
			return -1;
		}

		/// <summary>
		/// The listener is notified only when the pair's SetValue returns true. An axis outside 0
		/// to 2 leaves rslt false, so nothing is set and nothing is raised.
		/// </summary>
		public void SetSegments( int segs, int segAxis )
		{
			bool rslt = false;
			if ( segAxis == 0 || segAxis == 2 )
			{
				rslt = nudCtrlPairRing.SetValue( (float)segs, false );
			}
			if ( segAxis == 1 )
			{
				rslt = nudCtrlPairSlide.SetValue( (float)segs, false );
			}
			if ( rslt )
			{
				this.OnParamValueChanged();
			}
		}
		/// <summary>
		/// Unlike SetSegments, this setter does not raise onObjectParamValueChanged, whatever
		/// SetValue returns.
		/// </summary>
		public int SegSide
		{
			get
			{
				return My3DUtil.GetIntegerValueFromNudControl( this.nudSides );
			}
			set
			{
				this.nudCtrlPairSlide.SetValue( (float)value, false );
			}
		}
		public int SegRing
		{
			get
			{
				return My3DUtil.GetIntegerValueFromNudControl( this.nudRings );
			}
			set
			{
				this.nudCtrlPairRing.SetValue( (float)value, false );
			}
		}
		public float OuterRadius
		{
			get
			{
				return this.nTxtPairRadiusOuter.Value;
			}
			set
			{
				this.nTxtPairRadiusOuter.Value = value;	
			}
		}
		public float InnerRadius
		{
			get
			{
				return this.nTxtPairRadiusInner.Value;
			}
			set
			{
				this.nTxtPairRadiusInner.Value = value;	
			}
		}

		/// <summary>
		/// Axes 0 and 2 return the outer radius and axis 1 the inner radius. Any other axis returns
		/// 0f.
		/// </summary>
		public float GetSize( int axis )
		{
			if ( axis == 0 || axis == 2 )
			{
				return this.nTxtPairRadiusOuter.Value;
			}
			if ( axis == 1 )
			{
				return this.nTxtPairRadiusInner.Value;
			}
			return 0f;
		}

		/// <summary>
		/// Uses the same axis mapping as GetSize, but goes through the pair's SetValue instead of
		/// assigning Value as the radius properties do. Other axes are ignored.
		/// </summary>
		public void SetSize( int axis, float val )
		{
			if ( axis == 0 || axis == 2 )
			{
				this.nTxtPairRadiusOuter.SetValue( val );
			}
			if ( axis == 1 )
			{
				this.nTxtPairRadiusInner.SetValue( val );
			}
		}

		/// <summary>
		/// Passes the integer amount to the pair's own Scale for the radius that matches the axis.
		/// Other axes do nothing.
		/// </summary>
		public void ScaleSize( int axis, int val )
		{
			if ( axis == 0 || axis == 2 )
			{
				this.nTxtPairRadiusOuter.Scale( val );
			}
			if ( axis == 1 )
			{
				this.nTxtPairRadiusInner.Scale( val );
			}
		}

		/// <summary>
		/// The four placement properties map to radio buttons in one group box. Setting one of them
		/// to true unchecks the others through WinForms radio grouping.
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
			get
			{
				return rdbSelectionWorld.Checked;
			}
			set
			{
				rdbSelectionWorld.Checked = value;
			}
		}
		public bool createInSelectedObjectsBoundingBox
		{
			get
			{
				return rdbSelection.Checked;
			}
			set
			{
				rdbSelection.Checked = value;
			}
		}
		public bool createInSelectedSubobjctsBoundingBox
		{
			get
			{
				return rdbSubobjectSelection.Checked;
			}
			set
			{
				rdbSubobjectSelection.Checked = value;
			}
		}
		#endregion
		/// <summary>
		/// The cast throws if mainForm.graphicWindow is not an AnimationDesignGraphicWindow.
		/// </summary>
		private AnimationDesignGraphicWindow graphicWindow
		{
			get
			{
				return (AnimationDesignGraphicWindow)mainForm.graphicWindow;
			}
		}
		public delegate void Create();
		public OnObjectParamValueChanged onObjectParamValueChanged;
		public OnFacingOptionChanged onFacingOptionChanged;
		public TorusParamControl.Create create;

		#region Initialization
		/// <summary>
		/// InitializeComponent has to run first, because every wrapper below takes designer-created
		/// controls. The panel starts hidden.
		/// </summary>
		public TorusParamControl(AnimationDesignForm mainForm, BodyModControl parent)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.mainForm = mainForm;
			this.mainForm.SetShiftFocusControl( this );

			this.parent = parent;
			this.Visible = false;
			AbstractGraphicWindow.AddToolTipControl( toolTip1 );
			// cbxCreate has AutoCheck off, so a click does not toggle it and only raises the
			// create delegate.
			cbxCreate.Click += new EventHandler( cbxCreate_Click );
			
			tabControlCycler = new TabControlCycler( this.mainForm,
				new Control[] { txtRadiusInner, txtRadiusOuter, nudSides, nudRings } );
			
			nTxtPairRadiusInner = new NTxtUnitPair( this.mainForm, txtRadiusInner, 
				ctrlScaleRadiusInner, 8, 4, false, null );
			nTxtPairRadiusOuter = new NTxtUnitPair( this.mainForm, txtRadiusOuter, 
				ctrlScaleRadiusOuter, 8, 4, false, null );

			// These starting radii match the text the designer puts in the two boxes.
			nTxtPairRadiusInner.Value = 0.15f;
			nTxtPairRadiusOuter.Value = 0.5f;

			{
				this.nudCtrlPairSlide = new NudCtrlPair( this.nudSides, this.panelSideParent,
					this.panelSideChild, 1 );
				// All three change callbacks on both pairs go to the same notifier, so a click,
				// typed input or a scroll on either box each reach onObjectParamValueChanged.
				this.nudCtrlPairSlide.onValueChanged = this.OnParamValueChanged;
				this.nudCtrlPairSlide.onInputValueChanged = this.OnParamValueChanged;
				this.nudCtrlPairSlide.onValueChangeOnScrolling = this.OnParamValueChanged;
				this.nudCtrlPairSlide.useRMBClickFlag = true;
				this.nudCtrlPairSlide.refMaxCtrlDisplayValue = new ReferenceFloat( 100 );
				
				this.nudCtrlPairRing = new NudCtrlPair( this.nudRings, this.panelRingParent,
					this.panelRingChild, 1 );
				this.nudCtrlPairRing.onValueChanged = this.OnParamValueChanged;
				this.nudCtrlPairRing.onInputValueChanged = this.OnParamValueChanged;
				this.nudCtrlPairRing.onValueChangeOnScrolling = this.OnParamValueChanged;
				this.nudCtrlPairRing.useRMBClickFlag = true;
				this.nudCtrlPairRing.refMaxCtrlDisplayValue = new ReferenceFloat( 100 );
			}

			ArrayList arrayList = new System.Collections.ArrayList();
			arrayList.Add( new CheckBoxTwin(cbxCreate, new EventHandler(cbxCreate_Click)) );
			arrayList.Add( new CheckBoxTwin(cbxReset, new EventHandler(cbxReset_Click)) );
		}
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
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
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TorusParamControl));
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
			this.ctrlScaleRadiusInner = new System.Windows.Forms.PictureBox();
			this.ctrlScaleRadiusOuter = new System.Windows.Forms.PictureBox();
			this.panelRingParent = new System.Windows.Forms.Panel();
			this.panelRingChild = new System.Windows.Forms.Panel();
			this.panelSideParent = new System.Windows.Forms.Panel();
			this.panelSideChild = new System.Windows.Forms.Panel();
			this.txtRadiusInner = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtRadiusOuter = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.nudRings = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.nudSides = new System.Windows.Forms.NumericUpDown();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.gbxParams.SuspendLayout();
			this.gbxFacingOptions.SuspendLayout();
			this.gbxCreatMethods.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRadiusInner)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRadiusOuter)).BeginInit();
			this.panelRingParent.SuspendLayout();
			this.panelSideParent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudRings)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSides)).BeginInit();
			this.SuspendLayout();
			// 
			// gbxParams
			// 
			this.gbxParams.Controls.Add(this.gbxFacingOptions);
			this.gbxParams.Controls.Add(this.gbxCreatMethods);
			this.gbxParams.Controls.Add(this.groupBox1);
			this.gbxParams.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Name = "gbxParams";
			this.gbxParams.Size = new System.Drawing.Size(200, 737);
			this.gbxParams.TabIndex = 10;
			this.gbxParams.TabStop = false;
			// 
			// gbxFacingOptions
			// 
			this.gbxFacingOptions.Controls.Add(this.rdbZ);
			this.gbxFacingOptions.Controls.Add(this.rdbY);
			this.gbxFacingOptions.Controls.Add(this.rdbX);
			this.gbxFacingOptions.Location = new System.Drawing.Point(8, 370);
			this.gbxFacingOptions.Name = "gbxFacingOptions";
			this.gbxFacingOptions.Size = new System.Drawing.Size(184, 43);
			this.gbxFacingOptions.TabIndex = 24;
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
			this.gbxCreatMethods.Location = new System.Drawing.Point(8, 148);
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
			this.cbxReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cbxReset.Location = new System.Drawing.Point(108, 72);
			this.cbxReset.Name = "cbxReset";
			this.cbxReset.Size = new System.Drawing.Size(68, 23);
			this.cbxReset.TabIndex = 33;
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
			this.cbxOrganic.TabIndex = 32;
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
			this.cbxUsingSnapNormal.TabIndex = 31;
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
			this.cbxCreate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			this.groupBox1.Controls.Add(this.ctrlScaleRadiusInner);
			this.groupBox1.Controls.Add(this.ctrlScaleRadiusOuter);
			this.groupBox1.Controls.Add(this.panelRingParent);
			this.groupBox1.Controls.Add(this.panelSideParent);
			this.groupBox1.Controls.Add(this.txtRadiusInner);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.txtRadiusOuter);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.nudRings);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.nudSides);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(184, 134);
			this.groupBox1.TabIndex = 18;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Geommetry";
			// 
			// ctrlScaleRadiusInner
			// 
			this.ctrlScaleRadiusInner.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleRadiusInner.Image")));
			this.ctrlScaleRadiusInner.Location = new System.Drawing.Point(165, 22);
			this.ctrlScaleRadiusInner.Name = "ctrlScaleRadiusInner";
			this.ctrlScaleRadiusInner.Size = new System.Drawing.Size(16, 20);
			this.ctrlScaleRadiusInner.TabIndex = 161;
			this.ctrlScaleRadiusInner.TabStop = false;
			// 
			// ctrlScaleRadiusOuter
			// 
			this.ctrlScaleRadiusOuter.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleRadiusOuter.Image")));
			this.ctrlScaleRadiusOuter.Location = new System.Drawing.Point(165, 46);
			this.ctrlScaleRadiusOuter.Name = "ctrlScaleRadiusOuter";
			this.ctrlScaleRadiusOuter.Size = new System.Drawing.Size(16, 20);
			this.ctrlScaleRadiusOuter.TabIndex = 160;
			this.ctrlScaleRadiusOuter.TabStop = false;
			// 
			// panelRingParent
			// 
			this.panelRingParent.BackColor = System.Drawing.Color.Gray;
			this.panelRingParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelRingParent.Controls.Add(this.panelRingChild);
			this.panelRingParent.Location = new System.Drawing.Point(104, 102);
			this.panelRingParent.Name = "panelRingParent";
			this.panelRingParent.Size = new System.Drawing.Size(77, 20);
			this.panelRingParent.TabIndex = 157;
			// 
			// panelRingChild
			// 
			this.panelRingChild.BackColor = System.Drawing.Color.PowderBlue;
			this.panelRingChild.Location = new System.Drawing.Point(0, 0);
			this.panelRingChild.Name = "panelRingChild";
			this.panelRingChild.Size = new System.Drawing.Size(24, 20);
			this.panelRingChild.TabIndex = 6;
			// 
			// panelSideParent
			// 
			this.panelSideParent.BackColor = System.Drawing.Color.Gray;
			this.panelSideParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelSideParent.Controls.Add(this.panelSideChild);
			this.panelSideParent.Location = new System.Drawing.Point(104, 78);
			this.panelSideParent.Name = "panelSideParent";
			this.panelSideParent.Size = new System.Drawing.Size(77, 20);
			this.panelSideParent.TabIndex = 156;
			// 
			// panelSideChild
			// 
			this.panelSideChild.BackColor = System.Drawing.Color.PowderBlue;
			this.panelSideChild.Location = new System.Drawing.Point(0, 0);
			this.panelSideChild.Name = "panelSideChild";
			this.panelSideChild.Size = new System.Drawing.Size(24, 20);
			this.panelSideChild.TabIndex = 6;
			// 
			// txtRadiusInner
			// 
			this.txtRadiusInner.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtRadiusInner.Location = new System.Drawing.Point(83, 22);
			this.txtRadiusInner.Name = "txtRadiusInner";
			this.txtRadiusInner.Size = new System.Drawing.Size(82, 20);
			this.txtRadiusInner.TabIndex = 13;
			this.txtRadiusInner.Text = "0.15";
			this.txtRadiusInner.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFloat_KeyPress);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(5, 18);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 23);
			this.label3.TabIndex = 12;
			this.label3.Text = "Inner Radius";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtRadiusOuter
			// 
			this.txtRadiusOuter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtRadiusOuter.Location = new System.Drawing.Point(83, 46);
			this.txtRadiusOuter.Name = "txtRadiusOuter";
			this.txtRadiusOuter.Size = new System.Drawing.Size(82, 20);
			this.txtRadiusOuter.TabIndex = 1;
			this.txtRadiusOuter.Text = "0.5";
			this.txtRadiusOuter.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFloat_KeyPress);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(5, 42);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Outer Radius";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(5, 97);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(40, 23);
			this.label5.TabIndex = 9;
			this.label5.Text = "Rings";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudRings
			// 
			this.nudRings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.nudRings.Location = new System.Drawing.Point(56, 102);
			this.nudRings.Maximum = new System.Decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudRings.Minimum = new System.Decimal(new int[] {
            3,
            0,
            0,
            0});
			this.nudRings.Name = "nudRings";
			this.nudRings.Size = new System.Drawing.Size(48, 20);
			this.nudRings.TabIndex = 8;
			this.nudRings.Value = new System.Decimal(new int[] {
            12,
            0,
            0,
            0});
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(5, 74);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(40, 23);
			this.label4.TabIndex = 7;
			this.label4.Text = "Sides";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudSides
			// 
			this.nudSides.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.nudSides.Location = new System.Drawing.Point(56, 78);
			this.nudSides.Maximum = new System.Decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudSides.Minimum = new System.Decimal(new int[] {
            3,
            0,
            0,
            0});
			this.nudSides.Name = "nudSides";
			this.nudSides.Size = new System.Drawing.Size(48, 20);
			this.nudSides.TabIndex = 6;
			this.nudSides.Value = new System.Decimal(new int[] {
            12,
            0,
            0,
            0});
			// 
			// TorusParamControl
			// 
			this.Controls.Add(this.gbxParams);
			this.Name = "TorusParamControl";
			this.Size = new System.Drawing.Size(200, 722);
			this.gbxParams.ResumeLayout(false);
			this.gbxFacingOptions.ResumeLayout(false);
			this.gbxCreatMethods.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRadiusInner)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRadiusOuter)).EndInit();
			this.panelRingParent.ResumeLayout(false);
			this.panelSideParent.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudRings)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSides)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Redraws both radius boxes so they show their current values in the newly chosen display
		/// settings.
		/// </summary>
		public void OnPreferenceCustomized()
		{
			nTxtPairRadiusInner.RefreshDisplay();
			nTxtPairRadiusOuter.RefreshDisplay();
		}
		/// <summary>
		/// When no listener is attached, nothing happens.
		/// </summary>
		private void OnParamValueChanged()
		{
			if ( this.onObjectParamValueChanged != null ) this.onObjectParamValueChanged(); 
		}
		
		/// <summary>
		/// Disables every control in the create-method group except the Hard E box, Reset, Create
		/// and any MyCheckButton. groupBox2 is disabled here too, which disables its placement
		/// buttons along with it.
		/// </summary>
		public void OnCharacterCreated()
		{
			foreach ( Control ctrl in this.gbxCreatMethods.Controls )
			{
				if ( ctrl != this.cbxOrganic && ctrl != cbxReset && ctrl != cbxCreate 
					&& !(ctrl is MyCheckButton) )
				{
					ctrl.Enabled = false;
				}
			}
			cbxCreate.Text = "Done";
		}
		/// <summary>
		/// Re-enables every control in the group, including those OnCharacterCreated had left
		/// alone.
		/// </summary>
		public void OnToolBegin()
		{
			foreach ( Control ctrl in this.gbxCreatMethods.Controls )
			{
				ctrl.Enabled = true;
			}
			cbxCreate.Text = "Create";
		}
		
		/// <summary>
		/// Rescales both radii by the ratio of the new volume scale to the old one. For example,
		/// going from 1 to 2 turns an inner radius of 0.15 into 0.3 and an outer radius of 0.5 into
		/// 1.0. Each pair has its own try block, so an exception on the inner radius still lets the
		/// outer one be rescaled.
		/// </summary>
		public void OnVolumeScaleChanged( float volumeScalePrev, 
			float volumeScaleCurrent)

		{
			ArrayList arrayList = new System.Collections.ArrayList();
			arrayList.Add( this.nTxtPairRadiusInner );
			arrayList.Add( this.nTxtPairRadiusOuter );
			foreach ( NTxtUnitPair nTxtUnitPair in arrayList )
			{
				try
				{
					float val = nTxtUnitPair.Value *
						volumeScaleCurrent / volumeScalePrev;
					nTxtUnitPair.Value = val;
				}
				catch{}
			}
		}
		private void cbxCreate_Click(object sender, System.EventArgs e)
		{
			if ( this.create != null ) this.create();
		}

		private void txtFloat_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
		}

		#region Facing Options

		/// <summary>
		/// An axis outside 0 to 2 leaves the buttons as they are.
		/// </summary>
		public void SetFacingOptionsCheckState(int axis)
		{
			switch( axis )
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

		private void cbxReset_CheckedChanged(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// This handler is shared by X, Y and Z. It works out the axis from all three buttons
		/// instead of from sender, and falls back to 1 when none is checked.
		/// </summary>
		private void rdbX_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( this.onFacingOptionChanged != null)
			{
				int axis = 1;
				if ( this.rdbX.Checked) axis = 0;
				if ( this.rdbY.Checked) axis = 1;
				if ( this.rdbZ.Checked) axis = 2;
                
				this.onFacingOptionChanged( axis );
			}
		}

		/// <summary>
		/// Does nothing when the model designer has no current operation.
		/// </summary>
		private void cbxReset_Click(object sender, System.EventArgs e)
		{
			if ( this.graphicWindow.modelDesigner.currentOperation != null )
			{
				graphicWindow.modelDesigner.currentOperation.ResetPrimitiveCreation();
			}
		}
		#endregion

	}
}
