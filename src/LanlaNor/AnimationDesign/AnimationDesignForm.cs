/*
 * Builds the main design window and the state that lives on it. The constructor registers the form
 * as AbstractGraphicWindow.mainForm. It shows a loading form and runs the designer setup, then
 * swaps four dummy panels for ViewPortPanel instances. It builds two floating dock panels by hand,
 * spline tools and tweak settings, and links them into the window list. Next it creates and places
 * the tool, mod and bar controls, hooks bar callbacks and menu popups, and only then resumes
 * layout and applies auto size. The fields hold per-layout viewport slots, camera settings and
 * split ratios, plus tables of dock panels and toolbar images.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationDesignForm : LanlaNor.BaseAppForm
	{
		/// <summary>
		/// Index of the colour scheme. The numbers match scheme choices defined elsewhere (the dock
		/// caption schemes of Preference > Colors); the form takes the scheme's look.
		/// </summary>
		public int DxpScheme
		{
			// Reads the stored index, which can differ from the skin in use if an out-of-range
			// value was set.
			get { return dxpScheme; }
			set
			{
				// The index is stored even when it is out of range. The skin changes only for 0 to
				// 8: setting 9 or -1 keeps the old skin but still changes what the getter returns.
				dxpScheme = value;
				if (value >= 0 && value < DxpSchemeNames.Length) defaultLookAndFeel1.LookAndFeel.SkinName = DxpSchemeNames[value];
			}
		}
		/// <summary>
		/// A field initializer does not go through the setter, so this 7 (which would map to "Dark"
		/// in DxpSchemeNames) applies no skin by itself.
		/// </summary>
		int dxpScheme = 7;
		/// <summary>
		/// Nine names, so DxpScheme values 0 through 8 are the only ones that reach the skin.
		/// </summary>
		static readonly string[] DxpSchemeNames = { "Standard", "Caramel", "iMaginary", "Lilian", "Money Twins", "Black", "Blue", "Dark", "WindowsXP" };
		/// <summary>How fast auto-hidden dock panels hide (1 to 10): the dock manager's.</summary>
		public int dockHideSpeed
		{
			// Holds no value of its own: reads and writes go straight to
			// dockManager1.AutoHideSpeed.
			get { return dockManager1.AutoHideSpeed; }
			set { dockManager1.AutoHideSpeed = value; }
		}
		
		#region File History
		/// <summary>
		/// Default cap of 20 recent file entries.
		/// </summary>
		public int maxFileHistory = 20;
		public ArrayList recentFiles = new ArrayList();
		private ArrayList recentFileMenuItems = new ArrayList();
		#endregion

		/// <summary>
		/// Defaults of 600 by 400; the constructor overwrites both with the form's MinimumSize.
		/// </summary>
		public int startWidth = 600;
		public int startHeight = 400;
		public FormWindowState startWindowState = FormWindowState.Maximized;
		public int lineWidth = 2;

		#region OnFormActivated
		private bool canRenderOnceInternal = true;
		public bool canRenderOverAll = true;
		#endregion

		#region Smart Tips
		/// <summary>
		/// Point is a value type, so each of these two fields holds its own copy of the shared
		/// start location.
		/// </summary>
		public Point SmartTipsSystemLocation = GraphicForm.MiscFormStartLocation;
		public Point ToolInstantHelpSystemLocation = GraphicForm.MiscFormStartLocation;
		#endregion

		private ArrayList checkMenuItemList = new ArrayList();
		private ArrayList dockWindowMenuItemList = new ArrayList();
		private Hashtable tb_FloatDockPanelsOnEndDocking1 = new Hashtable();
		private Hashtable tb_FloatDockPanelsOnEndDocking2 = new Hashtable();
		private Hashtable tb_dp_FloatForm = new Hashtable();
		private float idleTimeThreshold = 0.1f;
		/// <summary>
		/// Starts at -1, unlike the positive idle thresholds around it.
		/// </summary>
		private float renderingRepeatTime = -1;
		public bool renderfinished = true;
		
		// For Update Viewport only by moving mouse
		private float idleTimeThreshold_ViewportRefresh = 0.5f;
		private ArrayList mnuUserTools = new ArrayList();
		public ArrayList userToolWindowControls = new ArrayList();
		private ArrayList userToolWindowDockPanels = new ArrayList();
		private ArrayList userToolWindowDockPanel_Containers = new ArrayList();
		public  ArrayList floatDPs = new ArrayList();
		private Hashtable tb_dp_Ctrls = new Hashtable();
		
		// Visual Tool Image Manipulation
		private Hashtable tb_BarItem_ImgIndexOriginal = new Hashtable();
		private Hashtable tb_BarItem_ImgIndexCurrent = new Hashtable();
		private Hashtable tb_BarItem_ImgIndexChecked = new Hashtable();
		private ArrayList toolBarImages_Original = new ArrayList();
		private Hashtable tb_Index_IndexOriginal = new Hashtable();
		
		// Edge Color BarItem Index
		private int edgeColorBarItemIndex = -1;
		/// <summary>
		/// Both edge colour indexes start at -1, outside any valid list index.
		/// </summary>
		private int edgeColorBarItemIndex2 = -1;
		
		// Association With DX DockPanel in Preset Name
		private ArrayList coubleClickableBarItems = new ArrayList();
		/// <summary>
		/// Filled in the constructor with the same 22 dock panels as miscDockPanels.
		/// </summary>
		private ArrayList allDockPanels = new ArrayList();
		private ArrayList miscDockPanels = new ArrayList();
		public  ArrayList hiddenDockPanelIDs = new ArrayList();
		public  ArrayList visibleDockPanelIDs = new ArrayList();
		
		/// <summary>
		/// Defaults to true.
		/// </summary>
		public bool DockPanelCaptionFontUsingGUIScale = true;
		
		private Hashtable hotBoxDockPanelSizeTable = new Hashtable();
		private ArrayList hotBoxDockPanels = new ArrayList();
		
		public bool canInterruptCompositeThreadOnHotWindowClosed = true;

		private string strDebug = String.Empty;
		/// <summary>
		/// Ten times idleTimeThreshold (1.0 against 0.1).
		/// </summary>
		private float idleTimeThresholdKeyHooking = 1.0f;
		
		/// <summary>
		/// Both activation flags start true.
		/// </summary>
		private bool activatedInternal = true;
		private bool firstimeDeactivating = true;
		
		#region Set Backcolor of Good3DViewPortPanel
		/// <summary>
		/// One slot per viewport in each layout, so the array size equals the number of viewports:
		/// Four has 4, each Three layout has 3, each Two layout has 2 and One has 1. Each slot holds
		/// the index of the view shown there; they start in order, as Reset Layout (ClearLayoutHistry) sets them.
		/// </summary>
		public int [] viewPortLayout_Four = new int[] { 0, 1, 2, 3 };
		public int [] viewPortLayout_ThreeTop = new int[] { 0, 1, 2 };
		public int [] viewPortLayout_ThreeBottom = new int[] { 0, 1, 2 };
		public int [] viewPortLayout_ThreeLeft = new int[] { 0, 1, 2 };
		public int [] viewPortLayout_ThreeRight = new int[] { 0, 1, 2 };
		public int [] viewPortLayout_TwoHorizontal = new int[] { 0, 1 };
		public int [] viewPortLayout_TwoVertical = new int[] { 0, 1 };
		public int [] viewPortLayout_One = new int[] { 0 };
		#endregion
		
		/// <summary>
		/// Each camera array is sized to its layout's slot count (4, 3, 3, 3, 3, 2, 2, 1). Index i
		/// here lines up with index i of the matching viewPortLayout array.
		/// </summary>
		public AbstractGraphicWindow.ViewPortSettings [] viewPortLayout_Four_CamSettings = new AbstractGraphicWindow.ViewPortSettings[4];
		public AbstractGraphicWindow.ViewPortSettings [] viewPortLayout_ThreeTop_CamSettings = new AbstractGraphicWindow.ViewPortSettings[3];
		public AbstractGraphicWindow.ViewPortSettings [] viewPortLayout_ThreeBottom_CamSettings = new AbstractGraphicWindow.ViewPortSettings[3];
		public AbstractGraphicWindow.ViewPortSettings [] viewPortLayout_ThreeLeft_CamSettings = new AbstractGraphicWindow.ViewPortSettings[3];
		public AbstractGraphicWindow.ViewPortSettings [] viewPortLayout_ThreeRight_CamSettings = new AbstractGraphicWindow.ViewPortSettings[3];
		public AbstractGraphicWindow.ViewPortSettings [] viewPortLayout_TwoHorizontal_CamSettings = new AbstractGraphicWindow.ViewPortSettings[2];
		public AbstractGraphicWindow.ViewPortSettings [] viewPortLayout_TwoVertical_CamSettings = new AbstractGraphicWindow.ViewPortSettings[2];
		public AbstractGraphicWindow.ViewPortSettings [] viewPortLayout_One_CamSettings = new AbstractGraphicWindow.ViewPortSettings[1];


		#region Set ViewportRatio for each layout
		/// <summary>
		/// Every layout starts with 0.5 for both the width ratio and the height ratio.
		/// </summary>
		public float viewPortWRatio_Four = 0.5f;
		public float viewPortHRatio_Four = 0.5f;
		public float viewPortWRatio_ThreeTop = 0.5f;
		public float viewPortHRatio_ThreeTop = 0.5f;
		public float viewPortWRatio_ThreeBottom = 0.5f;
		public float viewPortHRatio_ThreeBottom = 0.5f;
		public float viewPortWRatio_ThreeLeft = 0.5f;
		public float viewPortHRatio_ThreeLeft = 0.5f;
		public float viewPortWRatio_ThreeRight = 0.5f;
		public float viewPortHRatio_ThreeRight = 0.5f;
		public float viewPortWRatio_TwoHorizontal = 0.5f;
		public float viewPortHRatio_TwoHorizontal = 0.5f;
		public float viewPortWRatio_TwoVertical = 0.5f;
		public float viewPortHRatio_TwoVertical = 0.5f;
		public float viewPortWRatio_One = 0.5f;
		public float viewPortHRatio_One = 0.5f;
		#endregion
		
		/// <summary>
		/// startForm goes to the base form; supressed decides whether the window starts hidden and
		/// minimized.
		/// </summary>
		public AnimationDesignForm(bool supressed, Form startForm, int startWidth, int startHeight, FormWindowState startWindowState) : base(startForm)
		{			
			// Set first, so any code run from this constructor that reads
			// AbstractGraphicWindow.mainForm already finds this form.
			AbstractGraphicWindow.mainForm = this;

			// One layout object per layout, each given this form; they match the eight
			// viewPortLayout arrays above.
			isLayout_Four = new IsLayout_Four(this);
			isLayout_ThreeTop = new IsLayout_ThreeTop(this);
			isLayout_ThreeBottom = new IsLayout_ThreeBottom(this);
			isLayout_ThreeLeft = new IsLayout_ThreeLeft(this);
			isLayout_ThreeRight = new IsLayout_ThreeRight(this);
			isLayout_TwoHorizontal = new IsLayout_TwoHorizontal(this);
			isLayout_TwoVertical = new IsLayout_TwoVertical(this);
			isLayout_One = new IsLayout_One(this);

			// DevExpress counts this delay in milliseconds, so tooltips stay up for about 500
			// seconds.
			toolTipController.AutoPopDelay = 500000;
			
			ActivateLoadingForm();
			
			// Set before InitializeComponent, so the flag is already on while the designer-built
			// controls are created and sized.
			barDockControlSizeEventBlocked = true;
			
			// The designer controls used from here on (dummy panels, dock panels, cbxGrid boxes,
			// popup containers) are set up in this call, so code touching them must stay below it.
			InitializeComponent();
		
			popupControlContainer3DCLink.Size = new Size(314,248);
			
			this.Icon = AbstractGraphicWindow.FormIcon;
			// At 0.01 opacity the form is nearly invisible while it is built. The Shown handler is
			// attached next.
			this.Opacity = 0.01f;
			
			this.Shown += new System.EventHandler(this.AnimationDesignForm_Shown);
			canAlterBackColor = false;
			
			// All four grid check boxes take image 18 of imageListTwoShotG8.
			cbxGrid0.ImageIndex = 18;
			cbxGrid1.ImageIndex = 18;
			cbxGrid2.ImageIndex = 18;
			cbxGrid3.ImageIndex = 18;
			
			cbxGrid0.ImageList = imageListTwoShotG8;
			cbxGrid1.ImageList = imageListTwoShotG8;
			cbxGrid2.ImageList = imageListTwoShotG8;
			cbxGrid3.ImageList = imageListTwoShotG8;
			
			AbstractGraphicWindow.AddToolTipControl(toolTip1);
			
			CreateUserToolDockPanels();	// Add User Tools DockPanels
			CreateHotBoxDockPanel();
			
			// The selected-viewport border takes its colour from panelSelectedB's back colour.
			SetViewportBorderColor(true, panelSelectedB.BackColor);
			
			this.Activated += new EventHandler(this.AnimationDesignForm_Activated);
			this.Deactivate += new EventHandler(AnimationDesignForm_Deactivate);
			
			SuspendUILayout();
			
			// Each ViewPortPanel copies the location and size of its designer dummy, so the dummy
			// only fixes the spot. The dummies are hidden once all four real panels are added.
			panel1 = new ViewPortPanel(this);
			panel1.Location = panel1_Dummy.Location;
			panel1.Size = panel1_Dummy.Size;
			this.Controls.Add(panel1);
			
			panel2 = new ViewPortPanel(this);
			panel2.Location = panel2_Dummy.Location;
			panel2.Size = panel2_Dummy.Size;
			this.Controls.Add(panel2);
			
			panel3 = new ViewPortPanel(this);
			panel3.Location = panel3_Dummy.Location;
			panel3.Size = panel3_Dummy.Size;
			this.Controls.Add(panel3);
			
			panel4 = new ViewPortPanel(this);
			panel4.Location = panel4_Dummy.Location;
			panel4.Size = panel4_Dummy.Size;
			this.Controls.Add(panel4);
			
			// With these styles the form paints itself in WM_PAINT only, skipping a separate
			// background erase. Drawing goes through an off-screen buffer.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			
			// The dummies stay in the form but are hidden, so only the ViewPortPanel copies show.
			panel1_Dummy.Visible = false;
			panel2_Dummy.Visible = false;
			panel3_Dummy.Visible = false;
			panel4_Dummy.Visible = false;
			
			// SnappingController Settings
			modelingSnappingControler = new ModelingSnappingControler(this);
			modelingSelectionToolController = new ModelingSelectionToolController(this);
			modelingCullModeController = new ModelingCullModeController(this);
			modelingSymmetryCutController = new ModelingSymmetryCutController(this);
			modelingWindowListController = new ModelingWindowListController(this);
			
			//
			// dockPanelSplineTools
			//
			dockPanelSplineTools = new global::DevExpress.XtraBars.Docking.DockPanel();
			dockPanelSplineTools_Container = new global::DevExpress.XtraBars.Docking.ControlContainer();
			
			// One 217 by 844 size is used for FloatSize, OriginalSize and Size alike.
			Size dockPanelSplineToolsSize = new System.Drawing.Size(217, 844);
	
			dockPanelSplineTools.Appearance.BackColor = System.Drawing.Color.DarkGray;
			dockPanelSplineTools.Appearance.Options.UseBackColor = true;
			dockPanelSplineTools.Controls.Add(this.dockPanelSplineTools_Container);
			dockPanelSplineTools.Dock = DevExpress.XtraBars.Docking.DockingStyle.Float;
			dockPanelSplineTools.FloatLocation = new System.Drawing.Point(423, 100);
			dockPanelSplineTools.FloatSize = dockPanelSplineToolsSize;
			dockPanelSplineTools.ID = new System.Guid("ffbef3e4-a67a-4d2a-900b-b74b46faae29");
			// Docked location sits far off screen; the panel floats at (423, 100) and starts
			// hidden.
			dockPanelSplineTools.Location = new System.Drawing.Point(-32768, -32768);
			dockPanelSplineTools.Name = "dockPanelSplineTools";
			dockPanelSplineTools.OriginalSize = dockPanelSplineToolsSize;
			dockPanelSplineTools.SavedIndex = 3;
			dockPanelSplineTools.Size = dockPanelSplineToolsSize;
			dockPanelSplineTools.Text = "Spline Tools";
			dockPanelSplineTools.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
			dockPanelSplineTools.GotFocus += new EventHandler(dockPanelSplineTools_GotFocus);
			// The soft selection window shares the spline tools focus handler.
			dockPanelSoftSelection.GotFocus += new EventHandler(dockPanelSplineTools_GotFocus);
			
			
			//
			// dockPanelSplineTools_Container
			//
			dockPanelSplineTools_Container.Location = new System.Drawing.Point(2, 24);
			dockPanelSplineTools_Container.Name = "dockPanelSplineTools_Container";
			// The 389 by 327 container differs from the panel size; AutoScroll lets content larger
			// than the container scroll.
			dockPanelSplineTools_Container.Size = new System.Drawing.Size(389, 327);
			dockPanelSplineTools_Container.TabIndex = 0;
			dockPanelSplineTools_Container.AutoScroll = true;
			
			// Registered as a hidden panel of dockManager1, so the manager owns it from the start
			// while it is not shown.
			this.dockManager1.HiddenPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
                                                                                       this.dockPanelSplineTools});
			
			//
			// cbxWindowSplineTools
			//
			cbxWindowSplineTools = new DevExpress.XtraEditors.CheckEdit();
			popupControlContainerWindowList.Controls.Add(cbxWindowSplineTools);
			// The window list popup grows by 26 pixels per added check box: its 23-pixel height
			// plus a 3-pixel gap. The two boxes added here make it 52 pixels taller.
			popupControlContainerWindowList.Size = new Size(popupControlContainerWindowList.Width, popupControlContainerWindowList.Height + 23 + 3);
			cbxWindowSplineTools.Location = new System.Drawing.Point(3, 508);
			cbxWindowSplineTools.MenuManager = this.barManager1;
			cbxWindowSplineTools.Name = "cbxWindowSplineTools";
			cbxWindowSplineTools.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
			cbxWindowSplineTools.Properties.Caption = "Spline Tools";
			cbxWindowSplineTools.Size = new System.Drawing.Size(158, 23);
			cbxWindowSplineTools.TabIndex = 35;
			cbxWindowSplineTools.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			
			// Links the check box to its dock panel in the window list, so the box stands for that
			// window.
			modelingWindowListController.Add(cbxWindowSplineTools, dockPanelSplineTools);
			
			splineToolsControl = new SplineToolsControl(this);
			dockPanelSplineTools_Container.Controls.Add(splineToolsControl);
			

			//
			// dockPanelTweakSettings
			//
			
			dockPanelTweakSettings = new DevExpress.XtraBars.Docking.DockPanel();
			dockPanelTweakSettings_Container = new global::DevExpress.XtraBars.Docking.ControlContainer();
			
			Size dockPanelTweakSettingsSize = new System.Drawing.Size(217, 844);
	
			dockPanelTweakSettings.Appearance.BackColor = System.Drawing.Color.DarkGray;
			dockPanelTweakSettings.Appearance.Options.UseBackColor = true;
			dockPanelTweakSettings.Controls.Add(this.dockPanelTweakSettings_Container);
			dockPanelTweakSettings.Dock = DevExpress.XtraBars.Docking.DockingStyle.Float;
			dockPanelTweakSettings.FloatLocation = new System.Drawing.Point(423, 100);
			dockPanelTweakSettings.FloatSize = dockPanelTweakSettingsSize;
			dockPanelTweakSettings.ID = new System.Guid("a0cc2bb2-bc88-45b4-9241-2f13dd0a0ddb");
			dockPanelTweakSettings.Location = new System.Drawing.Point(-32768, -32768);
			dockPanelTweakSettings.Name = "dockPanelTweakSettings";
			dockPanelTweakSettings.OriginalSize = dockPanelTweakSettingsSize;
			dockPanelTweakSettings.SavedIndex = 3;
			dockPanelTweakSettings.Size = dockPanelTweakSettingsSize;
			dockPanelTweakSettings.Text = "Tweak Settings";
			dockPanelTweakSettings.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;

			
			//
			// dockPanelTweakSettings_Container
			//
			
			dockPanelTweakSettings_Container.Location = new System.Drawing.Point(2, 24);
			dockPanelTweakSettings_Container.Name = "dockPanelTweakSettings_Container";
			dockPanelTweakSettings_Container.Size = new System.Drawing.Size(389, 327);
			dockPanelTweakSettings_Container.TabIndex = 0;
			dockPanelTweakSettings_Container.AutoScroll = true;
			
			// Registered as hidden with dockManager1, like the spline tools panel.
			this.dockManager1.HiddenPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
                                                                                       this.dockPanelTweakSettings});
			
			//
			// cbxWindowTweakSettings
			//
			cbxWindowTweakSettings = new DevExpress.XtraEditors.CheckEdit();
			popupControlContainerWindowList.Controls.Add(this.cbxWindowTweakSettings);
			popupControlContainerWindowList.Size = new Size(popupControlContainerWindowList.Width, popupControlContainerWindowList.Height + 23 + 3);
			
			// At y 531, which is 508 plus 23, so this box sits right under the spline tools box.
			// Both boxes use TabIndex 35.
			cbxWindowTweakSettings.Location = new System.Drawing.Point(3, 531);
			cbxWindowTweakSettings.MenuManager = this.barManager1;
			cbxWindowTweakSettings.Name = "cbxWindowTweakSettings";
			cbxWindowTweakSettings.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
			cbxWindowTweakSettings.Properties.Caption = "Tweak Settings";
			cbxWindowTweakSettings.Size = new System.Drawing.Size(158, 23);
			cbxWindowTweakSettings.TabIndex = 35;
			cbxWindowTweakSettings.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			
			modelingWindowListController.Add(cbxWindowTweakSettings, dockPanelTweakSettings);
			
			miscModControl = new MiscModControl(this);
			dockPanelTweakSettings_Container.Controls.Add(miscModControl);
			// Called after the control is in its container, the same order used for
			// sceneInfoControl and modellingControlBottomBar.
			miscModControl.SetSizeEventControl();
			
			// Keyboard Controler
			keyboardControler = new KeyboardControler(this, 
			                                          new LanlaNor.KeyboardControler.OnFormKeyDown(this.OnFormKeyDown),
			                                          new LanlaNor.KeyboardControler.BeforeFormKeyUp(this.BeforeFormKeyUp),
			                                          new LanlaNor.KeyboardControler.OnFormKeyUp(this.OnFormKeyUp),
			                                          new LanlaNor.KeyboardControler.OnFormKeyPressed(this.OnFormKeyPressed));

			
			// The instruction box is collapsed to zero height, and panel1 moves up to where it
			// was.
			txtInstruction.Height = 0;
			panel1.Location = txtInstruction.Location;

			modelDesignMainControl = new ModelDesignMainControl(this);
			panelMainControl.Controls.Add(modelDesignMainControl);
						
			// Animation Layer
			animationSplineControl = new AnimationSplineControl(this);
			
			// In WinForms z-order the control added first sits in front where children overlap, so
			// the spline control is above the main animation control.
			panelAnimationInner.Controls.Add(animationSplineControl);
			
			animationMainControl = new AnimationMainControl(this);
			
			panelAnimationInner.Controls.Add(animationMainControl);
			
			
			
			// Mesh Edit Layer
			xFileMeshControl = new XFileMeshControl(this);
			xFileBoneControl = new XFileBoneControl(this);
			xFilePaintControl = new XFilePaintControl(this);
			
			// The three mesh edit controls share panelMeshEditInner; the first one added is
			// frontmost where they overlap.
			panelMeshEditInner.Controls.Add(xFileMeshControl);
			panelMeshEditInner.Controls.Add(xFileBoneControl);
			panelMeshEditInner.Controls.Add(xFilePaintControl);

			//
			// Object Mod
			//
			rotateObjectControl = new RotateObjectControl(this);
			poseCopyPasteControl = new PoseCopyPasteControl(this);
			rotateBoneControl = new RotateBoneControl(this);
			// This instance is created with null and replaced later by boneModControl's own
			// moveBoneControl.
			moveBoneControl = new MoveBoneControl(this, null);
			symmetryBoneSwapControl = new SymmetryBoneSwapControl(this);
			swingSpinBoneControl = new SwingSpinBoneControl(this);
			lightSettingControl = new LightSettingControl(this);
			radiantParticleEffectSettingControl = new RadiantParticleEffectSettingControl(this);
			
			explosionParticleEffectSettingControl = new ExplosionParticleEffectSettingControl(this);
			cameratSettingControl = new CameratSettingControl(this);
			sweepFlameSettingControl = new SweepFlameSettingControl(this);
			haloSettingControl = new HaloSettingControl(this);
			flagSettingControl = new FlagSettingControl(this);
			
			waterSettingControl = new WaterSettingControl(this);
			bladeSettingControl = new BladeSettingControl(this);
			moveObjectControl = new MoveObjectControl(this);
			scaleObjectControl = new ScaleObjectControl(this);
			attachObjectControl = new AttachObjectControl(this);
			
			splineSymmetryOpControl = new SplineSymmetryOpControl(this);
			splineVertexSelectionMethodControl = new SplineVertexSelectionMethodControl(this);
			skinningBoneControl = new SkinningBoneControl(this);
			skinningOpControl = new SkinningOpControl(this);
			skinningSymmetryOpControl = new SkinningSymmetryOpControl(this);
			
			// Object Modification Bar for Modelder
			objectModificationBar = new ObjectModificationBar(this);

			// Added straight to the form, like the top bar and workplane control below.
			this.Controls.Add(objectModificationBar);

			// Modelling Control Top Bar
			modellingControlTopBar = new ModellingControlTopBar(this);
			
			// These two handlers run once here, so the starting options apply before any change
			// event fires.
			OnSelectionBoundingStyleChanged();
			OnModelBackFaceColorOptionChanged();
			// Assigned with =, so it replaces any delegate already there, and it is invoked right
			// away for the starting state.
			modellingControlTopBar.onUpdateAllViewStatusChanged = new ModellingControlTopBar.OnUpdateAllViewStatusChanged(OnUpdateAllViewStatusChanged);
			OnUpdateAllViewStatusChanged();
			this.Controls.Add(modellingControlTopBar);
			
			workplaneCtrl = new WorkplaneCtrl(this);
			this.Controls.Add(workplaneCtrl);
			
			// Modelling Control Bottom Bar
			modellingControlBottomBar = new ModellingControlBottomBar(this);
			// The bar stands in the Manipulation window at the bottom (View > Windows > Manipulation),
			// which is made as high as the bar.
			dockPanelManipulation_Container.Controls.Add(modellingControlBottomBar);
			modellingControlBottomBar.SetSizeEventControl();
			// Grows the Manipulation window by the gap between bar and container. If the bar is 60
			// high and the container 40, the window gains 20 pixels.
			dockPanelManipulation.Height += modellingControlBottomBar.Height - dockPanelManipulation_Container.Height;
			
			// The four callbacks assigned with = replace any earlier delegate; the two attached
			// with += add to whatever is already there.
			modellingControlBottomBar.onSnappingOptionChanged = new ModellingControlBottomBar.OnSnappingOptionChanged(OnSnappingOptionChangedInButtonControl);
			modellingControlBottomBar.onSymmetryOptionChanged = new ModellingControlBottomBar.OnSymmetryOptionChanged(OnSymmetryOptionChangedInButtonControl);
			modellingControlBottomBar.onManipulatorPivotPositionStyleChanged = new ModellingControlBottomBar.OnManipulatorPivotPositionStyleChanged(OnManipulatorPivotPositionStyleChanged);
			modellingControlBottomBar.onManipulatorOrientationStyleChanged = new ModellingControlBottomBar.OnManipulatorOrientationStyleChanged(OnManipulatorOrientationStyleChanged);
			modellingControlBottomBar.onSavedTransformShowStateChanged += new ModellingControlBottomBar.OnSavedTransformShowStateChanged(OnSavedTransformShowStateChanged);
			modellingControlBottomBar.onInputSpaceChanged += new ModellingControlBottomBar.OnInputSpaceChanged(OnUsingSavedTransformAsInputStateChanged);
			
			// Run once after hooking, so pivot and orientation start from the bar's current
			// settings.
			OnManipulatorPivotPositionStyleChanged();
			OnManipulatorOrientationStyleChanged();
			
			modellingSoftSelectionControl = new SoftSelectionControl(this);
			// Watches the soft selection enable box of the modelling soft selection control.
			modellingSoftSelectionControl.cbxVertexSoftSelectionEnable.CheckedChanged += new EventHandler(this.cbxVertexSoftSelectionEnableModeling_CheckedChanged);
			
			transformListControl = new TransformListControl(this);
			toolSearchControl = new ToolSearchControl(this);
			mathSelectionControl = new MathSelectionControl(this);
			// Each fills its window of the View > Windows list.
			transformListControl.Dock = toolSearchControl.Dock = mathSelectionControl.Dock = modellingSoftSelectionControl.Dock = DockStyle.Fill;
			dockPanelTransformList_Container.Controls.Add(transformListControl);
			dockPanelSoftSelection_Container.Controls.Add(modellingSoftSelectionControl);
			dockPanelToolSearch_Container.Controls.Add(toolSearchControl);
			dockPanelMathSelection_Container.Controls.Add(mathSelectionControl);
			// The scene info and the light setting key each stand in their own window.
			sceneInfoControl = new SceneInfoControl(this);
			dockPanelSceneInfo_Container.Controls.Add(sceneInfoControl);
			// The size hook is set after the control is placed in its container.
			sceneInfoControl.SetSizeEventControl();
			lightSettingControl.Visible = true;
			dockPanelLightSettings_Container.Controls.Add(lightSettingControl);
			// Reacts whenever the smart tips container changes visibility.
			dockPanelSmartTips_Container.VisibleChanged += new EventHandler(dockPanelSmartTips_Container_VisibleChanged);
			
			paintModControl = new PaintModControl(this);
			vertexModControl = new VertexModControl(this);
			edgeModControl = new EdgeModControl(this);
			borderModControl = new BorderModControl(this);
			polygonModControl = new PolygonModControl(this);
			componentModControl = new ComponentModControl(this);
			bodyModControl = new BodyModControl(this);
			boneModControl = new BoneModControl(this);
			skinModControl = new SkinModControl(this);
			
			moveBoneControl = boneModControl.moveBoneControl;		// Since there are several references of moveBoneControl, so move it to bone mod container
			
			// All nine mod controls take gbxMod's location, so they overlap at one point inside
			// gbxMain.
			paintModControl.Location = modelDesignMainControl.gbxMod.Location;
			vertexModControl.Location = modelDesignMainControl.gbxMod.Location;
			edgeModControl.Location = modelDesignMainControl.gbxMod.Location;
			borderModControl.Location = modelDesignMainControl.gbxMod.Location;
			polygonModControl.Location = modelDesignMainControl.gbxMod.Location;
			componentModControl.Location = modelDesignMainControl.gbxMod.Location;
			bodyModControl.Location = modelDesignMainControl.gbxMod.Location;
			boneModControl.Location = modelDesignMainControl.gbxMod.Location;
			skinModControl.Location = modelDesignMainControl.gbxMod.Location;
			
			modelDesignMainControl.gbxMain.Controls.Add(paintModControl);
			modelDesignMainControl.gbxMain.Controls.Add(vertexModControl);
			modelDesignMainControl.gbxMain.Controls.Add(edgeModControl);
			modelDesignMainControl.gbxMain.Controls.Add(borderModControl);
			modelDesignMainControl.gbxMain.Controls.Add(polygonModControl);
			modelDesignMainControl.gbxMain.Controls.Add(componentModControl);
			modelDesignMainControl.gbxMain.Controls.Add(bodyModControl);
			modelDesignMainControl.gbxMain.Controls.Add(boneModControl);
			modelDesignMainControl.gbxMain.Controls.Add(skinModControl);
			
			// Sets both heights to the polygon mod control's bottom edge. At Y 20 and height 300
			// both become 320.
			modelDesignMainControl.gbxMain.Height = modelDesignMainControl.Height = polygonModControl.Location.Y + polygonModControl.Height;
			
			// A suppressed form starts hidden, minimized and off the taskbar.
			if(supressed)
			{
				this.Visible = false;
				this.WindowState = FormWindowState.Minimized;
				this.ShowInTaskbar = false;
			}
			
			gotoAnimationPlayer = false;
			
			// The form's MinimumSize sets these start values.
			this.startWidth = MinimumSize.Width;
			this.startHeight = MinimumSize.Height;
			
			// Set Default PanelData1 Height
			panel1.Height = 525;
			
			// 22 panels; this list adds nothing the constructor does not also add to
			// allDockPanels.
			miscDockPanels.Add(dockPanelTools);
			miscDockPanels.Add(dockPanelLightSettings);
			miscDockPanels.Add(dockPanelSoftSelection);
			miscDockPanels.Add(dockPanelManipulation);
			miscDockPanels.Add(dockPanelTransformList);
			miscDockPanels.Add(dockPanelSceneExplorer);
			miscDockPanels.Add(dockPanelSceneHierarchy);
			miscDockPanels.Add(dockPanelSteppings);
			miscDockPanels.Add(dockPanelObjectList);
			miscDockPanels.Add(dockPanelRetopo);
			miscDockPanels.Add(dockPanelSceneInfo);
			miscDockPanels.Add(dockPanelMathSelection);
			miscDockPanels.Add(dockPanelSubdEdgeCreaseGroups);
			miscDockPanels.Add(dockPanelSplineTools);
			miscDockPanels.Add(dockPanelTweakSettings);
			
			miscDockPanels.Add(dockPanelMaterialLibrary);
			miscDockPanels.Add(dockPanelToolSearch);
			miscDockPanels.Add(dockPanelSmartTips);
			miscDockPanels.Add(dockPanelManipulationInput);
			miscDockPanels.Add(dockPanelMatCap);
			miscDockPanels.Add(dockPanelSimpleMaterial);
			miscDockPanels.Add(dockPanelMaterialLibrary2);
			
			// Holds the same 22 panels as miscDockPanels but in a different order (dockPanelMatCap
			// and the material panels move). Code walking either list meets them in its own order.
			allDockPanels.Add(dockPanelTools);
			allDockPanels.Add(dockPanelLightSettings);
			allDockPanels.Add(dockPanelSoftSelection);
			allDockPanels.Add(dockPanelManipulation);
			allDockPanels.Add(dockPanelTransformList);
			allDockPanels.Add(dockPanelSceneExplorer);
			allDockPanels.Add(dockPanelSceneHierarchy);
			allDockPanels.Add(dockPanelSteppings);
			allDockPanels.Add(dockPanelMatCap);
			allDockPanels.Add(dockPanelObjectList);
			allDockPanels.Add(dockPanelRetopo);
			allDockPanels.Add(dockPanelSceneInfo);
			allDockPanels.Add(dockPanelMathSelection);
			allDockPanels.Add(dockPanelSubdEdgeCreaseGroups);
			allDockPanels.Add(dockPanelSplineTools);
			allDockPanels.Add(dockPanelTweakSettings);
			
			allDockPanels.Add(dockPanelMaterialLibrary);
			allDockPanels.Add(dockPanelSimpleMaterial);
			allDockPanels.Add(dockPanelMaterialLibrary2);
			
			allDockPanels.Add(dockPanelToolSearch);
			allDockPanels.Add(dockPanelSmartTips);
			allDockPanels.Add(dockPanelManipulationInput);
			
			// Hooks the seven entries of the visual tool button context menu.
			mnuVisualToolButton_Help.Click += new EventHandler(mnuVisualToolButton_Help_Click);
			mnuVisualToolButton_EditRadialMenu.Click += new EventHandler(mnuVisualToolButton_EditRadialMenu_Click);
			mnuVisualToolButton_EditStreamLineTool.Click += new EventHandler(mnuVisualToolButton_EditStreamLineTool_Click);
			mnuVisualToolButton_EditTool.Click += new EventHandler(mnuVisualToolButton_EditTool_Click);
			mnuVisualToolButton_EditCompositeTool.Click += new EventHandler(mnuVisualToolButton_EditCompositeTool_Click);
			mnuVisualToolButton_URL.Click += new EventHandler(mnuVisualToolButton_URL_Click);
			mnuVisualToolButton_ToolName.Click += new EventHandler(mnuVisualToolButton_ToolName_Click);
			
			// The UI reset entry is hidden in the Rocket3D build.
			if(AbstractGraphicWindow.IsRocket3D)
			{
				mnuResetUISettings.Visible = false;
			}
			
			// Uses images 0, 1 and 2 of the bottom bar's menu image list, so it must stay after
			// modellingControlBottomBar is created.
			image_MenuItemNotChecked = modellingControlBottomBar.imageListMenuIcons.Images[0];
			image_MenuItemChecked = modellingControlBottomBar.imageListMenuIcons.Images[1];
			image_MenuItemCheckedDot = modellingControlBottomBar.imageListMenuIcons.Images[2];
			
			// Five menus go through BuildMenuItemDraw: the main menu, the visual tool button
			// context menu, the view context menu, cmuKey and menuStrip1.
			BuildMenuItemDraw(this.mainMenu1);
			BuildMenuItemDraw(this.contextMenuVisualToolButton);
			BuildMenuItemDraw(this.viewContextMenu);
			BuildMenuItemDraw(this.cmuKey);
			BuildMenuItemDraw(this.menuStrip1);
			
			SetCheckMenuItemList();
			
			// Eight top menus, File2 and Help included, all share the mnuEdit_Popup handler.
			mnuFile2.Popup += new EventHandler(mnuEdit_Popup);
			mnuEdit.Popup += new EventHandler(mnuEdit_Popup);
			mnuGeometry.Popup += new EventHandler(mnuEdit_Popup);
			mnuModelingSelections.Popup += new EventHandler(mnuEdit_Popup);
			mnuView.Popup += new EventHandler(mnuEdit_Popup);
			mnuManipulation.Popup += new EventHandler(mnuEdit_Popup);
			mnuCompositeTools.Popup += new EventHandler(mnuEdit_Popup);
			mnuHelp.Popup += new EventHandler(mnuEdit_Popup);
			
			// Runs after every control above exists but before layout is resumed.
			DoStuffAterConstruction();
			
			// Every control is in place: the layout held since the viewport panels were added runs
			// now, and the viewports take their places in it.
			ResumeUILayout();
			
			// Auto size is applied last, once layout has been resumed.
			GraphicForm.ApplyAutoSize(this);
		}
		
		/// <summary>
		/// Field initializers run before the constructor body wherever they are declared, so the
		/// filter and these two tables already exist when the constructor starts.
		/// </summary>
		private KeyMessageFilter m_filter = new KeyMessageFilter();
		private Hashtable tb_Control_Tool = new Hashtable();
		private Hashtable tb_Control_Tool_Visual = new Hashtable();
	}
}
