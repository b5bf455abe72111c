/*
 * Places the eye of 3D viewports so that content fits, zooms to a dragged rectangle, resets views
 * to a default diagonal or a camera's pose, turns the view horizontal, and copies or pastes one
 * viewport's settings. Each change first calls RecordViewParemeters to store the current view,
 * with -1 standing for all views. It then builds a new eye position and look-at point and commits
 * them through SetEyeViewByEyeVector or CalculateViewMatrix. It finishes with OnViewChanged and a
 * redraw. In 2D pan-zoom mode most operations return early or use a 2D path, and most of them
 * detach the viewport's camera through DisableCamera first.
 */
using System;
using System.Collections;
using SlimDX;
using System.Windows.Forms;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {

        public partial class ViewControlManager
        {

            /// <summary>
            /// Fits the content into the selected viewport, or into every viewport when allViews is
            /// set. Model design mode fits the designer's best-fit point. Other modes fit a
            /// bounding sphere around the visible characters. With nothing to fit, the eye is
            /// placed far out from the origin.
            /// </summary>
            private void SetBestFitAllView(bool recordKey, bool allViews)
            {
                if (recordKey)
                {
                    // The view is recorded before any target is touched, so the stored state is
                    // the one from before the fit.
                    RecordViewParemeters(allViews ? -1 : graphicWindow.SelectedPresentTargetIndex);
                }
                // Each target in turn becomes CurrentPresentTarget during the loop, so the
                // original one is kept here and put back after all targets are done.
                PresentTarget storedWindow = graphicWindow.CurrentPresentTarget;
                foreach (PresentTarget ptv in graphicWindow.presentTargets)
                {
                    // Targets in 2D pan-zoom mode and targets driven by a camera keep their view;
                    // fitting applies only to free 3D viewports.
                    if (ptv.Is2DPanZoom || graphicWindow.GetCamera(ptv.index) != null) continue;
                    // The switch happens before the active, hidden and selection checks, so a
                    // skipped target can still be current until the next iteration or the final
                    // restore.
                    graphicWindow.CurrentPresentTarget = ptv;
                    if (!ptv.active || ptv.hidden) continue;
                    if (ptv != graphicWindow.selectedPresentTarget && !allViews) continue;
                    // Two passes are made. The second pass takes its direction from the view the
                    // first pass produced and passes kk == 1 to GetBestFitViewInfo, so the fit is
                    // refined from the new viewpoint.
                    for (int kk = 0 ; kk < 2 ; ++kk)
                    {
                        Vector3 direct;
                        // An identity projection gives no usable view direction, so a fixed
                        // diagonal direction is used. Otherwise the eye is placed back along the
                        // ray through the viewport centre, which keeps the current viewing
                        // direction.
                        if (graphicWindow.device.GetTransform(TransformState.Projection) == Matrix.Identity)
                        {
                            direct = new Vector3(-1.0f, 0.5f, -1.0f);
                        }
                        else
                        {
                            Vector3 rayPoint = Vector3.Zero;
                            Vector3 rayVector = Vector3.Zero;
                            graphicWindow.cursorClerk.GetCursorPtAndDirInWorldSpace(graphicWindow.device.Viewport.Width / 2.0f, graphicWindow.device.Viewport.Height / 2.0f, out rayPoint, out rayVector);
                            direct = -rayVector;
                        }
                        // direct is normalized here and later scaled to a distance, so its length
                        // always comes from the fit and never from the ray.
                        direct.Normalize();
                        if (graphicWindow.designMode == AnimationDesignGraphicWindow.DesignMode.modelDesign)
                        {
                            ptv.orthoScale = 1.0f;
                            Vector3 eyeLookAtPoint = graphicWindow.selectedPresentTarget.vEyeLookAtPt;
                            Vector3 eyeUpVector = graphicWindow.selectedPresentTarget.vEyeUp;
                            Vector3 refCursorPoint;
                            float cursorDistFromViewPlane;
                            bool viewObjectNotSelected;
                            graphicWindow.modelDesigner.GetBestFitViewInfo(ptv, true, false, kk == 1, out refCursorPoint, out cursorDistFromViewPlane, out viewObjectNotSelected);
                            if (!viewObjectNotSelected)
                            {
                                float viewingAngle = 1.2f * graphicWindow.eyeViewAngle;
                                // The distance makes the half-extent, with a 1.5 margin, fit in
                                // half of a view angle widened by 1.2. For example, with
                                // cursorDistFromViewPlane 2 and eyeViewAngle 0.8 rad, tan(0.48) is
                                // about 0.52, so the distance is about 5.76 unless
                                // CursorClerk.minLookAtPtToEyeDist is larger.
                                float pointDist = Math.Max(CursorClerk.minLookAtPtToEyeDist, Math.Max(1e-5f, 1.5f * cursorDistFromViewPlane / (float)Math.Tan(viewingAngle / 2.0)));
                                direct *= pointDist;
                                eyeLookAtPoint = refCursorPoint;
                                // The up vector is worked out for the new eye position (direct +
                                // look-at) so it stays consistent with the new viewing direction.
                                eyeUpVector = CursorClerk.GetEyeUpVector(ptv, direct + eyeLookAtPoint, eyeLookAtPoint, graphicWindow.vEyeUp, graphicWindow.vFixedEyeUp, graphicWindow.vEyeUp);
                            }
                            else
                            {
                                // With no fit object, the view looks at the world origin from 1000
                                // × VolumeScale away, and the near and far planes go back to their
                                // defaults scaled by VolumeScale.
                                graphicWindow.vEyeLookAtPt = Vector3.Zero;
                                direct *= 1000.0f * graphicWindow.VolumeScale;
                                eyeLookAtPoint = graphicWindow.vEyeLookAtPt;
                                eyeUpVector = CursorClerk.GetEyeUpVector(ptv, direct + graphicWindow.vEyeLookAtPt, graphicWindow.vEyeLookAtPt, graphicWindow.vEyeUp, graphicWindow.vFixedEyeUp, graphicWindow.vEyeUp);
                                graphicWindow.nearViewPlanePos = AbstractGraphicWindow.defaultNearViewPlanePos * graphicWindow.VolumeScale;
                                graphicWindow.farViewPlanePos = AbstractGraphicWindow.defaultFarViewPlanePos * graphicWindow.VolumeScale;
                            }
                            graphicWindow.SetEyeViewByEyeVector(direct, eyeLookAtPoint, eyeUpVector);
                        }
                        else
                        {
                            // Only characters marked isDesignVisible add to the bounding sphere,
                            // so hidden characters don't enlarge the fit.
                            ArrayList visibleCharacters = new ArrayList();
                            foreach (Character ch in graphicWindow.containedCharacters)
                            {
                                if (ch.isDesignVisible) visibleCharacters.Add(ch);
                            }

                            if (visibleCharacters.Count > 0)
                            {
                                Vector3 geometryCenter;
                                float geometryRadius;

                                CalculateCharactersGeometryCombinedData(visibleCharacters, out geometryCenter, out geometryRadius);
                                // A near-zero combined radius gives no usable distance, so the
                                // fit passes for this view stop and the loop moves to the next view.
                                if (geometryRadius < 1e-5) break;
                                // The sine is used, not the tangent, because a sphere of radius r
                                // fits inside a view cone of half-angle a when the centre is r /
                                // sin(a) away. For example, with r = 10 and eyeViewAngle π/4,
                                // sin(π/8) is about 0.383, so the eye goes about 39.2 units from
                                // the centre.
                                direct *= Math.Max(1e-5f, 1.5f * geometryRadius / (float)Math.Sin(graphicWindow.eyeViewAngle / 2.0));
                                graphicWindow.SetEyeViewByEyeVector(direct, geometryCenter, CursorClerk.GetEyeUpVector(ptv, direct + geometryCenter, geometryCenter, graphicWindow.vEyeUp, graphicWindow.vFixedEyeUp, graphicWindow.vEyeUp));
                            }
                            else
                            {
                                // With no visible characters the same fallback as in model design
                                // applies: the view looks at the origin from 1000 × VolumeScale
                                // away, and the view planes are reset.
                                graphicWindow.vEyeLookAtPt = Vector3.Zero;
                                direct *= 1000.0f * graphicWindow.VolumeScale;
                                graphicWindow.SetEyeViewByEyeVector(direct, graphicWindow.vEyeLookAtPt, CursorClerk.GetEyeUpVector(ptv, direct + graphicWindow.vEyeLookAtPt, graphicWindow.vEyeLookAtPt, graphicWindow.vEyeUp, graphicWindow.vFixedEyeUp, graphicWindow.vEyeUp));
                                graphicWindow.nearViewPlanePos = AbstractGraphicWindow.defaultNearViewPlanePos * graphicWindow.VolumeScale;
                                graphicWindow.farViewPlanePos = AbstractGraphicWindow.defaultFarViewPlanePos * graphicWindow.VolumeScale;
                            }
                        }
                        // When rotation keeps the world up axis, a Custom view that uses neither
                        // trackball rotation nor the default directional matrix has its view
                        // matrix rebuilt and marked changed, so the new eye setting takes effect
                        // in that matrix.
                        if (graphicWindow.UseWorldUpAxisInViewportRotation || ptv.UseWorldUpAxisInViewportRotation_IndividualViewport)
                        {
                            if (!CursorClerk.IsTrackBallStyleRotation && !PresentTarget.IsDefaultDirectionalViewDefinitionMatrix && ptv.viewType == AbstractGraphicWindow.ViewType.Custom)
                            {
                                ptv.RefreshViewMatrix();
                                ptv.changeFlags.viewChanged = true;
                            }
                        }
                        // The near and far planes are fitted again after each pass, because the
                        // eye distance has just changed.
                        ptv.SetAutoViewPlanePosition();
                    }
                }
                // Notification and redraw happen once, after all targets are done; only then is
                // the caller's current target put back.
                graphicWindow.OnViewChanged();
                graphicWindow.UpdateAllViews();
                graphicWindow.CurrentPresentTarget = storedWindow;
            }

            /// <summary>
            /// Takes a snapshot of the view state into copiedViewKey; PasteViewportSettings later
            /// applies that snapshot to whichever viewport is selected then.
            /// </summary>
            public void CopyViewportSettings()
            {
                copiedViewKey = new ViewRecord(this, graphicWindow);
            }

            public void PasteViewportSettings()
            {
                // A paste needs both a snapshot and a selected viewport recorded in it; otherwise
                // nothing happens.
                if (copiedViewKey != null && copiedViewKey.selectedPrt != null)
                {
                    // The selected view is recorded before the paste, with the extra true flag,
                    // even when no matching parameters are found below.
                    RecordViewParemeters(graphicWindow.SelectedPresentTargetIndex, true);

                    ViewControlManager.ViewRecord.ViewParameters viewParameter = null;
                    // Only the parameters of the viewport that was selected at copy time are used.
                    // They are applied to the viewport selected now, so a view can move from one
                    // viewport to another.
                    foreach (ViewControlManager.ViewRecord.ViewParameters vp in copiedViewKey.viewParameters)
                    {
                        if (vp.presentTarget == copiedViewKey.selectedPrt)
                        {
                            viewParameter = vp;
                            break;
                        }
                    }
                    if (viewParameter != null)
                    {
                        viewParameter.Apply(graphicWindow.selectedPresentTarget, true);
                        graphicWindow.OnViewChanged();
                        graphicWindow.UpdateAllViews();
                    }
                }
            }

            /// <summary>
            /// Sets the field of view back to π/4 (45°). Does nothing in 2D pan-zoom mode.
            /// </summary>
            public void ResetFOV()
            {

                if (PanZoom2D)
                {
                    return;
                }

                CameraCharacter cameracharacter = graphicWindow.GetCamera(graphicWindow.SelectedPresentTargetIndex);
                // When a camera drives the viewport, the camera's angle is changed instead of the
                // viewport's, so the setting stays with the camera.
                if (cameracharacter != null)
                {
                    cameracharacter.EyeViewAngle = (float)(Math.PI / 4.0);
                    graphicWindow.UpdateAllViews();
                }
                else
                {
                    // A free viewport must rebuild its projection matrix after the angle changes,
                    // or the new angle would not show.
                    graphicWindow.selectedPresentTarget.eyeViewAngle = (float)(Math.PI / 4.0);
                    graphicWindow.selectedPresentTarget.RefreshProjectionMatrix();
                    graphicWindow.UpdateAllViews();
                }
            }

            /// <summary>
            /// Zooms to the rectangle dragged from ptA to ptB. Dragging left to right (ptA.X &lt;
            /// ptB.X) zooms in so the box fills the view. Dragging right to left zooms out, by an
            /// amount set by how much of the view the box leaves uncovered.
            /// </summary>
            public void WindowZoom(System.Drawing.Point ptA, System.Drawing.Point ptB)
            {

                // A box under 4 pixels in either dimension counts as a click, not a drag, and is
                // ignored.
                if (Math.Abs(ptA.X - ptB.X) < 4 || Math.Abs(ptA.Y - ptB.Y) < 4)
                {
                    return;
                }

                DisableCamera();
                PresentTarget ptv = graphicWindow.selectedPresentTarget;

                if (PanZoom2D)
                {
                    float dZoom;
                    Vector2 pos2D = new Vector2(0.5f * (ptA.X + ptB.X), 0.5f * (ptA.Y + ptB.Y));

                    float width = ptv.renderTarget.Width;
                    float height = ptv.renderTarget.Height;
                    float widthQ = Math.Abs(ptA.X - ptB.X);
                    float heightQ = Math.Abs(ptA.Y - ptB.Y);

                    if (ptA.X < ptB.X)
                    {
                        // Zoom-in factor is the smaller of the two screen-to-box ratios, at least
                        // 1 and at most 10. For example, an 800×600 target with a 200×100 box
                        // gives 4 and 6, so dZoom is 4.
                        float r1 = Math.Max(1.0f, width / (float)widthQ);
                        float r2 = Math.Max(1.0f, height / (float)heightQ);
                        dZoom = Math.Min(10.0f, Math.Min(r1, r2));
                    }
                    else
                    {
                        // Zoom-out factor is the uncovered share of the target. For example,
                        // 800×600 with a 200×100 box gives 600/800 = 0.75 and 500/600 ≈ 0.83, so
                        // dZoom is 0.75. A box as large as the target returns before recording.
                        widthQ = width - widthQ;
                        heightQ = height - heightQ;
                        if (widthQ <= 0 || heightQ <= 0) return;
                        float r1 = widthQ / width;
                        float r2 = heightQ / height;
                        dZoom = Math.Min(r1, r2);
                    }
                    RecordViewParemeters(graphicWindow.SelectedPresentTargetIndex);
                    ptv.cursorClerk.WindowZoomView2D(pos2D, dZoom);
                }
                else
                {
                    bool viewAll = false;
                    RecordViewParemeters(viewAll ? -1 : graphicWindow.SelectedPresentTargetIndex);
                    // The first guess for refPt lies along the ray through the box centre, at the
                    // depth where its projection on the current look direction equals the distance
                    // from the screen-centre point to the look-at point.
                    Vector2 midPt = 0.5f * new Vector2(ptA.X + ptB.X, ptA.Y + ptB.Y);
                    Vector3 dOrigin = Vector3.Zero;
                    Vector3 dDir = Vector3.Zero;
                    graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(midPt.X, midPt.Y, out dOrigin, out dDir);
                    Vector2 dScreenCenter = 0.5f * new Vector2(graphicWindow.selectedPresentTarget.backBufferWidth, graphicWindow.selectedPresentTarget.backBufferHeight);
                    Vector3 vCamLook = graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtInWorldSpace(dScreenCenter.X, dScreenCenter.Y);
                    Vector3 cameraToLookDir = graphicWindow.selectedPresentTarget.vEyeLookAtPt - vCamLook;
                    float refDist = cameraToLookDir.Length();
                    cameraToLookDir = My3DUtil.NormalizeVector3(cameraToLookDir);
                    Vector3 refPt = dOrigin + (refDist / Vector3.Dot(cameraToLookDir, dDir)) * dDir;
                    // Geometry under the box centre takes the place of that guess. On a miss, rows
                    // are tried alternately below and above the centre, up to half the box height.
                    // Then columns are tried left and right, up to half the box width. For
                    // example, a 40-pixel-high box tries offsets 1 to 19.
                    ReferenceVector3 cip = GetCursorInterceptPoint(midPt.X, midPt.Y);
                    if (cip == null)
                    {
                        for (int i = 1 ; i < Math.Abs(ptA.Y - ptB.Y) / 2 ; ++i)
                        {
                            cip = GetCursorInterceptPoint(midPt.X, midPt.Y + i);
                            if (cip == null) cip = GetCursorInterceptPoint(midPt.X, midPt.Y - i);
                            if (cip != null) break;
                        }
                    }
                    if (cip == null)
                    {
                        for (int i = 1 ; i < Math.Abs(ptA.X - ptB.X) / 2 ; ++i)
                        {
                            cip = GetCursorInterceptPoint(midPt.X + i, midPt.Y);
                            if (cip == null) cip = GetCursorInterceptPoint(midPt.X - i, midPt.Y);
                            if (cip != null) break;
                        }
                    }
                    if (cip != null) refPt = cip.v;

                    if (ptA.X < ptB.X)
                    {
                        // pt1 is the midpoint of the box edge on ptA's row, and pt0 the midpoint
                        // of its left edge. Rays through them measure the box's half-height and
                        // half-width in world units at refPt.
                        Vector2 pt1 = new Vector2(0.5f * (ptA.X + ptB.X), ptA.Y);
                        Vector3 pt1Origin = Vector3.Zero;
                        Vector3 pt1Dir = Vector3.Zero;
                        graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(pt1.X, pt1.Y, out pt1Origin, out pt1Dir);

                        Vector2 pt0 = new Vector2(ptA.X, 0.5f * (ptA.Y + ptB.Y));
                        Vector3 pt0Origin = Vector3.Zero;
                        Vector3 pt0Dir = Vector3.Zero;
                        graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(pt0.X, pt0.Y, out pt0Origin, out pt0Dir);

                        float pt0pt1, refpt1;
                        if (graphicWindow.selectedPresentTarget.orthographicView)
                        {
                            // In an orthographic view the rays are parallel, so the distances
                            // between their origins are the half-extents directly.
                            pt0pt1 = (pt1Origin - dOrigin).Length();
                            refpt1 = (pt0Origin - dOrigin).Length();
                        }
                        else
                        {
                            float angle = My3DUtil.GetAngleBetweenTwoVectors(pt1Dir, dDir);
                            // In a perspective view, the eye-to-refPt distance times the sine of
                            // the angle between the edge ray and the centre ray gives the
                            // half-extent at refPt's depth.
                            pt0pt1 = (refPt - graphicWindow.selectedPresentTarget.vEyePt).Length() * (float)Math.Sin(angle);
                            float angle2 = My3DUtil.GetAngleBetweenTwoVectors(pt0Dir, dDir);
                            refpt1 = (refPt - graphicWindow.selectedPresentTarget.vEyePt).Length() * (float)Math.Sin(angle2);

                        }
                        // The half-width is scaled by the height-to-width ratio, so both values
                        // compare as vertical extents. The larger one is kept, so the whole box
                        // fits the view.
                        refpt1 *= (float)graphicWindow.selectedPresentTarget.backBufferHeight / graphicWindow.selectedPresentTarget.backBufferWidth;

                        float refDistance = (pt0pt1 > refpt1) ? (pt0pt1) : (refpt1);
                        Vector3 vEyeVector;
                        if (graphicWindow.selectedPresentTarget.orthographicView)
                        {
                            vEyeVector = -cameraToLookDir;
                        }
                        else
                        {
                            vEyeVector = My3DUtil.NormalizeVector3(graphicWindow.selectedPresentTarget.vEyePt - refPt);
                        }

                        // The eye distance puts that half-extent at the edge of half the view
                        // angle. For example, a half-extent of 3 with eyeViewAngle π/4 gives 3 /
                        // tan(π/8) ≈ 7.24.
                        vEyeVector *= Math.Max(1e-5f, 1.0f * refDistance / (float)Math.Tan(graphicWindow.selectedPresentTarget.eyeViewAngle / 2.0));
                        ptv.orthoScale = 1.0f;
                        // With MaintainCameraAndFocusPosition, AdjustOrthoViewCameraSetting
                        // adjusts refPt and the eye vector. With only MaintainCameraPosition,
                        // refPt moves along the view axis by the current eye's offset from the new
                        // eye, so the eye keeps its depth along that axis.
                        if (ptv.MaintainCameraPosition || ptv.MaintainCameraAndFocusPosition)
                        {
                            if (ptv.MaintainCameraAndFocusPosition)
                            {
                                AdjustOrthoViewCameraSetting(ref refPt, ref vEyeVector, graphicWindow.selectedPresentTarget);
                            }
                            else
                            {
                                Vector3 vLookAtPt = refPt + vEyeVector;
                                Vector3 vTrueOffset = ptv.vEyePt - vLookAtPt;
                                Vector3 vEyeVectorUnit = My3DUtil.NormalizeVector3(vEyeVector);
                                refPt += Vector3.Dot(vTrueOffset, vEyeVectorUnit) * vEyeVectorUnit;
                            }
                        }
                        graphicWindow.selectedPresentTarget.CalculateViewMatrix(vEyeVector + refPt, refPt, CursorClerk.GetEyeUpVector(graphicWindow.selectedPresentTarget, vEyeVector + refPt, refPt, graphicWindow.selectedPresentTarget.vEyeUp, graphicWindow.selectedPresentTarget.vFixedEyeUp, graphicWindow.selectedPresentTarget.vEyeUp));
                        // The focus point is snapped to the screen centre only when neither
                        // maintain option holds, so the maintained positions are left as set.
                        if (!ptv.MaintainCameraPosition && !ptv.MaintainCameraAndFocusPosition)
                        {
                            SnapFocusPointByScreenCenter();
                        }
                        graphicWindow.selectedPresentTarget.SetAutoViewPlanePosition();
                        graphicWindow.OnViewChanged();
                        graphicWindow.UpdateAllViews();
                    }
                    else
                    {
                        int vw = Math.Abs(ptA.X - ptB.X);
                        int vh = Math.Abs(ptA.Y - ptB.Y);
                        // vw and vh are the screen size minus the box size, so a larger box gives
                        // a smaller zoom-out. For example, a 1000×800 buffer with a 500×200 box
                        // gives 500 and 600. The ratios are then 2 and about 1.33, so the eye
                        // moves to about 1.33 times its distance from the look-at point.
                        vw = graphicWindow.selectedPresentTarget.backBufferWidth - vw;
                        vh = graphicWindow.selectedPresentTarget.backBufferHeight - vh;
                        if (vw > 4 && vh > 4)
                        {
                            float r1 = Math.Max(1.0f, (float)graphicWindow.selectedPresentTarget.backBufferWidth / (float)vw);
                            float r2 = Math.Max(1.0f, (float)graphicWindow.selectedPresentTarget.backBufferHeight / (float)vh);
                            float dZoom = Math.Min(10.0f, Math.Min(r1, r2));
                            // Zoom-out keeps the current look-at point, so any refPt found from
                            // geometry above is dropped and only the eye distance changes.
                            refPt = graphicWindow.selectedPresentTarget.vEyeLookAtPt;
                            Vector3 offset = graphicWindow.selectedPresentTarget.vEyePt - refPt;
                            if (graphicWindow.selectedPresentTarget.orthographicView)
                            {
                                offset = graphicWindow.selectedPresentTarget.vEyePt - graphicWindow.selectedPresentTarget.vEyeLookAtPt;
                            }
                            offset *= dZoom;
                            ptv.orthoScale = 1.0f;
                            if (ptv.MaintainCameraPosition || ptv.MaintainCameraAndFocusPosition)
                            {
                                if (ptv.MaintainCameraAndFocusPosition)
                                {
                                    AdjustOrthoViewCameraSetting(ref refPt, ref offset, graphicWindow.selectedPresentTarget);
                                }
                                else
                                {
                                    Vector3 vLookAtPt = refPt + offset;
                                    Vector3 vTrueOffset = ptv.vEyePt - vLookAtPt;
                                    Vector3 vEyeVectorUnit = My3DUtil.NormalizeVector3(offset);
                                    refPt += Vector3.Dot(vTrueOffset, vEyeVectorUnit) * vEyeVectorUnit;
                                }
                            }
                            graphicWindow.selectedPresentTarget.CalculateViewMatrix(offset + refPt, refPt, CursorClerk.GetEyeUpVector(graphicWindow.selectedPresentTarget, offset + refPt, refPt, graphicWindow.selectedPresentTarget.vEyeUp, graphicWindow.selectedPresentTarget.vFixedEyeUp, graphicWindow.selectedPresentTarget.vEyeUp));
                            if (!ptv.MaintainCameraPosition && !ptv.MaintainCameraAndFocusPosition)
                            {
                                SnapFocusPointByScreenCenter();
                            }
                            graphicWindow.selectedPresentTarget.SetAutoViewPlanePosition();
                            graphicWindow.OnViewChanged();
                            graphicWindow.UpdateAllViews();
                        }
                    }
                }
            }

            /// <summary>
            /// Resets the selected viewport. In 2D pan-zoom mode the 2D menu handler is called
            /// instead. A viewport with a camera takes the camera's pose and detaches the camera.
            /// Any other viewport gets the default perspective diagonal view of the origin.
            /// </summary>
            public void ResetView()
            {
                if (PanZoom2D)
                {
                    Mnu2DPanZoomEnabled_Click(null, null);
                    return;
                }
                if (graphicWindow.cameraTable[graphicWindow.SelectedPresentTargetIndex] != null)
                {
                    // Saved viewport settings are applied once, before the camera pose is copied,
                    // and only while they are not yet marked applied.
                    if (!graphicWindow.SelectedPresentTarget.viewPortSettingContentsSaved.applied)
                    {
                        graphicWindow.SelectedPresentTarget.ApplySavedViewPortSettingContents();
                    }
                    PresentTarget ptv = graphicWindow.selectedPresentTarget;
                    CameraCharacter ch = (CameraCharacter)graphicWindow.cameraTable[graphicWindow.SelectedPresentTargetIndex];
                    Matrix m = ch.baseMatrix;
                    // The eye is the origin of the camera's base matrix. The look-at point is
                    // lookAtPtDist along the camera's local -Z axis, transformed as a direction,
                    // so translation does not affect it.
                    Vector3 vCameraPt = Vector3.TransformCoordinate(Vector3.Zero, m);
                    Vector3 vLookAtPt = vCameraPt + ch.lookAtPtDist * Vector3.TransformNormal(new Vector3(0.0f, 0.0f, -1.0f), m);
                    ptv.orthographicView = ch.orthographicView;
                    ptv.orthoScale = ch.orthographicZoomScale;
                    graphicWindow.selectedPresentTarget.CalculateViewMatrix(vCameraPt, vLookAtPt, CursorClerk.GetEyeUpVector(graphicWindow.selectedPresentTarget, vCameraPt, vLookAtPt, graphicWindow.selectedPresentTarget.vEyeUp, graphicWindow.selectedPresentTarget.vFixedEyeUp, graphicWindow.selectedPresentTarget.vFixedEyeUp));
                    // Clearing the table entry detaches the camera. From here on the viewport is
                    // free and keeps the pose just copied.
                    graphicWindow.cameraTable[graphicWindow.SelectedPresentTargetIndex] = null;
                    ((AnimationDesignForm)graphicWindow.mainForm).cbxCamera.ImageIndex = 6;
                    graphicWindow.OnViewChanged();
                    graphicWindow.UpdateAllViews();
                    return;
                }

                DisableCamera();
                bool viewAll = false;
                RecordViewParemeters(viewAll ? -1 : graphicWindow.SelectedPresentTargetIndex);

                Vector3 vDir = graphicWindow.selectedPresentTarget.vEyeLookAtPt - graphicWindow.selectedPresentTarget.vEyePt;
                vDir = My3DUtil.NormalizeVector3(vDir);

                Vector3 pivotPt = Vector3.Zero;
                graphicWindow.selectedPresentTarget.orthographicView = false;
                graphicWindow.selectedPresentTarget.viewType = AbstractGraphicWindow.ViewType.Custom;
                // The view direction is fixed, so the reset result does not depend on the previous
                // view. The eye sits 1000 × VolumeScale from the origin against that direction,
                // and up is +Y.
                vDir = -new Vector3(1.0f, 1.01f, -1.0f);
                vDir = My3DUtil.NormalizeVector3(vDir);
                Vector3 eyeVector = -1000.0f * graphicWindow.VolumeScale * vDir;
                graphicWindow.selectedPresentTarget.vFixedEyeUp = new Vector3(0.0f, 1.0f, 0.0f);
                graphicWindow.selectedPresentTarget.vEyeUp = new Vector3(0.0f, 1.0f, 0.0f);
                graphicWindow.selectedPresentTarget.orthoScale = 1.0f;
                graphicWindow.selectedPresentTarget.CalculateViewMatrix(eyeVector + pivotPt, pivotPt, CursorClerk.GetEyeUpVector(graphicWindow.selectedPresentTarget, eyeVector + pivotPt, pivotPt, graphicWindow.selectedPresentTarget.vEyeUp, graphicWindow.selectedPresentTarget.vFixedEyeUp, graphicWindow.selectedPresentTarget.vFixedEyeUp));
                graphicWindow.selectedPresentTarget.SetAutoViewPlanePosition();
                graphicWindow.OnViewChanged();
                graphicWindow.UpdateAllViews();
            }

            /// <summary>
            /// Resets every present target, with no filter for active, hidden or camera state, and
            /// records all views first with -1.
            /// </summary>
            public void ResetAllViews()
            {

                if (PanZoom2D)
                {
                    return;
                }

                DisableCamera();
                bool viewAll = true;
                RecordViewParemeters(viewAll ? -1 : graphicWindow.SelectedPresentTargetIndex);
                foreach (PresentTarget ptv in graphicWindow.presentTargets)
                {
                    Vector3 vDir = ptv.vEyeLookAtPt - ptv.vEyePt;
                    vDir = My3DUtil.NormalizeVector3(vDir);

                    Vector3 pivotPt = Vector3.Zero;
                    // Perspective targets all get the same diagonal. Orthographic targets keep
                    // their current direction, so for example a view looking down -Y gets its eye
                    // at (0, 1000 × VolumeScale, 0).
                    if (!ptv.orthographicView)
                    {
                        vDir = -new Vector3(1.0f, 1.01f, -1.0f);
                        vDir = My3DUtil.NormalizeVector3(vDir);
                    }
                    Vector3 eyeVector = -1000.0f * graphicWindow.VolumeScale * vDir;
                    ptv.vFixedEyeUp = new Vector3(0.0f, 1.0f, 0.0f);
                    ptv.orthoScale = 1.0f;
                    ptv.CalculateViewMatrix(eyeVector + pivotPt, pivotPt, CursorClerk.GetEyeUpVector(ptv, eyeVector + pivotPt, pivotPt, ptv.vEyeUp, ptv.vFixedEyeUp, ptv.vFixedEyeUp));
                    ptv.SetAutoViewPlanePosition();
                }
                graphicWindow.OnViewChanged();
                graphicWindow.UpdateAllViews();
            }


            /// <summary>
            /// Turns the view level. The eye keeps its distance and horizontal bearing from the
            /// look-at point, but the vertical component of its offset is dropped and the look-at
            /// point is moved to height 0.
            /// </summary>
            private void SetToHorizontalView()
            {
                if (PanZoom2D)
                {
                    return;
                }

                // A viewport with a camera attached is left alone unless switching out of camera
                // view is enabled.
                if (!switchOutCameraViewEnabled && SelectedPresentTargetCameraAttached)
                {
                    return;
                }
                DisableCamera();
                RecordViewParemeters(graphicWindow.SelectedPresentTargetIndex);
                Vector3 vDir = graphicWindow.vEyePt - graphicWindow.vEyeLookAtPt;
                float distance = vDir.Length();
                vDir.Normalize();
                Vector3 vUp = new Vector3(0.0f, 1.0f, 0.0f);
                // When the view direction is almost straight up or down, the cross products below
                // would be near zero. +Z is used instead, so the result is a view along Z.
                if (Math.Abs(Math.Abs(Vector3.Dot(vDir, vUp)) - 1.0f) < 1e-5)
                {
                    vDir = new Vector3(0.0f, 0.0f, 1.0f);
                }
                Vector3 vRight = Vector3.Cross(new Vector3(0.0f, 1.0f, 0.0f), vDir);
                // The two cross products remove the Y part of vDir: (Y × d) × Y = d − Y(d·Y). For
                // example, an offset of (0, 3, 4) has distance 5 and becomes (0, 0, 1) × 5.
                Vector3 vNewUp = Vector3.Cross(vRight, vUp);
                vNewUp.Normalize();
                vNewUp *= distance;
                Vector3 refPt = graphicWindow.vEyeLookAtPt;
                refPt.Y = 0.0f;
                graphicWindow.vEyeLookAtPt = refPt;
                graphicWindow.SetEyeViewByEyeVector(vNewUp, graphicWindow.vEyeLookAtPt, new Vector3(0.0f, 1.0f, 0.0f));
                graphicWindow.OnViewChanged();
                // Only this view is redrawn, unlike the other operations, which call
                // UpdateAllViews.
                graphicWindow.UpdateView();
            }
        }
    }
}
