/*
 * Presents the bridge tool's options as two independent radio groups and saves part of the choice
 * to a shared DataSet, then restores it. Single and Multi sit directly in the group box, so they
 * exclude each other. The "Stop if break angle occur" and "No break" buttons sit in their own
 * panel and form a second group. The read-only properties report the checked states.
 * SaveCustomSettings writes one row to a table named after the class, and LoadCustomSettings finds
 * that table by the same name.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LanlaNor;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
	public class EdgeBridgeCotrol : ToolOptionControl
	{
        public RadioButton rdbMulti;
        public RadioButton rdbSingle;
        private Panel panel1;
        public RadioButton rdbNoBreak;
        public RadioButton radioButton1;
        private GroupBox groupBox1;

        public bool Single
        {
            get { return this.rdbSingle.Checked; }
        }

        public bool Multi
        {
            get { return this.rdbMulti.Checked; }
        }

        /// <summary>
        /// Reads false by default, because radioButton1 starts checked in the same panel.
        /// </summary>
        public bool NoBreak
        {
            get { return this.rdbNoBreak.Checked; }
        }

        public EdgeBridgeCotrol()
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.rdbNoBreak = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.rdbMulti = new System.Windows.Forms.RadioButton();
            this.rdbSingle = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.rdbMulti);
            this.groupBox1.Controls.Add(this.rdbSingle);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 316);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.rdbNoBreak);
            this.panel1.Controls.Add(this.radioButton1);
            this.panel1.Location = new System.Drawing.Point(33, 70);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(161, 47);
            this.panel1.TabIndex = 3;
            // 
            // rdbNoBreak
            // 
            this.rdbNoBreak.Location = new System.Drawing.Point(14, 25);
            this.rdbNoBreak.Name = "rdbNoBreak";
            this.rdbNoBreak.Size = new System.Drawing.Size(69, 17);
            this.rdbNoBreak.TabIndex = 3;
            this.rdbNoBreak.Text = "No break";
            this.rdbNoBreak.UseVisualStyleBackColor = true;
            // 
            // radioButton1
            // 
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new System.Drawing.Point(14, 5);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(144, 17);
            this.radioButton1.TabIndex = 2;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "Stop if break angle occur";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // rdbMulti
            // 
            this.rdbMulti.Location = new System.Drawing.Point(18, 47);
            this.rdbMulti.Name = "rdbMulti";
            this.rdbMulti.Size = new System.Drawing.Size(47, 17);
            this.rdbMulti.TabIndex = 2;
            this.rdbMulti.Text = "Multi";
            this.rdbMulti.UseVisualStyleBackColor = true;
            // 
            // rdbSingle
            // 
            this.rdbSingle.Checked = true;
            this.rdbSingle.Location = new System.Drawing.Point(18, 22);
            this.rdbSingle.Name = "rdbSingle";
            this.rdbSingle.Size = new System.Drawing.Size(54, 17);
            this.rdbSingle.TabIndex = 1;
            this.rdbSingle.TabStop = true;
            this.rdbSingle.Text = "Single";
            this.rdbSingle.UseVisualStyleBackColor = true;
            // 
            // EdgeBridgeCotrol
            // 
            this.Controls.Add(this.groupBox1);
            this.Name = "EdgeBridgeCotrol";
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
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
            // Tables.Add throws if the DataSet already holds a table of this name. Only the
            // Single/Multi pair is written; the panel's choice is not stored.
            DataTable dt = new DataTable("EdgeBridgeCotrol");
            ds.Tables.Add(dt);
            dt.Columns.Add(new System.Data.DataColumn("rdbSingle", typeof(bool)));
            dt.Columns.Add(new System.Data.DataColumn("rdbMulti", typeof(bool)));
            DataRow dr = dt.NewRow();
            dt.Rows.Add(dr);
            dr["rdbSingle"] = this.rdbSingle.Checked;
            dr["rdbMulti"] = this.rdbMulti.Checked;
            
			base.SaveCustomSettings (ds);
		}

		public override void LoadCustomSettings(System.Data.DataSet ds)
		{
			try 
			{
				DataTable dt = ds.Tables["EdgeBridgeCotrol"];
                if (dt != null)
                {
                    // An empty table makes Rows[0] throw. The catch swallows it, and
                    // base.LoadCustomSettings is then skipped as well.
                    DataRow dr = dt.Rows[0];
                    this.rdbSingle.Checked = (bool)dr["rdbSingle"];
                    this.rdbMulti.Checked = (bool)dr["rdbMulti"];
                }
				base.LoadCustomSettings(ds);
			}
			catch (Exception w)
			{
				if(AbstractGraphicWindow.DebugingStatic)MessageBox.Show(w.ToString());
			}
		}

    }
}
