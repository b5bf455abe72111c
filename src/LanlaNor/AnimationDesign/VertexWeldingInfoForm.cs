/*
 * A small tool window that reports the vertex count before and after a weld. It closes on any key
 * press, on a click on the hint label, or through the OK button, which is hidden.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace LanlaNor.AnimationDesign
{
    public class VertexWeldingInfoForm : FrontOperationForm
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblAfer;
        private System.Windows.Forms.Label lblBefore;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The counts overwrite the design-time label text, and scaling is then done by calling the
        /// base ScaleUI_Core directly.
        /// </summary>
        public VertexWeldingInfoForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm, int numBefore, int numAfter)
            : base(graphicWindow, parentForm)
        {
            InitializeComponent();

            lblBefore.Text = numBefore.ToString();
            lblAfer.Text = numAfter.ToString();

            base.ScaleUI_Core();            
        }

        /// <summary>
        /// Overridden with an empty body, so any call to ScaleUI on this form has no effect.
        /// </summary>
        protected override void ScaleUI()
        {
        }


		#region Windows Form Designer generated code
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblAfer = new System.Windows.Forms.Label();
            this.lblBefore = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(38, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 27);
            this.label1.TabIndex = 0;
            this.label1.Text = "Before";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(38, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 26);
            this.label2.TabIndex = 1;
            this.label2.Text = "After";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // 
            // lblAfer
            // 
            this.lblAfer.Location = new System.Drawing.Point(86, 28);
            this.lblAfer.Name = "lblAfer";
            this.lblAfer.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAfer.Size = new System.Drawing.Size(68, 26);
            this.lblAfer.TabIndex = 2;
            this.lblAfer.Text = "9999999";
            this.lblAfer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBefore
            // 
            this.lblBefore.Location = new System.Drawing.Point(86, 9);
            this.lblBefore.Name = "lblBefore";
            this.lblBefore.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblBefore.Size = new System.Drawing.Size(68, 27);
            this.lblBefore.TabIndex = 3;
            this.lblBefore.Text = "9999999";
            this.lblBefore.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.lblBefore);
            this.groupBox1.Controls.Add(this.lblAfer);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(2, -2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(192, 59);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.Silver;
            this.btnOK.Location = new System.Drawing.Point(191, 65);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Visible = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);

            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 61);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(174, 23);
            this.label3.TabIndex = 6;
            this.label3.Text = "Press any key to close";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label3.Click += new System.EventHandler(this.label3_Click);
            // 
            // VertexWeldingInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.ClientSize = new System.Drawing.Size(202, 87);
            this.ControlBox = false;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "VertexWeldingInfoForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "  Vertex Welding Info";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(VertexWeldingInfoForm_KeyDown);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Every key closes the form, modifier keys included, since the key code is never checked.
		/// </summary>
		private void VertexWeldingInfoForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
            Close();			
		}

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void label3_Click(object sender, System.EventArgs e)
        {
            Close();
        }
        #endregion

	}
}
