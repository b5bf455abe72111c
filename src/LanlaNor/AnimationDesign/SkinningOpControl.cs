/*
 * A skin-weight panel holding a list of skin bones, a weight box limited to 0 to 1, and buttons
 * for hide, add, remove, reset, clear, copy, paste, weight table, exclude and symmetry. Each user
 * action becomes a call through a public delegate field that the owning form assigns; an
 * unassigned field makes that action do nothing. The owner fills lbxSkinBones with bone name
 * strings, and the handlers that need a bone read the selected name, so they do nothing without a
 * selection. Weight edits are forwarded while the box has focus, and once more on leaving it if
 * the value moved since the last send.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public class SkinningOpControl : UserControl
	{
		/// <summary>
		/// Each delegate field below is a callback slot for the owning form, and every handler
		/// tests its slot for null before calling it.
		/// </summary>
		public delegate void      HideSkin();
		public HideSkin           hideSkin;
		
		public delegate void      UnhideSkin();
		public UnhideSkin         unhideSkin;

		public delegate void      RemoveBone();
		public RemoveBone         removeBone;

		public delegate void      AddBone();
		public AddBone            addBone;

		public delegate void      ResetSkinInfo(string boneName);
		public ResetSkinInfo      resetSkinInfo;

		public delegate void      ResetSkinInfoAll(ArrayList boneNames);
		public ResetSkinInfoAll   resetSkinInfoAll;

		public delegate void      ClearSkinInfo();
		public ClearSkinInfo      clearSkinInfo;

		public delegate void      PasteSkinInfo();
		public PasteSkinInfo      pasteSkinInfo;

		public delegate void      CopySkinInfo();
		public CopySkinInfo       copySkinInfo;

		public delegate void      ShowWeightTable();
		public ShowWeightTable    showWeightTable;

		public delegate void      ExcludeBlendVerts();
		public ExcludeBlendVerts  excludeBlendVerts;

		public delegate void      OnSelectedBoneChanged();
		public OnSelectedBoneChanged onSelectedBoneChanged;

		public delegate void      SetSkinWeightToSelectedVertices(float weight, string boneName);
		public SetSkinWeightToSelectedVertices   setSkinWeightToSelectedVertices;

		public delegate void      EnterSkinSymmetryOperation();
		public EnterSkinSymmetryOperation enterSkinSymmetryOperation;
		
		private AnimationDesignForm mainForm;
		private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }

		/// <summary>
		/// Write-only property that switches just the Copy button; Copy and Paste both start
		/// disabled.
		/// </summary>
		public bool CopyButtonEnabled { set { btnVertexSkinCopy.Enabled = value; } }

		/// <summary>
		/// Holds the weight as it was when the box gained focus or last forwarded a change.
		/// LostFocus compares against it so an unchanged weight isn't sent again.
		/// </summary>
		private decimal skinBlendWeightValSave;
		
		public GroupBox gbxSkinInfo;
		public Button btnHideSkinTemperary2;
		public Button btnSkinSymmetry;
		private Label label8;
		public Button btnRemoveSkinBone;
		public Button btnAddBone;
		public Button btnResetAllSkinInfo;
		public Button btnResetSkinInfo;
		public Button btnClearSkinInfo;
		public Button btnVertexSkinCopy;
		public Button btnVertexSkinPast;
		public Button btnSkinWeightTable;
		public Button btnExcludeBlendVerts;
		public NumericUpDown nudVetexBlendWeight;
		public ListBox lbxSkinBones;
		private IContainer components;

		public SkinningOpControl(AnimationDesignForm mainForm)
		{
			InitializeComponent();

			this.mainForm = mainForm;
			mainForm.SetShiftFocusControl(this);

			Visible = false;

			btnHideSkinTemperary2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnHideSkinTemperary_MouseDown);
			btnHideSkinTemperary2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnHideSkinTemperary_MouseUp);
			lbxSkinBones.SelectedIndexChanged += new System.EventHandler(this.lbxSkinBones_SelectedIndexChanged);
			nudVetexBlendWeight.ValueChanged += new System.EventHandler(this.nudVetexBlendWeight_ValueChanged);
			nudVetexBlendWeight.GotFocus += new System.EventHandler(this.nudVetexBlendWeight_GotFocus);
			nudVetexBlendWeight.LostFocus += new System.EventHandler(this.nudVetexBlendWeight_LostFocus);
			nudVetexBlendWeight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.nudVetexBlendWeight_MouseDown);
			btnExcludeBlendVerts.Click += new System.EventHandler(this.btnExcludeBlendVerts_Click);
			btnSkinWeightTable.Click += new System.EventHandler(this.btnSkinWeightTable_Click);
			btnVertexSkinCopy.Click += new System.EventHandler(this.btnVertexSkinCopy_Click);
			btnVertexSkinPast.Click += new System.EventHandler(this.btnVertexSkinPast_Click);
			btnClearSkinInfo.Click += new System.EventHandler(this.btnClearSkinInfo_Click);
			btnResetAllSkinInfo.Click += new System.EventHandler(this.btnResetAllSkinInfo_Click);
			btnResetSkinInfo.Click += new System.EventHandler(this.btnResetSkinInfo_Click);
			btnAddBone.Click += new System.EventHandler(this.btnAddBone_Click);
			btnRemoveSkinBone.Click += new System.EventHandler(this.btnRemoveSkinBone_Click);
			btnSkinSymmetry.Click += new System.EventHandler(this.btnSkinSymmetry_Click);
		}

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
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.gbxSkinInfo = new System.Windows.Forms.GroupBox();
			this.btnHideSkinTemperary2 = new System.Windows.Forms.Button();
			this.btnSkinSymmetry = new System.Windows.Forms.Button();
			this.label8 = new System.Windows.Forms.Label();
			this.btnRemoveSkinBone = new System.Windows.Forms.Button();
			this.btnAddBone = new System.Windows.Forms.Button();
			this.btnResetAllSkinInfo = new System.Windows.Forms.Button();
			this.btnResetSkinInfo = new System.Windows.Forms.Button();
			this.btnClearSkinInfo = new System.Windows.Forms.Button();
			this.btnVertexSkinCopy = new System.Windows.Forms.Button();
			this.btnVertexSkinPast = new System.Windows.Forms.Button();
			this.btnSkinWeightTable = new System.Windows.Forms.Button();
			this.btnExcludeBlendVerts = new System.Windows.Forms.Button();
			this.nudVetexBlendWeight = new System.Windows.Forms.NumericUpDown();
			this.lbxSkinBones = new System.Windows.Forms.ListBox();
			this.gbxSkinInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudVetexBlendWeight)).BeginInit();
			this.SuspendLayout();
			// 
			// gbxSkinInfo
			// 
			this.gbxSkinInfo.Controls.Add(this.btnHideSkinTemperary2);
			this.gbxSkinInfo.Controls.Add(this.btnSkinSymmetry);
			this.gbxSkinInfo.Controls.Add(this.label8);
			this.gbxSkinInfo.Controls.Add(this.btnRemoveSkinBone);
			this.gbxSkinInfo.Controls.Add(this.btnAddBone);
			this.gbxSkinInfo.Controls.Add(this.btnResetAllSkinInfo);
			this.gbxSkinInfo.Controls.Add(this.btnResetSkinInfo);
			this.gbxSkinInfo.Controls.Add(this.btnClearSkinInfo);
			this.gbxSkinInfo.Controls.Add(this.btnVertexSkinCopy);
			this.gbxSkinInfo.Controls.Add(this.btnVertexSkinPast);
			this.gbxSkinInfo.Controls.Add(this.btnSkinWeightTable);
			this.gbxSkinInfo.Controls.Add(this.btnExcludeBlendVerts);
			this.gbxSkinInfo.Controls.Add(this.nudVetexBlendWeight);
			this.gbxSkinInfo.Controls.Add(this.lbxSkinBones);
			this.gbxSkinInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbxSkinInfo.Location = new System.Drawing.Point(0, 0);
			this.gbxSkinInfo.Name = "gbxSkinInfo";
			this.gbxSkinInfo.Size = new System.Drawing.Size(200, 235);
			this.gbxSkinInfo.TabIndex = 98;
			this.gbxSkinInfo.TabStop = false;
			this.gbxSkinInfo.Text = "Skin info";
			// 
			// btnHideSkinTemperary2
			// 
			this.btnHideSkinTemperary2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnHideSkinTemperary2.Location = new System.Drawing.Point(136, 178);
			this.btnHideSkinTemperary2.Name = "btnHideSkinTemperary2";
			this.btnHideSkinTemperary2.Size = new System.Drawing.Size(59, 20);
			this.btnHideSkinTemperary2.TabIndex = 13;
			this.btnHideSkinTemperary2.Text = "Hide skin";
			// 
			// btnSkinSymmetry
			// 
			this.btnSkinSymmetry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSkinSymmetry.Location = new System.Drawing.Point(116, 207);
			this.btnSkinSymmetry.Name = "btnSkinSymmetry";
			this.btnSkinSymmetry.Size = new System.Drawing.Size(79, 23);
			this.btnSkinSymmetry.TabIndex = 12;
			this.btnSkinSymmetry.Text = "Symmetry";
			// 
			// label8
			// 
			this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label8.Location = new System.Drawing.Point(10, 211);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(40, 16);
			this.label8.TabIndex = 11;
			this.label8.Text = "weight";
			// 
			// btnRemoveSkinBone
			// 
			this.btnRemoveSkinBone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnRemoveSkinBone.Location = new System.Drawing.Point(9, 178);
			this.btnRemoveSkinBone.Name = "btnRemoveSkinBone";
			this.btnRemoveSkinBone.Size = new System.Drawing.Size(56, 20);
			this.btnRemoveSkinBone.TabIndex = 10;
			this.btnRemoveSkinBone.Text = "Remove";
			// 
			// btnAddBone
			// 
			this.btnAddBone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnAddBone.Location = new System.Drawing.Point(68, 178);
			this.btnAddBone.Name = "btnAddBone";
			this.btnAddBone.Size = new System.Drawing.Size(56, 20);
			this.btnAddBone.TabIndex = 9;
			this.btnAddBone.Text = "Add";
			// 
			// btnResetAllSkinInfo
			// 
			this.btnResetAllSkinInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnResetAllSkinInfo.Location = new System.Drawing.Point(136, 125);
			this.btnResetAllSkinInfo.Name = "btnResetAllSkinInfo";
			this.btnResetAllSkinInfo.Size = new System.Drawing.Size(59, 20);
			this.btnResetAllSkinInfo.TabIndex = 8;
			this.btnResetAllSkinInfo.Text = "Reset All";
			// 
			// btnResetSkinInfo
			// 
			this.btnResetSkinInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnResetSkinInfo.Location = new System.Drawing.Point(136, 105);
			this.btnResetSkinInfo.Name = "btnResetSkinInfo";
			this.btnResetSkinInfo.Size = new System.Drawing.Size(59, 20);
			this.btnResetSkinInfo.TabIndex = 7;
			this.btnResetSkinInfo.Text = "Reset";
			// 
			// btnClearSkinInfo
			// 
			this.btnClearSkinInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnClearSkinInfo.Location = new System.Drawing.Point(136, 150);
			this.btnClearSkinInfo.Name = "btnClearSkinInfo";
			this.btnClearSkinInfo.Size = new System.Drawing.Size(59, 20);
			this.btnClearSkinInfo.TabIndex = 6;
			this.btnClearSkinInfo.Text = "Clear";
			// 
			// btnVertexSkinCopy
			// 
			this.btnVertexSkinCopy.Enabled = false;
			this.btnVertexSkinCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnVertexSkinCopy.Location = new System.Drawing.Point(136, 35);
			this.btnVertexSkinCopy.Name = "btnVertexSkinCopy";
			this.btnVertexSkinCopy.Size = new System.Drawing.Size(59, 20);
			this.btnVertexSkinCopy.TabIndex = 5;
			this.btnVertexSkinCopy.Text = "Copy";
			// 
			// btnVertexSkinPast
			// 
			this.btnVertexSkinPast.Enabled = false;
			this.btnVertexSkinPast.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnVertexSkinPast.Location = new System.Drawing.Point(136, 55);
			this.btnVertexSkinPast.Name = "btnVertexSkinPast";
			this.btnVertexSkinPast.Size = new System.Drawing.Size(59, 20);
			this.btnVertexSkinPast.TabIndex = 4;
			this.btnVertexSkinPast.Text = "Paste";
			// 
			// btnSkinWeightTable
			// 
			this.btnSkinWeightTable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSkinWeightTable.Location = new System.Drawing.Point(136, 10);
			this.btnSkinWeightTable.Name = "btnSkinWeightTable";
			this.btnSkinWeightTable.Size = new System.Drawing.Size(59, 20);
			this.btnSkinWeightTable.TabIndex = 3;
			this.btnSkinWeightTable.Text = "Weights";
			// 
			// btnExcludeBlendVerts
			// 
			this.btnExcludeBlendVerts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnExcludeBlendVerts.Location = new System.Drawing.Point(136, 80);
			this.btnExcludeBlendVerts.Name = "btnExcludeBlendVerts";
			this.btnExcludeBlendVerts.Size = new System.Drawing.Size(59, 20);
			this.btnExcludeBlendVerts.TabIndex = 2;
			this.btnExcludeBlendVerts.Text = "Exclude";
			// 
			// nudVetexBlendWeight
			// 
			this.nudVetexBlendWeight.DecimalPlaces = 3;
			this.nudVetexBlendWeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.nudVetexBlendWeight.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.nudVetexBlendWeight.InterceptArrowKeys = false;
			this.nudVetexBlendWeight.Location = new System.Drawing.Point(50, 210);
			this.nudVetexBlendWeight.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudVetexBlendWeight.Name = "nudVetexBlendWeight";
			this.nudVetexBlendWeight.Size = new System.Drawing.Size(56, 20);
			this.nudVetexBlendWeight.TabIndex = 1;
			// 
			// lbxSkinBones
			// 
			this.lbxSkinBones.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbxSkinBones.HorizontalScrollbar = true;
			this.lbxSkinBones.Location = new System.Drawing.Point(5, 16);
			this.lbxSkinBones.Name = "lbxSkinBones";
			this.lbxSkinBones.Size = new System.Drawing.Size(126, 160);
			this.lbxSkinBones.TabIndex = 0;
			// 
			// SkinningOpControl
			// 
			this.Controls.Add(this.gbxSkinInfo);
			this.Name = "SkinningOpControl";
			this.Size = new System.Drawing.Size(199, 235);
			this.gbxSkinInfo.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudVetexBlendWeight)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


		public void DisableCopyPastButtons()
		{
			btnVertexSkinCopy.Enabled = false;
			btnVertexSkinPast.Enabled = false;
		}

		private void btnHideSkinTemperary_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;
			if (unhideSkin != null)
				unhideSkin();
		}

		/// <summary>
		/// A left press calls hideSkin and the matching release calls unhideSkin, so the skin stays
		/// hidden only while the button is held. Other mouse buttons are ignored.
		/// </summary>
		private void btnHideSkinTemperary_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;
			if (hideSkin != null)
				hideSkin();
		}

		private void btnSkinSymmetry_Click(object sender, EventArgs e)
		{
			if (enterSkinSymmetryOperation != null)
				enterSkinSymmetryOperation();
		}

		private void btnRemoveSkinBone_Click(object sender, EventArgs e)
		{
			if (lbxSkinBones.SelectedIndex <= -1)
				return;
			// The index is read before removeBone runs, then reselected against the list as it
			// stands afterwards. Example: with three bones and index 2 removed, two remain; 2
			// exceeds 1, so the first bone is selected. If the list is now empty, nothing is
			// selected.
			int index = lbxSkinBones.SelectedIndex;
			if (removeBone != null)
				removeBone();
			if (index > lbxSkinBones.Items.Count - 1)
				index = 0;
			if (index > -1 && index < lbxSkinBones.Items.Count)
				lbxSkinBones.SelectedIndex = index;
		}

		private void btnAddBone_Click(object sender, EventArgs e)
		{
			if (addBone != null)
				addBone();
		}

		private void btnResetSkinInfo_Click(object sender, EventArgs e)
		{
			// Items are cast to string, so the list must hold bone names as strings. Nothing is
			// sent without a selection.
			if (lbxSkinBones.SelectedIndex > -1 && resetSkinInfo != null)
				resetSkinInfo((string)lbxSkinBones.Items[lbxSkinBones.SelectedIndex]);
		}

        private void btnResetAllSkinInfo_Click(object sender, EventArgs e)
        {
            // Gathers every listed bone name in list order; an empty list sends nothing.
            ArrayList arrayList = new ArrayList();
            if (lbxSkinBones.Items.Count > 0)
            {
                for (int i = 0; i < lbxSkinBones.Items.Count; i++)
                    arrayList.Add((string)lbxSkinBones.Items[i]);
            }

            if (arrayList.Count > 0 && resetSkinInfoAll != null)
                resetSkinInfoAll(arrayList);
        }

        private void btnClearSkinInfo_Click(object sender, EventArgs e)
		{
			if (clearSkinInfo != null)
				clearSkinInfo();
		}

		private void btnVertexSkinPast_Click(object sender, EventArgs e)
		{
			if (pasteSkinInfo != null)
				pasteSkinInfo();
			// Runs even when pasteSkinInfo is unassigned, so both Copy and Paste are turned off
			// after every paste click.
			DisableCopyPastButtons();
		}
		
		private void btnVertexSkinCopy_Click(object sender, EventArgs e)
		{
			if (copySkinInfo != null)
				copySkinInfo();
		}
		
		private void btnSkinWeightTable_Click(object sender, EventArgs e)
		{
			if (showWeightTable != null)
				showWeightTable();
		}
		
		private void btnExcludeBlendVerts_Click(object sender, EventArgs e)
		{
			// The delegate takes no bone name, yet the action still requires a selected bone.
			if (lbxSkinBones.SelectedIndex <= -1)
				return;
			if (excludeBlendVerts != null)
				excludeBlendVerts();
		}

		private void lbxSkinBones_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (onSelectedBoneChanged != null)
				onSelectedBoneChanged();
		}

		private void SetSkinWeightToSelectedVerticesInternal(float weight)
		{
			// Sends the weight as a float together with the selected bone's name; without a
			// selection the weight is dropped.
			if (lbxSkinBones.SelectedIndex > -1 && setSkinWeightToSelectedVertices != null)
				setSkinWeightToSelectedVertices(weight, (string)lbxSkinBones.Items[lbxSkinBones.SelectedIndex]);
		}

		private void nudVetexBlendWeight_ValueChanged(object sender, EventArgs e)
		{
			// Only edits made while focus is inside the box are forwarded. The saved value is
			// updated so that LostFocus won't send the same weight again.
			if (((Control)sender).ContainsFocus)
			{
				skinBlendWeightValSave = nudVetexBlendWeight.Value;
				SetSkinWeightToSelectedVerticesInternal((float)nudVetexBlendWeight.Value);
			}
		}
		
		private void nudVetexBlendWeight_GotFocus(object sender, EventArgs e)
		{
			skinBlendWeightValSave = nudVetexBlendWeight.Value;
		}
		
		private void nudVetexBlendWeight_LostFocus(object sender, EventArgs e)
		{
			// If focus is still inside the box, as when it moves to one of its child controls,
			// nothing is done.
			if (((Control)sender).ContainsFocus)
				return;
			// Reading and reassigning Value makes the control take up any typed text that isn't
			// committed yet, so the comparison below sees it. Example: focus saved 0.5 and the
			// user types 0.75 and tabs away. The value now differs, so 0.75 is sent.
			nudVetexBlendWeight.Value = nudVetexBlendWeight.Value;
			if (nudVetexBlendWeight.Value == skinBlendWeightValSave)
				return;
			SetSkinWeightToSelectedVerticesInternal((float)nudVetexBlendWeight.Value);
		}
		
		private void nudVetexBlendWeight_MouseDown(object sender, MouseEventArgs e)
		{
			// A right click sets the weight to 0. ValueChanged forwards it only if the box holds
			// focus at that moment.
			if (e.Button != MouseButtons.Right)
				return;
			nudVetexBlendWeight.Value = new Decimal(0.0f);
		}           
	}
}
