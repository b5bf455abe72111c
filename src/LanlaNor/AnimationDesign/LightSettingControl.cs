/*
 * Shows the light setting key panel for AnimationDesignForm, with an activation checkbox and a
 * Setting button. Both clicks are passed to the owner through the activate and showSettingForm
 * delegates, and nothing happens while a delegate is unassigned. SettingButtonEnabled enables only
 * the button.
 */
using System;
using System.Windows.Forms;


namespace LanlaNor.AnimationDesign
{
    public partial class LightSettingControl : UserControl
    {
        public CheckBox ControlCheckBox
        {
            get { return cbxControl; }
        }
        public delegate void Activate();
        public Activate activate;
        public delegate void ShowSettingForm();
        public ShowSettingForm showSettingForm;
        private AnimationDesignForm mainForm;
        private AnimationDesignGraphicWindow graphicWindow
        {
            get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; }
        }

        public LightSettingControl(AnimationDesignForm mainForm)
        {
            InitializeComponent();

            this.mainForm = mainForm;
            // Registers this panel with the owner and keeps it hidden until the owner shows it.
            this.mainForm.SetShiftFocusControl(this);

            //初期状態はオフです
            this.Visible = false;

        cbxControl.Click += new System.EventHandler(this.Activation_Click);
            btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
        }
        /// <summary>
        /// Unlike the halo panel, this panel has only the one button to enable or disable.
        /// </summary>
        public bool SettingButtonEnabled
        {
            set
            {
                btnSetting.Enabled = value;
            }
        }

        /// <summary>
        /// このコンロトールの__パネル上の__チェックボックスがクリックされたときのタスクです
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Activation_Click(Object sender, EventArgs e)
        {
            if (activate != null) activate();
        }
        private void btnSetting_Click(Object sender, EventArgs e)
        {
            // Opening the actual settings form is left to the owner.
            if (showSettingForm != null) showSettingForm();
        }
    }
}
