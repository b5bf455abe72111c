/*
 * Partial class body that mostly holds shared window state: public and static flags, light and
 * color settings, view-mode references and product or plan values that other code reads and writes
 * directly. Its working logic falls into a few groups. Tooltip registration can switch tooltips to
 * scaled owner drawing. A view direction can be snapped to one of six axis views. Version strings
 * can be parsed into numbers, and settings folder paths are built. A single static background
 * "side process" thread is run while the calling UI thread stays blocked but keeps pumping
 * messages. Start, cancel and abort share static fields, so the worker job must poll
 * IsSideProcessThreadCancelled for cancellation to finish.
 */
using System;

using System.Windows.Forms;
using System.Drawing;

using SlimDX;
using SlimDX.Direct3D9;

using Microsoft.Win32;

using System.Collections;
using System.Threading;

using System.IO;

using System.Reflection;

namespace LanlaNor
{
	public partial class AbstractGraphicWindow
	{

		#region VisualGadget functions

		#region DockPanelSuite related

		public static void SetFormTopMost(Form frm)
		{
		}
		#endregion DockPanelSuite related


		#region AnimationTool related
		/// <summary>
		/// Shared by every window because it is static; MainFormText writes straight into it, so it
		/// must be assigned before that setter runs or a NullReferenceException follows.
		/// </summary>
		public static Form mainForm = null;
		/// <summary>
		/// Write-only: there is no getter, so callers can change the main form caption through this
		/// property but cannot read it back.
		/// </summary>
		public static string MainFormText
		{
			set
			{
				mainForm.Text = value;
			}
		}
		#endregion AnimationTool related

		#region heartbeat variable

		protected float appTime;

		public GraphicForm baseForm;
		public BaseSoundManager soundManager;

		#endregion heartbeat variable

		#endregion VisualGadget functions

		#region Debugging helper functions
		//for debugging purpose only
		public float testA = 0.0f;
		public float testB = 0.0f;
		public float testC = 0.0f;
		public bool testI = false;
		public bool testJ = false;
		public bool testK = false;
		public string testStr;
		public string testStr2;
		public static string testString = string.Empty;
		public static string DebugStringA = string.Empty;


		public bool terminated = false;
		public bool messageBoxShowing = false;

		public BaseChangeFlags baseChangeFlags;

		protected bool soundDisabled = false;

		/// <summary>
		/// Static, so every window appends to the same testPts collection; each call adds one new
		/// point and never removes or merges duplicates.
		/// </summary>
		public static void AddTestPt(Single x, Single y, Single z)
		{
			testPts.Add(new Vector3(x, y, z));
		}

		public static bool FirstRenderLoopPerformed = false;
		/// <summary>
		/// Marked volatile so a write from one thread is seen by reads on the render and UI threads
		/// without extra locking.
		/// </summary>
		public volatile static Thread renderThread = null;
		public volatile static bool running = false;

		/// <summary>
		/// Instance view of the static DebugingStatic switch, so all windows report the same value
		/// at any moment.
		/// </summary>
		public bool Debuging
		{
			get
			{
				if (AbstractGraphicWindow.DebugingStatic)
					return true;
				else
					return false;
			}
		}
		#endregion Debugging helper functions

		#region graphics environment parameters

		//new unified device creation done here
		public static bool graphicsInvironmentCreated = false;

		#endregion graphics environment parameters

		#region Multicore CPU controls

		#endregion Multicore CPU controls

		#region Acceleration parameter
		public ReferenceColor refSceneWindowBackColor1;
		public ReferenceColor refSceneWindowBackColor2;

		#endregion Acceleration parameter

		#region mode switching parameters

		public bool referenceDevice = false;

		protected bool isMainWindow = true;


		//about multi viewports
		protected bool isSimplyTypeGraphicWindow = false;
		public bool numberVerticesOverMaxShort = false;
		public bool changingToSoftWareDeviceDisabled = false;

		protected bool numberVerticesOverMaxShortCheckAbort = false;
		public bool softwareDeviceFailedToCreate = false;
		public bool renderingOverLoaded = false;

		public static bool embreeBreak = false;
		public static bool embreeViewChanged_Vertex = false;
		public static bool embreeViewChanged_Edge = false;


		private bool hasTerrainCharacter = false;
		#endregion mode switching parameters

		#region embree rendering mode parameters

		private bool renderingViewportAODataInternal = false;

		private bool renderingScrSnapShotInternal = false;
		private bool renderingDepthMapInternal = false;
		private bool renderingDepthMap_CullFrontFaceInternal = false;
		private bool renderingNormalMapInternal = false;
		private bool renderingShadowMapInternal = false;
		private bool renderingShadowVolumeInternal = false;
		public int renderingShadowVolume_Light = 0;
		public bool renderingShadowVolume_CullFront = false;

		public static bool renderingScrSnapShot_wireFrameOnly = false;



