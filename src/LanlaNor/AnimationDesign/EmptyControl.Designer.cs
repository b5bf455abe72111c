namespace LanlaNor.AnimationDesign {
	public partial class EmptyControl : System.Windows.Forms.UserControl {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private AnimationDesignForm mainForm;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "EmptyControl";
			this.Size = new System.Drawing.Size(287, 131);
		}
		#endregion

		// Property -----------------------------------------------------------------
		private AnimationDesignGraphicWindow graphicWindow {
			get { return (AnimationDesignGraphicWindow)this.mainForm.graphicWindow; }
		}
		//------------------------------------------------------------------------------
		/// <summary>
		/// Emptycontrol class constructor
		/// </summary>
		/// <param name="mainForm">refers to the parent form</param>
		public EmptyControl( AnimationDesignForm mainForm ) {
			this.InitializeComponent();

			this.mainForm = mainForm;
			this.mainForm.SetShiftFocusControl(this);
			this.Visible = false;
		}

	}
}
