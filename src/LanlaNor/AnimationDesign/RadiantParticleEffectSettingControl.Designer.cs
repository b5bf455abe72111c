namespace LanlaNor.AnimationDesign {
	partial class RadiantParticleEffectSettingControl {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public System.Windows.Forms.GroupBox gbxMain;
		public System.Windows.Forms.CheckBox btnSetting;
		public System.Windows.Forms.CheckBox cbxControl;
		private System.Windows.Forms.ImageList imageListTwoshotsG4;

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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RadiantParticleEffectSettingControl));
			this.gbxMain = new System.Windows.Forms.GroupBox();
			this.btnSetting = new System.Windows.Forms.CheckBox();
			this.cbxControl = new System.Windows.Forms.CheckBox();
			this.imageListTwoshotsG4 = new System.Windows.Forms.ImageList(this.components);
			this.gbxMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbxMain
			// 
			this.gbxMain.Controls.Add(this.btnSetting);
			this.gbxMain.Controls.Add(this.cbxControl);
			this.gbxMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbxMain.Location = new System.Drawing.Point(0, 0);
			this.gbxMain.Name = "gbxMain";
			this.gbxMain.Size = new System.Drawing.Size(200, 176);
			this.gbxMain.TabIndex = 75;
			this.gbxMain.TabStop = false;
			this.gbxMain.Text = "Pillar  Particle  Effect  Key";
			// 
			// btnSetting
			// 
			this.btnSetting.Appearance = System.Windows.Forms.Appearance.Button;
			this.btnSetting.AutoCheck = false;
			this.btnSetting.Enabled = false;
			this.btnSetting.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSetting.Location = new System.Drawing.Point(71, 78);
			this.btnSetting.Name = "btnSetting";
			this.btnSetting.Size = new System.Drawing.Size(57, 23);
			this.btnSetting.TabIndex = 87;
			this.btnSetting.TabStop = false;
			this.btnSetting.Text = "Setting";
			this.btnSetting.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cbxControl
			// 
			this.cbxControl.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxControl.AutoCheck = false;
			this.cbxControl.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxControl.ImageIndex = 0;
			this.cbxControl.ImageList = this.imageListTwoshotsG4;
			this.cbxControl.Location = new System.Drawing.Point(5, 24);
			this.cbxControl.Name = "cbxControl";
			this.cbxControl.Size = new System.Drawing.Size(24, 24);
			this.cbxControl.TabIndex = 77;
			this.cbxControl.TabStop = false;
			// 
			// imageListTwoshotsG4
			// 
			this.imageListTwoshotsG4.ImageSize = new System.Drawing.Size(24, 24);
			this.imageListTwoshotsG4.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG4.ImageStream")));
			this.imageListTwoshotsG4.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// RadiantParticleEffectSettingControl
			// 
			this.Controls.Add(this.gbxMain);
			this.Name = "RadiantParticleEffectSettingControl";
			this.Size = new System.Drawing.Size(200, 176);
			this.gbxMain.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public System.Windows.Forms.CheckBox ControlCheckBox {
			get {
				return this.cbxControl;
			}
		}

		public bool SettingButtonEnabled {
			set {
				this.btnSetting.Enabled = value;
			}
		}

		// Delegate ----------------------------------------------------------------
		public delegate void Activate();
		public delegate void ShowSettingForm();

		// Event handler -----------------------------------------------------------
		private void Activation_Click(object sender, System.EventArgs e) {
			if( this.activate != null ) {
				this.activate();
			}
		}

		private void btnSetting_Click(object sender, System.EventArgs e) {
			if (this.showSettingForm != null) {
				this.showSettingForm();
			}
		}

	}
}
