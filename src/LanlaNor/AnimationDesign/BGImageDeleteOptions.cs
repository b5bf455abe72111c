/*
 * Shows a small dialog that asks whether to delete only the selected background image or all
 * images of the viewport. Each button stores the choice in selectedOnly and then closes the form
 * with OK. The caller should check DialogResult before it reads selectedOnly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{

	public class BGImageDeleteOptions : LanlaNor.FrontOperationForm
	{
		/// <summary>
		/// True after "Delete Selected Image" and false after "Delete All". It starts false, so it
		/// only means something when the result is OK.
		/// </summary>
		public bool selectedOnly;
		private Button btnSelected;
		private Button btnAll;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public BGImageDeleteOptions(LanlaNor.BaseGraphicWindow graphicWindow, LanlaNor.FrontOperationForm parentForm)
				: base(graphicWindow, parentForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			CheckBoxTwin.Create(new Control[] { this.btnAll, this.btnSelected });
			this.ScaleUI_Core();
		}

		/// <summary>
		/// The body is empty, so this form adds no scaling steps of its own.
		/// </summary>
		protected override void ScaleUI()
		{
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
			this.btnSelected = new System.Windows.Forms.Button();
			this.btnAll = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnSelected
			// 
			this.btnSelected.Location = new System.Drawing.Point(31, 12);
			this.btnSelected.Name = "btnSelected";
			this.btnSelected.Size = new System.Drawing.Size(263, 23);
			this.btnSelected.TabIndex = 0;
			this.btnSelected.Text = "Delete Selected Image";
			this.btnSelected.UseVisualStyleBackColor = true;
			this.btnSelected.Click += new System.EventHandler(this.btnSelected_Click);
			// 
			// btnAll
			// 
			this.btnAll.Location = new System.Drawing.Point(31, 50);
			this.btnAll.Name = "btnAll";
			this.btnAll.Size = new System.Drawing.Size(263, 23);
			this.btnAll.TabIndex = 1;
			this.btnAll.Text = "Delete All Images Of This Viewport";
			this.btnAll.UseVisualStyleBackColor = true;
			this.btnAll.Click += new System.EventHandler(this.btnAll_Click);
			// 
			// BGImageDeleteOptions
			// 
			this.ClientSize = new System.Drawing.Size(328, 86);
			this.Controls.Add(this.btnAll);
			this.Controls.Add(this.btnSelected);
			this.ForeColor = System.Drawing.Color.Black;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "BGImageDeleteOptions";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Selected Viewport BG Image Delete Options";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnSelected_Click(object sender, System.EventArgs e)
		{
			selectedOnly = true;
			// Setting DialogResult closes a form shown with ShowDialog. selectedOnly is assigned
			// first so the value is ready when ShowDialog returns.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void btnAll_Click(object sender, System.EventArgs e)
		{
			selectedOnly = false;
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
	}
}
