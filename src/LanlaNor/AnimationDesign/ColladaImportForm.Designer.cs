using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public class ColladaImportForm : FrontOperationForm
    {
        private static ColladaImportForm.CustInfo custInfo = null;

        private Button btnOK;
        protected ComboBox cmbxScene;
        private Label label1;
        protected TreeView tvScene;
        private Label label2;
        private GroupBox groupBox1;
        private Label label3;
        protected Label lblNumbModels;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private RadioButton rdbSkinBindPose;
        private RadioButton rdbNodePose;
        protected CheckBox cbxImportAnimation;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private ColumnHeader columnHeader8;
        private ColumnHeader columnHeader10;
        private ColumnHeader columnHeader9;
        private Label label4;
        protected ListView listViewAni;
        protected NumericUpDown nudAniLength;
        private Label label5;
        protected CheckBox cbxFlipV;

        public bool SkinBindPose { get { return this.rdbSkinBindPose.Checked; } }
        public bool ImportAnimation { get { return this.cbxImportAnimation.Checked; } }
        public bool FlipTextureCoordV { get { return this.cbxFlipV.Checked; } }

        public ColladaImportForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            InitializeComponent();
            this.Icon = AbstractGraphicWindow.FormIcon;
            nudAniLength.LostFocus += new System.EventHandler(this.nudAniLength_LostFocus);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColladaImportForm));
            btnOK = new Button();
            cmbxScene = new ComboBox();
            label1 = new Label();
            tvScene = new TreeView();
            label2 = new Label();
            groupBox1 = new GroupBox();
            label5 = new Label();
            nudAniLength = new NumericUpDown();
            label4 = new Label();
            lblNumbModels = new Label();
            label3 = new Label();
            listViewAni = new ListView();
            columnHeader8 = new ColumnHeader();
            columnHeader10 = new ColumnHeader();
            columnHeader9 = new ColumnHeader();
            groupBox2 = new GroupBox();
            cbxFlipV = new CheckBox();
            cbxImportAnimation = new CheckBox();
            groupBox3 = new GroupBox();
            rdbNodePose = new RadioButton();
            rdbSkinBindPose = new RadioButton();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudAniLength).BeginInit();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            SuspendLayout();
            // 
            // btnOK
            // 
            btnOK.Location = new System.Drawing.Point(408, 32);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(72, 40);
            btnOK.TabIndex = 3;
            btnOK.Text = "Import";
            btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cmbxScene
            // 
            cmbxScene.Location = new System.Drawing.Point(64, 112);
            cmbxScene.Name = "cmbxScene";
            cmbxScene.Size = new System.Drawing.Size(208, 21);
            cmbxScene.TabIndex = 4;
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(8, 112);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(48, 16);
            label1.TabIndex = 5;
            label1.Text = "Scenes";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tvScene
            // 
            tvScene.BorderStyle = BorderStyle.FixedSingle;
            tvScene.Location = new System.Drawing.Point(8, 40);
            tvScene.Name = "tvScene";
            tvScene.Size = new System.Drawing.Size(464, 144);
            tvScene.TabIndex = 6;
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(16, 16);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(100, 16);
            label2.TabIndex = 7;
            label2.Text = "Nodes";
            // 
            // groupBox1
            // 
            groupBox1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(nudAniLength);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(lblNumbModels);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(tvScene);
            groupBox1.Controls.Add(listViewAni);
            groupBox1.Location = new System.Drawing.Point(8, 136);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(480, 416);
            groupBox1.TabIndex = 8;
            groupBox1.TabStop = false;
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(272, 386);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(100, 16);
            label5.TabIndex = 38;
            label5.Text = "Scale To Length";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudAniLength
            // 
            nudAniLength.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            nudAniLength.BackColor = System.Drawing.Color.WhiteSmoke;
            nudAniLength.Location = new System.Drawing.Point(376, 384);
            nudAniLength.Maximum = new decimal(new int[] { 233, 0, 0, 0 });
            nudAniLength.Name = "nudAniLength";
            nudAniLength.Size = new System.Drawing.Size(72, 20);
            nudAniLength.TabIndex = 35;
            nudAniLength.Value = new decimal(new int[] { 1, 0, 0, 0 });
            nudAniLength.ValueChanged += this.nudAniLength_ValueChanged;
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(16, 200);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(100, 16);
            label4.TabIndex = 34;
            label4.Text = "Animations";
            // 
            // lblNumbModels
            // 
            lblNumbModels.BorderStyle = BorderStyle.Fixed3D;
            lblNumbModels.Location = new System.Drawing.Point(280, 16);
            lblNumbModels.Name = "lblNumbModels";
            lblNumbModels.Size = new System.Drawing.Size(48, 16);
            lblNumbModels.TabIndex = 9;
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(168, 16);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(100, 16);
            label3.TabIndex = 8;
            label3.Text = "Number Models";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // listViewAni
            // 
            listViewAni.Columns.AddRange(new ColumnHeader[] { columnHeader8, columnHeader10, columnHeader9 });
            listViewAni.FullRowSelect = true;
            listViewAni.GridLines = true;
            listViewAni.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listViewAni.HideSelection = false;
            listViewAni.Location = new System.Drawing.Point(8, 224);
            listViewAni.MultiSelect = false;
            listViewAni.Name = "listViewAni";
            listViewAni.Size = new System.Drawing.Size(464, 152);
            listViewAni.TabIndex = 33;
            listViewAni.UseCompatibleStateImageBehavior = false;
            listViewAni.View = View.Details;
            listViewAni.SelectedIndexChanged += this.listViewAni_SelectedIndexChanged;
            // 
            // columnHeader8
            // 
            columnHeader8.Text = "Animation Set Name";
            columnHeader8.Width = 220;
            // 
            // columnHeader10
            // 
            columnHeader10.Text = "Original Length (seconds)";
            columnHeader10.Width = 136;
            // 
            // columnHeader9
            // 
            columnHeader9.Text = "Scale To Length";
            columnHeader9.Width = 93;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(cbxFlipV);
            groupBox2.Controls.Add(cbxImportAnimation);
            groupBox2.Controls.Add(groupBox3);
            groupBox2.Location = new System.Drawing.Point(8, 8);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(376, 88);
            groupBox2.TabIndex = 9;
            groupBox2.TabStop = false;
            groupBox2.Text = "Options";
            // 
            // cbxFlipV
            // 
            cbxFlipV.Checked = true;
            cbxFlipV.CheckState = CheckState.Checked;
            cbxFlipV.Location = new System.Drawing.Point(152, 24);
            cbxFlipV.Name = "cbxFlipV";
            cbxFlipV.Size = new System.Drawing.Size(128, 16);
            cbxFlipV.TabIndex = 11;
            cbxFlipV.Text = "Flip Texcoord V";
            // 
            // cbxImportAnimation
            // 
            cbxImportAnimation.Checked = true;
            cbxImportAnimation.CheckState = CheckState.Checked;
            cbxImportAnimation.Location = new System.Drawing.Point(152, 48);
            cbxImportAnimation.Name = "cbxImportAnimation";
            cbxImportAnimation.Size = new System.Drawing.Size(112, 24);
            cbxImportAnimation.TabIndex = 1;
            cbxImportAnimation.Text = "Import Animation";
            cbxImportAnimation.CheckedChanged += this.cbxImportAnimation_CheckedChanged;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(rdbNodePose);
            groupBox3.Controls.Add(rdbSkinBindPose);
            groupBox3.Location = new System.Drawing.Point(8, 16);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size(136, 64);
            groupBox3.TabIndex = 0;
            groupBox3.TabStop = false;
            groupBox3.Text = "Skeleton Pose";
            groupBox3.Visible = false;
            // 
            // rdbNodePose
            // 
            rdbNodePose.Location = new System.Drawing.Point(8, 19);
            rdbNodePose.Name = "rdbNodePose";
            rdbNodePose.Size = new System.Drawing.Size(120, 18);
            rdbNodePose.TabIndex = 2;
            rdbNodePose.Text = "Node pose";
            // 
            // rdbSkinBindPose
            // 
            rdbSkinBindPose.Checked = true;
            rdbSkinBindPose.Location = new System.Drawing.Point(8, 39);
            rdbSkinBindPose.Name = "rdbSkinBindPose";
            rdbSkinBindPose.Size = new System.Drawing.Size(120, 18);
            rdbSkinBindPose.TabIndex = 1;
            rdbSkinBindPose.TabStop = true;
            rdbSkinBindPose.Text = "Skin binding pose";
            // 
            // ColladaImportForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            ClientSize = new System.Drawing.Size(496, 558);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(label1);
            Controls.Add(cmbxScene);
            Controls.Add(btnOK);
            ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(27)))), ((int)(((byte)(27)))));
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(408, 496);
            Name = "ColladaImportForm";
            Text = "Collada Import (1.4.1) (1.5)";
            Load += new System.EventHandler(this.ColladaImportForm_Load);
            groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)nudAniLength).EndInit();
            groupBox2.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            int countNodes = 0;
            try
            {
                countNodes = int.Parse(this.lblNumbModels.Text);
            }
            catch { }
            if (countNodes > 0)
            {
                this.DialogResult = DialogResult.OK;
                this.SaveCustInfo();
            }
        }

        private void SaveCustInfo()
        {
            ColladaImportForm.custInfo = new ColladaImportForm.CustInfo();
            ColladaImportForm.custInfo.skinBindPose = this.rdbSkinBindPose.Checked;
            ColladaImportForm.custInfo.importAnimation = this.cbxImportAnimation.Checked;
            ColladaImportForm.custInfo.flipV = this.cbxFlipV.Checked;
        }

        private void ColladaImportForm_Load(object sender, System.EventArgs e)
        {
            if (ColladaImportForm.custInfo==null)
            {
                ColladaImportForm.custInfo = new ColladaImportForm.CustInfo();
            }
            this.rdbSkinBindPose.Checked = ColladaImportForm.custInfo.skinBindPose;
            this.rdbNodePose.Checked = !ColladaImportForm.custInfo.skinBindPose;
            this.cbxImportAnimation.Checked = ColladaImportForm.custInfo.importAnimation;
            this.cbxFlipV.Checked = ColladaImportForm.custInfo.flipV;
        }

        private void cbxImportAnimation_CheckedChanged(object sender, System.EventArgs e)
        {
            this.listViewAni.Enabled = cbxImportAnimation.Checked;
        }

        #region Animation bottom controls
        private void listViewAni_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.SetControlByAniLength();
        }
        /// <summary>
        /// This is intended for lost focus and value changed events
        /// </summary>
        private void nudAniLength_LostFocus(object sender, System.EventArgs e)
        {
            this.UpdateAniLengthFromControl();
        }

        /// <summary>
        ///     This is intended for lost focus and value changed events
        /// </summary>
        private void nudAniLength_ValueChanged(object sender, System.EventArgs e)
        {
            this.UpdateAniLengthFromControl();
        }

        protected virtual void UpdateAniLengthFromControl()
        {
        }

        protected virtual void SetControlByAniLength()
        {
        }
        #endregion

        private class CustInfo
        {
            public bool skinBindPose = true;
            public bool importAnimation = true;
            public bool flipV = true;
            public CustInfo()
            {
            }
        }
    }
}