		public static bool renderingScrSnapShot_ShadowEnabled = false;
		public static bool renderingScrSnapShot_ShowShadowMap = false;

		#endregion embree rendering mode parameters

		#region non-device screen offscreen rendering parameters
		public bool usingNonDeviceRenderParameters = false;
		public int nonDevicePresentationParameterWidth;
		public int nonDevicePresentationParameterHeight;

		#endregion non-device screen offscreen rendering parameters

		#region some developing debugging

		public static bool DebugingStatic = false;

		#endregion some developing debugging
		#region internal viewport navigation hijack functions

		protected bool viewNavigationHijackedInternal = false;
		protected Point cursorPosOnViewNavigationHijacked = new Point();
		public bool viewNavigationActivated = false;

		#endregion internal viewport navigation hijack functions

		public static bool UseStylusPressure
		{
			get { return false; }
			set { UseStylusPressureInternal = value; }
		}

		public virtual bool IsInSnappingMode
		{
			get { return false; }
		}

		#region auto creation of mouse globals


		#endregion auto creation of mouse globals

		#region Portable Apps Installation Related
		public static bool IsSteam = false; //only true in Modeler of Steam Version
		public static bool IsSonyPictures = false;

		public static bool IsRocket3D = true;

		public static bool RocketExitForUpdate = false;
		public static bool IsInvalidConfig = false;

		
		public static string ProdName = ApplicationNaming.productNameUnspaced;
		public static string Version = ApplicationVersion.Version;

		public static string NVilProdName = "nVil Modeler";
		public static string NVilVersion = string.Empty;
		public static string TimeString = string.Empty;
		public static string FormatVersion = ApplicationSettingFormatVersion.Version;

		//only required for Rocket3D
		public static bool Rocket3DState1 = false;
		public static bool Rocket3DState2 = false;

		/// <summary>
		/// The starting value 32 lies inside the 21..40 range that IsRocket3FMinorCore and
		/// IsRocket3FNormal test, so both checks pass until plan_id is changed.
		/// </summary>
		public static int plan_id = 32;
		public static string strDate = "";
		public static double daysLeft = 30;
		public static string userName = "";
		public static string password = "";

		#endregion Portable Apps Installation Related

		#region Handling Default user preferences

		#region Mouse Default


		public static bool LMBRMBPanView = false;
		public static bool KeyNMBPanView = false;

		public static bool ShowHUDInbiggestViewport = false;

		#endregion Mouse Default

		public static bool UserSettingsUpdated = false;

		#endregion Handling Default user preferences

		#region global message initialization

		public static bool toolSearchRequired = false;

		#endregion global message initialization

		#region DirectX special input check
		public static bool EffectFileAccessFailed = false;
		public static bool EffectCreationFailed = false;
		#endregion DirectX special input check

		#region message functions


		#endregion message functions


		#region freeze directional view

		#endregion freeze directional view


		#region fine transform and navigation

		/// <summary>
		/// Values are clamped on write: Math.Min first caps at tweakSpeed_Max, then Math.Max lifts
		/// to tweakSpeed_Min. For example, if the range were 0.1..10, assigning 25 stores 10 and
		/// assigning 0 stores 0.1.
		/// </summary>
		public static float tweakSpeed
		{
			get
			{
				return tweakSpeedInternal;
			}
			set
			{
				tweakSpeedInternal = Math.Max(tweakSpeed_Min,Math.Min(tweakSpeed_Max,value));
			}
		}
		

		public static bool IsFineTransformingFlagOn_Key = false;

		/// <summary>
		/// Reads the global Control.MouseButtons state instead of event arguments, so it works from
		/// any handler. It counts which of the five buttons are held and is true only for two or
		/// more. For example, Left+Right gives 2 and returns true, while Left alone gives 1 and
		/// returns false.
		/// </summary>
		public static bool IsFineTransformingFlagOn_Mouse
		{
			get
			{
				int pressedButtonCount = 0;
				if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
				{
					pressedButtonCount++;
				}

				if ((Control.MouseButtons & MouseButtons.Middle) == MouseButtons.Middle)
				{
					pressedButtonCount++;
				}

				if ((Control.MouseButtons & MouseButtons.Right) == MouseButtons.Right)
				{
					pressedButtonCount++;
				}

				if ((Control.MouseButtons & MouseButtons.XButton1) == MouseButtons.XButton1)
				{
					pressedButtonCount++;
				}

				if ((Control.MouseButtons & MouseButtons.XButton2) == MouseButtons.XButton2)
				{
					pressedButtonCount++;
				}

				if (pressedButtonCount > 1)
				{
					return true;
				}
				else
				{
					return false;
				}
				
			}
		}

		/// <summary>
		/// Delegates to the shared refIsFineTransforming reference, so the answer follows its
		/// checked state and not the _Key or _Mouse flags above.
		/// </summary>
		public static bool IsFineTransformingFlagOn
		{
			get
			{
				return refIsFineTransforming.IsChecked();
			}
		}

