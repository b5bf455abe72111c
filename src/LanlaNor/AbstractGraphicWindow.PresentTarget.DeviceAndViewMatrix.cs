/*
 * Manages one viewport's camera and its graphics-device lifecycle. Saved or per-view-type viewport
 * snapshots are written back into the eye, look-at, up and projection fields. CalculateViewMatrix
 * and CalculateProjectMatrix turn those fields into the view and projection transforms, either
 * perspective or orthographic. Unless user clipping planes are on, the near and far planes scale
 * with the eye-to-look-at distance. Control and device events mostly set changeFlags or forward to
 * graphicWindow together with this target. LoadDeviceContent creates the Line objects and then
 * ends in OnDeviceReset, which rebuilds both transforms and the render states and attaches the
 * mouse handlers once; UnloadDeviceContent releases the same objects.
 */
using LanlaNor;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Linq;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
    public partial class AbstractGraphicWindow
    {
        #region Classes: PresentTarget
        public partial class PresentTarget
        {
            /// <summary>
            /// Runs at most once per saved snapshot. The saved data is copied only when both up
            /// vectors are non-zero and the eye differs from the look-at point, because otherwise
            /// it could not give a usable look-at basis.
            /// </summary>
            public void ApplySavedViewPortSettingContents()
            {
                if (!viewPortSettingContentsSaved.applied)
                {
                    // The flag is set before the data is checked, so a snapshot that fails the
                    // check is not tried again on later calls either.
                    viewPortSettingContentsSaved.applied = true;
                    if (viewPortSettingContentsSaved.vEyeUp != Vector3.Zero &&
                        viewPortSettingContentsSaved.vFixedEyeUp != Vector3.Zero &&
                        viewPortSettingContentsSaved.vEyePt != viewPortSettingContentsSaved.vLookAtPt)
                    {
                        // The stored matView and matProj are copied as they are and are not sent
                        // to the device here. The device keeps its old transforms until the next
                        // CalculateViewMatrix or projection call.
                        orthographicView = viewPortSettingContentsSaved.orthographicView;
                        orthoScale = viewPortSettingContentsSaved.orthoScale;
                        viewType = viewPortSettingContentsSaved.viewType;
                        isUVView = viewPortSettingContentsSaved.isUVView;
                        matView = viewPortSettingContentsSaved.matView;
                        matProj = viewPortSettingContentsSaved.matProj;
                        vEyePt = viewPortSettingContentsSaved.vEyePt;
                        vEyeLookAtPt = viewPortSettingContentsSaved.vLookAtPt;
                        vEyeUp = viewPortSettingContentsSaved.vEyeUp;
                        vFixedEyeUp = viewPortSettingContentsSaved.vFixedEyeUp;
                        nearViewPlanePos = viewPortSettingContentsSaved.nearPlanePos;
                        farViewPlanePos = viewPortSettingContentsSaved.farPlanePos;
                        eyeViewAngle = viewPortSettingContentsSaved.eyeViewAngle;
                        fAspect = viewPortSettingContentsSaved.fAspect;
                        orthoLength = viewPortSettingContentsSaved.orthoLength;
                    }
                }
            }

            /// <summary>
            /// Takes a fresh snapshot of the current view and stores it in one slot. isUVView takes
            /// precedence over viewType. Each call replaces that slot's previous snapshot, and a
            /// viewType with no case below leaves every slot unchanged.
            /// </summary>
            public void RecordIndividualViewTypeViewSettings()
            {
                if (isUVView)
                {
                    uvViewSettings = new ViewPortSettings(this);
                    uvViewSettings.isIndividualViewPortSettings = true;
                }
                else
                {
                    switch (viewType)
                    {
                        case ViewType.Custom:
                            customViewSettings = new ViewPortSettings(this);
                            customViewSettings.isIndividualViewPortSettings = true;
                            break;
                        case ViewType.Front:
                            frontViewSettings = new ViewPortSettings(this);
                            frontViewSettings.isIndividualViewPortSettings = true;
                            break;
                        case ViewType.Back:
                            backViewSettings = new ViewPortSettings(this);
                            backViewSettings.isIndividualViewPortSettings = true;
                            break;
                        case ViewType.Left:
                            leftViewSettings = new ViewPortSettings(this);
                            leftViewSettings.isIndividualViewPortSettings = true;
                            break;
                        case ViewType.Right:
                            rightViewSettings = new ViewPortSettings(this);
                            rightViewSettings.isIndividualViewPortSettings = true;
                            break;
                        case ViewType.Top:
                            topViewSettings = new ViewPortSettings(this);
                            topViewSettings.isIndividualViewPortSettings = true;
                            break;
                        case ViewType.Bottom:
                            bottomViewSettings = new ViewPortSettings(this);
                            bottomViewSettings.isIndividualViewPortSettings = true;
                            break;
                    }
                }
            }

            /// <summary>
            /// The counterpart of RecordIndividualViewTypeViewSettings, picking the slot the same
            /// way. The UV slot is applied regardless of IndividualViewTypeViewSettingsEnabled,
            /// while the standard view types are applied only when it is enabled. Returns true only
            /// after a standard view type's snapshot was applied; an empty slot gives false.
            /// </summary>
            public bool ApplyIndividualViewTypeViewSettings()
            {
                if (isUVView)
                {
                    if (uvViewSettings != null)
                    {
                        uvViewSettings.ApplyWithViewTypeUnchanged(this);
                    }
                }
                else
                {
                    if (IndividualViewTypeViewSettingsEnabled)
                    {
                        switch (viewType)
                        {
                            case ViewType.Custom:
                                if (customViewSettings != null)
                                {
                                    {
                                        customViewSettings.ApplyWithViewTypeUnchanged(this);
                                        return true;
                                    }
                                }
                                break;
                            case ViewType.Front:
                                if (frontViewSettings != null)
                                {
                                    {
                                        frontViewSettings.ApplyWithViewTypeUnchanged(this);
                                        return true;
                                    }
                                }
                                break;
                            case ViewType.Back:
                                if (backViewSettings != null)
                                {
                                    {
                                        backViewSettings.ApplyWithViewTypeUnchanged(this);
                                        return true;
                                    }
                                }
                                break;
                            case ViewType.Left:
                                if (leftViewSettings != null)
                                {
                                    {
                                        leftViewSettings.ApplyWithViewTypeUnchanged(this);
                                        return true;
                                    }
                                }
                                break;
                            case ViewType.Right:
                                if (rightViewSettings != null)
                                {
                                    {
                                        rightViewSettings.ApplyWithViewTypeUnchanged(this);
                                        return true;
                                    }
                                }
                                break;
                            case ViewType.Top:
                                if (topViewSettings != null)
                                {
                                    {
                                        topViewSettings.ApplyWithViewTypeUnchanged(this);
                                        return true;
                                    }
                                }
                                break;
                            case ViewType.Bottom:
                                if (bottomViewSettings != null)
                                {
                                    {
                                        bottomViewSettings.ApplyWithViewTypeUnchanged(this);
                                        return true;
                                    }
                                }
                                break;
                        }
                    }
                }
                return false;
            }
            
            /// <summary>
            /// Also drops ViewPortSettingsBeforeDirSnap. After this,
            /// ApplyIndividualViewTypeViewSettings returns false until the next
            /// RecordIndividualViewTypeViewSettings call.
            /// </summary>
            public void ClearIndividualViewTypeViewSettings()
            {
                ViewPortSettingsBeforeDirSnap = null;
                customViewSettings = null;
                frontViewSettings = null;
                backViewSettings = null;
                leftViewSettings = null;
                rightViewSettings = null;
                topViewSettings = null;
                bottomViewSettings = null;
                uvViewSettings = null;
            }

            public void DisposeDeviceObjects()
            {
                aoObject.Dispose();
            }

            public void CreateDevice(int adapterOrdinal, DeviceType deviceType, CreateFlags createFlags, PresentParameters presentParameters)
            {
                ChangeDevice();
            }

            /// <summary>
            /// With positionDependent false, every pivot is oriented along the eye's view
            /// direction.
            /// </summary>
            public ReferenceMatrix CreateScreenViewMatrix(Vector3 vPivot, bool pivotPtBehindScrAllowed)
            {
                return CreateScreenViewMatrix(vPivot, pivotPtBehindScrAllowed, false);
            }

            /// <summary>
            /// Builds a world matrix placed at vPivot whose local X, Y and Z axes map to the
            /// camera's right, up and viewing direction, so geometry drawn with it faces the
            /// screen. Returns null when the pivot lies behind the eye (unless that is allowed) or
            /// when no orthonormal basis can be formed.
            /// </summary>
            public ReferenceMatrix CreateScreenViewMatrix(Vector3 vPivot, bool pivotPtBehindScrAllowed, bool positionDependent)
            {
                if (!pivotPtBehindScrAllowed)
                {
                    // The dot product of the view direction and the eye-to-pivot vector is
                    // negative behind the eye. Example: eye (0,0,0), look-at (0,0,10) and pivot
                    // (0,0,-5) give d = 10 * -5 = -50, so the method returns null.
                    Vector3 v1 = (vEyeLookAtPt - vEyePt);

                    float d = Vector3.Dot(v1, (vPivot - vEyePt));

                    if (d < 0)
                    {
                        return null;
                    }
                }

                Matrix m = Matrix.Translation(vPivot);
                Vector3 vDir;
                // In orthographic mode, or when positionDependent is false, every pivot shares one
                // direction. In perspective with positionDependent true, each pivot is turned
                // along its own ray from the eye.
                if (orthographicView || (!positionDependent))
                {
                    vDir = vEyeLookAtPt - vEyePt;
                }
                else {
                    vDir = vPivot - vEyePt;
                }
                vDir.Normalize();

                // A direction that does not come out near unit length, such as a zero vector when
                // the pivot coincides with the eye, is rejected.
                if ((Math.Abs(1.0f - vDir.Length())) > 0.1f)
                {
                    return null;
                }

                // The cross product is zero when vEyeUp is parallel to the view direction, for
                // example looking straight down with up (0,1,0). That case fails the length check
                // below.
                Vector3 vRight = Vector3.Cross(vEyeUp, vDir);
                vRight.Normalize();
                if ((Math.Abs(1.0f - vRight.Length())) > 0.1f)
                {
                    return null;
                }

                // vDir and vRight are unit length and perpendicular, so this cross product is
                // already unit length and needs no normalization.
                Vector3 vUp = Vector3.Cross(vDir, vRight);

                // SlimDX uses row vectors, so rows 1 to 3 hold the basis axes. Row 4 keeps the
                // translation to vPivot set up by Matrix.Translation above.
                m.M11 = vRight.X;
                m.M12 = vRight.Y;
                m.M13 = vRight.Z;
                m.M21 = vUp.X;
                m.M22 = vUp.Y;
                m.M23 = vUp.Z;
                m.M31 = vDir.X;
                m.M32 = vDir.Y;
                m.M33 = vDir.Z;

                return new ReferenceMatrix(m);
            }

            #region Properties -- IsWorkplaneSpaceWorldYUpView
            /// <summary>
            /// RefreshViewMatrix uses this to choose world Y as the reference up axis. It can be
            /// true only for a Custom view. One of the three world-up options must also hold: the
            /// global inactive-viewport option while this target is not the selected one, the
            /// global rotation option, or the per-viewport option. In addition, trackball-style
            /// rotation must be off and the directional view definition matrix must not be the
            /// default.
            /// </summary>
            public bool IsWorkplaneSpaceWorldYUpView
            {
                get
                {
                    if (((graphicWindow.UseWorldUpAxisInInactiveViewport &&
                        (this != graphicWindow.selectedPresentTarget))
                        ||
                        graphicWindow.UseWorldUpAxisInViewportRotation
                        ||
                        UseWorldUpAxisInViewportRotation_IndividualViewport
                        ) &&
                        (!AbstractGraphicWindow.CursorClerk.IsTrackBallStyleRotation && (!IsDefaultDirectionalViewDefinitionMatrix)))
                    {
                        return (viewType == ViewType.Custom);
                    }
                    return false;
                }
            }
            #endregion

            /// <summary>
            /// Only the fields are set here; matrices and device transforms are rebuilt by later
            /// CalculateViewMatrix and SetProjectionMatrix calls. The 45-degree angle is stored in
            /// radians (about 0.7854). The eye at (1000,1010,-1000) is about 1737.8 units from the
            /// origin it looks at.
            /// </summary>
            public void SetDefaultViewData()
            {
                orthoScale = 1.0f;
                eyeViewAngle = 45.0f * ((float)Math.PI / 180.0f);
                nearViewPlanePos = defaultNearViewPlanePos;
                farViewPlanePos = defaultFarViewPlanePos;

                vEyePt = new Vector3(1000f, 1010f, -1000f);
                vEyeLookAtPt = Vector3.Zero;
                vEyeUp = new Vector3(0f, 1f, 0f);
                vFixedEyeUp = new Vector3(0f, 1f, 0f);
            }

            #region event render target
            /// <summary>
            /// Each drag handler passes this target along, so the window can tell which viewport
            /// received the drop.
            /// </summary>
            private void renderTarget_DragDrop(object sender, DragEventArgs e)
            {
                graphicWindow.renderTarget_DragDrop(this, sender, e);
            }

            private void renderTarget_DragEnter(object sender, DragEventArgs e)
            {
                graphicWindow.renderTarget_DragEnter(this, sender, e);
            }

            private void renderTarget_DragOver(object sender, DragEventArgs e)
            {
                graphicWindow.renderTarget_DragOver(this, sender, e);
            }
            #endregion

            #region Method -- ResetAspect
            /// <summary>
            /// Builds a perspective matrix from the control's full Width and Height and sends it
            /// straight to the device. An 800x600 control gives an aspect of 1.3333.
            /// SetProjectionMatrix instead uses the back-buffer size and follows orthographicView.
            /// </summary>
            public void ResetAspect()
            {
                currentNearViewPlanePos = nearViewPlanePos;
                fAspect = ((float)renderTarget.Width) / (float)renderTarget.Height;
                matProj = Matrix.PerspectiveFovLH(eyeViewAngle, fAspect, nearViewPlanePos, farViewPlanePos);
                device.SetTransform(TransformState.Projection, matProj);
            }
            #endregion

            #region SynclonizeRenderSizeWithControlSize
            /// <summary>
            /// Only raises the sizeChanged flag for later processing and returns true when the
            /// device viewport and the client area differ. The device itself is not resized here.
            /// </summary>
            public bool SynclonizeRenderSizeWithControlSize()
            {
                if ((device.Viewport.Width != renderTarget.ClientSize.Width) || (device.Viewport.Height != renderTarget.ClientSize.Height))
                {
                    changeFlags.sizeChanged = true;
                    return true;
                }
                return false;
            }
            #endregion

            #region Event -- device_DeviceLost
            private void device_DeviceLost(object sender, EventArgs e)
            {
                graphicWindow.InvalidateDeviceObjects(sender, e);
            }
            #endregion

            #region Method -- OnDeviceReset
            /// <summary>
            /// deviceResetting stays true for the whole rebuild. The window restores its device
            /// objects first, and the render states set after that belong to this viewport.
            /// </summary>
            private void OnDeviceReset()
            {
                deviceResetting = true;

                graphicWindow.RestoreDeviceObjects(this);
                device.SetRenderState(RenderState.Ambient, graphicWindow.globalAmbientColor.ToArgb());

                // The back-buffer size is refreshed first, so the projection takes the aspect of
                // the new size; the view transform, which a reset also loses, is rebuilt from the
                // eye data.
                backBufferWidth = renderTarget.ClientRectangle.Width;
                backBufferHeight = renderTarget.ClientRectangle.Height;
                SetProjectionMatrix(nearViewPlanePos, farViewPlanePos, eyeViewAngle);
                CalculateViewMatrix(vEyePt, vEyeLookAtPt, vEyeUp);
                // Vertex colours are ignored, and all four lighting colour sources come from the
                // material.
                device.SetRenderState(RenderState.ColorVertex, false);

                device.SetRenderState<ColorSource>(RenderState.DiffuseMaterialSource, ColorSource.Material);
                device.SetRenderState<ColorSource>(RenderState.AmbientMaterialSource, ColorSource.Material);
                device.SetRenderState<ColorSource>(RenderState.EmissiveMaterialSource, ColorSource.Material);
                device.SetRenderState<ColorSource>(RenderState.SpecularMaterialSource, ColorSource.Material);
                // Texture stage 0 multiplies the texture by the lit diffuse colour for both colour
                // and alpha.
                device.SetTextureStageState(0, TextureStage.ColorArg1, TextureArgument.TextureColor);
                device.SetTextureStageState(0, TextureStage.ColorArg2, TextureArgument.Diffuse);
                device.SetTextureStageState(0, TextureStage.ColorOperation, TextureOperation.Modulate);
                device.SetTextureStageState(0, TextureStage.AlphaOperation, TextureOperation.Modulate);
                device.SetTextureStageState(0, TextureStage.AlphaArg1, TextureArgument.TextureColor);
                device.SetTextureStageState(0, TextureStage.AlphaArg2, TextureArgument.Diffuse);

                // Linear filtering is used for minification, magnification and mip levels. Wrap
                // addressing tiles textures whose coordinates go outside 0 to 1.
                device.SetSamplerState(0, SamplerState.MinFilter, TextureFilter.Linear);
                device.SetSamplerState(0, SamplerState.MagFilter, TextureFilter.Linear);
                device.SetSamplerState(0, SamplerState.MipFilter, TextureFilter.Linear);
                device.SetSamplerState(0, SamplerState.AddressU, TextureAddress.Wrap);
                device.SetSamplerState(0, SamplerState.AddressV, TextureAddress.Wrap);

                // Triangles wound counterclockwise on screen are culled; Direct3D treats clockwise
                // winding as front-facing.
                device.SetRenderState<Cull>(RenderState.CullMode, Cull.Counterclockwise);

                device.SetRenderState(RenderState.Lighting, true);
                device.SetRenderState(RenderState.ZEnable, true);
                device.SetRenderState(RenderState.ZWriteEnable, true);

                device.SetRenderState(RenderState.DitherEnable, false);
                device.SetRenderState(RenderState.SpecularEnable, false);
                device.SetRenderState<FillMode>(RenderState.FillMode, FillMode.Solid);

                // Lighting uses unit normals even when world matrices scale the geometry.
                device.SetRenderState(RenderState.NormalizeNormals, true);
                // HookMouseEvent does its work only on the first reset, so later resets do not
                // attach the mouse handlers again.
                HookMouseEvent();
                deviceResetting = false;
            }
            #endregion

            #region Event -- device_DeviceResizing
            /// <summary>
            /// The resize is never cancelled. It only flags a size change and tells the window that
            /// the view changed.
            /// </summary>
            private void device_DeviceResizing(object sender, System.ComponentModel.CancelEventArgs e)
            {
                changeFlags.sizeChanged = true;
                graphicWindow.OnViewChanged();
            }
            #endregion

            #region Event -- device_Disposing
            /// <summary>
            /// Processes the Device object's Disposing event.
            /// </summary>
            private void device_Disposing(object sender, EventArgs e)
            {
                graphicWindow.DeleteDeviceObjects(sender, e);
            }
            #endregion

            #region Event -- targetToSuit_Resize
            private void renderTarget_Resize(object sender, EventArgs e)
            {
                // The flag is set even before a device exists. The resize path runs only once a
                // device is present.
                Character.UpdateViewportRenterEffectOptionsRequired = true;

                if (device != null)
                {
                    device_DeviceResizing(device, new System.ComponentModel.CancelEventArgs());
                }
            }

            /// <summary>
            /// The order matters: the window and the selected-target logic see the new size first.
            /// Then viewChanged and sizeChanged are set, and UpdateAllViews comes last so the
            /// redraw picks up both flags.
            /// </summary>
            public void renderTarget_SizeChanged(object sender, EventArgs e)
            {
                Character.UpdateViewportRenterEffectOptionsRequired = true;

                cursorClerk.UpateLastActiveTime();
                graphicWindow.OnResize(renderTarget, e);
                if (this == graphicWindow.selectedPresentTarget)
                {
                    graphicWindow.OnSelectedPresentTargetResized();
                }

                changeFlags.viewChanged = true;
                if (device != null)
                {
                    device_DeviceResizing(device, new System.ComponentModel.CancelEventArgs());
                }
                graphicWindow.UpdateAllViews();
            }

            private void renderTarget_VisibleChanged(object sender, EventArgs e)
            {
                // Only a change to visible raises viewChanged; hiding the control does nothing.
                if (((Control)sender).Visible)
                {
                    changeFlags.viewChanged = true;
                }
            }
            #endregion

            #region Event -- targetToSuit_Move
            private void renderTarget_Move(object sender, EventArgs e)
            {
                if (this == graphicWindow.selectedPresentTarget)
                {
                    graphicWindow.OnSelectedPresentTargetMoved();
                }
            }
            #endregion

            #region Event -- targetToSuit_GotFocus
            private void renderTarget_GotFocus(object sender, EventArgs e)
            {
                cursorClerk.UpateLastActiveTime();
            }
            #endregion

            #region Event -- targetToSuit_LostFocus
            private void renderTarget_LostFocus(object sender, EventArgs e)
            {
                cursorClerk.UpateLastActiveTime();
                graphicWindow.ResetRenderWindowCursor(this);
            }
            #endregion

            private void renderTarget_Paint(object sender, PaintEventArgs e)
            {
                System.Drawing.Color tmpCol = renderTarget.BackColor;
                System.Drawing.Color tmpCol2 = graphicWindow.sceneWindowBackColor;

                // The colours match when every channel differs by at most 2. Example:
                // (100,100,100) against (102,101,100) differs by 2, 1 and 0, so BackColor is kept;
                // a red channel of 103 would differ by 3 and trigger a reassignment.
                if (
                        (Math.Abs(tmpCol.R - tmpCol2.R) > 2) ||
                        (Math.Abs(tmpCol.G - tmpCol2.G) > 2) ||
                        (Math.Abs(tmpCol.B - tmpCol2.B) > 2)
                    )
                {
                    renderTarget.BackColor = graphicWindow.sceneWindowBackColor;
                }

                graphicWindow.Refresh3DEvironment();
            }

            /// <summary>
            /// The near plane is NearPlaneScale clamped to [0.001, 1] times the eye-to-look-at
            /// distance. The far plane is FarPlaneScale clamped to [1, 10000] times that distance.
            /// Example: a distance of 1737.8 with scales 0.01 and 100 gives near 17.378 and far
            /// 173780.
            /// </summary>
            public void SetAutoViewPlanePosition()
            {
                Vector3 v1 = (vEyeLookAtPt - vEyePt);
                nearViewPlanePos = Math.Min(1, Math.Max(0.001f, NearPlaneScale)) * v1.Length();
                farViewPlanePos = Math.Min(10000, Math.Max(1, FarPlaneScale)) * v1.Length();

                SetProjectionMatrix(nearViewPlanePos, farViewPlanePos, eyeViewAngle);
            }
                
            /// <summary>
            /// With user clipping planes the stored planes are reused; otherwise they are derived
            /// again from the current eye distance.
            /// </summary>
            public void RefreshProjectionMatrix()
            {
                if (usingUserClippingPlanes)
                {
                    SetProjectionMatrix(nearViewPlanePos, farViewPlanePos, eyeViewAngle);
                }
                else
                {
                    SetAutoViewPlanePosition();
                }
            }

            public void RefreshViewMatrix()
            {
                // The reference up passed to GetEyeUpVector is world Y for a workplane world-up
                // view. Otherwise it is Y rotated by directionalViewDefinitionMatrix;
                // TransformNormal ignores that matrix's translation.
                if (IsWorkplaneSpaceWorldYUpView)
                {
                    vEyeUp = AbstractGraphicWindow.CursorClerk.GetEyeUpVector(this,
                                vEyePt, vEyeLookAtPt, vEyeUp, new Vector3(0, 1, 0), vEyeUp);
                }
                else
                {
                    vEyeUp = AbstractGraphicWindow.CursorClerk.GetEyeUpVector(this, 
                                vEyePt, vEyeLookAtPt, vEyeUp, Vector3.TransformNormal(new Vector3(0, 1, 0), directionalViewDefinitionMatrix), vEyeUp);
                }

                CalculateViewMatrix(vEyePt, vEyeLookAtPt, vEyeUp);
            }

            public void RefereshViewMatrixOnSelectedChanged()
            {
                RefreshViewMatrix();
            }

            #region Method -- CalculateViewMatrix
            /// <summary>
            /// The view angle is always taken from the argument. User clipping planes override the
            /// near and far arguments. currentNearViewPlanePos records the near value chosen here,
            /// before CalculateProjectMatrix derives the planes again.
            /// </summary>
            public void SetProjectionMatrix(float nearViewPlanePosNew, float farViewPlanePosNew, float eyeViewAngleNew)
            {
                if (usingUserClippingPlanes)
                {
                    eyeViewAngle = eyeViewAngleNew;
                    nearViewPlanePos = userNearViewPlanePos;
                    farViewPlanePos = userFarViewPlanePos;
                }
                else
                {
                    eyeViewAngle = eyeViewAngleNew;
                    nearViewPlanePos = nearViewPlanePosNew;
                    farViewPlanePos = farViewPlanePosNew;
                }

                currentNearViewPlanePos = nearViewPlanePos;

                // The aspect comes from the back-buffer size, which OnDeviceReset refreshes before
                // calling this method.
                fAspect = ((float)backBufferWidth) / ((float)backBufferHeight);
                CalculateProjectMatrix(orthographicView);
            }

            /// <summary>
            /// Eye or look-at coordinates that are NaN or infinite are rejected, and every field
            /// keeps its old value. The up vector is not checked. The eye-to-look-at distance is
            /// then kept within 1e-8 and 2e7 by moving the look-at point along the view ray.
            /// </summary>
            public void CalculateViewMatrix(Vector3 vNewEyePoint, Vector3 vNewLookAtPoint, Vector3 vNewEyeUp)
            {
                bool goOn = true;

                if ((float.IsInfinity(vNewEyePoint.X)) ||
                     (float.IsNaN(vNewEyePoint.X)) ||
                     (float.IsInfinity(vNewEyePoint.Y)) ||
                     (float.IsNaN(vNewEyePoint.Y)) ||
                     (float.IsInfinity(vNewEyePoint.Z)) ||
                     (float.IsNaN(vNewEyePoint.Z)) ||
                     (float.IsInfinity(vNewLookAtPoint.X)) ||
                     (float.IsNaN(vNewLookAtPoint.X)) ||
                     (float.IsInfinity(vNewLookAtPoint.Y)) ||
                     (float.IsNaN(vNewLookAtPoint.Y)) ||
                     (float.IsInfinity(vNewLookAtPoint.Z)) ||
                     (float.IsNaN(vNewLookAtPoint.Z)))
                {
                    goOn = false;
                }
                if (goOn)
                {
                    vEyePt = vNewEyePoint;
                    vEyeLookAtPt = vNewLookAtPoint;
                    vEyeUp = vNewEyeUp;

                    float minLength = 0.00000001f;
                    float maxLength = 20000000f;

                    if ((vEyePt - vEyeLookAtPt).Length() < minLength)
                    {
                        Vector3 v = My3DUtil.NormalizeVector3(vEyeLookAtPt - vEyePt);
                        vEyeLookAtPt = vEyePt + minLength * v;
                    }
                    else if ((vEyePt - vEyeLookAtPt).Length() > maxLength)
                    {
                        Vector3 v = My3DUtil.NormalizeVector3(vEyeLookAtPt - vEyePt);
                        vEyeLookAtPt = vEyePt + maxLength * v;
                    }

                    matView = ComputeViewMatrix();
                    device.SetTransform(TransformState.View, matView);
                    // The orthographic view width scales with the eye distance, so a changed
                    // distance needs a new projection. In perspective mode the projection is left
                    // as it is here.
                    if (orthographicView)
                    {
                        CalculateProjectMatrix(orthographicView);
                    }
                }
            }

            public Matrix ComputeViewMatrix()
            {
                return ComputeViewMatrix(vEyePt, vEyeLookAtPt, vEyeUp);
            }

            /// <summary>
            /// Builds a left-handed look-at matrix, which matches the left-handed projections built
            /// below.
            /// </summary>
            public Matrix ComputeViewMatrix(Vector3 vEyePtIn, Vector3 vEyeLookAtPtIn, Vector3 vEyeUpIn)
            {
                return Matrix.LookAtLH(vEyePtIn, vEyeLookAtPtIn, vEyeUpIn);
            }
            #endregion

            #region Method -- CalculateProjectMatrix
            /// <summary>
            /// The near and far planes are derived first, using either the user planes or the
            /// distance-scaled values. An orthographic or perspective projection is then built,
            /// stored in matProj and, when the device is usable, sent to it.
            /// </summary>
            public void CalculateProjectMatrix(bool forOrthographicView)
            {
                float oldFarViewPlanePos = farViewPlanePos;

                Matrix matProjLocal;

                if (usingUserClippingPlanes) { 
                    nearViewPlanePos = userNearViewPlanePos;
                    farViewPlanePos = userFarViewPlanePos;
                }
                else {
                    Vector3 vLookAtToEye = vEyeLookAtPt - vEyePt;
                    nearViewPlanePos = Math.Min(1, Math.Max(0.001f, NearPlaneScale)) * vLookAtToEye.Length();
                    farViewPlanePos = Math.Min(10000, Math.Max(1, FarPlaneScale)) * vLookAtToEye.Length();
                }

                if (orthographicView)
                {
                    // refFarViewPlanePos can only push the far plane outward, never pull it in.
                    ReferenceFloat rrFarViewPlanePos = refFarViewPlanePos;
                    if (rrFarViewPlanePos != null)
                    {
                        if (rrFarViewPlanePos.f > farViewPlanePos)
                        {
                            farViewPlanePos = rrFarViewPlanePos.f;
                        }
                    }
                    Vector3 vTmp = vEyePt - vEyeLookAtPt;
                    float eyeToLookAtDisnOrtho = vTmp.Length();
                    // The orthographic extent equals the height a perspective frustum covers at
                    // the look-at distance, times orthoScale. Example: distance 10, a 45-degree
                    // angle and orthoScale 1 give 2 * 10 * tan(22.5 degrees) = 8.284.
                    matProjLocal =
                        BuildOrthographicProjectionMatrix(
                        orthoScale * 2.0f * eyeToLookAtDisnOrtho * (float)Math.Tan(((float)eyeViewAngle) / 2.0f),
                        fAspect, nearViewPlanePos, farViewPlanePos);
                }
                else
                {
                    ReferenceFloat rrFarViewPlanePos = refFarViewPlanePos;
                    if (rrFarViewPlanePos != null)
                    {
                        if (rrFarViewPlanePos.f > farViewPlanePos)
                        {
                            farViewPlanePos = rrFarViewPlanePos.f;
                        }
                    }

                    matProjLocal = Matrix.PerspectiveFovLH(((float)eyeViewAngle), fAspect, nearViewPlanePos, farViewPlanePos);
                }
                matProj = matProjLocal;

                // Any exception from SetTransform is swallowed, so matProj is updated even when
                // the device rejects the transform.
                if ((device != null) && (!device.Disposed))
                {
                    try
                    {
                        device.SetTransform(TransformState.Projection, matProj);
                    }
                    catch (System.Exception)
                    {
                    }
                }

                // While rotating with a scene-based far plane, a far-plane change of more than 10%
                // marks the view as changed. Example: going from 1000 to 1200 gives |200 / 1200| =
                // 0.167. A far plane of 0 gives NaN or infinity, which the check below skips.
                if (
                        computeAutoFarClipPlaneBaseOnSceneObjects &&
                        (viewNavigateType == ViewNavigateType.Rotate)
                   )
                {
                    float changeRatio = Math.Abs((farViewPlanePos - oldFarViewPlanePos) /(farViewPlanePos));
                    if (!Single.IsNaN(changeRatio) && !Single.IsInfinity(changeRatio) && (changeRatio > 0.1f))
                    {
                        changeFlags.viewChanged = true;
                    }
                }
            }
            
            /// <summary>
            /// viewWidth sets the vertical extent: M22 becomes 2 / viewWidth, and M11 is that
            /// divided by the aspect. Example: viewWidth 8.284 and aspect 1.5 give M22 = 0.2414 and
            /// M11 = 0.1609, a horizontal extent of 12.43. Depth maps near to 0 and far to 1: with
            /// near 1 and far 101, M33 = 0.01 and M43 = -0.01, so z = 101 maps to 1.
            /// </summary>
            public static Matrix BuildOrthographicProjectionMatrix(float viewWidth, float fAspect, float nearViewPlanePos, float farViewPlanePos)
            {
                //simpleScale = 1/(width * (1/2))
                float simpleScale = 1.0f / (viewWidth / 2.0f);

                float yyy = simpleScale * 1.0f / fAspect;
                float xxx = simpleScale;

                Matrix matProjLocal = Matrix.Identity;

                matProjLocal.M11 = yyy;
                matProjLocal.M22 = xxx;
                matProjLocal.M33 = 1.0f / (farViewPlanePos - nearViewPlanePos);
                matProjLocal.M43 = -nearViewPlanePos / (farViewPlanePos - nearViewPlanePos);

                return matProjLocal;
            }
            #endregion

            #region computing FOV eye angle
            /// <summary>
            /// Recovers the vertical extent h = 2 / M22 from matProjOriginal. It then returns the
            /// distance at which a perspective frustum with eyeViewAngle spans that height: (h / 2)
            /// / tan(angle / 2). Example: h = 8.284 at 45 degrees gives 4.142 / 0.4142 = 10.
            /// </summary>
            public float ComputePerspectiveLookAtPtToEyeLengthFromOrthoView()
            {
                float xxx = 2.0f / matProjOriginal.M22;

                return (0.5f * xxx) / ((float)Math.Tan(0.5f * eyeViewAngle));
            }

            /// <summary>
            /// In orthographic mode both extents come straight from the diagonal of
            /// matProjOriginal.
            /// </summary>
            public SizeF GetViewSize()
            {
                float width, height;
                if (orthographicView)
                {
                    width = 2.0f / matProjOriginal.M11;
                    height = 2.0f / matProjOriginal.M22;
                }
                else
                {
                    // Casts rays through the midpoint of the top edge and the midpoint of the left
                    // edge. Each extent is 2 * distance * tan of the angle between the second
                    // returned vector and the normalized view direction.
                    Point horizonScreenCor = new Point(backBufferWidth / 2, 0);
                    Point verticalScreenCor = new Point(0, backBufferHeight / 2);

                    Vector3 vHorizonDir0, vHorizonDir1;
                    cursorClerk.GetCursorPtAndDirInWorldSpace(
                                                horizonScreenCor.X, horizonScreenCor.Y,
                                                out vHorizonDir0, out vHorizonDir1, true);

                    Vector3 vVerticalDir0, vVerticalDir1;
                    cursorClerk.GetCursorPtAndDirInWorldSpace(
                                                verticalScreenCor.X, verticalScreenCor.Y,
                                                out vVerticalDir0, out vVerticalDir1, true);

                    Vector3 vertialViewDir = vEyeLookAtPt - vEyePt;
                    float lookAtPtToEyeLengthTmp = vertialViewDir.Length();
                    Vector3 dirTmp = My3DUtil.NormalizeVector3(vertialViewDir);

                    float verticalView = My3DUtil.GetAngleBetweenTwoVectors(vVerticalDir1, dirTmp);
                    float horizonView = My3DUtil.GetAngleBetweenTwoVectors(vHorizonDir1, dirTmp);

                    width = 2.0f * lookAtPtToEyeLengthTmp * (float)Math.Tan(verticalView);
                    height = 2.0f * lookAtPtToEyeLengthTmp * (float)Math.Tan(horizonView);
                }

                // In 2D pan-zoom mode the size is divided by the projection scale, so a scale of 2
                // halves both extents.
                if (Is2DPanZoom)
                {
                    if (refProjScale != null)
                    {
                        width /= refProjScale.f;
                        height /= refProjScale.f;
                    }
                }

                return new System.Drawing.SizeF(width, height);
            }
            #endregion

            #region Mouse Event
            /// <summary>
            /// Runs only once per target because of hookMouseEventDone.
            /// </summary>
            private void HookMouseEvent()
            {
                if (hookMouseEventDone)
                {
                    return;
                }
                hookMouseEventDone = true;

                // Removing a delegate built from the same target and method detaches a matching
                // handler. Clearing both the control and the base form first ensures no handler is
                // attached twice.
                renderTarget.MouseEnter -= new EventHandler(cursorClerk.OnMouseEnter);
                renderTarget.MouseDown -= new MouseEventHandler(cursorClerk.OnMouseDownCall);
                renderTarget.MouseUp -= new MouseEventHandler(cursorClerk.OnMouseUpCall);
                renderTarget.MouseMove -= new MouseEventHandler(cursorClerk.OnMouseMoveCall);
                renderTarget.MouseLeave -= new EventHandler(cursorClerk.OnMousLeave);
                renderTarget.MouseWheel -= new MouseEventHandler(cursorClerk.OnMouseWheelCall);

                graphicWindow.baseForm.MouseEnter -= new EventHandler(cursorClerk.OnMouseEnter);
                graphicWindow.baseForm.MouseDown -= new MouseEventHandler(cursorClerk.OnMouseDownCall);
                graphicWindow.baseForm.MouseUp -= new MouseEventHandler(cursorClerk.OnMouseUpCall);
                graphicWindow.baseForm.MouseMove -= new MouseEventHandler(cursorClerk.OnMouseMoveCall);
                graphicWindow.baseForm.MouseLeave -= new EventHandler(cursorClerk.OnMousLeave);
                graphicWindow.baseForm.MouseWheel -= new MouseEventHandler(cursorClerk.OnMouseWheelCall);

                // In windowed mode the render control receives the mouse events; otherwise the
                // base form does.
                if (graphicWindow.IsWindowed)
                {
                    renderTarget.MouseEnter += new EventHandler(cursorClerk.OnMouseEnter);
                    renderTarget.MouseDown += new MouseEventHandler(cursorClerk.OnMouseDownCall);
                    renderTarget.MouseUp += new MouseEventHandler(cursorClerk.OnMouseUpCall);
                    renderTarget.MouseMove += new MouseEventHandler(cursorClerk.OnMouseMoveCall);
                    renderTarget.MouseLeave += new EventHandler(cursorClerk.OnMousLeave);
                    renderTarget.MouseWheel += new MouseEventHandler(cursorClerk.OnMouseWheelCall);
                }
                else
                {
                    graphicWindow.baseForm.MouseEnter += new EventHandler(cursorClerk.OnMouseEnter);
                    graphicWindow.baseForm.MouseDown += new MouseEventHandler(cursorClerk.OnMouseDownCall);
                    graphicWindow.baseForm.MouseUp += new MouseEventHandler(cursorClerk.OnMouseUpCall);
                    graphicWindow.baseForm.MouseMove += new MouseEventHandler(cursorClerk.OnMouseMoveCall);
                    graphicWindow.baseForm.MouseLeave += new EventHandler(cursorClerk.OnMousLeave);
                    graphicWindow.baseForm.MouseWheel += new MouseEventHandler(cursorClerk.OnMouseWheelCall);
                }
                graphicWindow.UpdateView();
            }
            #endregion
            #region Properties
            public Format BackBufferFormat
            {
                get
                {
                    return graphicsDeviceManager.CurrentSettings.BackBufferFormat;
                }
            }
            #endregion

            #region Method -- Initialize and LoadDevice Content
            public void Initialize()
            {
            }

            private Line NewLine_(int width)
            {
                return new Line(device)
                {
                    Width = width,
                };
            }

            /// <summary>
            /// PatternScale follows the width, so the stipple pattern stretches with the line
            /// thickness; the dot lines do the same.
            /// </summary>
            private Line NewLine_Stipple(int width)
            {
                return new Line(device)
                {
                    Width = width,
                    Pattern = AbstractGraphicWindow.StippleLinePatter,
                    PatternScale = width
                };
            }

            private Line NewLine_Dot(int width)
            {
                return new Line(device)
                {
                    Width = width,
                    Pattern = AbstractGraphicWindow.DotLinePattern,
                    PatternScale = width
                };
            }

            /// <summary>
            /// Unlike LoadDeviceContent, this does not create line_WDX or set up the Character
            /// effect and static properties. Both end with OnDeviceReset after the window has
            /// loaded its content.
            /// </summary>
            public void LoadDeviceContent2()
            {
                LoadDeviceContent_Lines();
                graphicWindow.LoadDeviceContent(this);
                OnDeviceReset();
                
            }

            public void LoadDeviceContent()
            {
                line_WDX = new Line(device);
                line_WDX.Width = 1;

                LoadDeviceContent_Lines();
                Character.BuildModelDeviceEffect(device, this);
                Character.SetStaticProperties(device);
                graphicWindow.LoadDeviceContent(this);
                OnDeviceReset();
            }

            private void LoadDeviceContent_Lines()
            {
                // Index i holds a line of width i + 1, so widths 1 to 16 are available, and width
                // w is read from index w - 1; for example, width 3 sits at index 2.
                int maxWidth = 16;
                lines_ = new Line[maxWidth];
                lines_Stipple = new Line[maxWidth];
                lines_Dot = new Line[maxWidth];

                for (int i = 0; i < maxWidth; i++)
                {
                    lines_[i] = NewLine_(i + 1);
                    lines_Stipple[i] = NewLine_Stipple(i + 1);
                    lines_Dot[i] = NewLine_Dot(i + 1);
                }
            }

            /// <summary>
            /// Each array is null-checked, but its elements are not, because
            /// LoadDeviceContent_Lines fills every slot. Lines are released first, then the
            /// Character effects, aoObject and finally the window's own content for this target.
            /// </summary>
            public void UnloadDeviceContent()
            {
                if (line_WDX != null)
                {
                    line_WDX.Dispose();
                }

                if (lines_ != null)
                {
                    foreach (Line l in lines_)
                    {
                        l.Dispose();
                    }
                }
                if (lines_Stipple != null)
                {
                    foreach (Line l in lines_Stipple)
                    {
                        l.Dispose();
                    }
                }
                if (lines_Dot != null)
                {
                    foreach (Line l in lines_Dot)
                    {
                        l.Dispose();
                    }
                }

                Character.DisposeModelDeviceEffect(device);
                Character.device_Disposing(device, null);

                aoObject.Dispose();

                graphicWindow.UnloadDeviceContent(this);
            }
            #endregion
        }
        #endregion
    }
}
