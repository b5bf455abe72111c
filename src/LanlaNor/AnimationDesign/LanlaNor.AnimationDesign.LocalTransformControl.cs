/*
 * Presents Move, Rotate and Scale as three radio buttons in one group box, so choosing one clears
 * the others, with Move checked by default. MoveStyle, RotateStyle and ScaleStyle report which one
 * is chosen. SaveCustomSettings writes the three states to a single row of a DataSet table named
 * after the class. LoadCustomSettings reads that table back by the same name and then hands the
 * DataSet to the base class.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LanlaNor;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
    public class LocalTransformCotrol : ToolOptionControl
    {
        public RadioButton rdbScale;
        public RadioButton rdbRotate;
        public RadioButton rdbMove;
        private GroupBox groupBox1;

        public bool MoveStyle
        {
            get { return this.rdbMove.Checked; }
        }

        public bool RotateStyle
        {
            get { return this.rdbRotate.Checked; }
        }

        public bool ScaleStyle
        {
            get { return this.rdbScale.Checked; }
        }

        public LocalTransformCotrol()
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
            this.rdbScale = new System.Windows.Forms.RadioButton();
            this.rdbRotate = new System.Windows.Forms.RadioButton();
            this.rdbMove = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbScale);
            this.groupBox1.Controls.Add(this.rdbRotate);
            this.groupBox1.Controls.Add(this.rdbMove);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 316);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            // 
            // rdbScale
            // 
            this.rdbScale.Location = new System.Drawing.Point(59, 68);
            this.rdbScale.Name = "rdbScale";
            this.rdbScale.Size = new System.Drawing.Size(52, 17);
            this.rdbScale.TabIndex = 6;
            this.rdbScale.Text = "Scale";
            this.rdbScale.UseVisualStyleBackColor = true;
            // 
            // rdbRotate
            // 
            this.rdbRotate.Location = new System.Drawing.Point(59, 45);
            this.rdbRotate.Name = "rdbRotate";
            this.rdbRotate.Size = new System.Drawing.Size(57, 17);
            this.rdbRotate.TabIndex = 5;
            this.rdbRotate.Text = "Rotate";
            this.rdbRotate.UseVisualStyleBackColor = true;
            // 
            // rdbMove
            // 
            this.rdbMove.Checked = true;
            this.rdbMove.Location = new System.Drawing.Point(59, 22);
            this.rdbMove.Name = "rdbMove";
            this.rdbMove.Size = new System.Drawing.Size(52, 17);
            this.rdbMove.TabIndex = 4;
            this.rdbMove.TabStop = true;
            this.rdbMove.Text = "Move";
            this.rdbMove.UseVisualStyleBackColor = true;
            // 
            // LocalTransformCotrol
            // 
            this.Controls.Add(this.groupBox1);
            this.Name = "LocalTransformCotrol";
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
            // Tables.Add throws if the DataSet already contains a table with this name.
            DataTable dt = new DataTable("LocalTransformCotrol");
            ds.Tables.Add(dt);
            dt.Columns.Add(new System.Data.DataColumn("rdbMove", typeof(bool)));
            dt.Columns.Add(new System.Data.DataColumn("rdbRotate", typeof(bool)));
            dt.Columns.Add(new System.Data.DataColumn("rdbScale", typeof(bool)));
            DataRow dr = dt.NewRow();
            dt.Rows.Add(dr);
            dr["rdbMove"] = this.rdbMove.Checked;
            dr["rdbRotate"] = this.rdbRotate.Checked;
            dr["rdbScale"] = this.rdbScale.Checked;

            base.SaveCustomSettings(ds);
        }

        public override void LoadCustomSettings(System.Data.DataSet ds)
        {
            try
            {
                DataTable dt = ds.Tables["LocalTransformCotrol"];
                if (dt != null)
                {
                    // If the table is absent these steps are skipped and the current choice stays.
                    // An empty table or a missing column throws into the catch instead.
                    DataRow dr = dt.Rows[0];
                    // Values are applied in saved order, and setting a button true unchecks the
                    // others. A saved Rotate=true therefore ends with only Rotate checked.
                    this.rdbMove.Checked = (bool)dr["rdbMove"];
                    this.rdbRotate.Checked = (bool)dr["rdbRotate"];
                    this.rdbScale.Checked = (bool)dr["rdbScale"];
                }
                // Runs only when the lines above succeed, so a failed read also skips the base
                // class's own settings.
                base.LoadCustomSettings(ds);
            }
            catch (Exception w)
            {
                if (AbstractGraphicWindow.DebugingStatic) MessageBox.Show(w.ToString());
            }
        }

    }
}
