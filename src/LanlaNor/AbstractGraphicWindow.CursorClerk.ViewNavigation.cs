/*
 * Camera navigation for the cursor handler: zoom, pan, rotate and step moves of the camera that
 * belongs to presentTarget. Each operation reads the target's eye, look-at and up vectors together
 * with the cursor positions xCurrent/yCurrent against xSaved/ySaved, computes new values, passes
 * them to graphicWindow.OnViewParameterChanged, and then calls UpdateView or UpdateAllViews.
 * Targets flagged Is2DPanZoom take a separate path that leaves the eye untouched and instead
 * changes the projection scale, offset and spin through SetProjZoomScale, then restores matProj
 * from matProjOriginal. Shared fields such as targetLookAtPt, viewRotationReversed and
 * rotationPivotOutOfSight carry state between calls. When SynchronizeViewZooming is set, ZoomView
 * can also push a zoom to the window's other present targets.
 */
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Windows.Forms;
using SlimDX.DirectInput;

namespace LanlaNor
{
  public partial class AbstractGraphicWindow
  {
    public partial class CursorClerk
    {
      // cursorMovement is the movement of mouse in screen pixels
      private void ZoomView(float cursorMovement, bool canChangeLookAtPt, bool fromWMB, ReferenceVector2 refZoomPt, ReferenceFloat refScale = null)
      {
        // When the static fine-navigation flag is on, the movement is scaled before either the 2D
        // or the 3D path uses it, so both zoom modes slow down by the same factor.
        if(AbstractGraphicWindow.IsFineNavigationFlagOn)
        {
          cursorMovement = cursorMovement * AbstractGraphicWindow.fineNavigateSpeed;
        }

        #region IF presentTarget.Is2DPanZoom ######################################################
        // In a 2D pan-zoom target the eye and look-at never move; zoom exists only as projection
        // scale and offset, and the method returns at the end of this block.
        if (presentTarget.Is2DPanZoom)
        {
          bool isLookAtPointAdjustableParallelZooming = lookAtPointAdjustableAtZooming == true
                                                    && canChangeLookAtPt == true
                                                    && presentTarget.graphicWindow.IsViewCornerGadgetCaptured == false;

          // factor of 2000 is a magic value to adjust zooming speed
          float zoomAmplitude = 2000.0f * cursorMovement / presentTarget.backBufferWidth;
          // A positive cursor movement gives a scale above 1. For example, a 10 pixel movement on
          // a 1000 pixel wide back buffer gives 2000*10/1000 = 20, so the scale is 21. A negative
          // movement gives the reciprocal, a scale between 0 and 1.
          float curZoomScale = zoomAmplitude >= 0.0f ? 1.0f + zoomAmplitude : 1.0f / (1.0f - zoomAmplitude);
          // A caller-supplied scale replaces the one derived from the cursor, so in this branch
          // cursorMovement then has no effect on the result.
          if (refScale != null)
          {
            curZoomScale = refScale.f;
          }

          // The pivot defaults to the current cursor pixel, which is the case used for wheel zoom
          // (fromWMB true).
          float zoomingScreenPtX = xCurrent;
          float zoomingScreenPtY = yCurrent;

          if (!fromWMB)
          {
            // Outside wheel zoom the pivot comes from projZoomCursorPt, stored as fractions of the
            // render target size; for example (0.25, 0.5) on an 800x600 target gives pixel (200,
            // 300).
            zoomingScreenPtX = presentTarget.projZoomCursorPt.X * presentTarget.renderTarget.Width;
            zoomingScreenPtY = presentTarget.projZoomCursorPt.Y * presentTarget.renderTarget.Height;

            // A caller-supplied pixel pivot wins over the stored fraction, but only on the
            // non-wheel path.
            if (refZoomPt != null)
            {
              zoomingScreenPtX = refZoomPt.v.X;
              zoomingScreenPtY = refZoomPt.v.Y;
            }
          }

          float renderTargetCenterX = 0.5f * presentTarget.renderTarget.Width;
          float renderTargetCenterY = 0.5f * presentTarget.renderTarget.Height;
          // While the corner gadget is captured the pivot is forced to the centre, which makes
          // mtTransl below the identity and the zoom purely central.
          if (presentTarget.graphicWindow.IsViewCornerGadgetCaptured)
          {
            zoomingScreenPtX = renderTargetCenterX;
            zoomingScreenPtY = renderTargetCenterY;
          }

          // Zooming about an off-centre pivot is built as translate-to-pivot, scale,
          // translate-back, using the pivot's pixel offset from the render target centre.
          Matrix mtTransl = Matrix.Translation(zoomingScreenPtX - renderTargetCenterX
                                     , zoomingScreenPtY - renderTargetCenterY
                                     , 0.0f);

          Vector3 pivotPt = new Vector3(renderTargetCenterX, renderTargetCenterY, 0.0f);

          // With no stored offset the zoom is absolute: the origin maps to d·(1 - 1/scale), where
          // d is the pivot offset. For d = (100, 0), scale 2 and half-width 400, v = (50, 0) and
          // the stored offset becomes (-0.125, 0); a centred pivot gives offset (0, 0).
          if (presentTarget.refProjOffset == null)
          {
            Vector3 v = Vector3.TransformCoordinate(Vector3.Zero,
                                            Matrix.Invert(mtTransl) * Matrix.Scaling(1.0f / curZoomScale, 1.0f / curZoomScale, 1.0f) * mtTransl);
            presentTarget.SetProjZoomScale(curZoomScale, new Vector2(-v.X / renderTargetCenterX, v.Y / renderTargetCenterY), false);
          }
          else
          {
            // With a stored offset the new step is composed onto it: the pivot shift is divided by
            // the current scale, the current offset is added back in pixels, and the stored scale
            // is multiplied, so 2 then 1.5 gives 3. A centred pivot yields v = (-ox·cx, oy·cy) and
            // the old offset is kept unchanged.
            Vector3 v = Vector3.TransformCoordinate(Vector3.Zero,
                                            Matrix.Invert(mtTransl) * Matrix.Scaling(1.0f / curZoomScale, 1.0f / curZoomScale, 1.0f) * mtTransl);

            v = Vector3.TransformCoordinate(v,
                    Matrix.Scaling(1.0f / presentTarget.refProjScale.f, 1.0f / presentTarget.refProjScale.f, presentTarget.refProjScale.f)
                  * Matrix.Translation(-presentTarget.refProjOffset.v.X * renderTargetCenterX
                                     , presentTarget.refProjOffset.v.Y * renderTargetCenterY
                                     , 1.0f));

            presentTarget.SetProjZoomScale(presentTarget.refProjScale.f * curZoomScale, new Vector2(-v.X / renderTargetCenterX, v.Y / renderTargetCenterY), false);
          }

          // matProj is restored from matProjOriginal after the new scale and offset are stored;
          // every SetProjZoomScale call in these methods is followed by the same reset.
          presentTarget.matProj = presentTarget.matProjOriginal;

          // The camera vectors are passed unchanged, so the notification fires while only the
          // projection state has changed; every target is then redrawn, not just this one.
          presentTarget.graphicWindow.OnViewParameterChanged(presentTarget.vEyePt
                                                                 , presentTarget.vEyeLookAtPt
                                                                 , presentTarget.vEyeUp);

          presentTarget.graphicWindow.UpdateAllViews();
          return;
        } //if presentTarget.Is2DPanZoom
        #endregion IF presentTarget.Is2DPanZoom ######################################################
        // The 3D path keeps the starting eye and look-at, plus a copy of the zoomed positions
        // taken before any look-at advance, for the synchronized zoom at the end.
        Vector3 vEyePt = presentTarget.vEyePt;
        Vector3 vEyeLookAtPt = presentTarget.vEyeLookAtPt;
        Vector3 vEyePtAfterWheelZoomed = presentTarget.vEyePt;
        Vector3 vEyeLookAtPtAfterWheelZoomed = presentTarget.vEyeLookAtPt;

        float viewCoverageInMeters = 2.0f / presentTarget.matProj.M11; //if orthographic view

        // This look-at-to-eye vector is rescaled along its own direction, so at this stage the
        // look-at point stays fixed and only the eye distance changes.
        Vector3 vecEyePostoEyeLookAtPos = presentTarget.vEyePt - presentTarget.vEyeLookAtPt;
        Vector3 vEyePosToLookAtPosNormalized = vecEyePostoEyeLookAtPos;
        float prevVecLength = vEyePosToLookAtPosNormalized.Length();
        vEyePosToLookAtPosNormalized.Normalize();

        // Since normalized·length equals the offset, the new offset is offset·(1 - 2000·fraction).
        // A movement of 0.25 pixels on a 1000-pixel buffer gives factor 0.5 and halves the
        // distance; -0.5 pixels gives factor 2 and doubles it.
        float zoomDistInScreenPortion = cursorMovement / presentTarget.backBufferWidth; // -1.0 ~ 1.0
        // note that the prevVecLength will roughly the same as (presentTarget.vEyePt - presentTarget.vLookAtPt).Length()
        Vector3 targetEyePos = vecEyePostoEyeLookAtPos
                             - 2000.0f
                             * vEyePosToLookAtPosNormalized
                             * vecEyePostoEyeLookAtPos.Length()
                             * zoomDistInScreenPortion;

        // If the zoom overshoots, the offset is shorter than minLookAtPtToEyeDist or points
        // against the old direction (dot ≤ 0), and the eye is placed exactly minLookAtPtToEyeDist
        // from the look-at on the original side, so it can never pass through the look-at point.
        if (targetEyePos.Length() < CursorClerk.minLookAtPtToEyeDist
         || Vector3.Dot(targetEyePos, vecEyePostoEyeLookAtPos) <= 0.0f)
        {
          targetEyePos = CursorClerk.minLookAtPtToEyeDist * vEyePosToLookAtPosNormalized;
        }

        // 20,000,000 meters is the maximum view distance at the moment
        float maximumViewDistanceInMeters = 20000000.0f;
        // The far limit works the same way: the direction is kept and the length is clamped to the
        // maximum view distance.
        if (targetEyePos.Length() > maximumViewDistanceInMeters)
        {
          targetEyePos = maximumViewDistanceInMeters * vEyePosToLookAtPosNormalized;
        }

        // The new eye is measured from the unchanged look-at point.
        Vector3 newEyePt = presentTarget.vEyeLookAtPt + targetEyePos;
        Vector3 newLookAtPt = presentTarget.vEyeLookAtPt;

        vEyePtAfterWheelZoomed = newEyePt;
        vEyeLookAtPtAfterWheelZoomed = newLookAtPt;

        Vector3 vecNewEyePtToLookAtPt = newEyePt - newLookAtPt;
        // The advance rate is the fractional shrink of the eye distance times 1.5. Halving the
        // distance gives (1 - 0.5)·1.5 = 0.75, and doubling it gives (1 - 2)·1.5 = -1.5, which
        // later moves the camera away from targetLookAtPt when zooming out.
        float lookAtPtAdvanceRate = 1.0f - vecNewEyePtToLookAtPt.Length() / prevVecLength;
        lookAtPtAdvanceRate *= 1.5f;

        bool parallelLookatPointAdvanced = false;
        // Orthographic views choose between three behaviours: a parallel slide of the whole
        // camera, keeping the camera position, or keeping both camera and focus.
        if (presentTarget.orthographicView)
        {
          // On a parallel advance the look-at keeps the old eye offset from the new eye, so the
          // whole camera translates along the view direction. targetLookAtPt is shifted by the
          // same amount so that it stays at the same relative place.
          parallelLookatPointAdvanced = AdvanceLookAtPointOnZoomingInOrthographicView;
          if (parallelLookatPointAdvanced)
          {
            // changing look at point coordinate
            newLookAtPt = newEyePt - vecEyePostoEyeLookAtPos;
            targetLookAtPt = targetLookAtPt + (newLookAtPt - presentTarget.vEyeLookAtPt);
          }
          else
          {
            // In the keep-camera modes the eye stays put and the look-at is placed on the far side
            // by the new offset, so the zoom changes the eye distance by moving the look-at
            // instead of the eye.
            if (presentTarget.MaintainCameraPosition || presentTarget.MaintainCameraAndFocusPosition)
            {
              newEyePt = vEyePt;
              newLookAtPt = vEyePt - targetEyePos;

              // Keep camera and focus: both points are restored and the zoom is expressed through
              // orthoScale alone, scaled by the radius ratio; a radius change from 100 to 50
              // halves orthoScale.
              if (presentTarget.MaintainCameraAndFocusPosition)
              {
                float prevRadius = (presentTarget.vEyeLookAtPt - presentTarget.vEyePt).Length();
                
                float newRadius = (newLookAtPt - newEyePt).Length();

                presentTarget.orthoScale = presentTarget.orthoScale * (newRadius / prevRadius);
                // recalculate NewEye position so that radius and position and direction are maintained
                // while altitude and positional stays the same
                newEyePt = presentTarget.vEyePt;
                newLookAtPt = presentTarget.vEyeLookAtPt;

                targetLookAtPt = targetLookAtPt + (newLookAtPt - presentTarget.vEyeLookAtPt);
              } // if presentTarget.MaintainCameraAndFocusPosition
              else
              {
                // In keep-camera mode targetLookAtPt follows the look-at displacement, so the
                // orbital advance below keeps aiming at the same spot.
                targetLookAtPt = targetLookAtPt + (newLookAtPt - presentTarget.vEyeLookAtPt);
              }
            }
            else if (presentTarget.graphicWindow.isTargetLookAtPtZoomClickedOnGeo)
            {
              // When the zoom target was picked on geometry, a negative rate is clamped to zero,
              // so zooming out never drifts away from the picked point.
              lookAtPtAdvanceRate = Math.Max(0, lookAtPtAdvanceRate);
            }
          }
        } // if presentTarget.orthographicView

        // Orbital advance moves eye and look-at together by rate·(target - look-at), so the zoomed
        // distance is kept. For example, rate 0.75 with the target 8 units away moves both points
        // 6 units toward it.
        if (!parallelLookatPointAdvanced
         && lookAtPointAdjustableAtZooming == true
         && canChangeLookAtPt == true
         && presentTarget.graphicWindow.IsViewCornerGadgetCaptured == false)
        {
          // this is orbital zoom making a view look at already existing an 3D object rather than parallel zoom
          // the look at point is zoomed to the direction from current look at point to target look at point
          Vector3 vecFromLookAtPointToTargetLookAtPoint = targetLookAtPt - newLookAtPt;

          Vector3 vecAlbeitShort = vecFromLookAtPointToTargetLookAtPoint * lookAtPtAdvanceRate;
          newEyePt = newEyePt + vecAlbeitShort;
          newLookAtPt = newLookAtPt + vecAlbeitShort;
        }

        // For orthographic views the new camera is applied only when the frustum height
        // 2·d·tan(eyeViewAngle/2) is finite and passes the size test. Otherwise no notification is
        // sent, yet UpdateView still runs. For example, d = 10 at a 90° angle gives a height of
        // 20.
        if (presentTarget.orthographicView)
        {
          float vecLengthEyeVec = (newLookAtPt - newEyePt).Length();
          float heightToLookAtPos = 2.0f * vecLengthEyeVec * (float)Math.Tan(presentTarget.eyeViewAngle / 2.0f);

          if (!float.IsInfinity(heightToLookAtPos) && !float.IsNaN(heightToLookAtPos)
           && (Math.Abs(heightToLookAtPos) < 3.4028233e+36f || heightToLookAtPos < 2.0f / presentTarget.matProj.M11))
          {
            // Before the notification, the eye of an axis-aligned view is snapped back onto its
            // axis at the same distance from the look-at.
            CorrectEyePtOnDirectionalOrthographicView(presentTarget, ref newEyePt, newLookAtPt);

            presentTarget.graphicWindow.OnViewParameterChanged(newEyePt
                                                                 , newLookAtPt
                                                                 , presentTarget.vEyeUp);
          }
        }
        else
        {
          // Perspective views are notified without any magnitude check.
          presentTarget.graphicWindow.OnViewParameterChanged(newEyePt
                                                               , newLookAtPt
                                                               , presentTarget.vEyeUp);
        }

        // The synchronized zoom uses the relative distance change measured before any look-at
        // advance: 100 to 75 gives zoomDelta -0.25, and each other target's eye moves a quarter of
        // the way toward its own look-at. A parallel advance skips this step, because the distance
        // did not change there.
        if (!parallelLookatPointAdvanced && presentTarget.graphicWindow.SynchronizeViewZooming)
        {
          float vecLenAfter = (vEyePtAfterWheelZoomed - vEyeLookAtPtAfterWheelZoomed).Length();
          float vecLenBefore = (vEyePt - vEyeLookAtPt).Length();
          float zoomDelta = (vecLenAfter - vecLenBefore) / (vEyePt - vEyeLookAtPt).Length();

          foreach (PresentTarget prt in presentTarget.graphicWindow.presentTargets)
          {
            // The active target is skipped because its camera was already sent through
            // OnViewParameterChanged.
            if (prt != presentTarget)
            {
              Vector3 vecEyeLookAtPtEyePtRelToNewPos = zoomDelta * (prt.vEyePt - prt.vEyeLookAtPt);

              Vector3 prtNewEyePt = prt.vEyePt + vecEyeLookAtPtEyePtRelToNewPos;

              // Other orthographic targets get the same finite-height test, and their keep-camera
              // modes are mirrored below.
              if (prt.orthographicView)
              {
                Vector3 vecEyePtLookAtPt = prtNewEyePt - prt.vEyeLookAtPt;

                float vecLengthEyeVec = vecEyePtLookAtPt.Length();
                float heightToLookAtPos = 2.0f * vecLengthEyeVec * (float)Math.Tan(prt.eyeViewAngle / 2.0f);

                if (!float.IsInfinity(heightToLookAtPos) && !float.IsNaN(heightToLookAtPos)
           && (Math.Abs(heightToLookAtPos) < 3.4028233e+36f || heightToLookAtPos < 2.0f / prt.matProj.M11))
                {
                  Vector3 vEyeLookAtPtNew = prt.vEyeLookAtPt;
                  if (prt.MaintainCameraPosition || prt.MaintainCameraAndFocusPosition)
                  {
                    // The look-at moves by the eye's displacement reversed and the eye returns to
                    // its old position, so the distance change appears on the look-at side, as on
                    // the active target.
                    vEyeLookAtPtNew = vEyeLookAtPtNew + prt.vEyePt - prtNewEyePt;
                    prtNewEyePt = prtNewEyePt + prt.vEyePt - prtNewEyePt;
                    if (prt.MaintainCameraAndFocusPosition)
                    {
                      // As for the active target, orthoScale absorbs the radius ratio and both
                      // points are restored.
                      float prevRadius = (prt.vEyeLookAtPt - prt.vEyePt).Length();
                      float newRadius = (vEyeLookAtPtNew - prtNewEyePt).Length();

                      prt.orthoScale = prt.orthoScale * (newRadius / prevRadius);
                      // recalculate NewEye position so that radius and position and direction are maintained
                      // while altitude and positional stays the same
                      prtNewEyePt = prt.vEyePt;
                      vEyeLookAtPtNew = prt.vEyeLookAtPt;
                    } // if presentTarget.MaintainCameraAndFocusPosition
                  } // if presentTarget.MaintainCameraPosition

                  // These targets are written directly through CalculateViewMatrix rather than
                  // through the window notification used for the active target.
                  CorrectEyePtOnDirectionalOrthographicView(prt, ref prtNewEyePt, prt.vEyeLookAtPt);
                  prt.CalculateViewMatrix(prtNewEyePt, vEyeLookAtPtNew, prt.vEyeUp);
                } // if ! infinity and not
              }
              else
              {
                // Perspective targets only move their eye; their look-at is kept.
                prt.CalculateViewMatrix(prtNewEyePt, prt.vEyeLookAtPt, prt.vEyeUp);
              }
              // SetAutoViewPlanePosition runs for every other target, even when the orthographic
              // test rejected the new camera.
              prt.SetAutoViewPlanePosition();
            }
          }

          // All views are refreshed once after the loop rather than once per target.
          presentTarget.graphicWindow.UpdateAllViews();
        }

        // This runs on every 3D path, including the one where the orthographic test skipped the
        // notification.
        presentTarget.graphicWindow.UpdateView();
      }

