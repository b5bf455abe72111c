/*
 * A WinForms panel of terrain actions whose button-styled checkboxes pass clicks to the model
 * designer of the main form's graphic window: one builds a terrain from an image, the other writes
 * height maps as DDS or BMP. It reaches that window through the main form given to its
 * constructor, starts hidden, and exposes the slope-falloff spinner as a float.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    #region TerrainCtrl

    public class TerrainCtrl : UserControl
    {
        #region variables

        private AnimationDesignForm mainForm = null;
        private BodyModControl parent = null;

        public GroupBox gbxMain;
        public CheckBox     cbxCreateNew;
        public CheckBox cbxCreateHeightMap;
        public CheckBox cbxEdge;

        private GroupBox groupBox1;
        public CheckBox cbxIncludingOuterEdges;
        public NumericUpDown nudShape;
        private Label label2;
        private NumericUpDown nudFallOut;
        private Label label1;
        public RadioButton rdbLinearSlope;
        public RadioButton rdbcurveSlope;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        public RadioButton rdbBMP;
        public RadioButton rdbDDS;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

        #region accessors

        /// <summary>
        /// The spinner allows 0.1 to 1000 in steps of 0.1 and starts at 10, so by default this
        /// returns 10.0f.
        /// </summary>
        public float SlopeFalloff
        {
		    get { return (float)nudFallOut.Value; }
	    }

        private AnimationDesignGraphicWindow graphicWindow
        {
            // Explicit cast, so it throws InvalidCastException if the form's window is of another
            // type.
            get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; }
        }

        #endregion

        #region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mainForm"></param>
        /// <param name="parent"></param>
        public TerrainCtrl(AnimationDesignForm mainForm, BodyModControl parent)
        {
            // This call is required by the Windows.Forms Form Designer.
            InitializeComponent();

            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);

            this.parent = parent;

            // Both boxes have AutoCheck off, so a click never toggles them and they act as push
            // buttons that only raise Click.
            this.cbxCreateNew.Click += new EventHandler(this.cbxCreateNew_Click);
            this.cbxCreateHeightMap.Click += new EventHandler(this.cbxCreateHeightMap_Click);

            // Stays hidden until the owning code shows it.
            this.Visible = false;
        }
        #endregion

        #region event handlers

        /// <summary>A new terrain in the scene from a height image.</summary>
        private void cbxCreateNew_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.CreateTerrainFromImage();
        }

        /// <summary>The height map of the selected meshes, in the format chosen below the button.</summary>
        private void cbxCreateHeightMap_Click(object sender, EventArgs e)
        {
            // rdbDDS and rdbBMP share gbxMain as their radio group, so false here means BMP; DDS
            // is checked at start.
            graphicWindow.modelDesigner.CreateTerrainHeightMap(rdbDDS.Checked);
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base call disposes the child controls added in InitializeComponent.
            base.Dispose(disposing);
        }

        #endregion
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.rdbDDS = new System.Windows.Forms.RadioButton();
            this.rdbBMP = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbcurveSlope = new System.Windows.Forms.RadioButton();
            this.rdbLinearSlope = new System.Windows.Forms.RadioButton();
            this.nudFallOut = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.nudShape = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxIncludingOuterEdges = new System.Windows.Forms.CheckBox();
            this.cbxCreateHeightMap = new System.Windows.Forms.CheckBox();
            this.cbxCreateNew = new System.Windows.Forms.CheckBox();
            this.cbxEdge = new System.Windows.Forms.CheckBox();
            this.gbxMain.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFallOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudShape)).BeginInit();
            this.SuspendLayout();
            //
            // gbxMain
            //
            this.gbxMain.Controls.Add(this.rdbDDS);
            this.gbxMain.Controls.Add(this.rdbBMP);
            this.gbxMain.Controls.Add(this.groupBox3);
            this.gbxMain.Controls.Add(this.groupBox2);
            this.gbxMain.Controls.Add(this.groupBox1);
            this.gbxMain.Controls.Add(this.cbxCreateHeightMap);
            this.gbxMain.Controls.Add(this.cbxCreateNew);
            this.gbxMain.Controls.Add(this.cbxEdge);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(200, 366);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            //
            // rdbDDS
            //
            this.rdbDDS.Checked = true;
            this.rdbDDS.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbDDS.Location = new System.Drawing.Point(104, 120);
            this.rdbDDS.Name = "rdbDDS";
            this.rdbDDS.Size = new System.Drawing.Size(80, 16);
            this.rdbDDS.TabIndex = 142;
            this.rdbDDS.TabStop = true;
            this.rdbDDS.Text = "DDS R32F";
            //
            // rdbBMP
            //
            this.rdbBMP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbBMP.Location = new System.Drawing.Point(32, 120);
            this.rdbBMP.Name = "rdbBMP";
            this.rdbBMP.Size = new System.Drawing.Size(48, 16);
            this.rdbBMP.TabIndex = 141;
            this.rdbBMP.Text = "BMP";
            //
            // groupBox3
            //
            this.groupBox3.Location = new System.Drawing.Point(8, 56);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(184, 8);
            this.groupBox3.TabIndex = 140;
            this.groupBox3.TabStop = false;
            //
            // groupBox2
            //
            this.groupBox2.Location = new System.Drawing.Point(8, 144);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(184, 8);
            this.groupBox2.TabIndex = 139;
            this.groupBox2.TabStop = false;
            //
            // groupBox1
            //
            this.groupBox1.Controls.Add(this.rdbcurveSlope);
            this.groupBox1.Controls.Add(this.rdbLinearSlope);
            this.groupBox1.Controls.Add(this.nudFallOut);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.nudShape);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cbxIncludingOuterEdges);
            this.groupBox1.Location = new System.Drawing.Point(16, 200);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(168, 88);
            this.groupBox1.TabIndex = 138;
            this.groupBox1.TabStop = false;
            //
            // rdbcurveSlope
            //
            this.rdbcurveSlope.Checked = true;
            this.rdbcurveSlope.Location = new System.Drawing.Point(136, 64);
            this.rdbcurveSlope.Name = "rdbcurveSlope";
            this.rdbcurveSlope.Size = new System.Drawing.Size(104, 16);
            this.rdbcurveSlope.TabIndex = 145;
            this.rdbcurveSlope.TabStop = true;
            this.rdbcurveSlope.Text = "curve slope";
            this.rdbcurveSlope.Visible = false;
            //
            // rdbLinearSlope
            //
            this.rdbLinearSlope.Location = new System.Drawing.Point(136, 80);
            this.rdbLinearSlope.Name = "rdbLinearSlope";
            this.rdbLinearSlope.Size = new System.Drawing.Size(104, 16);
            this.rdbLinearSlope.TabIndex = 144;
            this.rdbLinearSlope.Text = "linear slope";
            this.rdbLinearSlope.Visible = false;
            //
            // nudFallOut
            //
            this.nudFallOut.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudFallOut.DecimalPlaces = 1;
            this.nudFallOut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudFallOut.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudFallOut.Location = new System.Drawing.Point(88, 56);
            this.nudFallOut.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudFallOut.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudFallOut.Name = "nudFallOut";
            this.nudFallOut.Size = new System.Drawing.Size(48, 20);
            this.nudFallOut.TabIndex = 142;
            this.nudFallOut.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            //
            // label1
            //
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 56);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 17);
            this.label1.TabIndex = 143;
            this.label1.Text = "slope falloff";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // nudShape
            //
            this.nudShape.DecimalPlaces = 2;
            this.nudShape.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudShape.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudShape.Location = new System.Drawing.Point(128, 24);
            this.nudShape.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.nudShape.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudShape.Name = "nudShape";
            this.nudShape.Size = new System.Drawing.Size(48, 20);
            this.nudShape.TabIndex = 140;
            this.nudShape.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudShape.Visible = false;
            //
            // label2
            //
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(120, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 17);
            this.label2.TabIndex = 141;
            this.label2.Text = "shape";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label2.Visible = false;
            //
            // cbxIncludingOuterEdges
            //
            this.cbxIncludingOuterEdges.Checked = true;
            this.cbxIncludingOuterEdges.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxIncludingOuterEdges.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxIncludingOuterEdges.Location = new System.Drawing.Point(22, 24);
            this.cbxIncludingOuterEdges.Name = "cbxIncludingOuterEdges";
            this.cbxIncludingOuterEdges.Size = new System.Drawing.Size(136, 24);
            this.cbxIncludingOuterEdges.TabIndex = 138;
            this.cbxIncludingOuterEdges.Text = "including outer edges";
            //
            // cbxCreateHeightMap
            //
            this.cbxCreateHeightMap.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCreateHeightMap.AutoCheck = false;
            this.cbxCreateHeightMap.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCreateHeightMap.Location = new System.Drawing.Point(32, 80);
            this.cbxCreateHeightMap.Name = "cbxCreateHeightMap";
            this.cbxCreateHeightMap.Size = new System.Drawing.Size(128, 23);
            this.cbxCreateHeightMap.TabIndex = 136;
            this.cbxCreateHeightMap.Text = "Create Height Maps";
            this.cbxCreateHeightMap.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // cbxCreateNew
            //
            this.cbxCreateNew.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCreateNew.AutoCheck = false;
            this.cbxCreateNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCreateNew.Location = new System.Drawing.Point(32, 24);
            this.cbxCreateNew.Name = "cbxCreateNew";
            this.cbxCreateNew.Size = new System.Drawing.Size(128, 23);
            this.cbxCreateNew.TabIndex = 135;
            this.cbxCreateNew.Text = "Create New";
            this.cbxCreateNew.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // cbxEdge
            //
            this.cbxEdge.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEdge.AutoCheck = false;
            this.cbxEdge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEdge.Location = new System.Drawing.Point(32, 168);
            this.cbxEdge.Name = "cbxEdge";
            this.cbxEdge.Size = new System.Drawing.Size(128, 23);
            this.cbxEdge.TabIndex = 137;
            this.cbxEdge.Text = "EdgeTerrain Array";
            this.cbxEdge.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // TerrainCtrl
            //
            this.Controls.Add(this.gbxMain);
            this.Name = "TerrainCtrl";
            this.Size = new System.Drawing.Size(200, 366);
            this.gbxMain.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudFallOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudShape)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
    #endregion
}
