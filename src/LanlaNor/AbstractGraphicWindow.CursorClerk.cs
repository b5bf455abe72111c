/*
 * Turns mouse input on one present target into camera state and maps points between screen pixels
 * and world space. Mouse events wait in a queue, and ProcessMouseEventQueue handles one of them
 * per call, passing it to the down, move or up handlers. Those handlers and the zoom and pan code
 * rely on the button flags and the current, saved and button-down cursor positions kept here.
 * Every conversion uses the present target's view matrix, projection matrix and back-buffer size,
 * so those must match the frame being drawn. A snapshot of the cursor fields can be saved and
 * later restored once, and the stored points can be shifted when the window moves.
 */
namespace LanlaNor {
    using System;
    using SlimDX;
    using SlimDX.Direct3D9;
    using System.Windows.Forms;
    using System.Collections;

    public partial class AbstractGraphicWindow { 
#region classes
    public partial class CursorClerk {
        /// <summary>
        /// Static, so one setting covers every CursorClerk. When it is true, vFixedEyeUpUsed keeps
        /// the present target's fixed up vector instead of switching to world Y.
        /// </summary>
        public static bool IsTrackBallStyleRotation = false; // control the traverse navigation model

        /// <summary>
        /// Smallest allowed distance from look-at point to eye, which works out to 0.01 times
        /// VolumeScaleStatic. For example, a scale of 1 gives 0.01 and a scale of 50 gives 0.5.
        /// </summary>
        public static float minLookAtPtToEyeDist {
            get { return 0.0001f * AbstractGraphicWindow.VolumeScaleStatic / 0.01f;}
        }

        /// <summary>
        /// Set only while ProcessMouseEventQueue runs. Any event offered during that time,
        /// including one raised again by a handler, is dropped rather than queued.
        /// </summary>
        private bool enQueueMouseInfoDisabled = false;
        private Queue mouseEventQueue = new Queue();
        private void EnQueueMouseInfo(MouseEventInfo mi) {
            if (enQueueMouseInfoDisabled) {
                return;
            }
            mouseEventQueue.Enqueue(mi);
        }

        /// <summary>
        /// Handles at most one queued event per call, so several pending events need several calls.
        /// Down and up events stamp refMouseEventTime before their handler runs, and the stamp is
        /// cleared to null at the end. Move events run with no stamp.
        /// </summary>
        public void ProcessMouseEventQueue() {
            // Blocks queuing first, so a handler that feeds more input cannot add to the queue
            // while it is being drained.
            enQueueMouseInfoDisabled = true;
            if (mouseEventQueue.Count > 0)
            {
                if (mouseEventQueue.Count > 10)
                { // 2020712. The Queue was abandoned; the reason is not figure out yet. The guessing is that the Render routine uses DoEvents and DoEvents caused MouseMove routine skipped.
                    // abandon the accumulated mouse moves.
                    mouseEventQueue.Clear();
                }
                else
                {
                    MouseEventInfo tmi = (MouseEventInfo)mouseEventQueue.Dequeue();
                    // An event is checked as down first, then move, then up, and only the first
                    // flag that is set is handled.
                    if (tmi.down)
                    {
                        AbstractGraphicWindow.refMouseEventTime = new ReferenceFloat(DXUtil.Timer(DirectXTimer.GetAbsoluteTime));
                        OnMouseDown(tmi.sender, tmi.e);
                    }
                    else if(tmi.move)
                    {
                        OnMouseMove(tmi.sender, tmi.e);
                    }else if(tmi.up)
                    {
                        AbstractGraphicWindow.refMouseEventTime = new ReferenceFloat(DXUtil.Timer(DirectXTimer.GetAbsoluteTime));
                        OnMouseUp(tmi.sender, tmi.e);
                    }
                }
            }
            // The timestamp lives only for the handler call above, so code outside sees null.
            AbstractGraphicWindow.refMouseEventTime = null;
            enQueueMouseInfoDisabled = false;
        }

        AbstractGraphicWindow.PresentTarget presentTarget;
        private bool AdvanceLookAtPointOnZoomingInOrthographicView { get { return presentTarget.graphicWindow.AdvanceLookAtPointOnZoomingInOrthographicView; } }

        public CursorClerk(AbstractGraphicWindow graphicWindow, AbstractGraphicWindow.PresentTarget presentTarget) {
            this.presentTarget = presentTarget;
            // Works out the eye up vector from the eye point, the look-at point and the fixed up
            // vector before any navigation uses the camera.
            this.presentTarget.vEyeUp = GetEyeUpVector(presentTarget, this.presentTarget.vEyePt, this.presentTarget.vEyeLookAtPt, this.presentTarget.vEyeUp, this.presentTarget.vFixedEyeUp, this.presentTarget.vFixedEyeUp);
        }

        public bool mouseLeftInternal;
        public bool isMousDown;
        public float lastActiveTime;
        public bool active;
        /// <summary>
        /// True while userButton holds a control.
        /// </summary>
        public bool isMouseAcitveOnDifferentControl { get { return userButton != null; } }
        /// <summary>
        /// The graphic window is notified only when the flag changes from false to true. Setting
        /// true while it is already true does nothing, and setting false never notifies.
        /// </summary>
        public bool mouseLeft { get { return mouseLeftInternal; } set { if (value && !mouseLeftInternal){ presentTarget.graphicWindow.OnMouseLeftSelectedPresentedPresentTarget(); } mouseLeftInternal=value;}}
        public void UpateLastActiveTime() {lastActiveTime=DXUtil.Timer(DirectXTimer.GetAbsoluteTime);}
        public bool mouseOutsideControl = true;

