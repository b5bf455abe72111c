/*
 * Shows a modal picker for a mesh-level node that holds sound, and returns the chosen characterID,
 * meshID, selectedFileName and selectedPath. On Load it looks up display names for the incoming
 * character and mesh IDs in the AnimationStorer data sets. If characterID is -1, it reuses the
 * path saved in static fields instead. It then builds the tree through BaseExplorerOperation and
 * removes fourth-level nodes that are not sound containers. OK, the Select menu item, or two left
 * clicks on the same mesh node within the double-click interval confirm the choice; Cancel and
 * Escape dismiss the form. Closing stores the current tree path in the static fields so the next
 * instance reopens at the same place.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using LanlaNor;
using System.Windows.Forms;
using SlimDX;
using System.Collections.Generic;
using LanlaNor.FileManager;

namespace LanlaNor.AnimationDesign
{
	public class SoundFileSelectionForm : FrontOperationForm
    {
        #region Variables
        /// <summary>
        /// These are static so they outlive each dialog instance: Closing writes them and Load
        /// reads them when characterID is -1.
        /// </summary>
        private static string studioNameSave = null;
        private static string projectNameSave = null;
        private static string groupNameSave = null;
        private static string characterNameSave = null;
        private static string meshNameSave = null;

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private TreeView treeViewCharacter;
        private DataSet dsCharacterList;
        private DataSet dsCharacter;
        /// <summary>
        /// This holds the preselected character on entry, where -1 means restore the last saved
        /// path, and the chosen character after OK.
        /// </summary>
        public int characterID;
        public int meshID;
        /// <summary>
        /// This is set only by btnOK_Click with a mesh node selected, so it keeps its earlier value
        /// when the dialog is cancelled.
        /// </summary>
        public string selectedFileName;
        public string selectedPath;
        private ContextMenu contextMenu1;
        private MenuItem MnuSelect;
        private ImageList imageListCharacterList;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// These remember the last left-clicked mesh node and when it was clicked, so MouseDown can
        /// detect a double-click by hand.
        /// </summary>
        private TreeNode selectedMeshNodeSave = null;
        private DateTime selectedMeshNodeSelectionTime;
        /// <summary>
        /// This is a millisecond threshold compared against TotalMilliseconds in
        /// treeViewCharacter_MouseDown.
        /// </summary>
        private int clickInterval = BaseAppForm.MouseBtnDoubleClickInterval;
		#endregion

		#region Constructors and Destructors

		public SoundFileSelectionForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        
        public SoundFileSelectionForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm, int characterID, int meshID) :
            base(graphicWindow, parentForm)
		{
            InitializeComponent();

            this.characterID = characterID;
            this.meshID = meshID;
        }
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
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
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SoundFileSelectionForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.treeViewCharacter = new System.Windows.Forms.TreeView();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.MnuSelect = new System.Windows.Forms.MenuItem();
            this.imageListCharacterList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(16, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(72, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(136, 8);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(72, 23);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // treeViewCharacter
            // 
            this.treeViewCharacter.AllowDrop = true;
            this.treeViewCharacter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewCharacter.ContextMenu = this.contextMenu1;
            this.treeViewCharacter.HideSelection = false;
            this.treeViewCharacter.ImageList = this.imageListCharacterList;
            this.treeViewCharacter.Indent = 19;
            this.treeViewCharacter.ItemHeight = 16;
            this.treeViewCharacter.Location = new System.Drawing.Point(0, 40);
            this.treeViewCharacter.Name = "treeViewCharacter";
            this.treeViewCharacter.Size = new System.Drawing.Size(226, 424);
            this.treeViewCharacter.TabIndex = 15;
            this.treeViewCharacter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewCharacter_MouseDown);
            this.treeViewCharacter.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewCharacter_AfterSelect);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.MnuSelect});
            // 
            // MnuSelect
            // 
            this.MnuSelect.Index = 0;
            this.MnuSelect.Text = "Select";
            this.MnuSelect.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // imageListCharacterList
            // 
            this.imageListCharacterList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListCharacterList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCharacterList.ImageStream")));
            this.imageListCharacterList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // SoundFileSelectionForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(226, 464);
            this.ControlBox = false;
            this.Controls.Add(this.treeViewCharacter);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SoundFileSelectionForm";
            this.Text = "Sound File Selection Form";
            this.TopMost = true;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ChangeSkinForm_KeyDown);
            this.Closing += new CancelEventHandler(this.SoundFileSelectionForm_Closing);
            this.Load += new System.EventHandler(this.ChangeSkinForm_Load);
            this.ResumeLayout(false);
        }
		#endregion

        #region Control Event Handlers
        /// <summary>
        /// This handler is shared by the OK button and the Select menu item, and MouseDown also
        /// calls it with null arguments. With no node or a non-mesh node selected it does nothing,
        /// so the dialog stays open.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            if (treeViewCharacter.SelectedNode != null)
            {
                // The cast assumes every node in this tree is a TVCNodeAttribute and throws
                // otherwise.
                BaseExplorerOperation.TVCNodeAttribute tvNodeAttribute = (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
                if (tvNodeAttribute.isMeshNode == true)
                {
                    characterID = tvNodeAttribute.characterNode.characterID;
                    meshID = tvNodeAttribute.meshID;

                    selectedFileName = tvNodeAttribute.Text;
                    // The path joins the root, type and group texts with "<>". For example, root
                    // "S", type "P" and group "G" give "S<>P<>G".
                    selectedPath = tvNodeAttribute.rootNode.Text + "<>" + tvNodeAttribute.typeNode.Text + "<>" + tvNodeAttribute.groupNode.Text;

                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        
        private void ChangeSkinForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }
        #endregion

        private void ChangeSkinForm_Load(object sender, System.EventArgs e)
        {
            dsCharacterList = AnimationStorer.GetCharacterListDataSet();

            string studioName = null;
            string projectName = null;
            string groupName = null;
            string genericName = null;
            string meshName = null;

            // The value -1 means no explicit preselection, so the previous session's path is used.
            if (characterID != -1)
            {
                // The loop does not stop at the first match, so if IDs repeated, the last matching
                // row would win. meshName stays null when no mesh row has meshID.
                foreach (DataRow dr in dsCharacterList.Tables["CharacterTable"].Rows)
                {
                    if ((int)dr["ID"] == characterID)
                    {
                        studioName = (string)dr["StudioName"];
                        projectName = (string)dr["ProjectName"];
                        groupName = (string)dr["GroupName"];
                        genericName = (string)dr["Name"];

                        DataSet dsCharacterIndividual = AnimationStorer.GetCharacterIndividualDataSet((int)dr["ID"]);
                        if (dsCharacterIndividual != null)
                        {
                            foreach (DataRow meshRow in dsCharacterIndividual.Tables["CharacterMeshTable"].Rows)
                            {
                                if ((int)meshRow["ID"] == meshID)
                                {
                                    meshName = (string)meshRow["Description"];
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                studioName = studioNameSave;
                projectName = projectNameSave;
                groupName = groupNameSave;
                genericName = characterNameSave;
                meshName = meshNameSave;
            }

            PopulateTypeAndCharacterTreeNodes(studioName, projectName, groupName, genericName, meshName);
        }

        /// <summary>
        /// This builds the character tree with the given names as the target selection, then prunes
        /// it down to sound-capable mesh nodes.
        /// </summary>
        private void PopulateTypeAndCharacterTreeNodes(string studioName, string projectName, string groupName, string genericName, string meshName)
        {
            TreeNode selectedNode = null;
            BaseExplorerOperation.PopulateCharacterTreeView(
                false, false, true, false, false, true, false, treeViewCharacter, dsCharacterList, ref selectedNode, ref dsCharacter,
                studioName, projectName, groupName, genericName, meshName);

            // Nodes are collected first and removed afterwards, because removing from a Nodes
            // collection while a foreach walks it would break the enumeration.
            ArrayList removedNodes = new ArrayList();
            foreach (TreeNode rootNode in this.treeViewCharacter.Nodes)
            {
                foreach (TreeNode typeNode in rootNode.Nodes)
                {
                    foreach (TreeNode groupNode in typeNode.Nodes)
                    {
                        // Only the fourth level (root, type, group, node) is checked; nodes at
                        // other depths are never removed here.
                        foreach (TreeNode meshNode in groupNode.Nodes)
                        {
                            if (!((BaseExplorerOperation.TVCNodeAttribute)meshNode).IsSoundContainerObject)
                            {
                                removedNodes.Add(meshNode);
                            }
                        }
                    }
                }
            }

            foreach (TreeNode nodeRemoved in removedNodes)
            {
                nodeRemoved.Parent.Nodes.Remove(nodeRemoved);
            }

            // This runs after pruning, so it sees the tree without the removed nodes.
            BaseExplorerOperation.ClearEmptyFolderNodes(this.treeViewCharacter);
        }

        #region Tree view operation Event Handlers
        /// <summary>
        /// Only character and mesh nodes are handled; root, type and group selections are ignored.
        /// </summary>
        private void treeViewCharacter_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            BaseExplorerOperation.TVCNodeAttribute tvNodeAttribute = (BaseExplorerOperation.TVCNodeAttribute)e.Node;

            if (tvNodeAttribute.isRootNode == false && tvNodeAttribute.isTypeNode == false && tvNodeAttribute.isGroupNode == false)
            {
                if (tvNodeAttribute.isCharacterNode == true)
                {
                    // A character's mesh children are loaded only on its first selection, so
                    // selecting it again adds no duplicate children.
                    if (tvNodeAttribute.Nodes.Count == 0)
                    {
                        TreeNode selectedMeshNode = null;

                        BaseExplorerOperation.PopulatMeshListNodes(this.treeViewCharacter, tvNodeAttribute, dsCharacterList, ref selectedMeshNode, ref dsCharacter);
                    }
                }
                else if (tvNodeAttribute.isMeshNode == true)
                {
                    string studioName = null;
                    string projectName = null;
                    int characterIndex = -1;
                    int meshIndex = -1;
                    bool restartService = false;
                    // The out values go into locals that are not read here; the lasting effect is
                    // whatever this call does to dsCharacter by ref.
                    BaseExplorerOperation.FindSelectedCharacterGUIDAndMeshGUID(dsCharacterList, ref dsCharacter, tvNodeAttribute,
                        out studioName, out projectName, out characterIndex, out meshIndex, out restartService);
                }
            }
        }

        /// <summary>
        /// Select is hidden by default so it appears only for a right-click on a mesh node. The
        /// clicked node is selected first so that right-clicks also change the selection.
        /// </summary>
        private void treeViewCharacter_MouseDown(object sender, MouseEventArgs e)
        {
            MnuSelect.Visible = false;

            TreeNode curNode = treeViewCharacter.GetNodeAt(e.X, e.Y);
            if (curNode != null)
            {
                ((TreeView)sender).SelectedNode = curNode;
            }

            if (curNode != null && ((BaseExplorerOperation.TVCNodeAttribute)curNode).isMeshNode)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (curNode == selectedMeshNodeSave)
                    {
                        // For example, with clickInterval 500, a second click on the same node 300
                        // ms later confirms the choice, while one at 600 ms only restarts the
                        // timing.
                        if ((DateTime.Now - selectedMeshNodeSelectionTime).TotalMilliseconds < clickInterval)
                        {
                            // Performed double-click
                            btnOK_Click(null, null);
                            // Returning here skips resetting the saved node and time after the
                            // confirming click.
                            return;
                        }
                    }
                    selectedMeshNodeSave = curNode;
                    selectedMeshNodeSelectionTime = DateTime.Now;
                }
                else if (e.Button == MouseButtons.Right)
                {
                    MnuSelect.Visible = true;
                }
            }
        }

        
        #endregion

        /// <summary>
        /// This runs on every close, whether by OK, Cancel or Escape, so the saved path reflects
        /// the last tree selection even when cancelled.
        /// </summary>
        private void SoundFileSelectionForm_Closing(object sender, CancelEventArgs e)
        {
            AnimationExplorer.SaveCharacterTreeViewSelectedNodePath(
                this.treeViewCharacter, ref studioNameSave, ref projectNameSave, ref groupNameSave, ref characterNameSave, ref meshNameSave);
        }
      }
}
