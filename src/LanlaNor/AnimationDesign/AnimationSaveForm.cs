/*
 * Lets the user choose or create a group and a name for the current animation, then writes that
 * animation to the animation store. The constructor sets actionType once, and that value decides
 * which data sets the form reads and writes. Load fills a three-level tree (type, group,
 * animation) and preselects the node whose row GUID matches the live animation. btnSave_Click
 * resolves the group from the selected node, checks the name and calls SaveNonEngageAction or
 * SaveEngageAction. Both add an ActionTable row, turn the live bone action into an ActionDataSet
 * and write it through AnimationStorer; engaged saves also link each contained character through
 * EngageIDTable and SetTable rows.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Threading;

using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor.FileManagerTwoPointThree;
using ReferenceMatrix = LanlaNor.ReferenceMatrix;
using ReferenceVector3 = LanlaNor.ReferenceVector3;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Form for saving the current animation into the character's or the engage animation collection.
	/// </summary>
	public class AnimationSaveForm : FrontOperationForm
	{
		/// <summary>
		/// Set once in the constructor. It chooses the tree layout, the data set that saves go to
		/// and the TypeName string matched against ActionTable and ActionGroupTable rows.
		/// </summary>
		private BoneAction.Type actionType;
		/// <summary>
		/// The character passed in. Its characterID selects dsCharacter, and its boneAction is what
		/// a non-engaged save writes.
		/// </summary>
		private Character character;
		/// <summary>
		/// Loaded in Load for character.characterID whatever the type. Tree layout, group add and
		/// delete, and saves all read its ActionTable, ActionGroupTable and FrameTable. Changes
		/// stay in memory until a save calls WriteCharacterIndividualDataSet.
		/// </summary>
		private DataSet dsCharacter;
		/// <summary>
		/// Loaded only in Load's engaged branch. LayOutTreeViewEngaged, AddNewGroupEngaged,
		/// SaveEngageAction and the engaged delete path all rely on Load having filled it first.
		/// </summary>
		private DataSet dsEngage;

		/// <summary>
		/// When true, the constructor picks Embeded whatever the number of characters in the
		/// window.
		/// </summary>
		private bool designModeForEmbeded = false;
		/// <summary>
		/// Copied into txtAnimationName as the last step of Load, after tree layout, so it replaces
		/// any name that a preselected action node put into the box.
		/// </summary>
		private string animationName;
		/// <summary>
		/// Written to the SecondsPerTimeScale column of every ActionTable row this form creates.
		/// </summary>
		private float secondsPerScale;

		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Button btnNewGroup;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.TextBox txtAnimationName;
		private System.Windows.Forms.Label lblCharacterName;
		private System.Windows.Forms.Label lblCharacterName2;
		/// <summary>
		/// Disabled until btnNewGroup enables it. AddNewGroup trims its text and checks it, and it
		/// is disabled again after a group is added.
		/// </summary>
		private System.Windows.Forms.TextBox txtGroupName;
		private System.Windows.Forms.Button btnNewGroupAdd;
		private System.Windows.Forms.Button btnDeleteGroup;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ImageList imageListAnimationList;
		private System.Windows.Forms.Button btnSavePlus;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Cleared at the start of each btnSave_Click.
		/// </summary>
		private ArrayList dataSets = new ArrayList();

		/// <summary>
		/// Default constructor, should never be used.
		/// </summary>
		public AnimationSaveForm() 
		{
			// Builds only the controls. Character, animationName and the other fields keep their
			// default values.
			InitializeComponent();
		}
	
		/// <summary>
		/// Construcror to create a new AnimationSaveForm object with defined parameters.
		/// </summary>
		/// <param name="character">The character whose animation is to be saved.</param>
		/// <param name="designModeForEmbeded">Whether the animation is an embeded animation.</param>
		/// <param name="animationName">The initial animation name.</param>
		/// <param name="secondsPerScale">Seconds per time scale of the animation.</param>
		/// <param name="graphicWindow">The graphicWindow object that interacts with the user.</param>
		/// <param name="parentForm">This form belongs to parentForm.</param>
		public AnimationSaveForm(Character character, bool designModeForEmbeded, 
			string animationName, float secondsPerScale, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm) : base(graphicWindow, parentForm){
			

			// Runs before the branch below, which changes label visibility in the engaged case.
			InitializeComponent();

			// These fields are only stored here. Load and the save methods read them later, when
			// the form is shown and when the user clicks.
			this.character = character;
			this.designModeForEmbeded = designModeForEmbeded;
			this.animationName = animationName;
			this.secondsPerScale = secondsPerScale;

			// Character count is read from the containedCharacters of the window given to the base
			// constructor. With none, the form closes and actionType keeps its enum default.
			if(this.graphicWindow.containedCharacters.Count == 0)
			{
				Close();
			}
			else if(this.designModeForEmbeded)
			{
				// The embed flag is tested before the character count, so an embed save with two
				// characters in the window is still saved as Embeded.
				actionType = BoneAction.Type.Embeded;
			}
			else if(this.graphicWindow.containedCharacters.Count == 1)
			{
				// Exactly one character and no embed flag gives a Standard save into that
				// character's own collection.
				actionType = BoneAction.Type.Standard;
			}
			else
			{
				// Two or more characters give an engaged save, which SaveEngageAction writes for
				// every character in the window. Both character labels are therefore kept hidden,
				// and Load only sets lblCharacterName2's text in its non-engaged branch.
				actionType = BoneAction.Type.Engaged;
				lblCharacterName.Visible = false;
				lblCharacterName2.Visible = false;
			}
			// Runs in all branches, including the one that called Close, and is handed the whole
			// form.
			AnimationStorer.LimitNameFieldLength(this);
		}

		/// <summary>
		/// Dispose resources occupied.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only when disposing is true. That is the path
			// reached by Dispose() rather than by finalization.
			if( disposing )
			{
				// The designer container owns imageListAnimationList, so disposing it also
				// releases the tree's images.
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base class disposes the controls and the window handle after the container has
			// been disposed.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnimationSaveForm));
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.imageListAnimationList = new System.Windows.Forms.ImageList(this.components);
			this.btnNewGroup = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.txtAnimationName = new System.Windows.Forms.TextBox();
			this.lblCharacterName = new System.Windows.Forms.Label();
			this.lblCharacterName2 = new System.Windows.Forms.Label();
			this.txtGroupName = new System.Windows.Forms.TextBox();
			this.btnNewGroupAdd = new System.Windows.Forms.Button();
			this.btnDeleteGroup = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnSavePlus = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.BackColor = System.Drawing.Color.Gainsboro;
			this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.treeView1.HideSelection = false;
			this.treeView1.ImageList = this.imageListAnimationList;
			this.treeView1.Location = new System.Drawing.Point(10, 64);
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(304, 344);
			this.treeView1.TabIndex = 2;
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			// 
			// imageListAnimationList
			// 
			this.imageListAnimationList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListAnimationList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListAnimationList.ImageStream")));
			this.imageListAnimationList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// btnNewGroup
			// 
			this.btnNewGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnNewGroup.Location = new System.Drawing.Point(328, 288);
			this.btnNewGroup.Name = "btnNewGroup";
			this.btnNewGroup.TabIndex = 6;
			this.btnNewGroup.Text = "New Group";
			this.btnNewGroup.Click += new System.EventHandler(this.btnNewGroup_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnCancel.Location = new System.Drawing.Point(412, 21);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Visible = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnSave
			// 
			this.btnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSave.Location = new System.Drawing.Point(327, 30);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(72, 23);
			this.btnSave.TabIndex = 3;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 29);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(91, 23);
			this.label1.TabIndex = 1;
			this.label1.Text = "Animation Name";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtAnimationName
			// 
			this.txtAnimationName.Location = new System.Drawing.Point(101, 32);
			this.txtAnimationName.Name = "txtAnimationName";
			this.txtAnimationName.Size = new System.Drawing.Size(213, 20);
			this.txtAnimationName.TabIndex = 0;
			this.txtAnimationName.Text = "";
			// 
			// lblCharacterName
			// 
			this.lblCharacterName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCharacterName.Location = new System.Drawing.Point(10, 20);
			this.lblCharacterName.Name = "lblCharacterName";
			this.lblCharacterName.TabIndex = 7;
			this.lblCharacterName.Text = "Character Name : ";
			this.lblCharacterName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblCharacterName.Visible = false;
			// 
			// lblCharacterName2
			// 
			this.lblCharacterName2.BackColor = System.Drawing.Color.Silver;
			this.lblCharacterName2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblCharacterName2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCharacterName2.Location = new System.Drawing.Point(122, 16);
			this.lblCharacterName2.Name = "lblCharacterName2";
			this.lblCharacterName2.Size = new System.Drawing.Size(272, 32);
			this.lblCharacterName2.TabIndex = 8;
			this.lblCharacterName2.Text = "tertertg";
			this.lblCharacterName2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblCharacterName2.Visible = false;
			// 
			// txtGroupName
			// 
			this.txtGroupName.Enabled = false;
			this.txtGroupName.Location = new System.Drawing.Point(328, 320);
			this.txtGroupName.Name = "txtGroupName";
			this.txtGroupName.Size = new System.Drawing.Size(152, 20);
			this.txtGroupName.TabIndex = 10;
			this.txtGroupName.Text = "";
			// 
			// btnNewGroupAdd
			// 
			this.btnNewGroupAdd.Enabled = false;
			this.btnNewGroupAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnNewGroupAdd.Location = new System.Drawing.Point(328, 344);
			this.btnNewGroupAdd.Name = "btnNewGroupAdd";
			this.btnNewGroupAdd.TabIndex = 11;
			this.btnNewGroupAdd.Text = "Add";
			this.btnNewGroupAdd.Click += new System.EventHandler(this.btnNewGroupAdd_Click);
			// 
			// btnDeleteGroup
			// 
			this.btnDeleteGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnDeleteGroup.Location = new System.Drawing.Point(328, 384);
			this.btnDeleteGroup.Name = "btnDeleteGroup";
			this.btnDeleteGroup.Size = new System.Drawing.Size(144, 23);
			this.btnDeleteGroup.TabIndex = 12;
			this.btnDeleteGroup.Text = "Delete Selected Group";
			this.btnDeleteGroup.Click += new System.EventHandler(this.btnDeleteGroup_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnSavePlus);
			this.groupBox1.Controls.Add(this.btnNewGroup);
			this.groupBox1.Controls.Add(this.treeView1);
			this.groupBox1.Controls.Add(this.btnDeleteGroup);
			this.groupBox1.Controls.Add(this.btnNewGroupAdd);
			this.groupBox1.Controls.Add(this.txtGroupName);
			this.groupBox1.Controls.Add(this.txtAnimationName);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.btnSave);
			this.groupBox1.Location = new System.Drawing.Point(10, 4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(489, 419);
			this.groupBox1.TabIndex = 13;
			this.groupBox1.TabStop = false;
			// 
			// btnSavePlus
			// 
			this.btnSavePlus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSavePlus.Location = new System.Drawing.Point(410, 30);
			this.btnSavePlus.Name = "btnSavePlus";
			this.btnSavePlus.Size = new System.Drawing.Size(25, 23);
			this.btnSavePlus.TabIndex = 13;
			this.btnSavePlus.Text = "+";
			this.btnSavePlus.Click += new System.EventHandler(this.btnSavePlus_Click);
			// 
			// AnimationSaveForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(507, 433);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.lblCharacterName2);
			this.Controls.Add(this.lblCharacterName);
			this.Controls.Add(this.btnCancel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AnimationSaveForm";
			this.Text = "Save Animation Form";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AnimationSaveForm_KeyDown);
			this.Load += new System.EventHandler(this.AnimationSaveForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// Layout tree view, if the two parameters are null or empty string, then the root tree node (the action type node) will be selected.
		/// </summary>
		/// <param name="typeNodeText">Action type node text</param>
		/// <param name="groupNodeText">Action group node text</param>
		/// <param name="actionNodeText">Action node text</param>
		private void LayOutTreeView(string typeNodeText, string groupNodeText, string actionNodeText)
		{
			// Clearing removes every node, along with any earlier expansion and selection. The
			// selection is then rebuilt only from the three texts passed in.
			treeView1.Nodes.Clear();
				
			// Engaged groups and animations come from dsEngage's EngageIDTable. The other types
			// come from dsCharacter's ActionGroupTable and ActionTable.
			if(actionType == BoneAction.Type.Engaged)
			{
					LayOutTreeViewEngaged(typeNodeText, groupNodeText, actionNodeText);
			}
			else
			{
				LayOutTreeViewStandardAndEmbeded(typeNodeText, groupNodeText, actionNodeText);
			}

			// Only string.Empty selects the root; callers here always pass string.Empty rather
			// than null. Because each layout method adds exactly one type node, Nodes[0] is that
			// root. Setting SelectedNode raises AfterSelect, which expands the node.
			if(typeNodeText == string.Empty)
			{
				treeView1.SelectedNode = treeView1.Nodes[0];
			}
			else
			{
				// Type given but no group: the matching type node is selected. The only root is
				// named after actionType, so a different type text leaves nothing selected.
				if(typeNodeText != string.Empty && groupNodeText == string.Empty)
				{
					foreach(TreeNode typeNode in treeView1.Nodes)
					{
						if(typeNode.Text == typeNodeText)
						{
							treeView1.SelectedNode = typeNode;
							return;
						}
					}
				}
				else if(typeNodeText != string.Empty && groupNodeText != string.Empty && actionNodeText == string.Empty)
				{
					// Type and group given, no action: the group node under the matching type is
					// selected. If the group is not there, nothing is selected, and btnSave_Click
					// then asks for a group.
					foreach(TreeNode typeNode in treeView1.Nodes)
					{
						if(typeNode.Text == typeNodeText)
						{
							foreach(TreeNode groupNode in typeNode.Nodes)
							{
								if(groupNode.Text == groupNodeText)
								{
									treeView1.SelectedNode = groupNode;
									return;
								}
							}
						}
					}
				}
				else if(typeNodeText != string.Empty && groupNodeText != string.Empty && actionNodeText != string.Empty)
				{
					// Full path given, for example ("Standard", "Walks", "Run"). If "Run" is under
					// "Walks", that action node is selected. Otherwise the loop below falls back
					// to the "Walks" group node.
					foreach(TreeNode typeNode in treeView1.Nodes)
					{
						if(typeNode.Text == typeNodeText)
						{
							foreach(TreeNode groupNode in typeNode.Nodes)
							{
								if(groupNode.Text == groupNodeText)
								{
									bool found = false;
									// The return inside the loop ends the method on the first
									// action whose text matches. Later nodes with the same text
									// are never reached.
									foreach(TreeNode actionNode in groupNode.Nodes)
									{
										if(actionNode.Text == actionNodeText)
										{
											treeView1.SelectedNode = actionNode;
											found = true;
											return;
										}
									}

									// Reached only when no action node under the group matched, so
									// the group itself is selected instead.
									if(!found)
									{
										treeView1.SelectedNode = groupNode;
										return;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Layout tree view for engage action type, using data sets from engage
		/// </summary>
		/// <param name="typeNodeText">Action type node text</param>
		/// <param name="groupNodeText">Action group node text</param>
		/// <param name="actionNodeText">Action node text</param>
		private void LayOutTreeViewEngaged(string typeNodeText, string groupNodeText, string actionNodeText)
		{
			// The three text parameters are not used here. LayOutTreeView does the selection after
			// this method returns.
			TreeNode engageTypeNode;
	
			// Add an engage type node
			engageTypeNode = new TreeNode(BoneAction.Type.Engaged.ToString());
			// Image indices are fixed by level: 0 for the type root, 1 for groups and 2 for
			// animations. AddNewGroupEngaged uses the same indices.
			engageTypeNode.ImageIndex = 0;
			engageTypeNode.SelectedImageIndex = 0;
			treeView1.Nodes.Add(engageTypeNode);

			// Put all engaged animations under the node
			// Add a TreeNode for each row in the table.
			ArrayList engageGroupNames = new ArrayList();
			// First pass: collect distinct GroupName values in the order rows are met. Rows (A,x),
			// (B,y), (A,z) give groups [A, B], so group order follows the first row of each group.
			foreach (DataRow actionGroupRow in dsEngage.Tables["EngageIDTable"].Rows)
			{
				bool found = false;
				// Linear search of the list gathered so far. Names are compared with ==, so case
				// and trailing spaces make distinct groups.
				foreach(string name in engageGroupNames)
				{
					if(name == (string) actionGroupRow["GroupName"])
					{
						found = true; 
						break;
					}
				}
				if(!found)
				{
					engageGroupNames.Add((string) actionGroupRow["GroupName"]);
				}
			}

			// Add a TreeNode for each item.
			foreach (string name in engageGroupNames)
			{
				// One group node per distinct name. It is added to the root before its children so
				// that the tree order matches the list order.
				TreeNode actionGroupNode = new TreeNode(name);
				actionGroupNode.ImageIndex = 1;
				actionGroupNode.SelectedImageIndex = 1;
				engageTypeNode.Nodes.Add(actionGroupNode);

				// Add data for engage groups
				foreach (DataRow actionGroupRow in dsEngage.Tables["EngageIDTable"].Rows)
				{
					// Second pass over all rows for each group, so cost grows with groups times
					// rows. Unlike the standard layout, rows with the same Name are not merged, so
					// each row gets its own node.
					if((string) actionGroupRow["GroupName"] == name)
					{
						TreeNode engageActionNode = new TreeNode();
						engageActionNode.Text = (string) actionGroupRow["Name"];
						engageActionNode.ImageIndex = 2;
						engageActionNode.SelectedImageIndex = 2;
						actionGroupNode.Nodes.Add(engageActionNode);

						// Intrinsic rows are shown in italics. btnSave_Click later reads that
						// italic NodeFont to refuse an overwrite, so the font style also acts as
						// the protection flag.
						if((bool) actionGroupRow["IsIntrinsic"] == true)
						{
							// A new Font is built per intrinsic node from the tree's family and
							// point size, with only the style changed.
							engageActionNode.NodeFont = new System.Drawing.Font(this.treeView1.Font.FontFamily.Name, treeView1.Font.SizeInPoints,  FontStyle.Italic);
						}
					}
				}
			}
		}

		/// <summary>
		/// Layout tree view for standard or embeded action type, using data sets from characters.
		/// </summary>
		/// <param name="typeNodeText">Action type node text</param>
		/// <param name="groupNodeText">Action group node text</param>
		/// <param name="actionNodeText">Action node text</param>
		private void LayOutTreeViewStandardAndEmbeded(string typeNodeText, string groupNodeText, string actionNodeText)
		{
			// Locals for the two character tables, looked up once below rather than per row.
			DataTable actionBaseTable;
			DataTable actionGroupTable;
			
			// create new TreeNode objects
			if(this.actionType == BoneAction.Type.Embeded)
			{
				// Exactly one type node is created, named after actionType. LayOutTreeView and the
				// group methods rely on Nodes[0] being that root.
				treeView1.Nodes.Add(BoneAction.Type.Embeded.ToString());
			}
			else if(this.actionType == BoneAction.Type.Standard)
			{
				treeView1.Nodes.Add(BoneAction.Type.Standard.ToString());
			}
			else
			{
				treeView1.Nodes.Add(BoneAction.Type.Engaged.ToString());
			}
			// The root uses image 0, as in the engaged layout.
			treeView1.Nodes[0].ImageIndex = 0;
			treeView1.Nodes[0].SelectedImageIndex = 0;

			// Both tables come from dsCharacter, so this layout needs Load to have set it. A
			// missing table throws into Load's catch.
			actionBaseTable = dsCharacter.Tables["ActionTable"];
			actionGroupTable = dsCharacter.Tables["ActionGroupTable"];
			// Loops over the single root node. Group rows are matched by TypeName, so a group
			// named "Walks" under Embeded does not appear in a Standard tree.
			foreach(TreeNode typeNode in treeView1.Nodes)
			{
				foreach(DataRow actionGroupRow in actionGroupTable.Rows)
				{
					// Only group rows whose TypeName equals the root text become group nodes, in
					// ActionGroupTable row order.
					if((string) actionGroupRow["TypeName"] == typeNode.Text)
					{
						TreeNode groupNode = new TreeNode((string) actionGroupRow["Name"]);
						groupNode.ImageIndex = 1;
						groupNode.SelectedImageIndex = 1;
						typeNode.Nodes.Add(groupNode);
						// put all animations under the node
						// Add a TreeNode for each row in the table.
						foreach (DataRow actionBaseRow in actionBaseTable.Rows)
						{
							// Rows with DBNull GroupName or Name are skipped. An action must also
							// match this group's name and actionType. TypeName is cast without a
							// DBNull check, so a null there throws.
							if((actionBaseRow["GroupName"] != System.DBNull.Value) && 
								(actionBaseRow["Name"] != System.DBNull.Value) && 
								((string) actionGroupRow["Name"] == (string) actionBaseRow["GroupName"]) && 
								(this.actionType.ToString() == (string) actionBaseRow["TypeName"]))
							{
								// Removes duplicates by name within the group. Two rows named
								// "Run" give one node, taken from the first row, so only that
								// row's IsIntrinsic decides the italics.
								bool found = false;
								foreach(TreeNode node in groupNode.Nodes)
								{
									if(node.Text == (string) actionBaseRow["Name"])
									{
										found = true;
									}
								}
								if(!found)
								{
									// Action nodes use image 2, as in the engaged layout.
									TreeNode actionNode = new TreeNode((string) actionBaseRow["Name"]);
									actionNode.ImageIndex = 2;
									actionNode.SelectedImageIndex = 2;
									groupNode.Nodes.Add(actionNode);

									// Italic marks intrinsic animations. btnSave_Click refuses to
									// overwrite them when the typed name equals the selected node.
									if((bool) actionBaseRow["IsIntrinsic"] == true)
									{
										actionNode.NodeFont = new System.Drawing.Font(this.treeView1.Font.FontFamily.Name, treeView1.Font.SizeInPoints,  FontStyle.Italic);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Callback event handler for AnimationSaveForm's Load event.
		/// </summary>
		/// <param name="sender">object that sends this event</param>
		/// <param name="e">Data for the event.</param>
		private void AnimationSaveForm_Load(object sender, System.EventArgs e)
		{
			// An embed save needs framesInAnimation to list at least one bone. Setting
			// DialogResult to Cancel closes a modal form once this handler returns, but the code
			// below still runs first.
			if(this.actionType == BoneAction.Type.Embeded)
			{
				if(character.boneAction.framesInAnimation == null || character.boneAction.framesInAnimation.Length < 1)
				{
					// Each message box in this form is wrapped the same way: CanRenderAllTime is
					// set true before it and false after, and most other places then call
					// UpdateScene.
					this.CanRenderAllTime = true;
					MessageBox.Show("For embeded animations, there must be at least one effective bone.\r" + 
						"Please select the effective bones for this animation.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					this.CanRenderAllTime = false;
					this.DialogResult = DialogResult.Cancel;
				}
			}
			try
			{
				// Loaded for every type. The engaged branch still uses it when the passed
				// character itself carries an engaged animation.
				this.dsCharacter = AnimationStorer.GetCharacterIndividualDataSet(character.characterID);
			
				// The type text is always actionType's name. Group and action stay empty unless a
				// GUID match is found, in which case LayOutTreeView selects only the root.
				string typeNodeText = actionType.ToString();
				string groupNodeText = string.Empty;
				string actionNodeText = string.Empty;

				DataSet aniDataSet = null;
				Character aniCharacter = null;
				// Non-engaged: the character's name is shown, and its own data set is searched for
				// a row of this type whose GUID equals the live animation's GUID.
				if(this.actionType != BoneAction.Type.Engaged)
				{
					this.lblCharacterName2.Text = this.character.characterName;

					aniDataSet = this.dsCharacter;
					aniCharacter = this.character;

					// A null or empty GUID skips the search. The first matching row supplies the
					// group and action names for preselection.
					if(aniCharacter.boneAction.boneActionGuid != null && aniCharacter.boneAction.boneActionGuid != string.Empty)
					{
						foreach (DataRow actionBaseRow in aniDataSet.Tables["ActionTable"].Rows)
						{
							if ((string) actionBaseRow["TypeName"] == typeNodeText && (string) actionBaseRow["GUID"] == aniCharacter.boneAction.boneActionGuid)
							{
								groupNodeText = (string) actionBaseRow["GroupName"];
								actionNodeText = (string) actionBaseRow["Name"];
								break;
							}
						}
					}
				}
				else
				{
					// The only place dsEngage is loaded. All engaged-only methods rely on it.
					this.dsEngage = AnimationStorer.GetEngageActionDataSet();

					// If the passed character already holds an engaged animation, its own
					// ActionTable is searched. Engaged rows carry TypeName "Engaged", which
					// CreateNewActionEntryInCharacterIndividualDataSet forces whenever an engage
					// ID is given.
					if(character.boneAction.type == BoneAction.Type.Engaged)
					{
						aniDataSet = dsCharacter;
						aniCharacter = character;
						
						if(aniCharacter.boneAction.boneActionGuid != null && aniCharacter.boneAction.boneActionGuid != string.Empty)
						{
							foreach (DataRow actionBaseRow in aniDataSet.Tables["ActionTable"].Rows)
							{
								if ((string) actionBaseRow["TypeName"] == typeNodeText && (string) actionBaseRow["GUID"] == aniCharacter.boneAction.boneActionGuid)
								{
									groupNodeText = (string) actionBaseRow["GroupName"];
									actionNodeText = (string) actionBaseRow["Name"];
									break;
								}
							}
						}
					}
					else
					{
						// Otherwise the first contained character whose animation is engaged is
						// used. Its data set is loaded so that the engaged animation it carries
						// can be preselected.
						Character engageCharacter = null;
						foreach(Character ch in this.graphicWindow.containedCharacters)
						{
							if(ch.boneAction.type == BoneAction.Type.Engaged)
							{
								engageCharacter = ch;
								break;
							}
						}
						// With no engaged character in the window, both texts stay empty and only
						// the root is selected.
						if(engageCharacter != null)
						{
							aniDataSet = AnimationStorer.GetCharacterIndividualDataSet(engageCharacter.characterID);
							aniCharacter = engageCharacter;
							if(aniCharacter.boneAction.boneActionGuid != null && aniCharacter.boneAction.boneActionGuid != string.Empty)
							{
								foreach (DataRow actionBaseRow in aniDataSet.Tables["ActionTable"].Rows)
								{
									if ((string) actionBaseRow["TypeName"] == typeNodeText && (string) actionBaseRow["GUID"] == aniCharacter.boneAction.boneActionGuid)
									{
										groupNodeText = (string) actionBaseRow["GroupName"];
										actionNodeText = (string) actionBaseRow["Name"];
										break;
									}
								}
							}
						}
					}
				}
				
				// Lays out the tree and selects the deepest node found for the three texts.
				LayOutTreeView(typeNodeText, groupNodeText, actionNodeText);
			}
			catch{
				try
				{
					LayOutTreeView(actionType.ToString(), string.Empty, string.Empty);
				}
				catch
				{
				}
			}
			// Set last, so the caller's name replaces the one AfterSelect copied from a
			// preselected action node.
			this.txtAnimationName.Text = this.animationName;
		}

		/// <summary>
		/// Create a new entry of the character's datasets using definded parameters for an action to be saved.
		/// </summary>
		/// <param name="ds">character's datasets that the action will be created for.</param>
		/// <param name="theCharacter">The character object that the action belongs to</param>
		/// <param name="groupName">The group name of the action</param>
		/// <param name="actionName">The name of this action</param>
		/// <param name="engageID">The engage id whithin the engage sence that this character participates in for this action.</param>
		/// <param name="actionType">The BoneAction.Type object indicating the action type of this action.</param>
		/// <returns>
		///		If the creation is successfull, then return the new generated action id, thid oject will be inculded in the filename of the action.
		/// </returns>
		private static int CreateNewActionEntryInCharacterIndividualDataSet(DataSet ds, Character theCharacter, string groupName, string actionName, int engageID, string aniGuid,
			BoneAction.Type actionType, float secondsPerScale)
		{
			// Engaged saves need no ActionGroupTable row. Their group names live in dsEngage's
			// EngageIDTable.
			if(actionType != BoneAction.Type.Engaged)
			{
				bool found = false;
				// Makes sure a group row exists for this name and type. A missing one is created
				// with a fresh GUID, so callers of AddAnimationIntoCharacterAnimationCollection
				// need not add the group first.
				foreach(DataRow actionRow in ds.Tables["ActionGroupTable"].Rows)
				{
					if((string) actionRow["Name"] == groupName && (string) actionRow["TypeName"] == actionType.ToString()) 
					{
						found = true;
						break;
					}
				}
				if(!found)
				{
					DataRow tempActionGroupRow = ds.Tables["ActionGroupTable"].NewRow();
					tempActionGroupRow["Name"] = groupName;
					tempActionGroupRow["GUID"] = System.Guid.NewGuid().ToString();
					tempActionGroupRow["TypeName"] = actionType.ToString();
					tempActionGroupRow["IsIntrinsic"] = false;
					ds.Tables["ActionGroupTable"].Rows.Add(tempActionGroupRow);
				}
			}

			DataTable actionTable = ds.Tables["ActionTable"];
			// New ID is the larger of 99 and the highest existing ID, plus one. An empty table
			// gives 100; IDs 100 and 105 give 106. IDs are never reused below the current maximum.
			int tempActionID = 99;
			foreach (DataRow actionRow in actionTable.Rows)
			{
				if(tempActionID < (int) (actionRow["ID"]))
				{
					tempActionID = (int) (actionRow["ID"]);
				}
			}
			tempActionID++;
				
			DataRow tempActionRow = actionTable.NewRow();
			tempActionRow["ID"] = tempActionID; //This Unique ID will be included in the files' name
			tempActionRow["GUID"] = aniGuid;
			tempActionRow["IsIntrinsic"] = false;
			tempActionRow["Name"] = actionName;
			tempActionRow["GroupName"] = groupName;
			// An engageID of -1 marks a non-engaged action. SaveNonEngageAction and
			// AddAnimationIntoCharacterAnimationCollection always pass -1.
			tempActionRow["EngageID"] = engageID;
			tempActionRow["TypeName"] = actionType.ToString();
			// Any real engage ID forces TypeName to Engaged whatever actionType says. Load's GUID
			// search matches on that string.
			if(engageID != -1)
			{
				tempActionRow["TypeName"] = BoneAction.Type.Engaged.ToString();
			}
			// Character name, scale and mesh ID are copied from the live character when the row is
			// made.
			tempActionRow["CharacterName"] = theCharacter.characterName;
			tempActionRow["Scale"] = theCharacter.ActionLevelScale;
			tempActionRow["MeshID"] = theCharacter.meshID;
			// The row value is true only if every FrameAction's first and last step agree. Each
			// FrameAction's own flag is also set here, and CreateNewActionDataSet_New reads it
			// later, so this method must run before that one.
			bool isStartAndEndMatrixTheSame = true;
			foreach(FrameAction tempFrameAction in theCharacter.boneAction.frameActionsHashtable.Values)
			{
				tempFrameAction.isStartAndEndMatrixTheSame = true;
				// steps[0] needs at least one step per frame action. With exactly one step, first
				// and last are the same object, the comparison is skipped and the flag stays true.
				FrameActionStep firstStep = (FrameActionStep) tempFrameAction.steps[0];
				FrameActionStep lastStep = (FrameActionStep) tempFrameAction.steps[tempFrameAction.steps.Count - 1];
				if(firstStep != lastStep)
				{
					BoneActionSettings firstSetting = firstStep.boneActionSettings;
					BoneActionSettings lastSetting = lastStep.boneActionSettings;
					// Matrices and scale vectors are compared with the character's objectRadius as
					// the tolerance argument. A difference in either clears both the per-frame and
					// the row-level flag.
					if(!My3DUtil.IsTwoMatricesIdentical(firstSetting.matrix, lastSetting.matrix, theCharacter.objectRadius)
						|| !My3DUtil.IsTwoVectorsIdentical(firstSetting.vScale, lastSetting.vScale, theCharacter.objectRadius))
					{
						isStartAndEndMatrixTheSame = false;
						tempFrameAction.isStartAndEndMatrixTheSame = false;
					}
				}
			}
			tempActionRow["IsStartAndEndFramesPositionTheSame"] = isStartAndEndMatrixTheSame;

			// Both start true and can only be cleared. Any attached step clears
			// TotalAttachingFree, and any free step clears TotalAttaching. Steps attached then
			// free clear both, while all free leaves only TotalAttachingFree true.
			tempActionRow["TotalAttachingFree"] = true;
			tempActionRow["TotalAttaching"] = true;
			// First and last step flags are read from the ends of positionAction.steps, so the
			// position action needs at least one step.
			tempActionRow["FirstStepAttachingFree"] = ((BoneActionStep)theCharacter.boneAction.positionAction.steps[0]).frameAttachTo == null;
			tempActionRow["LastStepAttachingFree"] = ((BoneActionStep)theCharacter.boneAction.positionAction.steps[theCharacter.boneAction.positionAction.steps.Count - 1]).frameAttachTo == null;
			foreach(BoneActionStep step in theCharacter.boneAction.positionAction.steps)
			{
				if(step.frameAttachTo != null)
				{
					tempActionRow["TotalAttachingFree"] = false;
				}
				if(step.frameAttachTo == null)
				{
					tempActionRow["TotalAttaching"] = false;
				}
			}

			// The longest key time and the caller's seconds-per-scale are stored together in the
			// row.
			tempActionRow["MaxTimeScaleReading"] =  theCharacter.boneAction.maxActionKeyTime;
			tempActionRow["SecondsPerTimeScale"] =  secondsPerScale;
			
			// The row is added only after every column is set. Nothing is written to disk here;
			// the caller does that.
			actionTable.Rows.Add(tempActionRow);
			// The ID returned is the key that the caller uses for the action data set file and for
			// the sound file copy.
			return tempActionID;
		}
		
		private void CreateNewSoundEffectEntryRow(ArrayList effectInfos, DataTable table, int parentID, bool backGround)
		{
		}

		/// <summary>
		/// Copies scalar settings into miscInfo: position frame, eye, sound, shadow, lighting and
		/// constraint flags. Matrices and vectors are split into separate numeric fields, one per
		/// element.
		/// </summary>
		private static void FillActionDataSetMiscData(ActionDataSet actionDataSet, Character theCharacter, BaseGraphicWindow graphicWindow, BoneAction.Type actionType)
		{
			// Without a position frame, the root frame's name is stored instead.
			actionDataSet.miscInfo.PositionFrameName = theCharacter.boneAction.positionFrame != null ? theCharacter.boneAction.positionFrame.Name : theCharacter.frameRoot.Name;
							
			// The main and second direction vectors are stored as separate X, Y and Z fields.
			actionDataSet.miscInfo.PositionFrameDirMainX = theCharacter.boneAction.positionFrameDirectionMain.X;
			actionDataSet.miscInfo.PositionFrameDirMainY = theCharacter.boneAction.positionFrameDirectionMain.Y;
			actionDataSet.miscInfo.PositionFrameDirMainZ = theCharacter.boneAction.positionFrameDirectionMain.Z;

			actionDataSet.miscInfo.PositionFrameDirSecondX = theCharacter.boneAction.positionFrameDirectionSecond.X;
			actionDataSet.miscInfo.PositionFrameDirSecondY = theCharacter.boneAction.positionFrameDirectionSecond.Y;
			actionDataSet.miscInfo.PositionFrameDirSecondZ = theCharacter.boneAction.positionFrameDirectionSecond.Z;

			// The first step's combine matrix is stored element by element, M11 to M44 in row
			// order. The three matrices below use the same layout.
			actionDataSet.miscInfo.PosFrameFirstStepCombineMatrixM11 = theCharacter.boneAction.positionFrameFirstStepCombineMatrix.M11;
			actionDataSet.miscInfo.PosFrameFirstStepCombineMatrixM12 = theCharacter.boneAction.positionFrameFirstStepCombineMatrix.M12;
			actionDataSet.miscInfo.PosFrameFirstStepCombineMatrixM13 = theCharacter.boneAction.positionFrameFirstStepCombineMatrix.M13;
			actionDataSet.miscInfo.PosFrameFirstStepCombineMatrixM14 = theCharacter.boneAction.positionFrameFirstStepCombineMatrix.M14;
			actionDataSet.miscInfo.PosFrameFirstStepCombineMatrixM21 = theCharacter.boneAction.positionFrameFirstStepCombineMatrix.M21;
			actionDataSet.miscInfo.PosFrameFirstStepCombineMatrixM22 = theCharacter.boneAction.positionFrameFirstStepCombineMatrix.M22;
			actionDataSet.miscInfo.PosFrameFirstStepCombineMatrixM23 = theCharacter.boneAction.positionFrameFirstStepCombineMatrix.M23;
			actionDataSet.miscInfo.PosFrameFirstStepCombineMatrixM24 = theCharacter.boneAction.positionFrameFirstStepCombineMatrix.M24;
			actionDataSet.miscInfo.PosFrameFirstStepCombineMatrixM31 = theCharacter.boneAction.positionFrameFirstStepCombineMatrix.M31;
			actionDataSet.miscInfo.PosFrameFirstStepCombineMatrixM32 = theCharacter.boneAction.positionFrameFirstStepCombineMatrix.M32;
			actionDataSet.miscInfo.PosFrameFirstStepCombineMatrixM33 = theCharacter.boneAction.positionFrameFirstStepCombineMatrix.M33;
			actionDataSet.miscInfo.PosFrameFirstStepCombineMatrixM34 = theCharacter.boneAction.positionFrameFirstStepCombineMatrix.M34;
			actionDataSet.miscInfo.PosFrameFirstStepCombineMatrixM41 = theCharacter.boneAction.positionFrameFirstStepCombineMatrix.M41;
			actionDataSet.miscInfo.PosFrameFirstStepCombineMatrixM42 = theCharacter.boneAction.positionFrameFirstStepCombineMatrix.M42;
			actionDataSet.miscInfo.PosFrameFirstStepCombineMatrixM43 = theCharacter.boneAction.positionFrameFirstStepCombineMatrix.M43;
			actionDataSet.miscInfo.PosFrameFirstStepCombineMatrixM44 = theCharacter.boneAction.positionFrameFirstStepCombineMatrix.M44;

			actionDataSet.miscInfo.PosFrameFirstStepCombineToBaseMatrixM11 = theCharacter.boneAction.positionFrameFirstStepCombineToBaseMatrix.M11;
			actionDataSet.miscInfo.PosFrameFirstStepCombineToBaseMatrixM12 = theCharacter.boneAction.positionFrameFirstStepCombineToBaseMatrix.M12;
			actionDataSet.miscInfo.PosFrameFirstStepCombineToBaseMatrixM13 = theCharacter.boneAction.positionFrameFirstStepCombineToBaseMatrix.M13;
			actionDataSet.miscInfo.PosFrameFirstStepCombineToBaseMatrixM14 = theCharacter.boneAction.positionFrameFirstStepCombineToBaseMatrix.M14;
			actionDataSet.miscInfo.PosFrameFirstStepCombineToBaseMatrixM21 = theCharacter.boneAction.positionFrameFirstStepCombineToBaseMatrix.M21;
			actionDataSet.miscInfo.PosFrameFirstStepCombineToBaseMatrixM22 = theCharacter.boneAction.positionFrameFirstStepCombineToBaseMatrix.M22;
			actionDataSet.miscInfo.PosFrameFirstStepCombineToBaseMatrixM23 = theCharacter.boneAction.positionFrameFirstStepCombineToBaseMatrix.M23;
			actionDataSet.miscInfo.PosFrameFirstStepCombineToBaseMatrixM24 = theCharacter.boneAction.positionFrameFirstStepCombineToBaseMatrix.M24;
			actionDataSet.miscInfo.PosFrameFirstStepCombineToBaseMatrixM31 = theCharacter.boneAction.positionFrameFirstStepCombineToBaseMatrix.M31;
			actionDataSet.miscInfo.PosFrameFirstStepCombineToBaseMatrixM32 = theCharacter.boneAction.positionFrameFirstStepCombineToBaseMatrix.M32;
			actionDataSet.miscInfo.PosFrameFirstStepCombineToBaseMatrixM33 = theCharacter.boneAction.positionFrameFirstStepCombineToBaseMatrix.M33;
			actionDataSet.miscInfo.PosFrameFirstStepCombineToBaseMatrixM34 = theCharacter.boneAction.positionFrameFirstStepCombineToBaseMatrix.M34;
			actionDataSet.miscInfo.PosFrameFirstStepCombineToBaseMatrixM41 = theCharacter.boneAction.positionFrameFirstStepCombineToBaseMatrix.M41;
			actionDataSet.miscInfo.PosFrameFirstStepCombineToBaseMatrixM42 = theCharacter.boneAction.positionFrameFirstStepCombineToBaseMatrix.M42;
			actionDataSet.miscInfo.PosFrameFirstStepCombineToBaseMatrixM43 = theCharacter.boneAction.positionFrameFirstStepCombineToBaseMatrix.M43;
			actionDataSet.miscInfo.PosFrameFirstStepCombineToBaseMatrixM44 = theCharacter.boneAction.positionFrameFirstStepCombineToBaseMatrix.M44;
			
			// Ground height of the position frame at the first step. The last-step matrices and
			// height follow below in the same layout.
			actionDataSet.miscInfo.PositionFrameFirstStepToGroundHeight = theCharacter.boneAction.positionFrameFirstStepToGroundHeight;

			actionDataSet.miscInfo.PosFrameLastStepCombineMatrixM11 = theCharacter.boneAction.positionFrameLastStepCombineMatrix.M11;
			actionDataSet.miscInfo.PosFrameLastStepCombineMatrixM12 = theCharacter.boneAction.positionFrameLastStepCombineMatrix.M12;
			actionDataSet.miscInfo.PosFrameLastStepCombineMatrixM13 = theCharacter.boneAction.positionFrameLastStepCombineMatrix.M13;
			actionDataSet.miscInfo.PosFrameLastStepCombineMatrixM14 = theCharacter.boneAction.positionFrameLastStepCombineMatrix.M14;
			actionDataSet.miscInfo.PosFrameLastStepCombineMatrixM21 = theCharacter.boneAction.positionFrameLastStepCombineMatrix.M21;
			actionDataSet.miscInfo.PosFrameLastStepCombineMatrixM22 = theCharacter.boneAction.positionFrameLastStepCombineMatrix.M22;
			actionDataSet.miscInfo.PosFrameLastStepCombineMatrixM23 = theCharacter.boneAction.positionFrameLastStepCombineMatrix.M23;
			actionDataSet.miscInfo.PosFrameLastStepCombineMatrixM24 = theCharacter.boneAction.positionFrameLastStepCombineMatrix.M24;
			actionDataSet.miscInfo.PosFrameLastStepCombineMatrixM31 = theCharacter.boneAction.positionFrameLastStepCombineMatrix.M31;
			actionDataSet.miscInfo.PosFrameLastStepCombineMatrixM32 = theCharacter.boneAction.positionFrameLastStepCombineMatrix.M32;
			actionDataSet.miscInfo.PosFrameLastStepCombineMatrixM33 = theCharacter.boneAction.positionFrameLastStepCombineMatrix.M33;
			actionDataSet.miscInfo.PosFrameLastStepCombineMatrixM34 = theCharacter.boneAction.positionFrameLastStepCombineMatrix.M34;
			actionDataSet.miscInfo.PosFrameLastStepCombineMatrixM41 = theCharacter.boneAction.positionFrameLastStepCombineMatrix.M41;
			actionDataSet.miscInfo.PosFrameLastStepCombineMatrixM42 = theCharacter.boneAction.positionFrameLastStepCombineMatrix.M42;
			actionDataSet.miscInfo.PosFrameLastStepCombineMatrixM43 = theCharacter.boneAction.positionFrameLastStepCombineMatrix.M43;
			actionDataSet.miscInfo.PosFrameLastStepCombineMatrixM44 = theCharacter.boneAction.positionFrameLastStepCombineMatrix.M44;

			actionDataSet.miscInfo.PosFrameLastStepCombineToBaseMatrixM11 = theCharacter.boneAction.positionFrameLastStepCombineToBaseMatrix.M11;
			actionDataSet.miscInfo.PosFrameLastStepCombineToBaseMatrixM12 = theCharacter.boneAction.positionFrameLastStepCombineToBaseMatrix.M12;
			actionDataSet.miscInfo.PosFrameLastStepCombineToBaseMatrixM13 = theCharacter.boneAction.positionFrameLastStepCombineToBaseMatrix.M13;
			actionDataSet.miscInfo.PosFrameLastStepCombineToBaseMatrixM14 = theCharacter.boneAction.positionFrameLastStepCombineToBaseMatrix.M14;
			actionDataSet.miscInfo.PosFrameLastStepCombineToBaseMatrixM21 = theCharacter.boneAction.positionFrameLastStepCombineToBaseMatrix.M21;
			actionDataSet.miscInfo.PosFrameLastStepCombineToBaseMatrixM22 = theCharacter.boneAction.positionFrameLastStepCombineToBaseMatrix.M22;
			actionDataSet.miscInfo.PosFrameLastStepCombineToBaseMatrixM23 = theCharacter.boneAction.positionFrameLastStepCombineToBaseMatrix.M23;
			actionDataSet.miscInfo.PosFrameLastStepCombineToBaseMatrixM24 = theCharacter.boneAction.positionFrameLastStepCombineToBaseMatrix.M24;
			actionDataSet.miscInfo.PosFrameLastStepCombineToBaseMatrixM31 = theCharacter.boneAction.positionFrameLastStepCombineToBaseMatrix.M31;
			actionDataSet.miscInfo.PosFrameLastStepCombineToBaseMatrixM32 = theCharacter.boneAction.positionFrameLastStepCombineToBaseMatrix.M32;
			actionDataSet.miscInfo.PosFrameLastStepCombineToBaseMatrixM33 = theCharacter.boneAction.positionFrameLastStepCombineToBaseMatrix.M33;
			actionDataSet.miscInfo.PosFrameLastStepCombineToBaseMatrixM34 = theCharacter.boneAction.positionFrameLastStepCombineToBaseMatrix.M34;
			actionDataSet.miscInfo.PosFrameLastStepCombineToBaseMatrixM41 = theCharacter.boneAction.positionFrameLastStepCombineToBaseMatrix.M41;
			actionDataSet.miscInfo.PosFrameLastStepCombineToBaseMatrixM42 = theCharacter.boneAction.positionFrameLastStepCombineToBaseMatrix.M42;
			actionDataSet.miscInfo.PosFrameLastStepCombineToBaseMatrixM43 = theCharacter.boneAction.positionFrameLastStepCombineToBaseMatrix.M43;
			actionDataSet.miscInfo.PosFrameLastStepCombineToBaseMatrixM44 = theCharacter.boneAction.positionFrameLastStepCombineToBaseMatrix.M44;
			
			actionDataSet.miscInfo.PositionFrameLastStepToGroundHeight = theCharacter.boneAction.positionFrameLastStepToGroundHeight;

			// Eye fields are written only when an eye frame is set. Otherwise they are left as
			// ActionDataSet created them.
			if(theCharacter.boneAction.eyeFrame != null)
			{
				actionDataSet.miscInfo.EyeFrameName = theCharacter.boneAction.eyeFrame.Name;
				
				actionDataSet.miscInfo.EyeDirX = theCharacter.boneAction.eyeDirInEyeFrame.X;
				actionDataSet.miscInfo.EyeDirY = theCharacter.boneAction.eyeDirInEyeFrame.Y;
				actionDataSet.miscInfo.EyeDirZ = theCharacter.boneAction.eyeDirInEyeFrame.Z;
    
				actionDataSet.miscInfo.EyeUpX = theCharacter.boneAction.eyeUpInEyeFrame.X;
				actionDataSet.miscInfo.EyeUpY = theCharacter.boneAction.eyeUpInEyeFrame.Y;
				actionDataSet.miscInfo.EyeUpZ = theCharacter.boneAction.eyeUpInEyeFrame.Z;

				actionDataSet.miscInfo.EyePosX = theCharacter.boneAction.eyePosInEyeFrame.X;
				actionDataSet.miscInfo.EyePosY = theCharacter.boneAction.eyePosInEyeFrame.Y;
				actionDataSet.miscInfo.EyePosZ = theCharacter.boneAction.eyePosInEyeFrame.Z;
			}
							
			// Binding, time-scale and recording settings are copied as they are from the bone
			// action.
			actionDataSet.miscInfo.HasBindingSteps = theCharacter.boneAction.hasBindingSteps;
							
			actionDataSet.miscInfo.SecondsPerTimeScale = theCharacter.boneAction.secondsPerTimeScale;

			actionDataSet.miscInfo.RecordedFromFile = theCharacter.boneAction.recordedFromFile;

			actionDataSet.miscInfo.SecondsPerTimeScaleOnSoundRecording = theCharacter.boneAction.secondsPerTimeScaleOnRecording;
			// Volume is stored only when the animation has a secondary sound buffer.
			if(theCharacter.boneAction.secondaryBuffer != null)
			{
				actionDataSet.miscInfo.SoundVolume = theCharacter.boneAction.normalVolume;
			}

			// Background sound settings go into the action data set only for Standard saves.
			// SaveEngageAction stores the engaged background sound on the EngageIDTable row
			// instead.
			if(graphicWindow.soundManager.secondaryBufferBackGround != null && actionType == BoneAction.Type.Standard)
			{
				actionDataSet.miscInfo.RecordedFromFileBackGround = graphicWindow.soundManager.recordedFromFile;
				actionDataSet.miscInfo.SecondsPerTimeScaleOnSoundRecordingBackGround = graphicWindow.soundManager.secondsPerTimeScaleOnRecordingBackGround;
				actionDataSet.miscInfo.SoundVolumeBackGround = graphicWindow.soundManager.normalVolumeBackGround;
			}

			// Without a shadow texture pack, both shadow GUID fields become empty strings.
			actionDataSet.miscInfo.ShadowTxCharacterGuid = theCharacter.boneAction.shadowTexturePack != null ? theCharacter.boneAction.shadowTexturePack.container.characterGuid : string.Empty;
			actionDataSet.miscInfo.ShadowTxMeshGuid = theCharacter.boneAction.shadowTexturePack != null ? theCharacter.boneAction.shadowTexturePack.meshGuid : string.Empty;
			actionDataSet.miscInfo.ShadowScale = theCharacter.boneAction.shadowScale;
			actionDataSet.miscInfo.IsBrightenShadow = theCharacter.boneAction.isBrightenShadow;
			actionDataSet.miscInfo.ShadowTransparency = theCharacter.boneAction.shadowTransparency;

			// Color.Empty is stored as -1 in all four channels. Real channels are bytes from 0 to
			// 255, so -1 cannot be mistaken for a colour.
			if(theCharacter.SpecularColor != Color.Empty)
			{
				actionDataSet.miscInfo.SpecularColorA = theCharacter.SpecularColor.A;
				actionDataSet.miscInfo.SpecularColorR = theCharacter.SpecularColor.R;
				actionDataSet.miscInfo.SpecularColorG = theCharacter.SpecularColor.G;
				actionDataSet.miscInfo.SpecularColorB = theCharacter.SpecularColor.B;
			}
			else
			{
				actionDataSet.miscInfo.SpecularColorA = -1;
				actionDataSet.miscInfo.SpecularColorR = -1;
				actionDataSet.miscInfo.SpecularColorG = -1;
				actionDataSet.miscInfo.SpecularColorB = -1;
			}
			actionDataSet.miscInfo.SpecularPower = theCharacter.SpecularPower;
			actionDataSet.miscInfo.LightingEnabled = theCharacter.LightingEnabled;
			// The cull mode enum is stored as its integer value.
			actionDataSet.miscInfo.FaceCullMode = (int) theCharacter.FaceCullMode;

			// Curve-attaching and constraint flags are copied as they are from the bone action.
			actionDataSet.miscInfo.ReverseAttachingToCurve = theCharacter.boneAction.reverseAttachingToCurve;
			actionDataSet.miscInfo.AttachingToCurveUpVectorFixedOnCurveCharacter = theCharacter.boneAction.attachingToCurveUpVectorFixedOnCurveCharacter;

			actionDataSet.miscInfo.NailingConstraintAppliedBeforeBindingConstriant = theCharacter.boneAction.nailingConstraintAppliedBeforeBindingConstriant;
			actionDataSet.miscInfo.HasFrameHavingConstraint = theCharacter.boneAction.hasFrameHavingConstraint;
			actionDataSet.miscInfo.HasFrameHavingNailingConstraint = theCharacter.boneAction.hasFrameHavingNailingConstraint;
		}

		/// <summary>
		/// Turns the live animation into an ActionDataSet, one table after another: texture
		/// animation, sound, frame scales, embedded frames, steps, attach matrices, free fall,
		/// pins, frame actions, frame steps, special data and glow. actionID ties copied sound
		/// files to this action. FrameTable in characterDataSet maps frame names to frame IDs.
		/// </summary>
		private static ActionDataSet CreateNewActionDataSet_New(DataSet characterDataSet, Character theCharacter, int actionID, BaseGraphicWindow graphicWindow, BoneAction.Type actionType)
		{
			// Misc data is filled first, and the tables follow.
			ActionDataSet actionDataSet = new ActionDataSet();
			FillActionDataSetMiscData(actionDataSet, theCharacter, graphicWindow, actionType);

			// Two passes: one counts every sub key to size the sub-row array, one fills it. Keys
			// [m1, m2] with sub keys m1:[a, b] and m2:[c] give 3 sub rows whose MainID is 0, 0, 1.
			if(theCharacter.boneAction.textureAnimationObject != null)
			{
				MainTextureAnimationTable mainTextureAnimationTable = actionDataSet.mainTextureAnimationTable;
				ArrayList rowKeys = TextureAnimationObject.GetKeys(theCharacter.boneAction.textureAnimationObject);
				mainTextureAnimationTable.rows = new MainTextureAnimationTableRow[rowKeys.Count];

				SubTextureAnimationTable subTextureAnimationTable = actionDataSet.subTextureAnimationTable;
				int subRowCount = 0;
				for(int i = 0; i < rowKeys.Count; ++i)
				{
					ArrayList subRowKeys = TextureAnimationObject.GetSubKeys(theCharacter.boneAction.textureAnimationObject, (string) rowKeys[i]);
					for(int j = 0; j < subRowKeys.Count; ++j)
					{
						subRowCount++;
					}
				}
				subTextureAnimationTable.rows = new SubTextureAnimationTableRow[subRowCount];
				// rowIndex runs across all main keys, so sub rows are stored one after another in
				// main-key order.
				int rowIndex = 0;
				bool brighten = false, onLightSide = false;
				float effectStrength = 0;
				int speed = 0;
				// Out variables shared by every GetTextureAnimationInfo call. Each call overwrites
				// them before they are copied.
				string txContainerGuid = null;
				for(int i = 0; i < rowKeys.Count; ++i)
				{
					mainTextureAnimationTable.rows[i] = new MainTextureAnimationTableRow();
					mainTextureAnimationTable.rows[i].ID = i;
					mainTextureAnimationTable.rows[i].MeshGuid = (string) rowKeys[i];
					ArrayList subRowKeys = TextureAnimationObject.GetSubKeys(theCharacter.boneAction.textureAnimationObject, (string) rowKeys[i]);
					for(int j = 0; j < subRowKeys.Count; ++j)
					{
						subTextureAnimationTable.rows[rowIndex] = new SubTextureAnimationTableRow();
						subTextureAnimationTable.rows[rowIndex].MeshContainerName = (string) subRowKeys[j];

						// MainID is the main row's array index i, which is also its ID field, not
						// a GUID.
						subTextureAnimationTable.rows[rowIndex].MainID = i;

						// Reads the per-mesh-container settings stored under this main and sub key
						// pair.
						theCharacter.boneAction.textureAnimationObject.GetTextureAnimationInfo((string) rowKeys[i], (string) subRowKeys[j], out brighten, out onLightSide, out effectStrength, out speed, out txContainerGuid);
						subTextureAnimationTable.rows[rowIndex].TxContainerGuid = txContainerGuid;
						subTextureAnimationTable.rows[rowIndex].Brighten = brighten;
						subTextureAnimationTable.rows[rowIndex].OnMainLightSide = onLightSide;
						subTextureAnimationTable.rows[rowIndex].EffectStrength = effectStrength;
						subTextureAnimationTable.rows[rowIndex].Speed = speed;
						rowIndex++;
					}
				}
			}

			// The foreground sound file is copied under actionID before any recording check. The
			// false argument selects foreground rather than background.
			graphicWindow.soundManager.CopySoundFileToSoundFolder(theCharacter, actionID, false);
			
			// The outer test is the OR of the two inner tests, so the block runs when either
			// foreground recording or Standard background sound is present.
			if(theCharacter.boneAction.secondsPerTimeScaleOnRecording > 0 || 
				(actionType == BoneAction.Type.Standard && graphicWindow.soundManager.secondaryBufferBackGround != null))
			{
				if(theCharacter.boneAction.secondsPerTimeScaleOnRecording > 0)
				{
					SoundTimeMarkTable soundTimeMarkTable = actionDataSet.soundTimeMarkTable;
					// One time-mark row per foreground mark, in list order, each marked with
					// BackGround false.
					soundTimeMarkTable.rows = new SoundTimeMarkTableRow[theCharacter.boneAction.timeMarks.Count];
					for(int i = 0; i < theCharacter.boneAction.timeMarks.Count; ++i)
					{
						TimeMark timeMark = (TimeMark) theCharacter.boneAction.timeMarks[i];

						soundTimeMarkTable.rows[i] = new SoundTimeMarkTableRow();
						soundTimeMarkTable.rows[i].BackGround = false;
						soundTimeMarkTable.rows[i].TimeScaleReading = timeMark.timePosition;
						soundTimeMarkTable.rows[i].On = timeMark.on;
					}

					SoundEffectTable soundEffectTable = actionDataSet.soundEffectTable;
					CreateNewSoundEffectEntryRow_New(theCharacter.boneAction.effectInfos, soundEffectTable, -1, false);
				}

				// Background marks are appended after any foreground ones. The background sound
				// file is copied under the same actionID.
				if(actionType == BoneAction.Type.Standard && graphicWindow.soundManager.secondaryBufferBackGround != null)
				{
					graphicWindow.soundManager.CopySoundFileToSoundFolder(theCharacter, actionID, true);
					SoundTimeMarkTable soundTimeMarkTable = actionDataSet.soundTimeMarkTable;
					// rowCount is 0 when the foreground block did not run. With 3 foreground and 2
					// background marks the new array holds 5 rows, and the background rows go at
					// indices 3 and 4.
					int rowCount = soundTimeMarkTable.rows != null ? soundTimeMarkTable.rows.Length : 0;
					SoundTimeMarkTableRow[] arr = new SoundTimeMarkTableRow[rowCount +  graphicWindow.soundManager.timeMarksBackGround.Count];
					for(int i = 0; i < rowCount; ++i)
					{
						arr[i] = soundTimeMarkTable.rows[i];
					}
					soundTimeMarkTable.rows = arr;
					for(int i = 0; i < graphicWindow.soundManager.timeMarksBackGround.Count; ++i)
					{
						TimeMark timeMark = (TimeMark) graphicWindow.soundManager.timeMarksBackGround[i];

						soundTimeMarkTable.rows[i + rowCount] = new SoundTimeMarkTableRow();
						soundTimeMarkTable.rows[i + rowCount].BackGround = true;
						soundTimeMarkTable.rows[i + rowCount].TimeScaleReading = timeMark.timePosition;
						soundTimeMarkTable.rows[i + rowCount].On = timeMark.on;
					}
					
					SoundEffectTable soundEffectTable = actionDataSet.soundEffectTable;
					CreateNewSoundEffectEntryRow_New(graphicWindow.soundManager.effectInfosBackGround, soundEffectTable, -1, true);
				}

			}
			
			// One scale row per frame in allFrames, in array order. FrameID is found by name in
			// FrameTable. A null frame name matches the row whose name is empty, and with no match
			// FrameID keeps its default.
			FrameScaleTable actionScaleTable = actionDataSet.frameScaleTable;
			actionScaleTable.rows = new FrameScaleTableRow[theCharacter.allFrames.Length];
			for(int i = 0; i < theCharacter.allFrames.Length; ++i)
			{
				actionScaleTable.rows[i] = new FrameScaleTableRow();
				FrameDerived tempFrameDerived = theCharacter.allFrames[i];
				actionScaleTable.rows[i].Scale = tempFrameDerived.freshScale;
				actionScaleTable.rows[i].ScaleLength = tempFrameDerived.freshScaleLength;
				string tempFrameName;
				if(tempFrameDerived.Name != null)
				{
					tempFrameName = tempFrameDerived.Name;
				}
				else
				{
					tempFrameName = string.Empty;
				}
				foreach (DataRow frameTableRow in characterDataSet.Tables["FrameTable"].Rows)
				{
					if(tempFrameName == (string) frameTableRow["Name"])
					{
						actionScaleTable.rows[i].FrameID = (int) frameTableRow["ID"];
						break;
					}
				}
			}
			
			// The embedded frame list is written only for Embeded saves. Each bone's FrameID is
			// found by name as for the scale rows, without the null-name handling.
			if(actionType == BoneAction.Type.Embeded && theCharacter.boneAction.framesInAnimation != null)
			{
				EmbededFrameTable embededFrameActionTable = actionDataSet.embededFrameTable;
				embededFrameActionTable.rows = new EmbededFrameTableRow[theCharacter.boneAction.framesInAnimation.Length];
				for(int i = 0; i < theCharacter.boneAction.framesInAnimation.Length; ++i)
				{
					embededFrameActionTable.rows[i] = new EmbededFrameTableRow();
					FrameDerived tempFrameDerived = theCharacter.boneAction.framesInAnimation[i];
					foreach (DataRow frameTableRow in characterDataSet.Tables["FrameTable"].Rows)
					{
						if(tempFrameDerived.Name == (string) frameTableRow["Name"])
						{
							embededFrameActionTable.rows[i].FrameID = (int) frameTableRow["ID"];
							break;
						}
					}
				}
			}

			// One row per position step. IDs count up from 100, so step 0 gets 100 and step 3 gets
			// 103.
			ActionStepTable actionStepTable = actionDataSet.actionStepTable;
			actionStepTable.rows = new ActionStepTableRow[theCharacter.boneAction.positionAction.steps.Count];
			int stepID = 99;
			for(int i = 0; i <theCharacter.boneAction.positionAction.steps.Count; ++i)
			{
				actionStepTable.rows[i] = new ActionStepTableRow();
				BoneActionStep tempActionStep = (BoneActionStep) theCharacter.boneAction.positionAction.steps[i];
				stepID++;
				actionStepTable.rows[i].ID = stepID;
				actionStepTable.rows[i].TimeScaleReading = tempActionStep.timeScaleReading;
				actionStepTable.rows[i].SoftingStart = tempActionStep.softingStart;
				actionStepTable.rows[i].SoftingFinish = tempActionStep.softingFinish;
				actionStepTable.rows[i].SmothStart = tempActionStep.smothStart;
				actionStepTable.rows[i].SmothFinish = tempActionStep.smothFinish;
				actionStepTable.rows[i].SoftTf = tempActionStep.softTf;
				actionStepTable.rows[i].SoftTfm = tempActionStep.softTfm;
				actionStepTable.rows[i].SoftTr = tempActionStep.softTr;
				actionStepTable.rows[i].SoftTrm = tempActionStep.softTrm;
				actionStepTable.rows[i].BodyScale = tempActionStep.bodyScale;
				actionStepTable.rows[i].Style = tempActionStep.style.ToString();
				actionStepTable.rows[i].Visible = tempActionStep.visible;
					
				// Attached steps store the target character and frame names, with a null frame
				// name stored as empty. Free steps store two empty strings.
				if(tempActionStep.frameAttachTo != null)
				{
					actionStepTable.rows[i].AttachCharacterName = tempActionStep.frameAttachTo.character.characterName;
					if(tempActionStep.frameAttachTo.Name != null)
					{
						actionStepTable.rows[i].AttachFrameName = tempActionStep.frameAttachTo.Name;
					}
					else
					{
						actionStepTable.rows[i].AttachFrameName = string.Empty;
					}
				}
				else
				{
					actionStepTable.rows[i].AttachCharacterName = string.Empty;
					actionStepTable.rows[i].AttachFrameName = string.Empty;
				}

				actionStepTable.rows[i].CanInheritParentScale = tempActionStep.canInheritParentScale;
		
				// Only the first and last frames of the curve chain are stored. With no chain,
				// both names are empty.
				if(tempActionStep.attachingToCurveFrames != null && tempActionStep.attachingToCurveFrames.Length != 0)
				{
					actionStepTable.rows[i].AttachingToCurveStartFrameName = tempActionStep.attachingToCurveFrames[0].Name;
					actionStepTable.rows[i].AttachingToCurveEndFrameName = tempActionStep.attachingToCurveFrames[tempActionStep.attachingToCurveFrames.Length - 1].Name;
				}
				else
				{
					actionStepTable.rows[i].AttachingToCurveStartFrameName = string.Empty;
					actionStepTable.rows[i].AttachingToCurveEndFrameName = string.Empty;
				}
				
				
				actionStepTable.rows[i].CurveAttachingPos = tempActionStep.curveAttachingPos;
				actionStepTable.rows[i].CurveAttachingPosLeadFrameCurrentStep = tempActionStep.curveAttachingPosLeadFrameCurrentStep;
				actionStepTable.rows[i].CurveAttachingPosLeadFramePrevStep = tempActionStep.curveAttachingPosLeadFramePrevStep;
				actionStepTable.rows[i].CurveAttachingWeight = tempActionStep.curveAttachingWeight;
				
				// String-constraint names are written only when frames are present. Otherwise both
				// fields are left as the new row had them.
				if(tempActionStep.stringConstraintFrames != null && tempActionStep.stringConstraintFrames.Length != 0)
				{
					actionStepTable.rows[i].StringConstraintStartFrameName = tempActionStep.stringConstraintFrames[0].Name;
					actionStepTable.rows[i].StringConstraintEndFrameName = tempActionStep.stringConstraintFrames[tempActionStep.stringConstraintFrames.Length - 1].Name;
				}

				// The static base matrix is stored element by element, M11 to M44.
				actionStepTable.rows[i].BaseMatM11 = tempActionStep.baseMatrixStatic.M11;
				actionStepTable.rows[i].BaseMatM12 = tempActionStep.baseMatrixStatic.M12;
				actionStepTable.rows[i].BaseMatM13 = tempActionStep.baseMatrixStatic.M13;
				actionStepTable.rows[i].BaseMatM14 = tempActionStep.baseMatrixStatic.M14;
				actionStepTable.rows[i].BaseMatM21 = tempActionStep.baseMatrixStatic.M21;
				actionStepTable.rows[i].BaseMatM22 = tempActionStep.baseMatrixStatic.M22;
				actionStepTable.rows[i].BaseMatM23 = tempActionStep.baseMatrixStatic.M23;
				actionStepTable.rows[i].BaseMatM24 = tempActionStep.baseMatrixStatic.M24;
				actionStepTable.rows[i].BaseMatM31 = tempActionStep.baseMatrixStatic.M31;
				actionStepTable.rows[i].BaseMatM32 = tempActionStep.baseMatrixStatic.M32;
				actionStepTable.rows[i].BaseMatM33 = tempActionStep.baseMatrixStatic.M33;
				actionStepTable.rows[i].BaseMatM34 = tempActionStep.baseMatrixStatic.M34;
				actionStepTable.rows[i].BaseMatM41 = tempActionStep.baseMatrixStatic.M41;
				actionStepTable.rows[i].BaseMatM42 = tempActionStep.baseMatrixStatic.M42;
				actionStepTable.rows[i].BaseMatM43 = tempActionStep.baseMatrixStatic.M43;
				actionStepTable.rows[i].BaseMatM44 = tempActionStep.baseMatrixStatic.M44;
				
				actionStepTable.rows[i].CanChangeStepInAir = tempActionStep.canChangeStepInAir;
				actionStepTable.rows[i].CanBindToGroundNormal = tempActionStep.canBindToGroundNormal;
				actionStepTable.rows[i].SpeedHX = tempActionStep.speedH.X;
				actionStepTable.rows[i].SpeedHZ = tempActionStep.speedH.Z;
				actionStepTable.rows[i].SpeedVY = tempActionStep.speedV.Y;
				actionStepTable.rows[i].Gravity = tempActionStep.gravity;

				
				// -1 means no binding frame. The FrameTable loop does not break, so if two rows
				// share a name the last one wins. A null frame name matches the row with an empty
				// name. The second and third binding frames are resolved the same way.
				actionStepTable.rows[i].FirstBindingStartFrameID = -1;
				if(tempActionStep.firstBindingStartFrame != null)
				{
					foreach (DataRow frameTableRow in characterDataSet.Tables["FrameTable"].Rows)
					{
						if(tempActionStep.firstBindingStartFrame.Name != null)
						{
							if(tempActionStep.firstBindingStartFrame.Name == (string) frameTableRow["Name"])
							{
								actionStepTable.rows[i].FirstBindingStartFrameID = (int) frameTableRow["ID"];
							}
						}
						else if(string.Empty == (string) frameTableRow["Name"])
						{
							actionStepTable.rows[i].FirstBindingStartFrameID = (int) frameTableRow["ID"];
						}
					}
				}
				actionStepTable.rows[i].SecondBindingStartFrameID = -1;
				if(tempActionStep.secondBindingStartFrame != null)
				{
					foreach (DataRow frameTableRow in characterDataSet.Tables["FrameTable"].Rows)
					{
						if(tempActionStep.secondBindingStartFrame.Name != null)
						{
							if(tempActionStep.secondBindingStartFrame.Name == (string) frameTableRow["Name"])
							{
								actionStepTable.rows[i].SecondBindingStartFrameID = (int) frameTableRow["ID"];
							}
						}
						else if(string.Empty == (string) frameTableRow["Name"])
						{
							actionStepTable.rows[i].SecondBindingStartFrameID = (int) frameTableRow["ID"];
						}
					}
				}
				actionStepTable.rows[i].ThirdBindingStartFrameID = -1;
				if(tempActionStep.thirdBindingStartFrame != null)
				{
					foreach (DataRow frameTableRow in characterDataSet.Tables["FrameTable"].Rows)
					{
						if(tempActionStep.thirdBindingStartFrame.Name != null)
						{
							if(tempActionStep.thirdBindingStartFrame.Name == (string) frameTableRow["Name"])
							{
								actionStepTable.rows[i].ThirdBindingStartFrameID = (int) frameTableRow["ID"];
							}
						}
						else if(string.Empty == (string) frameTableRow["Name"])
						{
							actionStepTable.rows[i].ThirdBindingStartFrameID = (int) frameTableRow["ID"];
						}
					}
				}

				actionStepTable.rows[i].ExplosionSize = tempActionStep.explosionSize;
				actionStepTable.rows[i].IsSwirling = tempActionStep.isSwirling;
				actionStepTable.rows[i].ExplosionGravity = tempActionStep.explosionGravity;
			}


			// Two passes: count attached steps, then fill. The index starts at -1 and is raised
			// before each use. Steps attached at positions 1 and 4 give rows 0 and 1 with StepNo 1
			// and 4.
			AttachFrameCombineMatrixTable attachFrameCombineMatrixTable = actionDataSet.attachFrameCombineMatrixTable;
			int totalRows = 0;
			for(int i = 0; i <theCharacter.boneAction.positionAction.steps.Count; ++i)
			{
				BoneActionStep tempActionStep = (BoneActionStep) theCharacter.boneAction.positionAction.steps[i];
				if(tempActionStep.frameAttachTo != null)
				{
					totalRows++;
				}
			}
			attachFrameCombineMatrixTable.rows = new AttachFrameCombineMatrixTableRow[totalRows];
			totalRows = -1;
			for(int i = 0; i <theCharacter.boneAction.positionAction.steps.Count; ++i)
			{
				BoneActionStep tempActionStep = (BoneActionStep) theCharacter.boneAction.positionAction.steps[i];
				if(tempActionStep.frameAttachTo != null)
				{
					totalRows++;
					attachFrameCombineMatrixTable.rows[totalRows] = new AttachFrameCombineMatrixTableRow();
					attachFrameCombineMatrixTable.rows[totalRows].StepNo = i;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedMatrixM11 = tempActionStep.attachFrameCombinedMatrix.matrix.M11;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedMatrixM12 = tempActionStep.attachFrameCombinedMatrix.matrix.M12;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedMatrixM13 = tempActionStep.attachFrameCombinedMatrix.matrix.M13;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedMatrixM14 = tempActionStep.attachFrameCombinedMatrix.matrix.M14;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedMatrixM21 = tempActionStep.attachFrameCombinedMatrix.matrix.M21;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedMatrixM22 = tempActionStep.attachFrameCombinedMatrix.matrix.M22;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedMatrixM23 = tempActionStep.attachFrameCombinedMatrix.matrix.M23;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedMatrixM24 = tempActionStep.attachFrameCombinedMatrix.matrix.M24;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedMatrixM31 = tempActionStep.attachFrameCombinedMatrix.matrix.M31;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedMatrixM32 = tempActionStep.attachFrameCombinedMatrix.matrix.M32;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedMatrixM33 = tempActionStep.attachFrameCombinedMatrix.matrix.M33;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedMatrixM34 = tempActionStep.attachFrameCombinedMatrix.matrix.M34;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedMatrixM41 = tempActionStep.attachFrameCombinedMatrix.matrix.M41;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedMatrixM42 = tempActionStep.attachFrameCombinedMatrix.matrix.M42;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedMatrixM43 = tempActionStep.attachFrameCombinedMatrix.matrix.M43;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedMatrixM44 = tempActionStep.attachFrameCombinedMatrix.matrix.M44;

					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedToBaseMatrixM11 = tempActionStep.attachFrameCombinedToBaseMatrix.matrix.M11;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedToBaseMatrixM12 = tempActionStep.attachFrameCombinedToBaseMatrix.matrix.M12;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedToBaseMatrixM13 = tempActionStep.attachFrameCombinedToBaseMatrix.matrix.M13;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedToBaseMatrixM14 = tempActionStep.attachFrameCombinedToBaseMatrix.matrix.M14;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedToBaseMatrixM21 = tempActionStep.attachFrameCombinedToBaseMatrix.matrix.M21;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedToBaseMatrixM22 = tempActionStep.attachFrameCombinedToBaseMatrix.matrix.M22;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedToBaseMatrixM23 = tempActionStep.attachFrameCombinedToBaseMatrix.matrix.M23;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedToBaseMatrixM24 = tempActionStep.attachFrameCombinedToBaseMatrix.matrix.M24;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedToBaseMatrixM31 = tempActionStep.attachFrameCombinedToBaseMatrix.matrix.M31;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedToBaseMatrixM32 = tempActionStep.attachFrameCombinedToBaseMatrix.matrix.M32;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedToBaseMatrixM33 = tempActionStep.attachFrameCombinedToBaseMatrix.matrix.M33;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedToBaseMatrixM34 = tempActionStep.attachFrameCombinedToBaseMatrix.matrix.M34;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedToBaseMatrixM41 = tempActionStep.attachFrameCombinedToBaseMatrix.matrix.M41;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedToBaseMatrixM42 = tempActionStep.attachFrameCombinedToBaseMatrix.matrix.M42;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedToBaseMatrixM43 = tempActionStep.attachFrameCombinedToBaseMatrix.matrix.M43;
					attachFrameCombineMatrixTable.rows[totalRows].AttachFrameCombinedToBaseMatrixM44 = tempActionStep.attachFrameCombinedToBaseMatrix.matrix.M44;
				}
			}

			// One row per free-fall group, each keeping its start, end and highest step numbers.
			FreeFallGroupTable freeFallGroupTable = actionDataSet.freeFallGroupTable;
			freeFallGroupTable.rows = new FreeFallGroupTableRow[theCharacter.boneAction.positionAction.freeFallGroups.Count];
			for(int i = 0; i < theCharacter.boneAction.positionAction.freeFallGroups.Count; ++i)
			{
				freeFallGroupTable.rows[i] = new FreeFallGroupTableRow();
				FreeFallGroup freeFallGrp = (FreeFallGroup) theCharacter.boneAction.positionAction.freeFallGroups[i];
				freeFallGroupTable.rows[i].StartStepNo = freeFallGrp.startStepNo;
				freeFallGroupTable.rows[i].EndStepNo = freeFallGrp.endStepNo;
				freeFallGroupTable.rows[i].HighestStepNo = freeFallGrp.highestStepNo;
			}

			// One row per pin step. The frame name comes from the FrameAction that owns the pinned
			// step, followed by the current and previous combine-to-base matrices.
			PinFrameStepTable pinFrameStepTable = actionDataSet.pinFrameStepTable;
			pinFrameStepTable.rows = new PinFrameStepTableRow[theCharacter.boneAction.pinFrameObject.steps.Count];
			for(int i = 0; i <theCharacter.boneAction.pinFrameObject.steps.Count; ++i)
			{
				pinFrameStepTable.rows[i] = new PinFrameStepTableRow();
				PinFrameStep tempPinFrameStep = (PinFrameStep) theCharacter.boneAction.pinFrameObject.steps[i];
				pinFrameStepTable.rows[i].FrameName = ((FrameAction) tempPinFrameStep.frameActionStep.parent).frame.Name;
				pinFrameStepTable.rows[i].TimeScaleReading = tempPinFrameStep.frameActionStep.timeScaleReading;
				
				pinFrameStepTable.rows[i].CurrentPinFrameCombineToBaseMatrixM11 = tempPinFrameStep.currentPinFrameCombineToBaseMatrix.M11;
				pinFrameStepTable.rows[i].CurrentPinFrameCombineToBaseMatrixM12 = tempPinFrameStep.currentPinFrameCombineToBaseMatrix.M12;
				pinFrameStepTable.rows[i].CurrentPinFrameCombineToBaseMatrixM13 = tempPinFrameStep.currentPinFrameCombineToBaseMatrix.M13;
				pinFrameStepTable.rows[i].CurrentPinFrameCombineToBaseMatrixM14 = tempPinFrameStep.currentPinFrameCombineToBaseMatrix.M14;
				pinFrameStepTable.rows[i].CurrentPinFrameCombineToBaseMatrixM21 = tempPinFrameStep.currentPinFrameCombineToBaseMatrix.M21;
				pinFrameStepTable.rows[i].CurrentPinFrameCombineToBaseMatrixM22 = tempPinFrameStep.currentPinFrameCombineToBaseMatrix.M22;
				pinFrameStepTable.rows[i].CurrentPinFrameCombineToBaseMatrixM23 = tempPinFrameStep.currentPinFrameCombineToBaseMatrix.M23;
				pinFrameStepTable.rows[i].CurrentPinFrameCombineToBaseMatrixM24 = tempPinFrameStep.currentPinFrameCombineToBaseMatrix.M24;
				pinFrameStepTable.rows[i].CurrentPinFrameCombineToBaseMatrixM31 = tempPinFrameStep.currentPinFrameCombineToBaseMatrix.M31;
				pinFrameStepTable.rows[i].CurrentPinFrameCombineToBaseMatrixM32 = tempPinFrameStep.currentPinFrameCombineToBaseMatrix.M32;
				pinFrameStepTable.rows[i].CurrentPinFrameCombineToBaseMatrixM33 = tempPinFrameStep.currentPinFrameCombineToBaseMatrix.M33;
				pinFrameStepTable.rows[i].CurrentPinFrameCombineToBaseMatrixM34 = tempPinFrameStep.currentPinFrameCombineToBaseMatrix.M34;
				pinFrameStepTable.rows[i].CurrentPinFrameCombineToBaseMatrixM41 = tempPinFrameStep.currentPinFrameCombineToBaseMatrix.M41;
				pinFrameStepTable.rows[i].CurrentPinFrameCombineToBaseMatrixM42 = tempPinFrameStep.currentPinFrameCombineToBaseMatrix.M42;
				pinFrameStepTable.rows[i].CurrentPinFrameCombineToBaseMatrixM43 = tempPinFrameStep.currentPinFrameCombineToBaseMatrix.M43;
				pinFrameStepTable.rows[i].CurrentPinFrameCombineToBaseMatrixM44 = tempPinFrameStep.currentPinFrameCombineToBaseMatrix.M44;

				pinFrameStepTable.rows[i].PrevPinFrameCombineToBaseMatrixM11 = tempPinFrameStep.prevPinFrameCombineToBaseMatrix.M11;
				pinFrameStepTable.rows[i].PrevPinFrameCombineToBaseMatrixM12 = tempPinFrameStep.prevPinFrameCombineToBaseMatrix.M12;
				pinFrameStepTable.rows[i].PrevPinFrameCombineToBaseMatrixM13 = tempPinFrameStep.prevPinFrameCombineToBaseMatrix.M13;
				pinFrameStepTable.rows[i].PrevPinFrameCombineToBaseMatrixM14 = tempPinFrameStep.prevPinFrameCombineToBaseMatrix.M14;
				pinFrameStepTable.rows[i].PrevPinFrameCombineToBaseMatrixM21 = tempPinFrameStep.prevPinFrameCombineToBaseMatrix.M21;
				pinFrameStepTable.rows[i].PrevPinFrameCombineToBaseMatrixM22 = tempPinFrameStep.prevPinFrameCombineToBaseMatrix.M22;
				pinFrameStepTable.rows[i].PrevPinFrameCombineToBaseMatrixM23 = tempPinFrameStep.prevPinFrameCombineToBaseMatrix.M23;
				pinFrameStepTable.rows[i].PrevPinFrameCombineToBaseMatrixM24 = tempPinFrameStep.prevPinFrameCombineToBaseMatrix.M24;
				pinFrameStepTable.rows[i].PrevPinFrameCombineToBaseMatrixM31 = tempPinFrameStep.prevPinFrameCombineToBaseMatrix.M31;
				pinFrameStepTable.rows[i].PrevPinFrameCombineToBaseMatrixM32 = tempPinFrameStep.prevPinFrameCombineToBaseMatrix.M32;
				pinFrameStepTable.rows[i].PrevPinFrameCombineToBaseMatrixM33 = tempPinFrameStep.prevPinFrameCombineToBaseMatrix.M33;
				pinFrameStepTable.rows[i].PrevPinFrameCombineToBaseMatrixM34 = tempPinFrameStep.prevPinFrameCombineToBaseMatrix.M34;
				pinFrameStepTable.rows[i].PrevPinFrameCombineToBaseMatrixM41 = tempPinFrameStep.prevPinFrameCombineToBaseMatrix.M41;
				pinFrameStepTable.rows[i].PrevPinFrameCombineToBaseMatrixM42 = tempPinFrameStep.prevPinFrameCombineToBaseMatrix.M42;
				pinFrameStepTable.rows[i].PrevPinFrameCombineToBaseMatrixM43 = tempPinFrameStep.prevPinFrameCombineToBaseMatrix.M43;
				pinFrameStepTable.rows[i].PrevPinFrameCombineToBaseMatrixM44 = tempPinFrameStep.prevPinFrameCombineToBaseMatrix.M44;
			}



			// One row per FrameAction in hashtable order. IsStartAndEndMatrixTheSame reads the
			// flag that CreateNewActionEntryInCharacterIndividualDataSet set during the same save.
			FrameActionTable frameActionTable = actionDataSet.frameActionTable;
			frameActionTable.rows = new FrameActionTableRow[theCharacter.boneAction.frameActionsHashtable.Values.Count];
			int faID = 0;
			foreach (FrameAction tempFrameAction in theCharacter.boneAction.frameActionsHashtable.Values)
			{
				frameActionTable.rows[faID] = new FrameActionTableRow();
				
				// AnimationStorer resolves the frame's ID from characterDataSet.
				frameActionTable.rows[faID].FrameID = AnimationStorer.GetFrameIDByFrame(tempFrameAction.frame, characterDataSet);
				frameActionTable.rows[faID].IsStartAndEndMatrixTheSame = tempFrameAction.isStartAndEndMatrixTheSame;
				
				faID++;
			}

			// Counts every key across all frame actions to size the array, then fills it in the
			// same hashtable order. Row order therefore groups keys by frame, each frame's keys in
			// step order.
			FrameStepTable frameStepTable = actionDataSet.frameStepTable;
			int totalActionKeyCount = 0;
			foreach(FrameAction tempFrameAction in theCharacter.boneAction.frameActionsHashtable.Values)
			{
				foreach(FrameActionStep tempFrameActionSetp in tempFrameAction.steps)
				{
					totalActionKeyCount++;
				}
			}
			frameStepTable.rows = new FrameStepTableRow[totalActionKeyCount];
			totalActionKeyCount = 0;
			foreach (FrameAction tempFrameAction in theCharacter.boneAction.frameActionsHashtable.Values)
			{
				// The frame ID is looked up once per frame action and shared by all of its keys.
				int frameID = AnimationStorer.GetFrameIDByFrame(tempFrameAction.frame, characterDataSet);
				foreach (FrameActionStep tempFrameActionStep in tempFrameAction.steps)
				{
					frameStepTable.rows[totalActionKeyCount] = new FrameStepTableRow();
					
					frameStepTable.rows[totalActionKeyCount].FrameID = frameID;
					frameStepTable.rows[totalActionKeyCount].TimeScaleReading = tempFrameActionStep.timeScaleReading;
					frameStepTable.rows[totalActionKeyCount].SoftingStart = tempFrameActionStep.softingStart;
					frameStepTable.rows[totalActionKeyCount].SoftingFinish = tempFrameActionStep.softingFinish;
					frameStepTable.rows[totalActionKeyCount].SmothStart = tempFrameActionStep.smothStart;
					frameStepTable.rows[totalActionKeyCount].SmothFinish = tempFrameActionStep.smothFinish;
					frameStepTable.rows[totalActionKeyCount].SoftTf = tempFrameActionStep.softTf;
					frameStepTable.rows[totalActionKeyCount].SoftTfm = tempFrameActionStep.softTfm;
					frameStepTable.rows[totalActionKeyCount].SoftTr = tempFrameActionStep.softTr;
					frameStepTable.rows[totalActionKeyCount].SoftTrm = tempFrameActionStep.softTrm;
					frameStepTable.rows[totalActionKeyCount].IsPinned = tempFrameActionStep.isPinned;
					frameStepTable.rows[totalActionKeyCount].IsNailed = tempFrameActionStep.isNailed;
					
					// The combine-to-base matrix is written only when the step has one. Otherwise
					// the field keeps the new row's value.
					if(tempFrameActionStep.combinedToBaseMatrix != null)
					{
						frameStepTable.rows[totalActionKeyCount].CombinedToBaseMatrix = new LanlaNor.FileManager.ReferenceMatrix();
						frameStepTable.rows[totalActionKeyCount].CombinedToBaseMatrix.M11 = tempFrameActionStep.combinedToBaseMatrix.matrix.M11;
						frameStepTable.rows[totalActionKeyCount].CombinedToBaseMatrix.M12 = tempFrameActionStep.combinedToBaseMatrix.matrix.M12;
						frameStepTable.rows[totalActionKeyCount].CombinedToBaseMatrix.M13 = tempFrameActionStep.combinedToBaseMatrix.matrix.M13;
						frameStepTable.rows[totalActionKeyCount].CombinedToBaseMatrix.M14 = tempFrameActionStep.combinedToBaseMatrix.matrix.M14;
						frameStepTable.rows[totalActionKeyCount].CombinedToBaseMatrix.M21 = tempFrameActionStep.combinedToBaseMatrix.matrix.M21;
						frameStepTable.rows[totalActionKeyCount].CombinedToBaseMatrix.M22 = tempFrameActionStep.combinedToBaseMatrix.matrix.M22;
						frameStepTable.rows[totalActionKeyCount].CombinedToBaseMatrix.M23 = tempFrameActionStep.combinedToBaseMatrix.matrix.M23;
						frameStepTable.rows[totalActionKeyCount].CombinedToBaseMatrix.M24 = tempFrameActionStep.combinedToBaseMatrix.matrix.M24;
						frameStepTable.rows[totalActionKeyCount].CombinedToBaseMatrix.M31 = tempFrameActionStep.combinedToBaseMatrix.matrix.M31;
						frameStepTable.rows[totalActionKeyCount].CombinedToBaseMatrix.M32 = tempFrameActionStep.combinedToBaseMatrix.matrix.M32;
						frameStepTable.rows[totalActionKeyCount].CombinedToBaseMatrix.M33 = tempFrameActionStep.combinedToBaseMatrix.matrix.M33;
						frameStepTable.rows[totalActionKeyCount].CombinedToBaseMatrix.M34 = tempFrameActionStep.combinedToBaseMatrix.matrix.M34;
						frameStepTable.rows[totalActionKeyCount].CombinedToBaseMatrix.M41 = tempFrameActionStep.combinedToBaseMatrix.matrix.M41;
						frameStepTable.rows[totalActionKeyCount].CombinedToBaseMatrix.M42 = tempFrameActionStep.combinedToBaseMatrix.matrix.M42;
						frameStepTable.rows[totalActionKeyCount].CombinedToBaseMatrix.M43 = tempFrameActionStep.combinedToBaseMatrix.matrix.M43;
						frameStepTable.rows[totalActionKeyCount].CombinedToBaseMatrix.M44 = tempFrameActionStep.combinedToBaseMatrix.matrix.M44;
					}

					// A focusing frame stores its frame name, the owning character's name and the
					// constraint axis.
					if(tempFrameActionStep.focusingFrame != null)
					{
						frameStepTable.rows[totalActionKeyCount].FocusingFrameName = tempFrameActionStep.focusingFrame.Name;
						frameStepTable.rows[totalActionKeyCount].FocusingCharacterName = tempFrameActionStep.focusingFrame.character.characterName;
						frameStepTable.rows[totalActionKeyCount].ConstraintAxis = new LanlaNor.FileManager.ReferenceVector3(tempFrameActionStep.constraintAxis.v.X,
							tempFrameActionStep.constraintAxis.v.Y, tempFrameActionStep.constraintAxis.v.Z);
					}

					// Attaching to a frame is checked first. Curve attaching is used only when no
					// frame is set, and with neither set the row gets no attaching info.
					if(tempFrameActionStep.attachingInfo != null)
					{
						FrameStepTableRow.AttachingInfo tempAttachingInfo = new FrameStepTableRow.AttachingInfo();
						if(tempFrameActionStep.attachingInfo.attachingFrame != null)
						{
							tempAttachingInfo.attachingCharacterName = tempFrameActionStep.attachingInfo.attachingFrame.character.characterName;
							tempAttachingInfo.attchingFrameName = tempFrameActionStep.attachingInfo.attachingFrame.Name;
							tempAttachingInfo.attachingMatrix = new LanlaNor.FileManager.ReferenceMatrix();
							tempAttachingInfo.attachingMatrix.M11 = tempFrameActionStep.attachingInfo.attachingMatrix.matrix.M11;
							tempAttachingInfo.attachingMatrix.M12 = tempFrameActionStep.attachingInfo.attachingMatrix.matrix.M12;
							tempAttachingInfo.attachingMatrix.M13 = tempFrameActionStep.attachingInfo.attachingMatrix.matrix.M13;
							tempAttachingInfo.attachingMatrix.M14 = tempFrameActionStep.attachingInfo.attachingMatrix.matrix.M14;
							tempAttachingInfo.attachingMatrix.M21 = tempFrameActionStep.attachingInfo.attachingMatrix.matrix.M21;
							tempAttachingInfo.attachingMatrix.M22 = tempFrameActionStep.attachingInfo.attachingMatrix.matrix.M22;
							tempAttachingInfo.attachingMatrix.M23 = tempFrameActionStep.attachingInfo.attachingMatrix.matrix.M23;
							tempAttachingInfo.attachingMatrix.M24 = tempFrameActionStep.attachingInfo.attachingMatrix.matrix.M24;
							tempAttachingInfo.attachingMatrix.M31 = tempFrameActionStep.attachingInfo.attachingMatrix.matrix.M31;
							tempAttachingInfo.attachingMatrix.M32 = tempFrameActionStep.attachingInfo.attachingMatrix.matrix.M32;
							tempAttachingInfo.attachingMatrix.M33 = tempFrameActionStep.attachingInfo.attachingMatrix.matrix.M33;
							tempAttachingInfo.attachingMatrix.M34 = tempFrameActionStep.attachingInfo.attachingMatrix.matrix.M34;
							tempAttachingInfo.attachingMatrix.M41 = tempFrameActionStep.attachingInfo.attachingMatrix.matrix.M41;
							tempAttachingInfo.attachingMatrix.M42 = tempFrameActionStep.attachingInfo.attachingMatrix.matrix.M42;
							tempAttachingInfo.attachingMatrix.M43 = tempFrameActionStep.attachingInfo.attachingMatrix.matrix.M43;
							tempAttachingInfo.attachingMatrix.M44 = tempFrameActionStep.attachingInfo.attachingMatrix.matrix.M44;
							frameStepTable.rows[totalActionKeyCount].attachingInfo = tempAttachingInfo;
						}
						else if(tempFrameActionStep.attachingInfo.attachingCurveCharacter != null)
						{
							tempAttachingInfo.attachingCurveCharacterName = tempFrameActionStep.attachingInfo.attachingCurveCharacter.characterName;
							tempAttachingInfo.attachingCurvePos = tempFrameActionStep.attachingInfo.attachingCurvePos;
							frameStepTable.rows[totalActionKeyCount].attachingInfo = tempAttachingInfo;
						}
					}
					
					BoneActionSettings boneActionSettings = tempFrameActionStep.boneActionSettings;

					frameStepTable.rows[totalActionKeyCount].Style = boneActionSettings.style.ToString();
					// A frame without a parent is treated as not right-handed.
					frameStepTable.rows[totalActionKeyCount].IsParentRightHanded = tempFrameAction.frame.parentFrame != null ? tempFrameAction.frame.parentFrame.isRightHanded : false;
					frameStepTable.rows[totalActionKeyCount].IsRightHanded = tempFrameAction.frame.isRightHanded;

					// Deform matrix of global frames
					Matrix mSource = boneActionSettings.matrix;

					// mSource is a copy of the Matrix struct, so the changes below leave the live
					// settings untouched. A right-handed parent negates the third column: M13,
					// M23, M33 and M43.
					if(frameStepTable.rows[totalActionKeyCount].IsParentRightHanded)
					{
						mSource.M13 = -mSource.M13;
						mSource.M23 = -mSource.M23;
						mSource.M33 = -mSource.M33;
						mSource.M43 = -mSource.M43;
					}

					// A right-handed frame negates the first three entries of the third row. If
					// both flags are set, M33 is negated twice and keeps its original sign.
					if(frameStepTable.rows[totalActionKeyCount].IsRightHanded)
					{
						mSource.M31 = -mSource.M31;
						mSource.M32 = -mSource.M32;
						mSource.M33 = -mSource.M33;
					}

					// Each scale factor is the length of a basis row. A row (2, 0, 0) gives scale
					// 2. A zero-length row makes the reciprocal below infinite.
					float matScaleX = new Vector3(mSource.M11, mSource.M12, mSource.M13).Length();
					float matScaleY = new Vector3(mSource.M21, mSource.M22, mSource.M23).Length();
					float matScaleZ = new Vector3(mSource.M31, mSource.M32, mSource.M33).Length();
					frameStepTable.rows[totalActionKeyCount].MatScaleX = matScaleX;
					frameStepTable.rows[totalActionKeyCount].MatScaleY = matScaleY;
					frameStepTable.rows[totalActionKeyCount].MatScaleZ = matScaleZ;

					// In the row-vector convention, pre-multiplying by the inverse scaling divides
					// each of the first three rows by its length. Row (2, 0, 0) becomes (1, 0, 0).
					// The translation row is unchanged, leaving rotation plus position.
					mSource = Matrix.Scaling(1/matScaleX, 1/matScaleY, 1/matScaleZ) * mSource;
					// With a non-empty framePairsString, the transform is moved about the mesh's
					// bounding centre. The point is translated by minus the centre, transformed,
					// then translated back.
					if(string.Empty != tempFrameActionStep.framePairsString)
					{
						// hasTraced keeps the bounding centre on the frame object, so it is worked
						// out only once per frame and later saves reuse it.
						if(!tempFrameAction.frame.hasTraced)
						{
							tempFrameAction.frame.boundingCenter = My3DUtil.GetBoundingCenter(tempFrameAction.frame.aniMesh.container.boundingBoxMin, tempFrameAction.frame.aniMesh.container.boundingBoxMax);
							tempFrameAction.frame.boundingCenterLocX = (float) (-tempFrameAction.frame.boundingCenter.X);
							tempFrameAction.frame.boundingCenterLocY = (float) (-tempFrameAction.frame.boundingCenter.Y);
							tempFrameAction.frame.boundingCenterLocZ = (float) (-tempFrameAction.frame.boundingCenter.Z);
							tempFrameAction.frame.hasTraced = true;
						}

						Matrix m1 = Matrix.Translation(tempFrameAction.frame.boundingCenterLocX, tempFrameAction.frame.boundingCenterLocY, tempFrameAction.frame.boundingCenterLocZ);
						Matrix m2 = Matrix.Translation(tempFrameAction.frame.boundingCenter);
						mSource = m1 * mSource;
						mSource = mSource * m2;
					}

					// Position is the fourth row of the adjusted matrix, read after any
					// re-centring.
					frameStepTable.rows[totalActionKeyCount].MatrixPosX = mSource.M41;
					frameStepTable.rows[totalActionKeyCount].MatrixPosY = mSource.M42;
					frameStepTable.rows[totalActionKeyCount].MatrixPosZ = mSource.M43;
					
					// The rotation is stored as a quaternion taken from the scale-free matrix.
					Quaternion q = Quaternion.RotationMatrix(mSource);
					frameStepTable.rows[totalActionKeyCount].QuaternionW = q.W;
					frameStepTable.rows[totalActionKeyCount].QuaternionX = q.X;
					frameStepTable.rows[totalActionKeyCount].QuaternionY = q.Y;
					frameStepTable.rows[totalActionKeyCount].QuaternionZ = q.Z;
					
					// Scale, swing and spin settings are copied as they are from the step's
					// settings.
					frameStepTable.rows[totalActionKeyCount].ScaleX = boneActionSettings.vScale.X;
					frameStepTable.rows[totalActionKeyCount].ScaleY = boneActionSettings.vScale.Y;
					frameStepTable.rows[totalActionKeyCount].ScaleZ = boneActionSettings.vScale.Z;
					
					frameStepTable.rows[totalActionKeyCount].SwingX = boneActionSettings.vSwing.X;
					frameStepTable.rows[totalActionKeyCount].SwingY = boneActionSettings.vSwing.Y;
					frameStepTable.rows[totalActionKeyCount].SwingZ = boneActionSettings.vSwing.Z;
					
					frameStepTable.rows[totalActionKeyCount].SwingSpeed = boneActionSettings.swingSpeed;
					frameStepTable.rows[totalActionKeyCount].SpinSpeed = boneActionSettings.spinSpeed;
					frameStepTable.rows[totalActionKeyCount].IsSwingToSuitNextKey = boneActionSettings.isSwingToSuitNextKey;
					frameStepTable.rows[totalActionKeyCount].IsSpinToSuitNextKey = boneActionSettings.isSpinToSuitNextKey;

					frameStepTable.rows[totalActionKeyCount].ParentBoundaryAngle = boneActionSettings.parentBoundaryAngle;
					frameStepTable.rows[totalActionKeyCount].OppositeParentBoundary = boneActionSettings.oppositeParentBoundary;
					
					totalActionKeyCount++;
				}
			}

			// The stream is rewound before reading and always closed. An empty stream leaves
			// SpecialData unset.
			Stream shaderDataStream = theCharacter.GetAnimationSepecialDataSetStream();
			
			if(shaderDataStream != null)
			{
				if(shaderDataStream.Length > 0)
				{
					byte[] tempA = new byte[shaderDataStream.Length];
					shaderDataStream.Position = 0;
					// The whole length is read into one array in a single call. The cast to int
					// limits this to streams under 2 GB.
					shaderDataStream.Read(tempA, 0, (int) shaderDataStream.Length);
					actionDataSet.miscInfo.SpecialData = tempA;
				}
				shaderDataStream.Close();
			}
			
			// Glow rows are written only for characters that are not EffectCharacter. Each glow
			// step gets one row.
			if(!(theCharacter is EffectCharacter))
			{
				GlowStepTable effectStepTable = actionDataSet.glowStepTable;
				effectStepTable.rows = new GlowStepTableRow[theCharacter.boneAction.effectObject.steps.Count];
				for(int i = 0; i <theCharacter.boneAction.effectObject.steps.Count; ++i)
				{
					effectStepTable.rows[i] = new GlowStepTableRow();
					GlowEffectStep tempEffectStep = (GlowEffectStep) theCharacter.boneAction.effectObject.steps[i];
					effectStepTable.rows[i].TimeScaleReading = tempEffectStep.timeScaleReading;
					effectStepTable.rows[i].SoftingStart = tempEffectStep.softingStart;
					effectStepTable.rows[i].SoftingFinish = tempEffectStep.softingFinish;
					effectStepTable.rows[i].SmothStart = tempEffectStep.smothStart;
					effectStepTable.rows[i].SmothFinish = tempEffectStep.smothFinish;
					effectStepTable.rows[i].SoftTf = tempEffectStep.softTf;
					effectStepTable.rows[i].SoftTfm = tempEffectStep.softTfm;
					effectStepTable.rows[i].SoftTr = tempEffectStep.softTr;
					effectStepTable.rows[i].SoftTrm = tempEffectStep.softTrm;
	
					// Color.Empty is stored as -1 in every channel, as for the specular colour.
					if(tempEffectStep.glowColor != Color.Empty)
					{
						effectStepTable.rows[i].GlowColorA = tempEffectStep.glowColor.A;
						effectStepTable.rows[i].GlowColorR = tempEffectStep.glowColor.R;
						effectStepTable.rows[i].GlowColorG = tempEffectStep.glowColor.G;
						effectStepTable.rows[i].GlowColorB = tempEffectStep.glowColor.B;
					}
					else
					{
						effectStepTable.rows[i].GlowColorA = -1;
						effectStepTable.rows[i].GlowColorR = -1;
						effectStepTable.rows[i].GlowColorG = -1;
						effectStepTable.rows[i].GlowColorB = -1;
					}
					effectStepTable.rows[i].GlowSize = tempEffectStep.glowSize;
					effectStepTable.rows[i].IsGlowEffectBright = tempEffectStep.isGlowEffectBright;
				}
			}

			// Nothing is written here. The caller writes the returned data set under the character
			// and action IDs.
			return actionDataSet;
		}

		private static void CreateNewSoundEffectEntryRow_New(ArrayList effectInfos, SoundEffectTable soundEffectTable, int parentID, bool backGround)
		{
		}
		
		
		/// <summary>
		/// Enable the input of a new group name.
		/// </summary>
		/// <param name="sender">object that sends this event</param>
		/// <param name="e">Data for the event.</param>
		private void btnNewGroup_Click(object sender, System.EventArgs e)
		{
			// Enables group entry. AddNewGroupEngaged and AddNewGroupStandardAndEmbeded disable
			// both controls again after a successful add.
			this.txtGroupName.Enabled = true;
			this.btnNewGroupAdd.Enabled = true;
				
			this.txtGroupName.SelectAll();
			this.txtGroupName.Focus();
		}

		private void btnNewGroupAdd_Click(object sender, System.EventArgs e)
		{
			// null means the group was added. string.Empty means it failed with nothing more to
			// show, and any other text is an error to show. On any failure the group text is
			// selected again for editing.
			string reportString = AddNewGroup();
			if(reportString != null)
			{
				this.txtGroupName.Focus();
				this.txtGroupName.SelectAll();
				if(reportString != string.Empty)
				{
					this.CanRenderAllTime = true;
					MessageBox.Show(reportString);
					this.CanRenderAllTime = false;
					this.UpdateScene();
				}
			}
		}
		
		/// <summary>
		/// Add a new group into the action group table. This operation will possibly fail.
		/// </summary>
		/// <returns></returns>
		private string AddNewGroup()
		{
			// A name that is empty after trimming is refused with a message. The name is trimmed
			// again before use.
			if(this.txtGroupName.Text.Trim() == string.Empty)
			{
				this.txtGroupName.SelectAll();
				this.txtGroupName.Focus();
				return "Input group name can not be empty.";
			}
			// Invalid characters give string.Empty, so btnNewGroupAdd_Click shows no message of
			// its own.
			if(AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed(this.txtGroupName.Text, true))
			{
				this.txtGroupName.SelectAll();
				this.txtGroupName.Focus();
				return string.Empty;
			}

			// The add goes to dsEngage-style handling or to dsCharacter, following actionType.
			if(this.actionType == BoneAction.Type.Engaged)
			{
				return AddNewGroupEngaged();
			}
			else
			{
				return AddNewGroupStandardAndEmbeded();
			}
		}

		/// <summary>
		/// Add a new group into the action group table belonging to engage action. This operation will possibly fail.
		/// </summary>
		/// <returns></returns>
		private string AddNewGroupEngaged()
		{
			// Trimmed again, so a name with spaces around it is checked and stored without them.
			string groupName = this.txtGroupName.Text.Trim();
			
			if(groupName != string.Empty)
			{
				// Checks group nodes in the tree, which include groups added earlier in this
				// dialog but not yet saved.
				foreach(TreeNode groupNode in this.treeView1.Nodes[0].Nodes)
				{
					if(groupNode.Text == groupName)
					{
						return "This group exists already. Please choose another name.";
					}
				}
				// Also checks every EngageIDTable row, so a name already used in the stored engage
				// data is refused.
				foreach(DataRow aRow in dsEngage.Tables["EngageIDTable"].Rows)
				{
					if((string) aRow["GroupName"] == groupName)
					{
						return "There is already a group with the same name in engage category.\r Please choose another name";
					}
				}
				
					
				// Only a tree node is added, with no data row. The group is stored only when an
				// animation is saved into it, because SaveEngageAction writes GroupName on the new
				// EngageIDTable row.
				TreeNode actionGroupNode = new TreeNode(groupName);
				actionGroupNode.ImageIndex = 1;
				actionGroupNode.SelectedImageIndex = 1;
				this.treeView1.Nodes[0].Nodes.Add(actionGroupNode);
				// Selecting the new group makes it the target of the next Save.
				this.treeView1.SelectedNode =  actionGroupNode;
			
				this.txtGroupName.Enabled = false;
				this.btnNewGroupAdd.Enabled = false;
				return null;
			}
			return string.Empty;
		}
		
		/// <summary>
		/// Add a new group into the action group table belonging to standard or embeded action. This operation will possibly fail.
		/// </summary>
		/// <returns></returns>
		private string AddNewGroupStandardAndEmbeded()
		{
			string groupName = this.txtGroupName.Text.Trim();
			if(groupName != string.Empty)
			{	
				// The root node's text is actionType's name, so the group row gets the same
				// TypeName that layout and save compare against.
				string actionTypeName = treeView1.Nodes[0].Text;
				
				// The same name may exist under another type. Only a name and type pair that both
				// match is refused.
				foreach (DataRow actionGroupRow in this.dsCharacter.Tables["ActionGroupTable"].Rows)
				{
					string name = (string) actionGroupRow["Name"];
					name.Trim();
					if(name == groupName && (string) actionGroupRow["TypeName"] == actionTypeName)
					{
						return "There is already a group with the same name.\r Please choose another name";
					}
				}
				
				// A real row is added to dsCharacter, but it reaches disk only when a later save
				// writes the character data set.
				DataRow actionGroupRow2 = this.dsCharacter.Tables["ActionGroupTable"].NewRow();
				actionGroupRow2["Name"] = groupName;
				actionGroupRow2["GUID"] = System.Guid.NewGuid().ToString();
				actionGroupRow2["TypeName"] = actionTypeName;
				actionGroupRow2["IsIntrinsic"] = false;
				this.dsCharacter.Tables["ActionGroupTable"].Rows.Add(actionGroupRow2);
			
				// Rebuilds the tree so the new group appears in table order, and selects it as the
				// save target.
				this.LayOutTreeView(this.actionType.ToString(), groupName, string.Empty);

				this.txtGroupName.Enabled = false;
				this.btnNewGroupAdd.Enabled = false;
				return null;
			}
			return string.Empty;
		}

		/// <summary>
		/// Delete a selected group in the action group table. This operation can possibly fail
		/// </summary>
		/// <param name="sender">object that sends this event</param>
		/// <param name="e">Data for the event.</param>
		private void btnDeleteGroup_Click(object sender, System.EventArgs e)
		{
			// Only group nodes, one level below a type root, can be deleted. A type node or an
			// action node does nothing. A null SelectedNode does nothing either.
			if(this.treeView1.SelectedNode != null && this.treeView1.SelectedNode.Parent != null && this.treeView1.SelectedNode.Parent.Parent == null)
			{
				// Engaged: the engage ID is taken from the last EngageIDTable row with this group
				// name, since the loop does not break.
				if(this.actionType == BoneAction.Type.Engaged)
				{
					
					int engageID = -1;
					foreach(DataRow engageIDRow in this.dsEngage.Tables["EngageIDTable"].Rows)
					{
						if((string) engageIDRow["GroupName"] == this.treeView1.SelectedNode.Text)
						{
							engageID = (int) engageIDRow["ID"];
						}
					}
					if(engageID != -1)
					{
						// Any SetTable row with that ID means characters hold animations for it,
						// so deletion is refused with a message.
						foreach(DataRow aRow in this.dsEngage.Tables["SetTable"].Rows)
						{
							if((int) aRow["EngageID"] == engageID)
							{
								this.CanRenderAllTime = true;
								MessageBox.Show("This group has contained animations, So can not be deleted.");
								this.CanRenderAllTime = false;
								this.UpdateScene();
								return;
							}
						}
					}

					// Rows are collected first and deleted afterwards. Delete on a newly added row
					// removes it from the collection, which would break the enumeration.
					ArrayList deleteCandidates = new ArrayList();
					foreach(DataRow actionGroupRow in this.dsEngage.Tables["EngageIDTable"].Rows)
					{
						if((string) actionGroupRow["GroupName"] == this.treeView1.SelectedNode.Text)
						{
							deleteCandidates.Add(actionGroupRow);
						}
					}
					foreach(object o in deleteCandidates)
					{
						((DataRow) o).Delete();
					}
					// The tree node is removed directly. dsEngage is not written here; the change
					// reaches disk with the next engaged save.
					this.treeView1.SelectedNode.Remove();
				}
				else
				{
					// Group and type names come from the selected node and its parent root.
					string actionTypeName = treeView1.SelectedNode.Parent.Text;
					string actionGroupName = treeView1.SelectedNode.Text;
					DataRow deleteCandidate = null;
							
					foreach (DataRow groupTableRow in this.dsCharacter.Tables["ActionGroupTable"].Rows)
					{
						if(actionGroupName == (string) groupTableRow["Name"] && (string) groupTableRow["TypeName"] == actionTypeName)
						{
							// Any ActionTable row with this group and type blocks the deletion.
							// Otherwise the group row becomes the one to delete.
							foreach (DataRow actionTableRow in this.dsCharacter.Tables["ActionTable"].Rows)
							{
								if((string) actionTableRow["GroupName"] == actionGroupName && (string) actionTableRow["TypeName"] == actionTypeName)
								{
									this.CanRenderAllTime = true;
									MessageBox.Show("There are animations belongs to this group, it can not be delected.");
									this.CanRenderAllTime = false;
									this.UpdateScene();
									return;
								}
							}
							
							deleteCandidate = groupTableRow;
							break;
						}
					}
					
					if(deleteCandidate != null)
					{
						// Delete only marks or removes the row in memory. Re-laying the tree with
						// empty texts selects the root.
						deleteCandidate.Delete();
						
						LayOutTreeView(string.Empty, string.Empty, string.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Save an action belonging to standard or embeded action.
		/// </summary>
		/// <param name="groupName">Action group name</param>
		/// <param name="newName">Action name</param>
		private void SaveNonEngageAction(string groupName, string newName)
		{
			// Set when an existing row with the same name, group and type is found and the user
			// agrees to overwrite it.
			bool found = false;

			// A fresh GUID by default, replaced below only when the row being overwritten is the
			// character's loaded animation.
			string guid = System.Guid.NewGuid().ToString();

			// Runs before the overwrite prompt, so it happens even if the user then declines.
			AnimationStorer.RemoveOrhpanedAniTexture(this.character, this.dsCharacter);

			// Rows with DBNull Name or GroupName are skipped. A matching row prompts for
			// overwrite, and No returns with nothing saved.
			foreach (DataRow actionRow in this.dsCharacter.Tables["ActionTable"].Rows)
			{
				if(actionRow["Name"] != System.DBNull.Value && actionRow["GroupName"] != System.DBNull.Value )
				{
					string name = (string) actionRow["Name"];
					if(newName == name && (string) actionRow["GroupName"] == groupName && (string) actionRow["TypeName"] == this.actionType.ToString())
					{
						this.CanRenderAllTime = true;
						if(DialogResult.No == MessageBox.Show("Are you sure you want to overwrite this animation.", "Warning", 
							MessageBoxButtons.YesNo, MessageBoxIcon.Question))
						{
							this.CanRenderAllTime = false;
							this.UpdateScene();
							this.txtAnimationName.Focus();
							this.txtAnimationName.SelectAll();
							return;
						}
						// The old GUID is kept only when the overwritten row's ID equals the
						// loaded actionID, so Load's GUID preselection still finds the animation
						// after the save.
						if((int) actionRow["ID"] == this.character.boneAction.actionID)
						{
							guid = (string) actionRow["GUID"];
						}
						this.CanRenderAllTime = false;
						this.UpdateScene();
						// The loop goes on after a match, so several rows with the same name,
						// group and type each raise a prompt.
						found = true;
					}
				}
			}
			if(found)
			{
				// The old entry is removed before the new one is added. The -1 marks a non-engaged
				// entry.
				AnimationStorer.DeleteActionEntryInIndividualDataSet(this.dsCharacter, this.character.characterID, groupName, newName, -1, this.actionType.ToString());
			}
			AddAnimationIntoCharacterAnimationCollection(this.dsCharacter, this.character, this.graphicWindow, this.actionType, this.secondsPerScale, guid, newName, groupName);
			// The live GUID is updated so that Load preselects this row the next time the form
			// opens.
			this.character.boneAction.boneActionGuid = guid;
			
			// OK closes the modal form and reports success to the caller.
			this.DialogResult = DialogResult.OK;
		}

		public static void AddAnimationIntoCharacterAnimationCollection(DataSet dsCharacter, Character character, BaseGraphicWindow graphicWindow, 
			BoneAction.Type actionType, float secondsPerScale, string aniGuid, string animationName, string groupName)
		{
			// Order matters. The row comes first, because it supplies the ID and sets the
			// per-frame flags the data set reads. The data set is built next, copying sound files
			// under that ID. The character data set and then the action data set are written last.
			int actionID = CreateNewActionEntryInCharacterIndividualDataSet(dsCharacter, character, groupName, animationName, -1, aniGuid, actionType, secondsPerScale);
			ActionDataSet actionDataSet = CreateNewActionDataSet_New(dsCharacter, character, actionID, graphicWindow, actionType);
			AnimationStorer.WriteCharacterIndividualDataSet(dsCharacter);
			AnimationStorer.WriteCharacterActionDataSet(actionDataSet, character.characterID, actionID);
		}

		/// <summary>
		/// Save an action belonging to engage action.
		/// </summary>
		/// <param name="groupName">Action group name</param>
		/// <param name="newName">Action name</param>
		private void SaveEngageAction(string groupName, string newName)
		{
			// Stays -1 unless an engage entry with the same name and group is found for overwrite.
			int engageID = -1;

			string guid = System.Guid.NewGuid().ToString();
			// A fresh group GUID is used unless an existing row of this group supplies one, so
			// every row in a group shares the same GroupGUID.
			string groupGUID = System.Guid.NewGuid().ToString();
			foreach (DataRow actionRow in this.dsEngage.Tables["EngageIDTable"].Rows)
			{
				if((string) actionRow["GroupName"] == groupName)
				{
					groupGUID = (string) actionRow["GroupGUID"];
					break;
				}
			}

			// An overwrite prompt like the non-engaged one. Yes keeps the old row's GUID, and No
			// returns with nothing changed.
			foreach (DataRow actionRow in this.dsEngage.Tables["EngageIDTable"].Rows)
			{
				if(newName == ((string) actionRow["Name"]) && (string) actionRow["GroupName"] == groupName)
				{
					engageID = (int) actionRow["ID"];
					this.CanRenderAllTime = true;
					if(DialogResult.No == MessageBox.Show("Are you sure you want to overwrite this animation.", "Warning", 
						MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					{
						this.CanRenderAllTime = false;
						this.UpdateScene();
						this.txtAnimationName.Focus();
						this.txtAnimationName.SelectAll();
						return;
					}
					guid = (string) actionRow["GUID"];
					this.CanRenderAllTime = false;
					this.UpdateScene();
					break;
				}
			}

			// On overwrite, each character listed in SetTable for the old ID loses the first
			// ActionTable row with that EngageID. Its data set is written at once, and then the
			// engage entries are removed.
			if(engageID != -1)
			{
				foreach(DataRow dataRow in dsEngage.Tables["SetTable"].Rows)
				{
					if((int) dataRow["EngageID"] == engageID)
					{
						DataSet characterDataSet = AnimationStorer.GetCharacterIndividualDataSet((int) dataRow["CharacterID"]);
						foreach(DataRow actionRow in characterDataSet.Tables["ActionTable"].Rows)
						{
							if((int) actionRow["EngageID"] == engageID)
							{
								actionRow.Delete();
								AnimationStorer.WriteCharacterIndividualDataSet(characterDataSet);
								break;
							}
						}
					}
				}
				AnimationStorer.DeleteEntryInEngageDataSet(dsEngage, engageID, -1, -1);
			}


			
			// The new engage ID is the larger of 99 and the highest existing ID, plus one. An
			// overwritten entry therefore gets a fresh ID, not its old one.
			int tempEngageID = 99;
			foreach (DataRow dataRow in this.dsEngage.Tables["EngageIDTable"].Rows)
			{
				if(tempEngageID < (int) (dataRow["ID"]))
				{
					tempEngageID = (int) (dataRow["ID"]);
				}
			}
			tempEngageID++;
				
			DataRow tempActionRow = this.dsEngage.Tables["EngageIDTable"].NewRow();
			tempActionRow["ID"] = tempEngageID;
			tempActionRow["GUID"] = guid;
			tempActionRow["IsIntrinsic"] = false;
			tempActionRow["Name"] = newName;
			tempActionRow["GroupName"] = groupName;
			tempActionRow["GroupGUID"] = groupGUID;
			
			// Background sound is stored on the engage row. The file is copied with no character
			// and the new engage ID, and the time marks go to the shared engage sound data set.
			if(graphicWindow.soundManager.secondaryBufferBackGround != null)
			{
				tempActionRow["RecordedFromFile"] = graphicWindow.soundManager.recordedFromFile;
				tempActionRow["SecondsPerTimeScaleOnSoundRecording"] = graphicWindow.soundManager.secondsPerTimeScaleOnRecordingBackGround;
				tempActionRow["SoundVolume"] = graphicWindow.soundManager.normalVolumeBackGround;

				this.graphicWindow.soundManager.CopySoundFileToSoundFolder(null, tempEngageID, true);
				DataSet engageSoundDataSet = AnimationStorer.GetEngageActionSoundDataSet();
				if(engageSoundDataSet != null)
				{
					ArrayList deletes = new ArrayList();
					// Old time marks for this ParentID are cleared first, then one row per
					// background mark is added in list order.
					foreach(DataRow aSoundTimeMarkRow in engageSoundDataSet.Tables["SoundTimeMarkTable"].Rows)
					{
						if((int) aSoundTimeMarkRow["ParentID"] == tempEngageID)
						{
							deletes.Add(aSoundTimeMarkRow);
						}
					}
					if(deletes.Count > 0)
					{
						foreach(object o in deletes)
						{
							((DataRow) o).Delete();
						}
					}
				
					DataTable soundTimeMarkTable = engageSoundDataSet.Tables["SoundTimeMarkTable"];
					for(int i = 0; i < this.graphicWindow.soundManager.timeMarksBackGround.Count; ++i)
					{
						TimeMark timeMark = (TimeMark) this.graphicWindow.soundManager.timeMarksBackGround[i];

						DataRow row = soundTimeMarkTable.NewRow();
						row["ParentID"] = tempEngageID;
						row["TimeScaleReading"] = timeMark.timePosition;
						row["On"] = timeMark.on;
						soundTimeMarkTable.Rows.Add(row);
					}

					deletes = new ArrayList();
					// Old sound-effect rows for this engage ID are cleared the same way before new
					// rows are built.
					foreach(DataRow aSoundEffectRow in engageSoundDataSet.Tables["SoundEffectTable"].Rows)
					{
						if((int) aSoundEffectRow["ParentID"] == tempEngageID)
						{
							deletes.Add(aSoundEffectRow);
						}
					}
					if(deletes.Count > 0)
					{
						foreach(object o in deletes)
						{
							((DataRow) o).Delete();
						}
					}
					DataTable soundEffectTable = engageSoundDataSet.Tables["SoundEffectTable"];
					CreateNewSoundEffectEntryRow(this.graphicWindow.soundManager.effectInfosBackGround, soundEffectTable, tempEngageID, true);
					AnimationStorer.WriteEngageActionSoundDataSet(engageSoundDataSet);
				}
			}
			else
			{
				// With no background sound, the row gets false and zeros.
				tempActionRow["RecordedFromFile"] = false;
				tempActionRow["SecondsPerTimeScaleOnSoundRecording"] = 0;
				tempActionRow["SoundVolume"] = 0;
			}

			// The engage row is added only after its sound columns are set.
			this.dsEngage.Tables["EngageIDTable"].Rows.Add(tempActionRow);

			// Clears any SetTable rows already keyed to the new ID before linking the characters.
			ArrayList deletes2 = new ArrayList();
			foreach(DataRow engageActionRow in this.dsEngage.Tables["SetTable"].Rows)
			{
				if((int) engageActionRow["EngageID"] == tempEngageID)
				{
					deletes2.Add(engageActionRow);
				}
			}
			if(deletes2.Count > 0)
			{
				foreach(object o in deletes2)
				{
					((DataRow) o).Delete();
				}
			}

			// Builds a list of distinct character IDs. Two window characters with the same ID
			// share one data set load and one write, and each still gets its own action row.
			ArrayList sharedDataSetCandidates = new ArrayList();

			foreach(Character aCharacter in graphicWindow.containedCharacters)
			{
				bool found = false;
				foreach(int characterID in sharedDataSetCandidates)
				{
					if(aCharacter.characterID == characterID)
					{
						found = true;
						break;
					}
				}
				if(!found)
				{
					sharedDataSetCandidates.Add(aCharacter.characterID);
				}
			}
			
			foreach(int characterID in sharedDataSetCandidates)
			{
				DataSet dataSet = AnimationStorer.GetCharacterIndividualDataSet(characterID);
				foreach(Character aCharacter in graphicWindow.containedCharacters)
				{
					if(aCharacter.characterID == characterID)
					{
						AnimationStorer.RemoveOrhpanedAniTexture(aCharacter, dataSet);
						
						// A fresh GUID is used unless this character took part in the overwritten
						// engage animation and has a GUID, in which case that GUID is kept across
						// the overwrite.
						string tempGuid = System.Guid.NewGuid().ToString();
						if(engageID != -1 && engageID == aCharacter.boneAction.engageID 
							&& aCharacter.boneAction.boneActionGuid != null && aCharacter.boneAction.boneActionGuid != string.Empty)
						{
							tempGuid = aCharacter.boneAction.boneActionGuid;
						}
						// Passing tempEngageID forces TypeName Engaged on the new row and ties it
						// to this engage entry.
						int actionID = CreateNewActionEntryInCharacterIndividualDataSet(dataSet, aCharacter, groupName, newName, tempEngageID, tempGuid, actionType, secondsPerScale);
						ActionDataSet actionDataSet = CreateNewActionDataSet_New(dataSet, aCharacter, actionID, graphicWindow, actionType);
			
						// Each character's action data set is written at once. The shared
						// character data set is written after every character with that ID is
						// done.
						AnimationStorer.WriteCharacterActionDataSet(actionDataSet, aCharacter.characterID, actionID);

						// The live bone action is marked Engaged, so Load's engaged branch finds
						// it next time.
						aCharacter.boneAction.type = this.actionType;
						aCharacter.boneAction.boneActionGuid = tempGuid;
						
						// SetTable links the engage ID to each character and its new action ID.
						DataRow tempSetRow = this.dsEngage.Tables["SetTable"].NewRow();
						tempSetRow["EngageID"] = tempEngageID;
						tempSetRow["CharacterID"] = aCharacter.characterID;
						tempSetRow["ActionID"] = actionID;
						tempSetRow["CharacterName"] = aCharacter.characterName;
						this.dsEngage.Tables["SetTable"].Rows.Add(tempSetRow);
					}
				}
				AnimationStorer.WriteCharacterIndividualDataSet(dataSet);
			}
			// The engage data set is written last, after every character's files.
			AnimationStorer.WriteEngageActionDataSet(this.dsEngage);
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Callback event handler for btnSave IsSaveable.Click event. Save action.
		/// </summary>
		/// <param name="sender">object that sends this event</param>
		/// <param name="e">Data for the event.</param>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Clears the per-save list before anything else runs.
			dataSets.Clear();

			// With no node or only the root selected, a group is first built from txtGroupName. On
			// success the new group is selected, and a failure message is not shown here.
			if(this.treeView1.SelectedNode == null || this.treeView1.SelectedNode.Parent == null)
			{
				if(AddNewGroup() == null)
				{
					// After a successful add, the UI thread is blocked for 500 ms before the save
					// goes on.
					Thread.Sleep(500);
				}
			}

			if(this.treeView1.SelectedNode != null && this.treeView1.SelectedNode.Parent != null)
			{
				string groupName;
				// A selected group node gives its own text as the group name. A selected action
				// node gives its parent's text.
				if(this.treeView1.SelectedNode.Parent.Parent == null)
				{
					groupName = this.treeView1.SelectedNode.Text;
				}
				else
				{
					groupName = this.treeView1.SelectedNode.Parent.Text;
				}

				string newName = txtAnimationName.Text.Trim();

				// Saving under the selected action's own name is refused when that node is italic,
				// which marks an intrinsic row.
				if(this.treeView1.SelectedNode.Parent.Parent != null)
				{
					if(newName == this.treeView1.SelectedNode.Text && this.treeView1.SelectedNode.NodeFont != null && this.treeView1.SelectedNode.NodeFont.Style == FontStyle.Italic)
					{
						CanRenderAllTime = true;
						MessageBox.Show("Can not override the existing animation, because it is override protected.\r Please use a different name.", "Saving Animation", MessageBoxButtons.OK, MessageBoxIcon.Hand); 
						CanRenderAllTime = false;
						UpdateScene();
						return;
					}
				}

				// An empty name after trimming is refused with a message. Otherwise the name is
				// checked and saved.
				if(newName != string.Empty)
				{
					// Invalid names redraw the scene and select the name text for editing, with no
					// message here.
					if(AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed(newName, true))
					{
						RefreshScene();
						this.txtAnimationName.SelectAll();
						this.txtAnimationName.Focus();
						return;
					}
					// The save goes to the character collection or to the engage collection,
					// following actionType.
					if(this.actionType != BoneAction.Type.Engaged)
					{
						SaveNonEngageAction(groupName, newName);
					}
					else
					{
						SaveEngageAction(groupName, newName);
					}
				}
				else
				{
					this.txtAnimationName.Focus();
					this.CanRenderAllTime = true;
					MessageBox.Show("Animation name can not be empty.");
					this.CanRenderAllTime = false;
					this.UpdateScene();
				}
			}
			else
			{
				// Reached when no group is selected even after the attempt to add one.
				this.CanRenderAllTime = true;
				MessageBox.Show("Please select or create a new group to contain the animation.");
				this.CanRenderAllTime = false;
				this.UpdateScene();
			}
		}

		/// <summary>
		/// Callback event handler for btnSavePlus.Click event. Make the animation name unique, then save action.
		/// </summary>
		/// <param name="sender">object that sends this event</param>
		/// <param name="e">Data for the event.</param>
		private void btnSavePlus_Click(object sender, System.EventArgs e)
		{
			// A non-empty name is replaced by My3DUtil.CreateUniqueName's result, and then the
			// normal save path runs.
			if(this.txtAnimationName.Text != null && txtAnimationName.Text != string.Empty)
			{
				this.txtAnimationName.Text = My3DUtil.CreateUniqueName(this.txtAnimationName.Text);
			}
			this.btnSave_Click(null, null);
		}
		
		/// <summary>
		/// Callback event handler for btnCancel.Click event. Cancel this step.
		/// </summary>
		/// <param name="sender">object that sends this event</param>
		/// <param name="e">Data for the event.</param>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel closes the modal form without saving.
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Callback event handler for treeView1's AfterSelect event. Expand the tree node.
		/// </summary>
		/// <param name="sender">object that sends this event</param>
		/// <param name="e">Data for the event.</param>
		private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Expands each selected node. Selecting an animation node copies its name into the
			// text box, so clicking an existing animation sets up an overwrite.
			e.Node.Expand();

			if(e.Node.Parent != null && e.Node.Parent.Parent != null)
			{
				this.txtAnimationName.Text = e.Node.Text;
			}
		}

		/// <summary>
		/// Callback event handler for AnimationSaveForm's KeyDown event. Cancel operating.
		/// </summary>
		/// <param name="sender">object that sends this event</param>
		/// <param name="e">Data for the event.</param>
		private void AnimationSaveForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Escape sets Cancel, which closes the modal form without saving.
			if(e.KeyCode == Keys.Escape)
			{
				this.DialogResult = DialogResult.Cancel;
			}
		}
	}
}