        /// <summary>
        /// Zooming at the cursor is refused while a corner gadget has the capture or the mouse has
        /// left. Otherwise the window-wide setting decides.
        /// </summary>
        private bool ZoomAtCursor {
            get{
                // Deny 2D zooming while a view corner gadget has the capture.
                if (presentTarget.graphicWindow.IsViewCornerGadgetCaptured) {
                    return false;
                }
                if (mouseLeft) {
                    return false;
                }
                return presentTarget.graphicWindow.ZoomAtCursor;
            }
        }

        private ReferencePoint refCursorResetPt { 
            get {return presentTarget.graphicWindow.refCursorResetPt; }
        }

        #region mouse states
        // mouse states
        public System.Drawing.Point mouseBtnDownPoint;
        public System.Drawing.Point mouseBtnDownPointFixed;
        public System.Drawing.Point mouseLeftBtnPoint;
        public System.Drawing.Point mouseMiddleBtnPoint;
        public System.Drawing.Point mouseRightBtnPoint;

        public int xCurrent;
        public int yCurrent;
        public int xSaved;
        public int ySaved;
        public int xIncreament;
        public int yIncreament;
        
        private int xCurrentRMB;
        private int yCurrentRMB;
        private int xSavedRMB;
        private int ySavedRMB;

        private int mouseVoidMovX; //current - saved
        private int mouseVoidMovY;
        private int mouseRightBtnMovX; // current - saved
        private int mouseRightBtnMovY;

        public bool mouseLeftBtnDown;
        public bool mouseLeftBtnDown2;
        public bool mouseLeftBtnDown3;
        public int mouseLeftBtnDownPosX;
        public int mouseLeftBtnDownPosY;
        public bool mouseLeftBtnDragged;
        
        public bool mouseRightBtnDown;
        public bool mouseRightBtnDown2;
        public bool mouseRightBtnDown3;
        public int mouseRightBtnDownPosX;
        public int mouseRightBtnDownPosY;
        public bool mouseRightBtnDragged;
        public int mouseRightBtnUpPosX;
        public int mouseRightBtnUpPosY;

        public bool mouseMiddleBtnDown;
        public bool mouseMiddleBtnDown2;
        public bool mouseMiddleBtnDown3;
        public int mouseMiddleBtnDownPosX;
        public int mouseMiddleBtnDownPosY;
        public bool mouseMiddleBtnDragged;

        public bool mouseX1BtnDown;
        public bool mouseX1BtnDown2;
        public bool mouseX1BtnDown3;
        public bool mouseX1BtnDragged;

        public bool mouseX2BtnDown;
        public bool mouseX2BtnDown2;
        public bool mouseX2BtnDown3;
        public bool mouseX2BtnDragged;
        #endregion

        /// <summary>
        /// The X/YMoved values give the change since the last saved position. The Abs values give
        /// the change since a button went down: the shared down point, or the left, middle or right
        /// down position.
        /// </summary>
        public int XCurrent { get { return xCurrent; } }
        public int YCurrent { get { return yCurrent; } }
        public int XMoved { get { return xCurrent - xSaved; } }
        public int YMoved { get { return yCurrent - ySaved; } }
        public int XMovedAbs { get { return xCurrent - mouseBtnDownPoint.X; } }
        public int YMovedAbs { get { return yCurrent - mouseBtnDownPoint.Y; } }
        public int XMovedAbsLMB { get { return xCurrent - mouseLeftBtnDownPosX; } }
        public int YMovedAbsLMB { get { return yCurrent - mouseLeftBtnDownPosY; } }
        public int XMovedAbsMMB { get { return xCurrent - mouseMiddleBtnDownPosX; } }
        public int YMovedAbsMMB { get { return yCurrent - mouseMiddleBtnDownPosY; } }
        public int XMovedAbsRMB { get { return xCurrent - mouseRightBtnDownPosX; } }
        public int YMovedAbsRMB { get { return yCurrent - mouseRightBtnDownPosY; } }

        /// <summary>
        /// True if any one of the five buttons has been dragged. Checks run in order and stop at
        /// the first true flag.
        /// </summary>
        public bool mouseButtonDragged {
            get{if(this.mouseLeftBtnDragged)return true;
                if(this.mouseMiddleBtnDragged)return true;
                if(this.mouseRightBtnDragged)return true;
                if(this.mouseX1BtnDragged)return true;
                if(this.mouseX2BtnDragged)return true;
                return false;
            }
        }

        public bool IsAnyButtonDown {
            get{ return mouseLeftBtnDown || mouseMiddleBtnDown || mouseRightBtnDown || mouseX1BtnDown || mouseX2BtnDown; }
        }

        public bool IsAnyButtonDown2 {
            get{ return mouseLeftBtnDown2 || mouseMiddleBtnDown2 || mouseRightBtnDown2 || mouseX1BtnDown2 || mouseX2BtnDown2; }
        }

