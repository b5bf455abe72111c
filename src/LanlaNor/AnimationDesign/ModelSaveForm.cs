/*
 * Shows a save dialog for 3D objects, with a tree of studio, project, group, character and mesh
 * folders read through AnimationStorer, plus controls for a save name and old and new thumbnails.
 * The constructor loads the character list data set, and Load fills the tree from it, starting at
 * either a given character ID or the folder path kept by the last closed form. Right-clicking the
 * tree shows a context menu that varies with the node's level. From it the user can rename nodes
 * or add studio, project and group folders, and each change is written to the data set before the
 * tree is updated. The save buttons are virtual no-ops here, so a derived form must supply the
 * actual saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Summary description for SaveForm.
	/// </summary>
	///
	[FrontOperationFormAttribute()]
	public class ModelSaveForm : LanlaNor.FrontOperationForm
	{
		/// <summary>
		/// Static fields shared by every instance of the form: Closed writes the selected node's
		/// path into them, and the next form opened without a character ID reads the root, type and
		/// group parts to preselect that folder.
		/// </summary>
		public static string characterRootNodeTextSave;
		public static string characterTypeNodeTextSave;
		public static string characterGroupNodeTextSave;
		public static string characterNodeTextSave;
		public static string characterMeshNodeTextSave;

		/// <summary>
		/// When true, adding a studio folder first opens a StudioEditWindow to collect studio info
		/// and a link; nothing shown here sets it, so it keeps its default of false.
		/// </summary>
		private bool studioInfoSettingEnabled;

		/// <summary>
		/// Full character list loaded in the constructor; if it is null, Load closes the form
		/// straight away.
		/// </summary>
		protected DataSet dsCharacterList;
		/// <summary>
		/// Filled by reference in PopulateCharacterTreeView and later used to find and rename rows
		/// of CharacterMeshTable.
		/// </summary>
		protected DataSet dsCharacterIndividual;

		private string characterName;

		/// <summary>
		/// -1 means no starting character; any other value makes PopulateTreeViewNodes look up that
		/// character's folder path.
		/// </summary>
		protected int initialCharacterID = -1;

		protected ArrayList characterIDs = new ArrayList();
		protected ArrayList characterNames = new ArrayList();

		/// <summary>
		/// Written only by the TreeViewEnabled setter.
		/// </summary>
		private bool treeViewEnabled = true;

		public ArrayList activationKeys = new ArrayList();

		#region Windows Form Designer generated code
		
		private System.Windows.Forms.GroupBox groupBox1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// Designer pattern: managed components are released only on an explicit Dispose, not
			// from the finalizer path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		protected System.Windows.Forms.Label label4;
		protected System.Windows.Forms.Label label3;
		protected System.Windows.Forms.Label lblObjectCurrentName;
		protected System.Windows.Forms.Label label1;
		protected System.Windows.Forms.PictureBox pbxExisting;
		protected System.Windows.Forms.PictureBox pbxNew;
		protected System.Windows.Forms.TextBox txtName;
		protected System.Windows.Forms.Label lblName;
		protected System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnSavePlus;
		protected System.Windows.Forms.Button btnSaveAll;
		protected System.Windows.Forms.TreeView treeViewCharacter;
		private System.Windows.Forms.ContextMenu TVCharacterCntxtMn;
		private System.Windows.Forms.MenuItem menuItemTVCRename;
		private System.Windows.Forms.MenuItem menuItemTVCSeparatorStudioFolder;
		private System.Windows.Forms.MenuItem menuItemTVCNewStudioFolder;
		private System.Windows.Forms.MenuItem menuItemTVCSeparatorFirstGroup;
		private System.Windows.Forms.MenuItem menuItemTVCNewFirstGroup;
		private System.Windows.Forms.MenuItem menuItemTVCSeparatorSecondGroup;
		private System.Windows.Forms.MenuItem menuItemTVCNewSecondGroup;

		/// <summary>
		/// Parameterless constructor used by the designer; it loads no data, so dsCharacterList
		/// stays null and Load will close the form.
		/// </summary>
		public ModelSaveForm():base()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Stores the starting character and name, loads the character list, attaches the image
		/// list, and wires events through this type's FrontOperationFormAttribute.
		/// </summary>
		public ModelSaveForm(int initialCharacterID, string characterName, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm) : base(graphicWindow, parentForm)
		{
			InitializeComponent();

			this.initialCharacterID = initialCharacterID;
			this.characterName = characterName;

			this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();

			#region Set the imageLists
			treeViewCharacter.ImageList = imageListCharacterList;
			#endregion

			//Set the Events of its Parent Form.
			System.Reflection.MemberInfo info = this.GetType();
			// IsDefined is called with inherit false on the runtime type, so a derived form gets
			// these events only if it declares the attribute itself.
			System.Type attType = typeof(FrontOperationFormAttribute);
			if (info.IsDefined(attType, false))
			{
				FrontOperationFormAttribute atribute =(FrontOperationFormAttribute)info.GetCustomAttributes(attType, false)[0];
				atribute.SetEvents((Form)this);
			}

			AnimationStorer.LimitNameFieldLength(this);
		}

		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnSaveAll = new System.Windows.Forms.Button();
			this.btnSavePlus = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.lblObjectCurrentName = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.pbxExisting = new System.Windows.Forms.PictureBox();
			this.pbxNew = new System.Windows.Forms.PictureBox();
			this.treeViewCharacter = new System.Windows.Forms.TreeView();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.TVCharacterCntxtMn = new System.Windows.Forms.ContextMenu();
			this.menuItemTVCRename = new System.Windows.Forms.MenuItem();
			this.menuItemTVCSeparatorStudioFolder = new System.Windows.Forms.MenuItem();
			this.menuItemTVCNewStudioFolder = new System.Windows.Forms.MenuItem();
			this.menuItemTVCSeparatorFirstGroup = new System.Windows.Forms.MenuItem();
			this.menuItemTVCNewFirstGroup = new System.Windows.Forms.MenuItem();
			this.menuItemTVCSeparatorSecondGroup = new System.Windows.Forms.MenuItem();
			this.menuItemTVCNewSecondGroup = new System.Windows.Forms.MenuItem();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbxExisting)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbxNew)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnSaveAll);
			this.groupBox1.Controls.Add(this.btnSavePlus);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.lblObjectCurrentName);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.pbxExisting);
			this.groupBox1.Controls.Add(this.pbxNew);
			this.groupBox1.Controls.Add(this.treeViewCharacter);
			this.groupBox1.Controls.Add(this.txtName);
			this.groupBox1.Controls.Add(this.lblName);
			this.groupBox1.Controls.Add(this.btnSave);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(11, 9);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(507, 499);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			// 
			// btnSaveAll
			// 
			this.btnSaveAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSaveAll.Location = new System.Drawing.Point(350, 66);
			this.btnSaveAll.Name = "btnSaveAll";
			this.btnSaveAll.Size = new System.Drawing.Size(152, 26);
			this.btnSaveAll.TabIndex = 34;
			this.btnSaveAll.Text = "Save All Objects";
			this.btnSaveAll.Click += new System.EventHandler(this.btnSaveAll_Click);
			// 
			// btnSavePlus
			// 
			this.btnSavePlus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSavePlus.Location = new System.Drawing.Point(455, 30);
			this.btnSavePlus.Name = "btnSavePlus";
			this.btnSavePlus.Size = new System.Drawing.Size(30, 27);
			this.btnSavePlus.TabIndex = 33;
			this.btnSavePlus.Text = "+";
			this.btnSavePlus.Click += new System.EventHandler(this.btnSavePlus_Click);
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label4.Location = new System.Drawing.Point(347, 316);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(120, 19);
			this.label4.TabIndex = 31;
			this.label4.Text = "Current thumbnail";
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new System.Drawing.Point(344, 130);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(120, 19);
			this.label3.TabIndex = 30;
			this.label3.Text = "New thumbnail";
			// 
			// lblObjectCurrentName
			// 
			this.lblObjectCurrentName.BackColor = System.Drawing.Color.Silver;
			this.lblObjectCurrentName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblObjectCurrentName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblObjectCurrentName.Location = new System.Drawing.Point(394, 0);
			this.lblObjectCurrentName.Name = "lblObjectCurrentName";
			this.lblObjectCurrentName.Size = new System.Drawing.Size(273, 23);
			this.lblObjectCurrentName.TabIndex = 29;
			this.lblObjectCurrentName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblObjectCurrentName.Visible = false;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(206, -3);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(137, 26);
			this.label1.TabIndex = 28;
			this.label1.Text = "Object original name";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label1.Visible = false;
			// 
			// pbxExisting
			// 
			this.pbxExisting.BackColor = System.Drawing.SystemColors.ControlDark;
			this.pbxExisting.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pbxExisting.Location = new System.Drawing.Point(340, 339);
			this.pbxExisting.Name = "pbxExisting";
			this.pbxExisting.Size = new System.Drawing.Size(153, 148);
			this.pbxExisting.TabIndex = 27;
			this.pbxExisting.TabStop = false;
			// 
			// pbxNew
			// 
			this.pbxNew.BackColor = System.Drawing.SystemColors.ControlDark;
			this.pbxNew.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pbxNew.Location = new System.Drawing.Point(340, 153);
			this.pbxNew.Name = "pbxNew";
			this.pbxNew.Size = new System.Drawing.Size(153, 148);
			this.pbxNew.TabIndex = 26;
			this.pbxNew.TabStop = false;
			// 
			// treeViewCharacter
			// 
			this.treeViewCharacter.BackColor = System.Drawing.Color.Gainsboro;
			this.treeViewCharacter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.treeViewCharacter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.treeViewCharacter.HideSelection = false;
			this.treeViewCharacter.Location = new System.Drawing.Point(10, 80);
			this.treeViewCharacter.Name = "treeViewCharacter";
			this.treeViewCharacter.Size = new System.Drawing.Size(318, 406);
			this.treeViewCharacter.TabIndex = 0;
			this.treeViewCharacter.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewCharacter_AfterLabelEdit);
			this.treeViewCharacter.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			this.treeViewCharacter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewCharacter_MouseDown);
			// 
			// txtName
			// 
			this.txtName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtName.Location = new System.Drawing.Point(101, 32);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(275, 23);
			this.txtName.TabIndex = 2;
			// 
			// lblName
			// 
			this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblName.Location = new System.Drawing.Point(8, 29);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(76, 26);
			this.lblName.TabIndex = 4;
			this.lblName.Text = "Save as";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnSave
			// 
			this.btnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSave.Location = new System.Drawing.Point(384, 30);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(67, 27);
			this.btnSave.TabIndex = 1;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// TVCharacterCntxtMn
			// 
			this.TVCharacterCntxtMn.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemTVCRename,
            this.menuItemTVCSeparatorStudioFolder,
            this.menuItemTVCNewStudioFolder,
            this.menuItemTVCSeparatorFirstGroup,
            this.menuItemTVCNewFirstGroup,
            this.menuItemTVCSeparatorSecondGroup,
            this.menuItemTVCNewSecondGroup});
			// 
			// menuItemTVCRename
			// 
			this.menuItemTVCRename.Index = 0;
			this.menuItemTVCRename.Text = "Rename";
			this.menuItemTVCRename.Click += new System.EventHandler(this.menuItemTVCRename_Click);
			// 
			// menuItemTVCSeparatorStudioFolder
			// 
			this.menuItemTVCSeparatorStudioFolder.Index = 1;
			this.menuItemTVCSeparatorStudioFolder.Text = "-";
			// 
			// menuItemTVCNewStudioFolder
			// 
			this.menuItemTVCNewStudioFolder.Index = 2;
			this.menuItemTVCNewStudioFolder.Text = "New studio folder";
			this.menuItemTVCNewStudioFolder.Click += new System.EventHandler(this.menuItemTVCNewStudioFolder_Click);
			// 
			// menuItemTVCSeparatorFirstGroup
			// 
			this.menuItemTVCSeparatorFirstGroup.Index = 3;
			this.menuItemTVCSeparatorFirstGroup.Text = "-";
			// 
			// menuItemTVCNewFirstGroup
			// 
			this.menuItemTVCNewFirstGroup.Index = 4;
			this.menuItemTVCNewFirstGroup.Text = "New project folder";
			this.menuItemTVCNewFirstGroup.Click += new System.EventHandler(this.menuItemTVCNewFirstGroup_Click);
			// 
			// menuItemTVCSeparatorSecondGroup
			// 
			this.menuItemTVCSeparatorSecondGroup.Index = 5;
			this.menuItemTVCSeparatorSecondGroup.Text = "-";
			// 
			// menuItemTVCNewSecondGroup
			// 
			this.menuItemTVCNewSecondGroup.Index = 6;
			this.menuItemTVCNewSecondGroup.Text = "New group folder";
			this.menuItemTVCNewSecondGroup.Click += new System.EventHandler(this.menuItemTVCNewSecondGroup_Click);
			// 
			// ModelSaveForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.ClientSize = new System.Drawing.Size(529, 518);
			this.Controls.Add(this.groupBox1);
			this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(27)))), ((int)(((byte)(27)))));
			this.Name = "ModelSaveForm";
			this.Text = "Save Object Form";
			this.Closed += new System.EventHandler(this.ModelSaveForm_Closed);
			this.Load += new System.EventHandler(this.ModelSaveForm_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ModelSaveForm_KeyDown);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbxExisting)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbxNew)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// A missing character list closes the form before the tree is filled; the name box is set
		/// in both cases.
		/// </summary>
		private void ModelSaveForm_Load(object sender, EventArgs e)
		{
			if (dsCharacterList != null)
			{
				PopulateTreeViewNodes();
			}
			else
			{
				Close();
			}

			txtName.Text = characterName;
		}

		/// <summary>
		/// Works out the studio, project, group and entry names to preselect, then lets
		/// BaseExplorerOperation rebuild the tree and fill dsCharacterIndividual.
		/// </summary>
		private void PopulateTreeViewNodes()
		{
			#region Populate the treeViewMesh nodes
			TreeNode selectedNode = null;

			string studioName = null;
			string projectName = null;
			string groupName = null;
			string entryName = null;

			// Scans every row of CharacterTable, so if several rows share the ID the last one
			// wins; if none match, all four names stay null.
			if (initialCharacterID != -1)
			{
				foreach (DataRow dr in this.dsCharacterList.Tables["CharacterTable"].Rows)
				{
					if ((int)dr["ID"] == initialCharacterID)
					{
						studioName = (string)dr["StudioName"];
						projectName = (string)dr["ProjectName"];
						groupName = (string)dr["GroupName"];
						entryName = (string)dr["Name"];
					}
				}
			}
			else
			{
				// Without a starting ID, the path saved by this form takes priority when its root
				// text is set; otherwise the explorer form's saved path is used, and entryName
				// stays null.
				if (ModelSaveForm.characterRootNodeTextSave != null)
				{
					studioName = ModelSaveForm.characterRootNodeTextSave;
					projectName = ModelSaveForm.characterTypeNodeTextSave;
					groupName = ModelSaveForm.characterGroupNodeTextSave;
				}
				else
				{
					studioName = ModelExplorerForm.characterRootNodeTextSave;
					projectName = ModelExplorerForm.characterTypeNodeTextSave;
					groupName = ModelExplorerForm.characterGroupNodeTextSave;
				}
			}

			BaseExplorerOperation.PopulateCharacterTreeView(
				false,
				true,
				true,
				true,
				false,
				false,
				false,
				treeViewCharacter,
				dsCharacterList,
				ref selectedNode,
				ref this.dsCharacterIndividual,
				studioName,
				projectName,
				groupName,
				entryName,
				null);
			#endregion
		}

		/// <summary>
		/// Same as PopulateTreeViewNodes, but the path comes from the caller, including a mesh
		/// name, and the individual data set is cleared first so that the call fills it anew.
		/// </summary>
		private void PopulateTypeAndCharacterTreeNodes(string studioName, string projectName, string groupName, string genericName, string meshName)
		{
			#region Populate the treeViewMesh nodes
			TreeNode selectedNode = null;
			this.dsCharacterIndividual = null;

			BaseExplorerOperation.PopulateCharacterTreeView(
				false,
				true,
				true,
				true,
				false,
				false,
				false,
				treeViewCharacter,
				dsCharacterList,
				ref selectedNode,
				ref this.dsCharacterIndividual,
				studioName,
				projectName,
				groupName,
				genericName,
				meshName);
			#endregion
		}

		/// <summary>
		/// Write-only; the only visible effect is the tree's background colour.
		/// </summary>
		private bool TreeViewEnabled
		{
			set
			{
				treeViewEnabled = value;
				if (value)
				{
					this.treeViewCharacter.BackColor = Color.WhiteSmoke;
				}
				else
				{
					this.treeViewCharacter.BackColor = Color.Silver;
				}
			}
		}

		private void SelectCurrentMeshNode()
		{
		}

		/// <summary>
		/// Empty hooks for derived forms; the Enter key also goes through btnSave_Click.
		/// </summary>
		protected virtual void btnSave_Click(object sender, EventArgs e)
		{
		}

		protected virtual void btnSavePlus_Click(object sender, EventArgs e)
		{
		}

		protected virtual void btnSaveAll_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Shows the stored thumbnail for the selected character or mesh in pbxExisting, and clears
		/// it for folder nodes.
		/// </summary>
		private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			BaseExplorerOperation.TVCNodeAttribute node = (BaseExplorerOperation.TVCNodeAttribute)this.treeViewCharacter.SelectedNode;
			int generatedCharacterID = -1;
			int characterID = -1;

			// A character node puts its text in the save-name box; a mesh node uses its parent
			// character's ID together with its own mesh ID.
			if (node.isCharacterNode)
			{
				generatedCharacterID = node.characterID;
				characterID = 100;

				this.txtName.Text = node.Text;
			}
			else if (node.isMeshNode)
			{
				generatedCharacterID = node.characterNode.characterID;
				characterID = node.meshID;
			}

			// Both IDs stay -1 for folder nodes, and that leads to the else branch, which clears
			// the picture.
			if (generatedCharacterID != -1 && characterID != -1)
			{
				Image bmp = AnimationStorer.GetCharacterThumbneilImage(generatedCharacterID, characterID);
				Image oldImage = this.pbxExisting.Image;
				this.pbxExisting.Image = bmp;
				// The old image is disposed only after it has been replaced, so the PictureBox
				// never paints a disposed image, and it is kept if the storer returned the same
				// instance.
				if (oldImage != null && oldImage != bmp)
				{
					oldImage.Dispose();
				}
			}
			else
			{
				Image oldImage = this.pbxExisting.Image;
				this.pbxExisting.Image = null;
				if (oldImage != null)
				{
					oldImage.Dispose();
				}
			}
		}

		/// <summary>
		/// Remembers the path of the selected tree node when the form is closed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ModelSaveForm_Closed(object sender, EventArgs e)
		{
			// Saves the selected node's path into the static fields that PopulateTreeViewNodes
			// reads the next time the form opens.
			AnimationExplorer.SaveCharacterTreeViewSelectedNodePath(this.treeViewCharacter, ref characterRootNodeTextSave, ref characterTypeNodeTextSave, ref characterGroupNodeTextSave, ref characterNodeTextSave, ref characterMeshNodeTextSave);
		}

		/// <summary>
		/// Reset the Character Name when users edit a node label with a name.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeViewCharacter_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			((TreeView)sender).LabelEdit = false;

			// e.Label is null when the user ends editing without changing the text; then nothing
			// is validated and the edit stands as it is.
			if (e.Label != null)
			{
				// Labels longer than 100 characters or made only of whitespace are rejected
				// without a message.
				if (e.Label.Length > 100)
				{
					e.CancelEdit = true;

					return;
				}
				else if (e.Label.Trim() == string.Empty)
				{
					e.CancelEdit = true;

					return;
				}

				string newCharacterName = e.Label.Trim();

				// The storer's name check comes first; on failure the scene is refreshed before
				// the edit is cancelled.
				if (AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed(newCharacterName, true))
				{
					RefreshScene();

					e.CancelEdit = true;

					return;
				}

				// A second guard that rejects angle brackets and slashes in the trimmed name.
				if (newCharacterName == string.Empty || newCharacterName.IndexOfAny(new char[] { '<', '>', '\\', '/' }) != -1)
				{
					e.CancelEdit = true;

					return;
				}

				// Renaming to the current text is cancelled, so the storer is not called for a
				// no-op.
				if (newCharacterName == e.Node.Text)
				{
					e.CancelEdit = true;

					return;
				}

				BaseExplorerOperation.TVCNodeAttribute node = (BaseExplorerOperation.TVCNodeAttribute)e.Node;

				// Texture and sound containers keep their file extension. For example, if the old
				// and new names end in different extensions, compared without case, the new body
				// is joined to the old extension; an empty new body is rejected.
				if (node.isMeshNode && (node.characterNode.IsTextureContainerObject || node.characterNode.IsSoundContainerObject))
				{
					string extension1;
					string bodyText1;
					AnimationStorer.GetFileBodyAndFileExtensionFromFileName(((TreeNode)node).Text, out bodyText1, out extension1);
					string extension2;
					string bodyText2;
					AnimationStorer.GetFileBodyAndFileExtensionFromFileName(newCharacterName, out bodyText2, out extension2);

					if (bodyText2 == null || bodyText2 == string.Empty)
					{
						e.CancelEdit = true;

						return;
					}
					else
					{
						if (string.Compare(extension2, extension1, true) != 0)
						{
							newCharacterName = bodyText2 + extension1;
						}
					}
				}

				// Child nodes are checked without case against their siblings; root nodes are
				// checked against the StudioTable names with exact, case-sensitive equality.
				if (e.Node.Parent != null)
				{
					TreeNode testingNode;

					foreach (TreeNode node1 in e.Node.Parent.Nodes)
					{
						testingNode = node1;

						if (testingNode != e.Node)
						{
							if (string.Compare(newCharacterName, testingNode.Text, true) == 0)
							{
								// CanRenderAllTime is true only while the message box is shown,
								// and the scene is updated once it closes.
								CanRenderAllTime = true;

								MessageBox.Show("The selected name \"" + newCharacterName + "\" has already been used." +
									"\r\n" + "Please select another name.");

								CanRenderAllTime = false;

								UpdateScene();

								e.CancelEdit = true;

								return;
							}
						}
					}
				}
				else
				{
					bool nameExists = false;
					DataSet dsCharacter = AnimationStorer.GetCharacterListDataSet();

					if (dsCharacter != null)
					{
						foreach (DataRow dr in dsCharacter.Tables["StudioTable"].Rows)
						{
							if ((string)dr["Name"] == newCharacterName)
							{
								nameExists = true;
							}
						}
					}
					else
					{
						// If the character list cannot be read, the name counts as taken, so the
						// rename is refused.
						nameExists = true;
					}

					if (nameExists)
					{
						CanRenderAllTime = true;

						MessageBox.Show("The selected name \"" + newCharacterName + "\" has already been used." +
							"\r\n" + "Please select another name.");

						CanRenderAllTime = false;

						UpdateScene();

						e.CancelEdit = true;

						return;
					}
				}

				
				if (!e.CancelEdit)
				{
					ArrayList otherSelectedNodes = new ArrayList();

					// The node's text still holds the old names at this point, which the storer
					// calls need in order to find the entries; the tree text is changed only
					// afterwards.
					if (node.isRootNode)
					{
						AnimationStorer.RenameStudioEntry(this.dsCharacterList, ((TreeNode)node.rootNode).Text, newCharacterName);
					}
					else if (node.isTypeNode)
					{
						AnimationStorer.RenameProjectEntry(this.dsCharacterList, ((TreeNode)node.rootNode).Text, ((TreeNode)node.typeNode).Text, newCharacterName);
					}
					else if (node.isGroupNode)
					{
						AnimationStorer.RenameGroupEntry(this.dsCharacterList, ((TreeNode)node.rootNode).Text, ((TreeNode)node.typeNode).Text, ((TreeNode)node.groupNode).Text, newCharacterName);
					}
					else if (node.isCharacterNode)
					{
						AnimationStorer.RenameCharacterEntry(this.dsCharacterList, ((TreeNode)node.rootNode).Text, ((TreeNode)node.typeNode).Text, ((TreeNode)node.groupNode).Text, ((TreeNode)node.characterNode).Text, newCharacterName);
					}
					else if (node.isMeshNode)
					{
						// Renames the first mesh row whose Description matches the old node text,
						// then writes the whole individual data set.
						foreach (DataRow dr in this.dsCharacterIndividual.Tables["CharacterMeshTable"].Rows)
						{
							if ((string)dr["Description"] == e.Node.Text)
							{
								dr["Description"] = newCharacterName;

								break;
							}
						}

						AnimationStorer.WriteCharacterIndividualDataSet(this.dsCharacterIndividual);
					}

					// The text is set by hand and the edit is then cancelled, so that the tree
					// shows the adjusted name, which may be trimmed or have its extension
					// restored, rather than the raw typed label.
					e.Node.Text = newCharacterName;

					e.CancelEdit = true;
				}
			}
		}

		/// <summary>
		/// Builds the context menu for each mouse press: the menu is cleared first, so left clicks
		/// and clicks on empty space show none.
		/// </summary>
		private void treeViewCharacter_MouseDown(object sender, MouseEventArgs e)
		{
			((TreeView)sender).ContextMenu = null;

			// While a label is being edited, clicks must not replace the menu or the selection.
			if (((TreeView)sender).SelectedNode != null && ((TreeView)sender).SelectedNode.IsEditing)
			{
				return;
			}

			// In an empty tree, a right click offers only "New studio folder".
			if (((TreeView)sender).Nodes.Count == 0)
			{
				if (e.Button == MouseButtons.Right)
				{
					((TreeView)sender).ContextMenu = this.TVCharacterCntxtMn;

					foreach (System.Windows.Forms.MenuItem item in ((TreeView)sender).ContextMenu.MenuItems)
					{
						item.Visible = false;
						item.Enabled = true;
					}

					this.menuItemTVCNewStudioFolder.Visible = true;
				}

				return;
			}

			// Each right click starts with all items hidden and enabled, then shows those that fit
			// the node's level.
			TreeNode node = treeViewCharacter.GetNodeAt(e.X, e.Y);
			BaseExplorerOperation.TVCNodeAttribute testNode = null;

			if (node != null)
			{
				testNode = (BaseExplorerOperation.TVCNodeAttribute)node;

				if (e.Button == MouseButtons.Right)
				{
					((TreeView)sender).ContextMenu = this.TVCharacterCntxtMn;

					foreach (System.Windows.Forms.MenuItem item in ((TreeView)sender).ContextMenu.MenuItems)
					{
						item.Visible = false;
						item.Enabled = true;
					}

					// Nodes drawn in italics cannot be renamed unless the graphic window is in
					// debug mode.
					if (node.NodeFont != null && node.NodeFont.Style == FontStyle.Italic && !((AbstractGraphicWindow)graphicWindow).Debuging)
					{
						menuItemTVCRename.Enabled = false;
					}

					if (treeViewCharacter.Nodes.Count == 0)
					{
						this.menuItemTVCNewStudioFolder.Visible = true;
					}
					else if (node != null)
					{
						((TreeView)sender).SelectedNode = node;

						// Root nodes offer new studio and project folders, project nodes offer new
						// project and group folders, group nodes offer a new group folder, and
						// character nodes offer rename only; each of these levels can also be
						// renamed.
						if (testNode.isRootNode)
						{
							menuItemTVCRename.Visible = true;

							this.menuItemTVCSeparatorStudioFolder.Visible = true;
							this.menuItemTVCNewStudioFolder.Visible = true;
							this.menuItemTVCSeparatorFirstGroup.Visible = true;
							this.menuItemTVCNewFirstGroup.Visible = true;
						}
						else if (testNode.isTypeNode)
						{
							menuItemTVCRename.Visible = true;

							this.menuItemTVCSeparatorFirstGroup.Visible = true;
							this.menuItemTVCNewFirstGroup.Visible = true;
							this.menuItemTVCSeparatorSecondGroup.Visible = true;
							this.menuItemTVCNewSecondGroup.Visible = true;
						}
						else if (testNode.isGroupNode)
						{
							menuItemTVCRename.Visible = true;

							this.menuItemTVCSeparatorSecondGroup.Visible = true;
							this.menuItemTVCNewSecondGroup.Visible = true;
						}
						else if (testNode.isCharacterNode)
						{
							menuItemTVCRename.Visible = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Label editing is switched on only here, and AfterLabelEdit switches it off again. A node
		/// must already be selected; the add-folder handlers select the new node before calling
		/// this.
		/// </summary>
		private void menuItemTVCRename_Click(object sender, EventArgs e)
		{
			this.treeViewCharacter.LabelEdit = true;
			this.treeViewCharacter.SelectedNode.BeginEdit();
		}

		/// <summary>
		/// Adds a studio with a name that is unique among the StudioTable names, a new GUID as its
		/// reference, and optional info from the edit dialog, then starts renaming it.
		/// </summary>
		private void menuItemTVCNewStudioFolder_Click(object sender, EventArgs e)
		{
			try
			{
				string studioName = "New_Studio";
				ArrayList items = new ArrayList();
				DataSet ds = AnimationStorer.GetCharacterListDataSet();

				// If the character list cannot be read, nothing is added, but the scene is still
				// updated below.
				if (ds != null)
				{
					foreach (DataRow dr in ds.Tables["StudioTable"].Rows)
					{
						items.Add((string)dr["Name"]);
					}

					studioName = My3DUtil.GetUniqueName(items, studioName);

					string studioInfo = string.Empty;
					string studioLink = string.Empty;
					string iDRef = System.Guid.NewGuid().ToString();

					if (this.studioInfoSettingEnabled)
					{
						StudioEditWindow studioEditWindow = new StudioEditWindow(this.graphicWindow, this, null, null, iDRef, studioInfoSettingEnabled);
						this.graphicWindow.ShowDialog(studioEditWindow);

						studioInfo = studioEditWindow.StudioInfo;
						studioLink = studioEditWindow.StudioLink;
					}

					AnimationStorer.AddStudioEntry(this.dsCharacterList, studioName, studioInfo, studioLink, iDRef);

					BaseExplorerOperation.TVCNodeAttribute tvcNode = new BaseExplorerOperation.TVCNodeAttribute(studioName);
					tvcNode.AddTo(this.treeViewCharacter.Nodes);
					this.treeViewCharacter.SelectedNode = tvcNode;
					menuItemTVCRename_Click(null, null);
				}
			}
			catch (Exception ex)
			{
				CanRenderAllTime = true;

				MessageBox.Show("The studio folder could not be added." + "\r\n" + ex.Message);

				CanRenderAllTime = false;
			}

			// Runs after both success and failure, unlike the other add handlers, which update the
			// scene only in their catch blocks.
			UpdateScene();
		}

		/// <summary>
		/// Adds a project under the root of the selected root or project node, with a name unique
		/// among the root's child texts, and then starts renaming it.
		/// </summary>
		private void menuItemTVCNewFirstGroup_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.treeViewCharacter.SelectedNode != null)
				{
					BaseExplorerOperation.TVCNodeAttribute nodeAtt = (BaseExplorerOperation.TVCNodeAttribute)this.treeViewCharacter.SelectedNode;

					if (nodeAtt.isRootNode || nodeAtt.isTypeNode)
					{
						TreeNode rootNode = nodeAtt.rootNode;
						string projectName = "New_Project";
						ArrayList items = new ArrayList();

						foreach (TreeNode node in rootNode.Nodes)
						{
							items.Add(node.Text);
						}

						projectName = My3DUtil.GetUniqueName(items, projectName);
						AnimationStorer.AddProjectEntry(this.dsCharacterList, rootNode.Text, projectName);

						BaseExplorerOperation.TVCNodeAttribute tvcNode = new BaseExplorerOperation.TVCNodeAttribute(projectName);
						tvcNode.AddTo(rootNode.Nodes);
						this.treeViewCharacter.SelectedNode = tvcNode;
						menuItemTVCRename_Click(null, null);
					}
				}
			}
			catch (Exception ex)
			{
				CanRenderAllTime = true;

				MessageBox.Show("The project folder could not be added." + "\r\n" + ex.Message);

				CanRenderAllTime = false;

				UpdateScene();
			}
		}

		/// <summary>
		/// Adds a group under the selected node's project node and then starts renaming it.
		/// </summary>
		private void menuItemTVCNewSecondGroup_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.treeViewCharacter.SelectedNode != null)
				{
					BaseExplorerOperation.TVCNodeAttribute nodeAtt = (BaseExplorerOperation.TVCNodeAttribute)this.treeViewCharacter.SelectedNode;

					if (nodeAtt.isTypeNode || nodeAtt.isGroupNode)
					{
						TreeNode typeNode = nodeAtt.typeNode;
						string groupName = "New_Group";

						// From a group node, the new name is based on that group's own trimmed
						// text instead of "New_Group", so it is made unique against its siblings.
						if (nodeAtt.isGroupNode)
						{
							groupName = ((TreeNode)nodeAtt).Text.Trim();
						}

						ArrayList items = new ArrayList();

						foreach (TreeNode node in typeNode.Nodes)
						{
							items.Add(node.Text);
						}

						groupName = My3DUtil.GetUniqueName(items, groupName);
						AnimationStorer.AddGroupEntry(this.dsCharacterList, ((TreeNode)nodeAtt.rootNode).Text, typeNode.Text, groupName);

						BaseExplorerOperation.TVCNodeAttribute tvcNode = new BaseExplorerOperation.TVCNodeAttribute(groupName);
						tvcNode.AddTo(typeNode.Nodes);
						this.treeViewCharacter.SelectedNode = tvcNode;
						menuItemTVCRename_Click(null, null);
					}
				}
			}
			catch (Exception ex)
			{
				CanRenderAllTime = true;

				MessageBox.Show("The group folder could not be added." + "\r\n" + ex.Message);

				CanRenderAllTime = false;

				UpdateScene();
			}
		}

		/// <summary>
		/// Saves on Enter and closes the form on Escape.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ModelSaveForm_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter runs the save hook, which does nothing unless a derived form overrides it;
			// Escape closes the form.
			if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
			{
				btnSave_Click(null, null);
			}
			else if (e.KeyCode == Keys.Escape)
			{
				Close();
			}
		}
	}
}
