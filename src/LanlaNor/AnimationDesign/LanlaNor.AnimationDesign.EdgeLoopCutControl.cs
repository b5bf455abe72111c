/*
 * Holds the loop-cut tool's options. There are five radio buttons in one group box (Proportional
 * by default), so choosing one clears the others. A check box covers sliding through mixed
 * n-polygons, and a spinner sets the cut count within 1 to 20. The properties expose the radio
 * states and the count to the tool. SaveCustomSettings and LoadCustomSettings round-trip all seven
 * values through one table named after the class in a shared DataSet. Load accepts tables that
 * lack the check-box or count columns.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LanlaNor;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
    public class EdgeLoopCutCotrol : ToolOptionControl
    {
        public RadioButton rdbEdgeMidPoint;
        public RadioButton rdbProportional;
        public RadioButton rdbMaintainCurvature;
        public RadioButton rdbFixedLengthUseLastValue;
        public RadioButton rdbFixedLength;
        public CheckBox cbxAllowSlideThroghNGons;
        public NumericUpDown nudNumConnection;
        private Label lblNumConnections;
        private GroupBox groupBox1;

        public bool Proportional
        {
            get { return this.rdbProportional.Checked; }
        }

        public bool EdgeMidPoint
        {
            get { return this.rdbEdgeMidPoint.Checked; }
        }

        public bool FixedLength
        {
            get { return this.rdbFixedLength.Checked; }
        }

        public bool FixedLengthUseLastValue
        {
            get { return this.rdbFixedLengthUseLastValue.Checked; }
        }

        public bool MaintainCurvature
        {
            get { return this.rdbMaintainCurvature.Checked; }
        }

        /// <summary>
        /// Truncates the decimal spinner value and floors it at 1. Within the designer range of 1
        /// to 20, a value of 3 yields 3; any value below 1 would still yield 1.
        /// </summary>
        public int NumConnection
        {
            get { return Math.Max(1, (int)nudNumConnection.Value); }
        }

        public EdgeLoopCutCotrol()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.oy != null)
                    this.oy.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.nudNumConnection = new System.Windows.Forms.NumericUpDown();
            this.lblNumConnections = new System.Windows.Forms.Label();
            this.cbxAllowSlideThroghNGons = new System.Windows.Forms.CheckBox();
            this.rdbMaintainCurvature = new System.Windows.Forms.RadioButton();
            this.rdbFixedLengthUseLastValue = new System.Windows.Forms.RadioButton();
            this.rdbFixedLength = new System.Windows.Forms.RadioButton();
            this.rdbEdgeMidPoint = new System.Windows.Forms.RadioButton();
            this.rdbProportional = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumConnection)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.nudNumConnection);
            this.groupBox1.Controls.Add(this.lblNumConnections);
            this.groupBox1.Controls.Add(this.cbxAllowSlideThroghNGons);
            this.groupBox1.Controls.Add(this.rdbMaintainCurvature);
            this.groupBox1.Controls.Add(this.rdbFixedLengthUseLastValue);
            this.groupBox1.Controls.Add(this.rdbFixedLength);
            this.groupBox1.Controls.Add(this.rdbEdgeMidPoint);
            this.groupBox1.Controls.Add(this.rdbProportional);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 316);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            // 
            // nudNumConnection
            // 
            this.nudNumConnection.Location = new System.Drawing.Point(102, 175);
            this.nudNumConnection.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nudNumConnection.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudNumConnection.Name = "nudNumConnection";
            this.nudNumConnection.Size = new System.Drawing.Size(50, 20);
            this.nudNumConnection.TabIndex = 23;
            this.nudNumConnection.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblNumConnections
            // 
            this.lblNumConnections.Location = new System.Drawing.Point(21, 177);
            this.lblNumConnections.Name = "lblNumConnections";
            this.lblNumConnections.Size = new System.Drawing.Size(75, 20);
            this.lblNumConnections.TabIndex = 22;
            this.lblNumConnections.Text = "Num cuts";
            // 
            // cbxAllowSlideThroghNGons
            // 
            this.cbxAllowSlideThroghNGons.Location = new System.Drawing.Point(24, 139);
            this.cbxAllowSlideThroghNGons.Name = "cbxAllowSlideThroghNGons";
            this.cbxAllowSlideThroghNGons.Size = new System.Drawing.Size(154, 33);
            this.cbxAllowSlideThroghNGons.TabIndex = 6;
            this.cbxAllowSlideThroghNGons.Text = "Allow Loop Slide Through Mixed N-Polygons";
            this.cbxAllowSlideThroghNGons.UseVisualStyleBackColor = true;
            // 
            // rdbMaintainCurvature
            // 
            this.rdbMaintainCurvature.Location = new System.Drawing.Point(22, 114);
            this.rdbMaintainCurvature.Name = "rdbMaintainCurvature";
            this.rdbMaintainCurvature.Size = new System.Drawing.Size(113, 17);
            this.rdbMaintainCurvature.TabIndex = 5;
            this.rdbMaintainCurvature.Text = "Maintain curvature";
            this.rdbMaintainCurvature.UseVisualStyleBackColor = true;
            // 
            // rdbFixedLengthUseLastValue
            // 
            this.rdbFixedLengthUseLastValue.Location = new System.Drawing.Point(22, 91);
            this.rdbFixedLengthUseLastValue.Name = "rdbFixedLengthUseLastValue";
            this.rdbFixedLengthUseLastValue.Size = new System.Drawing.Size(156, 17);
            this.rdbFixedLengthUseLastValue.TabIndex = 4;
            this.rdbFixedLengthUseLastValue.Text = "Fixed length (use last value)";
            this.rdbFixedLengthUseLastValue.UseVisualStyleBackColor = true;
            // 
            // rdbFixedLength
            // 
            this.rdbFixedLength.Location = new System.Drawing.Point(22, 68);
            this.rdbFixedLength.Name = "rdbFixedLength";
            this.rdbFixedLength.Size = new System.Drawing.Size(82, 17);
            this.rdbFixedLength.TabIndex = 3;
            this.rdbFixedLength.Text = "Fixed length";
            this.rdbFixedLength.UseVisualStyleBackColor = true;
            // 
            // rdbEdgeMidPoint
            // 
            this.rdbEdgeMidPoint.Location = new System.Drawing.Point(22, 45);
            this.rdbEdgeMidPoint.Name = "rdbEdgeMidPoint";
            this.rdbEdgeMidPoint.Size = new System.Drawing.Size(95, 17);
            this.rdbEdgeMidPoint.TabIndex = 2;
            this.rdbEdgeMidPoint.Text = "Edge mid point";
            this.rdbEdgeMidPoint.UseVisualStyleBackColor = true;
            // 
            // rdbProportional
            // 
            this.rdbProportional.Checked = true;
            this.rdbProportional.Location = new System.Drawing.Point(22, 22);
            this.rdbProportional.Name = "rdbProportional";
            this.rdbProportional.Size = new System.Drawing.Size(81, 17);
            this.rdbProportional.TabIndex = 1;
            this.rdbProportional.TabStop = true;
            this.rdbProportional.Text = "Proportional";
            this.rdbProportional.UseVisualStyleBackColor = true;
            // 
            // EdgeLoopCutCotrol
            // 
            this.Controls.Add(this.groupBox1);
            this.Name = "EdgeLoopCutCotrol";
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudNumConnection)).EndInit();
            this.ResumeLayout(false);

        }

        public override void BeforeTranferToToolDialog()
        {
        }

        public override void AfterTranferToToolDialog()
        {
        }

        public override void SaveCustomSettings(System.Data.DataSet ds)
        {
            DataTable dt = new DataTable("EdgeLoopCutCotrol");
            ds.Tables.Add(dt);
            dt.Columns.Add(new System.Data.DataColumn("rdbProportional", typeof(bool)));
            dt.Columns.Add(new System.Data.DataColumn("rdbEdgeMidPoint", typeof(bool)));
            dt.Columns.Add(new System.Data.DataColumn("rdbFixedLength", typeof(bool)));
            dt.Columns.Add(new System.Data.DataColumn("rdbFixedLengthUseLastValue", typeof(bool)));
            dt.Columns.Add(new System.Data.DataColumn("rdbMaintainCurvature", typeof(bool)));
            dt.Columns.Add(new System.Data.DataColumn("cbxAllowSlideThroghNGons", typeof(bool)));
            // The count is stored as a float, and whole numbers 1 to 20 convert exactly. Load
            // unboxes it as a float, so this column type and the cast in Load must change
            // together.
            dt.Columns.Add(new System.Data.DataColumn("nudNumConnection", typeof(float)));

            DataRow dr = dt.NewRow();
            dt.Rows.Add(dr);
            dr["rdbProportional"] = this.rdbProportional.Checked;
            dr["rdbEdgeMidPoint"] = this.rdbEdgeMidPoint.Checked;
            dr["rdbFixedLength"] = this.rdbFixedLength.Checked;
            dr["rdbFixedLengthUseLastValue"] = this.rdbFixedLengthUseLastValue.Checked;
            dr["rdbMaintainCurvature"] = this.rdbMaintainCurvature.Checked;
            dr["cbxAllowSlideThroghNGons"] = this.cbxAllowSlideThroghNGons.Checked;
            dr["nudNumConnection"] = (float)this.nudNumConnection.Value;

            base.SaveCustomSettings(ds);
        }

        public override void LoadCustomSettings(System.Data.DataSet ds)
        {
            try
            {
                DataTable dt = ds.Tables["EdgeLoopCutCotrol"];
                if (dt != null)
                {
                    // The radio columns are read with no presence check. A table lacking any of
                    // them throws, and the remaining steps, including base.LoadCustomSettings, are
                    // skipped.
                    DataRow dr = dt.Rows[0];
                    // Applying the five values in order works because setting one button true
                    // unchecks its siblings, while false values check nothing. For example, a
                    // saved FixedLength=true leaves only Fixed length checked.
                    this.rdbProportional.Checked = (bool)dr["rdbProportional"];
                    this.rdbEdgeMidPoint.Checked = (bool)dr["rdbEdgeMidPoint"];
                    this.rdbFixedLength.Checked = (bool)dr["rdbFixedLength"];
                    this.rdbFixedLengthUseLastValue.Checked = (bool)dr["rdbFixedLengthUseLastValue"];
                    this.rdbMaintainCurvature.Checked = (bool)dr["rdbMaintainCurvature"];
                    // The column check and the is-bool test let a table written without this
                    // column, or holding a null in it, leave the check box in its current state.
                    if (dt.Columns["cbxAllowSlideThroghNGons"] != null && dr["cbxAllowSlideThroghNGons"] is bool)
                    {
                        this.cbxAllowSlideThroghNGons.Checked = (bool)dr["cbxAllowSlideThroghNGons"];
                    }
                    
                    if (dt.Columns["nudNumConnection"] != null)
                    {
                        // Only the column's presence is checked here. A DBNull value makes the
                        // float cast throw and ends the load in the catch.
                        My3DUtil.SetNudControlValue((float)dr["nudNumConnection"], nudNumConnection);
                    }
                }
                base.LoadCustomSettings(ds);
            }
            catch (Exception w)
            {
                // The error is shown only when AbstractGraphicWindow.DebugingStatic is set.
                // Otherwise the control silently keeps whatever values were applied before the
                // failure.
                if (AbstractGraphicWindow.DebugingStatic) MessageBox.Show(w.ToString());
            }
        }

    }
}
