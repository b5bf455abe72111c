using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using LanlaNor.AnimationPlay;

namespace LanlaNor
{
	/// <summary>
	/// Lists the hidden studio folders and unhides the checked ones. It serves the character
	/// library, where a studio row carries a Hidden flag, and the play-set library, where hidden
	/// studios are rows of HiddenStudioTable; either list is written back when OK is pressed.
	/// </summary>
	public class HiddenStudioFolderForm : FrontOperationForm
	{
		private DataSet dsCharacterList;
		private DataSet dsAnimationPlaySetList;
		private DataTable dtStudioList;
		private AnimationPlaySetExplorer animationPlaySetExplorer;

		#region Controls definitions
		private System.Windows.Forms.Label lblHiddenStudios;
		private System.Windows.Forms.CheckedListBox clbStudios;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructors
		/// <summary>
		/// For the character library: the studios whose StudioTable row is Hidden.
		/// </summary>
		public HiddenStudioFolderForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm, DataSet dsCharacterList)
			: base(graphicWindow, parentForm)
		{
			InitializeComponent();

			this.dsCharacterList = dsCharacterList;
			foreach (DataRow row in dsCharacterList.Tables["StudioTable"].Rows)
			{
				if ((bool)row["Hidden"])
				{
					this.clbStudios.Items.Add((string)row["Name"]);
				}
			}
		}

		/// <summary>
		/// For the play-set library: the studios listed in HiddenStudioTable. The explorer's tree
		/// is rebuilt after studios are unhidden.
		/// </summary>
		public HiddenStudioFolderForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm, DataSet dsAnimationPlaySetList, DataTable dtStudioList, AnimationPlaySetExplorer animationPlaySetExplorer)
			: base(graphicWindow, parentForm)
		{
			InitializeComponent();

			this.dsAnimationPlaySetList = dsAnimationPlaySetList;
			this.dtStudioList = dtStudioList;
			this.animationPlaySetExplorer = animationPlaySetExplorer;
			foreach (DataRow row in dsAnimationPlaySetList.Tables["HiddenStudioTable"].Rows)
			{
				string studioName = CharacterAnimationPlayStorer.FindStudioName(dtStudioList, (string)row["StudioGuid"]);
				if (studioName != null && !this.clbStudios.Items.Contains(studioName))
				{
					this.clbStudios.Items.Add(studioName);
				}
			}
		}
		#endregion

		#region Clean up code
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
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private new void InitializeComponent()
		{
			this.lblHiddenStudios = new System.Windows.Forms.Label();
			this.clbStudios = new System.Windows.Forms.CheckedListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblHiddenStudios
			// 
			this.lblHiddenStudios.Location = new System.Drawing.Point(8, 8);
			this.lblHiddenStudios.Name = "lblHiddenStudios";
			this.lblHiddenStudios.Size = new System.Drawing.Size(272, 16);
			this.lblHiddenStudios.TabIndex = 0;
			this.lblHiddenStudios.Text = "Check the studio folders to unhide:";
			// 
			// clbStudios
			// 
			this.clbStudios.CheckOnClick = true;
			this.clbStudios.Location = new System.Drawing.Point(8, 28);
			this.clbStudios.Name = "clbStudios";
			this.clbStudios.Size = new System.Drawing.Size(272, 199);
			this.clbStudios.Sorted = true;
			this.clbStudios.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(120, 236);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "Unhide";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(205, 236);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// HiddenStudioFolderForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(288, 268);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.clbStudios);
			this.Controls.Add(this.lblHiddenStudios);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HiddenStudioFolderForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Hidden Studio Folders";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Unhides the checked studios and saves the list. Nothing checked closes as Cancel, so the
		/// caller does not rebuild its tree for nothing.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			if (this.clbStudios.CheckedItems.Count == 0)
			{
				this.DialogResult = DialogResult.Cancel;
				return;
			}

			ArrayList studioNames = new ArrayList(this.clbStudios.CheckedItems);
			try
			{
				if (this.dsCharacterList != null)
				{
					foreach (DataRow row in this.dsCharacterList.Tables["StudioTable"].Rows)
					{
						if (studioNames.Contains((string)row["Name"]))
						{
							row["Hidden"] = false;
						}
					}
					AnimationStorer.WriteCharacterListDataSet(this.dsCharacterList);
				}
				else
				{
					ArrayList rowsToDelete = new ArrayList();
					foreach (DataRow row in this.dsAnimationPlaySetList.Tables["HiddenStudioTable"].Rows)
					{
						if (studioNames.Contains(CharacterAnimationPlayStorer.FindStudioName(this.dtStudioList, (string)row["StudioGuid"])))
						{
							rowsToDelete.Add(row);
						}
					}
					foreach (DataRow row in rowsToDelete)
					{
						row.Delete();
					}
					CharacterAnimationPlayStorer.WriteAnimationPlaySetListDataSet(this.dsAnimationPlaySetList);
					if (this.animationPlaySetExplorer != null)
					{
						this.animationPlaySetExplorer.PopulateTreeNode(null, null, null, null);
					}
				}
			}
			catch (Exception)
			{
				MessageBox.Show("Failed to save the studio list.", "Unhide Studio Folders", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
