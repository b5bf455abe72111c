namespace LanlaNor.AnimationDesign
{
    partial class HaloSettingControl
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region 元件設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所必須的方法 - 請勿使用
        /// 程式碼編輯器修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HaloSettingControl));
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.lblHallowEffectRingWidth = new System.Windows.Forms.Label();
            this.cmbxHallowEffectRingWidth = new System.Windows.Forms.ComboBox();
            this.rdbHallowEffectRing = new System.Windows.Forms.RadioButton();
            this.rdbHallowEffectBall = new System.Windows.Forms.RadioButton();
            this.cbxHallowEffectBright = new System.Windows.Forms.CheckBox();
            this.cbxHallowEffectCreateKey = new System.Windows.Forms.CheckBox();
            this.cbxHallowEffectFacingCamera = new System.Windows.Forms.CheckBox();
            this.cbxHallowEffectSmallCore = new System.Windows.Forms.CheckBox();
            this.lblHallowEffectBlurStrength = new System.Windows.Forms.Label();
            this.lblHallowEffectTransparency = new System.Windows.Forms.Label();
            this.cbxControl = new System.Windows.Forms.CheckBox();
            this.imageListTwoshotsG4 = new System.Windows.Forms.ImageList(this.components);
            this.lblHallowEffectEndColor = new System.Windows.Forms.Label();
            this.lblHallowEffectStartColor = new System.Windows.Forms.Label();
            this.lblHallowEffectStartColorLetter = new System.Windows.Forms.Label();
            this.lblHallowEffectEndColorLetter = new System.Windows.Forms.Label();
            this.trbrHallowEffectBlurStrength = new System.Windows.Forms.TrackBar();
            this.trbrHallowEffectTransParency = new System.Windows.Forms.TrackBar();
            this.gbxMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbrHallowEffectBlurStrength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbrHallowEffectTransParency)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.lblHallowEffectRingWidth);
            this.gbxMain.Controls.Add(this.cmbxHallowEffectRingWidth);
            this.gbxMain.Controls.Add(this.rdbHallowEffectRing);
            this.gbxMain.Controls.Add(this.rdbHallowEffectBall);
            this.gbxMain.Controls.Add(this.cbxHallowEffectBright);
            this.gbxMain.Controls.Add(this.cbxHallowEffectCreateKey);
            this.gbxMain.Controls.Add(this.cbxHallowEffectFacingCamera);
            this.gbxMain.Controls.Add(this.cbxHallowEffectSmallCore);
            this.gbxMain.Controls.Add(this.lblHallowEffectBlurStrength);
            this.gbxMain.Controls.Add(this.lblHallowEffectTransparency);
            this.gbxMain.Controls.Add(this.cbxControl);
            this.gbxMain.Controls.Add(this.lblHallowEffectEndColor);
            this.gbxMain.Controls.Add(this.lblHallowEffectStartColor);
            this.gbxMain.Controls.Add(this.lblHallowEffectStartColorLetter);
            this.gbxMain.Controls.Add(this.lblHallowEffectEndColorLetter);
            this.gbxMain.Controls.Add(this.trbrHallowEffectBlurStrength);
            this.gbxMain.Controls.Add(this.trbrHallowEffectTransParency);
            this.gbxMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(200, 176);
            this.gbxMain.TabIndex = 76;
            this.gbxMain.TabStop = false;
            this.gbxMain.Text = "Halo  Effect  Key";
            // 
            // lblHallowEffectRingWidth
            // 
            this.lblHallowEffectRingWidth.Enabled = false;
            this.lblHallowEffectRingWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHallowEffectRingWidth.Location = new System.Drawing.Point(8, 152);
            this.lblHallowEffectRingWidth.Name = "lblHallowEffectRingWidth";
            this.lblHallowEffectRingWidth.Size = new System.Drawing.Size(54, 16);
            this.lblHallowEffectRingWidth.TabIndex = 99;
            this.lblHallowEffectRingWidth.Text = "ring width";
            this.lblHallowEffectRingWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblHallowEffectRingWidth.Visible = false;
            // 
            // cmbxHallowEffectRingWidth
            // 
            this.cmbxHallowEffectRingWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxHallowEffectRingWidth.Enabled = false;
            this.cmbxHallowEffectRingWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbxHallowEffectRingWidth.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8"});
            this.cmbxHallowEffectRingWidth.Location = new System.Drawing.Point(62, 149);
            this.cmbxHallowEffectRingWidth.Name = "cmbxHallowEffectRingWidth";
            this.cmbxHallowEffectRingWidth.Size = new System.Drawing.Size(42, 21);
            this.cmbxHallowEffectRingWidth.TabIndex = 98;
            this.cmbxHallowEffectRingWidth.TabStop = false;
            this.cmbxHallowEffectRingWidth.Visible = false;
            // 
            // rdbHallowEffectRing
            // 
            this.rdbHallowEffectRing.Enabled = false;
            this.rdbHallowEffectRing.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbHallowEffectRing.Location = new System.Drawing.Point(97, 23);
            this.rdbHallowEffectRing.Name = "rdbHallowEffectRing";
            this.rdbHallowEffectRing.Size = new System.Drawing.Size(41, 24);
            this.rdbHallowEffectRing.TabIndex = 97;
            this.rdbHallowEffectRing.Text = "ring";
            // 
            // rdbHallowEffectBall
            // 
            this.rdbHallowEffectBall.Checked = true;
            this.rdbHallowEffectBall.Enabled = false;
            this.rdbHallowEffectBall.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbHallowEffectBall.Location = new System.Drawing.Point(54, 23);
            this.rdbHallowEffectBall.Name = "rdbHallowEffectBall";
            this.rdbHallowEffectBall.Size = new System.Drawing.Size(41, 24);
            this.rdbHallowEffectBall.TabIndex = 96;
            this.rdbHallowEffectBall.TabStop = true;
            this.rdbHallowEffectBall.Text = "ball";
            // 
            // cbxHallowEffectBright
            // 
            this.cbxHallowEffectBright.Checked = true;
            this.cbxHallowEffectBright.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxHallowEffectBright.Enabled = false;
            this.cbxHallowEffectBright.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxHallowEffectBright.Location = new System.Drawing.Point(120, 125);
            this.cbxHallowEffectBright.Name = "cbxHallowEffectBright";
            this.cbxHallowEffectBright.Size = new System.Drawing.Size(64, 16);
            this.cbxHallowEffectBright.TabIndex = 95;
            this.cbxHallowEffectBright.Text = "brighten";
            this.cbxHallowEffectBright.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // cbxHallowEffectCreateKey
            // 
            this.cbxHallowEffectCreateKey.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxHallowEffectCreateKey.AutoCheck = false;
            this.cbxHallowEffectCreateKey.Enabled = false;
            this.cbxHallowEffectCreateKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxHallowEffectCreateKey.Image = ((System.Drawing.Image)(resources.GetObject("cbxHallowEffectCreateKey.Image")));
            this.cbxHallowEffectCreateKey.Location = new System.Drawing.Point(157, 24);
            this.cbxHallowEffectCreateKey.Name = "cbxHallowEffectCreateKey";
            this.cbxHallowEffectCreateKey.Size = new System.Drawing.Size(28, 24);
            this.cbxHallowEffectCreateKey.TabIndex = 94;
            this.cbxHallowEffectCreateKey.TabStop = false;
            this.cbxHallowEffectCreateKey.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxHallowEffectFacingCamera
            // 
            this.cbxHallowEffectFacingCamera.Checked = true;
            this.cbxHallowEffectFacingCamera.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxHallowEffectFacingCamera.Enabled = false;
            this.cbxHallowEffectFacingCamera.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxHallowEffectFacingCamera.Location = new System.Drawing.Point(12, 151);
            this.cbxHallowEffectFacingCamera.Name = "cbxHallowEffectFacingCamera";
            this.cbxHallowEffectFacingCamera.Size = new System.Drawing.Size(96, 21);
            this.cbxHallowEffectFacingCamera.TabIndex = 93;
            this.cbxHallowEffectFacingCamera.Text = "facing camera";
            // 
            // cbxHallowEffectSmallCore
            // 
            this.cbxHallowEffectSmallCore.Enabled = false;
            this.cbxHallowEffectSmallCore.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxHallowEffectSmallCore.Location = new System.Drawing.Point(119, 150);
            this.cbxHallowEffectSmallCore.Name = "cbxHallowEffectSmallCore";
            this.cbxHallowEffectSmallCore.Size = new System.Drawing.Size(75, 22);
            this.cbxHallowEffectSmallCore.TabIndex = 92;
            this.cbxHallowEffectSmallCore.Text = "small core";
            // 
            // lblHallowEffectBlurStrength
            // 
            this.lblHallowEffectBlurStrength.Enabled = false;
            this.lblHallowEffectBlurStrength.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHallowEffectBlurStrength.Location = new System.Drawing.Point(6, 96);
            this.lblHallowEffectBlurStrength.Name = "lblHallowEffectBlurStrength";
            this.lblHallowEffectBlurStrength.Size = new System.Drawing.Size(72, 16);
            this.lblHallowEffectBlurStrength.TabIndex = 91;
            this.lblHallowEffectBlurStrength.Text = "blur strength";
            this.lblHallowEffectBlurStrength.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblHallowEffectTransparency
            // 
            this.lblHallowEffectTransparency.Enabled = false;
            this.lblHallowEffectTransparency.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHallowEffectTransparency.Location = new System.Drawing.Point(9, 62);
            this.lblHallowEffectTransparency.Name = "lblHallowEffectTransparency";
            this.lblHallowEffectTransparency.Size = new System.Drawing.Size(78, 16);
            this.lblHallowEffectTransparency.TabIndex = 89;
            this.lblHallowEffectTransparency.Text = "effect strength";
            this.lblHallowEffectTransparency.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxControl
            // 
            this.cbxControl.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxControl.AutoCheck = false;
            this.cbxControl.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxControl.ImageIndex = 0;
            this.cbxControl.ImageList = this.imageListTwoshotsG4;
            this.cbxControl.Location = new System.Drawing.Point(5, 23);
            this.cbxControl.Name = "cbxControl";
            this.cbxControl.Size = new System.Drawing.Size(24, 24);
            this.cbxControl.TabIndex = 87;
            this.cbxControl.TabStop = false;
            // 
            // imageListTwoshotsG4
            // 
            this.imageListTwoshotsG4.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListTwoshotsG4.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG4.ImageStream")));
            this.imageListTwoshotsG4.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // lblHallowEffectEndColor
            // 
            this.lblHallowEffectEndColor.BackColor = System.Drawing.Color.OrangeRed;
            this.lblHallowEffectEndColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblHallowEffectEndColor.Enabled = false;
            this.lblHallowEffectEndColor.Location = new System.Drawing.Point(89, 125);
            this.lblHallowEffectEndColor.Name = "lblHallowEffectEndColor";
            this.lblHallowEffectEndColor.Size = new System.Drawing.Size(16, 16);
            this.lblHallowEffectEndColor.TabIndex = 84;
            // 
            // lblHallowEffectStartColor
            // 
            this.lblHallowEffectStartColor.BackColor = System.Drawing.Color.Orange;
            this.lblHallowEffectStartColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblHallowEffectStartColor.Enabled = false;
            this.lblHallowEffectStartColor.Location = new System.Drawing.Point(38, 125);
            this.lblHallowEffectStartColor.Name = "lblHallowEffectStartColor";
            this.lblHallowEffectStartColor.Size = new System.Drawing.Size(16, 16);
            this.lblHallowEffectStartColor.TabIndex = 83;
            // 
            // lblHallowEffectStartColorLetter
            // 
            this.lblHallowEffectStartColorLetter.Enabled = false;
            this.lblHallowEffectStartColorLetter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHallowEffectStartColorLetter.Location = new System.Drawing.Point(8, 125);
            this.lblHallowEffectStartColorLetter.Name = "lblHallowEffectStartColorLetter";
            this.lblHallowEffectStartColorLetter.Size = new System.Drawing.Size(32, 16);
            this.lblHallowEffectStartColorLetter.TabIndex = 85;
            this.lblHallowEffectStartColorLetter.Text = "inner";
            this.lblHallowEffectStartColorLetter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblHallowEffectEndColorLetter
            // 
            this.lblHallowEffectEndColorLetter.Enabled = false;
            this.lblHallowEffectEndColorLetter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHallowEffectEndColorLetter.Location = new System.Drawing.Point(60, 125);
            this.lblHallowEffectEndColorLetter.Name = "lblHallowEffectEndColorLetter";
            this.lblHallowEffectEndColorLetter.Size = new System.Drawing.Size(31, 16);
            this.lblHallowEffectEndColorLetter.TabIndex = 86;
            this.lblHallowEffectEndColorLetter.Text = "outer";
            this.lblHallowEffectEndColorLetter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // trbrHallowEffectBlurStrength
            // 
            this.trbrHallowEffectBlurStrength.Enabled = false;
            this.trbrHallowEffectBlurStrength.LargeChange = 1;
            this.trbrHallowEffectBlurStrength.Location = new System.Drawing.Point(82, 85);
            this.trbrHallowEffectBlurStrength.Maximum = 5;
            this.trbrHallowEffectBlurStrength.Name = "trbrHallowEffectBlurStrength";
            this.trbrHallowEffectBlurStrength.Size = new System.Drawing.Size(116, 45);
            this.trbrHallowEffectBlurStrength.TabIndex = 90;
            this.trbrHallowEffectBlurStrength.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.trbrHallowEffectBlurStrength.Value = 5;
            // 
            // trbrHallowEffectTransParency
            // 
            this.trbrHallowEffectTransParency.Enabled = false;
            this.trbrHallowEffectTransParency.LargeChange = 1;
            this.trbrHallowEffectTransParency.Location = new System.Drawing.Point(83, 52);
            this.trbrHallowEffectTransParency.Maximum = 20;
            this.trbrHallowEffectTransParency.Name = "trbrHallowEffectTransParency";
            this.trbrHallowEffectTransParency.Size = new System.Drawing.Size(115, 45);
            this.trbrHallowEffectTransParency.TabIndex = 88;
            this.trbrHallowEffectTransParency.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.trbrHallowEffectTransParency.Value = 20;
            // 
            // HaloSettingControl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "HaloSettingControl";
            this.Size = new System.Drawing.Size(200, 176);
            this.gbxMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trbrHallowEffectBlurStrength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbrHallowEffectTransParency)).EndInit();
            this.ResumeLayout(false);

        }

        public System.Windows.Forms.GroupBox gbxMain;
        public System.Windows.Forms.Label lblHallowEffectRingWidth;
        public System.Windows.Forms.ComboBox cmbxHallowEffectRingWidth;
        public System.Windows.Forms.RadioButton rdbHallowEffectRing;
        public System.Windows.Forms.RadioButton rdbHallowEffectBall;
        public System.Windows.Forms.CheckBox cbxHallowEffectBright;
        public System.Windows.Forms.CheckBox cbxHallowEffectCreateKey;
        public System.Windows.Forms.CheckBox cbxHallowEffectFacingCamera;
        public System.Windows.Forms.CheckBox cbxHallowEffectSmallCore;
        public System.Windows.Forms.Label lblHallowEffectBlurStrength;
        public System.Windows.Forms.Label lblHallowEffectTransparency;
        public System.Windows.Forms.CheckBox cbxControl;
        public System.Windows.Forms.Label lblHallowEffectEndColor;
        public System.Windows.Forms.Label lblHallowEffectStartColor;
        public System.Windows.Forms.Label lblHallowEffectStartColorLetter;
        public System.Windows.Forms.Label lblHallowEffectEndColorLetter;
        public System.Windows.Forms.TrackBar trbrHallowEffectBlurStrength;
        public System.Windows.Forms.TrackBar trbrHallowEffectTransParency;
        private System.Windows.Forms.ImageList imageListTwoshotsG4;
        #endregion
    }
}
