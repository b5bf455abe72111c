/*
 * Option panel for an extrude tool, with an amount field, a choice of local, world or saved
 * transform space, and X/Y/Z axis checkboxes. Callers read the choices through the boolean
 * properties and can set two delegate fields. One delegate fires when the amount changes and the
 * other fires from Apply, but only when at least one axis is checked. The panel starts hidden.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Management;
using System.IO;



using SlimDX;
using SlimDX.Direct3D9;



namespace LanlaNor.AnimationDesign
{
    public class CurveExtrudeCtrl : ToolOptionControl
    {
        public delegate void OnExtrudValueChanged();
        /// <summary>
        /// Null until something assigns it; OnNudValueChanged checks for null, so with no handler,
        /// amount edits reach no one.
        /// </summary>
        public OnExtrudValueChanged onExtrudValueChanged = null;
        public NTxtPtxUnitPair nudPtxPairExtrude;

        AnimationDesignForm mainForm;
        VertexModControl parent;
        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }
        public GroupBox gbxMain;
        private GroupBox groupBox2;
        private CheckBox cbxZ;
        private CheckBox cbxY;
        private CheckBox cbxX;
        public Button btnApply;
        private GroupBox groupBox1;
        public RadioButton rdbSavedTransformSpace;
        public RadioButton rdbWorldSpace;
        public RadioButton rdbLocalSpace;
        public PictureBox ptxExtrude;
        private TextBox txtExtrude;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The three space radios share groupBox1, so at most one of these reports true, and Local
        /// Space starts checked.
        /// </summary>
        public bool LocalSpace { get { return rdbLocalSpace.Checked; } }
        public bool WorldSpace { get { return rdbWorldSpace.Checked; } }
        public bool SavedTransformSpace { get { return rdbSavedTransformSpace.Checked; } }
        /// <summary>
        /// The axis flags come from independent checkboxes, so any combination can be set,
        /// including none.
        /// </summary>
        public bool InXAxis { get { return cbxX.Checked; } }
        public bool InYAxis { get { return cbxY.Checked; } }
        public bool InZAxis { get { return cbxZ.Checked; } }

        public CurveExtrudeCtrl(AnimationDesignForm mainForm, VertexModControl parent)
        {
            InitializeComponent();

            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;


            // The pair drives txtExtrude and ptxExtrude together and calls OnNudValueChanged on
            // each change; ptxExtrude is also hidden in the designer.
            nudPtxPairExtrude = new NTxtPtxUnitPair(mainForm, txtExtrude, ptxExtrude, OnNudValueChanged, .01f, 0.0f);
            nudPtxPairExtrude.ptxMouseDisabled = true;

            
            CheckBoxTwin.Create(btnApply);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurveExtrudeCtrl));
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.ptxExtrude = new System.Windows.Forms.PictureBox();
            this.txtExtrude = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbxZ = new System.Windows.Forms.CheckBox();
            this.cbxY = new System.Windows.Forms.CheckBox();
            this.cbxX = new System.Windows.Forms.CheckBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbSavedTransformSpace = new System.Windows.Forms.RadioButton();
            this.rdbWorldSpace = new System.Windows.Forms.RadioButton();
            this.rdbLocalSpace = new System.Windows.Forms.RadioButton();
            this.gbxMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ptxExtrude)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.ptxExtrude);
            this.gbxMain.Controls.Add(this.txtExtrude);
            this.gbxMain.Controls.Add(this.groupBox2);
            this.gbxMain.Controls.Add(this.btnApply);
            this.gbxMain.Controls.Add(this.groupBox1);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 370);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // ptxExtrude
            // 
            this.ptxExtrude.Image = ((System.Drawing.Image)(resources.GetObject("ptxExtrude.Image")));
            this.ptxExtrude.Location = new System.Drawing.Point(132, 19);
            this.ptxExtrude.Name = "ptxExtrude";
            this.ptxExtrude.Size = new System.Drawing.Size(16, 20);
            this.ptxExtrude.TabIndex = 206;
            this.ptxExtrude.TabStop = false;
            this.ptxExtrude.Visible = false;
            // 
            // txtExtrude
            // 
            this.txtExtrude.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtExtrude.Location = new System.Drawing.Point(43, 19);
            this.txtExtrude.Name = "txtExtrude";
            this.txtExtrude.Size = new System.Drawing.Size(88, 20);
            this.txtExtrude.TabIndex = 205;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbxZ);
            this.groupBox2.Controls.Add(this.cbxY);
            this.groupBox2.Controls.Add(this.cbxX);
            this.groupBox2.Location = new System.Drawing.Point(8, 174);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(176, 56);
            this.groupBox2.TabIndex = 62;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Axis Options";
            // 
            // cbxZ
            // 
            this.cbxZ.Location = new System.Drawing.Point(112, 24);
            this.cbxZ.Name = "cbxZ";
            this.cbxZ.Size = new System.Drawing.Size(40, 16);
            this.cbxZ.TabIndex = 2;
            this.cbxZ.Text = "Z";
            // 
            // cbxY
            // 
            this.cbxY.Location = new System.Drawing.Point(64, 24);
            this.cbxY.Name = "cbxY";
            this.cbxY.Size = new System.Drawing.Size(40, 16);
            this.cbxY.TabIndex = 1;
            this.cbxY.Text = "Y";
            // 
            // cbxX
            // 
            this.cbxX.Location = new System.Drawing.Point(16, 24);
            this.cbxX.Name = "cbxX";
            this.cbxX.Size = new System.Drawing.Size(40, 16);
            this.cbxX.TabIndex = 0;
            this.cbxX.Text = "X";
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(56, 270);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 61;
            this.btnApply.Text = "Apply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbSavedTransformSpace);
            this.groupBox1.Controls.Add(this.rdbWorldSpace);
            this.groupBox1.Controls.Add(this.rdbLocalSpace);
            this.groupBox1.Location = new System.Drawing.Point(8, 62);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(176, 96);
            this.groupBox1.TabIndex = 60;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Space Options";
            // 
            // rdbSavedTransformSpace
            // 
            this.rdbSavedTransformSpace.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbSavedTransformSpace.Location = new System.Drawing.Point(16, 72);
            this.rdbSavedTransformSpace.Name = "rdbSavedTransformSpace";
            this.rdbSavedTransformSpace.Size = new System.Drawing.Size(152, 16);
            this.rdbSavedTransformSpace.TabIndex = 2;
            this.rdbSavedTransformSpace.Text = "Saved Transform Space";
            // 
            // rdbWorldSpace
            // 
            this.rdbWorldSpace.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbWorldSpace.Location = new System.Drawing.Point(16, 48);
            this.rdbWorldSpace.Name = "rdbWorldSpace";
            this.rdbWorldSpace.Size = new System.Drawing.Size(152, 16);
            this.rdbWorldSpace.TabIndex = 1;
            this.rdbWorldSpace.Text = "World Space";
            // 
            // rdbLocalSpace
            // 
            this.rdbLocalSpace.Checked = true;
            this.rdbLocalSpace.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbLocalSpace.Location = new System.Drawing.Point(16, 24);
            this.rdbLocalSpace.Name = "rdbLocalSpace";
            this.rdbLocalSpace.Size = new System.Drawing.Size(152, 16);
            this.rdbLocalSpace.TabIndex = 0;
            this.rdbLocalSpace.TabStop = true;
            this.rdbLocalSpace.Text = "Local Space";
            // 
            // CurveExtrudeCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "CurveExtrudeCtrl";
            this.Size = new System.Drawing.Size(192, 370);
            this.gbxMain.ResumeLayout(false);
            this.gbxMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ptxExtrude)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        public delegate void Apply();
        /// <summary>
        /// Left null unless assigned; btnApply_Click then does nothing.
        /// </summary>
        public Apply apply = null;

        void btnApply_Click(object sender, EventArgs e)
        {
            if (apply != null)
            {
                // With no axis checked the click is dropped, so apply never runs without at least
                // one axis.
                if (InXAxis || InYAxis || InZAxis)
                    apply();
            }
        }

        void OnNudValueChanged()
        {

            if (onExtrudValueChanged != null)
                onExtrudValueChanged();

        }



    }
}
