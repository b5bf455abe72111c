using System;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Data;
using LanlaNor;
using LanlaNor.AnimationPlay;

namespace LanlaNor.AnimationDesign
{
    using static BaseExplorerOperation;

    /// <summary>
    /// Arranges three pairs of source and export tree views: play sets in groupBox1, characters and
    /// animations in groupBox2. The export trees hold only nodes made by Copy or new TreeNode. The
    /// protection menus change fields on those export nodes only, and Export reads the fields back
    /// when it builds the output tables.
    /// </summary>
    public class ExportForm : FrontOperationForm
    {
        //Study Select Node Save Start 2012.02.15
        private static String characterStudioNodeTextSave = null;
        /// <summary>
        /// These static fields outlive each form instance. ExportForm_Closing writes the texts of
        /// the selected character node's ancestor chain into them, and ExportForm_Load passes them
        /// to the populate call so a new form reopens on the same node. A null entry means that
        /// level was not recorded.
        /// </summary>
        private static String characterProjectNodeTextSave = null;
        private static String characterGroupNodeTextSave = null;
        private static String characterNodeTextSave = null;
        private static String characterMeshNodeTextSave= null;

        /// <summary>
        /// Same save-and-restore scheme for the play set tree. These four names are handed to
        /// PopulateAnimationPlaySetTreeNode when the form loads.
        /// </summary>
        private static String playSetStudioNameSave = null;
        private static String playSetProjectNameSave = null;
        private static String playSetGroupNameSave = null;
        private static String playSetNameSave = null;
        //Study Select Node Save End

        public System.Windows.Forms.TreeView treeViewCharacter;
        private System.Windows.Forms.Button btnSelectCharacter;
        private System.Windows.Forms.ContextMenu contextMenuCharacterExport;
        private System.Windows.Forms.MenuItem menuItemCharacterExportRemove;
        /// <summary>
        /// Target of btnSelectCharacter and of the "Export all items" command. It uses the same
        /// image list as treeViewCharacter, so image indices copied by TransferTreeNode still point
        /// to the right icons.
        /// </summary>
        private System.Windows.Forms.TreeView treeViewCharacterExport;
        private System.Windows.Forms.TreeView treeViewAnimationList;
        private System.Windows.Forms.ImageList imageListAnimationList;
        /// <summary>
        /// Export tree for animations. Each root is a lead node whose text encodes the owning
        /// character as "studio&lt;&gt;project&lt;&gt;group&lt;&gt;character", and
        /// ConstructExportingAnimationInfo parses that text back into an ID.
        /// </summary>
        private System.Windows.Forms.TreeView treeViewAnimationListExport;
        private System.Windows.Forms.Button btnSelectAnimation;
        private PictureBox pictureBox1;
        private System.Windows.Forms.Button btnRemoveCharacterExport;
        private System.Windows.Forms.Button btnRemoveAnimationExport;
        private System.Windows.Forms.ContextMenu contextMenuAnimationExport;
        private System.Windows.Forms.TreeView treeViewPlaySet;
        /// <summary>
        /// Export tree for play sets. ConstructExportingAnimationPlaySetInfo reads it as exactly
        /// four levels: studio, project, group, set.
        /// </summary>
        private System.Windows.Forms.TreeView treeViewPlaySetExport;
        private System.Windows.Forms.Button btnSelectPlaySet;
        private System.Windows.Forms.Button btnRemovePlaySetExport;
        private System.Windows.Forms.ImageList imageListPlaySet;
        private System.Windows.Forms.ContextMenu contextMenuPlaySetExport;
        private System.Windows.Forms.MenuItem menuItemRemovePlaySetExport;
        private System.Windows.Forms.Button btnSelectAnimationAll;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.MenuItem mnuSetMeshCopyRightProtection;
        private System.Windows.Forms.MenuItem mnuSetMeshShareProtection;
        private System.Windows.Forms.MenuItem mnuClearMeshCopyRightProtection;
        private System.Windows.Forms.MenuItem mnuClearMeshShareProtection;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem mnuClearMeshCopyRightProtectionUncondition;
        private System.Windows.Forms.MenuItem mnuClearMeshShareProtectionUncondition;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem mnuSetMeshOverrideProtection;
        private System.Windows.Forms.MenuItem mnuClearMeshOverrideProtection;
        private System.Windows.Forms.MenuItem mnuClearMeshOverrideProtectionUncondition;
        private System.Windows.Forms.MenuItem mnuSetPlaySetOverrideProtection;
        private System.Windows.Forms.MenuItem mnuClearPlaySetOverrideProtection;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.MenuItem mnuClearPlaySetOverrideProtectionUncondition;
        private System.Windows.Forms.MenuItem menuItem9;
        private System.Windows.Forms.MenuItem menuItem10;
        private System.Windows.Forms.MenuItem menuItemAnimationExportRemove;
        private System.Windows.Forms.MenuItem mnuSetAnimationOverrideProtection;
        private System.Windows.Forms.MenuItem mnuClearAnimationOverrideProtection;
        private System.Windows.Forms.MenuItem menuItem13;
        private System.Windows.Forms.MenuItem mnuClearAnimationOverrideProtectionUncondition;
        private System.Windows.Forms.MenuItem menuItemCharacterProperty;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.MenuItem mnuEnableCopyrightProtection;
        private System.Windows.Forms.MenuItem mnuDisableCopyrightProtection;
        private System.Windows.Forms.MenuItem menuItem11;
        private System.Windows.Forms.MenuItem mnuEnableShareProtection;
        private System.Windows.Forms.MenuItem mnuDisableShareProtection;
        private System.Windows.Forms.MenuItem mnuDisableCopyrightProtectionUnconditionally;
        private System.Windows.Forms.MenuItem mnuDisableShareProtectionUnconditionally;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem menuItem8;
        private System.Windows.Forms.MenuItem menuItem12;
        /// <summary>
        /// Restyled in the constructor with strikeout and underline fonts. Both labels sit inside
        /// groupBox3, which InitializeComponent creates hidden.
        /// </summary>
        private System.Windows.Forms.Label lblCopyrightProtectionEnabled;
        private System.Windows.Forms.Label lblShareProtectionEnabled;
        private MainMenu mainMenu1;
        private MenuItem menuItem14;
        private MenuItem mnuExportUnlockList;
        private MenuItem mnuExportSelectedItems;
        private MenuItem menuItem17;
        private MenuItem mnuClose;
        private MenuItem menuCreateBackUpFile;
        private ContextMenu contextMenuCharacter;
        private MenuItem menuItemCharacterPropertyOriginal;
        private MenuItem menuItemAnimationExportProperty;
        private ContextMenu contextMenuAnimation;
        private MenuItem menuItem15;
        private MenuItem menuItem16;
        private MenuItem menuClear;
        /// <summary>
        /// Loaded once in ExportForm_Load. Its StudioTable, ProjectTable, GroupTable and
        /// CharacterTable are searched by name in the export methods to resolve GUIDs and character
        /// IDs, and GetCharacterIDFromAnimationRootNode matches against it.
        /// </summary>
        private DataSet dsCharacterList;
        /// <summary>
        /// Engage action data loaded in ExportForm_Load. It goes to PopulateAnimationList, and by
        /// reference to ShowAnimationFileInfo, which may replace it.
        /// </summary>
        private DataSet dsEngage;
        private MenuItem menuItem18;
        private Button btnExportAllAnis;
        private Button btnSelectCharacterAll;
        private Label label10;
        /// <summary>
        /// Receives by reference the node that PopulateCharacterTreeView reports for the current
        /// character data set.
        /// </summary>
        private TreeNode characterNodeOfcurrentCharacterDataSet;
        /// <summary>
        /// When false, the constructor hides the unconditional clear and disable menu items. Its
        /// value is also copied into every MiscTable row as HasOverWritePower during a
        /// selected-items export.
        /// </summary>
        private bool hasOverAllPower;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Builds the controls only. No graphics window or parent form is handed to the base class
        /// here.
        /// </summary>
        public ExportForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Main constructor. The base class receives the graphics window, which ExportForm_Load and
        /// Export cast to AnimationDesignGraphicWindow.
        /// </summary>
        public ExportForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();

            // A Font cannot be changed after creation, so a new one is built from the label's
            // family and point size with only the style changed.
            this.lblCopyrightProtectionEnabled.Font = new System.Drawing.Font(this.lblCopyrightProtectionEnabled.Font.FontFamily.Name,
                                                                               (float)this.lblCopyrightProtectionEnabled.Font.SizeInPoints,
                                                                               System.Drawing.FontStyle.Strikeout);
            this.lblShareProtectionEnabled.Font = new System.Drawing.Font(this.lblShareProtectionEnabled.Font.FontFamily.Name,
                                                                               (float)this.lblShareProtectionEnabled.Font.SizeInPoints,
                                                                               System.Drawing.FontStyle.Underline);

            // The separators and "unconditionally" items hidden here are the ones that let
            // ChangeMeshProtectionStatus ignore the original flags.
            if (!this.hasOverAllPower)
            {
                this.menuItem4.Visible = false;
                this.mnuClearMeshCopyRightProtectionUncondition.Visible = false;
                this.mnuClearMeshShareProtectionUncondition.Visible = false;
                this.mnuClearMeshOverrideProtectionUncondition.Visible = false;

                this.menuItem6.Visible = false;
                this.mnuDisableCopyrightProtectionUnconditionally.Visible = false;
                this.mnuDisableShareProtectionUnconditionally.Visible = false;
            }