      /// <summary>
      /// Only the eye is rewritten, through ref; the look-at is never changed, so the eye keeps its
      /// distance and only its direction is forced, and the caller must pass the look-at that
      /// belongs to that eye.
      /// </summary>
      private void CorrectEyePtOnDirectionalOrthographicView(PresentTarget prt, ref Vector3 vEyePt, Vector3 vEyeLookAtPt)
      {
        // This method does nothing for 2D pan and zoom. It acts only when the given target is an
        // orthographic view of one of the six axis directions.
        if (prt.Is2DPanZoom)
        {
          return;
        }

        if (prt.orthographicView)
        {
          if (prt.viewType == ViewType.Front || prt.viewType == ViewType.Back
           || prt.viewType == ViewType.Left || prt.viewType == ViewType.Right
           || prt.viewType == ViewType.Top || prt.viewType == ViewType.Bottom)
          {
            Vector3 vecNormalToFrontFacingView = new Vector3(0.0f, 0.0f, 1.0f);
            // Each axis view maps to a unit axis, and the eye is placed at lookAt - d·axis; for
            // Front the axis is +Z, so before the transform the eye sits at distance d on the -Z
            // side of the look-at.
            switch (prt.viewType)
            {
              case ViewType.Front:
                vecNormalToFrontFacingView = new Vector3(0, 0, 1);
                break;
              case ViewType.Back:
                vecNormalToFrontFacingView = new Vector3(0, 0, -1);
                break;
              case ViewType.Left:
                vecNormalToFrontFacingView = new Vector3(1, 0, 0);
                break;
              case ViewType.Right:
                vecNormalToFrontFacingView = new Vector3(-1, 0, 0);
                break;
              case ViewType.Top:
                vecNormalToFrontFacingView = new Vector3(0, -1, 0);
                break;
              case ViewType.Bottom:
                vecNormalToFrontFacingView = new Vector3(0, 1, 0);
                break;
            }

            // TransformNormal ignores the translation part of directionalViewDefinitionMatrix, so
            // only its rotation and scale orient the axis. The distance d is measured before
            // vEyePt is overwritten and is kept exactly only if the transformed axis stays unit
            // length.
            vecNormalToFrontFacingView = Vector3.TransformNormal(vecNormalToFrontFacingView, prt.directionalViewDefinitionMatrix);
            float vecLengthEyeVec = (vEyeLookAtPt - vEyePt).Length();

            // maintain current lookatpt
            vEyePt = vEyeLookAtPt - vecLengthEyeVec * vecNormalToFrontFacingView;
          }
        }
      }

