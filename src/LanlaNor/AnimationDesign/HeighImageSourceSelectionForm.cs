/*
 * Asks the user where a height map should come from. Each button stores its answer in
 * FromBackGroundImage and sets DialogResult to OK, which closes the form when it is shown modally.
 * Callers therefore read the field after the dialog returns OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public class HeighImageSourceSelectionForm : FrontOperationForm
	{
		/// <summary>
		/// True after the background-image button and false after the file button. It stays false
		/// if the form closes without either button being clicked.
		/// </summary>
		public bool FromBackGroundImage;

		private System.Windows.Forms.Button btnBG;
		private System.Windows.Forms.Button btnFile;
		private System.ComponentModel.Container components = null;

		public HeighImageSourceSelectionForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm) 
			: base(graphicWindow, parentForm)
		{
			InitializeComponent();
			CheckBoxTwin.Create(btnBG, btnFile);
			ScaleUI_Core();
		}

		protected override void ScaleUI()
		{
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
            base.Dispose( disposing );
		}
		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.btnBG = new System.Windows.Forms.Button();
			this.btnFile = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnBG
			// 
			this.btnBG.Location = new System.Drawing.Point(19, 18);
			this.btnBG.Name = "btnBG";
			this.btnBG.Size = new System.Drawing.Size(221, 27);
			this.btnBG.TabIndex = 0;
			this.btnBG.Text = "From Background Image";
			this.btnBG.Click += new System.EventHandler(this.btnBG_Click);
			// 
			// btnFile
			// 
			this.btnFile.Location = new System.Drawing.Point(19, 55);
			this.btnFile.Name = "btnFile";
			this.btnFile.Size = new System.Drawing.Size(221, 27);
			this.btnFile.TabIndex = 1;
			this.btnFile.Text = "From File";
			this.btnFile.Click += new System.EventHandler(this.btnFile_Click);
			// 
			// HeighImageSourceSelectionForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.ClientSize = new System.Drawing.Size(256, 94);
			this.Controls.Add(this.btnFile);
			this.Controls.Add(this.btnBG);
			this.ForeColor = System.Drawing.Color.Black;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "HeighImageSourceSelectionForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "  Height Map Source Selection";
			this.ResumeLayout(false);
		}
		#endregion
		
		private void btnBG_Click(object sender, EventArgs e)
		{
			FromBackGroundImage = true;
			DialogResult = DialogResult.OK;
		}

		private void btnFile_Click(object sender, EventArgs e)
		{
			// This is set explicitly so a form that is shown again does not keep true from an
			// earlier click.
			FromBackGroundImage = false;
			DialogResult = DialogResult.OK;
		}
	}
}
