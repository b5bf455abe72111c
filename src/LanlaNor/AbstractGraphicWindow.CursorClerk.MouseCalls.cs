/*
 * Turns mouse input for one viewport into camera changes and button state. The four *Call handlers
 * send each down, move, up and wheel event through one locked dispatcher into the OnMouse*
 * handlers. OnMouseUp clears per-button down and drag flags, or hands off releases for buttons not
 * recorded as down. The rotation and roll helpers convert the gap between the saved and current
 * cursor positions into rotations, build a new up vector through the GetEyeUpVector family, and
 * push the result to the owning graphic window with OnViewParameterChanged followed by UpdateView.
 * The picking helpers cast the cursor ray against surface points reported by the graphic window,
 * and ComputeZoomAtPointInfo chooses the point a zoom should aim at; all of them read and write
 * eye, look-at and up vectors on the shared presentTarget.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using SlimDX;

namespace LanlaNor
{
    public partial class AbstractGraphicWindow
    {
        #region CursorClerk
        public partial class CursorClerk
        {
            #region class variables
            /// <summary>
            /// Setting false resets the accumulated X and Y cursor travel to zero and raises
            /// mouseEnterInitialized2; setting true only stores the value and leaves the totals as
            /// they are.
            /// </summary>
            public bool mouseEnterInitialized
            {
                set
                {
                    mouseEnterInitializedInternal = value;
                    if (value == false)
                    {
                        mouseMoveTotalX = 0;
                        mouseMoveTotalY = 0;
                        mouseEnterInitialized2 = true;
                    }
                }
                get
                {
                    return mouseEnterInitializedInternal;
                }
            }

            /// <summary>
            /// Straight-line length of the accumulated cursor travel; for example, totals of 3 and
            /// 4 give 5.
            /// </summary>
            float mouseMoveTotal
            {
                get
                {
                    return (float)Math.Sqrt(mouseMoveTotalX * mouseMoveTotalX + mouseMoveTotalY * mouseMoveTotalY);
                }
            }

            #endregion

            #region old2
            /// <summary>
            /// Orbits the camera about the look-at point by the drag from the saved to the current
            /// cursor position. A horizontal drag turns about an up axis, and a vertical drag tilts
            /// about the cross of the centre-ray vector and a screen-space moved vector. The up
            /// vector is then rebuilt, and when a visible pivot exists the camera is shifted so the
            /// pivot stays put. Ends by switching the view to Custom and pushing eye, look-at and
            /// up to the graphic window.
            /// </summary>
            void RotateView_Obselete()
            {
                if (ViewRotationDisabled)
                {
                    return;
                }

                Vector3 savedLookAtPt = presentTarget.vEyeLookAtPt;
                Vector3 savedEyePt = presentTarget.vEyePt;
                ReferenceVector3 rotatePivotPt = presentTarget.refViewRotationCenter;
                if (rotatePivotPt != null)
                {
                    // Later steps use a new ReferenceVector3 built from the pivot's value, so they
                    // do not write to the object held by presentTarget.
                    rotatePivotPt = new ReferenceVector3(rotatePivotPt.v);
                }
                Vector3 v1 = GetCursorPtInWorldSpace(presentTarget.backBufferWidth / 2f, presentTarget.backBufferHeight / 2f) - savedLookAtPt;
                float len = v1.Length();
                Vector3.Multiply(v1, 1f / len);
                Vector3 v2 = GetCursorMovedVectorInWorldSpace(0, 1);
                // Pixel drag maps to radians so that a drag across the full back-buffer height or
                // width is one whole turn; for example, 100 pixels on an 800-pixel-wide buffer
                // gives 100 * 2π / 800 = π/4.
                float verticalRotY = (float)Math.Abs(yCurrent - ySaved) * 2f * (float)Math.PI / presentTarget.backBufferHeight;
                float verticalRotX = (float)Math.Abs(xCurrent - xSaved) * 2f * (float)Math.PI / presentTarget.backBufferWidth;
                Vector3 rotAxis = Vector3.Cross(v1, v2);

                // Only the horizontal angle carries a direction: the sign of the X drag, flipped
                // when viewRotationReversed is set.
                int sign = Math.Sign(xCurrent - xSaved);
                if (viewRotationReversed)
                {
                    sign = -sign;
                }
                Matrix rotation = Matrix.Identity;
                // Trackball style turns horizontally about the current vEyeUp; otherwise the turn
                // is about vFixedEyeUp, so the spin axis stays the fixed up direction.
                if (IsTrackBallStyleRotation)
                {
                    // A zero cross product means the centre-ray vector and the moved vector are
                    // parallel and give no tilt axis, so only the horizontal turn is applied.
                    if (rotAxis != Vector3.Zero)
                    {
                        rotation = Matrix.RotationAxis(presentTarget.vEyeUp, (float)sign * verticalRotX) * Matrix.RotationAxis(rotAxis, -verticalRotY);
                    }
                    else
                    {
                        rotation = Matrix.RotationAxis(presentTarget.vEyeUp, (float)sign * verticalRotX);
                    }
                }
                else
                {
                    if (rotAxis != Vector3.Zero)
                    {
                        rotation = Matrix.RotationAxis(presentTarget.vFixedEyeUp, (float)sign * verticalRotX) * Matrix.RotationAxis(rotAxis, -verticalRotY);
                    }
                    else
                    {
                        rotation = Matrix.RotationAxis(presentTarget.vFixedEyeUp, (float)sign * verticalRotX);
                    }
                }


                Vector3 fixedEyeUpOfUserDefinedUp = GetEyeUpVector(presentTarget, savedEyePt, savedLookAtPt, presentTarget.vEyeUp, presentTarget.vFixedEyeUp, presentTarget.vEyeUp);

                Matrix translation = Matrix.Translation(savedLookAtPt);
                // Moves the eye into coordinates relative to the look-at point, rotates it there,
                // then moves it back, so the eye orbits the look-at point rather than the world
                // origin.
                savedEyePt -= savedLookAtPt;
                savedEyePt = Vector3.TransformCoordinate(savedEyePt, rotation);
                savedEyePt += savedLookAtPt;
                fixedEyeUpOfUserDefinedUp = Vector3.TransformNormal(fixedEyeUpOfUserDefinedUp, rotation);
                fixedEyeUpOfUserDefinedUp.Normalize();

                Vector3 rotatedUserDefinedUp = Vector3.TransformNormal(presentTarget.vEyeUp, rotation);

                // The up vector is recomputed for the new eye position. angle then measures the
                // roll between it and the plainly rotated vEyeUp about the view direction, and the
                // pivot transform below applies that roll together with the rotation.
                Vector3 rotatedFixedEyeUp = GetEyeUpVector(presentTarget, savedEyePt, savedLookAtPt, fixedEyeUpOfUserDefinedUp, presentTarget.vFixedEyeUp, presentTarget.vEyeUp);

                float angle = My3DUtil.GetAngleBetweenTwoVectors(rotatedUserDefinedUp, rotatedFixedEyeUp, savedLookAtPt - savedEyePt);
                ReferenceVector3 rotPivotPtTransformed = null;
                if (rotatePivotPt != null)
                {
                    Vector2 scP = GetScreenPtFromWorldSpacePt(rotatePivotPt.v);
                    // A pivot that projects outside the back buffer, or one already flagged, is
                    // ignored and rotationPivotOutOfSight is set; this method never clears that
                    // flag again.
                    if (rotationPivotOutOfSight || (scP.X <= 0 || scP.X > presentTarget.backBufferWidth || scP.Y <= 0 || scP.Y > presentTarget.backBufferHeight))
                    {
                        rotPivotPtTransformed = null;
                        rotationPivotOutOfSight = true;
                    }
                    else
                    {
                        rotPivotPtTransformed = new ReferenceVector3(Vector3.TransformCoordinate(rotatePivotPt.v - savedLookAtPt, Matrix.RotationAxis(savedLookAtPt - savedEyePt, angle) * rotation));
                        rotPivotPtTransformed.v = rotPivotPtTransformed.v + savedLookAtPt;
                    }
                }
                Vector3 eyePt = savedEyePt;
                Vector3 lookAtPt = savedLookAtPt;
                if (rotPivotPtTransformed != null)
                {
                    // Moving eye and look-at by the pivot's displacement puts the pivot back where
                    // it was, so the view turns about the pivot rather than about the look-at
                    // point.
                    Vector3 v = rotatePivotPt.v - rotPivotPtTransformed.v;
                    eyePt += v;
                    lookAtPt += v;
                }
                presentTarget.viewType = ViewType.Custom;
                presentTarget.graphicWindow.OnViewParameterChanged(eyePt, lookAtPt, rotatedFixedEyeUp);
                presentTarget.graphicWindow.UpdateView();
            }

            /// <summary>
            /// Rolls the camera about its view axis as the cursor circles
            /// presentTarget.viewSpinCircleCenter. The result is stored as vFixedEyeUp, and eye and
            /// look-at stay where they are. Returns without change when rotation is disabled or the
            /// target is in 2D pan-zoom mode.
            /// </summary>
            private void SpinView()
            {
                if (viewRotationDisabled)
                {
                    return;
                }
                if (presentTarget.Is2DPanZoom)
                {
                    return;
                }
                Vector3 look = presentTarget.vEyePt - presentTarget.vEyeLookAtPt;
                Vector3 v3 = Vector3.Cross(presentTarget.vEyeUp, look);
                // When up and view are parallel their cross product is zero, so a world axis is
                // substituted: the one on which look has the smallest absolute component, which is
                // the axis least parallel to it. Ties go to X, then Y.
                if (My3DUtil.TwoVectorsAlligned(presentTarget.vEyeUp, look))
                {
                    if (Math.Abs(look.X) <= Math.Abs(look.Y) && Math.Abs(look.X) <= Math.Abs(look.Z))
                    {
                        v3 = new Vector3(1, 0, 0);
                    }
                    else if (Math.Abs(look.Y) <= Math.Abs(look.X) && Math.Abs(look.Y) <= Math.Abs(look.Z))
                    {
                        v3 = new Vector3(0, 1, 0);
                    }
                    else
                    {
                        v3 = new Vector3(0, 0, 1);
                    }
                }
                // v1 is perpendicular to look and flipped into the same half-space as vEyeUp, so
                // the roll starts from a vector close to the present up direction.
                Vector3 v1 = Vector3.Cross(look, v3);
                if (Vector3.Dot(v1, presentTarget.vEyeUp) < 0)
                {
                    v1 = -v1;
                }
                // Both cursor positions are taken relative to the spin circle centre, and the
                // negated signed angle between them about +Z is the roll. For example, saved and
                // current points a quarter circle apart about the centre give a roll of magnitude
                // π/2.
                Vector3 v4 = new Vector3(xCurrent, yCurrent, 0) - new Vector3(presentTarget.viewSpinCircleCenter.X, presentTarget.viewSpinCircleCenter.Y, 0);
                Vector3 v5 = new Vector3(xSaved, ySaved, 0) - new Vector3(presentTarget.viewSpinCircleCenter.X, presentTarget.viewSpinCircleCenter.Y, 0);
                float deltaAngle = -My3DUtil.GetAngleBetweenTwoVectors(v5, v4, new Vector3(0, 0, 1));
                // Fine navigation scales the roll by fineNavigateSpeed.
                if (IsFineNavigationFlagOn)
                {
                    deltaAngle *= fineNavigateSpeed;
                }
                look.Normalize();
                Matrix rotation = Matrix.RotationAxis(look, deltaAngle);
                v1 = Vector3.TransformNormal(v1, rotation);
                v1.Normalize();
                // The rolled vector becomes the new fixed up vector, so later non-trackball
                // rotations turn about it; eye and look-at are passed on unchanged.
                presentTarget.vFixedEyeUp = v1;

                presentTarget.graphicWindow.OnViewParameterChanged(presentTarget.vEyePt, presentTarget.vEyeLookAtPt, v1);
                presentTarget.graphicWindow.UpdateView();

            }

            /// <summary>
            /// Builds a unit up vector perpendicular to the eye-to-look-at view with world Y as the
            /// reference. The sign of the hint's Y picks +Y or -Y. A hint with zero Y is used as
            /// given unless it is parallel to the view, in which case +Y is used.
            /// </summary>
            public Vector3 GetEyeUpVector_Obselete1(Vector3 vEyePt, Vector3 vLookPt, Vector3 vUpHint)
            {
                Vector3 vView;

                vView = vLookPt - vEyePt;
                vView.Normalize();

                Vector3 cross;
                if (vView.X != 0.0f || vView.Z != 0.0f)
                {
                    if (vUpHint.Y > 0.0f)
                    {
                        cross = Vector3.Cross(new Vector3(0, 1, 0), vView);
                    }
                    else if (vUpHint.Y < 0.0f)
                    {
                        cross = Vector3.Cross(new Vector3(0, -1, 0), vView);
                    }
                    else
                    {
                        cross = Vector3.Cross(vUpHint, vView);
                        if (My3DUtil.TwoVectorsAlligned(vUpHint, vView) == true)
                        {
                            cross = Vector3.Cross(new Vector3(0, 1, 0), vView);
                        }
                    }
                }
                else
                {
                    // The view runs exactly along world Y, so Y cannot serve as a reference; the
                    // hint's horizontal part is used instead, or +Z when nothing of it is left.
                    vUpHint.Y = 0f;
                    if (vUpHint == Vector3.Zero)
                    {
                        vUpHint = new Vector3(0, 0, 1);
                    }
                    cross = Vector3.Cross(vUpHint, vView);
                }

                // Crossing the side vector back with the view gives a vector perpendicular to
                // both, which is then normalized.
                Vector3 v4 = Vector3.Cross(vView, cross);
                v4.Normalize();
                return v4;
            }

            /// <summary>
            /// Builds a unit up vector perpendicular to the view, using presentTarget.vFixedEyeUp
            /// as the reference. The hint's hemisphere relative to fixed up chooses fixed up or its
            /// negation. A hint perpendicular to fixed up is used itself unless it is parallel to
            /// the view.
            /// </summary>
            public Vector3 GetEyeUpVector_Obselete(Vector3 vEyePt, Vector3 vLookPt, Vector3 vUpHint)
            {
                Vector3 vView;

                vView = vLookPt - vEyePt;
                vView.Normalize();

                Vector3 v3;
                // An exact zero cross product means the view is parallel to vFixedEyeUp; this is a
                // strict equality test rather than the TwoVectorsAlligned test used elsewhere.
                if (Vector3.Cross(vView, presentTarget.vFixedEyeUp) != Vector3.Zero)
                {
                    if (Vector3.Dot(vUpHint, presentTarget.vFixedEyeUp) > 0)
                    {
                        v3 = Vector3.Cross(presentTarget.vFixedEyeUp, vView);
                    }
                    else if (Vector3.Dot(vUpHint, presentTarget.vFixedEyeUp) < 0)
                    {
                        v3 = Vector3.Cross(-presentTarget.vFixedEyeUp, vView);
                    }
                    else
                    {
                        v3 = Vector3.Cross(vUpHint, vView);
                        if (My3DUtil.TwoVectorsAlligned(vUpHint, vView) == true)
                        {
                            v3 = Vector3.Cross(presentTarget.vFixedEyeUp, vView);
                        }
                    }
                }
                else
                {
                    // With the view along fixed up, the hint supplies the side vector, and a hint
                    // parallel to fixed up is replaced by +Z.
                    if (My3DUtil.TwoVectorsAlligned(vUpHint, presentTarget.vFixedEyeUp))
                    {
                        vUpHint = new Vector3(0, 0, 1);
                    }
                    v3 = Vector3.Cross(vUpHint, vView);
                }

                Vector3 v4 = Vector3.Cross(vView, v3);
                v4.Normalize();
                return v4;
            }
            #endregion
            #region Reference
            /// <summary>
            /// Returns the unit up vector for a camera looking from vEyePt to vLookPt. The vector
            /// is perpendicular to that view and derived from vFixedEyeUp, with vUpHint deciding
            /// its sign. When the cross products degenerate, an axis of
            /// prt.directionalViewDefinitionMatrix is used instead.
            /// </summary>
            public static Vector3 GetEyeUpVector(AbstractGraphicWindow.PresentTarget prt, Vector3 vEyePt, Vector3 vLookPt, Vector3 vUpHint, Vector3 vFixedEyeUp, Vector3 vEyeUp)
            {
                // In trackball mode both the reference and the hint become vEyeUp, so the result
                // is the current up made perpendicular to the view.
                if (IsTrackBallStyleRotation)
                {
                   vFixedEyeUp = vEyeUp;
                   vUpHint = vEyeUp;
                }

                Vector3 vView;

                vView = vLookPt - vEyePt;
                vView.Normalize();

                Vector3 v3;
                if (My3DUtil.TwoVectorsAlligned(vView, vFixedEyeUp) == false)
                {
                    // The hint only chooses the hemisphere, crossing either fixed up or its
                    // negation with the view. Example: view (0,0,-1) with fixed up and hint both
                    // (0,1,0) gives v3 = (-1,0,0) and v4 = view × v3 = (0,1,0).
                    if (Vector3.Dot(vUpHint, vFixedEyeUp) > 0)
                    {
                        v3 = Vector3.Cross(vFixedEyeUp, vView);
                    }
                    else if (Vector3.Dot(vUpHint, vFixedEyeUp) < 0)
                    {
                        v3 = Vector3.Cross(-vFixedEyeUp, vView);
                    }
                    else
                    {
                        // A hint perpendicular to fixed up becomes the reference itself, unless it
                        // is parallel to the view, in which case fixed up is used.
                        v3 = Vector3.Cross(vUpHint, vView);
                        if (My3DUtil.TwoVectorsAlligned(vUpHint, vView) == true)
                        {
                            v3 = Vector3.Cross(vFixedEyeUp, vView);
                        }
                    }
                }
                else
                {
                    // The view is parallel to fixed up, so the hint alone sets the side vector; a
                    // hint also parallel to the view leaves the side vector zero.
                    v3 = Vector3.Cross(vUpHint, vView);
                }

                Vector3 v4 = Vector3.Cross(vView, v3);
                v4.Normalize();

                // A degenerate side vector yields a non-finite vector or one whose length is not 1
                // within 0.001, and either case sends the result to the fallback below.
                bool bolValid = true;
                if(float.IsNaN(v4.X)||float.IsNaN(v4.Y)||float.IsNaN(v4.Z))
                {
                    bolValid = false;
                }
                else if(float.IsInfinity(v4.X) || float.IsInfinity(v4.Y) || float.IsInfinity(v4.Z))
                {
                    bolValid = false;
                }
                else if((Math.Abs(1 - v4.Length())>0.001f))
                {
                    bolValid = false;
                }

                if (bolValid == false)
                {
                    // Fallback: the view is expressed in the directional-view frame, and the frame
                    // axis on which it has the smallest absolute component is chosen (ties go to
                    // X, then Y). That axis is mapped back to world space as the up vector.
                    vView = Vector3.TransformNormal(vView, Matrix.Invert(prt.directionalViewDefinitionMatrix));

                    if (Math.Abs(vView.X) <= Math.Abs(vView.Y) && Math.Abs(vView.X) <= Math.Abs(vView.Z))
                    {
                        v4 = Vector3.TransformNormal(new Vector3(1, 0, 0), prt.directionalViewDefinitionMatrix);
                    }
                    else if (Math.Abs(vView.Y) <= Math.Abs(vView.X) && Math.Abs(vView.Y) <= Math.Abs(vView.Z))
                    {
                        v4 = Vector3.TransformNormal(new Vector3(0, 1, 0), prt.directionalViewDefinitionMatrix);
                    }
                    else
                    {
                        v4 = Vector3.TransformNormal(new Vector3(0, 0, 1), prt.directionalViewDefinitionMatrix);
                    }
                }

                return v4;
            }

            /// <summary>
            /// Same steps as GetEyeUpVector_Obselete, with the reference axis passed in as
            /// vFixedEyeUp rather than read from presentTarget.
            /// </summary>
            public static Vector3 GetEyeUpVector_1(Vector3 vEyePt, Vector3 vLookPt, Vector3 vUpHint, Vector3 vFixedEyeUp)
            {
                Vector3 vView;

                vView = vLookPt - vEyePt;
                vView.Normalize();

                Vector3 v3;
                if (Vector3.Cross(vView, vFixedEyeUp) != Vector3.Zero)
                {
                    if (Vector3.Dot(vUpHint, vFixedEyeUp) > 0)
                    {
                        v3 = Vector3.Cross(vFixedEyeUp, vView);
                    }
                    else if (Vector3.Dot(vUpHint, vFixedEyeUp) < 0)
                    {
                        v3 = Vector3.Cross(-vFixedEyeUp, vView);
                    }
                    else
                    {
                        v3 = Vector3.Cross(vUpHint, vView);
                        if (My3DUtil.TwoVectorsAlligned(vUpHint, vView) == true)
                        {
                            v3 = Vector3.Cross(vFixedEyeUp, vView);
                        }
                    }
                }
                else
                {
                    if (My3DUtil.TwoVectorsAlligned(vUpHint, vFixedEyeUp))
                    {
                        vUpHint = new Vector3(0, 0, 1);
                    }
                    v3 = Vector3.Cross(vUpHint, vView);
                }

                Vector3 v4 = Vector3.Cross(vView, v3);
                v4.Normalize();
                return v4;
            }

            /// <summary>
            /// Casts the cursor ray and reports the nearest front-facing hit within 90% of the far
            /// view plane distance; GetNearestFrontFacingSurfacePoint supplies the Y = 0 plane
            /// fallback. On false, surfacePt may still hold a rejected plane point.
            /// </summary>
            public bool GetGroundPointFromScreenPoint(out Vector3 surfacePt, bool onlyVisibleTerrainEffective)
            {
                Vector3 nearPt, farPt;
                // The second output is passed on as the ray direction.
                GetCursorPtAndDirInWorldSpace(out nearPt, out farPt);
                surfacePt = default(Vector3);

                if (GetNearestFrontFacingSurfacePoint(0.9f * presentTarget.farViewPlanePos, nearPt, farPt, onlyVisibleTerrainEffective, out surfacePt))
                {
                    return true;
                }

                return false;
            }


            /// <summary>
            /// Returns the hit closest to projectPt among the surface points the graphic window
            /// reports along the ray. When no points are reported, it falls back to where the ray
            /// meets the Y = 0 plane, provided that point is ahead of projectPt and closer than
            /// maxDistance.
            /// </summary>
            public bool GetNearestFrontFacingSurfacePoint(float maxDistance, Vector3 projectPt, Vector3 projectDir, bool onlyVisibleTerrainEffective, out Vector3 surfacePt)
            {
                surfacePt = Vector3.Zero;
                ArrayList intersectedPts = presentTarget.graphicWindow.GetSurfaceProjectTargetPoints(maxDistance, projectPt, projectDir, false, onlyVisibleTerrainEffective);
                if (intersectedPts.Count > 0)
                {
                    // Starting at MaxValue makes the first point the initial candidate; equal
                    // distances keep the earlier point.
                    float minDist = Single.MaxValue;
                    foreach (FullPhisicalPoint pp in intersectedPts)
                    {
                        Vector3 v = projectPt - pp.position;
                        float vLen = v.Length();
                        if (minDist > vLen)
                        {
                            minDist = vLen;
                            surfacePt = pp.position;
                        }
                    }
                    return true;
                }
                else
                {
                    // Ray parameter at Y = 0. For example, projectPt (0,10,0) and projectDir
                    // (0,-2,0) give t = 5, surface point (0,0,0) and distance 10.
                    float t = (-projectPt.Y) / projectDir.Y;
                    // A direction with zero Y never meets the plane and gives infinite t, or NaN
                    // for 0/0; both are rejected.
                    if (!Single.IsNaN(t) && !Single.IsInfinity(t))
                    {
                        surfacePt = projectPt + (t * projectDir);
                        Vector3 v = projectPt - surfacePt;
                        if (v.Length() < maxDistance)
                        {
                            // Accepts only a plane point that lies ahead along projectDir (t > 0).
                            // In the example, (0,10,0)·(0,-2,0) = -20 passes. surfacePt keeps the
                            // plane point even when false is returned.
                            if (Vector3.Dot(projectDir, (projectPt - surfacePt)) < 0)
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Returns the hit farthest from projectPt among the back-facing surface points the
            /// graphic window reports, with no plane fallback; false and Vector3.Zero when none are
            /// reported.
            /// </summary>
            public bool GetFarestBackFacingSurfacePoint(float maxDistance, Vector3 projectPt, Vector3 projectDir, bool onlyVisibleTerrainEffective, out Vector3 surfacePt)
            {
                ArrayList intersectedPts = presentTarget.graphicWindow.GetSurfaceProjectTargetPoints(maxDistance, projectPt, projectDir, true, onlyVisibleTerrainEffective);
                surfacePt = Vector3.Zero;
                if (intersectedPts.Count == 0)
                {
                    return false;
                }
                else
                {
                    // MinValue is negative, so the first point always replaces it; ties keep the
                    // earlier point.
                    float maxDist = Single.MinValue;
                    foreach (FullPhisicalPoint pp in intersectedPts)
                    {
                        Vector3 v = projectPt - pp.position;
                        float vLen = v.Length();
                        if (maxDist < vLen)
                        {
                            maxDist = vLen;
                            surfacePt = pp.position;
                        }
                    }
                    return true;
                }
            }

            #endregion

            /// <summary>
            /// Simulates a right click at the current cursor position and returns at once if the
            /// right button is already recorded as down. It sends a right press with
            /// mouseRightBtnDoubleClicked raised for its duration. It then sends a right release
            /// with isPerformingDummyMouseUp raised, so OnMouseUp does not forward it to the
            /// graphic window; both calls pass a null sender.
            /// </summary>
            public void PerformRightMouseDown()
            {
                if (mouseRightBtnDown)
                {
                    return;
                }

                bool mouseRightBtnDownBackup = mouseRightBtnDown;
                mouseRightBtnDoubleClicked = true;
                OnMouseDown(null, new MouseEventArgs(MouseButtons.Right, 0, xCurrent, yCurrent, 0));
                mouseRightBtnDoubleClicked = false;
      
                if (!mouseRightBtnDownBackup)
                {
                    isPerformingDummyMouseUp = true;
                    OnMouseUp(null, new MouseEventArgs(MouseButtons.Right, 0, xCurrent, yCurrent, 0));
                    isPerformingDummyMouseUp = false;
                }          
                
            }

            /// <summary>
            /// Sends a left release at Int32.MaxValue, which OnMouseUp treats as outside the
            /// control. If the left button is not recorded as down, the release only reaches
            /// EnQueueMouseInfo.
            /// </summary>
            public void PerformMouseUpToClearFlags()
            {
                OnMouseUp(null, new MouseEventArgs(MouseButtons.Left, 0, Int32.MaxValue, Int32.MaxValue, 0));
            }

            /// <summary>
            /// Sets targetLookAtPt to the point under the cursor, found on the plane through the
            /// current look-at point that faces the eye, or on the matching axis plane in a
            /// directional orthographic view. Unusable results fall back to the present look-at
            /// point. isTargetLookAtPtZoomClickedOnGeo is cleared first, and nothing else happens
            /// unless lookAtPointAdjustableAtZooming is set.
            /// </summary>
            void ComputeZoomAtPointInfo()
            {
                presentTarget.graphicWindow.isTargetLookAtPtZoomClickedOnGeo = false;
                if (lookAtPointAdjustableAtZooming)
                {
                    Vector3 v1, v2;
                    // v2 receives the cursor point and v1 the direction. n, pointing from look-at
                    // to eye, is the normal of the plane through the look-at point.
                    GetCursorPtAndDirInWorldSpace(out v2, out v1);
                    Vector3 n = presentTarget.vEyePt - presentTarget.vEyeLookAtPt;
                    Vector3 v3 = v2 - presentTarget.vEyeLookAtPt;
                    bool ok = true;
                    if (inDirectionalOrthographicView == true)
                    {
                        if (inDirectionalOrthographicView)
                        {
                            // The normal and the cursor point are moved into the directional-view
                            // frame, whose axes are the ones compared below.
                            n = Vector3.TransformNormal(n, Matrix.Invert(presentTarget.directionalViewDefinitionMatrix));
                            v2 = Vector3.TransformCoordinate(v2, Matrix.Invert(presentTarget.directionalViewDefinitionMatrix));
                            // The dominant axis of n is the viewing axis: the look-at keeps its
                            // coordinate along it and takes the cursor's other two, so n mostly
                            // along X keeps X and copies Y and Z. With no strictly dominant axis,
                            // no branch runs and targetLookAtPt keeps its earlier value.
                            if (Math.Abs(n.X) > Math.Abs(n.Y) && Math.Abs(n.X) > Math.Abs(n.Z))
                            {
                                targetLookAtPt = Vector3.TransformCoordinate(presentTarget.vEyeLookAtPt, Matrix.Invert(presentTarget.directionalViewDefinitionMatrix));
                                targetLookAtPt.Y = v2.Y;
                                targetLookAtPt.Z = v2.Z;
                                targetLookAtPt = Vector3.TransformCoordinate(targetLookAtPt, presentTarget.directionalViewDefinitionMatrix);
                            }
                            else if (Math.Abs(n.Y) > Math.Abs(n.X) && Math.Abs(n.Y) > Math.Abs(n.Z))
                            {
                                targetLookAtPt = Vector3.TransformCoordinate(presentTarget.vEyeLookAtPt, Matrix.Invert(presentTarget.directionalViewDefinitionMatrix));
                                targetLookAtPt.Z = v2.Z;
                                targetLookAtPt.X = v2.X;
                                targetLookAtPt = Vector3.TransformCoordinate(targetLookAtPt, presentTarget.directionalViewDefinitionMatrix);
                            }
                            else if (Math.Abs(n.Z) > Math.Abs(n.X) && Math.Abs(n.Z) > Math.Abs(n.Y))
                            {
                                targetLookAtPt = Vector3.TransformCoordinate(presentTarget.vEyeLookAtPt, Matrix.Invert(presentTarget.directionalViewDefinitionMatrix));
                                targetLookAtPt.X = v2.X;
                                targetLookAtPt.Y = v2.Y;
                                targetLookAtPt = Vector3.TransformCoordinate(targetLookAtPt, presentTarget.directionalViewDefinitionMatrix);
                            }
                        }

                        // A non-finite result, for instance from a singular frame matrix, falls
                        // back to the present look-at point and marks the result unusable.
                        if(float.IsNaN(targetLookAtPt.X) || float.IsInfinity(targetLookAtPt.X) || float.IsNaN(targetLookAtPt.Y) || float.IsInfinity(targetLookAtPt.Y) || float.IsNaN(targetLookAtPt.Z) || float.IsInfinity(targetLookAtPt.Z))
                        {
                            ok = false;
                            targetLookAtPt = presentTarget.vEyeLookAtPt;
                        }
                    }
                    else
                    {

                        // Ray-plane intersection, t = -((v2 - L)·n) / (v1·n). For example, L at
                        // the origin, n (0,0,1), v2 (1,2,5) and v1 (0,0,-1) give t = 5 and target
                        // (1,2,0).
                        float dividend = Vector3.Dot(v3, n);
                        float divisor = Vector3.Dot(v1, n);
                        // A zero divisor means the ray runs parallel to the plane, so the present
                        // look-at point is kept.
                        if (divisor != 0)
                        {
                            float t = -dividend / divisor;
                            targetLookAtPt = v2 + t * v1;
                            if (float.IsNaN(targetLookAtPt.X) || float.IsInfinity(targetLookAtPt.X) || float.IsNaN(targetLookAtPt.Y) || float.IsInfinity(targetLookAtPt.Y) || float.IsNaN(targetLookAtPt.Z) || float.IsInfinity(targetLookAtPt.Z))
                            {
                                ok = false;
                                targetLookAtPt = presentTarget.vEyeLookAtPt;
                            }
                            else if (inDirectionalOrthographicView == true)
                            {
                                if (Math.Abs(n.X) > Math.Abs(n.Y) && Math.Abs(n.X) > Math.Abs(n.Z))
                                {
                                    targetLookAtPt.X = presentTarget.vEyeLookAtPt.X;
                                }
                                else if (Math.Abs(n.Y) > Math.Abs(n.X) && Math.Abs(n.Y) > Math.Abs(n.Z))
                                {
                                    targetLookAtPt.Y = presentTarget.vEyeLookAtPt.Y;
                                }
                                else if (Math.Abs(n.Z) > Math.Abs(n.X) && Math.Abs(n.Z) > Math.Abs(n.Y))
                                {
                                    targetLookAtPt.Z = presentTarget.vEyeLookAtPt.Z;
                                }
                            }
                        }
                        else
                        {
                            ok = false;
                            targetLookAtPt = presentTarget.vEyeLookAtPt;
                        }
                    }



                    // Only a usable result, and only when the camera and focus are not held in
                    // place, may be replaced by a point on geometry.
                    if (ok == true && presentTarget.MaintainCameraAndFocusPosition == false)
                    {
                        // Reads the live button state rather than the event and counts the held
                        // buttons. With two or more held, GetCameraFocusPoint at the cursor
                        // supplies the target, if it returns one, and marks it as clicked on
                        // geometry.
                        var buttons = Control.MouseButtons;
                        int pressedCount = 0;
                        if ((buttons & MouseButtons.Left) == MouseButtons.Left)
                            pressedCount++;
                        if ((buttons & MouseButtons.Middle) == MouseButtons.Middle)
                            pressedCount++;
                        if ((buttons & MouseButtons.Right) == MouseButtons.Right)
                            pressedCount++;
                        if ((buttons & MouseButtons.XButton1) == MouseButtons.XButton1)
                            pressedCount++;
                        if ((buttons & MouseButtons.XButton2) == MouseButtons.XButton2)
                            pressedCount++;

                        if (pressedCount > 1)
                        {
                            ReferenceVector3 v = presentTarget.graphicWindow.GetCameraFocusPoint(xCurrent, yCurrent);
                            if (v != null)
                            {
                                targetLookAtPt = v.v;
                                presentTarget.graphicWindow.isTargetLookAtPtZoomClickedOnGeo = true;
                            }
                        }
                    }
                }
            }


            #region Event CallBack
            /// <summary>
            /// For example, e.Button Left|Right while Right is the only down button becomes Left; a
            /// single button, or one equal to TheOnlyDownButton, passes unchanged.
            /// </summary>
            public void OnMouseDownCall(object sender, MouseEventArgs e)
            {
                // Mono reports the buttons already held with a press, and those still held with a
                // release; the clerk takes the one button pressed or released
                if (e.Button != TheOnlyDownButton && (e.Button & TheOnlyDownButton) != 0) e = new MouseEventArgs(e.Button & ~TheOnlyDownButton, e.Clicks, e.X, e.Y, e.Delta);
                ProcessMouseCall(true,false,false,false, sender, e);
            }
            public void OnMouseMoveCall(object sender, MouseEventArgs e)
            {
                ProcessMouseCall(false, true, false, false, sender, e);
            }

            public void OnMouseUpCall(object sender, MouseEventArgs e)
            {
                // Strips the buttons held now according to the live Control.MouseButtons state;
                // for example, Left|Right reported while Right is still held becomes Left, and a
                // report equal to the held set passes unchanged.
                if (e.Button != Control.MouseButtons && (e.Button & Control.MouseButtons) != 0) e = new MouseEventArgs(e.Button & ~Control.MouseButtons, e.Clicks, e.X, e.Y, e.Delta);
                ProcessMouseCall(false, false, true, false, sender, e);
            }

            public void OnMouseWheelCall(object sender, MouseEventArgs e)
            {
                ProcessMouseCall(false, false, false, true, sender, e);
            }

            /// <summary>
            /// Runs one handler under a lock on the clerk, so handlers entered from different
            /// threads do not overlap. The first true flag in the order down, move, up, wheel is
            /// dispatched; all-false does nothing.
            /// </summary>
            private void ProcessMouseCall(bool down, bool move, bool up, bool wheel, Object sender, MouseEventArgs e)
            {
                lock (this)
                {
                    if (down)
                    {
                        OnMouseDown(sender, e);
                    }
                    else if (move)
                    {
                        OnMouseMove(sender, e);
                    }
                    else if (up)
                    {
                        OnMouseUp(sender, e);
                    }
                    else if (wheel)
                    {
                        OnMouseWheel(sender, e);
                    }
                }
            }
            #endregion

            /// <summary>
            /// Reacts to the cursor entering the viewport only while the form is activated, no
            /// radial menu or message box is showing, and the window is not terminated. It then
            /// selects or focuses this viewport and forwards the event to the graphic window.
            /// </summary>
            public virtual void OnMouseEnter(object sender, EventArgs e)
            {
                if (presentTarget.graphicWindow.RadialMenuActivated)
                {
                    return;
                }

                UpateLastActiveTime();
                if (presentTarget.graphicWindow.baseForm.FormActivated)
                {
                    if (presentTarget.graphicWindow.messageBoxShowing)
                    {
                        return;
                    }
                    // Returns above this line leave mouseOutsideControl as it was.
                    mouseOutsideControl = false;
                    if (presentTarget.graphicWindow.terminated)
                    {
                        return;
                    }

                    // With ActivateViewportOnMouseEnter set, entering another viewport selects
                    // this one through the property setter; an already selected viewport only gets
                    // keyboard focus on its render target.
                    if (ActivateViewportOnMouseEnter && presentTarget.graphicWindow.selectedPresentTarget != presentTarget)
                    {
                        presentTarget.graphicWindow.SelectedPresentTarget = presentTarget;
                    }
                    else if (presentTarget.graphicWindow.selectedPresentTarget == presentTarget)
                    {
                        presentTarget.graphicWindow.selectedPresentTarget.renderTarget.Focus();
                    }

                    presentTarget.graphicWindow.OnMouseEnter(sender, e);
                }
            }

            /// <summary>
            /// Handles a button release: updates the outside-control flag, clears that button's
            /// down and drag flags in three stages, refocuses the render target, and forwards the
            /// release to the graphic window when this viewport is selected.
            /// </summary>
            public virtual void OnMouseUp(object sender, MouseEventArgs e)
            {
                // A release for a button not recorded as down goes to EnQueueMouseInfo as an up
                // event and gets no further handling here. A combined button value matches no
                // branch and carries on below, where no per-button flag is cleared for it either.
                if (e.Button == MouseButtons.Left)
                {
                    if (mouseLeftBtnDown == false)
                    {
                        EnQueueMouseInfo(new MouseEventInfo(sender, false, false, true, e));
                        return;
                    }
                }
                else if (e.Button == MouseButtons.Middle)
                {
                    if (mouseMiddleBtnDown == false)
                    {
                        EnQueueMouseInfo(new MouseEventInfo(sender, false, false, true, e));
                        return;
                    }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    if (mouseRightBtnDown == false)
                    {
                        EnQueueMouseInfo(new MouseEventInfo(sender, false, false, true, e));
                        return;
                    }
                }
                else if (e.Button == MouseButtons.XButton1)
                {
                    if (mouseX1BtnDown == false)
                    {
                        EnQueueMouseInfo(new MouseEventInfo(sender, false, false, true, e));
                        return;
                    }
                }
                else if (e.Button == MouseButtons.XButton2)
                {
                    if (mouseX2BtnDown == false)
                    {
                        EnQueueMouseInfo(new MouseEventInfo(sender, false, false, true, e));
                        return;
                    }
                }
                // These resets happen even when a message box or termination ends the handler
                // below, and in that case the button flags are left untouched.
                adjustViewDisabledOnViewSnap = false;
                UpateLastActiveTime();
                viewRotationDisabled = false;
                if (presentTarget.graphicWindow.messageBoxShowing)
                {
                    return;
                }

                if (presentTarget.graphicWindow.isSimplyTypeGraphicWindow)
                {
                    presentTarget.viewNavigateType = ViewNavigateType.None;
                }

                // Allows one pixel of slack on each side, so X from 0 to Width counts as inside;
                // the Int32.MaxValue coordinates from PerformMouseUpToClearFlags count as outside.
                if (e.X > -1 && e.X < presentTarget.renderTarget.Width + 1 && e.Y > -1 && e.Y < presentTarget.renderTarget.Height + 1)
                {
                    mouseOutsideControl = false;
                }
                else
                {
                    mouseOutsideControl = true;
                }

                if (presentTarget.graphicWindow.terminated)
                {
                    return;
                }

                // The *2 flags are cleared before the graphic window hears of the release, but the
                // main down and drag flags only after, so its OnMouseUp still sees the button as
                // down.
                if (e.Button == MouseButtons.Left)
                {
                    mouseLeftBtnDown2 = false;
                }
                else if (e.Button == MouseButtons.Right)
                {
                    mouseRightBtnDown2 = false;
                }
                else if (e.Button == MouseButtons.Middle)
                {
                    mouseMiddleBtnDown2 = false;
                }
                else if (e.Button == MouseButtons.XButton1)
                {
                    mouseX1BtnDown2 = false;
                }
                else if (e.Button == MouseButtons.XButton2)
                {
                    mouseX2BtnDown2 = false;
                }

                presentTarget.renderTarget.Focus();
                // Only the selected viewport clears active and forwards the release. The dummy
                // release from PerformRightMouseDown is not forwarded, while
                // mouseRightBtnDoubleClicked is cleared either way.
                if (presentTarget == presentTarget.graphicWindow.selectedPresentTarget)
                {
                    active = false;

                    if (!isPerformingDummyMouseUp)
                    {
                        presentTarget.graphicWindow.OnMouseUp(sender, e);
                    }
                    mouseRightBtnDoubleClicked = false;
                }

                if (e.Button == MouseButtons.Left)
                {
                    mouseLeftBtnDown = false;
                    mouseLeftBtnDragged = false;
                }
                else if (e.Button == MouseButtons.Right)
                {
                    mouseRightBtnDown = false;
                    mouseRightBtnDragged = false;
                    // A right release also records where the button came up and zeroes
                    // mouseVoidMovX and mouseVoidMovY.
                    mouseRightBtnUpPosX = e.X;
                    mouseRightBtnUpPosY = e.Y;
                    mouseVoidMovX = 0;
                    mouseVoidMovY = 0;
                }
                else if (e.Button == MouseButtons.Middle)
                {
                    mouseMiddleBtnDown = false;
                    mouseMiddleBtnDragged = false;
                }
                else if (e.Button == MouseButtons.XButton1)
                {
                    mouseX1BtnDown = false;
                    mouseX1BtnDragged = false;
                }
                else if (e.Button == MouseButtons.XButton2)
                {
                    mouseX2BtnDown = false;
                    mouseX2BtnDragged = false;
                }

                // The *3 flags are the last per-button stage, cleared after the graphic window has
                // handled the release.
                if (e.Button == MouseButtons.Left)
                {
                    mouseLeftBtnDown3 = false;
                }
                else if (e.Button == MouseButtons.Right)
                {
                    mouseRightBtnDown3 = false;
                }
                else if (e.Button == MouseButtons.Middle)
                {
                    mouseMiddleBtnDown3 = false;
                }
                else if (e.Button == MouseButtons.XButton1)
                {
                    mouseX1BtnDown3 = false;
                }
                else if (e.Button == MouseButtons.XButton2)
                {
                    mouseX2BtnDown3 = false;
                }

                // Cleared for any release that gets this far, whichever button it was.
                isMousDown = false;
            }
        }
        #endregion
    }
}