      /// <summary>
      /// Each of the six wrappers sets exactly one direction flag and forwards timeScale unchanged.
      /// </summary>
      public void MoveViewLeft(float timeScale)
      {
        MoveView(timeScale, true, false, false, false, false, false);
      }

      public void MoveViewRight(float timeScale)
      {
        MoveView(timeScale, false, true, false, false, false, false);
      }

      public void MoveViewUp(float timeScale)
      {
        MoveView(timeScale, false, false, true, false, false, false);
      }

      public void MoveViewDown(float timeScale)
      {
        MoveView(timeScale, false, false, false, true, false, false);
      }

      public void MoveViewForward(float timeScale)
      {
        MoveView(timeScale, false, false, false, false, true, false);
      }

      public void MoveViewBackward(float timeScale)
      {
        MoveView(timeScale, false, false, false, false, false, true);
      }

      /// <summary>
      /// Eye and look-at are translated by the same vector, so the view direction and distance
      /// never change. The flags are tested in the order left, right, up, down, forward, backward,
      /// so only the first true one counts, and with none set nothing happens.
      /// </summary>
      public void MoveView(float timeScale, bool left, bool right, bool up, bool down, bool forward, bool backward)
      {
        if (presentTarget.Is2DPanZoom == true)
        {
          return;
        }

        // For forward and backward the screen vector only supplies a step length; their direction
        // is replaced below by the view direction.
        Vector2 v = Vector2.Zero;
        if (left)
        {
          v = new Vector2(1.0f, 0.0f);
        }
        else if (right)
        {
          v = new Vector2(-1.0f, 0.0f);
        }
        else if (up)
        {
          v = new Vector2(0.0f, 1.0f);
        }
        else if (down)
        {
          v = new Vector2(0.0f, -1.0f);
        }
        else if (forward)
        {
          v = new Vector2(-1.0f, 0.0f);
        }
        else if (backward)
        {
          v = new Vector2(1.0f, 0.0f);
        }

        // The step is 0.2·timeScale times the world-space vector returned for the unit screen
        // direction.
        if (v != Vector2.Zero)
        {
          // factor of 0.2f is magic value to adjust cursor movement to world space distance 
          Vector3 viewManipulationVector = viewManipulationVector = 0.2f * timeScale * TransformScreenNormalVectorIntoWoldSpaceNormalVector(v);

          // used to calculate how far the movement of a cursor will get a model
          Vector3 moveVector = Vector3.Zero;
          // In perspective the step grows with the ratio of eye distance to
          // GetScreenCenterPtToEyeLength, so a camera twice as far away moves twice as far per key
          // press; orthographic views use the step as is.
          if (!presentTarget.orthographicView)
          {
            float screenCenterPtToEyeLength = GetScreenCenterPtToEyeLength();

            moveVector = -viewManipulationVector * ((presentTarget.vEyePt - presentTarget.vEyeLookAtPt).Length() / screenCenterPtToEyeLength);
          }
          else
          {
            moveVector = -viewManipulationVector;
          }

          // Forward and backward keep the step length but point along the view direction. Without
          // trackball rotation, the component along vFixedEyeUp is removed first, so the move
          // stays level with that axis.
          if (forward | backward)
          {
            // forward backtward specific calc
            Vector3 eyeToLook = presentTarget.vEyeLookAtPt - presentTarget.vEyePt;
            Vector3 newEyeToLook;
            if (IsTrackBallStyleRotation)
            {
              newEyeToLook = eyeToLook;
            }
            else
            {
              Vector3 eyeUp = My3DUtil.NormalizeVector3(presentTarget.vFixedEyeUp);
              newEyeToLook = eyeToLook - Vector3.Dot(eyeToLook, eyeUp) * eyeUp;
            }
            newEyeToLook = My3DUtil.NormalizeVector3(newEyeToLook);

            if (backward)
            {
              newEyeToLook = -newEyeToLook;
            }

            moveVector = moveVector.Length() * newEyeToLook;
          } // if forward | backward

          // gameModeSpeed multiplies every step, for all six directions.
          moveVector *= gameModeSpeed; // this is for game mode

          // Only the X and Y components are tested; a non-finite step leaves the camera unchanged.
          if (float.IsInfinity(moveVector.X) || float.IsNaN(moveVector.X)
           || float.IsInfinity(moveVector.Y) || float.IsNaN(moveVector.Y))
          {
            return;
          }

          // Adding the same vector to both points keeps the view direction and distance.
          Vector3 newEyeVec = presentTarget.vEyePt + moveVector;
          Vector3 newLookatVec = presentTarget.vEyeLookAtPt + moveVector;

          if (float.IsInfinity(newEyeVec.X) || float.IsNaN(newEyeVec.X)
           || float.IsInfinity(newEyeVec.Y) || float.IsNaN(newEyeVec.Y)
           || float.IsInfinity(newLookatVec.X) || float.IsNaN(newLookatVec.X)
           || float.IsInfinity(newLookatVec.Y) || float.IsNaN(newLookatVec.Y))
          {
            return;
          }

          presentTarget.graphicWindow.OnViewParameterChanged(newEyeVec, newLookatVec, presentTarget.vEyeUp);

          presentTarget.graphicWindow.UpdateView();
        }
      } // procedure MoveView

