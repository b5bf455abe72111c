/*
 * Dialog that shows how many objects and lights a scene file holds and lets the user pick what to
 * take from it. Both check boxes start checked. OK sets the dialog result, and the caller then
 * reads ApplyLights and LoadObjects.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public class LoadSceneForm : FrontOperationForm
	{
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblLights;
        private System.Windows.Forms.Label lblObjects;
        private System.Windows.Forms.CheckBox cbxApplyLights;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.CheckBox cbxLoadObjects;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


        #region Properties

        /// <summary>
        /// Reads the check box live, so the value is only meaningful while the form's controls
        /// still exist; it is true unless the user unchecks it.
        /// </summary>
        public bool ApplyLights
        {
            get { return cbxApplyLights.Checked; }
        }
        public bool LoadObjects
        {
            get { return cbxLoadObjects.Checked; }
        }
        #endregion

		#region Methods
		/// <summary>
		/// The counts are written as plain decimal text, e.g. 3 objects gives "3", replacing the
		/// designer's placeholder text in the two value labels.
		/// </summary>
		public LoadSceneForm(int numObjects, int numLights, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
		{
			InitializeComponent();

			// Insert object and light count to the control
			lblObjects.Text = numObjects.ToString();
			lblLights.Text = numLights.ToString();
			// Attached after InitializeComponent because btnOK only exists once that method has
			// created it.
			btnOK.Click += new EventHandler(btnOK_Click);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.cbxApplyLights = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblLights = new System.Windows.Forms.Label();
            this.lblObjects = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.cbxLoadObjects = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // cbxApplyLights
            // 
            this.cbxApplyLights.Checked = true;
            this.cbxApplyLights.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxApplyLights.Location = new System.Drawing.Point(24, 96);
            this.cbxApplyLights.Name = "cbxApplyLights";
            this.cbxApplyLights.Size = new System.Drawing.Size(144, 24);
            this.cbxApplyLights.TabIndex = 1;
            this.cbxApplyLights.Text = "Apply lights from file";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(40, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Objects";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(40, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "Lights";
            // 
            // lblLights
            // 
            this.lblLights.Location = new System.Drawing.Point(96, 40);
            this.lblLights.Name = "lblLights";
            this.lblLights.Size = new System.Drawing.Size(48, 16);
            this.lblLights.TabIndex = 5;
            this.lblLights.Text = "Lights";
            // 
            // lblObjects
            // 
            this.lblObjects.Location = new System.Drawing.Point(96, 16);
            this.lblObjects.Name = "lblObjects";
            this.lblObjects.Size = new System.Drawing.Size(48, 16);
            this.lblObjects.TabIndex = 4;
            this.lblObjects.Text = "Objects";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(48, 128);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            // 
            // cbxLoadObjects
            // 
            this.cbxLoadObjects.Checked = true;
            this.cbxLoadObjects.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxLoadObjects.Location = new System.Drawing.Point(24, 72);
            this.cbxLoadObjects.Name = "cbxLoadObjects";
            this.cbxLoadObjects.Size = new System.Drawing.Size(144, 24);
            this.cbxLoadObjects.TabIndex = 7;
            this.cbxLoadObjects.Text = "Load objects from file";
            // 
            // LoadSceneForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(178, 176);
            this.Controls.Add(this.cbxLoadObjects);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblLights);
            this.Controls.Add(this.lblObjects);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbxApplyLights);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoadSceneForm";
            this.Text = "  Load Scene";
            this.ResumeLayout(false);

		}
		#endregion

		#endregion

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // On a form shown with ShowDialog, setting DialogResult closes the form and makes
            // ShowDialog return OK.
            DialogResult = DialogResult.OK;
        }
    }
}
