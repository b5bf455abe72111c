/*
 * Keeps the state of a form that shows three tree views (characters, animations and engaged
 * animations) and records which node the user picked in the character tree. The static string
 * fields hold the text of each level of a selected path, and they outlive any single form
 * instance. SaveCharacterTreeViewSelectedNodePath fills five such values through ref parameters,
 * walking from the selected node up to the root. Instance fields hold the selected IDs, the
 * datasets, and, for each tree, the drag-drop and click-timing values. The two-argument
 * constructor attaches the character image list and creates the animation copy buffer, and Dispose
 * releases the designer container before the base form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using SlimDX;

using LanlaNor.FileManager;



using System.Media;



namespace LanlaNor.AnimationDesign
{
	public partial class AnimationExplorer : FrontOperationForm
	{
        #region Save character tree path
        /// <summary>
        /// These five static fields line up with the five ref parameters of
        /// SaveCharacterTreeViewSelectedNodePath, root down to mesh. Being static, they are shared
        /// by every AnimationExplorer and outlive the form that set them.
        /// </summary>
        public static string characterRootNodeTextSave;
        public static string characterTypeNodeTextSave;
        public static string characterGroupNodeTextSave;
        public static string characterNodeTextSave;
        public static string characterMeshNodeTextSave;

        /// <summary>
        /// The animation path keeps only three levels: type, group and animation. It has no root or
        /// mesh level, unlike the character path above.
        /// </summary>
        public static string animationTypeNodeTextSave;
        public static string animationGroupNodeTextSave;
        public static string animationNodeTextSave;

        /// <summary>
        /// These are private static and start as null, so until something assigns them no
        /// engaged-animation path is remembered.
        /// </summary>
        static string engageAnimationTypeNodeTextSave = null;
        static string engageAnimationGroupNodeTextSave = null;
        static string engageAnimationNodeTextSave = null;
        /// <summary>
        /// Writes the text of the selected node into the matching ref slot and the text of each
        /// ancestor into the slots above it, nulling every slot below. For example, if a group node
        /// is selected, root, type and group get text while character and mesh become null. With no
        /// selection, all five slots become null. The flags are tested in the order root, type,
        /// group, character, mesh, and the first true one decides the result. If a selected node
        /// has none of the flags set, no slot is assigned and the caller's values stay as they
        /// were.
        /// </summary>
        public static void SaveCharacterTreeViewSelectedNodePath(TreeView tv, ref string rootText, ref string typeText,  ref string groupText,  ref string characterText, ref string meshText)
        {
            if (tv.SelectedNode != null)
            {
                // This explicit cast throws InvalidCastException if the tree holds plain TreeNode
                // objects, so every node in this tree must be a TVCNodeAttribute.
                BaseExplorerOperation.TVCNodeAttribute nodeAttri = (BaseExplorerOperation.TVCNodeAttribute)tv.SelectedNode;
                // A root node has no ancestors, so only rootText is filled. The early return keeps
                // the later flag tests from overwriting the result if more than one flag were
                // true.
                if (nodeAttri.isRootNode)
                {
                    rootText = nodeAttri.Text;
                    typeText = null;
                    groupText = null;
                    characterText = null;
                    meshText = null;
                    return;
                }
                if (nodeAttri.isTypeNode)
                {
                    // Reads the rootNode reference, so every type node must have it set, or a
                    // NullReferenceException follows.
                    rootText = nodeAttri.rootNode.Text;
                    typeText = nodeAttri.Text;
                    groupText = null;
                    characterText = null;
                    meshText = null;
                    return;
                }
                if (nodeAttri.isGroupNode)
                {
                    // A group node needs both its rootNode and typeNode references set. Each
                    // deeper level adds one more ancestor reference the node must carry.
                    rootText = nodeAttri.rootNode.Text;
                    typeText = nodeAttri.typeNode.Text;
                    groupText = nodeAttri.Text;
                    characterText = null;
                    meshText = null;
                    return;
                }
                if (nodeAttri.isCharacterNode)
                {
                    rootText = nodeAttri.rootNode.Text;
                    typeText = nodeAttri.typeNode.Text;
                    groupText = nodeAttri.groupNode.Text;
                    characterText = nodeAttri.Text;
                    meshText = null;
                    return;
                }
                // A mesh is the deepest level, so all five slots are filled. The character name
                // comes from the characterNode ancestor, not from the mesh itself.
                if (nodeAttri.isMeshNode)
                {
                    rootText = nodeAttri.rootNode.Text;
                    typeText = nodeAttri.typeNode.Text;
                    groupText = nodeAttri.groupNode.Text;
                    characterText = nodeAttri.characterNode.Text;
                    meshText = nodeAttri.Text;
                    return;
                }
            }
            else
            {
                // With nothing selected, the whole path is cleared, so a later restore has nothing
                // to look for.
                rootText = null;
                typeText = null;
                groupText = null;
                characterText = null;
                meshText = null;
            }
        }
        #endregion

        #region form control
        /// <summary>
        /// Starts as true, with no other assignment in this file.
        /// </summary>
        private bool disableEnageAniTreeView = true;    
        /// <summary>
        /// Starts at -1 before any action has been picked. The character and mesh IDs below use the
        /// same starting value.
        /// </summary>
        public int selectedActionID = -1;

        /// <summary>
        /// Both datasets start as null and are created lazily elsewhere, so code reading them must
        /// allow for null.
        /// </summary>
        private DataSet dsCharacterList = null;
        private DataSet dsEngage = null;

        /// <summary>
        /// The dataset and characterNodeOfcurrentCharacterDataSet are declared as a pair, and both
        /// start as null.
        /// </summary>
        private DataSet dsCharacterIndividual = null;
        private TreeNode characterNodeOfcurrentCharacterDataSet = null;
        
        public int selectedCharacterID = -1;
        public string selectedCharacterType = null;

        public int selectedMeshID = -1;
        /// <summary>
        /// Starts at 0f, the modifier value used before any mesh is selected.
        /// </summary>
        public float selectedMeshPaletteEntriesModifier = 0f;

        /// <summary>
        /// Read once when the instance's field initializers run. A later change to
        /// BaseAppForm.MouseBtnDoubleClickInterval does not reach a form that already exists.
        /// </summary>
        private int clickInterval = BaseAppForm.MouseBtnDoubleClickInterval;
        /// <summary>
        /// Defaults to Color.Blue for every new form instance.
        /// </summary>
        private Color intrinsicColor = Color.Blue;
        #endregion

        #region Save all mouse selected point

        /// <summary>
        /// Each tree (prefixes TVC, TVA and TVE) has its own remembered drag node and drag-over
        /// time. This way, a drag in one tree does not disturb the values of another. The times
        /// start at 0.0f and the nodes at null.
        /// </summary>
        TreeNode tvcDragDropNodeSave = null;
        TreeNode tvaDragDropNodeSave = null;
        TreeNode tveDragDropNodeSave = null;
        float TVCdragOverTimeSave = 0.0f;
        float TVAdragOverTimeSave = 0.0f;
        float TVEdragOverTimeSave = 0.0f;

        /// <summary>
        /// For each tree there is a saved node, two timestamps and a same-node flag. Both
        /// timestamps start at the instance's construction time (DateTime.Now), not at
        /// DateTime.MinValue. As a result, any interval measured against them before the first
        /// click counts from when the form was created.
        /// </summary>
        TreeNode characterNodeSaved = null;
        DateTime characterNodeSavedTime = DateTime.Now;
        DateTime characterNodeSavedTime2 = DateTime.Now;
        bool mouseDownOnSameNodeTVC = false;

        /// <summary>
        /// This is the same set of four values for the animation tree, kept apart from the
        /// character tree's set.
        /// </summary>
        TreeNode animationNodeSaved = null;
        DateTime animationNodeSavedTime = DateTime.Now;
        DateTime animationNodeSavedTime2 = DateTime.Now;
        bool mouseDownOnSameNodeTVA = false;

        /// <summary>
        /// This is the same set of four values for the engaged-animation tree.
        /// </summary>
        TreeNode engageAnimationNodeSaved = null;
        DateTime engageAnimationNodeSavedTime = DateTime.Now;
        DateTime engageAnimationNodeSavedTime2 = DateTime.Now;
        bool mouseDownOnSameNodeTVE = false;
        #endregion

        #region UI variables
        /// <summary>
        /// Starts as false, so the studio info setting begins turned off on every new form.
        /// </summary>
        private bool studioInfoSettingEnabled = false;           
        /// <summary>
        /// Stays null unless the two-argument constructor runs. An instance made with the
        /// parameterless constructor has no copy buffer.
        /// </summary>
        private AnimationCopyInfo animationCopyInfo = null;

        #region menuItems
        private System.Windows.Forms.MenuItem menuItemTVCSeparatorExportToXFile;
        private System.Windows.Forms.MenuItem menuItemTVCExportToXFile;
         
        private System.Windows.Forms.MenuItem mnuPolygon;
        private System.Windows.Forms.MenuItem mnuBox;
        private System.Windows.Forms.MenuItem mnuCylinder;
        private System.Windows.Forms.MenuItem mnuTorus;
        private System.Windows.Forms.MenuItem mnuSphere;
        private System.Windows.Forms.MenuItem mnuTeapot;
        private System.Windows.Forms.MenuItem mnuText;

        private System.Windows.Forms.MenuItem menuItemCreateShapeSeperator;
        private System.Windows.Forms.MenuItem menuItemCreateShape;

        private System.Windows.Forms.MenuItem menuItemmenuItemTVCCreateSkyDomeCharacter;
        private System.Windows.Forms.MenuItem menuItemTVCSeparatorSkyDome;
        private System.Windows.Forms.MenuItem menuItemTVCSeparatorStudioFolder;
        private System.Windows.Forms.MenuItem menuItemTVCNewStudioFolder;

        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.MenuItem menuItem11;
        private System.Windows.Forms.MenuItem menuItem15;

        private System.Windows.Forms.MenuItem menuItem17;
        private System.Windows.Forms.MenuItem menuItem19;

        private System.Windows.Forms.MenuItem menuItem22;
        private System.Windows.Forms.MenuItem menuItem24;
        private System.Windows.Forms.MenuItem menuItem25;

        private System.Windows.Forms.MenuItem menuItemTVCCreateSimpleTweenObject;
        private System.Windows.Forms.MenuItem menuItemTVCCreateAdvancedTweenObject;
        private System.Windows.Forms.MenuItem menuItemTVCCreateDummyObject;
        private System.Windows.Forms.MenuItem menuItemTVCCreateHallow;
        private System.Windows.Forms.MenuItem menuItemTVCCreateExplosionObject;
        private System.Windows.Forms.MenuItem menuItemTVCCreateFlameObject;
        private System.Windows.Forms.MenuItem menuItemTVCCreateSweepFlameObject;
        
        private System.Windows.Forms.MenuItem menuItem14;
        private System.Windows.Forms.MenuItem menuItemTVCCreateCameraObject;
        
        private System.Windows.Forms.MenuItem menuItem16;
        private System.Windows.Forms.MenuItem menuItemTVCCreateSimpleBladeObject;
        
        private System.Windows.Forms.MenuItem menuItemTVCSeparatorCopy;
        private System.Windows.Forms.MenuItem menuItemTVCCopy;
        private System.Windows.Forms.MenuItem menuItemTVCSeparatorRename;

        private System.Windows.Forms.MenuItem menuItemTVCSelect;
        private System.Windows.Forms.MenuItem menuItemTVASelect;
        private System.Windows.Forms.MenuItem menuItemTVESelect;

        private System.Windows.Forms.MenuItem menuItemTVESeperatorDelete;
        private System.Windows.Forms.MenuItem menuItemTVESeperatorRename;
        private System.Windows.Forms.MenuItem menuItemTVASeperatorRename;
        private System.Windows.Forms.MenuItem menuItemTVASeperatorDelete;

        private System.Windows.Forms.MenuItem menuItemTVCHideStudio;
        private System.Windows.Forms.MenuItem menuItemTVCSeperatorHideStudio;
        private System.Windows.Forms.MenuItem menuItemTVCViewHiddenStudio;
        private System.Windows.Forms.MenuItem menuItemTVCSeperatorViewHiddenStudio;        

        private System.Windows.Forms.MenuItem menuItemTVCSeperatorStudioInfo;
        private System.Windows.Forms.MenuItem menuItemTVCStudioInfo;

        private System.Windows.Forms.MenuItem mnuEnableStudioInfoSetting;
        private System.Windows.Forms.MenuItem menuItem3;
        
        private System.Windows.Forms.MenuItem menuItemTVCSeparatorImportSkinTerrain;
        private System.Windows.Forms.MenuItem menuItemTVCImportSkinTerrain;
        private System.Windows.Forms.MenuItem menuItemImportTerrainSkinFromImageFile;
        private System.Windows.Forms.MenuItem menuItemImportTerrainSkinFromMeshFile;

        private System.Windows.Forms.MenuItem menuItemTVCSeparatorImportSkinStandardCharacter;
        private System.Windows.Forms.MenuItem menuItemTVCImportSkinStandardCharacter;
        private System.Windows.Forms.MenuItem menuItemImportStandardCharacterSkinFromMesh;

        private System.Windows.Forms.MenuItem menuItemImportStandardCharacterSkinFromShape;
        private System.Windows.Forms.MenuItem mnuCreateStandardCharacterPlygonSkin;
        private System.Windows.Forms.MenuItem mnuCreateStandardCharacterBoxSkin;
        private System.Windows.Forms.MenuItem mnuCreateStandardCharacterCylinderSkin;
        private System.Windows.Forms.MenuItem mnuCreateStandardCharacterTorusSkin;
        private System.Windows.Forms.MenuItem mnuCreateStandardCharacterSphereSkin;
        private System.Windows.Forms.MenuItem mnuCreateStandardCharacterTeapotSkin;
        private System.Windows.Forms.MenuItem mnuCreateStandardCharacterTextSkin;

        private System.Windows.Forms.MenuItem menuItem8;
        private System.Windows.Forms.MenuItem menuItem9;
        private System.Windows.Forms.MenuItem menuItem10;
        private System.Windows.Forms.MenuItem menuItem12;
        private System.Windows.Forms.MenuItem menuItem18;
        private System.Windows.Forms.MenuItem menuItem20;
        private System.Windows.Forms.MenuItem menuItem21;

        private System.Windows.Forms.MenuItem mnuPolygonSimpleTween;
        private System.Windows.Forms.MenuItem mnuBoxSimpleTween;
        private System.Windows.Forms.MenuItem mnuCylinderSimpleTween;
        private System.Windows.Forms.MenuItem mnuTorusSimpleTween;
        private System.Windows.Forms.MenuItem mnuSphereSimpleTween;
        private System.Windows.Forms.MenuItem mnuTeapotSimpleTween;
        private System.Windows.Forms.MenuItem mnuTextSimpleTween;
        
        private System.Windows.Forms.MenuItem mnuPolygonAdvancedTween;
        private System.Windows.Forms.MenuItem mnuBoxAdvancedTween;
        private System.Windows.Forms.MenuItem mnuCylinderAdvancedTween;
        private System.Windows.Forms.MenuItem mnuTorusAdvancedTween;
        private System.Windows.Forms.MenuItem mnuSphereAdvancedTween;
        private System.Windows.Forms.MenuItem mnuTeapotAdvancedTween;
        private System.Windows.Forms.MenuItem mnuTextAdvancedTween;

        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Declared as a field of this class, while the character and engage context menus are
        /// declared further down with the other designer fields.
        /// </summary>
        private System.Windows.Forms.ContextMenu TVAnimationCntxtMn;
        private System.Windows.Forms.ImageList imageListEngagedAnimationList;

        private System.Windows.Forms.MenuItem menuItemTVCCreateTextureContainer;
        private System.Windows.Forms.MenuItem menuItem27;
        private System.Windows.Forms.MenuItem menuItem26;
        private System.Windows.Forms.MenuItem menuItemTVCCreateSoundContainer;

        private System.Windows.Forms.MenuItem mnuPlane;
        private System.Windows.Forms.MenuItem mnuPlaneSkin;

        private System.Windows.Forms.MenuItem menuItemPropertiesSeperatorCharacter;
        private System.Windows.Forms.MenuItem menuItemPropertiesCharacter;

        private System.Windows.Forms.MenuItem menuItemTVAProperySeperator;
        private System.Windows.Forms.MenuItem menuItemTVAPropery;

        private System.Windows.Forms.MenuItem menuItem28;
        private System.Windows.Forms.MenuItem menuItem29;
        private System.Windows.Forms.MenuItem mnuClose;
        private System.Windows.Forms.MenuItem mnuExport;
        private System.Windows.Forms.MenuItem menuItem2;


        private System.Windows.Forms.MenuItem menuItemTVCCreateSplineObject;
        private System.Windows.Forms.MenuItem menuItem13;
        private System.Windows.Forms.MenuItem menuItemTVCCreateLightObject;
        private System.Windows.Forms.MenuItem menuItemTVAExportSoundSeperator;
        private System.Windows.Forms.MenuItem menuItemTVAExportSound;
        private System.Windows.Forms.MenuItem menuItemTVAExportMorphSettingSeperator;
        private System.Windows.Forms.MenuItem menuItemTVAExportMorphSetting;
        private System.Windows.Forms.MenuItem menuItemTVCExportImageSeperator;
        private System.Windows.Forms.MenuItem menuItemTVCExportImage;
        private System.Windows.Forms.MenuItem menuItemTVCExportSoundSeperator;
        private System.Windows.Forms.MenuItem menuItemTVCExportSound;

        private System.Windows.Forms.MenuItem menuItem23;
        
        /// <summary>
        /// This group box holds the two text boxes and, with the lblVertices and lblFaces labels
        /// below, forms the vertex and face count display.
        /// </summary>
        private System.Windows.Forms.GroupBox gbxNumVertticesAndFaces;
                private System.Windows.Forms.TextBox txtVertices;
                private System.Windows.Forms.TextBox txtFaces;

        private System.Windows.Forms.MenuItem menuItemTVCImportCharacter_X;
        private System.Windows.Forms.MenuItem menuItemTVCImportCharacter_MD2;
        private System.Windows.Forms.Label lblFaces;
        private System.Windows.Forms.Label lblVertices;
        private System.Windows.Forms.MenuItem mnuCopyAnimation;
        private System.Windows.Forms.MenuItem mnuPasteAnimation;
        private System.Windows.Forms.MenuItem mnuCopyPasteSeperator;
        private System.Windows.Forms.MenuItem mnuNewAniGroupSeperator;
        private System.Windows.Forms.MenuItem mnuNewAniGroup;
        #endregion
               
        #endregion

        /// <summary>
        /// Runs only InitializeComponent and the implicit base constructor. It does not attach
        /// imageListCharacterList to the character tree and does not create animationCopyInfo.
        /// </summary>
        public AnimationExplorer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the graphic window and the parent form to FrontOperationForm before this class's
        /// own setup runs.
        /// </summary>
        public AnimationExplorer(AnimationDesignGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            // Must run before the next line, because treeViewCharacter has no initializer in this
            // class and would still be null, causing a NullReferenceException when its ImageList
            // is set.
            InitializeComponent();
            // Attaches the character image list to the character tree, which only this constructor
            // does.
            treeViewCharacter.ImageList = imageListCharacterList;
            // Creates a fresh copy buffer per form, so copied animation info is not shared between
            // explorer instances.
            animationCopyInfo = new AnimationCopyInfo();
        }

        #region Windows Form Designer generated code
                
        /// <summary>
        /// This is the only tree view declared public, so other classes can reach the character
        /// tree directly. The animation and engage trees stay private.
        /// </summary>
        public TreeView treeViewCharacter;
        private TreeView treeViewAnimationList;
        private Button btnSelectWithAnimation;
        private Label label1;
        private Label label2;
        private Button btnSelectEngagedAnimation;
        private Label label3;
        private TreeView treeViewEngageAnimationList;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private ContextMenu TVCharacterCntxtMn;
        private ContextMenu TVEngageCntxtMn;
        private MenuItem menuItemTVCRename;
        private MenuItem menuItemTVCDelete;
        private MenuItem menuItemTVARename;
        private MenuItem menuItemTVADelete;
        private MenuItem menuItemTVERename;
        private MenuItem menuItemTVEDelete;
        private Button btnSelectCharacter;
        private MainMenu mainMenu1;
        private MenuItem menuItemImport;
        private MenuItem menuItemImportAnimation;
        private MenuItem menuItemTVCNewFirstGroup;
        private MenuItem menuItemTVCNewSecondGroup;
        private MenuItem menuItemTVCImportCharacter;
        private MenuItem menuItemTVCImportSkin;
        private ImageList imageListAnimationList;
        private MenuItem menuItemTVCSeparatorDelete;
        private MenuItem menuItemTVCSeparatorFirstGroup;
        private MenuItem menuItemTVCSeparatorSecondGroup;
        private MenuItem menuItemTVCCreateBillBoard;
        private MenuItem menuItemTVCSeparatorImportCharacter;
        private MenuItem menuItemTVCSeparatorImportSkin;
        private MenuItem menuItemTVCSeparatorSkyBox;
        private MenuItem menuItemmenuItemTVCCreateSkyBoxCharacter;
        private MenuItem menuItemTVCSeparatorWater;
        private MenuItem menuItemTVCCreateWaterCharacter;
        private MenuItem menuItemTVCSeparatorFlag;
        private MenuItem menuItemTVCCreateFlagCharacter;
        private MenuItem menuItemTVCSeparatorTerrain;
        private MenuItem menuItemTVCCreateTerrainCharacter;
        private MenuItem menuItemTVCCreateTerrainCharacterFromImage;
        private MenuItem menuItemTVCCreateTerrainCharacterFromMeshFile;
        private MenuItem menuItem1;

        ///<summary>
        /// Required designer variable.
        ///</summary>
        private System.ComponentModel.IContainer components = null;
        

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose (disposing is true), not
			// when the call comes from finalization, where other managed objects may already be
			// gone.
			if( disposing )
			{
                // components starts as null and is only disposed if something assigned it.
                if (components != null)
                {
                    components.Dispose();
                }
			}
			// Called in every case and after the components, so the base form still exists while
			// its child components are being released.
			base.Dispose( disposing );
		}
		#endregion
    }
}