		public static bool IsFineNavigationFlagOn_Key = false;

		public static bool IsFineNavigationFlagOn
		{
			get
			{
				return refIsFineNavigation.IsChecked();
			}
		}


		/// <summary>
		/// Virtual defaults reporting false; a derived class can override these to enable stepped
		/// scaling.
		/// </summary>
		public virtual bool MayaStyleScaleStepping
		{
			get
			{
				return false;
			}
		}

		public virtual bool MayaStyleScaleSteppingAbsolute
		{
			get
			{
				return false;
			}
		}

		public float viewFocusSetTime = 0;
		protected bool isTargetLookAtPtZoomClickedOnGeo;
		#endregion fine transform and navigation
		#region mouse down

		private MouseInfo_Down mouseInfo_Down;
		private MouseInfo_Move mouseInfo_Move;
		private MouseInfo_Up mouseInfo_Up;

		public static ReferenceFloat refMouseEventTime;
		private static bool UseStylusPressureInternal = false;
		public static float StylusPressure = 0.0f;

		#endregion mouse down
		/// <summary>
		/// Returns the zoomAtCursor field; virtual so a derived window can answer differently.
		/// </summary>
		public virtual bool ZoomAtCursor
		{
			get
			{
				return zoomAtCursor;
			}
		}

		#region mouse helper functions
		private bool isUserNavigationButtonCapturedInternal;
		private bool isUserButtonCapturedInternal;

		public virtual bool IsViewCornerGadgetCaptured
		{
			get
			{
				return false;
			}
		}


		#endregion mouse helper functions

		#region set level of polygons by model selection
		#region override base setCursorPos


		#endregion override base setCursorPos
		#endregion set level of polygons by model selection

		#region keyboard helper functions
		#endregion keyboard helper functions

		#region Customized Tooltip


		/// <summary>
		/// The base getter reports true and the setter discards its value; both are virtual so a
		/// derived window can keep real state.
		/// </summary>
		public virtual bool FogEnabled
		{
			get { return true; }
			set { return; }
		}

		public virtual bool AntiAliasEnabled
		{
			get { return false; }
			set { return; }
		}

		public virtual void OnMultisampleSettingChanged()
		{

		}

		/// <summary>
		/// Every tooltip passed in is kept in the static ToolTipControls list so
		/// SetToolTipOwnerDraw can later reach it. Owner drawing and the Draw/Popup handlers are
		/// enabled only when the tooltip scale is not one; at scale one, the system draws the
		/// tooltip at its normal size.
		/// </summary>
		public static void AddToolTipControl(ToolTip toolTip)
		{
			ToolTipControls.Add(toolTip);

			if (My3DUtil.IsTooltipScaleScale_One)
			{
				toolTip.OwnerDraw = false;
			}
			else
			{
				toolTip.OwnerDraw = true;
			}

			if (!My3DUtil.IsTooltipScaleScale_One)
			{
				toolTip.Draw += new DrawToolTipEventHandler(ToolTip_Draw);
				toolTip.Popup += new PopupEventHandler(ToolTip_Popup);
			}
		}




		/// <summary>
		/// Toggles owner drawing on all registered tooltips and skips null entries. Removal with -=
		/// works because delegates to the same static method compare equal, so each call detaches
		/// one matching subscription.
		/// </summary>
		public static void SetToolTipOwnerDraw(bool val)
		{
			foreach (ToolTip toolTip in ToolTipControls)
			{
				if (toolTip != null)
				{
					toolTip.OwnerDraw = val;

					if (val)
					{
						toolTip.Draw += new DrawToolTipEventHandler(ToolTip_Draw);
						toolTip.Popup += new PopupEventHandler(ToolTip_Popup);
					}
					else
					{
						toolTip.Draw -= new DrawToolTipEventHandler(ToolTip_Draw);
						toolTip.Popup -= new PopupEventHandler(ToolTip_Popup);
					}
				}
			}
		}

		/// <summary>
		/// Read on every access rather than cached, so a changed My3DUtil.defaultFontSize takes
		/// effect at the next popup or draw.
		/// </summary>
		public static float defaultFontSize_Tooltip
		{
			get
			{
				return My3DUtil.defaultFontSize;
			}
		}


