/*
 * Shows a dialog that asks what a boolean stack reset should cover: both, mesh only, or object
 * pose only. The constructor writes the selection count into label1 and enables OK only when that
 * count is positive. The caller reads Both, MeshOnly and PoseOnly after OK. The form has no
 * control box, so OK, Cancel or the Esc key (through CancelButton) are the only ways to close it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{

	public class BooleanStackResetOptionForm : LanlaNor.FrontOperationForm
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private CheckBox cbxWholeMesh;
		private CheckBox cbxWholeShell;
		private Panel panel2;
		private RadioButton rdbMesh;
		private RadioButton rdbBoth;
		private RadioButton rdbPose;
		private Label label1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Both, MeshOnly and PoseOnly read the radio buttons directly. All three sit in panel2, so
		/// at most one is checked, and rdbBoth starts checked.
		/// </summary>
		public bool Both
		{
			get { return rdbBoth.Checked; }
		}

		public bool MeshOnly
		{
			get { return rdbMesh.Checked; }
		}

		public bool PoseOnly
		{
			get { return rdbPose.Checked; }
		}


		public BooleanStackResetOptionForm(LanlaNor.BaseGraphicWindow graphicWindow, LanlaNor.FrontOperationForm parentForm, int numSelected)
				: base(graphicWindow, parentForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			CheckBoxTwin.Create(new Control[] { this.btnCancel, this.btnOK });

			// The text is singular for any count below 2. For example, 1 gives "1 object selected"
			// and 0 gives "0 object selected", while 3 gives "3 objects selected".
			if (numSelected < 2)
			{
				label1.Text = numSelected.ToString() + " object selected";
			}
			else
			{
				label1.Text = numSelected.ToString() + " objects selected";
			}

			// With nothing selected, OK stays disabled, so Cancel is the only way out.
			if (numSelected > 0) { btnOK.Enabled = true; }
			else { btnOK.Enabled = false; }
			this.ScaleUI_Core();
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
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.cbxWholeMesh = new System.Windows.Forms.CheckBox();
			this.cbxWholeShell = new System.Windows.Forms.CheckBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.rdbMesh = new System.Windows.Forms.RadioButton();
			this.rdbBoth = new System.Windows.Forms.RadioButton();
			this.rdbPose = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(173, 175);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(90, 26);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(15, 175);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(90, 26);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// cbxWholeMesh
			// 
			this.cbxWholeMesh.Location = new System.Drawing.Point(38, 321);
			this.cbxWholeMesh.Name = "cbxWholeMesh";
			this.cbxWholeMesh.Size = new System.Drawing.Size(233, 46);
			this.cbxWholeMesh.TabIndex = 6;
			this.cbxWholeMesh.Text = "Ignore current selection and apply to the whole mesh";
			this.cbxWholeMesh.UseVisualStyleBackColor = true;
			// 
			// cbxWholeShell
			// 
			this.cbxWholeShell.Location = new System.Drawing.Point(38, 360);
			this.cbxWholeShell.Name = "cbxWholeShell";
			this.cbxWholeShell.Size = new System.Drawing.Size(233, 47);
			this.cbxWholeShell.TabIndex = 7;
			this.cbxWholeShell.Text = "Ignore current selection and apply to the whole shell";
			this.cbxWholeShell.UseVisualStyleBackColor = true;
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel2.Controls.Add(this.rdbMesh);
			this.panel2.Controls.Add(this.rdbBoth);
			this.panel2.Controls.Add(this.rdbPose);
			this.panel2.Location = new System.Drawing.Point(15, 55);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(248, 103);
			this.panel2.TabIndex = 10;
			// 
			// rdbMesh
			// 
			this.rdbMesh.Location = new System.Drawing.Point(9, 67);
			this.rdbMesh.Name = "rdbMesh";
			this.rdbMesh.Size = new System.Drawing.Size(106, 17);
			this.rdbMesh.TabIndex = 8;
			this.rdbMesh.Text = "Reset Mesh Only";
			this.rdbMesh.UseVisualStyleBackColor = true;
			// 
			// rdbBoth
			// 
			this.rdbBoth.Checked = true;
			this.rdbBoth.Location = new System.Drawing.Point(9, 14);
			this.rdbBoth.Name = "rdbBoth";
			this.rdbBoth.Size = new System.Drawing.Size(78, 17);
			this.rdbBoth.TabIndex = 6;
			this.rdbBoth.TabStop = true;
			this.rdbBoth.Text = "Reset Both";
			this.rdbBoth.UseVisualStyleBackColor = true;
			// 
			// rdbPose
			// 
			this.rdbPose.Location = new System.Drawing.Point(9, 40);
			this.rdbPose.Name = "rdbPose";
			this.rdbPose.Size = new System.Drawing.Size(138, 17);
			this.rdbPose.TabIndex = 7;
			this.rdbPose.Text = "Reset Object Pose Only";
			this.rdbPose.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(15, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(248, 32);
			this.label1.TabIndex = 12;
			this.label1.Text = "label1";
			// 
			// BooleanStackResetOptionForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(278, 215);
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.cbxWholeShell);
			this.Controls.Add(this.cbxWholeMesh);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.ForeColor = System.Drawing.Color.Black;
			this.Name = "BooleanStackResetOptionForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Boolean Stack Reset Options";
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Closing does not clear the radio states, so the properties can still be read after
			// ShowDialog returns.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}
	}
}
