/*
 * Holds the spline tool's options as public controls that the tool reads directly. ByClicking is
 * the one read-only wrapper, over a private radio. The constructor registers the panel through
 * SetShiftFocusControl and starts it hidden.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the spline creation tool: standard or circle-Bezier splines, closed
    /// splines, tangent display, automatic depth, and whether points are placed by clicking or by
    /// dragging. CreateCurveOp reads and sets it.
    /// </summary>
    public class SplineParamControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// The circle-Bezier mode restored from saved settings, applied when the tool starts and
        /// then cleared.
        /// </summary>
        public ReferenceBoolean refIsInCBMode = null;

        public System.Windows.Forms.GroupBox gbxParams;
        public System.Windows.Forms.RadioButton rdbStandardSpline;
        public System.Windows.Forms.RadioButton rdbCBSpline;
        public System.Windows.Forms.CheckBox cbxClosed;
        public System.Windows.Forms.CheckBox cbxShowTangent;
        public System.Windows.Forms.CheckBox cbxAutoDepthInSplineCreation;
        private System.Windows.Forms.RadioButton rdbByClicking;
        private System.Windows.Forms.RadioButton rdbByDragging;
        private System.Windows.Forms.Panel pnlSplineType;
        private AnimationDesignForm mainForm;
        private BodyModControl parent;
        private System.ComponentModel.IContainer components = null;

        public SplineParamControl(AnimationDesignForm mainForm, BodyModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.parent = parent;
            this.mainForm.SetShiftFocusControl(this);
            this.Visible = false;
        }

        /// <summary>True when points are placed one per click rather than drawn by dragging.</summary>
        public bool ByClicking
        {
            get { return this.rdbByClicking.Checked; }
        }

        /// <summary>
        /// components stays null because InitializeComponent never creates a container, so only the
        /// base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The defaults are a standard spline placed by clicking, with closed, tangents and auto
        /// depth off. The two spline-type radios sit in pnlSplineType while the click and drag
        /// radios sit directly in gbxParams, so WinForms treats them as two separate exclusive
        /// groups.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbxParams = new System.Windows.Forms.GroupBox();
            this.pnlSplineType = new System.Windows.Forms.Panel();
            this.rdbStandardSpline = new System.Windows.Forms.RadioButton();
            this.rdbCBSpline = new System.Windows.Forms.RadioButton();
            this.cbxClosed = new System.Windows.Forms.CheckBox();
            this.cbxShowTangent = new System.Windows.Forms.CheckBox();
            this.cbxAutoDepthInSplineCreation = new System.Windows.Forms.CheckBox();
            this.rdbByClicking = new System.Windows.Forms.RadioButton();
            this.rdbByDragging = new System.Windows.Forms.RadioButton();
            this.gbxParams.SuspendLayout();
            this.pnlSplineType.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdbStandardSpline
            // 
            this.rdbStandardSpline.Checked = true;
            this.rdbStandardSpline.Location = new System.Drawing.Point(0, 0);
            this.rdbStandardSpline.Name = "rdbStandardSpline";
            this.rdbStandardSpline.Size = new System.Drawing.Size(176, 20);
            this.rdbStandardSpline.TabIndex = 0;
            this.rdbStandardSpline.Text = "Standard spline";
            // 
            // rdbCBSpline
            // 
            this.rdbCBSpline.Location = new System.Drawing.Point(0, 22);
            this.rdbCBSpline.Name = "rdbCBSpline";
            this.rdbCBSpline.Size = new System.Drawing.Size(176, 20);
            this.rdbCBSpline.TabIndex = 1;
            this.rdbCBSpline.Text = "Circle Bezier spline";
            // 
            // pnlSplineType
            // 
            this.pnlSplineType.Controls.Add(this.rdbStandardSpline);
            this.pnlSplineType.Controls.Add(this.rdbCBSpline);
            this.pnlSplineType.Location = new System.Drawing.Point(8, 16);
            this.pnlSplineType.Name = "pnlSplineType";
            this.pnlSplineType.Size = new System.Drawing.Size(176, 44);
            this.pnlSplineType.TabIndex = 0;
            // 
            // cbxClosed
            // 
            this.cbxClosed.Location = new System.Drawing.Point(8, 64);
            this.cbxClosed.Name = "cbxClosed";
            this.cbxClosed.Size = new System.Drawing.Size(176, 20);
            this.cbxClosed.TabIndex = 1;
            this.cbxClosed.Text = "Closed";
            // 
            // cbxShowTangent
            // 
            this.cbxShowTangent.Location = new System.Drawing.Point(8, 86);
            this.cbxShowTangent.Name = "cbxShowTangent";
            this.cbxShowTangent.Size = new System.Drawing.Size(176, 20);
            this.cbxShowTangent.TabIndex = 2;
            this.cbxShowTangent.Text = "Show tangents";
            // 
            // cbxAutoDepthInSplineCreation
            // 
            this.cbxAutoDepthInSplineCreation.Location = new System.Drawing.Point(8, 108);
            this.cbxAutoDepthInSplineCreation.Name = "cbxAutoDepthInSplineCreation";
            this.cbxAutoDepthInSplineCreation.Size = new System.Drawing.Size(176, 20);
            this.cbxAutoDepthInSplineCreation.TabIndex = 3;
            this.cbxAutoDepthInSplineCreation.Text = "Auto depth";
            // 
            // rdbByClicking
            // 
            this.rdbByClicking.Checked = true;
            this.rdbByClicking.Location = new System.Drawing.Point(8, 134);
            this.rdbByClicking.Name = "rdbByClicking";
            this.rdbByClicking.Size = new System.Drawing.Size(86, 20);
            this.rdbByClicking.TabIndex = 4;
            this.rdbByClicking.Text = "By clicking";
            // 
            // rdbByDragging
            // 
            this.rdbByDragging.Location = new System.Drawing.Point(96, 134);
            this.rdbByDragging.Name = "rdbByDragging";
            this.rdbByDragging.Size = new System.Drawing.Size(88, 20);
            this.rdbByDragging.TabIndex = 5;
            this.rdbByDragging.Text = "By dragging";
            // 
            // gbxParams
            // 
            this.gbxParams.Controls.AddRange(new System.Windows.Forms.Control[] { this.pnlSplineType, this.cbxClosed, this.cbxShowTangent, this.cbxAutoDepthInSplineCreation, this.rdbByClicking, this.rdbByDragging });
            this.gbxParams.Location = new System.Drawing.Point(0, 0);
            this.gbxParams.Name = "gbxParams";
            this.gbxParams.Size = new System.Drawing.Size(192, 164);
            this.gbxParams.TabIndex = 0;
            this.gbxParams.TabStop = false;
            // 
            // SplineParamControl
            // 
            this.Controls.Add(this.gbxParams);
            this.Name = "SplineParamControl";
            this.Size = new System.Drawing.Size(192, 164);
            this.pnlSplineType.ResumeLayout(false);
            this.gbxParams.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
