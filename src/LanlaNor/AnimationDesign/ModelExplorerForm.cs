/*
 * Shows the stored object library as a tree of studio, project, group, object and mesh nodes built
 * from the catalog DataSet. Beside the tree it shows a preview picture, vertex and face counts,
 * and a scrolling grid of thumbnails for the children of the current group. Selecting a tree node
 * drives the preview, the counts and the thumbnail grid, and clicking a thumbnail selects its tree
 * node, so both views stay in step through treeViewCharacter_AfterSelect and
 * SetImagePanelContents. Renames, drag moves, deletions and new folders are written through
 * AnimationStorer and then mirrored on the tree nodes. Loading, saving, importing and exporting
 * are virtual hooks with empty bodies; this form wraps them with checks, wait cursors and error
 * messages. Static fields carry the window bounds, the last selected node path and a copy cache
 * from one instance of the form to the next.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Data;
using System.IO;
using System.Globalization;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	using TVCNodeAttribute = BaseExplorerOperation.TVCNodeAttribute;

	public partial class ModelExplorerForm : LanlaNor.FrontOperationForm
	{
		#region Variables declaration>

		/// <summary>
		/// Null until the first instance closes; ModelExplorerForm_Closed fills it and
		/// ModelExplorerForm_Load reads it, so a new instance reopens with the last location, size
		/// and window state.
		/// </summary>
		private static ModelExplorerForm.FormRecord formRecord = null;

		/// <summary>
		/// Highlight drawn behind the selected thumbnail; the constructor makes it 6 px wider and
		/// taller than an icon, and SetIconSelectionLabelPosition offsets it by 3 px so it frames
		/// the icon on every side.
		/// </summary>
		protected System.Windows.Forms.Label lblIcon;
		/// <summary>
		/// Thumbnail size follows the preview box pictureBox1, so resizing that box in the designer
		/// resizes every grid icon and the highlight.
		/// </summary>
		private int iconWidth{ get{ return pictureBox1.Size.Width; } }
		private int iconHeight{ get{ return pictureBox1.Size.Height; } }
		/// <summary>
		/// Total grid height: one margin above, (margin + icon height) per row, one margin below.
		/// Rows are (count - 1) / numCols + 1, which is count / numCols rounded up; 12 icons in 2
		/// columns with height 128 and margin 3 give 6 rows and 3 + 131 * 6 + 3 = 792. With no
		/// icons, -1 / 2 truncates to 0, so one row (137 px) is still counted.
		/// </summary>
		private int backGroundHeight{ get{ return verticalMargin + (verticalMargin + iconHeight) * ((icons.Count - 1) / numCols + 1) + verticalMargin; } }
		/// <summary>
		/// Moving the highlight happens only when the icon changes, but every assignment, including
		/// null or the same icon, calls EnsureSelectedIconVisibility to scroll the grid.
		/// </summary>
		protected TextureImageIcon SelectedIcon
		{ 
			get
			{
				return selectedIcon;
			}
			set
			{ 
				if(value != selectedIcon)
				{
					selectedIcon = value;
					SetIconSelectionLabelPosition();
				}
				EnsureSelectedIconVisibility();
			}
		}

		/// <summary>
		/// Thumbnails for the children of groupNodePrev, in tree order; each one owns controls
		/// inside panel1, so entries must be disposed before the list is cleared.
		/// </summary>
		protected System.Collections.ArrayList icons = new System.Collections.ArrayList();
		/// <summary>
		/// Column count shared by the layout in SetTexturImageIconPosition and the height formula
		/// in backGroundHeight; the two must agree.
		/// </summary>
		protected int numCols = 2;
		/// <summary>
		/// Used as the gap on both axes of the thumbnail grid, not only vertically.
		/// </summary>
		private int verticalMargin = 3;
		/// <summary>
		/// Set to -1 whenever a studio, project or group node is selected; otherwise filled by
		/// FindSelectedCharacterIDAndMeshID.
		/// </summary>
		private int selectedCharacterID = -1;

		private TextureImageIcon selectedIcon = null;

		/// <summary>
		/// Path of the last selected node, one text per tree level. ModelExplorerForm_Closed and
		/// menuItemSave_Click write them and LoadData passes them to
		/// PopulateTypeAndCharacterTreeNodes so the tree reopens at that node.
		/// </summary>
		public static string characterRootNodeTextSave = null;
		public static string characterTypeNodeTextSave = null;
		public static string characterGroupNodeTextSave = null;
		public static string characterNodeTextSave = null;
		public static string characterMeshNodeTextSave = null;

		/// <summary>
		/// -1 means no object is preselected when LoadData runs.
		/// </summary>
		private int initialCharacterID;
		/// <summary>
		/// Filled with exactly one ID by btnSelectCharacter_Click before it calls LoadCharacters.
		/// </summary>
		public System.Collections.ArrayList selectedCharacterIDs;
		/// <summary>
		/// Copy cache shared by all instances: btnCopy_Click sets the ID and clears the hash code,
		/// btnClearCopyCache_Click clears both.
		/// </summary>
		public static ReferenceInt copiedCharacterID = null;
		public static ReferenceInt copiedObjectHashcode = null; 

		/// <summary>
		/// Face count of the last selected MeshModel or CurveModel object node; IsOKToExport
		/// compares it with maxExportingFaces. Selecting a mesh node does not change it.
		/// </summary>
		private int objectNumFaces = 0;

		/// <summary>
		/// Face limit that IsOKToExport applies to unregistered use.
		/// </summary>
		public static int maxExportingFaces = 1000;

		/// <summary>
		/// Catalog of studios, projects, groups and objects (StudioTable, CharacterTable); replaced
		/// after drag moves and texture-container creation.
		/// </summary>
		protected DataSet dsCharacterList;
		/// <summary>
		/// Per-object data (CharacterMeshTable, ActionTable) for one object, loaded lazily through
		/// the ref parameters of BaseExplorerOperation helpers and reset to null whenever the tree
		/// is rebuilt.
		/// </summary>
		private System.Data.DataSet dsCharacterIndividual;
		/// <summary>
		/// The object node whose data dsCharacterIndividual currently holds; right-click menus
		/// offer full commands on an object node only when it is this node.
		/// </summary>
		private System.Windows.Forms.TreeNode characterNodeOfcurrentCharacterDataSet = null;
		private int selectedMeshID;
		private float selectedMeshPaletteEntriesModifier;

		//for click detection
		private System.Windows.Forms.TreeNode characterNodeSaved = null;
		/// <summary>
		/// Times of the latest and the previous left press on a tree node;
		/// treeViewCharacter_MouseUp measures from the previous press to detect a double click.
		/// </summary>
		private System.DateTime characterNodeSavedTime;
		private System.DateTime characterNodeSavedTime2;
		/// <summary>
		/// True when the latest left press hit the same node as the press before it.
		/// </summary>
		private bool mouseDownOnSameNodeTVC = false;
        /// <summary>
        /// Node pressed with the left button and still a drag candidate; cleared on the next mouse
        /// move with no button down.
        /// </summary>
        private System.Windows.Forms.TreeNode tvcDragDropNodeSave = null;
        /// <summary>
        /// Timing state passed by reference to the drag-over helper between DragOver events.
        /// </summary>
        private float TVCdragOverTimeSave = 0;

		/// <summary>
		/// Double-click window in milliseconds, taken from the application setting when the form is
		/// created.
		/// </summary>
		private int clickInterval = LanlaNor.BaseAppForm.MouseBtnDoubleClickInterval;

		/// <summary>
		/// Toggled by both File menus; when true, creating a studio first opens StudioEditWindow to
		/// collect info and a link.
		/// </summary>
		private bool studioInfoSettingEnabled = false;
		/// <summary>
		/// Group node whose children the thumbnail grid shows; setting it to null forces the next
		/// SetImagePanelContents call to rebuild the grid.
		/// </summary>
		private BaseExplorerOperation.TVCNodeAttribute groupNodePrev = null;
		#endregion Variables declaration<


		/// <summary>
		/// initialCharacterID selects an object when the data loads; -1 selects nothing beyond the
		/// saved path.
		/// </summary>
		public ModelExplorerForm(int initialCharacterID, AnimationDesignGraphicWindow graphicWindow, LanlaNor.FrontOperationForm parentForm) 
			:base(graphicWindow, parentForm)
		{
			InitializeComponent();

			this.initialCharacterID = initialCharacterID;
			// The image list chosen below from the item height replaces this one.
			this.treeViewCharacter.ImageList = base.imageListCharacterList;

            // Sets the row height first, because the image-list choice below depends on
            // ItemHeight.
            My3DUtil.SetTreeViewItemHeight(this.treeViewCharacter);
			
			this.lblIcon = new System.Windows.Forms.Label();
			this.lblIcon.Text = String.Empty;
			this.lblIcon.BackColor = Color.Wheat;
			// 6 px larger than an icon so a 3 px band shows around the selected thumbnail.
			this.lblIcon.Size = new System.Drawing.Size(iconWidth + 6, iconHeight + 6);
			this.lblIcon.Visible = false;
			this.panel1.Controls.Add(lblIcon);
			
			// Wired here rather than in InitializeComponent; the wheel handler needs panel1 to
			// have focus, which the enter and move handlers give it.
			this.vScrollBar1.Scroll += new ScrollEventHandler(vScrollBar1_Scroll);
			this.panel1.MouseEnter += new EventHandler(panel1_MouseEnter);
			this.panel1.MouseMove += new MouseEventHandler(panel1_MouseMove);
			this.panel1.MouseWheel += new MouseEventHandler(panel1_MouseWheel);

            // Both the classic context menu and the classic main menu are passed to the shared
            // drawing setup.
            AnimationDesignForm.BuildMenuItemDraw(this.TVCharacterCntxtMn);
		    AnimationDesignForm.BuildMenuItemDraw(this.mainMenu1);

			// Picks the image set matching the row height: above 48 uses the 48 px set, above 32
			// the 32 px set, above 24 the 24 px set, else the base set; a height of 40 gets
			// imageListGroup32.
			if(treeViewCharacter.ItemHeight > 48)
			{
				treeViewCharacter.ImageList = imageListGroup48;
			}
			else if(treeViewCharacter.ItemHeight > 32)
			{
				treeViewCharacter.ImageList = imageListGroup32;
			}
			else if(treeViewCharacter.ItemHeight > 24)
			{
				treeViewCharacter.ImageList = imageListGroup24;
			}
			else
			{
				treeViewCharacter.ImageList = imageListGroup;
			}

			// Removes the classic main menu assigned in InitializeComponent, leaving menuStrip1 as
			// the menu bar; it offers the same File commands.
			base.Menu = null;

			// Builds TVCharacterCntxtMn_Used from the classic context menu; the mouse-down handler
			// prefers it when it is not null.
			this.ReplaceMenus();

			this.menuStrip1.BackColor = GraphicForm.MnuStripBackColor;
			this.menuStrip1.Renderer = new MenusUtil.NewColourRenderer();
			// Colors the top items and their direct drop-down items; deeper levels keep the
			// renderer's colors.
			foreach(ToolStripMenuItem menuItem in this.menuStrip1.Items)
			{
				menuItem.BackColor = GraphicForm.MenuItemNormalBackColor;
				menuItem.ForeColor = GraphicForm.MenuItemTextForeColor;
				
				foreach(ToolStripMenuItem subMenuItem in menuItem.DropDownItems)
				{
					subMenuItem.BackColor = GraphicForm.MenuItemNormalBackColor;
					subMenuItem.ForeColor = GraphicForm.MenuItemTextForeColor;
				}
			}

			// Scaling runs here once, at the end of construction, through the base implementation.
			base.ScaleUI_Core();
		}

		/// <summary>
		/// Left empty; this form's scaling goes through the base.ScaleUI_Core call in the
		/// constructor.
		/// </summary>
		protected override void ScaleUI()
		{
		}

		/// <summary>
		/// Standard disposal of designer components before the base form.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Win Form Designer generated code>
        private System.Windows.Forms.TextBox txtFaces;
        private System.Windows.Forms.TextBox txtVertices;
        protected System.Windows.Forms.Button btnSelectCharacter;
        public System.Windows.Forms.TreeView treeViewCharacter;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblFaces;
        private System.Windows.Forms.Label lblVertices;
        /// <summary>
        /// Classic context menu whose items' Visible and Enabled flags are reset on every
        /// right-click in the tree.
        /// </summary>
        private ContextMenu TVCharacterCntxtMn;
		private System.Windows.Forms.MenuItem menuItemTVCSelect;
		private System.Windows.Forms.MenuItem menuItemTVCSeparatorRename;
		private System.Windows.Forms.MenuItem menuItemTVCRename;
		private System.Windows.Forms.MenuItem menuItemTVCSeparatorDelete;
		private System.Windows.Forms.MenuItem menuItemTVCDelete;
		private System.Windows.Forms.MenuItem menuItemTVCSeparatorStudioFolder;
		private System.Windows.Forms.MenuItem menuItemTVCNewStudioFolder;
		private System.Windows.Forms.MenuItem menuItemTVCSeparatorFirstGroup;
		private System.Windows.Forms.MenuItem menuItemTVCNewFirstGroup;
		private System.Windows.Forms.MenuItem menuItemTVCSeparatorSecondGroup;
		private System.Windows.Forms.MenuItem menuItemTVCNewSecondGroup;
		private System.Windows.Forms.MenuItem menuItemTVCSeparatorExportToXFile;
		private System.Windows.Forms.MenuItem menuItemTVCSeperatorHideStudio;
		private System.Windows.Forms.MenuItem menuItemTVCHideStudio;
		private System.Windows.Forms.MenuItem menuItemTVCSeperatorViewHiddenStudio;
		private System.Windows.Forms.MenuItem menuItemTVCViewHiddenStudio;
		private System.Windows.Forms.MenuItem menuItemPropertiesCharacter;
		private System.Windows.Forms.MenuItem menuItemTVCConvertToXFile;
		private System.Windows.Forms.MenuItem menuItemConvertToXSeperatorCharacter;
		private System.Windows.Forms.MenuItem menuItemPropertiesSeperatorCharacter;
		private System.Windows.Forms.MenuItem menuItemConvertToModelSeperatorCharacter;
		private System.Windows.Forms.MenuItem menuItemConvertToModelCharacter;
		private System.Windows.Forms.MenuItem menuItemImportSeperatorCharacter;
		private System.Windows.Forms.MenuItem menuItemImportCharacter;
		private System.Windows.Forms.MenuItem menuItemImportXCharacter;
		private System.Windows.Forms.MenuItem menuItemImportMD2Character;
		private System.Windows.Forms.MenuItem menuItemImportFrom3ds;
		private System.Windows.Forms.MenuItem menuItemTVCExportTo;
		private System.Windows.Forms.MenuItem menuItemTVCExportToXFile;
		private System.Windows.Forms.MenuItem menuItemTVCExportTo3dsFile;
		private System.Windows.Forms.MenuItem menuItemTVCExportToObjFile;
		private System.Windows.Forms.MenuItem menuItemImportFromObj;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemImport;
		private System.Windows.Forms.MenuItem mnuEnableStudioInfoSetting;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem23;
		private System.Windows.Forms.MenuItem menuItem29;
		private System.Windows.Forms.MenuItem mnuClose;
		private System.Windows.Forms.MenuItem menuItemImportFromCollada;
		private System.Windows.Forms.MenuItem menuItemTVCExportToDaeFile;
		private System.Windows.Forms.MenuItem menuItemImportFromMD5;
		private System.Windows.Forms.MenuItem menuItemTVCExportToMD5File;
		private System.Windows.Forms.MenuItem menuItemTVCExportToSMDFile;
		private System.Windows.Forms.MenuItem menuItemImportSMDCharacter;
		private System.Windows.Forms.MenuItem mnuCreateTextureContainer;
		private System.Windows.Forms.MenuItem menuItemSeperatorTextureContainer;
		protected System.Windows.Forms.Button btnCopy;
		protected System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.VScrollBar vScrollBar1;
		private System.Windows.Forms.MenuItem menuItemTVCSeparatorSave;
		private System.Windows.Forms.MenuItem menuItemSave;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.ImageList imageListGroup;
        private System.Windows.Forms.ImageList imageListGroup24;
        private System.Windows.Forms.ImageList imageListGroup32;
        private System.Windows.Forms.ImageList imageListGroup48;
		protected System.Windows.Forms.Button btnClearCopyCache;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem enableStudioInfoSettingToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem unhideHiddenStudioFoldersToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newStudioFolderToolStripMenuItem;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Replacement strip made from TVCharacterCntxtMn by ReplaceMenus; shown instead of the
		/// classic menu when not null.
		/// </summary>
		private ContextMenuStrip TVCharacterCntxtMn_Used;
		/// <summary>
		/// Returned by CreateReplacementContextMenuStrip; UpdateText is called after the classic
		/// items' flags change.
		/// </summary>
		private MenuStripConvertUnit menuStripConvertUnit;
		#region InitializeComponent>

		/// <summary>
		/// Designer layout: creates the controls, the context and main menus with their item order
		/// and default visibility, the four image lists and the event wiring.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModelExplorerForm));
            this.txtFaces = new System.Windows.Forms.TextBox();
            this.txtVertices = new System.Windows.Forms.TextBox();
            this.lblFaces = new System.Windows.Forms.Label();
            this.lblVertices = new System.Windows.Forms.Label();
            this.btnSelectCharacter = new System.Windows.Forms.Button();
            this.treeViewCharacter = new System.Windows.Forms.TreeView();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.TVCharacterCntxtMn = new System.Windows.Forms.ContextMenu();
            this.menuItemTVCSelect = new System.Windows.Forms.MenuItem();
            this.menuItemTVCSeparatorSave = new System.Windows.Forms.MenuItem();
            this.menuItemSave = new System.Windows.Forms.MenuItem();
            this.menuItemTVCSeparatorRename = new System.Windows.Forms.MenuItem();
            this.menuItemTVCRename = new System.Windows.Forms.MenuItem();
            this.menuItemTVCSeparatorDelete = new System.Windows.Forms.MenuItem();
            this.menuItemTVCDelete = new System.Windows.Forms.MenuItem();
            this.menuItemTVCSeparatorStudioFolder = new System.Windows.Forms.MenuItem();
            this.menuItemTVCNewStudioFolder = new System.Windows.Forms.MenuItem();
            this.menuItemTVCSeparatorFirstGroup = new System.Windows.Forms.MenuItem();
            this.menuItemTVCNewFirstGroup = new System.Windows.Forms.MenuItem();
            this.menuItemTVCSeparatorSecondGroup = new System.Windows.Forms.MenuItem();
            this.menuItemTVCNewSecondGroup = new System.Windows.Forms.MenuItem();
            this.menuItemConvertToXSeperatorCharacter = new System.Windows.Forms.MenuItem();
            this.menuItemTVCConvertToXFile = new System.Windows.Forms.MenuItem();
            this.menuItemTVCSeparatorExportToXFile = new System.Windows.Forms.MenuItem();
            this.menuItemTVCExportTo = new System.Windows.Forms.MenuItem();
            this.menuItemTVCExportToXFile = new System.Windows.Forms.MenuItem();
            this.menuItemTVCExportTo3dsFile = new System.Windows.Forms.MenuItem();
            this.menuItemTVCExportToObjFile = new System.Windows.Forms.MenuItem();
            this.menuItemTVCExportToDaeFile = new System.Windows.Forms.MenuItem();
            this.menuItemTVCExportToMD5File = new System.Windows.Forms.MenuItem();
            this.menuItemTVCExportToSMDFile = new System.Windows.Forms.MenuItem();
            this.menuItemImportSeperatorCharacter = new System.Windows.Forms.MenuItem();
            this.menuItemImportCharacter = new System.Windows.Forms.MenuItem();
            this.menuItemImportXCharacter = new System.Windows.Forms.MenuItem();
            this.menuItemImportFrom3ds = new System.Windows.Forms.MenuItem();
            this.menuItemImportFromObj = new System.Windows.Forms.MenuItem();
            this.menuItemImportFromCollada = new System.Windows.Forms.MenuItem();
            this.menuItemImportFromMD5 = new System.Windows.Forms.MenuItem();
            this.menuItemImportMD2Character = new System.Windows.Forms.MenuItem();
            this.menuItemImportSMDCharacter = new System.Windows.Forms.MenuItem();
            this.menuItemConvertToModelSeperatorCharacter = new System.Windows.Forms.MenuItem();
            this.menuItemConvertToModelCharacter = new System.Windows.Forms.MenuItem();
            this.menuItemSeperatorTextureContainer = new System.Windows.Forms.MenuItem();
            this.mnuCreateTextureContainer = new System.Windows.Forms.MenuItem();
            this.menuItemTVCSeperatorHideStudio = new System.Windows.Forms.MenuItem();
            this.menuItemTVCHideStudio = new System.Windows.Forms.MenuItem();
            this.menuItemTVCSeperatorViewHiddenStudio = new System.Windows.Forms.MenuItem();
            this.menuItemTVCViewHiddenStudio = new System.Windows.Forms.MenuItem();
            this.menuItemPropertiesSeperatorCharacter = new System.Windows.Forms.MenuItem();
            this.menuItemPropertiesCharacter = new System.Windows.Forms.MenuItem();
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.menuItemImport = new System.Windows.Forms.MenuItem();
            this.mnuEnableStudioInfoSetting = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem23 = new System.Windows.Forms.MenuItem();
            this.menuItem29 = new System.Windows.Forms.MenuItem();
            this.mnuClose = new System.Windows.Forms.MenuItem();
            this.btnCopy = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this.imageListGroup = new System.Windows.Forms.ImageList(this.components);
            this.imageListGroup24 = new System.Windows.Forms.ImageList(this.components);
            this.imageListGroup32 = new System.Windows.Forms.ImageList(this.components);
            this.imageListGroup48 = new System.Windows.Forms.ImageList(this.components);
            this.btnClearCopyCache = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enableStudioInfoSettingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unhideHiddenStudioFoldersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newStudioFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtFaces
            // 
            this.txtFaces.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.None)));
            this.txtFaces.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtFaces.Location = new System.Drawing.Point(431, 177);
            this.txtFaces.Name = "txtFaces";
            this.txtFaces.ReadOnly = true;
            this.txtFaces.Size = new System.Drawing.Size(108, 13);
            this.txtFaces.TabIndex = 0;
            // 
            // txtVertices
            // 
            this.txtVertices.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.None)));
            this.txtVertices.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtVertices.Location = new System.Drawing.Point(431, 131);
            this.txtVertices.Name = "txtVertices";
            this.txtVertices.ReadOnly = true;
            this.txtVertices.Size = new System.Drawing.Size(108, 13);
            this.txtVertices.TabIndex = 6;
            // 
            // lblFaces
            // 
            this.lblFaces.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.None)));
            this.lblFaces.Location = new System.Drawing.Point(429, 159);
            this.lblFaces.Name = "lblFaces";
            this.lblFaces.Size = new System.Drawing.Size(107, 15);
            this.lblFaces.TabIndex = 7;
            this.lblFaces.Text = "Num Triangle Faces";
            this.lblFaces.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblVertices
            // 
            this.lblVertices.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.None)));
            this.lblVertices.Location = new System.Drawing.Point(431, 112);
            this.lblVertices.Name = "lblVertices";
            this.lblVertices.Size = new System.Drawing.Size(85, 15);
            this.lblVertices.TabIndex = 5;
            this.lblVertices.Text = "Num Vertices";
            this.lblVertices.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnSelectCharacter
            // 
            this.btnSelectCharacter.Location = new System.Drawing.Point(3, 43);
            this.btnSelectCharacter.Name = "btnSelectCharacter";
            this.btnSelectCharacter.Size = new System.Drawing.Size(66, 24);
            this.btnSelectCharacter.TabIndex = 1;
            this.btnSelectCharacter.Text = "Load";
            this.btnSelectCharacter.Click += new System.EventHandler(this.btnSelectCharacter_Click);
            // 
            // treeViewCharacter
            // 
            this.treeViewCharacter.AllowDrop = true;
            this.treeViewCharacter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewCharacter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewCharacter.HideSelection = false;
            this.treeViewCharacter.Indent = 19;
            this.treeViewCharacter.ItemHeight = 16;
            this.treeViewCharacter.Location = new System.Drawing.Point(3, 88);
            this.treeViewCharacter.Name = "treeViewCharacter";
            this.treeViewCharacter.Size = new System.Drawing.Size(268, 606);
            this.treeViewCharacter.TabIndex = 2;
            this.treeViewCharacter.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewCharacter_AfterLabelEdit);
            this.treeViewCharacter.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewCharacter_AfterSelect);
            this.treeViewCharacter.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeViewCharacter_DragDrop);
            this.treeViewCharacter.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeViewCharacter_DragEnter);
            this.treeViewCharacter.DragOver += new System.Windows.Forms.DragEventHandler(this.treeViewCharacter_DragOver);
            this.treeViewCharacter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewCharacter_MouseDown);
            this.treeViewCharacter.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeViewCharacter_MouseMove);
            this.treeViewCharacter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewCharacter_MouseUp);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.None) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBox1.Location = new System.Drawing.Point(274, 88);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(127, 128);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 98;
            this.pictureBox1.TabStop = false;
            // 
            // TVCharacterCntxtMn
            // 
            this.TVCharacterCntxtMn.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemTVCSelect,
            this.menuItemTVCSeparatorSave,
            this.menuItemSave,
            this.menuItemTVCSeparatorRename,
            this.menuItemTVCRename,
            this.menuItemTVCSeparatorDelete,
            this.menuItemTVCDelete,
            this.menuItemTVCSeparatorStudioFolder,
            this.menuItemTVCNewStudioFolder,
            this.menuItemTVCSeparatorFirstGroup,
            this.menuItemTVCNewFirstGroup,
            this.menuItemTVCSeparatorSecondGroup,
            this.menuItemTVCNewSecondGroup,
            this.menuItemConvertToXSeperatorCharacter,
            this.menuItemTVCConvertToXFile,
            this.menuItemTVCSeparatorExportToXFile,
            this.menuItemTVCExportTo,
            this.menuItemImportSeperatorCharacter,
            this.menuItemImportCharacter,
            this.menuItemConvertToModelSeperatorCharacter,
            this.menuItemConvertToModelCharacter,
            this.menuItemSeperatorTextureContainer,
            this.mnuCreateTextureContainer,
            this.menuItemTVCSeperatorHideStudio,
            this.menuItemTVCHideStudio,
            this.menuItemTVCSeperatorViewHiddenStudio,
            this.menuItemTVCViewHiddenStudio,
            this.menuItemPropertiesSeperatorCharacter,
            this.menuItemPropertiesCharacter});
            // 
            // menuItemTVCSelect
            // 
            this.menuItemTVCSelect.Index = 0;
            this.menuItemTVCSelect.Text = "Load";
            this.menuItemTVCSelect.Click += new System.EventHandler(this.menuItemTVCSelect_Click);
            // 
            // menuItemTVCSeparatorSave
            // 
            this.menuItemTVCSeparatorSave.Index = 1;
            this.menuItemTVCSeparatorSave.Text = "-";
            // 
            // menuItemSave
            // 
            this.menuItemSave.Index = 2;
            this.menuItemSave.Text = "Save selected in scene";
            this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
            // 
            // menuItemTVCSeparatorRename
            // 
            this.menuItemTVCSeparatorRename.Index = 3;
            this.menuItemTVCSeparatorRename.Text = "-";
            // 
            // menuItemTVCRename
            // 
            this.menuItemTVCRename.Index = 4;
            this.menuItemTVCRename.Text = "Rename";
            this.menuItemTVCRename.Click += new System.EventHandler(this.menuItemTVCRename_Click);
            // 
            // menuItemTVCSeparatorDelete
            // 
            this.menuItemTVCSeparatorDelete.Index = 5;
            this.menuItemTVCSeparatorDelete.Text = "-";
            // 
            // menuItemTVCDelete
            // 
            this.menuItemTVCDelete.Index = 6;
            this.menuItemTVCDelete.Text = "Delete";
            this.menuItemTVCDelete.Click += new System.EventHandler(this.menuItemTVCDelete_Click);
            // 
            // menuItemTVCSeparatorStudioFolder
            // 
            this.menuItemTVCSeparatorStudioFolder.Index = 7;
            this.menuItemTVCSeparatorStudioFolder.Text = "-";
            // 
            // menuItemTVCNewStudioFolder
            // 
            this.menuItemTVCNewStudioFolder.Index = 8;
            this.menuItemTVCNewStudioFolder.Text = "New studio folder";
            this.menuItemTVCNewStudioFolder.Click += new System.EventHandler(this.menuItemTVCNewStudioFolder_Click);
            // 
            // menuItemTVCSeparatorFirstGroup
            // 
            this.menuItemTVCSeparatorFirstGroup.Index = 9;
            this.menuItemTVCSeparatorFirstGroup.Text = "-";
            // 
            // menuItemTVCNewFirstGroup
            // 
            this.menuItemTVCNewFirstGroup.Index = 10;
            this.menuItemTVCNewFirstGroup.Text = "New project folder";
            this.menuItemTVCNewFirstGroup.Click += new System.EventHandler(this.menuItemTVCNewFirstGroup_Click);
            // 
            // menuItemTVCSeparatorSecondGroup
            // 
            this.menuItemTVCSeparatorSecondGroup.Index = 11;
            this.menuItemTVCSeparatorSecondGroup.Text = "-";
            // 
            // menuItemTVCNewSecondGroup
            // 
            this.menuItemTVCNewSecondGroup.Index = 12;
            this.menuItemTVCNewSecondGroup.Text = "New group folder";
            this.menuItemTVCNewSecondGroup.Click += new System.EventHandler(this.menuItemTVCNewSecondGroup_Click);
            // 
            // menuItemConvertToXSeperatorCharacter
            // 
            this.menuItemConvertToXSeperatorCharacter.Index = 13;
            this.menuItemConvertToXSeperatorCharacter.Text = "-";
            // 
            // menuItemTVCConvertToXFile
            // 
            this.menuItemTVCConvertToXFile.Index = 14;
            this.menuItemTVCConvertToXFile.Text = "Convert to .x file format";
            this.menuItemTVCConvertToXFile.Visible = false;
            this.menuItemTVCConvertToXFile.Click += new System.EventHandler(this.menuItemTVCConvertToXFile_Click);
            // 
            // menuItemTVCSeparatorExportToXFile
            // 
            this.menuItemTVCSeparatorExportToXFile.Index = 15;
            this.menuItemTVCSeparatorExportToXFile.Text = "-";
            this.menuItemTVCSeparatorExportToXFile.Visible = false;
            // 
            // menuItemTVCExportTo
            // 
            this.menuItemTVCExportTo.Index = 16;
            this.menuItemTVCExportTo.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemTVCExportToXFile,
            this.menuItemTVCExportTo3dsFile,
            this.menuItemTVCExportToObjFile,
            this.menuItemTVCExportToDaeFile,
            this.menuItemTVCExportToMD5File,
            this.menuItemTVCExportToSMDFile});
            this.menuItemTVCExportTo.Text = "Export to";
            // 
            // menuItemTVCExportToXFile
            // 
            this.menuItemTVCExportToXFile.Index = 0;
            this.menuItemTVCExportToXFile.Text = ".x";
            this.menuItemTVCExportToXFile.Visible = false;
            this.menuItemTVCExportToXFile.Click += new System.EventHandler(this.menuItemTVCExportToXFile_Click);
            // 
            // menuItemTVCExportTo3dsFile
            // 
            this.menuItemTVCExportTo3dsFile.Index = 1;
            this.menuItemTVCExportTo3dsFile.Text = ".3ds";
            this.menuItemTVCExportTo3dsFile.Click += new System.EventHandler(this.menuItemTVCExportTo3dsFile_Click);
            // 
            // menuItemTVCExportToObjFile
            // 
            this.menuItemTVCExportToObjFile.Index = 2;
            this.menuItemTVCExportToObjFile.Text = ".obj";
            this.menuItemTVCExportToObjFile.Click += new System.EventHandler(this.menuItemTVCExportToObjFile_Click);
            // 
            // menuItemTVCExportToDaeFile
            // 
            this.menuItemTVCExportToDaeFile.Index = 3;
            this.menuItemTVCExportToDaeFile.Text = ".dae";
            this.menuItemTVCExportToDaeFile.Click += new System.EventHandler(this.menuItemTVCExportToDaeFile_Click);
            // 
            // menuItemTVCExportToMD5File
            // 
            this.menuItemTVCExportToMD5File.Index = 4;
            this.menuItemTVCExportToMD5File.Text = ".md5";
            this.menuItemTVCExportToMD5File.Click += new System.EventHandler(this.menuItemTVCExportToMD5File_Click);
            // 
            // menuItemTVCExportToSMDFile
            // 
            this.menuItemTVCExportToSMDFile.Index = 5;
            this.menuItemTVCExportToSMDFile.Text = ".smd";
            this.menuItemTVCExportToSMDFile.Click += new System.EventHandler(this.menuItemTVCExportToSMDFile_Click);
            // 
            // menuItemImportSeperatorCharacter
            // 
            this.menuItemImportSeperatorCharacter.Index = 17;
            this.menuItemImportSeperatorCharacter.Text = "-";
            // 
            // menuItemImportCharacter
            // 
            this.menuItemImportCharacter.Index = 18;
            this.menuItemImportCharacter.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemImportXCharacter,
            this.menuItemImportFrom3ds,
            this.menuItemImportFromObj,
            this.menuItemImportFromCollada,
            this.menuItemImportFromMD5,
            this.menuItemImportMD2Character,
            this.menuItemImportSMDCharacter});
            this.menuItemImportCharacter.Text = "Import from";
            // 
            // menuItemImportXCharacter
            // 
            this.menuItemImportXCharacter.Index = 0;
            this.menuItemImportXCharacter.Text = ".x";
            this.menuItemImportXCharacter.Click += new System.EventHandler(this.menuItemImportXCharacter_Click);
            // 
            // menuItemImportFrom3ds
            // 
            this.menuItemImportFrom3ds.Index = 1;
            this.menuItemImportFrom3ds.Text = ".3ds";
            this.menuItemImportFrom3ds.Click += new System.EventHandler(this.menuItemImportFrom3ds_Click);
            // 
            // menuItemImportFromObj
            // 
            this.menuItemImportFromObj.Index = 2;
            this.menuItemImportFromObj.Text = ".obj";
            this.menuItemImportFromObj.Click += new System.EventHandler(this.menuItemImportFromObj_Click);
            // 
            // menuItemImportFromCollada
            // 
            this.menuItemImportFromCollada.Index = 3;
            this.menuItemImportFromCollada.Text = ".dae";
            this.menuItemImportFromCollada.Click += new System.EventHandler(this.menuItemImportFromCollada_Click);
            // 
            // menuItemImportFromMD5
            // 
            this.menuItemImportFromMD5.Index = 4;
            this.menuItemImportFromMD5.Text = ".md5";
            this.menuItemImportFromMD5.Click += new System.EventHandler(this.menuItemImportFromMD5_Click);
            // 
            // menuItemImportMD2Character
            // 
            this.menuItemImportMD2Character.Index = 5;
            this.menuItemImportMD2Character.Text = ".md2";
            this.menuItemImportMD2Character.Click += new System.EventHandler(this.menuItemImportMD2Character_Click);
            // 
            // menuItemImportSMDCharacter
            // 
            this.menuItemImportSMDCharacter.Index = 6;
            this.menuItemImportSMDCharacter.Text = ".smd";
            this.menuItemImportSMDCharacter.Click += new System.EventHandler(this.menuItemImportSMDCharacter_Click);
            // 
            // menuItemConvertToModelSeperatorCharacter
            // 
            this.menuItemConvertToModelSeperatorCharacter.Index = 19;
            this.menuItemConvertToModelSeperatorCharacter.Text = "-";
            // 
            // menuItemConvertToModelCharacter
            // 
            this.menuItemConvertToModelCharacter.Index = 20;
            this.menuItemConvertToModelCharacter.Text = "Convert to editable model";
            this.menuItemConvertToModelCharacter.Click += new System.EventHandler(this.menuItemConvertToModelCharacter_Click);
            // 
            // menuItemSeperatorTextureContainer
            // 
            this.menuItemSeperatorTextureContainer.Index = 21;
            this.menuItemSeperatorTextureContainer.Text = "-";
            // 
            // mnuCreateTextureContainer
            // 
            this.mnuCreateTextureContainer.Index = 22;
            this.mnuCreateTextureContainer.Text = "Create texture container";
            this.mnuCreateTextureContainer.Click += new System.EventHandler(this.mnuCreateTextureContainer_Click);
            // 
            // menuItemTVCSeperatorHideStudio
            // 
            this.menuItemTVCSeperatorHideStudio.Index = 23;
            this.menuItemTVCSeperatorHideStudio.Text = "-";
            // 
            // menuItemTVCHideStudio
            // 
            this.menuItemTVCHideStudio.Index = 24;
            this.menuItemTVCHideStudio.Text = "Hide this studio folder";
            this.menuItemTVCHideStudio.Click += new System.EventHandler(this.menuItemTVCHideStudio_Click);
            // 
            // menuItemTVCSeperatorViewHiddenStudio
            // 
            this.menuItemTVCSeperatorViewHiddenStudio.Index = 25;
            this.menuItemTVCSeperatorViewHiddenStudio.Text = "-";
            // 
            // menuItemTVCViewHiddenStudio
            // 
            this.menuItemTVCViewHiddenStudio.Index = 26;
            this.menuItemTVCViewHiddenStudio.Text = "Unhide studio folders";
            this.menuItemTVCViewHiddenStudio.Click += new System.EventHandler(this.menuItemTVCViewHiddenStudio_Click);
            // 
            // menuItemPropertiesSeperatorCharacter
            // 
            this.menuItemPropertiesSeperatorCharacter.Index = 27;
            this.menuItemPropertiesSeperatorCharacter.Text = "-";
            // 
            // menuItemPropertiesCharacter
            // 
            this.menuItemPropertiesCharacter.Index = 28;
            this.menuItemPropertiesCharacter.Text = "Properties";
            this.menuItemPropertiesCharacter.Click += new System.EventHandler(this.menuItemPropertiesCharacter_Click);
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemImport});
            // 
            // menuItemImport
            // 
            this.menuItemImport.Index = 0;
            this.menuItemImport.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuEnableStudioInfoSetting,
            this.menuItem3,
            this.menuItem23,
            this.menuItem29,
            this.mnuClose});
            this.menuItemImport.Text = "File";
            // 
            // mnuEnableStudioInfoSetting
            // 
            this.mnuEnableStudioInfoSetting.Index = 0;
            this.mnuEnableStudioInfoSetting.Text = "Enable studio info setting";
            this.mnuEnableStudioInfoSetting.Click += new System.EventHandler(this.mnuEnableStudioInfoSetting_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 1;
            this.menuItem3.Text = "Unhide hidden studio folders";
            this.menuItem3.Click += new System.EventHandler(this.menuItemTVCViewHiddenStudio_Click);
            // 
            // menuItem23
            // 
            this.menuItem23.Index = 2;
            this.menuItem23.Text = "New studio folder";
            this.menuItem23.Click += new System.EventHandler(this.menuItemTVCNewStudioFolder_Click);
            // 
            // menuItem29
            // 
            this.menuItem29.Index = 3;
            this.menuItem29.Text = "-";
            // 
            // mnuClose
            // 
            this.mnuClose.Index = 4;
            this.mnuClose.Text = "Close";
            this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.Enabled = false;
            this.btnCopy.Location = new System.Drawing.Point(85, 43);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(66, 24);
            this.btnCopy.TabIndex = 0;
            this.btnCopy.Text = "Copy";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.None) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.pictureBox3);
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.vScrollBar1);
            this.panel1.Location = new System.Drawing.Point(274, 224);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(286, 470);
            this.panel1.TabIndex = 4;
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pictureBox3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBox3.Location = new System.Drawing.Point(134, 3);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(128, 128);
            this.pictureBox3.TabIndex = 100;
            this.pictureBox3.TabStop = false;
            this.pictureBox3.Visible = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBox2.Location = new System.Drawing.Point(3, 3);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(128, 128);
            this.pictureBox2.TabIndex = 99;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Visible = false;
            // 
            // vScrollBar1
            // 
            this.vScrollBar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar1.Location = new System.Drawing.Point(267, 0);
            this.vScrollBar1.Maximum = 400;
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.Size = new System.Drawing.Size(17, 468);
            this.vScrollBar1.TabIndex = 3;
            // 
            // imageListGroup
            // 
            this.imageListGroup.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListGroup.ImageStream")));
            this.imageListGroup.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListGroup.Images.SetKeyName(0, "");
            this.imageListGroup.Images.SetKeyName(1, "");
            this.imageListGroup.Images.SetKeyName(2, "");
            this.imageListGroup.Images.SetKeyName(3, "");
            this.imageListGroup.Images.SetKeyName(4, "");
            this.imageListGroup.Images.SetKeyName(5, "");
            this.imageListGroup.Images.SetKeyName(6, "");
            this.imageListGroup.Images.SetKeyName(7, "");
            this.imageListGroup.Images.SetKeyName(8, "");
            this.imageListGroup.Images.SetKeyName(9, "");
            this.imageListGroup.Images.SetKeyName(10, "");
            this.imageListGroup.Images.SetKeyName(11, "");
            this.imageListGroup.Images.SetKeyName(12, "");
            this.imageListGroup.Images.SetKeyName(13, "");
            this.imageListGroup.Images.SetKeyName(14, "");
            this.imageListGroup.Images.SetKeyName(15, "");
            this.imageListGroup.Images.SetKeyName(16, "");
            this.imageListGroup.Images.SetKeyName(17, "");
            this.imageListGroup.Images.SetKeyName(18, "");
            this.imageListGroup.Images.SetKeyName(19, "");
            this.imageListGroup.Images.SetKeyName(20, "");
            this.imageListGroup.Images.SetKeyName(21, "");
            this.imageListGroup.Images.SetKeyName(22, "");
            this.imageListGroup.Images.SetKeyName(23, "");
            this.imageListGroup.Images.SetKeyName(24, "");
            this.imageListGroup.Images.SetKeyName(25, "");
            this.imageListGroup.Images.SetKeyName(26, "");
            this.imageListGroup.Images.SetKeyName(27, "");
            this.imageListGroup.Images.SetKeyName(28, "");
            // 
            // imageListGroup24
            // 
            this.imageListGroup24.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListGroup24.ImageStream")));
            this.imageListGroup24.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListGroup24.Images.SetKeyName(0, "");
            this.imageListGroup24.Images.SetKeyName(1, "");
            this.imageListGroup24.Images.SetKeyName(2, "");
            this.imageListGroup24.Images.SetKeyName(3, "");
            this.imageListGroup24.Images.SetKeyName(4, "");
            this.imageListGroup24.Images.SetKeyName(5, "");
            this.imageListGroup24.Images.SetKeyName(6, "");
            this.imageListGroup24.Images.SetKeyName(7, "");
            this.imageListGroup24.Images.SetKeyName(8, "");
            this.imageListGroup24.Images.SetKeyName(9, "");
            this.imageListGroup24.Images.SetKeyName(10, "");
            this.imageListGroup24.Images.SetKeyName(11, "");
            this.imageListGroup24.Images.SetKeyName(12, "");
            this.imageListGroup24.Images.SetKeyName(13, "");
            this.imageListGroup24.Images.SetKeyName(14, "");
            this.imageListGroup24.Images.SetKeyName(15, "");
            this.imageListGroup24.Images.SetKeyName(16, "");
            this.imageListGroup24.Images.SetKeyName(17, "");
            this.imageListGroup24.Images.SetKeyName(18, "");
            this.imageListGroup24.Images.SetKeyName(19, "");
            this.imageListGroup24.Images.SetKeyName(20, "");
            this.imageListGroup24.Images.SetKeyName(21, "");
            this.imageListGroup24.Images.SetKeyName(22, "");
            this.imageListGroup24.Images.SetKeyName(23, "");
            this.imageListGroup24.Images.SetKeyName(24, "");
            this.imageListGroup24.Images.SetKeyName(25, "");
            this.imageListGroup24.Images.SetKeyName(26, "");
            this.imageListGroup24.Images.SetKeyName(27, "");
            this.imageListGroup24.Images.SetKeyName(28, "");
            // 
            // imageListGroup32
            // 
            this.imageListGroup32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListGroup32.ImageStream")));
            this.imageListGroup32.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListGroup32.Images.SetKeyName(0, "");
            this.imageListGroup32.Images.SetKeyName(1, "");
            this.imageListGroup32.Images.SetKeyName(2, "");
            this.imageListGroup32.Images.SetKeyName(3, "");
            this.imageListGroup32.Images.SetKeyName(4, "");
            this.imageListGroup32.Images.SetKeyName(5, "");
            this.imageListGroup32.Images.SetKeyName(6, "");
            this.imageListGroup32.Images.SetKeyName(7, "");
            this.imageListGroup32.Images.SetKeyName(8, "");
            this.imageListGroup32.Images.SetKeyName(9, "");
            this.imageListGroup32.Images.SetKeyName(10, "");
            this.imageListGroup32.Images.SetKeyName(11, "");
            this.imageListGroup32.Images.SetKeyName(12, "");
            this.imageListGroup32.Images.SetKeyName(13, "");
            this.imageListGroup32.Images.SetKeyName(14, "");
            this.imageListGroup32.Images.SetKeyName(15, "");
            this.imageListGroup32.Images.SetKeyName(16, "");
            this.imageListGroup32.Images.SetKeyName(17, "");
            this.imageListGroup32.Images.SetKeyName(18, "");
            this.imageListGroup32.Images.SetKeyName(19, "");
            this.imageListGroup32.Images.SetKeyName(20, "");
            this.imageListGroup32.Images.SetKeyName(21, "");
            this.imageListGroup32.Images.SetKeyName(22, "");
            this.imageListGroup32.Images.SetKeyName(23, "");
            this.imageListGroup32.Images.SetKeyName(24, "");
            this.imageListGroup32.Images.SetKeyName(25, "");
            this.imageListGroup32.Images.SetKeyName(26, "");
            this.imageListGroup32.Images.SetKeyName(27, "");
            this.imageListGroup32.Images.SetKeyName(28, "");
            // 
            // imageListGroup48
            // 
            this.imageListGroup48.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListGroup48.ImageStream")));
            this.imageListGroup48.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListGroup48.Images.SetKeyName(0, "");
            this.imageListGroup48.Images.SetKeyName(1, "");
            this.imageListGroup48.Images.SetKeyName(2, "");
            this.imageListGroup48.Images.SetKeyName(3, "");
            this.imageListGroup48.Images.SetKeyName(4, "");
            this.imageListGroup48.Images.SetKeyName(5, "");
            this.imageListGroup48.Images.SetKeyName(6, "");
            this.imageListGroup48.Images.SetKeyName(7, "");
            this.imageListGroup48.Images.SetKeyName(8, "");
            this.imageListGroup48.Images.SetKeyName(9, "");
            this.imageListGroup48.Images.SetKeyName(10, "");
            this.imageListGroup48.Images.SetKeyName(11, "");
            this.imageListGroup48.Images.SetKeyName(12, "");
            this.imageListGroup48.Images.SetKeyName(13, "");
            this.imageListGroup48.Images.SetKeyName(14, "");
            this.imageListGroup48.Images.SetKeyName(15, "");
            this.imageListGroup48.Images.SetKeyName(16, "");
            this.imageListGroup48.Images.SetKeyName(17, "");
            this.imageListGroup48.Images.SetKeyName(18, "");
            this.imageListGroup48.Images.SetKeyName(19, "");
            this.imageListGroup48.Images.SetKeyName(20, "");
            this.imageListGroup48.Images.SetKeyName(21, "");
            this.imageListGroup48.Images.SetKeyName(22, "");
            this.imageListGroup48.Images.SetKeyName(23, "");
            this.imageListGroup48.Images.SetKeyName(24, "");
            this.imageListGroup48.Images.SetKeyName(25, "");
            this.imageListGroup48.Images.SetKeyName(26, "");
            this.imageListGroup48.Images.SetKeyName(27, "");
            this.imageListGroup48.Images.SetKeyName(28, "");
            // 
            // btnClearCopyCache
            // 
            this.btnClearCopyCache.Location = new System.Drawing.Point(154, 43);
            this.btnClearCopyCache.Name = "btnClearCopyCache";
            this.btnClearCopyCache.Size = new System.Drawing.Size(117, 24);
            this.btnClearCopyCache.TabIndex = 99;
            this.btnClearCopyCache.Text = "Clear Copy Cache";
            this.btnClearCopyCache.Click += new System.EventHandler(this.btnClearCopyCache_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(563, 24);
            this.menuStrip1.TabIndex = 100;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.enableStudioInfoSettingToolStripMenuItem,
            this.unhideHiddenStudioFoldersToolStripMenuItem,
            this.newStudioFolderToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // enableStudioInfoSettingToolStripMenuItem
            // 
            this.enableStudioInfoSettingToolStripMenuItem.Name = "enableStudioInfoSettingToolStripMenuItem";
            this.enableStudioInfoSettingToolStripMenuItem.Size = new System.Drawing.Size(227, 22);
            this.enableStudioInfoSettingToolStripMenuItem.Text = "Enable studio info setting";
            this.enableStudioInfoSettingToolStripMenuItem.Click += new System.EventHandler(this.enableStudioInfoSettingToolStripMenuItem_Click);
            // 
            // unhideHiddenStudioFoldersToolStripMenuItem
            // 
            this.unhideHiddenStudioFoldersToolStripMenuItem.Name = "unhideHiddenStudioFoldersToolStripMenuItem";
            this.unhideHiddenStudioFoldersToolStripMenuItem.Size = new System.Drawing.Size(227, 22);
            this.unhideHiddenStudioFoldersToolStripMenuItem.Text = "Unhide hidden studio folders";
            this.unhideHiddenStudioFoldersToolStripMenuItem.Click += new System.EventHandler(this.unhideHiddenStudioFoldersToolStripMenuItem_Click);
            // 
            // newStudioFolderToolStripMenuItem
            // 
            this.newStudioFolderToolStripMenuItem.Name = "newStudioFolderToolStripMenuItem";
            this.newStudioFolderToolStripMenuItem.Size = new System.Drawing.Size(227, 22);
            this.newStudioFolderToolStripMenuItem.Text = "New studio folder";
            this.newStudioFolderToolStripMenuItem.Click += new System.EventHandler(this.newStudioFolderToolStripMenuItem_Click);
            // 
            // ModelExplorerForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(563, 697);
            this.Controls.Add(this.btnClearCopyCache);
            this.Controls.Add(this.txtFaces);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.txtVertices);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.lblFaces);
            this.Controls.Add(this.lblVertices);
            this.Controls.Add(this.btnSelectCharacter);
            this.Controls.Add(this.treeViewCharacter);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.menuStrip1);
            this.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(27)), ((System.Byte)(27)), ((System.Byte)(27)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Menu = this.mainMenu1;
            this.Name = "ModelExplorerForm";
            this.Text = "Object Library";
            this.Closed += new System.EventHandler(this.ModelExplorerForm_Closed);
            this.Load += new System.EventHandler(this.ModelExplorerForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ModelExplorerForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion InitialiseComponent<

		#endregion Win Form Designer generated code<

		#region EventHandlers>
		/// <summary>
		/// Restores the saved bounds, groups the three buttons with CheckBoxTwin, then loads the
		/// tree.
		/// </summary>
		private void ModelExplorerForm_Load(object sender, System.EventArgs e)
		{			
			// Null on the first opening, so the designer size and position stand.
			if(formRecord != null)
			{
				this.Location = formRecord.location;
				this.Size = formRecord.size;
				this.WindowState = formRecord.windowState;
			}
			
			CheckBoxTwin.Create(new Control[] {this.btnClearCopyCache, 
												 this.btnCopy, 
												 this.btnSelectCharacter});
			LoadData();		
		}

		/// <summary>
		/// Empties the thumbnail grid, reads the catalog, rebuilds the tree at the saved path,
		/// then, when initialCharacterID is set, selects that object's node. Any exception ends in
		/// a generic read-failure message, preceded by the full exception text when debugging.
		/// </summary>
		public void LoadData()
		{
			try
			{
				// A null group always passes the rebuild test in SetImagePanelContents, so this
				// disposes every thumbnail and clears groupNodePrev before the old nodes
				// disappear.
				this.SetImagePanelContents(null);
				Cursor.Current = Cursors.WaitCursor;
				dsCharacterList = AnimationStorer.GetCharacterListDataSet();

				this.PopulateTypeAndCharacterTreeNodes(
					characterRootNodeTextSave, 
					characterTypeNodeTextSave, 
					characterGroupNodeTextSave,  
					characterNodeTextSave, 
					characterMeshNodeTextSave);
				
				if(initialCharacterID != -1)
				{
					#region Set selected node of treeViewCharacter>
					string studioName;
					string projectName;
					string groupName;
					string characterName;
			
					// Looks up the four names under which the initial object is filed in the
					// catalog.
					AnimationStorer.FindCharacterGroupingInfo(dsCharacterList, initialCharacterID, out studioName, out projectName, out groupName, out characterName);
				
					// Path in tree-level order, with null in the mesh slot.
					string[] rootTextArray = {studioName, projectName, groupName, characterName, null};
					TreeNode treeNode = TreeNodeSorter.FindTreeNodeCascade(treeViewCharacter.Nodes, rootTextArray);
					// When no node matches, the selection made by the rebuild stays.
					if(treeNode != null)
					{
						treeViewCharacter.SelectedNode = treeNode;
					}
					#endregion Set selected node of treeViewCharacter<
				}
				
				Cursor.Current = Cursors.Default;
			}
			catch(System.Exception exc)
			{
				if(((AbstractGraphicWindow)graphicWindow).Debuging)
				{
					System.Windows.Forms.MessageBox.Show(exc.ToString());
				}
				System.Windows.Forms.MessageBox.Show("Failed to read files. They may have been damaged or removed.");
			}
		}

		/// <summary>
		/// Rebuilds treeViewCharacter from dsCharacterList and tries to reselect the node named by
		/// the five texts; the helper can set characterNodeOfcurrentCharacterDataSet and
		/// dsCharacterIndividual through its ref parameters.
		/// </summary>
		public void PopulateTypeAndCharacterTreeNodes(
			string studioName, 
			string projectName, 
			string groupName, 
			string genericName, 
			string meshName)
		{
            // Both are tied to nodes that the rebuild replaces, so they are reset before it.
            groupNodePrev = null;
            this.dsCharacterIndividual = null;
			BaseExplorerOperation.PopulateCharacterTreeView(
				false, 
				true,//Populate ItemTreeNodes
				true,
				true, 
				false, 
				false, 
				false,
				this.treeViewCharacter, 
				this.dsCharacterList, 
				ref characterNodeOfcurrentCharacterDataSet,
				ref this.dsCharacterIndividual, 
				studioName, 
				projectName, 
				groupName, 
				genericName, 
				meshName);

			// Guards the access to the first node when the catalog produced an empty tree.
			if(this.treeViewCharacter.Nodes != null && this.treeViewCharacter.Nodes.Count > 0)
			{
				this.treeViewCharacter.Nodes[0].Text = this.treeViewCharacter.Nodes[0].Text;
			}
		}

		/// <summary>
		/// Saves the bounds into formRecord and the selected node path into the static text fields
		/// for the next instance.
		/// </summary>
		private void ModelExplorerForm_Closed(object sender, System.EventArgs e)
		{
			//*** This is to remember last size and location for appearance next time
			formRecord = new FormRecord();
			formRecord.location = this.Location;
			formRecord.size = this.Size;
			formRecord.windowState = this.WindowState;
			//**
			
			AnimationExplorer.SaveCharacterTreeViewSelectedNodePath(
				this.treeViewCharacter, 
				ref characterRootNodeTextSave, 
				ref characterTypeNodeTextSave, 
				ref characterGroupNodeTextSave, 
				ref characterNodeTextSave, 
				ref characterMeshNodeTextSave);		
		}

		/// <summary>
		/// The replacement strip is built against the main application form reached through
		/// graphicWindow.
		/// </summary>
		private void ReplaceMenus()
		{
			TVCharacterCntxtMn_Used = AnimationDesignForm.CreateReplacementContextMenuStrip(
                (AnimationDesignForm)graphicWindow.mainForm,
				this.TVCharacterCntxtMn as object,
                out this.menuStripConvertUnit);
		}

		/// <summary>
		/// Loads only MeshModel or CurveModel object nodes; other node kinds do nothing. Also
		/// reached through Enter, the Load menu item, a double click in the tree and a double click
		/// on a thumbnail.
		/// </summary>
		private void btnSelectCharacter_Click(object sender, System.EventArgs e)
		{	
			if(this.treeViewCharacter.SelectedNode != null)
			{
				// Every node in this tree is handled as a TVCNodeAttribute.
				TVCNodeAttribute tvcNode = (TVCNodeAttribute)this.treeViewCharacter.SelectedNode;
				if(tvcNode.isCharacterNode)
				{
					if(tvcNode.characterType == "MeshModel" ||
						tvcNode.characterType == "CurveModel")
					{
						this.selectedCharacterIDs = new ArrayList();
						this.selectedCharacterIDs.Add(tvcNode.characterID);
						
						LoadCharacters();
					}
				}
			}
		}
		
		/// <summary>
		/// Empty hook; a derived form loads the IDs in selectedCharacterIDs.
		/// </summary>
		protected virtual void LoadCharacters()
		{
		}
			
		/// <summary>
		/// Convert keeps the result inside the library (toExternal false).
		/// </summary>
		private void btnConverToX_Click(object sender, System.EventArgs e)
		{
			ConvertToX(this.treeViewCharacter.SelectedNode, false);
		}
			
		/// <summary>
		/// Export passes toExternal true.
		/// </summary>
		private void btnExportToX_Click(object sender, System.EventArgs e)
		{
			ConvertToX(this.treeViewCharacter.SelectedNode, true);
		}
		
		/// <summary>
		/// Empty hook; the convert menu passes false and the export menu passes true for
		/// toExternal.
		/// </summary>
		protected virtual void ConvertToX(TreeNode treeNode, bool toExternal)
		{
		}
		
		/// <summary>
		/// Resets the counts, then branches on the node level. Studio, project and group nodes
		/// clear the IDs and the preview; an object node finds its IDs, fills its mesh children on
		/// first visit, shows the thumbnail and the first mesh's counts; a mesh node shows its own
		/// counts. The grid shows the children of the group node itself, or of the selected node's
		/// parent, so a mesh node shows its sibling meshes.
		/// </summary>
		private void treeViewCharacter_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if(this.treeViewCharacter.SelectedNode != null)
			{
				this.treeViewCharacter.SelectedNode.Text = this.treeViewCharacter.SelectedNode.Text;
			}
			
			// Replaces the designer label text; CurveModel objects hide this label and box again
			// below.
			lblFaces.Text = "Num Faces";
			lblFaces.Visible = true;
			txtFaces.Visible = true;
			
			TVCNodeAttribute tvcNode = (TVCNodeAttribute)e.Node;
			
			// Cleared so a node without counts shows empty boxes rather than the previous node's
			// numbers.
			this.txtVertices.Text = null;
			this.txtFaces.Text = null;		
			
			TVCNodeAttribute groupNode = null;
			bool canCopyFile = false;
			// Folder levels carry no object, so IDs become -1 and the preview is cleared.
			if(tvcNode.isRootNode || 
				tvcNode.isTypeNode || 
				tvcNode.isGroupNode)
			{
				this.selectedCharacterID = -1;
				this.selectedMeshID = -1;

				// The image is disposed before its reference is dropped so its resources are
				// released now.
				if(this.pictureBox1.Image != null)
				{
					this.pictureBox1.Image.Dispose();
					this.pictureBox1.Image = null;
				}
				
				// For a group node the grid shows the node's own children; for studio and project
				// nodes groupNode stays null and the grid is emptied.
				if(tvcNode.isGroupNode)
				{
					groupNode = tvcNode;
				}
			}
			else
			{
				// For an object node the parent is its group; for a mesh node the parent is its
				// object, so the grid then lists that object's meshes.
				groupNode = (TVCNodeAttribute)tvcNode.Parent;

				if(tvcNode.isCharacterNode)
				{
					#region Find_selectedCharacterID_and_selectedMeshID>
					// Also loads dsCharacterIndividual for the object through the ref parameter
					// when needed.
					BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(
						this.dsCharacterList,
						ref dsCharacterIndividual,
						tvcNode,
						out selectedCharacterID, 
						out selectedMeshID,
						out selectedMeshPaletteEntriesModifier);
					#endregion Find_selectedCharacterID_and_selectedMeshID<
					
					if(this.pictureBox1.Image != null)
					{
						this.pictureBox1.Image.Dispose();
						this.pictureBox1.Image = null;
					}
					
					// Mesh children are read once per object node; later visits reuse them.
					if(tvcNode.Nodes.Count == 0)
					{
						#region Populate_MeshListNodes>
						BaseExplorerOperation.PopulatMeshListNodes(
							this.treeViewCharacter,
							tvcNode,
							this.dsCharacterList, 
							ref this.characterNodeOfcurrentCharacterDataSet,
							ref this.dsCharacterIndividual);					
						#endregion Populate_MeshListNodes<			
					}
				
					//*** This has to be done after populate MeshListNodes
					#region Show_ThumbNeilImage>
					AnimationExplorer.ShowThumbNeilImage(
						dsCharacterList,
						this.dsCharacterIndividual, 
						tvcNode, 
						this.pictureBox1);
					#endregion Show_ThumbNeilImage<

					// Only these two object types get counts and a copy option.
					if(tvcNode.characterType == "MeshModel" ||
						tvcNode.characterType == "CurveModel")
					{
						#region Set_selected_character_info>
						if(tvcNode.characterType == "MeshModel")
						{
							// Copying is offered only for MeshModel objects.
							canCopyFile = true;
						}
						else if(tvcNode.characterType == "CurveModel")
						{
							this.lblFaces.Visible = false;
							this.txtFaces.Visible = false;
						}
						
						// The loop reads only the first row of CharacterMeshTable and stops.
						if(this.dsCharacterIndividual != null)
						{
							foreach(System.Data.DataRow EachDataRow 
								in this.dsCharacterIndividual.Tables["CharacterMeshTable"].Rows)
							{
								// Fixed en-US format gives comma group separators whatever the
								// user's culture, so 12345 shows as "12,345".
								NumberFormatInfo numberFormatInfo = new CultureInfo( "en-US", false ).NumberFormat;
								int numVertices = (int)EachDataRow["NumVertices"];
								int numFaces = (int)EachDataRow["NumFaces"];
								// A row with no vertices leaves both boxes empty.
								if(numVertices > 0)
								{
									this.txtVertices.Text = numVertices.ToString("N0", numberFormatInfo);
									this.txtFaces.Text = numFaces.ToString("N0", numberFormatInfo);
								}
								
								// Stored even when the vertex count is zero; IsOKToExport reads it
								// later.
								this.objectNumFaces = numFaces;
								break;
							}
						}
						#endregion Set_selected_character_info<
					}
				}
				else if(tvcNode.isMeshNode)
				{
					#region Find_selectedCharacterID_and_selectedMeshID>
					// Mesh nodes reuse the object lookup; the node's own meshID picks the row
					// below.
					BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(
						this.dsCharacterList,
						ref dsCharacterIndividual,
						tvcNode,
						out selectedCharacterID, 
						out selectedMeshID,
						out selectedMeshPaletteEntriesModifier);
					#endregion Find_selectedCharacterID_and_selectedMeshID<
					
					//*** This has to be done after populate MeshListNodes
					#region Show_ThumbNeilImage>
					AnimationExplorer.ShowThumbNeilImage(
						dsCharacterList,
						this.dsCharacterIndividual, 
						tvcNode, 
						this.pictureBox1);
					#endregion Show_ThumbNeilImage<

					#region set_selected_mesh_info>
					if(this.dsCharacterIndividual != null)
					{
						foreach(System.Data.DataRow EachDataRow 
							in this.dsCharacterIndividual.Tables["CharacterMeshTable"].Rows)
						{
							// Matches the mesh row by ID, so the counts are for the selected mesh.
							if((int)EachDataRow["ID"] == tvcNode.meshID)
							{
								NumberFormatInfo numberFormatInfo = new CultureInfo( "en-US", false ).NumberFormat;
								int numVertices = (int)EachDataRow["NumVertices"];
								int numFaces = (int)EachDataRow["NumFaces"];
								if(numVertices > 0)
								{
									this.txtVertices.Text = numVertices.ToString("N0", numberFormatInfo);
									this.txtFaces.Text = numFaces.ToString("N0", numberFormatInfo);
								}
								break;
							}
						}
					}
					#endregion set_selected_mesh_info<
				}
			}

			// False for every node except a MeshModel object node.
			this.btnCopy.Enabled = canCopyFile;
            // Runs last so the grid can highlight the icon of the node just selected.
            this.SetImagePanelContents(groupNode);
		}

		/// <summary>
		/// Rebuilds the thumbnails only when the group changed or is null, then highlights the icon
		/// whose node is selected, or none. Each child gets a new TextureImageIcon and its
		/// thumbnail is drawn into the icon's picture box.
		/// </summary>
		private void SetImagePanelContents(TVCNodeAttribute groupNode)
		{
            if (groupNode != groupNodePrev || groupNode == null)
            {
                #region Ensure Images Availability and Group Node Difference
                // Each icon removes its controls from panel1 and frees its image.
                foreach (TextureImageIcon imageIcon in this.icons)
                {
                    imageIcon.Dispose();
                }
                this.icons.Clear();

                // With a null group the grid stays empty and the scroll bar is left as it was.
                if (groupNode != null)
                {
                    foreach (TVCNodeAttribute tnc in groupNode.Nodes)
                    {
                        TextureImageIcon image = new TextureImageIcon(this, tnc);
                        // When no per-object data is loaded, the lookup below is called to load it
                        // through the ref parameter.
                        if (this.dsCharacterIndividual == null)
                        {
                            #region Find_selectedCharacterID_and_selectedMeshID>
                            BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(
                                this.dsCharacterList,
                                ref dsCharacterIndividual,
                                tnc as TreeNode,
                                out selectedCharacterID,
                                out selectedMeshID,
                                out selectedMeshPaletteEntriesModifier);

                            // The lookup's ID results are thrown away so building thumbnails does
                            // not change the selected object.
                            this.selectedCharacterID = -1;
                            this.selectedMeshID = -1;
                            #endregion Find_selectedCharacterID_and_selectedMeshID<
                        }

                        AnimationExplorer.ShowThumbNeilImage(
                            this.dsCharacterList,
                            this.dsCharacterIndividual,
                            tnc,
                            image.ptx);

                        this.icons.Add(image);
                    }

                    // Shows the scroll bar and lays out the new icons.
                    RefreshImgagePanel();
                }

                // Remembered so reselecting inside the same group only moves the highlight.
                groupNodePrev = groupNode;
                #endregion Ensure Images Availability and Group Node Difference
            }

			#region Find icon that is selected>
			// Null when the selected node is not among the icons, for example when the group node
			// itself is selected, which hides the highlight.
			TextureImageIcon selectedImageIcon = null;
			foreach(TextureImageIcon EachImageIcon in this.icons)
			{
				if(EachImageIcon.tvcNode == this.treeViewCharacter.SelectedNode)
				{
					selectedImageIcon = EachImageIcon;
					break;
				}
			}
			#endregion Find icon that is selected<

			//*** Select selected icon
			this.SelectedIcon = selectedImageIcon;
		}

		/// <summary>
		/// Validates and applies a rename, then writes it to storage for the node's level. Rejected
		/// names cancel the edit. A null label means the edit ended without a new text. Accepted
		/// names are set on the node directly and the edit is still cancelled, because the stored
		/// name can differ from what was typed (trimmed, extension kept), and letting the edit
		/// complete would put e.Label back on the node.
		/// </summary>
		private void treeViewCharacter_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			((TreeView)sender).LabelEdit = false;
			
			if(e.Label != null)
			{
				// Names over 100 characters are refused.
				if(e.Label.Length > 100)
				{
					e.CancelEdit = true;
					return;
				}
			
				// Blank or whitespace-only names are refused.
				if(e.Label.Trim() == String.Empty)
				{
					e.CancelEdit = true;
					return;
				}
				
				string label = e.Label.Trim();
									
				// Names that the storage layer reports as containing characters it does not allow
				// are refused.
				if(AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed(label, true))
				{
					base.RefreshScene();

					e.CancelEdit = true;
					return;
				}
				
				// Angle brackets and slashes are refused here as well.
				if(label == String.Empty || 
					label.IndexOfAny(new char[] { (char)'<', (char)'>', (char)'\\', (char)'/'}) != -1)
				{
					e.CancelEdit = true;
					return;
				}
			
			#region Check_Name_not_Used>
			// Keeping the same name, compared after trimming, changes nothing.
			if((e.Node.Text != null) && (label == e.Node.Text.Trim()))
			{
				e.CancelEdit = true;
				return;
			}
			
			TVCNodeAttribute tvcNode = (TVCNodeAttribute)e.Node;
			// Texture and sound container meshes keep their file extension: the typed body is
			// joined to the old extension when the extensions differ (case-insensitive), and an
			// empty body cancels.
			if(tvcNode.isMeshNode)
			{
				if(tvcNode.characterNode.IsTextureContainerObject ||
					tvcNode.characterNode.IsSoundContainerObject)
				{
					string extension;
					string bodyString;
					AnimationStorer.GetFileBodyAndFileExtensionFromFileName(e.Node.Text, out bodyString, out extension);
					
					string actionsString;
					string newExtension;
					AnimationStorer.GetFileBodyAndFileExtensionFromFileName(label, out actionsString, out newExtension);
					if(actionsString == null || actionsString == String.Empty)
					{
						e.CancelEdit = true;
						return;
					}
					else if(string.Compare(newExtension, extension, true) != 0)
					{
						label = actionsString + extension;
					}
				}
			}
			
            // Non-root nodes must differ from every sibling, compared case-insensitively, so
            // "Cube" clashes with "cube".
            if (e.Node.Parent != null)
			{
				foreach(TreeNode EachNode in e.Node.Parent.Nodes)
				{
					if((EachNode != e.Node) && 
						(string.Compare(label, EachNode.Text, true) == 0))
					{
						// The same true/false bracket with UpdateScene wraps the message boxes
						// throughout this form.
						base.CanRenderAllTime = true;
						System.Windows.Forms.MessageBox.Show("The selected name \"" + label + "\" has already been used.\r\nPlease select another name.");
						base.CanRenderAllTime = false;
						base.UpdateScene();

						e.CancelEdit = true;
						return;
					}
				}
			}
			else
			{
				// Studio nodes have no parent, so the name is checked, case-sensitively, against
				// StudioTable freshly read from storage; if it cannot be read, the name counts as
				// taken.
				bool found = false;
				System.Data.DataSet CLDS = AnimationStorer.GetCharacterListDataSet();
				if(CLDS != null)
				{
					foreach(System.Data.DataRow EachRow in CLDS.Tables["StudioTable"].Rows)
					{
						if((string)EachRow["Name"] == label)
						{
							found = true;
						}
					}
				}
				else
				{
					found = true;
				}
				
				if(found)
				{
					base.CanRenderAllTime = true;
					System.Windows.Forms.MessageBox.Show("The selected name \"" + label + "\" has already been used.\r\nPlease select another name.");
					base.CanRenderAllTime = false;
					base.UpdateScene();
	
					e.CancelEdit = true;
					return;
				}
			}
			
			if(!e.CancelEdit)
			{
				System.Collections.ArrayList selectedCharacterIDs = new System.Collections.ArrayList();;
				
				// The storage call matches the level of the node; each passes the current names of
				// the levels above.
				if(tvcNode.isRootNode)
				{
					selectedCharacterIDs = CharacterIDsIn(dsCharacterList, tvcNode.rootNode.Text, null, null, null);
					AnimationStorer.RenameStudioEntry(
						dsCharacterList, 
						tvcNode.rootNode.Text, 
						label);
				}
				else if(tvcNode.isTypeNode)
				{
					selectedCharacterIDs = CharacterIDsIn(dsCharacterList, tvcNode.rootNode.Text, tvcNode.typeNode.Text, null, null);
					AnimationStorer.RenameProjectEntry(
						dsCharacterList, 
						tvcNode.rootNode.Text,
						tvcNode.typeNode.Text, 
						label);
				}
				else if(tvcNode.isGroupNode)
				{
					selectedCharacterIDs = CharacterIDsIn(dsCharacterList, tvcNode.rootNode.Text, tvcNode.typeNode.Text, tvcNode.groupNode.Text, null);
					AnimationStorer.RenameGroupEntry(
						dsCharacterList, 
						tvcNode.rootNode.Text,
						tvcNode.typeNode.Text, 
						tvcNode.groupNode.Text, 
						label);
				}
				else if(tvcNode.isCharacterNode)
				{
					selectedCharacterIDs = CharacterIDsIn(dsCharacterList, tvcNode.rootNode.Text, tvcNode.typeNode.Text, tvcNode.groupNode.Text, tvcNode.characterNode.Text);
					AnimationStorer.RenameCharacterEntry(
						dsCharacterList, 
						tvcNode.rootNode.Text,
						tvcNode.typeNode.Text, 
						tvcNode.groupNode.Text, 
						tvcNode.characterNode.Text, 
						label);
				}
				else if(tvcNode.isMeshNode)
				{
					// A mesh is renamed by changing the Description of the row whose text matches
					// the old node text, then writing the per-object data.
					foreach (System.Data.DataRow EachRow 
						in this.dsCharacterIndividual.Tables["CharacterMeshTable"].Rows)
					{
						if(((string)EachRow["Description"] == e.Node.Text))
						{
							EachRow["Description"] = label;
							break;
						}
					}
			
					AnimationStorer.WriteCharacterIndividualDataSet(this.dsCharacterIndividual);
				}  
			
				e.Node.Text = label;

				e.CancelEdit = true;
			}
			#endregion Check_Name_not_Used<
			}
		}

		/// <summary>
		/// Shows a per-level context menu, records press times for double-click detection and marks
		/// the drag candidate. The classic ContextMenu is cleared first on every press, so one
		/// appears only when a right-click branch assigns it. Presses during a label edit are
		/// ignored.
		/// </summary>
		private void treeViewCharacter_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			((TreeView)sender).ContextMenu = null;
			
			if(((TreeView)sender).SelectedNode != null && ((TreeView)sender).SelectedNode.IsEditing)
			{
				return;
			}

			// In an empty tree a right-click offers only New studio folder.
			if(((TreeView)sender).Nodes.Count == 0)
			{
				if(e.Button == MouseButtons.Right)
				{
					if(TVCharacterCntxtMn_Used != null)
					{
						((TreeView)sender).ContextMenuStrip = TVCharacterCntxtMn_Used;
					}
					else
					{
						((TreeView)sender).ContextMenu = TVCharacterCntxtMn;
					}
					
					// Every item starts hidden and enabled; the branches below show only what fits
					// the node.
					for(int i = 0; i < TVCharacterCntxtMn.MenuItems.Count; i++)
					{
						TVCharacterCntxtMn.MenuItems[i].Visible = false;
						TVCharacterCntxtMn.MenuItems[i].Enabled = true;
					}
					this.menuItemTVCNewStudioFolder.Visible = true;
                    if (this.menuStripConvertUnit != null)
                    {
                        menuStripConvertUnit.UpdateText();
                    }
				}
				
				return;
			}
			
			TreeNode tvn = treeViewCharacter.GetNodeAt(e.X, e.Y);
			
			
			TVCNodeAttribute tvcNode = null;
			if(tvn != null)
			{
				tvcNode = (TVCNodeAttribute)tvn;	
				#region For_click_detection> 
				// Shifts the press times so MouseUp can measure from the press before this one.
				if(tvn != null && e.Button == MouseButtons.Left)
				{
					this.characterNodeSavedTime2 = this.characterNodeSavedTime;
					this.characterNodeSavedTime = DateTime.Now;
					if(tvn != this.characterNodeSaved)
					{
						this.mouseDownOnSameNodeTVC = false;
					}
					else
					{
						this.mouseDownOnSameNodeTVC = true;
					}
					
					this.characterNodeSaved = tvn;
				}
				#endregion For_click_detection< 

				// Mesh nodes never become drag candidates.
				if(e.Button == MouseButtons.Left && (!tvcNode.isMeshNode))
				{
					this.tvcDragDropNodeSave = tvn;
				}
				
				if(e.Button == MouseButtons.Right)
				{
					#region ContextMenu to false>
					if(TVCharacterCntxtMn_Used != null)
					{
						((TreeView)sender).ContextMenuStrip = TVCharacterCntxtMn_Used;
					}
					else
					{
						((TreeView)sender).ContextMenu = TVCharacterCntxtMn;
					}
					
					for(int i = 0; i < TVCharacterCntxtMn.MenuItems.Count; i++)
					{
						TVCharacterCntxtMn.MenuItems[i].Visible = false;
						TVCharacterCntxtMn.MenuItems[i].Enabled = true;
					}
					#endregion <ContextMenu to false<
					
					this.menuItemPropertiesSeperatorCharacter.Visible = true;
					this.menuItemPropertiesCharacter.Visible = true; 
					
					// Italic nodes cannot be renamed unless debugging.
					if((tvn.NodeFont != null) &&
						(tvn.NodeFont.Style == System.Drawing.FontStyle.Italic) && 
						(!((AbstractGraphicWindow)graphicWindow).Debuging))
					{
						this.menuItemTVCRename.Enabled = false;
					}
										
					if(treeViewCharacter.Nodes.Count == 0)
					{
						this.menuItemTVCNewStudioFolder.Visible = true;
					}
					else if(tvn != null)
					{
						((TreeView)sender).SelectedNode = tvn;
						
						bool canBeSelected = true;
						// An object node other than the one whose data is loaded gets only
						// Properties.
						if(tvcNode.isCharacterNode &&(tvn != this.characterNodeOfcurrentCharacterDataSet))
						{
							canBeSelected = false;
						}
						
						if(canBeSelected)
						{
							// Studio level: rename, delete, new studio, new project, hide and
							// unhide.
							if(tvcNode.isRootNode)
							{
								this.menuItemTVCRename.Visible = true;
								this.menuItemTVCSeparatorDelete.Visible = true;
								this.menuItemTVCDelete.Visible = true;
								
								this.menuItemTVCSeparatorStudioFolder.Visible = true;
								this.menuItemTVCNewStudioFolder.Visible = true; 
								this.menuItemTVCSeparatorFirstGroup.Visible = true;
								this.menuItemTVCNewFirstGroup.Visible = true;            
								
								this.menuItemTVCSeperatorHideStudio.Visible = true;
								this.menuItemTVCHideStudio.Visible = true;	
								this.menuItemTVCSeperatorViewHiddenStudio.Visible = true;
								this.menuItemTVCViewHiddenStudio.Visible = true; 
							}
							else if(tvcNode.isTypeNode)
							{
								this.menuItemTVCRename.Visible = true;
								this.menuItemTVCSeparatorDelete.Visible = true;
								this.menuItemTVCDelete.Visible = true;
								
								this.menuItemTVCSeparatorFirstGroup.Visible = true;
								this.menuItemTVCNewFirstGroup.Visible = true; 
								this.menuItemTVCSeparatorSecondGroup.Visible = true;
								this.menuItemTVCNewSecondGroup.Visible = true;            
							}
							else if(tvcNode.isGroupNode)
							{
								this.menuItemTVCSelect.Visible = true;
								this.menuItemTVCSeparatorRename.Visible = true;
								this.menuItemSave.Visible = true;
								this.menuItemTVCSeparatorSave.Visible = true;
								
								this.menuItemTVCRename.Visible = true;
								this.menuItemTVCSeparatorDelete.Visible = true;
								this.menuItemTVCDelete.Visible = true;
								
								this.menuItemImportSeperatorCharacter.Visible = true;
								this.menuItemImportCharacter.Visible = true;          
								
								this.menuItemTVCSeparatorSecondGroup.Visible = true;
								this.menuItemTVCNewSecondGroup.Visible = true;   
								
								this.menuItemSeperatorTextureContainer.Visible = true;
								this.mnuCreateTextureContainer.Visible = true;
							}
							else if(tvcNode.isCharacterNode)
							{
								// Load is offered for MeshModel and CurveModel; the Export to
								// submenu only for MeshModel.
								if(tvcNode.characterType == "MeshModel" ||
									tvcNode.characterType == "CurveModel")
								{
									this.menuItemTVCSelect.Visible = true;
									this.menuItemTVCSeparatorRename.Visible = true;

									{
										if(tvcNode.characterType == "MeshModel")
										{
											this.menuItemConvertToXSeperatorCharacter.Visible = false;
											this.menuItemTVCConvertToXFile.Visible = false;   
											this.menuItemTVCSeparatorExportToXFile.Visible = true;
											this.menuItemTVCExportTo.Visible = true;
										}
									}
								}

								this.menuItemTVCRename.Visible = true;
								this.menuItemTVCSeparatorDelete.Visible = true;
								this.menuItemTVCDelete.Visible = true;         
							}
							else if(tvcNode.isMeshNode)
							{
								this.menuItemTVCRename.Visible = true;
								this.menuItemTVCSeparatorDelete.Visible = true;
								this.menuItemTVCDelete.Visible = true;
							
								if(tvcNode.characterNode.CanExportToXFile)
								{
									this.menuItemConvertToModelSeperatorCharacter.Visible = true;
									this.menuItemConvertToModelCharacter.Visible = true;
								}

								if(tvcNode.ExportToXFileDisabled)
								{
									this.menuItemConvertToModelCharacter.Enabled = false;
								}
								else
								{
									this.menuItemConvertToModelCharacter.Enabled = true;
								}     
							}
							// Delete is greyed out when the node or anything beneath it is
							// protected.
							this.menuItemTVCDelete.Enabled = !tvcNode.ContainsProtected();
						}
					}
                    // Brings the replacement strip in line with the flags just set.
                    if (this.menuStripConvertUnit != null)
                    {
                        menuStripConvertUnit.UpdateText();
                    }
				}
			}
		}

		/// <summary>
		/// Treats a left release as a double click when this press and the one before it hit the
		/// same node and the release comes within clickInterval of the earlier press. With presses
		/// at 0 ms and 300 ms and release at 350 ms, the elapsed time is 350, which loads the
		/// object if the interval is 500.
		/// </summary>
		private void treeViewCharacter_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			#region Click_Detection>
			double milliSeconds = (DateTime.Now - this.characterNodeSavedTime2).TotalMilliseconds;
			if(e.Button == MouseButtons.Left && 
				this.mouseDownOnSameNodeTVC)
			{
				if(milliSeconds < this.clickInterval)
				{	
					// Resetting the state stops a third quick click from loading again.
					this.mouseDownOnSameNodeTVC = false;
					this.characterNodeSaved = null;
					
					btnSelectCharacter_Click(null, null);
					return;
				}
			}
			#endregion Click_Detection<
		}

		/// <summary>
		/// Starts a move drag when the left button is held on a candidate node; moving with no
		/// button down ends the candidate and restores its color.
		/// </summary>
		private void treeViewCharacter_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			#region Prepare_for_dragging>
			if(e.Button == MouseButtons.None)
			{
				if(this.tvcDragDropNodeSave != null)
				{
					this.tvcDragDropNodeSave.ForeColor = ((System.Windows.Forms.TreeView)sender).ForeColor;
				}
				
				this.tvcDragDropNodeSave = null;
			}
			
			if(e.Button == MouseButtons.Left && this.tvcDragDropNodeSave != null)
			{
				TVCNodeAttribute tvcNode = (TVCNodeAttribute)this.tvcDragDropNodeSave;	
				
				// Studio and mesh nodes are never dragged.
				if((!tvcNode.isRootNode) && (!tvcNode.isMeshNode))
				{
					// The dragged node turns purple until the next buttonless mouse move restores
					// it.
					this.tvcDragDropNodeSave.ForeColor = Color.Purple;
					((TreeView)sender).DoDragDrop(this.tvcDragDropNodeSave, DragDropEffects.Move);
				}
			}
			#endregion Prepare_for_dragging<
		}

		/// <summary>
		/// Accepts only tree nodes that come from this same tree, as a move.
		/// </summary>
		private void treeViewCharacter_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			#region Defines_legal_movement_of_node_dragging>
			if(e.Data.GetDataPresent(typeof(System.Windows.Forms.TreeNode)) &&
				((TreeNode)(e.Data.GetData(typeof(System.Windows.Forms.TreeNode)))).TreeView == sender)
			{
				e.Effect = DragDropEffects.Move;
				return;
			}

			e.Effect = DragDropEffects.None;
			#endregion Defines_legal_movement_of_node_dragging<
		}

		/// <summary>
		/// Hands project, group and object drags (and data without a tree node) to the shared
		/// helper, which works with the tree, the event and the timing state kept in
		/// TVCdragOverTimeSave.
		/// </summary>
		private void treeViewCharacter_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			TVCNodeAttribute tvcNode = (TVCNodeAttribute)(TreeNode)(e.Data.GetData(typeof(System.Windows.Forms.TreeNode)));

			bool performMovingNodeParentSelectionOnDragOver = false;
			if(tvcNode == null)
			{
				performMovingNodeParentSelectionOnDragOver = true;
			}
			else if(((tvcNode.isTypeNode ||
				tvcNode.isGroupNode ||
				tvcNode.isCharacterNode)))
			{
				performMovingNodeParentSelectionOnDragOver = true;
			}
					
			#region Perform_Move_of_selection_by_dragging>
			if(performMovingNodeParentSelectionOnDragOver)
			{
				BaseExplorerOperation.PerformMovingNodeParentSelectionOnDragOver(
					(TreeView)sender,
					e, 
					typeof(TVCNodeAttribute),
					true,
					ref this.TVCdragOverTimeSave,
					false,
					false);
			}
			#endregion Perform_Move_of_selection_by_dragging>
		}
		/// <summary>
		/// Drops onto the node selected during the drag. Allowed moves are project onto studio,
		/// group onto project and object onto group; other pairs do nothing. Dropping onto the
		/// current parent or onto a target holding the same exact name is refused. Exceptions are
		/// swallowed.
		/// </summary>
		private void treeViewCharacter_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				#region Process_treeNode_dragging&dropping>
				TreeNode TVCSelectedNode = ((TreeView)sender).SelectedNode;
				TreeNode draggedNode = 
					(System.Windows.Forms.TreeNode)(e.Data.GetData(typeof(TVCNodeAttribute)));

				#region If_DraggedNode_Is_TVCNodeAttribute>
				if(TVCSelectedNode != null)
				{
					TVCNodeAttribute draggedNodeTVC = (TVCNodeAttribute)draggedNode;
					TVCNodeAttribute TVCSelectedNodeTVC = (TVCNodeAttribute)TVCSelectedNode;

					if(draggedNodeTVC.Parent != (TreeNode)TVCSelectedNodeTVC)
					{
						//*** Check If Node with the same name exists in target node
						bool sameNodeExists = false;
						// Exact, case-sensitive match against the target's children.
						foreach(object EachObject in TVCSelectedNodeTVC.Nodes)
						{
							if(((TreeNode)EachObject).Text == draggedNodeTVC.Text)
							{
								sameNodeExists = true;
							}
						}

						if(sameNodeExists)
						{
							base.CanRenderAllTime = true;
							System.Windows.Forms.MessageBox.Show("Failed to relocate the node. Because the destination node already has a node with the same name.");
							base.CanRenderAllTime = false;
						}
						else
						{
							bool success = false;
							if(draggedNodeTVC.isTypeNode)
							{
								if(TVCSelectedNodeTVC.isRootNode)
								{
									success = true;
									AnimationStorer.RelocateProjectEntry(
										this.dsCharacterList, 
										draggedNodeTVC.rootNode.Text,  
										TVCSelectedNode.Text,
										draggedNodeTVC.Text);
								}
							}
							else if(draggedNodeTVC.isGroupNode)
							{
								if(TVCSelectedNodeTVC.isTypeNode)
								{
									success = true;
									AnimationStorer.RelocateGroupEntry(
										this.dsCharacterList, 
										draggedNodeTVC.rootNode.Text, 
										draggedNodeTVC.typeNode.Text, 
										TVCSelectedNodeTVC.rootNode.Text, 
										TVCSelectedNodeTVC.typeNode.Text,
										draggedNodeTVC.Text);
								}
							}
							else if(draggedNodeTVC.isCharacterNode)
							{
								if(TVCSelectedNodeTVC.isGroupNode)
								{
									success = true;
									AnimationStorer.RelocateCharacterEntry(
										this.dsCharacterList, 
										draggedNodeTVC.rootNode.Text, 
										draggedNodeTVC.typeNode.Text, 
										draggedNodeTVC.groupNode.Text,
										TVCSelectedNodeTVC.rootNode.Text, 
										TVCSelectedNodeTVC.typeNode.Text, 
										TVCSelectedNodeTVC.groupNode.Text,
										draggedNodeTVC.Text);
								}
							}

							if(success)
							{
								#region Relocate_tree_node_in_TreeView>
								// The catalog is reloaded from storage after the move, and cached
								// per-object data and the grid group are reset.
								this.groupNodePrev = null;
								this.dsCharacterIndividual = null;
								if(this.dsCharacterList != null)
								{
									this.dsCharacterList.Dispose();
								}
								this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
								
								draggedNodeTVC.Remove();
								TVCSelectedNodeTVC.Nodes.Add(draggedNodeTVC);
								// Refreshes the level links the moved node and its descendants
								// carry.
								BaseExplorerOperation.UpdateCharacterNodeHierarchyInfo(treeViewCharacter);
								// Clearing first makes the reassignment raise AfterSelect even if
								// the moved node was already selected.
								treeViewCharacter.SelectedNode = null;
								treeViewCharacter.SelectedNode = draggedNodeTVC;
								//*** Make selected node visible
								treeViewCharacter.SelectedNode.EnsureVisible();
								#endregion Relocate_tree_node_in_TreeView<
							}
						}
					}
				}
				#endregion If_DraggedNode_Is_TVCNodeAttribute<
				#endregion Process_treeNode_dragging&dropping<
			}
			catch
			{
			}
		}

		/// <summary>
		/// Same action as the Load button.
		/// </summary>
		private void menuItemTVCSelect_Click(object sender, System.EventArgs e)
		{
			btnSelectCharacter_Click(null, null);
		}

		/// <summary>
		/// Saves the object supplied by GetObjectSavingInfo into the selected group under a name
		/// unique among its children, then reloads the tree with the new object selected. The mesh
		/// path entry is left as it was.
		/// </summary>
		private void menuItemSave_Click(object sender, System.EventArgs e)
		{
			if(treeViewCharacter.SelectedNode != null)
			{
				TVCNodeAttribute tvcNode = 
					(TVCNodeAttribute)this.treeViewCharacter.SelectedNode;
				if(tvcNode.isGroupNode)
				{
					string studioName = null;
					string projectName = null;
					string groupName = null;
				
					studioName = tvcNode.rootNode.Text;
					projectName = tvcNode.typeNode.Text;
					groupName = tvcNode.groupNode.Text;
					
					CharacterHolder savingObject = null;
					Bitmap savingBitMap;
                    GetObjectSavingInfo(out savingObject, out savingBitMap);
					if(savingObject != null)
					{
						string savingName = savingObject.name;
						
						ArrayList nameList = new ArrayList();
						foreach(TreeNode EachTreeNode in tvcNode.Nodes)
						{
							nameList.Add(EachTreeNode.Text);
						}
						
						savingName = My3DUtil.GetUniqueName(nameList, savingName);
					
						if(this.Save(savingObject, savingBitMap, studioName, projectName, groupName, savingName))
						{
							ModelExplorerForm.characterRootNodeTextSave = studioName;
							ModelExplorerForm.characterTypeNodeTextSave = projectName;
							ModelExplorerForm.characterGroupNodeTextSave = groupName;
							ModelExplorerForm.characterNodeTextSave = savingName;
						
							LoadData();
						}
					}
				}
			}
		}

        /// <summary>
        /// Default supplies nothing, so Save is skipped unless a derived form overrides it.
        /// </summary>
        virtual protected void GetObjectSavingInfo(out CharacterHolder character, out Bitmap bitmap)
        {
            character = null;
            bitmap = null;
        }

		/// <summary>
		/// Works on a clone with the original name, so optimizing polygons does not touch the
		/// caller's object; the clone is disposed after saving. A mesh object is filed as
		/// "MeshModel", anything else as "CurveModel", with mesh ID -1.
		/// </summary>
		private bool Save(
			CharacterHolder character, 
			System.Drawing.Bitmap newBitMap, 
			string studioName, 
			string projectName,
			string groupName, 
			string newName)
		{	
			CharacterHolder clonedCharacter = character.Clone();
			clonedCharacter.name = character.name;
			character = clonedCharacter;
			
			if(ModelDesigner.OptimizePolygonsWithOverlapFacesOnExporting)
			{
				clonedCharacter.OptimizePolygons();
			}

			int meshID = -1;
			
			string characterType;
			if(character.isMeshObject)
			{
				characterType = "MeshModel";
			}
			else
			{
				characterType = "CurveModel";
			}

			bool result = CharacterHolder.SaveAsNewMeshModel(		
				dsCharacterList, 
				character, 
				newBitMap, 
				studioName, 
				projectName, 
				groupName, 
				newName, 
				characterType, 
				meshID);

			clonedCharacter.Dispose();
			return result;
		}

		/// <summary>
		/// Label editing is switched on only for this edit; AfterLabelEdit switches it off again.
		/// </summary>
		private void menuItemTVCRename_Click(object sender, System.EventArgs e)
		{
			this.treeViewCharacter.LabelEdit = true;
			
			this.treeViewCharacter.SelectedNode.BeginEdit();
		}
		
		/// <summary>
		/// Deletes the selected node's catalog entry after two confirmations, choosing the storage
		/// call by level. Pending changes in both datasets are accepted first, and groupNodePrev is
		/// cleared so the grid rebuilds. Any exception reloads the whole tree through LoadData.
		/// </summary>
		private void menuItemTVCDelete_Click(object sender, System.EventArgs e)
		{
			#region Clear beginning data set>
			if(this.treeViewCharacter.SelectedNode == null)
			{
				return;
			}
			
			if(this.dsCharacterList != null)
			{
				this.dsCharacterList.AcceptChanges();
			}
			
			if(this.dsCharacterIndividual != null)
			{
				this.dsCharacterIndividual.AcceptChanges();
			}
            groupNodePrev = null;
			#endregion Clear beginning data set<

			try
			{
				// Passed to the delete calls along with the catalog.
				DataSet engageActionDataSet = AnimationStorer.GetEngageActionDataSet();
				TVCNodeAttribute selectedNode = (TVCNodeAttribute)this.treeViewCharacter.SelectedNode;
				TreeNode selectedParentNode = this.treeViewCharacter.SelectedNode;
				
				ArrayList containedCharacters = ((AbstractGraphicWindow)this.graphicWindow).containedCharacters;
				
				if (selectedNode.isRootNode)
				{
					bool isInUse = false;
					foreach(LanlaNor.Character EachCharacter in containedCharacters)
					{
						foreach(System.Data.DataRow EachRow 
							in this.dsCharacterList.Tables["CharacterTable"].Rows)
						{					
							if((string)EachRow["StudioName"] == selectedNode.rootNode.Text &&
								((int)EachRow["ID"] == EachCharacter.characterID))
							{
								isInUse = true;
								break;
							}
						}
						
						if(isInUse)
						{
							break;
						}
					}						
						
					base.CanRenderAllTime = true;
					// Two Yes answers are needed; a No at the first prompt refreshes the scene, a
					// No at the second returns without deleting.
					if(System.Windows.Forms.DialogResult.Yes == 
						System.Windows.Forms.MessageBox.Show("Are you sure you want to delete '" + selectedParentNode.Text + "' and all the contents it contains permanently?", 
						"", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation))
					{
						if(System.Windows.Forms.DialogResult.Yes == 
							System.Windows.Forms.MessageBox.Show("Are you Really sure you want to delete '" + selectedParentNode.Text + "' and all the contents it contains permanently?", 
							"", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation))
						{
							base.CanRenderAllTime = false;
							base.UpdateScene();

							AnimationStorer.DeleteStudioEntry(
								this.dsCharacterList,  
								engageActionDataSet,
								selectedNode.rootNode.Text);
						
							selectedNode.Remove();
						}
					}
					else
					{
						base.CanRenderAllTime = false;
						base.UpdateScene();
					}
				}

				if(selectedNode.isTypeNode)
				{
					bool isInUse = false;
					foreach(LanlaNor.Character EachCharacter in containedCharacters)
					{
						foreach(System.Data.DataRow EachRow 
							in this.dsCharacterList.Tables["CharacterTable"].Rows)
						{					
							if((string)EachRow["StudioName"] == selectedNode.rootNode.Text &&	
								(string)EachRow["ProjectName"] == selectedNode.typeNode.Text &&
								((int)EachRow["ID"] == EachCharacter.characterID))
							{
								isInUse = true;
								break;
							}
						}
						
						if(isInUse)
						{
							break;
						}
					}


					base.CanRenderAllTime = true;
					if(System.Windows.Forms.DialogResult.Yes == 
						System.Windows.Forms.MessageBox.Show("Are you sure you want to delete '" + 
						selectedParentNode.Parent.Text + " > " + selectedParentNode.Text + "' and all the contents it contains permanently?", 
						"", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation))
					{
						if(System.Windows.Forms.DialogResult.Yes == 
							System.Windows.Forms.MessageBox.Show("Are you Really sure you want to delete '" + 
							selectedParentNode.Parent.Text + " > " + selectedParentNode.Text + "' and all the contents it contains permanently?", 
							"", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation))
						{
							base.CanRenderAllTime = false;
							base.UpdateScene();

							AnimationStorer.DeleteProjectEntry(
								this.dsCharacterList, 
								engageActionDataSet,
								selectedNode.rootNode.Text, 
								selectedNode.typeNode.Text);
						
							selectedNode.Remove();
						}
					}
					else
					{
						base.CanRenderAllTime = false;
						base.UpdateScene();
					}
				}
				else if(selectedNode.isGroupNode)
				{
					bool isInUse = false;
					foreach(LanlaNor.Character EachCharacter in containedCharacters)
					{
						foreach(System.Data.DataRow EachRow 
							in this.dsCharacterList.Tables["CharacterTable"].Rows)
						{					
							if((string)EachRow["StudioName"] == selectedNode.rootNode.Text &&	
								(string)EachRow["ProjectName"] == selectedNode.typeNode.Text &&
								(string)EachRow["GroupName"] == selectedNode.groupNode.Text &&
								((int)EachRow["ID"] == EachCharacter.characterID))
							{
								isInUse = true;
								break;
							}
						}
						
						if(isInUse)
						{
							break;
						}
					}


					base.CanRenderAllTime = true;
					if(System.Windows.Forms.DialogResult.Yes == 
						System.Windows.Forms.MessageBox.Show("Are you sure you want to delete '" + 
						selectedParentNode.Parent.Parent.Text + " > " + 
						selectedParentNode.Parent.Text + " > " + selectedParentNode.Text + 
						"' and all the contents it contains permanently?", 
						"", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation))
					{
						if(System.Windows.Forms.DialogResult.Yes == 
							System.Windows.Forms.MessageBox.Show("Are you Really sure you want to delete '" + 
							selectedParentNode.Parent.Parent.Text + " > " + 
							selectedParentNode.Parent.Text + " > " + selectedParentNode.Text + 
							"' and all the contents it contains permanently?", 
							"", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation))
						{
							base.CanRenderAllTime = false;
							base.UpdateScene();

							AnimationStorer.DeleteGroupEntry(		
								this.dsCharacterList, 
								engageActionDataSet,
								selectedNode.rootNode.Text,
								selectedNode.typeNode.Text,
								selectedNode.groupNode.Text);
						
							selectedNode.Remove();
						}
					}
					else
					{
						base.CanRenderAllTime = false;
						base.UpdateScene();
					}
				}
				else if(selectedNode.isCharacterNode ||
					(selectedNode.isMeshNode && 
					(selectedNode.characterNode.Nodes.Count == 1)))
				{
					if(!selectedNode.isCharacterNode)
					{
						selectedNode = selectedNode.characterNode;
					}
				
					foreach(LanlaNor.Character ec in containedCharacters)
					{
						foreach(System.Data.DataRow EachRow 
							in this.dsCharacterList.Tables["CharacterTable"].Rows)
						{					
							if((string)EachRow["StudioName"] == selectedNode.rootNode.Text &&	
								(string)EachRow["ProjectName"] == selectedNode.typeNode.Text &&
								(string)EachRow["GroupName"] == selectedNode.groupNode.Text &&
								(string)EachRow["Name"] == selectedNode.characterNode.Text &&
								((int)EachRow["ID"] == ec.characterID))
							{
								break;
							}
						}
					}
					
					base.CanRenderAllTime = true;

					// The prompt lists the path of the node that was clicked: four names for an
					// object, five for a mesh.
					string str;
					if(selectedNode.isCharacterNode)
					{
						str = "Are you sure you want to delete '" + 
							selectedParentNode.Parent.Parent.Parent.Text + " > " + 
							selectedParentNode.Parent.Parent.Text + " > " + 
							selectedParentNode.Parent.Text + " > " + selectedParentNode.Text + 
							"' permanently?";
					}
					else
					{
						str = "Are you sure you want to delete '" + 
							selectedParentNode.Parent.Parent.Parent.Parent.Text + " > " + 
							selectedParentNode.Parent.Parent.Parent.Text + " > " + 
							selectedParentNode.Parent.Parent.Text + " > " + 
							selectedParentNode.Parent.Text + " > " + selectedParentNode.Text + 
							"' permanently?";
					}
					if(System.Windows.Forms.DialogResult.Yes == 
						System.Windows.Forms.MessageBox.Show(str, 
						"", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation))
					{
						if(selectedNode.isCharacterNode)
						{
							str = "Are you Really sure you want to delete '" + 
								selectedParentNode.Parent.Parent.Parent.Text + " > " + 
								selectedParentNode.Parent.Parent.Text + " > " + 
								selectedParentNode.Parent.Text + " > " + selectedParentNode.Text + 
								"' permanently?";
						}
						else
						{
							str = "Are you Really sure you want to delete '" + 
								selectedParentNode.Parent.Parent.Parent.Parent.Text + " > " + 
								selectedParentNode.Parent.Parent.Parent.Text + " > " + 
								selectedParentNode.Parent.Parent.Text + " > " + 
								selectedParentNode.Parent.Text + " > " + selectedParentNode.Text + 
								"' permanently?";
						}
						if(System.Windows.Forms.DialogResult.Yes == 
							System.Windows.Forms.MessageBox.Show(str, 
							"", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation))
						{
							base.CanRenderAllTime = false;
							base.UpdateScene();

							AnimationStorer.DeleteCharacterEntry(		
								this.dsCharacterList, 
								engageActionDataSet,
								selectedNode.rootNode.Text,
								selectedNode.typeNode.Text,
								selectedNode.groupNode.Text,
								selectedNode.characterNode.Text);
						
							selectedNode.Remove();
						}
					}
					else
					{
						base.CanRenderAllTime = false;
						base.UpdateScene();
					}
				}
				else if(selectedNode.isMeshNode)
				{
					// Tweening objects with animations cannot lose a mesh until those animations
					// are deleted.
					if(selectedNode.characterType == "TweeningObject" ||
						selectedNode.characterType == "AdvancedTweeningObject")
					{
						if(this.dsCharacterIndividual.Tables["ActionTable"].Rows.Count > 0)
						{
							base.CanRenderAllTime = true;
							System.Windows.Forms.MessageBox.Show("You need to delete all this object's animations before you can delete this mesh.");
							base.CanRenderAllTime = false;
							base.UpdateScene();

							return;
						}
					}
					
					#region Find_selectedCharacterID_and_selectedMeshID>
					int characterID = 0;
					int meshID = 0;
					float meshPaletteEntriesModifier = 0f;
					BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(
						this.dsCharacterList,
						ref dsCharacterIndividual,
						selectedNode,
						out characterID,
						out meshID,
						out meshPaletteEntriesModifier);
					#endregion Find_selectedCharacterID_and_selectedMeshID<

					foreach(object EachObject in containedCharacters)
					{
						LanlaNor.Character EachCharacter = (LanlaNor.Character)EachObject;
					}
					
					base.CanRenderAllTime = true;
					if(System.Windows.Forms.DialogResult.Yes == 
						System.Windows.Forms.MessageBox.Show("Are you sure you want to delete '" + 
						selectedParentNode.Parent.Parent.Parent.Parent.Text + " > " + 
						selectedParentNode.Parent.Parent.Parent.Text + " > " + 
						selectedParentNode.Parent.Parent.Text + " > " + 
						selectedParentNode.Parent.Text + " > " + selectedParentNode.Text + 
						"' permanently?", 
						"", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation))
					{
						if(System.Windows.Forms.DialogResult.Yes == 
							System.Windows.Forms.MessageBox.Show("Are you Really sure you want to delete '" + 
							selectedParentNode.Parent.Parent.Parent.Parent.Text + " > " + 
							selectedParentNode.Parent.Parent.Parent.Text + " > " + 
							selectedParentNode.Parent.Parent.Text + " > " + 
							selectedParentNode.Parent.Text + " > " + selectedParentNode.Text + 
							"' permanently?", 
							"", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation))
						{
							base.CanRenderAllTime = false;
							base.UpdateScene();

							// The preview is freed before the mesh data goes away.
							if(this.pictureBox1.Image != null)
							{
								this.pictureBox1.Image.Dispose();
								this.pictureBox1.Image = null;
							}
							
							BaseExplorerOperation.DeleteMesh(					
								selectedNode, 
								this.dsCharacterList, 
								this.dsCharacterIndividual);
						}
					}
					else
					{
						base.CanRenderAllTime = false;
						base.UpdateScene();
					}
				}
			}
			catch
			{
				LoadData();
			}
		}

		/// <summary>
		/// Adds a studio named from "New_Studio", made unique against StudioTable freshly read from
		/// storage, with a new GUID as its index, then selects it and starts a rename. When the
		/// catalog cannot be read nothing is added; the scene is updated either way.
		/// </summary>
		private void menuItemTVCNewStudioFolder_Click(object sender, System.EventArgs e)
		{
			try
			{
				string newName = "New_Studio";
				
				ArrayList nameList = new ArrayList();
				
				DataSet dataSet = AnimationStorer.GetCharacterListDataSet();
				if(dataSet != null)
				{
					foreach(System.Data.DataRow EachRow in dataSet.Tables["StudioTable"].Rows)
					{
						nameList.Add((string)EachRow["Name"]);
					}

					newName = My3DUtil.GetUniqueName(nameList, newName);
					
					string studioInfo = string.Empty;
					string studioLink = string.Empty;
					string uniqueIndex =  Guid.NewGuid().ToString();
					// Studio info and link stay empty unless the info setting is on.
					if(this.studioInfoSettingEnabled)
					{
						StudioEditWindow studioEditWindow = new StudioEditWindow(this.graphicWindow, this, null, null, uniqueIndex, this.studioInfoSettingEnabled);
						this.graphicWindow.ShowDialog(studioEditWindow);
						studioInfo = studioEditWindow.StudioInfo;
						studioLink = studioEditWindow.StudioLink;
					}
					
					AnimationStorer.AddStudioEntry(this.dsCharacterList, newName, studioInfo, studioLink, uniqueIndex);

					TVCNodeAttribute newNode = new TVCNodeAttribute(newName);
					newNode.AddTo(this.treeViewCharacter.Nodes);
					this.treeViewCharacter.SelectedNode = newNode;

					this.menuItemTVCRename_Click(null, null);
				}
			}
			catch
			{
			}
			
			base.UpdateScene();
		}

		/// <summary>
		/// Adds a project under the studio of the selected studio or project node, so from a
		/// project node the new one becomes its sibling, then starts a rename.
		/// </summary>
		private void menuItemTVCNewFirstGroup_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(treeViewCharacter.SelectedNode != null)
				{
					TVCNodeAttribute tvcNode = (TVCNodeAttribute)this.treeViewCharacter.SelectedNode;
					if(tvcNode.isRootNode || tvcNode.isTypeNode)
					{
						TreeNode rootNode = tvcNode.rootNode;
                        
						string newName = "New_Project";

						ArrayList nameList = new ArrayList();
						foreach(TreeNode EachTreeNode in rootNode.Nodes)
						{
							nameList.Add(EachTreeNode.Text);
						}
						newName = My3DUtil.GetUniqueName(nameList, newName);

						AnimationStorer.AddProjectEntry(dsCharacterList, rootNode.Text, newName);
						
						TVCNodeAttribute newNode = new TVCNodeAttribute(newName);
						newNode.AddTo(rootNode.Nodes);
						this.treeViewCharacter.SelectedNode = newNode;
						
						this.menuItemTVCRename_Click(null, null);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Adds a group under the project of the selected project or group node. From a group node
		/// the new name starts from that group's name and is made unique, giving a renamable
		/// sibling.
		/// </summary>
		private void menuItemTVCNewSecondGroup_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(treeViewCharacter.SelectedNode != null)
				{
					TVCNodeAttribute tvcNode = (TVCNodeAttribute)this.treeViewCharacter.SelectedNode;
					if(tvcNode.isTypeNode || tvcNode.isGroupNode)
					{
						TreeNode typeNode = tvcNode.typeNode;
                        
						string newName = "New_Group";
						if(tvcNode.isGroupNode)
						{
							newName = (tvcNode as TreeNode).Text.Trim();
						}

						ArrayList nameList = new ArrayList();
						foreach(TreeNode EachTreeNode in typeNode.Nodes)
						{
							nameList.Add(EachTreeNode.Text);
						}
						newName = My3DUtil.GetUniqueName(nameList, newName);

						AnimationStorer.AddGroupEntry(dsCharacterList, tvcNode.rootNode.Text, typeNode.Text, newName);
						
						TVCNodeAttribute newNode = new TVCNodeAttribute(newName);
						newNode.AddTo(typeNode.Nodes);
						this.treeViewCharacter.SelectedNode = newNode;
						
						this.menuItemTVCRename_Click(null, null);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Clears TopMost before the check and any dialogs; it is not restored afterwards.
		/// </summary>
		private void menuItemTVCConvertToXFile_Click(object sender, System.EventArgs e)
		{
			this.TopMost = false;
			// Refusals are explained to the user inside IsOKToExport.
			if(!this.IsOKToExport())
			{
				return;
			}

			ConvertToX(this.treeViewCharacter.SelectedNode, false);
		}
		
		/// <summary>
		/// Same pattern as the other export handlers: pass IsOKToExport, set wait cursors on the
		/// main form and this form, run the hook, report failure (full text when debugging),
		/// restore both cursors and refocus the tree.
		/// </summary>
		private void menuItemTVCExportTo3dsFile_Click(object sender, System.EventArgs e)
		{
			this.TopMost = false;
			if(!this.IsOKToExport())
			{
				return;
			}
			
			Cursor originalCursorMain = this.graphicWindow.mainForm.Cursor;
			this.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
			Cursor originalCursorThis = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			try
			{
				ExportTo3ds();
			}
			catch(System.Exception exc)
			{
				if(((AbstractGraphicWindow)graphicWindow).Debuging)
				{
					System.Windows.Forms.MessageBox.Show(exc.ToString());
				}
				
				System.Windows.Forms.MessageBox.Show("Failed to export to .3ds file for unknown reason.");
			}

			this.Cursor = originalCursorThis;
			this.graphicWindow.mainForm.Cursor = originalCursorMain;
			this.treeViewCharacter.Focus();
		}
		
		/// <summary>
		/// Empty hook for the .3ds export.
		/// </summary>
		virtual protected void ExportTo3ds()
		{
		}
		
		/// <summary>
		/// Same wrapper, for .obj.
		/// </summary>
		private void menuItemTVCExportToObjFile_Click(object sender, System.EventArgs e)
		{
			this.TopMost = false;
			if(!this.IsOKToExport())
			{
				return;
			}
			
			Cursor originalCursorMain = this.graphicWindow.mainForm.Cursor;
			this.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
			Cursor originalCursorThis = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			try
			{
				ExportToOBJ();
			}
			catch(System.Exception exc)
			{
				if(((AbstractGraphicWindow)graphicWindow).Debuging)
				{
					System.Windows.Forms.MessageBox.Show(exc.ToString());
				}
				
				System.Windows.Forms.MessageBox.Show("Failed to export to .obj file for unknown reason.");
			}

			this.Cursor = originalCursorThis;
			this.graphicWindow.mainForm.Cursor = originalCursorMain;
			this.treeViewCharacter.Focus();
		}

		/// <summary>
		/// Empty hook for the .obj export.
		/// </summary>
		virtual protected void ExportToOBJ()
		{
		}

		/// <summary>
		/// Same wrapper, for .dae.
		/// </summary>
		private void menuItemTVCExportToDaeFile_Click(object sender, System.EventArgs e)
		{
			this.TopMost = false;
			if(!this.IsOKToExport())
			{
				return;
			}
			
			Cursor originalCursorMain = this.graphicWindow.mainForm.Cursor;
			this.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
			Cursor originalCursorThis = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			try
			{
				ExportToCollada();
			}
			catch(System.Exception exc)
			{
				if(((AbstractGraphicWindow)graphicWindow).Debuging)
				{
					System.Windows.Forms.MessageBox.Show(exc.ToString());
				}
				
				System.Windows.Forms.MessageBox.Show("Failed to export to .dae file for unknown reason.");
			}

			this.Cursor = originalCursorThis;
			this.graphicWindow.mainForm.Cursor = originalCursorMain;
			this.treeViewCharacter.Focus();
		}
		
		/// <summary>
		/// Empty hook for the .dae export.
		/// </summary>
		virtual protected void ExportToCollada()
		{
		}
	
		/// <summary>
		/// Same wrapper, for .md5.
		/// </summary>
		private void menuItemTVCExportToMD5File_Click(object sender, System.EventArgs e)
		{
			this.TopMost = false;
			if(!this.IsOKToExport())
			{
				return;
			}
			
			Cursor originalCursorMain = this.graphicWindow.mainForm.Cursor;
			this.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
			Cursor originalCursorThis = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			try
			{
				ExportToMD5();
			}
			catch(System.Exception exc)
			{
				if(((AbstractGraphicWindow)graphicWindow).Debuging)
				{
					System.Windows.Forms.MessageBox.Show(exc.ToString());
				}
				
				System.Windows.Forms.MessageBox.Show("Failed to export to .md5 file for unknown reason.");
			}

			this.Cursor = originalCursorThis;
			this.graphicWindow.mainForm.Cursor = originalCursorMain;
			this.treeViewCharacter.Focus();
		}
		
		/// <summary>
		/// Empty hook for the .md5 export.
		/// </summary>
		virtual protected void ExportToMD5()
		{
		}
	
		/// <summary>
		/// Same wrapper, for .smd.
		/// </summary>
		private void menuItemTVCExportToSMDFile_Click(object sender, System.EventArgs e)
		{
			this.TopMost = false;
			if(!this.IsOKToExport())
			{
				return;
			}
			
			Cursor originalCursorMain = this.graphicWindow.mainForm.Cursor;
			this.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
			Cursor originalCursorThis = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			try
			{
				ExportToSMD();
			}
			catch(System.Exception exc)
			{
				if(((AbstractGraphicWindow)graphicWindow).Debuging)
				{
					System.Windows.Forms.MessageBox.Show(exc.ToString());
				}
				
				System.Windows.Forms.MessageBox.Show("Failed to export to .smd file for unknown reason.");
			}

			this.Cursor = originalCursorThis;
			this.graphicWindow.mainForm.Cursor = originalCursorMain;
			this.treeViewCharacter.Focus();
		}
		/// <summary>
		/// Empty hook for the .smd export.
		/// </summary>
		virtual protected void ExportToSMD()
		{
		}

		/// <summary>
		/// Same check as the other exports, then the external .x conversion.
		/// </summary>
		private void menuItemTVCExportToXFile_Click(object sender, System.EventArgs e)
		{
			this.TopMost = false;
			if(!this.IsOKToExport())
			{
				return;
			}
			
			ConvertToX(this.treeViewCharacter.SelectedNode, true);
		}

		private bool IsOKToExport()
		{
			if(((AbstractGraphicWindow)this.graphicWindow).Debuging)
			{
				return true;
			}
			
			if(((TVCNodeAttribute)this.treeViewCharacter.SelectedNode).copyRightProtected)
			{
				System.Windows.Forms.MessageBox.Show("The selected object is copyright protected.", 
					"", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
				return false;
			}
			
			if(AbstractGraphicWindow.ProdNameChagned && 
				!((AnimationDesignGraphicWindow)(this.graphicWindow)).floor.CheckCharacterStates(
					AbstractGraphicWindow.ProdName,
					AbstractGraphicWindow.Version) && 
				this.objectNumFaces > maxExportingFaces &&
				!((AbstractGraphicWindow)this.graphicWindow).Debuging)
			{
				System.Windows.Forms.MessageBox.Show("This product has not been registered. Can not export object which has more than " + maxExportingFaces.ToString() + " faces.", 
					"", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Offered only on studio nodes; marks the studio row with the selected node's name as
		/// hidden, writes the catalog and removes the node. Exceptions are swallowed.
		/// </summary>
		private void menuItemTVCHideStudio_Click(object sender, System.EventArgs e)
		{
			this.TopMost = false;
			try
			{
				if(treeViewCharacter.SelectedNode != null)
				{
					foreach(System.Data.DataRow EachDataRow in this.dsCharacterList.Tables["StudioTable"].Rows)
					{
						if((string)EachDataRow["Name"] == this.treeViewCharacter.SelectedNode.Text)
						{
							EachDataRow["Hidden"] = true;
							AnimationStorer.WriteCharacterListDataSet(this.dsCharacterList);
							
							//*** Remove node 
							this.treeViewCharacter.SelectedNode.Remove();
							break;
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// After OK in the hidden-folder dialog, rebuilds the tree keeping the current path, with
		/// null for levels the selected node lacks; the scene is updated either way.
		/// </summary>
		private void menuItemTVCViewHiddenStudio_Click(object sender, System.EventArgs e)
		{
			this.TopMost = false;
			HiddenStudioFolderForm hiddenStudioFolderForm = 
				new HiddenStudioFolderForm(this.graphicWindow, this, this.dsCharacterList);
			if(System.Windows.Forms.DialogResult.OK == this.graphicWindow.ShowDialog(hiddenStudioFolderForm))
			{
				if(treeViewCharacter.SelectedNode != null)
				{
					TVCNodeAttribute tvcNode = (TVCNodeAttribute)this.treeViewCharacter.SelectedNode;
					PopulateTypeAndCharacterTreeNodes(
						tvcNode.rootNode == null ? null : tvcNode.rootNode.Text, 
						tvcNode.typeNode == null ? null : tvcNode.typeNode.Text, 
						tvcNode.groupNode == null ? null : tvcNode.groupNode.Text, 
						tvcNode.characterNode == null ? null : tvcNode.characterNode.Text, 
						tvcNode.meshNode == null ? null : tvcNode.meshNode.Text);
				}
				else
				{
					PopulateTypeAndCharacterTreeNodes(null, null, null, null, null);
				}
			}
			
			base.UpdateScene();
		}

		/// <summary>
		/// Shows stored file info for the node; the helper may reload dsCharacterIndividual through
		/// the ref parameter.
		/// </summary>
		private void menuItemPropertiesCharacter_Click(object sender, System.EventArgs e)
		{
			if(treeViewCharacter.SelectedNode != null)
			{
				AnimationStorer.ShowCharacterFileInfo(
					(TVCNodeAttribute)this.treeViewCharacter.SelectedNode, 
					this.graphicWindow, 
					true, 
					ref this.dsCharacterIndividual);
			}
		}
		
		/// <summary>
		/// Empty hooks; callers pass either a file name with a null object or a null name with an
		/// already built object.
		/// </summary>
		virtual protected void Import(string fileName, Character character)
		{
		}
		
		virtual protected void Import(Character character)
		{
		}
		
		/// <summary>
		/// Builds a live object from the stored object and mesh, initializes it on the device and
		/// applies its startup pose, then hands it to Import. Any failure leaves it null, and
		/// Import is still called.
		/// </summary>
		private void menuItemConvertToModelCharacter_Click(object sender, System.EventArgs e)
		{
			this.TopMost = false;
			System.Windows.Forms.TreeNode selectedNode = this.treeViewCharacter.SelectedNode;
			if(selectedNode != null)
			{
				TVCNodeAttribute tvcNode = (TVCNodeAttribute)selectedNode;

				int characterID = tvcNode.characterNode.characterID;
				int meshID = tvcNode.meshID;
				Character character = null;
				try
				{
					character = AnimationStorer.CreateCharacter(
						dsCharacterList, 
						null, 
						true, 
						true, 
						characterID, 
						meshID,
						graphicWindow,
						dsCharacterIndividual);

					if(!character.InitializeCharacter(((AbstractGraphicWindow)graphicWindow).device))
					{
						// A failed initialization is turned into an exception so the catch below
						// nulls the object.
						throw(new Exception());
					}

					DataSet dataSet = AnimationStorer.GetCharacterIndividualDataSet(characterID);
					
					AnimationStorer.SetCharacterStartupPose(character, dataSet, true);

					dataSet.Dispose();
				}
				catch
				{
					character = null;
				}

				Import(null, character);
			}
		}

		/// <summary>
		/// File dialog starts in the Media folder under the application data path; the scene is
		/// refreshed whether or not a file was chosen.
		/// </summary>
		private void menuItemImportXCharacter_Click(object sender, System.EventArgs e)
		{
			this.TopMost = false;
			MyOpenFileDialog myOpenFileDialog = new MyOpenFileDialog((AbstractGraphicWindow)this.graphicWindow, null, true, AbstractGraphicWindow.ApplicationFolderPathData + "\\Media", "x files (*.x)|*.x", 0, false, false);
			if(myOpenFileDialog.ShowMyDialog() == DialogResult.OK)
			{
				base.RefreshScene();

				string fileName = myOpenFileDialog.FileName;
				Import(fileName, null);
			}
			else
			{
				base.RefreshScene();
			}
			this.treeViewCharacter.Focus();
		}
		
		/// <summary>
		/// The .md2 file is converted to .x first, and the converted path goes to the same Import
		/// as .x files; a null conversion result is reported as an invalid file.
		/// </summary>
		private void menuItemImportMD2Character_Click(object sender, System.EventArgs e)
		{
			MyOpenFileDialog myOpenFileDialog = new MyOpenFileDialog((AbstractGraphicWindow)this.graphicWindow, null, true, AbstractGraphicWindow.ApplicationFolderPathData + "\\Media", "md2 files (*.md2)|*.md2", 0, false, false);
			if(myOpenFileDialog.ShowMyDialog() == DialogResult.OK)
			{
				string fileName = AnimationExplorer.ConvertMD2ToX(myOpenFileDialog.FileName, 
					this.graphicWindow);
				if(fileName != null)
				{
					Import(fileName, null);
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("The selected file is not a valid md2 file.");
				}
			}

			this.treeViewCharacter.Focus();
		}
		
		/// <summary>
		/// Same wrapper for .md5mesh: refresh, wait cursors, hook, failure message and cursor
		/// restore.
		/// </summary>
		private void menuItemImportFromMD5_Click(object sender, System.EventArgs e)
		{
			this.TopMost = false;
			MyOpenFileDialog myOpenFileDialog = new MyOpenFileDialog((AbstractGraphicWindow)this.graphicWindow, null, true, AbstractGraphicWindow.ApplicationFolderPathData + "\\Media", "md5mesh files (*.md5mesh)|*.md5mesh", 0, false, false);
			if(myOpenFileDialog.ShowMyDialog() == DialogResult.OK)
			{
				base.RefreshScene();
				System.Windows.Forms.Cursor originalCursorMain = this.graphicWindow.mainForm.Cursor;
				this.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
				Cursor originalCursorThis = this.Cursor;
				this.Cursor = Cursors.WaitCursor;

				string fileName = myOpenFileDialog.FileName;
				try
				{
					ImportMD5(fileName);
				}
				catch(Exception exc)
				{
					if(AbstractGraphicWindow.DebugingStatic)
					{
						System.Windows.Forms.MessageBox.Show(exc.ToString());
					}
					
					System.Windows.Forms.MessageBox.Show("The selected file is not a valid .md5mesh file.");
					base.RefreshScene();
				}
				
				this.Cursor = originalCursorThis;
				this.graphicWindow.mainForm.Cursor = originalCursorMain;
			}
			else
			{
				base.RefreshScene();
			}
			this.treeViewCharacter.Focus();
		}
		
		/// <summary>
		/// Empty hook for .md5mesh import.
		/// </summary>
		virtual protected void ImportMD5(string fileName)
		{
		}
	
		/// <summary>
		/// Same wrapper, for .smd.
		/// </summary>
		private void menuItemImportSMDCharacter_Click(object sender, System.EventArgs e)
		{
			this.TopMost = false;
			MyOpenFileDialog myOpenFileDialog = new MyOpenFileDialog((AbstractGraphicWindow)this.graphicWindow, null, true, AbstractGraphicWindow.ApplicationFolderPathData + "\\Media", "smd files (*.smd)|*.smd", 0, false, false);
			if(myOpenFileDialog.ShowMyDialog() == DialogResult.OK)
			{
				base.RefreshScene();
				System.Windows.Forms.Cursor originalCursorMain = this.graphicWindow.mainForm.Cursor;
				this.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
				Cursor originalCursorThis = this.Cursor;
				this.Cursor = Cursors.WaitCursor;

				string fileName = myOpenFileDialog.FileName;
				try
				{
					ImportSMD(fileName);
				}
				catch(Exception exc)
				{
					if(AbstractGraphicWindow.DebugingStatic)
					{
						System.Windows.Forms.MessageBox.Show(exc.ToString());
					}
					
					System.Windows.Forms.MessageBox.Show("The selected file is not a valid .smd file.");
					base.RefreshScene();
				}
				
				this.Cursor = originalCursorThis;
				this.graphicWindow.mainForm.Cursor = originalCursorMain;
			}
			else
			{
				base.RefreshScene();
			}
			this.treeViewCharacter.Focus();
		}
		/// <summary>
		/// Empty hook for .smd import.
		/// </summary>
		virtual protected void ImportSMD(string fileName)
		{
		}
		
		/// <summary>
		/// Same wrapper, for .3ds.
		/// </summary>
		private void menuItemImportFrom3ds_Click(object sender, System.EventArgs e)
		{
			this.TopMost = false;
			MyOpenFileDialog myOpenFileDialog = new MyOpenFileDialog((AbstractGraphicWindow)this.graphicWindow, null, true, AbstractGraphicWindow.ApplicationFolderPathData + "\\Media", "3ds files (*.3ds)|*.3ds", 0, false, false);
			if(myOpenFileDialog.ShowMyDialog() == DialogResult.OK)
			{
				base.RefreshScene();
				System.Windows.Forms.Cursor originalCursorMain = this.graphicWindow.mainForm.Cursor;
				this.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
				Cursor originalCursorThis = this.Cursor;
				this.Cursor = Cursors.WaitCursor;

				string fileName = myOpenFileDialog.FileName;
				try
				{
					Import3ds(fileName);
				}
				catch(Exception exc)
				{
					if(AbstractGraphicWindow.DebugingStatic)
					{
						System.Windows.Forms.MessageBox.Show(exc.ToString());
					}
					
					System.Windows.Forms.MessageBox.Show("The selected file is not a valid .3ds file.");
					base.RefreshScene();
				}
				
				this.Cursor = originalCursorThis;
				this.graphicWindow.mainForm.Cursor = originalCursorMain;
			}
			else
			{
				base.RefreshScene();
			}
			this.treeViewCharacter.Focus();
		}
		
		/// <summary>
		/// Empty hook for .3ds import.
		/// </summary>
		virtual protected void Import3ds(string fileName)
		{
		}
		
		/// <summary>
		/// Same wrapper, for .obj; this one checks the window's Debuging flag instead of the static
		/// flag.
		/// </summary>
		private void menuItemImportFromObj_Click(object sender, System.EventArgs e)
		{
			this.TopMost = false;
			MyOpenFileDialog myOpenFileDialog = new MyOpenFileDialog((AbstractGraphicWindow)this.graphicWindow, null, true, AbstractGraphicWindow.ApplicationFolderPathData + "\\Media", "obj files (*.obj)|*.obj", 0, false, false);
			if(myOpenFileDialog.ShowMyDialog() == DialogResult.OK)
			{
				base.RefreshScene();
				System.Windows.Forms.Cursor originalCursorMain = this.graphicWindow.mainForm.Cursor;
				this.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
				Cursor originalCursorThis = this.Cursor;
				this.Cursor = Cursors.WaitCursor;

				string fileName = myOpenFileDialog.FileName;
				try
				{
					ImportOBJ(fileName);
				}
				catch(Exception exc)
				{
					if(((AbstractGraphicWindow)graphicWindow).Debuging)
					{
						System.Windows.Forms.MessageBox.Show(exc.ToString());
					}
					
					System.Windows.Forms.MessageBox.Show("The selected file is not a valid .obj file.");
					base.RefreshScene();
				}
				
				this.Cursor = originalCursorThis;
				this.graphicWindow.mainForm.Cursor = originalCursorMain;
			}
			else
			{
				base.RefreshScene();
			}
			this.treeViewCharacter.Focus();
		}
		
		/// <summary>
		/// Empty hook for .obj import.
		/// </summary>
		virtual protected void ImportOBJ(string fileName)
		{
		}
		
		/// <summary>
		/// Same wrapper, for .dae.
		/// </summary>
		private void menuItemImportFromCollada_Click(object sender, System.EventArgs e)
		{
			this.TopMost = false;
			MyOpenFileDialog myOpenFileDialog = new MyOpenFileDialog((AbstractGraphicWindow)this.graphicWindow, null, true, AbstractGraphicWindow.ApplicationFolderPathData + "\\Media", "Collada dae files (*.dae)|*.dae", 0, false, false);
			if(myOpenFileDialog.ShowMyDialog() == DialogResult.OK)
			{
				base.RefreshScene();
				System.Windows.Forms.Cursor originalCursorMain = this.graphicWindow.mainForm.Cursor;
				this.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
				Cursor originalCursorThis = this.Cursor;
				this.Cursor = Cursors.WaitCursor;

				string fileName = myOpenFileDialog.FileName;
				try
				{
					ImportCollada(fileName);
				}
				catch(Exception exc)
				{
					if(((AbstractGraphicWindow)graphicWindow).Debuging)
					{
						System.Windows.Forms.MessageBox.Show(exc.ToString());
					}
					
					System.Windows.Forms.MessageBox.Show("The selected file is not a valid .dae file or its version is not supported.");
					base.RefreshScene();
				}
				
				this.Cursor = originalCursorThis;
				this.graphicWindow.mainForm.Cursor = originalCursorMain;
			}
			else
			{
				base.RefreshScene();
			}
			this.treeViewCharacter.Focus();
		}
		
		/// <summary>
		/// Empty hook for .dae import.
		/// </summary>
		virtual protected void ImportCollada(string fileName)
		{
		}

		private void mnuClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Flips the shared flag and the clicked item's checkmark.
		/// </summary>
		private void mnuEnableStudioInfoSetting_Click(object sender, System.EventArgs e)
		{
			if(!this.studioInfoSettingEnabled)
			{
				this.studioInfoSettingEnabled = true;
				((MenuItem)sender).Checked = true;
			}
			else
			{
				this.studioInfoSettingEnabled = false;
				((MenuItem)sender).Checked = false;
			}
		}
		
		/// <summary>
		/// From a group node, creates a texture container object and, on success, rebuilds the tree
		/// selecting the new object and its skin. Exceptions are swallowed.
		/// </summary>
		private void mnuCreateTextureContainer_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(treeViewCharacter.SelectedNode != null)
				{
					TVCNodeAttribute tvcNode = (TVCNodeAttribute)this.treeViewCharacter.SelectedNode;
					if(tvcNode.isGroupNode)
					{
						string studioName = tvcNode.rootNode.Text;
						string projectName = tvcNode.typeNode.Text;
						string groupName = (tvcNode as TreeNode).Text;
					
						string objectName = string.Empty;
						string skinName;          
						if(this.CreateTextureContainerCharacter(tvcNode, false, ref objectName, out skinName))
						{
							this.PopulateTypeAndCharacterTreeNodes(studioName, projectName, groupName, objectName, skinName);
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// With isForSkin false, builds a new object from the dialog's first texture and adds each
		/// further texture as another mesh of that object; with isForSkin true, adds one texture as
		/// a new mesh of the object named by tvcNode. The dialog's lists are parallel by index, so
		/// file bytes, alpha state, file name, skin name and bitmap at index i describe one
		/// texture. mnuCreateTextureContainer_Click calls it with false.
		/// </summary>
		private bool CreateTextureContainerCharacter(
			TVCNodeAttribute tvcNode, 
			bool isForSkin, 
			ref string characterName, 
			out string skinName)
		{
			string studioName = tvcNode.rootNode.Text;
			string projectName = tvcNode.typeNode.Text;
			string groupName = tvcNode.groupNode.Text;

			skinName = String.Empty;
			int characterID = -1;
			int meshID = - 1;

			// Loaded only when a mesh is added to an existing object.
			DataSet dataSet = null;
			Character character = 
				new TextureContainerCharacter(-1, -1, string.Empty, false, string.Empty, string.Empty, 
				string.Empty, string.Empty, false, string.Empty, null, 
                (AbstractGraphicWindow)this.graphicWindow, false, false);

            CreateTextureContainerObjectForm createTextureContainerForm =
                new CreateTextureContainerObjectForm(dsCharacterList, studioName, projectName, groupName, ((AbstractGraphicWindow)this.graphicWindow).device, character, graphicWindow, this);
            
			if(isForSkin)
			{
				createTextureContainerForm.GenericName = (tvcNode as TreeNode).Text;

				foreach(System.Data.DataRow EachDataRow in this.dsCharacterList.Tables["CharacterTable"].Rows)
				{
					if((string)EachDataRow["StudioName"] == studioName &&
						(string)EachDataRow["ProjectName"] == projectName &&
						(string)EachDataRow["GroupName"] == groupName &&
						(string)EachDataRow["Name"] == (tvcNode as TreeNode).Text)
					{
						characterID = (int)EachDataRow["ID"];
						break;
					}
				}
				
				// An object that cannot be found, or whose data cannot be read, returns false
				// before the dialog opens.
				if(characterID != -1)
				{
					dataSet = AnimationStorer.GetCharacterIndividualDataSet(characterID);
					if(dataSet == null)
					{
						return false;
					}
					
					createTextureContainerForm.dsCharacter = dataSet;
				}
				else
				{
					return false;
				}
			}

			// Cancelling the dialog returns false after a scene update.
			if(this.graphicWindow.ShowDialog(createTextureContainerForm) == DialogResult.OK)
			{
				characterName = createTextureContainerForm.GenericName;

				skinName = createTextureContainerForm.SkinName;
				if(isForSkin)
				{
                    ((TextureContainerCharacter)character).textureFileBytes = (byte[])createTextureContainerForm.arFileBytes[0];
					character.textureAlphaStates.Add((bool)createTextureContainerForm.arAlphaStates[0]);
					character.textureFileNames.Add((string)createTextureContainerForm.arFileNames[0]);
					AnimationStorer.PopulateCharacterIndividualDataSet(dataSet, character, 
						createTextureContainerForm.SkinName, false, false, out meshID);

					AnimationStorer.SaveCharacterThumbneilImage((System.Drawing.Bitmap)createTextureContainerForm.arBitmaps[0], characterID, meshID);
				}
				else
				{
                    ((TextureContainerCharacter)character).textureFileBytes = (byte[])createTextureContainerForm.arFileBytes[0];
					character.textureAlphaStates.Add((bool)createTextureContainerForm.arAlphaStates[0]);
					character.textureFileNames.Add((string)createTextureContainerForm.arFileNames[0]);
					AnimationStorer.AddCharacterToDataSet(
						this.dsCharacterList, character, 
						studioName, projectName, groupName, 
						createTextureContainerForm.GenericName, 
						createTextureContainerForm.arSkinNames[0].ToString(), 
						out characterID, out meshID);

					AnimationStorer.SaveCharacterThumbneilImage((System.Drawing.Bitmap)createTextureContainerForm.arBitmaps[0], characterID, meshID);

					// With three textures, index 0 created the object above and indices 1 and 2
					// become two more meshes in its data.
					if(createTextureContainerForm.arFileBytes.Count > 1)
					{
						dataSet = AnimationStorer.GetCharacterIndividualDataSet(characterID);
					
						for(int i = 1; i < createTextureContainerForm.arFileBytes.Count; i++)
						{
							TextureContainerCharacter newCharacter = 
								new TextureContainerCharacter(-1, -1, string.Empty, false, string.Empty, string.Empty, 
									string.Empty, string.Empty, false, string.Empty, null, 
								(AbstractGraphicWindow)graphicWindow, false, false);
							// Each extra texture gets its own initialized container object before
							// its data is written.
							newCharacter.InitializeCharacter(((AbstractGraphicWindow)this.graphicWindow).device, true);
							newCharacter.textureFileBytes = (byte[])createTextureContainerForm.arFileBytes[i];
							newCharacter.textureAlphaStates.Add((bool)createTextureContainerForm.arAlphaStates[i]);
							string newSkinName = (string)createTextureContainerForm.arSkinNames[i];
							newCharacter.textureFileNames.Add((string)createTextureContainerForm.arFileNames[i]);
							
							AnimationStorer.PopulateCharacterIndividualDataSet(dataSet, newCharacter, 
								newSkinName, false, false, out meshID);

							AnimationStorer.SaveCharacterThumbneilImage((System.Drawing.Bitmap)createTextureContainerForm.arBitmaps[i], characterID, meshID);
						}
					}
				}
				
				// Reloaded so the catalog includes the new object.
				this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
				
				
				base.UpdateScene();
				return true;
			}

			base.UpdateScene();
			return false;
		}

		private void ModelExplorerForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// The keys that end a rename belong to the node's label.
			if(this.treeViewCharacter.SelectedNode != null && this.treeViewCharacter.SelectedNode.IsEditing)
			{
				return;
			}
			// Enter loads the selected object.
			if(e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
			{
				btnSelectCharacter_Click(null, null);
			}
			else if(e.KeyCode == Keys.Escape)
			{
				// Escape closes the form.
				this.Close();
			}
		}

		/// <summary>
		/// Stores the selected MeshModel object's ID in the shared copy cache and clears the hash
		/// code entry.
		/// </summary>
		protected void btnCopy_Click(object sender, System.EventArgs e)
		{
			if(this.treeViewCharacter.SelectedNode != null)
			{
				TVCNodeAttribute tvcNode = (TVCNodeAttribute)this.treeViewCharacter.SelectedNode;
				if(tvcNode.isCharacterNode && 
					tvcNode.characterType == "MeshModel")
				{
					ModelExplorerForm.copiedCharacterID = new ReferenceInt(tvcNode.characterID);
					ModelExplorerForm.copiedObjectHashcode = null;
				}
			}
		}
		
		private void btnClearCopyCache_Click(object sender, System.EventArgs e)
		{
			ModelExplorerForm.copiedObjectHashcode = null;
			ModelExplorerForm.copiedCharacterID = null;
		}
		#region TextureImageIcon>
		/// <summary>
		/// One thumbnail in the grid for one child node: a picture box plus a backing panel, both
		/// added to the form's panel1 when created and removed by Dispose. Pressing it selects its
		/// tree node, which drives AfterSelect and the form's highlight; a double click loads the
		/// object.
		/// </summary>
		public class TextureImageIcon
		{
			/// <summary>
			/// Color of the backing panel shown when Selected is true.
			/// </summary>
			private static System.Drawing.Color SelectedColor = System.Drawing.Color.Wheat;
			
			protected ModelExplorerForm form;
			public TVCNodeAttribute tvcNode;
			private System.Drawing.Image image;
			public System.Windows.Forms.PictureBox ptx;
			public System.Windows.Forms.Panel backCtrl;
			private bool selected;
			private System.Drawing.Point mouseDownPt;

            private Rectangle rect { get { return new Rectangle(ptx.Location, ptx.Size); } }
			
			public System.Drawing.Point Location
			{
				get
				{
					return ptx.Location;
				}
				set
				{
					ptx.Location = value;
				}
			}
			public int characterID
			{
				get
				{
					return this.tvcNode.characterID;
				}
			}
			
			/// <summary>
			/// True shows the backing panel and raises the picture above it.
			/// </summary>
			public bool Selected
			{
				get
				{
					return this.selected;
				}
				set
				{
					this.selected = value;
					this.backCtrl.Visible = value;
					if(value)
					{
						this.ptx.BringToFront();
					}
				}
			}

			/// <summary>
			/// The picture takes the preview box size; the backing panel is 6 px larger and hidden
			/// until Selected is set.
			/// </summary>
			public TextureImageIcon(ModelExplorerForm form, TVCNodeAttribute tvcNode)
			{
				this.form = form;

				this.tvcNode = tvcNode;

				this.ptx = new System.Windows.Forms.PictureBox();
				this.ptx.Size = new System.Drawing.Size(this.form.iconWidth, this.form.iconHeight);
				this.ptx.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				this.ptx.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
				this.ptx.MouseDown += new MouseEventHandler(OnMouseDown);
				this.ptx.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
				this.ptx.MouseUp += new MouseEventHandler(OnMouseUp);
				this.ptx.DoubleClick += new EventHandler(ptx_DoubleClick);
				this.ptx.AllowDrop = true;
				this.ptx.DragEnter += new DragEventHandler(ptx_DragEnter);
                this.ptx.DragOver += new DragEventHandler(ptx_DragOver);
				this.ptx.DragDrop += new DragEventHandler(ptx_DragDrop);
				
				this.backCtrl = new System.Windows.Forms.Panel();
				this.backCtrl.Visible = false;
				this.backCtrl.Size = new System.Drawing.Size(this.form.iconWidth + 6, this.form.iconHeight + 6);
				this.backCtrl.BorderStyle = System.Windows.Forms.BorderStyle.None;
				this.backCtrl.BackColor = SelectedColor;
				
				this.form.panel1.Controls.Add(this.ptx);
				this.form.panel1.Controls.Add(this.backCtrl);
			}
			
			/// <summary>
			/// Same path as the Load button on the form.
			/// </summary>
			void ptx_DoubleClick(object sender, EventArgs e)
			{
				this.form.btnSelectCharacter_Click(null, null);
			}

			/// <summary>
			/// Detaches both controls from panel1 and frees the picture's image.
			/// </summary>
			public void Dispose()
			{
				this.form.panel1.Controls.Remove(this.backCtrl);
				this.form.panel1.Controls.Remove(this.ptx);
				if(this.ptx.Image != null)
				{
					this.ptx.Image.Dispose();
					// Under Mono a removed picture box may still be painted, which fails on a disposed image.
					this.ptx.Image = null;
				}
			}
			
			/// <summary>
			/// Nothing can be dropped onto a thumbnail.
			/// </summary>
			void ptx_DragEnter(object sender, DragEventArgs e)
			{
				e.Effect = DragDropEffects.None;
			}
			
			void ptx_DragOver(object sender, DragEventArgs e)
			{
				e.Effect = DragDropEffects.None;
			}

			void ptx_DragDrop(object sender, DragEventArgs e)
			{
			}

			/// <summary>
			/// Remembers where a left press started, then selects the icon's node in the tree;
			/// AfterSelect moves the highlight without rebuilding the grid because the group is
			/// unchanged.
			/// </summary>
			private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
			{
				if(e.Button == MouseButtons.Left)
				{
					mouseDownPt = new System.Drawing.Point(e.X, e.Y);
				}
				
				if(this.tvcNode != this.form.treeViewCharacter.SelectedNode)
				{
					this.form.treeViewCharacter.SelectedNode = this.tvcNode;
				}
			}
			
			/// <summary>
			/// A drag starts once the pointer moves more than 12 px on either axis: from a press at
			/// (10,10), (23,10) starts it and (22,10) does not. The drag data is the icon itself,
			/// not a TreeNode, so the tree's DragEnter refuses it.
			/// </summary>
			private void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
			{
				if(e.Button== MouseButtons.Left)
				{
					if(Math.Abs(e.X - mouseDownPt.X) > 12 ||
						Math.Abs(e.Y - mouseDownPt.Y) > 12)
					{
						ptx.DoDragDrop(this, DragDropEffects.Move);
					}
				}
				else if(e.Button == System.Windows.Forms.MouseButtons.None)
				{
					// Keeping focus on panel1 lets it receive the wheel events handled by
					// panel1_MouseWheel.
					form.panel1.Focus();
				}
			}
			
			private void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
			{
				form.panel1.Focus();
			}
		}
		#endregion TextureImageIcon<
		
		/// <summary>
		/// Relays out the icons for the new scroll value.
		/// </summary>
		private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
		{
			UpdateIconLocation();
		}
		
		/// <summary>
		/// Focus lets the panel receive mouse-wheel events.
		/// </summary>
		private void panel1_MouseEnter(object sender, System.EventArgs e)
		{
			this.panel1.Focus();
		}
		
		private void panel1_MouseMove(object sender, MouseEventArgs e)
		{
			this.panel1.Focus();
		}
		
		/// <summary>
		/// One wheel notch moves about 10 px of content. The usable scroll range is Maximum -
		/// LargeChange + 1; with Maximum 400, LargeChange 10, a 792 px grid and a 470 px panel, d =
		/// (int)(10 * 391 / 322 + 0.5) = 12 units. The new value is clamped into 0 to 391.
		/// </summary>
		private void panel1_MouseWheel(object sender, MouseEventArgs e)
		{
			if(vScrollBar1.Visible)
			{
				int d = (int)(10 * ((float)vScrollBar1.Maximum - vScrollBar1.LargeChange + 1) / (backGroundHeight - panel1.Height) + 0.5f);
				if(e.Delta > 0)//Upper
				{
					vScrollBar1.Value = Math.Max(0, Math.Min(vScrollBar1.Maximum - vScrollBar1.LargeChange + 1, vScrollBar1.Value - d));
				}
				else //Downer
				{
					vScrollBar1.Value = Math.Max(0, Math.Min(vScrollBar1.Maximum - vScrollBar1.LargeChange + 1, vScrollBar1.Value + d));
				}
				UpdateIconLocation();
			}
		}
		/// <summary>
		/// The scroll bar is shown for every non-null group before the layout.
		/// </summary>
		protected void RefreshImgagePanel()
		{
			this.vScrollBar1.Visible = true;
			SetTexturImageIconPosition();
		}
		/// <summary>
		/// Maps the scroll value to a pixel shift, then places icon i at row i / numCols and column
		/// i % numCols. With overflow 322, range 391 and value 195, shift = -(int)(322 * 195 / 391
		/// + 0.5) = -161, so icon 3 (row 1, column 1, icon 127 x 128) lands at x = 130 + 3 = 133, y
		/// = -161 + 131 + 3 = -27.
		/// </summary>
		protected void SetTexturImageIconPosition()
		{
			int shift;
			if(vScrollBar1.Visible)
			{
				shift = -(int)((backGroundHeight - panel1.Height) * vScrollBar1.Value / ((float)vScrollBar1.Maximum - vScrollBar1.LargeChange + 1) + 0.5f);
			}
			else
			{
				shift = 0;
			}
					
			for(int i = 0; i < icons.Count; i++)
			{
				int row = i / numCols;
				int col = i % numCols;
				((TextureImageIcon)icons[i]).ptx.Location = new System.Drawing.Point((verticalMargin + iconWidth) * col + verticalMargin, shift + (verticalMargin + iconHeight) * row + verticalMargin);
			}
			SetIconSelectionLabelPosition();
		}

		/// <summary>
		/// The 6 px larger label sits 3 px up and left of the icon to frame it; the picture is
		/// raised so it covers the label's centre.
		/// </summary>
		private void SetIconSelectionLabelPosition()
		{
			if(this.selectedIcon != null)
			{
				this.lblIcon.Visible = true;
				this.lblIcon.Location = new System.Drawing.Point(this.selectedIcon.ptx.Location.X - 3, this.selectedIcon.ptx.Location.Y - 3);
				this.selectedIcon.ptx.BringToFront();
			}
			else
			{
				this.lblIcon.Visible = false;
			}
		}
		
		/// <summary>
		/// Same layout as SetTexturImageIconPosition, named for the scroll and wheel callers.
		/// </summary>
		protected void UpdateIconLocation()
		{
			this.SetTexturImageIconPosition();
		}
		
		/// <summary>
		/// Scrolls just enough to bring the selected icon fully into view, converting the pixel
		/// overflow into scroll units. With an icon top at 400, height 128 and panel 470, pos = -58
		/// and val = value - (int)(391 * -58 / 322 + 0.5) = value + 69; the result is clamped to 0
		/// through Maximum.
		/// </summary>
		private void EnsureSelectedIconVisibility()
		{
			if(this.SelectedIcon != null)
			{
				int pos;
				pos = panel1.Height - (this.SelectedIcon.ptx.Location.Y + iconHeight);
				if(pos < 0)
				{
					int val = vScrollBar1.Value - (int)(((float)vScrollBar1.Maximum - vScrollBar1.LargeChange + 1) * pos / (backGroundHeight - panel1.Height) + 0.5f);
					if(val < 0)
					{
						val = 0;
					}
					if(val > vScrollBar1.Maximum)
					{
						val = vScrollBar1.Maximum;
					}
					vScrollBar1.Value = val;
					// Setting Value from code does not raise Scroll, so the handler is called
					// directly to relay out the icons.
					vScrollBar1_Scroll(null, null);
				}
				else
				{
					// Otherwise an icon above the top edge scrolls the grid up by its negative
					// offset.
					pos = this.SelectedIcon.ptx.Location.Y;
					if(pos < 0)
					{
						int val = vScrollBar1.Value + (int)(((float)vScrollBar1.Maximum - vScrollBar1.LargeChange + 1) * pos / (backGroundHeight - panel1.Height) + 0.5f);
						if(val < 0)
						{
							val = 0;
						}
						if(val > vScrollBar1.Maximum)
						{
							val = vScrollBar1.Maximum;
						}
						vScrollBar1.Value = val;
						vScrollBar1_Scroll(null, null);
					}
				}
			}
		}
		#endregion EventHandlers<

		/// <summary>
		/// Tool-strip twin of mnuEnableStudioInfoSetting_Click, flipping the same flag.
		/// </summary>
		private void enableStudioInfoSettingToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if(!this.studioInfoSettingEnabled)
			{
				this.studioInfoSettingEnabled = true;
				((ToolStripMenuItem)sender).Checked = true;
			}
			else
			{
				this.studioInfoSettingEnabled = false;
				((ToolStripMenuItem)sender).Checked = false;
			}
		}

		/// <summary>
		/// Forwards to the classic unhide handler.
		/// </summary>
		private void unhideHiddenStudioFoldersToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.menuItemTVCViewHiddenStudio_Click(null, null);
		}

		/// <summary>
		/// Forwards to the classic new-studio handler.
		/// </summary>
		private void newStudioFolderToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.menuItemTVCNewStudioFolder_Click(null, null);
		}

		#region FormRecord>
		/// <summary>
		/// Bounds and window state saved on close and restored on the next load.
		/// </summary>
		private class FormRecord
		{
			public System.Drawing.Point location;
			public System.Drawing.Size size;
			public System.Windows.Forms.FormWindowState windowState;
		}
		#endregion FormRecord<
	}
}