		/// <summary>
		/// Popup sizes the box before Draw runs. Blank text cancels the tooltip outright. The font
		/// size is default × max(1, scale) + 0.5, measured in the default family, and the height
		/// gains (int)(scale×2). For example, a default of 9 and a scale of 1.5 gives 14 pt and 3
		/// extra pixels, while a scale of 0.8 uses multiplier 1 and adds (int)1.6 = 1 pixel.
		/// </summary>
		public static void ToolTip_Popup(Object sender, PopupEventArgs e)
		{
			ToolTip tt = sender as ToolTip;
			string strTT = tt.GetToolTip(e.AssociatedControl);

			if (string.IsNullOrWhiteSpace(strTT))
			{
				//Abort the display of the Tooltip if no text is available
				e.Cancel = true;
				return;
			}

			float FontSizeForTooltip = defaultFontSize_Tooltip;
			FontSizeForTooltip *= Math.Max(1,My3DUtil.tooltipScale);
			// The extra half point makes the measured box slightly larger than the font that
			// ToolTip_Draw actually renders with, which leaves room around the text.
			FontSizeForTooltip += 0.5f;

			Size s;
			// The measuring font is disposed as soon as the size is known; only the Size value is
			// kept.
			using (var measureFont = new System.Drawing.Font(My3DUtil.defaultFontFamilyName, FontSizeForTooltip))
			{
				s = TextRenderer.MeasureText(strTT, measureFont);
			}
			e.ToolTipSize = new Size(s.Width, s.Height + (int)(My3DUtil.tooltipScale * 2)) ;
		}

		/// <summary>
		/// Uses the same scaled size as ToolTip_Popup but without the +0.5. Background and border
		/// are painted before the text, because painting them afterwards would cover it. The text
		/// starts 2 pixels in from the top-left corner.
		/// </summary>
		public static void ToolTip_Draw(Object sender, DrawToolTipEventArgs e)
		{
			float FontSizeForTooltip = defaultFontSize_Tooltip;
			FontSizeForTooltip *= Math.Max(1, My3DUtil.tooltipScale);

			using (var f = new System.Drawing.Font(My3DUtil.defaultFontFamilyName, FontSizeForTooltip))
			{
				e.DrawBackground();
				e.DrawBorder();
				e.Graphics.DrawString(e.ToolTipText, f, Brushes.Black, new PointF(2,2));
			}
		}

		public static void SetToolTipControlActive(bool active)
		{
		}

		/// <summary>
		/// The timestamp is refreshed only for non-blank messages, so clearing the error keeps the
		/// time of the last real error.
		/// </summary>
		public string strOperationError
		{
			set
			{
				strOperationErrorInternal = value;
				if(!string.IsNullOrWhiteSpace(value))
				{
					strOperationErrorSetTime = DateTime.Now;
				}
			}
			get
			{
				return strOperationErrorInternal;
			}
		}
		string strOperationErrorInternal = string.Empty;
		/// <summary>
		/// Starts at construction time, so it holds a meaningful value even before any error has
		/// been set.
		/// </summary>
		protected DateTime strOperationErrorSetTime = DateTime.Now;

		#endregion Customized Tooltip
		#region split viewport required

		/// <summary>
		/// The direction is normalized first so that ViewDirectionSnapValue compares against unit
		/// components. The view snaps when two components are both below the threshold, and the
		/// sign of the remaining one picks the side: +Z Front, +Y Bottom, +X Left. The XY test runs
		/// first. For example, (0, 0, -5) normalizes to (0, 0, -1) and returns Back, while (0.5,
		/// 0.5, 0.7) matches no axis and returns none.
		/// </summary>
		public static DirectionViews GetDirectionSnapView(Vector3 vGlobalDir)
		{
			vGlobalDir = My3DUtil.NormalizeVector3(vGlobalDir);
			float snapViewThreshold = ViewDirectionSnapValue;
			if (Math.Abs(vGlobalDir.X) < snapViewThreshold && Math.Abs(vGlobalDir.Y) < snapViewThreshold)
			{
				if (vGlobalDir.Z > 0)
				{
					return DirectionViews.Front;
				}
				else
				{
					return DirectionViews.Back;
				}
			}
			else if (Math.Abs(vGlobalDir.X) < snapViewThreshold && Math.Abs(vGlobalDir.Z) < snapViewThreshold)
			{
				if (vGlobalDir.Y > 0)
				{
					return DirectionViews.Bottom;
				}
				else
				{
					return DirectionViews.Top;
				}
			}
			else if (Math.Abs(vGlobalDir.Y) < snapViewThreshold && Math.Abs(vGlobalDir.Z) < snapViewThreshold)
			{
				if (vGlobalDir.X > 0)
				{
					return DirectionViews.Left;
				}
				else
				{
					return DirectionViews.Right;
				}
			}
			else
			{
				//might be camera view it depends whether the view dir is on perpendicular plane of global x-y-z axis or not
				return DirectionViews.none;
			}

		}


		//*** CAMERA ***

		public bool headLightOn = false;
		public bool firstLightEnabled = false;
		public Color firstLightColor = Color.White;
		public Color firstLightColorAmbient = Color.White;
		public Color firstLightColorSpecular = Color.White;

		public bool secondLightEnabled = false;
		public Color secondLightColor = Color.White;
		public Color secondLightColorAmbient = Color.White;
		public Color secondLightColorSpecular = Color.White;

