/*
 * Shows and edits the settings of one animated object. Assigning Character loads the object's
 * state into the controls through UpdateUI. Control handlers write user changes back into the
 * object and refresh the view through the graphic window. Most write-back handlers act only when
 * the firing control has focus, so the programmatic changes UpdateUI makes do not feed back into
 * the object. The object's runtime type decides which settings group is shown and how tall the
 * form is. The specular color, sharpness and gloss controls share selectedColor, k and
 * specularTurningPointColor, and several handlers are empty virtual hooks left for subclasses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign {
	public class ObjectAnimationLevelSettingForm : FrontOperationForm {
		/// <summary>
		/// Scale from specular slider position to specular power, where power = k * position
		/// squared; the graphic-window constructor recomputes it from the slider maximum, and the
		/// parameterless constructor leaves this initializer value in place.
		/// </summary>
		float k = (float)(1000 / (100 * 100));

		/// <summary>
		/// Object being edited; it stays null until the Character setter runs, and UpdateUI returns
		/// at once while it is null.
		/// </summary>
		protected LanlaNor.Character character;

		/// <summary>
		/// Write-only; every assignment refreshes all controls from the new object, even if the
		/// same object is assigned again.
		/// </summary>
		public Character Character {
			set {
				character = value;
				UpdateUI();
			}
		}

		/// <summary>
		/// Color.Empty means the object has no specular color; the specular sliders' Scroll
		/// handlers do nothing while it is Empty.
		/// </summary>
		System.Drawing.Color selectedColor = Color.Empty;
		/// <summary>
		/// Base color derived from the chosen specular color in SetSpacularColorLabel; moving the
		/// gloss slider interpolates the swatch color from it.
		/// </summary>
		System.Drawing.Color specularTurningPointColor;
		protected System.Windows.Forms.NumericUpDown numericUpDownBoneScale;
		public System.Windows.Forms.NumericUpDown numericUpDownBodyScale;
		protected System.Windows.Forms.CheckBox cbxBodyScale;
		protected System.Windows.Forms.CheckBox cbxBoneScale;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.GroupBox gbxBody;
		protected System.Windows.Forms.GroupBox gbxBone;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.GroupBox gbxSharpeness;
		protected System.Windows.Forms.Label lblSpecularValue;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.Button btnNoSpecular;
		private System.Windows.Forms.ColorDialog colorDialog1;
		private System.Windows.Forms.GroupBox gbxSpecular;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox gbxBillBoardSetting;
		private System.Windows.Forms.RadioButton rdbBillBoardHFacing;
		private System.Windows.Forms.RadioButton rdbBillBoardFacing;
		private System.Windows.Forms.RadioButton rdbBillBoardNone;
		private System.Windows.Forms.GroupBox gbxWaterObjectSetting;
		private System.Windows.Forms.TrackBar trbrWaterFloorVisiblelevel;
		private System.Windows.Forms.RadioButton rdbWaterFlatFloor;
		private System.Windows.Forms.RadioButton rdbWaterSphereFloor;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.RadioButton rdbRoundPool;
		private System.Windows.Forms.RadioButton rdbSquarePool;
		protected System.Windows.Forms.TrackBar trbrSpecularPower;
		private System.Windows.Forms.GroupBox gbxFloorSyle;
		private System.Windows.Forms.TrackBar trbrWaterSkyVisiblelevel;
		private System.Windows.Forms.CheckBox cbxShowFloor;
		private System.Windows.Forms.CheckBox cbxShowSky;
		protected System.Windows.Forms.TrackBar trbrGloss;
		protected System.Windows.Forms.Label lblGloss;
		private System.Windows.Forms.GroupBox gbxGross;
		private System.Windows.Forms.Label lblFloorVisible;
		private System.Windows.Forms.Label lblSkyVisible;
		private System.Windows.Forms.CheckBox cbxCausticVisible;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox7;
		private System.Windows.Forms.TrackBar trbrLiquidThickness;
		private System.Windows.Forms.GroupBox gbxFlagObjectSetting;
		private System.Windows.Forms.RadioButton rdbFixedOnSide;
		private System.Windows.Forms.RadioButton rdbFixedOnTop;
		private System.Windows.Forms.GroupBox gbxFixedOnSide;
		private System.Windows.Forms.RadioButton rdbFixed2PointSide;
		private System.Windows.Forms.RadioButton rdbFixedOnePointSide;
		private System.Windows.Forms.RadioButton rdbFixedAllSide;
		private System.Windows.Forms.GroupBox groupBox8;
		private System.Windows.Forms.GroupBox groupBox9;
		protected System.Windows.Forms.TrackBar trbrFlagHeightWidthRation;
		protected System.Windows.Forms.Label lblFlagHeightWidthRation;
		private System.Windows.Forms.ComboBox cmbxFlagAnimationSpeed;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.ComboBox cmbxWaterAnimationSpeed;
		private System.Windows.Forms.GroupBox groupBox10;
		private System.Windows.Forms.GroupBox gbxLightingAndCulling;
		private System.Windows.Forms.ImageList imageListLabelImg;
		private System.Windows.Forms.GroupBox groupBox11;
		private System.Windows.Forms.RadioButton rdbCullFrontFacing;
		private System.Windows.Forms.RadioButton rdbCullBackFacing;
		private System.Windows.Forms.RadioButton rdbCullNone;
		private System.Windows.Forms.CheckBox cbxLightingEnale;
		private System.Windows.Forms.Label lblBoneSize;
		private System.Windows.Forms.Label lblBoneLength;
		protected System.Windows.Forms.NumericUpDown numericUpDownBoneScaleLength;
		private System.Windows.Forms.GroupBox gbxExplosionPiceSizeSetting;
		private System.Windows.Forms.Label label11;
		protected System.Windows.Forms.NumericUpDown nudMeshExplosionSizeFactor;
		private System.Windows.Forms.Label lblSpecularColor;

		/// <summary>
		/// Cascade rotation
		/// </summary>
		protected System.Windows.Forms.GroupBox gbxFrameCascadeRotation;
		protected System.Windows.Forms.CheckBox cbxFrameCascadeRotate;
		protected System.Windows.Forms.TextBox txtFrameCascadRotationY;
		protected System.Windows.Forms.TextBox txtFrameCascadRotationZ;
		protected System.Windows.Forms.TextBox txtFrameCascadRotationX;
		private System.Windows.Forms.GroupBox groupBox4;
		protected System.Windows.Forms.TextBox txtFrameCascadMoveX;
		protected System.Windows.Forms.CheckBox cbxFrameCascadeMove;
		public System.Windows.Forms.GroupBox gbxFrameCascadeMove;
		protected System.Windows.Forms.Label lblRotationCascadeY;
		protected System.Windows.Forms.Label lblRotationCascadeZ;
		protected System.Windows.Forms.Label lblRotationCascadeX;
		protected System.Windows.Forms.Label lblMoveCascadeX;
		protected System.Windows.Forms.Label lblMoveCascadeY;
		protected System.Windows.Forms.TextBox txtFrameCascadMoveY;
		protected System.Windows.Forms.Label lblMoveCascadeZ;
		protected System.Windows.Forms.TextBox txtFrameCascadMoveZ;
		protected System.Windows.Forms.RadioButton rdbAttachingToCurveUpVectorLocal;
		protected System.Windows.Forms.RadioButton rdbAttachingToCurveUpVectorWorld;
		private System.Windows.Forms.GroupBox gbxAttachingToCurveUpVectorSetting;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.GroupBox gbxSetPostionBoneAndEyeBone;
		protected System.Windows.Forms.Button btnPositionBoneEyeBoneApply;
		protected System.Windows.Forms.CheckBox cbxSetEyeBone;
		protected System.Windows.Forms.CheckBox cbxSetPositionBone;
		private System.Windows.Forms.GroupBox groupBox5;
		protected System.Windows.Forms.CheckBox cbxShadowImg;
		protected System.Windows.Forms.CheckBox cbxAnimationTexture;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.GroupBox groupBox12;
		private System.Windows.Forms.CheckBox cbxNainlingConstraintBeforeBinding;

		/// <summary>
		/// Besides storing the color, this updates the swatch and the gloss slider, and greys out
		/// the sharpness and gloss groups when the color is Empty.
		/// </summary>
		private Color SelectedColor {
			set {
				selectedColor = value;
				SetSpacularColorLabel( value );
				if ( value == Color.Empty ) {
					gbxSharpeness.Enabled = false;
					gbxGross.Enabled = false;
				} else {
					gbxSharpeness.Enabled = true;
					gbxGross.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Builds the controls and registers the tooltip only; k, the initial slider labels, the
		/// focus hooks and the shared group position are set up only by the other constructor.
		/// </summary>
		public ObjectAnimationLevelSettingForm() {
			InitializeComponent();

			LanlaNor.AbstractGraphicWindow.AddToolTipControl( toolTip1 );
		}

		/// <summary>
		/// Constructor with graphicWindow
		/// </summary>
		/// <param name="graphicWindow"></param>
		/// <param name="parentForm"></param>
		public ObjectAnimationLevelSettingForm(AnimationDesignGraphicWindow graphicWindow, FrontOperationForm parentForm)
			: base( graphicWindow, parentForm ) {
			InitializeComponent();

			LanlaNor.AbstractGraphicWindow.AddToolTipControl( toolTip1 );

			// With the slider Maximum of 100, k = 1000 / 10000 = 0.1, so the full slider gives
			// power 1000 and the designer default of 10 gives 0.1 * 100 = 10.
			k = (float)1000 / ( ( this.trbrSpecularPower.Maximum ) * ( this.trbrSpecularPower.Maximum ) );

			// The designer sets the slider values before the ValueChanged handlers are attached,
			// so they are called once here to fill the labels: gloss 25 shows "0.25" and specular
			// 10 shows "10".
			this.trbrGloss_ValueChanged( null, null );
			this.trbrSpecularPower_ValueChanged( null, null );

			// Hooks mouse-down on every label and group box in the control tree, and selection on
			// each top-level menu item, so that both move focus to gbxBody.
			this.SetFocusEvent( this );
			this.SetMenuItemFocusEvent();

			// The water, flag and explosion groups share the billboard group's spot; UpdateUI
			// hides all four and then shows at most one, so they never overlap on screen.
			Point locaoinOfGroupBox = this.gbxBillBoardSetting.Location;
			this.gbxWaterObjectSetting.Location = locaoinOfGroupBox;
			this.gbxFlagObjectSetting.Location = locaoinOfGroupBox;
			this.gbxExplosionPiceSizeSetting.Location = locaoinOfGroupBox;

			// Narrows the form to the left column; the designer surface is 698 wide, with the
			// water, flag and specular groups laid out at x = 344.
			this.Width = 344;

			// A left click on the group box itself is routed to the same handler as its toggle
			// button.
			gbxBody.MouseDown += new MouseEventHandler( this.gbxBodyScale_MouseDown );
			gbxBone.MouseDown += new MouseEventHandler( this.gbxBoneScale_MouseDown );
			gbxFrameCascadeRotation.MouseDown += new MouseEventHandler( this.gbxFrameCascadeRotation_MouseDown );
			gbxFrameCascadeMove.MouseDown += new MouseEventHandler( this.gbxFrameCascadeMove_MouseDown );

		}

		/// <summary>
		/// Only top-level menu items get the hook; the nested "Set as default setting" item is not
		/// enumerated here.
		/// </summary>
		private void SetMenuItemFocusEvent() {
			foreach ( MenuItem mitem in this.mainMenu1.MenuItems ) {
				mitem.Select += new System.EventHandler( ShiftControlFocusFromMenuItem );
			}
		}

		/// <summary>
		/// Set MouseDown control when it click on label
		/// </summary>
		/// <param name="control"></param>
		private void SetFocusEvent(System.Windows.Forms.Control control) {

			// Labels and group boxes cannot take focus themselves, so a mouse-down on one moves
			// focus to gbxBody instead.
			if ( control is System.Windows.Forms.Label || control is System.Windows.Forms.GroupBox ) {
				control.MouseDown += new System.Windows.Forms.MouseEventHandler( this.ShiftControlFocus );
			}

			// Recurses into every child, so nested group boxes and their labels are hooked as
			// well.
			if ( control.Controls != null ) {
				foreach ( System.Windows.Forms.Control c in control.Controls ) {
					this.SetFocusEvent( c );
				}
			}
		}

		protected override void Dispose(bool disposing) {
			if ( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( ObjectAnimationLevelSettingForm ) );
			this.numericUpDownBoneScale = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownBodyScale = new System.Windows.Forms.NumericUpDown();
			this.cbxBodyScale = new System.Windows.Forms.CheckBox();
			this.imageList = new System.Windows.Forms.ImageList( this.components );
			this.cbxBoneScale = new System.Windows.Forms.CheckBox();
			this.gbxBody = new System.Windows.Forms.GroupBox();
			this.gbxBone = new System.Windows.Forms.GroupBox();
			this.lblBoneLength = new System.Windows.Forms.Label();
			this.numericUpDownBoneScaleLength = new System.Windows.Forms.NumericUpDown();
			this.lblBoneSize = new System.Windows.Forms.Label();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.gbxSpecular = new System.Windows.Forms.GroupBox();
			this.gbxSharpeness = new System.Windows.Forms.GroupBox();
			this.lblSpecularValue = new System.Windows.Forms.Label();
			this.trbrSpecularPower = new System.Windows.Forms.TrackBar();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.lblSpecularColor = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.btnReset = new System.Windows.Forms.Button();
			this.btnNoSpecular = new System.Windows.Forms.Button();
			this.gbxGross = new System.Windows.Forms.GroupBox();
			this.lblGloss = new System.Windows.Forms.Label();
			this.trbrGloss = new System.Windows.Forms.TrackBar();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.gbxLightingAndCulling = new System.Windows.Forms.GroupBox();
			this.cbxLightingEnale = new System.Windows.Forms.CheckBox();
			this.groupBox11 = new System.Windows.Forms.GroupBox();
			this.rdbCullFrontFacing = new System.Windows.Forms.RadioButton();
			this.imageListLabelImg = new System.Windows.Forms.ImageList( this.components );
			this.rdbCullBackFacing = new System.Windows.Forms.RadioButton();
			this.rdbCullNone = new System.Windows.Forms.RadioButton();
			this.gbxBillBoardSetting = new System.Windows.Forms.GroupBox();
			this.rdbBillBoardNone = new System.Windows.Forms.RadioButton();
			this.rdbBillBoardFacing = new System.Windows.Forms.RadioButton();
			this.rdbBillBoardHFacing = new System.Windows.Forms.RadioButton();
			this.gbxWaterObjectSetting = new System.Windows.Forms.GroupBox();
			this.label10 = new System.Windows.Forms.Label();
			this.cmbxWaterAnimationSpeed = new System.Windows.Forms.ComboBox();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.trbrLiquidThickness = new System.Windows.Forms.TrackBar();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.lblSkyVisible = new System.Windows.Forms.Label();
			this.lblFloorVisible = new System.Windows.Forms.Label();
			this.cbxShowFloor = new System.Windows.Forms.CheckBox();
			this.cbxCausticVisible = new System.Windows.Forms.CheckBox();
			this.cbxShowSky = new System.Windows.Forms.CheckBox();
			this.trbrWaterSkyVisiblelevel = new System.Windows.Forms.TrackBar();
			this.trbrWaterFloorVisiblelevel = new System.Windows.Forms.TrackBar();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.rdbRoundPool = new System.Windows.Forms.RadioButton();
			this.rdbSquarePool = new System.Windows.Forms.RadioButton();
			this.gbxFloorSyle = new System.Windows.Forms.GroupBox();
			this.rdbWaterSphereFloor = new System.Windows.Forms.RadioButton();
			this.rdbWaterFlatFloor = new System.Windows.Forms.RadioButton();
			this.gbxFlagObjectSetting = new System.Windows.Forms.GroupBox();
			this.label9 = new System.Windows.Forms.Label();
			this.cmbxFlagAnimationSpeed = new System.Windows.Forms.ComboBox();
			this.groupBox9 = new System.Windows.Forms.GroupBox();
			this.trbrFlagHeightWidthRation = new System.Windows.Forms.TrackBar();
			this.lblFlagHeightWidthRation = new System.Windows.Forms.Label();
			this.groupBox8 = new System.Windows.Forms.GroupBox();
			this.groupBox10 = new System.Windows.Forms.GroupBox();
			this.rdbFixedOnTop = new System.Windows.Forms.RadioButton();
			this.rdbFixedOnSide = new System.Windows.Forms.RadioButton();
			this.gbxFixedOnSide = new System.Windows.Forms.GroupBox();
			this.rdbFixedAllSide = new System.Windows.Forms.RadioButton();
			this.rdbFixedOnePointSide = new System.Windows.Forms.RadioButton();
			this.rdbFixed2PointSide = new System.Windows.Forms.RadioButton();
			this.gbxExplosionPiceSizeSetting = new System.Windows.Forms.GroupBox();
			this.label11 = new System.Windows.Forms.Label();
			this.nudMeshExplosionSizeFactor = new System.Windows.Forms.NumericUpDown();
			this.gbxFrameCascadeRotation = new System.Windows.Forms.GroupBox();
			this.lblRotationCascadeY = new System.Windows.Forms.Label();
			this.txtFrameCascadRotationY = new System.Windows.Forms.TextBox();
			this.lblRotationCascadeZ = new System.Windows.Forms.Label();
			this.txtFrameCascadRotationZ = new System.Windows.Forms.TextBox();
			this.lblRotationCascadeX = new System.Windows.Forms.Label();
			this.txtFrameCascadRotationX = new System.Windows.Forms.TextBox();
			this.cbxFrameCascadeRotate = new System.Windows.Forms.CheckBox();
			this.lblMoveCascadeX = new System.Windows.Forms.Label();
			this.txtFrameCascadMoveX = new System.Windows.Forms.TextBox();
			this.cbxFrameCascadeMove = new System.Windows.Forms.CheckBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.gbxFrameCascadeMove = new System.Windows.Forms.GroupBox();
			this.lblMoveCascadeY = new System.Windows.Forms.Label();
			this.txtFrameCascadMoveY = new System.Windows.Forms.TextBox();
			this.lblMoveCascadeZ = new System.Windows.Forms.Label();
			this.txtFrameCascadMoveZ = new System.Windows.Forms.TextBox();
			this.gbxAttachingToCurveUpVectorSetting = new System.Windows.Forms.GroupBox();
			this.rdbAttachingToCurveUpVectorLocal = new System.Windows.Forms.RadioButton();
			this.rdbAttachingToCurveUpVectorWorld = new System.Windows.Forms.RadioButton();
			this.gbxSetPostionBoneAndEyeBone = new System.Windows.Forms.GroupBox();
			this.btnPositionBoneEyeBoneApply = new System.Windows.Forms.Button();
			this.cbxSetEyeBone = new System.Windows.Forms.CheckBox();
			this.cbxSetPositionBone = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.cbxShadowImg = new System.Windows.Forms.CheckBox();
			this.imageList1 = new System.Windows.Forms.ImageList( this.components );
			this.cbxAnimationTexture = new System.Windows.Forms.CheckBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip( this.components );
			this.groupBox12 = new System.Windows.Forms.GroupBox();
			this.cbxNainlingConstraintBeforeBinding = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownBoneScale)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownBodyScale)).BeginInit();
			this.gbxBody.SuspendLayout();
			this.gbxBone.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownBoneScaleLength)).BeginInit();
			this.gbxSpecular.SuspendLayout();
			this.gbxSharpeness.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trbrSpecularPower)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.gbxGross.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trbrGloss)).BeginInit();
			this.gbxLightingAndCulling.SuspendLayout();
			this.groupBox11.SuspendLayout();
			this.gbxBillBoardSetting.SuspendLayout();
			this.gbxWaterObjectSetting.SuspendLayout();
			this.groupBox7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trbrLiquidThickness)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trbrWaterSkyVisiblelevel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trbrWaterFloorVisiblelevel)).BeginInit();
			this.groupBox6.SuspendLayout();
			this.gbxFloorSyle.SuspendLayout();
			this.gbxFlagObjectSetting.SuspendLayout();
			this.groupBox9.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trbrFlagHeightWidthRation)).BeginInit();
			this.groupBox8.SuspendLayout();
			this.groupBox10.SuspendLayout();
			this.gbxFixedOnSide.SuspendLayout();
			this.gbxExplosionPiceSizeSetting.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMeshExplosionSizeFactor)).BeginInit();
			this.gbxFrameCascadeRotation.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.gbxFrameCascadeMove.SuspendLayout();
			this.gbxAttachingToCurveUpVectorSetting.SuspendLayout();
			this.gbxSetPostionBoneAndEyeBone.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox12.SuspendLayout();
			this.SuspendLayout();
			// 
			// numericUpDownBoneScale
			// 
			this.numericUpDownBoneScale.DecimalPlaces = 3;
			this.numericUpDownBoneScale.Enabled = false;
			this.numericUpDownBoneScale.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.numericUpDownBoneScale.Increment = new decimal( new int[] {
			5,
			0,
			0,
			131072} );
			this.numericUpDownBoneScale.Location = new System.Drawing.Point( 62, 20 );
			this.numericUpDownBoneScale.Minimum = new decimal( new int[] {
			1,
			0,
			0,
			196608} );
			this.numericUpDownBoneScale.Name = "numericUpDownBoneScale";
			this.numericUpDownBoneScale.Size = new System.Drawing.Size( 56, 20 );
			this.numericUpDownBoneScale.TabIndex = 48;
			this.numericUpDownBoneScale.TabStop = false;
			this.numericUpDownBoneScale.Value = new decimal( new int[] {
			100,
			0,
			0,
			131072} );
			this.numericUpDownBoneScale.MouseDown += new System.Windows.Forms.MouseEventHandler( this.numericUpDown_MouseDown );
			// 
			// numericUpDownBodyScale
			// 
			this.numericUpDownBodyScale.DecimalPlaces = 7;
			this.numericUpDownBodyScale.Enabled = false;
			this.numericUpDownBodyScale.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.numericUpDownBodyScale.Increment = new decimal( new int[] {
			5,
			0,
			0,
			131072} );
			this.numericUpDownBodyScale.Location = new System.Drawing.Point( 35, 20 );
			this.numericUpDownBodyScale.Maximum = new decimal( new int[] {
			99999999,
			0,
			0,
			0} );
			this.numericUpDownBodyScale.Minimum = new decimal( new int[] {
			1,
			0,
			0,
			458752} );
			this.numericUpDownBodyScale.Name = "numericUpDownBodyScale";
			this.numericUpDownBodyScale.Size = new System.Drawing.Size( 74, 20 );
			this.numericUpDownBodyScale.TabIndex = 47;
			this.numericUpDownBodyScale.TabStop = false;
			this.numericUpDownBodyScale.Value = new decimal( new int[] {
			100,
			0,
			0,
			131072} );
			this.numericUpDownBodyScale.MouseDown += new System.Windows.Forms.MouseEventHandler( this.numericUpDown_MouseDown );
			// 
			// cbxBodyScale
			// 
			this.cbxBodyScale.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxBodyScale.AutoCheck = false;
			this.cbxBodyScale.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxBodyScale.ImageIndex = 0;
			this.cbxBodyScale.ImageList = this.imageList;
			this.cbxBodyScale.Location = new System.Drawing.Point( 8, 17 );
			this.cbxBodyScale.Name = "cbxBodyScale";
			this.cbxBodyScale.Size = new System.Drawing.Size( 24, 24 );
			this.cbxBodyScale.TabIndex = 50;
			this.cbxBodyScale.TabStop = false;
			this.cbxBodyScale.Click += new System.EventHandler( this.cbxBodyScale_Click );
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			this.imageList.ImageSize = new System.Drawing.Size( 24, 24 );
			this.imageList.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageList.ImageStream" ) ) );
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// cbxBoneScale
			// 
			this.cbxBoneScale.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxBoneScale.AutoCheck = false;
			this.cbxBoneScale.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxBoneScale.ImageIndex = 2;
			this.cbxBoneScale.ImageList = this.imageList;
			this.cbxBoneScale.Location = new System.Drawing.Point( 8, 17 );
			this.cbxBoneScale.Name = "cbxBoneScale";
			this.cbxBoneScale.Size = new System.Drawing.Size( 24, 24 );
			this.cbxBoneScale.TabIndex = 49;
			this.cbxBoneScale.TabStop = false;
			this.cbxBoneScale.Click += new System.EventHandler( this.cbxBoneScale_Click );
			// 
			// gbxBody
			// 
			this.gbxBody.Controls.Add( this.numericUpDownBodyScale );
			this.gbxBody.Controls.Add( this.cbxBodyScale );
			this.gbxBody.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.gbxBody.Location = new System.Drawing.Point( 8, 48 );
			this.gbxBody.Name = "gbxBody";
			this.gbxBody.Size = new System.Drawing.Size( 112, 48 );
			this.gbxBody.TabIndex = 51;
			this.gbxBody.TabStop = false;
			this.gbxBody.Text = "Body Scale";
			// 
			// gbxBone
			// 
			this.gbxBone.Controls.Add( this.lblBoneLength );
			this.gbxBone.Controls.Add( this.numericUpDownBoneScaleLength );
			this.gbxBone.Controls.Add( this.lblBoneSize );
			this.gbxBone.Controls.Add( this.numericUpDownBoneScale );
			this.gbxBone.Controls.Add( this.cbxBoneScale );
			this.gbxBone.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.gbxBone.Location = new System.Drawing.Point( 120, 48 );
			this.gbxBone.Name = "gbxBone";
			this.gbxBone.Size = new System.Drawing.Size( 208, 48 );
			this.gbxBone.TabIndex = 52;
			this.gbxBone.TabStop = false;
			this.gbxBone.Text = "Bone Scale";
			// 
			// lblBoneLength
			// 
			this.lblBoneLength.Enabled = false;
			this.lblBoneLength.Image = ( (System.Drawing.Image)( resources.GetObject( "lblBoneLength.Image" ) ) );
			this.lblBoneLength.Location = new System.Drawing.Point( 123, 20 );
			this.lblBoneLength.Name = "lblBoneLength";
			this.lblBoneLength.Size = new System.Drawing.Size( 24, 24 );
			this.lblBoneLength.TabIndex = 52;
			// 
			// numericUpDownBoneScaleLength
			// 
			this.numericUpDownBoneScaleLength.DecimalPlaces = 3;
			this.numericUpDownBoneScaleLength.Enabled = false;
			this.numericUpDownBoneScaleLength.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.numericUpDownBoneScaleLength.Increment = new decimal( new int[] {
			5,
			0,
			0,
			131072} );
			this.numericUpDownBoneScaleLength.Location = new System.Drawing.Point( 147, 20 );
			this.numericUpDownBoneScaleLength.Minimum = new decimal( new int[] {
			1,
			0,
			0,
			196608} );
			this.numericUpDownBoneScaleLength.Name = "numericUpDownBoneScaleLength";
			this.numericUpDownBoneScaleLength.Size = new System.Drawing.Size( 56, 20 );
			this.numericUpDownBoneScaleLength.TabIndex = 51;
			this.numericUpDownBoneScaleLength.TabStop = false;
			this.numericUpDownBoneScaleLength.Value = new decimal( new int[] {
			100,
			0,
			0,
			131072} );
			this.numericUpDownBoneScaleLength.MouseDown += new System.Windows.Forms.MouseEventHandler( this.numericUpDown_MouseDown );
			// 
			// lblBoneSize
			// 
			this.lblBoneSize.Enabled = false;
			this.lblBoneSize.Image = ( (System.Drawing.Image)( resources.GetObject( "lblBoneSize.Image" ) ) );
			this.lblBoneSize.Location = new System.Drawing.Point( 38, 20 );
			this.lblBoneSize.Name = "lblBoneSize";
			this.lblBoneSize.Size = new System.Drawing.Size( 24, 24 );
			this.lblBoneSize.TabIndex = 50;
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {
			this.menuItem1} );
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {
			this.menuItem2} );
			this.menuItem1.Text = "Options";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 0;
			this.menuItem2.Text = "Set as default setting";
			this.menuItem2.Click += new System.EventHandler( this.menuItem2_Click );
			// 
			// gbxSpecular
			// 
			this.gbxSpecular.Controls.Add( this.gbxSharpeness );
			this.gbxSpecular.Controls.Add( this.groupBox1 );
			this.gbxSpecular.Controls.Add( this.groupBox3 );
			this.gbxSpecular.Controls.Add( this.gbxGross );
			this.gbxSpecular.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.gbxSpecular.Location = new System.Drawing.Point( 344, 224 );
			this.gbxSpecular.Name = "gbxSpecular";
			this.gbxSpecular.Size = new System.Drawing.Size( 320, 128 );
			this.gbxSpecular.TabIndex = 53;
			this.gbxSpecular.TabStop = false;
			this.gbxSpecular.Text = "Specular Color Setting";
			this.gbxSpecular.Visible = false;
			// 
			// gbxSharpeness
			// 
			this.gbxSharpeness.Controls.Add( this.lblSpecularValue );
			this.gbxSharpeness.Controls.Add( this.trbrSpecularPower );
			this.gbxSharpeness.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.gbxSharpeness.Location = new System.Drawing.Point( 6, 61 );
			this.gbxSharpeness.Name = "gbxSharpeness";
			this.gbxSharpeness.Size = new System.Drawing.Size( 152, 64 );
			this.gbxSharpeness.TabIndex = 9;
			this.gbxSharpeness.TabStop = false;
			this.gbxSharpeness.Text = "specular Sharpeness";
			// 
			// lblSpecularValue
			// 
			this.lblSpecularValue.BackColor = System.Drawing.Color.Silver;
			this.lblSpecularValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblSpecularValue.Location = new System.Drawing.Point( 48, 40 );
			this.lblSpecularValue.Name = "lblSpecularValue";
			this.lblSpecularValue.Size = new System.Drawing.Size( 48, 16 );
			this.lblSpecularValue.TabIndex = 7;
			this.lblSpecularValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// trbrSpecularPower
			// 
			this.trbrSpecularPower.LargeChange = 1;
			this.trbrSpecularPower.Location = new System.Drawing.Point( 8, 16 );
			this.trbrSpecularPower.Maximum = 100;
			this.trbrSpecularPower.Name = "trbrSpecularPower";
			this.trbrSpecularPower.Size = new System.Drawing.Size( 136, 45 );
			this.trbrSpecularPower.TabIndex = 3;
			this.trbrSpecularPower.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trbrSpecularPower.Value = 10;
			this.trbrSpecularPower.ValueChanged += new System.EventHandler( this.trbrSpecularPower_ValueChanged );
			this.trbrSpecularPower.Scroll += new System.EventHandler( this.trbrSpecularPower_Scroll );
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add( this.label5 );
			this.groupBox1.Controls.Add( this.lblSpecularColor );
			this.groupBox1.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.groupBox1.Location = new System.Drawing.Point( 6, 16 );
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size( 121, 44 );
			this.groupBox1.TabIndex = 8;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "specular Color";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point( 3, 18 );
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size( 81, 16 );
			this.label5.TabIndex = 2;
			this.label5.Text = "click to change";
			// 
			// lblSpecularColor
			// 
			this.lblSpecularColor.BackColor = System.Drawing.Color.White;
			this.lblSpecularColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblSpecularColor.Location = new System.Drawing.Point( 84, 14 );
			this.lblSpecularColor.Name = "lblSpecularColor";
			this.lblSpecularColor.Size = new System.Drawing.Size( 30, 24 );
			this.lblSpecularColor.TabIndex = 1;
			this.lblSpecularColor.MouseDown += new System.Windows.Forms.MouseEventHandler( this.lblSpecularColor_MouseDown );
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add( this.btnReset );
			this.groupBox3.Controls.Add( this.btnNoSpecular );
			this.groupBox3.Location = new System.Drawing.Point( 130, 16 );
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size( 184, 44 );
			this.groupBox3.TabIndex = 12;
			this.groupBox3.TabStop = false;
			// 
			// btnReset
			// 
			this.btnReset.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.btnReset.Location = new System.Drawing.Point( 7, 14 );
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size( 95, 23 );
			this.btnReset.TabIndex = 10;
			this.btnReset.Text = "Reset to original";
			this.btnReset.Click += new System.EventHandler( this.btnReset_Click );
			// 
			// btnNoSpecular
			// 
			this.btnNoSpecular.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.btnNoSpecular.Location = new System.Drawing.Point( 105, 14 );
			this.btnNoSpecular.Name = "btnNoSpecular";
			this.btnNoSpecular.TabIndex = 11;
			this.btnNoSpecular.Text = "No specular";
			this.btnNoSpecular.Click += new System.EventHandler( this.btnNoSpecular_Click );
			// 
			// gbxGross
			// 
			this.gbxGross.Controls.Add( this.lblGloss );
			this.gbxGross.Controls.Add( this.trbrGloss );
			this.gbxGross.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.gbxGross.Location = new System.Drawing.Point( 162, 61 );
			this.gbxGross.Name = "gbxGross";
			this.gbxGross.Size = new System.Drawing.Size( 152, 64 );
			this.gbxGross.TabIndex = 13;
			this.gbxGross.TabStop = false;
			this.gbxGross.Text = "gloss";
			// 
			// lblGloss
			// 
			this.lblGloss.BackColor = System.Drawing.Color.Silver;
			this.lblGloss.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblGloss.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.lblGloss.Location = new System.Drawing.Point( 48, 40 );
			this.lblGloss.Name = "lblGloss";
			this.lblGloss.Size = new System.Drawing.Size( 48, 16 );
			this.lblGloss.TabIndex = 7;
			this.lblGloss.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// trbrGloss
			// 
			this.trbrGloss.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.trbrGloss.Location = new System.Drawing.Point( 8, 16 );
			this.trbrGloss.Maximum = 100;
			this.trbrGloss.Name = "trbrGloss";
			this.trbrGloss.Size = new System.Drawing.Size( 136, 45 );
			this.trbrGloss.TabIndex = 3;
			this.trbrGloss.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trbrGloss.Value = 25;
			this.trbrGloss.ValueChanged += new System.EventHandler( this.trbrGloss_ValueChanged );
			this.trbrGloss.Scroll += new System.EventHandler( this.trbrGloss_Scroll );
			// 
			// colorDialog1
			// 
			this.colorDialog1.Color = System.Drawing.Color.White;
			this.colorDialog1.FullOpen = true;
			this.colorDialog1.SolidColorOnly = true;
			// 
			// gbxLightingAndCulling
			// 
			this.gbxLightingAndCulling.Controls.Add( this.cbxLightingEnale );
			this.gbxLightingAndCulling.Controls.Add( this.groupBox11 );
			this.gbxLightingAndCulling.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.gbxLightingAndCulling.Location = new System.Drawing.Point( 8, 256 );
			this.gbxLightingAndCulling.Name = "gbxLightingAndCulling";
			this.gbxLightingAndCulling.Size = new System.Drawing.Size( 320, 56 );
			this.gbxLightingAndCulling.TabIndex = 54;
			this.gbxLightingAndCulling.TabStop = false;
			this.gbxLightingAndCulling.Text = "Lighting And Face Culling";
			// 
			// cbxLightingEnale
			// 
			this.cbxLightingEnale.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.cbxLightingEnale.Location = new System.Drawing.Point( 24, 23 );
			this.cbxLightingEnale.Name = "cbxLightingEnale";
			this.cbxLightingEnale.Size = new System.Drawing.Size( 120, 24 );
			this.cbxLightingEnale.TabIndex = 4;
			this.cbxLightingEnale.Text = "linghting enabled";
			this.cbxLightingEnale.CheckedChanged += new System.EventHandler( this.cbxLightingEnale_CheckedChanged );
			// 
			// groupBox11
			// 
			this.groupBox11.Controls.Add( this.rdbCullFrontFacing );
			this.groupBox11.Controls.Add( this.rdbCullBackFacing );
			this.groupBox11.Controls.Add( this.rdbCullNone );
			this.groupBox11.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.groupBox11.Location = new System.Drawing.Point( 152, 12 );
			this.groupBox11.Name = "groupBox11";
			this.groupBox11.Size = new System.Drawing.Size( 144, 39 );
			this.groupBox11.TabIndex = 3;
			this.groupBox11.TabStop = false;
			this.groupBox11.Text = "Face cull mode";
			// 
			// rdbCullFrontFacing
			// 
			this.rdbCullFrontFacing.ImageIndex = 1;
			this.rdbCullFrontFacing.ImageList = this.imageListLabelImg;
			this.rdbCullFrontFacing.Location = new System.Drawing.Point( 104, 16 );
			this.rdbCullFrontFacing.Name = "rdbCullFrontFacing";
			this.rdbCullFrontFacing.Size = new System.Drawing.Size( 32, 16 );
			this.rdbCullFrontFacing.TabIndex = 4;
			this.rdbCullFrontFacing.CheckedChanged += new System.EventHandler( this.rdbCulling_CheckedChanged );
			// 
			// imageListLabelImg
			// 
			this.imageListLabelImg.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			this.imageListLabelImg.ImageSize = new System.Drawing.Size( 24, 24 );
			this.imageListLabelImg.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageListLabelImg.ImageStream" ) ) );
			this.imageListLabelImg.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// rdbCullBackFacing
			// 
			this.rdbCullBackFacing.ImageIndex = 0;
			this.rdbCullBackFacing.ImageList = this.imageListLabelImg;
			this.rdbCullBackFacing.Location = new System.Drawing.Point( 8, 16 );
			this.rdbCullBackFacing.Name = "rdbCullBackFacing";
			this.rdbCullBackFacing.Size = new System.Drawing.Size( 32, 16 );
			this.rdbCullBackFacing.TabIndex = 3;
			this.rdbCullBackFacing.CheckedChanged += new System.EventHandler( this.rdbCulling_CheckedChanged );
			// 
			// rdbCullNone
			// 
			this.rdbCullNone.ImageIndex = 2;
			this.rdbCullNone.ImageList = this.imageListLabelImg;
			this.rdbCullNone.Location = new System.Drawing.Point( 56, 16 );
			this.rdbCullNone.Name = "rdbCullNone";
			this.rdbCullNone.Size = new System.Drawing.Size( 32, 16 );
			this.rdbCullNone.TabIndex = 2;
			this.rdbCullNone.CheckedChanged += new System.EventHandler( this.rdbCulling_CheckedChanged );
			// 
			// gbxBillBoardSetting
			// 
			this.gbxBillBoardSetting.Controls.Add( this.rdbBillBoardNone );
			this.gbxBillBoardSetting.Controls.Add( this.rdbBillBoardFacing );
			this.gbxBillBoardSetting.Controls.Add( this.rdbBillBoardHFacing );
			this.gbxBillBoardSetting.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.gbxBillBoardSetting.Location = new System.Drawing.Point( 8, 392 );
			this.gbxBillBoardSetting.Name = "gbxBillBoardSetting";
			this.gbxBillBoardSetting.Size = new System.Drawing.Size( 319, 40 );
			this.gbxBillBoardSetting.TabIndex = 55;
			this.gbxBillBoardSetting.TabStop = false;
			this.gbxBillBoardSetting.Text = "Bill Board Object Facing Constraint Setting";
			// 
			// rdbBillBoardNone
			// 
			this.rdbBillBoardNone.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.rdbBillBoardNone.Location = new System.Drawing.Point( 8, 16 );
			this.rdbBillBoardNone.Name = "rdbBillBoardNone";
			this.rdbBillBoardNone.Size = new System.Drawing.Size( 48, 16 );
			this.rdbBillBoardNone.TabIndex = 2;
			this.rdbBillBoardNone.Text = "fixed";
			this.rdbBillBoardNone.CheckedChanged += new System.EventHandler( this.rdbBillBoardNone_CheckedChanged );
			// 
			// rdbBillBoardFacing
			// 
			this.rdbBillBoardFacing.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.rdbBillBoardFacing.Location = new System.Drawing.Point( 216, 16 );
			this.rdbBillBoardFacing.Name = "rdbBillBoardFacing";
			this.rdbBillBoardFacing.Size = new System.Drawing.Size( 96, 16 );
			this.rdbBillBoardFacing.TabIndex = 0;
			this.rdbBillBoardFacing.Text = "twards camera";
			this.rdbBillBoardFacing.CheckedChanged += new System.EventHandler( this.rdbBillBoardNone_CheckedChanged );
			// 
			// rdbBillBoardHFacing
			// 
			this.rdbBillBoardHFacing.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.rdbBillBoardHFacing.Location = new System.Drawing.Point( 64, 16 );
			this.rdbBillBoardHFacing.Name = "rdbBillBoardHFacing";
			this.rdbBillBoardHFacing.Size = new System.Drawing.Size( 160, 16 );
			this.rdbBillBoardHFacing.TabIndex = 1;
			this.rdbBillBoardHFacing.Text = "twards camera horizontaly";
			this.rdbBillBoardHFacing.CheckedChanged += new System.EventHandler( this.rdbBillBoardNone_CheckedChanged );
			// 
			// gbxWaterObjectSetting
			// 
			this.gbxWaterObjectSetting.Controls.Add( this.label10 );
			this.gbxWaterObjectSetting.Controls.Add( this.cmbxWaterAnimationSpeed );
			this.gbxWaterObjectSetting.Controls.Add( this.groupBox7 );
			this.gbxWaterObjectSetting.Controls.Add( this.groupBox2 );
			this.gbxWaterObjectSetting.Controls.Add( this.groupBox6 );
			this.gbxWaterObjectSetting.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.gbxWaterObjectSetting.Location = new System.Drawing.Point( 344, 8 );
			this.gbxWaterObjectSetting.Name = "gbxWaterObjectSetting";
			this.gbxWaterObjectSetting.Size = new System.Drawing.Size( 319, 208 );
			this.gbxWaterObjectSetting.TabIndex = 56;
			this.gbxWaterObjectSetting.TabStop = false;
			this.gbxWaterObjectSetting.Text = "Water Object Setting";
			// 
			// label10
			// 
			this.label10.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.label10.Location = new System.Drawing.Point( 158, 183 );
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size( 88, 16 );
			this.label10.TabIndex = 18;
			this.label10.Text = "animation speed";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cmbxWaterAnimationSpeed
			// 
			this.cmbxWaterAnimationSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbxWaterAnimationSpeed.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.cmbxWaterAnimationSpeed.Location = new System.Drawing.Point( 246, 182 );
			this.cmbxWaterAnimationSpeed.Name = "cmbxWaterAnimationSpeed";
			this.cmbxWaterAnimationSpeed.Size = new System.Drawing.Size( 64, 21 );
			this.cmbxWaterAnimationSpeed.TabIndex = 17;
			this.cmbxWaterAnimationSpeed.SelectedIndexChanged += new System.EventHandler( this.cmbxWaterAnimationSpeed_SelectedIndexChanged );
			// 
			// groupBox7
			// 
			this.groupBox7.Controls.Add( this.label3 );
			this.groupBox7.Controls.Add( this.label2 );
			this.groupBox7.Controls.Add( this.trbrLiquidThickness );
			this.groupBox7.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.groupBox7.Location = new System.Drawing.Point( 240, 74 );
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.Size = new System.Drawing.Size( 76, 102 );
			this.groupBox7.TabIndex = 16;
			this.groupBox7.TabStop = false;
			this.groupBox7.Text = "thickness";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point( 40, 15 );
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size( 28, 16 );
			this.label3.TabIndex = 14;
			this.label3.Text = "thick";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point( 40, 76 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 22, 16 );
			this.label2.TabIndex = 13;
			this.label2.Text = "thin";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// trbrLiquidThickness
			// 
			this.trbrLiquidThickness.LargeChange = 1;
			this.trbrLiquidThickness.Location = new System.Drawing.Point( 13, 11 );
			this.trbrLiquidThickness.Maximum = 50;
			this.trbrLiquidThickness.Name = "trbrLiquidThickness";
			this.trbrLiquidThickness.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.trbrLiquidThickness.Size = new System.Drawing.Size( 45, 86 );
			this.trbrLiquidThickness.TabIndex = 12;
			this.trbrLiquidThickness.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trbrLiquidThickness.Value = 15;
			this.trbrLiquidThickness.Scroll += new System.EventHandler( this.trbrLiquidThickness_Scroll );
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add( this.lblSkyVisible );
			this.groupBox2.Controls.Add( this.lblFloorVisible );
			this.groupBox2.Controls.Add( this.cbxShowFloor );
			this.groupBox2.Controls.Add( this.cbxCausticVisible );
			this.groupBox2.Controls.Add( this.cbxShowSky );
			this.groupBox2.Controls.Add( this.trbrWaterSkyVisiblelevel );
			this.groupBox2.Controls.Add( this.trbrWaterFloorVisiblelevel );
			this.groupBox2.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.groupBox2.Location = new System.Drawing.Point( 8, 73 );
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size( 226, 102 );
			this.groupBox2.TabIndex = 15;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "visibility";
			// 
			// lblSkyVisible
			// 
			this.lblSkyVisible.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.lblSkyVisible.Location = new System.Drawing.Point( 288, 24 );
			this.lblSkyVisible.Name = "lblSkyVisible";
			this.lblSkyVisible.Size = new System.Drawing.Size( 8, 16 );
			this.lblSkyVisible.TabIndex = 12;
			this.lblSkyVisible.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblFloorVisible
			// 
			this.lblFloorVisible.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.lblFloorVisible.Location = new System.Drawing.Point( 288, 64 );
			this.lblFloorVisible.Name = "lblFloorVisible";
			this.lblFloorVisible.Size = new System.Drawing.Size( 8, 16 );
			this.lblFloorVisible.TabIndex = 5;
			this.lblFloorVisible.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbxShowFloor
			// 
			this.cbxShowFloor.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.cbxShowFloor.Location = new System.Drawing.Point( 8, 16 );
			this.cbxShowFloor.Name = "cbxShowFloor";
			this.cbxShowFloor.Size = new System.Drawing.Size( 56, 28 );
			this.cbxShowFloor.TabIndex = 13;
			this.cbxShowFloor.Text = "floor visible";
			this.cbxShowFloor.CheckedChanged += new System.EventHandler( this.cbxShowFloor_CheckedChanged );
			// 
			// cbxCausticVisible
			// 
			this.cbxCausticVisible.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.cbxCausticVisible.Location = new System.Drawing.Point( 8, 80 );
			this.cbxCausticVisible.Name = "cbxCausticVisible";
			this.cbxCausticVisible.Size = new System.Drawing.Size( 96, 16 );
			this.cbxCausticVisible.TabIndex = 14;
			this.cbxCausticVisible.Text = "caustic visible";
			this.cbxCausticVisible.CheckedChanged += new System.EventHandler( this.cbxCausticVisible_CheckedChanged );
			// 
			// cbxShowSky
			// 
			this.cbxShowSky.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.cbxShowSky.Location = new System.Drawing.Point( 8, 45 );
			this.cbxShowSky.Name = "cbxShowSky";
			this.cbxShowSky.Size = new System.Drawing.Size( 96, 31 );
			this.cbxShowSky.TabIndex = 13;
			this.cbxShowSky.Text = "sky reflection visible";
			this.cbxShowSky.CheckedChanged += new System.EventHandler( this.cbxShowSky_CheckedChanged );
			// 
			// trbrWaterSkyVisiblelevel
			// 
			this.trbrWaterSkyVisiblelevel.LargeChange = 1;
			this.trbrWaterSkyVisiblelevel.Location = new System.Drawing.Point( 96, 45 );
			this.trbrWaterSkyVisiblelevel.Maximum = 50;
			this.trbrWaterSkyVisiblelevel.Minimum = -50;
			this.trbrWaterSkyVisiblelevel.Name = "trbrWaterSkyVisiblelevel";
			this.trbrWaterSkyVisiblelevel.Size = new System.Drawing.Size( 127, 45 );
			this.trbrWaterSkyVisiblelevel.TabIndex = 11;
			this.trbrWaterSkyVisiblelevel.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trbrWaterSkyVisiblelevel.MouseDown += new System.Windows.Forms.MouseEventHandler( this.trbrWaterSkyVisiblelevel_MouseDown );
			this.trbrWaterSkyVisiblelevel.Scroll += new System.EventHandler( this.trbrWaterSkyVisiblelevel_Scroll );
			// 
			// trbrWaterFloorVisiblelevel
			// 
			this.trbrWaterFloorVisiblelevel.LargeChange = 1;
			this.trbrWaterFloorVisiblelevel.Location = new System.Drawing.Point( 97, 13 );
			this.trbrWaterFloorVisiblelevel.Maximum = 50;
			this.trbrWaterFloorVisiblelevel.Minimum = -50;
			this.trbrWaterFloorVisiblelevel.Name = "trbrWaterFloorVisiblelevel";
			this.trbrWaterFloorVisiblelevel.Size = new System.Drawing.Size( 126, 45 );
			this.trbrWaterFloorVisiblelevel.TabIndex = 4;
			this.trbrWaterFloorVisiblelevel.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trbrWaterFloorVisiblelevel.MouseDown += new System.Windows.Forms.MouseEventHandler( this.trbrWaterFloorVisiblelevel_MouseDown );
			this.trbrWaterFloorVisiblelevel.Scroll += new System.EventHandler( this.trbrWaterFloorVisiblelevel_Scroll );
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add( this.rdbRoundPool );
			this.groupBox6.Controls.Add( this.rdbSquarePool );
			this.groupBox6.Controls.Add( this.gbxFloorSyle );
			this.groupBox6.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.groupBox6.Location = new System.Drawing.Point( 8, 16 );
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size( 304, 57 );
			this.groupBox6.TabIndex = 10;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "pool style";
			// 
			// rdbRoundPool
			// 
			this.rdbRoundPool.Checked = true;
			this.rdbRoundPool.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.rdbRoundPool.Location = new System.Drawing.Point( 16, 34 );
			this.rdbRoundPool.Name = "rdbRoundPool";
			this.rdbRoundPool.Size = new System.Drawing.Size( 80, 16 );
			this.rdbRoundPool.TabIndex = 8;
			this.rdbRoundPool.TabStop = true;
			this.rdbRoundPool.Text = "round pool";
			this.rdbRoundPool.CheckedChanged += new System.EventHandler( this.rdbSquarePool_CheckedChanged );
			// 
			// rdbSquarePool
			// 
			this.rdbSquarePool.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.rdbSquarePool.Location = new System.Drawing.Point( 16, 16 );
			this.rdbSquarePool.Name = "rdbSquarePool";
			this.rdbSquarePool.Size = new System.Drawing.Size( 81, 16 );
			this.rdbSquarePool.TabIndex = 7;
			this.rdbSquarePool.Text = "square pool";
			this.rdbSquarePool.CheckedChanged += new System.EventHandler( this.rdbSquarePool_CheckedChanged );
			// 
			// gbxFloorSyle
			// 
			this.gbxFloorSyle.Controls.Add( this.rdbWaterSphereFloor );
			this.gbxFloorSyle.Controls.Add( this.rdbWaterFlatFloor );
			this.gbxFloorSyle.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.gbxFloorSyle.Location = new System.Drawing.Point( 96, 26 );
			this.gbxFloorSyle.Name = "gbxFloorSyle";
			this.gbxFloorSyle.Size = new System.Drawing.Size( 176, 27 );
			this.gbxFloorSyle.TabIndex = 9;
			this.gbxFloorSyle.TabStop = false;
			// 
			// rdbWaterSphereFloor
			// 
			this.rdbWaterSphereFloor.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.rdbWaterSphereFloor.Location = new System.Drawing.Point( 83, 9 );
			this.rdbWaterSphereFloor.Name = "rdbWaterSphereFloor";
			this.rdbWaterSphereFloor.Size = new System.Drawing.Size( 82, 16 );
			this.rdbWaterSphereFloor.TabIndex = 8;
			this.rdbWaterSphereFloor.Text = "sphere floor";
			this.rdbWaterSphereFloor.CheckedChanged += new System.EventHandler( this.rdbWaterFlatFloor_CheckedChanged );
			// 
			// rdbWaterFlatFloor
			// 
			this.rdbWaterFlatFloor.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.rdbWaterFlatFloor.Location = new System.Drawing.Point( 8, 9 );
			this.rdbWaterFlatFloor.Name = "rdbWaterFlatFloor";
			this.rdbWaterFlatFloor.Size = new System.Drawing.Size( 63, 16 );
			this.rdbWaterFlatFloor.TabIndex = 7;
			this.rdbWaterFlatFloor.Text = "flat floor";
			this.rdbWaterFlatFloor.CheckedChanged += new System.EventHandler( this.rdbWaterFlatFloor_CheckedChanged );
			// 
			// gbxFlagObjectSetting
			// 
			this.gbxFlagObjectSetting.Controls.Add( this.label9 );
			this.gbxFlagObjectSetting.Controls.Add( this.cmbxFlagAnimationSpeed );
			this.gbxFlagObjectSetting.Controls.Add( this.groupBox9 );
			this.gbxFlagObjectSetting.Controls.Add( this.groupBox8 );
			this.gbxFlagObjectSetting.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.gbxFlagObjectSetting.Location = new System.Drawing.Point( 344, 360 );
			this.gbxFlagObjectSetting.Name = "gbxFlagObjectSetting";
			this.gbxFlagObjectSetting.Size = new System.Drawing.Size( 319, 216 );
			this.gbxFlagObjectSetting.TabIndex = 57;
			this.gbxFlagObjectSetting.TabStop = false;
			this.gbxFlagObjectSetting.Text = "Flag Object Setting";
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.label9.Location = new System.Drawing.Point( 160, 184 );
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size( 88, 16 );
			this.label9.TabIndex = 16;
			this.label9.Text = "animation speed";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cmbxFlagAnimationSpeed
			// 
			this.cmbxFlagAnimationSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbxFlagAnimationSpeed.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.cmbxFlagAnimationSpeed.Location = new System.Drawing.Point( 248, 184 );
			this.cmbxFlagAnimationSpeed.Name = "cmbxFlagAnimationSpeed";
			this.cmbxFlagAnimationSpeed.Size = new System.Drawing.Size( 64, 21 );
			this.cmbxFlagAnimationSpeed.TabIndex = 15;
			this.cmbxFlagAnimationSpeed.SelectedIndexChanged += new System.EventHandler( this.cmbxFlagAnimationSpeed_SelectedIndexChanged );
			// 
			// groupBox9
			// 
			this.groupBox9.Controls.Add( this.trbrFlagHeightWidthRation );
			this.groupBox9.Controls.Add( this.lblFlagHeightWidthRation );
			this.groupBox9.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.groupBox9.Location = new System.Drawing.Point( 7, 112 );
			this.groupBox9.Name = "groupBox9";
			this.groupBox9.Size = new System.Drawing.Size( 304, 64 );
			this.groupBox9.TabIndex = 14;
			this.groupBox9.TabStop = false;
			this.groupBox9.Text = "Height/Width ratio";
			// 
			// trbrFlagHeightWidthRation
			// 
			this.trbrFlagHeightWidthRation.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.trbrFlagHeightWidthRation.LargeChange = 1;
			this.trbrFlagHeightWidthRation.Location = new System.Drawing.Point( 8, 16 );
			this.trbrFlagHeightWidthRation.Maximum = 200;
			this.trbrFlagHeightWidthRation.Name = "trbrFlagHeightWidthRation";
			this.trbrFlagHeightWidthRation.Size = new System.Drawing.Size( 256, 45 );
			this.trbrFlagHeightWidthRation.TabIndex = 3;
			this.trbrFlagHeightWidthRation.Value = 25;
			this.trbrFlagHeightWidthRation.ValueChanged += new System.EventHandler( this.trbrFlagHeightWidthRation_ValueChanged );
			this.trbrFlagHeightWidthRation.Scroll += new System.EventHandler( this.trbrFlagHeightWidthRation_Scroll );
			// 
			// lblFlagHeightWidthRation
			// 
			this.lblFlagHeightWidthRation.BackColor = System.Drawing.Color.Silver;
			this.lblFlagHeightWidthRation.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblFlagHeightWidthRation.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.lblFlagHeightWidthRation.Location = new System.Drawing.Point( 264, 24 );
			this.lblFlagHeightWidthRation.Name = "lblFlagHeightWidthRation";
			this.lblFlagHeightWidthRation.Size = new System.Drawing.Size( 32, 23 );
			this.lblFlagHeightWidthRation.TabIndex = 7;
			this.lblFlagHeightWidthRation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBox8
			// 
			this.groupBox8.Controls.Add( this.groupBox10 );
			this.groupBox8.Controls.Add( this.gbxFixedOnSide );
			this.groupBox8.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.groupBox8.Location = new System.Drawing.Point( 8, 16 );
			this.groupBox8.Name = "groupBox8";
			this.groupBox8.Size = new System.Drawing.Size( 304, 88 );
			this.groupBox8.TabIndex = 4;
			this.groupBox8.TabStop = false;
			this.groupBox8.Text = "fix style";
			// 
			// groupBox10
			// 
			this.groupBox10.Controls.Add( this.rdbFixedOnTop );
			this.groupBox10.Controls.Add( this.rdbFixedOnSide );
			this.groupBox10.Location = new System.Drawing.Point( 16, 16 );
			this.groupBox10.Name = "groupBox10";
			this.groupBox10.Size = new System.Drawing.Size( 128, 56 );
			this.groupBox10.TabIndex = 3;
			this.groupBox10.TabStop = false;
			// 
			// rdbFixedOnTop
			// 
			this.rdbFixedOnTop.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.rdbFixedOnTop.Location = new System.Drawing.Point( 16, 32 );
			this.rdbFixedOnTop.Name = "rdbFixedOnTop";
			this.rdbFixedOnTop.Size = new System.Drawing.Size( 88, 16 );
			this.rdbFixedOnTop.TabIndex = 1;
			this.rdbFixedOnTop.Text = "fixed on top";
			this.rdbFixedOnTop.CheckedChanged += new System.EventHandler( this.rdbFixed2PointSide_CheckedChanged );
			// 
			// rdbFixedOnSide
			// 
			this.rdbFixedOnSide.Checked = true;
			this.rdbFixedOnSide.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.rdbFixedOnSide.Location = new System.Drawing.Point( 16, 16 );
			this.rdbFixedOnSide.Name = "rdbFixedOnSide";
			this.rdbFixedOnSide.Size = new System.Drawing.Size( 88, 16 );
			this.rdbFixedOnSide.TabIndex = 0;
			this.rdbFixedOnSide.TabStop = true;
			this.rdbFixedOnSide.Text = "fixed on side";
			this.rdbFixedOnSide.CheckedChanged += new System.EventHandler( this.rdbFixed2PointSide_CheckedChanged );
			// 
			// gbxFixedOnSide
			// 
			this.gbxFixedOnSide.Controls.Add( this.rdbFixedAllSide );
			this.gbxFixedOnSide.Controls.Add( this.rdbFixedOnePointSide );
			this.gbxFixedOnSide.Controls.Add( this.rdbFixed2PointSide );
			this.gbxFixedOnSide.Location = new System.Drawing.Point( 160, 16 );
			this.gbxFixedOnSide.Name = "gbxFixedOnSide";
			this.gbxFixedOnSide.Size = new System.Drawing.Size( 128, 64 );
			this.gbxFixedOnSide.TabIndex = 2;
			this.gbxFixedOnSide.TabStop = false;
			// 
			// rdbFixedAllSide
			// 
			this.rdbFixedAllSide.Checked = true;
			this.rdbFixedAllSide.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.rdbFixedAllSide.Location = new System.Drawing.Point( 8, 12 );
			this.rdbFixedAllSide.Name = "rdbFixedAllSide";
			this.rdbFixedAllSide.Size = new System.Drawing.Size( 104, 16 );
			this.rdbFixedAllSide.TabIndex = 3;
			this.rdbFixedAllSide.TabStop = true;
			this.rdbFixedAllSide.Text = "whole line fixed";
			this.rdbFixedAllSide.CheckedChanged += new System.EventHandler( this.rdbFixed2PointSide_CheckedChanged );
			// 
			// rdbFixedOnePointSide
			// 
			this.rdbFixedOnePointSide.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.rdbFixedOnePointSide.Location = new System.Drawing.Point( 8, 44 );
			this.rdbFixedOnePointSide.Name = "rdbFixedOnePointSide";
			this.rdbFixedOnePointSide.Size = new System.Drawing.Size( 104, 16 );
			this.rdbFixedOnePointSide.TabIndex = 2;
			this.rdbFixedOnePointSide.Text = "1 point fixed";
			this.rdbFixedOnePointSide.CheckedChanged += new System.EventHandler( this.rdbFixed2PointSide_CheckedChanged );
			// 
			// rdbFixed2PointSide
			// 
			this.rdbFixed2PointSide.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.rdbFixed2PointSide.Location = new System.Drawing.Point( 8, 28 );
			this.rdbFixed2PointSide.Name = "rdbFixed2PointSide";
			this.rdbFixed2PointSide.Size = new System.Drawing.Size( 88, 16 );
			this.rdbFixed2PointSide.TabIndex = 1;
			this.rdbFixed2PointSide.Text = "2 point fixed";
			this.rdbFixed2PointSide.CheckedChanged += new System.EventHandler( this.rdbFixed2PointSide_CheckedChanged );
			// 
			// gbxExplosionPiceSizeSetting
			// 
			this.gbxExplosionPiceSizeSetting.Controls.Add( this.label11 );
			this.gbxExplosionPiceSizeSetting.Controls.Add( this.nudMeshExplosionSizeFactor );
			this.gbxExplosionPiceSizeSetting.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.gbxExplosionPiceSizeSetting.Location = new System.Drawing.Point( 8, 568 );
			this.gbxExplosionPiceSizeSetting.Name = "gbxExplosionPiceSizeSetting";
			this.gbxExplosionPiceSizeSetting.Size = new System.Drawing.Size( 319, 56 );
			this.gbxExplosionPiceSizeSetting.TabIndex = 58;
			this.gbxExplosionPiceSizeSetting.TabStop = false;
			this.gbxExplosionPiceSizeSetting.Text = "Mesh explosion pieces size setting";
			// 
			// label11
			// 
			this.label11.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.label11.Location = new System.Drawing.Point( 88, 19 );
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size( 224, 32 );
			this.label11.TabIndex = 1;
			this.label11.Text = "NOTE : the smller the value, the smaller size broken pieces could get.";
			// 
			// nudMeshExplosionSizeFactor
			// 
			this.nudMeshExplosionSizeFactor.DecimalPlaces = 1;
			this.nudMeshExplosionSizeFactor.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.nudMeshExplosionSizeFactor.Increment = new decimal( new int[] {
			1,
			0,
			0,
			65536} );
			this.nudMeshExplosionSizeFactor.Location = new System.Drawing.Point( 24, 24 );
			this.nudMeshExplosionSizeFactor.Maximum = new decimal( new int[] {
			1,
			0,
			0,
			0} );
			this.nudMeshExplosionSizeFactor.Name = "nudMeshExplosionSizeFactor";
			this.nudMeshExplosionSizeFactor.Size = new System.Drawing.Size( 48, 20 );
			this.nudMeshExplosionSizeFactor.TabIndex = 0;
			// 
			// gbxFrameCascadeRotation
			// 
			this.gbxFrameCascadeRotation.Controls.Add( this.lblRotationCascadeY );
			this.gbxFrameCascadeRotation.Controls.Add( this.txtFrameCascadRotationY );
			this.gbxFrameCascadeRotation.Controls.Add( this.lblRotationCascadeZ );
			this.gbxFrameCascadeRotation.Controls.Add( this.txtFrameCascadRotationZ );
			this.gbxFrameCascadeRotation.Controls.Add( this.lblRotationCascadeX );
			this.gbxFrameCascadeRotation.Controls.Add( this.txtFrameCascadRotationX );
			this.gbxFrameCascadeRotation.Controls.Add( this.cbxFrameCascadeRotate );
			this.gbxFrameCascadeRotation.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.gbxFrameCascadeRotation.Location = new System.Drawing.Point( 5, 13 );
			this.gbxFrameCascadeRotation.Name = "gbxFrameCascadeRotation";
			this.gbxFrameCascadeRotation.Size = new System.Drawing.Size( 308, 48 );
			this.gbxFrameCascadeRotation.TabIndex = 59;
			this.gbxFrameCascadeRotation.TabStop = false;
			this.gbxFrameCascadeRotation.Text = "rotation";
			// 
			// lblRotationCascadeY
			// 
			this.lblRotationCascadeY.Enabled = false;
			this.lblRotationCascadeY.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.lblRotationCascadeY.ForeColor = System.Drawing.Color.Green;
			this.lblRotationCascadeY.Location = new System.Drawing.Point( 144, 22 );
			this.lblRotationCascadeY.Name = "lblRotationCascadeY";
			this.lblRotationCascadeY.Size = new System.Drawing.Size( 12, 15 );
			this.lblRotationCascadeY.TabIndex = 56;
			this.lblRotationCascadeY.Text = "Y";
			this.lblRotationCascadeY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtFrameCascadRotationY
			// 
			this.txtFrameCascadRotationY.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.txtFrameCascadRotationY.Location = new System.Drawing.Point( 158, 20 );
			this.txtFrameCascadRotationY.Name = "txtFrameCascadRotationY";
			this.txtFrameCascadRotationY.Size = new System.Drawing.Size( 45, 20 );
			this.txtFrameCascadRotationY.TabIndex = 55;
			this.txtFrameCascadRotationY.Text = "1.0000";
			this.txtFrameCascadRotationY.KeyPress += new System.Windows.Forms.KeyPressEventHandler( this.RotationTextBox_KeyPress );
			this.txtFrameCascadRotationY.KeyUp += new System.Windows.Forms.KeyEventHandler( this.txtFrameCascadRotationZ_KeyUp );
			// 
			// lblRotationCascadeZ
			// 
			this.lblRotationCascadeZ.Enabled = false;
			this.lblRotationCascadeZ.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.lblRotationCascadeZ.ForeColor = System.Drawing.Color.Blue;
			this.lblRotationCascadeZ.Location = new System.Drawing.Point( 229, 22 );
			this.lblRotationCascadeZ.Name = "lblRotationCascadeZ";
			this.lblRotationCascadeZ.Size = new System.Drawing.Size( 12, 15 );
			this.lblRotationCascadeZ.TabIndex = 54;
			this.lblRotationCascadeZ.Text = "Z";
			this.lblRotationCascadeZ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtFrameCascadRotationZ
			// 
			this.txtFrameCascadRotationZ.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.txtFrameCascadRotationZ.Location = new System.Drawing.Point( 245, 20 );
			this.txtFrameCascadRotationZ.Name = "txtFrameCascadRotationZ";
			this.txtFrameCascadRotationZ.Size = new System.Drawing.Size( 45, 20 );
			this.txtFrameCascadRotationZ.TabIndex = 53;
			this.txtFrameCascadRotationZ.Text = "1.0000";
			this.txtFrameCascadRotationZ.KeyPress += new System.Windows.Forms.KeyPressEventHandler( this.RotationTextBox_KeyPress );
			this.txtFrameCascadRotationZ.KeyUp += new System.Windows.Forms.KeyEventHandler( this.txtFrameCascadRotationZ_KeyUp );
			// 
			// lblRotationCascadeX
			// 
			this.lblRotationCascadeX.Enabled = false;
			this.lblRotationCascadeX.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.lblRotationCascadeX.ForeColor = System.Drawing.Color.IndianRed;
			this.lblRotationCascadeX.Location = new System.Drawing.Point( 53, 22 );
			this.lblRotationCascadeX.Name = "lblRotationCascadeX";
			this.lblRotationCascadeX.Size = new System.Drawing.Size( 12, 15 );
			this.lblRotationCascadeX.TabIndex = 52;
			this.lblRotationCascadeX.Text = "X";
			this.lblRotationCascadeX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtFrameCascadRotationX
			// 
			this.txtFrameCascadRotationX.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.txtFrameCascadRotationX.Location = new System.Drawing.Point( 69, 20 );
			this.txtFrameCascadRotationX.Name = "txtFrameCascadRotationX";
			this.txtFrameCascadRotationX.Size = new System.Drawing.Size( 45, 20 );
			this.txtFrameCascadRotationX.TabIndex = 51;
			this.txtFrameCascadRotationX.Text = "1.0000";
			this.txtFrameCascadRotationX.KeyPress += new System.Windows.Forms.KeyPressEventHandler( this.RotationTextBox_KeyPress );
			this.txtFrameCascadRotationX.KeyUp += new System.Windows.Forms.KeyEventHandler( this.txtFrameCascadRotationZ_KeyUp );
			// 
			// cbxFrameCascadeRotate
			// 
			this.cbxFrameCascadeRotate.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxFrameCascadeRotate.AutoCheck = false;
			this.cbxFrameCascadeRotate.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxFrameCascadeRotate.ImageIndex = 4;
			this.cbxFrameCascadeRotate.ImageList = this.imageList;
			this.cbxFrameCascadeRotate.Location = new System.Drawing.Point( 8, 17 );
			this.cbxFrameCascadeRotate.Name = "cbxFrameCascadeRotate";
			this.cbxFrameCascadeRotate.Size = new System.Drawing.Size( 24, 24 );
			this.cbxFrameCascadeRotate.TabIndex = 50;
			this.cbxFrameCascadeRotate.TabStop = false;
			this.cbxFrameCascadeRotate.Click += new System.EventHandler( this.cbxFrameCascadeRotate_Click );
			// 
			// lblMoveCascadeX
			// 
			this.lblMoveCascadeX.Enabled = false;
			this.lblMoveCascadeX.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.lblMoveCascadeX.ForeColor = System.Drawing.Color.IndianRed;
			this.lblMoveCascadeX.Location = new System.Drawing.Point( 52, 22 );
			this.lblMoveCascadeX.Name = "lblMoveCascadeX";
			this.lblMoveCascadeX.Size = new System.Drawing.Size( 12, 15 );
			this.lblMoveCascadeX.TabIndex = 61;
			this.lblMoveCascadeX.Text = "X";
			this.lblMoveCascadeX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtFrameCascadMoveX
			// 
			this.txtFrameCascadMoveX.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.txtFrameCascadMoveX.Location = new System.Drawing.Point( 68, 20 );
			this.txtFrameCascadMoveX.Name = "txtFrameCascadMoveX";
			this.txtFrameCascadMoveX.Size = new System.Drawing.Size( 45, 20 );
			this.txtFrameCascadMoveX.TabIndex = 60;
			this.txtFrameCascadMoveX.Text = "1.0000";
			this.txtFrameCascadMoveX.KeyPress += new System.Windows.Forms.KeyPressEventHandler( this.RotationTextBox_KeyPress );
			this.txtFrameCascadMoveX.KeyUp += new System.Windows.Forms.KeyEventHandler( this.txtFrameCascadMoveX_KeyUp );
			// 
			// cbxFrameCascadeMove
			// 
			this.cbxFrameCascadeMove.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxFrameCascadeMove.AutoCheck = false;
			this.cbxFrameCascadeMove.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxFrameCascadeMove.ImageIndex = 6;
			this.cbxFrameCascadeMove.ImageList = this.imageList;
			this.cbxFrameCascadeMove.Location = new System.Drawing.Point( 8, 17 );
			this.cbxFrameCascadeMove.Name = "cbxFrameCascadeMove";
			this.cbxFrameCascadeMove.Size = new System.Drawing.Size( 24, 24 );
			this.cbxFrameCascadeMove.TabIndex = 59;
			this.cbxFrameCascadeMove.TabStop = false;
			this.cbxFrameCascadeMove.Click += new System.EventHandler( this.cbxFrameCascadeMove_Click );
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add( this.gbxFrameCascadeMove );
			this.groupBox4.Controls.Add( this.gbxFrameCascadeRotation );
			this.groupBox4.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.groupBox4.Location = new System.Drawing.Point( 8, 96 );
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size( 320, 112 );
			this.groupBox4.TabIndex = 60;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "bone operation cascade setting";
			// 
			// gbxFrameCascadeMove
			// 
			this.gbxFrameCascadeMove.Controls.Add( this.lblMoveCascadeY );
			this.gbxFrameCascadeMove.Controls.Add( this.txtFrameCascadMoveY );
			this.gbxFrameCascadeMove.Controls.Add( this.lblMoveCascadeZ );
			this.gbxFrameCascadeMove.Controls.Add( this.txtFrameCascadMoveZ );
			this.gbxFrameCascadeMove.Controls.Add( this.cbxFrameCascadeMove );
			this.gbxFrameCascadeMove.Controls.Add( this.lblMoveCascadeX );
			this.gbxFrameCascadeMove.Controls.Add( this.txtFrameCascadMoveX );
			this.gbxFrameCascadeMove.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.gbxFrameCascadeMove.Location = new System.Drawing.Point( 5, 60 );
			this.gbxFrameCascadeMove.Name = "gbxFrameCascadeMove";
			this.gbxFrameCascadeMove.Size = new System.Drawing.Size( 309, 48 );
			this.gbxFrameCascadeMove.TabIndex = 60;
			this.gbxFrameCascadeMove.TabStop = false;
			this.gbxFrameCascadeMove.Text = "moving";
			// 
			// lblMoveCascadeY
			// 
			this.lblMoveCascadeY.Enabled = false;
			this.lblMoveCascadeY.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.lblMoveCascadeY.ForeColor = System.Drawing.Color.Green;
			this.lblMoveCascadeY.Location = new System.Drawing.Point( 144, 22 );
			this.lblMoveCascadeY.Name = "lblMoveCascadeY";
			this.lblMoveCascadeY.Size = new System.Drawing.Size( 12, 15 );
			this.lblMoveCascadeY.TabIndex = 65;
			this.lblMoveCascadeY.Text = "Y";
			this.lblMoveCascadeY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtFrameCascadMoveY
			// 
			this.txtFrameCascadMoveY.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.txtFrameCascadMoveY.Location = new System.Drawing.Point( 158, 20 );
			this.txtFrameCascadMoveY.Name = "txtFrameCascadMoveY";
			this.txtFrameCascadMoveY.Size = new System.Drawing.Size( 45, 20 );
			this.txtFrameCascadMoveY.TabIndex = 64;
			this.txtFrameCascadMoveY.Text = "1.0000";
			this.txtFrameCascadMoveY.KeyPress += new System.Windows.Forms.KeyPressEventHandler( this.RotationTextBox_KeyPress );
			this.txtFrameCascadMoveY.KeyUp += new System.Windows.Forms.KeyEventHandler( this.txtFrameCascadMoveX_KeyUp );
			// 
			// lblMoveCascadeZ
			// 
			this.lblMoveCascadeZ.Enabled = false;
			this.lblMoveCascadeZ.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.lblMoveCascadeZ.ForeColor = System.Drawing.Color.Blue;
			this.lblMoveCascadeZ.Location = new System.Drawing.Point( 229, 22 );
			this.lblMoveCascadeZ.Name = "lblMoveCascadeZ";
			this.lblMoveCascadeZ.Size = new System.Drawing.Size( 12, 15 );
			this.lblMoveCascadeZ.TabIndex = 63;
			this.lblMoveCascadeZ.Text = "Z";
			this.lblMoveCascadeZ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtFrameCascadMoveZ
			// 
			this.txtFrameCascadMoveZ.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.txtFrameCascadMoveZ.Location = new System.Drawing.Point( 245, 20 );
			this.txtFrameCascadMoveZ.Name = "txtFrameCascadMoveZ";
			this.txtFrameCascadMoveZ.Size = new System.Drawing.Size( 45, 20 );
			this.txtFrameCascadMoveZ.TabIndex = 62;
			this.txtFrameCascadMoveZ.Text = "1.0000";
			this.txtFrameCascadMoveZ.KeyPress += new System.Windows.Forms.KeyPressEventHandler( this.RotationTextBox_KeyPress );
			this.txtFrameCascadMoveZ.KeyUp += new System.Windows.Forms.KeyEventHandler( this.txtFrameCascadMoveX_KeyUp );
			// 
			// gbxAttachingToCurveUpVectorSetting
			// 
			this.gbxAttachingToCurveUpVectorSetting.Controls.Add( this.rdbAttachingToCurveUpVectorLocal );
			this.gbxAttachingToCurveUpVectorSetting.Controls.Add( this.rdbAttachingToCurveUpVectorWorld );
			this.gbxAttachingToCurveUpVectorSetting.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.gbxAttachingToCurveUpVectorSetting.Location = new System.Drawing.Point( 8, 352 );
			this.gbxAttachingToCurveUpVectorSetting.Name = "gbxAttachingToCurveUpVectorSetting";
			this.gbxAttachingToCurveUpVectorSetting.Size = new System.Drawing.Size( 319, 40 );
			this.gbxAttachingToCurveUpVectorSetting.TabIndex = 61;
			this.gbxAttachingToCurveUpVectorSetting.TabStop = false;
			this.gbxAttachingToCurveUpVectorSetting.Text = "Up Vector Setting On Attaching To Spline Object ***";
			// 
			// rdbAttachingToCurveUpVectorLocal
			// 
			this.rdbAttachingToCurveUpVectorLocal.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.rdbAttachingToCurveUpVectorLocal.Location = new System.Drawing.Point( 33, 19 );
			this.rdbAttachingToCurveUpVectorLocal.Name = "rdbAttachingToCurveUpVectorLocal";
			this.rdbAttachingToCurveUpVectorLocal.Size = new System.Drawing.Size( 160, 16 );
			this.rdbAttachingToCurveUpVectorLocal.TabIndex = 2;
			this.rdbAttachingToCurveUpVectorLocal.Text = "local in spline object space";
			this.rdbAttachingToCurveUpVectorLocal.CheckedChanged += new System.EventHandler( this.rdbAttachingToCurveUpVectorLocal_CheckedChanged );
			// 
			// rdbAttachingToCurveUpVectorWorld
			// 
			this.rdbAttachingToCurveUpVectorWorld.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.rdbAttachingToCurveUpVectorWorld.Location = new System.Drawing.Point( 203, 19 );
			this.rdbAttachingToCurveUpVectorWorld.Name = "rdbAttachingToCurveUpVectorWorld";
			this.rdbAttachingToCurveUpVectorWorld.Size = new System.Drawing.Size( 96, 16 );
			this.rdbAttachingToCurveUpVectorWorld.TabIndex = 1;
			this.rdbAttachingToCurveUpVectorWorld.Text = "in world space";
			this.rdbAttachingToCurveUpVectorWorld.CheckedChanged += new System.EventHandler( this.rdbAttachingToCurveUpVectorLocal_CheckedChanged );
			// 
			// gbxSetPostionBoneAndEyeBone
			// 
			this.gbxSetPostionBoneAndEyeBone.Controls.Add( this.btnPositionBoneEyeBoneApply );
			this.gbxSetPostionBoneAndEyeBone.Controls.Add( this.cbxSetEyeBone );
			this.gbxSetPostionBoneAndEyeBone.Controls.Add( this.cbxSetPositionBone );
			this.gbxSetPostionBoneAndEyeBone.Controls.Add( this.label4 );
			this.gbxSetPostionBoneAndEyeBone.Controls.Add( this.label6 );
			this.gbxSetPostionBoneAndEyeBone.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.gbxSetPostionBoneAndEyeBone.Location = new System.Drawing.Point( 8, 208 );
			this.gbxSetPostionBoneAndEyeBone.Name = "gbxSetPostionBoneAndEyeBone";
			this.gbxSetPostionBoneAndEyeBone.Size = new System.Drawing.Size( 320, 48 );
			this.gbxSetPostionBoneAndEyeBone.TabIndex = 62;
			this.gbxSetPostionBoneAndEyeBone.TabStop = false;
			this.gbxSetPostionBoneAndEyeBone.Text = "Position Bone and Eye Bone setting";
			// 
			// btnPositionBoneEyeBoneApply
			// 
			this.btnPositionBoneEyeBoneApply.Enabled = false;
			this.btnPositionBoneEyeBoneApply.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.btnPositionBoneEyeBoneApply.Location = new System.Drawing.Point( 253, 15 );
			this.btnPositionBoneEyeBoneApply.Name = "btnPositionBoneEyeBoneApply";
			this.btnPositionBoneEyeBoneApply.Size = new System.Drawing.Size( 54, 23 );
			this.btnPositionBoneEyeBoneApply.TabIndex = 52;
			this.btnPositionBoneEyeBoneApply.Text = "Apply";
			this.btnPositionBoneEyeBoneApply.Click += new System.EventHandler( this.btnPositionBoneEyeBoneApply_Click );
			// 
			// cbxSetEyeBone
			// 
			this.cbxSetEyeBone.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxSetEyeBone.AutoCheck = false;
			this.cbxSetEyeBone.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxSetEyeBone.ImageIndex = 10;
			this.cbxSetEyeBone.ImageList = this.imageList;
			this.cbxSetEyeBone.Location = new System.Drawing.Point( 148, 17 );
			this.cbxSetEyeBone.Name = "cbxSetEyeBone";
			this.cbxSetEyeBone.Size = new System.Drawing.Size( 24, 24 );
			this.cbxSetEyeBone.TabIndex = 51;
			this.cbxSetEyeBone.TabStop = false;
			this.cbxSetEyeBone.Click += new System.EventHandler( this.cbxSetEyeBone_Click );
			// 
			// cbxSetPositionBone
			// 
			this.cbxSetPositionBone.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxSetPositionBone.AutoCheck = false;
			this.cbxSetPositionBone.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxSetPositionBone.ImageIndex = 8;
			this.cbxSetPositionBone.ImageList = this.imageList;
			this.cbxSetPositionBone.Location = new System.Drawing.Point( 18, 17 );
			this.cbxSetPositionBone.Name = "cbxSetPositionBone";
			this.cbxSetPositionBone.Size = new System.Drawing.Size( 24, 24 );
			this.cbxSetPositionBone.TabIndex = 50;
			this.cbxSetPositionBone.TabStop = false;
			this.cbxSetPositionBone.Click += new System.EventHandler( this.cbxSetPositionBone_Click );
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.label4.Location = new System.Drawing.Point( 48, 15 );
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size( 78, 25 );
			this.label4.TabIndex = 63;
			this.label4.Text = "set position bone";
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.label6.Location = new System.Drawing.Point( 174, 15 );
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size( 43, 24 );
			this.label6.TabIndex = 64;
			this.label6.Text = "set eye bone";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add( this.cbxShadowImg );
			this.groupBox5.Controls.Add( this.cbxAnimationTexture );
			this.groupBox5.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.groupBox5.Location = new System.Drawing.Point( 8, 0 );
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size( 320, 48 );
			this.groupBox5.TabIndex = 63;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Misc settings";
			// 
			// cbxShadowImg
			// 
			this.cbxShadowImg.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxShadowImg.AutoCheck = false;
			this.cbxShadowImg.ImageIndex = 0;
			this.cbxShadowImg.ImageList = this.imageList1;
			this.cbxShadowImg.Location = new System.Drawing.Point( 10, 17 );
			this.cbxShadowImg.Name = "cbxShadowImg";
			this.cbxShadowImg.Size = new System.Drawing.Size( 24, 24 );
			this.cbxShadowImg.TabIndex = 62;
			this.cbxShadowImg.TabStop = false;
			this.toolTip1.SetToolTip( this.cbxShadowImg, "Set selected object shadow image" );
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			this.imageList1.ImageSize = new System.Drawing.Size( 24, 24 );
			this.imageList1.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageList1.ImageStream" ) ) );
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// cbxAnimationTexture
			// 
			this.cbxAnimationTexture.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxAnimationTexture.AutoCheck = false;
			this.cbxAnimationTexture.ImageIndex = 1;
			this.cbxAnimationTexture.ImageList = this.imageList1;
			this.cbxAnimationTexture.Location = new System.Drawing.Point( 41, 17 );
			this.cbxAnimationTexture.Name = "cbxAnimationTexture";
			this.cbxAnimationTexture.Size = new System.Drawing.Size( 24, 24 );
			this.cbxAnimationTexture.TabIndex = 63;
			this.cbxAnimationTexture.TabStop = false;
			this.toolTip1.SetToolTip( this.cbxAnimationTexture, "Set selected object animation texture" );
			// 
			// groupBox12
			// 
			this.groupBox12.Controls.Add( this.cbxNainlingConstraintBeforeBinding );
			this.groupBox12.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.groupBox12.Location = new System.Drawing.Point( 8, 312 );
			this.groupBox12.Name = "groupBox12";
			this.groupBox12.Size = new System.Drawing.Size( 319, 40 );
			this.groupBox12.TabIndex = 64;
			this.groupBox12.TabStop = false;
			this.groupBox12.Text = "Constraint order control ***";
			// 
			// cbxNainlingConstraintBeforeBinding
			// 
			this.cbxNainlingConstraintBeforeBinding.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.cbxNainlingConstraintBeforeBinding.Location = new System.Drawing.Point( 24, 19 );
			this.cbxNainlingConstraintBeforeBinding.Name = "cbxNainlingConstraintBeforeBinding";
			this.cbxNainlingConstraintBeforeBinding.Size = new System.Drawing.Size( 287, 16 );
			this.cbxNainlingConstraintBeforeBinding.TabIndex = 5;
			this.cbxNainlingConstraintBeforeBinding.Text = "Apply nailing constraint before binding constraint";
			this.cbxNainlingConstraintBeforeBinding.CheckedChanged += new System.EventHandler( this.cbxNainlingConstraintBeforeBinding_CheckedChanged );
			// 
			// ObjectAnimationLevelSettingForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.ClientSize = new System.Drawing.Size( 698, 627 );
			this.Controls.Add( this.groupBox12 );
			this.Controls.Add( this.groupBox5 );
			this.Controls.Add( this.gbxSetPostionBoneAndEyeBone );
			this.Controls.Add( this.gbxAttachingToCurveUpVectorSetting );
			this.Controls.Add( this.groupBox4 );
			this.Controls.Add( this.gbxExplosionPiceSizeSetting );
			this.Controls.Add( this.gbxFlagObjectSetting );
			this.Controls.Add( this.gbxWaterObjectSetting );
			this.Controls.Add( this.gbxBillBoardSetting );
			this.Controls.Add( this.gbxLightingAndCulling );
			this.Controls.Add( this.gbxSpecular );
			this.Controls.Add( this.gbxBone );
			this.Controls.Add( this.gbxBody );
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "ObjectAnimationLevelSettingForm";
			this.Text = "Object Animation Level Setting  Form";
			this.MouseDown += new System.Windows.Forms.MouseEventHandler( this.ShiftControlFocus );
			this.Layout += new System.Windows.Forms.LayoutEventHandler( this.SetObjectScaleForm_Layout );
			( (System.ComponentModel.ISupportInitialize)( this.numericUpDownBoneScale ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( this.numericUpDownBodyScale ) ).EndInit();
			this.gbxBody.ResumeLayout( false );
			this.gbxBone.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize)( this.numericUpDownBoneScaleLength ) ).EndInit();
			this.gbxSpecular.ResumeLayout( false );
			this.gbxSharpeness.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize)( this.trbrSpecularPower ) ).EndInit();
			this.groupBox1.ResumeLayout( false );
			this.groupBox3.ResumeLayout( false );
			this.gbxGross.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize)( this.trbrGloss ) ).EndInit();
			this.gbxLightingAndCulling.ResumeLayout( false );
			this.groupBox11.ResumeLayout( false );
			this.gbxBillBoardSetting.ResumeLayout( false );
			this.gbxWaterObjectSetting.ResumeLayout( false );
			this.groupBox7.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize)( this.trbrLiquidThickness ) ).EndInit();
			this.groupBox2.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize)( this.trbrWaterSkyVisiblelevel ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( this.trbrWaterFloorVisiblelevel ) ).EndInit();
			this.groupBox6.ResumeLayout( false );
			this.gbxFloorSyle.ResumeLayout( false );
			this.gbxFlagObjectSetting.ResumeLayout( false );
			this.groupBox9.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize)( this.trbrFlagHeightWidthRation ) ).EndInit();
			this.groupBox8.ResumeLayout( false );
			this.groupBox10.ResumeLayout( false );
			this.gbxFixedOnSide.ResumeLayout( false );
			this.gbxExplosionPiceSizeSetting.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize)( this.nudMeshExplosionSizeFactor ) ).EndInit();
			this.gbxFrameCascadeRotation.ResumeLayout( false );
			this.groupBox4.ResumeLayout( false );
			this.gbxFrameCascadeMove.ResumeLayout( false );
			this.gbxAttachingToCurveUpVectorSetting.ResumeLayout( false );
			this.gbxSetPostionBoneAndEyeBone.ResumeLayout( false );
			this.groupBox5.ResumeLayout( false );
			this.groupBox12.ResumeLayout( false );
			this.ResumeLayout( false );

		}
		#endregion

		/// <summary>
		/// Empty hook for subclasses; the designer sets AutoCheck to false on this toggle, so its
		/// checked state changes only if an override sets it.
		/// </summary>
		protected virtual void cbxBodyScale_Click(object sender, System.EventArgs e) {
		}

		protected virtual void cbxBoneScale_Click(object sender, System.EventArgs e) {
		}

		protected virtual void cbxFrameCascadeRotate_Click(object sender, System.EventArgs e) {
		}

		protected virtual void cbxFrameCascadeMove_Click(object sender, System.EventArgs e) {
		}

		protected virtual void cbxSetPositionBone_Click(object sender, System.EventArgs e) {
		}

		protected virtual void cbxSetEyeBone_Click(object sender, System.EventArgs e) {
		}

		/// <summary>
		/// The forwarded call passes gbxBody as sender and null event args, so an override must not
		/// read e.
		/// </summary>
		private void gbxBodyScale_MouseDown(object sender, MouseEventArgs e) {
			if ( e.Button == MouseButtons.Left ) {
				this.cbxBodyScale_Click( this.gbxBody, null );
			}
		}

		private void gbxBoneScale_MouseDown(object sender, MouseEventArgs e) {
			if ( e.Button == MouseButtons.Left ) {
				this.cbxBoneScale_Click( this.gbxBone, null );
			}
		}

		/// <summary>
		/// The forwarded call passes gbxBone as sender, not the rotation group, and null args;
		/// overrides that inspect sender will see gbxBone.
		/// </summary>
		protected virtual void gbxFrameCascadeRotation_MouseDown(object sender, MouseEventArgs e) {
			if ( e.Button == MouseButtons.Left ) {
				this.cbxFrameCascadeRotate_Click( this.gbxBone, null );
			}
		}

		protected virtual void gbxFrameCascadeMove_MouseDown(object sender, MouseEventArgs e) {
			if ( e.Button == MouseButtons.Left ) {
				this.cbxFrameCascadeMove_Click( this.gbxBone, null );
			}
		}

		/// <summary>
		/// Shared KeyPress filter for all six cascade rotation and move text boxes; the character
		/// filtering is left to the My3DUtil helper.
		/// </summary>
		private void RotationTextBox_KeyPress(object sender, KeyPressEventArgs e) {
			My3DUtil.HandleKeyInputForSingledotDigitTextBox( ((TextBox)sender), e, 1, 4, false );
		}

		/// <summary>
		/// KeyUp hook for all three rotation boxes; the three move boxes route to the hook below
		/// instead.
		/// </summary>
		protected virtual void txtFrameCascadRotationZ_KeyUp(object sender, KeyEventArgs e) {
		}

		protected virtual void txtFrameCascadMoveX_KeyUp(object sender, KeyEventArgs e) {
		}

		/// <summary>
		/// Update UI on quiet form appear
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SetObjectScaleForm_Layout(object sender, System.Windows.Forms.LayoutEventArgs e) {
			// Runs on every layout pass, so the controls are reloaded from the object often; the
			// focus checks in the write-back handlers keep these reloads from being written back.
			this.UpdateUI();
		}

		/// <summary>
		/// A right click resets whichever scale spinner was clicked to 1.
		/// </summary>
		private void numericUpDown_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			if ( e.Button == System.Windows.Forms.MouseButtons.Right ) {
				( (System.Windows.Forms.NumericUpDown)sender ).Value = 1;
			}
		}

		private void ShiftControlFocus(object sender, System.Windows.Forms.MouseEventArgs e) {
			this.gbxBody.Focus();
		}

		private void ShiftControlFocusFromMenuItem(object sender, System.EventArgs e) {
			this.gbxBody.Focus();
		}

		/// <summary>
		/// Empty hook for subclasses, reached from the "Set as default setting" menu item.
		/// </summary>
		protected virtual void SetAsDefault() {
		}

		private void menuItem2_Click(object sender, System.EventArgs e) {
			this.SetAsDefault();
		}

		/// <summary>
		/// Escape hides the form rather than closing it, so it can be shown again with its controls
		/// intact.
		/// </summary>
		protected override void FrontOperationForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if ( e.KeyCode == ( System.Windows.Forms.Keys.Escape ) ) {
				this.Hide();
			}
		}

		/// <summary>
		/// Loads every control from the object. The shared controls come first; then each
		/// type-specific group is hidden, and at most one group is shown and the form resized,
		/// chosen by the first matching type in the chain below.
		/// </summary>
		private void UpdateUI() {
			if ( this.character == null )
				return;
			// Body scale is shown relative to the object's step scale: VScale.X divided by
			// StepLevelScale.
			My3DUtil.SetNudControlValue( ( character.VScale.X / this.character.StepLevelScale ), this.numericUpDownBodyScale );
			// Through the setter, this also moves the gloss slider to the color's brightness and
			// enables or disables the sharpness and gloss groups.
			this.SelectedColor = this.character.SpecularColor;
			int specularPower = this.character.SpecularPower;
			if ( this.selectedColor != Color.Empty ) {
				// Inverts power = k * v squared by rounding sqrt(power / k). The label below is
				// recomputed from the rounded slider, so for power 45 with k 0.1 the slider goes
				// to round(21.2) = 21 and the label reads 44.
				My3DUtil.SetTrackBarValue( (int)( (float)( Math.Sqrt( (double)( specularPower / this.k ) ) ) + 0.5 ), this.trbrSpecularPower );
				int val = (int)( this.k * this.trbrSpecularPower.Value * this.trbrSpecularPower.Value + 0.5 );
				this.lblSpecularValue.Text = val.ToString();
			}

			// Resets every type-specific state first, so settings from the previously edited type
			// do not carry over.
			this.gbxSpecular.Enabled = false;
			this.gbxBillBoardSetting.Visible = false;
			this.gbxWaterObjectSetting.Visible = false;
			this.gbxFlagObjectSetting.Visible = false;
			this.gbxExplosionPiceSizeSetting.Visible = false;

			this.cbxLightingEnale.Checked = this.character.LightingEnabled;
			// Counterclockwise maps to the back-facing radio and Clockwise to the front-facing
			// one; any other value leaves the radios unchanged.
			switch ( this.character.FaceCullMode ) {
				case Cull.Counterclockwise:
				this.rdbCullBackFacing.Checked = true;
				break;
				case Cull.None:
				this.rdbCullNone.Checked = true;
				break;
				case Cull.Clockwise:
				this.rdbCullFrontFacing.Checked = true;
				break;
			}

			// Both settings are read from the object's boneAction; the up-vector flag picks
			// between the local and world radios.
			cbxNainlingConstraintBeforeBinding.Checked = character.boneAction.nailingConstraintAppliedBeforeBindingConstriant;
			if ( character.boneAction.attachingToCurveUpVectorFixedOnCurveCharacter ) {
				this.rdbAttachingToCurveUpVectorLocal.Checked = true;
			} else {
				this.rdbAttachingToCurveUpVectorWorld.Checked = true;
			}

			// The order of the type tests matters, because the first match wins. Height is the
			// shown group's bottom plus 60 px, and every group sits at y 392, so the billboard
			// form is 392 + 40 + 60 = 492 high.
			if ( this.character is LanlaNor.BillBoardCharacter ) {
				this.gbxBillBoardSetting.Visible = true;
				this.Height = this.gbxBillBoardSetting.Location.Y + this.gbxBillBoardSetting.Size.Height + 60;

				// NoFacingConstraint takes precedence over FacingCameraStraightUp; the full facing
				// radio is the fallback.
				if ( ( (BillBoardCharacter)character ).NoFacingConstraint ) {
					this.rdbBillBoardNone.Checked = true;
				} else if ( ( (BillBoardCharacter)character ).FacingCameraStraightUp ) {
					this.rdbBillBoardHFacing.Checked = true;
				} else {
					this.rdbBillBoardFacing.Checked = true;
				}
			} else if ( this.character is LanlaNor.WaterCharacter ) {
				this.gbxWaterObjectSetting.Visible = true;
				this.gbxSpecular.Enabled = true;
				this.Height = this.gbxWaterObjectSetting.Location.Y + this.gbxWaterObjectSetting.Size.Height + 60;

				WaterCharacter waterCharacter = (WaterCharacter)character;
				TrackBar trackBar = this.trbrWaterFloorVisiblelevel;
				// Visibility in -1..1 maps onto the -50..50 slider. For -0.5 the code computes
				// -(int)(-0.5 * -50 + 0.5) = -25, and for 0.5 it computes (int)(0.5 * 50 + 0.5) =
				// 25.
				if ( waterCharacter.floorVisibility < 0 )
					LanlaNor.My3DUtil.SetTrackBarValue( -(int)( waterCharacter.floorVisibility * trackBar.Minimum + 0.5 ), trackBar );
				else
					LanlaNor.My3DUtil.SetTrackBarValue( (int)( ( waterCharacter.floorVisibility * trackBar.Maximum ) + 0.5 ), trackBar );

				trackBar = this.trbrWaterSkyVisiblelevel;
				if ( waterCharacter.skyVisibility < 0 )
					LanlaNor.My3DUtil.SetTrackBarValue( -(int)( waterCharacter.skyVisibility * trackBar.Minimum + 0.5 ), trackBar );
				else
					LanlaNor.My3DUtil.SetTrackBarValue( (int)( ( waterCharacter.skyVisibility * trackBar.Maximum ) + 0.5 ), trackBar );

				// Thickness is a fraction of the slider's 50 steps, so 0.3 gives 15.
				LanlaNor.My3DUtil.SetTrackBarValue(
					(int)( ( waterCharacter.Thickness * this.trbrLiquidThickness.Maximum ) + 0.5 ),
					this.trbrLiquidThickness
					);
				if ( waterCharacter.isRoundPond ) {
					this.rdbRoundPool.Checked = true;
				} else {
					this.rdbSquarePool.Checked = true;
				}

				if ( waterCharacter.isFlatBottom ) {
					this.rdbWaterFlatFloor.Checked = true;
				} else {
					this.rdbWaterSphereFloor.Checked = true;
				}

				this.cbxShowFloor.Checked = waterCharacter.showFloor;
				this.cbxShowSky.Checked = waterCharacter.showSky;
				// Setting Checked raises CheckedChanged only when the value actually changes, so
				// the handlers are called directly to make sure the sliders' enabled state
				// matches; without focus they do not write back.
				this.cbxShowFloor_CheckedChanged( this.cbxShowFloor, null );
				this.cbxShowSky_CheckedChanged( this.cbxShowSky, null );
				this.cbxCausticVisible.Checked = waterCharacter.showCaustic;

				//water speed
				string[] speed = ( (AnimationDesignGraphicWindow)this.graphicWindow).AnimationSpeedIndications;
				// The speed list is bound before the search, so the index chosen below refers to
				// these same entries.
				cmbxWaterAnimationSpeed.DataSource = speed;
				// Picks the entry closest to the object's speed, and an earlier entry wins a tie.
				// For speed 1.3 and entries "0.5", "1", "2" the distances are 0.8, 0.3 and 0.7, so
				// index 1 is selected; an empty list leaves the index at -1.
				float tmpSpeed = ((AnimationDesignGraphicWindow)this.graphicWindow).GetAnimationSpeedIndicationFromSeconsPerScale( waterCharacter.standardSecondsPerTimeScale );
				float distanceOfSpeed = float.MaxValue;
				int selectedIndex = -1;
				for ( int i = 0; i < speed.Length; i++ ) {
					float distance = Math.Abs( tmpSpeed - float.Parse( speed[i] ) );
					if ( distance < distanceOfSpeed ) {
						distanceOfSpeed = distance;
						selectedIndex = i;
					}
				}
				cmbxWaterAnimationSpeed.SelectedIndex = selectedIndex;

			} else if ( this.character is LanlaNor.FlagCharacter ) {
				this.gbxFlagObjectSetting.Visible = true;
				this.Height = this.gbxFlagObjectSetting.Location.Y + this.gbxFlagObjectSetting.Size.Height + 60;

				FlagCharacter flagCharacter = (FlagCharacter)character;
				// Each flag setting is assigned explicitly to its radio, including both sides of
				// the on-side/on-top pair.
				this.rdbFixedOnSide.Checked = flagCharacter.fixedOnSideFlag;
				this.rdbFixedOnTop.Checked = !flagCharacter.fixedOnSideFlag;
				this.rdbFixedAllSide.Checked = flagCharacter.fixedWholeLineFlag;
				this.rdbFixed2PointSide.Checked = flagCharacter.fixedTwoPointFlag;
				this.rdbFixedOnePointSide.Checked = flagCharacter.fixedOnePointFlag;

				// Inverse of the ratio mapping in SetFlagCharacter: a ratio halfway between the
				// min and max constants puts the slider at 100 of 200.
				My3DUtil.SetTrackBarValue(
					(int)( this.trbrFlagHeightWidthRation.Maximum * ( flagCharacter.heightWidthRatio - FlagCharacter.minHeightWidthRatio ) / ( FlagCharacter.maxHeightWidthRatio - FlagCharacter.minHeightWidthRatio ) + 0.5 ),
					this.trbrFlagHeightWidthRation
				);


				//flag speed
				string[] speed = ( (AnimationDesignGraphicWindow)this.graphicWindow ).AnimationSpeedIndications;
				cmbxFlagAnimationSpeed.DataSource = speed;
				float tmpSpeed = ( (AnimationDesignGraphicWindow)this.graphicWindow ).GetAnimationSpeedIndicationFromSeconsPerScale( flagCharacter.standardSecondsPerTimeScale );
				float distanceOfSpeed = float.MaxValue;
				int selectedIndex = -1;
				for ( int i = 0; i < speed.Length; i++ ) {
					float distance = Math.Abs( tmpSpeed - float.Parse( speed[i] ) );
					if ( distance < distanceOfSpeed ) {
						distanceOfSpeed = distance;
						selectedIndex = i;
					}
				}
				cmbxFlagAnimationSpeed.SelectedIndex = selectedIndex;

			} else if ( this.character is LanlaNor.EffectCharacter ) {
				// Effect and sky dome objects show no type-specific group and leave the specular
				// group disabled; the form ends at the up-vector group, 352 + 40 + 60 = 452.
				this.Height = this.gbxAttachingToCurveUpVectorSetting.Location.Y + this.gbxAttachingToCurveUpVectorSetting.Size.Height + 60;

			} else if ( this.character is LanlaNor.SkyDomeCharacter ) {
				this.Height = this.gbxAttachingToCurveUpVectorSetting.Location.Y + this.gbxAttachingToCurveUpVectorSetting.Size.Height + 60;

			} else {
				// Any other type enables specular editing. A StandardCharacter also shows the
				// explosion group, and its modifier must lie within the spinner's
				// Minimum..Maximum, because NumericUpDown throws for a value outside that range.
				this.gbxSpecular.Enabled = true;
				if ( this.character is LanlaNor.StandardCharacter ) {
					this.gbxExplosionPiceSizeSetting.Visible = true;
					this.nudMeshExplosionSizeFactor.Value = (decimal)this.character.meshPaletteEntriesModifier;

					this.Height = this.gbxExplosionPiceSizeSetting.Location.Y + this.gbxExplosionPiceSizeSetting.Size.Height + 60;
				} else {
					this.Height = this.gbxAttachingToCurveUpVectorSetting.Location.Y + this.gbxAttachingToCurveUpVectorSetting.Size.Height + 60;
				}
			}
		}

		/// <summary>
		/// Forces the swatch fully opaque and derives the gloss base color. The gloss slider
		/// follows the color's brightness, so a brightness of 0.6 puts it at 60.
		/// </summary>
		protected void SetSpacularColorLabel(Color color) {
			lblSpecularColor.BackColor = Color.FromArgb( 255, color );
			specularTurningPointColor = MaterialEditForm.GetTuningPointColor( color );
			My3DUtil.SetTrackBarValue( (int)( color.GetBrightness() * this.trbrGloss.Maximum + 0.5 ), this.trbrGloss );
		}

		/// <summary>
		/// Keeps rendering on while the modal dialog is open and turns it off on both outcomes
		/// before redrawing; it returns true with the chosen color only on OK, otherwise false with
		/// Color.Empty.
		/// </summary>
		private bool GetColorFromColorDialog(Label lbl, out Color color) {
			color = System.Drawing.Color.Empty;
			this.CanRenderAllTime = true;

			colorDialog1.Color = lbl.BackColor;
			((AbstractGraphicWindow)this.graphicWindow).HideOuterKeyStroke();
			if ( colorDialog1.ShowDialog() == DialogResult.OK ) {
				color = colorDialog1.Color;
				this.CanRenderAllTime = false;

				this.UpdateScene();
				return true;
			} else {
				this.CanRenderAllTime = false;
				this.UpdateScene();
				return false;
			}
		}

		private void OnControl_MouseUp(object sender, MouseEventArgs e) {
		}

		/// <summary>
		/// Sends Color.Empty with power -2 to the object, then reloads the controls so they show
		/// whatever the object now reports.
		/// </summary>
		private void btnNoSpecular_Click(object sender, System.EventArgs e) {
			this.SetCharacterSpecular( Color.Empty, -2 );
			this.UpdateUI();
			((AbstractGraphicWindow)graphicWindow).UpdateView();
		}

		/// <summary>
		/// Like the no-specular button, but it sends power -1 instead of -2.
		/// </summary>
		private void btnReset_Click(object sender, System.EventArgs e) {
			this.ResetCharacterSpecular();
			this.UpdateUI();
			((AbstractGraphicWindow)graphicWindow).UpdateView();
		}

		/// <summary>
		/// The dialog opens on the current swatch color only when a specular color is set;
		/// otherwise it keeps its last color, which starts as white. The new color is applied with
		/// the current slider's power, and Cancel leaves the object unchanged.
		/// </summary>
		private void lblSpecularColor_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			this.CanRenderAllTime = true;

			if ( this.selectedColor != Color.Empty ) {
				this.colorDialog1.Color = this.lblSpecularColor.BackColor;
			}
			((AbstractGraphicWindow)graphicWindow).HideOuterKeyStroke();
			if ( DialogResult.OK == this.colorDialog1.ShowDialog() ) {
				this.SelectedColor = this.colorDialog1.Color;
				int specularPower = (int)( this.k * this.trbrSpecularPower.Value * this.trbrSpecularPower.Value + 0.5 );
				this.SetCharacterSpecular( this.selectedColor, specularPower );
			}
			this.CanRenderAllTime = false;
			this.UpdateScene();
		}

		/// <summary>
		/// Shows the gloss position as a fraction with two decimals: 25 of 100 reads "0.25".
		/// </summary>
		private void trbrGloss_ValueChanged(object sender, System.EventArgs e) {
			double val = (float)this.trbrGloss.Value / this.trbrGloss.Maximum;
			this.lblGloss.Text = val.ToString( "F2" );
		}

		/// <summary>
		/// Recolors the swatch by interpolating from the base color at the gloss fraction, then
		/// applies that color with the current power; it does nothing while no specular color is
		/// set.
		/// </summary>
		private void trbrGloss_Scroll(object sender, System.EventArgs e) {
			if ( this.selectedColor != Color.Empty ) {
				int specularPower = (int)( this.k * this.trbrSpecularPower.Value * this.trbrSpecularPower.Value + 0.5 );
				this.lblSpecularColor.BackColor = MaterialEditForm.GetLinearColorByBrightness( this.specularTurningPointColor, (float)( this.trbrGloss.Value ) / ( this.trbrGloss.Maximum ) );
				this.SetCharacterSpecular( this.lblSpecularColor.BackColor, specularPower );

				this.UpdateScene();
			}
		}

		/// <summary>
		/// Label value is round(k * v squared); with k 0.1, position 30 shows 90.
		/// </summary>
		private void trbrSpecularPower_ValueChanged(object sender, System.EventArgs e) {
			int val = (int)( this.k * this.trbrSpecularPower.Value * this.trbrSpecularPower.Value + 0.5 );
			this.lblSpecularValue.Text = val.ToString();
		}

		/// <summary>
		/// Applies the new power with the swatch's current color; it does nothing while no specular
		/// color is set.
		/// </summary>
		private void trbrSpecularPower_Scroll(object sender, System.EventArgs e) {
			if ( this.selectedColor != Color.Empty ) {
				int specularPower = (int)( this.k * this.trbrSpecularPower.Value * this.trbrSpecularPower.Value + 0.5 );
				this.SetCharacterSpecular( this.lblSpecularColor.BackColor, specularPower );
				this.UpdateScene();
			}
		}

		private void SetCharacterSpecularForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			this.Hide();
			if ( e.KeyCode == ( System.Windows.Forms.Keys.Escape ) ) {
				this.DialogResult = DialogResult.Cancel;
			}
		}

		/// <summary>
		/// Applies the setting to each scene object that compares equal to the edited object; if
		/// that object is not in the scene, nothing changes.
		/// </summary>
		private void SetCharacterSpecular(Color specularColor, int specularPower) {
			if ( this.character != null ) {
				//set also same character in the scene
				foreach ( Character character in ((AbstractGraphicWindow)(AnimationDesignGraphicWindow)graphicWindow).containedCharacters ) {
					if ( character == this.character ) {
						character.SetSpecularSetting( specularColor, specularPower );
					}
				}
			}
		}

		/// <summary>
		/// Same scene lookup as SetCharacterSpecular, but it always sends Color.Empty with power
		/// -1.
		/// </summary>
		private void ResetCharacterSpecular() {
			if ( this.character != null ) {
				//set also same character in the scene
				foreach ( Character character in ((AbstractGraphicWindow)(AnimationDesignGraphicWindow)graphicWindow).containedCharacters ) {
					if ( character == this.character ) {
						character.SetSpecularSetting( Color.Empty, -1 );
					}
				}
			}
		}

		/// <summary>
		/// Writes back only on a user change, because UpdateUI's programmatic Checked assignment
		/// happens while another control has focus.
		/// </summary>
		private void cbxLightingEnale_CheckedChanged(object sender, System.EventArgs e) {
			if ( cbxLightingEnale.Focused && this.character != null ) {
				if ( this.cbxLightingEnale.Checked ) {
					this.character.LightingEnabled = true;
				} else {
					this.character.LightingEnabled = false;
				}
				((AbstractGraphicWindow)this.graphicWindow).UpdateView();
			}
		}

		/// <summary>
		/// CheckedChanged fires on both the radio being cleared and the one being set; only the
		/// focused one acts. The mapping is the inverse of UpdateUI, with back-facing as the
		/// fallback.
		/// </summary>
		private void rdbCulling_CheckedChanged(object sender, System.EventArgs e) {
			if ( ((RadioButton)sender).Focused && this.character != null ) {
				if ( this.rdbCullFrontFacing.Checked ) {
					this.character.FaceCullMode = Cull.Clockwise;
				} else if ( this.rdbCullNone.Checked ) {
					this.character.FaceCullMode = Cull.None;
				} else {
					this.character.FaceCullMode = Cull.Counterclockwise;
				}
				((AbstractGraphicWindow)this.graphicWindow).UpdateView();
			}
		}

		protected virtual void rdbAttachingToCurveUpVectorLocal_CheckedChanged(object sender, System.EventArgs e) {
		}

		/// <summary>
		/// BillBoard
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void rdbBillBoardNone_CheckedChanged(object sender, System.EventArgs e) {
			// Keeps the three facing flags mutually exclusive, so exactly one of them is true
			// after any change.
			if ( ((RadioButton)sender).Focused && this.character != null && this.character is LanlaNor.BillBoardCharacter ) {
				if ( rdbBillBoardNone.Checked ) {
					((BillBoardCharacter)this.character).NoFacingConstraint = true;
					( (BillBoardCharacter)this.character ).FacingCameraStraightUp = false;
					( (BillBoardCharacter)this.character ).FacingCamera = false;
				} else if ( rdbBillBoardHFacing.Checked ) {
					((BillBoardCharacter)this.character).NoFacingConstraint = false;
					( (BillBoardCharacter)this.character ).FacingCameraStraightUp = true;
					( (BillBoardCharacter)this.character ).FacingCamera = false;
				} else {
					((BillBoardCharacter)this.character).NoFacingConstraint = false;
					( (BillBoardCharacter)this.character ).FacingCameraStraightUp = false;
					( (BillBoardCharacter)this.character ).FacingCamera = true;
				}
				((AbstractGraphicWindow)this.graphicWindow).UpdateView();
			}
		}

		/// <summary>
		/// Water
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void trbrWaterFloorVisiblelevel_Scroll(object sender, System.EventArgs e) {
			// Inverse of the UpdateUI mapping: -25 becomes 25 / -50 = -0.5 and 25 becomes 25 / 50
			// = 0.5.
			if ( this.character != null && this.character is WaterCharacter ) {
				WaterCharacter waterCharacter = (WaterCharacter)this.character;
				TrackBar trackBar = (TrackBar)sender;
				if ( trackBar.Value < 0 ) {
					waterCharacter.floorVisibility = (float)( -trackBar.Value ) / (float)( trackBar.Minimum );
				} else {
					waterCharacter.floorVisibility = (float)( trackBar.Value ) / (float)( trackBar.Maximum );
				}
				((AbstractGraphicWindow)this.graphicWindow).UpdateView();
			}
		}

		private void trbrWaterSkyVisiblelevel_Scroll(object sender, System.EventArgs e) {
			// Same mapping as the floor slider, written to skyVisibility.
			if ( this.character != null && this.character is WaterCharacter ) {
				WaterCharacter waterCharacter = (WaterCharacter)this.character;
				TrackBar trackBar = (TrackBar)sender;
				if ( trackBar.Value < 0 ) {
					waterCharacter.skyVisibility = (float)( -trackBar.Value ) / (float)( trackBar.Minimum );
				} else {
					waterCharacter.skyVisibility = (float)( trackBar.Value ) / (float)( trackBar.Maximum );
				}
				((AbstractGraphicWindow)this.graphicWindow).UpdateView();
			}
		}

		/// <summary>
		/// The floor type is written only when the radio has focus, but the view is refreshed on
		/// every change.
		/// </summary>
		private void rdbWaterFlatFloor_CheckedChanged(object sender, System.EventArgs e) {
			if ( this.character != null && this.character is WaterCharacter ) {
				WaterCharacter waterCharacter = (WaterCharacter)this.character;
				if ( ((RadioButton)sender).Focused ) {
					if ( rdbWaterSphereFloor.Checked ) {
						waterCharacter.isFlatBottom = false;
					} else {
						waterCharacter.isFlatBottom = true;
					}
				}
				((AbstractGraphicWindow)this.graphicWindow).UpdateView();
			}
		}

		/// <summary>
		/// The floor-style group is disabled for a square pool even on programmatic changes, so
		/// UpdateUI keeps it in sync; the pool shape is written only when the radio has focus.
		/// </summary>
		private void rdbSquarePool_CheckedChanged(object sender, System.EventArgs e) {
			if ( this.character != null && this.character is WaterCharacter ) {
				WaterCharacter waterCharacter = (WaterCharacter)this.character;
				RadioButton radioButton = (RadioButton)sender;
				if ( rdbSquarePool.Checked ) {
					this.gbxFloorSyle.Enabled = false;
				} else {
					this.gbxFloorSyle.Enabled = true;
				}
				if ( radioButton.Focused ) {
					if ( rdbSquarePool.Checked ) {
						waterCharacter.isRoundPond = false;
					} else {
						waterCharacter.isRoundPond = true;
					}
					((AbstractGraphicWindow)this.graphicWindow).UpdateView();
				}
			}
		}

		/// <summary>
		/// A right click centres the slider at 0 and reuses the Scroll handler, so the object's
		/// visibility becomes 0.
		/// </summary>
		private void trbrWaterFloorVisiblelevel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			if ( this.character != null && this.character is WaterCharacter ) {
				if ( e.Button == MouseButtons.Right ) {
					((TrackBar)sender).Value = 0;
					this.trbrWaterFloorVisiblelevel_Scroll( sender, null);
				}
			}
		}

		/// <summary>
		/// Same right-click reset as the floor slider, written to skyVisibility.
		/// </summary>
		private void trbrWaterSkyVisiblelevel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			if ( this.character != null && this.character is WaterCharacter ) {
				if ( e.Button == MouseButtons.Right ) {
					((TrackBar)sender).Value = 0;
					this.trbrWaterSkyVisiblelevel_Scroll( sender, null );
				}
			}
		}

		/// <summary>
		/// The write-back casts without a type check, so it relies on the water group being shown
		/// only for a WaterCharacter.
		/// </summary>
		private void cbxShowFloor_CheckedChanged(object sender, System.EventArgs e) {
			if ( this.cbxShowFloor.Checked ) {
				this.lblFloorVisible.Enabled = true;
				this.trbrWaterFloorVisiblelevel.Enabled = true;
			} else {
				this.lblFloorVisible.Enabled = false;
				this.trbrWaterFloorVisiblelevel.Enabled = false;
			}
			if ( this.cbxShowFloor.Focused ) {
				( (WaterCharacter)this.character ).showFloor = this.cbxShowFloor.Checked;
				((AbstractGraphicWindow)this.graphicWindow).UpdateView();
			}
		}

		/// <summary>
		/// Same pattern as the floor check box: the sky slider's enabled state always follows, and
		/// the write-back needs focus.
		/// </summary>
		private void cbxShowSky_CheckedChanged(object sender, System.EventArgs e) {
			if ( this.cbxShowSky.Checked ) {
				this.lblSkyVisible.Enabled = true;
				this.trbrWaterSkyVisiblelevel.Enabled = true;
			} else {
				this.lblSkyVisible.Enabled = false;
				this.trbrWaterSkyVisiblelevel.Enabled = false;
			}
			if ( this.cbxShowSky.Focused ) {
				( (WaterCharacter)this.character ).showSky = this.cbxShowSky.Checked;
				((AbstractGraphicWindow)this.graphicWindow).UpdateView();
			}
		}

		/// <summary>
		/// Casts without a type check, like the other water check boxes.
		/// </summary>
		private void cbxCausticVisible_CheckedChanged(object sender, System.EventArgs e) {
			if ( this.cbxCausticVisible.Focused ) {
				( (WaterCharacter)this.character ).showCaustic = this.cbxCausticVisible.Checked;
				((AbstractGraphicWindow)this.graphicWindow).UpdateView();
			}
		}

		/// <summary>
		/// Thickness is the position over the 50-step Maximum, so 15 gives 0.3.
		/// </summary>
		private void trbrLiquidThickness_Scroll(object sender, System.EventArgs e) {
			if ( this.trbrLiquidThickness.Focused ) {
				( (WaterCharacter)this.character ).Thickness = (float)( this.trbrLiquidThickness.Value ) / ( this.trbrLiquidThickness.Maximum );
				((AbstractGraphicWindow)this.graphicWindow).UpdateView();
			}
		}

		/// <summary>
		/// Writes the speed only on a user selection; assigning DataSource and SelectedIndex in
		/// UpdateUI happens without focus.
		/// </summary>
		private void cmbxWaterAnimationSpeed_SelectedIndexChanged(object sender, System.EventArgs e) {
			if ( ((ComboBox)sender).Focused ) {
				this.SetWaterCharacter();
			}
		}

		/// <summary>
		/// Converts the selected index to seconds through the graphic window; unlike the other
		/// water setters, it does not refresh the view.
		/// </summary>
		private void SetWaterCharacter() {
			if ( this.character != null ) {
				( (WaterCharacter)this.character ).standardSecondsPerTimeScale = ((AnimationDesignGraphicWindow)this.graphicWindow).GetSecondsPerTimeScaleFromIndex( this.cmbxWaterAnimationSpeed.SelectedIndex );
			}
		}

		/// <summary>
		/// Flag
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void rdbFixed2PointSide_CheckedChanged(object sender, System.EventArgs e) {
			// A change to any flag radio rewrites the whole flag state through SetFlagCharacter.
			if ( ((RadioButton)sender).Focused && this.character != null ) {
				this.SetFlagCharacter();
			}
		}

		/// <summary>
		/// Ratio = min + (max - min) * v / 200, so position 0 shows the min constant and 200 shows
		/// the max.
		/// </summary>
		private void trbrFlagHeightWidthRation_ValueChanged(object sender, System.EventArgs e) {
			float val = FlagCharacter.minHeightWidthRatio +
				( FlagCharacter.maxHeightWidthRatio - FlagCharacter.minHeightWidthRatio ) * this.trbrFlagHeightWidthRation.Value / this.trbrFlagHeightWidthRation.Maximum;
			this.lblFlagHeightWidthRation.Text = val.ToString( "f2" );
		}

		/// <summary>
		/// Writes back only while the slider has focus, which keeps programmatic value changes from
		/// rebuilding the flag.
		/// </summary>
		private void trbrFlagHeightWidthRation_Scroll(object sender, System.EventArgs e) {
			if ( ((TrackBar)sender).Focused && this.character != null ) {
				this.SetFlagCharacter();
			}
		}

		/// <summary>
		/// Any user speed change also rewrites the whole flag state, not just the speed.
		/// </summary>
		private void cmbxFlagAnimationSpeed_SelectedIndexChanged(object sender, System.EventArgs e) {
			if ( ((ComboBox)sender).Focused ) {
				this.SetFlagCharacter();
			}
		}

		/// <summary>
		/// Copies every flag control into the object, then rebuilds its nodes and springs, so each
		/// single change causes a full rebuild. It casts without a type check and relies on the
		/// flag group being shown only for a FlagCharacter.
		/// </summary>
		private void SetFlagCharacter() {
			if ( this.character != null ) {
				FlagCharacter flagCharacter = (FlagCharacter)this.character;
				flagCharacter.fixedOnSideFlag = this.rdbFixedOnSide.Checked;
				flagCharacter.fixedWholeLineFlag = this.rdbFixedAllSide.Checked;
				flagCharacter.fixedTwoPointFlag = this.rdbFixed2PointSide.Checked;
				flagCharacter.fixedOnePointFlag = this.rdbFixedOnePointSide.Checked;
				flagCharacter.heightWidthRatio =
					FlagCharacter.minHeightWidthRatio +
					(FlagCharacter.maxHeightWidthRatio - FlagCharacter.minHeightWidthRatio) * this.trbrFlagHeightWidthRation.Value / this.trbrFlagHeightWidthRation.Maximum;
				flagCharacter.standardSecondsPerTimeScale = ((AnimationDesignGraphicWindow)this.graphicWindow).GetSecondsPerTimeScaleFromIndex( this.cmbxFlagAnimationSpeed.SelectedIndex );

				flagCharacter.ReCreateFlagNodesAndSprings();
				((AbstractGraphicWindow)this.graphicWindow).UpdateView();
			}
		}

		/// <summary>
		/// Empty hook for subclasses; the designer creates the Apply button disabled.
		/// </summary>
		protected virtual void btnPositionBoneEyeBoneApply_Click(object sender, System.EventArgs e) {
		}

		/// <summary>
		/// Empty hook for subclasses to receive a matrix.
		/// </summary>
		public virtual void SetSpecialFrameEmbededMatrix(SlimDX.Matrix matrix){
		}

		/// <summary>
		/// The constraint order goes to the graphic window rather than to the edited object, and
		/// only on a user click.
		/// </summary>
		private void cbxNainlingConstraintBeforeBinding_CheckedChanged(object sender, System.EventArgs e) {
			if ( ((CheckBox)sender).Focused ) {
				((AnimationDesignGraphicWindow)this.graphicWindow).ChangeCharacterConstraintOrder( this.cbxNainlingConstraintBeforeBinding.Checked );
			}
		}
	}
}
