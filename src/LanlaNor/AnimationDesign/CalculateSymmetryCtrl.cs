/*
 * Panel for choosing how vertex symmetry is found: by topology, optionally limited to the
 * selection, or by vertex position with an axis, a non-negative threshold and three action
 * buttons. The control computes nothing itself. Each button click calls a public delegate that the
 * owner assigns, and the click does nothing while that delegate is null. All three mode radio
 * buttons share one CheckedChanged handler, which enables the panel that matches the checked radio
 * and then calls updateMode. The designer starts with topology checked and the position panel
 * disabled, so the first state already matches that handler.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign {

    public class CalculateSymmetryCtrl : UserControl {
        /// <summary>
        /// Reads the check box live each time, including while the topology panel is disabled.
        /// </summary>
        public bool SelectionOnly {
            get { return cbxSelectionOnly.Checked; }
        }
        public delegate void CalculateSelection();
        public delegate void CalculateAll();
        public delegate void CalculateFromEdge();
        public delegate void UpdateMode();
        /// <summary>
        /// These are plain delegate fields, not events, so assigning one replaces any earlier
        /// target.
        /// </summary>
        public CalculateSelection calculateSelection;
        public CalculateAll calculateAll;
        public CalculateFromEdge calculateFromEdge;
        public UpdateMode updateMode;
        public NumericalTextBox nTxtThreshold;
        private AnimationDesignForm mainForm;
        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }
        private VertexModControl parent;
        public GroupBox gbxMain;
        private CheckBox cbxCalculateSelection;
        private CheckBox cbxCalculateAll;
        private CheckBox cbxCalculateFromTwoVertices;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.GroupBox groupBox26;
        public System.Windows.Forms.RadioButton rdbSkinSymmetryZ;
        public System.Windows.Forms.RadioButton rdbSkinSymmetryY;
        public System.Windows.Forms.RadioButton rdbSkinSymmetryX;
        private System.Windows.Forms.TextBox txtThreshold;
        private System.Windows.Forms.Panel panelByPosition;
        public System.Windows.Forms.RadioButton rdbByPosition;
        public System.Windows.Forms.RadioButton rdbByTopology;
        private System.Windows.Forms.Panel panelByTopology;
        public System.Windows.Forms.CheckBox cbxSelectionOnly;
        public System.Windows.Forms.RadioButton rdbShowSymmetry;
        private System.ComponentModel.Container components = null;

        public CalculateSymmetryCtrl(AnimationDesignForm mainForm, VertexModControl parent) {
            InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;

            // Wraps the threshold text box; the next line makes it refuse negative input.
            nTxtThreshold = new NumericalTextBox(this.txtThreshold, mainForm, 6);
            nTxtThreshold.allowNegative = false;

            CheckBoxTwin cbtCalculateAll = new CheckBoxTwin(this.cbxCalculateAll, new System.EventHandler(this.cbxCalculateAll_Click));

            CheckBoxTwin cbtCalculateSelection = new CheckBoxTwin(this.cbxCalculateSelection, new System.EventHandler(this.cbxCalculateSelection_Click));

            CheckBoxTwin cbtCalculateFromTwoVertices = new CheckBoxTwin(this.cbxCalculateFromTwoVertices, new System.EventHandler(this.cbxCalculateFromTwoVertices_Click));
            // Together the two strings spell out the button's designer text across two lines.
            cbtCalculateFromTwoVertices.cbxReplace.txts = new string[] { "Calculate from Two", "Selected Vertices" };
        }
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.rdbShowSymmetry = new System.Windows.Forms.RadioButton();
            this.rdbByPosition = new System.Windows.Forms.RadioButton();
            this.rdbByTopology = new System.Windows.Forms.RadioButton();
            this.panelByTopology = new System.Windows.Forms.Panel();
            this.cbxSelectionOnly = new System.Windows.Forms.CheckBox();
            this.panelByPosition = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.groupBox26 = new System.Windows.Forms.GroupBox();
            this.rdbSkinSymmetryZ = new System.Windows.Forms.RadioButton();
            this.rdbSkinSymmetryY = new System.Windows.Forms.RadioButton();
            this.rdbSkinSymmetryX = new System.Windows.Forms.RadioButton();
            this.txtThreshold = new System.Windows.Forms.TextBox();
            this.cbxCalculateSelection = new System.Windows.Forms.CheckBox();
            this.cbxCalculateAll = new System.Windows.Forms.CheckBox();
            this.cbxCalculateFromTwoVertices = new System.Windows.Forms.CheckBox();
            this.gbxMain.SuspendLayout();
            this.panelByTopology.SuspendLayout();
            this.panelByPosition.SuspendLayout();
            this.groupBox26.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.rdbShowSymmetry);
            this.gbxMain.Controls.Add(this.rdbByPosition);
            this.gbxMain.Controls.Add(this.rdbByTopology);
            this.gbxMain.Controls.Add(this.panelByTopology);
            this.gbxMain.Controls.Add(this.panelByPosition);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 396);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // rdbShowSymmetry
            // 
            this.rdbShowSymmetry.Location = new System.Drawing.Point(15, 13);
            this.rdbShowSymmetry.Name = "rdbShowSymmetry";
            this.rdbShowSymmetry.Size = new System.Drawing.Size(100, 17);
            this.rdbShowSymmetry.TabIndex = 167;
            this.rdbShowSymmetry.Text = "Show Symmetry";
            this.rdbShowSymmetry.UseVisualStyleBackColor = true;
            this.rdbShowSymmetry.CheckedChanged += new System.EventHandler(this.rdbByPosition_CheckedChanged);
            // 
            // rdbByPosition
            // 
            this.rdbByPosition.Location = new System.Drawing.Point(15, 113);
            this.rdbByPosition.Name = "rdbByPosition";
            this.rdbByPosition.Size = new System.Drawing.Size(157, 17);
            this.rdbByPosition.TabIndex = 166;
            this.rdbByPosition.Text = "Calculate by vertex  position";
            this.rdbByPosition.UseVisualStyleBackColor = true;
            this.rdbByPosition.CheckedChanged += new System.EventHandler(this.rdbByPosition_CheckedChanged);
            // 
            // rdbByTopology
            // 
            this.rdbByTopology.Checked = true;
            this.rdbByTopology.Location = new System.Drawing.Point(15, 44);
            this.rdbByTopology.Name = "rdbByTopology";
            this.rdbByTopology.Size = new System.Drawing.Size(126, 17);
            this.rdbByTopology.TabIndex = 165;
            this.rdbByTopology.TabStop = true;
            this.rdbByTopology.Text = "Calculate by topology";
            this.rdbByTopology.UseVisualStyleBackColor = true;
            this.rdbByTopology.CheckedChanged += new System.EventHandler(this.rdbByPosition_CheckedChanged);
            // 
            // panelByTopology
            // 
            this.panelByTopology.Controls.Add(this.cbxSelectionOnly);
            this.panelByTopology.Location = new System.Drawing.Point(15, 67);
            this.panelByTopology.Name = "panelByTopology";
            this.panelByTopology.Size = new System.Drawing.Size(160, 30);
            this.panelByTopology.TabIndex = 164;
            // 
            // cbxSelectionOnly
            // 
            this.cbxSelectionOnly.Location = new System.Drawing.Point(12, 6);
            this.cbxSelectionOnly.Name = "cbxSelectionOnly";
            this.cbxSelectionOnly.Size = new System.Drawing.Size(92, 17);
            this.cbxSelectionOnly.TabIndex = 0;
            this.cbxSelectionOnly.Text = "Selection only";
            this.cbxSelectionOnly.UseVisualStyleBackColor = true;
            // 
            // panelByPosition
            // 
            this.panelByPosition.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelByPosition.Controls.Add(this.label9);
            this.panelByPosition.Controls.Add(this.groupBox26);
            this.panelByPosition.Controls.Add(this.txtThreshold);
            this.panelByPosition.Controls.Add(this.cbxCalculateSelection);
            this.panelByPosition.Controls.Add(this.cbxCalculateAll);
            this.panelByPosition.Controls.Add(this.cbxCalculateFromTwoVertices);
            this.panelByPosition.Enabled = false;
            this.panelByPosition.Location = new System.Drawing.Point(15, 136);
            this.panelByPosition.Name = "panelByPosition";
            this.panelByPosition.Size = new System.Drawing.Size(160, 196);
            this.panelByPosition.TabIndex = 163;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(9, 47);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(72, 16);
            this.label9.TabIndex = 160;
            this.label9.Text = "Threshold";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox26
            // 
            this.groupBox26.Controls.Add(this.rdbSkinSymmetryZ);
            this.groupBox26.Controls.Add(this.rdbSkinSymmetryY);
            this.groupBox26.Controls.Add(this.rdbSkinSymmetryX);
            this.groupBox26.Location = new System.Drawing.Point(7, 3);
            this.groupBox26.Name = "groupBox26";
            this.groupBox26.Size = new System.Drawing.Size(145, 43);
            this.groupBox26.TabIndex = 159;
            this.groupBox26.TabStop = false;
            this.groupBox26.Text = "Axis";
            // 
            // rdbSkinSymmetryZ
            // 
            this.rdbSkinSymmetryZ.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbSkinSymmetryZ.Location = new System.Drawing.Point(102, 16);
            this.rdbSkinSymmetryZ.Name = "rdbSkinSymmetryZ";
            this.rdbSkinSymmetryZ.Size = new System.Drawing.Size(36, 19);
            this.rdbSkinSymmetryZ.TabIndex = 2;
            this.rdbSkinSymmetryZ.Text = "Z";
            // 
            // rdbSkinSymmetryY
            // 
            this.rdbSkinSymmetryY.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbSkinSymmetryY.Location = new System.Drawing.Point(57, 16);
            this.rdbSkinSymmetryY.Name = "rdbSkinSymmetryY";
            this.rdbSkinSymmetryY.Size = new System.Drawing.Size(36, 19);
            this.rdbSkinSymmetryY.TabIndex = 1;
            this.rdbSkinSymmetryY.Text = "Y";
            // 
            // rdbSkinSymmetryX
            // 
            this.rdbSkinSymmetryX.Checked = true;
            this.rdbSkinSymmetryX.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbSkinSymmetryX.Location = new System.Drawing.Point(12, 16);
            this.rdbSkinSymmetryX.Name = "rdbSkinSymmetryX";
            this.rdbSkinSymmetryX.Size = new System.Drawing.Size(36, 19);
            this.rdbSkinSymmetryX.TabIndex = 0;
            this.rdbSkinSymmetryX.TabStop = true;
            this.rdbSkinSymmetryX.Text = "X";
            // 
            // txtThreshold
            // 
            this.txtThreshold.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtThreshold.Location = new System.Drawing.Point(12, 65);
            this.txtThreshold.Name = "txtThreshold";
            this.txtThreshold.Size = new System.Drawing.Size(128, 20);
            this.txtThreshold.TabIndex = 162;
            // 
            // cbxCalculateSelection
            // 
            this.cbxCalculateSelection.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCalculateSelection.AutoCheck = false;
            this.cbxCalculateSelection.Location = new System.Drawing.Point(12, 91);
            this.cbxCalculateSelection.Name = "cbxCalculateSelection";
            this.cbxCalculateSelection.Size = new System.Drawing.Size(128, 24);
            this.cbxCalculateSelection.TabIndex = 156;
            this.cbxCalculateSelection.Text = "Calculate Selection";
            this.cbxCalculateSelection.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxCalculateSelection.Click += new System.EventHandler(this.cbxCalculateSelection_Click);
            // 
            // cbxCalculateAll
            // 
            this.cbxCalculateAll.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCalculateAll.AutoCheck = false;
            this.cbxCalculateAll.Location = new System.Drawing.Point(12, 115);
            this.cbxCalculateAll.Name = "cbxCalculateAll";
            this.cbxCalculateAll.Size = new System.Drawing.Size(128, 24);
            this.cbxCalculateAll.TabIndex = 157;
            this.cbxCalculateAll.Text = "Calculate All";
            this.cbxCalculateAll.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxCalculateAll.Click += new System.EventHandler(this.cbxCalculateAll_Click);
            // 
            // cbxCalculateFromTwoVertices
            // 
            this.cbxCalculateFromTwoVertices.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCalculateFromTwoVertices.AutoCheck = false;
            this.cbxCalculateFromTwoVertices.Location = new System.Drawing.Point(12, 147);
            this.cbxCalculateFromTwoVertices.Name = "cbxCalculateFromTwoVertices";
            this.cbxCalculateFromTwoVertices.Size = new System.Drawing.Size(128, 40);
            this.cbxCalculateFromTwoVertices.TabIndex = 158;
            this.cbxCalculateFromTwoVertices.Text = "Calculate from Two Selected Vertices";
            this.cbxCalculateFromTwoVertices.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxCalculateFromTwoVertices.Click += new System.EventHandler(this.cbxCalculateFromTwoVertices_Click);
            // 
            // CalculateSymmetryCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "CalculateSymmetryCtrl";
            this.Size = new System.Drawing.Size(192, 396);
            this.gbxMain.ResumeLayout(false);
            this.panelByTopology.ResumeLayout(false);
            this.panelByPosition.ResumeLayout(false);
            this.panelByPosition.PerformLayout();
            this.groupBox26.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// The action buttons have AutoCheck off, so a click leaves their checked state unchanged
        /// and only forwards to the delegate.
        /// </summary>
        private void cbxCalculateSelection_Click(object sender, EventArgs e) {
            if (calculateSelection != null) {
                calculateSelection();
            }
        }
        private void cbxCalculateAll_Click(object sender, EventArgs e) {
            if (calculateAll != null) {
                calculateAll();
            }
        }
        /// <summary>
        /// The "two selected vertices" button forwards to calculateFromEdge.
        /// </summary>
        private void cbxCalculateFromTwoVertices_Click(object sender, EventArgs e) {
            if (calculateFromEdge != null) {
                calculateFromEdge();
            }
        }

        /// <summary>
        /// Because the three radios share gbxMain, a switch raises CheckedChanged on the radio
        /// being unchecked and on the one being checked. Moving from topology to position therefore
        /// runs this handler, and updateMode, twice. When Show Symmetry is checked, both panels end
        /// up disabled.
        /// </summary>
        private void rdbByPosition_CheckedChanged(object sender, EventArgs e) {
            panelByPosition.Enabled = rdbByPosition.Checked;
            panelByTopology.Enabled = rdbByTopology.Checked;
            if (updateMode != null) {
                updateMode();
            }
        }
    }
}
