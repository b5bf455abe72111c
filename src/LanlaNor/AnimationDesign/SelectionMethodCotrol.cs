/*
 * Holds the selection tool's option panel: four radio buttons in one group box pick a single
 * selection shape, and a separate check box turns ray casting on or off. The read-only properties
 * report the live Checked state of each control. SaveCustomSettings writes all five flags as one
 * row of a named DataTable in a shared DataSet, then calls the base save. LoadCustomSettings reads
 * that row back by the same column names before calling the base load. It swallows any failure and
 * shows it only when the static debug flag is set.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Options for the selection shape (square, lasso, circle, path paint) plus ray casting. Square
    /// is checked at start. Stored in the "SelectionMethodCotrol" table.
    /// </summary>
    public class SelectionMethodCotrol : ToolOptionControl
    {
        private GroupBox groupBox1;

        /// <summary>
        /// The four shape buttons all sit in groupBox1, so they form one exclusive group.
        /// </summary>
        public RadioButton rdbLasso;
        public RadioButton rdbSquare;

        public RadioButton rdbPathPaint;
        public RadioButton rdbCircle;
        /// <summary>
        /// This is a check box, so ray casting is independent of the shape choice.
        /// </summary>
        public CheckBox cbxRayCast;


        /// <summary>
        /// Each property reads Checked at call time and nothing is cached, so after a load the
        /// getters reflect the loaded row.
        /// </summary>
        public bool Square
        {
            get
            {
                return this.rdbSquare.Checked;
            }
        }

        public bool Lasso
        {
            get
            {
                return this.rdbLasso.Checked;
            }
        }


        public bool Circle
        {
            get
            {
                return this.rdbCircle.Checked;
            }
        }

        public bool PathPaint
        {
            get
            {
                return this.rdbPathPaint.Checked;
            }
        }

        public bool RayCast
        {
            get
            {
                return this.cbxRayCast.Checked;
            }
        }



        public SelectionMethodCotrol()
        {
            // This call is required by the Windows.Forms Form Designer.
            InitializeComponent();
        }



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (oy != null)
                {
                    oy.Dispose();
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxRayCast = new System.Windows.Forms.CheckBox();
            this.rdbPathPaint = new System.Windows.Forms.RadioButton();
            this.rdbCircle = new System.Windows.Forms.RadioButton();
            this.rdbLasso = new System.Windows.Forms.RadioButton();
            this.rdbSquare = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxRayCast);
            this.groupBox1.Controls.Add(this.rdbPathPaint);
            this.groupBox1.Controls.Add(this.rdbCircle);
            this.groupBox1.Controls.Add(this.rdbLasso);
            this.groupBox1.Controls.Add(this.rdbSquare);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 316);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            // 
            // cbxRayCast
            // 
            this.cbxRayCast.Location = new System.Drawing.Point(56, 121);
            this.cbxRayCast.Name = "cbxRayCast";
            this.cbxRayCast.Size = new System.Drawing.Size(103, 21);
            this.cbxRayCast.TabIndex = 6;
            this.cbxRayCast.Text = "Ray cast";
            this.cbxRayCast.UseVisualStyleBackColor = true;
            // 
            // rdbPathPaint
            // 
            this.rdbPathPaint.Location = new System.Drawing.Point(54, 88);
            this.rdbPathPaint.Name = "rdbPathPaint";
            this.rdbPathPaint.Size = new System.Drawing.Size(73, 17);
            this.rdbPathPaint.TabIndex = 4;
            this.rdbPathPaint.Text = "Path paint";
            this.rdbPathPaint.UseVisualStyleBackColor = true;
            // 
            // rdbCircle
            // 
            this.rdbCircle.Location = new System.Drawing.Point(54, 65);
            this.rdbCircle.Name = "rdbCircle";
            this.rdbCircle.Size = new System.Drawing.Size(51, 17);
            this.rdbCircle.TabIndex = 3;
            this.rdbCircle.Text = "Circle";
            this.rdbCircle.UseVisualStyleBackColor = true;
            // 
            // rdbLasso
            // 
            this.rdbLasso.Location = new System.Drawing.Point(54, 42);
            this.rdbLasso.Name = "rdbLasso";
            this.rdbLasso.Size = new System.Drawing.Size(53, 17);
            this.rdbLasso.TabIndex = 2;
            this.rdbLasso.Text = "Lasso";
            this.rdbLasso.UseVisualStyleBackColor = true;
            // 
            // rdbSquare
            // 
            this.rdbSquare.Checked = true;
            this.rdbSquare.Location = new System.Drawing.Point(54, 19);
            this.rdbSquare.Name = "rdbSquare";
            this.rdbSquare.Size = new System.Drawing.Size(59, 17);
            this.rdbSquare.TabIndex = 1;
            this.rdbSquare.TabStop = true;
            this.rdbSquare.Text = "Square";
            this.rdbSquare.UseVisualStyleBackColor = true;
            // 
            // SelectionMethodCotrol
            // 
            this.Controls.Add(this.groupBox1);
            this.Name = "SelectionMethodCotrol";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        public override void BeforeTranferToToolDialog()
        {
        }

        public override void AfterTranferToToolDialog()
        {
        }


        #region database functions

        /// <summary>
        /// The column names match the control names and must stay in step with the keys read in
        /// LoadCustomSettings.
        /// </summary>
        public override void SaveCustomSettings(DataSet ds)
        {
            // LoadCustomSettings looks the table up by this exact name. A second table with the
            // same name in one DataSet makes Add throw.
            DataTable table = new DataTable("SelectionMethodCotrol");
            ds.Tables.Add(table);
            table.Columns.Add(new DataColumn("rdbSquare", typeof(System.Boolean)));
            table.Columns.Add(new DataColumn("rdbLasso", typeof(System.Boolean)));
            table.Columns.Add(new DataColumn("rdbCircle", typeof(System.Boolean)));
            table.Columns.Add(new DataColumn("rdbPathPaint", typeof(System.Boolean)));
            table.Columns.Add(new DataColumn("cbxRayCast", typeof(System.Boolean)));

            // A single row holds all flags; loading reads only Rows[0].
            DataRow row = table.NewRow();
            table.Rows.Add(row);
            row["rdbSquare"] = this.rdbSquare.Checked;
            row["rdbLasso"] = this.rdbLasso.Checked;
            row["rdbCircle"] = this.rdbCircle.Checked;
            row["rdbPathPaint"] = this.rdbPathPaint.Checked;
            row["cbxRayCast"] = this.cbxRayCast.Checked;

            
            // The base save runs after this table is added, on the same DataSet.
            base.SaveCustomSettings(ds);
        }

        public override void LoadCustomSettings(DataSet ds)
        {
            try
            {
                DataTable table = ds.Tables["SelectionMethodCotrol"];
                if (table != null)
                {
                    // An empty table or a missing column throws into the catch. Later flags then
                    // keep their old state and the base load is skipped.
                    DataRow row = table.Rows[0];

                    // Setting a radio button to true unchecks its siblings in groupBox1. A row
                    // with all four shapes false leaves no shape selected.
                    this.rdbSquare.Checked = (System.Boolean)row["rdbSquare"];
                    // The buttons are assigned in order, so when a row marks more than one shape
                    // true, the last true one wins: Square true then Circle true leaves Circle
                    // checked.
                    this.rdbLasso.Checked = (System.Boolean)row["rdbLasso"];
                    this.rdbCircle.Checked = (System.Boolean)row["rdbCircle"];
                    this.rdbPathPaint.Checked = (System.Boolean)row["rdbPathPaint"];
                    this.cbxRayCast.Checked = (System.Boolean)row["cbxRayCast"];
                } 
                // This is reached even when the table is missing, so the base settings load
                // regardless.
                base.LoadCustomSettings(ds);
            }
            catch (Exception ex)
            {
                // Outside debug mode the exception is dropped silently, and the control keeps
                // whatever state it had.
                if (AbstractGraphicWindow.DebugingStatic)
                    MessageBox.Show(ex.ToString());
            }
        }

        #endregion
    }
}
