/*
 * Shows a dialog for aligning or welding a UV edge loop. The four action buttons encode the choice
 * in two flags, weld and avePos, and two check boxes add the auto-pose and matching-vertices
 * options. The constructor first builds the controls, then restores the location from
 * UVEdgeAlignOptionForm.StartPos, and finally restores the check boxes from the static options.
 * The FormClosed handler writes the location and both check box states back, so the next instance
 * opens with the same position and settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public class UVEdgeLoopAlignOptionForm : LanlaNor.FrontOperationForm
	{
		/// <summary>
		/// Static and shared by every instance. The first constructor creates it, and FormClosed
		/// updates it from the check boxes.
		/// </summary>
		static Options options;
		

		/// <summary>
		/// The two flags encode four actions: Align is (false, false), Align To Average is (false,
		/// true), Weld is (true, false) and Weld To Average is (true, true). Cancel leaves the
		/// defaults, which look the same as Align, so the caller must check DialogResult first.
		/// </summary>
		public bool weld;
		public bool avePos;
		private System.Windows.Forms.Button btnAlign;
		private System.Windows.Forms.Button btnAlignToAvePos;
		private System.Windows.Forms.Button btnWeld;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnWeldToAvePos;
		private CheckBox cbxAutoPose;
		private CheckBox cbxAffectSelectedOnly;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// These properties read the check boxes, not options, so they reflect the choice made
		/// during this showing.
		/// </summary>
		public bool AutoPose
		{
			get { return cbxAutoPose.Checked; }
		}

		public bool AffectSelectedOnly
		{
			get { return cbxAffectSelectedOnly.Checked; }
		}

		private class Options
		{
			/// <summary>
			/// These defaults match the designer's initial check states, so the first opening looks
			/// the same as the designer layout.
			/// </summary>
			public bool AutoPose = true;
			public bool AffectSelectedOnly = false;
		}

		public UVEdgeLoopAlignOptionForm(bool weldable, LanlaNor.BaseGraphicWindow graphicWindow, LanlaNor.FrontOperationForm parentForm)
				: base(graphicWindow, parentForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// StartPos is used to bring back the saved location
			// (it uses a static variable so the info is not lost)
			if (UVEdgeAlignOptionForm.StartPos != null)
			{
				this.StartPosition = FormStartPosition.Manual;
				this.Location = new Point(UVEdgeAlignOptionForm.StartPos.X, UVEdgeAlignOptionForm.StartPos.Y);
			}
			else
			{
				this.StartPosition = FormStartPosition.CenterScreen;
			}

			// if not weldable - form starts with weld buttons disabled
			btnWeldToAvePos.Enabled = btnWeld.Enabled = weldable;
			CheckBoxTwin.Create(new Control[] { this.btnAlignToAvePos, this.btnWeld, this.btnAlign, this.btnCancel, this.btnWeldToAvePos });

			this.ScaleUI_Core();

			this.FormClosed += UVEdgeAlignOptionForm_FormClosed;

			// Restore the settings
			if (options == null)
			{
				options = new Options();
			}
			cbxAutoPose.Checked = options.AutoPose;
			cbxAffectSelectedOnly.Checked= options.AffectSelectedOnly;
		}

		/// <summary>
		/// The handler runs on every close, including Cancel, so check box changes are kept even
		/// when the action is cancelled. The saved location also moves UVEdgeAlignOptionForm.
		/// </summary>
		private void UVEdgeAlignOptionForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Save the form location for subsquent opens
			UVEdgeAlignOptionForm.StartPos = new ReferencePoint(this.Location);

			// options is never null here, because the constructor created it before the form could
			// be shown.
			options.AutoPose = cbxAutoPose.Checked;
			options.AffectSelectedOnly = cbxAffectSelectedOnly.Checked;
		}

		protected override void ScaleUI()
		{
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnAlign = new System.Windows.Forms.Button();
			this.btnAlignToAvePos = new System.Windows.Forms.Button();
			this.btnWeld = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnWeldToAvePos = new System.Windows.Forms.Button();
			this.cbxAutoPose = new System.Windows.Forms.CheckBox();
			this.cbxAffectSelectedOnly = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// btnAlign
			// 
			this.btnAlign.Location = new System.Drawing.Point(12, 93);
			this.btnAlign.Name = "btnAlign";
			this.btnAlign.Size = new System.Drawing.Size(92, 23);
			this.btnAlign.TabIndex = 0;
			this.btnAlign.Text = "Align";
			this.btnAlign.UseVisualStyleBackColor = true;
			this.btnAlign.Click += new System.EventHandler(this.btnAlign_Click_1);
			// 
			// btnAlignToAvePos
			// 
			this.btnAlignToAvePos.Location = new System.Drawing.Point(12, 122);
			this.btnAlignToAvePos.Name = "btnAlignToAvePos";
			this.btnAlignToAvePos.Size = new System.Drawing.Size(176, 23);
			this.btnAlignToAvePos.TabIndex = 1;
			this.btnAlignToAvePos.Text = "Align To Average Position";
			this.btnAlignToAvePos.UseVisualStyleBackColor = true;
			this.btnAlignToAvePos.Click += new System.EventHandler(this.btnAlignToAvePos_Click);
			// 
			// btnWeld
			// 
			this.btnWeld.Location = new System.Drawing.Point(12, 151);
			this.btnWeld.Name = "btnWeld";
			this.btnWeld.Size = new System.Drawing.Size(92, 23);
			this.btnWeld.TabIndex = 2;
			this.btnWeld.Text = "Weld ";
			this.btnWeld.UseVisualStyleBackColor = true;
			this.btnWeld.Click += new System.EventHandler(this.btnWeld_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(12, 209);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(92, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCacel_Click);
			// 
			// btnWeldToAvePos
			// 
			this.btnWeldToAvePos.Location = new System.Drawing.Point(12, 180);
			this.btnWeldToAvePos.Name = "btnWeldToAvePos";
			this.btnWeldToAvePos.Size = new System.Drawing.Size(176, 23);
			this.btnWeldToAvePos.TabIndex = 4;
			this.btnWeldToAvePos.Text = "Weld To Average Position";
			this.btnWeldToAvePos.UseVisualStyleBackColor = true;
			this.btnWeldToAvePos.Click += new System.EventHandler(this.btnWeldToAvePos_Click);
			// 
			// cbxAutoPose
			// 
			this.cbxAutoPose.Checked = true;
			this.cbxAutoPose.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxAutoPose.Location = new System.Drawing.Point(12, 32);
			this.cbxAutoPose.Name = "cbxAutoPose";
			this.cbxAutoPose.Size = new System.Drawing.Size(167, 46);
			this.cbxAutoPose.TabIndex = 5;
			this.cbxAutoPose.Tag = "NAS";
			this.cbxAutoPose.Text = "Auto orient/scale/align before the operation";
			this.cbxAutoPose.UseVisualStyleBackColor = true;
			// 
			// cbxAffectSelectedOnly
			// 
			this.cbxAffectSelectedOnly.AutoSize = true;
			this.cbxAffectSelectedOnly.Location = new System.Drawing.Point(12, 12);
			this.cbxAffectSelectedOnly.Name = "cbxAffectSelectedOnly";
			this.cbxAffectSelectedOnly.Size = new System.Drawing.Size(162, 17);
			this.cbxAffectSelectedOnly.TabIndex = 6;
			this.cbxAffectSelectedOnly.Tag = "";
			this.cbxAffectSelectedOnly.Text = "Affect matching vertices only";
			this.cbxAffectSelectedOnly.UseVisualStyleBackColor = true;
			// 
			// UVEdgeLoopAlignOptionForm
			// 
			this.ClientSize = new System.Drawing.Size(205, 240);
			this.Controls.Add(this.cbxAffectSelectedOnly);
			this.Controls.Add(this.cbxAutoPose);
			this.Controls.Add(this.btnWeldToAvePos);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnWeld);
			this.Controls.Add(this.btnAlignToAvePos);
			this.Controls.Add(this.btnAlign);
			this.ForeColor = System.Drawing.Color.Black;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "UVEdgeLoopAlignOptionForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "UV Edge Loop Align Options";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void btnCacel_Click(object sender, System.EventArgs e)
		{
			// Cancel leaves weld and avePos unchanged, so they keep their default false values.
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		private void btnAlign_Click_1(object sender, System.EventArgs e)
		{
			this.weld = false;
			this.avePos = false;
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void btnAlignToAvePos_Click(object sender, System.EventArgs e)
		{
			this.weld = false;
			this.avePos = true;
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void btnWeld_Click(object sender, System.EventArgs e)
		{
			this.weld = true;
			this.avePos = false;
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void btnWeldToAvePos_Click(object sender, System.EventArgs e)
		{
			this.weld = true;
			this.avePos = true;
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
	}
}