      /// <summary>
      /// This overload pans without a reference point, using only the cursor delta.
      /// </summary>
      private void PanView()
      {
        PanView(null);
      }

      /// <summary>
      /// The 2D pan uses the negated cursor delta since the saved position. With refZoomPt it
      /// instead brings that pixel to the centre: for centre (400, 300) and reference (500, 300),
      /// cursorMove2D is (100, 0).
      /// </summary>
      private void PanView(ReferenceVector2 refZoomPt)
      {
        if (presentTarget.Is2DPanZoom == true)
        {
          // Despite its name, this multiplier scales both axes of the delta.
          float cursorMoveX = 1.0f;
          if(AbstractGraphicWindow.IsFineNavigationFlagOn)
          {
            cursorMoveX *= AbstractGraphicWindow.fineNavigateSpeed;
          }

          Vector2 cursorMove2D = -new Vector2(cursorMoveX * (xCurrent - xSaved), cursorMoveX * (yCurrent - ySaved));
          float zoomingScreenPtX = xCurrent;
          float zoomingScreenPtY = yCurrent;
          float renderTargetCenterX = 0.5f * presentTarget.renderTarget.Width;
          float renderTargetCenterY = 0.5f * presentTarget.renderTarget.Height;
          if (refZoomPt != null)
          {
            cursorMove2D = -new Vector2(renderTargetCenterX - refZoomPt.v.X, renderTargetCenterY - refZoomPt.v.Y);
            zoomingScreenPtX = renderTargetCenterX;
            zoomingScreenPtY = renderTargetCenterY;
          }

          Matrix mtTransl = Matrix.Translation(zoomingScreenPtX - renderTargetCenterX
                                     , zoomingScreenPtY - renderTargetCenterY
                                     , 0.0f);

          Vector3 pivotPt = new Vector3(renderTargetCenterX, renderTargetCenterY, 0.0f);

          // A missing scale or offset means no zoom (1) and no offset (zero).
          float currentScale = 1.0f;
          if (presentTarget.refProjScale != null)
          {
            currentScale = presentTarget.refProjScale.f;
          }

          Vector2 currentOffset = Vector2.Zero;
          if (presentTarget.refProjOffset != null)
          {
            currentOffset = presentTarget.refProjOffset.v;
          }

          // The pixel delta is divided by the current scale and added to the current offset in
          // pixels, then renormalized. With scale 2, no offset, delta (100, 0) and half-width 400,
          // v.X = 50 and the new X offset is -0.125.
          Vector3 v = new Vector3(cursorMove2D.X, cursorMove2D.Y, 0);
          v = Vector3.TransformCoordinate(v,
                                          Matrix.Scaling(1.0f / currentScale, 1.0f / currentScale, currentScale)
                                        * Matrix.Translation(-currentOffset.X * renderTargetCenterX
                                                           , currentOffset.Y * renderTargetCenterY
                                                           , 1.0f));
          presentTarget.SetProjZoomScale(currentScale, new Vector2(-v.X / renderTargetCenterX, v.Y / renderTargetCenterY), true);
          presentTarget.matProj = presentTarget.matProjOriginal;

          presentTarget.graphicWindow.OnViewParameterChanged(presentTarget.vEyePt
                                                               , presentTarget.vEyeLookAtPt
                                                               , presentTarget.vEyeUp);
          presentTarget.graphicWindow.UpdateAllViews();
          return;
        } //if presentTarget.Is2DPanZoom

        // lookat point stays on a sphere surface whereas view translates to where cursor indicates
        // xCurrent are presently cursor coordinates on a screen
        // xSaved becomes xCurrent in the next step
        // thus, (xCurrent - xSaved) is direction that is towards where cursor direction during drag is
        // get view vector in world space in real coordinates

        Vector3 vViewWorldSpace = Vector3.Zero;
        // The 3D pan uses the cursor's world-space motion, negated, with the same perspective
        // distance scaling as MoveView.
        if (!presentTarget.orthographicView)
        {
          float screenCenterPtToEyeLength = GetScreenCenterPtToEyeLength();

          vViewWorldSpace = -GetCursorMovedVectorInWorldSpace(1.0f, 1.0f) * ((presentTarget.vEyePt - presentTarget.vEyeLookAtPt).Length() / screenCenterPtToEyeLength);
        }
        else
        {
          vViewWorldSpace = -GetCursorMovedVectorInWorldSpace(1.0f, 1.0f);
        }

        // Fine navigation applies after the distance scaling, in both projection modes.
        if (AbstractGraphicWindow.IsFineNavigationFlagOn)
        {
          vViewWorldSpace *= AbstractGraphicWindow.fineNavigateSpeed;
        }

        // A non-finite X or Y component aborts the pan, leaving the camera unchanged.
        if (float.IsInfinity(vViewWorldSpace.X) || float.IsNaN(vViewWorldSpace.X)
           || float.IsInfinity(vViewWorldSpace.Y) || float.IsNaN(vViewWorldSpace.Y))
        {
          return;
        }

        // Both points move by the same vector, and only this target's view is updated, unlike the
        // 2D path.
        Vector3 newEyeVec = presentTarget.vEyePt + vViewWorldSpace;
        Vector3 newLookatVec = presentTarget.vEyeLookAtPt + vViewWorldSpace;

        if (float.IsInfinity(newEyeVec.X) || float.IsNaN(newEyeVec.X)
         || float.IsInfinity(newEyeVec.Y) || float.IsNaN(newEyeVec.Y)
         || float.IsInfinity(newLookatVec.X) || float.IsNaN(newLookatVec.X)
         || float.IsInfinity(newLookatVec.Y) || float.IsNaN(newLookatVec.Y))
        {
          return;
        }

        presentTarget.graphicWindow.OnViewParameterChanged(newEyeVec, newLookatVec, presentTarget.vEyeUp);

        presentTarget.graphicWindow.UpdateView();
      } // method PanView

