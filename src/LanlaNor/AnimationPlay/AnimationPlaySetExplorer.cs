/*
 * A Windows Forms dialog for browsing stored animation play sets arranged as a four-level tree of
 * studio, project, group and set folders, used in one of two modes chosen at construction: saving
 * the current play set under a group, or retrieving an existing one. On load it reads the studio
 * table and play-set data set through the storer classes, fills the tree and selects the node for
 * the current play set. Context-menu, label-edit and drag-drop handlers first apply each create,
 * rename, delete, hide or move to the data set through CharacterAnimationPlayStorer, then mirror
 * the change in the tree. The last selected path is kept in static fields so the next instance
 * reopens at the same place.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using LanlaNor; 
using SlimDX;
using LanlaNor.AnimationDesign;
using AnimationPlayTreeNode = LanlaNor.AnimationDesign.BaseExplorerOperation.AnimationPlayTreeNode;
using TreeNodeSorter = LanlaNor.AnimationDesign.BaseExplorerOperation.TreeNodeSorter;

namespace LanlaNor.AnimationPlay
{
	/// <summary>
	/// Summary description for AnimationPlaySetExplorer.
	/// </summary>
	public class AnimationPlaySetExplorer : FrontOperationForm
	{
        #region Save field
        /// <summary>
        /// These four static fields hold the studio, project, group and set names of the node
        /// selected when the last explorer closed; they are shared by every instance, written in
        /// the Closed handler and read once in Load to restore the tree position.
        /// </summary>
        private static string studioNameSave;
        private static string projectNameSave;
        private static string groupNameSave;
        private static string setNameSave;
        #endregion

        /// <summary>
        /// Maximum gap, in milliseconds, between two left clicks on the same set node in retrieve
        /// mode for them to count as a double click that triggers Select.
        /// </summary>
        private int clickInterval = BaseAppForm.MouseBtnDoubleClickInterval;
        
        /// <summary>
        /// Play set being saved (save mode) or the one returned (retrieve mode); it is nulled after
        /// a successful save and replaced by the loaded set after a successful open.
        /// </summary>
        public AnimationPlaySet playSet;
        
        /// <summary>
        /// Both are loaded in the Load handler and passed to every storer call, so every tree edit
        /// works against these same two objects.
        /// </summary>
        private DataSet dsAnimationPlaySetList;
        private DataTable dtStudioList;
        /// <summary>
        /// True when the dialog retrieves a play set, false when it saves one; it decides button
        /// text, name-box visibility, double-click behaviour and what btnSave_Click does.
        /// </summary>
        private bool retreavingPlaySet;
        #region Move/Copy selection handling
        /// <summary>
        /// Last set node left-clicked in retrieve mode and the time of that click, compared against
        /// the next click to detect a double click.
        /// </summary>
        private TreeNode selectedSetNodeSave;
        private DateTime selectedSetNodeSelectTimeSave;
        /// <summary>
        /// Passed by reference to the shared drag-over routine so its value carries over from one
        /// DragOver event to the next.
        /// </summary>
        private float dragOverTimeSave = 0.0f;
        /// <summary>
        /// Node under the last left mouse-down; MouseMove starts a drag from it and clears it once
        /// no button is held.
        /// </summary>
        private TreeNode dragDropNodeSave;
        #endregion
        
        #region Controls definitions
        public System.Windows.Forms.TreeView treeViewAnimationPlaySet;
        private System.Windows.Forms.TextBox txtAnimationName;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblAniSetName;
        private System.Windows.Forms.ContextMenu contextMenu1;
        private System.Windows.Forms.MenuItem mnuRename;
        private System.Windows.Forms.MenuItem mnuDelete;
        private System.Windows.Forms.MenuItem mnuSelect;
        private System.Windows.Forms.MenuItem mnuNewProject;
        private System.Windows.Forms.MenuItem mnuNewGroup;
        private System.Windows.Forms.MenuItem mnuHideStudio;
        private System.Windows.Forms.MenuItem mnuUnhideStudio;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItem2;
        private ImageList imageListPlaySet;
        private System.ComponentModel.IContainer components;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public AnimationPlaySetExplorer()
        {
            this.InitializeComponent();

            this.Icon = AbstractGraphicWindow.FormIcon;
        }
		/// <summary>
		/// Constructor
		/// </summary>
		public AnimationPlaySetExplorer(bool retreavingPlaySet, AnimationPlaySet playSet, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm) : 
            base(graphicWindow, parentForm)
		{
			InitializeComponent();

            this.Icon = AbstractGraphicWindow.FormIcon;
            this.playSet = playSet;
            this.retreavingPlaySet = retreavingPlaySet;
            // Retrieve mode needs no name entry, so the label and text box are hidden and the
            // button reads Select; save mode shows them and the button reads Save.
            if (this.retreavingPlaySet)
            {
                lblAniSetName.Visible = false;
                txtAnimationName.Visible = false;
                btnSave.Text = "Select";
            }
            else
            {
                lblAniSetName.Visible = true;
                txtAnimationName.Visible = true;
                btnSave.Text = "Save";
            }
		}
		#endregion
		#region Clean up code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Designer
		/// <summary>
		/// Builds the controls and wires the handlers; the File menu's "Unhide hidden studios" item
		/// shares mnuUnhideStudio_Click with the context menu, and every context-menu item is later
		/// shown or hidden per click in the MouseDown handler.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AnimationPlaySetExplorer));
            this.components = new System.ComponentModel.Container();
            this.treeViewAnimationPlaySet = new System.Windows.Forms.TreeView();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.mnuSelect = new System.Windows.Forms.MenuItem();
            this.mnuRename = new System.Windows.Forms.MenuItem();
            this.mnuDelete = new System.Windows.Forms.MenuItem();
            this.mnuNewProject = new System.Windows.Forms.MenuItem();
            this.mnuNewGroup = new System.Windows.Forms.MenuItem();
            this.mnuHideStudio = new System.Windows.Forms.MenuItem();
            this.mnuUnhideStudio = new System.Windows.Forms.MenuItem();
            this.txtAnimationName = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblAniSetName = new System.Windows.Forms.Label();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.imageListPlaySet = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // imageListCharacterList
            // 
            this.imageListCharacterList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCharacterList.ImageStream")));
            // 
            // treeViewAnimationPlaySet
            // 
            this.treeViewAnimationPlaySet.AllowDrop = true;
            this.treeViewAnimationPlaySet.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewAnimationPlaySet.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewAnimationPlaySet.ContextMenu = this.contextMenu1;
            this.treeViewAnimationPlaySet.HideSelection = false;
            this.treeViewAnimationPlaySet.ImageList = this.imageListPlaySet;
            this.treeViewAnimationPlaySet.Indent = 19;
            this.treeViewAnimationPlaySet.ItemHeight = 16;
            this.treeViewAnimationPlaySet.Location = new System.Drawing.Point(2, 41);
            this.treeViewAnimationPlaySet.Name = "treeViewAnimationPlaySet";
            this.treeViewAnimationPlaySet.Size = new System.Drawing.Size(352, 375);
            this.treeViewAnimationPlaySet.TabIndex = 1;
            this.treeViewAnimationPlaySet.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewAnimationPlaySet_MouseDown);
            this.treeViewAnimationPlaySet.DragOver += new System.Windows.Forms.DragEventHandler(this.treeViewAnimationPlaySet_DragOver);
            this.treeViewAnimationPlaySet.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewAnimationPlaySet_AfterLabelEdit);
            this.treeViewAnimationPlaySet.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeViewAnimationPlaySet_MouseMove);
            this.treeViewAnimationPlaySet.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeViewAnimationPlaySet_DragDrop);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSelect,
            this.mnuRename,
            this.mnuDelete,
            this.mnuNewProject,
            this.mnuNewGroup,
            this.mnuHideStudio,
            this.mnuUnhideStudio});
            // 
            // mnuSelect
            // 
            this.mnuSelect.Index = 0;
            this.mnuSelect.Text = "Select";
            this.mnuSelect.Click += new System.EventHandler(this.mnuSelect_Click);
            // 
            // mnuRename
            // 
            this.mnuRename.Index = 1;
            this.mnuRename.Text = "Rename";
            this.mnuRename.Click += new System.EventHandler(this.mnuRename_Click);
            // 
            // mnuDelete
            // 
            this.mnuDelete.Index = 2;
            this.mnuDelete.Text = "Delete";
            this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
            // 
            // mnuNewProject
            // 
            this.mnuNewProject.Index = 3;
            this.mnuNewProject.Text = "New project folder";
            this.mnuNewProject.Click += new System.EventHandler(this.mnuNewProject_Click);
            // 
            // mnuNewGroup
            // 
            this.mnuNewGroup.Index = 4;
            this.mnuNewGroup.Text = "New group folder";
            this.mnuNewGroup.Click += new System.EventHandler(this.mnuNewGroup_Click);
            // 
            // mnuHideStudio
            // 
            this.mnuHideStudio.Index = 5;
            this.mnuHideStudio.Text = "Hide this studio folder";
            this.mnuHideStudio.Click += new System.EventHandler(this.mnuHideStudio_Click);
            // 
            // mnuUnhideStudio
            // 
            this.mnuUnhideStudio.Index = 6;
            this.mnuUnhideStudio.Text = "Unhide studio folers";
            this.mnuUnhideStudio.Click += new System.EventHandler(this.mnuUnhideStudio_Click);
            // 
            // txtAnimationName
            // 
            this.txtAnimationName.Location = new System.Drawing.Point(122, 11);
            this.txtAnimationName.Name = "txtAnimationName";
            this.txtAnimationName.Size = new System.Drawing.Size(144, 20);
            this.txtAnimationName.TabIndex = 2;
            this.txtAnimationName.Text = "";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(272, 9);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(80, 23);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblAniSetName
            // 
            this.lblAniSetName.Location = new System.Drawing.Point(10, 11);
            this.lblAniSetName.Name = "lblAniSetName";
            this.lblAniSetName.Size = new System.Drawing.Size(104, 16);
            this.lblAniSetName.TabIndex = 4;
            this.lblAniSetName.Text = "animation set name";
            this.lblAniSetName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem3,
            this.menuItem2});
            this.menuItem1.Text = "File";
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 0;
            this.menuItem3.Text = "Unhide hidden studios";
            this.menuItem3.Click += new System.EventHandler(this.mnuUnhideStudio_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.Text = "Close";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // imageListPlaySet
            // 
            this.imageListPlaySet.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListPlaySet.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPlaySet.ImageStream")));
            this.imageListPlaySet.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // AnimationPlaySetExplorer
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(356, 418);
            this.Controls.Add(this.lblAniSetName);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtAnimationName);
            this.Controls.Add(this.treeViewAnimationPlaySet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "AnimationPlaySetExplorer";
            this.Text = "Animation Play Set Explorer";
            this.Load += new System.EventHandler(this.AnimationPlaySetExplorer_Load);
            this.Closed += new System.EventHandler(this.AnimationPlaySetExplorer_Closed);
            this.ResumeLayout(false);

        }
        #endregion

        #region Windows SetEvent Handling
        /// <summary>
        /// Loads the data, builds the tree at the last saved position and then tries to select the
        /// node of the current play set; any exception while loading is reported with a single
        /// message box and leaves the tree as far as it got.
        /// </summary>
        private void AnimationPlaySetExplorer_Load(object sender, EventArgs e)
        {
            try
            {
                this.dtStudioList = AnimationStorer.GetStudioListTable();
                this.dsAnimationPlaySetList = CharacterAnimationPlayStorer.GetAnimationPlayBaseDataSet();

                // On a first open all four saved names are still null; afterwards they hold the
                // path recorded by the previous instance's Closed handler.
                this.PopulateTreeNode(studioNameSave, projectNameSave, groupNameSave, setNameSave);
                // A play set without a set GUID has never been stored, so there is no row to find
                // and the tree keeps the restored selection.
                if (this.playSet.setGuid != null && this.playSet.setGuid != string.Empty)
                {
                    foreach (DataRow drow in this.dsAnimationPlaySetList.Tables["PlaySetTable"].Rows)
                    {
                        if ((string)drow["SetGuid"] == this.playSet.setGuid)
                        {
                            // The studio row holds only a GUID, so its name is looked up in
                            // dtStudioList; the four names then form the path studio, project,
                            // group, set that is walked down the tree to reach the set node.
                            this.treeViewAnimationPlaySet.SelectedNode = TreeNodeSorter.FindTreeNodeCascade(this.treeViewAnimationPlaySet.Nodes, true, new string[] { 
                                CharacterAnimationPlayStorer.FindStudioName(this.dtStudioList, (string)drow["StudioGuid"]),                                 
                                (string)drow["projectName"],
                                (string)drow["GroupName"],
                                (string)drow["SetName"],
                                });
                            // In retrieve mode only the selection matters; in save mode the set's
                            // name is also put into the name box so that Save would target the
                            // same set.
                            if (this.retreavingPlaySet)
                            {
                                break;
                            }
                            this.txtAnimationName.Text = (string)drow["SetName"];
                            break;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                MessageBox.Show("Failed to load data.\rFile may be removed or damaged.", "Loading Play Set Data", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Set outside the try so the dialog stays on top even when loading failed.
            this.TopMost = true;
        }
        #endregion
        #region Base type methods - tree populating
        /// <summary>
        /// Populate the tree node.
        /// </summary>
        public void PopulateTreeNode(string studioName, string projectName, string groupName, string setName)
        {
            BaseExplorerOperation.PopulateAnimationPlaySetTreeNode(this.treeViewAnimationPlaySet, this.dtStudioList, this.dsAnimationPlaySetList, studioName, projectName, groupName, setName, false);
        }
        #endregion
        
        #region Button event handling - Button save event handling
        /// <summary>
        /// The one button serves both modes: it saves in save mode and opens the selected set in
        /// retrieve mode; mnuSelect and the double click in MouseDown come through here as well.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (!this.retreavingPlaySet)
            {
                this.SaveAnimationSet();
                return;
            }
            this.OpenAnimationSet();
        }
        #endregion
        #region Saving
        /// <summary>
        /// Saves playSet under the group that holds the selected node, using the trimmed name box
        /// text; selecting either a group or a set inside it gives the same target group.
        /// </summary>
        private void SaveAnimationSet()
        {
            // With nothing selected the click does nothing and shows no message.
            if (this.treeViewAnimationPlaySet.SelectedNode != null)
            {
                AnimationPlayTreeNode selectedNode = (AnimationPlayTreeNode)this.treeViewAnimationPlaySet.SelectedNode;
                if (selectedNode.isGroupNode || selectedNode.isSetNode)
                {
                    // groupNode is the group itself for a group node and the parent group for a
                    // set node, so groupNode.Nodes is always the list of sibling sets.
                    TreeNode groupNode = selectedNode.groupNode;
                    string aniSetName = this.txtAnimationName.Text.Trim();
                    // An italic node marks a protected set; saving over it under its own name is
                    // refused, while any other name in the same group is still allowed.
                    if (selectedNode.isSetNode && selectedNode.Text == aniSetName && selectedNode.NodeFont != null && selectedNode.NodeFont.Style == FontStyle.Italic)
                    {
                        //issue message
                        this.CanRenderAllTime = true;
                        MessageBox.Show("Can not override the existing play set, because it is override protected.\r Please use a different name.", "Saving Play Set", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.CanRenderAllTime = false;
                        this.UpdateScene();
                        return;
                    }
                    // An empty or blank name makes the click do nothing, with no message.
                    if (aniSetName != null && aniSetName != string.Empty)
                    {
                        // The storer check is given the name with the true flag; on a bad name the
                        // name box is selected and focused so it can be retyped.
                        if (AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed(aniSetName, true))
                        {
                            this.RefreshScene();                            
                            this.txtAnimationName.SelectAll();
                            this.txtAnimationName.Focus();
                            return;
                        }
                        bool isOverride = false;
                        // A name that matches a set in the group asks for confirmation; No aborts
                        // the save, Yes passes isOverride so the storer replaces the existing
                        // entry instead of adding a second one.
                        foreach (TreeNode setNode in groupNode.Nodes)
                        {
                            if (setNode.Text == aniSetName)
                            {
                                this.CanRenderAllTime = true;
                                if (DialogResult.No == MessageBox.Show("Are you sure you want to overwrite this play set ?", string.Empty, MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question))
                                {
                                    return;
                                }
                                isOverride = true;
                                break;     
                            }
                        }
                        try
                        {
                            // The path is read upward from the group: groupNode.Parent.Parent is
                            // the studio and groupNode.Parent is the project.
                            CharacterAnimationPlayStorer.AddAnimationPlayDataSet(
                                this.dsAnimationPlaySetList, 
                                this.dtStudioList, 
                                isOverride, 
                                groupNode.Parent.Parent.Text, 
                                groupNode.Parent.Text, 
                                groupNode.Text,  
                                aniSetName, 
                                this.playSet);
                            // playSet is cleared before closing, so a caller that reads the field
                            // after a save gets null; on an exception the form stays open and the
                            // full exception text is shown.
                            this.playSet = null;
                            this.Close();
                        }
                        catch (System.Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show(ex.ToString());
                        }
                    }
                }
                else
                {
                    this.CanRenderAllTime = true;
                    MessageBox.Show("Please select or create a path.", "Saving Animation Play Setting", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    this.CanRenderAllTime = false;
                }
            }
        }
        #endregion
        #region Retrieving
        /// <summary>
        /// Loads the selected set from the data set and ends the dialog with OK; selecting a
        /// non-set node does nothing.
        /// </summary>
        private void OpenAnimationSet()
        {
            if (this.treeViewAnimationPlaySet.SelectedNode != null)
            {
                AnimationPlayTreeNode selectedNode = (AnimationPlayTreeNode)this.treeViewAnimationPlaySet.SelectedNode;
                if (selectedNode.isSetNode)
                {
                    try
                    {
                        AnimationPlaySet newPlaySet = CharacterAnimationPlayStorer.GetAnimationSet(
                            this.dsAnimationPlaySetList, 
                            this.dtStudioList,
                            selectedNode.studioNode.Text,
                            selectedNode.projectNode.Text, 
                            selectedNode.groupNode.Text,
                            selectedNode.setNode.Text);
                        // If the storer returns null, the previous playSet is kept, but the dialog
                        // still ends with OK.
                        if (newPlaySet != null)
                        {
                            this.playSet = newPlaySet;
                        }
                        // Setting DialogResult on a form shown with ShowDialog closes it and
                        // returns this value to the caller.
                        this.DialogResult = DialogResult.OK;
                    }
                    catch (System.Exception ex)
                    {
                        this.CanRenderAllTime = true;
                        MessageBox.Show("Failed to load the play set.\rFile may be removed or damaged.\r" + ex.Message, "Loading Play Set Data", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.CanRenderAllTime = false;
                    }
                }
            }
        }
        #endregion

        #region Menu item event handling
        /// <summary>
        /// Creates a project folder under the studio of the selected studio or project node, adds
        /// its tree node and starts an in-place rename.
        /// </summary>
        private void mnuNewProject_Click(object sender, EventArgs e)
        {
            if (this.treeViewAnimationPlaySet.SelectedNode != null)
            {
                AnimationPlayTreeNode selectedNode = (AnimationPlayTreeNode)this.treeViewAnimationPlaySet.SelectedNode;
                if (selectedNode.isStudioNode || selectedNode.isProjectNode)
                {
                    string studioName = selectedNode.studioNode.Text;
                    string newProName = "New Project";
                    ArrayList nameList = new ArrayList();
                    foreach (TreeNode node in selectedNode.studioNode.Nodes)
                    {
                        nameList.Add(node.Text);
                    }
                    // The default name is made unique against the names of the studio's existing
                    // projects, so repeated use never creates two projects with the same name.
                    newProName = My3DUtil.GetUniqueName(nameList, newProName);
                    try
                    {
                        // The data entry is created first; if it throws, the tree is left
                        // unchanged and the failure is silently ignored.
                        CharacterAnimationPlayStorer.CreateNewProjectEntry(this.dsAnimationPlaySetList, this.dtStudioList, studioName, newProName);
                        AnimationPlayTreeNode newNode = new AnimationPlayTreeNode(newProName);
                        newNode.AddTo(selectedNode.studioNode.Nodes);
                        this.treeViewAnimationPlaySet.SelectedNode = newNode;
                        // Calling the rename handler directly opens label editing on the new node,
                        // which is selected on the previous line.
                        this.mnuRename_Click(null, null);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as mnuNewProject_Click one level lower: from a project or group node it
        /// creates a uniquely named group in that project, adds the node and starts renaming it.
        /// </summary>
        private void mnuNewGroup_Click(object sender, EventArgs e)
        {
            if (this.treeViewAnimationPlaySet.SelectedNode != null)
            {
                AnimationPlayTreeNode selectedNode = (AnimationPlayTreeNode)this.treeViewAnimationPlaySet.SelectedNode;
                if (selectedNode.isProjectNode || selectedNode.isGroupNode)
                {
                    string studioName = selectedNode.studioNode.Text;
                    string projectName = selectedNode.projectNode.Text;
                    string newGroupName = "New Group";
                    ArrayList nameList = new ArrayList();
                    foreach (TreeNode node in selectedNode.projectNode.Nodes)
                    {
                        nameList.Add(node.Text);
                    }

                    newGroupName = My3DUtil.GetUniqueName(nameList, newGroupName);
                    try
                    {
                        CharacterAnimationPlayStorer.CreateNewGroupEntry(this.dsAnimationPlaySetList, this.dtStudioList, studioName, projectName, newGroupName);
                        AnimationPlayTreeNode newNode = new AnimationPlayTreeNode(newGroupName);
                        newNode.AddTo(selectedNode.projectNode.Nodes);
                        this.treeViewAnimationPlaySet.SelectedNode = newNode;
                        this.mnuRename_Click(null, null);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the selected project, group or set after a Yes confirmation whose message shows
        /// its full path; studio nodes cannot be deleted here, only hidden.
        /// </summary>
        private void mnuDelete_Click(object sender, EventArgs e)
        {
            if (this.treeViewAnimationPlaySet.SelectedNode != null)
            {
                AnimationPlayTreeNode selectedNode = (AnimationPlayTreeNode)this.treeViewAnimationPlaySet.SelectedNode;
                if (selectedNode.isProjectNode)
                {
                    this.CanRenderAllTime = true;
                    if (DialogResult.Yes
                        ==
                    MessageBox.Show(
                        "Are you sure you want to delete '"+selectedNode.Parent.Text+" > "+ selectedNode.Text+"' and all the contents it contains?",
                        string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                    {
                        try
                        {
                            CharacterAnimationPlayStorer.DeleteProject(this.dsAnimationPlaySetList, this.dtStudioList, selectedNode.studioNode.Text, selectedNode.projectNode.Text);
                            // The tree node is removed only after the storer delete succeeds, so a
                            // failed delete leaves tree and data matching; only project failures
                            // show a message, group and set failures are swallowed.
                            selectedNode.Parent.Nodes.Remove(selectedNode);
                        }
                        catch (System.Exception ex)
                        {
                            MessageBox.Show("Failed to delete project folder.\r" + ex.Message, "Deleting Project", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    this.CanRenderAllTime = false;
                }
                else if (selectedNode.isGroupNode)
                {
                    this.CanRenderAllTime = true;
                    if (DialogResult.Yes
                        ==
                    MessageBox.Show(
                        "Are you sure you want to delete '" + selectedNode.Parent.Parent.Text + " > " + selectedNode.Parent.Text + " > " + selectedNode.Text + "' and all the contents it contains?",
                        string.Empty, MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation))
                    {
                        try
                        {
                            CharacterAnimationPlayStorer.DeleteGroup(this.dsAnimationPlaySetList,  this.dtStudioList, selectedNode.studioNode.Text, selectedNode.projectNode.Text, selectedNode.groupNode.Text);
                            selectedNode.Parent.Nodes.Remove(selectedNode);
                        }
                        catch
                        {
                        }
                    }
                    this.CanRenderAllTime = false;
                }
                else if (selectedNode.isSetNode)
                {
                    this.CanRenderAllTime = true;
                    if (DialogResult.Yes
                        ==
                    MessageBox.Show(
                        "Are you sure you want to delete '" + selectedNode.Parent.Parent.Parent.Text + " > " + selectedNode.Parent.Parent.Text + " > " + selectedNode.Parent.Text + " > " + selectedNode.Text + "'?", 
                        string.Empty, MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation))
                    {
                        try
                        {
                            CharacterAnimationPlayStorer.DeleteAnimationSet(this.dsAnimationPlaySetList, this.dtStudioList, selectedNode.studioNode.Text, selectedNode.projectNode.Text, selectedNode.groupNode.Text, selectedNode.setNode.Text);
                            
                            selectedNode.Parent.Nodes.Remove(selectedNode);
                        }
                        catch
                        {
                        }
                    }
                    this.CanRenderAllTime = false;
                }
            }
        }
        private void mnuSelect_Click(object sender, System.EventArgs e)
        {
            this.btnSave_Click(null, null);
        }
        /// <summary>
        /// LabelEdit is switched on just for this edit and switched off again in AfterLabelEdit, so
        /// labels cannot be edited by clicking a node directly.
        /// </summary>
        private void mnuRename_Click(object sender, System.EventArgs e)
        {
            if (this.treeViewAnimationPlaySet.SelectedNode != null)
            {
                this.treeViewAnimationPlaySet.LabelEdit = true;
                this.treeViewAnimationPlaySet.SelectedNode.BeginEdit();
            }
        }
        private void mnuHideStudio_Click(object sender, System.EventArgs e)
        {
            if (this.treeViewAnimationPlaySet.SelectedNode != null)
            {
                try
                {
                    AnimationPlayTreeNode selectedNode = (AnimationPlayTreeNode)this.treeViewAnimationPlaySet.SelectedNode;
                    // Only studio nodes can be hidden; the studio is recorded as hidden in the
                    // data set and its node removed, and any failure is swallowed.
                    if (selectedNode.isStudioNode)
                    {
                        CharacterAnimationPlayStorer.AddHiddenStudio(this.dsAnimationPlaySetList, this.dtStudioList, selectedNode.studioNode.Text);
                        selectedNode.Remove();
                    }
                }
                catch
                {
                }
            }
        }

        private void mnuUnhideStudio_Click(object sender, System.EventArgs e)
        {
            // The child dialog gets the same data set and studio table so unhidden studios are
            // recorded in the objects this explorer uses; the form is disposed after the modal
            // call returns.
            HiddenStudioFolderForm hiddenStudioFolderForm = new HiddenStudioFolderForm(this.graphicWindow, this, this.dsAnimationPlaySetList, this.dtStudioList, this);
            hiddenStudioFolderForm.ShowDialog();
            hiddenStudioFolderForm.Dispose();
        }
        #endregion
        
        #region Tree drag-drop event handling
        /// <summary>
        /// Rebuilds the context menu on each mouse-down: all items are hidden, and a right click
        /// then shows only the ones fitting the clicked node's level. The same handler also
        /// prefills the save name, detects double clicks in retrieve mode and records the node that
        /// a drag may start from.
        /// </summary>
        private void treeViewAnimationPlaySet_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.treeViewAnimationPlaySet.ContextMenu = this.contextMenu1;
            foreach (MenuItem menu in this.contextMenu1.MenuItems)
            {
                menu.Visible = false;
            }
            // While a label is being edited, the context menu is detached so a right click does
            // not interfere with the edit.
            if (((System.Windows.Forms.TreeView)sender).SelectedNode != null && ((System.Windows.Forms.TreeView)sender).SelectedNode.IsEditing)
            {
                this.treeViewAnimationPlaySet.ContextMenu = null;
                return;
            }
            // An empty tree, which can happen when every studio is hidden, offers only the unhide
            // item on right click.
            if (this.treeViewAnimationPlaySet.Nodes.Count == 0)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    foreach (MenuItem menu in this.contextMenu1.MenuItems)
                    {
                        menu.Visible = false;
                    }
                    this.mnuUnhideStudio.Visible = true;
                }
                return;
            }
            TreeNode selectedNode = ((System.Windows.Forms.TreeView)sender).GetNodeAt(e.X, e.Y);
            if (selectedNode != null)
            {
                AnimationPlayTreeNode animationPlayTreeNode = (AnimationPlayTreeNode)selectedNode;
                // In save mode, clicking any set node copies its name into the name box, so the
                // next Save targets that set.
                if (!this.retreavingPlaySet && animationPlayTreeNode.isSetNode)
                {
                    this.txtAnimationName.Text = animationPlayTreeNode.Text;
                }
                if (this.retreavingPlaySet)
                {
                    if (selectedNode != null && e.Button == MouseButtons.Left && animationPlayTreeNode.isSetNode)
                    {
                        if (selectedNode == this.selectedSetNodeSave)
                        {
                            // A second left click on the same set within clickInterval
                            // milliseconds acts like Select; e.g. clicks 150 ms apart with a 300
                            // ms interval open the set.
                            if ((System.DateTime.Now - this.selectedSetNodeSelectTimeSave).TotalMilliseconds < clickInterval)
                            {
                                //select  the play set name.
                                this.btnSave_Click(null, null);
                            }
                        }            
                        this.selectedSetNodeSave = selectedNode;
                        this.selectedSetNodeSelectTimeSave = System.DateTime.Now;
                    }
                    
                }
                // Left button: remember the node so MouseMove can start dragging it.
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    this.dragDropNodeSave = selectedNode;
                }
                // Right button selects the node under the cursor first, since the menu handlers
                // all act on SelectedNode.
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    ((System.Windows.Forms.TreeView)sender).SelectedNode = selectedNode;
                    // Italic marks a protected node, so rename is disabled for it but still shown.
                    if (((System.Windows.Forms.TreeView)sender).SelectedNode.NodeFont != null && ((System.Windows.Forms.TreeView)sender).SelectedNode.NodeFont.Style == FontStyle.Italic)
                    {
                        this.mnuRename.Enabled = false;
                    }
                    else
                    {
                        this.mnuRename.Enabled = true;
                    }
                    // Visible items per level: studio gets new project, hide and unhide; project
                    // gets rename, delete, new project and new group; group gets rename, delete
                    // and new group; set gets select, rename and delete.
                    if (!animationPlayTreeNode.isStudioNode)
                    {
                        if (!animationPlayTreeNode.isProjectNode)
                        {
                            if (!animationPlayTreeNode.isGroupNode)
                            {
                                if (animationPlayTreeNode.isSetNode)
                                {
                                    mnuSelect.Visible = true;
                                    mnuRename.Visible = true;
                                    mnuDelete.Visible = true;
                                } // node = set
                            } // node != group
                            else
                            {
                                mnuRename.Visible = true;
                                mnuDelete.Visible = true;
                                mnuNewGroup.Visible = true;
                            }
                        }// node != project
                        else
                        {
                            mnuRename.Visible = true;
                            mnuDelete.Visible = true;
                            mnuNewProject.Visible = true;
                            mnuNewGroup.Visible = true;
                        }
                    }//node != studio 
                    else
                    {
                        mnuNewProject.Visible = true;
                        mnuHideStudio.Visible = true;
                        mnuUnhideStudio.Visible = true;
                    }
                }//button right
            }//node !=null
        }

        /// <summary>
        /// Checks an edited label and applies it to the data set before changing the node text; any
        /// rejected or failed rename leaves the old text in place.
        /// </summary>
        private void treeViewAnimationPlaySet_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            this.treeViewAnimationPlaySet.LabelEdit = false;
            // A null label means the edit was cancelled or left unchanged, so nothing is stored.
            if (e.Label != null)
            {
                if (e.Label.Trim() == string.Empty)
                {
                    e.CancelEdit = true;
                    return;
                }
                string newName = e.Label.Trim();
                if (AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed(newName, true))
                {
                    this.RefreshScene();
                    e.CancelEdit = true;
                    return;
                }
                if (newName == string.Empty)
                {
                    e.CancelEdit = true;
                }
                AnimationPlayTreeNode selectedNode = (AnimationPlayTreeNode)e.Node;
                if (e.Node.Parent != null)
                {
                    // The edited node is one of its parent's children, so entering the current
                    // name is also rejected as a duplicate.
                    foreach (System.Windows.Forms.TreeNode aNode in e.Node.Parent.Nodes)
                    {
                        if (aNode.Text == newName)
                        {
                            e.CancelEdit = true;
                        }
                    }
                }
                // Studio nodes fall through all three branches, so a studio rename only changes
                // the tree text.
                if (!e.CancelEdit)
                {
                    try
                    {
                        if (selectedNode.isProjectNode)
                        {
                            CharacterAnimationPlayStorer.RenameProject(this.dsAnimationPlaySetList, this.dtStudioList, selectedNode.studioNode.Text, selectedNode.projectNode.Text, newName);
                        }
                        else if (selectedNode.isGroupNode)
                        {
                            CharacterAnimationPlayStorer.RenameGroup(this.dsAnimationPlaySetList, this.dtStudioList, selectedNode.studioNode.Text, selectedNode.projectNode.Text, selectedNode.groupNode.Text, newName);
                        }
                        else if (selectedNode.isSetNode)
                        {
                            CharacterAnimationPlayStorer.RenameAnimationSet(this.dsAnimationPlaySetList, this.dtStudioList, selectedNode.studioNode.Text, selectedNode.projectNode.Text, selectedNode.groupNode.Text, selectedNode.setNode.Text, newName);
                        }
                    }
                    catch
                    {
                        e.CancelEdit = true;
                    }
                    // The text is set explicitly and the edit is then cancelled so the control
                    // does not apply the label again; a storer failure cancels the edit and keeps
                    // the old name.
                    if (!e.CancelEdit)
                    {
                        e.Node.Text = newName;
                        e.CancelEdit = true;
                    }
                }
            }
        }

        /// <summary>
        /// Starts a drag from the node recorded by MouseDown while the left button is held, and
        /// resets it once no button is pressed.
        /// </summary>
        private void treeViewAnimationPlaySet_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Moving with no button means any earlier drag is over, so the node's colour is
            // restored and it is forgotten.
            if (e.Button == MouseButtons.None)
            {
                if (this.dragDropNodeSave != null)
                {
                    this.dragDropNodeSave.ForeColor = ((System.Windows.Forms.TreeView)sender).ForeColor;
                }
                this.dragDropNodeSave = null;
            }
            if (e.Button == System.Windows.Forms.MouseButtons.Left
                &&
        
                this.dragDropNodeSave != null)
            {
                AnimationPlayTreeNode selectedNode = (AnimationPlayTreeNode)this.dragDropNodeSave;
                if (!selectedNode.isStudioNode)
                {
                    // Studios are never dragged; other nodes turn dark green during the drag, and
                    // DoDragDrop does not return until the drop finishes or is cancelled.
                    selectedNode.ForeColor = System.Drawing.Color.DarkGreen;
                    ((System.Windows.Forms.TreeView)sender).DoDragDrop(selectedNode, System.Windows.Forms.DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Drag-over is handled by the shared explorer routine for AnimationPlayTreeNode trees;
        /// dragOverTimeSave is passed by ref so it persists between events.
        /// </summary>
        private void treeViewAnimationPlaySet_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            BaseExplorerOperation.PerformMovingNodeParentSelectionOnDragOver((System.Windows.Forms.TreeView)sender, e, typeof(AnimationPlayTreeNode), true, ref this.dragOverTimeSave, false, false);
        }

        /// <summary>
        /// Moves a dragged node under the selected node, but only project onto studio, group onto
        /// project or set onto group; every other pairing is ignored apart from resetting the
        /// dragged node's colour.
        /// </summary>
        private void treeViewAnimationPlaySet_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // The drop target is the tree's current selection, not the node at the drop point.
            System.Windows.Forms.TreeNode selectedNode = ((System.Windows.Forms.TreeView)sender).SelectedNode;
            System.Windows.Forms.TreeNode dragNode = (System.Windows.Forms.TreeNode)e.Data.GetData(typeof(AnimationPlayTreeNode));
            if (selectedNode != null)
            {
                AnimationPlayTreeNode fromNode = (AnimationPlayTreeNode)dragNode;
                AnimationPlayTreeNode toNode = (AnimationPlayTreeNode)selectedNode;
                if (fromNode.isProjectNode && toNode.isStudioNode)
                {
                    bool dul = false;
                    // A move is refused if the target already has a child with the same name, e.g.
                    // project "Walk" cannot go into a studio that has a "Walk" project.
                    foreach (TreeNode prNode in toNode.Nodes)
                    {
                        if (fromNode.Text == prNode.Text)
                        {
                            dul = true;
                            break;
                        }
                    }
                    if (!dul)
                    {
                        try
                        {
                            // The storer relocation runs first, and the tree node is moved and
                            // selected only if it succeeds; only project failures are reported,
                            // group and set failures are swallowed.
                            CharacterAnimationPlayStorer.RelocateProject(this.dsAnimationPlaySetList, this.dtStudioList, fromNode.studioNode.Text, fromNode.projectNode.Text, toNode.studioNode.Text);
                            fromNode.Parent.Nodes.Remove(fromNode);
                            toNode.Nodes.Add(fromNode);
                            this.treeViewAnimationPlaySet.SelectedNode = (TreeNode)fromNode;
                        }
                        catch (System.Exception ex)
                        {
                            this.CanRenderAllTime = true;
                            System.Windows.Forms.MessageBox.Show("Failed to move project folder.\r" + ex.Message);
                            this.CanRenderAllTime = false;
                            this.UpdateScene();
                        }
                    }
                    else
                    {
                        this.CanRenderAllTime = true;
                        System.Windows.Forms.MessageBox.Show("Failed to move project folder.\rThe destination studio folder has an project folder with the same name.");
                        this.CanRenderAllTime = false;
                        this.UpdateScene();
                    }
                }
                else if (fromNode.isGroupNode && toNode.isProjectNode)
                {
                    bool dul = false;
                    foreach (TreeNode prNode in toNode.Nodes)
                    {
                        if (fromNode.Text == prNode.Text)
                        {
                            dul = true;
                            break;
                        }
                    }
                    if (!dul)
                    {
                        try
                        {
                            CharacterAnimationPlayStorer.RelocateGroup(this.dsAnimationPlaySetList, this.dtStudioList, fromNode.studioNode.Text, fromNode.projectNode.Text, fromNode.groupNode.Text, toNode.studioNode.Text, toNode.projectNode.Text);
                            fromNode.Parent.Nodes.Remove(fromNode);
                            toNode.Nodes.Add(fromNode);
                            this.treeViewAnimationPlaySet.SelectedNode = (TreeNode)fromNode;
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        this.CanRenderAllTime = true;
                        System.Windows.Forms.MessageBox.Show("Failed to move group folder.\rThe destination project folder has an group folder with the same name.");
                        this.CanRenderAllTime = false;
                        this.UpdateScene();
                    }
                }
                else if (fromNode.isSetNode && toNode.isGroupNode)
                {
                    bool dul = false;
                    foreach (TreeNode prNode in toNode.Nodes)
                    {
                        if (fromNode.Text == prNode.Text)
                        {
                            dul = true;
                            break;
                        }
                    }
                    if (!dul)
                    {
                        try
                        {
                            CharacterAnimationPlayStorer.RelocateAnimationSet(this.dsAnimationPlaySetList, this.dtStudioList, 
                                fromNode.studioNode.Text, fromNode.projectNode.Text, fromNode.groupNode.Text, fromNode.setNode.Text, 
                                toNode.studioNode.Text, toNode.projectNode.Text, toNode.groupNode.Text);
                            fromNode.Parent.Nodes.Remove(fromNode);
                            toNode.Nodes.Add(fromNode);
                            this.treeViewAnimationPlaySet.SelectedNode = (TreeNode)fromNode;
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        this.CanRenderAllTime = true;
                        System.Windows.Forms.MessageBox.Show("Failed to move animaiton set.\rThe destination group folder has an animation set with the same name.");
                        this.CanRenderAllTime = false;
                        this.UpdateScene();
                    }
                }
            }
            // The dragged node's colour is restored on every drop, whether or not a move took
            // place.
            dragNode.ForeColor = ((System.Windows.Forms.TreeView)sender).ForeColor;
        }
        #endregion

        #region Close event handling
        /// <summary>
        /// Records the names along the selected node's path into the static fields for the next
        /// instance; levels below the selected node (e.g. group and set when a project is selected)
        /// are stored as null.
        /// </summary>
        private void AnimationPlaySetExplorer_Closed(object sender, EventArgs e)
        {
            if (this.treeViewAnimationPlaySet.SelectedNode != null)
            {
                AnimationPlayTreeNode selectedNode = (AnimationPlayTreeNode)this.treeViewAnimationPlaySet.SelectedNode;
                studioNameSave = selectedNode.studioNode == null ? null : selectedNode.studioNode.Text;
                projectNameSave = selectedNode.projectNode == null ? null : selectedNode.projectNode.Text;
                groupNameSave = selectedNode.groupNode == null ? null : selectedNode.groupNode.Text;
                setNameSave = selectedNode.setNode == null ? null : selectedNode.setNode.Text;
            }
            else
            {
                studioNameSave = null;
                projectNameSave = null;
                groupNameSave = null;
                setNameSave = null;
            }
        }

        /// <summary>
        /// Closing this way also runs the Closed handler, so the current selection is saved.
        /// </summary>
        private void menuItem2_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