            // imageListCharacterList is not declared here, so it comes from the base class. Giving
            // both character trees the same list keeps the ImageIndex values copied by
            // TransferTreeNode valid in the export tree.
            treeViewCharacter.ImageList = this.imageListCharacterList;
            treeViewCharacterExport.ImageList = this.imageListCharacterList;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) 
        {
            // components holds the image lists and main menu created with this.components, so
            // disposing it releases them along with the form.
            if (disposing && (components != null)) 
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
    	/// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() 
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanlaNor.AnimationDesign.ExportForm));
            this.treeViewCharacter = new System.Windows.Forms.TreeView();
            this.contextMenuCharacter = new System.Windows.Forms.ContextMenu();
            this.menuItemCharacterPropertyOriginal = new System.Windows.Forms.MenuItem();
            this.contextMenuCharacterExport = new System.Windows.Forms.ContextMenu();
            this.menuItemCharacterExportRemove = new System.Windows.Forms.MenuItem();
            this.menuItemCharacterProperty = new System.Windows.Forms.MenuItem();
            this.menuItem12 = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuSetMeshCopyRightProtection = new System.Windows.Forms.MenuItem();
            this.mnuClearMeshCopyRightProtection = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.mnuSetMeshShareProtection = new System.Windows.Forms.MenuItem();
            this.mnuClearMeshShareProtection = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.mnuSetMeshOverrideProtection = new System.Windows.Forms.MenuItem();
            this.mnuClearMeshOverrideProtection = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.mnuClearMeshCopyRightProtectionUncondition = new System.Windows.Forms.MenuItem();
            this.mnuClearMeshShareProtectionUncondition = new System.Windows.Forms.MenuItem();
            this.mnuClearMeshOverrideProtectionUncondition = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.mnuEnableCopyrightProtection = new System.Windows.Forms.MenuItem();
            this.mnuDisableCopyrightProtection = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.mnuEnableShareProtection = new System.Windows.Forms.MenuItem();
            this.mnuDisableShareProtection = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.mnuDisableCopyrightProtectionUnconditionally = new System.Windows.Forms.MenuItem();
            this.mnuDisableShareProtectionUnconditionally = new System.Windows.Forms.MenuItem();
            this.btnSelectCharacter = new System.Windows.Forms.Button();
            this.btnRemoveCharacterExport = new System.Windows.Forms.Button();
            this.treeViewCharacterExport = new System.Windows.Forms.TreeView();
            this.treeViewAnimationList = new System.Windows.Forms.TreeView();
            this.contextMenuAnimation = new System.Windows.Forms.ContextMenu();
            this.menuItem15 = new System.Windows.Forms.MenuItem();
            this.imageListAnimationList = new System.Windows.Forms.ImageList(this.components);
            this.treeViewAnimationListExport = new System.Windows.Forms.TreeView();
            this.contextMenuAnimationExport = new System.Windows.Forms.ContextMenu();
            this.menuItemAnimationExportRemove = new System.Windows.Forms.MenuItem();
            this.menuItemAnimationExportProperty = new System.Windows.Forms.MenuItem();
            this.menuItem10 = new System.Windows.Forms.MenuItem();
            this.mnuSetAnimationOverrideProtection = new System.Windows.Forms.MenuItem();
            this.mnuClearAnimationOverrideProtection = new System.Windows.Forms.MenuItem();
            this.menuItem13 = new System.Windows.Forms.MenuItem();
            this.mnuClearAnimationOverrideProtectionUncondition = new System.Windows.Forms.MenuItem();
            this.btnSelectAnimation = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnRemoveAnimationExport = new System.Windows.Forms.Button();
            this.treeViewPlaySet = new System.Windows.Forms.TreeView();
            this.imageListPlaySet = new System.Windows.Forms.ImageList(this.components);
            this.treeViewPlaySetExport = new System.Windows.Forms.TreeView();
            this.contextMenuPlaySetExport = new System.Windows.Forms.ContextMenu();
            this.menuItemRemovePlaySetExport = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.mnuSetPlaySetOverrideProtection = new System.Windows.Forms.MenuItem();
            this.mnuClearPlaySetOverrideProtection = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.mnuClearPlaySetOverrideProtectionUncondition = new System.Windows.Forms.MenuItem();
            this.btnSelectPlaySet = new System.Windows.Forms.Button();
            this.btnRemovePlaySetExport = new System.Windows.Forms.Button();
            this.btnSelectAnimationAll = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.btnSelectCharacterAll = new System.Windows.Forms.Button();
            this.btnExportAllAnis = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lblShareProtectionEnabled = new System.Windows.Forms.Label();
            this.lblCopyrightProtectionEnabled = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.menuItem14 = new System.Windows.Forms.MenuItem();
            this.mnuExportSelectedItems = new System.Windows.Forms.MenuItem();
            this.mnuExportUnlockList = new System.Windows.Forms.MenuItem();
            this.menuItem18 = new System.Windows.Forms.MenuItem();
            this.menuCreateBackUpFile = new System.Windows.Forms.MenuItem();
            this.menuItem17 = new System.Windows.Forms.MenuItem();
            this.menuClear = new System.Windows.Forms.MenuItem();
            this.menuItem16 = new System.Windows.Forms.MenuItem();
            this.mnuClose = new System.Windows.Forms.MenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewCharacter
            // 
            this.treeViewCharacter.AllowDrop = true;
            this.treeViewCharacter.BackColor = System.Drawing.Color.LightGray;
            this.treeViewCharacter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewCharacter.ContextMenu = this.contextMenuCharacter;
            this.treeViewCharacter.HideSelection = false;
            this.treeViewCharacter.Indent = 19;
            this.treeViewCharacter.ItemHeight = 16;
            this.treeViewCharacter.Location = new System.Drawing.Point(326, 46);
            this.treeViewCharacter.Name = "treeViewCharacter";
            this.treeViewCharacter.Size = new System.Drawing.Size(260, 545);
            this.treeViewCharacter.TabIndex = 1;
            this.treeViewCharacter.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewCharacter_AfterSelect);
            this.treeViewCharacter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewCharacter_MouseDown);
            // 
            // contextMenuCharacter
            // 
            this.contextMenuCharacter.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                                  this.menuItemCharacterPropertyOriginal});
            // 
            // menuItemCharacterPropertyOriginal
            // 
            this.menuItemCharacterPropertyOriginal.Index = 0;
            this.menuItemCharacterPropertyOriginal.Text = "Properties";
            this.menuItemCharacterPropertyOriginal.Click += new System.EventHandler(this.menuItemCharacterPropertyOriginal_Click);
            // 
            // contextMenuCharacterExport
            // 
            this.contextMenuCharacterExport.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                                        this.menuItemCharacterExportRemove,
                                                                                                        this.menuItemCharacterProperty,
                                                                                                        this.menuItem12,
                                                                                                        this.menuItem1,
                                                                                                        this.mnuSetMeshCopyRightProtection,
                                                                                                        this.mnuClearMeshCopyRightProtection,
                                                                                                        this.menuItem2,
                                                                                                        this.mnuSetMeshShareProtection,
                                                                                                        this.mnuClearMeshShareProtection,
                                                                                                        this.menuItem3,
                                                                                                        this.mnuSetMeshOverrideProtection,
                                                                                                        this.mnuClearMeshOverrideProtection,
                                                                                                        this.menuItem4,
                                                                                                        this.mnuClearMeshCopyRightProtectionUncondition,
                                                                                                        this.mnuClearMeshShareProtectionUncondition,
                                                                                                        this.mnuClearMeshOverrideProtectionUncondition,
                                                                                                        this.menuItem8,
                                                                                                        this.menuItem5,
                                                                                                        this.mnuEnableCopyrightProtection,
                                                                                                        this.mnuDisableCopyrightProtection,
                                                                                                        this.menuItem11,
                                                                                                        this.mnuEnableShareProtection,
                                                                                                        this.mnuDisableShareProtection,
                                                                                                        this.menuItem6,
                                                                                                        this.mnuDisableCopyrightProtectionUnconditionally,
                                                                                                        this.mnuDisableShareProtectionUnconditionally});
            // 
            // menuItemCharacterExportRemove
            // 
            this.menuItemCharacterExportRemove.Index = 0;
            this.menuItemCharacterExportRemove.Text = "Remove";
            this.menuItemCharacterExportRemove.Click += new System.EventHandler(this.menuItemCharacterExportRemove_Click);
            // 
            // menuItemCharacterProperty
            // 
            this.menuItemCharacterProperty.Index = 1;
            this.menuItemCharacterProperty.Text = "Properties";
            this.menuItemCharacterProperty.Click += new System.EventHandler(this.menuItemCharacterExportProperty_Click);
            // 
            // menuItem12
            // 
            this.menuItem12.Index = 2;
            this.menuItem12.Text = "-";
            this.menuItem12.Visible = false;
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 3;
            this.menuItem1.Text = "-";
            this.menuItem1.Visible = false;
            // 
            // mnuSetMeshCopyRightProtection
            // 
            this.mnuSetMeshCopyRightProtection.Index = 4;
            this.mnuSetMeshCopyRightProtection.Text = "Set copyright protection";
            this.mnuSetMeshCopyRightProtection.Visible = false;
            this.mnuSetMeshCopyRightProtection.Click += new System.EventHandler(this.mnuSetMeshCopyRightProtection_Click);
            // 
            // mnuClearMeshCopyRightProtection
            // 
            this.mnuClearMeshCopyRightProtection.Index = 5;
            this.mnuClearMeshCopyRightProtection.Text = "Clear copyright protection";
            this.mnuClearMeshCopyRightProtection.Visible = false;
            this.mnuClearMeshCopyRightProtection.Click += new System.EventHandler(this.mnuClearMeshCopyRightProtection_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 6;
            this.menuItem2.Text = "-";
            this.menuItem2.Visible = false;
            // 
            // mnuSetMeshShareProtection
            // 
            this.mnuSetMeshShareProtection.Index = 7;
            this.mnuSetMeshShareProtection.Text = "Set share protection";
            this.mnuSetMeshShareProtection.Visible = false;
            this.mnuSetMeshShareProtection.Click += new System.EventHandler(this.mnuSetMeshShareProtection_Click);
            // 
            // mnuClearMeshShareProtection
            // 
            this.mnuClearMeshShareProtection.Index = 8;
            this.mnuClearMeshShareProtection.Text = "Clear share protection";
            this.mnuClearMeshShareProtection.Visible = false;
            this.mnuClearMeshShareProtection.Click += new System.EventHandler(this.mnuClearMeshShareProtection_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 9;
            this.menuItem3.Text = "-";
            this.menuItem3.Visible = false;
            // 
            // mnuSetMeshOverrideProtection
            // 
            this.mnuSetMeshOverrideProtection.Index = 10;
            this.mnuSetMeshOverrideProtection.Text = "Set override protection";
            this.mnuSetMeshOverrideProtection.Visible = false;
            this.mnuSetMeshOverrideProtection.Click += new System.EventHandler(this.mnuSetMeshOverrideProtection_Click);
            // 
            // mnuClearMeshOverrideProtection
            // 
            this.mnuClearMeshOverrideProtection.Index = 11;
            this.mnuClearMeshOverrideProtection.Text = "Clear override protection";
            this.mnuClearMeshOverrideProtection.Visible = false;
            this.mnuClearMeshOverrideProtection.Click += new System.EventHandler(this.mnuClearMeshOverrideProtection_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 12;
            this.menuItem4.Text = "-";
            this.menuItem4.Visible = false;
            // 
            // mnuClearMeshCopyRightProtectionUncondition
            // 
            this.mnuClearMeshCopyRightProtectionUncondition.Index = 13;
            this.mnuClearMeshCopyRightProtectionUncondition.Text = "Clear copyright protection unconditionally";
            this.mnuClearMeshCopyRightProtectionUncondition.Visible = false;
            this.mnuClearMeshCopyRightProtectionUncondition.Click += new System.EventHandler(this.mnuClearMeshCopyRightProtectionUncondition_Click);
            // 
            // mnuClearMeshShareProtectionUncondition
            // 
            this.mnuClearMeshShareProtectionUncondition.Index = 14;
            this.mnuClearMeshShareProtectionUncondition.Text = "Clear share protection unconditionally";
            this.mnuClearMeshShareProtectionUncondition.Visible = false;
            this.mnuClearMeshShareProtectionUncondition.Click += new System.EventHandler(this.mnuClearMeshShareProtectionUncondition_Click);
            // 
            // mnuClearMeshOverrideProtectionUncondition
            // 
            this.mnuClearMeshOverrideProtectionUncondition.Index = 15;
            this.mnuClearMeshOverrideProtectionUncondition.Text = "Clear override protection unconditionally";
            this.mnuClearMeshOverrideProtectionUncondition.Visible = false;
            this.mnuClearMeshOverrideProtectionUncondition.Click += new System.EventHandler(this.mnuClearMeshOverrideProtectionUncondition_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 16;
            this.menuItem8.Text = "-";
            this.menuItem8.Visible = false;
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 17;
            this.menuItem5.Text = "-";
            this.menuItem5.Visible = false;
            // 
            // mnuEnableCopyrightProtection
            // 
            this.mnuEnableCopyrightProtection.Index = 18;
            this.mnuEnableCopyrightProtection.Text = "Enable copyright protection";
            this.mnuEnableCopyrightProtection.Visible = false;
            this.mnuEnableCopyrightProtection.Click += new System.EventHandler(this.mnuEnableCopyrightProtection_Click);
            // 
            // mnuDisableCopyrightProtection
            // 
            this.mnuDisableCopyrightProtection.Index = 19;
            this.mnuDisableCopyrightProtection.Text = "Disable copyright protection";
            this.mnuDisableCopyrightProtection.Visible = false;
            this.mnuDisableCopyrightProtection.Click += new System.EventHandler(this.mnuDisableCopyrightProtection_Click);
            // 
            // menuItem11
            // 
            this.menuItem11.Index = 20;
            this.menuItem11.Text = "-";
            this.menuItem11.Visible = false;
            // 
            // mnuEnableShareProtection
            // 
            this.mnuEnableShareProtection.Index = 21;
            this.mnuEnableShareProtection.Text = "Enable share protection";
            this.mnuEnableShareProtection.Visible = false;
            this.mnuEnableShareProtection.Click += new System.EventHandler(this.mnuEnableShareProtection_Click);
            // 
            // mnuDisableShareProtection
            // 
            this.mnuDisableShareProtection.Index = 22;
            this.mnuDisableShareProtection.Text = "Disable share protection";
            this.mnuDisableShareProtection.Visible = false;
            this.mnuDisableShareProtection.Click += new System.EventHandler(this.mnuDisableShareProtection_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 23;
            this.menuItem6.Text = "-";
            this.menuItem6.Visible = false;
            // 
            // mnuDisableCopyrightProtectionUnconditionally
            // 
            this.mnuDisableCopyrightProtectionUnconditionally.Index = 24;
            this.mnuDisableCopyrightProtectionUnconditionally.Text = "Disable copyright protection unconditionally";
            this.mnuDisableCopyrightProtectionUnconditionally.Visible = false;
            this.mnuDisableCopyrightProtectionUnconditionally.Click += new System.EventHandler(this.mnuDisableCopyrightProtectionUnconditionally_Click);
            // 
            // mnuDisableShareProtectionUnconditionally
            // 
            this.mnuDisableShareProtectionUnconditionally.Index = 25;
            this.mnuDisableShareProtectionUnconditionally.Text = "Disable share protection unconditionally";
            this.mnuDisableShareProtectionUnconditionally.Visible = false;
            this.mnuDisableShareProtectionUnconditionally.Click += new System.EventHandler(this.mnuDisableShareProtectionUnconditionally_Click);
            // 
            // btnSelectCharacter
            // 
            this.btnSelectCharacter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnSelectCharacter.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectCharacter.Image")));
            this.btnSelectCharacter.Location = new System.Drawing.Point(288, 268);
            this.btnSelectCharacter.Name = "btnSelectCharacter";
            this.btnSelectCharacter.Size = new System.Drawing.Size(30, 26);
            this.btnSelectCharacter.TabIndex = 16;
            this.btnSelectCharacter.Click += new System.EventHandler(this.btnSelectCharacter_Click);
            // 
            // btnRemoveCharacterExport
            // 
            this.btnRemoveCharacterExport.Location = new System.Drawing.Point(19, 720);
            this.btnRemoveCharacterExport.Name = "btnRemoveCharacterExport";
            this.btnRemoveCharacterExport.Size = new System.Drawing.Size(90, 27);
            this.btnRemoveCharacterExport.TabIndex = 17;
            this.btnRemoveCharacterExport.Text = "Remove";
            this.btnRemoveCharacterExport.Click += new System.EventHandler(this.btnRemoveCharacterExport_Click);
            // 
            // treeViewCharacterExport
            // 
            this.treeViewCharacterExport.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewCharacterExport.ContextMenu = this.contextMenuCharacterExport;
            this.treeViewCharacterExport.HideSelection = false;
            this.treeViewCharacterExport.Location = new System.Drawing.Point(19, 46);
            this.treeViewCharacterExport.Name = "treeViewCharacterExport";
            this.treeViewCharacterExport.Size = new System.Drawing.Size(259, 665);
            this.treeViewCharacterExport.TabIndex = 18;
            this.treeViewCharacterExport.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewCharacterExport_MouseDown);
            // 
            // treeViewAnimationList
            // 
            this.treeViewAnimationList.AllowDrop = true;
            this.treeViewAnimationList.BackColor = System.Drawing.Color.LightGray;
            this.treeViewAnimationList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewAnimationList.ContextMenu = this.contextMenuAnimation;
            this.treeViewAnimationList.HideSelection = false;
            this.treeViewAnimationList.ImageIndex = 0;
            this.treeViewAnimationList.ImageList = this.imageListAnimationList;
            this.treeViewAnimationList.Location = new System.Drawing.Point(614, 46);
            this.treeViewAnimationList.Name = "treeViewAnimationList";
            this.treeViewAnimationList.SelectedImageIndex = 0;
            this.treeViewAnimationList.Size = new System.Drawing.Size(269, 305);
            this.treeViewAnimationList.TabIndex = 19;
            this.treeViewAnimationList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewAnimationList_MouseDown);
            // 
            // contextMenuAnimation
            // 
            this.contextMenuAnimation.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                                  this.menuItem15});
            // 
            // menuItem15
            // 
            this.menuItem15.Index = 0;
            this.menuItem15.Text = "Properties";
            this.menuItem15.Click += new System.EventHandler(this.menuItemAnimationProperty_Click);
            // 
            // imageListAnimationList
            // 
            this.imageListAnimationList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListAnimationList.ImageStream")));
            this.imageListAnimationList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListAnimationList.Images.SetKeyName(0, "");
            this.imageListAnimationList.Images.SetKeyName(1, "");
            this.imageListAnimationList.Images.SetKeyName(2, "");
            this.imageListAnimationList.Images.SetKeyName(3, "");
            this.imageListAnimationList.Images.SetKeyName(4, "");
            this.imageListAnimationList.Images.SetKeyName(5, "");
            this.imageListAnimationList.Images.SetKeyName(6, "");
            // 
            // treeViewAnimationListExport
            // 
            this.treeViewAnimationListExport.AllowDrop = true;
            this.treeViewAnimationListExport.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewAnimationListExport.ContextMenu = this.contextMenuAnimationExport;
            this.treeViewAnimationListExport.HideSelection = false;
            this.treeViewAnimationListExport.ImageIndex = 0;
            this.treeViewAnimationListExport.ImageList = this.imageListAnimationList;
            this.treeViewAnimationListExport.Location = new System.Drawing.Point(614, 397);
            this.treeViewAnimationListExport.Name = "treeViewAnimationListExport";
            this.treeViewAnimationListExport.SelectedImageIndex = 0;
            this.treeViewAnimationListExport.Size = new System.Drawing.Size(269, 314);
            this.treeViewAnimationListExport.TabIndex = 20;
            this.treeViewAnimationListExport.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewAnimationListExport_MouseDown);
            // 
            // contextMenuAnimationExport
            // 
            this.contextMenuAnimationExport.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                                        this.menuItemAnimationExportRemove,
                                                                                                        this.menuItemAnimationExportProperty,
                                                                                                        this.menuItem10,
                                                                                                        this.mnuSetAnimationOverrideProtection,
                                                                                                        this.mnuClearAnimationOverrideProtection,
                                                                                                        this.menuItem13,
                                                                                                        this.mnuClearAnimationOverrideProtectionUncondition});
            // 
            // menuItemAnimationExportRemove
            // 
            this.menuItemAnimationExportRemove.Index = 0;
            this.menuItemAnimationExportRemove.Text = "Remove";
            this.menuItemAnimationExportRemove.Click += new System.EventHandler(this.menuItemAnimationExportRemove_Click);
            // 
            // menuItemAnimationExportProperty
            // 
            this.menuItemAnimationExportProperty.Index = 1;
            this.menuItemAnimationExportProperty.Text = "Properties";
            this.menuItemAnimationExportProperty.Click += new System.EventHandler(this.menuItemAnimationExportProperty_Click);
            // 
            // menuItem10
            // 
            this.menuItem10.Index = 2;
            this.menuItem10.Text = "-";
            this.menuItem10.Visible = false;
            // 
            // mnuSetAnimationOverrideProtection
            // 
            this.mnuSetAnimationOverrideProtection.Index = 3;
            this.mnuSetAnimationOverrideProtection.Text = "Set override protection";
            this.mnuSetAnimationOverrideProtection.Visible = false;
            this.mnuSetAnimationOverrideProtection.Click += new System.EventHandler(this.mnuSetAnimationOverrideProtection_Click);
            // 
            // mnuClearAnimationOverrideProtection
            // 
            this.mnuClearAnimationOverrideProtection.Index = 4;
            this.mnuClearAnimationOverrideProtection.Text = "Clear override protection";
            this.mnuClearAnimationOverrideProtection.Visible = false;
            this.mnuClearAnimationOverrideProtection.Click += new System.EventHandler(this.mnuClearAnimationOverrideProtection_Click);
            // 
            // menuItem13
            // 
            this.menuItem13.Index = 5;
            this.menuItem13.Text = "-";
            this.menuItem13.Visible = false;
            // 
            // mnuClearAnimationOverrideProtectionUncondition
            // 
            this.mnuClearAnimationOverrideProtectionUncondition.Index = 6;
            this.mnuClearAnimationOverrideProtectionUncondition.Text = "Clear override protection unconditionally";
            this.mnuClearAnimationOverrideProtectionUncondition.Visible = false;
            this.mnuClearAnimationOverrideProtectionUncondition.Click += new System.EventHandler(this.mnuClearAnimationOverrideProtectionUncondition_Click);
            // 
            // btnSelectAnimation
            // 
            this.btnSelectAnimation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnSelectAnimation.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectAnimation.Image")));
            this.btnSelectAnimation.Location = new System.Drawing.Point(787, 360);
            this.btnSelectAnimation.Name = "btnSelectAnimation";
            this.btnSelectAnimation.Size = new System.Drawing.Size(30, 27);
            this.btnSelectAnimation.TabIndex = 21;
            this.btnSelectAnimation.Click += new System.EventHandler(this.btnSelectAnimation_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBox1.Location = new System.Drawing.Point(346, 600);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(153, 148);
            this.pictureBox1.TabIndex = 22;
            this.pictureBox1.TabStop = false;

            // 
            // btnRemoveAnimationExport
            // 
            this.btnRemoveAnimationExport.Location = new System.Drawing.Point(624, 720);
            this.btnRemoveAnimationExport.Name = "btnRemoveAnimationExport";
            this.btnRemoveAnimationExport.Size = new System.Drawing.Size(86, 27);
            this.btnRemoveAnimationExport.TabIndex = 23;
            this.btnRemoveAnimationExport.Text = "Remove";
            this.btnRemoveAnimationExport.Click += new System.EventHandler(this.btnRemoveAnimationExport_Click);
            // 
            // treeViewPlaySet
            // 
            this.treeViewPlaySet.AllowDrop = true;
            this.treeViewPlaySet.BackColor = System.Drawing.Color.LightGray;
            this.treeViewPlaySet.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewPlaySet.HideSelection = false;
            this.treeViewPlaySet.ImageIndex = 0;
            this.treeViewPlaySet.ImageList = this.imageListPlaySet;
            this.treeViewPlaySet.Location = new System.Drawing.Point(14, 46);
            this.treeViewPlaySet.Name = "treeViewPlaySet";
            this.treeViewPlaySet.SelectedImageIndex = 0;
            this.treeViewPlaySet.Size = new System.Drawing.Size(260, 305);
            this.treeViewPlaySet.TabIndex = 24;
            // 
            // imageListPlaySet
            // 
            this.imageListPlaySet.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPlaySet.ImageStream")));
            this.imageListPlaySet.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListPlaySet.Images.SetKeyName(0, "");
            this.imageListPlaySet.Images.SetKeyName(1, "");
            this.imageListPlaySet.Images.SetKeyName(2, "");
            this.imageListPlaySet.Images.SetKeyName(3, "");
            this.imageListPlaySet.Images.SetKeyName(4, "");
            // 
            // treeViewPlaySetExport
            // 
            this.treeViewPlaySetExport.AllowDrop = true;
            this.treeViewPlaySetExport.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewPlaySetExport.ContextMenu = this.contextMenuPlaySetExport;
            this.treeViewPlaySetExport.HideSelection = false;
            this.treeViewPlaySetExport.ImageIndex = 0;
            this.treeViewPlaySetExport.ImageList = this.imageListPlaySet;
            this.treeViewPlaySetExport.Location = new System.Drawing.Point(14, 397);
            this.treeViewPlaySetExport.Name = "treeViewPlaySetExport";
            this.treeViewPlaySetExport.SelectedImageIndex = 0;
            this.treeViewPlaySetExport.Size = new System.Drawing.Size(260, 314);
            this.treeViewPlaySetExport.TabIndex = 25;
            this.treeViewPlaySetExport.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewPlaySetExport_MouseDown);
            // 
            // contextMenuPlaySetExport
            // 
            this.contextMenuPlaySetExport.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                                      this.menuItemRemovePlaySetExport,
                                                                                                      this.menuItem9,
                                                                                                      this.mnuSetPlaySetOverrideProtection,
                                                                                                      this.mnuClearPlaySetOverrideProtection,
                                                                                                      this.menuItem7,
                                                                                                      this.mnuClearPlaySetOverrideProtectionUncondition});
            // 
            // menuItemRemovePlaySetExport
            // 
            this.menuItemRemovePlaySetExport.Index = 0;
            this.menuItemRemovePlaySetExport.Text = "Remove";
            this.menuItemRemovePlaySetExport.Click += new System.EventHandler(this.menuItemRemovePlaySetExport_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Index = 1;
            this.menuItem9.Text = "-";
            // 
            // mnuSetPlaySetOverrideProtection
            // 
            this.mnuSetPlaySetOverrideProtection.Index = 2;
            this.mnuSetPlaySetOverrideProtection.Text = "Set override protection";
            this.mnuSetPlaySetOverrideProtection.Click += new System.EventHandler(this.mnuSetPlaySetOverrideProtection_Click);
            // 
            // mnuClearPlaySetOverrideProtection
            // 
            this.mnuClearPlaySetOverrideProtection.Index = 3;
            this.mnuClearPlaySetOverrideProtection.Text = "Clear override protection";
            this.mnuClearPlaySetOverrideProtection.Click += new System.EventHandler(this.mnuClearPlaySetOverrideProtection_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 4;
            this.menuItem7.Text = "-";
            this.menuItem7.Visible = false;
            // 
            // mnuClearPlaySetOverrideProtectionUncondition
            // 
            this.mnuClearPlaySetOverrideProtectionUncondition.Index = 5;
            this.mnuClearPlaySetOverrideProtectionUncondition.Text = "Clear override protection unconditionally";
            this.mnuClearPlaySetOverrideProtectionUncondition.Visible = false;
            this.mnuClearPlaySetOverrideProtectionUncondition.Click += new System.EventHandler(this.mnuClearPlaySetOverrideProtectionUncondition_Click);
            // 
            // btnSelectPlaySet
            // 
            this.btnSelectPlaySet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnSelectPlaySet.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectPlaySet.Image")));
            this.btnSelectPlaySet.Location = new System.Drawing.Point(226, 360);
            this.btnSelectPlaySet.Name = "btnSelectPlaySet";
            this.btnSelectPlaySet.Size = new System.Drawing.Size(30, 27);
            this.btnSelectPlaySet.TabIndex = 26;
            this.btnSelectPlaySet.Click += new System.EventHandler(this.btnSelectPlaySet_Click);
            // 
            // btnRemovePlaySetExport
            // 
            this.btnRemovePlaySetExport.Location = new System.Drawing.Point(24, 720);
            this.btnRemovePlaySetExport.Name = "btnRemovePlaySetExport";
            this.btnRemovePlaySetExport.Size = new System.Drawing.Size(90, 27);
            this.btnRemovePlaySetExport.TabIndex = 27;
            this.btnRemovePlaySetExport.Text = "Remove";
            this.btnRemovePlaySetExport.Click += new System.EventHandler(this.btnRemovePlaySetExport_Click);
            // 
            // btnSelectAnimationAll
            // 
            this.btnSelectAnimationAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnSelectAnimationAll.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectAnimationAll.Image")));
            this.btnSelectAnimationAll.Location = new System.Drawing.Point(835, 360);
            this.btnSelectAnimationAll.Name = "btnSelectAnimationAll";
            this.btnSelectAnimationAll.Size = new System.Drawing.Size(30, 27);
            this.btnSelectAnimationAll.TabIndex = 28;
            this.btnSelectAnimationAll.Click += new System.EventHandler(this.btnSelectAnimationAll_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(29, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(115, 19);
            this.label1.TabIndex = 30;
            this.label1.Text = "Exporting objects";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label2.Location = new System.Drawing.Point(326, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(116, 19);
            this.label2.TabIndex = 31;
            this.label2.Text = "Object list";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label3.Location = new System.Drawing.Point(634, 18);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(115, 19);
            this.label3.TabIndex = 32;
            this.label3.Text = "Animation list";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label4.Location = new System.Drawing.Point(624, 369);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(144, 19);
            this.label4.TabIndex = 33;
            this.label4.Text = "Exporting animations";
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label5.Location = new System.Drawing.Point(24, 18);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(144, 19);
            this.label5.TabIndex = 34;
            this.label5.Text = "Animation play set list";
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label6.Location = new System.Drawing.Point(14, 369);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(192, 19);
            this.label6.TabIndex = 35;
            this.label6.Text = "Exporting animation play sets";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.treeViewPlaySet);
            this.groupBox1.Controls.Add(this.btnSelectPlaySet);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.treeViewPlaySetExport);
            this.groupBox1.Controls.Add(this.btnRemovePlaySetExport);
            this.groupBox1.Location = new System.Drawing.Point(10, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(288, 757);
            this.groupBox1.TabIndex = 36;
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.btnSelectCharacterAll);
            this.groupBox2.Controls.Add(this.btnExportAllAnis);
            this.groupBox2.Controls.Add(this.groupBox3);
            this.groupBox2.Controls.Add(this.treeViewCharacterExport);
            this.groupBox2.Controls.Add(this.btnRemoveCharacterExport);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.btnSelectCharacter);
            this.groupBox2.Controls.Add(this.treeViewCharacter);
            this.groupBox2.Controls.Add(this.pictureBox1);
            this.groupBox2.Controls.Add(this.btnRemoveAnimationExport);
            this.groupBox2.Controls.Add(this.treeViewAnimationListExport);
            this.groupBox2.Controls.Add(this.treeViewAnimationList);
            this.groupBox2.Controls.Add(this.btnSelectAnimationAll);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.btnSelectAnimation);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Location = new System.Drawing.Point(307, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(903, 757);
            this.groupBox2.TabIndex = 37;
            this.groupBox2.TabStop = false;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(288, 166);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(29, 19);
            this.label10.TabIndex = 38;
            this.label10.Text = "All";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label10.Visible = false;
            // 
            // btnSelectCharacterAll
            // 
            this.btnSelectCharacterAll.BackColor = System.Drawing.Color.Silver;
            this.btnSelectCharacterAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnSelectCharacterAll.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectCharacterAll.Image")));
            this.btnSelectCharacterAll.Location = new System.Drawing.Point(288, 185);
            this.btnSelectCharacterAll.Name = "btnSelectCharacterAll";
            this.btnSelectCharacterAll.Size = new System.Drawing.Size(30, 26);
            this.btnSelectCharacterAll.TabIndex = 37;
            this.btnSelectCharacterAll.UseVisualStyleBackColor = false;
            this.btnSelectCharacterAll.Visible = false;
            this.btnSelectCharacterAll.Click += new System.EventHandler(this.menuCreateBackUpFile_Click);
            // 
            // btnExportAllAnis
            // 
            this.btnExportAllAnis.Location = new System.Drawing.Point(125, 720);
            this.btnExportAllAnis.Name = "btnExportAllAnis";
            this.btnExportAllAnis.Size = new System.Drawing.Size(153, 27);
            this.btnExportAllAnis.TabIndex = 36;
            this.btnExportAllAnis.Text = "Export All Animations";
            this.btnExportAllAnis.Click += new System.EventHandler(this.btnExportAllAnis_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lblShareProtectionEnabled);
            this.groupBox3.Controls.Add(this.lblCopyrightProtectionEnabled);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Location = new System.Drawing.Point(19, 738);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(259, 130);
            this.groupBox3.TabIndex = 35;
            this.groupBox3.TabStop = false;
            this.groupBox3.Visible = false;
            // 
            // lblShareProtectionEnabled
            // 
            this.lblShareProtectionEnabled.Location = new System.Drawing.Point(19, 102);
            this.lblShareProtectionEnabled.Name = "lblShareProtectionEnabled";
            this.lblShareProtectionEnabled.Size = new System.Drawing.Size(192, 18);
            this.lblShareProtectionEnabled.TabIndex = 38;
            this.lblShareProtectionEnabled.Text = "share protection enabled";
            this.lblShareProtectionEnabled.Visible = false;
            // 
            // lblCopyrightProtectionEnabled
            // 
            this.lblCopyrightProtectionEnabled.Location = new System.Drawing.Point(19, 83);
            this.lblCopyrightProtectionEnabled.Name = "lblCopyrightProtectionEnabled";
            this.lblCopyrightProtectionEnabled.Size = new System.Drawing.Size(192, 19);
            this.lblCopyrightProtectionEnabled.TabIndex = 37;
            this.lblCopyrightProtectionEnabled.Text = "copyright protection enabled";
            this.lblCopyrightProtectionEnabled.Visible = false;
            // 
            // label9
            // 
            this.label9.ForeColor = System.Drawing.Color.Red;
            this.label9.Location = new System.Drawing.Point(19, 55);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(202, 19);
            this.label9.TabIndex = 36;
            this.label9.Text = "copyright and share protected";
            this.label9.Visible = false;
            // 
            // label8
            // 
            this.label8.ForeColor = System.Drawing.Color.Green;
            this.label8.Location = new System.Drawing.Point(19, 37);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(120, 18);
            this.label8.TabIndex = 35;
            this.label8.Text = "share protected";
            this.label8.Visible = false;
            // 
            // label7
            // 
            this.label7.ForeColor = System.Drawing.Color.DodgerBlue;
            this.label7.Location = new System.Drawing.Point(19, 18);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(120, 19);
            this.label7.TabIndex = 34;
            this.label7.Text = "copyright protected";
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                       this.menuItem14});
            // 
            // menuItem14
            // 
            this.menuItem14.Index = 0;
            this.menuItem14.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                       this.mnuExportSelectedItems,
                                                                                       this.mnuExportUnlockList,
                                                                                       this.menuItem18,
                                                                                       this.menuCreateBackUpFile,
                                                                                       this.menuItem17,
                                                                                       this.menuClear,
                                                                                       this.menuItem16,
                                                                                       this.mnuClose});
            this.menuItem14.Text = "File";
            // 
            // mnuExportSelectedItems
            // 
            this.mnuExportSelectedItems.Index = 0;
            this.mnuExportSelectedItems.Text = "Export selected items";
            this.mnuExportSelectedItems.Click += new System.EventHandler(this.mnuExportSelectedItems_Click);
            // 
            // mnuExportUnlockList
            // 
            this.mnuExportUnlockList.Index = 1;
            this.mnuExportUnlockList.Text = "Export protection unlock list";
            this.mnuExportUnlockList.Visible = false;
            this.mnuExportUnlockList.Click += new System.EventHandler(this.mnuExportUnlockList_Click);
            // 
            // menuItem18
            // 
            this.menuItem18.Index = 2;
            this.menuItem18.Text = "-";
            // 
            // menuCreateBackUpFile
            // 
            this.menuCreateBackUpFile.Index = 3;
            this.menuCreateBackUpFile.Text = "Export all items";
            this.menuCreateBackUpFile.Click += new System.EventHandler(this.menuCreateBackUpFile_Click);
            // 
            // menuItem17
            // 
            this.menuItem17.Index = 4;
            this.menuItem17.Text = "-";
            // 
            // menuClear
            // 
            this.menuClear.Index = 5;
            this.menuClear.Text = "Clear selections";
            this.menuClear.Click += new System.EventHandler(this.menuClear_Click);
            // 
            // menuItem16
            // 
            this.menuItem16.Index = 6;
            this.menuItem16.Text = "-";
            // 
            // mnuClose
            // 
            this.mnuClose.Index = 7;
            this.mnuClose.Text = "Close";
            this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
            // 
            // ExportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.ClientSize = new System.Drawing.Size(1219, 770);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(27)), ((System.Byte)(27)), ((System.Byte)(27)));
            this.Menu = this.mainMenu1;
            this.Name = "ExportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export To External File Form";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ExportForm_Closing);
            this.Load += new System.EventHandler(this.ExportForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
#endregion

        /// <summary>
        /// Runs on every close, whether from the Close menu item or the window frame, so the static
        /// fields always reflect the last form's selection.
        /// </summary>
        private void ExportForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //Save Status Start
            if (this.treeViewCharacter.SelectedNode != null)
            {
                // Every node in treeViewCharacter is treated as a TVCNodeAttribute, which carries
                // references to its root, type, group, character and mesh ancestors.
                TVCNodeAttribute nodeSelected = (TVCNodeAttribute)this.treeViewCharacter.SelectedNode;
                // When an ancestor reference is null, for example below the level of the selected
                // node, that level is saved as null. The restore then stops at the deepest level
                // that was set.
                characterStudioNodeTextSave = nodeSelected.rootNode == null ? null : nodeSelected.rootNode.Text;
                characterProjectNodeTextSave = nodeSelected.typeNode == null ? null : nodeSelected.typeNode.Text;
                characterGroupNodeTextSave = nodeSelected.groupNode == null ? null : nodeSelected.groupNode.Text;
                characterNodeTextSave = nodeSelected.characterNode == null ? null : nodeSelected.characterNode.Text;
                characterMeshNodeTextSave = nodeSelected.meshNode == null ? null : nodeSelected.meshNode.Text;
            }
            else
            {
                // With nothing selected, all saved levels are cleared so the next form opens
                // without a preselected node, rather than reusing an older selection.
                characterStudioNodeTextSave = null;
                characterProjectNodeTextSave = null;
                characterGroupNodeTextSave = null;
                characterNodeTextSave = null;
                characterMeshNodeTextSave = null;
            }

            if (this.treeViewPlaySet.SelectedNode != null)
            {
                // Play set tree nodes are cast to AnimationPlayTreeNode, whose studio, project,
                // group and set references give the path to save.
                AnimationPlayTreeNode nodeSelected = (AnimationPlayTreeNode)this.treeViewPlaySet.SelectedNode;
                playSetStudioNameSave = nodeSelected.studioNode == null ? null : nodeSelected.studioNode.Text;
                playSetProjectNameSave = nodeSelected.projectNode == null ? null : nodeSelected.projectNode.Text;
                playSetGroupNameSave = nodeSelected.groupNode == null ? null : nodeSelected.groupNode.Text;
                playSetNameSave = nodeSelected.setNode == null ? null : nodeSelected.setNode.Text;
            }
            else
            {
                playSetStudioNameSave = null;
                playSetProjectNameSave = null;
                playSetGroupNameSave = null;
                playSetNameSave = null;
            }
            //Save Status End
        }

        //Common Function Start
        private void TransferTreeNode(TreeView tvSource, TreeView tvTarget, String leadNodeName, bool selectedNodeOnly)
        {
            // Gathers the nodes to copy. With selectedNodeOnly the list holds just SelectedNode,
            // which may be null and is then skipped below. Otherwise it holds every root node, so
            // whole trees are copied.
            ArrayList sourceSelectedNodes = new ArrayList();
            if (selectedNodeOnly)
            {
                sourceSelectedNodes.Add(tvSource.SelectedNode);
            }
            else
            {
                foreach (TreeNode rootNode in tvSource.Nodes)
                {
                    sourceSelectedNodes.Add(rootNode);
                }
            }

            foreach (TreeNode sourceSelectedNode in sourceSelectedNodes)
            {
                if (sourceSelectedNode != null)
                {
                    // Walks up from the node to the tree root, so newParentNodes is ordered from
                    // nearest parent to root.
                    ArrayList newParentNodes = new ArrayList();
                    TreeNode parent = sourceSelectedNode.Parent;
                    while (parent != null)
                    {
                        newParentNodes.Add(parent);
                        parent = parent.Parent;
                    }
                    // The lead node is appended after the real root, so once the loop below
                    // reverses the order it becomes the new topmost node. For example, an
                    // animation path Type > Group > Walk with lead "S<>P<>G<>Hero" becomes
                    // Hero-lead > Type > Group > Walk.
                    if (leadNodeName != null)
                    {
                        TreeNode lead = new TreeNode(leadNodeName);
                        newParentNodes.Add(lead);
                    }

                    TreeNode previousItem = null;
                    ArrayList finalParentList = new ArrayList();
                    // Iterates from the root down. Each new copy is added under the previous one,
                    // which builds a single-child chain. finalParentList keeps the copies in
                    // root-first order for AddSelectedNodes.
                    for (int i = newParentNodes.Count - 1; i > -1; i--)
                    {
                        TreeNode parentItem = (TreeNode)newParentNodes[i];
                        // A plain TreeNode is the default, for example for the lead node. It is
                        // replaced by the node class's own Copy when the source is one of the
                        // three typed node classes, so that class's data fields carry over.
                        TreeNode newItem = new TreeNode(parentItem.Text);
                        if (parentItem is TVCNodeAttribute)
                        {
                            newItem = ((TVCNodeAttribute)parentItem).Copy();
                        }
                        else if (parentItem is AnimationNode)
                        {
                            newItem = ((AnimationNode)parentItem).Copy();
                        }
                        else if (parentItem is AnimationPlayTreeNode)
                        {
                            newItem = ((AnimationPlayTreeNode)parentItem).Copy();
                        }
                        // Image indices are set again after Copy so the copy shows the same icon
                        // as its source.
                        newItem.ImageIndex = parentItem.ImageIndex;
                        newItem.SelectedImageIndex = parentItem.SelectedImageIndex;

                        finalParentList.Add(newItem);

                        if (previousItem != null)
                        {
                            previousItem.Nodes.Add(newItem);
                        }
                        previousItem = newItem;
                    }
                    // The selected node is copied the same way as its ancestors, and then becomes
                    // the last link of the chain.
                    TreeNode selectedNodeItem = new TreeNode(sourceSelectedNode.Text);
                    if (sourceSelectedNode is TVCNodeAttribute)
                    {
                        selectedNodeItem = ((TVCNodeAttribute)sourceSelectedNode).Copy();
                    }
                    else if (sourceSelectedNode is AnimationNode)
                    {
                        selectedNodeItem = ((AnimationNode)sourceSelectedNode).Copy();
                    }
                    else if (sourceSelectedNode is AnimationPlayTreeNode)
                    {
                        selectedNodeItem = ((AnimationPlayTreeNode)sourceSelectedNode).Copy();
                    }
                    selectedNodeItem.ImageIndex = sourceSelectedNode.ImageIndex;
                    selectedNodeItem.SelectedImageIndex = sourceSelectedNode.SelectedImageIndex;

                    // With no ancestors and no lead node, previousItem is null and the copy stays
                    // detached; AddSelectedNodes then adds it as a root of the target.
                    if (previousItem != null)
                    {
                        previousItem.Nodes.Add(selectedNodeItem);
                    }

                    // Copies the whole subtree under the selected node, so moving a character also
                    // moves its mesh nodes.
                    if (sourceSelectedNode.FirstNode != null)
                    {
                        FindAndCopyChildNodes(sourceSelectedNode.FirstNode, selectedNodeItem.Nodes);
                    }

                    // Merges the copied chain into the target. Each source node in the loop is
                    // merged separately, so copying all roots calls this once per root.
                    AddSelectedNodes(finalParentList, selectedNodeItem, tvTarget);
                }
            }            
        }

        /// <summary>
        /// Copies one node, then recurses into its first child and then its next sibling. A level
        /// with n children therefore nests n calls, and the whole sibling list under a node is
        /// copied in order.
        /// </summary>
        private void FindAndCopyChildNodes(TreeNode sourceNode, TreeNodeCollection targetParentNodes)
        {
            TreeNode newItem = new TreeNode(sourceNode.Text);
            if (sourceNode is TVCNodeAttribute)
            {
                newItem = ((TVCNodeAttribute)sourceNode).Copy();
            }
            else if (sourceNode is AnimationNode)
            {
                newItem = ((AnimationNode)sourceNode).Copy();
            }
            else if (sourceNode is AnimationPlayTreeNode)
            {
                newItem = ((AnimationPlayTreeNode)sourceNode).Copy();
            }
            // Kept in step with TransferTreeNode, which also restores image indices after Copy.
            newItem.ImageIndex = sourceNode.ImageIndex;
            newItem.SelectedImageIndex = sourceNode.SelectedImageIndex;

            targetParentNodes.Add(newItem);

            if (sourceNode.FirstNode != null)
            {
                FindAndCopyChildNodes(sourceNode.FirstNode, newItem.Nodes);
            }
            if (sourceNode.NextNode != null)
            {
                FindAndCopyChildNodes(sourceNode.NextNode, targetParentNodes);
            }
        }

        /// <summary>
        /// Finds the deepest level of the new chain that already exists in the target, matched by
        /// node text from the root down, and attaches only the part that is missing.
        /// newSelectedNode is the copy that ends up selected.
        /// </summary>
        private void AddSelectedNodes(ArrayList newParentNodes, TreeNode newSelectedNode, TreeView tvTarget)
        {
            TreeNode nodeExisted = null;
            TreeNode nodeFound = null;

            // availableList is the caller's list itself, not a copy, so the selected node is
            // appended to finalParentList as the last element.
            ArrayList availableList = newParentNodes;
            availableList.Add(newSelectedNode);
            // For each depth i, builds the text path of the first i+1 nodes and looks it up in the
            // target. Example: new chain S > P > G > Hero with a target that already holds S > P.
            // Depths 0 and 1 match, depth 2 fails, so nodeExisted is the target's P and nodeFound
            // is the copied P.
            for (int i = 0; i < availableList.Count; i++)
            {
                //Compare from root to node
                String[] comparingNodeSequencesToFind = new String[i + 1];
                for (int j = 0; j <= i; j++)
                {
                    comparingNodeSequencesToFind[j] = ((TreeNode)availableList[j]).Text;
                }
                TreeNode nodeFoundCheck = TreeNodeSorter.FindTreeNodeCascade(tvTarget.Nodes, false, comparingNodeSequencesToFind);
                if (nodeFoundCheck == null)
                {
                    // Stops at the first missing level, because no deeper path can exist below a
                    // missing node.
                    break;
                }
                nodeExisted = nodeFoundCheck;
                nodeFound = (TreeNode)availableList[i];
            }

            if (nodeExisted != null)
            {
                // The entire path, including the selected node, already exists. The existing node
                // is replaced by the fresh copy at the same position, so selecting an item again
                // refreshes its subtree instead of adding a duplicate.
                if (nodeFound == newSelectedNode)
                {
                    // A TreeNode can belong to only one collection, so the copy is detached from
                    // its copied parent chain before it is added to the target.
                    if (nodeFound.Parent != null)
                    {
                        nodeFound.Remove();
                    }
                    // The parent collection is captured before Remove, because removing
                    // nodeExisted clears its Parent.
                    TreeNodeCollection tnc = (nodeExisted.Parent != null) ? nodeExisted.Parent.Nodes : tvTarget.Nodes;

                    nodeExisted.Remove();
                    tnc.Add(nodeFound);
                }
                else
                {
                    // Each copy in the chain has exactly one child, the next link, so FirstNode is
                    // the rest of the new path. In the S > P example, the copied G with Hero below
                    // it moves under the existing P.
                    TreeNode firstNode = nodeFound.FirstNode;
                    firstNode.Remove();
                    nodeExisted.Nodes.Add(firstNode);
                }
            }
            else
            {
                // No level matches, so the whole chain is added from its copied root.
                tvTarget.Nodes.Add((TreeNode)availableList[0]);
            }

            // Sorting runs after every merge so repeated transfers keep the target ordered.
            // newSelectedNode is now in the target tree, so selecting it is valid.
            TreeNodeSorter.SortTreeNodesCascade(tvTarget.Nodes);
            tvTarget.SelectedNode = newSelectedNode;
        }
        //Common Function End

        //Load Form Status Start
        private void ExportForm_Load(object sender, EventArgs e)
        {
            // The registration check is skipped in debugging mode. When it fails, only the three
            // export commands are disabled; the trees still load so the user can browse.
            if (!this.graphicWindow.Debuging)
            {
                if (!((AnimationDesignGraphicWindow)this.graphicWindow).floor.CheckCharacterStates(AbstractGraphicWindow.ProdName, AbstractGraphicWindow.Version))
                {
                    MessageBox.Show("This product has not been registered. The exporting functions are disabled.");
                    // Refreshes the graphics window after the modal message box closes.
                    this.UpdateScene();

                    this.menuCreateBackUpFile.Enabled = false;
                    this.mnuExportSelectedItems.Enabled = false;
                    this.mnuExportUnlockList.Enabled = false;
                }
            }

            // The two data set loads and tree population below can take a while, so a wait cursor
            // is shown until the trees are filled.
            this.Cursor = Cursors.WaitCursor;
            //Load Studio and Engage Action Data From Database
            this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
            // Both data sets must be loaded before the trees are populated, because the populate
            // calls and all later export steps read them.
            this.dsEngage = AnimationStorer.GetEngageActionDataSet();

            //3.Add TreeNode Of treeViewCharacter
            this.PopulateTypeAndCharacterTreeNodes(ExportForm.characterStudioNodeTextSave,
                                                   ExportForm.characterProjectNodeTextSave, 
                                                   ExportForm.characterGroupNodeTextSave, 
                                                   ExportForm.characterNodeTextSave,
                                                   ExportForm.characterMeshNodeTextSave);

            //5.Populate Animation Play Set
            BaseExplorerOperation.PopulateAnimationPlaySetTreeNode(this.treeViewPlaySet, null, null,
                                                                   ExportForm.playSetStudioNameSave,
                                                                   ExportForm.playSetProjectNameSave,
                                                                   ExportForm.playSetGroupNameSave,
                                                                   ExportForm.playSetNameSave,
                                                                   true);

            // Not restored on an exception; the cursor resets only when every load step completes.
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Builds treeViewCharacter and selects the saved path. It then attaches mesh nodes to
        /// every character, which costs one individual data set load per character.
        /// </summary>
        public void PopulateTypeAndCharacterTreeNodes(String studioName, String projectName, String groupName,String genericName, String meshName)
        {
            DataSet dsCharacterIndividual = null;
            // Fills the studio, project, group and character levels from dsCharacterList. The
            // names select the node to reopen on.
            BaseExplorerOperation.PopulateCharacterTreeView(true, true, true, true, false, false, false, this.treeViewCharacter,
                                                            this.dsCharacterList, ref this.characterNodeOfcurrentCharacterDataSet,
                                                            ref dsCharacterIndividual, studioName, projectName, groupName,
                                                            genericName, null, true);

            //4.Generate MeshNodes of CharacterNodeIndividual
            foreach (TVCNodeAttribute studioNode in this.treeViewCharacter.Nodes)
            {
                // Assumes exactly four levels (studio, project, group, character) below each root.
                // The mesh nodes become the fifth level read by the export code.
                foreach (TVCNodeAttribute projectNode in studioNode.Nodes)
                {
                    foreach (TVCNodeAttribute groupNode in projectNode.Nodes)
                    {
                        foreach (TVCNodeAttribute genericNode in groupNode.Nodes)
                        {
                            DataSet dsIndividualNode = AnimationStorer.GetCharacterIndividualDataSet(genericNode.characterID);
                            BaseExplorerOperation.GenerateMeshNodes(genericNode, dsIndividualNode);
                        }
                    }
                }
            }
            //Sort Nodes
            TreeNodeSorter.SetTreeNodeOrdinalCascade(this.treeViewCharacter.Nodes);
        }


        //Load Form Status End

        //Character  Key Process Start
        private void btnSelectCharacter_Click(object sender, EventArgs e)
        {
            // Nothing is transferred without a selection. The export tree fonts are refreshed
            // either way.
            if (this.treeViewCharacter.SelectedNode != null)
            {
                TVCNodeAttribute selectedNode = (TVCNodeAttribute)this.treeViewCharacter.SelectedNode;
                // For the two tweening character types, a selected mesh is widened to its parent
                // character, so the character always moves with all of its meshes.
                if (selectedNode.isMeshNode)
                {
                    if (((TVCNodeAttribute)selectedNode.Parent).characterType == "TweeningObject" ||
                        ((TVCNodeAttribute)selectedNode.Parent).characterType == "AdvancedTweeningObject")
                    {
                        this.treeViewCharacter.SelectedNode = selectedNode.Parent;
                    }
                }
                // Copies only the selected node, with its ancestors and subtree, into
                // treeViewCharacterExport.
                TransferTreeNode(this.treeViewCharacter, this.treeViewCharacterExport, null, true);
            }
            SetMeshNodeFontColor();
        }

        /// <summary>
        /// Right-click handler for the character export tree. It selects the node under the pointer
        /// before the menu opens, so the menu commands act on that node. Clicking empty space
        /// removes the menu so none appears.
        /// </summary>
        private void treeViewCharacterExport_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                TreeView t = (TreeView)sender;
                TreeNode selectedNode = t.GetNodeAt(e.X, e.Y);
                if (selectedNode != null)
                {
                    t.ContextMenu = this.contextMenuCharacterExport;
                    t.SelectedNode = selectedNode;
                }
                else
                {
                    t.ContextMenu = null;
                }
            }
        }

        /// <summary>
        /// The menu and the Remove button share one path, so both follow the tweening-object rule.
        /// </summary>
        private void menuItemCharacterExportRemove_Click(object sender, EventArgs e)
        {
            this.btnRemoveCharacterExport_Click(null, null);
        }

        /// <summary>
        /// Removes the selected export node and its subtree. Only the export copy is affected;
        /// treeViewCharacter is unchanged.
        /// </summary>
        private void btnRemoveCharacterExport_Click(object sender, EventArgs e)
        {
            if (this.treeViewCharacterExport.SelectedNode != null)
            {
                TVCNodeAttribute selectedNode = (TVCNodeAttribute)this.treeViewCharacterExport.SelectedNode;

                // Mirrors btnSelectCharacter_Click: for tweening types a lone mesh is never kept,
                // so removing a mesh removes the whole character node.
                if (selectedNode.isMeshNode)
                {
                    if (((TVCNodeAttribute)selectedNode.Parent).characterType == "TweeningObject" ||
                        ((TVCNodeAttribute)selectedNode.Parent).characterType == "AdvancedTweeningObject")
                    {
                        this.treeViewCharacterExport.SelectedNode.Parent.Remove();
                        // Returns at once because the selected mesh left the tree together with
                        // its parent.
                        return;
                    }
                }
                this.treeViewCharacterExport.SelectedNode.Remove();
            }
        }

        /// <summary>
        /// The ContainsFocus check limits reloads to selections made by the user. Selection set by
        /// code while the tree lacks focus, such as the restore during load, does not reload the
        /// animation list.
        /// </summary>
        private void treeViewCharacter_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            if (this.treeViewCharacter.ContainsFocus)
            {
                this.PopulateAnimationList();
            }
        }

        /// <summary>
        /// Rebuilds the animation list and thumbnail for the current character selection. The
        /// previous image is disposed first so each selection change does not leave bitmaps behind.
        /// </summary>
        private void PopulateAnimationList()
        {
            this.treeViewAnimationList.Nodes.Clear();
            if (this.pictureBox1.Image != null)
            {
                this.pictureBox1.Image.Dispose();
                this.pictureBox1.Image = null;
            }
            if (this.treeViewCharacter.SelectedNode != null)
            {
                TVCNodeAttribute nodeSelected = (TVCNodeAttribute)this.treeViewCharacter.SelectedNode;
                // Only character and mesh nodes have animations. Higher levels leave the list
                // empty.
                if (nodeSelected.isCharacterNode || nodeSelected.isMeshNode)
                {
                    //Load Animation Data From Database
                    DataSet dsCharacterIndividual = AnimationStorer.GetCharacterIndividualDataSet(nodeSelected.characterNode.characterID);
                    if (dsCharacterIndividual != null)
                    {
                        this.PopulateAnimationList(dsCharacterIndividual);
                        if (nodeSelected.isMeshNode)
                        {
                            // The thumbnail depends on the mesh ID, so only a mesh selection shows
                            // one.
                            this.pictureBox1.Image = (Image)AnimationStorer.GetCharacterThumbneilImage(nodeSelected.characterNode.characterID, nodeSelected.meshID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Right-click handler for treeViewCharacter. It selects the node under the pointer so
        /// Properties shows the node that was clicked.
        /// </summary>
        private void treeViewCharacter_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                TreeView t = (TreeView)sender;
                TreeNode selectedNode = t.GetNodeAt(e.X, e.Y);
                if (selectedNode != null)
                {
                    t.ContextMenu = this.contextMenuCharacter;
                    t.SelectedNode = selectedNode;
                }
                else
                {
                    t.ContextMenu = null;
                }
            }
        }
        //Character  Key Process End

        //Animation Key Start
        private void PopulateAnimationList(DataSet dsCharacterIndividual)
        {
            // Shared by the user selection path and btnExportAllAnis, which uses
            // treeViewAnimationList as a scratch list.
            BaseExplorerOperation.PopulateAnimationList(this.treeViewAnimationList, this.dsCharacterList,
                                                        this.dsEngage, dsCharacterIndividual,
                                                        String.Empty, String.Empty, String.Empty);
        }

        /// <summary>
        /// Transfers the animation node currently selected in treeViewAnimationList. With no
        /// selection there, TransferTreeNode receives a null node and adds nothing.
        /// </summary>
        private void btnSelectAnimation_Click(object sender, EventArgs e)
        {
            if (this.treeViewCharacter.SelectedNode != null)
            {
                if (this.treeViewAnimationList.Nodes.Count > 0)
                {
                    TVCNodeAttribute tvcSelected = (TVCNodeAttribute)this.treeViewCharacter.SelectedNode;
                    if (tvcSelected.isCharacterNode || tvcSelected.isMeshNode)
                    {
                        this.AddExportingAnimation(tvcSelected);
                        SetAnimationNodeFontColor();
                    }
                }
            }
        }

        /// <summary>
        /// Copies the selected animation node under a lead node naming its character, so animations
        /// from different characters stay apart in the export tree.
        /// </summary>
        private void AddExportingAnimation(TVCNodeAttribute tvcNode)
        {
            if (this.treeViewAnimationList.Nodes.Count > 0)
            {
                // Needs all four ancestor references on tvcNode.
                // GetCharacterIDFromAnimationRootNode splits this text on '<' and drops '>', so
                // both must use the same format. Example: "Studio<>Proj<>Grp<>Hero".
                String leadNodeName =
                    tvcNode.rootNode.Text + "<>" + tvcNode.typeNode.Text + "<>" + tvcNode.groupNode.Text + "<>" +
                    tvcNode.characterNode.Text;

                TransferTreeNode(this.treeViewAnimationList, this.treeViewAnimationListExport, leadNodeName, true);

                // Every root of the export tree is a lead node, so all roots get image 6,
                // including those added earlier.
                foreach (TreeNode tn in this.treeViewAnimationListExport.Nodes)
                {
                    tn.ImageIndex = 6;
                    tn.SelectedImageIndex = tn.ImageIndex;
                }
            }
        }       

        /// <summary>
        /// Selects each root of the animation list in turn and transfers it, which copies every
        /// root with its whole subtree under the character's lead node.
        /// </summary>
        private void  btnSelectAnimationAll_Click(object sender, EventArgs e)
        {
            if (this.treeViewCharacter.SelectedNode != null)
            {
                if (this.treeViewAnimationList.Nodes.Count > 0)
                {
                    if (this.treeViewAnimationList.Nodes.Count > 0)
                    {
                        foreach (TreeNode tn in this.treeViewAnimationList.Nodes)
                        {
                            this.treeViewAnimationList.SelectedNode = tn;
                            TVCNodeAttribute tvcSelected = (TVCNodeAttribute)this.treeViewCharacter.SelectedNode;
                            if (tvcSelected.isCharacterNode || tvcSelected.isMeshNode)
                            {
                                this.AddExportingAnimation(tvcSelected);
                            }
                        }
                    }
                    // Fonts are refreshed once after all transfers instead of once per node.
                    SetAnimationNodeFontColor();
                }
            }
        }

        /// <summary>
        /// Adds every animation of every character in the character export tree. The animation
        /// trees are hidden during the bulk work and shown again at the end.
        /// </summary>
        private void btnExportAllAnis_Click(object sender, EventArgs e)
        {
            this.treeViewAnimationList.Visible = false;
            this.treeViewAnimationListExport.Visible = false;

            Cursor cr = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            if (this.treeViewCharacterExport.Nodes.Count > 0)
            {
                foreach (TVCNodeAttribute studioNode in this.treeViewCharacterExport.Nodes)
                {
                    foreach (TVCNodeAttribute projectNode in studioNode.Nodes)
                    {
                        foreach (TVCNodeAttribute groupNode in projectNode.Nodes)
                        {
                            foreach (TVCNodeAttribute characterNode in groupNode.Nodes)
                            {
                                //RootNode(StudionName), Node(ProjectName) GroupNode(GroupName) and CharacterNode(Name)

                                TVCNodeAttribute scNode = characterNode;
                                // These nodes are copies in the export tree, so their ancestor
                                // references are set here from the real parents.
                                // AddExportingAnimation builds the lead name from them.
                                scNode.rootNode = (TVCNodeAttribute)characterNode.Parent.Parent.Parent;
                                scNode.typeNode = (TVCNodeAttribute)characterNode.Parent.Parent;
                                scNode.groupNode = (TVCNodeAttribute)characterNode.Parent;
                                scNode.characterNode = scNode;
                                //Load Animation Data From Database
                                DataSet dsCharacterIndividual = AnimationStorer.GetCharacterIndividualDataSet(scNode.characterID);
                                if (dsCharacterIndividual != null)
                                {
                                    // Reuses treeViewAnimationList as a working list: it is filled
                                    // for each character and each root is selected and transferred
                                    // in turn.
                                    this.PopulateAnimationList(dsCharacterIndividual);
                                    if (this.treeViewAnimationList.Nodes.Count > 0)
                                    {
                                        foreach (TreeNode tn in this.treeViewAnimationList.Nodes)
                                        {
                                            this.treeViewAnimationList.SelectedNode = tn;
                                            this.AddExportingAnimation(scNode);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                SetAnimationNodeFontColor();
                // Afterward the list no longer matches the character selection, so both are
                // cleared.
                this.treeViewCharacter.SelectedNode = null;
                this.treeViewAnimationList.Nodes.Clear();
            }
            this.Cursor = cr;
            this.treeViewAnimationList.Visible = true;
            this.treeViewAnimationListExport.Visible = true;
        }

        /// <summary>
        /// Removing a lead root removes all of that character's animations, since the subtree goes
        /// with it.
        /// </summary>
        private void btnRemoveAnimationExport_Click(object sender, EventArgs e)
        {
            if (this.treeViewAnimationListExport.SelectedNode != null)
            {
                this.treeViewAnimationListExport.SelectedNode.Remove();
            }
        }

        private void menuItemAnimationExportRemove_Click(object sender, EventArgs e)
        {
            this.btnRemoveAnimationExport_Click(null, null);
        }

        /// <summary>
        /// Right-click handler for the animation export tree. It selects the clicked node so
        /// Remove, Properties and the protection items act on it.
        /// </summary>
        private void treeViewAnimationListExport_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                TreeView t = (TreeView)sender;
                TreeNode selectedNode = t.GetNodeAt(e.X, e.Y);
                if (selectedNode != null)
                {
                    t.ContextMenu = this.contextMenuAnimationExport;
                    t.SelectedNode = selectedNode;
                }
                else
                {
                    t.ContextMenu = null;
                }
            }
        }

        /// <summary>
        /// Right-click handler for the animation list. It selects the clicked node so Properties
        /// shows it.
        /// </summary>
        private void treeViewAnimationList_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                TreeView t = (TreeView)sender;
                TreeNode selectedNode = t.GetNodeAt(e.X, e.Y);
                if (selectedNode != null)
                {
                    t.ContextMenu = this.contextMenuAnimation;
                    t.SelectedNode = selectedNode;
                }
                else
                {
                    t.ContextMenu = null;
                }
            }
        }
        //Animation Key End

        //Animation Play Set Key Start
        private void btnSelectPlaySet_Click(object sender, EventArgs e)
        {
            // Play sets have no lead node. The copied path is studio, project, group and set, as
            // in the source tree.
            if (this.treeViewPlaySet.SelectedNode != null)
            {
                AnimationPlayTreeNode selectedNode = (AnimationPlayTreeNode)this.treeViewPlaySet.SelectedNode;

                TransferTreeNode(this.treeViewPlaySet, this.treeViewPlaySetExport, null, true);
            }
            // Refreshes italics for override-protected sets after the merge.
            SetPlaySetNodeFontColor();
        }

        private void btnRemovePlaySetExport_Click(object sender, EventArgs e)
        {
            if (this.treeViewPlaySetExport.SelectedNode != null)
            {
                this.treeViewPlaySetExport.SelectedNode.Remove();
            }
        }

        private void menuItemRemovePlaySetExport_Click(object sender, EventArgs e)
        {
            this.btnRemovePlaySetExport_Click(null, null);
        }

        /// <summary>
        /// Right-click handler for the play set export tree, selecting the clicked node for Remove
        /// and the override items.
        /// </summary>
        private void treeViewPlaySetExport_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                TreeView t = (TreeView)sender;
                TreeNode selectedNode = t.GetNodeAt(e.X, e.Y);
                if (selectedNode != null)
                {
                    t.ContextMenu = this.contextMenuPlaySetExport;
                    t.SelectedNode = selectedNode;
                }
                else
                {
                    t.ContextMenu = null;
                }
            }
        }
        //Animation Play Set Key End

        #region Export Start
        private void ExportUnlockList()
        {
            // Builds an unlock export from the character export tree alone. Its four levels and
            // mesh children are walked just as in ConstructExportingCharacterInfo.
            if (this.treeViewCharacterExport.Nodes.Count > 0)
            {
                ArrayList exportingUnlockCopyrightProtectionList = new ArrayList();
                ArrayList exportingUnlockCopyrightProtectionObjectList = new ArrayList();
                // Nothing is added to the share list on this path, so the S table in the output
                // has no rows.
                ArrayList exportingUnlockShareProtectionList = new ArrayList();

                foreach (TVCNodeAttribute studioNode in this.treeViewCharacterExport.Nodes)
                {
                    foreach (TVCNodeAttribute typeNode in studioNode.Nodes)
                    {
                        foreach (TVCNodeAttribute groupNode in typeNode.Nodes)
                        {
                            foreach (TVCNodeAttribute CharacterNode in groupNode.Nodes)
                            {
                                String characterGuid = CharacterNode.characterGuid;
                                foreach (TVCNodeAttribute meshNode in CharacterNode.Nodes)
                                {
                                    if (!meshNode.copyRightProtected)
                                    {
                                        exportingUnlockCopyrightProtectionList.Add(meshNode.meshGuid);
                                        exportingUnlockCopyrightProtectionObjectList.Add(characterGuid);
                                    }
                                }
                            }
                        } 
                    }
                }
            
                // With no qualifying meshes, an error is shown and no file dialog opens.
                if (exportingUnlockCopyrightProtectionList.Count == 0)
                {
                    this.CanRenderAllTime = true;
                    // CanRenderAllTime is set true while the modal box is shown and false
                    // afterward, the same pattern used around the other dialogs here.
                    MessageBox.Show("There is no unlocked items selected", String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.CanRenderAllTime = false;
                }
                else
                {
                    this.Export(false, exportingUnlockCopyrightProtectionList, exportingUnlockCopyrightProtectionObjectList,
                    exportingUnlockShareProtectionList);
                }
            }
        }

        private void ExportSelectedItems()
        {
            // Requires at least one non-empty export tree. The unlock lists are passed as null
            // because only the unlock branch of Export reads them.
            if (this.treeViewPlaySetExport.Nodes.Count > 0 || this.treeViewCharacterExport.Nodes.Count > 0 || this.treeViewAnimationListExport.Nodes.Count > 0)
            {
                this.Export(true, null, null, null);
            }
        }

        /// <summary>
        /// Writes either the selected items (forSelectedItems true) or the unlock lists to a .vwf
        /// file chosen by the user. The cursor and render flag are reset at the end on every path,
        /// including cancel and failure.
        /// </summary>
        private void Export(bool forSelectedItems, ArrayList exportingUnlockCopyrightProtectionList, ArrayList exportingUnlockCopyrightProtectionObjectList,
                                                                  ArrayList exportingUnlockShareProtectionList)
        {
            Cursor cr = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            String theFileName = null;
            // Default folder offered by the save dialog, under the application's data path.
            String forderPath = AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Supports";
            MySaveFileDialog mySaveFileDialog = new MySaveFileDialog("VW_Objects", (AnimationDesignGraphicWindow)this.graphicWindow, this, true, forderPath, ".vwf files (*.vwf)|*.vwf", 0, false);

            this.CanRenderAllTime = true;
            if (mySaveFileDialog.ShowMyDialog() == DialogResult.OK)
            {
                this.Cursor = Cursors.WaitCursor;
                this.CanRenderAllTime = false;

                this.UpdateScene();
                try
                {
                    // A null result means the chosen name was rejected, and the else branch
                    // reports it. Otherwise the name is used for WriteXml with the .vwf extension.
                    theFileName = AnimationStorer.CorrectFileName(mySaveFileDialog.FileName, ".vwf");
                    if (theFileName != null)
                    {
                        DataSet dsExport = new DataSet();
                        DataTable dstable = new DataTable("InfoTable");
                        dsExport.Tables.Add(dstable);
                        // The header table has a single row. Its counts start at zero and are
                        // overwritten as each section is exported.
                        dstable.Columns.Add(new DataColumn("ProdName", System.Type.GetType("System.String")));
                        dstable.Columns.Add(new DataColumn("VersionNo", System.Type.GetType("System.String")));
                        dstable.Columns.Add(new DataColumn("ForUnlock", System.Type.GetType("System.Boolean")));
                        dstable.Columns.Add(new DataColumn("NumCharacters", System.Type.GetType("System.Int32")));
                        dstable.Columns.Add(new DataColumn("NumAnimations", System.Type.GetType("System.Int32")));
                        dstable.Columns.Add(new DataColumn("NumPlaySets", System.Type.GetType("System.Int32")));
                        dstable.Columns.Add(new DataColumn("NumUnlocks", System.Type.GetType("System.Int32")));

                        DataRow drHeader = dstable.NewRow();
                        drHeader["ProdName"] = AbstractGraphicWindow.ProdName;
                        drHeader["VersionNo"] = AbstractGraphicWindow.FormatVersion;
                        // The header marks an unlock file with ForUnlock set to true.
                        drHeader["ForUnlock"] = !forSelectedItems;
                        drHeader["NumCharacters"] = 0;
                        drHeader["NumAnimations"] = 0;
                        drHeader["NumPlaySets"] = 0;
                        drHeader["NumUnlocks"] = 0;
                        dstable.Rows.Add(drHeader);

                        int numCharacters = 0;
                        int numAnimations = 0;
                        int numPlaySets = 0;
                        int numUnlocks = 0;

                        // Characters are exported first. GetCharacterExportingData adds
                        // CharacterTable, StudioTable, CharacterMeshTable, FrameTable and
                        // AmbientColorTable to dsExport, and the Misc step below reads two of
                        // them.
                        if (forSelectedItems)
                        {
                            //0.Export Character
                            ArrayList exportingCharacterInfos = this.ConstructExportingCharacterInfo();
                            numCharacters = this.GetCharacterExportingData(dsExport, exportingCharacterInfos);
                            // This count is the number of exported meshes, not characters. Two
                            // characters with three and one meshes give 4.
                            drHeader["NumCharacters"] = numCharacters;

                            //1.Export Animation
                            ArrayList exportingAnimationInfos = this.ConstructExportingAnimationInfo();
                            numAnimations = this.GetAnimationExportingData(dsExport, exportingAnimationInfos);
                            drHeader["NumAnimations"] = numAnimations;

                            //2.Export AnimationPlaySet
                            ArrayList exportingAnimationPlaySetInfos = this.ConstructExportingAnimationPlaySetInfo();
                            numPlaySets = this.GetAnimationPlaySetExportingData(dsExport, exportingAnimationPlaySetInfos);
                            drHeader["NumPlaySets"] = numPlaySets;

                            // CharacterTable is moved out of dsExport and into dsMisc. In the
                            // written file it appears only inside the serialized MiscData bytes.
                            System.Data.DataTable dtTemp = dsExport.Tables["CharacterTable"];
                            dsExport.Tables.Remove(dtTemp);

                            DataSet dsMisc = new DataSet("Misc");
                            DataTable dtMisc = new DataTable("MiscTable");
                            dtMisc.Columns.Add(new DataColumn("HasOverWritePower", System.Type.GetType("System.Boolean")));
                            dtMisc.Columns.Add(new DataColumn("LocalMCData", System.Type.GetType("System.String")));
                            dtMisc.Columns.Add(new DataColumn("CP", System.Type.GetType("System.Boolean")));
                            dtMisc.Columns.Add(new DataColumn("SP", System.Type.GetType("System.Boolean")));
                            dtMisc.Columns.Add(new DataColumn("CPE", System.Type.GetType("System.Boolean")));
                            dtMisc.Columns.Add(new DataColumn("SPE", System.Type.GetType("System.Boolean")));

                            // Adds one MiscTable row for each exported mesh row, in the same
                            // order, so row i describes mesh i. The flags come from the values
                            // GetCharacterExportingData wrote into each mesh row.
                            foreach (DataRow dr in dsExport.Tables["CharacterMeshTable"].Rows)
                            {
                                DataRow drNew = dtMisc.NewRow();
                                dtMisc.Rows.Add(drNew);
                                drNew["HasOverWritePower"] = this.hasOverAllPower;
                                drNew["LocalMCData"] = string.Empty;
                                drNew["CP"] = dr["CopyRightProtected"];
                                drNew["SP"] = dr["ShareProtected"];
                                drNew["CPE"] = dr["CopyRightProtectionEnabled"];
                                drNew["SPE"] = dr["ShareProtectionEnabled"];
                            }

                            dsMisc.Tables.Add(dtTemp);
                            dsMisc.Tables.Add(dtMisc);

                            // Writes dsMisc, schema included, to memory so it can be stored as a
                            // single byte array column.
                            MemoryStream mst = new MemoryStream();
                            dsMisc.WriteXml(mst, XmlWriteMode.WriteSchema);
                            // Rewinds before reading, since WriteXml leaves the position at the
                            // end of the stream.
                            mst.Position = 0;
                            byte[] data = new byte[mst.Length];
                            mst.Read(data, 0, (int)mst.Length);
                            mst.Close();

                            // This table shares the name MiscTable with dtMisc, but the two live
                            // in different data sets. This one holds only the byte array.
                            DataTable dtMisc1 = new DataTable("MiscTable");
                            dtMisc1.Columns.Add(new DataColumn("MiscData", System.Type.GetType("System.Byte[]")));
                            DataRow dr1 = dtMisc1.NewRow();
                            dtMisc1.Rows.Add(dr1);
                            dr1["MiscData"] = data;

                            dsExport.Tables.Add(dtMisc1);
                        }
                        else
                        {
                            //0.Export Character
                            DataSet ds = new DataSet();
                            DataTable dtCM = new DataTable("C");
                            dtCM.Columns.Add(new DataColumn("CGUI", System.Type.GetType("System.String")));
                            dtCM.Columns.Add(new DataColumn("OGUI", System.Type.GetType("System.String")));
                            for (int i = 0; i < exportingUnlockCopyrightProtectionList.Count; i++)
                            {
                                DataRow dr = dtCM.NewRow();
                                dr["CGUI"] = (string)exportingUnlockCopyrightProtectionList[i];
                                dr["OGUI"] = (string)exportingUnlockCopyrightProtectionObjectList[i];
                                dtCM.Rows.Add(dr);
                            }

                            DataTable dtSM = new DataTable("S");
                            dtSM.Columns.Add(new DataColumn("SGUI", System.Type.GetType("System.String")));
                            foreach (String unlock in exportingUnlockShareProtectionList)
                            {
                                DataRow dr = dtSM.NewRow();
                                dr["SGUI"] = unlock;
                                dtSM.Rows.Add(dr);
                            }

                            ds.Tables.Add(dtCM);
                            ds.Tables.Add(dtSM);

                            // The unlock tables are serialized the same way as the Misc data and
                            // stored as one byte array in UnlockTable.
                            MemoryStream mst = new MemoryStream();
                            ds.WriteXml(mst, XmlWriteMode.WriteSchema);
                            mst.Position = 0;
                            byte[] data = new byte[mst.Length];
                            mst.Read(data, 0, (int)mst.Length);
                            mst.Close();

                            DataTable dtUnlock = new DataTable("UnlockTable");
                            dtUnlock.Columns.Add(new DataColumn("Data", System.Type.GetType("System.Byte[]")));
                            DataRow dr1 = dtUnlock.NewRow();
                            dtUnlock.Rows.Add(dr1);
                            dr1["Data"] = data;

                            dsExport.Tables.Add(dtUnlock);

                            numUnlocks = exportingUnlockCopyrightProtectionList.Count;
                            drHeader["NumUnlocks"] = numUnlocks;
                        }

                        // Marks all rows unchanged; the file is then written with its schema so a
                        // reader can rebuild the column types.
                        dsExport.AcceptChanges();
                        dsExport.WriteXml(theFileName, XmlWriteMode.WriteSchema);
                        this.CanRenderAllTime = true;
                        String message = string.Empty;
                        if (forSelectedItems)
                        {
                            // Each count is read back from the header row, so the message matches
                            // what was written to the file.
                            message += ((Int32)drHeader["NumCharacters"]).ToString() + "    objects" + "\r\n";
                            message += ((Int32)drHeader["NumAnimations"]).ToString() + "    animations" + "\r\n";
                            message += ((Int32)drHeader["NumPlaySets"]).ToString() + "    play sets" + "\r\n";
                            message += "\r\n" + "Exported";
                            MessageBox.Show(message, "Exporting", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            message += ((Int32)drHeader["NumUnlocks"]).ToString() + "    unlocks" + "\r\n";
                            message += "\r\n" + "Exported";
                            MessageBox.Show(message, "Exporting", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        // Invalid name: no file is written.
                        this.CanRenderAllTime = true;
                        MessageBox.Show("The selected file name is invalid.", String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.CanRenderAllTime = false;
                        this.UpdateScene();
                    }
                }
                catch (System.OutOfMemoryException)
                {
                    MessageBox.Show("Local machine's memory runs out. Action failed.", string.Empty, 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch
                {
                    this.CanRenderAllTime = true;
                    MessageBox.Show("Failed to export data", "Exporting", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // Runs after cancel, success and failure alike.
            this.CanRenderAllTime = false;
            this.UpdateScene();
            this.Cursor = cr;
        }
        #endregion

        #region Character Exporting Start
        /// <summary>
        /// Fills the character, studio, mesh, frame and ambient tables for the chosen characters
        /// and meshes, embedding mesh, media and thumbnail file bytes. Returns the total number of
        /// mesh IDs across exportingCharacterInfos.
        /// </summary>
        private int GetCharacterExportingData(DataSet dsExport, ArrayList exportingCharacterInfos)
        {
            // Clone copies structure only; rows are added per selected character. StudioTable is
            // copied with all its rows.
            DataTable tblCharacters = this.dsCharacterList.Tables["CharacterTable"].Clone();
            tblCharacters.Columns.Add(new DataColumn("StudioGuid", System.Type.GetType("System.String")));
            tblCharacters.Columns.Add(new DataColumn("ProjectGuid", System.Type.GetType("System.String")));
            tblCharacters.Columns.Add(new DataColumn("GroupGuid", System.Type.GetType("System.String")));
            DataTable tblStudios = this.dsCharacterList.Tables["StudioTable"].Copy();

            dsExport.Tables.Add(tblCharacters);
            dsExport.Tables.Add(tblStudios);

            //Exporting Character Table
            foreach (ExportingCharacterInfo eci in exportingCharacterInfos)
            {
                try
                {
                    // Scans for the character by ID, then resolves studio, project and group GUIDs
                    // by name. Each level is matched within its parent's names. The row is added
                    // only when all three GUIDs are found; otherwise that character gets no
                    // CharacterTable row.
                    foreach (DataRow dr in this.dsCharacterList.Tables["CharacterTable"].Rows)
                    {
                        if ((Int32)dr["ID"] == eci.characterID)
                        {
                            DataRow drC = dsExport.Tables["CharacterTable"].NewRow();
                            My3DUtil.CopyDataRowContents(drC, dr);

                            bool guidOfStudioFound = false;
                            foreach (DataRow drS in this.dsCharacterList.Tables["StudioTable"].Rows)
                            {
                                if ((String)drS["Name"] == (String)dr["StudioName"])
                                {
                                    drC["StudioGuid"] = drS["GUID"];
                                    guidOfStudioFound = true;
                                    break;
                                }
                            }
                            if (guidOfStudioFound)
                            {
                                bool guidOfProjectFound = false;
                                foreach (DataRow drP in this.dsCharacterList.Tables["ProjectTable"].Rows)
                                {
                                    if ((String)drP["Name"] == (String)dr["ProjectName"] &&
                                        (String)drP["StudioName"] == (String)dr["StudioName"])
                                    {
                                        drC["ProjectGuid"] = drP["GUID"];
                                        guidOfProjectFound = true;
                                        break;
                                    }
                                }
                                if (guidOfProjectFound)
                                {
                                    bool guidOfGroupFound = false;
                                    foreach (DataRow drG in this.dsCharacterList.Tables["GroupTable"].Rows)
                                    {
                                        if ((String)drG["Name"] == (String)dr["GroupName"] &&
                                            (String)drG["ProjectName"] == (String)dr["ProjectName"] &&
                                            (String)drG["StudioName"] == (String)dr["StudioName"])
                                        {
                                            drC["GroupGuid"] = drG["GUID"];
                                            guidOfGroupFound = true;
                                            break;
                                        }
                                    }
                                    if (guidOfGroupFound)
                                    {
                                        dsExport.Tables["CharacterTable"].Rows.Add(drC);
                                        // Stops scanning CharacterTable once the matching row has
                                        // been added.
                                        break;
                                    }
                                }
                            }

                        }
                    }
                }
                catch (System.Exception)
                {
                    // Any failure inside the lookup reaches Export's general catch as a plain
                    // Exception.
                    throw new System.Exception();
                }
            }

            //Create temp ds to obtain table structures
            System.Data.DataSet tempds = AnimationStorer.CreateCharacterIndividualDataSet(-1);
            System.Data.DataTable tblMesh = tempds.Tables["CharacterMeshTable"];
            System.Data.DataTable tblFrame = tempds.Tables["FrameTable"];
            System.Data.DataTable tblAmbient = tempds.Tables["AmbientColorTable"];
            tempds.Tables.Remove(tblMesh);
            tempds.Tables.Remove(tblFrame);
            tempds.Tables.Remove(tblAmbient);
            tempds.Dispose();

            dsExport.Tables.Add(tblMesh);
            // Extra columns hold the embedded file bytes and the owning CharacterID, which the
            // storage layout itself does not carry.
            tblMesh.Columns.Add(new
                DataColumn("HasOverWritePower", System.Type.GetType("System.Boolean")));
            tblMesh.Columns.Add(new
                DataColumn("LocalMCData", System.Type.GetType("System.String")));
            tblMesh.Columns.Add(new DataColumn("MeshData", System.Type.GetType("System.Byte[]")));
            tblMesh.Columns.Add(new DataColumn("MediaData", System.Type.GetType("System.Byte[]")));
            tblMesh.Columns.Add(new DataColumn("ThumbneilData", System.Type.GetType("System.Byte[]")));
            tblMesh.Columns.Add(new DataColumn("CharacterID", System.Type.GetType("System.Int32")));

            dsExport.Tables.Add(tblFrame);
            tblFrame.Columns.Add(new DataColumn("CharacterID", System.Type.GetType("System.Int32")));

            dsExport.Tables.Add(tblAmbient);
            tblAmbient.Columns.Add(new DataColumn("CharacterID", System.Type.GetType("System.Int32")));

            // Iterates only over characters that made it into CharacterTable, so a character whose
            // GUIDs were not resolved exports no mesh, frame or ambient rows.
            foreach (DataRow dr in dsExport.Tables["CharacterTable"].Rows)
            {
                Int32 characterID = (Int32)dr["ID"];
                using (System.Data.DataSet dsCharacter = AnimationStorer.GetCharacterIndividualDataSet(characterID))
                {
                    if (dsCharacter != null)
                    {

                        // Finds the info whose ID matches this character; if several match, the
                        // last one wins.
                        ExportingCharacterInfo exportingInfo = null;
                        foreach (ExportingCharacterInfo eci in exportingCharacterInfos)
                        {
                            if ((Int32)dr["ID"] == eci.characterID)
                            {
                                exportingInfo = eci;
                            }
                        }

                        if (exportingInfo != null)
                        {
                            foreach (DataRow drCharacter in dsCharacter.Tables["CharacterMeshTable"].Rows)
                            {
                                // Matches the storage mesh row to an entry in meshIDs. The same
                                // index i picks that mesh's flags from the parallel lists built by
                                // ConstructExportingCharacterInfo.
                                for (int i = 0; i < exportingInfo.meshIDs.Count; i++)
                                {
                                    if ((Int32)exportingInfo.meshIDs[i] == (Int32)drCharacter["ID"])
                                    {
                                        //CharacterMeshTable
                                        DataRow dre = tblMesh.NewRow();
                                        tblMesh.Rows.Add(dre);
                                        My3DUtil.CopyDataRowContents(dre, drCharacter);
                                        dre["CharacterID"] = characterID;
                                        // The flags written here come from the export tree node,
                                        // as edited through the protection menus, not from the
                                        // stored mesh row.
                                        dre["CopyRightProtected"] = (bool)exportingInfo.meshCopyrightProtectionStatus[i];
                                        dre["ShareProtected"] = (bool)exportingInfo.meshShareProtectionStatius[i];
                                        dre["IsIntrinsic"] = (bool)exportingInfo.meshOverrideProtectionStatus[i];
                                        dre["CopyRightProtectionEnabled"] = (bool)exportingInfo.meshCopyrightProtectionEnableStatus[i];
                                        dre["ShareProtectionEnabled"] = (bool)exportingInfo.meshShareProtectionEnableStatus[i];
                                        String meshFilePath = AnimationStorer.GetCharacterMeshFolderPath(characterID, (Int32)drCharacter["ID"]) + @"\MeshSource.srm";
                                        String mediaFilePath = AnimationStorer.GetCharacterMeshFolderPath(characterID, (Int32)drCharacter["ID"]) + @"\MediaSource.srm";
                                        // Only the mesh file's existence is checked. If the media
                                        // file is missing, opening it throws, and the catch sets
                                        // both MeshData and MediaData to DBNull.
                                        if (new FileInfo(meshFilePath).Exists)
                                        {
                                            try
                                            {
                                                System.IO.FileStream fsin1 = new System.IO.FileStream(meshFilePath, FileMode.Open, FileAccess.Read);
                                                byte[] byteData1 = new byte[fsin1.Length];
                                                fsin1.Read(byteData1, 0, (Int32)fsin1.Length);
                                                dre["MeshData"] = byteData1;
                                                fsin1.Close();

                                                fsin1 = new System.IO.FileStream(mediaFilePath, FileMode.Open, FileAccess.Read);
                                                byteData1 = new byte[fsin1.Length];
                                                fsin1.Read(byteData1, 0, (Int32)fsin1.Length);
                                                dre["MediaData"] = byteData1;
                                                fsin1.Close();
                                            }
                                            catch
                                            {
                                                dre["MeshData"] = System.DBNull.Value;
                                                dre["MediaData"] = System.DBNull.Value;
                                            }
                                        }

                                        // The thumbnail path comes from a different folder helper
                                        // than the mesh and media files.
                                        string bitmapPath1 = AnimationStorer.GetCharacterIndividualMeshFolderPath(characterID, (Int32)drCharacter["ID"]) + @"\ThumbNeil.png";

                                        if (new System.IO.FileInfo(bitmapPath1).Exists)
                                        {
                                            System.IO.FileStream fsin1 = null;
                                            try
                                            {
                                                fsin1 = new System.IO.FileStream(bitmapPath1, FileMode.Open, FileAccess.Read);
                                                byte[] byteData2 = new byte[fsin1.Length];
                                                fsin1.Read(byteData2, 0, (Int32)fsin1.Length);
                                                dre["ThumbneilData"] = byteData2;
                                                fsin1.Close();
                                            }
                                            catch
                                            {
                                                dre["ThumbneilData"] = System.DBNull.Value;
                                            }
                                            // Closing again is harmless after a successful read,
                                            // and it releases the file when Read threw after
                                            // opening.
                                            if (fsin1 != null)
                                            {
                                                fsin1.Close();
                                            }
                                        }

                                        // Each storage mesh row matches at most one selected mesh
                                        // ID.
                                        break;
                                    }
                                }
                            }


                            // Every frame and ambient row of the character is exported, whichever
                            // meshes were chosen, each tagged with the owning CharacterID.
                            foreach (DataRow drCharacter in dsCharacter.Tables["FrameTable"].Rows)
                            {
                                //CharacterTableFrameTable
                                DataRow dre = dsExport.Tables["FrameTable"].NewRow();
                                dsExport.Tables["FrameTable"].Rows.Add(dre);
                                My3DUtil.CopyDataRowContents(dre, drCharacter);
                                dre["CharacterID"] = characterID;
                            }

                            foreach (DataRow drCharacter in dsCharacter.Tables["AmbientColorTable"].Rows)
                            {
                                DataRow dre = dsExport.Tables["AmbientColorTable"].NewRow();
                                dsExport.Tables["AmbientColorTable"].Rows.Add(dre);
                                My3DUtil.CopyDataRowContents(dre, drCharacter);
                                dre["CharacterID"] = characterID;
                            }
                        }
                    }
                }
            }

            // Counts the selected mesh IDs, not the rows actually added.
            Int32 exportCount = 0;
            foreach (ExportingCharacterInfo eci in exportingCharacterInfos)
            {
                exportCount += eci.meshIDs.Count;
            }
            return exportCount;
        }

        /// <summary>
        /// Builds one ExportingCharacterInfo per character node in the export tree, with lists
        /// indexed by mesh: entry i of each list describes the character's i-th mesh node.
        /// </summary>
        private ArrayList ConstructExportingCharacterInfo()
        {
            ArrayList characterIDList = new ArrayList();
            foreach (TVCNodeAttribute studioNode in this.treeViewCharacterExport.Nodes)
            {
                foreach (TVCNodeAttribute projectNode in studioNode.Nodes)
                {
                    foreach (TVCNodeAttribute groupNode in projectNode.Nodes)
                    {
                        foreach (TVCNodeAttribute genericNode in groupNode.Nodes)
                        {
                            ExportingCharacterInfo eci = new ExportingCharacterInfo();
                            eci.characterID = genericNode.characterID;
                            eci.meshIDs = new ArrayList();
                            eci.meshCopyrightProtectionStatus = new ArrayList();
                            eci.meshShareProtectionStatius = new ArrayList();
                            eci.meshOverrideProtectionStatus = new ArrayList();
                            foreach (TVCNodeAttribute meshNode in genericNode.Nodes)
                            {
                                eci.meshIDs.Add(meshNode.meshID);
                                eci.meshCopyrightProtectionStatus.Add(meshNode.copyRightProtected);
                                eci.meshShareProtectionStatius.Add(meshNode.shareProtected);
                                eci.meshOverrideProtectionStatus.Add(meshNode.isIntrinsic);
                                eci.meshCopyrightProtectionEnableStatus.Add(meshNode.copyRightProtectionEnabled);
                                eci.meshShareProtectionEnableStatus.Add(meshNode.shareProtectionEnabled);
                            }
                            characterIDList.Add(eci);
                        }
                    }
                }
            }

            return characterIDList;
        }


        #endregion

        #region Animation Exporting Start
        /// <summary>
        /// Adds the action, engage, set and sound tables, then exports each selected animation. A
        /// non-engaged action counts as one; an engaged action brings in its whole engage set and
        /// counts once per engage ID.
        /// </summary>
        private int GetAnimationExportingData(DataSet dsExport, ArrayList exportingAnimationInfos)
        {
            // Same template approach as the character export: ActionTable is taken from an empty
            // data set and detached before it is added.
            DataSet tempds = AnimationStorer.CreateCharacterIndividualDataSet(-1);
            DataTable dtActionTable = tempds.Tables["ActionTable"];
            tempds.Tables.Remove(dtActionTable);
            tempds.Dispose();

            dsExport.Tables.Add(dtActionTable);
            dtActionTable.Columns.Add(new
                    DataColumn("ActionData", System.Type.GetType("System.Byte[]")));
            dtActionTable.Columns.Add(new
                    DataColumn("IndSoundData", System.Type.GetType("System.Byte[]")));
            dtActionTable.Columns.Add(new
                    DataColumn("BGSoundData", System.Type.GetType("System.Byte[]")));
            dtActionTable.Columns.Add(new DataColumn("GroupGuid", System.Type.GetType("System.String")));
            dtActionTable.Columns.Add(new DataColumn("CharacterGuid", System.Type.GetType("System.String")));
            

            // Empty engage tables come from the engage data set layout. SoundData and
            // CharacterGuid are added for the exported copies.
            DataSet dsEngage = AnimationStorer.CreatEngageActionDataSet();
            DataTable tblEngage = dsEngage.Tables["EngageIDTable"];
            DataTable tblSet = dsEngage.Tables["SetTable"];
            dsEngage.Tables.Remove(tblEngage);
            dsEngage.Tables.Remove(tblSet);
            dsEngage.Dispose();

            dsExport.Tables.Add(tblEngage);
            tblEngage.Columns.Add(new
                    DataColumn("SoundData", System.Type.GetType("System.Byte[]")));

            dsExport.Tables.Add(tblSet);
            tblSet.Columns.Add(new DataColumn("CharacterGuid", System.Type.GetType("System.String")));

            DataSet tempPSSound = AnimationStorer.CreatEngageActionSoundDataSet();
            DataTable tblTimeMark = tempPSSound.Tables["SoundTimeMarkTable"];
            DataTable tblEffect = tempPSSound.Tables["SoundEffectTable"];
            tempPSSound.Tables.Remove(tblTimeMark);
            tempPSSound.Tables.Remove(tblEffect);
            tempPSSound.Dispose();

            dsExport.Tables.Add(tblTimeMark);
            dsExport.Tables.Add(tblEffect);

            DataSet tempdsIndividual = null;

            Int32 exportCount = 0;
            // Infos come from ConstructExportingAnimationInfo grouped under each lead node, so
            // consecutive entries usually share a character, and the individual data set is
            // reloaded only when the ID changes.
            Int32 characterIDLastTime = -1;
            //Exporting Animation Table
            foreach (ExportingAnimationInfo exportingInfo in exportingAnimationInfos)
            {
                try
                {
                    if (characterIDLastTime != exportingInfo.characterID)
                    {
                        tempdsIndividual = AnimationStorer.GetCharacterIndividualDataSet(exportingInfo.characterID);
                        characterIDLastTime = exportingInfo.characterID;
                    }

                    if (tempdsIndividual != null)
                    {
                        foreach (System.Data.DataRow dr in tempdsIndividual.Tables["ActionTable"].Rows)
                        {
                            if ((Int32)dr["ID"] == exportingInfo.actionID)
                            {
                                // Actions of any type other than Engaged are exported one row
                                // each, and the scan stops at the match.
                                String typeName = (String)dr["TypeName"];
                                BoneAction.Type bat = (BoneAction.Type)BoneAction.Type.Engaged;
                                if (typeName != bat.ToString())
                                {
                                    ++exportCount;
                                    this.CreateExportActionDataRow(dtActionTable, tempdsIndividual,
                                        exportingInfo.actionID, exportingInfo.characterID, exportingInfo.characterGuid, exportingInfo.isIntrinsic);
                                    break;
                                }
                                else
                                {
                                    //TweeningAction, see if its EngageID is out.
                                    Int32 engageID = (Int32)dr["EngageID"];
                                    bool existed = false;
                                    foreach (DataRow drEngages in tblEngage.Rows)
                                    {
                                        if ((Int32)drEngages["ID"] == engageID)
                                        {
                                            existed = true;
                                        }
                                    }
                                    if (!existed)
                                    {
                                        ++exportCount;
                                        //Whole TweeningObject
                                        DataSet tempdsEngage = AnimationStorer.GetEngageActionDataSet();
                                        foreach (System.Data.DataRow drEngage in tempdsEngage.Tables["EngageIDTable"].Rows)
                                        {
                                            if ((Int32)drEngage["ID"] == engageID)
                                            {
                                                DataRow drNew = tblEngage.NewRow();
                                                tblEngage.Rows.Add(drNew);
                                                My3DUtil.CopyDataRowContents(drNew, drEngage);
                                                drNew["SoundData"] = System.DBNull.Value;
                                                // Background sound for the engage set, named
                                                // EG_<id>_BG.wav. If it is missing or unreadable,
                                                // SoundData stays DBNull.
                                                string bgPath = SoundManager.soundFilePathEngageBG + @"\EG_" + engageID + @"_BG.wav";

                                                if (new System.IO.FileInfo(bgPath).Exists)
                                                {
                                                    try
                                                    {
                                                        System.IO.FileStream fsin1 = new System.IO.FileStream(bgPath, FileMode.Open, FileAccess.Read);
                                                        byte[] byteData1 = new byte[fsin1.Length];
                                                        fsin1.Read(byteData1, 0, (Int32)fsin1.Length);
                                                        fsin1.Close();
                                                        drNew["SoundData"] = byteData1;
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                break;
                                            }
                                        }
                                        // Exports the action of every character in the engage set,
                                        // not only the selected one. Each member uses the selected
                                        // animation's isIntrinsic value.
                                        foreach (System.Data.DataRow drEngage in tempdsEngage.Tables["SetTable"].Rows)
                                        {
                                            if ((Int32)drEngage["EngageID"] == engageID)
                                            {
                                                DataRow drSetNew = tblSet.NewRow();
                                                tblSet.Rows.Add(drSetNew);
                                                My3DUtil.CopyDataRowContents(drSetNew, drEngage);

                                                DataSet temp1Ind = AnimationStorer.GetCharacterIndividualDataSet((Int32)drEngage["CharacterID"]);

                                                string characterGuid = null;
                                                foreach (DataRow drC in this.dsCharacterList.Tables["CharacterTable"].Rows)
                                                {
                                                    if ((Int32)drC["ID"] == (Int32)drEngage["CharacterID"])
                                                    {
                                                        characterGuid = (string)drC["GUID"];
                                                        drSetNew["CharacterGuid"] = characterGuid;
                                                        break;
                                                    }
                                                }
                                                // A set member whose character is not in
                                                // dsCharacterList aborts the whole export through
                                                // the catch below.
                                                if (characterGuid == null)
                                                {
                                                    throw new System.Exception();
                                                }
                                                this.CreateExportActionDataRow(dtActionTable, temp1Ind, (Int32)drEngage["ActionID"],
                                                    (Int32)drEngage["CharacterID"], characterGuid, exportingInfo.isIntrinsic);
                                            }
                                        }

                                        //tblTimeMark, tblEffect
                                        DataSet tempPS = AnimationStorer.GetEngageActionSoundDataSet();
                                        if (tempPS != null)
                                        {
                                            foreach (DataRow drPMMarkTable in tempPS.Tables["SoundTimeMarkTable"].Rows)
                                            {
                                                if ((Int32)drPMMarkTable["ParentID"] == engageID)
                                                {
                                                    DataRow drNew = tblTimeMark.NewRow();
                                                    tblTimeMark.Rows.Add(drNew);
                                                    My3DUtil.CopyDataRowContents(drNew, drPMMarkTable);
                                                }
                                            }
                                            foreach (DataRow drPMEffectTable in tempPS.Tables["SoundEffectTable"].Rows)
                                            {
                                                if ((Int32)drPMEffectTable["ParentID"] == engageID)
                                                {
                                                    DataRow drNew = tblEffect.NewRow();
                                                    tblEffect.Rows.Add(drNew);
                                                    My3DUtil.CopyDataRowContents(drNew, drPMEffectTable);
                                                }
                                            }
                                        }
                                    }
                                    // Stops scanning after the matching action, whether or not the
                                    // engage set was already present.
                                    break;
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // Any failure reaches Export's general catch as a plain Exception.
                    throw new System.Exception();
                }
            }


            return exportCount;
        }

        /// <summary>
        /// Appends one ActionTable row: the stored action columns plus group GUID, character GUID,
        /// the isIntrinsic flag, and the .ani and sound file bytes. Throws when the action ID is
        /// not in dsCharacter.
        /// </summary>
        private void CreateExportActionDataRow(DataTable dtAction, DataSet dsCharacter,
                                         Int32 actionID, Int32 characterID, string characterGuid, bool isIntrinsic)
        {
            System.Data.DataRow drA = null;
            foreach (System.Data.DataRow dr in dsCharacter.Tables["ActionTable"].Rows)
            {
                if (actionID == (Int32)dr["ID"])
                {
                    drA = dr;
                    break;
                }
            }

            if (drA == null)
            {
                throw new System.Exception();
            }

            System.Data.DataRow dre = dtAction.NewRow();
            My3DUtil.CopyDataRowContents(dre, drA);
            dre["IsIntrinsic"] = isIntrinsic;
            // Stays empty when no action group matches the action's GroupName.
            dre["GroupGuid"] = string.Empty;
            foreach (System.Data.DataRow drag in dsCharacter.Tables["ActionGroupTable"].Rows)
            {
                if ((String)drag["Name"] == (String)drA["GroupName"])
                {
                    dre["GroupGuid"] = drag["GUID"];
                    break;
                }
            }
            dre["CharacterGuid"] = characterGuid;
            try
            {
                // The animation file path is Character_<id>\Animation\<actionID>.ani under the
                // application data folder. A read failure stores DBNull instead of aborting.
                System.IO.FileStream fsin1 = new System.IO.FileStream(AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Data" +
                    @"\Characters Data Sets\" + "Character_" +
                    characterID.ToString() + @"\Animation" + @"\" + actionID.ToString() + @".ani",
                    FileMode.Open, FileAccess.Read);
                fsin1.Position = 0;
                byte[] byteData1 = new byte[fsin1.Length];
                fsin1.Read(byteData1, 0, (Int32)fsin1.Length);
                fsin1.Close();
                dre["ActionData"] = byteData1;
            }
            catch
            {
                dre["ActionData"] = System.DBNull.Value;
            }
            // Each sound is optional: DBNull is written first and replaced only when the file
            // exists and reads cleanly.
            dre["IndSoundData"] = System.DBNull.Value;
            string soundPath = SoundManager.soundFilePath + @"\" + "Character_" +
                characterID.ToString() + @"\Sound\" + actionID.ToString() + ".wav";
            if (System.IO.File.Exists(soundPath))
            {
                try
                {
                    System.IO.FileStream fsin1 = new System.IO.FileStream(soundPath, FileMode.Open, FileAccess.Read);
                    byte[] byteData1 = new byte[fsin1.Length];
                    fsin1.Read(byteData1, 0, (Int32)fsin1.Length);
                    fsin1.Close();
                    dre["IndSoundData"] = byteData1;
                }
                catch
                {
                }
            }

            dre["BGSoundData"] = System.DBNull.Value;
            // The background sound sits beside the action sound, with a "_BG" suffix.
            soundPath = SoundManager.soundFilePath + @"\" + "Character_" +
                characterID.ToString() + @"\Sound\" + actionID.ToString() + "_BG.wav";
            if (System.IO.File.Exists(soundPath))
            {
                try
                {
                    System.IO.FileStream fsin1 = new System.IO.FileStream(soundPath, FileMode.Open, FileAccess.Read);
                    byte[] byteData1 = new byte[fsin1.Length];
                    fsin1.Read(byteData1, 0, (Int32)fsin1.Length);
                    fsin1.Close();
                    dre["BGSoundData"] = byteData1;
                }
                catch
                {
                }
            }

            // The row is added only after all columns are filled.
            dtAction.Rows.Add(dre);
        }

        /// <summary>
        /// Turns the animation export tree into a flat list of ExportingAnimationInfo. It reads
        /// three levels (type, group, animation) under each lead root.
        /// </summary>
        private ArrayList ConstructExportingAnimationInfo()
        {
            ArrayList exportingAnimationInfos = new ArrayList();
            foreach (TreeNode root in this.treeViewAnimationListExport.Nodes)
            {
                int characterID;
                string characterGuid;
                GetCharacterIDFromAnimationRootNode(root, out characterID, out characterGuid);

                // A lead node whose names match no character returns -1, and its animations are
                // skipped.
                if (characterID != -1)
                {
                    foreach (TreeNode animationType in root.Nodes)
                    {
                        foreach (TreeNode animationGroup in animationType.Nodes)
                        {
                            foreach (TreeNode animationNode in animationGroup.Nodes)
                            {
                                ExportingAnimationInfo eai = new ExportingAnimationInfo();
                                eai.characterID = characterID;
                                eai.characterGuid = characterGuid;
                                eai.typeName = animationType.Text;
                                // The third level below the lead node must be an AnimationNode;
                                // its actionID and isIntrinsic go into the info.
                                eai.actionID = ((AnimationNode)animationNode).actionID;
                                eai.isIntrinsic = ((AnimationNode)animationNode).isIntrinsic;
                                exportingAnimationInfos.Add(eai);
                            }
                        }
                    }
                }
            }
            return exportingAnimationInfos;
        }

        /// <summary>
        /// Parses a lead node's text and looks the character up in dsCharacterList. Characters
        /// before the first '&lt;' form the studio, then each following '&lt;' starts the next
        /// name, and '&gt;' is dropped. "S&lt;&gt;P&lt;&gt;G&lt;&gt;Hero" gives t="S", names "P",
        /// "G", "Hero".
        /// </summary>
        private void GetCharacterIDFromAnimationRootNode(TreeNode rootNode, out int characterID, out string characterGuid)
        {
            String[] names = new String[] { String.Empty, String.Empty, String.Empty };

            String t = String.Empty;
            bool isStarted1 = false;
            bool isClosed1 = false;
            bool isClosed2 = false;
            for (int i = 0; i < rootNode.Text.Length; i++)
            {
                char c = rootNode.Text[i];
                if (!isStarted1)
                {
                    if (c == '<')
                    {
                        isStarted1 = true;
                    }
                    else
                    {
                        if (c != '>')
                        {
                            t = t + c;
                        }
                    }
                }

                else if (!isClosed1)
                {
                    if (c == '<')
                    {
                        isClosed1 = true;
                    }
                    else
                    {
                        if (c != '>')
                        {
                            names[0] = names[0] + c;
                        }
                    }
                }

                else if (!isClosed2)
                {
                    if (c == '<')
                    {
                        isClosed2 = true;
                    }
                    else
                    {
                        if (c != '>')
                        {
                            names[1] = names[1] + c;
                        }
                    }
                }

                else
                {
                    // Everything after the third '<' belongs to the character name.
                    if (c != '>')
                    {
                        names[2] = names[2] + c;
                    }
                }
            }

            // Defaults returned when no row matches all four names.
            characterID = -1;
            characterGuid = null;
            foreach (DataRow dr in this.dsCharacterList.Tables["CharacterTable"].Rows)
            {
                if ((String)dr["StudioName"] == t &&
                    (String)dr["ProjectName"] == names[0] &&
                    (String)dr["GroupName"] == names[1] &&
                    (String)dr["Name"] == names[2])
                {
                    characterID = (Int32)dr["ID"];
                    characterGuid = (string)dr["GUID"];
                    break;
                }
            }
        }
        #endregion

        #region Animation Play Set Exporting Start
        /// <summary>
        /// Fills PlaySetTable and its character and animation detail tables for the chosen sets.
        /// Returns the number of PlaySetTable rows actually added.
        /// </summary>
        private int GetAnimationPlaySetExportingData(DataSet dsExport, ArrayList exportingAnimationPlaySetInfos)
        {
            DataSet dsAnimationPlay = CharacterAnimationPlayStorer.GetAnimationPlayBaseDataSet();
            // Unlike the character export, the stored set row already holds StudioGuid, so
            // StudioName is added along with the project and group GUIDs.
            DataTable tblSet = dsAnimationPlay.Tables["PlaySetTable"].Clone();
            tblSet.Columns.Add(new DataColumn("StudioName", System.Type.GetType("System.String")));
            tblSet.Columns.Add(new DataColumn("ProjectGuid", System.Type.GetType("System.String")));
            tblSet.Columns.Add(new DataColumn("GroupGuid", System.Type.GetType("System.String")));

            dsExport.Tables.Add(tblSet);
       
            
            DataSet dsAnimationPlaySetDetailTemp = CharacterAnimationPlayStorer.CreateAnimationPlayDataSet(-1);
            DataTable tblCInfo = dsAnimationPlaySetDetailTemp.Tables["CharacterInfoTable"];
            DataTable tblAInfo = dsAnimationPlaySetDetailTemp.Tables["AnimationInfoTable"];
            dsAnimationPlaySetDetailTemp.Tables.Remove(tblCInfo);
            dsAnimationPlaySetDetailTemp.Tables.Remove(tblAInfo);
            // SetID links each detail row to its play set in the output.
            tblCInfo.Columns.Add(new DataColumn("SetID", System.Type.GetType("System.Int32")));
            tblAInfo.Columns.Add(new DataColumn("SetID", System.Type.GetType("System.Int32")));
            dsExport.Tables.Add(tblCInfo);
            dsExport.Tables.Add(tblAInfo);

            //Exporting PlaySet Table
            foreach (ExportingAnimationPlaySetInfo eaps in exportingAnimationPlaySetInfos)
            {
                try
                {
                    foreach (DataRow dr in dsAnimationPlay.Tables["PlaySetTable"].Rows)
                    {
                        // The studio name comes from dsCharacterList's StudioTable. Project and
                        // group GUIDs are matched by name within the studio GUID in the play data
                        // set, and the row is added only when all three are found.
                        if ((int)dr["SetID"] == eaps.playSetID)
                        {
                            DataRow drPS = dsExport.Tables["PlaySetTable"].NewRow();
                            My3DUtil.CopyDataRowContents(drPS, dr);
                            drPS["IsIntrinsic"] = eaps.isIntrinsic;
                            bool guidOfStudioFound = false;
                            foreach (DataRow drS in this.dsCharacterList.Tables["StudioTable"].Rows)
                            {
                                if ((string)drS["GUID"] == (string)dr["StudioGuid"])
                                {
                                    drPS["StudioName"] = drS["Name"];
                                    guidOfStudioFound = true;
                                    break;
                                }
                            }
                            if (guidOfStudioFound)
                            {
                                bool guidOfProjectFound = false;
                                foreach (DataRow drP in dsAnimationPlay.Tables["ProjectTable"].Rows)
                                {
                                    if ((string)drP["Name"] == (string)dr["ProjectName"] &&
                                        (string)drP["StudioGuid"] == (string)dr["StudioGuid"])
                                    {
                                        drPS["ProjectGuid"] = drP["GUID"];
                                        guidOfProjectFound = true;
                                        break;
                                    }
                                }
                                if (guidOfProjectFound)
                                {
                                    bool guidOfGroupFound = false;
                                    foreach (DataRow drG in dsAnimationPlay.Tables["GroupTable"].Rows)
                                    {
                                        if ((string)drG["Name"] == (string)dr["GroupName"] &&
                                            (string)drG["ProjectName"] == (string)dr["ProjectName"] &&
                                            (string)drG["StudioGuid"] == (string)dr["StudioGuid"])
                                        {
                                            drPS["GroupGuid"] = drG["GUID"];
                                            guidOfGroupFound = true;
                                            break;
                                        }
                                    }
                                    if (guidOfGroupFound)
                                    {
                                        dsExport.Tables["PlaySetTable"].Rows.Add(drPS);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    //CharacterAnimationPlaySet Info
                    DataSet dsPlaySetDetail = CharacterAnimationPlayStorer.GetAnimationPlayDataSet(eaps.playSetID);
                    foreach(DataRow drInfo in dsPlaySetDetail.Tables["CharacterInfoTable"].Rows)
                    {
                        DataRow newInfoRow = tblCInfo.NewRow();
                        tblCInfo.Rows.Add(newInfoRow);
                        My3DUtil.CopyDataRowContents(newInfoRow, drInfo);
                        newInfoRow["SetID"] = eaps.playSetID;
                    }

                    foreach (DataRow drInfo in dsPlaySetDetail.Tables["AnimationInfoTable"].Rows)
                    {
                        DataRow newInfoRow = tblAInfo.NewRow();
                        tblAInfo.Rows.Add(newInfoRow);
                        My3DUtil.CopyDataRowContents(newInfoRow, drInfo);
                        newInfoRow["SetID"] = eaps.playSetID;
                    }

                }
                catch (System.Exception)
                {
                    throw new System.Exception();
                }
            }

            return dsExport.Tables["PlaySetTable"].Rows.Count;
        }

        /// <summary>
        /// Reads the play set export tree as exactly four levels. Each fourth-level node gives a
        /// set ID and its override flag.
        /// </summary>
        private ArrayList ConstructExportingAnimationPlaySetInfo()
        {
            ArrayList exportingAnimationPlaySetInfos = new ArrayList();
            foreach (AnimationPlayTreeNode studioNode in this.treeViewPlaySetExport.Nodes)
            {
                foreach (AnimationPlayTreeNode projectNode in studioNode.Nodes)
                {
                    foreach (AnimationPlayTreeNode groupNode in projectNode.Nodes)
                    {
                        foreach (AnimationPlayTreeNode playSetNode in groupNode.Nodes)
                        {
                            ExportingAnimationPlaySetInfo eaps = new ExportingAnimationPlaySetInfo();
                            eaps.playSetID = playSetNode.setID;
                            eaps.isIntrinsic = playSetNode.isIntrinsic;
                            exportingAnimationPlaySetInfos.Add(eaps);
                        }
                    }
                }
            }
            return exportingAnimationPlaySetInfos;
        }
        #endregion

        #region Menu and Form Closing Key
        /// <summary>
        /// Properties for the export copy. The individual data set returned by reference is not
        /// kept.
        /// </summary>
        private void menuItemCharacterExportProperty_Click(object sender, System.EventArgs e)
        {
            TreeView tv = this.treeViewCharacterExport;
            if (tv.SelectedNode != null)
            {
                TVCNodeAttribute tvcn = (TVCNodeAttribute)tv.SelectedNode;
                DataSet dsCharacterIndividual = null;
                AnimationStorer.ShowCharacterFileInfo(tvcn, this.graphicWindow, false, ref dsCharacterIndividual);
                dsCharacterIndividual = null;
            }
        }

        /// <summary>
        /// Same dialog for the node in the source tree.
        /// </summary>
        private void menuItemCharacterPropertyOriginal_Click(object sender, EventArgs e)
        {
            TreeView tv = this.treeViewCharacter;
            if (tv.SelectedNode != null)
            {
                TVCNodeAttribute tvcn = (TVCNodeAttribute)tv.SelectedNode;
                DataSet dsCharacterIndividual = null;
                AnimationStorer.ShowCharacterFileInfo(tvcn, this.graphicWindow, false, ref dsCharacterIndividual);
                dsCharacterIndividual = null;
            }
        }

        private void mnuEnableCopyrightProtection_Click(object sender, EventArgs e)
        {
            this.ChangeMeshProtectionStatus(3, true, false);
        }

        private void mnuEnableShareProtection_Click(object sender, EventArgs e)
        {
            this.ChangeMeshProtectionStatus(4, true, false);
        }

        private void mnuDisableCopyrightProtection_Click(object sender, EventArgs e)
        {
            this.ChangeMeshProtectionStatus(3, false, false);
        }

        private void mnuDisableShareProtection_Click(object sender, EventArgs e)
        {
            this.ChangeMeshProtectionStatus(4, false, false);
        }

        /// <summary>
        /// Passing true as the last argument writes the value even when the node's original flag is
        /// set.
        /// </summary>
        private void mnuDisableCopyrightProtectionUnconditionally_Click(object sender, EventArgs e)
        {
            this.ChangeMeshProtectionStatus(3, false, true);
        }

        private void mnuDisableShareProtectionUnconditionally_Click(object sender, EventArgs e)
        {
            this.ChangeMeshProtectionStatus(4, false, true);
        }

        private void mnuSetMeshCopyRightProtection_Click(object sender, EventArgs e)
        {
            this.ChangeMeshProtectionStatus(0, true, false);
        }

        private void mnuSetMeshShareProtection_Click(object sender, EventArgs e)
        {
            this.ChangeMeshProtectionStatus(1, true, false);
        }

        private void mnuSetMeshOverrideProtection_Click(object sender, EventArgs e)
        {
            this.ChangeMeshProtectionStatus(2, true, false);
        }

        private void mnuClearMeshCopyRightProtection_Click(object sender, EventArgs e)
        {
            this.ChangeMeshProtectionStatus(0, false, false);
        }

        private void mnuClearMeshShareProtection_Click(object sender, EventArgs e)
        {
            this.ChangeMeshProtectionStatus(1, false, false);
        }

        private void mnuClearMeshOverrideProtection_Click(object sender, EventArgs e)
        {
            this.ChangeMeshProtectionStatus(2, false, false);
        }

        private void mnuClearMeshCopyRightProtectionUncondition_Click(object sender, EventArgs e)
        {
            this.ChangeMeshProtectionStatus(0, false, true);
        }

        private void mnuClearMeshShareProtectionUncondition_Click(object sender, EventArgs e)
        {
            this.ChangeMeshProtectionStatus(1, false, true);
        }

        private void mnuClearMeshOverrideProtectionUncondition_Click(object sender, EventArgs e)
        {
            this.ChangeMeshProtectionStatus(2, false, true);
        }

        private void mnuSetPlaySetOverrideProtection_Click(object sender, EventArgs e)
        {
            this.ChangePlaySetProtectionStatus(true, false);
        }

        private void mnuClearPlaySetOverrideProtection_Click(object sender, EventArgs e)
        {
            this.ChangePlaySetProtectionStatus(false, false);
        }

        private void mnuClearPlaySetOverrideProtectionUncondition_Click(object sender, EventArgs e)
        {
            this.ChangePlaySetProtectionStatus(false, true);
        }

        /// <summary>
        /// A lead root has no parent, so its character ID is parsed from its text. For deeper nodes
        /// the ID stays -1.
        /// </summary>
        private void menuItemAnimationExportProperty_Click(object sender, EventArgs e)
        {
            TreeView tv = this.treeViewAnimationListExport;
            if (tv.SelectedNode != null)
            {
                int characterID = -1;
                if (tv.SelectedNode.Parent == null)//RootNode
                {
                    string characterGuid;
                    this.GetCharacterIDFromAnimationRootNode(tv.SelectedNode, out characterID, out characterGuid);
                }
                DataSet dsCharacterIndividual = null;
                AnimationStorer.ShowAnimationFileInfo(tv.SelectedNode, characterID, this.graphicWindow, false, ref this.dsEngage, ref dsCharacterIndividual);
            }
        }

        /// <summary>
        /// In the source list the ID is always -1.
        /// </summary>
        private void menuItemAnimationProperty_Click(object sender, EventArgs e)
        {
            TreeView tv = this.treeViewAnimationList;
            if (tv.SelectedNode != null)
            {
                int characterID = -1;
                DataSet dsCharacterIndividual = null;
                AnimationStorer.ShowAnimationFileInfo(tv.SelectedNode, characterID, this.graphicWindow, false, ref this.dsEngage, ref dsCharacterIndividual);
            }
        }

        private void mnuSetAnimationOverrideProtection_Click(object sender, EventArgs e)
        {
            this.ChangeAnimationProtectionStatus(true, false);
        }

        private void mnuClearAnimationOverrideProtection_Click(object sender, EventArgs e)
        {
            this.ChangeAnimationProtectionStatus(false, false);
        }

        private void mnuClearAnimationOverrideProtectionUncondition_Click(object sender, EventArgs e)
        {
            this.ChangeAnimationProtectionStatus(false, true);
        }

        /// <summary>
        /// Applies the change to every mesh node below the selected export node, at whatever level
        /// it sits, then refreshes the fonts.
        /// </summary>
        private void ChangeMeshProtectionStatus(int attribute, bool valueIn, bool changeUnconditionally)
        {
            if (this.treeViewCharacterExport.SelectedNode != null)
            {
                TVCNodeAttribute tn = (TVCNodeAttribute)this.treeViewCharacterExport.SelectedNode;
                if (tn.isRootNode)
                {
                    foreach (TVCNodeAttribute tvcTypeNode in tn.Nodes)
                    {
                        foreach (TVCNodeAttribute tvcGroupNode in tvcTypeNode.Nodes)
                        {
                            foreach (TVCNodeAttribute tvcCharacterNode in tvcGroupNode.Nodes)
                            {
                                foreach (TVCNodeAttribute tvcMeshNode in tvcCharacterNode.Nodes)
                                {
                                    ChangeMeshProtectionStatus(tvcMeshNode, attribute, valueIn, changeUnconditionally);
                                }
                            }
                        }
                    }
                }
                else if (tn.isTypeNode)
                {
                    foreach (TVCNodeAttribute tvcGroupNode in tn.Nodes)
                    {
                        foreach (TVCNodeAttribute tvcCharacterNode in tvcGroupNode.Nodes)
                        {
                            foreach (TVCNodeAttribute tvcMeshNode in tvcCharacterNode.Nodes)
                            {
                                ChangeMeshProtectionStatus(tvcMeshNode, attribute, valueIn, changeUnconditionally);
                            }
                        }
                    }
                }
                else if (tn.isGroupNode)
                {
                    foreach (TVCNodeAttribute tvcCharacterNode in tn.Nodes)
                    {
                        foreach (TVCNodeAttribute tvcMeshNode in tvcCharacterNode.Nodes)
                        {
                            ChangeMeshProtectionStatus(tvcMeshNode, attribute, valueIn, changeUnconditionally);
                        }
                    }
                }
                else if (tn.isCharacterNode)
                {
                    foreach (TVCNodeAttribute tvcMeshNode in tn.Nodes)
                    {
                        ChangeMeshProtectionStatus(tvcMeshNode, attribute, valueIn, changeUnconditionally);
                    }
                }
                else if (tn.isMeshNode)
                {
                    ChangeMeshProtectionStatus(tn, attribute, valueIn, changeUnconditionally);
                }
            }
            SetMeshNodeFontColor();
        }

        private void ChangeMeshProtectionStatus(TreeNode meshNode, int attribute, bool valueIn, bool changeUnconditionally)
        {
            TVCNodeAttribute tn = (TVCNodeAttribute)meshNode;
            switch (attribute)
            {
                case 0:
                    if (changeUnconditionally)
                    {
                        tn.copyRightProtected = valueIn;
                    }
                    else
                    {
                        if (!tn.copyRightProtectedOriginal)
                        {
                            tn.copyRightProtected = valueIn;
                        }
                        else
                        {
                            tn.copyRightProtected = true;
                        }
                    }
                    break;
                case 1:
                    if (changeUnconditionally)
                    {
                       tn.shareProtected = valueIn;
                    }
                    else
                    {
                        if (!tn.shareProtectedOriginal)
                        {
                            tn.shareProtected = valueIn;
                        }
                        else
                        {
                            tn.shareProtected = true;
                        }
                    }
                    break;
                case 2:
                    if (changeUnconditionally)
                    {
                        tn.isIntrinsic = valueIn;
                    }
                    else
                    {
                        if (!tn.isIntrinsicOriginal)
                        {
                            tn.isIntrinsic = valueIn;
                        }
                        else
                        {
                            tn.isIntrinsic = true;
                        }
                    }
                    break;
                case 3:
                    if (changeUnconditionally)
                    {
                       tn.copyRightProtectionEnabled = valueIn;
                    }
                    else
                    {
                        if (!tn.copyRightProtectionEnabledOriginal)
                        {
                            tn.copyRightProtectionEnabled = valueIn;
                        }
                        else
                        {
                            tn.copyRightProtectionEnabled = true;
                        }
                    }
                    break;
                case 4:
                    if (changeUnconditionally)
                    {
                        tn.shareProtectionEnabled = valueIn;
                    }
                    else
                    {
                        if (!tn.shareProtectionEnabledOriginal)
                        {
                            tn.shareProtectionEnabled = valueIn;
                        }
                        else
                        {
                            tn.shareProtectionEnabled = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Same per-level walk for play sets, ending at set nodes, with the same original-flag
        /// rule.
        /// </summary>
        private void ChangePlaySetProtectionStatus(bool valueIn, bool changeUnconditionally)
        {
            TreeView tv = this.treeViewPlaySetExport;
            if (tv.SelectedNode != null)
            {
                AnimationPlayTreeNode tn = (AnimationPlayTreeNode)tv.SelectedNode;
                if (tn.isStudioNode)
                {
                    foreach (AnimationPlayTreeNode tvcProjectNode in tn.Nodes)
                    {
                        foreach (AnimationPlayTreeNode tvcGroupNode in tvcProjectNode.Nodes)
                        {
                            foreach (AnimationPlayTreeNode tvcSetNode in tvcGroupNode.Nodes)
                            {
                                this.ChangePlaySetProtectionStatus(tvcSetNode, valueIn, changeUnconditionally);
                            }
                        }
                    }
                }
                else if (tn.isProjectNode)
                {
                    foreach (AnimationPlayTreeNode tvcGroupNode in tn.Nodes)
                    {
                        foreach (AnimationPlayTreeNode tvcSetNode in tvcGroupNode.Nodes)
                        {
                            this.ChangePlaySetProtectionStatus(tvcSetNode, valueIn, changeUnconditionally);
                        }
                    }
                }
                else if (tn.isGroupNode)
                {
                    foreach (AnimationPlayTreeNode tvcSetNode in tn.Nodes)
                    {
                        this.ChangePlaySetProtectionStatus(tvcSetNode, valueIn, changeUnconditionally);
                    }
                }
                else if (tn.isSetNode)
                {
                    this.ChangePlaySetProtectionStatus(tn, valueIn, changeUnconditionally);
                }
            }
            SetPlaySetNodeFontColor();
        }

        /// <summary>
        /// An originally override-protected set stays protected unless the change is unconditional.
        /// </summary>
        private void ChangePlaySetProtectionStatus(TreeNode treeNode, bool valueIn, bool changeUnconditionally)
        {
            AnimationPlayTreeNode tn = (AnimationPlayTreeNode)treeNode;
            if (changeUnconditionally)
            {
                tn.isIntrinsic = valueIn;
            }
            else
            {
                if (!tn.isIntrinsicOriginal)
                {
                    tn.isIntrinsic = valueIn;
                }
                else
                {
                    tn.isIntrinsic = true;
                }
            }
        }

        /// <summary>
        /// Lead roots are plain TreeNodes, so any node that is not an AnimationNode is treated as a
        /// lead and walked three levels down to the animations.
        /// </summary>
        private void ChangeAnimationProtectionStatus(bool valueIn, bool changeUnconditionally)
        {
            TreeView tv = this.treeViewAnimationListExport;
            if (tv.SelectedNode != null)
            {
                if (tv.SelectedNode is AnimationNode)
                {
                    AnimationNode tn = (AnimationNode)tv.SelectedNode;
                    if (tn.isTypeNode)
                    {
                        foreach (AnimationNode tvcGroupNode in tn.Nodes)
                        {
                            foreach (AnimationNode tvaAnimationNode in tvcGroupNode.Nodes)
                            {
                                ChangeAnimationProtectionStatus(tvaAnimationNode, valueIn, changeUnconditionally);
                            }
                        }
                    }
                    else if (tn.isGroupNode)
                    {
                        foreach (AnimationNode tvaAnimationNode in tn.Nodes)
                        {
                            this.ChangeAnimationProtectionStatus(tvaAnimationNode, valueIn, changeUnconditionally);
                        }
                    }
                    else if (tn.isAnimationNode)
                    {
                        this.ChangeAnimationProtectionStatus(tn, valueIn, changeUnconditionally);
                    }
                }
                else //CharacterNode
                {
                    foreach (TreeNode animationTypeNode in tv.SelectedNode.Nodes)
                    {
                        foreach (TreeNode groupNode in animationTypeNode.Nodes)
                        {
                            foreach (TreeNode animationNode in groupNode.Nodes)
                            {
                                ChangeAnimationProtectionStatus(animationNode, valueIn, changeUnconditionally);
                            }
                        }
                    }
                }
            }
            SetAnimationNodeFontColor();
        }

        /// <summary>
        /// Same original-flag rule as the mesh and play set versions.
        /// </summary>
        private void ChangeAnimationProtectionStatus(TreeNode treeNode, bool valueIn, bool changeUnconditionally)
        {
            AnimationNode tn = (AnimationNode)treeNode;
            if (changeUnconditionally)
            {
                tn.isIntrinsic = valueIn;
            }
            else
            {
                if (!tn.isIntrinsicOriginal)
                {
                    tn.isIntrinsic = valueIn;
                }
                else
                {
                    tn.isIntrinsic = true;
                }
            }
        }

        /// <summary>
        /// The four levels here are the lead node, animation type, group and animation, as built by
        /// AddExportingAnimation.
        /// </summary>
        private void SetAnimationNodeFontColor()
        {
            foreach (TreeNode studioNode in this.treeViewAnimationListExport.Nodes)
            {
                foreach (TreeNode projectNode in studioNode.Nodes)
                {
                    foreach (TreeNode groupNode in projectNode.Nodes)
                    {
                        foreach (TreeNode animationNode in groupNode.Nodes)
                        {
                            AnimationNode tn = (AnimationNode)animationNode;
                            BaseExplorerOperation.SetTreeNodeFont(tn, tn.NodeFont, tn.isIntrinsic);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Override-protected sets are shown in italics. A cleared flag sets NodeFont to null so
        /// the node uses the tree's font.
        /// </summary>
        private void SetPlaySetNodeFontColor()
        {
            foreach (TreeNode studioNode in this.treeViewPlaySetExport.Nodes)
            {
                foreach (TreeNode projectNode in studioNode.Nodes)
                {
                    foreach (TreeNode groupNode in projectNode.Nodes)
                    {
                        foreach (TreeNode setNode in groupNode.Nodes)
                        {
                            AnimationPlayTreeNode tn = (AnimationPlayTreeNode)setNode;
                            if (tn.isIntrinsic)
                            {
                                // Falls back to the tree font when the node has none of its own.
                                Font font = (tn.NodeFont != null) ? tn.NodeFont : tn.TreeView.Font;
                                tn.NodeFont = new Font(font.FontFamily.Name, (float)font.SizeInPoints, FontStyle.Italic);
                            }
                            else
                            {
                                tn.NodeFont = null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both character and mesh nodes are restyled from their own isIntrinsic flags.
        /// </summary>
        private void SetMeshNodeFontColor()
        {
            foreach (TreeNode studioNode in this.treeViewCharacterExport.Nodes)
            {
                foreach (TreeNode projectNode in studioNode.Nodes)
                {
                    foreach (TreeNode groupNode in projectNode.Nodes)
                    {
                        foreach (TreeNode characterNode in groupNode.Nodes)
                        {
                            BaseExplorerOperation.SetTreeNodeFont(characterNode, characterNode.NodeFont, ((TVCNodeAttribute)characterNode).isIntrinsic);
                            foreach (TreeNode meshNode in characterNode.Nodes)
                            {
                                BaseExplorerOperation.SetTreeNodeFont(meshNode, meshNode.NodeFont, ((TVCNodeAttribute)meshNode).isIntrinsic);
                            }
                        }
                    }
                }
            }
        }

        private void mnuExportSelectedItems_Click(object sender, EventArgs e)
        {
            this.ExportSelectedItems();
        }

        private void mnuExportUnlockList_Click(object sender, EventArgs e)
        {
            this.ExportUnlockList();
        }

        private void mnuClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Replaces all export selections with everything in the source trees, then exports.
        /// Cancelling the prompt leaves the export trees unchanged.
        /// </summary>
        private void menuCreateBackUpFile_Click(object sender, EventArgs e)
        {
            this.CanRenderAllTime = true;
            if (MessageBox.Show("The current selections will be lost. Are you sure you want to export all items", "Exporting",
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.CanRenderAllTime = false;

                this.Cursor = Cursors.WaitCursor;
                // The export trees are hidden while they are rebuilt and are shown again on every
                // path.
                this.treeViewCharacterExport.Visible = false;
                this.treeViewPlaySetExport.Visible = false;
                try
                {

                    this.treeViewAnimationListExport.Nodes.Clear();
                    this.treeViewCharacterExport.Nodes.Clear();
                    this.treeViewPlaySetExport.Nodes.Clear();
                    // Copies every root with its subtree, including the mesh nodes generated at
                    // load.
                    this.TransferTreeNode(this.treeViewCharacter, this.treeViewCharacterExport, null, false);
                    this.TransferTreeNode(this.treeViewPlaySet, this.treeViewPlaySetExport, null, false);
                    // Fills the animation export tree for every copied character. This also clears
                    // treeViewCharacter's selection and the animation list.
                    this.btnExportAllAnis_Click(null, null);
                    this.treeViewCharacterExport.Visible = true;
                    this.treeViewPlaySetExport.Visible = true;

                    this.ExportSelectedItems();
                    this.Cursor = Cursors.Default;
                }
                catch
                {
                    // Any exception from the rebuild is reported with this message. Failures
                    // inside Export are caught and reported there.
                    MessageBox.Show("Failed to export. Possibly the exporting file is too big. Please try manually.", "Exporting",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Cursor = Cursors.Default;
                }
            }
            this.CanRenderAllTime = false;
            this.treeViewCharacterExport.Visible = true;
            this.treeViewPlaySetExport.Visible = true;
 
        }

        /// <summary>
        /// Clears only the three export trees; the source trees and saved selections are left as
        /// they are.
        /// </summary>
        private void menuClear_Click(object sender, EventArgs e)
        {
            this.treeViewCharacterExport.Nodes.Clear();
            this.treeViewPlaySetExport.Nodes.Clear();
            this.treeViewAnimationListExport.Nodes.Clear();
        }
        #endregion


    }
}
