/*
 * Two WinForms user controls for the animation design form: one holds bone-moving options, read by
 * the form through boolean properties, and the other holds pose copy/paste buttons. Both register
 * with the main form through SetShiftFocusControl and start hidden. In MoveBoneControl, changing
 * the moving method enables only that method's sub-options. It then re-runs the gizmo-style
 * handler so the view refreshes, and finally calls delUpdateMethod with true. The "maintain
 * orientation" checkbox calls the same callback with false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Options for moving bones.
	/// </summary>
    public class MoveBoneControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Callback that may be null, in which case nobody is notified. It is called with true when
        /// the moving method changes and false when the "maintain orientation" box changes. The
        /// constructor's own call to the method handler runs before anyone can assign it, so that
        /// first call notifies nobody.
        /// </summary>
        public DelUpdateMethod delUpdateMethod;
        public delegate void DelUpdateMethod(bool methodChanged);

        private AnimationDesignForm mainForm;
        /// <summary>
        /// Reads and casts the main form's window on every access, so it follows whatever window
        /// the form currently holds; the handlers skip the refresh when it is null.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }
        private BoneModControl parent;
		public System.Windows.Forms.GroupBox gbxMain;
		public System.Windows.Forms.CheckBox cbxCreateKeysForAllIKBones;
		public System.Windows.Forms.GroupBox gbxFrameMoveCascade;
		public System.Windows.Forms.RadioButton rdbCascadeBoneMoveLeadingBoneAxis;
		public System.Windows.Forms.RadioButton rdbCascadeBoneMoveIndividualAxis;
		public System.Windows.Forms.RadioButton rdbMoveBoneCascade;
		public System.Windows.Forms.RadioButton rdbMoveBoneRigging;
		public System.Windows.Forms.RadioButton rdbMoveBoneSingle;
		private System.Windows.Forms.GroupBox gbxMoveGismoStyle;
		public System.Windows.Forms.RadioButton rdbBetweenSpaceGismoMove;
		public System.Windows.Forms.RadioButton rdbWorldSpaceGismoMove;
		public System.Windows.Forms.RadioButton rdbFrameSpaceGismoMove;
		public System.Windows.Forms.CheckBox cbxSuppressSplineConstraintOnMovingFrames;
		public System.Windows.Forms.CheckBox cbxBoneMoveFreeChild;
		public System.Windows.Forms.CheckBox cbxHideManipulator;
		private System.Windows.Forms.CheckBox cbxRotateBoneHalfFreeChild;
        private ToolTip toolTip1;
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// Inverts the "hide manipulator" box, so the manipulator shows by default.
        /// </summary>
        public bool ShowManipulator { get { return !cbxHideManipulator.Checked; } }
        public bool LocalSpace { get { return rdbFrameSpaceGismoMove.Checked; } }
        public bool WorldSpace { get { return rdbWorldSpaceGismoMove.Checked; } }
        public bool BetweenSpace { get { return rdbBetweenSpaceGismoMove.Checked; } }
        public bool IKBoneStyle { get { return rdbMoveBoneRigging.Checked; } }
        public bool CreateKeysForAllIKBones { get { return cbxCreateKeysForAllIKBones.Checked; } }
        public bool SingleBoneStyle { get { return rdbMoveBoneSingle.Checked; } }
        /// <summary>
        /// Reads the checkbox labelled "maintain orientation".
        /// </summary>
        public bool HalfFreeChild { get { return cbxRotateBoneHalfFreeChild.Checked; } }
        public bool FreeChild { get { return cbxBoneMoveFreeChild.Checked; } }
        public bool CascadeStyle { get { return rdbMoveBoneCascade.Checked; } }
        /// <summary>
        /// The two axis options only matter under CascadeStyle; their group is disabled otherwise
        /// but keeps its checked value.
        /// </summary>
        public bool OnLeadingBoneAxis { get { return rdbCascadeBoneMoveLeadingBoneAxis.Checked; } }
        public bool OnIndividualBoneAxis { get { return rdbCascadeBoneMoveIndividualAxis.Checked; } }

        public MoveBoneControl(AnimationDesignForm mainForm, BoneModControl parent)
		{
			InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            AbstractGraphicWindow.AddToolTipControl(toolTip1);

            this.Visible = false;

            // Handlers are attached after InitializeComponent, so the designer's initial Checked
            // assignments raise no events here.
            rdbFrameSpaceGismoMove.CheckedChanged += new EventHandler(GismoStyleChanged);
            rdbWorldSpaceGismoMove.CheckedChanged += new EventHandler(GismoStyleChanged);
            rdbBetweenSpaceGismoMove.CheckedChanged += new EventHandler(GismoStyleChanged);
            rdbMoveBoneRigging.CheckedChanged += new EventHandler(rdbSingBoneRotation_CheckedChanged);
            rdbMoveBoneSingle.CheckedChanged += new EventHandler(rdbSingBoneRotation_CheckedChanged);
            rdbMoveBoneCascade.CheckedChanged += new EventHandler(rdbSingBoneRotation_CheckedChanged);
            // Runs the method handler once by hand so the enabled states match the designer's
            // default, "use IK", before the user touches anything.
            rdbSingBoneRotation_CheckedChanged(null, null);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MoveBoneControl));
			this.gbxMain = new System.Windows.Forms.GroupBox();
			this.cbxRotateBoneHalfFreeChild = new System.Windows.Forms.CheckBox();
			this.cbxHideManipulator = new System.Windows.Forms.CheckBox();
			this.cbxCreateKeysForAllIKBones = new System.Windows.Forms.CheckBox();
			this.cbxBoneMoveFreeChild = new System.Windows.Forms.CheckBox();
			this.gbxFrameMoveCascade = new System.Windows.Forms.GroupBox();
			this.rdbCascadeBoneMoveLeadingBoneAxis = new System.Windows.Forms.RadioButton();
			this.rdbCascadeBoneMoveIndividualAxis = new System.Windows.Forms.RadioButton();
			this.rdbMoveBoneCascade = new System.Windows.Forms.RadioButton();
			this.rdbMoveBoneRigging = new System.Windows.Forms.RadioButton();
			this.rdbMoveBoneSingle = new System.Windows.Forms.RadioButton();
			this.gbxMoveGismoStyle = new System.Windows.Forms.GroupBox();
			this.rdbBetweenSpaceGismoMove = new System.Windows.Forms.RadioButton();
			this.rdbWorldSpaceGismoMove = new System.Windows.Forms.RadioButton();
			this.rdbFrameSpaceGismoMove = new System.Windows.Forms.RadioButton();
			this.cbxSuppressSplineConstraintOnMovingFrames = new System.Windows.Forms.CheckBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.gbxMain.SuspendLayout();
			this.gbxFrameMoveCascade.SuspendLayout();
			this.gbxMoveGismoStyle.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbxMain
			// 
			this.gbxMain.Controls.Add(this.cbxRotateBoneHalfFreeChild);
			this.gbxMain.Controls.Add(this.cbxHideManipulator);
			this.gbxMain.Controls.Add(this.cbxCreateKeysForAllIKBones);
			this.gbxMain.Controls.Add(this.cbxBoneMoveFreeChild);
			this.gbxMain.Controls.Add(this.gbxFrameMoveCascade);
			this.gbxMain.Controls.Add(this.rdbMoveBoneCascade);
			this.gbxMain.Controls.Add(this.rdbMoveBoneRigging);
			this.gbxMain.Controls.Add(this.rdbMoveBoneSingle);
			this.gbxMain.Controls.Add(this.gbxMoveGismoStyle);
			this.gbxMain.Controls.Add(this.cbxSuppressSplineConstraintOnMovingFrames);
			this.gbxMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbxMain.Location = new System.Drawing.Point(0, 0);
			this.gbxMain.Name = "gbxMain";
			this.gbxMain.Size = new System.Drawing.Size(193, 142);
			this.gbxMain.TabIndex = 89;
			this.gbxMain.TabStop = false;
			this.gbxMain.Text = "Bone moving methods";
			// 
			// cbxRotateBoneHalfFreeChild
			// 
			this.cbxRotateBoneHalfFreeChild.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbxRotateBoneHalfFreeChild.Location = new System.Drawing.Point(63, 14);
			this.cbxRotateBoneHalfFreeChild.Name = "cbxRotateBoneHalfFreeChild";
			this.cbxRotateBoneHalfFreeChild.Size = new System.Drawing.Size(122, 18);
			this.cbxRotateBoneHalfFreeChild.TabIndex = 97;
			this.cbxRotateBoneHalfFreeChild.Text = "maintain orientation";
			this.cbxRotateBoneHalfFreeChild.CheckedChanged += new System.EventHandler(this.cbxRotateBoneHalfFreeChild_CheckedChanged);
			// 
			// cbxHideManipulator
			// 
			this.cbxHideManipulator.Location = new System.Drawing.Point(6, 95);
			this.cbxHideManipulator.Name = "cbxHideManipulator";
			this.cbxHideManipulator.Size = new System.Drawing.Size(112, 17);
			this.cbxHideManipulator.TabIndex = 96;
			this.cbxHideManipulator.Text = "hide manipulator";
			this.cbxHideManipulator.CheckedChanged += new System.EventHandler(this.cbxHideManipulator_CheckedChanged);
			// 
			// cbxCreateKeysForAllIKBones
			// 
			this.cbxCreateKeysForAllIKBones.Checked = true;
			this.cbxCreateKeysForAllIKBones.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxCreateKeysForAllIKBones.Enabled = false;
			this.cbxCreateKeysForAllIKBones.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbxCreateKeysForAllIKBones.Location = new System.Drawing.Point(174, 8);
			this.cbxCreateKeysForAllIKBones.Name = "cbxCreateKeysForAllIKBones";
			this.cbxCreateKeysForAllIKBones.Size = new System.Drawing.Size(35, 19);
			this.cbxCreateKeysForAllIKBones.TabIndex = 95;
			this.cbxCreateKeysForAllIKBones.Text = "keys for all IK bones";
			this.cbxCreateKeysForAllIKBones.Visible = false;
			// 
			// cbxBoneMoveFreeChild
			// 
			this.cbxBoneMoveFreeChild.Enabled = false;
			this.cbxBoneMoveFreeChild.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbxBoneMoveFreeChild.Location = new System.Drawing.Point(97, 35);
			this.cbxBoneMoveFreeChild.Name = "cbxBoneMoveFreeChild";
			this.cbxBoneMoveFreeChild.Size = new System.Drawing.Size(80, 22);
			this.cbxBoneMoveFreeChild.TabIndex = 94;
			this.cbxBoneMoveFreeChild.Text = "free child";
			// 
			// gbxFrameMoveCascade
			// 
			this.gbxFrameMoveCascade.Controls.Add(this.rdbCascadeBoneMoveLeadingBoneAxis);
			this.gbxFrameMoveCascade.Controls.Add(this.rdbCascadeBoneMoveIndividualAxis);
			this.gbxFrameMoveCascade.Enabled = false;
			this.gbxFrameMoveCascade.Location = new System.Drawing.Point(71, 52);
			this.gbxFrameMoveCascade.Name = "gbxFrameMoveCascade";
			this.gbxFrameMoveCascade.Size = new System.Drawing.Size(117, 43);
			this.gbxFrameMoveCascade.TabIndex = 14;
			this.gbxFrameMoveCascade.TabStop = false;
			// 
			// rdbCascadeBoneMoveLeadingBoneAxis
			// 
			this.rdbCascadeBoneMoveLeadingBoneAxis.Location = new System.Drawing.Point(3, 6);
			this.rdbCascadeBoneMoveLeadingBoneAxis.Name = "rdbCascadeBoneMoveLeadingBoneAxis";
			this.rdbCascadeBoneMoveLeadingBoneAxis.Size = new System.Drawing.Size(112, 19);
			this.rdbCascadeBoneMoveLeadingBoneAxis.TabIndex = 13;
			this.rdbCascadeBoneMoveLeadingBoneAxis.Text = "leading bone axis";
			// 
			// rdbCascadeBoneMoveIndividualAxis
			// 
			this.rdbCascadeBoneMoveIndividualAxis.Checked = true;
			this.rdbCascadeBoneMoveIndividualAxis.Location = new System.Drawing.Point(3, 21);
			this.rdbCascadeBoneMoveIndividualAxis.Name = "rdbCascadeBoneMoveIndividualAxis";
			this.rdbCascadeBoneMoveIndividualAxis.Size = new System.Drawing.Size(110, 20);
			this.rdbCascadeBoneMoveIndividualAxis.TabIndex = 12;
			this.rdbCascadeBoneMoveIndividualAxis.TabStop = true;
			this.rdbCascadeBoneMoveIndividualAxis.Text = "on individual axis";
			// 
			// rdbMoveBoneCascade
			// 
			this.rdbMoveBoneCascade.Location = new System.Drawing.Point(6, 59);
			this.rdbMoveBoneCascade.Name = "rdbMoveBoneCascade";
			this.rdbMoveBoneCascade.Size = new System.Drawing.Size(66, 14);
			this.rdbMoveBoneCascade.TabIndex = 13;
			this.rdbMoveBoneCascade.Text = "cascade";
			// 
			// rdbMoveBoneRigging
			// 
			this.rdbMoveBoneRigging.Checked = true;
			this.rdbMoveBoneRigging.Location = new System.Drawing.Point(6, 15);
			this.rdbMoveBoneRigging.Name = "rdbMoveBoneRigging";
			this.rdbMoveBoneRigging.Size = new System.Drawing.Size(55, 16);
			this.rdbMoveBoneRigging.TabIndex = 12;
			this.rdbMoveBoneRigging.TabStop = true;
			this.rdbMoveBoneRigging.Text = "use IK";
			this.toolTip1.SetToolTip(this.rdbMoveBoneRigging, "Inverse kinematic");
			// 
			// rdbMoveBoneSingle
			// 
			this.rdbMoveBoneSingle.Location = new System.Drawing.Point(6, 37);
			this.rdbMoveBoneSingle.Name = "rdbMoveBoneSingle";
			this.rdbMoveBoneSingle.Size = new System.Drawing.Size(89, 16);
			this.rdbMoveBoneSingle.TabIndex = 11;
			this.rdbMoveBoneSingle.Text = "1 single bone";
			// 
			// gbxMoveGismoStyle
			// 
			this.gbxMoveGismoStyle.Controls.Add(this.rdbBetweenSpaceGismoMove);
			this.gbxMoveGismoStyle.Controls.Add(this.rdbWorldSpaceGismoMove);
			this.gbxMoveGismoStyle.Controls.Add(this.rdbFrameSpaceGismoMove);
			this.gbxMoveGismoStyle.Location = new System.Drawing.Point(3, 107);
			this.gbxMoveGismoStyle.Name = "gbxMoveGismoStyle";
			this.gbxMoveGismoStyle.Size = new System.Drawing.Size(187, 33);
			this.gbxMoveGismoStyle.TabIndex = 90;
			this.gbxMoveGismoStyle.TabStop = false;
			// 
			// rdbBetweenSpaceGismoMove
			// 
			this.rdbBetweenSpaceGismoMove.Image = ((System.Drawing.Image)(resources.GetObject("rdbBetweenSpaceGismoMove.Image")));
			this.rdbBetweenSpaceGismoMove.Location = new System.Drawing.Point(133, 7);
			this.rdbBetweenSpaceGismoMove.Name = "rdbBetweenSpaceGismoMove";
			this.rdbBetweenSpaceGismoMove.Size = new System.Drawing.Size(34, 24);
			this.rdbBetweenSpaceGismoMove.TabIndex = 92;
			this.toolTip1.SetToolTip(this.rdbBetweenSpaceGismoMove, "Synthesized");
			// 
			// rdbWorldSpaceGismoMove
			// 
			this.rdbWorldSpaceGismoMove.Image = ((System.Drawing.Image)(resources.GetObject("rdbWorldSpaceGismoMove.Image")));
			this.rdbWorldSpaceGismoMove.Location = new System.Drawing.Point(74, 7);
			this.rdbWorldSpaceGismoMove.Name = "rdbWorldSpaceGismoMove";
			this.rdbWorldSpaceGismoMove.Size = new System.Drawing.Size(34, 24);
			this.rdbWorldSpaceGismoMove.TabIndex = 91;
			this.toolTip1.SetToolTip(this.rdbWorldSpaceGismoMove, "World space");
			// 
			// rdbFrameSpaceGismoMove
			// 
			this.rdbFrameSpaceGismoMove.Checked = true;
			this.rdbFrameSpaceGismoMove.Image = ((System.Drawing.Image)(resources.GetObject("rdbFrameSpaceGismoMove.Image")));
			this.rdbFrameSpaceGismoMove.Location = new System.Drawing.Point(14, 7);
			this.rdbFrameSpaceGismoMove.Name = "rdbFrameSpaceGismoMove";
			this.rdbFrameSpaceGismoMove.Size = new System.Drawing.Size(34, 24);
			this.rdbFrameSpaceGismoMove.TabIndex = 90;
			this.rdbFrameSpaceGismoMove.TabStop = true;
			this.toolTip1.SetToolTip(this.rdbFrameSpaceGismoMove, "Local space");
			// 
			// cbxSuppressSplineConstraintOnMovingFrames
			// 
			this.cbxSuppressSplineConstraintOnMovingFrames.Location = new System.Drawing.Point(168, 32);
			this.cbxSuppressSplineConstraintOnMovingFrames.Name = "cbxSuppressSplineConstraintOnMovingFrames";
			this.cbxSuppressSplineConstraintOnMovingFrames.Size = new System.Drawing.Size(28, 25);
			this.cbxSuppressSplineConstraintOnMovingFrames.TabIndex = 0;
			this.cbxSuppressSplineConstraintOnMovingFrames.Text = "suppress constraint";
			this.cbxSuppressSplineConstraintOnMovingFrames.Visible = false;
			// 
			// MoveBoneControl
			// 
			this.Controls.Add(this.gbxMain);
			this.Name = "MoveBoneControl";
			this.Size = new System.Drawing.Size(193, 144);
			this.gbxMain.ResumeLayout(false);
			this.gbxFrameMoveCascade.ResumeLayout(false);
			this.gbxMoveGismoStyle.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

        #region events

        /// <summary>
        /// Cascade moving only works with local space. If cascade is selected and World or Between
        /// is checked, this switches back to Frame space. That re-raises CheckedChanged and
        /// re-enters here, but setting an already checked button raises nothing, so the re-entry
        /// stops.
        /// </summary>
        void GismoStyleChanged(object sender, EventArgs e)
        {
            if (CascadeStyle) rdbFrameSpaceGismoMove.Checked = true;

            if (graphicWindow != null)
            {
                graphicWindow.UpdateView();
            }
        }

        /// <summary>
        /// Shared by all three method buttons. A switch unchecks one button and checks another, and
        /// each raises CheckedChanged, so this runs twice per switch; it sets every sub-option from
        /// current state, so the result is the same either time.
        /// </summary>
        void rdbSingBoneRotation_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbMoveBoneRigging.Checked)
            {
                cbxCreateKeysForAllIKBones.Enabled = true;
            }
            else
            {
                cbxCreateKeysForAllIKBones.Enabled = false;
            }
            if (rdbMoveBoneSingle.Checked)
            {
                cbxBoneMoveFreeChild.Enabled = true;
            }
            else
            {
                cbxBoneMoveFreeChild.Enabled = false;
            }
            if (rdbMoveBoneCascade.Checked)
            {
                gbxFrameMoveCascade.Enabled = true;
            }
            else
            {
                gbxFrameMoveCascade.Enabled = false;
            }

            // Reuses the gizmo handler so that choosing cascade forces local space and the view
            // redraws.
            GismoStyleChanged(null, null);

            if (delUpdateMethod != null) delUpdateMethod(true);
        }

        /// <summary>
        /// Refreshes every view rather than only the current one, since the manipulator can appear
        /// in each.
        /// </summary>
        private void cbxHideManipulator_CheckedChanged(object sender, EventArgs e)
        {
            if (graphicWindow != null)
            {
                graphicWindow.UpdateAllViews();
            }
        }

        private void cbxRotateBoneHalfFreeChild_CheckedChanged(object sender, EventArgs e)
        {
            if (delUpdateMethod != null) delUpdateMethod(false);
        }


        #endregion
	}

    /// <summary>
    /// Builds and hides a copy/paste panel; no click handlers are attached in this class, the
    /// buttons are public fields, and both paste buttons start disabled.
    /// </summary>
    public class PoseCopyPasteControl : System.Windows.Forms.UserControl
    {
        private AnimationDesignForm mainForm;
        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }
        private System.Windows.Forms.GroupBox gbxMain;
        public System.Windows.Forms.Button btnCopy;
        public System.Windows.Forms.Button btnPasteWhole;
        public System.Windows.Forms.Button btnPasteSelected;
        private System.ComponentModel.Container components = null;

        public PoseCopyPasteControl(AnimationDesignForm mainForm)
        {
            InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.Visible = false;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnPasteWhole = new System.Windows.Forms.Button();
            this.btnPasteSelected = new System.Windows.Forms.Button();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.btnPasteSelected);
            this.gbxMain.Controls.Add(this.btnPasteWhole);
            this.gbxMain.Controls.Add(this.btnCopy);
            this.gbxMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(193, 142);
            this.gbxMain.TabIndex = 92;
            this.gbxMain.TabStop = false;
            this.gbxMain.Text = "Pose Copy Paste";
            // 
            // btnCopy
            // 
            this.btnCopy.Location = new System.Drawing.Point(32, 32);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(120, 23);
            this.btnCopy.TabIndex = 0;
            this.btnCopy.Text = "Copy Pose";
            // 
            // btnPasteWhole
            // 
            this.btnPasteWhole.Enabled = false;
            this.btnPasteWhole.Location = new System.Drawing.Point(32, 72);
            this.btnPasteWhole.Name = "btnPasteWhole";
            this.btnPasteWhole.Size = new System.Drawing.Size(120, 23);
            this.btnPasteWhole.TabIndex = 1;
            this.btnPasteWhole.Text = "Paste Whole";
            // 
            // btnPasteSelected
            // 
            this.btnPasteSelected.Enabled = false;
            this.btnPasteSelected.Location = new System.Drawing.Point(32, 104);
            this.btnPasteSelected.Name = "btnPasteSelected";
            this.btnPasteSelected.Size = new System.Drawing.Size(120, 23);
            this.btnPasteSelected.TabIndex = 2;
            this.btnPasteSelected.Text = "Paste Selected";
            // 
            // PoseCopyPasteControl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "PoseCopyPasteControl";
            this.Size = new System.Drawing.Size(193, 144);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
