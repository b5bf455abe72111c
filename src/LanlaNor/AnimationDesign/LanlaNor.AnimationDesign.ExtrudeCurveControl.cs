/*
 * Lets the extrude-curve tool pick Axis direction (the default), Plane or Cursor direction. The
 * three radio buttons share one group box, so only one stays checked. Only the axis and plane
 * states have properties, so a caller infers Cursor direction when both read false. All three
 * states are written to one DataSet table named after the class and read back from it, with the
 * Plane column treated as optional on load.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LanlaNor;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
    public class ExtrudeCurveCotrol : ToolOptionControl
    {
        public RadioButton rdbCursorDirection;
        public RadioButton rdbAxisDirection;
        public RadioButton rdbPlane;
        private GroupBox groupBox1;

        /// <summary>
        /// True when Axis direction is checked, which is the designer default.
        /// </summary>
        public bool AixsDir
        {
            get { return this.rdbAxisDirection.Checked; }
        }

        public bool Plane
        {
            get { return this.rdbPlane.Checked; }
        }

        public ExtrudeCurveCotrol()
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
            this.rdbPlane = new System.Windows.Forms.RadioButton();
            this.rdbCursorDirection = new System.Windows.Forms.RadioButton();
            this.rdbAxisDirection = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbPlane);
            this.groupBox1.Controls.Add(this.rdbCursorDirection);
            this.groupBox1.Controls.Add(this.rdbAxisDirection);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 316);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            // 
            // rdbPlane
            // 
            this.rdbPlane.Location = new System.Drawing.Point(42, 45);
            this.rdbPlane.Name = "rdbPlane";
            this.rdbPlane.Size = new System.Drawing.Size(52, 17);
            this.rdbPlane.TabIndex = 3;
            this.rdbPlane.Text = "Plane";
            this.rdbPlane.UseVisualStyleBackColor = true;
            // 
            // rdbCursorDirection
            // 
            this.rdbCursorDirection.Location = new System.Drawing.Point(42, 68);
            this.rdbCursorDirection.Name = "rdbCursorDirection";
            this.rdbCursorDirection.Size = new System.Drawing.Size(98, 17);
            this.rdbCursorDirection.TabIndex = 2;
            this.rdbCursorDirection.Text = "Cursor direction";
            this.rdbCursorDirection.UseVisualStyleBackColor = true;
            // 
            // rdbAxisDirection
            // 
            this.rdbAxisDirection.Checked = true;
            this.rdbAxisDirection.Location = new System.Drawing.Point(42, 22);
            this.rdbAxisDirection.Name = "rdbAxisDirection";
            this.rdbAxisDirection.Size = new System.Drawing.Size(87, 17);
            this.rdbAxisDirection.TabIndex = 1;
            this.rdbAxisDirection.TabStop = true;
            this.rdbAxisDirection.Text = "Axis direction";
            this.rdbAxisDirection.UseVisualStyleBackColor = true;
            // 
            // ExtrudeCurveCotrol
            // 
            this.Controls.Add(this.groupBox1);
            this.Name = "ExtrudeCurveCotrol";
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
            // Tables.Add throws if a table of this name is already in the DataSet, and this method
            // does not catch it.
            DataTable dt = new DataTable("ExtrudeCurveCotrol");
            ds.Tables.Add(dt);
            dt.Columns.Add(new System.Data.DataColumn("rdbAxisDirection", typeof(bool)));
            dt.Columns.Add(new System.Data.DataColumn("rdbCursorDirection", typeof(bool)));
            dt.Columns.Add(new System.Data.DataColumn("rdbPlane", typeof(bool)));
            DataRow dr = dt.NewRow();
            dt.Rows.Add(dr);
            dr["rdbAxisDirection"] = this.rdbAxisDirection.Checked;
            dr["rdbCursorDirection"] = this.rdbCursorDirection.Checked;
            dr["rdbPlane"] = this.rdbPlane.Checked;

            base.SaveCustomSettings(ds);
        }

        public override void LoadCustomSettings(System.Data.DataSet ds)
        {
            try
            {
                DataTable dt = ds.Tables["ExtrudeCurveCotrol"];
                if (dt != null)
                {
                    DataRow dr = dt.Rows[0];
                    this.rdbAxisDirection.Checked = (bool)dr["rdbAxisDirection"];
                    this.rdbCursorDirection.Checked = (bool)dr["rdbCursorDirection"];
                    // A table without the rdbPlane column still loads: Axis and Cursor are applied
                    // and Plane keeps its state. For example, a saved Axis=false, Cursor=true
                    // leaves Cursor direction checked, because checking it clears its siblings.
                    if (dt.Columns["rdbPlane"] != null)
                    {
                        this.rdbPlane.Checked = (bool)dr["rdbPlane"];
                    }
                }
                base.LoadCustomSettings(ds);
            }
            catch (Exception w)
            {
                // Any failure, such as a DBNull in a column or an empty table, lands here. It is
                // shown only under the debug flag, and base.LoadCustomSettings is skipped.
                if (AbstractGraphicWindow.DebugingStatic) MessageBox.Show(w.ToString());
            }
        }


    }
}
