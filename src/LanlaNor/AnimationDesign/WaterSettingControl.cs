/*
 * Provides a hidden panel with an image toggle button and a Setting button, and forwards their
 * clicks to delegates that the owner assigns. The toggle raises activate and the Setting button
 * raises showSettingForm. Because AutoCheck is off, a click never changes the toggle's checked
 * state; the owner sets it through ControlCheckBox and enables the Setting button through
 * SettingButtonEnabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Summary description for WaterSettingControl.
    /// </summary>
    public class WaterSettingControl : System.Windows.Forms.UserControl
    {
        private AnimationDesignForm mainForm;
        public GroupBox gbxMain;
        public Button btnSetting;
        public CheckBox cbxControl;
        #region Delegate Definition
        public delegate void Activate();
        /// <summary>
        /// Invoked on each toggle click; while it is null, clicks are ignored.
        /// </summary>
        public Activate activate;
        public delegate void ShowSettingForm();
        public ShowSettingForm showSettingForm;
        #endregion
        private System.Windows.Forms.ImageList imageListTwoshotsG5;
        private System.ComponentModel.IContainer components;

        public CheckBox ControlCheckBox
        {
            get { return cbxControl; }
        }

        /// <summary>
        /// Write-only. The Setting button starts disabled, so it does nothing until the owner sets
        /// this to true.
        /// </summary>
        public bool SettingButtonEnabled
        {
            set { btnSetting.Enabled = value; }
        }

        /// <summary>
        /// Casts the main form's graphic window to the animation design type; it throws if the
        /// window is of another type.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }

        public WaterSettingControl(AnimationDesignForm mainForm)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            this.mainForm = mainForm;
            // Registers the control with the main form and then hides it, so it appears only when
            // the owner shows it.
            this.mainForm.SetShiftFocusControl(this);
            this.Visible = false;

            this.cbxControl.Click += new System.EventHandler(this.Activation_Click);
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);            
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

        #region Component Designer generated code		
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WaterSettingControl));
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.btnSetting = new System.Windows.Forms.Button();
            this.cbxControl = new System.Windows.Forms.CheckBox();            
            this.imageListTwoshotsG5 = new System.Windows.Forms.ImageList(this.components);
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.btnSetting);
            this.gbxMain.Controls.Add(this.cbxControl);
            this.gbxMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(200, 64);
            this.gbxMain.TabIndex = 82;
            this.gbxMain.TabStop = false;
            this.gbxMain.Text = "Water  Setting  Key";
            // 
            // btnSetting
            // 
            this.btnSetting.Enabled = false;
            this.btnSetting.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnSetting.Location = new System.Drawing.Point(72, 24);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(57, 23);
            this.btnSetting.TabIndex = 103;
            this.btnSetting.Text = "Setting";
            // 
            // cbxControl
            // 
            this.cbxControl.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxControl.AutoCheck = false;
            this.cbxControl.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxControl.ImageIndex = 0;
            this.cbxControl.ImageList = this.imageListTwoshotsG5;
            this.cbxControl.Location = new System.Drawing.Point(5, 24);
            this.cbxControl.Name = "cbxControl";
            this.cbxControl.Size = new System.Drawing.Size(24, 24);
            this.cbxControl.TabIndex = 8;
            this.cbxControl.TabStop = false;            
            // 
            // imageListTwoshotsG5
            // 
            this.imageListTwoshotsG5.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListTwoshotsG5.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG5.ImageStream")));
            this.imageListTwoshotsG5.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // WaterSettingControl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "WaterSettingControl";
            this.Size = new System.Drawing.Size(200, 63);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private void Activation_Click(object sender, EventArgs e)
        {
            if (this.activate != null)
            {
                activate();
            }
        }

        private void btnSetting_Click(object sender, EventArgs e)
        {
            // The null check lets the button be clicked safely before a handler is attached.
            if (this.showSettingForm != null)
            {
                showSettingForm();
            }
        }
    }
}