        public bool IsAnyButtonDown3 {
            get{ return mouseLeftBtnDown3 || mouseMiddleBtnDown3 || mouseRightBtnDown3 || mouseX1BtnDown3 || mouseX2BtnDown3; }
        }

        /// <summary>
        /// Gives the button only when exactly one of the five is down. No buttons, or two or more,
        /// give None. For example, left alone gives Left, but left plus right gives None.
        /// </summary>
        public System.Windows.Forms.MouseButtons TheOnlyDownButton {
            get{
                System.Windows.Forms.MouseButtons ret = System.Windows.Forms.MouseButtons.None;
                int count = 0;
                if(mouseLeftBtnDown){ ret = System.Windows.Forms.MouseButtons.Left; count++; }
                if(mouseMiddleBtnDown){ ret = System.Windows.Forms.MouseButtons.Middle; count++; }
                if(mouseRightBtnDown){ ret = System.Windows.Forms.MouseButtons.Right; count++; }
                if(mouseX1BtnDown){ ret = System.Windows.Forms.MouseButtons.XButton1; count++; }
                if(mouseX2BtnDown){ ret = System.Windows.Forms.MouseButtons.XButton2; count++; }
                return count == 1 ? ret : System.Windows.Forms.MouseButtons.None;
            }
        }

        /// <summary>
        /// Same one-button rule as TheOnlyDownButton, but it reads the third set of down flags.
        /// </summary>
        public System.Windows.Forms.MouseButtons TheOnlyDownButton3 {
            get{
                System.Windows.Forms.MouseButtons ret = System.Windows.Forms.MouseButtons.None;
                int count = 0;
                if(mouseLeftBtnDown3){ ret = System.Windows.Forms.MouseButtons.Left; count++; }
                if(mouseMiddleBtnDown3){ ret = System.Windows.Forms.MouseButtons.Middle; count++; }
                if(mouseRightBtnDown3){ ret = System.Windows.Forms.MouseButtons.Right; count++; }
                if(mouseX1BtnDown3){ ret = System.Windows.Forms.MouseButtons.XButton1; count++; }
                if(mouseX2BtnDown3){ ret = System.Windows.Forms.MouseButtons.XButton2; count++; }
                return count == 1 ? ret : System.Windows.Forms.MouseButtons.None;
            }
        }

        /// <summary>
        /// True when two or more of the five down flags are set, for example left and middle
        /// together.
        /// </summary>
        public bool IsMultipleMouseDown {
            get{
                int count = 0;
                if(mouseLeftBtnDown)count++;
                if(mouseMiddleBtnDown)count++;
                if(mouseRightBtnDown)count++;
                if(mouseX1BtnDown)count++;
                if(mouseX2BtnDown)count++;
                return count > 1;
            }
        }

        ReferencePoint restoredMosetPoint;

        public bool canAdjustView;
        public bool adjustViewDisabledOnViewSnap;
        public ReferencePoint refViewSnapPt;

        SlimDX.Vector3 targetLookAtPt;
        bool viewRotationReversed;

        public bool inDirectionalOrthographicView;
        public bool viewRotationDisabled;
        /// <summary>
        /// Rotation is blocked either by the explicit flag or by the directional orthographic lock.
        /// The lock never applies to a 2D pan-zoom target.
        /// </summary>
        public bool ViewRotationDisabled { 
            get {
                if (viewRotationDisabled) {
                    return true;
                }
                if (ViewRotationDisabledOnDirectionalOrthgraphicView && (!presentTarget.Is2DPanZoom)) {
                    return true;
                }
                return false;
            } 
        }
        public bool ViewRotationDisabledOnDirectionalOrthgraphicView { // 20111221
            get {
                // Requires the global lock and either a flagged directional view or an
                // orthographic non-free view; a view that Snap View set is free of it while the
                // preference ignores the lock there.
                bool ret = AbstractGraphicWindow.DirectionalOrthgraphicViewRotationLocked && ( inDirectionalOrthographicView || (presentTarget.orthographicView && (presentTarget.viewType != ViewType.Custom)))
                    && !(AbstractGraphicWindow.IngoreDirectionalOrthgraphicViewRotationLockedInSnapView && viewSetBySnapView);
                return ret;
            } 
        }
        /// <summary>The view was last set by Snap View.</summary>
        public bool viewSetBySnapView;
        public bool rotationPivotOutOfSight;

        #region left and right mouse double clicking manipulation
        // right mouse double clicking function for fast adjust 
        float mouseRightButtonDownTimeSave;
        public bool mouseRightBtnDoubleClicked;
        public bool renderTargetGotFocusOnMouseDown;

        bool mouseEnterInitializedInternal;
        public bool mouseEnterInitialized2;

        int mouseMoveTotalX;// added on 2019/8/23 to set the mouse position back when mouse moves on a window too fast.
        int mouseMoveTotalY;
        bool isPerformingDummyMouseUp;

        public ReferencePoint refLastCursorPt;
        System.Drawing.Point refMovPt; 
        
        public static float MouseMoveBlockTime = 0.0f;
        #endregion
      
        #region cursor clerk
        public System.Windows.Forms.Control userButton;
        public System.Windows.Forms.Control navigationButton;
        public ViewNavigateType navigationButtonViewNavigateType;

