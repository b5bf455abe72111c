using System.Drawing;

namespace LanlaNor.AnimationDesign {
	partial class SweepFlameSettingControl {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public System.Windows.Forms.Label lblSweepFlameEffectLength;
		public System.Windows.Forms.Label lblSweepFlameEffectCoreStrength;
		public System.Windows.Forms.Label lblSweepFlameEffectBlurStrength;
		public System.Windows.Forms.Label lblSweepFlameEffectTransparency;
		public System.Windows.Forms.Label lblSweepFlameEffectEndColor;
		public System.Windows.Forms.Label lblSweepFlameEffectStartColor;
		public System.Windows.Forms.Label lblSweepFlameEffectStartColorLetter;
		public System.Windows.Forms.Label lblSweepFlameEffectEndColorLetter;
		public System.Windows.Forms.TrackBar trbrSweepFlameEffectBlurStrength;
		public System.Windows.Forms.TrackBar trbrSweepFlameEffectCoreStrength;
		public System.Windows.Forms.TrackBar trbrSweepFlameEffectLength;
		public System.Windows.Forms.TrackBar trbrSweepFlameEffectTransParency;
		public System.Windows.Forms.CheckBox cbxSweepFlameEffectCreateKey;
		public System.Windows.Forms.GroupBox gbxMain;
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SweepFlameSettingControl));
			this.gbxMain = new System.Windows.Forms.GroupBox();
			this.lblSweepFlameEffectLength = new System.Windows.Forms.Label();
			this.lblSweepFlameEffectCoreStrength = new System.Windows.Forms.Label();
			this.lblSweepFlameEffectBlurStrength = new System.Windows.Forms.Label();
			this.lblSweepFlameEffectTransparency = new System.Windows.Forms.Label();
			this.cbxControl = new System.Windows.Forms.CheckBox();
			this.lblSweepFlameEffectEndColor = new System.Windows.Forms.Label();
			this.lblSweepFlameEffectStartColor = new System.Windows.Forms.Label();
			this.lblSweepFlameEffectStartColorLetter = new System.Windows.Forms.Label();
			this.lblSweepFlameEffectEndColorLetter = new System.Windows.Forms.Label();
			this.trbrSweepFlameEffectBlurStrength = new System.Windows.Forms.TrackBar();
			this.trbrSweepFlameEffectCoreStrength = new System.Windows.Forms.TrackBar();
			this.trbrSweepFlameEffectLength = new System.Windows.Forms.TrackBar();
			this.trbrSweepFlameEffectTransParency = new System.Windows.Forms.TrackBar();
			this.cbxSweepFlameEffectCreateKey = new System.Windows.Forms.CheckBox();
			this.imageListTwoshotsG4 = new System.Windows.Forms.ImageList(this.components);
			this.gbxMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trbrSweepFlameEffectBlurStrength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trbrSweepFlameEffectCoreStrength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trbrSweepFlameEffectLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trbrSweepFlameEffectTransParency)).BeginInit();
			this.SuspendLayout();
			// 
			// gbxMain
			// 
			this.gbxMain.Controls.Add(this.lblSweepFlameEffectLength);
			this.gbxMain.Controls.Add(this.lblSweepFlameEffectCoreStrength);
			this.gbxMain.Controls.Add(this.lblSweepFlameEffectBlurStrength);
			this.gbxMain.Controls.Add(this.lblSweepFlameEffectTransparency);
			this.gbxMain.Controls.Add(this.cbxControl);
			this.gbxMain.Controls.Add(this.lblSweepFlameEffectEndColor);
			this.gbxMain.Controls.Add(this.lblSweepFlameEffectStartColor);
			this.gbxMain.Controls.Add(this.lblSweepFlameEffectStartColorLetter);
			this.gbxMain.Controls.Add(this.lblSweepFlameEffectEndColorLetter);
			this.gbxMain.Controls.Add(this.trbrSweepFlameEffectBlurStrength);
			this.gbxMain.Controls.Add(this.trbrSweepFlameEffectCoreStrength);
			this.gbxMain.Controls.Add(this.trbrSweepFlameEffectLength);
			this.gbxMain.Controls.Add(this.trbrSweepFlameEffectTransParency);
			this.gbxMain.Controls.Add(this.cbxSweepFlameEffectCreateKey);
			this.gbxMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbxMain.Location = new System.Drawing.Point(0, 0);
			this.gbxMain.Name = "gbxMain";
			this.gbxMain.Size = new System.Drawing.Size(200, 176);
			this.gbxMain.TabIndex = 77;
			this.gbxMain.TabStop = false;
			this.gbxMain.Text = "Sweep  Flame  Effect  Key";
			// 
			// lblSweepFlameEffectLength
			// 
			this.lblSweepFlameEffectLength.Enabled = false;
			this.lblSweepFlameEffectLength.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSweepFlameEffectLength.Location = new System.Drawing.Point(45, 72);
			this.lblSweepFlameEffectLength.Name = "lblSweepFlameEffectLength";
			this.lblSweepFlameEffectLength.Size = new System.Drawing.Size(38, 16);
			this.lblSweepFlameEffectLength.TabIndex = 96;
			this.lblSweepFlameEffectLength.Text = "length";
			this.lblSweepFlameEffectLength.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblSweepFlameEffectCoreStrength
			// 
			this.lblSweepFlameEffectCoreStrength.Enabled = false;
			this.lblSweepFlameEffectCoreStrength.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSweepFlameEffectCoreStrength.Location = new System.Drawing.Point(13, 97);
			this.lblSweepFlameEffectCoreStrength.Name = "lblSweepFlameEffectCoreStrength";
			this.lblSweepFlameEffectCoreStrength.Size = new System.Drawing.Size(72, 16);
			this.lblSweepFlameEffectCoreStrength.TabIndex = 94;
			this.lblSweepFlameEffectCoreStrength.Text = "core strength";
			this.lblSweepFlameEffectCoreStrength.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblSweepFlameEffectBlurStrength
			// 
			this.lblSweepFlameEffectBlurStrength.Enabled = false;
			this.lblSweepFlameEffectBlurStrength.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSweepFlameEffectBlurStrength.Location = new System.Drawing.Point(13, 121);
			this.lblSweepFlameEffectBlurStrength.Name = "lblSweepFlameEffectBlurStrength";
			this.lblSweepFlameEffectBlurStrength.Size = new System.Drawing.Size(72, 16);
			this.lblSweepFlameEffectBlurStrength.TabIndex = 91;
			this.lblSweepFlameEffectBlurStrength.Text = "blur strength";
			this.lblSweepFlameEffectBlurStrength.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblSweepFlameEffectTransparency
			// 
			this.lblSweepFlameEffectTransparency.Enabled = false;
			this.lblSweepFlameEffectTransparency.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSweepFlameEffectTransparency.Location = new System.Drawing.Point(5, 49);
			this.lblSweepFlameEffectTransparency.Name = "lblSweepFlameEffectTransparency";
			this.lblSweepFlameEffectTransparency.Size = new System.Drawing.Size(80, 16);
			this.lblSweepFlameEffectTransparency.TabIndex = 89;
			this.lblSweepFlameEffectTransparency.Text = "effect strength";
			this.lblSweepFlameEffectTransparency.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbxControl
			// 
			this.cbxControl.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxControl.AutoCheck = false;
			this.cbxControl.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxControl.ImageIndex = 0;
			this.cbxControl.ImageList = this.imageListTwoshotsG4;
			this.cbxControl.Location = new System.Drawing.Point(5, 19);
			this.cbxControl.Name = "cbxControl";
			this.cbxControl.Size = new System.Drawing.Size(24, 24);
			this.cbxControl.TabIndex = 87;
			this.cbxControl.TabStop = false;
			// 
			// lblSweepFlameEffectEndColor
			// 
			this.lblSweepFlameEffectEndColor.BackColor = System.Drawing.Color.OrangeRed;
			this.lblSweepFlameEffectEndColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblSweepFlameEffectEndColor.Enabled = false;
			this.lblSweepFlameEffectEndColor.Location = new System.Drawing.Point(141, 150);
			this.lblSweepFlameEffectEndColor.Name = "lblSweepFlameEffectEndColor";
			this.lblSweepFlameEffectEndColor.Size = new System.Drawing.Size(16, 16);
			this.lblSweepFlameEffectEndColor.TabIndex = 84;
			// 
			// lblSweepFlameEffectStartColor
			// 
			this.lblSweepFlameEffectStartColor.BackColor = System.Drawing.Color.Orange;
			this.lblSweepFlameEffectStartColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblSweepFlameEffectStartColor.Enabled = false;
			this.lblSweepFlameEffectStartColor.Location = new System.Drawing.Point(45, 150);
			this.lblSweepFlameEffectStartColor.Name = "lblSweepFlameEffectStartColor";
			this.lblSweepFlameEffectStartColor.Size = new System.Drawing.Size(16, 16);
			this.lblSweepFlameEffectStartColor.TabIndex = 83;
			// 
			// lblSweepFlameEffectStartColorLetter
			// 
			this.lblSweepFlameEffectStartColorLetter.Enabled = false;
			this.lblSweepFlameEffectStartColorLetter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSweepFlameEffectStartColorLetter.Location = new System.Drawing.Point(17, 150);
			this.lblSweepFlameEffectStartColorLetter.Name = "lblSweepFlameEffectStartColorLetter";
			this.lblSweepFlameEffectStartColorLetter.Size = new System.Drawing.Size(27, 16);
			this.lblSweepFlameEffectStartColorLetter.TabIndex = 85;
			this.lblSweepFlameEffectStartColorLetter.Text = "start ";
			this.lblSweepFlameEffectStartColorLetter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblSweepFlameEffectEndColorLetter
			// 
			this.lblSweepFlameEffectEndColorLetter.Enabled = false;
			this.lblSweepFlameEffectEndColorLetter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSweepFlameEffectEndColorLetter.Location = new System.Drawing.Point(116, 150);
			this.lblSweepFlameEffectEndColorLetter.Name = "lblSweepFlameEffectEndColorLetter";
			this.lblSweepFlameEffectEndColorLetter.Size = new System.Drawing.Size(25, 16);
			this.lblSweepFlameEffectEndColorLetter.TabIndex = 86;
			this.lblSweepFlameEffectEndColorLetter.Text = "end";
			this.lblSweepFlameEffectEndColorLetter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// trbrSweepFlameEffectBlurStrength
			// 
			this.trbrSweepFlameEffectBlurStrength.Enabled = false;
			this.trbrSweepFlameEffectBlurStrength.LargeChange = 1;
			this.trbrSweepFlameEffectBlurStrength.Location = new System.Drawing.Point(81, 119);
			this.trbrSweepFlameEffectBlurStrength.Maximum = 100;
			this.trbrSweepFlameEffectBlurStrength.Name = "trbrSweepFlameEffectBlurStrength";
			this.trbrSweepFlameEffectBlurStrength.Size = new System.Drawing.Size(117, 45);
			this.trbrSweepFlameEffectBlurStrength.TabIndex = 3;
			this.trbrSweepFlameEffectBlurStrength.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trbrSweepFlameEffectBlurStrength.Value = 50;
			// 
			// trbrSweepFlameEffectCoreStrength
			// 
			this.trbrSweepFlameEffectCoreStrength.Enabled = false;
			this.trbrSweepFlameEffectCoreStrength.LargeChange = 1;
			this.trbrSweepFlameEffectCoreStrength.Location = new System.Drawing.Point(81, 95);
			this.trbrSweepFlameEffectCoreStrength.Maximum = 5;
			this.trbrSweepFlameEffectCoreStrength.Name = "trbrSweepFlameEffectCoreStrength";
			this.trbrSweepFlameEffectCoreStrength.Size = new System.Drawing.Size(117, 45);
			this.trbrSweepFlameEffectCoreStrength.TabIndex = 2;
			this.trbrSweepFlameEffectCoreStrength.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trbrSweepFlameEffectCoreStrength.Value = 1;
			// 
			// trbrSweepFlameEffectLength
			// 
			this.trbrSweepFlameEffectLength.Enabled = false;
			this.trbrSweepFlameEffectLength.LargeChange = 1;
			this.trbrSweepFlameEffectLength.Location = new System.Drawing.Point(81, 71);
			this.trbrSweepFlameEffectLength.Maximum = 100;
			this.trbrSweepFlameEffectLength.Name = "trbrSweepFlameEffectLength";
			this.trbrSweepFlameEffectLength.Size = new System.Drawing.Size(117, 45);
			this.trbrSweepFlameEffectLength.SmallChange = 10;
			this.trbrSweepFlameEffectLength.TabIndex = 1;
			this.trbrSweepFlameEffectLength.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trbrSweepFlameEffectLength.Value = 15;
			// 
			// trbrSweepFlameEffectTransParency
			// 
			this.trbrSweepFlameEffectTransParency.Enabled = false;
			this.trbrSweepFlameEffectTransParency.LargeChange = 1;
			this.trbrSweepFlameEffectTransParency.Location = new System.Drawing.Point(81, 47);
			this.trbrSweepFlameEffectTransParency.Maximum = 20;
			this.trbrSweepFlameEffectTransParency.Name = "trbrSweepFlameEffectTransParency";
			this.trbrSweepFlameEffectTransParency.Size = new System.Drawing.Size(117, 45);
			this.trbrSweepFlameEffectTransParency.TabIndex = 0;
			this.trbrSweepFlameEffectTransParency.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trbrSweepFlameEffectTransParency.Value = 15;
			// 
			// cbxSweepFlameEffectCreateKey
			// 
			this.cbxSweepFlameEffectCreateKey.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxSweepFlameEffectCreateKey.AutoCheck = false;
			this.cbxSweepFlameEffectCreateKey.Enabled = false;
			this.cbxSweepFlameEffectCreateKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbxSweepFlameEffectCreateKey.Image = ((System.Drawing.Image)(resources.GetObject("cbxSweepFlameEffectCreateKey.Image")));
			this.cbxSweepFlameEffectCreateKey.Location = new System.Drawing.Point(150, 20);
			this.cbxSweepFlameEffectCreateKey.Name = "cbxSweepFlameEffectCreateKey";
			this.cbxSweepFlameEffectCreateKey.Size = new System.Drawing.Size(28, 24);
			this.cbxSweepFlameEffectCreateKey.TabIndex = 97;
			this.cbxSweepFlameEffectCreateKey.TabStop = false;
			this.cbxSweepFlameEffectCreateKey.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// imageListTwoshotsG4
			// 
			this.imageListTwoshotsG4.ImageSize = new System.Drawing.Size(24, 24);
			this.imageListTwoshotsG4.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG4.ImageStream")));
			this.imageListTwoshotsG4.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// SweepFlameSettingContro
			// 
			this.Controls.Add(this.gbxMain);
			this.Name = "SweepFlameSettingContro";
			this.Size = new System.Drawing.Size(200, 176);
			this.gbxMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.trbrSweepFlameEffectBlurStrength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trbrSweepFlameEffectCoreStrength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trbrSweepFlameEffectLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trbrSweepFlameEffectTransParency)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		public System.Windows.Forms.CheckBox ControlCheckBox {
			get {
				return this.cbxControl;
			}
		}

		public bool SettingControlsEnabled {
			set {
				this.lblSweepFlameEffectStartColorLetter.Enabled = value;
				this.lblSweepFlameEffectStartColor.Enabled = value;
				this.lblSweepFlameEffectEndColorLetter.Enabled = value;
				this.lblSweepFlameEffectEndColor.Enabled = value;
				this.lblSweepFlameEffectTransparency.Enabled = value;
				this.lblSweepFlameEffectBlurStrength.Enabled = value;
				this.trbrSweepFlameEffectTransParency.Enabled = value;
				this.trbrSweepFlameEffectBlurStrength.Enabled = value;
				this.trbrSweepFlameEffectLength.Enabled = value;
				this.lblSweepFlameEffectLength.Enabled = value;
				this.trbrSweepFlameEffectCoreStrength.Enabled = value;
				this.lblSweepFlameEffectCoreStrength.Enabled = value;
				this.cbxSweepFlameEffectCreateKey.Enabled = value;

				if (value) {
					this.lblSweepFlameEffectStartColor.BackColor = Color.Yellow;
					this.lblSweepFlameEffectEndColor.BackColor = Color.Red;
				} else {
					this.lblSweepFlameEffectStartColor.BackColor = Color.Empty;
					this.lblSweepFlameEffectEndColor.BackColor = Color.Empty; 
				}
			}
		}

		// Delegate ----------------------------------------------------------------
		public delegate void Activate();
		public delegate void CreateKey(bool setUndoRedoRecord);
		public delegate Color SelectColor(Color color);

		// Event handler -----------------------------------------------------------
		private void Activation_Click(object sender, System.EventArgs e) {
			if( this.activate != null ) {
				this.activate();
			}
		}

		private void CreateKey_Click(object sender, System.EventArgs e) {
			if( this.createKey != null ) {
				this.createKey( true );
			}
		}

		private void ColorLabel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (this.selectColor != null) {
				Color color = this.selectColor(((System.Windows.Forms.Label)sender).BackColor);
				if (color != Color.Empty) {
					((System.Windows.Forms.Label)sender).BackColor = color;
					this.createKey(true);
				}
			}
		}

		// Method --------------------------------------------------------------------
		/// <summary>
		/// Update the change the setting form of control 
		/// </summary>
		public void UpdateControlData(Color startColor, Color endColor, float blurStrength, float stretchRate, float coreStrength) {
			// Update Color bar button
			this.lblSweepFlameEffectStartColor.BackColor = Color.FromArgb(255, startColor);
			this.lblSweepFlameEffectEndColor.BackColor = Color.FromArgb(255, endColor);
			// Set the value of Trackbar
			My3DUtil.SetTrackBarValue((int)(startColor.A / 255.0f * this.trbrSweepFlameEffectTransParency.Maximum + 0.5f), this.trbrSweepFlameEffectTransParency);
			My3DUtil.SetTrackBarValue((int)(blurStrength * 5 + 0.5f), this.trbrSweepFlameEffectBlurStrength);
			My3DUtil.SetTrackBarValue((int)(stretchRate + 0.5f), this.trbrSweepFlameEffectLength);
			My3DUtil.SetTrackBarValue((int)(coreStrength + 0.5f), this.trbrSweepFlameEffectCoreStrength);
		}
		/// <summary>
		/// Extracts each data value from the data value of each control item
		/// </summary>
		public void ExtractDataFromControlData(out int transParency, out Color startColor, out Color endColor, out float blurStrength, out float stretchStrength, out float coreStrength) {
			// Extract each data value from the data value of each control item
			transParency = (int)( ( 255 * this.trbrSweepFlameEffectTransParency.Value ) / (float)this.trbrSweepFlameEffectTransParency.Maximum + 0.5f );
			startColor = this.lblSweepFlameEffectStartColor.BackColor;
			endColor = this.lblSweepFlameEffectEndColor.BackColor;
			blurStrength = this.trbrSweepFlameEffectBlurStrength.Value / 5.0f;
			stretchStrength = this.trbrSweepFlameEffectLength.Value;
			coreStrength = this.trbrSweepFlameEffectCoreStrength.Value;
		}

		private void Transparency_Changed( object sender, System.EventArgs e ) {
			if( ((System.Windows.Forms.Control)sender).Focused == true ) {
				if( this.createKey != null ) {
					if (this.transparencyMoved == false) {
						this.transparencyMoved = true;
						this.createKey(true);
					} else {
						this.createKey(false);
					}
				}
			}
		}

		private void Transparency_GotFocus( object sender, System.EventArgs e ) {
			this.transparencyMoved = false;
		}

		private void BlurStrength_Changed(object sender, System.EventArgs e) {
			if (((System.Windows.Forms.Control)sender).Focused == true) {
				if (this.createKey != null) {
					if (this.blurStrengthMoved == false) {
						this.blurStrengthMoved = true;
						this.createKey(true);
					} else {
						this.createKey(false);
					}
				}
			}
		}

		private void BlurStrength_GotFocus(object sender, System.EventArgs e) {
			this.blurStrengthMoved = false;
		}

		private void Length_Changed(object sender, System.EventArgs e) {
			if (((System.Windows.Forms.Control)sender).Focused == true) {
				if (this.createKey != null) {
					if (this.lengthMoved == false) {
						this.lengthMoved = true;
						this.createKey(true);
					} else {
						this.createKey(false);
					}
				}
			}
		}

		private void Length_GotFocus(object sender, System.EventArgs e) {
			this.lengthMoved = false;
		}

		private void CoreStrength_Changed(object sender, System.EventArgs e) {
			if (((System.Windows.Forms.Control)sender).Focused == true) {
				if (this.createKey != null) {
					if (this.coreStrengthMoved == false) {
						this.coreStrengthMoved = true;
						this.createKey(true);
					} else {
						this.createKey(false);
					}
				}
			}
		}

		private void CoreStrength_GotFocus(object sender, System.EventArgs e) {
			this.coreStrengthMoved = false;
		}
	}
}
