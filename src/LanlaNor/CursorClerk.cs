/*
 * Turns WinForms mouse events on a render target into button-state flags, cursor bookkeeping and
 * view navigation (pan, zoom, rotate, spin), and forwards each event to the owning graphic window.
 * OnMouseDown records press points, picks the navigation type and sets the down flags. OnMouseMove
 * then derives per-move increments from xCurrent/xSaved, drives the view or an orthographic
 * camera, and warps the cursor back inside a band when a button or the render target holds
 * capture. OnMousLeave and button-less moves call OnMouseUp for buttons still marked down. Wheel
 * input is scaled, placed in wheelZoomDeltaInCue and consumed by ZoomeViewFromCue.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using Device = SlimDX.Direct3D9.Device;
using Font = SlimDX.Direct3D9.Font;
using Timer = System.Windows.Forms.Timer;

namespace LanlaNor
{
	public partial class AbstractGraphicWindow
	{
		public partial class CursorClerk
		{
          /// <summary>
          /// Handles a button press on the render target or a related control. A second press of a
          /// button already marked down is queued through EnQueueMouseInfo and handled no further.
          /// Otherwise it stores the press points and sets the three sets of down flags. On the
          /// selected target it also prepares zoom-at-point data, detects right-button double
          /// clicks and forwards the press to the graphic window.
          /// </summary>
          public virtual void OnMouseDown(object sender, MouseEventArgs e)
          {
             // Each of these five checks catches a press for a button whose first down flag is
             // still set; the event is queued instead of being processed twice.
             if(e.Button == MouseButtons.Left && mouseLeftBtnDown)
             {
                EnQueueMouseInfo(new MouseEventInfo(sender, true, false, false, e));
                return;
             }
             if(e.Button == MouseButtons.Middle && mouseMiddleBtnDown)
             {
                EnQueueMouseInfo(new MouseEventInfo(sender, true, false, false, e));
                return;
             }
             if(e.Button == MouseButtons.Right && mouseRightBtnDown)
             {
                EnQueueMouseInfo(new MouseEventInfo(sender, true, false, false, e));
                return;
             }
             if(e.Button == MouseButtons.XButton1 && mouseX1BtnDown)
             {
                EnQueueMouseInfo(new MouseEventInfo(sender, true, false, false, e));
                return;
             }
             if(e.Button == MouseButtons.XButton2 && mouseX2BtnDown)
             {
                EnQueueMouseInfo(new MouseEventInfo(sender, true, false, false, e));
                return;
             }
             // Processes pending window messages before the press is handled.
             Application.DoEvents();
             // A press on the render target itself clears any navigation or user button remembered
             // from an earlier interaction.
             if(sender == presentTarget.renderTarget)
             {
               navigationButton = null;
               userButton = null;
             }
             UpateLastActiveTime();
             if(presentTarget.graphicWindow.messageBoxShowing)
                return;
			 	 
			 // mouseBtnDownPoint and mouseBtnDownPointFixed both start at the press point.
			 // OnMouseMove later uses the fixed copy as the spot to hold the cursor at while the
			 // view corner gadget is captured.
			 this.mouseBtnDownPointFixed = this.mouseBtnDownPoint = new Point(e.X, e.Y);
			 if(e.Button == MouseButtons.Left)
				this.mouseLeftBtnPoint = new Point(e.X, e.Y);
			 else if(e.Button == MouseButtons.Middle)
				this.mouseMiddleBtnPoint = new Point(e.X, e.Y);
			 else if(e.Button == MouseButtons.Right)
				this.mouseRightBtnPoint = new Point(e.X, e.Y);
             mouseOutsideControl = false;
             if(presentTarget.graphicWindow.terminated)
                return;
             presentTarget.renderTarget.Focus();
             // Records whether this press moved focus here: either this target was not the
             // selected one or the base form was not the foreground window.
             renderTargetGotFocusOnMouseDown = presentTarget != presentTarget.graphicWindow.selectedPresentTarget || !presentTarget.graphicWindow.baseForm.isForeWindow;
             if(presentTarget != presentTarget.graphicWindow.selectedPresentTarget)
                presentTarget.graphicWindow.SelectedPresentTarget = presentTarget;
             // Movement since the last right press is counted in mouseVoidMovX/Y (button-less
             // moves) and mouseRightBtnMovX/Y (right drags). Two or more pixels on any of these
             // counts as movement, and movement blocks the double-click test below. Example:
             // mouseRightBtnMovX = -3 gives |-3| >= 2, so no double click is reported.
             bool reversedViewRotationPermission = Math.Abs(mouseVoidMovX) >= 2 || Math.Abs(mouseVoidMovY) >= 2 || Math.Abs(mouseRightBtnMovX) >= 2 || Math.Abs(mouseRightBtnMovY) >= 2;
             // Sets the first and second down flags for the pressed button and stores its press
             // position. These positions are the reference for the drag tests in OnMouseMove.
             if(e.Button == MouseButtons.Left)
             {
                 mouseLeftBtnDown = true;
                 mouseLeftBtnDown2 = true;
                 mouseLeftBtnDownPosX = e.X;
                 mouseLeftBtnDownPosY = e.Y;
             }
             else if(e.Button == MouseButtons.Right)
             {
                 mouseRightBtnDown = true;
                 mouseRightBtnDown2 = true;
                 mouseRightBtnDownPosX = e.X;
                 mouseRightBtnDownPosY = e.Y;
                 // Right-drag movement is counted again from zero for each right press.
                 mouseRightBtnMovX = mouseRightBtnMovY = 0;
             }
             else if(e.Button == MouseButtons.Middle)
             {
                 mouseMiddleBtnDown = true;
                 mouseMiddleBtnDown2 = true;
                 mouseMiddleBtnDownPosX = e.X;
                 mouseMiddleBtnDownPosY = e.Y;
             }
             else if(e.Button == MouseButtons.XButton1)
             {
                 mouseX1BtnDown = true;
                 mouseX1BtnDown2 = true;
             }
             else if(e.Button == MouseButtons.XButton2)
             {
                 mouseX2BtnDown = true;
                 mouseX2BtnDown2 = true;
             }
             // Check if the mouse makes the view upside
             if(IsTrackBallStyleRotation)
                viewRotationReversed = false;
             else
             {
                // (0, -1) points up on screen because screen Y grows downward. If that direction,
                // mapped into world space, points against the eye-up vector, the view is upside
                // down and rotation input is reversed.
                Vector3 v = TransformScreenNormalVectorIntoWoldSpaceNormalVector(new Vector2(0f, -1f));
                viewRotationReversed = Vector3.Dot(v, vFixedEyeUpUsed) < 0f ? true : false;
             }
             // Turn on mouse manipulator control
             isMousDown = true;
             // Current and saved positions both start at the press point and the increments are
             // zeroed, so the first move's increment is measured from the press.
             xCurrent = e.X;
             yCurrent = e.Y;
             xSaved = e.X;
             ySaved = e.Y;
             xIncreament = yIncreament = 0;
             if(e.Button == MouseButtons.Right)
             {
                 // The right-button copies of the current and saved positions are reset only for a
                 // right press.
                 xCurrentRMB = e.X;
                 yCurrentRMB = e.Y;
                 xSavedRMB = e.X;
                 ySavedRMB = e.Y;
             }
             if(presentTarget == presentTarget.graphicWindow.selectedPresentTarget)
             {
                 // Zoom-at-point data and forwarding to the graphic window happen only for the
                 // selected target. Pressing on another target first made it selected a few lines
                 // above.
                 ComputeZoomAtPointInfo();
                 if(e.Button == MouseButtons.Right)
                 {
                     // A right press less than 0.3 DXUtil.Timer units after the previous right
                     // press counts as a double click, unless the movement test above was met. The
                     // timestamp is stored on every right press, double click or not.
                     if(DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - mouseRightButtonDownTimeSave < 0.3f && !reversedViewRotationPermission)
                         mouseRightBtnDoubleClicked = true;
                     mouseRightButtonDownTimeSave = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                 }
                 presentTarget.graphicWindow.OnMouseDown(sender, e);
                 // canAdjustView is only read here, so whether the press makes navigation active
                 // depends on its value at this moment.
                 if(canAdjustView)
                 {
                     active = true;
                 }
             }
             // In simple-type windows the button chooses the navigation mode. Middle pans. Right
             // zooms, and left rotates. When the other of those two buttons is already held,
             // LMBRMBPanView turns either into a pan.
             if(presentTarget.graphicWindow.isSimplyTypeGraphicWindow)
             {
                 if(e.Button == MouseButtons.Middle)
                     presentTarget.viewNavigateType = ViewNavigateType.Pan;
                 else if(e.Button == MouseButtons.Right)
                 {
                     if(mouseLeftBtnDown)
                     {
                         if(LMBRMBPanView)
                             presentTarget.viewNavigateType = ViewNavigateType.Pan;
                         else
                             presentTarget.viewNavigateType = ViewNavigateType.Zoom;
                     }
                     else
                         presentTarget.viewNavigateType = ViewNavigateType.Zoom;
                 }
                 else if(e.Button == MouseButtons.Left)
                 {
                     if(mouseRightBtnDown)
                     {
                         if(LMBRMBPanView)
                             presentTarget.viewNavigateType = ViewNavigateType.Pan;
                         else
                             presentTarget.viewNavigateType = ViewNavigateType.Rotate;
                     }
                     else // Left
                         presentTarget.viewNavigateType = ViewNavigateType.Rotate;
                 }
             }
             // The third set of down flags is set last, after all other press handling has run.
             if(e.Button == MouseButtons.Left)
                mouseLeftBtnDown3 = true;
             else if(e.Button == MouseButtons.Right)
                mouseRightBtnDown3 = true;
             else if(e.Button == MouseButtons.Middle)
                mouseMiddleBtnDown3 = true;
             else if(e.Button == MouseButtons.XButton1)
                mouseX1BtnDown3 = true;
             else if(e.Button == MouseButtons.XButton2)
                mouseX2BtnDown3 = true;
          }
      /// <summary>
      /// Inset in pixels of the band used for cursor boundary control in OnMouseMove. It scales
      /// with the GUI scale, so GUIScale 1.5 gives (int)15.0 = 15.
      /// </summary>
      private int cursorResetSize
      {
         get
         {
            return (int)(My3DUtil.GUIScale * 10);
         }
      }

      /// <summary>
      /// Handles cursor movement. A button-less move releases any button still marked down. Moves
      /// are ignored if they report a button whose press was never recorded. On the selected target
      /// each real position change computes xIncreament/yIncreament and applies the current
      /// navigation type. The cursor may then be warped back inside a capture band. Exceptions are
      /// swallowed and shown only in debugging mode.
      /// </summary>
      public virtual void OnMouseMove(object sender, MouseEventArgs e)
          {
             // No button is down, yet a down flag is set, so the release was missed. The first
             // such button found has its flag cleared and gets a synthetic OnMouseUp; any other
             // stale buttons wait for later moves.
             if(e.Button == MouseButtons.None)
             {
                if(mouseLeftBtnDown)
                {
                   this.mouseLeftBtnDown = false;
                   presentTarget.graphicWindow.OnMouseNonButtonMove(sender, e);
                   OnMouseUp(sender, new MouseEventArgs(MouseButtons.Left, 0, e.X, e.Y, 0));
                   return;
                }
                if(mouseMiddleBtnDown)
                {
                   this.mouseMiddleBtnDown = false;
                   presentTarget.graphicWindow.OnMouseNonButtonMove(sender, e);
                   OnMouseUp(sender, new MouseEventArgs(MouseButtons.Middle, 0, e.X, e.Y, 0));
                   return;
                }
                if(mouseRightBtnDown)
                {
                   this.mouseRightBtnDown = false;
                   presentTarget.graphicWindow.OnMouseNonButtonMove(sender, e);
                   OnMouseUp(sender, new MouseEventArgs(MouseButtons.Right, 0, e.X, e.Y, 0));
                   return;
                }
                if(mouseX1BtnDown)
                {
                   this.mouseX1BtnDown = false;
                   presentTarget.graphicWindow.OnMouseNonButtonMove(sender, e);
                   OnMouseUp(sender, new MouseEventArgs(MouseButtons.XButton1, 0, e.X, e.Y, 0));
                   return;
                }
                if(mouseX2BtnDown)
                {
                   this.mouseX2BtnDown = false;
                   presentTarget.graphicWindow.OnMouseNonButtonMove(sender, e);
                   OnMouseUp(sender, new MouseEventArgs(MouseButtons.XButton2, 0, e.X, e.Y, 0));
                   return;
                }
                // A button-less move with no stale flags ends the view-snap block and the
                // zoom-click-on-geometry state.
                adjustViewDisabledOnViewSnap = false;
                presentTarget.graphicWindow.isTargetLookAtPtZoomClickedOnGeo = false;
             }
             try
             {
                // Becomes false as soon as one button reported in e.Button has its down flag
                // clear. Such a move belongs to a press OnMouseDown never recorded, so it is
                // ignored.
                bool relatedMouseBtnIsDown = true;
                if((e.Button & MouseButtons.Left) == MouseButtons.Left && !mouseLeftBtnDown)
                   relatedMouseBtnIsDown = false;
                else if((e.Button & MouseButtons.Middle) == MouseButtons.Middle && !mouseMiddleBtnDown)
                   relatedMouseBtnIsDown = false;
                else if((e.Button & MouseButtons.Right) == MouseButtons.Right && !mouseRightBtnDown)
                   relatedMouseBtnIsDown = false;
                else if((e.Button & MouseButtons.XButton1) == MouseButtons.XButton1 && !mouseX1BtnDown)
                   relatedMouseBtnIsDown = false;
                else if((e.Button & MouseButtons.XButton2) == MouseButtons.XButton2 && !mouseX2BtnDown)
                   relatedMouseBtnIsDown = false;
                if(!relatedMouseBtnIsDown)
                   return;
                // While a user button holds capture and the move comes from another control, the
                // cursor is pinned to the button's centre. OffsetMousePoint is told the jump from
                // the last current position to that centre.
                if(userButton != null && sender != userButton && presentTarget.graphicWindow.isUserButtonCaptured)
                {
                    Point stationaryPointOnButton = new Point(userButton.Width / 2, userButton.Height / 2);
                    int xMovButton = stationaryPointOnButton.X - xCurrent;
                    int yMovButton = stationaryPointOnButton.Y - yCurrent;
                    OffsetMousePoint(new Point(e.X, e.Y), stationaryPointOnButton, xMovButton, yMovButton);
                    Cursor.Position = userButton.PointToScreen(stationaryPointOnButton);
                    refLastCursorPt = new ReferencePoint(stationaryPointOnButton.X, stationaryPointOnButton.Y);
                    userButton.Capture = true;
                    return;
                }
                // With a captured navigation button, moves over other controls just pin the cursor
                // to the button's centre.
                if(navigationButton != null && sender != navigationButton && presentTarget.graphicWindow.isUserNavigationButtonCaptured && e.Button != MouseButtons.None)
                {
                    Point stationaryPointOnButton = new Point(navigationButton.Width / 2, navigationButton.Height / 2);
                    Cursor.Position = navigationButton.PointToScreen(stationaryPointOnButton);
                    return;
                }
                // Dragging on the captured navigation button itself, while no navigation type is
                // set, switches to that button's navigation type and enables view adjustment.
                if(navigationButton != null && sender == navigationButton && presentTarget.graphicWindow.isUserNavigationButtonCaptured && e.Button != MouseButtons.None && presentTarget.viewNavigateType == ViewNavigateType.None)
                {
                    presentTarget.viewNavigateTypeInternal = navigationButtonViewNavigateType;
                    canAdjustView = true;
                }
                // A non-zero MouseMoveBlockTime drops small, early moves. Moves are ignored while
                // under 0.150 timer units have passed and the cursor is within 8 px of the press
                // point on both axes. Example: press at (100,100), move to (105,103) early ->
                // ignored; move to (110,100) -> accepted. Once accepted, all reference points are
                // reset to the current position so the ignored distance does not show up as a
                // jump.
                if(MouseMoveBlockTime != 0f)
                {
                    if(DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - MouseMoveBlockTime < 0.150f &&
                       Math.Abs(e.X - mouseBtnDownPoint.X) < 8 && Math.Abs(e.Y - mouseBtnDownPoint.Y) < 8)
                    {
                       return;
                    }
                    MouseMoveBlockTime = 0f;
                    xCurrent = e.X;
                    yCurrent = e.Y;
                    xSaved = e.X;
                    ySaved = e.Y;
                    this.mouseBtnDownPointFixed = this.mouseBtnDownPoint = new Point(e.X, e.Y);
                    if((e.Button & MouseButtons.Left) == MouseButtons.Left)
                       this.mouseLeftBtnPoint = new Point(e.X, e.Y);
                    if((e.Button & MouseButtons.Middle) == MouseButtons.Middle)
                       this.mouseMiddleBtnPoint = new Point(e.X, e.Y);
                    if((e.Button & MouseButtons.Right) == MouseButtons.Right)
                       this.mouseRightBtnPoint = new Point(e.X, e.Y);
                }
                // When the form is activated but its second activation flag is not set, focus goes
                // back to the render target and any captured button takes mouse capture again.
                if(ActivateViewportOnMouseEnter || navigationButton != null || userButton != null)
                {
                   if(!presentTarget.graphicWindow.baseForm.FormActivated2 && presentTarget.graphicWindow.baseForm.FormActivated)
                   {
                      presentTarget.renderTarget.Focus();
                      if(navigationButton != null && presentTarget.graphicWindow.isUserNavigationButtonCaptured && e.Button != MouseButtons.None)
                         navigationButton.Capture = true;
                      if(userButton != null && presentTarget.graphicWindow.isUserButtonCaptured)
                         userButton.Capture = true;
                   }
                }
                // Only a real position change counts as activity. mouseEnterInitialized2 is
                // cleared once more than 10 moves have been totalled.
                if(refMovPt.X != e.X || refMovPt.Y != e.Y)
                {
                    if(!mouseEnterInitialized2)
                        mouseEnterInitialized = true;
                    else if(mouseMoveTotal > 10)
                        mouseEnterInitialized2 = false;
                    UpateLastActiveTime();
                }
                refMovPt.X = e.X;
                refMovPt.Y = e.Y;
                if(presentTarget.graphicWindow.messageBoxShowing)
                    return;
                // The inside test allows one pixel of slack: x from 0 to Width and y from 0 to
                // Height count as inside.
                if(e.X > -1 && e.X < presentTarget.renderTarget.Width + 1 && e.Y > -1 && e.Y < presentTarget.renderTarget.Height + 1)
                   mouseOutsideControl = false;
                else
                   mouseOutsideControl = true;
                if(presentTarget.graphicWindow.terminated)
                    return;
                if(presentTarget.graphicWindow.terminated)
                    return;
                // With no button down, every down flag in all three sets is cleared and rotation
                // is re-enabled.
                if(e.Button == MouseButtons.None)
                {
                    viewRotationDisabled = false;
                    mouseLeftBtnDown = false;
                    mouseRightBtnDown = false;
                    mouseMiddleBtnDown = false;
                    mouseLeftBtnDown2 = false;
                    mouseRightBtnDown2 = false;
                    mouseMiddleBtnDown2 = false;
                    mouseX1BtnDown = false;
                    mouseX2BtnDown = false;
                    mouseX1BtnDown2 = false;
                    mouseX2BtnDown2 = false;
                    mouseLeftBtnDown3 = false;
                    mouseRightBtnDown3 = false;
                    mouseMiddleBtnDown3 = false;
                    mouseX1BtnDown3 = false;
                    mouseX2BtnDown3 = false;
                    // Adds the offset from the last right-release point on each button-less move,
                    // so the sum grows faster than the real distance. OnMouseDown reads it to
                    // block double clicks.
                    mouseVoidMovX += e.X - mouseRightBtnUpPosX;
                    mouseVoidMovY += e.Y - mouseRightBtnUpPosY;

                }
                else if(e.Button == MouseButtons.Left)
                {
                    // A drag is any move away from the press position, even by one pixel.
                    if(e.X != mouseLeftBtnDownPosX || e.Y != mouseLeftBtnDownPosY)
                       mouseLeftBtnDragged = true;
                }
                else if(e.Button == MouseButtons.Right)
                {
                    xCurrentRMB = e.X;
                    yCurrentRMB = e.Y;
                    if(e.X != mouseRightBtnDownPosX || e.Y != mouseRightBtnDownPosY)
                        mouseRightBtnDragged = true;
                    // Adds the offset from the press point on each move, not the step since the
                    // last move. Example: press at x=50, moves to 52 then 53 give 2 + 3 = 5.
                    mouseRightBtnMovX += e.X - mouseRightBtnDownPosX;
                    mouseRightBtnMovY += e.Y - mouseRightBtnDownPosY;
                }
                else if(e.Button == MouseButtons.Middle)
                {
                    if(e.X != mouseMiddleBtnDownPosX || e.Y != mouseMiddleBtnDownPosY)
                       mouseMiddleBtnDragged = true;
                }
                else if(e.Button == MouseButtons.XButton1)
                    mouseX1BtnDragged = true;
                else if(e.Button == MouseButtons.XButton2)
                    mouseX2BtnDragged = true;
                if(presentTarget == presentTarget.graphicWindow.selectedPresentTarget)
                {
                    // Navigation runs only on the selected target and only when the position
                    // differs from the last handled one.
                    if(e.X != xCurrent || e.Y != yCurrent)
                    {
                        // mouseLeft is set when the cursor leaves the control. On the first move
                        // after it comes back, the saved point is moved to the re-entry position
                        // so the jump across the outside is not counted.
                        if(mouseLeft)
                        {
                            xSaved = e.X;
                            ySaved = e.Y;
                            mouseLeft = false;
                        }
                        // Absolute travel is added per axis and capped at 1000.
                        mouseMoveTotalX = Math.Min(1000, mouseMoveTotalX + Math.Abs(e.X - xSaved));
                        mouseMoveTotalY = Math.Min(1000, mouseMoveTotalY + Math.Abs(e.Y - ySaved));
                        xCurrent = e.X;
                        yCurrent = e.Y;
                        xIncreament = xCurrent - xSaved;
                        yIncreament = yCurrent - ySaved;

                        // The graphic window sees the move before the view is adjusted. It can set
                        // restoredMosetPoint to replace the coordinates used for the rest of this
                        // move; that replacement applies once.
                        presentTarget.graphicWindow.OnMouseMove(sender, e);
                        if(restoredMosetPoint != null)
                        {
                           e = new MouseEventArgs(e.Button, e.Clicks, restoredMosetPoint.X, restoredMosetPoint.Y, e.Delta);
                           restoredMosetPoint = null;
                        }
                        // After a view snap, view adjustment stays blocked until the cursor moves
                        // more than GUIScale * 12 px (12 px at scale 1) from the snap point on
                        // either axis.
                        if(adjustViewDisabledOnViewSnap && refViewSnapPt != null)
                        {
                            int viewSnapThreshold = (int)(My3DUtil.GUIScale * 12);
                            if(Math.Abs(e.X - refViewSnapPt.X) > viewSnapThreshold || Math.Abs(e.Y - refViewSnapPt.Y) > viewSnapThreshold)
                            {
                                adjustViewDisabledOnViewSnap = false;
                                refViewSnapPt = null;
                            }
                        }
                        if(canAdjustView && !adjustViewDisabledOnViewSnap)
                        {
                           // The camera comes from cameraTable by this target's index. Pan, rotate
                           // and spin change the view only when there is no camera; pan also runs
                           // in 2D pan-zoom mode.
                           CameraCharacter camera = (CameraCharacter)presentTarget.graphicWindow.cameraTable[presentTarget.index];
                           if(presentTarget.viewNavigateType == ViewNavigateType.Pan)
                           {
                               if(camera == null || presentTarget.Is2DPanZoom)
                               {
                                   presentTarget.changeFlags.viewChanged = true;
                                   PanView();
                               }
                           }
                           else if(presentTarget.viewNavigateType == ViewNavigateType.Zoom)
                           {
                               if(camera != null && !presentTarget.Is2DPanZoom)
                               {
                                   // In zoom mode an orthographic camera's scale changes by 2.5%
                                   // per move, in a direction set by the sign of the cursor zoom
                                   // length. Example: 2.0 becomes 1.95 when the length is positive
                                   // and 2.05 otherwise, clamped to the camera's min/max scale.
                                   if(camera.orthographicView)
                                   {
                                       presentTarget.changeFlags.viewChanged = true;
                                       if(GetCursorScreenZoomLength() > 0)
                                          camera.orthographicZoomScale = Math.Max(CameraCharacter.MinOrthoZoomScale, camera.orthographicZoomScale * (1f - .025f));
                                       else
                                          camera.orthographicZoomScale = Math.Min(CameraCharacter.MaxOrthoZoomScale, camera.orthographicZoomScale * (1f + .025f));
                                       presentTarget.changeFlags.viewChanged = true;
                                       presentTarget.graphicWindow.UpdateView();
                                   }
                               }
                               else
                               {
                                   presentTarget.changeFlags.viewChanged = true;
                                   // Without a camera, or in 2D pan-zoom mode, the view zooms by
                                   // the cursor zoom length. Zoom at point is disabled while
                                   // navigation is hijacked. Afterwards the automatic view plane
                                   // is repositioned.
                                   ZoomView(GetCursorScreenZoomLength(), !presentTarget.graphicWindow.viewNavigationHijacked, false);
                                   presentTarget.SetAutoViewPlanePosition();
                               }
                           }
                           else if(presentTarget.viewNavigateType == ViewNavigateType.Rotate)
                           {
                               if(camera == null)
                               {
                                   presentTarget.changeFlags.viewChanged = true;
                                   RotateView();
                               }
                           }
                           else if(presentTarget.viewNavigateType == ViewNavigateType.Spin)
                           {
                               if(camera == null)
                               {
                                   presentTarget.changeFlags.viewChanged = true;
                                   SpinView();
                               }
                           }
                        }
                        // The saved point moves only after navigation, so the next increment is
                        // measured from this position.
                        xSaved = e.X;
                        ySaved = e.Y;
                    }
                }
                // The per-button last points follow every move in which that button is reported,
                // even on unselected targets.
                if((e.Button & MouseButtons.Left) == MouseButtons.Left)
                   this.mouseLeftBtnPoint = new Point(e.X, e.Y);
                if((e.Button & MouseButtons.Middle) == MouseButtons.Middle)
                   this.mouseMiddleBtnPoint = new Point(e.X, e.Y);
                if((e.Button & MouseButtons.Right) == MouseButtons.Right)
                   this.mouseRightBtnPoint = new Point(e.X, e.Y);
                if((e.Button & MouseButtons.Right) == MouseButtons.Right)
                {
                   this.xSavedRMB = e.X;
                   this.ySavedRMB = e.Y;
                }
                // At most one warp rule runs, in this order: captured user button, captured view
                // corner gadget, boundary control on the captured render target. cursorMoved
                // records whether refLastCursorPt was already set by a warp.
                bool cursorMoved = false;
                if(presentTarget.graphicWindow.isUserButtonCaptured)
                {
                    if(refLastCursorPt != null)
                    {
                        // Once the cursor comes within 3 px of the button's edge, it is sent back
                        // to the last reference point. If that point lies within 2 px of the edge,
                        // it goes to the button's centre instead.
                        Rectangle buttonEdgeBand = new Rectangle(3, 3, userButton.Width - 6, userButton.Height - 6);
                        if(!buttonEdgeBand.Contains(e.X, e.Y))
                        {
                            Point newCursorPos = new Point(refLastCursorPt.X, refLastCursorPt.Y);
                            Rectangle availBand1 = new Rectangle(2, 2, userButton.Width - 4, userButton.Height - 4);
                            if(!availBand1.Contains(newCursorPos.X, newCursorPos.Y))
                            {
                                newCursorPos = new Point(userButton.Width / 2, userButton.Height / 2);
                            }
                            if(Math.Abs(e.X - newCursorPos.X) > 0 || Math.Abs(e.Y - newCursorPos.Y) > 0)
                            {
                               int xMovButton = newCursorPos.X - e.X;
                               int yMovButton = newCursorPos.Y - e.Y;
                               OffsetMousePoint(new Point(e.X, e.Y), newCursorPos, xMovButton, yMovButton);
                               Cursor.Position = userButton.PointToScreen(newCursorPos);
                               refLastCursorPt.X = newCursorPos.X;
                               refLastCursorPt.Y = newCursorPos.Y;
                               cursorMoved = true;
                            }
                        }
                    }
                }
                else if(presentTarget.graphicWindow.IsViewCornerGadgetCaptured)
                {
                    // While the view corner gadget is captured and rotating, panning or zooming,
                    // the cursor is held at the press point. xSaved/ySaved shift by the warp
                    // distance in screen pixels so the next increment does not include the jump
                    // back.
                    if(((presentTarget.viewNavigateType == ViewNavigateType.Rotate || 
                        presentTarget.viewNavigateType == ViewNavigateType.Pan || 
                        presentTarget.viewNavigateType == ViewNavigateType.Zoom) && 
                        (Math.Abs(e.X - mouseBtnDownPointFixed.X) > 0 || Math.Abs(e.Y - mouseBtnDownPointFixed.Y) > 0)))

                    {
                       Point oldCursorPos = Cursor.Position;
                       Point newCursorPos = presentTarget.renderTarget.PointToScreen(mouseBtnDownPointFixed);
                       if(sender != presentTarget.renderTarget)
                           newCursorPos = ((Control)sender).PointToScreen(mouseBtnDownPointFixed);
                       Cursor.Position = newCursorPos;
                       xSaved += newCursorPos.X - oldCursorPos.X;
                       ySaved += newCursorPos.Y - oldCursorPos.Y;
                    }
                }
                else if(presentTarget.graphicWindow.AllowCursorBoundaryControl && presentTarget.renderTarget.Capture && presentTarget.renderTarget.Width > 40 && presentTarget.renderTarget.Height > 40 && refLastCursorPt != null)
                {
                    // Boundary control needs render target capture, a size over 40 px and a
                    // reference point. The band is inset by cursorResetSize on every side.
                    // Example: width 800 and size 10 give x 10..789 inside. Leaving the band warps
                    // the cursor to the last reference point, clamped to 2..Width-4 and
                    // 2..Height-4.
                    Rectangle cursorResetBand = new Rectangle(cursorResetSize, cursorResetSize, presentTarget.renderTarget.Width - 2 * cursorResetSize, presentTarget.renderTarget.Height - 2 * cursorResetSize);
                    if(!cursorResetBand.Contains(e.X, e.Y) && !presentTarget.graphicWindow.IsViewCornerGadgetCaptured)
                    {
                        Point newCursorPos = new Point(refLastCursorPt.X, refLastCursorPt.Y);
                        Rectangle availBand1 = new Rectangle(2, 2, presentTarget.renderTarget.Width - 4, presentTarget.renderTarget.Height - 4);
                        if(!availBand1.Contains(newCursorPos.X, newCursorPos.Y))
                        {
                            newCursorPos = new Point(Math.Max(2, Math.Min(presentTarget.renderTarget.Width - 4, newCursorPos.X)),
                                                     Math.Max(2, Math.Min(presentTarget.renderTarget.Height - 4, newCursorPos.Y)));
                        }
                        if(Math.Abs(e.X - newCursorPos.X) > 0 || Math.Abs(e.Y - newCursorPos.Y) > 0)
                        {
                           int xMovButton = newCursorPos.X - e.X;
                           int yMovButton = newCursorPos.Y - e.Y;
                           OffsetMousePoint(new Point(e.X, e.Y), newCursorPos, xMovButton, yMovButton);
                           Cursor.Position = presentTarget.renderTarget.PointToScreen(newCursorPos);
                           refLastCursorPt.X = newCursorPos.X;
                           refLastCursorPt.Y = newCursorPos.Y;
                           cursorMoved = true;
                        }
                    }
                }
                // The reference point is created on first use. Without a warp it simply follows
                // the cursor, so a later warp returns to the last position inside the band.
                if(refLastCursorPt == null)
                    refLastCursorPt = new ReferencePoint(0, 0);
                if(!cursorMoved)
                {
                    refLastCursorPt.X = e.X;
                    refLastCursorPt.Y = e.Y;
                }
             }
             catch(Exception exc)
             {
                // All exceptions from move handling are swallowed; the debugging flag only
                // controls whether they are shown.
                if(AbstractGraphicWindow.DebugingStatic)
                   System.Windows.Forms.MessageBox.Show(exc.ToString());
             }
          }

      /// <summary>
      /// On leaving the control, unless a user button holds capture, each button still marked down
      /// gets a synthetic OnMouseUp at the last handled position. mouseLeft makes the next move
      /// re-base its saved point.
      /// </summary>
      public virtual void OnMousLeave(object sender, EventArgs e)
          {
             UpateLastActiveTime();
             if(presentTarget.graphicWindow.messageBoxShowing)
                return;
             if(presentTarget.graphicWindow.terminated)
                 return;
             if(!presentTarget.graphicWindow.isUserButtonCaptured)
             {
                 if(mouseLeftBtnDown)
                     OnMouseUp(sender, new MouseEventArgs(MouseButtons.Left, 0, xCurrent, yCurrent, 0));
                 if(mouseMiddleBtnDown)
                     OnMouseUp(sender, new MouseEventArgs(MouseButtons.Middle, 0, xCurrent, yCurrent, 0));
                 if(mouseRightBtnDown)
                     OnMouseUp(sender, new MouseEventArgs(MouseButtons.Right, 0, xCurrent, yCurrent, 0));
                 if(mouseX1BtnDown)
                     OnMouseUp(sender, new MouseEventArgs(MouseButtons.XButton1, 0, xCurrent, yCurrent, 0));
                 if(mouseX2BtnDown)
                     OnMouseUp(sender, new MouseEventArgs(MouseButtons.XButton2, 0, xCurrent, yCurrent, 0));
             }
             mouseLeft = true;
             mouseOutsideControl = true;
             if(presentTarget == presentTarget.graphicWindow.selectedPresentTarget)
                presentTarget.graphicWindow.OnMouseLeave(sender, e);
          }

      /// <summary>
      /// Scales the raw wheel delta by MouseWheelSpeed, rounds it, keeps its sign and forces a
      /// magnitude of at least 1. Example: speed 0.5 and delta 120 give (int)60.5 = 60. Speed 0.001
      /// gives (int)0.62 = 0, raised to 1. A zero delta stays 0 because its sign is 0.
      /// </summary>
      public void OnMouseWheel(object sender, MouseEventArgs e)
          {
             int detent = System.Math.Sign(e.Delta) * Math.Max(1, (int)(AbstractGraphicWindow.MouseWheelSpeed * Math.Abs(e.Delta) + 0.5f));
             e = new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y, detent);
             UpateLastActiveTime();
             OnMouseWheel(sender, e, false);
          }

      /// <summary>
      /// Wheel zoom happens here only on the selected target, without a camera or in 2D pan-zoom
      /// mode, with no button held, with the cursor inside the render target and with both disable
      /// flags clear. The event is forwarded to the graphic window whenever the target is selected.
      /// </summary>
      public void OnMouseWheel(object sender, MouseEventArgs e, bool isFromHotKeySimulating)
          {
             if(presentTarget.graphicWindow.messageBoxShowing)
                return;
             if(presentTarget.graphicWindow.terminated)
                return;
             if(presentTarget == presentTarget.graphicWindow.selectedPresentTarget)
             {
                 if( ((CameraCharacter)presentTarget.graphicWindow.cameraTable[presentTarget.index]) == null ||
                    presentTarget.Is2DPanZoom)
                 {
                    if(!IsAnyButtonDown)
                    {
                        Point mouseScreenPos = presentTarget.renderTarget.PointToClient(System.Windows.Forms.Cursor.Position);
                        Rectangle wheelExtent = new Rectangle(0, 0, presentTarget.renderTarget.Width, presentTarget.renderTarget.Height);
                        if(wheelExtent.Contains(mouseScreenPos) && !presentTarget.graphicWindow.mouseWheelZoomViewDisabled && !presentTarget.graphicWindow.mouseWheelZoomViewDisabled2)
                        {
                            // The delta is queued and consumed at once by ZoomeViewFromCue.
                            wheelZoomDeltaInCue = e.Delta;
                            ZoomeViewFromCue();
                        }
                    }
                 }
                 presentTarget.graphicWindow.OnMouseWheel(sender, e);
             }
          }

      /// <summary>
      /// Replays a press from the interaction form on the render target. The position comes from
      /// the current cursor mapped into client coordinates, and presses outside the render target
      /// are ignored.
      /// </summary>
      public void OnIterationFormMouseDown(MouseEventArgs e)
          {
             Point cursorClientPosition = presentTarget.renderTarget.PointToClient(Cursor.Position);
             if(!(new Rectangle(0, 0, presentTarget.renderTarget.Width, presentTarget.renderTarget.Height)).Contains(cursorClientPosition.X, cursorClientPosition.Y))
                return;
             OnMouseDown(presentTarget.renderTarget, new MouseEventArgs(e.Button, 0, cursorClientPosition.X, cursorClientPosition.Y, 0));
          }
      public void OnIterationFormMouseMove(MouseEventArgs e)
          {
             // A move is replayed only when exactly one of left, middle or right is held;
             // combinations and the X buttons fail these equality tests.
             if(Control.MouseButtons != MouseButtons.Left && Control.MouseButtons != MouseButtons.Middle && Control.MouseButtons != MouseButtons.Right)
                return;
             Point cursorClientPosition = presentTarget.renderTarget.PointToClient(Cursor.Position);
             if(!(new Rectangle(0, 0, presentTarget.renderTarget.Width, presentTarget.renderTarget.Height)).Contains(cursorClientPosition.X, cursorClientPosition.Y))
                return;
             OnMouseMove(presentTarget.renderTarget, new MouseEventArgs(e.Button, 0, cursorClientPosition.X, cursorClientPosition.Y, 0));
          }
      /// <summary>
      /// Replays a release at the current cursor position, only when it lies inside the render
      /// target.
      /// </summary>
      public void OnIterationFormMouseUp(MouseEventArgs e)
          {
             Point cursorClientPosition = presentTarget.renderTarget.PointToClient(Cursor.Position);
             if(!(new Rectangle(0, 0, presentTarget.renderTarget.Width, presentTarget.renderTarget.Height)).Contains(cursorClientPosition.X, cursorClientPosition.Y))
                return;
             OnMouseUp(presentTarget.renderTarget, new MouseEventArgs(e.Button, 0, cursorClientPosition.X, cursorClientPosition.Y, 0));
          }

      /// <summary>
      /// Applies and clears a queued wheel zoom. Only the sign of the queued delta is used, so each
      /// call zooms by MouseWheelSpeed / 20, for example ±0.05 at speed 1. The step is centred on
      /// the cursor when ZoomAtCursor is set. viewNavigationActivated is true only during the zoom,
      /// and afterwards the view change flag is set and screen data is updated forcibly. The queue
      /// is cleared even when it held zero.
      /// </summary>
      public void ZoomeViewFromCue()
          {
             if(wheelZoomDeltaInCue != 0)
             {
                lastWheelZoomTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                presentTarget.graphicWindow.viewNavigationActivated = true;
                ComputeZoomAtPointInfo();
                ZoomView(AbstractGraphicWindow.MouseWheelSpeed * Math.Sign(wheelZoomDeltaInCue) / 20f, ZoomAtCursor, true);
                presentTarget.graphicWindow.viewNavigationActivated = false;
                presentTarget.graphicWindow.SetViewChangeFlag(presentTarget.index);
                presentTarget.graphicWindow.UpdateScrData_Forced();
             }
             wheelZoomDeltaInCue = 0;
          }
      }
   }
}
