/*
 * Holds the crease-growth tool's option panel: three direction radio buttons in groupBox1, two
 * length-mode radio buttons in the nested groupBox2, and an independent show-vertex check box.
 * Because groupBox2 is its own container, the length choice is exclusive only between its two
 * buttons and never clears a direction choice. One shared CheckedChanged handler enables groupBox2
 * unless one-direction growth is checked. The properties expose the live Checked states. The
 * save/load pair round-trips all six flags through a single row of a named DataTable and calls the
 * base class after each.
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
    /// Options for crease growth: the direction, proportional versus same-length growth, and
    /// whether progress vertices are shown. Stored in the "SubdGrowOptionCotrol" table.
    /// </summary>
    public class SubdCreaseGrowOptionCotrol : ToolOptionControl
    {
        private GroupBox groupBox1;
        /// <summary>
        /// This group is nested inside groupBox1 but is a separate radio container. It starts
        /// disabled, and no direction button starts checked, so it stays disabled until the handler
        /// first runs.
        /// </summary>
        private GroupBox groupBox2;

        public RadioButton rdbGrowInSameLength;
        public RadioButton rdbGrowProportion;
        public RadioButton rdbInAllDir;
        public RadioButton rdbInTwoDir;
        public RadioButton rdbInOneDir;
        /// <summary>
        /// This is a CheckBox despite its prefix, so it toggles on its own.
        /// </summary>
        private CheckBox rdbShowVertex;

        /// <summary>
        /// With no direction checked, as at start, this property and growInAllDirections both
        /// return false. There is no property for one-direction growth.
        /// </summary>
        public bool growInTwoOpositeDirections
        {
            get
            {
                return this.rdbInTwoDir.Checked;
            }
        }

        public bool growInAllDirections
        {
            get
            {
                return this.rdbInAllDir.Checked;
            }
        }

        /// <summary>
        /// Returns the button's state even while groupBox2 is disabled; by default that is true.
        /// </summary>
        public bool growProportionally
        {
            get
            {
                return this.rdbGrowProportion.Checked;
            }
        }

        public bool showProgressVertices
        {
            get
            {
                return this.rdbShowVertex.Checked;
            }
        }


        public SubdCreaseGrowOptionCotrol()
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
            this.rdbShowVertex = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbGrowProportion = new System.Windows.Forms.RadioButton();
            this.rdbGrowInSameLength = new System.Windows.Forms.RadioButton();
            this.rdbInAllDir = new System.Windows.Forms.RadioButton();
            this.rdbInTwoDir = new System.Windows.Forms.RadioButton();
            this.rdbInOneDir = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbShowVertex);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.rdbInAllDir);
            this.groupBox1.Controls.Add(this.rdbInTwoDir);
            this.groupBox1.Controls.Add(this.rdbInOneDir);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 316);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            // 
            // rdbShowVertex
            // 
            this.rdbShowVertex.Location = new System.Drawing.Point(10, 174);
            this.rdbShowVertex.Name = "rdbShowVertex";
            this.rdbShowVertex.Size = new System.Drawing.Size(128, 17);
            this.rdbShowVertex.TabIndex = 6;
            this.rdbShowVertex.Text = "Show progress vertex";
            this.rdbShowVertex.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbGrowProportion);
            this.groupBox2.Controls.Add(this.rdbGrowInSameLength);
            this.groupBox2.Enabled = false;
            this.groupBox2.Location = new System.Drawing.Point(25, 91);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(169, 64);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            // 
            // rdbGrowProportion
            // 
            this.rdbGrowProportion.Checked = true;
            this.rdbGrowProportion.Location = new System.Drawing.Point(6, 15);
            this.rdbGrowProportion.Name = "rdbGrowProportion";
            this.rdbGrowProportion.Size = new System.Drawing.Size(115, 17);
            this.rdbGrowProportion.TabIndex = 4;
            this.rdbGrowProportion.TabStop = true;
            this.rdbGrowProportion.Text = "Grow proportionally";
            this.rdbGrowProportion.UseVisualStyleBackColor = true;
            // 
            // rdbGrowInSameLength
            // 
            this.rdbGrowInSameLength.Location = new System.Drawing.Point(6, 38);
            this.rdbGrowInSameLength.Name = "rdbGrowInSameLength";
            this.rdbGrowInSameLength.Size = new System.Drawing.Size(121, 17);
            this.rdbGrowInSameLength.TabIndex = 5;
            this.rdbGrowInSameLength.Text = "Grow in same length";
            this.rdbGrowInSameLength.UseVisualStyleBackColor = true;
            // 
            // rdbInAllDir
            // 
            this.rdbInAllDir.Location = new System.Drawing.Point(10, 68);
            this.rdbInAllDir.Name = "rdbInAllDir";
            this.rdbInAllDir.Size = new System.Drawing.Size(122, 17);
            this.rdbInAllDir.TabIndex = 3;
            this.rdbInAllDir.Text = "Grow in all directions";
            this.rdbInAllDir.UseVisualStyleBackColor = true;
            this.rdbInAllDir.CheckedChanged += new System.EventHandler(this.rdbInAllDir_CheckedChanged);
            // 
            // rdbInTwoDir
            // 
            this.rdbInTwoDir.Location = new System.Drawing.Point(10, 45);
            this.rdbInTwoDir.Name = "rdbInTwoDir";
            this.rdbInTwoDir.Size = new System.Drawing.Size(172, 17);
            this.rdbInTwoDir.TabIndex = 2;
            this.rdbInTwoDir.Text = "Grow in two opposite directions";
            this.rdbInTwoDir.UseVisualStyleBackColor = true;
            this.rdbInTwoDir.CheckedChanged += new System.EventHandler(this.rdbInAllDir_CheckedChanged);
            // 
            // rdbInOneDir
            // 
            this.rdbInOneDir.Location = new System.Drawing.Point(10, 22);
            this.rdbInOneDir.Name = "rdbInOneDir";
            this.rdbInOneDir.Size = new System.Drawing.Size(125, 17);
            this.rdbInOneDir.TabIndex = 1;
            this.rdbInOneDir.Text = "Grow in one direction";
            this.rdbInOneDir.UseVisualStyleBackColor = true;
            this.rdbInOneDir.CheckedChanged += new System.EventHandler(this.rdbInAllDir_CheckedChanged);
            // 
            // SubdCreaseGrowOptionCotrol
            // 
            this.Controls.Add(this.groupBox1);
            this.Name = "SubdCreaseGrowOptionCotrol";
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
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

        public override void SaveCustomSettings(DataSet ds)
        {
            // The table name differs from the class name, and LoadCustomSettings looks it up by
            // this exact string. Adding a second table with the same name to one DataSet throws,
            // so save once per DataSet.
            DataTable table = new DataTable("SubdGrowOptionCotrol");
            ds.Tables.Add(table);
            table.Columns.Add(new DataColumn("rdbInOneDir", typeof(System.Boolean)));
            table.Columns.Add(new DataColumn("rdbInTwoDir", typeof(System.Boolean)));
            table.Columns.Add(new DataColumn("rdbInAllDir", typeof(System.Boolean)));
            table.Columns.Add(new DataColumn("rdbGrowProportion", typeof(System.Boolean)));
            table.Columns.Add(new DataColumn("rdbGrowInSameLength", typeof(System.Boolean)));
            table.Columns.Add(new DataColumn("rdbShowVertex", typeof(System.Boolean)));

            // Exactly one row is written; loading reads only Rows[0].
            DataRow row = table.NewRow();
            table.Rows.Add(row);
            row["rdbInOneDir"] = this.rdbInOneDir.Checked;
            row["rdbInTwoDir"] = this.rdbInTwoDir.Checked;
            row["rdbInAllDir"] = this.rdbInAllDir.Checked;
            row["rdbGrowProportion"] = this.rdbGrowProportion.Checked;
            row["rdbGrowInSameLength"] = this.rdbGrowInSameLength.Checked;
            row["rdbShowVertex"] = this.rdbShowVertex.Checked;

            
            base.SaveCustomSettings(ds);
        }

        public override void LoadCustomSettings(DataSet ds)
        {
            try
            {
                DataTable table = ds.Tables["SubdGrowOptionCotrol"];
                if (table != null)
                {
                    // A missing table leaves the current choices. An empty table or a missing
                    // column throws, leaving any checks already assigned and skipping
                    // base.LoadCustomSettings.
                    DataRow row = table.Rows[0];

                    // Loading a direction fires CheckedChanged whenever a value changes, which
                    // re-syncs groupBox2. If all three buttons were already unchecked, a row with
                    // all three false changes nothing and raises no event, so groupBox2 keeps its
                    // enabled state.
                    this.rdbInOneDir.Checked = (System.Boolean)row["rdbInOneDir"];
                    this.rdbInTwoDir.Checked = (System.Boolean)row["rdbInTwoDir"];
                    this.rdbInAllDir.Checked = (System.Boolean)row["rdbInAllDir"];
                    // The two length buttons are exclusive only with each other; if both are true
                    // in the row, the later one wins.
                    this.rdbGrowProportion.Checked = (System.Boolean)row["rdbGrowProportion"];
                    this.rdbGrowInSameLength.Checked = (System.Boolean)row["rdbGrowInSameLength"];
                    this.rdbShowVertex.Checked = (System.Boolean)row["rdbShowVertex"];

                } 
                // This runs even when the table is absent.
                base.LoadCustomSettings(ds);
            }
            catch (Exception ex)
            {
                // Without the static debug flag, failures are silent.
                if (AbstractGraphicWindow.DebugingStatic)
                    MessageBox.Show(ex.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Shared by all three direction buttons. The length mode applies only when growing in two
        /// or all directions, so its group is disabled for one direction.
        /// </summary>
        private void rdbInAllDir_CheckedChanged(object sender, EventArgs e)
        {
            // Reads only rdbInOneDir, so it gives the same answer whichever button raised the
            // event: checking two directions enables groupBox2, and checking one direction
            // disables it again.
            this.groupBox2.Enabled = !this.rdbInOneDir.Checked;
        }
    }
}
