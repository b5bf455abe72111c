/*
 * Draws a view-orientation axis overlay, tracks which view label or axis point is under the mouse,
 * and builds the per-viewport ambient-occlusion textures that shading reads from static Character
 * fields. The AO builders fetch or build the AO effect, render depth, then normals, then AO into
 * textures owned by prt.aoObject, and blur the AO result back and forth between two textures. The
 * renderingViewportAOData, renderingDepthMap and renderingNormalMap flags are set only around
 * their own work. PresentTarget.ViewportAODataFailed is static; while it is set, every builder
 * here skips its work. Each pass reports a lost device through the shared resetDeviceRequired ref
 * flag.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

using Font = SlimDX.Direct3D9.Font;
using Color = System.Drawing.Color;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Draws a 20-pixel axis gizmo near the top-right corner of the viewport. Each axis is
        /// turned by the view rotation, the positive half-axes are drawn in depth order with X/Y/Z
        /// labels, and a caption names the projection mode.
        /// </summary>
        private void RenderWorldSpaceAxisNew_NotUsed()
        {
            // Length in pixels of each drawn half-axis, since the transformed X and Y are used
            // directly as screen offsets.
            float scale = 20.0f;
            Vector3 vAxisX = new Vector3(scale, 0.0f, 0.0f);
            Vector3 vAxisY = new Vector3(0.0f, scale, 0.0f);
            Vector3 vAxisZ = new Vector3(0.0f, 0.0f, scale);
            Vector3 vAxisNegX = new Vector3(-scale, 0.0f, 0.0f);
            Vector3 vAxisNegY = new Vector3(0.0f, -scale, 0.0f);
            Vector3 vAxisNegZ = new Vector3(0.0f, 0.0f, -scale);
            Matrix viewTransform = matView;

            // Extract the uniform scale so that the axes point in the right direction.
            float fUniformScale = (float)Math.Pow(Math.Abs(viewTransform.Determinant()), 1.0f / 3.0f);
            // The cube root of the absolute determinant is the scale factor of a uniformly scaled
            // matrix. A determinant of 8 gives 2, so Scaling(0.5) is applied before the view and
            // the axes stay 20 pixels long whatever zoom the view matrix holds.
            Matrix invUniformScaleMtx = Matrix.Invert(Matrix.Scaling(fUniformScale, fUniformScale, fUniformScale));
            viewTransform = invUniformScaleMtx * viewTransform;
            // TransformNormal ignores the translation row, so the camera position does not move
            // the gizmo; only rotation and any non-uniform scale act.
            vAxisX = Vector3.TransformNormal(vAxisX, viewTransform);
            vAxisY = Vector3.TransformNormal(vAxisY, viewTransform);
            vAxisZ = Vector3.TransformNormal(vAxisZ, viewTransform);
            vAxisNegX = Vector3.TransformNormal(vAxisNegX, viewTransform);
            vAxisNegY = Vector3.TransformNormal(vAxisNegY, viewTransform);
            vAxisNegZ = Vector3.TransformNormal(vAxisNegZ, viewTransform);

            // Sort the axes based on their depth.
            int[] iAxisIndices = new int[3];
            // Orders the three axes by view-space Z, largest first. For X.Z=5, Y.Z=3 and Z.Z=-4
            // this gives {0,1,2}. Ties fail the strict comparisons and fall to the later branches,
            // so equal depths still give three distinct indices.
            if ((vAxisX.Z > vAxisY.Z) && (vAxisX.Z > vAxisZ.Z))
            {
                iAxisIndices[0] = 0;
                if (vAxisY.Z > vAxisZ.Z)
                {
                    iAxisIndices[1] = 1;
                    iAxisIndices[2] = 2;
                }
                else
                {
                    iAxisIndices[1] = 2;
                    iAxisIndices[2] = 1;
                }
            }
            else if ((vAxisY.Z > vAxisX.Z) && (vAxisY.Z > vAxisZ.Z))
            {
                iAxisIndices[0] = 1;
                if (vAxisX.Z > vAxisZ.Z)
                {
                    iAxisIndices[1] = 0;
                    iAxisIndices[2] = 2;
                }
                else
                {
                    iAxisIndices[1] = 2;
                    iAxisIndices[2] = 0;
                }
            }
            else
            {
                iAxisIndices[0] = 2;
                if (vAxisX.Z > vAxisY.Z)
                {
                    iAxisIndices[1] = 0;
                    iAxisIndices[2] = 1;
                }
                else
                {
                    iAxisIndices[1] = 1;
                    iAxisIndices[2] = 0;
                }
            }

            // Project the X, Y and Z axes onto 2D space, so that we can draw them.
            Vector2 vOrigin = new Vector2(device.Viewport.Width - 30.0f, 60.0f);
            Vector2[] vAxes = new Vector2[3];
            // Y is negated because screen Y grows downward while view-space Y grows upward. A
            // view-space (0, 20) ends 20 pixels above the origin.
            vAxes[0] = new Vector2(vAxisX.X, -vAxisX.Y) + vOrigin;
            vAxes[1] = new Vector2(vAxisY.X, -vAxisY.Y) + vOrigin;
            vAxes[2] = new Vector2(vAxisZ.X, -vAxisZ.Y) + vOrigin;
            Vector2[] vNegAxes = new Vector2[3];
            vNegAxes[0] = new Vector2(vAxisNegX.X, -vAxisNegX.Y) + vOrigin;
            vNegAxes[1] = new Vector2(vAxisNegY.X, -vAxisNegY.Y) + vOrigin;
            vNegAxes[2] = new Vector2(vAxisNegZ.X, -vAxisNegZ.Y) + vOrigin;
            float[] fZ = new float[3];
            fZ[0] = vAxisX.Z;
            fZ[1] = vAxisY.Z;
            fZ[2] = vAxisZ.Z;
            Point[] textsLoc = new Point[3];
            // Adding 0.5 before the int cast rounds non-negative coordinates to the nearest pixel.
            // The -2 and -12 offsets put each label slightly left of and above its axis tip.
            textsLoc[0].X = (int)(vAxes[0].X + 0.5f) - 2;
            textsLoc[0].Y = (int)(vAxes[0].Y + 0.5f) - 12;
            textsLoc[1].X = (int)(vAxes[1].X + 0.5f) - 2;
            textsLoc[1].Y = (int)(vAxes[1].Y + 0.5f) - 12;
            textsLoc[2].X = (int)(vAxes[2].X + 0.5f) - 2;
            textsLoc[2].Y = (int)(vAxes[2].Y + 0.5f) - 12;
            Color[] colors = new Color[3];
            colors[0] = Color.Red;
            colors[1] = Color.Green;
            colors[2] = Color.Blue;
            Color[] colorsText = new Color[3];
            colorsText[0] = Color.DarkRed;
            colorsText[1] = Color.DarkGreen;
            colorsText[2] = Color.DarkBlue;
            string[] axesText = new string[3];
            axesText[0] = "X";
            axesText[1] = "Y";
            axesText[2] = "Z";
            // Draw the positive axis lines.
            for (int i = 0; i < 3; i++)
            {
                // We want to draw the lines from back to front in order to get the closest axis
                // line in front.

                if (fZ[iAxisIndices[i]] < 0)
                {
                    // An axis with negative view Z has its label drawn after its line, so the
                    // label sits on top. Otherwise the line is drawn last and covers its label.
                    // Looping in sorted order means later axes overdraw earlier ones.
                    axisLine.Draw(new Vector2[] { vOrigin, vAxes[iAxisIndices[i]] }, colors[iAxisIndices[i]]);
                    spriteFont.DrawText((int)textsLoc[iAxisIndices[i]].X, (int)textsLoc[iAxisIndices[i]].Y, colorsText[iAxisIndices[i]], axesText[iAxisIndices[i]]);
                }
                else
                {
                    spriteFont.DrawText((int)textsLoc[iAxisIndices[i]].X, (int)textsLoc[iAxisIndices[i]].Y, colorsText[iAxisIndices[i]], axesText[iAxisIndices[i]]);
                    axisLine.Draw(new Vector2[] { vOrigin, vAxes[iAxisIndices[i]] }, colors[iAxisIndices[i]]);
                }
            }
            // The negative half-axes are drawn in reverse sorted order, ascending view Z, in the
            // same colours and without labels.
            for (int i = 2; i > -1; i--)
            {
                axisLine.Draw(new Vector2[] { vOrigin, vNegAxes[iAxisIndices[i]] }, colors[iAxisIndices[i]]);
            }

            // The caption sits 35 pixels left of and 50 pixels above the gizmo origin. The text
            // depends on whether the current target pans and zooms in 2D and on the window's
            // orthographicView flag.
            if (this.CurrentPresentTarget.Is2DPanZoom)
                this.spriteFont.DrawText((int)(vOrigin.X - 35f), (int)(vOrigin.Y - 50.0f), Color.White, orthographicView ? "2D-Orthographic" : "2D-Perspective");
            else
                this.spriteFont.DrawText((int)(vOrigin.X - 35f), (int)(vOrigin.Y - 50.0f), Color.White, orthographicView ? "Orthographic" : "Perspective");
        }

        #region View Cursor
        /// <summary>
        /// Hit-tests a mouse position against the two view labels and the world axis points,
        /// updates the highlight and hover fields, and chooses the cursor. A hit on either label
        /// takes priority over the axis points. It runs only when worldAxisPoints exists.
        /// </summary>
        private void CheckeViewControlCursorState(int x, int y)
        {
            if (worldAxisPoints != null)
            {
                /* Text tag*/
                if (ViewportVewTypeLablesVisible && new Rectangle(viewStyleTextPos, viewStyleTextSize).Contains(x, y))
                    isViewStyleTextUnderCusor = true;
                else
                    isViewStyleTextUnderCusor = false;
                // The two label tests are independent, so both flags can be true when the
                // rectangles overlap. Both stay false whenever ViewportVewTypeLablesVisible is
                // false.
                if (ViewportVewTypeLablesVisible && new Rectangle(viewTypeTextPos, viewTypeTextSize).Contains(x, y))
                    isViewTypeTextUnderCusor = true;
                else
                    isViewTypeTextUnderCusor = false;

                /* Circle tag*/
                if (isViewTypeTextUnderCusor || isViewStyleTextUnderCusor)
                {
                    // With a label hovered, no axis point may stay highlighted, so every point is
                    // cleared.
                    worldAxisPointUnderCursor = null;
                    foreach (WorldAxisPoint iac in worldAxisPoints)
                        iac.highlighted = false;
                }
                else
                {
                    worldAxisPointUnderCursor = null;
                    // Scans from the last point to the first, so the highest-index point under the
                    // cursor is the one selected. Every other point is un-highlighted, including
                    // later hits.
                    for (int i = (worldAxisPoints.Count - 1); i > -1; i--)
                    {
                        WorldAxisPoint iac = (WorldAxisPoint)worldAxisPoints[i];
                        if (worldAxisPointUnderCursor == null && iac.IsUnderCursor(x, y))
                        {
                            iac.highlighted = true;
                            worldAxisPointUnderCursor = iac;
                        }
                        else
                            iac.highlighted = false;
                    }
                }
                // Any hover target switches to the view cursor; otherwise it is reset.
                if (isViewTypeTextUnderCusor || isViewStyleTextUnderCusor || worldAxisPointUnderCursor != null)
                    SetViewCursor();
                else
                    DisableViewCursor();
            }
            else
            {
                // Without axis points, all hover state is cleared and the cursor is left as it is.
                isViewTypeTextUnderCusor = false;
                isViewStyleTextUnderCusor = false;
                worldAxisPointUnderCursor = null;
            }

            // In colour-finding mode with nothing else hovered, the pick cursor shows only inside
            // a centred square of half-side min(width, height)/2. For an 800x600 target the centre
            // is (400,300) and the half-side is 300, so x 100..700 and y 0..600 pick; anything
            // outside shows Cursors.No.
            if (!isViewStyleTextUnderCusor && !isViewTypeTextUnderCusor && worldAxisPointUnderCursor == null && isFindingColor)
            {
                Control rt = SelectedPresentTarget.renderTarget;
                Point mid = new Point(rt.Width / 2, rt.Height / 2);
                int size = Math.Min(rt.Width, rt.Height) / 2;
                if (Math.Abs(x - mid.X) <= size && Math.Abs(y - mid.Y) <= size)
                    rt.Cursor = this.findMaterialCursor;
                else
                    rt.Cursor = Cursors.No;
            }
        }
        #endregion

        #region Render AO
        /// <summary>
        /// Builds the AO, depth and normal textures for one present target and publishes them on
        /// Character. Nothing runs while the static failure flag is set or the preview renders as a
        /// silhouette.
        /// </summary>
        protected override void CreateViewportAOData(PresentTarget prt)
        {
            if (!PresentTarget.ViewportAODataFailed && !RenderPreviewObjectInSilhouette)
            {
                // Build runs before the feature check. When retopo debug, AO and shadow are all
                // disabled, the else branch disposes the same aoObject instead.
                prt.aoObject.Build(!renderingScrSnapShot);
                if (prt.retopoDebugEnabled || prt.aoEnabled || prt.shadowEnabled)
                {
                    // This return happens before renderingViewportAOData is set to true and skips
                    // the reset at the end, so the flag keeps whatever value it had.
                    if (!modelDesigner.HasMeshObjectToRender())
                        return;
                    try
                    {
                        bool resetDeviceRequired = false;
                        renderingViewportAOData = true;

                        SlimDX.Direct3D9.Effect efct;
                        EffectHandle technique;
                        // The effect is looked up on this.device. If it is missing, it is built on
                        // prt.device and looked up once more. A second null marks AO as failed for
                        // every target.
                        Character.GetViewportAOTextureEffect(device, out efct, out technique);
                        if (efct == null)
                        {
                            Character.BuildBasicAODeviceEffect(prt.device);
                            Character.GetViewportAOTextureEffect(device, out efct, out technique);
                        }
                        if (efct == null)
                            PresentTarget.ViewportAODataFailed = true;
                        else
                        {
                            // Depth is rendered for retopo debug or AO. Normals, raw AO and blur
                            // follow only for AO. The AO pass samples txDepth and txNormal, so it
                            // must come after both. The two blurs go txAO1 to txAO2 and back, so
                            // the final result lands in txAO1, which is what tx_ao receives.
                            if (prt.retopoDebugEnabled || prt.aoEnabled)
                            {
                                // The caller tells the two passes apart only by the target texture
                                // and by which of these flags is true while the pass runs.
                                renderingDepthMap = true;
                                RenderViewportDepthNormalMap(prt, prt.aoObject.rts, prt.aoObject.txDepth, ref resetDeviceRequired);
                                renderingDepthMap = false;
                                if (prt.aoEnabled)
                                {
                                    renderingNormalMap = true;
                                    RenderViewportDepthNormalMap(prt, prt.aoObject.rts, prt.aoObject.txNormal, ref resetDeviceRequired);
                                    renderingNormalMap = false;
                                    RenderViewportAOTexture(prt, prt.aoObject.rts, prt.aoObject.txAO1, ref resetDeviceRequired);
                                    BlurViewportAOTexture(prt, prt.aoObject.txAO1, prt.aoObject.txAO2, true, ref resetDeviceRequired);
                                    BlurViewportAOTexture(prt, prt.aoObject.txAO2, prt.aoObject.txAO1, false, ref resetDeviceRequired);
                                }
                            }
                            // The back-buffer size is published together with the textures.
                            // tx_DepthMap is replaced only during a screen snapshot. The normal,
                            // AO and shadow textures are always replaced, though the shadow
                            // texture is not rendered here.
                            Character.renderAO_backBufferWidth = prt.backBufferWidth;
                            Character.renderAO_backBufferHeight = prt.backBufferHeight;
                            if (renderingScrSnapShot)
                                Character.tx_DepthMap = prt.aoObject.txDepth;
                            Character.tx_normal = prt.aoObject.txNormal;
                            Character.tx_ao = prt.aoObject.txAO1;
                            Character.tx_shadow = prt.aoObject.txShadow;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception sets the static failure flag, which stops later builds for
                        // all targets. The exception text is shown only in debug mode.
                        PresentTarget.ViewportAODataFailed = true;
                        if (DebugingStatic)
                        {
                            MessageBox.Show(ex.ToString());
                        }
                    }
                }
                else
                {
                    prt.aoObject.Dispose();
                }
            }
            // Cleared on every path except the early return above.
            renderingViewportAOData = false;
        }


        /// <summary>
        /// A variant for the current present target that ignores retopo debug. It opens a scene on
        /// txTemp, renders depth into txDepth and normals into txTemp, and copies the normals into
        /// txNormal before closing the scene. It then renders AO and blurs it as the main builder
        /// does.
        /// </summary>
        protected void CreateViewportAOData_NotUsed()
        {
            if (!PresentTarget.ViewportAODataFailed && !RenderPreviewObjectInSilhouette)
            {
                PresentTarget prt = this.CurrentPresentTarget;
                // Build runs every call. When neither AO nor shadow is enabled, the else branch
                // disposes the aoObject.
                prt.aoObject.Build(!renderingScrSnapShot);
                if (prt.aoEnabled || prt.shadowEnabled)
                {
                    if (!modelDesigner.HasMeshObjectToRender())
                        return;
                    try
                    {
                        bool resetDeviceRequired = false;
                        renderingViewportAOData = true;

                        SlimDX.Direct3D9.Effect efct;
                        EffectHandle technique;
                        Character.GetViewportAOTextureEffect(device, out efct, out technique);
                        if (efct == null)
                        {
                            Character.BuildBasicAODeviceEffect(prt.device);
                            Character.GetViewportAOTextureEffect(device, out efct, out technique);
                        }
                        if (efct == null)
                            PresentTarget.ViewportAODataFailed = true;
                        else
                        {
                            if (prt.aoEnabled)
                            {
                                // The outer scene wraps both map passes, and each pass also opens
                                // its own scene on the same RenderToSurface.
                                prt.aoObject.rts.BeginScene(prt.aoObject.txTemp.GetSurfaceLevel(0), prt.aoObject.viewport);
                                renderingDepthMap = true;
                                RenderViewportDepthNormalMap(prt, prt.aoObject.rts, prt.aoObject.txDepth, ref resetDeviceRequired);
                                renderingDepthMap = false;

                                renderingNormalMap = true;
                                RenderViewportDepthNormalMap2(prt, prt.aoObject.rts, prt.aoObject.txTemp, ref resetDeviceRequired);
                                renderingNormalMap = false;

                                // The normals are copied out of txTemp before the scene closes, so
                                // txNormal holds them for the AO pass.
                                My3DUtil.CopyTexture(prt.aoObject.txTemp, prt.aoObject.txNormal);
                                prt.aoObject.rts.EndScene(SlimDX.Direct3D9.Filter.None);

                                RenderViewportAOTexture(prt, prt.aoObject.rts, prt.aoObject.txAO1, ref resetDeviceRequired);

                                Image img1 = My3DUtil.GetBitmapFromTexture(prt.aoObject.txDepth);
                                Bitmap img2 = My3DUtil.GetBitmapFromTexture(prt.aoObject.txAO1);

                                img1.Save(@"C:\Temp\img1.bmp");
                                img2.Save(@"C:\Temp\img2.bmp");


                                // The same ping-pong as the main builder leaves the blurred AO in
                                // txAO1.
                                BlurViewportAOTexture(prt, prt.aoObject.txAO1, prt.aoObject.txAO2, true, ref resetDeviceRequired);
                                BlurViewportAOTexture(prt, prt.aoObject.txAO2, prt.aoObject.txAO1, false, ref resetDeviceRequired);
                            }
                            Character.renderAO_backBufferWidth = prt.backBufferWidth;
                            Character.renderAO_backBufferHeight = prt.backBufferHeight;
                            // This variant always publishes the depth texture, not only during
                            // snapshots.
                            Character.tx_DepthMap = prt.aoObject.txDepth;
                            Character.tx_normal = prt.aoObject.txNormal;
                            Character.tx_ao = prt.aoObject.txAO1;
                            Character.tx_shadow = prt.aoObject.txShadow;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions here always show a message box, whatever the debug setting.
                        PresentTarget.ViewportAODataFailed = true;
                        MessageBox.Show(ex.ToString());
                    }
                }
                else
                {
                    prt.aoObject.Dispose();
                }
            }
            renderingViewportAOData = false;
        }

        /// <summary>
        /// A variant that renders every pass into txTemp inside one scene and copies the result
        /// into its final texture after each pass: depth, normals, raw AO, then the first blur into
        /// txAO2. The second blur writes straight into txAO1.
        /// </summary>
        protected void CreateViewportAOData2_NotUsed()
        {
            if (!PresentTarget.ViewportAODataFailed && !RenderPreviewObjectInSilhouette)
            {
                PresentTarget prt = this.CurrentPresentTarget;
                // Build runs every call. When neither AO nor shadow is enabled, the else branch
                // disposes the aoObject.
                prt.aoObject.Build(!renderingScrSnapShot);
                if (prt.aoEnabled || prt.shadowEnabled)
                {
                    if (!modelDesigner.HasMeshObjectToRender())
                        return;
                    try
                    {
                        bool resetDeviceRequired = false;
                        renderingViewportAOData = true;

                        SlimDX.Direct3D9.Effect efct;
                        EffectHandle technique;
                        Character.GetViewportAOTextureEffect(device, out efct, out technique);
                        if (efct == null)
                        {
                            Character.BuildBasicAODeviceEffect(prt.device);
                            Character.GetViewportAOTextureEffect(device, out efct, out technique);
                        }
                        if (efct == null)
                            PresentTarget.ViewportAODataFailed = true;
                        else
                        {
                            if (prt.aoEnabled)
                            {
                                // Effect values are updated before the result is checked. A lost
                                // device skips every pass but still publishes the existing
                                // textures below.
                                Result result = prt.aoObject.rts.BeginScene(prt.aoObject.txTemp.GetSurfaceLevel(0), prt.aoObject.viewport);
                                Character.UpdateEffectValues(this);
                                if (result == ResultCode.DeviceLost)
                                {
                                    resetDeviceRequired = true;
                                }
                                else
                                {
                                    renderingDepthMap = true;
                                    RenderViewportDepthNormalMap2(prt, prt.aoObject.rts, prt.aoObject.txTemp, ref resetDeviceRequired);
                                    renderingDepthMap = false;

                                    // Each copy must follow its pass, because the next pass
                                    // overwrites txTemp.
                                    My3DUtil.CopyTexture(prt.aoObject.txTemp, prt.aoObject.txDepth);

                                    renderingNormalMap = true;
                                    RenderViewportDepthNormalMap2(prt, prt.aoObject.rts, prt.aoObject.txTemp, ref resetDeviceRequired);
                                    renderingNormalMap = false;

                                    My3DUtil.CopyTexture(prt.aoObject.txTemp, prt.aoObject.txNormal);

                                    RenderViewportAOTexture2(prt, prt.aoObject.rts, prt.aoObject.txTemp, ref resetDeviceRequired);

                                    My3DUtil.CopyTexture(prt.aoObject.txTemp, prt.aoObject.txAO1);

                                    BlurViewportAOTexture2(prt, prt.aoObject.txAO1, prt.aoObject.txTemp, true, ref resetDeviceRequired);
                                    My3DUtil.CopyTexture(prt.aoObject.txTemp, prt.aoObject.txAO2);

                                    BlurViewportAOTexture2(prt, prt.aoObject.txAO2, prt.aoObject.txAO1, false, ref resetDeviceRequired);

                                    // A lost device at the end is recorded in the local flag only.
                                    if (prt.aoObject.rts.EndScene(SlimDX.Direct3D9.Filter.None) == ResultCode.DeviceLost)
                                    {
                                        resetDeviceRequired = true;
                                    }
                                }
                            }
                            Character.renderAO_backBufferWidth = prt.backBufferWidth;
                            Character.renderAO_backBufferHeight = prt.backBufferHeight;
                            Character.tx_DepthMap = prt.aoObject.txDepth;
                            Character.tx_normal = prt.aoObject.txNormal;
                            Character.tx_ao = prt.aoObject.txAO1;
                            Character.tx_shadow = prt.aoObject.txShadow;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions here always show a message box, whatever the debug setting.
                        PresentTarget.ViewportAODataFailed = true;
                        MessageBox.Show(ex.ToString());
                    }
                }
                else
                {
                    prt.aoObject.Dispose();
                }
            }
            renderingViewportAOData = false;
        }

        #region Render AO Textures
        /// <summary>
        /// Renders the whole mesh into level 0 of tx through rts, clearing the surface first. A
        /// null rts or tx returns at once and leaves resetDeviceRequired unchanged.
        /// </summary>
        private void RenderViewportDepthNormalMap(PresentTarget prt,
            SlimDX.Direct3D9.RenderToSurface rts, SlimDX.Direct3D9.Texture tx, ref bool resetDeviceRequired)
        {
            if (rts == null || tx == null)
                return;
            try
            {
                using SlimDX.Direct3D9.Surface depthMapSurface = tx.GetSurfaceLevel(0);
                Size Dimentions = new Size(depthMapSurface.Description.Width, depthMapSurface.Description.Height);
                // The scene uses aoObject's viewport, not the window's. On a lost device the flag
                // is set and the method returns without EndScene. Effect values are updated even
                // in that case.
                SlimDX.Result result = rts.BeginScene(depthMapSurface, prt.aoObject.viewport);
                Character.UpdateEffectValues(this);
                if (result == ResultCode.DeviceLost)
                {
                    resetDeviceRequired = true;
                    return;
                }
                Color col = Color.Transparent;
                // Colour is cleared to transparent (alpha 0) and depth to 1.0, the far plane,
                // before the mesh is drawn.
                this.device.Clear(ClearFlags.ZBuffer | ClearFlags.Target, col, 1.0f, 0);
                /*for the depth map can use culling so we can have a depth map of the front, back or front and back with whatever culling is set for the viewport*/
                SlimDX.Direct3D9.Cull cullSetting = (SlimDX.Direct3D9.Cull)this.device.GetRenderState(SlimDX.Direct3D9.RenderState.CullMode);
                Character.DeviceCull = cullSetting;
                // The two calls differ only in their first argument and together draw the mesh
                // into the open scene.
                modelDesigner.RenderMesh(true, false);
                modelDesigner.RenderMesh(false, false);
                // A lost device at EndScene is reported to the caller through the ref flag.
                if (rts.EndScene(SlimDX.Direct3D9.Filter.None) == ResultCode.DeviceLost)
                    resetDeviceRequired = true;
            }
            catch (Exception ex)
            {
                // Exceptions are swallowed and shown only in debug mode, and they do not set
                // resetDeviceRequired.
                if (DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
        }
        /// <summary>
        /// Renders raw AO into level 0 of tx by drawing a screen quad through the AO effect. The
        /// shader samples txDepth, txRandom and txNormal, so the depth and normal passes must
        /// already have run. A null rts or tx returns at once.
        /// </summary>
        private void RenderViewportAOTexture(PresentTarget prt,
            SlimDX.Direct3D9.RenderToSurface rts, SlimDX.Direct3D9.Texture tx, ref bool resetDeviceRequired)
        {
            if (rts == null || tx == null)
                return;
            try
            {
                using SlimDX.Direct3D9.Surface aoSurface = tx.GetSurfaceLevel(0);
                int bbw = aoSurface.Description.Width;
                int bbh = aoSurface.Description.Height;
                Size Dimentions = new System.Drawing.Size(aoSurface.Description.Width, aoSurface.Description.Height);

                // On a lost device the flag is set and the method returns without EndScene.
                SlimDX.Result result = rts.BeginScene(aoSurface, prt.aoObject.viewport);
                Character.UpdateEffectValues(this);
                if (result == ResultCode.DeviceLost)
                {
                    resetDeviceRequired = true;
                    return;
                }
                Color col = Color.Transparent;
                device.Clear(ClearFlags.ZBuffer | ClearFlags.Target, col, 1.0f, 0);

                SlimDX.Direct3D9.Effect efct;
                EffectHandle technique;
                Character.GetViewportAOTextureEffect(device, out efct, out technique);
                if (efct != null)
                {
                    // In perspective, xMax = far × tan(eyeViewAngle/2), with the angle in radians
                    // as Math.Tan expects, and zMax = aspect × xMax. With far 100, a 90° angle and
                    // an 800x600 surface, xMax is 100 and zMax about 133.3. In orthographic mode
                    // both stay 0, so all four corners collapse to (0, 0, far).
                    float aspect = (float)bbw / (float)bbh;
                    float yMax = prt.farViewPlanePos;
                    float xMax = 0.0f;
                    float zMax = 0.0f;
                    if (!prt.orthographicView)
                    {
                        xMax = yMax * (float)Math.Tan(0.5f * prt.eyeViewAngle);
                        zMax = aspect * xMax; /*OK but upside down*/
                    }
                    Vector4[] points = new Vector4[4];
                    points[0] = new Vector4(-zMax, -xMax, yMax, 0f);
                    points[1] = new Vector4(-zMax, xMax, yMax, 0f);
                    points[2] = new Vector4(zMax, -xMax, yMax, 0f);
                    points[3] = new Vector4(zMax, xMax, yMax, 0f);

                    efct.Technique = technique;
                    // SCRVertex with squareVertexBuffer feeds the two-triangle strip drawn below,
                    // four vertices forming one quad.
                    device.VertexFormat = AbstractGraphicWindow.SCRVertex.Format;
                    device.SetStreamSource(0, prt.aoObject.squareVertexBuffer, 0, AbstractGraphicWindow.SCRVertex.Size);    // Setup the rendering state
                    efct.SetTexture("DepthMap", prt.aoObject.txDepth);
                    efct.SetTexture("g_random", prt.aoObject.txRandom);
                    efct.SetTexture("g_normal", prt.aoObject.txNormal);
                    // The inverse projection and the view-plane values below come from the
                    // window's own fields, while the frustum corners come from prt.
                    efct.SetValue("ProjInvert", Matrix.Invert(matProj));
                    efct.SetValue("gFrustumCorners0", points[0]);
                    efct.SetValue("gFrustumCorners1", points[1]);
                    efct.SetValue("gFrustumCorners2", points[2]);
                    efct.SetValue("gFrustumCorners3", points[3]);
                    // Derived from the AO surface size, not the back buffer. For 800 pixels, 2/800
                    // = 0.0025 is one pixel in the -1..1 range and 1/800 = 0.00125 is one pixel in
                    // the 0..1 texture range.
                    efct.SetValue("BackBufferWidthFactor", 2f / bbw);
                    efct.SetValue("BackBufferHeightFactor", 2f / bbh);
                    efct.SetValue("BackBufferWidthFactorOne", (1f / bbw));
                    efct.SetValue("BackBufferHeightFactorOne", (1f / bbh));
                    efct.SetValue("g_screen_sizeW", bbw);
                    efct.SetValue("g_screen_sizeH", bbh);
                    // ViewSize is the mean of the current target's view width and height, which
                    // may differ from prt.
                    SizeF vSize = this.CurrentPresentTarget.GetViewSize();
                    efct.SetValue("ViewSize", 0.5f * (vSize.Width + vSize.Height));
                    int xi = 0;
                    int yi = 1;
                    int zi = 2;
                    efct.SetValue("OrthoView", orthographicView);
                    efct.SetValue("Zn", nearViewPlanePos);
                    efct.SetValue("Zf", farViewPlanePos);
                    // Ze is the view-space depth of the camera's look-at point.
                    Vector3 vCamLook = Vector3.TransformCoordinate(vEyeLookAtPt, matView);
                    float ze = vCamLook.Z;
                    efct.SetValue("Ze", ze);
                    efct.SetValue("ShowRawAO", false);
                    efct.SetValue("ShowNormalMap", false);
                    efct.SetValue("ShowNormalMapWorld", true);
                    efct.SetValue("xi", xi);
                    efct.SetValue("yi", yi);
                    efct.SetValue("zi", zi);

                    // The sampling radius, intensity, scale and bias are fixed here, not read from
                    // settings.
                    efct.SetValue("g_sample_rad", 0.5f);

                    efct.SetValue("g_intensity", 2f);
                    efct.SetValue("g_scale", 1f);
                    efct.SetValue("g_bias", 0f);

                    // Each pass the effect reports draws the same quad.
                    int numPasses = efct.Begin(FX.None);
                    for (int i = 0; i < numPasses; i++)
                    {
                        efct.BeginPass(i);
                        device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                        efct.EndPass();
                    }
                    efct.End();
                }
                // A lost device at EndScene is reported to the caller through the ref flag.
                if (rts.EndScene(SlimDX.Direct3D9.Filter.None) == ResultCode.DeviceLost)
                    resetDeviceRequired = true;
            }
            catch (Exception ex)
            {
                // Exceptions are swallowed and shown only in debug mode, and they do not set
                // resetDeviceRequired.
                if (DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
        }
        #endregion

        #endregion
    }
}
