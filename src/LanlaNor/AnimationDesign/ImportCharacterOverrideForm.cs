/*
 * Asks the user whether an imported character should override existing data, with the choices No,
 * No To All, Yes and Yes To All. The caller supplies the caption and the message, shows the form,
 * and reads the four public flags after it closes. Each button handler sets all four flags
 * together and then closes the form, so the flags always describe a single choice.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Summary description for ImportCharacterOverrideForm.
    /// </summary>
    public partial class ImportCharacterOverrideForm : FrontOperationForm
    {
        /// <summary>
        /// After any button click exactly one of these two is true; both keep their false defaults
        /// until a button is clicked, and the form has no control box.
        /// </summary>
        public bool notOverriding = false;
        public bool overriding = false;

        /// <summary>
        /// Only the two "To All" buttons set these; the single-answer buttons clear both, so at
        /// most one of them is ever true.
        /// </summary>
        public bool notOverrideAllMeshesSet = false;
        public bool overrideAllMeshesSet = false;

        private System.Windows.Forms.Button btnNo;
        private System.Windows.Forms.Button btnNoToAll;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.Button btnYesToAll;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ImportCharacterOverrideForm()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
        }

        public ImportCharacterOverrideForm(string captionString, string infoString,
                   LanlaNor.BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                   : base(graphicWindow, parentForm)
        {
            InitializeComponent();
            // The caption and message are applied after InitializeComponent, so they replace the
            // designer's "Overriding warning" title and the empty label text.
            this.Text = captionString;
            this.label1.Text = infoString;
        }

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
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnNo = new System.Windows.Forms.Button();
            this.btnNoToAll = new System.Windows.Forms.Button();
            this.btnYes = new System.Windows.Forms.Button();
            this.btnYesToAll = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnNo
            // 
            this.btnNo.Location = new System.Drawing.Point(230, 212);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(90, 27);
            this.btnNo.TabIndex = 0;
            this.btnNo.Text = "No";
            this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
            // 
            // btnNoToAll
            // 
            this.btnNoToAll.Location = new System.Drawing.Point(29, 212);
            this.btnNoToAll.Name = "btnNoToAll";
            this.btnNoToAll.Size = new System.Drawing.Size(144, 27);
            this.btnNoToAll.TabIndex = 1;
            this.btnNoToAll.Text = "No To All";
            this.btnNoToAll.Click += new System.EventHandler(this.btnNoToAll_Click);
            // 
            // btnYes
            // 
            this.btnYes.Location = new System.Drawing.Point(230, 249);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(90, 27);
            this.btnYes.TabIndex = 2;
            this.btnYes.Text = "Yes";
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // btnYesToAll
            // 
            this.btnYesToAll.Location = new System.Drawing.Point(29, 249);
            this.btnYesToAll.Name = "btnYesToAll";
            this.btnYesToAll.Size = new System.Drawing.Size(144, 27);
            this.btnYesToAll.TabIndex = 3;
            this.btnYesToAll.Text = "Yes To All";
            this.btnYesToAll.Click += new System.EventHandler(this.btnYesToAll_Click);
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label1.Location = new System.Drawing.Point(10, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(345, 185);
            this.label1.TabIndex = 4;
            // 
            // ImportCharacterOverrideForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.ClientSize = new System.Drawing.Size(363, 285);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnYesToAll);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.btnNoToAll);
            this.Controls.Add(this.btnNo);
            this.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(27)), ((System.Byte)(27)), ((System.Byte)(27)));
            this.Name = "ImportCharacterOverrideForm";
            this.Text = "Overriding warning";
            this.Load += new System.EventHandler(this.ImportCharacterOverrideForm_Load);
            this.ResumeLayout(false);
        }
        #endregion

        private void ImportCharacterOverrideForm_Load(object sender, EventArgs e)
        {
        }

        private void btnNo_Click(object sender, EventArgs e)
        {
            this.notOverriding = true;
            this.overriding = false;
            this.notOverrideAllMeshesSet = false;
            this.overrideAllMeshesSet = false;
            // Close comes after every flag is assigned, so the caller only ever sees the finished
            // set of values.
            this.Close();
        }

        /// <summary>
        /// No To All declines this item and also raises notOverrideAllMeshesSet; the two Yes
        /// handlers follow the same pattern with overriding and overrideAllMeshesSet.
        /// </summary>
        private void btnNoToAll_Click(object sender, EventArgs e)
        {
            this.notOverriding = true;
            this.overriding = false;
            this.notOverrideAllMeshesSet = true;
            this.overrideAllMeshesSet = false;

            this.Close();
        }

        private void btnYes_Click(object sender, EventArgs e)
        {
            this.notOverriding = false;
            this.overriding = true;
            this.notOverrideAllMeshesSet = false;
            this.overrideAllMeshesSet = false;

            this.Close();
        }

        private void btnYesToAll_Click(object sender, EventArgs e)
        {
            this.notOverriding = false;
            this.overriding = true;
            this.notOverrideAllMeshesSet = false;
            this.overrideAllMeshesSet = true;

            this.Close();
        }
    }
}
