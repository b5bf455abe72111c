/*
 * A WinForms panel that only displays measurement results; it computes nothing except the vector
 * length. Offsets, distance and area go through My3DUtil.ConvertFloatValueToUnitString, and angles
 * show with two decimals and a degree sign. The constructor registers the panel with the main
 * form, hides it, and fills every value label with zero. The area is computed only when the button
 * is clicked, through whatever delegate has been assigned from outside.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the measure tool: the measured offset per axis and its length in the
    /// current unit, the angle in space and on screen, snapping to points, and the area of the
    /// selected polygons on request. While a measurement is being taken the values show live
    /// (grey); Freeze marks them as the finished result.
    /// </summary>
    public partial class MeasureControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// The panel cannot compute an area itself, so the area button calls whichever function is
        /// assigned to this delegate field.
        /// </summary>
        public delegate float ComputePolygonSelectionArea();
        public ComputePolygonSelectionArea computePolygonSelectionArea;

        public System.Windows.Forms.GroupBox gbxParams;
        private System.Windows.Forms.Label lblX;
        private System.Windows.Forms.Label lblY;
        private System.Windows.Forms.Label lblZ;
        private System.Windows.Forms.Label lblDistance;
        private System.Windows.Forms.Label lblAngle;
        private System.Windows.Forms.Label lblScreenAngle;
        private System.Windows.Forms.Label lblArea;
        private System.Windows.Forms.CheckBox cbxSnapPoint;
        private System.Windows.Forms.Button btnArea;
        private AnimationDesignForm mainForm;
        private BodyModControl parent;
        private System.ComponentModel.IContainer components = null;

        public MeasureControl(AnimationDesignForm mainForm, BodyModControl parent)
        {
            // The labels set below are created here, so this call must run before any of the
            // SetValue or SetAngle calls.
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.parent = parent;
            this.mainForm.SetShiftFocusControl(this);
            this.Visible = false;
            // Zero values give every label its text before the first measurement arrives.
            this.SetValue(Vector3.Zero);
            this.SetAngleValue_General(0);
            this.SetAngleValue_Screen(0);
        }

        public bool UsingSnapPoint
        {
            get { return this.cbxSnapPoint.Checked; }
        }

        public void SetValue(Vector3 delta)
        {
            this.lblX.Text = "X: " + My3DUtil.ConvertFloatValueToUnitString(delta.X);
            this.lblY.Text = "Y: " + My3DUtil.ConvertFloatValueToUnitString(delta.Y);
            this.lblZ.Text = "Z: " + My3DUtil.ConvertFloatValueToUnitString(delta.Z);
            // Distance is the Euclidean length of the delta; for example, (3, 4, 0) shows 5 in the
            // current unit.
            this.lblDistance.Text = "Distance: " + My3DUtil.ConvertFloatValueToUnitString(delta.Length());
        }

        public void SetAngleValue_General(float angle)
        {
            // The "f2" format rounds to two decimals, so 45 shows as "45.00°", using the current
            // culture's decimal separator.
            this.lblAngle.Text = "Angle: " + angle.ToString("f2") + "\u00b0";
        }

        public void SetAngleValue_Screen(float angle)
        {
            this.lblScreenAngle.Text = "Screen angle: " + angle.ToString("f2") + "\u00b0";
        }

        /// <summary>
        /// Frozen values are a finished measurement and show in the normal colour; values of a
        /// measurement in progress show grey.
        /// </summary>
        public void Freeze(bool frozen)
        {
            Color color = frozen ? SystemColors.ControlText : SystemColors.GrayText;
            // Only the six value labels change colour, and the area label keeps its own colour.
            foreach (Label lbl in new Label[] { this.lblX, this.lblY, this.lblZ, this.lblDistance, this.lblAngle, this.lblScreenAngle })
            {
                lbl.ForeColor = color;
            }
        }

        private void btnArea_Click(object sender, EventArgs e)
        {
            // With no delegate assigned, the click does nothing and the area label keeps its old
            // text.
            if (this.computePolygonSelectionArea != null)
            {
                float area = this.computePolygonSelectionArea();
                // The superscript two marks the result as a squared unit.
                this.lblArea.Text = "Area: " + My3DUtil.ConvertFloatValueToUnitString(area) + "\u00b2";
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// A loop stacks the six value labels 20 pixels apart from y 16, so the last ends at 134,
        /// above the checkbox at 140. Their tab indexes run 0 to 5, and the checkbox continues at
        /// 6.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbxParams = new System.Windows.Forms.GroupBox();
            this.lblX = new System.Windows.Forms.Label();
            this.lblY = new System.Windows.Forms.Label();
            this.lblZ = new System.Windows.Forms.Label();
            this.lblDistance = new System.Windows.Forms.Label();
            this.lblAngle = new System.Windows.Forms.Label();
            this.lblScreenAngle = new System.Windows.Forms.Label();
            this.cbxSnapPoint = new System.Windows.Forms.CheckBox();
            this.btnArea = new System.Windows.Forms.Button();
            this.lblArea = new System.Windows.Forms.Label();
            this.gbxParams.SuspendLayout();
            this.SuspendLayout();
            System.Windows.Forms.Label[] values = new System.Windows.Forms.Label[] { this.lblX, this.lblY, this.lblZ, this.lblDistance, this.lblAngle, this.lblScreenAngle };
            for (int i = 0; i < values.Length; i++)
            {
                values[i].Location = new System.Drawing.Point(8, 16 + i * 20);
                values[i].Name = "lblValue" + i;
                values[i].Size = new System.Drawing.Size(176, 18);
                values[i].TabIndex = i;
                this.gbxParams.Controls.Add(values[i]);
            }
            // 
            // cbxSnapPoint
            // 
            this.cbxSnapPoint.Location = new System.Drawing.Point(8, 140);
            this.cbxSnapPoint.Name = "cbxSnapPoint";
            this.cbxSnapPoint.Size = new System.Drawing.Size(176, 20);
            this.cbxSnapPoint.TabIndex = 6;
            this.cbxSnapPoint.Text = "Snap to points";
            // 
            // btnArea
            // 
            this.btnArea.Location = new System.Drawing.Point(8, 164);
            this.btnArea.Name = "btnArea";
            this.btnArea.Size = new System.Drawing.Size(88, 22);
            this.btnArea.TabIndex = 7;
            this.btnArea.Text = "Selection Area";
            this.btnArea.Click += new System.EventHandler(this.btnArea_Click);
            // 
            // lblArea
            // 
            this.lblArea.Location = new System.Drawing.Point(8, 190);
            this.lblArea.Name = "lblArea";
            this.lblArea.Size = new System.Drawing.Size(176, 18);
            this.lblArea.TabIndex = 8;
            // 
            // gbxParams
            // 
            this.gbxParams.Controls.Add(this.cbxSnapPoint);
            this.gbxParams.Controls.Add(this.btnArea);
            this.gbxParams.Controls.Add(this.lblArea);
            this.gbxParams.Location = new System.Drawing.Point(0, 0);
            this.gbxParams.Name = "gbxParams";
            this.gbxParams.Size = new System.Drawing.Size(192, 216);
            this.gbxParams.TabIndex = 0;
            this.gbxParams.TabStop = false;
            // 
            // MeasureControl
            // 
            this.Controls.Add(this.gbxParams);
            this.Name = "MeasureControl";
            this.Size = new System.Drawing.Size(192, 216);
            this.gbxParams.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
