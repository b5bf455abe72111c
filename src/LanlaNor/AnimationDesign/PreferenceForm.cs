/*
 * Holds the state of PreferenceForm, a form type built on FrontOperationForm: a large set of
 * setting fields in plain value types (bool, int, float, Color, FontStyle, string and navigation
 * enums), helper objects that pair or drive numeric inputs, and references to Windows Forms
 * controls grouped by tab and group box. Many settings form a set that shares a stem across a
 * value field, an input control, a caption Label and often a NudValueChangeEventor, so changing
 * one setting usually means editing several of these declarations together. The only members with
 * initializers are the static formRecord and the WM_SETREDRAW constant, so every instance field
 * starts at its type's default (false, 0, 0f, Color.Empty or null) until something assigns it. A
 * user32 SendMessage import with the WM_SETREDRAW message code is declared to suspend and resume
 * window painting.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class PreferenceForm: FrontOperationForm
    {
        /// <summary>
        /// A System.Windows.Forms.Timer raises Tick through the message loop on the thread that
        /// owns the form. Its handlers can touch controls without Invoke, but a slow Tick handler
        /// stalls the whole UI. It ticks only while Enabled is true and a message loop is pumping,
        /// and it is separate from the second Timer, timer, declared further down.
        /// </summary>
        private System.Windows.Forms.Timer renderTimer;
        protected bool closingOnImporting;
        /// <summary>
        /// One TabControlCycler is kept for each grid kind, in the same floor, workplane and view
        /// order as the ntxtInterval and txtInterval fields. Each cycler is its own object, so
        /// changing how one grid's cycler is built leaves the other two untouched.
        /// </summary>
        private TabControlCycler tabControlCyclerFloorGrid;
        private TabControlCycler tabControlCyclerWorkplaneGrid;
        private TabControlCycler tabControlCyclerViewGrid;
        /// <summary>
        /// These three fields are static, so one value serves every PreferenceForm instance and
        /// outlives any single opening of the form for the life of the application domain. A value
        /// written while one instance is open is what the next instance starts with. The instance
        /// fields that follow are reset for each new form.
        /// </summary>
        private static ReferencePoint ptxSelectionRadiusCenter;
	private static ReferencePoint ptxSnappingToleranceCenter;
	private static ReferencePoint ptxManipulatorToleranceCenter;
	/// <summary>
	/// These share their stems with nudSelectionRadius, nudSnappingTolerance and
	/// nudManipulatorTolerance and with the matching eventors and PictureBoxes. NumericUpDown.Value
	/// is decimal, so storing it here needs an explicit (int) cast, which truncates toward zero:
	/// 7.9m becomes 7 and -2.5m becomes -2. Going the other way is an implicit int-to-decimal
	/// conversion that never loses a value.
	/// </summary>
	protected int selectionRadius;
        protected int snappingTolerance;
        protected int ManipulatorTolerance;
        //General settings group
        protected bool DirectionalOrthgraphicViewRotationLocked;
        /// <summary>
        /// The field spells its stem IngoreDirectionalOrthgraphic…, but its CheckBox is
        /// cbxIgnoreDirectionalOrthographicViewRotationLockedInSnapView. A text search for one
        /// spelling will not find the other, and the same holds for
        /// sudivisionSmoothingSameAsBaseMesh against cbxSubdivisionSmoothing.
        /// </summary>
        protected bool IngoreDirectionalOrthgraphicViewRotationLockedInSnapView;
	protected bool UseStylusPressure;
	protected bool sudivisionSmoothingSameAsBaseMesh;
        protected bool evenEdgeSpacingOnCreaseSubdivision;
		
	/// <summary>
	/// Like every bool field here, these start false on each new instance. A setting whose name
	/// reads as "enabled" is therefore off until it is assigned.
	/// </summary>
	protected bool CameraRenderingEnabled;
		protected bool IndividualViewTypeViewSettingsEnabled;
		
	//Viewport settings group
	protected bool IsTrackBallStyleRotation;
	/// <summary>
	/// These are four separate bools rather than one value, so keeping the plain and Invert variant
	/// of each axis from both being true depends entirely on the code that assigns them. Their
	/// rdbCursor… controls are RadioButtons, which uncheck siblings automatically only when
	/// AutoCheck is on and they share a container.
	/// </summary>
	protected bool cursorLeftRightTransforming;
	protected bool cursorLeftRightTransformingInvert;
	protected bool cursorUpDownTransforming;
	protected bool cursorUpDownTransformingInvert;
	/// <summary>
	/// Their controls, rdbLeftZoomOut and rdbUpZoomOut, are declared as CheckBox despite the rdb
	/// prefix. Each one therefore toggles on its own, and both can be checked at the same time.
	/// </summary>
	protected bool LeftZoomOut;
	protected bool UpZoomOut;
	protected bool canChangeSelectionPattern;
	protected bool IsLassoDefaultSelectionStyle;
	/// <summary>
	/// These two load flags each have their own CheckBox (cbxLoadViewportLayoutFromFile,
	/// cbxLoadLightSettingsFromFile). Setting one has no effect on the other.
	/// </summary>
	protected bool LoadViewportLayoutFromFile;
		protected bool LoadLightSettingsFromFile;
		protected bool UsingSavedManualTransform;
		protected bool ClearViewportLayoutOnNewScene;
	
	/// <summary>
	/// These fields are public, unlike the protected and private settings around them, so other
	/// types can read and write them directly. Assigning a field runs no code: a direct write
	/// neither updates the matching cbx… CheckBox nor raises any event.
	/// </summary>
	public bool ClearClipboardOnShutDown;
	public bool KeepSceneHierarchyInSceneExplorer;
	public bool KeepSteppingsInfoInManipulationWindwo;
		public bool KeepObjectListInSceneExplorer;
		
	public bool KeepRetopoInSceneExplorer;
		protected bool ProportionalSubobjectSlide;
		/// <summary>
		/// The angle is held as an int. A value taken from nudHardEdgeThresholdAngle loses any
		/// fractional part to truncation, for example 30.6m becomes 30.
		/// </summary>
		protected int hardEdgeThresholdAngle;
	/// <summary>
	/// This is a float fed through a NumericalTextBox and a plain TextBox
	/// (ntxtDrawMeshAutoWeldThreshold, txtDrawMeshAutoWeldThreshold) rather than a NumericUpDown.
	/// Any decimal-to-float conversion rounds to the nearest float, so 0.1m becomes roughly
	/// 0.100000001f, and comparing the float back against the original decimal can show a
	/// difference.
	/// </summary>
	protected float DrawMeshAutoWeldThreshold;
	protected int PolygonExtrusionAutoWeldThreshAngle;
		/// <summary>
		/// These size and width settings are ints, each with a NumericUpDown and a private eventor
		/// of the same stem (nudVertexSize and nudValueChangeEventorVertexSize, for example). Their
		/// default of 0 stays in place until each one is assigned.
		/// </summary>
		protected int vertexSize;
	protected int SplineVertexSize;
	protected int SplineTangentSize;
	protected int edgeWidthSelectedMesh;
	protected int edgeWidthUnselectedMesh;
	protected int edgeWidthOneMinEdgeNumber;
	protected int highlightEdgeWidth;
	protected int highlightHardOpenEdgeWidth;
	//Snapshot group
	protected int FileSnapShotSize;
	//Others group
	protected int CubeMapResolution;
	protected int DrawMeshMaskSize;
	protected int CurveSelectionWidth;
	protected int CurveUnselectionWidth;
	/// <summary>
	/// This is a float backed by nudBGImgTransparency. The float keeps about seven significant
	/// digits, which is more than enough for a percentage or fraction but can show rounding noise
	/// past that.
	/// </summary>
	protected float BGImgTransparency;
	//Grid group
	protected float orthgraphicGridInterval;
	protected bool OrthgraphicGridIntervalChangedInternal;
	/// <summary>
	/// These count and spacing settings are ints, each backed by a NumericUpDown and a private
	/// eventor with the same stem. Truncation applies when they are filled from decimal control
	/// values.
	/// </summary>
	protected int orthgraphicGridNumIntervals;
	protected int OrthgraphicGridMinScrnInterval;
	protected bool OrthgraphicGridIntervalAutoShrinkDisabled;
	protected float FloorGridInterval;
	protected bool FloorGridIntervalChangedInternal;
	/// <summary>
	/// The floor grid's stride counts pair with nudFloorGridMinorSegs and nudFloorGridMajorSegs and
	/// with the protected eventors nudValueChangeEventorNumIntervalsPerMajorStride and
	/// nudValueChangeEventorNumMajorStride. The workplane set below mirrors them with a Workplane
	/// suffix.
	/// </summary>
	protected int NumIntervalsPerMajorStride;
	protected int NumMajorStride;
	protected float WorkplaneGridInterval;
	protected bool WorkplaneGridIntervalChangedInternal;
	protected int NumIntervalsPerMajorStrideWorkplane;
	protected int NumMajorStrideWorkplane;
		//Manipulator group
		protected float RotationGizmoScale;
	protected int ManipulatorSize;
		protected int ManipulatorSizeDefault;
	
	protected int PivotManipulatorSize;

	protected float AutoSubDCreaseWeight;
	protected float MouseWheelSpeed;
	protected int extrudeThreshold;
	protected int startupSubdivisionLevel;
	protected int MaxSubdPolyNumber;
	protected int SubdivisionIncreaseCapLevel;
	/// <summary>
	/// The auto-save interval and file count are ints starting at 0. Until assigned, both read as
	/// zero together with AutoSaveEnabled reading false.
	/// </summary>
	protected int AutoSaveTimeInterval;
	protected int MaxNumAutoSaveFiles;
	protected bool AutoSaveEnabled;
	protected float SelectSimilarThreshold;
	protected float SelectSimilarThresholdNormal;
	/// <summary>
	/// This speed value is a float. The fine and tweak speed controls nudFineSpeed,
	/// nudFineNavigationSpeed and nudTweakSpeed each have their own private eventor.
	/// </summary>
	protected float fineTransformNavigateSpeed;
	/// <summary>
	/// The three StreamLine timing values are floats backed by nudStreamLineDelayEventTiming,
	/// nudStreamLineClickEventTiming and nudStreamLineMBEventTiming. Each has a private eventor of
	/// the same stem.
	/// </summary>
	protected float StreamLineDelayEventTiming;
	protected float StreamLineClickEventTiming;
	protected float StreamLineMBEventTiming;
	/// <summary>
	/// Each of the four mouse-button switch bools has its own cbxSwitch… CheckBox. They are
	/// independent, so any combination of them can be on at once.
	/// </summary>
	protected bool SwitchMarqueeSelectThroughFromMMBToLMB;
	protected bool SwitchPaintSelectFromMMBToLMB;
	protected bool SwitchSimilarFacingSelectFromMMBToLMB;
	protected bool SwitchObjectCycleSelectionFromMMBToLMB;
	protected bool MatCapAssignmentUndoRedoEnabled;
		protected bool MatCapDragDropAssignmentWorksOnlyOnSelectedObjects;
		protected bool RevertToDefaultRadialMenuInEmptySpace;
	protected bool MeshHierarchyModeUIHidden;
		protected bool AllowSuobjectTypeHotkeyToggleBetweenPreviousType;
		protected bool AllowSuobjectTypeHotkeyToggleBetweenObjectType;
		protected bool AllowEdgeLoopRingCollapseOnHighlightedEdge;
		protected bool RMBActionCancelEnabled;
		protected bool DisableSnappingBySpace;
		protected bool SynchronizeObjectHierarchyNodeSelection;
	protected bool AutoSaveLoad;
	protected bool LoadSceneWarningMsgDisabled;
	protected bool OptimizePolygonsWithOverlapFacesOnExporting;
	protected bool ShowFormatOptionsOnImportExport;
	protected bool AutoSelectUnhiddenObjects;
	protected bool OcclusionSelectionSnappingIncludeRetopoReferenceObjects;
	protected bool SurfaceAlignIsDefaultCircularize;
	protected bool DoubleLMBClickEdgeForHoleSelection;
	protected bool MultiSelectionDisabledOnModeChanged;
	protected bool MultiSelectionTurnedOffOnModeChanged;
	protected float RetopoZOffset;
	/// <summary>
	/// The multisample type is an int set alongside cmbxMultisampleType, and the quality is an int
	/// set alongside nudMultisampleQuality. If the type is taken from ComboBox.SelectedIndex, the
	/// value is -1 whenever nothing is selected.
	/// </summary>
	protected int MultisampleType;
	protected int MultisampleQuality;
	protected bool unitScaleChanged;
	/// <summary>
	/// The five unit choices are independent bools, so keeping exactly one of them true depends on
	/// the code that assigns them. Their controls rdbUnitGeneric, rdbUnitMeter, rdbUnitInch,
	/// rdbUnitCM and rdbUnitMM are RadioButtons.
	/// </summary>
	protected bool useGenericUnit;
	protected bool useMeterUnit;
	protected bool useInchUnit;
	protected bool useCMUnit;
	protected bool useMMUnit;
	/// <summary>
	/// There is one scale float per named unit, with no scale for the generic unit. Each one lines
	/// up with a TextBox (txtUnitMeter, txtUnitInch, txtUnitCM, txtUnitMM) and with one of the
	/// strTxtUnit… strings near the end of the class.
	/// </summary>
	protected float meterUnitScale;
	protected float inchUnitScale;
	protected float cmUnitScale;
	protected float mmUnitScale;
	protected int DefaultPresentDecimalPlaces;
	/// <summary>
	/// The three square-marquee choices are independent bools matched by rdbSqareMarqueeDefault,
	/// rdbSqareMarqueeLeftToRight and rdbSqareMarqueeRightToLeft. Note the Sqare spelling in the
	/// control names.
	/// </summary>
	protected bool SquareMarqueeDefaultBehaviour;
	protected bool SquareMarqueeLeftToRightWindow;
	protected bool SquareMarqueeRightToLeftWindow;
	/// <summary>
	/// Color is a struct, so every Color field here is Color.Empty until it is assigned. Color
	/// equality also compares how the color was made, which means Color.Empty does not equal
	/// Color.FromArgb(0, 0, 0, 0) even though both have an ARGB value of 0.
	/// </summary>
	protected Color sceneWindowBackColor1;
	protected Color sceneWindowBackColor2;
	protected Color sceneWindowBackColor1Preview;
	protected Color sceneWindowBackColor2Preview;
	protected Color sceneWindowBackColor1Inactive;
	protected Color sceneWindowBackColor2Inactive;
	protected Color FogColor;
	protected Color ViewportBorderHighlightColor;
	protected Color formBackColor;
	protected Color formForeColor;
	/// <summary>
	/// DxpScheme is an int set alongside cmbxDxpScheme, and dockHideSpeed is an int set alongside
	/// nudDockHideSpeed. If DxpScheme comes from a combo box index, -1 means that no item is
	/// selected.
	/// </summary>
	protected int DxpScheme;
	protected int dockHideSpeed;
	/// <summary>
	/// These visual-style bools each have their own CheckBox (cbxEnableVisualStyle,
	/// cbxUseVisualStyleBackColor, cbxIsDarkScheme). They start false.
	/// </summary>
	protected bool useVisualStyle;
	protected bool useVisualStyleBackColor;
	protected bool IsDarkScheme;
	protected Color primitiveObjectColor;
	protected Color modelVertexColor;
	protected Color modelSelectionColor;
	protected Color modelSoftColor;
	protected Color modelSoftColor2;
	protected Color modelHighlightColor;
	protected Color modelHighlightColor2;
	protected Color modelBackFaceColor;
	protected Color modelSilhouetteColor;
	/// <summary>
	/// Each grid keeps three colors plus a separate int alpha rather than carrying alpha inside the
	/// Color. Color.FromArgb accepts only 0 to 255 for alpha and throws ArgumentException outside
	/// that range, so a value of 256 or -1 cannot become a color's alpha channel.
	/// </summary>
	protected Color GridColor1;
	protected Color GridColor2;
	protected Color GridColor3;
	protected int ViewGridAlpha;
	protected Color FloorColor1;
	protected Color FloorColor2;
	protected Color FloorColor3;
	protected int FloorGridAlpha;
	protected Color WorkplaneColor1;
	protected Color WorkplaneColor2;
	protected Color WorkplaneColor3;
	protected int WorkplaneGridAlpha;
	/// <summary>
	/// The radial menu colors are paired with lblRadialMenu… Labels and reset through
	/// btnResetRadialMenuColor. RadialMenuItemOpacity is a float, held apart from the colors.
	/// </summary>
	protected Color RadialMenuBackColor1;
	protected Color RadialMenuBackColor2;
	protected Color RadialMenuForeColor1;
	protected Color RadialMenuForeColor2;
	protected float RadialMenuItemOpacity;
	/// <summary>
	/// The smart tips colors are paired with lblSmartTips… Labels and reset through
	/// btnResetSmartTipsColors. The highlight back and text colors are held separately from the
	/// normal ones.
	/// </summary>
	protected Color SmartTipsBackColor1;
	protected Color SmartTipsBackColor2;
	protected Color SmartTipsTextColor;
	protected Color SmartTipsBackColorHighlight;
	protected Color SmartTipsTextColorHighlight;
	protected Color TransformationValueDisplayColor;
	/// <summary>
	/// The clr prefix here matches the Labels lblclrKeyStates and lblclrLastExecutedCommand, which
	/// are spelled with a lowercase c.
	/// </summary>
	protected Color clrKeyStates;
	protected Color clrLastExecutedCommand;
	protected Color HUDColor;
	protected Color TreeNodeCheckColor;
	protected Color MarqueeSelectionColor;
	protected Color BrushCursorColor;
	protected Color HierarchyLineColor;
	/// <summary>
	/// The hierarchy line alpha and arrow size are ints backed by nudHierarchyLineColorAlpha and
	/// nudHierarchArrowSize. The same 0 to 255 range applies if the alpha is fed to Color.FromArgb.
	/// </summary>
	protected int HierarchyLineColorAlpha;
	protected int HierarchArrowSize;
	/// <summary>
	/// There is one axis color per axis, shown in lblClrGridAxisColorX, Y and Z. The axis width and
	/// opacity have their own NumericUpDown controls, nudGridAxisWidth and nudGridAxisAlpha.
	/// </summary>
	protected Color GridAxisColorX;
	protected Color GridAxisColorY;
	protected Color GridAxisColorZ;
	protected Color EdgeColorInObjectMode;
	protected Color EdgeColorInObjectModeInactive;
	protected Color EdgeNormalColor1;
	protected Color EdgeNormalColor2;
	protected Color EdgeNormalColorInactive;
	/// <summary>
	/// The Instance variants mirror EdgeNormalColor1, EdgeNormalColor2 and EdgeNormalColorInactive
	/// one-for-one. Each has its own lblClrEdgeNormal…Instance Label, so a change to one set does
	/// not carry over to the other.
	/// </summary>
	protected Color EdgeNormalColor1Instance;
	protected Color EdgeNormalColor2Instance;
	protected Color EdgeNormalColorInactiveInstance;
	protected Color EdgeColorFreeze;
	protected Color OpenEdgeColor;
	protected Color HardEdgeColor2;
	protected Color HardEdgeColor;
	protected Color HardEdgeColorInactive;
	protected Color CreationEdgeColor;
	protected Color EdgeUVSeamColor;
	protected Color CreaseEdgeThinColor;
	protected Color CreaseEdgeThickColor;
	protected Color GuidLineColor;
	protected Color CurveLineColor;
	protected Color CurveLineColorSelected;
	protected Color CurveLineColorSelected2;
	protected Color CurveLineHighLightColor;
	protected Color CurveGuideLineColor;
	protected Color CurveGuideLineHighlightColor;
	protected Color CurvePointColorActive;
	protected Color CurvePointColorInactive;
	protected Color CurvePointColorSelected;
	protected Color CurveTangentColorY;
	protected Color CurveTangentColorXZ;
	/// <summary>
	/// These five button colors line up with lblBtnColor_Normal, lblBtnColor_Hover,
	/// lblBtnColor_Pressed, lblBtnColor_Checked and lblBtnColor_Fore. Note that the LmbDown field
	/// pairs with the Pressed label.
	/// </summary>
	protected Color MyCbx_Clr_Normal;
	protected Color MyCbx_Clr_Hover;
	protected Color MyCbx_Clr_LmbDown;
	protected Color MyCbx_Clr_Checked;
	protected Color MyCbx_Clr_Fore;
	protected Color BarBtnCheckedColor;
	/// <summary>
	/// These two floats are backed by nudNearPlaneScale and nudFarPlaneScale, each with its own
	/// protected eventor.
	/// </summary>
	protected float NearPlaneScale;
	protected float FarPlaneScale;
	/// <summary>
	/// Clipping settings come in four parallel sets indexed 0 to 3: a using flag, near and far
	/// positions, an eye view angle and an auto-far flag. Each set has matching controls of the
	/// same index (panelViewport, cbxClipPlaneAuto, nearPlaneTxt and farPlaneTxt, nTxtPair…). A set
	/// taken from one index has to stay together, because nothing but the suffix ties them.
	/// </summary>
	protected bool usingUserClippingPlanes0;
	protected float userNearViewPlanePos0;
	protected float userFarViewPlanePos0;
	protected bool usingUserClippingPlanes1;
	protected float userNearViewPlanePos1;
	protected float userFarViewPlanePos1;
	protected bool usingUserClippingPlanes2;
	protected float userNearViewPlanePos2;
	protected float userFarViewPlanePos2;
	protected bool usingUserClippingPlanes3;
	protected float userNearViewPlanePos3;
	protected float userFarViewPlanePos3;
	/// <summary>
	/// The eye view angles are ints, one per viewport index, backed by nudEyeViewAngle0 to 3 and
	/// their eventors. A decimal control value is truncated when stored, for example 45.9m becomes
	/// 45.
	/// </summary>
	protected int eyeViewAngle0;
	protected int eyeViewAngle1;
	protected int eyeViewAngle2;
	protected int eyeViewAngle3;
	/// <summary>
	/// There is one auto-far flag per viewport index, with CheckBoxes
	/// cbxComputeAutoFarClipPlaneBaseOnSceneObjects0 to 3. Note that these controls are declared in
	/// the order 0, 3, 2, 1.
	/// </summary>
	protected bool computeAutoFarClipPlaneBaseOnSceneObjects0;
	protected bool computeAutoFarClipPlaneBaseOnSceneObjects1;
	protected bool computeAutoFarClipPlaneBaseOnSceneObjects2;
	protected bool computeAutoFarClipPlaneBaseOnSceneObjects3;
	/// <summary>
	/// The corner gadget positions are ints set alongside cmbxViewCornerGadget1Position to
	/// 4Position. The numbering here runs from 1 to 4, unlike the 0 to 3 numbering of the viewport
	/// clipping sets.
	/// </summary>
	protected int ViewCornerGadget1Position;
	protected int ViewCornerGadget2Position;
	protected int ViewCornerGadget3Position;
	protected int ViewCornerGadget4Position;
	/// <summary>
	/// Each mouse button has its own navigation type from AbstractGraphicWindow.ViewNavigateType.
	/// The fields start at the enum's zero value and pair with cmbxLMBViewNavigateType,
	/// cmbxMMBViewNavigateType and cmbxRMBViewNavigateType.
	/// </summary>
	protected AbstractGraphicWindow.ViewNavigateType LMBViewNavigateType;
	protected AbstractGraphicWindow.ViewNavigateType MMBViewNavigateType;
	protected AbstractGraphicWindow.ViewNavigateType RMBViewNavigateType;
	/// <summary>
	/// These two flags each have a classic MenuItem (mnuPortableUserSettingFolderEnabled,
	/// mnuIsUserSettingFolderInAppStartupFolder) and also a ToolStripMenuItem counterpart on
	/// menuStrip1. Both menus need to reflect the same value.
	/// </summary>
	protected bool PortableUserSettingFolderEnabled;
	protected bool IsUserSettingFolderInAppStartupFolder;
	protected float RadialMenuFontScale;
	protected string RadialMenuFontFamilyName;
	/// <summary>
	/// FontStyle is a flags enum whose zero value is Regular, so these fields start as Regular.
	/// Styles combine bitwise, for example Bold (1) | Italic (2) gives 3. The InCtrl set is a
	/// second family, style and size kept apart from the first.
	/// </summary>
	protected FontStyle RadialMenuFontStyle;
	protected float RadialMenuFontSize;
	protected int RadialMenuItemGap;
	protected string RadialMenuFontFamilyNameInCtrl;
	protected FontStyle RadialMenuFontStyleInCtrl;
	protected float RadialMenuFontSizeInCtrl;
	/// <summary>
	/// The UI scale factors are floats backed by the matching nud…Scale controls and protected
	/// eventors. Their default of 0f stays in place until each one is assigned.
	/// </summary>
	protected float SmartTipsSystemFontScale;
	protected float ViewPortFontScale;
	protected float viewPortBtnScale;
	protected float menuItemScaleSet;
	protected float treeViewItemScaleSet;
	protected float tooltipScaleSet;
	protected float RadialMenuScale;
	protected float SmartTipsScale;
	/// <summary>
	/// This is an int backed by nudTooltipElapseTime and nudValueChangeEventorTooltipElapseTime,
	/// which truncates on the way in from decimal.
	/// </summary>
	protected int TooltipElapseTime;
	protected bool viewSpinCircleVisible;
	protected bool zoomAtCursor;
	protected bool MoveGizmoToScreenCenterIsOffSight;
	protected bool ToolTipEnabled;

	/// <summary>
	/// Each of these behavior bools has a CheckBox with the cbx prefix and the same stem, for
	/// example cbxLoadDefaultSettingsOnStart. The misspellings in the field names (Vew, Lables,
	/// Maitain, Winodw) are repeated in their controls.
	/// </summary>
	protected bool LoadDefaultSettingsOnStart;
	protected bool UserToolWindowCustomizeEnabled;
	protected bool ViewportVewTypeLablesVisible;
	protected bool UseKeylessContextualSelectionOperator;
	protected bool ActivateViewportOnMouseEnter;
	protected bool ActiveToolNameViewportDisplayEnabled;
	protected bool ActiveToolNameViewportDisplayNearPivot;
	protected bool DropStreamLineToolByKeyWillActivateLastStreamLineTool;
	protected bool ShowHUDInbiggestViewport;
	protected bool OrthographicViewportGradientBackColorEnabled;
	protected bool WindowDockingDisabled;
	protected bool MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime;
	protected bool TemporarySnappingHotKeyStickyEnabled;
		protected bool LMBRMBPanView;
		protected bool KeyNMBPanView;
		protected bool HideImagePlaneUIInPlaneTool;
		protected bool AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible;
		protected bool LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled;
		protected bool ReplaceMainMenuWithMenuStrip;
		protected bool SaveFileSnapShotFileEnabled;
		protected bool SaveBGImageWithFile;
		protected bool SnapToFrozenObjectEnabled;
		/// <summary>
		/// There are two separate reversal flags, one plain and one with a HotKey suffix, each with
		/// its own CheckBox. Setting one has no effect on the other.
		/// </summary>
		protected bool OnNoActionMouseUpReversed;
		protected bool OnNoActionMouseUpReversedHotKey;
		/// <summary>
		/// The key stroke eventors come in two sets: the plain Alpha and Scale set pairs with
		/// nudKeyStrokeOpacity and nudKeyStrokeScale, and the _UI set pairs with
		/// nudKeyStrokeOpacity_UI and nudKeyStrokeScale_UI.
		/// </summary>
		private NudValueChangeEventor nudValueChangeEventorKeyStrokeAlpha;

	private NudValueChangeEventor nudValueChangeEventorKeyStrokeScale;
	private NudValueChangeEventor nudValueChangeEventorKeyStrokeAlpha_UI;
	private NudValueChangeEventor nudValueChangeEventorKeyStrokeScale_UI;
	/// <summary>
	/// The manipulator axis, pivot, highlight and rotation colors are paired with lblXColor,
	/// lblYColor, lblZColor, lblPivotColor and the lblRotation… Labels.
	/// </summary>
	protected Color XColor;
	protected Color YColor;
	protected Color ZColor;
	protected Color PivotColor;
	protected Color HighlightColor;
	protected Color RotationOuterCircleColor;
	protected Color RotationSphereColor;
	protected Color RotationAreaColor;
	/// <summary>
	/// Three of the manipulator colors keep a separate int alpha, backed by nudHighlightColorAlpha,
	/// nudRotationSphereColorAlpha and nudRotationAreaColorAlpha. Color.FromArgb accepts only 0 to
	/// 255 for these.
	/// </summary>
	protected int HighlightColorAlpha;
	protected int RotationSphereColorAlpha;
	protected int RotationAreaColorAlpha;
	protected NudValueChangeEventor nudValueChangeEventorHighlightColorAlpha;
	protected NudValueChangeEventor nudValueChangeEventorRotationSphereColorAlpha;
	protected NudValueChangeEventor nudValueChangeEventorRotationAreaColorAlpha;
	/// <summary>
	/// Each eventor in this group shares its suffix with the NumericUpDown it is named after, for
	/// example nudValueChangeEventor_nudSelectionRadius and nudSelectionRadius. The underscore
	/// naming differs from the other eventors.
	/// </summary>
	protected NudValueChangeEventor nudValueChangeEventor_nudSelectionRadius; 
	protected NudValueChangeEventor nudValueChangeEventor_nudManipulatorTolerance; 
      protected NudValueChangeEventor nudValueChangeEventor_nudSnappingTolerance;
	protected NudValueChangeEventor nudValueChangeEventor_nudDockHideSpeed;
	
	/// <summary>
	/// The font and scale eventors are protected, so types derived from this form can reach them.
	/// The private eventors further down are reachable only from within this class.
	/// </summary>
	protected NudValueChangeEventor nudValueChangeEventorRadialMenuItemGap;
	protected NudValueChangeEventor nudValueChangeEventorRadialMenuFontScale;
	protected NudValueChangeEventor nudValueChangeEventorSmartTipsFontScale;
	protected NudValueChangeEventor nudValueChangeEventorViewportFontScale;
		protected NudValueChangeEventor nudValueChangeEventorViewportBtnScale;
		protected NudValueChangeEventor nudValueChangeEventorMenuScale;
	
	protected NudValueChangeEventor nudValueChangeEventorTreeViewScale;
		protected NudValueChangeEventor nudValueChangeEventorTooltipsScale;
		protected NudValueChangeEventor nudValueChangeEventorOverallScale;
		protected NudValueChangeEventor nudValueChangeEventorTextFontScale;
		protected NudValueChangeEventor nudValueChangeEventorToolbarScale;
		protected NudValueChangeEventor nudValueChangeEventorHiddeonDockPanelCaptionScale;
		
	protected NudValueChangeEventor nudValueChangeEventorRadialMenuScale;
	protected NudValueChangeEventor nudValueChangeEventorSmartTipsScale;
	protected NudValueChangeEventor nudValueChangeEventorTooltipElapseTime;
	protected NudValueChangeEventor nudValueChangeEventorNearPlaneScale;
	protected NudValueChangeEventor nudValueChangeEventorFarPlaneScale;
	protected NudValueChangeEventor nudValueChangeEventorEyeViewAngle0;
	protected NudValueChangeEventor nudValueChangeEventorEyeViewAngle1;
	protected NudValueChangeEventor nudValueChangeEventorEyeViewAngle2;
	protected NudValueChangeEventor nudValueChangeEventorEyeViewAngle3;
	
	
	/// <summary>
	/// These private eventors follow the same pattern: each one is named after the NumericUpDown
	/// whose value it tracks, such as nudValueChangeEventorHardEdgeThreshold and
	/// nudHardEdgeThresholdAngle.
	/// </summary>
	private NudValueChangeEventor nudValueChangeEventorHardEdgeThreshold;
	private NudValueChangeEventor nudValueChangeEventorPolygonExtrusionAutoWeldThreshold;
	private NudValueChangeEventor nudValueChangeEventorMouseWheelSpeed;
	private NudValueChangeEventor nudValueChangeEventorExtrudeThreshold;
	private NudValueChangeEventor nudValueChangeEventorSubdIncCapLevel;
	private NudValueChangeEventor nudValueChangeEventorStreamLineDelayEventTiming;
	private NudValueChangeEventor nudValueChangeEventorStreamLineClickEventTiming;
	private NudValueChangeEventor nudValueChangeEventorStreamLineMBEventTiming;
	private NudValueChangeEventor nudValueChangeEventorHierarchArrowSize;
	private NudValueChangeEventor nudValueChangeEventorHierarchyLineColorOpacity;
	private NudValueChangeEventor nudValueChangeEventorGridAxisWidth;
	private NudValueChangeEventor nudValueChangeEventorGridAxisOpacity;
	private NudValueChangeEventor nudValueChangeEventorVertexSize;
	private NudValueChangeEventor nudValueChangeEventorEdgeWidthSelectedMesh;
	private NudValueChangeEventor nudValueChangeEventorEdgeWidthUnselectedMesh;
	private NudValueChangeEventor nudValueChangeEventorEdgeWidthOneMinEdgeNumber;
	private NudValueChangeEventor nudValueChangeEventorMaxSubdPolyNumber;
	private NudValueChangeEventor nudValueChangeEventorSplineVertexSize;
	private NudValueChangeEventor nudValueChangeEventorSplineTangentSize;
	private NudValueChangeEventor nudValueChangeEventorEdgeWidth;
	private NudValueChangeEventor nudValueChangeEventorHardOpenEdgeWidth;
	private NudValueChangeEventor nudValueChangeEventorFileSnapShotSize;
	private NudValueChangeEventor nudValueChangeEventorDrawMeshMaskSize;
	private NudValueChangeEventor nudValueChangeEventorSplineWidth;
	private NudValueChangeEventor nudValueChangeEventorSplineWidthUnselected;
	private NudValueChangeEventor nudValueChangeEventorAutoSubdCreaseWeight;
	private NudValueChangeEventor nudValueChangeEventorBGImgTransparency;
	private NudValueChangeEventor nudValueChangeEventorSelectSimilar;
	private NudValueChangeEventor nudValueChangeEventorSelectSimilarFacing;
	private NudValueChangeEventor nudValueChangeEventorFineSpeed;
	private NudValueChangeEventor nudValueChangeEventorFineNavigationSpeed;
	private NudValueChangeEventor nudValueChangeEventorTweakSpeed;
	/// <summary>
	/// There is one NumericalTextBox per grid, alongside a plain TextBox of the same grid name
	/// (txtIntervalFloorGrid and the others). The grid interval is therefore entered as text, not
	/// through a NumericUpDown.
	/// </summary>
	protected NumericalTextBox ntxtIntervalFloorGrid;
	protected NumericalTextBox ntxtIntervalWorkplaneGrid;
	protected NumericalTextBox ntxtIntervalViewGrid;
	private NudValueChangeEventor nudValueChangeEventorOrthgraphicGridNumIntervals;
	private NudValueChangeEventor nudValueChangeEventorOrthgraphicGridMinScrnInterval;
	protected NudValueChangeEventor nudValueChangeEventorNumMajorStride;
	protected NudValueChangeEventor nudValueChangeEventorNumIntervalsPerMajorStride;
	protected NudValueChangeEventor nudValueChangeEventorNumMajorStrideWorkplane;
	protected NudValueChangeEventor nudValueChangeEventorNumIntervalsPerMajorStrideWorkplane;

	protected NudValueChangeEventor nudValueChangeEventorManipulatorRotateSize;

	protected NudValueChangeEventor nudValueChangeEventorManipulatorSize;
	
	protected NudValueChangeEventor nudValueChangeEventorManipulatorSizeDefault;

	
	protected NudValueChangeEventor nudValueChangeEventorPivotManipulatorSize;
	protected NudValueChangeEventor nudValueChangeEventorDefaultPresentDecimalPlaces;
	
		/// <summary>
		/// Each NudCtrlPair shares its stem with a parent Panel, a child Panel and a NumericUpDown,
		/// for example panelParentOpacityFloorGrid, panelChildOpacityFloorGrid and
		/// nudOpacityFloorGrid.
		/// </summary>
		protected NudCtrlPair nudCtrlPairOpacityFloorGrid;
		protected NudCtrlPair nudCtrlPairOpacityWorkplaneGrid;
		protected NudCtrlPair nudCtrlPairOpacityViewGrid;
		protected NudCtrlPair nudCtrlPairOpacityRadialMenu;
		protected NudCtrlPair nudCtrlPairRetopoZOffset;
		
		
		/// <summary>
		/// There is one NTxtUnitPair for the near plane and one for the far plane of each viewport
		/// index from 0 to 3. Each lines up with the nearPlaneTxt and farPlaneTxt TextBoxes and the
		/// lblNearPlane and lblFarPlane Labels of the same index.
		/// </summary>
		protected NTxtUnitPair nTxtPairViewportNearPlane0;
		protected NTxtUnitPair nTxtPairViewportFarPlane0;
		
		protected NTxtUnitPair nTxtPairViewportNearPlane1;
		protected NTxtUnitPair nTxtPairViewportFarPlane1;
		
		
		protected NTxtUnitPair nTxtPairViewportNearPlane2;
		protected NTxtUnitPair nTxtPairViewportFarPlane2;
		
		
		protected NTxtUnitPair nTxtPairViewportNearPlane3;
		protected NTxtUnitPair nTxtPairViewportFarPlane3;
		
		protected NumericalTextBox ntxtDrawMeshAutoWeldThreshold;
		
		/// <summary>
		/// The initializer runs once, when the type is first initialized, and the single FormRecord
		/// is then shared by every PreferenceForm instance. It is never recreated per form, so
		/// whatever it records carries over between openings.
		/// </summary>
		private static FormRecord formRecord = new FormRecord();
		/// <summary>
		/// This is the second Windows Forms Timer, separate from renderTimer. The same UI-thread
		/// Tick rule applies.
		/// </summary>
		private System.Windows.Forms.Timer timer;
		private bool mainFormFocusLost;
		private bool focusLost;
		/// <summary>
		/// FormWindowState's zero value is Normal, so this field reads Normal until it is first
		/// assigned. It sits next to the two focus-lost flags, which start false.
		/// </summary>
		private System.Windows.Forms.FormWindowState windowStateOnFocusLost;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// The NumericUpDown is protected while its PictureBox ptxSelectionRadius is private. A
		/// derived type can therefore reach the input but not the preview.
		/// </summary>
		protected System.Windows.Forms.NumericUpDown nudSelectionRadius;
		private System.Windows.Forms.PictureBox ptxSelectionRadius;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label1;
		protected System.Windows.Forms.Label lblFormBackColor;
		private System.Windows.Forms.Label label2;
		protected System.Windows.Forms.Label lblFormForeColor;
		private System.Windows.Forms.GroupBox groupBox3;
		protected System.Windows.Forms.Label lblPrimitiveObjectColor;
		protected System.Windows.Forms.CheckBox cbxSubdivisionSmoothing;
		private System.Windows.Forms.Label label3;
		protected System.Windows.Forms.NumericUpDown nudHardEdgeThresholdAngle;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label7;
		protected System.Windows.Forms.Label lblModelHighlightColor;
		protected System.Windows.Forms.CheckBox cbxOrthographicRotationLocked;
		/// <summary>
		/// Classic MainMenu and MenuItem entries exist alongside menuStrip1 and its
		/// ToolStripMenuItem counterparts for export, import and the two folder options. A behavior
		/// changed on one menu has a twin on the other.
		/// </summary>
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem mnuExport;
		private System.Windows.Forms.MenuItem mnuImport;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label22;
		protected System.Windows.Forms.Label lblRadialMenuForeColor2;
		protected System.Windows.Forms.Label lblRadialMenuForeColor1;
		protected System.Windows.Forms.Label lblRadialMenuBackColor2;
		protected System.Windows.Forms.Label lblRadialMenuBackColor1;
		private System.Windows.Forms.Button btnResetRadialMenuColor;
		private System.Windows.Forms.Label label9;
		protected System.Windows.Forms.Label lblModelingSelectionColor;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Button btnResetModelColor;
		protected System.Windows.Forms.Label lblModelingSoftColor2;
		protected System.Windows.Forms.Label lblModelingSoftColor;
		protected System.Windows.Forms.Label lblModelBackFaceColor;
		protected System.Windows.Forms.NumericUpDown nudVertexSize;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label19;
		protected System.Windows.Forms.Label lblModelVertexColor;
		private System.Windows.Forms.GroupBox groupBox7;
		/// <summary>
		/// These RadioButtons mirror the four cursor-transform bools. They uncheck each other
		/// automatically only when they share a container and AutoCheck is on.
		/// </summary>
		protected System.Windows.Forms.RadioButton rdbCursorLeftRightTransforming;
		protected System.Windows.Forms.RadioButton rdbCursorLeftRightTransformingInvert;
		protected System.Windows.Forms.RadioButton rdbCursorUpDownTransformingInvert;
		protected System.Windows.Forms.RadioButton rdbCursorUpDownTransforming;
		private System.Windows.Forms.Label label21;
		protected System.Windows.Forms.ComboBox cmbxDxpScheme;
		protected System.Windows.Forms.NumericUpDown nudDockHideSpeed;
		private System.Windows.Forms.Label label23;
		protected System.Windows.Forms.CheckBox cbxEnableVisualStyle;
		private System.Windows.Forms.Label label24;
		protected System.Windows.Forms.CheckBox cbxUseVisualStyleBackColor;
		private System.Windows.Forms.Label label25;
		protected System.Windows.Forms.Label lblViewportColor1;
		private System.Windows.Forms.GroupBox groupBox8;
		protected System.Windows.Forms.RadioButton rdbSqareMarqueeRightToLeft;
		protected System.Windows.Forms.RadioButton rdbSqareMarqueeLeftToRight;
		protected System.Windows.Forms.RadioButton rdbSqareMarqueeDefault;
		protected System.Windows.Forms.NumericUpDown nudExtrudeThreshold;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.ToolTip toolTip1;
		protected System.Windows.Forms.CheckBox cbxSwitchMarqueeSelectThroughFromMMBToLMB;
		protected System.Windows.Forms.CheckBox cbxSwitchPaintSelectFromMMBToLMB;
		protected System.Windows.Forms.Label lblTransformationValueDisplayColor;
		private System.Windows.Forms.GroupBox groupBox9;
		/// <summary>
		/// The unit RadioButtons each pair with a TextBox for their scale, except rdbUnitGeneric,
		/// which has none. The CM pair, rdbUnitCM and txtUnitCM, is declared further down, next to
		/// label161.
		/// </summary>
		protected System.Windows.Forms.RadioButton rdbUnitInch;
		protected System.Windows.Forms.RadioButton rdbUnitMeter;
		protected System.Windows.Forms.RadioButton rdbUnitGeneric;
		private System.Windows.Forms.Label lblUnitInch;
		protected System.Windows.Forms.TextBox txtUnitInch;
		private System.Windows.Forms.Label lblUnitMeter;
		protected System.Windows.Forms.TextBox txtUnitMeter;
		private System.Windows.Forms.Label label30;
		protected System.Windows.Forms.Label lblViewportColor2;
		protected System.Windows.Forms.NumericUpDown nudStartupSubdivisionLevel;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.GroupBox groupBox10;
		private System.Windows.Forms.Label label34;
		protected System.Windows.Forms.Label lblclrLastExecutedCommand;
		private System.Windows.Forms.Label label36;
		private System.Windows.Forms.Label label38;
		protected System.Windows.Forms.Label lblclrKeyStates;
		protected System.Windows.Forms.NumericUpDown nudSubdIncCapLevel;
		private System.Windows.Forms.Label label29;
		protected System.Windows.Forms.CheckBox cbxSwitchObjectCycleSelectionFromMMBToLMB;
		private System.Windows.Forms.Label label32;
		protected System.Windows.Forms.Label lblHUDColor;
		protected System.Windows.Forms.RadioButton rdbUnitMM;
		private System.Windows.Forms.Label label33;
		protected System.Windows.Forms.TextBox txtUnitMM;
		/// <summary>
		/// The tab pages are tpGeneral, tpColor, tpFilter, tpGrid, tpClipPlane, tpOptions1,
		/// tpOptions2, tpKeyStroke and the generically named tabPage1, which holds the scale
		/// controls.
		/// </summary>
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpGeneral;
		private System.Windows.Forms.TabPage tpColor;
		private System.Windows.Forms.TabPage tpFilter;
		private System.Windows.Forms.GroupBox groupBox11;
		/// <summary>
		/// The six orientation options and the six position options are CheckBoxes, not
		/// RadioButtons. Any subset of each group can be checked at the same time.
		/// </summary>
		protected System.Windows.Forms.CheckBox cbxManipulatorOriWorld;
		protected System.Windows.Forms.CheckBox cbxManipulatorOriManual;
		protected System.Windows.Forms.CheckBox cbxManipulatorOriScreen;
		protected System.Windows.Forms.CheckBox cbxManipulatorOriParent;
		protected System.Windows.Forms.CheckBox cbxManipulatorOriSelection;
		protected System.Windows.Forms.CheckBox cbxManipulatorOriObject;
		private System.Windows.Forms.GroupBox groupBox13;
		/// <summary>
		/// The individual mesh shading options (WireMesh, Transparent, SolidGray, Solid) and the
		/// overall shading options (Wire, Shaded, WireShaded) are also CheckBoxes, so more than one
		/// can be on at once.
		/// </summary>
		protected System.Windows.Forms.CheckBox cbxIndividualMeshShadingWireMesh;
		protected System.Windows.Forms.CheckBox cbxIndividualMeshShadingTransparent;
		protected System.Windows.Forms.CheckBox cbxIndividualMeshShadingSolidGray;
		protected System.Windows.Forms.CheckBox cbxIndividualMeshShadingSolid;
		private System.Windows.Forms.GroupBox groupBox12;
		protected System.Windows.Forms.CheckBox cbxManipulatorPosManual;
		protected System.Windows.Forms.CheckBox cbxManipulatorPosScreen;
		protected System.Windows.Forms.CheckBox cbxManipulatorPosParent;
		protected System.Windows.Forms.CheckBox cbxManipulatorPosSelection;
		protected System.Windows.Forms.CheckBox cbxManipulatorPosObject;
		protected System.Windows.Forms.CheckBox cbxManipulatorPosWorld;
		private System.Windows.Forms.GroupBox groupBox14;
		protected System.Windows.Forms.CheckBox cbxShadingWire;
		protected System.Windows.Forms.CheckBox cbxShadingShaded;
		protected System.Windows.Forms.CheckBox cbxShadingWireShaded;
		protected System.Windows.Forms.CheckBox cbxRevertToDefaultRadialMenuInEmptySpace;
		private System.Windows.Forms.GroupBox groupBox15;
		protected System.Windows.Forms.Label lblClrCreaseEdgeThickColor;
		private System.Windows.Forms.Label label42;
		private System.Windows.Forms.Label label43;
		protected System.Windows.Forms.Label lblClrCreaseEdgeThinColor;
		private System.Windows.Forms.Label label49;
		protected System.Windows.Forms.Label lblClrEdgeUVSeamColor;
		protected System.Windows.Forms.Label lblClrOpenEdgeColor;
		private System.Windows.Forms.Label label44;
		private System.Windows.Forms.Label label45;
		protected System.Windows.Forms.Label lblClrEdgeNormalColorInactive;
		protected System.Windows.Forms.Label lblClrEdgeNormalColor2;
		private System.Windows.Forms.Label label37;
		private System.Windows.Forms.Label label39;
		protected System.Windows.Forms.Label lblClrEdgeNormalColor1;
		private System.Windows.Forms.Label label35;
		protected System.Windows.Forms.Label lblClrEdgeNormalColorInactiveInstance;
		protected System.Windows.Forms.Label lblClrEdgeNormalColor2Instance;
		private System.Windows.Forms.Label label46;
		private System.Windows.Forms.Label label47;
		protected System.Windows.Forms.Label lblClrEdgeNormalColor1Instance;
		private System.Windows.Forms.GroupBox groupBox16;
		private System.Windows.Forms.PictureBox ptxSnappingTolerance;
		protected System.Windows.Forms.NumericUpDown nudSnappingTolerance;
		protected System.Windows.Forms.CheckBox cbxMeshHierarchyModeUIHidden;
		protected System.Windows.Forms.Label lblClrGuidLine;
		private System.Windows.Forms.Label label41;
		private System.Windows.Forms.TabPage tpGrid;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Button btnRestGridColor;
		private System.Windows.Forms.Label label12;
		protected System.Windows.Forms.Label lblFloorColor3;
		private System.Windows.Forms.Label label14;
		protected System.Windows.Forms.Label lblFloorColor2;
		private System.Windows.Forms.Label label8;
		protected System.Windows.Forms.Label lblFloorColor1;
		private System.Windows.Forms.Label label10;
		protected System.Windows.Forms.Label lblGridColor3;
		private System.Windows.Forms.Label label4;
		protected System.Windows.Forms.Label lblGridColor2;
		private System.Windows.Forms.Label label6;
		protected System.Windows.Forms.Label lblGridColor1;
		private System.Windows.Forms.GroupBox groupBox17;
		protected System.Windows.Forms.NumericUpDown nudFloorGridMinorSegs;
		private System.Windows.Forms.Label label48;
		protected System.Windows.Forms.NumericUpDown nudFloorGridMajorSegs;
		private System.Windows.Forms.Label label40;
		private System.Windows.Forms.GroupBox groupBox18;
		protected System.Windows.Forms.NumericUpDown nudWorkplaneGridMinorSegs;
		private System.Windows.Forms.Label label51;
		protected System.Windows.Forms.NumericUpDown nudWorkplaneGridMajorSegs;
		private System.Windows.Forms.Label label52;
		private System.Windows.Forms.Label label53;
		private System.Windows.Forms.Label label54;
		private System.Windows.Forms.Label label55;
		protected System.Windows.Forms.Label lblWorkplaneColor1;
		protected System.Windows.Forms.Label lblWorkplaneColor3;
		private System.Windows.Forms.Label label58;
		protected System.Windows.Forms.Label lblWorkplaneColor2;
		protected System.Windows.Forms.NumericUpDown nudViewGridSegs;
		private System.Windows.Forms.Label label50;
		protected System.Windows.Forms.CheckBox cbxAllowSuobjectTypeHotkeyToggleBetweenPreviousType;
		private System.Windows.Forms.Panel panelParentOpacityViewGrid;
		private System.Windows.Forms.Panel panelChildOpacityViewGrid;
		private System.Windows.Forms.NumericUpDown nudOpacityViewGrid;
		private System.Windows.Forms.Label label56;
		private System.Windows.Forms.Panel panelParentOpacityWorkplaneGrid;
		private System.Windows.Forms.Panel panelChildOpacityWorkplaneGrid;
		private System.Windows.Forms.NumericUpDown nudOpacityWorkplaneGrid;
		private System.Windows.Forms.Label label57;
		private System.Windows.Forms.Panel panelParentOpacityFloorGrid;
		private System.Windows.Forms.Panel panelChildOpacityFloorGrid;
		private System.Windows.Forms.NumericUpDown nudOpacityFloorGrid;
		private System.Windows.Forms.Label label59;
		private System.Windows.Forms.Label label60;
		private System.Windows.Forms.Panel panelParentRetopoZOffset;
		private System.Windows.Forms.Panel panelChildRetopoZOffset;
		private System.Windows.Forms.NumericUpDown nudRetopoZOffset;
		private System.Windows.Forms.TabPage tpClipPlane;
		/// <summary>
		/// These are the clipping controls for viewport index 1: an auto CheckBox, a panel, near
		/// and far TextBoxes, PictureBoxes and Labels. The same set repeats for indexes 2, 0 and 3
		/// below, in that order.
		/// </summary>
		protected System.Windows.Forms.CheckBox cbxClipPlaneAuto1;
		private System.Windows.Forms.Label nearPlaneLbl1;
		protected System.Windows.Forms.Panel panelViewport1;
		private System.Windows.Forms.Label farPlaneLbl1;
		private System.Windows.Forms.TextBox farPlaneTxt1;
		private System.Windows.Forms.TextBox nearPlaneTxt1;
		private System.Windows.Forms.PictureBox nearPlaneCtrl1;
		private System.Windows.Forms.PictureBox farPlaneCtrl1;
		protected System.Windows.Forms.Panel panelViewport2;
		private System.Windows.Forms.PictureBox farPlaneCtrl2;
		private System.Windows.Forms.PictureBox nearPlaneCtrl2;
		private System.Windows.Forms.TextBox farPlaneTxt2;
		private System.Windows.Forms.TextBox nearPlaneTxt2;
		protected System.Windows.Forms.CheckBox cbxClipPlaneAuto2;
		private System.Windows.Forms.Label farPlaneLbl2;
		private System.Windows.Forms.Label nearPlaneLbl2;
		protected System.Windows.Forms.Panel panelViewport0;
		private System.Windows.Forms.PictureBox farPlaneCtrl0;
		private System.Windows.Forms.PictureBox nearPlaneCtrl0;
		private System.Windows.Forms.TextBox farPlaneTxt0;
		private System.Windows.Forms.TextBox nearPlaneTxt0;
		protected System.Windows.Forms.CheckBox cbxClipPlaneAuto0;
		private System.Windows.Forms.Label farPlaneLbl0;
		private System.Windows.Forms.Label nearPlaneLbl0;
		protected System.Windows.Forms.Panel panelViewport3;
		private System.Windows.Forms.PictureBox farPlaneCtrl3;
		private System.Windows.Forms.PictureBox nearPlaneCtrl3;
		private System.Windows.Forms.TextBox farPlaneTxt3;
		private System.Windows.Forms.TextBox nearPlaneTxt3;
		protected System.Windows.Forms.CheckBox cbxClipPlaneAuto3;
		private System.Windows.Forms.Label farPlaneLbl3;
		private System.Windows.Forms.Label nearPlaneLbl3;
		private System.Windows.Forms.Label label61;
		protected System.Windows.Forms.Label lblModelHighlightColor2;
		protected System.Windows.Forms.NumericUpDown nudSelectSimilar;
		private System.Windows.Forms.Label label62;
		protected System.Windows.Forms.CheckBox cbxAllowEdgeLoopRingCollapseOnHighlightedEdge;
		protected System.Windows.Forms.CheckBox cbxRMBActionCancelEnabled;
		private System.Windows.Forms.GroupBox groupBox19;
		private System.Windows.Forms.PictureBox ptxManipulatorTolerance;
		protected System.Windows.Forms.NumericUpDown nudManipulatorTolerance;
		protected System.Windows.Forms.NumericUpDown nudSelectSimilarFacing;
		private System.Windows.Forms.Label label63;
		protected System.Windows.Forms.CheckBox cbxAutoSaveLoad;
		protected System.Windows.Forms.Label lblClrHardEdgeColor;
		private System.Windows.Forms.Label label65;
		protected System.Windows.Forms.CheckBox cbxLoadSceneWarningMsgDisabled;
		protected System.Windows.Forms.CheckBox cbxShowFormatOptionsOnImportExport;
		private System.Windows.Forms.GroupBox groupBox20;
		protected System.Windows.Forms.NumericUpDown nudNearPlaneScale;
		private System.Windows.Forms.Label label64;
		private System.Windows.Forms.Label label67;
		protected System.Windows.Forms.NumericUpDown nudFarPlaneScale;
		private System.Windows.Forms.Label label66;
		private System.Windows.Forms.TextBox txtIntervalWorkplaneGrid;
		private System.Windows.Forms.TextBox txtIntervalFloorGrid;
		private System.Windows.Forms.TextBox txtIntervalViewGrid;
		private System.Windows.Forms.Panel panelParentOpacityRadialMenu;
		private System.Windows.Forms.Panel panelChildOpacityRadialMenu;
		private System.Windows.Forms.NumericUpDown nudOpacityRadialMenu;
		private System.Windows.Forms.Label label68;
		protected System.Windows.Forms.CheckBox cbxLassoIsDefaultSelectionStyle;
		protected System.Windows.Forms.CheckBox cbxUseStylusPressure;
		protected System.Windows.Forms.CheckBox cbxLoadViewportLayoutFromFile;
		protected System.Windows.Forms.CheckBox cbxClearViewportLayoutOnNewScene;
		private System.Windows.Forms.TabPage tpOptions1;
		protected System.Windows.Forms.CheckBox cbxAutoSelectUnhiddenObjects;
		private System.Windows.Forms.GroupBox groupBox21;
		protected System.Windows.Forms.ComboBox cmbxViewCornerGadget1Position;
		private System.Windows.Forms.Label label69;
		protected System.Windows.Forms.ComboBox cmbxViewCornerGadget4Position;
		private System.Windows.Forms.Label label71;
		protected System.Windows.Forms.ComboBox cmbxViewCornerGadget3Position;
		private System.Windows.Forms.Label label72;
		protected System.Windows.Forms.ComboBox cmbxViewCornerGadget2Position;
		private System.Windows.Forms.Label label70;
		private System.Windows.Forms.GroupBox groupBox22;
		protected System.Windows.Forms.ComboBox cmbxRMBViewNavigateType;
		private System.Windows.Forms.Label label75;
		protected System.Windows.Forms.ComboBox cmbxMMBViewNavigateType;
		private System.Windows.Forms.Label label74;
		protected System.Windows.Forms.ComboBox cmbxLMBViewNavigateType;
		private System.Windows.Forms.Label label73;
		private System.Windows.Forms.MenuItem menuItem2;
		protected System.Windows.Forms.MenuItem mnuPortableUserSettingFolderEnabled;
		protected System.Windows.Forms.CheckBox cbxIndividualViewTypeViewSettingsEnabled;
		protected System.Windows.Forms.MenuItem mnuIsUserSettingFolderInAppStartupFolder;
		protected System.Windows.Forms.NumericUpDown nudStreamLineDelayEventTiming;
		private System.Windows.Forms.Label label76;
		protected System.Windows.Forms.CheckBox cbxProportionalSubobjectSlide;
		protected System.Windows.Forms.CheckBox cbxCameraRenderingEnabled;
		protected System.Windows.Forms.NumericUpDown nudSplineVertexSize;
		private System.Windows.Forms.Label lblSplineVertexSize;
		private System.Windows.Forms.GroupBox groupBox23;
		/// <summary>
		/// There is one CheckBox per mode (object, mesh, polygon, edge, vertex, bone), all
		/// independent of each other.
		/// </summary>
		protected System.Windows.Forms.CheckBox cbxObjectMode;
		protected System.Windows.Forms.CheckBox cbxMeshMode;
		protected System.Windows.Forms.CheckBox cbxPolygonMode;
		protected System.Windows.Forms.CheckBox cbxEdgeMode;
		protected System.Windows.Forms.CheckBox cbxVertexMode;
		protected System.Windows.Forms.CheckBox cbxBoneMode;
		protected System.Windows.Forms.CheckBox cbxIsTrackBallStyleRotation;
		protected System.Windows.Forms.CheckBox rdbUpZoomOut;
		protected System.Windows.Forms.CheckBox rdbLeftZoomOut;
		protected System.Windows.Forms.CheckBox cbxSurfaceAlignIsDefaultCircularize;
		protected System.Windows.Forms.CheckBox cbxLoadLightSettingsFromFile;
		protected System.Windows.Forms.CheckBox cbxUsingSavedManualTransform;
		protected System.Windows.Forms.CheckBox cbxComputeAutoFarClipPlaneBaseOnSceneObjects0;
		protected System.Windows.Forms.CheckBox cbxComputeAutoFarClipPlaneBaseOnSceneObjects3;
		protected System.Windows.Forms.CheckBox cbxComputeAutoFarClipPlaneBaseOnSceneObjects2;
		protected System.Windows.Forms.CheckBox cbxComputeAutoFarClipPlaneBaseOnSceneObjects1;
		protected System.Windows.Forms.CheckBox cbxKeepObjectListInSceneExplorer;
		protected System.Windows.Forms.CheckBox cbxClearClipboardOnShutDown;
		protected System.Windows.Forms.CheckBox cbxDoubleLMBClickEdgeForHoleSelection;
		private System.Windows.Forms.GroupBox groupBox24;
		private System.Windows.Forms.Label label82;
		protected System.Windows.Forms.Label lblClrCurveTangentColorY;
		protected System.Windows.Forms.Label lblClrCurvePointColorSelected;
		private System.Windows.Forms.Label label85;
		private System.Windows.Forms.Label label86;
		protected System.Windows.Forms.Label lblClrCurvePointColorInactive;
		protected System.Windows.Forms.Label lblClrCurveTangentColorXZ;
		private System.Windows.Forms.Label label91;
		private System.Windows.Forms.Label label92;
		protected System.Windows.Forms.Label lblClrCurvePointColorActive;
		protected System.Windows.Forms.Label lblClrCurveLineHighLightColor;
		private System.Windows.Forms.Label label95;
		private System.Windows.Forms.Label label96;
		protected System.Windows.Forms.Label lblClrCurveLineColor;
		private System.Windows.Forms.GroupBox groupBox25;
		private System.Windows.Forms.Label label81;
		protected System.Windows.Forms.Label lblSmartTipsTextColorHighlight;
		private System.Windows.Forms.Button btnResetSmartTipsColors;
		private System.Windows.Forms.Label label83;
		protected System.Windows.Forms.Label lblSmartTipsBackColorHighlight;
		private System.Windows.Forms.Label label87;
		protected System.Windows.Forms.Label lblSmartTipsTextColor;
		private System.Windows.Forms.Label label89;
		protected System.Windows.Forms.Label lblSmartTipsBackColor2;
		private System.Windows.Forms.Label label93;
		protected System.Windows.Forms.Label lblSmartTipsBackColor1;
		protected System.Windows.Forms.CheckBox cbxViewSpinCircleVisible;
		protected System.Windows.Forms.NumericUpDown nudPolygonExtrusionAutoWeldThresholdAngle;
		private System.Windows.Forms.Label label90;
		protected System.Windows.Forms.NumericUpDown nudTooltipElapseTime;
		private System.Windows.Forms.Label label94;
		protected System.Windows.Forms.CheckBox cbxZoomAtCursor;
		protected System.Windows.Forms.CheckBox cbxEvenEdgeSpacingOnCreaseSubdivision;
		protected System.Windows.Forms.NumericUpDown nudManipulatorSize;
		private System.Windows.Forms.Label label97;
		protected System.Windows.Forms.Label lblClrCreationEdgeColor;
		private System.Windows.Forms.Label label99;
		private System.Windows.Forms.GroupBox groupBox26;
		private System.Windows.Forms.Label label100;
		protected System.Windows.Forms.Label lblPivotColor;
		private System.Windows.Forms.Label label102;
		protected System.Windows.Forms.Label lblZColor;
		private System.Windows.Forms.Label label104;
		protected System.Windows.Forms.Label lblYColor;
		private System.Windows.Forms.Label lblXColorLabel;
		protected System.Windows.Forms.Label lblXColor;
		private System.Windows.Forms.Label label108;
		protected System.Windows.Forms.Label lblRotationAreaColor;
		private System.Windows.Forms.Label label110;
		protected System.Windows.Forms.Label lblRotationSphereColor;
		private System.Windows.Forms.Label label112;
		protected System.Windows.Forms.Label lblRotationOuterCircleColor;
		private System.Windows.Forms.Label label114;
		protected System.Windows.Forms.Label lblHighlightColor;
		private System.Windows.Forms.NumericUpDown nudHighlightColorAlpha;
		private System.Windows.Forms.Label label106;
		private System.Windows.Forms.NumericUpDown nudRotationSphereColorAlpha;
		private System.Windows.Forms.Label label105;
		private System.Windows.Forms.NumericUpDown nudRotationAreaColorAlpha;
		private System.Windows.Forms.Label label103;
		private System.Windows.Forms.Label label101;
		protected System.Windows.Forms.Label lblClrHardEdgeColor2;
		private System.Windows.Forms.Label label107;
		protected System.Windows.Forms.NumericUpDown nudDefaultPresentDecimalPlaces;
		private System.Windows.Forms.Label label98;
		protected System.Windows.Forms.NumericUpDown nudHighlightEdgeWidth;
		private System.Windows.Forms.Label label109;
		protected System.Windows.Forms.CheckBox cbxKeepRetopoInSceneExplorer;
		private System.Windows.Forms.Label label111;
		protected System.Windows.Forms.Label lblViewportBorderHighlightColor;
		protected System.Windows.Forms.Label lblClrHardEdgeColorInactive;
		private System.Windows.Forms.Label label115;
		protected System.Windows.Forms.CheckBox cbxOrthgraphicGridIntervalAutoShrinkDisabled;
		protected System.Windows.Forms.NumericUpDown nudOrthgraphicGridMinScrnInterval;
		private System.Windows.Forms.Label label113;
		private System.Windows.Forms.Label label116;
		protected System.Windows.Forms.CheckBox cbxSynchronizeObjectHierarchyNodeSelection;
		protected System.Windows.Forms.CheckBox cbxKeepSceneHierarchyInSceneExplorer;
		private System.Windows.Forms.Label label117;
		protected System.Windows.Forms.Label lblTreeNodeCheckColor;
		private System.Windows.Forms.Label label118;
		protected System.Windows.Forms.Label lblClrEdgeColorFreeze;
		protected System.Windows.Forms.NumericUpDown nudBGImgTransparency;
		private System.Windows.Forms.Label label119;
		protected System.Windows.Forms.CheckBox cbxOnNoActionMouseUpReversed;
		protected System.Windows.Forms.CheckBox cbxLoadDefaultSettingsOnStart;
		protected System.Windows.Forms.NumericUpDown nudStreamLineClickEventTiming;
		private System.Windows.Forms.Label label120;
		protected System.Windows.Forms.NumericUpDown nudStreamLineMBEventTiming;
		private System.Windows.Forms.Label label121;
		protected System.Windows.Forms.CheckBox cbxUserToolWindowCustomizeEnabled;
		protected System.Windows.Forms.CheckBox cbxMultiSelectionDisabledOnModeChanged;
		protected System.Windows.Forms.NumericUpDown nudPivotManipulatorSize;
		private System.Windows.Forms.Label label122;
		private System.Windows.Forms.Label label123;
		protected System.Windows.Forms.Label lblClrHierarchyLineColor;
		protected System.Windows.Forms.NumericUpDown nudHierarchArrowSize;
		private System.Windows.Forms.Label label124;
		protected System.Windows.Forms.NumericUpDown nudHierarchyLineColorAlpha;
		private System.Windows.Forms.Label label125;
		protected System.Windows.Forms.CheckBox cbxActivateViewportOnMouseEnter;
		protected System.Windows.Forms.CheckBox cbxViewportVewTypeLablesVisible;
		protected System.Windows.Forms.NumericUpDown nudGridAxisWidth;
		private System.Windows.Forms.Label label127;
		protected System.Windows.Forms.Label lblClrCurveLineColorSelected;
		private System.Windows.Forms.Label label131;
		protected System.Windows.Forms.CheckBox cbxOnNoActionMouseUpReversedHotKey;
		private System.Windows.Forms.GroupBox groupBox27;
		private System.Windows.Forms.Label label129;
		protected System.Windows.Forms.Label lblClrMarqueeSelectionColor;
		private System.Windows.Forms.GroupBox groupBox4;
		protected System.Windows.Forms.NumericUpDown nudGridAxisAlpha;
		private System.Windows.Forms.Label label132;
		private System.Windows.Forms.Label label126;
		protected System.Windows.Forms.Label lblClrGridAxisColorZ;
		private System.Windows.Forms.Label label128;
		protected System.Windows.Forms.Label lblClrGridAxisColorY;
		private System.Windows.Forms.Label label130;
		protected System.Windows.Forms.Label lblClrGridAxisColorX;
		protected System.Windows.Forms.CheckBox cbxUseKeylessContextualSelectionOperator;
		protected System.Windows.Forms.CheckBox cbxActiveToolNameViewportDisplayNearPivot;
		protected System.Windows.Forms.CheckBox cbxActiveToolNameViewportDisplayEnabled;
		protected System.Windows.Forms.CheckBox cbxDropStreamLineToolByKeyWillActivateLastStreamLineTool;
		protected System.Windows.Forms.CheckBox cbxLMBRMBPanView;
		private System.Windows.Forms.GroupBox groupBox28;
		private System.Windows.Forms.Label label133;
		protected System.Windows.Forms.Label lblViewportColor1Preview;
		protected System.Windows.Forms.Label lblViewportColor2Preview;
		private System.Windows.Forms.Label label136;
		protected System.Windows.Forms.CheckBox cbxShowHUDInbiggestViewport;
		private System.Windows.Forms.Label label134;
		protected System.Windows.Forms.Label lblViewportColor1Inactive;
		protected System.Windows.Forms.Label lblViewportColor2Inactive;
		private System.Windows.Forms.Label label138;
		protected System.Windows.Forms.CheckBox cbxOrthographicViewportGradientBackColorEnabled;
		private System.Windows.Forms.Label label135;
		protected System.Windows.Forms.Label lblModelSilhouetteColor;
		protected System.Windows.Forms.CheckBox cbxWindowDockingDisabled;
		protected System.Windows.Forms.CheckBox cbxTemporarySnappingHotKeyStickyEnabled;
		protected System.Windows.Forms.CheckBox cbxSwitchSimilarFacingSelectFromMMBToLMB;
		protected System.Windows.Forms.CheckBox cbxMultiSelectionTurnedOffOnModeChanged;
		
		
		protected System.Windows.Forms.Label lblClrCurveLineColorSelected2;
		private System.Windows.Forms.Label label139;

		///  <summary>
		///  Required designer variable.
		///  </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox29;
		private System.Windows.Forms.GroupBox groupBox30;
		private System.Windows.Forms.GroupBox groupBox31;
		private System.Windows.Forms.GroupBox groupBox32;
		private System.Windows.Forms.GroupBox groupBox33;
		private System.Windows.Forms.GroupBox groupBox34;
		private System.Windows.Forms.GroupBox groupBox35;
		private System.Windows.Forms.TabPage tpOptions2;
		protected System.Windows.Forms.CheckBox cbxIgnoreDirectionalOrthographicViewRotationLockedInSnapView;
		protected System.Windows.Forms.CheckBox cbxHideImagePlaneUIInPlaneTool;
		protected System.Windows.Forms.CheckBox cbxAutoChangeViewNavigationSpaceBaseOnWorkplaneVisible;
		protected System.Windows.Forms.CheckBox cbxLinkSoftSelectionEnabledAndSoftSelectionWindowVisibled;

		private Label lblSubdWarningPolysAmount;
		protected NumericUpDown nudMaxSubdPolyNumber;
		protected CheckBox cbxMoveGizmoToScreenCenterIsOffSight;
		private MenuItem menuItem3;
		private MenuItem mnuRestorePreviousSettings;
		protected CheckBox cbxSnapToFrozenObjectEnabled;
		private Label label140;
		protected TextBox txtDrawMeshAutoWeldThreshold;
		protected NumericUpDown nudCurveSelectionWidth;
		private Label label141;
		protected CheckBox cbxOcclusionSelectionSnappingIncludeRetopoReferenceObjects;
		protected CheckBox cbxSaveBGImageWithFile;
		protected CheckBox cbxSaveFileSnapShotFileEnabled;
		protected NumericUpDown nudFileSnapShotSize;
		private Label label142;
		protected NumericUpDown nudDrawMeshMaskSize;
		private Label label144;
		private Label label145;
		protected Label lblClrBrushCursorColor;
		protected CheckBox cbxKeyNMBPanView;
		protected CheckBox cbxKeepSteppingsInfoInManipulationWindwo;
		protected NumericUpDown nudCubeMapResolution;
		private Label label146;
		protected CheckBox cbxMatCapAssignmentUndoRedoEnabled;
		protected CheckBox cbxMatCapDragDropAssignmentWorksOnlyOnSelectedObjects;
		protected NumericUpDown nudEyeViewAngle0;
		private Label label150;
		protected NumericUpDown nudEyeViewAngle3;
		private Label label148;
		protected NumericUpDown nudEyeViewAngle2;
		private Label label147;
		protected NumericUpDown nudEyeViewAngle1;
		private Label label149;
		private Label label151;
		protected Label lblFogColor;
		protected NumericUpDown nudManipulatorSizeDefault;
		private Label label152;
		private GroupBox groupBox36;
		private Label label154;
		protected NumericUpDown nudMaxNumAutoSaveFiles;
		private Label label153;
		protected NumericUpDown nudAutoSaveTimeInterval;
		protected CheckBox cbxMaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime;
		protected CheckBox cbxAutoSaveEnabled;
		private Label lblEdgeWith1;
		protected NumericUpDown nudEdgeWidthOneMinEdgeNumber;
		protected NumericUpDown nudEdgeWidthUnselectedMesh;
		private Label label156;
		protected NumericUpDown nudEdgeWidthSelectedMesh;
		private Label label155;
		private Label label160;
		private Label label159;
		protected NumericUpDown nudMultisampleQuality;
		protected ComboBox cmbxMultisampleType;
		private Label label158;
		protected RadioButton rdbUnitCM;
		private Label label161;
		protected TextBox txtUnitCM;
		protected Label lblClrCurveGuideLine;
		private Label label163;
		protected CheckBox cbxToolTipEnabled;
		protected NumericUpDown nudCurveUnselectionWidth;
		private Label label164;
		protected CheckBox cbxMultiThreadingDisabled;
		protected Label lblClrCurveGuideLineHighlight;
		private Label label166;
		protected CheckBox cbxOptimizePolygonsWithOverlapFacesOnExporting;
		private Label label165;
		private TabPage tpKeyStroke;
		protected NumericUpDown nudKeyStrokeOpacity;
		private Label label174;
		private Label label167;
		protected Label lblClrKeyStrokeCircle;
		protected Label lblClrKeyStrokeBtns;
		private Label label172;
		protected Label lblClrKeyStrokeKeys;
		private Label label170;
		protected NumericUpDown nudKeyStrokeScale;
		private Label label176;
		private Label lblFarPlane0;
		private Label lblNearPlane0;
		private Label lblFarPlane3;
		private Label lblNearPlane3;
		private Label lblFarPlane2;
		private Label lblNearPlane2;
		private Label lblFarPlane1;
		private Label lblNearPlane1;
		protected CheckBox cbxReplaceMainMenuWithMenuStrip;
		private GroupBox groupBox38;
		private GroupBox groupBox39;
		private Label label169;
		protected NumericUpDown nudKeyStrokeScale_UI;
		protected	Label lblClrKeyStrokeCircle_UI;
		private Label label173;
		private Label label175;
		private Label label177;
		protected	Label lblClrKeyStrokeBtns1_UI;
		protected	Label lblClrKeyStrokeKeys2_UI;
		private Label label180;
		protected NumericUpDown nudKeyStrokeOpacity_UI;
		private Label label182;
		protected	Label lblClrKeyStrokeKeys1_UI;
		protected	Label lblClrKeyStrokeBtns2_UI;
		private Label label181;
		private TabPage tabPage1;
		protected NumericUpDown nudToolbarScale;
		private Label label171;
		protected NumericUpDown nudOverallScale;
		private Label label168;
		protected NumericUpDown nudViewPortBtnScale;
		private Label label162;
		protected NumericUpDown nudRadialMenuItemGap;
		private Label label143;
		protected NumericUpDown nudSmartTipsScale;
		private Label label84;
		protected NumericUpDown nudRadialMenuScale;
		private Label label88;
		protected NumericUpDown nudViewPortFontScale;
		private Label label80;
		protected NumericUpDown nudSmartTipsFontScale;
		private Label label79;
		protected NumericUpDown nudRadialMenuFontScale;
		private Label label78;
		private Label label184;
		private Label label183;
		private Label label179;
		protected NumericUpDown nudHiddeonDockPanelTitleScale;
		private Label label178;
		protected NumericUpDown nudTooltipsScale;
		private Label label187;
		protected NumericUpDown nudTreeViewScale;
		private Label label186;
		protected NumericUpDown nudMenuScale;
		private Label label185;
		protected NumericUpDown nudTextFontScale;
		private Label label188;
		protected NumericUpDown nudSplineTangentSize;
		private Label label189;
		private Label label77;
		protected NumericUpDown nudMouseWheelSpeed;
		protected NumericUpDown nudRotationGizmoScale;
		private Label label190;
		protected Label lblObjectModeEdgeColor;
		private Label label192;
		private GroupBox groupBox40;
		private Label label191;
		protected Label lblBtnColor_Checked;
		private Label label194;
		protected Label lblBtnColor_Pressed;
		protected Label lblBtnColor_Hover;
		private Label label197;
		private Label label198;
		protected Label lblBtnColor_Normal;
		protected CheckBox cbxIsDarkScheme;
		private MenuStrip menuStrip1;
		private ToolStripMenuItem fileToolStripMenuItem;
		private ToolStripMenuItem exportToolStripMenuItem;
		private ToolStripMenuItem importToolStripMenuItem;
		private ToolStripMenuItem specialOptionsToolStripMenuItem;
		private ToolStripMenuItem nVilPortableUserSettingsFolderSearchEnabledToolStripMenuItem;
		private ToolStripMenuItem userSettingsFolderInApplicationFolderToolStripMenuItem;
		private Label label193;
		protected Label lblBtnColor_Fore;
		private Button btnDarkScheme;
		private Button btnResetScheme;
		protected NumericUpDown nudFineSpeed;
		private Label label195;
		private Panel panel1;
		protected NumericUpDown nudFineNavigationSpeed;
		private Label label199;
		protected NumericUpDown nudTweakSpeed;
		private Label label196;
		private Panel panel2;
		private Label label137;
		protected	Label lblBarBtnColor;
		protected NumericUpDown nudAutoSubdCreaseWeight;
		private Label label157;
		protected CheckBox cbxAllowSuobjectTypeHotkeyToggleBetweenObjectType;
		protected NumericUpDown nudHighlightHardOpenEdgeWidth;
		private Label label200;
		protected Label lblObjectModeEdgeColorInactive;
		private Label label202;
		protected CheckBox cbxDisableSnappingBySpace;

		/// <summary>
		/// The import calls user32's SendMessage directly, with wParam marshalled from a bool.
		/// Sending WM_SETREDRAW with false stops a window from repainting while many child controls
		/// change, and sending true allows painting again. That second message does not itself
		/// repaint, so the window only shows the changes once it is invalidated or refreshed.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SendMessage")]
		static public extern int SendMessage(IntPtr hWnd, int wMsg, bool wParam, int lParam);
		/// <summary>
		/// This is the message code for WM_SETREDRAW as defined in the Windows headers.
		/// </summary>
		private const int WM_SETREDRAW = 11; 
		/// <summary>
		/// The display strings for the four named units are null until assigned. Each lines up with
		/// txtUnitInch, txtUnitMeter, txtUnitCM or txtUnitMM, and none exists for the generic unit.
		/// </summary>
		private string strTxtUnitInch;
		private string strTxtUnitMeter;
		private string strTxtUnitCM;
		private string strTxtUnitMM;
		/// <summary>
		/// This is null until assigned. If it feeds ColorDialog.CustomColors, each entry packs a
		/// color as 0x00BBGGRR, so pure red is 0x000000FF rather than a Color value.
		/// </summary>
		private int[] customColors;
		/// <summary>
		/// Starts false on each new instance, like the other bool fields.
		/// </summary>
		private bool focusingControlEnabled;
		

	}
}
