/*
 * Shows a group with an activation toggle and a Setting button, and passes clicks on each to
 * callbacks that the owner form assigns; the Setting button starts disabled until
 * SettingButtonEnabled turns it on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// ExplosionParticleEffectSettingControl の概要の説明です。
    /// </summary>
    public class ExplosionParticleEffectSettingControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Both callbacks are plain fields that the owner sets, and a click with none assigned does
        /// nothing.
        /// </summary>
        public delegate void Activate();
        public Activate activate;

        public delegate void ShowSettingForm();
        public ShowSettingForm showSettingForm;

        AnimationDesignForm mainForm;
        private AnimationDesignGraphicWindow graphicWindow
        {
            get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; }
        }

        public System.Windows.Forms.GroupBox gbxMain;
        public System.Windows.Forms.CheckBox btnSetting;
        public System.Windows.Forms.CheckBox cbxControl;
        private System.Windows.Forms.ImageList imageListTwoshotsG4;
        private System.ComponentModel.IContainer components;

        public System.Windows.Forms.CheckBox ControlCheckBox
        {
            get { return this.cbxControl; }
        }

        /// <summary>
        /// Write-only, and it affects only btnSetting, so cbxControl stays usable whatever is set
        /// here.
        /// </summary>
        public bool SettingButtonEnabled
        {
            set
            {
                this.btnSetting.Enabled = value;
            }
        }

        /// <summary>
        /// Registers itself with the owning form right away and stays hidden until the owner shows
        /// it.
        /// </summary>
        public ExplosionParticleEffectSettingControl(AnimationDesignForm mainForm)
        {
            // この呼び出しはデザイナ用です。
            InitializeComponent();

            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);

            this.Visible = false;

            //　イベント　ハンドラの登録
            this.cbxControl.Click += new EventHandler(this.Activation_Click);
            // btnSetting is a CheckBox drawn as a button with AutoCheck off, so a click does not
            // change its checked state and only reaches btnSetting_Click.
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region コンポーネント デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ExplosionParticleEffectSettingControl));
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
            this.gbxMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.btnSetting.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            // ExplosionParticleEffectSettingControl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "ExplosionParticleEffectSettingControl";
            this.Size = new System.Drawing.Size(200, 176);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void Activation_Click(object sender, EventArgs e)
        {
            if (activate != null) activate();
        }

        private void btnSetting_Click(object sender, EventArgs e)
        {
            if (showSettingForm != null) showSettingForm();
        }
    }
}