		public bool thirdLightEnabled = false;
		public Color thirdLightColor = Color.White;
		public Color thirdLightColorAmbient = Color.White;
		public Color thirdLightColorSpecular = Color.White;

		public Vector3 firstLightDir = new Vector3(0, 0, 0);
		public Vector3 secondLightDir = new Vector3(0, 0, 0);
		public Vector3 thirdLightDir = new Vector3(0, 0, 0);

		public ReferenceVector3 LightViewportAttachDir00 = new ReferenceVector3(new Vector3(1, 0, 1));
		public ReferenceVector3 LightViewportAttachDir01 = new ReferenceVector3(new Vector3(-1, 0, -1));
		public ReferenceVector3 LightViewportAttachDir02 = new ReferenceVector3(new Vector3(1, 0, -1));

		public ReferenceVector3 LightViewportAttachDir10 = new ReferenceVector3(new Vector3(1, 0, 1));
		public ReferenceVector3 LightViewportAttachDir11 = new ReferenceVector3(new Vector3(-1, 0, -1));
		public ReferenceVector3 LightViewportAttachDir12 = new ReferenceVector3(new Vector3(1, 0, -1));

		public ReferenceVector3 LightViewportAttachDir20 = new ReferenceVector3(new Vector3(1, 0, 1));
		public ReferenceVector3 LightViewportAttachDir21 = new ReferenceVector3(new Vector3(-1, 0, -1));
		public ReferenceVector3 LightViewportAttachDir22 = new ReferenceVector3(new Vector3(1, 0, -1));

		public ReferenceVector3 LightViewportAttachDir30 = new ReferenceVector3(new Vector3(1, 0, 1));
		public ReferenceVector3 LightViewportAttachDir31 = new ReferenceVector3(new Vector3(-1, 0, -1));
		public ReferenceVector3 LightViewportAttachDir32 = new ReferenceVector3(new Vector3(0, 1, 0));

		public LightSettings lightSettingsSaved;

		#endregion split viewport required
		#region directionKeyDisplay
		#endregion directionKeyDisplay

		#region digital input

		public static System.Windows.Forms.ComboBox txtDigitInputBox = null;

		public static string strTransformationValueDisplay = string.Empty;
		public static ReferencePoint ptTransformationOrigin;

		public static string strTransformationValueDisplay2 = string.Empty;
		public static ReferencePoint ptTransformationOrigin2;

		public static bool useMeterUnit;
		public static bool useCentimeterUnit;
		public static bool useMillimeterUnit;
		public static bool useInchUnit;

		#endregion digital input
		#region tool tips
		public static string strToolTips = string.Empty;
		#endregion tool tips

		#region render frame loop variable
		//software rendering
		public bool renderingFirstRenderTarget = false;

		#endregion render frame loop variable
		#region Engine specific methods
		public OnLightApplied onLightApplied;

		#region custom fog

		private bool lightStateSave = false;
		private bool fogStateSave = false;
		private Cull faceCullingModeSave = Cull.None;
		private FillMode fillModeSave = FillMode.Solid;
		#endregion custom fog

		public virtual bool SplinePointsRenderBlocked
		{
			get
			{
				return false;
			}
		}

		#region EngineObjects
		#region scene and global lights
		private float deferedLightAddingTime = 0;
		#endregion scene and global lights
		#endregion EngineObjects
		#endregion Engine specific methods
		#region cursor_reset
		public ReferencePoint refCursorResetPt = null;
		#endregion cursor_reset
		#region present_target
		public PresentTarget defaultPresentTarget = null;
		public PresentTarget selectedPresentTarget = null;
		public PresentTarget currentPresentTargetInternal = null;
		protected PresentTarget presentTargetToSelect = null;
		protected PresentTarget biggestPresentTarget = null;

		#endregion present_target
		#region viewports and view-system
		#region standard projection views

		public IsInMultyWindowDisplay isInMultyWindowDisplayView;
		#endregion standard projection views
		#region view rotation snap

		public static object[] regInfos;
		public static int StippleLinePatter;
		public static int DotLinePattern;
		public static int SolidPattern;

		#endregion view rotation snap
		#region near far plane

		//added after v2.2.3

		#endregion near far plane
		#region camera view
		#region directional view

		public IsUseWorldSpaceAsDirectionalViewDefinitionMatrixAllTime refIsUseWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;
		#endregion directional view
		#region freeze directional view move
		public MaintainCameraPositionOnOrhtoViewZooming refMaintainCameraPositionOnOrhtoViewZooming;
		public MaintainFocusPositionOnOrhtoViewZooming refMaintainFocusPositionOnOrhtoViewZooming;
		#endregion freeze directional view move
		#endregion camera view

