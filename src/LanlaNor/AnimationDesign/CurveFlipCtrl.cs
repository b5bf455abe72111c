/*
 * Collects the options for flipping a curve: one of three coordinate spaces (Local Space checked
 * by default) and any mix of X, Y and Z axes. The owner assigns the apply delegate and reads these
 * properties when Apply calls it. The control registers itself with the main form and starts
 * hidden.
 */
using System;
using LanlaNor;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
	public partial class CurveFlipCtrl : System.Windows.Forms.UserControl
	{
		public Apply apply;
		public delegate void Apply();

		public bool LocalSpace { get { return this.rdbLocalSpace.Checked; } }
		public bool WorldSpace { get { return this.rdbWorldSpace.Checked; } }
		public bool SavedTransformSpace { get { return this.rdbSavedTransformSpace.Checked; } }

		public bool InXAxis { get { return this.cbxX.Checked; } }
		public bool InYAxis { get { return this.cbxY.Checked; } }
		public bool InZAxis { get { return this.cbxZ.Checked; } }

		AnimationDesignForm mainForm;
		private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)this.mainForm.graphicWindow; } }

		VertexModControl parent;

		public CurveFlipCtrl(AnimationDesignForm mainForm, VertexModControl parent)
		{
			InitializeComponent();

			this.mainForm = mainForm;
			this.mainForm.SetShiftFocusControl(this);
			this.parent = parent;

			CheckBoxTwin.Create(new Control[] { this.btnApply });
			// Starts hidden, so the owner must show it.
			this.Visible = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			if (this.apply != null)
			{
				// With no axis checked, Apply does nothing and the callback is skipped without any
				// message.
				if (this.InXAxis || this.InYAxis || this.InZAxis)
					this.apply();
			}
		}
	}
}