        private int wheelZoomDeltaInCue;
        public float lastWheelZoomTime;
        #endregion

        #region event handlers
        /// <summary>
        /// Respond to mouse wheel when the mouse wheel effects zooming.
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="scale"></param>
        public void WindowZoomView2D(SlimDX.Vector2 pt, float scale) {
            if (presentTarget.Is2DPanZoom) {
                ZoomView(0, true, false, new ReferenceVector2(pt), new ReferenceFloat(scale));
                PanView(new ReferenceVector2(pt)); 
            }
            
        }

        /// <summary>
        /// Keeps cursor-driven zooming separate from the point-and-scale form by passing null for
        /// both the focus point and the scale.
        /// </summary>
        private void ZoomView(float cursorMovement, bool canChangeLookAtPt, bool fromWMB) {
            ZoomView(cursorMovement, canChangeLookAtPt, fromWMB, (ReferenceVector2)null, (ReferenceFloat)null);
        }
        #endregion

        public bool lookAtPointAdjustableAtZooming = true;
        /// <summary>
        /// Saves a snapshot into mouseInfo, replacing any earlier one. Only positions and deltas
        /// are kept; the button-down flags and mouseBtnDownPointFixed are not saved.
        /// </summary>
        public void SaveCurrentMouseInfo(int mouseX, int mouseY) {
            mouseInfo = new MouseInfo();

            mouseInfo.mouseX = mouseX;
            mouseInfo.mouseY = mouseY;
            mouseInfo.mouseBtnDownPoint = mouseBtnDownPoint;
            mouseInfo.mouseLeftBtnPoint = mouseLeftBtnPoint;
            mouseInfo.mouseMiddleBtnPoint = mouseMiddleBtnPoint;
            mouseInfo.mouseRightBtnPoint = mouseRightBtnPoint;

            mouseInfo.xCurrent = xCurrent;
            mouseInfo.yCurrent = yCurrent;
            mouseInfo.xSaved = xSaved;
            mouseInfo.ySaved = ySaved;
            mouseInfo.xCurrentRMB = xCurrentRMB;
            mouseInfo.yCurrentRMB = yCurrentRMB;
            mouseInfo.xSavedRMB = xSavedRMB;
            mouseInfo.ySavedRMB = ySavedRMB;

            mouseInfo.mouseVoidMovX = mouseVoidMovX;
            mouseInfo.mouseVoidMovY = mouseVoidMovY;
            mouseInfo.mouseRightBtnMovX = mouseRightBtnMovX;
            mouseInfo.mouseRightBtnMovY = mouseRightBtnMovY;

            mouseInfo.mouseLeftBtnDownPosX = mouseLeftBtnDownPosX;
            mouseInfo.mouseLeftBtnDownPosY = mouseLeftBtnDownPosY;
            mouseInfo.mouseRightBtnDownPosX = mouseRightBtnDownPosX;
            mouseInfo.mouseRightBtnDownPosY = mouseRightBtnDownPosY;
            mouseInfo.mouseMiddleBtnDownPosX = mouseMiddleBtnDownPosX;
            mouseInfo.mouseMiddleBtnDownPosY = mouseMiddleBtnDownPosY;
        }

        MouseInfo mouseInfo;

        /// <summary>
        /// Restores the snapshot at most once, because mouseInfo is cleared either way. A call with
        /// no snapshot only clears it. The saved mouse position is kept in restoredMosetPoint
        /// rather than written into xCurrent.
        /// </summary>
        public void RestoreMouseInfo() {
            if (mouseInfo != null) {
                restoredMosetPoint = new ReferencePoint(mouseInfo.mouseX, mouseInfo.mouseY);

                mouseBtnDownPoint = mouseInfo.mouseBtnDownPoint;
                mouseLeftBtnPoint = mouseInfo.mouseLeftBtnPoint;
                mouseMiddleBtnPoint = mouseInfo.mouseMiddleBtnPoint;
                mouseRightBtnPoint = mouseInfo.mouseRightBtnPoint;

                xCurrent = mouseInfo.xCurrent;
                yCurrent = mouseInfo.yCurrent;
                xSaved = mouseInfo.xSaved;
                ySaved = mouseInfo.ySaved;
                xCurrentRMB = mouseInfo.xCurrentRMB;
                yCurrentRMB = mouseInfo.yCurrentRMB;
                xSavedRMB = mouseInfo.xSavedRMB;
                ySavedRMB = mouseInfo.ySavedRMB;

                mouseVoidMovX = mouseInfo.mouseVoidMovX;
                mouseVoidMovY = mouseInfo.mouseVoidMovY;
                mouseRightBtnMovX = mouseInfo.mouseRightBtnMovX;
                mouseRightBtnMovY = mouseInfo.mouseRightBtnMovY;

                mouseLeftBtnDownPosX = mouseInfo.mouseLeftBtnDownPosX;
                mouseLeftBtnDownPosY = mouseInfo.mouseLeftBtnDownPosY;
                mouseRightBtnDownPosX = mouseInfo.mouseRightBtnDownPosX;
                mouseRightBtnDownPosY = mouseInfo.mouseRightBtnDownPosY;
                mouseMiddleBtnDownPosX = mouseInfo.mouseMiddleBtnDownPosX;
                mouseMiddleBtnDownPosY = mouseInfo.mouseMiddleBtnDownPosY;
            }
            mouseInfo = null;
        }

