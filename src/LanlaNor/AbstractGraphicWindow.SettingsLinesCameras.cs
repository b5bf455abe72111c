/*
 * Keeps the graphic window's settings in one place: process-wide static switches, colors, unit
 * scales and line patterns, plus instance properties that mostly forward to a present target's
 * camera, grid, display and line state. Instance accessors read through CurrentPresentTarget,
 * while the navigation ones use selectedPresentTarget, so what they return depends on which target
 * those members return at the moment of the call. The render-mode setters raise the shared
 * Character.UpdateViewportRenterEffectOptionsRequired flag. Line getters turn a requested width
 * into an index into the target's line arrays, and the static constructor builds the 32-bit line
 * patterns once. Camera and character helpers wrap cameraTable and characterManager, and many
 * virtual flags return fixed defaults that subclasses may override.
 */
using System;
using System.Linq;
using System.Collections;
using System.Diagnostics.SymbolStore;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Media;
using System.Security.Principal;
using System.Net.Sockets;

using Microsoft.Win32;


using SlimDX;

using Direct3D = SlimDX.Direct3D9;

namespace LanlaNor
{
	public partial class AbstractGraphicWindow
	{
        public static float MouseWheelSpeed = 1.0f;

        public static bool isw10testing = false;

        public static bool IsGBImgTesting = false;

        public static bool testX = false;
        public static bool testY = false;
        public static bool testZ = false;
        public static string DebugStringB = string.Empty;

        public static ArrayList testPts = new ArrayList();
        public static ArrayList testScrPts = new ArrayList();
        public static ArrayList testScrPts_PointF = new ArrayList();

        public static ArrayList testLinePts = new ArrayList();

        public static bool UsingRenderThread = false;

        public static bool UseEmbree = true;
        public static bool UseEmbree_InludeEdgeVertex = false;
        public static bool UseEmbree_IncludeEdgeVertex_Scr = true;
        public static bool UseEmbree_Retopo = true;

        public static bool DebugingStaticExceptMeshCheck = true;

        public static bool DynamicControlStartPosEnabled = false;

        public static ReferenceFloat RefProcessCount = new ReferenceFloat(0);

        public static int idleLoopCheckTimeThreshold2 = 100;

        public static bool AutoCreateRegSubkey = false;
        public static bool IsDorlaTro = false;
        public static bool IsDNT = false;
        public static bool IsRocket3DNVilTitle = false;
        public static string Rocket3FVersion = "0.0";
        public static int user_id = -1;

        public static bool LeftZoomOut = true;
        public static bool UpZoomOut = false;

        public static string strHD = "HD_KEY_PLACEHOLDER";

        public static bool MultiThreadingDisabled = false;

        public static bool DirectionalOrthgraphicViewRotationLocked = true;
        public static bool IngoreDirectionalOrthgraphicViewRotationLockedInSnapView = true;
        public static bool ActivateViewportOnMouseEnter = true;

        public static float tweakSpeedInternal = 1.0f;
        public static float tweakSpeed_Min = 0.01f;
        public static float tweakSpeed_Max = 2.0f;
        public static float fineNavigateSpeed = 0.1f;
        public static float fineTransformNavigateSpeed = 0.1f;
        /// <summary>
        /// Both shared flag objects are built with a null argument when the type is initialized, so
        /// every window reads the same two instances.
        /// </summary>
        public static GraphicWindowBoolean_IsFineTransforming refIsFineTransforming = new GraphicWindowBoolean_IsFineTransforming(null);
        public static GraphicWindowBoolean_IsFineNavigation refIsFineNavigation = new GraphicWindowBoolean_IsFineNavigation(null);
        public float SpeedModifier
        {
            get
            {
                return speedModifier;
            }
        }
        public bool SoundDisabled
        {
            get
            {
                return soundDisabled;
            }
        }
        public static bool zoomAtCursor = true;
		
		public static int MultisampleType = 4;
		public static int MultisampleQuality = 0;
		
		public static bool ToolTipEnabled = true;
		public static ArrayList ToolTipControls = new ArrayList();
		
		/// <summary>
		/// Each factor below is the unit's length in meters, with the meter as 1, so a length in a
		/// unit times its factor gives meters; for example 10 inches times 0.0254 gives 0.254.
		/// </summary>
		public static bool useGenericUnit = true;
		public static float meterUnitScale = 1f;
		public static float centimeterUnitScale = 0.01f;
		public static float millimeterUnitScale = 0.001f;
		public static float inchUnitScale = 0.0254f;

        /// <summary>
        /// Reads Environment.ProcessorCount each time, so this reports the machine's logical
        /// processor count and is separate from the configurable numCores.
        /// </summary>
        public static int numCoresInLocalMachine
        {
            get
            {
                return System.Environment.ProcessorCount;
            }
        }
        /// <summary>
        /// Raw stored core count; read it through numCores, which keeps the result at 1 or more.
        /// </summary>
        public static int numCoresInternal = 1;
        /// <summary>
        /// The getter clamps to at least 1 and the setter stores the value unchanged, so setting 0
        /// or -4 leaves numCoresInternal at that number while numCores still reads 1; any positive
        /// value such as 8 reads back as 8.
        /// </summary>
        public static int numCores
        {
            get
            {
                return Math.Max(1, numCoresInternal);
            }
            set
            {
                numCoresInternal = value;
            }
        }
        /// <summary>
        /// Always reports a single core; callers that pass this instead of numCores keep their work
        /// on one core whatever numCoresInternal holds.
        /// </summary>
        public static int numCores_FixedOne
        {
            get
            {
                return 1;
            }
        }

