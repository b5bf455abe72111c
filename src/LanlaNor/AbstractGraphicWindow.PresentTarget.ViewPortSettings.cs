/*
 * Manages a PresentTarget's Direct3D 9 device lifetime and view state. On a resize, the target
 * unloads its content, resets the device with cloned present parameters sized to the render
 * target, reloads the content and then refreshes every view. A failed reset disposes the device,
 * so later calls stop at their null-device checks. AOObject owns the offscreen render surface,
 * quad buffer and textures used while AO, retopo debug or shadow rendering is on, and rebuilds
 * them when the screen size changes. ViewPortSettings captures a target's camera, projection and
 * display state in its constructor, and Apply writes it back and flags the view as changed.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using SlimDX;
using SlimDX.Direct3D9;
using Color = System.Drawing.Color;
using Format = SlimDX.Direct3D9.Format;

namespace LanlaNor
{
    public partial class AbstractGraphicWindow
    {
        /// <param name="normal">A direction vector representing the normal</param>
        /// <param name="p">Object space position of the vertex”
        protected struct SCRVertex
        {
            /// <summary>
            /// Size (in bytes) of the structure.
            /// </summary>
            public static int Size
            {
                get { return 32; }
            }

            /// <summary>
            /// DirectX flags for the structure, describing what type of data it contains.
            /// </summary>
            public static readonly VertexFormat Format = VertexFormat.Position | VertexFormat.Texture1 | VertexFormat.Normal;

            /// <summary>
            /// Layout: p and n take 12 bytes each and Tu/Tv take 8 bytes, which matches the 32
            /// returned by Size; AOObject sizes its quad buffer as five of these.
            /// </summary>
            public Vector3 p, n;
            public float Tu, Tv;
        }
        public enum DirectionViews
        {
            Front, Back, Left, Right, Top, Bottom, none
        }


        public partial class PresentTarget
        {
            /// <summary>
            /// Releases the target's line renderers, lets Character release its device-bound
            /// resources and disposes the AO resources, skipping any line collection that is null.
            /// </summary>
            public void UnloadDeviceContent2()
            {
                if (line_WDX != null)
                    line_WDX.Dispose(); ;
                if (lines_ != null)
                    foreach (var line_ in lines_)
                        line_.Dispose();
                if (lines_Stipple != null)
                    foreach (var line_ in lines_Stipple)
                        line_.Dispose();
                if (lines_Dot != null)
                    foreach (var line_ in lines_Dot)
                        line_.Dispose();

                Character.device_Disposing(device, null);

                // Disposable
                aoObject.Dispose();

                // The window's own unload runs last, after this target's resources have been
                // released.
                graphicWindow.UnloadDeviceContent(this);
            }
            public void ChangeDevice()
            {
                // Recreates the device at the render target's client size, then raises Character's
                // flag asking for the viewport render-effect options to be updated.
                graphicsDeviceManager.ChangeDevice(DeviceVersion.Direct3D9, true, renderTarget.ClientSize.Width, renderTarget.ClientSize.Height);
                Character.UpdateViewportRenterEffectOptionsRequired = true;
            }
            public void UpdateDeviceSize(bool unconditional)
            {
                // With unconditional false this defers to UpdateDeviceSize2, which resets only
                // when the back buffer and render target sizes differ; with true it goes through
                // the device manager's resize handler instead.
                if (!unconditional)
                {
                    UpdateDeviceSize2(unconditional);
                    return;
                }
                // A null device skips the unconditional path completely, including the view
                // refresh.
                if (device == null) return;
                graphicsDeviceManager.Window_UserResized(unconditional);

                // Update all views to reflect the device size change!!!
                graphicWindow.UpdateAllViews();
            }

            /// <summary>
            /// Designed to be called when the client is sure the renderTarget (which is the device Owner form) size was just changed
            /// </summary>
            /// <param name="unconditional"></param>
            public void UpdateDeviceSize2(bool unconditional)
            {
                if (device == null) return;
                try
                {
                    // Example: a back buffer of 800x600 and a render target resized to 1024x600
                    // differ in width, so the device is reset; equal sizes with unconditional
                    // false leave the device alone and only the views are refreshed.
                    if (unconditional ||
                            graphicsDeviceManager.CurrentSettings.Direct3D9.PresentParameters.BackBufferWidth != renderTarget.Width ||
                                graphicsDeviceManager.CurrentSettings.Direct3D9.PresentParameters.BackBufferHeight != renderTarget.Height)
                    {
                        // Content is unloaded first because Direct3D 9 requires default-pool
                        // resources to be released before Reset; it is loaded again only after a
                        // successful reset.
                        UnloadDeviceContent();
                        PresentParameters oldPP = graphicsDeviceManager.CurrentSettings.Direct3D9.PresentParameters, newPP;

                        // The new size is written into a clone, so the manager's current settings
                        // are left as they were and only newPP reaches Reset.
                        newPP = oldPP.Clone();
                        newPP.BackBufferWidth = renderTarget.Width;
                        newPP.BackBufferHeight = renderTarget.Height;

                        // A failed reset is turned into an exception so that it lands in the catch
                        // block below, which disposes the device instead of loading content onto
                        // it.
                        if (!device.Reset(newPP).IsSuccess)
                        {
                            throw new System.Exception();
                        }
                        
                        LoadDeviceContent();
                        
                    }
                }
                catch (Exception e)
                {
                    // On any failure the device is disposed and cleared; later calls then rely on
                    // the device == null checks above.
                    if(device != null)
                        device.Dispose();
                    graphicsDeviceManager.Direct3D9.Device = null;
                    if (DebugingStatic) MessageBox.Show(e.ToString());
                }

                // Update all views to reflect the device size change!!!
                graphicWindow.UpdateAllViews();
            }

            /// <summary>
            /// Frame start, frame end and the lost-device flag are passed straight through to the
            /// graphics device manager.
            /// </summary>
            public void game_FrameStart()
            {
                graphicsDeviceManager.game_FrameStart();
            }

            public void game_FrameEnd()
            {
                graphicsDeviceManager.game_FrameEnd();
            }

            public void SetDeviceLostFlag()
            {
                graphicsDeviceManager.SetDeviceLostFlag();
            }

            public bool aoEnabled
            {
                get
                {
                    // Precedence: the shared ViewportAODataFailed flag turns AO off for every
                    // target; otherwise the window's AOEnabledOnPreview forces it on; only then
                    // does aoEnabledBase decide.
                    if (ViewportAODataFailed) return false;
                    if(graphicWindow.AOEnabledOnPreview)
                        return true;
                    return aoEnabledBase;
                }
            }
            public bool shadowEnabled
            {
                get
                {
                    // Returns false in every case, so AOObject.Build takes its DisposeShadow
                    // branch and never creates txShadow.
                    return false;
                }
            }

            public bool retopoDebugEnabledBase
            {
                get
                {
                    return Character.RetopoDebugOffsetEnabled;
                }
            }
            public bool retopoDebugEnabled
            {
                get
                {
                    // Applies the same ViewportAODataFailed override as aoEnabled, here to
                    // Character's retopo debug offset flag.
                    if (ViewportAODataFailed) return false;
                    return retopoDebugEnabledBase;
                }
            }

            /// <summary>
            /// Note that length is not determined by the distance between vEyePt and vEyeLookAtPt because
            /// after VTranslate or NearScroll actions, the camera position vector is moved. Therefore the distance
            /// may not be correct. Then the orthoLength constains the correct distance between us and what
            /// we are looking at.
            /// Only when screen is scrolled then the point of interested is in different position and there for
            /// the orthoLength will be changed.
            /// </summary>
            public void SetOrthoLength()
            {
                // Example: an eye at (0,0,10) looking at the origin gives an orthoLength of 10.
                orthoLength = (vEyeLookAtPt - vEyePt).Length();
            }

            /// <summary>
            /// Shared instances that expose the static IsDefaultDirectionalViewDefinitionMatrix as
            /// a ReferenceContextBoolean; the first reports its negation and the second its plain
            /// value.
            /// </summary>
            public static RefIsDefaultDirectionalViewDefinitionMatrix refIsDefaultDirectionalViewDefinitionMatrix = new RefIsDefaultDirectionalViewDefinitionMatrix();
            public static RefIsDefaultDirectionalViewDefinitionMatrix2 refIsDefaultDirectionalViewDefinitionMatrix2 = new RefIsDefaultDirectionalViewDefinitionMatrix2();

            public class RefIsDefaultDirectionalViewDefinitionMatrix : ReferenceContextBoolean
            {
                /// <summary>
                /// The setter discards assignments, so value always follows the static flag.
                /// </summary>
                public override bool value { get { return !IsDefaultDirectionalViewDefinitionMatrix; } set { } }
            }
            public class RefIsDefaultDirectionalViewDefinitionMatrix2 : ReferenceContextBoolean
            {
                public override bool value { get { return IsDefaultDirectionalViewDefinitionMatrix; } set { } }
            }

            // This is the default view definition matrix that defines what the view means and updated when the view is switched from custom to others but not reset. 
            // WE figured out that there are to ways to define a direction. Let the above be vectorX and vectorZ and use cross product to calc vectorY.
            // However its better if we just keep it as a matrix by using the mapping method below.
            // In the case of openGL, x -> z (on the camera) and y -> x and z -> y.
            // In the case of Direct3D9, x -> x (on the camera) again and y -> z and z -> y.
            // In the case of OpenGL, we have Camera space vectors = { Z, X, Y } of World space vectors and axis = { X, Y, Z }.
            // In the case of Direct3D, we have Camera space vectors = { X, Z, Y } of World space vectors and axis = { X, Y, Z }.
            public static Matrix DirectionalViewDefinitionMatrix = Matrix.Identity;

            public static float NearPlaneScale = 0.1f;
            public static float FarPlaneScale = 100f;
            private static float MinOrthoScale = 0.0000001f;
            private static float MaxOrthoScale = 10000000f;

            /// <summary>
            /// Static, so a failure recorded through any target disables AO and retopo debug for
            /// every PresentTarget until the flag is cleared.
            /// </summary>
            public static bool ViewportAODataFailed = false;

            public class LightsViewportAttachingInfo
            {
                public Vector3 refDir0;
                public Vector3 refDir1;
                public Vector3 refDir2;
                /// <summary>
                /// Vector3 is a value type, so the clone's three directions are independent copies
                /// of this instance's.
                /// </summary>
                public LightsViewportAttachingInfo Clone()
                {
                    return new LightsViewportAttachingInfo()
                    {
                        refDir0 = refDir0,
                        refDir1 = refDir1,
                        refDir2 = refDir2,
                    };
                }
            }

            /// <summary>
            /// Per-target dirty flags, of which only viewChanged reports to the window.
            /// </summary>
            public class ChangeFlags
            {
                PresentTarget presentTarget;
                public ChangeFlags(PresentTarget presentTarget)
                {
                    this.presentTarget = presentTarget;
                }
                public bool sizeChanged;
                bool viewChangedInternal;
                public bool viewChanged
                {
                    get { return viewChangedInternal; }
                    set
                    {
                        viewChangedInternal = value;
                        // Only setting true notifies the window through SetViewChangeFlag with
                        // this target's index; setting false clears the local flag alone.
                        if (value)
                        {
                            presentTarget.graphicWindow.SetViewChangeFlag(presentTarget.index);
                        }
                    }
                }

                public void Clear()
                {
                    // Goes through the viewChanged setter with false, so both flags are reset
                    // without notifying the window.
                    viewChanged = false;
                    sizeChanged = false;
                }
            }

            

            public partial class AOObject
            {
                public PresentTarget prt;
                /// <summary>
                /// SW/SH hold the surface size that the current resources were built for, and
                /// backBufferWidth/Height the back buffer size they came from; Build compares both
                /// pairs against new values to decide whether to rebuild.
                /// </summary>
                int SW = 0, SH = 0;
                int backBufferWidth = 0, backBufferHeight = 0;
                Device device;
                public RenderToSurface rts;
                public Viewport viewport;
                public VertexBuffer squareVertexBuffer;
                public Texture txDepth, txNormal, txRandom, txAO1, txAO2, txTemp, txShadow;
                public AOObject(PresentTarget prt)
                {
                    this.prt = prt;
                }

                /// <summary>
                /// Return true if referenceViewport recording have to be done.
                /// </summary>
                /// <param name="halfSize"></param>
                public bool Build(bool halfSize)
                {
                    // Returns true only when the render surface is (re)created, either after a
                    // size change or because rts was null.
                    bool ret = false;
                    // Resources exist only while at least one of retopo debug, AO or shadow is on.
                    if (prt.retopoDebugEnabled || prt.aoEnabled || prt.shadowEnabled)
                    {
                        // Dividing by 1 keeps the full back-buffer width, rounded and floored at
                        // 10, and SH keeps the back buffer's aspect ratio. Example: a 1280x720
                        // back buffer gives SW 1280 and SH round(1280*720/1280) = 720, or 640x360
                        // with halfSize.
                        int SW = Math.Max(10, (int)((float)prt.backBufferWidth / 1 + 0.5f));
                        int SH = Math.Max(10, (int)((float)(SW * prt.backBufferHeight) / prt.backBufferWidth + 0.5f));
                        if (halfSize)
                        {
                            SW = (int)(SW / 2.0f + 0.5f);
                            SH = (int)(SH / 2.0f + 0.5f);
                        }
                        bool screenSizeChanged = false;
                        // These locals shadow the SW/SH fields, and the comparison reads
                        // this.SW/this.SH; any mismatch disposes every resource so that all of
                        // them are rebuilt below at the new size.
                        if (this.SW != SW || this.SH != SH || backBufferWidth != prt.backBufferWidth || backBufferHeight != prt.backBufferHeight)
                        {
                            screenSizeChanged = true;
                            Dispose();
                            this.SW = SW;
                            this.SH = SH;
                        }
                        // The back buffer size is recorded even when nothing changed, so the next
                        // call compares against the latest values.
                        backBufferWidth = prt.backBufferWidth;
                        backBufferHeight = prt.backBufferHeight;
                        device = prt.device;

                        if (screenSizeChanged || rts == null)
                        {
                            ret = true;
                            // Instance of the RenderToSurface object
                            rts = new RenderToSurface(prt.device, SW, SH, Format.A8R8G8B8, Format.D16);
                            // The viewport matches the render surface size so that drawing into
                            // rts covers it exactly.
                            viewport = new Viewport();
                            viewport.Width = SW;
                            viewport.Height = SH;
                            viewport.MaxZ = 1.0f;
                            // Room for five SCRVertex entries (5 * 32 = 160 bytes) in the managed
                            // pool; BuildSqareVertexBuffer fills it for an SW x SH screen.
                            squareVertexBuffer = new VertexBuffer(prt.device, 5 * SCRVertex.Size,
                Usage.WriteOnly, SCRVertex.Format, Pool.Managed);
                            BuildSqareVertexBuffer(squareVertexBuffer, SW, SH);
                        }
                        if (prt.retopoDebugEnabled || prt.aoEnabled)
                        {
                            // The depth, normal, random and two AO textures are created together,
                            // so checking txDepth stands for the whole set; when both AO and
                            // retopo debug are off, DisposeAO releases them.
                            if (screenSizeChanged || txDepth == null)
                            {
                                txDepth = new Texture(prt.device, SW, SH, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
                                txNormal = new Texture(prt.device, SW, SH, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
                                txRandom = GetRandomNormalMap(prt.device);
                                txAO1 = new Texture(prt.device, SW, SH, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
                                txAO2 = new Texture(prt.device, SW, SH, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
                            }
                        }
                        else
                        {
                            DisposeAO();
                        }

                        if (prt.shadowEnabled)
                        {
                            if (screenSizeChanged || txShadow == null)
                            {
                                txShadow = new Texture(prt.device, SW, SH, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
                            }
                        }
                        else
                        {
                            DisposeShadow();
                        }
                    }
                    else
                    {
                        // With every effect off, all surfaces and textures are released; the next
                        // Build with an effect on finds rts null and returns true.
                        Dispose();
                    }
                    return ret;
                }
                /// <summary>
                /// Each resource is set to null after disposal, so calling this again skips it; the
                /// cached device reference is cleared as well.
                /// </summary>
                public void Dispose()
                {
                    device = null;
                    if (rts != null)
                    {
                        rts.Dispose();
                        rts = null;
                    }
                    if (squareVertexBuffer != null)
                    {
                        squareVertexBuffer.Dispose();
                        squareVertexBuffer = null;
                    }
                    DisposeAO();
                    DisposeShadow();
                }
                /// <summary>
                /// Releases the AO texture set, including txTemp.
                /// </summary>
                void DisposeAO()
                {
                    if (txDepth != null)
                    {
                        txDepth.Dispose();
                        txDepth = null;
                    }
                    if (txNormal != null)
                    {
                        txNormal.Dispose();
                        txNormal = null;
                    }
                    if (txRandom != null)
                    {
                        txRandom.Dispose();
                        txRandom = null;
                    }
                    if (txAO1 != null)
                    {
                        txAO1.Dispose();
                        txAO1 = null;
                    }
                    if (txAO2 != null)
                    {
                        txAO2.Dispose();
                        txAO2 = null;
                    }
                    if (txTemp != null)
                    {
                        txTemp.Dispose();
                        txTemp = null;
                    }
                }

                void DisposeShadow()
                {
                    if (txShadow != null)
                    {
                        txShadow.Dispose();
                        txShadow = null;
                    }
                }
            }
        }

        public delegate void OnLightApplied();

        public enum ViewNavigateType
        {
            None,
            Pan,
            Zoom,
            Rotate,
            Spin
        }

        public enum ViewType
        {
            Custom, Right, Left, Top, Bottom, Front, Back, Camera
        }

        /// <summary>
        /// Being a value type, this is copied field by field on assignment, as with
        /// viewPortSettingContentsSaved, rather than shared.
        /// </summary>
        public struct ViewPortSettingContents
        {
            public bool applied;
            public bool orthographicView;
            public float orthoScale;
            public bool showGrid;
            public ViewType viewType;
            public bool isUVView;
            public Matrix matView, matProj;
            public Vector3 vEyePt, vLookAtPt, vEyeUp, vFixedEyeUp;
            public float nearPlanePos, farPlanePos, eyeViewAngle, fAspect;
            public float orthoLength;
        }
        /// <summary>
        /// A snapshot of one PresentTarget's view state that can be written back to the same target
        /// or to another one.
        /// </summary>
        public class ViewPortSettings
        {
            public bool isUndoRedoRecord = false;
            public AbstractGraphicWindow.PresentTarget presentTarget;
            public bool vFixedEyeUpUnchangedOnApply = false;
            public string cameraName;

            public ViewPortSettings(PresentTarget presentTarget)
            {
                this.presentTarget = presentTarget;
                // With a null target every field keeps its declared default; such a snapshot has
                // vEyePt equal to vLookAtPt (both zero), so Apply does nothing until they are set.
                if (presentTarget != null)
                {
                    cameraObject = presentTarget.graphicWindow.CameraObjectHashCode(presentTarget.index);
                    showGrid = presentTarget.showGrid;
                    showMeshSelected = presentTarget.showMeshSelected;
                    showMeshUnselected = presentTarget.showMeshUnselected;
                    showEdges = presentTarget.showEdges;
                    showPolygons = presentTarget.showPolygons;
                    showVertices = presentTarget.showVertices;
                    showBoundingBox = presentTarget.showBoundingBox;
                    orthographicView = presentTarget.orthographicView;
                    orthoScale = presentTarget.orthoScale;
                    viewType = presentTarget.viewType;
                    isUVView = presentTarget.isUVView;
                    useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime = presentTarget.useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;
                    maintainCameraPositionOnOrhtoViewZooming = presentTarget.maintainCameraPositionOnOrhtoViewZooming;
                    maintainBothCameraFocusPositionOnOrhtoViewZooming = presentTarget.maintainBothCameraFocusPositionOnOrhtoViewZooming;
                    matView = presentTarget.matView;
                    matProj = presentTarget.matProj;
                    vEyePt = presentTarget.vEyePt;
                    vLookAtPt = presentTarget.vEyeLookAtPt;
                    vEyeUp = presentTarget.vEyeUp;
                    vFixedEyeUp = presentTarget.vFixedEyeUp;
                    nearPlanePos = presentTarget.nearViewPlanePos;
                    farPlanePos = presentTarget.farViewPlanePos;
                    eyeViewAngle = presentTarget.eyeViewAngle;
                    fAspect = presentTarget.fAspect;
                    orthoLength = presentTarget.orthoLength;
                    is2DanZoomSet = presentTarget.is2DanZoomSet;
                    refProjScale = presentTarget.refProjScale;
                    refProjOffset = presentTarget.refProjOffset;
                    refProjSpinAngle = presentTarget.refProjSpinAngle;
                    viewPortSettingContentsSaved = presentTarget.viewPortSettingContentsSaved;
                    // Plain value fields are copied, but ViewPortSettings is a class, so these
                    // nested settings are the same objects the target holds, not copies.
                    ViewPortSettingsBeforeDirSnap = presentTarget.ViewPortSettingsBeforeDirSnap;
                    customViewSettings = presentTarget.customViewSettings;
                    frontViewSettings = presentTarget.frontViewSettings;
                    backViewSettings = presentTarget.backViewSettings;
                    leftViewSettings = presentTarget.leftViewSettings;
                    rightViewSettings = presentTarget.rightViewSettings;
                    topViewSettings = presentTarget.topViewSettings;
                    bottomViewSettings = presentTarget.bottomViewSettings;
                    uvViewSettings = presentTarget.uvViewSettings;
                }
            }
            public void ApplyWithViewTypeUnchanged(PresentTarget prt)
            {
                // Apply does not change this object's viewType, so saving and restoring it leaves
                // it as it was; the target still receives viewType as usual.
                ViewType viewTypeBefore = viewType;
                Apply(prt);
                viewType = viewTypeBefore;
            }
            public void Apply()
            {
                Apply(presentTarget);
            }
            public void Apply(PresentTarget presentTargetIn)
            {
                Apply(presentTargetIn, false);
            }
            public void Apply(PresentTarget presentTargetIn, bool allSettings)
            {
                // A zero up vector, or an eye placed on its look-at point, cannot define a view
                // direction, so nothing is applied and no view change is flagged.
                if (vEyeUp == Vector3.Zero || vFixedEyeUp == Vector3.Zero)
                {
                    return;
                }
                if (vEyePt == vLookAtPt)
                {
                    return;
                }
                if (presentTargetIn != null && presentTargetIn.graphicWindow != null)
                {
                    // The camera is attached or detached first; if the window then reports no
                    // attached camera, cameraObject becomes -1 so that later applies do not try to
                    // reattach it.
                    presentTargetIn.graphicWindow.AttachOrDetachCamera(presentTargetIn.index, this.cameraObject);
                    if (!presentTargetIn.graphicWindow.IsCameraAttached(presentTargetIn.index))
                    {
                        cameraObject = -1;
                    }
                    presentTargetIn.orthographicView = orthographicView;
                    presentTargetIn.orthoScale = orthoScale;
                    presentTargetIn.viewType = viewType;
                    presentTargetIn.isUVView = isUVView;
                    // The world-space flag is restored only for undo/redo records; ordinary
                    // applies keep the target's current setting.
                    if (isUndoRedoRecord)
                    {
                        presentTargetIn.useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime = useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;
                    }
                    presentTargetIn.maintainBothCameraFocusPositionOnOrhtoViewZooming = maintainBothCameraFocusPositionOnOrhtoViewZooming;
                    presentTargetIn.maintainCameraPositionOnOrhtoViewZooming = maintainCameraPositionOnOrhtoViewZooming;
                    presentTargetIn.matView = matView;
                    presentTargetIn.matProj = matProj;
                    presentTargetIn.vEyePt = vEyePt;
                    presentTargetIn.vEyeLookAtPt = vLookAtPt;
                    presentTargetIn.vEyeUp = vEyeUp;
                    // When vFixedEyeUpUnchangedOnApply is set, the target keeps its own fixed up
                    // vector while vEyeUp is still overwritten.
                    if (!vFixedEyeUpUnchangedOnApply)
                    {
                        presentTargetIn.vFixedEyeUp = vFixedEyeUp;
                    }
                    presentTargetIn.nearViewPlanePos = nearPlanePos;
                    presentTargetIn.farViewPlanePos = farPlanePos;
                    presentTargetIn.eyeViewAngle = eyeViewAngle;
                    presentTargetIn.fAspect = fAspect;
                    presentTargetIn.orthoLength = orthoLength;
                    presentTargetIn.is2DanZoomSet = is2DanZoomSet;
                    presentTargetIn.refProjScale = refProjScale;
                    presentTargetIn.refProjOffset = refProjOffset;
                    presentTargetIn.refProjSpinAngle = refProjSpinAngle;
                    // Individual settings carry only this view's own state, so the saved contents
                    // and per-direction settings are written back only for full snapshots.
                    if (!isIndividualViewPortSettings)
                    {
                        presentTargetIn.viewPortSettingContentsSaved = viewPortSettingContentsSaved;
                        presentTargetIn.ViewPortSettingsBeforeDirSnap = ViewPortSettingsBeforeDirSnap;
                        presentTargetIn.customViewSettings = customViewSettings;
                        presentTargetIn.frontViewSettings = frontViewSettings;
                        presentTargetIn.backViewSettings = backViewSettings;
                        presentTargetIn.leftViewSettings = leftViewSettings;
                        presentTargetIn.rightViewSettings = rightViewSettings;
                        presentTargetIn.topViewSettings = topViewSettings;
                        presentTargetIn.bottomViewSettings = bottomViewSettings;
                        presentTargetIn.uvViewSettings = uvViewSettings;
                    }
                    // The display toggles are restored only when allSettings is passed; the other
                    // Apply overloads pass false.
                    if (allSettings)
                    {
                        presentTargetIn.showGrid = showGrid;
                        presentTargetIn.showMeshSelected = showMeshSelected;
                        presentTargetIn.showMeshUnselected = showMeshUnselected;
                        presentTargetIn.showEdges = showEdges;
                        presentTargetIn.showPolygons = showPolygons;
                        presentTargetIn.showVertices = showVertices;
                        presentTargetIn.showBoundingBox = showBoundingBox;
                    }
                    // With a camera attached, the projection is left as assigned above; otherwise
                    // it is recomputed from the restored values in perspective or orthographic
                    // mode.
                    if (!presentTargetIn.graphicWindow.IsCameraAttached(presentTargetIn.index))
                    {
                        presentTargetIn.CalculateProjectMatrix(orthographicView);
                    }
                    // Setting true notifies the window through ChangeFlags, so the target is
                    // marked for redraw.
                    presentTargetIn.changeFlags.viewChanged = true;
                }
            }
            
            /// <summary>
            /// -1 means no camera object; Apply resets it to -1 when no camera ends up attached.
            /// </summary>
            public int cameraObject = -1;
            public bool showGrid = true, showMeshSelected = true, showMeshUnselected = true, showEdges = true, showPolygons = true, showVertices = true, showBoundingBox = true;
            public bool orthographicView;
            public float orthoScale = 1f;
            public ViewType viewType;
            public bool isUVView;
            public bool useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;
            public bool maintainCameraPositionOnOrhtoViewZooming;
            public bool maintainBothCameraFocusPositionOnOrhtoViewZooming;
            public Matrix matView = Matrix.Identity, matProj = Matrix.Identity;
            public Vector3 vEyePt, vLookAtPt;
            /// <summary>
            /// The non-zero defaults let a fresh snapshot pass Apply's zero up-vector check.
            /// </summary>
            public Vector3 vEyeUp = new Vector3(0, 1, 0);
            public Vector3 vFixedEyeUp = new Vector3(0, 1, 0);
            public float nearPlanePos, farPlanePos, eyeViewAngle, fAspect;
            public float orthoLength;
            public bool is2DanZoomSet;
            public ReferenceFloat refProjScale;
            public ReferenceVector2 refProjOffset;
            public ReferenceFloat refProjSpinAngle;
            public ViewPortSettingContents viewPortSettingContentsSaved;
            public ViewPortSettings ViewPortSettingsBeforeDirSnap;
            public ViewPortSettings customViewSettings;
            public ViewPortSettings frontViewSettings, backViewSettings, leftViewSettings, rightViewSettings, topViewSettings, bottomViewSettings;
            public ViewPortSettings uvViewSettings;
            public bool isIndividualViewPortSettings;
            public bool isOnlyViewPortSettingContentsApplicable;
        }
    }
}