        /// <summary>
        /// Moves the stored left, middle and right points and the current and saved positions by
        /// (difX, difY), then tells the graphic window. mouseBtnDownPoint and the per-button down
        /// positions are left as they are. If the two points are equal, nothing changes and nothing
        /// is passed on.
        /// </summary>
        public void OffsetMousePoint(System.Drawing.Point ptOld, System.Drawing.Point ptNew, int difX, int difY) {
            if(ptOld!=ptNew){
                mouseLeftBtnPoint = new System.Drawing.Point(mouseLeftBtnPoint.X + difX, mouseLeftBtnPoint.Y + difY);
                mouseMiddleBtnPoint = new System.Drawing.Point(mouseMiddleBtnPoint.X + difX, mouseMiddleBtnPoint.Y + difY);
                mouseRightBtnPoint = new System.Drawing.Point(mouseRightBtnPoint.X + difX, mouseRightBtnPoint.Y + difY);
                xCurrent += difX;
                yCurrent += difY;
                xSaved += difX;
                ySaved += difY;
                xCurrentRMB += difX;
                yCurrentRMB += difY;
                xSavedRMB += difX;
                ySavedRMB += difY;

                presentTarget.graphicWindow.OffsetMousePoint(ptOld, ptNew, difX, difY);
            }
        }

        public System.Drawing.Point GetMouseSavedPt() {
            return new System.Drawing.Point(xSaved, ySaved);
        }

        /// <summary>
        /// Returns the increment fields as stored, in pixels, without converting them.
        /// </summary>
        public SlimDX.Vector2 GetCursorMovedScreenVector() {
            return new SlimDX.Vector2((float)xIncreament, (float)yIncreament);
        }

        /// <summary>
        /// Each point is unprojected at normalized depth 0, so the result is the cursor's movement
        /// on the near plane in world units, not at the depth of any object.
        /// </summary>
        public SlimDX.Vector3 GetCursorMovedWorldVector()  {
            return GetCursorPtInWorldSpace(xCurrent, yCurrent) - GetCursorPtInWorldSpace(xSaved, ySaved);
        }

        public SlimDX.Vector3 GetCursorMovedWorldVector_FromMouseDownPoint() {
            return GetCursorPtInWorldSpace(xCurrent, yCurrent) - GetCursorPtInWorldSpace(mouseBtnDownPoint.X, mouseBtnDownPoint.Y);
        }

        public SlimDX.Vector3 GetCursorMovedWorldVectorRMB() {
            return GetCursorPtInWorldSpace(xCurrent, yCurrent) - GetCursorPtInWorldSpace(xSaved, ySaved);
        }

        /// <summary>
        /// Converts a world length to pixels. The screen vector (sin 45°, sin 45°) is one pixel
        /// long, so vtmp's length is the world size of one pixel at the near plane. Orthographic
        /// views simply divide by it. Perspective views also scale by near-plane distance over the
        /// point's depth. For example, size 2, 0.01 world units per pixel, near plane 1 and depth
        /// 10 give 2*1/(0.01*10) = 20 pixels.
        /// </summary>
        public float GetScrSizeFromWorldSize(SlimDX.Vector3 vPos, float size) {
            float effectiveArtBoardHeight;
            if (presentTarget.orthographicView) {
                SlimDX.Vector3 vtmp = TransformScreenNormalVectorIntoWoldSpaceNormalVector(new SlimDX.Vector2(1 * (float)System.Math.Sin(Math.PI / 4), 1 * (float)System.Math.Sin(Math.PI / 4)));
                effectiveArtBoardHeight = vtmp.Length();
                return size / effectiveArtBoardHeight;
            } else {
                float l_f = this.GetScreenCenterPtToEyeLength();
                float ll_f = this.GetWorldPtToEyeScreenDistance(vPos);
                SlimDX.Vector3 vtmp = TransformScreenNormalVectorIntoWoldSpaceNormalVector(new SlimDX.Vector2(1 * (float)System.Math.Sin(Math.PI / 4), 1 * (float)System.Math.Sin(Math.PI / 4)));
                float llll_f = vtmp.Length();
                effectiveArtBoardHeight = size * l_f / (llll_f * ll_f);
                return effectiveArtBoardHeight;
            }
        }

        /// <summary>
        /// Finds the point on the cursor ray that lies at refPt's depth. In orthographic views,
        /// refPt is projected straight onto the ray. In perspective views, the distance t along the
        /// ray is chosen so the point has the same distance along the eye axis as refPt: t =
        /// dot(refPt - rayPt, eyeDir) / dot(rayDir, eyeDir).
        /// </summary>
        public SlimDX.Vector3 GetDepthPointFromScreenPoint(float screenX, float screenY, SlimDX.Vector3 refPt) { 
            SlimDX.Vector3 projectPt;
            SlimDX.Vector3 projectDir;
            GetCursorPtAndDirInWorldSpace(screenX, screenY, out projectPt, out projectDir);
            SlimDX.Vector3 v = projectPt;
            if (presentTarget.orthographicView) {
                v = v + SlimDX.Vector3.Dot((refPt - projectPt), projectDir) * projectDir;
            } else {
                // projection by z
                SlimDX.Vector3 vEyeNormal = My3DUtil.NormalizeVector3(presentTarget.vEyeLookAtPt - presentTarget.vEyePt);

                // projection by z far from eye
                float zToEyeProj = SlimDX.Vector3.Dot((refPt - projectPt), vEyeNormal) / (projectDir.X * vEyeNormal.X + projectDir.Y * vEyeNormal.Y + projectDir.Z * vEyeNormal.Z);
                v = v + zToEyeProj * projectDir;
            }
            return v;
        }

