/*
 * Builds the form's layout: three tree views with drag-and-drop and context menus, the
 * engaged-animation tree's group hidden, plus a File menu.
 */
namespace LanlaNor.AnimationDesign
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public partial class AnimationExplorer : FrontOperationForm
	{
		/// <summary>
		/// Layout stays suspended while controls and menus are set up, then resumes once at the
		/// end.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnimationExplorer));
			this.treeViewCharacter = new System.Windows.Forms.TreeView();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.btnSelectCharacter = new System.Windows.Forms.Button();
			this.treeViewAnimationList = new System.Windows.Forms.TreeView();
			this.imageListAnimationList = new System.Windows.Forms.ImageList(this.components);
			this.btnSelectWithAnimation = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.treeViewEngageAnimationList = new System.Windows.Forms.TreeView();
			this.imageListEngagedAnimationList = new System.Windows.Forms.ImageList(this.components);
			this.btnSelectEngagedAnimation = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.gbxNumVertticesAndFaces = new System.Windows.Forms.GroupBox();
			this.txtFaces = new System.Windows.Forms.TextBox();
			this.txtVertices = new System.Windows.Forms.TextBox();
			this.lblFaces = new System.Windows.Forms.Label();
			this.lblVertices = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.TVCharacterCntxtMn = new System.Windows.Forms.ContextMenu();
			this.menuItemTVCSelect = new System.Windows.Forms.MenuItem();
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
			this.menuItemTVCSeparatorImportCharacter = new System.Windows.Forms.MenuItem();
			this.menuItemTVCImportCharacter = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemTVCImportCharacter_X = new System.Windows.Forms.MenuItem();
			this.menuItemTVCImportCharacter_MD2 = new System.Windows.Forms.MenuItem();
			this.menuItemCreateShapeSeperator = new System.Windows.Forms.MenuItem();
			this.menuItemCreateShape = new System.Windows.Forms.MenuItem();
			this.mnuPolygon = new System.Windows.Forms.MenuItem();
			this.mnuBox = new System.Windows.Forms.MenuItem();
			this.mnuCylinder = new System.Windows.Forms.MenuItem();
			this.mnuTorus = new System.Windows.Forms.MenuItem();
			this.mnuSphere = new System.Windows.Forms.MenuItem();
			this.mnuTeapot = new System.Windows.Forms.MenuItem();
			this.mnuText = new System.Windows.Forms.MenuItem();
			this.mnuPlane = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCreateBillBoard = new System.Windows.Forms.MenuItem();
			this.menuItemTVCSeparatorSkyBox = new System.Windows.Forms.MenuItem();
			this.menuItemmenuItemTVCCreateSkyBoxCharacter = new System.Windows.Forms.MenuItem();
			this.menuItemTVCSeparatorSkyDome = new System.Windows.Forms.MenuItem();
			this.menuItemmenuItemTVCCreateSkyDomeCharacter = new System.Windows.Forms.MenuItem();
			this.menuItemTVCSeparatorWater = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCreateWaterCharacter = new System.Windows.Forms.MenuItem();
			this.menuItemTVCSeparatorFlag = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCreateFlagCharacter = new System.Windows.Forms.MenuItem();
			this.menuItemTVCSeparatorTerrain = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCreateTerrainCharacter = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCreateTerrainCharacterFromImage = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCreateTerrainCharacterFromMeshFile = new System.Windows.Forms.MenuItem();
			this.menuItem24 = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCreateSimpleTweenObject = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.mnuPolygonSimpleTween = new System.Windows.Forms.MenuItem();
			this.mnuBoxSimpleTween = new System.Windows.Forms.MenuItem();
			this.mnuCylinderSimpleTween = new System.Windows.Forms.MenuItem();
			this.mnuTorusSimpleTween = new System.Windows.Forms.MenuItem();
			this.mnuSphereSimpleTween = new System.Windows.Forms.MenuItem();
			this.mnuTeapotSimpleTween = new System.Windows.Forms.MenuItem();
			this.mnuTextSimpleTween = new System.Windows.Forms.MenuItem();
			this.menuItem25 = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCreateAdvancedTweenObject = new System.Windows.Forms.MenuItem();
			this.menuItem18 = new System.Windows.Forms.MenuItem();
			this.menuItem20 = new System.Windows.Forms.MenuItem();
			this.menuItem21 = new System.Windows.Forms.MenuItem();
			this.mnuPolygonAdvancedTween = new System.Windows.Forms.MenuItem();
			this.mnuBoxAdvancedTween = new System.Windows.Forms.MenuItem();
			this.mnuCylinderAdvancedTween = new System.Windows.Forms.MenuItem();
			this.mnuTorusAdvancedTween = new System.Windows.Forms.MenuItem();
			this.mnuSphereAdvancedTween = new System.Windows.Forms.MenuItem();
			this.mnuTeapotAdvancedTween = new System.Windows.Forms.MenuItem();
			this.mnuTextAdvancedTween = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCreateSimpleBladeObject = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCreateSplineObject = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCreateCameraObject = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCreateLightObject = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCreateDummyObject = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCreateExplosionObject = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCreateFlameObject = new System.Windows.Forms.MenuItem();
			this.menuItem19 = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCreateHallow = new System.Windows.Forms.MenuItem();
			this.menuItem22 = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCreateSweepFlameObject = new System.Windows.Forms.MenuItem();
			this.menuItem27 = new System.Windows.Forms.MenuItem();
			this.menuItem26 = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCreateTextureContainer = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCreateSoundContainer = new System.Windows.Forms.MenuItem();
			this.menuItemTVCSeparatorImportSkin = new System.Windows.Forms.MenuItem();
			this.menuItemTVCImportSkin = new System.Windows.Forms.MenuItem();
			this.menuItemTVCSeparatorImportSkinStandardCharacter = new System.Windows.Forms.MenuItem();
			this.menuItemTVCImportSkinStandardCharacter = new System.Windows.Forms.MenuItem();
			this.menuItemImportStandardCharacterSkinFromMesh = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItemImportStandardCharacterSkinFromShape = new System.Windows.Forms.MenuItem();
			this.mnuCreateStandardCharacterPlygonSkin = new System.Windows.Forms.MenuItem();
			this.mnuCreateStandardCharacterBoxSkin = new System.Windows.Forms.MenuItem();
			this.mnuCreateStandardCharacterCylinderSkin = new System.Windows.Forms.MenuItem();
			this.mnuCreateStandardCharacterTorusSkin = new System.Windows.Forms.MenuItem();
			this.mnuCreateStandardCharacterSphereSkin = new System.Windows.Forms.MenuItem();
			this.mnuCreateStandardCharacterTeapotSkin = new System.Windows.Forms.MenuItem();
			this.mnuCreateStandardCharacterTextSkin = new System.Windows.Forms.MenuItem();
			this.mnuPlaneSkin = new System.Windows.Forms.MenuItem();
			this.menuItemTVCSeparatorImportSkinTerrain = new System.Windows.Forms.MenuItem();
			this.menuItemTVCImportSkinTerrain = new System.Windows.Forms.MenuItem();
			this.menuItemImportTerrainSkinFromImageFile = new System.Windows.Forms.MenuItem();
			this.menuItemImportTerrainSkinFromMeshFile = new System.Windows.Forms.MenuItem();
			this.menuItemTVCSeparatorExportToXFile = new System.Windows.Forms.MenuItem();
			this.menuItemTVCExportToXFile = new System.Windows.Forms.MenuItem();
			this.menuItemTVCSeparatorCopy = new System.Windows.Forms.MenuItem();
			this.menuItemTVCCopy = new System.Windows.Forms.MenuItem();
			this.menuItemTVCSeperatorHideStudio = new System.Windows.Forms.MenuItem();
			this.menuItemTVCHideStudio = new System.Windows.Forms.MenuItem();
			this.menuItemTVCSeperatorViewHiddenStudio = new System.Windows.Forms.MenuItem();
			this.menuItemTVCViewHiddenStudio = new System.Windows.Forms.MenuItem();
			this.menuItemTVCSeperatorStudioInfo = new System.Windows.Forms.MenuItem();
			this.menuItemTVCStudioInfo = new System.Windows.Forms.MenuItem();
			this.menuItemPropertiesSeperatorCharacter = new System.Windows.Forms.MenuItem();
			this.menuItemPropertiesCharacter = new System.Windows.Forms.MenuItem();
			this.menuItemTVCExportImageSeperator = new System.Windows.Forms.MenuItem();
			this.menuItemTVCExportImage = new System.Windows.Forms.MenuItem();
			this.menuItemTVCExportSoundSeperator = new System.Windows.Forms.MenuItem();
			this.menuItemTVCExportSound = new System.Windows.Forms.MenuItem();
			this.TVAnimationCntxtMn = new System.Windows.Forms.ContextMenu();
			this.menuItemTVASelect = new System.Windows.Forms.MenuItem();
			this.menuItemTVASeperatorRename = new System.Windows.Forms.MenuItem();
			this.menuItemTVARename = new System.Windows.Forms.MenuItem();
			this.menuItemTVASeperatorDelete = new System.Windows.Forms.MenuItem();
			this.menuItemTVADelete = new System.Windows.Forms.MenuItem();
			this.mnuCopyPasteSeperator = new System.Windows.Forms.MenuItem();
			this.mnuCopyAnimation = new System.Windows.Forms.MenuItem();
			this.mnuPasteAnimation = new System.Windows.Forms.MenuItem();
			this.menuItemTVAExportSoundSeperator = new System.Windows.Forms.MenuItem();
			this.menuItemTVAExportSound = new System.Windows.Forms.MenuItem();
			this.menuItemTVAExportMorphSettingSeperator = new System.Windows.Forms.MenuItem();
			this.menuItemTVAExportMorphSetting = new System.Windows.Forms.MenuItem();
			this.mnuNewAniGroupSeperator = new System.Windows.Forms.MenuItem();
			this.mnuNewAniGroup = new System.Windows.Forms.MenuItem();
			this.menuItemTVAProperySeperator = new System.Windows.Forms.MenuItem();
			this.menuItemTVAPropery = new System.Windows.Forms.MenuItem();
			this.TVEngageCntxtMn = new System.Windows.Forms.ContextMenu();
			this.menuItemTVESelect = new System.Windows.Forms.MenuItem();
			this.menuItemTVESeperatorRename = new System.Windows.Forms.MenuItem();
			this.menuItemTVERename = new System.Windows.Forms.MenuItem();
			this.menuItemTVESeperatorDelete = new System.Windows.Forms.MenuItem();
			this.menuItemTVEDelete = new System.Windows.Forms.MenuItem();
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItemImport = new System.Windows.Forms.MenuItem();
			this.mnuExport = new System.Windows.Forms.MenuItem();
			this.menuItemImportAnimation = new System.Windows.Forms.MenuItem();
			this.menuItem28 = new System.Windows.Forms.MenuItem();
			this.mnuEnableStudioInfoSetting = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem23 = new System.Windows.Forms.MenuItem();
			this.menuItem29 = new System.Windows.Forms.MenuItem();
			this.mnuClose = new System.Windows.Forms.MenuItem();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.gbxNumVertticesAndFaces.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeViewCharacter
			// 
			this.treeViewCharacter.Indent = 19;
			this.treeViewCharacter.ItemHeight = 16;
			this.treeViewCharacter.Location = new System.Drawing.Point(10, 46);
			this.treeViewCharacter.Name = "treeViewCharacter";
			this.treeViewCharacter.AllowDrop = true;
			this.treeViewCharacter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.treeViewCharacter.ContextMenu = this.TVCharacterCntxtMn;
			this.treeViewCharacter.HideSelection = false;
			this.treeViewCharacter.Size = new System.Drawing.Size(259, 572);
			this.treeViewCharacter.TabIndex = 0;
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
			this.pictureBox1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBox1.Location = new System.Drawing.Point(278, 46);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(154, 148);
			this.pictureBox1.TabIndex = 9;
			this.pictureBox1.TabStop = false;
			// 
			// btnSelectCharacter
			// 
			this.btnSelectCharacter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSelectCharacter.Location = new System.Drawing.Point(173, 14);
			this.btnSelectCharacter.Name = "btnSelectCharacter";
			this.btnSelectCharacter.Size = new System.Drawing.Size(86, 28);
			this.btnSelectCharacter.TabIndex = 10;
			this.btnSelectCharacter.Text = "Select";
			this.btnSelectCharacter.Click += new System.EventHandler(this.btnSelectCharacter_Click);
			// 
			// treeViewAnimationList
			// 
			this.treeViewAnimationList.ImageIndex = 0;
			this.treeViewAnimationList.ImageList = this.imageListAnimationList;
			this.treeViewAnimationList.Location = new System.Drawing.Point(442, 46);
			this.treeViewAnimationList.Name = "treeViewAnimationList";
			this.treeViewAnimationList.SelectedImageIndex = 0;
			this.treeViewAnimationList.AllowDrop = true;
			this.treeViewAnimationList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.treeViewAnimationList.ContextMenu = this.TVAnimationCntxtMn;
			this.treeViewAnimationList.HideSelection = false;
			this.treeViewAnimationList.Size = new System.Drawing.Size(249, 572);
			this.treeViewAnimationList.TabIndex = 13;
			this.treeViewAnimationList.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewAnimationList_AfterLabelEdit);
			this.treeViewAnimationList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewAnimationList_AfterSelect);
			this.treeViewAnimationList.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeViewAnimationList_DragDrop);
			this.treeViewAnimationList.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeViewAnimationList_DragEnter);
			this.treeViewAnimationList.DragOver += new System.Windows.Forms.DragEventHandler(this.treeViewAnimationList_DragOver);
			this.treeViewAnimationList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewAnimationList_MouseDown);
			this.treeViewAnimationList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeViewAnimationList_MouseMove);
			this.treeViewAnimationList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewAnimationList_MouseUp);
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
			// 
			// btnSelectWithAnimation
			// 
			this.btnSelectWithAnimation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSelectWithAnimation.Location = new System.Drawing.Point(595, 14);
			this.btnSelectWithAnimation.Name = "btnSelectWithAnimation";
			this.btnSelectWithAnimation.Size = new System.Drawing.Size(87, 28);
			this.btnSelectWithAnimation.TabIndex = 14;
			this.btnSelectWithAnimation.Text = "Select";
			this.btnSelectWithAnimation.Click += new System.EventHandler(this.btnSelectWithAnimation_Click);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(29, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 27);
			this.label1.TabIndex = 15;
			this.label1.Text = "Object  List :";
			this.label1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new System.Drawing.Point(461, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 27);
			this.label2.TabIndex = 16;
			this.label2.Text = "Animation  List :";
			this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// treeViewEngageAnimationList
			// 
			this.treeViewEngageAnimationList.ImageIndex = 0;
			this.treeViewEngageAnimationList.ImageList = this.imageListEngagedAnimationList;
			this.treeViewEngageAnimationList.Location = new System.Drawing.Point(10, 46);
			this.treeViewEngageAnimationList.Name = "treeViewEngageAnimationList";
			this.treeViewEngageAnimationList.SelectedImageIndex = 0;
			this.treeViewEngageAnimationList.AllowDrop = true;
			this.treeViewEngageAnimationList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.treeViewEngageAnimationList.ContextMenu = this.TVEngageCntxtMn;
			this.treeViewEngageAnimationList.HideSelection = false;
			this.treeViewEngageAnimationList.Size = new System.Drawing.Size(249, 572);
			this.treeViewEngageAnimationList.TabIndex = 17;
			this.treeViewEngageAnimationList.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewEngageAnimationList_AfterLabelEdit);
			this.treeViewEngageAnimationList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewEngageAnimationList_AfterSelect);
			this.treeViewEngageAnimationList.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeViewEngageAnimationList_DragDrop);
			this.treeViewEngageAnimationList.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeViewEngageAnimationList_DragEnter);
			this.treeViewEngageAnimationList.DragOver += new System.Windows.Forms.DragEventHandler(this.treeViewEngageAnimationList_DragOver);
			this.treeViewEngageAnimationList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewEngageAnimationList_MouseDown);
			this.treeViewEngageAnimationList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeViewEngageAnimationList_MouseMove);
			this.treeViewEngageAnimationList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewEngageAnimationList_MouseUp);
			// 
			// imageListEngagedAnimationList
			// 
			this.imageListEngagedAnimationList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListEngagedAnimationList.ImageStream")));
			this.imageListEngagedAnimationList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListEngagedAnimationList.Images.SetKeyName(0, "");
			this.imageListEngagedAnimationList.Images.SetKeyName(1, "");
			this.imageListEngagedAnimationList.Images.SetKeyName(2, "");
			this.imageListEngagedAnimationList.Images.SetKeyName(3, "");
			this.imageListEngagedAnimationList.Images.SetKeyName(4, "");
			this.imageListEngagedAnimationList.Images.SetKeyName(5, "");
			this.imageListEngagedAnimationList.Images.SetKeyName(6, "");
			this.imageListEngagedAnimationList.Images.SetKeyName(7, "");
			this.imageListEngagedAnimationList.Images.SetKeyName(8, "");
			this.imageListEngagedAnimationList.Images.SetKeyName(9, "");
			this.imageListEngagedAnimationList.Images.SetKeyName(10, "");
			this.imageListEngagedAnimationList.Images.SetKeyName(11, "");
			this.imageListEngagedAnimationList.Images.SetKeyName(12, "");
			this.imageListEngagedAnimationList.Images.SetKeyName(13, "");
			this.imageListEngagedAnimationList.Images.SetKeyName(14, "");
			this.imageListEngagedAnimationList.Images.SetKeyName(15, "");
			this.imageListEngagedAnimationList.Images.SetKeyName(16, "");
			this.imageListEngagedAnimationList.Images.SetKeyName(17, "");
			this.imageListEngagedAnimationList.Images.SetKeyName(18, "");
			this.imageListEngagedAnimationList.Images.SetKeyName(19, "");
			// 
			// btnSelectEngagedAnimation
			// 
			this.btnSelectEngagedAnimation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSelectEngagedAnimation.Location = new System.Drawing.Point(173, 628);
			this.btnSelectEngagedAnimation.Name = "btnSelectEngagedAnimation";
			this.btnSelectEngagedAnimation.Size = new System.Drawing.Size(86, 27);
			this.btnSelectEngagedAnimation.TabIndex = 18;
			this.btnSelectEngagedAnimation.Text = "Select";
			this.btnSelectEngagedAnimation.Click += new System.EventHandler(this.btnSelectEngagedAnimation_Click);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new System.Drawing.Point(29, 9);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(201, 27);
			this.label3.TabIndex = 19;
			this.label3.Text = "All  Engage  Animation  List :";
			this.label3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.gbxNumVertticesAndFaces);
			this.groupBox1.Controls.Add(this.btnSelectCharacter);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.treeViewCharacter);
			this.groupBox1.Controls.Add(this.pictureBox1);
			this.groupBox1.Controls.Add(this.treeViewAnimationList);
			this.groupBox1.Controls.Add(this.btnSelectWithAnimation);
			this.groupBox1.Location = new System.Drawing.Point(4, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(700, 628);
			this.groupBox1.TabIndex = 20;
			this.groupBox1.TabStop = false;
			// 
			// gbxNumVertticesAndFaces
			// 
			this.gbxNumVertticesAndFaces.Controls.Add(this.txtFaces);
			this.gbxNumVertticesAndFaces.Controls.Add(this.txtVertices);
			this.gbxNumVertticesAndFaces.Controls.Add(this.lblFaces);
			this.gbxNumVertticesAndFaces.Controls.Add(this.lblVertices);
			this.gbxNumVertticesAndFaces.Location = new System.Drawing.Point(278, 207);
			this.gbxNumVertticesAndFaces.Name = "gbxNumVertticesAndFaces";
			this.gbxNumVertticesAndFaces.Size = new System.Drawing.Size(154, 128);
			this.gbxNumVertticesAndFaces.TabIndex = 96;
			this.gbxNumVertticesAndFaces.TabStop = false;
			// 
			// txtFaces
			// 
			this.txtFaces.Location = new System.Drawing.Point(16, 87);
			this.txtFaces.Name = "txtFaces";
			this.txtFaces.ReadOnly = true;
			this.txtFaces.Size = new System.Drawing.Size(120, 22);
			this.txtFaces.TabIndex = 97;
			// 
			// txtVertices
			// 
			this.txtVertices.Location = new System.Drawing.Point(16, 35);
			this.txtVertices.Name = "txtVertices";
			this.txtVertices.ReadOnly = true;
			this.txtVertices.Size = new System.Drawing.Size(120, 22);
			this.txtVertices.TabIndex = 96;
			// 
			// lblFaces
			// 
			this.lblFaces.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFaces.Location = new System.Drawing.Point(16, 69);
			this.lblFaces.Name = "lblFaces";
			this.lblFaces.Size = new System.Drawing.Size(130, 18);
			this.lblFaces.TabIndex = 95;
			this.lblFaces.Text = "Num Triangle Faces";
			this.lblFaces.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblVertices
			// 
			this.lblVertices.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblVertices.Location = new System.Drawing.Point(17, 17);
			this.lblVertices.Name = "lblVertices";
			this.lblVertices.Size = new System.Drawing.Size(102, 18);
			this.lblVertices.TabIndex = 93;
			this.lblVertices.Text = "Num Vertices";
			this.lblVertices.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.treeViewEngageAnimationList);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.btnSelectEngagedAnimation);
			this.groupBox2.Location = new System.Drawing.Point(720, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(269, 665);
			this.groupBox2.TabIndex = 21;
			this.groupBox2.TabStop = false;
			this.groupBox2.Visible = false;
			// 
			// TVCharacterCntxtMn
			// 
			this.TVCharacterCntxtMn.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemTVCSelect,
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
            this.menuItemTVCSeparatorImportCharacter,
            this.menuItemTVCImportCharacter,
            this.menuItemTVCSeparatorImportSkin,
            this.menuItemTVCImportSkin,
            this.menuItemTVCSeparatorImportSkinStandardCharacter,
            this.menuItemTVCImportSkinStandardCharacter,
            this.menuItemTVCSeparatorImportSkinTerrain,
            this.menuItemTVCImportSkinTerrain,
            this.menuItemTVCSeparatorExportToXFile,
            this.menuItemTVCExportToXFile,
            this.menuItemTVCSeparatorCopy,
            this.menuItemTVCCopy,
            this.menuItemTVCSeperatorHideStudio,
            this.menuItemTVCHideStudio,
            this.menuItemTVCSeperatorViewHiddenStudio,
            this.menuItemTVCViewHiddenStudio,
            this.menuItemTVCSeperatorStudioInfo,
            this.menuItemTVCStudioInfo,
            this.menuItemPropertiesSeperatorCharacter,
            this.menuItemPropertiesCharacter,
            this.menuItemTVCExportImageSeperator,
            this.menuItemTVCExportImage,
            this.menuItemTVCExportSoundSeperator,
            this.menuItemTVCExportSound});
			// 
			// menuItemTVCSelect
			// 
			this.menuItemTVCSelect.Index = 0;
			this.menuItemTVCSelect.Text = "Select";
			this.menuItemTVCSelect.Click += new System.EventHandler(this.btnSelectCharacter_Click);
			// 
			// menuItemTVCSeparatorRename
			// 
			this.menuItemTVCSeparatorRename.Index = 1;
			this.menuItemTVCSeparatorRename.Text = "-";
			// 
			// menuItemTVCRename
			// 
			this.menuItemTVCRename.Index = 2;
			this.menuItemTVCRename.Text = "Rename";
			this.menuItemTVCRename.Click += new System.EventHandler(this.menuItemTVCRename_Click);
			// 
			// menuItemTVCSeparatorDelete
			// 
			this.menuItemTVCSeparatorDelete.Index = 3;
			this.menuItemTVCSeparatorDelete.Text = "-";
			// 
			// menuItemTVCDelete
			// 
			this.menuItemTVCDelete.Index = 4;
			this.menuItemTVCDelete.Text = "Delete";
			this.menuItemTVCDelete.Click += new System.EventHandler(this.menuItemTVCDelete_Click);
			// 
			// menuItemTVCSeparatorStudioFolder
			// 
			this.menuItemTVCSeparatorStudioFolder.Index = 5;
			this.menuItemTVCSeparatorStudioFolder.Text = "-";
			// 
			// menuItemTVCNewStudioFolder
			// 
			this.menuItemTVCNewStudioFolder.Index = 6;
			this.menuItemTVCNewStudioFolder.Text = "New studio folder";
			this.menuItemTVCNewStudioFolder.Click += new System.EventHandler(this.menuItemTVCNewStudioFolder_Click);
			// 
			// menuItemTVCSeparatorFirstGroup
			// 
			this.menuItemTVCSeparatorFirstGroup.Index = 7;
			this.menuItemTVCSeparatorFirstGroup.Text = "-";
			// 
			// menuItemTVCNewFirstGroup
			// 
			this.menuItemTVCNewFirstGroup.Index = 8;
			this.menuItemTVCNewFirstGroup.Text = "New project folder";
			this.menuItemTVCNewFirstGroup.Click += new System.EventHandler(this.menuItemTVCNewFirstGroup_Click);
			// 
			// menuItemTVCSeparatorSecondGroup
			// 
			this.menuItemTVCSeparatorSecondGroup.Index = 9;
			this.menuItemTVCSeparatorSecondGroup.Text = "-";
			// 
			// menuItemTVCNewSecondGroup
			// 
			this.menuItemTVCNewSecondGroup.Index = 10;
			this.menuItemTVCNewSecondGroup.Text = "New group folder";
			this.menuItemTVCNewSecondGroup.Click += new System.EventHandler(this.menuItemTVCNewSecondGroup_Click);
			// 
			// menuItemTVCSeparatorImportCharacter
			// 
			this.menuItemTVCSeparatorImportCharacter.Index = 11;
			this.menuItemTVCSeparatorImportCharacter.Text = "-";
			// 
			// menuItemTVCImportCharacter
			// 
			this.menuItemTVCImportCharacter.Index = 12;
			this.menuItemTVCImportCharacter.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem4,
            this.menuItem5,
            this.menuItem6,
            this.menuItem11,
            this.menuItem7,
            this.menuItem27,
            this.menuItem26});
			this.menuItemTVCImportCharacter.Text = "Create object";
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 0;
			this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItemCreateShapeSeperator,
            this.menuItemCreateShape});
			this.menuItem4.Text = "Standard object";
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemTVCImportCharacter_X,
            this.menuItemTVCImportCharacter_MD2});
			this.menuItem1.Text = "From mesh file";
			// 
			// menuItemTVCImportCharacter_X
			// 
			this.menuItemTVCImportCharacter_X.Index = 0;
			this.menuItemTVCImportCharacter_X.Text = ".x    (direcX)";
			this.menuItemTVCImportCharacter_X.Click += new System.EventHandler(this.menuItemTVCImportCharacter_X_Click);
			// 
			// menuItemTVCImportCharacter_MD2
			// 
			this.menuItemTVCImportCharacter_MD2.Index = 1;
			this.menuItemTVCImportCharacter_MD2.Text = ".md2    (Quake 2)";
			this.menuItemTVCImportCharacter_MD2.Click += new System.EventHandler(this.menuItemTVCImportCharacter_MD2_Click);
			// 
			// menuItemCreateShapeSeperator
			// 
			this.menuItemCreateShapeSeperator.Index = 1;
			this.menuItemCreateShapeSeperator.Text = "-";
			// 
			// menuItemCreateShape
			// 
			this.menuItemCreateShape.Index = 2;
			this.menuItemCreateShape.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuPolygon,
            this.mnuBox,
            this.mnuCylinder,
            this.mnuTorus,
            this.mnuSphere,
            this.mnuTeapot,
            this.mnuText,
            this.mnuPlane});
			this.menuItemCreateShape.Text = "Shape";
			// 
			// mnuPolygon
			// 
			this.mnuPolygon.Index = 0;
			this.mnuPolygon.Text = "Polygon";
			this.mnuPolygon.Click += new System.EventHandler(this.mnuPolygon_Click);
			// 
			// mnuBox
			// 
			this.mnuBox.Index = 1;
			this.mnuBox.Text = "Box";
			this.mnuBox.Click += new System.EventHandler(this.mnuBox_Click);
			// 
			// mnuCylinder
			// 
			this.mnuCylinder.Index = 2;
			this.mnuCylinder.Text = "Cylinder";
			this.mnuCylinder.Click += new System.EventHandler(this.mnuCylinder_Click);
			// 
			// mnuTorus
			// 
			this.mnuTorus.Index = 3;
			this.mnuTorus.Text = "Torus";
			this.mnuTorus.Click += new System.EventHandler(this.mnuTorus_Click);
			// 
			// mnuSphere
			// 
			this.mnuSphere.Index = 4;
			this.mnuSphere.Text = "Sphere";
			this.mnuSphere.Click += new System.EventHandler(this.mnuSphere_Click);
			// 
			// mnuTeapot
			// 
			this.mnuTeapot.Index = 5;
			this.mnuTeapot.Text = "Teapot";
			this.mnuTeapot.Click += new System.EventHandler(this.mnuTeapot_Click);
			// 
			// mnuText
			// 
			this.mnuText.Index = 6;
			this.mnuText.Text = "3D text";
			this.mnuText.Click += new System.EventHandler(this.mnuText_Click);
			// 
			// mnuPlane
			// 
			this.mnuPlane.Index = 7;
			this.mnuPlane.Text = "Plane";
			this.mnuPlane.Click += new System.EventHandler(this.mnuPlane_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.Text = "-";
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 2;
			this.menuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemTVCCreateBillBoard,
            this.menuItemTVCSeparatorSkyBox,
            this.menuItemmenuItemTVCCreateSkyBoxCharacter,
            this.menuItemTVCSeparatorSkyDome,
            this.menuItemmenuItemTVCCreateSkyDomeCharacter,
            this.menuItemTVCSeparatorWater,
            this.menuItemTVCCreateWaterCharacter,
            this.menuItemTVCSeparatorFlag,
            this.menuItemTVCCreateFlagCharacter,
            this.menuItemTVCSeparatorTerrain,
            this.menuItemTVCCreateTerrainCharacter,
            this.menuItem24,
            this.menuItemTVCCreateSimpleTweenObject,
            this.menuItem25,
            this.menuItemTVCCreateAdvancedTweenObject,
            this.menuItem14,
            this.menuItemTVCCreateSimpleBladeObject,
            this.menuItem16,
            this.menuItemTVCCreateSplineObject,
            this.menuItem2,
            this.menuItemTVCCreateCameraObject,
            this.menuItem13,
            this.menuItemTVCCreateLightObject});
			this.menuItem6.Text = "Special object";
			// 
			// menuItemTVCCreateBillBoard
			// 
			this.menuItemTVCCreateBillBoard.Index = 0;
			this.menuItemTVCCreateBillBoard.Text = "Bill board";
			this.menuItemTVCCreateBillBoard.Click += new System.EventHandler(this.menuItemTVCCreateBillBoard_Click);
			// 
			// menuItemTVCSeparatorSkyBox
			// 
			this.menuItemTVCSeparatorSkyBox.Index = 1;
			this.menuItemTVCSeparatorSkyBox.Text = "-";
			// 
			// menuItemmenuItemTVCCreateSkyBoxCharacter
			// 
			this.menuItemmenuItemTVCCreateSkyBoxCharacter.Index = 2;
			this.menuItemmenuItemTVCCreateSkyBoxCharacter.Text = "Sky box";
			this.menuItemmenuItemTVCCreateSkyBoxCharacter.Click += new System.EventHandler(this.menuItemmenuItemTVCCreateSkyBoxCharacter_Click);
			// 
			// menuItemTVCSeparatorSkyDome
			// 
			this.menuItemTVCSeparatorSkyDome.Index = 3;
			this.menuItemTVCSeparatorSkyDome.Text = "-";
			// 
			// menuItemmenuItemTVCCreateSkyDomeCharacter
			// 
			this.menuItemmenuItemTVCCreateSkyDomeCharacter.Index = 4;
			this.menuItemmenuItemTVCCreateSkyDomeCharacter.Text = "Sky dome";
			this.menuItemmenuItemTVCCreateSkyDomeCharacter.Click += new System.EventHandler(this.menuItemmenuItemTVCCreateSkyDomeCharacter_Click);
			// 
			// menuItemTVCSeparatorWater
			// 
			this.menuItemTVCSeparatorWater.Index = 5;
			this.menuItemTVCSeparatorWater.Text = "-";
			// 
			// menuItemTVCCreateWaterCharacter
			// 
			this.menuItemTVCCreateWaterCharacter.Index = 6;
			this.menuItemTVCCreateWaterCharacter.Text = "Water";
			this.menuItemTVCCreateWaterCharacter.Click += new System.EventHandler(this.menuItemTVCCreateWaterCharacter_Click);
			// 
			// menuItemTVCSeparatorFlag
			// 
			this.menuItemTVCSeparatorFlag.Index = 7;
			this.menuItemTVCSeparatorFlag.Text = "-";
			// 
			// menuItemTVCCreateFlagCharacter
			// 
			this.menuItemTVCCreateFlagCharacter.Index = 8;
			this.menuItemTVCCreateFlagCharacter.Text = "Flag";
			this.menuItemTVCCreateFlagCharacter.Click += new System.EventHandler(this.menuItemTVCCreateFlagCharacter_Click);
			// 
			// menuItemTVCSeparatorTerrain
			// 
			this.menuItemTVCSeparatorTerrain.Index = 9;
			this.menuItemTVCSeparatorTerrain.Text = "-";
			// 
			// menuItemTVCCreateTerrainCharacter
			// 
			this.menuItemTVCCreateTerrainCharacter.Index = 10;
			this.menuItemTVCCreateTerrainCharacter.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemTVCCreateTerrainCharacterFromImage,
            this.menuItemTVCCreateTerrainCharacterFromMeshFile});
			this.menuItemTVCCreateTerrainCharacter.Text = "Terrain";
			// 
			// menuItemTVCCreateTerrainCharacterFromImage
			// 
			this.menuItemTVCCreateTerrainCharacterFromImage.Index = 0;
			this.menuItemTVCCreateTerrainCharacterFromImage.Text = "From image file";
			this.menuItemTVCCreateTerrainCharacterFromImage.Click += new System.EventHandler(this.menuItemTVCCreateTerrainCharacterFromImage_Click);
			// 
			// menuItemTVCCreateTerrainCharacterFromMeshFile
			// 
			this.menuItemTVCCreateTerrainCharacterFromMeshFile.Index = 1;
			this.menuItemTVCCreateTerrainCharacterFromMeshFile.Text = "From mesh file";
			this.menuItemTVCCreateTerrainCharacterFromMeshFile.Click += new System.EventHandler(this.menuItemTVCCreateTerrainCharacterFromMeshFile_Click);
			// 
			// menuItem24
			// 
			this.menuItem24.Index = 11;
			this.menuItem24.Text = "-";
			// 
			// menuItemTVCCreateSimpleTweenObject
			// 
			this.menuItemTVCCreateSimpleTweenObject.Index = 12;
			this.menuItemTVCCreateSimpleTweenObject.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem9,
            this.menuItem10,
            this.menuItem12});
			this.menuItemTVCCreateSimpleTweenObject.Text = "Simple morph object";
			this.menuItemTVCCreateSimpleTweenObject.Click += new System.EventHandler(this.menuItemTVCCreateSimpleTweenObject_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 0;
			this.menuItem9.Text = "From mesh file";
			this.menuItem9.Click += new System.EventHandler(this.menuItemTVCCreateSimpleTweenObject_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 1;
			this.menuItem10.Text = "-";
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 2;
			this.menuItem12.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuPolygonSimpleTween,
            this.mnuBoxSimpleTween,
            this.mnuCylinderSimpleTween,
            this.mnuTorusSimpleTween,
            this.mnuSphereSimpleTween,
            this.mnuTeapotSimpleTween,
            this.mnuTextSimpleTween});
			this.menuItem12.Text = "Shape";
			// 
			// mnuPolygonSimpleTween
			// 
			this.mnuPolygonSimpleTween.Index = 0;
			this.mnuPolygonSimpleTween.Text = "Polygon";
			this.mnuPolygonSimpleTween.Click += new System.EventHandler(this.mnuPolygonSimpleTween_Click);
			// 
			// mnuBoxSimpleTween
			// 
			this.mnuBoxSimpleTween.Index = 1;
			this.mnuBoxSimpleTween.Text = "Box";
			this.mnuBoxSimpleTween.Click += new System.EventHandler(this.mnuBoxSimpleTween_Click);
			// 
			// mnuCylinderSimpleTween
			// 
			this.mnuCylinderSimpleTween.Index = 2;
			this.mnuCylinderSimpleTween.Text = "Cylinder";
			this.mnuCylinderSimpleTween.Click += new System.EventHandler(this.mnuCylinderSimpleTween_Click);
			// 
			// mnuTorusSimpleTween
			// 
			this.mnuTorusSimpleTween.Index = 3;
			this.mnuTorusSimpleTween.Text = "Torus";
			this.mnuTorusSimpleTween.Click += new System.EventHandler(this.mnuTorusSimpleTween_Click);
			// 
			// mnuSphereSimpleTween
			// 
			this.mnuSphereSimpleTween.Index = 4;
			this.mnuSphereSimpleTween.Text = "Sphere";
			this.mnuSphereSimpleTween.Click += new System.EventHandler(this.mnuSphereSimpleTween_Click);
			// 
			// mnuTeapotSimpleTween
			// 
			this.mnuTeapotSimpleTween.Index = 5;
			this.mnuTeapotSimpleTween.Text = "Teapot";
			this.mnuTeapotSimpleTween.Click += new System.EventHandler(this.mnuTeapotSimpleTween_Click);
			// 
			// mnuTextSimpleTween
			// 
			this.mnuTextSimpleTween.Index = 6;
			this.mnuTextSimpleTween.Text = "3D text";
			this.mnuTextSimpleTween.Click += new System.EventHandler(this.mnuTextSimpleTween_Click);
			// 
			// menuItem25
			// 
			this.menuItem25.Index = 13;
			this.menuItem25.Text = "-";
			// 
			// menuItemTVCCreateAdvancedTweenObject
			// 
			this.menuItemTVCCreateAdvancedTweenObject.Index = 14;
			this.menuItemTVCCreateAdvancedTweenObject.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem18,
            this.menuItem20,
            this.menuItem21});
			this.menuItemTVCCreateAdvancedTweenObject.Text = "Advanced morph object";
			this.menuItemTVCCreateAdvancedTweenObject.Click += new System.EventHandler(this.menuItemTVCCreateAdvancedTweenObject_Click);
			// 
			// menuItem18
			// 
			this.menuItem18.Index = 0;
			this.menuItem18.Text = "From mesh file";
			this.menuItem18.Click += new System.EventHandler(this.menuItemTVCCreateAdvancedTweenObject_Click);
			// 
			// menuItem20
			// 
			this.menuItem20.Index = 1;
			this.menuItem20.Text = "-";
			// 
			// menuItem21
			// 
			this.menuItem21.Index = 2;
			this.menuItem21.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuPolygonAdvancedTween,
            this.mnuBoxAdvancedTween,
            this.mnuCylinderAdvancedTween,
            this.mnuTorusAdvancedTween,
            this.mnuSphereAdvancedTween,
            this.mnuTeapotAdvancedTween,
            this.mnuTextAdvancedTween});
			this.menuItem21.Text = "Shape";
			// 
			// mnuPolygonAdvancedTween
			// 
			this.mnuPolygonAdvancedTween.Index = 0;
			this.mnuPolygonAdvancedTween.Text = "Polygon";
			this.mnuPolygonAdvancedTween.Click += new System.EventHandler(this.mnuPolygonAdvancedTween_Click);
			// 
			// mnuBoxAdvancedTween
			// 
			this.mnuBoxAdvancedTween.Index = 1;
			this.mnuBoxAdvancedTween.Text = "Box";
			this.mnuBoxAdvancedTween.Click += new System.EventHandler(this.mnuBoxAdvancedTween_Click);
			// 
			// mnuCylinderAdvancedTween
			// 
			this.mnuCylinderAdvancedTween.Index = 2;
			this.mnuCylinderAdvancedTween.Text = "Cylinder";
			this.mnuCylinderAdvancedTween.Click += new System.EventHandler(this.mnuCylinderAdvancedTween_Click);
			// 
			// mnuTorusAdvancedTween
			// 
			this.mnuTorusAdvancedTween.Index = 3;
			this.mnuTorusAdvancedTween.Text = "Torus";
			this.mnuTorusAdvancedTween.Click += new System.EventHandler(this.mnuTorusAdvancedTween_Click);
			// 
			// mnuSphereAdvancedTween
			// 
			this.mnuSphereAdvancedTween.Index = 4;
			this.mnuSphereAdvancedTween.Text = "Sphere";
			this.mnuSphereAdvancedTween.Click += new System.EventHandler(this.mnuSphereAdvancedTween_Click);
			// 
			// mnuTeapotAdvancedTween
			// 
			this.mnuTeapotAdvancedTween.Index = 5;
			this.mnuTeapotAdvancedTween.Text = "Teapot";
			this.mnuTeapotAdvancedTween.Click += new System.EventHandler(this.mnuTeapotAdvancedTween_Click);
			// 
			// mnuTextAdvancedTween
			// 
			this.mnuTextAdvancedTween.Index = 6;
			this.mnuTextAdvancedTween.Text = "3D text";
			this.mnuTextAdvancedTween.Click += new System.EventHandler(this.mnuTextAdvancedTween_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Index = 15;
			this.menuItem14.Text = "-";
			// 
			// menuItemTVCCreateSimpleBladeObject
			// 
			this.menuItemTVCCreateSimpleBladeObject.Index = 16;
			this.menuItemTVCCreateSimpleBladeObject.Text = "Blades";
			this.menuItemTVCCreateSimpleBladeObject.Click += new System.EventHandler(this.menuItemTVCCreateSimpleBladeObject_Click);
			// 
			// menuItem16
			// 
			this.menuItem16.Index = 17;
			this.menuItem16.Text = "-";
			// 
			// menuItemTVCCreateSplineObject
			// 
			this.menuItemTVCCreateSplineObject.Index = 18;
			this.menuItemTVCCreateSplineObject.Text = "Spline";
			this.menuItemTVCCreateSplineObject.Click += new System.EventHandler(this.menuItemTVCCreateSplineObject_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 19;
			this.menuItem2.Text = "-";
			// 
			// menuItemTVCCreateCameraObject
			// 
			this.menuItemTVCCreateCameraObject.Index = 20;
			this.menuItemTVCCreateCameraObject.Text = "Camera";
			this.menuItemTVCCreateCameraObject.Click += new System.EventHandler(this.menuItemTVCCreateCameraObject_Click);
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 21;
			this.menuItem13.Text = "-";
			// 
			// menuItemTVCCreateLightObject
			// 
			this.menuItemTVCCreateLightObject.Index = 22;
			this.menuItemTVCCreateLightObject.Text = "Light controller";
			this.menuItemTVCCreateLightObject.Click += new System.EventHandler(this.menuItemTVCCreateLightObject_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 3;
			this.menuItem11.Text = "-";
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 4;
			this.menuItem7.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemTVCCreateDummyObject,
            this.menuItem15,
            this.menuItemTVCCreateExplosionObject,
            this.menuItem17,
            this.menuItemTVCCreateFlameObject,
            this.menuItem19,
            this.menuItemTVCCreateHallow,
            this.menuItem22,
            this.menuItemTVCCreateSweepFlameObject});
			this.menuItem7.Text = "Effect object";
			// 
			// menuItemTVCCreateDummyObject
			// 
			this.menuItemTVCCreateDummyObject.Index = 0;
			this.menuItemTVCCreateDummyObject.Text = "Dummy object";
			this.menuItemTVCCreateDummyObject.Click += new System.EventHandler(this.menuItemTVCCreateDummyObject_Click);
			// 
			// menuItem15
			// 
			this.menuItem15.Index = 1;
			this.menuItem15.Text = "-";
			// 
			// menuItemTVCCreateExplosionObject
			// 
			this.menuItemTVCCreateExplosionObject.Index = 2;
			this.menuItemTVCCreateExplosionObject.Text = "Explosion paticle object";
			this.menuItemTVCCreateExplosionObject.Click += new System.EventHandler(this.menuItemTVCCreateExplosionObject_Click);
			// 
			// menuItem17
			// 
			this.menuItem17.Index = 3;
			this.menuItem17.Text = "-";
			// 
			// menuItemTVCCreateFlameObject
			// 
			this.menuItemTVCCreateFlameObject.Index = 4;
			this.menuItemTVCCreateFlameObject.Text = "Pillar particle object";
			this.menuItemTVCCreateFlameObject.Click += new System.EventHandler(this.menuItemTVCCreateFlameObject_Click);
			// 
			// menuItem19
			// 
			this.menuItem19.Index = 5;
			this.menuItem19.Text = "-";
			// 
			// menuItemTVCCreateHallow
			// 
			this.menuItemTVCCreateHallow.Index = 6;
			this.menuItemTVCCreateHallow.Text = "Halo object";
			this.menuItemTVCCreateHallow.Click += new System.EventHandler(this.menuItemTVCCreateHallow_Click);
			// 
			// menuItem22
			// 
			this.menuItem22.Index = 7;
			this.menuItem22.Text = "-";
			// 
			// menuItemTVCCreateSweepFlameObject
			// 
			this.menuItemTVCCreateSweepFlameObject.Index = 8;
			this.menuItemTVCCreateSweepFlameObject.Text = "Sweep flame object";
			this.menuItemTVCCreateSweepFlameObject.Click += new System.EventHandler(this.menuItemTVCCreateSweepFlameObject_Click);
			// 
			// menuItem27
			// 
			this.menuItem27.Index = 5;
			this.menuItem27.Text = "-";
			// 
			// menuItem26
			// 
			this.menuItem26.Index = 6;
			this.menuItem26.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemTVCCreateTextureContainer,
            this.menuItemTVCCreateSoundContainer});
			this.menuItem26.Text = "Container";
			// 
			// menuItemTVCCreateTextureContainer
			// 
			this.menuItemTVCCreateTextureContainer.Index = 0;
			this.menuItemTVCCreateTextureContainer.Text = "Texture container";
			this.menuItemTVCCreateTextureContainer.Click += new System.EventHandler(this.menuItemTVCCreateTextureContainer_Click);
			// 
			// menuItemTVCCreateSoundContainer
			// 
			this.menuItemTVCCreateSoundContainer.Index = 1;
			this.menuItemTVCCreateSoundContainer.Text = "Sound container";
			this.menuItemTVCCreateSoundContainer.Click += new System.EventHandler(this.menuItemTVCCreateSoundContainer_Click);
			// 
			// menuItemTVCSeparatorImportSkin
			// 
			this.menuItemTVCSeparatorImportSkin.Index = 13;
			this.menuItemTVCSeparatorImportSkin.Text = "-";
			// 
			// menuItemTVCImportSkin
			// 
			this.menuItemTVCImportSkin.Index = 14;
			this.menuItemTVCImportSkin.Text = "Add skin";
			this.menuItemTVCImportSkin.Click += new System.EventHandler(this.menuItemTVCImportSkin_Click);
			// 
			// menuItemTVCSeparatorImportSkinStandardCharacter
			// 
			this.menuItemTVCSeparatorImportSkinStandardCharacter.Index = 15;
			this.menuItemTVCSeparatorImportSkinStandardCharacter.Text = "-";
			// 
			// menuItemTVCImportSkinStandardCharacter
			// 
			this.menuItemTVCImportSkinStandardCharacter.Index = 16;
			this.menuItemTVCImportSkinStandardCharacter.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemImportStandardCharacterSkinFromMesh,
            this.menuItem8,
            this.menuItemImportStandardCharacterSkinFromShape});
			this.menuItemTVCImportSkinStandardCharacter.Text = "Add skin";
			// 
			// menuItemImportStandardCharacterSkinFromMesh
			// 
			this.menuItemImportStandardCharacterSkinFromMesh.Index = 0;
			this.menuItemImportStandardCharacterSkinFromMesh.Text = "From mesh file";
			this.menuItemImportStandardCharacterSkinFromMesh.Click += new System.EventHandler(this.menuItemTVCImportSkin_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 1;
			this.menuItem8.Text = "-";
			// 
			// menuItemImportStandardCharacterSkinFromShape
			// 
			this.menuItemImportStandardCharacterSkinFromShape.Index = 2;
			this.menuItemImportStandardCharacterSkinFromShape.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCreateStandardCharacterPlygonSkin,
            this.mnuCreateStandardCharacterBoxSkin,
            this.mnuCreateStandardCharacterCylinderSkin,
            this.mnuCreateStandardCharacterTorusSkin,
            this.mnuCreateStandardCharacterSphereSkin,
            this.mnuCreateStandardCharacterTeapotSkin,
            this.mnuCreateStandardCharacterTextSkin,
            this.mnuPlaneSkin});
			this.menuItemImportStandardCharacterSkinFromShape.Text = "Shape";
			// 
			// mnuCreateStandardCharacterPlygonSkin
			// 
			this.mnuCreateStandardCharacterPlygonSkin.Index = 0;
			this.mnuCreateStandardCharacterPlygonSkin.Text = "Polygon";
			this.mnuCreateStandardCharacterPlygonSkin.Click += new System.EventHandler(this.mnuCreateStandardCharacterPlygonSkin_Click);
			// 
			// mnuCreateStandardCharacterBoxSkin
			// 
			this.mnuCreateStandardCharacterBoxSkin.Index = 1;
			this.mnuCreateStandardCharacterBoxSkin.Text = "Box";
			this.mnuCreateStandardCharacterBoxSkin.Click += new System.EventHandler(this.mnuCreateStandardCharacterBoxSkin_Click);
			// 
			// mnuCreateStandardCharacterCylinderSkin
			// 
			this.mnuCreateStandardCharacterCylinderSkin.Index = 2;
			this.mnuCreateStandardCharacterCylinderSkin.Text = "Cylinder";
			this.mnuCreateStandardCharacterCylinderSkin.Click += new System.EventHandler(this.mnuCreateStandardCharacterCylinderSkin_Click);
			// 
			// mnuCreateStandardCharacterTorusSkin
			// 
			this.mnuCreateStandardCharacterTorusSkin.Index = 3;
			this.mnuCreateStandardCharacterTorusSkin.Text = "Torus";
			this.mnuCreateStandardCharacterTorusSkin.Click += new System.EventHandler(this.mnuCreateStandardCharacterTorusSkin_Click);
			// 
			// mnuCreateStandardCharacterSphereSkin
			// 
			this.mnuCreateStandardCharacterSphereSkin.Index = 4;
			this.mnuCreateStandardCharacterSphereSkin.Text = "Sphere";
			this.mnuCreateStandardCharacterSphereSkin.Click += new System.EventHandler(this.mnuCreateStandardCharacterSphereSkin_Click);
			// 
			// mnuCreateStandardCharacterTeapotSkin
			// 
			this.mnuCreateStandardCharacterTeapotSkin.Index = 5;
			this.mnuCreateStandardCharacterTeapotSkin.Text = "Teapot";
			this.mnuCreateStandardCharacterTeapotSkin.Click += new System.EventHandler(this.mnuCreateStandardCharacterTeapotSkin_Click);
			// 
			// mnuCreateStandardCharacterTextSkin
			// 
			this.mnuCreateStandardCharacterTextSkin.Index = 6;
			this.mnuCreateStandardCharacterTextSkin.Text = "3D text";
			this.mnuCreateStandardCharacterTextSkin.Click += new System.EventHandler(this.mnuCreateStandardCharacterTextSkin_Click);
			// 
			// mnuPlaneSkin
			// 
			this.mnuPlaneSkin.Index = 7;
			this.mnuPlaneSkin.Text = "Plane";
			this.mnuPlaneSkin.Click += new System.EventHandler(this.mnuPlaneSkin_Click);
			// 
			// menuItemTVCSeparatorImportSkinTerrain
			// 
			this.menuItemTVCSeparatorImportSkinTerrain.Index = 17;
			this.menuItemTVCSeparatorImportSkinTerrain.Text = "-";
			// 
			// menuItemTVCImportSkinTerrain
			// 
			this.menuItemTVCImportSkinTerrain.Index = 18;
			this.menuItemTVCImportSkinTerrain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemImportTerrainSkinFromImageFile,
            this.menuItemImportTerrainSkinFromMeshFile});
			this.menuItemTVCImportSkinTerrain.Text = "Add skin";
			// 
			// menuItemImportTerrainSkinFromImageFile
			// 
			this.menuItemImportTerrainSkinFromImageFile.Index = 0;
			this.menuItemImportTerrainSkinFromImageFile.Text = "From image file";
			this.menuItemImportTerrainSkinFromImageFile.Click += new System.EventHandler(this.menuItemImportTerrainSkinFromImageFile_Click);
			// 
			// menuItemImportTerrainSkinFromMeshFile
			// 
			this.menuItemImportTerrainSkinFromMeshFile.Index = 1;
			this.menuItemImportTerrainSkinFromMeshFile.Text = "From mesh file";
			this.menuItemImportTerrainSkinFromMeshFile.Click += new System.EventHandler(this.menuItemTVCImportSkin_Click);
			// 
			// menuItemTVCSeparatorExportToXFile
			// 
			this.menuItemTVCSeparatorExportToXFile.Index = 19;
			this.menuItemTVCSeparatorExportToXFile.Text = "-";
			// 
			// menuItemTVCExportToXFile
			// 
			this.menuItemTVCExportToXFile.Index = 20;
			this.menuItemTVCExportToXFile.Text = "Export to .x file";
			this.menuItemTVCExportToXFile.Click += new System.EventHandler(this.menuItemTVCExportToXFile_Click);
			// 
			// menuItemTVCSeparatorCopy
			// 
			this.menuItemTVCSeparatorCopy.Index = 21;
			this.menuItemTVCSeparatorCopy.Text = "-";
			// 
			// menuItemTVCCopy
			// 
			this.menuItemTVCCopy.Index = 22;
			this.menuItemTVCCopy.Text = "Create a copy";
			this.menuItemTVCCopy.Click += new System.EventHandler(this.menuItemTVCCopy_Click);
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
			// menuItemTVCSeperatorStudioInfo
			// 
			this.menuItemTVCSeperatorStudioInfo.Index = 27;
			this.menuItemTVCSeperatorStudioInfo.Text = "-";
			// 
			// menuItemTVCStudioInfo
			// 
			this.menuItemTVCStudioInfo.Index = 28;
			this.menuItemTVCStudioInfo.Text = "About this studio";
			this.menuItemTVCStudioInfo.Click += new System.EventHandler(this.menuItemTVCStudioInfo_Click);
			// 
			// menuItemPropertiesSeperatorCharacter
			// 
			this.menuItemPropertiesSeperatorCharacter.Index = 29;
			this.menuItemPropertiesSeperatorCharacter.Text = "-";
			// 
			// menuItemPropertiesCharacter
			// 
			this.menuItemPropertiesCharacter.Index = 30;
			this.menuItemPropertiesCharacter.Text = "Properties";
			this.menuItemPropertiesCharacter.Click += new System.EventHandler(this.menuItemPropertiesCharacter_Click);
			// 
			// menuItemTVCExportImageSeperator
			// 
			this.menuItemTVCExportImageSeperator.Index = 31;
			this.menuItemTVCExportImageSeperator.Text = "-";
			// 
			// menuItemTVCExportImage
			// 
			this.menuItemTVCExportImage.Index = 32;
			this.menuItemTVCExportImage.Text = "Export this image file";
			this.menuItemTVCExportImage.Click += new System.EventHandler(this.menuItemTVCExportImage_Click);
			// 
			// menuItemTVCExportSoundSeperator
			// 
			this.menuItemTVCExportSoundSeperator.Index = 33;
			this.menuItemTVCExportSoundSeperator.Text = "-";
			// 
			// menuItemTVCExportSound
			// 
			this.menuItemTVCExportSound.Index = 34;
			this.menuItemTVCExportSound.Text = "Export this sound file";
			this.menuItemTVCExportSound.Click += new System.EventHandler(this.menuItemTVCExportSound_Click);
			// 
			// TVAnimationCntxtMn
			// 
			this.TVAnimationCntxtMn.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemTVASelect,
            this.menuItemTVASeperatorRename,
            this.menuItemTVARename,
            this.menuItemTVASeperatorDelete,
            this.menuItemTVADelete,
            this.mnuCopyPasteSeperator,
            this.mnuCopyAnimation,
            this.mnuPasteAnimation,
            this.menuItemTVAExportSoundSeperator,
            this.menuItemTVAExportSound,
            this.menuItemTVAExportMorphSettingSeperator,
            this.menuItemTVAExportMorphSetting,
            this.mnuNewAniGroupSeperator,
            this.mnuNewAniGroup,
            this.menuItemTVAProperySeperator,
            this.menuItemTVAPropery});
			// 
			// menuItemTVASelect
			// 
			this.menuItemTVASelect.Index = 0;
			this.menuItemTVASelect.Text = "Select";
			this.menuItemTVASelect.Click += new System.EventHandler(this.btnSelectWithAnimation_Click);
			// 
			// menuItemTVASeperatorRename
			// 
			this.menuItemTVASeperatorRename.Index = 1;
			this.menuItemTVASeperatorRename.Text = "-";
			// 
			// menuItemTVARename
			// 
			this.menuItemTVARename.Index = 2;
			this.menuItemTVARename.Text = "Rename";
			this.menuItemTVARename.Click += new System.EventHandler(this.menuItemTVARename_Click);
			// 
			// menuItemTVASeperatorDelete
			// 
			this.menuItemTVASeperatorDelete.Index = 3;
			this.menuItemTVASeperatorDelete.Text = "-";
			// 
			// menuItemTVADelete
			// 
			this.menuItemTVADelete.Index = 4;
			this.menuItemTVADelete.Text = "Delete";
			this.menuItemTVADelete.Click += new System.EventHandler(this.menuItemTVADelete_Click);
			// 
			// mnuCopyPasteSeperator
			// 
			this.mnuCopyPasteSeperator.Index = 5;
			this.mnuCopyPasteSeperator.Text = "-";
			// 
			// mnuCopyAnimation
			// 
			this.mnuCopyAnimation.Index = 6;
			this.mnuCopyAnimation.Text = "Copy";
			this.mnuCopyAnimation.Click += new System.EventHandler(this.mnuCopyAnimation_Click);
			// 
			// mnuPasteAnimation
			// 
			this.mnuPasteAnimation.Index = 7;
			this.mnuPasteAnimation.Text = "Paste";
			this.mnuPasteAnimation.Click += new System.EventHandler(this.mnuPasteAnimation_Click);
			// 
			// menuItemTVAExportSoundSeperator
			// 
			this.menuItemTVAExportSoundSeperator.Index = 8;
			this.menuItemTVAExportSoundSeperator.Text = "-";
			// 
			// menuItemTVAExportSound
			// 
			this.menuItemTVAExportSound.Index = 9;
			this.menuItemTVAExportSound.Text = "Export sound file";
			this.menuItemTVAExportSound.Click += new System.EventHandler(this.menuItemTVAExportSound_Click);
			// 
			// menuItemTVAExportMorphSettingSeperator
			// 
			this.menuItemTVAExportMorphSettingSeperator.Index = 10;
			this.menuItemTVAExportMorphSettingSeperator.Text = "-";
			// 
			// menuItemTVAExportMorphSetting
			// 
			this.menuItemTVAExportMorphSetting.Index = 11;
			this.menuItemTVAExportMorphSetting.Text = "Export morph setting";
			this.menuItemTVAExportMorphSetting.Click += new System.EventHandler(this.menuItemTVAExportMorphSetting_Click);
			// 
			// mnuNewAniGroupSeperator
			// 
			this.mnuNewAniGroupSeperator.Index = 12;
			this.mnuNewAniGroupSeperator.Text = "-";
			// 
			// mnuNewAniGroup
			// 
			this.mnuNewAniGroup.Index = 13;
			this.mnuNewAniGroup.Text = "New group folder";
			this.mnuNewAniGroup.Click += new System.EventHandler(this.mnuNewAniGroup_Click);
			// 
			// menuItemTVAProperySeperator
			// 
			this.menuItemTVAProperySeperator.Index = 14;
			this.menuItemTVAProperySeperator.Text = "-";
			// 
			// menuItemTVAPropery
			// 
			this.menuItemTVAPropery.Index = 15;
			this.menuItemTVAPropery.Text = "Properties";
			this.menuItemTVAPropery.Click += new System.EventHandler(this.menuItemTVAPropery_Click);
			// 
			// TVEngageCntxtMn
			// 
			this.TVEngageCntxtMn.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemTVESelect,
            this.menuItemTVESeperatorRename,
            this.menuItemTVERename,
            this.menuItemTVESeperatorDelete,
            this.menuItemTVEDelete});
			// 
			// menuItemTVESelect
			// 
			this.menuItemTVESelect.Index = 0;
			this.menuItemTVESelect.Text = "Select";
			this.menuItemTVESelect.Click += new System.EventHandler(this.btnSelectEngagedAnimation_Click);
			// 
			// menuItemTVESeperatorRename
			// 
			this.menuItemTVESeperatorRename.Index = 1;
			this.menuItemTVESeperatorRename.Text = "-";
			// 
			// menuItemTVERename
			// 
			this.menuItemTVERename.Index = 2;
			this.menuItemTVERename.Text = "Rename";
			this.menuItemTVERename.Click += new System.EventHandler(this.menuItemTVERename_Click);
			// 
			// menuItemTVESeperatorDelete
			// 
			this.menuItemTVESeperatorDelete.Index = 3;
			this.menuItemTVESeperatorDelete.Text = "-";
			// 
			// menuItemTVEDelete
			// 
			this.menuItemTVEDelete.Index = 4;
			this.menuItemTVEDelete.Text = "Delete";
			this.menuItemTVEDelete.Click += new System.EventHandler(this.menuItemTVEDelete_Click);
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
            this.mnuExport,
            this.menuItemImportAnimation,
            this.menuItem28,
            this.mnuEnableStudioInfoSetting,
            this.menuItem3,
            this.menuItem23,
            this.menuItem29,
            this.mnuClose});
			this.menuItemImport.Text = "File";
			// 
			// mnuExport
			// 
			this.mnuExport.Index = 0;
			this.mnuExport.Text = "Export to external file";
			this.mnuExport.Visible = false;
			this.mnuExport.Click += new System.EventHandler(this.mnuExport_Click);
			// 
			// menuItemImportAnimation
			// 
			this.menuItemImportAnimation.Index = 1;
			this.menuItemImportAnimation.Text = "Import from external file";
			this.menuItemImportAnimation.Visible = false;
			// 
			// menuItem28
			// 
			this.menuItem28.Index = 2;
			this.menuItem28.Text = "-";
			this.menuItem28.Visible = false;
			// 
			// mnuEnableStudioInfoSetting
			// 
			this.mnuEnableStudioInfoSetting.Index = 3;
			this.mnuEnableStudioInfoSetting.Text = "Enable studio info setting";
			this.mnuEnableStudioInfoSetting.Click += new System.EventHandler(this.mnuEnableStudioInfoSetting_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 4;
			this.menuItem3.Text = "Unhide hidden studio folders";
			this.menuItem3.Click += new System.EventHandler(this.menuItemTVCViewHiddenStudio_Click);
			// 
			// menuItem23
			// 
			this.menuItem23.Index = 5;
			this.menuItem23.Text = "New studio folder";
			this.menuItem23.Click += new System.EventHandler(this.menuItemTVCNewStudioFolder_Click);
			// 
			// menuItem29
			// 
			this.menuItem29.Index = 6;
			this.menuItem29.Text = "-";
			// 
			// mnuClose
			// 
			this.mnuClose.Index = 7;
			this.mnuClose.Text = "Close";
			this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
			// 
			// AnimationExplorer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.ClientSize = new System.Drawing.Size(998, 691);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(27)))), ((int)(((byte)(27)))));
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.Name = "AnimationExplorer";
			this.Text = "Object Management Form";
			this.Closed += new System.EventHandler(this.AnimationExplorer_Closed);
			this.Load += new System.EventHandler(this.AnimationExplorer_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AnimationExplorer_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.gbxNumVertticesAndFaces.ResumeLayout(false);
			this.gbxNumVertticesAndFaces.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
