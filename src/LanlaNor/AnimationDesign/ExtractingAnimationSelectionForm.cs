/*
 * Shows a dialog listing animation names beside their periods, so the user can pick one and set a
 * length in time-scaler readings. Picking a row presets that length to the period times ten,
 * rounded. Load selects the first row, which runs that preset before the user acts. OK only sets
 * the dialog result, and the caller then reads SelectedIndex and MaxScale.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace LanlaNor.AnimationDesign
{
	public class ExtractingAnimationSelectionForm : FrontOperationForm
	{
		private System.Windows.Forms.ColumnHeader columnHeader8;

		protected System.Windows.Forms.ListView listViewAnimationNames;

		private System.Windows.Forms.Button btnOk;

		private System.Windows.Forms.ColumnHeader columnHeader1;

		private System.Windows.Forms.Label label1;

		private System.Windows.Forms.NumericUpDown nudMaxScale;

		private System.Windows.Forms.Label label2;

		private System.ComponentModel.Container components;

		/// <summary>
		/// MultiSelect is off, so at most one row is selected; -1 means none.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				if (listViewAnimationNames.SelectedItems.Count > 0)
				{
					return listViewAnimationNames.SelectedItems[0].Index;
				}
				return -1;
			}
		}

		public int MaxScale
		{
			get
			{
				return (int)nudMaxScale.Value;
			}
		}

		public ExtractingAnimationSelectionForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// animtionPeriods is read at the same index as animationNames, so it needs at least as
		/// many entries, each a boxed double; a null name list leaves the view empty.
		/// </summary>
		public ExtractingAnimationSelectionForm(ArrayList animationNames, ArrayList animtionPeriods, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
			: base(graphicWindow, parentForm)
		{
			InitializeComponent();
			if (animationNames != null)
			{
				for (int i = 0; i < animationNames.Count; i++)
				{
					ListViewItem listViewItem = new ListViewItem((string)animationNames[i]);
					listViewItem.SubItems.Add(((double)animtionPeriods[i]).ToString("f6"));
					listViewAnimationNames.Items.Add(listViewItem);
				}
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

		private void InitializeComponent()
		{
            this.listViewAnimationNames = new System.Windows.Forms.ListView();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.btnOk = new System.Windows.Forms.Button();
            this.nudMaxScale = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxScale)).BeginInit();
            this.SuspendLayout();
            // 
            // listViewAnimationNames
            // 
            this.listViewAnimationNames.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader8,
            this.columnHeader1});
            this.listViewAnimationNames.FullRowSelect = true;
            this.listViewAnimationNames.GridLines = true;
            this.listViewAnimationNames.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewAnimationNames.HideSelection = false;
            this.listViewAnimationNames.LabelEdit = true;
            this.listViewAnimationNames.Location = new System.Drawing.Point(8, 8);
            this.listViewAnimationNames.MultiSelect = false;
            this.listViewAnimationNames.Name = "listViewAnimationNames";
            this.listViewAnimationNames.Size = new System.Drawing.Size(384, 192);
            this.listViewAnimationNames.TabIndex = 36;
            this.listViewAnimationNames.View = System.Windows.Forms.View.Details;
            this.listViewAnimationNames.SelectedIndexChanged += new System.EventHandler(this.listViewAnimationNames_SelectedIndexChanged);
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Animation Name";
            this.columnHeader8.Width = 205;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Animation Period ( seconds )";
            this.columnHeader1.Width = 149;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(304, 216);
            this.btnOk.Name = "btnOk";
            this.btnOk.TabIndex = 37;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // nudMaxScale
            // 
            this.nudMaxScale.Location = new System.Drawing.Point(184, 216);
            this.nudMaxScale.Maximum = new decimal(new int[] {
            233,
            0,
            0,
            0});
            this.nudMaxScale.Name = "nudMaxScale";
            this.nudMaxScale.Size = new System.Drawing.Size(56, 20);
            this.nudMaxScale.TabIndex = 38;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(24, 208);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(152, 16);
            this.label1.TabIndex = 39;
            this.label1.Text = "Selected animation length";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(48, 224);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 16);
            this.label2.TabIndex = 40;
            this.label2.Text = "( time scaler readings )";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ExtractingAnimationSelectionForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(402, 248);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nudMaxScale);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.listViewAnimationNames);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExtractingAnimationSelectionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Extracting Animation Selection Form";
            this.Load += new System.EventHandler(this.ExtractingAnimationSelectionForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxScale)).EndInit();
            this.ResumeLayout(false);
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			base.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void listViewAnimationNames_SelectedIndexChanged(object sender, EventArgs e)
		{
			nudMaxScale.Value = 0;
			try
			{
				if (listViewAnimationNames.SelectedItems.Count > 0)
				{
					// The period text was written with "f6"; 2.35 gives 23.5 + 0.5 = 24.0, cast to
					// 24. Any exception is swallowed.
					My3DUtil.SetNudControlValue((float)(int)((double.Parse(listViewAnimationNames.Items[listViewAnimationNames.SelectedItems[0].Index].SubItems[1].Text) * 10.0) + 0.5), nudMaxScale);
				}
			}
			catch
			{
			}
		}

		private void ExtractingAnimationSelectionForm_Load(object sender, EventArgs e)
		{
			if (listViewAnimationNames.Items.Count > 0)
			{
				// Selecting here raises SelectedIndexChanged, which presets nudMaxScale.
				listViewAnimationNames.Items[0].Selected = true;
			}
		}
	}
}
