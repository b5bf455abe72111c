/*
 * Shows a small dialog where the user picks between setting adjacency to remove soft edges and
 * regenerating adjacency. The OK button sets DialogResult.OK, and the caller then reads ForReset
 * or ForEliminateSoftEdges. The three radio buttons share groupBox1, so checking one unchecks the
 * others. The soft-edge choice starts checked, and the hard-edge button is hidden, so the user
 * sees only two choices.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Summary description for SetAdjOptions.
	/// </summary>
	public class SetAdjOptions : FrontOperationForm
	{
        #region event handling

        private Button btnOK;
        private GroupBox groupBox1;
        private RadioButton rdbEliminateHardEdges;
        private RadioButton rdbEliminateSoftEdges;
        private RadioButton rdbReset;
        private System.ComponentModel.Container components = null;

        #endregion event handling

        #region Properties...

        public bool   ForReset 
        {
			get 
			{
				// At most one of ForReset and ForEliminateSoftEdges is true, because the radio
				// buttons share one group box.
				return this.rdbReset.Checked;
			} 
        }

        public bool   ForEliminateSoftEdges 
        {
			get 
			{
				return this.rdbEliminateSoftEdges.Checked;
			} 
        }
        

        #endregion Properties...

        #region constructors and destructor...

        public SetAdjOptions(BaseGraphicWindow    graphicWindow, FrontOperationForm   parentForm)
            : base (graphicWindow, parentForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }

		#endregion constructors and destructor...

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.rdbEliminateHardEdges = new System.Windows.Forms.RadioButton();
            this.rdbEliminateSoftEdges = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbReset = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(85, 76);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // rdbEliminateHardEdges
            // 
            this.rdbEliminateHardEdges.Location = new System.Drawing.Point(182, 41);
            this.rdbEliminateHardEdges.Name = "rdbEliminateHardEdges";
            this.rdbEliminateHardEdges.Size = new System.Drawing.Size(214, 16);
            this.rdbEliminateHardEdges.TabIndex = 80;
            this.rdbEliminateHardEdges.Text = "Set adjacency to eliminate hard edges";
            this.rdbEliminateHardEdges.Visible = false;
            // 
            // rdbEliminateSoftEdges
            // 
            this.rdbEliminateSoftEdges.Checked = true;
            this.rdbEliminateSoftEdges.Location = new System.Drawing.Point(15, 19);
            this.rdbEliminateSoftEdges.Name = "rdbEliminateSoftEdges";
            this.rdbEliminateSoftEdges.Size = new System.Drawing.Size(210, 16);
            this.rdbEliminateSoftEdges.TabIndex = 79;
            this.rdbEliminateSoftEdges.TabStop = true;
            this.rdbEliminateSoftEdges.Text = "Set adjacency to eliminate soft edges";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbReset);
            this.groupBox1.Controls.Add(this.rdbEliminateHardEdges);
            this.groupBox1.Controls.Add(this.rdbEliminateSoftEdges);
            this.groupBox1.Location = new System.Drawing.Point(4, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(232, 67);
            this.groupBox1.TabIndex = 83;
            this.groupBox1.TabStop = false;
            // 
            // rdbReset
            // 
            this.rdbReset.Location = new System.Drawing.Point(15, 42);
            this.rdbReset.Name = "rdbReset";
            this.rdbReset.Size = new System.Drawing.Size(148, 16);
            this.rdbReset.TabIndex = 81;
            this.rdbReset.Text = "Regenerate adjacency";
            // 
            // SetAdjOptions
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(241, 108);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SetAdjOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Please select an option";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion

        void btnOK_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult closes a form shown with ShowDialog and makes that call return
            // OK; closing the window instead returns Cancel.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }


	}
}