      /// <summary>
      /// This overload is for mouse rotation: no game keys and a time scale of 0.
      /// </summary>
      private void RotateView()
      {
        RotateView(false, false, false, false, 0);
      }

      // a value of eyeUp is y axis value of each visual object,
      // but usually about 0.0d.
      public void RotateView(bool gameViewUp, bool gameViewDown, bool gameViewLeft, bool gameViewRight, int timeScale)
      {
        // Disabled rotation returns before anything changes; 2D targets spin the projection
        // instead of moving the camera.
        bool gameNavigateMode = presentTarget.graphicWindow.IsInGameNavigationMode;
        if (ViewRotationDisabled)
        {
          return;
        }

        if (presentTarget.Is2DPanZoom == true)
        {
          // A drag across the full back-buffer width is one full turn, so 200 pixels on an
          // 800-pixel buffer is π/2. The result is added to the stored spin angle, so Spin2D
          // receives an absolute angle.
          float spinCursorMoveX = xCurrent - xSaved;
          if (AbstractGraphicWindow.IsFineNavigationFlagOn)
          {
            spinCursorMoveX *= AbstractGraphicWindow.fineNavigateSpeed;
          }

          // this view rotation is defined with its degree amplitude size on presentTarget.backBufferWidth
          float rotateAngle = spinCursorMoveX * 2.0f * (float)Math.PI / presentTarget.backBufferWidth;

          if (presentTarget.refProjSpinAngle != null)
          {
            rotateAngle += presentTarget.refProjSpinAngle.f;
          }
          Spin2D(rotateAngle);
          return;
        }

        // vFixedEyeUpUsed is the turntable axis for every non-trackball step in this method.
        Vector3 vFixedEyeUp = vFixedEyeUpUsed;

        // vector to the view point from a look at point.
        // if this vector y axis value not not > or < 0.0.
        // note that until where eye points to a plane of a look at point (a view plane),
        // where vEyePt.Y != vLookAtPt.Y, eyePtVectorAt earth surface is practically 0.0.
        // vector From the view point to each vertex of the objects

        if (IsTrackBallStyleRotation)
        {
          // Trackball rotation never reverses the horizontal sign.
          viewRotationReversed = false;
        }
        else
        {
          // The flag is set when the world vector returned for screen vector (0, -1) points
          // against vFixedEyeUp; it later flips the horizontal rotation sign.
          Vector3 vec = TransformScreenNormalVectorIntoWoldSpaceNormalVector(new Vector2(0, -1));
          if (Vector3.Dot(vec, vFixedEyeUp) < 0.0f)
          {
            viewRotationReversed = true;
          }
          else
          {
            viewRotationReversed = false;
          }
        }

        // This is the vector from the look-at to the world point under the back-buffer centre. Its
        // cross product with the cursor's world vector gives the pitch axis.
        Vector3 eyePtVectorAtEarthSurface = GetCursorPtInWorldSpace(presentTarget.backBufferWidth / 2.0f, presentTarget.backBufferHeight / 2.0f) - presentTarget.vEyeLookAtPt;
        // if vLookatPt.Y != 0, and eyePtVectorAtEarthSurface.Y != 0, ommitted earth curvature
        float distFromLookAtPtToEyePt = eyePtVectorAtEarthSurface.Length();
        Vector3 viewDirNormalized = eyePtVectorAtEarthSurface * (1.0f / distFromLookAtPtToEyePt);

        // ***** some graphicwindow controller is not rotating view parallel to the earth surface,
        // ***** so this manuver will get a direction vector is perpenticular to the earth surface 
        Vector3 cursorMovedVectorInWorldSpace = GetCursorMovedVectorInWorldSpace(0.0f, 1.0f);

        // Raw cursor deltas since the saved position; only their magnitudes set the angles, and
        // the horizontal sign comes from compensateEyeSignature.
        float cursorMoveY = (yCurrent - ySaved);
        float cursorMoveX = (xCurrent - xSaved);

        // Game keys replace the cursor delta with 1% of the buffer along one axis and the matching
        // world direction; a 600-pixel-high buffer gives 6 pixels. Mouse motion in game mode is
        // halved.
        if (gameNavigateMode)
        {
          if (gameViewDown | gameViewUp | gameViewLeft | gameViewRight)
          {
            Vector2 v = new Vector2(0.0f, 1.0f);
            if (gameViewDown)
            {
              v = new Vector2(0.0f, 1.0f);
            }
            else if (gameViewUp)
            {
              v = new Vector2(0.0f, -1.0f);
            }
            else if (gameViewLeft)
            {
              v = new Vector2(-1.0f, 0.0f);
            }
            else if (gameViewRight)
            {
              v = new Vector2(1.0f, 0.0f);
            }

            cursorMovedVectorInWorldSpace = TransformScreenNormalVectorIntoWoldSpaceNormalVector(v);

            if (gameViewDown | gameViewUp)
            {
              cursorMoveY = 0.01f * presentTarget.backBufferHeight;
              cursorMoveX = 0.0f;
            }
            else if (gameViewLeft | gameViewRight)
            {
              cursorMoveY = 0.0f;
              cursorMoveX = 0.01f * presentTarget.backBufferWidth;
            }
          }
          else
          {
            cursorMoveX *= 0.5f;
            cursorMoveY *= 0.5f;
          }
        }

        if (AbstractGraphicWindow.IsFineNavigationFlagOn)
        {
          cursorMoveX *= AbstractGraphicWindow.fineNavigateSpeed;
          cursorMoveY *= AbstractGraphicWindow.fineNavigateSpeed;
        }

        // calculate how many degrees to move in radian from this pos;
        float rotateDegUpDown = Math.Abs(cursorMoveY) * 2.0f * (float)Math.PI / presentTarget.backBufferHeight;
        float rotateDegLeftRight = Math.Abs(cursorMoveX) * 2.0f * (float)Math.PI / presentTarget.backBufferWidth;

        // A held game key overrides the angle with -(timeScale·0.02°), so timeScale 50 gives -1°;
        // both angles are then scaled by gameModeSpeed.
        if (gameNavigateMode)
        {
          if (gameViewDown | gameViewUp)
          {
            rotateDegUpDown = -Math.Sign(rotateDegUpDown) * Geometry.DegreeToRadian(((float)timeScale) * 0.02f);
          }
          else if (gameViewLeft | gameViewRight)
          {
            rotateDegLeftRight = -Math.Sign(rotateDegLeftRight) * Geometry.DegreeToRadian(((float)timeScale) * 0.02f);
          }

          rotateDegUpDown = rotateDegUpDown * gameModeSpeed;
          rotateDegLeftRight = rotateDegLeftRight * gameModeSpeed;
        }

        // referenceTerrestrialPosMatOnTerrestrial is a vector to the right of the vector looking at that point
        Vector3 referenceTerrestrialPosMatOnTerrestrial = Vector3.Cross(eyePtVectorAtEarthSurface,
                                                                        cursorMovedVectorInWorldSpace);

        // move the center of rotation
        // compensate by adding and substracting translation matrix by the values of the value of vLookAtPt
        Matrix translationMatPt_vLookAtPt = Matrix.Translation(presentTarget.vEyeLookAtPt);
        // The horizontal sign comes from the raw cursor X delta, so it is zero when the cursor has
        // not moved sideways. Reversal flips it, and in game mode the left and right keys force +1
        // and -1.
        float compensateEyeSignature = Math.Sign(xCurrent - xSaved);
        if (viewRotationReversed)
        {
          compensateEyeSignature = -compensateEyeSignature;
        }

        if (gameNavigateMode && gameViewLeft | gameViewRight)
        {
          compensateEyeSignature = gameViewLeft ? 1 : -1;
        }

        Matrix rotationMat = Matrix.Identity;

        bool gameModeSpecificViewPostureManipulation = false;

        // Trackball rotation yaws about the camera's own up vector and then pitches about the
        // cross-product axis. When that axis is zero, only the yaw is applied, since it cannot
        // serve as a rotation axis.
        if (IsTrackBallStyleRotation)
        {
          if (referenceTerrestrialPosMatOnTerrestrial != Vector3.Zero)
          {
            rotationMat = Matrix.RotationAxis(presentTarget.vEyeUp, compensateEyeSignature * rotateDegLeftRight)
                        * Matrix.RotationAxis(referenceTerrestrialPosMatOnTerrestrial, -rotateDegUpDown);
          }
          else
          {
            rotationMat = Matrix.RotationAxis(presentTarget.vEyeUp, compensateEyeSignature * rotateDegLeftRight);
          }
        }
        else
        {
          // Turntable rotation yaws about the fixed up axis, which is flipped into the same
          // hemisphere as the centre vector so the angle lies between 0 and 90°. Below 1° yaw
          // stops, and between 1° and 5° it is scaled by (angle/5°)², so 2.5° gives 0.25.
          Vector3 vEyePtNormalized = My3DUtil.NormalizeVector3(eyePtVectorAtEarthSurface);
          Vector3 vFixedUpNormalized = My3DUtil.NormalizeVector3(vFixedEyeUp);

          if (Vector3.Dot(vEyePtNormalized, vFixedUpNormalized) < 0)
          {
            vFixedUpNormalized = -vFixedUpNormalized;
          }

          float angleEyeLatFixdUp = My3DUtil.GetAngleBetweenTwoVectors(vEyePtNormalized, vFixedUpNormalized);
          float angleEyeLatTrgtAngle = Geometry.DegreeToRadian(5.0f);

          if (angleEyeLatFixdUp < Geometry.DegreeToRadian(1.0f))
          {
            rotateDegLeftRight = 0;
          }
          else if (angleEyeLatFixdUp < angleEyeLatTrgtAngle)
          {
            // decrease speed celratraly according to lat toward 0 lat
            float weighter = angleEyeLatFixdUp / angleEyeLatTrgtAngle;
            rotateDegLeftRight = rotateDegLeftRight * weighter * weighter;
          }

          // Close to the fixed axis in game mode, the recomputed up vector is replaced later by
          // the rotated previous up vector.
          if (gameNavigateMode)
          {
            if (angleEyeLatFixdUp < Geometry.DegreeToRadian(5.0f))
            {
              gameModeSpecificViewPostureManipulation = true;
            }
          }

          if (referenceTerrestrialPosMatOnTerrestrial != Vector3.Zero)
          {
            rotationMat = Matrix.RotationAxis(vFixedEyeUp, compensateEyeSignature * rotateDegLeftRight)
                            * Matrix.RotationAxis(referenceTerrestrialPosMatOnTerrestrial, -rotateDegUpDown);
          }
          else
          {
            rotationMat = Matrix.RotationAxis(vFixedEyeUp, compensateEyeSignature * rotateDegLeftRight);
          }
        }

        // The current up vector from GetEyeUpVector is rotated together with the camera below.
        Vector3 newUpVec = GetEyeUpVector(presentTarget
                                            , presentTarget.vEyePt
                                            , presentTarget.vEyeLookAtPt
                                            , presentTarget.vEyeUp
                                            , vFixedEyeUp
                                            , presentTarget.vEyeUp);

        // rotate up vector in case of 6 directional view
        Vector3 newEyePt = presentTarget.vEyePt;
        Vector3 newLookAtPt = presentTarget.vEyeLookAtPt;

        // Game mode turns the look-at about a fixed eye, like looking around; otherwise the eye
        // orbits the fixed look-at.
        if (gameNavigateMode)
        {
          newLookAtPt = newLookAtPt - newEyePt;
          newLookAtPt = Vector3.TransformCoordinate(newLookAtPt, rotationMat);
          newLookAtPt = newLookAtPt + newEyePt;
        }
        else
        {
          newEyePt = newEyePt - newLookAtPt;
          newEyePt = Vector3.TransformCoordinate(newEyePt, rotationMat);
          newEyePt = newEyePt + newLookAtPt;
        }

        newUpVec = Vector3.TransformNormal(newUpVec, rotationMat);
        newUpVec.Normalize();

        // The old up vector, rotated, is compared with the up vector recomputed for the new eye;
        // the angle between them about the new view direction is the roll used for the pivot
        // correction.
        Vector3 newUpVecB4 = presentTarget.vEyeUp;
        newUpVecB4 = Vector3.TransformNormal(newUpVecB4, rotationMat);

        Vector3 newUpVecMayNeedToCompensate = GetEyeUpVector(presentTarget, newEyePt, presentTarget.vEyeLookAtPt
                                                            , newUpVec, vFixedEyeUp, presentTarget.vEyeUp);

        if (gameModeSpecificViewPostureManipulation)
        {
          newUpVecMayNeedToCompensate = newUpVecB4;
        }

        // Pivot compensation uses the stored rotation centre; game mode turns it off.
        ReferenceVector3 refViewRotationCenter = presentTarget.refViewRotationCenter;

        if (gameNavigateMode)
        {
          refViewRotationCenter = null;
        }

        float rollAngle = My3DUtil.GetAngleBetweenTwoVectors(newUpVecB4, newUpVecMayNeedToCompensate
                                                 , presentTarget.vEyeLookAtPt - newEyePt);

        ReferenceVector3 vPivotPointScrUsedToCalcRot = null;

        if (refViewRotationCenter != null)
        {
          // Once the pivot projects outside the buffer (a coordinate of 0 counts as outside),
          // rotationPivotOutOfSight is set; these methods only ever set it to true, so
          // compensation stays off while it remains set.
          Vector2 vPivotPointScr = GetScreenPtFromWorldSpacePt(refViewRotationCenter.v);

          if (rotationPivotOutOfSight || vPivotPointScr.X <= 0 || vPivotPointScr.X > presentTarget.backBufferWidth
           || vPivotPointScr.Y <= 0 || vPivotPointScr.Y > presentTarget.backBufferHeight)
          {
            vPivotPointScrUsedToCalcRot = null;
            rotationPivotOutOfSight = true; // comming out of sight it will keep ignoring
          }
          else
          {
            // The pivot is rotated about newLookAtPt by the roll and by rotationMat. Adding the
            // difference between the pivot and its rotated image to both eye and look-at makes the
            // camera turn about the pivot rather than about the look-at point.
            vPivotPointScrUsedToCalcRot = new ReferenceVector3(
                Vector3.TransformCoordinate(refViewRotationCenter.v - newLookAtPt
                                              , Matrix.RotationAxis(presentTarget.vEyeLookAtPt
                                                                  - presentTarget.vEyePt
                                                                  , rollAngle)
                                               * rotationMat)
                    + newLookAtPt);
          }
        }

        Vector3 newEyePtCompensated = newEyePt;
        // Outside game mode the look-at stays where it was, because only the eye orbited.
        Vector3 newLookAtPtCompensated = presentTarget.vEyeLookAtPt;

        if (gameNavigateMode)
        {
          newLookAtPtCompensated = newLookAtPt;
        }

        if (vPivotPointScrUsedToCalcRot != null)
        {
          Vector3 cmpnstdOffset = refViewRotationCenter.v - vPivotPointScrUsedToCalcRot.v;
          newEyePtCompensated = newEyePtCompensated + cmpnstdOffset;
          newLookAtPtCompensated = newLookAtPtCompensated + cmpnstdOffset;
        }

        // Any 3D rotation marks the view Custom, so CorrectEyePtOnDirectionalOrthographicView
        // stops snapping this target's eye to an axis.
        presentTarget.viewType = ViewType.Custom; // set view type to custom so the user will notice this

        presentTarget.graphicWindow.OnViewParameterChanged(newEyePtCompensated
                                                             , newLookAtPtCompensated
                                                             , newUpVecMayNeedToCompensate);

        presentTarget.graphicWindow.UpdateView();
      } // RotateView

