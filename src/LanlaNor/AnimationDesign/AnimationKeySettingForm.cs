/*
 * Edits the ease-in and ease-out timing curve of one animation key, a BaseStep, plus a few extra
 * options for bone and frame keys. Two draggable HandlePoint squares on a 100-pixel grid set four
 * ratios, Tf, Tfm, Tr and Trm. Each drag clamps the moved handle, pushes the other one so they
 * stay apart, and redraws the curve sampled from My3DUtil.GetSoftedElapseTime. Apply writes the
 * values to the step, or to every step at the same time reading, and records an undo entry first
 * if anything differs from the snapshot taken at construction. Copy and Paste share values between
 * instances of the dialog through static fields, and the boundary angle and spline weight are
 * written only when the dialog closes.
 */
namespace LanlaNor.AnimationDesign
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using LanlaNor;



	public class AnimationKeySettingForm: LanlaNor.FrontOperationForm
	{
		#region Fields
		/// <summary>
		/// Static, so a value copied in one dialog can be pasted in any later one; Load enables
		/// Paste when this is already set.
		/// </summary>
		static bool hasSavedValue = false;
		/// <summary>
		/// Handle pixel positions captured by Copy and restored by Paste.
		/// </summary>
		static Point startPtSave, finishPtSave;

		static private float TfSave, TfmSave, TrSave, TrmSave;
		static private bool softStartSave, softFinishSave, smothStartSave, smothFinishSave;
		#endregion

		#region Properties
		/// <summary>
		/// Set by Apply only when some edited value differs from originalValuePack, which is also
		/// when an undo record is made.
		/// </summary>
		private bool newKeyCreated = false;
		public bool NewKeyCreated
		{
			get { return newKeyCreated; }
		}
		#endregion



		#region Instance Fields
		/// <summary>
		/// Pixel size of the curve grid, so a ratio of 1.0 maps to 100 pixels; the ratio
		/// conversions in the constructor and DrawCurve divide by 100f directly and assume this
		/// value.
		/// </summary>
		int gridWidth = 100;
		BaseStep step;
		/// <summary>
		/// Refreshed from the handles and controls on every DrawCurve call; Apply copies these into
		/// the step.
		/// </summary>
		public float Tf, Tfm, Tr, Trm;
		public bool softingStart, softingFinish, smothStart, smothFinish ;
		HandlePoint startPt, finishPt;

		/// <summary>
		/// Recreated by Load and by each Draw; HandlePoint draws its highlight straight onto
		/// curveGraphics.
		/// </summary>
		Graphics normalTimeGraphics, modifiedTimeGraphics, curveGraphics ;
		/// <summary>
		/// Snapshot taken at construction; Apply compares against it to decide whether an undo
		/// record is needed.
		/// </summary>
		ValuePack originalValuePack;

		private System.Windows.Forms.CheckBox cbxCanBindToGroundNormal;
		private System.Windows.Forms.CheckBox cbxCanChangeStepInAir;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.CheckBox cbxFinish;
		private System.Windows.Forms.CheckBox cbxStart;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.Button btnCopy;
		private System.Windows.Forms.Button btnPast;
		private System.Windows.Forms.GroupBox gbxFinish;
		private System.Windows.Forms.RadioButton rdbStepFinish;
		private System.Windows.Forms.RadioButton rdbSmothFinish;
		private System.Windows.Forms.GroupBox gbxStart;
		private System.Windows.Forms.RadioButton rdbStepStart;
		private System.Windows.Forms.RadioButton rdbSmothStart;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label lblTf;
		private System.Windows.Forms.Label lblTfm;
		private System.Windows.Forms.Label lblTrm;
		private System.Windows.Forms.Label lblTr;
		private System.Windows.Forms.Button btnPastAll;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.GroupBox gbxPositionKey;
		private System.Windows.Forms.GroupBox gbxFrameKey;
		private System.Windows.Forms.CheckBox cbxOppositeFrameBoundary;
		private System.Windows.Forms.Label lblBoundaryAngle;
		private System.Windows.Forms.NumericUpDown nudBoundaryAngle;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown nudSplinConstraintWeight;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel panelNormalTime;
		private System.Windows.Forms.Panel panelModifiedTime;
		private System.Windows.Forms.Label lblFrameName;
		private System.Windows.Forms.Label label4;
		private System.ComponentModel.IContainer components;
		#endregion
		#region Constructor
		public AnimationKeySettingForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public AnimationKeySettingForm(AnimationDesignGraphicWindow graphicWindow, FrontOperationForm parentForm , BaseStep step)
			: base(graphicWindow, parentForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			AbstractGraphicWindow.AddToolTipControl(this.toolTip1);

			this.step = step;

			// Apply All is shown only for the two step types that Apply(true) handles.
			if (this.step is FrameActionStep | this.step is CurveCharacter.CurveVertexActionStep)
			{
				btnPastAll.Visible = true;
			}
			else
			{
				btnPastAll.Visible = false;
			}

			// The base height is 232; it grows to 288 when an extra-settings group is shown. The
			// frame group is moved into the position group's slot, so only one such slot is ever
			// used.
			this.Size = new Size(Size.Width, 232);

			if (step is BoneActionStep)
			{
				this.gbxPositionKey.Visible = true;
				this.Size = new Size(Size.Width, 288);
			}
			else
			{
				this.gbxPositionKey.Visible = false;
			}

			if (step is FrameActionStep)
			{
				this.gbxFrameKey.Location = this.gbxPositionKey.Location;
				this.gbxFrameKey.Visible = true;
				this.Size = new Size(Size.Width, 288);
			}
			else
			{
				this.gbxFrameKey.Visible = false;
			}

			this.startPt = new HandlePoint(this, Color.Green, true);
			// Ratios become whole pixels with rounding: softTf 0.47 gives (int)47.5, which is 47.
			startPt.Position = new Point((int)(step.softTf * gridWidth + 0.5f), (int)(step.softTfm * gridWidth + 0.5f));

			this.finishPt = new HandlePoint(this, Color.Blue, false);
			// The finish handle is measured back from the far corner: softTr 0.47 gives 100 - 47,
			// so x is 53.
			finishPt.Position = new Point(gridWidth - (int)(step.softTr * gridWidth + 0.5f), gridWidth - (int)(step.softTrm * gridWidth + 0.5f));

			softingStart = step.softingStart;
			softingFinish = step.softingFinish;
			smothStart = step.smothStart;
			smothFinish = step.smothFinish;

			if (step is BoneActionStep)
			{
				this.cbxCanChangeStepInAir.Checked = ((BoneActionStep)step).canChangeStepInAir;
				this.cbxCanBindToGroundNormal.Checked = ((BoneActionStep)step).canBindToGroundNormal;

				My3DUtil.SetNudControlValue(((BoneActionStep)step).curveAttachingWeight , this.nudSplinConstraintWeight);
			}
			else if (step is FrameActionStep)
			{
				My3DUtil.SetNudControlValue(((FrameActionStep)step).boneActionSettings.parentBoundaryAngle, nudBoundaryAngle);
				this.cbxOppositeFrameBoundary.Checked = ((FrameActionStep)step).boneActionSettings.oppositeParentBoundary;

				// A frame step's parent is cast to FrameAction to show which frame is being
				// edited.
				this.lblFrameName.Text = ((FrameAction)this.step.parent).frame.Name;
			}

			// The snapshot is built from the rounded handle pixels, the same source DrawCurve uses
			// for Tf and the others. An untouched key therefore compares equal in Apply even when
			// the stored float has more precision than a pixel.
			this.originalValuePack = new ValuePack();
			originalValuePack.Tf = (float)startPt.Position.X / 100f;
			originalValuePack.Tfm = (float)startPt.Position.Y / 100f;
			originalValuePack.Tr = 1f - (float)finishPt.Position.X / 100f;
			originalValuePack.Trm = 1f - (float)finishPt.Position.Y / 100f;
			originalValuePack.softStart = softingStart;
			originalValuePack.softFinish = softingFinish;
			originalValuePack.smothStart = smothStart;
			originalValuePack.smothFinish = smothFinish;
			originalValuePack.canBindToGroundNormal = this.cbxCanBindToGroundNormal.Checked; 
			originalValuePack.canChangeStepInAir = this.cbxCanChangeStepInAir.Checked;  

			// Every panel mouse event goes to both handles; each one checks for itself whether it
			// was hit.
			this.panel1.MouseDown += new MouseEventHandler(Panel_MouseDown);
			this.panel1.MouseMove += new MouseEventHandler(Panel_MouseMove);
			this.panel1.MouseUp += new MouseEventHandler(Panel_MouseUp);

		}
		#endregion

		#region Methods
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cbxCanBindToGroundNormal = new System.Windows.Forms.CheckBox();
			this.cbxCanChangeStepInAir = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.cbxFinish = new System.Windows.Forms.CheckBox();
			this.cbxStart = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panelModifiedTime = new System.Windows.Forms.Panel();
			this.panelNormalTime = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.gbxStart = new System.Windows.Forms.GroupBox();
			this.rdbStepStart = new System.Windows.Forms.RadioButton();
			this.rdbSmothStart = new System.Windows.Forms.RadioButton();
			this.btnReset = new System.Windows.Forms.Button();
			this.btnPast = new System.Windows.Forms.Button();
			this.btnCopy = new System.Windows.Forms.Button();
			this.gbxFinish = new System.Windows.Forms.GroupBox();
			this.rdbStepFinish = new System.Windows.Forms.RadioButton();
			this.rdbSmothFinish = new System.Windows.Forms.RadioButton();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnPastAll = new System.Windows.Forms.Button();
			this.gbxPositionKey = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.nudSplinConstraintWeight = new System.Windows.Forms.NumericUpDown();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.lblTr = new System.Windows.Forms.Label();
			this.lblTrm = new System.Windows.Forms.Label();
			this.lblTfm = new System.Windows.Forms.Label();
			this.lblTf = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.gbxFrameKey = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.lblFrameName = new System.Windows.Forms.Label();
			this.lblBoundaryAngle = new System.Windows.Forms.Label();
			this.nudBoundaryAngle = new System.Windows.Forms.NumericUpDown();
			this.cbxOppositeFrameBoundary = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.gbxStart.SuspendLayout();
			this.gbxFinish.SuspendLayout();
			this.gbxPositionKey.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSplinConstraintWeight)).BeginInit();
			this.groupBox3.SuspendLayout();
			this.gbxFrameKey.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudBoundaryAngle)).BeginInit();
			this.SuspendLayout();
			// 
			// cbxCanBindToGroundNormal
			// 
			this.cbxCanBindToGroundNormal.Location = new System.Drawing.Point(308, 18);
			this.cbxCanBindToGroundNormal.Name = "cbxCanBindToGroundNormal";
			this.cbxCanBindToGroundNormal.Size = new System.Drawing.Size(160, 24);
			this.cbxCanBindToGroundNormal.TabIndex = 3;
			this.cbxCanBindToGroundNormal.Text = "can bind to ground normal";
			this.cbxCanBindToGroundNormal.Visible = false;
			// 
			// cbxCanChangeStepInAir
			// 
			this.cbxCanChangeStepInAir.Location = new System.Drawing.Point(421, 18);
			this.cbxCanChangeStepInAir.Name = "cbxCanChangeStepInAir";
			this.cbxCanChangeStepInAir.Size = new System.Drawing.Size(136, 24);
			this.cbxCanChangeStepInAir.TabIndex = 2;
			this.cbxCanChangeStepInAir.Text = "can change step in air";
			this.cbxCanChangeStepInAir.Visible = false;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Location = new System.Drawing.Point(136, 32);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(103, 103);
			this.panel1.TabIndex = 13;
			// 
			// cbxFinish
			// 
			this.cbxFinish.Checked = true;
			this.cbxFinish.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxFinish.Location = new System.Drawing.Point(248, 112);
			this.cbxFinish.Name = "cbxFinish";
			this.cbxFinish.Size = new System.Drawing.Size(120, 16);
			this.cbxFinish.TabIndex = 14;
			this.cbxFinish.Text = "easy_out enabled";
			this.cbxFinish.Click += new System.EventHandler(this.rdb_Click);
			// 
			// cbxStart
			// 
			this.cbxStart.Checked = true;
			this.cbxStart.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxStart.Location = new System.Drawing.Point(16, 24);
			this.cbxStart.Name = "cbxStart";
			this.cbxStart.Size = new System.Drawing.Size(112, 16);
			this.cbxStart.TabIndex = 15;
			this.cbxStart.Text = "easy_in enabled";
			this.cbxStart.Click += new System.EventHandler(this.rdb_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.panelModifiedTime);
			this.groupBox1.Controls.Add(this.panelNormalTime);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.gbxStart);
			this.groupBox1.Controls.Add(this.btnReset);
			this.groupBox1.Controls.Add(this.panel1);
			this.groupBox1.Controls.Add(this.cbxFinish);
			this.groupBox1.Controls.Add(this.cbxStart);
			this.groupBox1.Controls.Add(this.btnPast);
			this.groupBox1.Controls.Add(this.btnCopy);
			this.groupBox1.Controls.Add(this.gbxFinish);
			this.groupBox1.Controls.Add(this.btnOK);
			this.groupBox1.Controls.Add(this.btnPastAll);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(496, 184);
			this.groupBox1.TabIndex = 16;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Easy_in Easy_out setting";
			// 
			// panelModifiedTime
			// 
			this.panelModifiedTime.Location = new System.Drawing.Point(120, 96);
			this.panelModifiedTime.Name = "panelModifiedTime";
			this.panelModifiedTime.Size = new System.Drawing.Size(16, 80);
			this.panelModifiedTime.TabIndex = 26;
			// 
			// panelNormalTime
			// 
			this.panelNormalTime.Location = new System.Drawing.Point(200, 16);
			this.panelNormalTime.Name = "panelNormalTime";
			this.panelNormalTime.Size = new System.Drawing.Size(80, 16);
			this.panelNormalTime.TabIndex = 25;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(208, 136);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(48, 16);
			this.label3.TabIndex = 24;
			this.label3.Text = "next key";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(112, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.TabIndex = 23;
			this.label2.Text = "current key";
			// 
			// gbxStart
			// 
			this.gbxStart.Controls.Add(this.rdbStepStart);
			this.gbxStart.Controls.Add(this.rdbSmothStart);
			this.gbxStart.Location = new System.Drawing.Point(32, 40);
			this.gbxStart.Name = "gbxStart";
			this.gbxStart.Size = new System.Drawing.Size(96, 48);
			this.gbxStart.TabIndex = 21;
			this.gbxStart.TabStop = false;
			// 
			// rdbStepStart
			// 
			this.rdbStepStart.Location = new System.Drawing.Point(8, 29);
			this.rdbStepStart.Name = "rdbStepStart";
			this.rdbStepStart.Size = new System.Drawing.Size(48, 16);
			this.rdbStepStart.TabIndex = 1;
			this.rdbStepStart.Text = "step";
			this.rdbStepStart.Click += new System.EventHandler(this.rdb_Click);
			this.rdbStepStart.Enter += new System.EventHandler(this.rdb_Click);
			// 
			// rdbSmothStart
			// 
			this.rdbSmothStart.Location = new System.Drawing.Point(8, 12);
			this.rdbSmothStart.Name = "rdbSmothStart";
			this.rdbSmothStart.Size = new System.Drawing.Size(64, 16);
			this.rdbSmothStart.TabIndex = 0;
			this.rdbSmothStart.Text = "smooth";
			this.rdbSmothStart.Click += new System.EventHandler(this.rdb_Click);
			// 
			// btnReset
			// 
			this.btnReset.Location = new System.Drawing.Point(288, 56);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(72, 23);
			this.btnReset.TabIndex = 16;
			this.btnReset.Text = "Reset";
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// btnPast
			// 
			this.btnPast.Enabled = false;
			this.btnPast.Location = new System.Drawing.Point(408, 56);
			this.btnPast.Name = "btnPast";
			this.btnPast.Size = new System.Drawing.Size(72, 23);
			this.btnPast.TabIndex = 20;
			this.btnPast.Text = "Paste";
			this.btnPast.Click += new System.EventHandler(this.btnPast_Click);
			// 
			// btnCopy
			// 
			this.btnCopy.Location = new System.Drawing.Point(408, 24);
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new System.Drawing.Size(72, 23);
			this.btnCopy.TabIndex = 17;
			this.btnCopy.Text = "Copy";
			this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
			// 
			// gbxFinish
			// 
			this.gbxFinish.Controls.Add(this.rdbStepFinish);
			this.gbxFinish.Controls.Add(this.rdbSmothFinish);
			this.gbxFinish.Location = new System.Drawing.Point(264, 128);
			this.gbxFinish.Name = "gbxFinish";
			this.gbxFinish.Size = new System.Drawing.Size(96, 48);
			this.gbxFinish.TabIndex = 20;
			this.gbxFinish.TabStop = false;
			// 
			// rdbStepFinish
			// 
			this.rdbStepFinish.Location = new System.Drawing.Point(8, 29);
			this.rdbStepFinish.Name = "rdbStepFinish";
			this.rdbStepFinish.Size = new System.Drawing.Size(48, 16);
			this.rdbStepFinish.TabIndex = 1;
			this.rdbStepFinish.Text = "step";
			this.rdbStepFinish.Click += new System.EventHandler(this.rdb_Click);
			// 
			// rdbSmothFinish
			// 
			this.rdbSmothFinish.Location = new System.Drawing.Point(8, 12);
			this.rdbSmothFinish.Name = "rdbSmothFinish";
			this.rdbSmothFinish.Size = new System.Drawing.Size(64, 16);
			this.rdbSmothFinish.TabIndex = 0;
			this.rdbSmothFinish.Text = "smooth";
			this.rdbSmothFinish.Click += new System.EventHandler(this.rdb_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(408, 104);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(72, 24);
			this.btnOK.TabIndex = 19;
			this.btnOK.Text = "Apply";
			this.toolTip1.SetToolTip(this.btnOK, "Apply current setting to selected bone key");
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnPastAll
			// 
			this.btnPastAll.Location = new System.Drawing.Point(408, 136);
			this.btnPastAll.Name = "btnPastAll";
			this.btnPastAll.Size = new System.Drawing.Size(72, 24);
			this.btnPastAll.TabIndex = 22;
			this.btnPastAll.Text = "Apply All";
			this.toolTip1.SetToolTip(this.btnPastAll, "apply current setting to all bone keys of the same time postion as the selected k" +
        "ey");
			this.btnPastAll.Visible = false;
			this.btnPastAll.Click += new System.EventHandler(this.btnPastAll_Click);
			// 
			// gbxPositionKey
			// 
			this.gbxPositionKey.Controls.Add(this.label1);
			this.gbxPositionKey.Controls.Add(this.nudSplinConstraintWeight);
			this.gbxPositionKey.Controls.Add(this.cbxCanChangeStepInAir);
			this.gbxPositionKey.Controls.Add(this.cbxCanBindToGroundNormal);
			this.gbxPositionKey.Location = new System.Drawing.Point(8, 200);
			this.gbxPositionKey.Name = "gbxPositionKey";
			this.gbxPositionKey.Size = new System.Drawing.Size(496, 48);
			this.gbxPositionKey.TabIndex = 17;
			this.gbxPositionKey.TabStop = false;
			this.gbxPositionKey.Text = "Extra setting";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(156, 19);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(133, 16);
			this.label1.TabIndex = 7;
			this.label1.Text = "spline constraint weight";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudSplinConstraintWeight
			// 
			this.nudSplinConstraintWeight.DecimalPlaces = 1;
			this.nudSplinConstraintWeight.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			this.nudSplinConstraintWeight.Location = new System.Drawing.Point(98, 19);
			this.nudSplinConstraintWeight.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudSplinConstraintWeight.Name = "nudSplinConstraintWeight";
			this.nudSplinConstraintWeight.Size = new System.Drawing.Size(48, 20);
			this.nudSplinConstraintWeight.TabIndex = 6;
			this.nudSplinConstraintWeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.lblTr);
			this.groupBox3.Controls.Add(this.lblTrm);
			this.groupBox3.Controls.Add(this.lblTfm);
			this.groupBox3.Controls.Add(this.lblTf);
			this.groupBox3.Location = new System.Drawing.Point(528, 16);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(96, 112);
			this.groupBox3.TabIndex = 20;
			this.groupBox3.TabStop = false;
			this.groupBox3.Visible = false;
			// 
			// lblTr
			// 
			this.lblTr.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblTr.Location = new System.Drawing.Point(8, 64);
			this.lblTr.Name = "lblTr";
			this.lblTr.Size = new System.Drawing.Size(80, 16);
			this.lblTr.TabIndex = 3;
			// 
			// lblTrm
			// 
			this.lblTrm.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblTrm.Location = new System.Drawing.Point(8, 88);
			this.lblTrm.Name = "lblTrm";
			this.lblTrm.Size = new System.Drawing.Size(80, 16);
			this.lblTrm.TabIndex = 2;
			// 
			// lblTfm
			// 
			this.lblTfm.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblTfm.Location = new System.Drawing.Point(8, 40);
			this.lblTfm.Name = "lblTfm";
			this.lblTfm.Size = new System.Drawing.Size(80, 15);
			this.lblTfm.TabIndex = 1;
			// 
			// lblTf
			// 
			this.lblTf.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblTf.Location = new System.Drawing.Point(8, 16);
			this.lblTf.Name = "lblTf";
			this.lblTf.Size = new System.Drawing.Size(80, 16);
			this.lblTf.TabIndex = 0;
			// 
			// gbxFrameKey
			// 
			this.gbxFrameKey.Controls.Add(this.label4);
			this.gbxFrameKey.Controls.Add(this.lblFrameName);
			this.gbxFrameKey.Controls.Add(this.lblBoundaryAngle);
			this.gbxFrameKey.Controls.Add(this.nudBoundaryAngle);
			this.gbxFrameKey.Controls.Add(this.cbxOppositeFrameBoundary);
			this.gbxFrameKey.Location = new System.Drawing.Point(8, 256);
			this.gbxFrameKey.Name = "gbxFrameKey";
			this.gbxFrameKey.Size = new System.Drawing.Size(496, 48);
			this.gbxFrameKey.TabIndex = 23;
			this.gbxFrameKey.TabStop = false;
			this.gbxFrameKey.Text = "Extra setting";
			this.gbxFrameKey.Visible = false;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(183, 22);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(13, 16);
			this.label4.TabIndex = 7;
			this.label4.Text = ":";
			// 
			// lblFrameName
			// 
			this.lblFrameName.Location = new System.Drawing.Point(13, 22);
			this.lblFrameName.Name = "lblFrameName";
			this.lblFrameName.Size = new System.Drawing.Size(162, 16);
			this.lblFrameName.TabIndex = 6;
			this.lblFrameName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblBoundaryAngle
			// 
			this.lblBoundaryAngle.Location = new System.Drawing.Point(206, 20);
			this.lblBoundaryAngle.Name = "lblBoundaryAngle";
			this.lblBoundaryAngle.Size = new System.Drawing.Size(226, 17);
			this.lblBoundaryAngle.TabIndex = 5;
			this.lblBoundaryAngle.Text = "parent bone boundary cone angle (degrees)";
			this.lblBoundaryAngle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudBoundaryAngle
			// 
			this.nudBoundaryAngle.Location = new System.Drawing.Point(432, 20);
			this.nudBoundaryAngle.Maximum = new decimal(new int[] {
            89,
            0,
            0,
            0});
			this.nudBoundaryAngle.Name = "nudBoundaryAngle";
			this.nudBoundaryAngle.Size = new System.Drawing.Size(48, 20);
			this.nudBoundaryAngle.TabIndex = 4;
			this.nudBoundaryAngle.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// cbxOppositeFrameBoundary
			// 
			this.cbxOppositeFrameBoundary.BackColor = System.Drawing.Color.Silver;
			this.cbxOppositeFrameBoundary.Location = new System.Drawing.Point(471, 15);
			this.cbxOppositeFrameBoundary.Name = "cbxOppositeFrameBoundary";
			this.cbxOppositeFrameBoundary.Size = new System.Drawing.Size(70, 24);
			this.cbxOppositeFrameBoundary.TabIndex = 3;
			this.cbxOppositeFrameBoundary.Text = "inverse parent bone boundary cone";
			this.cbxOppositeFrameBoundary.Visible = false;
			// 
			// AnimationKeySettingForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Silver;
			this.ClientSize = new System.Drawing.Size(514, 312);
			this.Controls.Add(this.gbxFrameKey);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.gbxPositionKey);
			this.Controls.Add(this.groupBox1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AnimationKeySettingForm";
			this.Text = "Animation Key Properties";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AnimationKeySettingForm_Closing);
			this.Load += new System.EventHandler(this.AnimationKeySettingForm_Load);
			this.Move += new System.EventHandler(this.AnimationKeySettingForm_Move);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.AnimationKeySettingForm_Paint);
			this.groupBox1.ResumeLayout(false);
			this.gbxStart.ResumeLayout(false);
			this.gbxFinish.ResumeLayout(false);
			this.gbxPositionKey.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudSplinConstraintWeight)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.gbxFrameKey.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudBoundaryAngle)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Converts handle pixels back to ratios. For example, a finish handle at (53,56) gives Tr
		/// 0.47 and Trm 0.44. UpdateUI then syncs the controls, and the read-out labels update only
		/// while groupBox3 is visible, which it is not by default.
		/// </summary>
		private void DrawCurve()
		{
			float Tf = (float)startPt.Position.X / 100f;
			float Tfm = (float)startPt.Position.Y / 100f;
			float Tr = 1f - (float)finishPt.Position.X / 100f;
			float Trm = 1f - (float)finishPt.Position.Y / 100f;

			DrawCurve(Tf, Tfm, Tr, Trm);
			UpdateUI();

			if (this.groupBox3.Visible)
			{
				this.lblTf.Text = "Tf       " + Tf.ToString("f2");
				this.lblTfm.Text = "Tfm    " + Tfm.ToString("f2");
				this.lblTr.Text = "Tr       " + Tr.ToString("f2");
				this.lblTrm.Text = "Trm    " + Trm.ToString("f2");
			}
		}

		/// <summary>
		/// Stores the ratios and reads the easing flags from the controls, so the controls are the
		/// source of truth for the flags here. The curve and handles are painted into an offscreen
		/// bitmap and copied onto the panel in one DrawImage call.
		/// </summary>
		private void DrawCurve(float Tf, float Tfm, float Tr, float Trm)
		{
			Bitmap bitmap = new Bitmap(panel1.Width, panel1.Height);

			Graphics g = Graphics.FromImage(bitmap);

			g.FillRectangle(new SolidBrush(panel1.BackColor), 0, 0, panel1.Width, panel1.Height);

			this.Tf = Tf ;
			this.Tfm = Tfm ;
			this.Tr = Tr ;
			this.Trm = Trm;

			this.softingStart = this.cbxStart.Checked ;
			this.softingFinish = this.cbxFinish.Checked ;
			this.smothStart = this.rdbSmothStart.Checked ;
			this.smothFinish = this.rdbSmothFinish.Checked ;


			// 101 samples, one per pixel column: input i/100 is eased and scaled back to pixels
			// with rounding. Panel y grows downward, so the curve runs from the top-left toward
			// the bottom-right.
			Point[] points = new Point[gridWidth + 1];
			for (int i = 0; i < points.Length; i++)
			{
				int y = (int)(My3DUtil.GetSoftedElapseTime((float)i / 100f,
						this.softingStart, this.softingFinish, this.smothStart , this.smothFinish , 
							this.Tf, this.Tfm, this.Tr, this.Trm) * 100f + 0.5f);
					
					points[i] = new Point(i,  y);
			}
			g.DrawLines(new Pen(new SolidBrush(Color.Red),1),points);
			
			startPt.Draw(g);
			finishPt.Draw(g);

			// Relies on curveGraphics, which Load or Draw creates beforehand.
			curveGraphics.DrawImage(bitmap, new System.Drawing.Rectangle(new Point(0, 0),new Size ( panel1.Width,panel1.Height)));
			g.Dispose();
			bitmap.Dispose();

		}

		private void AnimationKeySettingForm_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Draw();
		}

		/// <summary>
		/// Disposes the three panel Graphics and recreates them on each paint and move, then
		/// redraws the curve and the labelled axis arrows.
		/// </summary>
		private void Draw()
		{
			if (normalTimeGraphics != null ) normalTimeGraphics.Dispose(); 
			if (modifiedTimeGraphics != null) modifiedTimeGraphics.Dispose(); 
			if ( curveGraphics !=null ) curveGraphics.Dispose();

			normalTimeGraphics = panelNormalTime.CreateGraphics();
			modifiedTimeGraphics = panelModifiedTime.CreateGraphics();
			curveGraphics = panel1.CreateGraphics();

			DrawCurve();

			Font font = new Font("", 8, FontStyle.Regular);
			SolidBrush brush = new SolidBrush(Color.Black);
			Pen pen = new Pen(brush, 1);

			normalTimeGraphics.DrawString("normal time", font, brush, new System.Drawing.Point(10, 0)); ;

			Point p1 = new Point(0, 12);
			Point p2 = new Point(80, 12);
			Point p3 = new Point(p2.X - 6, 6);
			normalTimeGraphics.DrawLine(pen, p1, p2);
			normalTimeGraphics.DrawLine(pen, p3, p2);


			// The translate then rotate sends a point (x,y) to (y, 80 - x), so text on the 16x80
			// panel reads bottom to top. The arrowhead drawn at x 5 lands near the bottom,
			// pointing down like the curve's vertical axis.
			modifiedTimeGraphics.TranslateTransform(-80, 0);
			modifiedTimeGraphics.RotateTransform(-90, System.Drawing.Drawing2D.MatrixOrder.Append);

			modifiedTimeGraphics.DrawString("modified time", font, brush, new System.Drawing.Point(15, 0)); ;

			p2 = new Point(5, 12);
			p1 = new Point(80, 12);
			p3 = new Point(p2.X + 6, 6);
			modifiedTimeGraphics.DrawLine(pen, p1, p2);
			modifiedTimeGraphics.DrawLine(pen, p3, p2);

			pen.Dispose();
			brush.Dispose();
			font.Dispose();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.Apply(false);

		}

		/// <summary>
		/// The comparisons use exact float equality against the snapshot. The two extra checkboxes
		/// count only for bone steps. The undo record is requested before any of the writes below.
		/// </summary>
		private void Apply(bool applyAll)
		{

			//get wether key has been changed
			bool keyChanged = false;
			if (Tf != originalValuePack.Tf ||
				Tfm != originalValuePack.Tfm ||
				Tr != originalValuePack.Tr ||
				Trm != originalValuePack.Trm ||
				originalValuePack.softStart != this.softingStart ||
				softingFinish != originalValuePack.softFinish ||
				smothStart != originalValuePack.smothStart ||
				smothFinish != originalValuePack.smothFinish)
			{
				keyChanged = true;
			}

			if (this.step is BoneActionStep)
			{
				if (this.originalValuePack.canChangeStepInAir != cbxCanChangeStepInAir.Checked ||
					this.originalValuePack.canBindToGroundNormal != cbxCanBindToGroundNormal.Checked)
				{
					keyChanged = true;
				}
			}

			if (keyChanged)
			{
				newKeyCreated = true;
				((AnimationDesignGraphicWindow)this.graphicWindow).CreateKeyRecordForUndo(this.step.parent.boneAction.character, "Modify key properties");
			}

			// The Apply All path writes only the easing flags and ratios; the bone-only checkboxes
			// are written only on the single-key path.
			if (applyAll)
			{
				if (this.step is FrameActionStep)
				{
					BoneAction boneAction = this.step.parent.boneAction;
					// When actions affect selected bones only, frames are included only if
					// isSelectedForScaling is set.
					bool applyToNonSelectedFrameActions = !((AnimationDesignGraphicWindow)graphicWindow).ActionAffectSelectedBonesOnly;
					
					foreach (FrameAction frameAction in boneAction.frameActionsHashtable.Values)
					{
						if (applyToNonSelectedFrameActions || frameAction.frame.designPurposeProperties.isSelectedForScaling)
						{
							foreach (LanlaNor.BaseStep aStep in frameAction.steps)
							{
								// Steps are matched to the edited key by exact equality of
								// timeScaleReading.
								if (aStep.timeScaleReading == step.timeScaleReading)
								{
									aStep.softingStart = softingStart;
									aStep.softingFinish = softingFinish;
									aStep.smothStart = smothStart;
									aStep.smothFinish = smothFinish;

									aStep.softTf = Tf;
									aStep.softTfm = Tfm;
									aStep.softTr = Tr;
									aStep.softTrm = Trm;
								}
							}
						};
					}
				}

				if (this.step is CurveCharacter.CurveVertexActionStep)
				{
					// Covers every vertex action of the curve currently selected in the graphic
					// window.
					foreach (CurveCharacter.CurveVertexAction curveVertexAction in ((CurveCharacter)this.step.parent.boneAction.character).GetCurveAction(((AnimationDesignGraphicWindow)this.graphicWindow).SelectedCurveIndex).curveVertexActions)
					{
						foreach (LanlaNor.BaseStep aStep in curveVertexAction.steps)
						{
							if (aStep.timeScaleReading == step.timeScaleReading)
							{
								aStep.softingStart = softingStart;
								aStep.softingFinish = softingFinish;
								aStep.smothStart = smothStart;
								aStep.smothFinish = smothFinish ; 
								
								aStep.softTf = Tf;
								aStep.softTfm = Tfm;
								aStep.softTr = Tr;
								aStep.softTrm = Trm;
							}
						}
					}
				}
			}
			else
			{
				step.softingStart = softingStart;
				step.softingFinish = softingFinish ;
				step.smothStart = smothStart;
				step.smothFinish = smothFinish;

				step.softTf = Tf;
				step.softTfm = Tfm;
				step.softTr = Tr;
				step.softTrm = Trm;

				if(step is BoneActionStep)
				{
					((BoneActionStep)step).canChangeStepInAir = this.cbxCanChangeStepInAir.Checked;
					((BoneActionStep)step).canBindToGroundNormal = this.cbxCanBindToGroundNormal.Checked;
				}
			}

			// If the form is shown modally, setting DialogResult closes it, which runs the Closing
			// handler.
			this.DialogResult = DialogResult.OK;
		}

		private void btnPastAll_Click(object sender, System.EventArgs e)
		{
			Apply(true);
		}

		/// <summary>
		/// Values captured at construction for the change check in Apply.
		/// </summary>
		private class ValuePack
		{
			public float Tf, Tfm, Tr, Trm;
			public bool softStart, softFinish, smothStart, smothFinish;
			public bool canBindToGroundNormal, canChangeStepInAir;
		}

		#region Mouse event handlers
		/// <summary>
		/// If the cursor falls inside both handles' boxes, both are grabbed and then move together.
		/// </summary>
		private void Panel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			startPt.OnMouseDown(e.X, e.Y);
			finishPt.OnMouseDown(e.X, e.Y);
		}

		private void Panel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			startPt.OnMouseUp();
			finishPt.OnMouseUp();
		}

		private void Panel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			startPt.OnMouseMove(e.X, e.Y);
			finishPt.OnMouseMove(e.X, e.Y);
		}
		#endregion

		/// <summary>
		/// Restores default handles at (47,44) and (53,56), which is Tf 0.47, Tfm 0.44, Tr 0.47,
		/// Trm 0.44, with all easing on. UpdateUI must run before DrawCurve, because DrawCurve
		/// reads the flags back from the controls and would otherwise overwrite the reset values.
		/// </summary>
		private void btnReset_Click(object sender, System.EventArgs e)
		{
			startPt.Position = new Point((int)(0.47f * gridWidth + 0.5f), (int)(0.44f * gridWidth + 0.5f));
			finishPt.Position = new Point((int)(0.53f * gridWidth + 0.5f), (int)(0.56f * gridWidth + 0.5f));
			softingStart = true;
			softingFinish = true;
			smothStart = true;
			smothFinish = true;
			UpdateUI();
			DrawCurve();
		}

		/// <summary>
		/// Copies handle pixels and control states, not the step, so Paste restores exactly what
		/// was on screen.
		/// </summary>
		private void btnCopy_Click(object sender, System.EventArgs e)
		{
			hasSavedValue = true;
			this.btnPast.Enabled = true;
			startPtSave = startPt.Position;
			finishPtSave = finishPt.Position;
			TfSave = Tf;
			TfmSave = Tfm;
			TrSave = Tr;
			TrmSave = Trm;

			softStartSave = cbxStart.Checked;
			softFinishSave = cbxFinish.Checked;
			smothStartSave = rdbSmothStart.Checked;
			smothFinishSave = rdbSmothFinish.Checked;
		}

		/// <summary>
		/// Sets the controls first, then DrawCurve reads them back into the flag fields.
		/// </summary>
		private void btnPast_Click(object sender, System.EventArgs e)
		{
			cbxStart.Checked = softStartSave;
			cbxFinish.Checked = softFinishSave;
			rdbSmothStart.Checked = smothStartSave;
			rdbSmothFinish.Checked = smothFinishSave;
			startPt.Position = startPtSave;
			finishPt.Position = finishPtSave;
			DrawCurve();
		}

		/// <summary>
		/// The step radio buttons are set explicitly as the inverse of smooth, and each radio group
		/// is enabled only while its easing checkbox is checked.
		/// </summary>
		private void UpdateUI()
		{
			cbxStart.Checked = softingStart;
			cbxFinish.Checked = softingFinish;
			rdbSmothStart.Checked = smothStart;
			rdbSmothFinish.Checked = smothFinish;
			rdbStepStart.Checked = !smothStart;
			rdbStepFinish.Checked = !smothFinish;
			if (cbxStart.Checked)
				gbxStart.Enabled = true;
			else
				gbxStart.Enabled = false;
			if (cbxFinish.Checked)
				gbxFinish.Enabled = true;
			else
				gbxFinish.Enabled = false;
		}

		/// <summary>
		/// The Graphics objects must exist before the first DrawCurve. formLoaded stops Move events
		/// that arrive before loading from drawing.
		/// </summary>
		private void AnimationKeySettingForm_Load(object sender, System.EventArgs e)
		{
			normalTimeGraphics = panelNormalTime.CreateGraphics();
			modifiedTimeGraphics = panelModifiedTime.CreateGraphics();
			curveGraphics = panel1.CreateGraphics();
			UpdateUI();
			DrawCurve();
			if (hasSavedValue)
				this.btnPast.Enabled = true;
			this.formLoaded = true;
		}

		bool formLoaded = false;

		/// <summary>
		/// Shared by the easing checkboxes, all four radio buttons and rdbStepStart's Enter event;
		/// DrawCurve picks up the new control states.
		/// </summary>
		private void rdb_Click(object sender, System.EventArgs e)
		{
			DrawCurve();
		}

		/// <summary>
		/// The boundary angle and spline weight are stored here rather than in Apply, so closing
		/// the dialog saves them even without pressing Apply. The angle is truncated to an int; its
		/// control ranges from 0 to 89.
		/// </summary>
		private void AnimationKeySettingForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			//this is to ensure the focus on the last control being changed.
			nudBoundaryAngle.Value = nudBoundaryAngle.Value;

			if (this.step is FrameActionStep)
			{
				((FrameActionStep)this.step).boneActionSettings.parentBoundaryAngle = (int)this.nudBoundaryAngle.Value;
				((FrameActionStep)this.step).boneActionSettings.oppositeParentBoundary = this.cbxOppositeFrameBoundary.Checked;
			}

			//this is to ensure the focus on the last control being changed.
			nudSplinConstraintWeight.Value = nudSplinConstraintWeight.Value;
			if (this.step is BoneActionStep)
			{
				((BoneActionStep)step).curveAttachingWeight = (float)nudSplinConstraintWeight.Value;
			}
		}

		/// <summary>
		/// Drawing done through CreateGraphics is not retained, so a move triggers a full redraw.
		/// </summary>
		private void AnimationKeySettingForm_Move(object sender, System.EventArgs e)
		{
			if (formLoaded)
				Draw();

		}

		#region HandlePoint class 
		/// <summary>
		/// A 6x6 draggable square. The start handle is limited to 0..90 on both axes and the finish
		/// handle to 10..100, so pushing one handle by a pixel never takes the other outside its
		/// own range.
		/// </summary>
		public class HandlePoint
		{
			AnimationKeySettingForm mainForm;
			public bool isStartPt;
			System.Drawing.Color selectedColor = System.Drawing.Color.Brown;
			int size = 3;

			int minX, maxX, minY, maxY;

			Color colorSave;
			Color color;
			public Point Position
			{
				get
				{
					return new Point(x, y);
				}
				set
				{
					this.x = value.X;
					this.y = value.Y;
				}
			}
			int x, y;
			bool isUnderCusor = false;
			int mxSave = 0;
			int mySave = 0;

			public HandlePoint(AnimationKeySettingForm mainForm, Color color, bool isStartPt)
			{
				this.mainForm = mainForm;
				this.color = color;
				this.colorSave = color;
				this.isStartPt = isStartPt;
				if (this.isStartPt)
				{
					minX = (int)(0 * this.mainForm.gridWidth + 0.5f);
					maxX = (int)(0.9f * (float)this.mainForm.gridWidth + 0.5f);
					minY = (int)(0 * this.mainForm.gridWidth + 0.5f);
					maxY = (int)(0.9f * (float)this.mainForm.gridWidth + 0.5f);
				}
				else
				{
					minX = (int)(0.1f * (float)this.mainForm.gridWidth + 0.5f);
					maxX = (int)(1f * (float)this.mainForm.gridWidth + 0.5f);
					minY = (int)(0.1f * (float)this.mainForm.gridWidth + 0.5f);
					maxY = (int)(1f * this.mainForm.gridWidth + 0.5f);
				}

			}

			/// <summary>
			/// Remembers the cursor so that drags move the handle by relative deltas. A hit turns
			/// the handle brown and redraws it at once.
			/// </summary>
			public void OnMouseDown(int mx, int my)
			{
				mxSave = mx;
				mySave = my;

				isUnderCusor = this.Contains(mx, my);
				if (isUnderCusor)
					color = selectedColor;
				else
					color = colorSave;
				if ( isUnderCusor)
					this.Draw(mainForm.curveGraphics);
			}
			public void OnMouseUp()
			{
				if (isUnderCusor)
				{
					color = colorSave;
					this.Draw(mainForm.curveGraphics);
				}
				isUnderCusor = false;
			}

			/// <summary>
			/// Moves by the cursor delta, clamps to this handle's limits, then keeps the finish
			/// handle at least one pixel (0.01 × 100) right of and below the start handle. For
			/// example, dragging start to x 60 while finish sits at 60 pushes finish to 61.
			/// </summary>
			public void OnMouseMove(int mx, int my)
			{
				if (isUnderCusor)
				{
					int dx = mx - mxSave;
					int dy = my - mySave;

					int newX = this.x + dx;
					if (newX < this.minX)
						newX = this.minX;
					if (newX > this.maxX)
						newX = this.maxX;

					int newY = this.y + dy;
					if (newY < this.minY)
						newY = this.minY;
					if (newY > this.maxY)
						newY = this.maxY;

					x = newX;
					y = newY;

					// Saved after clamping, so moving the cursor back from past a limit moves the
					// handle back immediately.
					mxSave = mx;
					mySave = my;

					if (this.isStartPt)
					{
						HandlePoint finishPt = this.mainForm.finishPt;
						if (finishPt.Position.X < x + 0.01f * this.mainForm.gridWidth)
							finishPt.Position = new Point(x + (int)(0.01f * this.mainForm.gridWidth + 0.5f), finishPt.Position.Y);
						if (finishPt.Position.Y < y + 0.01f * this.mainForm.gridWidth)
							finishPt.Position = new Point(finishPt.Position.X, y + (int)(0.01f * this.mainForm.gridWidth + 0.5f));
					}
					else
					{
						HandlePoint startPt = this.mainForm.startPt;
						if (startPt.x > x - 0.01f * this.mainForm.gridWidth)
							startPt.Position = new Point(x - (int)(0.01f * this.mainForm.gridWidth + 0.5f), startPt.y);
						if (startPt.y > y - 0.01f * this.mainForm.gridWidth)
							startPt.Position = new Point(startPt.x, y - (int)(0.01f * this.mainForm.gridWidth + 0.5f));
					}
					this.mainForm.DrawCurve();
				}
			}
			/// <summary>
			/// Rectangle.Contains excludes its right and bottom edges, so hits cover x - 3 to x + 2
			/// and y - 3 to y + 2.
			/// </summary>
			private bool Contains(int x, int y)
			{
				Point topLeft = new Point(this.x - size, this.y - size);
				Rectangle r = new Rectangle(topLeft, new Size(2 * this.size, 2 * this.size));
				return r.Contains(x, y);
			}

			public void Draw(Graphics graphics)
			{
				Point topLeft = new Point(x - size, y - size);
				Rectangle r = new Rectangle(topLeft, new Size(2 * this.size, 2 * this.size));
				graphics.DrawRectangle(new Pen(new SolidBrush(color),1), r);
			}
		}
		#endregion

		#endregion

	}
}
