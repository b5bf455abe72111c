/*
 * Presents UV mapping options and forwards each user action to a public delegate that the owning
 * code assigns. Checking one of the six mapping-mode toggle buttons unchecks the other five, shows
 * the matching option panel and raises onMappingMethodChanged. The five Edit Seams buttons
 * together drive BuildingSeams and onSeamBuildingModeChanged. Action buttons call their delegate
 * with values read from the numeric boxes or the group-name text box, and do nothing when no
 * delegate is set. The texture group combo box is filled by PopulateTextureGroupList and renames
 * an entry in place when it loses focus; most properties just expose radio and checkbox state for
 * the caller to read.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.InteropServices;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign {
	public class UVUnwrapCtrl : UserControl {
		#region declara
		/// <summary>
		/// Each public delegate field is a hook set by the owner; every call site in this class
		/// checks it for null first, so leaving a hook unassigned turns its button into a no-op.
		/// </summary>
		public delegate void OnMappingMethodChanged(bool enabled);
		public OnMappingMethodChanged onMappingMethodChanged;
		public delegate void OnSeamBuildingModeChanged();
		public OnSeamBuildingModeChanged onSeamBuildingModeChanged;
		public delegate void SelectPolygonsByTextureGroupName(string textureGroupName);
		public SelectPolygonsByTextureGroupName selectPolygonsByTextureGroupName;
		public delegate void OnTextureGroupNameChanged(string oldName, string newName);
		public OnTextureGroupNameChanged onTextureGroupNameChanged;
		/// <summary>
		/// The bool returned by createPlanarMap and makeGroup is ignored by this control.
		/// </summary>
		public delegate bool CreatePlanarMap(string textureGroupName);
		public CreatePlanarMap createPlanarMap;
		public delegate void ApplySeams();
		public ApplySeams applySeams;
		public delegate bool MakeGroup(string textureGroupName);
		public MakeGroup makeGroup;
		public delegate void OnMappingDirectionChanged();
		public OnMappingDirectionChanged onMappingDirectionChanged;
		public delegate void ResetMappingObject();
		public ResetMappingObject resetMappingObject;
		public delegate void Unfold();
		public Unfold unfold;
		public delegate void PeltPull(int loop, float weight);
		public PeltPull peltPull;
		public delegate void PeltRelax(int loop, float weight);
		public PeltRelax peltRelax;
		public delegate void PeltRelease(int loop, float weight);
		public PeltRelease peltRelease;
		public delegate void PeltRelaxEdge(int loop, float weight);
		public PeltRelaxEdge peltRelaxEdge;
		public delegate void SimpleUnfold();
		public SimpleUnfold simpleUnfold;
		public delegate void SimpleRelax();
		public SimpleRelax simpleRelax;
		public delegate void OnCtrlClick(object sender, EventArgs e);
		/// <summary>
		/// Both receive the original sender and EventArgs forwarded unchanged from the Grow
		/// Selection and Bake Texture button clicks.
		/// </summary>
		public OnCtrlClick cbxGrowClick, cbxAutoGenClick;

		AnimationDesignForm mainForm;
		/// <summary>
		/// Cast from the main form's window on every access, so it depends on mainForm having been
		/// set in the constructor; only event handlers use it, to redraw all views.
		/// </summary>
		private AnimationDesignGraphicWindow graphicWindow {
			get {
				return (AnimationDesignGraphicWindow)mainForm.graphicWindow;
			}
		}
		private PolygonModControl parent;
		private RadioButton rdbX;
		private RadioButton rdbZ;
		private RadioButton rdbY;
		private CheckBox cbxPlanarMap;
		private RadioButton rdbAveNormals;
		private GroupBox gbxPlanar;
		private CheckBox cbxSelectByTxG;
		private ComboBox cmbxTextureGroup;
		private Label txtTxName;
		private TextBox txtTextureGroupName;
		private CheckBox cbxMakeGroup;
		private Label label1;
		public NumericUpDown nudTileU;
		private Label label2;
		private Label label3;
		public NumericUpDown nudTileV;
		public CheckBox cbxPlanar;
		public CheckBox cbxBox;
		private GroupBox gbxSphereCylinder;
		private GroupBox gbxBox;
		private GroupBox gbxEmpty;
		public CheckBox cbxSphere;
		public CheckBox cbxCylinder;
		private CheckBox cbxApplyBox;
		private RadioButton rdbYGen;
		private RadioButton rdbXGen;
		private RadioButton rdbZGen;
		private CheckBox cbxApplySphereCylinder;
		public CheckBox cbxGrow;
		public CheckBox cbxAutoGen;
		private CheckBox cbxResetMappingObject;
		public CheckBox cbxPelt;
		private GroupBox gbxPelt;
		private CheckBox cbxBuildSeams;
		private CheckBox cbxUnfold;
		private CheckBox cbxPeltPull;
		private CheckBox cbxRelax;
		private CheckBox cbxReleasePullString;
		private CheckBox cbxRelaxEdge;
		private NumericUpDown nudPullLoop;
		private Label label4;
		private Label label5;
		private NumericUpDown nudReleaseLoop;
		private Label label6;
		private NumericUpDown nudRelaxEdgeLoop;
		private Label label7;
		private NumericUpDown nudRelaxAngleLoop;
		private GroupBox gbxPeltFunction;
		private GroupBox gbxSimpleUnfold;
		private CheckBox cbxUnfoldSimpUnfold;
		public CheckBox cbxEditSeamsSimpleUnfold;
		public CheckBox cbxSimpleUnfold;
		private CheckBox cbxEditSeamsBox;
		private CheckBox cbxEditSeamsPlanar;
		private Label label8;
		private NumericUpDown nudPeltWeight;
		private CheckBox cbxKeepOriginalUV;
		private GroupBox gbxPlanarOption;
		private RadioButton rdbView;
		public GroupBox gbxParam;
		private CheckBox cbxApplySeams;
		public CheckBox cbxEditSeamsGeneral;
		private RadioButton rdbIndividual;
		private CheckBox cbxSimpleRelax;
		private CheckBox cbxShowAnimation;
		private RadioButton rdbIslandNormalDir;
		private RadioButton rdbViewDir;
		private System.ComponentModel.Container components;

		/// <summary>
		/// One resetter per numeric box, each built with that box's designer value converted to
		/// float as its baseline.
		/// </summary>
		NudResetter NudResetter_nudTileU;
		NudResetter NudResetter_nudTileV;
		NudResetter NudResetter_nudPullLoop;
		NudResetter NudResetter_nudReleaseLoop;
		NudResetter NudResetter_nudRelaxEdgeLoop;
		NudResetter NudResetter_nudRelaxAngleLoop;
		NudResetter NudResetter_nudPeltWeight;
		#endregion

		#region Rendering
		/// <summary>
		/// True when View Direction Projection is chosen; the other radio in the same group, Island
		/// Normal Projection, is checked by default, so this starts false.
		/// </summary>
		public bool autoUnfoldViewDirection {
			get {
				return this.rdbViewDir.Checked;
			}
		}
		#endregion

		/// <summary>
		/// These five flags each read one radio in Planar Options; Ave Normal is checked by default
		/// and has no flag, so all five are false until the user picks another.
		/// </summary>
		public bool xfacingMapping {
			get {
				return this.rdbX.Checked;
			}
		}
		public bool yfacingMapping {
			get {
				return this.rdbY.Checked;
			}
		}

		public bool zfacingMapping {
			get {
				return this.rdbZ.Checked;
			}
		}

		public bool viewfacingMapping {
			get {
				return this.rdbView.Checked;
			}
		}

		public bool individualFacingMapping {
			get {
				return this.rdbIndividual.Checked;
			}
		}

		public bool ShowAnimation {
			get {
				return cbxShowAnimation.Checked;
			}
		}

		/// <summary>
		/// Maps the hidden X/Y/Z radios to 0, 1 and 2; Y is checked by default, so this starts at
		/// 1, and any state with neither X nor Y checked gives 2.
		/// </summary>
		public int Axis {
			get {
				if(this.rdbXGen.Checked) {
					return 0;
				}
				else if(this.rdbYGen.Checked) {
					return 1;
				}
				else {
					return 2;
				}
			}
		}
		public bool BuildingSeams {
			get {
				// True if any of the five Edit Seams buttons is checked, whichever panel it sits
				// in.
				return cbxBuildSeams.Checked || cbxEditSeamsBox.Checked || cbxEditSeamsPlanar.Checked || cbxEditSeamsSimpleUnfold.Checked || cbxEditSeamsGeneral.Checked;
			}
			set {
				// Setting true changes no checkbox and only raises the notification; setting false
				// clears all five, and each box that was checked also raises
				// onSeamBuildingModeChanged through cbxBuildSeams_CheckedChanged, so the owner can
				// be notified several times.
				if(!value) {
					cbxBuildSeams.Checked = false;
					cbxEditSeamsBox.Checked = false;
					cbxEditSeamsPlanar.Checked = false;
					cbxEditSeamsSimpleUnfold.Checked = false;
					cbxEditSeamsGeneral.Checked = false;
				}
				if(onSeamBuildingModeChanged != null) {
					onSeamBuildingModeChanged();
				}
			}
		}
		public bool KeepOriginalUV {
			get {
				return this.cbxKeepOriginalUV.Checked;
			}
		}
		public UVUnwrapCtrl(AnimationDesignForm mainForm, PolygonModControl parent) {
			// Must run first, because every following line touches controls that it creates.
			InitializeComponent();

			this.mainForm = mainForm;
			this.mainForm.SetShiftFocusControl(this);
			this.parent = parent;
			this.Visible = false;
			// Keeps the designer height but forces the width to 192, and gives the outer group box
			// the same size so it fills the control.
			this.Size = new Size(192, this.Size.Height);
			this.gbxParam.Size = this.Size;
			{
				// Moves every mode panel onto the planar panel's position so they stack in one
				// spot and visibility alone decides which one shows.
				this.gbxEmpty.Location = this.gbxSphereCylinder.Location = this.gbxBox.Location = this.gbxPelt.Location = this.gbxSimpleUnfold.Location = this.gbxPlanar.Location;

				// The combo box events are wired here rather than in InitializeComponent.
				this.cmbxTextureGroup.GotFocus += new System.EventHandler(this.cmbxTextureGroup_GotFocus);
				this.cmbxTextureGroup.LostFocus += new System.EventHandler(this.cmbxTextureGroup_LostFocus);
				this.cmbxTextureGroup.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbxTextureGroup_KeyPress);
				this.cmbxTextureGroup.SelectedIndexChanged += new System.EventHandler(this.cmbxTextureGroup_SelectedIndexChanged);
				new CheckBoxTwin(this.cbxGrow, this.cbxGrow_Click);
				new CheckBoxTwin(this.cbxAutoGen, this.cbxAutoGen_Click);
				new CheckBoxTwin(this.cbxPlanarMap, this.cbxPlanarMap_Click);
				new CheckBoxTwin(this.cbxApplySeams, this.cbxApplySeams_Click);
				new CheckBoxTwin(this.cbxUnfold, this.cbxUnfold_Click);
				new CheckBoxTwin(this.cbxPeltPull, this.cbxPeltPull_Click);
				new CheckBoxTwin(this.cbxReleasePullString, this.cbxReleasePullString_Click);
				new CheckBoxTwin(this.cbxRelaxEdge, this.cbxRelaxEdge_Click);
				new CheckBoxTwin(this.cbxRelax, this.cbxRelax_Click);
				// The Box and Sphere/Cylinder Apply buttons reuse the planar Apply handler, so all
				// three Apply buttons end in createPlanarMap.
				new CheckBoxTwin(this.cbxApplyBox, this.cbxPlanarMap_Click);
				new CheckBoxTwin(this.cbxApplySphereCylinder, this.cbxPlanarMap_Click);
				new CheckBoxTwin(this.cbxResetMappingObject, this.cbxResetMappingObject_Click);
				new CheckBoxTwin(this.cbxUnfoldSimpUnfold, this.cbxUnfoldSimpUnfold_Click);
				new CheckBoxTwin(this.cbxSimpleRelax, this.cbxSimpleRelax_Click);

				CheckBoxTwin.Create(new Control[] { this.cbxPelt, this.cbxPlanar, this.cbxBox, this.cbxSimpleUnfold, this.cbxSphere, this.cbxCylinder });
				CheckBoxTwin.Create(new Control[] { this.cbxEditSeamsBox, this.cbxEditSeamsGeneral, this.cbxEditSeamsPlanar, this.cbxEditSeamsSimpleUnfold, this.cbxBuildSeams });

				// Resetters read each box's current Value, so they must be created after
				// InitializeComponent has set the designer values.
				NudResetter_nudTileU = new NudResetter(this.nudTileU, (float)this.nudTileU.Value, null);
				NudResetter_nudTileV = new NudResetter(this.nudTileV, (float)this.nudTileV.Value, null);
				NudResetter_nudPullLoop = new NudResetter(this.nudPullLoop, (float)this.nudPullLoop.Value, null);
				NudResetter_nudReleaseLoop = new NudResetter(this.nudReleaseLoop, (float)this.nudReleaseLoop.Value, null);
				NudResetter_nudRelaxEdgeLoop = new NudResetter(this.nudRelaxEdgeLoop, (float)this.nudRelaxEdgeLoop.Value, null);
				NudResetter_nudRelaxAngleLoop = new NudResetter(this.nudRelaxAngleLoop, (float)this.nudRelaxAngleLoop.Value, null);
				NudResetter_nudPeltWeight = new NudResetter(this.nudPeltWeight, (float)this.nudPeltWeight.Value, null);
			}
		}

		/// <summary>
		/// Disposes the designer container only on an explicit dispose, then lets the base class
		/// release the child controls.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout: only gbxEmpty starts visible among the mode panels, the pelt function
		/// group starts disabled until EnableDisablePeltFuctions(true), and the group-name and axis
		/// controls stay hidden.
		/// </summary>
		private void InitializeComponent() {
			this.gbxParam = new System.Windows.Forms.GroupBox();
			this.gbxSimpleUnfold = new System.Windows.Forms.GroupBox();
			this.rdbIslandNormalDir = new System.Windows.Forms.RadioButton();
			this.rdbViewDir = new System.Windows.Forms.RadioButton();
			this.cbxShowAnimation = new System.Windows.Forms.CheckBox();
			this.cbxSimpleRelax = new System.Windows.Forms.CheckBox();
			this.cbxEditSeamsSimpleUnfold = new System.Windows.Forms.CheckBox();
			this.cbxUnfoldSimpUnfold = new System.Windows.Forms.CheckBox();
			this.cbxSimpleUnfold = new System.Windows.Forms.CheckBox();
			this.gbxPelt = new System.Windows.Forms.GroupBox();
			this.cbxUnfold = new System.Windows.Forms.CheckBox();
			this.cbxBuildSeams = new System.Windows.Forms.CheckBox();
			this.gbxPeltFunction = new System.Windows.Forms.GroupBox();
			this.nudPeltWeight = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.nudRelaxAngleLoop = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.cbxRelaxEdge = new System.Windows.Forms.CheckBox();
			this.cbxPeltPull = new System.Windows.Forms.CheckBox();
			this.cbxRelax = new System.Windows.Forms.CheckBox();
			this.cbxReleasePullString = new System.Windows.Forms.CheckBox();
			this.nudPullLoop = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.nudReleaseLoop = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.nudRelaxEdgeLoop = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.cbxPelt = new System.Windows.Forms.CheckBox();
			this.cbxAutoGen = new System.Windows.Forms.CheckBox();
			this.cbxGrow = new System.Windows.Forms.CheckBox();
			this.gbxEmpty = new System.Windows.Forms.GroupBox();
			this.cbxApplySeams = new System.Windows.Forms.CheckBox();
			this.cbxEditSeamsGeneral = new System.Windows.Forms.CheckBox();
			this.gbxBox = new System.Windows.Forms.GroupBox();
			this.cbxApplyBox = new System.Windows.Forms.CheckBox();
			this.gbxSphereCylinder = new System.Windows.Forms.GroupBox();
			this.cbxEditSeamsBox = new System.Windows.Forms.CheckBox();
			this.cbxResetMappingObject = new System.Windows.Forms.CheckBox();
			this.cbxApplySphereCylinder = new System.Windows.Forms.CheckBox();
			this.cbxBox = new System.Windows.Forms.CheckBox();
			this.cbxCylinder = new System.Windows.Forms.CheckBox();
			this.cbxSphere = new System.Windows.Forms.CheckBox();
			this.cmbxTextureGroup = new System.Windows.Forms.ComboBox();
			this.cbxPlanar = new System.Windows.Forms.CheckBox();
			this.cbxSelectByTxG = new System.Windows.Forms.CheckBox();
			this.gbxPlanar = new System.Windows.Forms.GroupBox();
			this.cbxKeepOriginalUV = new System.Windows.Forms.CheckBox();
			this.cbxEditSeamsPlanar = new System.Windows.Forms.CheckBox();
			this.cbxPlanarMap = new System.Windows.Forms.CheckBox();
			this.gbxPlanarOption = new System.Windows.Forms.GroupBox();
			this.rdbIndividual = new System.Windows.Forms.RadioButton();
			this.rdbView = new System.Windows.Forms.RadioButton();
			this.rdbZ = new System.Windows.Forms.RadioButton();
			this.rdbX = new System.Windows.Forms.RadioButton();
			this.rdbAveNormals = new System.Windows.Forms.RadioButton();
			this.rdbY = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.nudTileU = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.nudTileV = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.cbxMakeGroup = new System.Windows.Forms.CheckBox();
			this.txtTxName = new System.Windows.Forms.Label();
			this.txtTextureGroupName = new System.Windows.Forms.TextBox();
			this.rdbZGen = new System.Windows.Forms.RadioButton();
			this.rdbXGen = new System.Windows.Forms.RadioButton();
			this.rdbYGen = new System.Windows.Forms.RadioButton();
			this.gbxParam.SuspendLayout();
			this.gbxSimpleUnfold.SuspendLayout();
			this.gbxPelt.SuspendLayout();
			this.gbxPeltFunction.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPeltWeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudRelaxAngleLoop)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPullLoop)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudReleaseLoop)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudRelaxEdgeLoop)).BeginInit();
			this.gbxEmpty.SuspendLayout();
			this.gbxBox.SuspendLayout();
			this.gbxSphereCylinder.SuspendLayout();
			this.gbxPlanar.SuspendLayout();
			this.gbxPlanarOption.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTileU)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTileV)).BeginInit();
			this.SuspendLayout();
			// 
			// gbxParam
			// 
			this.gbxParam.Controls.Add(this.gbxSimpleUnfold);
			this.gbxParam.Controls.Add(this.cbxSimpleUnfold);
			this.gbxParam.Controls.Add(this.gbxPelt);
			this.gbxParam.Controls.Add(this.cbxPelt);
			this.gbxParam.Controls.Add(this.cbxAutoGen);
			this.gbxParam.Controls.Add(this.cbxGrow);
			this.gbxParam.Controls.Add(this.gbxEmpty);
			this.gbxParam.Controls.Add(this.gbxBox);
			this.gbxParam.Controls.Add(this.gbxSphereCylinder);
			this.gbxParam.Controls.Add(this.cbxBox);
			this.gbxParam.Controls.Add(this.cbxCylinder);
			this.gbxParam.Controls.Add(this.cbxSphere);
			this.gbxParam.Controls.Add(this.cmbxTextureGroup);
			this.gbxParam.Controls.Add(this.cbxPlanar);
			this.gbxParam.Controls.Add(this.cbxSelectByTxG);
			this.gbxParam.Controls.Add(this.gbxPlanar);
			this.gbxParam.Controls.Add(this.cbxMakeGroup);
			this.gbxParam.Controls.Add(this.txtTxName);
			this.gbxParam.Controls.Add(this.txtTextureGroupName);
			this.gbxParam.Controls.Add(this.rdbZGen);
			this.gbxParam.Controls.Add(this.rdbXGen);
			this.gbxParam.Controls.Add(this.rdbYGen);
			this.gbxParam.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbxParam.Location = new System.Drawing.Point(0, 0);
			this.gbxParam.Name = "gbxParam";
			this.gbxParam.Size = new System.Drawing.Size(961, 257);
			this.gbxParam.TabIndex = 116;
			this.gbxParam.TabStop = false;
			// 
			// gbxSimpleUnfold
			// 
			this.gbxSimpleUnfold.Controls.Add(this.rdbIslandNormalDir);
			this.gbxSimpleUnfold.Controls.Add(this.rdbViewDir);
			this.gbxSimpleUnfold.Controls.Add(this.cbxShowAnimation);
			this.gbxSimpleUnfold.Controls.Add(this.cbxSimpleRelax);
			this.gbxSimpleUnfold.Controls.Add(this.cbxEditSeamsSimpleUnfold);
			this.gbxSimpleUnfold.Controls.Add(this.cbxUnfoldSimpUnfold);
			this.gbxSimpleUnfold.Location = new System.Drawing.Point(704, 83);
			this.gbxSimpleUnfold.Name = "gbxSimpleUnfold";
			this.gbxSimpleUnfold.Size = new System.Drawing.Size(186, 141);
			this.gbxSimpleUnfold.TabIndex = 169;
			this.gbxSimpleUnfold.TabStop = false;
			this.gbxSimpleUnfold.Visible = false;
			// 
			// rdbIslandNormalDir
			// 
			this.rdbIslandNormalDir.AutoSize = true;
			this.rdbIslandNormalDir.Checked = true;
			this.rdbIslandNormalDir.Location = new System.Drawing.Point(17, 60);
			this.rdbIslandNormalDir.Name = "rdbIslandNormalDir";
			this.rdbIslandNormalDir.Size = new System.Drawing.Size(139, 17);
			this.rdbIslandNormalDir.TabIndex = 166;
			this.rdbIslandNormalDir.TabStop = true;
			this.rdbIslandNormalDir.Text = "Island Normal Projection";
			// 
			// rdbViewDir
			// 
			this.rdbViewDir.AutoSize = true;
			this.rdbViewDir.Location = new System.Drawing.Point(17, 41);
			this.rdbViewDir.Name = "rdbViewDir";
			this.rdbViewDir.Size = new System.Drawing.Size(143, 17);
			this.rdbViewDir.TabIndex = 165;
			this.rdbViewDir.Text = "View Direction Projection";
			// 
			// cbxShowAnimation
			// 
			this.cbxShowAnimation.Checked = true;
			this.cbxShowAnimation.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxShowAnimation.Location = new System.Drawing.Point(17, 13);
			this.cbxShowAnimation.Name = "cbxShowAnimation";
			this.cbxShowAnimation.Size = new System.Drawing.Size(104, 20);
			this.cbxShowAnimation.TabIndex = 164;
			this.cbxShowAnimation.Text = "Show animation";
			// 
			// cbxSimpleRelax
			// 
			this.cbxSimpleRelax.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxSimpleRelax.AutoCheck = false;
			this.cbxSimpleRelax.Location = new System.Drawing.Point(17, 112);
			this.cbxSimpleRelax.Name = "cbxSimpleRelax";
			this.cbxSimpleRelax.Size = new System.Drawing.Size(153, 20);
			this.cbxSimpleRelax.TabIndex = 156;
			this.cbxSimpleRelax.Text = "Relax From Existing UVs";
			this.cbxSimpleRelax.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxSimpleRelax.Click += new System.EventHandler(this.cbxSimpleRelax_Click);
			// 
			// cbxEditSeamsSimpleUnfold
			// 
			this.cbxEditSeamsSimpleUnfold.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxEditSeamsSimpleUnfold.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxEditSeamsSimpleUnfold.Location = new System.Drawing.Point(104, 8);
			this.cbxEditSeamsSimpleUnfold.Name = "cbxEditSeamsSimpleUnfold";
			this.cbxEditSeamsSimpleUnfold.Size = new System.Drawing.Size(77, 20);
			this.cbxEditSeamsSimpleUnfold.TabIndex = 155;
			this.cbxEditSeamsSimpleUnfold.Text = "Edit Seams";
			this.cbxEditSeamsSimpleUnfold.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxEditSeamsSimpleUnfold.Visible = false;
			this.cbxEditSeamsSimpleUnfold.CheckedChanged += new System.EventHandler(this.cbxBuildSeams_CheckedChanged);
			// 
			// cbxUnfoldSimpUnfold
			// 
			this.cbxUnfoldSimpUnfold.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxUnfoldSimpUnfold.AutoCheck = false;
			this.cbxUnfoldSimpUnfold.Location = new System.Drawing.Point(17, 81);
			this.cbxUnfoldSimpUnfold.Name = "cbxUnfoldSimpUnfold";
			this.cbxUnfoldSimpUnfold.Size = new System.Drawing.Size(153, 20);
			this.cbxUnfoldSimpUnfold.TabIndex = 152;
			this.cbxUnfoldSimpUnfold.Text = "Project Unwrap";
			this.cbxUnfoldSimpUnfold.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxUnfoldSimpUnfold.Click += new System.EventHandler(this.cbxUnfoldSimpUnfold_Click);
			// 
			// cbxSimpleUnfold
			// 
			this.cbxSimpleUnfold.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxSimpleUnfold.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxSimpleUnfold.Location = new System.Drawing.Point(98, 53);
			this.cbxSimpleUnfold.Name = "cbxSimpleUnfold";
			this.cbxSimpleUnfold.Size = new System.Drawing.Size(86, 20);
			this.cbxSimpleUnfold.TabIndex = 168;
			this.cbxSimpleUnfold.Text = "Simple Unfold";
			this.cbxSimpleUnfold.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxSimpleUnfold.CheckedChanged += new System.EventHandler(this.cbxPlanar_CheckedChanged);
			// 
			// gbxPelt
			// 
			this.gbxPelt.Controls.Add(this.cbxUnfold);
			this.gbxPelt.Controls.Add(this.cbxBuildSeams);
			this.gbxPelt.Controls.Add(this.gbxPeltFunction);
			this.gbxPelt.Location = new System.Drawing.Point(512, 30);
			this.gbxPelt.Name = "gbxPelt";
			this.gbxPelt.Size = new System.Drawing.Size(186, 141);
			this.gbxPelt.TabIndex = 167;
			this.gbxPelt.TabStop = false;
			this.gbxPelt.Visible = false;
			// 
			// cbxUnfold
			// 
			this.cbxUnfold.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxUnfold.AutoCheck = false;
			this.cbxUnfold.Location = new System.Drawing.Point(12, 9);
			this.cbxUnfold.Name = "cbxUnfold";
			this.cbxUnfold.Size = new System.Drawing.Size(75, 20);
			this.cbxUnfold.TabIndex = 155;
			this.cbxUnfold.Text = "Unfold";
			this.cbxUnfold.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxUnfold.Click += new System.EventHandler(this.cbxUnfold_Click);
			// 
			// cbxBuildSeams
			// 
			this.cbxBuildSeams.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxBuildSeams.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxBuildSeams.Location = new System.Drawing.Point(104, 9);
			this.cbxBuildSeams.Name = "cbxBuildSeams";
			this.cbxBuildSeams.Size = new System.Drawing.Size(77, 20);
			this.cbxBuildSeams.TabIndex = 154;
			this.cbxBuildSeams.Text = "Edit Seams";
			this.cbxBuildSeams.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxBuildSeams.Visible = false;
			this.cbxBuildSeams.CheckedChanged += new System.EventHandler(this.cbxBuildSeams_CheckedChanged);
			// 
			// gbxPeltFunction
			// 
			this.gbxPeltFunction.Controls.Add(this.nudPeltWeight);
			this.gbxPeltFunction.Controls.Add(this.label8);
			this.gbxPeltFunction.Controls.Add(this.nudRelaxAngleLoop);
			this.gbxPeltFunction.Controls.Add(this.label7);
			this.gbxPeltFunction.Controls.Add(this.cbxRelaxEdge);
			this.gbxPeltFunction.Controls.Add(this.cbxPeltPull);
			this.gbxPeltFunction.Controls.Add(this.cbxRelax);
			this.gbxPeltFunction.Controls.Add(this.cbxReleasePullString);
			this.gbxPeltFunction.Controls.Add(this.nudPullLoop);
			this.gbxPeltFunction.Controls.Add(this.label4);
			this.gbxPeltFunction.Controls.Add(this.nudReleaseLoop);
			this.gbxPeltFunction.Controls.Add(this.label5);
			this.gbxPeltFunction.Controls.Add(this.nudRelaxEdgeLoop);
			this.gbxPeltFunction.Controls.Add(this.label6);
			this.gbxPeltFunction.Enabled = false;
			this.gbxPeltFunction.Location = new System.Drawing.Point(4, 26);
			this.gbxPeltFunction.Name = "gbxPeltFunction";
			this.gbxPeltFunction.Size = new System.Drawing.Size(178, 112);
			this.gbxPeltFunction.TabIndex = 117;
			this.gbxPeltFunction.TabStop = false;
			// 
			// nudPeltWeight
			// 
			this.nudPeltWeight.DecimalPlaces = 3;
			this.nudPeltWeight.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			this.nudPeltWeight.Location = new System.Drawing.Point(95, 90);
			this.nudPeltWeight.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudPeltWeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
			this.nudPeltWeight.Name = "nudPeltWeight";
			this.nudPeltWeight.Size = new System.Drawing.Size(53, 20);
			this.nudPeltWeight.TabIndex = 168;
			this.nudPeltWeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(24, 92);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(56, 16);
			this.label8.TabIndex = 167;
			this.label8.Text = "Strength";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudRelaxAngleLoop
			// 
			this.nudRelaxAngleLoop.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudRelaxAngleLoop.Location = new System.Drawing.Point(122, 68);
			this.nudRelaxAngleLoop.Maximum = new decimal(new int[] {
            90000,
            0,
            0,
            0});
			this.nudRelaxAngleLoop.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudRelaxAngleLoop.Name = "nudRelaxAngleLoop";
			this.nudRelaxAngleLoop.Size = new System.Drawing.Size(51, 20);
			this.nudRelaxAngleLoop.TabIndex = 165;
			this.nudRelaxAngleLoop.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(84, 68);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(32, 16);
			this.label7.TabIndex = 166;
			this.label7.Text = "Loop";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbxRelaxEdge
			// 
			this.cbxRelaxEdge.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxRelaxEdge.AutoCheck = false;
			this.cbxRelaxEdge.Location = new System.Drawing.Point(4, 48);
			this.cbxRelaxEdge.Name = "cbxRelaxEdge";
			this.cbxRelaxEdge.Size = new System.Drawing.Size(79, 20);
			this.cbxRelaxEdge.TabIndex = 153;
			this.cbxRelaxEdge.Text = "Edge Relax";
			this.cbxRelaxEdge.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxRelaxEdge.Click += new System.EventHandler(this.cbxRelaxEdge_Click);
			// 
			// cbxPeltPull
			// 
			this.cbxPeltPull.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxPeltPull.AutoCheck = false;
			this.cbxPeltPull.Location = new System.Drawing.Point(4, 8);
			this.cbxPeltPull.Name = "cbxPeltPull";
			this.cbxPeltPull.Size = new System.Drawing.Size(79, 20);
			this.cbxPeltPull.TabIndex = 156;
			this.cbxPeltPull.Text = "Pull";
			this.cbxPeltPull.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxPeltPull.Click += new System.EventHandler(this.cbxPeltPull_Click);
			// 
			// cbxRelax
			// 
			this.cbxRelax.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxRelax.AutoCheck = false;
			this.cbxRelax.Location = new System.Drawing.Point(4, 68);
			this.cbxRelax.Name = "cbxRelax";
			this.cbxRelax.Size = new System.Drawing.Size(79, 20);
			this.cbxRelax.TabIndex = 157;
			this.cbxRelax.Text = "Face Relax";
			this.cbxRelax.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxRelax.Click += new System.EventHandler(this.cbxRelax_Click);
			// 
			// cbxReleasePullString
			// 
			this.cbxReleasePullString.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxReleasePullString.AutoCheck = false;
			this.cbxReleasePullString.Location = new System.Drawing.Point(4, 28);
			this.cbxReleasePullString.Name = "cbxReleasePullString";
			this.cbxReleasePullString.Size = new System.Drawing.Size(79, 20);
			this.cbxReleasePullString.TabIndex = 158;
			this.cbxReleasePullString.Text = "Release";
			this.cbxReleasePullString.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxReleasePullString.Click += new System.EventHandler(this.cbxReleasePullString_Click);
			// 
			// nudPullLoop
			// 
			this.nudPullLoop.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudPullLoop.Location = new System.Drawing.Point(122, 8);
			this.nudPullLoop.Maximum = new decimal(new int[] {
            90000,
            0,
            0,
            0});
			this.nudPullLoop.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudPullLoop.Name = "nudPullLoop";
			this.nudPullLoop.Size = new System.Drawing.Size(51, 20);
			this.nudPullLoop.TabIndex = 159;
			this.nudPullLoop.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(84, 8);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(32, 16);
			this.label4.TabIndex = 160;
			this.label4.Text = "Loop";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudReleaseLoop
			// 
			this.nudReleaseLoop.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudReleaseLoop.Location = new System.Drawing.Point(122, 28);
			this.nudReleaseLoop.Maximum = new decimal(new int[] {
            90000,
            0,
            0,
            0});
			this.nudReleaseLoop.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudReleaseLoop.Name = "nudReleaseLoop";
			this.nudReleaseLoop.Size = new System.Drawing.Size(51, 20);
			this.nudReleaseLoop.TabIndex = 161;
			this.nudReleaseLoop.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(84, 28);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(32, 16);
			this.label5.TabIndex = 162;
			this.label5.Text = "Loop";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudRelaxEdgeLoop
			// 
			this.nudRelaxEdgeLoop.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudRelaxEdgeLoop.Location = new System.Drawing.Point(122, 48);
			this.nudRelaxEdgeLoop.Maximum = new decimal(new int[] {
            90000,
            0,
            0,
            0});
			this.nudRelaxEdgeLoop.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudRelaxEdgeLoop.Name = "nudRelaxEdgeLoop";
			this.nudRelaxEdgeLoop.Size = new System.Drawing.Size(51, 20);
			this.nudRelaxEdgeLoop.TabIndex = 163;
			this.nudRelaxEdgeLoop.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(84, 48);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(32, 16);
			this.label6.TabIndex = 164;
			this.label6.Text = "Loop";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbxPelt
			// 
			this.cbxPelt.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxPelt.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxPelt.Location = new System.Drawing.Point(8, 53);
			this.cbxPelt.Name = "cbxPelt";
			this.cbxPelt.Size = new System.Drawing.Size(86, 20);
			this.cbxPelt.TabIndex = 166;
			this.cbxPelt.Text = "Pelt";
			this.cbxPelt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxPelt.CheckedChanged += new System.EventHandler(this.cbxPlanar_CheckedChanged);
			// 
			// cbxAutoGen
			// 
			this.cbxAutoGen.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxAutoGen.AutoCheck = false;
			this.cbxAutoGen.Location = new System.Drawing.Point(96, 11);
			this.cbxAutoGen.Name = "cbxAutoGen";
			this.cbxAutoGen.Size = new System.Drawing.Size(92, 20);
			this.cbxAutoGen.TabIndex = 165;
			this.cbxAutoGen.Text = "Bake Texture";
			this.cbxAutoGen.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxAutoGen.Click += new System.EventHandler(this.cbxAutoGen_Click);
			// 
			// cbxGrow
			// 
			this.cbxGrow.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxGrow.AutoCheck = false;
			this.cbxGrow.Location = new System.Drawing.Point(3, 11);
			this.cbxGrow.Name = "cbxGrow";
			this.cbxGrow.Size = new System.Drawing.Size(92, 20);
			this.cbxGrow.TabIndex = 164;
			this.cbxGrow.Text = "Grow Selection";
			this.cbxGrow.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxGrow.Click += new System.EventHandler(this.cbxGrow_Click);
			// 
			// gbxEmpty
			// 
			this.gbxEmpty.Controls.Add(this.cbxApplySeams);
			this.gbxEmpty.Controls.Add(this.cbxEditSeamsGeneral);
			this.gbxEmpty.Location = new System.Drawing.Point(195, 72);
			this.gbxEmpty.Name = "gbxEmpty";
			this.gbxEmpty.Size = new System.Drawing.Size(186, 141);
			this.gbxEmpty.TabIndex = 163;
			this.gbxEmpty.TabStop = false;
			// 
			// cbxApplySeams
			// 
			this.cbxApplySeams.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxApplySeams.AutoCheck = false;
			this.cbxApplySeams.Location = new System.Drawing.Point(54, 80);
			this.cbxApplySeams.Name = "cbxApplySeams";
			this.cbxApplySeams.Size = new System.Drawing.Size(77, 20);
			this.cbxApplySeams.TabIndex = 156;
			this.cbxApplySeams.Text = "Apply";
			this.cbxApplySeams.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxApplySeams.Click += new System.EventHandler(this.cbxApplySeams_Click);
			// 
			// cbxEditSeamsGeneral
			// 
			this.cbxEditSeamsGeneral.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxEditSeamsGeneral.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxEditSeamsGeneral.Location = new System.Drawing.Point(54, 36);
			this.cbxEditSeamsGeneral.Name = "cbxEditSeamsGeneral";
			this.cbxEditSeamsGeneral.Size = new System.Drawing.Size(77, 20);
			this.cbxEditSeamsGeneral.TabIndex = 155;
			this.cbxEditSeamsGeneral.Text = "Edit Seams";
			this.cbxEditSeamsGeneral.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxEditSeamsGeneral.CheckedChanged += new System.EventHandler(this.cbxBuildSeams_CheckedChanged);
			// 
			// gbxBox
			// 
			this.gbxBox.Controls.Add(this.cbxApplyBox);
			this.gbxBox.Location = new System.Drawing.Point(415, 139);
			this.gbxBox.Name = "gbxBox";
			this.gbxBox.Size = new System.Drawing.Size(186, 141);
			this.gbxBox.TabIndex = 162;
			this.gbxBox.TabStop = false;
			this.gbxBox.Visible = false;
			// 
			// cbxApplyBox
			// 
			this.cbxApplyBox.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxApplyBox.AutoCheck = false;
			this.cbxApplyBox.Location = new System.Drawing.Point(56, 56);
			this.cbxApplyBox.Name = "cbxApplyBox";
			this.cbxApplyBox.Size = new System.Drawing.Size(75, 20);
			this.cbxApplyBox.TabIndex = 153;
			this.cbxApplyBox.Text = "Apply";
			this.cbxApplyBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxApplyBox.Click += new System.EventHandler(this.cbxPlanarMap_Click);
			// 
			// gbxSphereCylinder
			// 
			this.gbxSphereCylinder.Controls.Add(this.cbxEditSeamsBox);
			this.gbxSphereCylinder.Controls.Add(this.cbxResetMappingObject);
			this.gbxSphereCylinder.Controls.Add(this.cbxApplySphereCylinder);
			this.gbxSphereCylinder.Location = new System.Drawing.Point(372, 67);
			this.gbxSphereCylinder.Name = "gbxSphereCylinder";
			this.gbxSphereCylinder.Size = new System.Drawing.Size(186, 141);
			this.gbxSphereCylinder.TabIndex = 161;
			this.gbxSphereCylinder.TabStop = false;
			this.gbxSphereCylinder.Visible = false;
			// 
			// cbxEditSeamsBox
			// 
			this.cbxEditSeamsBox.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxEditSeamsBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxEditSeamsBox.Location = new System.Drawing.Point(104, 8);
			this.cbxEditSeamsBox.Name = "cbxEditSeamsBox";
			this.cbxEditSeamsBox.Size = new System.Drawing.Size(77, 20);
			this.cbxEditSeamsBox.TabIndex = 156;
			this.cbxEditSeamsBox.Text = "Edit Seams";
			this.cbxEditSeamsBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxEditSeamsBox.Visible = false;
			this.cbxEditSeamsBox.CheckedChanged += new System.EventHandler(this.cbxBuildSeams_CheckedChanged);
			// 
			// cbxResetMappingObject
			// 
			this.cbxResetMappingObject.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxResetMappingObject.AutoCheck = false;
			this.cbxResetMappingObject.Location = new System.Drawing.Point(24, 88);
			this.cbxResetMappingObject.Name = "cbxResetMappingObject";
			this.cbxResetMappingObject.Size = new System.Drawing.Size(136, 20);
			this.cbxResetMappingObject.TabIndex = 153;
			this.cbxResetMappingObject.Text = "Reset Mapping Object";
			this.cbxResetMappingObject.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxResetMappingObject.Click += new System.EventHandler(this.cbxResetMappingObject_Click);
			// 
			// cbxApplySphereCylinder
			// 
			this.cbxApplySphereCylinder.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxApplySphereCylinder.AutoCheck = false;
			this.cbxApplySphereCylinder.Location = new System.Drawing.Point(56, 56);
			this.cbxApplySphereCylinder.Name = "cbxApplySphereCylinder";
			this.cbxApplySphereCylinder.Size = new System.Drawing.Size(75, 20);
			this.cbxApplySphereCylinder.TabIndex = 152;
			this.cbxApplySphereCylinder.Text = "Apply";
			this.cbxApplySphereCylinder.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxApplySphereCylinder.Click += new System.EventHandler(this.cbxPlanarMap_Click);
			// 
			// cbxBox
			// 
			this.cbxBox.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxBox.Location = new System.Drawing.Point(8, 91);
			this.cbxBox.Name = "cbxBox";
			this.cbxBox.Size = new System.Drawing.Size(86, 20);
			this.cbxBox.TabIndex = 160;
			this.cbxBox.Text = "Box Map";
			this.cbxBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxBox.CheckedChanged += new System.EventHandler(this.cbxPlanar_CheckedChanged);
			// 
			// cbxCylinder
			// 
			this.cbxCylinder.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxCylinder.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxCylinder.Location = new System.Drawing.Point(98, 91);
			this.cbxCylinder.Name = "cbxCylinder";
			this.cbxCylinder.Size = new System.Drawing.Size(86, 20);
			this.cbxCylinder.TabIndex = 159;
			this.cbxCylinder.Text = "Cylinder Map";
			this.cbxCylinder.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxCylinder.CheckedChanged += new System.EventHandler(this.cbxPlanar_CheckedChanged);
			// 
			// cbxSphere
			// 
			this.cbxSphere.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxSphere.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxSphere.Location = new System.Drawing.Point(98, 72);
			this.cbxSphere.Name = "cbxSphere";
			this.cbxSphere.Size = new System.Drawing.Size(86, 20);
			this.cbxSphere.TabIndex = 158;
			this.cbxSphere.Text = "Sphere Map";
			this.cbxSphere.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxSphere.CheckedChanged += new System.EventHandler(this.cbxPlanar_CheckedChanged);
			// 
			// cmbxTextureGroup
			// 
			this.cmbxTextureGroup.Location = new System.Drawing.Point(168, 11);
			this.cmbxTextureGroup.Name = "cmbxTextureGroup";
			this.cmbxTextureGroup.Size = new System.Drawing.Size(32, 21);
			this.cmbxTextureGroup.TabIndex = 157;
			this.cmbxTextureGroup.Visible = false;
			// 
			// cbxPlanar
			// 
			this.cbxPlanar.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxPlanar.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxPlanar.Location = new System.Drawing.Point(8, 72);
			this.cbxPlanar.Name = "cbxPlanar";
			this.cbxPlanar.Size = new System.Drawing.Size(86, 20);
			this.cbxPlanar.TabIndex = 156;
			this.cbxPlanar.Text = "Planar Map";
			this.cbxPlanar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxPlanar.CheckedChanged += new System.EventHandler(this.cbxPlanar_CheckedChanged);
			// 
			// cbxSelectByTxG
			// 
			this.cbxSelectByTxG.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxSelectByTxG.AutoCheck = false;
			this.cbxSelectByTxG.Location = new System.Drawing.Point(168, 35);
			this.cbxSelectByTxG.Name = "cbxSelectByTxG";
			this.cbxSelectByTxG.Size = new System.Drawing.Size(40, 20);
			this.cbxSelectByTxG.TabIndex = 155;
			this.cbxSelectByTxG.Text = "Select By Texture Group";
			this.cbxSelectByTxG.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxSelectByTxG.Visible = false;
			this.cbxSelectByTxG.Click += new System.EventHandler(this.cbxSelectByTxG_Click);
			// 
			// gbxPlanar
			// 
			this.gbxPlanar.Controls.Add(this.cbxKeepOriginalUV);
			this.gbxPlanar.Controls.Add(this.cbxEditSeamsPlanar);
			this.gbxPlanar.Controls.Add(this.cbxPlanarMap);
			this.gbxPlanar.Controls.Add(this.gbxPlanarOption);
			this.gbxPlanar.Location = new System.Drawing.Point(3, 112);
			this.gbxPlanar.Name = "gbxPlanar";
			this.gbxPlanar.Size = new System.Drawing.Size(186, 141);
			this.gbxPlanar.TabIndex = 154;
			this.gbxPlanar.TabStop = false;
			this.gbxPlanar.Visible = false;
			// 
			// cbxKeepOriginalUV
			// 
			this.cbxKeepOriginalUV.Location = new System.Drawing.Point(50, 31);
			this.cbxKeepOriginalUV.Name = "cbxKeepOriginalUV";
			this.cbxKeepOriginalUV.Size = new System.Drawing.Size(104, 20);
			this.cbxKeepOriginalUV.TabIndex = 163;
			this.cbxKeepOriginalUV.Text = "Keep original uv";
			this.cbxKeepOriginalUV.Visible = false;
			this.cbxKeepOriginalUV.CheckedChanged += new System.EventHandler(this.cbxKeepOriginalUV_CheckedChanged);
			// 
			// cbxEditSeamsPlanar
			// 
			this.cbxEditSeamsPlanar.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxEditSeamsPlanar.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxEditSeamsPlanar.Location = new System.Drawing.Point(105, 8);
			this.cbxEditSeamsPlanar.Name = "cbxEditSeamsPlanar";
			this.cbxEditSeamsPlanar.Size = new System.Drawing.Size(77, 20);
			this.cbxEditSeamsPlanar.TabIndex = 162;
			this.cbxEditSeamsPlanar.Text = "Edit Seams";
			this.cbxEditSeamsPlanar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxEditSeamsPlanar.Visible = false;
			this.cbxEditSeamsPlanar.CheckedChanged += new System.EventHandler(this.cbxBuildSeams_CheckedChanged);
			// 
			// cbxPlanarMap
			// 
			this.cbxPlanarMap.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxPlanarMap.AutoCheck = false;
			this.cbxPlanarMap.Location = new System.Drawing.Point(14, 8);
			this.cbxPlanarMap.Name = "cbxPlanarMap";
			this.cbxPlanarMap.Size = new System.Drawing.Size(75, 20);
			this.cbxPlanarMap.TabIndex = 152;
			this.cbxPlanarMap.Text = "Apply";
			this.cbxPlanarMap.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxPlanarMap.Click += new System.EventHandler(this.cbxPlanarMap_Click);
			// 
			// gbxPlanarOption
			// 
			this.gbxPlanarOption.Controls.Add(this.rdbIndividual);
			this.gbxPlanarOption.Controls.Add(this.rdbView);
			this.gbxPlanarOption.Controls.Add(this.rdbZ);
			this.gbxPlanarOption.Controls.Add(this.rdbX);
			this.gbxPlanarOption.Controls.Add(this.rdbAveNormals);
			this.gbxPlanarOption.Controls.Add(this.rdbY);
			this.gbxPlanarOption.Controls.Add(this.label1);
			this.gbxPlanarOption.Controls.Add(this.nudTileU);
			this.gbxPlanarOption.Controls.Add(this.label2);
			this.gbxPlanarOption.Controls.Add(this.nudTileV);
			this.gbxPlanarOption.Controls.Add(this.label3);
			this.gbxPlanarOption.Location = new System.Drawing.Point(4, 51);
			this.gbxPlanarOption.Name = "gbxPlanarOption";
			this.gbxPlanarOption.Size = new System.Drawing.Size(178, 88);
			this.gbxPlanarOption.TabIndex = 170;
			this.gbxPlanarOption.TabStop = false;
			this.gbxPlanarOption.Text = "Planar Options";
			// 
			// rdbIndividual
			// 
			this.rdbIndividual.Location = new System.Drawing.Point(97, 40);
			this.rdbIndividual.Name = "rdbIndividual";
			this.rdbIndividual.Size = new System.Drawing.Size(88, 21);
			this.rdbIndividual.TabIndex = 163;
			this.rdbIndividual.Text = "Individual";
			// 
			// rdbView
			// 
			this.rdbView.Location = new System.Drawing.Point(115, 22);
			this.rdbView.Name = "rdbView";
			this.rdbView.Size = new System.Drawing.Size(58, 21);
			this.rdbView.TabIndex = 162;
			this.rdbView.Text = "View";
			this.rdbView.CheckedChanged += new System.EventHandler(this.rdbZ_CheckedChanged);
			// 
			// rdbZ
			// 
			this.rdbZ.Location = new System.Drawing.Point(79, 22);
			this.rdbZ.Name = "rdbZ";
			this.rdbZ.Size = new System.Drawing.Size(38, 21);
			this.rdbZ.TabIndex = 150;
			this.rdbZ.Text = "Z";
			this.rdbZ.CheckedChanged += new System.EventHandler(this.rdbZ_CheckedChanged);
			// 
			// rdbX
			// 
			this.rdbX.Location = new System.Drawing.Point(7, 22);
			this.rdbX.Name = "rdbX";
			this.rdbX.Size = new System.Drawing.Size(38, 21);
			this.rdbX.TabIndex = 149;
			this.rdbX.Text = "X";
			this.rdbX.CheckedChanged += new System.EventHandler(this.rdbZ_CheckedChanged);
			// 
			// rdbAveNormals
			// 
			this.rdbAveNormals.Checked = true;
			this.rdbAveNormals.Location = new System.Drawing.Point(7, 40);
			this.rdbAveNormals.Name = "rdbAveNormals";
			this.rdbAveNormals.Size = new System.Drawing.Size(102, 21);
			this.rdbAveNormals.TabIndex = 153;
			this.rdbAveNormals.TabStop = true;
			this.rdbAveNormals.Text = "Ave Normal";
			this.rdbAveNormals.CheckedChanged += new System.EventHandler(this.rdbZ_CheckedChanged);
			// 
			// rdbY
			// 
			this.rdbY.Location = new System.Drawing.Point(43, 22);
			this.rdbY.Name = "rdbY";
			this.rdbY.Size = new System.Drawing.Size(38, 21);
			this.rdbY.TabIndex = 151;
			this.rdbY.Text = "Y";
			this.rdbY.CheckedChanged += new System.EventHandler(this.rdbZ_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(2, 62);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(30, 23);
			this.label1.TabIndex = 157;
			this.label1.Text = "Tile :";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudTileU
			// 
			this.nudTileU.Location = new System.Drawing.Point(62, 64);
			this.nudTileU.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.nudTileU.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudTileU.Name = "nudTileU";
			this.nudTileU.Size = new System.Drawing.Size(38, 20);
			this.nudTileU.TabIndex = 158;
			this.nudTileU.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(40, 62);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(15, 23);
			this.label2.TabIndex = 159;
			this.label2.Text = "U";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudTileV
			// 
			this.nudTileV.Location = new System.Drawing.Point(125, 64);
			this.nudTileV.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.nudTileV.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudTileV.Name = "nudTileV";
			this.nudTileV.Size = new System.Drawing.Size(38, 20);
			this.nudTileV.TabIndex = 160;
			this.nudTileV.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(103, 62);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(15, 23);
			this.label3.TabIndex = 161;
			this.label3.Text = "V";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbxMakeGroup
			// 
			this.cbxMakeGroup.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxMakeGroup.AutoCheck = false;
			this.cbxMakeGroup.Location = new System.Drawing.Point(-1, 6);
			this.cbxMakeGroup.Name = "cbxMakeGroup";
			this.cbxMakeGroup.Size = new System.Drawing.Size(16, 20);
			this.cbxMakeGroup.TabIndex = 156;
			this.cbxMakeGroup.Text = "Make Group";
			this.cbxMakeGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxMakeGroup.Visible = false;
			this.cbxMakeGroup.Click += new System.EventHandler(this.cbxMakeGroup_Click);
			// 
			// txtTxName
			// 
			this.txtTxName.Location = new System.Drawing.Point(15, 9);
			this.txtTxName.Name = "txtTxName";
			this.txtTxName.Size = new System.Drawing.Size(24, 16);
			this.txtTxName.TabIndex = 155;
			this.txtTxName.Text = "Name";
			this.txtTxName.Visible = false;
			// 
			// txtTextureGroupName
			// 
			this.txtTextureGroupName.Location = new System.Drawing.Point(13, 22);
			this.txtTextureGroupName.Name = "txtTextureGroupName";
			this.txtTextureGroupName.Size = new System.Drawing.Size(12, 20);
			this.txtTextureGroupName.TabIndex = 154;
			this.txtTextureGroupName.Visible = false;
			// 
			// rdbZGen
			// 
			this.rdbZGen.Location = new System.Drawing.Point(355, 30);
			this.rdbZGen.Name = "rdbZGen";
			this.rdbZGen.Size = new System.Drawing.Size(34, 16);
			this.rdbZGen.TabIndex = 150;
			this.rdbZGen.Text = "Z";
			this.rdbZGen.Visible = false;
			this.rdbZGen.CheckedChanged += new System.EventHandler(this.rdbXGen_CheckedChanged);
			// 
			// rdbXGen
			// 
			this.rdbXGen.Location = new System.Drawing.Point(259, 30);
			this.rdbXGen.Name = "rdbXGen";
			this.rdbXGen.Size = new System.Drawing.Size(34, 16);
			this.rdbXGen.TabIndex = 149;
			this.rdbXGen.Text = "X";
			this.rdbXGen.Visible = false;
			this.rdbXGen.CheckedChanged += new System.EventHandler(this.rdbXGen_CheckedChanged);
			// 
			// rdbYGen
			// 
			this.rdbYGen.Checked = true;
			this.rdbYGen.Location = new System.Drawing.Point(307, 30);
			this.rdbYGen.Name = "rdbYGen";
			this.rdbYGen.Size = new System.Drawing.Size(34, 16);
			this.rdbYGen.TabIndex = 151;
			this.rdbYGen.TabStop = true;
			this.rdbYGen.Text = "Y";
			this.rdbYGen.Visible = false;
			this.rdbYGen.CheckedChanged += new System.EventHandler(this.rdbXGen_CheckedChanged);
			// 
			// UVUnwrapCtrl
			// 
			this.Controls.Add(this.gbxParam);
			this.Name = "UVUnwrapCtrl";
			this.Size = new System.Drawing.Size(1068, 257);
			this.Load += new System.EventHandler(this.UVUnwrapCtrl_Load);
			this.gbxParam.ResumeLayout(false);
			this.gbxParam.PerformLayout();
			this.gbxSimpleUnfold.ResumeLayout(false);
			this.gbxSimpleUnfold.PerformLayout();
			this.gbxPelt.ResumeLayout(false);
			this.gbxPeltFunction.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudPeltWeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudRelaxAngleLoop)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPullLoop)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudReleaseLoop)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudRelaxEdgeLoop)).EndInit();
			this.gbxEmpty.ResumeLayout(false);
			this.gbxBox.ResumeLayout(false);
			this.gbxSphereCylinder.ResumeLayout(false);
			this.gbxPlanar.ResumeLayout(false);
			this.gbxPlanarOption.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudTileU)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTileV)).EndInit();
			this.ResumeLayout(false);

		}

		#region
		/// <summary>
		/// Searches the combo items in order, comparing ToString to the name, and selects the first
		/// match; a null name or no match clears both the selection and the text.
		/// </summary>
		public void SelectGroupName(string txGroupName) {
			bool found = false;
			if(txGroupName != null) {
				for(int count = 0; count < this.cmbxTextureGroup.Items.Count; count++) {
					if(this.cmbxTextureGroup.Items[count].ToString() == txGroupName) {
						this.cmbxTextureGroup.SelectedIndex = count;
						found = true;
						break;
					}
				}
			}
			if(!found) {
				this.cmbxTextureGroup.SelectedIndex = -1;
				this.cmbxTextureGroup.Text = string.Empty;
			}
		}

		public bool TextureGroupingEnabled() {
			// Planar panel visibility, which cbxPlanar_CheckedChanged ties to Planar Map being
			// checked.
			return this.gbxPlanar.Visible;
		}

		public void EnableDisablePeltFuctions(bool enable) {
			this.gbxPeltFunction.Enabled = enable;
		}

		/// <summary>
		/// Each of these boxes that was checked raises its CheckedChanged handler on being cleared,
		/// which notifies the owner, updates panel visibility and redraws; only cbxBuildSeams among
		/// the seam buttons is cleared here.
		/// </summary>
		public void DisableTextureGrouping() {
			this.cbxPlanar.Checked = false;
			this.cbxSphere.Checked = false;
			this.cbxCylinder.Checked = false;
			this.cbxBox.Checked = false;
			this.cbxPelt.Checked = false;
			this.cbxBuildSeams.Checked = false;
			this.cbxSimpleUnfold.Checked = false;
		}

		/// <summary>
		/// Rebuilds the list from scratch; a null or empty list leaves the combo box empty with
		/// nothing selected, and any non-string entry throws on the cast in the foreach.
		/// </summary>
		public void PopulateTextureGroupList(ArrayList textureGroupNames, string nameToSelect) {
			this.cmbxTextureGroup.Items.Clear();
			this.cmbxTextureGroup.Text = string.Empty;
			if(textureGroupNames != null && textureGroupNames.Count > 0) {
				foreach(string name in textureGroupNames) {
					this.cmbxTextureGroup.Items.Add(name);
				}
				// Falls back to the first entry when nameToSelect is absent, e.g. names {"a","b"}
				// with "c" selects "a".
				int selectIndex = 0;
				for(int count = 0; count < textureGroupNames.Count; count++) {
					if((string)textureGroupNames[count] == nameToSelect) {
						selectIndex = count;
						break;
					}
				}
				this.cmbxTextureGroup.SelectedIndex = selectIndex;
			}
		}

		public void SetTextureGroupName(string name) {
			// Ignored unless Planar Map mode is active.
			if(gbxPlanar.Visible) {
				this.txtTextureGroupName.Text = name;
			}
		}

		public void ClearTextureGroupName() {
			this.txtTextureGroupName.Text = string.Empty;
		}

		public void OnOperationExit() {
			// focusedNameIndex keeps its old value here, but LostFocus only uses it while it is
			// below the item count.
			this.cmbxTextureGroup.Items.Clear();
			this.cmbxTextureGroup.Text = string.Empty;
			this.txtTextureGroupName.Text = string.Empty;
		}
		#endregion

		#region events
		/// <summary>
		/// Shared by all six mode buttons. When the sender has just become checked it clears the
		/// other five, and each of those that was checked re-enters this handler and takes the
		/// final else branch. Example: clicking Sphere while Planar is on first runs a nested call
		/// for Planar, which notifies with false and refreshes, then the outer call notifies with
		/// Sphere's focus state and refreshes again.
		/// </summary>
		private void cbxPlanar_CheckedChanged(object sender, System.EventArgs e) {
			if(sender == this.cbxPlanar && this.cbxPlanar.Checked) {
				this.cbxSphere.Checked = false;
				this.cbxCylinder.Checked = false;
				this.cbxBox.Checked = false;
				this.cbxPelt.Checked = false;
				this.cbxSimpleUnfold.Checked = false;
				if(this.onMappingMethodChanged != null) {
					// Passes whether the sender holds focus, so the owner can tell a user click
					// from a change made in code.
					this.onMappingMethodChanged(((CheckBox)sender).Focused);
				}
			}
			else if(sender == this.cbxSphere && this.cbxSphere.Checked) {
				this.cbxPlanar.Checked = false;
				this.cbxCylinder.Checked = false;
				this.cbxBox.Checked = false;
				this.cbxPelt.Checked = false;
				this.cbxSimpleUnfold.Checked = false;
				if(this.onMappingMethodChanged != null) {
					this.onMappingMethodChanged(((CheckBox)sender).Focused);
				}
			}
			else if(sender == this.cbxCylinder && this.cbxCylinder.Checked) {
				this.cbxPlanar.Checked = false;
				this.cbxSphere.Checked = false;
				this.cbxBox.Checked = false;
				this.cbxPelt.Checked = false;
				this.cbxSimpleUnfold.Checked = false;
				if(this.onMappingMethodChanged != null) {
					this.onMappingMethodChanged(((CheckBox)sender).Focused);
				}
			}
			else if(sender == this.cbxBox && this.cbxBox.Checked) {
				this.cbxPlanar.Checked = false;
				this.cbxSphere.Checked = false;
				this.cbxCylinder.Checked = false;
				this.cbxPelt.Checked = false;
				this.cbxSimpleUnfold.Checked = false;
				if(this.onMappingMethodChanged != null) {
					this.onMappingMethodChanged(((CheckBox)sender).Focused);
				}
			}
			else if(sender == this.cbxPelt && this.cbxPelt.Checked) {
				this.cbxPlanar.Checked = false;
				this.cbxSphere.Checked = false;
				this.cbxCylinder.Checked = false;
				this.cbxBox.Checked = false;
				this.cbxSimpleUnfold.Checked = false;
				if(this.onMappingMethodChanged != null) {
					this.onMappingMethodChanged(((CheckBox)sender).Focused);
				}
			}
			else if(sender == this.cbxSimpleUnfold && this.cbxSimpleUnfold.Checked) {
				this.cbxPlanar.Checked = false;
				this.cbxSphere.Checked = false;
				this.cbxCylinder.Checked = false;
				this.cbxBox.Checked = false;
				this.cbxPelt.Checked = false;
				if(this.onMappingMethodChanged != null) {
					this.onMappingMethodChanged(((CheckBox)sender).Focused);
				}
			}
			else {
				// Reached when a box is unchecked, including the nested calls caused by the
				// clearing above.
				if(this.onMappingMethodChanged != null) {
					this.onMappingMethodChanged(((CheckBox)sender).Focused);
				}
			}
			// Sphere, Cylinder and Box all share the sphere/cylinder panel; gbxEmpty shows only
			// when no mode panel is visible.
			this.gbxPlanar.Visible = this.cbxPlanar.Checked;
			this.gbxSphereCylinder.Visible = this.cbxSphere.Checked || this.cbxCylinder.Checked || this.cbxBox.Checked;
			this.gbxPelt.Visible = this.cbxPelt.Checked;
			this.gbxSimpleUnfold.Visible = this.cbxSimpleUnfold.Checked;
			this.gbxEmpty.Visible = !this.gbxPlanar.Visible && !this.gbxSphereCylinder.Visible && !this.gbxBox.Visible && !this.gbxPelt.Visible && !gbxSimpleUnfold.Visible;
			AnimationDesignForm.cbxSubOperation_CheckedChanged(this.cbxPlanar, e);
			AnimationDesignForm.cbxSubOperation_CheckedChanged(this.cbxSphere, e);
			AnimationDesignForm.cbxSubOperation_CheckedChanged(this.cbxCylinder, e);
			AnimationDesignForm.cbxSubOperation_CheckedChanged(this.cbxBox, e);
			AnimationDesignForm.cbxSubOperation_CheckedChanged(this.cbxPelt, e);
			AnimationDesignForm.cbxSubOperation_CheckedChanged(this.cbxSimpleUnfold, e);
			// Any mode change clears the group name, so the next Apply sends an empty name unless
			// SetTextureGroupName runs again.
			this.txtTextureGroupName.Text = string.Empty;
			graphicWindow.UpdateAllViews();
		}

		private void cbxSelectByTxG_Click(object sender, System.EventArgs e) {
			// Uses the combo text, which may be typed text rather than a listed item.
			string name = this.cmbxTextureGroup.Text;
			if(this.selectPolygonsByTextureGroupName != null) {
				this.selectPolygonsByTextureGroupName(name);
			}
		}

		/// <summary>
		/// Holds the name selected when the combo box got focus, or null when nothing was selected.
		/// </summary>
		string focusedTextureGroupName = null;
		private void cmbxTextureGroup_GotFocus(object sender, System.EventArgs e) {
			this.focusedTextureGroupName = null;
			if(this.cmbxTextureGroup.SelectedIndex != -1) {
				this.focusedTextureGroupName = (string)this.cmbxTextureGroup.Items[this.cmbxTextureGroup.SelectedIndex];
			}
		}
		/// <summary>
		/// Last non-negative selection; clearing the selection does not reset it, so a later rename
		/// still targets the previously selected item.
		/// </summary>
		int focusedNameIndex = -1;
		private void cmbxTextureGroup_SelectedIndexChanged(object sender, System.EventArgs e) {
			if(this.cmbxTextureGroup.SelectedIndex != -1) {
				this.focusedNameIndex = this.cmbxTextureGroup.SelectedIndex;
			}
		}
		/// <summary>
		/// Commits an in-place rename: the text is trimmed, then empty text restores the old name,
		/// an unchanged name does nothing, and a name equal to another item restores the old name.
		/// Example: items {"arm","leg"}, index 0, typed " leg " is rejected and reverts to "arm";
		/// typed "hand" replaces item 0 and raises ("arm","hand").
		/// </summary>
		private void cmbxTextureGroup_LostFocus(object sender, System.EventArgs e) {
			if(this.cmbxTextureGroup.Items.Count > 0) {
				if(this.focusedNameIndex > -1 && this.focusedNameIndex < this.cmbxTextureGroup.Items.Count) {
					string s = this.cmbxTextureGroup.Text.Trim();
					this.cmbxTextureGroup.Text = s;

					string pre = (string)this.cmbxTextureGroup.Items[this.focusedNameIndex];

					if(s == string.Empty) {
						this.cmbxTextureGroup.Text = pre;
						return;
					}
					if(s == pre) {
						return;
					}
					for(int count = 0; count < this.cmbxTextureGroup.Items.Count; count++) {
						if(count != this.focusedNameIndex) {
							if((string)this.cmbxTextureGroup.Items[count] == s) {
								this.cmbxTextureGroup.Text = pre;
								return;
							}
						}
					}
					this.cmbxTextureGroup.Items[this.focusedNameIndex] = s;
					if(this.onTextureGroupNameChanged != null) {
						this.onTextureGroupNameChanged(pre, s);
					}
				}
			}
		}

		private void cmbxTextureGroup_KeyPress(object sender, KeyPressEventArgs e) {
			// Lets through letters, digits, underscore, space, hyphen and control keys such as
			// Backspace; any other typed character is swallowed.
			if(!char.IsLetterOrDigit(e.KeyChar) && e.KeyChar != '_' && !char.IsControl(e.KeyChar) && e.KeyChar != ' ' && e.KeyChar != '-') {
				e.Handled = true;
			}
		}

		private void cbxApplySeams_Click(object sender, EventArgs e) {
			if(this.applySeams != null) {
				this.applySeams();
			}
		}

		/// <summary>
		/// Shared by the three Apply buttons; sends the trimmed group-name text, which is empty
		/// after any mode change.
		/// </summary>
		private void cbxPlanarMap_Click(object sender, System.EventArgs e) {
			if(this.createPlanarMap != null) {
				this.createPlanarMap(this.txtTextureGroupName.Text.Trim());
			}
		}

		private void cbxMakeGroup_Click(object sender, System.EventArgs e) {
			if(this.makeGroup != null) {
				this.makeGroup(this.txtTextureGroupName.Text.Trim());
			}
			// Runs whatever makeGroup returns; if Planar was checked this clears it and so hides
			// the planar panel.
			this.cbxPlanar.Checked = false;
		}

		/// <summary>
		/// Wired to five of the planar radios but not Individual; a radio switch raises
		/// CheckedChanged on both the old and the new radio, so the owner is called twice.
		/// </summary>
		private void rdbZ_CheckedChanged(object sender, System.EventArgs e) {
			if(this.onMappingDirectionChanged != null) {
				this.onMappingDirectionChanged();
			}
		}

		private void rdbXGen_CheckedChanged(object sender, System.EventArgs e) {
			// Only reports when the radio raising the event has focus, so changes made from code
			// without focus are not passed on.
			if(((RadioButton)sender).Focused) {
				if(this.onMappingDirectionChanged != null) {
					this.onMappingDirectionChanged();
				}
			}
		}

		private void cbxResetMappingObject_Click(object sender, System.EventArgs e) {
			if(this.resetMappingObject != null) {
				this.resetMappingObject();
			}
		}

		/// <summary>
		/// Shared by all five Edit Seams buttons; every check and uncheck notifies the owner.
		/// </summary>
		private void cbxBuildSeams_CheckedChanged(object sender, System.EventArgs e) {
			AnimationDesignForm.cbxSubOperation_CheckedChanged((CheckBox)sender, e);
			if(this.onSeamBuildingModeChanged != null) {
				this.onSeamBuildingModeChanged();
			}
		}

		private void cbxUnfold_Click(object sender, EventArgs e) {
			if(this.unfold != null) {
				this.unfold();
			}
		}

		private void cbxPeltPull_Click(object sender, EventArgs e) {
			if(this.peltPull != null) {
				// Each pelt operation takes its loop count from its own box (1 to 90000) and the
				// shared Strength box, converted to float.
				this.peltPull((int)this.nudPullLoop.Value, (float)this.nudPeltWeight.Value);
			}
		}

		private void cbxRelax_Click(object sender, EventArgs e) {
			if(this.peltRelax != null) {
				// Face Relax reads the fourth loop box, the one placed beside it.
				this.peltRelax((int)this.nudRelaxAngleLoop.Value, (float)this.nudPeltWeight.Value);
			}
		}

		private void cbxReleasePullString_Click(object sender, EventArgs e) {
			if(this.peltRelease != null) {
				this.peltRelease((int)this.nudReleaseLoop.Value, (float)this.nudPeltWeight.Value);
			}
		}

		private void cbxRelaxEdge_Click(object sender, EventArgs e) {
			if(this.peltRelaxEdge != null) {
				this.peltRelaxEdge((int)this.nudRelaxEdgeLoop.Value, (float)this.nudPeltWeight.Value);
			}
		}

		private void cbxUnfoldSimpUnfold_Click(object sender, EventArgs e) {
			if(this.simpleUnfold != null) {
				this.simpleUnfold();
			}
		}

		private void UVUnwrapCtrl_Load(object sender, EventArgs e) {
			// Raises Box and Cylinder to the top of the z-order so they draw above any overlapping
			// siblings.
			cbxBox.BringToFront();
			cbxCylinder.BringToFront();
		}

		private void cbxKeepOriginalUV_CheckedChanged(object sender, EventArgs e) {
			// Keeping the original UVs greys out all planar projection options, then redraws so
			// the views reflect the change.
			this.gbxPlanarOption.Enabled = !this.cbxKeepOriginalUV.Checked;
			graphicWindow.UpdateAllViews();
		}

		private void cbxGrow_Click(object sender, System.EventArgs e) {
			if(this.cbxGrowClick != null) {
				// Forwards the click to the owner with the original sender and arguments.
				this.cbxGrowClick(sender, e);
			}
		}

		private void cbxAutoGen_Click(object sender, System.EventArgs e) {
			if(this.cbxAutoGenClick != null) {
				this.cbxAutoGenClick(sender, e);
			}
		}
		private void cbxSimpleRelax_Click(object sender, EventArgs e) {
			// Runs the Relax From Existing UVs action of the Simple Unfold panel; it passes no
			// parameters.
			if(this.simpleRelax != null) {
				this.simpleRelax();
			}
		}
		#endregion
	}
}
