/*
 * Shows a panel with an activation toggle and a Setting button, and passes their clicks to the
 * activate and showSettingForm delegates that the owner assigns. A click handler does nothing
 * while its delegate is null. The Setting button stays disabled until SettingButtonEnabled is set
 * to true.
 */
using System;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign {
	public partial class RadiantParticleEffectSettingControl : System.Windows.Forms.UserControl {
		
		// Field --------------------------------------------------------------------
		public Activate activate;
		public ShowSettingForm showSettingForm;
		private AnimationDesignForm mainForm;
		
		// Property -----------------------------------------------------------------
		private AnimationDesignGraphicWindow graphicWindow {
			get { return (AnimationDesignGraphicWindow)this.mainForm.graphicWindow; }
		}
		//------------------------------------------------------------------------------
		/// <summary>
		/// Radiant particle control class constructor
		/// </summary>
		/// <param name="mainForm">refers to the parent form</param>
		public RadiantParticleEffectSettingControl(AnimationDesignForm mainForm) {
			this.InitializeComponent();

			this.mainForm = mainForm;
			this.mainForm.SetShiftFocusControl( this );
			this.Visible = false;

			// Both checkboxes have AutoCheck off, so a click only raises these handlers and leaves
			// the checked state to the owner.
			this.cbxControl.Click += new System.EventHandler(this.Activation_Click);
			this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
		}

	}
}
