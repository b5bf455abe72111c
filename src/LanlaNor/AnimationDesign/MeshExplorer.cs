/*
 * Lets the user browse stored characters and their meshes (skins) in two trees: the left tree
 * lists characters whose IsInModifying flag is off, and the right tree lists those where it is on.
 * The arrow buttons flip that flag on a row of dsCharacterList, write the list back through
 * AnimationStorer, reload it and repopulate both trees. The right tree also supports rename,
 * delete, mesh reordering, properties and picking a mesh, which sets
 * selectedCharacterID/selectedMeshID and returns DialogResult.OK. Each tree's selected path is
 * saved to static strings on close and restored on the next load.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using LanlaNor;
using System.Web.Services.Protocols;
using System.Web.Services;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Form whose two trees share one character list dataset (dsCharacterList). Each tree keeps its
	/// own per-character dataset, which the BaseExplorerOperation helpers fill or replace through
	/// ref parameters.
	/// </summary>
	public class MeshExplorer:FrontOperationForm
	{
		#region Fields Sections
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label9;
		/// <summary>
		/// Left tree, which holds characters not under modification. It is filled from
		/// dsCharacterList together with dsCharacterInUsing.
		/// </summary>
		private System.Windows.Forms.TreeView TVEditableMesh;
		private System.Windows.Forms.TreeView TVMeshUnderModify;

		/// <summary>
		/// dsCharacterList is the whole character table, reloaded after each write.
		/// dsCharacterInUsing and dsCharacterModifing hold the detail rows of the character last
		/// resolved in the left and right trees, and are passed by ref so the helpers can swap
		/// them.
		/// </summary>
		DataSet			dsCharacterList,dsCharacterInUsing,dsCharacterModifing;
		/// <summary>
		/// Output of a successful pick. Both values stay -1 until btnSelect_Click resolves a mesh
		/// node in the right tree.
		/// </summary>
		public int	selectedCharacterID = -1;
		public int	selectedMeshID		= -1;
		
		private System.Windows.Forms.Button btnSelect;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox2;


        /// <summary>
        /// These are static, so the left tree's saved selection path (root, type, group, character,
        /// mesh text) outlives this form instance. MeshExplorer_Closed writes them and
        /// MeshExplorer_Load reads them.
        /// </summary>
        public static string tvEditableRootNodeTextSave;
        public static string tvEditableTypeNodeTextSave;
        public static string tvEditableGroupNodeTextSave;
        public static string tvEditableNodeTextSave;
        public static string tvEditableMeshNodeTextSave;

        /// <summary>
        /// Saved selection path for the right tree, kept and used the same way as the left tree's
        /// set.
        /// </summary>
        public static string tvUnderModiRootNodeTextSave;
        public static string tvUnderModiTypeNodeTextSave;
        public static string tvUnderModiGroupNodeTextSave;
        public static string tvUnderModiNodeTextSave;
        public static string tvUnderModiMeshNodeTextSave;


		private System.Windows.Forms.Button btnMakeUsable;
		private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItemRename;
		private System.Windows.Forms.MenuItem menuItemDelete;
		private System.Windows.Forms.Button btnMeshDown;
		private System.Windows.Forms.Button btnMeshUp;
		private System.Windows.Forms.Button btnMakUnderModifying;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemSelect;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem mnuProperty;

        /// <summary>
        /// Double-click detection state for the right tree: the node hit by the last left press,
        /// when that press happened, when the press before it happened, and whether the last press
        /// landed on the same node as the one before.
        /// </summary>
        TreeNode modifiedNodeSave = null;
		DateTime modifiedNodeMouseDownTimeSave;
		DateTime modifiedNodeMouseDownTimeSave2;
		private bool mouseDownOnSameNode = false;
		/// <summary>
		/// Time window in milliseconds within which a second press on the same node counts as a
		/// double click.
		/// </summary>
		private int clickInterval = BaseAppForm.MouseBtnDoubleClickInterval; 
        private System.ComponentModel.IContainer components = null;
		#endregion

		#region Constructors and Destructor
		/// <summary>
		/// Designer-only constructor. Unlike the other constructor, it does not attach the image
		/// list to the trees.
		/// </summary>
		public MeshExplorer()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			AbstractGraphicWindow.AddToolTipControl(this.toolTip1);
		}

		/// <summary>
		/// Runtime constructor. After InitializeComponent it gives both trees the inherited
		/// imageListCharacterList so node icons can be shown.
		/// </summary>
		public MeshExplorer(AnimationDesignGraphicWindow graphicWindow,FrontOperationForm parentForm):base(graphicWindow,parentForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			AbstractGraphicWindow.AddToolTipControl(this.toolTip1);
			
			this.TVEditableMesh.ImageList	  = this.imageListCharacterList;
			this.TVMeshUnderModify.ImageList = this.imageListCharacterList;
		}

		/// <summary>
		/// Disposes the designer container (which owns the tooltip) before the base form cleans up.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeshExplorer));
            this.TVEditableMesh = new System.Windows.Forms.TreeView();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnMakUnderModifying = new System.Windows.Forms.Button();
            this.btnMeshDown = new System.Windows.Forms.Button();
            this.btnMeshUp = new System.Windows.Forms.Button();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnMakeUsable = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnSelect = new System.Windows.Forms.Button();
            this.TVMeshUnderModify = new System.Windows.Forms.TreeView();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItemSelect = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemRename = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItemDelete = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.mnuProperty = new System.Windows.Forms.MenuItem();
            this.label9 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // TVEditableMesh
            // 
            this.TVEditableMesh.AllowDrop = true;
            this.TVEditableMesh.BackColor = System.Drawing.Color.Gainsboro;
            this.TVEditableMesh.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TVEditableMesh.HideSelection = false;
            this.TVEditableMesh.Indent = 19;
            this.TVEditableMesh.ItemHeight = 16;
            this.TVEditableMesh.Location = new System.Drawing.Point(6, 196);
            this.TVEditableMesh.Name = "TVEditableMesh";
            this.TVEditableMesh.Size = new System.Drawing.Size(259, 439);
            this.TVEditableMesh.TabIndex = 1;
            this.TVEditableMesh.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TVEditableMesh_AfterSelect);
            this.TVEditableMesh.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TVEditableMesh_MouseDown);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(16, 168);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(182, 19);
            this.label1.TabIndex = 2;
            this.label1.Text = "Meshes not in modifying";
            this.label1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(319, 168);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(148, 19);
            this.label2.TabIndex = 3;
            this.label2.Text = "Meshes in modifying";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnMakUnderModifying);
            this.groupBox1.Controls.Add(this.btnMeshDown);
            this.groupBox1.Controls.Add(this.btnMeshUp);
            this.groupBox1.Controls.Add(this.btnCopy);
            this.groupBox1.Controls.Add(this.btnMakeUsable);
            this.groupBox1.Controls.Add(this.pictureBox2);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.btnSelect);
            this.groupBox1.Controls.Add(this.TVMeshUnderModify);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.TVEditableMesh);
            this.groupBox1.Location = new System.Drawing.Point(4, -2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(576, 641);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // btnMakUnderModifying
            // 
            this.btnMakUnderModifying.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMakUnderModifying.Image = ((System.Drawing.Image)(resources.GetObject("btnMakUnderModifying.Image")));
            this.btnMakUnderModifying.Location = new System.Drawing.Point(269, 361);
            this.btnMakUnderModifying.Name = "btnMakUnderModifying";
            this.btnMakUnderModifying.Size = new System.Drawing.Size(38, 27);
            this.btnMakUnderModifying.TabIndex = 28;
            this.toolTip1.SetToolTip(this.btnMakUnderModifying, "shift right");
            this.btnMakUnderModifying.Click += new System.EventHandler(this.btnMakUnderModifying_Click);
            // 
            // btnMeshDown
            // 
            this.btnMeshDown.Enabled = false;
            this.btnMeshDown.Image = ((System.Drawing.Image)(resources.GetObject("btnMeshDown.Image")));
            this.btnMeshDown.Location = new System.Drawing.Point(280, 255);
            this.btnMeshDown.Name = "btnMeshDown";
            this.btnMeshDown.Size = new System.Drawing.Size(28, 18);
            this.btnMeshDown.TabIndex = 27;
            this.toolTip1.SetToolTip(this.btnMeshDown, "Change skin object order");
            this.btnMeshDown.Click += new System.EventHandler(this.btnMeshDown_Click);
            // 
            // btnMeshUp
            // 
            this.btnMeshUp.Enabled = false;
            this.btnMeshUp.Image = ((System.Drawing.Image)(resources.GetObject("btnMeshUp.Image")));
            this.btnMeshUp.Location = new System.Drawing.Point(280, 237);
            this.btnMeshUp.Name = "btnMeshUp";
            this.btnMeshUp.Size = new System.Drawing.Size(28, 18);
            this.btnMeshUp.TabIndex = 26;
            this.toolTip1.SetToolTip(this.btnMeshUp, "Change skin object order");
            this.btnMeshUp.Click += new System.EventHandler(this.btnMeshUp_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCopy.Image = ((System.Drawing.Image)(resources.GetObject("btnCopy.Image")));
            this.btnCopy.Location = new System.Drawing.Point(269, 333);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(38, 27);
            this.btnCopy.TabIndex = 4;
            this.toolTip1.SetToolTip(this.btnCopy, "copy and shift right");
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnMakeUsable
            // 
            this.btnMakeUsable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMakeUsable.Image = ((System.Drawing.Image)(resources.GetObject("btnMakeUsable.Image")));
            this.btnMakeUsable.Location = new System.Drawing.Point(269, 400);
            this.btnMakeUsable.Name = "btnMakeUsable";
            this.btnMakeUsable.Size = new System.Drawing.Size(38, 27);
            this.btnMakeUsable.TabIndex = 5;
            this.toolTip1.SetToolTip(this.btnMakeUsable, "shift left");
            this.btnMakeUsable.Click += new System.EventHandler(this.btnMakeUsable_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBox2.Location = new System.Drawing.Point(367, 12);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(154, 147);
            this.pictureBox2.TabIndex = 25;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBox1.Location = new System.Drawing.Point(64, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(153, 147);
            this.pictureBox1.TabIndex = 24;
            this.pictureBox1.TabStop = false;
            // 
            // btnSelect
            // 
            this.btnSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelect.Location = new System.Drawing.Point(478, 166);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(76, 27);
            this.btnSelect.TabIndex = 7;
            this.btnSelect.Text = "Select";
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // TVMeshUnderModify
            // 
            this.TVMeshUnderModify.AllowDrop = true;
            this.TVMeshUnderModify.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TVMeshUnderModify.ContextMenu = this.contextMenu1;
            this.TVMeshUnderModify.HideSelection = false;
            this.TVMeshUnderModify.Indent = 19;
            this.TVMeshUnderModify.ItemHeight = 16;
            this.TVMeshUnderModify.Location = new System.Drawing.Point(310, 196);
            this.TVMeshUnderModify.Name = "TVMeshUnderModify";
            this.TVMeshUnderModify.Size = new System.Drawing.Size(259, 439);
            this.TVMeshUnderModify.TabIndex = 0;
            this.TVMeshUnderModify.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.TVMeshUnderModify_AfterLabelEdit);
            this.TVMeshUnderModify.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TVMeshUnderModify_AfterSelect);
            this.TVMeshUnderModify.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TVMeshUnderModify_MouseDown);
            this.TVMeshUnderModify.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TVMeshUnderModify_MouseUp);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemSelect,
            this.menuItem1,
            this.menuItemRename,
            this.menuItem3,
            this.menuItemDelete,
            this.menuItem2,
            this.mnuProperty});
            // 
            // menuItemSelect
            // 
            this.menuItemSelect.Index = 0;
            this.menuItemSelect.Text = "Select";
            this.menuItemSelect.Click += new System.EventHandler(this.menuItemSelect_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 1;
            this.menuItem1.Text = "-";
            // 
            // menuItemRename
            // 
            this.menuItemRename.Index = 2;
            this.menuItemRename.Text = "rename";
            this.menuItemRename.Click += new System.EventHandler(this.menuItemRename_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 3;
            this.menuItem3.Text = "-";
            // 
            // menuItemDelete
            // 
            this.menuItemDelete.Index = 4;
            this.menuItemDelete.Text = "delete";
            this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 5;
            this.menuItem2.Text = "-";
            // 
            // mnuProperty
            // 
            this.mnuProperty.Index = 6;
            this.mnuProperty.Text = "Properties";
            this.mnuProperty.Click += new System.EventHandler(this.menuItemPropertiesCharacter_Click);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(10, 655);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(19, 19);
            this.label9.TabIndex = 21;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(10, 683);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(19, 19);
            this.label7.TabIndex = 19;
            // 
            // MeshExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.ClientSize = new System.Drawing.Size(587, 646);
            this.Controls.Add(this.groupBox1);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(27)))), ((int)(((byte)(27)))));
            this.MaximizeBox = false;
            this.Name = "MeshExplorer";
            this.Text = "Mesh Explorer";
            this.Closed += new System.EventHandler(this.MeshExplorer_Closed);
            this.Load += new System.EventHandler(this.MeshExplorer_Load);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		
		#region UI Event Handling Operations

		#region Form UI Events
        /// <summary>
        /// Shows a wait cursor, reads the character list and rebuilds both trees at the paths saved
        /// when the form was last closed. Any failure is reported with one generic message, plus
        /// the full exception text when the graphic window is in debug mode.
        /// </summary>
        private void MeshExplorer_Load(object sender, EventArgs e)
		{
		    Cursor.Current = Cursors.WaitCursor;
			this.TVEditableMesh.BeginUpdate();				    

			// *****************************************************************

			try
			{
				// Both trees are built from this one dataset, so it must be loaded before either
				// populate call.
				dsCharacterList = AnimationStorer.GetCharacterListDataSet();

				this.PopulateTVEditable(MeshExplorer.tvEditableRootNodeTextSave,
					MeshExplorer.tvEditableTypeNodeTextSave,
					MeshExplorer.tvEditableGroupNodeTextSave,
					MeshExplorer.tvEditableNodeTextSave,
					MeshExplorer.tvEditableMeshNodeTextSave);

				this.PopulateTVMeshUnderModify(MeshExplorer.tvUnderModiRootNodeTextSave,
					MeshExplorer.tvUnderModiTypeNodeTextSave,
					MeshExplorer.tvUnderModiGroupNodeTextSave,
					MeshExplorer.tvUnderModiNodeTextSave,
					MeshExplorer.tvUnderModiMeshNodeTextSave);
			}
			catch (Exception err)
			{
                // The detailed exception is shown only while debugging, and the generic message is
                // always shown after it.
                if ( graphicWindow.Debuging)
                {
					MessageBox.Show( err.ToString() );
                }
			    
				MessageBox.Show("Failed to read files. They may have been damaged or removed.");
			}
		
			// *****************************************************************

			Cursor.Current = Cursors.Default;
			// Pairs with BeginUpdate above. It runs after the catch as well, so the left tree is
			// redrawn even when loading fails.
			this.TVEditableMesh.EndUpdate();

		}
		#endregion

		#region Mesh Tree View Events
		/// <summary>
		/// Resolves the character and mesh IDs behind meshNode, loads that mesh's thumbnail and
		/// shows it in the picture box beside the tree it came from. The left tree resolves against
		/// dsCharacterInUsing and the right tree against dsCharacterModifing.
		/// </summary>
		private void ShowThumbNeilImage( TreeView tv, TreeNode meshNode )
		{
			int characterID = -1;
			int meshID		= -1;
			float characterScale = 1.0f;
			// If neither ID can be found, the -1 defaults go on to GetCharacterThumbneilImage.
			if ( tv == this.TVEditableMesh )
			{
				BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(dsCharacterList,ref this.dsCharacterInUsing,
					meshNode,out characterID, out meshID,out characterScale );
			}
			else
			{
				BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(dsCharacterList,ref this.dsCharacterModifing,
					meshNode,out characterID, out meshID,out characterScale );
			}

			// *************************
			Image im =  AnimationStorer.GetCharacterThumbneilImage( characterID, meshID );
			// Left tree maps to pictureBox1 and right tree to pictureBox2. The same mapping is
			// used in ClearThumbNeilImage and in the two populate wrappers.
			PictureBox	pictureBox = null;
			if ( tv == this.TVEditableMesh )
				pictureBox = this.pictureBox1;
			else
				pictureBox = this.pictureBox2;

			// The previous image is disposed before being replaced, so each selection change does
			// not leave a GDI image undisposed.
			if ( pictureBox.Image != null  )
			{
				pictureBox.Image.Dispose();
				pictureBox.Image = null;
			}
			
			pictureBox.Image = im;
		}
		
		/// <summary>
		/// Disposes and removes the thumbnail shown for tv, leaving its picture box empty.
		/// </summary>
		private void ClearThumbNeilImage( TreeView tv )
		{
			PictureBox	pictureBox = null;
			if ( tv == this.TVEditableMesh )
				pictureBox = this.pictureBox1;
			else
				pictureBox = this.pictureBox2;

			if ( pictureBox.Image != null  )
			{
				pictureBox.Image.Dispose();
				pictureBox.Image = null;
			}
		}

		/// <summary>
		/// Clears the left thumbnail and rebuilds the left tree. A non-null name at each level
		/// chooses the node to reselect, and a null stops the path at that depth.
		/// </summary>
		private void PopulateTVEditable(string rootNodeName, string typeName,string groupName,string characterName,string meshName )
		{
			if ( this.pictureBox1.Image != null )
			{
				this.pictureBox1.Image.Dispose();
				this.pictureBox1.Image = null;
			}
			
			this.PopulateTreeViewNodes( this.TVEditableMesh,rootNodeName,typeName,groupName,characterName, meshName );
		}

		/// <summary>
		/// Does the same as PopulateTVEditable for the right tree and pictureBox2.
		/// </summary>
		private void PopulateTVMeshUnderModify(string rootNodeName, string typeName,string groupName,string characterName,string meshName)
		{
			if ( this.pictureBox2.Image != null )
			{
				this.pictureBox2.Image.Dispose();
				this.pictureBox2.Image = null;
			}
			
			this.PopulateTreeViewNodes( this.TVMeshUnderModify,rootNodeName,typeName,groupName,characterName,meshName );
		}

		
		/// <summary>
		/// Rebuilds tv from dsCharacterList through the shared helper. The two calls differ only in
		/// the third and fourth boolean flags and in which per-character dataset is passed, which
		/// keeps each tree's detail data separate.
		/// </summary>
		private void PopulateTreeViewNodes( TreeView tv, 
			string rootNodeName, string typeName,string groupName,string characterName, string meshName )
		{
			TreeNode selectedNode = null;
					
			if ( tv == this.TVEditableMesh )
			{
				BaseExplorerOperation.PopulateCharacterTreeView(false,false,true,false,
					true,false,true,tv,dsCharacterList,ref selectedNode,ref this.dsCharacterInUsing,rootNodeName,typeName,groupName,characterName,meshName);
			}
			else
			{
				BaseExplorerOperation.PopulateCharacterTreeView(false,false,false,true,
					true,false,true,tv,dsCharacterList,ref selectedNode,ref this.dsCharacterModifing,rootNodeName,typeName,groupName,characterName,meshName);
			}

			return;
		}
		#endregion

		private void TVEditableMesh_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			TreeNode hitNode = this.TVEditableMesh.GetNodeAt(e.X,e.Y);
            
		}
		/// <summary>
		/// Changing the selection always clears the left thumbnail first. A mesh node then gets its
		/// thumbnail, and a character node has its mesh child nodes built on demand, which also
		/// refreshes dsCharacterInUsing.
		/// </summary>
		private void TVEditableMesh_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			BaseExplorerOperation.TVCNodeAttribute tvCNodeAttribute = ( BaseExplorerOperation.TVCNodeAttribute)e.Node;
			this.ClearThumbNeilImage(this.TVEditableMesh);
          
			if ( tvCNodeAttribute.isMeshNode )
			{
				this.ShowThumbNeilImage(this.TVEditableMesh, e.Node);
			}
			else if ( tvCNodeAttribute.isCharacterNode )
			{
				TreeNode selectedNode = null;
				BaseExplorerOperation.PopulatMeshListNodes(this.TVEditableMesh,tvCNodeAttribute,dsCharacterList,ref selectedNode,ref this.dsCharacterInUsing);
			}
		}
		/// <summary>
		/// Completes the double-click check started in MouseDown. It fires only on a left release
		/// when the last two presses hit the same node. Example: with a 500 ms interval, a first
		/// press at t=0 and a second press at t=300 released at t=350 gives 350 &lt; 500, so Select
		/// runs.
		/// </summary>
		private void TVMeshUnderModify_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			/// There is a problem to deal with:
			/// When you press the mouse down on a node that has not been selected (that is, the node is not highlighted),
			/// click it and release the mouse, then click it again after a suitable interval, MouseDown event will NOT be triggered .
			/// Luckily,we can make MouseUp kick in instead ...
			if (e.Button == MouseButtons.Left && mouseDownOnSameNode == true)
			{
				// modifiedNodeMouseDownTimeSave2 holds the time of the first of the two presses,
				// so the window is measured from the first press, not from the second.
				if ( (DateTime.Now - modifiedNodeMouseDownTimeSave2).TotalMilliseconds < clickInterval )
				{
					// Resetting both values stops a third quick click from counting as another
					// double click.
					mouseDownOnSameNode = false;
					this.modifiedNodeSave = null;
					//***********************

					this.btnSelect_Click(null,null);
				}
			}
		}

        /// <summary>
        /// Selects the node under the cursor itself, so both left and right presses act on the
        /// clicked node. A left press updates the double-click state, and a right press sets up the
        /// context menu for the node type.
        /// </summary>
        private void TVMeshUnderModify_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// While a label is being edited, presses are ignored so that clicking inside the edit
			// box does not change the selection.
			if ( ((TreeView)sender).SelectedNode != null && ((TreeView)sender).SelectedNode.IsEditing == true )
				return;

			TreeNode hitNode = this.TVMeshUnderModify.GetNodeAt(e.X,e.Y);
			
			if ( hitNode == null )
				return;

			this.TVMeshUnderModify.SelectedNode = hitNode;
			
			BaseExplorerOperation.TVCNodeAttribute tvCNodeAttribute = ( BaseExplorerOperation.TVCNodeAttribute)this.TVMeshUnderModify.SelectedNode;
			if ( e.Button == MouseButtons.Left )
			{
				// Shifts the press history before recording the new press, so the previous press
				// time is kept for MouseUp to compare against.
				modifiedNodeMouseDownTimeSave2  = modifiedNodeMouseDownTimeSave;
				modifiedNodeMouseDownTimeSave   = DateTime.Now;

				if ( hitNode != modifiedNodeSave )
				{
					mouseDownOnSameNode = false;
				}
				else
				{
					mouseDownOnSameNode = true;
				}

				modifiedNodeSave = hitNode;

				return;
			}

			// All items are hidden first, so for root, type and group nodes only the Properties
			// item stays visible.
			if ( e.Button == MouseButtons.Right )
			{
				this.menuItemSelect.Visible				= false;
				this.menuItemRename.Visible				= false;
				this.menuItemDelete.Visible				= false;

				this.menuItem1.Visible					= false;
				this.menuItem2.Visible					= false;
				this.menuItem3.Visible					= false;
				
				// Select is shown for both character and mesh nodes but enabled only for mesh
				// nodes, because btnSelect_Click acts only on mesh nodes.
				if ( tvCNodeAttribute.isCharacterNode || tvCNodeAttribute.isMeshNode )
				{
					this.menuItemSelect.Visible				= true;
					this.menuItemRename.Visible				= true;
					this.menuItemDelete.Visible				= true;
					
					this.menuItem1.Visible					= false;
					this.menuItem2.Visible					= true;
					this.menuItem3.Visible					= true;
					//***********************
					if ( tvCNodeAttribute.isMeshNode )
						this.menuItemSelect.Enabled				= true;
					else
						this.menuItemSelect.Enabled				= false;
				}

				// Delete is disabled whenever the node reports protected content. This applies
				// after the visibility setup, whatever the node type.
				this.menuItemDelete.Enabled				= ! tvCNodeAttribute.ContainsProtected();
			}
		}
		/// <summary>
		/// Clears the right thumbnail, then shows it for a mesh node or builds mesh children for a
		/// character node, refreshing dsCharacterModifing. The up/down reorder buttons are enabled
		/// only while a mesh node is selected. Any exception, such as from the node cast, is
		/// swallowed.
		/// </summary>
		private void TVMeshUnderModify_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{

			try
			{
				BaseExplorerOperation.TVCNodeAttribute tvCNodeAttribute = ( BaseExplorerOperation.TVCNodeAttribute)e.Node;
				this.ClearThumbNeilImage(this.TVMeshUnderModify);
          
				if ( tvCNodeAttribute.isMeshNode )
				{
					this.ShowThumbNeilImage(this.TVMeshUnderModify, e.Node);
					if ( tvCNodeAttribute.characterNode.characterType == "TweeningObject" || 
						tvCNodeAttribute.characterNode.characterType == "AdvancedTweeningObject" )
					{
						this.btnMeshDown.Enabled = true;
						this.btnMeshUp.Enabled	 = true;
					}
					else
					{
						this.btnMeshDown.Enabled = true;
						this.btnMeshUp.Enabled	 = true;
					}
				}
				else if ( tvCNodeAttribute.isCharacterNode )
				{
					TreeNode selectedNode = null;
					BaseExplorerOperation.PopulatMeshListNodes(this.TVMeshUnderModify,tvCNodeAttribute,dsCharacterList,ref selectedNode,ref this.dsCharacterModifing);
					this.btnMeshDown.Enabled = false;
					this.btnMeshUp.Enabled	 = false;
				}
				else
				{
					this.btnMeshDown.Enabled = false;
					this.btnMeshUp.Enabled	 = false;
				}
			}
			catch
			{
			}
		}


		/// <summary>
		/// Validates and applies a rename in the right tree. The name is trimmed; empty names,
		/// names over 100 characters, names with invalid or &lt;&gt;\/ characters, and names that
		/// duplicate a sibling are all rejected. The change is written to storage before the node
		/// text changes.
		/// </summary>
		private void TVMeshUnderModify_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			TreeView tv = ( TreeView)sender;
			
			// Label editing is turned on only for the duration of one edit (by Rename or Copy), so
			// it is switched off again as soon as an edit ends.
			tv.LabelEdit = false;
			
			// A null label means the text was left unchanged or the edit was abandoned, so there
			// is nothing to validate or store.
			if ( e.Label == null )
			{
				return;
			}

			// The length limit is applied to the raw label, before trimming.
			if ( e.Label.Length > 100 )
			{
				e.CancelEdit = true;
				return;
			}
			if ( e.Label.Trim() == string.Empty )
			{
				e.CancelEdit = true;
				return;
			}

			string newName = e.Label.Trim();
			// On an invalid name the scene is refreshed and the edit cancelled, so the node keeps
			// its old text.
			if ( AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed(newName,true) == true )
			{
				base.RefreshScene();
				e.CancelEdit = true;
				return;
			}

			BaseExplorerOperation.TVCNodeAttribute tvCNodeAttribute = ( BaseExplorerOperation.TVCNodeAttribute)e.Node;

			if ( newName == string.Empty || newName.IndexOfAny ( new char[] 
				{'<', '>','\\', '/'}) != -1 )
			{
				e.CancelEdit = true;
				return;
			}

			// Mesh names must be unique among the node's siblings, ignoring case, so "Skin"
			// clashes with "skin".
			if ( tvCNodeAttribute.isMeshNode )
			{
				foreach ( TreeNode node in e.Node.Parent.Nodes )
				{
					if ( node != e.Node && string.Compare(newName, node.Text, true) == 0 )
					{
						this.CanRenderAllTime = true;
						MessageBox.Show("The selected name \"" + newName + "\" has already been used.\r\nPlease select another name.");
						this.CanRenderAllTime = false;
						this.UpdateScene();


						e.CancelEdit = true;
						return;
					}
				}
			}
			else if ( tvCNodeAttribute.isCharacterNode )
			{

				// Character names are checked against every row in the same studio, project and
				// group. Unlike the mesh check, this comparison is case-sensitive.
				foreach ( DataRow row in dsCharacterList.Tables["CharacterTable"].Rows )
				{
					if ( (string)row["StudioName"]					== tvCNodeAttribute.rootNode.Text && 
						(string)row["ProjectName"]					== tvCNodeAttribute.typeNode.Text &&
						(string)row["GroupName"]					== tvCNodeAttribute.groupNode.Text &&
						(string)row["Name"] == newName )
					{
						this.CanRenderAllTime = true;
						MessageBox.Show("The selected name \"" + newName + "\" has already been used.\r\nPlease select another name.");
						this.CanRenderAllTime = false;
						this.UpdateScene();

						e.CancelEdit = true;
						return;
					}
				}
			}

			// The character row is found by its old name and full path, so the renamed node's text
			// must not have changed yet.
			if ( tvCNodeAttribute.isCharacterNode )
			{
				foreach ( DataRow row in dsCharacterList.Tables["CharacterTable"].Rows )
				{
					if ( (string)row["Name"]						== tvCNodeAttribute.Text && 
						(string)row["GroupName"]					== tvCNodeAttribute.groupNode.Text && 
						(string)row["ProjectName"]					== tvCNodeAttribute.typeNode.Text && 
						(string)row["StudioName"]					== tvCNodeAttribute.rootNode.Text 
						)
					{
						row["Name"]		= newName;
						break;
					}
				}
				AnimationStorer.WriteCharacterListDataSet(dsCharacterList);
			}
			else if ( tvCNodeAttribute.isMeshNode )
			{
				// The mesh row is matched by its old Description alone, and the first match is the
				// one renamed.
				foreach ( DataRow row in dsCharacterModifing.Tables["CharacterMeshTable"].Rows )
				{
					if ( (string)row["Description"]					== e.Node.Text  )
					{
						row["Description"]		= newName;
						break;
					}
				}
				AnimationStorer.WriteCharacterIndividualDataSet(dsCharacterModifing);
			}

			// The node text is set to the trimmed name, then the edit is cancelled so the tree
			// does not replace it with the raw, untrimmed label.
			if ( ! e.CancelEdit )
			{
				e.Node.Text = newName;
				e.CancelEdit = true;
			}
			return;
		}


		/// <summary>
		/// Opens the file info of the selected right-tree node, passing dsCharacterModifing by ref.
		/// </summary>
		private void menuItemPropertiesCharacter_Click(object sender, System.EventArgs e)
		{
			if ( this.TVMeshUnderModify.SelectedNode != null )
				AnimationStorer.ShowCharacterFileInfo((BaseExplorerOperation.TVCNodeAttribute)this.TVMeshUnderModify.SelectedNode,this.graphicWindow,true,ref this.dsCharacterModifing);
		}
		/// <summary>
		/// Runs the same path as the Select button, which acts only on mesh nodes.
		/// </summary>
		private void menuItemSelect_Click(object sender, System.EventArgs e)
		{
			this.btnSelect_Click(null,null);
		}

		private void menuItemRename_Click(object sender, System.EventArgs e)
		{
			if ( this.TVMeshUnderModify.SelectedNode == null )
				return;

			// LabelEdit must be on before BeginEdit. TVMeshUnderModify_AfterLabelEdit switches it
			// off again.
			TVMeshUnderModify.LabelEdit = true;
			this.TVMeshUnderModify.SelectedNode.BeginEdit();
		}
		/// <summary>
		/// Deletes a character or mesh from the right tree after two Yes confirmations. It refuses
		/// when the item is used in the scene. A mesh that is the character's only mesh takes the
		/// whole character with it.
		/// </summary>
		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			if ( this.TVMeshUnderModify.SelectedNode != null )
			{
				BaseExplorerOperation.TVCNodeAttribute tvcNodeAttribute = ( BaseExplorerOperation.TVCNodeAttribute)this.TVMeshUnderModify.SelectedNode;
			
				
			
				if ( tvcNodeAttribute.isCharacterNode || tvcNodeAttribute.isMeshNode )
				{
					// The scene's characters are checked so that nothing still placed in the scene
					// can be deleted.
					ArrayList containedCharacters = this.graphicWindow.containedCharacters;
					int			characterID;
					int			meshID;
					float		characterScale;
					
					if ( tvcNodeAttribute.isCharacterNode )
					{
						// A character counts as in use if any scene character has its ID, whatever
						// mesh it shows.
						BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(this.dsCharacterList,ref this.dsCharacterModifing,tvcNodeAttribute,out characterID, out meshID,out characterScale );
						foreach ( Character character in containedCharacters )
						{

							if ( character.characterID == characterID )
							{
								this.CanRenderAllTime = true;
								MessageBox.Show("The object you attempt to delete is being used in the secene.\r\nPlease remove related objects in the scene first.",
									"Removing object frame scene",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
								this.CanRenderAllTime = false;
								this.UpdateScene();
							
						
								return;
							}
						}
					}
					else
					{
						BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(this.dsCharacterList,ref this.dsCharacterModifing,tvcNodeAttribute,out characterID, out meshID,out characterScale );
						bool found = false;
						
						// A mesh counts as in use if a scene character shows that exact
						// character/mesh pair, or if the graphic window reports it as used
						// elsewhere.
						foreach ( Character character in containedCharacters )
						{
							if ( character.characterID == characterID && character.meshID == meshID )
							{
								found = true;
								break;
							}
						}
						if ( ! found )
						{
							found = ((AnimationDesignGraphicWindow)this.graphicWindow).UsingCharacterInfo(characterID,meshID);	
						}
						if ( found )
						{
							this.CanRenderAllTime = true;
							MessageBox.Show("The skin you attempt to delete is being used in the secene.\r\nPlease remove objects using this skin in the scene first.",
								"Removing object frame scene",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
							this.CanRenderAllTime = false;
							this.UpdateScene();
						
							return;
						}
                    }

					this.CanRenderAllTime = true;
					// The prompt shows the node's full path. A character node has three ancestors
					// (root > type > group > character) and a mesh node has four.
					string fileName =  ( tvcNodeAttribute.isCharacterNode)?("Are you sure you want to delete '" + (tvcNodeAttribute.Parent).Parent.Parent.Text + " > " + (tvcNodeAttribute.Parent).Parent.Text + " > " + (tvcNodeAttribute.Parent).Text + " > " + tvcNodeAttribute.Text + "' permanently?"):("Are you sure you want to delete '"  + ( (tvcNodeAttribute.Parent).Parent).Parent.Parent.Text + " > " + ( (tvcNodeAttribute.Parent).Parent).Parent.Text + " > " + ( (tvcNodeAttribute.Parent).Parent).Text + " > " + (tvcNodeAttribute.Parent).Text + " > " + tvcNodeAttribute.Text + "' permanently?");
						
					if ( DialogResult.Yes == MessageBox.Show(fileName,"",MessageBoxButtons.YesNo,MessageBoxIcon.Warning) )
					{
						fileName =  ( tvcNodeAttribute.isCharacterNode)?("Are you Really sure you want to delete '" + (tvcNodeAttribute.Parent).Parent.Parent.Text + " > " + (tvcNodeAttribute.Parent).Parent.Text + " > " + (tvcNodeAttribute.Parent).Text + " > " + tvcNodeAttribute.Text + "' permanently?"):("Are you Really sure you want to delete '"  + ( (tvcNodeAttribute.Parent).Parent).Parent.Parent.Text + " > " + ( (tvcNodeAttribute.Parent).Parent).Parent.Text + " > " + ( (tvcNodeAttribute.Parent).Parent).Text + " > " + (tvcNodeAttribute.Parent).Text + " > " + tvcNodeAttribute.Text + "' permanently?");
						
						if ( DialogResult.Yes == MessageBox.Show(fileName,"",MessageBoxButtons.YesNo,MessageBoxIcon.Warning) )
						{
							this.CanRenderAllTime = false;
							this.UpdateScene();
							// Deleting the last mesh would leave an empty character, so that case
							// takes the same path as deleting the character itself.
							if ( tvcNodeAttribute.isCharacterNode || ( tvcNodeAttribute.isMeshNode && tvcNodeAttribute.characterNode.Nodes.Count == 1 ) )
							{
								TreeNode toBeDeletedNode			= this.TVMeshUnderModify.SelectedNode;
								// Moving up to the parent makes the ID lookup below resolve the
								// character row, not the mesh.
								if ( tvcNodeAttribute.isMeshNode && tvcNodeAttribute.characterNode.Nodes.Count == 1 )
									toBeDeletedNode = toBeDeletedNode.Parent;
								
								BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(this.dsCharacterList,ref this.dsCharacterModifing,toBeDeletedNode,out characterID, out meshID,out characterScale );


								// After this AcceptChanges, row.Delete only marks the row deleted;
								// the AcceptChanges in WriteCharacterListDataSet below removes it
								// from the table before anything reads it again.
								this.dsCharacterList.AcceptChanges();
									
								foreach ( DataRow row in dsCharacterList.Tables["CharacterTable"].Rows )
								{
									if ( (int)row["ID"] == characterID )
									{
										row.Delete();
										break;
									}
								}
								
								// The character's storage folder is deleted before the updated
								// list is written. The row is then dropped from the in-memory
								// table by that write.
								AnimationStorer.DeleteCharacterIndividualFolder( characterID );
								AnimationStorer.WriteCharacterListDataSet(this.dsCharacterList);

								// The cached detail dataset belongs to the deleted character, so
								// it is cleared.
								this.dsCharacterModifing = null;
								tvcNodeAttribute.characterNode.Remove();
								return;
							}
							else
							{
								this.CanRenderAllTime = true;
								this.CanRenderAllTime = false;
								this.UpdateScene();

								// Deleting one mesh of a character that has several is left to the
								// shared helper, which is given both datasets.
								BaseExplorerOperation.DeleteMesh(tvcNodeAttribute,dsCharacterList,dsCharacterModifing );
							}
						}
					}
					else
					{
						// The user answered No to the first prompt; the second prompt's No leaves
						// the flags as they were set before it.
						this.CanRenderAllTime = false;
						this.UpdateScene();
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Releases both thumbnails and records each tree's selected path in the static fields, so
		/// the next MeshExplorer_Load can restore it.
		/// </summary>
		private void MeshExplorer_Closed(object sender, EventArgs e)
		{
			if ( this.pictureBox1.Image != null  )
			{
				this.pictureBox1.Image.Dispose();
				this.pictureBox1.Image = null;
			}
			if ( this.pictureBox2.Image != null  )
			{
				this.pictureBox2.Image.Dispose();
				this.pictureBox2.Image = null;
			}

            AnimationExplorer.SaveCharacterTreeViewSelectedNodePath(this.TVEditableMesh,ref MeshExplorer.tvEditableRootNodeTextSave,ref MeshExplorer.tvEditableTypeNodeTextSave,ref MeshExplorer.tvEditableGroupNodeTextSave,ref MeshExplorer.tvEditableNodeTextSave, ref MeshExplorer.tvEditableMeshNodeTextSave);
            AnimationExplorer.SaveCharacterTreeViewSelectedNodePath(this.TVMeshUnderModify,ref MeshExplorer.tvUnderModiRootNodeTextSave,ref MeshExplorer.tvUnderModiTypeNodeTextSave,ref MeshExplorer.tvUnderModiGroupNodeTextSave,ref MeshExplorer.tvUnderModiNodeTextSave, ref MeshExplorer.tvUnderModiMeshNodeTextSave);
		}
		
		/// <summary>
		/// Acts only when a mesh node is selected in the right tree. It writes the chosen IDs to
		/// the public fields and sets DialogResult to OK, which closes a modal form so the caller
		/// can read them.
		/// </summary>
		private void btnSelect_Click(object sender, System.EventArgs e)
		{
			if ( this.TVMeshUnderModify.SelectedNode != null )
			{
				BaseExplorerOperation.TVCNodeAttribute tvcNodeAttribute = ( BaseExplorerOperation.TVCNodeAttribute)this.TVMeshUnderModify.SelectedNode;
				if ( tvcNodeAttribute.isMeshNode )
				{
					float characterScale;
					// The IDs are written straight into the public fields through out parameters,
					// overwriting any earlier pick.
					BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(this.dsCharacterList,ref this.dsCharacterModifing,tvcNodeAttribute, out this.selectedCharacterID, out this.selectedMeshID ,out characterScale);
					this.DialogResult = DialogResult.OK;
				}
				
			}
		}

		/// <summary>
		/// Moves the selected right-tree character, or a mesh's owning character, back to the left
		/// tree by clearing its IsInModifying flag. Exceptions are swallowed.
		/// </summary>
		private void btnMakeUsable_Click(object sender, System.EventArgs e)
		{
			try
			{
				TreeNode operatedNode = this.TVMeshUnderModify.SelectedNode;
				if ( operatedNode != null  )
				{
					BaseExplorerOperation.TVCNodeAttribute tvcNodeAttribute = ( BaseExplorerOperation.TVCNodeAttribute)operatedNode;
					if ( tvcNodeAttribute.isCharacterNode || tvcNodeAttribute.isMeshNode )
					{
						int characterID;
						int meshID;

						float characterScale;
						BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(this.dsCharacterList,ref this.dsCharacterModifing,tvcNodeAttribute, out characterID, out meshID ,out characterScale );
						// Only the first row with the matching ID is changed. If none matches, the
						// list is still written and reloaded unchanged.
						foreach ( DataRow row in this.dsCharacterList.Tables["CharacterTable"].Rows )
						{
							if ( (int)row["ID"] == characterID  )
							{
								row["IsInModifying"] = false;
								break;
							}
						}
						AnimationStorer.WriteCharacterListDataSet(this.dsCharacterList);

						// Reloading after the write means both trees are rebuilt from what was
						// actually stored.
						this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();

						TreeNode characterNode = tvcNodeAttribute.characterNode;
						// The left tree reselects the moved character, and the right tree falls
						// back to its group.
						this.PopulateTVEditable(tvcNodeAttribute.rootNode.Text,tvcNodeAttribute.typeNode.Text,tvcNodeAttribute.groupNode.Text,tvcNodeAttribute.characterNode.Text,null);
						this.PopulateTVMeshUnderModify(tvcNodeAttribute.rootNode.Text,tvcNodeAttribute.typeNode.Text,tvcNodeAttribute.groupNode.Text,null,null);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Does the reverse of btnMakeUsable_Click: it sets IsInModifying on the left-tree
		/// selection's character, then reselects that character in the right tree.
		/// </summary>
		private void btnMakUnderModifying_Click(object sender, System.EventArgs e)
		{
			try
			{
				TreeNode operatedNode = this.TVEditableMesh.SelectedNode;
				if ( operatedNode != null  )
				{
					BaseExplorerOperation.TVCNodeAttribute tvcNodeAttribute = ( BaseExplorerOperation.TVCNodeAttribute)operatedNode;
					if ( tvcNodeAttribute.isCharacterNode || tvcNodeAttribute.isMeshNode )
					{
						int characterID;
						int meshID;

						float characterScale;
						BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(this.dsCharacterList,ref this.dsCharacterInUsing,tvcNodeAttribute, out characterID, out meshID, out characterScale );

						foreach ( DataRow row in this.dsCharacterList.Tables["CharacterTable"].Rows )
						{
							if ( (int)row["ID"] == characterID  )
							{
								row["IsInModifying"] = true ;
								break;
							}
						}
						AnimationStorer.WriteCharacterListDataSet(this.dsCharacterList);

						this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();

						TreeNode characterNode = tvcNodeAttribute.characterNode;
						this.PopulateTVMeshUnderModify(tvcNodeAttribute.rootNode.Text,tvcNodeAttribute.typeNode.Text,tvcNodeAttribute.groupNode.Text,tvcNodeAttribute.characterNode.Text,null);
						this.PopulateTVEditable(tvcNodeAttribute.rootNode.Text,tvcNodeAttribute.typeNode.Text,tvcNodeAttribute.groupNode.Text,null,null);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Creates a stored copy of the left-tree selection's character, shows it selected in the
		/// right tree and starts a rename on it. A null new name means no copy was made, and
		/// exceptions are swallowed.
		/// </summary>
		private void btnCopy_Click(object sender, System.EventArgs e)
		{
			if ( this.TVEditableMesh.SelectedNode != null )
			{
				BaseExplorerOperation.TVCNodeAttribute tvcNodeAttribute = ( BaseExplorerOperation.TVCNodeAttribute)this.TVEditableMesh.SelectedNode;
				if ( tvcNodeAttribute.isCharacterNode || tvcNodeAttribute.isMeshNode )
				{
					int characterID;
					int meshID;

					float characterScale;
					BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(this.dsCharacterList,ref this.dsCharacterInUsing,tvcNodeAttribute, out characterID, out meshID,out characterScale );
					try
					{
						string newCharacterName = string.Empty;
						// characterID goes in as the source and is overwritten with the new copy's
						// ID.
						AnimationStorer.CreateCharacterCopy(true,true,this.dsCharacterList,characterID,null,out characterID,out newCharacterName);
						if ( newCharacterName != null )
						{
							string	typeName			= tvcNodeAttribute.typeNode.Text;
							string	groupName			= tvcNodeAttribute.groupNode.Text;
							string	characterNamePositive		= tvcNodeAttribute.isCharacterNode?null : tvcNodeAttribute.Text;
							
							this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
							// Passing the new name as the character level makes the populate call
							// select the new copy, which the rename below relies on.
							this.PopulateTVMeshUnderModify(tvcNodeAttribute.rootNode.Text,typeName,groupName,newCharacterName,null);

							if ( this.TVMeshUnderModify.SelectedNode != null )
							{
								// make the newly created character editable!
								this.TVMeshUnderModify.Focus();
								// Uses the same on-demand label editing as the Rename menu item,
								// so TVMeshUnderModify_AfterLabelEdit validates and stores the new
								// name.
								this.TVMeshUnderModify.LabelEdit = true;
								this.TVMeshUnderModify.SelectedNode.BeginEdit();
							}
						}
					}
					catch
					{
					}
				}
			}
		}

		private void btnMeshUp_Click(object sender, System.EventArgs e)
		{
			this.ShiftMeshPosition(true);
		}

		/// <summary>
		/// Swaps the selected mesh with its neighbour, both in dsCharacterModifing's
		/// CharacterMeshTable (then written to storage) and among the character node's children.
		/// Row order and child order must match for the index moves to line up.
		/// </summary>
		private void ShiftMeshPosition(bool upward)
		{
			if ( this.TVMeshUnderModify.SelectedNode != null )
			{
				BaseExplorerOperation.TVCNodeAttribute tvcNodeAttribute = ( BaseExplorerOperation.TVCNodeAttribute)this.TVMeshUnderModify.SelectedNode;
				if ( tvcNodeAttribute.isMeshNode )
				{
					int characterID;
					int meshID;
					float characterScale;
					BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(this.dsCharacterList,ref this.dsCharacterModifing,tvcNodeAttribute, out characterID, out meshID,out characterScale );

					
					int		rowIndex = -1;
					DataRow rowRemoved = null;

					// Finds the table index of the selected mesh by ID. rowIndex stays -1 if it is
					// missing.
					for ( int n = 0; n < this.dsCharacterModifing.Tables["CharacterMeshTable"].Rows.Count; n++ )
					{
						DataRow row = this.dsCharacterModifing.Tables["CharacterMeshTable"].Rows[n];
						if ( (int)row["ID"] == meshID  )
						{
							rowIndex = n;
							rowRemoved = row;
							break;
						}
					}
					// Moving up needs a row above (index > 0), and moving down needs a row below
					// (index < count - 1).
					if ( ( rowIndex > 0 & upward )  || 
						( rowIndex < this.dsCharacterModifing.Tables["CharacterMeshTable"].Rows.Count - 1 & ! upward )  )
					{
						// A detached copy of the row is made first, because the row is removed
						// from the table before being reinserted.
						DataRow row = this.dsCharacterModifing.Tables["CharacterMeshTable"].NewRow();
						row.ItemArray = rowRemoved.ItemArray;
						this.dsCharacterModifing.Tables["CharacterMeshTable"].Rows.RemoveAt(rowIndex);
						// Up inserts at index - 1. Down inserts at index + 1 after removal, for
						// example A,B,C with B moving down: remove gives A,C, then insert at 2
						// gives A,C,B.
						this.dsCharacterModifing.Tables["CharacterMeshTable"].Rows.InsertAt(row,rowIndex - (upward ? 1 : -1));
						AnimationStorer.WriteCharacterIndividualDataSet(this.dsCharacterModifing);

						// The selection is cleared before the node is detached, then restored, so
						// the tree never keeps a selected node that has been removed.
						this.TVMeshUnderModify.SelectedNode = null;

						tvcNodeAttribute.characterNode.Nodes.RemoveAt(rowIndex);
						tvcNodeAttribute.characterNode.Nodes.Insert(rowIndex - ((upward)?1:-1),tvcNodeAttribute);

						this.TVMeshUnderModify.SelectedNode = tvcNodeAttribute;
					}
				}
			}
			// Focus returns to the tree after either button click, so the highlighted mesh stays
			// visible.
			this.TVMeshUnderModify.Focus();
		}
		private void btnMeshDown_Click(object sender, System.EventArgs e)
		{
			this.ShiftMeshPosition(false);
		}
	}
}
