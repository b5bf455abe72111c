/*
 * Edits a sweep flame key through four trackbars and two color swatches: UpdateControlData writes
 * a key's values in, ExtractDataFromControlData reads them back, and user edits call the createKey
 * delegate. A trackbar drag passes true to createKey only on its first value change after the
 * trackbar gains focus or is pressed, and false after that, so one drag yields one undo record.
 * Clicking a swatch asks selectColor for a color and keeps it unless Color.Empty comes back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign {
	public partial class SweepFlameSettingControl : System.Windows.Forms.UserControl {

		// Field --------------------------------------------------------------------
		public Activate activate;
		public CreateKey createKey;
		public SelectColor selectColor;
		/// <summary>
		/// Set by the first focused change of the matching trackbar and cleared on that trackbar's
		/// GotFocus or MouseDown; while it is set, further changes call createKey(false).
		/// </summary>
		private bool transparencyMoved;
		private bool blurStrengthMoved;
		private bool lengthMoved;
		private bool coreStrengthMoved;
		private AnimationDesignForm mainForm;

		// Property -----------------------------------------------------------------
		private AnimationDesignGraphicWindow graphicWindow {
			get { return (AnimationDesignGraphicWindow)this.mainForm.graphicWindow; }
		}
		//------------------------------------------------------------------------------
		/// <summary>
		/// Sweep flame control class constructor
		/// </summary>
		/// <param name="mainForm">refers to the parent form</param>
		public SweepFlameSettingControl(AnimationDesignForm mainForm) {
			this.InitializeComponent();

			this.mainForm = mainForm;
			this.mainForm.SetShiftFocusControl(this);
			this.Visible = false;

			this.cbxControl.Click += new System.EventHandler(this.Activation_Click);
			// Swatches start as Color.Empty, replacing the designer colors, until
			// SettingControlsEnabled or UpdateControlData sets them.
			this.lblSweepFlameEffectStartColor.BackColor = Color.Empty;
			this.lblSweepFlameEffectEndColor.BackColor = Color.Empty;
			this.cbxSweepFlameEffectCreateKey.Click += new System.EventHandler(this.CreateKey_Click);
			this.lblSweepFlameEffectStartColor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ColorLabel_MouseDown);
			this.lblSweepFlameEffectEndColor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ColorLabel_MouseDown);
			// The change handler acts only while the trackbar has focus, so values set by
			// UpdateControlData create no key.
			this.trbrSweepFlameEffectTransParency.ValueChanged += new System.EventHandler(this.Transparency_Changed);
			this.trbrSweepFlameEffectTransParency.GotFocus += new System.EventHandler(this.Transparency_GotFocus);
			// MouseDown also clears the flag, because pressing a trackbar that already has focus
			// raises no GotFocus.
			this.trbrSweepFlameEffectTransParency.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Transparency_GotFocus);
			this.trbrSweepFlameEffectBlurStrength.ValueChanged += new System.EventHandler(this.BlurStrength_Changed);
			this.trbrSweepFlameEffectBlurStrength.GotFocus += new System.EventHandler(this.BlurStrength_GotFocus);
			this.trbrSweepFlameEffectBlurStrength.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BlurStrength_GotFocus);
			this.trbrSweepFlameEffectLength.ValueChanged += new System.EventHandler(this.Length_Changed);
			this.trbrSweepFlameEffectLength.GotFocus += new System.EventHandler(this.Length_GotFocus);
			this.trbrSweepFlameEffectLength.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Length_GotFocus);
			this.trbrSweepFlameEffectCoreStrength.ValueChanged += new System.EventHandler(this.CoreStrength_Changed);
			this.trbrSweepFlameEffectCoreStrength.GotFocus += new System.EventHandler(this.CoreStrength_GotFocus);
			this.trbrSweepFlameEffectCoreStrength.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CoreStrength_GotFocus);
		}

	}
}
