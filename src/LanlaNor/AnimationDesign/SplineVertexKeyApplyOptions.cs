/*
 * Shows a small modal choice between applying spline vertex keys to all items or only to the
 * selected ones. rdbAll is checked by default, and the caller reads the choice through ApplyToAll.
 * There is no Cancel button and the control box is off. OK clears the keys status on the owning
 * AnimationDesignForm, then closes with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using LanlaNor.FileManager;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public class SplineVertexKeyApplyOptions : FrontOperationForm
	{
        #region Variables

        private Button btnOK;
        private GroupBox groupBox1;
        private RadioButton rdbSelected;
        private RadioButton rdbAll;
        
        private System.ComponentModel.Container components;
        #endregion

        #region Properties and Accessors

        /// <summary>
        /// This reads the radio button live. It is true unless the user picked "Apply to selected",
        /// and it stays readable after closing as long as the form is not disposed.
        /// </summary>
        public bool ApplyToAll
        {
            get
            {
                return rdbAll.Checked;
            }
        }

        #endregion

        #region Constructors and Destructors

        public SplineVertexKeyApplyOptions(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm) :
        base(graphicWindow, parentForm)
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
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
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
            this.btnOK = new System.Windows.Forms.Button();
            this.rdbSelected = new System.Windows.Forms.RadioButton();
            this.rdbAll = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(31, 65);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // rdbSelected
            // 
            this.rdbSelected.Location = new System.Drawing.Point(15, 34);
            this.rdbSelected.Name = "rdbSelected";
            this.rdbSelected.Size = new System.Drawing.Size(110, 16);
            this.rdbSelected.TabIndex = 80;
            this.rdbSelected.Text = "Apply to selected";
            // 
            // rdbAll
            // 
            this.rdbAll.Checked = true;
            this.rdbAll.Location = new System.Drawing.Point(15, 15);
            this.rdbAll.Name = "rdbAll";
            this.rdbAll.Size = new System.Drawing.Size(78, 16);
            this.rdbAll.TabIndex = 79;
            this.rdbAll.TabStop = true;
            this.rdbAll.Text = "Apply to all";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbSelected);
            this.groupBox1.Controls.Add(this.rdbAll);
            this.groupBox1.Location = new System.Drawing.Point(4, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(128, 57);
            this.groupBox1.TabIndex = 83;
            this.groupBox1.TabStop = false;
            // 
            // SplineVertexKeyApplyOptions
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(137, 95);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SplineVertexKeyApplyOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Please select an option";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion

        #region Control Event Handlers

        /// <summary>
        /// The cast throws InvalidCastException if graphicWindow.mainForm is not an
        /// AnimationDesignForm. The clear runs before DialogResult is set, so it happens before the
        /// dialog returns to the caller.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            ((AnimationDesignForm)graphicWindow.mainForm).ClearKeysStatus();

            this.DialogResult = DialogResult.OK;
        }

        #endregion
    }
}