      /// <summary>
      /// The scale is kept and the spin is set to the absolute rotateAngle. When both an offset and
      /// a previous angle exist, the origin is mapped back through the old rotation, projection and
      /// offset, then forward through the new rotation and projection; with an unchanged angle the
      /// offset comes back unchanged.
      /// </summary>
      private void Spin2D(float rotateAngle)
      {
        float currentScale = 1.0f;
        if (presentTarget.refProjScale != null)
        {
          currentScale = presentTarget.refProjScale.f;
        }

        Vector2 currentOffset = Vector2.Zero;
        if (presentTarget.refProjOffset != null)
        {
          currentOffset = presentTarget.refProjOffset.v;
          if (presentTarget.refProjSpinAngle != null)
          {
            float prevAngle = presentTarget.refProjSpinAngle.f;
            Matrix mtTransl = Matrix.Translation(currentOffset.X
                                       , currentOffset.Y
                                       , 0.0f);

            Vector3 v = Vector3.TransformCoordinate(new Vector3(0.0f, 0.0f, 0.0f),
                                            Matrix.Invert(
                                                  Matrix.RotationZ(prevAngle)
                                                 * presentTarget.matProjOriginal
                                                 * mtTransl
                                              )
                                            );
            v = Vector3.TransformCoordinate(v, Matrix.RotationZ(rotateAngle) * presentTarget.matProjOriginal);
            currentOffset.X = -v.X;
            currentOffset.Y = -v.Y;
          }
        }

        // The spin angle goes into the fourth argument; scale and recomputed offset are stored
        // together with it.
        presentTarget.SetProjZoomScale(currentScale, currentOffset, false, rotateAngle);

        presentTarget.matProj = presentTarget.matProjOriginal;

        presentTarget.graphicWindow.OnViewParameterChanged(presentTarget.vEyePt
                                                               , presentTarget.vEyeLookAtPt
                                                               , presentTarget.vEyeUp);
        presentTarget.graphicWindow.UpdateAllViews();
      }

