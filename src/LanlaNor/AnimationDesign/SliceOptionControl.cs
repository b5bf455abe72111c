/*
 * Tool option panel holding two checkboxes, Split and vertical/horizontal constraint, which it
 * exposes as read-only properties and persists in a DataSet table named after the control.
 * SaveCustomSettings writes a one-row table before calling the base class, and LoadCustomSettings
 * reads that row back. The table and column names must therefore match in both methods.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public class SliceOptionControl : ToolOptionControl
    {
        private GroupBox groupBox1;
        private CheckBox cbxVH;
        private CheckBox cbxSplit;
        /// <summary>
        /// Reads the checkbox each time with no cached copy, so the value is always the current UI
        /// state.
        /// </summary>
        public bool Split
        {
            get
            {
                return this.cbxSplit.Checked;
            }
        }

        public bool VHConstrained
        {
            get
            {
                return this.cbxVH.Checked;
            }
        }



        public SliceOptionControl()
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
            this.cbxVH = new System.Windows.Forms.CheckBox();
            this.cbxSplit = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxVH);
            this.groupBox1.Controls.Add(this.cbxSplit);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 316);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            // 
            // cbxVH
            // 
            this.cbxVH.Location = new System.Drawing.Point(17, 43);
            this.cbxVH.Name = "cbxVH";
            this.cbxVH.Size = new System.Drawing.Size(171, 17);
            this.cbxVH.TabIndex = 1;
            this.cbxVH.Text = "Vertical/Horizontal constrained";
            this.cbxVH.UseVisualStyleBackColor = true;
            // 
            // cbxSplit
            // 
            this.cbxSplit.Location = new System.Drawing.Point(17, 20);
            this.cbxSplit.Name = "cbxSplit";
            this.cbxSplit.Size = new System.Drawing.Size(46, 17);
            this.cbxSplit.TabIndex = 0;
            this.cbxSplit.Text = "Split";
            this.cbxSplit.UseVisualStyleBackColor = true;
            // 
            // SliceOptionControl
            // 
            this.Controls.Add(this.groupBox1);
            this.Name = "SliceOptionControl";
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
        /// DataTableCollection.Add throws DuplicateNameException if the DataSet already holds a
        /// table with this name, so this may run only once per DataSet.
        /// </summary>
        public override void SaveCustomSettings(DataSet ds)
        {
            DataTable table = new DataTable("SliceOptionControl");
            ds.Tables.Add(table);
           table.Columns.Add(new DataColumn("cbxSplit", typeof(System.Boolean)));
           table.Columns.Add(new DataColumn("cbxVH", typeof(System.Boolean)));

            DataRow row = table.NewRow();
            // The row is added first and filled afterwards. This works because a DataRow's values
            // can still be set after it joins the table.
            table.Rows.Add(row);
            row["cbxSplit"] = this.cbxSplit.Checked;
            row["cbxVH"] = this.cbxVH.Checked;

            
            base.SaveCustomSettings(ds);
        }

        /// <summary>
        /// If the table is missing, the checkboxes stay unchanged and the base settings still load.
        /// If the table exists but has no rows, or a value is null or not a Boolean, the exception
        /// skips the base load too and is shown only when debugging is on.
        /// </summary>
        public override void LoadCustomSettings(DataSet ds)
        {
            try
            {
                DataTable table = ds.Tables["SliceOptionControl"];
                if (table != null)
                {
                    DataRow row = table.Rows[0];

                    this.cbxSplit.Checked = (System.Boolean)row["cbxSplit"];
                    this.cbxVH.Checked = (System.Boolean)row["cbxVH"];
                } 
                base.LoadCustomSettings(ds);
            }
            catch (Exception ex)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                    MessageBox.Show(ex.ToString());
            }
        }

        #endregion
    }
}
