/*
 * A WinForms options panel for polygon extrusion that exposes its settings to callers as typed
 * properties and notifies listeners through two delegate fields. Most grouping, direction and
 * new-polygon toggles feed one shared handler that raises onExtrudStyleChanged. Edits to the
 * extrude amount go through an NTxtPtxUnitPair and reach onExtrudValueChanged only while the
 * picture box is visible. The random-percent slider is enabled only when both random weights are
 * nonzero. SaveCustomSettings writes the current choices into a one-row table of a DataSet.
 */
using SlimDX;
using System;
using System.Drawing;
using System.Windows.Forms;
namespace LanlaNor.AnimationDesign
{
    public class ExtrudePolygonCtrl : ToolOptionControl
    {
        private int segment = 1;
        /// <summary>
        /// Reads and writes nudSeg directly. The spinner's Minimum is 1 and its Maximum is the
        /// NumericUpDown default of 100, so the setter throws ArgumentOutOfRangeException for
        /// values outside 1..100.
        /// </summary>
        public int Segment
        {
            get
            {
                return (int)this.nudSeg.Value;
            }
            set
            {
                this.nudSeg.Value = (decimal)value;
            }
        }
        public bool AxisDiretion
        {
            get
            {
                return this.rdbAxisDir.Checked;
            }
        }
        public bool PushPull
        {
            get
            {
                return this.cbxPushPull.Checked;
            }
        }

        public float RandomWeight
        {
            get
            {
                return (float)this.nudRandomWeight.Value;
            }
        }

        public float RandomWeight2
        {
            get
            {
                return (float)this.nudRandomWeight2.Value;
            }
        }
        /// <summary>
        /// Returns a fraction from 0 to 1 by dividing the slider position by its Maximum. With the
        /// designer values of 50 and 100, this gives 0.5.
        /// </summary>
        public float RandomPercent
        {
            get
            {
                return ((float)this.trbRandomPercent.Value) / ((float)this.trbRandomPercent.Maximum);
            }
        }
        public bool AllowIndividualVertexRandom
        {
            get
            {
                return this.cbxAllowIndividualVertexRandom.Checked;
            }
        }
        /// <summary>
        /// Both delegates take no arguments, so listeners must read the new state back through this
        /// control's public properties and controls.
        /// </summary>
        public delegate void OnExtrudStyleChanged();
        public delegate void OnExtrudValueChanged();

        /// <summary>
        /// Raised from rdbCursorControlDir_CheckedChanged. It stays null until the owner assigns
        /// it, and each raise is null-checked.
        /// </summary>
        public ExtrudePolygonCtrl.OnExtrudStyleChanged onExtrudStyleChanged;

        public ExtrudePolygonCtrl.OnExtrudValueChanged onExtrudValueChanged;

        public NTxtPtxUnitPair nudPtxPairExtrude;

        private AnimationDesignForm mainForm;

        private PolygonModControl parent;

        /// <summary>
        /// Casts the main form's window on each read, so it throws InvalidCastException if that
        /// window is not an AnimationDesignGraphicWindow.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow
        {
            get
            {
                return (AnimationDesignGraphicWindow)this.mainForm.graphicWindow;
            }
        }

        public Button btnExtrude;

        public RadioButton rdbIndividualDir;

        private GroupBox groupBox1;

        private GroupBox groupBox2;

        public RadioButton rdbIndividual;

        public RadioButton rdbGroup;

        public CheckBox cbxCreatNewPoly;

        public RadioButton rdbInVertexNormal;

        public RadioButton rdbCursorControlDir;

        public GroupBox gbxParam;

        public RadioButton rdbSnapToSpline;

        public Button btnPreview;

        public RadioButton rdbInOneDirection;

        public PictureBox ptxExtrude;

        private TextBox txtExtrude;

        private CheckBox cbxPushPull;

        private Label label1;

        public NumericUpDown nudSeg;

        public RadioButton rdbAxisDir;

        private Label label2;

        public NumericUpDown nudRandomWeight;

