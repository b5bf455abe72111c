/*
 * Dialog that asks for the UV weld threshold. The text from the last OK is kept in a static field,
 * so each new dialog opens with it. Keystrokes are filtered by My3DUtil before they reach the box,
 * and Threshold parses the text on read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public class UVWeldOption : FrontOperationForm
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
        private GroupBox groupBox1;
        /// <summary>
        /// Static, so it is shared by every instance and kept between dialogs.
        /// </summary>
        private static string strThresholdStatic = "0.000001";
        private TextBox txtThreshold;
        private Label label1;
        /// <summary>
        /// Blank or unparsable text gives 0 rather than an exception.
        /// </summary>
        public float Threshold {
            get {
                try {
                    if (this.txtThreshold.Text.Trim() != string.Empty) {
                        return float.Parse(this.txtThreshold.Text);
                    }
                } catch {
                }
                return 0;
            }
        }
		public UVWeldOption( LanlaNor.BaseGraphicWindow graphicWindow, LanlaNor.FrontOperationForm parentForm ):base(graphicWindow,parentForm)
		{

			InitializeComponent();
            // Replaces the designer default with the last accepted value.
            this.txtThreshold.Text = strThresholdStatic;
            this.txtThreshold.KeyPress += new KeyPressEventHandler(txtThreshold_KeyPress);
			base.ScaleUI_Core();
		}

        protected override void ScaleUI() {
        }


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

        #region Windows Form Designer generated code

        private Container components = null;


        private void InitializeComponent() {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtThreshold = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(134, 74);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(68, 26);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(38, 74);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(68, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtThreshold);
            this.groupBox1.Location = new System.Drawing.Point(10, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(211, 65);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(2, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(86, 18);
            this.label1.TabIndex = 3;
            this.label1.Text = "Threshold";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtThreshold
            // 
            this.txtThreshold.Location = new System.Drawing.Point(103, 27);
            this.txtThreshold.Name = "txtThreshold";
            this.txtThreshold.Size = new System.Drawing.Size(81, 22);
            this.txtThreshold.TabIndex = 2;
            this.txtThreshold.Text = "0.000001";
            // 
            // UVWeldOption
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(233, 112);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "UVWeldOption";
            this.Text = "  UV Weld Options";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
		
		private void btnOK_Click (object sender, System.EventArgs e)
		{
            // Only OK stores the text; Cancel leaves the remembered threshold unchanged.
            strThresholdStatic = this.txtThreshold.Text;
            DialogResult = DialogResult.OK;
		}

		private void btnCancel_Click (object sender, System.EventArgs e)
		{
            DialogResult = DialogResult.Cancel;
		}
        private void txtThreshold_KeyPress ( object sender, System.Windows.Forms.KeyPressEventArgs e ) {
            My3DUtil.HandleKeyInputForSingledotDigitTextBox ( (TextBox)sender, e, 8, 8, false );
        }

	}
}