        public void GetCursorPtAndDirInWorldSpace(float screenX, float screenY, out SlimDX.Vector3 projectPt, out SlimDX.Vector3 projectDir) {
            GetCursorPtAndDirInWorldSpace(screenX, screenY, out projectPt, out projectDir, false);
        }

        /// <summary>
        /// Builds a pick ray. The pixel becomes normalized device coordinates: width 800 and
        /// screenX 600 give (1200-800)/800 = 0.5, and Y is flipped so the top row is +1. That point
        /// at depth 0 is unprojected into view space. Orthographic rays point along view +Z.
        /// Perspective rays run from the view-space origin through the point. Both are then taken
        /// to world space. TransformNormal drops the translation, so the direction only turns and
        /// is then normalized.
        /// </summary>
        public void GetCursorPtAndDirInWorldSpace(float screenX, float screenY, out SlimDX.Vector3 projectPt, out SlimDX.Vector3 projectDir, bool useMatProjOriginal) {
            float vx = (2.0f * screenX - presentTarget.backBufferWidth) / presentTarget.backBufferWidth;
            float vy = -(2.0f * screenY - presentTarget.backBufferHeight) / presentTarget.backBufferHeight;
            SlimDX.Vector3 p = new SlimDX.Vector3(vx, vy, 0);
            projectPt = SlimDX.Vector3.TransformCoordinate(p, SlimDX.Matrix.Invert(useMatProjOriginal ? presentTarget.matProjOriginal : presentTarget.matProj));
            if (presentTarget.orthographicView) {
                projectDir = new SlimDX.Vector3(0, 0, 1.0f);
            } else {
                projectDir = projectPt;
            }
            SlimDX.Matrix mi = SlimDX.Matrix.Invert(presentTarget.matView);
            projectPt = SlimDX.Vector3.TransformCoordinate(projectPt, mi);
            projectDir = SlimDX.Vector3.TransformNormal(projectDir, mi);
            projectDir.Normalize();
        }

        public void GetCursorPtAndDirInWorldSpace(out SlimDX.Vector3 projectPt, out SlimDX.Vector3 projectDir) {
            GetCursorPtAndDirInWorldSpace((float)xCurrent, (float)yCurrent, out projectPt, out projectDir);
        }

        /// <summary>
        /// Unprojects with the inverse of view times projection in one step, which gives the
        /// cursor's world point on the near plane. No ray direction is produced.
        /// </summary>
        public SlimDX.Vector3 GetCursorPtInWorldSpace(float screenX, float screenY) {
            float vx = (2.0f * screenX - presentTarget.backBufferWidth) / presentTarget.backBufferWidth;
            float vy = -(2.0f * screenY - presentTarget.backBufferHeight) / presentTarget.backBufferHeight;
            SlimDX.Vector3 p = new SlimDX.Vector3(vx, vy, 0);
            SlimDX.Matrix m = SlimDX.Matrix.Invert(presentTarget.matView * presentTarget.matProj);
            return SlimDX.Vector3.TransformCoordinate(p, m);
        }

        /// <summary>
        /// Runs the unprojection backwards: normalized X 0.5 with width 800 gives (0.5+1)*800/2 =
        /// 600. The reference width and height are used when refBackBufferWidth is set; otherwise
        /// the plain back-buffer size is used. A coordinate that is not finite or lies beyond ±1e6
        /// comes back as -1000.
        /// </summary>
        public SlimDX.Vector2 GetScreenPtFromWorldSpacePt(SlimDX.Vector3 worldPt) {
            if (presentTarget.refBackBufferWidth != null) {
                worldPt = SlimDX.Vector3.TransformCoordinate(worldPt, presentTarget.matView * presentTarget.matProj);
                float x = (worldPt.X + 1) * presentTarget.refBackBufferWidth.i / 2f;
                float y = (-worldPt.Y + 1) * presentTarget.refBackBufferHeight.i / 2f;
                if (float.IsInfinity(x) || float.IsNaN(x) || x > 1e+006 || x < -1e+006) {
                    x = -1000;
                    worldPt.Z = -1000;
                }
                if (float.IsInfinity(y) || float.IsNaN(y) || y > 1e+006 || y < -1e+006) {
                    y = -1000;
                    worldPt.Z = -1000;
                }
                return new SlimDX.Vector2(x, y);
            }

            worldPt = SlimDX.Vector3.TransformCoordinate(worldPt, presentTarget.matView * presentTarget.matProj);
            float fx = (worldPt.X + 1) * presentTarget.backBufferWidth / 2f;
            float fy = (-worldPt.Y + 1) * presentTarget.backBufferHeight / 2f;
            if (float.IsInfinity(fx) || float.IsNaN(fx) || fx > 1e+006 || fx < -1e+006) {
                fx = -1000;
                worldPt.Z = -1000;
            }
            if (float.IsInfinity(fy) || float.IsNaN(fy) || fy > 1e+006 || fy < -1e+006) {
                fy = -1000;
                worldPt.Z = -1000;
            }
            return new SlimDX.Vector2(fx, fy);
        }