        protected virtual bool IsWindowed
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Starts from the two stored back colors and replaces each with its reference color when
        /// that reference object is not null, then mixes the two with a factor of 0.5 through
        /// ColorOperator.Lerp. Setting BackColor1 or BackColor2 has no visible effect on this
        /// result while the matching reference object is set.
        /// </summary>
        public Color sceneWindowBackColor
        {
            get
            {
                Color a = sceneWindowBackColor1;
                Color b = sceneWindowBackColor2;

                if (refSceneWindowBackColor1 != null) a = refSceneWindowBackColor1.color;
                if (refSceneWindowBackColor2 != null) b = refSceneWindowBackColor2.color;

                return ColorOperator.Lerp(a, b, 0.5f);
            }
        }
        /// <summary>
        /// Reads and writes only the stored first color; sceneWindowBackColor may still use
        /// refSceneWindowBackColor1 in its place.
        /// </summary>
        public Color BackColor1
        {
            set
            {
                sceneWindowBackColor1 = value;
            }
            get
            {
                return sceneWindowBackColor1;
            }
        }
        public Color BackColor2
        {
            set
            {
                sceneWindowBackColor2 = value;
            }
            get
            {
                return sceneWindowBackColor2;
            }
        }
        
		/// <summary>
		/// Static field initializers run in textual order, so HUDColor is already Black when
		/// clrTransformationValueDisplay takes its ARGB value; later changes to HUDColor do not
		/// update that integer.
		/// </summary>
		public static int clrKeyDisplay = Color.FromArgb(80, Color.Blue).ToArgb();
		public static Color HUDColor = Color.Black;
		public static int clrTransformationValueDisplay = HUDColor.ToArgb();
		public static int ViewGridAlpha = 80;

        /// <summary>
        /// The setter stores the new value first, then calls OnVolumeScaleChanged with the previous
        /// and new values, and only then copies the value into VolumeScaleStatic when this is the
        /// main window. An override of the hook that reads VolumeScaleStatic therefore still sees
        /// the old static value, and windows that are not the main window never change the static
        /// copy.
        /// </summary>
        public float VolumeScale
        {
            get
            {
                return volumeScale;
            }
            set
            {
                float vlomeScalePrev = volumeScale;
                volumeScale = value;
                this.OnVolumeScaleChanged(vlomeScalePrev, volumeScale);

                if (this.isMainWindow == true)
                {
                    AbstractGraphicWindow.VolumeScaleStatic = value;
                }
            }
        }
        /// <summary>
        /// Hook that does nothing here; it runs on every assignment to VolumeScale, including one
        /// that assigns the same value again, because the setter does not compare the old and new
        /// values.
        /// </summary>
        protected virtual void OnVolumeScaleChanged(float vlomeScalePrev, float volumeScaleCurrent)
        {
        }

        /// <summary>
        /// VolumeScaleStatic is the scale shared by the static members, and the main window's
        /// VolumeScale setter overwrites it; both start at the same value.
        /// </summary>
        public static float VolumeScaleInitial = 0.01f;
        public static float VolumeScaleStatic = 0.01f;

        /// <summary>
        /// Works out to VolumeScaleStatic times 0.01, since 100 times 0.0001 is 0.01; with the
        /// starting scale of 0.01 the threshold is 0.0001, and doubling the scale doubles it.
        /// </summary>
        public static float PointSnappingThreshold
        {
            get
            {
                return 100f * AbstractGraphicWindow.VolumeScaleStatic * 0.0001f;
            }
        }

        /// <summary>
        /// The Original colors and the current colors are both filled in by the static constructor;
        /// the Original set keeps a copy of the first values, and code can restore the current
        /// colors from it.
        /// </summary>
        public static int GridColor1Original;
        public static int GridColor2Original;
        public static int GridColor3Original;

        public static int GridColor1;
        public static int GridColor2;
        public static int GridColor3;

        public static int FloorColor1Original;
        public static int FloorColor2Original;
        public static int FloorColor3Original;

        public static int FloorColor1;
        public static int FloorColor2;
        public static int FloorColor3;

        public static int WorkplaneColor1;
        public static int WorkplaneColor2;
        public static int WorkplaneColor3;

        /// <summary>
        /// Default face culling for objects is counterclockwise; subclasses override this to change
        /// the winding that gets culled.
        /// </summary>
        public virtual SlimDX.Direct3D9.Cull ObjectCullMode
        {
            get
            {
                return Direct3D.Cull.Counterclockwise;
            }
        }

        /// <summary>
        /// The base setter discards the value and the getter always returns false, so assigning
        /// true does nothing unless a subclass overrides both.
        /// </summary>
        public virtual bool HeadLightOn
        {
            set
            {
            }

            get
            {
                return false;
            }
        }

        public SlimDX.Vector3 FirstLightDir
        {
            get
            {
                return firstLightDir;
            }
        }
        public Color GlobalAmbientColor
        {
            set
            {
                globalAmbientColor = value;
                foreach (AbstractGraphicWindow.PresentTarget presentTarget in presentTargets)
                {
                    if (presentTarget.device != null)
                    {
                        presentTarget.device.SetRenderState(Direct3D.RenderState.Ambient, value.ToArgb());
                    }
                }
            }
            get
            {
                return globalAmbientColor;
            }
        }

        public static Color modelHighlightColor = Color.FromArgb(255, 210, 106);
        public static Color modelHighlightColor2 = Color.FromArgb(0, 255, 255);
        public static Color modelSilhouetteColor = Color.FromArgb(70, 70, 70);

        /// <summary>
        /// The virtual flags from here on return constants in this class, and where a setter exists
        /// it discards the value, so a flag only changes behavior in a subclass that overrides it.
        /// </summary>
        public virtual bool RadialMenuActivated
        {
            get
            {
                return false;
            }
        }
        public virtual bool IsInGameNavigationMode
        {
            get
            {
                return false;
            }
        }
        public virtual bool BoneHideForModelingPurporse
        {
            get
            {
                return false;
            }
        }
        public virtual bool DisplayObjectPivot
        {
            get
            {
                return false;
            }
        }

        public virtual bool RenderImagePlaneInBackFaceCullingMode
        {
            get
            {
                return false;
            }
        }
        public virtual bool ShowSplineTangents
        {
            get
            {
                return false;
            }
        }