		#region view detail level
		public IsGridVisible isGridVisible;
		public ViewPortSubobjectVisible refShowVertex;
		public ViewPortSubobjectVisible refShowEdge;
		public ViewPortSubobjectVisible refShowSelectedPolygon;
		public ViewPortSubobjectVisible refShowBoundingBox;
		public ViewPortSubobjectVisible refShowMeshOnSelected;
		public ViewPortSubobjectVisible refShowMeshOnUnSelected;

		#endregion view detail level
		#endregion viewports and view-system
		#region graphics environment setup
		#region system specific variables
		#endregion system specific variables
		#region view detail mode settings
		#endregion view detail mode settings
		#region color settings
		public ReferenceColor refColorWireFrame = new ReferenceColor(Color.Empty);
		public ReferenceColor refColorSelectedMesh = new ReferenceColor(Color.Empty);
		public ReferenceColor refColorUnselectedMesh = new ReferenceColor(Color.Empty);






		#endregion color settings
		#endregion graphics environment setup
		#region render volatile flag
		public LightObject[] lights = null;

		public int NumberOfRenderObjects_Progress = 0;
		public float NumberOfRenderedObjects_Progress = 0;

		//used to lock viewport render loop during transformations
		//so that it can avoid visual glitches while the state is modified by the scene

		public bool renderBlocked = false;
		public bool isRendering = false;
		public bool refreshing = false;
		public bool renderTargetSizeChanged = false;
		public bool resetDeviceRequired = false;

		#endregion render volatile flag
		#region font rendering

		#endregion font rendering
		#region side thread process info

		#region side process notification process

		public static float ProcessTotalCount = 0;
		public static Form ProcessStateForm = null;
		public static float SideProcessStartTime = 0;

		#region idle check2
		//since first idle for setting up stuff
		public static DateTime idleLoopCheckStartTime2 = DateTime.Now;
		#endregion idle check2

		/// <summary>
		/// One static slot for the whole process, so only one side process can run at a time across
		/// all windows; StartSideProcessThread clears it when the job ends.
		/// </summary>
		private static Thread sideProcessThread = null;
		private static bool isSideProcessThreadCancelled = false;
		public static System.Drawing.Icon FormIcon = null;
		public static Thread MainThread = null;

		#endregion side process notification process
		#endregion side thread process info
		#region resampling...
		#endregion resampling...

		#region camera view

		public IsCameraView isCameraView;
		public IsFrontView isFrontView;
		public IsBackView isBackView;
		public IsLeftView isLeftView;
		public IsRightView isRightView;
		public IsTopView isTopView;
		public IsBottomView isBottomView;
		public IsCustomView isCustomView; //any other custom camera view not the six above
		public IsCustomViewOrthographic isCustomViewOrthographic; //custom view which is in orthographic
		public IsPerspectiveView isPerspectiveView;
		public IsDirectionOrthographicView isDirectionOrthographicView;
		public Is2DPanZoom is2DPanZoom;
		#endregion camera view
		#region prepared events

		public virtual void OnSideProcessStart()
		{

		}

		public virtual void OnSideProcessStage()
		{

		}

		public virtual void OnSideProcessCancel()
		{

		}
		public virtual void OnSideProcessCanceled()
		{

		}
		#endregion prepared events

		#region sideProcess

		/// <summary>
		/// True only while a thread object exists and is still running. A finished thread reads
		/// false even before StartSideProcessThread sets the field back to null.
		/// </summary>
		public static bool IsSideProcessThreadOn
		{
			get
			{
				return
					sideProcessThread != null && sideProcessThread.IsAlive;
			}
		}

		/// <summary>
		/// A cancel flag left set after the thread has ended is not reported. Worker code polls
		/// this property and must return promptly once it turns true, otherwise
		/// CancelSideProcessThread keeps waiting.
		/// </summary>
		public static bool IsSideProcessThreadCancelled
		{
			get
			{
				bool cancelled = isSideProcessThreadCancelled;
				return cancelled && IsSideProcessThreadOn;
			}
		}

		/// <summary>
		/// Shorthand that never closes the form and leaves ProcessTotalCount at its default of 1.
		/// </summary>
		public static void StartSideProcessThread(Form form, AbstractGraphicWindow graphicWindow, ThreadStart target)
		{
			StartSideProcessThread(form, graphicWindow, target, false, 0);
		}

