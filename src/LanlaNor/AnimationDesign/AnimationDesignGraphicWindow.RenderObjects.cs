/*
 * Draws one viewport's scene and holds the grid-plane helpers used when creating points.
 * RenderObjects first recomputes the hide-selected and hide-unselected flags and the grid-axis
 * switch. It then copies the device's lighting, specular, cull, fill and stage-0 texture states
 * into Character's static fields and sets fog, and draws in a fixed order: a mode-specific
 * pre-pass, bones, opaque objects, floor/grid and half passes, then transparent objects under
 * alpha blending. After that it writes the captured states back and draws overlays such as gizmos,
 * helper lines and the front background image. GetGridPlane picks a plane from the view type,
 * snapped view direction or work plane, and GetPointCreateInfo turns a grid snap or cursor ray
 * into a world point on it.
 */
using System;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{

     public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
     {
        #region Property

        /// <summary>
        /// In model design mode a block reported by the model designer wins; in every other case,
        /// and when the designer does not block, the base class decides.
        /// </summary>
        protected override bool FullRenderBlocked
        {
            get
            {
                switch (designMode)
                {
                    case DesignMode.modelDesign:
                        if (modelDesigner.FullRenderBlocked)
                        {
                            return true;
                        }
                        break;
                }

                return base.FullRenderBlocked;
            }
        }

        /// <summary>
        /// Returns the flag computed at the start of the latest RenderObjects call, so it lags
        /// input until the next draw.
        /// </summary>
        public override bool unselectedObjectRenderBlocked
        {
            get
            {
                return unselectedObjectRenderBlockedLocal;
            }
        }

        /// <summary>
        /// Same as the unselected flag: set at the start of RenderObjects from the hide-selected
        /// operation.
        /// </summary>
        public override bool selectedObjectRenderBlocked
        {
            get
            {
                return selectedObjectRenderBlockedLocal;
            }
        }

        /// <summary>View > Fog Enabled, kept with the preferences; the frame fogs the objects while it is set.</summary>
        public override bool FogEnabled { get; set; } = true;

        /// <summary>View > Render Options > Anti-Alias Enabled, kept with the preferences; each viewport's device is made with the preferences' multisample while it is set.</summary>
        public override bool AntiAliasEnabled { get; set; }

        /// <summary>View > Object Shading > Freeze MatCap Angle, kept with the preferences; the env map keeps the view of the frame that froze it.</summary>
        public override bool EnvMapFrozen { get; set; }

        /// <summary>
        /// Flipping alone does not redraw, so every view is refreshed to show the new order at
        /// once.
        /// </summary>
        public void ToggleBGImageFrontBack()
        {
            RenderBGImageInFront = !RenderBGImageInFront;
            UpdateAllViews();
        }

        /// <summary>
        /// Stored on the model designer's background image manager; RenderObjects draws the
        /// background image before the objects while this is false and after the overlays while it
        /// is true, and in neither case during a screen snapshot.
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

        public void ToggleImagePlaneFrontBack()
        {
            RenderImagelPlaneInFront = !RenderImagelPlaneInFront;
            UpdateAllViews();
        }

        /// <summary>
        /// The menu check mark is the stored value; the setter also copies it to the static on
        /// Character so character drawing follows the same choice, while the getter reads only the
        /// menu.
        /// </summary>
        public bool RenderImagelPlaneInFront
        {
            get
            {
                return modelDesigner.mainForm.mnuRenderImagePlaneInFront.Checked;
            }
            set
            {
                modelDesigner.mainForm.mnuRenderImagePlaneInFront.Checked = value;
                Character.RenderImagelPlaneInFront = value;
            }
        }

        /// <summary>
        /// Read from the form's menu each time; RenderObjects calls RenderFloorAndGrid after the
        /// opaque pass when unchecked, or near the end after all objects when checked.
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

        #endregion

        #region Pre render

        /// <summary>
        /// Must run with the device already targeting the viewport; the device states it reads here
        /// are written back before the overlay section, unless an early return cuts the method
        /// short.
        /// </summary>
        void RenderObjects()
        {
            // The grid axis follows its menu item but is switched off while a navigation preview
            // runs in either the selected or an inactive viewport, if hiding on navigation is
            // enabled.
            canRenderGridAxis = modelDesigner.mainForm.mnuShowGridAxis.Checked;
            if (modelDesigner.mainForm.mnuHideGridAxisOnViewportNavigating.Checked && modelDesigner.graphicWindow.PreviewInSelectedViewportEnabled)
            { canRenderGridAxis = false; }
            if (modelDesigner.graphicWindow.PreviewEnabledInInactiveViewport && modelDesigner.mainForm.mnuHideGridAxisOnViewportNavigating.Checked)
            { canRenderGridAxis = false; }

            {
                // Each hide operation blocks its group only while its key is held and the
                // viewport's single pressed mouse button matches the operation; the results feed
                // the two render-blocked properties.
                selectedObjectRenderBlockedLocal
                    = hideSelectedCharacterOp.KeyDowned() && hideSelectedCharacterOp.MouseButtonMatched(selectedPresentTarget.cursorClerk.TheOnlyDownButton);
                unselectedObjectRenderBlockedLocal
                    = hideUnselectedCharacterOp.KeyDowned() && hideUnselectedCharacterOp.MouseButtonMatched(selectedPresentTarget.cursorClerk.TheOnlyDownButton);
            }

            // Mode-specific pre-pass: mesh modify draws vertices first; model design draws the
            // back background images (not during a snapshot) and the designer's own pass (not
            // while an env map is being rendered).
            switch (designMode)
            {
                case DesignMode.meshModify:
                    {
                        meshModifier.RenderVertex();
                    }
                    break;
                case DesignMode.modelDesign:
                    {
                        if (!RenderBGImageInFront && !renderingScrSnapShot)
                        { modelDesigner.RenderBackGroundImage(); }

                        if (!renderingScrSnapShot)
                        { modelDesigner.RenderBGImgBack(); }

                        if (!Character.RenderingEnvMap)
                        { modelDesigner.Render(); }
                    }
                    break;
            }

            // Bones are drawn only in bone object mode and never into an env map or a snapshot;
            // hidden characters and blocked groups are skipped.
            if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.bone && !Character.RenderingEnvMap && !renderingScrSnapShot)
            {
                {
                    // Read once into locals so the loop does not go through the properties for
                    // every character.
                    bool localUnselectedObjectRenderBlocked = unselectedObjectRenderBlocked;
                    bool localSelectedObjectRenderBlocked = selectedObjectRenderBlocked;
                    foreach (Character aChara in containedCharacters)
                    {
                        if (aChara.isDesignVisible)
                        {
                            if (localUnselectedObjectRenderBlocked && !aChara.isSelectedForAnimationDesign)
                            { continue; }

                            if (localSelectedObjectRenderBlocked && aChara.isSelectedForAnimationDesign)
                            { continue; }

                            aChara.DrawBones();
                        }
                    }
                }
            }

            //Normal object
            bool localDeviceLightingEnanbled = device.GetRenderState(RenderState.Lighting) != 0;
            // The current device states are copied into Character's statics so character drawing
            // can see them; lighting, fog, cull and fill are also kept in locals for the restore
            // at the end.
            Character.DeviceLightingEnanbled = localDeviceLightingEnanbled;
            Character.DeviceSpecularEnable = !(device.GetRenderState(RenderState.SpecularEnable) == 0.0);

            // Fog is linear between Character's fog start and end and is switched on or off from
            // FogEnabled.
            device.SetRenderState(RenderState.FogEnable, FogEnabled);
            device.SetRenderState(RenderState.FogTableMode, FogMode.Linear);
            device.SetRenderState(RenderState.FogStart, Character.FogStart);
            device.SetRenderState(RenderState.FogEnd, Character.FogEnd);
            // Read after FogEnable has just been set, so the value written back at the end of the
            // method is FogEnabled's, not the state the device had on entry.
            bool localDeviceFogEnable = (device.GetRenderState(RenderState.FogEnable) != 0);
            // the objects fade into Preference's fog colour, from its fog start to its fog end
            device.SetRenderState(RenderState.FogColor, Character.FogColor.ToArgb());
            
            Cull localCullState = (Cull)device.GetRenderState(RenderState.CullMode);
            Character.DeviceCull = localCullState;
            FillMode localFillMode = (FillMode)device.GetRenderState(RenderState.FillMode);
            Character.DeviceFillMode = localFillMode;

            // Stage 0 colour and alpha arguments and operations are captured here; the restore
            // writes them back from the Character statics, so any change to those statics during
            // the passes is what ends up on the device.
            TextureArgument localDeviceColorArgument1 = (TextureArgument)device.GetTextureStageState(0, TextureStage.ColorArg1);
            TextureArgument localDeviceColorArgument2 = (TextureArgument)device.GetTextureStageState(0, TextureStage.ColorArg2);
            TextureOperation localDeviceColorOperation = (TextureOperation)device.GetTextureStageState(0, TextureStage.ColorOperation);
            Character.DeviceColorArgument1 = localDeviceColorArgument1;
            Character.DeviceColorArgument2 = localDeviceColorArgument2;
            Character.DeviceColorOperation = localDeviceColorOperation;

            TextureArgument localDeviceAlphaArgument1 = (TextureArgument)device.GetTextureStageState(0, TextureStage.AlphaArg1);
            TextureArgument localDeviceAlphaArgument2 = (TextureArgument)device.GetTextureStageState(0, TextureStage.AlphaArg2);
            TextureOperation localDeviceAlphaOperation = (TextureOperation)device.GetTextureStageState(0, TextureStage.AlphaOperation);
            Character.DeviceAlphaArgument1 = localDeviceAlphaArgument1;
            Character.DeviceAlphaArgument2 = localDeviceAlphaArgument2;
            Character.DeviceAlphaOperation = localDeviceAlphaOperation;
           
            // First of two RenderObjectsInOrder calls; the second, with the arguments swapped,
            // runs once alpha blending is on.
            RenderObjectsInOrder(true, false);

            //when render shadow acceptor at first
            if (designMode == DesignMode.modelDesign)
            {
                // Shadow acceptors are drawn first only for a shadowed snapshot while Character is
                // rendering the shadow effect and the snapshot is not an acceptor-only one.
                if (renderingScrSnapShot && SnapShotForm.ShadowEnabled && Character.renderingShadowEffect
                    && !AbstractGraphicWindow.renderingScrSnapShot_ShadowAcceptorOnly)
                {
                    device.SetRenderState(RenderState.AlphaBlendEnable, true);
                    device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
                    device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);

                    if (renderingScrSnapShot)
                    {
                        // With separate alpha blending the target's alpha becomes
                        // srcA·(1−dstA)+dstA, so coverage accumulates: dstA 0.5 and srcA 0.5 give
                        // 0.25+0.5 = 0.75.
                        device.SetRenderState(RenderState.SeparateAlphaBlendEnable, true);
                        device.SetRenderState(RenderState.SourceBlendAlpha, Blend.InverseDestinationAlpha);
                        device.SetRenderState(RenderState.DestinationBlendAlpha, Blend.One);
                        device.SetRenderState(RenderState.BlendOperationAlpha, BlendOperation.Add);
                    }

                    // The shadow-holder mesh pass runs only when holders are set to hide behind
                    // objects.
                    if (shadowHolderHidesBehindObjects)
                    {
                        modelDesigner.RenderMesh(false, true);
                    }

                    // Blending is switched off again so the following opaque mesh pass draws
                    // without it.
                    device.SetRenderState(RenderState.AlphaBlendEnable, false);

                    if (renderingScrSnapShot)
                    {
                        device.SetRenderState(RenderState.SeparateAlphaBlendEnable, false);
                    }
                }

                //when render object at first
                modelDesigner.RenderMesh(true, false);
            }

            // Returning here skips the transparent pass and leaves the captured lighting, fog,
            // cull, fill and texture-stage states unwritten.
            if ((AnimationDesignForm.OnClickEventBlocked))
            { return; }

            // The focus plane, floor, grid axis and half pass are all left out of env map renders.
            if (!Character.RenderingEnvMap)
            { RenderViewportCameraFocusPointPlane(); }

            if (!Character.RenderingEnvMap)
            {
                if (!RenderGridBehindObjects)
                { RenderFloorAndGrid(); }
                // The sceneExplorerControl grid axis is drawn only when the orthographic grid is
                // hidden, and is told whether the floor grid is visible.
                if (!orthographicGridVisible)
                { modelDesigner.sceneExplorerControl.RenderGridAxis(floorGridVisible); }

                switch (designMode)
                {
                    case DesignMode.modelDesign:
                        modelDesigner.RenderOneHalf();
                        break;
                }
            }

            //Transparent Object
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

            // Transparent objects are drawn before the ghost characters and the model designer's
            // transparent mesh pass.
            RenderObjectsInOrder(false, true);
            RenderGhostCharacters();

            if (designMode == DesignMode.modelDesign)
            { modelDesigner.RenderMesh(false, false); }

            // Edges are skipped when click events are disabled and when rendering an env map;
            // RenderOneHalf2 runs in every case.
            if (!AnimationDesignForm.OnClickEventDisabled && !Character.RenderingEnvMap)
            {
                modelDesigner.RenderEdges(false);
            }
            modelDesigner.RenderOneHalf2();

            // Writes back the states captured before the passes; specular and the texture stages
            // come from the Character statics.
            device.SetRenderState(RenderState.Lighting, localDeviceLightingEnanbled);
            device.SetRenderState(RenderState.FogEnable, localDeviceFogEnable);

            device.SetRenderState(RenderState.CullMode, localCullState);
            device.SetRenderState(RenderState.FillMode, localFillMode);
            device.SetRenderState(RenderState.SpecularEnable, Character.DeviceSpecularEnable);            

            // Blending is switched off so the overlays below draw opaque.
            device.SetRenderState(RenderState.AlphaBlendEnable, false);

            if (renderingScrSnapShot)
            {
                device.SetRenderState(RenderState.SeparateAlphaBlendEnable, false);
            }

            device.SetTextureStageState(0, TextureStage.ColorArg1, Character.DeviceColorArgument1);
            device.SetTextureStageState(0, TextureStage.ColorArg2, Character.DeviceColorArgument2);
            device.SetTextureStageState(0, TextureStage.ColorOperation, Character.DeviceColorOperation);
            device.SetTextureStageState(0, TextureStage.AlphaArg1, Character.DeviceAlphaArgument1);
            device.SetTextureStageState(0, TextureStage.AlphaArg2, Character.DeviceAlphaArgument2);
            device.SetTextureStageState(0, TextureStage.AlphaOperation, Character.DeviceAlphaOperation);

            // Called after the restore, since the lighting state has just been written back.
            RefreshLightEnable();

            // With click events disabled the frame ends here, with no wireframe, gizmos, helper
            // lines or front background image.
            if ((AnimationDesignForm.OnClickEventDisabled))
            { return; }

            // A wireframe-only snapshot draws the edges once more with the flag set.
            if (renderingScrSnapShot && RenderingScrSnapShot_wireFrameOnly)
            { modelDesigner.RenderEdges(true); }

            if (!Character.RenderingEnvMap)
            {
                if (RenderGridBehindObjects)
                { RenderFloorAndGrid(); }

                switch (designMode)
                {
                    // Animation gizmos draw only when gizmo drawing is allowed or the operation
                    // manager asks to update and render.
                    case DesignMode.animtion:
                        if (candrawGismos || operationManager.MustUpdateAndRender)
                            operationManager.Render();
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
                
                // Camera clip-plane lines, light range lines and the light manager are left out of
                // snapshots; the lines need the selected character's bones to be visible.
                if (!renderingScrSnapShot)
                {
                    if (SelectedCharacter != null && SelectedCharacter is CameraCharacter && SelectedCharacter.boneVisible)
                    { ((CameraCharacter)SelectedCharacter).DrawClipPlanePositionLine(); }
                
                    if (SelectedCharacter != null && SelectedCharacter is LightCharacter && SelectedCharacter.boneVisible)
                    { ((LightCharacter)SelectedCharacter).DrawRangeLine(); }

                    lightManager.Render();
                }

                // Front background images are drawn last so they sit over everything else in the
                // viewport.
                if (RenderBGImageInFront && !renderingScrSnapShot)
                { modelDesigner.RenderBackGroundImage(); }

                if (!renderingScrSnapShot)
                { modelDesigner.RenderBGImgFront(); }
            }
        }

        void RenderViewportColor()
        {
            gradientBG.Draw();
        }

        /// <summary>
        /// Only the selected viewport draws the focus plane; the comparison reads as (current !=
        /// selected) == true.
        /// </summary>
        void RenderViewportCameraFocusPointPlane()
        {
            if (CurrentPresentTarget != selectedPresentTarget == true)
            { return; }

            // The plane shows for 0.5 on the absolute timer after the view focus is set, while a
            // zoom that was clicked on geometry is in progress, or whenever the menu option is
            // checked.
            if ((DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - viewFocusSetTime) < 0.5f ||
                (((isTargetLookAtPtZoomClickedOnGeo && selectedPresentTarget.viewNavigateType == ViewNavigateType.Zoom) || (IsCurrentPresentTargetSelected && modelDesigner.mainForm.mnuShowViewportCameraFocusPlane.Checked))))
            {
                gradientBG.RenderViewportCameraFocusPointPlane();
            }
        }

        /// <summary>
        /// Both hooks do nothing while OnClickEventDisabled1 is set; the model designer's hook runs
        /// before the base one.
        /// </summary>
        protected override void DoPriorFullRender()
        {
            if (AnimationDesignForm.OnClickEventDisabled1)
            { return; }

            modelDesigner.DoPriorFullRender();
            base.DoPriorFullRender();
        }

        protected override void DoPostFullRender()
        {
            if (AnimationDesignForm.OnClickEventDisabled1)
            { return; }

            // viewSnapPerformed is cleared after every full render, so it only reports a snap made
            // during that render.
            modelDesigner.DoPostFullRender();
            viewSnapPerformed = false;
            base.DoPostFullRender();
        }

        /// <summary>Once per frame: the current operation of the design mode does its queued work.</summary>
        protected override void FrameMove()
        {
            // Other modes do nothing here, and model design does nothing when there is no current
            // operation.
            if (designMode == DesignMode.animtion)
            { operationManager.Update(); }
            else if (designMode == DesignMode.modelDesign && modelDesigner.currentOperation != null)
            { modelDesigner.currentOperation.Update(); }
        }

        /// <summary>
        /// Viewports showing a camera get no spin circle; otherwise radius and centre are always
        /// recomputed, even when the circle is not drawn.
        /// </summary>
        void RenderViewSpinCircle()
        {
            if (GetCamera(CurrentPresentTargetIndex) != null)
            { return; }

            int viewPortWidth = device.Viewport.Width;
            int viewPortHeight = device.Viewport.Height;
            int temp = Math.Min(viewPortWidth, viewPortHeight);
            // Radius is three quarters of half the smaller side: an 800×600 viewport gives
            // 0.75·300 = 225, centred at (400, 300).
            viewSpinCircleRadius = 0.75f * (temp / 2.0f);
            viewSpinCircleCenter = new Vector2((float)viewPortWidth / 2.0f,
                                       (float)viewPortHeight / 2.0f);

            if (viewSpinCircleVisible && ((AnimationDesignForm)mainForm).barCbxViewSpinRotate.Checked && IsCurrentPresentTargetSelected)
            {
                // Ten segments per quarter turn give 40 points 9° apart; the 41st repeats the
                // first to close the loop.
                int arcTessellation = 10;
                Vector2[] vertexArray1 = new Vector2[4 * arcTessellation + 1];
                float deltaTheta1 = (float)(Math.PI / 2.0 / arcTessellation);

                for (int l1 = 0; l1 < (4 * arcTessellation); l1++)
                {
                    vertexArray1[l1] = new Vector2(viewSpinCircleRadius * (float)Math.Cos(deltaTheta1 * l1), viewSpinCircleRadius * (float)Math.Sin(deltaTheta1 * l1)) + viewSpinCircleCenter;
                }
                vertexArray1[4 * arcTessellation] = vertexArray1[0];

                //view spin line
                line_WD1.Begin();
                line_WD1.Draw(vertexArray1, Color.Magenta);
                line_WD1.End();
            }
        }

        void RenderViewCornerGadgets()
        {
            viewCornerGadgetManager.Rener();
        }

        #endregion

        #region Sundry

        /// <summary>
        /// Snapping to the work plane needs the plane and its grid visible and no work plane
        /// operation in progress.
        /// </summary>
        bool workPlaneSnapEnabled { get { return workPlane.visible && !modelDesigner.IsWorkplaneOpOn && workplaneGridVisible; } }

        /// <summary>
        /// Grid colour 1 with the view grid alpha as its alpha.
        /// </summary>
        int colNormal { get { return Color.FromArgb(ViewGridAlpha, Color.FromArgb(GridColor1)).ToArgb(); } }
        int colGroup
        {
            get
            {
                // Alpha moves up by a quarter of the headroom to 255, scaled by alpha/255, then
                // rounds and clamps: 128 gives 128+0.25·0.502·127+0.5 = 144.4, so 144; 0 stays 0
                // and 255 stays 255.
                float dielectric = ViewGridAlpha / 255.0f;
                int temp = (int)(ViewGridAlpha + 0.25f * dielectric * (255 - ViewGridAlpha) + 0.5f);
                return Color.FromArgb(Math.Max(0, Math.Min(255, temp)), Color.FromArgb(GridColor2)).ToArgb();
            }
        }
        int colAxis
        {
            get
            {
                // Same rule with half the headroom, so axis lines are more opaque than group
                // lines: 128 gives 160.
                float dielectric = ViewGridAlpha / 255.0f;
                int temp = (int)(ViewGridAlpha + 0.50f * dielectric * (255 - ViewGridAlpha) + 0.5f);

                return Color.FromArgb(Math.Max(0, Math.Min(255, temp)), Color.FromArgb(GridColor3)).ToArgb();
            }
        }
        /// <summary>
        /// Works in the view's directional-definition space and maps the plane into world space at
        /// the end; every output starts at zero or false, so the plane passes through the origin
        /// unless moved.
        /// </summary>
        void GetGridPlane(out Vector3 planePoint, out Vector3 planeNormal, out bool canAccessPlane, out bool isDirectionView)
        {
            canAccessPlane = false;
            isDirectionView = false;

            planePoint = Vector3.Zero;
            planeNormal = Vector3.Zero;

            PresentTarget apresentTarget = SelectedPresentTarget;

            if (apresentTarget.orthographicView)
            {
                canAccessPlane = true;

                if (apresentTarget.viewType != ViewType.Custom)
                {
                    isDirectionView = true;

                    Vector3 direction;
                    Vector3 planeSourcePoint;
                    Vector3 planeTargetPoint;

                    // Eye and look-at point are taken into definition space with the inverse
                    // matrix before the view direction is formed.
                    planeSourcePoint = Vector3.TransformCoordinate(apresentTarget.vEyePt, Matrix.Invert(apresentTarget.directionalViewDefinitionMatrix));
                    planeTargetPoint = Vector3.TransformCoordinate(apresentTarget.vEyeLookAtPt, Matrix.Invert(apresentTarget.directionalViewDefinitionMatrix));

                    direction = planeTargetPoint - planeSourcePoint;
                    direction.Normalize();

                    // With a unit direction this tests nearViewPlanePos minus the eye's depth
                    // along the view; when negative the plane is moved from the origin to the
                    // look-at point's depth on the view axis.
                    if (Vector3.Dot(direction, Vector3.Zero + nearViewPlanePos * direction - planeSourcePoint) < 0)
                    { planePoint = Vector3.Zero + Vector3.Dot(planeTargetPoint, direction) * direction; }

                    // Opposite views share one normal because the side a plane faces does not
                    // change which points lie on it.
                    switch (apresentTarget.viewType)
                    {
                        case ViewType.Front:
                            planeNormal = new Vector3(0, 0, 1);
                            break;
                        case ViewType.Back:
                            planeNormal = new Vector3(0, 0, 1);
                            break;
                        case ViewType.Top:
                            planeNormal = new Vector3(0, 1, 0);
                            break;
                        case ViewType.Bottom:
                            planeNormal = new Vector3(0, 1, 0);
                            break;
                        case ViewType.Left:
                            planeNormal = new Vector3(1, 0, 0);
                            break;
                        case ViewType.Right:
                            planeNormal = new Vector3(1, 0, 0);
                            break;
                    }
                }
                else
                {
                    // A custom orthographic view counts as axis-aligned when two direction
                    // components are under ViewDirectionSnapValue; if that were 0.1, (0.05, 0.02,
                    // 0.998) would give a Z normal. Any other direction uses a horizontal plane
                    // and is not a direction view.
                    Vector3 viewDirection = apresentTarget.vEyeLookAtPt - apresentTarget.vEyePt;
                    viewDirection = Vector3.TransformNormal(viewDirection, Matrix.Invert(apresentTarget.directionalViewDefinitionMatrix));
                    viewDirection.Normalize();

                    float snapValue = ViewDirectionSnapValue;

                    if (Math.Abs(viewDirection.X) < snapValue && Math.Abs(viewDirection.Y) < snapValue)
                    {
                        isDirectionView = true;
                        planeNormal = new Vector3(0, 0, 1);
                    }
                    else if (Math.Abs(viewDirection.X) < snapValue && Math.Abs(viewDirection.Z) < snapValue)
                    {
                        isDirectionView = true;
                        planeNormal = new Vector3(0, 1, 0);
                    }
                    else if (Math.Abs(viewDirection.Y) < snapValue && Math.Abs(viewDirection.Z) < snapValue)
                    {
                        isDirectionView = true;
                        planeNormal = new Vector3(1, 0, 0);
                    }
                    else
                    {
                        planeNormal = new Vector3(0, 1, 0);
                    }
                }
            }
            else
            {
                // In a perspective custom view with work plane snapping, the plane is the work
                // plane: its Y axis from the normalized present matrix and its origin from
                // workPlane.matrix. The early return skips the final transform, so these are
                // already in world space.
                if (workPlaneSnapEnabled && apresentTarget.viewType == ViewType.Custom)
                {
                    canAccessPlane = true;
                    planeNormal = Vector3.TransformNormal(new Vector3(0f, 1f, 0f), My3DUtil.NormalizeMatrix(workplanePresentMatrix));
                    planePoint = Vector3.TransformCoordinate(planePoint, workPlane.matrix);
                    return;
                }

                if (apresentTarget.viewType == ViewType.Custom)
                {
                    canAccessPlane = true;
                    planeNormal = new Vector3(0, 1, 0);
                }
                else
                {
                    isDirectionView = true;
                    canAccessPlane = true;
                    switch (apresentTarget.viewType)
                    {
                        case ViewType.Front:
                            planeNormal = new Vector3(0, 0, 1);
                            break;
                        case ViewType.Back:
                            planeNormal = new Vector3(0, 0, 1);
                            break;
                        case ViewType.Top:
                            planeNormal = new Vector3(0, 1, 0);
                            break;
                        case ViewType.Bottom:
                            planeNormal = new Vector3(0, 1, 0);
                            break;
                        case ViewType.Left:
                            planeNormal = new Vector3(1, 0, 0);
                            break;
                        case ViewType.Right:
                            planeNormal = new Vector3(1, 0, 0);
                            break;
                    }
                }
            }

            // Normal and point are mapped from definition space into world space.
            planeNormal = Vector3.TransformNormal(planeNormal, apresentTarget.directionalViewDefinitionMatrix);
            planePoint = Vector3.TransformCoordinate(planePoint, apresentTarget.directionalViewDefinitionMatrix);
        }

        /// <summary>
        /// A null screen point means no grid snap search here and the cursor is read from the
        /// cursor clerk's current position; the plane outputs are discarded.
        /// </summary>
        public void GetPointCreateInfo(bool snapToGrid, out Vector3 point, out bool hasPoint)
        {
            Vector3 unusabePoint;
            Vector3 unusablePlaneNormal;
            GetPointCreateInfo(null, snapToGrid, out point, out hasPoint, out unusabePoint, out unusablePlaneNormal);
        }

        public void GetPointCreateInfo(ReferenceVector2 refScrPt, bool snapToGrid, out Vector3 point, out bool hasPoint, out Vector3 planePoint, out Vector3 planeNormal)
        {
            // The snap search runs at the rounded pixel, e.g. (12.6, 7.4) becomes (13, 7), and
            // only when point or line snapping is on and the grid or work plane can be snapped to.
            if (refScrPt != null)
            {
                if (screenSnapInfo.gridSnapInfo.snapToPoint || screenSnapInfo.gridSnapInfo.snapToLine)
                {
                    if (gridVisible || workPlaneSnapEnabled)
                    {
                        FindGridSnapping((int)(refScrPt.v.X + 0.5f), (int)(refScrPt.v.Y + 0.5f), screenSnapInfo.gridSnapInfo.snapToPoint, screenSnapInfo.gridSnapInfo.snapToLine);
                    }
                }
            }

            point = Vector3.Zero;
            bool canAccessPlane;
            bool isDirectionView;
            hasPoint = false;
            GetGridPlane(out planePoint, out planeNormal, out canAccessPlane, out isDirectionView);

            if (canAccessPlane)
            {
                // The snap flags persist in screenSnapInfo, so without a screen point this uses
                // the result of the last snap search.
                if (snapToGrid && (screenSnapInfo.gridSnapInfo.pointSnapped || screenSnapInfo.gridSnapInfo.lineSnappedH || screenSnapInfo.gridSnapInfo.lineSnappedV))
                {
                    hasPoint = true;
                    point = screenSnapInfo.gridSnapInfo.snappedPoint;
                }
                else
                {
                    Vector3 localPoint = Vector3.Zero;
                    Vector3 localNormal = Vector3.Zero;
                    Vector3 localIntersectPoint = Vector3.Zero;
                    bool localHit = false;
                    bool localNearFar = false;

                    PresentTarget presentTarget = selectedPresentTarget;
                    if (refScrPt != null)
                    { presentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(refScrPt.v.X, refScrPt.v.Y, out localPoint, out localNormal); }
                    else
                    { presentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(out localPoint, out localNormal); }

                    // The cursor ray is cut with the grid plane; the point is used only on a hit
                    // with the near/far flag clear.
                    My3DUtil.GetLineAndPlaneIntersetPoint(localPoint, localNormal, planePoint, planeNormal, ref localIntersectPoint, ref localHit, ref localNearFar);

                    if (localHit && !localNearFar)
                    {
                        hasPoint = true;
                        point = localIntersectPoint;
                    }
                }

                // Points farther than pointCreateMaxRange from the world origin are rejected,
                // snapped ones included.
                if (hasPoint && point.Length() > pointCreateMaxRange)
                { hasPoint = false; }
            }
        }

        /// <summary>
        /// The setter pairs the stored matrix with the current workPlane.matrix; the getter returns
        /// it only while workPlane.matrix still equals that pair by value, and otherwise falls back
        /// to workPlane.matrix.
        /// </summary>
        public Matrix workplanePresentMatrix { get { if (matrixPairWithworkplanePresentMatrixInternal == workPlane.matrix) { return workplanePresentMatrixInternal; } else { return workPlane.matrix; } } set { workplanePresentMatrixInternal = value; matrixPairWithworkplanePresentMatrixInternal = workPlane.matrix; } }

        #endregion
    }
}
