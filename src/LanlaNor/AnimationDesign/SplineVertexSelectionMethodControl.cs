/*
 * A hidden strip of five push-style radio buttons that lets the user choose how spline vertices
 * are picked: single, square, circle, lasso or fence. The choice is exposed through the boolean
 * properties. The constructor registers the control with the main form and wires one shared
 * handler to all five buttons. When a button the user clicked changes, the handler swaps every
 * button's image between its checked and unchecked form, then raises the optional setMethodUsed
 * callback.
 */
namespace LanlaNor.AnimationDesign
{
	using DevExpress.XtraEditors;
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class SplineVertexSelectionMethodControl : System.Windows.Forms.UserControl
	{
		private AnimationDesignForm mainForm;
        public delegate void SetMethodUsed();
        /// <summary>
        /// Optional callback raised after a user-driven change of method; while it is null, a
        /// change only updates the button images.
        /// </summary>
        public SetMethodUsed setMethodUsed;
		public System.Windows.Forms.GroupBox gbxSplineVertexSelection;
		public System.Windows.Forms.RadioButton rdbSplineVertexFence;
		public System.Windows.Forms.RadioButton rdbSplineVertexLasso;
		public System.Windows.Forms.RadioButton rdbSplineVertexCircle;
		public System.Windows.Forms.RadioButton rdbSplineVertexSquare;
		public System.Windows.Forms.RadioButton rdbSplineVertexSingle;
		private System.Windows.Forms.ImageList imageListTwoshotsG5;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Only one of these is true at a time, because the five radio buttons share one group box;
		/// Square starts checked.
		/// </summary>
		public bool SingleSelection{get{return rdbSplineVertexSingle.Checked;}}
		public bool SquareSelection{get{return rdbSplineVertexSquare.Checked;}}
		public bool CircleSelection{get{return rdbSplineVertexCircle.Checked;}}
		public bool LassoSelection{get{return rdbSplineVertexLasso.Checked;}}
		public bool FenceSelection{get{return rdbSplineVertexFence.Checked;}}

		private AnimationDesignGraphicWindow graphicWindow {get{return (AnimationDesignGraphicWindow)mainForm.graphicWindow;}}

		public SplineVertexSelectionMethodControl(AnimationDesignForm mainForm)
		{
			this.InitializeComponent();

			this.mainForm = mainForm;
			this.mainForm.SetShiftFocusControl(this);
			// Starts hidden until other code sets Visible.
			this.Visible = false;
			// One handler serves all five buttons, so every image is refreshed whichever button
			// changed.
			this.rdbSplineVertexFence.CheckedChanged += new EventHandler(this.rdbSplineVertexSelection_CheckedChanged);
			this.rdbSplineVertexLasso.CheckedChanged += new EventHandler(this.rdbSplineVertexSelection_CheckedChanged);
			this.rdbSplineVertexCircle.CheckedChanged += new EventHandler(this.rdbSplineVertexSelection_CheckedChanged);
			this.rdbSplineVertexSquare.CheckedChanged += new EventHandler(this.rdbSplineVertexSelection_CheckedChanged);
			this.rdbSplineVertexSingle.CheckedChanged += new EventHandler(this.rdbSplineVertexSelection_CheckedChanged);
		}

		/// <summary> 
		/// Clean up any resources being used.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SplineVertexSelectionMethodControl));
			this.gbxSplineVertexSelection = new System.Windows.Forms.GroupBox();
			this.imageListTwoshotsG5 = new System.Windows.Forms.ImageList(this.components);
			this.rdbSplineVertexFence = new System.Windows.Forms.RadioButton();
			this.rdbSplineVertexLasso = new System.Windows.Forms.RadioButton();
			this.rdbSplineVertexCircle = new System.Windows.Forms.RadioButton();
			this.rdbSplineVertexSquare = new System.Windows.Forms.RadioButton();
			this.rdbSplineVertexSingle = new System.Windows.Forms.RadioButton();
			this.gbxSplineVertexSelection.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbxSplineVertexSelection
			// 
			this.gbxSplineVertexSelection.Controls.Add(this.rdbSplineVertexFence);
			this.gbxSplineVertexSelection.Controls.Add(this.rdbSplineVertexLasso);
			this.gbxSplineVertexSelection.Controls.Add(this.rdbSplineVertexCircle);
			this.gbxSplineVertexSelection.Controls.Add(this.rdbSplineVertexSquare);
			this.gbxSplineVertexSelection.Controls.Add(this.rdbSplineVertexSingle);
			this.gbxSplineVertexSelection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gbxSplineVertexSelection.Location = new System.Drawing.Point(0, 0);
			this.gbxSplineVertexSelection.Name = "gbxSplineVertexSelection";
			this.gbxSplineVertexSelection.Size = new System.Drawing.Size(177, 50);
			this.gbxSplineVertexSelection.TabIndex = 94;
			this.gbxSplineVertexSelection.TabStop = false;
			// 
			// imageListTwoshotsG5
			// 
			this.imageListTwoshotsG5.ImageSize = new System.Drawing.Size(24, 24);
			this.imageListTwoshotsG5.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG5.ImageStream")));
			this.imageListTwoshotsG5.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// rdbSplineVertexFence
			// 
			this.rdbSplineVertexFence.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbSplineVertexFence.ImageIndex = 8;
			this.rdbSplineVertexFence.ImageList = this.imageListTwoshotsG5;
			this.rdbSplineVertexFence.Location = new System.Drawing.Point(129, 16);
			this.rdbSplineVertexFence.Name = "rdbSplineVertexFence";
			this.rdbSplineVertexFence.Size = new System.Drawing.Size(24, 24);
			this.rdbSplineVertexFence.TabIndex = 64;
			// 
			// rdbSplineVertexLasso
			// 
			this.rdbSplineVertexLasso.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbSplineVertexLasso.ImageIndex = 6;
			this.rdbSplineVertexLasso.ImageList = this.imageListTwoshotsG5;
			this.rdbSplineVertexLasso.Location = new System.Drawing.Point(102, 16);
			this.rdbSplineVertexLasso.Name = "rdbSplineVertexLasso";
			this.rdbSplineVertexLasso.Size = new System.Drawing.Size(24, 24);
			this.rdbSplineVertexLasso.TabIndex = 63;
			// 
			// rdbSplineVertexCircle
			// 
			this.rdbSplineVertexCircle.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbSplineVertexCircle.ImageIndex = 4;
			this.rdbSplineVertexCircle.ImageList = this.imageListTwoshotsG5;
			this.rdbSplineVertexCircle.Location = new System.Drawing.Point(75, 16);
			this.rdbSplineVertexCircle.Name = "rdbSplineVertexCircle";
			this.rdbSplineVertexCircle.Size = new System.Drawing.Size(24, 24);
			this.rdbSplineVertexCircle.TabIndex = 62;
			// 
			// rdbSplineVertexSquare
			// 
			this.rdbSplineVertexSquare.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbSplineVertexSquare.Checked = true;
			this.rdbSplineVertexSquare.ImageIndex = 3;
			this.rdbSplineVertexSquare.ImageList = this.imageListTwoshotsG5;
			this.rdbSplineVertexSquare.Location = new System.Drawing.Point(48, 16);
			this.rdbSplineVertexSquare.Name = "rdbSplineVertexSquare";
			this.rdbSplineVertexSquare.Size = new System.Drawing.Size(24, 24);
			this.rdbSplineVertexSquare.TabIndex = 61;
			this.rdbSplineVertexSquare.TabStop = true;
			// 
			// rdbSplineVertexSingle
			// 
			this.rdbSplineVertexSingle.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbSplineVertexSingle.ImageIndex = 0;
			this.rdbSplineVertexSingle.ImageList = this.imageListTwoshotsG5;
			this.rdbSplineVertexSingle.Location = new System.Drawing.Point(21, 16);
			this.rdbSplineVertexSingle.Name = "rdbSplineVertexSingle";
			this.rdbSplineVertexSingle.Size = new System.Drawing.Size(24, 24);
			this.rdbSplineVertexSingle.TabIndex = 60;
			// 
			// SplineVertexSelectionMethodControl
			// 
			this.Controls.Add(this.gbxSplineVertexSelection);
			this.Name = "SplineVertexSelectionMethodControl";
			this.Size = new System.Drawing.Size(177, 50);
			this.gbxSplineVertexSelection.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void rdbSplineVertexSelection_CheckedChanged(object sender, EventArgs e)
		{
			// Only the focused sender gets through. A user click fires CheckedChanged twice, once
			// for the newly checked focused button and once for the unfocused one losing its
			// check, so the refresh and callback run once. The designer's initial check on Square
			// is skipped too, which is why its checked image index is set in the designer.
			if(((System.Windows.Forms.RadioButton)sender).Focused)
			{
				// Each button has an image pair: unchecked at an even index, checked at the next
				// odd one. For example, clicking Circle sets it to 5 and Square back to 2.
				if(this.rdbSplineVertexSingle.Checked)
				{
					this.rdbSplineVertexSingle.ImageIndex = 1;
				}
				else
				{
					this.rdbSplineVertexSingle.ImageIndex = 0;
				}

				if(this.rdbSplineVertexSquare.Checked)
				{
					this.rdbSplineVertexSquare.ImageIndex = 3;
				}
				else
				{
					this.rdbSplineVertexSquare.ImageIndex = 2;
				}

				if(this.rdbSplineVertexCircle.Checked)
				{
					this.rdbSplineVertexCircle.ImageIndex = 5;
				}
				else
				{
					this.rdbSplineVertexCircle.ImageIndex = 4;
				}

				if(this.rdbSplineVertexLasso.Checked)
				{
					this.rdbSplineVertexLasso.ImageIndex = 7;
				}
				else
				{
					this.rdbSplineVertexLasso.ImageIndex = 6;
				}

				if(this.rdbSplineVertexFence.Checked)
				{
					this.rdbSplineVertexFence.ImageIndex = 9;
				}
				else
				{
					this.rdbSplineVertexFence.ImageIndex = 8;
				}
				// Raised only after all images are updated, so a listener sees a consistent strip.
				if(this.setMethodUsed!=null)
				{
					setMethodUsed();
				}
			}
		}
	}
}
