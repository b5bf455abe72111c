using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public class SplineSymmetryOpControl : System.Windows.Forms.UserControl
	{

		public delegate void Apply();
		public delegate void ResetPlane();

		private AnimationDesignForm mainForm;

		private System.Windows.Forms.ImageList imageListTwoshotsG5;
		public System.Windows.Forms.GroupBox gbxMain;
		public System.Windows.Forms.Button btnSplineSymmetricOpApply;
		public System.Windows.Forms.Button btnSplineSymmetrixOpResetPlane;
		public SplineSymmetryOpControl.Apply apply; 
		private System.ComponentModel.IContainer components;
		public SplineSymmetryOpControl.ResetPlane resetPlane;
        
		private AnimationDesignGraphicWindow graphicWindow
        {
            get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; }
        }

        public SplineSymmetryOpControl(AnimationDesignForm mainForm)
		{
			this.InitializeComponent();
            this.mainForm = mainForm;

			this.mainForm.SetShiftFocusControl(this);

			this.Visible = false;
            
			this.btnSplineSymmetricOpApply.Click += new System.EventHandler(this.btnSplineSymmetricOpApply_Click);
			this.btnSplineSymmetrixOpResetPlane.Click += new  System.EventHandler(this.btnSplineSymmetrixOpResetPlane_Click);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SplineSymmetryOpControl));
			this.imageListTwoshotsG5 = new System.Windows.Forms.ImageList(this.components);
			this.gbxMain = new System.Windows.Forms.GroupBox();
			this.btnSplineSymmetrixOpResetPlane = new System.Windows.Forms.Button();
			this.btnSplineSymmetricOpApply = new System.Windows.Forms.Button();
			this.gbxMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageListTwoshotsG5
			// 
			this.imageListTwoshotsG5.ImageSize = new System.Drawing.Size(24, 24);
			this.imageListTwoshotsG5.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG5.ImageStream")));
			this.imageListTwoshotsG5.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// gbxMain
			// 
			this.gbxMain.Controls.Add(this.btnSplineSymmetrixOpResetPlane);
			this.gbxMain.Controls.Add(this.btnSplineSymmetricOpApply);
			this.gbxMain.Location = new System.Drawing.Point(0, 0);
			this.gbxMain.Name = "gbxMain";
			this.gbxMain.Size = new System.Drawing.Size(177, 50);
			this.gbxMain.TabIndex = 96;
			this.gbxMain.TabStop = false;
			// 
			// btnSplineSymmetrixOpResetPlane
			// 
			this.btnSplineSymmetrixOpResetPlane.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSplineSymmetrixOpResetPlane.Location = new System.Drawing.Point(80, 16);
			this.btnSplineSymmetrixOpResetPlane.Name = "btnSplineSymmetrixOpResetPlane";
			this.btnSplineSymmetrixOpResetPlane.Size = new System.Drawing.Size(88, 23);
			this.btnSplineSymmetrixOpResetPlane.TabIndex = 62;
			this.btnSplineSymmetrixOpResetPlane.Text = "Reset plane";
			// 
			// btnSplineSymmetricOpApply
			// 
			this.btnSplineSymmetricOpApply.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSplineSymmetricOpApply.Location = new System.Drawing.Point(11, 16);
			this.btnSplineSymmetricOpApply.Name = "btnSplineSymmetricOpApply";
			this.btnSplineSymmetricOpApply.Size = new System.Drawing.Size(61, 23);
			this.btnSplineSymmetricOpApply.TabIndex = 61;
			this.btnSplineSymmetricOpApply.Text = "Apply";
			// 
			// SplineSymmetryOpContro
			// 
			this.Controls.Add(this.gbxMain);
			this.Name = "SplineSymmetryOpContro";
			this.Size = new System.Drawing.Size(176, 49);
			this.gbxMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnSplineSymmetricOpApply_Click(object sender, System.EventArgs e)
		{
			if (apply != null) apply();
		}
		private void btnSplineSymmetrixOpResetPlane_Click(object sender, System.EventArgs e)
		{
			if (resetPlane != null) resetPlane();
		}
	}
}