        private Label label3;

        public NumericUpDown nudRandomWeight2;

        private TrackBar trbRandomPercent;

        public CheckBox cbxAllowIndividualVertexRandom;

        private Panel panel1;

        private Label label4;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// InitializeComponent must run first, because the NTxtPtxUnitPair and the helper calls
        /// below take control instances that only exist after it. The panel starts hidden.
        /// </summary>
        public ExtrudePolygonCtrl(AnimationDesignForm mainForm, PolygonModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;            
            // Links txtExtrude and ptxExtrude into one value editor whose changes call
            // OnInputValueChanged. Mouse input on the picture box is switched off on the next
            // line.
            this.nudPtxPairExtrude = new NTxtPtxUnitPair(mainForm, this.txtExtrude, this.ptxExtrude, new NTxtPtxUnitPair.OnValueChanged(this.OnInputValueChanged), 0.01f, 0f);
            this.nudPtxPairExtrude.ptxMouseDisabled = true;
            CheckBoxTwin.Create(new Control[]
            {
                this.btnExtrude,
                this.btnPreview
                
            });
            NudResetter.CreateWithNudTwin(new NumericUpDown[]
            {
                this.nudRandomWeight,
                this.nudRandomWeight2,
                this.nudSeg
            });
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The decimal int arrays use the System.Decimal bit layout. A scale of 1 in the high word
        /// makes the increment 0.1, and the sign bit makes the minimum -10. Each random weight
        /// therefore ranges from -10 to 1 in steps of 0.1 and starts at 0.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanlaNor.AnimationDesign.ExtrudePolygonCtrl));
            this.gbxParam = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxAllowIndividualVertexRandom = new System.Windows.Forms.CheckBox();
            this.nudRandomWeight = new System.Windows.Forms.NumericUpDown();
            this.trbRandomPercent = new System.Windows.Forms.TrackBar();
            this.nudRandomWeight2 = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.nudSeg = new System.Windows.Forms.NumericUpDown();
            this.cbxPushPull = new System.Windows.Forms.CheckBox();
            this.txtExtrude = new System.Windows.Forms.TextBox();
            this.ptxExtrude = new System.Windows.Forms.PictureBox();
            this.btnPreview = new System.Windows.Forms.Button();
            this.cbxCreatNewPoly = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbIndividual = new System.Windows.Forms.RadioButton();
            this.rdbGroup = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbAxisDir = new System.Windows.Forms.RadioButton();
            this.rdbSnapToSpline = new System.Windows.Forms.RadioButton();
            this.rdbCursorControlDir = new System.Windows.Forms.RadioButton();
            this.rdbInVertexNormal = new System.Windows.Forms.RadioButton();
            this.rdbInOneDirection = new System.Windows.Forms.RadioButton();
            this.rdbIndividualDir = new System.Windows.Forms.RadioButton();
            this.btnExtrude = new System.Windows.Forms.Button();
            this.gbxParam.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRandomWeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbRandomPercent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRandomWeight2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSeg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptxExtrude)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxParam
            // 
            this.gbxParam.Controls.Add(this.panel1);
            this.gbxParam.Controls.Add(this.label1);
            this.gbxParam.Controls.Add(this.nudSeg);
            this.gbxParam.Controls.Add(this.cbxPushPull);
            this.gbxParam.Controls.Add(this.txtExtrude);
            this.gbxParam.Controls.Add(this.ptxExtrude);
            this.gbxParam.Controls.Add(this.btnPreview);
            this.gbxParam.Controls.Add(this.cbxCreatNewPoly);
            this.gbxParam.Controls.Add(this.groupBox2);
            this.gbxParam.Controls.Add(this.groupBox1);
            this.gbxParam.Controls.Add(this.btnExtrude);
            this.gbxParam.Location = new System.Drawing.Point(0, 0);
            this.gbxParam.Name = "gbxParam";
            this.gbxParam.Size = new System.Drawing.Size(192, 490);
            this.gbxParam.TabIndex = 0;
            this.gbxParam.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.cbxAllowIndividualVertexRandom);
            this.panel1.Controls.Add(this.nudRandomWeight);
            this.panel1.Controls.Add(this.trbRandomPercent);
            this.panel1.Controls.Add(this.nudRandomWeight2);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Location = new System.Drawing.Point(7, 99);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(179, 132);
            this.panel1.TabIndex = 221;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(24, 81);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(122, 13);
            this.label4.TabIndex = 221;
            this.label4.Text = "Percentage(Back/Front)";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(114, 13);
            this.label2.TabIndex = 216;
            this.label2.Text = "Random Weight(Front)";
            // 
            // cbxAllowIndividualVertexRandom
            // 
            this.cbxAllowIndividualVertexRandom.Location = new System.Drawing.Point(4, 105);
            this.cbxAllowIndividualVertexRandom.Name = "cbxAllowIndividualVertexRandom";
            this.cbxAllowIndividualVertexRandom.Size = new System.Drawing.Size(176, 17);
            this.cbxAllowIndividualVertexRandom.TabIndex = 220;
            this.cbxAllowIndividualVertexRandom.Text = "Allow individual vertex random";
            // 
            // nudRandomWeight
            // 
            this.nudRandomWeight.DecimalPlaces = 1;
            this.nudRandomWeight.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudRandomWeight.Location = new System.Drawing.Point(125, 10);
            this.nudRandomWeight.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudRandomWeight.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            -2147483648});
            this.nudRandomWeight.Name = "nudRandomWeight";
            this.nudRandomWeight.Size = new System.Drawing.Size(47, 20);
            this.nudRandomWeight.TabIndex = 215;
            this.nudRandomWeight.ValueChanged += new System.EventHandler(this.nudRandomWeight_ValueChanged);
            // 
            // trbRandomPercent
            // 
            this.trbRandomPercent.Enabled = false;
            this.trbRandomPercent.Location = new System.Drawing.Point(5, 56);
            this.trbRandomPercent.Maximum = 100;
            this.trbRandomPercent.Name = "trbRandomPercent";
            this.trbRandomPercent.Size = new System.Drawing.Size(167, 45);
            this.trbRandomPercent.TabIndex = 219;
            this.trbRandomPercent.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trbRandomPercent.Value = 50;
            // 
            // nudRandomWeight2
            // 
            this.nudRandomWeight2.DecimalPlaces = 1;
            this.nudRandomWeight2.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudRandomWeight2.Location = new System.Drawing.Point(125, 33);
            this.nudRandomWeight2.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudRandomWeight2.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            -2147483648});
            this.nudRandomWeight2.Name = "nudRandomWeight2";
            this.nudRandomWeight2.Size = new System.Drawing.Size(47, 20);
            this.nudRandomWeight2.TabIndex = 217;
            this.nudRandomWeight2.ValueChanged += new System.EventHandler(this.nudRandomWeight2_ValueChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(4, 35);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(115, 13);
            this.label3.TabIndex = 218;
            this.label3.Text = "Random Weight(Back)";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 242);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 209;
            this.label1.Text = "Segments";
            // 
            // nudSeg
            // 
            this.nudSeg.Location = new System.Drawing.Point(95, 240);
            this.nudSeg.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSeg.Name = "nudSeg";
            this.nudSeg.Size = new System.Drawing.Size(91, 20);
            this.nudSeg.TabIndex = 208;
            this.nudSeg.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cbxPushPull
            // 
            this.cbxPushPull.Location = new System.Drawing.Point(108, 13);
            this.cbxPushPull.Name = "cbxPushPull";
            this.cbxPushPull.Size = new System.Drawing.Size(78, 17);
            this.cbxPushPull.TabIndex = 206;
            this.cbxPushPull.Text = "Push-Pull";
            // 
            // txtExtrude
            // 
            this.txtExtrude.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtExtrude.Location = new System.Drawing.Point(7, 11);
            this.txtExtrude.Name = "txtExtrude";
            this.txtExtrude.Size = new System.Drawing.Size(88, 20);
            this.txtExtrude.TabIndex = 205;
            // 
            // ptxExtrude
            // 
            this.ptxExtrude.Image = ((System.Drawing.Image)(resources.GetObject("ptxExtrude.Image")));
            this.ptxExtrude.Location = new System.Drawing.Point(95, 11);
            this.ptxExtrude.Name = "ptxExtrude";
            this.ptxExtrude.Size = new System.Drawing.Size(16, 20);
            this.ptxExtrude.TabIndex = 200;
            this.ptxExtrude.TabStop = false;
            this.ptxExtrude.Visible = false;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(103, 35);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(70, 23);
            this.btnPreview.TabIndex = 19;
            this.btnPreview.Text = "Preview";
            // 
            // cbxCreatNewPoly
            // 
            this.cbxCreatNewPoly.Checked = true;
            this.cbxCreatNewPoly.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxCreatNewPoly.Location = new System.Drawing.Point(24, 69);
            this.cbxCreatNewPoly.Name = "cbxCreatNewPoly";
            this.cbxCreatNewPoly.Size = new System.Drawing.Size(136, 18);
            this.cbxCreatNewPoly.TabIndex = 18;
            this.cbxCreatNewPoly.Text = "Create new polygons";
            this.cbxCreatNewPoly.CheckedChanged += new System.EventHandler(this.rdbCursorControlDir_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbIndividual);
            this.groupBox2.Controls.Add(this.rdbGroup);
            this.groupBox2.Location = new System.Drawing.Point(7, 270);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(179, 60);
            this.groupBox2.TabIndex = 17;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Polygon Grouping Options";
            // 
            // rdbIndividual
            // 
            this.rdbIndividual.Location = new System.Drawing.Point(8, 40);
            this.rdbIndividual.Name = "rdbIndividual";
            this.rdbIndividual.Size = new System.Drawing.Size(139, 16);
            this.rdbIndividual.TabIndex = 6;
            this.rdbIndividual.Text = "By individual polygon";
            this.rdbIndividual.CheckedChanged += new System.EventHandler(this.rdbCursorControlDir_CheckedChanged);
            // 
            // rdbGroup
            // 
            this.rdbGroup.Checked = true;
            this.rdbGroup.Location = new System.Drawing.Point(8, 16);
            this.rdbGroup.Name = "rdbGroup";
            this.rdbGroup.Size = new System.Drawing.Size(136, 24);
            this.rdbGroup.TabIndex = 7;
            this.rdbGroup.TabStop = true;
            this.rdbGroup.Text = "By polygon selection";
            this.rdbGroup.CheckedChanged += new System.EventHandler(this.rdbCursorControlDir_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbAxisDir);
            this.groupBox1.Controls.Add(this.rdbSnapToSpline);
            this.groupBox1.Controls.Add(this.rdbCursorControlDir);
            this.groupBox1.Controls.Add(this.rdbInVertexNormal);
            this.groupBox1.Controls.Add(this.rdbInOneDirection);
            this.groupBox1.Controls.Add(this.rdbIndividualDir);
            this.groupBox1.Location = new System.Drawing.Point(7, 337);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(179, 143);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Direction Options";
            // 
            // rdbAxisDir
            // 
            this.rdbAxisDir.Location = new System.Drawing.Point(8, 120);
            this.rdbAxisDir.Name = "rdbAxisDir";
            this.rdbAxisDir.Size = new System.Drawing.Size(87, 17);
            this.rdbAxisDir.TabIndex = 219;
            this.rdbAxisDir.Text = "Axis direction";
            // 
            // rdbSnapToSpline
            // 
            this.rdbSnapToSpline.Location = new System.Drawing.Point(8, 100);
            this.rdbSnapToSpline.Name = "rdbSnapToSpline";
            this.rdbSnapToSpline.Size = new System.Drawing.Size(92, 17);
            this.rdbSnapToSpline.TabIndex = 12;
            this.rdbSnapToSpline.Text = "Snap to spline";
            this.rdbSnapToSpline.CheckedChanged += new System.EventHandler(this.rdbCursorControlDir_CheckedChanged);
            // 
            // rdbCursorControlDir
            // 
            this.rdbCursorControlDir.Location = new System.Drawing.Point(8, 80);
            this.rdbCursorControlDir.Name = "rdbCursorControlDir";
            this.rdbCursorControlDir.Size = new System.Drawing.Size(90, 17);
            this.rdbCursorControlDir.TabIndex = 9;
            this.rdbCursorControlDir.Text = "Cursor control";
            this.rdbCursorControlDir.CheckedChanged += new System.EventHandler(this.rdbCursorControlDir_CheckedChanged);
            // 
            // rdbInVertexNormal
            // 
            this.rdbInVertexNormal.Checked = true;
            this.rdbInVertexNormal.Location = new System.Drawing.Point(8, 60);
            this.rdbInVertexNormal.Name = "rdbInVertexNormal";
            this.rdbInVertexNormal.Size = new System.Drawing.Size(105, 17);
            this.rdbInVertexNormal.TabIndex = 8;
            this.rdbInVertexNormal.TabStop = true;
            this.rdbInVertexNormal.Text = "In vertex normals";
            this.rdbInVertexNormal.CheckedChanged += new System.EventHandler(this.rdbCursorControlDir_CheckedChanged);
            // 
            // rdbInOneDirection
            // 
            this.rdbInOneDirection.Location = new System.Drawing.Point(8, 20);
            this.rdbInOneDirection.Name = "rdbInOneDirection";
            this.rdbInOneDirection.Size = new System.Drawing.Size(98, 17);
            this.rdbInOneDirection.TabIndex = 6;
            this.rdbInOneDirection.Text = "In one direction";
            this.rdbInOneDirection.CheckedChanged += new System.EventHandler(this.rdbCursorControlDir_CheckedChanged);
            // 
            // rdbIndividualDir
            // 
            this.rdbIndividualDir.Location = new System.Drawing.Point(8, 40);
            this.rdbIndividualDir.Name = "rdbIndividualDir";
            this.rdbIndividualDir.Size = new System.Drawing.Size(129, 17);
            this.rdbIndividualDir.TabIndex = 7;
            this.rdbIndividualDir.Text = "In individual directions";
            this.rdbIndividualDir.CheckedChanged += new System.EventHandler(this.rdbCursorControlDir_CheckedChanged);
            // 
            // btnExtrude
            // 
            this.btnExtrude.Location = new System.Drawing.Point(16, 35);
            this.btnExtrude.Name = "btnExtrude";
            this.btnExtrude.Size = new System.Drawing.Size(70, 23);
            this.btnExtrude.TabIndex = 4;
            this.btnExtrude.Text = "Apply";
            // 
            // ExtrudePolygonCtrl
            // 
            this.Controls.Add(this.gbxParam);
            this.Name = "ExtrudePolygonCtrl";
            this.Size = new System.Drawing.Size(192, 522);
            this.gbxParam.ResumeLayout(false);
            this.gbxParam.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRandomWeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbRandomPercent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRandomWeight2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSeg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptxExtrude)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void cbxCreatNewPoly_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbxCreatNewPoly.Checked)
            {
                this.rdbGroup.Checked = true;
            }
        }
        /// <summary>
        /// Shared by the grouping radios, most direction radios and cbxCreatNewPoly. One
        /// CheckedChanged event fires for the radio being unchecked and another for the one being
        /// checked, so a single switch can raise the delegate twice.
        /// </summary>
        private void rdbCursorControlDir_CheckedChanged(object sender, EventArgs e)
        {
            if (this.onExtrudStyleChanged != null)
            {
                this.onExtrudStyleChanged();
            }
        }
        /// <summary>
        /// Forwards value changes only while ptxExtrude is visible. The designer sets it invisible,
        /// so nothing is forwarded until other code shows it.
        /// </summary>
        private void OnInputValueChanged()
        {
            if (this.ptxExtrude.Visible)
            {
                if (this.onExtrudValueChanged != null)
                {
                    this.onExtrudValueChanged();
                }
            }
        }
        /// <summary>
        /// Hides Preview while the panel moves into the tool dialog. AfterTranferToToolDialog shows
        /// it again.
        /// </summary>
        public override void BeforeTranferToToolDialog()
        {
            this.btnPreview.Visible = false;
            base.BeforeTranferToToolDialog();
        }

        public override void AfterTranferToToolDialog()
        {
            this.btnPreview.Visible = true;
            base.AfterTranferToToolDialog();
        }
        /// <summary>
        /// Adds a table named ExtrudePolygonCtrl to ds. DataTableCollection.Add throws
        /// DuplicateNameException if ds already holds a table with that name, so each DataSet can
        /// receive this control's settings only once. The row is added before its fields are set,
        /// and any column left unset holds DBNull.
        /// </summary>
        public override void SaveCustomSettings(System.Data.DataSet ds)
        {
            System.Data.DataTable dataTable = new System.Data.DataTable("ExtrudePolygonCtrl");
            ds.Tables.Add(dataTable);
            dataTable.Columns.Add(new System.Data.DataColumn("nudPtxPairExtrude", typeof(float)));
            dataTable.Columns.Add(new System.Data.DataColumn("cbxCreatNewPoly", typeof(bool)));
            dataTable.Columns.Add(new System.Data.DataColumn("rdbGroup", typeof(bool)));
            dataTable.Columns.Add(new System.Data.DataColumn("rdbIndividual", typeof(bool)));
            dataTable.Columns.Add(new System.Data.DataColumn("rdbInOneDirection", typeof(bool)));
            dataTable.Columns.Add(new System.Data.DataColumn("rdbIndividualDir", typeof(bool)));
            dataTable.Columns.Add(new System.Data.DataColumn("rdbInVertexNormal", typeof(bool)));
            dataTable.Columns.Add(new System.Data.DataColumn("rdbCursorControlDir", typeof(bool)));
            dataTable.Columns.Add(new System.Data.DataColumn("rdbSnapToSpline", typeof(bool)));
            dataTable.Columns.Add(new System.Data.DataColumn("segment", typeof(int)));
            System.Data.DataRow row = dataTable.NewRow();
            dataTable.Rows.Add(row);
            row["nudPtxPairExtrude"] = this.nudPtxPairExtrude.Value;
            row["cbxCreatNewPoly"] = this.cbxCreatNewPoly.Checked;
            row["rdbGroup"] = this.rdbGroup.Checked;
            row["rdbIndividual"] = this.rdbIndividual.Checked;
            row["rdbInOneDirection"] = this.rdbInOneDirection.Checked;
            row["rdbIndividualDir"] = this.rdbIndividualDir.Checked;
            row["rdbInVertexNormal"] = this.rdbInVertexNormal.Checked;
            row["rdbCursorControlDir"] = this.rdbCursorControlDir.Checked;
            row["rdbSnapToSpline"] = this.rdbSnapToSpline.Checked;
            row["segment"] = (int)this.nudSeg.Value;
            base.SaveCustomSettings(ds);
        }
        public override void LoadCustomSettings(System.Data.DataSet ds)
        {
        }

        private void nudRandomWeight_ValueChanged(object sender, EventArgs e)
        {
            this.UpdateTrackBarEnabled();
        }

        private void nudRandomWeight2_ValueChanged(object sender, EventArgs e)
        {
            this.UpdateTrackBarEnabled();
        }

        /// <summary>
        /// Both weights start at 0, so the slider begins disabled. For example, setting the front
        /// weight to -0.5 while the back weight is still 0 leaves the slider disabled.
        /// </summary>
        private void UpdateTrackBarEnabled()
        {
            this.trbRandomPercent.Enabled = (this.nudRandomWeight.Value != Decimal.Zero) && (this.nudRandomWeight2.Value != Decimal.Zero);
        }
    }
}
