/*
 * A WinForms options panel for a polygon chamfer tool, offering an amount field, segment and
 * offset spinners, a chop-or-refine choice with three refine styles, and two checkboxes tied to
 * the graphic window's model designer. Edits reach the owner through two delegate fields: amount
 * edits go to onExtrudValueChanged, while spinner and radio edits go to onExtrudStyleChanged.
 * Radio handlers raise the style callback only when the sending button has focus, so changes set
 * from code, such as loading settings, usually stay silent. Settings round-trip through a one-row
 * DataSet table named ChamferPolygonCtrl, and UpdateOptionCheded copies the designer's two flags
 * back into the checkboxes.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace LanlaNor.AnimationDesign
{
    public class ChamferPolygonCtrl : ToolOptionControl
    {
        AnimationDesignForm mainForm;
        /// <summary>
        /// Casts on every read, so it throws InvalidCastException if the form's window is not an
        /// AnimationDesignGraphicWindow.
        /// </summary>
        AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }

        PolygonModControl parent;

        #region Controls

        public NTxtPtxUnitPair nudPtxPairExtrude;

        public NudValueChangeEventor nudValueChangeEventorSeg;
        public NudValueChangeEventor nudValueChangeEventorOffset;

        public Button btnExtrude;
        private RadioButton rdbRefine;
        private RadioButton rdbChop;
        public Button btnPreview;
        public PictureBox ptxExtrude;
        public GroupBox gbxMain;
        private TextBox txtExtrude;
        private Panel panelOption;
        private Panel panelRefine;
        private RadioButton rdbFlat;
        private RadioButton rdbRounded;
        private RadioButton rdbHardEdges;
        private Label label1;
        public NumericUpDown nudSeg;
        private Label lblOffset;
        public NumericUpDown nudOffsetSeg;
        private CheckBox cbxOption1;
        private CheckBox cbxEqaulAmount;
        private Panel panel1;
        private System.ComponentModel.Container components;
        #endregion 

        /// <summary>
        /// Chop is the opposite of Refine, since both radios share panelOption; hard edges is
        /// Refine with neither Rounded nor Flat checked.
        /// </summary>
        public bool Refine { get { return rdbRefine.Checked; } }
        public bool Rounded { get { return rdbRounded.Checked; } }
        public bool Flat { get { return rdbFlat.Checked; } }

        public delegate void OnExtrudStyleChanged();
        public OnExtrudStyleChanged onExtrudStyleChanged;

        public delegate void OnExtrudValueChanged();
        public OnExtrudValueChanged onExtrudValueChanged;

        public ChamferPolygonCtrl(AnimationDesignForm mainForm,PolygonModControl parent)
        {
            InitializeComponent();

            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);

            this.parent = parent;
            // Starts hidden; the owner decides when to show it.
            Visible = false;

            // The amount field reports edits through OnNudValueChanged, which forwards to
            // onExtrudValueChanged; its picture box is also hidden in the designer, matching the
            // disabled mouse input.
            nudPtxPairExtrude = new NTxtPtxUnitPair(mainForm, txtExtrude, ptxExtrude, new NTxtPtxUnitPair.OnValueChanged(OnNudValueChanged), 0.01f, 0f);
            nudPtxPairExtrude.allowNegative = false;
            nudPtxPairExtrude.ptxMouseDisabled = true;

            // Both spinners share OnSegmentValueChanged, so segment and offset edits raise the
            // style callback, not the value callback.
            nudValueChangeEventorSeg = new NudValueChangeEventor(nudSeg, OnSegmentValueChanged);

            nudValueChangeEventorOffset = new NudValueChangeEventor(nudOffsetSeg, OnSegmentValueChanged);

            CheckBoxTwin.Create(new Control[] { btnExtrude, btnPreview });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChamferPolygonCtrl));
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbxOption1 = new System.Windows.Forms.CheckBox();
            this.cbxEqaulAmount = new System.Windows.Forms.CheckBox();
            this.lblOffset = new System.Windows.Forms.Label();
            this.nudOffsetSeg = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.nudSeg = new System.Windows.Forms.NumericUpDown();
            this.panelOption = new System.Windows.Forms.Panel();
            this.panelRefine = new System.Windows.Forms.Panel();
            this.rdbFlat = new System.Windows.Forms.RadioButton();
            this.rdbRounded = new System.Windows.Forms.RadioButton();
            this.rdbHardEdges = new System.Windows.Forms.RadioButton();
            this.rdbRefine = new System.Windows.Forms.RadioButton();
            this.rdbChop = new System.Windows.Forms.RadioButton();
            this.txtExtrude = new System.Windows.Forms.TextBox();
            this.ptxExtrude = new System.Windows.Forms.PictureBox();
            this.btnPreview = new System.Windows.Forms.Button();
            this.btnExtrude = new System.Windows.Forms.Button();
            this.gbxMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffsetSeg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSeg)).BeginInit();
            this.panelOption.SuspendLayout();
            this.panelRefine.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ptxExtrude)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.panel1);
            this.gbxMain.Controls.Add(this.cbxOption1);
            this.gbxMain.Controls.Add(this.cbxEqaulAmount);
            this.gbxMain.Controls.Add(this.lblOffset);
            this.gbxMain.Controls.Add(this.nudOffsetSeg);
            this.gbxMain.Controls.Add(this.label1);
            this.gbxMain.Controls.Add(this.nudSeg);
            this.gbxMain.Controls.Add(this.panelOption);
            this.gbxMain.Controls.Add(this.txtExtrude);
            this.gbxMain.Controls.Add(this.ptxExtrude);
            this.gbxMain.Controls.Add(this.btnPreview);
            this.gbxMain.Controls.Add(this.btnExtrude);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 317);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(3, 300);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(186, 4);
            this.panel1.TabIndex = 212;
            // 
            // cbxOption1
            // 
            this.cbxOption1.Location = new System.Drawing.Point(16, 42);
            this.cbxOption1.Name = "cbxOption1";
            this.cbxOption1.Size = new System.Drawing.Size(63, 17);
            this.cbxOption1.TabIndex = 211;
            this.cbxOption1.Text = "Option1";
            this.cbxOption1.UseVisualStyleBackColor = true;
            this.cbxOption1.CheckedChanged += new System.EventHandler(this.cbxOption1_CheckedChanged);
            // 
            // cbxEqaulAmount
            // 
            this.cbxEqaulAmount.Location = new System.Drawing.Point(16, 19);
            this.cbxEqaulAmount.Name = "cbxEqaulAmount";
            this.cbxEqaulAmount.Size = new System.Drawing.Size(91, 17);
            this.cbxEqaulAmount.TabIndex = 210;
            this.cbxEqaulAmount.Text = "Equal amount";
            this.cbxEqaulAmount.UseVisualStyleBackColor = true;
            this.cbxEqaulAmount.CheckedChanged += new System.EventHandler(this.cbxEqaulAmount_CheckedChanged);
            // 
            // lblOffset
            // 
            this.lblOffset.Enabled = false;
            this.lblOffset.Location = new System.Drawing.Point(101, 260);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new System.Drawing.Size(35, 13);
            this.lblOffset.TabIndex = 209;
            this.lblOffset.Text = "Offset";
            // 
            // nudOffsetSeg
            // 
            this.nudOffsetSeg.Location = new System.Drawing.Point(104, 276);
            this.nudOffsetSeg.Name = "nudOffsetSeg";
            this.nudOffsetSeg.Size = new System.Drawing.Size(68, 20);
            this.nudOffsetSeg.TabIndex = 208;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(15, 260);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 207;
            this.label1.Text = "Segments";
            // 
            // nudSeg
            // 
            this.nudSeg.Location = new System.Drawing.Point(18, 276);
            this.nudSeg.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSeg.Name = "nudSeg";
            this.nudSeg.Size = new System.Drawing.Size(68, 20);
            this.nudSeg.TabIndex = 206;
            this.nudSeg.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // panelOption
            // 
            this.panelOption.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelOption.Controls.Add(this.panelRefine);
            this.panelOption.Controls.Add(this.rdbRefine);
            this.panelOption.Controls.Add(this.rdbChop);
            this.panelOption.Location = new System.Drawing.Point(16, 131);
            this.panelOption.Name = "panelOption";
            this.panelOption.Size = new System.Drawing.Size(158, 124);
            this.panelOption.TabIndex = 205;
            // 
            // panelRefine
            // 
            this.panelRefine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelRefine.Controls.Add(this.rdbFlat);
            this.panelRefine.Controls.Add(this.rdbRounded);
            this.panelRefine.Controls.Add(this.rdbHardEdges);
            this.panelRefine.Location = new System.Drawing.Point(27, 51);
            this.panelRefine.Name = "panelRefine";
            this.panelRefine.Size = new System.Drawing.Size(118, 60);
            this.panelRefine.TabIndex = 8;
            // 
            // rdbFlat
            // 
            this.rdbFlat.Location = new System.Drawing.Point(13, 38);
            this.rdbFlat.Name = "rdbFlat";
            this.rdbFlat.Size = new System.Drawing.Size(104, 20);
            this.rdbFlat.TabIndex = 9;
            this.rdbFlat.Text = "Flat";
            this.rdbFlat.CheckedChanged += new System.EventHandler(this.rdbRounded_CheckedChanged);
            // 
            // rdbRounded
            // 
            this.rdbRounded.Checked = true;
            this.rdbRounded.Location = new System.Drawing.Point(13, 20);
            this.rdbRounded.Name = "rdbRounded";
            this.rdbRounded.Size = new System.Drawing.Size(104, 20);
            this.rdbRounded.TabIndex = 8;
            this.rdbRounded.TabStop = true;
            this.rdbRounded.Text = "Rounded";
            this.rdbRounded.CheckedChanged += new System.EventHandler(this.rdbRounded_CheckedChanged);
            // 
            // rdbHardEdges
            // 
            this.rdbHardEdges.Location = new System.Drawing.Point(13, 2);
            this.rdbHardEdges.Name = "rdbHardEdges";
            this.rdbHardEdges.Size = new System.Drawing.Size(104, 20);
            this.rdbHardEdges.TabIndex = 7;
            this.rdbHardEdges.Text = "Hard edges";
            this.rdbHardEdges.CheckedChanged += new System.EventHandler(this.rdbRounded_CheckedChanged);
            // 
            // rdbRefine
            // 
            this.rdbRefine.Checked = true;
            this.rdbRefine.Location = new System.Drawing.Point(9, 29);
            this.rdbRefine.Name = "rdbRefine";
            this.rdbRefine.Size = new System.Drawing.Size(104, 20);
            this.rdbRefine.TabIndex = 6;
            this.rdbRefine.TabStop = true;
            this.rdbRefine.Text = "Refine";
            this.rdbRefine.CheckedChanged += new System.EventHandler(this.rdbChop_CheckedChanged);
            // 
            // rdbChop
            // 
            this.rdbChop.Location = new System.Drawing.Point(9, 5);
            this.rdbChop.Name = "rdbChop";
            this.rdbChop.Size = new System.Drawing.Size(112, 20);
            this.rdbChop.TabIndex = 7;
            this.rdbChop.Text = "Chop corner off";
            this.rdbChop.CheckedChanged += new System.EventHandler(this.rdbChop_CheckedChanged);
            // 
            // txtExtrude
            // 
            this.txtExtrude.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtExtrude.Location = new System.Drawing.Point(48, 77);
            this.txtExtrude.Name = "txtExtrude";
            this.txtExtrude.Size = new System.Drawing.Size(88, 20);
            this.txtExtrude.TabIndex = 204;
            // 
            // ptxExtrude
            // 
            this.ptxExtrude.Image = ((System.Drawing.Image)(resources.GetObject("ptxExtrude.Image")));
            this.ptxExtrude.Location = new System.Drawing.Point(136, 77);
            this.ptxExtrude.Name = "ptxExtrude";
            this.ptxExtrude.Size = new System.Drawing.Size(16, 20);
            this.ptxExtrude.TabIndex = 203;
            this.ptxExtrude.TabStop = false;
            this.ptxExtrude.Visible = false;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(104, 101);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(70, 23);
            this.btnPreview.TabIndex = 21;
            this.btnPreview.Text = "Preview";
            // 
            // btnExtrude
            // 
            this.btnExtrude.Location = new System.Drawing.Point(16, 101);
            this.btnExtrude.Name = "btnExtrude";
            this.btnExtrude.Size = new System.Drawing.Size(70, 23);
            this.btnExtrude.TabIndex = 4;
            this.btnExtrude.Text = "Apply";
            // 
            // ChamferPolygonCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "ChamferPolygonCtrl";
            this.Size = new System.Drawing.Size(192, 317);
            this.gbxMain.ResumeLayout(false);
            this.gbxMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffsetSeg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSeg)).EndInit();
            this.panelOption.ResumeLayout(false);
            this.panelRefine.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ptxExtrude)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Shared by Chop and Refine. A click fires CheckedChanged on both buttons, one unchecking
        /// and one checking, but only the clicked one has focus, so the callback runs once per
        /// switch.
        /// </summary>
        private void rdbChop_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Focused && onExtrudStyleChanged != null)
            {
                onExtrudStyleChanged();
            }

            // Refine styles apply only under Refine; the offset label is enabled for Refine with
            // Rounded or Flat, and disabled for Hard edges or Chop.
            panelRefine.Enabled = rdbRefine.Checked;
            lblOffset.Enabled = rdbRefine.Checked && (rdbRounded.Checked||rdbFlat.Checked);
        }
 
        void OnSegmentValueChanged()
        {
            if (onExtrudStyleChanged != null)
            {
                onExtrudStyleChanged();
            }
        }

        void OnNudValueChanged()
        {
            if (onExtrudValueChanged != null)
            {
                onExtrudValueChanged();
            }
        }

        /// <summary>
        /// Shared by the three refine styles, with the same focus rule as rdbChop_CheckedChanged.
        /// </summary>
        private void rdbRounded_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Focused && onExtrudStyleChanged != null)
            {
                onExtrudStyleChanged();
            }
  

            lblOffset.Enabled = rdbRefine.Checked && (rdbRounded.Checked || rdbFlat.Checked);
        }

        public override void BeforeTranferToToolDialog()
        {
            // The preview button is hidden while the control sits in the tool dialog and shown
            // again after it leaves.
            btnPreview.Visible = false;
            base.BeforeTranferToToolDialog();
        }
        public override void AfterTranferToToolDialog()
        {
            btnPreview.Visible = true;
            base.AfterTranferToToolDialog();
        }

        public override void SaveCustomSettings(DataSet ds)
        {
            DataTable dt = new DataTable("ChamferPolygonCtrl");
            // DataTableCollection.Add throws DuplicateNameException if the set already holds a
            // table with this name, so this expects a fresh DataSet.
            ds.Tables.Add(dt);
            dt.Columns.Add(new DataColumn("nudPtxPairExtrude", typeof(float)));
            dt.Columns.Add(new DataColumn("nudSeg", typeof(float)));
            dt.Columns.Add(new DataColumn("nudOffsetSeg", typeof(float)));
            dt.Columns.Add(new DataColumn("rdbChop", typeof(bool)));
            dt.Columns.Add(new DataColumn("rdbRefine", typeof(bool)));
            dt.Columns.Add(new DataColumn("rdbHardEdges", typeof(bool)));
            dt.Columns.Add(new DataColumn("rdbRounded", typeof(bool)));
            dt.Columns.Add(new DataColumn("rdbFlat", typeof(bool)));

            DataRow dr = dt.NewRow();
            dt.Rows.Add(dr);
            dr["nudPtxPairExtrude"] = nudPtxPairExtrude.Value;
            // Spinner decimals are stored as float, so LoadCustomSettings can unbox them with a
            // plain (float) cast.
            dr["nudSeg"] = (float)nudSeg.Value;
            dr["nudOffsetSeg"] = (float)nudOffsetSeg.Value;
            dr["rdbChop"] = rdbChop.Checked;
            dr["rdbRefine"] = rdbRefine.Checked;
            dr["rdbHardEdges"] = rdbHardEdges.Checked;
            dr["rdbRounded"] = rdbRounded.Checked;
            dr["rdbFlat"] = rdbFlat.Checked;

            base.SaveCustomSettings(ds);
        }

        public override void LoadCustomSettings(DataSet ds)
        {
            try
            {
                DataTable dt = ds.Tables["ChamferPolygonCtrl"];
                if (dt != null)
                {
                    // Throws if the table has no rows; the catch below then swallows it, and
                    // base.LoadCustomSettings is skipped too.
                    DataRow dr = dt.Rows[0];
                    nudPtxPairExtrude.Value = (float)dr["nudPtxPairExtrude"];
                    My3DUtil.SetNudControlValue((float)dr["nudSeg"], nudSeg);
                    My3DUtil.SetNudControlValue((float)dr["nudOffsetSeg"], nudOffsetSeg);
                    // Setting a radio to false does not check a sibling, but the saved pairs are
                    // complementary, so whichever is true ends up checked.
                    rdbChop.Checked = (bool)dr["rdbChop"];
                    rdbRefine.Checked = (bool)dr["rdbRefine"];
                    rdbHardEdges.Checked = (bool)dr["rdbHardEdges"];
                    rdbRounded.Checked = (bool)dr["rdbRounded"];
                    rdbFlat.Checked = (bool)dr["rdbFlat"];
                }
                base.LoadCustomSettings(ds);
            }
            catch (Exception ex)
            {
                // Outside debug mode, a bad or partial table fails silently and leaves the
                // controls as they were.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
        }

        private void cbxEqaulAmount_CheckedChanged(object sender, EventArgs e)
        {
            // Only user edits write to the designer; without this guard, UpdateOptionCheded
            // setting the box would write the same value back.
            if (cbxEqaulAmount.ContainsFocus)
            {
                ((AnimationDesignGraphicWindow)mainForm.graphicWindow).modelDesigner.EqualChamferAmount = cbxEqaulAmount.Checked;
            }
        }

        private void cbxOption1_CheckedChanged(object sender, EventArgs e)
        {
            if (cbxOption1.ContainsFocus)
            {
                ((AnimationDesignGraphicWindow)mainForm.graphicWindow).modelDesigner.EdgeChamferOption1Enabled = cbxOption1.Checked;
           }
        }

        /// <summary>
        /// Pulls both designer flags into the checkboxes; the ContainsFocus guards keep this from
        /// echoing back.
        /// </summary>
        public void UpdateOptionCheded()
        {
            cbxEqaulAmount.Checked = ((AnimationDesignGraphicWindow)mainForm.graphicWindow).modelDesigner.EqualChamferAmount;
            cbxOption1.Checked = ((AnimationDesignGraphicWindow)mainForm.graphicWindow).modelDesigner.EdgeChamferOption1Enabled;
        }
    }
}