        /// <summary>
        /// Same projection as GetScreenPtFromWorldSpacePt, but it always uses the plain back-buffer
        /// size and also returns depth. An out-of-range X or Y, or a depth that is not finite, sets
        /// depth to -1000, which puts the point outside the 0 to 1 range that callers test.
        /// </summary>
        public SlimDX.Vector3 GetScreenPtWithZFromWorldSpacePt(SlimDX.Vector3 worldPt) {
            worldPt = SlimDX.Vector3.TransformCoordinate(worldPt, presentTarget.matView * presentTarget.matProj);
            float x = (worldPt.X + 1) * presentTarget.backBufferWidth / 2f;
            float y = (-worldPt.Y + 1) * presentTarget.backBufferHeight / 2f;
            if (float.IsInfinity(x) || float.IsNaN(x) || x > 1e+006 || x < -1e+006) {
                x = -1000;
                worldPt.Z = -1000;
            }
            if (float.IsInfinity(y) || float.IsNaN(y) || y > 1e+006 || y < -1e+006) {
                y = -1000;
                worldPt.Z = -1000;
            }
            if (float.IsInfinity(worldPt.Z) || float.IsNaN(worldPt.Z)) {
                worldPt.Z = -1000;
            }
            return new SlimDX.Vector3(x, y, worldPt.Z);
        }

        /// <summary>
        /// Gives a screen point only for depths strictly between 0 and 1. Points on or beyond a
        /// clipping plane, and any value set to -1000 above, give null.
        /// </summary>
        public ReferenceVector2 GetScreenPointByWorldSpacePt(SlimDX.Vector3 vPos) {
            SlimDX.Vector3 screenPt3 = GetScreenPtWithZFromWorldSpacePt(vPos);
            if ((screenPt3.Z> 0) && (screenPt3.Z < 1)) {
                return new ReferenceVector2(screenPt3.X, screenPt3.Y);
            }
            return null;
        }

        public bool IsWorldPointBetweenClippingPlane(SlimDX.Vector3 worldPt) {
            worldPt = SlimDX.Vector3.TransformCoordinate(worldPt, presentTarget.matView * presentTarget.matProj);
            return ((worldPt.Z > 0) && (worldPt.Z < 1));
        }
       
        /// <summary>
        /// Checks all three projected axes with strict bounds, so a point exactly on the screen
        /// edge or on a clipping plane counts as outside.
        /// </summary>
        public bool IsWorldPointInsideViewCone(SlimDX.Vector3 worldPt) {
            worldPt = SlimDX.Vector3.TransformCoordinate(worldPt, presentTarget.matView * presentTarget.matProj);
            return ((worldPt.X>-1) && (worldPt.X<1) && (worldPt.Y<1) && (worldPt.Y>-1) && (worldPt.Z > 0) && (worldPt.Z < 1));
        }

        /// <summary>
        /// The modifiers scale each axis of the pixel movement. For example, -1 reverses an axis
        /// and 0 removes it. The movement is then turned into a world vector with no position.
        /// </summary>
        public SlimDX.Vector3 GetCursorMovedVectorInWorldSpace(float horizontalModifier, float verticalModifier) {
            SlimDX.Vector2 scrMovedVt = new SlimDX.Vector2(horizontalModifier * (xCurrent - xSaved), verticalModifier * (yCurrent - ySaved));
            SlimDX.Vector3 wldMovedVt = TransformScreenNormalVectorIntoWoldSpaceNormalVector(scrMovedVt);
            return wldMovedVt;
        }

        /// <summary>
        /// Converts a pixel vector to normalized units by dividing by half the buffer size, so 400
        /// pixels across an 800-wide buffer is 1.0, and flips Y. Both it and the origin are
        /// unprojected through a view built from the eye offset and the zero vector. Their
        /// difference is a direction and length with no position.
        /// </summary>
        public SlimDX.Vector3 TransformScreenNormalVectorIntoWoldSpaceNormalVector(SlimDX.Vector2 screenVector) {
            SlimDX.Vector3 v1 = new SlimDX.Vector3(screenVector.X / (presentTarget.backBufferWidth / 2f), -(screenVector.Y / (presentTarget.backBufferHeight / 2f)), 0);
            SlimDX.Vector3 v2 = new SlimDX.Vector3(0, 0, 0);
            SlimDX.Matrix m = SlimDX.Matrix.Invert(presentTarget.ComputeViewMatrix(presentTarget.vEyePt - presentTarget.vEyeLookAtPt, Vector3.Zero, presentTarget.vEyeUp) * presentTarget.matProj);
            SlimDX.Vector3 v3 = SlimDX.Vector3.TransformCoordinate(v1, m);
            v2 = SlimDX.Vector3.TransformCoordinate(v2, m);
            return v3 - v2;
        }

