/*
 * Shows the current and the newly selected bone names next to a read-only text view of a matrix,
 * with an Edit menu to copy and paste matrices. The copy slot is static and shared by every
 * instance, and the constructor enables paste only when that slot is filled. Pasting pushes the
 * matrix straight into the object animation level settings form and redraws the scene. Accept and
 * Cancel only set DialogResult, so nothing in this dialog reverts a paste.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LanlaNor.AnimationDesign;
using Matrix = SlimDX.Matrix;
using Vector3 = SlimDX.Vector3;

namespace LanlaNor.AnimationDesign
{
	public class PositionBoneSettingForm : FrontOperationForm
	{
		/// <summary>
		/// Static, so a copied matrix outlives this dialog and can be pasted into any later
		/// instance; it stays null until the first copy.
		/// </summary>
		private static ReferenceMatrix matrixSave;

		/// <summary>
		/// Receives pasted matrices through SetSpecialFrameEmbededMatrix.
		/// </summary>
		private ObjectAnimationLevelSettingForm objectAnimationLevelSettingForm;

		/// <summary>
		/// The raw matrix last given to LayoutMatrix; copy saves this value.
		/// </summary>
		private Matrix matrix;

		private System.Windows.Forms.Label label1;

		private System.Windows.Forms.Label label3;

		private System.Windows.Forms.Button btnCancel;

		private System.Windows.Forms.Button btnAccept;

		private System.Windows.Forms.Label lblSelectedBoneName;

		private System.Windows.Forms.Label lblCurrentPosBoneName;

		private System.Windows.Forms.Label label13;

		private System.Windows.Forms.GroupBox gbxAction;

		private System.Windows.Forms.CheckBox cbxSetAsDefaultSetting;

		private System.Windows.Forms.MainMenu mainMenu1;

		private System.Windows.Forms.MenuItem menuItem1;

		private System.Windows.Forms.MenuItem mnuCopy;

		private System.Windows.Forms.MenuItem mnuPast;

		private System.Windows.Forms.Label label2;

		private System.Windows.Forms.TextBox txtMatrix;

		private System.ComponentModel.Container components;

		public bool SetAsStartupDefault
		{
			get
			{
				return cbxSetAsDefaultSetting.Checked;
			}
		}

		/// <summary>
		/// Only builds the controls. The labels stay empty and the settings form reference stays
		/// null.
		/// </summary>
		public PositionBoneSettingForm()
		{
			InitializeComponent();
		}

		public PositionBoneSettingForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm, string currentPosBoneName, string selectedBoneName, ObjectAnimationLevelSettingForm objectAnimationLevelSettingForm, SlimDX.Matrix matrix)
			: base(graphicWindow, parentForm)
		{
			InitializeComponent();
			lblCurrentPosBoneName.Text = currentPosBoneName;
			lblSelectedBoneName.Text = selectedBoneName;
			this.objectAnimationLevelSettingForm = objectAnimationLevelSettingForm;
			// Also stores the matrix, so copying before any paste saves the matrix passed in here.
			LayoutMatrix(matrix);
			// Paste is enabled only if a copy existed when the dialog opened; a copy made in this
			// dialog does not enable it here.
			if (matrixSave != null)
			{
				mnuPast.Enabled = true;
			}
			else
			{
				mnuPast.Enabled = false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Accept and Cancel get no DialogResult here, so their click handlers set it. The Edit
		/// menu is attached through the Menu property.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.lblSelectedBoneName = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblCurrentPosBoneName = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAccept = new System.Windows.Forms.Button();
            this.gbxAction = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxSetAsDefaultSetting = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtMatrix = new System.Windows.Forms.TextBox();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuCopy = new System.Windows.Forms.MenuItem();
            this.mnuPast = new System.Windows.Forms.MenuItem();
            this.gbxAction.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(25, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(134, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "New selected bone name";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSelectedBoneName
            // 
            this.lblSelectedBoneName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSelectedBoneName.Location = new System.Drawing.Point(156, 56);
            this.lblSelectedBoneName.Name = "lblSelectedBoneName";
            this.lblSelectedBoneName.Size = new System.Drawing.Size(205, 20);
            this.lblSelectedBoneName.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(25, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(123, 16);
            this.label3.TabIndex = 2;
            this.label3.Text = "Current position bone name";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCurrentPosBoneName
            // 
            this.lblCurrentPosBoneName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCurrentPosBoneName.Location = new System.Drawing.Point(156, 24);
            this.lblCurrentPosBoneName.Name = "lblCurrentPosBoneName";
            this.lblCurrentPosBoneName.Size = new System.Drawing.Size(205, 20);
            this.lblCurrentPosBoneName.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(291, 221);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnAccept
            // 
            this.btnAccept.Location = new System.Drawing.Point(145, 221);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.TabIndex = 5;
            this.btnAccept.Text = "Accept";
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // gbxAction
            // 
            this.gbxAction.Controls.Add(this.label2);
            this.gbxAction.Controls.Add(this.cbxSetAsDefaultSetting);
            this.gbxAction.Controls.Add(this.label13);
            this.gbxAction.Controls.Add(this.btnAccept);
            this.gbxAction.Controls.Add(this.btnCancel);
            this.gbxAction.Controls.Add(this.lblCurrentPosBoneName);
            this.gbxAction.Controls.Add(this.label3);
            this.gbxAction.Controls.Add(this.lblSelectedBoneName);
            this.gbxAction.Controls.Add(this.label1);
            this.gbxAction.Controls.Add(this.txtMatrix);
            this.gbxAction.Location = new System.Drawing.Point(5, 0);
            this.gbxAction.Name = "gbxAction";
            this.gbxAction.Size = new System.Drawing.Size(412, 286);
            this.gbxAction.TabIndex = 17;
            this.gbxAction.TabStop = false;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(25, 92);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(216, 17);
            this.label2.TabIndex = 9;
            this.label2.Text = "Matrix setting in position holding bone space";
            // 
            // cbxSetAsDefaultSetting
            // 
            this.cbxSetAsDefaultSetting.Location = new System.Drawing.Point(18, 216);
            this.cbxSetAsDefaultSetting.Name = "cbxSetAsDefaultSetting";
            this.cbxSetAsDefaultSetting.Size = new System.Drawing.Size(127, 32);
            this.cbxSetAsDefaultSetting.TabIndex = 7;
            this.cbxSetAsDefaultSetting.Text = "set as object start up default setting too";
            this.cbxSetAsDefaultSetting.Visible = false;
            // 
            // label13
            // 
            this.label13.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.ForeColor = System.Drawing.Color.DarkRed;
            this.label13.Location = new System.Drawing.Point(7, 254);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(398, 24);
            this.label13.TabIndex = 6;
            this.label13.Text = "NOTE :  If there is no good reason, don\'t change the current setti" +
                "ng.";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtMatrix
            // 
            this.txtMatrix.BackColor = System.Drawing.Color.LightGray;
            this.txtMatrix.Location = new System.Drawing.Point(7, 115);
            this.txtMatrix.Multiline = true;
            this.txtMatrix.Name = "txtMatrix";
            this.txtMatrix.ReadOnly = true;
            this.txtMatrix.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMatrix.Size = new System.Drawing.Size(398, 97);
            this.txtMatrix.TabIndex = 18;
            this.txtMatrix.Text = "";
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1});
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCopy,
            this.mnuPast});
            this.menuItem1.Text = "Edit";
            // 
            // mnuCopy
            // 
            this.mnuCopy.Index = 0;
            this.mnuCopy.Text = "copy";
            this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
            // 
            // mnuPast
            // 
            this.mnuPast.Index = 1;
            this.mnuPast.Text = "paste";
            this.mnuPast.Click += new System.EventHandler(this.mnuPast_Click);
            // 
            // PositionBoneSettingForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(421, 290);
            this.Controls.Add(this.gbxAction);
            this.MaximizeBox = false;
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "PositionBoneSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Position Bone Setting Form";
            this.gbxAction.ResumeLayout(false);
            this.ResumeLayout(false);
		}

		/// <summary>
		/// Keeps the raw matrix for copying but displays its normalized form. The first three rows
		/// print four values per line; the fourth row prints one value per line.
		/// </summary>
		private void LayoutMatrix(Matrix matrix)
		{
			this.matrix = matrix;
			// Used for display only; the field keeps the matrix as it was passed in.
			Matrix normalizedMatrix = My3DUtil.NormalizeMatrix(matrix);
			string text = "  M11  " + GetValueString(normalizedMatrix.M11) + "    M12  " + GetValueString(normalizedMatrix.M12) + "    M13  " + GetValueString(normalizedMatrix.M13) + "    M14  " + GetValueString(normalizedMatrix.M14);
			text = text + "\r\n  M21  " + GetValueString(normalizedMatrix.M21) + "    M22  " + GetValueString(normalizedMatrix.M22) + "    M23  " + GetValueString(normalizedMatrix.M23) + "    M24  " + GetValueString(normalizedMatrix.M24);
			text = text + "\r\n  M31  " + GetValueString(normalizedMatrix.M31) + "    M32  " + GetValueString(normalizedMatrix.M32) + "    M33  " + GetValueString(normalizedMatrix.M33) + "    M34  " + GetValueString(normalizedMatrix.M34);
			text = text + "\r\n  M41  " + GetValueString(normalizedMatrix.M41);
			text = text + "\r\n  M42  " + GetValueString(normalizedMatrix.M42);
			text = text + "\r\n  M43  " + GetValueString(normalizedMatrix.M43);
			text = text + "\r\n  M44  " + GetValueString(normalizedMatrix.M44);
			txtMatrix.Text = text;
		}

		private void btnAccept_Click(object sender, EventArgs e)
		{
			// Setting DialogResult closes a modal dialog; the caller can then read
			// SetAsStartupDefault, which returns false unless other code checks the hidden box.
			base.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			base.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		private void mnuCopy_Click(object sender, EventArgs e)
		{
			// Stores the raw matrix kept by LayoutMatrix, not the normalized values shown in the
			// text box.
			matrixSave = new ReferenceMatrix(matrix);
		}

		/// <summary>
		/// The pasted matrix is sent to the settings form first, then shown here, then the scene is
		/// redrawn.
		/// </summary>
		private void mnuPast_Click(object sender, EventArgs e)
		{
			// matrixSave is non-null here: paste is enabled only when a copy existed at open, and
			// no shown code resets the slot to null.
			objectAnimationLevelSettingForm.SetSpecialFrameEmbededMatrix(matrixSave.matrix);
			// Also overwrites the matrix field, so a later copy saves the pasted matrix.
			LayoutMatrix(matrixSave.matrix);
			UpdateScene();
		}

		/// <summary>
		/// Always prints a sign and six decimals: -0.5 gives "- 0.500000" and 0.5 gives
		/// "+0.500000". Negative values get an extra space after the sign.
		/// </summary>
		private string GetValueString(float f)
		{
			string format = "f6";
			// "f6" gives fixed-point with six decimals in the current culture. Negative zero fails
			// f < 0f and prints "+0.000000".
			return ((f < 0f) ? "- " : "+") + Math.Abs(f).ToString(format);
		}
	}
}
