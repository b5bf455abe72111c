/*
 * Draws one frame of the animation design window's scene and works out the plane that new points
 * are placed on. RenderObjects runs in a fixed order: background image, bones, a first object
 * pass, an optional shadow pass, floor and grid, then a second object pass with alpha blending.
 * After that it restores the device state it saved and draws the overlays for the current mode.
 * The device states saved at the start are kept in static fields on Character, and the restore at
 * the end reads them back from there. GetPointCreateInfo finds a placement point from either grid
 * snapping or a cursor ray meeting the plane from GetGridPlane.
 */
using System;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Graphic window for animation design.
    /// </summary>
    public class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Model design mode adds its own blocking condition; in any other case, or when the model
        /// designer does not block, the base class decides.
        /// </summary>
        protected override bool FullRenderBlocked
        {
            get
            {
                if (designMode == DesignMode.modelDesign && modelDesigner.FullRenderBlocked)
                {
                    return true;
                }
                return base.FullRenderBlocked;
            }
        }

        /// <summary>
        /// Returns the flag that RenderObjects sets at the start of each call, so it reflects the
        /// most recent frame.
        /// </summary>
        public override bool unselectedObjectRenderBlocked
        {
            get
            {
                return unselectedObjectRenderBlockedLocal;
            }
        }

        public override bool selectedObjectRenderBlocked
        {
            get
            {
                return selectedObjectRenderBlockedLocal;
            }
        }

        /// <summary>
        /// Flips whether the background image is drawn before or after the scene objects, then
        /// redraws every view so the change shows at once.
        /// </summary>
        public void ToggleBGImageFrontBack()
        {
            RenderBGImageInFront = !RenderBGImageInFront;
            UpdateAllViews();
        }

        /// <summary>
        /// Has no storage of its own; the value lives on the model designer's background image
        /// manager.
        /// </summary>
        public bool RenderBGImageInFront
        {
            get 
            {
                return modelDesigner.backGroundImageManager.RenderBGImageInFront;
            }
            set
            {
                modelDesigner.backGroundImageManager.RenderBGImageInFront = value;
            }
        }

        /// <summary>
        /// The menu item's check state is the storage, so toggling the menu and setting this
        /// property change the same value; mainForm must be an AnimationDesignForm or the cast
        /// throws.
        /// </summary>
        public bool RenderGridBehindObjects
        {
            get
            {
                return ((AnimationDesignForm)mainForm).mnuRenderGridBehindObjects.Checked;
            }
            set
            {
                ((AnimationDesignForm)mainForm).mnuRenderGridBehindObjects.Checked = value;
            }
        }
        /// <summary>
        /// The order of the steps matters. States read from the device before the first object pass
        /// are written back after the second, and blending is switched on only around the passes
        /// that need it.
        /// </summary>
        void RenderObjects()
        {
            // Grid axis visibility starts from the menu setting; either of the two checks below
            // can then switch it off for this frame.
            canRenderGridAxis = modelDesigner.mainForm.mnuShowGridAxis.Checked;

            // Both checks need the hide-while-navigating menu option. This one applies while the
            // selected viewport is previewing, and the next while an inactive viewport is.
            if (modelDesigner.mainForm.mnuHideGridAxisOnViewportNavigating.Checked && modelDesigner.graphicWindow.PreviewInSelectedViewportEnabled)
            {
                canRenderGridAxis = false;
            }

            if (modelDesigner.graphicWindow.PreviewEnabledInInactiveViewport && modelDesigner.mainForm.mnuHideGridAxisOnViewportNavigating.Checked)
            {
                canRenderGridAxis = false;
            }

            

            // Selected characters are hidden only while the hide key is held and the single mouse
            // button down matches the operation's button; the next flag works the same way for
            // unselected ones.
            selectedObjectRenderBlockedLocal = hideSelectedCharacterOp.KeyDowned() &&
                                    hideSelectedCharacterOp.MouseButtonMatched(selectedPresentTarget.cursorClerk.TheOnlyDownButton);

            unselectedObjectRenderBlockedLocal = hideUnselectedCharacterOp.KeyDowned() &&
                                      hideUnselectedCharacterOp.MouseButtonMatched(selectedPresentTarget.cursorClerk.TheOnlyDownButton);

            // In mesh modify mode the vertices are drawn before any background or object pass.
            if (designMode == DesignMode.meshModify)
            {
                meshModifier.RenderVertex();
            }

            switch (designMode)
            {
                case DesignMode.modelDesign:
                    // When the image belongs in front, it is drawn near the end of this method
                    // instead. Screenshots skip it in both places.
                    if (!RenderBGImageInFront && !renderingScrSnapShot)
                    {
                        modelDesigner.RenderBackGroundImage();
                    }
                    if (!renderingScrSnapShot)
                    {
                        modelDesigner.RenderBGImgBack();
                    }
                    if (!Character.RenderingEnvMap)
                    {
                        modelDesigner.Render();
                    }
                    break;
            }

            // Bones are drawn only in bone object mode, and never while rendering an environment
            // map or a screenshot.
            if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.bone)
            {
                if (!Character.RenderingEnvMap && !renderingScrSnapShot)
                {
                    bool unselectedHidden = unselectedObjectRenderBlocked;
                    bool selectedHidden = selectedObjectRenderBlocked;

                    
                    foreach (Character chrctr in containedCharacters)
                    {
                        if (chrctr.isDesignVisible)
                        {
                            // Hiding unselected characters leaves only selected ones, and hiding
                            // selected characters leaves only unselected ones. With both flags
                            // set, no bones are drawn at all.
                            if (!unselectedHidden || chrctr.isSelectedForAnimationDesign)
                            {
                                if (!selectedHidden || !chrctr.isSelectedForAnimationDesign)
                                {
                                    chrctr.DrawBones();
                                }
                            }
                        }
                    }
                    

                }
            }
            

            // Lighting and specular are read before any drawing changes them. Copies go onto
            // Character, and lighting is also kept locally for the restore below.
            bool deviceLightingEnanbled = device.GetRenderState(RenderState.Lighting) != 0;
            Character.DeviceLightingEnanbled = deviceLightingEnanbled;
            Character.DeviceSpecularEnable = device.GetRenderState(RenderState.SpecularEnable) != 0;


            // Fog, cull mode and fill mode are captured here so they can be put back after both
            // object passes.
            bool deviceFogEnable = device.GetRenderState(RenderState.FogEnable) != 0;
            Cull cull = (Cull)device.GetRenderState(RenderState.CullMode);
            Character.DeviceCull = cull;
            FillMode fillMode = (FillMode)device.GetRenderState(RenderState.FillMode);
            Character.DeviceFillMode = fillMode;

            // Texture stage 0 arguments and operations are saved on Character. The restore further
            // down writes back whatever those static fields hold at that point.
            Character.DeviceColorArgument1 = (TextureArgument)device.GetTextureStageState(0, TextureStage.ColorArg1);
            Character.DeviceColorArgument2 = (TextureArgument)device.GetTextureStageState(0, TextureStage.ColorArg2);
            Character.DeviceColorOperation = (TextureOperation)device.GetTextureStageState(0, TextureStage.ColorOperation);
            Character.DeviceAlphaArgument1 = (TextureArgument)device.GetTextureStageState(0, TextureStage.AlphaArg1);
            Character.DeviceAlphaArgument2 = (TextureArgument)device.GetTextureStageState(0, TextureStage.AlphaArg2);
            Character.DeviceAlphaOperation = (TextureOperation)device.GetTextureStageState(0, TextureStage.AlphaOperation);

            // The first of two passes; the second runs later with alpha blending on.
            RenderObjectsInOrder(true, false);
            if (designMode == DesignMode.modelDesign)
            {
                // The shadow pass runs only for a screenshot that has shadows enabled and the
                // shadow effect on, and is skipped when only shadow acceptors are being rendered.
                if (renderingScrSnapShot && SnapShotForm.ShadowEnabled && Character.renderingShadowEffect && !renderingScrSnapShot_ShadowAcceptorOnly)
                {
                    // Ordinary source-over blending for colour: result = src × srcAlpha + dst × (1
                    // − srcAlpha).
                    device.SetRenderState(RenderState.AlphaBlendEnable, true);
                    device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
                    device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);

                    if (renderingScrSnapShot)
                    {
                        // Alpha gets its own blend, dstA' = srcA × (1 − dstA) + dstA, so coverage
                        // accumulates in the snapshot's alpha channel. For example, dstA 0.5 and
                        // srcA 0.5 give 0.75.
                        device.SetRenderState(RenderState.SeparateAlphaBlendEnable, true);
                        device.SetRenderState(RenderState.SourceBlendAlpha, Blend.InverseDestinationAlpha);
                        device.SetRenderState(RenderState.DestinationBlendAlpha, Blend.One);
                        device.SetRenderState(RenderState.BlendOperationAlpha, BlendOperation.Add);
                    }


                    // The shadow-holder mesh is drawn in this blended pass only when it is set to
                    // hide behind objects.
                    if (shadowHolderHidesBehindObjects)
                    {
                        modelDesigner.RenderMesh(false, true);
                    }

                    // Blending is turned off again so the mesh pass below draws unblended.
                    device.SetRenderState(RenderState.AlphaBlendEnable, false);

                    if (renderingScrSnapShot)
                    {
                        device.SetRenderState(RenderState.SeparateAlphaBlendEnable, false);
                    }
                }

                modelDesigner.RenderMesh(true, false);
            }

            // Returning here skips everything after it, including the restore of render and
            // texture stage states.
            if (AnimationDesignForm.OnClickEventBlocked)
            {
                return;
            }


            // The focus plane and the floor, grid and axis drawing are all skipped while an
            // environment map is being rendered.
            if (!Character.RenderingEnvMap)
            {
                RenderViewportCameraFocusPointPlane();
            }

            if (!Character.RenderingEnvMap)
            {
                // The floor and grid are drawn here when RenderGridBehindObjects is off; when it
                // is on, they are drawn after the state restore instead.
                if (!RenderGridBehindObjects)
                {
                    RenderFloorAndGrid();
                }

                // The scene explorer's grid axis is drawn only when the orthographic grid is not
                // visible.
                if (!orthographicGridVisible)
                {
                    modelDesigner.sceneExplorerControl.RenderGridAxis(floorGridVisible);
                }

                switch (designMode)
                {
                    case DesignMode.modelDesign:

                        modelDesigner.RenderOneHalf();
                        break;
                }

            }

            // Blending stays on for the second object pass, the blended mesh and the edges, and is
            // switched off in the restore block.
            device.SetRenderState(RenderState.AlphaBlendEnable, true);
            device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
            device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);


            if (renderingScrSnapShot)
            {
                device.SetRenderState(RenderState.SeparateAlphaBlendEnable, true);
                device.SetRenderState(RenderState.SourceBlendAlpha, Blend.InverseDestinationAlpha);
                device.SetRenderState(RenderState.DestinationBlendAlpha, Blend.One);
                device.SetRenderState(RenderState.BlendOperationAlpha, BlendOperation.Add);
            }

            RenderObjectsInOrder(false, true);
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.RenderMesh(false, false);
            }
            // Edges are skipped when click events are disabled or an environment map is being
            // rendered.
            if (!AnimationDesignForm.OnClickEventDisabled && !Character.RenderingEnvMap)
            {
                modelDesigner.RenderEdges(false);
            }
            modelDesigner.RenderOneHalf2();


            // Lighting, fog, cull and fill mode go back to their captured values. Specular and
            // alpha blending are always set off here, whatever they were before.
            device.SetRenderState(RenderState.Lighting, deviceLightingEnanbled);
            device.SetRenderState(RenderState.FogEnable, deviceFogEnable);
            device.SetRenderState(RenderState.CullMode, cull);
            device.SetRenderState(RenderState.FillMode, fillMode);
            device.SetRenderState(RenderState.SpecularEnable, false);
            device.SetRenderState(RenderState.AlphaBlendEnable, false);

            if (renderingScrSnapShot)
            {
                device.SetRenderState(RenderState.SeparateAlphaBlendEnable, false);
            }

            // Stage 0 texture arguments and operations are written back from the Character static
            // fields saved before the first pass.
            device.SetTextureStageState(0, TextureStage.ColorArg1, Character.DeviceColorArgument1);
            device.SetTextureStageState(0, TextureStage.ColorArg2, Character.DeviceColorArgument2);
            device.SetTextureStageState(0, TextureStage.ColorOperation, Character.DeviceColorOperation);
            device.SetTextureStageState(0, TextureStage.AlphaArg1, Character.DeviceAlphaArgument1);
            device.SetTextureStageState(0, TextureStage.AlphaArg2, Character.DeviceAlphaArgument2);
            device.SetTextureStageState(0, TextureStage.AlphaOperation, Character.DeviceAlphaOperation);

            RefreshLightEnable();

            // At this point the device state has already been restored, so this early return only
            // skips the gizmos and overlays.
            if (AnimationDesignForm.OnClickEventDisabled)
            {
                return;
            }

            // A wireframe-only screenshot draws the edges with the flag set to true after the
            // restore.
            if (renderingScrSnapShot && RenderingScrSnapShot_wireFrameOnly)
            {
                modelDesigner.RenderEdges(true);
            }
            if (!Character.RenderingEnvMap)
            {
                if (RenderGridBehindObjects)
                {
                    RenderFloorAndGrid();
                }

                switch (designMode)
                {
                    case DesignMode.animtion:

                        // Animation gizmos are drawn when gizmo drawing is allowed, or when the
                        // operation manager reports that it must update and render.
                        if (candrawGismos || operationManager.MustUpdateAndRender)
                        {
                            operationManager.Render();
                        }
                        break;
                    case DesignMode.curveCharacterCreation:

                        curveCharacterManager.Render();

                        break;
                    case DesignMode.meshModify:

                        meshModifier.Render();
                        break;

                    case DesignMode.modelDesign:

                        modelDesigner.RenderTwo();


                        break;
                }

                // The clip plane line for a camera and the range line for a light appear only for
                // the selected character, only when its bones are visible, and never in
                // screenshots.
                if (!renderingScrSnapShot)
                {
                    if (SelectedCharacter != null && 
                        SelectedCharacter is CameraCharacter && SelectedCharacter.boneVisible)
                    {
                        ((CameraCharacter)SelectedCharacter).DrawClipPlanePositionLine();
                    }
                    if (SelectedCharacter != null &&
                        SelectedCharacter is LightCharacter && SelectedCharacter.boneVisible)
                    {
                        ((LightCharacter)SelectedCharacter).DrawRangeLine();
                    }
                    lightManager.Render();
                }

                // This is the front-image counterpart of the background draw at the top of the
                // method.
                if (RenderBGImageInFront && !renderingScrSnapShot)
                {
                    modelDesigner.RenderBackGroundImage();
                }
                if (!renderingScrSnapShot)
                {
                    modelDesigner.RenderBGImgFront();
                }
            }
        }

        void RenderViewportColor()
        {
            gradientBG.Draw();
        }

        /// <summary>
        /// The focus plane is drawn only in the selected present target and only while its menu
        /// option is checked.
        /// </summary>
        void RenderViewportCameraFocusPointPlane()
        {
            bool activePresentTgt = this.IsCurrentPresentTargetSelected;
            
            if (activePresentTgt && modelDesigner.mainForm.mnuShowViewportCameraFocusPlane.Checked)
            {
                gradientBG.RenderViewportCameraFocusPointPlane();
            }
        }

        /// <summary>
        /// When OnClickEventDisabled1 is set, both the model designer hook and the base hook are
        /// skipped.
        /// </summary>
        protected override void DoPriorFullRender()
        {
            if (AnimationDesignForm.OnClickEventDisabled1)
            {
                return;
            }

            modelDesigner.DoPriorFullRender();
            base.DoPriorFullRender();
        }

        /// <summary>
        /// viewSnapPerformed is reset after every full render that is not blocked, so it only
        /// covers the frame just drawn.
        /// </summary>
        protected override void DoPostFullRender()
        {
            if (AnimationDesignForm.OnClickEventDisabled1)
            {
                return;
            }
            
            modelDesigner.DoPostFullRender();
            viewSnapPerformed = false;

            base.DoPostFullRender();
        }

        /// <summary>
        /// Returns immediately when the current present target has a camera. Otherwise it
        /// recomputes the circle's radius and centre on every call, even when the circle is not
        /// drawn.
        /// </summary>
        void RenderViewSpinCircle()
        {
            if (GetCamera(CurrentPresentTargetIndex) != null)
            {
                return;
            }

            Viewport vp = device.Viewport;
            int w = vp.Width;
            int h = device.Viewport.Height;
            int s = Math.Min(w, h);
            // Radius is 0.75 of half the shorter side. An 800×600 viewport gives s = 600, radius
            // 225 and centre (400, 300).
            viewSpinCircleRadius = 0.75f * (s / 2.0f);
            viewSpinCircleCenter = new Vector2(w / 2.0f, h / 2.0f);
            if (viewSpinCircleVisible)
            {
                AnimationDesignForm f = ((AnimationDesignForm)mainForm);
                if (f.barCbxViewSpinRotate.Checked)
                {
                    if (IsCurrentPresentTargetSelected)
                    {
                        // With n = 10 the circle has 40 segments, each π/20 (9°) apart. The 41st
                        // point repeats the first so the polyline closes.
                        int n = 10;
                        Vector2[] lineArray = new Vector2[4 * n + 1];
                        float a = (float)(Math.PI / (2 * n));
                        for (int i = 0; i < 4 * n; i++)
                        {
                            lineArray[i] = new Vector2(viewSpinCircleRadius * (float)Math.Cos(a * i), viewSpinCircleRadius * (float)Math.Sin(a * i)) + viewSpinCircleCenter;
                        }
                        lineArray[4 * n] = lineArray[0];
                        line_WD1.Begin();
                        line_WD1.Draw(lineArray, Color.Magenta);
                        line_WD1.End();
                    }
                }
            }
            
            
        }

        /// <summary>
        /// Drawing the corner gadgets is left entirely to the gadget manager.
        /// </summary>
        void RenderViewCornerGadgets()
        {
            viewCornerGadgetManager.Rener();

        }


        /// <summary>
        /// Snapping to the work plane needs the plane to be visible, no work plane operation to be
        /// running, and the work plane grid to be shown.
        /// </summary>
        bool workPlaneSnapEnabled
        {
            get
            {
                return workPlane.visible && !modelDesigner.IsWorkplaneOpOn && workplaneGridVisible;
            }
        }
        /// <summary>
        /// Grid colour 1 with its alpha replaced by ViewGridAlpha.
        /// </summary>
        int colNormal
        {
            get
            {
                return Color.FromArgb(ViewGridAlpha, Color.FromArgb(AbstractGraphicWindow.GridColor1)).ToArgb();
            }
        }

        /// <summary>
        /// Raises the alpha toward 255 by a quarter of the remaining gap, scaled by the alpha
        /// itself. ViewGridAlpha 128 gives 128 + 0.25 × 0.502 × 127 + 0.5 ≈ 144.4, which truncates
        /// to 144 and is clamped to 0–255.
        /// </summary>
        int colGroup
        {
            get
            {
                float f = (float)ViewGridAlpha / 255.0f;
                int a = (int)((float)ViewGridAlpha + 0.25f * f * (255.0f - (float)ViewGridAlpha) + 0.5f);
                return Color.FromArgb(Math.Max(0, Math.Min(255, a)), 
                                      Color.FromArgb(AbstractGraphicWindow.GridColor2)).ToArgb();
            }
        }

        /// <summary>
        /// Same as colGroup but with half the gap. ViewGridAlpha 128 gives 128 + 0.5 × 0.502 × 127
        /// + 0.5 ≈ 160.4, which becomes 160.
        /// </summary>
        int colAxis
        {
            get
            {
                float f = (float)ViewGridAlpha / 255.0f;
                int a = (int)((float)ViewGridAlpha + 0.5f * f* (255.0f - (float)ViewGridAlpha) + 0.5f);
                return Color.FromArgb(Math.Max(0, Math.Min(255, a)),
                                      Color.FromArgb(GridColor3)).ToArgb();
            }
        }

        /// <summary>
        /// Builds the plane in the view's own frame and transforms it by
        /// directionalViewDefinitionMatrix at the end. The work plane branch instead returns a
        /// plane already taken from the work plane matrices. All outputs start at zero or false.
        /// </summary>
        void GetGridPlane(out Vector3 planePoint, out Vector3 planeNormal,
                          out bool canAccessPlane, out bool isDirectionView)
        {
            planePoint     = Vector3.Zero;
            planeNormal    = Vector3.Zero;
            canAccessPlane = false; 
            isDirectionView = false;

            PresentTarget present = SelectedPresentTarget;
           
           

            if (present.orthographicView)
            {
                canAccessPlane = true;
                if (present.viewType != ViewType.Free)
                {
                    isDirectionView = true;

                    // Eye and look-at points are moved into the view's frame with the inverse
                    // definition matrix. If the origin, shifted by nearViewPlanePos along the view
                    // direction, lies behind the eye, the plane point moves to the look-at depth;
                    // otherwise it stays at the origin.
                    Vector3 vPosition = Vector3.TransformCoordinate(present.vEyePt, Matrix.Invert(present.directionalViewDefinitionMatrix));
                    Vector3 vLookAt = Vector3.TransformCoordinate(present.vEyeLookAtPt, Matrix.Invert(present.directionalViewDefinitionMatrix));
                    Vector3 vDirection = vLookAt - vPosition;
                    vDirection.Normalize();
                    Vector3 vToOrigin = Vector3.Zero + nearViewPlanePos * vDirection - vPosition;
                    if (Vector3.Dot(vDirection, vToOrigin) < 0)
                    {
                        planePoint = Vector3.Zero + Vector3.Dot(vLookAt, vDirection) * vDirection;
                    }

                    // Opposite views share a normal because they look at the same plane from
                    // either side.
                    switch (present.viewType)
                    {
                        case AbstractGraphicWindow.ViewType.Top:
                            planeNormal = new Vector3(0, 0, 1);
                            break;
                        case AbstractGraphicWindow.ViewType.Bottom:
                            planeNormal = new Vector3(0, 0, 1);
                            break;
                        case AbstractGraphicWindow.ViewType.Left:
                            planeNormal = new Vector3(0, 1, 0);
                            break;
                        case AbstractGraphicWindow.ViewType.Right:
                            planeNormal = new Vector3(0, 1, 0);
                            break;
                        case AbstractGraphicWindow.ViewType.Back:
                            planeNormal = new Vector3(1, 0, 0);
                            break;
                        case AbstractGraphicWindow.ViewType.Front:
                            planeNormal = new Vector3(1, 0, 0);
                            break;
                    }
                }
                else
                {
                    // The view direction is snapped to a principal plane when its other two
                    // components both fall below ViewDirectionSnapValue. With a value of 0.1, a
                    // direction of (0.05, 0.02, 0.998) picks the Z-normal plane.
                    Vector3 viewDir = present.vEyeLookAtPt - present.vEyePt;
                    viewDir = Vector3.TransformNormal(viewDir, Matrix.Invert(present.directionalViewDefinitionMatrix));
                    viewDir.Normalize();
                    float permitCos = AbstractGraphicWindow.ViewDirectionSnapValue;
                    if (Math.Abs(viewDir.X) < permitCos && Math.Abs(viewDir.Y) < permitCos)
                    {
                        isDirectionView = true;
                        planeNormal = new Vector3(0, 0, 1);
                    }
                    else if (Math.Abs(viewDir.X) < permitCos && Math.Abs(viewDir.Z) < permitCos)
                    {
                        isDirectionView = true;
                        planeNormal = new Vector3(0, 1, 0);
                    }
                    else if (Math.Abs(viewDir.Y) < permitCos && Math.Abs(viewDir.Z) < permitCos)
                    {
                        isDirectionView = true;
                        planeNormal = new Vector3(1, 0 , 0);
                    }
                    else
                    {
                        // No axis is close enough, so the Y-normal plane is used and
                        // isDirectionView stays false.
                        planeNormal = new Vector3(0, 1, 0);
                    }
                }
                
            }
            else
            {
                // In a perspective free view with work plane snapping, the normal comes from the
                // normalized work plane present matrix and the point is the work plane matrix
                // applied to the origin. Returning here skips the final transform.
                if (workPlaneSnapEnabled && present.viewType == ViewType.Free)
                {
                    canAccessPlane = true;
                    planeNormal = Vector3.TransformNormal(new Vector3(0, 1, 0), My3DUtil.NormalizeMatrix(workplanePresentMatrix));
                    planePoint = Vector3.TransformCoordinate(planePoint, workPlane.matrix);
                    return;
                }

                if (present.viewType == ViewType.Free)
                {
                    canAccessPlane = true;
                    planeNormal = new Vector3(0, 1, 0);
                }
                else
                {
                    isDirectionView = true;
                    canAccessPlane = true;
                    switch (present.viewType)
                    {
                        case AbstractGraphicWindow.ViewType.Top:
                            planeNormal = new Vector3(0, 0, 1);
                            break;
                        case AbstractGraphicWindow.ViewType.Bottom:
                            planeNormal = new Vector3(0, 0, 1);
                            break;
                        case AbstractGraphicWindow.ViewType.Left:
                            planeNormal = new Vector3(0, 1, 0);
                            break;
                        case AbstractGraphicWindow.ViewType.Right:
                            planeNormal = new Vector3(0, 1, 0);
                            break;
                        case AbstractGraphicWindow.ViewType.Front:
                            planeNormal = new Vector3(1, 0, 0);
                            break;
                        case AbstractGraphicWindow.ViewType.Back:
                            planeNormal = new Vector3(1, 0, 0);
                            break;
                    }
                }
            }

            // Every path except the work plane one ends here, moving the local plane into world
            // space.
            planeNormal = Vector3.TransformNormal(planeNormal, present.directionalViewDefinitionMatrix);
            planePoint  = Vector3.TransformCoordinate(planePoint, present.directionalViewDefinitionMatrix);
        }

        /// <summary>
        /// Convenience overload: no screen point is given, so the cursor clerk's own position is
        /// used, and the plane outputs are discarded.
        /// </summary>
        public void GetPointCreateInfo(bool snapToGrid, out Vector3 point, out bool hasPoint)
        {
            Vector3 pp;
            Vector3 pn;

            GetPointCreateInfo(null, snapToGrid, out point, out hasPoint, out pp, out pn);
        }

        /// <summary>
        /// With a screen point, grid snapping is refreshed first. The result is then either the
        /// snapped point or the cursor ray's intersection with the plane from GetGridPlane, limited
        /// to pointCreateMaxRange from the origin.
        /// </summary>
        public void GetPointCreateInfo(ReferenceVector2 refScrPt, 
                                       bool snapToGrid, out Vector3 point, out bool hasPoint,
                                       out Vector3 planePoint, out Vector3 planeNormal)
        {
           
            Vector3 point0 = default(Vector3);
            Vector3 point1 = default(Vector3);

            if (refScrPt != null)
            {
                if (screenSnapInfo.gridSnapInfo.snapToPoint || screenSnapInfo.gridSnapInfo.snapToLine)
                {
                    if (gridVisible || workPlaneSnapEnabled)
                    {
                        // Pixel coordinates are rounded by adding 0.5 before truncating, so 12.6
                        // becomes 13.
                        FindGridSnapping((int)(refScrPt.v.X + 0.5f), (int)(refScrPt.v.Y + 0.5f),
                                                screenSnapInfo.gridSnapInfo.snapToPoint, screenSnapInfo.gridSnapInfo.snapToLine);
                    }
                }
            }

            point = Vector3.Zero;
            hasPoint = false;

            bool canAccessPlane;
            bool isDirectionView;
            GetGridPlane(out planePoint, out planeNormal, out canAccessPlane,
                                out isDirectionView);

            if (canAccessPlane)
            {
                
                // Snap results are read from screenSnapInfo even when no screen point was passed,
                // so they come from whichever FindGridSnapping call ran last.
                if (snapToGrid && (screenSnapInfo.gridSnapInfo.pointSnapped || screenSnapInfo.gridSnapInfo.lineSnappedH || screenSnapInfo.gridSnapInfo.lineSnappedV))
                {
                    hasPoint = true;
                    point = screenSnapInfo.gridSnapInfo.snappedPoint;
                }
                else
                {
                    #region
                    PresentTarget present = selectedPresentTarget;
                    if (refScrPt != null)
                    {
                        // The ray comes from the given screen coordinates when a point was passed;
                        // otherwise the cursor clerk's overload without coordinates is used.
                        present.cursorClerk.GetCursorPtAndDirInWorldSpace(refScrPt.v.X, refScrPt.v.Y,
                                                                           ref point0, ref point1);
                    }
                    else
                    {
                        present.cursorClerk.GetCursorPtAndDirInWorldSpace(ref point0, ref point1);
                    }

                    Vector3 ip;

                    bool bb;
                    bool vv;
                    My3DUtil.GetLineAndPlaneIntersetPoint(point0, point1, planePoint, planeNormal,
                                                          out ip, out bb, out vv);

                    // The intersection counts only when the first flag is true and the second is
                    // false; any other combination leaves hasPoint false.
                    if (bb && !vv)
                    {
                        hasPoint = true;
                        point = ip;
                    }
                    #endregion
                }

                // The range check applies to snapped and intersected points alike; a point farther
                // than pointCreateMaxRange from the origin is dropped.
                if (hasPoint && point.Length() > pointCreateMaxRange)
                {
                    hasPoint = false;
                }
            }
        }

        /// <summary>
        /// The setter records workPlane.matrix alongside the stored value. The getter returns the
        /// stored matrix only while the work plane matrix still equals that recorded one; once the
        /// work plane moves, it returns workPlane.matrix instead.
        /// </summary>
        public Matrix workplanePresentMatrix
        {
            set
            {
                workplanePresentMatrixInternal = (Matrix)value;
                matrixPairWithworkplanePresentMatrixInternal = workPlane.matrix;
            }
            get
            {
                if (matrixPairWithworkplanePresentMatrixInternal == workPlane.matrix)
                {
                    return workplanePresentMatrixInternal;
                }
                return workPlane.matrix;
            }
        }
    }
}