      /// <summary>
      /// This is a mouse-only orbit with no 2D path, no game keys and no slowdown near the fixed
      /// axis. It reads viewRotationReversed but never updates it, and it uses
      /// presentTarget.vFixedEyeUp directly.
      /// </summary>
      private void RotateView_Original()
      {
        if (ViewRotationDisabled)
        {
          return;
        }

        // a value of eyeUp is y axis value of each visual object,
        // but usually about 0.0d.

        // vector to the view point from a look at point.
        // if this vector y axis value not not > or < 0.0.
        // note that until where eye points to a plane of a look at point (a view plane),
        // where vEyePt.Y != vLookAtPt.Y, eyePtVectorAtEarthSurface is practically 0.0.
        // vector From the view point to each vertex of the objects

        Vector3 eyePtVectorAtEarthSurface = GetCursorPtInWorldSpace(presentTarget.backBufferWidth / 2.0f, presentTarget.backBufferHeight / 2.0f) - presentTarget.vEyeLookAtPt;
        // if vLookatPt.Y != 0, and eyePtVectorAtEarthSurface.Y != 0, ommitted earth curvature
        float distFromLookAtPtToEyePt = eyePtVectorAtEarthSurface.Length();
        Vector3 viewDirNormalized = eyePtVectorAtEarthSurface * (1.0f / distFromLookAtPtToEyePt);

        // ***** some graphicwindow controller is not rotating view parallel to the earth surface,
        // ***** so this manuver will get a direction vector is perpenticular to the earth surface 
        Vector3 cursorMovedVectorInWorldSpace = GetCursorMovedVectorInWorldSpace(0.0f, 1.0f);

        // The angles are built from absolute deltas, and the sign of the horizontal turn comes
        // only from compensateEyeSignature, exactly as in RotateView.
        float cursorMoveY = System.Math.Abs(yCurrent - ySaved);
        float cursorMoveX = System.Math.Abs(xCurrent - xSaved);

        // calculate how many degrees to move in radian from this pos;
        float rotateDegUpDown = cursorMoveY * 2 * (float)Math.PI / presentTarget.backBufferHeight;
        float rotateDegLeftRight = cursorMoveX * 2 * (float)Math.PI / presentTarget.backBufferWidth;

        // referenceTerrestrialPosMatOnTerrestrial is a vector to the right of the vector looking at that point
        Vector3 referenceTerrestrialPosMatOnTerrestrial = Vector3.Cross(eyePtVectorAtEarthSurface,
                                                                        cursorMovedVectorInWorldSpace);

        // move the center of rotation
        // compensate by adding and substracting translation matrix by the values of the value of vLookAtPt
        Matrix translationMatPt_vLookAtPt = Matrix.Translation(presentTarget.vEyeLookAtPt);
        float compensateEyeSignature = Math.Sign(xCurrent - xSaved);
        if (viewRotationReversed)
        {
          compensateEyeSignature = -compensateEyeSignature;
        }

        Matrix rotationMat = Matrix.Identity;

        if (IsTrackBallStyleRotation)
        {
          if (referenceTerrestrialPosMatOnTerrestrial != Vector3.Zero)
          {
            rotationMat = Matrix.RotationAxis(presentTarget.vEyeUp, compensateEyeSignature * rotateDegLeftRight)
                        * Matrix.RotationAxis(referenceTerrestrialPosMatOnTerrestrial, -rotateDegUpDown);
          }
          else
          {
            rotationMat = Matrix.RotationAxis(presentTarget.vEyeUp, compensateEyeSignature * rotateDegLeftRight);
          }
        }
        else
        {
          if (referenceTerrestrialPosMatOnTerrestrial != Vector3.Zero)
          {
            rotationMat = Matrix.RotationAxis(presentTarget.vFixedEyeUp, compensateEyeSignature * rotateDegLeftRight)
                            * Matrix.RotationAxis(referenceTerrestrialPosMatOnTerrestrial, -rotateDegUpDown);
          }
          else
          {
            rotationMat = Matrix.RotationAxis(presentTarget.vFixedEyeUp, compensateEyeSignature * rotateDegLeftRight);
          }
        }

        Vector3 newUpVec = GetEyeUpVector(presentTarget
                                            , presentTarget.vEyePt
                                            , presentTarget.vEyeLookAtPt
                                            , presentTarget.vEyeUp
                                            , presentTarget.vFixedEyeUp
                                            , presentTarget.vEyeUp);

        // rotate up vector in case of 6 directional view

        Vector3 newEyePt = presentTarget.vEyePt;

        // entire tranformations
        newEyePt = Vector3.TransformCoordinate(newEyePt
                                              , Matrix.Invert(translationMatPt_vLookAtPt) * rotationMat * translationMatPt_vLookAtPt);

        // TransformNormal ignores translation, so the extra translation matrix has no effect here;
        // the up vector is only rotated.
        newUpVec = Vector3.TransformNormal(newUpVec, rotationMat * translationMatPt_vLookAtPt);
        newUpVec.Normalize();

        Vector3 newUpVecB4 = presentTarget.vEyeUp;
        newUpVecB4 = Vector3.TransformNormal(newUpVecB4, rotationMat);

        Vector3 newUpVecMayNeedToCompensate = GetEyeUpVector(presentTarget, newEyePt, presentTarget.vEyeLookAtPt
                                                            , newUpVec, presentTarget.vFixedEyeUp, presentTarget.vEyeUp);

        ReferenceVector3 refViewRotationCenter = presentTarget.refViewRotationCenter;

        float rollAngle = My3DUtil.GetAngleBetweenTwoVectors(newUpVecB4, newUpVecMayNeedToCompensate
                                                 , presentTarget.vEyeLookAtPt - newEyePt);

        ReferenceVector3 vPivotPointScrUsedToCalcRot = null;

        if (refViewRotationCenter != null)
        {
          Vector2 vPivotPointScr = GetScreenPtFromWorldSpacePt(refViewRotationCenter.v);

          if (rotationPivotOutOfSight || vPivotPointScr.X <= 0 || vPivotPointScr.X > presentTarget.backBufferWidth
           || vPivotPointScr.Y <= 0 || vPivotPointScr.Y > presentTarget.backBufferHeight)
          {
            vPivotPointScrUsedToCalcRot = null;
            rotationPivotOutOfSight = true; // comming out of sight it will keep ignoring
          }
          else
          {
            // Here the rotation about the look-at is built as inverse translation, roll, rotation,
            // translation, which is the same pivot mapping RotateView forms by subtracting and
            // adding newLookAtPt.
            vPivotPointScrUsedToCalcRot = new ReferenceVector3(
                Vector3.TransformCoordinate(refViewRotationCenter.v
                                              , Matrix.Invert(translationMatPt_vLookAtPt)
                                                 * Matrix.RotationAxis(presentTarget.vEyeLookAtPt
                                                                     - presentTarget.vEyePt
                                                                     , rollAngle)
                                                 * rotationMat
                                                 * translationMatPt_vLookAtPt));
          }
        }

        Vector3 newEyePtCompensated = newEyePt;
        Vector3 newLookAtPtCompensated = presentTarget.vEyeLookAtPt;
        if (vPivotPointScrUsedToCalcRot != null)
        {
          Vector3 cmpnstdOffset = refViewRotationCenter.v - vPivotPointScrUsedToCalcRot.v;
          newEyePtCompensated = newEyePtCompensated + cmpnstdOffset;
          newLookAtPtCompensated = newLookAtPtCompensated + cmpnstdOffset;
        }

        // As in RotateView, any rotation leaves the view typed Custom, even a zero-angle one.
        presentTarget.viewType = ViewType.Custom; // set view type to custom so the user will notice this

        presentTarget.graphicWindow.OnViewParameterChanged(newEyePtCompensated
                                                               , newLookAtPtCompensated
                                                               , newUpVecMayNeedToCompensate);

        presentTarget.graphicWindow.UpdateView();
      } // RotateView_Original
    }
  }
}