		/// <summary>
		/// Blocks the calling UI thread until the job ends while pumping messages, so the UI stays
		/// responsive. Because DoEvents can re-enter this method from an event, the
		/// IsSideProcessThreadOn check makes any second call return without starting another job.
		/// Before the thread starts, OnSideProcessStart runs, the counters and cancel flag are
		/// reset, and a leftover cancellation therefore cannot stop the new job.
		/// </summary>
		public static void StartSideProcessThread(Form form, AbstractGraphicWindow graphicWindow, ThreadStart target, bool closeFormOnFinish, int processTotalCount)
		{
			Application.DoEvents();
			if (AbstractGraphicWindow.IsSideProcessThreadOn)
			{
				return;
			}

			if(graphicWindow!=null)
			{
				graphicWindow.OnSideProcessStart();
			}
			ProcessTotalCount = 1;
			// Any count of 0 or less leaves the total at 1.
			if (processTotalCount > 0)
			{
				ProcessTotalCount = processTotalCount;
			}
			RefProcessCount.f = 0;
			// Must be cleared before the new thread starts, or a worker that polls immediately
			// could see a stale cancellation.
			AbstractGraphicWindow.isSideProcessThreadCancelled = false;
			AbstractGraphicWindow.sideProcessThread = new Thread(target);
			AbstractGraphicWindow.sideProcessThread.Priority = System.Threading.ThreadPriority.Highest;
			AbstractGraphicWindow.sideProcessThread.Start();
			AbstractGraphicWindow.SideProcessStartTime
				= DXUtil.Timer(DirectXTimer.GetAbsoluteTime);

			if (form != null)
			{
				// The main form is disabled only when the caller also asked for the form to close
				// at the end, which is the same condition under which it is re-enabled below.
				if (closeFormOnFinish && graphicWindow != null)
				{
					graphicWindow.baseForm.Enabled = false;
				}
				form.Cursor = Cursors.WaitCursor;
			}

			// Wakes every 20 ms to pump messages. OnSideProcessStage fires at most once per
			// idleLoopCheckTimeThreshold2 milliseconds, measured with the shared
			// idleLoopCheckStartTime2.
			while (IsSideProcessThreadOn)
			{
				Application.DoEvents();
				Thread.Sleep(20);

				if (graphicWindow != null)
				{ 
					if ((DateTime.Now - idleLoopCheckStartTime2).TotalMilliseconds > idleLoopCheckTimeThreshold2)
					{
						idleLoopCheckStartTime2 = DateTime.Now;
						graphicWindow.OnSideProcessStage();
					}
				}
			}
			// the ended thread lets go of its job (and the job's designer)
			AbstractGraphicWindow.sideProcessThread = null;

			// With closeFormOnFinish false, the form stays open after the job ends.
			if (form != null && closeFormOnFinish)
			{
				if (graphicWindow != null)
				{
					graphicWindow.baseForm.Enabled = true;
					graphicWindow.baseForm.BringToFront();
				}
				form.Close();
			}
		}

		/// <summary>
		/// Runs the cancel hooks only when a job is running and not already cancelled.
		/// OnSideProcessCancel runs before the flag is set, and OnSideProcessCanceled runs after
		/// the thread has ended. The wait pumps messages every 2 ms. The flag is cleared at the end
		/// in every case, so the next job starts uncancelled.
		/// </summary>
		public static void CancelSideProcessThread(AbstractGraphicWindow graphicWindow)
		{
			if (IsSideProcessThreadOn && !AbstractGraphicWindow.isSideProcessThreadCancelled)
			{
				if(graphicWindow!=null)
				{
					graphicWindow.OnSideProcessCancel();
				}
				AbstractGraphicWindow.isSideProcessThreadCancelled = true;
				while (AbstractGraphicWindow.IsSideProcessThreadOn)
				{
					Application.DoEvents();
					Thread.Sleep(2);
				}
				if(graphicWindow!=null)
				{
					graphicWindow.OnSideProcessCanceled();
				}
			}
			AbstractGraphicWindow.isSideProcessThreadCancelled = false;
		}

		/// <summary>
		/// Calls Thread.Abort on the running worker without invoking any cancel hooks or clearing
		/// fields; the loop in StartSideProcessThread then sees the thread is no longer alive and
		/// sets the slot back to null.
		/// </summary>
		public static void AbortSideProcessThread()
		{
			if (IsSideProcessThreadOn)
			{
				AbstractGraphicWindow.sideProcessThread.Abort();
			}
		}

		#region liason between log in and user read content
		/// <summary>
		/// The result depends only on DebugingStatic: true in debug mode and false otherwise.
		/// </summary>
		public static bool IsRocket3FMain(string n, string p)
		{
			if (DebugingStatic)
			{
				return true;
			}

			return false;
		}

		public static bool IsRocket3FMinor
		{
			get
			{
				return IsRocket3FMinorCore(plan_id);
			}
		}

