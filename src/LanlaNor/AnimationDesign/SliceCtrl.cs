/*
 * Hosts the slice tool's options panel: slice buttons, a split and selected-polygons checkbox, and
 * a slider that sets the slice plane size. The slider position is turned into a size through a
 * two-segment linear scale, and that size is shown in a label and exposed through SlicePlaneSize.
 * Moving or right-click resetting the slider refreshes the label and redraws every view of the
 * main form's graphic window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace LanlaNor.AnimationDesign
{
	public class SliceCtrl : System.Windows.Forms.UserControl
	{
		private AnimationDesignForm			mainForm;
		private PolygonModControl			parent;

		public System.Windows.Forms.Button btnSlice;
		public System.Windows.Forms.Button btnResetPlane;
		public System.Windows.Forms.CheckBox cbxSplit;
		public System.Windows.Forms.Button btnSliceAll;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		public System.Windows.Forms.CheckBox cbxSliceSelected;
		public System.Windows.Forms.GroupBox gbxParam;
		private System.Windows.Forms.TrackBar tbrSize;
		private System.Windows.Forms.Label lblSize;
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.Button btnResetPlaneWorld;
		public System.Windows.Forms.Button btnAlignToWorkplane;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Recomputed from the slider on every read; no size value is stored.
		/// </summary>
		public float SlicePlaneSize
		{
			get
			{
				return GetSize();
			}
		}

		private AnimationDesignGraphicWindow graphicWindow
		{
			get
			{
				return (AnimationDesignGraphicWindow)mainForm.graphicWindow;
			}
		}

		public SliceCtrl(AnimationDesignForm mainForm, PolygonModControl parent)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.mainForm = mainForm;
			this.mainForm.SetShiftFocusControl(this);

			this.parent = parent;

			CheckBoxTwin.Create(
				new Control[]{btnAlignToWorkplane,btnResetPlane,btnResetPlaneWorld,btnSlice,btnSliceAll});

			Visible = false;

			// With the designer's 0..100 range this sets 50, which GetSize maps to exactly 1.0, so
			// the label starts at "1.00".
			tbrSize.Value = (int)(0.5f*(tbrSize.Maximum - tbrSize.Minimum));
			SetSizeText();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.gbxParam = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.cbxSliceSelected = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnResetPlaneWorld = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.lblSize = new System.Windows.Forms.Label();
			this.tbrSize = new System.Windows.Forms.TrackBar();
			this.btnSlice = new System.Windows.Forms.Button();
			this.btnSliceAll = new System.Windows.Forms.Button();
			this.btnResetPlane = new System.Windows.Forms.Button();
			this.cbxSplit = new System.Windows.Forms.CheckBox();
			this.btnAlignToWorkplane = new System.Windows.Forms.Button();
			this.gbxParam.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbrSize)).BeginInit();
			this.SuspendLayout();
			// 
			// gbxParam
			// 
			this.gbxParam.Controls.Add(this.groupBox2);
			this.gbxParam.Controls.Add(this.groupBox1);
			this.gbxParam.Controls.Add(this.cbxSplit);
			this.gbxParam.Location = new System.Drawing.Point(0, 0);
			this.gbxParam.Name = "gbxParam";
			this.gbxParam.Size = new System.Drawing.Size(192, 257);
			this.gbxParam.TabIndex = 0;
			this.gbxParam.TabStop = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cbxSliceSelected);
			this.groupBox2.Location = new System.Drawing.Point(8, 34);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(176, 48);
			this.groupBox2.TabIndex = 5;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Quick Slice";
			// 
			// cbxSliceSelected
			// 
			this.cbxSliceSelected.Location = new System.Drawing.Point(16, 16);
			this.cbxSliceSelected.Name = "cbxSliceSelected";
			this.cbxSliceSelected.Size = new System.Drawing.Size(152, 24);
			this.cbxSliceSelected.TabIndex = 3;
			this.cbxSliceSelected.Text = "Slice selected polygons";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnAlignToWorkplane);
			this.groupBox1.Controls.Add(this.btnResetPlaneWorld);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.lblSize);
			this.groupBox1.Controls.Add(this.tbrSize);
			this.groupBox1.Controls.Add(this.btnSlice);
			this.groupBox1.Controls.Add(this.btnSliceAll);
			this.groupBox1.Controls.Add(this.btnResetPlane);
			this.groupBox1.Location = new System.Drawing.Point(8, 88);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(176, 160);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Precision Slice";
			// 
			// btnResetPlaneWorld
			// 
			this.btnResetPlaneWorld.Location = new System.Drawing.Point(24, 40);
			this.btnResetPlaneWorld.Name = "btnResetPlaneWorld";
			this.btnResetPlaneWorld.Size = new System.Drawing.Size(128, 20);
			this.btnResetPlaneWorld.TabIndex = 7;
			this.btnResetPlaneWorld.Text = "Reset Plane World";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(20, 136);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 20);
			this.label1.TabIndex = 6;
			this.label1.Text = "Plane Size";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblSize
			// 
			this.lblSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblSize.Location = new System.Drawing.Point(96, 136);
			this.lblSize.Name = "lblSize";
			this.lblSize.Size = new System.Drawing.Size(48, 20);
			this.lblSize.TabIndex = 5;
			this.lblSize.Text = "label1";
			this.lblSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbrSize
			// 
			this.tbrSize.Location = new System.Drawing.Point(8, 104);
			this.tbrSize.Maximum = 100;
			this.tbrSize.Name = "tbrSize";
			this.tbrSize.Size = new System.Drawing.Size(164, 45);
			this.tbrSize.TabIndex = 4;
			this.tbrSize.TickFrequency = 10;
			this.tbrSize.Scroll += new System.EventHandler(this.tbrSize_Scroll);
			this.tbrSize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tbrSize_MouseDown);
			// 
			// btnSlice
			// 
			this.btnSlice.Location = new System.Drawing.Point(8, 16);
			this.btnSlice.Name = "btnSlice";
			this.btnSlice.Size = new System.Drawing.Size(96, 20);
			this.btnSlice.TabIndex = 0;
			this.btnSlice.Text = "Slice Selected";
			// 
			// btnSliceAll
			// 
			this.btnSliceAll.Location = new System.Drawing.Point(108, 16);
			this.btnSliceAll.Name = "btnSliceAll";
			this.btnSliceAll.Size = new System.Drawing.Size(60, 20);
			this.btnSliceAll.TabIndex = 3;
			this.btnSliceAll.Text = "Slice All";
			// 
			// btnResetPlane
			// 
			this.btnResetPlane.Location = new System.Drawing.Point(24, 60);
			this.btnResetPlane.Name = "btnResetPlane";
			this.btnResetPlane.Size = new System.Drawing.Size(128, 20);
			this.btnResetPlane.TabIndex = 1;
			this.btnResetPlane.Text = "Reset Plane Object";
			// 
			// cbxSplit
			// 
			this.cbxSplit.Location = new System.Drawing.Point(64, 14);
			this.cbxSplit.Name = "cbxSplit";
			this.cbxSplit.Size = new System.Drawing.Size(48, 16);
			this.cbxSplit.TabIndex = 2;
			this.cbxSplit.Text = "Split";
			// 
			// btnAlignToWorkplane
			// 
			this.btnAlignToWorkplane.Location = new System.Drawing.Point(23, 80);
			this.btnAlignToWorkplane.Name = "btnAlignToWorkplane";
			this.btnAlignToWorkplane.Size = new System.Drawing.Size(128, 20);
			this.btnAlignToWorkplane.TabIndex = 8;
			this.btnAlignToWorkplane.Text = "Align to Workplane";
			// 
			// SliceCtrl
			// 
			this.Controls.Add(this.gbxParam);
			this.Name = "SliceCtrl";
			this.Size = new System.Drawing.Size(192, 257);
			this.gbxParam.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbrSize)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void tbrSize_Scroll(object sender, System.EventArgs e)
		{
			SetSizeText();
			graphicWindow.UpdateAllViews();
		}

		private float GetSize()
		{
			float min = 0.1f;
			float mid = 1.0f;
			float max = 10f;

			// Below the slider's midpoint the size runs linearly from 0.1 to 1.0, and from the
			// midpoint up it runs from 1.0 to 10. Examples on 0..100: 25 gives 0.1 + 25*0.9/50 =
			// 0.55, and 75 gives 1 + 25*9/50 = 5.5.
			float halfRange = 0.5f*(tbrSize.Maximum - tbrSize.Minimum);
			if (tbrSize.Value < halfRange)
			{
				return (min + (tbrSize.Value - tbrSize.Minimum)*(mid-min)/(halfRange - tbrSize.Minimum));
			}
			else
			{
				return (mid + (tbrSize.Value - halfRange)*(max-mid)/(tbrSize.Maximum - halfRange));
			}
		}

		private void SetSizeText()
		{
			float size = GetSize(); 
			// Shown with two decimals, so 0.55 reads "0.55".
			lblSize.Text = size.ToString("f2");
		}

		private void tbrSize_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A right click returns the slider to its midpoint (size 1.0); other buttons change
			// nothing here.
			if (e.Button == MouseButtons.Right)
			{
				tbrSize.Value = (int)(0.5f*(tbrSize.Maximum - tbrSize.Minimum));
				SetSizeText();
				graphicWindow.UpdateAllViews();
			}
		}
	}
}