        #region Modification here

        /// <summary>
        /// Measures the cursor's movement since the saved position in normalized device units, so
        /// dragging across the full width gives 2. LeftZoomOut and UpZoomOut decide each axis's
        /// sign. The larger axis wins, and a tie goes to Y. For example, width 800 with x moving
        /// from 400 to 500 gives 0.25, which becomes -0.25 when LeftZoomOut is false.
        /// </summary>
        private float GetCursorScreenZoomLength() {

            float cx = (2.0f * xCurrent - presentTarget.backBufferWidth) / presentTarget.backBufferWidth;
            float cy = -(2.0f * yCurrent - presentTarget.backBufferHeight) / presentTarget.backBufferHeight;
            SlimDX.Vector3 pos = new SlimDX.Vector3(cx, cy, 0);

            float cxSave = (2.0f * xSaved - presentTarget.backBufferWidth) / presentTarget.backBufferWidth;
            float cySave = -(2.0f * ySaved - presentTarget.backBufferHeight) / presentTarget.backBufferHeight;
            SlimDX.Vector3 pointSave = new SlimDX.Vector3(cxSave, cySave, 0);

            SlimDX.Vector3 movedVt = pos - pointSave;

            if (!AbstractGraphicWindow.LeftZoomOut) {
                movedVt.X= -movedVt.X;
            }

            if (AbstractGraphicWindow.UpZoomOut) {
                movedVt.Y = -movedVt.Y;
            }

            if (Math.Abs(movedVt.X) > Math.Abs(movedVt.Y)) {
                return movedVt.X;
            } else {
                return movedVt.Y;
            }
      }
        #endregion

        #region for scatter properties
        public ReferenceVector3 GetViewportPlaneSnapPoint(ReferenceVector3 refPlanePt) {
            return GetViewportPlaneSnapPoint((float)xCurrent, (float)yCurrent, refPlanePt);
        }

        /// <summary>
        /// Intersects the cursor ray with a plane at right angles to the view direction. The plane
        /// passes through refPlanePt, or through the look-at point when that is null. Returns null
        /// when the line-plane helper reports no intersection.
        /// </summary>
        public ReferenceVector3 GetViewportPlaneSnapPoint(float x, float y, ReferenceVector3 refPlanePt) {
            ReferenceVector3 refRet = null;
            AbstractGraphicWindow.PresentTarget pt = presentTarget;
            SlimDX.Vector3 planePt = pt.vEyeLookAtPt;
            if (refPlanePt != null) {
                planePt = refPlanePt.v;
            } 

            SlimDX.Vector3 planeNormal = My3DUtil.NormalizeVector3(pt.vEyeLookAtPt - pt.vEyePt);
            SlimDX.Vector3 rayOrigin;
            SlimDX.Vector3 rayDirection;
            pt.cursorClerk.GetCursorPtAndDirInWorldSpace(x, y, out rayOrigin, out rayDirection);
            SlimDX.Vector3 cross;
            bool intersect, parallel;
            My3DUtil.GetLineAndPlaneIntersetPoint(rayOrigin, rayDirection, planePt, planeNormal, out cross, out intersect, out parallel);
            if (intersect) {
                refRet = new ReferenceVector3(cross);
            }
            return refRet;
        }

        /// <summary>
        /// Uses the near view plane position as the eye distance of the screen center.
        /// GetScrSizeFromWorldSize relies on this.
        /// </summary>
        public float GetScreenCenterPtToEyeLength() {
            return presentTarget.nearViewPlanePos;
        }

        /// <summary>
        /// 屏幕上某点到观察者的距离
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public float GetWorldPtToEyeScreenDistance(SlimDX.Vector3 pt) {
            // Only the view-space Z counts, so the value is depth along the view axis, not
            // straight-line distance. Abs makes it positive whichever way that axis faces.
            pt = SlimDX.Vector3.TransformCoordinate(pt, presentTarget.matView);
            return System.Math.Abs(pt.Z);
        }
        #endregion

        #region properties
        /// <summary>
        /// Switches to world +Y only when the world-up option is on, either for the window or for
        /// this viewport, and trackball rotation is off and the directional view matrix is not the
        /// default one. In every other case the target's fixed up vector is used.
        /// </summary>
        private SlimDX.Vector3 vFixedEyeUpUsed { get{
                SlimDX.Vector3 v=presentTarget.vFixedEyeUp;
                if(presentTarget.graphicWindow.UseWorldUpAxisInViewportRotation || presentTarget.UseWorldUpAxisInViewportRotation_IndividualViewport){
                    if(!IsTrackBallStyleRotation && !AbstractGraphicWindow.PresentTarget.IsDefaultDirectionalViewDefinitionMatrix){
                        v=new SlimDX.Vector3(0,1,0);
                    }
                }
                return v;}
        }

        /// <summary>
        /// Navigation speed factor: fineTransformNavigateSpeed while fine navigation is on,
        /// otherwise 1, so speed is unchanged.
        /// </summary>
        private float gameModeSpeed { get {
                if (AbstractGraphicWindow.IsFineNavigationFlagOn) {
                    return AbstractGraphicWindow.fineTransformNavigateSpeed; 
                }
                return 1;
            }
        }
        #endregion
    }
#endregion
    }
}