		/// <summary>
		/// Passes when IsRocket3FMain does. Otherwise, with IsRocket3D set, val must fall in
		/// 21..40, since the two ranges join into one. For example, 32 returns true and 20 returns
		/// false. With IsRocket3D clear, every value returns true.
		/// </summary>
		public static bool IsRocket3FMinorCore(int val)
		{
			if (IsRocket3FMain(userName, password))
			{
				return true;
			}

			if (IsRocket3D)
			{
				if (val >= 21 && val <= 30 ||
					val >= 31 && val <= 40)
				{
					return true;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Applies only the 21..40 range check to plan_id, with no debug or IsRocket3D shortcut.
		/// </summary>
		public static bool IsRocket3FNormal()
		{
			int val = plan_id;
			return (val >= 21 && val <= 30) ||
				(val >= 31 && val <= 40);
		}

		/// <summary>
		/// Both properties read the same IsRocket3D field, so Save &amp;&amp; !Load evaluates to
		/// false whenever that field is unchanged between the two reads.
		/// </summary>
		public static bool ForceSaveCustomSettings
		{
			get
			{
				return IsRocket3DSave && !IsRocket3DLoad;
			}
		}

		public static bool IsRocket3DSave
		{
			get
			{
				return IsRocket3D;
			}
		}

		public static bool IsRocket3DLoad
		{
			get
			{
				return IsRocket3D;
			}
		}

		public static string strDNT
		{
			get
			{
				if (!IsDNT)
				{
					return null;
				}

				return
					null;
			}
		}

		/// <summary>
		/// Takes the trailing run of digits and dots and splits it at each dot; an empty piece
		/// becomes -1. For example, "v1.2.10" gives [1, 2, 10], "1..2" gives [1, -1, 2], and "1.2."
		/// gives [1, 2] because a trailing dot adds no piece. Input with no trailing digits, or an
		/// empty string, returns an empty list; a null string throws at Trim, and a digit run too
		/// long for int throws at int.Parse.
		/// </summary>
		public static ArrayList ReadRocket3DVersion(string strVersion)
		{
			strVersion = strVersion.Trim();
			
			int startFrom = -1;
			for (int i = strVersion.Length - 1; i > -1; i--)
			{
				char c = strVersion[i];
				if (!char.IsDigit(c) && c != '.')
				{
					//this means current character is the end of suffix
					startFrom = i + 1;
					break;
				}
				
				// Reached only when every character scanned was a digit or dot, so the whole
				// string is numeric.
				if (i == 0)
				{
					//this means that everything has been number or dot
					startFrom = 0;
				}
			}

			ArrayList arrInts = new ArrayList();
			if (startFrom > -1 && startFrom < strVersion.Length)
			{
				ArrayList strInts = new ArrayList();
				string strPart = string.Empty;

				for (int j = startFrom; j < strVersion.Length; j++)
				{
					if (strVersion[j] == '.')
					{
						strInts.Add(strPart);
						strPart = string.Empty;
					}
					else
					{
						strPart += strVersion[j];
						// The final piece has no dot after it, so it is added here when the last
						// character is reached.
						if (j == strVersion.Length - 1)
						{
							strInts.Add(strPart);
						}
					}
				}

				foreach (string s in strInts)
				{
					int val = -1;
					if (s != string.Empty)
					{
						val = int.Parse(s);
					}
					arrInts.Add(val);
				}
			}

			return arrInts;
		}

		public static bool ProdNameChagned
		{
			get
			{
				return true;
			}
		}

		public static bool DockPanelCaptionHidable
		{
			get
			{
				return ProdNameChagned;
			}
		}

		/// <summary>
		/// Because ProdNameChagned returns true, this resolves to the roaming ApplicationData
		/// folder, and the settings path built in ApplicationFolderPathData follows from it.
		/// </summary>
		public static Environment.SpecialFolder AppSettingDataFolder
		{
			get
			{
				if (ProdNameChagned)
				{
					//see getter and this is the point which can influence both settings Read and Write all at once
					return Environment.SpecialFolder.ApplicationData;
				}
				else
				{
					return Environment.SpecialFolder.Personal;
				}
			}
		}

		/// <summary>
		/// Creates the folder on each read if it is missing, so callers can write into the returned
		/// path at once; DirectoryInfo.Create also makes any missing parent folders.
		/// </summary>
		public static string ClipboardFolderPath
		{
			get
			{
				string dir = ApplicationFolderPathData + "\\Media\\Clipboard";
				DirectoryInfo d = new DirectoryInfo(dir);

				if (!d.Exists)
				{
					d.Create();
				}

				return dir;
			}
		}

		//document files
		public static string ApplicationFolderPath
		{
			get
			{
				return Application.StartupPath;
			}
		}

		//app setting data files
		public static string ApplicationFolderPathData
		{
			get
			{
				return System.Environment.GetFolderPath(
					AbstractGraphicWindow.AppSettingDataFolder) + "\\DigitalFossils\\" + ProdName;
			}
		}
		#endregion liason between log in and user read content
		#endregion sideProcess

		/// <summary>
		/// Returning null tells the runtime this handler did not supply the assembly, so resolution
		/// continues as if the handler had found nothing.
		/// </summary>
		public static System.Reflection.Assembly CurrentDomain_AssemblyResolve(Object sender, ResolveEventArgs args)
		{
			return null;
		}
	}
}
