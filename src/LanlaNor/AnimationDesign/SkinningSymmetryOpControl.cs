/*
 * A WinForms panel for a skin symmetry tool. It starts hidden and turns its buttons and editors
 * into calls on public delegate fields that the owner assigns, and it skips any delegate left
 * null. The owner reads the settings through Axis, Offset and Threshold. The threshold and offset
 * editors save their value when they get focus and call updateSkinSymmetryInfo on losing focus
 * only if the value changed. Changing the axis radio buttons also calls updateSkinSymmetryInfo.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public class SkinningSymmetryOpControl : System.Windows.Forms.UserControl
	{

		private AnimationDesignForm mainForm;

        public delegate void UpdateSkinSymmetryInfo();
        public delegate void Exit();
        public delegate void CopyBlackToWhite();
		public delegate void CopyWhiteToBlack();
		public delegate void HideSkin();
		public delegate void UnhideSkin();

		public System.Windows.Forms.GroupBox gbxSkinInfoSymmetry;
		public System.Windows.Forms.Button btnHideSkinTemperary;
		public System.Windows.Forms.Button btnSkinSymmetryBlackToWhite;
		public System.Windows.Forms.Button btnSkinSymmetryWhiteToBlack;
		public System.Windows.Forms.NumericUpDown nudSkinSymmetryThreshold;
		private System.Windows.Forms.Label label9;
		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.Button btnExitSkinSymmetry;
		private System.Windows.Forms.GroupBox groupBox26;
		public System.Windows.Forms.TextBox txtSkinSymmetryOffSet;
		private System.Windows.Forms.Label label10;
		public System.Windows.Forms.RadioButton rdbSkinSymmetryZ;
		public System.Windows.Forms.RadioButton rdbSkinSymmetryY;
		public System.Windows.Forms.RadioButton rdbSkinSymmetryX;
		/// <summary>
		/// Callbacks that the owning form assigns after construction. Each handler checks its
		/// delegate for null before calling it, so any of them may be left unset.
		/// </summary>
		public SkinningSymmetryOpControl.Exit exit;
		public SkinningSymmetryOpControl.HideSkin hideSkin;
		public SkinningSymmetryOpControl.UnhideSkin unhideSkin;
        public SkinningSymmetryOpControl.UpdateSkinSymmetryInfo updateSkinSymmetryInfo;
        public SkinningSymmetryOpControl.CopyBlackToWhite copyBlackToWhite;
		public SkinningSymmetryOpControl.CopyWhiteToBlack copyWhiteToBlack;

		/// <summary>
		/// Values saved on GotFocus. The LostFocus handlers compare against them so that
		/// updateSkinSymmetryInfo runs only when the user actually changed something.
		/// </summary>
		private decimal symmetricThresholdValueSave;
		private float symmetriyOffSetValueSave;

		private AnimationDesignGraphicWindow graphicWindow
		{
			get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; }
		}

		public int  Axis
		{
			get
			{
				// X maps to 0 and is also the fallback. Y is tested before Z, so the result is
				// Y=1, Z=2, else 0.
				var axis = 0;
				if (rdbSkinSymmetryY.Checked )
				{
					axis = 1;
				}
				else if (rdbSkinSymmetryZ.Checked)
				{
					axis = 2;
				}

				return axis;
			}
		}

		public float Offset
		{
			get
			{
				var offSet = 0.0F;
				// Any text float.Parse rejects, such as "" or "abc", is swallowed and reported as
				// 0.0.
				try
				{
					offSet = float.Parse(this.txtSkinSymmetryOffSet.Text);
				}
				catch
				{
				}

				return offSet;
			}
		}
		public float Threshold 
		{
			get
			{
				return (float)this.nudSkinSymmetryThreshold.Value;
			}
		}
		public SkinningSymmetryOpControl(AnimationDesignForm mainForm)
		{
			this.InitializeComponent();
			this.mainForm = mainForm;

			this.mainForm.SetShiftFocusControl(this);

			// Starts hidden and waits for the owner to show it.
			this.Visible = false;

			this.btnExitSkinSymmetry.Click += new System.EventHandler(btnExitSkinSymmetry_Click);
			this.nudSkinSymmetryThreshold.MouseDown += new MouseEventHandler(nudSkinSymmetryThreshold_MouseDown);
			this.btnHideSkinTemperary.MouseDown += new MouseEventHandler(btnHideSkinTemperary_MouseDown);
			this.btnHideSkinTemperary.MouseUp += new MouseEventHandler(btnHideSkinTemperary_MouseUp);

			this.nudSkinSymmetryThreshold.GotFocus += new System.EventHandler(this.nudSkinSymmetryThreshold_GotFocus);
			this.nudSkinSymmetryThreshold.LostFocus += new System.EventHandler(this.nudSkinSymmetryThreshold_LostFocus);
			this.txtSkinSymmetryOffSet.GotFocus += new System.EventHandler(this.txtSkinSymmetryOffSet_GotFocus);
			this.txtSkinSymmetryOffSet.LostFocus += new System.EventHandler(this.txtSkinSymmetryOffSet_LostFocus);
			this.btnSkinSymmetryBlackToWhite.Click += new System.EventHandler(this.btnSkinSymmetryBlackToWhite_Click);
			this.btnSkinSymmetryWhiteToBlack.Click += new System.EventHandler(this.btnSkinSymmetryWhiteToBlack_Click);
			this.rdbSkinSymmetryX.CheckedChanged += new System.EventHandler(this.rdbSkinSymmetry_CheckedChanged);
			this.rdbSkinSymmetryY.CheckedChanged += new System.EventHandler(this.rdbSkinSymmetry_CheckedChanged);
			this.rdbSkinSymmetryZ.CheckedChanged += new System.EventHandler(this.rdbSkinSymmetry_CheckedChanged);
			this.txtSkinSymmetryOffSet.KeyPress += new KeyPressEventHandler(this.txtSkinSymmetryOffSet_KeyDown);

			this.nudSkinSymmetryThreshold.ValueChanged += new EventHandler(this.nudSkinSymmetryThreshold_ValueChanged);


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
            this.gbxSkinInfoSymmetry = new System.Windows.Forms.GroupBox();
            this.btnHideSkinTemperary = new System.Windows.Forms.Button();
            this.btnSkinSymmetryBlackToWhite = new System.Windows.Forms.Button();
            this.btnSkinSymmetryWhiteToBlack = new System.Windows.Forms.Button();
            this.nudSkinSymmetryThreshold = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.btnExitSkinSymmetry = new System.Windows.Forms.Button();
            this.groupBox26 = new System.Windows.Forms.GroupBox();
            this.txtSkinSymmetryOffSet = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.rdbSkinSymmetryZ = new System.Windows.Forms.RadioButton();
            this.rdbSkinSymmetryY = new System.Windows.Forms.RadioButton();
            this.rdbSkinSymmetryX = new System.Windows.Forms.RadioButton();
            this.gbxSkinInfoSymmetry.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSkinSymmetryThreshold)).BeginInit();
            this.groupBox26.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxSkinInfoSymmetry
            // 
            this.gbxSkinInfoSymmetry.Controls.Add(this.btnHideSkinTemperary);
            this.gbxSkinInfoSymmetry.Controls.Add(this.btnSkinSymmetryBlackToWhite);
            this.gbxSkinInfoSymmetry.Controls.Add(this.btnSkinSymmetryWhiteToBlack);
            this.gbxSkinInfoSymmetry.Controls.Add(this.nudSkinSymmetryThreshold);
            this.gbxSkinInfoSymmetry.Controls.Add(this.label9);
            this.gbxSkinInfoSymmetry.Controls.Add(this.btnExitSkinSymmetry);
            this.gbxSkinInfoSymmetry.Controls.Add(this.groupBox26);
            this.gbxSkinInfoSymmetry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxSkinInfoSymmetry.Location = new System.Drawing.Point(0, 0);
            this.gbxSkinInfoSymmetry.Name = "gbxSkinInfoSymmetry";
            this.gbxSkinInfoSymmetry.Size = new System.Drawing.Size(194, 206);
            this.gbxSkinInfoSymmetry.TabIndex = 99;
            this.gbxSkinInfoSymmetry.TabStop = false;
            this.gbxSkinInfoSymmetry.Text = "Symmetry";
            // 
            // btnHideSkinTemperary
            // 
            this.btnHideSkinTemperary.Location = new System.Drawing.Point(8, 176);
            this.btnHideSkinTemperary.Name = "btnHideSkinTemperary";
            this.btnHideSkinTemperary.Size = new System.Drawing.Size(88, 23);
            this.btnHideSkinTemperary.TabIndex = 104;
            this.btnHideSkinTemperary.Text = "Hide skine";
            // 
            // btnSkinSymmetryBlackToWhite
            // 
            this.btnSkinSymmetryBlackToWhite.Location = new System.Drawing.Point(8, 152);
            this.btnSkinSymmetryBlackToWhite.Name = "btnSkinSymmetryBlackToWhite";
            this.btnSkinSymmetryBlackToWhite.Size = new System.Drawing.Size(176, 23);
            this.btnSkinSymmetryBlackToWhite.TabIndex = 103;
            this.btnSkinSymmetryBlackToWhite.Text = "Copy black area to white area";
            // 
            // btnSkinSymmetryWhiteToBlack
            // 
            this.btnSkinSymmetryWhiteToBlack.Location = new System.Drawing.Point(8, 128);
            this.btnSkinSymmetryWhiteToBlack.Name = "btnSkinSymmetryWhiteToBlack";
            this.btnSkinSymmetryWhiteToBlack.Size = new System.Drawing.Size(176, 23);
            this.btnSkinSymmetryWhiteToBlack.TabIndex = 102;
            this.btnSkinSymmetryWhiteToBlack.Text = "Copy white area to black area";
            // 
            // nudSkinSymmetryThreshold
            // 
            this.nudSkinSymmetryThreshold.DecimalPlaces = 5;
            this.nudSkinSymmetryThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudSkinSymmetryThreshold.Increment = new decimal(new int[] {
            1,
            0,
            0,
            327680});
            this.nudSkinSymmetryThreshold.InterceptArrowKeys = false;
            this.nudSkinSymmetryThreshold.Location = new System.Drawing.Point(112, 96);
            this.nudSkinSymmetryThreshold.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudSkinSymmetryThreshold.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            327680});
            this.nudSkinSymmetryThreshold.Name = "nudSkinSymmetryThreshold";
            this.nudSkinSymmetryThreshold.Size = new System.Drawing.Size(64, 20);
            this.nudSkinSymmetryThreshold.TabIndex = 101;
            this.nudSkinSymmetryThreshold.Value = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(32, 96);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(72, 16);
            this.label9.TabIndex = 100;
            this.label9.Text = "threshold %";
            this.label9.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // btnExitSkinSymmetry
            // 
            this.btnExitSkinSymmetry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExitSkinSymmetry.Location = new System.Drawing.Point(136, 176);
            this.btnExitSkinSymmetry.Name = "btnExitSkinSymmetry";
            this.btnExitSkinSymmetry.Size = new System.Drawing.Size(48, 23);
            this.btnExitSkinSymmetry.TabIndex = 0;
            this.btnExitSkinSymmetry.Text = "Exit";
            // 
            // groupBox26
            // 
            this.groupBox26.Controls.Add(this.txtSkinSymmetryOffSet);
            this.groupBox26.Controls.Add(this.label10);
            this.groupBox26.Controls.Add(this.rdbSkinSymmetryZ);
            this.groupBox26.Controls.Add(this.rdbSkinSymmetryY);
            this.groupBox26.Controls.Add(this.rdbSkinSymmetryX);
            this.groupBox26.Location = new System.Drawing.Point(16, 16);
            this.groupBox26.Name = "groupBox26";
            this.groupBox26.Size = new System.Drawing.Size(160, 72);
            this.groupBox26.TabIndex = 99;
            this.groupBox26.TabStop = false;
            this.groupBox26.Text = "axis";
            // 
            // txtSkinSymmetryOffSet
            // 
            this.txtSkinSymmetryOffSet.Location = new System.Drawing.Point(73, 41);
            this.txtSkinSymmetryOffSet.Name = "txtSkinSymmetryOffSet";
            this.txtSkinSymmetryOffSet.Size = new System.Drawing.Size(65, 20);
            this.txtSkinSymmetryOffSet.TabIndex = 102;
            this.txtSkinSymmetryOffSet.Text = "0.0";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(23, 42);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(40, 16);
            this.label10.TabIndex = 101;
            this.label10.Text = "off set";
            this.label10.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // rdbSkinSymmetryZ
            // 
            this.rdbSkinSymmetryZ.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbSkinSymmetryZ.Location = new System.Drawing.Point(112, 16);
            this.rdbSkinSymmetryZ.Name = "rdbSkinSymmetryZ";
            this.rdbSkinSymmetryZ.Size = new System.Drawing.Size(36, 19);
            this.rdbSkinSymmetryZ.TabIndex = 2;
            this.rdbSkinSymmetryZ.Text = "Z";
            // 
            // rdbSkinSymmetryY
            // 
            this.rdbSkinSymmetryY.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbSkinSymmetryY.Location = new System.Drawing.Point(62, 16);
            this.rdbSkinSymmetryY.Name = "rdbSkinSymmetryY";
            this.rdbSkinSymmetryY.Size = new System.Drawing.Size(36, 19);
            this.rdbSkinSymmetryY.TabIndex = 1;
            this.rdbSkinSymmetryY.Text = "Y";
            // 
            // rdbSkinSymmetryX
            // 
            this.rdbSkinSymmetryX.Checked = true;
            this.rdbSkinSymmetryX.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbSkinSymmetryX.Location = new System.Drawing.Point(12, 16);
            this.rdbSkinSymmetryX.Name = "rdbSkinSymmetryX";
            this.rdbSkinSymmetryX.Size = new System.Drawing.Size(36, 19);
            this.rdbSkinSymmetryX.TabIndex = 0;
            this.rdbSkinSymmetryX.TabStop = true;
            this.rdbSkinSymmetryX.Text = "X";
            // 
            // SkinningSymmetryOpControl
            // 
            this.Controls.Add(this.gbxSkinInfoSymmetry);
            this.Name = "SkinningSymmetryOpControl";
            this.Size = new System.Drawing.Size(194, 206);
            this.gbxSkinInfoSymmetry.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudSkinSymmetryThreshold)).EndInit();
            this.groupBox26.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void btnExitSkinSymmetry_Click(object sender, System.EventArgs e)
		{
			// Reading Value makes the NumericUpDown commit text the user typed but hasn't
			// confirmed, so the typed threshold takes effect before exit runs.
			nudSkinSymmetryThreshold.Value = nudSkinSymmetryThreshold.Value;
			if (exit != null) exit();
		}

		private void btnHideSkinTemperary_MouseUp(object sender, MouseEventArgs e)
		{
			// Hide on left press and unhide on left release make the button a press-and-hold
			// preview.
			if (e.Button == MouseButtons.Left)
			{
				if (unhideSkin != null) unhideSkin();
			}
		}

		private void btnHideSkinTemperary_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (hideSkin != null) hideSkin();
			}
		}
		private void nudSkinSymmetryThreshold_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				// Right-click resets the threshold to 0.001, computed in decimal. NumericUpDown's
				// setter throws if this falls outside the Minimum–Maximum range set in
				// InitializeComponent.
				this.nudSkinSymmetryThreshold.Value = (decimal)1 / (decimal)1000; ;
			}
		}
		private void nudSkinSymmetryThreshold_GotFocus(object sender, System.EventArgs e)
		{
			this.symmetricThresholdValueSave = nudSkinSymmetryThreshold.Value;
		}
		private void nudSkinSymmetryThreshold_LostFocus(object sender, System.EventArgs e)
		{
			// NumericUpDown is built from child controls, so LostFocus can fire while focus is
			// still inside it. This check acts only when focus has really left.
			if (!((NumericUpDown)sender).ContainsFocus)
			{
				Cursor saveCursor = this.mainForm.Cursor;
				this.mainForm.Cursor = Cursors.WaitCursor;

				// Reading Value first commits any typed text, so the comparison below sees the
				// user's edit.
				this.nudSkinSymmetryThreshold.Value = nudSkinSymmetryThreshold.Value;
				if (nudSkinSymmetryThreshold.Value != this.symmetricThresholdValueSave)
				{
					if (updateSkinSymmetryInfo != null) updateSkinSymmetryInfo();
				}

				this.mainForm.Cursor = saveCursor;

			}
		}

		private void txtSkinSymmetryOffSet_GotFocus(object sender, System.EventArgs e)
		{
			try
			{
				// Unparsable text is saved as 0.0, the same value the Offset property reports for
				// it.
				this.symmetriyOffSetValueSave = float.Parse(this.txtSkinSymmetryOffSet.Text);
			}
			catch
			{
				this.symmetriyOffSetValueSave = 0.0F;
			}
		}
		private void txtSkinSymmetryOffSet_LostFocus(object sender, System.EventArgs e)
		{
			Cursor saveCursor = this.mainForm.Cursor;
			this.mainForm.Cursor = Cursors.WaitCursor;
			// Emptied text is reset to "0.0" without an update call.
			if (this.txtSkinSymmetryOffSet.Text != string.Empty)
			{
				// -1.0 is kept when parsing fails. For example, with a saved 0.0 and text "abc",
				// -1 ≠ 0 triggers an update, while Offset then reads 0.
				var newOffSet = -1.0F; 
				try
				{
					newOffSet = float.Parse(this.txtSkinSymmetryOffSet.Text);
				}
				catch
				{
				}
				if (newOffSet != this.symmetriyOffSetValueSave)
				{
					if (updateSkinSymmetryInfo !=null ) updateSkinSymmetryInfo();
				}
			}
			else
			{
				this.txtSkinSymmetryOffSet.Text = "0.0";
			}
			this.mainForm.Cursor = saveCursor;

		}
		private void btnSkinSymmetryBlackToWhite_Click(object sender, System.EventArgs e)
		{
			if (copyBlackToWhite != null) copyBlackToWhite();
		}
		private void btnSkinSymmetryWhiteToBlack_Click(object sender, System.EventArgs e)
		{
			if (copyWhiteToBlack  !=null) copyWhiteToBlack();
		}


		private void rdbSkinSymmetry_CheckedChanged(object sender, System.EventArgs e)
		{
            // CheckedChanged fires on both the button being unchecked and the one being checked.
            // Only the focused one, the one the user clicked, goes on, so a user's change gives
            // one update, and changes made in code without focus give none.
            if (((RadioButton)sender).Focused)
            {
                Cursor saveCursor = this.mainForm.Cursor;
                this.mainForm.Cursor = Cursors.WaitCursor;

                if (updateSkinSymmetryInfo != null) updateSkinSymmetryInfo();

                this.mainForm.Cursor = saveCursor;
            }


		}

		private void txtSkinSymmetryOffSet_KeyDown(object sender, KeyPressEventArgs e)
		{
			// Every key press in the offset box goes through this shared helper before it reaches
			// the text.
			LanlaNor.My3DUtil.HandleKeyInputForSingledotDigitTextBox((TextBox)sender, e, 4, 4, true);
		}


		private void nudSkinSymmetryThreshold_ValueChanged(object sender, EventArgs e)
		{
		}
	}
}
