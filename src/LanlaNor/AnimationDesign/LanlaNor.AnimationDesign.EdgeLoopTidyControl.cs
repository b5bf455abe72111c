/*
 * Offers the loop-tidy tool a choice between Standard and Edge mid point. The two radio buttons
 * share one group box, so they exclude each other, and Standard is the default. The two properties
 * read that choice. SaveCustomSettings and LoadCustomSettings store it as one row in a DataSet
 * table named after the class, a name both methods must agree on.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LanlaNor;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
    public class EdgeLoopTidyCotrol : ToolOptionControl
    {
        public RadioButton rdbEdgeMidPoint;
        public RadioButton rdbStandard;
        private GroupBox groupBox1;

        public bool Standard
        {
            get { return this.rdbStandard.Checked; }
        }

        public bool EdgeMidPoint
        {
            get { return this.rdbEdgeMidPoint.Checked; }
        }

        public EdgeLoopTidyCotrol()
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
            this.rdbEdgeMidPoint = new System.Windows.Forms.RadioButton();
            this.rdbStandard = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbEdgeMidPoint);
            this.groupBox1.Controls.Add(this.rdbStandard);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 316);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            // 
            // rdbEdgeMidPoint
            // 
            this.rdbEdgeMidPoint.Location = new System.Drawing.Point(38, 45);
            this.rdbEdgeMidPoint.Name = "rdbEdgeMidPoint";
            this.rdbEdgeMidPoint.Size = new System.Drawing.Size(95, 17);
            this.rdbEdgeMidPoint.TabIndex = 2;
            this.rdbEdgeMidPoint.Text = "Edge mid point";
            this.rdbEdgeMidPoint.UseVisualStyleBackColor = true;
            // 
            // rdbStandard
            // 
            this.rdbStandard.Checked = true;
            this.rdbStandard.Location = new System.Drawing.Point(38, 22);
            this.rdbStandard.Name = "rdbStandard";
            this.rdbStandard.Size = new System.Drawing.Size(68, 17);
            this.rdbStandard.TabIndex = 1;
            this.rdbStandard.TabStop = true;
            this.rdbStandard.Text = "Standard";
            this.rdbStandard.UseVisualStyleBackColor = true;
            // 
            // EdgeLoopTidyCotrol
            // 
            this.Controls.Add(this.groupBox1);
            this.Name = "EdgeLoopTidyCotrol";
            this.groupBox1.ResumeLayout(false);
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
            // Tables.Add throws if the DataSet already holds a table of this name, so each save
            // needs a DataSet without one.
            DataTable dt = new DataTable("EdgeLoopTidyCotrol");
            ds.Tables.Add(dt);
            dt.Columns.Add(new System.Data.DataColumn("rdbStandard", typeof(bool)));
            dt.Columns.Add(new System.Data.DataColumn("rdbEdgeMidPoint", typeof(bool)));
            DataRow dr = dt.NewRow();
            dt.Rows.Add(dr);
            dr["rdbStandard"] = this.rdbStandard.Checked;
            dr["rdbEdgeMidPoint"] = this.rdbEdgeMidPoint.Checked;

            base.SaveCustomSettings(ds);
        }

        public override void LoadCustomSettings(System.Data.DataSet ds)
        {
            try
            {
                DataTable dt = ds.Tables["EdgeLoopTidyCotrol"];
                if (dt != null)
                {
                    // Rows[0] assumes the single row that Save writes. An empty table or a missing
                    // column throws, and the catch then also skips base.LoadCustomSettings.
                    DataRow dr = dt.Rows[0];
                    this.rdbStandard.Checked = (bool)dr["rdbStandard"];
                    this.rdbEdgeMidPoint.Checked = (bool)dr["rdbEdgeMidPoint"];
                }
                base.LoadCustomSettings(ds);
            }
            catch (Exception w)
            {
                if (AbstractGraphicWindow.DebugingStatic) MessageBox.Show(w.ToString());
            }
        }

    }
}