        public virtual bool AutoNaturalizeOnSelectedAdjSplinePointTransforming
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        protected virtual bool SynchronizeViewZooming
        {
            get
            {
                return false;
            }
        }
        protected virtual bool AdvanceLookAtPointOnZoomingInOrthographicView
        {
            get
            {
                return true;
            }
            set
            {
            }
        }
        public virtual bool MaintainBothCameraFocusPositionOnOrhtoViewZooming
        {
            get
            {
                return false;
            }
        }


        protected virtual bool AllowCursorBoundaryControl
        {
            get
            {
                return false;
            }
        }

        public virtual bool HardEdgeStyleRenderingDisabled
        {
            get
            {
                return false;
            }
        }

        public static int defaultViewportStyle = 0;
        public static int defaultRunningViewportStyle = 0;

        public static bool ActorCanJump = false;

        /// <summary>
        /// True only when the virtual RenderUnselectedObjectInTransparent is on and
        /// ModelUtil.UnselectedObjectAlpha is below 255; at an alpha of 255 the objects would draw
        /// opaque, so the mode counts as unused.
        /// </summary>
        public bool RenderUnselectedObjectInTransparentUsed
        {
            get
            {
                if (RenderUnselectedObjectInTransparent == true && ModelUtil.UnselectedObjectAlpha < 255) return true;
                return false;
            }
        }

        public virtual bool RenderUnselectedObjectInTransparent
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public virtual bool UnselectedObjectInTransparentDisabledOnViewNavigating
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public virtual bool HasObjectSelected
        {
            get
            {
                return false;
            }
        }

        public virtual bool PreviewInSelectedViewportEnabled
        {
            get
            {
                return false;
            }
        }

