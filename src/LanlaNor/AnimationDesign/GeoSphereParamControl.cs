/*
 * A WinForms panel for editing geosphere settings: a radius field, a subdivision level from 1 to
 * 11 (default 3), a base shape, a facing axis and the create-method options. Changing the level or
 * the base shape raises onObjectParamValueChanged, and changing the facing raises
 * onFacingOptionChanged with 0, 1 or 2 for X, Y or Z. The Create button calls the create delegate,
 * and Reset asks the graphic window's current operation to restart primitive creation. The host
 * assigns these delegates after construction, and each call site skips a delegate that is still
 * null. Hosts read the chosen options back through the public properties.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public class GeoSphereParamControl : System.Windows.Forms.UserControl
	{
		public delegate void Create();
		public Create	create;
		public delegate void OnObjectParamValueChanged();
		public OnObjectParamValueChanged	onObjectParamValueChanged;

		TabControlCycler	tabControlCycler = null;
		/// <summary>
		/// Reports the focus state of the cycler built in the constructor over the radius and level
		/// fields.
		/// </summary>
		public bool	TabControlFocused
		{
			get{ return tabControlCycler.ControlFocused;}
		}

		public NudCtrlPair nudCtrlPairLevel;
		NudValueChangeEventor nudValueChangeEventorLevel = null;

		NTxtValueChangeEventor nTxtValueChangeEventorR = null;
		public NTxtUnitPair nTxtPairRadius;

		AnimationDesignForm mainForm = null;
		BodyModControl parent = null;



		AnimationDesignGraphicWindow graphicWindow
		{
			get{ return (AnimationDesignGraphicWindow)mainForm.graphicWindow;}
		}
		public System.Windows.Forms.GroupBox gbxParams;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label4;
		public System.Windows.Forms.CheckBox cbxCreate;
		private System.Windows.Forms.GroupBox groupBox1;
		public System.Windows.Forms.NumericUpDown nudLevel;
		private System.Windows.Forms.TextBox txtRadius;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label5;
		public System.Windows.Forms.RadioButton rdbIcosa;
		public System.Windows.Forms.RadioButton rdbOcta;
		public System.Windows.Forms.RadioButton rdbTetra;
		private System.Windows.Forms.GroupBox gbxCreatMethods;

		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton rdbDrop;
		private System.Windows.Forms.Panel panelLevelParent;
		private System.Windows.Forms.Panel panelLevelChild;
		private System.Windows.Forms.PictureBox ctrlScaleRadius;
		private System.Windows.Forms.ToolTip toolTip1;
		public System.Windows.Forms.CheckBox cbxUsingSnapNormal;
		public System.Windows.Forms.CheckBox cbxOrganic;
		public System.Windows.Forms.CheckBox cbxReset;
		private System.Windows.Forms.GroupBox gbxFacingOptions;
		private System.Windows.Forms.RadioButton rdbZ;
		private System.Windows.Forms.RadioButton rdbY;
		private System.Windows.Forms.RadioButton rdbX;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.RadioButton rdbSelection;
		private System.Windows.Forms.RadioButton rdbSubobjectSelection;
		private System.Windows.Forms.RadioButton rdbSelectionWorld;
		private System.Windows.Forms.RadioButton rdbOrigin;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public GeoSphereParamControl( AnimationDesignForm mainForm, BodyModControl parent )
		{
			InitializeComponent();

			this.mainForm = mainForm;
			mainForm.SetShiftFocusControl( this );
			this.parent = parent;

			this.Visible = false;

			AbstractGraphicWindow.AddToolTipControl( this.toolTip1 );

			// AutoCheck is false on this button, so clicking only fires the handler and never
			// toggles the check state.
			cbxCreate.Click += new EventHandler( cbxCreate_Click );

			tabControlCycler = new TabControlCycler( mainForm,
				new System.Windows.Forms.Control[]{ txtRadius, nudLevel } );

			// The designer text is already "0.5", and assigning Value here gives the pair the same
			// starting radius.
			nTxtPairRadius = new NTxtUnitPair( mainForm, txtRadius, ctrlScaleRadius, 8, 4, false, null );
			nTxtPairRadius.Value = 0.5f;


			// All three level callbacks go to OnParamValueChanged, so typed input, committed
			// changes and scrolling each notify the host.
			nudCtrlPairLevel = new NudCtrlPair( nudLevel, panelLevelParent, panelLevelChild, 0 );
			nudCtrlPairLevel.onValueChanged = new NudCtrlPair.OnValueChanged( OnParamValueChanged );
			nudCtrlPairLevel.onInputValueChanged = new NudCtrlPair.OnInputValueChanged( OnParamValueChanged );
			nudCtrlPairLevel.onValueChangeOnScrolling = new NudCtrlPair.OnValueChangeOnScrolling( OnParamValueChanged );

			ArrayList array = new ArrayList();
			array.Add( new CheckBoxTwin( this.cbxCreate, new EventHandler( this.cbxCreate_Click ) ) );
			array.Add( new CheckBoxTwin( this.cbxReset, new EventHandler( this.cbxReset_Click ) ) );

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeoSphereParamControl));
			this.gbxParams = new System.Windows.Forms.GroupBox();
			this.gbxFacingOptions = new System.Windows.Forms.GroupBox();
			this.rdbZ = new System.Windows.Forms.RadioButton();
			this.rdbY = new System.Windows.Forms.RadioButton();
			this.rdbX = new System.Windows.Forms.RadioButton();
			this.gbxCreatMethods = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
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
			this.ctrlScaleRadius = new System.Windows.Forms.PictureBox();
			this.panelLevelParent = new System.Windows.Forms.Panel();
			this.panelLevelChild = new System.Windows.Forms.Panel();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.rdbTetra = new System.Windows.Forms.RadioButton();
			this.rdbOcta = new System.Windows.Forms.RadioButton();
			this.rdbIcosa = new System.Windows.Forms.RadioButton();
			this.txtRadius = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.nudLevel = new System.Windows.Forms.NumericUpDown();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.gbxParams.SuspendLayout();
			this.gbxFacingOptions.SuspendLayout();
			this.gbxCreatMethods.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRadius)).BeginInit();
			this.panelLevelParent.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudLevel)).BeginInit();
			this.SuspendLayout();
			// 
			// gbxParams
			// 
			this.gbxParams.Controls.Add(this.gbxFacingOptions);
			this.gbxParams.Controls.Add(this.gbxCreatMethods);
			this.gbxParams.Controls.Add(this.groupBox1);
			this.gbxParams.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Name = "gbxParams";
			this.gbxParams.Size = new System.Drawing.Size(200, 657);
			this.gbxParams.TabIndex = 10;
			this.gbxParams.TabStop = false;
			// 
			// gbxFacingOptions
			// 
			this.gbxFacingOptions.Controls.Add(this.rdbZ);
			this.gbxFacingOptions.Controls.Add(this.rdbY);
			this.gbxFacingOptions.Controls.Add(this.rdbX);
			this.gbxFacingOptions.Location = new System.Drawing.Point(8, 421);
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
			this.gbxCreatMethods.Controls.Add(this.groupBox3);
			this.gbxCreatMethods.Controls.Add(this.cbxReset);
			this.gbxCreatMethods.Controls.Add(this.cbxOrganic);
			this.gbxCreatMethods.Controls.Add(this.cbxUsingSnapNormal);
			this.gbxCreatMethods.Controls.Add(this.radioButton1);
			this.gbxCreatMethods.Controls.Add(this.rdbDrop);
			this.gbxCreatMethods.Controls.Add(this.cbxCreate);
			this.gbxCreatMethods.Location = new System.Drawing.Point(8, 200);
			this.gbxCreatMethods.Name = "gbxCreatMethods";
			this.gbxCreatMethods.Size = new System.Drawing.Size(184, 216);
			this.gbxCreatMethods.TabIndex = 23;
			this.gbxCreatMethods.TabStop = false;
			this.gbxCreatMethods.Text = "Create Methods";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.rdbSelection);
			this.groupBox3.Controls.Add(this.rdbSubobjectSelection);
			this.groupBox3.Controls.Add(this.rdbSelectionWorld);
			this.groupBox3.Controls.Add(this.rdbOrigin);
			this.groupBox3.Location = new System.Drawing.Point(9, 103);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(167, 104);
			this.groupBox3.TabIndex = 36;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Create In Scene Options";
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
			this.cbxOrganic.TabIndex = 28;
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
			this.cbxUsingSnapNormal.TabIndex = 27;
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
			this.groupBox1.Controls.Add(this.ctrlScaleRadius);
			this.groupBox1.Controls.Add(this.panelLevelParent);
			this.groupBox1.Controls.Add(this.groupBox2);
			this.groupBox1.Controls.Add(this.txtRadius);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.nudLevel);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(184, 186);
			this.groupBox1.TabIndex = 18;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Geommetry";
			// 
			// ctrlScaleRadius
			// 
			this.ctrlScaleRadius.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleRadius.Image")));
			this.ctrlScaleRadius.Location = new System.Drawing.Point(160, 24);
			this.ctrlScaleRadius.Name = "ctrlScaleRadius";
			this.ctrlScaleRadius.Size = new System.Drawing.Size(16, 20);
			this.ctrlScaleRadius.TabIndex = 158;
			this.ctrlScaleRadius.TabStop = false;
			// 
			// panelLevelParent
			// 
			this.panelLevelParent.BackColor = System.Drawing.Color.Gray;
			this.panelLevelParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelLevelParent.Controls.Add(this.panelLevelChild);
			this.panelLevelParent.Location = new System.Drawing.Point(112, 48);
			this.panelLevelParent.Name = "panelLevelParent";
			this.panelLevelParent.Size = new System.Drawing.Size(64, 20);
			this.panelLevelParent.TabIndex = 151;
			// 
			// panelLevelChild
			// 
			this.panelLevelChild.BackColor = System.Drawing.Color.PowderBlue;
			this.panelLevelChild.Location = new System.Drawing.Point(0, 0);
			this.panelLevelChild.Name = "panelLevelChild";
			this.panelLevelChild.Size = new System.Drawing.Size(24, 20);
			this.panelLevelChild.TabIndex = 6;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.rdbTetra);
			this.groupBox2.Controls.Add(this.rdbOcta);
			this.groupBox2.Controls.Add(this.rdbIcosa);
			this.groupBox2.Location = new System.Drawing.Point(16, 80);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(152, 96);
			this.groupBox2.TabIndex = 8;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Base Type";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(72, 72);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(72, 16);
			this.label5.TabIndex = 5;
			this.label5.Text = "( 4 faces )";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(72, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "( 8 faces )";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(72, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "( 20 faces )";
			// 
			// rdbTetra
			// 
			this.rdbTetra.Location = new System.Drawing.Point(8, 72);
			this.rdbTetra.Name = "rdbTetra";
			this.rdbTetra.Size = new System.Drawing.Size(64, 16);
			this.rdbTetra.TabIndex = 2;
			this.rdbTetra.Text = "Tetra";
			this.rdbTetra.CheckedChanged += new System.EventHandler(this.rdbOcta_CheckedChanged);
			// 
			// rdbOcta
			// 
			this.rdbOcta.Location = new System.Drawing.Point(8, 48);
			this.rdbOcta.Name = "rdbOcta";
			this.rdbOcta.Size = new System.Drawing.Size(64, 16);
			this.rdbOcta.TabIndex = 1;
			this.rdbOcta.Text = "Octa";
			this.rdbOcta.CheckedChanged += new System.EventHandler(this.rdbOcta_CheckedChanged);
			// 
			// rdbIcosa
			// 
			this.rdbIcosa.Checked = true;
			this.rdbIcosa.Location = new System.Drawing.Point(8, 24);
			this.rdbIcosa.Name = "rdbIcosa";
			this.rdbIcosa.Size = new System.Drawing.Size(64, 16);
			this.rdbIcosa.TabIndex = 0;
			this.rdbIcosa.TabStop = true;
			this.rdbIcosa.Text = "Icosa";
			this.rdbIcosa.CheckedChanged += new System.EventHandler(this.rdbOcta_CheckedChanged);
			// 
			// txtRadius
			// 
			this.txtRadius.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtRadius.Location = new System.Drawing.Point(64, 24);
			this.txtRadius.Name = "txtRadius";
			this.txtRadius.Size = new System.Drawing.Size(96, 20);
			this.txtRadius.TabIndex = 1;
			this.txtRadius.Text = "0.5";
			this.txtRadius.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFloat_KeyPress);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(14, 21);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Radius";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(14, 45);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 23);
			this.label4.TabIndex = 7;
			this.label4.Text = "Level";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudLevel
			// 
			this.nudLevel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.nudLevel.Location = new System.Drawing.Point(64, 48);
			this.nudLevel.Maximum = new System.Decimal(new int[] {
																	 11,
																	 0,
																	 0,
																	 0});
			this.nudLevel.Minimum = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.nudLevel.Name = "nudLevel";
			this.nudLevel.Size = new System.Drawing.Size(48, 20);
			this.nudLevel.TabIndex = 6;
			this.nudLevel.Value = new System.Decimal(new int[] {
																   3,
																   0,
																   0,
																   0});
			// 
			// GeoSphereParamControl
			// 
			this.Controls.Add(this.gbxParams);
			this.Name = "GeoSphereParamControl";
			this.Size = new System.Drawing.Size(200, 682);
			this.gbxParams.ResumeLayout(false);
			this.gbxFacingOptions.ResumeLayout(false);
			this.gbxCreatMethods.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRadius)).EndInit();
			this.panelLevelParent.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudLevel)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


		public void OnPreferenceCustomized()
		{
			nTxtPairRadius.RefreshDisplay();
		}

		/// <summary>
		/// The axis argument is not used, and every axis gets the single level value.
		/// </summary>
		public int GetSegments( int segAxis )
		{
			return My3DUtil.GetIntegerValueFromNudControl( this.nudLevel );

		}

		public void SetSegments( int segs, int segAxis )
		{
			// Notifies the host only when SetValue returns true, unlike the Level setter, which
			// never notifies.
			if ( nudCtrlPairLevel.SetValue( (float)segs, false ) )
				OnParamValueChanged();
		}

		public int Level
		{
			set{ nudCtrlPairLevel.SetValue((float)value, false );}
			get{ return My3DUtil.GetIntegerValueFromNudControl( this.nudLevel ); }
		}

		void OnParamValueChanged()
		{
			if ( onObjectParamValueChanged != null )
			{
				onObjectParamValueChanged();
			}
		}


		public delegate void OnObjectRadiusValueChanged();
		public OnObjectRadiusValueChanged onObjectRadiusValueChanged;

		public void OnRadiusValueChanged()
		{
			if ( onObjectRadiusValueChanged != null )
			{
				onObjectRadiusValueChanged();
			}

		}

		/// <summary>
		/// Every axis returns the same radius, and the size methods below also ignore the axis.
		/// </summary>
		public float GetSize( int axis )
		{
			
			return nTxtPairRadius.Value;
		}

		/// <summary>
		/// Goes through the pair's SetValue, while AssignSize uses the Value property.
		/// </summary>
		public void SetSize( int axis, float val )
		{
			nTxtPairRadius.SetValue( val );
		}

		public void AssignSize( float val )
		{
			nTxtPairRadius.Value = val;
		}

		public void ScaleSize( int axis, int val )
		{
			nTxtPairRadius.Scale( val );
		}
		
		/// <summary>
		/// Disables every create-method control except Hard E, Reset, Create and any MyCheckButton,
		/// then relabels Create as "Done". Disabling groupBox3 also locks its placement radios.
		/// OnToolBegin reverses both changes.
		/// </summary>
		public void OnCharacterCreated()
		{
			foreach( Control c in gbxCreatMethods.Controls )
			{
				if ( c != cbxOrganic && c != cbxReset && c != cbxCreate && !(c is MyCheckButton) )
				{
					c.Enabled = false;
				}
			}
			cbxCreate.Text = "Done";
		}


		public void OnToolBegin()
		{

			foreach( Control c in gbxCreatMethods.Controls )
			{
				c.Enabled = true;
			}
			cbxCreate.Text = "Create";

		}


		public delegate void OnFacingOptionChanged( int axis );
		public OnFacingOptionChanged	onFacingOptionChanged;

		/// <summary>
		/// Rescales the radius by the ratio of the new volume scale to the old one. For example, a
		/// radius of 0.5 with prev 1 and current 2 becomes 1.0. A zero prev yields infinity or NaN
		/// under float rules, and any exception thrown by the assignment is swallowed.
		/// </summary>
		public void OnVolumeScaleChanged( float volumeScalePrev, float volumeScaleCurrent )
		{
			ArrayList array = new ArrayList();
			array.Add( nTxtPairRadius );

			
			foreach( NTxtUnitPair n in array )
			{
				try
				{
					float val = n.Value * volumeScaleCurrent / volumeScalePrev;
					n.Value = val;
				}
				catch
				{
				}
			}
		}



		private void cbxCreate_Click(object sender, System.EventArgs e)
		{
			if ( create != null )
				create();
		}

		private void txtFloat_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
		}

		/// <summary>
		/// An axis outside 0 to 2 changes nothing. Checking a radio here raises
		/// rdbX_CheckedChanged, which notifies the host of the new facing.
		/// </summary>
		public void SetFacingOptionsCheckState( int axis )
		{
			switch( axis )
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
		/// Shared by all three base-shape radios. Switching raises CheckedChanged on both the old
		/// and the new button, so the host can be notified twice per switch.
		/// </summary>
		private void rdbOcta_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( onObjectParamValueChanged != null )
				onObjectParamValueChanged();
		}

		public bool UsingSnapNormal
		{
			get{ return this.cbxUsingSnapNormal.Checked;}
		}

		/// <summary>
		/// False means the "Create in scene" radio is chosen, since the two radios share one group.
		/// </summary>
		public bool DropToCreate
		{
			get{ return this.rdbDrop.Checked;}
		}

		/// <summary>
		/// Shared by X, Y and Z. The tests run in that order, so the last checked button found
		/// wins. The value 1 applies only when none is checked.
		/// </summary>
		private void rdbX_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( onFacingOptionChanged != null )
			{
				int axis = 1;
				if ( rdbX.Checked )
					axis = 0;
				if ( rdbY.Checked )
					axis = 1;
				if ( rdbZ.Checked )
					axis = 2;
				onFacingOptionChanged( axis );
			}
		}

		/// <summary>
		/// Setting true unchecks the other placement radios in groupBox3. Setting false checks no
		/// other radio, so none may be selected. The same holds for the next three properties.
		/// </summary>
		public bool createInOrigin
		{
			set
			{
				this.rdbOrigin.Checked = value;
			}
			get
			{
				return rdbOrigin.Checked;
			}
		}

		public bool createInSelectedObjectsWorldBoundingBox
		{
			set
			{
				this.rdbSelectionWorld.Checked = value;
			}
			get
			{
				return rdbSelectionWorld.Checked;
			}
		}

		public bool createInSelectedObjectsBoundingBox
		{
			set
			{
				this.rdbSelection.Checked = value;
			}
			get
			{
				return rdbSelection.Checked;
			}
		}

		public bool createInSelectedSubobjctsBoundingBox
		{
			set
			{
				this.rdbSubobjectSelection.Checked = value;
			}
			get
			{
				return rdbSubobjectSelection.Checked;
			}
		}

		/// <summary>
		/// Does nothing when the model designer has no current operation.
		/// </summary>
		private void cbxReset_Click(object sender, System.EventArgs e)
		{
			if ( this.graphicWindow.modelDesigner.currentOperation != null )
				graphicWindow.modelDesigner.currentOperation.ResetPrimitiveCreation();
		}

	}
}
