/*
 * A small panel of two image toggle buttons, rotate and move, plus Reset and Reset all buttons. It
 * turns clicks into calls through the public delegate fields changeOperation, reset and resetAll,
 * which the owning form assigns. The owner pushes the current mode back in through
 * OnOperationActivated, which sets both toggles and their images. A user toggle goes out through
 * changeOperation with both checked states. The control registers with the main form on
 * construction and starts hidden.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public class SkinningBoneControl : UserControl
	{

		public delegate void ChangeOperation(bool rotation, bool move);
		public ChangeOperation changeOperation;

		public delegate void Reset();
		public Reset reset;

		public delegate void ResetAll();
		public ResetAll resetAll;

		private AnimationDesignForm mainForm;
		private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }

		public GroupBox gbxMain;
		public Button btnSkinningMoveBoneResetAll;
		public Button btnSkinningMoveBoneReset;
		public CheckBox cbxMoveBoneSkinning;
		public CheckBox cbxRotateBoneSkinning;
		private ImageList imageListTwoshotsG2;
		private IContainer components;

		public SkinningBoneControl(AnimationDesignForm mainForm)
		{
			InitializeComponent();

			this.mainForm = mainForm;
			mainForm.SetShiftFocusControl(this);

			Visible = false;

			cbxRotateBoneSkinning.CheckedChanged += new EventHandler(cbxBoneSkinning_CheckedChanged);
			cbxMoveBoneSkinning.CheckedChanged += new EventHandler(cbxBoneSkinning_CheckedChanged);

			btnSkinningMoveBoneReset.Click += new EventHandler(btnSkinningMoveBoneReset_Click);
			btnSkinningMoveBoneResetAll.Click += new EventHandler(btnSkinningMoveBoneResetAll_Click);
		}

		// Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SkinningBoneControl));
			this.gbxMain = new System.Windows.Forms.GroupBox();
			this.btnSkinningMoveBoneResetAll = new System.Windows.Forms.Button();
			this.btnSkinningMoveBoneReset = new System.Windows.Forms.Button();
			this.cbxMoveBoneSkinning = new System.Windows.Forms.CheckBox();
			this.cbxRotateBoneSkinning = new System.Windows.Forms.CheckBox();
			this.imageListTwoshotsG2 = new System.Windows.Forms.ImageList(this.components);
			this.gbxMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbxMain
			// 
			this.gbxMain.Controls.Add(this.btnSkinningMoveBoneResetAll);
			this.gbxMain.Controls.Add(this.btnSkinningMoveBoneReset);
			this.gbxMain.Controls.Add(this.cbxMoveBoneSkinning);
			this.gbxMain.Controls.Add(this.cbxRotateBoneSkinning);
			this.gbxMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbxMain.Location = new System.Drawing.Point(0, 0);
			this.gbxMain.Name = "gbxMain";
			this.gbxMain.Size = new System.Drawing.Size(200, 50);
			this.gbxMain.TabIndex = 97;
			this.gbxMain.TabStop = false;
			this.gbxMain.Text = "Bone  manipulation";
			// 
			// btnSkinningMoveBoneResetAll
			// 
			this.btnSkinningMoveBoneResetAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSkinningMoveBoneResetAll.Location = new System.Drawing.Point(134, 22);
			this.btnSkinningMoveBoneResetAll.Name = "btnSkinningMoveBoneResetAll";
			this.btnSkinningMoveBoneResetAll.Size = new System.Drawing.Size(56, 21);
			this.btnSkinningMoveBoneResetAll.TabIndex = 95;
			this.btnSkinningMoveBoneResetAll.Text = "Reset all";
			// 
			// btnSkinningMoveBoneReset
			// 
			this.btnSkinningMoveBoneReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSkinningMoveBoneReset.Location = new System.Drawing.Point(82, 22);
			this.btnSkinningMoveBoneReset.Name = "btnSkinningMoveBoneReset";
			this.btnSkinningMoveBoneReset.Size = new System.Drawing.Size(46, 21);
			this.btnSkinningMoveBoneReset.TabIndex = 94;
			this.btnSkinningMoveBoneReset.Text = "Reset";
			// 
			// cbxMoveBoneSkinning
			// 
			this.cbxMoveBoneSkinning.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxMoveBoneSkinning.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxMoveBoneSkinning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbxMoveBoneSkinning.ImageIndex = 2;
			this.cbxMoveBoneSkinning.ImageList = this.imageListTwoshotsG2;
			this.cbxMoveBoneSkinning.Location = new System.Drawing.Point(39, 19);
			this.cbxMoveBoneSkinning.Name = "cbxMoveBoneSkinning";
			this.cbxMoveBoneSkinning.Size = new System.Drawing.Size(24, 24);
			this.cbxMoveBoneSkinning.TabIndex = 93;
			this.cbxMoveBoneSkinning.TabStop = false;
			// 
			// cbxRotateBoneSkinning
			// 
			this.cbxRotateBoneSkinning.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxRotateBoneSkinning.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cbxRotateBoneSkinning.ImageIndex = 0;
			this.cbxRotateBoneSkinning.ImageList = this.imageListTwoshotsG2;
			this.cbxRotateBoneSkinning.Location = new System.Drawing.Point(10, 19);
			this.cbxRotateBoneSkinning.Name = "cbxRotateBoneSkinning";
			this.cbxRotateBoneSkinning.Size = new System.Drawing.Size(24, 24);
			this.cbxRotateBoneSkinning.TabIndex = 92;
			this.cbxRotateBoneSkinning.TabStop = false;
			// 
			// imageListTwoshotsG2
			// 
			this.imageListTwoshotsG2.ImageSize = new System.Drawing.Size(24, 24);
			this.imageListTwoshotsG2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG2.ImageStream")));
			this.imageListTwoshotsG2.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// SkinningBoneControl
			// 
			this.Controls.Add(this.gbxMain);
			this.Name = "SkinningBoneControl";
			this.Size = new System.Drawing.Size(200, 49);
			this.gbxMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region Control event handlers
		/// <summary>
		/// Rotation wins when both flags are true, so (true, true) checks only rotate, and (false,
		/// false) clears both. Image indices follow the checked state: 0 and 1 for rotate off and
		/// on, 2 and 3 for move off and on.
		/// </summary>
		public void OnOperationActivated(bool rotation, bool move)
		{
			if (rotation)
			{
				cbxRotateBoneSkinning.Checked = true;
				cbxMoveBoneSkinning.Checked = false;
				cbxRotateBoneSkinning.ImageIndex = 1;
				cbxMoveBoneSkinning.ImageIndex = 2;
			}
			else if (move)
			{
				cbxRotateBoneSkinning.Checked = false;
				cbxMoveBoneSkinning.Checked = true;
				cbxRotateBoneSkinning.ImageIndex = 0;
				cbxMoveBoneSkinning.ImageIndex = 3;
			}
			else
			{
				cbxRotateBoneSkinning.Checked = false;
				cbxRotateBoneSkinning.ImageIndex = 0;
				cbxMoveBoneSkinning.Checked = false;
				cbxMoveBoneSkinning.ImageIndex = 2;
			}
		}
		private void cbxBoneSkinning_CheckedChanged(object sender, EventArgs e)
		{
			// Only a focused toggle forwards its change. Checked state set from code while the
			// toggles lack focus, as in OnOperationActivated, isn't sent back to the owner.
			if (sender != null && ((Control)sender).Focused == true)
				if (changeOperation != null)
					changeOperation(cbxRotateBoneSkinning.Checked, cbxMoveBoneSkinning.Checked);
		}
		private void btnSkinningMoveBoneReset_Click(object sender, EventArgs e)
		{
			if (reset != null)
				reset();
		}
		private void btnSkinningMoveBoneResetAll_Click(object sender, EventArgs e)
		{
			if (resetAll != null)
				resetAll();
		}                
		#endregion

	}

}
