/*
 * A WinForms options panel for moving curve points. It exposes the constraint-plane choice and the
 * naturalization choice as read-only properties, and the snap and tangent controls as public
 * fields. Ticking "Show tangent" redraws every view through the main form's graphic window. The
 * "Show tangent" box is hidden while the panel is moved into the tool dialog and shown again
 * afterwards. The checkbox and radio-button states are saved to, and restored from, a DataSet
 * table named "MoveCurvePointCtrl".
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public class MoveCurvePointCtrl : ToolOptionControl
	{
		/// <summary>
		/// Supplies the graphic window used for redraws, and is told about this control in the
		/// constructor.
		/// </summary>
		AnimationDesignForm	   mainForm;
		VertexModControl    parent;

		//*********************
		// Begin Variable Declaration 
		//*********************

		public System.Windows.Forms.GroupBox	gbxMain;


		/// <summary>
		/// True only when the radio button labelled "None" in the Constraint Plane group is
		/// checked; "World plane" is checked by default, so this starts false.
		/// </summary>
		public bool MoveInViewPlane
		{
			get	{ return rdbViewPlane.Checked; }
		}
		
		/// <summary>
		/// Read from a group the designer hides, so the user cannot change it. It keeps the
		/// designer default (true) unless LoadCustomSettings restores another value.
		/// </summary>
		public bool NaturalizeWhole
		{
			get	{ return rdbAutoNaturalizeWhole.Checked; }
		}
		
		public bool NaturalizeAtPt
		{
			get	{ return rdbAutoNaturalizePoint.Checked; }
		}


		
		

		public System.Windows.Forms.CheckBox	cbxSnapToGridLine;
		public System.Windows.Forms.CheckBox	cbxSnapToGridPoint;
		public System.Windows.Forms.CheckBox	cbxSnapToMesh;
		public System.Windows.Forms.CheckBox	cbxSnapToVertex;
		public System.Windows.Forms.CheckBox	cbxSnapToEdgeMidPt;
		public System.Windows.Forms.CheckBox	cbxSnapToEdge;

		public System.Windows.Forms.RadioButton	rdbCurveTangentCusp;
		public System.Windows.Forms.RadioButton	rdbCurveTangentAsymmetry;
		public System.Windows.Forms.RadioButton	rdbCurveTangentSymmetry;

		/// <summary>
		/// A null graphicWindow on the main form casts to null rather than throwing, which the
		/// CheckedChanged handler relies on. Any other type that is not
		/// AnimationDesignGraphicWindow throws InvalidCastException.
		/// </summary>
		private AnimationDesignGraphicWindow	graphicWindow 
		{ 
			get {return (AnimationDesignGraphicWindow) mainForm.graphicWindow; } 
		}

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdbAutoNaturalizePoint;
        private System.Windows.Forms.RadioButton rdbAutoNaturalizeWhole;
        private System.Windows.Forms.GroupBox groupBox2;
        public System.Windows.Forms.CheckBox cbxShowTangent;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton rdbViewPlane;
        private System.Windows.Forms.RadioButton rdbAxisPlane;
        public System.Windows.Forms.RadioButton rdbNoAutoNaturalization;
        private System.ComponentModel.Container components = null;
        //*********************
        // End Variable Declaration 
        //********************


        public MoveCurvePointCtrl( AnimationDesignForm mainForm, VertexModControl parent )
		{
			InitializeComponent();
			
			this.mainForm = mainForm;
            // Runs after mainForm is assigned, because it is called through that field.
            this.mainForm.SetShiftFocusControl(this);
			this.parent = parent;
			
			Visible = false;
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rdbAxisPlane = new System.Windows.Forms.RadioButton();
            this.rdbViewPlane = new System.Windows.Forms.RadioButton();
            this.cbxShowTangent = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbCurveTangentSymmetry = new System.Windows.Forms.RadioButton();
            this.rdbCurveTangentAsymmetry = new System.Windows.Forms.RadioButton();
            this.rdbCurveTangentCusp = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbNoAutoNaturalization = new System.Windows.Forms.RadioButton();
            this.rdbAutoNaturalizePoint = new System.Windows.Forms.RadioButton();
            this.rdbAutoNaturalizeWhole = new System.Windows.Forms.RadioButton();
            this.cbxSnapToVertex = new System.Windows.Forms.CheckBox();
            this.cbxSnapToEdgeMidPt = new System.Windows.Forms.CheckBox();
            this.cbxSnapToEdge = new System.Windows.Forms.CheckBox();
            this.cbxSnapToMesh = new System.Windows.Forms.CheckBox();
            this.cbxSnapToGridLine = new System.Windows.Forms.CheckBox();
            this.cbxSnapToGridPoint = new System.Windows.Forms.CheckBox();
            this.gbxMain.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.groupBox3);
            this.gbxMain.Controls.Add(this.cbxShowTangent);
            this.gbxMain.Controls.Add(this.groupBox2);
            this.gbxMain.Controls.Add(this.cbxSnapToVertex);
            this.gbxMain.Controls.Add(this.cbxSnapToEdgeMidPt);
            this.gbxMain.Controls.Add(this.cbxSnapToEdge);
            this.gbxMain.Controls.Add(this.cbxSnapToMesh);
            this.gbxMain.Controls.Add(this.cbxSnapToGridLine);
            this.gbxMain.Controls.Add(this.cbxSnapToGridPoint);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 494);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rdbAxisPlane);
            this.groupBox3.Controls.Add(this.rdbViewPlane);
            this.groupBox3.Location = new System.Drawing.Point(6, 19);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(180, 47);
            this.groupBox3.TabIndex = 64;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Constraint Plane";
            // 
            // rdbAxisPlane
            // 
            this.rdbAxisPlane.Checked = true;
            this.rdbAxisPlane.Location = new System.Drawing.Point(82, 19);
            this.rdbAxisPlane.Name = "rdbAxisPlane";
            this.rdbAxisPlane.Size = new System.Drawing.Size(82, 17);
            this.rdbAxisPlane.TabIndex = 1; 
            this.rdbAxisPlane.TabStop = true;
            this.rdbAxisPlane.Text = "World plane";
            // 
            // rdbViewPlane
            // 
            this.rdbViewPlane.Location = new System.Drawing.Point(16, 19);
            this.rdbViewPlane.Name = "rdbViewPlane";
            this.rdbViewPlane.Size = new System.Drawing.Size(51, 17);
            this.rdbViewPlane.TabIndex = 0;
            this.rdbViewPlane.Text = "None";
            // 
            // cbxShowTangent
            // 
            this.cbxShowTangent.Checked = true;
            this.cbxShowTangent.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxShowTangent.Location = new System.Drawing.Point(22, 92);
            this.cbxShowTangent.Name = "cbxShowTangent";
            this.cbxShowTangent.Size = new System.Drawing.Size(112, 24);
            this.cbxShowTangent.TabIndex = 63;
            this.cbxShowTangent.Text = "Show tangent";
            this.cbxShowTangent.CheckedChanged += new System.EventHandler(this.cbxShowTangent_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbCurveTangentSymmetry);
            this.groupBox2.Controls.Add(this.rdbCurveTangentAsymmetry);
            this.groupBox2.Controls.Add(this.rdbCurveTangentCusp);
            this.groupBox2.Controls.Add(this.groupBox1);
            this.groupBox2.Location = new System.Drawing.Point(6, 131);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(180, 80);
            this.groupBox2.TabIndex = 62;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Move Tangent Options";
            // 
            // rdbCurveTangentSymmetry
            // 
            this.rdbCurveTangentSymmetry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbCurveTangentSymmetry.Location = new System.Drawing.Point(16, 20);
            this.rdbCurveTangentSymmetry.Name = "rdbCurveTangentSymmetry";
            this.rdbCurveTangentSymmetry.Size = new System.Drawing.Size(80, 16);
            this.rdbCurveTangentSymmetry.TabIndex = 0;
            this.rdbCurveTangentSymmetry.Text = "symmetric";
            // 
            // rdbCurveTangentAsymmetry
            // 
            this.rdbCurveTangentAsymmetry.Checked = true;
            this.rdbCurveTangentAsymmetry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbCurveTangentAsymmetry.Location = new System.Drawing.Point(16, 38);
            this.rdbCurveTangentAsymmetry.Name = "rdbCurveTangentAsymmetry";
            this.rdbCurveTangentAsymmetry.Size = new System.Drawing.Size(80, 16);
            this.rdbCurveTangentAsymmetry.TabIndex = 1;
            this.rdbCurveTangentAsymmetry.TabStop = true;
            this.rdbCurveTangentAsymmetry.Text = "asymmetric";
            // 
            // rdbCurveTangentCusp
            // 
            this.rdbCurveTangentCusp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbCurveTangentCusp.Location = new System.Drawing.Point(16, 56);
            this.rdbCurveTangentCusp.Name = "rdbCurveTangentCusp";
            this.rdbCurveTangentCusp.Size = new System.Drawing.Size(64, 16);
            this.rdbCurveTangentCusp.TabIndex = 2;
            this.rdbCurveTangentCusp.Text = "cusp";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbNoAutoNaturalization);
            this.groupBox1.Controls.Add(this.rdbAutoNaturalizePoint);
            this.groupBox1.Controls.Add(this.rdbAutoNaturalizeWhole);
            this.groupBox1.Location = new System.Drawing.Point(108, 73);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(46, 116);
            this.groupBox1.TabIndex = 61;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Move Vertex  Options";
            this.groupBox1.Visible = false;
            // 
            // rdbNoAutoNaturalization
            // 
            this.rdbNoAutoNaturalization.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rdbNoAutoNaturalization.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbNoAutoNaturalization.Location = new System.Drawing.Point(8, 87);
            this.rdbNoAutoNaturalization.Name = "rdbNoAutoNaturalization";
            this.rdbNoAutoNaturalization.Size = new System.Drawing.Size(144, 22);
            this.rdbNoAutoNaturalization.TabIndex = 4;
            this.rdbNoAutoNaturalization.Text = "No auto naturalization";
            // 
            // rdbAutoNaturalizePoint
            // 
            this.rdbAutoNaturalizePoint.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rdbAutoNaturalizePoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbAutoNaturalizePoint.Location = new System.Drawing.Point(8, 55);
            this.rdbAutoNaturalizePoint.Name = "rdbAutoNaturalizePoint";
            this.rdbAutoNaturalizePoint.Size = new System.Drawing.Size(144, 32);
            this.rdbAutoNaturalizePoint.TabIndex = 3;
            this.rdbAutoNaturalizePoint.Text = "Auto naturalize at moved point";
            // 
            // rdbAutoNaturalizeWhole
            // 
            this.rdbAutoNaturalizeWhole.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rdbAutoNaturalizeWhole.Checked = true;
            this.rdbAutoNaturalizeWhole.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbAutoNaturalizeWhole.Location = new System.Drawing.Point(8, 23);
            this.rdbAutoNaturalizeWhole.Name = "rdbAutoNaturalizeWhole";
            this.rdbAutoNaturalizeWhole.Size = new System.Drawing.Size(136, 32);
            this.rdbAutoNaturalizeWhole.TabIndex = 2;
            this.rdbAutoNaturalizeWhole.TabStop = true;
            this.rdbAutoNaturalizeWhole.Text = "Auto naturalize whole spline";
            // 
            // cbxSnapToVertex
            // 
            this.cbxSnapToVertex.Location = new System.Drawing.Point(176, 192);
            this.cbxSnapToVertex.Name = "cbxSnapToVertex";
            this.cbxSnapToVertex.Size = new System.Drawing.Size(144, 16);
            this.cbxSnapToVertex.TabIndex = 28;
            this.cbxSnapToVertex.Text = "Snap to vertex";
            this.cbxSnapToVertex.Visible = false;
            // 
            // cbxSnapToEdgeMidPt
            // 
            this.cbxSnapToEdgeMidPt.Location = new System.Drawing.Point(176, 240);
            this.cbxSnapToEdgeMidPt.Name = "cbxSnapToEdgeMidPt";
            this.cbxSnapToEdgeMidPt.Size = new System.Drawing.Size(144, 16);
            this.cbxSnapToEdgeMidPt.TabIndex = 27;
            this.cbxSnapToEdgeMidPt.Text = "Snap to edge mid point";
            this.cbxSnapToEdgeMidPt.Visible = false;
            // 
            // cbxSnapToEdge
            // 
            this.cbxSnapToEdge.Location = new System.Drawing.Point(176, 216);
            this.cbxSnapToEdge.Name = "cbxSnapToEdge";
            this.cbxSnapToEdge.Size = new System.Drawing.Size(144, 16);
            this.cbxSnapToEdge.TabIndex = 26;
            this.cbxSnapToEdge.Text = "Snap to edge";
            this.cbxSnapToEdge.Visible = false;
            // 
            // cbxSnapToMesh
            // 
            this.cbxSnapToMesh.Location = new System.Drawing.Point(176, 264);
            this.cbxSnapToMesh.Name = "cbxSnapToMesh";
            this.cbxSnapToMesh.Size = new System.Drawing.Size(144, 16);
            this.cbxSnapToMesh.TabIndex = 22;
            this.cbxSnapToMesh.Text = "Snap to mesh surface";
            this.cbxSnapToMesh.Visible = false;
            // 
            // cbxSnapToGridLine
            // 
            this.cbxSnapToGridLine.Location = new System.Drawing.Point(176, 312);
            this.cbxSnapToGridLine.Name = "cbxSnapToGridLine";
            this.cbxSnapToGridLine.Size = new System.Drawing.Size(120, 16);
            this.cbxSnapToGridLine.TabIndex = 21;
            this.cbxSnapToGridLine.Text = "Snap to grid line";
            this.cbxSnapToGridLine.Visible = false;
            // 
            // cbxSnapToGridPoint
            // 
            this.cbxSnapToGridPoint.Location = new System.Drawing.Point(176, 288);
            this.cbxSnapToGridPoint.Name = "cbxSnapToGridPoint";
            this.cbxSnapToGridPoint.Size = new System.Drawing.Size(120, 16);
            this.cbxSnapToGridPoint.TabIndex = 20;
            this.cbxSnapToGridPoint.Text = "Snap to grid point";
            this.cbxSnapToGridPoint.Visible = false;
            // 
            // MoveCurvePointCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "MoveCurvePointCtrl";
            this.Size = new System.Drawing.Size(192, 494);
            this.gbxMain.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

	
        private void cbxShowTangent_CheckedChanged(object sender, EventArgs e)
        {
            // Redrawing lets the views pick up the new tangent visibility; without a window there
            // is nothing to refresh.
            if (graphicWindow != null)
                graphicWindow.UpdateAllViews();

            
        }

        public override void BeforeTranferToToolDialog()
        {
            // Hidden for the move into the tool dialog; AfterTranferToToolDialog makes it visible
            // again, so the two calls must come in pairs.
            this.cbxShowTangent.Visible = false;
            base.BeforeTranferToToolDialog();
        }

        public override void AfterTranferToToolDialog()
        {
            this.cbxShowTangent.Visible = true;
            base.AfterTranferToToolDialog();
        }

        public override void SaveCustomSettings(System.Data.DataSet ds)
        {

            // The DataSet must not already hold a table with this name, or Tables.Add throws, so
            // this method can run only once per DataSet.
            DataTable table = new DataTable("MoveCurvePointCtrl");
            ds.Tables.Add(table);

            table.Columns.Add(new DataColumn("cbxShowTangent", typeof(bool)));
            table.Columns.Add(new DataColumn("rdbAutoNaturalizeWhole", typeof(bool)));
            table.Columns.Add(new DataColumn("rdbAutoNaturalizePoint", typeof(bool)));
            table.Columns.Add(new DataColumn("rdbNoAutoNaturalization", typeof(bool)));
            table.Columns.Add(new DataColumn("rdbCurveTangentSymmetry", typeof(bool)));
            table.Columns.Add(new DataColumn("rdbCurveTangentAsymmetry", typeof(bool)));
            table.Columns.Add(new DataColumn("rdbCurveTangentCusp", typeof(bool)));
   


            // The row is added before it is filled; the new columns allow DBNull, so the empty row
            // is accepted.
            DataRow row = table.NewRow();
            table.Rows.Add(row);
            row["cbxShowTangent"] = cbxShowTangent.Checked;
            row["rdbAutoNaturalizeWhole"] = rdbAutoNaturalizeWhole.Checked;
            row["rdbAutoNaturalizePoint"] = rdbAutoNaturalizePoint.Checked;
            row["rdbNoAutoNaturalization"] = rdbNoAutoNaturalization.Checked;
            row["rdbCurveTangentSymmetry"] = rdbCurveTangentSymmetry.Checked;
            row["rdbCurveTangentAsymmetry"] = rdbCurveTangentAsymmetry.Checked;
            row["rdbCurveTangentCusp"] = rdbCurveTangentCusp.Checked;


            base.SaveCustomSettings(ds);
        }

        public override void LoadCustomSettings(System.Data.DataSet ds)
        {
            try
            {
                DataTable table = ds.Tables["MoveCurvePointCtrl"];
                if (table != null)
                {
                    // An empty table makes Rows[0] throw. The catch below then skips every value
                    // and also skips base.LoadCustomSettings.
                    DataRow row = table.Rows[0];

                    cbxShowTangent.Checked = (bool)row["cbxShowTangent"];
                    rdbAutoNaturalizeWhole.Checked = (bool)row["rdbAutoNaturalizeWhole"];
                    rdbAutoNaturalizePoint.Checked = (bool)row["rdbAutoNaturalizePoint"];
                    // Only this column is optional, so a table without it still loads. A missing
                    // column among the others throws and stops the load partway.
                    if (table.Columns["rdbNoAutoNaturalization"] != null)
                        rdbNoAutoNaturalization.Checked = (bool)row["rdbNoAutoNaturalization"];
                    rdbCurveTangentSymmetry.Checked = (bool)row["rdbCurveTangentSymmetry"];
                    rdbCurveTangentAsymmetry.Checked = (bool)row["rdbCurveTangentAsymmetry"];
                    rdbCurveTangentCusp.Checked = (bool)row["rdbCurveTangentCusp"];
                }

                base.LoadCustomSettings(ds);
            }
            catch (Exception ex)
            {
                // Load errors are silent unless the debug flag is set, so the controls keep
                // whatever values were set before the failure.
                if (AbstractGraphicWindow.DebugingStatic) MessageBox.Show(ex.ToString());
            }
        }

    }
}
