namespace LanlaNor.AnimationDesign
{
    partial class LightSettingControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LightSettingControl));
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.btnSetting = new System.Windows.Forms.Button();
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
            this.gbxMain.TabIndex = 95;
            this.gbxMain.TabStop = false;
            this.gbxMain.Text = "Light  Setting  Key";
            // 
            // btnSetting
            // 
            this.btnSetting.Enabled = false;
            this.btnSetting.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSetting.Location = new System.Drawing.Point(72, 80);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(57, 23);
            this.btnSetting.TabIndex = 108;
            this.btnSetting.Text = "Setting";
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
            this.cbxControl.TabIndex = 8;
            this.cbxControl.TabStop = false;
            // 
            // imageListTwoshotsG4
            // 
            this.imageListTwoshotsG4.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListTwoshotsG4.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG4.ImageStream")));
            this.imageListTwoshotsG4.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // LightSettingControl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "LightSettingControl";
            this.Size = new System.Drawing.Size(200, 176);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ImageList imageListTwoshotsG4;
        public System.Windows.Forms.GroupBox gbxMain;
        public System.Windows.Forms.CheckBox cbxControl;
        public System.Windows.Forms.Button btnSetting;
        #endregion
    }
}
