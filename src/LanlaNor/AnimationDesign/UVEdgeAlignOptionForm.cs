/*
 * Shows a dialog for UV edge alignment with the choices Align, Align With Scaling, Weld With
 * Scaling or Cancel. Each action button sets its own flag and closes with OK, so the caller finds
 * the chosen action by checking which flag is true. The static StartPos holds the place where the
 * dialog last closed. UVEdgeLoopAlignOptionForm reads and writes the same StartPos, so both
 * dialogs reopen wherever either one was last closed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public class UVEdgeAlignOptionForm : LanlaNor.FrontOperationForm
	{
		
		/// <summary>
		/// Null until one of the two dialogs first closes. After that it holds the location of
		/// whichever one closed last.
		/// </summary>
		public static ReferencePoint StartPos;
		/// <summary>
		/// All three flags start false on each new instance, and each button sets only its own
		/// flag.
		/// </summary>
		public bool align;
		public bool alignScale;
		public bool weldScale;
		private System.Windows.Forms.Button btnAlign;
		private System.Windows.Forms.Button btnAlignScale;
		private System.Windows.Forms.Button btnWeldScale;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UVEdgeAlignOptionForm(bool weldable, LanlaNor.BaseGraphicWindow graphicWindow, LanlaNor.FrontOperationForm parentForm)
				: base(graphicWindow, parentForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// StartPos is used to bring back the saved locaation
			// (it uses a static variable so the info is not lost)
			if (StartPos != null)
			{
				// Manual is needed because other start positions ignore Location. For example, a
				// dialog closed at (400, 250) reopens at (400, 250).
				this.StartPosition = FormStartPosition.Manual;
				this.Location = new Point(StartPos.X, StartPos.Y);
			}
			else
			{
				// This runs after InitializeComponent, so on the first opening it replaces the
				// designer's CenterParent with centering on the screen.
				this.StartPosition = FormStartPosition.CenterScreen;
			}

			// if not weldable - form starts with weld buttons disabled
			btnWeldScale.Enabled = weldable;
			CheckBoxTwin.Create(new Control[] { this.btnAlignScale, this.btnWeldScale, this.btnAlign, this.btnCancel });

			this.ScaleUI_Core();

			// FormClosed fires on every close, including Cancel, so the location is always saved.
			this.FormClosed += UVEdgeAlignOptionForm_FormClosed;
		}

		private void UVEdgeAlignOptionForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Save the form locaation for subsquent openss
			StartPos = new ReferencePoint(this.Location);
		}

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
			this.btnAlign = new System.Windows.Forms.Button();
			this.btnAlignScale = new System.Windows.Forms.Button();
			this.btnWeldScale = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnAlign
			// 
			this.btnAlign.Location = new System.Drawing.Point(21, 12);
			this.btnAlign.Name = "btnAlign";
			this.btnAlign.Size = new System.Drawing.Size(83, 23);
			this.btnAlign.TabIndex = 0;
			this.btnAlign.Text = "Align";
			this.btnAlign.UseVisualStyleBackColor = true;
			this.btnAlign.Click += new System.EventHandler(this.btnAlign_Click);
			// 
			// btnAlignScale
			// 
			this.btnAlignScale.Location = new System.Drawing.Point(21, 41);
			this.btnAlignScale.Name = "btnAlignScale";
			this.btnAlignScale.Size = new System.Drawing.Size(167, 23);
			this.btnAlignScale.TabIndex = 1;
			this.btnAlignScale.Text = "Align With Scaling";
			this.btnAlignScale.UseVisualStyleBackColor = true;
			this.btnAlignScale.Click += new System.EventHandler(this.btnAlignScale_Click);
			// 
			// btnWeldScale
			// 
			this.btnWeldScale.Location = new System.Drawing.Point(21, 70);
			this.btnWeldScale.Name = "btnWeldScale";
			this.btnWeldScale.Size = new System.Drawing.Size(167, 23);
			this.btnWeldScale.TabIndex = 2;
			this.btnWeldScale.Text = "Weld With Scaling";
			this.btnWeldScale.UseVisualStyleBackColor = true;
			this.btnWeldScale.Click += new System.EventHandler(this.btnWeldScale_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(21, 99);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(83, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCacel_Click);
			// 
			// UVEdgeAlignOptionForm
			// 
			this.ClientSize = new System.Drawing.Size(205, 134);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnWeldScale);
			this.Controls.Add(this.btnAlignScale);
			this.Controls.Add(this.btnAlign);
			this.ForeColor = System.Drawing.Color.Black;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "UVEdgeAlignOptionForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "UV Edge Align Options";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnAlign_Click(object sender, System.EventArgs e)
		{
			this.align = true;
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void btnAlignScale_Click(object sender, System.EventArgs e)
		{
			this.alignScale = true;
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void btnWeldScale_Click(object sender, System.EventArgs e)
		{
			this.weldScale = true;
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void btnCacel_Click(object sender, System.EventArgs e)
		{
			// Cancel leaves all three flags false.
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}
	}
}
