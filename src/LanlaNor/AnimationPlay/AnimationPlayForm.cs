using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationPlay
{
	/// <summary>
	/// Main form of the animation player. It hosts one AnimationPlayGraphicWindow drawing into a
	/// panel that fills the client area. StartForm creates the form, builds the 3D environment,
	/// shows it and drives Render; closing the form either ends the application or, when
	/// GotoAnimationDesigner is set, takes the user back to the designer.
	/// </summary>
	public class AnimationPlayForm : LanlaNor.BaseAppForm
	{
		/// <summary>
		/// Set by StartForm once the graphic environment is built; Render draws nothing before.
		/// </summary>
		public bool renderReady = false;

		/// <summary>
		/// Requests one more frame; Render clears it after drawing.
		/// </summary>
		public bool canRenderOnce = true;

		/// <summary>
		/// Keeps every Render call drawing, for example while characters are animated. It is
		/// turned off while a dialog of the player window is open.
		/// </summary>
		public bool canRenderSwitch = false;

		/// <summary>
		/// Set when the user leaves the player for the designer; StartForm reads it once the form
		/// has closed.
		/// </summary>
		public bool GotoAnimationDesigner = false;

		private bool loadingFormClosed = false;

		private System.Windows.Forms.Panel panelRenderTarget;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AnimationPlayForm(StartForm startForm) : base(startForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Icon = AbstractGraphicWindow.FormIcon;
			this.Text = AbstractGraphicWindow.ProdName + " - Animation Player";

			this.graphicWindow = new AnimationPlayGraphicWindow(this, this.panelRenderTarget);

			this.Activated += new EventHandler(this.AnimationPlayForm_Activated);
			this.Deactivate += new EventHandler(this.AnimationPlayForm_Deactivate);
		}

		#region Keyboard modifier state
		public bool Key_Ctrl_Down
		{
			get { return (Control.ModifierKeys & Keys.Control) == Keys.Control; }
		}

		public bool Key_Shift_Down
		{
			get { return (Control.ModifierKeys & Keys.Shift) == Keys.Shift; }
		}

		public bool Key_Alt_Down
		{
			get { return (Control.ModifierKeys & Keys.Alt) == Keys.Alt; }
		}
		#endregion

		/// <summary>
		/// Draws one frame when the form is ready and either continuous rendering is on or a frame
		/// was requested.
		/// </summary>
		public void Render()
		{
			if (!this.renderReady || this.IsDisposed || this.WindowState == FormWindowState.Minimized)
			{
				return;
			}

			this.graphicWindow.ProcessMouseEventQueues();

			if (this.canRenderSwitch || this.canRenderOnce)
			{
				this.canRenderOnce = false;
				this.FullRender();
			}
		}

		/// <summary>
		/// The first activation means the form is up, so the loading dialog is closed then.
		/// </summary>
		private void AnimationPlayForm_Activated(object sender, EventArgs e)
		{
			if (!this.loadingFormClosed)
			{
				this.loadingFormClosed = true;
				this.CloseLoadingForm();
			}
			this.canRenderOnce = true;
		}

		private void AnimationPlayForm_Deactivate(object sender, EventArgs e)
		{
			if (!this.clearKeyboardKeysStatesBlocked)
			{
				this.ClearKeysStatus();
			}
		}

		private void panelRenderTarget_Resize(object sender, EventArgs e)
		{
			this.canRenderOnce = true;
		}

		#region Dispose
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
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelRenderTarget = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// panelRenderTarget
			// 
			this.panelRenderTarget.BackColor = System.Drawing.Color.Black;
			this.panelRenderTarget.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelRenderTarget.Location = new System.Drawing.Point(0, 0);
			this.panelRenderTarget.Name = "panelRenderTarget";
			this.panelRenderTarget.Size = new System.Drawing.Size(1016, 734);
			this.panelRenderTarget.TabIndex = 0;
			this.panelRenderTarget.Resize += new System.EventHandler(this.panelRenderTarget_Resize);
			// 
			// AnimationPlayForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Silver;
			this.ClientSize = new System.Drawing.Size(1016, 734);
			this.Controls.Add(this.panelRenderTarget);
			this.KeyPreview = true;
			this.Name = "AnimationPlayForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Animation Player";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