        public virtual bool PreviewEnabledInInactiveViewport
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Same as disabled-on-navigation AND (preview in inactive viewport OR preview in selected
        /// viewport); the two branches differ only in which preview flag they test, and both return
        /// true.
        /// </summary>
        public bool UnselectedObjectCanNotBeRenderInTransparent
        {
            get
            {
                if (this.UnselectedObjectInTransparentDisabledOnViewNavigating == true && this.PreviewEnabledInInactiveViewport == true)
                {
                    return true;
                }
                else if (this.UnselectedObjectInTransparentDisabledOnViewNavigating == true && this.PreviewInSelectedViewportEnabled == true)
                {
                    return true;
                }

                return false;
            }
        }

        public virtual bool UseWorldUpAxisInViewportRotation
        {
            get
            {
                return false;
            }
        }
        public virtual bool UseWorldUpAxisInInactiveViewport
        {
            get
            {
                return false;
            }
        }

        public virtual bool IsInSplinePointSelectableMode
        {
            get
            {
                return false;
            }
        }

        public virtual bool ShowSplinePointsOnSelectedSplinesNeeded
        {
            get
            {
                return false;
            }
        }
        public virtual bool HideUnselectedSplinePoints
        {
            get
            {
                return false;
            }
        }
        public virtual bool ShowSplinePointsInVertexModeOnly
        {
            get
            {
                return false;
            }
        }
        public virtual bool IsInVertexMode
        {
            get
            {
                return false;
            }
        }

        public virtual bool HideSplineInpreview
        {
            get
            {
                return false;
            }
        }
        public virtual bool RenderPreviewObjectInSilhouette
        {
            get
            {
                return false;
            }
        }
        public virtual bool EnvMapFrozen
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public virtual bool CanRenderCubeMapTextures
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// True when either the selected-viewport preview or the silhouette preview flag is on.
        /// </summary>
        public bool PreviewOrSilhouetteEnalbed
        {
            get
            {
                return this.PreviewInSelectedViewportEnabled == true || this.RenderPreviewObjectInSilhouette == true;
            }
        }

        public virtual bool mouseWheelZoomViewDisabled
        {
            get
            {
                return false;
            }
        }
        public virtual bool mouseWheelZoomViewDisabled2
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Resolves through CurrentPresentTarget on each read, so the device returned follows the
        /// current target; DefaultDevice always uses defaultPresentTarget.
        /// </summary>
        public Direct3D.Device device
        {
            get
            {
                return this.CurrentPresentTarget.device;
            }
        }
        public Direct3D.Device DefaultDevice
        {
            get
            {
                return this.defaultPresentTarget.device;
            }
        }

        /// <summary>
        /// Reads and writes the same field as the viewType property further down; both are kept as
        /// entry points to it.
        /// </summary>
        public AbstractGraphicWindow.ViewType WindowViewType
        {
            get
            {
                return this.CurrentPresentTarget.viewType;
            }
            set
            {
                this.CurrentPresentTarget.viewType = value;
            }
        }

        public string viewTypeString
        {
            get
            {
                return this.CurrentPresentTarget.viewTypeString;
            }
        }

        public string viewStyleString
        {
            get
            {
                return this.CurrentPresentTarget.viewStyleString;
            }
        }

        /// <summary>
        /// Raises Character.UpdateViewportRenterEffectOptionsRequired only when the value actually
        /// changes, so assigning the same value twice raises it once.
        /// </summary>
        public bool renderingViewportAOData
        {
            get
            {
                return this.renderingViewportAODataInternal;
            }
            set
            {
                if (value != this.renderingViewportAODataInternal)
                {
                    Character.UpdateViewportRenterEffectOptionsRequired = true;
                }

                this.renderingViewportAODataInternal = value;
            }
        }
        /// <summary>
        /// Same change test as renderingViewportAOData: the shared flag is raised only when the
        /// stored value differs from the new one.
        /// </summary>
        public bool renderingScrSnapShot
        {
            get
            {
                return this.renderingScrSnapShotInternal;
            }
            set
            {
                if (value != this.renderingScrSnapShotInternal)
                {
                    Character.UpdateViewportRenterEffectOptionsRequired = true;
                }
                this.renderingScrSnapShotInternal = value;
            }
        }
        public bool renderingDepthMap
        {
            get
            {
                return this.renderingDepthMapInternal;
            }
            set
            {
                if (value != this.renderingDepthMapInternal)
                {
                    Character.UpdateViewportRenterEffectOptionsRequired = true;
                }
                this.renderingDepthMapInternal = value;
            }
        }
        /// <summary>
        /// Unlike the three setters above, this one and the following render-mode setters raise the
        /// shared flag on every assignment, even when the value is unchanged.
        /// </summary>
        public bool renderingDepthMap_CullFrontFace
        {
            get
            {
                return this.renderingDepthMap_CullFrontFaceInternal;
            }
            set
            {
                this.renderingDepthMap_CullFrontFaceInternal = value;

                Character.UpdateViewportRenterEffectOptionsRequired = true;
            }
        }
        public bool renderingNormalMap
        {
            get
            {
                return this.renderingNormalMapInternal;
            }
            set
            {
                this.renderingNormalMapInternal = value;

                Character.UpdateViewportRenterEffectOptionsRequired = true;
            }
        }
        public bool renderingShadowMap
        {
            get
            {
                return this.renderingShadowMapInternal;
            }
            set
            {
                this.renderingShadowMapInternal = value;

                Character.UpdateViewportRenterEffectOptionsRequired = true;
            }
        }
        public bool renderingShadowVolume
        {
            get
            {
                return this.renderingShadowVolumeInternal;
            }
            set
            {
                this.renderingShadowVolumeInternal = value;

                Character.UpdateViewportRenterEffectOptionsRequired = true;
            }
        }

        public static int renderingScrSnapShot_edgeWidth = 1;
        public static bool renderingScrSnapShot_showEdges = false;
        public static bool renderingScrSnapShot_showHiddenWireFrame = true;
        public static bool renderingScrSnapShot_ShowRawAO = false;
        public static bool renderingScrSnapShot_ShowNormalMap = false;
        public static bool renderingScrSnapShot_ShowNormalMapWorld = false;

        public static int renderingScrSnapShot_xi = 0;
        public static int renderingScrSnapShot_yi = 1;
        public static int renderingScrSnapShot_zi = 2;

        public static float renderingScrSnapShot_ShadowStrength1 = 0.5f;
        public static float renderingScrSnapShot_ShadowStrength2 = 0.5f;
        public static float renderingScrSnapShot_ShadowStrength3 = 0.5f;

        public static bool renderingScrSnapShot_ShadowAcceptorOnly = false;

        /// <summary>
        /// Requires renderingScrSnapShot_showEdges as well, so the wireframe-only field has no
        /// effect while edges are hidden.
        /// </summary>
        public static bool RenderingScrSnapShot_wireFrameOnly
        {
            get
            {
                if (AbstractGraphicWindow.renderingScrSnapShot_showEdges == true && AbstractGraphicWindow.renderingScrSnapShot_wireFrameOnly == true) return true;
                return false;
            }
        }
        /// <summary>
        /// Hidden wireframe counts only when edges are shown; the stored field defaults to true,
        /// but this property stays false until renderingScrSnapShot_showEdges is set.
        /// </summary>
        public static bool RenderingScrSnapShot_showHiddenWireFrame
        {
            get
            {
                if (AbstractGraphicWindow.renderingScrSnapShot_showEdges == true && AbstractGraphicWindow.renderingScrSnapShot_showHiddenWireFrame == true) return true;
                return false;
            }
        }

        /// <summary>
        /// True only when all three snapshot shadow settings (shadow enabled, acceptor only and
        /// show shadow map) are on at the same time.
        /// </summary>
        public static bool renderingScrSnapShot_BothShowShadowMapShadowAcceptorOnlyChecked
        {
            get
            {
                if (AbstractGraphicWindow.renderingScrSnapShot_ShadowEnabled
                    && AbstractGraphicWindow.renderingScrSnapShot_ShadowAcceptorOnly
                    && AbstractGraphicWindow.renderingScrSnapShot_ShowShadowMap)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// While usingNonDeviceRenderParameters is set, the stored non-device width is used and no
        /// device is touched; otherwise the current target's device viewport width is read, so that
        /// device must exist then.
        /// </summary>
        public int PresentationParameterWidth
        {
            get
            {
                if (this.usingNonDeviceRenderParameters == true) return nonDevicePresentationParameterWidth;
                else return this.device.Viewport.Width;
            }
        }
        public int PresentationParameterHeight
        {
            get
            {
                if (this.usingNonDeviceRenderParameters == true) return nonDevicePresentationParameterHeight;
                else return this.device.Viewport.Height;
            }
        }

        /// <summary>
        /// The base class returns the current target's showMeshSelected value; the member is
        /// virtual so a subclass can substitute its own rule.
        /// </summary>
        public virtual bool ShowMeshSelectedUsed
        {
            get
            {
                return this.showMeshSelected;
            }
        }
        public virtual bool ShowMeshUnselectedUsed
        {
            get
            {
                return this.showMeshUnselected;
            }
        }
        public virtual bool AOEnabledOnPreview
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The display and grid properties below forward straight to CurrentPresentTarget, so a
        /// value set while one target is current stays with that target and is not seen once
        /// another target becomes current.
        /// </summary>
        public bool showGrid
        {
            get
            {
                return this.CurrentPresentTarget.showGrid;
            }
            set
            {
                CurrentPresentTarget.showGrid = value;
            }
        }
        public bool showMeshSelected
        {
            get
            {
                return this.CurrentPresentTarget.showMeshSelected;
            }
            set
            {
                this.CurrentPresentTarget.showMeshSelected = value;
            }
        }
        public bool showMeshUnselected
        {
            get
            {
                return this.CurrentPresentTarget.showMeshUnselected;
            }
            set
            {
                this.CurrentPresentTarget.showMeshUnselected = value;
            }
        }
        public bool showEdges
        {
            get
            {
                return this.CurrentPresentTarget.showEdges;
            }
            set
            {
                this.CurrentPresentTarget.showEdges = value;
            }
        }
        public bool showPolygons
        {
            get
            {
                return this.CurrentPresentTarget.showPolygons;
            }
            set
            {
                this.CurrentPresentTarget.showPolygons = value;
            }
        }
        public bool showVertices
        {
            get
            {
                return this.CurrentPresentTarget.showVertices;
            }
            set
            {
                this.CurrentPresentTarget.showVertices = value;
            }
        }
        public bool showBoundingBox
        {
            get
            {
                return this.CurrentPresentTarget.showBoundingBox;
            }
            set
            {
                this.CurrentPresentTarget.showBoundingBox = value;
            }
        }


        /// <summary>
        /// Only the change from true to false does work: it clears viewNavigationActivated, calls
        /// OnViewChanged and marks the selected target's view as changed. Setting true, or setting
        /// false when it is already false, only stores the value.
        /// </summary>
        public bool viewNavigationHijacked
        {
            get
            {
                return this.viewNavigationHijackedInternal;
            }
            set
            {
                bool viewNavigationHijackedInternalPrev = this.viewNavigationHijackedInternal;
                this.viewNavigationHijackedInternal = value;

                if (value == false && viewNavigationHijackedInternalPrev == true)
                {
                    this.viewNavigationActivated = false;

                    this.OnViewChanged();

                    this.selectedPresentTarget.changeFlags.viewChanged = true;
                }
            }
        }

        /// <summary>
        /// Unlike most properties here this uses selectedPresentTarget rather than
        /// CurrentPresentTarget. Setting None also clears viewNavigationActivated; setting Zoom
        /// records the cursor as a fraction of the render target size, for example x 200 in an
        /// 800-wide target and y 150 in a 600-tall target give (0.25, 0.25). Any other value is
        /// only stored.
        /// </summary>
        public ViewNavigateType viewNavigateType
        {
            get
            {
                return this.selectedPresentTarget.viewNavigateType;
            }
            set
            {
                this.selectedPresentTarget.viewNavigateType = value;

                if (value == ViewNavigateType.None)
                {
                    viewNavigationActivated = false;
                }
                else if (value == ViewNavigateType.Zoom)
                {
                    // The float casts avoid integer division, which would give 0 for every cursor
                    // position inside the target.
                    this.selectedPresentTarget.projZoomCursorPt = new SlimDX.Vector2((float)this.selectedPresentTarget.cursorClerk.xCurrent / (float)this.selectedPresentTarget.renderTarget.Width, (float)this.selectedPresentTarget.cursorClerk.yCurrent / (float)this.selectedPresentTarget.renderTarget.Height);
                }
            }
        }

        public Vector2 viewSpinCircleCenter
        {
            get
            {
                return this.CurrentPresentTarget.viewSpinCircleCenter;
            }
            set
            {
                this.CurrentPresentTarget.viewSpinCircleCenter = value;
            }
        }
        public float viewSpinCircleRadius
        {
            get
            {
                return this.CurrentPresentTarget.viewSpinCircleRadius;
            }
            set
            {
                this.CurrentPresentTarget.viewSpinCircleRadius = value;
            }
        }

        public Direct3D.Line line_WDX
        {
            get
            {
                return this.CurrentPresentTarget.line_WDX;
            }
        }
        /// <summary>
        /// The numbered line properties pass their number as a width to GetLine_, so the line
        /// returned is scaled by My3DUtil.ViewportLineScale and is not fixed to that index.
        /// </summary>
        public Direct3D.Line line_WD1
        {
            get
            {
                return GetLine_(1);
            }
        }
        public Direct3D.Line line_WD2
        {
            get
            {
                return GetLine_(2);
            }
        }
        public Direct3D.Line line_WD3
        {
            get
            {
                return GetLine_(3);
            }
        }
        public Direct3D.Line line_WD4
        {
            get
            {
                return GetLine_(4);
            }
        }
        public Direct3D.Line line_WD5
        {
            get
            {
                return GetLine_(5);
            }
        }
        public Direct3D.Line line_WD6
        {
            get
            {
                return GetLine_(6);
            }
        }
        public Direct3D.Line line_WD7
        {
            get
            {
                return GetLine_(7);
            }
        }
        public Direct3D.Line line_WD8
        {
            get
            {
                return GetLine_(8);
            }
        }

        /// <summary>
        /// Stipple variants go through GetLine_Stipple and index the lines_Stipple array, with the
        /// same width scaling and clamping as the solid lines.
        /// </summary>
        public Direct3D.Line line_Stipple_WD1
        {
            get
            {
                return GetLine_Stipple(1);
            }
        }
        public Direct3D.Line line_Stipple_WD2
        {
            get
            {
                return GetLine_Stipple(2);
            }
        }
        public Direct3D.Line line_Stipple_WD3
        {
            get
            {
                return GetLine_Stipple(3);
            }
        }
        public Direct3D.Line line_Stipple_WD4
        {
            get
            {
                return GetLine_Stipple(4);
            }
        }
        public Direct3D.Line line_Stipple_WD5
        {
            get
            {
                return GetLine_Stipple(5);
            }
        }
        public Direct3D.Line line_Stipple_WD6
        {
            get
            {
                return GetLine_Stipple(6);
            }
        }
        public Direct3D.Line line_Stipple_WD7
        {
            get
            {
                return GetLine_Stipple(7);
            }
        }
        public Direct3D.Line line_Stipple_WD8
        {
            get
            {
                return GetLine_Stipple(8);
            }
        }


        /// <summary>
        /// Dotted variants go through GetLine_Dot and index the lines_Dot array, with the same
        /// width scaling and clamping.
        /// </summary>
        public Direct3D.Line line_Dot_WD1
        {
            get
            {
                return GetLine_Dot(1);
            }
        }
        public Direct3D.Line line_Dot_WD2
        {
            get
            {
                return GetLine_Dot(2);
            }
        }
        public Direct3D.Line line_Dot_WD3
        {
            get
            {
                return GetLine_Dot(3);
            }
        }
        public Direct3D.Line line_Dot_WD4
        {
            get
            {
                return GetLine_Dot(4);
            }
        }
        public Direct3D.Line line_Dot_WD5
        {
            get
            {
                return GetLine_Dot(5);
            }
        }
        public Direct3D.Line line_Dot_WD6
        {
            get
            {
                return GetLine_Dot(6);
            }
        }
        public Direct3D.Line line_Dot_WD7
        {
            get
            {
                return GetLine_Dot(7);
            }
        }
        public Direct3D.Line line_Dot_WD8
        {
            get
            {
                return GetLine_Dot(8);
            }
        }

        /// <summary>
        /// Scales the width, rounds by adding 0.5 and truncating, subtracts 1 to get an index, then
        /// clamps to the array. With a scale of 1.5 and width 3, 4.5 + 0.5 gives index 4; with a
        /// scale of 0.2 and width 1, 0.7 truncates to 0 and the resulting -1 is clamped to 0.
        /// Widths beyond the array reuse the last entry, and the array must hold at least one entry
        /// or the access throws.
        /// </summary>
        public Direct3D.Line GetLine_(int width)
        {
            int lineIndex = System.Math.Max(0, System.Math.Min(this.CurrentPresentTarget.lines_.Length - 1, (int)(My3DUtil.ViewportLineScale * (float)width + 0.5f) - 1));
            return this.CurrentPresentTarget.lines_[lineIndex];
        }
        /// <summary>
        /// Same clamping as GetLine_ without the viewport scale, so width 3 always selects index 2
        /// when the array is long enough.
        /// </summary>
        public Direct3D.Line GetLine_NoScale(int width)
        {
            int lineIndex = System.Math.Max(0, System.Math.Min(this.CurrentPresentTarget.lines_.Length - 1, width - 1));
            return this.CurrentPresentTarget.lines_[lineIndex];
        }

        /// <summary>
        /// Same index rule as GetLine_, applied to the lines_Stipple array; a zero or negative
        /// width falls back to index 0.
        /// </summary>
        public Direct3D.Line GetLine_Stipple(int width)
        {
            int lineIndex = System.Math.Max(0, System.Math.Min(this.CurrentPresentTarget.lines_Stipple.Length - 1, (int)(My3DUtil.ViewportLineScale * (float)width + 0.5f) - 1));
            return this.CurrentPresentTarget.lines_Stipple[lineIndex];
        }
        /// <summary>
        /// Same index rule as GetLine_, applied to the lines_Dot array.
        /// </summary>
        public Direct3D.Line GetLine_Dot(int width)
        {
            int lineIndex = System.Math.Max(0, System.Math.Min(this.CurrentPresentTarget.lines_Dot.Length - 1, (int)(My3DUtil.ViewportLineScale * (float)width + 0.5f) - 1));
            return this.CurrentPresentTarget.lines_Dot[lineIndex];
        }


        public AbstractGraphicWindow.ViewType viewType
        {
            get
            {
                return this.CurrentPresentTarget.viewType;
            }
            set
            {
                this.CurrentPresentTarget.viewType = value;
            }
        }
        public bool orthographicView
        {
            get
            {
                return this.CurrentPresentTarget.orthographicView;
            }
            set
            {
                this.CurrentPresentTarget.orthographicView = value;
            }
        }
        public float orthoScale
        {
            get
            {
                return this.CurrentPresentTarget.orthoScale;
            }
            set
            {
                this.CurrentPresentTarget.orthoScale = value;
            }
        }
        public bool gridVisible
        {
            get
            {
                return this.CurrentPresentTarget.gridVisible;
            }
            set
            {
                this.CurrentPresentTarget.gridVisible = value;
            }
        }
        public bool floorGridVisible
        {
            get
            {
                return this.CurrentPresentTarget.floorGridVisible;
            }
            set
            {
                this.CurrentPresentTarget.floorGridVisible = value;
            }
        }
        public bool workplaneGridVisible
        {
            get
            {
                return this.CurrentPresentTarget.workplaneGridVisible;
            }
            set
            {
                this.CurrentPresentTarget.workplaneGridVisible = value;
            }
        }
        public bool orthographicGridVisible
        {
            get
            {
                return this.CurrentPresentTarget.orthographicGridVisible;
            }
            set
            {
                this.CurrentPresentTarget.orthographicGridVisible = value;
            }
        }

        public Vector3 gridStartPt
        {
            get
            {
                return this.CurrentPresentTarget.gridStartPt;
            }
            set
            {
                this.CurrentPresentTarget.gridStartPt = value;
            }
        }

        public int numGridH
        {
            get
            {
                return this.CurrentPresentTarget.numGridH;
            }
            set
            {
                this.CurrentPresentTarget.numGridH = value;
            }
        }
        public int numGridV
        {
            get
            {
                return this.CurrentPresentTarget.numGridV;
            }
            set
            {
                this.CurrentPresentTarget.numGridV = value;
            }
        }
        public double gridSpaceH
        {
            get
            {
                return this.CurrentPresentTarget.gridSpaceH;
            }
            set
            {
                this.CurrentPresentTarget.gridSpaceH = value;
            }
        }
        public double gridSpaceV
        {
            get
            {
                return this.CurrentPresentTarget.gridSpaceV;
            }
            set
            {
                this.CurrentPresentTarget.gridSpaceV = value;
            }
        }

        public float eyeViewAngle
        {
            get
            {
                return this.CurrentPresentTarget.eyeViewAngle;
            }
            set
            {
                this.CurrentPresentTarget.eyeViewAngle = value;
            }
        }
        public float orthoLength
        {
            get
            {
                return this.CurrentPresentTarget.orthoLength;
            }
            set
            {
                this.CurrentPresentTarget.orthoLength = value;
            }
        }
        public float nearViewPlanePos
        {
            get
            {
                return this.CurrentPresentTarget.nearViewPlanePos;
            }
            set
            {
                this.CurrentPresentTarget.nearViewPlanePos = value;
            }
        }
        public float currentNearViewPlanePos
        {
            get
            {
                return this.CurrentPresentTarget.currentNearViewPlanePos;
            }
            set
            {
                this.CurrentPresentTarget.currentNearViewPlanePos = value;
            }
        }
        public float farViewPlanePos
        {
            get
            {
                return this.CurrentPresentTarget.farViewPlanePos;
            }
            set
            {
                this.CurrentPresentTarget.farViewPlanePos = value;
            }
        }

        public float fAspect
        {
            get
            {
                return this.CurrentPresentTarget.fAspect;
            }
            set
            {
                this.CurrentPresentTarget.fAspect = value;
            }
        }
        public Vector3 vEyePt
        {
            get
            {
                return this.CurrentPresentTarget.vEyePt;
            }
            set
            {
                this.CurrentPresentTarget.vEyePt = value;
            }
        }
        public Vector3 vEyeLookAtPt
        {
            get
            {
                return this.CurrentPresentTarget.vEyeLookAtPt;
            }
            set
            {
                this.CurrentPresentTarget.vEyeLookAtPt = value;
            }
        }
        public Vector3 vEyeUp
        {
            get
            {
                return this.CurrentPresentTarget.vEyeUp;
            }
            set
            {
                this.CurrentPresentTarget.vEyeUp = value;
            }
        }
        public Vector3 vFixedEyeUp
        {
            get
            {
                return this.CurrentPresentTarget.vFixedEyeUp;
            }
            set
            {
                this.CurrentPresentTarget.vFixedEyeUp = value;
            }
        }
        public Matrix matProj
        {
            get
            {
                return this.CurrentPresentTarget.matProj;
            }
            set
            {
                this.CurrentPresentTarget.matProj = value;
            }
        }
        /// <summary>
        /// Read-only here; only matProj can be replaced through this class, and matProjOriginal
        /// keeps whatever the present target holds.
        /// </summary>
        public Matrix matProjOriginal
        {
            get
            {
                return this.CurrentPresentTarget.matProjOriginal;
            }
        }
        public Matrix matView
        {
            get
            {
                return this.CurrentPresentTarget.matView;
            }
            set
            {
                this.CurrentPresentTarget.matView = value;
            }
        }
        /// <summary>
        /// Always reads the current device's viewport, unlike PresentationParameterWidth, which
        /// switches to the non-device size while usingNonDeviceRenderParameters is set.
        /// </summary>
        public int backBufferWidth
        {
            get
            {
                return this.CurrentPresentTarget.device.Viewport.Width;
            }
        }
        public int backBufferHeight
        {
            get
            {
                return this.CurrentPresentTarget.device.Viewport.Height;
            }
        }

        public static float defaultNearViewPlanePos = 10.0f;

        public static float defaultFarViewPlanePos = 50000.0f;

        /// <summary>
        /// The setter stores the count, builds a new array of that size with a fresh LightObject
        /// for each index, and copies every listed light setting from the old light at the same
        /// index when one exists. Going from 2 to 4 copies lights 0 and 1 and leaves 2 and 3 with
        /// their constructor values; shrinking drops the lights past the new count, and 0 gives an
        /// empty array. A negative count makes the array allocation throw.
        /// </summary>
        public int NumLights
        {
            get
            {
                return numLights;
            }
            set
            {
                AbstractGraphicWindow.LightObject[] oldLights = this.lights;
                this.numLights = value;
                AbstractGraphicWindow.LightObject[] newLights = new AbstractGraphicWindow.LightObject[this.numLights];
                for (int i = 0; i < this.numLights; i++)
                {
                    newLights[i] = new AbstractGraphicWindow.LightObject(this, i);
                    if (oldLights != null && i < oldLights.Length)
                    {
                        AbstractGraphicWindow.LightObject oldLight = oldLights[i];
                        AbstractGraphicWindow.LightObject newLight = newLights[i];
                        newLight.Ambient = oldLight.Ambient;
                        newLight.Attenuation0 = oldLight.Attenuation0;
                        newLight.Attenuation1 = oldLight.Attenuation1;
                        newLight.Attenuation2 = oldLight.Attenuation2;
                        newLight.Deferred = oldLight.Deferred;
                        newLight.Diffuse = oldLight.Diffuse;
                        newLight.Direction = oldLight.Direction;
                        newLight.Enabledk = oldLight.Enabledk;
                        newLight.Falloff = oldLight.Falloff;
                        newLight.InnerConeAngle = oldLight.InnerConeAngle;
                        newLight.OuterConeAngle = oldLight.OuterConeAngle;
                        newLight.Position = oldLight.Position;
                        newLight.Range = oldLight.Range;
                        newLight.Specular = oldLight.Specular;
                        newLight.Type = oldLight.Type;
                    }
                }
                this.lights = newLights;
            }
        }

        /// <summary>
        /// The base class reports a default, zero-filled caps struct; only subclasses that override
        /// this return real device capabilities.
        /// </summary>
        public virtual Direct3D.Caps Caps
        {
            get
            {
                return default(Direct3D.Caps);
            }
        }
        public bool HasTerrainCharacter
        {
            get
            {
                return hasTerrainCharacter;
            }
        }

        public virtual float defaultTerrainHeight
        {
            get
            {
                return 0f;
            }
        }

        public virtual void AttachOrDetachCamera(int prt, int cameraHashCode)
        {
        }

        /// <summary>
        /// Base versions return null for any hash code and -1 for any name; -1 is the same
        /// no-camera value that CameraObjectHashCode returns for an empty slot.
        /// </summary>
        public virtual String GetCameraName(int cameraHashCode)
        {
            return null;
        }
        public virtual int GetCameraHashCode(String cameraName)
        {
            return -1;
        }

        /// <summary>
        /// cameraTable is indexed by present target index, and a null entry means no camera is
        /// attached to that target.
        /// </summary>
        public bool IsCameraAttached(int presentTarget_index)
        {
            return cameraTable[presentTarget_index] != null;
        }
        /// <summary>
        /// Returns the attached camera object's GetHashCode value, the same kind of code that
        /// AttachOrDetachCamera and GetCameraName take, or -1 when the slot is empty.
        /// </summary>
        public int CameraObjectHashCode(int presentTarget_index)
        {
            if (cameraTable[presentTarget_index] != null) return cameraTable[presentTarget_index].GetHashCode();
            return -1;
        }
        /// <summary>
        /// Casts the stored entry to CameraCharacter; an empty slot gives null, and an entry of
        /// another type would make the cast throw.
        /// </summary>
        public CameraCharacter GetCamera(int presentTarget_index)
        {
            return (CameraCharacter)cameraTable[presentTarget_index];
        }

        public virtual ReferenceVector3 GetCameraFocusPoint(float x, float y)
        {
            return (ReferenceVector3)null;
        }

        public ArrayList containedCharacters
        {
            get
            {
                return this.characterManager.containedCharacters;
            }
        }

        /// <summary>
        /// Each change to the character list replaces hasTerrainCharacter with the bool that
        /// characterManager returns, so the flag is recomputed after every replace, add or remove.
        /// </summary>
        public void ReplaceCharacters(ArrayList characters)
        {
            this.hasTerrainCharacter = this.characterManager.ReplaceCharacters(characters);
        }
        public void AddCharacter(Character character)
        {
            this.hasTerrainCharacter = this.characterManager.AddCharacter(character);
        }
        public void RemoveCharacter(Character character)
        {
            this.hasTerrainCharacter = this.characterManager.RemoveCharacter(character);
        }
        /// <summary>
        /// Clears the manager and then sets the terrain flag to false directly, since an empty list
        /// cannot hold a terrain character.
        /// </summary>
        public void ClearContainedCharacters()
        {
            this.characterManager.Clear();
            this.hasTerrainCharacter = false;
        }

        public virtual Character SelectedCharacter
        {
            set
            {
            }
            get
            {
                return null;
            }
        }
        protected virtual ReferenceVector3 SelectionCenter
        {
            get
            {
                return (ReferenceVector3)null;
            }
        }
        protected virtual ReferenceVector3 ViewRotationCenter
        {
            get
            {
                return (ReferenceVector3)null;
            }
        }

        /// <summary>
        /// True as soon as any present target has scene rendering blocked; with no present targets
        /// it returns false.
        /// </summary>
        public bool InRenderSizeChanging
        {
            get
            {
                foreach (AbstractGraphicWindow.PresentTarget presentTarget in presentTargets)
                {
                    if (presentTarget.sceneRenderingBlocked == true) return true;
                }
                return false;
            }
        }

        public static bool DirectionalLightSyncFreezed = false;

        /// <summary>
        /// Registers the assembly resolve handler before anything else so that assembly loads made
        /// after type initialization can go through it, then fills in the grid, floor and workplane
        /// colors. The Original grid and floor colors use DimGray as their first color, while the
        /// current ones start from RGB 60, 60, 60.
        /// </summary>
        static AbstractGraphicWindow()
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AbstractGraphicWindow.CurrentDomain_AssemblyResolve);

            AbstractGraphicWindow.GridColor1Original = Color.DimGray.ToArgb();
            AbstractGraphicWindow.GridColor2Original = Color.White.ToArgb();
            AbstractGraphicWindow.GridColor3Original = Color.Black.ToArgb();

            AbstractGraphicWindow.GridColor1 = Color.FromArgb(60, 60, 60).ToArgb();
            AbstractGraphicWindow.GridColor2 = Color.White.ToArgb();
            AbstractGraphicWindow.GridColor3 = Color.Black.ToArgb();

            AbstractGraphicWindow.FloorColor1Original = Color.DimGray.ToArgb();
            AbstractGraphicWindow.FloorColor2Original = Color.White.ToArgb();
            AbstractGraphicWindow.FloorColor3Original = Color.Black.ToArgb();

            AbstractGraphicWindow.FloorColor1 = Color.FromArgb(60, 60, 60).ToArgb();
            AbstractGraphicWindow.FloorColor2 = Color.White.ToArgb();
            AbstractGraphicWindow.FloorColor3 = Color.Black.ToArgb();

            AbstractGraphicWindow.WorkplaneColor1 = Color.FromArgb(105, 155, 197).ToArgb();
            AbstractGraphicWindow.WorkplaneColor2 = Color.White.ToArgb();
            AbstractGraphicWindow.WorkplaneColor3 = Color.Black.ToArgb();

            // Each pattern string is read from left to right, and character i sets bit (length - 1
            // - i), so the first character is the most significant of the 32 bits. Every position
            // is added only once, so adding the bits gives the same result as OR-ing them
            // together.
            string str = "00001111000011110000111100001111";
            AbstractGraphicWindow.StippleLinePatter = 0;

            for (int i = 0; i < str.Length;i++ )
            {
                int bitValue = (str[i] == '0') ? 0 : 1;
                AbstractGraphicWindow.StippleLinePatter += (int)(uint)(bitValue << str.Length - i - 1);
            }

            // The same bit-building loop runs again for the dot pattern, starting again from 0.
            str = "00110011001100110011001100110011";
            AbstractGraphicWindow.DotLinePattern = 0;

            for (int i = 0; i < str.Length; i++)
            {
                int bitValue = (str[i] == '0') ? 0 : 1;
                AbstractGraphicWindow.DotLinePattern += (int)(uint)(bitValue << str.Length - i - 1);
            }

            // With every character set, each of the 32 bits is set, including bit 31, the sign bit
            // of the int.
            str = "11111111111111111111111111111111";
            AbstractGraphicWindow.SolidPattern = 0;

            for (int i = 0; i < str.Length; i++)
            {
                int bitValue = (str[i] == '0') ? 0 : 1;
                AbstractGraphicWindow.SolidPattern += (int)(uint)(bitValue << str.Length - i - 1);
            }

            return;
        }

        public static float ViewDirectionSnapValue = 0.00001f;

        public static int defaultViewportStyle_View = 0;
    }
}
